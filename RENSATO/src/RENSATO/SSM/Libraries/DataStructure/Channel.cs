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
    public class Channel
    {
        private long uIDField;

        private long typeField;

        private long parentUIDField;

        private string nameField;

        private string nameExtField;

        private string descriptionField;

        private string oIDField;

        private long subTypeField;

        private string addressField;

        private long portField;

        private long isNormalField;

        private long activationField;

        private string idField;

        private long statusField;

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
        public string Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        /// <remarks/>
        public long Port
        {
            get
            {
                return this.portField;
            }
            set
            {
                this.portField = value;
            }
        }

        /// <remarks/>
        public long IsNormal
        {
            get
            {
                return this.isNormalField;
            }
            set
            {
                this.isNormalField = value;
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
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        public long Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.IList<Meta> Meta {
            get;
            set;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Meta")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Collections.Generic.List<Meta> MetaItems {
            get
            {
                System.Collections.Generic.List<Meta> list = this.Meta as System.Collections.Generic.List<Meta>;
                if (list == null && this.Meta != null)
                {
                    list = new System.Collections.Generic.List<Meta>(this.Meta);
                }
                return list;
            }
            set
            {
                this.Meta = value;
            }
        }

    }
}
