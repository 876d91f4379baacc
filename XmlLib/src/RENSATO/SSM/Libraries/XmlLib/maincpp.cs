#pragma warning disable 1591

using XmlLib.Json;

namespace RENSATO.SSM.Libraries.XmlLib
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("ImageCameraOptionsXml", Namespace="", IsNullable=false)]
    public partial class ImageCameraOptionsXml {
        
        private uint uIDField;
        
        private uint parentUIDField;
        
        private uint compensationModeActionField;
        
        private uint wDRLevelActionField;
        
        private uint pIRISPositionActionField;
        
        private uint dayNightModeActionField;
        
        private uint compensationModeRangeField;
        private uint pIRISPositionMaxField;

        private uint pIRISPositionMinField;

        private uint dayNightModeRangeField;

        public uint UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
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
        
        public uint CompensationModeAction {
            get {
                return this.compensationModeActionField;
            }
            set {
                this.compensationModeActionField = value;
            }
        }
        
        public uint WDRLevelAction {
            get {
                return this.wDRLevelActionField;
            }
            set {
                this.wDRLevelActionField = value;
            }
        }
        
        public uint PIRISPositionAction {
            get {
                return this.pIRISPositionActionField;
            }
            set {
                this.pIRISPositionActionField = value;
            }
        }
        
        public uint DayNightModeAction {
            get {
                return this.dayNightModeActionField;
            }
            set {
                this.dayNightModeActionField = value;
            }
        }
        
        public uint CompensationModeRange {
            get {
                return this.compensationModeRangeField;
            }
            set {
                this.compensationModeRangeField = value;
            }
        }

        public uint PIRISPositionMax {
            get {
                return this.pIRISPositionMaxField;
            }
            set {
                this.pIRISPositionMaxField = value;
            }
        }

        public uint PIRISPositionMin {
            get {
                return this.pIRISPositionMinField;
            }
            set {
                this.pIRISPositionMinField = value;
            }
        }

        public uint DayNightModeRange {
            get {
                return this.dayNightModeRangeField;
            }
            set {
                this.dayNightModeRangeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("ImageCameraXml", Namespace = "", IsNullable = false)]
    public partial class ImageCameraXml
    {

        private uint uIDField;

        private uint parentUIDField;

        private ImageCameraBackLightXml imageCameraBackLightXmlField;

        private ImageCameraExposureXml imageCameraExposureXmlField;

        private ImageCameraDayNightXml imageCameraDayNightXmlField;

        public uint UID
        {
            get
            {
                return this.uIDField;
            }
            set
            {
                this.uIDField = value;
            }
        }

        public uint ParentUID
        {
            get
            {
                return this.parentUIDField;
            }
            set
            {
                this.parentUIDField = value;
            }
        }


        public ImageCameraBackLightXml ImageCameraBackLightXml
        {
            get
            {
                return this.imageCameraBackLightXmlField;
            }
            set
            {
                this.imageCameraBackLightXmlField = value;
            }
        }

        public ImageCameraExposureXml ImageCameraExposureXml
        {
            get
            {
                return this.imageCameraExposureXmlField;
            }
            set
            {
                this.imageCameraExposureXmlField = value;
            }
        }

        public ImageCameraDayNightXml ImageCameraDayNightXml
        {
            get
            {
                return this.imageCameraDayNightXmlField;
            }
            set
            {
                this.imageCameraDayNightXmlField = value;
            }
        }

    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("AutotrackingOptionsXml", Namespace = "", IsNullable = false)]
    public partial class AutotrackingOptionsXml
    {

        private uint uIDField;

        private uint parentUIDField;

        private uint targetLockCoodinateActionField;

        private uint enableActionField;

        public uint UID
        {
            get
            {
                return this.uIDField;
            }
            set
            {
                this.uIDField = value;
            }
        }

        public uint ParentUID
        {
            get
            {
                return this.parentUIDField;
            }
            set
            {
                this.parentUIDField = value;
            }
        }

        public uint TargetLockCoodinateAction
        {
            get
            {
                return this.targetLockCoodinateActionField;
            }
            set
            {
                this.targetLockCoodinateActionField = value;
            }
        }

        public uint EnableAction
        {
            get
            {
                return this.enableActionField;
            }
            set
            {
                this.enableActionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("AutotrackingControlXml", Namespace = "", IsNullable = false)]
    public partial class AutotrackingControlXml
    {

        private uint uIDField;

        private uint parentUIDField;

        private uint parameterField;

        private int targetLockCoordinateXField;

        private int targetLockCoordinateYField;

        public uint UID
        {
            get
            {
                return this.uIDField;
            }
            set
            {
                this.uIDField = value;
            }
        }

        public uint ParentUID
        {
            get
            {
                return this.parentUIDField;
            }
            set
            {
                this.parentUIDField = value;
            }
        }

        public uint Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
            }
        }

        public int TargetLockCoordinateX
        {
            get
            {
                return this.targetLockCoordinateXField;
            }
            set
            {
                this.targetLockCoordinateXField = value;
            }
        }

        public int TargetLockCoordinateY
        {
            get
            {
                return this.targetLockCoordinateYField;
            }
            set
            {
                this.targetLockCoordinateYField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("AutotrackingXml", Namespace = "", IsNullable = false)]
    public partial class AutotrackingXml
    {

        private uint uIDField;

        private uint parentUIDField;

        private uint parameterField;

        private bool enableField;

        public uint UID
        {
            get
            {
                return this.uIDField;
            }
            set
            {
                this.uIDField = value;
            }
        }

        public uint ParentUID
        {
            get
            {
                return this.parentUIDField;
            }
            set
            {
                this.parentUIDField = value;
            }
        }

        public uint Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
            }
        }

        public bool Enable
        {
            get
            {
                return this.enableField;
            }
            set
            {
                this.enableField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("ImageFocusOptionsXml", Namespace = "", IsNullable = false)]
    public partial class ImageFocusOptionsXml
    {

        private uint uIDField;

        private uint parentUIDField;

        private uint zoomActionField;

        private uint focusActionField;

        private int[] zoomControlLevelField;

        private int[] focusControlLevelField;

        public uint UID
        {
            get
            {
                return this.uIDField;
            }
            set
            {
                this.uIDField = value;
            }
        }

        public uint ParentUID
        {
            get
            {
                return this.parentUIDField;
            }
            set
            {
                this.parentUIDField = value;
            }
        }

        public uint ZoomAction
        {
            get
            {
                return this.zoomActionField;
            }
            set
            {
                this.zoomActionField = value;
            }
        }

        public uint FocusAction
        {
            get
            {
                return this.focusActionField;
            }
            set
            {
                this.focusActionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ZoomControlLevel")]
        public int[] ZoomControlLevel
        {
            get
            {
                return this.zoomControlLevelField;
            }
            set
            {
                this.zoomControlLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("FocusControlLevel")]
        public int[] FocusControlLevel
        {
            get
            {
                return this.focusControlLevelField;
            }
            set
            {
                this.focusControlLevelField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("ImageFocusControlXml", Namespace = "", IsNullable = false)]
    public partial class ImageFocusControlXml
    {

        private uint uIDField;

        private uint parentUIDField;

        private uint parameterField;

        private int focusField;

        private int zoomField;

        public uint UID
        {
            get
            {
                return this.uIDField;
            }
            set
            {
                this.uIDField = value;
            }
        }

        public uint ParentUID
        {
            get
            {
                return this.parentUIDField;
            }
            set
            {
                this.parentUIDField = value;
            }
        }

        public uint Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
            }
        }

        public int Focus
        {
            get
            {
                return this.focusField;
            }
            set
            {
                this.focusField = value;
            }
        }

        public int Zoom
        {
            get
            {
                return this.zoomField;
            }
            set
            {
                this.zoomField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("CfgExportXml", Namespace = "", IsNullable = false)]
    public partial class CfgExportXml
    {
        private uint deviceUIDField;
        private uint parentUIDField;
        private uint unitTypeField;

        private string fileNameField;

        private uint fileSizeField;

        private uint progressField;

        public uint DeviceUID
        {
            get
            {
                return this.deviceUIDField;
            }
            set
            {
                this.deviceUIDField = value;
            }
        }

        public uint ParentUID
        {
            get
            {
                return this.parentUIDField;
            }
            set
            {
                this.parentUIDField = value;
            }
        }

        public uint UnitType
        {
            get
            {
                return this.unitTypeField;
            }
            set
            {
                this.unitTypeField = value;
            }
        }
        
        public string FileName
        {
            get
            {
                return this.fileNameField;
            }
            set
            {
                this.fileNameField = value;
            }
        }

        public uint FileSize
        {
            get
            {
                return this.fileSizeField;
            }
            set
            {
                this.fileSizeField = value;
            }
        }

        public uint Progress
        {
            get
            {
                return this.progressField;
            }
            set
            {
                this.progressField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("CfgImportXml", Namespace = "", IsNullable = false)]
    public partial class CfgImportXml
    {

        private uint parentUIDField;

        private uint deviceUIDField;

        private uint unitTypeField;

        private uint configTypeField;

        private string fileNameField;

        private uint fileSizeField;

        private uint progressField;

        private bool netSettingField;

        public uint ParentUID
        {
            get
            {
                return this.parentUIDField;
            }
            set
            {
                this.parentUIDField = value;
            }
        }

        public uint DeviceUID
        {
            get
            {
                return this.deviceUIDField;
            }
            set
            {
                this.deviceUIDField = value;
            }
        }

        public uint UnitType
        {
            get
            {
                return this.unitTypeField;
            }
            set
            {
                this.unitTypeField = value;
            }
        }

        public uint ConfigType
        {
            get
            {
                return this.configTypeField;
            }
            set
            {
                this.configTypeField = value;
            }
        }

        public string FileName
        {
            get
            {
                return this.fileNameField;
            }
            set
            {
                this.fileNameField = value;
            }
        }

        public uint FileSize
        {
            get
            {
                return this.fileSizeField;
            }
            set
            {
                this.fileSizeField = value;
            }
        }

        public uint Progress
        {
            get
            {
                return this.progressField;
            }
            set
            {
                this.progressField = value;
            }
        }

        public bool NetSetting
        {
            get
            {
                return this.netSettingField;
            }
            set
            {
                this.netSettingField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("OTSBChannel", Namespace = "", IsNullable = false)]
    public partial class OTSBChannel
    {

        private string backupIDField = System.Guid.NewGuid().ToString();

        private System.Guid channelUIDField;

        private System.DateTime backupStartTimeField;

        private RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME recStartTimeField;

        private RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME recEndTimeField;

        private OTSB_BACKUP_TYPE backupTypeField;

        private string backupPathDField;

        private string backupUNCPathField;

        private string backupFileNameField;

        private int nMediaTrackId;
        private int nOverlabId;

        private string backupSecPasswordField;

        private bool bIsFishEyeLens;
        private uint nFishEyeLocationTypeField;
        private uint nFishEyeLensTypeField;
        private string strModelNameField;
        private string strCameraNameField;
        private string userPasswordField;

        private bool bDigitalSignatureField;

        private string bDigitalSignatureFilePathField;

        private BACKUP_STEP bAlreadyBackupStartField;

        private RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME curRecTimeField;


        private string backupStatusField = "";
        private bool hasTimeline;
        private System.Collections.Generic.List<RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME> scheduleStartTimeList = new System.Collections.Generic.List<RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME>();

        private System.Collections.Generic.List<RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME> scheduleEndTimeList = new System.Collections.Generic.List<RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME>();

        private System.Collections.Generic.List<RENSATO.SSM.Libraries.DataStructure.Control.SearchTime.Record> timeRecordList = new System.Collections.Generic.List<RENSATO.SSM.Libraries.DataStructure.Control.SearchTime.Record>();


        private bool IsNeedtoTimeCheck;

        private System.Guid parentGuid;


        private bool isUseBackupHighProfile;

        private bool isCompleteBackup;

        private bool isOverwrite;

        private BACKUP_STATUS2 currentBackupstatusFile;

        private int minimumSpace;

        public string KEY { get => backupIDField; set => backupIDField = value; }

        public System.Guid CHANNEL_UID
        {
            get
            {
                return this.channelUIDField;
            }
            set
            {
                this.channelUIDField = value;
            }
        }

        public System.DateTime BACKUP_STARTTIME
        {
            get
            {
                return this.backupStartTimeField;
            }
            set
            {
                this.backupStartTimeField = value;
            }
        }

        public RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME REC_STARTTIME
        {
            get
            {
                return this.recStartTimeField;
            }
            set
            {
                this.recStartTimeField = value;
            }
        }

        public System.DateTime REC_STARTTIME_DATETIME
        {
            get { return recStartTimeField.ToDateTime();}
        }

        public RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME REC_ENDTIME
        {
            get
            {
                return this.recEndTimeField;
            }
            set
            {
                this.recEndTimeField = value;
            }
        }

        public System.DateTime REC_ENDTIME_DATETIME
        {
            get
            {
                return recEndTimeField.ToDateTime();
            }
        }

        public OTSB_BACKUP_TYPE BACKUP_TYPE
        {
            get
            {
                return this.backupTypeField;
            }
            set
            {
                this.backupTypeField = value;
            }
        }

        public string BACKUP_PATH
        {
            get
            {
                return this.backupPathDField;
            }
            set
            {
                this.backupPathDField = value;
            }
        }

        public string BACKUP_UNC_PATH
        {
            get
            {
                return this.backupUNCPathField;
            }
            set
            {
                this.backupUNCPathField = value;
            }
        }

        public string BACKUP_FILENAME
        {
            get
            {
                return this.backupFileNameField;
            }
            set
            {
                this.backupFileNameField = value;
            }
        }
        public int MEDIA_TRACK_ID
        {
            get
            {
                return this.nMediaTrackId;
            }
            set
            {
                this.nMediaTrackId = value;
            }
        }
        public int OVERLAB_ID
        {
            get
            {
                return this.nOverlabId;
            }
            set
            {
                this.nOverlabId = value;
            }
        }

        public string SEC_PWD
        {
            get
            {
                return this.backupSecPasswordField;
            }
            set
            {
                this.backupSecPasswordField = value;
            }
        }

        public uint FISHEYE_LENS_TYPE
        {
            get
            {
                return this.nFishEyeLensTypeField;
            }
            set
            {
                this.nFishEyeLensTypeField = value;
            }
        }
        public uint FISHEYE_LOCATION_TYPE
        {
            get
            {
                return this.nFishEyeLocationTypeField;
            }
            set
            {
                this.nFishEyeLocationTypeField = value;
            }
        }
        public bool IS_FISHEYE_LENS
        {
            get
            {
                return this.bIsFishEyeLens;
            }
            set
            {
                this.bIsFishEyeLens = value;
            }
        }
        public string MODEL_NAME
        {
            get
            {
                return this.strModelNameField;
            }
            set
            {
                this.strModelNameField = value;
            }
        }
        public string CAMERA_NAME
        {
            get
            {
                return this.strCameraNameField;
            }
            set
            {
                this.strCameraNameField = value;
            }
        }
        public string USER_PWD
        {
            get
            {
                return this.userPasswordField;
            }
            set
            {
                this.userPasswordField = value;
            }
        }

        public bool IS_DIGITALSIGNATURE
        {
            get
            {
                return this.bDigitalSignatureField;
            }
            set
            {
                this.bDigitalSignatureField = value;
            }
        }

        public string DIGITALSIGNATURE_FILE_PATH
        {
            get
            {
                return this.bDigitalSignatureFilePathField;
            }
            set
            {
                this.bDigitalSignatureFilePathField = value;
            }
        }

        public BACKUP_STEP ALREADY_BAKCUP
        {
            get
            {
                return this.bAlreadyBackupStartField;
            }
            set
            {
                this.bAlreadyBackupStartField = value;
            }
        }

        public RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME REC_CURTIME
        {
            get
            {
                return this.curRecTimeField;
            }
            set
            {
                this.curRecTimeField = value;
            }
        }


        public double REC_PROGRESS
        {
            get
            {
                if (curRecTimeField.wYear != 0)
                {
                    double CurProgress;
                    double All;
                    double converntPercent;

                    CurProgress = System.Convert.ToDouble(curRecTimeField.Ticks) -
                        System.Convert.ToDouble(recStartTimeField.Ticks);

                    All = System.Convert.ToDouble(recEndTimeField.Ticks) -
                        System.Convert.ToDouble(recStartTimeField.Ticks);

                    converntPercent = ((CurProgress / (double)All) * 100.0); 
                    if (converntPercent < 0)
                        converntPercent = 0;
                    else if (converntPercent > 100)
                        converntPercent = 100;

                    return System.Math.Round(converntPercent, 2);
                }
                return 0;
            }
        }

        public string BACKUP_STATUS
        {
            get { return backupStatusField; }
            set { backupStatusField = value; }
        }

        public bool TIMELINE_EXIST
        {
            get { return hasTimeline; }
            set { hasTimeline = value; }
        }

        public System.Collections.Generic.List<RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME> ScheduleStartTimeList { get => scheduleStartTimeList; set => scheduleStartTimeList = value; }
        public System.Collections.Generic.List<RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME> ScheduleEndTimeList { get => scheduleEndTimeList; set => scheduleEndTimeList = value; }
        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.List<RENSATO.SSM.Libraries.DataStructure.Control.SearchTime.Record> TimeRecordList { get => timeRecordList; set => timeRecordList = value; }
        public bool NeedToTimeCheck { get => IsNeedtoTimeCheck; set => IsNeedtoTimeCheck = value; }
        public System.Guid ParentGuid { get => parentGuid; set => parentGuid = value; }
        public bool IsUseBackupHighProfile { get => isUseBackupHighProfile; set => isUseBackupHighProfile = value; }
        public bool IsCompleteBackup { get => isCompleteBackup; set => isCompleteBackup = value; }
        public bool IsOverwrite { get => isOverwrite; set => isOverwrite = value; }
        public BACKUP_STATUS2 CURRENT_BACKUP_STATUS { get => currentBackupstatusFile; set => currentBackupstatusFile = value; }
        public int MinimumSpace { get => minimumSpace; set => minimumSpace = value; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("OTSBDevice", Namespace = "", IsNullable = false)]
    public partial class OTSBDevice
    {

        private System.Guid DEVICE_UuIDField;

        private System.Collections.Generic.List<OTSBChannel> channelField = new System.Collections.Generic.List<OTSBChannel>();

        public System.Guid DEVICE_UuID
        {
            get
            {
                return this.DEVICE_UuIDField;
            }
            set
            {
                this.DEVICE_UuIDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("BACKUP_CHANNEL")]
        public System.Collections.Generic.List<OTSBChannel> BACKUP_CHANNEL
        {
            get
            {
                return this.channelField;
            }
            set
            {
                this.channelField = value;
            }
        }


    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("OTSB_Info", Namespace = "", IsNullable = false)]
    public partial class OTSB_Info
    {
        string titleField = "";

        private System.Collections.Generic.List<RENSATO.SSM.Libraries.XmlLib.OTSBDevice> BACKUP_DEVICEFiled = new System.Collections.Generic.List<OTSBDevice>();

        public string TITLE
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("BACKUP_DEVICE")]
        public System.Collections.Generic.List<OTSBDevice> BACKUP_DEVICE
        {
            get
            {
                return this.BACKUP_DEVICEFiled;
            }
            set
            {
                this.BACKUP_DEVICEFiled = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("DdnsRegisterXml", Namespace = "", IsNullable = false)]
    public partial class DdnsRegisterXml
    {

        private string addressField;

        private ushort portField;

        private uint activateField;

        private string ddnsIdField;

        private uint statusField;

        public string Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        public ushort Port
        {
            get
            {
                return this.portField;
            }
            set
            {
                this.portField = value;
            }
        }

        public uint Activate
        {
            get
            {
                return this.activateField;
            }
            set
            {
                this.activateField = value;
            }
        }

        public string DdnsId
        {
            get
            {
                return this.ddnsIdField;
            }
            set
            {
                this.ddnsIdField = value;
            }
        }

        public uint Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }
    }
}

#pragma warning restore 1591
