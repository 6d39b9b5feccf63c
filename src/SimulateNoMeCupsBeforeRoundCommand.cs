/// <summary>
/// Plays, for the teams in them, every cup round due by the current league round in which the
/// player's team (club or national, as the cup takes) has no match, so the player's next fixture
/// and the tables are current. save: save the league afterwards.
/// </summary>
public class SimulateNoMeCupsBeforeRoundCommand
{
    public void excute(bool save)
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        CupStatusVO cup;
        while ((cup = vo.cupStatus.Find(p => CupEncounterUtil.isDue(p, vo.round) && CupEncounterUtil.getEncounterVO(CupSimulator.getMyTeamByCup(p), p.round, p) == null)) != null)
        {
            CupSimulator.handleRestTeamsResults(cup.round, cup.cupID);
            CupSimulator.handleEndOfRound(cup, true);
        }
        if (save)
        {
            CookieForLeague.saveCurrentLeague(true);
        }
    }
}
