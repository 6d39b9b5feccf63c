using System.Collections.Generic;

/// <summary>
/// One finished (or running) season of the player: his league rounds, table and scorer ranks, cups.
/// </summary>
public class HistroyVO
{
	public int season;
	public int year;
	public int team;
	public string leagueIndex;
	public int teamOrder;
	public int scorerOrder;
	public List<RoundRecords> roundRecords = new List<RoundRecords>();
	public List<CupHistoryVO> cupRecords = new List<CupHistoryVO>();
}
