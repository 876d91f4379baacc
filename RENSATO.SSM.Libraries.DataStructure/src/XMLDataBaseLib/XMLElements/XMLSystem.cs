/*
 * Builds the default System settings group from a fresh SystemInfo, turning each setting into a
 * value keyed by a Field name. Construction touches the disk: InitElements makes four working
 * folders under the database path if they are absent and stores three of those folder paths as
 * values. Booleans become "1" or "0", enums become their integer value and numbers their ToString
 * text, while a few values go in unconverted. The sorted list orders entries by key text, so the
 * order of the Add calls has no effect on the stored order.
 */
using System;
using System.IO;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.DataStructure.Channels;

namespace RENSATO.SSM.Libraries.DataStructure.XMLDataBaseLib.XMLElements
{
    public class XMLSystem : BaseXMLElement
    {
        /// <summary>
        /// The stored key is each constant's value, not its name; four constants
        /// (FULL_SCREEN_SHOW_EVENT, USE_CAPTURE_DIGITSIGNITURE, EMERGENCY_LAYOUT_LOCAL_ONLY and
        /// OSDDISPLAY_LOCATION) get no default entry from InitElements.
        /// </summary>
        public struct Field
        {
            public const string UID = "UID";
            public const string VERSION = "Version";
            public const string LANGUAGE = "Language";
            public const string KEEP_ASPECTRATIO = "KeepAspectRatio";
            public const string KEEP_LAST_ENVIRONMENT = "KeepLastEnvironment";
            public const string USE_INSTANTVIEWER = "UseInstantViewer";
            public const string VIEW_DISCONNECTED_CAMERA = "ViewDisconnectedCamera";
            public const string VIEW_CAMERA_NAME_OF_DEIVCE = "ViewCameraNameOfDevice";
            public const string VIEW_IP_ADDRESS = "ViewIPAddress";
            public const string AUTO_START = "AutoStart";
            public const string FULL_SCREEN = "FullScreen";
            public const string FULL_SCREEN_SHOW_EVENT = "FullScreenShowEvent";
            public const string FULL_DEC_CHANNEL = "FullDecChannel";
            public const string HIGH_PROFILE_TILE_WIDTH = "HighProfileTileWidth";
            public const string HIGH_PROFILE_TILE_HEIGHT = "HighProfileTileHeight";
            public const string USE_LOW_VIDEO_UID = "UseLowVideoUID";
            public const string DATE_FORMAT = "DateFormat";
            public const string TIME_FORMAT = "TimeFormat";
            public const string DISPLAY_OSD = "DisplayOSD";
            public const string CAPTURE_PATH = "CapturePath";
            public const string SHOW_CAPTURE_PATH = "ShowCapturePath";
            public const string USE_CAPTURE_DIGITSIGNITURE = "UseCaptureDigitSigniture";
            public const string RECORD_PATH = "RecordPath";
            public const string SHOW_RECORD_PATH = "ShowRecordPath";
            public const string RECORD_DURATION = "RecordDuration";
            public const string VIDEO_SUMMARY_PATH = "VideoSummaryPath";
            public const string EVENT_SINGLE_MODE = "EventSingleMode";
            public const string PRINT_FORMAT = "PrintFormat";
            public const string RECORD_FILE_TYPE = "RecordFileType";
            public const string SEC_BACKUP_PASSWORD = "SecBackupPassword";
            public const string AUTOLOCK = "AutoLock";
            public const string AUTOLOCKTYPE = "AutoLockType";
            /// <summary>
            /// The key text keeps the double r of "Bufferring", so any lookup by literal text must
            /// match that spelling.
            /// </summary>
            public const string BUFFERRING_SEC= "BufferringSec";
            public const string USE_CUDA_DECODER = "UseCUDADecoder";
            public const string CUDA_DEC_CHANNEL_CNT = "CUDADecChannelCnt";
            public const string CUDA_MINIMUM_RESOLUTION = "CUDAMinimumResolution";
            public const string USE_IQS_DECODER = "UseIQSDecoder";
            public const string IQS_DEC_CHANNEL_CNT = "IQSDecChannelCnt";
            public const string IQS_MINIMUM_RESOLUTION = "IQSMinimumResolution";
            public const string INSTANT_VIEWER_COUNT = "InstantViewerCount";
            public const string INSTANT_DISCARD_DURATION = "InstantDiscardDuration";
            public const string INSTANT_PLAY_DURATION = "InstantPlayDuration";
            public const string INSTANT_AUTO_RECORD = "InstantAutoRecord";
            public const string INSTANT_LOCATION = "InstantLocation";
            public const string INSTANT_SIZE = "InstantSize";
            public const string SOUND_LOOP = "SoundLoop";
            public const string SOUND_FILE_NAME = "SoundFileName";
            public const string DISPLAY_PLAY_IV_RULE = "DisplayIVRule";
            public const string DISPLAY_PLAY_IV_RESULT = "DisplayIVResult";
            public const string MEDIA_CLOSE_IN_SINGLE = "MediaCloseInSingle";
            public const string EVENT_MAP_LINK = "EventMapLink";
            public const string EVENT_GIS_MAP_LINK = "EventGISMapLink";
            public const string DEBLOCKING_CHANNEL = "DeblockingChannel";
            public const string RECORD_MIN_FREE_SPACE = "RecordMinFreeSpace";
            public const string EVENT_MOVE_MAP_ICON = "EventMoveMapIcon";
            public const string EMERGENCY_LAYOUT_TIME = "EmergencyLayoutTime";
            public const string EMERGENCY_LAYOUT_LOCAL_ONLY = "EmergencyLayoutLocalOnly";
            public const string SEQ_PLAY_PRE_TIME = "SeqPlayPreTime";
            public const string SEQ_PLAY_POST_TIME = "SeqPlayPostTime";
            public const string PLAY_BACK_PRE_TIME = "PlaybackPreTime";
            public const string ENABLE_MINIMAP_MODE = "EnableMiniMapMode";
            public const string MINIMAP_SIZE_RATIO  = "MiniMapSizeRatio";
            public const string MINIMAP_POS = "MiniMapPos";
            public const string AUTO_SEQUENCE = "AutoSequence";
            public const string CONTROLLER_MODEL = "ControllerModel";
            public const string CONTROLLER_ENABLE = "ControllerEnable";
            public const string NEW_EVENT_DISCARD_TIME = "NewEventDiscardTime";
            public const string MULTICAST = "bMultiCast";
            public const string USE_DIGITSIGNITURE = "bUseDigitSigniture";
            public const string USE_DOCKING = "bUseDocking";
            public const string EVENT_PRIORITY = "EventPriority";
            public const string ISUSEIFRAMEHIGHPRIORITY = "IsUseIframeHighPriority";
            public const string ISUEEBACKUPHHIGHPROFILE = "IsUseBackupHighProfile";
            /// <summary>
            /// This key starts with a lowercase letter, and XML element names are case-sensitive,
            /// so "DashboardDownloadPath" would be a different key.
            /// </summary>
            public const string DASHBOARDDOWNLOADPATH = "dashboardDownloadPath";
            /// <summary>
            /// The constant is named StreamingBuffer, but the stored key is KeepVideoUniformity,
            /// and it is filled from SystemInfo.KeepVideoUniformity.
            /// </summary>
            public const string StreamingBuffer = "KeepVideoUniformity";
            /// <summary>
            /// Stored under the AntiAliasing key but filled from
            /// SystemInfo.PreferPerformanceForVideo.
            /// </summary>
            public const string AntiAliasing = "AntiAliasing";
            public const string OSD_FONT_SIZE = "OSDFontSize";
            public const string OSD_FONT_SIZE_TYPE = "OSDFontSizeType";
            public const string OSD_EVENT_DISCARD_DURATION = "OSDEventDiscardDuration";
            public const string EventSpotDuration = "EventSpotDuration";
            public const string EventSpotSupportEventType = "EventSpotSupportEventType";
            
