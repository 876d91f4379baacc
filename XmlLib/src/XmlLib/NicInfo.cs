using System;
using System.Xml.Serialization;

namespace XmlLib {
    /// <summary>
    /// Network interface entry of a SystemSettingInfo (repeated NicInfo element). No code reads or
    /// writes its content, so it declares no members; XmlSerializer skips the element's children.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class NicInfo {
    }
}
