// Pieces of the absent console-client libraries that XScreen names and no part defines,
// written from XScreen's calls: the UI mediator (MediatorParticipant, UICommand), the screen
// parameters (XParams), the log library (LogLib), the time synchronizer, the plug-in list and
// the enums and flag sets XScreen compares against.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// A control that takes part in UI commands: a command sent with UICommandRequest reaches
    /// every other registered participant of the addressed control type.
    /// </summary>
    public class MediatorParticipant : UserControl
    {
        /// <summary>
        /// Registry shared by every participant in the process: each one joins in its constructor
        /// and leaves in Dispose, and every read or change locks on the list itself, because
        /// controls may be created, disposed or addressed from different threads.
        /// </summary>
        private static readonly List<MediatorParticipant> participants = new List<MediatorParticipant>();

        /// <summary>
        /// Registering in the constructor makes a participant reachable by commands as soon as it
        /// exists, before its window handle is created.
        /// </summary>
        public MediatorParticipant()
        {
            lock (participants) participants.Add(this);
        }

        /// <summary>The control type this participant answers to.</summary>
        public virtual UIControlType ControlType { get { return UIControlType.XScreen; } }

        /// <summary>
        /// Receivers override this to handle a request; sourceControlType is the sender's
        /// ControlType, and the base method does nothing.
        /// </summary>
        public virtual void UICommandRequestReceive(UIControlType sourceControlType, UICommand command) { }

        public virtual void UICommandResponseReceive(UIControlType sourceControlType, UICommand command) { }

        /// <summary>
        /// With sync true (the default), each target runs UICommandRequestReceive on the caller's
        /// thread before this returns. With sync false, targets that have a window handle get the
        /// call queued on their own UI thread through BeginInvoke, so this returns at once. Targets
        /// without a handle still run it inline, because BeginInvoke needs a handle.
        /// </summary>
        public void UICommandRequest(UIControlType targetControlType, UICommand command, bool sync = true)
        {
            // Targets hands back a copy made under the lock, so a receiver may create or dispose
            // participants during this loop without changing the list being walked.
            foreach (MediatorParticipant p in Targets(targetControlType))
            {
                if (sync || !p.IsHandleCreated) p.UICommandRequestReceive(ControlType, command);
                else p.BeginInvoke((Action)(() => p.UICommandRequestReceive(ControlType, command)));
            }
        }

        /// <summary>
        /// Responses are always delivered inline on the caller's thread; there is no queued form.
        /// </summary>
        public void UICommandResponse(UIControlType targetControlType, UICommand command)
        {
            foreach (MediatorParticipant p in Targets(targetControlType))
                p.UICommandResponseReceive(ControlType, command);
        }

        /// <summary>
        /// Skips the sender, disposed controls, and participants of another control type. For
        /// example, an XScreen sending to XScreen reaches every other live XScreen but never
        /// itself.
        /// </summary>
        private List<MediatorParticipant> Targets(UIControlType target)
        {
            lock (participants)
                return participants.FindAll(p => p != this && !p.IsDisposed && p.ControlType == target);
        }

        /// <summary>
        /// Leaving the registry before base.Dispose means Targets cannot pick a control that is
        /// being torn down. The removal runs whatever the value of disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lock (participants) participants.Remove(this);
            base.Dispose(disposing);
        }
    }

    /// <summary>A UI command: its type and arguments by position.</summary>
    public class UICommand
    {
        /// <summary>
        /// Receivers choose how to handle a command by this value.
        /// </summary>
        public UICommandType RequestType { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so a sender can Add arguments directly; what
        /// each position holds is agreed per RequestType between sender and receiver.
        /// </summary>
        public List<object> ObjectList { get; set; } = new List<object>();
    }

    /// <summary>Display parameters of one screen, shared by the screen and its tiles.</summary>
    public class XParams
    {
        /// <summary>
        /// Plain settable values with no checks; an unset one keeps its type default (0, false, or
        /// the enum member at 0).
        /// </summary>
        public int BufferingMillisecond { get; set; }
        public bool CheckRenderDrop { get; set; }
        public DATE_FORMAT_TYPE DateFormat { get; set; }
        public int DeblockingTileNum { get; set; }
        public DISPLAY_OSD_TYPE DisplayOSD { get; set; }
        public int EventSingleMode { get; set; }
        public int FullDecTileNum { get; set; }
        public int HighProfileTileHeight { get; set; }
        public int HighProfileTileWidth { get; set; }
        public bool IsEventColorByPriority { get; set; }
        public bool KeepAspectRatio { get; set; }
        public bool KeepVideoUniformity { get; set; }
        public SCREEN_MODE ScreenMode { get; set; }
        /// <summary>
        /// Holds flag bits tested with the masks in ScreenType, DisplayFlag, SCREEN_TYPE_OFFSET and
        /// SCREEN_OPTION below.
        /// </summary>
        public SCREEN_TYPE ScreenType { get; set; }
        public TIME_FORMAT_TYPE TimeFormat { get; set; }
        public bool UserDigitalSigniture { get; set; }
        public bool ViewCamName2 { get; set; }
        /// <summary>
        /// Compared against the constants of ViewerType and VIEWER_TYPE below.
        /// </summary>
        public MAN_TYPE ViewerType { get; set; }
    }
}

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;

    /// <summary>
    /// The two callbacks take the same message-box arguments and differ only in the last one, a
    /// Screen or a Control.
    /// </summary>
    public delegate bool ShowMessageCallback(MessageBoxIcon iconType, MessageBoxButtons buttonType, string title, string message,
        bool isModal, bool isSingletone, string singletoneKey, Screen screen);
    public delegate bool InvokeShowMessageCallback(MessageBoxIcon iconType, MessageBoxButtons buttonType, string title, string message,
        bool isModal, bool isSingletone, string singletoneKey, Control control);
    /// <summary>A tile's control-panel button was pressed.</summary>
    public delegate void DeleControlButtonCallback(BaseTile tile, REGION_TYPE button);

    public static class BaseClass
    {
        /// <summary>
        /// Writes through LogManager.WriteLog at Info level, so a message "x" becomes the trace
        /// line "[Info] x".
        /// </summary>
        public static void ADD_LOG(string message) { LogLib.LogManager.WriteLog(LogLib.TraceLevel.Info, message); }
    }

    public enum PLUGIN_TYPE { Library, IMAGEFILTER }

    /// <summary>Registered image plug-ins by type (none are installed with this build).</summary>
    public static class PlugInCenter
    {
        private static readonly Dictionary<PLUGIN_TYPE, List<string>> plugins = new Dictionary<PLUGIN_TYPE, List<string>>();
        /// <summary>
        /// Returns a new copy under the lock, so callers may change it freely. An unregistered type
        /// yields an empty list, never null.
        /// </summary>
        public static List<string> GetPlugInList(PLUGIN_TYPE type)
        {
            lock (plugins)
                return plugins.TryGetValue(type, out List<string> l) ? new List<string>(l) : new List<string>();
        }
    }

    /// <summary>Flag masks within XParams.ScreenType.</summary>
    public static class ScreenType
    {
        /// <summary>
        /// Each mask is a single bit, tested as (ScreenType &amp; mask) != 0. Across these classes
        /// the bits don't overlap: 0x400000, 0x800000, 0x1000000, 0x2000000, 0x4000000, 0x8000000,
        /// 0x10000000 and 0x20000000 are eight distinct bits.
        /// </summary>
        public const SCREEN_TYPE PreviewScreenMask = (SCREEN_TYPE)0x20000000;
        public const SCREEN_TYPE OutputScreenMask = (SCREEN_TYPE)0x400000;
        public const SCREEN_TYPE MgrMode = (SCREEN_TYPE)0x800000;
        public const SCREEN_TYPE PopupMode = (SCREEN_TYPE)0x1000000;
    }

    public static class DisplayFlag
    {
        public const SCREEN_TYPE IsSimulMovieScreen = (SCREEN_TYPE)0x2000000;
    }

    /// <summary>Viewer (manager) types by number.</summary>
    public static class ViewerType
    {
        /// <summary>
        /// Each constant is just the MAN_TYPE value of the number in its name.
        /// </summary>
        public const MAN_TYPE Type16 = (MAN_TYPE)16;
        public const MAN_TYPE Type23 = (MAN_TYPE)23;
        public const MAN_TYPE Type32 = (MAN_TYPE)32;
        public const MAN_TYPE Type35 = (MAN_TYPE)35;
    }

    /// <summary>
    /// Unit capabilities within ENTITY_CAPABILITY: the speaker, microphone and recording ones are the
    /// existing members; the others take high bits (every bit of ENTITY_CAPABILITY has a name already).
    /// </summary>
    public static class UNIT_CAP_V2
    {
        /// <summary>
        /// Bits 40, 44, 45, 46 and 47; for example 1L &lt;&lt; 40 is 0x10000000000. The shift is
        /// done on a long so it does not wrap at 32 bits.
        /// </summary>
        public const ENTITY_CAPABILITY AccessVideoProfile = (ENTITY_CAPABILITY)(1L << 40);
        public const ENTITY_CAPABILITY DeviceRecord = ENTITY_CAPABILITY.emCAPABILITY_RECORDING;
        public const ENTITY_CAPABILITY HasSpeaker = ENTITY_CAPABILITY.SPEAKER;
        public const ENTITY_CAPABILITY HasMic = ENTITY_CAPABILITY.MIC;
        public const ENTITY_CAPABILITY AccessDeviceAlarmReset = (ENTITY_CAPABILITY)(1L << 44);
        public const ENTITY_CAPABILITY AccessCamDefog = (ENTITY_CAPABILITY)(1L << 45);
        public const ENTITY_CAPABILITY AccessSearchProfile = (ENTITY_CAPABILITY)(1L << 46);
        public const ENTITY_CAPABILITY PROFILE_V3 = (ENTITY_CAPABILITY)(1L << 47);
    }

    public static class PTZ_FUNC
    {
        /// <summary>
        /// 1 &lt;&lt; 30 is 0x40000000, the highest bit an int shift can reach while staying
        /// positive.
        /// </summary>
        public const RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PTZ_CAP_TYPE Heater = (RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PTZ_CAP_TYPE)(1 << 30);
    }

    public static class USER_CAP_FLAG_TYPE
    {
        /// <summary>
        /// These give existing USER_CAP members the names XScreen uses.
        /// </summary>
        public const USER_CAP CAP_COVERT = USER_CAP.COVERT_MONITORING;
        public const USER_CAP CAP_CONTROL_RECORD = USER_CAP.LOCAL_REC;
        public const USER_CAP CAP_PTZ_CONTROL = USER_CAP.PTZ;
    }

    public static class SCREEN_TYPE_OFFSET
    {
        public const SCREEN_TYPE MUILTICAST_SCREEN = (SCREEN_TYPE)0x4000000;
        public const SCREEN_TYPE MAP_SCREEN = (SCREEN_TYPE)0x8000000;
    }

    public static class SCREEN_OPTION
    {
        public const SCREEN_TYPE IGNORE_USER_TILE_SIZE = (SCREEN_TYPE)0x10000000;
    }

    /// <summary>
    /// Members count up from 0 in order, so CT_MAX is 35, the number of textures before it; new
    /// textures go before CT_MAX to keep that true.
    /// </summary>
    public enum COMMON_TEXTURE_INDEX
    {
        CT_QUAVILOR_LOGO, CT_ARROW_UP1, CT_ARROW_UP2, CT_ARROW_UP3, CT_ARROW_UP4, CT_STATUS_PTZ, CT_STATUS_SOUND, CT_STATUS_MIC,
        CT_ICON_ALARM, CT_ICON_MD, CT_ICON_IV, CT_ICON_REC, CT_ICON_BEFORE10, CT_ICON_SoundDetect, CT_FRAME_BG_LEFT,
        CT_FRAME_BG_CENTER, CT_FRAME_BG_RIGHT, CT_DISABLE, CT_CONNECT_ERROR, CT_FULLUSER, CT_VIDEO_LOSS, CT_DIR_ERROR, CT_PTZ1,
        CT_PTZ2, CT_PTZ3, CT_PTZ4, CT_NO_RIGHT, CT_PANORAMA_ERROR, CT_PLAYBACK, CT_LINK, CT_VIDEOLOSS_BACK, CT_SCREEN_BACK,
        CT_WIN_BORDER_BACK, CT_FISHEYE_TEXT, CT_FISHEYE_TEXT_BG, CT_MAX
    }

    /// <summary>Viewer kinds within MAN_TYPE (the screen's ViewerType).</summary>
    public static class VIEWER_TYPE
    {
        public const MAN_TYPE VT_NORMAL = MAN_TYPE.MONITORING;
        /// <summary>
        /// VT_NORMAL is an existing MAN_TYPE member; the other three take the consecutive values
        /// 0x7F01 to 0x7F03.
        /// </summary>
        public const MAN_TYPE VT_NORMAL_PANORAMA_MODE = (MAN_TYPE)0x7F01;
        public const MAN_TYPE VT_NORMAL_MERGE_MODE = (MAN_TYPE)0x7F02;
        public const MAN_TYPE FORMAST = (MAN_TYPE)0x7F03;
    }
    public enum E_FAKE_CLOSE_STATE { FAKE_CLOSE_NONE, FAKE_CLOSE_FAKE_CLOSE }
    /// <summary>
    /// Each of these flag enums has a single member at 0x1, so testing that flag tests bit 0 of the
    /// value.
    /// </summary>
    [Flags] public enum CAP2 : uint { EVENT_PLAY = 0x1 }
    [Flags] public enum CAP3 : uint { COVERT = 0x1 }
    [Flags] public enum CAMERA_CAP : long { META = 0x1 }
    [Flags] public enum CAMERA_PROFILE_CAP : long { CAMERA_PTZ_CHOSE = 0x1 }
    [Flags] public enum PROFILE_CAP : long { PTZCONTROL = 0x1 }
    [Flags] public enum CAPABILITY_USER : long { PAN_TILT_ZOOM = 0x1 }
    [Flags] public enum ENTITY_CAPABILITY_V2 : long { e_ENTITY_CAPABILITY_V2_ABSORB = 0x1 }
    [Flags] public enum ENUM_PTZ_CAPABILITIES_V2 : long { ZOOM_SUPPORT = 0x1 }
    [Flags] public enum SUPPORT_MDEIA_OFFSET_V3 : long { DIGITAL_PTZ_SUPPORT = 0x1 }
    [Flags] public enum USER_CAP_TYPE { META_POLICY = 0x1, SECONDARY_MEDIA = 0x2 }
    public enum CONTROL_PANEL_MOUSE_EVENT { MOUSE_LBUTTONDOWN, CONTROL_PANEL_DOWN, MOUSE_MOVE }
    public enum CONTROLLER_EVENT_TYPE { STOP_CMD, PTZ_MOVE, ZOOM_IN, ZOOM_OUT, CONTROLLER_DOWN }
    public enum ENTITY_CHANNEL_TYPE_SUB { FISHEYE_CAMERA_BACK = 1, FISHEYE_CAMERA_CENTER, FISHEYE_CAMERA_FRONT }
    public enum ERR_SUBCODE { ERR_INVALID_MEDIAID = 1 }
    public enum ErrorCode { IDS_CMS_SYSTEM_MEMORY_FULL = (int)RES_CODE.ERR_SYSTEM_MEMORY_FULL } // what Req_MediaOpen returns on memory full
    public enum EXT_TYPE { EXT_TYPE_DEVICE_DO = 1 }
    public enum FISHEYE_MODE_NDX { ORIGINAL_IMAGE, FOUR_TOP_LEFT }
    public enum GET_VIDEO_TYPE { VIDEO_CAMERA }
    public enum LOG_CATEGORY { LOG_ERROR }
    public enum LOG_VIEW { TYPE_INSTANE_SCAN }
    public enum MAP_TYPE { ICON_MAP, PANORAMA }
    /// <summary>Socket results the media connection reports in an event's result code.</summary>
    public static class MC_EVT
    {
        /// <summary>
        /// 10054 is the Windows Sockets error for a connection reset by the peer.
        /// </summary>
        public const RES_CODE WSAECONNRESET = (RES_CODE)10054;
    }
    // MEDIA_REQ_ERR_NO (nothing opened) has a value of its own: 0 is the success Req_MediaOpen returns; memory full is
    // the RES_CODE Req_MediaOpen returns for it.
    public enum MEDIA_REQ_ERR { MEDIA_REQ_ERR_NO = -1, MEDIA_REQ_SYSTEM_MEMORY_FULL_ERR = (int)RES_CODE.ERR_SYSTEM_MEMORY_FULL, MEDIA_REQ_ERR_TILE_FULL = 2 }
    public enum PLAYBACK_SPEED { X0 = 0, X1 = 1 }
    public static class PROFILE
    {
        /// <summary>
        /// This gives an existing ENTITY_CAPABILITY member the name XScreen uses.
        /// </summary>
        public const ENTITY_CAPABILITY Dewarpping = ENTITY_CAPABILITY.SUP_DEWARPING_VIEW;
    }
    public enum SUB_DEVICE_DEFINE { DEVICE_TYPE_PANORAMA = 1, DEVICE_TYPE_DOME, DEVICE_TYPE_UMEYE }
}

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>Sub types of VR360 cameras within CHANNEL_SUB_TYPE.</summary>
    public static class CH_SUB_TYPE
    {
        /// <summary>
        /// 0x20000000000, 0x40000000000 and 0x80000000000 are bits 41, 42 and 43.
        /// </summary>
        public const Channels.CHANNEL_SUB_TYPE CH_VR360_CAM = (Channels.CHANNEL_SUB_TYPE)0x20000000000;
        public const Channels.CHANNEL_SUB_TYPE CH_VR360_CAM_LT = (Channels.CHANNEL_SUB_TYPE)0x40000000000;
        public const Channels.CHANNEL_SUB_TYPE CH_VR360_CAM_GT = (Channels.CHANNEL_SUB_TYPE)0x80000000000;
    }
    public enum UUError { NO_ERROR }
}

