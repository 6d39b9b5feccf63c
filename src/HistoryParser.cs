/*
 * Derives league statistics and award conditions from one season's history record. Every property
 * recomputes its value from the round records on each read, so nothing is cached and values follow
 * later changes to the record. Ratios return 0 when there are no attempts, and several awards
 * require the season to have at least the league's configured number of rounds, looked up by the
 * record's league index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HistoryParser
{
     public HistoryParser(HistroyVO history)
     {
          vo = history;
     }

     HistroyVO vo;

     /// <summary>
     /// Read through on every access; the parser keeps no copy.
     /// </summary>
     System.Collections.Generic.List<RoundRecords> roundRecords
     {
          get
          {
               return vo.roundRecords;
          }
     }

     /// <summary>
     /// Sum of the player's goals over all rounds, 0 with no rounds.
     /// </summary>
     public int playerGoals
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.playerGoals;
               });
               return res;
          }
     }

     public int playerMiss
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.playerMiss;
               });
               return res;
          }
     }

     public int playerAssist
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.assist;
               });
               return res;
          }
     }

     public int playerFreeKickGoals
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.freeKickGoal;
               });
               return res;
          }
     }

     public int playerFreeKickMiss
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.freeKickMiss;
               });
               return res;
          }
     }


     /// <summary>
     /// Free kick goals over all free kicks; 3 goals and 1 miss gives 0.75.
     /// </summary>
     public float playerFreeAccuracy
     {
          get
          {
               int g = playerFreeKickGoals;
               int m = playerFreeKickMiss;

               if (g + m == 0)
               {
                    return 0f;
               }
               float res = g * 1f / (g + m);
               return res;
          }
     }

     public int sucessPasses
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.passSucess;
               });
               return res;
          }
     }

     public int failPasses
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.passFail;
               });
               return res;
          }
     }

     /// <summary>
     /// Successful dribbles over all dribbles, 0 when there were none.
     /// </summary>
     public float dribbleSucessRatio
     {
          get
          {
               int sucess = sucessDribbles;
               int fail = failDribbles;

               if (sucess + fail == 0)
               {
                    return 0f;
               }
               return sucess * 1f / (sucess + fail);
          }
     }

     public int sucessDribbles
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.dribbleSuccess;
               });
               return res;
          }
     }

     public int failDribbles
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.dribbleFail;
               });
               return res;
          }
     }


     /// <summary>
     /// Successful passes over all passes; 8 successes and 2 failures gives 0.8.
     /// </summary>
     public float passSucessRatio
     {
          get
          {
               int sucess = sucessPasses;
               int fail = failPasses;

               if (sucess + fail == 0)
               {
                    return 0f;
               }
               return sucess * 1f / (sucess + fail);
          }
     }

     /// <summary>
     /// Number of rounds in which the player was named star man.
     /// </summary>
     public int starManNum
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.isStarMan ? 1 : 0;
               });

               return res;
          }
     }

     /// <summary>
     /// Round with the largest winning margin; ties keep the earliest because the test is strictly
     /// greater. Null when no round was won.
     /// </summary>
     public RoundRecords biggestWin
     {
          get
          {
               int maxWin = 0;

               RoundRecords res = null;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    if (p.myTeamGoals > p.opponentGoals)
                    {
                         if (p.myTeamGoals - p.opponentGoals > maxWin)
                         {
                              maxWin = p.myTeamGoals - p.opponentGoals;
                              res = p;
                         }
                    }
               });

               return res;
          }
     }

     /// <summary>
     /// Round with the largest losing margin, earliest on ties, null when no round was lost.
     /// </summary>
     public RoundRecords biggestLose
     {
          get
          {
               int maxLose = 0;
               RoundRecords res = null;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    if (p.myTeamGoals < p.opponentGoals)
                    {
                         if (p.opponentGoals - p.myTeamGoals > maxLose)
                         {
                              maxLose = p.opponentGoals - p.myTeamGoals;
                              res = p;
                         }
                    }
               });

               return res;
          }
     }

     /// <summary>
     /// True once the round count reaches the league's total rounds.
     /// </summary>
     public bool isLeagueDone
     {
          get
          {
               if (roundRecords.Count < LeagueConfProxy.instance.getLeagueVOByIndex(vo.leagueIndex).totalRounds)
               {
                    return false;
               }
               return true;
          }
     }

     public bool isChampion
     {
          get
          {
               if (isLeagueDone == false)
               {
                    return false;
               }
               // Order 1 or lower counts as champion.
               return vo.teamOrder <= 1;
          }
     }

     public bool isTopScorer
     {
          get
          {
               if (isLeagueDone == false)
               {
                    return false;
               }
               return vo.scorerOrder == 1;
          }
     }

     /// <summary>
     /// Needs a finished league, at least 5 free kick goals and an accuracy of at least 30 percent.
     /// Example: 6 goals and 14 misses gives 6/20 = 0.30, which qualifies. The goal minimum also
     /// keeps the divisor above zero.
     /// </summary>
     public bool isFreeKicker
     {
          get
          {
               if (roundRecords.Count < LeagueConfProxy.instance.getLeagueVOByIndex(vo.leagueIndex).totalRounds)
               {
                    return false;
               }

               int g = playerFreeKickGoals;
               int m = playerFreeKickMiss;
               return g >= 5 && (g * 1f / (g + m) >= 0.30f);
          }
     }

     /// <summary>
     /// True if any round has at least one key goal.
     /// </summary>
     public bool haveKeyGoal
     {
          get
          {
               var res = roundRecords.Find((RoundRecords p) =>
               {
                    return p.keyGoals > 0;
               });
               return res != null;
          }
     }

     /// <summary>
     /// Goals over goals plus misses, 0 with no shots.
     /// </summary>
     public float playerAccurate
     {
          get
          {
               int g = playerGoals;
               int m = playerMiss;
               if (g + m == 0)
               {
                    return 0;
               }

               return g * 1f / (g + m);
          }
     }

     /// <summary>
     /// Goals per round played; 7 goals over 4 rounds gives 1.75.
     /// </summary>
     public float avergyGoals
     {
          get
          {
               if (roundRecords.Count == 0)
               {
                    return 0f;
               }
               int g = playerGoals;
               return g * 1f / roundRecords.Count;
          }
     }

     public float avergyAssists
     {
          get
          {
               if (roundRecords.Count == 0)
               {
                    return 0f;
               }
               int a = playerAssist;
               return a * 1f / roundRecords.Count;
          }
     }

     /// <summary>
     /// Counts rounds with 3 or more player goals.
     /// </summary>
     public int hatTrickNum
     {
          get
          {
               var list = roundRecords.FindAll((RoundRecords p) =>
               {
                    return p.playerGoals >= 3;
               });

               return list.Count;
          }
     }

     /// <summary>
     /// Highest goals in one round, 0 with no rounds.
     /// </summary>
     public int mostGolas
     {
          get
          {
               int maxGolas = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    if (p.playerGoals >= maxGolas)
                    {
                         maxGolas = p.playerGoals;
                    }
               });
               return maxGolas;
          }
     }

     /// <summary>
     /// Longest run of rounds worth 3 points. The final Max covers a run that lasts to the last
     /// round: points 3, 3, 1, 3 give runs of 2 and 1, so the result is 2.
     /// </summary>
     public int consecutiveWin
     {
          get
          {
               int maxRound = 0;

               int currentRound = 0;

               roundRecords.ForEach((RoundRecords p) =>
               {
                    if (p.points == 3)
                    {
                         currentRound++;
                    }
                    else
                    {
                         if (currentRound > maxRound)
                         {
                              maxRound = currentRound;
                         }
                         currentRound = 0;
                    }
               });

               return Mathf.Max(maxRound, currentRound);
          }
     }

     /// <summary>
     /// Same streak count with any round of at least 1 point continuing the run.
     /// </summary>
     public int consecutiveDrawOrWin
     {
          get
          {
               int maxRound = 0;

               int currentRound = 0;

               roundRecords.ForEach((RoundRecords p) =>
               {
                    if (p.points >= 1)
                    {
                         currentRound++;
                    }
                    else
                    {
                         if (currentRound > maxRound)
                         {
                              maxRound = currentRound;
                         }
                         currentRound = 0;
                    }
               });

               return Mathf.Max(maxRound, currentRound);
          }

     }

     /// <summary>
     /// Longest run of rounds in which the player scored.
     /// </summary>
     public int consecutiveGoal
     {
          get
          {
               int maxRound = 0;

               int currentRound = 0;

               roundRecords.ForEach((RoundRecords p) =>
               {
                    if (p.playerGoals >= 1)
                    {
                         currentRound++;
                    }
                    else
                    {
                         if (currentRound > maxRound)
                         {
                              maxRound = currentRound;
                         }
                         currentRound = 0;
                    }
               });

               return Mathf.Max(maxRound, currentRound);
          }

     }

     /// <summary>
     /// Longest run of rounds with at least one assist.
     /// </summary>
     public int consecutiveAssist
     {
          get
          {
               int maxRound = 0;

               int currentRound = 0;

               roundRecords.ForEach((RoundRecords p) =>
               {
                    if (p.assist >= 1)
                    {
                         currentRound++;
                    }
                    else
                    {
                         if (currentRound > maxRound)
                         {
                              maxRound = currentRound;
                         }
                         currentRound = 0;
                    }
               });

               return Mathf.Max(maxRound, currentRound);
          }

     }

     /// <summary>
     /// Needs a finished league, at least as many goals as total rounds, and a goal or assist in
     /// every round.
     /// </summary>
     public bool isPerfectForward
     {
          get
          {
               if (roundRecords.Count < LeagueConfProxy.instance.getLeagueVOByIndex(vo.leagueIndex).totalRounds)
               {
                    return false;
               }

               if (playerGoals < LeagueConfProxy.instance.getLeagueVOByIndex(vo.leagueIndex).totalRounds)
               {
                    return false;
               }

               var res = roundRecords.Find((RoundRecords p) =>
               {
                    return (p.playerGoals <= 0 && p.assist <= 0);
               });
               return res == null;
          }
     }

     /// <summary>
     /// Every condition must hold: finished league, all cups ended, team first, league difficulty
     /// 3, at least one cup record, and first place in each cup.
     /// </summary>
     public bool isBestPlayerOfYear
     {
          get
          {
               if (roundRecords.Count < LeagueConfProxy.instance.getLeagueVOByIndex(vo.leagueIndex).totalRounds)
               {
                    return false;
               }

               if (!CupSimulator.isAllMyCupEnd)
               {
                    return false;
               }

               if (vo.teamOrder != 1)
               {
                    return false;

               }
               if (LeagueConfProxy.instance.getLeagueVOByIndex(vo.leagueIndex).difficulty != 3)
               {
                    return false;
               }

               if (vo.cupRecords.Count == 0)
               {
                    return false;
               }

               for (int i = 0; i < vo.cupRecords.Count; i++)
               {
                    if (vo.cupRecords[i].order != 1)
                    {
                         return false;
                    }
               }

               return true;
          }
     }

     /// <summary>
     /// Team goals scored over all rounds; myTeamLoseGoals below sums goals conceded.
     /// </summary>
     public int myTeamGoals
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.myTeamGoals;
               });
               return res;
          }
     }

     public int myTeamLoseGoals
     {
          get
          {
               int res = 0;
               roundRecords.ForEach((RoundRecords p) =>
               {
                    res += p.opponentGoals;
               });
               return res;
          }
     }
}
