using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure
{
    #region INI_VALUE

    /// <summary>
    /// Static holder for options read from the installation's INI-style config file. Each field's
    /// initializer is only a starting value. ReadIniConfig overwrites most of them, including with
    /// a fallback of its own when a key is absent.
    /// </summary>
    public class INI_VALUE
    {
        /// <summary>
        /// Profile reader (managed PrivateProfile, same contract as the Win32 call). It copies at most size-1 characters into retVal and substitutes
        /// def when the file, section or key is absent.
        /// </summary>
        static int GetPrivateProfileString(String section, String key, String def, StringBuilder retVal, int size, String path)
            => PrivateProfile.GetPrivateProfileString(section, key, def, retVal, size, path);

        /// <summary>
        /// Profile writer (managed PrivateProfile). It creates the file, section or key as needed. Its result is
        /// handed back to callers unchanged; nonzero means the write succeeded.
        /// </summary>
        static long WritePrivateProfileString(String section, String key, String val, String path)
            => PrivateProfile.WritePrivateProfileString(section, key, val, path);

        #region public static void ReadIniConfig() : 시스템 매니저에서 Config 파일 읽기 

        /// <summary>
        /// Reads every option once, top to bottom, and overwrites the static fields. An empty value
        /// keeps a numeric field's default. Numbers go through Parse, so non-numeric or
        /// out-of-range text throws out of this method and leaves every later option unread. Text
        /// options such as the AUX and Day &amp; Night names are assigned as read, so a missing key
        /// replaces the built-in label with an empty string. Flags tested against "N" end up true
        /// when their key is missing, whatever their initializer says: INTEL_QUICK_SYNC_DECODER and
        /// XSCREEN_MOSIC_DEBUG start false but become true. Flags tested against "Y" end up false
        /// when their key is missing: USE_WAN_FIRST starts true but ends false.
        /// </summary>
        public static void ReadIniConfig()
        {
            string strValue = "";

            // 로그인 후, RECOVER_SESSION_TIME 시간 동안 로그인 정보를 보관하고 있음
            strValue = GetInitValue("COMMON", "RECOVER_SESSION_TIME ");
            // GetInitValue returns "" rather than null, so Length is a reliable missing-key test
            // here and below.
            if (strValue.Length > 0) { RECOVER_SESSION_TIME = Int32.Parse(strValue); }

            // Console에서 MG 장비를 무제한으로 관리할 수 있도록
            CONFIG_REGISTER_MORE_MG = (GetInitValue("CONFIGURATION", "CONFIG_REGISTER_MORE_MG") == "Y" ? true : false);
            
            // NIW를 50개 이상 관리할 수 있도록
            CONFIG_REGISTER_MORE_FREE_NIW = (GetInitValue("CONFIGURATION", "CONFIG_REGISTER_MORE_FREE_NIW") == "Y" ? true : false);

			// POI중 절대위치로 입력받을 수 있도록
            CONFIG_USE_ABS_POSITION = (GetInitValue("CONFIGURATION", "CONFIG_USE_ABS_POSITION") == "Y" ? true : false);

			// OSD에 카메라 위치 보여줄 수 있도록, 현재는 MultiCam AI에서만 활성화 중
            CONFIG_CAMERA_POSITION_ID = (GetInitValue("CONFIGURATION", "CONFIG_CAMERA_POSITION_ID") == "Y" ? true : false);

            // Log 3년 보관
            CONFIG_LOGSAVEDAY_3YEAR = (GetInitValue("CONFIGURATION", "CONFIG_LOGSAVEDAY_3YEAR") == "Y" ? true : false);

            // 인스턴트 뷰어의 Layout을 바꿀 때 Split 개수를, Fix 시키기 위함.
            strValue = GetInitValue("CONFIGURATION", "CONFIG_INSTANTVIEWER_SPLIT");
            // Parsed as ushort although the field is int, so only 0 to 65535 is accepted; "-1"
            // throws.
            if (strValue.Length > 0) { CONFIG_INSTANTVIEWER_SPLIT = ushort.Parse(strValue); }

            // runonce.exe 파일로 실행될 경우 Niv LoadDB를 할지 말지 구분. 고정([0]:load,[1]:unload)
            strValue = GetInitValue("CONFIGURATION", "CONFIG_CAN_LOAD_NIV_SMV_DB");
            // Same ushort range rule as above.
            if (strValue.Length > 0) { CONFIG_CAN_LOAD_NIV_SMV_DB = ushort.Parse(strValue); }

            // NetApp 대응
            CONFIG_DISK_NAS = (GetInitValue("CONFIGURATION", "CONFIG_DISK_NAS") == "Y" ? true : false);

            // Console에서는 Tile OSD 폰트 크기를 이니셜라이징 시에 읽는 값으로 초기화해줌.
            strValue = GetInitValue("CONSOLE", "TILE_OSD_FONT_SIZE ");
            // The companion flag lets callers tell a configured size from the built-in 9.
            if (strValue.Length > 0) { TILE_OSD_FONT_SIZE = Int32.Parse(strValue); INI_VALUE.TILE_OSD_FONT_SIZE_USE_CONFIG = true; }

            // Console에서 Map 뷰에서 타일 크기를 APS에서 Override 했을 때, 원상복귀를 할 때 사용할 수 있는 기본 값. 이니셜라이징 시에 읽는 값으로 초기화해줌
            strValue = GetInitValue("CONSOLE", "TILE_DEFAULT_SIZE_ON_MAP ");
            if (strValue.Length > 0) { TILE_DEFAULT_SIZE_ON_MAP = Int32.Parse(strValue); }

            // 녹화, 재생 타일에 마이크로폰, 오디오 아이콘 표시하도록. OSD 작업은 NiV 에서 처리함. 
            CHECK_MEDIA_STATUS = (GetInitValue("CONSOLE", "CHECK_MEDIA_STATUS") == "Y" ? true : false);

            // Extraction에서 Schedule에 Report 추가 했을 때에만 값을 반환함
            SCHEDULE_REPORT = (GetInitValue("CONSOLE", "SCHEDULE_REPORT") == "Y" ? true : false);

            // 카메라 한대의 PTZ 제어권은 한명의 사용자만 가지고 있도록
            PTZ_AUTHOLIZE = (GetInitValue("CONSOLE", "PTZ_AUTHOLIZE") == "Y" ? true : false);

            // 인스턴트 뷰어 Split 6x6, 510 NTSC / PAL * 31
            strValue = GetInitValue("CONSOLE", "MAX_SEQUENCE_SPLIT");
            // UInt16 parse: the accepted range is 0 to 65535.
            if (strValue.Length > 0) { MAX_SEQUENCE_SPLIT = UInt16.Parse(strValue); }

            // 전국 최초로 Console 에서 FLIC 에서 받은 이벤트를 출력하지 않도록
            INSTANTVIEWER_DESCRIPTION = (GetInitValue("CONSOLE", "INSTANTVIEWER_DESCRIPTION") == "Y" ? true : false);

            // 전국 최초로 FLIC2 Monitoring 을 이용하여 모니터링하기 위하여
            USE_CUSTOM_KEYWORD_LIST = (GetInitValue("CONSOLE", "USE_CUSTOM_KEYWORD_LIST") == "Y" ? true : false);

            // SVC 이전
            CONSOLE_USEGOPGUI = (GetInitValue("CONSOLE", "CONSOLE_USEGOPGUI") == "Y" ? true : false);

            // PTZ 자동 종료 시간
            strValue = GetInitValue("CONSOLE", "PTZ_AUTO_RELEASE_TIME");
            if (strValue.Length > 0) { PTZ_AUTO_RELEASE_TIME = Int32.Parse(strValue); }
            
            // Console Map Viewer의 카메라 정보 Display 여부, Y/N
            DISPLAY_MAP_INFO = (GetInitValue("CONSOLE", "DISPLAY_MAP_INFO") == "Y" ? true : false);

            // 관제에서 멀티캐스트 Insert 여부를 알기 위함.
            SHOW_MULTICAST_INSERT_CONTROL = (GetInitValue("SERVICE_MANAGER", "SHOW_MULTICAST_INSERT_CONTROL") == "Y" ? true : false);

            // Console AUX Panel Enable/Disable
            bAUXTreeEnable = (GetInitValue("CONSOLE", "AUX_ENABLE") == "Y" ? true : false);

            // Console Day&Night Panel Enable/Disable
            bDayNightEnable = (GetInitValue("CONSOLE", "DAY_NIGHT_ENABLE") == "Y" ? true : false);

            // Console 레이져 버튼 Enable/Disable
            bLaserBtnEnable = (GetInitValue("CONSOLE", "LASER_BTN_ENABLE ") == "Y" ? true : false);

            // Console AUX 개수
            strValue = GetInitValue("CONSOLE", "AUX_COUNT");
            // nAUXCount must be read before the AUX_NAME_/AUX_ID_ loops below, which use it as
            // their bound. It stays 6 when absent.
            if (strValue.Length > 0) { nAUXCount = Int32.Parse(strValue); }

            // Console 레이져 제어를 위한 Aux Index
            strValue = GetInitValue("CONSOLE", "LASER_AUX_ID ");
            if (strValue.Length > 0) { nLaserAUXID = Int32.Parse(strValue); }

            // Console Day&Night All 컨트롤 명
            DAY_NIGHT_ALL_CTRL_NAME = GetInitValue("CONSOLE", "DAY_NIGHT_ALL_CTRL_NAME");

            // Console Day&Night 컨트롤 명
            DAY_NIGHT_CTRL_NAME = GetInitValue("CONSOLE", "DAY_NIGHT_CTRL_NAME");

            // Console Color Mode 명
            COLOR_MODE_NAME = GetInitValue("CONSOLE", "COLOR_MODE_NAME");

            // Console B&W Mode 명
            BW_MODE_NAME = GetInitValue("CONSOLE", "BW_MODE_NAME");

            // Console Auto Mode 명
            AUTO_MODE_NAME = GetInitValue("CONSOLE", "AUTO_MODE_NAME");

            // Console AUX All On 명
            AUX_ALL_ON_NAME = GetInitValue("CONSOLE", "AUX_ALL_ON_NAME ");

            // Console AUX All Off 명
            AUX_ALL_OFF_NAME = GetInitValue("CONSOLE", "AUX_ALL_OFF_NAME ");

            // Console AUX 값
            for (int i = 0; i < nAUXCount; ++i)
            {
                // Keys are numbered from zero. With AUX_COUNT=3 this reads AUX_NAME_0, AUX_NAME_1
                // and AUX_NAME_2.
                strValue = GetInitValue("CONSOLE", "AUX_NAME_" + i.ToString());
                // Empty names are skipped, not added as blanks. If AUX_NAME_1 is empty, the name
                // for index 2 lands at position 1, and the two lists can differ in length or
                // pairing. The lists are never cleared here, so a second call appends the same
                // entries again.
                if (strValue.Length > 0) { LIST_AUX_NAME.Add(strValue); }
            }
            for (int i = 0; i < nAUXCount; ++i)
            {
                strValue = GetInitValue("CONSOLE", "AUX_ID_" + i.ToString());
                // An AUX_ID_ value that is not a number throws and stops the rest of the read.
                if (strValue.Length > 0) { LIST_AUX_ID.Add(Int32.Parse(strValue)); }
            }

            strValue = GetInitValue("CONSOLE", "MAX_MEDIA_COUNT");
            // These two limits are stored in DEF_VALUE, not in this class.
            if (strValue.Length > 0) { DEF_VALUE.MAX_MEDIA_COUNT = Int32.Parse(strValue); }

            strValue = GetInitValue("CONSOLE", "MAX_SCREEN_TILE_NUM ");
            if (strValue.Length > 0) { DEF_VALUE.MAX_SCREEN_TILE_NUM = Int32.Parse(strValue); }

            // On only for an exact "Y" after trimming. "y", "Yes" or a missing key all leave it
            // off.
            bRenderPerfMode = (GetInitValue("CONSOLE", "RENDER_PERF_MODE") == "Y") ? true : false;

            // 2013-03-12 : Instant Viewer 에서도 VMD 정보를 받아서 Playback 하도록
            USE_VMD_INSTANTVIEWER = (GetInitValue("CONSOLE", "USE_VMD_INSTANTVIEWER") == "Y") ? true : false;
            // Kept as raw text and not parsed. A missing key replaces the default "1" with "".
            strValue = GetInitValue("CONSOLE", "VMD_INSTANTVIEWER_LOCATION"); VMD_INSTANTVIEWER_LOCATION = strValue;  // 0:Top, 1:Middle, 2:Bottom

            // 2011-07-12
            // 마소사 공개의 주된 요구사항인 3 Giga 모니터미 대응 
            // 0 - 500MB, 1 - 600MB, 2 - 700MB, 3 - 800MB (권장 3) / 32Bit Window 기본 설정
            // 0 - 1000MB, 1 - 1200MB, 2 - 1400MB, 3 - 1600MB (권장 3)
            // [주의] MIX DPA 와 달리 3GB 설정에서는 Private Byte 와 Working Set Size 가 다르게 측정됨
            // 2011-07-20 : 3Giga 모니터 미대응 OS 에서는 범위를 벗어날 수 있음. Private Bytes/Working Set Size 알고리즘으로 변경
            Win32API.Platform oPlatForm = CommUtil.GetPlatform();
            if (oPlatForm == Win32API.Platform.IA64 || oPlatForm == Win32API.Platform.X64)
            {
                nMaxWorkingSetMemForWin = 2400;
                nMaxWorkingSetMemForMedia = 2400;
                nMaxVirtualMem = 2400;
            }

            // 기존 설정 
            strValue = GetInitValue("CONSOLE", "MIN_AVAILABLE_MEM");
            // Only nMinAvailableMem is read here; nMinAvailableMemForMedia keeps its initializer.
            if (strValue.Length > 0) { nMinAvailableMem = Int32.Parse(strValue); }

            // Console + Media
            strValue = GetInitValue("CONSOLE", "MAX_MEM_FOR_WIN");
            if (strValue.Length > 0) { nMaxWorkingSetMemForWin = Int32.Parse(strValue); }

            // Media (Recording, Playback, Decoder, Base ...)
            strValue = GetInitValue("CONSOLE", "MAX_MEM_FOR_MEDIA");
            if (strValue.Length > 0) { nMaxWorkingSetMemForMedia = Int32.Parse(strValue); }

            strValue = GetInitValue("CONSOLE", "MAX_VIRTUAL_MEM");
            if (strValue.Length > 0) { nMaxVirtualMem = Int32.Parse(strValue); }

            strValue = GetInitValue("CONSOLE", "MAX_BUFFERING_COUNT");
            if (strValue.Length > 0) { MAX_BUFFERING_COUNT = Int32.Parse(strValue); }

            SETUP_BUFFERING_TIME = (GetInitValue("CONSOLE", "SETUP_BUFFERING_TIME") == "Y") ? true : false;

            SETUP_INSTANTVIEWER_SIZE = (GetInitValue("CONSOLE", "SETUP_INSTANTVIEWER_SIZE") == "Y") ? true : false;
            SETUP_INSTANTVIEWER_ARRANGE = (GetInitValue("CONSOLE", "SETUP_INSTANTVIEWER_ARRANGE") == "Y") ? true : false;
            SETUP_FPS_FRAMERATE = (GetInitValue("CONSOLE", "SETUP_FPS_FRAMERATE") == "Y") ? true : false;
            strValue = GetInitValue("CONSOLE", "SETUP_INSTANTVIEWER_NUM");
            // Assigned directly from the call, so strValue still holds SETUP_INSTANTVIEWER_NUM for
            // the parse on the next line.
            THUMBNAIL_ACTION = GetInitValue("CONSOLE", "THUMBNAIL_ACTION ");
            // ushort parse into an int field: 0 to 65535.
            if (strValue.Length > 0) { SETUP_INSTANTVIEWER_NUM = UInt16.Parse(strValue); }

            // 이벤트 반응 시간 제어를 위한 튜닝설정
            SkipDecodingRendering = (GetInitValue("CONSOLE", "SKIP_DECODING_RENDERING") == "Y") ? true : false;

            // Marvell Plugin StreamVU 뷰어 사용 여부
            USE_PLUGIN_VIEWER = (GetInitValue("CONSOLE", "USE_PLUGIN_VIEWER") == "Y") ? true : false;

            // 2012-08-13 : Google Map 뷰어 구현
            USE_GOOGLEMAP_VIEWER = (GetInitValue("CONSOLE", "USE_GOOGLEMAP_VIEWER") == "Y") ? true : false;

            // 2012-08-14 : 히트맵/비디오서머리 뷰어 구현
            USE_HEATMAP = (GetInitValue("CONSOLE", "USE_HEATMAP") == "Y") ? true : false;
            USE_VIDEOSUMMARY = (GetInitValue("CONSOLE", "USE_VIDEOSUMMARY") == "Y") ? true : false;

            // Intell Quick Sync 가속 사용하지 않도록 하여 가속 버그 피하기
            INTEL_QUICK_SYNC_DECODER = (GetInitValue("CONSOLE", "INTEL_QUICK_SYNC_DECODER") == "N") ? false : true;

            // HW 템플릿 대응
            SUPPORT_NV12_TEXTURE = (GetInitValue("CONSOLE", "SUPPORT_NV12_TEXTURE") == "N") ? false : true;

            // XSCREEN 모자이크 디버깅
            XSCREEN_MOSIC_DEBUG = (GetInitValue("CONSOLE", "XSCREEN_MOSIC_DEBUG") == "N") ? false : true;

            // XSCREEN DEBUGGING
            XSCREEN_DEBUG = (GetInitValue("CONSOLE", "XSCREEN_DEBUG") == "Y") ? true : false;

            // XSCREEN AI NAME 표시 여부
            XSCREEN_RENDER_AI_NAME = (GetInitValue("CONSOLE", "XSCREEN_RENDER_AI_NAME") == "Y") ? true : false;

            // Layout Sequence play 전에 Pre Loading을 수행하지 않음
            LAYOUT_SEQUENCE_PRELOADING = (GetInitValue("CONSOLE", "LAYOUT_SEQUENCE_PRELOADING") == "N") ? false : true;

            // LOGO NO PRINT
            NOLOGO = (GetInitValue("CONSOLE", "NOLOGO") == "Y") ? true : false;

            // 음성감시 연속 Monitoring 
            CONTINOUS_LISTEN = (GetInitValue("CONSOLE", "CONTINOUS_LISTEN") == "Y") ? true : false;

            // 렌더링 퍼포먼스
            strValue = GetInitValue("CONSOLE", "MAX_RENDER_FPS");
            // The three render rates are read independently. Nothing here orders MIN against MAX.
            if (strValue.Length > 0) { MAX_RENDER_FPS = Int32.Parse(strValue); }

            strValue = GetInitValue("CONSOLE", "MIN_RENDER_FPS");
            if (strValue.Length > 0) { MIN_RENDER_FPS = Int32.Parse(strValue); }

            strValue = GetInitValue("CONSOLE", "QMIN_RENDER_FPS");
            if (strValue.Length > 0) { QMIN_RENDER_FPS = Int32.Parse(strValue); }

            // 2017-12 : multicam AI Search 결과 엑셀로 저장 할 수 있도록 처리 수행함.
            AI_SEARCH_EXPORT_EXCEL = (GetInitValue("CONSOLE", "AI_SEARCH_EXPORT_EXCEL") == "Y") ? true : false;

            // 2018-08 : multicam AI Search 이미지 저장하는지 안하는지
            AI_SEARCH_SAVE_TILE_IMAGES = (GetInitValue("CONSOLE", "AI_SEARCH_SAVE_TILE_IMAGES") == "N") ? false : true;

            // 2018-12 : multicam AI Search 생물 필터 기능 구현
            AI_SEARCH_FILTER = (GetInitValue("CONSOLE", "AI_SEARCH_FILTER") == "Y") ? true : false;

            // 2022-07 : multicam AI Search 생물 필터 기능 채널 표시 결과를 하나로 합침
            AI_SEARCH_BESTSHOT_COUNT = (GetInitValue("CONSOLE", "AI_SEARCH_BESTSHOT_COUNT") == "N") ? false : true;

            // 2018-09 : multicam AI Search 최대 조회 가능 채널수
            strValue = GetInitValue("CONSOLE", "AI_SEARCH_MAX_CHANNEL");
            if (strValue.Length > 0) { AI_SEARCH_MAX_CHANNEL = Int32.Parse(strValue); }

			// 2022-05-16 : multicam AI Search 하루 조회 기준 한번에 얼마나 조회할것인가
            strValue = GetInitValue("CONSOLE", "AI_SEARCH_DAY_LIMIT_ONE_CHANNEL");
            if (strValue.Length > 0) { AI_SEARCH_DAY_LIMIT_ONE_CHANNEL = Int32.Parse(strValue); }
			
			// 2018-09 : multicam AI Search 최대 조회 가능 기간
			// 2022-05-16 : 1채널 검색시 120일, 2~12채널 검색시 60일, 13채널 이상은 30일
            strValue = GetInitValue("CONSOLE", "AI_SEARCH_DAY_LIMIT");
            if (strValue.Length > 0) { AI_SEARCH_DAY_LIMIT = Int32.Parse(strValue); }

            // 2014-01-13 : PACHINKO 프로젝트는 터널공사 문제로 STRING 포맷으로 전송함
            PACHINKO = (GetInitValue("PROJECT", "PACHINKO") == "Y") ? true : false;

            // HTME 프로젝트는 ANPR 이벤트 수신시 바로 팝업할 때 Console Fail 증상 방지를 위해 FLIC 정보로 대체함
            HTME = (GetInitValue("PROJECT", "HTME") == "Y") ? true : false;

            // 2017-11-21 : legacy_live_event SQLite DB의 주간/월간 이벤트 건수가 3000번 이상 신규 이벤트가 추가되면 이벤트 건수 확인 로그 출력 옵션
            // [주의] 로그를 설정한 서버에만 출력할 수 있어 7개 개별 서버 로그를 모두 확인해야 함
            PRINT_LIVE_EVENT_COUNT = (GetInitValue("CONSOLE", "PRINT_LIVE_EVENT_COUNT") == "Y") ? true : false;
            strValue = GetInitValue("CONSOLE", "MAX_LIVE_EVENT_COUNT");
            // Threshold used with PRINT_LIVE_EVENT_COUNT. It stays 3000 when absent.
            if (strValue.Length > 0) { MAX_LIVE_EVENT_COUNT = Int32.Parse(strValue); }
            strValue = GetInitValue("CONSOLE", "MAX_BESTSHOT_COUNT");
            if (strValue.Length > 0) { MAX_BESTSHOT_COUNT = Int32.Parse(strValue); }

            // 2014-03-01 TTA 플랫폼에서 FAILOVER_TIMEOUT_IGNORE_COUNT 적용해야 할지 구별
            // Default인 2로 적용했다가 WAN 구간 테스트에서 문제 발견 되었음
            TTA = (GetInitValue("PROJECT", "TTA") == "Y") ? true : false;
            strValue = GetInitValue("CONSOLE", "FAILOVER_TIMEOUT_IGNORE_COUNT");
            // The file key FAILOVER_TIMEOUT_IGNORE_COUNT fills the field TIMEOUT_IGNORE_COUNT,
            // which defaults to 2.
            if (strValue.Length > 0) { TIMEOUT_IGNORE_COUNT = Int32.Parse(strValue); }

            // 2013-06-17 : TTA
            USE_WAN_FIRST = (GetInitValue("SDK", "USE_WAN_FIRST") == "Y") ? true : false;
        }

        #endregion public static void ReadIniConfig() : 시스템 매니저에서 Config 파일 읽기 

        #region private static string GetModelSection() : 모듈 타입에 따른 Section 문자열 리턴

        /// <summary>
        /// Maps the running module type to the section used by GetIniValue and SetIniValue. Console
        /// and health checker share "CONSOLE", and the recording server uses "Network".
        /// </summary>
        private static string GetModelSection()
        {
            return GetModelSection(CommUtil.GetModelType());
        }

        /// <summary>Section of the given module type (020 reads another module's settings).</summary>
        public static string GetModelSection(MODEL_TYPE type)
        {
            string strSection;
            switch (type)
            {
                case MODEL_TYPE.MEDIA_SERVER:
                    strSection = "MEDIASERVER";
                    break;
                case MODEL_TYPE.CONSOLE:
                case MODEL_TYPE.HEALTH_CHECKER:
                    strSection = "CONSOLE";
                    break;
                case MODEL_TYPE.SVM_VMD:
                    strSection = "VM DECODER";
                    break;
                case MODEL_TYPE.RECORDING_SERVER: 
                    strSection = "Network";
                    break;
                case MODEL_TYPE.SYSTEM_MANAGER:
                    strSection = "SYSTEMMANAGER";
                    break;
                case MODEL_TYPE.CLIENT_SDK:
                    strSection = "CLIENT_SDK";
                    break;
                case MODEL_TYPE.SUNAPI_SERVER:
                    strSection = "SUNAPI_SERVER";
                    break;
                default:
                    // Any module type not listed gets an empty section name.
                    strSection = "";
                    break;
            }

            return strSection;
        }

        #endregion private static string GetModelSection() : 모듈 타입에 따른 Section 문자열 리턴

        #region public static long SetIniValue(string strKey, string value) : Key, Value 값 설정 

        /// <summary>
        /// Writes strKey into the current module's section. The recording server writes to its own
        /// config path; every other module writes to config.ini under the registered install path.
        /// </summary>
        public static long SetIniValue(string strKey, string value)
        {
            String path = "";
            if (CommUtil.GetModelType() == MODEL_TYPE.RECORDING_SERVER)
            {
                path = CommUtil.GetRSConfigPath();
            }
            else
            {
				path = Path.Combine(CommUtil.GetInstPathRegValue(), "config.ini");
            }
			return WritePrivateProfileString(GetModelSection(), strKey, value, path);
        }
        
        /// <summary>
        /// Same target as SetIniValue, but the path, key and value go to the daily service log
        /// before the write.
        /// </summary>
        public static long SetIniValue2(string strKey, string value)
        {
            String path = "";
            if (CommUtil.GetModelType() == MODEL_TYPE.RECORDING_SERVER)
            {
                path = CommUtil.GetRSConfigPath();
            }
            else
            {
				path = Path.Combine(CommUtil.GetInstPathRegValue(), "config.ini");
            }

            LogUtil.WriteLog(String.Format("SetIniValue Path({0}) Key({1}) Value({2})", path, strKey, value));
            return WritePrivateProfileString(GetModelSection(), strKey, value, path);
        }

        #endregion public static long SetIniValue(string strKey, string value) : Key, Value 값 설정 

        #region public static string GetIniValue(string strKey) : 모듈 타입에 따른 strKey의 Value 값 리턴

        /// <summary>
        /// Reads strKey from the current module's section. Returns the trimmed value, or "" for a
        /// missing key or any exception, and never null.
        /// </summary>
        public static string GetIniValue(string strKey)
        {
            try
            {
                String path = "";
                if (CommUtil.GetModelType() == MODEL_TYPE.RECORDING_SERVER)
                {
                    path = CommUtil.GetRSConfigPath();
                }
                else if (CommUtil.GetModelType() == MODEL_TYPE.SYSTEM_MANAGER)
                {
                    // Uses HOME on Unix and macOS, otherwise HOMEDRIVE plus HOMEPATH. The
                    // file path below is joined on in either case.
                    path = (System.Environment.OSVersion.Platform == PlatformID.Unix || System.Environment.OSVersion.Platform == PlatformID.MacOSX) ? System.Environment.GetEnvironmentVariable("HOME") : System.Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%");
                    // The system manager reads a per-user properties file here instead of
                    // config.ini, but SetIniValue still writes to config.ini.
                    path = Path.Combine(path, ".systemanager", "sm.properties");
                }
                else
                {
                    path = Path.Combine(CommUtil.GetInstPathRegValue(), "config.ini");
                }

                // The API truncates values longer than 1999 characters to fit this buffer.
                StringBuilder sbValue = new StringBuilder(2000);

                try
                {
                    // The return count is ignored. A missing key leaves the buffer holding the ""
                    // default.
                    GetPrivateProfileString(GetModelSection(), strKey, "", sbValue, sbValue.Capacity, path);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue : " + ex.Message);
                    return "";
                }

                // Trimming lets "Y " or " 12" match and parse.
                return sbValue.ToString().Trim();
            } catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue(2) : " + ex.Message);
                return "";
            }
        }

        #endregion 모듈 타입에 따른 strKey의 Value 값 리턴

        #region private static string GetInitValue(string strSection, string strKey) : 파일중 Section에 해당하는 strKey의 Value 값 리턴

        /// <summary>
        /// Lookup with an explicit section, used by ReadIniConfig. Unlike GetIniValue, the system
        /// manager reads config.ini here. Errors and missing keys both give "".
        /// </summary>
        private static string GetInitValue(string strSection, string strKey)
        {
            try
            {
                String path = "";
                if (CommUtil.GetModelType() == MODEL_TYPE.RECORDING_SERVER)
                {
                    path = CommUtil.GetRSConfigPath();
                }
                else
                {
                    path = Path.Combine(CommUtil.GetInstPathRegValue(), "config.ini");
                }

                StringBuilder sbValue = new StringBuilder(2000);

                try
                {
                    GetPrivateProfileString(strSection, strKey, "", sbValue, sbValue.Capacity, path);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue : " + ex.Message);
                    return "";
                }

                return sbValue.ToString().Trim();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue(2) : " + ex.Message);
                return "";
            }
        }

        #endregion 

        /// <summary>
        /// Reads a given section and key from any file path. A missing key or any exception yields
        /// "".
        /// </summary>
        public static string GetInitValue(string section, string strKey, string value, string iniPath)
        {
            try
            {
                StringBuilder sbValue = new StringBuilder(2000);

                try
                {
                    GetPrivateProfileString(section, strKey, "", sbValue, sbValue.Capacity, iniPath);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue : " + ex.Message);
                    return "";
                }

                return sbValue.ToString().Trim();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue(2) : " + ex.Message);
                return "";
            }
        }
        #region code value
        // 로그인 후, RECOVER_SESSION_TIME 시간 동안 로그인 정보를 보관하고 있음
        public static int RECOVER_SESSION_TIME = 0;

        // Console에서 MG 장비를 무제한으로 관리할 수 있도록
        public static bool CONFIG_REGISTER_MORE_MG = false;

        // NIW를 50개 이상 관리할 수 있도록 
        public static bool CONFIG_REGISTER_MORE_FREE_NIW = false;

		// OSD에 카메라 위치 보여줄 수 있도록, 현재는 MultiCam AI에서만 활성화 중
        public static bool CONFIG_CAMERA_POSITION_ID = false;

		// POI중 절대위치로 입력받을 수 있도록
        public static bool CONFIG_USE_ABS_POSITION = false;

        // runonce.exe 파일로 실행될 경우 Niv LoadDB를 할지 말지 구분. 고정([0]:load,[1]:unload)
        public static int CONFIG_CAN_LOAD_NIV_SMV_DB = 0;

        // 인스턴트 뷰어의 Layout을 바꿀 때 Split 개수를, Fix 시키기 위함.
        public static int CONFIG_INSTANTVIEWER_SPLIT = 1;

        // Log 3년 보관
        public static bool CONFIG_LOGSAVEDAY_3YEAR = false;

        // NetApp 대응
        public static bool CONFIG_DISK_NAS = false;

        // 인스턴트 뷰어 수직 타일 OSD 폰트 크기, Size 12이면 12 Bytes
        public static int TILE_OSD_FONT_SIZE = 9;
        /// <summary>
        /// Set only when TILE_OSD_FONT_SIZE comes from the config file.
        /// </summary>
        public static bool TILE_OSD_FONT_SIZE_USE_CONFIG = false;

        // Console에서 Map 뷰에서 타일 크기를 APS에서 Override 했을 때, 원상복귀를 할 때 사용할 수 있는 기본 값
        public static int TILE_DEFAULT_SIZE_ON_MAP = 2;

        // 녹화, 재생 타일에 마이크로폰, 오디오 아이콘 표시하도록. OSD 작업은 NiV 에서 처리함. 
        public static bool CHECK_MEDIA_STATUS = false;

        // Extraction에서 Schedule에 Report 추가 했을 때에만 값을 반환함
        public static bool SCHEDULE_REPORT = false;

        // 카메라 한대의 PTZ 제어권은 한명의 사용자만 가지고 있도록 
        public static bool PTZ_AUTHOLIZE = false;

        // PTZ 해제 시간
        public static int PTZ_AUTO_RELEASE_TIME = 0;

        // 관제 메시지 뷰어, Instant Viewer에 Description 출력하지 않기
        public static bool INSTANTVIEWER_DESCRIPTION = false;

        // 전국 최초로 Console에서 최대 연속 화면 재생 갯수 선택하여 사용할 수 있도록
        public static int MAX_SEQUENCE_SPLIT = 64;

        // SVC 자체 StreamVU viewer 지원하지 않기 
        public static bool CONSOLE_USEGOPGUI = false;

        // 전국 최초로 FLIC2 Monitoring 을 이용하여 모니터링하기 위하여
        public static bool USE_CUSTOM_KEYWORD_LIST = false;

        // VMD Instant Viewer 사용 여부
        public static bool USE_VMD_INSTANTVIEWER = false;
        /// <summary>
        /// Compared as text: "0", "1" or "2".
        /// </summary>
        public static string VMD_INSTANTVIEWER_LOCATION = "1";           // 0:Top, 1:Middle, 2:Bottom

        // Console Map Viewer의 카메라 정보 Display 여부, Y/N
        public static bool DISPLAY_MAP_INFO = false;

        // INI_VALUE 버퍼링 관련 클래스
        public static int MAX_BUFFERING_COUNT = 60;
        public static bool SETUP_BUFFERING_TIME = false;

        // 인스턴트 뷰어 타일링 사이즈 변경. Thumbnail를 이용하여 Session 획득
        public static bool SETUP_INSTANTVIEWER_SIZE = false;
        public static bool SETUP_INSTANTVIEWER_ARRANGE = false;
        public static bool SETUP_FPS_FRAMERATE = false;
        public static int SETUP_INSTANTVIEWER_NUM = 3;
        public static string THUMBNAIL_ACTION ="";

        // 2012-07-31 : Marvell Plugin StreamVU 뷰어 호출
        public static bool USE_PLUGIN_VIEWER = false;

        // 2012-08-13 : Google Map 호출
        public static bool USE_GOOGLEMAP_VIEWER = false;

        // 2012-08-14 : 히트맵/비디오서머리 뷰어 구현
        public static bool USE_HEATMAP = false;
        public static bool USE_VIDEOSUMMARY = false;

        // 2012-01-10 : Microsoft 공개용 형상관리시 디코딩 최적화 사용할 경우
        public static bool INTEL_QUICK_SYNC_DECODER = false;


        // 렌더링 퍼포먼스
        public static int MAX_RENDER_FPS = 60;
        public static int MIN_RENDER_FPS = 30;
        public static int QMIN_RENDER_FPS = 24;

        // HW템플릿 기본 텍스쳐를 NV12 로 할지 안할지 구별
        public static bool SUPPORT_NV12_TEXTURE = true;

        // XSCREEN Debugging
        public static bool XSCREEN_DEBUG = false;

        // XSCREEN 디버깅 모자이크 담는 폴더
        public static bool XSCREEN_MOSIC_DEBUG = false;

        // XSCREEN AI 이름 표시 여부
        public static bool XSCREEN_RENDER_AI_NAME = false;

        // 로고 출력 안함
        public static bool NOLOGO = false;

        // 2010-05-18 : 음성감시 연속 Monitoring 
        public static bool CONTINOUS_LISTEN = false;

        // esper12-1 : multicam AI Search 결과 엑셀로 저장 할 수 있도록 처리 수행함.
        public static bool AI_SEARCH_EXPORT_EXCEL = false;

        // multicam AI Search 이미지 저장하는지 안하는지
        public static bool AI_SEARCH_SAVE_TILE_IMAGES = true;

        // multicam AI Search 생물 표시. 자동차 체크 비행기 체크
        public static bool AI_SEARCH_FILTER = false;

        // esper12-2 : multicam AI Search 검색 조건 MAX ( 여러 카메라 검색 )
        public static int AI_SEARCH_MAX_CHANNEL = 1;
		
        // AI Search 하루 조회 기준 한번에 얼마나 조회할 것인가 (1채널만 검색시)
        public static int AI_SEARCH_DAY_LIMIT_ONE_CHANNEL = 1;

        // esper12-2 : multicam AI Search 검색 조건 MAX ( 검색 기간 )
		// AI Search 하루 조회 기준 한번에 얼마나 조회할 것인가 (2~12채널 검색시, 13채널 이상은 무조건 30일로만)
        public static int AI_SEARCH_DAY_LIMIT = 1;

        // esper12-4 : 활성화되면 {limit, packets} 2가지가 JSON 리턴되고, 같은 총합을 알수 있는 total 항목은 사라짐.
        public static bool AI_SEARCH_BESTSHOT_COUNT = false;

        // LEGACY_LIVE_EVENT 출력 건수 옵션. PACHINKO, HTME 출력할 서버에 옵션이 추가되어야 로그를 확인할 수 있음.
        public static bool PRINT_LIVE_EVENT_COUNT = false;
        public static int MAX_LIVE_EVENT_COUNT = 3000;
        public static int MAX_BESTSHOT_COUNT = 1000;

        // Layout Sequence play 전에 Pre Loading 수행 여부
        public static bool LAYOUT_SEQUENCE_PRELOADING = true;

        // FAILOVER_TIMEOUT_IGNORE_COUNT
        public static int TIMEOUT_IGNORE_COUNT = 2;

        // 2014-01-13 : PACHINKO 프로젝트는 터널공사 문제로 STRING 포맷으로 전송함
        public static bool PACHINKO = false;

        // HTME 프로젝트는 ANPR 이벤트 수신시 바로 팝업할 때 Console Fail 증상 방지를 위해 FLIC 정보로 대체함
        public static bool HTME = false;

        // 2014-03-01 TTA 플랫폼에서 FAILOVER_TIMEOUT_IGNORE_COUNT 적용해야 할지 구별
        // Default인 2로 적용했다가 WAN 구간 테스트에서 문제 발견 되었음.
        public static bool TTA = false;

        // WAN IP 우선순위 적용 유무
        public static bool USE_WAN_FIRST = true;

        // 클라이언트 SDK의 서비스매니저로의 login/lout() API timeout 시간 설정 (기본 timeout 10초가 넘는 경우에 Config에 설정된 값으로 timeout 시간 조정한다.
        public static int LOG_IN_OUT_WAIT_TIMEOUT = 5;
        #endregion code value

        #region 시스템 매니저 얼라이브 사용 여부 UI 변경
        public static bool SHOW_MULTICAST_INSERT_CONTROL = false;
        #endregion 시스템 매니저 얼라이브 사용 여부 UI 변경

        #region AUX
        public static string DAY_NIGHT_ALL_CTRL_NAME = "Day & Night Mode All";
        public static string DAY_NIGHT_CTRL_NAME = "Day & Night Mode";
        public static string COLOR_MODE_NAME = "Color Mode";
        public static string BW_MODE_NAME = "Black & White Mode";
        public static string AUTO_MODE_NAME = "Auto Mode";
        public static string AUX_ALL_ON_NAME = "AUX All On";
        public static string AUX_ALL_OFF_NAME = "AUX All Off";
        /// <summary>
        /// Filled from AUX_NAME_0 up to AUX_NAME_{nAUXCount-1}, skipping empty values.
        /// </summary>
        public static List<string> LIST_AUX_NAME = new List<string>();
        public static List<Int32> LIST_AUX_ID = new List<Int32>();

        // Console AUX Panel, Day&Night Panel Enable/Disable
        public static bool bAUXTreeEnable = false;
        public static bool bDayNightEnable = false;
        public static bool bLaserBtnEnable = false;
        /// <summary>
        /// Upper bound for the AUX_NAME_/AUX_ID_ key loops.
        /// </summary>
        public static int nAUXCount = 6;
        public static int nLaserAUXID = 0;
        #endregion AUX

        #region RenderPerf
        public static bool bRenderPerfMode = false;
        #endregion RenderPerf

        #region Mem Threshold
        public static int nMinAvailableMem = 300;
        public static int nMinAvailableMemForMedia = 300;
        /// <summary>
        /// These three maximums are raised to 2400 on 64-bit platforms before the config file can
        /// override them.
        /// </summary>
        public static int nMaxWorkingSetMemForWin = 800;
        public static int nMaxWorkingSetMemForMedia = 800;
        public static int nMaxVirtualMem = 1331;
        #endregion Mem Threshold

        #region SkipDecodingRendering
        public static bool SkipDecodingRendering = false;
        #endregion SkipDecodingRendering

        #region 버퍼링시간
        public static int BufferingSecond = 100;
        #endregion

        #region CustomRegion
        public static int nCustomRegion = 0;
        #endregion CustomRegion
    }
    #endregion INI_VALUE
}
