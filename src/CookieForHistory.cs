using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// The finished seasons of each save slot, in PlayerPrefs.
/// </summary>
public class CookieForHistory
{
	public static List<HistroyVO> getHistory(int saveSlotID)
	{
		return CookieForLeague.read("history_" + saveSlotID, new List<HistroyVO>());
	}

	public static void addHistory(int saveSlotID, HistroyVO h)
	{
		List<HistroyVO> list = getHistory(saveSlotID);
		list.Add(h);
		CookieForLeague.store("history_" + saveSlotID, JsonSerializer.Serialize(list, CookieForLeague.json));
	}
}
