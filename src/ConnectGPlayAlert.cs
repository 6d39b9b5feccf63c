using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to connect to Google Play: connect asks the phone permission, then connects;
/// either button closes it.
/// </summary>
public class ConnectGPlayAlert : MonoBehaviour
{
	public static ConnectGPlayAlert create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ConnectGPlayAlert");
		GameObject go = GameObject.Instantiate(prefab);
		return go.GetComponent<ConnectGPlayAlert>();
	}

	void Start()
	{
		transform.Find("Panel/Text").GetComponent<Text>().text = LM.getText("connectGPlay");
	}

	public void onConnect()
	{
		GPlayPermission.create(p =>
		{
			if (p)
			{
				GPlayService.instance.ConnectService();
			}
		});
		close();
	}

	public void close()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
	}
}
