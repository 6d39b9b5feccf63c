/*
 * Shows the end-of-competition summary for the league or cup that LeagueSession.instance.evo
 * belongs to: its name, the final position, the player's goals and assists, and champion and
 * top-scorer badges. Start picks the league or cup path, and each path logs an analytics event,
 * raises achievement counters for the badges shown and plays a cheer. onClose returns to
 * LeagueScene and unlocks cup-win achievements. share builds a result text for an Android share
 * intent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LeagueOrCupEndView : MonoBehaviour {

	public GameObject championObj;
	public GameObject topScorerObj;

	public Text orderTxt;
	public Text goalTxt;
	public Text assitTxt;
	public Text nameTxt;

	/// <summary>
	/// Kept from Start so that onClose and share follow the same league-or-cup choice.
	/// </summary>
	private EncounterVO evo;

	public static LeagueOrCupEndView create() {
		GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueOrCupEndView");
		GameObject go = GameObject.Instantiate(prefab);
		LeagueOrCupEndView view = go.GetComponent<LeagueOrCupEndView>();
		return view;
	}

	void Start() {
		evo = LeagueSession.instance.evo;
		if (evo.isLeague) {
			refreshViewForLeague();
		} else {
			refreshViewForCup();
		}
	}

	private void refreshViewForLeague() {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		string leagueName = LeagueConfProxy.instance.getLeagueVOByIndex(vo.myLeagueIndex).name;
		nameTxt.text = leagueName;
		if (AM.instance != null)
			AM.instance.logEvent("seasonEnd", vo.season.ToString(), vo.myLeagueIndex, 0);

		int teamOrder = StatisticsUtil.teamOrder;
		// The badges decide what follows: each badge shown raises its achievement counter, and
		// either badge plays the cheer.
		championObj.gameObject.SetActive(teamOrder == 1);
		topScorerObj.gameObject.SetActive(StatisticsUtil.isTopScorer);
		if (championObj.gameObject.activeSelf) {
			AchievementUtil.increase("ACHIEVEMENT_ID_CHAMPION");
		}

		if (topScorerObj.gameObject.activeSelf) {
			AchievementUtil.increase("ACHIEVEMENT_ID_TOP_SCORER");
		}

		if (championObj.gameObject.activeSelf || topScorerObj.gameObject.activeSelf) {
			SoundManager.playSound(SoundManager.instance.cheerSound);
		}

		orderTxt.text = LM.getText("order") + ": " + teamOrder;
		goalTxt.text = LM.getText("goal") + ": " + vo.playerGoals;
		assitTxt.text = LM.getText("assist") + ": " + vo.playerAssists;
	}

	private void refreshViewForCup() {
		CupStatusVO vo = CupSimulator.getCupStatusVO(LeagueSession.instance.evo.cupID);
		// The player's team and its final position are looked up within this cup's status.
		int teamID = CupSimulator.getMyTeamByCup(vo);
		int order = CupSimulator.getOrder(teamID, vo);
		string cupName = vo.info.name;
		nameTxt.text = cupName;
		if (AM.instance != null)
			AM.instance.logEvent("cupEnd", vo.cupID.ToString(), order.ToString(), 0);

		championObj.gameObject.SetActive(order == 1);
		// Requiring vo.isCupEnd keeps the top-scorer badge hidden while the cup still has rounds
		// left.
		topScorerObj.gameObject.SetActive(CupSimulator.isTopScorer(vo.cupID) && vo.isCupEnd);
		if (championObj.gameObject.activeSelf) {
			AchievementUtil.increase("ACHIEVEMENT_ID_CHAMPION");
		}

		if (topScorerObj.gameObject.activeSelf) {
			AchievementUtil.increase("ACHIEVEMENT_ID_TOP_SCORER");
		}

		if (championObj.gameObject.activeSelf || topScorerObj.gameObject.activeSelf) {
			SoundManager.playSound(SoundManager.instance.cheerSound);
		}

		// The cup position is shown through getOrderName rather than as a bare number.
		orderTxt.text = LM.getText("order") + ": " + CupSimulator.getOrderName(order);
		goalTxt.text = LM.getText("goal") + ": " + vo.playerGoals;
		assitTxt.text = LM.getText("assist") + ": " + vo.playerAssists;
	}

	public void onClose() {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		GetComponentInChildren<UIZoomEffect>().hide(false);
		// The 0.8 s wait before the scene loads gives the zoom effect time to hide.
		DelayCall.call((p) => {
			SceneManager.LoadScene("LeagueScene");
		}, 0.8f);
		if (!evo.isLeague) {
			CupStatusVO cvo = CupSimulator.getCupStatusVO(LeagueSession.instance.evo.cupID);
			int teamID = CupSimulator.getMyTeamByCup(cvo);
			int order = CupSimulator.getOrder(teamID, cvo);

			// Only a cup win unlocks anything. A national cup unlocks the achievement for its zone
			// when the zone is 0 to 3, and a cup with id 5, 6 or 7 unlocks its own achievement;
			// one cup can meet both tests.
			if (order == 1) {
				if (cvo.info.zone == 0 && cvo.info.isNationalMatch) {
					AchievementUtil.unlock("ACHIEVEMENT_ID_NATIONAL_ZONE_0");
				}

				if (cvo.info.zone == 1 && cvo.info.isNationalMatch) {
					AchievementUtil.unlock("ACHIEVEMENT_ID_NATIONAL_ZONE_1");
				}

				if (cvo.info.zone == 2 && cvo.info.isNationalMatch) {
					AchievementUtil.unlock("ACHIEVEMENT_ID_NATIONAL_ZONE_2");
				}

				if (cvo.info.zone == 3 && cvo.info.isNationalMatch) {
					AchievementUtil.unlock("ACHIEVEMENT_ID_NATIONAL_ZONE_3");
				}

				if (cvo.info.id == 5) {
					AchievementUtil.unlock("ACHIEVEMENT_ID_CUP_5");
				}

				if (cvo.info.id == 6) {
					AchievementUtil.unlock("ACHIEVEMENT_ID_CUP_6");
				}

				if (cvo.info.id == 7) {
					AchievementUtil.unlock("ACHIEVEMENT_ID_CUP_7");
				}
			}
		}
	}

	public void share() {
		string str = string.Empty;
		// The message follows a priority of champion, then top scorer, then position, so a league
		// top scorer who finished second gets the top-scorer text.
		if (evo.isLeague) {
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			string leagueName = LeagueConfProxy.instance.getLeagueVOByIndex(vo.myLeagueIndex).name;
			if (StatisticsUtil.teamOrder == 1) {
				str = LM.getText("isChampionShare", TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam).name, leagueName);
			} else if (StatisticsUtil.isTopScorer) {
				str = LM.getText("isTopScorerShare", vo.playerGoals, vo.playerAssists, leagueName);
			} else {
				str = LM.getText("isNotChampionShare", TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam).name, StatisticsUtil.teamOrder, leagueName);
			}
		} else {
			CupStatusVO vo = CupSimulator.getCupStatusVO(LeagueSession.instance.evo.cupID);
			int teamID = CupSimulator.getMyTeamByCup(vo);
			int order = CupSimulator.getOrder(teamID, vo);
			// As in the summary, top scorer also needs the cup to be over.
			bool isTopScorer = CupSimulator.isTopScorer(vo.cupID) && vo.isCupEnd;
			string cupName = vo.info.name;
			if (order == 1) {
				str = LM.getText("isChampionShare", TeamsConfigProxy.instance.getTeamVOByID(teamID).name, cupName);
			} else if (isTopScorer) {
				str = LM.getText("isTopScorerShare", vo.playerGoals, vo.playerAssists, cupName);
			} else {
				str = LM.getText("isNotChampionShare", TeamsConfigProxy.instance.getTeamVOByID(teamID).name, order, cupName);
			}
		}

		// Sent as an Android share intent titled with the seasonEndShareTitle text.
		AndroidSocialGate.StartShareIntent(LM.getText("seasonEndShareTitle"), str, string.Empty);
	}
}
