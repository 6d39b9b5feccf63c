/*
 * Keyboard test harness for league and cup rounds. Start creates a league save with its cups. N
 * plays the player's next fixture with a forced win, M skips through SkipMatchComp, and S logs the
 * fixtures and results of the round before the current round value, plus the player's schedule.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TestLeagueAndCup : MonoBehaviour
{
	SkipMatchComp _skiper;

	void Start ()
	{
		_skiper = GetComponent<SkipMatchComp> ();
		WorldSimulator.initLeague (0, 908, 10042, "Hunter");
		CookieForLeague.setCurrentLeauge (0);
		CupSimulator.initCup ();
		QuickSimulateMatchUtil.initRandom ();
	}

	private void showInitInfo ()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		Debug.Log ("league total rounds: " + LeagueConfProxy.instance.getLeagueVOByIndex (statusVO.myTeamStatus.leagueIndex).totalRounds);
		Debug.Log ("cup1 total rounds: " + CupSimulator.myCupStatus (statusVO.cupStatus [0].cupID).info.totalRounds);
		CupStatusVO cvo = statusVO.cupStatus [0];
		// Logs the team ids of each group in the first cup's group stage. ForEach runs at once, so
		// i still holds the current group.
		for (int i = 0; i < cvo.info.groupNumInGroupStage; i++)
		{
			List<TeamStatusVO> ls = CupSimulator.getGroupStageTeams (i, cvo, true);
			ls.ForEach (p =>
			{
				Debug.Log (i + "---------------------------------------");
				Debug.Log ("         " + p.id);
			});
		}
	}

	private void showSchedule ()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		List<ScheduleVO> mySchedule = StatisticsUtil.getLeagueTeamSchedule (statusVO.myTeam);
		foreach (ScheduleVO svo in mySchedule)
		{
			string s = svo.round + " >>> ";
			s += svo.team1 + " - " + svo.team2;
			if (svo.isDone)
			{
				// The score is appended only for matches already played.
				s += "     " + svo.team1Goals + ":" + svo.team2Goals;
			}
			Debug.Log (s);
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.N))
		{
			manuSkip ();
		}

		if (Input.GetKeyDown (KeyCode.M))
		{

			_skiper.simNextMatch (null);

		}

		if (Input.GetKeyDown (KeyCode.S))
		{
			List<EncounterVO> evos = LeagueEncounterUtil.getEncounterList (CookieForLeague.currentLeagueData.round - 1, CookieForLeague.currentLeagueData.myLeagueIndex);
			evos.ForEach (p =>
			{
				Debug.Log (p.team1 + " ------ " + p.team2);
			});
			Debug.Log ("-------------------------------------------------");
			List<MatchResult> mrs = WorldSimulator.getMatchResults (CookieForLeague.currentLeagueData.round - 1, CookieForLeague.currentLeagueData.myLeagueIndex);
			mrs.ForEach (p =>
			{
				Debug.Log (p.team1 + " : " + p.team2);
			});

			showSchedule ();
		}
	}

	private void manuSkip ()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// Other cups are simulated first. Once the player's season, every cup and the league
		// season are all over, nothing more is played.
		new SimulateNoMeCupsBeforeRoundCommand ().excute (false);
		Debug.Log ("start round " + vo.round);
		if (WorldSimulator.isMySeasonEnd && CupSimulator.isAllCupEnd && vo.isAllSeasonEnd)
		{
			Debug.Log ("all end");
			return;
		}
		EncounterVO evo = AllEncounterUtil.getEncounterVO (vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex);
		// The player has no fixture this round, so SkipNoMeRound simulates the round and calls
		// manuSkip again to reach the next fixture.
		if (evo == null)
		{
			Debug.Log ("start to skip ");
			SkipNoMeRound.create (() =>
			{
				manuSkip ();
			});
			return;
		}
		LeagueSession.instance.evo = evo;
		MatchResult result = QuickSimulateMatchUtil.getResult (evo.team1, evo.team2, true);
		// The integer Random.Range excludes its maximum, so the player's side scores 2 to 4 and
		// the opponent 0 or 1. That makes every played match a win for the player.
		if (result.team1 == evo.myTeam)
		{
			result.team1Goals = UnityEngine.Random.Range (2, 5);
			result.team2Goals = UnityEngine.Random.Range (0, 2);
		} else
		{
			result.team2Goals = UnityEngine.Random.Range (2, 5);
			result.team1Goals = UnityEngine.Random.Range (0, 2);
		}
		// The result goes to the league or cup round handler according to the fixture, and the cup
		// path takes the cup's current round from its status.
		if (LeagueSession.instance.evo.isLeague)
		{
			HandleEndOfLeagueRoundThread.run (result, vo.round, () =>
				{
					Debug.Log ("league round end " + vo.round);
				}, false);
		} else
		{

			CupStatusVO cvo = CupSimulator.getCupStatusVO(evo.cupID);
			HandleEndOfCupRoundThread.run(result, LeagueSession.instance.evo.cupID, cvo.round, () =>
					{
						Debug.Log ("cup round end "+ cvo.round);
					}, false);
		}
	}

}
