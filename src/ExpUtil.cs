/// <summary>
/// The player's experience and level. Level 1 starts at 0 exp; going from level L-1 to L takes
/// 20*L exp.
/// </summary>
public class ExpUtil
{
	/// <summary>Total exp needed for the level.</summary>
	public static int getExp(int level)
	{
		return 10 * (level - 1) * (level + 2);
	}

	public static int currentLevel
	{
		get
		{
			int exp = CookieForLeague.currentLeagueData.exp;
			int level = 1;
			while (exp >= getExp(level + 1)) level++;
			return level;
		}
	}

	public static void addExp(int exp, bool saveNow = false)
	{
		CookieForLeague.currentLeagueData.exp += exp;
		if (saveNow) CookieForLeague.saveCurrentLeague(true);
	}
}
