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
    public class MsCamera {
        
        private ushort[] oIDField;
        
        private string dbGuidField;
        
        private string dbParentGuidField;
        
        private uint diskField;
        
        private uint bitrateField;
        
        private uint bitrateLowField;
        
        private uint currentDiskField;
        
        private uint currentDiskWriteBandWidthField;
        
        private uint recExpHourField;
        
        private string scheduleGuidField;
        
        private uint recAutoDelDurationField;
        
        private uint edgeStorageBackupOnField;
        
        private uint audioRecOnField;
        
        private uint normalRecFrameTypeField;
        
        private uint normalRecFpsField;
        
        private uint eventRecFrameTypeField;
        
        private uint eventRecFpsField;
        
        private uint motionPreField;
        
        private uint motionPostField;
        
        private uint alarmPreField;
        
        private uint alarmPostField;
        
        private uint vLossPreField;
        
        private uint ivPreField;
        
        private uint ivPostField;
        
        private uint audioPreField;
        
        private uint audioPostField;
        
        private uint recEncryptOnField;
        
        private uint ContinuousForLowField;
        
        private uint createTimeField;
        
        private uint userDefinedPreField;

        [System.Xml.Serialization.XmlElementAttribute("OID")]
        public ushort[] OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        public string DbGuid {
            get {
                return this.dbGuidField;
            }
            set {
                this.dbGuidField = value;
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
        
        public uint Disk {
            get {
                return this.diskField;
            }
            set {
                this.diskField = value;
            }
        }
        
        public uint Bitrate {
            get {
                return this.bitrateField;
            }
            set {
                this.bitrateField = value;
            }
        }
        
        public uint BitrateLow {
            get {
                return this.bitrateLowField;
            }
            set {
                this.bitrateLowField = value;
            }
        }
        
        public uint CurrentDisk {
            get {
                return this.currentDiskField;
            }
            set {
                this.currentDiskField = value;
            }
        }
        
        public uint CurrentDiskWriteBandWidth {
            get {
                return this.currentDiskWriteBandWidthField;
            }
            set {
                this.currentDiskWriteBandWidthField = value;
            }
        }
        
        public uint RecExpHour {
            get {
                return this.recExpHourField;
            }
            set {
                this.recExpHourField = value;
            }
        }
        
        public string ScheduleGuid {
            get {
                return this.scheduleGuidField;
            }
            set {
                this.scheduleGuidField = value;
            }
        }
        
        public uint RecAutoDelDuration {
            get {
                return this.recAutoDelDurationField;
            }
            set {
                this.recAutoDelDurationField = value;
            }
        }
        
        public uint EdgeStorageBackupOn {
            get {
                return this.edgeStorageBackupOnField;
            }
            set {
                this.edgeStorageBackupOnField = value;
            }
        }
        
        public uint AudioRecOn {
            get {
                return this.audioRecOnField;
            }
            set {
                this.audioRecOnField = value;
            }
        }
        
        public uint NormalRecFrameType {
            get {
                return this.normalRecFrameTypeField;
            }
            set {
                this.normalRecFrameTypeField = value;
            }
        }
        
        public uint NormalRecFps {
            get {
                return this.normalRecFpsField;
            }
            set {
                this.normalRecFpsField = value;
            }
        }
        
        public uint EventRecFrameType {
            get {
                return this.eventRecFrameTypeField;
            }
            set {
                this.eventRecFrameTypeField = value;
            }
        }
        
        public uint EventRecFps {
            get {
                return this.eventRecFpsField;
            }
            set {
                this.eventRecFpsField = value;
            }
        }
        
        public uint MotionPre {
            get {
                return this.motionPreField;
            }
            set {
                this.motionPreField = value;
            }
        }
        
        public uint MotionPost {
            get {
                return this.motionPostField;
            }
            set {
                this.motionPostField = value;
            }
        }
        
        public uint AlarmPre {
            get {
                return this.alarmPreField;
            }
            set {
                this.alarmPreField = value;
            }
        }
        
        public uint AlarmPost {
            get {
                return this.alarmPostField;
            }
            set {
                this.alarmPostField = value;
            }
        }
        
        public uint VLossPre {
            get {
                return this.vLossPreField;
            }
            set {
                this.vLossPreField = value;
            }
        }
        
        public uint IvPre {
            get {
                return this.ivPreField;
            }
            set {
                this.ivPreField = value;
            }
        }
        
        public uint IvPost {
            get {
                return this.ivPostField;
            }
            set {
                this.ivPostField = value;
            }
        }
        
        public uint AudioPre {
            get {
                return this.audioPreField;
            }
            set {
                this.audioPreField = value;
            }
        }
        
        public uint AudioPost {
            get {
                return this.audioPostField;
            }
            set {
                this.audioPostField = value;
            }
        }
        
        public uint RecEncryptOn {
            get {
                return this.recEncryptOnField;
            }
            set {
                this.recEncryptOnField = value;
            }
        }
        
        public uint ContinuousForLow {
            get {
                return this.ContinuousForLowField;
            }
            set {
                this.ContinuousForLowField = value;
            }
        }
        
        public uint createTime {
            get {
                return this.createTimeField;
            }
            set {
                this.createTimeField = value;
            }
        }
        
        public uint UserDefinedPre {
            get {
                return this.userDefinedPreField;
            }
            set {
                this.userDefinedPreField = value;
            }
        }
    }
}

#pragma warning restore 1591
