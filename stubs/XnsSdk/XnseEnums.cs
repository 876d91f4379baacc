// Stand-in for the XNS camera SDK (not served): the XNSE_* enums that the media server's device
// sessions name, with the members they name, plus the error codes the stand-in camera answers.
namespace XnseSdk.DataStructure
{
    public enum XNSE_ERROR
    {
        XNSE_NONE = 0,
        XNSE_NOT_CONNECTED,
        XNSE_CONNECT_FAILED,
        XNSE_AUTH_FAILED,
        XNSE_INVALID_PARAM,
        XNSE_NOT_SUPPORTED,
        XNSE_NOT_FOUND,
        XNSE_ALREADY_CONNECTED,
    }

    public enum XNSE_VIDEO_CODEC_TYPE
    {
        XNSE_VIDEO_CODEC_TYPE_NONE = 0,
        XNSE_VIDEO_CODEC_TYPE_H264,
        XNSE_VIDEO_CODEC_TYPE_AVC,
        XNSE_VIDEO_CODEC_TYPE_SVC,
        XNSE_VIDEO_CODEC_TYPE_HEVC,
        XNSE_VIDEO_CODEC_TYPE_JPEG,
        XNSE_VIDEO_CODEC_TYPE_MPEG2,
        XNSE_VIDEO_CODEC_TYPE_MPEG4,
        XNSE_VIDEO_CODEC_TYPE_AV1,
    }

    public enum XNSE_AUDIO_CODEC_TYPE
    {
        XNSE_AUDIO_CODEC_TYPE_NONE = 0,
        XNSE_AUDIO_CODEC_TYPE_G711_ULAW,
    }

    public enum XNSE_IV_EVENT_TYPE
    {
        IV_EVENT_INACTIVE_ALARM,
        IV_EVENT_IN_ALARM,
        IV_EVENT_OUT_ALARM,
        IV_EVENT_SCENE_CHANGE_ALARM,
        IV_EVENT_TAMPERING_ALARM,
        IV_EVENT_DEFOCUS_ALARM,
        IV_EVENT_LOITERING_DETECTION_ALARM,
        IV_EVENT_ENTERING_DETECTION,
    }

    public enum XNSE_AUDIO_ANALYTICS_EVENT_TYPE
    {
        AA_EVENT_GUNSHOT_DETECTION,
        AA_EVENT_GLASS_BREAK_DETECTION,
        AA_EVENT_CRYING_DETECTION,
        AA_EVENT_SIREN_DETECTION,
    }

    public enum XNSE_OBJECT_DETECTION_EVENT_TYPE
    {
        OBJECT_DETECTION_FACE_DETECTION,
        OBJECT_DETECTION_PERSON_DETECTION,
        OBJECT_DETECTION_VEHICLE_DETECTION,
        OBJECT_DETECTION_ANIMAL_DETECTION,
    }
}
