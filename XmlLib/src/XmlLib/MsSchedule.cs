using System;
using System.Xml.Serialization;

namespace XmlLib {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MsSchedule {
        
        private MsUnit msUnitField;
        
        private uint lineCount1Field;
        
        private uint lineCount2Field;
        
        private uint lineCount3Field;
        
        private uint lineCount4Field;
        
        private uint lineCount5Field;
        
        private uint lineCount6Field;
        
        private uint lineCount7Field;
        
        private uint lineCount8Field;
        
        private MsScheduleLine[] msScheduleLineField;

        private string gUIDField;

        private uint revisionNumberField;
        
        public MsUnit MsUnit {
            get {
                return this.msUnitField;
            }
            set {
                this.msUnitField = value;
            }
        }
        
        public uint LineCount1 {
            get {
                return this.lineCount1Field;
            }
            set {
                this.lineCount1Field = value;
            }
        }
        
        public uint LineCount2 {
            get {
                return this.lineCount2Field;
            }
            set {
                this.lineCount2Field = value;
            }
        }
        
        public uint LineCount3 {
            get {
                return this.lineCount3Field;
            }
            set {
                this.lineCount3Field = value;
            }
        }
        
        public uint LineCount4 {
            get {
                return this.lineCount4Field;
            }
            set {
                this.lineCount4Field = value;
            }
        }
        
        public uint LineCount5 {
            get {
                return this.lineCount5Field;
            }
            set {
                this.lineCount5Field = value;
            }
        }
        
        public uint LineCount6 {
            get {
                return this.lineCount6Field;
            }
            set {
                this.lineCount6Field = value;
            }
        }
        
        public uint LineCount7 {
            get {
                return this.lineCount7Field;
            }
            set {
                this.lineCount7Field = value;
            }
        }
        
        public uint LineCount8 {
            get {
                return this.lineCount8Field;
            }
            set {
                this.lineCount8Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MsScheduleLine")]
        public MsScheduleLine[] MsScheduleLine {
            get {
                return this.msScheduleLineField;
            }
            set {
                this.msScheduleLineField = value;
            }
        }

        public string GUID {
            get {
                return this.gUIDField;
            }
            set {
                this.gUIDField = value;
            }
        }

        public uint RevisionNumber {
            get {
                return this.revisionNumberField;
            }
            set {
                this.revisionNumberField = value;
            }
        }
    }
}
