using System;
using UnityEngine;

/// <summary>
/// Asks before the next match whether to read the unread mail first or go on; either closes it.
/// </summary>
public class MailHintView : MonoBehaviour
{
	private Action _onReadMail;
	private Action _onContinue;

	public static MailHintView create(Action onReadMail, Action onContinue)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/MailHintView");
		GameObject go = GameObject.Instantiate(prefab);
		MailHintView view = go.GetComponent<MailHintView>();
		view._onReadMail = onReadMail;
		view._onContinue = onContinue;
		return view;
	}

	public void onReadMail()
	{
		Destroy(gameObject);
		_onReadMail();
	}

	public void onContinue()
	{
		Destroy(gameObject);
		_onContinue();
	}
}
