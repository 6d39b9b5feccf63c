using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The results of the round just played (LeagueSession's evo): each match of the player's league
/// round, or of his cup round (MatchResultRender rows). Continue goes on to the season's or the
/// cup's end when the player's has just ended, else to the standings (after a cup round or an odd
/// league round) or the news (after an even league round).
/// </summary>
public class AllMatchResultView : MonoBehaviour
{
	public SimpleVList list;

	private bool _hiding;

	public static AllMatchResultView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/AllMatchResultView");
		GameObject go = GameObject.Instantiate(prefab);
		return go.GetComponent<AllMatchResultView>();
	}

	void Start()
	{
		EncounterVO evo = LeagueSession.instance.evo;
		// The round counters have already moved past the round just played.
		int round = CookieForLeague.currentLeagueData.round - 1;
		List<MatchResult> results;
		if (evo.isLeague)
		{
			results = WorldSimulator.getMatchResults(round, evo.leagueIndex);
		}
		else
		{
			CupStatusVO cvo = CupSimulator.getCupStatusVO(evo.cupID);
			round = cvo.round - 1;
			results = CupEncounterUtil.getEncounterList(round, cvo).ConvertAll(e =>
			{
				SimpleRoundRecords rec = cvo.teamsStatus.Find(p => p.id == e.team1).simpleRoundRecords.Find(p => p.round == round);
				MatchResult r = new MatchResult();
				r.team1 = e.team1;
				r.team2 = e.team2;
				r.team1Goals = rec.myTeamGoals;
				r.team2Goals = rec.opponentGoals;
				return r;
			});
		}
		transform.Find("Panel/top/Text").GetComponent<Text>().text = evo.getName(round);
		list.dataProvider = DataProviderUtil.getDataProvier(results);
	}

	public void onContinue()
	{
		if (_hiding)
		{
			return;
		}
		_hiding = true;
		EncounterVO evo = LeagueSession.instance.evo;
		int round = CookieForLeague.currentLeagueData.round - 1;
		GetComponentInChildren<UIZoomEffect>().hide(true);
		DelayCall.call((p) =>
		{
			if (evo.isLeague ? WorldSimulator.isMySeasonEnd : CupSimulator.isCupEndForTeam(evo.myTeam, evo.cupID))
			{
				LeagueOrCupEndView.create();
			}
			else if (evo.isCup || round % 2 == 1)
			{
				SimpleLeaderboardView.create();
			}
			else
			{
				LeagueNewsView.create();
			}
		}, 0.8f);
		LeagueSession.instance.slidingUI();
	}
}
