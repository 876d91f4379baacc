using System;

// Enums the code uses that no file of the first commit holds, with only the members used.
// Numbers are new (none is fixed by the code) except where a comment says otherwise; a member set
// "= NAME" is another part's name for the same value.
namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>Key of NetworkInfo's address and port lists.</summary>
    public enum ADDRESS_TYPE
    {
        TCP = 0,
        HTTP = 1,
        HTTPS = 2,
        RTSP = 3,
        WAN = 4,
        SUB = 5,
        DDNS_WEB = 6,
        EXTEND_PORT = 7,
        // Other parts' names of the keys above.
        TCP_ADDR = TCP,
        RCV = TCP,          // 018 JsonMaker reads the "tcp" entry that JsonParser writes as TCP
        ADDRESS = TCP,
        PRIMARY = TCP,
        PRIME = TCP,
        MANAGE = TCP,
        DEVICE_IPv4 = TCP,
        HTTP_ADDR = HTTP,
        RTSP_OVER_HTTP = RTSP,  // 025 streamuri: the gateway's RTSP port (+1 is its RTSP-over-HTTP port)
        HTTPS_ADDR = HTTPS,
        RTSP_ADDR = RTSP,
        WAN_ADDR = WAN,
        EXTERNAL_IPv4 = WAN,
    }

    /// <summary>How a unit is reached (NetworkInfo.m_nConnectType).</summary>
    public enum CONNECT_TYPE
    {
        IP = 0,
        IP_SSL,
        URL,
        URL_SSL,
        RTSP,
        DALBEREX_DDNS,
        S1_DDNS,
        SAMSUNG_DDNS,
        DDNS,
        DDNS_FILE,
        IP_FILE,
        OUTSIDE_PATH,
        UPNP_AUTO,
        Enc,
        HRDP,
        HRDS,
        HRTP,
        HRTS,
        HRTSF,
        RTSP_URL = RTSP,
    }

    /// <summary>Fisheye / panorama view mode of a camera or tile.</summary>
    public enum CAMERA_VIEW_MODE
    {
        UNKNOWN = 0,
        Freemount_0PT, Freemount_1PT, Freemount_AUTO, ManualViewport_0PT, ManualViewport_1PT,
        ManualViewport_AUTO, ManualViewport_AutoView, Freestyle, Dreg, FullView_wide, FullView_rectangle,
        PTZ_MODE, CAMERA_VIEW_FISHEYE, CAMERA_VIEW_PANO, CAMERA_VIEW_PTZ, CAMERA_VIEW_TOPVIEW,
        CAM_HEMI_VIEW, CAM_ORIG_PTZ_VIEW, CAM_QUAD_PTZ_VIEW, CEILING_MOD, MULTI_PTZ, MULTI_PTZ_RAW,
        VIEW_MODE_LONGTYPE, VIEW_MODE_PLUS, VIEW_MODE_QUAD, VR_1O1P_4VR, VT_1O1P_4VT,
        e_VIEW_2WALL, e_VIEW_4WALL, e_VIEW_FULLVIEW, CROPVIEW, DOUBLE_PANORAMA, LEFT_HALFVIEW,
        RIGHT_HALFVIEW, ONE_OVERVIEW_AND_OCTAVIEW, ONE_OVERVIEW_AND_TRIPLEVIEW, OVERVIEW, PANORAMA,
        PANORAMA_360, QUADVIEW, SINGLEVIEW,
        NONE = UNKNOWN,
    }

    /// <summary>Low 6 bits of a configuration command ((REQ_TYPE &lt;&lt; 6) | CONFIG_TYPE).</summary>
    public enum CONFIG_TYPE
    {
        NONE = 0,
        CHANNEL = 1,
        NETWORK_IGNORE_INFO = 2,
    }

    public enum CONFIRM_TIME_TYPE
    {
        OCCUR = 0,
        MED = 1,
    }

    public enum COMPOSITE_EVENT_TYPE
    {
        OR = 0,
        AND = 1,
        SEQUENCE = 2,
    }

    public enum CAMERA_SUBTYPE { NONE = 0 }

    public enum CAMERA_INSTALL_TYPE { NONE = 0 }

    public enum AUTOTRACKING_PARAM { AUTOTRACKING_PARAM_TARGETLOCK = 0 }

    public enum SDK_MEDIA_PROTOCOL_TYPE { TCP = 0 }

    public enum ANPR_VEHICLE_REGISTERED_TYPE { NOT_REGISTERED = 0 }

    public enum ANPR_SEARCH_TYPE
    {
        PLATE_NUMBER = 0,
        REGISTRATION_TYPE = 1,
        ADDRESS = 2,
        LENGTH_OF_RESIDENCE = 3,
    }

    /// <summary>AI state of a camera (006 XnsDataConverter.ConvertAIStatus).</summary>
    public enum AI_STATUS
    {
        NONE = 0,
        AI_NORMAL,
        AI_ON,
        AI_OFF,
        AI_DETECT,
    }

    // Field types only; no member is named anywhere.
    public enum LED_INDICATOR_COLOR { }
    public enum ANPR_CONFIRM_TYPE { }
    public enum ANNOUNCEMENT_QUERY_TYPE { }
    public enum AUDIO_ANALYSIS_EVENT_TYPE { }
    public enum BITRATE_CONTROL_TYPE { }
    public enum BUZZER_STATUS { }
    public enum CAMERA_SETTING_ACTION { }
    public enum CHANNEL_PERMISSION { }
    public enum DIRECTION { }
    public enum DISPLAY_MASK_TARGET { }
    public enum DISPLAY_MASK_TYPE { }
    public enum GATEPOLICY { }
}

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>Confirmation state of an event log; tested as bit flags (023 ObjectConverter.LogQuery).</summary>
    [Flags]
    public enum CONFIRM_STATUS
    {
        CONFIRM_NONE = 0,
        CS_UNCONFIRMED = 0x01,
        CS_IN_PROCESS = 0x02,
        CS_CONFIRMED = 0x04,
        OPEN_SUCCESS = 0x08,
        CLOSE_READ = 0x10,
        CONFIRM_STATUS_NONE = CONFIRM_NONE,
        NO_CONFIRM = CONFIRM_NONE,
        CONFIRM_EMPTY = CONFIRM_NONE,
        CONFIRM_UNCONFIRMED = CS_UNCONFIRMED,
        CONFIRM_ACQUIRE = CS_IN_PROCESS,
    }
}

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Channel states as callers test them against a unit's Status: the ENTITY_STATUS bits
    /// (007 SystemService: Connect).
    /// </summary>
    public static class CHANNEL_STATUS
    {
        public const ENTITY_STATUS Connect = ENTITY_STATUS.CONNECT;
        public const ENTITY_STATUS STATUS_ENABLE = ENTITY_STATUS.ACTIVE; // 014 SystemMan
        public const ENTITY_STATUS AUTHORIZED = ENTITY_STATUS.CONNECT; // 025 MediaModule: a camera its gateway is logged in to
    }

    /// <summary>
    /// Result values of the gateway managers' int-returning calls (014 SystemMan, 005): success is
    /// 0 (as RequestObj.PopRequestor's empty-stack -1 is a failure), failures are negative.
    /// </summary>
    public static class ERR_TYPE
    {
        public const int ERR_SUCCESS = 0;
        public const int ID_ERROR_NONE = 0;
        public const int ERR_FAIL = -1;
        public const int ERR_WARNING = -2;
        public const int ERR_NOTCONNECT = -3;
        public const int ERR_END_INDEX = -4;
    }

    /// <summary>
    /// Which web prefixes the SunapiServer opens (config.ini HTTPS_MODE, 020: 1 http only, 2 https
    /// only, 3 both); OPTION makes the Digest hook redirect http requests to https.
    /// </summary>
    public enum HTTPS_MODE
    {
        OFF = 1,
        ONLY = 2,
        BOTH = 3,
        OPTION = 4,
    }
}
