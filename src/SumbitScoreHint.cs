/*
 * Hides this hint in the league's opening state (no player goals, season one or earlier) and once
 * Cookie.submitScoreHint is set, which onClick does.
 */
using UnityEngine;

public class SumbitScoreHint : MonoBehaviour
{
	void Start()
	{
		if (CookieForLeague.currentLeagueData.playerGoals <= 0 && CookieForLeague.currentLeagueData.season <= 1)
		{
			gameObject.SetActive(false);
			return;
		}
		refresh();
	}

	void refresh()
	{
		if (Cookie.submitScoreHint)
		{
			gameObject.SetActive(false);
		}
	}

	public void onClick()
	{
		Cookie.submitScoreHint = true;
		refresh();
	}
}
