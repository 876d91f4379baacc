/*
 * Builds the outer XML wrappers of a capability tree. Each class turns its Children into XElements
 * in order and nests them under a fixed element name, attributes or cgis. SunapiCgis copies the
 * CGI entries into Children when it is constructed, so later changes to the passed list do not
 * reach it.
 */
using System.Collections.Generic;
using System.Xml.Linq;


namespace SunapiServerWeb.Datastructure.attribute
{
    [global::System.ComponentModel.DisplayName("attributes")]
    public class SunapiAttributes : BaseSunapiXML
    {
        public override XElement GetXElement()
        {
            List<XElement> xmls = new List<XElement>();
            foreach (var item in Children)
            {
                xmls.Add(item.GetXElement());
            }
            return new XElement("attributes", xmls);
        }
    }


    [global::System.ComponentModel.DisplayName("cgis")]
    public class SunapiCgis : BaseSunapiXML
    {
        public SunapiCgis(List<CGI> cgiList)
        {
            foreach(CGI cgi in cgiList)
            {
                Children.Add(cgi);
            }
        }
        public override XElement GetXElement()
        {
            List<XElement> xmls = new List<XElement>();
            foreach (var item in Children)
            {
                xmls.Add(item.GetXElement());
            }
            return new XElement("cgis", xmls);
        }
    }

  
}
