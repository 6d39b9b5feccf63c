/*
 * Shows the in-game pause button except in league mode and replays, and hides it once the match is
 * won or ended. A click freezes time. In academy mode it asks through an Alert whether to leave;
 * otherwise it opens PauseView.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseBtn : MonoBehaviour
{
	void Start()
	{
		gameObject.SetActive(GameSession.mode != GameMode.LEAGUE && !GameSession.isReplay);
	}

	public void onClick()
	{
		if (GameSession.instance.isEnd) return;
		// A time scale of 0 means the game is already paused, so a second press opens no second
		// dialog.
		if (Time.timeScale == 0) return;

		Time.timeScale = 0;

		if (GameSession.mode == GameMode.ACADEMY)
		{
			if (!LeagueSession.instance.isPracticeForCoinKick)
			{
				string str = LM.getText("leaveTrainAlert");
				// Both answers set the time scale back to 1 first, because the game stays frozen
				// until then.
				Alert.create(str, () => { 
					Time.timeScale = 1;
					SceneManager.LoadScene("LeagueScene"); 
				}, () => { 
					Time.timeScale = 1;
				}, true);
			}
			else
			{
				string str = LM.getText("quitConfirmAlert");
				Alert.create(str, () => { 
					Time.timeScale = 1;
					SceneManager.LoadScene("LeagueScene"); 
				}, () => { 
					Time.timeScale = 1;
				}, true);
			}
		}
		else
		{
			PauseView.create();
		}
	}

	void Update()
	{
		if (GameSession.instance.isWin || GameSession.instance.isEnd)
		{
			gameObject.SetActive(false);
		}
	}
}
