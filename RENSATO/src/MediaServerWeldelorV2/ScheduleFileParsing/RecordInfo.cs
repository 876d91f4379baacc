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
    public class RecordInfo {
        
        private uint uIDField;
        
        private uint typeField;
        
        private uint parentUid_pField;
        
        private string dbParentGuidField;
        
        private uint eventTypeField;
        
        private uint useAutodelRecfileField;
        
        private uint recFileSizeField;
        
        private uint recAutodelDurationField;
        
        private uint useOverwriteField;
        
        private uint minFreeSpaceField;
        
        private uint maxPreRecField;
        
        private uint forcedDelRecFileField;
        
        private uint useRecoverRecField;
        
        private string recEncryptKeyField;
        
        private uint recEncryptTypeField;
        
        private uint recEncryptAlgorithmField;
        
        private uint useDualRecordingField;
        
        private uint useEncryptField;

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
        
        public uint UseAutodelRecfile {
            get {
                return this.useAutodelRecfileField;
            }
            set {
                this.useAutodelRecfileField = value;
            }
        }
        
        public uint RecFileSize {
            get {
                return this.recFileSizeField;
            }
            set {
                this.recFileSizeField = value;
            }
        }
        
        public uint RecAutodelDuration {
            get {
                return this.recAutodelDurationField;
            }
            set {
                this.recAutodelDurationField = value;
            }
        }
        
        public uint UseOverwrite {
            get {
                return this.useOverwriteField;
            }
            set {
                this.useOverwriteField = value;
            }
        }
        
        public uint MinFreeSpace {
            get {
                return this.minFreeSpaceField;
            }
            set {
                this.minFreeSpaceField = value;
            }
        }
        
        public uint MaxPreRec {
            get {
                return this.maxPreRecField;
            }
            set {
                this.maxPreRecField = value;
            }
        }
        
        public uint ForcedDelRecFile {
            get {
                return this.forcedDelRecFileField;
            }
            set {
                this.forcedDelRecFileField = value;
            }
        }
        
        public uint UseRecoverRec {
            get {
                return this.useRecoverRecField;
            }
            set {
                this.useRecoverRecField = value;
            }
        }
        
        public string RecEncryptKey {
            get {
                return this.recEncryptKeyField;
            }
            set {
                this.recEncryptKeyField = value;
            }
        }
        
        public uint RecEncryptType {
            get {
                return this.recEncryptTypeField;
            }
            set {
                this.recEncryptTypeField = value;
            }
        }
        
        public uint RecEncryptAlgorithm {
            get {
                return this.recEncryptAlgorithmField;
            }
            set {
                this.recEncryptAlgorithmField = value;
            }
        }
        
        public uint UseDualRecording {
            get {
                return this.useDualRecordingField;
            }
            set {
                this.useDualRecordingField = value;
            }
        }
        
        public uint UseEncrypt {
            get {
                return this.useEncryptField;
            }
            set {
                this.useEncryptField = value;
            }
        }
    }
}

#pragma warning restore 1591
