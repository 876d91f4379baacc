using System;
using System.Xml.Serialization;

namespace XmlLib {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MsArchivingSchedule {
        
        private MsArchivingTask[] msArchivingTaskField;
        
        private MsArchivingCameraUid[] msArchivingCameraUidField;
        
        private string dbParentGuidField;
        
        private uint uidField;
        
        private string nameField;
        
        private string descriptionField;
        
        private int typeField;

        private int overwrite_flagField;
        
        [System.Xml.Serialization.XmlElementAttribute("MsArchivingTask")]
        public MsArchivingTask[] MsArchivingTask {
            get {
                return this.msArchivingTaskField;
            }
            set {
                this.msArchivingTaskField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MsArchivingCameraUid")]
        public MsArchivingCameraUid[] MsArchivingCameraUid {
            get {
                return this.msArchivingCameraUidField;
            }
            set {
                this.msArchivingCameraUidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DbParentGuid {
            get {
                return this.dbParentGuidField;
            }
            set {
                this.dbParentGuidField = value;
            }
        }
        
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
        public int type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int overwrite_flag {
            get {
                return this.overwrite_flagField;
            }
            set {
                this.overwrite_flagField = value;
            }
        }
    }
}
