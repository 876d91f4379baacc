using System;
using System.Xml.Serialization;
using Newtonsoft.Json;


namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Values are single bits so several parameters can be combined in one mask, for example
    /// BRIGHTNESS | GAMMA = 0x0C.
    /// </summary>
    public enum IMAGE_ENHANCEMENT_PARAM
    {
        NONE = 0x00000000,
        SHARPNESSENABLE = 0x00000001, // Sharpness Enable
        SHARPNESSLEVEL = 0x00000002, // Sharpness Level
        BRIGHTNESS = 0x00000004,// Brightness Level
        GAMMA = 0x00000008, // Gamma Level
        SATURATION = 0x00000010, // Saturation Level
        DEFOGMODE = 0x00000020, // Defog Mode
        DEFOGLEVEL = 0x00000040, // Defog Level
        DISENABLE = 0x00000080, // WDR Disable Level
    };

    /// <summary>
    /// ZOOM and FOCUS are distinct bits, so both can be requested together as 0x03.
    /// </summary>
    public enum IMAGE_FOCUS_PARAM
    {
        NONE = 0x00000000,
        ZOOM = 0x00000001,
        FOCUS = 0x00000002,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        IMAGE_FOCUS_PARAM_FOCUS = FOCUS,
        IMAGE_FOCUS_PARAM_ZOOM = ZOOM,
    };

    public enum IMAGE_SETTING_LEVEL
    {
        NONE = 0x00000000,
        LOW = 0x00000001, // Low Setting Level
        MEDIUM = 0x00000002, // Medium Setting Level
        HIGH = 0x00000003, // High Setting Level
    };

    public enum INSTNANT_TYPE
    {
        NONE = 0x00000000,
        INSTANT_VIEWER = 0x00000001,
        INSTNAT_PLAYER = 0x00000002,
    }


    /// <summary>
    /// Bit flags, so one uint can carry several event kinds at once; test membership with a mask,
    /// not equality.
    /// </summary>
    public enum IV_EVENT_TYPE : uint
    {
        NONE = 0x00000000,
        PASSING = 0x00000001,               // 연결선이 지나감
        ENTERING = 0x00000002,              // 영역내로 객체가 들어옴
        EXITING = 0x00000004,               // 영역안에서 밖으로 객체가 나감
        APPEARING = 0x00000008,             // 객체 출현
        DISAPPEARING = 0x00000010,          // 객체 사라짐
        SCENE_CHANGE = 0x00000020,          // 장면변경
        TRACKING = 0x00000040,              // 객체 추적 
        FACE_DETECTING = 0x00000080,              // 얼굴 검출
        NORMAL = 0x00000100, // Do not use : 버전 1.0.x.x 에서만 사용
        DEFOCUSED = 0x00000200,             // 흐려짐
        INTRUSION = 0x00000400,              // 침입감지(Area)
        LOITERING = 0x00000800,              // 배회감지(Area)
        TEMPERATURE_CHANGE_DETECTION = 0x00001000, // 온도 변화 감지 
        SHOCK_DETECTION = 0x00002000,
        BODY_TEMPERATURE_DETECTION = 0x00004000, // 체온 감지
        SOCIAL_DISTANCING_VIOLATION = 0x00008000, // 사회적 거리 감지

        // 개별 이벤트 응용 그룹
        ALL = 0x0000FFFF,
    };

    public enum IV_RULE_DETECTION_AREA_TYPE
    {
        NONE = 0x00000000,
        ROI = 0x00000001, // Region of Interest
        ROE = 0x00000002, // Region of Exclusion
    };

    /// <summary>
    /// Most members are single bits and can be OR-ed together, but LINE_BOTH is a combined value,
    /// so an equality test against LINE_LEFT fails when both directions are set.
    /// </summary>
    public enum IV_RULE_DETECT_TYPE
    {
        NONE = 0x00000000,
        /// Line
        LINE_LEFT = 0x00000001,             // 좌회전(Line)
        LINE_RIGHT = 0x00000002,             // 우회전(Line)
        /// <summary>
        /// 0x3 is LINE_LEFT | LINE_RIGHT, so (value &amp; LINE_LEFT) != 0 holds for both LINE_LEFT
        /// and LINE_BOTH.
        /// </summary>
        LINE_BOTH = 0x00000003,             // 양방향(Line)

        /// Area
        AREA_ENTER = 0x00000008,             // 영역 입장(Area)
        AREA_EXIT = 0x00000010,             // 영역 퇴장(Area)
        AREA_APPEAR = 0x00000020,             // 객체 출현(Area)
        AREA_DISAPPEAR = 0x00000040,             // 객체 사라짐(Area)
        FULL_APPEAR = 0x00000080,              // 객체 출현(Full size)
        FULL_DISAPPEAR = 0x00000100,              // 객체 사라짐(Full Size)
        FULL_SCENE_CHANGED = 0x00000200,              // 장면 변경
        AREA_MOTION = 0x00000400,              // 영역 내 객체 움직임
        AREA_INTRUSION = 0x00000800,                // 침입
        AREA_LOITERING = 0x00001000,        // 배회감지(Area)

        // 영역 영향
        AREA_EXCLUDED = 0x00002000, // 객체영역 및 면적 제외

        // 전체 영향
        MOTION_INCLUDED = 0x00004000,                // 움직임 영역 포함
        MOTION_EXCLUDED = 0x00008000,                // 움직임 영역 제외

        // 규칙 비활성화
        LINE_OFF = 0x00010000,
        AREA_OFF = 0x00020000,
        MOTION_OFF = 0x00040000,
    };

    /// <summary>
    /// Unlike the detect type, these are plain ordinals rather than bits, so they must not be
    /// combined.
    /// </summary>
    public enum IV_RULE_TYPE
    {
        NONE = 0x00000000,        // Do not use : 버전 1.0.x.x 에서만 사용
        IV_RULE_LINE = 0x00000001,              // 연결선
        IV_RULE_AREA = 0x00000002,              // 영역
        IV_RULE_FULL = 0x00000003,              // 전채화면
        IV_RULE_SIZEFILTER = 0x00000004,           // 크기필터
        IV_RULE_MOTION = 0x00000005,                // 움직임 영역
    };

    /// <summary>
    /// Server, Client의 언어 정의
    /// </summary>
    public enum LANGUAGE_TYPE
    {
        NONE = 0x00000000,
        ENGLISH = 0x00000001,    // Default
        KOREAN = 0x00000002,
        CHINESE = 0x00000003,
        CROATIAN = 0x00000004,
        CZECH = 0x00000005,
        DANISH = 0x00000006,
        DUTCH = 0x00000007,
        FINNISH = 0x00000008,
        FRENCH = 0x00000009,    // French
        GERMAN = 0x0000000A,   // German
        GREEK = 0x0000000B,
        HUNGARIAN = 0x0000000C,
        ITALIAN = 0x0000000D,   // Italian
        JAPANESE = 0x0000000E,    // Japanese
        NORWEGIAN = 0x0000000F,
        POLISH = 0x00000010,   // Polish
        PORTUGUESE = 0x00000011,
        ROMANIAN = 0x00000012,
        RUSSIAN = 0x00000013,
        SERBIAN = 0x00000014,
        SPANISH = 0x00000015,
        SWEDISH = 0x00000016,
        TAIWANESE = 0x00000017,    // Taiwanese
        THAI = 0x00000018,    // Thai
        TURKISH = 0x00000019,    // Turkish
        ARABIC = 0x0000001A,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        LANGUAGE_KOREAN = KOREAN,
        LANG_TYEP_NONE = NONE,
        LANG_TYPE_ENGLISH = ENGLISH,
        LNG_ENG = ENGLISH,
        LNG_LAST = 30,
    };

    /// <summary>
    /// Ordinal positions start at 0, and TYPE_COUNT equals the number of patterns before it (24),
    /// so it can size arrays or bound loops. A new pattern must go before TYPE_COUNT to keep that
    /// count right.
    /// </summary>
    public enum LAYOUT_PATTERN
    {
        SQURE_1X1, SQURE_2X2, SQURE_3X2, SQURE_3X3, SQURE_4X3,
        SQURE_4X4, SQURE_5X4, SQURE_5X5, SQURE_6X5, SQURE_6X6,
        SQURE_7X7, SQURE_8X8, CUSTOM_T6, CUSTOM_T8, CUSTOM_T10,
        CUSTOM_T10_2, CUSTOM_T11, CUSTOM_T12, CUSTOM_T13, CUSTOM_T17,
        CUSTOM_T21, CUSTOM_T5_M, CUSTOM_T6_M, CUSTOM_T7_M, TYPE_COUNT,
    };

    /// <summary>
    /// Each bit is 1 shifted by the ordinal of the same name in LAYOUT_PATTERN, so (1 &lt;&lt;
    /// (int)pattern) converts between them. For example, SQURE_3X3 is ordinal 3 and its bit is 8.
    /// Reordering either enum breaks that mapping.
    /// </summary>
    public enum LAYOUT_PATTERN_BIT
    {
        SQURE_1X1 = 1 << 0, SQURE_2X2 = 1 << 1, SQURE_3X2 = 1 << 2, SQURE_3X3 = 1 << 3, SQURE_4X3 = 1 << 4,
        SQURE_4X4 = 1 << 5, SQURE_5X4 = 1 << 6, SQURE_5X5 = 1 << 7, SQURE_6X5 = 1 << 8, SQURE_6X6 = 1 << 9,
        SQURE_7X7 = 1 << 10, SQURE_8X8 = 1 << 11, CUSTOM_T6 = 1 << 12, CUSTOM_T8 = 1 << 13, CUSTOM_T10 = 1 << 14,
        CUSTOM_T10_2 = 1 << 15, CUSTOM_T11 = 1 << 16, CUSTOM_T12 = 1 << 17, CUSTOM_T13 = 1 << 18, CUSTOM_T17 = 1 << 19,
        CUSTOM_T21 = 1 << 20, CUSTOM_T5_M = 1 << 21, CUSTOM_T6_M = 1 << 22, CUSTOM_T7_M = 1 << 23,
    };

    public enum LAYOUT_TYPE
    {
        NORMAL = 0x0,
        SVM_NORMAL_TYPE = 0x1,
        SVM_CAMERA_GROUP_TYPE = 0x2,
    }
    /// <summary>
    /// 기능별 라이센스 항목
    /// </summary>
    public enum LICENSE_CAP : ulong
    {
        NONE = 0x0000000000000000, // Do not use
        REGISTER_UNLIMIT_MG = 0x0000000000000001, // 등록 제한 없는 미디어게이트웨이(MG), Group사이트 에서만 적용 
        REGISTER_UNLIMIT_RS_NIW = 0x0000000000000002, // 등록 제한 없는 레코딩서버(RS), Network Interface Warehouse 에서만 적용
        MULTICAST_STREAMING = 0x0000000000000004, // Multicast 스트리밍
        EXTERNAL_DEVICE = 0x0000000000000008, // 외부장치
        EXTERNAL_EVENT = 0x0000000000000010, // 외부이벤트
        MULTI_SITE = 0x0000000000000020, // 멀티사이트  
        MULTI_SITE_CONSOLE = 0x0000000000000040, // 멀티사이트 콘솔
        TRANSACTION_SERVER = 0x0000000000000080, // 트랜잭션서버
        REPORTING = 0x0000000000000100, // 리포팅이벤트로그, 메신져, IVSA
        /// <summary>
        /// GIS_EGIS and GIS_GOOGLEMAP are separate bits but must not both be set in one mask.
        /// </summary>
        GIS_EGIS = 0x0000000000000200, // GIS(이지스) : GIS_EGIS 가 1일때는 GIS_GOOGLE 가 0이 되어야 함, GIS_EGIS 가 0일때는 GIS_GOOGLE 가 셋팅에 따라 1 or 0이 되어야 함.
        GIS_GOOGLEMAP = 0x0000000000000400, // GIS(구글맵) 적용 : GIS_GOOGLE 가 1일때는 GIS_EGIS 가 0이 되어야 함, GIS_GOOGLE 가 0일때는 GIS_EGIS 가 0 or 1이 되어야 함.
        ADVANCED_3D_MAP = 0x0000000000000800, // Advanced 3D Map       
        WEB_CLIENT = 0x0000000000001000, // 웹 클라이언트
        INTRUSION_DETECT = 0x0000000000002000, // 침입 감지
        PLUGIN_SDK = 0x0000000000004000, // 플러그인
        GB28181 = 0x0000000000008000, // GB
        VA10 = 0x0000000000010000, // VA10
        PANORAMA = 0x0000000000020000, // PANORAMA     
        SM_DASHBOARD = 0x0000000000040000, // 대시보드
        TRANSCODER = 0x0000000000080000, // Transcoder
        LDAP = 0x0000000000100000, // LDAP KEY
        DIGITAL_SIGNATURE = 0x0000000000200000, // DIGITAL_SIGNATURE KEY
        SYSTEM_CONTROLLER = 0x0000000000400000, // SYSTEM CONTROLLER KEY (Command Center에 해당됨)
        RECORDING_ENCRYPTION = 0x0000000000800000, // Recording Encryption (AES256 양방향DB 암호화 지원. DB Encryption)
        USER_DEFINED_EVENT_RECORDING = 0x0000000001000000, // User defined event recording (기록을 위한 레코드 전용 라이선스)
        COMPOSITE_EVENT = 0x0000000002000000, // Composite event (Multisensor Event)
        ONE_TIME_SCHEDULE_BACKUP = 0x0000000004000000, // One-time Schedule Backup (수동 백업) SSM_SB20
        MULTI_SEC_BACKUP = 0x0000000008000000, // Multi-Secount Backup (복수초 백업) SSM_SB30
        TWO_MAN_RULE = 0x0000000010000000, // 2-Man Rule (장치 동시 2명 승인 && 24시간 제한) SSM_2M20
        ARCHIVING = 0x0000000020000000, // Archiving (백업 완료된 데이터를 DVD-RAM / BDXL DISC로 보관) SSM_AS10
        // Names other parts use (appended; "= NAME" marks another name of that member).
        AIOTANAL_ANPR = 0x40000000,
        AIOTANAL_FIREDETECTION = 0x80000000,
        AIOTANAL_LOITERING_DETECTION = 0x100000000,
        AIOTANAL_PEOPLECOUNT = 0x200000000,
        AIOTANAL_QUEUE = 0x400000000,
        AUDIO_IN = 0x800000000,
        AUDIO_IN0 = 0x1000000000,
        AUDIO_IN1 = 0x2000000000,
        AUDIO_IN2 = 0x4000000000,
        FIRMWARE_UPGRADE = 0x8000000000,
        FIXED_SITE = 0x10000000000,
        FORENSIC_SEARCH = 0x20000000000,
        FRIENDLY_UPGRADE = 0x40000000000,
        IMPACT_ANALYSIS = 0x80000000000,
        IMPORT_CONFIG = 0x100000000000,
        JOYSTICK = 0x200000000000,
        MANAGEMENT = 0x400000000000,
        MOMENT_PLAY = 0x800000000000,
        MONITORING = 0x1000000000000,
        MONITOR_OUTPUT = 0x2000000000000,
        NOTIFICATION = 0x4000000000000,
        PROMOTION = 0x8000000000000,
        SEQUENCE = 0x10000000000000,
        SEQUENCE_VIEW = 0x20000000000000,
        SSM_TC10_16 = 0x40000000000000,
        SSM_TC10_32 = 0x80000000000000,
        SSM_TC10_4 = 0x100000000000000,
        SSM_TC10_8 = 0x200000000000000,
    };
    /// <summary>
    /// Several names share a value, so converting a value back to a name (ToString, serialization)
    /// may give either name.
    /// </summary>
    public enum LICENSE_FEATURE_ID
    {
        NO_LICENSE = 0,

        CUSTOMIZE = 100,    // Reserved
        /// <summary>
        /// PROMOTION and PROFESSIONAL are both 101, so they compare equal and cannot be told apart
        /// once stored.
        /// </summary>
        PROMOTION = 101,    // Sare as PROFESSIONAL (EOL 예정)

        PROFESSIONAL = 101, // NC(혁신 버젼) Normal Client만 있고, GIS,리포팅 싪행 불가.
        ENTERPRISE = 102, // AC(진화 버젼) AC,NC 리포팅 제외, GIS 실행 불가. (SSM_VA10(?) 라이센스 필요)
        STANDARD = 103, // SC(확장 버젼) NC,AC,리포팅,GIS(SSM_VA10,202 라이센스 필요) 실행 가능

        /// <summary>
        /// Feature IDs are grouped by hundreds per product family (2xx, 3xx, 4xx and so on), and a
        /// new ID should stay inside its family's block.
        /// </summary>
        SSM_RS00 = 201,
        SSM_RS10 = 202,
        SSM_RS20 = 203,
        SSM_RS30 = 204,

        SSM_VM00 = 301,
        SSM_VM10 = 302,
        SSM_VM20 = 303,

        SSM_VA10 = 401,

        SSM_SC10 = 501,
        SSM_TC10 = 601,
        SSM_TS10 = 701,

        SSM_GB10 = 801,
        SSM_GB11 = 802,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        Platform = 803,
    };

    /// <summary>
    /// These are ordinals rather than channel counts. RECORDING_8CH is 4, not 8, so the channel
    /// count must be looked up and not taken from the value.
    /// </summary>
    public enum LICENSE_TYPE
    {
        // 기본 지원 기능
        NONE = 0x00000000,
        SSM_CORE = 0x00000001,    // 기본 SSM Software 설치를 위한 Core 라이센스. 1개의 라이센스 당, 1대의 SSM 설치 가능.
        RECORDING_1CH = 0x00000002,    // 1채널 X SSM 1개 설치 가능. 
        RECORDING_4CH = 0x00000003,    // 4채널 X SSM 1개 설치 가능. 
        RECORDING_8CH = 0x00000004,    // 8채널 X SSM 1개 설치 가능. 
        RECORDING_16CH = 0x00000005,    // 16채널 X SSM 1개 설치 가능. 
        RECORDING_32CH = 0x00000006,    // 32채널 X SSM 1개 설치 가능. 
        RECORDING_64CH = 0x00000007,    // 64채널 X SSM 1개 설치 가능. 
    };


    /// <summary>
    /// 로딩 처리 형태
    /// </summary>
    public enum LOADING_STYLE
    {
        STATIC = 0x00000000, // 정적
        BOOLEAN_FLAG = 0x00000001, // Boolean Flag
        COUNTER = 0x00000002, // Counter
    };

    /// <summary>
    /// 이벤트 로그 타입
    /// </summary>
    public enum LOG_TYPE : uint
    {
        NONE = 0x00000000,

        /// <summary>
        /// MULTISELECT is 1, which is below every category base, so it cannot collide with a real
        /// log code.
        /// </summary>
        MULTISELECT = 0x00000001, // 클라이언트 멀티 선택시 일부 로그만 선택

        USER = 0x000003E8,
        LOG_IN = 0x000003E9,
        LOG_OUT = 0x000003EA,

        SYSTEM = 0x000007D0,
        SYSTEM_START = 0x000007D1,
        SYSTEM_STOP = 0x000007D2,
        CONFIG_ENTER = 0x000007D3,
        CONFIG_EXIT = 0x000007D4,
        CONFIG_INITIALIZE = 0x000007D5,
        CONFIG_IMPORT = 0x000007D6,
        CONFIG_EXPORT = 0x000007D7,
        COMPOSITE_EVENT = 0x000007D8,
        SYSTEM_MESSAGE_EVENT = 0x000007D9,

        DEVICE = 0x00000BB8,
        CONNECT = 0x00000BB9,
        DISCONNECT = 0x00000BBA,
        /// <summary>
        /// 0xBBB is skipped, so codes in this block are not contiguous and must not be generated by
        /// incrementing.
        /// </summary>
        DISK_FULL = 0x00000BBC,
        DISK_FAIL = 0x00000BBD,
        RECORD_START = 0x00000BBE,
        RECORD_STOP = 0x00000BBF,
        BACKUP_START = 0x00000BC0,
        BACKUP_STOP = 0x00000BC1,
        MEDIA_COVERT = 0x00000BC2,
        CAMERA_OFF = 0x00000BC3,
        NO_HDD = 0x00000BC4,        // 시스템 부팅시 HDD가 없을때.
        BEING_UPDATED = 0x00000BC5, // 본사 Software 개발에서 파일 읽기 수정 쓰기 처리 중 SVM 서버를 사용(예: 미디어게이트웨이)하려는 경우 State.xml을 생성하여 이벤트로 기록함.

        RECORDING_FILTERING_START = 0x00000BC6,     // Controller에 레코딩 필터링 적용 시작. (Filter Server를 이용하여 기존 녹화 데이터 업로드)
        RECORDING_FILTERING_END = 0x00000BC7,     // Controller에 레코딩 필터링 적용 완료. (Filter Server를 이용하여 기존 녹화 데이터 업로드)

        FAN_STATUS_FAIL = 0x00000BC8,       // 녹화서버 스토리지에 Fan이 동작하지 않는 걸 감지하였습니다. 
        FAN_STATUS_RECOVER = 0x00000BC9,        // 녹화서버 스토리지의 Fan이 정상 동작하는 걸 감지하였습니다. 
        BATTERY_FAIL = 0x00000BCA,      // 녹화서버 스토리지에 Battery를 사용할 수 없음을 감지하였습니다. 배터리를 교체해주세요. 
        NETWORK_TRAFFIC_OVERFLOW = 0x00000BCB,      // 과도한 데이터 전송으로 인한 장애 발생. 
        NETWORK_TRAFFIC_RECOVER = 0x00000BCC,       // 데이터 전송 안정화로 인한 장애 회복. 
        OVERWRITE_DECODING = 0x00000BCD,        // 과도한 동시 재생(Decoding) 장애 (경고). 
        SYSTEM_SHUTDOWN = 0x00000BCF,       // 시스템 종료. 
        REBOOT_MANUALLY = 0x00000BD0,       // 리부트(수동 Restart) 시도. 
        REBOOT_UPGRADE = 0x00000BD1,        // 리부트(SW 업그레이드 이후 SYSTEM RESTART) 
        DEVICE_CONNECT_FAIL = 0x00000BD2,   // 카메라의 Health check 실패시 기록 (Device.config 파일)

        // ARB 이벤트: ARB Client가 서버에 Address를 등록하여 처리되는 이벤트
        ARB_FAILED = 0x00000BD3, // 제작자 이벤트 로그 
        ARB_FAILED_NO_RESPONSE = 0x00000BD4, // 카메라가 SSM 서버로 ARB 명령를 받아 녹화 시작에 실패 
        ARB_FAILED_NO_BACKUP_DATA = 0x00000BD5, // 카메라로 부터 백업 시도 명령에 대해 데이터를 업로드 받지 못한 경우
        ARB_FAILED_NO_SERVICE = 0x00000BD6, // 카메라의 경우 IP Adress는 있으나 ARB Service 가 실행되지 않음
        ARB_FAILED_DISK_FULL = 0x00000BD7, // 서버로 로그 업로드 실패(SD 카드 용량 부족일 경우) 
        ARB_FAILED_DEVICE_DISCONNECT = 0x00000BD8, // Group 사이트에서 Client와 Device 연결이 끊긴 경우 
        ARB_START = 0x00000BD9, // ARB Client와 서버 연결시도. (ARB Functions of Client Library)
        ARB_STOP = 0x00000BDA, // ARB Client와 서버 연결끊김 시도. (ARB Functions of Client Library)

        CODEC_CHANGED = 0x00000BDB, // Streaming Media Server의 Codec Configuration이 변경되는 경우(H.265)

        RAID_MODE_DISABLE = 0x00000BDC,         // RAID 모드 비활성화
        RAID_MODE_ENABLE = 0x00000BDD,      // RAID 모드 활성화
        RAID_SETUP_CHANGE = 0x00000BDE,     // RAID 구성 변경 RS20

        TEMPERATURE_SYSTEM_SHUTDOWN = 0x00000BDF, // System complete shutdown

        // 서버
        POWER_FAIL = 0x00000C1C,
        POWER_RECOVERY = 0x00000C1D,
        NETWORK_FAIL = 0x00000C1E,
        NETWORK_RECOVERY = 0x00000C1F,
        SERVER_SERVICE_START = 0x00000C20,
        SERVER_SERVICE_STOP = 0x00000C21,
        SYSTEM_TIME_CHANGED = 0x00000C22,
        SYSTEM_RESTART = 0x00000C23,
        SYSTEM_RESET = 0x00000C24,
        PROFILE_CHANGED = 0x00000C25,
        DISK_ADD = 0x00000C26,
        DISK_ERASE = 0x00000C27,
        RECORD_FAIL = 0x00000C28,
        DISK_THROUGHPUT_EXCEEDED = 0x00000C29,

        DUAL_POWER_STATUS_FAIL = 0x00000C2E, // 듀얼 파워 서플라이 상태 오류 소비자향 SSM SV20
        DUAL_POWER_STATUS_RECOVERED = 0x00000C2F, // 듀얼 파워 서플라이 상태 오류 정상화 (소비자향 SSM SV20)

        WARNING_SEND_BW_OVERLOAD = 0x00000C30, // Send Bandwidth overloaded
        WARNING_RECV_BW_OVERLOAD = 0x00000C31, // Receive(Record) Bandwidth overloaded

        /// <summary>
        /// 0xC83 is 3203, which is also within the device block, so a category test by thousands
        /// places RAID and HDD events under DEVICE.
        /// </summary>
        RAID_BUILD_CANCEL = 0x00000C83,
        RAID_BUILD_FAIL = 0x00000C84,
        RAID_REBUILD_START = 0x00000C85,
        RAID_REBUILD_END = 0x00000C86,
        RAID_REBUILD_FAIL = 0x00000C87,
        RAID_DEGRADED = 0x00000C88,
        RAID_ERROR = 0x00000C89,

        ISCSI_CONNECTED = 0x00000C8A,
        ISCSI_DISCONNECTED = 0x00000C8B,
        RAID_DEVICE_ADD_FAIL = 0x00000C8C,
        RAID_DEVICE_ADD = 0x00000C8D,
        RAID_REC_RESTRICTION = 0x00000C8E,
        HDD_FORMAT = 0x00000C8F,
        HDD_ERROR = 0x00000C90,
        HDD_COUNT_CHANGED = 0x00000C91,
        HDD_ALLOC = 0x00000C92,
        HDD_DEALLOC = 0x00000C93,

        /// <summary>
        /// The camera block runs from 0xFA0 (4000) up to 0xFF3 (4083).
        /// </summary>
        CAMERA = 0x00000FA0,
        MOTION_DETECT = 0x00000FA1,
        VIDEO_LOSS = 0x00000FA2,
        VIDEO_LOSS_END = 0x00000FA3,
        IV_DETECT = 0x00000FA4,
        IV_PASSING = 0x00000FA5,
        IV_ENTERING = 0x00000FA6,
        IV_EXITING = 0x00000FA7,
        IV_APPEARING = 0x00000FA8,
        IV_DISAPPEARING = 0x00000FA9,
        IV_SCENE_CHANGE = 0x00000FAA,
        IV_TRACKING = 0x00000FAB,
        IV_FACE_DETECTING = 0x00000FAC,
        IV_ILLEGAL_PARKING = 0x00000FAD,
        IV_CROWDING = 0x00000FAE,
        IV_WRONG_WAY = 0x00000FAF,
        AUDIO_DETECTION = 0x00000FB0,
        CAMERA_CONNECT_FAIL = 0x00000FB1,
        CAMERA_CONNECT = 0x00000FB2,
        CAMERA_DISCONNECT = 0x00000FB3,
        ARB_RECORD_START = 0x00000FB4,  // Controller는 녹화 서버가 ARB 발생 시 이벤트 로그를 return, 만약 녹화서버가 이벤트 로그를 보내지 못하였을 경우, Controller가 이벤트로그 생성. 
        ARB_RECORD_STOP = 0x00000FB5,
        SDCARD_FULL = 0x00000FB6,
        SDCARD_FAIL = 0x00000FB7,

        VA_ZONE_DWELLTIME = 0x00000FB8,
        VA_ZONE_OCCUPANCY = 0x00000FB9,

        USER_CAMERA_CAPTURE = 0x00000FBA,
        USER_CAMERA_PRINT = 0x00000FBB,
        USER_CAMERA_BACKUP_START = 0x00000FBC,
        USER_CAMERA_BACKUP_END = 0x00000FBD,
        USER_CAMERA_LOCALRECORDING_START = 0x00000FBE,
        USER_CAMERA_LOCALRECORDING_END = 0x00000FBF,
        USER_CAMERA_PTZ = 0x00000FC0,

        NO_SDCARD = 0x00000FC1,

        SD_CARD_STORAGE_ERR = 0x00000FC2,
        SD_CARD_RECORDING_ERR = 0x00000FC3,
        SD_CARD_ADD = 0x00000FC4,
        SD_CARD_REMOVE = 0x00000FC5,
        SD_CARD_FORMAT = 0x00000FC6,

        NAS_FORMAT = 0x00000FC7,
        NAS_FAIL = 0x00000FC8,
        NAS_FULL = 0x00000FC9,
        NAS_CONNECT = 0x00000FCA,
        NAS_DISCONNECT = 0x00000FCB,
        DEFOCUSED = 0x00000FCC,

        // 지능형 영상 분석 이벤트 11개
        ASSET_PROTECTION = 0x00000FCD,
        CAMERA_TEMPERING = 0x00000FCE,
        CROWD_DETECTION = 0x00000FCF,
        LOITERING = 0x00000FD0,
        OCCUPANCY = 0x00000FD1,
        STERILE_ZONE = 0x00000FD2,
        STOPPED_VEHICLE = 0x00000FD3,
        SUSPICIOUS_OBJECT = 0x00000FD4,
        THERMAL_CAMERA = 0x00000FD5,
        VEHICLE_TAILGATING = 0x00000FD6,
        DAT_START = 0x00000FD7,
        DAT_STOP = 0x00000FD8,
        IV_INTRUSION = 0x00000FD9,
        IV_LOITERING = 0x00000FDA,

        FOG_DETECTION = 0x00000FDB, // Fog Detection
        AUDIO_ANALYTICS_SCREAM = 0x00000FDC, // Scream
        AUDIO_ANALYTICS_GUNSHOT = 0x00000FDD, // Gunshot
        AUDIO_ANALYTICS_EXPLOSION = 0x00000FDE, // Explosion
        AUDIO_ANALYTICS_GLASSBREACK = 0x00000FDF, // GlassBreak

        TEMPERATURE_CHANGE_DETECTION_OCCUR = 0x00000FE0, // 온도 변화 감지 발생
        SHOCK_DETECTION_OCCUR = 0x00000FE1,
        USER_CAMERA_PLAYBACK_START = 0x00000FE2, // 재생 시작
        USER_CAMERA_PLAYBACK_STOP = 0x00000FE3, // 재생 중지

        /// <summary>
        /// 0xFE4 is skipped here as well.
        /// </summary>
        LOW_REC_FPS_OCCUR = 0x00000FE5,        // RecordingFPS 이벤트 발생

        OBJECT_DETECTION_OCCUR_PERSON = 0x00000FE6, // 사람 검지 이벤트 발생
        OBJECT_DETECTION_OCCUR_VEHICLE = 0x00000FE7, // 차량 검지 이벤트 발생
        OBJECT_DETECTION_OCCUR_FACE = 0x00000FE8, // 얼굴 검지 이벤트 발생
        OBJECT_DETECTION_OCCUR_LICENSEPLATE = 0x00000FE9, // 번호판 검지 이벤트 발생

        MASK_DETECTION_OCCUR = 0x00000FEA, // 마스크 검지 이벤트 발생
        IV_BODY_TEMPERATURE_DETECTION = 0x00000FEB, // 체온 감지 이벤트 발생

        USER_CAMERA_LIVE_START = 0x00000FEC, // Live 영상 시작
        USER_CAMERA_LIVE_STOP = 0x00000FED, // Live 영상 중지

        OCCUPANCY_MONITORING_OVER = 0x00000FEE, // 점유율 모니터링 영역 설정 초과
        OCCUPANCY_MONITORING_UNDER = 0x00000FEF, // 점유율 모니터링 영역 설정 이하

        PARKING_DETECTION_OCCUR = 0x00000FF0, // 주차 영역 내 객체 이벤트 발생

        SOCIAL_DISTANCING_VIOLATION = 0x00000FF1, // 사회적 거리두기
        INTERCOM_CALL_REQUEST_OCCUR = 0x00000FF2, // 인터콤 호출 이벤트 발생
        INTERCOM_TAMPERING_SWITCH_OCCUR = 0x00000FF3, // 인터콤 탬퍼링 스위치 이벤트 발생


        SENSOR = 0x00001388,
        ALARM_IN = 0x00001389,

        /// <summary>
        /// 0x157C is 5500, inside the 5000 sensor block next to SENSOR.
        /// </summary>
        INTRUSION_DETECT = 0x0000157C,
        ID_BURGLARY_ALARM = 0x0000157D,

        /// <summary>
        /// 0x1770 is 6000, its own alarm-out block.
        /// </summary>
        ALARM_OUT = 0x00001770,
        ALARM_OUT_ON = 0x00001771,
        ALARM_OUT_OFF = 0x00001772,

        /// <summary>
        /// 0x1B58 is 7000, the failover block.
        /// </summary>
        ACTIVE_ACTIVE_FAILOVER = 0x00001B58,
        FAILOVER_SUCCEEDED = 0x00001B59,
        FAILOVER_FAILED = 0x00001B5A,
        FAILBACK_SUCCEEDED = 0x00001B5B,
        FAILBACK_FAILED = 0x00001B5C,

        /// <summary>
        /// 0x1F40 is 8000. The access-control block also contains the door sub-block starting at
        /// 0x1FA4 (8100) and the intercom sub-block starting at 0x2008 (8200).
        /// </summary>
        ACCESS_CONTROL = 0x00001F40,
        AC_INPUT_SIGNAL_OCCURED = 0x00001F41,
        AC_INPUT_SIGNAL_RELEASED = 0x00001F42,
        AC_SYSTEM_SETUP_MODE = 0x00001F43,
        AC_INPUT_DISCONNECTED = 0x00001F44,

        WAC_TAMPERSWITCH_SIGNAL_OCCURED = 0x00001F45,
        WAC_TAMPERSWITCH_SIGNAL_RELEASED = 0x00001F46,
        WAC_TAMPERSWITCH_ALARM_OCCURED = 0x00001F47,
        WAC_TAMPERSWITCH_ALARM_CLEARED = 0x00001F48,
        WAC_FAILURE_SIGNAL_OCCURED = 0x00001F49,
        WAC_FAILURE_SIGNAL_RELEASED = 0x00001F4A,
        WAC_FAILURE_ALARM_OCCURED = 0x00001F4B,
        WAC_FAILURE_ALARM_CLEARED = 0x00001F4C,
        WAC_BATTERY_FAILURE_SIGNAL_OCCURED = 0x00001F4D,
        WAC_BATTERY_FAILURE_SIGNAL_RELEASED = 0x00001F4E,
        WAC_BATTERY_FAILURE_ALARM_OCCURED = 0x00001F4F,
        WAC_BATTERY_FAILURE_ALARM_CLEARED = 0x00001F50,
        WAC_ACESS_CONTROL_DEVICE_CONNECTED = 0x00001F51,
        WAC_ACESS_CONTROL_DEVICE_DISCONNECTED = 0x00001F52,
        WAC_INPUT_POINT_ALARM_CLEARED = 0x00001F53,
        WAC_READER_TAMPER_OCCURRED = 0x00001F54, // AccessDeniedUnknownUid
        WAC_READER_TAMPER_RELEASED = 0x00001F55, // AccessDeniedCardOrPinDeleted

        AC_DOOR = 0x00001FA4,
        AC_ACCESS_GRANTED = 0x00001FA5,
        AC_ACCESS_DENIED = 0x00001FA6,
        AC_INVALID_TIME_SCHEDULE = 0x00001FA7,
        AC_ANTIPASS_BACK_ENTRY = 0x00001FA8,
        AC_ANTIPASS_BACK_EXIT = 0x00001FA9,
        AC_INVALID_PASSWORD = 0x00001FAA,
        AC_ACCESS_DOOR_ERROR = 0x00001FAB,
        AC_BIOMETRIC_ERROR = 0x00001FAC,
        AC_DURESS_ALARM = 0x00001FAD,
        AC_ARM = 0x00001FAE,
        AC_DISARM = 0x00001FAF,
        AC_OVERTIME_DOOR_OPENED = 0x00001FB0,
        AC_OVERTIME_DOOR_CLOSED = 0x00001FB1,
        AC_FORCED_DOOR_OPENED = 0x00001FB2,
        AC_2Men_TIME = 0x00001FB3,
        AC_ACCESS_TRIAL_WHILE_ARMED = 0x00001FB4,
        AC_IO_STATUS_CHANGE = 0x00001FB5,

        WAC_GRANT_ACCESS_EXTENDED = 0x00001FB6,
        WAC_GRANT_ELEVATOR_ACCESS = 0x00001FB7,
        /// <summary>
        /// 0x1FB8 is skipped between these two codes.
        /// </summary>
        WAC_DENY_ACCESS_UNKNOWN_READER = 0x00001FB9,
        WAC_DENY_ACCESS_CARDORPIN_DELETED = 0x00001FBA,
        WAC_DENY_ACCESS_DOOR_GROUP_OR_SCHEDULE_NOT_CONFIGURED = 0x00001FBB,
        WAC_DENY_ACCESS_CARD_NOT_ACTIVE = 0x00001FBC,
        WAC_ANTIPASSBACK_VIOLATED = 0x00001FBD,
        WAC_REX_SWITCH_SIGNAL_OCCURED = 0x00001FBE,
        WAC_REX_SWITCH_SIGNAL_RELEASED = 0x00001FBF,
        WAC_REX_SWITCH_ALARAM_OCCURED = 0x00001FC0,
        WAC_REX_SWITCH_ALARAM_CLEARED = 0x00001FC1,
        WAC_DOOR_SWITCH_SIGNAL_OCCURED = 0x00001FC2,
        WAC_DOOR_SWITCH_SIGNAL_RELEASED = 0x00001FC3,
        WAC_DOOR_SWITCH_ALARAM_OCCURED = 0x00001FC4,
        WAC_DOOR_SWITCH_ALARAM_CLEARED = 0x00001FC5,
        WAC_DOOR_FORCED_ALARAM_RELEASED = 0x00001FC6,
        WAC_ACCESS_GRANTED_ROLE_BASED = 0x00001FC7,
        WAC_ACCESS_DENIED_ROLE_BASED_ACCESS_RULE = 0x00001FC8,
        WAC_ACCESS_DENIED_ROLE_SEQUENCE_VIOLATION = 0x00001FC9,

        STENTOFON = 0x00002008,
        STNT_STATION_BUSY = 0x00002009,
        STNT_STATION_FREE = 0x0000200A,
        STNT_CALL_CONNECT = 0x0000200B,
        STNT_CALL_DISCONNECT = 0x0000200C,
        STNT_CALL_REQUEST = 0x0000200D,
        STNT_IO_STATUS_CHANGE = 0x0000200E,
        STNT_STATION_OFF = 0x0000200F,


        /// <summary>
        /// 0x2328 is 9000, and EPOS at 0x238C is 9100 within the same thousand.
        /// </summary>
        VA = 0x00002328,
        VA_DWELL_TIME_ZONE1 = 0x00002329,
        VA_DWELL_TIME_ZONE2 = 0x0000232A,
        VA_DWELL_TIME_ZONE3 = 0x0000232B,
        VA_OCCUAPNCY_TIME_ZONE1 = 0x0000232C,
        VA_OCCUAPNCY_TIME_ZONE2 = 0x0000232D,
        VA_OCCUAPNCY_TIME_ZONE3 = 0x0000232E,

        EPOS = 0x0000238C,
        EPOS_OCCUR = 0x0000238D,

        /// <summary>
        /// 0x2710 is 10000; later blocks are 15100 (ANPR), 17100 (emergency bell) and 18100
        /// (elevator).
        /// </summary>
        EXTERNAL = 0x00002710,

        ANPR_EVENT = 0x00003AFC,
        ANPR_NR = 0x00003AFD,
        ANPR_WL = 0x00003AFE,
        ANPR_BL = 0x00003AFF,

        EMERGENCYBELL = 0x000042CC,
        EMERGENCYBELL_EVENT = 0x000042CD,
        EMERGENCYBELL_CLOSE = 0x000042CE,

        ELEVATOR_SUNGBIN = 0x000046B4,
        ELEVATOR_SUNGBIN_EVENT = 0x000046B5,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        ANPR_TP = 18102,
        BODY_TEMPERATURE_DETECTION_OCCUR = 18103,
        CAMERA_MODIFICATION = 18104,
        CAMERA_REGISTER = 18105,
        CAMERA_SCENE_BLOCKED = 18106,
        CAMERA_SCENE_SATURATED = 18107,
        CAMERA_SCENE_TOO_DARK = 18108,
        CAMERA_UNREGISTER = 18109,
        CGI_CMD_EXECUTED = 18110,
        CGI_EXECUTED = 18111,
        CHANNEL_EXPIRATION = 18112,
        COMMUNICATIONS_WITH_VI_AGENT_DOWN = 18113,
        DENSELY_CROWDED_AREA_DETECTED = 18114,
        DEVCTR_DO_EXECUTED = 18115,
        DEVICE_MODIFICATION = 18116,
        DEVICE_REGISTER = 18117,
        DEVICE_UNREGISTER = 18118,
        END_OF_TRAFFIC_CONGESTION = 18119,
        GROUPED_PEOPLE_DETECTED = 18120,
        LOGIN_FAIL = 18121,
        LOG_CAM_MANUAL_REC = 18122,
        LOG_PLAY_MANUAL_RECORDING_STOP = 18123,
        LOG_START_RECORD = 18124,
        LOG_TYPE_AUDIO_ANALYTIC_AUDIO_DETECTION = 18125,
        LOG_TYPE_AUDIO_ANALYTIC_EXPLOSION_DETECTION = 18126,
        LOG_TYPE_AUDIO_ANALYTIC_GLASS_BREAK_DETECTION = 18127,
        LOG_TYPE_AUDIO_ANALYTIC_GUNSHOT_DETECTION = 18128,
        LOG_TYPE_AUDIO_ANALYTIC_SCREAM_DETECTION = 18129,
        LOG_TYPE_BEEP_TONE = 18130,
        LOG_TYPE_DECODER_OVERWRITE_DECODING = 18131,
        LOG_TYPE_INFO_BEING_FACTORY_RESET = 18132,
        LOG_TYPE_INFO_BEING_UPDATE = 18133,
        LOG_TYPE_INFO_DATA_STORAGE = 18134,
        LOG_TYPE_INFO_UPDATE_MODE_BEGINS = 18135,
        LOG_TYPE_INFO_UPDATE_MODE_COMPLETED = 18136,
        LOG_TYPE_POS_KEYWORD = 18137,
        LOG_TYPE_PTZ_RUN = 18138,
        LOG_TYPE_RAID_BUILD_CANCEL = RAID_BUILD_CANCEL,
        LOG_TYPE_RAID_BUILD_FAIL = RAID_BUILD_FAIL,
        LOG_TYPE_RAID_BUILD_FINISHED = 18139,
        LOG_TYPE_RAID_BUILD_START = 18140,
        LOG_TYPE_RAID_CONFIG_CHANGED = 18141,
        LOG_TYPE_RAID_DEGRADED = RAID_DEGRADED,
        LOG_TYPE_RAID_ENABLED = 18142,
        LOG_TYPE_RAID_FAIL = 18143,
        LOG_TYPE_SENSOR_NETWORK_INPUT_CHANGED = 18144,
        LOG_TYPE_STORAGE_ENCRYPT_BLOCK = 18145,
        LOG_TYPE_STORAGE_RECORDING_BLOCK = 18146,
        LOG_TYPE_SYSTEM_CONFIG_CHANGED_BY_MEDIA_API_EVENT = 18147,
        LOG_TYPE_SYSTEM_DAY_NIGHT_CHANGED = 18148,
        LOG_TYPE_SYSTEM_FAN_ERROR = 18149,
        LOG_TYPE_SYSTEM_FAN_NORMAL = 18150,
        LOG_TYPE_SYSTEM_RECORDING_END = 18151,
        LOG_TYPE_SYSTEM_RECORDING_START = 18152,
        LOG_TYPE_SYSTEM_RECORD_DISK_ADD = 18153,
        LOG_TYPE_SYSTEM_RECORD_RAID_ADD = 18154,
        LOG_TYPE_SYSTEM_SMOKE_DETECTION = 18155,
        LOG_TYPE_SYSTEM_SMPS_ERROR = 18156,
        LOG_TYPE_SYSTEM_SMPS_NORMAL = 18157,
        LOG_TYPE_VIDEO_ANALITYC_MOTION_DETECTION = 18158,
        LOG_TYPE_VIDEO_ANALITYC_TAMPERING_DETECTION = 18159,
        LOG_TYPE_VIDEO_ANALYTIC_APPEARING_DETECTION = 18160,
        LOG_TYPE_VIDEO_ANALYTIC_DISAPPEARING_DETECTION = 18161,
        LOG_TYPE_VIDEO_ANALYTIC_ENTERING_DETECTION = 18162,
        LOG_TYPE_VIDEO_ANALYTIC_EXITING_DETECTION = 18163,
        LOG_TYPE_VIDEO_ANALYTIC_INTRUSION_DETECTION = 18164,
        LOG_TYPE_VIDEO_ANALYTIC_LOITERING_DETECTION = 18165,
        LOG_TYPE_VIDEO_ANALYTIC_PASSING_DETECTION = 18166,
        LOG_TYPE_VIDEO_ANALYTIC_PRETRACK = 18167,
        LOG_TYPE_VIDEO_ANALYTIC_SCENE_DEFOCUS_DETECTION = 18168,
        LOG_TYPE_VIDEO_ANALYTIC_SCENE_FOG_DETECTION = 18169,
        LOG_TYPE_VIDEO_BATTARY_SHORT = 18170,
        LOG_TYPE_VIDEO_CHANNEL_SD_RECORDING_FAIL = 18171,
        LOG_TYPE_VIDEO_CHANNEL_SD_RECORDING_OVERFLOW = 18172,
        LOG_TYPE_VIDEO_DEVICE_FILTER_OFF = 18173,
        LOG_TYPE_VIDEO_DEVICE_FILTER_ON = 18174,
        LOG_TYPE_VIDEO_RECORD_FRAME_DROP = 18175,
        LOG_TYPE_VIDEO_SENSOR_SCENE_FACE_DETECT = 18176,
        LOG_TYPE_VIDEO_SUMMARY_EVENT_ALARM = 18177,
        LOITERING_PERSON_DETECTED = 18178,
        LOW_FRAME_RATE = 18179,
        LT_BOOKMARK_DELETE = 18180,
        LT_BOOKMARK_SHARE = 18181,
        LT_BOOKMARK_UPDATE = 18182,
        LT_CLOSED = 18183,
        LT_DEVICE_EXPORT_START = 18184,
        LT_DEVICE_EXPORT_STOP = 18185,
        LT_DEVICE_LIVE_START = 18186,
        LT_DEVICE_LIVE_STOP = 18187,
        LT_DEVICE_PLAYBACK_CONTROL = 18188,
        LT_DEVICE_PLAYBACK_START = 18189,
        LT_DEVICE_PLAYBACK_STOP = 18190,
        LT_OPENED = 18191,
        LT_SVR_LOGIN = 18192,
        LT_SVR_LOGOUT = 18193,
        LT_USER_LOGIN = 18194,
        MOVING_PERSON_DETECTED = 18195,
        MS_HDD_ALLOC = 18196,
        MS_HDD_DEALLOC = 18197,
        NULL = 18198,
        NVR_REC_EVENT_RECORD = 18199,
        OBJECT_LIGHTING_DETECTED = 18200,
        PERSON_CROSSING_LINE_DETECTED = 18201,
        REMOVAL_OF_PROTECTED_ASSET_DETECTED = 18202,
        RULE_FAILED_TO_DETECT_WITHIN_SPECIFIED_TIME = 18203,
        SERVER_MODIFICATION = 18204,
        SERVER_REGISTER = 18205,
        SERVER_UNREGISTER = 18206,
        SERVICE_CRITICAL = 18207,
        STOPPED_VEHICLE_DETECTED = 18208,
        STWLT_AUDIO_DEVICE_EVENT = 18209,
        STWLT_LIVE = 18210,
        STWLT_OBJECT = 18211,
        SUSPICIOUS_OBJECT_DETECTED = 18212,
        TAILGATING_PERSON_DETECTED = 18213,
        TAILGATING_VEHICLE_DETECTED = 18214,
        TRAFFIC_CONGESTION_DETECTED = 18215,
        TYPE_IRIS = 18216,
        TYPE_VIRTUALPAN = 18217,
        UI_LOCK = 18218,
        USERTYPE_CREATE_OBJECT = 18219,
        USERTYPE_DELETE_OBJECT = 18220,
        USERTYPE_UPDATE_OBJECT = 18221,
        USER_CAMERA_PLAYBACK_CONTROL = 18222,
        USER_CHANGE_CAMERA_RECORD_SETTING = 18223,
        USER_CHANGE_DISK_SETTING = 18224,
        USER_LIVE_MONITORING_BY_LAYOUT = 18225,
        USER_LOCK = 18226,
        USER_NO_PERMISSION = 18227,
        VEHICLE_CROSSING_LINE_DETECTED = 18228,
        VEHICLE_MOTION_DETECTED = 18229,
        VIDEO_EVENT = 18230,
        VIDEO_EVENT_END = 18231,
        VIDEO_TRANSMISSION_TERMINATED = 18232,
        _SOURCE_TYPE_CH = 18233,
        _SOURCE_TYPE_DEV = 18234,
        _SOURCE_TYPE_DIRECTINPUT = 18235,
        _SOURCE_TYPE_IN = 18236,
        _SOURCE_TYPE_OUT = 18237,
        _SOURCE_TYPE_SMARTINPUT = 18238,
        _SOURCE_TYPE_SUBTYPE = 18239,
        _SOURCE_TYPE_SWITCH = 18240,
    };

    /// <summary>
    /// Bit flags, so several UI parts can be selected in one value, for example TITLE_BAR |
    /// TOP_MENU = 0x05.
    /// </summary>
    public enum LOOK_CAP
    {
        NONE = 0x0,
        TITLE_BAR = 0x00000001,
        LOGIN_MENU = 0x00000002,
        TOP_MENU = 0x00000004,
        LEFT_TAB = 0x00000008,
        BOTTOM_LIST = 0x00000010,
    };

    /// <summary>
    /// 서비스 종류
    /// </summary>
    public enum MAN_TYPE
    {
        NONE = 0x00000000,
        SYSTEM_MAN = 0x00000001, // System Manager : (EXE(OK), Library(OK), OCX(NO)) :::: Library 가 Ocx를 상속 받았음.
        DATA_MAN = 0x00000002, // DATA Manager : (EXE(NO), Library(NO), OCX(OK)) :::: OCX만 있음.
        MEDIA_MAN = 0x00000003,
        VMG_CTRL_MAN = 0x00000004,
        TRANSACTION_MAN = 0x00000005, // Transaction Manager : (EXE(NO), Library(OK), OCX(OK))  :::: Ocx 만 상속받고, Configuration 을 사용 중 이므로 외부에서 EXE를 생성할 필요가 없는 구조.
        CONTROL_DEVICE_MAN = 0x00000006, // ControlDevice Manager : (EXE(NO), Library(OK), OCX(OK))  :::: Another Library

        // 서비스 영역
        CONFIG_MAN = 0x00000100,
        LIVE_VIEW_MAN = 0x00000200,
        EVENT_VIEW_MAN = 0x00000220,
        SEARCH_VIEW_MAN = 0x00000240,
        GOOGLEMAP_VIEW_MAN = 0x00000260,
        RETAIL_VIEW_MAN = 0x00000280,
        PLUGIN_VIEW_MAN = 0x00000300,
        CLIENT_SDK_MAN = 0x00000320,
        PLUGIN_VIEW2_MAN = 0x00000340,
        SETUP_VIEW_MAN = 0x00000380,

        /// <summary>
        /// These follow SETUP_VIEW_MAN (0x380) by one, so they still sit inside the 0x3xx view
        /// range.
        /// </summary>
        NOTICE_MAN = 0x00000381,        // 점검사전알림창 
        INSTANT_MAN = 0x00000382, // Instant Replay
        DASHBOARD_MAN = 0x00000383, // 대시보드
        RESEVERD = 0x00000393,      // 여분


        // VMD 서비스
        VMD_VIEW_MAN = 0x00000400,
        VMD_AGENT_MAN = 0x00000420,

        // Schedule Backup
        SB_DEVICE_MAN = 0x00000500,        // Schedule Backup Device Manager
        SB_DATA_MAN = 0x00000501,            // Schedule Backup Data Service

        SCHEDULE_BACKUP_MAN = 0x00000502,        // Schedule Backup Manager
        BACKUP_MAN = 0x00000503,
        ONETIME_SCHEDULE_BACKUP_MAN = 0x00000504,        // OneTime Schedule Backup
        MASKING_BACKUP_MAN = 0x00000505,        // Masking Backup Manager


        // System Manager
        SM_MAN = 0x00001000,        // System Manager
        CONSOLE_MAN = 0x00001001,        // Console Manager(ManagerPanel):   Open Console에서 리스닝 클라이언트의 터널링을 처리하는 소켓
        RTSPSERVER_MAN = 0x00001002,        // RTSP Server
        DEVICE_MAN = 0x00001003,        // Device Manager
        METADATA_MAN = 0x00001004,
        WEBSERVER_MAN = 0x00001006,        // Web server (added from 3.0.0 version)(WEB클라이언트 3.0 신규버전을 지원하기 위함)

        // SVM Service Manager
        SVM_AGENT_MAN = 0x00001100,        // SVM Agent Service Manager        
        SVM_PROXY_MAN = 0x00001101,        // SVM Proxy Forwarding Manager
        SVMS_PROXY_MAN = 0x00001102,        // SVM Stream Proxy Manager
        SVMS_STUB_MAN = 0x00001103,        // SVM Stream Proxy Stub Manager
        SVM_MANAGER_MAN = 0x00001104,        // SVM Manager Service Manager
        SVM_SERVER_MAN = 0x00001105,        // SVM Server Service Manager
        // Names other parts use (appended; "= NAME" marks another name of that member).
        AGENT_MAN = 4358,
        ANALYSIS = 4359,
        ANALYTIC_ENGINE = 4360,
        ANPR = 4361,
        CHANNEL_MAN = DEVICE_MAN,
        CLIENT = 4363,
        CLIENT_MAN = CONSOLE_MAN,
        CMS = SM_MAN,
        COMMON_MONITOR = 4366,
        CONFIG = 4367,
        CONTROL = DEVICE_MAN,
        CORE = 4369,
        CTRL = DEVICE_MAN,
        DB = 4371,
        DB_MODULE = 4372,
        DB_PROXY = 4373,
        DLL_MEDIASERVER = DEVICE_MAN,
        DLL_SYSTEM = SYSTEM,
        DevMan = DEVICE_MAN,
        EVENT = 4377,
        EXPORT = 4378,
        EXTERNAL = DB_MODULE,
        EXTERNAL_TRANSFER = 4380,
        GATEWAY = 4381,
        GW_MANAGER = DEVICE_MAN, // 014 OnTalkMediaData: talk audio goes where talk control goes (Req_TalkAction/Req_MediaTalk -> MAN_MEDIA_CONTROL)
        GW_Man = SM_MAN,
        HGW = 4384,
        ICON = 4385,
        INTERNETSVC = 4386,
        LOG = 4387,
        LOG_MAN = 4388,
        LOG_SVC = 4389,
        MANAGEMENT_LAYER = SYSTEM, // 010 CsServerMan's hub lookup = SystemMan's inputs/sinks (MAN_SYSTEM)
        MAN_ALERT = 4391,
        MAN_ATM = 4392,
        MAN_CCTV_W2K_PROCESS = 4393,
        MAN_CHANNEL = 4394,
        MAN_CLIENT = 4395,
        MAN_CONNECTION = MON_MODULE, // 007 device-side destinations (device connect, PTZ, alarm out, records) = the media-gateway client (013)
        MAN_CONTROL = 4397,
        MAN_DATABASE = MON_MODULE,
        MAN_DEALER = 4399,
        MAN_DEV = 4400,
        MAN_DEVICE = 4401,
        MAN_DEVICE_STREAMING = DEVICE_MAN,
        MAN_DEV_AUTH = 4403,
        MAN_EVENT_RULE_MAP = 4404,
        MAN_FULLSCREEN_VIEWER = 4405,
        MAN_LICENSE = SM_MAN,
        MAN_MAIN_ID = 4407,
        MAN_MASTER = 4408,
        MAN_MEDIA_CONTROL = DEVICE_MAN,
        MAN_NET = 4410,
        MAN_NONE = NONE,
        MAN_NOTIFY = SM_MAN,
        MAN_OS_COMMUNICATION = CONSOLE_MAN,
        MAN_PROTOCOL_ID = DEVICE_MAN,
        MAN_PTZ_CONTROL = DEVICE_MAN,
        MAN_RECORDSET = DB_MODULE,
        MAN_RTSP = DEVICE_MAN, // 014 SystemMan.UpdateObject sends device work here (update/delete object, DDNS, PTZ: "RtspMan" = the device streaming side); events to the RTSP server use MAN_TYPE_RTSP
        MAN_SPLUNKER = 4417,
        MAN_SYSTEM = SYSTEM, // SystemMan (014): its own type SYSTEM and its inputs/sinks MAN_SYSTEM are one
        MAN_SYSTEM_ID = SYSTEM,
        MAN_SYSTEM_SERVICE = SYSTEM,
        MAN_TIMER_ID = 4421,
        MAN_TOT = 4422,
        MAN_TYPE_AGENT2 = MON_MODULE,
        MAN_TYPE_CORESERVER = 4424,
        MAN_TYPE_DATA_SERVICE = SYSTEM,
        MAN_TYPE_DEV = DEVICE_MAN,
        MAN_TYPE_DIRECTOR = 4427,
        MAN_TYPE_ETC = 4428,
        MAN_TYPE_MASTER = 4429,
        MAN_TYPE_MEDIA = MON_MODULE,
        MAN_TYPE_MEDIA_PROVIDER = 4431,
        MAN_TYPE_REAL = MON_MODULE,
        MAN_TYPE_RECORDER = MON_MODULE,
        MAN_TYPE_RTSP = RTSPSERVER_MAN,
        MAN_TYPE_SYSTEM = SYSTEM,
        MAN_TYPE_SYSTEM_SINK = SM_MAN,
        MAN_TYPE_UNKNOWN = NONE,
        MAN_TYPE_WEB = WEBSERVER_MAN,
        MAN_UI = 4439,
        MAN_UNKNOWN = NONE,
        MAN_VIDEO_COLLECT = CONSOLE_MAN,
        MAN_VIEWER = 4442,
        MAN_VIEWER_MAP = 4443,
        MAN_VMD = 4444,
        MAN_WEBRTC = 4445,
        MAN_WEB_SERVER = DB_MODULE,
        MEDIA = MON_MODULE,
        MEDIAGATEWAY = DEVICE_MAN,
        MEDIAGW = MON_MODULE,
        MEDIATALK = 4450,
        MEDIA_SERVER = CONSOLE_MAN, // 010 CsServerMan: own type MEDIA_SERVER, input/sink SSM_MAN_SYSTEM, 014 requests SESSION
        MEDIA_SERVER_MAN_MAIN = 4452,
        MM = MON_MODULE,
        MONITORING = 4454,
        MON_MODULE = 4455,
        MSCOMM = 4456,
        MT_BVR01_ACCESSMANAGEMENTDOWNLOAD = 4457,
        Management = SM_MAN,
        MiscMan = CONSOLE_MAN,
        NONE_TYPE = NONE,
        NONMAN = NONE,
        OMNICALL = 4462,
        PLAYBACK = 4463,
        RECORDSYSTEM_MAN = SYSTEM,
        RIGHTS = 4465,
        RS_REQUEST = 4466,
        RS_STREAM = 4467,
        RTSP = RTSPSERVER_MAN,
        SCR = SYSTEM,
        SCREEN = 4470,
        SESSION = CONSOLE_MAN,
        SETTING = 4472,
        SITE = 4473,
        SM = 4474,
        SSM_MAN_SYSTEM = CONSOLE_MAN,
        SYS = SYSTEM,
        SYSTEM = 4477,
        SYSTEM_MANAGER = SM_MAN,
        TEMP = 4479,
        TREE_MAN = 4480,
        UNIT = 4481,
        UNKNOWN = 4482,
        USER = 4483,
        VIEW = DEVICE_MAN,
        VIEW_MULTIPLE = 4485,
        WEB_SERVER_MAN = WEBSERVER_MAN,
        WebMan = WEBSERVER_MAN,
        XVIEWER = 4487,
        enm_DBMan = SM_MAN,
        enm_MediaMan = DEVICE_MAN,
        enm_None = NONE,
        enm_SXPMan = SM_MAN,
    };

    public enum MAP_COORD_TYPE
    {
        GPS = 0,
        XY,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        MAP_COORD_TYPE_MERCATOR = 2,
        MAP_COORD_TYPE_WGS84 = 3,
    }
    /// <summary>
    /// Ordinals start at NONE = 0 and are implicit, so inserting a member shifts every later value
    /// and changes any stored number.
    /// </summary>
    public enum MAP_OBJECT_SUBTYPE
    {
        NONE = 0,
        PTZ, // 카메라 COM / 고정 적외선컴 카메라 MICRO 카메라 BULL 카메라 > Camera : Micro/ Bullet/ Speed Dome
        BOX, // 카메라 IP
        DOME, // 카메라 IP / 고정 동체형카메라  COM 뉴미
        PT_DRIVER, // 카메라 IP
        WIDE_LENS, // 카메라 IP / 웨이브리스 카메라 : 녹색 100도
        IR, // 카메라 IP
        ID,
        SIREN,
        LIGHT,
        DOOR,
        ACS,
        MAP_GROUP,
        INTERCOM,
    };

    /// <summary>
    /// There is no explicit NONE: the default value 0 is CAMERA, so an unset field reads as a
    /// camera.
    /// </summary>
    public enum MAP_OBJECT_TYPE
    {
        CAMERA,
        PTZ_CAMERA,
        ALARM_OUT,
        ALARM_IN,
        ROTATE_ICON,
        MAPLINK_ICON,   // for mapping viewer
        CAMERA_TILE,
        CUSTOM_ICON,
        GPS_POINT,
        WALL,       // 벽 추가
        // Names other parts use (appended; "= NAME" marks another name of that member).
        NONE = 10,
        OBJ_LINK = 11,
    };


    // Item type
    public enum MAP_SETUP_COMMAND
    {
        // Map command
        ADD_MAPPLANE = 0,  // MapPlane를 추가
        SEL_MAPPLANE,        // MapPlane를 선택
        DEL_MAPPLANE,        // MapPlane를 제거
        CHANGE_IMAGE,        // Image를 변경
        SAVE_MAP,              // Map 정보를 저장(전체)
        APPLY_MAP,          // Map 정보를 Mainform에 적용
        CANCEL_MAP,        // Map 정보 취소
        DISPOSE_MAP,      // Map 정보 Dispose

        ADD_OBJECT,         // Map Object 추가
        SAVE_TEMP,           // Map Object 이동 정보를 임시 저장
        CHANGE_FLOOR,    // Floor 전환

        GET_MAPDATA,         // Thumbnail File 정보 리턴
        CHANGE_TEXT,          // Change ICON's Text

        GET_LAYOUTUID,           // Get Layout's UID

        SAVE_TEMP_MAP,        // 맵 저장을 위한 임시 데이터 맵에 생성 (Config8)
        SEL_TEMP_MAPPLANE,  // 임시저장된 맵 데이터 사용 (Config8)

        SET_ICON_TEXT_SIZE , // 아이콘 표시 아이템 크기 지정하기 (Config8)
        GET_ICON_TEXT_SIZE , // 아이콘 표시 아이템 크기 가져오기 (Config8)

        CHANGE_GPS_SET_MODE,

        CHANGE_WALL_SET_MODE,   // 벽 설정 상태로 전환
        CHANGE_MAP_SET_MODE,    // 맵 설정 상태로 전환

        CHANGE_MAP_COORD_TYPE,   // 맵 좌표 형식 전환
        SET_GPS_POS,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        NONE = 23,
    };

    /// <summary>
    /// 미디어의 동작을 정의
    /// </summary>
    public enum MEDIA_CONTROL : int
    {
        STOP = 0x00000000,    // 미디어 전송 중지
        PLAY = 0x00000001,    // 1배속 재생
        SLOW_PLAY = 0x00000002,    // 느림 재생
        SEEK = 0x00000003,    // 검색 재생
        STEP = 0x00000004,    // SPF 재생
        PAUSE = 0x00000005,    // 일시 멈춤(정지 하는 것이 아니고, 버퍼링 멈춤의 형태)
        RECORD = 0x00000006, // Recording

        TALK_START = 0x00000010,    // 양방향 통화 시작
        TALK_STOP = 0x00000011,    // 양방향 통화 종료
        TALK_SEND = 0x00000012, // 양방향 통화 전송

        LISTEN_START = 0x00000020,    // 청취 시작
        LISTEN_STOP = 0x00000021,    // 청취 종료

        PLAY_NO_RATE_CONTROL = 0x00000030, // Play 시 rate source parser의 rate control을 사용하지 않음.

        PLAYBACK_PROFILE_CHANGE = 0x00000040, // Playback DVR의 Recording File 기준 재생 Profile 변경
        PLAYBACK_SESSION_ID_CHANGE = 0x00000041, // Playback DVR의 동시 Profile 변경 시 Profile Change 정보를 Buffer보내기 전에 전처리로 전송(Session Id)
        PLAYBACK_PROFILE_CHANGE_1CHANNEL = 0x00000042, // Playback DVR의 Recording File 기준 재생 Profile 변경 1CHannel

        PLAYBACK_FAST_SEEK = 0x00000043, // Playback DVR의 동시 FastSeek
        PLAYBACK_FAST_SEEK_1CHANNEL = 0x00000044, // Playback DVR의 동시(1Ch) FastSeek
        // Names other parts use (appended; "= NAME" marks another name of that member).
        CONTROL_CLOSE_DTALK = 69,
        CONTROL_DEVICEREC = 70,
        CONTROL_DEVICEREC_NONE = 71,
        CONTROL_OPEN_DTALK = 72,
        CONTROL_PAUSE = 73,
        CONTROL_START = TALK_START, // 014 UpdateAudioCaptureStatus: the talk start/stop of Req_TalkAction/Req_MediaTalk
        CONTROL_STOP = TALK_STOP,
        CONTROL_TALK_DATA = 76,
        FRAMEPLAY = 77,
        MC_AUDIO_TRANS_CLOSE = 78,
        MC_AUDIO_TRANS_REQ = 79,
        MC_PAUSE = 80,
        MC_PLAY = 81,
        MC_PLAY_FORWARD = 82,
        MC_SEEK = 83,
        MC_SLOW_FORWARD = 84,
        MC_SOUND_OFF = 85,
        MC_SOUND_ON = 86,
        MC_STOP = 87,
        MC_TALK_START = 88,
        MC_TALK_STOP = 89,
        MEDIA_CONTROL_FRAMEPLAY_PLAY = 90,
        MEDIA_CONTROL_LISTEN_OFF = 91,
        MEDIA_CONTROL_LISTEN_ON = 92,
        MEDIA_CONTROL_PLAYBACK_SYNC_FORWARD = 93,
        MEDIA_CONTROL_PLAYBACK_SYNC_PAUSE = 94,
        MEDIA_PLAY = PLAY,
        MEDIA_STEP_BACKWARD = 95,
        MEDIA_STEP_FORWARD = 96,
        MEDIA_TALK = 97,
        PLAYBACK_STEP = 98,
        PLAY_NORMAL = 99,
        PLAY_SLOW = 100,
        SKIP_TIME = 101,
        SKIP_TIME_SYNC = 102,
        START_TALK = TALK_START, // 006 MediaService.changeTalkStatus: the talk start of Req_MediaTalk (SystemMan -> MAN_MEDIA_CONTROL)
        STOP_SPEAK = 104,
        STOP_TALK = 105,
        TALK = 106,
        TALK_UPDATE = 107,
    };

    /// <summary>
    /// The value is stored in a ushort, so codes are limited to 0 through 65535.
    /// </summary>
    public enum MEDIA_ERROR_CODE : ushort
    {
        NO_ERR = 0x00,
        ERR_ENCRYPT = 0x01,
        ERR_BACKUP_FAILED_NORMAL = 0x0002,
        ERR_BACKUP_FAILED_LOW = 0x0003,
    };

    public enum MEDIA_PROTOCOL_TYPE
    {
        NONE = 0x00000000,
        TCP = 0x00000001,
        UDP = 0x00000002,
        HTTP = 0x00000003,
        RTSP = 0x00000004,
        MULTICAST = 0x00000005,
        MULTICAST2 = 0x00000006,
        HTTPS = 0x00000007,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        MEDIA_PROTOCOL_MULTICAST = 8,
        MEDIA_PROTOCOL_NONE = NONE,
        MEDIA_PROTOCOL_RTSP_ONLY = 10,
        MEDIA_PROTOCOL_TCP_ONLY = 11,
        MEDIA_PROTOCOL_UDP_ONLY = 12,
        RTP_RTSP = 13,
        RTP_UDP_MULTICAST = 14,
        RTSPS_MULTICAST = 15,
        SRTP_MULTICAST = 16,
        TCP2 = 17,
        TCP_GENERAL = 18,
        TCP_MULTICAST = 19,
        UDP_MULTICAST = 20,
    };

    /// <summary>
    /// 미디어 타입을 정의
    /// </summary>
    public enum MEDIA_TYPE : byte
    {
        NONE = 0x00,
        VIDEO = 0x01, // 현재 비디오 영상은 모니터링 비디오 영상일 수 있고, 또는 백업된 영상일 수 있음. 또한 DVR에 기록된 비디오 영상이 플레이 될 수도 있음.
        AUDIO = 0x02,
        /// <summary>
        /// BACKUP_END marks the end of a copy, so it has to arrive after the last data packet of
        /// that copy.
        /// </summary>
        BACKUP_END = 0x03, // 복사가 완료 되었을 때 플레이어는 이 패킷을 사용하여 복사 완료를 알아차림.
        BACKUP_FAILED = 0x04,
        METADATA = 0x05,
        METADATA_BACKUP_END = 0x06,
        METADATA_BACKUP_FAILED = 0x07,
        BACKUP_CHUNK_END = 0x08,
        BACKUP_CHUNK_SLICE_END = 0x09,
        AUDIO_TALK = 10,
        PLAYBACK_NO_DATA = 11,
        META_IMAGE = 12,
        PLAYBACK_NO_DATA_ONE_DAY = 13,
        PLAYBACK_DECRYPT_FAILED = 14,
        MEDIA_TYPE_BESTSHOT = 15,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        AUDIO_BACKCHANNEL_STREAM = 16,
        AUDIO_STREAM = 17,
        BACKUP = 18,
        BEST_SHOT_INFO = 19,
        CUSTOM_STREAM = 20,
        END = 21,
        GIS_META_DATA = 22,
        INTERCOM = 23,
        IR_SENSOR_STREAM = 24,
        I_AUDIO = 25,
        I_VIDEO = 26,
        LICENSE_STREAM = 27,
        LINK_STREAM = 28,
        MEDIA_TYPE_AUDIO = AUDIO,
        MEDIA_TYPE_INPUT_EVENT = 29,
        MEDIA_TYPE_NONE = NONE,
        MEDIA_TYPE_OBJECT_INFO = 30,
        MEDIA_TYPE_POSITION = 31,
        MEDIA_TYPE_TWO_WAY_AUDIO = 32,
        MEDIA_TYPE_VIDEO = VIDEO,
        META = 33,
        PLAYBACK = 34,
        REPLAY_ANALYTIC_META = 35,
        REPLAY_METADATA = 36,
        SENSOR_EVENT_STREAM = 37,
        SNAPSHOT = 38,
        STATISTICS_STREAM = 39,
        SUB_THUMBNAIL = 40,
        UPGRADE_STREAM = 41,
        USER_DATA = 42,
        USER_META_DATA = 43,
        USER_QMD_META_DATA = 44,
        VIDEO_STREAM = 45,
        VIDEO_TYPE = 46,
        VPPRJ = 47,
        ZIP = 48,
    };

    public enum METADATA_SHARE_MODE
    {
        NONE = 0,
        OFF = 1,
        ALL = 2
    };

    // 메타데이터의 타입을 정의
    public enum METADATA_TYPE
    {
        NONE = 0x00000000,
        EPOS = 0x00000001,
        VIDEO_SUMMARY = 0x00000002,
        VA = 0x00000003,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        ISMT_METAINFO = 4,
    };

    /// <summary>
    /// 미니맵 표시 위치
    /// </summary>
    public enum MINIMAP_POSITION
    {
        RIGHT_UP = 0,
        RIGHT_DOWN,
        LEFT_UP,
        LEFT_DOWN,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        LEFT_BOTTOM = 4,
        LEFT_TOP = 5,
        RIGHT_BOTTOM = 6,
        RIGHT_TOP = 7,
    };

    /// <summary>
    /// CLIENT_SDK and OPEN_CONSOLE are both 4096, so they are equal and converting the value to a
    /// name may return either.
    /// </summary>
    public enum MODEL_TYPE
    {
        NONE = 0, // N/A
        SYSTEM_MANAGER = 1, // EXE
        MEDIA_SERVER = 2, // EXE(MediaSourceUnitSvr)
        CONSOLE = 3, // EXE
        CONFIG_MANAGER = 4, // EXE
        SERVICE_MANAGER = 5, // EXE
        SCHEDULE_BACKUP = 6, // EXE
        HEALTH_CHECKER = 7, // EXE
        UPDATER = 8, // EXE
        RECORDING_SERVER = 9, // EXE(MediaSourceUnit)
        GIS_VIEWER = 10,
        SUNAPI_SERVER = 11, // EXE(SUNAPI_SERVER)    

        /// <summary>
        /// 12 through 15 are not used.
        /// </summary>
        SVM_VMD = 16, // EXE
        SVM_VMM = 17, // EXE
        SVM_VMG = 18, // EXE

        CLIENT_SDK = 4096,
        OPEN_CONSOLE = 4096, // DLL
        // Names other parts use (appended; "= NAME" marks another name of that member).
        ADMIN = 4097,
        ANDROID = 4098,
        ANPR = 4099,
        APP = 4100,
        CLOUD = 4101,
        CONSOLE_STUDIO = CONSOLE, // 022 WATCH setting: the console's section
        Client = 4103,
        FUNCTION = 4104,
        HNP_321 = 4105,
        IOS = 4106,
        MEDIA_CONVERTER = 4107,
        MEDIA_GATEWAY = MEDIA_SERVER,
        MEDIA_GATEWAY_PROCESS = MEDIA_SERVER, // 020 reads the gateway's own settings
        MODEL_ATM = 4109,
        MODEL_CCTV_MW = 4110,
        MODEL_EXTENDED_143_HD = 4111,
        MODEL_VIDEO_WALL = 4112,
        MONITORING = 4113,
        MT_CLIENT_NEW_AIRPORT = 4114,
        MULTI_MGMT = 4115,
        ModelType_WNVR = 4116,
        NIC_SETTING = MEDIA_SERVER, // 020 NIC choice of the gateway, beside its MGNIC1
        OPERATOR = 4118,
        PAPILLON = 4119,
        RMS = 4120,
        SSM = 4121,
        SSM_CLIENT = 4122,
        SSM_MANAGER = 4123,
        SUNAPISERVER = SUNAPI_SERVER,
        TypeMobile = 4124,
        TypeQtControler = 4125,
        TypeWeb = 4126,
        WEB = 4127,
        WEBAPP = 4128,
        WMS = 4129,
    };
    /// <summary>
    /// 모뎀 모드 상태 표시
    /// </summary>
    public enum MODEM_MODE
    {
        NONE = 0x00000000,    // 모드 미 지정
        LTE = 0x00000001,    // LTE 모드
        WCDMA = 0x00000002,    // WCDMA 모드
    }

    /// <summary>
    /// 모뎀 신호 세기 상태 표시
    /// </summary>
    public enum MODEM_SIGNAL
    {
        NONE = 0x00000000,    // 지정됨 안함. 모드 장애 발생. 
        HIGH = 0x00000001,    // 높음
        MID = 0x00000002,    // 중간
        LOW = 0x00000003,    // 낮음
    }

    /// <summary>
    /// 모니터링 디스크 상태 표시
    /// </summary>
    public enum MONITORING_DISK_STATUS
    {
        DISK_INVALID = 0x00000000, // 디스크 정보 오류
        NORMAL = 0x00000001, // 정상
        UNDER_RAID = 0x00000002, // Recovery 중
        DISK_FAIL = 0x00000003, // 하드디스크 파손
        DISK_FULL = 0x00000004, // Disk Full
        // Names other parts use (appended; "= NAME" marks another name of that member).
        FAIL = 5,
        FULL = 6,
        NO_STATUS = 7,
    }
    /// <summary>
    /// 모니터링 유닛(카메라)의 상태 표시
    /// </summary>
    public enum MONITORING_UNIT_STATUS
    {
        NONE = 0x00000000,
        DISCONNECT = 0x00000000, // Device 상태 DISCONNECT(INT32 Enum: 0과 1을 가지는 같은 의미;1이 맨 아래로 표기됨), 기본 상태가 Disconnect
        CONNECT = 0x00000001, // Device 상태 CONNECT(INT32 Enum: 0과 1을 가지는 같은 의미;1이 맨 아래로 표기됨)
        FAILURE_RECORD_SERVICE = 0x00000002,    // 서버 연결 시도 실패 (Connection Failed)(INT32 Enum: 0과 1 그리고 2는 다른 의미 표기됨).
        /// <summary>
        /// RECORD, VIDEOLOSS and RELAY_ON are separate bits above the low connection values, so
        /// they can be OR-ed onto CONNECT. For example, CONNECT | RECORD = 0x11, and the connection
        /// part is then found with value &amp; 0xF.
        /// </summary>
        RECORD = 0x00000010,    // 레코드 확인됨
        VIDEOLOSS = 0x00000100,    // 카메라 연결 끊김 
        RELAY_ON = 0x00000200,    // 모뎀에 의한 릴레이 기능 작동 상태
        // Names other parts use (appended; "= NAME" marks another name of that member).
        NO_LOGO = 0x400,
        NO_RECORDER = 0x800,
        NO_SENSOR = 0x1000,
        NO_STATUS = 0x2000,
        NO_SYSTEM = 0x4000,
    }

    /// <summary>
    /// 모니터 확장 모드 컬러
    /// </summary>
    public enum MONITOR_COLOR_MODE
    {
        NONE = 0,
        CONTRAST = 1,
        BRIGHTNESS = 2,
        COLOR = 3,
        SHARPNESS = 4,
        TINT = 5,
        COLOR_TEMP = 6,
        WHITE_BALANCE = 7,
    };

    /// <summary>
    /// 카메라 그룹, 맵, 가상순환, 모니터링 프리셋의 타입을 정의
    /// </summary>
    public enum MONITOR_ITEM_TYPE
    {
        NONE = 0x00000000, // 정의되지 않음.
        CAMERA_GROUP = 0x00000001, // 카메라 그룹
        MAP_LAYOUT = 0x00000002, // 카메라 레이아웃
        MONITOR_SEQUENCE = 0x00000003, // 가상 순환
        MONITOR_SPOT = 0x00000004, // 상황감시
        TILE_SPOT =0x00000005, // 다중감시
        // Names other parts use (appended; "= NAME" marks another name of that member).
        LAYOUT = 6,
    };

    public enum MenuTabType
    {
        None            = 0,
        Tools           = 1,
        Pattern         = 2,
        Audio           = 3,
        Plugin          = 4,
        GIS             = 5,
    };
}
