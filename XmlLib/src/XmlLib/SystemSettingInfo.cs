using System;
using System.Xml.Serialization;

namespace XmlLib {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class SystemSettingInfo {
        
        private uint uIDField;

        private uint typeField;

        private uint parentUid_pField;

        private uint eventTypeField;

        private uint languageField;

        private uint dateFormatField;

        private uint delimeterField;

        private uint overwriteOptionField;

        private uint saveLogDurationField;

        private uint saveLogTypeField;

        private uint useRestartingField;

        private uint restartDurationDayField;

        private uint restartDurationTimeField;

        private uint systemNicCountField;

        private uint useIpFilterField;

        private string windowsLogonIdField;

        private string windowsLogonPwField;

        private uint eventDiscardDurationField;

        private NicInfo[] nicInfoField;

        private string[] allowedIpField;
        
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
        
        public uint ParentUid_p {
            get {
                return this.parentUid_pField;
            }
            set {
                this.parentUid_pField = value;
            }
        }
        
        public uint EventType {
            get {
                return this.eventTypeField;
            }
            set {
                this.eventTypeField = value;
            }
        }
        
        public uint Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        public uint DateFormat {
            get {
                return this.dateFormatField;
            }
            set {
                this.dateFormatField = value;
            }
        }
        
        public uint Delimeter {
            get {
                return this.delimeterField;
            }
            set {
                this.delimeterField = value;
            }
        }
        
        public uint OverwriteOption {
            get {
                return this.overwriteOptionField;
            }
            set {
                this.overwriteOptionField = value;
            }
        }

        public uint SaveLogDuration {
            get {
                return this.saveLogDurationField;
            }
            set {
                this.saveLogDurationField = value;
            }
        }

        public uint SaveLogType {
            get {
                return this.saveLogTypeField;
            }
            set {
                this.saveLogTypeField = value;
            }
        }

        public uint UseRestarting {
            get {
                return this.useRestartingField;
            }
            set {
                this.useRestartingField = value;
            }
        }

        public uint RestartDurationDay {
            get {
                return this.restartDurationDayField;
            }
            set {
                this.restartDurationDayField = value;
            }
        }

        public uint RestartDurationTime {
            get {
                return this.restartDurationTimeField;
            }
            set {
                this.restartDurationTimeField = value;
            }
        }

        public uint SystemNicCount {
            get {
                return this.systemNicCountField;
            }
            set {
                this.systemNicCountField = value;
            }
        }

        public uint UseIpFilter {
            get {
                return this.useIpFilterField;
            }
            set {
                this.useIpFilterField = value;
            }
        }

        public string WindowsLogonId {
            get {
                return this.windowsLogonIdField;
            }
            set {
                this.windowsLogonIdField = value;
            }
        }

        public string WindowsLogonPw {
            get {
                return this.windowsLogonPwField;
            }
            set {
                this.windowsLogonPwField = value;
            }
        }

        public uint EventDiscardDuration {
            get {
                return this.eventDiscardDurationField;
            }
            set {
                this.eventDiscardDurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NicInfo")]
        public NicInfo[] NicInfo {
            get {
                return this.nicInfoField;
            }
            set {
                this.nicInfoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("AllowedIp")]
        public string[] AllowedIp {
            get {
                return this.allowedIpField;
            }
            set {
                this.allowedIpField = value;
            }
        }
    }
}
