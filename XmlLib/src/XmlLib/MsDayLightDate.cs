using System;
using System.Xml.Serialization;

namespace XmlLib {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MsDayLightDate {
        
        private ushort yearField;
        
        private ushort monthField;
        
        private ushort dayofWeekField;
        
        private ushort dayField;
        
        private ushort hourField;
        
        private ushort minuteField;
        
        private ushort secondField;
        
        private ushort millisecondsField;
        
        public ushort Year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
        
        public ushort Month {
            get {
                return this.monthField;
            }
            set {
                this.monthField = value;
            }
        }
        
        public ushort DayofWeek {
            get {
                return this.dayofWeekField;
            }
            set {
                this.dayofWeekField = value;
            }
        }
        
        public ushort Day {
            get {
                return this.dayField;
            }
            set {
                this.dayField = value;
            }
        }
        
        public ushort Hour {
            get {
                return this.hourField;
            }
            set {
                this.hourField = value;
            }
        }
        
        public ushort Minute {
            get {
                return this.minuteField;
            }
            set {
                this.minuteField = value;
            }
        }
        
        public ushort Second {
            get {
                return this.secondField;
            }
            set {
                this.secondField = value;
            }
        }
        
        public ushort Milliseconds {
            get {
                return this.millisecondsField;
            }
            set {
                this.millisecondsField = value;
            }
        }
    }
}
