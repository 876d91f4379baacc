/*
 * The standard HTTP and HTTPS port numbers, 80 and 443, kept as static fields that are not
 * readonly.
 */
namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public class WellKnownPort
    {
        public static int HTTP = 80;
        public static int HTTPS = 443;
    }
}
