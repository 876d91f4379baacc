using System;

namespace RENSATO.SSM.Libraries.DataStructure
{
    //==========================================================================================================
    // 해당 Enum들은 MediaServer의 소스 코드에 정의된 코드값과 1:1 매칭되는 값들입니다.
    //==========================================================================================================

    // ==========================================================================================================
    // REQUEST TYPE DEFINITION
    // ==========================================================================================================
    public enum REQ_TYPE
    {
        /// <summary>
        /// All values must match the media server's codes one for one, so only append with explicit
        /// values; an implicit member inserted in the middle shifts every later code.
        /// </summary>
        NONE = 0,
        SERVICE_START,
        SERVICE_STOP,
        /// <summary>
        /// Aliases share the value of the member they name, so converting 1 or 2 back to a name
        /// returns whichever member the runtime picks; compare by value, never by name.
        /// </summary>
        START_SERVICE = SERVICE_START,      /* For Backward Compatibility  */
        STOP_SERVICE  = SERVICE_STOP,       /* For Backward Compatibility  */
        LOG_IN,
        LOG_OUT,
        LOG_OUT_SESSION,
        UI_LOCK,
        UI_UNLOCK,
        ADD_OBJECT,
        DELETE_OBJECT,
        UPDATE_OBJECT,
        GET_OBJECT,
        DEVICE_CONNECT,
        DEVICE_DISCONNECT,
        DEVICE_AUTOSCAN,
        DEVICE_IPINSTALL,
        DEVICE_RECORD_START,
        DEVICE_RECORD_STOP,
        DEVICE_INFO,
        MEDIA_OPEN,
        MEDIA_CLOSE,
        MEDIA_CONTROL,
        MEDIA_TALK_CONTROL,
        MEDIA_TALK_SEND,
        MEDIA_IV_RULE,
        MULTI_MONITOR,
        SHOW_VIEWER,
        SEARCH_AUTHORITY,
        SEARCH_CALENDAR,
        SEARCH_TIMERECORD,
        SEARCH_MOTION_GRID,
        SEARCH_MOTION_RECORD,
        PTZ_CONTROL,
        ALARM_OUT_CONTROL,                          /* For Backward Compatibility  */
        AUX_CONTROL,                                /* For Backward Compatibility  */
        EXTERNAL_AUX_GET_INFO,
        EXTERNAL_AUX_CONTROL,
        IMV_PTZ_CONTROL,
        CONFIG_INITIALIZE,
        CONFIG_EXPORT,
        CONFIG_IMPORT,
        SW_UPLOAD,
        SET_LAST_ENVIRONMENT,
        GET_LAST_ENVIRONMENT,
        LOG_INSERT,
        LOG_UPDATE,
        LOG_QUERY,
        IV_META_DATA,
        PTZ_AUTHORITY,
        INSTANT_VIEWER,
        INSTANT_PLAYER,
        PASSWORD_CHANGE,
        TIMER,
        SIREN_LIGHT,
        POWER_RESTART,
        METADATA_OPEN,
        METADATA_CLOSE,
        METADATA_SYNC,
        METADATA_CONTROL,
        POS_SEARCH,
        POS_CANCEL,
        SEARCH_OVERLAP_TRACK,
        SOUND_ACTION_OFF,
        EMAIL_TEST,
        MULTICAST_CHECK,
        DEVICE_RECONNECT,
        HEART_BEAT,
        LOG_OUT_MEDIA_SESSION,
        DAY_NIGHT_CONTROL,
        ASSIGN_SYSTEMMANAGER,
        DDNS_REGISTER,
        DDNS_TEST,
        MEDIASERVER_CONFIG,
        GET_VIDEO_PROFILE,
        DEFOG,
        CAMERA_CONNECT,
        CAMERA_DISCONNECT,
        GET_SNMP,
        TALK_ACTION,
        FISHEYE_PTZ_CONTROL,
        LOG_BACKUP,
        ALARM_RESET,
        FORENSIC_SEARCH,
        HEATMAP_GRID,               // (v.2.10) Heatmap Search(Grid)
        HEATMAP_GRID_SEARCH,        // (v.2.10) Heatmap Search(Grid) Search
        HEATMAP_GRID_SEARCH_COLOR,  // (v.2.10) Heatmap Grid color
        HEATMAP_GRID_SEARCH_CANCEL, // (v.2.10) Cancle Search Heatmap Search(Grid) request
        IMAGE_ENHANCEMENT_OPTION,   // (v.2.10) Image Enhancement get options
        IMAGE_ENHANCEMENT_GET,      // (v.2.10) Image Enhancement get current values
        IMAGE_ENHANCEMENT_SET,      // (v.2.10) Image Enhancement set
        IMAGE_CAMERA_OPTIONS,       // (v.2.10) Image Camera getoptions
        IMAGE_CAMERA_GET,           // (v.2.10) Image Camera get
        IMAGE_CAMERA_SET,           // (v.2.10) Image Camera set
        AUTOTRACKING_OPTIONS,       // (v.2.10) Autotracking getoptions
        AUTOTRACKING_CONTROL,       // (v.2.10) Autotracking control
        AUTOTRACKING_GET,           // (v.2.10) Autotracking get
        AUTOTRACKING_SET,           // (v.2.10) Autotracking set
        IMAGE_FOCUS_OPTIONS,        // (v.2.10) Image Focus getoptions 포커스 지원 조회
        IMAGE_FOCUS_CONTROL,        // (v.2.10) Image Focus control
        SNAP_SHOT,
        SPOT_TEMPERATURE,           // (v.2.12) Spot Temperature (Thermal Camera)
        GET_IMAGE_THERMAL_COLOR_PALETTE,    // (v.2.12) Thermal Color Palette get options
        SET_IMAGE_THERMAL_COLOR_PALETTE,    // (v.2.12) Thermal Color Palette set options
        /// <summary>
        /// Members after this one continue from 0x2000, so REGISTER_TO_SM is 8192 and each
        /// following member adds 1; inserting a member here shifts every value below it.
        /// </summary>
        REGISTER_TO_SM     = 0x2000,/* For Backward Compatibility  */
        VMD_CHANGE_CAMERA_RESULT,
        VMG_AUTHORITY,
        GET_EVENTTABLE,
        UPDATE_EVENTTABLE,
        ADD_EVENTTYPE,
        DELETE_EVENTTYPE,
        ASSIGN_LAYOUT_OF_GROUP,
        DEVICE_EVENT_ON,
        GET_LICENSE,
        UPDATE_LICENSE,
        CHANGE_MEDIAGATEWAY,
        UPDATE_CAMERA_MASK,
        GET_CAMERA_MASK,
        FILE_UPLOAD,
        FILE_DOWNLOAD,
        GET_ANNOUNCEMENT,
        INSERT_ANNOUNCEMENT,
        UPDATE_ANNOUNCEMENT,
        DELETE_ANNOUNCEMENT,
        ADD_BOOKMARK,
        UPDATE_BOOKMARK,
        DELETE_BOOKMARK,
        GET_BOOKMARK,
        THUMBNAIL,
        MEDIA_META_SEND,
        GET_HEALTHCHECK_INFO,
        SHOW_HEALTHCHEK,
        GET_SSL_OPTION,
        UPDATE_SSL_OPTION,
        REQ_LDAP_MANUALSYNC,
        ADD_ONETIME_SCHEDULEBACKUP,
        APPROVE_TWO_MAN_RULE,
        /// <summary>
        /// Pinned to 8226 so that DISCOVER_CLUSTERING becomes 8227, JOIN_CLUSTERING 8228, and so
        /// on. Any member inserted between REGISTER_TO_SM and APPROVE_TWO_MAN_RULE must keep
        /// APPROVE_TWO_MAN_RULE below 8226, or two members will share a value.
        /// </summary>
        GET_CLUSTERING = 8226,      // GET_CLUSTERING Id 신청 결과: ABYSS-7624이며 8226 로 할당
        DISCOVER_CLUSTERING,
        JOIN_CLUSTERING,
        LEAVE_CLUSTERING,
        PURCHASE_LICENSE,
        ACTIVATE_LICENSE,
        APPLY_LICENSE,
        GET_LAYOUT_TYPE,
        GET_RTSP_URL,
        ADD_MASKING_BACKUP,
        CHECK_DATA,
        ADD_AUTO_DISCOVERY_IGNORE_LIST,
        /// <summary>
        /// Value 8238 follows from GET_CLUSTERING = 8226 plus 12 implicit steps; reordering the
        /// members above would break the number given here.
        /// </summary>
        ADD_VIDEO_PROFILE,                //Request Id 8238
        DELETE_VIDEO_PROFILE,             //Request Id 8239
        MULTICAST_INFO,
        SET_SYNCHRONIZATION_POINT, //Request Id 8241
        GET_BACKUP_FILE_SIZE, // (v.2.8.7) Get Backup File Size
        CHANGE_LICENSE_ACTIVATE,
        GET_RAID_DISK_INFO,

