/*
 * Builds the cup list once, when instance is first read, from the conf items. Each item becomes a
 * CupVO: its plain fields are copied, its leagueRounds text is parsed to ints, and each rule child
 * adds one CupEntryRule to teams. Later reads of instance reuse this list, and getCupVO searches
 * it by id.
 */
using System.Collections.Generic;
using XmlParser;

/// <summary>
/// Lazy singleton of the cups in conf/league/cups. An entry rule is written
/// <rule><league>1</league><min>1</min><max>8</max></rule>; leagueRounds as "2,4,6".
/// </summary>
public class CupConfProxy
{
    private static CupConfProxy _instance;

    public List<CupVO> cupList = new List<CupVO>();

    public CupConfProxy()
    {
        ConfUtil.items("conf/league/cups").ForEach(x =>
        {
            CupVO vo = new CupVO();
            vo.id = ConfUtil.num(x, "id");
            vo.name = ConfUtil.str(x, "name");
            vo.maxTeams = ConfUtil.num(x, "maxTeams");
            vo.zone = ConfUtil.num(x, "zone");
            vo.isWC = ConfUtil.flag(x, "isWC");
            vo.isNationalMatch = ConfUtil.flag(x, "national");
            vo.startYear = ConfUtil.num(x, "startYear");
            vo.intervalYear = ConfUtil.num(x, "interval");
            vo.groupNumInGroupStage = ConfUtil.num(x, "groups");
            vo.totalRoundsInGroupStage = ConfUtil.num(x, "groupRounds");
            vo.totalRounds = ConfUtil.num(x, "rounds");
            vo.have3rdMatch = ConfUtil.flag(x, "third");
            // Every cup item needs a leagueRounds value. A missing tag reads as "", which splits
            // to one empty entry, and int.Parse throws on it. "2,4,6" gives 2, 4, 6.
            ConfUtil.list(x, "leagueRounds").ForEach(p => vo.leagueRounds.Add(int.Parse(p)));
            XMLNodeList rules = x.GetNodeList("rule");
            // A cup without rule children leaves teams empty.
            for (int i = 0; rules != null && i < rules.Count; i++)
            {
                XMLNode r = rules[i] as XMLNode;
                CupEntryRule rule = new CupEntryRule();
                rule.leagueDex = ConfUtil.str(r, "league");
                rule.minOrder = ConfUtil.num(r, "min");
                rule.maxOrder = ConfUtil.num(r, "max");
                vo.teams.Add(rule);
            }
            cupList.Add(vo);
        });
    }

    public static CupConfProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CupConfProxy();
            }
            return _instance;
        }
    }

    /// <summary>Null for an unknown id.</summary>
    public CupVO getCupVO(int cupID)
    {
        // Find returns the first match, so with duplicate ids the earlier item wins.
        return cupList.Find(p => p.id == cupID);
    }
}
