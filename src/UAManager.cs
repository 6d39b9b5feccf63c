using UnityEngine;

/// <summary>
/// Stand-in for the second ad network: a full ad is always loaded and is "shown" as a log line.
/// </summary>
public class UAManager
{
    private static UAManager _instance;
    public static UAManager instance { get { return _instance ?? (_instance = new UAManager()); } }

    public bool isFullADLoaded { get { return true; } }

    public void showFullAD()
    {
        Debug.Log("UAManager: full ad shown");
    }
}
