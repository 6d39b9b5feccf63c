using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The end of a kick match try: won or not completed. Its button plays on: the next level of the
/// page after a win that moved GameSession.level on, else the same level again (retry).
/// </summary>
public class LevelResultView : MonoBehaviour
{
	public static LevelResultView create(bool next)
	{
		GameObject go = Instantiate(Resources.Load<GameObject>("ui/league/LevelResultView"));
		go.transform.Find("Panel/resTxt").GetComponent<Text>().text = LM.getText(GameSession.instance.isWin ? "win" : "uncomplete");
		go.transform.Find("Panel/btn/Text").GetComponent<Text>().text = LM.getText(next ? "nextLevel" : "retry");
		return go.GetComponent<LevelResultView>();
	}

	public void onContinue()
	{
		if (GameSession.mode == GameMode.CHALLANGE)
		{
			new StartChallengeCommand().excute(LevelManager.instance.getDataByLevel(GameSession.level).page);
		}
		else
		{
			new StartAcademyCommand().excute();
		}
	}

	/// <summary>
	/// Back where the pause menu leads: the start page, or the league hub from a training match.
	/// </summary>
	public void onMainMenu()
	{
		SceneManager.LoadScene(GameSession.mode == GameMode.ACADEMY ? "LeagueScene" : "StartScene");
	}
}
