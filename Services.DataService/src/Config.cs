using RENSATO.SSM.Libraries.DataStructure;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace Services.DataService
{
    /// <summary>
    /// Values of this SunapiServer component shared by the data service, the media service and the web server.
    /// </summary>
    public static class Config
    {
        /// <summary>The component's secret (oid) that the System Manager hands out at login (DataService.LoginRequest).</summary>
        public static string SunapiServerPassword = string.Empty;

        /// <summary>MAC address of this machine's first working network interface (no separators), "" if none.</summary>
        public static string MacAddress
        {
            get
            {
                NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                    n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return nic != null ? nic.GetPhysicalAddress().ToString() : string.Empty;
            }
        }
    
        // ---- SunapiServerWeb (025) settings: config.ini of the SunapiServer install path, section
        // SUNAPI_SERVER, the keys and defaults 020 SunapiServerSetupView reads and writes. ----

        private static string IniValue(string key, string def)
        {
            string file = Path.Combine(CommUtil.GetInstPathRegValue(MODEL_TYPE.SUNAPI_SERVER), "config.ini");
            string value = INI_VALUE.GetInitValue(INI_VALUE.GetModelSection(MODEL_TYPE.SUNAPI_SERVER), key, def, file);
            return string.IsNullOrEmpty(value) ? def : value;
        }

        private static int IniValue(string key, int def)
        {
            int value;
            return int.TryParse(IniValue(key, def.ToString()), out value) ? value : def;
        }

        public static int HttpPort { get { return IniValue("HTTP_PORT", 8888); } }
        public static int HttpsPort { get { return IniValue("HTTPS_PORT", 8889); } }
        public static HTTPS_MODE HttpsMode { get { return (HTTPS_MODE)IniValue("HTTPS_MODE", (int)HTTPS_MODE.OFF); } }

        /// <summary>Model name; also the Digest realm of every web request.</summary>
        public static string ModelName { get { return IniValue("MODEL_NAME", "SunapiServer"); } }
        /// <summary>Address the web server reports its interface by ("" = any).</summary>
        public static string Address { get { return IniValue("IP_ADDRESS", ""); } }
        public static string AppVersion { get { return CommUtil.GetVersion(); } }
        public static string SunapiVersion = "2.5.4";
        public static string DeviceType = "NVR";
        public static DIGEST_ALGORITHM DefaultDigestAlgorithmType
        {
            get { return IniValue("DIGEST_ALGORITHM", "MD5").ToUpperInvariant().Replace("-", "") == "SHA256" ? DIGEST_ALGORITHM.SHA256 : DIGEST_ALGORITHM.MD5; }
        }
        /// <summary>Algorithm name as HTTP Digest writes it: "MD5" or "SHA-256".</summary>
        public static string DefaultDigestAlgorithm
        {
            get { return DefaultDigestAlgorithmType == DIGEST_ALGORITHM.SHA256 ? "SHA-256" : "MD5"; }
        }

        public static int MaxChannel = 128;
        public static int MaxAlarmIn = 16;
        public static int MaxAlarmOut = 16;
        public static int MaxAux = 8;
        public static int MaxPos = 16;
        public static int MaxPreset = 255;
        public static int MaxNetworkAlarmIn = 16;
        public static int MaxLiveSession = 64;
        public static int MaxSearchSession = 16;
        public static int MaxBackupSession = 4;
        public static int MaxGroupCount = 6;
        public static int MaxGroupCountPerTour = 6;
        public static int MaxTourCount = 1;
        public static int MaxTraceCount = 4;
        public static int MaxPresetCountPerGroup = 128;

        /// <summary>Name of a channel that has none of its own, e.g. "Camera 3".</summary>
        public static string GetDefaultName(CHANNEL_TYPE type, int number)
        {
            string prefix;
            switch (type)
            {
                case CHANNEL_TYPE.CAMERA: // also VIDEO_PROFILE
                    prefix = "Camera";
                    break;
                case CHANNEL_TYPE.ALARMINPUT:
                    prefix = "AlarmInput";
                    break;
                case CHANNEL_TYPE.ALARMOUT:
                    prefix = "AlarmOutput";
                    break;
                default:
                    prefix = type.ToString();
                    break;
            }
            return prefix + " " + number;
        }
    }
}
