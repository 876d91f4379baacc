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
    public class Holiday {
        
        private MsUnit msUnitField;
        
        private ulong dateField;
        
        private uint cycleTypeField;
        
        private uint cycleCountField;
        
        private ulong rangeStartField;
        
        private uint rangeTypeField;
        
        private uint rangeCountField;
        
        private ulong rangeEndField;
        
        private string ruleField;

        public MsUnit MsUnit {
            get {
                return this.msUnitField;
            }
            set {
                this.msUnitField = value;
            }
        }
        
        public ulong Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        public uint CycleType {
            get {
                return this.cycleTypeField;
            }
            set {
                this.cycleTypeField = value;
            }
        }
        
        public uint CycleCount {
            get {
                return this.cycleCountField;
            }
            set {
                this.cycleCountField = value;
            }
        }
        
        public ulong RangeStart {
            get {
                return this.rangeStartField;
            }
            set {
                this.rangeStartField = value;
            }
        }
        
        public uint RangeType {
            get {
                return this.rangeTypeField;
            }
            set {
                this.rangeTypeField = value;
            }
        }
        
        public uint RangeCount {
            get {
                return this.rangeCountField;
            }
            set {
                this.rangeCountField = value;
            }
        }
        
        public ulong RangeEnd {
            get {
                return this.rangeEndField;
            }
            set {
                this.rangeEndField = value;
            }
        }
        
        public string Rule {
            get {
                return this.ruleField;
            }
            set {
                this.ruleField = value;
            }
        }
    }
}

#pragma warning restore 1591
