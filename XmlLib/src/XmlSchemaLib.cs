using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class TargetType {
    
    private string idField;
    
    private long typeField;
    
    public string ID {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
    
    public long Type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class PTZInfo {
    
    private long isAbsoluteField;
    
    private long indexField;
    
    private double panField;
    
    private double tiltField;
    
    private double zoomField;
    
    public long isAbsolute {
        get {
            return this.isAbsoluteField;
        }
        set {
            this.isAbsoluteField = value;
        }
    }
    
    public long index {
        get {
            return this.indexField;
        }
        set {
            this.indexField = value;
        }
    }
    
    public double pan {
        get {
            return this.panField;
        }
        set {
            this.panField = value;
        }
    }
    
    public double tilt {
        get {
            return this.tiltField;
        }
        set {
            this.tiltField = value;
        }
    }
    
    public double zoom {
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
public partial class CameraPTZType {
    
    private string camIDField;
    
    private long cameraTypeField;
    
    private long actionTypeField;
    
    private PTZInfo presetInfoField;
    
    public string camID {
        get {
            return this.camIDField;
        }
        set {
            this.camIDField = value;
        }
    }
    
    public long cameraType {
        get {
            return this.cameraTypeField;
        }
        set {
            this.cameraTypeField = value;
        }
    }
    
    public long actionType {
        get {
            return this.actionTypeField;
        }
        set {
            this.actionTypeField = value;
        }
    }
    
    public PTZInfo presetInfo {
        get {
            return this.presetInfoField;
        }
        set {
            this.presetInfoField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class InstantViewerType {
    
    private string camIDField;
    
    public string CamID {
        get {
            return this.camIDField;
        }
        set {
            this.camIDField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class MetaInfoType {
    
    private EventMessageNotification eventMessageNotificationField;
    
    private InstantViewerType instantViewerField;
    
    private CameraPTZType[] cameraPTZField;
    
    public EventMessageNotification EventMessageNotification {
        get {
            return this.eventMessageNotificationField;
        }
        set {
            this.eventMessageNotificationField = value;
        }
    }
    
    public InstantViewerType InstantViewer {
        get {
            return this.instantViewerField;
        }
        set {
            this.instantViewerField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("CameraPTZ")]
    public CameraPTZType[] CameraPTZ {
        get {
            return this.cameraPTZField;
        }
        set {
            this.cameraPTZField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class EventMessageNotification {
    
    private long operationField;
    
    private bool operationFieldSpecified;
    
    private string idField;
    
    private long typeField;
    
    private bool typeFieldSpecified;
    
    private long subTypeField;
    
    private bool subTypeFieldSpecified;
    
    private string classificationField;
    
    private long statusField;
    
    private bool statusFieldSpecified;
    
    private long sourceTypeField;
    
    private bool sourceTypeFieldSpecified;
    
    private string userIDField;
    
    private string groupIDField;
    
    private bool groupIDFieldSpecified;
    
    private string sourceIDField;
    
    private bool sourceIDFieldSpecified;
    
    private string sourceParentIDField;
    
    private bool sourceParentIDFieldSpecified;
    
    private string systemUuidField;
    
    private string domainUuidField;
    
    private string resultKeywordField;
    
    private string resultDescriptionField;
    
    private long occurrenceTimeField;
    
    private bool occurrenceTimeFieldSpecified;
    
    private long detectionTimeField;
    
    private bool detectionTimeFieldSpecified;
    
    private long confirmTimeField;
    
    private bool confirmTimeFieldSpecified;
    
    private EventMetaInfoType metaInfoField;
    
    private EventMessageNotificationParameter[] parameterField;
        
    public long Operation {
        get {
            return this.operationField;
        }
        set {
            this.operationField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool OperationSpecified {
        get {
            return this.operationFieldSpecified;
        }
        set {
            this.operationFieldSpecified = value;
        }
    }
    
    public string ID {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
    
    public long Type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TypeSpecified {
        get {
            return this.typeFieldSpecified;
        }
        set {
            this.typeFieldSpecified = value;
        }
    }
    
    public long SubType {
        get {
            return this.subTypeField;
        }
        set {
            this.subTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SubTypeSpecified {
        get {
            return this.subTypeFieldSpecified;
        }
        set {
            this.subTypeFieldSpecified = value;
        }
    }
    
    public string Classification {
        get {
            return this.classificationField;
        }
        set {
            this.classificationField = value;
        }
    }
    
    public long Status {
        get {
            return this.statusField;
        }
        set {
            this.statusField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool StatusSpecified {
        get {
            return this.statusFieldSpecified;
        }
        set {
            this.statusFieldSpecified = value;
        }
    }

    public long SourceType {
        get {
            return this.sourceTypeField;
        }
        set {
            this.sourceTypeField = value;
        }
    }

    public string systemGuid {
        get {
            return this.systemUuidField;
        }
        set {
            this.systemUuidField = value;
        }
    }

    public string domainGuid {
        get {
            return this.domainUuidField;
        }
        set {
            this.domainUuidField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SourceTypeSpecified {
        get {
            return this.sourceTypeFieldSpecified;
        }
        set {
            this.sourceTypeFieldSpecified = value;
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
    
    public string GroupID {
        get {
            return this.groupIDField;
        }
        set {
            this.groupIDField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool GroupIDSpecified {
        get {
            return this.groupIDFieldSpecified;
        }
        set {
            this.groupIDFieldSpecified = value;
        }
    }
    
    public string SourceID {
        get {
            return this.sourceIDField;
        }
        set {
            this.sourceIDField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SourceIDSpecified {
        get {
            return this.sourceIDFieldSpecified;
        }
        set {
            this.sourceIDFieldSpecified = value;
        }
    }
    
    public string SourceParentID {
        get {
            return this.sourceParentIDField;
        }
        set {
            this.sourceParentIDField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SourceParentIDSpecified {
        get {
            return this.sourceParentIDFieldSpecified;
        }
        set {
            this.sourceParentIDFieldSpecified = value;
        }
    }

    public string ResultKeyword {
        get {
            return this.resultKeywordField;
        }
        set {
            this.resultKeywordField = value;
        }
    }
    
    public string ResultDescription {
        get {
            return this.resultDescriptionField;
        }
        set {
            this.resultDescriptionField = value;
        }
    }
    
    public long OccurrenceTime {
        get {
            return this.occurrenceTimeField;
        }
        set {
            this.occurrenceTimeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool OccurrenceTimeSpecified {
        get {
            return this.occurrenceTimeFieldSpecified;
        }
        set {
            this.occurrenceTimeFieldSpecified = value;
        }
    }
    
    public long DetectionTime {
        get {
            return this.detectionTimeField;
        }
        set {
            this.detectionTimeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DetectionTimeSpecified {
        get {
            return this.detectionTimeFieldSpecified;
        }
        set {
            this.detectionTimeFieldSpecified = value;
        }
    }
    
    public long ConfirmTime {
        get {
            return this.confirmTimeField;
        }
        set {
            this.confirmTimeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ConfirmTimeSpecified {
        get {
            return this.confirmTimeFieldSpecified;
        }
        set {
            this.confirmTimeFieldSpecified = value;
        }
    }
    
    public EventMetaInfoType MetaInfo {
        get {
            return this.metaInfoField;
        }
        set {
            this.metaInfoField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("Parameter")]
    public EventMessageNotificationParameter[] Parameter {
        get {
            return this.parameterField;
        }
        set {
            this.parameterField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class EventMetaInfoType {
    
    private string elementIDField;
    
    private string messageField;
    
    public string ElementID {
        get {
            return this.elementIDField;
        }
        set {
            this.elementIDField = value;
        }
    }
    
    public string Message {
        get {
            return this.messageField;
        }
        set {
            this.messageField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class MsgCMSDatabaseUpdateNotification {
    
    private int uidTypeField;
    
    private string uidField;
    
    private string parentUIDField;
    
    private int operationField;
    
    private string requestUIDField;
    
    public int uidType {
        get {
            return this.uidTypeField;
        }
        set {
            this.uidTypeField = value;
        }
    }
    
    public string uid {
        get {
            return this.uidField;
        }
        set {
            this.uidField = value;
        }
    }
    
    public string parentUID {
        get {
            return this.parentUIDField;
        }
        set {
            this.parentUIDField = value;
        }
    }
    
    public int operation {
        get {
            return this.operationField;
        }
        set {
            this.operationField = value;
        }
    }
    
    public string requestUID {
        get {
            return this.requestUIDField;
        }
        set {
            this.requestUIDField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class MsgCMSLogConfirmAnnouncement {
    
    private string logIDField;
    
    private long logTypeField;
    
    private long subTypeField;
    
    private string uidField;
    
    private string deviceUIDField;
    
    private short classNameLenField;
    
    private string classNameField;
    
    private short userIdLenField;
    
    private string userIDField;
    
    private short keywordLenField;
    
    private string keywordField;
    
    private short descriptionLenField;
    
    private string descriptionField;
    
    private long confirmTimeField;
    
    private long logStatusField;
    
    private long resCodeField;

    private string systemGUIDField;
    
    private MsgCMSLogConfirmAnnouncementParameter[] parameterField;
    
    [System.Xml.Serialization.XmlElementAttribute()]
    public string logID {
        get {
            return this.logIDField;
        }
        set {
            this.logIDField = value;
        }
    }
    
    public long logType {
        get {
            return this.logTypeField;
        }
        set {
            this.logTypeField = value;
        }
    }
    
    public long subType {
        get {
            return this.subTypeField;
        }
        set {
            this.subTypeField = value;
        }
    }
    
    public string uid {
        get {
            return this.uidField;
        }
        set {
            this.uidField = value;
        }
    }
    
    public string deviceUID {
        get {
            return this.deviceUIDField;
        }
        set {
            this.deviceUIDField = value;
        }
    }
    
    public short classNameLen {
        get {
            return this.classNameLenField;
        }
        set {
            this.classNameLenField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute()]
    public string className {
        get {
            return this.classNameField;
        }
        set {
            this.classNameField = value;
        }
    }
    
    public short userIdLen {
        get {
            return this.userIdLenField;
        }
        set {
            this.userIdLenField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute()]
    public string userID {
        get {
            return this.userIDField;
        }
        set {
            this.userIDField = value;
        }
    }
    
    public short keywordLen {
        get {
            return this.keywordLenField;
        }
        set {
            this.keywordLenField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute()]
    public string keyword {
        get {
            return this.keywordField;
        }
        set {
            this.keywordField = value;
        }
    }
    
    public short descriptionLen {
        get {
            return this.descriptionLenField;
        }
        set {
            this.descriptionLenField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute()]
    public string description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
    
    public long confirmTime {
        get {
            return this.confirmTimeField;
        }
        set {
            this.confirmTimeField = value;
        }
    }
    
    public long logStatus {
        get {
            return this.logStatusField;
        }
        set {
            this.logStatusField = value;
        }
    }
    
    public long resCode {
        get {
            return this.resCodeField;
        }
        set {
            this.resCodeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("Parameter")]
    public MsgCMSLogConfirmAnnouncementParameter[] Parameter {
        get {
            return this.parameterField;
        }
        set {
            this.parameterField = value;
        }
    }
    
    public string systemGuid {
        get {
            return this.systemGUIDField;
        }
        set {
            this.systemGUIDField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class MsgAnnounceAlarmTransfer2 {
    
    private byte[] logIDField;
    
    private long logTypeField;
    
    private long subTypeField;
    
    private string uidField;
    
    private string deviceUIDField;
    
    private short classNameLenField;
    
    private byte[] classNameField;
    
    private short userIdLenField;
    
    private byte[] userIDField;
    
    private short keywordLenField;
    
    private byte[] keywordField;
    
    private short descriptionLenField;
    
    private byte[] descriptionField;
    
    private long utcTimeField;
    
    private short localTimeLenField;
    
    private byte[] localTimeField;
    
    private long logStatusField;
    
    private long resCodeField;
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
    public byte[] logID {
        get {
            return this.logIDField;
        }
        set {
            this.logIDField = value;
        }
    }
    
    public long logType {
        get {
            return this.logTypeField;
        }
        set {
            this.logTypeField = value;
        }
    }
    
    public long subType {
        get {
            return this.subTypeField;
        }
        set {
            this.subTypeField = value;
        }
    }
    
    public string uid {
        get {
            return this.uidField;
        }
        set {
            this.uidField = value;
        }
    }
    
    public string deviceUID {
        get {
            return this.deviceUIDField;
        }
        set {
            this.deviceUIDField = value;
        }
    }
    
    public short classNameLen {
        get {
            return this.classNameLenField;
        }
        set {
            this.classNameLenField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
    public byte[] className {
        get {
            return this.classNameField;
        }
        set {
            this.classNameField = value;
        }
    }
    
    public short userIdLen {
        get {
            return this.userIdLenField;
        }
        set {
            this.userIdLenField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
    public byte[] userID {
        get {
            return this.userIDField;
        }
        set {
            this.userIDField = value;
        }
    }
    
    public short keywordLen {
        get {
            return this.keywordLenField;
        }
        set {
            this.keywordLenField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
    public byte[] keyword {
        get {
            return this.keywordField;
        }
        set {
            this.keywordField = value;
        }
    }
    
    public short descriptionLen {
        get {
            return this.descriptionLenField;
        }
        set {
            this.descriptionLenField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
    public byte[] description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
    
    public long utcTime {
        get {
            return this.utcTimeField;
        }
        set {
            this.utcTimeField = value;
        }
    }
    
    public short localTimeLen {
        get {
            return this.localTimeLenField;
        }
        set {
            this.localTimeLenField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
    public byte[] localTime {
        get {
            return this.localTimeField;
        }
        set {
            this.localTimeField = value;
        }
    }
    
    public long logStatus {
        get {
            return this.logStatusField;
        }
        set {
            this.logStatusField = value;
        }
    }
    
    public long resCode {
        get {
            return this.resCodeField;
        }
        set {
            this.resCodeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class MsgAlarmVA {
    
    private byte[] sessionIDField;
    
    private int cameraIDField;
    
    private sbyte alarmTypeField;
    
    private long triggerTimeField;
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
    public byte[] sessionID {
        get {
            return this.sessionIDField;
        }
        set {
            this.sessionIDField = value;
        }
    }
    
    public int cameraID {
        get {
            return this.cameraIDField;
        }
        set {
            this.cameraIDField = value;
        }
    }
    
    public sbyte alarmType {
        get {
            return this.alarmTypeField;
        }
        set {
            this.alarmTypeField = value;
        }
    }
    
    public long triggerTime {
        get {
            return this.triggerTimeField;
        }
        set {
            this.triggerTimeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class MsgAlarmOFS {
    
    private byte[] sessionIDField;
    
    private int cameraIDField;
    
    private sbyte alarmTypeField;
    
    private long triggerTimeField;
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
    public byte[] sessionID {
        get {
            return this.sessionIDField;
        }
        set {
            this.sessionIDField = value;
        }
    }
    
    public int cameraID {
        get {
            return this.cameraIDField;
        }
        set {
            this.cameraIDField = value;
        }
    }
    
    public sbyte alarmType {
        get {
            return this.alarmTypeField;
        }
        set {
            this.alarmTypeField = value;
        }
    }
    
    public long triggerTime {
        get {
            return this.triggerTimeField;
        }
        set {
            this.triggerTimeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class FailUnit {
    
    private string unitGuidField;
    
    private int unitTypeField;
    
    private int cameraTypeField;
    
    private string failOverParentGuidField;
    
    private int failOverField;
    
    [System.Xml.Serialization.XmlArrayItemAttribute("unitGuid", IsNullable=false)]
    public string unitGuid {
        get {
            return this.unitGuidField;
        }
        set {
            this.unitGuidField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayItemAttribute("type", IsNullable=false)]
    public int Type {
        get {
            return this.cameraTypeField;
        }
        set {
            this.cameraTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayItemAttribute("unitType", IsNullable=false)]
    public int unitType {
        get {
            return this.unitTypeField;
        }
        set {
            this.unitTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayItemAttribute("failOverParentGuid", IsNullable=false)]
    public string failOverParentGuid {
        get {
            return this.failOverParentGuidField;
        }
        set {
            this.failOverParentGuidField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayItemAttribute("failOver", IsNullable=false)]
    public int failOver {
        get {
            return this.failOverField;
        }
        set {
            this.failOverField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class DBUpdateMsg {
    
    private string updatedUnitField;
    
    private string parentUIDField;
    
    private int typeField;
    
    private int cRUDOperationField;
    
    private string fromWhereField;
    
    private System.Collections.Generic.List<string> unitsField;
    
    private System.Collections.Generic.List<int> typesField;
    
    private FailUnit[] failOverUnitField;

    private string nameField;

    public string UpdatedUnit {
        get {
            return this.updatedUnitField;
        }
        set {
            this.updatedUnitField = value;
        }
    }

    public string ParentUID {
        get {
            return this.parentUIDField;
        }
        set {
            this.parentUIDField = value;
        }
    }
    
    public int Type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
    
    public int CRUDOperation {
        get {
            return this.cRUDOperationField;
        }
        set {
            this.cRUDOperationField = value;
        }
    }
    
    public string FromWhere {
        get {
            return this.fromWhereField;
        }
        set {
            this.fromWhereField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("units")]
    public System.Collections.Generic.List<string> units {
        get {
            return this.unitsField;
        }
        set {
            this.unitsField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("types")]
    public System.Collections.Generic.List<int> types {
        get {
            return this.typesField;
        }
        set {
            this.typesField = value;
        }
    }

    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("failUnits")]
    public FailUnit[] failUnits {
        get {
            return this.failOverUnitField;
        }
        set {
            this.failOverUnitField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class ActionMessage {
    
    private string idField;
    
    private long typeField;
    
    private long subTypeField;
    
    private bool subTypeFieldSpecified;
    
    private MetaInfoType metaInfoField;
    
    private TargetType targetField;
    
    private string actuatorField;
    
    private ActionMessageParameter[] parameterField;
    
    public string ID {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
    
    public long Type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
    
    public long SubType {
        get {
            return this.subTypeField;
        }
        set {
            this.subTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SubTypeSpecified {
        get {
            return this.subTypeFieldSpecified;
        }
        set {
            this.subTypeFieldSpecified = value;
        }
    }
    
    public MetaInfoType MetaInfo {
        get {
            return this.metaInfoField;
        }
        set {
            this.metaInfoField = value;
        }
    }
    
    public TargetType Target {
        get {
            return this.targetField;
        }
        set {
            this.targetField = value;
        }
    }
    
    public string Actuator {
        get {
            return this.actuatorField;
        }
        set {
            this.actuatorField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("Parameter")]
    public ActionMessageParameter[] Parameter {
        get {
            return this.parameterField;
        }
        set {
            this.parameterField = value;
        }
    }
}
