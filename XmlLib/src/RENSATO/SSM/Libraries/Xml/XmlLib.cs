namespace RENSATO.SSM.Libraries.Xml
{
   using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class CODEC_INFO {
    
    private ushort codecIDField;
    
    private uint changedTypeField;
    
    private uint codecTypeField;
    
    private ushort qualityCountField;
    
    private ushort qualityValueField;
    
    private ushort compressCountField;
    
    private ushort compressValueField;
    
    private ushort frameRateCountField;
    
    private ushort frameRateValueField;
    
    private ushort resolutionCountField;
    
    private ushort resolutionValueField;
    
    private FRAME_RATE[] fRAME_RATEField;
    
    private CAMERA_RESOLUTION[] cAMERA_RESOLUTIONField;
    
    private ushort bitrateControlCountField;
    
    private uint bitrateControlValueField;
    
    private uint bitrateValueField;
    
    private ushort gOPSizeMinField;
    
    private ushort gOPSizeMaxField;
    
    private ushort gOPSizeValueField;
    
    private uint profileModeField;
    
    private ushort sensorResolutionWidthField;
    
    private ushort sensorResolutionHeightField;
    
    private ushort cropModeField;
    
    private ushort cropXField;
    
    private ushort cropYField;
    
    private ushort cropWidthField;
    
    private ushort cropHeightField;
    
    public ushort CodecID {
        get {
            return this.codecIDField;
        }
        set {
            this.codecIDField = value;
        }
    }

    public uint ChangedType {
        get {
            return this.changedTypeField;
        }
        set {
            this.changedTypeField = value;
        }
    }

    public uint CodecType {
        get {
            return this.codecTypeField;
        }
        set {
            this.codecTypeField = value;
        }
    }

    public ushort QualityCount {
        get {
            return this.qualityCountField;
        }
        set {
            this.qualityCountField = value;
        }
    }

    public ushort QualityValue {
        get {
            return this.qualityValueField;
        }
        set {
            this.qualityValueField = value;
        }
    }

    public ushort CompressCount {
        get {
            return this.compressCountField;
        }
        set {
            this.compressCountField = value;
        }
    }

    public ushort CompressValue {
        get {
            return this.compressValueField;
        }
        set {
            this.compressValueField = value;
        }
    }

    public ushort FrameRateCount {
        get {
            return this.frameRateCountField;
        }
        set {
            this.frameRateCountField = value;
        }
    }

    public ushort FrameRateValue {
        get {
            return this.frameRateValueField;
        }
        set {
            this.frameRateValueField = value;
        }
    }

    public ushort ResolutionCount {
        get {
            return this.resolutionCountField;
        }
        set {
            this.resolutionCountField = value;
        }
    }

    public ushort ResolutionValue {
        get {
            return this.resolutionValueField;
        }
        set {
            this.resolutionValueField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("FRAME_RATE")]
    public FRAME_RATE[] FRAME_RATE {
        get {
            return this.fRAME_RATEField;
        }
        set {
            this.fRAME_RATEField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("CAMERA_RESOLUTION")]
    public CAMERA_RESOLUTION[] CAMERA_RESOLUTION {
        get {
            return this.cAMERA_RESOLUTIONField;
        }
        set {
            this.cAMERA_RESOLUTIONField = value;
        }
    }

    public ushort BitrateControlCount {
        get {
            return this.bitrateControlCountField;
        }
        set {
            this.bitrateControlCountField = value;
        }
    }

    public uint BitrateControlValue {
        get {
            return this.bitrateControlValueField;
        }
        set {
            this.bitrateControlValueField = value;
        }
    }

    public uint BitrateValue {
        get {
            return this.bitrateValueField;
        }
        set {
            this.bitrateValueField = value;
        }
    }

    public ushort GOPSizeMin {
        get {
            return this.gOPSizeMinField;
        }
        set {
            this.gOPSizeMinField = value;
        }
    }

    public ushort GOPSizeMax {
        get {
            return this.gOPSizeMaxField;
        }
        set {
            this.gOPSizeMaxField = value;
        }
    }

    public ushort GOPSizeValue {
        get {
            return this.gOPSizeValueField;
        }
        set {
            this.gOPSizeValueField = value;
        }
    }

    public uint ProfileMode {
        get {
            return this.profileModeField;
        }
        set {
            this.profileModeField = value;
        }
    }

    public ushort SensorResolutionWidth {
        get {
            return this.sensorResolutionWidthField;
        }
        set {
            this.sensorResolutionWidthField = value;
        }
    }

    public ushort SensorResolutionHeight {
        get {
            return this.sensorResolutionHeightField;
        }
        set {
            this.sensorResolutionHeightField = value;
        }
    }

    public ushort CropMode {
        get {
            return this.cropModeField;
        }
        set {
            this.cropModeField = value;
        }
    }

    public ushort CropX {
        get {
            return this.cropXField;
        }
        set {
            this.cropXField = value;
        }
    }

    public ushort CropY {
        get {
            return this.cropYField;
        }
        set {
            this.cropYField = value;
        }
    }

    public ushort CropWidth {
        get {
            return this.cropWidthField;
        }
        set {
            this.cropWidthField = value;
        }
    }

    public ushort CropHeight {
        get {
            return this.cropHeightField;
        }
        set {
            this.cropHeightField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class CAMERA_RESOLUTION {
    
    private ushort widthField;
    
    private ushort heightField;
    
    private uint maxFramerateField;
    
    private uint minCBRBitrateField;
    
    private uint maxCBRBitrateField;
    
    private uint minVBRBitrateField;
    
    private uint maxVBRBitrateField;
    
    private uint defaultCBRBitrateField;
    
    private uint defaultVBRBitrateField;
    
    private ushort isTruncatedField;
    
    public ushort Width {
        get {
            return this.widthField;
        }
        set {
            this.widthField = value;
        }
    }

    public ushort Height {
        get {
            return this.heightField;
        }
        set {
            this.heightField = value;
        }
    }

    public uint MaxFramerate {
        get {
            return this.maxFramerateField;
        }
        set {
            this.maxFramerateField = value;
        }
    }

    public uint MinCBRBitrate {
        get {
            return this.minCBRBitrateField;
        }
        set {
            this.minCBRBitrateField = value;
        }
    }

    public uint MaxCBRBitrate {
        get {
            return this.maxCBRBitrateField;
        }
        set {
            this.maxCBRBitrateField = value;
        }
    }

    public uint MinVBRBitrate {
        get {
            return this.minVBRBitrateField;
        }
        set {
            this.minVBRBitrateField = value;
        }
    }

    public uint MaxVBRBitrate {
        get {
            return this.maxVBRBitrateField;
        }
        set {
            this.maxVBRBitrateField = value;
        }
    }

    public uint DefaultCBRBitrate {
        get {
            return this.defaultCBRBitrateField;
        }
        set {
            this.defaultCBRBitrateField = value;
        }
    }

    public uint DefaultVBRBitrate {
        get {
            return this.defaultVBRBitrateField;
        }
        set {
            this.defaultVBRBitrateField = value;
        }
    }

    public ushort IsTruncated {
        get {
            return this.isTruncatedField;
        }
        set {
            this.isTruncatedField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class FISH_EYE_SUB_MENU {
    
    private uint indexField;
    
    private uint dewarpViewModeTypeField;
    
    private float panField;
    
    private float tiltField;
    
    private float zoomField;
    
    public uint Index {
        get {
            return this.indexField;
        }
        set {
            this.indexField = value;
        }
    }

    public uint DewarpViewModeType {
        get {
            return this.dewarpViewModeTypeField;
        }
        set {
            this.dewarpViewModeTypeField = value;
        }
    }

    public float Pan {
        get {
            return this.panField;
        }
        set {
            this.panField = value;
        }
    }

    public float Tilt {
        get {
            return this.tiltField;
        }
        set {
            this.tiltField = value;
        }
    }

    public float Zoom {
        get {
            return this.zoomField;
        }
        set {
            this.zoomField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class ALARM_IN {
    
    private UNIT uNITField;
    
    private string oIDField;
    
    private ulong unitCapField;
    
    private uint subTypeField;
    
    private CAMERA_UID_DEVICE[] cAMERA_UID_DEVICEField;
    
    private bool activationField;
    
    public UNIT UNIT {
        get {
            return this.uNITField;
        }
        set {
            this.uNITField = value;
        }
    }

    public string OID {
        get {
            return this.oIDField;
        }
        set {
            this.oIDField = value;
        }
    }

    public ulong UnitCap {
        get {
            return this.unitCapField;
        }
        set {
            this.unitCapField = value;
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

    [System.Xml.Serialization.XmlElementAttribute("CAMERA_UID_DEVICE")]
    public CAMERA_UID_DEVICE[] CAMERA_UID_DEVICE {
        get {
            return this.cAMERA_UID_DEVICEField;
        }
        set {
            this.cAMERA_UID_DEVICEField = value;
        }
    }

    public bool Activation {
        get {
            return this.activationField;
        }
        set {
            this.activationField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class ALARM_OUT {
    
    private UNIT uNITField;
    
    private string oIDField;
    
    private ulong unitCapField;
    
    private int eventStatusField;
    
    private uint subTypeField;
    
    private bool activationField;
    
    public UNIT UNIT {
        get {
            return this.uNITField;
        }
        set {
            this.uNITField = value;
        }
    }

    public string OID {
        get {
            return this.oIDField;
        }
        set {
            this.oIDField = value;
        }
    }

    public ulong UnitCap {
        get {
            return this.unitCapField;
        }
        set {
            this.unitCapField = value;
        }
    }

    public int EventStatus {
        get {
            return this.eventStatusField;
        }
        set {
            this.eventStatusField = value;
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

    public bool Activation {
        get {
            return this.activationField;
        }
        set {
            this.activationField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class EPOS {
    
    private UNIT uNITField;
    
    private string name2Field;
    
    private string oIDField;
    
    private ulong unitCapField;
    
    private CAMERA_UID_DEVICE[] cAMERA_UID_DEVICEField;
    
    private bool activationField;
    
    public UNIT UNIT {
        get {
            return this.uNITField;
        }
        set {
            this.uNITField = value;
        }
    }

    public string Name2 {
        get {
            return this.name2Field;
        }
        set {
            this.name2Field = value;
        }
    }

    public string OID {
        get {
            return this.oIDField;
        }
        set {
            this.oIDField = value;
        }
    }

    public ulong UnitCap {
        get {
            return this.unitCapField;
        }
        set {
            this.unitCapField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("CAMERA_UID_DEVICE")]
    public CAMERA_UID_DEVICE[] CAMERA_UID_DEVICE {
        get {
            return this.cAMERA_UID_DEVICEField;
        }
        set {
            this.cAMERA_UID_DEVICEField = value;
        }
    }

    public bool Activation {
        get {
            return this.activationField;
        }
        set {
            this.activationField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class GetObjectRes {
    
    private DEVICE[] dEVICEField;
    
    private CAMERA[] cAMERAField;
    
    private VIDEO[] vIDEOField;
    
    private ALARM_IN[] aLARM_INField;
    
    private ALARM_OUT[] aLARM_OUTField;
    
    private EPOS[] ePOSField;
    
    private VIDEO_INFO[] vIDEO_INFOField;
    
    [System.Xml.Serialization.XmlElementAttribute("DEVICE")]
    public DEVICE[] DEVICE {
        get {
            return this.dEVICEField;
        }
        set {
            this.dEVICEField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("CAMERA")]
    public CAMERA[] CAMERA {
        get {
            return this.cAMERAField;
        }
        set {
            this.cAMERAField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("VIDEO")]
    public VIDEO[] VIDEO {
        get {
            return this.vIDEOField;
        }
        set {
            this.vIDEOField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("ALARM_IN")]
    public ALARM_IN[] ALARM_IN {
        get {
            return this.aLARM_INField;
        }
        set {
            this.aLARM_INField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("ALARM_OUT")]
    public ALARM_OUT[] ALARM_OUT {
        get {
            return this.aLARM_OUTField;
        }
        set {
            this.aLARM_OUTField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("EPOS")]
    public EPOS[] EPOS {
        get {
            return this.ePOSField;
        }
        set {
            this.ePOSField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("VIDEO_INFO")]
    public VIDEO_INFO[] VIDEO_INFO {
        get {
            return this.vIDEO_INFOField;
        }
        set {
            this.vIDEO_INFOField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class DeviceConnectRes {
    
    private DEVICE dEVICEField;
    
    private CAMERA[] cAMERAField;
    
    private VIDEO[] vIDEOField;
    
    private ALARM_IN[] aLARM_INField;
    
    private ALARM_OUT[] aLARM_OUTField;
    
    private EPOS[] ePOSField;
    
    private VIDEO_INFO[] vIDEO_INFOField;
    
    public DEVICE DEVICE {
        get {
            return this.dEVICEField;
        }
        set {
            this.dEVICEField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("CAMERA")]
    public CAMERA[] CAMERA {
        get {
            return this.cAMERAField;
        }
        set {
            this.cAMERAField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("VIDEO")]
    public VIDEO[] VIDEO {
        get {
            return this.vIDEOField;
        }
        set {
            this.vIDEOField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("ALARM_IN")]
    public ALARM_IN[] ALARM_IN {
        get {
            return this.aLARM_INField;
        }
        set {
            this.aLARM_INField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("ALARM_OUT")]
    public ALARM_OUT[] ALARM_OUT {
        get {
            return this.aLARM_OUTField;
        }
        set {
            this.aLARM_OUTField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("EPOS")]
    public EPOS[] EPOS {
        get {
            return this.ePOSField;
        }
        set {
            this.ePOSField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("VIDEO_INFO")]
    public VIDEO_INFO[] VIDEO_INFO {
        get {
            return this.vIDEO_INFOField;
        }
        set {
            this.vIDEO_INFOField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class DeviceConnectionEvt {
    
    private DEVICE dEVICEField;
    
    private CAMERA[] cAMERAField;
    
    private VIDEO[] vIDEOField;
    
    private ALARM_IN[] aLARM_INField;
    
    private ALARM_OUT[] aLARM_OUTField;
    
    private EPOS[] ePOSField;
    
    private VIDEO_INFO[] vIDEO_INFOField;
    
    public DEVICE DEVICE {
        get {
            return this.dEVICEField;
        }
        set {
            this.dEVICEField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("CAMERA")]
    public CAMERA[] CAMERA {
        get {
            return this.cAMERAField;
        }
        set {
            this.cAMERAField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("VIDEO")]
    public VIDEO[] VIDEO {
        get {
            return this.vIDEOField;
        }
        set {
            this.vIDEOField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("ALARM_IN")]
    public ALARM_IN[] ALARM_IN {
        get {
            return this.aLARM_INField;
        }
        set {
            this.aLARM_INField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("ALARM_OUT")]
    public ALARM_OUT[] ALARM_OUT {
        get {
            return this.aLARM_OUTField;
        }
        set {
            this.aLARM_OUTField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("EPOS")]
    public EPOS[] EPOS {
        get {
            return this.ePOSField;
        }
        set {
            this.ePOSField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("VIDEO_INFO")]
    public VIDEO_INFO[] VIDEO_INFO {
        get {
            return this.vIDEO_INFOField;
        }
        set {
            this.vIDEO_INFOField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class AddObjectRes {
    
    private DEVICE dEVICEField;
    
    private CAMERA[] cAMERAField;
    
    private VIDEO[] vIDEOField;
    
    private ALARM_IN[] aLARM_INField;
    
    private ALARM_OUT[] aLARM_OUTField;
    
    private EPOS[] ePOSField;
    
    private VIDEO_INFO[] vIDEO_INFOField;
    
    public DEVICE DEVICE {
        get {
            return this.dEVICEField;
        }
        set {
            this.dEVICEField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("CAMERA")]
    public CAMERA[] CAMERA {
        get {
            return this.cAMERAField;
        }
        set {
            this.cAMERAField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("VIDEO")]
    public VIDEO[] VIDEO {
        get {
            return this.vIDEOField;
        }
        set {
            this.vIDEOField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("ALARM_IN")]
    public ALARM_IN[] ALARM_IN {
        get {
            return this.aLARM_INField;
        }
        set {
            this.aLARM_INField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("ALARM_OUT")]
    public ALARM_OUT[] ALARM_OUT {
        get {
            return this.aLARM_OUTField;
        }
        set {
            this.aLARM_OUTField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("EPOS")]
    public EPOS[] EPOS {
        get {
            return this.ePOSField;
        }
        set {
            this.ePOSField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("VIDEO_INFO")]
    public VIDEO_INFO[] VIDEO_INFO {
        get {
            return this.vIDEO_INFOField;
        }
        set {
            this.vIDEO_INFOField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class UpdateObjectReq {
    
    private DEVICE dEVICEField;
    
    private CAMERA[] cAMERAField;
    
    private VIDEO[] vIDEOField;
    
    private ALARM_IN[] aLARM_INField;
    
    private ALARM_OUT[] aLARM_OUTField;
    
    private VIDEO_INFO[] vIDEO_INFOField;
    
    private EPOS[] ePOSField;
    
    private VIDEO_SET_INFO[] vIDEO_SET_INFOField;
    
    public DEVICE DEVICE {
        get {
            return this.dEVICEField;
        }
        set {
            this.dEVICEField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("CAMERA")]
    public CAMERA[] CAMERA {
        get {
            return this.cAMERAField;
        }
        set {
            this.cAMERAField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("VIDEO")]
    public VIDEO[] VIDEO {
        get {
            return this.vIDEOField;
        }
        set {
            this.vIDEOField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("ALARM_IN")]
    public ALARM_IN[] ALARM_IN {
        get {
            return this.aLARM_INField;
        }
        set {
            this.aLARM_INField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("ALARM_OUT")]
    public ALARM_OUT[] ALARM_OUT {
        get {
            return this.aLARM_OUTField;
        }
        set {
            this.aLARM_OUTField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("VIDEO_INFO")]
    public VIDEO_INFO[] VIDEO_INFO {
        get {
            return this.vIDEO_INFOField;
        }
        set {
            this.vIDEO_INFOField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("EPOS")]
    public EPOS[] EPOS {
        get {
            return this.ePOSField;
        }
        set {
            this.ePOSField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("VIDEO_SET_INFO")]
    public VIDEO_SET_INFO[] VIDEO_SET_INFO {
        get {
            return this.vIDEO_SET_INFOField;
        }
        set {
            this.vIDEO_SET_INFOField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class VIDEO_SET_INFO {
    
    private uint uIDField;
    
    private uint profileField;
    
    private uint changedTypeField;
    
    private uint codecTypeField;
    
    private ushort qualityField;
    
    private ushort compressField;
    
    private ushort frameRateField;
    
    private CAMERA_RESOLUTION cAMERA_RESOLUTIONField;
    
    private uint bitrateControlField;
    
    private uint bitrateField;
    
    private ushort gOPSizeField;
    
    public uint UID {
        get {
            return this.uIDField;
        }
        set {
            this.uIDField = value;
        }
    }

    public uint Profile {
        get {
            return this.profileField;
        }
        set {
            this.profileField = value;
        }
    }

    public uint ChangedType {
        get {
            return this.changedTypeField;
        }
        set {
            this.changedTypeField = value;
        }
    }

    public uint CodecType {
        get {
            return this.codecTypeField;
        }
        set {
            this.codecTypeField = value;
        }
    }

    public ushort Quality {
        get {
            return this.qualityField;
        }
        set {
            this.qualityField = value;
        }
    }

    public ushort Compress {
        get {
            return this.compressField;
        }
        set {
            this.compressField = value;
        }
    }

    public ushort FrameRate {
        get {
            return this.frameRateField;
        }
        set {
            this.frameRateField = value;
        }
    }

    public CAMERA_RESOLUTION CAMERA_RESOLUTION {
        get {
            return this.cAMERA_RESOLUTIONField;
        }
        set {
            this.cAMERA_RESOLUTIONField = value;
        }
    }

    public uint BitrateControl {
        get {
            return this.bitrateControlField;
        }
        set {
            this.bitrateControlField = value;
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

    public ushort GOPSize {
        get {
            return this.gOPSizeField;
        }
        set {
            this.gOPSizeField = value;
        }
    }
}

}
