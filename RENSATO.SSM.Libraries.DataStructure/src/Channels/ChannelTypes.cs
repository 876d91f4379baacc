using System;
using RENSATO.SSM.Libraries.DataStructure.Network;
#if NonRealTimeProtocol
using Newtonsoft.Json;
#endif

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public enum CONFIGURATION_TYPE : uint
    {
        NONE                = 0x00000000,
        DUMMY_MGMT          = 0x00000000,
        SYSTEM_INFO         = 0x10000000,
        USER                = 0x10000001,
        USER_GROUP          = 0x10000002,
        CLIENT              = 0x10000003,
        EVENTACTION         = 0x10000004,
        EVENTACTION_TABLE   = 0x10000005,
        LAYOUT              = 0x10000006,
        SCHEDULE_INFO       = 0x10000007,
        FAVORITE            = 0x10000008,
        RECORD_SCHEDULE     = 0x10000009,
        FEDERATION_EVENT    = 0x1000000A,
        FEDERATION_SITE     = 0x1000000B,
        FEDERATION_REQUEST  = 0x1000000C,
        GIS_SERVER          = 0x1000000D,
        LDAP_SERVER         = 0x1000000E,
        EMAIL               = 0x1000000F,
        BACKUP_SCHEDULE     = 0x10000010,
        INTERESTING_EVENT   = 0x10000011,
        EVENT_TABLE         = 0x10000012,
        CAMERA_MASK         = 0x10000013,
        TALKACTION_FILE     = 0x10000014,
        WALL_LAYOUT         = 0x10001000,
        WALL_SEQUENCE       = 0x10001001,
        WALL_SPOT           = 0x10001002,
        MONITOR_SEQUENCE    = 0x10001003,
        MONITOR_SPOT        = 0x10001004,
        TILE_SPOT           = 0x10001005,
        TILE_PATTERN_DATA   = 0x10001006,
        ENTITY_LIVE_VIDEO   = 0x20001000,
        ENTITY_PLAYBACK_VIDEO = 0x20001001,
        ENTITY_AUDIO_TALK   = 0x20001002,
        ENTITY_CONTROL_PTZ  = 0x20001003,
        // Names 007 SystemService uses (appended; set equal to the member they name).
        CONFIG_TYPE_SYSTEM = SYSTEM_INFO,
        CONFIG_TYPE_LAYOUT = LAYOUT,
        CONFIG_TYPE_TILEPATTERN = TILE_PATTERN_DATA,
        CONFIG_TYPE_SCHEDULE = SCHEDULE_INFO,
        CONFIG_TYPE_EVENTACTION = EVENTACTION,
        CONFIG_TYPE_ADMIN = USER,
        // Names 017 XScreen uses (appended).
        CONFIGURATION_TYPE_LAYOUT = LAYOUT,
        CONFIGURATION_SITE_INFORMATION = FEDERATION_SITE,
    }

    public enum RECORDER_TYPE : uint
    {
        NONE                = 0x00,
        DVR                 = 0x01,
        NETWORK_CAMERA      = 0x02,
        NVR                 = 0x03,
        ENCODER             = 0x04,
        RECORDING_SERVER    = 0x05,
        IO_MODULE           = 0x06,
        TS_CONTAINER        = 0x07,
        NET_I_WARE          = 0x08,
        PANORAMA            = 0x09,
        // Recorder kinds 007 SystemService tests (appended).
        NETWORK_VIDEO_RECORDER_CMS = 0x10,
        NX760               = 0x11,
        RTDataCenter        = 0x12,
        Active              = 0x13,
        VIRTUAL_RECORDER    = 0x14,
        M_SERIES            = 0x15,
        // Recorder kinds 014 SystemMan / 018 use (appended).
        BASIC_STANDALONE    = 0x16,
        STANDALONE          = BASIC_STANDALONE,
        RECORDER_FORTHINK   = 0x17,
        TYPE_NETWORK_RECORDER = NVR,
        // Recorder kinds 023 DataService uses (appended).
        VIRTUAL_MULTI_MEDIA = 0x18,
        EXTENSION_UNIT      = 0x19,
        // Name 017 XScreen uses (appended).
        Recorder            = RECORDING_SERVER,
    }

    public enum TRANSACTION_SERVER_TYPE : uint
    {
        NONE                = 0x00000000,
        RETAIL              = 0x00000001,
        WACS                = 0x00000002,
        EVENT_GATEWAY       = 0x00000003,
    }

    public enum CHANNEL_SUB_TYPE : UInt64
    {
        NONE                    = 0x00000000,
        CAMERA_BOX              = 0x00000001,
        CAMERA_DOME             = 0x00000002,
        CAMERA_PTZ              = 0x00000004,
        CAMERA_PT_DRIVER        = 0x00000008,
        CAMERA_FISHEYE          = 0x00000010,
        CAMERA_IMMERVISION      = 0x00000020,
        CAMERA_PANORAMA         = 0x00000040,
        CAMERA_TS_CHANNEL       = 0x00000100,
        CAMERA_FISHEYE_7010     = 0x00000200,
        CAMERA_FISHEYE_8010     = 0x00000400,
        CAMERA_FISHEYE_9010     = 0x00000800,
        CAMERA_ANPR             = 0x00001000,
        SENSOR_IR_DETECT        = 0x00010000,
        SENSOR_INTRUSION_DETECT = 0x00020000,
        SENSOR_DOOR             = 0x00040000,
        SENSOR_INTERCOM         = 0x00080000,
        SENSOR_TABLE            = 0x00100000,
        RELAY_LIGHT             = 0x100000000,
        RELAY_SIREN             = 0x200000000,
        RELAY_DOOR              = 0x400000000,
        RELAY_BEEP              = 0x800000000,
        RELAY_AUX               = 0x1000000000,
        RELAY_AC                = 0x2000000000,
        // Camera kinds 007 SystemService tests (appended, free camera bits).
        CHANNEL_SUB_TYPE_ELD    = 0x00002000,
        CS_IPE_THERMAL          = 0x00004000,
        // Names 017 XScreen uses (appended): the panorama camera, PTZ protocols on free bits.
        PANORAMA                = CAMERA_PANORAMA,
        e_CST_PTZ_PELCO_CONT    = 0x4000000000,
        e_CST_PTZ_VCL_CONT_V2   = 0x8000000000,
        e_CST_PTZ_RAB_BASIC_PROTOCOL = 0x10000000000,
    }

    public enum UNIT_ASSIGN_OPERATION
    {
        GET_OBJECT              = 0x00,
        ADD                     = 0x01,
        REMOVE                  = 0x02,
        ORDERING                = 0x03
    }
}
