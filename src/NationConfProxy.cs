/*
 * Reads each row of conf/league/nations once, when instance is first used, and puts the same
 * NationVO object into both the id map and the ordered nationList, so an object found either way
 * is shared.
 */
using System.Collections.Generic;

/// <summary>
/// Lazy singleton of the nations in conf/league/nations, keyed by id.
/// </summary>
public class NationConfProxy
{
    private static NationConfProxy _instance;

    private Dictionary<int, NationVO> _dic = new Dictionary<int, NationVO>();

    /// <summary>Every nation, in file order.</summary>
    public List<NationVO> nationList = new List<NationVO>();

    public NationConfProxy()
    {
        ConfUtil.items("conf/league/nations").ForEach(x =>
        {
            NationVO vo = new NationVO();
            vo.id = ConfUtil.num(x, "id");
            vo.name = ConfUtil.str(x, "name");
            // The flag path comes from the id, not the file: id 7 gives "flags/7".
            vo.icon = "flags/" + vo.id;
            vo.zone = ConfUtil.num(x, "zone");
            // A repeated id replaces the earlier map entry while nationList keeps both rows, so
            // getNationByID returns the last one read.
            _dic[vo.id] = vo;
            nationList.Add(vo);
        });
    }

    public static NationConfProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NationConfProxy();
            }
            return _instance;
        }
    }

    /// <summary>Null for an unknown id.</summary>
    public NationVO getNationByID(int id)
    {
        NationVO vo;
        _dic.TryGetValue(id, out vo);
        return vo;
    }
}
