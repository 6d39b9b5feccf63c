// Stands in for Stan's Assets Android Native's permission, share, gallery and +1 button classes
// (PermissionsManager, AN_*, AndroidSocialGate, AndroidCamera): permissions asked for are granted,
// share / save / show write a line.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Pattern;

public enum AN_Permission { READ_PHONE_STATE, WRITE_EXTERNAL_STORAGE }
public enum AN_PermissionState { GRANTED }

public class AN_GrantPermissionsResult
{
    public Dictionary<AN_Permission, AN_PermissionState> RequestedPermissionsState = new Dictionary<AN_Permission, AN_PermissionState>();
}

public class PermissionsManager : Singleton<PermissionsManager>
{
    public static event Action<AN_GrantPermissionsResult> ActionPermissionsRequestCompleted;
    readonly HashSet<AN_Permission> granted = new HashSet<AN_Permission>();

    public static bool IsPermissionGranted(AN_Permission permission)
    {
        return HasInstance && Instance.granted.Contains(permission);
    }

    /// <summary>
    /// Every permission asked for is granted and the event fires before the call returns, unlike
    /// Android, where the user answers a dialog later and may deny.
    /// </summary>
    public void RequestPermissions(params AN_Permission[] permissions)
    {
        var res = new AN_GrantPermissionsResult();
        foreach (AN_Permission p in permissions)
        {
            granted.Add(p);
            res.RequestedPermissionsState[p] = AN_PermissionState.GRANTED;
        }
        ActionPermissionsRequestCompleted?.Invoke(res);
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string packageNamePattern = "")
    {
        Debug.Log("Share: " + caption + " | " + message);
    }

    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern = "")
    {
        Debug.Log("Share: " + caption + " | " + message + " | image");
    }
}

public class AndroidCamera : Singleton<AndroidCamera>
{
    public void SaveImageToGallery(Texture2D image, string name)
    {
        Debug.Log("Gallery: saved " + name);
    }

    public static string GetRandomString()
    {
        return Guid.NewGuid().ToString("N").Substring(0, 8);
    }
}

public enum AN_PlusBtnSize { SIZE_STANDARD }
public enum AN_PlusBtnAnnotation { ANNOTATION_BUBBLE }

public class AN_PlusButton
{
    readonly string url;
    public bool IsShowed;

    public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation) { this.url = url; }

    /// <summary>
    /// The position is ignored in this stub.
    /// </summary>
    public void SetPosition(int x, int y) { }

    public void Show() { IsShowed = true; Debug.Log("PlusButton: shown " + url); }

    public void Hide() { IsShowed = false; }
}
