using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a round in which the player's team has no match, one frame after create: a pending cup
/// round is resolved for its teams, otherwise every league's matches of the round are simulated
/// and the round moves on. Then onDone; instance is set until then.
/// </summary>
public class SkipNoMeRound : MonoBehaviour
{
	public static SkipNoMeRound instance;

	Action _onDone;

	public static SkipNoMeRound create(Action onDone)
	{
		SkipNoMeRound s = new GameObject("SkipNoMeRound").AddComponent<SkipNoMeRound>();
		s._onDone = onDone;
		instance = s;
		return s;
	}

	IEnumerator Start()
	{
		yield return null;
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		CupStatusVO cup = CupEncounterUtil.getNextCup(vo.round);
		if (cup != null)
		{
			CupSimulator.handleRestTeamsResults(cup.round, cup.cupID);
			CupSimulator.handleEndOfRound(cup, true);
		}
		else
		{
			WorldSimulator.endRound(vo.round, vo);
		}
		CookieForLeague.saveCurrentLeague(true);
		instance = null;
		Destroy(gameObject);
		if (_onDone != null) _onDone();
	}
}
