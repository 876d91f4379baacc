using System.Xml.Serialization;
using System.Collections.Generic;
namespace RENSATO.SSM.Libraries.DataStructure
{

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MappingList
    {

        private string targetIDField;

        private IList<Mapping> mappingField;

        /// <remarks/>
        public string TargetID
        {
            get
            {
                return this.targetIDField;
            }
            set
            {
                this.targetIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public IList<Mapping> Mapping
        {
            get
            {
                return this.mappingField;
            }
            set
            {
                this.mappingField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Mapping")]
        public List<Mapping> MappingItems
        {
            get
            {
                if (this.mappingField == null)
                {
                    return null;
                }
                List<Mapping> items = this.mappingField as List<Mapping>;
                return items ?? new List<Mapping>(this.mappingField);
            }
            set
            {
                this.mappingField = value;
            }
        }
    }

}
