using System.Xml.Serialization;

#pragma warning disable 1591

namespace MediaServerWeldelorV2.ScheduleFileParsing

{
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MsArchivingTask {
        
        private uint uidField;
        
        private string nameField;
        
        private string descriptionField;
        
        private int parent_l_uidField;
        
        private int typeField;
        
        private string target_diskField;
        
        private int archiving_typeField;
        
        private int periodField;
        
        private int priorityField;
        
        private uint encrypt_enableField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint uid {
            get {
                return this.uidField;
            }
            set {
                this.uidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int parent_l_uid {
            get {
                return this.parent_l_uidField;
            }
            set {
                this.parent_l_uidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string target_disk {
            get {
                return this.target_diskField;
            }
            set {
                this.target_diskField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int archiving_type {
            get {
                return this.archiving_typeField;
            }
            set {
                this.archiving_typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int period {
            get {
                return this.periodField;
            }
            set {
                this.periodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint encrypt_enable {
            get {
                return this.encrypt_enableField;
            }
            set {
                this.encrypt_enableField = value;
            }
        }
    }
}

#pragma warning restore 1591
