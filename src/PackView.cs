/*
 * Shows the pack offer with a single cash buy button. create loads the prefab from Resources, and
 * Start fills six fixed row labels and the price. A successful purchase of the pack's product
 * destroys the view. In the editor, buy runs the pack purchase command directly and closes the
 * view instead of calling the store.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackView : MonoBehaviour
{
	public static PackView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/PackView");
		GameObject go = GameObject.Instantiate(prefab);
		PackView script = go.GetComponent<PackView>();
		return script;
	}
	
	private void Start()
	{
		Purchaser.instance.onInitHandler += refreshPrice;
		Purchaser.instance.onBuySucessHandler += onPurchaseSuccess;
 
		// The rows are read in hierarchy order, and the prefab must hold at least six ARender
		// children under Panel/content.
		ARender[] arrs = transform.Find("Panel/content").GetComponentsInChildren<ARender>();
		arrs[0].GetComponentInChildren<Text>().text = LM.getText("gtadd_", 50);
		arrs[1].GetComponentInChildren<Text>().text = LM.getText("coinsadd_", 5000);
		arrs[2].GetComponentInChildren<Text>().text = LM.getText("exp2");
		arrs[3].GetComponentInChildren<Text>().text = LM.getText("energyRevFast");
		arrs[4].GetComponentInChildren<Text>().text = LM.getText("removeAds");
		arrs[5].GetComponentInChildren<Text>().text = LM.getText("newKits", 50);

		refreshPrice();
	}

	private void onPurchaseSuccess(string productID)
	{
		if (productID == getPVO().productID)
		{
			Destroy(gameObject);
		}
	}

	[SerializeField]
	public Button buyBtn;

	private void refreshPrice()
	{
		GemsItemVO vo = getPVO();
		string priceStr = string.Empty;
		if (vo != null)
		{
			priceStr = Purchaser.instance.getLocalPrice(vo.productID);
			buyBtn.transform.Find("cash/price/Text").GetComponent<Text>().text = priceStr;
		}
		else
		{
			buyBtn.transform.Find("cash/price/Text").GetComponent<Text>().text = string.Empty;
		}
		
		// The buy button stays disabled until Purchaser returns a non-empty local price. This
		// method runs again when onInitHandler fires.
		buyBtn.GetComponent<Button>().interactable = !string.IsNullOrEmpty(priceStr);
	}

	public void buy()
	{
		if (Application.isEditor)
		{
			new HandlePackPurchaseCommand().excute(getPVO().productID);
			close();
			return;
		}

		GemsItemVO vo = getPVO();
		if (vo != null)
		{
			Purchaser.instance.BuyProductID(vo.productID);
		}
	}
 
	private GemsItemVO getPVO()
	{
		// Each call builds a new descriptor for the fixed pack product ID.
		return new GemsItemVO()
		{ 
			productID = "legend_pack"
		};
	}

	private void OnDestroy()
	{
		Purchaser.instance.onInitHandler -= refreshPrice;
		Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
	}

	public void close()
	{
		Destroy(gameObject);
	}
}
