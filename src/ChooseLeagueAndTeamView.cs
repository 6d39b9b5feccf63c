using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks a team: the league list (TextRender rows) opens that league's teams (TeamRenderWithStar
/// rows); a confirmed team id reaches onChosen, a cancel gives null. Either closes the view.
/// </summary>
public class ChooseLeagueAndTeamView : MonoBehaviour, IChooseLeagueOrTeam
{
	public SimpleVList leagueList;
	public SimpleVList teamList;

	private Action<string> _onChosen;
	private List<TeamVO> _teams = new List<TeamVO>();

	public static ChooseLeagueAndTeamView create(Action<string> onChosen)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseLeagueAndTeamView");
		GameObject go = GameObject.Instantiate(prefab);
		ChooseLeagueAndTeamView view = go.GetComponent<ChooseLeagueAndTeamView>();
		view._onChosen = onChosen;
		return view;
	}

	void Start()
	{
		leagueList.dataProvider = DataProviderUtil.getDataProvier(LeagueConfProxy.instance.leagueList);
	}

	/// <summary>
	/// A team shown in the team list is the choice; anything else is a league whose teams are
	/// then listed, in table order. A league index can read as a team id ("4"): then the team is
	/// the choice only if its row is the one being confirmed (TeamRenderWithStar marks it selected).
	/// </summary>
	public void onSelectTeamOrLeague(string id)
	{
		if (_teams.Exists(p => p.id.ToString() == id) && (LeagueConfProxy.instance.getLeagueVOByIndex(id) == null
			|| Array.Exists(teamList.GetComponentsInChildren<TeamRenderWithStar>(), r => (r.data as TeamVO).id.ToString() == id && r.transform.Find("Panel/selected").gameObject.activeSelf)))
		{
			close(id);
			return;
		}
		_teams = StatisticsUtil.getSortedTeams(id).ConvertAll(p => TeamsConfigProxy.instance.getTeamVOByID(p.id));
		teamList.dataProvider = DataProviderUtil.getDataProvier(_teams);
	}

	public void onCancel()
	{
		close(null);
	}

	private void close(string teamID)
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		_onChosen(teamID);
	}
}
