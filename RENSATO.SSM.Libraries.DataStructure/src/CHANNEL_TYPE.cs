using System;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Kind of a unit (channel or component) in the unit tree. One bit each: the DataCenter
    /// filters with (type &amp; mask) == type, and ALL (CHANNEL_TYPE_MAX) passes every kind.
    /// Names other parts use for the same kind are set equal to it.
    /// </summary>
    public enum CHANNEL_TYPE
    {
        NONE = 0,
        CAMERA = 1 << 0,
        MEDIA_GATEWAY = 1 << 1,
        RECORDER_SERVER = 1 << 2,
        MANAGEMENT_SERVER = 1 << 3,
        SENSOR = 1 << 4,
        RELAY = 1 << 5,
        POS = 1 << 6,
        TRANSACTION_SERVER = 1 << 7,
        SITE = 1 << 8,
        DECODER_SERVER = 1 << 9,
        DECODER_MONITOR = 1 << 10,
        WALL_MONITOR = 1 << 11,
        VIDEO_WALL = 1 << 12,
        VM_GATEWAY = 1 << 13,
        EXTERNAL_COMPONENT_SERVER = 1 << 14,
        HA_SERVER = 1 << 15,
        MEDIA_DEVICE = 1 << 17,
        CHANNEL_TYPE_PROXY_MEDIA_STREAM_IN = 1 << 18,
        RENSATO_MEDIAPROXY = 1 << 19,
        FAILOVER_RTSP_RECORDER_CHANNEL = 1 << 20,
        CHANNEL_TYPE_AGENT = 1 << 21,
        CHANNEL_TYPE_AUDIO = 1 << 22,
        META_TYPE = 1 << 23,
        BACKUP = 1 << 24,
        CHANNEL_TYPE_TREE = 1 << 25,
        VIDEO_CONTROL = 1 << 26,
        SVC_PI_LOCAL_SIDE = 1 << 28,
        SVC_PI_MGR_CONN = 1 << 29,
        SVC_PI_TELEPHONE = 1 << 30,
        /// <summary>Mask of every kind.</summary>
        ALL = -1,

        // Names other parts use for the kinds above.
        UNKNOWN = NONE,
        UNDEFINED = NONE,
        CHANNEL_TYPE_MAX = ALL,
        CH_CAMERA = CAMERA,
        CHANNEL_TYPE_CAMERA = CAMERA,
        CAMERA_TYPE = CAMERA,
        CH_CAM = CAMERA,
        CAM = CAMERA,
        CAM_TYPE = CAMERA,
        CH_ANALOG_CAM = CAMERA,
        NETWORK_CAMERA_CHANNEL = CAMERA,
        RENSATO_CAMERA = CAMERA,
        ENCODER = CAMERA,
        VIDEO_PROFILE = CAMERA,
        CHANNEL_TYPE_VIDEO = CAMERA,
        CHANNEL_TYPE_CAMERA_VIDEO = CAMERA,
        CH_CAM_PTZ = CAMERA,
        CHANNEL_PTZ = CAMERA,
        VIDEO_PTZ = CAMERA,
        MEDIAGATEWAY = MEDIA_GATEWAY,
        CHTYPE_MEDIA_GATEWAY = MEDIA_GATEWAY,
        CHANNEL_TYPE_MEDIA_SERVER = MEDIA_GATEWAY,
        RECORDER = RECORDER_SERVER,
        RS = RECORDER_SERVER,
        RECORDING_SERVER = RECORDER_SERVER,
        CHANNEL_TYPE_RECORDER = RECORDER_SERVER,
        CHANNEL_TYPE_RECORDER_PHYSICAL_SERVER = RECORDER_SERVER,
        LOCALRECORDER = RECORDER_SERVER,   // 018: the System Manager's recorder of this gateway
        SERVER = MANAGEMENT_SERVER,        // 018: the System Manager's domain (its management server)
        CH_SENSOR = SENSOR,
        CHANNEL_TYPE_SENSOR = SENSOR,
        ALARMINPUT = SENSOR,
        CHANNEL_TYPE_ALARM_IN = SENSOR,
        ALARM = SENSOR,
        CH_RELAY_OUTPUT = RELAY,
        CHANNEL_TYPE_RELAY = RELAY,
        ALARMOUT = RELAY,
        CHANNEL_TYPE_ALARM_OUT = RELAY,
        CHANNEL_TYPE_POS_IN = POS,
        e_CHNL_PTZ = POS,
    }
}
