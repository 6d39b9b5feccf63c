/*
 * A popup keeps its two actions until a button is tapped, and both buttons share one close path
 * that plays the click sound and destroys the popup before running the stored action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message popup: OK runs onOk, cancel (shown when showCancel or given onCancel) runs onCancel; either closes it.
/// </summary>
public class Alert : MonoBehaviour
{
	private Action _onOk;
	private Action _onCancel;

	public static Alert create(string msg, Action onOk = null, Action onCancel = null, bool showCancel = false)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/Alert");
		GameObject go = GameObject.Instantiate(prefab);
		Alert view = go.GetComponent<Alert>();
		view._onOk = onOk;
		view._onCancel = onCancel;
		view.transform.Find("Panel/Text").GetComponent<Text>().text = msg;
		// With showCancel true and no onCancel, cancel still shows and only closes the popup.
		view.transform.Find("Panel/cancelBtn").gameObject.SetActive(showCancel || onCancel != null);
		return view;
	}

	public void onOk()
	{
		close(_onOk);
	}

	public void onCancel()
	{
		close(_onCancel);
	}

	private void close(Action action)
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		// A null action just closes.
		if (action != null)
		{
			action();
		}
	}
}
