/// <summary>
/// Leaving the career for the start page: the league is saved so Continue picks it up.
/// </summary>
public class QuitLeagueCommand
{
	public void excute()
	{
		CookieForLeague.saveCurrentLeague(true);
	}
}
