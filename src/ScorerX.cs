/// <summary>
/// One player's league (or cup) goals and assists this season, as the top-scorer lists show it.
/// </summary>
public class ScorerX
{
	public int team;
	public string name;
	public int goals;
	public int assits;
}
