/*
 * Runs the league hub screen, which shows the player's next league or cup match, the player and
 * team summary, and the season-end or retirement buttons. It also routes each menu button to
 * another view. Awake checks the static instance and OnDestroy clears it, so at most one hub is
 * live. The navigation handlers share one pattern: they ignore the call once _isHide is set,
 * schedule the target view after hideDuration, and call onClose, which hides the hub and destroys
 * it after the same delay.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LeagueMainView : MonoBehaviour {
	public static LeagueMainView instance;

	public Button transferBtn;
	public Button startBtnBig;
	public LeagueKitsView kitView;

	public List<Sprite> buffIcons = new List<Sprite>();

	/// <summary>
	/// This delay applies both to destroying the hub and to creating each target view.
	/// onNextSeason's 1.5 s recreate relies on it being shorter.
	/// </summary>
	float hideDuration = 0.96f;
	bool _isHide;
	
	public static LeagueMainView create() {
		GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueMainView");
		GameObject go = GameObject.Instantiate(prefab);
		LeagueMainView view = go.GetComponent<LeagueMainView>();
		return view;
	}

	void Awake() {
		// A second hub destroys itself at once and returns before EnergyControler.init and
		// TopMainView.create, so those run only for the live hub.
		if (instance != null) {
			Destroy(gameObject);
			return;
		}

		instance = this;
		EnergyControler.init();
		TopMainView.create();
	}

	void Start() {
		GameSession.mode = GameMode.LEAGUE;
		// The command runs before refreshView, so the next-match display reads the state it
		// leaves.
		new SimulateNoMeCupsBeforeRoundCommand().excute(true);
		refreshView();
	}

	public void refreshView() {
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		Transform nextTrans = transform.Find("Panel/nextMatch/info");
		EncounterVO vo = AllEncounterUtil.getEncounterVO(lvo.myTeam, lvo.round, lvo.myTeamStatus.leagueIndex);
		if (vo != null) {
			kitView.setKit();
			nextTrans.Find("t1/team1Txt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.team1).name;
			nextTrans.Find("t2/team2Txt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.team2).name;
			// League matches show each side's table position and the league round. Cup matches
			// clear the positions and may refill them below.
			if (vo.isLeague) {
				nextTrans.Find("t1/posTxt").GetComponent<Text>().text = LM.getText("order") + ":" + StatisticsUtil.getTeamOrder(vo.team1);
				nextTrans.Find("t2/posTxt").GetComponent<Text>().text = LM.getText("order") + ":" + StatisticsUtil.getTeamOrder(vo.team2);
				nextTrans.Find("Panel/timeTxt").GetComponent<Text>().text = LeagueConfProxy.instance.getLeagueVOByIndex(vo.leagueIndex).name + " " + LM.getText("round_", lvo.round);
			} else {
				nextTrans.Find("t1/posTxt").GetComponent<Text>().text = string.Empty;
				nextTrans.Find("t2/posTxt").GetComponent<Text>().text = string.Empty;
				CupStatusVO cvo = CupSimulator.getCupStatusVO(vo.cupID);

				nextTrans.Find("Panel/timeTxt").GetComponent<Text>().text = CupConfProxy.instance.getCupVO(cvo.cupID).name + " " + CupSimulator.getRoundName(cvo, cvo.round, false);
				// In a second knockout round, each name gets goals appended from the last of my
				// team's round records, matched by team id. For example, if rs.myTeam is team2
				// with myTeamGoals 2 and opponentGoals 1, the labels end in (1) and (2). This
				// appends to the names set above, so it must come after them.
				if (CupSimulator.isSecondRoundInKnouts(cvo.round, cvo)) {
					TeamStatusVO ts = CupSimulator.myTeamStatus(vo.cupID);
					SimpleRoundRecords rs = ts.simpleRoundRecords[ts.simpleRoundRecords.Count - 1];
					nextTrans.Find("t1/team1Txt").GetComponent<Text>().text += " (" + (vo.team1 == rs.myTeam ? rs.myTeamGoals : rs.opponentGoals) + ")";
					nextTrans.Find("t2/team2Txt").GetComponent<Text>().text += " (" + (vo.team2 == rs.myTeam ? rs.myTeamGoals : rs.opponentGoals) + ")";
				} else if (cvo.round <= cvo.info.totalRoundsInGroupStage) {
					nextTrans.Find("t1/posTxt").GetComponent<Text>().text = LM.getText("order") + ":" + CupSimulator.getTeamOrderInGroupStage(vo.team1, cvo);
					nextTrans.Find("t2/posTxt").GetComponent<Text>().text = LM.getText("order") + ":" + CupSimulator.getTeamOrderInGroupStage(vo.team2, cvo);
				}
			}

			nextTrans.gameObject.SetActive(true);
		} else {
			// With no match this round, the hub offers the next contract's season or the transfer
			// list once every cup and the season are over. Otherwise SkipNoMeRound is opened with
			// refreshView passed as its callback.
			if(CupSimulator.isAllCupEnd&&lvo.isAllSeasonEnd) {
				nextTrans.gameObject.SetActive(false);
				startBtnBig.gameObject.SetActive(lvo.nextContract != null);
				transferBtn.gameObject.SetActive(lvo.nextContract == null);
			} else {
				SkipNoMeRound.create(refreshView);
			}
		}

		if (CupSimulator.isAllCupEnd && lvo.isAllSeasonEnd && lvo.nextContract != null) {
			startBtnBig.GetComponentInChildren<Text>().text = LM.getText("nextSeason");
		}

		// Retirement overrides the buttons set above, so this block must stay after them.
		if (lvo.retired) {
			nextTrans.gameObject.SetActive(false);
			transferBtn.gameObject.SetActive(false);
			startBtnBig.gameObject.SetActive(true);
			startBtnBig.GetComponentInChildren<Text>().text = LM.getText("retired");
		}

		Transform trans = transform.Find("Panel/top/Panel");
		trans.Find("nameTxt").GetComponent<Text>().text = LM.getText("name_", lvo.myPlayerName) + "   " + LM.getText("goalAndAssist", lvo.playerGoals, lvo.playerAssists);
		trans.Find("team/teamTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(lvo.myTeam).name + " " + LeagueConfProxy.instance.getLeagueVOByIndex(lvo.myLeagueIndex).name + " " + lvo.year;
		int star = TeamsConfigProxy.instance.getTeamVOByID(lvo.myTeam).star;
		trans.GetComponentInChildren<TeamStarBar>().star = star;
	}

	public void onMore() {
		if (_isHide) {
			return;
		}

		DelayCall.call((p) => {
			MoreView.create();
		}, hideDuration);
		onClose();
	}

	public void onSchedule() {
		if (_isHide) {
			return;
		}

		DelayCall.call((p) => {
			MailView.create();
		}, hideDuration);
		onClose();
	}

	public void onScorer() {
		if (_isHide) {
			return;
		}

		DelayCall.call((p) => {
			ItemView.create(ItemView.SHOES_TAB);
		}, hideDuration);
		onClose();
	}

	public void onLeaderBoard() {
		if (_isHide) {
			return;
		}
		// the cups are looked at: CupHint stops pointing at them
		Cookie.cupHint = true;

		DelayCall.call((p) => {
			LeagueAndCupInfoView.create();
		}, hideDuration);
		// Unlike the other handlers, this one also hides the top bar.
		TopMainView.instance.hide();
		onClose();
	}

	public void onCoinKick() {
		if (_isHide) {
			return;
		}

		DelayCall.call((p) => {
			ActivityView.create();
		}, hideDuration);
		onClose();
	}

	public void onTranster() {
		if (_isHide) {
			return;
		}

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		onClose();
		DelayCall.call((p) => {
			ContractListView.create();
		}, hideDuration);
	}

	public void onNextMatch() {
		if (_isHide) {
			return;
		}

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		// A retired player gets RetireView, and the hub stays open.
		if (lvo.retired) {
			RetireView.create();
			return;
		}
		EncounterVO vo = AllEncounterUtil.getEncounterVO(lvo.myTeam, lvo.round, lvo.myTeamStatus.leagueIndex);
		if (vo != null) {
			// Unread mail is checked only when a match exists; the season-end path checks mail
			// inside onNextSeason. The hint offers either the mail list or going on to the match.
			MailVO mvo = lvo.mails.Find(p => !p.readed);
			if (mvo != null) {
				MailHintView.create(() => {
					onSchedule();
				}, () => {
					confirmStartNextMatch();
				});
				return;
			}
		}

		confirmStartNextMatch();
	}

	void confirmStartNextMatch() {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// When both the season and every cup are over, this path starts the next season instead of
		// a match.
		if (vo.isAllSeasonEnd && CupSimulator.isAllCupEnd) {
			onNextSeason();
			return;
		}
		onClose();
		DelayCall.call((p) => {
			// The encounter is looked up when the delay fires and reaches ConfirmNextMatchView
			// through LeagueSession.instance.evo.
			EncounterVO evo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex);
			LeagueSession.instance.evo = evo;
			ConfirmNextMatchView.create(0);
		}, hideDuration);
	}

	void onNextSeason() {
		if (_isHide) {
			return;
		}

		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		MailVO mvo = vo.mails.Find(p => !p.readed);
		if (mvo != null) {
			Alert.create(LM.getText("haveUnreadMail"), () => {
				onSchedule();
			});
			return;
		}

		// After handleEndOfSeason the hub closes, and a new one is created 1.5 s later. That is
		// after the 0.96 s destroy, so OnDestroy has already cleared instance and the new hub's
		// Awake check passes.
		Alert.create(LM.getText("confirmNextSeason_"), () => {
			WorldSimulator.handleEndOfSeason();
			DelayCall.call((p) => {
				create();
			}, 1.5f);

			onClose();
		}, null, true);
	}

	public void onReplay() {
		if (_isHide) {
			return;
		}

		DelayCall.call((p) => {
			ReplayView.create(false);
		}, hideDuration);
		onClose();
	}

	public void onQuit() {
		if (_isHide) {
			return;
		}

		// On confirm, the hub hides, QuitLeagueCommand runs, and StartScene loads once the hide
		// delay has passed.
		Alert.create(LM.getText("quitConfirmAlert"), () => {
			onClose();
			new QuitLeagueCommand().excute();
			DelayCall.call((p) => {
				SceneManager.LoadScene("StartScene");
			}, hideDuration);
		}, null, true);
	}

	public void onClose() {
		// Setting _isHide makes every guarded handler return early, and disabling the raycaster
		// stops further clicks while the effects hide.
		_isHide = true;
		GetComponent<GraphicRaycaster>().enabled = false;
		UISlideEffect[] slideEffects = GetComponentsInChildren<UISlideEffect>();
		for (int i = 0; i < slideEffects.Length; i++) {
			slideEffects[i].hide(false);
		}

		UIZoomEffect[] zoomEffects = GetComponentsInChildren<UIZoomEffect>();
		for (int i = 0; i < zoomEffects.Length; i++) {
			zoomEffects[i].hide(false);
		}

		DelayCall.call((p) => {
			Destroy(gameObject);
		}, hideDuration);
		LeagueSession.instance.slidingUI();
	}

	/// <summary>
	/// Clearing instance lets the next create() pass the singleton check in Awake; a duplicate
	/// destroyed there leaves the live hub's instance alone.
	/// </summary>
	void OnDestroy() {
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// Number of rounds in the league the player's team is in now, read from the saved league state
	/// on each access.
	/// </summary>
	int totalRounds {
		get {
			LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
			return LeagueConfProxy.instance.getLeagueVOByIndex(lvo.myTeamStatus.leagueIndex).totalRounds;
		}
	}

	/// <summary>
	/// homeTeam picks team1, otherwise team2. The current round's encounter is looked up again on
	/// each call.
	/// </summary>
	public void onTeamInfo(bool homeTeam) {
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		EncounterVO vo = AllEncounterUtil.getEncounterVO(lvo.myTeam, lvo.round, lvo.myTeamStatus.leagueIndex);
		TeamInfoView.create(homeTeam ? vo.team1 : vo.team2, vo.leagueIndex, vo.cupID);
	}
}
