/*
 * Defines the capability document root and the leaf attribute element. SunapiCapabilities emits a
 * capabilities element that holds the attributes subtree and then the cgis subtree.
 * SunapiAttribute keeps one XElement alive and updates its XML attributes inside each property
 * setter, so GetXElement just returns that element without a build step.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using SunapiServerWeb.Datastructure.System;

namespace SunapiServerWeb.Datastructure.attribute
{
    public class SunapiCapabilities : BaseSunapiXML
    {
        [global::System.ComponentModel.DisplayName("attributes")]
        public SunapiAttributes Attributes { get; set; }
        [global::System.ComponentModel.DisplayName("cgis")]
        public SunapiCgis Cgis { get; set; }
        public override XElement GetXElement()
        {
            List<XElement> xmls = new List<XElement>();
            // Attributes and Cgis must both be assigned first; if either is null, this call
            // throws.
            xmls.Add(Attributes.GetXElement());
            xmls.Add(Cgis.GetXElement());
            return new XElement("capabilities", xmls);
        }
    }

    public class SunapiAttribute : BaseSunapiXML
    {
        XElement _el = new XElement("attribute");

        /// <summary>
        /// String constants for the type XML attribute; Type accepts any string and is not checked
        /// against them.
        /// </summary>
        public class ValueType
        {
            public static readonly string INT = "int";
            public static readonly string FLOAT = "float";
            public static readonly string BOOL = "bool";
            public static readonly string STRING = "string";
            public static readonly string ENUM = "enum";
            public static readonly string CSV = "csv";
        }

        private string _accessLevel;
        [global::System.ComponentModel.DisplayName("accesslevel")]
        public string AccessLevel
        {
            get
            {
                return _accessLevel;
            }
            set
            {
                _accessLevel = value;
                // SetAttributeValue with null removes the XML attribute, so clearing a property
                // drops it from the output instead of writing an empty value.
                _el.SetAttributeValue("accesslevel", _accessLevel);
            }
        }
        
        private string _name;
        [global::System.ComponentModel.DisplayName("name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                _el.SetAttributeValue("name", _name);
            }
        }

        private string _type;
        [global::System.ComponentModel.DisplayName("type")]
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                _el.SetAttributeValue("type", _type);
            }
        }

        private string _value;
        [global::System.ComponentModel.DisplayName("value")]
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                _el.SetAttributeValue("value", _value);
            }
        }

        public SunapiAttribute(string name)
        {
            Name = name;
            // Every attribute starts at NoLevel, and SunapiChannel omits attributes still at that
            // level, so AccessLevel must be set for the attribute to appear under a channel. XML
            // attributes are written in setter order: name first, then accesslevel.
            AccessLevel = Utility.AccessLevelAttribute.NoLevel;
        }

        public override XElement GetXElement()
        {
            return _el;
        }
    }

}
