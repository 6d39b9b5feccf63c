using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The league scene's top bar: coins, gems, the energy bar and, while unlimited energy runs, its
/// time left. Only one
/// lives at a time; hide takes it off screen until it is set active again.
/// </summary>
public class TopMainView : MonoBehaviour
{
	public static TopMainView instance;

	public static void create()
	{
		if (instance != null)
		{
			return;
		}
		GameObject prefab = Resources.Load<GameObject>("ui/league/TopMainView");
		GameObject.Instantiate(prefab).GetComponent<TopMainView>();
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		LeagueSession.instance.onCoinChange += refreshView;
		LeagueSession.instance.onGemChange += refreshView;
		LeagueSession.instance.onEnergyChange += refreshView;
		LeagueSession.instance.onItemAdd += refreshView;
		refreshView();
	}

	private void refreshView()
	{
		transform.Find("Panel/coin/Text").GetComponent<Text>().text = CoinUtil.coin.ToString();
		transform.Find("Panel/gem/Text").GetComponent<Text>().text = GemsUtil.gems.ToString();
		transform.Find("Panel/energy").GetComponent<Energybar>().energy = EnergyControler.instance.currentEnergy;
		transform.Find("Panel/energyTime").gameObject.SetActive(CookieForLeague.currentLeagueData.haveNoLimitEnergyItem);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		instance = null;
		if (LeagueSession.hasInstance)
		{
			LeagueSession.instance.onCoinChange -= refreshView;
			LeagueSession.instance.onGemChange -= refreshView;
			LeagueSession.instance.onEnergyChange -= refreshView;
			LeagueSession.instance.onItemAdd -= refreshView;
		}
	}
}