            public const string DISPLAY_OBJECT_MASKING = "DisplayObjectMasking";
            public const string DISPLAY_MASKING_TARGET = "DisplayMaskingTarget";
            public const string DISPLAY_MASKING_SCALEW = "DisplayMaskingScaleW";
            public const string DISPLAY_MASKING_SCALEH = "DisplayMaskingScaleH";
            public const string OSDDISPLAY_LOCATION = "OSDDisplayLocation";
            public const string ANPR_USE_NOTE_POPUP = "ANPRUseNotePopup";
            public const string ANPR_SHOW_OPEN_BUTTON = "ANPRShowOpenButton";
            public const string AUTO_VIDEO_OPTIMIZATION = "AutoVideoOptimization";

            public const string LIVE_VIEWER_INSTANT_LIVE_PRIORITY = "LiveViewerInstantLivePriority";
            public const string ANPR_VIEWER_INSTANT_LIVE_PRIORITY = "AnprViewerInstantLivePriority";

            public const string ANPR_GRID_COLUMN_ORDERING = "AnprGridColumnOrdering";
        }

        /// <summary>
        /// Creating an instance runs InitElements at once, so it calls CommUtil for the database
        /// and console paths and may create folders; a second InitElements call throws on the first
        /// duplicate key.
        /// </summary>
        public XMLSystem()
        {
            SetElementTitle("System");
            InitElements();
        }


