/*
 * Requests phone-state permission and reports the answer through a callback. When the permission
 * is already held, create calls back true at once and creates nothing. Otherwise it spawns a
 * GameObject whose Start asks through PermissionAsker, passes the result on and then destroys the
 * object.
 */
using UnityEngine;
using System;

public class GPlayPermission : MonoBehaviour
{
	private Action<bool> callBack;

	public static void create(Action<bool> callBack)
	{
		if (PermissionAsker.hasPermission(AN_Permission.READ_PHONE_STATE))
		{
			callBack(true);
			return;
		}
		GPlayPermission permission = new GameObject("GPlayPermission").AddComponent<GPlayPermission>();
		permission.callBack = callBack;
	}

	private void Start()
	{
		askPermission();
	}

	private void askPermission ()
	{
		string str = LM.getText("gPlayPermission");
		PermissionAsker.ask(AN_Permission.READ_PHONE_STATE, p => {
			if (!p)
			{
				callBack(false);
				Destroy(gameObject);
			}
			else
			{
				Debug.Log(AN_Permission.READ_PHONE_STATE.ToString() + "  granted");
				callBack(true);
				Destroy(gameObject);
			}
		});
	}

	private void OnDestroy()
	{
		callBack = null;
	}
}
