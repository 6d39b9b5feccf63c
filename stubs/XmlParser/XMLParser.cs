// Stands in for the XmlParser library (XMLParser, XMLNode, XMLNodeList), built on System.Xml.
// A node maps each child element name to an XMLNodeList of those elements, and "_text" to its
// text. Paths: "Items>0>item" = list Items, its node 0, its list item;
// "id>0>_text" = the text of the first id.
using System.Collections;
using System.Xml;

namespace XmlParser
{
    public class XMLParser
    {
        public XMLNode Parse(string content)
        {
            var doc = new XmlDocument();
            doc.LoadXml(content);
            var root = new XMLNode();
            root.Add(doc.DocumentElement.Name, new XMLNodeList { Read(doc.DocumentElement) });
            return root;
        }

        static XMLNode Read(XmlElement e)
        {
            var node = new XMLNode();
            string text = null;
            foreach (XmlNode c in e.ChildNodes)
            {
                if (c is XmlElement child)
                {
                    if (!(node[child.Name] is XMLNodeList list)) node[child.Name] = list = new XMLNodeList();
                    list.Add(Read(child));
                }
                else if (c is XmlText || c is XmlCDataSection) text += c.Value;
            }
            if (text != null) node["_text"] = text;
            return node;
        }
    }

    public class XMLNode : Hashtable
    {
        public XMLNodeList GetNodeList(string path) { return GetObject(path) as XMLNodeList; }

        public string GetValue(string path) { return GetObject(path) as string; }

        object GetObject(string path)
        {
            object cur = this;
            foreach (string key in path.Split('>'))
            {
                if (cur is XMLNode n) cur = n[key];
                else if (cur is XMLNodeList l && int.TryParse(key, out int i) && i >= 0 && i < l.Count) cur = l[i];
                else return null;
            }
            return cur;
        }
    }

    public class XMLNodeList : ArrayList { }
}
