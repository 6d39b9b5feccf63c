/*
 * Fills one row of a league standings list from a TeamStatusVO and opens that team's details on
 * click. refreshView combines the row's team stats with the current league state from
 * CookieForLeague (the round and the player's team). It shows the promotion, relegation and cup
 * markers only after round 1.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LeagueLeaderBoardRender : ARender {
	public Sprite unionCupIcon;
	public Sprite championCupIcon;
	public Sprite libCupIcon;

	protected override void refreshView() {
		base.refreshView();
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		TeamStatusVO vo = data as TeamStatusVO;
		// renderOrder is zero-based, so the first row shows 1.
		transform.Find("Panel/info/orderTxt").GetComponent<Text>().text = (renderOrder + 1).ToString();
		transform.Find("Panel/info/nameTxt").GetComponent<Text>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.id).nick;
		int totalRounds = LeagueConfProxy.instance.getLeagueVOByIndex(vo.leagueIndex).totalRounds;
		// Played is the previous round number capped at the league length: round 5 shows 4, and
		// with totalRounds 38 a round of 40 still shows 38.
		transform.Find("Panel/pTxt").GetComponent<Text>().text = Mathf.Min(totalRounds, lvo.round - 1).ToString();
		transform.Find("Panel/wTxt").GetComponent<Text>().text = vo.win.ToString();
		transform.Find("Panel/dTxt").GetComponent<Text>().text = vo.draw.ToString();
		transform.Find("Panel/lTxt").GetComponent<Text>().text = vo.lose.ToString();
		transform.Find("Panel/gfTxt").GetComponent<Text>().text = vo.goals.ToString();
		transform.Find("Panel/gaTxt").GetComponent<Text>().text = vo.beGoals.ToString();
		// Goal difference as scored minus conceded: 12 scored and 15 conceded gives -3.
		transform.Find("Panel/gdTxt").GetComponent<Text>().text = (vo.goals - vo.beGoals).ToString();
		transform.Find("Panel/ptsTxt").GetComponent<Text>().text = vo.points.ToString();
		// The player's own team gets a colored row; every other row is white.
		transform.Find("Panel").GetComponent<Image>().color = vo.id == lvo.myTeam ? new Color(46f / 255, 233f / 255, 0, 1f) : Color.white;
		transform.Find("Panel/info/up").gameObject.SetActive(StatisticsUtil.isInUpgrade(vo.id) && lvo.round > 1);
		transform.Find("Panel/info/down").gameObject.SetActive(StatisticsUtil.isInDegrade(vo.id) && lvo.round > 1);
		int cupId = 0;
		List<CupVO> cups = CupConfProxy.instance.cupList;
		int order = StatisticsUtil.getTeamOrder(vo.id);
		// Takes the first non-national cup in cupList whose canJoin accepts this league and rank.
		// cupId stays 0 when none does, which hides the cup marker.
		for (int i = 0; i < cups.Count; i++) {
			if (cups[i].isNationalMatch) {
				continue;
			}

			if (cups[i].canJoin(vo.leagueIndex, order)) {
				cupId = cups[i].id;
				break;
			}
		}

		transform.Find("Panel/info/cup").gameObject.SetActive(cupId != 0 && lvo.round > 1);
		Sprite icon = championCupIcon;
		// The icon is picked by cup id; any other id keeps championCupIcon.
		if (cupId == 5) {
			icon = championCupIcon;
		}

		if (cupId == 6) {
			icon = unionCupIcon;
		}

		if (cupId == 7) {
			icon = libCupIcon;
		}

		transform.Find("Panel/info/cup").GetComponent<Image>().sprite = icon;
	}

	public override void onClickRender() {
		base.onClickRender();
		TeamStatusVO vo = data as TeamStatusVO;

		// Passes the league index from WorldSimulator rather than vo.leagueIndex, and cup 0.
		TeamInfoView.create(vo.id, WorldSimulator.getTeamLeagueIndex(vo.id), 0);
	}
}
