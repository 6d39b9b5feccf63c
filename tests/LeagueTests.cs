/*
 * Drives a career league season through its public entry points and checks the results in the
 * saved league data, the statistics helpers and the views. The play helper builds the player's
 * match result for the current round and passes it to the end-of-round handler. That handler also
 * settles the rest of the round, so each call moves vo.round on by one. The playSeason helper
 * repeats this until the world simulator reports the season over. Most tests start from the same
 * career, then read the tables, fixtures, scorers, history or UI text, and compare them with
 * values worked out from the scores they fed in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The league season (world, fixtures, quick results, tables, round and season ends).
public class LeagueTests : GameTest
{
    // A career in slot 0 at club 6 (league 1, 16 teams, 30 rounds), national team 10000, with its cups.
    static LeagueStatusVO start()
    {
        // The cup set-up runs after the career exists, so it can draw on the career's leagues.
        LeagueStatusVO vo = start(6);
        CupSimulator.initCup();
        return vo;
    }

    // Ends the round with the player's match scored mine:theirs, his goals among mine.
    static MatchResult play(LeagueStatusVO vo, int mine, int theirs, int playerGoals = 0)
    {
        // The fixture is looked up by team, round and league, so the player's team may be either
        // side of it.
        EncounterVO e = LeagueEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myLeagueIndex);
        MatchResult r = new MatchResult();
        r.team1 = e.team1;
        r.team2 = e.team2;
        // The goals are placed by side: if the fixture is 6 v X and the call is mine 2, theirs 0,
        // team1Goals is 2; if it is X v 6, team1Goals is 0 and team2Goals is 2.
        r.team1Goals = e.team1 == vo.myTeam ? mine : theirs;
        r.team2Goals = e.team1 == vo.myTeam ? theirs : mine;
        r.playerGoals = playerGoals;
        // Callers read vo.round straight after this returns, so they rely on it having already
        // moved to the next round.
        HandleEndOfLeagueRoundThread.run(r, vo.round, null, false);
        return r;
    }

    // The whole league season: the player wins 2-0 (1 goal his) in odd rounds, loses 0-1 in even ones.
    static void playSeason(LeagueStatusVO vo)
    {
        // With 30 rounds this gives 15 wins and 15 losses, which is 45 points, 30 goals for the
        // team and 15 for the player. Wins and losses alternate, so the team never wins two in a
        // row.
        while (!WorldSimulator.isMySeasonEnd)
        {
            if (vo.round % 2 == 1) play(vo, 2, 0, 1); else play(vo, 0, 1);
        }
    }

    [Fact]
    public void TestQuickSimPlaysTheFirstRoundOfEveryLeagueButTheMatchOfMyTeam()
    {
        // The quick-sim component starts its own career; the wait gives it time to build the world
        // and play round 1.
        new GameObject("test").AddComponent<TestQuickSim>();
        Engine.Wait(2.3f);
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        Assert.Equal(10000, vo.myNationalTeam);
        EncounterVO mine = LeagueEncounterUtil.getEncounterVO(6, 1, vo.myLeagueIndex);
        foreach (List<TeamStatusVO> table in vo.teamsStatus.Values)
        {
            // Every team has played one match except the two in the player's fixture, which quick
            // sim leaves for the player.
            table.ForEach(t => Assert.Equal(t.id == mine.team1 || t.id == mine.team2 ? 0 : 1, t.win + t.draw + t.lose));
        }
        // 16 teams make 8 round-1 matches, and without the player's own that leaves 7 stored
        // results.
        Assert.Equal(7, WorldSimulator.getMatchResults(1, vo.myLeagueIndex).Count);
    }

    [Fact]
    public void SkipMatchCompWinsMyNextLeagueMatchAndSaves()
    {
        LeagueStatusVO vo = start();
        SkipMatchComp skiper = new GameObject("skiper").AddComponent<SkipMatchComp>();
        int calls = 0;
        // simNextMatch returns true when it starts a match; the callback is counted to check that
        // it runs once.
        Assert.True(skiper.simNextMatch(() => calls++));
        Engine.Wait(0.2f);
        Assert.Equal(1, calls);
        Assert.Equal(2, vo.round);
        // 3 points means the skipped match was recorded as a win for the player's team.
        Assert.Equal(3, vo.myTeamStatus.points);
        Assert.Equal(1, vo.roundRecords.Count);
        // Every team in every league gets one round record, so skipping also settles the other
        // matches of the round.
        Assert.True(vo.teamsStatus.Values.All(l => l.All(t => t.simpleRoundRecords.Count == 1)));
        // Reading slot "0" back from storage shows the new round was saved, not just held in
        // memory.
        Assert.Equal(2, CookieForLeague.getLeagueData("0").round);
    }

    [Fact]
    public void InvitationsComeOnlyAtSeasonEndFromMyTeamAndTeamsNotGoingDown()
    {
        LeagueStatusVO vo = start();
        // The experience is set first, before any offer is made.
        vo.exp = ExpUtil.getExp(60);
        new AddTeamInvitationCommand().exucte();
        // Mid-season, the command adds no offers.
        Assert.Empty(vo.pendingContracts);
        playSeason(vo);
        new AddTeamInvitationCommand().exucte();
        PendingContractVO own = vo.pendingContracts.Find(p => p.team == 6);
        // The current club's offer has a salary, and its upper bound is at least 2 above the
        // original salary.
        Assert.True(own.contract.salary > 0 && own.maxSalary >= own.orgSalary + 2);
        Assert.True(vo.pendingContracts.Count > 1);
        // Apart from the current club, no club that finished in the relegation places makes an
        // offer.
        Assert.DoesNotContain(vo.pendingContracts, p => p.team != 6 && StatisticsUtil.isInDegrade(p.team));
    }

    [Fact]
    public void LeaderboardShowsMyLeagueInTableOrder()
    {
        LeagueStatusVO vo = start();
        // A 3-0 win and a 1-1 draw give the player's team 3 + 1 = 4 points after two rounds.
        play(vo, 3, 0);
        play(vo, 1, 1);
        LeagueLeaderboardView view = LeagueLeaderboardView.create();
        Engine.Frame(0.1f);
        // Rows without data are skipped, and the rest are sorted by renderOrder, so the rows line
        // up one for one with the sorted table.
        List<LeagueLeaderBoardRender> rows = view.transform.Find("mask/list").GetComponentsInChildren<LeagueLeaderBoardRender>().Where(p => p.data != null).OrderBy(p => p.renderOrder).ToList();
        // An empty league index selects the player's own league, which is the one the view shows.
        List<TeamStatusVO> sorted = StatisticsUtil.getSortedTeams("");
        Assert.Equal(16, rows.Count);
        for (int i = 0; i < 16; i++)
        {
            Assert.Equal(TeamsConfigProxy.instance.getTeamVOByID(sorted[i].id).nick, text(rows[i], "Panel/info/nameTxt"));
            Assert.Equal(sorted[i].points.ToString(), text(rows[i], "Panel/ptsTxt"));
            Assert.True(i == 0 || sorted[i].points <= sorted[i - 1].points);
            // Every team has played two rounds, so the played column reads "2" on every row.
            Assert.Equal("2", text(rows[i], "Panel/pTxt"));
            // Only the last three of 16 rows, indices 13 to 15, show the relegation marker.
            Assert.Equal(i >= 13, rows[i].transform.Find("Panel/info/down").gameObject.activeSelf);
        }
        Assert.Equal(4, sorted.Find(p => p.id == 6).points);
    }

    [Fact]
    public void AfterRoundStandingsShowFiveRowsAroundMyTeam()
    {
        LeagueStatusVO vo = start();
        LeagueSession s = session();
        // The session's encounter is set to the round-1 fixture, which the view presumably needs
        // to read.
        s.evo = LeagueEncounterUtil.getEncounterVO(6, 1, vo.myLeagueIndex);
        play(vo, 4, 0, 2);
        SimpleLeaderboardView view = SimpleLeaderboardView.create();
        Engine.Frame(0.1f);
        List<string> orders = view.GetComponentsInChildren<SimpleLeaderBoardRender>().Where(p => p.data != null).OrderBy(p => p.renderOrder).Select(p => text(p, "Panel/info/orderTxt")).ToList();
        int me = StatisticsUtil.teamOrder;
        // The window shows five places starting two above the player's, held inside 1 to 16. Place
        // 1 shows 1 to 5, place 8 shows 6 to 10, and place 16 gives max(1, 14) = 14, capped by min
        // at 12, so 12 to 16.
        Assert.Equal(Enumerable.Range(System.Math.Min(System.Math.Max(1, me - 2), 12), 5).Select(p => p.ToString()), orders);
        // The bottom line shows the player's 2 goals from the 4-0 win and his rank among the
        // scorers.
        Assert.Equal(LM.getText("goals") + ":2", text(view, "Panel/bottom/goal/Text"));
        Assert.Equal(LM.getText("order") + ":" + StatisticsUtil.scorerOrder, text(view, "Panel/bottom/goal/Text2"));
        Assert.True(StatisticsUtil.scorerOrder > 0);
        view.close();
        Engine.Wait(1f);
        // A closed view destroys its object, and Unity's == on the destroyed object then returns
        // true against null.
        Assert.True(view == null);

        // a table of five, with me on top: the whole table, in order
        vo.teamsStatus[vo.myLeagueIndex] = StatisticsUtil.getSortedTeams(vo.myLeagueIndex).Skip(12).Prepend(vo.myTeamStatus).ToList();
        // The order comes from the rewritten table, so the player now counts as first.
        Assert.Equal(1, StatisticsUtil.teamOrder);
        view = SimpleLeaderboardView.create();
        Engine.Frame(0.1f);
        // With only five teams, the window cannot move, so it shows the whole table as 1 to 5.
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, view.GetComponentsInChildren<SimpleLeaderBoardRender>().Where(p => p.data != null).OrderBy(p => p.renderOrder).Select(p => text(p, "Panel/info/orderTxt")));
    }

    [Fact]
    public void TeamInfoInLeagueModeShowsTableLineAndTheTeamsTopScorer()
    {
        LeagueStatusVO vo = start();
        // A 2-0 win with 2 player goals, then a 1-3 loss with 1, gives 3 points, 2 games played, a
        // 1/0/1 record and 3 goals for the player.
        play(vo, 2, 0, 2);
        play(vo, 1, 3, 1);
        // The last argument, 0, is taken to select the league mode this test is named for.
        TeamInfoView view = TeamInfoView.create(6, vo.myLeagueIndex, 0);
        Engine.Frame(0.1f);
        Assert.Equal(LM.getText("orderAndPoints_", StatisticsUtil.teamOrder, 3, 2), view.r1.text);
        Assert.Equal(LM.getText("winDrawLose_", "1/0/1"), view.r2.text);
        // The rank is one-based, taken from the player's own position in the overall scorer list.
        int rank = StatisticsUtil.getTopScores("").FindIndex(p => p.name == "Hunter") + 1;
        // The text uses "|" for line breaks, and the view shows them as newlines.
        Assert.Equal(LM.getText("topScorerForTeam", "Hunter", 3, rank).Replace("|", "\n"), view.r3.text);
        // The first two values are both 3, since the results give 2 + 1 goals scored and 0 + 3
        // conceded.
        Assert.Equal(LM.getText("goalAndcleansheet_", 3, 3, 0), view.r5.text);
    }

    [Fact]
    public void LiveMatchRunsBothHalvesThenTheResultViewPaysTheRewards()
    {
        LeagueStatusVO vo = start();
        LeagueSession s = session();
        s.evo = LeagueEncounterUtil.getEncounterVO(6, 1, vo.myLeagueIndex);
        MatchSimulateView view = MatchSimulateView.create(s.evo);
        Engine.Frame(0.1f);
        MatchSimulator sim = MatchSimulator.instance;
        // At 0.1 the simulated match runs fast enough for a half to finish within the waits below.
        sim.timeScale = 0.1f;
        view.onContinue(); // the continue panel is hidden before half time
        Engine.Wait(4.7f);
        // After the first wait the match is paused at half time, with the first-half flag still
        // set and the clock at 45.
        Assert.True(sim.isFirstHalf && sim.currentTime == 45);
        Assert.True(view.transform.Find("Panel/bottom/continue").gameObject.activeSelf);
        view.onContinue();
        Engine.Wait(5.3f);
        // The second-half clock also stops at 45. needEXMatch being false means the fixture needs
        // no extra match, so the result is final.
        Assert.True(!sim.isFirstHalf && sim.currentTime == 45 && !sim.needEXMatch(s.evo));
        MatchResult r = sim.result;
        Assert.Equal(r.team1Goals.ToString(), text(view, "Panel/top/team1Icon/scoreTxt"));
        view.onContinue();
        // Until the handler's instance clears, the round has not been applied to vo.
        until(() => HandleEndOfLeagueRoundThread.instance == null); // the round ends on its thread
        Engine.Wait(2.5f);
        Assert.Equal(2, vo.round);
        // The goals are read from whichever side team 6 played, as in the play helper.
        Assert.Equal(r.team1 == 6 ? r.team1Goals : r.team2Goals, vo.myTeamStatus.goals);
        Assert.Equal(r.playerGoals, vo.playerGoals);
        MyMatchResultView result = MyMatchResultView.instance;
        Assert.NotNull(result);
        int coins = vo.coin;
        Engine.Wait(1.1f);
        result.onOk();
        // The check uses >= because the payout may include more than the salary and the goal
        // bonus, such as a win bonus.
        Assert.True(vo.coin >= coins + vo.myContract.salary + vo.myContract.goalAward * r.playerGoals);
    }

    [Fact]
    public void HistoryOfAPlayedSeasonCountsThePlayersRounds()
    {
        LeagueStatusVO vo = start();
        playSeason(vo);
        // The history record is built from the finished season and then parsed back, so this
        // checks both steps together.
        HistoryParser h = new HistoryParser(MakeHistroyVOUtil.make(vo));
        Assert.True(h.isLeagueDone);
        // The player scored 1 goal in each of the 15 odd rounds, so 15.
        Assert.Equal(15, h.playerGoals);
        Assert.Equal(15, vo.playerGoals);
        // The team scored 2 in each of the 15 wins, so 30.
        Assert.Equal(30, h.myTeamGoals);
        // Wins and losses alternate, so the longest winning run is 1.
        Assert.Equal(1, h.consecutiveWin);
        Assert.Equal(StatisticsUtil.teamOrder == 1, h.isChampion);
        Assert.Equal(15, StatisticsUtil.getTotalRecordInfo().goals);
    }

    [Fact]
    public void SeasonEndPromotesAndRelegatesThreeAndStartsTheNextSeason()
    {
        LeagueStatusVO vo = start();
        playSeason(vo);
        // Skipping 13 of 16 leaves the bottom three of league 1; the top three of league 2 are the
        // ones to go up.
        List<int> down = StatisticsUtil.getSortedTeams("1").Skip(13).Select(p => p.id).ToList();
        List<int> up = StatisticsUtil.getSortedTeams("2").Take(3).Select(p => p.id).ToList();
        Assert.True(down.All(p => StatisticsUtil.isInDegrade(p)) && up.All(p => StatisticsUtil.isInUpgrade(p)));
        // These two checks bound the flags from each side: the league-1 leader is not marked to go
        // up, and 13th place, index 12, is not marked to go down.
        Assert.False(StatisticsUtil.isInUpgrade(StatisticsUtil.getSortedTeams("1")[0].id));
        Assert.False(StatisticsUtil.isInDegrade(StatisticsUtil.getSortedTeams("1")[12].id));
        WorldSimulator.handleEndOfSeason();
        Assert.True(down.All(p => WorldSimulator.getTeamLeagueIndex(p) == "2") && up.All(p => WorldSimulator.getTeamLeagueIndex(p) == "1"));
        // After the season ends, all tables are reset to 16 teams, with no points and no round
        // records.
        Assert.True(vo.teamsStatus.Values.All(l => l.Count == 16 && l.All(t => t.points == 0 && t.simpleRoundRecords.Count == 0)));
        // 240 is 16 × 15, so each ordered pair of teams gets one fixture, and none of them is
        // played yet.
        Assert.True(vo.schedules.Values.All(l => l.Count == 240 && l.All(p => !p.isDone)));
        // The next season starts at round 1 of season 2, in the year shown.
        Assert.Equal(new[] { 1, 2, 2019 }, new[] { vo.round, vo.season, vo.year });
        // The player's league index follows his club, so it changes if the club went up or down.
        Assert.Equal(WorldSimulator.getTeamLeagueIndex(6), vo.myLeagueIndex);
        // The first history entry keeps all 30 round records of the finished season.
        Assert.Equal(30, CookieForHistory.getHistory(0)[0].roundRecords.Count);
        Assert.Empty(vo.scorers);
    }

    [Fact]
    public void TablesOrderByPointsThenGoalDifferenceThenGoals()
    {
        start();
        List<TeamStatusVO> t = CookieForLeague.currentLeagueData.teamsStatus["1"];
        // Each row holds points, goals scored and goals conceded for the first six teams of league
        // 1.
        int[][] rows = { new[] { 10, 9, 4 }, new[] { 10, 8, 2 }, new[] { 10, 7, 3 }, new[] { 11, 1, 5 }, new[] { 10, 9, 3 }, new[] { 10, 9, 4 } };
        for (int i = 0; i < rows.Length; i++)
        {
            t[i].points = rows[i][0];
            t[i].goals = rows[i][1];
            t[i].beGoals = rows[i][2];
        }
        // Row 3 leads on 11 points. The rest have 10. Rows 4 and 1 both have +6, and row 4 goes
        // first on 9 goals to 8. Rows 0 and 5 are level on +5 and 9 goals, so the lower id goes
        // first. Row 2 is last at +4.
        int[] order = new[] { 3, 4, 1, t[0].id < t[5].id ? 0 : 5, t[0].id < t[5].id ? 5 : 0, 2 }.Select(i => t[i].id).ToArray();
        Assert.Equal(order, StatisticsUtil.getSortedTeams("1").Take(6).Select(p => p.id));
        // getTeamOrder is one-based, so the second team in the sorted list is at place 2.
        Assert.Equal(2, StatisticsUtil.getTeamOrder(order[1]));
    }

    [Fact]
    public void FixturesMeetEachPairOnceAtHomeOnceAwayAndEveryTeamOnceARound()
    {
        LeagueStatusVO vo = start();
        List<int> ids = vo.teamsStatus["3"].Select(p => p.id).ToList();
        List<EncounterVO> all = new List<EncounterVO>();
        // Round 31 is included to check that a 16-team league has no fixtures after round 30.
        for (int r = 1; r <= 31; r++)
        {
            List<EncounterVO> round = LeagueEncounterUtil.getEncounterList(r, "3");
            // In each of the 30 rounds all 16 teams appear, and none appears twice.
            Assert.Equal(r <= 30 ? 16 : 0, round.SelectMany(e => new[] { e.team1, e.team2 }).Distinct().Count());
            all.AddRange(round);
        }
        // The key team1 × 100000 + team2 keeps home and away apart, as long as ids stay below
        // 100000. Having 240 distinct keys means every ordered pair occurs exactly once.
        Assert.Equal(16 * 15, all.Select(e => e.team1 * 100000 + e.team2).Distinct().Count());
        Assert.True(all.All(e => e.team1 != e.team2 && ids.Contains(e.team1) && ids.Contains(e.team2)));
        // With an odd list of five teams, each of the first three rounds pairs four of them into 2
        // fixtures and leaves one out.
        Assert.Equal(Enumerable.Repeat(2, 3), Enumerable.Range(1, 3).Select(r => LeagueEncounterUtil.getEncounterList(r, new List<int> { 1, 2, 3, 4, 5 }).Count));
    }

    [Fact]
    public void AResultGivesThreeOneOrNoPointsAndEveryGoalAScorer()
    {
        LeagueStatusVO vo = start();
        // A 2-2 draw, with 1 of the player's team's goals scored by the player.
        MatchResult r = play(vo, 2, 2, 1);
        TeamStatusVO other = vo.teamsStatus["1"].Find(p => p.id == (r.team1 == 6 ? r.team2 : r.team1));
        // The draw gives 1 point to each side; the player's team scored 2, and the opponent
        // conceded 2.
        Assert.Equal(new[] { 1, 1, 2, 2 }, new[] { vo.myTeamStatus.points, other.points, vo.myTeamStatus.goals, other.beGoals });
        // The stored result keeps the fixture's home and away order together with the score.
        Assert.True(WorldSimulator.getMatchResults(1, "1").Exists(p => p.team1 == r.team1 && p.team1Goals == 2 && p.team2Goals == 2));
        foreach (TeamStatusVO t in vo.teamsStatus["1"])
        {
            // Every goal a team scores is credited to one of its scorers, so the scorers' sums
            // match the team's totals.
            Assert.Equal(t.goals, vo.scorers.Where(p => p.team == t.id).Sum(p => p.goals));
            // Points are always 3 for a win and 1 for a draw.
            Assert.Equal(t.win * 3 + t.draw, t.points);
        }
        // The player's one goal is credited to him by name.
        Assert.Equal(1, vo.scorers.Find(p => p.name == "Hunter").goals);
    }

    [Fact]
    public void NewsClosesAndGoesOnToTheSkills()
    {
        start();
        session();
        LeagueNewsView view = LeagueNewsView.create();
        Engine.Frame(0.1f);
        // Closing the news screen leads on to the skill screen.
        view.close();
        Engine.Wait(1f);
        Assert.True(view == null);
        Assert.NotNull(Object.FindObjectOfType<AssignSkillView>());
    }
}
