using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The saved replays of each save slot, in PlayerPrefs.
/// </summary>
public class CookieForReplay
{
	public static List<ReplaySimpleData> getReplayList(int saveSlotID)
	{
		string s = PlayerPrefs.GetString("replays_" + saveSlotID, "");
		return s == "" ? new List<ReplaySimpleData>() : JsonSerializer.Deserialize<List<ReplaySimpleData>>(s, CookieForLeague.json);
	}
}
