using RENSATO.SSM.Libraries.DataStructure.Network;
#if NonRealTimeProtocol
using Newtonsoft.Json;
#endif

namespace RENSATO.SSM.Libraries.DataStructure.Channels.Entities
{
    public enum ENTITY_TYPE : uint
    {
        NONE = 0x00000000,
        MEDIA_VIDEO_LIVE = 0x00000001,
        MEDIA_VIDEO_PLAYBACK = 0x00000002,
        MEDIA_AUDIO_TALK = 0x00000004,
        MEDIA_META_VA = 0x00000008,
        MEDIA_META_POS = 0x00000010,
        CONTROL_RELAY = 0x00000020,
        CONTROL_PTZ = 0x00000040,
        SENSOR = 0x00000080,
    }

    public enum PLAYBACK_CAP : uint
    {
        NONE            = 0x00000000,
        PLAY            = 0x00000001,
        SLOW_PLAY       = 0x00000002,
        PAUSE           = 0x00000004,
        SEEK            = 0x00000008,
        FSTEP           = 0x00000010,
        BSTEP           = 0x00000020,
        SYNC_PLAY       = 0x00000040,
        CONSECUTIVE     = 0x00000080,
        CONTINIOUS_PAUSE     = 0x00000100,
        // Names 025 attributes.cgi uses ("= NAME" marks another name of that member).
        CAP_CONTINUOUS_PLAY = CONSECUTIVE,
        CAP_PLAY_BACKWARD = BSTEP,
        CAP_PLAY_LIVE = SYNC_PLAY,
    }

    public enum PLAYBACK_SPEED_CAP : uint
    {
        NONE = 0x00000000,
        F1 = 0x00000001,
        F2 = 0x00000002,
        F4 = 0x00000004,
        F8 = 0x00000008,
        F16 = 0x00000010,
        F32 = 0x00000020,
        F64 = 0x00000040,
        F128 = 0x00000080,
        B1 = 0x00000100,
        B2 = 0x00000200,
        B4 = 0x00000400,
        B8 = 0x00000800,
        B16 = 0x00001000,
        B32 = 0x00002000,
        B64 = 0x00004000,
        B128 = 0x00008000,
        // Names 025 attributes.cgi uses ("= NAME" marks another name of that member).
        CAP_PLAY_SLOW_SPEED = F1,
        PLAYBACK_CAP_MBR4_FORWARD = F1,
        PLAYBACK_CAP_MBR4_FASTFORWARD2X = F2,
        PLAYBACK_CAP_MBR4_FASTFORWARD4X = F4,
        PLAYBACK_CAP_MBR4_FASTFORWARD8X = F8,
        PLAYBACK_CAP_MBR4_FASTFORWARD16X = F16,
        PLAYBACK_CAP_MBR4_FASTFORWARD32X = F32,
        PLAYBACK_CAP_MBR4_FASTFORWARD64X = F64,
        PLAYBACK_CAP_MBR4_FASTFORWARD128X = F128,
        PLAYBACK_CAP_MBR4_FASTREVERSE = B1,
        PLAYBACK_CAP_MBR4_FASTREVERSE2X = B2,
        PLAYBACK_CAP_MBR4_FASTREVERSE4X = B4,
        PLAYBACK_CAP_MBR4_FASTREVERSE8X = B8,
        PLAYBACK_CAP_MBR4_FASTREVERSE16X = B16,
        PLAYBACK_CAP_MBR4_FASTREVERSE32X = B32,
        PLAYBACK_CAP_MBR4_FASTREVERSE64X = B64,
        PLAYBACK_CAP_MBR4_FASTREVERSE128X = B128,
    }

    public enum MEDIA_SERVER_TYPE : uint
    {
        NONE = 0x00000000,
        CAMERA = 0x00000001,
        ALARM = 0x00000004,
        DVR = 0x00000010,
        NVR = 0x00000020,
        RS = 0x00000100,
    }

    public enum MEDIA_STREAM_TYPE : uint
    {
        NONE = 0x00000000,
        LIVE = 0x00000001,
        LIVE_RTSP = 0x00000002,

        LIVE_MULTICAST = 0x00000010,
        LIVE_MULTICAST2 = 0x00000020,

        PLAYBACK = 0x00000100,
        PLAYBACK_RTSP = 0x00000200,
        PLAYBACK_CLONE = 0x00001000,

        BACKUP = 0x00010000,
        BACKUP_MULTI = 0x00020000
    }

    public enum PTZ_CAP_TYPE : ulong
    {
        NONE = 0x00000000,
        PAN = 0x00000001,
        TILT = 0x00000002,
        ZOOM = 0x00000004,
        IRIS = 0x00000008,
        FOCUS = 0x00000010,
        PRESET = 0x00000020,
        PRESET_SVR = 0x00000040,
        AUTOPAN = 0x00000080,
        SCAN = 0x00000100,
        PATTERN = 0x00000200,
        SWING = 0x00000400,
        TOUR = 0x00000800,
        MENU = 0x00001000,
        BRIGHTNESS = 0x00002000,
        CONTRAST = 0x00004000,
        SPEED_PAN_TILT = 0x00008000,
        SPEED_ZOOM = 0x00020000,
        MOVE_FREE = 0x00010000,
        MOVE_3AXIS = 0x02000000,
        POWER_ZOOM = 0x00040000,
        AREA_ZOOM = 0x00080000,
        PTZ_AUTOTRACKING = 0x00100000,
        HOME = 0x04000000,
        GET_POSITION = 0x00200000,
        SET_POSITION = 0x00400000,
        GET_POSITION_SPEED = 0x00800000,
        SET_POSITION_SPEED = 0x01000000,
        GET_POS_NORMALIZE = 0x10000000,
        SET_POS_NORMALIZE = 0x20000000,
        SIMPLE_FOCUS = 0x08000000,
        GET_POSITION_SPEED_FOCUS    = 0x10000000,
        SET_POSITION_SPEED_FOCUS    = 0x20000000,
        AUTORUN = 0x100000000,
        EXT_AUX2 = 0x200000000,
        ABSOLUTE_ZOOM = 0x400000000,
        // Name 017 XScreen uses (appended).
        PT_NONE = NONE,
    }
}
