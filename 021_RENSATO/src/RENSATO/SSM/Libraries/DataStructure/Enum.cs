using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace RENSATO.SSM.Libraries.DataStructure
{
	#region undelying type
	
	/// <summary>
	/// 사용 가능한 기능을 비트마스크형태로 표현하기 위한 형식입니다.
	/// </summary>
	public enum ENTITY_CAPABILITY : ulong {
		/// <summary>
		/// Bit flags over all 64 bits of a ulong. Combine them with OR and test them with AND;
		/// comparing with == fails once more than one bit is set.
		/// </summary>
		NONE								= 0x0000000000000000,

		DEACTIVATE							= 0x0000000000000001,

		/// <summary>
		/// AI 카메라 전용 값으로<br />
		/// 스트리밍과 Search는 가능하지만 Event 수신은 불가능합니다.
		/// </summary>
		VIDEO_OFF							= 0x0000000000000002,
		
		LIVE								= 0x0000000000000004,
		PLAYBACK							= 0x0000000000000008,
		
		/// <summary>
		/// 영상에 대한 Snapshot 기능을 지원합니다.
		/// </summary>
		BACKUP								= 0x0000000000000010,
		
		LISTEN								= 0x0000000000000020,
		TALK								= 0x0000000000000040,
		PTZ_CONTROL							= 0x0000000000000080,
		PLAYBACK_ASYNC						= 0x0000000000000100,

		/// <summary>
		/// 해당 장비가 다채널(멀티 채널) Timeline 조회 가능한 기능을 지원했을 때 표시
		/// </summary>
		MULTI_CH_TIMELINE					= 0x0000000000000200,

		SEARCH_MOTION						= 0x0000000000000400,
		SEARCH_THUMBNAIL					= 0x0000000000000800,
		SEARCH_OVERLAP_TRACK				= 0x0000000000001000,
		SEARCH_FORENSIC						= 0x0000000000002000,
		SEARCH_VIDEO_SUMMARY				= 0x0000000000004000,
		SEARCH_POS							= 0x0000000000008000,
		SEARCH_EPOS							= 0x0000000000010000,
		SEARCH_HEATMAP_GRID					= 0x0000000000020000,
		BACKUP_MULTI						= 0x0000000000040000,
		MANUAL_RECORD						= 0x0000000000080000,
		GET_VIDEO_INFO						= 0x0000000000100000,
		GET_VIDEO_INFO_EX					= 0x0000000000200000,
		GET_VIDEO_INFO_EX2					= 0x0000000000400000,
		VIDEO_COVERT_LIVE					= 0x0000000000800000,
		VIDEO_COVERT_PLAYBACK				= 0x0000000001000000,
		VIDEO_MULTI_PROFILE					= 0x0000000002000000,

		VIDEO_TRANSCODE_PROFILE				= 0x0000000004000000,
		VIDEO_EXACT_TIMESTAMP				= 0x0000000008000000,
		VIDEO_ANALYTIC						= 0x0000000010000000,
		AUDIO_ANALYTIC						= 0x0000000020000000,
		AUDIO_REQUEST						= 0x0000000040000000,
		TALK_BROADCAST						= 0x0000000080000000,
		BOOKMARK							= 0x0000000100000000,
		FISHEYE								= 0x0000000200000000,
		ATC									= 0x0000000400000000,
		DEFOG								= 0x0000000800000000,
		DEFOCUSED							= 0x0000001000000000,
		ALARM_RESET							= 0x0000002000000000,
		RELAY_CONTROL						= 0x0000004000000000,
		EXTERNAL_AUX_CONTROL				= 0x0000008000000000,
		DIGITAL_AUTOTRACKING				= 0x0000010000000000,
		IMAGE_ENHANCEMENT					= 0x0000020000000000,
		IMAGE_CAMERA						= 0x0000040000000000,
		AUTOTRACKING						= 0x0000080000000000,
		IMAGE_FOCUS							= 0x0000100000000000,
		DIGITAL_PTZ							= 0x0000200000000000,
		MOTION_ROI							= 0x0000400000000000,
		DIGITAL_PTZ_PROFILE					= 0x0000800000000000,

		SW_UPDATE							= 0x0001000000000000,
		CFG_EXPORT							= 0x0002000000000000,
		CFG_IMPORT							= 0x0004000000000000,
		CFG_IMPORT_EXCLUDE_NETWORK			= 0x0008000000000000,
		SETUP_URL_TYPE_KEY					= 0x0010000000000000,
		POWER_RESTART						= 0x0020000000000000,
		GET_VIDEO_PROFILE_DEVICE			= 0x0040000000000000,
		PLAYBACK_AUTHORITY					= 0x0080000000000000,
		MULTI_PASSWORD						= 0x0100000000000000,
		SYSTEM_DATE							= 0x0200000000000000,
		STORAGE_INFO						= 0x0400000000000000,
		LICENSE_DEACTIVATE					= 0x0800000000000000,

		DEWARPED							= 0x1000000000000000,

		SET_NAME							= 0x2000000000000000,

		SET_IMAGE_OSD						= 0x4000000000000000,

		/// <summary>
		/// This is the top bit, so the enum needs its unsigned 64-bit base; a signed long could not
		/// hold it as a positive value.
		/// </summary>
		SET_PASSWORD						= 0x8000000000000000
	}

	/// <summary>
	/// Second flag word, used once the first word has no free bits; its values overlap those of
	/// ENTITY_CAPABILITY and must not be mixed with them.
	/// </summary>
	public enum ENTITY_CAPABILITY2: ulong {
		NONE = 0x0000000000000000,

		/// <summary>
		/// Snapshot(video download, snapshot)
		/// </summary>
		SNAPSHOT						= 0x0000000000000001,

		/// <summary>
		/// Add Video Profile
		/// </summary>
		ADD_VIDEO_PROFILE				= 0x0000000000000002,

		/// <summary>
		/// Delete Video Profile
		/// </summary>
		DELETE_VIDEO_PROFILE			= 0x0000000000000004,

		/// <summary>
		/// Set SynchronizationPoint(스트리밍 동기화)
		/// </summary>
		SET_SYNCHRONIZATION_POINT		= 0x0000000000000008,

		/// <summary>
		/// Channel Event Color - Temperature Change Detection On
		/// </summary>
		TEMPERATURE_CHANGE_DETECTION_ROI = 0x0000000000000010,

		/// <summary>
		/// Channel Event Color - Shock Detection On 
		/// </summary>
		SHOCK_DETECTION					= 0x0000000000000020,

		/// <summary>
		/// 연결 끊긴 채널에 대해 비활성화
		/// </summary>
		DEACTIVATE_DISCONNECTED_CHANNEL	= 0x0000000000000040,

		/// <summary>
		/// (AI 카메라 전용) Search > Object Track 모드에서 Search, Thumbnail 요청 시 UID와 Channel로 검색하는 기능
		/// </summary>
		SEARCH_OVERLAP_TRACK_CHANNEL_BASED = 0x0000000000000080,

		/// <summary>
		/// 해당 장비가 코드 Image action 리스트에서 온도 값를 사용할 수 있게 되었을 때 표시
		/// </summary>
		IMAGE_GET_SPOT_TEMPERATURE		= 0x0000000000000100,

		/// <summary>
		/// WebSocket 기능을 지원하는 장비.
		/// </summary>
		SUPPORT_WEB_SOCKET				= 0x0000000000000200,
		
		/// <summary>
		/// 열화상 Color Palette: Image action 실행 시 전달하는 Parameter Index 추가된 기능.
		/// </summary>
		IMAGE_THERMAL_COLOR_PALETTE		= 0x0000000000000400,
		
		STREAMING_META_IMAGE_TRANSFER	= 0x0000000000000800,
		
		/// <summary>
		/// Backup Time Span : Max 1 Day
		/// 
		/// Initial Setup Guide > "장비는 저장 공간 Full Format 하는것을 추천합니다" 문구 제외
		/// </summary>
		STREAMING_BACKUP_MAX_1_DAY		= 0x0000000000001000,
		/// <summary>
		/// 이벤트 인식 카테고리 : 번호판 인식 
		/// 
		/// 이벤트 로그 타입 : ANPR 이벤트
		/// ANPR 이벤트 로그 타입 : NR (인식) 이벤트; WL (화이팅 리스트) 이벤트; BL(블래킹 리스트) 이벤트
		/// 이벤트 인식 로그format : "INFO^N&R^V&&AI Analytics^CL&^CN&" 
		/// 
		/// Rule상세 설정 : 인식 타입 중 정확도 사용 제외
		/// 
		/// [LightningV: Agent] issue #208158 : ANPR 제품명 Video Analytics -> AI Analytics로 변경
		/// </summary>
		EVENT_LICENSE_PLATE				= 0x0000000000002000,
		
		/// <summary>
		/// Seoul Timezone GMT+9시간
		/// </summary>
		SYSTEM_TIMEZONE_NONE			= 0x0000000000004000,
		
		// Dual Track Recording, 두 Stream을 각각 설정하고, 각 stream 별로 recording setting
		SEARCH_DUAL_TRACK_RECORDING		= 0x0000000000008000,
		
		/// <summary>
		/// AI 카메라 전용으로 얼굴 인식(Face Detection)이 가능함을 의미.
		/// Agent가 첨부된 메타데이터로 Thumbnail을 요청하면 해당 이벤트의 이미지 캡처(Jpeg Best Shot),
		/// 얼굴 속성(성별, 나이, 표정), 20개의 Landmark Positions, 얼굴이 감지된 Normalized Rect 정보가 반환됨.
		/// </summary>
		SEARCH_AI_FACE					= 0x0000000000010000,
		
		/// <summary>
		/// 장비가 Search - Thumbnail 그리드뷰에 발생한 차량 이벤트를 표시합니다
		/// </summary>
		SEARCH_AI_VEHICLE				= 0x0000000000020000,
		
		/// <summary>
		/// SEARCH_AI_OCR
		/// </summary>
		SEARCH_AI_OCR					= 0x0000000000040000,
		
		/// <summary>
		/// SEARCH_AI_FR
		/// </summary>
		SEARCH_AI_FR					= 0x0000000000080000,
		
		/// <summary>
		/// AI 카메라 전용으로 Person Detection(사람) 이벤트가 발생했음을 의미. 
		/// Search - Thumbnail에 이벤트가 발생한 시간과 Preview 이미지가 표시.
		/// </summary>
		SEARCH_AI_PERSON				= 0x0000000000100000,
		
		/// <summary>
		/// AI 카메라 전용으로 Analytics 정보에 AI 데이터가 포함되었을 때 사용했음.
		/// 2.x부터 Detail 이벤트만 지원하므로 Event 수신 (Analytics는 수신이 불가능한 Rule이 존재) 가능 여부 판별에 사용.
		/// </summary>
		AI_FEATURE						= 0x0000000000200000,

		RELAY_SETTING					= 0x0000000000400000,

		NETWORK_SET_INTERFACES			= 0x0000000000800000,

		NETWORK_SET_DEFAULT_GATEWAY		= 0x0000000001000000,

		HW_STATUS_FAN					= 0x0000000002000000,
		HW_STATUS_RAID					= 0x0000000004000000,
		HW_STATUS_BUZZER				= 0x0000000008000000,
		HW_STATUS_POWER					= 0x0000000010000000,

		SET_VIDEO_INFO					= 0x0000000020000000,
		SET_VIDEO_INFO_EX				= 0x0000000040000000,

		LED_INDICATOR					= 0x0000000080000000,

		MOBILE_DEVICE_INFO				= 0x0000000100000000,

		EVENT_INTERCOM_CALL_REQUEST		= 0x0000000200000000,
		
		EVENT_FACE_RECOGNITION			= 0x0000000400000000,

		/// <summary>
		/// 로드뷰 AI 버튼 활성화 가능 여부/Search Timeline 에서 AI 이벤트 플로우 내 Thumbnail 활성화 여부 
		/// 플로우 내 AI 썸네일은 활성화가 되지 않더라도, 로드뷰 AI 버튼 활성화 및 Search Timeline에서의 AI 이벤트 모드 선택은 가능해야 함
		/// </summary>
		FENSAFENROADAI					= 0x0000000800000000,
		
		STREAMING_AI_CAM_NOT_SUPPORT_BESTSHOT = 0x0000001000000000,

		NEW_ENCODER						= 0x0000002000000000,

		GEOLOCATION						= 0x0000004000000000,

		POWER_SHUTDOWN					= 0x0000008000000000,

		METADATA_SHARE					= 0x0000010000000000,

		DETECTION_SHOT					= 0x0000020000000000,
	}

	/// <summary>
	/// CONNECT is bit 0, so a zero value means disconnected. NONE and DISCONNECT are both zero; a
	/// status with no bits set matches both, and HasFlag on either is always true.
	/// </summary>
	public enum ENTITY_STATUS : ulong {

		NONE					= 0x0000000000000000,

		DISCONNECT			= 0x0000000000000000,
		CONNECT				= 0x0000000000000001,
		VIDEOLOSS			= 0x0000000000000002,
		RECORD				= 0x0000000000000004,

		RELAY_ON			= 0x0000000000000008,

		
		/// <summary>
		/// 장비의 설정된 저장 공간에서 Sharing 설정이 있는 경우 해당 Channel에 Overwrite 저장 방식 시 Warning 구분.
		/// </summary>
		CONFIG_SD_RECORD_ON	= 0x0000000000000010,

		/// <summary>
		/// decoder status 
		/// </summary>
		LED_INDICATOR_OFF	= 0x0000000000000020,
		LED_INDICATOR_ON	= 0x0000000000000040
	}
	#endregion

	#region unsafe value type
	/// <summary>
	/// DEFAULT and MD5 share value 0, so the default digest is MD5, and converting 0 to text may
	/// give either name.
	/// </summary>
	public enum DIGEST_ALGORITHM : int
	{
		DEFAULT						= 0x00000000,
		MD5							= 0x00000000,
		SHA256						= 0x00000001
	}
	#endregion

	public enum DATE_FORMAT_TYPE
	{
		NONE			= 0x00000000,
		YYYYMMDD		= 0x00000001,
		MMDDYYYY		= 0x00000002,
		DDMMYY			= 0x00000003
	}

	/// <summary>
	/// Sunday is 1, not 0 as in System.DayOfWeek. Convert with a +1 offset, never with a direct
	/// cast.
	/// </summary>
	public enum DAY_WEEK_TYPE
	{
		NONE			= 0x00000000,
		SUN				= 0x00000001,
		MON				= 0x00000002,
		TUE				= 0x00000003,
		WED				= 0x00000004,
		THU				= 0x00000005,
		FRI				= 0x00000006,
		SAT				= 0x00000007
	}

	/// <summary>
	/// Connection method codes, stored and sent as numbers; keep the values stable.
	/// </summary>
	public enum CONNECTIVITY : int 
	{
		BASIC					= 0x00000000, // 기본값
		BASIC_INTERVAL			= 0x00000001, // 네트워터가 환경이 불안정하면 사용
		ADVANCED				= 0x00000002, // 대용량 트래픽의 경우 Acceptal message 크기를 바꾸기 위해 사용
		ADVANCED_INTERVAL		= 0x00000003, // 상용으로는 잘 사용하지 않는다
		UNICAST					= 0x00000004, // multicast streaming using UDP, 대용량 트래픽의 경우 Acceptal message 크기를 바꾸기 위해 사용
		MULTICAST				= 0x00000005, // multicast streaming using TCP, 대용량 트래픽의 경우 Acceptal message 크기를 바꾸기 위해 사용
		ADVANCED_ONVIF			= 0x00000006, // 상용으로는 잘 사용하지 않는다
		ADVANCED_LITE			= 0x00000007,
		ADVANCED_LITE_INTERVAL	= 0x00000008
	}

	public enum REQUEST_AGENT : int
	{
		NONE					= 0x00000000,
		IAGENT					= 0x00000001,
		EXPLORER				= 0x00000002,
		SVM						= 0x00000003,
		MSG						= 0x00000004,
		RTSC					= 0x00000005,
		SETUP					= 0x00000006,
		IAGENT_WIN				= 0x00000007,
		NM						= 0x00000008
	}

	#region undelying type
	/// <summary>
	/// Bit flags; ALL is 0xFFFF, which sets the seven defined bits and nine unused ones.
	/// </summary>
	public enum DISPLAY_OSD_TYPE : int
	{
		NONE				= 0 << 0,
		DATE_TIME			= 1 << 0,
		ICON				= 1 << 1,
		CAMERA_NAME			= 1 << 2,
		EVENT				= 1 << 3,
		IP_ADDR				= 1 << 4,
		IPS					= 1 << 5,
		META_DATA			= 1 << 6,
		ALL					= 0xFFFF
	}

	/// <summary>
	/// Bit flags where the combined names equal the OR of their parts. Example: CamDateTimeName 3 =
	/// CamName 1 | DateTime 2, and ALL 7 sets all three bits.
	/// </summary>
	public enum DisplayOption : int
	{
		NONE				= 0x00000000,
		CamName				= 0x00000001,
		DateTime			= 0x00000002,
		CamDateTimeName		= 0x00000003,
		Description			= 0x00000004,
		CamDescription		= 0x00000005,
		DateTimeDescription	= 0x00000006,
		ALL					= 0x00000007
	}
    #endregion

    #region unsafe value type
    public enum ENTROPY_CODING : int
	{
		CAVLC = 0,
		CABAC = 1
	}
	#endregion

	#region undelying type
	public enum EVENT_CONTEXT : int
	{
		OCCUR = 0x00000000,
		START = 0x00000001,
		END = 0x00000002
	}
    #endregion

    #region unsafe value type
    public enum DEVICE_STATUS : int
	{
		UNKNOWN			= 0,
		DEVICE_WAIT		= 1,
		DEVICE_LOGIN		= 2,
		SERVICE_START		= 3
	}
    #endregion

    #region undelying type
    public enum EVENT_COLOR_TYPE : int
	{
		USER = 0x00000000,
		SYSTEM = 0x00000001,
		DEVICE_SYSTEM = 0x00000002,
		CAMERA_VIDEOLOSS = 0x00000003,
		CAMERA_MOTIONDETECT = 0x00000004,
		CAMERA_VA = 0x00000005,
		CAMERA_AUDIODETECT = 0x00000006,
		DEVICE_SENSOR = 0x00000007,
		DEVICE_ALARMOUT = 0x00000008
	}
    #endregion

    #region undelying type
    public enum EVENT_USE_TYPE : int
	{
		NONE = 0x00000000,
		USE = 0x00000001,
		ONLY_EVENTACTION = 0x00000002
	}

	/// <summary>
	/// Bit flags, so several actions may be set on one event.
	/// </summary>
	public enum EVENT_ACTION_TYPE : int
	{
		NONE = 0x00000000,
		POPUP_MESSAGE = 0x00000001,
		POPUP_INSTANTVEWER = 0x00000002,
		PLAY_SOUND = 0x00000004,
		IMV_PRESET = 0x00000008,
		VIDEO_EXPORT = 0x00000010,
		POPUP_INSTANTPLAYER = 0x00000020,
		SHOW_THUMBNAIL = 0x00000040
	}

	/// <summary>
	/// Event codes in numbered blocks (0x1000, 0x1500, 0x1600, 0x1700, 0x2000, 0x2100, 0x2200,
	/// 0x3000, 0x10000). Add new codes inside the right block and never renumber, since the values
	/// are stored and exchanged as numbers.
	/// </summary>
	public enum EVENT_TYPE : int
	{
		NONE = 0x00000000,
		SERVICE_START = 0x00000001,
		SERVICE_STOP = 0x00000002,
		LOG_IN = 0x00000003,
		LOG_OUT = 0x00000004,
		UI_LOCK = 0x00000005,
		UI_UNLOCK = 0x00000006,
		ADD_OBJECT = 0x00000007,
		DELETE_OBJECT = 0x00000008,
		UPDATE_OBJECT = 0x00000009,
		DEVICE_CONNECT = 0x0000000A,
		DEVICE_DISCONNECT = 0x0000000B,
		DEVICE_AUTOSCAN = 0x0000000C,
		DEVICE_IPINSTALL = 0x0000000D,
		DEVICE_LOG = 0x0000000E,
		DEVICE_RECORD_START = 0x0000000F,
		DEVICE_RECORD_STOP = 0x00000010,
		DEVICE_RECORD_FAIL = 0x00000011,
		DEVICE_DISK_FULL = 0x00000012,

		/// <summary>
		/// eXtended (through all camera)
		/// </summary>
		DEVICE_DISK_ERASE = 0x00000013,

		DEVICE_DISK_FAIL = 0x00000014,
		CAMERA_ON = 0x00000015,
		CAMERA_OFF = 0x00000016,
		CODEC_CHANGE = 0x00000017,
		MEDIA_CONNECT = 0x00000018,
		MEDIA_DISCONNECT = 0x00000019,
		MEDIA_DISABLE = 0x0000001A,
		MEDIA_OPEN = 0x0000001B,
		MEDIA_CLOSE = 0x0000001C,
		MEDIA_CONTROL = 0x0000001D,
		MEDIA_COVERT = 0x0000001E,
		MEDIA_RECORD = 0x0000001F,
		MEDIA_TIME_CHANGED = 0x00000020,
		MEDIA_PROFILE_CHANGE = 0x00000021,
		ALARM = 0x00000022,
		ALARM_IN = 0x00000023,
		ALARM_OUT_ON = 0x00000024,
		ALARM_OUT_OFF = 0x00000025,
		MOTION_DETECT = 0x00000026,
		VIDEO_LOSS = 0x00000027,
		VIDEO_LOSS_END = 0x00000028,
		IV_DETECT = 0x00000029,
		IV_RULE_INFO = 0x0000002A,
		IV_META_DATA = 0x0000002B,
		IV_META_DATA2 = 0x0000002C,
		INTRUSION_DETECT = 0x0000002D,
		SHOW_VIEWER = 0x0000002E,
		LOG = 0x0000002F,
		DOCKING = 0x00000030,
		PTZ_AUTHORITY = 0x00000031,
		ACM = 0x00000032,
		OFS = 0x00000033,
		INSTANT_VIEWER = 0x00000034,
		INSTANT_PLAYER = 0x00000035,
		ACTION = 0x00000036,
		SNMP_INFO = 0x00000037,
		RAID_STATUS = 0x00000038,
		DEVICE_DISK_FORMAT = 0x00000039,
		DEVICE_DISK_CONNECT = 0x0000003A,
		DEVICE_DISK_DISCONNECT = 0x0000003B,
		GET_RSA_KEY = 0x0000003C,
		DEVICE_DISK_ERROR = 0x0000003D,
		DEVICE_DISK_COUNT_CHANGED = 0x0000003E,
		PTZ_CONTROL = 0x00001000, // 4096
		TIMER = 0x00001001,
		SOUND_ACTION_OFF = 0x00001002,
		MULTICAST_INFO = 0x00001003,
		MULTICAST_CHECK = 0x00001004,
		CONFIG_INITIALIZE = 0x00001005,
		RFID = 0x00001006,
		AUDIO_DETECT = 0x00001007,
		DEVICE_NO_DISK = 0x00001008,
		BATTERT_FAIL = 0x00001009,
		BEING_UPDATE = 0x0000100A,
		OVERWRITE_DECODING = 0x0000100B,
		RECORD_FILTERING_SKIP_START = 0x0000100C,
		RECORD_FILTERING_SKIP_END = 0x0000100D,
		NETWORK_TRAFFIC_OVERFLOW = 0x0000100E,
		NETWORK_TRAFFIC_OVERFLOW_RECOVER = 0x0000100F,
		FAN_STATUS_BREAKDOWN = 0x00001010,
		FAN_STATUS_RECOVER = 0x00001011,
		RAID_MODE_ENABLE = 0x00001012,
		RAID_MODE_DISABLE = 0x00001013,
		RAID_SETUP_CHANGE = 0x00001014,
		RAID_BUILD_CANCEL = 0x00001015,
		RAID_BUILD_FAIL = 0x00001016,
		RAID_REBUILDING_START = 0x00001017,
		RAID_REBUILDING_END = 0x00001018,
		RAID_REBUILDING_FAIL = 0x00001019,
		RAID_DEGRADED = 0x0000101A,
		RAID_FAIL = 0x0000101B,
		ISCSI_CONNECTED = 0x0000101C,
		ISCSI_DISCONNECTED = 0x0000101D,
		RAID_DEVICE_ADD_FAIL = 0x0000101E,
		RAID_DEVICE_ADD = 0x0000101F,
		RAID_REC_RESTRICTION = 0x00001020,
		POWER_FAIL = 0x00001021,
		NETWORK_CONNECT = 0x00001022,
		NETWORK_DISCONNECT = 0x00001023,
		SERVER_SERVICE_START = 0x00001024, // 즉 일반 서버의 서비스 시작
		SERVER_SERVICE_STOP = 0x00001025,  // 즉 일반 서버의 서비스 종료
		SYSTEM_TIME_CHANGED = 0x00001026,
		SYSTEM_RESTART = 0x00001027,
		SYSTEM_RESET = 0x00001028,
		PROFILE_CHANGED = 0x00001029,
		DEVICE_DISK_ADD = 0x0000102A,

		/// <summary>
		/// 내부적으로 사용됨
		/// </summary>
		HDD_NUM_CHANGED = 0x00001500, // 5376
		
		/// <summary>
		/// 내부적으로 사용됨
		/// </summary>
		MEDIASERVER_CONFIG = 0x00001501, // 5377
		
		/// <summary>
		/// 내부적으로 사용됨
		/// </summary>
		GET_VIDEO_PROFILE = 0x00001502, // 5378
		
		/// <summary>
		/// 내부적으로 사용됨
		/// </summary>
		UPDATE_EVENTTABLE = 0x00001503, // 5379
		
		/// <summary>
		/// 내부적으로 사용됨
		/// </summary>
		ADD_EVENTTYPE = 0x00001504, // 5380

		/// <summary>
		/// 내부적으로 사용됨
		/// </summary>
		DELETE_EVENTTYPE = 0x00001505, // 5381
		
		/// <summary>
		/// 내부적으로 사용됨
		/// </summary>
		CONNECT_FAIL = 0x00001506, // 5382

		CAMERA_CONNECT = 0x00001507, // 5383
		CAMERA_DISCONNECT = 0x00001508, // 5384
		CHANGE_MEDIAGATEWAY = 0x00001509, // 5385
		UPDATE_CAMERA_MASK = 0x0000150A, // 5386

		CHANGE_MEDIAGATEWAY_COMPLETE = 0x0000150B, // 5387

		/// <summary>
		/// VA Zone dwelltime event
		/// </summary>
		VA_ZONE_DWELLTIME = 0x0000150C, // 5388

		/// <summary>
		/// VA Zone occupancy event
		/// </summary>
		VA_ZONE_OCCUPANCY = 0x0000150D, // 5389
		
		/// <summary>
		/// 내부적으로 사용됨
		/// </summary>
		ANNOUNCEMENT = 0x0000150E, // 5390
		
		/// <summary>
		/// 내부적으로 사용됨
		/// </summary>
		ADD_BOOKMARK = 0x0000150F, // 5391
		UPDATE_BOOKMARK = 0x00001510, // 5392
		DELETE_BOOKMARK = 0x00001511, // 5393
		
		/// <summary>
		/// 내부적으로 사용됨
		/// </summary>
		SHOW_HEALTHCHEK = 0x00001512, // 5394
		HEALTHCHECK_INFO = 0x00001513, // 5395

		/// <summary>
		/// Automatic Failover 기능 실패
		/// </summary>
		ARB_FAILED = 0x00001514, // 5396
		
		/// <summary>
		/// Automatic Failover 기능 실패 - 예비 시스템 서비스 실행중이 아님.
		/// </summary>
		ARB_FAILED_NO_RESPONSE = 0x00001515, // 5397
		
		/// <summary>
		/// Automatic Failover 기능 실패 - 예비 시스템 백업 데이타베이스 파일 없음.
		/// </summary>
		ARB_FAILED_NO_BACKUP_DATA = 0x00001516, // 5398
		
		/// <summary>
		/// Automatic Failover 기능 실패 - 예비 시스템 디스크 저장 공간 부족.
		/// </summary>
		ARB_FAILED_DISK_FULL = 0x00001517, // 5399
		
		/// <summary>
		/// Automatic Failover 기능 실패 - 예비 시스템 Application Request Broker(ARB) 서비스가 실행중이 아님.
		/// </summary>
		ARB_FAILED_NO_SERVICE = 0x00001518, // 5400
		
		/// <summary>
		/// Automatic Failover 기능 실패 - 예비 시스템 데이타베이스 동기화(SQL Replication)가 비정상 상태임
		/// </summary>
		ARB_FAILED_DISCONNECTED = 0x00001519, // 5401

		ARB_START = 0x0000151A, // 5402
		ARB_STOP = 0x0000151B, // 5403

		EPOS_OCCUR = 0x0000151C, // 5404
		
		/// <summary>
		/// 내부적으로 사용됨
		/// </summary>
		ADD_ONETIME_SCHEDULEBACKUP = 0x0000151D, // 5405
		
		DEFOCUSED = 0x0000151E, // 5406
		DIGITAL_AUTO_TRACKING = 0x0000151F, // 5407
		DIGITAL_AUTO_TRACKING_END = 0x00001520, // 5408
		FOG_DETECTION = 0x00001521, // 5409
		AUDIO_ANALYTICS_OCCUR = 0x00001522, // 5410

		DRAW_SITE_TREE = 0x00001600,
		DDNS_REGISTER = 0x00001601,
		DDNS_TEST = 0x00001602,

		INTERCOM = 0x00001603,

		MEDIA_REOPENED = 0x00001604,
		
		DISCOVER_CLUSTERING = 0x00001605,
		
		CLUSTERING_STATUS = 0x00001606,
		
		UPDATE_GIS_MAP_LAYER = 0x00001607,

		AUTO_DISCOVERY = 0x00001608,

		DUAL_POWER_STATUS_FAIL = 0x00001609,

		DUAL_POWER_STATUS_RECOVERED = 0x0000160A,

		SERVER_UNSTABLE = 0x0000160B,

		/// <summary>
		/// Temperature change detection event.
		/// </summary> 
		TEMPERATURE_CHANGE_DETECTION_OCCUR = 0x00001700, // 5888

		/// <summary>
		/// Shock detection event
		/// </summary> 
		SHOCK_DETECTION_OCCUR = 0x00001701, // 5889
		
		/// <summary>
		/// 내부적으로 사용됨, Excessive event 발생 시 CMS의 Sever program에 의해 생성되는 event log, Client에서 play 시 Event playback 목록에 Link 제공.
		/// </summary>
		EXCESSIVE_EVENT = 0x00001702, // 5890

		/// <summary>
		/// 번호판 인식 이벤트
		/// </summary>
		ANPR_EVENT = 0x00001703, // 5891

		/// <summary>
		/// 번호판 인식 - 인식, 비인식 API 응답
		/// </summary>
		ANPR_NR = 0x00001704, // 5892
		
		/// <summary>
		/// 번호판 인식 - 화이트 리스트 API 응답
		/// </summary>
		ANPR_WL = 0x00001705, // 5893
		
		/// <summary>
		/// 번호판 인식 - 블랙 리스트 API 응답 
		/// </summary>
		ANPR_BL = 0x00001706, // 5894

		/// <summary>
		/// 비상벨 
		/// </summary>
		EMERGENCYBELL_EVENT = 0x00001707, // 5895
		
		/// <summary>
		/// 비상벨 
		/// </summary>
		EMERGENCYBELL_CLOSE = 0x00001708, // 5896

		/// <summary>
		/// elevator
		/// </summary>
		ELEVATOR_SUNGBIN_EVENT = 0x00001709, // 5897

		/// <summary>
		/// 번호판 인식 - recognition playback
		/// </summary>
		ANPR_PLAYBACK = 0x0000170A, // 5898
		
		/// <summary>
		/// 원격 관리 서버와 연결이 끊겼을 경우 발생하는 이벤트. 로그 표시 메시지에 Management server가 표시되어야 함.
		/// </summary>
		MANAGEMENT_SERVER_DISCONNECT = 0x0000170B, // 5899
		LOW_REC_FPS_OCCUR = 0x0000170C, // 5900

		WARNING_SEND_BW_OVERLOAD = 0x0000170D, // 5901
		WARNING_RECV_BW_OVERLOAD = 0x0000170E, // 5902

		/// <summary>
		/// 내부적 사용
		/// </summary>
		SET_INIT_PASSWORD = 0x0000170F, // 5903

		OBJECT_DETECTION_OCCUR = 0x00001710, // 5904
		LICENSE_PLATE_OCCUR = 0x00001711, // 5905

		/// <summary>
		/// P2P Status 변경 시 생성되는 Alarm log로서 P2P 상태 값은 Main data의 data type 필드로 구분함.
		/// </summary>
		P2P_STATUS = 0x00001712, // 5906

		REGISTER_TO_SM = 0x00002000,
		VMD_CHANGE_CAMERA = 0x00002001,
		VMD_CHANGE_LAYOUT = 0x00002002,
		VMD_SHOW_OSD = 0x00002003,
		VMD_SET_OPTION = 0x00002004,
		DECODER_EVENT = 0x00002005,
		RESERVED_2001 = 0x00002006,
		ZEROCONFIG_BROWSE = 0x00002007,
		/// <summary>
		/// This member has the same name as the DEVICE_STATUS enum; qualify it as
		/// EVENT_TYPE.DEVICE_STATUS where both are in scope.
		/// </summary>
		DEVICE_STATUS = 0x00002008,
		WALL_MODE_CHANGED = 0x00002009,
		RESERVED_2002 = 0x0000200A,
		SVM_UI_CHANGED = 0x0000200B, 
		SPREAD_EVENT = 0x0000200C,

		VMD_MONITOR_LAYOUT_EVENT_CLEAR = 0x00002100,
		VMD_CHANGE_TILE_EVENT = 0x00002101,

		UPDATE_VMG_LAYOUT = 0x00002200,
		VMD_SET_FULLSCREEN = 0x00002201,
		VMD_SET_MERGE = 0x00002202,
		VMD_PLAYBACK_DISPLAY = 0x00002203,
		VMD_PLAYBACK_CAMERA = 0x00002204,
		VMD_PLAYBACK_CONTROL = 0x00002205,
		VMD_BOOKMARK_SET = 0x00002206,
		VMD_BOOKMARK_GET = 0x00002207,
		SVM_LOGIN = 0x00002208,
		START_VMD_SEQUENCE = 0x00002209,
		STOP_VMD_SEQUENCE = 0x0000220A,

		/// <summary>
		/// MediaServer - TS Monitoring<br />
		/// RTSP Server에 Session Key가 제거 되었을때 호출.
		/// </summary>
		DELETE_RTSP_SESSION_KEY = 0x00003000,

		/// <summary>
		/// MediaServer - TS Monitoring<br />
		/// RTSP Server에 Session Key가 추가 / 변경 되었을때 호출.
		/// </summary>
		UPDATE_RTSP_SESSION_KEY = 0x00003001,
		
		/// <summary>
		/// TS Container Table 추가<br />
		/// (MON_TIMESERVERINFO = 0x00003001)
		/// </summary>
		DYNAMIC = 0x00003002,

		EXTERNAL = 0x00010000,
		MULTI_MONITOR = 0x00010001,
		ADD_PANORAMA_ASSIGN_INFO = 0x00010002,
		DELETE_PANORAMA_ASSIGN_INFO = 0x00010003,
		UPDATE_PANORAMA_MAP_INFO = 0x00010004,
		CONTROLLER_CONTROL = 0x00010005,
		ENCRYPT_ERROR = 0x00010006,

		MONITORING_INFO = 0x00010008,
		NVR_SNMP_INFO = 0x00010009,
		DVR_SNMP_INFO = 0x0001000A,
		SHOW_MEDIA_CONTROLLER_TIME_RANGE = 0x0001000B,
		CLOSE_BACKUP_VIEW_FORM = 0x0001000C,

		HDD_ALLOC = 0x0001000D, // 65549
		HDD_DEALLOC = 0x0001000E, // 65550
		FACE_RECOGNITION_OCCUR = 0x0001000F, // 65551
		MASK_DETECTION_OCCUR = 0x00010010, // 65552
		OCCUPANCY_MONITORING_OCCUR = 0x00010011, // 65553
		PARKING_DETECTION_OCCUR = 0x00010012, // 65554
		INTERCOM_CALL_REQUEST_OCCUR = 0x00010013, // 65555
		INTERCOM_TAMPERING_SWITCH_OCCUR = 0x00010014, // 65556
	}
	#endregion
	
	#region unsafe value type
	/// <summary>
	/// MAX_CNT equals the number of entries before it, so it can size arrays indexed by this enum.
	/// Add new entries before it and raise its value to match.
	/// </summary>
	public enum EVENT_TABLE_TYPE : int
	{
		USER			= 0x00000000,
		SYSTEM			= 0x00000001,
		DEVICE			= 0x00000002,
		CAMERA			= 0x00000003,
		SENSOR			= 0x00000004,
		ALARM_OUT		= 0x00000005,
		MAX_CNT			= 0x00000006
	}
	#endregion
	
	#region undelying type
	/// <summary>
	/// Priorities are powers of two apart from Log, which is 0. Compare them by size; bit tests
	/// never match Log.
	/// </summary>
	public enum EventPriority : int
	{
		Log = 0,
		Low = 1,
		Notice = 2,
		Warning = 4,
		Critical = 8
	}
    #endregion

    #region unsafe value type
    public enum DE_BLOCKING : int
	{
		OFF = 0,
		ON = 1
	}

	public enum DEFOG_MODE : int
	{
		OFF = 0,
		AUTO = 1,
		MANUAL = 2
	}
    #endregion

    #region undelying type
    /// <summary>
    /// The tens digit gives the drive role and the units digit the condition (0 ok, 1 SMART error,
    /// 2 full). NO_HDD is 3 and fits neither pattern.
    /// </summary>
    public enum HDD_CONDITION : int
	{
		MASTER_OK							= 10,
		MASTER_SMART_CHECK_ERROR			= 11,
		MASTER_HDD_FULL						= 12,
		NO_HDD								= 3,
		SLAVE_OK							= 20,
		SLAVE_SMART_CHECK_ERROR				= 21,
		SLAVE_HDD_FULL						= 22
	}

	public enum SYSTEM_MODE : int
	{
		SYSTEM_MODE_NONE	= 0x00000000,
		SYSTEM_MODE_ALL		= 0x00000001,
		SYSTEM_MODE_USER	= 0x00000002
	}

	public enum DISK_TYPE : int 
	{
		NONE = 0x00000000,
		HDD = 0x00000001,
		SD_CARD = 0x00000002,
		NAS = 0x00000003
	}

	/// <summary>
	/// Values start at 0x10 and OTHER is 1, so a zero value names no member.
	/// </summary>
	public enum VERSION_KIND : int
	{
		ANLG	= 0x00000010,
		MCOT	= 0x00000011,
		DVR		= 0x00000012,
		NVR		= 0x00000013,
		IPCAM	= 0x00000014,
		ENCODER	= 0x00000015,
		ADAM	= 0x00000016,
		OTHER	= 0x00000001
	}

	public enum TRANSCODING_VIDEO_COUNT : int
	{
		NONE			= 0x00000000,
		SINGLE_VIDEO	= 0x00000001,
		MULTI_VIDEO		= 0x00000002
	}

	public enum TRANSCODING_VIDEO_CODEC : int
	{
		NONE			= 0x00000000,
		H265			= 0x00000001,
		SVAC			= 0x00000002
	}
	#endregion

	#region unsafe value type
	public enum DEVICE_TYPE : int
	{
		NONE					= 0x00000000,
		DVR						= 0x00000001,
		IPCAM					= 0x00000002,
		NVR						= 0x00000003,
		ENCODER					= 0x00000004,
		MEDIASERVER				= 0x00000005,
		ADAM					= 0x00000006,
		TS_CONTAINER			= 0x00000007,
		MOXA					= 0x00000008,
		PANORAMA				= 0x00000009
	}
    #endregion

    #region undelying type
    /// <summary>
    /// NONE is 2, not 0; a default-initialised field reads as SW_DECODER.
    /// </summary>
    public enum DECODER_TYPE : int
	{
		SW_DECODER = 0x00000000,
		HW_DECODER = 0x00000001,
		NONE = 0x00000002,
		IP_DECODER = 0x00000003,
		SPD_1600RP = 0x00000004,

	}

	/// <summary>
	/// Bit flags that can be combined.
	/// </summary>
	public enum DECODER_UNIT_CAP : int
	{
		CAP_UNIT_NONE = 0x00000000,
		CAP_UPGRADE = 0x00000001,
		CAP_UNIT_GET_LAYOUT_INFO = 0x00000002,
		CAP_UNIT_IDENTIFY = 0x00000004,
		CAP_UNIT_SHOW_CAMERA_OSD = 0x00000008,
		CAP_UNIT_SHOW_MEDIA_OSD = 0x00000010,
		CAP_UNIT_DECODER_LISTEN = 0x00000020
	}

	/// <summary>
	/// Members without values count up from POPUP: MAINMONITOR is 1 and EXTERNALMONITOR is 2.
	/// </summary>
	public enum WALL_MODE_TYPE : int
	{
		POPUP = 0x00000000,
		MAINMONITOR,
		EXTERNALMONITOR
	}
	public enum DEVICE_PROTOCOL_TYPE : int
	{
		NONE = 0x00000000,
		SUNAPI = 0x00000001,
		SVNP = 0x00000002,
		SVP = 0x00000003,
		ONVIF = 0x00000004,
		RTSP = 0x00000005
	}
    #endregion

    #region unsafe value type
    /// <summary>
    /// Bit flags, presumably naming which backlight fields a request carries; the same pattern
    /// holds for the other _PARAM enums.
    /// </summary>
    public enum IMAGE_CAMERA_BACKLIGHT_PARAM : int
	{
		NONE						= 0x00000000,
		COMPENSATIONMODE			= 0x00000001,
		BLCLEVEL					= 0x00000002,
		BLCAREA						= 0x00000004,
		HLCMODE						= 0x00000008,
		HLCLEVEL					= 0x00000010,
		HLCMASKTONE					= 0x00000020,
		HLCMASKCOLOR				= 0x00000040,
		WDRLEVEL					= 0x00000080,
		WDRLIMIT					= 0x00000100,
		WDRBLACKLEVEL				= 0x00000200,
		WDRWHITELEVEL				= 0x00000400
	}
	#endregion

	#region undelying type
	/// <summary>
	/// Bit flags; OFF is 1 and is separate from NONE, which is 0.
	/// </summary>
	public enum IMAGE_CAMERA_COMPENSATION_MODE : int
	{
		NONE		= 0x00000000,
		OFF			= 0x00000001,
		BLC			= 0x00000002,
		HLC			= 0x00000004,
		WDR			= 0x00000008
	}
    #endregion

    #region unsafe value type
    public enum IMAGE_CAMERA_DAYNIGHT_MODE : int
	{
		NONE			= 0x00000000,
		COLOR			= 0x00000001,
		BW				= 0x00000002,
		AUTO			= 0x00000004,
		EXTERNALBW		= 0x00000008,
		SCHEDULE		= 0x00000010
	}

	public enum IMAGE_CAMERA_DAYNIGHT_PARAM : int
	{
		NONE					= 0x00000000,
		DAYNIGHTMODE				= 0x00000001,
		DAYNIGHTMODESCHEDULE		= 0x00000002,
		DAYNIGHTMODESCHEDULE_EVERYDAY = 0x00000004,
		SIMPLEFOCUS_AFTER_DAYNIGHT	= 0x00000008,
		DAYNIGHTSWITCHINGTIME = 0x00000010,
		DAYNIGHTSWITCHINGTIMECOLORTOBW = 0x00000020,
		DAYNIGHTSWITCHINGBRIGHTNESSCOLORTOBW = 0x00000040,
		DAYNIGHTSWITCHINGTIMEBWTOCOLOR = 0x00000080,
		DAYNIGHTSWITCHINGBRIGHTNESSBWTOCOLOR = 0x00000100,
		DAYNIGHTSWITCHINGMODE = 0x00000200,
		DAYNIGHTALARMIN = 0x00000400,
		NEGATIVEMODEENABLE = 0x00000800
	}
	#endregion

	#region undelying type
	public enum IMAGE_CAMERA_EXPOSURE_PARAM : int
	{
		NONE				= 0x00000000,
		SHUTTERMODE			= 0x00000001,
		MANUALSHUTTERSPEED  = 0x00000002,
		AUTOLONGSHUTTERSPEED = 0x00000004,
		AUTOSHORTSHUTTERSPEED = 0x00000008,
		AGCMODE				= 0x00000010,
		AGCLEVEL			= 0x00000020,
		AFLKMODE			= 0x00000040, // ANTI FLICKER MODE
		IRISMODE			= 0x00000080,
		PIRISMODE			= 0x00000100,
		PIRISPOSITION		= 0x00000200,
		IRISFNO				= 0x00000400,
		SENSUPMODE			= 0x00000800,
		SENSUPLEVEL			= 0x00001000,
		SSNRENABLE			= 0x00002000,
		SSNRLEVEL			= 0x00004000
	}
    #endregion

    #region undelying type
    /// <summary>
    /// Powers of two. Apart from AUTO and MANUAL, each value above 2 names a P-iris lens kind.
    /// </summary>
    public enum IMAGE_CAMERA_IRIS_MODE : int
	{
		NOT_SUPPORT			= 0,
		AUTO				= 1,
		MANUAL				= 2,
		PIRIS				= 4,
		PIRIS_SLAM3180		= 8,
		PIRIS_M13VP288IR	= 16,
		PIRIS_SLAM2890PN	= 32,
		PIRIS_LMVZ3510MIR	= 64
}
    #endregion

    #region unsafe value type
    public enum IMAGE_CAMERA_PIRISMODE : int
	{
		NONE				= 0x00000000,
		AUTO				= 0x00000001,
		MANUAL				= 0x00000002
	}
    #endregion

    #region undelying type
    public enum FILE_TYPE : int
	{
		EMG_WAVE_FILE = 0x00000000,
		LOG_CSV_FILE = 0x00000001,
		GOOGLE_MAP = 0x00000002,
		SSL_CERTIFICATION = 0x00000003,
		PANORAMA_TEXTURE = 0x00000004,

		// 서버의 라이선스 활성화 요청용 파일, request\\Activate"
		// .cli (License Client Information)
		// .xia (eXchange file name In Activation)
		// .bin (eXchange file name Out Activation)
		// 장비     에서 생성 -> 전달 -> 제조사로 전달 -> MAC DB 등록 -> 제조사에서 .cli File 암호화 -> 제조사에서 .xia 생성(GetLicenseKey: KeyGenerator.dll, ACTIVATE.exe) -> 제조사 -> 장비
		// 응답 후 파일 처리 -> Center에 보냄
		LICENSE_ACTIVATE = 0x00000005
	}
    #endregion

    #region unsafe value type
    public enum FISHEYE_LENS_TYPE : uint
	{
		NONE = 0,
		CBC = 1,
		AMBARELLA = 2,
		BOOWONOPTICALS = 3,
		UNKNOWN = 4
	}

    /// <summary>
    /// Pending, Approved and Rejected take -1 + 1, 2 and 3, so Pending is 0, Approved 1 and
    /// Rejected 2. Failure is fixed at 100, so a gap was left between them.
    /// </summary>
    public enum FederationStatus : int
    {
        /*
         *  -1 : 폐쇄망 -> 인터넷망
         *   0 : 팬딩 요청중
         *   1 : 파인더레이션 성공
         *   2 : 한번도 파인더레이션 요청한 적 없거나 실패
         * 100 : 파인더레이션 실패
         */
        Defederated = -1,
        Pending,
        Approved,
        Rejected,
        Failure = 100,
    }

    /// <summary>
    /// The ushort base fixes the stored size at two bytes; changing it changes the layout wherever
    /// the value is marshalled.
    /// </summary>
    public enum FRAME_TYPE : ushort
	{
		NONE = 0,
		I_FRAME = 1,
		P_FRAME = 2,
		B_FRAME = 3,
		PANO_FRAME = 4
	}
    #endregion

    #region unsafe value type
    public enum FAILOVER_STATUS : uint
	{
		/// <summary>
		/// 1번 예비서버가 ACTIVE STATUS일 경우
		/// </summary>
		ACTIVE = 0,   
		
		/// <summary>
		/// Notebook의 용도로서 사용될 경우
		/// </summary>
		FAILOVER = 1,      
		FAILBACK_PENDING = 2
	}
	#endregion

	#region undelying type
	/// <summary>
	/// Members count up from UNKNOWN 0, so inserting an entry shifts every later value.
	/// </summary>
	public enum DEWARP_VIEWMODE_TYPE : uint
	{
		UNKNOWN = 0,   
		NONE,
		OVERVIEW,
		PANORAMA,
		DOUBLE_PANORAMA,
		QUARDVIEW,
		SINGLEVIEW,
		ONEOVERVIEW_TREERECTANGLE,
		ONEPANORAMA_TWORECTANGLE,
		ONEOVERVIEW_OCTARECTANGLE,
		CROPVIEW,
		ONEOVERVIEW_FOURRECTANGLE,
	}
    #endregion

    #region unsafe value type
    /// <summary>
    /// Implicit values like these count up from zero. The order of members differs from
    /// DEWARP_VIEWMODE_TYPE after QUARD, so casting between the two is wrong from value 6 on.
    /// </summary>
    public enum FISHEYE_VIEWMODE_TYPE_SEC : uint
	{
		VIEWTYPE_UNKNOWN		= 0,
		VIEWTYPE_NONE			,			//!< No scene.
		VIEWTYPE_OVERVIEW		,			//!< Bird's eye scene. Overview only, no single view, ePTZ, etc.
		VIEWTYPE_SINGLE_PANORAMA,			//!< Single panorama scene.
		VIEWTYPE_DOUBLE_PANORAMA,			//!< Double panorama scene.
		VIEWTYPE_QUARD			,			//!< 4 views in a quard mode.
		VIEWTYPE_OVERVIEW_TREE_RECTANGLE,	//!< 1 overview + 3 rectangles
		VIEWTYPE_RECTANGLE,					//!< 1 NP x 4 rectangle(s).
		VIEWTYPE_PANORAMA_TWO_RECTANGLE,	//!< 1 single panorama + 2 rectangles
		VIEWTYPE_TWO_RECTANGLE_PANORAMA,	//!< 2 single panorama views in 1:1 ratio with same aspect ratio.
		VIEWTYPE_OVERVIEW_EIGHT_RECTANGLE,	//!< 1 Overview + 8 rectangles.

	}
#endregion

	#region undelying type
	public enum POWER_MODE : int
	{
		POWER_MODE_NONE		= 0,
		POWER_MODE_NOT_USED	= 1,
		POWER_MODE_USED		= 2
	}
	public enum ADMINISTRATION_MODE : int
	{
		NONE = 0x00000000,
		HEADQUARTER_MODE = 0x00000001,
		PARTNER_MODE = 0x00000002
	}
    #endregion

    #region unsafe value type
    /// <summary>
    /// Bit flags; several failures can be set at once.
    /// </summary>
    public enum HW_STATUS : uint
	{
		NONE = 0,
		POWER_FAILURE = 1,
		RAID_FAILURE = 2,
		FAN_FAILURE = 4,
		BUZZER_ON = 8
	}
	#endregion
}