        /// <summary>
        /// The values from here on are explicit, so members inserted above do not move them. Gaps
        /// such as 20011 and 20016 to 20036 are not defined here, so a server code in those gaps
        /// casts to an unnamed value.
        /// </summary>
        GET_CAMERA_APP_LIST    = 20008,
        SET_MULTI_PASSWORD     = 20009,
        GET_PRODUCT_INFO     = 20010,
        SET_NAME    = 20012,
        SET_PASSWORD    = 20013,
        GET_EXT_AUX2_COMMAND_LIST = 20014,
        EXT_AUX2_CONTROL = 20015,
        GET_RSA_KEY = 20037,
        SET_INIT_PASSWORD = 20038,
        SEARCH_AI   = 20039, //2.10
        SEARCH_BESTSHOT   = 20040,//2.10
        SEARCH_AI_CANCEL   = 20041, //2.10
        SEARCH_BESTSHOT_TIME_RANGE   = 20042,//2.10
        SET_NETWORK   = 20043,
        SET_ALARMOUT_TYPE   = 20044,
        BUZZER_CONTROL   = 20045,
        SEARCH_FR   = 20046,
        SEARCH_FR_IMAGE_UPLOAD   = 20047,
        SEARCH_FR_IMAGE_LIBRARY   = 20048,
        GET_META_FRAME_CAPABILITY   = 20049,
        GET_GEOLOCATION   = 20050,
        POWER_SHUTDOWN   = 20051,
        GET_DEVICE_CERTIFICATE   = 20052,
        GET_METADATA_SHARE   = 20053,
        SET_METADATA_SHARE   = 20054,
        P2P_STATUS = 20055, 
        GET_RTSP_SEND_SESSION = 50000,
        CAMERA_EVENT_ON = 50001,
        FAILOVER = 50002,
        FAILBACK = 50003,
        FAILOVER_MODE_ENABLE = 50004,
        FAILOVER_MODE_DISABLE = 50005,
        RECORD_MEDIA_CLOSE = 50006,
        GET_ALL_RTSP_SESSION_KEY = 60000
    }


