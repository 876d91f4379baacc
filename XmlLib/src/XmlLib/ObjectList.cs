namespace XmlLib {


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ObjectList {
        
        private string dbGuidField;
        
        private MsUnit[] msUnitField;
        
        private StorageServer[] storageServerField;
        
        private MsCamera[] msCameraField;
        
        private MsSchedule[] msScheduleField;
        
        private Holiday[] holidayField;
        
        private DiskInfo[] diskInfoField;
        
        private MsVendor[] msVendorField;
        
        private RecordInfo[] recordInfoField;
        
        private MsSSLCfg[] msSSLCfgField;
        
        private MsArchivingSchedule[] msArchivingScheduleField;
        
        public string DbGuid {
            get {
                return this.dbGuidField;
            }
            set {
                this.dbGuidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MsUnit")]
        public MsUnit[] MsUnit {
            get {
                return this.msUnitField;
            }
            set {
                this.msUnitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("StorageServer")]
        public StorageServer[] StorageServer {
            get {
                return this.storageServerField;
            }
            set {
                this.storageServerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MsCamera")]
        public MsCamera[] MsCamera {
            get {
                return this.msCameraField;
            }
            set {
                this.msCameraField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MsSchedule")]
        public MsSchedule[] MsSchedule {
            get {
                return this.msScheduleField;
            }
            set {
                this.msScheduleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Holiday")]
        public Holiday[] Holiday {
            get {
                return this.holidayField;
            }
            set {
                this.holidayField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("MsVendor")]
        public MsVendor[] MsVendor {
            get {
                return this.msVendorField;
            }
            set {
                this.msVendorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("RecordInfo")]
        public RecordInfo[] RecordInfo {
            get {
                return this.recordInfoField;
            }
            set {
                this.recordInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MsSSLCfg")]
        public MsSSLCfg[] MsSSLCfg {
            get {
                return this.msSSLCfgField;
            }
            set {
                this.msSSLCfgField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MsArchivingSchedule")]
        public MsArchivingSchedule[] MsArchivingSchedule {
            get {
                return this.msArchivingScheduleField;
            }
            set {
                this.msArchivingScheduleField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MsUnit {
        
        private uint uIDField;
        
        private uint typeField;
        
        private uint depth_pField;
        
        private uint depth_lField;
        
        private uint parentUID_pField;
        
        private uint parentUID_lField;
        
        private string nameField;
        
        private uint statusField;
        
        private string descriptionField;
        
        private uint event_typeField;
        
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
        
        public uint Depth_p {
            get {
                return this.depth_pField;
            }
            set {
                this.depth_pField = value;
            }
        }
        
        public uint Depth_l {
            get {
                return this.depth_lField;
            }
            set {
                this.depth_lField = value;
            }
        }
        
        public uint ParentUID_p {
            get {
                return this.parentUID_pField;
            }
            set {
                this.parentUID_pField = value;
            }
        }
        
        public uint ParentUID_l {
            get {
                return this.parentUID_lField;
            }
            set {
                this.parentUID_lField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public uint Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public uint Event_type {
            get {
                return this.event_typeField;
            }
            set {
                this.event_typeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class StorageServer {
        
        private MsUnit msUnitField;
        
        private DiskInfo[] diskInfoField;
        
        private RecordInfo recordInfoField;
        
        private SystemSettingInfo systemSettingInfoField;
        
        public MsUnit MsUnit {
            get {
                return this.msUnitField;
            }
            set {
                this.msUnitField = value;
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
        
        public RecordInfo RecordInfo {
            get {
                return this.recordInfoField;
            }
            set {
                this.recordInfoField = value;
            }
        }
        
        public SystemSettingInfo SystemSettingInfo {
            get {
                return this.systemSettingInfoField;
            }
            set {
                this.systemSettingInfoField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class DiskInfo {
        
        private uint uIDField;
        
        private uint typeField;
        
        private uint parentUid_pField;
        
        private string dbParentGuidField;
        
        private uint eventTypeField;
        
        private uint subTypeField;
        
        private uint diskTypeField;
        
        private string diskNameField;
        
        private uint freeSpaceField;
        
        private uint usedSpaceField;
        
        private uint totalSpaceField;
        
        private uint diskStatusField;
        
        private uint writeBandWidthField;
        
        private uint displayOptionField;
        
        private string nASPathField;
        
        private string nASIDField;
        
        private string nASPWField;
        
        private string windowsIDField;
        
        private string windowsPWField;
        
        private int retryTimeField;
        
        private int retryCountField;
        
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
        
        public string DbParentGuid {
            get {
                return this.dbParentGuidField;
            }
            set {
                this.dbParentGuidField = value;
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
        
        public uint SubType {
            get {
                return this.subTypeField;
            }
            set {
                this.subTypeField = value;
            }
        }
        
        public uint DiskType {
            get {
                return this.diskTypeField;
            }
            set {
                this.diskTypeField = value;
            }
        }
        
        public string DiskName {
            get {
                return this.diskNameField;
            }
            set {
                this.diskNameField = value;
            }
        }
        
        public uint FreeSpace {
            get {
                return this.freeSpaceField;
            }
            set {
                this.freeSpaceField = value;
            }
        }
        
        public uint UsedSpace {
            get {
                return this.usedSpaceField;
            }
            set {
                this.usedSpaceField = value;
            }
        }
        
        public uint TotalSpace {
            get {
                return this.totalSpaceField;
            }
            set {
                this.totalSpaceField = value;
            }
        }
        
        public uint DiskStatus {
            get {
                return this.diskStatusField;
            }
            set {
                this.diskStatusField = value;
            }
        }
        
        public uint WriteBandWidth {
            get {
                return this.writeBandWidthField;
            }
            set {
                this.writeBandWidthField = value;
            }
        }
        
        public uint DisplayOption {
            get {
                return this.displayOptionField;
            }
            set {
                this.displayOptionField = value;
            }
        }
        
        public string NASPath {
            get {
                return this.nASPathField;
            }
            set {
                this.nASPathField = value;
            }
        }
        
        public string NASID {
            get {
                return this.nASIDField;
            }
            set {
                this.nASIDField = value;
            }
        }
        
        public string NASPW {
            get {
                return this.nASPWField;
            }
            set {
                this.nASPWField = value;
            }
        }
        
        public string WindowsID {
            get {
                return this.windowsIDField;
            }
            set {
                this.windowsIDField = value;
            }
        }
        
        public string WindowsPW {
            get {
                return this.windowsPWField;
            }
            set {
                this.windowsPWField = value;
            }
        }
        
        public int RetryTime {
            get {
                return this.retryTimeField;
            }
            set {
                this.retryTimeField = value;
            }
        }
        
        public int RetryCount {
            get {
                return this.retryCountField;
            }
            set {
                this.retryCountField = value;
            }
        }
    }

}
