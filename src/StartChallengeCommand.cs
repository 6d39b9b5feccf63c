using UnityEngine.SceneManagement;

/// <summary>
/// Starts a challenge page in the KickScene: the level being played when it is on that page (a
/// retry), else the page's first level.
/// </summary>
public class StartChallengeCommand
{
    public void excute(int page)
    {
        LevelManager lm = LevelManager.instance;
        if (GameSession.mode != GameMode.CHALLANGE || lm.getDataByLevel(GameSession.level).page != page)
        {
            GameSession.level = lm.levelList.Find(p => p.page == page).level;
        }
        GameSession.mode = GameMode.CHALLANGE;
        GameSession.isReplay = false;
        SceneManager.LoadScene("KickScene");
    }
}
