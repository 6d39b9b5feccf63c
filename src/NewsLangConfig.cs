using System.Collections.Generic;

/// <summary>
/// Lazy singleton of the between-round news texts in conf/league/news, keyed by situation:
/// {0} team, {1} league, {2} table position, {3} player name, {4} rounds played.
/// </summary>
public class NewsLangConfig
{
    private static NewsLangConfig _instance;

    private Dictionary<string, string> _dic = new Dictionary<string, string>();

    public NewsLangConfig()
    {
        ConfUtil.items("conf/league/news").ForEach(x => _dic[ConfUtil.str(x, "id")] = ConfUtil.str(x, "text"));
    }

    public static NewsLangConfig instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NewsLangConfig();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The news before the next round of the player's league: the season start in round 1, then
    /// by the team's place (top, promotion zone, relegation zone, else mid-table). Null if the
    /// file has no text for it.
    /// </summary>
    public string getEnableNews(LeagueStatusVO vo)
    {
        int team = vo.myTeam;
        string index = WorldSimulator.getTeamLeagueIndex(team);
        List<TeamStatusVO> sorted = index == null ? null : StatisticsUtil.getSortedTeams(index);
        string key = "mid";
        if (vo.round == 1)
        {
            key = "first";
        }
        else if (StatisticsUtil.getTeamOrder(team, sorted) == 1)
        {
            key = "top";
        }
        else if (StatisticsUtil.isInUpgrade(team, sorted))
        {
            key = "up";
        }
        else if (StatisticsUtil.isInDegrade(team, sorted))
        {
            key = "down";
        }
        string text;
        if (!_dic.TryGetValue(key, out text))
        {
            return null;
        }
        return string.Format(text, TeamsConfigProxy.instance.getTeamVOByID(team).name,
            LeagueConfProxy.instance.getLeagueVOByIndex(vo.myLeagueIndex).name,
            StatisticsUtil.getTeamOrder(team, sorted), vo.myPlayerName, vo.round - 1);
    }
}
