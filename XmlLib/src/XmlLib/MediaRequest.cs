namespace XmlLib {


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MediaRequest {
        
        private uint camUIDField;
        
        private uint videoUIDField;
        
        private uint mediaIDField;

        private uint agentMIDField;
        
        private uint streamTypeField;
        
        private TimeList[] timeListField;
        
        private int trackIDField;
        
        private bool pauseField;
        
        private bool multicastField;
        
        private string multicastIPField;
        
        private ushort multicastPortField;
        
        private ushort multicastPort2Field;
        
        private uint multiBackupCountField;
        
        private uint metadataTypeField;
        
        public uint CamUID {
            get {
                return this.camUIDField;
            }
            set {
                this.camUIDField = value;
            }
        }
        
        public uint VideoUID {
            get {
                return this.videoUIDField;
            }
            set {
                this.videoUIDField = value;
            }
        }
        
        public uint MediaID {
            get {
                return this.mediaIDField;
            }
            set {
                this.mediaIDField = value;
            }
        }
        
        public uint AgentMID {
            get {
                return this.agentMIDField;
            }
            set {
                this.agentMIDField = value;
            }
        }
        
        public uint StreamType {
            get {
                return this.streamTypeField;
            }
            set {
                this.streamTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TimeList")]
        public TimeList[] TimeList {
            get {
                return this.timeListField;
            }
            set {
                this.timeListField = value;
            }
        }
        
        public int TrackID {
            get {
                return this.trackIDField;
            }
            set {
                this.trackIDField = value;
            }
        }
        
        public bool Pause {
            get {
                return this.pauseField;
            }
            set {
                this.pauseField = value;
            }
        }
        
        public bool Multicast {
            get {
                return this.multicastField;
            }
            set {
                this.multicastField = value;
            }
        }
        
        public string MulticastIP {
            get {
                return this.multicastIPField;
            }
            set {
                this.multicastIPField = value;
            }
        }
        
        public ushort MulticastPort {
            get {
                return this.multicastPortField;
            }
            set {
                this.multicastPortField = value;
            }
        }
        
        public ushort MulticastPort2 {
            get {
                return this.multicastPort2Field;
            }
            set {
                this.multicastPort2Field = value;
            }
        }
        
        public uint MultiBackupCount {
            get {
                return this.multiBackupCountField;
            }
            set {
                this.multiBackupCountField = value;
            }
        }
        
        public uint MetadataType {
            get {
                return this.metadataTypeField;
            }
            set {
                this.metadataTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TimeListTIME_START {
        
        private short yearField;
        
        private byte monthField;
        
        private byte dayField;
        
        private byte hourField;
        
        private byte minuteField;
        
        private byte secondField;
        
        private byte dstField;
        
        public short Year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
        
        public byte Month {
            get {
                return this.monthField;
            }
            set {
                this.monthField = value;
            }
        }
        
        public byte Day {
            get {
                return this.dayField;
            }
            set {
                this.dayField = value;
            }
        }
        
        public byte Hour {
            get {
                return this.hourField;
            }
            set {
                this.hourField = value;
            }
        }
        
        public byte Minute {
            get {
                return this.minuteField;
            }
            set {
                this.minuteField = value;
            }
        }
        
        public byte Second {
            get {
                return this.secondField;
            }
            set {
                this.secondField = value;
            }
        }
        
        public byte Dst {
            get {
                return this.dstField;
            }
            set {
                this.dstField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TimeListTIME_END {
        
        private short yearField;
        
        private byte monthField;
        
        private byte dayField;
        
        private byte hourField;
        
        private byte minuteField;
        
        private byte secondField;
        
        private byte dstField;
        
        public short Year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
        
        public byte Month {
            get {
                return this.monthField;
            }
            set {
                this.monthField = value;
            }
        }
        
        public byte Day {
            get {
                return this.dayField;
            }
            set {
                this.dayField = value;
            }
        }
        
        public byte Hour {
            get {
                return this.hourField;
            }
            set {
                this.hourField = value;
            }
        }
        
        public byte Minute {
            get {
                return this.minuteField;
            }
            set {
                this.minuteField = value;
            }
        }
        
        public byte Second {
            get {
                return this.secondField;
            }
            set {
                this.secondField = value;
            }
        }
        
        public byte Dst {
            get {
                return this.dstField;
            }
            set {
                this.dstField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MediaEvent {
        
        private uint camUIDField;
        
        private uint videoUIDField;
        
        private uint mediaIDField;

        private uint agentMIDField;
        
        private uint streamTypeField;
        
        private TimeList[] timeListField;
        
        private int trackIDField;
        
        private bool pauseField;
        
        private bool multicastField;
        
        private string multicastIPField;

        private ushort multicastPortField;
        
        private ushort multicastPort2Field;
        
        private uint multiBackupCountField;
        
        private uint metadataTypeField;
        
        public uint CamUID {
            get {
                return this.camUIDField;
            }
            set {
                this.camUIDField = value;
            }
        }
        
        public uint VideoUID {
            get {
                return this.videoUIDField;
            }
            set {
                this.videoUIDField = value;
            }
        }
        
        public uint MediaID {
            get {
                return this.mediaIDField;
            }
            set {
                this.mediaIDField = value;
            }
        }
        
        public uint AgentMID {
            get {
                return this.agentMIDField;
            }
            set {
                this.agentMIDField = value;
            }
        }
        
        public uint StreamType {
            get {
                return this.streamTypeField;
            }
            set {
                this.streamTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TimeList")]
        public TimeList[] TimeList {
            get {
                return this.timeListField;
            }
            set {
                this.timeListField = value;
            }
        }
        
        public int TrackID {
            get {
                return this.trackIDField;
            }
            set {
                this.trackIDField = value;
            }
        }
        
        public bool Pause {
            get {
                return this.pauseField;
            }
            set {
                this.pauseField = value;
            }
        }
        
        public bool Multicast {
            get {
                return this.multicastField;
            }
            set {
                this.multicastField = value;
            }
        }
        
        public string MulticastIP {
            get {
                return this.multicastIPField;
            }
            set {
                this.multicastIPField = value;
            }
        }
        
        public ushort MulticastPort {
            get {
                return this.multicastPortField;
            }
            set {
                this.multicastPortField = value;
            }
        }
        
        public ushort MulticastPort2 {
            get {
                return this.multicastPort2Field;
            }
            set {
                this.multicastPort2Field = value;
            }
        }
        
        public uint MultiBackupCount {
            get {
                return this.multiBackupCountField;
            }
            set {
                this.multiBackupCountField = value;
            }
        }
        
        public uint MetadataType {
            get {
                return this.metadataTypeField;
            }
            set {
                this.metadataTypeField = value;
            }
        }
    }
}
