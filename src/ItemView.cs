using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop: shoes, boosts (ItemRender rows) and other items (OtherItemRender rows) by tab, and
/// the coin and gem tabs: the gem products (GemsItemRender rows) and, on both, the legend pack
/// (PackView), the one offer that gives coins. While it is open the league session's onItemViewShow has fired; its
/// onItemViewHide fires when it goes. Only one is open at a time.
/// </summary>
public class ItemView : MonoBehaviour
{
	public const int SHOES_TAB = 0;
	public const int BOOSTS_TAB = 1;
	public const int OTHERS_TAB = 2;
	public const int COINS_TAB = 3;
	public const int GEMS_TAB = 4;

	public static ItemView instance;

	public SimpleVList itemList;
	public SimpleVList otherList;
	public SimpleVList gemsList;
	/// <summary>Closing returns to the skill screen, which shows itself again on onItemViewHide.</summary>
	public bool isBackToSkillView;
	/// <summary>Closing opens the league hub again.</summary>
	public bool backToMainView;

	private int _tab;

	public static ItemView create(int tab, bool backToMainView = true, bool isBackToSkillView = false)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ItemView");
		GameObject go = GameObject.Instantiate(prefab);
		ItemView view = go.GetComponent<ItemView>();
		view._tab = tab;
		view.backToMainView = backToMainView;
		view.isBackToSkillView = isBackToSkillView;
		return view;
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		showTab(_tab);
		LeagueSession.instance.onItemViewShow();
	}

	public void showTab(int tab)
	{
		_tab = tab;
		if (tab == SHOES_TAB)
		{
			itemList.dataProvider = DataProviderUtil.getDataProvier(ShoesConfProxy.instance.itemList.FindAll(p => p.type == (int)ItemType.SHOES));
		}
		else if (tab == BOOSTS_TAB)
		{
			itemList.dataProvider = DataProviderUtil.getDataProvier(BoostConfProxy.instance.itemList);
		}
		else
		{
			itemList.dataProvider = null;
		}
		otherList.dataProvider = tab == OTHERS_TAB ? DataProviderUtil.getDataProvier(OtherItemConProxy.instance.itemList) : null;
		gemsList.dataProvider = tab == GEMS_TAB ? DataProviderUtil.getDataProvier(GemsItemProxy.instance.itemList) : null;
		transform.Find("pack").gameObject.SetActive(tab == COINS_TAB || tab == GEMS_TAB);
		transform.Find("pack/Text").GetComponent<Text>().text = LM.getText("legend_pack");
		SoundManager.playSound(SoundManager.instance.tab);
	}

	public void onPack()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		PackView.create();
	}

	/// <summary>
	/// A row bought or (un)equipped something: every row redraws its state and the top bar its
	/// coins and gems.
	/// </summary>
	public void onStatusChange()
	{
		foreach (ItemRender r in itemList.GetComponentsInChildren<ItemRender>())
		{
			r.refreshStatus();
		}
		foreach (OtherItemRender r in otherList.GetComponentsInChildren<OtherItemRender>())
		{
			r.refreshStatus();
		}
		LeagueSession.instance.onCoinChange();
		LeagueSession.instance.onGemChange();
	}

	public void close()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		if (backToMainView && !isBackToSkillView)
		{
			LeagueMainView.create();
		}
	}

	void OnDestroy()
	{
		instance = null;
		if (LeagueSession.hasInstance)
		{
			LeagueSession.instance.onItemViewHide();
		}
	}
}
