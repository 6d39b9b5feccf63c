using System;

/// <summary>
/// Stand-in for the server-time source: no server is asked; it is always ready and both clocks
/// are this machine's UTC clock, in seconds since initDate.
/// </summary>
public class GMTTimer
{
	public static DateTime initDate = new DateTime(1970, 1, 1);

	static GMTTimer _instance;

	public static GMTTimer instance
	{
		get
		{
			if (_instance == null) _instance = new GMTTimer();
			return _instance;
		}
	}

	public bool isReady
	{
		get { return true; }
	}

	public double nowLocalSeconds
	{
		get { return (DateTime.UtcNow - initDate).TotalSeconds; }
	}

	public double nowServerSeconds
	{
		get { return nowLocalSeconds; }
	}
}
