/*
 * Nested integer port settings grouped by server role: SsmPortInfo holds media server, system
 * manager and Sunapi server ports, and MediaServerPort further splits into control and media ports
 * for TCP and SSL, plus an HTTP port and RTSP ports.
 */
namespace DllSmClientMan
{
    /// <summary>
    /// TCPPort
    /// </summary>
    class TCPPort
    {
        public int Control;
        public int Media;
    }

    class SSLPort
    {
        public int Control;
        public int Media;
    }

    class RTSPPort
    {
        public int TCP;
        public int HTTP;
        public int HTTPS;
    }

    class MediaServerPort
    {
        /// <summary>
        /// Creates every nested port object up front so callers can assign ports directly without
        /// null checks; every port starts at 0.
        /// </summary>
        public MediaServerPort() { TCP = new TCPPort(); SSL = new SSLPort(); HTTP = 0; RTSP = new RTSPPort(); }
        public TCPPort TCP;
        public SSLPort SSL;
        public int HTTP;
        public RTSPPort RTSP;
    }

    class SystemManagerPort
    {
        public int HTTP;
        public int HTTPS;
    }

    class SunapiServerPort
    {
        public int HTTP;
        public int HTTPS;
    }

    class SsmPortInfo
    {
        /// <summary>
        /// Like MediaServerPort, this allocates each sub-object, so a new SsmPortInfo is a complete
        /// tree of zero ports.
        /// </summary>
        public SsmPortInfo() { MediaServer = new MediaServerPort(); SystemManager = new SystemManagerPort(); SunapiServer = new SunapiServerPort(); }
        public MediaServerPort MediaServer;
        public SystemManagerPort SystemManager;
        public SunapiServerPort SunapiServer;
    }
}
