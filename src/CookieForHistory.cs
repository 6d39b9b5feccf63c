using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The finished seasons of each save slot, in PlayerPrefs.
/// </summary>
public class CookieForHistory
{
	public static List<HistroyVO> getHistory(int saveSlotID)
	{
		string s = PlayerPrefs.GetString("history_" + saveSlotID, "");
		return s == "" ? new List<HistroyVO>() : JsonSerializer.Deserialize<List<HistroyVO>>(s, CookieForLeague.json);
	}

	public static void addHistory(int saveSlotID, HistroyVO h)
	{
		List<HistroyVO> list = getHistory(saveSlotID);
		list.Add(h);
		PlayerPrefs.SetString("history_" + saveSlotID, JsonSerializer.Serialize(list, CookieForLeague.json));
		PlayerPrefs.Save();
	}
}
