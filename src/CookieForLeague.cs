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

	/// <summary>Held by every write; SaveLeagueThread holds it from taking a pending text until it is written.</summary>
	internal static readonly object _lock = new object();

	public static LeagueStatusVO currentLeagueData { get; private set; }

	/// <summary>The slot last played; empty when there is no save.</summary>
	public static string lastUsedLeagueName
	{
		get { return PlayerPrefs.GetString("lastUsedLeague", ""); }
	}

	public static LeagueStatusVO getLeagueData(string name)
	{
		return read<LeagueStatusVO>("league_" + name, null);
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
		SaveLeagueThread.writeNow(vo.saveSlotID, JsonSerializer.Serialize(vo, json));
	}

	/// <summary>
	/// force saves at once (and drops an older background save still pending); otherwise the data
	/// is written by the SaveLeagueThread.
	/// </summary>
	public static void saveCurrentLeague(bool force = false)
	{
		string s = JsonSerializer.Serialize(currentLeagueData, json);
		if (force)
		{
			SaveLeagueThread.writeNow(currentLeagueData.saveSlotID, s);
		}
		else
		{
			SaveLeagueThread.run(currentLeagueData.saveSlotID, s);
		}
	}

	public static void write(int slot, string data)
	{
		store("league_" + slot, data);
	}

	/// <summary>The JSON text under key, or empty when there is none.</summary>
	internal static T read<T>(string key, T empty)
	{
		string s = PlayerPrefs.GetString(key, "");
		return s == "" ? empty : JsonSerializer.Deserialize<T>(s, json);
	}

	internal static void store(string key, string data)
	{
		lock (_lock)
		{
			PlayerPrefs.SetString(key, data);
			PlayerPrefs.Save();
		}
	}
}
