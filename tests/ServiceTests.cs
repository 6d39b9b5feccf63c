/*
 * Exercises the league scene's store, ad, Google Play and remote-event services on top of
 * GameTest's per-test reset. Most tests build a career with league() or a GPlayService with
 * gplay(). Purchases go through Purchaser.instance, and UnityPurchasing.payNextPurchase decides
 * whether the next one is paid. The constructor clears that flag, so a view's purchase is refused
 * unless a test sets it just before buying. Engine.Wait and Engine.Frame advance game time so
 * store callbacks, closing views and connections land before the assertions. The event loader test
 * serves the bundled events XML from a local HttpListener and routes downloads to it through the
 * WWW_REDIRECT environment variable, clearing it in finally.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests : GameTest
{
    /// <summary>
    /// Builds a default career and a hub-less league session, then touches the store and runs one
    /// frame so it is ready before any purchase. Returns the career data so tests can compare gems,
    /// flags and items against it.
    /// </summary>
    static LeagueStatusVO league()
    {
        LeagueStatusVO vo = start();
        session();
        Purchaser.instance.IsInitialized(); // the store, ready a frame later as a real one is
        Engine.Frame(DT);
        return vo;
    }

    /// <summary>
    /// Marks the next purchase as paid before buying, then waits 0.1 s of game time so the purchase
    /// callback and its grant have run before the caller asserts.
    /// </summary>
    static void pay(string productID)
    {
        UnityPurchasing.payNextPurchase = true;
        Purchaser.instance.BuyProductID(productID);
        Engine.Wait(0.1f);
    }

    /// <summary>
    /// The frame lets the new service start before ConnectService is called. With connected false,
    /// the caller connects later, so a test can observe both the disconnected and the
    /// just-connected states.
    /// </summary>
    static GPlayService gplay(bool connected)
    {
        GPlayService s = new GameObject("GPlayService").AddComponent<GPlayService>();
        Engine.Frame(DT);
        if (connected) s.ConnectService();
        return s;
    }

    [Fact]
    public void packViewPurchaseRefusedUnpaid()
    {
        LeagueStatusVO vo = league();
        int gems = vo.gems;
        PackView v = PackView.create();
        Engine.Wait(0.1f);
        Assert.Equal("$0.99", text(v.buyBtn, "cash/price/Text"));
        Assert.True(v.buyBtn.interactable);

        // payNextPurchase is still false from the constructor, so this purchase is refused: the
        // view stays open, and neither the gems nor the no-ads flag change.
        v.buy();
        Engine.Wait(0.1f);
        Assert.True(v != null);
        Assert.Equal(gems, vo.gems);
        Assert.False(Cookie.noAds);
    }

    [Fact]
    public void packViewPaidGrantsPackAndCloses()
    {
        LeagueStatusVO vo = league();
        int gems = vo.gems, coins = CoinUtil.coin;
        PackView v = PackView.create();
        Engine.Wait(0.1f);
        // One paid purchase grants the whole pack: 50 gems, 5000 coins, no ads, both flags, and
        // items 18 and 105 in use. The 0.3 s wait covers both the grant and the view removing
        // itself.
        UnityPurchasing.payNextPurchase = true;
        v.buy();
        Engine.Wait(0.3f);
        // Unity's overloaded == reports a destroyed component as null, which is how the closed
        // view is detected.
        Assert.True(v == null);
        Assert.Equal(gems + 50, vo.gems);
        Assert.Equal(coins + 5000, CoinUtil.coin);
        Assert.True(Cookie.noAds && vo.moreClothes && vo.energyRecoverFast);
        Assert.Contains(vo.usingItems, p => p.itemID == 18);
        Assert.Contains(vo.usingItems, p => p.itemID == 105);
    }

    /// <summary>
    /// Spends two energy points before opening the view, so it has something to refill. The
    /// refused-purchase test then expects 4 left, and the ad test expects 5 after one ad.
    /// </summary>
    static AddEnergyView energyView()
    {
        EnergyControler.instance.costOneEnergy(false);
        EnergyControler.instance.costOneEnergy(false);
        AddEnergyView v = AddEnergyView.create();
        Engine.Wait(0.1f);
        return v;
    }

    [Fact]
    public void addEnergyViewUnlimitedEnergyRefusedUnpaid()
    {
        LeagueStatusVO vo = league();
        AddEnergyView v = energyView();
        Assert.Equal("$0.99", text(v, "Panel/content/noLimit/Button/Text"));
        // Unpaid, the unlimited-energy purchase is refused: no item is granted and energy stays at
        // the spent level.
        v.onBuyUnlimitEnergy();
        Engine.Wait(0.1f);
        Assert.False(vo.haveNoLimitEnergyItem);
        Assert.Equal(4, EnergyControler.instance.currentEnergy);
        Assert.Null(Purchaser.instance.onBuyFailHandler); // the view let go of the store
    }

    [Fact]
    public void addEnergyViewEnergyForAnAd()
    {
        LeagueStatusVO vo = league();
        // totalWeeks is set so that the ad watch is stamped with week 5, which lastWatchADWeek
        // shows below.
        vo.totalWeeks = 5;
        AddEnergyView v = energyView();
        Assert.True(v.transform.Find("Panel/content/ad").gameObject.activeSelf);
        // The ad adds one energy at once, from 4 to 5, and the view closes itself within the
        // following second.
        v.onAd();
        Assert.Equal(5, EnergyControler.instance.currentEnergy);
        Assert.Equal(5, vo.lastWatchADWeek);
        Engine.Wait(1f);
        Assert.True(v == null);
    }

    [Fact]
    public void itemRenderCashPriceRefusedUnpaid()
    {
        LeagueStatusVO vo = league();
        ItemRender r = make<ItemRender>("ui/league/ItemRender");
        r.data = ItemConfProxy.instance.getItemVOByID(6); // cash shoes
        Engine.Wait(0.1f);
        Assert.Equal("$0.99", text(r.buyBtn, "cash/Text"));
        // Unpaid, the cash purchase leaves boughtItems without item 6.
        r.onClickBuy();
        Engine.Wait(0.1f);
        Assert.DoesNotContain(vo.boughtItems, p => p.itemID == 6);
    }

    [Fact]
    public void paidPurchasesAreGranted()
    {
        LeagueStatusVO vo = league();
        string bought = null;
        // The success handler receives the product ID, so bought records which purchase completed.
        Purchaser.instance.onBuySucessHandler += p => bought = p;
        int gems = vo.gems;
        pay("gems_30");
        Assert.Equal(gems + 30, vo.gems);
        Assert.Equal("gems_30", bought);
        // A granted purchase leaves an Alert on screen.
        Assert.NotNull(live<Alert>());

        pay("shoes_gold");
        Assert.Contains(vo.boughtItems, p => p.itemID == 6);
        Assert.True(ShoesBuff.addCoinWhenWin); // worn at once

        pay("no_ads");
        Assert.True(Cookie.noAds);

        // One energy is spent first, so the unlimited-energy purchase is seen to refill energy up
        // to MAX_ENERGY.
        EnergyControler.instance.costOneEnergy(false);
        pay("energy_unlimited");
        Assert.True(vo.haveNoLimitEnergyItem);
        Assert.Equal(EnergyControler.MAX_ENERGY, EnergyControler.instance.currentEnergy);
    }

    [Fact]
    public void unknownProductFailsAtOnce()
    {
        LeagueStatusVO vo = league();
        int gems = vo.gems;
        string failed = null;
        Purchaser.instance.onBuyFailHandler += p => failed = p;
        // A product the store does not know gets no local price. Buying it calls the fail handler
        // synchronously, before any frame and even with payNextPurchase set. The later wait shows
        // that no gems arrive.
        Assert.Equal(string.Empty, Purchaser.instance.getLocalPrice("gems_31"));
        UnityPurchasing.payNextPurchase = true;
        Purchaser.instance.BuyProductID("gems_31");
        Assert.Equal("gems_31", failed);
        Engine.Wait(0.1f);
        Assert.Equal(gems, vo.gems);
    }

    [Fact]
    public void submitScoreViewSubmitsAndShowsEachBoard()
    {
        league();
        gplay(true);
        SubmitScoreView v = SubmitScoreView.create();
        Engine.Frame(DT);
        // Each show call submits that board's score. After all four, the manager's scores hold the
        // career goals, the assists and the market value, and the loading panel is hidden again.
        v.showGoals();
        v.showAssists();
        v.showValue();
        v.showAchievements();
        var scores = GooglePlayManager.Instance.scores;
        TotalLeagueRecordInfo info = StatisticsUtil.getTotalRecordInfo();
        Assert.Equal(info.goals, scores["LEADERBOARD_GOALS_ID"]);
        Assert.Equal(info.assists, scores["LEADERBOARD_ASSISTS_ID"]);
        Assert.Equal(StatisticsUtil.getMarketValue(), scores["LEADERBOARD_VALUE_ID"]);
        Assert.False(v.transform.Find("Panel/loading").gameObject.activeSelf);
    }

    [Fact]
    public void submitScoreViewNotConnected()
    {
        league();
        GPlayService s = gplay(false);
        SubmitScoreView v = SubmitScoreView.create();
        Engine.Frame(DT);
        // Without a connection, showing a board raises ConnectGPlayAlert and submits nothing.
        // Connecting afterward shows a GameHint.
        v.showGoals();
        Assert.NotNull(live<ConnectGPlayAlert>());
        Assert.Empty(GooglePlayManager.Instance.scores);

        s.ConnectService();
        Assert.NotNull(live<GameHint>());
    }

    [Fact]
    public void hideWhenGPlayReady()
    {
        GPlayService s = gplay(false);
        GameObject btn = new GameObject("loginBtn");
        btn.AddComponent<HideWhenGPlayReady>();
        // The frame lets the component start while the service is still disconnected. The button
        // stays visible until ConnectService hides it and records the connection in Cookie.
        Engine.Frame(DT);
        Assert.True(btn.activeSelf);
        s.ConnectService();
        Assert.False(btn.activeSelf);
        Assert.True(Cookie.isGPConnectedBefore);
    }

    [Fact]
    public void gPlayPermissionGranted()
    {
        bool? got = null;
        // Within one frame the callback gets true, the phone-state permission is recorded, and the
        // asking object is gone.
        GPlayPermission.create(p => got = p);
        Engine.Frame(DT);
        Assert.True(got);
        Assert.True(PermissionAsker.hasPermission(AN_Permission.READ_PHONE_STATE));
        Assert.Null(GameObject.Find("GPlayPermission"));
    }

    [Fact]
    public void storagePermissionGranted()
    {
        bool? got = null;
        StoragePermission.create(p => got = p);
        Engine.Frame(DT);
        Assert.True(got);
        // got is reset so the second create shows its callback firing synchronously, without the
        // frame the first one needed.
        got = null;
        StoragePermission.create(p => got = p); // already granted: at once
        Assert.True(got);
    }

    [Fact]
    public void eventLoaderLoadsEventsAndRetries()
    {
        // Port 0 makes the OS choose a free loopback port. The port is read, then released, so the
        // HttpListener can bind it.
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
        tcp.Stop();
        byte[] xml = Encoding.UTF8.GetBytes(Resources.Load<TextAsset>("conf/events/events").text);
        var http = new HttpListener();
        http.Prefixes.Add("http://localhost:" + port + "/");
        http.Start();
        // The background loop answers every request with the events XML. GetContext throws once
        // the listener stops, and the catch swallows that, so the loop ends when IsListening turns
        // false.
        Task.Run(() =>
        {
            while (http.IsListening)
            {
                try
                {
                    HttpListenerContext c = http.GetContext();
                    c.Response.OutputStream.Write(xml, 0, xml.Length);
                    c.Response.Close();
                }
                catch (Exception) { }
            }
        });
        // WWW_REDIRECT maps the config host prefix onto the local server, so the loader downloads
        // from it. The finally clears the variable so it does not outlast this test.
        Environment.SetEnvironmentVariable("WWW_REDIRECT", "https://config.example/=http://localhost:" + port + "/");
        try
        {
            new GameObject("EventLoader").AddComponent<EventLoader>();
            until(() => EventConfProxy.instance.inited);
            Assert.NotNull(EventConfProxy.instance.getEventVO("derby1"));

            http.Stop(); // the retry fails, and still calls back
            bool called = false;
            EventLoader.instance.retry(() => called = true);
            until(() => called);
        }
        finally
        {
            Environment.SetEnvironmentVariable("WWW_REDIRECT", null);
            http.Close();
        }
    }

    [Fact]
    public void testPluginButtons()
    {
        TestPlugin t = make<TestPlugin>("TestPlugin");
        gplay(false);
        Engine.Frame(DT);
        // Each button appends a line to t.txt in call order. The unpaid buy fails, which gives the
        // buy-fail line in the expected text.
        t.buy();
        Engine.Frame(DT);
        t.showAds();
        t.showAds2();
        t.loginToGP();
        t.submitScore();
        t.unlockAchive();
        t.showAchive();
        t.getReplays();
        Assert.Equal("start\ngoogle store init success\nbuy fail gems_30\nlogin gp success Player|local|\n" +
            "submit score :True\nget replays True\n", t.txt.text);
        Assert.Contains("ACHIEVEMENT_ID_PLACEHOLDER_1", GooglePlayManager.Instance.achievements);
    }

    [Fact]
    public void testAWSLogsNoReplays()
    {
        // Console.Out is swapped for a StringWriter to capture what TestAWS prints, and restored
        // in finally even if the wait throws.
        var log = new StringWriter();
        TextWriter orig = Console.Out;
        Console.SetOut(log);
        try
        {
            new GameObject("TestAWS").AddComponent<TestAWS>();
            // 1.2 s of game time lets the request finish. The captured output must then report
            // success with 0 replays.
            Engine.Wait(1.2f);
        }
        finally
        {
            Console.SetOut(orig);
        }
        Assert.Contains("success 0", log.ToString());
    }
}
