/// <summary>
/// The player's figures in one league round.
/// </summary>
public class RoundRecords
{
	public int playerGoals;
	public int playerMiss;
	public int assist;
	public int freeKickGoal;
	public int freeKickMiss;
	public int passSucess;
	public int passFail;
	public int dribbleSuccess;
	public int dribbleFail;
	public int myTeamGoals;
	public int opponentGoals;
	public int keyGoals;
	/// <summary>3 win, 1 draw, 0 loss.</summary>
	public int points;
	public bool isStarMan;
}
