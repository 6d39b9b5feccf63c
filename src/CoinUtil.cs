/// <summary>
/// The coin wallet of the career; counts coins got and spent as GemsUtil does for gems.
/// </summary>
public class CoinUtil
{
	public static int coin
	{
		get { return CookieForLeague.currentLeagueData.coin; }
	}

	public static void changeCoin(int value, bool saveNow = false)
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (value > 0) vo.gotCoins += value; else vo.usedCoins -= value;
		vo.coin = System.Math.Max(0, vo.coin + value);
		if (saveNow) CookieForLeague.saveCurrentLeague(true);
	}
}
