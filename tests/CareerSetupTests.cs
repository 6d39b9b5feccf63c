/*
 * Drives the new-career and load flows screen by screen, calling the handlers the buttons call and
 * advancing frames between screens, then checks the stored league data, the hub and the active
 * scene. The first test clears the current league data and opens a session so the slot chooser
 * appears instead of the hub, then sets up slot 1 through the nation and first-club screens. The
 * second test uses the career in slot "0" to show that an occupied slot needs an alert's
 * confirmation and that the load list ignores an empty slot.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// A new career from the league scene with no career: the slot, the nation and name, the
/// first club, then the hub; the slots to load.
public class CareerSetupTests : GameTest
{
    /// <summary>
    /// Finds the first active row of type T whose child Text contains the shown string, so inactive
    /// rows are never matched; First throws when nothing matches, which fails the test at the
    /// lookup.
    /// </summary>
    static T row<T>(string shown) where T : ARender
    {
        return Object.FindObjectsOfType<T>().First(r => r.gameObject.activeInHierarchy && r.GetComponentInChildren<Text>().text.Contains(shown));
    }

    [Fact]
    public void LeagueSceneWithNoCareerSetsOneUpAndOpensItsHub()
    {
        // Slot 0's team is kept so the last assert can show that setting up slot 1 left slot 0
        // unchanged.
        int old = start().myTeam; // slot 0
        CookieForLeague.clearCurrentLeagueData(); // as PauseView.go
        session(true);
        Engine.Frame(0.1f);
        // With no current league data, the session must not build the hub, so the slot chooser is
        // the live screen.
        Assert.Null(LeagueMainView.instance);
        live<ChooseDataSlotView>().onSelectSlot(1);
        Engine.Frame(0.1f);
        ChooseNationView nation = live<ChooseNationView>();
        nation.onEditName("Kai");
        // The nation is picked by the name its row shows, and onOk then leads on to the
        // first-contract screen.
        row<NationRender>("Calder").onClickRender();
        nation.onOk();
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        // Clicking Marford and then Beldon moves the selection: only the last clicked row loses
        // its white colour.
        row<ContractRender>("Marford").onClickRender();
        row<ContractRender>("Beldon").onClickRender();
        Assert.Equal(Color.white, row<ContractRender>("Marford").GetComponent<Image>().color);
        Assert.NotEqual(Color.white, row<ContractRender>("Beldon").GetComponent<Image>().color);
        live<ChooseFirstContractView>().onOk();
        Engine.Frame(0.1f);

        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        Assert.Equal("1", CookieForLeague.lastUsedLeagueName);
        Assert.Equal(902, vo.myTeam);
        Assert.Equal(10006, vo.myNationalTeam);
        Assert.Equal("Kai", vo.myPlayerName);
        // The expected salary comes from a fresh ContractGenerator given the same team and string,
        // so this holds only while generate returns the same salary for the same inputs.
        Assert.Equal(new ContractGenerator().generate(902, "4").salary, vo.myContract.salary);
        Assert.Equal(10006, CupSimulator.getMyTeamByCup(CupSimulator.myCupStatus(1))); // the World Cup
        Assert.Contains(CookieForLeague.getLeagueData("1").cupStatus, c => c.cupID == 1);
        Assert.Equal("Beldon Borea Second 2018", text(LeagueMainView.instance, "Panel/top/Panel/team/teamTxt"));
        // Slot 0 still holds its old team, so the new career was written only to slot "1".
        Assert.Equal(old, CookieForLeague.getLeagueData("0").myTeam);
    }

    [Fact]
    public void ASlotInUseIsTakenOnlyOnceConfirmedAndAnEmptyOneLoadsNothing()
    {
        int old = start().myTeam; // slot 0
        // create(false) opens the chooser for a new career; create(true) below opens it for
        // loading.
        ChooseDataSlotView.create(false);
        Engine.Frame(0.1f);
        live<ChooseDataSlotView>().onSelectSlot(0);
        // Cancelling the alert for the occupied slot 0 keeps the chooser up, and no nation screen
        // opens.
        live<Alert>().onCancel();
        Engine.Frame(0.1f);
        Assert.Null(live<ChooseNationView>());
        live<ChooseDataSlotView>().onSelectSlot(0);
        live<Alert>().onOk();
        Engine.Frame(0.1f);
        // Backing out of the nation screen returns to the slot chooser.
        live<ChooseNationView>().onBack();
        Engine.Frame(0.1f);
        Assert.NotNull(live<ChooseDataSlotView>());

        ChooseDataSlotView load = ChooseDataSlotView.create(true);
        Engine.Frame(0.1f);
        // Labels count from 1: slot0 shows slot_ 1 with the player name and round and season, and
        // slot2 shows emptySlot 3.
        Assert.Equal(LM.getText("slot_", 1) + "Hunter  " + LM.getText("roundAndSeasonInfo", 1, 1), text(load, "Panel/slot0/Text"));
        Assert.Equal(LM.getText("emptySlot", 3), text(load, "Panel/slot2/Text"));
        // Picking empty slot 2 for loading changes neither the scene nor the last used league name
        // "0".
        load.onSelectSlot(2);
        Engine.Frame(0.1f);
        Assert.NotEqual("LeagueScene", SceneManager.GetActiveScene().name);
        Assert.Equal("0", CookieForLeague.lastUsedLeagueName);
        load.onSelectSlot(0);
        Engine.Frame(0.1f);
        Assert.Equal("LeagueScene", SceneManager.GetActiveScene().name);
        Assert.Equal(old, CookieForLeague.currentLeagueData.myTeam);
    }
}
