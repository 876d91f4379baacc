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
    public class MsScheduleLine {
        
        private MsUnit msUnitField;
        
        private uint typeField;
        
        private uint parentUid_lField;
        
        private uint dayOfWeekField;
        
        private uint startHourField;
        
        private uint startMinuteField;
        
        private uint endHourField;
        
        private uint endMinuteField;
        
        private uint recTypeField;
        
        private uint useHolidayField;

        public MsUnit MsUnit {
            get {
                return this.msUnitField;
            }
            set {
                this.msUnitField = value;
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
        
        public uint ParentUid_l {
            get {
                return this.parentUid_lField;
            }
            set {
                this.parentUid_lField = value;
            }
        }
        
        public uint DayOfWeek {
            get {
                return this.dayOfWeekField;
            }
            set {
                this.dayOfWeekField = value;
            }
        }
        
        public uint StartHour {
            get {
                return this.startHourField;
            }
            set {
                this.startHourField = value;
            }
        }
        
        public uint StartMinute {
            get {
                return this.startMinuteField;
            }
            set {
                this.startMinuteField = value;
            }
        }
        
        public uint EndHour {
            get {
                return this.endHourField;
            }
            set {
                this.endHourField = value;
            }
        }
        
        public uint EndMinute {
            get {
                return this.endMinuteField;
            }
            set {
                this.endMinuteField = value;
            }
        }
        
        public uint RecType {
            get {
                return this.recTypeField;
            }
            set {
                this.recTypeField = value;
            }
        }
        
        public uint UseHoliday {
            get {
                return this.useHolidayField;
            }
            set {
                this.useHolidayField = value;
            }
        }
    }
}

#pragma warning restore 1591
