/*
 * Shows a standings table for one league, alongside a list of leagues to switch between, and
 * animates switching and closing. create sets leagueIndex before Start runs, and Start fills the
 * standings from StatisticsUtil.getSortedTeams. switchLeague then replaces them through a timed
 * coroutine while input is blocked.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LeagueLeaderboardView : ALeagueLeaderBoard {
	public SimpleVList leagueList;
	public string leagueIndex;
	float hideDuration = 1.1f;

	public static LeagueLeaderboardView create(string leagueIndex = "") {
		GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueLeaderboardView");
		GameObject go = GameObject.Instantiate(prefab);
		LeagueLeaderboardView view = go.GetComponent<LeagueLeaderboardView>();
		view.leagueIndex = leagueIndex;
		return view;
	}

	void Start() {
		leagueList.gameObject.SetActive(false);
		leagueList.dataProvider = DataProviderUtil.getDataProvier(LeagueConfProxy.instance.getLeagueIndexList());
		transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getSortedTeams(leagueIndex));
	}

	public override void close() {
		// Input is blocked while the title and rows hide, and the list is scrolled back to the
		// top. The object is destroyed 1 second later.
		GetComponentInParent<GraphicRaycaster>().enabled = false;
		transform.Find("title").GetComponent<UISlideEffect>().hide(SlideDirection.leftToRight, false);

		FBSocreRenderEffect[] arr = GetComponentsInChildren<FBSocreRenderEffect>();
		for (int i = 0; i < arr.Length; i++) {
			arr[i].hide();
		}

		GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1f;
		DelayCall.call((p) => {
			Destroy(gameObject);
		}, 1f);
	}

	public override void switchLeague(string leagueIndex) {
		this.leagueIndex = leagueIndex;
		Debug.Log("selected league " + leagueIndex);
		StartCoroutine(switchView());
	}

	/// <summary>
	/// Input stays off for the whole switch. The rows get 0.8 s to hide, the list stays empty for
	/// 0.06 s, and the new rows get 0.8 s before the raycaster is turned back on.
	/// </summary>
	IEnumerator switchView() {
		leagueList.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1f;
		GetComponent<GraphicRaycaster>().enabled = false;

		FBSocreRenderEffect[] arr = GetComponentsInChildren<FBSocreRenderEffect>();
		for (int i = 0; i < arr.Length; i++) {
			arr[i].hide();
		}

		yield return new WaitForSeconds(0.8f);
		// Setting the provider to null first empties the list, so the new teams are laid out
		// starting from no rows.
		transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider = null;
		yield return new WaitForSeconds(0.06f);
		transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getSortedTeams(leagueIndex));
		SoundManager.playSound(SoundManager.instance.slide);
		yield return new WaitForSeconds(0.8f);
		GetComponent<GraphicRaycaster>().enabled = true;
	}
}
