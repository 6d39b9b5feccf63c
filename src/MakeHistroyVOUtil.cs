using System.Collections.Generic;

/// <summary>
/// The season's history of the player: his league round records, league, table place, scorer rank
/// and the cups he played (club or national team) with his place in each.
/// </summary>
public class MakeHistroyVOUtil
{
	public static HistroyVO make(LeagueStatusVO vo)
	{
		HistroyVO h = new HistroyVO();
		h.season = vo.season;
		h.year = vo.year;
		h.team = vo.myTeam;
		h.roundRecords = new List<RoundRecords>(vo.roundRecords);
		h.leagueIndex = vo.myLeagueIndex;
		h.teamOrder = StatisticsUtil.teamOrder;
		h.scorerOrder = StatisticsUtil.scorerOrder;
		List<CupStatusVO> cups = CupSimulator.getAllJoinedCups(vo.myTeam);
		cups.AddRange(CupSimulator.getAllJoinedCups(vo.myNationalTeam));
		cups.ForEach(c =>
		{
			int team = CupSimulator.getMyTeamByCup(c);
			CupHistoryVO r = new CupHistoryVO();
			r.cupID = c.cupID;
			r.team = team;
			r.order = CupSimulator.getOrder(team, c);
			r.playerGoals = c.playerGoals;
			r.playerAssists = c.playerAssists;
			r.goalOrder = CupSimulator.scorerOrder(c.cupID, team);
			r.assistOrder = CupSimulator.assistOrder(c.cupID, team);
			h.cupRecords.Add(r);
		});
		return h;
	}
}
