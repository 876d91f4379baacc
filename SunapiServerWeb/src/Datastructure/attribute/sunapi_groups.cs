/*
 * Builds the group, category and channel levels of the capability tree. Each GetXElement converts
 * Children to XElements in order, wraps them in a fixed element name and adds one identifying XML
 * attribute, name or number. SunapiCategory and SunapiCategoryWithChannel emit the same category
 * element and differ only in which child types they accept.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace SunapiServerWeb.Datastructure.attribute
{
    [global::System.ComponentModel.DisplayName("group")]
    public class SunapiGroup : BaseSunapiXML
    {
        public string Name { get; set; }

        public SunapiGroup(string name)
        {
            Name = name;
        }
        public override XElement GetXElement()
        {
            List<XElement> xmls = new List<XElement>();
            foreach (var item in Children)
            {
                xmls.Add(item.GetXElement());
            }
            XElement el = new XElement("group", xmls);
            el.SetAttributeValue("name", Name);
            return el;
        }
    }

    [global::System.ComponentModel.DisplayName("category")]
    public class SunapiCategory : BaseSunapiXML
    {
        public string Name { get; set; }

        public SunapiCategory(string name)
        {
            Name = name;
        }

        public override XElement GetXElement()
        {
            List<XElement> xmls = new List<XElement>();
            // This foreach casts each child to SunapiAttribute, so any other child type throws
            // InvalidCastException here; SunapiCategoryWithChannel accepts any child, such as a
            // SunapiChannel.
            foreach (SunapiAttribute item in Children)
            {
                xmls.Add(item.GetXElement());
            }
            XElement el = new XElement("category", xmls);
            el.SetAttributeValue("name", Name);
            return el;
        }


    }
    [global::System.ComponentModel.DisplayName("category")]
    public class SunapiCategoryWithChannel : BaseSunapiXML
    {
        public string Name { get; set; }

        public SunapiCategoryWithChannel(string name)
        {
            Name = name;
        }

        public override XElement GetXElement()
        {
            List<XElement> xmls = new List<XElement>();
            foreach (var item in Children)
            {
                xmls.Add(item.GetXElement());
            }
            XElement el = new XElement("category", xmls);
            el.SetAttributeValue("name", Name);
            return el;
        }


    }

    [global::System.ComponentModel.DisplayName("channel")]
    public class SunapiChannel : BaseSunapiXML
    {
        public string Number { get; set; }
        public SunapiChannel(int number)
        {
            // The number is stored as text so it can be written straight into the number XML
            // attribute; for example, 3 becomes "3".
            Number = number.ToString();
        }

        public override XElement GetXElement()
        {
            List<XElement> xmls = new List<XElement>();
            foreach (var item in Children)
            {
                // Attributes still at NoLevel are left out, while children that are not attributes
                // are always kept. A channel whose children are all skipped still emits an empty
                // channel element carrying its number.
                if(item is SunapiAttribute && ((SunapiAttribute)item).AccessLevel == Utility.AccessLevelAttribute.NoLevel)
                {
                    continue;
                }

                xmls.Add(item.GetXElement());
            }
            XElement el = new XElement("channel", xmls);
            el.SetAttributeValue("number", Number);
            return el;
        }
    }
}
