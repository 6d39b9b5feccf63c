/// <summary>
/// Time formatting.
/// </summary>
public class TimeUtil
{
	/// <summary>Seconds as h:mm:ss, e.g. 3725 gives "1:02:05".</summary>
	public static string GetTimeString(long seconds)
	{
		return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
	}
}
