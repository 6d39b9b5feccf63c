using System.Collections.Generic;

/// <summary>
/// Lazy singleton of the shoes in conf/league/shoes (ids below 100; the legend pack is listed
/// here with type 3 so the store knows its product).
/// </summary>
public class ShoesConfProxy
{
    private static ShoesConfProxy _instance;

    public List<ShoesVO> itemList = new List<ShoesVO>();

    public ShoesConfProxy()
    {
        ConfUtil.items("conf/league/shoes").ForEach(x =>
        {
            ShoesVO vo = new ShoesVO();
            ConfUtil.readItem(vo, x, (int)ItemType.SHOES);
            vo.power = ConfUtil.flag(x, "power");
            vo.spin = ConfUtil.flag(x, "spin");
            vo.drop = ConfUtil.flag(x, "drop");
            vo.volly = ConfUtil.flag(x, "volly");
            vo.dribble = ConfUtil.flag(x, "dribble");
            vo.superPower = ConfUtil.flag(x, "superPower");
            vo.addCoinWhenWin = ConfUtil.flag(x, "coinWhenWin");
            itemList.Add(vo);
        });
    }

    public static ShoesConfProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShoesConfProxy();
            }
            return _instance;
        }
    }

    /// <summary>Null for an unknown id.</summary>
    public ItemVO getItemVOByID(int id)
    {
        return itemList.Find(p => p.id == id);
    }
}
