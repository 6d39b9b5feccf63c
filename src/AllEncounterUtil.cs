/// <summary>
/// The team's match of the round: its match in the pending cup round if it plays there (for the
/// player, by his club or national team as the cup takes), else its league match; null if none.
/// </summary>
public class AllEncounterUtil
{
	/// <summary>
	/// SkipMatchComp passes fromSkip true; the answer is the same.
	/// </summary>
	public static EncounterVO getEncounterVO(int team, int round, string leagueIndex, bool fromSkip = false)
	{
		CupStatusVO cup = CupEncounterUtil.getNextCup(round);
		if (cup != null)
		{
			int cupTeam = team == CookieForLeague.currentLeagueData.myTeam ? CupSimulator.getMyTeamByCup(cup) : team;
			EncounterVO e = CupEncounterUtil.getEncounterVO(cupTeam, cup.round, cup);
			if (e != null) return e;
		}
		return LeagueEncounterUtil.getEncounterVO(team, round, leagueIndex);
	}
}
