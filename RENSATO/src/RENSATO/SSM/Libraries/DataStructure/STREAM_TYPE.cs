namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Stream kinds as bits in a 16-bit field, so a session can carry several kinds at once.
    /// </summary>
    public enum STREAM_TYPE : ushort
    {
        NONE = 0x0000,
        /// <summary>
        /// Bits 5 to 7 are unused; the SVM values start at bit 8.
        /// </summary>
        CONTROL = 0x0001 << 0,
        LIVE = 0x0001 << 1,
        PLAYBACK = 0x0001 << 2,
        PLAYBACK_FILE = 0x0001 << 3,
        BACKUP = 0x0001 << 4,
       
        SVM_CONTROL = 0x0001 << 8,
        SVMS_CONTROL = 0x0001 << 9,

        MULTI_BACKUP = 0x0001 << 10, // for, export (server)
        PLAYBACK_CLONE = 0x0001 << 11, // for, multiviewer (server)

        // 2019-05-17 추가: 채널名에 따른, 메타데이터를 받기위해 추가
        META_LIVE = 0x0001 << 12,
        META_PLAYBACK = 0x0001 << 13,
        META_BACKUP = 0x0001 << 14,

        /// <summary>
        /// Bit 15 is the last bit a ushort holds, so no further single-bit kind fits in this type.
        /// </summary>
        CAMERA_BACKUP = 0x0001 << 15,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        AFTER_ALARM_MEDIA = 32769,
        AUDIO = 32770,
        AUDIO_CLIPS = 32771,
        AV = 32772,
        BACKUP_MB = 32773,
        BACKUP_TTS = 32774,
        BEFORE_ALARM_MEDIA = 32775,
        COLLECT = 32776,
        COMMAND_CHANNEL = CONTROL, // Cs control session: the gateway (010) checks COMMAND_CHANNEL, the client (013) sends CONTROL
        COMPONENT = 32778,
        DEFAULT = 32779,
        DOWNLOAD = 32780,
        ETC = 32781,
        FILE = 32782,
        GUI = 32783,
        HdLiveVideo = 32784,
        HdRecordedVideo = 32785,
        IMAGE = 32786,
        IMAGE_META = 32787,
        IPSPEAKER_AUDIO = 32788,
        JPEG = 32789,
        LIVE_STD = 32790,
        LIVE_TAB = 32791,
        LIVE_VIDEO = LIVE, // Cs media session of live video: the client (013) logs it in as LIVE, the gateway (010) files it under LIVE_VIDEO
        MEDIA = 32793,
        MEDIA_STREAM_MEDIA = 32794,
        MULTICAST = 32795,
        NATIVE = 32796,
        PLAYBACK_CALLER = 32797,
        PLAYBACK_CLIP = 32798,
        PLAYBACK_TTS = 32799,
        PLAYBACK_VIDEO = PLAYBACK, // likewise for the playback media session
        PROFILE = 32801,
        RECORDER_LIVESTREAMING = 32802,
        REPEATERED_MEDIA = 32803,
        STM_ANALYTICS = 32804,
        STM_LIVE_SUB = 32805,
        STM_META = 32806,
        STM_NONE = NONE,
        STREAM_ARCHIVE = 32808,
        STREAM_AUDIO = 32809,
        STREAM_BACKUP = BACKUP,
        STREAM_DOWNLOAD = 32810,
        STREAM_DUAL = 32811,
        STREAM_FLUSH = 32812,
        STREAM_H264_PULL = 32813,
        STREAM_H264_REDIRECT = 32814,
        STREAM_LIVE_FULL = 32815,
        STREAM_MEDIA = 32816,
        STREAM_MULTI = 32817,
        STREAM_PLAY = 32818,
        STREAM_PLAYBACK_FULL = 32819,
        STREAM_REDIRECT = 32820,
        STREAM_REMOTE_BACKUP = 32821,
        STREAM_SES_CONTROL = CONTROL,
        STREAM_SES_PLAYBACK = 32823,
        STREAM_SYNC = 32824,
        STREAM_TYPE_LIVE_2 = 32825,
        STREAM_TYPE_SMARTSEARCH = 32826,
        STREAM_VC1 = 32827,
        STREAM_VIDEO = 32828,
        STREAM_VIDEO_PULL = 32829,
        STREAM_VIDEO_REDIRECT = 32830,
        STREAM_XVC = 32831,
        ST_ARECORDING = 32832,
        ST_DATABASE = 32833,
        ST_FILE = 32834,
        ST_LIVE0 = 32835,
        ST_RECORD = 32836,
        ST_SINGLE = 32837,
        TALK_AUDIO = 32838,
        VIDEO = 32839,
        VOICE = 32840,
        WEB_DOWNLOAD = 32841,
        e_ST_ARCREC = 32842,
        e_ST_MAIN = 32843,
        e_ST_PLAYBACK = 32844,
    }
}
