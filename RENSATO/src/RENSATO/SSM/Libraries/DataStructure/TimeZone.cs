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
    public class TimeZone
    {
        private long useDSTField;

        private long biasField;

        private string startDSTField;

        private string endDSTField;

        private long gMTField;

        /// <remarks/>
        public long UseDST
        {
            get
            {
                return this.useDSTField;
            }
            set
            {
                this.useDSTField = value;
            }
        }

        /// <remarks/>
        public long Bias
        {
            get
            {
                return this.biasField;
            }
            set
            {
                this.biasField = value;
            }
        }

        /// <remarks/>
        public string StartDST
        {
            get
            {
                return this.startDSTField;
            }
            set
            {
                this.startDSTField = value;
            }
        }

        /// <remarks/>
        public string EndDST
        {
            get
            {
                return this.endDSTField;
            }
            set
            {
                this.endDSTField = value;
            }
        }

        /// <remarks/>
        public long GMT
        {
            get
            {
                return this.gMTField;
            }
            set
            {
                this.gMTField = value;
            }
        }
    }
}
