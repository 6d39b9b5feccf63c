/*
 * Checks the config proxies against their bundled data files and the rules built on them: item and
 * gem product lookups, event parsing, which teams may offer a contract, the match AI tuning
 * against a strong and a weak opponent, cup entry rules, the 2018 cup draw and the custom team
 * screen. Tests that read the current league data start a career with start() first. The event
 * test builds its own EventConfProxy from the events TextAsset rather than using the shared
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// Config proxies and their data files, through their callers.
public class ConfigTests : GameTest
{
    [Fact]
    public void ItemConfProxy_finds_shoes_and_boosts_and_lists_every_product()
    {
        // The as casts give null when the item is another kind, so a wrong type shows up as a
        // NullReferenceException in the next assert.
        var shoes = ItemConfProxy.instance.getItemVOByID(18) as ShoesVO;
        Assert.True(shoes.superPower && shoes.power);
        Assert.Equal((int)ItemType.SHOES, shoes.type);
        var boost = ItemConfProxy.instance.getItemVOByID(105) as BoostVO;
        Assert.Equal(TYPE.BOOST, boost.type);
        Assert.Equal(3, boost.freeEnergyRound);
        // A product ID maps back to its item; legend_pack has type 3.
        Assert.Equal(3, ItemConfProxy.instance.getItemByProductID("legend_pack").type);

        // List equality is ordered, so allProducts must keep the order of the data file.
        Assert.Equal(new List<string> { "shoes_gold", "shoes_legend", "legend_pack", "gems_30", "gems_100", "gems_300", "no_ads", "energy_unlimited" },
            ItemConfProxy.instance.allProducts);
    }

    [Fact]
    public void GemsItemProxy_reads_the_gem_products()
    {
        Assert.Equal(100, GemsItemProxy.instance.getVOByProductID("gems_100").num);
        Assert.Equal(new List<string> { "gems_30", "gems_100", "gems_300" }, GemsItemProxy.instance.productIDS);
        // An ID from the item products that is not a gem product gives null rather than throwing.
        Assert.Null(GemsItemProxy.instance.getVOByProductID("no_ads"));
    }

    [Fact]
    public void EventConfProxy_reads_the_events_file_and_caps_rewards()
    {
        // A new proxy fed the file directly keeps this test independent of whatever the shared
        // instance has loaded.
        var proxy = new EventConfProxy();
        proxy.initData(Resources.Load<TextAsset>("conf/events/events").text);

        // All three entries are read, whether or not they are open now; the hub's activity screen
        // counts only two as open.
        Assert.Equal(3, proxy.getEventList().Count);
        EventVO derby = proxy.getEventVO("derby1");
        Assert.True(derby.haveET);
        Assert.Equal(35, derby.suggestLv);
        EventVO friendly = proxy.getEventVO("friendly1");
        Assert.Equal(3000, friendly.awardCoins);
        Assert.Equal(500, friendly.exp);
    }

    [Fact]
    public void ContractUtil_lists_the_teams_that_may_offer_a_contract()
    {
        LeagueStatusVO vo = start(40, 10003);
        // Exp is set to exactly level 6, the limit every offering team's needPlayerLevel must stay
        // within.
        vo.exp = ExpUtil.getExp(6);
        // Difficulty of the player's own league, the lower of the two difficulties the offers may
        // come from.
        int mine = LeagueConfProxy.instance.getLeagueVOByIndex(vo.myLeagueIndex).difficulty;

        List<TeamVO> teams = ContractUtil.getEnableTeams();

        var difficulties = new HashSet<int>();
        // Each offer must be from a team other than the player's own team 40 and within level 6,
        // and its league's difficulty is collected.
        teams.ForEach(p =>
        {
            Assert.NotEqual(40, p.id);
            Assert.True(p.needPlayerLevel <= 6);
            difficulties.Add(LeagueConfProxy.instance.getLeagueVOByIndex(WorldSimulator.getTeamLeagueIndex(p.id)).difficulty);
        });
        // Set equality needs both difficulties to occur: offers come from leagues of the player's
        // difficulty and of one more, and from no other.
        Assert.Equal(new HashSet<int> { mine, mine + 1 }, difficulties);
    }

    /// <summary>
    /// Builds a simulator facing enemy, a disabled GameSession and a Player prefab, runs one frame,
    /// then destroys the simulator and returns the AI's react time, top speed, slide-tackle ratio
    /// and dribble ratio.
    /// </summary>
    static float[] abilitiesAgainst(int enemy)
    {
        var sim = new GameObject("sim").AddComponent<MatchSimulator>();
        sim.enemeyTeam = enemy;
        new GameObject("GameSession").AddComponent<GameSession>().enabled = false; // no level set-up
        var ai = make<EnemeyPlayerAI>("prefabs/Player");
        var dribbler = ai.GetComponent<DribblingAI>();
        Engine.Frame(0.03f);
        Object.DestroyImmediate(sim.gameObject);
        // These values are read after the frame and the simulator's removal, so they are what the
        // AI set up against that enemy.
        return new[] { ai.reactTime, ai.maxSpd, ai.slideTackeRatio, dribbler.dSliderGoodRatio };
    }

    [Fact]
    public void Match_AI_difficulty_follows_the_opponents_ability()
    {
        start(40, 10003);
        CookieForLeague.currentLeagueData.round = 10;
        // Mode and round are set before either AI is built, so both calls differ only in the enemy
        // team.
        GameSession.mode = GameMode.LEAGUE;

        float[] strong = abilitiesAgainst(1);
        float[] weak = abilitiesAgainst(916);

        // Against team 1 the AI reacts faster, runs faster and slide-tackles more, but has a lower
        // dribble ratio than against team 916.
        Assert.True(strong[0] < weak[0]);
        Assert.True(strong[1] > weak[1]);
        Assert.True(strong[2] > weak[2]);
        Assert.True(strong[3] < weak[3]);
        // The third argument is a precision of 3 decimal places, so 0.088 against team 1 is
        // matched to three places.
        Assert.Equal(0.088f, strong[3], 3);
    }

    [Fact]
    public void Cup_entry_rules_take_the_table_slices()
    {
        CupVO cup = CupConfProxy.instance.getCupVO(7);
        // canJoin takes a league name and a number: for cup 7, league "2" accepts 5 and 13 but not
        // 4, and league "4" accepts 12 but not 13.
        Assert.True(cup.canJoin("2", 5) && cup.canJoin("2", 13) && cup.canJoin("4", 12));
        Assert.False(cup.canJoin("4", 13) || cup.canJoin("2", 4) || cup.canJoin("1", 10));
    }

    [Fact]
    public void Every_cup_of_2018_draws_its_full_field()
    {
        start(22, 10000);
        CupSimulator.initCup();

        List<CupStatusVO> cups = CookieForLeague.currentLeagueData.cupStatus;
        // In 2018 four cups are held, kept in ID order 1, 5, 6, 7, and each draws exactly its
        // maxTeams.
        Assert.Equal(new List<int> { 1, 5, 6, 7 }, cups.ConvertAll(p => p.cupID));
        cups.ForEach(p => Assert.Equal(p.info.maxTeams, p.teamsStatus.Count));
        // cups[3] is cup 7, and the player's club, 22, is in its field.
        Assert.Contains(cups[3].teamsStatus, p => p.id == 22);
        // Cup 1's 32-team list has eight groups, 0 to 7, of four teams each.
        for (int g = 0; g < 8; g++)
        {
            Assert.Equal(4, cups[0].knokoutTeams32.FindAll(p => p.group == g).Count);
        }
    }

    [Fact]
    public void CustomTeamView_shows_the_custom_names()
    {
        start(40, 10003);
        CustomTeamVO custom = CookieForLeague.currentLeagueData.customTeamVO;
        // The custom names are set on the current league data before the view is created, so the
        // view reads them on creation.
        custom.teamID = 40;
        custom.name = "Hunter FC";
        custom.attackPlayers = new List<string> { "Ace", "Bo" };
        custom.middlePlayers = new List<string> { "Cy", "Di" };

        CustomTeamView view = CustomTeamView.create();
        Engine.Frame(0.03f);

        Assert.Equal("Hunter FC", view.teamNameTxt.text);
        // f1 shows the first attacker and m2 the second midfielder.
        Assert.Equal("Ace", view.f1.text);
        Assert.Equal("Di", view.m2.text);
        // Team 39's config name does not take the custom name.
        Assert.NotEqual("Hunter FC", TeamsConfigProxy.instance.getTeamVOByID(39).name);
    }
}
