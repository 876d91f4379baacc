/*
 * Holds an IP address and HTTP, HTTPS and RTSP port numbers as settable properties.
 */
namespace SunapiServer
{
    public class SunapiConfig
    {
        public string ipaddress { get; set; }

        public int httpport { get; set; }

        public int httpsport { get; set; }

        public int rtspport { get; set; }
    }
}
