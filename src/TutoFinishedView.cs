using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shown when the tutorial levels are done or the dribble tutorial is skipped; its button goes on
/// to a fresh career, as the pause menu's skip does.
/// </summary>
public class TutoFinishedView : MonoBehaviour
{
    public static TutoFinishedView create()
    {
        return Object.Instantiate(Resources.Load<GameObject>("ui/league/TutoFinishedView")).GetComponent<TutoFinishedView>();
    }

    public void close()
    {
        CookieForLeague.clearCurrentLeagueData();
        SceneManager.LoadScene("LeagueScene");
    }
}
