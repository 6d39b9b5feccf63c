/*
 * Popup that sells extra replay slots for the current league save: 5, 10 or 20 slots for coins, or
 * 100 slots for gems. Each buy checks the 250-slot cap first, then the balance. It then raises
 * maxReplays, charges the player, fires the session's currency and replay-slot events if they have
 * listeners, and redraws the labels. When the balance is short, an alert offers the shop, brings
 * back the top bar and destroys this popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AddReplaySlotsView : MonoBehaviour {

    /// <summary>
    /// Bigger packs cost less per slot: 5000/5 is 1000 coins a slot, while 18000/20 is 900.
    /// </summary>
    private int coins_5 = 5000;
    private int coins_10 = 9500;
    private int coins_20 = 18000;
    private int gems_100 = 90;

    /// <summary>
    /// Upper bound on maxReplays. A pack that would go past it is refused entirely rather than
    /// partly applied.
    /// </summary>
    private int MAX_VALUE = 250;

    public static AddReplaySlotsView create()
    {
        GameObject asset = Resources.Load<GameObject>("ui/league/AddReplaySlotsView");
        GameObject go = GameObject.Instantiate(asset);
        AddReplaySlotsView view = go.GetComponent<AddReplaySlotsView>();
        return view;
    }
    
	// Use this for initialization
	void Start () {
        refreshView();
	}
    private void refreshView()
    {
        // The header shows the saved replays for this save slot against the purchased maximum, for
        // example replays(3/20).
        List<ReplaySimpleData> list =  CookieForReplay.getReplayList( CookieForLeague.currentLeagueData.saveSlotID);
        int count = list.Count;
        transform.Find("Panel/top").GetComponentInChildren<Text>().text = LM.getText("replays") + "(" + count + "/" + CookieForLeague.currentLeagueData.maxReplays +")";
        transform.Find("Panel/r0/Text").GetComponent<Text>().text = LM.getText("replaySlot_",(5));
        transform.Find("Panel/r1/Text").GetComponent<Text>().text = LM.getText("replaySlot_", (10));
        transform.Find("Panel/r2/Text").GetComponent<Text>().text = LM.getText("replaySlot_", (20));
        transform.Find("Panel/r3/Text").GetComponent<Text>().text = LM.getText("replaySlot_", (100));

        transform.Find("Panel/r0/Button/Image/Text").GetComponent<Text>().text = (coins_5).ToString();
        transform.Find("Panel/r1/Button/Image/Text").GetComponent<Text>().text = (coins_10).ToString();
        transform.Find("Panel/r2/Button/Image/Text").GetComponent<Text>().text = (coins_20).ToString();
        transform.Find("Panel/r3/Button/Image/Text").GetComponent<Text>().text = (gems_100).ToString();
    }

    public void add5()
    {
        // The cap check runs before the balance check, so a player at the cap sees the cap alert
        // even when short of coins.
        if(!checkReachMax(5))
        {
            return;
        }

        if(CoinUtil.coin < coins_5)
        {
            Alert.create(LM.getText("noCoinAlert"),()=>
            {
                new ShowBuyCoinViewCommand().excute(true);
                showTopView();
                Destroy(gameObject);
            },null,true);
            return;
        }
        CookieForLeague.currentLeagueData.maxReplays += 5;
        CoinUtil.changeCoin(-coins_5,true);
        // Each event is null-checked because it may have no listener attached.
        if(LeagueSession.instance.onCoinChange != null)
        {
            LeagueSession.instance.onCoinChange();
        }

        if(LeagueSession.instance.onReplaySlotChange != null)
        {
            LeagueSession.instance.onReplaySlotChange();
        }
        SoundManager.playSound(SoundManager.instance.pruchaseSuccess,0,1,1);

        refreshView();
    }


    public void add10()
    {
        if (!checkReachMax(10))
        {
            return;
        }
        if (CoinUtil.coin < coins_10)
        {
            Alert.create(LM.getText("noCoinAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute(true);
                showTopView();
                Destroy(gameObject);
            },null,true);
            return;
        }
        CookieForLeague.currentLeagueData.maxReplays += 10;
        CoinUtil.changeCoin(-coins_10,true);
        if (LeagueSession.instance.onCoinChange != null)
        {
            LeagueSession.instance.onCoinChange();
        }

        if (LeagueSession.instance.onReplaySlotChange != null)
        {
            LeagueSession.instance.onReplaySlotChange();
        }
        SoundManager.playSound(SoundManager.instance.pruchaseSuccess, 0, 1, 1);
        refreshView();
    }

    public void add20()
    {
        if (!checkReachMax(20))
        {
            return;
        }
        if (CoinUtil.coin < coins_20)
        {
            Alert.create(LM.getText("noCoinAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute(true);
                showTopView();
                Destroy(gameObject);
            },null,true);
            return;
        }
        CookieForLeague.currentLeagueData.maxReplays += 20;
        CoinUtil.changeCoin(-coins_20,true);
        if (LeagueSession.instance.onCoinChange != null)
        {
            LeagueSession.instance.onCoinChange();
        }

        if (LeagueSession.instance.onReplaySlotChange != null)
        {
            LeagueSession.instance.onReplaySlotChange();
        }
        SoundManager.playSound(SoundManager.instance.pruchaseSuccess, 0, 1, 1);
        refreshView();
    }
    public void add100()
    {
        if (!checkReachMax(100))
        {
            return;
        }
        if (GemsUtil.gems < gems_100)
        {
            Alert.create(LM.getText("noGemAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute(true,true);
                // Brings the top bar back before the popup is destroyed and the shop opens.
                showTopView();
                Destroy(gameObject);
            },null,true);
            return;
        }
        CookieForLeague.currentLeagueData.maxReplays += 100;
        GemsUtil.changeGems(-gems_100,true);
        if (LeagueSession.instance.onGemChange != null)
        {
            LeagueSession.instance.onGemChange();
        }

        if (LeagueSession.instance.onReplaySlotChange != null)
        {
            LeagueSession.instance.onReplaySlotChange();
        }
        SoundManager.playSound(SoundManager.instance.pruchaseSuccess, 0, 1, 1);
        refreshView();
    }

    /// <summary>
    /// Example: with maxReplays 240 and num 20, 260 exceeds 250, so an alert naming 250 is shown
    /// and false is returned. With 230 + 20 = 250 the check passes.
    /// </summary>
    private bool checkReachMax(int num)
    {
        if(CookieForLeague.currentLeagueData.maxReplays + num > MAX_VALUE)
        {
            Alert.create(LM.getText("replayReachMax",MAX_VALUE),null,null,false);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Creates the top bar and forces it active, so it is visible once this popup is gone.
    /// </summary>
    private void showTopView()
    {
        TopMainView.create();
        TopMainView.instance.gameObject.SetActive(true);
    }
    public void close()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
        Destroy(gameObject);
    }
	
}
