using System.Collections.Generic;

/// <summary>
/// The career's world: every league's table, the season calendar (one round counter for all
/// leagues, see LeagueEncounterUtil) and the season end with promotion and relegation.
/// </summary>
public class WorldSimulator
{
	public const int START_YEAR = 2018;

	static LeagueStatusVO vo
	{
		get { return CookieForLeague.currentLeagueData; }
	}

	/// <summary>
	/// Builds a new career in the slot: every league's teams (from their initLeagueIndex), round 1
	/// of season 1, the player at teamID with his first contract, and his national team (whose id
	/// is its nation's). The slot then holds it; CookieForLeague.setCurrentLeauge(slot) loads it.
	/// </summary>
	public static void initLeague(int slot, int teamID, int nationalTeamID, string playerName)
	{
		LeagueStatusVO s = new LeagueStatusVO();
		s.myTeam = teamID;
		s.myNationalTeam = nationalTeamID;
		s.myNation = nationalTeamID;
		s.myPlayerName = playerName;
		s.year = START_YEAR;
		s.startYear = START_YEAR;
		LeagueConfProxy.instance.getLeagueIndexList().ForEach(k => s.teamsStatus[k] = new List<TeamStatusVO>());
		TeamsConfigProxy.instance.teamList.ForEach(t =>
		{
			if (!s.teamsStatus.ContainsKey(t.initLeagueIndex)) return;
			TeamStatusVO ts = new TeamStatusVO();
			ts.id = t.id;
			ts.leagueIndex = t.initLeagueIndex;
			s.teamsStatus[t.initLeagueIndex].Add(ts);
		});
		makeSchedules(s);
		s.myContract = new ContractGenerator().generate(teamID, s.myLeagueIndex);
		CookieForLeague.saveLeague(slot, s);
	}

	/// <summary>
	/// The league the team plays in this season, or null (national teams).
	/// </summary>
	public static string getTeamLeagueIndex(int teamID)
	{
		TeamStatusVO t = vo.getTeamStatus(teamID);
		return t == null ? null : t.leagueIndex;
	}

	public static void resetTeamStatusVO(TeamStatusVO t)
	{
		t.win = t.draw = t.lose = t.goals = t.beGoals = t.points = 0;
		t.simpleRoundRecords = new List<SimpleRoundRecords>();
	}

	/// <summary>
	/// The played results of a league round (home team first).
	/// </summary>
	public static List<MatchResult> getMatchResults(int round, string leagueIndex)
	{
		return vo.schedules[leagueIndex].FindAll(p => p.round == round && p.isDone).ConvertAll(p =>
		{
			MatchResult r = new MatchResult();
			r.team1 = p.team1;
			r.team2 = p.team2;
			r.team1Goals = p.team1Goals;
			r.team2Goals = p.team2Goals;
			return r;
		});
	}

	static void makeSchedules(LeagueStatusVO s)
	{
		foreach (KeyValuePair<string, List<TeamStatusVO>> kv in s.teamsStatus)
		{
			s.schedules[kv.Key] = LeagueEncounterUtil.makeSchedule(kv.Value.ConvertAll(p => p.id));
		}
	}

	public static bool isMySeasonEnd
	{
		get { return vo.round > LeagueConfProxy.instance.getLeagueVOByIndex(vo.myLeagueIndex).totalRounds; }
	}

	/// <summary>
	/// Quick-simulates every league match of the round in status not played yet.
	/// </summary>
	public static void simulateRound(int round, LeagueStatusVO status)
	{
		UpdateLeagueStatusCommand command = new UpdateLeagueStatusCommand();
		foreach (List<ScheduleVO> l in status.schedules.Values)
		{
			l.FindAll(p => p.round == round && !p.isDone).ForEach(p => command.excute(QuickSimulateMatchUtil.getResult(p.team1, p.team2, true), status));
		}
	}

	/// <summary>
	/// Quick-simulates what is left of the round in status and moves the calendar to the next round.
	/// </summary>
	public static void endRound(int round, LeagueStatusVO status)
	{
		simulateRound(round, status);
		status.round = round + 1;
		status.totalWeeks++;
	}

	/// <summary>
	/// Closes the season: stores its history, moves the player to his next contract's team, starts
	/// the next season and year and draws its cups from the finished tables, then moves each
	/// league's promotion places up and relegation places down (StatisticsUtil.isInUpgrade /
	/// isInDegrade), clears every table and draws the new fixtures.
	/// </summary>
	public static void handleEndOfSeason()
	{
		LeagueStatusVO s = vo;
		CookieForHistory.addHistory(s.saveSlotID, MakeHistroyVOUtil.make(s));

		List<KeyValuePair<TeamStatusVO, string>> moves = new List<KeyValuePair<TeamStatusVO, string>>();
		foreach (string k in s.teamsStatus.Keys)
		{
			LeagueVO league = LeagueConfProxy.instance.getLeagueVOByIndex(k);
			List<TeamStatusVO> sorted = StatisticsUtil.getSortedTeams(k);
			sorted.ForEach(t =>
			{
				if (StatisticsUtil.isInUpgrade(t.id, sorted)) moves.Add(new KeyValuePair<TeamStatusVO, string>(t, league.upLeagueIndex));
				if (StatisticsUtil.isInDegrade(t.id, sorted)) moves.Add(new KeyValuePair<TeamStatusVO, string>(t, league.downLeagueIndex));
			});
		}

		if (s.nextContract != null)
		{
			s.myTeam = s.nextContract.team;
			s.myContract = s.nextContract.contract;
			s.nextContract = null;
		}
		s.pendingContracts.Clear();
		s.finishContract = false;
		s.finalAwardGot = false;
		s.season++;
		s.year++;
		CupSimulator.initCup();

		moves.ForEach(m =>
		{
			s.teamsStatus[m.Key.leagueIndex].Remove(m.Key);
			m.Key.leagueIndex = m.Value;
			s.teamsStatus[m.Value].Add(m.Key);
		});
		foreach (List<TeamStatusVO> l in s.teamsStatus.Values) l.ForEach(resetTeamStatusVO);
		makeSchedules(s);
		s.round = 1;
		s.playerGoals = 0;
		s.playerAssists = 0;
		s.roundRecords.Clear();
		s.scorers.Clear();
		CookieForLeague.saveCurrentLeague(true);
	}
}
