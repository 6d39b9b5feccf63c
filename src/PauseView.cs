/*
 * Pause menu that resumes, retries, returns to the menu or skips the tutorial. Every exit sets
 * Time.timeScale back to 1. Scene changes run through DelayCall after hide disables the canvas and
 * shows a loading screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseView : MonoBehaviour
{
	public static PauseView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/PauseView");
		GameObject go = GameObject.Instantiate(prefab);
		return go.GetComponent<PauseView>();
	}

	private void Start()
	{
        // The skip button is shown only in challenge mode, and the replay button only outside it.
        transform.Find("Panel/btns/skipBtn").gameObject.SetActive(GameSession.mode == GameMode.CHALLANGE);
        transform.Find("Panel/btns/replayBtn").gameObject.SetActive(GameSession.mode != GameMode.CHALLANGE);
	}

	public void onResume()
	{
		Time.timeScale = 1;
		Destroy(gameObject);
	}

	public void onMainMenu()
	{
		Time.timeScale = 1;
		DelayCall.call( (object p) => {
			SceneManager.LoadScene("StartScene");
		}, 0.15f, null);
		hide();
	}

	private bool _hiding;

	public void onSkipTuto()
	{
		// _hiding makes a repeated tap run the skip only once.
		if (_hiding) return;
		_hiding = true;

		Time.timeScale = 1;

        AM.instance.logEvent("skip_tuto", "no_set_action", null, 0L);
 
		SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);

		// A full-screen ad is shown only when ads are not removed. UAManager's ad is used if
		// loaded, and otherwise ADManager's.
		if (Cookie.noAds == false)
		{
			if (UAManager.instance.isFullADLoaded)
			{
				UAManager.instance.showFullAD();
			}
			else
			{
				ADManager.instance.showFullAD();
			}
		}

		Destroy(gameObject);

		// The league scene loads 0.03 s after the view is destroyed.
		DelayCall.call((object p) => {
			go();
		}, 0.03f, null);
	}

	private void go()
	{
		// The current league data is cleared before the league scene loads.
		CookieForLeague.clearCurrentLeagueData();
		SceneManager.LoadScene("LeagueScene");
	}

	public void onRetry()
	{
		Time.timeScale = 1;

		hide();
		DelayCall.call( (object p) => { 
			if (GameSession.mode == GameMode.CHALLANGE)
			{
				// A challenge retry restarts from the page that holds the current level.
				int page = LevelManager.instance.getDataByLevel(GameSession.level).page;
				new StartChallengeCommand().excute(page);
			}
			else
			{
				new StartAcademyCommand().excute();
			}
		}, 0.5f, null);

	}

	private void hide()
	{			
		// Disabling the canvas and its raycaster hides the menu and stops its clicks while the
		// delayed call waits.
		GetComponentInParent<Canvas>().enabled = false;
		GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
		
		StopAllCoroutines();
		StageLoading.create(string.Empty);
	}
}