    // ==========================================================================================================
    // RESULT CODE DEFINITION
    // ==========================================================================================================
    public enum RES_CODE
    {
        NOERR = 0x0000,
        /// <summary>
        /// 0xFFFF is 65535, well above every other code except the NAS block; it is not -1, so a
        /// 16-bit signed read on the server side would not match it.
        /// </summary>
        ERR_UNKNOWN = 0xFFFF,
        NOTIFING_PROCRESS = 16,
        WAITING_RESPONSE = 17,
        RES_VIDEO_DISCONNECT = 18,
        RES_VIDEO_DISABLE = 19,
        RES_VIDEO_COVERT = 20,
        RES_VIDEO_LOSS = 21,
        RES_VIDEO_ALREADY_OPENED = 22,
        RES_VIDEO_ALREADY_CLOSED = 23,
        /// <summary>
        /// This is a result, not an error: a receiver given this code must skip its database
        /// update.
        /// </summary>
        RES_NO_UPDATE = 24, /**< 자신이 보낸 Request에 의해 Broadcast를 상대로 Notify가 보내는 경우에는 Notify가 발생했으니 수신 Client는 DB Update를 하지 말아야한다. 이 경우 No Response로 Server가 통보한다. */

        RES_CANCEL = 0x0019,/**< No response */
        RES_ON = 0x001A,   /**< Alarm On */
        RES_OFF = 0x001B,  /**< Alarm Off */
        /// <summary>
        /// Values 0x0019 to 0x001E continue the decimal run above; 0x0019 is 25, one more than
        /// RES_NO_UPDATE.
        /// </summary>
        RES_NO_LIST = 0x001C,  /**< Not Error, Only responsed */
        
        /** For Backward Compatibility */
        RES_REDIRECT_REAL_CAMERA = 0x001D,     // Instant Player -> Camera Client
        RES_ALREADY_MEDIA_OPEND = 0x001E,     // Media Already Open 

        ERR_NO_OBJECT = 0x0100,
        ERR_DUPLICATE_OBJECT = 0x0101,
        ERR_NOT_SUPPORT = 0x0102,
        ERR_NO_REQUESTOR = 0x0103,
        ERR_INVALID_MANTYPE = 0x0104,
        ERR_DISCONNECTED = 0x0200,
        ERR_NOTCONNECT = 0x0201,
        ERR_NETWORK = 0x0202,
        ERR_NO_HEARTBEAT = 0x0203,
        ERR_AUTHORITY = 0x0204,
        ERR_BANNED = 0x0205,
        ERR_ADDRESS_CONFLICTED = 0x0206,
        ERR_MAC_CONFLICTED = 0x0207,
        ERR_INVALID_MAC = 0x0208,
        ERR_ADDRESS_CONFLICTED_IN_NETWORK = 0x209,

        /// <summary>
        /// The federation block 0x03B6 to 0x03D6 sits between the connection errors at 0x02xx and
        /// the packet errors at 0x04xx, and every value is explicit.
        /// </summary>
        ERR_FEDERATION    = 0x03B6,
        ERR_FEDERATION_ALREADY_FEDERATED = 0x03B7,
        ERR_FEDERATION_JOB_CREATION_FAILED = 0x03B8,
        ERR_FEDERATION_JOB_DUPLICATE = 0x03B9,
        ERR_FEDERATION_JOB_MODIFICATION_FAILED = 0x03BA,
        ERR_FEDERATION_DATA_PARSING_ERROR = 0x03BB,
        ERR_FEDERATION_SYNC_FAILED = 0x03BC,
        ERR_FEDERATION_SYNC_JOB_RUNNING = 0x03BD,
        ERR_FEDERATION_JOB_DELETION_FAILED = 0x03BE,
        ERR_FEDERATION_JOB_FETCH_FAILED = 0x3BF,
        ERR_FEDERATION_NO_SITE_INFO_AVAILABLE = 0x3C0,
        ERR_FEDERATION_INVALID_SYNC_RESPONSE = 0x3C1,
        ERR_FEDERATION_DATA_SAVE_FAILED = 0x3C2,
        ERR_FEDERATION_ADD_SITE_FAILED = 0x3C3,
        ERR_FEDERATION_UPDATE_SITE_FAILED = 0x3C4,
        ERR_FEDERATION_DELETE_SITE_FAILED = 0x3C5,
        ERR_FEDERATION_CYCLIC_DEPENDENCY = 0x3C6,
        ERR_FEDERATION_DUPLICATE_SITE = 0x3C7,
        ERR_FEDERATION_NOT_DIRECTLY_FEDERATED = 0x3C8,
        ERR_FEDERATION_CURRENT_SYSTEM_IP = 0x3C9,
        ERR_FEDERATION_SYNC_JOB_ALREADY_ENABLED = 0x3CA,
        ERR_FEDERATION_SYNC_JOB_ALREADY_PAUSED = 0x3CB,
        ERR_FEDERATION_ADDCONSUMER_FAILED = 0x3CC,
        ERR_FEDERATION_SYNC_JOB_IN_PROGRESS = 0x3CD,
        ERR_FEDERATION_INVALID_FEDERATED_SITE_RESPONSE = 0x3CE,
        ERR_FEDERATION_SYSTEM_OID_UPDATED_FAILED = 0x3CF,
        ERR_FEDERATION_CONNECTION_HOST_FAIL = 0x3D0,
        ERR_FEDERATION_EVENT_CONFIG_FAIL = 0x3D1,
        ERR_FEDERATION_INVALID_CHILD_UPADTE = 0x3D2,
        ERR_FEDERATION_JOB_ADDITION_FAILED = 0x3D3,
        ERR_FEDERATION_SITE_ID_DIFFERENT = 0x3D4,
        ERR_FEDERATION_HAS_CLUSTERING_HISTORY = 0x3D5,
        ERR_FEDERATION_INFO_MODIFIED = 0x3D6,

