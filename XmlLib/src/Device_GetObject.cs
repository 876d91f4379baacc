using System.Xml.Serialization;
using RENSATO.SSM.Libraries.Xml;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class GetObjectReq
{
    private int typeField;

    private DEVICE[] dEVICEField;

    private CAMERA[] cAMERAField;

    private VIDEO[] vIDEOField;

    private ALARM_IN[] aLARM_INField;

    private ALARM_OUT[] aLARM_OUTField;

    private EPOS[] ePOSField;

    private VIDEO_INFO[] vIDEO_INFOField;

    public int Type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }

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

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class DEVICE
{
    private UNIT uNITField;

    private TZ_INFO tZ_INFOField;

    private string oIDField;

    private string name2Field;

    private uint devTypeField;

    private string vendorNameField;

    private string modelNameField;

    private string modelTypeField;

    private string mACAddressField;

    private uint addressTypeField;

    private string addressField;

    private string address2Field;

    private int devicePortField;

    private int hTTPPortField;

    private string ddnsIDField;

    private string userIDField;

    private string passwordField;

    private bool disableField;

    private ulong unitCapField;

    private string versionField;

    private int priorityField;

    private string userAuthorityKeyField;

    private uint deviceProtocolTypeField;

    private uint sunapiMediaProtocolTypeField;

    public UNIT UNIT {
        get {
            return this.uNITField;
        }
        set {
            this.uNITField = value;
        }
    }

    public TZ_INFO TZ_INFO {
        get {
            return this.tZ_INFOField;
        }
        set {
            this.tZ_INFOField = value;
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

    public string Name2 {
        get {
            return this.name2Field;
        }
        set {
            this.name2Field = value;
        }
    }

    public uint DevType {
        get {
            return this.devTypeField;
        }
        set {
            this.devTypeField = value;
        }
    }

    public string VendorName {
        get {
            return this.vendorNameField;
        }
        set {
            this.vendorNameField = value;
        }
    }

    public string ModelName {
        get {
            return this.modelNameField;
        }
        set {
            this.modelNameField = value;
        }
    }

    public string ModelType {
        get {
            return this.modelTypeField;
        }
        set {
            this.modelTypeField = value;
        }
    }

    public string MACAddress {
        get {
            return this.mACAddressField;
        }
        set {
            this.mACAddressField = value;
        }
    }

    public uint AddressType {
        get {
            return this.addressTypeField;
        }
        set {
            this.addressTypeField = value;
        }
    }

    public string Address {
        get {
            return this.addressField;
        }
        set {
            this.addressField = value;
        }
    }

    public string Address2 {
        get {
            return this.address2Field;
        }
        set {
            this.address2Field = value;
        }
    }

    public int DevicePort {
        get {
            return this.devicePortField;
        }
        set {
            this.devicePortField = value;
        }
    }

    public int HTTPPort {
        get {
            return this.hTTPPortField;
        }
        set {
            this.hTTPPortField = value;
        }
    }

    public string DdnsID {
        get {
            return this.ddnsIDField;
        }
        set {
            this.ddnsIDField = value;
        }
    }

    public string UserID {
        get {
            return this.userIDField;
        }
        set {
            this.userIDField = value;
        }
    }

    public string Password {
        get {
            return this.passwordField;
        }
        set {
            this.passwordField = value;
        }
    }

    public bool Disable {
        get {
            return this.disableField;
        }
        set {
            this.disableField = value;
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

    public string Version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }

    public int Priority {
        get {
            return this.priorityField;
        }
        set {
            this.priorityField = value;
        }
    }

    public string UserAuthorityKey {
        get {
            return this.userAuthorityKeyField;
        }
        set {
            this.userAuthorityKeyField = value;
        }
    }

    public uint DeviceProtocolType {
        get {
            return this.deviceProtocolTypeField;
        }
        set {
            this.deviceProtocolTypeField = value;
        }
    }

    public uint SunapiMediaProtocolType {
        get {
            return this.sunapiMediaProtocolTypeField;
        }
        set {
            this.sunapiMediaProtocolTypeField = value;
        }
    }
}

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class UNIT
{
    private uint baseTypeField;

    private uint uIDField;

    private uint typeField;

    private uint parentUIDField;

    private string nameField;

    private string nameExtField;

    private string descriptionField;

    private int statusField;

    private bool changeActiveField;

    public uint BaseType {
        get {
            return this.baseTypeField;
        }
        set {
            this.baseTypeField = value;
        }
    }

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

    public uint ParentUID {
        get {
            return this.parentUIDField;
        }
        set {
            this.parentUIDField = value;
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

    public string NameExt {
        get {
            return this.nameExtField;
        }
        set {
            this.nameExtField = value;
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

    public int Status {
        get {
            return this.statusField;
        }
        set {
            this.statusField = value;
        }
    }

    public bool ChangeActive {
        get {
            return this.changeActiveField;
        }
        set {
            this.changeActiveField = value;
        }
    }
}

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class TZ_INFO
{
    private int biasField;

    private string standardNameField;

    private STANDARD_DATE sTANDARD_DATEField;

    private int standardBiasField;

    private string daylightNameField;

    private DAYLIGHT_DATE dAYLIGHT_DATEField;

    private int daylightBiasField;

    public int Bias {
        get {
            return this.biasField;
        }
        set {
            this.biasField = value;
        }
    }

    public string StandardName {
        get {
            return this.standardNameField;
        }
        set {
            this.standardNameField = value;
        }
    }

    public STANDARD_DATE STANDARD_DATE {
        get {
            return this.sTANDARD_DATEField;
        }
        set {
            this.sTANDARD_DATEField = value;
        }
    }

    public int StandardBias {
        get {
            return this.standardBiasField;
        }
        set {
            this.standardBiasField = value;
        }
    }

    public string DaylightName {
        get {
            return this.daylightNameField;
        }
        set {
            this.daylightNameField = value;
        }
    }

    public DAYLIGHT_DATE DAYLIGHT_DATE {
        get {
            return this.dAYLIGHT_DATEField;
        }
        set {
            this.dAYLIGHT_DATEField = value;
        }
    }

    public int DaylightBias {
        get {
            return this.daylightBiasField;
        }
        set {
            this.daylightBiasField = value;
        }
    }
}

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class STANDARD_DATE
{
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

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class DAYLIGHT_DATE
{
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

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class CAMERA
{
    private UNIT uNITField;

    private string oIDField;

    private string name2Field;

    private bool videoOnField;

    private bool audioOnField;

    private uint videoUIDField;

    private uint videoUID_LField;

    private uint curVideoUIDField;

    private uint videoUID2Field;

    private uint mobileVideoUIDField;

    private uint evtRecVideoUIDField;

    private uint vaVideoUIDField;

    private uint cameraTypeField;

    private uint subTypeField;

    private float cameraAngleField;

    private ulong unitCapField;

    private uint ptzCapField;

    private uint playCapField;

    private uint speedCapField;

    private uint speedSlowCapField;

    private uint resolutionCapField;

    private uint frameRateCapField;

    private uint qualityCapField;

    private uint videoCodecField;

    private uint audioCodecField;

    private uint talkCodecField;

    private int talkSampleRateField;

    private short talkBitsPerSampleField;

    private short talkChannelField;

    private int talkFrameSizeField;

    private bool useAbsPtzField;

    private uint liveTypeField;

    private string rtspAddrField;

    private int rtspPortField;

    private uint instTypeField;

    private uint lensTypeField;

    private string vendorNameField;

    private string modelNameField;

    private string modelTypeField;

    private string mACAddressField;

    private uint addressTypeField;

    private string addressField;

    private int devicePortField;

    private int hTTPPortField;

    private string ddnsIDField;

    private string userIDField;

    private string passwordField;

    private string versionField;

    private bool disableField;

    private uint onvifProtocolTypeField;

    private uint sunapiMediaProtocolTypeField;

    private uint deviceProtocolTypeField;

    private string address2Field;

    private bool deleteRecordingDataField;

    private bool activationField;

    private string shortCutField;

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

    public string Name2 {
        get {
            return this.name2Field;
        }
        set {
            this.name2Field = value;
        }
    }

    public bool VideoOn {
        get {
            return this.videoOnField;
        }
        set {
            this.videoOnField = value;
        }
    }

    public bool AudioOn {
        get {
            return this.audioOnField;
        }
        set {
            this.audioOnField = value;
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

    public uint VideoUID_L {
        get {
            return this.videoUID_LField;
        }
        set {
            this.videoUID_LField = value;
        }
    }

    public uint CurVideoUID {
        get {
            return this.curVideoUIDField;
        }
        set {
            this.curVideoUIDField = value;
        }
    }

    public uint VideoUID2 {
        get {
            return this.videoUID2Field;
        }
        set {
            this.videoUID2Field = value;
        }
    }

    public uint MobileVideoUID {
        get {
            return this.mobileVideoUIDField;
        }
        set {
            this.mobileVideoUIDField = value;
        }
    }

    public uint evtRecVideoUID {
        get {
            return this.evtRecVideoUIDField;
        }
        set {
            this.evtRecVideoUIDField = value;
        }
    }

    public uint vaVideoUID {
        get {
            return this.vaVideoUIDField;
        }
        set {
            this.vaVideoUIDField = value;
        }
    }

    public uint CameraType {
        get {
            return this.cameraTypeField;
        }
        set {
            this.cameraTypeField = value;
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

    public float CameraAngle {
        get {
            return this.cameraAngleField;
        }
        set {
            this.cameraAngleField = value;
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

    public uint PtzCap {
        get {
            return this.ptzCapField;
        }
        set {
            this.ptzCapField = value;
        }
    }

    public uint PlayCap {
        get {
            return this.playCapField;
        }
        set {
            this.playCapField = value;
        }
    }

    public uint SpeedCap {
        get {
            return this.speedCapField;
        }
        set {
            this.speedCapField = value;
        }
    }

    public uint SpeedSlowCap {
        get {
            return this.speedSlowCapField;
        }
        set {
            this.speedSlowCapField = value;
        }
    }

    public uint ResolutionCap {
        get {
            return this.resolutionCapField;
        }
        set {
            this.resolutionCapField = value;
        }
    }

    public uint FrameRateCap {
        get {
            return this.frameRateCapField;
        }
        set {
            this.frameRateCapField = value;
        }
    }

    public uint QualityCap {
        get {
            return this.qualityCapField;
        }
        set {
            this.qualityCapField = value;
        }
    }

    public uint VideoCodec {
        get {
            return this.videoCodecField;
        }
        set {
            this.videoCodecField = value;
        }
    }

    public uint AudioCodec {
        get {
            return this.audioCodecField;
        }
        set {
            this.audioCodecField = value;
        }
    }

    public uint TalkCodec {
        get {
            return this.talkCodecField;
        }
        set {
            this.talkCodecField = value;
        }
    }

    public int TalkSampleRate {
        get {
            return this.talkSampleRateField;
        }
        set {
            this.talkSampleRateField = value;
        }
    }

    public short TalkBitsPerSample {
        get {
            return this.talkBitsPerSampleField;
        }
        set {
            this.talkBitsPerSampleField = value;
        }
    }

    public short TalkChannel {
        get {
            return this.talkChannelField;
        }
        set {
            this.talkChannelField = value;
        }
    }

    public int TalkFrameSize {
        get {
            return this.talkFrameSizeField;
        }
        set {
            this.talkFrameSizeField = value;
        }
    }

    public bool UseAbsPtz {
        get {
            return this.useAbsPtzField;
        }
        set {
            this.useAbsPtzField = value;
        }
    }

    public uint LiveType {
        get {
            return this.liveTypeField;
        }
        set {
            this.liveTypeField = value;
        }
    }

    public string RtspAddr {
        get {
            return this.rtspAddrField;
        }
        set {
            this.rtspAddrField = value;
        }
    }

    public int RtspPort {
        get {
            return this.rtspPortField;
        }
        set {
            this.rtspPortField = value;
        }
    }

    public uint InstType {
        get {
            return this.instTypeField;
        }
        set {
            this.instTypeField = value;
        }
    }

    public uint LensType {
        get {
            return this.lensTypeField;
        }
        set {
            this.lensTypeField = value;
        }
    }

    public string VendorName {
        get {
            return this.vendorNameField;
        }
        set {
            this.vendorNameField = value;
        }
    }

    public string ModelName {
        get {
            return this.modelNameField;
        }
        set {
            this.modelNameField = value;
        }
    }

    public string ModelType {
        get {
            return this.modelTypeField;
        }
        set {
            this.modelTypeField = value;
        }
    }

    public string MACAddress {
        get {
            return this.mACAddressField;
        }
        set {
            this.mACAddressField = value;
        }
    }

    public uint AddressType {
        get {
            return this.addressTypeField;
        }
        set {
            this.addressTypeField = value;
        }
    }

    public string Address {
        get {
            return this.addressField;
        }
        set {
            this.addressField = value;
        }
    }

    public int DevicePort {
        get {
            return this.devicePortField;
        }
        set {
            this.devicePortField = value;
        }
    }

    public int HTTPPort {
        get {
            return this.hTTPPortField;
        }
        set {
            this.hTTPPortField = value;
        }
    }

    public string DdnsID {
        get {
            return this.ddnsIDField;
        }
        set {
            this.ddnsIDField = value;
        }
    }

    public string UserID {
        get {
            return this.userIDField;
        }
        set {
            this.userIDField = value;
        }
    }

    public string Password {
        get {
            return this.passwordField;
        }
        set {
            this.passwordField = value;
        }
    }

    public string Version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }

    public bool Disable {
        get {
            return this.disableField;
        }
        set {
            this.disableField = value;
        }
    }

    public uint OnvifProtocolType {
        get {
            return this.onvifProtocolTypeField;
        }
        set {
            this.onvifProtocolTypeField = value;
        }
    }

    public uint SunapiMediaProtocolType {
        get {
            return this.sunapiMediaProtocolTypeField;
        }
        set {
            this.sunapiMediaProtocolTypeField = value;
        }
    }

    public uint DeviceProtocolType {
        get {
            return this.deviceProtocolTypeField;
        }
        set {
            this.deviceProtocolTypeField = value;
        }
    }

    public string Address2 {
        get {
            return this.address2Field;
        }
        set {
            this.address2Field = value;
        }
    }

    public bool DeleteRecordingData {
        get {
            return this.deleteRecordingDataField;
        }
        set {
            this.deleteRecordingDataField = value;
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

    public string ShortCut {
        get {
            return this.shortCutField;
        }
        set {
            this.shortCutField = value;
        }
    }
}

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class VIDEO
{
    private UNIT uNITField;

    private string oIDField;

    private ulong unitCapField;

    private uint profileField;

    private uint resolutionCapField;

    private uint frameRateCapField;

    private uint qualityCapField;

    private uint videoCodecField;

    private VIDEO_INFO vIDEO_INFOField;

    private uint fisheyeLensTypeField;

    private uint fisheyeLensLocationField;

    private uint fisheyeViewModeField;

    private FISH_EYE_SUB_MENU[] fISH_EYE_SUB_MENUField;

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

    public uint Profile {
        get {
            return this.profileField;
        }
        set {
            this.profileField = value;
        }
    }

    public uint ResolutionCap {
        get {
            return this.resolutionCapField;
        }
        set {
            this.resolutionCapField = value;
        }
    }

    public uint FrameRateCap {
        get {
            return this.frameRateCapField;
        }
        set {
            this.frameRateCapField = value;
        }
    }

    public uint QualityCap {
        get {
            return this.qualityCapField;
        }
        set {
            this.qualityCapField = value;
        }
    }

    public uint VideoCodec {
        get {
            return this.videoCodecField;
        }
        set {
            this.videoCodecField = value;
        }
    }

    public VIDEO_INFO VIDEO_INFO {
        get {
            return this.vIDEO_INFOField;
        }
        set {
            this.vIDEO_INFOField = value;
        }
    }

    public uint FisheyeLensType {
        get {
            return this.fisheyeLensTypeField;
        }
        set {
            this.fisheyeLensTypeField = value;
        }
    }

    public uint FisheyeLensLocation {
        get {
            return this.fisheyeLensLocationField;
        }
        set {
            this.fisheyeLensLocationField = value;
        }
    }

    public uint FisheyeViewMode {
        get {
            return this.fisheyeViewModeField;
        }
        set {
            this.fisheyeViewModeField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("FISH_EYE_SUB_MENU")]
    public FISH_EYE_SUB_MENU[] FISH_EYE_SUB_MENU {
        get {
            return this.fISH_EYE_SUB_MENUField;
        }
        set {
            this.fISH_EYE_SUB_MENUField = value;
        }
    }
}

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class VIDEO_INFO
{
    private uint uIDField;

    private uint profileField;

    private ushort codecCountField;

    private ushort currentCocecIDField;

    private CODEC_INFO[] cODEC_INFOField;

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

    public ushort CodecCount {
        get {
            return this.codecCountField;
        }
        set {
            this.codecCountField = value;
        }
    }

    public ushort CurrentCocecID {
        get {
            return this.currentCocecIDField;
        }
        set {
            this.currentCocecIDField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("CODEC_INFO")]
    public CODEC_INFO[] CODEC_INFO {
        get {
            return this.cODEC_INFOField;
        }
        set {
            this.cODEC_INFOField = value;
        }
    }
}
