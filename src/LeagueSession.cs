using System;
using UnityEngine;

/// <summary>
/// The league scene's session: the current match and boosts, and the change events the screens
/// listen to (fields, so any screen may raise them). Its Start is the scene's start: it opens
/// the league hub, or the career set-up when there is no career.
/// </summary>
public class LeagueSession : MonoBehaviour
{
	public static LeagueSession instance;

	public static bool hasInstance
	{
		get { return instance != null; }
	}

	public EncounterVO evo;
	public BoostVO expBoost = new BoostVO();
	public BoostVO coinBoost = new BoostVO();
	/// <summary>Set after a reward ad, so no full-screen ad follows it.</summary>
	public bool showAwardAD;
	/// <summary>The league is saved on the next frame.</summary>
	public bool needSave;
	public bool isPracticeForCoinKick;

	public Action onEnergyChange = delegate { };
	public Action onCoinChange = delegate { };
	public Action onGemChange = delegate { };
	public Action onExpChange = delegate { };
	public Action onReplaySlotChange = delegate { };
	public Action onItemAdd = delegate { };
	public Action onBuyPack = delegate { };
	public Action onItemViewShow = delegate { };
	public Action onItemViewHide = delegate { };
	public Action onItemExpire = delegate { };

	void Awake()
	{
		// a practice's session, kept through the KickScene, ends with the next league scene
		if (instance != null && instance.isPracticeForCoinKick)
		{
			Destroy(instance.gameObject);
		}
		instance = this;
	}

	void Start()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// With no current career (a new one: PauseView.go clears it) the career set-up starts.
		if (vo == null)
		{
			ChooseDataSlotView.create(false);
			return;
		}
		// Once the season and the cups are over, the season's contract review (its continue opens
		// the hub) comes first until its award is got.
		if (vo.isAllSeasonEnd && CupSimulator.isAllCupEnd && !vo.finalAwardGot) ContractResultView.create(vo.myContract);
		else LeagueMainView.create();
	}

	void Update()
	{
		if (needSave && SaveLeagueThread.instance == null)
		{
			needSave = false;
			CookieForLeague.saveCurrentLeague();
		}
	}

	/// <summary>
	/// A sliding screen is leaving.
	/// </summary>
	public void slidingUI()
	{
		SoundManager.playSound(SoundManager.instance.slide);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
