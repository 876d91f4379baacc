namespace XmlLib {


    /// <summary>
    /// SSL configuration entry of an ObjectList (repeated MsSSLCfg element). No code reads or
    /// writes its content, so it declares no members; XmlSerializer skips the element's children.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MsSSLCfg {
    }
}
