using System.Collections.Generic;
using UnityEngine;
using XmlParser;

/// <summary>
/// Shared reading of the conf XML files (Resources/conf/...), in the form GemsItemProxy reads:
/// <Items><item><tag>text</tag>...</item></Items>. A missing tag reads as "" / 0 / false.
/// </summary>
public static class ConfUtil
{
    public static List<XMLNode> items(string path)
    {
        XMLNode root = new XMLParser().Parse(Resources.Load<TextAsset>(path).text);
        XMLNodeList list = root.GetNodeList("Items>0>item");
        var res = new List<XMLNode>();
        for (int i = 0; i < list.Count; i++)
        {
            res.Add(list[i] as XMLNode);
        }
        return res;
    }

    public static string str(XMLNode node, string tag)
    {
        return node.GetValue(tag + ">0>_text") ?? string.Empty;
    }

    public static int num(XMLNode node, string tag)
    {
        string s = str(node, tag);
        return s.Length == 0 ? 0 : int.Parse(s);
    }

    public static float real(XMLNode node, string tag)
    {
        string s = str(node, tag);
        return s.Length == 0 ? 0 : float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static bool flag(XMLNode node, string tag)
    {
        return num(node, tag) == 1;
    }

    /// <summary>Comma-separated text ("Rao,Kim") as a list.</summary>
    public static List<string> list(XMLNode node, string tag)
    {
        return new List<string>(str(node, tag).Split(','));
    }

    /// <summary>The fields every shop item has; icons are at items/&lt;id&gt;.</summary>
    public static void readItem(ItemVO vo, XMLNode x, int defaultType)
    {
        vo.id = num(x, "id");
        int type = num(x, "type");
        vo.type = type == 0 ? defaultType : type;
        vo.name = str(x, "name");
        vo.icon = "items/" + vo.id;
        vo.productID = str(x, "productID");
        vo.coins = num(x, "coins");
        vo.gems = num(x, "gems");
        vo.totalRounds = num(x, "rounds");
        vo.totalSeconds = num(x, "seconds");
    }
}
