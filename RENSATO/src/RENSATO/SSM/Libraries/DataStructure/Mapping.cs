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
    public class Mapping
    {

        private string mappingIDField;

        private string mappingPIDField;

        private long mappingTypeField;

        private long systemIDField;

        private IList<AdditionalInfo> additionalInfoField;

        /// <remarks/>
        public string MappingID
        {
            get
            {
                return this.mappingIDField;
            }
            set
            {
                this.mappingIDField = value;
            }
        }

        /// <remarks/>
        public string MappingPID
        {
            get
            {
                return this.mappingPIDField;
            }
            set
            {
                this.mappingPIDField = value;
            }
        }

        /// <remarks/>
        public long MappingType
        {
            get
            {
                return this.mappingTypeField;
            }
            set
            {
                this.mappingTypeField = value;
            }
        }

        /// <remarks/>
        public long SystemID
        {
            get
            {
                return this.systemIDField;
            }
            set
            {
                this.systemIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public IList<AdditionalInfo> AdditionalInfo
        {
            get
            {
                return this.additionalInfoField;
            }
            set
            {
                this.additionalInfoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AdditionalInfo")]
        public List<AdditionalInfo> AdditionalInfoItems
        {
            get
            {
                List<AdditionalInfo> list = this.additionalInfoField as List<AdditionalInfo>;
                if (list == null && this.additionalInfoField != null)
                {
                    list = new List<AdditionalInfo>(this.additionalInfoField);
                }
                return list;
            }
            set
            {
                this.additionalInfoField = value;
            }
        }
    }

}
