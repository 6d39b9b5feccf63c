/// <summary>
/// An event of a simulated match (a goal attempt, the end of a half).
/// </summary>
public class MatchEventVO
{
	/// <summary>True when the attempt went in.</summary>
	public bool isWin;
}