        ERR_SEND_PACKET = 0x0400,
        ERR_RECV_PACKET = 0x0401,
        ERR_INVALID_SESSION = 0x0402,
        ERR_INVALID_PACKET_LENGTH = 0x0403,
        ERR_INVALID_HEADER = 0x0404,
        ERR_INVALID_DATA = 0x0405,
        ERR_INVALID_FORMAT = 0x0406,
        ERR_INVALID_PARAMETER = 0x0407,
        ERR_INVALID_RESPONSE = 0x0408,
        ERR_INVALID_REQUEST = 0x0409,
        ERR_INVALID_RANGE = 0x040A,
        ERR_INVALID_CRC_HEADER = 0x040B,
        ERR_INVALID_CRC_DATA = 0x040C,
        ERR_INVALID_OBJECT = 0x040D,
        ERR_NO_RESPONSE = 0x040E,
        ERR_PEND_REQUEST = 0x040F,
        ERR_PEND_RESPONSE = 0x0410,
        ERR_ADDRESS = 0x0411,
        ERR_MAC_ADDRESS = 0x0412,
        ERR_UPLOAD_FILESIZE = 0x0413,
        ERR_UPLOAD_DEVICE_FAIL = 0x0414,
        ERR_UPLOAD_ING = 0x0415,
        ERR_MEDIA_OPEN_FAILED = 0x0416,
        ERR_MEDIA_CLOSE_FAILED = 0x0417,
        ERR_MEDIA_AUTHORITY = 0x0418,
        ERR_MEDIA_USER_FULL = 0x0419,
        ERR_UNSUPPORTED_MEDIA_TYPE = 0x041A,
        ERR_NOT_ALLOWED = 0x041B,
        ERR_SUCCESS_ALREADY = 0x041C,
        ERR_DEVICE_MODEL_MISMATCH = 0x041D,
        ERR_DEVICE_NOT_SUPPORTED = 0x041E,
        ERR_VERSION_NOT_SUPPORTED = 0x041F,
        ERR_UPLOAD = 0x0420,
        ERR_IMPORT = 0x0421,
        ERR_EXPORT = 0x0422,
        ERR_FILEOPEN = 0x0423,
        ERR_INVALID_FILE = 0x0424,
        ERR_INVALID_VERSION = 0x0425,
        ERR_NO_OLDEST_FILE = 0x0426,
        ERR_DISK_FULL = 0x0427,
        ERR_CREATE_DIRECTORY = 0x0428,
        ERR_CREATE_FILE = 0x0429,
        ERR_BEYOND_FILE_START = 0x042A,
        ERR_BEYOND_FILE_END = 0x042B,
        ERR_FILE_ERROR = 0x042C,
        ERR_NO_FILE_END = 0x042D,
        ERR_TRUE = 0x042E,
        ERR_FALSE = 0x042F,
        ERR_NO_FILE = 0x0430,
        ERR_FILE_NOT_FOUND = 0x0431,
        ERR_PTZ_NOT_SUPPORTED = 0x0432,
        ERR_PTZ_ACCESS_CONFLICTED = 0x0433,
        ERR_PTZ_ACCESS_CONFLICTED2 = 0x0434,
        ERR_SYSTEM = 0x0435,
        ERR_REMOVE_DEVICE_FAILED = 0x0436,
        ERR_DISCONNECT_DEVICE_FAILED = 0x0437,
        ERR_CAMERA_ACTIVATE = 0x0438,
        ERR_DDNS_NO_CHANGE = 0x0439,
        ERR_DDNS_NO_AUTHORITY = 0x43A,
        ERR_DDNS_BANNED = 0x43B,
        ERR_BACKUP_FAIL = 0x043C,
        ERR_BACKUP_NOT_ENOUGH_SPACE = 0x43D,
        ERR_SEARCH_TOKEN_ALREADY_EXIST = 0x43E,
        ERR_SEARCH_TOKEN_FAILED = 0x43F,
        ERR_IV_NOT_SUPPORTED_FUNCTION = 0x0440,
        ERR_IV_NOT_ACTIVATED = 0x0441,
        ERR_IV_NOT_SUPPORTED_RESOLUTION = 0x0442,
        /// <summary>
        /// 0x0443 is 1091; the implicit members after it run from 0x0444 up to
        /// ERR_MGMT_NOT_ASSIGNED at 0x0448, directly below ERR_RECORD_DISK_TOTAL_CHANNEL_EXCESS at
        /// 0x0449. Adding one more implicit member here would collide with that value.
        /// </summary>
        ERR_MGMT            = 0x0443,//Request Id 8244
        ERR_INVALID_PORT_NUMBER,
        ERR_MEDIA_LIMIT_FULL_PER_DEVICE,
        ERR_SYSTEM_MEMORY_FULL,
        ERR_MGMT_UNAUTHORIZED,
        ERR_MGMT_NOT_ASSIGNED,


        ERR_RECORD_DISK_TOTAL_CHANNEL_EXCESS = 0x449,


        ERR_BOOKMARK_FULL = 0x044A,

