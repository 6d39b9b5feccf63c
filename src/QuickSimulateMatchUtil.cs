using System;

/// <summary>
/// Quick results from the teams' abilities: each side's goals are drawn from a Poisson law whose
/// mean grows with its ability lead, from one seeded Randomor shared by every simulation.
/// </summary>
public class QuickSimulateMatchUtil
{
	static Randomor _random;

	public static void initRandom()
	{
		_random = new Randomor(DateTime.Now.Ticks % 100000);
	}

	public static Randomor random
	{
		get
		{
			if (_random == null) initRandom();
			return _random;
		}
	}

	/// <summary>
	/// A random int in [min, max).
	/// </summary>
	public static int range(int min, int max)
	{
		return Math.Min(max - 1, min + (int)random.Range(0f, max - min));
	}

	/// <summary>
	/// Mean goals of a side: 1.2 between equals, about doubled (halved) for a 20-point lead
	/// (deficit) of clampledAblity; the home side gets +0.25 when homeAdvantage.
	/// </summary>
	public static float expectGoals(int team, int opponent, bool home)
	{
		float a = TeamsConfigProxy.instance.getTeamVOByID(team).clampledAblity;
		float b = TeamsConfigProxy.instance.getTeamVOByID(opponent).clampledAblity;
		return 1.2f * (float)Math.Exp((a - b) / 29f) + (home ? 0.25f : 0f);
	}

	public static int poisson(float mean)
	{
		double l = Math.Exp(-mean), p = 1;
		int k = -1;
		do
		{
			k++;
			p *= random.Range(0f, 1f);
		} while (p > l && k < 12);
		return k;
	}

	/// <summary>
	/// team1 plays at home when homeAdvantage. noDraw breaks a level score for the side with the
	/// higher mean (a coin flip weighted by the means), for matches that need a winner.
	/// </summary>
	public static MatchResult getResult(int team1, int team2, bool homeAdvantage, bool noDraw = false)
	{
		float e1 = expectGoals(team1, team2, homeAdvantage);
		float e2 = expectGoals(team2, team1, false);
		MatchResult r = new MatchResult();
		r.team1 = team1;
		r.team2 = team2;
		r.team1Goals = poisson(e1);
		r.team2Goals = poisson(e2);
		if (noDraw && r.team1Goals == r.team2Goals)
		{
			if (random.Range(0f, e1 + e2) < e1) r.team1Goals++; else r.team2Goals++;
		}
		return r;
	}
}
