using System.Collections.Generic;

/// <summary>
/// Fixtures. A league's season is a double round robin (makeSchedule) kept in
/// LeagueStatusVO.schedules; cup groups use the same round robin over their teams.
/// </summary>
public class LeagueEncounterUtil
{
	/// <summary>
	/// The league's matches of the round (team1 at home); empty past the season's last round.
	/// </summary>
	public static List<EncounterVO> getEncounterList(int round, string leagueIndex)
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		return vo.schedules[leagueIndex].FindAll(p => p.round == round).ConvertAll(p =>
		{
			EncounterVO e = toEncounter(p);
			e.isLeague = true;
			e.leagueIndex = leagueIndex;
			e.myTeam = vo.myTeam;
			return e;
		});
	}

	/// <summary>
	/// The round's matches of a round robin over teams (a cup group).
	/// </summary>
	public static List<EncounterVO> getEncounterList(int round, List<int> teams)
	{
		return makeSchedule(teams).FindAll(p => p.round == round).ConvertAll(toEncounter);
	}

	static EncounterVO toEncounter(ScheduleVO s)
	{
		EncounterVO e = new EncounterVO();
		e.team1 = s.team1;
		e.team2 = s.team2;
		return e;
	}

	/// <summary>
	/// The team's league match of the round, or null (season over, or its rest round).
	/// </summary>
	public static EncounterVO getEncounterVO(int team, int round, string leagueIndex)
	{
		return getEncounterList(round, leagueIndex).Find(p => p.team1 == team || p.team2 == team);
	}

	/// <summary>
	/// Double round robin by the circle method over the teams in their order: every team meets
	/// every other once in rounds 1..n-1 and again, home and away swapped, in rounds n..2(n-1).
	/// An odd count gets a rest slot, so each round one team has no match.
	/// </summary>
	public static List<ScheduleVO> makeSchedule(List<int> teams)
	{
		List<ScheduleVO> list = new List<ScheduleVO>();
		List<int> ids = new List<int>(teams);
		if (ids.Count % 2 == 1) ids.Add(-1);
		int n = ids.Count;
		for (int round = 1; round <= 2 * (n - 1); round++)
		{
			bool second = round > n - 1;
			int r = (second ? round - (n - 1) : round) - 1;
			for (int i = 0; i < n / 2; i++)
			{
				// Slot 0 stays put, the others turn one place each round.
				int a = i == 0 ? ids[0] : ids[1 + (i - 1 + r) % (n - 1)];
				int b = ids[1 + (n - 2 - i + r) % (n - 1)];
				if (a < 0 || b < 0) continue;
				// The fixed team alternates home and away from round to round.
				bool swap = (i == 0 && r % 2 == 1) != second;
				ScheduleVO s = new ScheduleVO();
				s.round = round;
				s.team1 = swap ? b : a;
				s.team2 = swap ? a : b;
				list.Add(s);
			}
		}
		return list;
	}
}
