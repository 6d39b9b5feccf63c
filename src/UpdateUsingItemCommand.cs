/// <summary>
/// After a match: each item in use that has not expired counts one more used round, and a
/// round-limited one loses a round.
/// </summary>
public class UpdateUsingItemCommand
{
	public void excute(bool saveNow)
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		vo.usingItems.ForEach(p =>
		{
			if (p.expired) return;
			p.totalUsedRounds++;
			if (p.useRoundsExpire) p.leftRounds--;
		});
		if (saveNow) CookieForLeague.saveCurrentLeague(true);
	}
}
