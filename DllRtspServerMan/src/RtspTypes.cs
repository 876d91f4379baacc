using RENSATO.SSM.Libraries.DataStructure;

namespace DllRtspServerMan
{
    /// <summary>
    /// Kind of stream an RTSP client asked for, taken from the request URL
    /// (rtsp://host:port/{camera uuid}/{profile}/media.smp for live, .../playback for recorded
    /// video, .../export for a backup). The other names are the ones the session code uses for
    /// the same kinds.
    /// </summary>
    public enum RTSP_STREAM_TYPE
    {
        NONE = 0,
        REALTIME,
        PLAYBACK,
        EXPORT,
        EVENT_LIVE,
        LIVE_FOR_PLAYBACK_REAL_DESCRIBE,
        RECV_MODE,
        DVR_JOG,
        SMARTSEARCH,

        RTSP_STREAM_LIVE = REALTIME,
        RTSP_STREAM_TYPE_LIVE = REALTIME,
        RTSP_STREAM_DVR_PLAYBACK = PLAYBACK,
        RTSP_STREAM_TYPE_PLAYBACK = PLAYBACK,
        DEVICE_HISTORY = PLAYBACK,
        RTSP_STREAM_TYPE_EXPORT = EXPORT,
        RTSP_STREAM_RECV_MODE = RECV_MODE,
        RTSP_STREAM_DVR_JOG = DVR_JOG,
        RTSP_STREAM_TYPE_SMARTSEARCH = SMARTSEARCH,
    }

    /// <summary>How RTP reaches the client, chosen at SETUP.</summary>
    public enum RTSP_TRANSPORT_TYPE
    {
        RTP_TCP = 0,
        RTP_UDP,
        RTP_MULTICAST,
        HTTP_TUNNELING,
    }

    /// <summary>Camera capability bits the RTSP sessions test.</summary>
    internal enum CAPABILITY : ulong
    {
        CAPABILITY_LISTEN = ENTITY_CAPABILITY.LISTEN,
    }
}

// Namespaces RtspMedia and RtspOverHttpSession name in usings; nothing of them is used.
namespace RENSATO.SSM.Libraries.Media { }
namespace RENSATO.SSM.MediaServer.Library.DataStructure { }
