/*
 * Lets the player rename their team and themselves, set two attack and two middle player names,
 * and pick a kit, all stored as the league save's customTeamVO. The fields are filled from the
 * team's config, and onOk validates them and writes a new CustomTeamVO. The save is written in
 * OnDestroy only when something changed. Editing the kit hides this canvas while ChooseKitView is
 * open, and avg brings it back. Closing destroys the view after one second and opens MoreView.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


public class CustomTeamView : MonoBehaviour
{
	public Color enableColor;
	public Color disableColor;
	public InputField f1;
	public InputField f2;
	public InputField m1;
	public InputField m2;
	public InputField teamNameTxt;
	public InputField myNameTxt;
	public Image kitIcon;

	public static CustomTeamView create ()
	{
		GameObject asset = Resources.Load<GameObject> ("ui/league/CustomTeamView");
		GameObject go = UnityEngine.Object.Instantiate (asset);
		CustomTeamView view = go.GetComponent<CustomTeamView> ();
		return view;
	}

	void Start ()
	{
		refreshView ();

	}

	void refreshView ()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		TeamVO vo = TeamsConfigProxy.instance.getTeamVOByID (statusVO.myTeam);

		teamNameTxt.text = vo.name;
		myNameTxt.text = statusVO.myPlayerName;

		f1.text = vo.attackPlayers [0];
		f2.text = vo.attackPlayers [1];
		m1.text = vo.middlePlayers [0];
		m2.text = vo.middlePlayers [1];

		// A custom kit above 0 overrides the team's config kit; 0 means no custom kit is set.
		int kitIndex = TeamsConfigProxy.instance.getTeamVOByID (CookieForLeague.currentLeagueData.myTeam).kit;
		if (CookieForLeague.currentLeagueData.customTeamVO.kit > 0)
		{
			kitIndex = CookieForLeague.currentLeagueData.customTeamVO.kit;
		}
		kitIcon.sprite = Resources.Load<Sprite> ("kits/" + kitIndex);
	}

	/// <summary>
	/// Colors an empty field with disableColor and a filled one with enableColor, so the player can
	/// also see which field is missing.
	/// </summary>
	bool checkText (InputField txt)
	{
		if (txt.text.Length == 0)
		{
			txt.GetComponent<Image> ().color = disableColor;
			return false;
		}
		txt.GetComponent<Image> ().color = enableColor;
		return true;
	}

	private bool _changed;

	public void onEditKit ()
	{
		GetComponent<Canvas> ().enabled = false;

		EncounterVO evo = AllEncounterUtil.getEncounterVO (CookieForLeague.currentLeagueData.myTeam,
			                  CookieForLeague.currentLeagueData.round,
			                  CookieForLeague.currentLeagueData.myTeamStatus.leagueIndex);
		bool IsNationalMatch = false;
		if (evo != null && !evo.isLeague)
		{
			bool isNationalMatch = CupConfProxy.instance.getCupVO (evo.cupID).isNationalMatch;
			if (isNationalMatch)
			{
				IsNationalMatch = true;
			}

		}

		var view = ChooseKitView.create (ChooseKitViewType.CUSTOME_LEAGUE);
		view.onClose += avg;
	}

	public void onOk ()
	{
		// Each field is checked in its own statement rather than chained with &&, so every empty
		// field is highlighted at once, not just the first.
		bool enable = true;
		if (!checkText (myNameTxt))
		{
			enable = false;
		}
		if (!checkText (teamNameTxt))
		{
			enable = false;
		}
		if (!checkText (f1))
		{
			enable = false;
		}
		if (!checkText (f2))
		{
			enable = false;
		}
		if (!checkText (m1))
		{
			enable = false;
		}
		if (!checkText (m2))
		{
			enable = false;
		}

		if (!enable)
		{
			SoundManager.playSound (SoundManager.instance.academyLoseSound);
			return;
		}
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		CustomTeamVO vo = new CustomTeamVO ();
		vo.teamID = statusVO.myTeam;
		vo.name = teamNameTxt.text;
		vo.attackPlayers = new List<string> ();
		vo.attackPlayers.Add (f1.text);
		vo.attackPlayers.Add (f2.text);
		vo.middlePlayers = new List<string> ();
		vo.middlePlayers.Add (m1.text);
		vo.middlePlayers.Add (m2.text);
		// The kit is carried over from the current customTeamVO, the same value avg reads after
		// the kit chooser closes.
		vo.kit = CookieForLeague.currentLeagueData.customTeamVO.kit;

		statusVO.myPlayerName = myNameTxt.text;

		statusVO.customTeamVO = vo;
		// Marks the save as changed, so OnDestroy writes it when the view is destroyed after
		// close.
		_changed = true;
		close ();
		SoundManager.playSound (SoundManager.instance.btnClickSound);
	}

	public void reset ()
	{
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;

		statusVO.customTeamVO.kit = 0;

		statusVO.customTeamVO = new CustomTeamVO ();
		_changed = true;
		refreshView ();

		SoundManager.playSound (SoundManager.instance.selectSomething);
	}

	public void onCancel ()
	{

		close ();
		SoundManager.playSound (SoundManager.instance.btnClickSound);
	}

	private void close ()
	{
		// Input is blocked at once, so no second click lands while the hide effects play during
		// the one-second wait before destruction.
		GetComponentInChildren<UnityEngine.UI.GraphicRaycaster> ().enabled = false;
		GetComponentInChildren<UIZoomEffect> ().hide ();
		GetComponentInChildren<UISlideEffect> ().hide ();

		DelayCall.call ((p) =>
		{
			GameObject.Destroy (gameObject);
			MoreView.create ();
		}, 1f);
		LeagueSession.instance.slidingUI ();
	}

	private void OnDestroy ()
	{
		if (_changed)
			CookieForLeague.saveCurrentLeague (true);
	}

	/// <summary>
	/// Called when the kit chooser closes. It shows the new kit, keeping what was typed, and fades
	/// the view back in from transparent.
	/// </summary>
	private void avg ()
	{
		int kitIndex = CookieForLeague.currentLeagueData.customTeamVO.kit;
		kitIcon.sprite = Resources.Load<Sprite> ("kits/" + (kitIndex > 0 ? kitIndex : TeamsConfigProxy.instance.getTeamVOByID (CookieForLeague.currentLeagueData.myTeam).kit));
		GetComponent<Canvas> ().enabled = true;
		this.GetComponent<CanvasGroup> ().alpha = 0f;
		GetComponent<CanvasGroup> ().DOFade (1f, 0.65f);

	}
}
