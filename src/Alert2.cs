/*
 * Builds a popup from the ui/league/Alert2 prefab and keeps one action per button; either button
 * destroys the popup, then runs its action if one was given.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with two named buttons (setBtnStr); each runs its action and closes it.
/// </summary>
public class Alert2 : MonoBehaviour
{
	private Action _onBtn1;
	private Action _onBtn2;

	public static Alert2 create(string msg, Action onBtn1, Action onBtn2, bool showBtn2)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/Alert2");
		GameObject go = GameObject.Instantiate(prefab);
		Alert2 view = go.GetComponent<Alert2>();
		view._onBtn1 = onBtn1;
		view._onBtn2 = onBtn2;
		view.transform.Find("Panel/Text").GetComponent<Text>().text = msg;
		// When showBtn2 is false, btn1 is the only way to close the popup.
		view.transform.Find("Panel/btn2").gameObject.SetActive(showBtn2);
		return view;
	}

	public void setBtnStr(string btn1, string btn2)
	{
		transform.Find("Panel/btn1/Text").GetComponent<Text>().text = btn1;
		transform.Find("Panel/btn2/Text").GetComponent<Text>().text = btn2;
	}

	public void onBtn1()
	{
		close(_onBtn1);
	}

	public void onBtn2()
	{
		close(_onBtn2);
	}

	private void close(Action action)
	{
		// Destroy takes effect at frame end, so an action that opens another popup still runs.
		Destroy(gameObject);
		if (action != null)
		{
			action();
		}
	}
}
