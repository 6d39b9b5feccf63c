using System.Collections.Generic;

/// <summary>
/// The saved replays of each save slot, in PlayerPrefs.
/// </summary>
public class CookieForReplay
{
	public static List<ReplaySimpleData> getReplayList(int saveSlotID)
	{
		return CookieForLeague.read("replays_" + saveSlotID, new List<ReplaySimpleData>());
	}
}
