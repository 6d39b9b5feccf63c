using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists every league and cup (CupOrLeagueRender rows): a league opens its table, a cup the
/// player's team in it.
/// </summary>
public class ChooseCupOrLeagueView : MonoBehaviour
{
	public SimpleVList list;

	void Start()
	{
		List<object> data = DataProviderUtil.getDataProvier(LeagueConfProxy.instance.leagueList);
		data.AddRange(DataProviderUtil.getDataProvier(CupConfProxy.instance.cupList));
		list.dataProvider = data;
	}

	public void onSelectLeague(string leagueIndex)
	{
		LeagueLeaderboardView.create(leagueIndex);
	}

	/// <summary>
	/// Shows the player's club or national team in the cup, if it plays in it.
	/// </summary>
	public void onSelectCup(int cupID)
	{
		CupStatusVO cvo = CupSimulator.myCupStatus(cupID);
		if (cvo != null)
		{
			TeamInfoView.create(CupSimulator.getMyTeamByCup(cvo), string.Empty, cupID);
		}
	}
}
