using UnityEngine;

/// <summary>
/// Stand-in for the ad network (banner and full-screen ads): no ads are served here; a full ad is
/// "shown" at once as a log line, and the round and time of the last one are recorded.
/// </summary>
public class ADManager
{
    private static ADManager _instance;
    public static ADManager instance { get { return _instance ?? (_instance = new ADManager()); } }

    public static int lastShowRound;
    public static double lastShowTime;

    public bool bannerVisible;

    public double nowSeconds { get { return Time.realtimeSinceStartup; } }

    public void showFullAD()
    {
        Debug.Log("ADManager: full ad shown");
        if (CookieForLeague.currentLeagueData != null)
        {
            lastShowRound = CookieForLeague.currentLeagueData.totalWeeks;
        }
        lastShowTime = nowSeconds;
    }
}
