using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The live quick match behind MatchSimulateView (on the same object). startMatch draws the
/// full-time score from the teams' abilities (QuickSimulateMatchUtil) and spreads the goals over
/// the 90 minutes; the clock then runs one minute per timeScale seconds (1, 0.5 or 0.1), a goal
/// updates result and calls the view's handleGoalEvent, and each period's end stops the clock and
/// calls hanldeFirstHalfEndEvent, hanldeSecondHalfEndEvent or hanldeETEndEvent; the view resumes it
/// with startSecondHalf / startExtraMatch. A goal of the player's team is his own 30% of the time
/// and his assist another 25%.
/// </summary>
public class MatchSimulator : MonoBehaviour
{
	public static MatchSimulator instance;

	public int team1;
	public int team2;
	public int myTeam;
	public int enemeyTeam;
	public EncounterVO evo;
	public MatchResult result;
	public List<ReplaySimpleData> replays = new List<ReplaySimpleData>();
	public float timeScale = 0.5f;
	public bool paused;
	public int currentTime;
	public bool isFirstHalf = true;
	public bool isExtraMatchTime;

	MatchSimulateView _view;
	// Each goal: {period 0/1/2, minute, team}.
	List<int[]> _goals = new List<int[]>();
	int _period;
	int _length;
	bool _running;
	float _clock;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public void startMatch(int team1, int team2, int myTeam, EncounterVO evo)
	{
		instance = this;
		_view = GetComponent<MatchSimulateView>();
		this.team1 = team1;
		this.team2 = team2;
		this.myTeam = myTeam;
		this.evo = evo;
		enemeyTeam = myTeam == team1 ? team2 : team1;
		result = new MatchResult();
		result.team1 = team1;
		result.team2 = team2;
		result.passSucess = QuickSimulateMatchUtil.range(0, 6);
		result.dribbleSucess = QuickSimulateMatchUtil.range(0, 4);
		MatchResult plan = QuickSimulateMatchUtil.getResult(team1, team2, evo.isLeague);
		addGoals(plan, false);
		startPeriod(0, 45);
	}

	/// <summary>
	/// Extra time keeps each goal of the drawn score with a chance of 1/3.
	/// </summary>
	void addGoals(MatchResult plan, bool extra)
	{
		for (int i = 0; i < plan.team1Goals + plan.team2Goals; i++)
		{
			if (extra && QuickSimulateMatchUtil.random.Range(0f, 1f) >= 1f / 3) continue;
			int minute = QuickSimulateMatchUtil.range(1, extra ? 31 : 91);
			int team = i < plan.team1Goals ? team1 : team2;
			_goals.Add(extra ? new int[] { 2, minute, team } : new int[] { minute > 45 ? 1 : 0, minute > 45 ? minute - 45 : minute, team });
		}
	}

	void startPeriod(int period, int length)
	{
		_period = period;
		_length = length;
		currentTime = 0;
		_clock = 0;
		_running = true;
	}

	public void startSecondHalf()
	{
		isFirstHalf = false;
		startPeriod(1, 45);
	}

	public void startExtraMatch()
	{
		isExtraMatchTime = true;
		addGoals(QuickSimulateMatchUtil.getResult(team1, team2, false), true);
		startPeriod(2, 30);
	}

	/// <summary>
	/// Extra time is due, once, when a cup knockout tie is level after its deciding match: a
	/// single match, or a second leg level on aggregate and on away goals.
	/// </summary>
	public bool needEXMatch(EncounterVO evo)
	{
		if (isExtraMatchTime || !evo.isCup) return false;
		CupStatusVO cup = CupSimulator.getCupStatusVO(evo.cupID);
		bool second = CupSimulator.isSecondRoundInKnouts(cup.round, cup);
		if (cup.round <= cup.info.totalRoundsInGroupStage || (!second && CupSimulator.isSecondRoundInKnouts(cup.round + 1, cup))) return false;
		bool home = myTeam == team1;
		int mine = home ? result.team1Goals : result.team2Goals;
		int theirs = home ? result.team2Goals : result.team1Goals;
		if (!second) return CupSimulator.compareTie(mine, theirs, 0, 0, false) == 0;
		List<SimpleRoundRecords> legs = CupSimulator.myTeamStatus(evo.cupID).simpleRoundRecords;
		SimpleRoundRecords first = legs[legs.Count - 1];
		return CupSimulator.compareTie(mine + first.myTeamGoals, theirs + first.opponentGoals, home ? first.myTeamGoals : mine, home ? theirs : first.opponentGoals, true) == 0;
	}

	void Update()
	{
		if (paused) return;
		_clock += Time.deltaTime;
		while (_running && _clock >= timeScale)
		{
			_clock -= timeScale;
			tick();
		}
	}

	void tick()
	{
		currentTime++;
		_goals.FindAll(g => g[0] == _period && g[1] == currentTime).ForEach(g => goal(g[2]));
		if (currentTime < _length) return;
		_running = false;
		result.isManOfMatch = result.playerGoals * 2 + result.playerAssist >= 3;
		MatchEventVO e = new MatchEventVO();
		if (_period == 0) _view.hanldeFirstHalfEndEvent(e);
		else if (_period == 1) _view.hanldeSecondHalfEndEvent(e);
		else _view.hanldeETEndEvent(e);
	}

	void goal(int team)
	{
		if (team == team1) result.team1Goals++; else result.team2Goals++;
		if (team == myTeam)
		{
			float r = QuickSimulateMatchUtil.random.Range(0f, 1f);
			if (r < 0.3f) result.playerGoals++;
			else if (r < 0.55f) result.playerAssist++;
		}
		MatchEventVO e = new MatchEventVO();
		e.isWin = true;
		_view.handleGoalEvent(e);
	}
}
