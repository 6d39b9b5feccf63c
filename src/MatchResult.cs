/// <summary>
/// The result of a match and, for the player's own match, what he did in it.
/// </summary>
public class MatchResult
{
	public int team1;
	public int team2;
	public int team1Goals;
	public int team2Goals;
	public int playerGoals;
	public int playerAssist;
	public int passSucess;
	public int dribbleSucess;
	public int usedGems;
	public bool hitBullEye;
	public bool isManOfMatch;

	public bool isWin(int team)
	{
		return team == team1 ? team1Goals > team2Goals : team2Goals > team1Goals;
	}
}
