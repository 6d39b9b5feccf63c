using UnityEngine.SceneManagement;

/// <summary>
/// Starts a training match in the KickScene.
/// </summary>
public class StartAcademyCommand
{
    public void excute()
    {
        GameSession.mode = GameMode.ACADEMY;
        GameSession.isReplay = false;
        SceneManager.LoadScene("KickScene");
    }
}