        ERR_LOGIN_ID = 0x1000,
        ERR_LOGIN_PW = 0x1001,
        ERR_LOGIN_USER_FULL = 0x1002,
        ERR_LOGIN_USER_CONFLICT = 0x1003,
        ERR_LOGOUT_BY_ADMIN = 0x1004,
        ERR_LOGIN_CANCEL = 0x1005,
        ERR_LOGIN_LOCK = 0x1010,
        ERR_LOGIN_DO_PWDCHANGE = 0x1011,
        ERR_VERSION_INCOMPATIBLE = 0x1012,
        ERR_VIDEO_SIZE_LIMIT_OVER = 0x1013,
        ERR_DDNS = 0x1014,
        ERR_BACKUP_USER_FULL = 0x1015,
        ERR_BANDWIDTH_LIMIT_FULL = 0x1016,
        ERR_IMPORT_FROM_OTHER_SM = 0x1017,
        ERR_XNS_EXECUTE_EXCEPTION = 0x1018,
        ERR_SYSTEM_SHUTDOWN = 0x1019,
        ERR_REBOOT_MANUALLY = 0x101A,
        ERR_REBOOT_UPGRADE = 0x101B,
        RES_FIRST_LOGIN = 0x101C,
        ERR_ALREADY_ANOTHER_SM_ASSIGN = 0x101D,
        ERR_PTZ_NOT_READY = 0x101E,
        ERR_CHANGE_LOGIN_INFO = 0x101F,
        ERR_INITIALIZE = 0x1020,
        ERR_TALK_ALREADY_USE = 0x1021,
        ERR_NAME_DUPLICATED = 0x1022,
        ERR_LOGIN_TIME_MISMATCH = 0x1023,
        ERR_LOGIN_NOT_ALLOWED = 0x1024,
        ERR_SETTING_NOT_YET_COMPLETED = 0x1025,
        ERR_ALREADY_REGISTERED = 0x1026,
        ERR_INVALID_LICENSE = 0x1027,
        ERR_DUPLICATE_SHORTCUT = 0x1028,
        ERR_TRANSACTION_SERVER = 0x1029,
        ERR_LICENSE_CHANGE = 0x102A,
        ERR_LOGOUT_SW_UPGRADE_PROGRESS = 0x102B,
        ERR_LOGIN = 0x102C,
        ERR_LOGIN_NOTSUPPORT_PROTOCOL = 0x102D,
        ERR_EXCEED_MAX_MEDIA_COUNT = 0x102E,
        ERR_SERVER_TIMEOUT = 0x102F,
        ERR_LICENSE_DEACTIVATE       = 0x1030,
        ERR_MGMT_SERVER_DISCONNECT   = 0x1031,
        ERR_PROFILE_LIST_FULL        = 0x1032,//Request Id 8246
        ERR_PWD_SETTING_REQUIRED     = 0x1033,
        ERR_PWD_EXPIRE_NOTI     = 0x1034,
        ERR_TEMPERATURE_SYSTEM_SHUTDOWN = 0x1035, // (v.2.11) Thermal Camera

        RES_TRANSCODER_EXCEED_USAGE = 0x1388,
        ERR_TRANSCODER_DISABLE = 0x1389,

        ERR_PANORAMA_EMPTY    	= 0x138A,
        ERR_PANORAMA_INVALID_MAP 	= 0x138B,
        ERR_PANORAMA_FRAME_NOT_READY  	= 0x138C,
        ERR_PANORAMA_FAIL		= 0x138D,
        ERR_ASPECT_RATIO_ABNORMAL	= 0x138E,
        ERR_PWD                         = 0x138F,
        RES_TRANSCODER_NOT_SUPPORT_UPSCALE = 0x1390,

        ERR_INVALID_SSL_CERTIFICATION = 0x1391,
        
        ERR_OTSB_FORCE_STOP = 0x1392,
        ERR_FAIL_CERTIFICATION_DOWNLOAD = 0x1393,
        ERR_ADDITIONAL_PASSWORD_REQUIRED = 0x1394, /**< Set additional user password */
        /// <summary>
        /// The implicit run continues from 0x1395 to LOGIN_UNAUTHORIZED at 0x13AB, just below
        /// ERR_INVALID_PFX at 0x13AC. An extra member in this run would make two members share
        /// 0x13AC.
        /// </summary>
        ERR_CODEC_CHANGED = 0x1395,
        ERR_RAID_MODE_DISABLE,
        ERR_RAID_MODE_ENABLE,
        ERR_RAID_SETUP_CHANGE,
        ERR_EXCESS_REGISTRABLE_CHANNEL,
        ERR_CLUSTERING,
        ERR_CLUSTERING_HAS_NO_MEMBERS,
        ERR_CLUSTERING_DELETE_ITSELF,
        ERR_CLUSTERING_DELETE_NOT_MEMBER,
        ERR_CLUSTERING_ALREADY_CLUSTERED,
        ERR_CLUSTERING_HAS_FEDERATION_HISTORY,
        ERR_FILE_VERSION,
        ERR_NO_RECORD_DATA,
        ERR_NO_PASSWORD_DEVICE,
        ERR_SET_INIT_PASSWORD_FAIL,
        LOGIN_UNAUTHORIZED,
        /// <summary>
        /// ERR_ALREADY_PFX and ERR_CLUSTERING_SAME_DOMAIN_GUID take 0x13AD and 0x13AE, which stay
        /// below ERR_VMD_PRECONDITION at 10000.
        /// </summary>
        ERR_INVALID_PFX = 0x13AC,
        ERR_ALREADY_PFX,
        ERR_CLUSTERING_SAME_DOMAIN_GUID,

