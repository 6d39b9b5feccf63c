/*
 * Loads the other shop items from conf/league/others once, on first access to instance, into
 * itemList; each gets the shared item fields from ConfUtil.readItem plus its description and four
 * flags. getItemByProductID looks items up in that list.
 */
using System.Collections.Generic;

/// <summary>Lazy singleton of the other shop items in conf/league/others.</summary>
public class OtherItemConProxy
{
    private static OtherItemConProxy _instance;

    public List<OtherItemVO> itemList = new List<OtherItemVO>();

    public OtherItemConProxy()
    {
        ConfUtil.items("conf/league/others").ForEach(x =>
        {
            OtherItemVO vo = new OtherItemVO();
            ConfUtil.readItem(vo, x, 0);
            vo.desc = ConfUtil.str(x, "desc");
            vo.noAds = ConfUtil.flag(x, "noAds");
            vo.noEnergyLimit = ConfUtil.flag(x, "noEnergyLimit");
            vo.energyRecoverFast = ConfUtil.flag(x, "energyRecoverFast");
            vo.cele1 = ConfUtil.flag(x, "cele1");
            itemList.Add(vo);
        });
    }

    public static OtherItemConProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OtherItemConProxy();
            }
            return _instance;
        }
    }

    /// <summary>Null when no item has that store product id.</summary>
    public OtherItemVO getItemByProductID(string productID)
    {
        // A null or empty id returns null, so an item whose productID is empty is never matched.
        if (string.IsNullOrEmpty(productID))
        {
            return null;
        }
        // With duplicate product ids, the first item in file order wins.
        return itemList.Find(p => p.productID == productID);
    }
}
