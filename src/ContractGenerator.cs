/// <summary>
/// A team's contract offer for a season in a league: pay grows with the league's difficulty and
/// the team's stars; the table target is tighter for stronger teams (below 5 stars it is only to
/// keep the league, teamOrder -1); goal and assist targets follow the season length.
/// </summary>
public class ContractGenerator
{
	public ContractVO generate(int teamID, string leagueIndex)
	{
		TeamVO t = TeamsConfigProxy.instance.getTeamVOByID(teamID);
		LeagueVO l = LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex);
		ContractVO c = new ContractVO();
		c.salary = 20 * l.difficulty + 2 * t.star;
		c.goalAward = 5 * l.difficulty;
		c.assitAward = 3 * l.difficulty;
		c.transterFee = 50 * l.difficulty + 10 * t.star;
		c.finalAward = c.salary * l.totalRounds / 2;
		c.teamOrder = t.star >= 9 ? 1 : t.star >= 7 ? 3 : t.star >= 5 ? 6 : -1;
		c.goalNum = l.totalRounds / 3;
		c.assistNum = l.totalRounds / 4;
		c.goalRatio = 0.3f;
		c.passRatio = 0.6f;
		c.cupOrder = t.star >= 8 ? 4 : 0;
		return c;
	}
}
