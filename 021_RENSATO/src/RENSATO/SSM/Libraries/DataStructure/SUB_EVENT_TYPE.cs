namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Event subject codes. Values travel as numbers, so existing members must keep their values.
    /// </summary>
    public enum SUB_EVENT_TYPE
    {
        /// <summary>
        /// Object and system events use 0 to 67. Codes 60 to 62 are not assigned.
        /// </summary>
        NONE = 0,
        SYSTEM = 1,
        SSM_DOMAIN = 2,
        SITE = 3,
        USER_GROUP = 4,
        USER = 5,
        MEDIA_GATEWAY = 6,
        DEVICE_GROUP = 7,
        DEVICE = 8,
        CAMERA = 9,
        VIDEO = 10,
        ALARMIN = 11,
        ALARMOUT = 12,
        LAYOUT = 13,
        MAP = 14,
        EMAIL = 15,
        SEQUENCE = 16,                   // 순차보기
        EVENT_SCHEDULE = 17,
        BACKUP_SCHEDULE = 18,
        REGISTER_MEDIAGATEWAY = 19,
        REGISTER_DEVICE = 20,
        VIDEO_INFO = 21,
        CALLBACK_EVENT = 22,
        EVENT_ACTION = 23,
        RELEASE_PTZ_AUTHORITY = 24,
        LOG_CONFIRM = 25,                   // 이벤트 로그 확인
        VMD = 26,
        VMG = 27,
        VAM = 28,
        ACS = 29,
        DOOR = 30,
        SM_DISCONNECT = 31,
        IV_META_DATA_RECT = 32,
        IV_META_DATA_POLYGON = 33,  // 폴리곤형
        CONFIG_INITIALIZE = 34,
        CONFIG_IMPORT = 35,
        INSTANTVIEWER_SETNORMAL = 36,
        VMD_SHOW_LAYOUT = 37,
        VMD_SHOW_CUSTOM_LAYOUT = 38,
        VMD_SHOW_PATTERN = 39,
        SCHEDULE = 40,
        REGISTER_CAMERA = 41,
        MEDIA_SERVER = 42,
        TRANSACTION_SERVER = 43,
        VA_SERVER = 44,
        FEDERATION_SYSTEM = 45,
        EPOS = 46,
        GIS_SERVER = 47,
        SITE_ASSIGN_TABLE = 48,
        USERGROUP_ASSIGN_TABLE = 49,
        LAYOUT_ASSIGN_TABLE = 50,
        COMPONENT_ORDERING = 51,
        TILE_PATTERN_DATA = 52,    // 2012-11-9(CAMERA INFO 수정 시, 변경되도록 추가)
        CAMERA_TALK = 53,  // 2013-1-09
        INTERNEL_MEDIA_REOPEN = 54, // 2016-11-02, 미디어 다시 오픈
        RECORD_SCHEDULE = 55,
        FAVORITE = 56,
        FAIL_OVER = 57,
        FAIL_BACK = 58,
        VMD_REDIRECT = 59,
        RECORD_START = 63,  // 2015-02-10-추가:REC 상태
        RECORD_STOP = 64,   
        HW_STATUS = 65,         // 2016-04-01: HW(FAN, TEMP...) 상태
        PARKED_VEHICLE_COUNT_CHANGED = 66,   // 2017-08-21 추가
        MOBILE_DEVICE_INFO = 67,  // 2017.10.05 - Mobile Device 정보 흐름 추가

        /// <summary>
        /// Video wall and GIS events use the 0x0001_xxxx range, apart from the ordinary object
        /// codes.
        /// </summary>
        GIS_OBJECT = 0x00010000,
        SVM_SERVER = 0x00010001,
        SVM_DECODER = 0x00010002,
        SVM_DECODER_MONITOR = 0x00010003,
        DEVICE_WALL = 0x0001_0004,
        WALL_LAYOUT = 0x0001_0005,
        WALL_LAYOUT_SEQ = 0x0001_0006,
        WALL_SPOT = 0x0001_0007,
        MONITOR_SEQ = 0x0001_0008,
        TILE_SPOT = 0x00010009,
        MONITOR_SPOT = 0x0001000A,
        GIS_LAYER = 0x0001000B,
        UNIT_LIST = 0x0001000C,
        SVMSERVER = 0x0001000D,

        // 2020-07-07 추가: Maximize App <-> VMD
        CHANGE_MONITOR = 0x0001_000E,
        SEND_MONITOR = 0x0001_000F,
        SEND_RESPONSE = 0x0001_0010,
        SEND_EVENT = 0x0001_0011,
        SET_LAST_ENVIRONMENT = 0x0001_0012,
        SEND_LAST_ENVIRONMENT = 0x0001_0013,
        CLOSE_ALL_MONITOR = 0x0001_0014,

        /// <summary>
        /// Capacity and indicator events use the 0x0003_xxxx range.
        /// </summary>
        FULL = 0x0003_0000,
        EMPTY = 0x0003_0001,

        // 2021-04-05 추가: RT-DMS LED Indicator 신규장비 대응, 상태 변경 이벤트 신규 추가
        LED_INDICATOR_CHANGED = 0x0003_0002,
    }
}
