namespace XmlLib {


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MediaControlXml {
        
        private uint camUIDField;
        
        private uint videoUIDField;
        
        private uint mediaIDField;
        
        private int controlField;
        
        private int speedField;
        
        private int trackIDField;
        
        private uint streamTypeField;
        
        private uint parentUIDField;
        
        private MediaControlXmlTIME_START tIME_STARTField;
        
        private int mediaControlIDField;
        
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
        
        public int Control {
            get {
                return this.controlField;
            }
            set {
                this.controlField = value;
            }
        }
        
        public int Speed {
            get {
                return this.speedField;
            }
            set {
                this.speedField = value;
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
        
        public uint StreamType {
            get {
                return this.streamTypeField;
            }
            set {
                this.streamTypeField = value;
            }
        }
        
        public uint ParentUID {
            get {
                return this.parentUIDField;
            }
            set {
                this.parentUIDField = value;
            }
        }
        
        public MediaControlXmlTIME_START TIME_START {
            get {
                return this.tIME_STARTField;
            }
            set {
                this.tIME_STARTField = value;
            }
        }
        
        public int MediaControlID {
            get {
                return this.mediaControlIDField;
            }
            set {
                this.mediaControlIDField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class MediaControlXmlTIME_START {
        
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

}
