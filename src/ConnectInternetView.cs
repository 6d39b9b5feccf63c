using System;
using UnityEngine;

/// <summary>
/// Tells the player that the internet time is needed; onConnected is for when it is back.
/// </summary>
public class ConnectInternetView : MonoBehaviour
{
	public Action onConnected;

	public static ConnectInternetView create(Action onConnected)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ConnectInternetView");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		ConnectInternetView view = go.GetComponent<ConnectInternetView>();
		view.onConnected = onConnected;
		return view;
	}
}
