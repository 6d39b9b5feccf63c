/*
 * Loads the gem purchase catalogue once from the gems XML resource and serves it by store product
 * ID. Each item node yields a GemsItemVO with its product ID and gem count, stored in a dictionary
 * keyed by product ID. The proxy is a lazy singleton, so the file is parsed on first access to
 * instance and never again.
 */
using System.Collections.Generic;
using UnityEngine;
using XmlParser;



public class GemsItemVO : MoneyItemVO
{
     public string productID;
     /// <summary>
     /// Localized "gems" text, then " + ", then the count; a count of 100 gives "&lt;gems&gt; +
     /// 100".
     /// </summary>
     override public string name
     {
          get
          {
               return LM.getText("gems") + " + " + num;
          }
     }
     override public string icon
     {
          get
          {
               return string.Empty;
          }
     }
}

public class GemsItemProxy 
{

     private static GemsItemProxy _instance;

     public GemsItemProxy()
     {
          _dic = new Dictionary<string, GemsItemVO>();

          // The resource must exist under conf/league/gems in a Resources folder; its text is
          // parsed as XML.
          string xmlStr = Resources.Load<TextAsset>("conf/league/gems").text;

          XMLParser parser = new XMLParser();

          XMLNode root = parser.Parse(xmlStr);

          // Path through the first Items node to each of its item children.
          XMLNodeList list = root.GetNodeList("Items>0>item");

          int len = list.Count;
          XMLNode itemXML;
          GemsItemVO vo;
          for (int i = 0; i < len; i++)
          {
               itemXML = list[i] as XMLNode;
               vo = new GemsItemVO();
               vo.productID = itemXML.GetValue("id>0>_text");
               // int.Parse throws if the num text is not a whole number, which would fail the
               // first access to instance.
               vo.num = int.Parse(itemXML.GetValue("num>0>_text"));

               // A repeated product ID replaces the earlier entry, so the last one in the file
               // wins.
               _dic[vo.productID] = vo;
          }
     }

     public static GemsItemProxy instance
     {
          get
          {
               if (_instance == null)
               {
                    _instance = new GemsItemProxy();
               }
               return _instance;
          }
     }

     private Dictionary<string, GemsItemVO> _dic;

     /// <summary>
     /// Returns null for unknown IDs, which callers use to decide whether a product is a gem pack.
     /// </summary>
     public GemsItemVO getVOByProductID(string id)
     {
          if (_dic.ContainsKey(id) == false)
          {
               return null;
          }

          return _dic[id];
     }

     /// <summary>
     /// A new list on every read, in the dictionary's enumeration order; changing it does not
     /// change the catalogue.
     /// </summary>
     public List<GemsItemVO> itemList
     {
          get
          {
               List<GemsItemVO> res = new List<GemsItemVO>();

               foreach (GemsItemVO vo in _dic.Values)
               {
                    res.Add(vo);
               }

               return res;
          }
     }


     /// <summary>
     /// Builds itemList and takes each ID, so each read allocates two lists.
     /// </summary>
     public List<string> productIDS
     {
          get
          {
               List<string> res = new List<string>();

               var resList = itemList;

               resList.ForEach((GemsItemVO p) =>
               {
                    res.Add(p.productID);
               });

               return res;
          }
     }
};
