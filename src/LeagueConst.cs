/// <summary>
/// Career constants.
/// </summary>
public class LeagueConst
{
	/// <summary>The challenge levels ("competitions").</summary>
	public const GameMode GAME_MODEL_COMPETITIONS = GameMode.CHALLANGE;
}
