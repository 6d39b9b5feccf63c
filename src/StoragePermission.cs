/*
 * Requests external-storage write permission and calls back true once it is granted. When the
 * permission is already held, create answers at once. Otherwise a GameObject keeps asking: each
 * denial shows an Alert2 offering to ask again or to open the app's settings through an Android
 * plugin. Returning from settings checks the permission again. The object destroys itself after
 * reporting success.
 */
using UnityEngine;
using System;

public class StoragePermission : MonoBehaviour
{
	private Action<bool> callBack;

	public static void create(Action<bool> callBack)
	{
		if (PermissionAsker.hasPermission(AN_Permission.WRITE_EXTERNAL_STORAGE))
		{
			callBack(true);
			return;
		}
		StoragePermission permission = new GameObject("StoragePermission").AddComponent<StoragePermission>();
		permission.callBack = callBack;
	}

	private void Start()
	{
		askPermission();
	}

	private Alert2 _alert;

	private void askPermission ()
	{
		string msg = LM.getText("storagePermission");
		PermissionAsker.ask(AN_Permission.WRITE_EXTERNAL_STORAGE, p => {
			if (!p)
			{
				// This path never calls back false; the dialog lets the user ask again or go to
				// settings.
				_alert = Alert2.create(msg, () => {
					askPermission();
				}, () => {
					goSetting();
				}, true);
				_alert.setBtnStr
				(
					LM.getText("grantAG"),
					LM.getText("goSetting")
				);
			}
			else
			{
				Debug.Log(AN_Permission.WRITE_EXTERNAL_STORAGE.ToString() + "  granted");
				callBack(true);
				Destroy(gameObject);
			}
		});
	}

	private AndroidJavaObject pluginObject;
	private void goSetting()
	{
		string pluginClass = "com.example.mylibrary.MyPluginClass";
		if (pluginObject == null)
		{
			// The plugin object is created on first use with this GameObject's name.
			pluginObject = new AndroidJavaClass(pluginClass).CallStatic<AndroidJavaObject>("GetInstance", gameObject.name);
		}
		
		pluginObject.Call("GoSetting", Application.identifier);
	}

	void OnApplicationPause(bool paused)
	{
		// pluginObject is set only by goSetting, so this check runs only when the app resumes
		// after the settings screen opened.
		if (!paused && pluginObject != null)
		{
			pluginObject = null;
			
			if (PermissionAsker.hasPermission(AN_Permission.WRITE_EXTERNAL_STORAGE))
			{
				// As in the grant branch, the object goes once it has called back.
				callBack(true);
				Destroy(gameObject);
			}
			else
			{
				askPermission();
			}
		}
	}

	private void OnDestroy()
	{
		callBack = null;
		_alert = null;
	}
}
