using System;
using System.Xml.Serialization;

namespace XmlLib {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class DiskInfoList {
        
        private uint uIDField;
        
        private uint typeField;
        
        private string dbParentGuidField;
        
        private DiskInfo[] diskInfoField;
        
        public uint UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
        public uint Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public string DbParentGuid {
            get {
                return this.dbParentGuidField;
            }
            set {
                this.dbParentGuidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DiskInfo")]
        public DiskInfo[] DiskInfo {
            get {
                return this.diskInfoField;
            }
            set {
                this.diskInfoField = value;
            }
        }
    }
}