        ERR_VMD_PRECONDITION = 10000,
        ERR_FAIL = 10001,

        /** NAS Error Code */
        NAS_ERR_ACCESS_DENIED = 11000,
        /// <summary>
        /// Implicit from 11000, so NAS_ERR_UNKNOWN_ERROR is 11020; the order of these members fixes
        /// their codes.
        /// </summary>
        NAS_ERR_ALREADY_ASSIGNED, /* on this device partition or partition already in use on the system */
        NAS_ERR_BAD_DEV_TYPE, /* FPNP class not installed */
        NAS_ERR_BAD_DEVICE, /* Invalid device */
        NAS_ERR_BAD_NET_NAME, /* reserved */
        NAS_ERR_BAD_PROFILE, /* Unable to read user profile. Net resource database possibly corrupt */
        NAS_ERR_BAD_PROVIDER, /* Invalid provider */
        NAS_ERR_BAD_USERNAME, /* Invalid user name */
        NAS_ERR_BUSY, /* Router or provider is busy, try again */
        NAS_ERR_CANCELLED, /* Enumeration was canceled by user */
        NAS_ERR_CANNOT_OPEN_PROFILE, /* Unable to open user profile to obtain persistent connections possibly due to a missing or corrupt file */
        NAS_ERR_DEVICE_ALREADY_REMEMBERED, /* reserved */
        NAS_ERR_EXTENDED_ERROR, /* error information is stored in buffer */
        NAS_ERR_INVALID_ADDRESS, /* Invalid network address */
        NAS_ERR_INVALID_PARAMETER, /* Invalid parameter */
        NAS_ERR_INVALID_PASSWORD, /* Incorrect password */
        NAS_ERR_LOGON_FAILURE, /* Logon failure */
        NAS_ERR_NO_NET_OR_BAD_PATH, /* Network is not started */
        NAS_ERR_NO_NETWORK, /* Network is unavailable */
        NAS_ERR_NOT_CONNECT, /* Not connected */
        NAS_ERR_UNKNOWN_ERROR
    }

    // ==========================================================================================================
    // PACKET SERVICE STATUS
    // ==========================================================================================================
    public enum SERVICE_STATUS
    {
        NONE = 0,
        START,
        LOGIN,
        LOGOUT,
        LOCKED,
        AUTOLOCKED,
        STOP,
        SM_DISCONNECT		/* Add for CCTV DR System */

    }

    // ==========================================================================================================
    // COMMON MISCELLANEOUS ENUMERATOR...
    // ==========================================================================================================
    public enum SCREEN_TYPE
    {
        NONE = 0x0000,
        CAMERA = 0x0001,
        MAP = 0x0002,

        INSTANT = 0x0004,       // INSTANT 캡쳐는 클라이언트 단독에서 이뤄지므로 서버와 연동하지 않습니다. 참고만 하시기 바랍니다.
        SETUP_LAYOUT = 0x0008,
        SETUP_PTZ = 0x0010,
        SMART_SEARCH = 0x0020
    }

    /// <summary>
    /// Flags: DATE_TIME | CAMERA_NAME = 3 prints both.
    /// </summary>
    public enum PRINT_FORMAT_TYPE        // 이미지 파일 형식
    {
        NONE = 0,                        // 사용 불가
        DATE_TIME = 0x0001,              // 프린트 시간 정보
        CAMERA_NAME = 0x0002,            // 프린트 카메라 정보
    }

    /// <summary>
    /// Backed by ushort, so any value sent or stored must fit in 0 to 65535.
    /// </summary>
    public enum PROFILE_TYPE : ushort
    {
        NONE = 0,
        HIGH = 1,
        MEDIUM = 2,
        LOW = 3,
        RECORD = 4,
        RECORD_EVENT = 5,
        RECORD_LOW = 6,
        /// <summary>
        /// MOBILE shares value 3 with LOW, so a value of 3 cannot tell the two apart, and
        /// converting 3 to a name may give either.
        /// </summary>
        MOBILE = 3, //2013.11.07 추가
    }

    public enum SCREEN_MODE
    {
        NONE = 0,
        CAMERA,
        MAP,
        MAP_FREESTYLE,
        GROUP,
        PANORAMA_LAYOUT,
    }

    public enum ONVIF_PROTOCOL_TYPE
    {
        NONE = 0,
        TCP,
        UDP,
        HTTP
    }

    public enum RESOLUTION_RATE
    {
        RESOLUTION_UNKNOWN = 0,
        RESOLUTION_16X9 = 1,
        RESOLUTION_5X4 = 2,
        RESOLUTION_4X3 = 3
    }

    public enum PARENT_TYPE
    {
        SITE = 0,
        USER_GROUP
    }

    public enum RECORD_FILE_TYPE
    {
        NONE = 0,
        SEC = 1,
        AVI = 2
    }