        /// <summary>
        /// Adds 88 entries in one pass; an exception from a folder creation or a conversion stops
        /// it partway and leaves the list partly filled.
        /// </summary>
        public override void InitElements()
        {
            // A new SystemInfo supplies the option values below; the folder paths, the version and
            // the sound file location come from CommUtil instead.
            SystemInfo pSystemInfo = new SystemInfo();
            // All three stored folder paths hang off this one base: a base of X gives X\Capture,
            // X\Record and X\VideoSummary.
            string path = CommUtil.GetDBPath();
            string ExecutePath = "";
            // ExecutePath starts empty and is filled by reference; if the call leaves it empty,
            // the sound path becomes \Sound\alarm.wav with no folder before it.
            CommUtil.GetRegValue("Console\\Path", ref ExecutePath);
            // Each folder is created only when it is absent; Directory.CreateDirectory also builds
            // any missing parent folders, so a base path that doesn't exist yet is created along
            // the way.
            if (!Directory.Exists(path + "\\Capture"))
            {
                Directory.CreateDirectory(path + "\\Capture");
            }
            if (!Directory.Exists(path + "\\Record"))
            {
                Directory.CreateDirectory(path + "\\Record");
            }
            if (!Directory.Exists(path + "\\VideoSummary"))
            {
                Directory.CreateDirectory(path + "\\VideoSummary");
            }
            // ScheduleBackup is created like the others, but no key below stores its path.
            if (!Directory.Exists(path + "\\ScheduleBackup"))                      
            {
                Directory.CreateDirectory(path + "\\ScheduleBackup");
            }                                                                      

            // Guid.ToString gives the hyphenated 36-character lowercase form.
            m_listXMLElement.Add(Field.UID, pSystemInfo.Uuid.ToString());
            // The version text comes from CommUtil.GetVersion rather than from SystemInfo.
            m_listXMLElement.Add(Field.VERSION, CommUtil.GetVersion());
            // Enum settings are cast to int first, so the stored text is the member's number: a
            // member with value 2 is saved as "2", not as its name.
            m_listXMLElement.Add(Field.LANGUAGE, ((int)pSystemInfo.m_nLanguage).ToString());
            // Utill.ConvString stores true as "1" and false as "0"; the inline ternaries further
            // down produce the same text.
            m_listXMLElement.Add(Field.KEEP_ASPECTRATIO, Utill.ConvString(pSystemInfo.m_bKeepAspectRatio));
            m_listXMLElement.Add(Field.KEEP_LAST_ENVIRONMENT, Utill.ConvString(pSystemInfo.m_bKeepLastEnvironment));
            m_listXMLElement.Add(Field.USE_INSTANTVIEWER, Utill.ConvString(pSystemInfo.m_bUseInstantViewer));
            m_listXMLElement.Add(Field.VIEW_DISCONNECTED_CAMERA, Utill.ConvString(pSystemInfo.m_bViewDisconnectedCamera));
            m_listXMLElement.Add(Field.VIEW_CAMERA_NAME_OF_DEIVCE, Utill.ConvString(pSystemInfo.m_bViewCamName2));
            m_listXMLElement.Add(Field.VIEW_IP_ADDRESS, Utill.ConvString(pSystemInfo.m_bViewIPAddress));
            m_listXMLElement.Add(Field.AUTO_START, Utill.ConvString(pSystemInfo.m_bAutoStart));
            m_listXMLElement.Add(Field.FULL_SCREEN, Utill.ConvString(pSystemInfo.m_bFullScreen));
            m_listXMLElement.Add(Field.FULL_DEC_CHANNEL, pSystemInfo.m_nFullDecChannel.ToString());
            m_listXMLElement.Add(Field.HIGH_PROFILE_TILE_WIDTH, pSystemInfo.m_nHighProfileTileWidth.ToString());
            m_listXMLElement.Add(Field.HIGH_PROFILE_TILE_HEIGHT, pSystemInfo.m_nHighProfileTileHeight.ToString());
            m_listXMLElement.Add(Field.USE_LOW_VIDEO_UID, pSystemInfo.m_nUseLowVideoUID.ToString());
            m_listXMLElement.Add(Field.DATE_FORMAT, ((int)pSystemInfo.m_nDateFormat).ToString());
            m_listXMLElement.Add(Field.TIME_FORMAT, ((int)pSystemInfo.m_nTimeFormat).ToString());
            m_listXMLElement.Add(Field.DISPLAY_OSD, ((int)pSystemInfo.m_nDisplayOSD).ToString());
            // The capture, record and video-summary paths point at the folders created above, so
            // those folders exist when the values are written.
            m_listXMLElement.Add(Field.CAPTURE_PATH, $"{path}\\Capture");
            m_listXMLElement.Add(Field.SHOW_CAPTURE_PATH, Utill.ConvString(pSystemInfo.m_bShowCapturePath));
            m_listXMLElement.Add(Field.RECORD_PATH, $"{path}\\Record");
            m_listXMLElement.Add(Field.SHOW_RECORD_PATH, Utill.ConvString(pSystemInfo.m_bShowRecordPath));
            m_listXMLElement.Add(Field.RECORD_DURATION, pSystemInfo.m_nRecordDuration.ToString());
            m_listXMLElement.Add(Field.VIDEO_SUMMARY_PATH, $"{path}\\VideoSummary");
            m_listXMLElement.Add(Field.EVENT_SINGLE_MODE, pSystemInfo.m_nEventSingleMode.ToString());
            m_listXMLElement.Add(Field.PRINT_FORMAT, ((int)pSystemInfo.m_nPrintFormat).ToString());
            m_listXMLElement.Add(Field.RECORD_FILE_TYPE, ((int)pSystemInfo.m_nRecFileType).ToString());
            m_listXMLElement.Add(Field.SEC_BACKUP_PASSWORD, Utill.ConvString(pSystemInfo.m_bSecBackupPassword));
            m_listXMLElement.Add(Field.AUTOLOCK, pSystemInfo.m_nAutoLock.ToString());
            m_listXMLElement.Add(Field.AUTOLOCKTYPE, pSystemInfo.m_nAutoLockType.ToString());
            m_listXMLElement.Add(Field.INSTANT_VIEWER_COUNT, pSystemInfo.m_nInstantViewerCount.ToString());
            m_listXMLElement.Add(Field.INSTANT_DISCARD_DURATION, pSystemInfo.m_nInstantDiscardDuration.ToString());
            m_listXMLElement.Add(Field.INSTANT_PLAY_DURATION, pSystemInfo.m_nInstantPlayDuration.ToString());
            m_listXMLElement.Add(Field.INSTANT_AUTO_RECORD, pSystemInfo.m_nInstantAutoRecord.ToString());
            m_listXMLElement.Add(Field.INSTANT_LOCATION, pSystemInfo.m_nInstantLocation.ToString());
            m_listXMLElement.Add(Field.INSTANT_SIZE, pSystemInfo.m_nInstantSize.ToString());
            m_listXMLElement.Add(Field.SOUND_LOOP, ((int)pSystemInfo.m_nSoundLoopType).ToString());
            // The alarm sound path is built from ExecutePath, so a value of X gives
            // X\Sound\alarm.wav; nothing checks that the file exists.
            m_listXMLElement.Add(Field.SOUND_FILE_NAME, $"{ExecutePath}\\Sound\\alarm.wav");
            // This ternary yields the same "1"/"0" text as Utill.ConvString.
            m_listXMLElement.Add(Field.DISPLAY_PLAY_IV_RULE, (pSystemInfo.m_bDisplayIVRule ? "1" : "0"));
            m_listXMLElement.Add(Field.DISPLAY_PLAY_IV_RESULT, (pSystemInfo.m_bDisplayIVResult ? "1" : "0"));
            m_listXMLElement.Add(Field.MEDIA_CLOSE_IN_SINGLE, Utill.ConvString(pSystemInfo.m_bMediaCloseInSingle));
            m_listXMLElement.Add(Field.EVENT_MAP_LINK, Utill.ConvString(pSystemInfo.m_bEventMapLink));
            m_listXMLElement.Add(Field.EVENT_GIS_MAP_LINK, Utill.ConvString(pSystemInfo.m_bEventGISMapLink));
            m_listXMLElement.Add(Field.BUFFERRING_SEC, pSystemInfo.m_nBufferingSec.ToString());
            m_listXMLElement.Add(Field.USE_CUDA_DECODER, pSystemInfo.m_bUseCUDADecoder.ToString());
            m_listXMLElement.Add(Field.CUDA_DEC_CHANNEL_CNT, pSystemInfo.m_nCudaDecChannelCnt.ToString());
            m_listXMLElement.Add(Field.CUDA_MINIMUM_RESOLUTION, pSystemInfo.MinimumResolutionForCudaDec.ToString());
            m_listXMLElement.Add(Field.USE_IQS_DECODER, pSystemInfo.m_bUseQuickSyncDecoder.ToString());
            m_listXMLElement.Add(Field.IQS_DEC_CHANNEL_CNT, pSystemInfo.m_nIQSDecChannelCnt.ToString());
            m_listXMLElement.Add(Field.IQS_MINIMUM_RESOLUTION, pSystemInfo.MinimumResolutionForIQSDec.ToString());
            m_listXMLElement.Add(Field.DEBLOCKING_CHANNEL, pSystemInfo.m_nDeblockingChannel.ToString());
            m_listXMLElement.Add(Field.RECORD_MIN_FREE_SPACE, pSystemInfo.m_nRecordMinFreeSpace.ToString());
            m_listXMLElement.Add(Field.EVENT_MOVE_MAP_ICON, (pSystemInfo.m_bEventMoveMapIcon ? "1" : "0"));
            // These six values go in without ToString, so the list holds whatever type SystemInfo
            // exposes; code that casts list values to string depends on these members being
            // strings.
            m_listXMLElement.Add(Field.EMERGENCY_LAYOUT_TIME, pSystemInfo.m_nEmergencyLayoutTime);
            m_listXMLElement.Add(Field.SEQ_PLAY_PRE_TIME, pSystemInfo.m_nSeqPlayPreTime);
            m_listXMLElement.Add(Field.SEQ_PLAY_POST_TIME, pSystemInfo.m_nSeqPlayPostTime);
            m_listXMLElement.Add(Field.PLAY_BACK_PRE_TIME, pSystemInfo.m_nInstantPlayPreTime);
            m_listXMLElement.Add(Field.ENABLE_MINIMAP_MODE, pSystemInfo.m_bEnableMiniMapMode);
            m_listXMLElement.Add(Field.MINIMAP_SIZE_RATIO, pSystemInfo.m_fMiniMapSizeRatio);
            m_listXMLElement.Add(Field.MINIMAP_POS, ((int)pSystemInfo.m_nMiniMapPos).ToString());
            m_listXMLElement.Add(Field.AUTO_SEQUENCE, (pSystemInfo.m_bAtuoSequence ? "1" : "0"));
            m_listXMLElement.Add(Field.CONTROLLER_MODEL, ((int)pSystemInfo.m_nControllerModel).ToString());
            m_listXMLElement.Add(Field.CONTROLLER_ENABLE, (pSystemInfo.m_bControllerEnable ? "1" : "0"));
            m_listXMLElement.Add(Field.NEW_EVENT_DISCARD_TIME, pSystemInfo.m_nNewEventDiscardTime.ToString());

            // The key text for these three begins with a lowercase b (bMultiCast,
            // bUseDigitSigniture, bUseDocking), unlike the constant names.
            m_listXMLElement.Add(Field.MULTICAST, pSystemInfo.m_bMulticast ? "1": "0");
            m_listXMLElement.Add(Field.USE_DIGITSIGNITURE, pSystemInfo.m_bUseDigitSignature ? "1": "0");
            m_listXMLElement.Add(Field.USE_DOCKING, pSystemInfo.m_bUseDocking ? "1": "0");
            m_listXMLElement.Add(Field.EVENT_PRIORITY, pSystemInfo.EventPriority.ToString());
            m_listXMLElement.Add(Field.ISUSEIFRAMEHIGHPRIORITY, pSystemInfo.IsUseIframeHighPriority ? "1": "0");
            m_listXMLElement.Add(Field.ISUEEBACKUPHHIGHPROFILE, pSystemInfo.IsUseBackupHighProfile ? "1": "0");
            // dashboardDownloadPath is converted with ToString, so a null value here makes this
            // Add throw NullReferenceException.
            m_listXMLElement.Add(Field.DASHBOARDDOWNLOADPATH, pSystemInfo.dashboardDownloadPath.ToString());
            m_listXMLElement.Add(Field.StreamingBuffer, pSystemInfo.KeepVideoUniformity ? "1": "0");
            m_listXMLElement.Add(Field.AntiAliasing, pSystemInfo.PreferPerformanceForVideo ? "1": "0");
            // Like the block above, these five OSD and event-spot values go in unconverted.
            m_listXMLElement.Add(Field.OSD_FONT_SIZE, pSystemInfo.m_nOSDFontSize);
            m_listXMLElement.Add(Field.OSD_FONT_SIZE_TYPE, pSystemInfo.m_nOSDFontSizeType);
            m_listXMLElement.Add(Field.OSD_EVENT_DISCARD_DURATION, pSystemInfo.m_nOSDEventDiscardDuration);
            m_listXMLElement.Add(Field.EventSpotDuration, pSystemInfo.m_nEventSpotDuration);
            m_listXMLElement.Add(Field.EventSpotSupportEventType, pSystemInfo.m_strEventSpotSupportEventType);

            // The masking mode and the masking target are enums, stored as their integer values.
            m_listXMLElement.Add(Field.DISPLAY_OBJECT_MASKING, ((int)pSystemInfo.m_nDisplayMASK).ToString());
            m_listXMLElement.Add(Field.DISPLAY_MASKING_TARGET, ((int)pSystemInfo.m_nDisplayMaskTarget).ToString());
            // The "0.00" format rounds to two decimals with the current culture's separator: 1.256
            // becomes "1.26", or "1,26" where the comma is the decimal mark.
            m_listXMLElement.Add(Field.DISPLAY_MASKING_SCALEW, pSystemInfo.m_fDisplayMaskScaleW.ToString("0.00"));
            m_listXMLElement.Add(Field.DISPLAY_MASKING_SCALEH, pSystemInfo.m_fDisplayMaskScaleH.ToString("0.00"));
            // ANPR_SHOW_OPEN_BUTTON is added before ANPR_USE_NOTE_POPUP, the reverse of the Field
            // order; the sorted list makes that order irrelevant.
            m_listXMLElement.Add(Field.ANPR_SHOW_OPEN_BUTTON, (pSystemInfo.m_bAnprShowOpenButton ? "1" : "0"));
            m_listXMLElement.Add(Field.ANPR_USE_NOTE_POPUP, (pSystemInfo.m_bAnprUseNotePopup ? "1" : "0"));
            m_listXMLElement.Add(Field.AUTO_VIDEO_OPTIMIZATION, (pSystemInfo.m_bAutoVideoOptimization ? "1": "0"));

            m_listXMLElement.Add(Field.LIVE_VIEWER_INSTANT_LIVE_PRIORITY, pSystemInfo.LiveViewerInstantLivePriority ? "1": "0");
            m_listXMLElement.Add(Field.ANPR_VIEWER_INSTANT_LIVE_PRIORITY, pSystemInfo.AnprViewerInstantLivePriority ? "1": "0");
            // AnprGridColumnOrdering is also stored without ToString.
            m_listXMLElement.Add(Field.ANPR_GRID_COLUMN_ORDERING, pSystemInfo.AnprGridColumnOrdering);
        }
    }
}
