/*
 * Tests the saved career: currency, energy, items, levels, history, events, delayed calls and
 * texts. Most tests start from newCareer, which stores an empty record in slot 0, makes it current
 * and returns that live object. The test then edits its fields directly and reads the results back
 * through the static utilities and controllers, which all use the current record. The save test
 * serialises the record, writes it, reloads it as a fresh run would, and compares the JSON.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class SaveDataTests : GameTest
{
    /// <summary>
    /// The returned object is the current record itself, so later field edits are seen by every
    /// utility that reads the current league.
    /// </summary>
    static LeagueStatusVO newCareer()
    {
        CookieForLeague.saveLeague(0, new LeagueStatusVO());
        CookieForLeague.setCurrentLeauge(0);
        return CookieForLeague.currentLeagueData;
    }

    static double now => GMTTimer.instance.nowLocalSeconds;

    [Fact]
    public void GemButtonAddsGemsAndSpendingStopsAtZero()
    {
        newCareer();
        new GameObject("debug").AddComponent<DebugLeague>().onAddGem();
        Assert.Equal(100, GemsUtil.gems);
        // Spending 150 of 100 gems leaves the balance at 0 but counts all 150 as used, and the
        // stored slot "0" shows the same.
        GemsUtil.changeGems(-150, true);
        LeagueStatusVO saved = CookieForLeague.getLeagueData("0");
        Assert.Equal((0, 100, 150), (saved.gems, saved.gotGems, saved.usedGems));
    }

    [Fact]
    public void CoinButtonAddsCoinsAndCountsSpending()
    {
        LeagueStatusVO vo = newCareer();
        new GameObject("debug").AddComponent<DebugLeague>().debugAddCoin();
        // The debug coin button gives 100, and 30 spent leaves 70, with got and used counted
        // separately.
        CoinUtil.changeCoin(-30);
        Assert.Equal((70, 100, 30), (CoinUtil.coin, vo.gotCoins, vo.usedCoins));
    }

    [Fact]
    public void EnergyTimePanelShowsTimeLeftOfUnlimitedEnergy()
    {
        LeagueStatusVO vo = newCareer();
        vo.haveNoLimitEnergyItem = true;
        // Unlimited energy started an hour ago leaves 23 hours. The 1.1 s wait can tick one second
        // off, so both readings are accepted.
        vo.noLimitEnergyStartTime = now - 3600;
        EnergyTimePanel panel = make<EnergyTimePanel>("ui/league/EnergyTimePanel");
        Engine.Wait(1.1f);
        Assert.Contains(text(panel, "Text"), new[] { "23:00:00", "22:59:59" });
    }

    [Fact]
    public void SkillRatiosComeFromSavedSkills()
    {
        LeagueStatusVO vo = newCareer();
        vo.skill.power = 60;
        vo.skill.dribble = 100;
        // The utility type is found by name through reflection, and its static ratios are read
        // from the current skills: power 60 gives 0.87 + 0.40 × 0.13 = 0.922.
        System.Type util = typeof(GemsUtil).Assembly.GetType("SKillDataUtil");
        Assert.Equal(0.87f + 0.40f * 0.13f, (float)util.GetProperty("powerRatio").GetValue(null), 4);
        Assert.Equal(0.67f, (float)util.GetProperty("dribbleRatio").GetValue(null), 4);
    }

    [Fact]
    public void HistoryParserReadsASavedSeason()
    {
        HistroyVO h = new HistroyVO();
        // The rounds are a 2–0 win, a 0–1 loss and a 4–1 win. That gives 3 player goals, one
        // star-man award and 3 of 4 passes completed, or 0.75.
        h.roundRecords.Add(new RoundRecords { myTeamGoals = 2, playerGoals = 1, passSucess = 3, passFail = 1, points = 3 });
        h.roundRecords.Add(new RoundRecords { opponentGoals = 1 });
        h.roundRecords.Add(new RoundRecords { myTeamGoals = 4, opponentGoals = 1, playerGoals = 2, points = 3, isStarMan = true });
        CookieForHistory.addHistory(0, h);
        HistroyVO saved = CookieForHistory.getHistory(0)[0];
        HistoryParser p = new HistoryParser(saved);
        // The loss splits the two wins, so the winning run is 1. The 3-goal margin is the biggest
        // win and the only loss is the biggest defeat.
        Assert.Equal((3, 1, 1, 0.75f), (p.playerGoals, p.starManNum, p.consecutiveWin, p.passSucessRatio));
        Assert.Same(saved.roundRecords[2], p.biggestWin);
        Assert.Same(saved.roundRecords[1], p.biggestLose);
    }

    [Fact]
    public void EventUtilCountsOpenUnplayedEventsFromLevel10()
    {
        LeagueStatusVO vo = newCareer();
        // The experience is set exactly at the level-10 threshold from the level table.
        vo.exp = ExpUtil.getExp(10);
        EventConfProxy.instance.initData("<Events>"
            + "<event><id>a</id><name>A</name><endDate>2099.1.1</endDate><team1>1</team1><team2>2</team2><award>100</award></event>"
            + "<event><id>b</id><name>B</name><endDate>2099.1.1</endDate><team1>2</team1><team2>1</team2><award>100</award></event>"
            + "<event><id>c</id><name>C</name><endDate>2017.1.1</endDate><team1>1</team1><team2>2</team2><award>100</award></event>"
            + "</Events>");
        // Event c ended in 2017 and b is already finished, so only a counts. With one point of
        // experience less, the player drops below level 10 and no event is offered.
        vo.finishedEvents.Add(new EventMatchResultVO { id = "b" });
        Assert.Equal(1, EventUtil.eventNum);
        vo.exp--;
        Assert.False(EventUtil.haveEvent);
    }

    [Fact]
    public void CareerSavedOnAThreadIsTheSameAfterARestart()
    {
        LeagueStatusVO vo = newCareer();
        vo.myPlayerName = "Hunter";
        vo.myTeam = 7;
        // Nested league, schedule, cup, contract, scorer and item data are filled so the round
        // trip covers every collection kind.
        vo.teamsStatus["L1"] = new List<TeamStatusVO> { new TeamStatusVO { id = 7, leagueIndex = "L1", points = 3 } };
        vo.teamsStatus["L1"][0].simpleRoundRecords.Add(new SimpleRoundRecords { round = 1, myTeamGoals = 2 });
        vo.schedules["L1"] = new List<ScheduleVO> { new ScheduleVO { round = 1, team1 = 7, team2 = 8, isDone = true } };
        vo.cupStatus.Add(new CupStatusVO { cupID = 5 });
        vo.cupStatus[0].knokoutTeams16.Add(new KnokoutTeam { group = 1, team = 7 });
        vo.myContract = new ContractVO { goalRatio = 0.35f, teamOrder = -1 };
        vo.scorers.Add(new ScorerX { team = 7, name = "Hunter", goals = 2 });
        vo.addItem(101);
        vo.addUsingItem(101);
        string before = JsonSerializer.Serialize(vo, CookieForLeague.json);

        CookieForLeague.saveCurrentLeague();
        saved();
        // Assigning the path to itself makes PlayerPrefs read the file again, and clearing the
        // current data forces a reload from storage.
        PlayerPrefs.filePath = PlayerPrefs.filePath; // a new run reads the file again
        CookieForLeague.clearCurrentLeagueData();
        CookieForLeague.setCurrentLeauge(CookieForLeague.lastUsedLeagueName);

        LeagueStatusVO back = CookieForLeague.currentLeagueData;
        Assert.Equal(before, JsonSerializer.Serialize(back, CookieForLeague.json));
        Assert.Equal(2, back.myTeamStatus.simpleRoundRecords[0].myTeamGoals);
        // After loading, the equipped entry is the same object as the bought one, not a copy.
        Assert.Same(back.boughtItems[0], back.usingItems[0]);
    }

    [Fact]
    public void EnergyRecoversEvery30MinutesUpTo6()
    {
        LeagueStatusVO vo = newCareer();
        vo.energy = 4;
        // From 4, 2000 s brings one point at 1800 s. The last point to reach the cap of 6 then
        // needs 1800 − 200 = 1600 s more.
        vo.energyTime = now - 2000;
        Assert.Equal(5, EnergyControler.instance.currentEnergy);
        Assert.InRange(EnergyControler.instance.getTotalLeftTime(), 1598, 1600);
        // Fast recovery gives a point every 900 s, so 2000 s adds two and tops out at 6 with
        // nothing left to wait for. Spending one starts a new 900 s wait.
        vo.energyRecoverFast = true;
        vo.energyTime = now - 2000;
        Assert.Equal(6, EnergyControler.instance.currentEnergy);
        Assert.Equal(0, EnergyControler.instance.getTotalLeftTime());
        EnergyControler.instance.costOneEnergy(false);
        Assert.InRange(EnergyControler.instance.getTotalLeftTime(), 899, 900);
    }

    [Fact]
    public void BoughtItemsExpireByRoundsOrTime()
    {
        LeagueStatusVO vo = newCareer();
        vo.addItem(101);
        vo.addItem(106);
        BoughtItemVO rounds = vo.boughtItems[0], timed = vo.boughtItems[1];
        // Item 101 lasts 5 rounds and expires when none are left. Item 106 is timed and expires
        // once its start is moved back one day, 86400 s.
        Assert.Equal((true, 5, false), (rounds.useRoundsExpire, rounds.leftRounds, rounds.expired));
        rounds.leftRounds = 0;
        Assert.True(rounds.expired);
        Assert.True(timed.useTimeExpire && !timed.expired);
        timed.startTime -= 86400;
        Assert.True(timed.expired);
        vo.addItem(204); // an other item (celebration) never expires
        Assert.Equal((204, false), (vo.boughtItems[2].item.id, vo.boughtItems[2].expired));
    }

    [Fact]
    public void UnlimitedEnergyLasts24Hours()
    {
        LeagueStatusVO vo = newCareer();
        vo.haveNoLimitEnergyItem = true;
        // 86400 s is the limit: 86000 s in, the item is still active, and 86401 s in it has
        // lapsed.
        vo.noLimitEnergyStartTime = now - 86000;
        Assert.True(vo.haveNoLimitEnergyItem);
        vo.noLimitEnergyStartTime = now - 86401;
        Assert.False(vo.haveNoLimitEnergyItem);
    }

    [Fact]
    public void LevelRisesWhenExpReachesTheTable()
    {
        LeagueStatusVO vo = newCareer();
        Assert.Equal(1, ExpUtil.currentLevel);
        // One point below the level-10 threshold is level 9, and adding that point lifts the level
        // to 10.
        vo.exp = ExpUtil.getExp(10) - 1;
        Assert.Equal(9, ExpUtil.currentLevel);
        ExpUtil.addExp(1);
        Assert.Equal(10, ExpUtil.currentLevel);
    }

    [Fact]
    public void DelayCallOutlivesItsCallerAndIgnoresTimeScale()
    {
        GameObject caller = new GameObject("caller");
        bool called = false;
        DelayCall.call(p => called = (string)p == "x", 1f, "x");
        Object.Destroy(caller);
        // With time scale 0, the call still fires between 0.9 s and 1.1 s, so it runs on unscaled
        // time.
        Time.timeScale = 0;
        Engine.Wait(0.9f);
        Assert.False(called);
        Engine.Wait(0.2f);
        Assert.True(called);
    }

    [Fact]
    public void LMFormatsArgsAndGivesBackUnknownKeys()
    {
        // Arguments are formatted into the text for the key, and an unknown key comes back
        // unchanged.
        Assert.Equal("Round 3", LM.getText("round_", 3));
        Assert.Equal("noSuchKey", LM.getText("noSuchKey"));
    }
}
