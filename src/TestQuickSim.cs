/*
 * Sets up league 0 and a cup and waits 2 seconds. It then times one quick-simulation pass that
 * plays every turn-1 fixture without the player's team, for each key of teamsStatus, and applies
 * each result to the league status, logging the seconds taken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestQuickSim : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		WorldSimulator.initLeague (0, 6, 1, "Hunter");
		CookieForLeague.setCurrentLeauge (0);
		CookieForLeague.currentLeagueData.myNationalTeam = 10000;

		CupSimulator.initCup ();
		QuickSimulateMatchUtil.initRandom ();
		yield return new WaitForSeconds (2.0f);
		float time = Time.realtimeSinceStartup;
		test ();
		Debug.Log (Time.realtimeSinceStartup - time);
	}

	void test(){
		LeagueStatusVO _leagueStatusVO = CookieForLeague.currentLeagueData;
		int teamW = _leagueStatusVO.myTeam;
		int turnIndex = 1;
		foreach (string k in _leagueStatusVO.teamsStatus.Keys) {
			List<EncounterVO> _l = LeagueEncounterUtil.getEncounterList (turnIndex, k);
			foreach (EncounterVO e in _l) {
				// Only fixtures that involve neither side of the player's team are simulated.
				if (e.team1 != teamW && e.team2 != teamW) {
					MatchResult _result = QuickSimulateMatchUtil.getResult (e.team1, e.team2, true, false);
					UpdateLeagueStatusCommand _command = new UpdateLeagueStatusCommand ();
					_command.excute (_result, _leagueStatusVO);
				}
			}
		}
	}
}
