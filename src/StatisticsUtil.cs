using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// League tables, rankings and the player's season and career figures, read from the current
/// league data. An empty or null leagueIndex means the player's league.
/// </summary>
public class StatisticsUtil
{
	public const int SKILL_POINTS_PER_LEVEL = 5;

	static LeagueStatusVO vo
	{
		get { return CookieForLeague.currentLeagueData; }
	}

	static string leagueOf(string leagueIndex)
	{
		return string.IsNullOrEmpty(leagueIndex) ? vo.myTeamStatus.leagueIndex : leagueIndex;
	}

	/// <summary>
	/// Table order: points, then goal difference, then goals scored, then the lower team id.
	/// </summary>
	public static int compareTeams(TeamStatusVO a, TeamStatusVO b)
	{
		if (a.points != b.points) return b.points - a.points;
		if (a.goals - a.beGoals != b.goals - b.beGoals) return (b.goals - b.beGoals) - (a.goals - a.beGoals);
		if (a.goals != b.goals) return b.goals - a.goals;
		return a.id - b.id;
	}

	public static List<TeamStatusVO> getSortedTeams(string leagueIndex)
	{
		List<TeamStatusVO> list = new List<TeamStatusVO>(vo.teamsStatus[leagueOf(leagueIndex)]);
		list.Sort(compareTeams);
		return list;
	}

	public static List<TeamStatusVO> getSortedTeamsByAbility(string leagueIndex)
	{
		return vo.teamsStatus[leagueOf(leagueIndex)].OrderByDescending(p => TeamsConfigProxy.instance.getTeamVOByID(p.id).ability).ThenBy(p => p.id).ToList();
	}

	/// <summary>
	/// 1-based place in the team's league table (or in sorted when given); 0 for a team in no league.
	/// </summary>
	public static int getTeamOrder(int teamID, List<TeamStatusVO> sorted = null)
	{
		string index;
		return getTeamOrder(teamID, sorted, out index);
	}

	/// <summary>getTeamOrder, also giving the team's league (null for a team in no league).</summary>
	static int getTeamOrder(int teamID, List<TeamStatusVO> sorted, out string index)
	{
		index = WorldSimulator.getTeamLeagueIndex(teamID);
		if (index == null) return 0;
		if (sorted == null) sorted = getSortedTeams(index);
		return sorted.FindIndex(p => p.id == teamID) + 1;
	}

	/// <summary>
	/// In the top upNum of a league with an upper league (the bottom downNum of one with a lower).
	/// </summary>
	public static bool isInUpgrade(int teamID, List<TeamStatusVO> sorted = null)
	{
		string index;
		int order = getTeamOrder(teamID, sorted, out index);
		LeagueVO l = LeagueConfProxy.instance.getLeagueVOByIndex(index);
		return index != null && !string.IsNullOrEmpty(l.upLeagueIndex) && order > 0 && order <= l.upNum;
	}

	public static bool isInDegrade(int teamID, List<TeamStatusVO> sorted = null)
	{
		string index;
		int order = getTeamOrder(teamID, sorted, out index);
		LeagueVO l = LeagueConfProxy.instance.getLeagueVOByIndex(index);
		return index != null && !string.IsNullOrEmpty(l.downLeagueIndex) && order > vo.teamsStatus[index].Count - l.downNum;
	}

	public static int teamOrder
	{
		get { return getTeamOrder(vo.myTeam); }
	}

	/// <summary>
	/// Players of the league's teams with a goal, most goals first (then most assists).
	/// </summary>
	public static List<ScorerX> getTopScores(string leagueIndex)
	{
		return rankScorers(leagueScorers(leagueIndex), false);
	}

	public static List<ScorerX> getTopAssister(string leagueIndex)
	{
		return rankScorers(leagueScorers(leagueIndex), true);
	}

	static List<ScorerX> leagueScorers(string leagueIndex)
	{
		List<TeamStatusVO> table = vo.teamsStatus[leagueOf(leagueIndex)];
		return vo.scorers.FindAll(p => table.Exists(t => t.id == p.team));
	}

