using System.Collections.Generic;

/// <summary>
/// A team's row in a league table or a cup (leagueIndex empty and cupID set for a cup row).
/// </summary>
public class TeamStatusVO
{
	public int id;
	public string leagueIndex;
	public int cupID;
	public int win;
	public int draw;
	public int lose;
	public int goals;
	public int beGoals;
	public int points;
	public List<SimpleRoundRecords> simpleRoundRecords = new List<SimpleRoundRecords>();
}
