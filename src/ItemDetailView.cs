using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the shop's item detail popups (ShoesDetailView, BoostDetailView): the item's icon,
/// name and price, and a buy button that takes the item's payment route (store product, else
/// coins, else gems, as the shop row does) through the row's callback for it.
/// </summary>
public class ItemDetailView : MonoBehaviour
{
	protected ItemVO vo;
	private Action _buyByCoins;
	private Action _buyByGems;
	private Action _buyByCash;

	protected static T create<T>(string prefabPath, ItemVO vo, Action buyByCoins, Action buyByGems, Action buyByCash) where T : ItemDetailView
	{
		GameObject go = GameObject.Instantiate(Resources.Load<GameObject>(prefabPath));
		T view = go.GetComponent<T>();
		view.vo = vo;
		view._buyByCoins = buyByCoins;
		view._buyByGems = buyByGems;
		view._buyByCash = buyByCash;
		view.transform.Find("Panel/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(vo.icon);
		view.transform.Find("Panel/nameTxt").GetComponent<Text>().text = vo.name;
		view.transform.Find("Panel/priceTxt").GetComponent<Text>().text = vo.coins > 0 ? vo.coins.ToString() : vo.gems > 0 ? vo.gems.ToString() : Purchaser.instance.getLocalPrice(vo.productID);
		return view;
	}

	public void onBuy()
	{
		if (!string.IsNullOrEmpty(vo.productID))
		{
			_buyByCash();
		}
		else if (vo.coins > 0)
		{
			_buyByCoins();
		}
		else
		{
			_buyByGems();
		}
		close();
	}

	public void close()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
	}
}
