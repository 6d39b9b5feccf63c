using System.Collections.Generic;

/// <summary>
/// Applies one league result to status: its fixture is marked played with the score, both table
/// rows are updated (win, draw, lose, goals, beGoals, points 3/1/0, a SimpleRoundRecords each)
/// and the goals go to the scorer list (addScorers).
/// </summary>
public class UpdateLeagueStatusCommand
{
	public void excute(MatchResult result, LeagueStatusVO status)
	{
		string league = status.getTeamStatus(result.team1).leagueIndex;
		ScheduleVO s = status.schedules[league].Find(p => !p.isDone && p.team1 == result.team1 && p.team2 == result.team2);
		s.isDone = true;
		s.team1Goals = result.team1Goals;
		s.team2Goals = result.team2Goals;
		apply(status.teamsStatus[league], s.round, result.team1, result.team2, result.team1Goals, result.team2Goals);
		apply(status.teamsStatus[league], s.round, result.team2, result.team1, result.team2Goals, result.team1Goals);
		addScorers(status.scorers, result, status.myTeam);
	}

	static void apply(List<TeamStatusVO> table, int round, int team, int opponent, int goals, int beGoals)
	{
		TeamStatusVO t = table.Find(p => p.id == team);
		addScore(t, goals, beGoals);
		addRoundRecord(t, round, opponent, goals, beGoals);
	}

	/// <summary>A match's goals, win/draw/lose and points (3/1/0) on the team's table row.</summary>
	public static void addScore(TeamStatusVO t, int goals, int beGoals)
	{
		t.goals += goals;
		t.beGoals += beGoals;
		if (goals > beGoals)
		{
			t.win++;
			t.points += 3;
		}
		else if (goals == beGoals)
		{
			t.draw++;
			t.points += 1;
		}
		else
		{
			t.lose++;
		}
	}

	/// <summary>The match, from the team's side, added to its row's SimpleRoundRecords.</summary>
	public static void addRoundRecord(TeamStatusVO t, int round, int opponent, int goals, int beGoals)
	{
		SimpleRoundRecords r = new SimpleRoundRecords();
		r.round = round;
		r.myTeam = t.id;
		r.opponentTeam = opponent;
		r.myTeamGoals = goals;
		r.opponentGoals = beGoals;
		t.simpleRoundRecords.Add(r);
	}

	/// <summary>Both teams' goals of the result to scorers (addScorers); me is the player's team.</summary>
	public static void addScorers(List<ScorerX> scorers, MatchResult result, int me)
	{
		addScorers(scorers, result.team1, result.team1Goals, result, result.team1 == me);
		addScorers(scorers, result.team2, result.team2Goals, result, result.team2 == me);
	}

	/// <summary>
	/// Credits a team's goals of a match to its players in scorers. For the player's team (isMe)
	/// the player gets result.playerGoals and playerAssist and his assists go with his teammates'
	/// goals; every other goal goes to a teammate (a forward twice as likely as a midfielder), with
	/// a 70% chance of another teammate's assist.
	/// </summary>
	public static void addScorers(List<ScorerX> scorers, int team, int goals, MatchResult result, bool isMe)
	{
		int own = isMe ? result.playerGoals : 0;
		int ownAssists = isMe ? result.playerAssist : 0;
		if (own + ownAssists > 0) add(scorers, team, CookieForLeague.currentLeagueData.myPlayerName, own, ownAssists);
		TeamVO tvo = TeamsConfigProxy.instance.getTeamVOByID(team);
		for (int i = own; i < goals; i++)
		{
			string scorer = pickPlayer(tvo, null);
			add(scorers, team, scorer, 1, 0);
			if (ownAssists-- > 0) continue;
			if (QuickSimulateMatchUtil.random.Range(0f, 1f) < 0.7f) add(scorers, team, pickPlayer(tvo, scorer), 0, 1);
		}
	}

	static string pickPlayer(TeamVO tvo, string except)
	{
		List<string> players = new List<string>(tvo.attackPlayers);
		players.AddRange(tvo.attackPlayers);
		players.AddRange(tvo.middlePlayers);
		players.RemoveAll(p => p == except);
		return players[QuickSimulateMatchUtil.range(0, players.Count)];
	}

	static void add(List<ScorerX> scorers, int team, string name, int goals, int assists)
	{
		ScorerX x = scorers.Find(p => p.team == team && p.name == name);
		if (x == null)
		{
			x = new ScorerX();
			x.team = team;
			x.name = name;
			scorers.Add(x);
		}
		x.goals += goals;
		x.assits += assists;
	}
}
