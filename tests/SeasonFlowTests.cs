/*
 * Tests what follows a finished match: the round's results, then the standings, the news or the
 * season or cup end, and the season-end contract review. playMyRound feeds the player's score
 * through the end-of-round handler in home or away order. afterResults then opens the results
 * screen and follows its continue button. WorldSimulator.endRound advances the current record a
 * round at a time to reach later states. Engine.Reset with a new session starts a fresh run on the
 * same saved data, as the review test uses.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// After a match: the round's results, the standings or the news, the season's and the cup's end,
/// the contract review; the hub's ways back and its top bar.
public class SeasonFlowTests : GameTest
{
    // The player's league match of the round ends myGoals : theirGoals, as the match screen ends it.
    static void playMyRound(LeagueStatusVO vo, int myGoals, int theirGoals)
    {
        EncounterVO e = LeagueEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myLeagueIndex);
        LeagueSession.instance.evo = e;
        // The player's goals go to team1 when the player's team is at home, so the same call works
        // home or away.
        bool home = e.team1 == vo.myTeam;
        MatchResult r = new MatchResult { team1 = e.team1, team2 = e.team2, team1Goals = home ? myGoals : theirGoals, team2Goals = home ? theirGoals : myGoals };
        HandleEndOfLeagueRoundThread.handle(r, vo.round, vo);
    }

    // The round's results, then what AllMatchResultView's continue opens.
    static T afterResults<T>() where T : Component
    {
        // The results screen is created fresh, and the one-second wait after continue lets the
        // next screen open.
        AllMatchResultView.create();
        Engine.Frame(0.1f);
        live<AllMatchResultView>().onContinue();
        Engine.Wait(1f);
        return live<T>();
    }

    [Fact]
    public void RoundResultsLeadToTheStandingsTheNewsAndTheSeasonsEnd()
    {
        LeagueStatusVO vo = start();
        session();
        playMyRound(vo, 3, 1);
        AllMatchResultView view = AllMatchResultView.create();
        Engine.Frame(0.1f);
        MatchResultRender[] rows = view.GetComponentsInChildren<MatchResultRender>().Where(p => p.data != null).ToArray();
        // Each team plays once a round, so there is one result row per pair of teams in the
        // league.
        Assert.Equal(vo.teamsStatus[vo.myLeagueIndex].Count / 2, rows.Length);
        MatchResultRender mine = rows.Single(p => (p.data as MatchResult).team1 == vo.myTeam || (p.data as MatchResult).team2 == vo.myTeam);
        // The score reads home first, so 3–1 for the player shows as "1 : 3" when the player is
        // away.
        Assert.Equal((mine.data as MatchResult).team1 == vo.myTeam ? "3 : 1" : "1 : 3", text(mine, "Panel/scoreTxt"));
        Assert.Equal(LeagueSession.instance.evo.getName(1), text(view, "Panel/top/Text"));
        view.onContinue();
        Engine.Wait(1f);
        Assert.True(view == null);
        // Round 1 continues to the short standings and round 2 to the news. Each is destroyed so
        // the next check finds only the new screen.
        Assert.NotNull(live<SimpleLeaderboardView>()); // after round 1
        Object.Destroy(live<SimpleLeaderboardView>().gameObject);

        playMyRound(vo, 0, 0);
        Assert.NotNull(afterResults<LeagueNewsView>()); // after round 2
        Object.Destroy(live<LeagueNewsView>().gameObject);

        while (vo.round < 30) WorldSimulator.endRound(vo.round, vo);
        playMyRound(vo, 1, 0);
        Assert.NotNull(afterResults<LeagueOrCupEndView>());
        Assert.Null(live<SimpleLeaderboardView>());
        Assert.Null(live<LeagueNewsView>());
    }

    [Fact]
    public void CupRoundResultsShowTheCupsMatchesAndItsEndWhenThePlayerIsOut()
    {
        LeagueStatusVO vo = start();
        CupSimulator.initCup();
        session();
        CupStatusVO cup = CupSimulator.myCupStatus(5);
        EncounterVO e = CupEncounterUtil.getEncounterVO(vo.myTeam, 1, cup);
        LeagueSession.instance.evo = e;
        // In cup 5, round 1, team1 wins 2–0. The handler records it before the results screen
        // reads it.
        HandleEndOfCupRoundThread.run(new MatchResult { team1 = e.team1, team2 = e.team2, team1Goals = 2 }, 5, 1, null, false);
        AllMatchResultView view = AllMatchResultView.create();
        Engine.Frame(0.1f);
        MatchResultRender[] rows = view.GetComponentsInChildren<MatchResultRender>().Where(p => p.data != null).ToArray();
        // A cup round shows one row for each of its encounters, under the cup's round name.
        Assert.Equal(CupEncounterUtil.getEncounterList(1, cup).Count, rows.Length);
        Assert.Equal("2 : 0", text(rows.Single(p => (p.data as MatchResult).team1 == e.team1), "Panel/scoreTxt"));
        Assert.Equal("Champions Cup " + CupSimulator.getRoundName(cup, 1), text(view, "Panel/top/Text"));
        view.onContinue();
        Engine.Wait(1f);
        Assert.NotNull(live<SimpleLeaderboardView>());
        Object.Destroy(live<SimpleLeaderboardView>().gameObject);

        // With the cup marked as ended, continue leads to the end screen.
        cup.isCupEnd = true;
        Assert.NotNull(afterResults<LeagueOrCupEndView>());
    }

    [Fact]
    public void SeasonEndSceneOpensTheContractReviewWhichPaysItsAwardOnce()
    {
        LeagueStatusVO vo = start();
        // Before the season ends, a session opens the hub and no contract review.
        session(true);
        Engine.Frame(0.1f);
        Assert.Null(live<ContractResultView>()); // not before the season's end
        Assert.NotNull(LeagueMainView.instance);

        Engine.Reset();
        while (!vo.isAllSeasonEnd) WorldSimulator.endRound(vo.round, vo);
        session(true);
        Engine.Frame(0.1f);
        ContractResultView review = live<ContractResultView>();
        Assert.Null(LeagueMainView.instance);
        // The award text is read after 5 s, by which time it is expected to be positive.
        Engine.Wait(5f);
        int award = int.Parse(text(review, "Panel/expection/award/Panel/coin/Text"));
        Assert.True(award > 0);
        // Two taps on continue pay once: the coins equal the award, and the top bar shows it.
        review.onContinue();
        review.onContinue();
        Engine.Wait(1.5f);
        Assert.True(review == null);
        Assert.Equal(award, CoinUtil.coin);
        Assert.Equal(award.ToString(), text(TopMainView.instance, "Panel/coin/Text"));

        Engine.Reset();
        // A later session after another reset shows no review and pays nothing more.
        session(true);
        Engine.Frame(0.1f);
        Assert.Null(live<ContractResultView>());
        Assert.NotNull(LeagueMainView.instance);
        Assert.Equal(award, CoinUtil.coin);
    }

    [Fact]
    public void StandingsCloseBackToTheHubWithTheTopBar()
    {
        start();
        session();
        LeagueMainView.create();
        Engine.Frame(0.1f);
        LeagueMainView.instance.onLeaderBoard();
        Engine.Wait(1.2f);
        // The standings hide the top bar, and closing them brings back both the hub and the bar.
        Assert.False(TopMainView.instance.gameObject.activeSelf);
        LeagueAndCupInfoView info = live<LeagueAndCupInfoView>();
        info.close();
        Engine.Frame(0.1f);
        Assert.True(info == null);
        Assert.NotNull(LeagueMainView.instance);
        Assert.True(TopMainView.instance.gameObject.activeSelf);
    }

    [Fact]
    public void BackFromTheNextMatchGoesToTheHubAndCostsNoEnergy()
    {
        LeagueStatusVO vo = start();
        session().evo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myLeagueIndex);
        ConfirmNextMatchView view = ConfirmNextMatchView.create(0);
        Engine.Frame(0.1f);
        // Going back reopens the hub without starting the match, and energy stays full.
        view.onBack();
        Engine.Frame(0.1f);
        Assert.True(view == null);
        Assert.NotNull(LeagueMainView.instance);
        Assert.Null(live<MatchSimulateView>());
        Assert.Equal(EnergyControler.MAX_ENERGY, EnergyControler.instance.currentEnergy);
    }

    [Fact]
    public void TopBarEnergyBarFollowsTheEnergyAndShowsTheUnlimitedTimeWhileItRuns()
    {
        LeagueStatusVO vo = start();
        session();
        TopMainView.create();
        Engine.Frame(0.1f);
        Transform bar = TopMainView.instance.transform.Find("Panel/energy");
        Color lit = bar.GetChild(0).GetComponent<Image>().color;
        // Two costs followed by the change notice leave 4 of the 6 energy segments lit in the
        // first segment's colour.
        EnergyControler.instance.costOneEnergy(false);
        EnergyControler.instance.costOneEnergy(false);
        LeagueSession.instance.onEnergyChange();
        Assert.Equal(4, Enumerable.Range(0, 6).Count(i => bar.GetChild(i).GetComponent<Image>().color.Equals(lit)));
        Assert.False(TopMainView.instance.transform.Find("Panel/energyTime").gameObject.activeSelf);

        // Starting unlimited energy and sending the item notice shows the countdown label.
        vo.noLimitEnergyItem = true;
        vo.noLimitEnergyStartTime = GMTTimer.instance.nowLocalSeconds;
        LeagueSession.instance.onItemAdd();
        Assert.True(TopMainView.instance.transform.Find("Panel/energyTime").gameObject.activeSelf);
    }

    [Fact]
    public void DevSkipStopsOnceTheSeasonAndTheCupsAreOver()
    {
        new GameObject("test").AddComponent<TestLeagueAndCup>();
        session();
        Engine.Frame(0.1f);
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        while (!vo.isAllSeasonEnd) WorldSimulator.endRound(vo.round, vo);
        vo.cupStatus.ForEach(p => p.isCupEnd = true);
        int round = vo.round;
        Input.SetKey(KeyCode.N, true);
        Engine.Frame(0.1f);
        Input.SetKey(KeyCode.N, false);
        Engine.Wait(0.5f);
        Assert.Equal(round, vo.round);
        Assert.Null(SkipNoMeRound.instance);
    }

    [Fact]
    public void BackKeyQuitAlertOffersItsCancel()
    {
        StartPageView.create();
        Engine.Frame(0.1f);
        // Escape on the start page opens an alert that has a cancel button.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame(0.1f);
        Input.SetKey(KeyCode.Escape, false);
        Alert alert = live<Alert>();
        Assert.True(alert.transform.Find("Panel/cancelBtn").gameObject.activeSelf);
        alert.onCancel();
        Engine.Frame(0.1f);
        // After cancelling, Escape opens the alert again.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame(0.1f);
        Assert.NotNull(live<Alert>()); // asked again after the cancel
    }
}
