/*
 * Declares the shared integer codes for request sub-types, unit kinds and statuses, user rights
 * and permissions, UI commands, transcoder settings, video-wall modes and map-tile commands. The
 * enums hold no logic; the numbers are what other code compares, so changing a member's value
 * changes it for every user of that member. Some enums are bit sets, meant to be combined with |
 * and tested with &. Others are plain lists whose members only make sense compared with ==.
 * Several end in an appended block where some names are declared as another member and so share
 * its number.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Sub-request codes on the default int type, in numeric blocks: 0x0001–0x0045, 0x2000–0x201A,
    /// 0x2710 (10000) upward, 0x2AF8 (11000) upward and 0x2EE0 (12000) upward, then decimal
    /// 12005–12223. The blocks do not overlap, so each value names one member, except where a
    /// member is declared as another member's name. For example, SUB_DOMAIN and GET_SERVER_INFO
    /// both equal SERVER_INFO, 12093. A switch on this type cannot list two such aliases as
    /// separate case labels, because they are the same constant.
    /// </summary>
    public enum SUB_REQ_TYPE
    {
        /// <summary>
        /// NONE is 0, the value an unassigned field of this type holds; SUB_NONE further down is
        /// declared equal to it.
        /// </summary>
        NONE = 0x0000,

        /// <summary>
        /// ALL_OBJECT through RECORD_SCHEDULE rise by one from 0x0001 to 0x0017, and the groups
        /// below continue that sequence without gaps up to REPLACE_ALL_SCHEDULE at 0x0045.
        /// </summary>
        ALL_OBJECT = 0x0001,
        SYSTEM = 0x0002,
        SSM_DOMAIN = 0x0003,
        SITE = 0x0004,
        USER_GROUP = 0x0005,
        USER = 0x0006,
        MEDIA_GATEWAY = 0x0007,
        MEDIA_SERVER = 0x0008,
        VAM = 0x0009,
        VMD = 0x000a,
        DEVICE_GROUP = 0x000b,
        DEVICE = 0x000c,
        CAMERA = 0x000d,
        VIDEO = 0x000e,
        ALARMIN = 0x000f,
        ALARMOUT = 0x0010,
        LAYOUT = 0x0011,
        MAP = 0x0012,
        EMAIL = 0x0013,
        SEQUENCE = 0x0014,
        EVENT_SCHEDULE = 0x0015,
        BACKUP_SCHEDULE = 0x0016,
        RECORD_SCHEDULE = 0x0017,

        REGISTER_MEDIAGATEWAY = 0x0018,
        REGISTER_DEVICE = 0x0019,
        REGISTER_CAMERA = 0x001a,
        REGISTER_VAM = 0x001b,
        REGISTER_ACM = 0x001c,
        REGISTERED_DEVICE = 0x001d,

        GET_SEARCH_AUTHORITY = 0x001e,
        RELEASE_SEARCH_AUTHORITY = 0x001f,

        VIDEO_INFO = 0x0020,

        EVENT_ACTION = 0x0021,

        GET_PTZ_AUTHORITY = 0x0022,
        RELEASE_PTZ_AUTHORITY = 0x0023,

        REGISTER_OFS = 0x0024,
        OFS = 0x0025,

        CONFIRM_MENU_ITEM = 0x0026,
        CAMERA_MENU_ITEM = 0x0027,

        BIT_DEVICE = 0x0028,

        ONC_PORT = 0x0029,

        INTERNEL_MEDIA_REOPEN = 0x002A,
        INTERNEL_MEDIA_REQUEST = 0x002B,

        SM_DISCONNECT = 0x002C,

        INSTANTVIEWER_SETNORMAL = 0x002D,
        PRESET_GROUP = 0x002E,

        ALL_OBJECT_REPOSITORY = 0x002F,
        SCHEDULE = 0x0030,

        LAYOUT_ASSIGN = 0x0031,

        ZERO_CONFIG_SM = 0x0032,

        GET_BACKUP_STATUS = 0x0033,
        STOP_BACKUP_STATUS = 0x0034,

        STOP_MEDIASERVER = 0x0035,
        BACKUP_OPTION     = 0x0036,

        GET_EVENT_ACTION = 0x0037,
        NIW_CHANNEL_INFO = 0x0038,

        DEFOG = 0x0039,

        EMG_BROADCAST_FILE = 0x003A,

        GIS_SERVER = 0x003B,

        EPOS = 0x003C,
        INTERNAL_META_REOPEN = 0x003D,
        INTERNAL_META_REQUEST = 0x003E,

        CHANGE_DEVICE = 0x003F,
        MOVE_DEVICE = 0x0040,
        CHANGE_CAMERA = 0x0041,

        ALL_VIDEO_INFO = 0x0042,

        OPTIONAL_CHANNEL = 0x0043,

        FAILOVER_DATA = 0x0044,

        REPLACE_ALL_SCHEDULE = 0x0045,

        /// <summary>
        /// A separate block starts at 0x2000 (8192) and runs without gaps to ANPR_LICENSE at
        /// 0x201A; 0x201B is the next value in this block not taken by any member.
        /// </summary>
        GET_VMG_AUTHORITY = 0x2000,
        RELEASE_VMG_AUTHORITY = 0x2001,
        GET_VMG_LAYOUT = 0x2002,
        REGISTER_TRANSACTION_SERVER = 0x2003,
        TRANSACTION_SERVER = 0x2004,
        REGISTER_VA_SERVER = 0x2005,
        VA_SERVER = 0x2006,
        LDAP_SERVER = 0x2007,

		SITE_ASSIGN_TABLE = 0x2008,
        USERGROUP_ASSIGN_TABLE = 0x2009,
        COMPONENT_ORDERING = 0x200A,
        ALL_ENTITIES_REPOSITORY = 0x200B,

        FORCED_CONNECT = 0x200C,
        ONETIME_SCHEDULE_BACKUP = 0x200D,

        TILE_PATTERN_DATA = 0x200E,

        CHANGE_PROFILE = 0x200F,

        ONLINE_ACTIVATION = 0x2010,
        OFFLINE_ACTIVATION = 0x2011,
        GENERATE_C2V_FILE = 0x2012,

        FAVORITE = 0x2013,

        TIME_ZONE_INFO = 0x2014,

        LOG_IN_CONTINUE = 0x2015,

        CHANGE_CAMERA_PROTOCOL = 0x2016,
        CHANGE_DEVICE_PROTOCOL = 0x2017,

        VEHICLE = 0x2018,
        VEHICLE_IMPORT = 0x2019,

        ANPR_LICENSE = 0x201A,

        //VM defines
        SVM_DECODER = 0x2710,
        /// <summary>
        /// SVM_DECODER opens this block at 0x2710 (10000), and every member from here rises by one
        /// to RESUME_MONITOR_ITEM at 0x2767 (10087). A member's offset inside the block is its
        /// value minus 10000, so PRE_REGISTER_SVM_DECODER, 0x2711, is offset 1.
        /// </summary>
        PRE_REGISTER_SVM_DECODER = 0x2711,
        REGISTER_SVM_DECODER = 0x2712,
        GET_WALL_LAYOUT = 0x2713,
        GET_WALL_LAYOUT_LIST = 0x2714,
        SET_WALL_LAYOUT = 0x2715,
        GET_MONITOR_LAYOUT = 0x2716,
        AUTO_SEARCH = 0x2717,
        WALL_INFO = 0x2718,
        GET_SVM_DECODER_MONITOR = 0x2719,
        GET_SVM_DECODER_LIST = 0x271A,
        GET_SVM_DECODER_PRE_LIST = 0x271B,

        REGISTER_WALL = 0x271C,
        REGISTER_WALL_MONITOR = 0x271D,

        GET_WALL_INFO = 0x271E,
        GET_WALL_LIST = 0x271F,
        SET_WALL_INFO = 0x2720,
        GET_WALL_MONITOR_LIST = 0x2721,

        GET_WALL_LAYOUT_SEQ = 0x2722,
        GET_WALL_LAYOUT_SEQ_LIST = 0x2723,
        SET_WALL_LAYOUT_SEQ = 0x2724,

        SEARCH_WALL_LAYOUT = 0x2725,
        SEARCH_WALL_DEVICE = 0x2726,
        GET_GIS_OBJECT = 0x2727,
        GET_GIS_OBJECT_LIST = 0x2728,
        SET_GIS_OBJECT = 0x2729,
        SET_GIS_LAYER = 0x272A,
        GET_MONITOR_SPOT = 0x272B,
        GET_MONITOR_SPOT_LIST = 0x272C,
        SET_MONITOR_SPOT = 0x272D,
        GET_UNIT_LIST = 0x272E,
        GET_WALL_SPOT = 0x272F,
        GET_WALL_SPOT_LIST = 0x2730,
        SET_WALL_SPOT = 0x2731,
        GET_TILE_SPOT = 0x2732,
        SET_TILE_SPOT = 0x2733,
        GET_MONITOR_SEQ = 0x2734,
        GET_MONITOR_SEQ_LIST = 0x2735,
        SET_MONITOR_SEQ = 0x2736,
        SVMS_PROXY = 0x2737,
        MONITOR_LAYOUT_LIST = 0x2738,

        VMG = 0x2739,
        VMG_LIST = 0x273A,
        DEVICE_LIST = 0x273B,

        NETPC = 0x273C,
        NETPC_LIST = 0x273D,

        APP = 0x273E,
        APP_LIST = 0x273F,

        SET_WALL_SEQUENCE = 0x2740,

        IMPORT_MONITOR  = 0x2741,
        IMPORT_WL = 0x2742,
        IMPORT_WALL= 0x2743,

        MONITOR_LAYOUT_SIMPLE = 0x2744, //using only ViewWindowInMonitorLayout
        MONITOR_LAYOUT_COMPLEX = 0x2745, //using all window info in MonitorLayout

        SHOW_MONITOR_LAYOUT = 0x2746,
        SHOW_CUSTOM_MONITOR_LAYOUT = 0x2747,
        SHOW_CHANGE_PATTERN = 0x2748,
        SHOW_WALL_LAYOUT = 0x2749,
        SHOW_WALL_LAYOUT_EX = 0x274A,
        SHOW_WALL_LAYOUT_EX2 = 0x274B,

        DIRECT_WALL_DISPLAY = 0x274C,

        SVM_ALL_OBJECT = 0x274D,
        GET_SESSION = 0x274E,
        SERVICE_LIST = 0x274F,
        VMG_ASSIGN = 0x2750,

        REGISTER_IPWALL = 0x2751,
        REGISTER_IPWALL_DECODER = 0x2752,
        REGISTER_IPWALL_NETPC = 0x2753,

        SHOW_IPWALL_VMD = 0x2754,
        SHOW_IPWALL_NETPC = 0x2755,
        SHOW_IPWALL_APP = 0x2756,
        SHOW_IPWALLLAYOUT_EX2 = 0x2757,
        IMPORT_IPWALLLAYOUT = 0x2758,
        WINDOW_CLEAR = 0x2759,

        IP_VIDEOWALL = 0x275A,

        USER_GROUP_MAPPING = 0x275B,

        SHORT_CUT = 0x275C,

        SVM_PLAYBACK_DISPLAY = 0x275D,
        SVM_PLAYBACK_CONTROL = 0x275E,

        SVM_BOOKMARK_SET = 0x275F,
        SVM_BOOKMARK_GET = 0x2760,

        TIANDY_DECODER = 0x2761,

        WALL_ASSIGN = 0x2762,

        GET_CAMERA_EXPIRATION = 0x2763,
        UPDATE_CAMERA_EXPIRATION = 0x2764,

        SHOW_CUSTOM_MONITOR_LAYOUT_WITH_AUDIO = 0x2765,

        MEDIA_OPEN_WITH_AUDIO = 0x2766,

        RESUME_MONITOR_ITEM = 0x2767,

        // MediaServer Defines
        MS_DISK_INFO = 0x2AF8,
        /// <summary>
        /// MS_DISK_INFO starts this block at 0x2AF8 (11000). It runs without gaps to TC_AUTHORITY
        /// at 0x2B1A (11034), including the federation, monitor and environment members that carry
        /// no MS_ prefix.
        /// </summary>
        MS_RECORDING_INFO = 0x2AF9,
        MS_INFO_REPOSITORY = 0x2AFA,
        MS_SYSTEM_INIT = 0x2AFB,
        MS_SYSTEM_IMPORT = 0x2AFC,
        MS_SYSTEM_EXPORT = 0x2AFD,
        MS_CAMERA_INFO = 0x2AFE,
        MS_CAMERA_DISK_INFO = 0x2AFF,
        MS_CAMERA_RECORD_INFO = 0x2B00,
        MS_CAMERA_EVENT_RECORD_INFO = 0x2B01,
        MS_SYSTEM_SETTING = 0x2B02,
        MS_CAMERA_UPDATE = 0x2B03,
        MS_CAMERA_INFO_WITH_EXP_RETENTION = 0x2B04,
        MS_CAMERA_SCHEDULE_INFO = 0x2B05,
        MS_GET_VENDOR = 0x2B06,
        MS_GET_REC_PROFILE = 0x2B07,
        MS_ALL_OBJECT = 0x2B08,
        MS_INFO_REPOSITORY_BY_KEY = 0x2B09,
        MS_CAMERA_RECORD_SETTING = 0x2B0A,
        MS_DISK_RECORD = 0x2B0B,
        MS_SSL_UPDATE = 0x2B0C,
        MS_ARCHIVING_SCHEDULE = 0x2B0D,

        MS_RECORDING_CERT = 0x2B0E,
        MS_NAS = 0x2B0F,

        FEDERATION_SITE = 0x2B10,
        ALL_FEDERATION_SITES_REPOSITORY = 0x2B11,

        MANNUAL_SYNC_OBJECT = 0x2B12,

        FEDERATION_REQUEST = 0x2B13,
        FEDERATION_EVENT = 0x2B14,

        CHANGE_MONITOR = 0x2B15,
        SEND_MONITOR = 0x2B16,
        SEND_RESPONSE = 0x2B17,

        SET_LAST_ENVIRONMENT = 0x2B18,
        SEND_LAST_ENVIRONMENT= 0x2B19,

        TC_AUTHORITY = 0x2B1A,

        /// <summary>
        /// MS_CAMERA_IMPORT jumps to 0x2EE0 (12000); this short block ends at FACE_LIBRARY, 0x2EE4
        /// = 12004, and the appended decimal members start at 12005 right after it.
        /// </summary>
        MS_CAMERA_IMPORT = 0x2EE0,
        MS_CAMERA_EXPORT = 0x2EE1,

        UPDATE_LICENSE = 0x2EE2,

        SEARCH_BESTSHOT = 0x2EE3,
        FACE_LIBRARY = 0x2EE4,  
        // Names other parts use (appended; "= NAME" marks another name of that member).
        ADD_NAMEDB_OBJECT = 12005,
        /// <summary>
        /// From ADD_NAMEDB_OBJECT at 12005 the appended members count up by one in declaration
        /// order. A value is skipped wherever a member is declared as another name instead of a
        /// number: 12039 at GET_SERVER_INFO, 12088–12091 at the three RQ_SUB_CONTROL aliases and
        /// SEARCH_ALL, and 12108 at SUB_DOMAIN. SUB_NONE skips nothing, since the numbering on each
        /// side of it is 12113 and 12114.
        /// </summary>
        ALL_NODE = 12006,
        AREA_SEARCH = 12007,
        BACKUP = 12008,
        BASIC_INFO = 12009,
        CAMERA_REGIST = 12010,
        CHANGE = 12011,
        CONFIG_IMPORT_CTRL = 12012,
        CONNECTED = 12013,
        CONNECT_INFO = 12014,
        DELETE = 12015,
        DELETE_CHANNEL_ALL = 12016,
        DEST_INFO = 12017,
        DEVICE_CONNECT = 12018,
        DEVICE_CONTROL_DATA = 12019,
        DEVICE_RECONNECT = 12020,
        DEVICE_REGIST = 12021,
        DEVICE_REGISTRATION = 12022,
        DEVICE_REGIST_INFORM = 12023,
        DEVICE_RETRY = 12024,
        DEVICE_UPDATE = 12025,
        DIRECT_REQ_PARAM = 12026,
        FIND_TRACK_AUTH = 12027,
        FIND_TRACK_INFO = 12028,
        GATEWAY_INFO = 12029,
        GET = 12030,
        GET_C = 12031,
        GET_CHANNEL_COMPONENT = 12032,
        GET_CHANNEL_INFO = 12033,
        GET_CHANNEL_NAME = 12034,
        GET_GC = 12035,
        GET_RC = 12036,
        GET_SC = 12037,
        GET_SCC = 12038,
        /// <summary>
        /// SERVER_INFO is declared further down. C# lets an enum member refer to a later one as
        /// long as the references form no cycle, so this member is 12093.
        /// </summary>
        GET_SERVER_INFO = SERVER_INFO, // the Domain pushed to the gateway front servers (014 ADD_OBJECT/SERVER_INFO)
        GET_SERVICE_CREDENTIAL = 12040,
        GET_SESSION_ID_COMMON = 12041,
        GET_TRANSCODE = 12042,
        GET_URC = 12043,
        GROUP_ADD_OBJECT = 12044,
        GW_FIND_SERVER = 12045,
        HEALTH_INFO = 12046,
        INPUT_CONNECT_INFORM = 12047,
        LICENSE_GET = 12048,
        LICENSE_RECORDER = 12049,
        LICENSE_TEMP = 12050,
        MEDIAGATEWAY_AVAILABLE_IP_LIST = 12051,
        MEDIAGATEWAY_INFO = 12052,
        MONITORING_INFO = 12053,
        NETWORK_INFO = 12054,
        NEW = 12055,
        NOTIFY_CHANGE_TYPE = 12056,
        NOTIFY_PROPERTY_CHANGED = 12057,
        OBJECT_INFO = 12058,
        REBOOT = 12059,
        RECORDER = 12060,
        RECOVERY = 12061,
        REC_MEDIA_CLOSE = 12062,
        REC_MEDIA_OPEN = 12063,
        REC_STATUS2 = 12064,
        REQUEST = 12065,
        REQUEST_UNIT_INFO = 12066,
        REQ_ALERT_CHG = 12067,
        REQ_ALERT_DEL = 12068,
        REQ_ALERT_NEW = 12069,
        REQ_AUTH_RELATION_SEARCH = 12070,
        REQ_CAMERA_OSD = 12071,
        REQ_CONNECT = 12072,
        REQ_DB_DELETE_UNIT = 12073,
        REQ_EVENT_ALERT_CHG = 12074,
        REQ_EVENT_ALERT_DEL = 12075,
        REQ_EVENT_ALERT_NEW = 12076,
        REQ_STATUS_AGENT_UPGRADE = 12077,
        REQ_SUB_CONTROL = 12078,
        REQ_SUB_DELIVERY = 12079,
        REQ_SUB_SEARCH_AUTHORITY = 12080,
        REQ_SUB_STOP_CHANNEL = 12081,
        REQ_SUB_WEBRTC = 12082,
        REQ_UNREGISTER_CAMERA = 12083,
        RESET = 12084,
        RES_FAIL = 12085,
        RES_REJECT = 12086,
        RQ_CALLBACK = 12087,
        /// <summary>
        /// These three take the values of CAMERA_REGIST (12010), DEVICE_CONNECT (12018) and
        /// DEVICE_REGIST (12021), so 12010 is both CAMERA_REGIST and RQ_SUB_CONTROL_CAMERA_DELETE.
        /// Which of two names Enum.ToString returns for a shared value is not fixed, so matching on
        /// the text of such a value is unreliable; comparing the values is not.
        /// </summary>
        RQ_SUB_CONTROL_CAMERA_DELETE = CAMERA_REGIST, // 014 SystemMan.Response: the sub-commands Req_DeleteObject routes
        RQ_SUB_CONTROL_DEV_DISCONNECT = DEVICE_CONNECT,
        RQ_SUB_CONTROL_NVR_DISCONNECT = DEVICE_REGIST,
        /// <summary>
        /// SEARCH_ALL refers forward to SUPPORT_CHANNEL_LIST and so is 12209 rather than a number
        /// of its own; renumbering SUPPORT_CHANNEL_LIST moves SEARCH_ALL with it.
        /// </summary>
        SEARCH_ALL = SUPPORT_CHANNEL_LIST, // 008 status: the unit list (014 Req_GetObject)
        SEARCH_STATUS_BYUUID = 12092,
        SERVER_INFO = 12093,
        SET_BOOKMARK = 12094,
        SET_DEVICE_INFO = 12095,
        SITE_SEARCH = 12096,
        SUB_ADD_CHANNEL = 12097,
        SUB_ALARM_DETAIL = 12098,
        SUB_AWB_SERVER = 12099,
        SUB_CAM_DELETE_ALL_FAILOVER_REQ = 12100,
        SUB_CAM_FAILOVER_DISCONNECT_REQ = 12101,
        SUB_CHANNEL = 12102,
        SUB_CHANNEL_GROUP = 12103,
        SUB_COMPONENT = 12104,
        SUB_COMPONENT_GROUP = 12105,
        SUB_DEVICE_CONNECT = 12106,
        SUB_DEVICE_CONNECT_BY_TREE = 12107,
        /// <summary>
        /// SUB_DOMAIN, GET_SERVER_INFO and SERVER_INFO are the single value 12093, so none of them
        /// can be told apart once stored.
        /// </summary>
        SUB_DOMAIN = SERVER_INFO, // the Domain pushed to the gateway front servers (014 ADD_OBJECT/SERVER_INFO)
        SUB_INSTALL_PLAY = 12109,
        SUB_MY_ALARM_CHAT = 12110,
        SUB_MY_ALARM_CHAT_CLOSE = 12111,
        SUB_MY_NOTIFICATION_CHAT = 12112,
        SUB_MY_NOTIFICATION_CHAT_CLOSE = 12113,
        /// <summary>
        /// SUB_NONE is 0, the same as NONE, so default(SUB_REQ_TYPE) matches both names.
        /// </summary>
        SUB_NONE = NONE,
        SUB_NOTIFICATION_DETAIL = 12114,
        SUB_NOTIFICATION_DETAIL_EX = 12115,
        SUB_RENSATO_AUTH_LIST_INFO = 12116,
        SUB_RENSATO_CAMERA_INFO = 12117,
        SUB_RENSATO_CLEAR_CHANNEL_SUPPORT_PROTOCOL_INFO = 12118,
        SUB_RENSATO_CLIENT_CONFIG_INFO = 12119,
        SUB_RENSATO_CLOSE_ALL_DISPLAY = 12120,
        SUB_RENSATO_CLOSE_PB = 12121,
        SUB_RENSATO_CLOSE_PB_EX = 12122,
        SUB_RENSATO_CLOSE_PB_TO_VIDEOWALL = 12123,
        SUB_RENSATO_CLOSE_PLAYBACK = 12124,
        SUB_RENSATO_EVENTACTION_TABLE_BACKUP_INFO = 12125,
        SUB_RENSATO_EVENTACTION_TABLE_INFO = 12126,
        SUB_RENSATO_FAILOVER_INFO = 12127,
        SUB_RENSATO_GET_AUTO_SCAN_COUNT = 12128,
        SUB_RENSATO_GET_CHANNEL_PROTOCOL_INFO = 12129,
        SUB_RENSATO_GET_CHANNEL_SUPPORT_PROTOCOL_INFO = 12130,
        SUB_RENSATO_GET_DECODER_LIST = 12131,
        SUB_RENSATO_GET_DISK_RECRDATE_INFO = 12132,
        SUB_RENSATO_GET_DISK_RECRDATE_INFOEX = 12133,
        SUB_RENSATO_GET_DISK_REC_NORMAL_ALARM_TIME_INFO = 12134,
        SUB_RENSATO_GET_ENCODER_LIST = 12135,
        SUB_RENSATO_GET_EVENT_SUMMARY_BLUE_LIST_INFO = 12136,
        SUB_RENSATO_GET_EVENT_SUMMARY_INFO = 12137,
        SUB_RENSATO_GET_EVENT_SUMMARY_LIST_INFO = 12138,
        SUB_RENSATO_GET_LAST_CHANNEL_LIST = 12139,
        SUB_RENSATO_GET_LOG = 12140,
        SUB_RENSATO_GET_NETWORK_INFO = 12141,
        SUB_RENSATO_GET_PRESET_INFO = 12142,
        SUB_RENSATO_GET_REC_STATUS = 12143,
        SUB_RENSATO_GET_TEMPORARY_SEARCH = 12144,
        SUB_RENSATO_GIS_SERVER_INFO = 12145,
        SUB_RENSATO_LAYOUT_INFO = 12146,
        SUB_RENSATO_LDAP_SERVER_INFO = 12147,
        SUB_RENSATO_MONITOR_CLEAR = 12148,
        SUB_RENSATO_MONITOR_RESET = 12149,
        SUB_RENSATO_OPEN_PLAYBACK = 12150,
        SUB_RENSATO_PRESET_CALL = 12151,
        SUB_RENSATO_PRESET_CLEAR = 12152,
        SUB_RENSATO_PRESET_MOVE = 12153,
        SUB_RENSATO_PRESET_RENAME = 12154,
        SUB_RENSATO_PRESET_SEQUENCE = 12155,
        SUB_RENSATO_PRESET_SEQUENCE_DELETE = 12156,
        SUB_RENSATO_PRESET_SEQUENCE_INFO = 12157,
        SUB_RENSATO_PRESET_SEQUENCE_SAVE = 12158,
        SUB_RENSATO_PRESET_SEQUENCE_SCHEDULE = 12159,
        SUB_RENSATO_PRESET_SEQUENCE_START = 12160,
        SUB_RENSATO_PRESET_SEQUENCE_STOP = 12161,
        SUB_RENSATO_PRESET_SET = 12162,
        SUB_RENSATO_PUSH_CLIENT_MSG = 12163,
        SUB_RENSATO_RECORDER_INFO = 12164,
        SUB_RENSATO_RECORDER_STATUS_INFO = 12165,
        SUB_RENSATO_RELAY_INFO = 12166,
        SUB_RENSATO_SCHEDULE_BACKUP_INFO = 12167,
        SUB_RENSATO_SCHEDULE_BACKUP_INFO2 = 12168,
        SUB_RENSATO_SCHEDULE_INFO = 12169,
        SUB_RENSATO_SET_CHANNEL_SUPPORT_PROTOCOL_INFO = 12170,
        SUB_RENSATO_SET_DISK_REC_NORMAL_ALARM_TIME_INFO = 12171,
        SUB_RENSATO_SWITCH_CAMERA = 12172,
        SUB_RENSATO_SYSTEM_BACKUP = 12173,
        SUB_RENSATO_SYSTEM_BACKUP_INFO = 12174,
        SUB_RENSATO_SYS_INFO = 12175,
        SUB_RENSATO_SYS_MONITOR_INFO = 12176,
        SUB_RENSATO_SYS_RESOURCE = 12177,
        SUB_RENSATO_TILEPATTERN_INFO = 12178,
        SUB_RENSATO_USERGROUP_INFO = 12179,
        SUB_RENSATO_USER_INFO = 12180,
        SUB_REQ_CAMERA_CONNECT = 12181,
        SUB_REQ_CAMERA_CONNECTION_CHECK = 12182,
        SUB_REQ_CHANNEL_LIST_DETAILED_INFO_GET = 12183,
        SUB_REQ_DDN_GETSTATUS = 12184,
        SUB_REQ_DDN_INFO_ALL_GET = 12185,
        SUB_REQ_DDN_REGISTER = 12186,
        SUB_REQ_DEVICE_ADD = 12187,
        SUB_REQ_DEVICE_CONFIG_SET = 12188,
        SUB_REQ_DEVICE_CONNECT = 12189,
        SUB_REQ_DEVICE_CONNECTION_CHECK = 12190,
        SUB_REQ_DEVICE_DELETE = 12191,
        SUB_REQ_DEVICE_UPDATE = 12192,
        SUB_REQ_DEWARP_ON = 12193,
        SUB_REQ_MEDIA_GATEWAY_UPDATE = 12194,
        SUB_REQ_RECORDER_VIDEO_INFO = 12195,
        SUB_REQ_RTSP_CONTROL_START = 12196,
        SUB_REQ_RTSP_CONTROL_STOP = 12197,
        SUB_REQ_TYPE_CONTROL_PTZ_AUTHORITY_GET = 12198,
        SUB_REQ_TYPE_CONTROL_PTZ_AUTHORITY_RELEASE = 12199,
        SUB_REQ_TYPE_MAPTILE = 12200,
        SUB_REQ_TYPE_SPOT_MONITOR = 12201,
        SUB_REQ_WATCHDOG_CAMERA_CONNECT = 12202,
        SUB_REQ_WATCHDOG_DEVICE_CONNECT = 12203,
        SUB_SERVER = 12204,
        SUB_START_BACKUP = 12205,
        SUB_SYS_HA_RECORDER_DISCONNECT = 12206,
        SUB_UPDATE_CHANNEL = 12207,
        SUPPORT_CHANNEL_INFO_WITH_CURR_ADDR = 12208,
        SUPPORT_CHANNEL_LIST = 12209,
        SUPPORT_CHANNEL_LIST2 = 12210,
        SUPPORT_CHANNEL_LIST3 = 12211,
        SubDeviceControlAcquisitionNotifyInfo = 12212,
        SubDeviceSearchAuth = 12213,
        SubDeviceSearchAuthDelete = 12214,
        SubPtzCtrlInfo_No = 12215,
        Sub_Disconn = 12216,
        Sub_Get_What1 = 12217,
        TREE_SEARCH_AUTHORITY = 12218,
        TYPE_IMPORT = 12219,
        TYPE_USE = 12220,
        UNIT_INFO = 12221,
        UPDATE = 12222,
        /// <summary>
        /// UPGRADE, at 12223, is the highest value in this enum.
        /// </summary>
        UPGRADE = 12223,
    }

    /// <summary>
    /// Plain device kinds: NONE 0, DECODER 1, EXTERNAL_DEVICE 2.
    /// </summary>
    public enum SVM_DEVICE_TYPE
    {
        NONE = 0,
        DECODER = 1,
        EXTERNAL_DEVICE = 2
    }

    /// <summary>
    /// Each member after NONE is a distinct bit from 0x01 to 0x20, so several parts fit in one
    /// value. For example, RECORDING | BACKUP is 0x0002 | 0x0008 = 0x000A, and (value &amp; BACKUP)
    /// != 0 tests one part. The type has no [Flags] attribute, so ToString on such a combination
    /// prints the number 10 instead of member names.
    /// </summary>
    public enum SYSTEM_INIT_TYPE
    {
        NONE = 0x0000,
        HARDWARE = 0x0001,
        RECORDING = 0x0002,
        EVENT = 0x0004,
        BACKUP = 0x0008,
        NETWORK = 0x0010,
        SYSTEM = 0x0020,
    }

    /// <summary>
    /// Backed by short. None is 0 and the rest take 1 to 8 by position, so Event is 1 and AuditLog
    /// is 8. Inserting a member in the middle renumbers every member after it.
    /// </summary>
    public enum SearchMenu : short { None = 0, Event, Person, Face, Vehicle, LicensePlate, ACS_ID, FaceRecognition, AuditLog }

    /// <summary>
    /// No explicit values: each member's value is its position, SMART_SEARCH 0 to EVENT_SEARCH 8.
    /// The default value of this type is therefore SMART_SEARCH, as there is no "none" member.
    /// </summary>
    public enum SearchMode { SMART_SEARCH, MOTION_SEARCH, HEAT_MAP, VIDEO_SUMMARY, MASKING_BACKUP, POS_SEARCH, AI_SEARCH, ANPR_SEARCH, EVENT_SEARCH }

    /// <summary>
    /// LEFT, BOTTOM and RIGHT are bits 0, 4 and 8 (0x01, 0x10, 0x100), so they combine without
    /// clashing. For example, LEFT | RIGHT is 0x101 = 257, and NONE (0) means no panel bit is set.
    /// </summary>
    public enum ShowHidePanelButtonState
    {
        NONE=0,
        LEFT = 0x01,
        BOTTOM = 0x10,
        RIGHT = 0x100,
    }

    /// <summary>
    /// After NONE = 0, HHMMSS takes 1 and HHMM takes 2 by position.
    /// </summary>
    public enum TIME_FORMAT_TYPE
    {
        NONE = 0,
        HHMMSS,
        HHMM,
    }

    /// <summary>
    /// A numbering of its own, 0 to 3, unrelated to the bit values of XNSE_MEDIA_CODEC: G711 is 1
    /// here but XNSE_CODEC_G711 is 0x00010000, so converting between the two types needs a mapping,
    /// not a cast.
    /// </summary>
    public enum TRANSCODER_AUDIO_CODEC
    {
        NONE = 0,
        G711 = 1,
        G723 = 2,
        G726 = 3,
    }
    /// <summary>
    /// Profile levels 0 to 5 in the listed order; BASELINE, 0, is the default value.
    /// </summary>
    public enum TRANSCODER_PROFILE
    {
        BASELINE = 0,
        MAIN = 1,
        HIGH = 2,
        HIGH10 = 3,
        HIGH422 = 4,
        HIGH444 = 5
    }

    /// <summary>
    /// HIGH, MID and LOW are 1, 2 and 3, while the appended TRANSCODER_PROFILE_HIGH, _LOW and _MID
    /// are the separate values 4, 5 and 6. So TRANSCODER_PROFILE_HIGH is not equal to HIGH, and the
    /// appended order is HIGH, LOW, MID rather than HIGH, MID, LOW. Only TRANSCODER_PROFILE_NONE is
    /// declared as another name, for NONE (0).
    /// </summary>
    public enum TRANSCODER_PROFILE_TYPE
    {
        NONE = 0,
        HIGH = 1,
        MID = 2,
        LOW = 3,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        TRANSCODER_PROFILE_HIGH = 4,
        TRANSCODER_PROFILE_LOW = 5,
        TRANSCODER_PROFILE_MID = 6,
        TRANSCODER_PROFILE_NONE = NONE,
    }
    /// <summary>
    /// Backed by ushort, so every value fits a 16-bit field; NO_ERR (0) is also the default value.
    /// </summary>
    public enum TRANSCODER_RES_CODE : ushort
    {
        NO_ERR = 0x0000,
        RES_EXCEED_USAGE = 0x0001,
    }

    /// <summary>
    /// Transformation modes 0 to 5 in the listed order, each a single choice rather than a bit.
    /// </summary>
    public enum TRANSCODER_TRANSFORMATION_MODE
    {
        RESIZE_HQ = 0,
        RESIZE_LQ = 1,
        PIP = 2,
        ENRIQ = 3,
        PYRAMIDAL_DECOMPOSITION_2 = 4,
        PYRAMIDAL_DECOMPOSITION_3 = 5
    }

    /// <summary>
    /// Door states are 0x1F40–0x1F43 (8000–8003) and doorbell states are 0x3A98–0x3A9C
    /// (15000–15004). The ranges do not overlap, so the range a value falls in shows which group it
    /// belongs to.
    /// </summary>
    public enum TS_STATUS_TYPE
    {
        // 001x For Door
        LOCK_CLOSE = 0x1F40,
        LOCK_OPEN = 0x1F41,
        UNLOCK_CLOSE = 0x1F42,
        UNLOCK_OPEN = 0x1F43,

        //002x For Doorbell
        IDLE = 0x3A98,
        CALL_REQUEST = 0x3A99,
        CONNECT = 0x3A9A,
        DISCONNECT = 0x3A9B,
        OFF = 0x3A9C
    }

    /// <summary>
    /// Values by position, NONE 0 to AISearchCase 9. The order differs from TreeDisplayOption
    /// below; for example, Sensor is 2 here but 3 there, so casting between the two types by number
    /// lands on a different member.
    /// </summary>
    public enum TabType
    {
        NONE,
        Camera,
        Sensor,
        Layout,
        Ptz,
        Relay,
        Bookmark,        
        Retail,
        GIS,
        AISearchCase
    }

    /// <summary>
    /// None is 0 and the rest count up to AISearchCase = 12. This type also has Device, Site and
    /// Layer, which TabType lacks.
    /// </summary>
    public enum TreeDisplayOption
    {
        None = 0,
        Camera,
        Relay,
        Sensor,
        Retail,
        Layout,
        PTZ,
        Device,
        Site,
        GIS,
        Bookmark,
        Layer,
        AISearchCase
    }

    /// <summary>
    /// Every member before the appended block has an explicit value, 0 to 87 in order with no gaps.
    /// The appended names continue from 88 to 110, apart from MEDIA_OPEN, MEDIA_CLOSE and
    /// MEDIA_CONTROL, which reuse 1, 2 and 3.
    /// </summary>
    public enum UICommandType
    {
        NONE = 0,
        MediaOpen = 1,
        MediaClose = 2,
        MediaControl = 3,
        FullScreen = 4,
        ScreenCapture = 5,
        ScreenRecord = 6,
        ScreenPrint = 7,
        ScreenPattern = 8,
        DeviceInfo = 9,
        TileStatusChange = 10,
        MediaPlayTime = 11,
        PlayTimeForCamera = 12,
        SetLayout = 13,
        GetLayout = 14,
        Sequence = 15,
        VolumeChange = 16,
        Listen = 17,
        Mike = 18,
        SetBright = 19,
        GetBright = 20,
        SetContrast = 21,
        GetContrast = 22,
        ZoomValueChange = 23,
        PanTiltValueChange = 24,
        DigitalZoomIn = 25,
        DigitalZoomOut = 26,
        DigitalZoomReset = 27,
        AlarmReset = 28,
        MediaAllClose = 29,
        OsdOnOff = 30,
        EventListOnOff = 31,
        PassCameraToSearchViewer = 32,
        ActiveTabChange = 33,
        ReStartTimeSynchronize = 34,
        GetAllTileStatuses = 35,
        RemoveCamerasFromSynchronizePlayback = 36,
        GetSynchronizeTimeAndSpeed = 37,
        ShowProgressbar = 38,
        ProgressHeartbeat = 39,
        HideProgressbar = 40,
        SynchronizePlayback = 41,
        SynchronizePlaybackSeek = 42,
        SynchronizePlaybackPlay = 43,
        SynchronizePlaybackStep = 44,
        SynchronizePlaybackFastSeek = 45,
        VirtualMatrix = 46,
        GetFramePlayCamerasWithOverlapTrackID = 47,
        SetCamerasWithOverlapTrackIDForFramePlay = 48,
        SetFramePlayTime = 49,
        PlayFramePlay = 50,
        GetSelectedTileStatus = 51,
        EndSynchronizedPlayback = 52,
        EndFramePlay = 53,

        GISFullScreen = 54,
        GISSelectMode = 55,
        GISDistance = 56,
        GISEventGoTo = 57,
        GISEventClear = 58,
        GISRefresh = 59,
        GISCapture = 60,
        GISPrint = 61,
        GISGoHome = 62,
        EventSpot = 63,

        PassCameraToLiveViewer = 64,

        ChangedStreamType = 65,

        EditBookmark = 66,
        GetBookmark = 67,

        HighlightBookmark = 68,

        AreaZoom = 69,

        ShowProperty = 70,

        SetDPTZIndex = 71,

        SelectBookmark = 72,

        Talk = 73,

        GetCurrentSequence = 74,
        NotifyObjectChange = 75,
        GetSqeunceStatus = 76,

        SelectTileWithTileID = 77,

        GetSyncPlaybackSessionID = 78,

        GetCurrentAudioBroadcasting = 79,
        SelectedCameraAudioBroadcasting = 80,
        SelectedCameraMicroPhone = 81,

        VideoInformationOnOff = 82,
        VideoInformationOnOffStatusChange = 83,
        ApplySearchCase = 84,
        DeleteSearchCase = 85,

        AnprScreenControl = 86,

        DeleteSmartMaskKeyFrame = 87,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        BroadCast = 88,
        CHANGE_LAYOUT = 89,
        FRAME_PLAY_EXIT = 90,
        FRAME_PLAY_GET_CAMERA_WITH_OVERLAPTRACKID = 91,
        FRAME_PLAY_SET_CAMERA_WITH_OVERLAPTRACKID = 92,
        FRAME_PLAY_SET_FRAMEPLAY_TIME = 93,
        FRAME_PLAY_SET_MODE = 94,
        GET_MEDIA_STATUS = 95,
        /// <summary>
        /// These three alias the first commands: MEDIA_CLOSE is 2, MEDIA_CONTROL 3 and MEDIA_OPEN
        /// 1. A switch can therefore handle either spelling, but not both as separate cases.
        /// </summary>
        MEDIA_CLOSE = MediaClose,
        MEDIA_CONTROL = MediaControl,
        MEDIA_OPEN = MediaOpen,
        REQUEST_SELECT_TILE = 96,
        SELECTED_TILE = 97,
        SEND_MEDIA_TIME = 98,
        STATUS_GET_SELECTED_TILE = 99,
        SYNCHRONIZEDPLAYBACK_END = 100,
        SYNCHRONIZEDPLAYBACK_EXIT = 101,
        SYNCHRONIZEDPLAYBACK_GET_PROPERTIES = 102,
        SYNCHRONIZEDPLAYBACK_GET_STATUSLIST = 103,
        SYNCHRONIZEDPLAYBACK_PLAY = 104,
        SYNCHRONIZEDPLAYBACK_RESTORE = 105,
        SYNCHRONIZEDPLAYBACK_SEEK = 106,
        SYNCHRONIZEDPLAYBACK_START = 107,
        SYNCHRONIZEDPLAYBACK_STEP = 108,
        UI_OPENMEDIA_CHANGE_MODE = 109,
        UI_TIMESYNCHRONIZED_PLAY = 110,
    }

    /// <summary>
    /// Control kinds 0 to 8 with explicit, consecutive values; the appended members continue the
    /// count from 5.
    /// </summary>
    public enum UIControlType
    {
        NONE = 0,
        Viewer = 1,
        SideBar = 2,
        XScreen = 3,
        MediaController = 4,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        SCREEN_WND = 5,
        Setup = 6,
        SslScreenControl = 7,
        UI_CONTROL_COMBINED_GROUP = 8,
    }

    /// <summary>
    /// Sub-commands 0 to 4; None (0) is the default value.
    /// </summary>
    public enum UISubCommandType
    {
        None = 0,
        MyLayoutSave = 1,
        MyLayoutSaveAs = 2,
        SetButtonStatus = 3,
        AudioBroadCast = 4,
    }

    /// <summary>
    /// Bit flags with no NONE member: TYPE_DECODER through TYPE_MONITOR_SPOT take the bits 0x001 to
    /// 0x100, and the GIS types take 0x400 and 0x800. Bit 0x200 belongs to no member, and a value
    /// with no bits set (0) has no name here.
    /// </summary>
    public enum UNIT_LIST_TYPE
    {
        TYPE_DECODER = 0x0001,
        TYPE_DECODER_MONITOR = 0x0002,
        TYPE_WALL = 0x0004,
        TYPE_WALL_LAYOUT = 0x0008,
        TYPE_WALL_LAYOUT_SEQ = 0x0010,
        TYPE_WALL_SPOT = 0x0020,
        TYPE_MONITOR_LAYOUT = 0x0040,
        TYPE_MONITOR_SEQ = 0x0080,
        TYPE_MONITOR_SPOT = 0x0100,
        TYPE_GIS_LAYER  = 0x0400,
        TYPE_GIS_OBJECT  = 0x0800,

        /// <summary>
        /// ALL is the OR of every member above: 0x1FF for the nine bits up to TYPE_MONITOR_SPOT,
        /// plus 0x400 and 0x800, gives 0xDFF, leaving bit 0x200 clear.
        /// </summary>
        ALL = 0xDFF,
    }

    /// <summary>
    /// CONNECT through UNIT_ONLINE are single bits, 1 to 0x200, that can be ORed together; for
    /// example, CONNECT | RECORD is 17. REGISTER is -1, which has every bit set in two's
    /// complement. A test such as (status &amp; RECORD) != 0 is therefore also true for REGISTER,
    /// and only an equality comparison separates REGISTER from a combination of flags.
    /// </summary>
    public enum UNIT_STATUS
    {
        REGISTER = -1,
        NONE = 0,
        /// <summary>
        /// DISCONNECT is 0, like NONE. Enum.HasFlag with a zero value returns true for every
        /// status, so detecting a disconnected unit needs an equality comparison.
        /// </summary>
        DISCONNECT = 0,     //Same Meaning
        CONNECT = 1,
        DISABLE = 2,
        CAMERA_OFF = 4,
        DEACTIVATED = 8,    //New From 2.5
        RECORD = 16,        //New From 2.5
        COVERT = 32,        //New From 2.5
        COVERT2 = 64,       //New From 2.5
        COVERT_PLAYBACK = 128,       //New From 2.5
		VIDEOLOSS = 256,    // added for external device : 2.5.1.14 and 3.0.5.13 2017-03-21

		// Names other parts use (appended; "= NAME" marks another name of that member).
		UNIT_ONLINE = 0x200,
    }

    /// <summary>
    /// Plain identifiers, not bits: CAMERA is 8 and VIDEO is 9, so values cannot be ORed together.
    /// They fall in separate ranges: 0x01–0x12 plus 0x20 and 0x30, 0x100–0x114, 0x200–0x20F,
    /// 0x1000–0x1001 and 0x2000–0x2005. The appended 8198–8201 are 0x2006–0x2009 and so extend the
    /// last range.
    /// </summary>
    public enum UNIT_TYPE
    {
        NONE = 0,
        MGMT_SERVER = 0x00000001,
        SITE = 0x00000002,
        USER_GROUP = 0x00000003,
        USER = 0x00000004,
        MEDIA_GATEWAY = 0x00000005,
        DEVICE_GROUP = 0x00000006,
        DEVICE = 0x00000007,
        CAMERA = 0x00000008,
        VIDEO = 0x00000009,
        ALARM_IN = 0x0000000a,
        ALARM_OUT = 0x0000000b,
        LAYOUT = 0x0000000c,
        EMAIL = 0x0000000d,
        EVENT_ACTION = 0x0000000e,
        AUX = 0x0000000f,
        SCHEDULE = 0x00000010,
        MEDIA_SERVER = 0x00000011,
        EPOS = 0x00000012,

        TALKACTION_FILE = 0x00000020,

        VA_SERVER = 0x00000030,
        VAM = 0x00000100,
        VIDEO_WALL = 0x00000101,
        VMD = 0x00000102,
        ACS = 0x00000103,
        DOOR = 0x00000104,
        OCC = 0x00000105,
        ONC = 0x00000106,
        ONC_PORT = 0x00000107,
        UPS = 0x00000108,
        SWITCH = 0x00000109,
        SIRENLIGHT = 0x0000010a,
        RFID = 0x0000010b,
        ACTION = 0x0000010C,
        FAVORITE = 0x0000010D,
        RECORD_SCHEDULE = 0x0000010E,
        GIS_SERVER = 0x0000010F,
        TRANSACTION_SERVER = 0x00000110,
        ACTIVE_ACTIVE_FAILOVER = 0x00000111,
        INTRUSION_DETECTION_SYSTEM = 0x00000112,
        LDAP_SERVER = 0x00000113,
        INTERCOM = 0x00000114,
        ANPR_EVENT = 0x00000115,

        /// <summary>
        /// SYSTEM and BACKUP_SCHEDULE sit at 0x1000 (4096) and 0x1001, between the 0x200 block and
        /// the 0x2000 block.
        /// </summary>
        SYSTEM = 0x00001000,
        BACKUP_SCHEDULE = 0x00001001,

        SVM_DECODER = 0x200,
        SVM_DECODER_MONITOR = 0x201,
        DEVICE_WALL = 0x202,
        WALL_LAYOUT = 0x203,
        WALL_LAYOUT_SEQ = 0x204,
        WALL_SPOT = 0x205,
        MONITOR_SEQ = 0x206,
        TILE_SPOT = 0x207,
        MONITOR_SPOT = 0x208,
        GIS_LAYER = 0x209,
        GIS_OBJECT= 0x20A,
        VMG = 0x20B,
        UNIT_LIST = 0x20C,
        SVMSERVER = 0x20D,
        SVM_ZERO_CONFIG = 0x20E,
		SERVICE_INFO = 0x20F,

        INTERESTING_EVENT = 0x2000, 
        FEDERATION_SITE = 0x2001,
        FEDERATION_REQUEST = 0x2002,
        FEDERATION_EVENT = 0x2003,
        ARCHIVING_SCHEDULE = 0x2004,
        ARCHIVING_TASK = 0x2005,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        EXTERNAL_COMPONENT_SERVER = 8198,
        RECORDER = 8199,
        RELAY = 8200,
        SENSOR = 8201,
    }

    /// <summary>
    /// A 32-bit unsigned rights mask. ADMIN is 0x7FFFFFFF, bits 0 to 30, so (ADMIN &amp; x) == x
    /// holds for every single-bit member except ADMIN_GROUP. ADMIN_GROUP is bit 31 (0x80000000) and
    /// so is not contained in ADMIN; a user holding both needs ADMIN | ADMIN_GROUP = 0xFFFFFFFF.
    /// </summary>
    public enum USER_CAP : uint
    {
        NONE = 0x00000000,
        ADMIN = 0x7fffffff,
        PTZ = 0x00000002,
        EVENT_CONFIRM = 0x00000004,
        PRINT = 0x00000008,
        LOCAL_REC = 0x00000010,
        DEVICE_REC = 0x00000020,
        ALARM_OUT_CONTROL = 0x00000040,
        COVERT_MONITORING = 0x00000080,
        MASK = 0x00000100,
        DEVICE_CONTROL = 0x00000200,
        LIVE = 0x00000400,
        PLAYBACK = 0x00000800,
        BACKUP = 0x00001000,
        GOOGLE_MAP = 0x00002000,
        AUDIO_LISTEN = 0x00004000,
        AUDIO_TALK = 0x00008000,
        /// <summary>
        /// ANPR_MONITORING (bit 0), ANPR_SEARCH (bit 28) and ANPR_MAINTENANCE (bit 30) take bits
        /// that no other member before the aliases uses. So no two capabilities up to ADMIN_GROUP
        /// share a bit, even though these three sit out of numeric order.
        /// </summary>
        ANPR_MONITORING = 0x00000001,
        ANPR_SEARCH = 0x10000000,
        ANPR_MAINTENANCE = 0x40000000,

        MONITORING_VIEWER = 0x00010000,
        SEARCH_VIEWER = 0x00020000,
        EVENT_VIEWER = 0x00040000,
        GOOGLE_MAP_VIEWER = 0x00080000,
        PLUGIN_VIEWER = 0x00100000,
        CONFIGURATION = 0x00200000,
        RETAIL_VIEWER = 0x00400000,
        DASH_BOARD = 0x00800000,
        SCHEDULE_BACKUP = 0x01000000,
        WEB = 0x02000000,
        MOBILE = 0x04000000,
        VIDEO_WALL = 0x08000000,
        ANPR_VIEWER = 0x20000000,
        ADMIN_GROUP = 0x80000000, // for WEB ADMIN
        // Names other parts use (appended; "= NAME" marks another name of that member).
        // Every bit is taken: each of these names shares the bit of the nearest existing member.
        AUDIO_IN = AUDIO_LISTEN,
        /// <summary>
        /// AUDIO_OUT, CONVERSATION, MUTI_CONVERSATION and P_AUDIO_TALK all equal AUDIO_TALK
        /// (0x8000). Setting any of them sets the others, so they cannot be granted or withdrawn
        /// separately.
        /// </summary>
        AUDIO_OUT = AUDIO_TALK,
        CAMP_CONTROL = DEVICE_CONTROL,
        CAP_OP_MON_COV_CAM = COVERT_MONITORING,
        CAP_SHOW_PTZ_CONTROL = PTZ,
        CONVERSATION = AUDIO_TALK,
        COVERT = COVERT_MONITORING,
        COVERT_VIEW = COVERT_MONITORING,
        /// <summary>
        /// DUAL_CHANNEL, LIVE_ACCESS, P_ALARM_LIVE_STREAM and P_LIVE_STREAM all equal LIVE (0x400),
        /// so a check for any one of them passes for a user who holds LIVE.
        /// </summary>
        DUAL_CHANNEL = LIVE,
        DeviceRecord = DEVICE_REC,
        EVIDENCE = BACKUP,
        /// <summary>
        /// FIX_RES_CONTROL, FIX_RES_START and DeviceRecord are all DEVICE_REC (0x20), so the same
        /// bit answers all three.
        /// </summary>
        FIX_RES_CONTROL = DEVICE_REC,
        FIX_RES_START = DEVICE_REC,
        LIVE_ACCESS = LIVE,
        MANUAL_CTRL = ALARM_OUT_CONTROL,
        MEET_MESSAGE = EVENT_CONFIRM,
        MUTI_CONVERSATION = AUDIO_TALK,
        NET_CONTROL = CONFIGURATION,
        PRIVATE_VIEW = MASK,
        PTZ_CONTROL = PTZ,
        P_ALARM_LIVE_STREAM = LIVE,
        P_AUDIO_TALK = AUDIO_TALK,
        P_LIVE_STREAM = LIVE,
        P_REPLAY_CTRL = PLAYBACK,
        Playback = PLAYBACK,
        Print = PRINT,
        REC_VOICE = LOCAL_REC,
        REMOTE_ALARM_OUTPUT = ALARM_OUT_CONTROL,
        Save = BACKUP,
        Search = SEARCH_VIEWER,
        USER_CAP_COVERT = COVERT_MONITORING,
    }

    /// <summary>
    /// Values by position are SSM 1, LDAP 2 and APPROVAL 3, and the appended General is set to 4,
    /// so the four kinds are consecutive.
    /// </summary>
    public enum USER_GROUP_TYPE
    {
        NONE = 0,
        SSM,
        LDAP,
        APPROVAL,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        General = 4,
    }

    /// <summary>
    /// A 64-bit permission mask in which each member is one distinct bit, all within the low 32
    /// bits (highest is 0x08000000). The declared order is not numeric: COMPONENT_CONFIG
    /// (0x08000000) comes before LAYOUT_CONFIG (0x02000000) and PTZ_CONFIG (0x04000000). For
    /// example, LIVE_VIEWER | PLAYBACK_VIEWER is 0x5.
    /// </summary>
    public enum USER_PERMISSION : ulong
    {
        NONE = 0,

        LIVE_VIEWER = 0x0000000000000001,
        EVENT_VIEWER = 0x0000000000000002,
        PLAYBACK_VIEWER = 0x0000000000000004,
        PLUGIN_VIEWER = 0x0000000000000008,
        CONFIGURATION = 0x0000000000000010,

        MOBILE_VIEWER = 0x0000000000000100,
        WEB_VIEWER = 0x0000000000000200,

        SEARCH_ADVANCED = 0x0000000000010000,
        TALK_BROADCAST = 0x0000000000020000,
        SCHEDULE_BACKUP = 0x0000000000040000,
        CAPTURE = 0x0000000000100000,
        PRINT = 0x0000000000200000,
        EXPORT = 0x0000000000400000,

        SYSTEM_CONFIG = 0x0000000001000000,
        COMPONENT_CONFIG = 0x0000000008000000,
        LAYOUT_CONFIG = 0x0000000002000000,

        PTZ_CONFIG = 0x0000000004000000
    }

    /// <summary>
    /// Discrete codes, not bits: VMM is 6, which contains the bit of CONFIG_MAN (4). So (value
    /// &amp; CONFIG_MAN) != 0 is also true for VMM, and only an equality comparison separates them.
    /// LOG_IN_FAIL is 0x3E8 = 1000.
    /// </summary>
    public enum USER_SUB_LOG_TYPE : uint
    {
        CONSOLE = 0x00000001,
        CONFIG_MAN = 0x00000004,
        VMM = 0x00000006,
        MOBILE = 0x00000008,
        DASH_BOARD = 0x0000000A,
        LOG_IN_FAIL = 0x000003E8
    }

    /// <summary>
    /// SSM and LDAP are 1 and 2 by position, like in USER_GROUP_TYPE, but 3 here is FEDERATION, not
    /// APPROVAL, so a number past 2 means different things in the two types.
    /// </summary>
    public enum USER_TYPE
    {
        NONE = 0,
        SSM,
        LDAP,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        FEDERATION = 3,
        MANAGER = 4,
        MONITORING = 5,
        SERVICE_ADMINISTRATOR = 6,
    }

    /// <summary>
    /// Each change kind is one bit from 0x01 to 0x40, so several changes fit in one value. For
    /// example, CHANGE_CODEC | CHANGE_RESOLUTION is 0x09, and all seven together are 0x7F.
    /// </summary>
    public enum VIDEO_CHANGE_TYPE
    {
        NONE = 0x00,
        CHANGE_CODEC = 0x01,
        CHANGE_FRAME_RATE = 0x02,
        CHANGE_QUALITY = 0x04,
        CHANGE_RESOLUTION = 0x08,
        CHANGE_BITRATE = 0x10,
        CHANGE_BITRATE_CONTROL = 0x20,
        CHANGE_GOP_SIZE = 0x40,
    }
    /// <summary>
    /// VIDEO_n equals n, so a source number from 1 to 4 casts straight to its member; other numbers
    /// have no name.
    /// </summary>
    public enum VIDEO_SOURCE
    {
        NONE = 0,
        VIDEO_1 = 1,
        VIDEO_2 = 2,
        VIDEO_3 = 3,
        VIDEO_4 = 4
    }

    /// <summary>
    /// Viewer bits 1, 2, 4 and 8; all four together are 15.
    /// </summary>
    public enum VIEWER_CAP
    {
        NONE = 0,
        LIVE_VIEWER = 1,
        GIS_VIEWER = 2,
        EVENT_VIEWER = 4,
        SEARCH_VIEWER = 8
    }

    /// <summary>
    /// Ten capability bits from 0x001 to 0x200 with no aliases, so any subset is a distinct value.
    /// </summary>
    public enum VMG_UNIT_CAP
    {
        NONE = 0x00000000,
        WL_SHOW = 0x00000001,
        WSEQ = 0x00000002,
        WSPOT = 0x00000004,
        MSPOT = 0x00000008,
        COMPLEX_WL = 0x00000010,
        WL_IMPORT = 0x00000020,
        ML_IMPORT = 0x00000040,
        GET_MODE = 0x00000080,
        GIS = 0x00000100,
        ML_CONTROL = 0x00000200        
    }

    /// <summary>
    /// One mode at a time, explicit values 0 to 7 with no gaps; NORMAL (0) is the default value.
    /// </summary>
    public enum WALLMODE
    {
        NORMAL = 0,
        WALL_SEQUENCE = 1,
        WALL_SPOT = 2,
        MONITOR_SPOT = 3,
        TILE_SPOT = 4,
        MONITOR_SEQUENCE = 5,
        ADVANCED_WALL_LAYOUT = 6,

        DIRECT_WALL_DISPLAY = 7,
    }

    /// <summary>
    /// Bits 0x1 through 0x10000000 (bits 0 to 28) each mark one wall capability. ALL is -1, every
    /// bit of the int set, so it also sets bits 29 to 31, which have no member, and (caps &amp; X)
    /// != 0 is true for every X when caps is ALL.
    /// </summary>
    public enum WALL_CAP
    {
        NONE = 0x00000000,
        POWER = 0x00000001,
        MONITOR_MODE = 0x00000002,
        INPUT_SELECT = 0x00000004,
        MONITOR_CONTRAST = 0x00000008,
        MONITOR_BRIGHTNESS = 0x00000010,
        MONITOR_COLOR = 0x00000020,
        MONITOR_SHARPNESS = 0x00000040,
        MONITOR_TINT = 0x00000080,
        MONITOR_COLOR_TEMP = 0x00000100,
        OUTPUT_SELECT1 = 0x00000200,
        OUTPUT_SELECT2 = 0x00000400,
        VIDEO_MERGE = 0x00000800,
        VIDEO_UNMERGE = 0x00001000,
        FAN_TEMPERATURE = 0x00002000,
        MONITOR_WHITEBALANCE = 0x00004000,
        MONITOR_ANALOG_AUTOPHASE = 0x00008000,
        FACTORY_RESET = 0x00010000,
        MONITOR_TESTPATTERN = 0x00020000,
        MATRIX_PATTERN = 0x00040000,
        VIDEO_MULTI_MERGE = 0x00080000,
        VIDEO_MULTI_UNMERGE = 0x00100000,
        VIDEO_UPGRADE_UNMERGE = 0x00200000,
        MATRIX_INFO = 0x00400000,
        ADBOARD_INFO = 0x00800000,
        MATRIX_SET = 0x01000000,
        MONITOR_BEZEL = 0x02000000,
        NETWORK_INFO = 0x04000000,
        MATRIX_VERSION = 0x08000000,
        ADBOARD_VERSION = 0x10000000,
        ALL = -1,
    }
    /// <summary>
    /// NORMAL (0) and ADVANCED (1) are the only layout kinds.
    /// </summary>
    public enum WALL_LAYOUT_TYPE
    {
        NORMAL = 0,
        ADVANCED = 1,
    }

    /// <summary>
    /// Wall kinds 0 to 4, one per wall.
    /// </summary>
    public enum WALL_TYPE
    {
        NONE = 0,
        MONITORWALL = 1,
        MATRIX_WALL = 2,
        IPWALL = 3,
        MONITORMERGEWALL = 4,
    }

    /// <summary>
    /// Values by position: NONE 0, VMD 1, APP 2, NETPC 3.
    /// </summary>
    public enum WIN_UNIT_TYPE
    {
        NONE,
        VMD,
        APP,
        NETPC
    }

    /// <summary>
    /// Members before REQ_MEDIA_OPEN take values by position, FIND_TILE 0 to IS_ON_TILE 8. Counting
    /// then continues from the explicit 9 up to NOTIFY_PTZAREA_SET_POS at 21. The appended names
    /// start at 22, so a member added among the positional ones shifts NOTIFY_PTZAREA_SET_POS onto
    /// 22, the value of XMAPTILE_CMD_CHANGE_ICON_NAME, which C# accepts without error.
    /// </summary>
    public enum XMAPTILE_CMD
    {
        FIND_TILE = 0,                      // XMapTile search instance    // Not Used;
        DEL_TILE = 1,                       // XMapTile remove instance    
        PROPERTIE = 2,
        REQ_LINKED_MAP,                     // show map & tile             // Current Unused
        REQ_SET_LAYOUT_LINKED_MAP,          // to set XMapTile             // Not Used;
        SELECT_XSCREEN,                     // select XScreen
        TILE_BILLBOARD,
        GET_TILEINFO,                       // get information of XTileInfo    
        IS_ON_TILE,                         // destroy context menu
                                                 
        /// <summary>
        /// The explicit 9 equals what position would give here, and it holds this member and all
        /// after it in place. Adding a member above it would move IS_ON_TILE to 9 as well, leaving
        /// two names on one value.
        /// </summary>
        REQ_MEDIA_OPEN = 9,                 // open media using (u2ut1: camera): channel state
        REQ_INSTANT_VIEW,                   // open instant viewer using (u2ut1: camera, center): tile state
        REQ_SET_EVENT_LINK_ICON,            // set event link icon (mainly using wizard)
        REQ_SET_EVENT_All_LINK_ICON,        // set event link icon before 4.0

        REQ_USER_ICON_NAME_CHANGE,          // using open dialog
        REQ_INSTANT_PLAYER,                 // open instant player (from popup menu)

        GET_GPS_POS,
        REQ_SHOW_MESSAGE,                   // show message
        REQ_LOAD_MINIMAP,                   // load minimap (u2ut1: layer_page_unit)
        REQ_CLOSE_MINIMAP,
        REQ_GET_TILERECT,                   // 4.0 (lu2ut1: tile_unit, XPoint)

        NOTIFY_PTZAREA,
        NOTIFY_PTZAREA_SET_POS,                        // to set XTransInfo
        // Names other parts use (appended; "= NAME" marks another name of that member).
        XMAPTILE_CMD_CHANGE_ICON_NAME = 22,
        XMAPTILE_CMD_CLICK_MAPON = 23,
        XMAPTILE_CMD_CLOSE = 24,
        XMAPTILE_CMD_DRAG_CAM = 25,
        XMAPTILE_CMD_GET_CAM = 26,
        XMAPTILE_CMD_GET_ENTRY = 27,
        XMAPTILE_CMD_GET_GPS_DATA = 28,
        XMAPTILE_CMD_GET_HITTEST_CAM = 29,
        XMAPTILE_CMD_HIDE_MINI_MAP = 30,
        XMAPTILE_CMD_MAP_ERROR = 31,
        XMAPTILE_CMD_MAP_SEARCH_SHOW_CIRCLE = 32,
        XMAPTILE_CMD_MAP_SEARCH_SHOW_CIRCLE_POS_CHANGED = 33,
        XMAPTILE_CMD_PROP = 34,
        XMAPTILE_CMD_RESET_MAP_LINK = 35,
        XMAPTILE_CMD_RESET_SHOW_LAYOUT = 36,
        XMAPTILE_CMD_RESET_STATUS = 37,
        XMAPTILE_CMD_RIGHT_CLICK_MAPON = 38,
        XMAPTILE_CMD_SET_CAMERA_CONTEXT = 39,
        XMAPTILE_CMD_SET_MAP_LINK = 40,
        XMAPTILE_CMD_SET_TILE_BILLBOARD = 41,
        XMAPTILE_CMD_SET_TILE_INFO_TO_MAP_TILE = 42,
        XMAPTILE_CMD_SHOW_CHILD = 43,
        XMAPTILE_CMD_SHOW_MINI_MAP = 44,
    }
    /// <summary>
    /// UNREGISTERED is 0, so a new or unassigned value of this type reads as unregistered.
    /// </summary>
    public enum Z_SERVICE_STATUS
    {
        UNREGISTERED = 0,
        REGISTERED
    }
}
