/*
 * Wraps the Android permission request in a single callback. ask answers true at once when the
 * permission is held. Otherwise it stores the permission and callback in static fields and sends
 * the request. The completion handler unsubscribes, reports whether that permission was granted
 * and clears the callback. Only one request is tracked at a time.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using SA.Common.Pattern;

public class PermissionAsker
{
	private static AN_Permission _currentPremission;
	private static Action<bool> _callBack;

	public static void ask(AN_Permission permission, Action<bool> callBack)
	{
		if (hasPermission(permission))
		{
			callBack(true);
			return;
		}
		// A second ask before the first completes overwrites these fields, so only the latest
		// callback gets the result.
		_currentPremission = permission;
		_callBack = callBack;
		// Removing the handler before adding it keeps a single subscription, however many times
		// ask is called.
		PermissionsManager.ActionPermissionsRequestCompleted -= HandleActionPermissionsRequestCompleted;
		PermissionsManager.ActionPermissionsRequestCompleted += HandleActionPermissionsRequestCompleted;
		PermissionsManager.Instance.RequestPermissions (new AN_Permission[] { permission });
	}

	private static void HandleActionPermissionsRequestCompleted(AN_GrantPermissionsResult res)
	{
		Debug.Log("HandleActionPermissionsRequestCompleted");
		bool finded = false;
		
		PermissionsManager.ActionPermissionsRequestCompleted -= HandleActionPermissionsRequestCompleted;
		foreach (KeyValuePair<AN_Permission, AN_PermissionState> item in res.RequestedPermissionsState)
		{
			if (item.Key == _currentPremission)
			{
				Debug.Log("HandleActionPermissionsRequestCompleted result " + _currentPremission.ToString() + " : " + item.Value.ToString());
				_callBack(item.Value == AN_PermissionState.GRANTED ? true : false);
							
				finded = true;
				break;
			}
		}

		// If the result does not list the requested permission, the request is reported as not
		// granted.
		if (!finded)
		{
			_callBack(false);
		}
		
		_callBack = null;
	}

	public static bool hasPermission(AN_Permission permission)
	{
		return PermissionsManager.IsPermissionGranted(permission);
	}
}
