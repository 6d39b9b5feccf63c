/*
 * Drives an unattended run of the league and cup simulation. Start turns on the debug and
 * auto-play flags, keeps the app running in the background, creates a league save with its cups,
 * then starts the loop. Each round is simulated through SkipMatchComp, and its completion callback
 * returns to onRoundEnd. onRoundEnd then plays the next round, closes the season, or, when the
 * season is over with no next contract, moves the player to a club in another league. Waits go
 * through DelayCall, and the _destroyed flag stops the loop once the component is gone.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AutoPlay : MonoBehaviour
{
	SkipMatchComp _skiper;
	/// <summary>
	/// Position in the league index list that the next transfer uses; it steps through the list in
	/// order and wraps back to 0.
	/// </summary>
	int leagueOrder = 0;
	/// <summary>
	/// Set in OnDestroy and checked before each new round, so pending delayed calls stop scheduling
	/// work on a destroyed object.
	/// </summary>
	bool _destroyed;

	void Start ()
	{
		GameConfig.IS_DEBUG = true;
		GameConfig.AUTO_PLAY = true;
		Application.runInBackground = true;
		_skiper = GetComponent<SkipMatchComp> ();
		WorldSimulator.initLeague (0, 45, 10015, "Hunter");
		CookieForLeague.setCurrentLeauge (0);
		CupSimulator.initCup ();
		QuickSimulateMatchUtil.initRandom ();
		playNextRound ();
	}

	private void playNextRound ()
	{
		if (_destroyed)
		{
			return;
		}
		// A false return means the skipper did not start a match, so the round is tried again one
		// second later instead of being lost. On success the callback continues the loop.
		bool success = _skiper.simNextMatch (() =>
		{
			onRoundEnd ();
		});
		if (!success)
		{
			log ("skiper ignored");
			DelayCall.call ((p) =>
			{
				playNextRound ();
			}, 1f);
		}
	}

	private void onRoundEnd ()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		bool isSeasonEnd = statusVO.isAllSeasonEnd && CupSimulator.isAllCupEnd;
		// A season counts as ended only when the league and every cup are over. With no next
		// contract the player is transferred first, and transter calls onRoundEnd again to reach
		// the season-end branch.
		if (isSeasonEnd && statusVO.nextContract == null)
		{
			transter ();
			return;
		}
		if (isSeasonEnd)
		{
			onSeasonEnd ();
		}
		if (!isSeasonEnd)
		{
			playNextRound ();
		}
	}

	private void getFinalAward ()
	{
		ContractResultView view = ContractResultView.create (CookieForLeague.currentLeagueData.myContract);
		view.onBtnEnableCallBack = () =>
		{
			view.onContinue ();
			onRoundEnd ();
		};
	}

	private void showAssignSkillView ()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		AssignSkillView view = AssignSkillView.create ();
		assignSkill (view);
	}

	/// <summary>
	/// Adds one skill after the delay and repeats every 0.5 s while skills remain to assign and the
	/// skill set is not full, then hands control back to onRoundEnd.
	/// </summary>
	private void assignSkill (AssignSkillView view, float delay = 1.5f)
	{
		DelayCall.call ((p) =>
		{
			view.addSkill (0);
			log (">>> skillAdded end");
			if (StatisticsUtil.enableSkills > 0 && !StatisticsUtil.isSKillFull)
			{
				assignSkill (view, 0.5f);
			} else
			{
				onRoundEnd ();
			}
		}, delay);
	}

	private void transter ()
	{

		tryData ();

		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// The league is picked by position, so with three leagues successive transfers go to
		// positions 0, 1, 2, 0 and so on.
		string leagueIndex = LeagueConfProxy.instance.getLeagueIndexList () [leagueOrder];
		leagueOrder++;
		if (leagueOrder >= LeagueConfProxy.instance.getLeagueIndexList ().Count)
		{
			leagueOrder = 0;
		}
		// Adds the usual invitations first, then forces one from a random team in the chosen
		// league (an offer it already made stays), and that team's offer is taken.
		new AddTeamInvitationCommand ().exucte ();
		TeamStatusVO target = vo.teamsStatus [leagueIndex] [UnityEngine.Random.Range (0, vo.teamsStatus [leagueIndex].Count)];
		new AddTeamInvitationCommand ().addContract (vo, TeamsConfigProxy.instance.getTeamVOByID (target.id));

		vo.nextContract = vo.pendingContracts.Find (p => p.team == target.id);

		// Random.Range on floats includes both ends, so in roughly 65% of transfers the picked
		// club is replaced by the offer from the player's current team.
		if (UnityEngine.Random.Range (0f, 1f) <= 0.65f)
		{
			vo.nextContract = vo.pendingContracts.Find (p => p.team == vo.myTeam);
		}


		// A national team is drawn from the whole list on every transfer. The integer Random.Range
		// excludes its upper bound, so the index is always in range.
		vo.myNationalTeam = TeamsConfigProxy.instance.nationalTeamList [UnityEngine.Random.Range (0, TeamsConfigProxy.instance.nationalTeamList.Count)].id;

		log (string.Format ("joined club {0}({4}) in {1}    national team {2}({3})", vo.nextContract.team, LeagueConfProxy.instance.getLeagueVOByIndex (leagueIndex).name, 
			vo.myNationalTeam, TeamsConfigProxy.instance.getTeamVOByID (vo.myNationalTeam).name, TeamsConfigProxy.instance.getTeamVOByID (vo.nextContract.team).name));
		onRoundEnd ();

	}

	private void onSeasonEnd ()
	{
		log ("<color=green>" + string.Format ("season end {0}", CookieForLeague.currentLeagueData.season) + "</color>");

		WorldSimulator.handleEndOfSeason ();


		// startNewSeason runs 1.5 s after handleEndOfSeason. It lists the cups joined by the club
		// and the national team before the first round is played.
		DelayCall.call ((p) =>
		{
			startNewSeason ();
		}, 1.5f);
	}

	private void startNewSeason ()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		List<CupStatusVO> mcups = CupSimulator.getAllJoinedCups (statusVO.myTeam);
		List<CupStatusVO> nationalCups = CupSimulator.getAllJoinedCups (statusVO.myNationalTeam);
		mcups.AddRange (nationalCups.ToArray ());
		mcups.ForEach (p =>
		{
			log ("Joined cup " + p.info.name);
		});
		playNextRound ();
	}

	/// <summary>
	/// Logs end-of-season checks before a transfer. A schedule whose length differs from the
	/// league's total rounds is reported as an error. Then it prints the league rank, the scoring
	/// and assist ranks, and each joined cup's result and player numbers.
	/// </summary>
	private void tryData ()
	{

		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		List<ScheduleVO> mySchedule = StatisticsUtil.getLeagueTeamSchedule (statusVO.myTeam);
		// check data
		TotalRecordInfo tinfo = StatisticsUtil.getTotalRecordInfo ();

		CookieForHistory.getHistory (statusVO.saveSlotID);

		if (mySchedule.Count != LeagueConfProxy.instance.getLeagueVOByIndex (statusVO.myLeagueIndex).totalRounds)
		{
			Debug.LogError ("error");
			if (mySchedule.FindAll (p => p.isDone).Count != LeagueConfProxy.instance.getLeagueVOByIndex (statusVO.myLeagueIndex).totalRounds)
			{
				Debug.LogError ("error");
			}
		}

		log (string.Format ("League:{0}   teamOrder:{1}  scorerOrder:{2}   assitOrder:{3}   goals:{4}  assits:{5}", LeagueConfProxy.instance.getLeagueVOByIndex (statusVO.myLeagueIndex).name,
			StatisticsUtil.teamOrder, StatisticsUtil.scorerOrder, StatisticsUtil.assistOrder, statusVO.playerGoals, statusVO.playerAssists));

		List<CupStatusVO> mcups = CupSimulator.getAllJoinedCups (statusVO.myTeam);
		List<CupStatusVO> nationalCups = CupSimulator.getAllJoinedCups (statusVO.myNationalTeam);
		mcups.AddRange (nationalCups.ToArray ());

		mcups.ForEach (p =>
		{

			int team = CupSimulator.getMyTeamByCup (p);
			string cupOrder = CupSimulator.getOrderName (CupSimulator.getOrder (CupSimulator.getMyTeamByCup (p), p));
			int cupScoreOrder = CupSimulator.scorerOrder (p.cupID, team);
			int cupAssistOrder = CupSimulator.assistOrder (p.cupID, team);
			log (string.Format ("Cup:{0}  teamOrder:{1}  scorerOrder:{2}   assitOrder:{3}   goals:{4}  assits:{5}", p.info.name,
				cupOrder, cupScoreOrder, cupAssistOrder, p.playerGoals, p.playerAssists));

			StatisticsUtil.getCupTeamSchedule (team, p.cupID);
		});
	}

	private void log (string s)
	{
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>  " + s);
	}

	void OnDestroy()
	{
		_destroyed = true;
	}
}
