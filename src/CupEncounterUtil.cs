using System.Collections.Generic;

/// <summary>
/// Cup fixtures. Cup round i is played in the week of league round info.leagueRounds[i - 1],
/// before that round's league matches. Group rounds are the league's round robin over each group;
/// knockout rounds come from CupSimulator.getTies (team1 at home in the first leg).
/// </summary>
public class CupEncounterUtil
{
    /// <summary>The first cup whose current round is due by this league round, or null.</summary>
    public static CupStatusVO getNextCup(int leagueRound)
    {
        return CookieForLeague.currentLeagueData.cupStatus.Find(p => isDue(p, leagueRound));
    }

    public static bool isDue(CupStatusVO cup, int leagueRound)
    {
        return !cup.isCupEnd && cup.info.leagueRounds[cup.round - 1] <= leagueRound;
    }

    /// <summary>Every match of the cup round; empty while its teams are not known yet.</summary>
    public static List<EncounterVO> getEncounterList(int round, CupStatusVO cup)
    {
        List<EncounterVO> list = new List<EncounterVO>();
        if (round <= cup.info.totalRoundsInGroupStage)
        {
            for (int g = 0; g < cup.info.groupNumInGroupStage; g++)
            {
                list.AddRange(LeagueEncounterUtil.getEncounterList(round, CupSimulator.getGroupStageTeams(g, cup, false).ConvertAll(p => p.id)));
            }
        }
        else if (round <= cup.info.totalRounds)
        {
            List<int[]> ties = CupSimulator.getTies(cup, CupSimulator.getStage(cup, round));
            int leg = CupSimulator.isSecondRoundInKnouts(round, cup) ? 1 : 0;
            if (ties != null)
            {
                ties.ForEach(t =>
                {
                    EncounterVO e = new EncounterVO();
                    e.team1 = t[leg];
                    e.team2 = t[1 - leg];
                    list.Add(e);
                });
            }
        }
        list.ForEach(e =>
        {
            e.isLeague = false;
            e.cupID = cup.cupID;
            e.myTeam = CupSimulator.getMyTeamByCup(cup);
        });
        return list;
    }

    /// <summary>The team's match of the cup round, or null.</summary>
    public static EncounterVO getEncounterVO(int teamID, int round, CupStatusVO cup)
    {
        return getEncounterList(round, cup).Find(p => p.team1 == teamID || p.team2 == teamID);
    }

    /// <summary>The team's first match from the cup's current round on, or null.</summary>
    public static EncounterVO getNextEncounter(int team, CupStatusVO cup)
    {
        for (int r = cup.round; r <= cup.info.totalRounds; r++)
        {
            EncounterVO e = getEncounterVO(team, r, cup);
            if (e != null)
            {
                return e;
            }
        }
        return null;
    }
}
