/*
 * Opens the hub's other screens from a running career and drives them through the handlers their
 * buttons call, checking what each screen shows, what it changes in the league data and which
 * screen is live afterwards. career() gives each test a started career with a session;
 * eventCareer() adds exp and gems and loads the events file into the shared EventConfProxy. The
 * download test sets WWW_REDIRECT to map a config address onto a local port nothing listens on,
 * and the sign-in test adds a GPlayService so the board flow can run.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// The hub's other screens (more, mail, replays, activities and events, the shop's gems,
/// the pack, signing in), reached through their own buttons.
public class HubScreensTests : GameTest
{
    static LeagueStatusVO career()
    {
        LeagueStatusVO vo = start();
        session();
        return vo;
    }

    // a career that may play events: level 10 (1080 exp), gems for the entry, the events loaded
    static LeagueStatusVO eventCareer()
    {
        LeagueStatusVO vo = career();
        vo.exp = 1080;
        // Three gems cover the derby's entry, which brings them down to 1.
        vo.gems = 3;
        // The events are loaded into the shared instance, so the event screens list the file's
        // events without a download.
        EventConfProxy.instance.initData(Resources.Load<TextAsset>("conf/events/events").text);
        return vo;
    }

    static EventRender row(EventView v, string eventID)
    {
        // Finds the row showing the given event; First throws if no row does.
        return v.GetComponentsInChildren<EventRender>().First(r => (r.data as EventVO).id == eventID);
    }

    [Fact]
    public void moreViewOpensItsThreeScreensAndGoesBack()
    {
        career();
        MoreView.create().onCustomTeam();
        Engine.Frame(DT);
        // Opening the custom team screen closes the more menu, which is looked up again only after
        // the custom team screen is cancelled and 1.2 seconds have passed.
        Assert.Null(live<MoreView>());
        live<CustomTeamView>().onCancel();
        Engine.Wait(1.2f);
        live<MoreView>().onSkill();
        Engine.Frame(DT);
        live<SkillView>().close();
        Engine.Wait(1.2f);
        MoreView more = live<MoreView>();
        more.onSubmitScore();
        Engine.Frame(DT);
        live<SubmitScoreView>().close();
        Engine.Frame(DT);
        Assert.True(more != null); // the boards open over the menu
        more.close();
        Engine.Frame(DT);
        // Closing the more menu leads back to the hub.
        Assert.NotNull(LeagueMainView.instance);
    }

    [Fact]
    public void mailReadIsMarkedAndSaved()
    {
        LeagueStatusVO vo = career();
        vo.mails.Add(new MailVO());
        vo.mails.Add(new MailVO());
        MailView v = MailView.create();
        Engine.Wait(0.1f);
        MailRender[] rows = v.GetComponentsInChildren<MailRender>();
        // Rows follow the list order, so the second mail added is titled Mail 2 and starts as New.
        Assert.Equal("Mail 2", text(rows[1], "Panel/titleTxt"));
        Assert.Equal("New", text(rows[1], "Panel/statusTxt"));
        rows[1].onClickRender();
        // The status text clears as soon as the row is clicked.
        Assert.Equal("", text(rows[1], "Panel/statusTxt"));
        saved();
        // After saving, slot "0" holds the read flag only for the clicked mail.
        Assert.Equal(new[] { false, true }, CookieForLeague.getLeagueData("0").mails.Select(p => p.readed));
        v.close();
        Engine.Frame(DT);
        Assert.NotNull(LeagueMainView.instance);
    }

    [Fact]
    public void replayListOpensTheSlotShopAndShowsTheBoughtSlots()
    {
        LeagueStatusVO vo = career();
        // Coins are set before the slot shop opens.
        vo.coin = 6000;
        ReplayView v = ReplayView.create(false);
        Engine.Frame(DT);
        Assert.Equal("Replays(0/20)", text(v, "Panel/top/Text"));
        v.onAddSlots();
        Engine.Frame(DT);
        live<AddReplaySlotsView>().add5();
        // Buying five slots raises the limit from 20 to 25, and the open list's header updates
        // without reopening.
        Assert.Equal("Replays(0/25)", text(v, "Panel/top/Text"));
        live<AddReplaySlotsView>().close();
        v.close();
        Engine.Frame(DT);
        Assert.NotNull(LeagueMainView.instance);
    }

    [Fact]
    public void activitiesCountTheOpenEventsAndStartTheCoinKickPractice()
    {
        eventCareer();
        ActivityView a = ActivityView.create();
        Engine.Frame(DT);
        Assert.Equal("2", text(a, "Panel/event/numTxt")); // the third has ended
        a.onEvent();
        Engine.Frame(DT);
        live<EventView>().close();
        Engine.Frame(DT);
        live<ActivityView>().onCoinKick();
        // The coin kick marks the session as a practice before the scene changes.
        Assert.True(LeagueSession.instance.isPracticeForCoinKick);
        Engine.Frame(DT);
        Assert.Equal(GameMode.ACADEMY, GameSession.mode);
        Assert.Equal("KickScene", SceneManager.GetActiveScene().name);
        // the session went on into the KickScene: its pause button asks to quit the practice
        Assert.True(LeagueSession.instance.isPracticeForCoinKick);
        // A disabled GameSession gives the pause button a session object without any level set-up.
        new GameObject("GameSession").AddComponent<GameSession>().enabled = false;
        new GameObject("PauseBtn").AddComponent<PauseBtn>().onClick();
        // In a coin-kick practice, the pause button asks to quit.
        Assert.Equal(LM.getText("quitConfirmAlert"), text(live<Alert>(), "Panel/Text"));
    }

    [Fact]
    public void eventPlayedAsTheSessionsEncounterPaidAndShownDone()
    {
        LeagueStatusVO vo = eventCareer();
        EventView v = EventView.create();
        Engine.Frame(DT);
        // Only the two open events get rows.
        Assert.Equal(2, v.GetComponentsInChildren<EventRender>().Length);
        row(v, "derby1").onPlay(false);
        // Playing the derby takes 2 gems, 3 down to 1, and puts an event encounter into the
        // session.
        Assert.Equal(1, vo.gems);
        EncounterVO evo = LeagueSession.instance.evo;
        Assert.True(evo.isEvent);
        Assert.Equal("derby1", evo.eventVO.id);
        Assert.Equal(2, evo.myTeam);
        Engine.Frame(DT);
        Assert.NotNull(live<MatchSimulateView>());
        // The match simulator uses the same encounter object that the session holds.
        Assert.Same(evo, MatchSimulator.instance.evo);

        // The player's team is 2 here, so team 2 winning 1-0 is a win for the player.
        MatchResult won = new MatchResult { team1 = 1, team2 = 2, team1Goals = 0, team2Goals = 1 };
        EventMatchResultView.create(won);
        Engine.Frame(DT);
        int coins = vo.coin, exp = vo.exp;
        live<EventMatchResultView>().onClose();
        // Closing the result screen pays this event's 800 coins and 120 exp.
        Assert.Equal(coins + 800, vo.coin);
        Assert.Equal(exp + 120, vo.exp);
        Engine.Wait(1.2f);
        live<AssignSkillView>().close(); // the won exp gave skill points
        Engine.Frame(DT);
        EventView after = live<EventView>();
        Assert.Equal("Done", text(row(after, "derby1"), "Panel/statusTxt"));
        // A finished event shows Done and its play button is disabled.
        Assert.False(row(after, "derby1").transform.Find("Panel/t1").GetComponent<Button>().interactable);
    }

    [Fact]
    public void eventsStayShutBelowLevelTenAndWithoutGems()
    {
        LeagueStatusVO vo = eventCareer();
        // 1079 exp is one short of level 10, so the event stays shut and playing it sets no
        // encounter.
        vo.exp = 1079;
        EventView v = EventView.create();
        Engine.Frame(DT);
        Assert.Equal("Events open at level 10", text(row(v, "derby1"), "Panel/statusTxt"));
        v.onPlay("derby1", 1);
        Assert.Null(LeagueSession.instance.evo);

        vo.exp = 1080;
        // At level 10 but with 1 gem, below the entry of 2, confirming the alert opens the shop
        // while no gem is spent.
        vo.gems = 1;
        v.onPlay("derby1", 1);
        live<Alert>().onOk();
        Engine.Frame(DT);
        Assert.Equal(1, vo.gems);
        Assert.Null(LeagueSession.instance.evo);
        Assert.True(ItemView.instance.gemsList.GetComponentsInChildren<GemsItemRender>().Length > 0); // the gem tab
    }

    [Fact]
    public void eventListDownloadsAgainWhenNoEventsAreLoaded()
    {
        career();
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        // Listening on port 0 lets the system pick a free port, which is then released.
        int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
        tcp.Stop(); // nothing listens there
        Environment.SetEnvironmentVariable("WWW_REDIRECT", "https://config.example/=http://127.0.0.1:" + port + "/");
        try
        {
            new GameObject("EventLoader").AddComponent<EventLoader>();
            Engine.Frame(DT);
            EventView v = EventView.create();
            Engine.Frame(DT);
            // The view first shows the loading hint, then the empty hint once the download has
            // failed.
            Assert.Equal("Loading the events...", text(v, "Panel/hintTxt"));
            until(() => text(v, "Panel/hintTxt") == "No events now.");
        }
        finally
        {
            // The variable is cleared even when an assert fails, so later tests in the same
            // process do not use the redirect.
            Environment.SetEnvironmentVariable("WWW_REDIRECT", null);
        }
    }

    [Fact]
    public void gemTabListsTheGemProductsAtStorePriceAndABuyStaysUnpaid()
    {
        LeagueStatusVO vo = career();
        ItemView v = ItemView.create(ItemView.GEMS_TAB);
        Engine.Wait(0.1f);
        GemsItemRender[] rows = v.gemsList.GetComponentsInChildren<GemsItemRender>();
        Assert.Equal(new[] { "Gems + 30", "Gems + 100", "Gems + 300" }, rows.Select(r => text(r, "Panel/nameTxt")));
        Assert.Equal("$0.99", text(rows[0].buyBtn, "cash/Text")); // drawn when the store got ready
        Assert.True(rows[0].buyBtn.interactable);
        // Clicking a gem product does not add gems, since no purchase completes here.
        rows[0].onClickRender();
        Engine.Wait(0.1f);
        Assert.Equal(0, vo.gems);

        v.showTab(ItemView.SHOES_TAB);
        // The shoes tab hides the pack panel.
        Assert.False(v.transform.Find("pack").gameObject.activeSelf);
        v.showTab(ItemView.COINS_TAB);
        Engine.Frame(DT);
        // Switching to the coins tab removes the gem rows.
        Assert.Empty(v.gemsList.GetComponentsInChildren<GemsItemRender>());
        v.onPack();
        Engine.Frame(DT);
        Assert.NotNull(live<PackView>());
    }

    [Fact]
    public void signedOutBoardAsksToConnectThenShowsTheBoard()
    {
        career();
        new GameObject("GPlayService").AddComponent<GPlayService>();
        Engine.Frame(DT);
        SubmitScoreView s = SubmitScoreView.create();
        Engine.Frame(DT);
        s.showGoals();
        // Closing the connect alert without connecting leaves the service not ready.
        live<ConnectGPlayAlert>().close();
        Engine.Frame(DT);
        Assert.False(GPlayService.instance.isReady);

        s.showGoals();
        // Connecting makes the service ready, closes the alert and shows a hint.
        live<ConnectGPlayAlert>().onConnect();
        Engine.Frame(DT);
        Assert.True(GPlayService.instance.isReady);
        Assert.Null(live<ConnectGPlayAlert>());
        Assert.NotNull(live<GameHint>());
        s.showGoals();
        // Once connected, asking for the goals board registers a score entry under its leaderboard
        // key.
        Assert.True(GooglePlayManager.Instance.scores.ContainsKey("LEADERBOARD_GOALS_ID"));
    }
}
