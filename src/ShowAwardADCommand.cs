using System;
using UnityEngine;

/// <summary>
/// Stand-in for the rewarded-ad network: a rewarded ad is always there and completes at once, so
/// onWatched runs during excute.
/// </summary>
public class ShowAwardADCommand
{
    public static bool haveRewardAds { get { return true; } }

    public void excute(Action onWatched, float delay = 0)
    {
        Debug.Log("ShowAwardADCommand: rewarded ad watched");
        onWatched();
    }
}
