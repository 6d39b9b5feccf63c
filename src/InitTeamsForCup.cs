/*
 * Fills a cup's participant list and deals its group-stage groups. League cups pull clubs from
 * each listed league's sorted table by position range, then drop random single-slot entrants down
 * to the cup size. National cups take a zone's national teams by jittered ability, and the 2018
 * World Cup uses the configured 2018 groups instead. setTeamsForNational can swap the weakest
 * eligible entrant for the user's national team and records the dropped team in
 * replacedNationalTeam, which setTeamGroupForGroupStage reads to place that team in a 2018 group.
 * Every added team gets a new TeamStatusVO reset through WorldSimulator.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitTeamsForCup
{
    public static CupStatusVO setTeamsForLeague(int cupDex)
    {
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        // The cup entry is found by id in the saved league data, and new entrants are appended to
        // its existing teamsStatus.
        CupStatusVO cvo = statusVO.cupStatus.Find(p => p.cupID == cupDex);
        
        List<string> startYearLeagues = new List<string>();
        List<TeamStatusVO> weakTeams = new List<TeamStatusVO>();
        cvo.info.teams.ForEach(p =>
        {
            string league = p.leagueDex;
            List<TeamStatusVO> sortedTeams;
            // In the starting year teams are ordered by ability, and in later years getSortedTeams
            // supplies the order.
            if (statusVO.year == statusVO.startYear)
            {
                sortedTeams = StatisticsUtil.getSortedTeamsByAbility(league);
            }
            else
            {
                sortedTeams = StatisticsUtil.getSortedTeams(league);
            }

            // minOrder and maxOrder are 1-based inclusive positions: minOrder 1 with maxOrder 4
            // takes sorted indices 0 to 3.
            for (int j = p.minOrder - 1; j <= p.maxOrder - 1; j++)
            {
                TeamStatusVO vo = new TeamStatusVO();
                vo.cupID = cupDex;
                vo.id = sortedTeams[j].id;
                WorldSimulator.resetTeamStatusVO(vo);
                cvo.teamsStatus.Add(vo);
                // Only entries that admit a single position, and are not the user's team, can be
                // dropped when the cup is oversized.
                if(p.minOrder == p.maxOrder && statusVO.myTeam != vo.id)
                {
                    weakTeams.Add(vo);
                }
            }
        });

        // Example: 34 entrants for a 32-team cup removes two random weak entrants. A zero or
        // negative count removes nothing and leaves the mismatch to the size check below.
        int removeNum = cvo.teamsStatus.Count - cvo.info.maxTeams;
        for(int i = 0; i < removeNum; i++)
        {
            TeamStatusVO tvo = weakTeams[UnityEngine.Random.Range(0, weakTeams.Count)];
            weakTeams.Remove(tvo);
            cvo.teamsStatus.Remove(tvo);
        }

        if(cvo.teamsStatus.Count != cvo.info.maxTeams)
        {
            Debug.LogError("cup error");
        }

        return cvo;
    }

    public static CupStatusVO setTeamsForNational(int cupID, bool forceMyTeamIn = true)
    {
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        CupStatusVO cvo = statusVO.cupStatus.Find(p => p.cupID == cupID);

        if(is2018WC(cvo))
        {
            // The 2018 World Cup takes every national team with a nonzero group2018 and expects
            // exactly 32 of them.
            TeamsConfigProxy.instance.nationalTeamList.ForEach(p =>
            {
                if (p.group2018 != 0)
                {
                    TeamStatusVO vo = new TeamStatusVO();
                    vo.cupID = cupID;
                    vo.id = p.id;
                    WorldSimulator.resetTeamStatusVO(vo);
                    cvo.teamsStatus.Add(vo);
                }
            });

            if(cvo.teamsStatus.Count != 32)
            {
                Debug.LogError("error");
            }
        }
        else
        {
            // A cup zone of 0 admits teams from all zones.
            var list = TeamsConfigProxy.instance.nationalTeamList.FindAll(p => cvo.info.zone == 0 || NationConfProxy.instance.getNationByID(p.nationID).zone == cvo.info.zone);

            // Each team's key is its ability plus a 0–9 jitter, drawn once so the sort stays
            // consistent; close abilities can swap places. A gap of 10 or more always keeps the
            // stronger team first.
            var key = new Dictionary<TeamVO, int>();
            list.ForEach(p => key[p] = p.ability + UnityEngine.Random.Range(0, 10));
            list.Sort((p1, p2) =>
            {
                if(key[p1] > key[p2])
                {
                    return -1;
                }
                else if(key[p1] < key[p2])
                {
                    return 1;
                }

                return 0;
            });

            // After sorting strongest first, the first maxTeams entries enter the cup.
            for (int i = 0; i < cvo.info.maxTeams; i++)
            {
                TeamStatusVO vo = new TeamStatusVO();
                vo.cupID = cupID;
                vo.id = list[i].id;
                WorldSimulator.resetTeamStatusVO(vo);
                cvo.teamsStatus.Add(vo);
            }
        }

        if (forceMyTeamIn && statusVO.myNationalTeam != 0)
        {
            // The swap happens only when the cup is open to all zones or matches the zone of the
            // nation of the user's national team.
            if(cvo.info.zone == 0 || cvo.info.zone == NationConfProxy.instance.getNationByID(TeamsConfigProxy.instance.getTeamVOByID(statusVO.myNationalTeam).nationID).zone)
            {
                bool hasTeam = cvo.teamsStatus.Find(p => p.id == statusVO.myNationalTeam) != null;
                if (!hasTeam)
                {
                    // Replacement candidates are entrants in the same zone as statusVO.myNation,
                    // and if there are none, every entrant is a candidate.
                    var sameZone = cvo.teamsStatus.FindAll(p =>
                    {
                        int nationID = TeamsConfigProxy.instance.getTeamVOByID(p.id).nationID;
                        int zone = NationConfProxy.instance.getNationByID(nationID).zone;
                        return zone == NationConfProxy.instance.getNationByID(statusVO.myNation).zone;
                    });
                    if(sameZone.Count == 0)
                    {
                        sameZone = new List<TeamStatusVO>(cvo.teamsStatus.ToArray());
                    }
                    // Sorted by ability in descending order, so the last element is the weakest
                    // candidate and is the one replaced.
                    sameZone.Sort((p1, p2) =>
                    {
                        if (TeamsConfigProxy.instance.getTeamVOByID(p1.id).ability > TeamsConfigProxy.instance.getTeamVOByID(p2.id).ability)
                        {
                            return -1;
                        }
                        else if (TeamsConfigProxy.instance.getTeamVOByID(p1.id).ability < TeamsConfigProxy.instance.getTeamVOByID(p2.id).ability)
                        {
                            return 1;
                        }

                        return 0;
                    });
                    int replaceTeam = sameZone[sameZone.Count - 1].id;
                    int index = cvo.teamsStatus.FindIndex(p => p.id == replaceTeam);
                    // The slot keeps its position in the list but gets a fresh, reset status for
                    // the user's national team.
                    cvo.teamsStatus[index] = new TeamStatusVO();
                    cvo.teamsStatus[index].cupID = cupID;
                    cvo.teamsStatus[index].id = statusVO.myNationalTeam;
                    WorldSimulator.resetTeamStatusVO(cvo.teamsStatus[index]);
                    cvo.replacedNationalTeam = replaceTeam;
                }
            }

            
        }

        if (cvo.teamsStatus.Count != cvo.info.maxTeams)
        {
            Debug.LogError("cup error");
        }
        return cvo;
    }

    public static void setTeamGroupForGroupStage(CupStatusVO cvo, bool avoidSeed)
    {
        int group = 0;
        // A 32-team cup fills knokoutTeams32 and any other size fills knokoutTeams16, and the
        // chosen list is cleared and rebuilt.
        List<KnokoutTeam> teams = cvo.info.maxTeams == 32 ? cvo.knokoutTeams32 : cvo.knokoutTeams16;
        teams.Clear();
        if (is2018WC(cvo))
        {
            cvo.teamsStatus.ForEach(p =>
            {
                var k = new KnokoutTeam();
                // Config groups are 1-based, so 1 is subtracted. A team with group2018 of 0 gets
                // -1 and inherits the group of the team it replaced.
                k.group = TeamsConfigProxy.instance.getTeamVOByID(p.id).group2018 - 1;
                if(k.group < 0)
                {
                    k.group = TeamsConfigProxy.instance.getTeamVOByID(cvo.replacedNationalTeam).group2018 - 1;
                }
                k.team = p.id;
                teams.Add(k);
            });
            return;
        }
        
        if (!avoidSeed)
        {
            // Round-robin deal: with 8 groups, entrants 0 to 7 go to groups 0 to 7 and entrant 8
            // wraps to group 0.
            cvo.teamsStatus.ForEach(p =>
            {
                var k = new KnokoutTeam();
                k.group = group;
                k.team = p.id;
                teams.Add(k);
                group++;
                if (group >= cvo.info.groupNumInGroupStage)
                {
                    group = 0;
                }
            });
        }
        else
        {
            List<TeamStatusVO> seedTeams = new List<TeamStatusVO>();
            List<TeamStatusVO> unSeedTeams = new List<TeamStatusVO>();
            cvo.teamsStatus.ForEach(p =>
            {
                if (isSeedTeam(p.id))
                {
                    seedTeams.Add(p);
                }
                else
                {
                    unSeedTeams.Add(p);
                }

            });

            // Seeds are dealt first and the counter carries over to the unseeded teams. With no
            // more seeds than groups, each seed therefore sits in a different group: 3 seeds over
            // 8 groups fill groups 0 to 2, and the first unseeded team goes to group 3.
            seedTeams.ForEach(p =>
            {
                var k = new KnokoutTeam();
                k.group = group;
                k.team = p.id;
                teams.Add(k);
                group++;
                if (group >= cvo.info.groupNumInGroupStage)
                {
                    group = 0;
                }
            });

            unSeedTeams.ForEach(p =>
            {
                var k = new KnokoutTeam();
                k.group = group;
                k.team = p.id;
                teams.Add(k);
                group++;
                if (group >= cvo.info.groupNumInGroupStage)
                {
                    group = 0;
                }
            });
        }
    }

    private static bool isSeedTeam(int teamID)
    {
        // Teams with ability 90 or higher count as seeds.
        return TeamsConfigProxy.instance.getTeamVOByID(teamID).ability >= 90;
    }
   
    private static bool is2018WC(CupStatusVO cvo)
    {
        // True only for a World Cup entry when the saved league year is 2018.
        int year = CookieForLeague.currentLeagueData.year;
        return year == 2018 && cvo.info.isWC;
    }

}
