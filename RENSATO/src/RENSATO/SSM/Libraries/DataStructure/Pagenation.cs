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
    public class Pagenation
    {
        private long itemCountField;

        private string preField;

        private long prehasField;

        private string nextField;

        private long nexthasField;

        /// <remarks/>
        public long ItemCount
        {
            get
            {
                return this.itemCountField;
            }
            set
            {
                this.itemCountField = value;
            }
        }

        /// <remarks/>
        public string Pre
        {
            get
            {
                return this.preField;
            }
            set
            {
                this.preField = value;
            }
        }

        /// <remarks/>
        public long Prehas
        {
            get
            {
                return this.prehasField;
            }
            set
            {
                this.prehasField = value;
            }
        }

        /// <remarks/>
        public string Next
        {
            get
            {
                return this.nextField;
            }
            set
            {
                this.nextField = value;
            }
        }

        /// <remarks/>
        public long Nexthas
        {
            get
            {
                return this.nexthasField;
            }
            set
            {
                this.nexthasField = value;
            }
        }
    }

}
