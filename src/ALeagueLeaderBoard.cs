using UnityEngine;

/// <summary>
/// Base of the standings screens: the league list calls switchLeague, the back button close.
/// </summary>
public abstract class ALeagueLeaderBoard : MonoBehaviour
{
	public abstract void close();

	public abstract void switchLeague(string leagueIndex);
}
