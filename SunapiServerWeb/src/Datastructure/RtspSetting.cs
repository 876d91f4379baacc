/*
 * Holds the RTSP port and mobile port and renders them as two CRLF-terminated lines, Port first
 * and then MobilePort.
 */
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class RtspSetting : ISunapiResponse
    {
        public int Port;
        public int MobilePort;

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Port={0}\r\n", Port);
            sb.AppendFormat("MobilePort={0}\r\n", MobilePort);

            return sb.ToString();
        }
    }
}
