/// <summary>
/// One match a team played, seen from its side.
/// </summary>
public class SimpleRoundRecords
{
	public int round;
	public int myTeam;
	public int opponentTeam;
	public int myTeamGoals;
	public int opponentGoals;
}
