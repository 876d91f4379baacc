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
    public class Announcement {
        private string announcementIDField;

        private string announcementDateField;

        private string announcementTitleField;

        private long initialDateField;

        private string InitialAuthorUIDField;

        private string InitialAuthorNameField;

        private AnnouncementGroup announcementGroupField;

        private List<AnnouncementObject> announcementObjectField;

        /// <remarks/>
        public string AnnouncementID {
            get {
                return this.announcementIDField;
            }
            set {
                this.announcementIDField = value;
            }
        }

        /// <remarks/>
        public string AnnouncementDate {
            get {
                return this.announcementDateField;
            }
            set {
                this.announcementDateField = value;
            }
        }

        /// <remarks/>
        public string AnnouncementTitle {
            get {
                return this.announcementTitleField;
            }
            set {
                this.announcementTitleField = value;
            }
        }

        /// <remarks/>
        public long InitialDate {
            get {
                return this.initialDateField;
            }
            set {
                this.initialDateField = value;
            }
        }

        /// <remarks/>
        public string InitialAuthorUID {
            get {
                return this.InitialAuthorUIDField;
            }
            set {
                this.InitialAuthorUIDField = value;
            }
        }

        /// <remarks/>
        public string InitialAuthorName {
            get {
                return this.InitialAuthorNameField;
            }
            set {
                this.InitialAuthorNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("GroupUID", IsNullable=false)]
        public AnnouncementGroup AnnouncementGroup {
            get {
                return this.announcementGroupField;
            }
            set {
                this.announcementGroupField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AnnouncementObject")]
        public List<AnnouncementObject> AnnouncementObject {
            get {
                return this.announcementObjectField;
            }
            set {
                this.announcementObjectField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class AnnouncementObject {
        private string authorUIDField;
        private string authorParentUID;
    
        private string authorIDField;

        private long statusField;

        private long lastUpdateField;

        private string descriptionField;

        /// <remarks/>
        public string AuthorUID {
            get {
                return this.authorUIDField;
            }
            set {
                this.authorUIDField = value;
            }
        }

        public string AuthorParentUID
        {
            get
            {
                return this.authorParentUID;
            }
            set
            {
                this.authorParentUID = value;
            }
        }


        /// <remarks/>
        public string AuthorID {
            get {
                return this.authorIDField;
            }
            set {
                this.authorIDField = value;
            }
        }

        /// <remarks/>
        public long Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }

        /// <remarks/>
        public long LastUpdate {
            get {
                return this.lastUpdateField;
            }
            set {
                this.lastUpdateField = value;
            }
        }

        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
}
