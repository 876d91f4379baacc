/*
 * Sub-request codes, one number per kind of request or object, laid out in separate ranges: 0 to
 * 71 counted by one, a block from 0x2000 (8192), a video wall block from 0x2710 (10000), an MS
 * block from 0x2AF8 (11000) that runs on through the federation and monitor entries, and a decimal
 * block from 12000. The values are plain codes, not bit flags, so a code is matched whole and
 * never masked.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// No underlying type is given, so values are int. Every member has an explicit value, so
    /// moving a line does not change any code. C# allows two members to share a value, so a new
    /// entry must be checked against all others.
    /// </summary>
    public enum SUB_REQ_TYPE
    {
        /// <summary>
        /// NONE is 0, which is also the value of an unset field of this type.
        /// </summary>
        NONE = 0,
        ALL_OBJECT = 1,
        SYSTEM = 2,
        SSM_DOMAIN = 3,
        SITE = 4,
        USER_GROUP = 5,
        USER = 6,
        MEDIA_GATEWAY = 7,
        MEDIA_SERVER = 8,
        VAM = 9,
        VMD = 10,
        DEVICE_GROUP = 11,
        DEVICE = 12,
        CAMERA = 13,
        VIDEO = 14,
        ALARMIN = 15,
        ALARMOUT = 16,
        LAYOUT = 17,
        MAP = 18,
        EMAIL = 19,
        SEQUENCE = 20,
        EVENT_SCHEDULE = 21,
        BACKUP_SCHEDULE = 22,
        RECORD_SCHEDULE = 23,
        REGISTER_MEDIAGATEWAY = 24,
        REGISTER_DEVICE = 25,
        REGISTER_CAMERA = 26, // 2013-1-7, channel only
        REGISTER_VAM = 27,
        REGISTER_ACM = 28,
        REGISTERED_DEVICE = 29,
        GET_SEARCH_AUTHORITY = 30,   //2013-09-24-ADD: 검색이벤트 권한 획득요청
        RELEASE_SEARCH_AUTHORITY = 31,   //2013-09-24-ADD: 검색이벤트 권한 해제요청    
        VIDEO_INFO = 32,

        /// <summary>
        /// Counting resumes at 33 after VIDEO_INFO (32) and goes up by one with no gap to
        /// ALL_MOBILE_DEVICE_INFO at 71.
        /// </summary>
        EVENT_ACTION = 33,
        /// <summary>
        /// GET_PTZ_AUTHORITY and RELEASE_PTZ_AUTHORITY are adjacent codes 34 and 35, like the
        /// search authority pair at 30 and 31.
        /// </summary>
        GET_PTZ_AUTHORITY = 34,   //PTZ권한 요청 //2014-05-26-MOVED
        RELEASE_PTZ_AUTHORITY = 35,   //PTZ권한 해제요청 //2014-05-26-MOVED
        REGISTER_OFS = 36,  //OFS
        OFS = 37,
        CONFIRM_MENU_ITEM = 38, 
        CAMERA_MENU_ITEM = 39,
        BIT_DEVICE = 40,
        ONC_PORT = 41,
        INTERNEL_MEDIA_REOPEN = 42, // 2016-11-11-ADD:INTERNEL 通信路 外部에서 다시 오픈하기 위해.
        INTERNEL_MEDIA_REQUEST = 43, // 2016-11-07-ADD:外部에서 INTERNEL 通信路 요청하기위해.
        SM_DISCONNECT = 44,
        INSTANTVIEWER_SETNORMAL = 45,
        PRESET_GROUP = 46,
        ALL_OBJECT_REPOSITORY = 47, // 2014-11-12 SVN 2689 버전 기준 추가
        SCHEDULE = 48,
        LAYOUT_ASSIGN = 49,
        ZERO_CONFIG_SM = 50,
        /// <summary>
        /// GET_BACKUP_STATUS (51) and STOP_BACKUP_STATUS (52) are adjacent plain codes.
        /// </summary>
        GET_BACKUP_STATUS = 51,
        STOP_BACKUP_STATUS = 52,
        STOP_MEDIASERVER = 53,
        BACKUP_OPTION = 54,
        GET_EVENT_ACTION = 55, //2014-05-19 ALT+E INSTANT VIEWER(LITE버전)기능을 위해 ADD
        NIW_CHANNEL_INFO = 56,  // 2014-11-12 SVN 2689 버전 기준 추가
        DEFOG = 57,
        EMG_BROADCAST_FILE = 58, // 2015-06-15
        GIS_SERVER = 59,
        EPOS = 60,
        /// <summary>
        /// This request pair sits at 61 and 62, apart from the media pair at 42 and 43.
        /// </summary>
        INTERNAL_META_REOPEN = 61,
        INTERNAL_META_REQUEST = 62,
        CHANGE_DEVICE = 63,
        MOVE_DEVICE = 64,
        CHANGE_CAMERA = 65,
        ALL_VIDEO_INFO = 66,
        OPTIONAL_CHANNEL = 67,
        FAILOVER_DATA = 68,
        REPLACE_ALL_SCHEDULE = 69,
        MOBILE_DEVICE_INFO = 70,  // 2017.10.05 - 옵션 변경
        ALL_MOBILE_DEVICE_INFO = 71,  // 2017.10.05 - 옵션 변경

        /// <summary>
        /// The second range starts at 0x2000 (8192), leaving 72 to 8191 unused, and runs by one to
        /// CHANGE_DEVICE_PROTOCOL at 0x2017 (8215).
        /// </summary>
        GET_VMG_AUTHORITY = 0x00002000,
        /// <summary>
        /// RELEASE_VMG_AUTHORITY is 0x2001 (8193), one past GET_VMG_AUTHORITY, matching the get and
        /// release pairs in the first range.
        /// </summary>
        RELEASE_VMG_AUTHORITY = 0x00002001,
        GET_VMG_LAYOUT = 0x00002002,
        REGISTER_TRANSACTION_SERVER = 0x00002003,   // 2016-12-13-ADDED
        TRANSACTION_SERVER = 0x00002004,  // 2016-12-13-ADDED
        REGISTER_VA_SERVER = 0x00002005,   // 2016-12-22-ADDED
        VA_SERVER = 0x00002006,  // 2016-12-22-ADDED
        LDAP_SERVER = 0x00002007,   // 2017.04.06
        SITE_ASSIGN_TABLE = 0x00002008,
        USERGROUP_ASSIGN_TABLE = 0x00002009,
        /// <summary>
        /// From here values use C# digit separators; 0x0000_200A is just 0x200A (8202).
        /// </summary>
        COMPONENT_ORDERING = 0x0000_200A,
        ALL_ENTITIES_REPOSITORY = 0x0000_200B,
        FORCED_CONNECT = 0x0000_200C,  //2015-07-13-ADDED
        ONETIME_SCHEDULE_BACKUP = 0x0000_200D,  //2016-10-01-ADDED
        TILE_PATTERN_DATA = 0x0000_200E,  // 2012-11-9(CAMERA INFO 수정 시, 변경되도록 추가)
        CHANGE_PROFILE = 0x0000_200F,  
        ONLINE_ACTIVATION = 0x0000_2010,  
        OFFLINE_ACTIVATION = 0x0000_2011, 
        GENERATE_C2V_FILE = 0x0000_2012,
        FAVORITE = 0x0000_2013,
        TIME_ZONE_INFO = 0x0000_2014,
        LOG_IN_CONTINUE = 0x0000_2015,  // 2020.02.04 - 자동로그인으로 인해 추가
        CHANGE_CAMERA_PROTOCOL = 0x0000_2016,  // 2020.02.04 - 프로토콜 변경
        CHANGE_DEVICE_PROTOCOL = 0x0000_2017,  // 2020.02.04 - 프로토콜 변경

        // 비디오 월 관련
        SVM_DECODER = 0x00002710,
        /// <summary>
        /// The video wall range starts at SVM_DECODER, 0x2710 (10000), so this member is 10001; it
        /// runs by one with no gap to SVM_PLAYBACK_CONTROL at 0x275D (10077).
        /// </summary>
        PRE_REGISTER_SVM_DECODER = 0x00002711,
        REGISTER_SVM_DECODER = 0x00002712,
        /// <summary>
        /// GET_WALL_LAYOUT is 0x2713 (10003); the separator does not change the value.
        /// </summary>
        GET_WALL_LAYOUT = 0x0000_2713,
        GET_WALL_LAYOUT_LIST = 0x0000_2714,
        SET_WALL_LAYOUT = 0x0000_2715,
        GET_MONITOR_LAYOUT = 0x0000_2716,
        AUTO_SEARCH = 0x0000_2717,
        WALL_INFO = 0x0000_2718,
        GET_SVM_DECODER_MONITOR = 0x0000_2719,
        GET_SVM_DECODER_LIST = 0x0000_271A,
        GET_SVM_DECODER_PRE_LIST = 0x0000_271B,
        REGISTER_WALL = 0x0000_271C,
        REGISTER_WALL_MONITOR = 0x0000_271D,
        GET_WALL_INFO = 0x0000_271E,
        GET_WALL_LIST = 0x0000_271F,
        SET_WALL_INFO = 0x0000_2720,
        GET_WALL_MONITOR_LIST = 0x0000_2721,
        GET_WALL_LAYOUT_SEQ = 0x0000_2722,
        GET_WALL_LAYOUT_SEQ_LIST = 0x0000_2723,
        SET_WALL_LAYOUT_SEQ = 0x0000_2724,
        SEARCH_WALL_LAYOUT = 0x0000_2725,
        SEARCH_WALL_DEVICE = 0x0000_2726,
        GET_GIS_OBJECT = 0x0000_2727,
        GET_GIS_OBJECT_LIST = 0x0000_2728,
        SET_GIS_OBJECT = 0x0000_2729,
        SET_GIS_LAYER = 0x0000_272A,
        GET_MONITOR_SPOT = 0x0000_272B,
        GET_MONITOR_SPOT_LIST = 0x0000_272C,
        SET_MONITOR_SPOT = 0x0000_272D,
        GET_UNIT_LIST = 0x0000_272E,
        GET_WALL_SPOT = 0x0000_272F,
        GET_WALL_SPOT_LIST = 0x0000_2730,
        SET_WALL_SPOT = 0x0000_2731,
        GET_TILE_SPOT = 0x0000_2732,
        SET_TILE_SPOT = 0x0000_2733,
        GET_MONITOR_SEQ = 0x0000_2734,
        GET_MONITOR_SEQ_LIST = 0x0000_2735,
        SET_MONITOR_SEQ = 0x0000_2736,
        SVMS_PROXY = 0x0000_2737,
        MONITOR_LAYOUT_LIST = 0x0000_2738,
		VMG = 0x0000_2739,
		VMG_LIST = 0x0000_273A,
        DEVICE_LIST = 0x0000_273B,
        NETPC = 0x0000_273C,
        NETPC_LIST = 0x0000_273D,
        APP = 0x0000_273E,
        APP_LIST = 0x0000_273F,
        SET_WALL_SEQUENCE = 0x0000_2740,
		IMPORT_MONITOR = 0x0000_2741,
		IMPORT_WL = 0x0000_2742,
		IMPORT_WALL = 0x0000_2743,
		MONITOR_LAYOUT_SIMPLE = 0x0000_2744,
		MONITOR_LAYOUT_COMPLEX = 0x0000_2745,
		SHOW_MONITOR_LAYOUT = 0x0000_2746,
		SHOW_CUSTOM_MONITOR_LAYOUT = 0x0000_2747,
        SHOW_CHANGE_PATTERN = 0x0000_2748,
        SHOW_WALL_LAYOUT = 0x0000_2749,
        SHOW_WALL_LAYOUT_EX = 0x0000_274A,
        SHOW_WALL_LAYOUT_EX2 = 0x0000_274B,
        DIRECT_WALL_DISPLAY = 0x0000_274C,
        SVM_ALL_OBJECT = 0x0000_274D,
        GET_SESSION = 0x0000_274E,
        SERVICE_LIST = 0x0000_274F,
        VMG_ASSIGN = 0x0000_2750,

        /// <summary>
        /// The IP wall entries continue the same run at 0x2751 (10065), straight after VMG_ASSIGN.
        /// </summary>
        REGISTER_IPWALL = 0x0000_2751,  // ENABLE
        REGISTER_IPWALL_DECODER = 0x0000_2752,  
        REGISTER_IPWALL_NETPC = 0x0000_2753,  
        SHOW_IPWALL_VMD = 0x0000_2754,
        SHOW_IPWALL_NETPC = 0x0000_2755,
        SHOW_IPWALL_APP = 0x0000_2756,
        SHOW_IPWALLLAYOUT_EX2 = 0x0000_2757,
        IMPORT_IPWALLLAYOUT = 0x0000_2758,
        WINDOW_CLEAR = 0x0000_2759,
        IP_VIDEOWALL = 0x0000_275A,
        USER_GROUP_MAPPING = 0x0000_275B,

        /// <summary>
        /// These two close the video wall range at 0x275C (10076) and 0x275D (10077).
        /// </summary>
        SVM_PLAYBACK_DISPLAY = 0x0000_275C,
        SVM_PLAYBACK_CONTROL = 0x0000_275D,

        // MS
        MS_DISK_INFO = 0x0000_2AF8, // SVM REQ: > SVM RES
        /// <summary>
        /// The MS range starts at MS_DISK_INFO, 0x2AF8 (11000), so this member is 11001; the count
        /// runs on by one to TC_AUTHORITY at 0x2B18 (11032).
        /// </summary>
        MS_RECORDING_INFO = 0x0000_2AF9, // SVM REQ: > SVM RES
        MS_INFO_REPOSITORY = 0x0000_2AFA, // SVM REQ: > SVM RES
        MS_SYSTEM_INIT = 0x0000_2AFB,
        MS_SYSTEM_IMPORT = 0x0000_2AFC,
        MS_SYSTEM_EXPORT = 0x0000_2AFD,
        MS_CAMERA_INFO = 0x0000_2AFE,
        MS_CAMERA_DISK_INFO = 0x0000_2AFF,
        MS_CAMERA_RECORD_INFO = 0x0000_2B00,
        MS_CAMERA_EVENT_RECORD_INFO = 0x0000_2B01,
        MS_SYSTEM_SETTING = 0x0000_2B02,
        MS_CAMERA_UPDATE = 0x0000_2B03,
        MS_CAMERA_INFO_WITH_EXP_RETENTION = 0x0000_2B04,
        MS_CAMERA_SCHEDULE_INFO = 0x0000_2B05,
        MS_GET_VENDOR = 0x0000_2B06, // 2014-11-20 vmm 으로부터 msscriptmgr에서 모델명-vendor 로 변환. 추가
        MS_GET_REC_PROFILE = 0x0000_2B07, // 2014-12-15 MS RECORD PROFILE 을 SVM 에게 알릴 수 있도록 추가
        MS_ALL_OBJECT = 0x0000_2B08,  // 2014-12-15 ms-all-object
        MS_INFO_REPOSITORY_BY_KEY = 0x0000_2B09,  // 2014-12-17 SVM이 요청하던거 이름을 ms-info-repository -> ms-info-repository-by-key로 변경하고, MS도 추가함
        MS_CAMERA_RECORD_SETTING = 0x0000_2B0A,// 2016-01-23 ADD: MS 와 Camera 간 설정정보 reposotory 형태로 동기화.
        MS_DISK_RECORD = 0x0000_2B0B,
        MS_SSL_UPDATE = 0x0000_2B0C,    //2016-06-27 : MS SSL 요청 추가 
        MS_ARCHIVING_SCHEDULE = 0x0000_2B0D,    //2018-01-22 : MS 요청 추가 
        
        //VMM
        FEDERATION_SITE = 0x0000_2B0E,
        /// <summary>
        /// The federation entries follow MS_ARCHIVING_SCHEDULE (0x2B0D) with no gap, from
        /// FEDERATION_SITE at 0x2B0E (11022) to FEDERATION_EVENT at 0x2B12 (11026).
        /// </summary>
        ALL_FEDERATION_SITES_REPOSITORY = 0x0000_2B0F,
        MANNUAL_SYNC_OBJECT = 0x0000_2B10,  // 2019.01.28 VMM-VMM 싱크수동
        FEDERATION_REQUEST = 0x0000_2B11,  
        FEDERATION_EVENT = 0x0000_2B12,  

        // 2020-07-07 추가: Maximize App <-> VMD
        CHANGE_MONITOR = 0x0000_2B13,
        /// <summary>
        /// The monitor and environment entries take 0x2B13 to 0x2B17 (11027 to 11031), with
        /// CHANGE_MONITOR first.
        /// </summary>
        SEND_MONITOR = 0x0000_2B14,
        SEND_RESPONSE = 0x0000_2B15,
        SET_LAST_ENVIRONMENT = 0x0000_2B16,
        SEND_LAST_ENVIRONMENT = 0x0000_2B17,

        // 2020-12-09 추가: 지도 멀티분석 권한부여 이벤트 추가
        TC_AUTHORITY = 0x0000_2B18,

        // Switch
        MS_CAMERA_IMPORT = 12000,
        /// <summary>
        /// This range is written in decimal: MS_CAMERA_IMPORT is 12000 (0x2EE0), above TC_AUTHORITY
        /// at 11032, and the entries run by one to FACE_LIBRARY.
        /// </summary>
        MS_CAMERA_EXPORT = 12001,
        UPDATE_LICENSE = 12002,

        // 2021-05-04 추가: VMS 베스트샷 검색, 안면 검색
        SEARCH_BESTSHOT = 12003,
        /// <summary>
        /// FACE_LIBRARY, 12004, is the highest value in the enum.
        /// </summary>
        FACE_LIBRARY = 12004,
    }
}
