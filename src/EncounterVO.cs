/// <summary>
/// One fixture: a league match, a cup match or a one-off event match.
/// </summary>
public class EncounterVO
{
	public int team1;
	public int team2;
	public int myTeam;
	public bool isLeague;
	public bool isEvent;
	public string leagueIndex;
	public int cupID;
	public EventVO eventVO;

	public bool isCup
	{
		get { return !isLeague && !isEvent; }
	}

	/// <summary>
	/// The title of the match: the event's name, or the competition and its round.
	/// </summary>
	public string getName(int round)
	{
		if (isEvent) return eventVO.name;
		if (isLeague) return LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).name + " " + LM.getText("round_", round);
		return CupConfProxy.instance.getCupVO(cupID).name + " " + CupSimulator.getRoundName(CupSimulator.getCupStatusVO(cupID), round);
	}
}
