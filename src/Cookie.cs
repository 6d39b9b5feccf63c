/*
 * Stores each game-wide flag in PlayerPrefs as an int, 1 for true and 0 for false. Every property
 * goes through get and set, so each change is saved to disk at once.
 */
using UnityEngine;

/// <summary>
/// Settings of the whole game (not of a career slot), in PlayerPrefs.
/// </summary>
public class Cookie
{
	public static bool noAds { get { return get("noAds"); } set { set("noAds", value); } }
	public static bool cupHint { get { return get("cupHint"); } set { set("cupHint", value); } }
	public static bool gameFirstStart { get { return get("gameFirstStart"); } set { set("gameFirstStart", value); } }
	public static bool submitScoreHint { get { return get("submitScoreHint"); } set { set("submitScoreHint", value); } }
	public static bool isGPConnectedBefore { get { return get("isGPConnectedBefore"); } set { set("isGPConnectedBefore", value); } }

	static bool get(string key)
	{
		// A key never written reads as false because the default is 0, and any stored value other
		// than 1 also reads as false.
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	static void set(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}
}
