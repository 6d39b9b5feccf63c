/// <summary>
/// How the player's team and the player did in one cup.
/// </summary>
public class CupHistoryVO
{
	public int cupID;
	public int team;
	/// <summary>Final position, 1 = winner.</summary>
	public int order;
	public int playerGoals;
	public int playerAssists;
	public int goalOrder;
	public int assistOrder;
}
