/*
 * Runs cups through CupSimulator's round functions and checks entries, draws, two-legged ties,
 * final orders and the screens that show cup state. The local start() sets the year and calls
 * CupSimulator.initCup(), so the cups in the current league data are the ones for that year.
 * play() then advances a cup round by round, reporting the player's match only when asked, and the
 * other teams' results and the end of the round always. A cup status fetched before play() is the
 * object play() advances, so later asserts read the rounds it played.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CupTests : GameTest
{
    // Team 1 (Ardon, ability 92) is in the Champions Cup (5) by the entry rules; team 32 is in no cup.
    static LeagueStatusVO start(int team = 1, int national = 10000, int year = 2018)
    {
        // Named in full because this start hides GameTest.start to add the year; the year is set
        // before initCup so the entry rules and the cups held follow it.
        LeagueStatusVO vo = GameTest.start(team, national);
        vo.year = year;
        // initCup runs after the year is set; a test may set vo.year and call it again for a later
        // season.
        CupSimulator.initCup();
        return vo;
    }

    static MatchResult result(int team1, int team2, int goals1, int goals2)
    {
        // Only the teams and their goals are set; the other fields keep their defaults.
        MatchResult r = new MatchResult();
        r.team1 = team1;
        r.team2 = team2;
        r.team1Goals = goals1;
        r.team2Goals = goals2;
        return r;
    }

    // Plays the cup's rounds before round until (or to its end); the player's team wins 2-0 when meWin.
    static void play(CupStatusVO cup, int until = 99, bool meWin = false)
    {
        // The loop stops at the cup's end or when cup.round reaches until, so until 2 plays only
        // round 1 and until 7 plays rounds 1 to 6.
        while (!cup.isCupEnd && cup.round < until)
        {
            int me = CupSimulator.getMyTeamByCup(cup);
            // e is null in a round where the player's team has no match in this cup.
            EncounterVO e = CupEncounterUtil.getEncounterVO(me, cup.round, cup);
            if (meWin && e != null)
            {
                // The player's team scores 2 and concedes 0 on either side: with me as team1 it is
                // result(me, x, 2, 0), as team2 it is result(x, me, 0, 2).
                CupSimulator.handleMyResult(result(e.team1, e.team2, e.team1 == me ? 2 : 0, e.team1 == me ? 0 : 2), cup);
            }
            CupSimulator.handleRestTeamsResults(cup.round, cup.cupID);
            // The second argument tells handleEndOfRound whether the player had no encounter this
            // round.
            CupSimulator.handleEndOfRound(cup, e == null);
        }
    }

    static int ability(int team)
    {
        return TeamsConfigProxy.instance.getTeamVOByID(team).ability;
    }

    [Fact]
    public void ClubCupEntrantsComeFromAbilityThenTheTablesAndAreDrawnIntoGroups()
    {
        LeagueStatusVO vo = start();
        CupStatusVO cup = CupSimulator.getCupStatusVO(5);
        List<int> ids = cup.teamsStatus.ConvertAll(p => p.id);
        // First year: the 8 strongest of leagues 1 and 3.
        List<int> expected = StatisticsUtil.getSortedTeamsByAbility("1").Take(8).Concat(StatisticsUtil.getSortedTeamsByAbility("3").Take(8)).Select(p => p.id).ToList();
        // Both lists are sorted first, so only the set of entrants is compared, not the draw
        // order.
        Assert.Equal(expected.OrderBy(p => p), ids.OrderBy(p => p));
        for (int g = 0; g < 4; g++)
        {
            // The 16 entrants fill four groups of four.
            Assert.Equal(4, CupSimulator.getGroupStageTeams(g, cup, false).Count);
        }
        List<int> seedGroups = ids.FindAll(p => ability(p) >= 90).ConvertAll(p => CupSimulator.getTeamGroup(p, cup));
        // Teams of ability 90 or more each land in a different group, so no two of them meet in
        // the group stage.
        Assert.Equal(seedGroups.Count, seedGroups.Distinct().Count());

        // A later year: last season's table decides, and the World Cup is not held.
        vo.year = 2019;
        // Team 16 is given 99 points in league "1"'s table, so it tops last season's table when
        // the cups are drawn again.
        vo.teamsStatus["1"].Find(p => p.id == 16).points = 99;
        CupSimulator.initCup();
        Assert.True(CupSimulator.isTeamJoinedCup(16, CupSimulator.getCupStatusVO(5)));
        Assert.Null(CupSimulator.getCupStatusVO(1));
    }

    [Fact]
    public void NationalCupsTakeTheWorldCupGroupsOrTheZoneWithMyNationalTeamIn()
    {
        start(1, 10042);
        CupStatusVO wc = CupSimulator.getCupStatusVO(1);
        Assert.Equal(32, wc.teamsStatus.Count);
        // The config group is counted from 1 and the cup group from 0: a team with group2018 3
        // must sit in group 2.
        wc.teamsStatus.ForEach(p => Assert.Equal(TeamsConfigProxy.instance.getTeamVOByID(p.id).group2018 - 1, CupSimulator.getTeamGroup(p.id, wc)));

        start(1, 10042, 2020); // Ostrin (66) of zone 1 is among the weakest of the zone
        CupStatusVO north = CupSimulator.getCupStatusVO(2);
        // The zone cup is filled to maxTeams.
        Assert.Equal(north.info.maxTeams, north.teamsStatus.Count);
        Assert.NotEqual(0, north.replacedNationalTeam); // put in for the weakest of the zone
        // myCupStatus(2) returns the same object as getCupStatusVO(2), not a copy.
        Assert.Same(north, CupSimulator.myCupStatus(2));
        // Every entrant belongs to a nation of zone 1.
        Assert.All(north.teamsStatus, p => Assert.Equal(1, NationConfProxy.instance.getNationByID(TeamsConfigProxy.instance.getTeamVOByID(p.id).nationID).zone));
    }

    [Fact]
    public void WorldCupDrawAfter2018RanksByJitteredAbilityWithoutFailing()
    {
        start(1, 10042, 2022);
        CupStatusVO wc = CupSimulator.getCupStatusVO(1);
        // Drawing 300 times covers many outcomes if the draw varies between calls; each must give
        // 32 teams without throwing.
        for (int i = 0; i < 300; i++)
        {
            // Clearing the list first makes every call draw into an empty field, so 32 also shows
            // that nothing is added on top of an earlier draw.
            wc.teamsStatus.Clear();
            Assert.Equal(32, InitTeamsForCup.setTeamsForNational(1).teamsStatus.Count);
        }
    }

    [Fact]
    public void SkipMatchCompPlaysMyCupRoundAsAWin()
    {
        LeagueStatusVO vo = start();
        vo.round = 2; // the club cups' first round is in the week of league round 2
        CupStatusVO cup = CupSimulator.getCupStatusVO(5);
        bool done = false;
        // simNextMatch returns true here, and the callback sets done when the simulated match is
        // finished.
        Assert.True(new GameObject("skip").AddComponent<SkipMatchComp>().simNextMatch(() => done = true));
        Engine.Frame(0.03f);
        Engine.Frame(0.03f);

        Assert.True(done);
        // The cup moves to round 2 but the league round stays 2, so the skipped match was the cup
        // match and no league round was played.
        Assert.Equal(2, cup.round);
        Assert.Equal(2, vo.round);
        // Every cup team has one record, so the whole round was resolved and not only the player's
        // match.
        Assert.All(cup.teamsStatus, p => Assert.Single(p.simpleRoundRecords));
        SimpleRoundRecords mine = CupSimulator.myTeamStatus(5).simpleRoundRecords[0];
        // The player's own record for that round is a win.
        Assert.True(mine.myTeamGoals > mine.opponentGoals);
    }

    [Fact]
    public void SkipMatchCompResolvesACupRoundWithoutMe()
    {
        LeagueStatusVO vo = start(32);
        vo.round = 2;
        // Team 32 is in no cup, so the next match to skip is a cup round without the player.
        Assert.Empty(CupSimulator.getAllJoinedCups(32));
        // A null callback is accepted.
        Assert.True(new GameObject("skip").AddComponent<SkipMatchComp>().simNextMatch(null));
        Engine.Frame(0.03f);
        Engine.Frame(0.03f);

        // Only cup 5 advances; cup 6 stays at round 1 and the player's league record stays empty.
        Assert.Equal(2, CupSimulator.getCupStatusVO(5).round);
        Assert.Equal(1, CupSimulator.getCupStatusVO(6).round);
        Assert.Equal(2, vo.round);
        Assert.Empty(vo.myTeamStatus.simpleRoundRecords);

        // Before the league match, the command plays the other due cup rounds too.
        new SimulateNoMeCupsBeforeRoundCommand().excute(false);
        // The command plays the cup rounds still due in that week, and afterwards getNextCup(2)
        // finds no cup left to play.
        Assert.Equal(2, CupSimulator.getCupStatusVO(6).round);
        Assert.Equal(2, CupSimulator.getCupStatusVO(7).round);
        Assert.Null(CupEncounterUtil.getNextCup(2));
    }

    [Fact]
    public void CupRoundThreadCallsBackOnTheMainThread()
    {
        start();
        CupStatusVO cup = CupSimulator.getCupStatusVO(5);
        // Team 1's round 1 match in cup 5, reported as a 1-1 draw.
        EncounterVO e = CupEncounterUtil.getEncounterVO(1, 1, cup);
        bool done = false;
        HandleEndOfCupRoundThread.run(result(e.team1, e.team2, 1, 1), 5, 1, () => done = true);
        // instance is set while the round is being resolved and is cleared once the callback has
        // run.
        Assert.NotNull(HandleEndOfCupRoundThread.instance);
        until(() => done);
        Assert.Null(HandleEndOfCupRoundThread.instance);
        // Like play(), the run ends the round: cup 5 is at round 2 with one record per team.
        Assert.Equal(2, cup.round);
        Assert.All(cup.teamsStatus, p => Assert.Single(p.simpleRoundRecords));
    }

    [Fact]
    public void SimpleLeaderboardViewShowsMyGroupTable()
    {
        start();
        CupStatusVO cup = CupSimulator.getCupStatusVO(5);
        // The session's encounter tells the leaderboard which cup and group to show.
        session().evo = CupEncounterUtil.getEncounterVO(1, 1, cup);
        play(cup, 2);
        SimpleLeaderboardView view = SimpleLeaderboardView.create();
        Engine.Frame(0.03f);

        Assert.Equal(LM.getText("group_", CupSimulator.getTeamGroupName(1, cup)), text(view, "Panel/title/info/Text"));
        // The knockout panel stays hidden while the cup is in its group stage.
        Assert.False(view.transform.Find("Panel/knockout").gameObject.activeSelf);
        SimpleLeaderBoardRender[] rows = view.GetComponentsInChildren<SimpleLeaderBoardRender>();
        // The rows follow the sorted group table that getGroupStageTeams gives with true, top team
        // first.
        Assert.Equal(CupSimulator.getGroupStageTeams(CupSimulator.getTeamGroup(1, cup), cup, true).ConvertAll(p => p.id), rows.Select(p => ((TeamStatusVO)p.data).id));
        Assert.Equal("1", text(rows[0], "Panel/info/orderTxt"));
        Assert.Equal("1", text(rows[0], "Panel/pTxt"));
    }

    [Fact]
    public void SimpleLeaderboardViewShowsTheKnockoutTieAndWhoWentThrough()
    {
        start();
        CupStatusVO cup = CupSimulator.getCupStatusVO(5);
        play(cup, 9); // quarter-finals (rounds 7 and 8) played
        // The first tie of round 8, the second leg of the quarter-finals.
        EncounterVO e = CupEncounterUtil.getEncounterList(8, cup)[0];
        session().evo = e;
        SimpleLeaderboardView view = SimpleLeaderboardView.create();
        Engine.Frame(0.03f);

        MatchResult agg = CupSimulator.getAggMatchResult(e.team1, e.team2, 8, cup);
        Assert.True(view.transform.Find("Panel/knockout").gameObject.activeSelf);
        // t1 shows the first team's name followed by its aggregate goals in brackets.
        Assert.Equal(TeamsConfigProxy.instance.getTeamVOByID(e.team1).name + " (" + agg.team1Goals + ")", text(view, "Panel/knockout/Panel/t1"));
        string through = text(view, "Panel/knockout/Panel/t3");
        // The winner is the one of the two teams that appears among the ties of the next knockout
        // stage; Single also asserts that only one of them is there.
        int winner = CupSimulator.getTies(cup, 1).SelectMany(t => t).Single(t => t == e.team1 || t == e.team2);
        Assert.Equal(TeamsConfigProxy.instance.getTeamVOByID(winner).name, through);
        // Text1 names the stage just played and Text2 the one that follows.
        Assert.Equal(LM.getText("quarterFinal"), text(view, "Panel/knockout/Panel/Text1"));
        Assert.Equal(LM.getText("semiFinal"), text(view, "Panel/knockout/Panel/Text2"));
    }

    [Fact]
    public void TeamInfoViewInCupMode()
    {
        start();
        CupStatusVO cup = CupSimulator.getCupStatusVO(5);
        play(cup, 2);
        // Team 1's info screen opened for cup 5.
        TeamInfoView view = TeamInfoView.create(1, "", 5);
        Engine.Frame(0.03f);

        SimpleRoundRecords r = CupSimulator.myTeamStatus(5).simpleRoundRecords[0];
        Assert.Equal("Ardon", view.nameTxt.text);
        Assert.Equal("Champions Cup", text(view, "Panel/cup"));
        // r1 shows the team's place in its group and its points.
        Assert.Equal(LM.getText("orderAndPoints_", CupSimulator.getTeamOrderInGroupStage(1, cup), CupSimulator.myTeamStatus(5).points, 1), view.r1.text);
        // Win, draw and loss counts follow the single record: a 2-1 win reads 1/0/0.
        string wdl = r.myTeamGoals > r.opponentGoals ? "1/0/0" : r.myTeamGoals == r.opponentGoals ? "0/1/0" : "0/0/1";
        Assert.Equal(LM.getText("winDrawLose_", wdl), view.r2.text);
    }

    [Fact]
    public void TeamInfoViewAfterTheGroupStageHidesOnlyTheStandingsRow()
    {
        start();
        CupStatusVO cup = CupSimulator.getCupStatusVO(5);
        // The player wins every group match, so team 1 is still in the cup once the group stage is
        // over.
        play(cup, cup.info.totalRoundsInGroupStage + 1, true);
        TeamInfoView view = TeamInfoView.create(1, "", 5);
        Engine.Frame(0.03f);
        Assert.True(view.gameObject.activeSelf);
        // The screen stays up; only the row holding r1 is hidden.
        Assert.False(view.r1.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void CupHistoryRenderShowsTheCupOfMySeason()
    {
        LeagueStatusVO vo = start();
        // The player wins every match of cup 5, so team 1 ends as champion.
        play(CupSimulator.getCupStatusVO(5), 99, true);
        // The season's history is built from the league data and its cup 5 record is taken.
        CupHistoryVO h = MakeHistroyVOUtil.make(vo).cupRecords.Find(p => p.cupID == 5);
        CupHistoryRender render = make<CupHistoryRender>("ui/league/CupHistoryRender");
        render.data = h;

        // Order 1 is the champion.
        Assert.Equal(1, h.order);
        Assert.Equal("Champions Cup - Ardon", render.nameTxt.text);
        Assert.Equal(LM.getText("rank_", LM.getText("champion")), render.orderTxt.text);
        Assert.Equal(Color.white, render.icon.color);
    }

    [Fact]
    public void LeagueOrCupEndViewAtTheEndOfACupIWon()
    {
        start();
        CupStatusVO cup = CupSimulator.getCupStatusVO(5);
        play(cup, 99, true);
        // The session's encounter is a match of the last round, so the end screen describes the
        // whole cup.
        session().evo = CupEncounterUtil.getEncounterList(cup.info.totalRounds, cup)[0];
        LeagueOrCupEndView view = LeagueOrCupEndView.create();
        Engine.Frame(0.03f);

        Assert.True(cup.isCupEnd);
        Assert.Equal("Champions Cup", view.nameTxt.text);
        Assert.Equal(LM.getText("order") + ": " + LM.getText("champion"), view.orderTxt.text);
        Assert.True(view.championObj.activeSelf);
    }

    [Fact]
    public void TwoLeggedTieGoesToAggregateThenAwayGoalsThenPenalties()
    {
        start();
        CupStatusVO cup = CupSimulator.getCupStatusVO(5);
        // Rounds 1 to 6 are played, leaving round 7 as the first leg of the first knockout stage.
        play(cup, 7);
        // getTies with 0 gives the first knockout stage's pairs.
        List<int[]> ties = CupSimulator.getTies(cup, 0);
        int a = ties[0][0], b = ties[0][1], c = ties[1][0], d = ties[1][1];
        // First legs: a beats b 2-1 at home, and c and d draw 1-1.
        CupSimulator.handleMyResult(result(a, b, 2, 1), cup);
        CupSimulator.handleMyResult(result(c, d, 1, 1), cup);
        Assert.Equal(0, CupSimulator.getKnockoutResultOf2Teams(a, b, 7, cup, true)); // second leg to come
        // The round is set by hand so only these two ties get second legs and the others stay
        // unplayed.
        cup.round = 8;
        // Second legs: b beats a 1-0 at home, and d and c draw 1-1.
        CupSimulator.handleMyResult(result(b, a, 1, 0), cup);
        CupSimulator.handleMyResult(result(d, c, 1, 1), cup);

        MatchResult agg = CupSimulator.getAggMatchResult(a, b, 8, cup);
        // a and b are level at 2-2 on aggregate.
        Assert.Equal(2, agg.team1Goals);
        Assert.Equal(2, agg.team2Goals);
        // b scored 1 away and a scored none, so b goes through; from a's side with true the result
        // is 1, and from b's side with false it is -1.
        Assert.Equal(1, CupSimulator.getKnockoutResultOf2Teams(a, b, 8, cup, true)); // b's away goal
        Assert.Equal(-1, CupSimulator.getKnockoutResultOf2Teams(b, a, 8, cup, false));
        // c and d scored one away goal each; with false the tie gives 0.
        Assert.Equal(0, CupSimulator.getKnockoutResultOf2Teams(c, d, 8, cup, false));
        // With true the level tie is decided: -1 when c has the higher ability, or the same
        // ability and the lower ID, and 1 otherwise.
        Assert.Equal(ability(c) > ability(d) || ability(c) == ability(d) && c < d ? -1 : 1, CupSimulator.getKnockoutResultOf2Teams(c, d, 8, cup, true));
        Assert.True(CupSimulator.isSecondRoundInKnouts(8, cup));
        // Round 8 is named as leg 2 of the quarter-final.
        Assert.Equal(LM.getText("leg_", LM.getText("quarterFinal"), 2), CupSimulator.getRoundName(cup, 8));
    }

    [Fact]
    public void GroupWinnersMeetTheNeighbourGroupsRunnersUpAndTheRestAreOut()
    {
        start();
        CupStatusVO cup = CupSimulator.getCupStatusVO(5);
        play(cup, 7);
        // The second knockout stage has no ties until the first one is played.
        Assert.Null(CupSimulator.getTies(cup, 1));
        List<TeamStatusVO> ga = CupSimulator.getGroupStageTeams(0, cup, true), gb = CupSimulator.getGroupStageTeams(1, cup, true);
        List<int[]> ties = CupSimulator.getTies(cup, 0);
        // Group A's winner meets group B's runner-up in tie 0, and B's winner meets A's runner-up
        // in tie 2.
        Assert.Equal(new[] { ga[0].id, gb[1].id }, ties[0]);
        Assert.Equal(new[] { gb[0].id, ga[1].id }, ties[2]);
        for (int i = 1; i < 4; i++)
        {
            // getGroupStageTeams with true sorts the group by points, highest first.
            Assert.True(ga[i - 1].points >= ga[i].points);
        }
        Assert.Equal(3, CupSimulator.getTeamOrderInGroupStage(ga[2].id, cup));
        // The third-placed team already has its final order, 16.
        Assert.Equal(16, CupSimulator.getOrder(ga[2].id, cup));
        Assert.True(CupSimulator.isCupEndForTeam(ga[3].id, 5));
        Assert.False(CupSimulator.isCupEndForTeam(ga[0].id, 5));
        // A team still in the cup has order 0; the last test shows that no team keeps 0 once its
        // cup has ended.
        Assert.Equal(0, CupSimulator.getOrder(ga[0].id, cup));
    }

    [Fact]
    public void EveryCupEndsWithOneWinnerAndOneRunnerUp()
    {
        start();
        CookieForLeague.currentLeagueData.cupStatus.ForEach(cup =>
        {
            // play with its default until runs each cup to its end.
            play(cup);
            List<int> orders = cup.teamsStatus.ConvertAll(p => CupSimulator.getOrder(p.id, cup));
            Assert.True(cup.isCupEnd);
            Assert.Equal(1, orders.Count(p => p == 1));
            Assert.Equal(1, orders.Count(p => p == 2));
            // Without a third-place match both losing semi-finalists share order 3; with one, only
            // its winner gets 3.
            Assert.Equal(cup.info.have3rdMatch ? 1 : 2, orders.Count(p => p == 3));
            Assert.DoesNotContain(0, orders);
        });
        Assert.True(CupSimulator.isAllCupEnd);
        Assert.True(CupSimulator.isAllMyCupEnd);
    }
}
