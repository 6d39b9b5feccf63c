using System;
using UnityEngine;

/// <summary>
/// Tells the player that the internet time is needed.
/// </summary>
public class ConnectInternetView : MonoBehaviour
{
	public static ConnectInternetView create(Action onConnected)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ConnectInternetView");
		GameObject go = GameObject.Instantiate(prefab);
		return go.GetComponent<ConnectInternetView>();
	}
}
