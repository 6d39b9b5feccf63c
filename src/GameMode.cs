/// <summary>
/// What a kick match belongs to: the career, a challenge level or the academy.
/// </summary>
public enum GameMode
{
	LEAGUE,
	CHALLANGE,
	ACADEMY
}
