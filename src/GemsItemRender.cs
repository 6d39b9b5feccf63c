using UnityEngine.UI;

/// <summary>
/// One gem product of the shop's gem tab: its name and store price (drawn again when the store
/// is ready); a tap buys it through the store.
/// </summary>
public class GemsItemRender : ARender
{
	public Button buyBtn;

	private void Start()
	{
		Purchaser.instance.onInitHandler += refreshView;
		Purchaser.instance.onBuySucessHandler += onPurchaseSuccess;
	}

	protected override void refreshView()
	{
		GemsItemVO vo = data as GemsItemVO;
		transform.Find("Panel/nameTxt").GetComponent<Text>().text = vo.name;
		string price = Purchaser.instance.getLocalPrice(vo.productID);
		buyBtn.transform.Find("cash/Text").GetComponent<Text>().text = price;
		// no price until the store is ready
		buyBtn.interactable = !string.IsNullOrEmpty(price);
	}

	public override void onClickRender()
	{
		base.onClickRender();
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Purchaser.instance.BuyProductID((data as GemsItemVO).productID);
	}

	/// <summary>
	/// The gems are granted by the store's success command; the top bar shows them.
	/// </summary>
	private void onPurchaseSuccess(string productID)
	{
		if (productID == (data as GemsItemVO).productID)
		{
			GetComponentInParent<ItemView>().onStatusChange();
		}
	}

	private void OnDestroy()
	{
		Purchaser.instance.onInitHandler -= refreshView;
		Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
	}
}
