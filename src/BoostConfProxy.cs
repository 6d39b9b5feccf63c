/*
 * Builds a BoostVO for each entry in conf/league/boosts when instance is first read, and keeps
 * them all in itemList; getItemVOByID searches that list.
 */
using System.Collections.Generic;

/// <summary>Lazy singleton of the boosts in conf/league/boosts (ids 100 up).</summary>
public class BoostConfProxy
{
    private static BoostConfProxy _instance;

    public List<BoostVO> itemList = new List<BoostVO>();

    public BoostConfProxy()
    {
        ConfUtil.items("conf/league/boosts").ForEach(x =>
        {
            BoostVO vo = new BoostVO();
            // Fills the fields every item shares and tags the entry as ItemType.BOOST before the
            // boost-only numbers are read.
            ConfUtil.readItem(vo, x, (int)ItemType.BOOST);
            vo.expBoost = ConfUtil.real(x, "expBoost");
            vo.isBoostCoin = ConfUtil.flag(x, "isBoostCoin");
            vo.addSalary = ConfUtil.num(x, "addSalary");
            vo.addGoalAward = ConfUtil.num(x, "addGoalAward");
            vo.addAssistAward = ConfUtil.num(x, "addAssistAward");
            vo.freeEnergyRound = ConfUtil.num(x, "freeEnergyRound");
            itemList.Add(vo);
        });
    }

    public static BoostConfProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BoostConfProxy();
            }
            return _instance;
        }
    }

    /// <summary>Null for an unknown id.</summary>
    public ItemVO getItemVOByID(int id)
    {
        // Find returns the first match, so if two entries share an id, the one listed earlier in
        // the config wins.
        return itemList.Find(p => p.id == id);
    }
}
