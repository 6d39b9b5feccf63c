/*
 * A lazily created singleton that resolves item ids and store product ids to item configs and
 * collects every purchasable product id across the shoes, gems and other-item configs.
 */
using System.Collections.Generic;

public class ItemConfProxy
{
    private static ItemConfProxy _instance;

    public static ItemConfProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ItemConfProxy();
            }
            return _instance;
        }
    }

    public ItemVO getItemVOByID(int id)
    {
        // Ids below 100 resolve through the shoes config, and every other id resolves through the
        // boost config.
        if(id < 100)
        {
            return ShoesConfProxy.instance.getItemVOByID(id);
        }
        else if(id >= 100)
        {
            return BoostConfProxy.instance.getItemVOByID(id);
        }

        return null;
    }

    public ItemVO getItemByProductID(string id)
    {
        if(string.IsNullOrEmpty(id))
        {
            return null;
        }

        // Only the shoes list is searched, and the result is null for an empty id or when no shoe
        // matches.
        var vo = ShoesConfProxy.instance.itemList.Find(p => p.productID == id);
        return vo;
    }

    public List<string> allProducts
    {
        get
        {
            // Builds a new list on each call with shoes, then gems, then other items. Entries with
            // no product id are skipped, and duplicate ids are kept.
            var shoesItems = ShoesConfProxy.instance.itemList.FindAll(p=>!string.IsNullOrEmpty(p.productID));
            var gemsItems = GemsItemProxy.instance.itemList.FindAll(p => !string.IsNullOrEmpty(p.productID));
            var otherItems = OtherItemConProxy.instance.itemList.FindAll(p => !string.IsNullOrEmpty(p.productID));

            List<string> res = new List<string>();
            shoesItems.ForEach(p => { res.Add(p.productID); });
            gemsItems.ForEach(p => { res.Add(p.productID); });
            otherItems.ForEach(p => { res.Add(p.productID); });

            return res;
        }
    }
}
