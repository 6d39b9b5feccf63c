using UnityEngine;

/// <summary>
/// Asks the player to connect to Google Play.
/// </summary>
public class ConnectGPlayAlert : MonoBehaviour
{
	public static ConnectGPlayAlert create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ConnectGPlayAlert");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		return go.GetComponent<ConnectGPlayAlert>();
	}
}
