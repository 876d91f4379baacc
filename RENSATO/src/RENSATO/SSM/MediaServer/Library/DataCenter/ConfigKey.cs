/*
 * Names the configuration keys and their default values for the media server. CONFIG_KEY holds the
 * key strings and CONFIG_DEFAULT_VALUE the defaults, paired by identical member names.
 */
namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    /// <summary>
    /// Some key strings differ from their member names (MG_CTRL_PORT is "MGPort", MG_CTRL_SSL_PORT
    /// is "SSLPort", MG_CGI_PORT is "HttpPort"), so refer to keys through the member rather than by
    /// retyping the name.
    /// </summary>
    public static class CONFIG_KEY
    {
        public static readonly string MG_CTRL_PORT = "MGPort";
        public static readonly string MG_CTRL_SSL_PORT = "SSLPort";
        public static readonly string MG_CGI_PORT = "HttpPort";
        public static readonly string MG_RTSP_PORT = "RtspPort";
        public static readonly string MG_RTSP_OVER_HTTP_PORT = "RtspOverHttpPort";
        public static readonly string MG_RTSP_OVER_HTTPS_PORT = "RtspOverHttpsPort";
        public static readonly string MG_RTP_UDP_PORT = "RtpUdpPort";
        public static readonly string WARN_SEND_MBPS = "WARN_SEND_MBPS";
        public static readonly string WARN_RECV_MBPS = "WARN_RECV_MBPS";
        public static readonly string PTZ_AUTH_TIMEOUT = "PTZ_AUTH_TIMEOUT";
        public static readonly string PTZ_AUTH_CHECK = "PTZ_AUTH_CHECK";
        public static readonly string PTZ_HIGH_PRIORITY_CLIENT = "PTZ_HIGH_PRIORITY_CLIENT";
        public static readonly string PTZ_AUTH_ENABLE = "PTZ_AUTH_ENABLE";
        public static readonly string MIN_REOPEN = "MIN_REOPEN";
        public static readonly string DASHBOARD_PERIOD = "DASHBOARD_PERIOD";
        public static readonly string MOBILE_DEVICE_INFO_PERIOD = "MOBILE_DEVICE_INFO_PERIOD";
        public static readonly string MOBILE_DEVICE_INFO_ENABLE = "MOBILE_DEVICE_INFO_ENABLE";
        public static readonly string INTERNET_CONNECTION_CHECK_PERIOD = "INTERNET_CONNECTION_CHECK_PERIOD";
        public static readonly string CLOUD_CONFIG_URL = "CLOUD_CONFIG_URL";
        public static readonly string CLOUD_GET_KEY_URL = "CLOUD_GET_KEY_URL";
        public static readonly string CLOUD_TURN_URL = "CLOUD_TURN_URL";
        public static readonly string CLOUD_UPLOAD_URL = "CLOUD_UPLOAD_URL";
        public static readonly string CLOUD_MAX_CLIENT = "CLOUD_MAX_CLIENT";
        public static readonly string CLOUD_MAX_CHANNEL = "CLOUD_MAX_CHANNEL";
    }

    /// <summary>
    /// The defaults are static readonly rather than const, so code in other assemblies reads them
    /// at run time instead of having them inlined at its own compile time.
    /// </summary>
    public static class CONFIG_DEFAULT_VALUE
    {
        /// <summary>
        /// Each ushort default must be a constant from 0 to 65535; an integer literal outside that
        /// range here would not compile.
        /// </summary>
        public static readonly ushort MG_CTRL_PORT = 4510;
        public static readonly ushort MG_CTRL_SSL_PORT = 4512;
        public static readonly ushort MG_CGI_PORT = 4514;
        public static readonly ushort MG_RTSP_PORT = 4515;
        public static readonly ushort MG_RTSP_OVER_HTTP_PORT = 4516;
        public static readonly ushort MG_RTSP_OVER_HTTPS_PORT = 4517;
        public static readonly ushort MG_RTP_UDP_PORT = 5515;
        public static readonly ushort WARN_SEND_MBPS = 600;
        public static readonly ushort WARN_RECV_MBPS = 400;
        /// <summary>
        /// No CONFIG_KEY member has this name, so this default is not paired with a key the way the
        /// others are.
        /// </summary>
        public static readonly ushort WARN_RECV_MBPS_OVER_128CH = 490;
        public static readonly ushort PTZ_AUTH_TIMEOUT = 10000;
        public static readonly ushort PTZ_AUTH_CHECK = 3000;
        public static readonly ushort PTZ_HIGH_PRIORITY_CLIENT = 1;
        public static readonly ushort PTZ_AUTH_ENABLE = 0;
        public static readonly ushort MIN_REOPEN = 5;
        /// <summary>
        /// 1000 * 60 is the int constant 60000, which still fits a ushort (max 65535). A factor of
        /// 66 would give 66000 and fail to compile, which limits how far this period can grow while
        /// it stays a ushort.
        /// </summary>
        public static readonly ushort DASHBOARD_PERIOD = 1000 * 60;
        public static readonly ushort MOBILE_DEVICE_INFO_PERIOD = 1000 * 60;
        public static readonly ushort MOBILE_DEVICE_INFO_ENABLE = 0;
        /// <summary>
        /// 1000 * 30 gives 30000, well within the ushort range.
        /// </summary>
        public static readonly ushort INTERNET_CONNECTION_CHECK_PERIOD = 1000 * 30;
        public static readonly string CLOUD_CONFIG_URL = "https://config.cloud.example/v1.0/device/config";
        public static readonly string CLOUD_GET_KEY_URL = "https://auth.cloud.example/v1.0/device/key/type/cert";
        public static readonly string CLOUD_TURN_URL = "https://turn.cloud.example/v1.0/device/turn/token";
        public static readonly string CLOUD_UPLOAD_URL = "https://config.cloud.example/v1.0/device/firmware-version";
        /// <summary>
        /// These two cloud limits are stored as strings, unlike the numeric defaults above, so they
        /// must be parsed before any numeric use.
        /// </summary>
        public static readonly string CLOUD_MAX_CLIENT = "3";
        public static readonly string CLOUD_MAX_CHANNEL = "16";
    }
}
