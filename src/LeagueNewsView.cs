/*
 * Shows the news item for the current league state, then moves on to skill assignment or the
 * league hub. When there is no news, Start destroys the view and moves on at once. Otherwise close
 * moves on after its hide animation and may show a full-screen ad.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LeagueNewsView : MonoBehaviour {

	bool _hiding;

	public static LeagueNewsView create() {
		GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueNewsView");
		GameObject go = GameObject.Instantiate(prefab);
		LeagueNewsView view = go.GetComponent<LeagueNewsView>();
		return view;
	}

	void Start() {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		string news = NewsLangConfig.instance.getEnableNews(vo);
		if (!string.IsNullOrEmpty(news)) {
			transform.Find("Panel/Text").GetComponent<Text>().text = news;
			SoundManager.playSound(SoundManager.instance.slide);
		} else {
			Debug.LogWarning("NO NEWS !");
			Destroy(gameObject);
			nextStep();
		}
		if(vo.round==1) {
			transform.Find("bottom").gameObject.SetActive(false);
		}
	}

	public void close() {
		if (_hiding) {
			return;
		}

		_hiding = true;
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// The first-round achievement needs both season 1 or below and round 1.
		if(vo.season<=1&&vo.round==1) {
			AchievementUtil.unlock("ACHIEVEMENT_ID_FIRST_ROUND");
		}
		GetComponentInChildren<UIZoomEffect>().hide(true);
		if (GetComponentInChildren<UISlideEffect>() != null) {
			GetComponentInChildren<UISlideEffect>().hide(false);

		}
		DelayCall.call((p) => {
			nextStep();
		}, 0.8f);

		// Round 1 never shows an ad, and neither does a session with showAwardAD set. Otherwise an
		// ad shows when 3 or more weeks have passed since lastShowRound, or more than 1800 since
		// lastShowTime. With lastShowRound 10 and totalWeeks 12 the week test fails, so only the
		// time test can allow it.
		if (LeagueSession.instance != null&&!LeagueSession.instance.showAwardAD&&CookieForLeague.currentLeagueData.round != 1) {
			bool enable = CookieForLeague.currentLeagueData.totalWeeks - ADManager.lastShowRound >= 3 || ADManager.instance.nowSeconds - ADManager.lastShowTime > 1800;
			if (enable) {
				ADManager.instance.showFullAD();
			} 
		}
	}

	void nextStep() {
		// Skill assignment comes first while skill points remain and the skills are not full.
		if (StatisticsUtil.enableSkills > 0 && !StatisticsUtil.isSKillFull) {
			AssignSkillView.create();
		} else {
			LeagueMainView.create();
		}
	}

	static int adPoint = 1;
	void showAD() {
		++adPoint;
	}
}
