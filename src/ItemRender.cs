/*
 * Shows one shop item as a cell with icon, name, ownership status and a price button, and handles
 * buy, equip and unequip actions. Start subscribes to Purchaser and LeagueSession events so that
 * store initialisation, a matching cash purchase or LeagueSession's onBuyPack redraws the cell,
 * and OnDestroy removes those handlers. Coin and gem purchases update and save the league data
 * directly, while cash purchases go through Purchaser and come back via onPurchaseSuccess. Each
 * state change is reported to the parent ItemView.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ItemRender : ARender
{
    public Button buyBtn;
    public Button toggleBtn;
    /// <summary>
    /// Countdown coroutine for a time-limited item. It is stopped before a new one starts, so only
    /// one coroutine writes the status text.
    /// </summary>
    private Coroutine _cor;
    private void Start()
    {
        Purchaser.instance.onInitHandler += refreshPrice;
        Purchaser.instance.onBuySucessHandler += onPurchaseSuccess;
        LeagueSession.instance.onBuyPack += refreshView;
    }

    void onPurchaseSuccess(string productID)
    {
        // Only the cell whose product id matches the purchased one redraws.
        ItemVO vo = data as ItemVO;
        if(vo.productID == productID)
        {
            refreshView();
        }
    }
    protected override void refreshView()
    {
        base.refreshView();
        var vo = data as ItemVO;
        // The icon is loaded from Resources by the path stored in the item's icon field.
        transform.Find("Panel/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(vo.icon);
        transform.Find("Panel/nameTxt").GetComponent<Text>().text = vo.name;
        refreshStatus();
        refreshPrice();
    }

    public void refreshStatus()
    {
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        ItemVO vo = (ItemVO)data;
        // Both buttons are hidden first and each branch shows only what its state needs, so the
        // not-owned state keeps the toggle hidden.
        buyBtn.gameObject.SetActive(false);
        toggleBtn.gameObject.SetActive(false);
        if (_cor != null)
        {
            StopCoroutine(_cor);
        }

        // Equipped takes precedence over merely bought when the item is in both lists.
        BoughtItemVO usingVO = statusVO.usingItems.Find(p => p.item.id == vo.id);
        BoughtItemVO boughtVO = statusVO.boughtItems.Find(p => p.item.id == vo.id);
        if (usingVO != null)
        {
            if (usingVO.useRoundsExpire)
            {
                transform.Find("Panel/statusTxt").GetComponent<Text>().text = LM.getText("leftRounds", usingVO.leftRounds);
            }
            else if (usingVO.useTimeExpire)
            {
                _cor = StartCoroutine(tickLeftTime(usingVO));
            }
            else
            {
                transform.Find("Panel/statusTxt").GetComponent<Text>().text = LM.getText("neverExpire");
            }

            toggleBtn.gameObject.SetActive(true);
            toggleBtn.GetComponentInChildren<Text>().text = LM.getText("unequip");
            toggleBtn.GetComponentInChildren<Text>().color = Color.black;
            toggleBtn.GetComponent<Image>().color = new Color(1.0f, 0.40392157f, 0.45777777f, 1.0f);
            transform.Find("Panel/mask").gameObject.SetActive(true);
            // Overrides the activation above: the unequip toggle stays visible only for
            // round-limited items.
            toggleBtn.GetComponent<Button>().gameObject.SetActive(usingVO.useRoundsExpire);
        }
        else if (boughtVO != null)
        {
            if (boughtVO.useRoundsExpire)
            {
                transform.Find("Panel/statusTxt").GetComponent<Text>().text = LM.getText("leftRounds", boughtVO.leftRounds);
            }
            else if (boughtVO.useTimeExpire)
            {
                _cor = StartCoroutine(tickLeftTime(boughtVO));
            }
            else
            {
                transform.Find("Panel/statusTxt").GetComponent<Text>().text = LM.getText("neverExpire");
            }

            toggleBtn.gameObject.SetActive(true);
            toggleBtn.GetComponentInChildren<Text>().text = LM.getText("equip");
            toggleBtn.GetComponentInChildren<Text>().color = Color.white;
            toggleBtn.GetComponent<Image>().color = Color.white;
            transform.Find("Panel/mask").gameObject.SetActive(false);
            // This green replaces the white set two lines earlier.
            toggleBtn.GetComponent<Image>().color = new Color(0.15555556f, 0.6901961f, 0, 1);
            toggleBtn.interactable = true;
        }
        else
        {
            toggleBtn.GetComponent<Image>().color = Color.white;
            toggleBtn.GetComponentInChildren<Text>().color = Color.black;
            toggleBtn.GetComponentInChildren<Text>().text = LM.getText("buyNow");
            // For an unowned item the status text describes the usage limit: rounds first, then
            // seconds, otherwise unlimited.
            if (vo.totalRounds > 0)
            {
                var tips = LM.getText("canUseRounds", vo.totalRounds);
                transform.Find("Panel/statusTxt").GetComponent<Text>().text = tips;
            }
            else if (vo.totalSeconds > 0)
            {
                transform.Find("Panel/statusTxt").GetComponent<Text>().text = LM.getText("canUseTime", TimeUtil.GetTimeString((long)vo.totalSeconds));
            }
            else
            {
                transform.Find("Panel/statusTxt").GetComponent<Text>().text = LM.getText("neverExpire");
            }
            buyBtn.gameObject.SetActive(true);
            transform.Find("Panel/mask").gameObject.SetActive(false);
            toggleBtn.interactable = true;
        }
    }
    /// <summary>
    /// Re-reads vo.leftTime every second so the text follows the item's remaining time. The loop
    /// ends only when refreshStatus stops it or Unity stops this behaviour's coroutines.
    /// </summary>
    IEnumerator tickLeftTime(BoughtItemVO vo)
    {
        while (true)
        {
            transform.Find("Panel/statusTxt").GetComponent<Text>().text = LM.getText("leftTime", TimeUtil.GetTimeString((long)vo.leftTime));
            yield return new WaitForSeconds(1);
        }
    }

    protected virtual void refreshPrice()
    {
        buyBtn.transform.Find("cash").gameObject.SetActive(false);
        buyBtn.transform.Find("coins").gameObject.SetActive(false);
        buyBtn.transform.Find("gems").gameObject.SetActive(false);
        ItemVO vo = (ItemVO)data;
        // Coins take priority over gems, and cash is shown only when both are zero.
        if (vo.coins > 0)
        {
            buyBtn.transform.Find("coins").gameObject.SetActive(true);
            buyBtn.transform.Find("coins/price/Text").GetComponent<Text>().text = vo.coins.ToString();
        }
        else if (vo.gems > 0)
        {
            buyBtn.transform.Find("gems").gameObject.SetActive(true);
            buyBtn.transform.Find("gems/price/Text").GetComponent<Text>().text = vo.gems.ToString();
        }
        else
        {
            buyBtn.transform.Find("cash").gameObject.SetActive(true);
            var price = Purchaser.instance.getLocalPrice(vo.productID);
            buyBtn.transform.Find("cash/Text").GetComponent<Text>().text = price;
            // An empty local price disables buying, and Purchaser's init event calls this method
            // again to refresh it.
            buyBtn.GetComponent<Button>().interactable = !string.IsNullOrEmpty(price);
        }
    }

    public void onClickBuy()
    {
        // The click is ignored while SaveLeagueThread.instance is set.
        if (SaveLeagueThread.instance != null)
        {
            return;
        }
        ItemVO vo = (ItemVO)data;
        // A product id routes to the store first, then coins, then gems, so an item with both a
        // product id and a coin price is bought with cash.
        if (!string.IsNullOrEmpty(vo.productID))
        {
            buyByCash();
        }
        else if (vo.coins > 0)
        {
            buyByCoins();
        }
        else
        {
            buyByGems();
        }

        SoundManager.playSound(SoundManager.instance.btnClickSound);
    }

    void buyByCash()
    {
        ItemVO vo = (ItemVO)data;
        // Ownership is not updated here. The onBuySucessHandler subscription redraws the cell when
        // the store reports this product.
        Purchaser.instance.BuyProductID(vo.productID);
    }

    private void buyByGems()
    {
        if (SaveLeagueThread.instance != null)
        {
            return;
        }
        var vo = (ItemVO)data;
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        // The item is added and equipped at once, then gems are deducted and the league is saved
        // before listeners, analytics and the achievement are triggered.
        CookieForLeague.currentLeagueData.addItem(vo.id);
        CookieForLeague.currentLeagueData.addUsingItem(vo.id);            

        GemsUtil.changeGems(-vo.gems, false);
        CookieForLeague.saveCurrentLeague();
        LeagueSession.instance.onItemAdd();
        AM.instance.logEvent("buy_item_by_gems", vo.name);
        AchievementUtil.unlock("YOUR_ACHIEVEMENT_ID");
        SoundManager.playSound(SoundManager.instance.pruchaseSuccess);

        sendStatusChange();
    }

    private void buyByCoins()
    {
        if (SaveLeagueThread.instance != null)
        {
            return;
        }
        var vo = (ItemVO)data;
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        CookieForLeague.currentLeagueData.addItem(vo.id);
        CookieForLeague.currentLeagueData.addUsingItem(vo.id);

        // Follows the same sequence as buyByGems but with coins, and the logged label is the item
        // id rather than its name.
        CoinUtil.changeCoin(-vo.coins, false);
        CookieForLeague.saveCurrentLeague();
        LeagueSession.instance.onItemAdd();
        AM.instance.logEvent("buy_item_by_coins", vo.id.ToString());
        AchievementUtil.unlock("YOUR_ACHIEVEMENT_ID");
        SoundManager.playSound(SoundManager.instance.pruchaseSuccess);

        sendStatusChange();
    }

    public void onToggleUsing()
    {
        ItemVO vo = (ItemVO)data;
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        // Toggles on the current equipped state: equipped items are removed and all others are
        // equipped.
        var usingVO = statusVO.usingItems.Find(p => p.item.id == vo.id);
        if (usingVO != null)
        {
            onRemove();
        }
        else
        {
            onEquip();
        }
    }

    private void onEquip()
    {
        if (SaveLeagueThread.instance != null)
        {
            return;
        }
        ItemVO vo = (ItemVO)data;
        CookieForLeague.currentLeagueData.addUsingItem(vo.id);
        sendStatusChange();

        SoundManager.playSound(SoundManager.instance.equip);

        // Marks the league for a later save instead of saving now.
        LeagueSession.instance.needSave = true;
    }

    private void onRemove()
    {
        if (SaveLeagueThread.instance != null)
        {
            return;
        }
        ItemVO vo = (ItemVO)data;
        CookieForLeague.currentLeagueData.removeUsingItem(vo.id);
        sendStatusChange();

        SoundManager.playSound(SoundManager.instance.equip, 0f, 0.5f, 1f);

        LeagueSession.instance.needSave = true;
    }

    private void sendStatusChange()
    {
        // Reports the change to the nearest ItemView above this cell.
        GetComponentInParent<ItemView>().onStatusChange();
    }

    public override void onClickRender()
    {
        base.onClickRender();
        var vo = (ItemVO)data;
        if (vo.type == (int)ItemType.SHOES)
        {
            // The detail view receives the same purchase methods as callbacks, so buying from it
            // follows the coin, gem and cash paths above, including the SaveLeagueThread guard on
            // coins and gems.
            ShoesDetailView.create(vo as ShoesVO, () => { buyByCoins(); }, () => { buyByGems(); }, () => { buyByCash(); });
        }
        else if (vo.type == (int)ItemType.BOOST)
        {
            BoostDetailView.create(vo as BoostVO, () => { buyByCoins(); }, () => { buyByGems(); }, () => { buyByCash(); });
        }
        SoundManager.playSound(SoundManager.instance.btnClickSound);
    }

    private void OnDestroy()
    {
        // Removes the handlers added in Start so the singletons hold no reference to a destroyed
        // cell.
        Purchaser.instance.onInitHandler -= refreshPrice;
        Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
        LeagueSession.instance.onBuyPack -= refreshView;
    }
}
