/*
 * Picks the clubs that may offer the player a contract, based on league difficulty, player level
 * and offers already pending. getEnableTeams first collects every team from the leagues that
 * isEnableLeague allows and records each team's league in teamLeague. It then filters them with
 * isTeamEnable and alternating difficulty rules.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContractUtil
{
    /// <summary>
    /// Maps team id to league index. It is rebuilt on every getEnableTeams call and read by that
    /// call's filter.
    /// </summary>
    static Dictionary<int, string> teamLeague;

    public static List<TeamVO> getEnableTeams()
    {
        teamLeague = new Dictionary<int, string>();
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;

        int myDifficulty = LeagueConfProxy.instance.getLeagueVOByIndex(statusVO.myLeagueIndex).difficulty;
        var teams = new List<TeamVO>();
        foreach (var league in statusVO.teamsStatus.Keys)
        {
            if (!isEnableLeague(league, false))
            {
                continue;
            }
            List<TeamStatusVO> leagueTeams = statusVO.teamsStatus[league];
            leagueTeams.ForEach(p =>
            {
                teamLeague[p.id] = league;
                teams.Add(TeamsConfigProxy.instance.getTeamVOByID(p.id));
            });
        }
        var passedCount = 0;
        List<TeamVO> offerTeams = teams.FindAll(p =>
        {
            if (isTeamEnable(p.id) == false)
            {
                return false;
            }
            int tdifficulty = LeagueConfProxy.instance.getLeagueVOByIndex(teamLeague[p.id]).difficulty;
            if (tdifficulty - myDifficulty > 1)
            {
                return false;
            }
            if (tdifficulty < myDifficulty)
            {
                return false;
            }

            // Counts only teams that passed the checks above, and counts them before the
            // pending-offer check. Even counts need the player's own difficulty; odd counts need
            // one step harder, unless the player is already at the top difficulty. Example with
            // candidates A (same), B (same), C (one harder): A at 0 is kept, B at 1 is dropped, C
            // at 2 is dropped.
            if (passedCount++ % 2 == 0)
            {
                if (!(tdifficulty == myDifficulty))
                {
                    return false;
                }
            } else
            {
                if (myDifficulty >= LeagueConfProxy.instance.maxDifficulty)
                {
                }
                else
                {
                    if (tdifficulty - myDifficulty != 1)
                    {
                        return false;
                    }
                }
            }
            if (statusVO.pendingContracts.Find(q => q.team == p.id) != null)
            {
                return false;
            }

            return true;
        });
        return offerTeams;
    }

    /// <summary>
    /// Allows leagues at most one difficulty step above the player's league, and lower leagues only
    /// when allowLowerLeague is set. With the player at 2, league 3 passes, league 4 fails, and
    /// league 1 passes only with the flag.
    /// </summary>
    public static bool isEnableLeague(string leagueIndex, bool allowLowerLeague)
    {
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        int myDifficulty = LeagueConfProxy.instance.getLeagueVOByIndex(statusVO.myLeagueIndex).difficulty;
        int difficulty = LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).difficulty;
        if (difficulty - myDifficulty > 1)
        {
            return false;
        }
        if (difficulty < myDifficulty && !allowLowerLeague)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Rejects the player's own team and any team whose required player level is above the current
    /// level.
    /// </summary>
    public static bool isTeamEnable(int teamID)
    {
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        if (teamID == statusVO.myTeamStatus.id)
            return false;
        if (ExpUtil.currentLevel < TeamsConfigProxy.instance.getTeamVOByID(teamID).needPlayerLevel)
        {
            return false;
        }
        return true;
    }
}
