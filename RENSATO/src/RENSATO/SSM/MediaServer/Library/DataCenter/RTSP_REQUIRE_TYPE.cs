namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    /// <summary>
    /// The RTSP "Require" a playback client sent with PLAY. The RTSP server sets it from the header
    /// value; the RTP packetizers pick the recording-time extension profile by the client kind.
    /// </summary>
    public enum RTSP_REQUIRE_TYPE
    {
        RTSP_REQUIRE_NONE = 0,
        REC_TIME,           // "rec_time"
        SEC,                // "ssm-replay"
        ONVIF,              // "onvif-replay"
        REC_TIME_ZONE,      // "samsung-replay-timezone"
        AUDIO_TALK,         // backchannel
        SSM_MOBILE,

        RTSP_REQUIRE_RECTIME = REC_TIME,
        SUNAPI = REC_TIME_ZONE,
        SSM_CLIENT_SDK = SEC,
    }
}
