/*
 * Popup that lets the player refill league energy in several ways: one point for coins, a full
 * refill for gems, one point for a rewarded ad, a one-time free refill in the first season, or an
 * in-app unlimited-energy item. Start subscribes refreshView to the session's energy-change event,
 * so each grant path raises that event and the view re-decides which options to show, closing
 * itself once energy is full. A coroutine updates the recovery countdown every second. Purchase
 * callbacks are registered for each buy attempt and removed on success, on failure for this
 * product, or on destroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class AddEnergyView : MonoBehaviour {


    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so create refuses to open a second copy while one
    /// exists.
    /// </summary>
    private static AddEnergyView _instance;


    public Text timeTxt;
    /// <summary>
    /// Returns null when a view is already open, so callers must check the result before using it.
    /// </summary>
    public static AddEnergyView create()
    {
        if(_instance != null)
        {
            return null;
        }
        GameObject asset = Resources.Load<GameObject>("ui/league/AddEnergyView");
        GameObject go = GameObject.Instantiate(asset);
       
        return go.GetComponent<AddEnergyView>();
    }

    void Awake()
    {
        _instance = this;
    }

    private bool _changed;
    private bool _destroyed;
    void Start()
    {
        LeagueSession.instance.onEnergyChange += refreshView;
        refreshView();

        StartCoroutine(tick());
    }

    
    /// <summary>
    /// Loops for the lifetime of the component and refreshes the countdown text once per second,
    /// independent of energy-change events.
    /// </summary>
    IEnumerator tick()
    {
        while (true)
        {
            timeTxt.text = LM.getText("energyRecoverTime_", TimeUtil.GetTimeString(EnergyControler.instance.getTotalLeftTime()));
            yield return new WaitForSeconds(1);
        }
    }
    private void refreshView()
    {
        //1
        transform.Find("Panel/content/add1/Button/Text").GetComponent<Text>().text = coinsPerEnergy.ToString();
        //full
        int count = EnergyControler.MAX_ENERGY - EnergyControler.instance.currentEnergy;
        // count is the number of missing points. With one or none missing, the full-refill row is
        // hidden and only the single-point button remains.
        if(count <=1)
        {
            transform.Find("Panel/content/addfull").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Panel/content/addfull").gameObject.SetActive(true);
            // The price is the coin cost converted to gems. For example, at difficulty 2 (100
            // coins a point) with 3 points missing, 300 coins becomes 6 gems.
            transform.Find("Panel/content/addfull/Button/Text").GetComponent<Text>().text = coinToGems( count * coinsPerEnergy).ToString();
            this.GetTText("Panel/content/addfull/Image/Text").text = "+" + count.ToString();
        }
        //ad
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;

        int adDurWeeks = 2;

        bool haveReward = ShowAwardADCommand.haveRewardAds;

        bool moneyNotEnough = vo.coin < coinsPerEnergy * 2;

        // The ad row is shown only if a rewarded ad is available and either two league weeks have
        // passed since the last watched ad or coins are below the cost of two points. For example,
        // last watch at week 4 with total week 5 keeps it hidden unless coins are short.
        if(vo.totalWeeks - vo.lastWatchADWeek >= adDurWeeks || moneyNotEnough)
        {
            if(haveReward)
            {
                transform.Find("Panel/content/ad").gameObject.SetActive(true);                
            }
            else
            {
            transform.Find("Panel/content/ad").gameObject.SetActive(false);                
            }               
        }
        else
        {
            transform.Find("Panel/content/ad").gameObject.SetActive(false);
        }

       
        // The free refill is offered only in season 1, only at zero energy, and only until it is
        // claimed once.
        if(!vo.gotFreeEnergy && EnergyControler.instance.currentEnergy == 0 && vo.season == 1)
        {
            transform.Find("Panel/content/free").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Panel/content/free").gameObject.SetActive(false);
        }

        // This also runs on the first refresh from Start, so opening the popup at full energy
        // closes it immediately.
        if(EnergyControler.instance.currentEnergy>=EnergyControler.MAX_ENERGY)
        {
            onClose();
        }
        
        refreshPrice();
    }

    private void refreshPrice()
    {
        // Once the unlimited item is owned, its row is hidden and no price lookup is made.
        if (CookieForLeague.currentLeagueData.haveNoLimitEnergyItem)
        {
            transform.Find("Panel/content/noLimit").gameObject.SetActive(false);
            return;
        }
        OtherItemVO vo = OtherItemConProxy.instance.itemList.Find(p => p.noEnergyLimit == true);
        string localPrice = Purchaser.instance.getLocalPrice(vo.productID);
        // An empty localized price disables the buy button. The label uses the second
        // '|'-separated part of the localized buff text.
        transform.Find("Panel/content/noLimit/Button").GetComponent<Button>().interactable = !string.IsNullOrEmpty(localPrice);
        transform.Find("Panel/content/noLimit/Button/Text").GetComponent<Text>().text = localPrice;

        transform.Find("Panel/content/noLimit/Image/Text").GetComponent<Text>().text = LM.getText("buff_noEnergyLimit").Split('|')[1];
    }
    public void onBuyUnlimitEnergy()
    {

        // Removing before adding keeps exactly one subscription per handler, even if the button is
        // pressed several times.
        Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
        Purchaser.instance.onBuyFailHandler -= onBuyFailHandler;

        Purchaser.instance.onBuySucessHandler += onPurchaseSuccess;
        Purchaser.instance.onBuyFailHandler += onBuyFailHandler;


        OtherItemVO vo = OtherItemConProxy.instance.itemList.Find(p => p.noEnergyLimit == true);
        if (vo == null)
        {
            return;
        }

        Purchaser.instance.BuyProductID(vo.productID);

        // In the editor, the success command is run directly with the product ID and the view is
        // refreshed without waiting for a purchaser callback.
        if(Application.isEditor)
        {
            new HandlePurchaseSuccessCommand().excute(vo.productID);
            refreshView();
        }
    }

    /// <summary>
    /// Ignores outcomes for other products. Only this item's failure or success unsubscribes both
    /// handlers.
    /// </summary>
    private void onBuyFailHandler(string productID)
    {
        OtherItemVO vo = OtherItemConProxy.instance.itemList.Find(p => p.noEnergyLimit == true);
        if (vo != null && vo.productID == productID)
        {
            Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
            Purchaser.instance.onBuyFailHandler -= onBuyFailHandler;
        }        
    }

    private void onPurchaseSuccess(string productID)
    {
        OtherItemVO vo = OtherItemConProxy.instance.itemList.Find(p => p.noEnergyLimit == true);
        if(vo!=null && vo.productID == productID)
        {
            Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
            Purchaser.instance.onBuyFailHandler -= onBuyFailHandler;
            refreshView();
        }
    }

    /// <summary>
    /// Coin cost of one energy point, based on the current league's difficulty: 1 gives 50, 2 gives
    /// 100, and any other value gives 150.
    /// </summary>
    private int coinsPerEnergy
    {
        get
        {
            int difficulty = LeagueConfProxy.instance.getLeagueVOByIndex(CookieForLeague.currentLeagueData.myLeagueIndex).difficulty;
            if (difficulty == 1)
            {
                return 50;
            }
            if (difficulty == 2)
            {
                return 100;
            }
            return 150;
        }
    }
    public void onAddFree()
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;

        // The flag is set before energy is added, so any later call returns here.
        if (vo.gotFreeEnergy)
        {            
            return;
        }
        vo.gotFreeEnergy = true;
        EnergyControler.instance.addEnergy(EnergyControler.MAX_ENERGY,true);
        LeagueSession.instance.onEnergyChange();

        SoundManager.playSound(SoundManager.instance.energy,0,0.9f,1);
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);

        _changed = true;
    }
    public void onAdd1()
    {
        // When coins are short, the alert's confirm action opens the coin shop and destroys this
        // popup.
        if(CoinUtil.coin < coinsPerEnergy)
        {
            Alert.create(LM.getText("noCoinAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute(false);
                Destroy(gameObject);
            },null,true);            
            return;
        }
        CoinUtil.changeCoin(-coinsPerEnergy,false);
        EnergyControler.instance.addEnergy(1,true);
        LeagueSession.instance.onEnergyChange();
        SoundManager.playSound(SoundManager.instance.energy,0,0.9f,1);
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);

        _changed = true;
    }
    public void onAddFull()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
        // The full refill charges gems for all missing points at once. For example, difficulty 1
        // with 4 points missing is 200 coins, which is 4 gems.
        int count = EnergyControler.MAX_ENERGY - EnergyControler.instance.currentEnergy;
        int gems = coinToGems(coinsPerEnergy * count);

        if (GemsUtil.gems < gems)
        {
            Alert.create(LM.getText("noGemAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute(false,true);
                Destroy(gameObject);
            },null,true);
            return;
        }
        GemsUtil.changeGems(-gems,false);
        EnergyControler.instance.addEnergy(count,true);
        LeagueSession.instance.onEnergyChange();
        SoundManager.playSound(SoundManager.instance.energy,0,0.9f,1);
        _changed = true;
    }
    /// <summary>
    /// Converts at 50 coins per gem and never returns less than 1. Mathf.RoundToInt rounds halves
    /// to even, so 120 coins gives 2, 125 gives 2, 75 gives 2 and 20 gives 1.
    /// </summary>
    private int coinToGems(int coins)
    {
        return Mathf.Max(1 ,Mathf.RoundToInt(coins / 50f));
    }
    public void onAd()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);

        var haveReward = ShowAwardADCommand.haveRewardAds;
        if (!haveReward)
        {
            Alert.create(LM.getText("noAdsForNow"), null, null, false);
            
        }

        // The ad button is disabled before the ad starts, so it cannot be pressed again during the
        // ad.
        transform.Find("Panel/content/ad/Button").GetComponent<Button>().enabled = false;
        new ShowAwardADCommand().excute(onWatchedAds);
    }

    private void onWatchedAds()
    {

        // The ad callback can arrive after OnDestroy has run; in that case this flag stops it from
        // granting energy.
        if (_destroyed == true)
        {
            return;
        }
        // Recording the current week restarts the two-week wait that refreshView checks.
        CookieForLeague.currentLeagueData.lastWatchADWeek = CookieForLeague.currentLeagueData.totalWeeks;

        EnergyControler.instance.addEnergy(1,true);
        LeagueSession.instance.onEnergyChange();
        SoundManager.playSound(SoundManager.instance.energy,0,0.9f,1);
        _changed = true;
        onClose();
    }

   

    public void onClose()
    {
        // Closing is handed to the child zoom effect's hide call; this method does not destroy the
        // object itself.
        this.GetComponentInChildren<UIZoomEffect>().hide(true);
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1); 
    }

    void OnDestroy()
    {
        // Unsubscribing here stops the session and purchaser from calling back into a destroyed
        // view. Clearing _instance lets create open a new view.
        LeagueSession.instance.onEnergyChange -= refreshView;
        _instance = null;
        
        Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
        Purchaser.instance.onBuyFailHandler -= onBuyFailHandler;
        _destroyed = true;
    }
}