namespace RENSATO.SSM.Libraries.DataStructure.SVM
{
    /// <summary>A camera shown in a tile of a monitor, as reported to the manager.</summary>
    [Serializable]
    public class CameraItem : BaseObj
    {
        /// <summary>
        /// Zero-based or not, the indices are unsigned, so they cannot carry a negative "none"
        /// value.
        /// </summary>
        public uint m_nMonitorIndex;
        public uint m_nTileIndex;
        public Guid m_DeviceUuid;
        public Guid m_CameraUuid;
    }
}

namespace LogLib
{
    /// <summary>
    /// These enums hold only names for callers to pass as levels and tags; LogManager prints
    /// whatever it gets with ToString.
    /// </summary>
    public enum LogLevel { LogError, LogDebug_2 }
    public enum LogTag { System, Both, Trace, Error }
    public enum LOG_LEVEL { L_ERROR, L_EXECUTE, L_DEBUG, L_INFO, L_VERBOSE }
    public enum DEBUG_LEVEL { DEBUG_LEVEL_QUITE, DEBUG_LEVEL_ERR, DEBUG_LEVEL_INFO }
    public enum LogType { STATE_RELATION, MSG_TIMING, INFORMATION }
    public enum SUB_LOG_TYPE { Debugger, ExceptionError, EXCEPTION, XSCREEN }
    public enum TraceLevel { Info }

    /// <summary>The client's debug log: one line per call on the trace output.</summary>
    public static class LogManager
    {
        /// <summary>
        /// This is a separate type from LogLib.LogLevel above, so callers must name it
        /// LogManager.LogLevel.
        /// </summary>
        public enum LogLevel { LOGLEVEL_ERR }

        /// <summary>
        /// Always returns 0, whatever has been logged.
        /// </summary>
        public static int GetLogLevel() { return 0; }

        /// <summary>
        /// The line has the form "[level] TypeName: message", with "-" in place of a null sender;
        /// subType is accepted but not written. For example, LOGLEVEL_ERR from a BaseTile with "x"
        /// gives "[LOGLEVEL_ERR] BaseTile: x".
        /// </summary>
        public static void OutputDebugString(object level, object sender, string message, object subType = null)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("[{0}] {1}: {2}", level, sender == null ? "-" : sender.GetType().Name, message));
        }

        /// <summary>
        /// No sender part: the line is just "[level] message".
        /// </summary>
        public static void WriteLog(object level, string message)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("[{0}] {1}", level, message));
        }
    }
}
