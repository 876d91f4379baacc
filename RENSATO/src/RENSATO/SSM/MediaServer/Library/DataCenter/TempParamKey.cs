/*
 * Defines string constants: one display name in NAME_DEFINE, plus parameter key names in
 * TEMP_PARAM_KEY and PARAM_KEY whose values each equal their member names.
 */
namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public class NAME_DEFINE
    {
        /// <summary>
        /// This value is a display label, not a key, and differs from its member name.
        /// </summary>
        public static readonly string MEDIA_GATEWAY = "SSM Server";
    }

    /// <summary>
    /// The values are static readonly rather than const, so they cannot serve as switch case
    /// labels; compare them with == or string.Equals instead.
    /// </summary>
    public class TEMP_PARAM_KEY
    {
        public static readonly string OID = "OID";
        public static readonly string PARENT_OID = "PARENT_OID";
        public static readonly string LICENSE_KEY = "LICENSE_KEY";
        public static readonly string EVENT_REC_ON = "EVENT_REC_ON";
        public static readonly string DELETE_REC_DATA = "DELETE_REC_DATA";
        public static readonly string SKIP_DELETE_REC_DB = "SKIP_DELETE_REC_DB";
        public static readonly string FORCED_CONNECT = "FORCED_CONNECT";
        public static readonly string DEVICE_PLAY_CAP = "DEVICE_PLAY_CAP";
        public static readonly string DEVICE_PLAY_SPEED_CAP = "DEVICE_PLAY_SPEED_CAP";
        public static readonly string DEVICE_PLAY_SLOW_SPEED_CAP = "DEVICE_PLAY_SLOW_SPEED_CAP";
        public static readonly string ID = "ID";
        public static readonly string PW = "PW";
        public static readonly string CNX_ID = "CNX_ID";
        public static readonly string SKIP_SEND_EVENT = "SKIP_SEND_EVENT";
        public static readonly string STREAM_TYPE = "STREAM_TYPE";
        public static readonly string SESSION_ID = "SESSION_ID";
        public static readonly string SESSION_KEY = "SESSION_KEY";
        public static readonly string SKIP_LICENSE_CHECK = "SKIP_LICENSE_CHECK";
    }

    public class PARAM_KEY
    {
        public static readonly string SM_UPDATE_CHECK = "SM_UPDATE_CHECK";
    }
}
