/// <summary>
/// One fixture of a round and, once played, its score.
/// </summary>
public class ScheduleVO
{
	public int round;
	public int team1;
	public int team2;
	public int team1Goals;
	public int team2Goals;
	public bool isDone;
}
