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
		SET_PASSWORD						= 0x8000000000000000,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		// Every bit is taken: each of these names shares the bit of the nearest existing member.
		AUDIO = LISTEN,
		CAPABILITY_CONNECT = LIVE,
		CAPABILITY_UNLIMITED_STREAMING = VIDEO_MULTI_PROFILE,
		COVERT_READ = VIDEO_COVERT_LIVE,
		LAYER_PURE_IP = SETUP_URL_TYPE_KEY,
		LICENSE_CHECK = SETUP_URL_TYPE_KEY,
		LICENSE_SELECTED = SETUP_URL_TYPE_KEY,
		MIC = LISTEN,
		NO_VIDEO = VIDEO_OFF,
		RECORDSEARCH = SEARCH_MOTION,
		RECORD_PLAYBACK = PLAYBACK,
		SENSER_INPUT = ALARM_RESET,
		SPEAKER = TALK,
		SUP_DEWARPING_VIEW = DEWARPED,
		SUP_DUAL_IMAGE_MODE = VIDEO_MULTI_PROFILE,
		SUP_PTZ_SIMPLE_FOCUS = IMAGE_FOCUS,
		SUP_WEATHER_MODE = DEFOG,
		VIDEO_H264 = GET_VIDEO_INFO,
		VIDEO_H265 = GET_VIDEO_INFO_EX,
		VIDEO_MJPEG = GET_VIDEO_INFO_EX2,
		VIDEO_ON = LIVE,
		e_EC_EMULATION = SETUP_URL_TYPE_KEY,
		e_EC_MA_LISTEN = LISTEN,
		e_EC_MV_COVERT = VIDEO_COVERT_LIVE,
		emCAPABILITY_BROADCAST = TALK_BROADCAST,
		emCAPABILITY_HEAT_MAP = SEARCH_HEATMAP_GRID,
		emCAPABILITY_MOTION = MOTION_ROI,
		emCAPABILITY_MOTION_SEARCH = SEARCH_MOTION,
		emCAPABILITY_PLAYBACK = PLAYBACK,
		emCAPABILITY_RECORDING = MANUAL_RECORD,
		emCAPABILITY_TAG_SEARCH = BOOKMARK,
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
		/// [LightningV: Agent] ANPR 제품명 Video Analytics -> AI Analytics로 변경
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
		// Names other parts use (appended; "= NAME" marks another name of that member).
		SUP_AI_FEATURES = 0x40000000000,
		emCAPABILITY2_FACE_SEARCH = 0x80000000000,
		emCAPABILITY2_FIRSTSTORAGE = 0x100000000000,
		emCAPABILITY2_FR_SEARCH = 0x200000000000,
		emCAPABILITY2_OCR_SEARCH = 0x400000000000,
		emCAPABILITY2_PERSON_SEARCH = 0x800000000000,
		emCAPABILITY2_VEHICLE_SEARCH = 0x1000000000000,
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
		LED_INDICATOR_ON	= 0x0000000000000040,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		ACTIVE = 0x80,
		ALARMOUT_ON = 0x100,
		CAMERA_BLUE = 0x200,
		CAMERA_RED = 0x400,
		CHANNEL_LOST = 0x800,
		CONNECTED = 0x1000,
		ConnYes = 0x2000,
		DEVICE_CONNECTED = 0x4000,
		ENTITY_STATUS_STATUS_ONLINE = 0x8000,
		ENTITY_STATUS_STATUS_SHIFT = 0x10000,
		ES_ALARM = 0x20000,
		ES_CONNECT = 0x40000,
		ES_NULL = 0x80000,
		ES_REC = 0x100000,
		ES_VIDEOLOSS = 0x200000,
		NEGOTIATION = 0x400000,
		NORMAL = 0x800000,
		Nothing = 0x1000000,
		OFF = 0x2000000,
		ON = 0x4000000,
		ONLINE = 0x8000000,
		RECORDING = 0x10000000,
		Relay_CLOSE = 0x20000000,
		STATUS_OFFLINE = 0x40000000,
		STATUS_ONLINE = 0x80000000,
		VIDEO_LOSS = VIDEOLOSS,
		VIDEO_LOSS_DELAY = 0x100000000,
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
		SHA256						= 0x00000001,
		SHA_256						= SHA256,	// name used by 025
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
		ALL					= 0xFFFF,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		SEQUENCE_NAME = 1 << 16,
		TILE_FRAME = 1 << 17,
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
		END = 0x00000002,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		ACTIVE = 3,
		EVENT_CONTEXT_END = END,
		EVENT_CONTEXT_START = START,
		EVENT_OFF = 4,
		EVENT_ON = START, // 025 EventData: on = the start 023 logs and 025 itself (EVENT_CONTEXT_START) send
		EVENT_ON_CONTINUE = 6,
		NONE = 7,
		OFF = 8,
	}
    #endregion

    #region unsafe value type
    public enum DEVICE_STATUS : int
	{
		UNKNOWN			= 0,
		DEVICE_WAIT		= 1,
		DEVICE_LOGIN		= 2,
		SERVICE_START		= 3,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		ALIVE = 4,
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
		// Names other parts use (appended; "= NAME" marks another name of that member).
		ACCESS_CONTROL_EVENT = 0x4000,
		ACTIVATE = 0x4001,
		ADD = 0x4002,
		ADD_CHANNEL_SEQUENCE = 0x4003,
		ALARMOUT_ON = ALARM_OUT_ON,
		ANALYTIC_EVENT = 0x4004,
		ANPR_DEVICE_STATUS_CHANGE = 0x4005,
		APP_CHANGE_SERVICE_CREDENTIALS = 0x4006,
		APP_MWB_DELETE_SESSION_KEY = 0x4007,
		BACKUP_SETUP_CAMERA = 0x4008,
		BACKUP_SETUP_INFO = 0x4009,
		BACKUP_SETUP_SYSTEM = 0x400a,
		BOOKMARK = 0x400b,
		BOOKMARK_DELETE = 0x400c,
		BOOKMARK_MODIFY = 0x400d,
		CAMERA_CLEAR_VIDEO_LOSS = 0x400e,
		CAMERA_CONDITION = 0x400f,
		CAMERA_VIDEO_LOSS = 0x4010,
		CARD_UPDATE = 0x4011,
		CHANNEL_BACKUP_DATE = 0x4012,
		CONFIGURATION = 0x4013,
		CONFIGURATION_CHANGED_NOTIFICATION = 0x4014,
		CONNECT = 0x4015,
		CONNECTION_CAMERA = 0x4016,
		CREATE_OBJECT = ADD_OBJECT,
		CTRL_SETUP = 0x4018,
		CTRL_SETUP_SAVE = 0x4019,
		DATACENTER_UPDATE = 0x401a,
		DA_STAT = 0x401b,
		DB_DOWN_TRANSFER_RES = 0x401c,
		DB_DOWN_TRANSFER_STOP = 0x401d,
		DEVICE = 0x401e,
		DEVICE_CHANGE_STATUS = 0x401f,
		DEVICE_CLOSED = 0x4020,
		DEVICE_CONNECTED = 0x4021,
		DEVICE_DISCONNECTED = 0x4022,
		DEVICE_IP_CONFIGURED = 0x4023,
		DEVICE_IP_SCAN = 0x4024,
		DEVICE_OPERATION_MODE_CHANGED = 0x4025,
		DEVICE_RECORD = 0x4026,
		DEVICE_RECORD_STARTED = 0x4027,
		DEVICE_SCAN = 0x4028,
		DEVICE_UPDATE = 0x4029,
		DEVICE_VIDEO_LOSS_CLEARED = 0x402a,
		DEVICE_VIDEO_LOSS_DETECTED = 0x402b,
		DEV_CONN_FAIL = 0x402c,
		DEV_CONN_SUCCESS = 0x402d,
		DISCONNECT = 0x402e,
		EVENT_ACTION = ACTION,
		// EVENT_* names that travel in the 16-bit Cs header (013 switches on (ushort)EVENT_TYPE.X): value - 0x1000.
		EVENT_ALL_LOG_CHANGED = 61508,
		EVENT_ANALYTICS_METADATA_EVENT = 61509,
		EVENT_BROADCAST_IP_SCAN = 61510,
		EVENT_CHANNEL_STATUS_CHANGED = 0x402f,
		EVENT_CONFIG_CHANGE = 61512,
		EVENT_CONTROL_PTZ_PROFILE_CHANGED = 0x4030,
		EVENT_DEVICE_LOG_CHANGED = 61514,
		EVENT_DEVICE_STATUS_CHANGED = 61515,
		EVENT_FINISH_BACKUP = 61516,
		EVENT_INSTALL_STATUS = 61517,
		EVENT_IP_INSTALL_RESULT = 61518,
		EVENT_IP_INSTALL_RESULT_MULTI = 61519,
		EVENT_LOG = LOG,
		EVENT_MEDIA_SERVER_STATUS = 61520,
		EVENT_MEDIA_STATUS = 0x4031,
		EVENT_NOTIFY_ALARM = 0x4032,
		EVENT_NOTIFY_PTZ_AUTH = 0x4033,
		EVENT_PROFILE_TOKEN = 61524,
		EVENT_REQUEST_CHALLENGE = 61525,
		EVENT_REQ_MEDIA_RESULT = 61526,
		EVENT_REQ_REGISTER = 61527,
		EVENT_REQ_STREAM_RESULT = 61528,
		EVENT_SCAN_OTHER_VENDORS = 61529,
		EVENT_SETTINGS_TYPE_CHANGED = 61530,
		EVENT_TABLE_ADD = 0x4034,
		EVENT_TABLE_DELETE = 0x4035,
		EVENT_TABLE_UPDATE = 0x4036,
		EVENT_TYPE_CAMERA_STATUS = 0x4037,
		EVENT_UPGRADE_RESULT = 61535,
		EVENT_VIDEO_PROFILE_CHANGED = 0x4038,
		EVT_ADD = ADD_OBJECT,
		EVT_ADD_BOOKMARK = 0x403a,
		EVT_ADD_EVENTCONTROL = 0x403b,
		EVT_ADD_VIDEO_MULTICAST = 0x403c,
		EVT_ADJUST_ATMVIDEOTIMELINE = 0x403d,
		EVT_ALARM_OUT = 0x403e,
		EVT_ALARM_REQUEST = 0x403f,
		EVT_ALARM_RESET = 0x4040,
		EVT_APP_TOP = 0x4041,
		EVT_APP_TOP_LICENSE_PLATE_INFO = 0x4042,
		EVT_APP_TOP_PARKING_AREA_STATUS = 0x4043,
		EVT_ATMCAMERATABLE_UPDATE = 0x4044,
		EVT_ATMDEVICE_UPDATE = 0x4045,
		EVT_ATMPRERECORDING_UPDATE = 0x4046,
		EVT_ATMRECORDINGTABLE_UPDATE = 0x4047,
		EVT_ATMSERVER_CHANGE = 0x4048,
		EVT_ATMSYSTEMCONFIG_UPDATE = 0x4049,
		EVT_ATMUSERGROUPTABLE_UPDATE = 0x404a,
		EVT_ATMUSERTABLE_UPDATE = 0x404b,
		EVT_ATM_ALARM_OUT = 0x404c,
		EVT_ATM_DEVICECONNECT_STATUS = 0x404d,
		EVT_ATM_DEVICERECORDING_STATUS = 0x404e,
		EVT_ATM_VIDEO_LOSS = 0x404f,
		EVT_ATM_VIDEO_RECORD_STATUS = 0x4050,
		EVT_AUDIO_RECORD_STATUS = 0x4051,
		EVT_BOOKMARK_ADD = 0x4052,
		EVT_BOOKMARK_DEL = 0x4053,
		EVT_BOOKMARK_DELETE = 0x4054,
		EVT_BOOKMARK_MANAGER = 0x4055,
		EVT_BOOKMARK_UPDATE = 0x4056,
		EVT_CAMERAMASK_UPDATE = 0x4057,
		EVT_CAMERATABLE_UPDATE = 0x4058,
		EVT_CAMERATABLE_UPDATEX = 0x4059,
		EVT_CLIENT_AUTOSCAN = 0x405a,
		EVT_DATA_CHANNEL = 0x405b,
		EVT_DATA_SYSTEM_CHANGE = DEVICE, // 025: units whose state changed, as 007 sends them
		EVT_DATA_SYSTEM_RESET = INITIALIZE_DB, // 025 restarts when 023 reports the System Manager data initialised/imported
		EVT_DB_ARCHIVE_CAMEROFF = 0x405e,
		EVT_DB_ARCHIVE_DELETE_COMPLETE = 0x405f,
		EVT_DB_ARCHIVE_INSERT = 0x4060,
		EVT_DB_ARCHIVE_STATUS_CHANGE = 0x4061,
		EVT_DB_ARCHIVE_SYNC_COMPLETE = 0x4062,
		EVT_DB_HOT_PLUG_INIT_CAMERA = 0x4063,
		EVT_DB_OBJECT_DELETE = 0x4064,
		EVT_DB_OBJECT_INSERT = 0x4065,
		EVT_DELETE = DELETE_OBJECT,
		EVT_DEL_BOOKMARK = 0x4067,
		EVT_DEL_EVENTCONTROL = 0x4068,
		EVT_DEVICECONNECT = 0x4069,
		EVT_DEVICECONNECT_STATUS = 0x406a,
		EVT_DEVICEDISCONNECT = DISCONNECT, // 007 Evt_DeviceDisConnect: the gateway/recorder off-line 013 reports
		EVT_DEVICERECORDING_STATUS = 0x406c,
		EVT_DEVICE_IPSCAN = 0x406d,
		EVT_DEVICE_STATUS = 0x406e,
		EVT_DEVICE_UPDATE = 0x406f,
		EVT_DEV_CONFIG = 0x4070,
		EVT_DEV_CONNECT = 0x4071,
		EVT_DEV_CONNECTED_ACCOUNT = 0x4072,
		EVT_DEV_CONTROL = 0x4073,
		EVT_DEV_DISCONNECT = 0x4074,
		EVT_DEV_DISCONNECT_RTSP_MEMBER = 0x4075,
		EVT_DEV_MANUAL_CONNECT = 0x4076,
		EVT_DEV_MANUAL_DISCONNECT = 0x4077,
		EVT_DEV_RECORD_START_IN_SCHEDULE = 0x4078,
		EVT_DEV_RECORD_STOP_IN_SCHEDULE = 0x4079,
		EVT_DEV_VIRTUAL_DEVICE_MODIFIED = 0x407a,
		EVT_DEV_WEBCLIENT_CONFIG_AFTER_REBOOT = 0x407b,
		EVT_DVR_SNMP_INFO = 0x407c,
		EVT_EVENTALARM = 0x407d,
		EVT_EVENTCONTROL_ADD = 0x407e,
		EVT_EVENTCONTROL_DEL = 0x407f,
		EVT_EVENTMENU = 0x4080,
		EVT_EVENTTABLE_ADD = 0x4081,
		EVT_EVENTTABLE_DELETE = 0x4082,
		EVT_EVENTTABLE_INFO = 0x4083,
		EVT_HSM_INFO = 0x4084,
		EVT_HSM_NOTIFY = 0x4085,
		EVT_IV_DATA = 0x4086,
		EVT_LICENSE_PLATE_INFO = 0x4087,
		EVT_LIVESTREAM_ADD = 0x4088,
		EVT_LIVESTREAM_REMOVE = 0x4089,
		EVT_LOG = NOTICE_EVENT_LOG, // 025 eventstatus reads the System Manager log events 023 sends
		EVT_LOGIN = 0x408b,
		EVT_MACHINEGUN_TASK_VERIFY_REQUEST = 0x408c,
		EVT_MEDIAADJUSTSPEEDMODE = 0x408d,
		EVT_MEDIABACKWARD = 0x408e,
		EVT_MEDIAEVENT = 0x408f,
		EVT_MEDIALIVEOK = 0x4090,
		EVT_MEDIAPLAYSPEEDCHANGE = 0x4091,
		EVT_MEDIASTART = 0x4092,
		EVT_MEDIASTOP = 0x4093,
		EVT_MGR_RECONNECT = 0x4094,
		EVT_NONE = NONE,
		EVT_NVR_SNMP_INFO = 0x4095,
		EVT_OBJECT_INFO = 0x4096,
		EVT_OCXVIEWER_MUTI = 0x4097,
		EVT_PORT_INFO = 0x4098,
		EVT_PRERECORDING_UPDATE = 0x4099,
		EVT_PTZSWING = 0x409a,
		EVT_RECORDINGTABLE_UPDATE = 0x409b,
		EVT_RTSP_APP_TOP = 0x409c,
		EVT_RTSP_AUDIO_ANALYTICS_OCCUR = 0x409d,
		EVT_RTSP_AUDIO_DETECT = 0x409e,
		EVT_RTSP_AV_INFO = 0x409f,
		EVT_RTSP_CALLBACK_CONTROL = 0x40a0,
		EVT_RTSP_DEFOCUSED = 0x40a1,
		EVT_RTSP_FOG_DETECT = 0x40a2,
		EVT_RTSP_IV_DETECT = 0x40a3,
		EVT_RTSP_KEEP_ALIVE = 0x40a4,
		EVT_RTSP_MOTION_DETECT = 0x40a5,
		EVT_RTSP_SESSION_CREATED = SET_MEDIA_GATEWAY_RTSP_SESSION_KEYS, // 025 takes the gateway's keys 013 hands on
		EVT_RTSP_SESSION_DELETED = APP_MWB_DELETE_SESSION_KEY, // a key the gateway's RTSP server (005) deleted
		EVT_RTSP_SOURCE_LOSS = 0x40a8,
		EVT_RTSP_SOURCE_RECOVERY = 0x40a9,
		EVT_SEARCH_ATMAUDIORECORD = 0x40aa,
		EVT_SEARCH_ATMTIMELINE = 0x40ab,
		EVT_SEARCH_ATMTIMERECORD = 0x40ac,
		EVT_SEARCH_ATMVIDEORECORD = 0x40ad,
		EVT_SEARCH_ATMVIDEOTIMELINE = 0x40ae,
		EVT_SEARCH_AUDIORECORD = 0x40af,
		EVT_SEARCH_TIMELINE = 0x40b0,
		EVT_SEARCH_TIMERECORD = 0x40b1,
		EVT_SEARCH_VIDEORECORD = 0x40b2,
		EVT_SEARCH_VIDEOTIMELINE = 0x40b3,
		EVT_SYSTEMCONFIG_UPDATE = 0x40b4,
		EVT_SYSTEM_NOTIFY = 0x40b5,
		EVT_SYSTEM_READY = 0x40b6,
		EVT_UPDATE = UPDATE_OBJECT,
		EVT_UPDATE_CAMERAMASK = NOTICE_PRIVACY_MASK, // 007 Evt_UpdateCameraMask: the mask 023 reads from the System Manager
		EVT_UPDATE_FS_DEVICE = 0x40b9,
		EVT_USERGROUPTABLE_UPDATE = 0x40ba,
		EVT_USERGROUPTABLE_UPDATEX = 0x40bb,
		EVT_USERPOPUP = 0x40bc,
		EVT_USERTABLE_UPDATE = 0x40bd,
		EVT_USERTABLE_UPDATEX = 0x40be,
		EVT_VIDEOINTEGRITY_CHECK_START = 0x40bf,
		EVT_VIDEOPROFILE_UPDATE = 0x40c0,
		EVT_VIDEO_LOSS = 0x40c1,
		EVT_VIDEO_RECORD_STATUS = 0x40c2,
		EVT_VIDEO_UPLOAD_STATUS = 0x40c3,
		Evt_DevDel = 0x40c4,
		Evt_Dev_Connect = 0x40c5,
		Evt_Dev_DisConnect = 0x40c6,
		Evt_Disauth_Agent = 0x40c7,
		Evt_Discover = 0x40c8,
		Evt_Empty = 0x40c9,
		FEDERATION_CHANGE_STATUS = 0x40ca,
		FORCE_RESTART = 0x40cb,
		INITIALIZE_DB = 0x40cc,
		INSTALL_DEVICE = 0x40cd,
		LOGIN = LOG_IN,
		LOGIN_COMPLETE = 0x40ce,
		LOGOUT = LOG_OUT,
		LOG_CATEGORY_DATA = 0x40cf,
		LOG_EV = EVENT_DEVICE_LOG_CHANGED, // 013 Evt_Log: the gateway's log events its ControlSession makes
		LOG_SM_STATUS = 0x40d1,
		LOG_SYSTEM = 0x40d2,
		LPR_DEVICE_STATUS_CHANGE = 0x40d3,
		MANAGEMENT_GROUP = 0x40d4,
		MASK_INFO = 0x40d5,
		MEDIA_CLOSED = 0x40d6,
		MEDIA_EVENT = 0x40d7,
		MEDIA_LISTEN = 0x40d8,
		MEDIA_LOG_DATA = 0x40d9,
		MEDIA_PLAY = 0x40da,
		MEDIA_RESET = 0x40db,
		MEDIA_SERVER_CONFIG = MEDIASERVER_CONFIG,
		MEDIA_SPEAK = 0x40dc,
		MEDIA_TALK_CONDITION = 0x40dd,
		MONITOR = 0x40de,
		MSG_EXCESSIVE_EVENT = 0x40df,
		NET_EVT_DEVCHG = 0x40e0,
		NOTICE_DEVICE_MG_CHANGED = 0x40e1,
		NOTICE_EVENT_LOG = 0x40e2,
		NOTICE_EXPIRE_INFO = 0x40e3,
		NOTICE_PRIVACY_MASK = 0x40e4,
		NOTIFY_ADD_EVT = 0x40e5,
		NOTIFY_DELETE_EVT = 0x40e6,
		NOTIFY_UPDATE_EVT = 0x40e7,
		OBJECT_DELETE = 0x40e8,
		OBJECT_UPDATE = 0x40e9,
		PERMISSION_NOTIFICATION = 0x40ea,
		PLAY = 0x40eb,
		PTZCTRL = 0x40ec,
		REALTIME = 0x40ed,
		RECORD_STATUS = 0x40ee,
		REGISTER = 0x40ef,
		REMOTE_SITE = 0x40f0,
		REPORT_RESULT = 0x40f1,
		RSA_KEY_INFO = 0x40f2,
		RS_USER_EVENT = 0x40f3,
		RTP_UDP_MULTICAST = 0x40f4,
		SELECT_PARTICIPANT = 0x40f5,
		SERVER_CONNECTION_ERROR = 0x40f6,
		SERVICE = 0x40f7,
		SET_MEDIA_GATEWAY_RTSP_SESSION_KEYS = 0x40f8,
		SMART_FILETER = 0x40f9,
		SPEED_DOME_ZOOM_INFO = 0x40fa,
		STATUS_DEVICE = 0x40fb,
		STOP = 0x40fc,
		SUB_EVT_DEL = 0x40fd,
		SUB_EVT_LOGIN_MAIN_SERVER_CHANGED = 0x40fe,
		SYSTEM_EVENT_LIVE_START = 0x40ff,
		SYSTEM_EVENT_LIVE_STOP = 0x4100,
		SYSTEM_EVENT_MDC_LIVE_RES = 0x4101,
		SYSTEM_EVENT_REBOOT = 0x4102,
		SYS_CHANGED_OBJECT = 0x4103,
		SYS_CONNECT = 0x4104,
		SYS_EXIT = 0x4105,
		SYS_INIT = 0x4106,
		SYS_STATUS = 0x4107,
		Systemmon = 0x4108,
		TIME_CHANGE = 0x4109,
		UNMONITOR = 0x410a,
		UNREGISTER = 0x410b,
		UPDATE = 0x410c,
		USER_EVENT = 0x410d,
		USER_MEDIA_EVENT_REMOVE_TOKEN = 0x410e,
		USER_MEDIA_EVENT_STREAM_TYPE_FAIL = 0x410f,
		VIDEO_PROFILE = 0x4110,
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
		MANUAL = 2,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		Auto = AUTO,
		CAM_DEFOG_MODE_AUTO = 3,
		CAM_DEFOG_MODE_MANUAL = 4,
		CAM_DEFOG_MODE_OFF = 5,
		Disable = 6,
		Manual = MANUAL,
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
		RTSP = 0x00000005,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		DEVICE_PROTOCOL_HTTP = 6,
		DEVICE_PROTOCOL_NETWORK_FONT = 7,
		DEVICE_PROTOCOL_ONVIF = 8,
		DEVICE_PROTOCOL_TYPE_UNKNOWN = 9,
		DEVICE_PROTOCOL_XNP = 10,
		DEV_PROTOCOL_SUNAPI = 11,
		HCP_SAMSUNG = 12,
		HNX_S1 = 13,
		HNX_S2 = 14,
		HTTP = 15,
		MICROXNS = 16,
		XNSE = 17,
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
		WDRWHITELEVEL				= 0x00000400,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		IMAGE_CAMERA_BACKLIGHT_PARAM_MODE = 0x800,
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
		NEGATIVEMODEENABLE = 0x00000800,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		IMAGE_CAMERA_DAYNIGHT_PARAM_MODE = 0x1000,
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
		LICENSE_ACTIVATE = 0x00000005,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		FILE_TYPE_DIGITAL_SIGNATURE = 6,
	}
    #endregion

    #region unsafe value type
    public enum FISHEYE_LENS_TYPE : uint
	{
		NONE = 0,
		CBC = 1,
		AMBARELLA = 2,
		BOOWONOPTICALS = 3,
		UNKNOWN = 4,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		AMBARELLA_FL_2484G = 5,
		CBC_FL11M08_F18_W = 6,
		IMMERVISION_HCF_8010 = 7,
		IMMERVISION_QNF_8010 = 8,
		IMMERVISION_QNF_9010 = 9,
		IMMERVISION_XNF_9010 = 10,
		SUNNY_OPTICS_FL_2484G = 11,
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
        // Names other parts use (appended; "= NAME" marks another name of that member).
        LOGIN_COMPLETE = 101,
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
		PANO_FRAME = 4,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		FT_I = 5,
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
		FAILBACK_PENDING = 2,
		// Names other parts use (appended; "= NAME" marks another name of that member).
		ACTIVATE = 3,
		CMS_FAILBACK = 4,
		CMS_FAILOVER = 5,
		FAILOVER_SERVER = 6,
		FO_RUN = 7,
		HAPPENED = FAILOVER,
		INVALID = 9,
		Master = 10,
		NORMAL = ACTIVE,
		OFF = 12,
		PASSIVE_INFO = 13,
		PASSV = 14,
		PRIMARY = 15,
		Standby = 16,
		e_failoverInvoked = 17,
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
		// Names other parts use (appended; "= NAME" marks another name of that member).
		DEWARP_VIEWMODE_360_3R = 12,
		DEWARP_VIEWMODE_360_8R = 13,
		DEWARP_VIEWMODE_DOUBLE_PANORAMA = 14,
		DEWARP_VIEWMODE_PANORAMA = 15,
		DEWARP_VIEWMODE_QUAD = 16,
		DEWARP_VIEWMODE_SP_2R = 17,
		DEWARP_VIEWMODE_SR = 18,
		DEWARP_VIEWMODE_WIDE360 = 19,
		MODE_PTZ_VIEW = 20,
		Mode180PanoPlus2R = 21,
		Mode180Plus180P = 22,
		Mode180Plus180Pano = 23,
		Mode180Plus9R = 24,
		Mode360Plus3R = 25,
		Mode90X4AP = 26,
		ModePanorama = 27,
		ModeVideoPerimeter = 28,
		VIEWMODE_TYPE_1P = 29,
		VIEWMODE_TYPE_1P_IMAGE = 30,
		VIEWMODE_TYPE_1P_PANORAM = 31,
		VIEWMODE_TYPE_1P_ZOOM = 32,
		VIEWMODE_TYPE_1P_ZOOM_DPTZ = 33,
		VIEWMODE_TYPE_1P_ZOOM_DPTZ_PANORAMA_RATIO_1 = 34,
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
