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
        GET_ALL_RTSP_SESSION_KEY = 60000,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        ACTIVATE = 60001,
        ADD = ADD_OBJECT, // 005 RtspServerMan
        ADD_LOG = 60003,
        AGENT_PROC_DATA = 60004,
        ALARM = 60005,
        ALARMOUT_CTRL = ALARM_OUT_CONTROL, // 007 sends ALARMOUT_CTRL and reads the answer as REQ_ALARMOUT_CONTROL
        AUTH_LOGIN = LOG_IN,
        AUTH_LOGOUT = 60008,
        AUX2_CTRL = 60009,
        BOOKMARK_DELETE = 60010,
        BOOKMARK_SHARE = 60011,
        BOOKMARK_UPDATE = 60012,
        CAMERA_CHANGE_NOTIFY = 60013,
        CAMERA_DEFOG = 60014,
        CAMERA_REQUEST = 60015,
        CAMERA_REQUEST_EX = 60016,
        CAMERA_RESTART = 60017,
        CAMERA_STATUS_NOTIFY = 60018,
        CAM_SCONNECT = 60019,
        CAM_SDISCONNECT = 60020,
        CHANNEL = 60021,
        CM_SET_AUTO_FOCUS_CTRL = DEV_PTZ, // 025 ImageModule: one-shot autofocus sent as a PtzCtrl
        CM_SET_IMAGE_FOCUS_CTRL = RequestImageFocusControl, // 025 ImageModule sends an ImageFocusControl, 007 Req_ImageCameraControl takes it
        CONNECT = 60024,
        CONTROL_DEVICE_INFO = 60025,
        CORE = 60026,
        CTRL_PTZ = DEV_PTZ, // 025 sends CTRL_PTZ with a PtzCtrl, 007 handles DEV_PTZ
        CTRL_REALTIME = 60028,
        CTRL_REGIST = 60029,
        CTRL_SCR = 60030,
        CTRL_SETUP = 60031,
        CTRL_SETUP_SAVE = 60032,
        CTRL_STATUS = 60033,
        CTRL_UNREGIST = 60034,
        DEL = 60035,
        DELETE_CHANNEL_ALL = DEVICE_DISCONNECT, // Req/Res_DeviceDisConnect: the device disconnect (device and its channels)
        DEVICE_DELETE = DELETE_OBJECT, // Req/Res_DeviceDisConnect: the device delete of Req_DeleteObject
        DEVICE_IP_ADDR_ASSIGN = 60038,
        DEV_AUTH_RELATION_SEARCH = 60039,
        DEV_CONNECT = 60040,
        DEV_CONN_CHANGE = 60041,
        DEV_DISCONNECT = 60042,
        DEV_PTZ = PTZ_CONTROL, // PTZ over Cs: the client service (007 -> 013) sends DEV_PTZ, the gateway (010) reads REQ_PTZ_MOVE, its hub (014) PTZ_CONTROL
        DEV_RECORD = 60044,
        DEV_STATUS_CHANGE = 60045,
        DISCONNECT = 60046,
        DISCONNECTED_MEDIA = LOG_OUT_MEDIA_SESSION, // 010 MediaSession sends it when its connection drops, CsServerMan handles LOG_OUT_MEDIA_SESSION
        EVT = 60048,
        FAILOVER_DISABLE = 60049,
        FAILOVER_ENABLE = 60050,
        FAILOVER_FAILBACK = 60051,
        FAILOVER_FAILOVER = 60052,
        FIRMWARE_UPGRADE = 60053,
        FROM_GET_END_TIME = 60054,
        FROM_GET_START_TIME = 60055,
        GET = 60056,
        GETALL_RTSPSESSIONKEY = GET_ALL_RTSP_SESSION_KEY,
        GET_ABNORMAL_CONFIG = 60057,
        GET_ALARMIN_CONFIG = 60058,
        GET_ALARMOUT_CONFIG = 60059,
        GET_CHANNEL_STATUS = 60060,
        GET_CHAR_IMAGE = 60061,
        GET_CURRENT_USER = 60062,
        GET_GPS_LIST = 60063,
        GET_MERGED_CONFIG = 60064,
        GET_OBJECT_BY_UUID = 60065,
        GET_RESOLUTION = 60066,
        GET_RTSP_OVER_HTTP_SEND_SESSION = 60067,
        GET_SEARCH_INFO = SEARCH_AUTHORITY, // 008 web playback-authority request (SearchAuthority), handled by 014 SystemMan as SEARCH_AUTHORITY
        GET_VMD_CONFIG = 60069,
        GW_CAMERA_OSD = 60070,
        GW_CONNECT = DEVICE_CONNECT, // Res_DeviceConnect's name for the device connect it is called with (RQ_DEV_CONNECT)
        GW_DISCONNET = 60072,
        GW_MGR_REQ_BASIC_INFO = 60073,
        GW_MGR_REQ_CAMERA_OSD_CMD = 60074,
        GW_MGR_REQ_FRAME_INFO = 60075,
        GW_MGR_UPDATE_INFO = 60076,
        GW_MGR_UPDATE_LICENSE = 60077,
        GW_SESSION_CONTROL = 60078,
        IMAGE_DEFOG = 60079,
        INIT_MEDIA = LOG_IN, // Cs media login: the client sends command 3 (013 MediaSession), the gateway reads INIT_MEDIA (010)
        IV_RULE_INFO = 60081,
        KEEP_ALIVE = 60082,
        LICENSE_CHECK_DATA = 60083,
        LICENSE_RECORDER = 60084,
        LICENSE_V2_UPDATE = 60085,
        LOGIN = LOG_IN,
        LOGOUT = LOG_OUT,
        MANUAL_CTRL_PIPE_ALARM = ALARMOUT_CTRL, // 025 io.cgi sends it with an AlarmOutCtrl, 007 handles ALARMOUT_CTRL
        MEDIASERVER_TALK = 60087,
        MEDIA_CTRL = 60088,
        MEDIA_LOGIN = LOG_IN,
        MEDIA_LOGOUT = LOG_OUT,
        MEDIA_PLAY_START = 60091,
        MEDIA_REC_START = 60092,
        MEDIA_REPORT = 60093,
        MEDIA_SEARCH = 60094,
        MEDIA_SETUP = 60095,
        MEDIA_STOP = 60096,
        MEDIA_TALK = 60097,
        NET_RECORDDOWNLOAD = 60098,
        NET_RECORDDOWNLOAD_ABORT = 60099,
        NET_RECORDINGRESULTSEARCH = 60100,
        OCX_REQ_MEDIA = MEDIA_OPEN, // 005 RTSP sessions: the answer to their MEDIA_OPEN
        OCX_REQ_PLAYBACK_TIME = SEARCH_AUTHORITY, // 005: answer to the search authority of a playback DESCRIBE
        OCX_REQ_STREAM_PLAY = MEDIA_TALK, // 005: answer to the talk start of a back-channel PLAY
        OVERLAP_TRACK_INFO = 60104,
        POS_CLOSE = 60105,
        POS_OPEN = 60106,
        PTZ_PRESET = 60107,
        P_REQ_TO_MAKE_MAP_SET_DRAGGED = 60108,
        QUERY = 60109,
        REC_SCONNECT = 60110,
        REC_SDISCONNECT = 60111,
        REGISTER = 60112,
        REGIST_DEVICE_LIST = 60113,
        RELAY_OPEN = 60114,
        REQUEST_DEVICE_SESSION = 60115,
        REQUEST_LOGCONFIRM = 60116,
        REQ_ADD = 60117,
        REQ_ADDOBJECT = ADD_OBJECT,
        REQ_ADD_OBJECT = ADD_OBJECT,
        REQ_ALARMOUT_CONTROL = ALARM_OUT_CONTROL,
        REQ_ALARM_ACTION = 60118,
        REQ_ALARM_CONTROL = 60119,
        REQ_ALARM_SEARCH = 60120,
        REQ_ANALYTICS_SEARCH = 60121,
        REQ_ARCHIVE_EXPORT = 60122,
        REQ_ARCHIVE_EXPORT_CANCEL = 60123,
        REQ_ARCHIVE_EXPORT_PAUSE = 60124,
        REQ_ASSIGN_SYSTEM_MANAGER = ASSIGN_SYSTEMMANAGER,
        REQ_ASSIGN_SYSTEM_MGR = REQ_ASSIGN_SYSTEM_MANAGER, // 010 CsServerMan.Req_AssignSystemManager: what ControlSession.Req_AssignSystemManager hands on
        REQ_ATMDEVICECONNECT = 60126,
        REQ_ATMDEVICEDISCONNECT = 60127,
        REQ_ATMMEDIACLOSE = 60128,
        REQ_ATMMEDIACONTROL = 60129,
        REQ_ATMMEDIAOPEN = 60130,
        REQ_AUTOTRACKING_CONTROL = AUTOTRACKING_CONTROL,
        REQ_AUX_CONTROL = AUX_CONTROL,
        REQ_BACKUP_RECORD_CONFIG = 60131,
        REQ_BESTSHOT_SEARCH = 60132,
        REQ_CAM_DEFOG = 60133,
        REQ_CAM_IV_RULE = 60134,
        REQ_CFG_EXPORT = 60135,
        REQ_CFG_IMPORT = 60136,
        REQ_CHANGE_PASSWORD = 60137,
        REQ_CHECKSUM = 60138,
        REQ_CLIENTCONNECTION = 60139,
        REQ_CONFIRM = 60140,
        REQ_CONTROL_PRESET = 60141,
        REQ_CONTROL_PRIVILEGE = 60142,
        REQ_CONTROL_PTZ = 60143,
        REQ_COUNT = 60144,
        REQ_CTRL_INSERT_OBJECT = 60145,
        REQ_CTRL_MODIFY_OBJECT = 60146,
        REQ_CTRL_QUERY_OBJECT = 60147,
        REQ_CTRL_QUERY_OBJECT_ACTIVE = 60148,
        REQ_CTRL_SEARCH_AUTHORITY = 60149,
        REQ_CTRL_TALK = 60150,
        REQ_DATA_SYSTEM_CONTROL = DEV_PTZ, // 025 SSMClient: PTZ moves (PtzCtrl) are sent without waiting
        REQ_DDN_REGISTER_UPDATE = 60152,
        REQ_DELETE = 60153,
        REQ_DELETE_OBJECT = DELETE_OBJECT,
        REQ_DEVICECONNECT = DEVICE_CONNECT,
        REQ_DEVICEDISCONNECT = DEVICE_DISCONNECT,
        REQ_DEVICE_ADD = 60154,
        REQ_DEVICE_CONNECT = DEVICE_CONNECT,
        REQ_DEVICE_DISCONNECT = DEVICE_DISCONNECT,
        REQ_DEVICE_UPDATE = 60155,
        REQ_DIGITAL_SIGNATURE = 60156,
        REQ_DISCONNECT = LOG_OUT_SESSION, // 010 ControlSession sends it when its connection drops, CsServerMan handles LOG_OUT_SESSION
        REQ_EVENTTABLE_ADD = 60158,
        REQ_EVENTTABLE_DELETE = 60159,
        REQ_EVENTTABLE_INFO = 60160,
        REQ_FTPSTART = 60161,
        REQ_GET = 60162,
        REQ_GETBOOKMARKLIST = 60163,
        REQ_GETOBJECT = GET_OBJECT,
        REQ_GETVIDEOPROFILE = GET_VIDEO_PROFILE,
        REQ_GET_ACTIVE_BROADCAST = 60164,
        REQ_GET_ARCHIVE_STATUS = 60165,
        REQ_GET_ARCHIVING_CONFIG = 60166,
        REQ_GET_COMPATIBILITY_MATRIX = 60167,
        REQ_GET_CONFIG = 60168,
        REQ_GET_CONFIG_ANAME = 60169,
        REQ_GET_CONFIG_SNAME = 60170,
        REQ_GET_CONFIG_VNAME = 60171,
        REQ_GET_GATE_SCHEDULE = 60172,
        REQ_GET_NVR_DETECT = 60173,
        REQ_GET_RAID_DISK_INFO = GET_RAID_DISK_INFO,
        REQ_GET_SCHEDULE = 60174,
        REQ_GET_SM_CHANGE_LIST = 60175,
        REQ_GET_SM_GROUP_ID = 60176,
        REQ_GET_SNMP = GET_SNMP,
        REQ_GET_STATISTICS = 60177,
        REQ_GET_STATUS = 60178,
        REQ_GET_THUMBNAIL = 60179,
        REQ_GET_VIDEO = 60180,
        REQ_GROUP_APPEND = 60181,
        REQ_GROUP_DELETE = 60182,
        REQ_GROUP_MODIFY = 60183,
        REQ_GROUP_REMOVE = 60184,
        REQ_HEARTBEAT = HEART_BEAT,
        REQ_HEATER_COMMAND_LIST = 60185,
        REQ_HISTORY_BACKUP = 60186,
        REQ_INITIALIZE = 60187,
        REQ_LOADBACKUP = 60188,
        REQ_LOADRESTORE = 60189,
        REQ_LOGIN = LOG_IN,
        REQ_LOGIN_EX = 60190,
        REQ_LOG_INSERT = LOG_INSERT,
        REQ_LOG_IN_APP = LOG_IN, // Cs login gate of the gateway (010) = REQ_LOGIN of the client (013)
        REQ_MASTER_SETUP_NAME = 60192,
        REQ_MEDIA = 60193,
        REQ_MEDIACLOSE = MEDIA_CLOSE,
        REQ_MEDIACONTROL = MEDIA_CONTROL,
        REQ_MEDIAOPEN = MEDIA_OPEN,
        REQ_MEDIASERVER = 60194,
        REQ_MEDIASERVERCONFIG = MEDIASERVER_CONFIG,
        REQ_MEDIATALK = MEDIA_TALK, // 007: the answer to the MEDIA_TALK its MediaProvider passes to 013
        REQ_MEDIA_CLOSE = MEDIA_CLOSE,
        REQ_MEDIA_CONTROL = MEDIA_CONTROL,
        REQ_MEDIA_CTRL = 60196,
        REQ_MEDIA_GSI_PLAY = 60197,
        REQ_MEDIA_GSI_PLAY2 = 60198,
        REQ_MEDIA_ONVIF_REQ = 60199,
        REQ_MEDIA_ONVIF_STOP = 60200,
        REQ_MEDIA_OPEN = MEDIA_OPEN,
        REQ_MEDIA_OPEN_OBJ = 60201,
        REQ_MEDIA_PLAY = 60202,
        REQ_MEDIA_PLAY2 = 60203,
        REQ_MEDIA_POS_SEARCH = 60204,
        REQ_MEDIA_REQ = MEDIA_OPEN, // 013 ControlSession: the media open 007/013 MediaService send
        REQ_MEDIA_START = 60206,
        REQ_MEDIA_STOP = MEDIA_CLOSE, // 013 ControlSession: the media close 007/013 MediaService send
        REQ_MEDIA_TALK = 60208,
        REQ_MEDIA_TALKCTRL = 60209,
        REQ_MEDIA_TALKDATA = MEDIA_TALK_SEND, // 013 ControlSession: the talk audio 013 Req_MediaTalkSend passes on
        REQ_MODIFY_CONFIG = 60211,
        REQ_MODIFY_VIDEO_ANALYTICS = 60212,
        REQ_MS_CONFIG_SOLUTION_INFO = 60213,
        REQ_MY_ALARM = 60214,
        REQ_MY_NOTIFICATION = 60215,
        REQ_MY_NOTIFICATION_EX = 60216,
        REQ_NETCONNECTION = 60217,
        REQ_NET_SYNC = 60218,
        REQ_NET_TEST = 60219,
        REQ_NOTIFICATION_SEARCH = 60220,
        REQ_NOTIFICATION_SEARCH_EX = 60221,
        REQ_OPEND_CAM_COUNT = 60222,
        REQ_PATCH = 60223,
        REQ_PROFILE_CHANGE = 60224,
        REQ_PTZ = 60225,
        REQ_PTZ_AUTHORITY = PTZ_AUTHORITY,
        REQ_PTZ_CONTROL = PTZ_CONTROL,
        REQ_PTZ_CTRL = 60226,
        REQ_PTZ_MOVE = PTZ_CONTROL,
        REQ_RECOVER_RECORD_CONFIG = 60228,
        REQ_REGISTER_CAMERA_RETURN = 60229,
        REQ_REMOVE = 60230,
        REQ_RESPONSE = 60231,
        REQ_RUN = 60232,
        REQ_SEARCHAUTHORITY = SEARCH_AUTHORITY,
        REQ_SEARCH_AI = SEARCH_AI,
        REQ_SEARCH_ANALYTIC_FACE_COUNT = 60233,
        REQ_SEARCH_ANALYTIC_METADATA_LIST = 60234,
        REQ_SEARCH_BESTSHOT = SEARCH_BESTSHOT,
        REQ_SEARCH_JOB = 60235,
        REQ_SEARCH_TIMERECORD = SEARCH_TIMERECORD,
        REQ_SEARCH_VIDEOTIMELINE = 60236,
        REQ_SET = 60237,
        REQ_SET_ARCHIVING_CONFIG = 60238,
        REQ_SET_CONFIG = 60239,
        REQ_SET_HDD_PAUSE_AUTO_UPGRADE = 60240,
        REQ_SET_HDD_SAVE_AUTO_UPGRADE = 60241,
        REQ_SET_SCHEDULE = 60242,
        REQ_SET_SM_CHANGE_LIST = 60243,
        REQ_SET_SM_GROUP_ID = 60244,
        REQ_SM_SEARCH = 60245,
        REQ_SNAPSHOT = SNAP_SHOT,
        REQ_SNAP_SHOT = SNAP_SHOT,
        REQ_START = 60246,
        REQ_STATUS = 60247,
        REQ_STOP = 60248,
        REQ_STOP_JOB = 60249,
        REQ_STOP_TALK = 60250,
        REQ_SWUPGRADE = SW_UPLOAD, // 013 ControlSession: the upgrade file 013 Req_SwUpload sends
        REQ_SW_UPDATE = 60252,
        REQ_TALK_MEDIA_DATA = 60253,
        REQ_TCP_CONNECT = 60254,
        REQ_TYPE_ADD_ALARMCAM = 60255,
        REQ_TYPE_CONNECT = 60256,
        REQ_TYPE_CONNECT_MEDIAGW = 60257,
        REQ_TYPE_CONTROL = 60258,
        REQ_TYPE_CONTROL_FISH_EYE_PTZ = 60259,
        REQ_TYPE_CONTROL_MEDIA_CLOSE = 60260,
        REQ_TYPE_CONTROL_MEDIA_OPEN = 60261,
        REQ_TYPE_CONTROL_PTZ = 60262,
        REQ_TYPE_DEL_ALARMCAM = 60263,
        REQ_TYPE_DEVICE = 60264,
        REQ_TYPE_DISCONNECT = 60265,
        REQ_TYPE_DISCONNECT_MEDIAGW = 60266,
        REQ_TYPE_EVENT_RESET = 60267,
        REQ_TYPE_INTERNAL_GET_SEND_SESSION = GET_RTSP_OVER_HTTP_SEND_SESSION, // 005 RtspOverHttpSession asks, RtspServerMan answers
        REQ_TYPE_LOG_INFO = 60269,
        REQ_TYPE_MEDIA_CLOSE = MEDIA_CLOSE,
        REQ_TYPE_MEDIA_CTRL = 60270,
        REQ_TYPE_MEDIA_OPEN = MEDIA_OPEN,
        REQ_TYPE_MEDIA_PTZ = 60271,
        REQ_TYPE_NOTIFY_VMD_CAMERA = 60272,
        REQ_TYPE_PTZ_CONTROL = PTZ_CONTROL,
        REQ_TYPE_RESTART_MEDIAGW = 60273,
        REQ_TYPE_RESTART_MEDIAGW_ALL = 60274,
        REQ_TYPE_SEARCH_EVENT = 60275,
        REQ_TYPE_SEARCH_TIME = 60276,
        REQ_TYPE_START = 60277,
        REQ_TYPE_START_PLAYBACK = 60278,
        REQ_TYPE_STOP = 60279,
        REQ_TYPE_STOP_PLAYBACK = 60280,
        REQ_TYPE_TALK_START = 60281,
        REQ_TYPE_TALK_STOP = 60282,
        REQ_TYPE_TEXT_MONITOR = 60283,
        REQ_UI_HEATER_ACTION = 60284,
        REQ_UNIT_APPEND = 60285,
        REQ_UNIT_DELETE = 60286,
        REQ_UNIT_LIST = 60287,
        REQ_UNIT_MODIFY = 60288,
        REQ_UNIT_REMOVE = 60289,
        REQ_UNIT_SEARCH = 60290,
        REQ_UNIT_VIEW = 60291,
        REQ_UPDATEOBJECT = UPDATE_OBJECT,
        REQ_UPDATEVERSION = 60292,
        REQ_UPDATE_OBJECT = UPDATE_OBJECT,
        REQ_UPDATE_VIDEO_ANALYTICS = 60293,
        REQ_UPTIME = 60294,
        REQ_USER_AUTHENTICATION = LOG_IN,
        REQ_USER_LOGIN = 60296,
        REQ_UTIL_GET_LICENSE = 60297,
        REQ_UTIL_INFO_SPY = 60298,
        REQ_UTIL_NET_ACL_L2 = 60299,
        REQ_UTIL_SEARCH_TIME = 60300,
        REQ_UTIL_SEARCH_TIME_AND_INFO = 60301,
        RES_ADD_BOOKMARK = 60302,
        RES_ADD_EVENTCONTROL = 60303,
        RES_DEL_BOOKMARK = 60304,
        RES_DEL_EVENTCONTROL = 60305,
        RES_DEVICE_INFORMATION = 60306,
        RES_MEDIA_CLOSE = 60307,
        RES_MEDIA_CONTROL = 60308,
        RES_METADATA_CLOSE = 60309,
        RES_SEARCH_TIMERECORD = 60310,
        RES_SEARCH_VIDEORECORD = 60311,
        RES_VMD_TEXT_INFO = 60312,
        RQ_ALARM_OUT_CTRL = ALARM_OUT_CONTROL, // 014 SystemMan.Response: RQ_* = the command the request that comes back carries
        RQ_ANALYTICS_OPERATION = 60314,
        RQ_CAMERA_CONNECT = 60315,
        RQ_DDNS_REGISTER = REQ_DDN_REGISTER_UPDATE, // the DDNS register SystemMan.UpdateObject sends with a DdnsRegister; its result becomes the DDNS_TEST event
        RQ_DEV_CONNECT = DEVICE_CONNECT,
        RQ_DEV_DISCONNECT = DEVICE_DISCONNECT,
        RQ_DEV_RECORD_RESTART = 60319,
        RQ_DEV_RECORD_START = DEVICE_RECORD_START,
        RQ_DEV_RECORD_STOP = DEVICE_RECORD_STOP,
        RQ_DEV_SIMPLE_CONNECT = CAMERA_CONNECT, // Req_CameraConnect/Res_CameraConnect (RQ_CAMERA_CONNECT stays: one value, one case label)
        RQ_DEV_SIMPLE_DISCONNECT = CAMERA_DISCONNECT,
        RQ_EVALUATE_HIGH_LIGHTING = 60324,
        RQ_GET_SNMP_INFO = GET_SNMP,
        RQ_LICENSE_INFO = 60326,
        RQ_MACHINEGUN_TASK_ADD = 60327,
        RQ_MACHINEGUN_TASK_DELETE = 60328,
        RQ_MACHINEGUN_TASK_MODIFY_REMOTE_STATE = 60329,
        RQ_MACHINEGUN_TASK_MODIFY_STATE = 60330,
        RQ_MACHINEGUN_TASK_NEXT_CHANNEL = 60331,
        RQ_MACHINEGUN_TASK_STATE_LIST = 60332,
        RQ_MACHINEGUN_TASK_UPDATE = 60333,
        RQ_MEDIASERVER_CONFIG = MEDIASERVER_CONFIG,
        RQ_MEDIASERVER_STATUS = 60335,
        RQ_MEDIA_FIND_RECORD = 60336,
        RQ_MEDIA_SEARCH_RECORD = 60337,
        RQ_MEDIA_SEARCH_RECORD_RESULT = 60338,
        RQ_MEDIA_TALK = MEDIA_TALK,
        RQ_MULTIPLE_PASSWORD = SET_MULTI_PASSWORD,
        RQ_OBJECT_ADD = ADD_OBJECT,
        RQ_OBJECT_CONTROL = DELETE_OBJECT, // Req_DeleteObject: camera delete / device disconnect by sub-command
        RQ_OBJECT_GET = SEARCH_OBJECT,
        RQ_OBJECT_UPDATE = UPDATE_OBJECT,
        RQ_PATROL_LIST_GET = 60345,
        RQ_PTZ = PTZ_CONTROL,
        RQ_SETUP_CONFIGURE_IMPORT = CONFIG_IMPORT,
        RQ_SETUP_INITIALIZE = CONFIG_INITIALIZE,
        RQ_STORAGE_LIST_GET = 60349,
        RQ_STORAGE_LIST_UPDATE = 60350,
        RQ_TALK_ACTION = TALK_ACTION,
        RQ_TIMERECORD_SEARCH = SEARCH_TIMERECORD,
        RQ_UPDATE_REALM_INFO = 60353,
        RQ_UPGRADE_CHECK_VERIOSN = 60354,
        Req_BookmarkQuery = 60355,
        Req_DevDel = 60356,
        Req_DevDisauth_Agent = 60357,
        Req_Di = 60358,
        Req_Discover = 60359,
        Req_ManageMedia = 60360,
        Req_VideoProfile = 60361,
        RequestImageCameraControl = 60362,
        RequestImageFocusControl = 60363,
        SATRT = SERVICE_START, // misspelt start notice 007 Req_ServiceStart sends to the joined services
        SCREEN_INFO = 60365,
        SEARCH_ALARM = 60366,
        SEARCH_ALARM_EVENT = 60367,
        SEARCH_BEST_SHOT = SEARCH_BESTSHOT,
        SEARCH_CAMERA_CAPABILITY_INFO = 60368,
        SEARCH_CLIP_LIST = 60369,
        SEARCH_DEVICE_NAME = 60370,
        SEARCH_DEVICE_TIME = 60371,
        SEARCH_EVENT = 60372,
        SEARCH_EVENTTABLE = 60373,
        SEARCH_EVENT_OUT = 60374,
        SEARCH_IMAGE = 60375,
        SEARCH_LOG = 60376,
        SEARCH_LPR = 60377,
        SEARCH_MEDIA_PROTOCOL = 60378,
        SEARCH_MEDIA_QUEUE = 60379,
        SEARCH_MERGE_LOG = 60380,
        SEARCH_NVRLOG_EVENT = 60381,
        SEARCH_NVR_EVENT = 60382,
        SEARCH_OBJECT = 60383,
        SEARCH_OBJECT_IMAGE = 60384,
        SEARCH_OBJECT_LIST = 60385,
        SEARCH_OBJECT_TRACK = 60386,
        SEARCH_OUTPUT_RESOLUTION = 60387,
        SEARCH_OVERLAP = 60388,
        SEARCH_OVERLAP_ITEM = 60389,
        SEARCH_RAID_INFO = 60390,
        SEARCH_RVD_EVENT = 60391,
        SEARCH_SESSION_KEY_LIST = GET_ALL_RTSP_SESSION_KEY, // 014 Req_GetAllRtspSesionKey: the RtspSessionKeyInfo request 013 MediaService sends each gateway (GETALL_RTSPSESSIONKEY)
        SEARCH_SMP = 60393,
        SEARCH_SOD = 60394,
        SEARCH_STATUS = SEARCH_OBJECT, // 008 web request, handled by 014 SystemMan as SEARCH_OBJECT
        SEARCH_STORAGE = 60396,
        SEARCH_STORAGE_TIME = 60397,
        SEARCH_TIME = 60398,
        SEARCH_TIMELINE = 60399,
        SEARCH_TIMEMAP = 60400,
        SEARCH_TIMEMARK = 60401,
        SEARCH_VIDEO_PROFILE = 60402,
        SEARCH_VIDEO_QUALITY = 60403,
        SEARCH_VMD = 60404,
        SEARCH_VMDLOG_EVENT = 60405,
        SET = 60406,
        SET_BOOKMARK = 60407,
        SET_MEDIA_SERVER_CONFIG = 60408,
        SET_MEDIA_URL = 60409,
        SET_PTZ_AUTOFOCUS = 60410,
        SHUTDOWN = 60411,
        SLIDE_SETUP_MOVE = 60412,
        SNAPSHOT = SNAP_SHOT,
        SS_CONTROL = 60413,
        SS_GET_ANPR_CLIENT_LICENSE = 60414,
        START_MEDIA = 60415,
        START_MEDIA_WITH_URL = 60416,
        STOP_MEDIA = 60417,
        STOP_MEDIA_WITH_URL = 60418,
        STOP_TALK = 60419,
        SYSTEM_GET_INFO_CONFIG = 60420,
        SYSTEM_REQUEST = 60421,
        TALK_MEDIA_DATA = REQ_TALK_MEDIA_DATA, // 014 SystemMan.OnTalkMediaData: the talk audio chunks AudioCapture hands it
        TALK_STOP_NOTIFY = REQ_STOP_TALK, // 014 AudioCapture's stop after the last chunk
        TIME_SYNC = 60424,
        TREE_MAN = 60425,
        UNINIT_MEDIA = LOG_OUT,
        UNREGISTER = 60427,
        UPDATE = UPDATE_OBJECT, // 005 RtspServerMan
        UPDATE_CLIP_LIST = 60429,
        UPDATE_FISHEYE_BOOKMARKS = 60430,
        UPDATE_LOGSEARCH = 60431,
        UPDATE_REAL_DATA = 60432,
        UPDATE_SMART = 60433,
        UPGRADE = 60434,
        USER_INFO = 60435,
        VALID_SOD_LICENSE = 60436,
        VIDEO_PROFILE = 60437,
        VIDEO_PROFILE_LIST = VIDEO_PROFILE, // 008 web request, handled by 014 SystemMan as VIDEO_PROFILE
        VIEWCHANNEL_CAPABILITY = 60439,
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
        NAS_ERR_UNKNOWN_ERROR,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        AES_ERROR_USER_LOCK = 0x4000,
        AI_SERVER_CONNECT_ERROR = 0x4001,
        ALM_INVALID_SESSION = 0x4002,
        ALREADY_LOGINED_ERROR = 0x4003,
        AUTH_LOCK = AES_ERROR_USER_LOCK, // 025 UserValidator passes AUTH_LOCK, its Digest hook answers 490 on AES_ERROR_USER_LOCK
        BAD_NONCE = LOGIN_UNAUTHORIZED, // Cs digest challenge: the gateway (010) answers ERR_UNAUTHORIZED, the client (013) reads these names
        CAMERA_NOT_EXIST = 0x4005,
        COMMON_DATA_NOT_FOUND = 0x4006,
        COMMON_ERROR = 0x4007,
        COMMON_SUCCESS = NOERR,
        COMMUNICATION_NOT_OPEN = 0x4008,
        COMM_INVALID_HANDLE = 0x4009,
        COMM_REQUEST_DATA_USER_TIMEOUT = 0x400a,
        COMPLETE = 0x400b,
        COMPONENT_CRITICAL_ERROR = 0x400c,
        COMP_NONE = NOERR,
        CONFIG_CHANGED = 0x400d,
        DIGEST_AUTH_REQ = LOGIN_UNAUTHORIZED,
        ERR_API_TERMINATED = 0x400e,
        ERR_AUTHENTICATION_FAIL = 0x400f,
        ERR_CAM_NO_DATA = 0x4010,
        ERR_CLOSED_CONNECTION = 0x4011,
        ERR_CONNECT = 0x4012,
        ERR_CONNECTION_LOST = 0x4013,
        ERR_CONNECT_SERVER = 0x4014,
        ERR_EMPTY = 0x4015,
        ERR_EXCEED_MAX_COUNT = 0x4016,
        ERR_FW_UPLOAD_FILE = 0x4017,
        ERR_FW_UPLOAD_FILE_MD5 = 0x4018,
        ERR_INVALIDATE_STATE = 0x4019,
        ERR_INVALID_VALUE = 0x401a,
        ERR_LOGIN_WRONG_INFO = 0x401b,
        ERR_MISSING = 0x401c,
        ERR_MODULE_NOT_RESPONSE = 0x401d,
        ERR_NETWORK_CONNECT = 0x401e,
        ERR_NOT_CONNECT = ERR_NOTCONNECT,
        ERR_NOT_CONNECTED = 0x401f,
        ERR_NOT_OPENED_MEDIA = 0x4020,
        ERR_NOT_SUPPORT_FUNCTION = 0x4021,
        ERR_OVER_CONTROL_USER = 0x4022,
        ERR_REJECT = 0x4023,
        ERR_SYS = 0x4024,
        ERR_SYSTEM_ERROR = 0x4025,
        ERR_TSM_INVALID_METHOD = 0x4026,
        ERR_TSM_TOO_MANY_CHANNELS = 0x4027,
        ERR_TSM_UNAUTHORIZED = 0x4028,
        ERR_UNAUTHORIZED = LOGIN_UNAUTHORIZED,
        ERR_VIDEO_ALREADY_OPENED = 0x4029,
        ERR_VIDEO_HDD_FAILURE = 0x402a,
        ERR_VIDEO_LOSS = 0x402b,
        ERR_VIDEO_MAX_TRIAL = 0x402c,
        ERR_WRONG_PARAM = 0x402d,
        E_NO_ADD_CAMERA = 0x402e,
        E_NO_OBJECT = 0x402f,
        FAIL = 0x4030,
        FAILURE_USER_GROUP_ISNULL = 0x4031,
        FAIL_MEDIA_OBJ = 0x4032,
        FAIL_NO_OBJECT = 0x4033,
        INCORRECT_ID_OR_PASSWORD = 0x4034,
        INVALIDATE_PARAMETER = 0x4035,
        INVALID_CHANNEL = 0x4036,
        INVALID_DATA = 0x4037,
        INVALID_OPERATION = 0x4038,
        INVALID_PARAM = 0x4039,
        LICENSE_NOT_CONFIGURED = 0x403a,
        LOG_JSON_CONVERT_FAIL = 0x403b,
        MDC_INVALID_PAR = 0x403c,
        MDC_STREAM_TYPE_FAIL = 0x403d,
        MEDIAOPEN_CAM_CONNECT_FAIL = 0x403e,
        MEDIAOPEN_ENC_CONNECT_FAIL = 0x403f,
        MEDIAOPEN_NOTFOUND_DATA = 0x4040,
        MEDIAOPEN_NO_DATA = 0x4041,
        MEDIAOPEN_NO_RIGHT = 0x4042,
        MEDIAOPEN_OVER_MAXLIVE = 0x4043,
        MEDIAOPEN_USER_LIMIT = 0x4044,
        MEDIA_FORBID = 0x4045,
        MEDIA_FROM_NVR_PLAYBACK = 0x4046,
        MONITORING_DISABLE = 0x4047,
        NEED_SRB_UPDATE = 0x4048,
        NEXT_MSG_FRAME = 0x4049,
        NONE = NOERR,
        NORECORD_MODE = 0x404a,
        NOT_AT_USED = 0x404b,
        NOT_AUTHENTICATION = 0x404c,
        NOT_CAMERA_CHANNEL = 0x404d,
        NOT_FOUND_CHANNEL = 0x404e,
        NOT_SUPPORT = 0x404f,
        NOT_SUPPORTED_FUNCTION = 0x4050,
        NO_ERROR = NOERR,
        OK = NOERR,
        OVER_CAPACITY = 0x4051,
        OVER_RECORDING_SERVER_REGISTER_LIMIT = 0x4052,
        RECORDER_REGIST_DUP_SERIAL = 0x4053,
        RECORDING_SERVER_HAS_NO_LICENSE = 0x4054,
        REQUEST_EXCEP = 0x4055,
        REQ_DATA_NOT_FOUND = 0x4056,
        REQ_UPLOAD_CANCELED = 0x4057,
        RES_ALREADY_LOGIN = 0x4058,
        RES_CODE_CHANNEL_NOT_FOUND = 0x4059,
        RES_CODE_NONE = NOERR,
        RES_CODE_PARAM_TYPE_INVALID = 0x405a,
        RES_CODE_PARTIAL_SUCCESS_OUTDATED_PROTOCOL = 0x405b,
        RES_CODE_SUB_REQUEST_INVALID = 0x405c,
        RES_CODE_SUCCESS = NOERR,
        RES_COMMON_CONNECTION_ERROR = 0x405d,
        RES_COMMON_TIMEOUT = 0x405e,
        RES_DONT_HAVE_AUTH = 0x405f,
        RES_FAIL_URI = 0x4060,
        RES_IS_DOING = 0x4061,
        RES_NEED_MORE_DATA = 61548, // 16-bit Cs header result codes: value - 0x1000
        RES_OCX_CMD_SUCCESS = NOERR, // 005 sessions test the gateway's answers with this name
        RES_OK = NOERR,
        RES_PARAM_INVALID = 0x4063,
        RES_SERVER_REBOOTING = 61552,
        RES_SUCCESS = NOERR,
        RES_VMD_TEXT_INFO = 0x4064,
        RES_WARN_NOT_EXIST_ITEM = 0x4065,
        RTSP_KEEPALIVE_SUCCESS = 0x4066,
        RTSP_KEEPALIVE_SUCCESS_INITIALIZED = 0x4067,
        SRES_SUCCESS = NOERR,
        SS_OVER_CHANNEL_CAPACITY = 0x4068,
        SS_RTSP_PLAYBACK = 0x4069,
        STANDBY_SYSTEM_CHSVC = 0x406a,
        STWEC_EVENT_SESSION_DESTROYED = 0x406b,
        SUCCESS = NOERR,
        SUCCESS_LONG = 0x406c,
        S_OK = NOERR,
        TALK_ALREADY_ON = 0x406d,
        TIME_OUT = 0x406e,
        UNAUTHORIZED = 0x406f,
        UNIT_ID_NOT_FOUND = 0x4070,
        UNIT_IS_NULL = 0x4071,
        UNKNOWN_ERROR = ERR_UNKNOWN,
        UNLIMITED_STREAMING = 0x4072,
        USER_ID_REGEX = 0x4073,
        USER_PASSWORD_MAX_LENGTH = 0x4078,
        USER_PASSWORD_MIN_LENGTH = 0x4074,
        USE_RTP_UDP_MULTICAST = 0x4075,
        VIDEO_STREAM_NOT_FOUND = 0x4076,
        VIRTUAL_INSTANCE_NOT_ACTIVE = 0x4077,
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
        SM_DISCONNECT,		/* Add for CCTV DR System */

        // Names other parts use (appended; "= NAME" marks another name of that member).
        FAILED = 8,
        INITIALIZE = 9,
        LOGOUT_WAITING = 10,
        MOM_DISCONNECTED = 11,
        PAUSE = 12,
        RUN = 13,
        RUNNING = 14,
        SERVICE_ADMIN_START = 15,
        SERVICE_LOGIN = LOGIN,
        SERVICE_LOGOUT = LOGOUT,
        SERVICE_STOPPED = 16,
        STATUS_RUNNING = 17,
        STATUS_STOPPED = 18,
        STOPPING = 19,
        SVC_ST_START = 20,
        SVC_ST_STOP = 21,
        SVR_INIT_DONE = 22,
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
        SMART_SEARCH = 0x0020,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        DRAG = 0x40,
        LIVE_SETUP = 0x80,
        M = 0x100,
        MASK = 0x200,
        MINIMAP = 0x400,
        MINIMAP_120 = 0x800,
        MSG_CTRL = 0x1000,
        OVERLAP_FISHEYE = 0x2000,
        OVERLAP_PTZ = 0x4000,
        PLAYBACK = 0x8000,
        SCREEN_TYPE_EVENT_MODE = 0x10000,
        SCT_MAP = 0x20000,
        SCT_MATRIX = 0x40000,
        SETUP_TYPE = 0x80000,
        TILE_CONTROL_BIG_TILE_SIZE = 0x100000,
        // Name 017 XScreen uses (appended).
        SCREEN_ON_NODE = 0x200000,
    }

    /// <summary>
    /// Flags: DATE_TIME | CAMERA_NAME = 3 prints both.
    /// </summary>
    public enum PRINT_FORMAT_TYPE        // 이미지 파일 형식
    {
        NONE = 0,                        // 사용 불가
        DATE_TIME = 0x0001,              // 프린트 시간 정보
        CAMERA_NAME = 0x0002,            // 프린트 카메라 정보
        // Names other parts use (appended; "= NAME" marks another name of that member).
        ORIGIN = 0x0004,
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
        // Names other parts use (appended; "= NAME" marks another name of that member).
        FOURTH = 7,
        NORMAL = 8,
        PRIMARY = 9,
        PROFILE_1 = 10,
        PROFILE_2 = 11,
        PROFILE_4 = 12,
        PROFILE_6 = 13,
        PROFILE_MOBILE = MOBILE,
        PROFILE_NET = 14,
        PROFILE_PREVIEW = 15,
        PROFILE_RECORD = RECORD,
        PROFILE_STREAM = 16,
        PROFILE_TYPE_HI = 17,
        PROFILE_TYPE_LO = 18,
        PROFILE_TYPE_VMD_HI = 19,
        PROFILE_TYPE_VMD_LO = 20,
        PT_LOCAL = HIGH, // 025 live profile = the camera's high profile (023 stores the System Manager's profiles as HIGH..RECORD_EVENT)
        PT_RECORD = RECORD,
        PT_REMOTE = MEDIUM, // 025 network profile = the medium profile
        VIDEO_HIGH_QUALITY = HIGH, // 018 JsonParser stores the System Manager's profile numbers under the VIDEO_* names; JsonMaker and the gateway read HIGH..RECORD_LOW
        VIDEO_LOW_QUALITY = LOW,
        VIDEO_MIDDLE_QUALITY = MEDIUM,
        VIDEO_RECORD = RECORD,
        VIDEO_RECORD_LOW_QUALITY = RECORD_LOW,
        e_PRF_VIDEO_StreamProfile = 29,
        e_PRF_VIDEO_ViewProfile = 30,
    }

    public enum SCREEN_MODE
    {
        NONE = 0,
        CAMERA,
        MAP,
        MAP_FREESTYLE,
        GROUP,
        PANORAMA_LAYOUT,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        CENTER12HYBRID = 6,
        CENTER16HYBRID = 7,
        EDIT_MAP_MODE = 8,
        EDIT_MODE = 9,
        EVENTMAP = 10,
        FREESTYLE_VIEW = 11,
        FULL_SCREEN = 12,
        Full = 13,
        LAYOUT_VIEW = 14,
        MAPONLY = 15,
        MAP_EVENT = 16,
        MAP_LAYOUT = 17,
        MAP_LAYOUT_FULL = 18,
        MAP_MODE = 19,
        MAP_ONLY_MODE = 20,
        PANORAMA_FREESTYLE_VIEW = 21,
        PIP = 22,
        PLAY_MODE = 23,
        PTZ_MODE = 24,
        SCREEN_1X1 = 25,
        SCREEN_2X1 = 26,
        SCREEN_MAP_PLAY_MODE = 27,
        SCREEN_MODE_EMAP = 28,
        SCREEN_MODE_SHOW_CAMERA_AND_MAP = 29,
        SCREEN_MODE_SHOW_MAP = 30,
        SCREEN_MODE_SHOW_ONE_IMAGE = 31,
        SCREEN_MODE_TOUR = 32,
        SCREEN_NONE = NONE,
        SCREEN_NORMAL_MAP_MODE = 33,
        SCREEN_NORMAL_PLAY_MODE = 34,
        SCREEN_P1R7 = 35,
        SCREEN_PAN_R = 36,
        SINGLE_VIEW = 37,
        STANDALONE = 38,
        STANDALONE_MASTER = 39,
        VIRTUAL_PTZ = 40,
        VOD_SPLIT = 41,
        eSCREEN_AutoLayout = 42,
        eSCREEN_SmartGrid = 43,
        e_SM_PB_SYNC = 44,
        e_SM_SEQUENCE = 45,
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
        AVI = 2,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        HSV = 3,
        RF_NONE = NONE,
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
        // Names other parts use (appended; "= NAME" marks another name of that member).
        RECORD_TYPE_ALL = ALL,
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
        PPPOE,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        BROADCAST = 3,
        MULTICAST = 4,
        SIMPLEX_TX = 5,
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
        DIGITAL_AUTO_TRACKING,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        AUTO_ABS_OFF = 13,
        MOVE = 14,
        MOVE_PAN_TILT = 15,
        MOVE_TO_PRESET = 16,
        ON = 17,
        PRESET_STOP = 18,
        PTZ_CMD_ASSIGN_PRESET = 19,
        PTZ_CMD_PRESET = 20,
        PTZ_CMD_RECT_ZOOMIN = 21,
        PTZ_COMMAND_ABSOLUTE = 22,
        PTZ_COMMAND_AUTOTOUR = 23,
        PTZ_COMMAND_DIRECTION = 24,
        PTZ_COMMAND_DIRECTION_STEP = 25,
        PTZ_COMMAND_GROUP = 26,
        PTZ_COMMAND_IDLE_SCAN = 27,
        PTZ_COMMAND_MENU = MENU,
        PTZ_COMMAND_PRESET = PRESET,
        PTZ_COMMAND_PRESET_GROUP_GOTO = 28,
        PTZ_COMMAND_PTZ = cmd_center, // 007 PTZ history: the move 025 sends
        PTZ_COMMAND_PTZ_EXTENSION = 30,
        PTZ_COMMAND_SCREEN = cmd_set, // 007 PTZ history: the area zoom / zoom 1x 025 sends
        PTZ_COMMAND_SET = 32,
        PTZ_COMMAND_SWING = SWING,
        PTZ_COMMAND_TOUR = TOUR,
        PTZ_COMMAND_TRACE = 33,
        PTZ_COMMAND_VIEW_PRESET = 34,
        PTZ_MOVE = 35,
        PTZ_PRESET = PRESET,
        PTZ_PRESETGROUP = PRESET_GROUP,
        cmd_center = 36,
        cmd_query = 37,
        cmd_set = 38,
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
        LIST_CHANGE,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        ACT_GET_PRESET_LOCATION = 40,
        ADD_PRESET = 41,
        AUTO_ABS_NONE = NONE,
        BK_ONE_SHOT_AUTO_FOCUS_AREA_CTRL = 43,
        FOCUS_FR = 44,
        FOCUS_NR = 45,
        GOTO_PRESET = 46,
        IRIS_CL = 47,
        IRIS_OP = 48,
        LEFT_DOWN = 49,
        LEFT_UP = 50,
        MODIFY_PRESET = 51,
        MOVE_DOWN = 52,
        MOVE_DOWN_LEFT = 53,
        MOVE_DOWN_RIGHT = 54,
        MOVE_LEFT = 55,
        MOVE_RIGHT = 56,
        MOVE_STOP = 57,
        MOVE_UP = 58,
        MOVE_UP_LEFT = 59,
        MOVE_UP_RIGHT = 60,
        PAN_LEFT = LEFT, // 017 XScreen: its keyboard/region PTZ directions = the ones its fisheye view moves by
        PAN_LF = LEFT,
        PAN_RG = RIGHT,
        PAN_RIGHT = RIGHT,
        PRESET_LIST = 65,
        PTZ_ACTION_AUTO_PLAY = 66,
        PTZ_ACTION_AUTO_STOP = 67,
        PTZ_ACTION_CAMERA_INFO = 68,
        PTZ_ACTION_DOWN = DOWN,
        PTZ_ACTION_DOWN_LEFT = DOWN_LEFT,
        PTZ_ACTION_DOWN_RIGHT = DOWN_RIGHT,
        PTZ_ACTION_EPTZ_ZOOM_IN = 69,
        PTZ_ACTION_EPTZ_ZOOM_OUT = 70,
        PTZ_ACTION_EPTZ_ZOOM_OUT_1X = action_set_zoom_origin, // 007 PTZ history: 025's zoom 1x
        PTZ_ACTION_FOCUS_FAR = FOCUS_FAR,
        PTZ_ACTION_FOCUS_NEAR = FOCUS_NEAR,
        PTZ_ACTION_HOME_GO = HOME_GO,
        PTZ_ACTION_HOME_SET = HOME_SET,
        PTZ_ACTION_IRIS_CLOSE = IRIS_CLOSE,
        PTZ_ACTION_IRIS_OPEN = IRIS_OPEN,
        PTZ_ACTION_LEFT = LEFT,
        PTZ_ACTION_MENU_CANCLE = 72,
        PTZ_ACTION_MENU_ENTER = 73,
        PTZ_ACTION_MENU_OFF = 74,
        PTZ_ACTION_MENU_ON = 75,
        PTZ_ACTION_MOVE = MOVE,
        PTZ_ACTION_OFF = OFF,
        PTZ_ACTION_ON = ON,
        PTZ_ACTION_PLAY = 76,
        PTZ_ACTION_PRESET_ADD = 77,
        PTZ_ACTION_PRESET_DEL = 78,
        PTZ_ACTION_PRESET_DEL_ALL = 79,
        PTZ_ACTION_PRESET_MOVE = 80,
        PTZ_ACTION_PTZ_3AXIS = 81,
        PTZ_ACTION_RIGHT = RIGHT,
        PTZ_ACTION_SIMPLE_FOCUS = SIMPLE_FOCUS,
        PTZ_ACTION_STOP = STOP,
        PTZ_ACTION_UP = UP,
        PTZ_ACTION_UP_LEFT = UP_LEFT,
        PTZ_ACTION_UP_RIGHT = UP_RIGHT,
        PTZ_ACTION_VIEW_LIST = PRESET_LIST,
        PTZ_ACTION_ZOOM_END = 83,
        PTZ_ACTION_ZOOM_IN = ZOOM_IN,
        PTZ_ACTION_ZOOM_OUT = ZOOM_OUT,
        PTZ_ACT_ASSIGN_PRESET_MOVE = 84,
        PTZ_ACT_PRESET_STOP = 85,
        PTZ_FUNCTION_NONE = NONE,
        PTZ_LOCKVIEW_OFF = 87,
        PTZ_STOP = STOP,
        RIGHT_DOWN = 88,
        RIGHT_UP = 89,
        SET_PRESET = 90,
        TILT_DN = DOWN,
        TILT_DOWN = DOWN,
        TILT_UP = UP,
        ZOOM_STOP = 94,
        action_bottom = DOWN,
        action_bottom_left = DOWN_LEFT,
        action_bottom_right = DOWN_RIGHT,
        action_focus_far = FOCUS_FAR,
        action_focus_near = FOCUS_NEAR,
        action_focus_stop = FOCUS_STOP,
        action_iris_close = IRIS_CLOSE,
        action_iris_open = IRIS_OPEN,
        action_left = LEFT,
        action_query_set_preset = GOTO_PRESET,
        action_right = RIGHT,
        action_set_zoom_origin = ZOOM_1X,
        action_stop_all = STOP,     // 025 ptzcontrol stop / all-zero move: the stop the device layer and 025 SSMClient (waits for a stop) test
        action_tele = ZOOM_IN,
        action_top = UP,
        action_top_left = UP_LEFT,
        action_top_right = UP_RIGHT,
        action_wide = ZOOM_OUT,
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
        GROUND = 3,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        PARALLEL = WALL,
        CEILLING = CEILING,
        FLOOR = GROUND,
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
        G711_RTCP = 9,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        CH3 = G711_RTP, // 005: the audio track (interleaved channel of the G.711 packets)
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
