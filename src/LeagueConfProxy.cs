/*
 * Reads every league from conf/league/leagues when instance is first used, storing each by its
 * index in a dictionary for lookups and in a list for file-order walks, and tracking the highest
 * difficulty. Callers reach it only through instance.
 */
using System.Collections.Generic;

/// <summary>
/// Lazy singleton of the leagues in conf/league/leagues, keyed by index.
/// </summary>
public class LeagueConfProxy
{
    private static LeagueConfProxy _instance;

    /// <summary>
    /// A later row with the same index replaces the earlier one here, while both stay in
    /// leagueList.
    /// </summary>
    private Dictionary<string, LeagueVO> _dic = new Dictionary<string, LeagueVO>();

    /// <summary>Every league, in file order.</summary>
    public List<LeagueVO> leagueList = new List<LeagueVO>();

    /// <summary>
    /// Starts at 0, so it stays 0 when there are no leagues or none has a difficulty above zero.
    /// </summary>
    public int maxDifficulty;

    public LeagueConfProxy()
    {
        ConfUtil.items("conf/league/leagues").ForEach(x =>
        {
            LeagueVO vo = new LeagueVO();
            vo.index = ConfUtil.str(x, "index");
            vo.name = ConfUtil.str(x, "name");
            vo.nationID = ConfUtil.num(x, "nation");
            vo.difficulty = ConfUtil.num(x, "difficulty");
            vo.totalRounds = ConfUtil.num(x, "rounds");
            vo.upLeagueIndex = ConfUtil.str(x, "up");
            vo.downLeagueIndex = ConfUtil.str(x, "down");
            vo.upNum = ConfUtil.num(x, "upNum");
            vo.downNum = ConfUtil.num(x, "downNum");
            _dic[vo.index] = vo;
            leagueList.Add(vo);
            if (vo.difficulty > maxDifficulty)
            {
                maxDifficulty = vo.difficulty;
            }
        });
    }

    public static LeagueConfProxy instance
    {
        get
        {
            // The first access reads the config; later ones reuse that object.
            if (_instance == null)
            {
                _instance = new LeagueConfProxy();
            }
            return _instance;
        }
    }

    /// <summary>Null for an unknown index.</summary>
    public LeagueVO getLeagueVOByIndex(string index)
    {
        LeagueVO vo;
        // A null index is looked up as the empty string because Dictionary throws on a null key; a
        // miss leaves vo null.
        _dic.TryGetValue(index ?? string.Empty, out vo);
        return vo;
    }

    /// <summary>A new list of every league index, in file order.</summary>
    public List<string> getLeagueIndexList()
    {
        return leagueList.ConvertAll(p => p.index);
    }
}
