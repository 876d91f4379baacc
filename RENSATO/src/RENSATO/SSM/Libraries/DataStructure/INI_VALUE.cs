/*
 * Holds process-wide settings as static fields and reads and writes them in INI files through the
 * Win32 profile-string functions. ReadIniConfig fills the fields from named sections of the config
 * file by way of the private GetInitValue, keeping built-in defaults where a numeric key is
 * missing. GetIniValue and SetIniValue instead use the section GetModelSection picks for the
 * running model type. The file also depends on the model type: the recording server's own config
 * path, a properties file under the user's home folder when the system manager reads, or
 * config.ini under the install path otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;


namespace RENSATO.SSM.Libraries.DataStructure
{
    public class INI_VALUE
    {
        /// <summary>
        /// The values below are the defaults in force until ReadIniConfig runs. A field it does not
        /// overwrite keeps its default or the last value it read.
        /// </summary>
        public static int RECOVER_SESSION_TIME=0;
        public static bool CONFIG_REGISTER_MORE_MG=false;
        public static bool CONFIG_REGISTER_MORE_FREE_NIW=false;
        public static bool CONFIG_CAMERA_POSITION_ID=false;
        public static bool CONFIG_USE_ABS_POSITION=false;
        public static int CONFIG_CAN_LOAD_NIV_SMV_DB=0;
        public static int CONFIG_INSTANTVIEWER_SPLIT = 1;
        public static bool CONFIG_LOGSAVEDAY_3YEAR=false;
        public static int TILE_OSD_FONT_SIZE = 9;
        public static int TILE_DEFAULT_SIZE_ON_MAP=2;
        public static bool DISPLAY_IPS=false;
        public static bool CHECK_MEDIA_STATUS=false;
        public static bool SCHEDULE_REPORT=false;
        public static bool PTZ_AUTHOLIZE=false;
        public static int PTZ_AUTO_RELEASE_TIME=0;
        public static bool INSTANTVIEWER_DESCRIPTION=false;
        public static bool CONSOLE_USEGOPGUI=false;
        public static bool USE_CUSTOM_KEYWORD_LIST = false;
        public static int MAX_SEQUENCE_SPLIT=16;
        public static bool USE_VMD_INSTANTVIEWER = false;
        public static string VMD_INSTANTVIEWER_LOCATION = "1";
        public static bool DISPLAY_MAP_INFO = false;
        public static int MAX_BUFFERING_COUNT=60;
        public static bool SETUP_BUFFERING_TIME=false;
        public static bool SETUP_FPS_FRAMERATE=false;
        public static bool SIMPLE_IPS_DISPLAY = false;
        public static bool SETUP_INSTANTVIEWER_SIZE=false;
        public static bool SETUP_INSTANTVIEWER_ARRANGE = false;
        public static int SETUP_INSTANTVIEWER_NUM = 3;
        public static string THUMBNAIL_ACTION = "";
        public static bool USE_PLUGIN_VIEWER = false;
        public static bool USE_GOOGLEMAP_VIEWER = false;
        public static bool USE_HEATMAP = false;
        public static bool USE_VIDEOSUMMARY = false;
        public static bool INTEL_QUICK_SYNC_DECODER = false;
        public static int MAX_RENDER_FPS = 16;
        public static int MIN_RENDER_FPS = 33;
        public static int QMIN_RENDER_FPS = 41;
        public static int MIN_RENDER_CHANNEL = 4;
        public static bool SUPPORT_NV12_TEXTURE = true;
        public static bool SHOW_MULTICAST_INSERT_CONTROL = false;
        public static string DAY_NIGHT_ALL_CTRL_NAME = "Day & Night Mode All";
        public static string DAY_NIGHT_CTRL_NAME = "Day & Night Mode";
        public static string COLOR_MODE_NAME = "Color Mode";
        public static string BW_MODE_NAME = "Black & White Mode";
        public static string AUTO_MODE_NAME = "Auto Mode";
        public static string AUX_ALL_ON_NAME = "AUX All On";
        public static string AUX_ALL_OFF_NAME = "AUX All Off";
        /// <summary>
        /// Filled by ReadIniConfig from the AUX_NAME_n and AUX_ID_n keys. Entries are appended
        /// without clearing the list, so each further call adds them again.
        /// </summary>
        public static List<string> LIST_AUX_NAME = new List<string>();
        public static List<int> LIST_AUX_ID = new List<int>();

        public static bool bAUXTreeEnable = false;
        public static bool bDayNightEnable = false;
        public static bool bLaserBtnEnable = false;
        public static int nAUXCount = 6;
        public static int nLaserAUXID = 0;

        public static bool bRenderPerfMode = false;
        public static int nMinAvailableMem = 100;
        /// <summary>
        /// ReadIniConfig raises these memory limits to 2400 on 64-bit platforms before the config
        /// keys can override them.
        /// </summary>
        public static int nMaxWorkingSetMemForWin = 800;
        public static int nMaxWorkingSetMemForMedia = 800;
        public static int nMaxVirtualMem = 1331;

        public static bool SkipDecodingRendering = false;

        public static int BufferingSecond = 100;
        public static int nCustomRegion = 1;

        /// <summary>
        /// Win32 call that copies the value of key in section of the INI file at path into retVal,
        /// at most size characters including the terminator. It copies def when the key or the file
        /// is missing.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(String section, string key, string def, System.Text.StringBuilder retVal, int size, string path);

        /// <summary>
        /// Win32 call that writes key=val into section of the INI file at path, creating the
        /// section or the file if needed. It returns nonzero on success.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string path);

        /// <summary>
        /// Reads all settings from the config file in a fixed order. A flag becomes true only for
        /// the exact trimmed value "Y", so "y", "N" or a missing key give false. A number is parsed
        /// only when its key has a value. A value that does not parse throws out of this method and
        /// leaves every later setting unread.
        /// </summary>
        public static void ReadIniConfig()
        {
            string strValue = "";
            strValue = GetInitValue("COMMON", "RECOVER_SESSION_TIME ");
            if (strValue.Length > 0) RECOVER_SESSION_TIME=int.Parse(strValue);
            CONFIG_REGISTER_MORE_MG = (GetInitValue("CONFIGURATION", "CONFIG_REGISTER_MORE_MG") == "Y") ? true : false;
            CONFIG_REGISTER_MORE_FREE_NIW = (GetInitValue("CONFIGURATION", "CONFIG_REGISTER_MORE_FREE_NIW") == "Y") ? true : false;
            CONFIG_USE_ABS_POSITION = (GetInitValue("CONFIGURATION", "CONFIG_USE_ABS_POSITION") == "Y") ? true : false;
            CONFIG_CAMERA_POSITION_ID = (GetInitValue("CONFIGURATION", "CONFIG_CAMERA_POSITION_ID") == "Y") ? true : false;
            CONFIG_LOGSAVEDAY_3YEAR = (GetInitValue("CONFIGURATION", "CONFIG_LOGSAVEDAY_3YEAR") == "Y") ? true : false;

            strValue = GetInitValue("CONFIGURATION", "CONFIG_INSTANTVIEWER_SPLIT");
            // UInt16.Parse rejects negative values and values over 65535, so "4" gives 4 but "-1"
            // throws.
            if (strValue.Length > 0) CONFIG_INSTANTVIEWER_SPLIT = UInt16.Parse(strValue);
            strValue = GetInitValue("CONFIGURATION", "CONFIG_CAN_LOAD_NIV_SMV_DB");
            if (strValue.Length > 0) CONFIG_CAN_LOAD_NIV_SMV_DB = UInt16.Parse(strValue);

            strValue = GetInitValue("CONSOLE", "TILE_OSD_FONT_SIZE ");
            if (strValue.Length > 0) TILE_OSD_FONT_SIZE=int.Parse(strValue);
            strValue = GetInitValue("CONSOLE", "TILE_DEFAULT_SIZE_ON_MAP ");
            if (strValue.Length > 0)
                TILE_DEFAULT_SIZE_ON_MAP = int.Parse(strValue);

            DISPLAY_IPS = (GetInitValue("CONSOLE", "DISPLAY_IPS")=="Y") ? true : false;
            CHECK_MEDIA_STATUS = (GetInitValue("CONSOLE", "CHECK_MEDIA_STATUS") == "Y") ? true : false;
            SCHEDULE_REPORT = (GetInitValue("CONSOLE", "SCHEDULE_REPORT") == "Y") ? true : false;
            PTZ_AUTHOLIZE = (GetInitValue("CONSOLE", "PTZ_AUTHOLIZE") == "Y") ? true : false;
            strValue = GetInitValue("CONSOLE", "MAX_SEQUENCE_SPLIT");
            if (strValue.Length > 0)
                MAX_SEQUENCE_SPLIT = UInt16.Parse(strValue);
            INSTANTVIEWER_DESCRIPTION = (GetInitValue("CONSOLE", "INSTANTVIEWER_DESCRIPTION") == "Y") ? true : false;
            USE_CUSTOM_KEYWORD_LIST = (GetInitValue("CONSOLE", "USE_CUSTOM_KEYWORD_LIST") == "Y") ? true : false;
            CONSOLE_USEGOPGUI = (GetInitValue("CONSOLE", "CONSOLE_USEGOPGUI") == "Y") ? true : false;
            strValue = GetInitValue("CONSOLE", "PTZ_AUTO_RELEASE_TIME");
            if (strValue.Length > 0)
                PTZ_AUTO_RELEASE_TIME = int.Parse(strValue);

            DISPLAY_MAP_INFO = (GetInitValue("CONSOLE", "DISPLAY_MAP_INFO") == "Y") ? true : false;

            SHOW_MULTICAST_INSERT_CONTROL = (GetInitValue("SERVICE_MANAGER", "SHOW_MULTICAST_INSERT_CONTROL") == "Y") ? true : false;

            bAUXTreeEnable = (GetInitValue("CONSOLE", "AUX_ENABLE") == "Y") ? true : false;
            bDayNightEnable = (GetInitValue("CONSOLE", "DAY_NIGHT_ENABLE") == "Y") ? true : false;
            bLaserBtnEnable = (GetInitValue("CONSOLE", "LASER_BTN_ENABLE ") == "Y") ? true : false;

            // Read here so that the AUX_NAME_n and AUX_ID_n loops below know how many keys to try.
            // If the key is missing, they try the default of 6.
            strValue = GetInitValue("CONSOLE", "AUX_COUNT");
            if (strValue.Length > 0)
                nAUXCount = int.Parse(strValue);

            strValue = GetInitValue("CONSOLE", "LASER_AUX_ID ");
            if (strValue.Length > 0)
                nLaserAUXID = int.Parse(strValue);

            // These names are assigned even when the key is missing, so an absent key replaces the
            // built-in name with an empty string.
            DAY_NIGHT_ALL_CTRL_NAME = GetInitValue("CONSOLE", "DAY_NIGHT_ALL_CTRL_NAME");
            DAY_NIGHT_CTRL_NAME = GetInitValue("CONSOLE", "DAY_NIGHT_CTRL_NAME");
            COLOR_MODE_NAME = GetInitValue("CONSOLE", "COLOR_MODE_NAME");
            BW_MODE_NAME = GetInitValue("CONSOLE", "BW_MODE_NAME");
            AUTO_MODE_NAME = GetInitValue("CONSOLE", "AUTO_MODE_NAME");
            AUX_ALL_ON_NAME = GetInitValue("CONSOLE", "AUX_ALL_ON_NAME ");
            AUX_ALL_OFF_NAME = GetInitValue("CONSOLE", "AUX_ALL_OFF_NAME ");

            // Tries AUX_NAME_0 through AUX_NAME_{nAUXCount-1}. Missing keys are skipped rather
            // than stored as gaps, so a position in LIST_AUX_NAME lines up with the same position
            // in LIST_AUX_ID only when every key is present.
            for (int idx = 0; idx < nAUXCount; idx++)
            {
                strValue = GetInitValue("CONSOLE", "AUX_NAME_" + idx.ToString());
                if (strValue.Length > 0)
                    LIST_AUX_NAME.Add(strValue);
            }
            for (int idx = 0; idx < nAUXCount; idx++)
            {
                // Each AUX_ID_n that is present must parse as an int; otherwise the exception ends
                // ReadIniConfig with the later settings unread.
                strValue = GetInitValue("CONSOLE", "AUX_ID_" + idx.ToString());
                if (strValue.Length > 0)
                    LIST_AUX_ID.Add(int.Parse(strValue));
            }

            // Writes into DEF_VALUE rather than this class, so these keys change limits held
            // there.
            strValue = GetInitValue("CONSOLE", "MAX_MEDIA_COUNT");
            if (strValue.Length > 0)
                DEF_VALUE.MAX_MEDIA_COUNT = int.Parse(strValue);

            strValue = GetInitValue("CONSOLE", "MAX_SCREEN_TILE_NUM ");
            if (strValue.Length > 0)
                DEF_VALUE.MAX_SCREEN_TILE_NUM = int.Parse(strValue);

            bRenderPerfMode = (GetInitValue("CONSOLE", "RENDER_PERF_MODE") == "Y") ? true : false;
            USE_VMD_INSTANTVIEWER = (GetInitValue("CONSOLE", "USE_VMD_INSTANTVIEWER") == "Y") ? true : false;


            // Assigned even when empty, so a missing key replaces the default "1" with an empty
            // string.
            strValue = GetInitValue("CONSOLE", "VMD_INSTANTVIEWER_LOCATION");
            VMD_INSTANTVIEWER_LOCATION = strValue;

            // Runs before the memory keys are read, so on IA64 or X64 the limits become 2400
            // unless the file sets them. For example, MAX_MEM_FOR_WIN=1600 gives 1600, and no key
            // gives 2400.
            Win32API.Platform platform = CommUtil.GetPlatform();
            if (platform == Win32API.Platform.IA64 || platform == Win32API.Platform.X64)
            {
                nMaxWorkingSetMemForWin = 2400;
                nMaxWorkingSetMemForMedia = 2400;
                nMaxVirtualMem = 2400;
            }

            strValue = GetInitValue("CONSOLE", "MIN_AVAILABLE_MEM");
            if (strValue.Length > 0)
                nMinAvailableMem = int.Parse(strValue);

            strValue = GetInitValue("CONSOLE", "MAX_MEM_FOR_WIN");
            if (strValue.Length > 0)
                nMaxWorkingSetMemForWin = int.Parse(strValue);

            strValue = GetInitValue("CONSOLE", "MAX_MEM_FOR_MEDIA");
            if (strValue.Length > 0)
                nMaxWorkingSetMemForMedia = int.Parse(strValue);

            strValue = GetInitValue("CONSOLE", "MAX_VIRTUAL_MEM");
            if (strValue.Length > 0)
                nMaxVirtualMem = int.Parse(strValue);

            strValue = GetInitValue("CONSOLE", "MAX_BUFFERING_COUNT");
            if (strValue.Length > 0)
                MAX_BUFFERING_COUNT = int.Parse(strValue);
            SETUP_BUFFERING_TIME = (GetInitValue("CONSOLE", "SETUP_BUFFERING_TIME") == "Y") ? true : false;
            SETUP_FPS_FRAMERATE = (GetInitValue("CONSOLE", "SETUP_FPS_FRAMERATE") == "Y") ? true : false;
            SIMPLE_IPS_DISPLAY = (GetInitValue("CONSOLE", "SIMPLE_IPS_DISPLAY") == "Y") ? true : false;

            SETUP_INSTANTVIEWER_SIZE = (GetInitValue("CONSOLE", "SETUP_INSTANTVIEWER_SIZE") == "Y") ? true : false;
            SETUP_INSTANTVIEWER_ARRANGE = (GetInitValue("CONSOLE", "SETUP_INSTANTVIEWER_ARRANGE") == "Y") ? true : false;
            // strValue keeps the SETUP_INSTANTVIEWER_NUM value through the THUMBNAIL_ACTION read,
            // which goes straight into its own field.
            strValue = GetInitValue("CONSOLE", "SETUP_INSTANTVIEWER_NUM");
            THUMBNAIL_ACTION = GetInitValue("CONSOLE", "THUMBNAIL_ACTION ");
            if (strValue.Length > 0)
                SETUP_INSTANTVIEWER_NUM = UInt16.Parse(strValue);

            SkipDecodingRendering = (GetInitValue("CONSOLE", "SKIP_DECODING_RENDERING") == "Y") ? true : false;

            USE_PLUGIN_VIEWER = (GetInitValue("CONSOLE", "USE_PLUGIN_VIEWER") == "Y") ? true : false;
            USE_GOOGLEMAP_VIEWER = (GetInitValue("CONSOLE", "USE_GOOGLEMAP_VIEWER") == "Y") ? true : false;

            USE_HEATMAP = (GetInitValue("CONSOLE", "USE_HEATMAP") == "Y") ? true : false;
            USE_VIDEOSUMMARY = (GetInitValue("CONSOLE", "USE_VIDEOSUMMARY") == "Y") ? true : false;

            // These two flags default to true. Only the exact value "N" turns them off, and a
            // missing key leaves them on.
            INTEL_QUICK_SYNC_DECODER = (GetInitValue("CONSOLE", "INTEL_QUICK_SYNC_DECODER") == "N") ? false : true;
            SUPPORT_NV12_TEXTURE = (GetInitValue("CONSOLE", "SUPPORT_NV12_TEXTURE") == "N") ? false : true;

            strValue = GetInitValue("CONSOLE", "MAX_RENDER_FPS");
            if (strValue.Length > 0)
                MAX_RENDER_FPS = int.Parse(strValue);

            strValue = GetInitValue("CONSOLE", "MIN_RENDER_FPS");
            if (strValue.Length > 0)
                MIN_RENDER_FPS = int.Parse(strValue);

            strValue = GetInitValue("CONSOLE", "QMIN_RENDER_FPS");
            if (strValue.Length > 0)
                QMIN_RENDER_FPS = int.Parse(strValue);

            strValue = GetInitValue("CONSOLE", "MIN_RENDER_CHANNEL");
            if (strValue.Length > 0) MIN_RENDER_CHANNEL = int.Parse(strValue);
        }

        /// <summary>
        /// Maps the model type to the section used by GetIniValue and SetIniValue. The console and
        /// the health checker share "CONSOLE", and an unlisted model gets an empty section name.
        /// </summary>
        private static string GetModelSection()
        {
            switch (CommUtil.GetModelType())
            {
                case MODEL_TYPE.MEDIA_SERVER:
                    return "MEDIASERVER";
                case MODEL_TYPE.CONSOLE:
                case MODEL_TYPE.HEALTH_CHECKER:
                    return "CONSOLE";
                case MODEL_TYPE.SVM_VMD:
                    return "VM DECODER";
                case MODEL_TYPE.RECORDING_SERVER:
                    return "Network";
                case MODEL_TYPE.SYSTEM_MANAGER:
                    return "SYSTEMMANAGER";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Writes strKey into the model's section of the file. That file is the recording server's
        /// config path, or config.ini under the install path for every other model. Returns the
        /// Win32 result, which is nonzero on success.
        /// </summary>
        public static long SetIniValue(string strKey, string value)
        {
            string fullpath = "";
            if (CommUtil.GetModelType() == MODEL_TYPE.RECORDING_SERVER)
            {
                fullpath = CommUtil.GetRSConfigPath();
            }
            else
            {
                fullpath = CommUtil.GetInstPathRegValue() + "\\config.ini";
            }
            return INI_VALUE.WritePrivateProfileString(GetModelSection(), strKey, value, fullpath);
        }

        /// <summary>
        /// Reads strKey from the model's section. The file is chosen in this order: config.ini in
        /// the path folder when path is given, then the recording server's config path, then
        /// sm.properties in the .systemanager folder under the user's home for the system manager,
        /// otherwise config.ini under the install path.
        /// </summary>
        public static string GetIniValue(string strKey, string path = null)
        {
            try
            {
                string fullpath="";
                if (!string.IsNullOrEmpty (path))
                {
                    fullpath = path + "\\config.ini";
                }
                else if (CommUtil.GetModelType() == MODEL_TYPE.RECORDING_SERVER)
                {
                    fullpath = CommUtil.GetRSConfigPath();
                }
                else if (CommUtil.GetModelType() == MODEL_TYPE.SYSTEM_MANAGER)
                {
                    // On Unix and macOS the home folder comes from HOME; on Windows it comes from
                    // HOMEDRIVE and HOMEPATH joined together.
                    if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
                        fullpath = Environment.GetEnvironmentVariable("HOME");
                    else
                        fullpath = Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%");
                    fullpath = fullpath + "\\.systemanager\\sm.properties";
                }
                else
                {
                    fullpath = CommUtil.GetInstPathRegValue() + "\\config.ini";
                }
                    
                // The buffer holds 2000 characters, so longer values come back truncated. The
                // result is trimmed, and a missing key or any exception gives an empty string.
                System.Text.StringBuilder pwBuffer = new System.Text.StringBuilder(2000);
                try
                {
                    // Unlike ReadIniConfig, the section comes from GetModelSection, so the same
                    // key name is read from a different section for each model type.
                    INI_VALUE.GetPrivateProfileString(GetModelSection(), strKey, "", pwBuffer, pwBuffer.Capacity, fullpath);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue : " + ex.Message);
                    return "";
                }

                return pwBuffer.ToString().Trim();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue(2) : " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Reads a key from an explicit section, which ReadIniConfig needs because its keys sit in
        /// several sections. The file is the recording server's config path, or config.ini under
        /// the install path. Any failure or missing key returns an empty string.
        /// </summary>
        private static string GetInitValue(string strSection, string strKey)
        {
            try
            {
                string fullpath="";

                if (CommUtil.GetModelType() == MODEL_TYPE.RECORDING_SERVER)
                {
                    fullpath = CommUtil.GetRSConfigPath();
                }
                else
                {
                    fullpath = CommUtil.GetInstPathRegValue() + "\\config.ini";
                }

                System.Text.StringBuilder pwBuffer = new System.Text.StringBuilder(2000);
                try
                {
                    INI_VALUE.GetPrivateProfileString(strSection, strKey, "", pwBuffer, pwBuffer.Capacity, fullpath);  //INIFile
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue : " + ex.Message);
                    return "";
                }

                return pwBuffer.ToString().Trim();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue(2) : " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Reads from a section and file path given by the caller instead of ones derived from the
        /// model type. It uses the same 2000-character buffer and trimming, and returns an empty
        /// string on failure or a missing key.
        /// </summary>
        public static string GetInitValue(string section, string strKey, string value, string iniPath)
        {
            try
            {
                System.Text.StringBuilder pwBuffer = new System.Text.StringBuilder(2000);
                try
                {
                    INI_VALUE.GetPrivateProfileString(section, strKey, "", pwBuffer, pwBuffer.Capacity, iniPath);  //INIFile
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue : " + ex.Message);
                    return "";
                }
                return pwBuffer.ToString().Trim();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue(2) : " + ex.Message);
                return "";
            }
        }
    }
}
