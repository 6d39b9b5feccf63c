/// <summary>
/// A team placed in a cup group (0-based) of the draw.
/// </summary>
public class KnokoutTeam
{
	public int group;
	public int team;
}
