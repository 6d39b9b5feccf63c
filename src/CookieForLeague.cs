using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// The career save slots in PlayerPrefs, one JSON text each, and the career being played.
/// A slot is named by its number, so setCurrentLeauge(0) and setCurrentLeauge("0") are one.
/// </summary>
public class CookieForLeague
{
	/// <summary>Public fields, no computed properties; shared objects (an equipped item) stay shared.</summary>
	public static readonly JsonSerializerOptions json = new JsonSerializerOptions
	{
		IncludeFields = true,
		IgnoreReadOnlyProperties = true,
		ReferenceHandler = ReferenceHandler.Preserve
	};

	static readonly object _lock = new object();

	public static LeagueStatusVO currentLeagueData { get; private set; }

	/// <summary>The slot last played; empty when there is no save.</summary>
	public static string lastUsedLeagueName
	{
		get { return PlayerPrefs.GetString("lastUsedLeague", ""); }
	}

	public static LeagueStatusVO getLeagueData(string name)
	{
		string s = PlayerPrefs.GetString("league_" + name, "");
		return s == "" ? null : JsonSerializer.Deserialize<LeagueStatusVO>(s, json);
	}

	public static void setCurrentLeauge(int slot)
	{
		setCurrentLeauge(slot.ToString());
	}

	public static void setCurrentLeauge(string name)
	{
		currentLeagueData = getLeagueData(name);
		PlayerPrefs.SetString("lastUsedLeague", name);
		PlayerPrefs.Save();
	}

	public static void clearCurrentLeagueData()
	{
		currentLeagueData = null;
	}

	/// <summary>
	/// Stores a newly made career in the slot (setCurrentLeauge(slot) then plays it).
	/// </summary>
	public static void saveLeague(int slot, LeagueStatusVO vo)
	{
		vo.saveSlotID = slot;
		write(vo.saveSlotID, JsonSerializer.Serialize(vo, json));
	}

	/// <summary>
	/// force saves at once; otherwise the data is written by a SaveLeagueThread.
	/// </summary>
	public static void saveCurrentLeague(bool force = false)
	{
		string s = JsonSerializer.Serialize(currentLeagueData, json);
		if (force)
		{
			write(currentLeagueData.saveSlotID, s);
		}
		else
		{
			SaveLeagueThread.run(currentLeagueData.saveSlotID, s);
		}
	}

	public static void write(int slot, string data)
	{
		lock (_lock)
		{
			PlayerPrefs.SetString("league_" + slot, data);
			PlayerPrefs.Save();
		}
	}
}
