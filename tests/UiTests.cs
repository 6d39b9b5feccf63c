/*
 * Checks what the league scene's list rows, views, effects and small widgets show and do, driven
 * frame by frame in the simulated engine. Most row tests go through rows<T>: it instantiates the
 * List prefab, optionally parents it under a host view kept disabled so the host adds none of its
 * own entries, assigns dataProvider and runs one frame so the rows exist. Views come from their
 * create methods and are advanced with Engine.Frame or Engine.Wait. Unity's destroyed-object
 * equality with null shows when a view or effect removed itself. Each test starts from GameTest's
 * reset, usually adding start() for a career and session() for a hub-less session.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The list rows in a SimpleVList, the effects and the small widgets of the league scene.
public class UiTests : GameTest
{
    // A list as its prefab holds it (the row template carries the render T), filled with data under host.
    static List<T> rows<T>(List<object> data, Component host = null) where T : ARender
    {
        // The list builds one row per data item from its itemRender template during the next
        // frame. Only after that frame does GetComponentsInChildren return the rows, in data
        // order.
        SimpleVList list = make<SimpleVList>("ui/league/List");
        // Passing false keeps the list's local position and scale rather than its world placement
        // under the new parent.
        if (host != null) list.transform.SetParent(host.transform, false);
        list.itemRender.GetComponent<T>();
        list.dataProvider = data;
        Engine.Frame(0.1f);
        return list.GetComponentsInChildren<T>().ToList();
    }

    static string teamName(int id)
    {
        return TeamsConfigProxy.instance.getTeamVOByID(id).name;
    }

    /// <summary>
    /// Builds a pending offer from team. salary goes into a new ContractVO, while orgSalary is set
    /// on the offer itself.
    /// </summary>
    static PendingContractVO offer(int team, int salary, int orgSalary)
    {
        PendingContractVO p = new PendingContractVO();
        p.team = team;
        p.contract = new ContractVO();
        p.contract.salary = salary;
        p.orgSalary = orgSalary;
        return p;
    }

    [Fact]
    public void ListMakesOneRowPerItemInOrderAndNullClearsIt()
    {
        start();
        SimpleVList list = make<SimpleVList>("ui/league/List");
        list.itemRender.GetComponent<TextRender>();
        // Teams 3, 1 and 10000 are given out of id order to show that rows follow the data order,
        // with renderOrder counting 0, 1, 2.
        list.dataProvider = DataProviderUtil.getDataProvier(new List<TeamVO> { TeamsConfigProxy.instance.getTeamVOByID(3), TeamsConfigProxy.instance.getTeamVOByID(1), TeamsConfigProxy.instance.getTeamVOByID(10000) });
        Engine.Frame(0.1f);
        TextRender[] r = list.GetComponentsInChildren<TextRender>();
        Assert.Equal(new[] { teamName(3), teamName(1), teamName(10000) }, r.Select(p => p.GetComponentInChildren<Text>().text));
        Assert.Equal(new[] { 0, 1, 2 }, r.Select(p => p.renderOrder));
        // only the national team shows its nation's icon
        Assert.Equal(new[] { false, false, true }, r.Select(p => p.transform.Find("icon").gameObject.activeSelf));
        // After a frame, a null dataProvider leaves no rows at all.
        list.dataProvider = null;
        Engine.Frame(0.1f);
        Assert.Empty(list.GetComponentsInChildren<TextRender>());
    }

    [Fact]
    public void ContractRowsShowOfferStatusAndATapChoosesIt()
    {
        start();
        // nego has salary 500 against an orgSalary of 400 and shows Renegotiated. closed is
        // flagged closed and shows Closed.
        PendingContractVO nego = offer(2, 500, 400), closed = offer(20, 100, 0);
        closed.closed = true;
        ChooseFirstContractView host = new GameObject("host").AddComponent<ChooseFirstContractView>();
        host.enabled = false; // its own offers stay out
        List<ContractRender> r = rows<ContractRender>(DataProviderUtil.getDataProvier(new List<PendingContractVO> { nego, closed }), host);
        // The first row's title is the name of team 2's initial league, a dash, then the team
        // name.
        string league = LeagueConfProxy.instance.getLeagueVOByIndex(TeamsConfigProxy.instance.getTeamVOByID(2).initLeagueIndex).name;
        Assert.Equal(league + " - " + teamName(2), r[0].GetComponentInChildren<Text>().text);
        Assert.Equal("Renegotiated", text(r[0], "status/Text"));
        Assert.Equal("Closed", text(r[1], "status/Text"));

        // A tap recolours the row at once, without a frame, to green at 200 of 255.
        r[1].onClickRender();
        Assert.Equal(new Color(0, 1 / 255f * 200f, 0, 1), r[1].GetComponent<Image>().color);
    }

    [Fact]
    public void ContractRowWithOrderShowsTheTeamsTablePosition()
    {
        start();
        // An accepted offer shows Accepted. The row title ends with the team's table position from
        // StatisticsUtil.getTeamOrder, in parentheses.
        PendingContractVO p = offer(5, 100, 100);
        p.teamAccepted = true;
        ContractRenderWithOrder r = rows<ContractRenderWithOrder>(DataProviderUtil.getDataProvier(new List<PendingContractVO> { p }))[0];
        Assert.EndsWith(teamName(5) + " (" + StatisticsUtil.getTeamOrder(5) + ")", r.GetComponentInChildren<Text>().text);
        Assert.Equal("Accepted", text(r, "status/Text"));
    }

    [Fact]
    public void CupHistoryRowShowsCupRankGoalsAndNAForNoRank()
    {
        start();
        // goalOrder 3 shows Rank 3, while assistOrder 0 counts as no rank and shows Rank N/A. The
        // icon colour is expected to be white.
        CupHistoryVO h = new CupHistoryVO { cupID = 5, team = 1, order = 1, playerGoals = 4, playerAssists = 2, goalOrder = 3, assistOrder = 0 };
        CupHistoryRender r = rows<CupHistoryRender>(DataProviderUtil.getDataProvier(new List<CupHistoryVO> { h }))[0];
        Assert.Equal(CupConfProxy.instance.getCupVO(5).name + " - " + teamName(1), r.nameTxt.text);
        Assert.Equal("Rank 3", r.goalOrderTxt.text);
        Assert.Equal("Rank N/A", r.assistOrderTxt.text);
        Assert.Equal(Color.white, r.icon.color);
    }

    [Fact]
    public void TableRowsShowStandingsAndMarkMyTeam()
    {
        LeagueStatusVO vo = start();
        string index = vo.myLeagueIndex;
        // Team 2 is given three points and a win, and the assertions expect it in row 0 with its
        // nick and 3 points.
        vo.teamsStatus[index].Find(p => p.id == 2).points = 3;
        vo.teamsStatus[index].Find(p => p.id == 2).win = 1;
        LeagueLeaderboardView board = LeagueLeaderboardView.create(index);
        Engine.Frame(0.1f);
        LeagueLeaderBoardRender[] r = board.transform.Find("mask/list").GetComponentsInChildren<LeagueLeaderBoardRender>();
        Assert.Equal(vo.teamsStatus[index].Count, r.Length);
        Assert.Equal(TeamsConfigProxy.instance.getTeamVOByID(2).nick, text(r[0], "Panel/info/nameTxt"));
        Assert.Equal("3", text(r[0], "Panel/ptsTxt"));
        // The row of team 1, the career's team, is tinted away from white.
        Assert.NotEqual(Color.white, r.First(p => (p.data as TeamStatusVO).id == 1).transform.Find("Panel").GetComponent<Image>().color);

        // A simple board built from team 2's status alone shows order 1 and one win.
        SimpleLeaderBoardRender s = rows<SimpleLeaderBoardRender>(DataProviderUtil.getDataProvier(vo.teamsStatus[index].FindAll(p => p.id == 2)))[0];
        Assert.Equal("1", text(s, "Panel/info/orderTxt"));
        Assert.Equal("1", text(s, "Panel/wTxt"));
    }

    [Fact]
    public void CupOrLeagueRowsReachTheChooser()
    {
        LeagueStatusVO vo = start();
        // The cup is initialised before the info view is created, and the view's rows include both
        // LeagueVO and CupVO entries.
        CupSimulator.initCup();
        LeagueAndCupInfoView info = LeagueAndCupInfoView.create();
        Engine.Wait(0.2f); // past the rows' Start
        CupOrLeagueRender[] r = info.GetComponentsInChildren<CupOrLeagueRender>();
        CupOrLeagueRender mine = r.First(p => p.data is LeagueVO && (p.data as LeagueVO).index == vo.myLeagueIndex);
        Assert.True(mine.transform.Find("joind").gameObject.activeSelf);
        // Tapping the career's own league row opens, after a frame, a LeagueLeaderboardView for
        // that league index.
        mine.onClickRender();
        Engine.Frame(0.1f);
        Assert.Equal(vo.myLeagueIndex, Object.FindObjectOfType<LeagueLeaderboardView>().leagueIndex);

        // The North Cup (2) is first held in 2020.
        r.First(p => p.data is CupVO && (p.data as CupVO).id == 2).onClickRender();
        Assert.Equal("No North Cup this year. The next one is in 2020.", text(Object.FindObjectOfType<GameHint>(), "Text"));
    }

    [Fact]
    public void NationRowSelectedSetsMyNationAndOthersDeselect()
    {
        start();
        ChooseNationView host = new GameObject("host").AddComponent<ChooseNationView>();
        host.enabled = false; // its own nation list stays out
        List<NationRender> r = rows<NationRender>(DataProviderUtil.getDataProvier(new List<NationVO> { NationConfProxy.instance.getNationByID(10000), NationConfProxy.instance.getNationByID(10003) }), host);
        Assert.Equal(NationConfProxy.instance.getNationByID(10003).name, text(r[1], "Text"));
        // Tapping one nation marks it as selected. Tapping the other row then clears the first
        // one's mark.
        r[1].onClickRender();
        Assert.True(r[1].transform.Find("selected").gameObject.activeSelf);
        r[0].onClickRender();
        Assert.False(r[1].transform.Find("selected").gameObject.activeSelf);
    }

    [Fact]
    public void TeamChooserGoesLeagueThenTeamAndCancelGivesNull()
    {
        start();
        session();
        string chosen = "none";
        // chosen starts as "none", so the test can tell an untouched callback apart from the null
        // that cancel passes.
        ChooseLeagueAndTeamView v = ChooseLeagueAndTeamView.create(p => chosen = p);
        Engine.Frame(0.1f);
        // League 2 is picked by index. Its team list must match StatisticsUtil.getSortedTeams("2")
        // in count.
        TextRender league = v.leagueList.GetComponentsInChildren<TextRender>().First(p => (p.data as LeagueVO).index == "2");
        Assert.Equal((league.data as LeagueVO).name, league.GetComponentInChildren<Text>().text);
        league.onClickRender();
        Engine.Frame(0.1f);
        TeamRenderWithStar[] teams = v.teamList.GetComponentsInChildren<TeamRenderWithStar>();
        Assert.Equal(StatisticsUtil.getSortedTeams("2").Count, teams.Length);
        // low is a team whose needPlayerLevel the current level meets. Its label starts with its
        // name and an opening parenthesis.
        TeamRenderWithStar low = teams.First(p => (p.data as TeamVO).needPlayerLevel <= ExpUtil.currentLevel);
        Assert.StartsWith((low.data as TeamVO).name + " (", text(low, "Panel/Panel/Text"));

        // A team above the player's level only shakes.
        teams.First(p => (p.data as TeamVO).needPlayerLevel > ExpUtil.currentLevel).onClickRender();
        Assert.Null(Object.FindObjectOfType<Alert>());
        low.onClickRender();
        // Tapping an allowed team opens an Alert, and OK passes the team id to the callback as a
        // string.
        Object.FindObjectOfType<Alert>().onOk();
        Assert.Equal((low.data as TeamVO).id.ToString(), chosen);

        // Cancel on a new chooser reports null.
        ChooseLeagueAndTeamView.create(p => chosen = p).onCancel();
        Assert.Null(chosen);
    }

    [Fact]
    public void TeamChooserTakesALeagueIndexThatIsAlsoAListedTeamIdAsTheLeague()
    {
        start();
        session();
        string chosen = "none";
        ChooseLeagueAndTeamView v = ChooseLeagueAndTeamView.create(p => chosen = p);
        Engine.Frame(0.1f);
        TextRender[] leagues = v.leagueList.GetComponentsInChildren<TextRender>();
        // Tapping league 1 and then league 4 must still treat "4" as a league. No team is chosen,
        // and the team list shows league 4's first sorted team.
        leagues.First(p => (p.data as LeagueVO).index == "1").onClickRender();
        Engine.Frame(0.1f);
        leagues.First(p => (p.data as LeagueVO).index == "4").onClickRender();
        Engine.Frame(0.1f);
        Assert.Equal("none", chosen);
        Assert.Equal(StatisticsUtil.getSortedTeams("4")[0].id, (v.teamList.GetComponentsInChildren<TeamRenderWithStar>()[0].data as TeamVO).id);
    }

    [Fact]
    public void HighlightsListThePlayersGoalsAndAssists()
    {
        start();
        // The session's encounter puts the player in team 1 of a league match. The highlight row
        // names that team before the goals and assists.
        session().evo = new EncounterVO { team1 = 1, team2 = 2, myTeam = 1, isLeague = true };
        HighLightsView v = HighLightsView.create(new List<ReplaySimpleData> { new ReplaySimpleData() }, new MatchResult { playerGoals = 2, playerAssist = 1 });
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        Assert.Equal("1", text(v, "Panel/countTxt"));
        Assert.Equal(teamName(1) + "   Hunter  2 goals  1 assists", text(v.GetComponentInChildren<PlayerHighLightsRender>(), "Text"));
    }

    [Fact]
    public void DestroyWhenItemViewShowGoesWhenTheShopOpens()
    {
        start();
        session();
        GameObject badge = new GameObject("badge");
        badge.AddComponent<DestroyWhenItemViewShow>();
        // The frame lets the badge start before the shop opens. Opening the coins tab then
        // destroys the badge within a frame.
        Engine.Frame(0.1f);
        ItemView.create(ItemView.COINS_TAB, false);
        Engine.Frame(0.1f);
        Assert.True(badge == null);
    }

    [Fact]
    public void ADBannerKeepsTheBannerOnWhileItLives()
    {
        // The banner flag is cleared first, so turning it on is seen to come from ADBanner.
        // Destroying the object turns it off again.
        ADManager.instance.bannerVisible = false;
        GameObject banner = new GameObject("banner");
        banner.AddComponent<ADBanner>();
        Engine.Frame(0.1f);
        Assert.True(ADManager.instance.bannerVisible);
        Object.Destroy(banner);
        Engine.Frame(0.1f);
        Assert.False(ADManager.instance.bannerVisible);
    }

    [Fact]
    public void EnergybarColoursPipsAndAnimatesOnlyChanges()
    {
        start();
        Energybar bar = make<Energybar>("ui/league/Energybar");
        for (int i = 0; i < 6; i++) bar.transform.Find("pip" + i + "/light");
        // The first value a fresh bar takes is not animated, so pip 4's light keeps full scale
        // even at energy 2.
        bar.energy = 2;
        Engine.Wait(0.5f);
        Assert.Equal(Vector3.one, bar.transform.GetChild(4).GetChild(0).localScale);
        bar.energy = EnergyControler.instance.currentEnergy;
        EnergyControler.instance.costOneEnergy(false);
        EnergyControler.instance.costOneEnergy(false);
        // Lowering energy by two leaves four pips in the lit colour and shrinks to zero the light
        // of pip 4, the one just lost.
        bar.energy = EnergyControler.instance.currentEnergy;
        Engine.Wait(0.5f);
        Color lit = new Color(1, 0.3529412f, 0.3529412f, 1f);
        for (int i = 0; i < 6; i++)
            Assert.Equal(i < 4, bar.transform.GetChild(i).GetComponent<Image>().color == lit);
        Assert.Equal(Vector3.zero, bar.transform.GetChild(4).GetChild(0).localScale);
        Image[] pips = Enumerable.Range(0, 6).Select(i => bar.transform.GetChild(i).GetComponent<Image>()).ToArray();
        Assert.Equal(pips[0].color, pips[3].color);
        Assert.NotEqual(pips[0].color, pips[4].color);
        // Dropping to 1 shrinks pip 3's light, while pip 0, still lit, keeps full scale.
        bar.energy = 1;
        Engine.Wait(0.5f);
        Assert.Equal(Vector3.zero, bar.transform.GetChild(3).GetChild(0).localScale);
        Assert.Equal(Vector3.one, bar.transform.GetChild(0).GetChild(0).localScale);
    }

    [Fact]
    public void GetPassRangeFollowsItsTargetShrinksAfterTheShotAndGoesWithIt()
    {
        GameSession game = new GameObject("GameSession").AddComponent<GameSession>();
        game.enabled = false; // without its level set-up
        GameObject target = new GameObject("mate");
        GetPassRange range = GetPassRange.create(target);
        // The range follows its target at 0.2 above it. Once the session's shooted flag is set, it
        // scales to zero. Destroying the target removes the range within two frames.
        target.transform.position = new Vector3(3, 0, 5);
        Engine.Wait(0.5f);
        Assert.Equal(new Vector3(3, 0.2f, 5), range.transform.position);
        Assert.Equal(Vector3.one, range.transform.localScale);
        game.shooted = true;
        Engine.Wait(0.5f);
        Assert.Equal(Vector3.zero, range.transform.localScale);
        Object.Destroy(target);
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        Assert.True(range == null);
    }

    [Fact]
    public void MatchResultRowsPopInOneByOneAndTheAdIsOfferedOncePerTwoWeeks()
    {
        LeagueStatusVO vo = start();
        session();
        // The career's team wins 1-0 and the player scores. The rows pop in one after another, so
        // a later row is still at zero scale after one frame and at full scale after 3 s.
        MatchResult r = new MatchResult { team1 = vo.myTeam, team2 = 2, team1Goals = 1, playerGoals = 1 };
        MyMatchResultView v = MyMatchResultView.create(r);
        Engine.Frame(0.1f);
        Transform row = v.transform.Find("Panel/content/match"); // a later row, still waiting its turn
        Assert.Equal(Vector3.zero, row.localScale);
        Engine.Wait(3f);
        Assert.Equal(Vector3.one, row.localScale);
        GameObject adBtn = v.transform.Find("Panel/total/coin/adBtn").gameObject;
        Assert.True(adBtn.activeSelf);
        int total = int.Parse(text(v, "Panel/total/coin/Text"));
        // Watching the ad adds 100 coins to the shown total, sets the session's showAwardAD and
        // hides the button.
        v.watchAD();
        Engine.Wait(2f);
        Assert.Equal(total + 100, int.Parse(text(v, "Panel/total/coin/Text")));
        Assert.True(LeagueSession.instance.showAwardAD);
        Assert.False(adBtn.activeSelf);

        // A second view made right after does not offer the ad again. GameTest resets
        // _watchAdRound to -2 before every test, so each test's first view can still offer it.
        MyMatchResultView next = MyMatchResultView.create(r);
        Engine.Wait(2f);
        Assert.False(next.transform.Find("Panel/total/coin/adBtn").gameObject.activeSelf);
    }

    [Fact]
    public void PackViewRowsTakeTheirLinesWithoutData()
    {
        start();
        PackView pack = PackView.create();
        Engine.Frame(0.1f);
        // The pack's rows sit directly in its content rather than in a list. The first has no
        // data, and the second still shows the localised coins line for 5000.
        ARender[] rows = pack.transform.Find("Panel/content").GetComponentsInChildren<ARender>();
        Assert.Null(rows[0].data);
        Assert.Equal(LM.getText("coinsadd_", 5000), rows[1].GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void LeagueSceneStartOpensTheHub()
    {
        start();
        // session(true) leaves the session enabled, so its Start opens the hub. Two frames bring
        // up the main and top views, with the coin count shown.
        session(true);
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        Assert.NotNull(LeagueMainView.instance);
        Assert.NotNull(TopMainView.instance);
        Assert.Equal(CoinUtil.coin.ToString(), text(TopMainView.instance, "Panel/coin/Text"));
    }

    [Fact]
    public void SlideHideDestroysTheViewOnlyWhenAsked()
    {
        // Both prefabs get a second to play their show effects, which leave the slide panel at the
        // origin.
        GameObject a = Object.Instantiate(Resources.Load<GameObject>("ui/league/A"));
        GameObject b = Object.Instantiate(Resources.Load<GameObject>("ui/league/B"));
        a.transform.Find("Panel").GetComponent<UISlideEffect>();
        b.transform.Find("Panel").GetComponent<UIZoomEffect>();
        Engine.Wait(1f);
        Assert.Equal(Vector3.zero, a.transform.Find("Panel").localPosition);
        // hide(false) slides the panel away but keeps the object, while the zoom effect's hide
        // destroys its view.
        a.GetComponentInChildren<UISlideEffect>().hide(false);
        b.GetComponentInChildren<UIZoomEffect>().hide();
        Engine.Wait(1f);
        Assert.False(a == null);
        Assert.NotEqual(Vector3.zero, a.transform.Find("Panel").localPosition);
        Assert.True(b == null);
    }

    [Fact]
    public void AlertRunsOnlyTheTappedAction()
    {
        string done = "";
        // The final true asks for a cancel button. Cancel runs only the cancel action and closes
        // the alert within a frame. An alert made from text alone has no cancel button.
        Alert a = Alert.create("sure?", () => done += "ok", () => done += "cancel", true);
        Assert.True(a.transform.Find("Panel/cancelBtn").gameObject.activeSelf);
        a.onCancel();
        Engine.Frame(0.1f);
        Assert.Equal("cancel", done);
        Assert.True(a == null);
        Assert.False(Alert.create("info").transform.Find("Panel/cancelBtn").gameObject.activeSelf);
    }
}
