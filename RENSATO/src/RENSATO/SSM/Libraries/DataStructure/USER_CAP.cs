/*
 * User capability bits in a uint. Each capability is one bit from bit 1 to bit 27, with
 * ADMIN_GROUP at bit 31, so a user's rights are tested by masking.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum USER_CAP : uint
    {
        NONE = 0x00,
        /// <summary>
        /// ADMIN sets bits 0 to 30, so it contains every capability bit below except ADMIN_GROUP.
        /// </summary>
        ADMIN = 2147483647,                   // 0x7FFFFFFF,
        PTZ = 0x01 << 1,
        EVENT_CONFIRM = 0x01 << 2,
        PRINT = 0x01 << 3,
        LOCAL_REC = 0x01 << 4,
        DEVICE_REC = 0x01 << 5,
        ALARM_OUT_CONTROL = 0x01 << 6,
        COVERT_MONITORING = 0x01 << 7,
        MASK = 0x01 << 8,                           // 마스킹, 2013.08.01
        DEVICE_CONTROL = 0x01 << 9,
        LIVE = 0x01 << 10,
        PLAYBACK = 0x01 << 11,
        BACKUP = 0x01 << 12,
        GOOGLE_MAP = 0x01 << 13,
        AUDIO_LISTEN = 0x01 << 14,
        AUDIO_TALK = 0x01 << 15,
        MONITORING_VIEWER = 0x01 << 16,
        SEARCH_VIEWER = 0x01 << 17,
        EVENT_VIEWER = 0x01 << 18,
        GOOGLE_MAP_VIEWER = 0x01 << 19,
        PLUGIN_VIEWER = 0x01 << 20,
        CONFIGURATION = 0x01 << 21,
        RETAIL_VIEWER = 0x01 << 22,
        DASH_BOARD = 0x01 << 23,
        SCHEDULE_BACKUP = 0x01 << 24,   //2014-09-26-ADD
        WEB = 0x01 << 25,   //2015-05-22-ADD
        MOBILE = 0x01 << 26,   //2015-05-22-ADD
        VIDEO_WALL = 0x01 << 27,
        /// <summary>
        /// The u suffix keeps the shift in uint; as an int, 1 &lt;&lt; 31 would be negative and
        /// could not be a uint constant.
        /// </summary>
        ADMIN_GROUP = 0x01u << 31
    }
}