    /* (v.2.4) Fix REC_TYPE to enum. */
    public enum RECORD_TYPE : uint
    {
        NONE = 0,
        VIDEOLOSS = 0x00000001,
        ALARM = 0x00000002,
        MOTION = 0x00000004,
        MANUAL = 0x00000008,
        CONTINUOUS = 0x00000010,
        IV = 0x00000020,
        IPCAM_NORMAL = 0x00000040,
        AUDIO_DETECT = 0x00000080,
        MOTION_PEOPLE = 0x00000100, 
        MOTION_CAR = 0x00000200,
        MOTION_ETC = 0x00000400,
        EDGE_STORAGE_BACKUP = 0x00000800,
        ENCRYPTED = 0x00001000,	            /** (v.2.4) Bookmark Encrypt */
        USER_DEFINED_RECORDING = 0x00002000, /**< User-defined recording */
        DEFOCUSED   = 0x00004000,   /**< Camera action event - Defocus */
        FOG_DETECTION   =   0x00008000, /**< Camera action event - Fog detection */
        AUDIO_ANALYTICS   =   0x00010000,   /**< Camera action event - Audio detection */
        TEMPERATURE_CHANGE_DETECTION = 0x00020000, /**< Camera action event - Temperature change detection */
        SHOCK_DETECTION = 0x00040000,
        TWOWAY_AUDIO = 0x00080000, /**< Camera action event - Two-way audio data/relay output error */
        OBJECT_DETECTION = 0x00100000, /**< Camera action event - Object detection */
        INTERCOM_CALL_REQUEST_OCCUR = 0x00200000, /**< Camera action event - Intercom call request signal occurrence */
        INTERCOM_TAMPERING_SWITCH_OCCUR = 0x00400000, /**< Camera action event - Intercom tampering switch occurrence */
        /// <summary>
        /// ALL is 0xFFFFFFFF, which only fits because the base type is uint.
        /// </summary>
        ALL = 0xFFFFFFFF,
    }
    
    public enum RECORD_SCHEDULE_TYPE
    {
        MOTION = 0,
        SENSOR,
        VIDEOLOSS,
        VA,
        AUDIO,
        CONTINUOUS,
        /// <summary>
        /// RECORD_SCHEDULE_TYPE_SIZE counts the members before it, 6, and can size arrays indexed
        /// by the others; new types must go above it.
        /// </summary>
        RECORD_SCHEDULE_TYPE_SIZE
    }

    public enum NETWORK_MODE
    {
        STATIC = 0,
        DHCP,
        PPPOE
    }

    public enum PTZ_COMMAND
    {
        NONE = 0,             // NO PTZ COMMANDS
        MOVE_PTZ,             // PTZ MOVE
        MOVE_PPTZ,            // ENHANCE PTZ MOVE
        MENU,                 // PTZ MENU. unique
        PRESET,               // PTZ PRESET MOVE
        AUTOPAN,              // PTZ AUTOPAN
        SCAN,                 // PTZ SCAN 
        PATTERN,              // PTZ PATTERN
        SWING,                // PTZ SWING
        TOUR,                 // PTZ TOUR
        ABS_PTZ,              // PTZ GET/SET ABS
        PRESET_GROUP,         // PTZ PRESET GROUP
        DIGITAL_AUTO_TRACKING
    }

    public enum PTZ_ACTION
    {
        NONE = 0,             // NO PTZ CONTROLS
        UP,
        DOWN,
        LEFT,
        RIGHT,
        UP_LEFT,
        UP_RIGHT,
        DOWN_LEFT,
        DOWN_RIGHT,
        ZOOM_IN,
        ZOOM_OUT,
        FOCUS_NEAR,
        FOCUS_FAR,
        FOCUS_STOP,
        IRIS_OPEN,
        IRIS_CLOSE,
        FREE_MOVE,
        SPEED_ZOOM_IN,
        SPEED_ZOOM_OUT,
        STOP,
        ZOOM_1X,
        HISTORY,              // PTZ HISTORY for NAV25
        ENTER,                // for MENU
        CANCEL,               // for MENU
        ON,
        OFF,
        MOVE,
        LIST_GET,             //For Tour & Preset Group    list 
        LIST_ADD,	      	  //For Tour &Preset Group    list 
        LIST_DELETE,          //For Tour &Preset Group    list 
        LIST_DELETE_ALL, 
        GET_ABS_PTZ,
        SET_ABS_PTZ,
        GET_ABS_PTZ_START,
        GET_ABS_PTZ_STOP,
        MOVE_3AXIS,
        HOME_GO,
        HOME_SET,
        SIMPLE_FOCUS,
        LIST_CHANGE
    }

    /// <summary>
    /// Bit flags: forward speeds take the low byte and backward speeds the high byte, so a
    /// capability such as F1 | F2 | B1 is 0x0103.
    /// </summary>
    public enum PLAY_SPEED_CAP
    {
        NONE = 0x0000,
        F1 = 0x0001,
        F2 = 0x0002,
        F4 = 0x0004,
        F8 = 0x0008,
        F16 = 0x0010,
        F32 = 0x0020,
        F64 = 0x0040,
        F128 = 0x0080,
        B1 = 0x0100,
        B2 = 0x0200,
        B4 = 0x0400,
        B8 = 0x0800,
        B16 = 0x1000,
        B32 = 0x2000,
        B64 = 0x4000,
        B128 = 0x8000
    }

    // (v.2.11)
    public enum PLAY_CAP
    {
        NONE = 0x0000,
        PLAY = 0x0001,              // Speed control (Realtime)
        SLOW_PLAY = 0x0002,         // Speed control (Slow)
        PAUSE = 0x0004,             // Pause control
        SEEK = 0x0008,              // Seek
        FSTEP = 0x0010,             // Forward Step
        BSTEP = 0x0020,             // Backward Step
        SYNC_PLAY = 0x0040,         // Sync to otherside for Play state
        CONSECUTIVE = 0x0080,       // Consecutive Playback (For 'Previous' State)
        CONTINIOUS_PAUSE = 0x0100   // Pause for going on consecutive mode (For 'Previous' State)
    }

