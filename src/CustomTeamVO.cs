using System.Collections.Generic;

/// <summary>
/// The player's own names for his club; kit 0 = the club's own kit.
/// </summary>
public class CustomTeamVO
{
	public int teamID;
	public string name;
	public List<string> attackPlayers;
	public List<string> middlePlayers;
	public int kit;
}
