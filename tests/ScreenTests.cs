/*
 * Tests the league screens by calling the same handlers their buttons call, then finding what
 * opened. Each step goes through hub(), which waits out the previous screen's close and reopens
 * the hub only if no screen has done so already. Between steps the tests wait long enough for
 * transitions to finish and check the singletons and live screens left behind. They also check the
 * edits those screens make to the current career: energy, coins, gems, items, skills, contracts
 * and the custom team.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// The screens the game opens, reached through its own buttons.
public class ScreenTests : GameTest
{
    // The hub, once the previous one has gone (a screen may have opened it again already: a second
    // copy would destroy itself and clear instance on the way).
    static LeagueMainView hub()
    {
        // The 1.2 s wait lets the previous screen finish closing before instance is checked.
        Engine.Wait(1.2f);
        if (LeagueMainView.instance == null) LeagueMainView.create();
        Engine.Frame(0.1f);
        return LeagueMainView.instance;
    }

    [Fact]
    public void EveryHubButtonReachesItsScreen()
    {
        LeagueStatusVO vo = start();
        session();
        hub().onMore();
        Engine.Wait(1.2f);
        Assert.NotNull(live<MoreView>());
        // Opening a screen from the hub closes the hub.
        Assert.Null(LeagueMainView.instance);
        hub().onSchedule();
        Engine.Wait(1.2f);
        Assert.NotNull(live<MailView>());
        hub().onScorer();
        Engine.Wait(1.2f);
        Assert.NotNull(ItemView.instance);
        // The shop is a singleton and is closed before the next step.
        ItemView.instance.close();
        hub().onLeaderBoard();
        Engine.Wait(1.2f);
        Assert.NotNull(live<LeagueAndCupInfoView>());
        // The standings screen hides the shared top bar.
        Assert.False(TopMainView.instance.gameObject.activeSelf);
        hub().onCoinKick();
        Engine.Wait(1.2f);
        Assert.NotNull(live<ActivityView>());
        hub().onTranster();
        Engine.Wait(1.2f);
        Assert.NotNull(ContractListView.instance);
        hub().onReplay();
        Engine.Wait(1.2f);
        Assert.NotNull(live<ReplayView>());
        hub().onTeamInfo(true);
        Assert.NotNull(live<TeamInfoView>());

        // An unread mail makes next match show the mail hint first, and reading from it opens the
        // mail screen.
        vo.mails.Add(new MailVO());
        hub().onNextMatch();
        live<MailHintView>().onReadMail();
        Engine.Wait(1.2f);
        Assert.NotNull(live<MailView>());
        // Once the mail is read, next match goes to the confirmation, and the session's encounter
        // is built for the player's team.
        vo.mails[0].readed = true;
        hub().onNextMatch();
        Engine.Wait(1.2f);
        Assert.NotNull(live<ConfirmNextMatchView>());
        Assert.Equal(vo.myTeam, LeagueSession.instance.evo.myTeam);

        vo.retired = true;
        // A retired player gets the retire screen at once, with no wait.
        hub().onNextMatch();
        Assert.NotNull(live<RetireView>());
        hub().onQuit();
        // Quitting asks first, and only OK returns to the start scene.
        live<Alert>().onOk();
        Engine.Wait(1.2f);
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ConfirmedMatchCostsEnergyAndStartsTheSimulation()
    {
        LeagueStatusVO vo = start();
        session().evo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myLeagueIndex);
        // Resetting energyTime to now means no energy recovers during the test, so the single
        // point is all there is.
        vo.energyTime = GMTTimer.instance.nowLocalSeconds;
        vo.energy = 1;
        ConfirmNextMatchView.create(0);
        Engine.Frame(0.1f);
        live<ConfirmNextMatchView>().onStart();
        Engine.Frame(0.1f);
        // Starting costs the one point and opens the simulation.
        Assert.Equal(0, EnergyControler.instance.currentEnergy);
        Assert.NotNull(live<MatchSimulateView>());

        // Out of energy, start opens the energy shop and no second match.
        ConfirmNextMatchView.create(0);
        Engine.Frame(0.1f);
        live<ConfirmNextMatchView>().onStart();
        Engine.Frame(0.1f);
        Assert.NotNull(live<AddEnergyView>());
        Assert.NotNull(live<ConfirmNextMatchView>());
        Assert.Single(Object.FindObjectsOfType<MatchSimulateView>());
    }

    [Fact]
    public void ContractListOpensTheOfferAndThePagerTurnsAndWraps()
    {
        // 910 is passed to start. The round is then set to 31, after the 30 league rounds, and
        // offers exist there.
        LeagueStatusVO vo = start(910); // in the lowest league, where a level 1 player gets offers
        session();
        vo.round = 31;
        ContractListView list = ContractListView.create();
        Engine.Frame(0.1f);
        ContractRenderWithOrder[] rows = list.GetComponentsInChildren<ContractRenderWithOrder>();
        int n = vo.pendingContracts.Count;
        // At least three offers are needed so that stepping back twice from the second wraps to
        // the last.
        Assert.True(n > 2);
        Assert.Equal(n, rows.Length);

        rows[0].onClickRender();
        Engine.Wait(0.3f);
        ContractMoreView more = ContractMoreView.instance;
        Assert.Same(rows[0].data, more.currentView.pvo);
        Assert.Equal(TeamsConfigProxy.instance.getTeamVOByID((rows[0].data as PendingContractVO).team).name, text(more.currentView, "Panel/teamTxt"));
        Assert.Equal("1/" + n, text(more, "Panel/Text"));
        // The detail pager opens at 1/n for the first row and hides the list's canvas.
        Assert.False(list.GetComponent<Canvas>().enabled);

        Engine.Wait(1f); // a turn within 0.8 s of the last (the clock's start counts) is ignored
        // Two turns close together count as one, so the pager reaches 2/n. Only one detail view
        // holds an offer at a time.
        more.onNext();
        more.onNext();
        Engine.Wait(1f);
        Assert.Same(rows[1].data, more.currentView.pvo);
        Assert.Equal("2/" + n, text(more, "Panel/Text"));
        Assert.Single(Object.FindObjectsOfType<ContractDetailView>().Where(p => p.pvo != null));
        more.onPrev();
        Engine.Wait(1f);
        // From the second offer, two steps back pass the first and wrap to the last.
        more.onPrev();
        Engine.Wait(1f);
        Assert.Same(rows[n - 1].data, more.currentView.pvo);

        // Accepting stores the offer as the next contract and destroys both screens. Unity's ==
        // treats destroyed objects as null. The hub is then reopened.
        more.currentView.onAccept();
        Engine.Wait(1f);
        Assert.Same(rows[n - 1].data, vo.nextContract);
        Assert.True(list == null);
        Assert.True(more == null);
        Assert.NotNull(LeagueMainView.instance);
    }

    [Fact]
    public void ExpectedTeamChosenAddsItsOfferAndCancelShowsTheListAgain()
    {
        LeagueStatusVO vo = start(910);
        session();
        vo.round = 31;
        ContractListView list = ContractListView.create();
        Engine.Frame(0.1f);
        int n = vo.pendingContracts.Count;
        list.onSet();
        Engine.Frame(0.1f);
        // Cancelling the team chooser re-enables the list and adds no preferred team.
        live<ChooseLeagueAndTeamView>().onCancel();
        Assert.True(list.GetComponent<Canvas>().enabled);
        Assert.Empty(vo.expectTeams);

        list.onSet();
        Engine.Frame(0.1f);
        // A team from league "4" is picked that has no offer yet, so choosing it must add exactly
        // one new offer.
        int team = StatisticsUtil.getSortedTeams("4").Select(p => p.id).First(t => vo.pendingContracts.All(p => p.team != t));
        live<ChooseLeagueAndTeamView>().onSelectTeamOrLeague("4");
        live<ChooseLeagueAndTeamView>().onSelectTeamOrLeague(team.ToString());
        Assert.Equal(new[] { team }, vo.expectTeams);
        Assert.Equal(n + 1, vo.pendingContracts.Count);

        // more than 16 offers, several from preferred teams: those come first, and the pager
        // shows the offer of the row tapped
        foreach (var (league, t) in new[] { "3", "2" }.SelectMany(l => StatisticsUtil.getSortedTeams(l).Select(p => (l, p.id))).Where(x => vo.pendingContracts.All(p => p.team != x.id)).Take(18 - vo.pendingContracts.Count).ToList())
        {
            list.onSet();
            Engine.Frame(0.1f);
            live<ChooseLeagueAndTeamView>().onSelectTeamOrLeague(league);
            live<ChooseLeagueAndTeamView>().onSelectTeamOrLeague(t.ToString());
        }
        Engine.Frame(0.1f);
        ContractRenderWithOrder[] rows = list.GetComponentsInChildren<ContractRenderWithOrder>();
        Assert.Equal(18, rows.Length);
        // Rows are sorted so that offers from preferred teams come first.
        Assert.All(rows.Take(vo.expectTeams.Count), r => Assert.Contains((r.data as PendingContractVO).team, vo.expectTeams));
        // Tapping the 18th row opens the pager at that offer, 18/18.
        rows[17].onClickRender();
        Engine.Wait(0.3f);
        Assert.Same(rows[17].data, ContractMoreView.instance.currentView.pvo);
        Assert.Equal("18/18", text(ContractMoreView.instance, "Panel/Text"));
    }

    [Fact]
    public void CustomTeamTakesTheKitChosenAndKeepsItWhenSaved()
    {
        LeagueStatusVO vo = start();
        session();
        CustomTeamView view = CustomTeamView.create();
        Engine.Frame(0.1f);
        // The name field starts with the name of team 1.
        Assert.Equal(TeamsConfigProxy.instance.getTeamVOByID(1).name, view.teamNameTxt.text);
        view.teamNameTxt.text = "Hunters"; // typed before the kit is chosen, and kept
        // The kit chooser hides the team view. Picking kit 7 saves it, shows the view again with
        // sprite "7", and keeps the typed name.
        view.onEditKit();
        Assert.False(view.GetComponent<Canvas>().enabled);
        live<ChooseKitView>().onSelectKit(7);
        Assert.Equal(7, vo.customTeamVO.kit);
        Assert.True(view.GetComponent<Canvas>().enabled);
        Assert.Equal("7", view.kitIcon.sprite.name);
        Assert.Equal("Hunters", view.teamNameTxt.text);

        // OK closes the view within 1.5 s, returns to MoreView, and saves both kit and name to
        // slot "0".
        view.onOk();
        Engine.Wait(1.5f);
        Assert.True(view == null);
        Assert.NotNull(live<MoreView>());
        CustomTeamVO saved = CookieForLeague.getLeagueData("0").customTeamVO;
        Assert.Equal(7, saved.kit);
        Assert.Equal("Hunters", saved.name);
    }

    [Fact]
    public void ShopRowsBuyByCoinsAndGemsThenEquip()
    {
        LeagueStatusVO vo = start();
        session();
        vo.coin = 5000;
        vo.gems = 100;
        ItemView shop = ItemView.create(ItemView.SHOES_TAB);
        Engine.Frame(0.1f);
        ItemRender[] rows = shop.GetComponentsInChildren<ItemRender>();
        ItemRender byCoins = rows.First(p => (p.data as ItemVO).id == 1), byGems = rows.First(p => (p.data as ItemVO).id == 4);
        Assert.Equal("600", text(byCoins.buyBtn, "coins/price/Text"));

        // Shoe 1 costs 600 coins, so 5000 drops to 4400. Buying it also equips it and hides its
        // buy button.
        byCoins.onClickBuy();
        saved();
        Assert.Equal(4400, vo.coin);
        Assert.Contains(vo.usingItems, p => p.itemID == 1);
        Assert.False(byCoins.buyBtn.gameObject.activeSelf);
        // Shoe 4 is bought from its detail view for 20 of the 100 gems, leaving 80. It is both
        // owned and equipped.
        byGems.onClickRender();
        live<ShoesDetailView>().onBuy();
        saved();
        Assert.Equal(80, vo.gems);
        Assert.Contains(vo.boughtItems, p => p.itemID == 4);
        Assert.Contains(vo.usingItems, p => p.itemID == 4);

        // Toggling unequips it and relabels the button "Equip". A second toggle equips it again.
        byGems.onToggleUsing();
        Assert.DoesNotContain(vo.usingItems, p => p.itemID == 4);
        Assert.Equal("Equip", byGems.toggleBtn.GetComponentInChildren<Text>().text);
        byGems.onToggleUsing();
        Assert.Contains(vo.usingItems, p => p.itemID == 4);

        shop.showTab(ItemView.OTHERS_TAB);
        Engine.Frame(0.1f);
        OtherItemRender[] others = shop.GetComponentsInChildren<OtherItemRender>();
        // Celebration 204 costs 1000, taking 4400 to 3400, and becomes the active one.
        others.First(p => (p.data as OtherItemVO).id == 204).onClickBuy();
        saved();
        Assert.Equal(3400, vo.coin);
        Assert.Equal(204, vo.celeAni);
        // Buying 205 charges its listed price and switches to it. Toggling the owned 204 switches
        // back.
        others.First(p => (p.data as OtherItemVO).id == 205).onClickBuy();
        saved();
        Assert.Equal(3400 - OtherItemConProxy.instance.itemList.Find(p => p.id == 205).coins, vo.coin);
        Assert.Equal(205, vo.celeAni);
        others.First(p => (p.data as OtherItemVO).id == 204).onToggleUsing();
        Assert.Equal(204, vo.celeAni);
    }

    [Fact]
    public void SkillViewHidesForTheShopAndShowsTheShoesBoost()
    {
        LeagueStatusVO vo = start();
        session();
        vo.skill.power = 40;
        SkillView skill = SkillView.create(true);
        Engine.Wait(2f);
        Transform power = skill.transform.Find("Panel/ItemBuffUI").GetChild(0);
        // With power 40, the first skill slider reads 0.4, and no item boost icon shows yet.
        Assert.Equal(0.4f, power.Find("Slider").GetComponentInChildren<Slider>().value, 3);
        Assert.False(power.Find("add/icon").gameObject.activeSelf);

        // Adding an item hides the skill view and opens the shop with a flag to return to it.
        skill.addItem(0);
        Engine.Frame(0.1f);
        Assert.False(skill.GetComponent<Canvas>().enabled);
        Assert.True(ItemView.instance.isBackToSkillView);
        vo.coin = 1000;
        ItemView.instance.GetComponentsInChildren<ItemRender>().First(p => (p.data as ItemVO).id == 1).onClickBuy();
        saved();
        // After shoe 1 is bought and the shop closes, the skill view returns instead of the hub,
        // showing the boost icon and a full second slider.
        ItemView.instance.close();
        Engine.Wait(2f);
        Assert.True(skill.GetComponent<Canvas>().enabled);
        Assert.Null(LeagueMainView.instance);
        Assert.True(power.Find("add/icon").gameObject.activeSelf);
        Assert.Equal(1f, power.Find("Slider2").GetComponentInChildren<Slider>().value, 3);
    }

    [Fact]
    public void AssignSkillSpendsOnePointAtATimeUntilNoneIsLeft()
    {
        LeagueStatusVO vo = start();
        session();
        AssignSkillView view = AssignSkillView.create();
        Engine.Frame(0.1f);
        int points = StatisticsUtil.enableSkills;
        Assert.True(points > 0);
        // Each addSkill spends one point: index 2 raises drop, and the points text drops by one.
        view.addSkill(2);
        Assert.Equal(1, vo.skill.drop);
        Assert.Equal((points - 1).ToString(), text(view, "Panel/pointsTxt"));
        // Taps beyond the remaining points are ignored, so dribble ends at points − 1 and no
        // points are left.
        for (int i = 0; i < points + 2; i++) view.addSkill(4);
        Assert.Equal(points - 1, vo.skill.dribble);
        Assert.Equal(0, StatisticsUtil.enableSkills);

        // With the flag set, closing goes to the event view, which needs the event list loaded.
        view.backToEventView = true;
        EventConfProxy.instance.initData(Resources.Load<TextAsset>("conf/events/events").text); // loaded at launch
        view.close();
        Engine.Frame(0.1f);
        Assert.NotNull(live<EventView>());
    }

    [Fact]
    public void EnergyAndReplayShopsWithTooFewCoinsLeadToTheCoinShop()
    {
        LeagueStatusVO vo = start();
        session();
        vo.coin = 10;
        vo.energyTime = GMTTimer.instance.nowLocalSeconds;
        vo.energy = 2;
        AddEnergyView energy = AddEnergyView.create();
        Engine.Frame(0.1f);
        // With only 10 coins, buying energy fails and leaves 2. The alert's OK closes the energy
        // view and opens the shop.
        energy.onAdd1();
        Assert.Equal(2, EnergyControler.instance.currentEnergy);
        live<Alert>().onOk();
        Engine.Frame(0.1f);
        Assert.True(energy == null);
        Assert.NotNull(ItemView.instance);
        ItemView.instance.close();
        Engine.Frame(0.1f);
        // Closing that shop does not bring back the hub.
        Assert.Null(LeagueMainView.instance);

        // The top bar is created and hidden before the replay-slot shop opens.
        TopMainView.create();
        TopMainView.instance.hide();
        AddReplaySlotsView replays = AddReplaySlotsView.create();
        Engine.Frame(0.1f);
        // Buying 5 replay slots also fails on 10 coins: the limit stays 20 and no coins are taken.
        // The alert leads to the shop and shows the top bar again.
        replays.add5();
        live<Alert>().onOk();
        Engine.Frame(0.1f);
        Assert.True(replays == null);
        Assert.NotNull(ItemView.instance);
        Assert.True(TopMainView.instance.gameObject.activeSelf);
        Assert.Equal(20, vo.maxReplays);
        Assert.Equal(10, vo.coin);
    }
}
