/// <summary>
/// A won event match, kept so the event is not offered again.
/// </summary>
public class EventMatchResultVO
{
	public string id;
	public int myTeam;
	public int team1Goals;
	public int team2Goals;
}