    public enum PTZ_INSTALL_TYPE : uint
    {
        NONE   = 0,
        WALL   = 1,
        CEILING = 2,
        GROUND = 3
    }

    public enum DEIVCE_SW_UPLOADING_TYPE
    {
        COMMENT = 0,
        FILELIST,
        TRANSFER,
        COMPLETE
    }

    public enum SCHEDULE_CYCLE_TYPE
    {
        NONE = 0,
        MONTH,
        WEEK,
        DAY
    }

    public enum SEARCH_TYPE
    {
        UID_INFO = 0,    // (v.2.3) Amendment to agent packet structure based on R&D's analysis.
        UID_DETAIL,      // (v.2.3) Amendment to agent packet structure based on R&D's analysis.
        ALL_LIST,
        PRE_REGISTER
    }

    public enum RESOURCE_MONITOR
    {
        ERR_NONE = 0,
        ERR_NOT_CONNECT,
        ERR_FAILED,
        ERR_DELETE
    }

    /* 0 ~ 0x1000 : Device specific ACTION EVENT WHEN "Key Action ( or Schedule )" occurs. 
    High -> Low 로 변경시 NotifyDeviceEvent() 함수 확인해 보시기 바랍니다. */
    public enum DEVICE_EVENT
    {
        NONE = 0,
        CONNECT_CHANGED,
        MODEL_CHANGED,
        AUTHORITY_CHANGED,
        LIVE_CAPABILITY_CHANGED,
        RECORD_CAPABILITY_CHANGED,
        PTZ_CAPABILITY_CHANGED,
        IP_INFO_CHANGED,
        NAME_CHANGED,
        RECORD_CHANGED,

        /* Add new device event above height_limit_event */
        HEIGTH_LIMIT_EVENT = 0x1000,

        /* !!!!! RISK !!!!!!!, If you insert new device event, MCC Source history would be fail. */
        AUDIO_CHANGED,
        FISHEYE_MOUNT_TYPE_CHANGED,
        LANGUAGE_CHANGED,
        FISHEYE_DEWARP_CHANGED,
        FISHEYE_OVERLAP_INFO_CHANGED,
        FISHEYE_USE_AUX_PTZ_CHANGED,
        AUTO_TRACKING_CHANGED //(v.1.9)
    }

    /// <summary>
    /// Flags: PERSON | VEHICLE = 3.
    /// </summary>
    public enum OBJECT_DETECTION_EVENT_TYPE
    {
        NONE   = 0,
        PERSON = 0x0001,
        VEHICLE = 0x0002,
        FACE = 0x0004,
        LICENSEPLATE = 0x0008
    }

    public enum OCCUPANCY_MONITORING_EVENT_TYPE
    {
        NONE = 0,
        OVER = 0x0001,
        UNDER = 0x0002
    }

    public enum SEARCH_MODE_CONTEXT // Only For Client
    {
        NONE = 0,
        BASIC = 0x0001,
        POS = 0x0002,
        /// <summary>
        /// These values count up by one and are not bit flags, even though they are written in hex.
        /// </summary>
        SMART = 0x0003,
        VIDEO_SUMMARY = 0x0004,
        HEATMAP = 0x0005,       // (v.2.10) Heatmap Search
        MOTION = 0x0006,
        MASK_BACKUP = 0x0007
    }

    public enum PANORAMA_RES_CODE // For Client
    {
        SUCCESS = 0,
        FAIL,
        ASPECT_RATIO_ABNORMAL
    }

    public enum OPEN_SDK_STATUS // For Client
    {
        NONE                    = 0,
        UNINSTALLING,
        INSTALLED,
        INSTALLING,
        STARTED_NOT_RUNNING,
        RUNNING,
        STOPPED
    }

    public enum OPEN_SDK_PERMISSION // For Client
    {
        NONE   = 0,
        DEVICE = 0x0001,
        SDCARD = 0x0002,
        /// <summary>
        /// PTZ is 3, which equals DEVICE | SDCARD, so if this value is tested as bit flags, PTZ
        /// cannot be told apart from those two combined.
        /// </summary>
        PTZ    = 0x0003
    }

    /// <summary>
    /// No explicit values, so SELECTED_CLOSE is 0; stored or compared values depend on this order.
    /// </summary>
    public enum SELECTED_BUTTON_TYPE
    {
        SELECTED_CLOSE,
        SELECTED_LIVE,
        SELECTED_SEARCH,
        SELECTED_MAP,
        SELECTED_LOGINOUT,
        SELECTED_FOLD,
        SELECTED_EXPANSION,
        SELECTED_SETUP
    }

    public enum RTSP_CHANNEL
    {
        /// <summary>
        /// RTP channels use even numbers and RTCP the following odd number for the same codec.
        /// </summary>
        NONE = 0,
        //VIDEO Channel
        MJPEG_RTP = 2,
        MJPEG_RTCP = 3,
        H264_RTP = 4,
        H264_RTCP = 5,
        H265_RTP = 6,
        H265_RTCP = 7,

        //AUDIO Channel
        G711_RTP = 8,
        G711_RTCP = 9
    }

    public enum SCHEDULE_REPORT_INTERVAL
    {
        /// <summary>
        /// MONTHLY runs to the last day of the month, so its end day changes with the month: 30 for
        /// April, 31 for March.
        /// </summary>
        MONTHLY = 0, // Monthly means last day. Example) April end time value should be 30 and the March value should be 31.
        WEEKLY = 1,
        DAILY = 2
    }
}
