using System.Xml.Serialization;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Component_DeviceList
    {
        private Pagenation pagenationField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Device")]
        public System.Collections.Generic.List<Component_Device> Device { get; set; }

        /// <remarks/>
        public Pagenation Pagenation
        {
            get
            {
                return this.pagenationField;
            }
            set
            {
                this.pagenationField = value;
            }
        }
    }
}
