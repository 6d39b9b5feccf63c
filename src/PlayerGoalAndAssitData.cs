/// <summary>
/// A player's goals and assists in a match, for the highlights list.
/// </summary>
public class PlayerGoalAndAssitData
{
	public int team;
	public string name;
	public int goals;
	public int assist;
}
