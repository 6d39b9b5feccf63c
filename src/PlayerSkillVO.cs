/// <summary>
/// The player's five skills, each 0..100.
/// </summary>
public class PlayerSkillVO
{
	public int power;
	public int spin;
	public int drop;
	public int volly;
	public int dribble;

	public int total
	{
		get { return power + spin + drop + volly + dribble; }
	}
}
