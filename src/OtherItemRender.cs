/*
 * Draws one shop row for an extra item, which is an OtherItemVO held in data, and handles buying
 * and equipping it. Start subscribes to store and league events so the row redraws when prices
 * load, a purchase completes, a pack is bought or an item expires. refreshView sets the icon and
 * name, then calls refreshStatus for the owned and equipped state and refreshPrice for the buy
 * button. Purchases with coins or gems change CookieForLeague.currentLeagueData directly and save
 * it. Cash purchases go through Purchaser, and onPurchaseSuccess redraws the row when the product
 * is bought.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class OtherItemRender : ARender
{
	private void Start()
	{
		// The same four handlers are removed in OnDestroy, so these shared instances keep no
		// reference to a destroyed row.
		Purchaser.instance.onInitHandler += refreshPrice;
		Purchaser.instance.onBuySucessHandler += onPurchaseSuccess;

		LeagueSession.instance.onBuyPack += refreshView;
		LeagueSession.instance.onItemExpire += refreshView;
	}

	private void onPurchaseSuccess(string productID)
	{
		OtherItemVO vo = data as OtherItemVO;

		// Purchase events carry any product, so only the row whose productID matches redraws.
		if (vo is OtherItemVO && vo.productID == productID)
		{
			refreshView();
		}
	}

	protected override void refreshView()
	{
		base.refreshView();
		OtherItemVO pvo = data as OtherItemVO;

		transform.Find("Panel/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(pvo.icon);

		transform.Find("Panel/nameTxt").GetComponent<Text>().text = pvo.name;

		// The equip button is hidden first, and only a cele1 item shows it again through
		// setEquipStatus.
		equipBtn.gameObject.SetActive(false);

		refreshStatus();
		refreshPrice();
	}

	public void refreshStatus()
	{
		LeagueStatusVO league = CookieForLeague.currentLeagueData;
		
		OtherItemVO pvo = data as OtherItemVO;

		// The flags are checked in turn, so when one item has several flags, the last matching
		// setBought decides what is shown.
		if (pvo.noAds)
		{
			setBought(Cookie.noAds);
		}

		// Stops any earlier countdown, also one a reused row ran for another item, so repeated
		// refreshes never run two tick loops on the same label.
		StopAllCoroutines();
		if (pvo.noEnergyLimit)
		{
			setBought(league.haveNoLimitEnergyItem);
			
			// When the no-limit item is owned, the countdown on the bought marker updates every
			// second from tickEnergy.
			StartCoroutine(tickEnergy());
		}

		if (pvo.energyRecoverFast)
		{
			setBought(league.energyRecoverFast);
		}

		if (pvo.cele1)
		{
			setEquipStatus();
		}
	}

	private void setEquipStatus()
	{
		LeagueStatusVO league = CookieForLeague.currentLeagueData;

		OtherItemVO pvo = data as OtherItemVO;
		// The item counts as owned when its id appears in the league's bought list.
		bool self = boughtCeleAnis.IndexOf(pvo.id) >= 0;

		boughtBtn.gameObject.SetActive(false);
		buyBtn.gameObject.SetActive(!self);
		equipBtn.gameObject.SetActive(self);

		transform.Find("Panel/mask").gameObject.SetActive(false);
		if (self)
		{
			// When the item is equipped, the button reads "unequip" in red with the mask shown.
			// When it is owned but not equipped, the button reads "equip" in green.
			if (league.celeAni == pvo.id)
			{
				equipBtn.GetComponentInChildren<Text>().text = LM.getText("unequip");
				equipBtn.GetComponentInChildren<Text>().color = Color.black;
				equipBtn.GetComponent<Image>().color = new Color(255/255f, 103/255f, 103/255f, 255/255f);

				transform.Find("Panel/mask").gameObject.SetActive(true);
			}
			else
			{
				equipBtn.GetComponentInChildren<Text>().text = LM.getText("equip");
				equipBtn.GetComponentInChildren<Text>().color = Color.white;
				equipBtn.GetComponent<Image>().color = new Color(40/255f, 176/255f, 0/255f, 255/255f);
			}
		}
	}

	public void onToggleUsing()
	{
		OtherItemVO pvo = data as OtherItemVO;
		LeagueStatusVO league = CookieForLeague.currentLeagueData;

		// Toggling only works for owned items. Equipping stores the item id in celeAni, and
		// unequipping sets it to 0.
		bool self = boughtCeleAnis.IndexOf(pvo.id) >= 0;
		if (!self)
		{
			Debug.LogWarning("no such item bought! " + pvo.id);
			return;
		}

		if (pvo.cele1)
		{
			if (league.celeAni == pvo.id)
			{
				CookieForLeague.currentLeagueData.celeAni = 0;
				SoundManager.playSound(SoundManager.instance.equip, 0, 0.5f, 1);
			}
			else
			{
				CookieForLeague.currentLeagueData.celeAni = pvo.id;
				SoundManager.playSound(SoundManager.instance.equip, 0, 1, 1);
			}
			sendStatusChange();
		}
	}

	[SerializeField]
	public Button buyBtn;

	[SerializeField]
	public GameObject boughtBtn;

	[SerializeField]
	public Button equipBtn;

	private void setBought(bool value)
	{
		// Passing true shows the mask and the bought marker and hides the buy button. Passing
		// false does the reverse.
		transform.Find("Panel/mask").gameObject.SetActive(value);
		boughtBtn.gameObject.SetActive(value);
		buyBtn.gameObject.SetActive(!value);
	}

	protected virtual void refreshPrice()
	{
		// All three price groups are hidden first, and then one is shown. Coins take precedence
		// over gems, and cash is used when both are 0. For example, coins 0 and gems 20 shows the
		// gems group with "20".
		buyBtn.transform.Find("cash").gameObject.SetActive(false);
		buyBtn.transform.Find("coins").gameObject.SetActive(false);
		buyBtn.transform.Find("gems").gameObject.SetActive(false);
		
		OtherItemVO vo = data as OtherItemVO;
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
			string priceStr = Purchaser.instance.getLocalPrice(vo.productID);
			buyBtn.transform.Find("cash/Text").GetComponent<Text>().text = priceStr;
			// The cash button can only be pressed once Purchaser returns a non-empty local price.
			// This method also runs on onInitHandler, so the button is set again at that point.
			buyBtn.GetComponent<Button>().interactable = !string.IsNullOrEmpty(priceStr);
		}
	}

	public void onClickBuy()
	{
		// Nothing happens while SaveLeagueThread.instance exists.
		if (SaveLeagueThread.instance != null) return;

		OtherItemVO vo = data as OtherItemVO;
		
		if (vo.noEnergyLimit)
		{
			// The no-limit item needs GMTTimer to be ready, because tickEnergy counts down from
			// its time. If it is not ready, a connect-to-internet view opens instead.
			if (!GMTTimer.instance.isReady)
			{
				ConnectInternetView.create(null);
				return;
			}
		}
		
		// The payment path is chosen in this order: a product ID means cash, then coins above 0,
		// and otherwise gems.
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

		SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
	}

	private void buyByCash()
	{
		OtherItemVO vo = data as OtherItemVO;
		Purchaser.instance.BuyProductID(vo.productID);

		// In the editor, the success command runs right after the store call and the row redraws.
		if (Application.isEditor)
		{
			new HandlePurchaseSuccessCommand().excute(vo.productID);
			refreshView();
		}
	}

	private void buyByGems()
	{
		if (SaveLeagueThread.instance != null) return;

		OtherItemVO vo = data as OtherItemVO;
		LeagueStatusVO league = CookieForLeague.currentLeagueData;

		// A gem purchase adds the item to both the owned list and the in-use list, then deducts
		// the gems and saves.
		CookieForLeague.currentLeagueData.addItem(vo.id);
		CookieForLeague.currentLeagueData.addUsingItem(vo.id);

		GemsUtil.changeGems(-vo.gems, false);
		onBuySuccess();
		
		CookieForLeague.saveCurrentLeague(true);

		AM.instance.logEvent("buy_item_by_gems", vo.name, null, 0L);

		SoundManager.playSound(SoundManager.instance.pruchaseSuccess, 0, 1, 1);
		sendStatusChange();
	}

	private void buyByCoins()
	{
		if (SaveLeagueThread.instance != null) return;

		OtherItemVO vo = data as OtherItemVO;
		LeagueStatusVO league = CookieForLeague.currentLeagueData;
		
		CoinUtil.changeCoin(-vo.coins, false);
		onBuySuccess();
		
		CookieForLeague.saveCurrentLeague(true);

		AM.instance.logEvent("buy_item_by_coins", vo.id.ToString(), null, 0L);

		SoundManager.playSound(SoundManager.instance.pruchaseSuccess, 0, 1, 1);
		sendStatusChange();
	}

	private void onBuySuccess()
	{
		OtherItemVO vo = data as OtherItemVO;

		if (vo.energyRecoverFast)
		{
			CookieForLeague.currentLeagueData.energyRecoverFast = true;
		}

		if (vo.cele1)
		{
			// A cele1 item is recorded as bought and becomes the equipped celebration at once.
			boughtCeleAnis.Add(vo.id);

			CookieForLeague.currentLeagueData.celeAni = vo.id;
		}

		sendStatusChange();
	}

	private List<int> boughtCeleAnis
	{
		get
		{
			// The list is created on first use, so callers never see null. It belongs to
			// currentLeagueData, so additions are saved with it.
			if (CookieForLeague.currentLeagueData.boughtCeleAnis == null)
			{
				CookieForLeague.currentLeagueData.boughtCeleAnis = new List<int>();
			}
			return CookieForLeague.currentLeagueData.boughtCeleAnis;
		}
	}

	private void sendStatusChange()
	{
		// The row must sit under an ItemView, which is notified to refresh.
		GetComponentInParent<ItemView>().onStatusChange();
	}

	public override void onClickRender()
	{
		base.onClickRender();

		SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
		OtherItemVO vo = data as OtherItemVO;

		Alert.create(vo.desc, null, null, false);
	}

	private void OnDestroy()
	{
		Purchaser.instance.onInitHandler -= refreshPrice;
		Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;

		LeagueSession.instance.onBuyPack -= refreshView;
		LeagueSession.instance.onItemExpire -= refreshView;
	}

	/// <summary>
	/// Counts down 24 hours from noLimitEnergyStartTime. For example, a start 3600 s ago leaves
	/// 86400 - 3600 = 82800 s, formatted by TimeUtil. The loop ends when league data or the timer
	/// is missing. It also ends when the flag clears, and the label then returns to "bought".
	/// </summary>
	private IEnumerator tickEnergy()
	{
		while (true)
		{
			if (CookieForLeague.currentLeagueData == null || GMTTimer.instance == null)
			{
				yield break;
			}

			if (!CookieForLeague.currentLeagueData.haveNoLimitEnergyItem)
			{
				boughtBtn.transform.Find("Text").GetComponent<Text>().text = LM.getText("bought");
				yield break;
			}
			
			double passedTime = GMTTimer.instance.nowLocalSeconds - CookieForLeague.currentLeagueData.noLimitEnergyStartTime;
			double leftTime = 24*3600 - passedTime;
			boughtBtn.transform.Find("Text").GetComponent<Text>().text = TimeUtil.GetTimeString((long)leftTime);
			
			yield return new WaitForSeconds(1);
		}
	}
}
