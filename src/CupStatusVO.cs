using System.Collections.Generic;

/// <summary>
/// One cup of the season: its entrants and tables, the knockout draw, the round reached and the
/// player's goals in it.
/// </summary>
public class CupStatusVO
{
	public int cupID;
	public int round = 1;
	public bool isCupEnd;
	public int replacedNationalTeam;
	public List<TeamStatusVO> teamsStatus = new List<TeamStatusVO>();
	public List<KnokoutTeam> knokoutTeams32 = new List<KnokoutTeam>();
	public List<KnokoutTeam> knokoutTeams16 = new List<KnokoutTeam>();
	public List<ScorerX> scorers = new List<ScorerX>();
	public int playerGoals;
	public int playerAssists;

	public CupVO info
	{
		get { return CupConfProxy.instance.getCupVO(cupID); }
	}
}
