using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The highlights of a simulated match: how many replays it kept, and the player's goals and
/// assists (PlayerHighLightsRender rows).
/// </summary>
public class HighLightsView : MonoBehaviour
{
	public SimpleVList list;

	private List<ReplaySimpleData> _replays;
	private MatchResult _result;

	public static HighLightsView create(List<ReplaySimpleData> replays, MatchResult result)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/HighLightsView");
		GameObject go = GameObject.Instantiate(prefab);
		HighLightsView view = go.GetComponent<HighLightsView>();
		view._replays = replays;
		view._result = result;
		return view;
	}

	void Start()
	{
		transform.Find("Panel/countTxt").GetComponent<Text>().text = _replays.Count.ToString();
		List<PlayerGoalAndAssitData> rows = new List<PlayerGoalAndAssitData>();
		// A row needs a goal or an assist to show.
		if (_result.playerGoals > 0 || _result.playerAssist > 0)
		{
			PlayerGoalAndAssitData vo = new PlayerGoalAndAssitData();
			vo.team = LeagueSession.instance.evo.myTeam;
			vo.name = CookieForLeague.currentLeagueData.myPlayerName;
			vo.goals = _result.playerGoals;
			vo.assist = _result.playerAssist;
			rows.Add(vo);
		}
		list.dataProvider = DataProviderUtil.getDataProvier(rows);
	}
}
