using UnityEngine;

/// <summary>
/// The career's energy: at most 6, one point back every 30 minutes (15 with energyRecoverFast),
/// counted on GMTTimer's clock, so it also recovers while the game is closed.
/// </summary>
public class EnergyControler
{
	public const int MAX_ENERGY = 6;

	static EnergyControler _instance;

	public static EnergyControler instance
	{
		get
		{
			if (_instance == null) init();
			return _instance;
		}
	}

	public static void init()
	{
		_instance = new EnergyControler();
	}

	LeagueStatusVO vo
	{
		get { return CookieForLeague.currentLeagueData; }
	}

	double recoverSeconds
	{
		get { return vo.energyRecoverFast ? 900 : 1800; }
	}

	/// <summary>
	/// Adds the points recovered since energyTime; a full bar keeps energyTime at now.
	/// </summary>
	void recover()
	{
		double now = GMTTimer.instance.nowLocalSeconds;
		int n = (int)((now - vo.energyTime) / recoverSeconds);
		vo.energy = Mathf.Min(MAX_ENERGY, vo.energy + n);
		vo.energyTime = vo.energy >= MAX_ENERGY ? now : vo.energyTime + n * recoverSeconds;
	}

	public int currentEnergy
	{
		get
		{
			recover();
			return vo.energy;
		}
	}

	/// <summary>Seconds until the bar is full again.</summary>
	public long getTotalLeftTime()
	{
		recover();
		if (vo.energy >= MAX_ENERGY) return 0;
		return (long)((MAX_ENERGY - vo.energy) * recoverSeconds - (GMTTimer.instance.nowLocalSeconds - vo.energyTime));
	}

	public void addEnergy(int num, bool saveNow)
	{
		recover();
		vo.energy = Mathf.Min(MAX_ENERGY, vo.energy + num);
		if (saveNow) CookieForLeague.saveCurrentLeague(true);
	}

	public void costOneEnergy(bool saveNow)
	{
		recover();
		if (vo.energy > 0) vo.energy--;
		if (saveNow) CookieForLeague.saveCurrentLeague(true);
	}
}