	/// <summary>
	/// Those with a goal, most goals first, then most assists; by assists, those with an assist,
	/// most assists first, then most goals. Equal players keep their order in scorers.
	/// </summary>
	public static List<ScorerX> rankScorers(List<ScorerX> scorers, bool byAssists)
	{
		if (byAssists) return scorers.FindAll(p => p.assits > 0).OrderByDescending(p => p.assits).ThenByDescending(p => p.goals).ToList();
		return scorers.FindAll(p => p.goals > 0).OrderByDescending(p => p.goals).ThenByDescending(p => p.assits).ToList();
	}

	/// <summary>The player's 1-based place in ranked while playing for team; 0 when he is not in it.</summary>
	public static int playerPlace(List<ScorerX> ranked, int team)
	{
		string name = vo.myPlayerName;
		return ranked.FindIndex(p => p.team == team && p.name == name) + 1;
	}

	/// <summary>
	/// The player's place among his league's scorers (assisters); 0 while he has none.
	/// </summary>
	public static int scorerOrder
	{
		get { return playerPlace(getTopScores(""), vo.myTeam); }
	}

	public static int assistOrder
	{
		get { return playerPlace(getTopAssister(""), vo.myTeam); }
	}

	public static bool isTopScorer
	{
		get { return scorerOrder == 1; }
	}

	/// <summary>
	/// Every league match of the team this season, in round order, with the score once played.
	/// </summary>
	public static List<ScheduleVO> getLeagueTeamSchedule(int team)
	{
		return vo.schedules[WorldSimulator.getTeamLeagueIndex(team)].FindAll(p => p.team1 == team || p.team2 == team);
	}

	/// <summary>
	/// The team's played cup matches, from its own side.
	/// </summary>
	public static List<ScheduleVO> getCupTeamSchedule(int team, int cupID)
	{
		List<ScheduleVO> list = new List<ScheduleVO>();
		TeamStatusVO ts = CupSimulator.getCupStatusVO(cupID).teamsStatus.Find(p => p.id == team);
		ts.simpleRoundRecords.ForEach(r =>
		{
			ScheduleVO s = new ScheduleVO();
			s.round = list.Count + 1;
			s.team1 = team;
			s.team2 = r.opponentTeam;
			s.team1Goals = r.myTeamGoals;
			s.team2Goals = r.opponentGoals;
			s.isDone = true;
			list.Add(s);
		});
		return list;
	}

	/// <summary>
	/// Career league goals and assists: the slot's past seasons plus this one.
	/// </summary>
	public static TotalLeagueRecordInfo getTotalRecordInfo()
	{
		TotalLeagueRecordInfo info = new TotalLeagueRecordInfo();
		info.goals = vo.playerGoals;
		info.assists = vo.playerAssists;
		CookieForHistory.getHistory(vo.saveSlotID).ForEach(h =>
		{
			HistoryParser p = new HistoryParser(h);
			info.goals += p.playerGoals;
			info.assists += p.playerAssist;
		});
		return info;
	}

	public static int getMarketValue()
	{
		TotalRecordInfo t = getTotalRecordInfo();
		int star = TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam).star;
		return 50000 + ExpUtil.currentLevel * 20000 + star * 25000 + t.goals * 15000 + t.assists * 8000;
	}

	/// <summary>
	/// Skill points not yet assigned: SKILL_POINTS_PER_LEVEL per player level, up to the maximum.
	/// </summary>
	public static int enableSkills
	{
		get { return Mathf.Max(0, Mathf.Min(GameConfig.MAX_SKILL_POINTS, ExpUtil.currentLevel * SKILL_POINTS_PER_LEVEL) - vo.skill.total); }
	}

	public static bool isSKillFull
	{
		get { return vo.skill.total >= GameConfig.MAX_SKILL_POINTS; }
	}
}
