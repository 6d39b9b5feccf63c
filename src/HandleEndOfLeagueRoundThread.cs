using System;

/// <summary>
/// Ends a league round after the player's match: applies his result (table, scorers, his goals,
/// assists and round record), quick-simulates the round's other matches in every league and moves
/// the round on. The work runs on a worker thread (or at once when useThread is false); onDone is
/// called on the main thread from Update, and instance stays set until then.
/// </summary>
public class HandleEndOfLeagueRoundThread : HandleEndOfRoundThread
{
	public static HandleEndOfLeagueRoundThread instance;

	bool _saveNow;

	/// <summary>
	/// saveNow saves the league when done, for callers that show no result screen (which saves).
	/// </summary>
	public static void run(MatchResult result, int round, Action onDone, bool useThread = true, bool saveNow = false)
	{
		HandleEndOfLeagueRoundThread h = create<HandleEndOfLeagueRoundThread>(onDone);
		instance = h;
		h._saveNow = saveNow;
		LeagueStatusVO status = CookieForLeague.currentLeagueData;
		h.work(() => handle(result, round, status), useThread);
	}

	public static void handle(MatchResult result, int round, LeagueStatusVO status)
	{
		new UpdateLeagueStatusCommand().excute(result, status);
		status.playerGoals += result.playerGoals;
		status.playerAssists += result.playerAssist;
		bool home = result.team1 == status.myTeam;
		RoundRecords r = new RoundRecords();
		r.playerGoals = result.playerGoals;
		r.assist = result.playerAssist;
		r.passSucess = result.passSucess;
		r.dribbleSuccess = result.dribbleSucess;
		r.isStarMan = result.isManOfMatch;
		r.myTeamGoals = home ? result.team1Goals : result.team2Goals;
		r.opponentGoals = home ? result.team2Goals : result.team1Goals;
		r.points = r.myTeamGoals > r.opponentGoals ? 3 : r.myTeamGoals == r.opponentGoals ? 1 : 0;
		status.roundRecords.Add(r);
		WorldSimulator.endRound(round, status);
	}

	protected override void finished()
	{
		instance = null;
		if (_saveNow) CookieForLeague.saveCurrentLeague(true);
	}
}
