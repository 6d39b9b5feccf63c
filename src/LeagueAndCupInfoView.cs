using UnityEngine;

/// <summary>
/// Standings of the leagues and cups: its chooser lists them and opens the one picked. Close goes
/// back to the hub, with the top bar the hub hid for it.
/// </summary>
public class LeagueAndCupInfoView : MonoBehaviour
{
	public static LeagueAndCupInfoView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueAndCupInfoView");
		GameObject go = GameObject.Instantiate(prefab);
		return go.GetComponent<LeagueAndCupInfoView>();
	}

	public void close()
	{
		Destroy(gameObject);
		LeagueMainView.create();
		TopMainView.instance.gameObject.SetActive(true);
	}
}
