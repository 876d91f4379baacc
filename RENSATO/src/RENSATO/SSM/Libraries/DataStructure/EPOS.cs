using System.Xml.Serialization;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class EPOS
    {
        private long uIDField;

        private long typeField;

        private long parentUIDField;

        private string nameField;

        private string nameExtField;

        private string descriptionField;

        private string oIDField;

        private long subTypeField;

        private long activationField;

        private long systemUId;

        /// <remarks/>
        public long UID
        {
            get
            {
                return this.uIDField;
            }
            set
            {
                this.uIDField = value;
            }
        }

        /// <remarks/>
        public long Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        public long ParentUID
        {
            get
            {
                return this.parentUIDField;
            }
            set
            {
                this.parentUIDField = value;
            }
        }

        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string NameExt
        {
            get
            {
                return this.nameExtField;
            }
            set
            {
                this.nameExtField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public string OID
        {
            get
            {
                return this.oIDField;
            }
            set
            {
                this.oIDField = value;
            }
        }

        /// <remarks/>
        public long SubType
        {
            get
            {
                return this.subTypeField;
            }
            set
            {
                this.subTypeField = value;
            }
        }

        /// <remarks/>
        public long Activation
        {
            get
            {
                return this.activationField;
            }
            set
            {
                this.activationField = value;
            }
        }

        /// <remarks/>
        public long SystemUID
        {
            get
            {
                return this.systemUId;
            }
            set
            {
                this.systemUId = value;
            }
        }
    }

}
