/// <summary>
/// Google Play achievements through GPlayService; nothing happens while it is not connected.
/// </summary>
public class AchievementUtil
{
    private static bool ready { get { return GPlayService.instance != null && GPlayService.instance.isReady; } }

    public static void unlock(string id)
    {
        if (ready) GPlayService.instance.UnlockAchivement(id);
    }

    public static void increase(string id, int steps = 1)
    {
        if (ready) GooglePlayManager.Instance.IncrementAchievementById(id, steps);
    }

    public static void show()
    {
        if (ready) GPlayService.instance.ShowAchivementUI();
    }
}
