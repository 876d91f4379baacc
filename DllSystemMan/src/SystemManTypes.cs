using System;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure;
using XmlLib;

// Names the SystemMan pieces use that no file of the first commit defines; written from their
// uses in 014 (values follow the library types they are compared with).
namespace DllSystemMan
{
    public delegate void DeleWriteLogMessageF(string format, params object[] args);
    public delegate void DeleWriteLogMessage(object message);

    public static class SystemManUtil
    {
        /// <summary>Unit kinds, compared with a unit's ChannelType after a cast.</summary>
        public enum UnitType
        {
            CAMERA = CHANNEL_TYPE.CAMERA,
            ARCHIVE = CHANNEL_TYPE.BACKUP,
        }

        /// <summary>Same date and time fields as the Windows SYSTEMTIME of a time zone.</summary>
        public static bool IsEqual(this SystemTimeXml xml, TimeZoneInfo2.SYSTEMTIME st)
        {
            return xml.wYear == st.wYear && xml.wMonth == st.wMonth && xml.wDayOfWeek == st.wDayOfWeek
                && xml.wDay == st.wDay && xml.wHour == st.wHour && xml.wMinute == st.wMinute
                && xml.wSecond == st.wSecond && xml.wMilliseconds == st.wMilliseconds;
        }
    }

    public static class Macros
    {
        public const int ERROR_SUCCESS = 0;
    }

    /// <summary>Status bits of a server/device unit.</summary>
    public static class SVR_STATUS
    {
        public const ENTITY_STATUS DA_CONNECTED = ENTITY_STATUS.CONNECT;
    }

    /// <summary>Channel kinds as ints (compared with (int)ChannelType).</summary>
    public static class CHANNEL_CLASS
    {
        /// <summary>Media-device camera (camera channel of a media device).</summary>
        public const int MDCAMERA = (int)CHANNEL_TYPE.CAMERA;
    }

    public static class UNIT_CHANNEL_TYPE
    {
        public const CHANNEL_TYPE UNIT_VIDEO = CHANNEL_TYPE.CAMERA;
    }

    [Flags]
    public enum CHANNEL_CAPA : ulong
    {
        NONE = 0,
        VIRTUAL = ENTITY_CAPABILITY.DEWARPED, // virtual (dewarped) views of a camera
    }

    /// <summary>Stages of a recorder-camera registration answer (RES m_nParam).</summary>
    public enum RES_REGISTER_CAMERA
    {
        GET_RES_CODE_000 = 0,
        SET_RECORDER_CAM_DEFAULT_VIDEO_PROFILE_OK = 1,
    }

    public enum VNPE_COMMAND_ID : uint { }
    public enum VNPE_SUB_COMMAND_ID : uint { }

    /// <summary>m_nParam of a preset answer.</summary>
    public enum PRESET_PARAM
    {
        NONE = 0,
        HOMEPOS = 1,
    }

    public enum eAlarmOutStatus
    {
        ALARM_OUT_OFF = 0,
        ALARM_OUT_ON = 1,
    }

    /// <summary>m_nParam of a hardware status (EBDS) request.</summary>
    public enum E_EBDS_TYPE
    {
        EBDS_NONE = 0,
        EBDS_VIDEO_LOSS_SEARCH = 1,
    }

    /// <summary>m_nParam of the periodic PTZ request: automatic absolute-position PTZ.</summary>
    public enum HDigitalNode
    {
        NONE = 0,
        PTZ_ABS = 1,
    }

    public partial class SystemMan
    {
        // Object kinds in m_lstData: a device (component) and a channel unit.
        internal const BaseObject.ObjectType hps_CHANNEL = BaseObject.ObjectType.COMPONENT;
        internal const BaseObject.ObjectType hps_UNIT = BaseObject.ObjectType.CHANNEL;
    }
}
