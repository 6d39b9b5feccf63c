using System.Collections.Generic;

/// <summary>
/// The cups of the season. Rounds are 1-based: 1..totalRoundsInGroupStage are the group stage
/// (round robin in each group, the best two go on), the rest the knockouts up to totalRounds.
/// Knockout stage 0 is the first, the last is the final; the earliest stages are two-legged when
/// the cup has rounds to spare for it, and a third-place round comes just before the final when
/// have3rdMatch. A tie goes to the higher aggregate, then to more away goals (two legs only), then
/// on penalties to the stronger team (ability, then the lower id).
/// </summary>
public class CupSimulator
{
    static List<CupStatusVO> cups
    {
        get { return CookieForLeague.currentLeagueData.cupStatus; }
    }

    /// <summary>
    /// Draws this year's cups anew: entrants by InitTeamsForCup, then the groups.
    /// </summary>
    public static void initCup()
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        vo.cupStatus = new List<CupStatusVO>();
        CupConfProxy.instance.cupList.ForEach(info =>
        {
            if (vo.year < info.startYear || (vo.year - info.startYear) % info.intervalYear != 0)
            {
                return;
            }
            CupStatusVO cvo = new CupStatusVO();
            cvo.cupID = info.id;
            cvo.round = 1;
            vo.cupStatus.Add(cvo);
            if (info.isNationalMatch)
            {
                InitTeamsForCup.setTeamsForNational(info.id);
            }
            else
            {
                InitTeamsForCup.setTeamsForLeague(info.id);
            }
            InitTeamsForCup.setTeamGroupForGroupStage(cvo, true);
        });
    }

    public static bool isAllCupEnd
    {
        get { return cups.TrueForAll(p => p.isCupEnd); }
    }

    /// <summary>True when no cup has a match left for the player's club or national team.</summary>
    public static bool isAllMyCupEnd
    {
        get { return cups.TrueForAll(p => isCupEndForTeam(getMyTeamByCup(p), p.cupID)); }
    }

    /// <summary>Null when the cup is not held this season.</summary>
    public static CupStatusVO getCupStatusVO(int cupID)
    {
        return cups.Find(p => p.cupID == cupID);
    }

    /// <summary>The cup if the player's team plays in it, else null.</summary>
    public static CupStatusVO myCupStatus(int cupID)
    {
        CupStatusVO cup = getCupStatusVO(cupID);
        return cup != null && isTeamJoinedCup(getMyTeamByCup(cup), cup) ? cup : null;
    }

    public static TeamStatusVO myTeamStatus(int cupID)
    {
        CupStatusVO cup = getCupStatusVO(cupID);
        int team = getMyTeamByCup(cup);
        return cup.teamsStatus.Find(p => p.id == team);
    }

    /// <summary>The national team for a national cup, else the club.</summary>
    public static int getMyTeamByCup(CupStatusVO cup)
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        return cup.info.isNationalMatch ? vo.myNationalTeam : vo.myTeam;
    }

    public static List<CupStatusVO> getAllJoinedCups(int team)
    {
        return cups.FindAll(p => isTeamJoinedCup(team, p));
    }

    public static bool isTeamJoinedCup(int team, CupStatusVO cup)
    {
        return cup.teamsStatus.Exists(p => p.id == team);
    }

    /// <summary>True when the team has no match left in the cup (or is not in it).</summary>
    public static bool isCupEndForTeam(int teamID, int cupID)
    {
        CupStatusVO cup = getCupStatusVO(cupID);
        return cup == null || cup.isCupEnd || !isTeamJoinedCup(teamID, cup) || getOrder(teamID, cup) > 0;
    }

    static List<KnokoutTeam> draw(CupStatusVO cup)
    {
        // The same list InitTeamsForCup fills.
        return cup.info.maxTeams == 32 ? cup.knokoutTeams32 : cup.knokoutTeams16;
    }

    /// <summary>0-based group, -1 if the team is not in the cup.</summary>
    public static int getTeamGroup(int team, CupStatusVO cup)
    {
        KnokoutTeam k = draw(cup).Find(p => p.team == team);
        return k == null ? -1 : k.group;
    }

    public static string getTeamGroupName(int team, CupStatusVO cup)
    {
        return ((char)('A' + getTeamGroup(team, cup))).ToString();
    }

    /// <summary>
    /// The group's teams in draw order, or in table order when sorted (as a league table).
    /// </summary>
    public static List<TeamStatusVO> getGroupStageTeams(int group, CupStatusVO cup, bool sorted)
    {
        List<TeamStatusVO> teams = draw(cup).FindAll(p => p.group == group).ConvertAll(p => cup.teamsStatus.Find(t => t.id == p.team));
        if (sorted)
        {
            teams.Sort(StatisticsUtil.compareTeams);
        }
        return teams;
    }

    public static int getTeamOrderInGroupStage(int teamID, CupStatusVO cup)
    {
        return getGroupStageTeams(getTeamGroup(teamID, cup), cup, true).FindIndex(p => p.id == teamID) + 1;
    }

    static int koTeams(CupStatusVO cup)
    {
        return cup.info.totalRoundsInGroupStage > 0 ? 2 * cup.info.groupNumInGroupStage : cup.info.maxTeams;
    }

    static int stageCount(CupStatusVO cup)
    {
        int n = 0;
        for (int t = koTeams(cup); t > 1; t /= 2)
        {
            n++;
        }
        return n;
    }

    /// <summary>How many of the first knockout stages are two-legged: the rounds left over.</summary>
    static int twoLegStages(CupStatusVO cup)
    {
        return cup.info.totalRounds - cup.info.totalRoundsInGroupStage - stageCount(cup) - (cup.info.have3rdMatch ? 1 : 0);
    }

    /// <summary>
    /// The knockout stage of a round (-1 = the third-place match) and its leg (0 or 1); false for
    /// a group round or a round past the end.
    /// </summary>
    static bool koRound(CupStatusVO cup, int round, out int stage, out int leg)
    {
        int r = cup.info.totalRoundsInGroupStage, n = stageCount(cup), twoLegs = twoLegStages(cup);
        stage = 0;
        leg = 0;
        for (int s = 0; s < n; s++)
        {
            if (s == n - 1 && cup.info.have3rdMatch && ++r == round)
            {
                stage = -1;
                return true;
            }
            for (int l = 0; l < (s < twoLegs && s < n - 1 ? 2 : 1); l++)
            {
                if (++r == round)
                {
                    stage = s;
                    leg = l;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>The knockout stage of a round, -1 for the third-place match.</summary>
    public static int getStage(CupStatusVO cup, int round)
    {
        int stage, leg;
        koRound(cup, round, out stage, out leg);
        return stage;
    }

    static List<int> stageRounds(CupStatusVO cup, int stage)
    {
        List<int> rounds = new List<int>();
        for (int r = cup.info.totalRoundsInGroupStage + 1; r <= cup.info.totalRounds; r++)
        {
            int s, l;
            if (koRound(cup, r, out s, out l) && s == stage)
            {
                rounds.Add(r);
            }
        }
        return rounds;
    }

    /// <summary>
    /// The ties of a knockout stage in bracket order, each {team1, team2} with team1 at home in the
    /// first leg; null while the stage before is undecided. Stage 0 pairs group winners with
    /// runners-up of the neighbour group (A1-B2 ... then B1-A2 ...), so group mates meet in the
    /// final at the earliest; without groups the draw's first half meets its second half.
    /// </summary>
    public static List<int[]> getTies(CupStatusVO cup, int stage)
    {
        List<int[]> ties = new List<int[]>();
        int n = stageCount(cup);
        if (stage != 0)
        {
            int prevStage = stage < 0 ? n - 2 : stage - 1;
            List<int[]> prev = getTies(cup, prevStage);
            if (prev == null)
            {
                return null;
            }
            // The winners go on; the third-place match takes the semi-final losers.
            List<int> next = new List<int>();
            foreach (int[] t in prev)
            {
                int w = tieWinner(cup, t, prevStage);
                if (w == 0)
                {
                    return null;
                }
                next.Add(stage > 0 ? w : (w == t[0] ? t[1] : t[0]));
            }
            for (int i = 0; i < next.Count; i += 2)
            {
                ties.Add(new int[] { next[i], next[i + 1] });
            }
            return ties;
        }
        if (cup.info.totalRoundsInGroupStage == 0)
        {
            List<KnokoutTeam> d = draw(cup);
            for (int i = 0; i < d.Count / 2; i++)
            {
                ties.Add(new int[] { d[i].team, d[i + d.Count / 2].team });
            }
            return ties;
        }
        if (cup.round <= cup.info.totalRoundsInGroupStage)
        {
            return null;
        }
        for (int k = 0; k < 2; k++)
        {
            for (int g = 0; g < cup.info.groupNumInGroupStage; g += 2)
            {
                ties.Add(new int[] { getGroupStageTeams(g + k, cup, true)[0].id, getGroupStageTeams(g + 1 - k, cup, true)[1].id });
            }
        }
        return ties;
    }

    static int tieWinner(CupStatusVO cup, int[] tie, int stage)
    {
        int r = tieResult(cup, tie, stage, true);
        return r == 0 ? 0 : (r < 0 ? tie[0] : tie[1]);
    }

    /// <summary>-1 tie[0] goes through, 1 tie[1], 0 undecided. tie[leg] is at home in that leg.</summary>
    static int tieResult(CupStatusVO cup, int[] tie, int stage, bool penalties)
    {
        List<int> rounds = stageRounds(cup, stage);
        int goals1 = 0, goals2 = 0, away1 = 0, away2 = 0;
        for (int leg = 0; leg < rounds.Count; leg++)
        {
            SimpleRoundRecords rec = record(cup, tie[0], rounds[leg]);
            if (rec == null || rec.opponentTeam != tie[1])
            {
                return 0;
            }
            goals1 += rec.myTeamGoals;
            goals2 += rec.opponentGoals;
            away1 += leg == 1 ? rec.myTeamGoals : 0;
            away2 += leg == 0 ? rec.opponentGoals : 0;
        }
        int c = compareTie(goals1, goals2, away1, away2, rounds.Count == 2);
        if (c != 0 || !penalties)
        {
            return c;
        }
        int ability1 = TeamsConfigProxy.instance.getTeamVOByID(tie[0]).ability;
        int ability2 = TeamsConfigProxy.instance.getTeamVOByID(tie[1]).ability;
        if (ability1 != ability2)
        {
            return ability1 > ability2 ? -1 : 1;
        }
        return tie[0] < tie[1] ? -1 : 1;
    }

    /// <summary>
    /// A tie's rule before penalties: -1 side 1 goes through on aggregate goals (then, two-legged,
    /// on away goals), 1 side 2, 0 still level.
    /// </summary>
    public static int compareTie(int goals1, int goals2, int away1, int away2, bool twoLegs)
    {
        if (goals1 != goals2)
        {
            return goals1 > goals2 ? -1 : 1;
        }
        if (twoLegs && away1 != away2)
        {
            return away1 > away2 ? -1 : 1;
        }
        return 0;
    }

    static SimpleRoundRecords record(CupStatusVO cup, int team, int round)
    {
        TeamStatusVO ts = cup.teamsStatus.Find(p => p.id == team);
        return ts == null ? null : ts.simpleRoundRecords.Find(p => p.round == round);
    }

    /// <summary>
    /// True when the round opens a new tie (first leg or single match); also past the final.
    /// </summary>
    public static bool isFirstRoundInKnouts(int round, CupStatusVO cup)
    {
        return round > cup.info.totalRoundsInGroupStage && !isSecondRoundInKnouts(round, cup);
    }

    /// <summary>True for the second leg of a two-legged tie.</summary>
    public static bool isSecondRoundInKnouts(int round, CupStatusVO cup)
    {
        int stage, leg;
        return koRound(cup, round, out stage, out leg) && leg == 1;
    }

    /// <summary>The two teams' goals over the legs of their tie up to round.</summary>
    public static MatchResult getAggMatchResult(int team1, int team2, int round, CupStatusVO cup)
    {
        MatchResult m = new MatchResult();
        m.team1 = team1;
        m.team2 = team2;
        stageRounds(cup, getStage(cup, round)).FindAll(r => r <= round).ForEach(r =>
        {
            SimpleRoundRecords rec = record(cup, team1, r);
            if (rec != null && rec.opponentTeam == team2)
            {
                m.team1Goals += rec.myTeamGoals;
                m.team2Goals += rec.opponentGoals;
            }
        });
        return m;
    }

    /// <summary>
    /// Who goes through the tie of this round: -1 team1, 1 team2, 0 not decided yet (a leg
    /// unplayed, or level and penalties false).
    /// </summary>
    public static int getKnockoutResultOf2Teams(int team1, int team2, int round, CupStatusVO cup, bool penalties)
    {
        int stage = getStage(cup, round);
        List<int[]> ties = getTies(cup, stage);
        int[] tie = ties == null ? null : ties.Find(t => t[0] == team1 && t[1] == team2 || t[0] == team2 && t[1] == team1);
        if (tie == null)
        {
            return 0;
        }
        return tieResult(cup, tie, stage, penalties) * (tie[0] == team1 ? 1 : -1);
    }

    /// <summary>
    /// Final position: 1 winner, 2 runner-up, 3 third (both semi-final losers without a
    /// third-place match), 4 fourth, otherwise the number of teams of the stage the team went out
    /// in (maxTeams for the group stage). 0 while the team is still in, or not in the cup.
    /// </summary>
    public static int getOrder(int team, CupStatusVO cup)
    {
        if (!isTeamJoinedCup(team, cup))
        {
            return 0;
        }
        int n = stageCount(cup);
        for (int s = 0; s < n; s++)
        {
            List<int[]> ties = getTies(cup, s);
            if (ties == null)
            {
                return 0;
            }
            int[] tie = ties.Find(t => t[0] == team || t[1] == team);
            if (tie == null)
            {
                return cup.info.maxTeams;
            }
            int winner = tieWinner(cup, tie, s);
            if (winner == team)
            {
                continue;
            }
            if (winner == 0 || s == n - 1)
            {
                return winner == 0 ? 0 : 2;
            }
            if (s < n - 2)
            {
                return ties.Count * 2;
            }
            if (!cup.info.have3rdMatch)
            {
                return 3;
            }
            List<int[]> third = getTies(cup, -1);
            winner = third == null ? 0 : tieWinner(cup, third[0], -1);
            return winner == 0 ? 0 : (winner == team ? 3 : 4);
        }
        return 1;
    }

    public static string getOrderName(int order)
    {
        switch (order)
        {
            case 1: return LM.getText("champion");
            case 2: return LM.getText("runnerUp");
            case 3: return LM.getText("thirdPlace");
        }
        return LM.getText("top_", order);
    }

    /// <summary>
    /// "Group stage, round 2", "Quarter-final, leg 1", ...; noLeg leaves the leg out; past the
    /// last round, the champion.
    /// </summary>
    public static string getRoundName(CupStatusVO cup, int round, bool noLeg = false)
    {
        int stage, leg;
        if (round <= cup.info.totalRoundsInGroupStage)
        {
            return LM.getText("groupRound_", round);
        }
        if (!koRound(cup, round, out stage, out leg))
        {
            return getOrderName(1);
        }
        if (stage < 0)
        {
            return LM.getText("thirdPlaceMatch");
        }
        int teams = koTeams(cup) >> stage;
        string name = teams == 2 ? LM.getText("final") : teams == 4 ? LM.getText("semiFinal") : teams == 8 ? LM.getText("quarterFinal") : LM.getText("roundOf_", teams);
        return noLeg || stageRounds(cup, stage).Count == 1 ? name : LM.getText("leg_", name, leg + 1);
    }

    /// <summary>Plays every match of the round that has no result yet.</summary>
    public static void handleRestTeamsResults(int round, int cupID)
    {
        CupStatusVO cup = getCupStatusVO(cupID);
        CupEncounterUtil.getEncounterList(round, cup).ForEach(e =>
        {
            if (record(cup, e.team1, round) == null)
            {
                addResult(cup, round, QuickSimulateMatchUtil.getResult(e.team1, e.team2, true));
            }
        });
    }

    /// <summary>The player's match of the cup's current round.</summary>
    public static void handleMyResult(MatchResult r, CupStatusVO cup)
    {
        addResult(cup, cup.round, r);
        cup.playerGoals += r.playerGoals;
        cup.playerAssists += r.playerAssist;
    }

    static void addResult(CupStatusVO cup, int round, MatchResult r)
    {
        addRecord(cup, round, r.team1, r.team2, r.team1Goals, r.team2Goals);
        addRecord(cup, round, r.team2, r.team1, r.team2Goals, r.team1Goals);
        UpdateLeagueStatusCommand.addScorers(cup.scorers, r, getMyTeamByCup(cup));
    }

    static void addRecord(CupStatusVO cup, int round, int team, int opponent, int goals, int beGoals)
    {
        TeamStatusVO ts = cup.teamsStatus.Find(p => p.id == team);
        UpdateLeagueStatusCommand.addRoundRecord(ts, round, opponent, goals, beGoals);
        // The table counts the group stage only, so it stays as the groups ended.
        if (round > cup.info.totalRoundsInGroupStage)
        {
            return;
        }
        UpdateLeagueStatusCommand.addScore(ts, goals, beGoals);
    }

    /// <summary>
    /// Moves the cup to its next round; past totalRounds it has ended. noUserMatch: the player's
    /// team had no match in the round.
    /// </summary>
    public static void handleEndOfRound(CupStatusVO cup, bool noUserMatch)
    {
        cup.round++;
        if (cup.round > cup.info.totalRounds)
        {
            cup.isCupEnd = true;
        }
    }

    /// <summary>Scorers with a goal, best first.</summary>
    public static List<ScorerX> getTopScores(int cupID)
    {
        return StatisticsUtil.rankScorers(getCupStatusVO(cupID).scorers, false);
    }

    public static List<ScorerX> getTopAssisters(int cupID)
    {
        return StatisticsUtil.rankScorers(getCupStatusVO(cupID).scorers, true);
    }

    /// <summary>The player's place among the cup's scorers (playing for team), 0 = none.</summary>
    public static int scorerOrder(int cupID, int team)
    {
        return StatisticsUtil.playerPlace(getTopScores(cupID), team);
    }

    public static int assistOrder(int cupID, int team)
    {
        return StatisticsUtil.playerPlace(getTopAssisters(cupID), team);
    }

    public static bool isTopScorer(int cupID)
    {
        return scorerOrder(cupID, getMyTeamByCup(getCupStatusVO(cupID))) == 1;
    }
}
