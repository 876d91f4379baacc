// Capability and codec names the 025 modules test on a channel's Capability, Status and codec
// fields; they are defined nowhere else. Each is set equal to the library's member for that bit.
using RENSATO.SSM.Libraries.DataStructure;

namespace SunapiServerWeb
{
    /// <summary>
    /// Each constant is the library's ENTITY_CAPABILITY value itself, so a test against a channel's
    /// Capability checks exactly that library bit.
    /// </summary>
    public static class AUDIO_CAP
    {
        public const ENTITY_CAPABILITY AUDIO_CAP_LIVE = ENTITY_CAPABILITY.AUDIO_REQUEST;
        public const ENTITY_CAPABILITY AUDIO_CAP_MIC_IN = ENTITY_CAPABILITY.LISTEN;
        public const ENTITY_CAPABILITY AUDIO_CAP_LINE_OUT = ENTITY_CAPABILITY.TALK;
        /// <summary>
        /// The multi-profile test checks the video multi-profile bit, as no separate audio bit is
        /// used.
        /// </summary>
        public const ENTITY_CAPABILITY AUDIO_CAP_MULTI_PROFILE = ENTITY_CAPABILITY.VIDEO_MULTI_PROFILE;
    }

    public static class CHANNEL_CAPABILITY_MASK
    {
        public const ENTITY_CAPABILITY INACTIVE = ENTITY_CAPABILITY.DEACTIVATE;
        public const ENTITY_CAPABILITY VIDEO_PROFILE_USED_IN_DPTZ = ENTITY_CAPABILITY.DIGITAL_PTZ_PROFILE;
    }

    public static class COND_BUTTON_STATUS
    {
        /// <summary>
        /// This is an ENTITY_STATUS value, so it is compared with a channel's Status, not its
        /// Capability.
        /// </summary>
        public const ENTITY_STATUS CBS_ON = ENTITY_STATUS.RELAY_ON;
    }

    /// <summary>Codec numbers of a camera's codec capability (CODEC_TYPE).</summary>
    public enum VIDEO_CODEC
    {
        /// <summary>
        /// The values equal the CODEC_TYPE numbers, so a cast between the two enums keeps the
        /// codec.
        /// </summary>
        VIDEO_CODEC_MJPEG = CODEC_TYPE.MJPEG,
        VIDEO_CODEC_H264 = CODEC_TYPE.H264,
        VIDEO_CODEC_H265 = CODEC_TYPE.H265,
    }

    public enum AUDIO_CODEC
    {
        AUDIO_CODEC_HTS_AAC = CODEC_TYPE.AAC,
        /// <summary>
        /// AUDIO_CODEC_G711 and AUDIO_CODEC_G711U share one value, so a mu-law codec matches both,
        /// and turning that value back into a name may give either.
        /// </summary>
        AUDIO_CODEC_G711 = CODEC_TYPE.G711_MULAW,
        AUDIO_CODEC_G711A = CODEC_TYPE.G711_ALAW,
        AUDIO_CODEC_G711U = CODEC_TYPE.G711_MULAW,
        AUDIO_CODEC_G723 = CODEC_TYPE.G723,
        /// <summary>
        /// The IMA and Yamaha ADPCM names share the ADPCM value in the same way.
        /// </summary>
        AUDIO_CODEC_ADPCM_IMA = CODEC_TYPE.ADPCM,
        AUDIO_CODEC_ADPCM_DVI = CODEC_TYPE.DVI4,
        AUDIO_CODEC_ADPCM_YAMAHA = CODEC_TYPE.ADPCM,
        AUDIO_CODEC_GSM = CODEC_TYPE.G726_16,
    }
}

namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum ETC_CAP : ulong
    {
        LIVE_VIEW = ENTITY_CAPABILITY.LIVE,
        PLAY_BACK = ENTITY_CAPABILITY.PLAYBACK,
        EVIDENCE = ENTITY_CAPABILITY.BACKUP,
    }

    public enum INTERFACE_CAPABILITY : ulong
    {
        CAMERA_OFF = ENTITY_CAPABILITY.VIDEO_OFF,
    }

    public enum CODEC_CAP : ulong
    {
        CODEC_CAP_PTZ = ENTITY_CAPABILITY.PTZ_CONTROL,
    }
}
