using System.Threading;

/// <summary>
/// Writes a career to PlayerPrefs on a worker thread; instance is non-null while it runs.
/// </summary>
public class SaveLeagueThread
{
	public static SaveLeagueThread instance;

	public static void run(int slot, string data)
	{
		SaveLeagueThread t = new SaveLeagueThread();
		instance = t;
		new Thread(() =>
		{
			CookieForLeague.write(slot, data);
			Interlocked.CompareExchange(ref instance, null, t);
		}).Start();
	}
}
