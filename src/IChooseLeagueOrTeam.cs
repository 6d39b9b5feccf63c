/// <summary>
/// A chooser that TextRender and TeamRenderWithStar rows report to: the team id as text, or the
/// league index.
/// </summary>
public interface IChooseLeagueOrTeam
{
	void onSelectTeamOrLeague(string id);
}
