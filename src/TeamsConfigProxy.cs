using System.Collections.Generic;
using XmlParser;

/// <summary>
/// Lazy singleton of the teams in conf/league/teams, keyed by id.
/// </summary>
public class TeamsConfigProxy
{
    private static TeamsConfigProxy _instance;

    private Dictionary<int, TeamVO> _dic = new Dictionary<int, TeamVO>();

    /// <summary>Every club, in file order.</summary>
    public List<TeamVO> teamList = new List<TeamVO>();

    public List<TeamVO> nationalTeamList = new List<TeamVO>();

    public TeamsConfigProxy()
    {
        ConfUtil.items("conf/league/teams").ForEach(x =>
        {
            TeamVO vo = new TeamVO();
            vo.id = ConfUtil.num(x, "id");
            vo.name = ConfUtil.str(x, "name");
            vo.nick = ConfUtil.str(x, "nick");
            vo.ability = ConfUtil.num(x, "ability");
            vo.initLeagueIndex = ConfUtil.str(x, "league");
            vo.isNationalTeam = vo.initLeagueIndex.Length == 0;
            vo.nationID = vo.isNationalTeam ? vo.id : LeagueConfProxy.instance.getLeagueVOByIndex(vo.initLeagueIndex).nationID;
            vo.group2018 = ConfUtil.num(x, "group2018");
            vo.needPlayerLevel = ConfUtil.num(x, "level");
            vo.kit = ConfUtil.num(x, "kit");
            vo.attackPlayers = ConfUtil.list(x, "att");
            vo.middlePlayers = ConfUtil.list(x, "mid");
            _dic[vo.id] = vo;
            (vo.isNationalTeam ? nationalTeamList : teamList).Add(vo);
        });
    }

    public static TeamsConfigProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TeamsConfigProxy();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Null for an unknown id. The player's own team in the current career comes back with the
    /// custom name and players of its CustomTeamVO (the kit is left to the callers).
    /// </summary>
    public TeamVO getTeamVOByID(int id)
    {
        TeamVO vo;
        if (!_dic.TryGetValue(id, out vo))
        {
            return null;
        }
        LeagueStatusVO league = CookieForLeague.currentLeagueData;
        CustomTeamVO custom = league == null ? null : league.customTeamVO;
        if (custom == null || custom.teamID != id || string.IsNullOrEmpty(custom.name))
        {
            return vo;
        }
        TeamVO res = vo.copy();
        res.name = custom.name;
        res.attackPlayers = custom.attackPlayers;
        res.middlePlayers = custom.middlePlayers;
        return res;
    }
}
