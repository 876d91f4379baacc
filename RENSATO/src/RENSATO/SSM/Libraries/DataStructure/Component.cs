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
    public class Component
    {
        private long uIDField;

        private long typeField;

        private long parentUIDField;

        private string nameField;

        private string nameExtField;

        private string descriptionField;

        private long subTypeField;

        private string oIDField;

        private string addressField;

        private long portField;

        private string userIDField;

        private string passwordField;

        private long unitCapField;

        private string versionField;

        private long dDNSEnableField;

        private string dDNSIDField;

        private long dDNSStatusField;

        private long systemuidField;

        private long uuidField;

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
        public string UserID
        {
            get
            {
                return this.userIDField;
            }
            set
            {
                this.userIDField = value;
            }
        }

        /// <remarks/>
        public string Password
        {
            get
            {
                return this.passwordField;
            }
            set
            {
                this.passwordField = value;
            }
        }

        /// <remarks/>
        public long UnitCap
        {
            get
            {
                return this.unitCapField;
            }
            set
            {
                this.unitCapField = value;
            }
        }

        /// <remarks/>
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        /// <remarks/>
        public long DDNSEnable
        {
            get
            {
                return this.dDNSEnableField;
            }
            set
            {
                this.dDNSEnableField = value;
            }
        }

        /// <remarks/>
        public string DDNSID
        {
            get
            {
                return this.dDNSIDField;
            }
            set
            {
                this.dDNSIDField = value;
            }
        }

        /// <remarks/>
        public long DDNSStatus
        {
            get
            {
                return this.dDNSStatusField;
            }
            set
            {
                this.dDNSStatusField = value;
            }
        }

        /// <remarks/>
        public long systemuid
        {
            get
            {
                return this.systemuidField;
            }
            set
            {
                this.systemuidField = value;
            }
        }

        /// <remarks/>
        public long uuid
        {
            get
            {
                return this.uuidField;
            }
            set
            {
                this.uuidField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.IList<Meta> Meta { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Meta")]
        public Meta[] MetaItems
        {
            get
            {
                return this.Meta == null ? null : new System.Collections.Generic.List<Meta>(this.Meta).ToArray();
            }
            set
            {
                this.Meta = value == null ? null : new System.Collections.Generic.List<Meta>(value);
            }
        }

        public Component_DeviceList Component_DeviceList { get; set; }


    }
}
