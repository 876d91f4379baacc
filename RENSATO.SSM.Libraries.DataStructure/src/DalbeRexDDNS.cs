namespace RENSATO.SSM.Libraries.DataStructure
{
    using System.Net;
    using System.Net.Sockets;
    using System.Text;

    /// <summary>
    /// DalbeRex DDNS 를 통해 DALBEREX 서버의 IP와 PORT를 가져옵니다.
    /// </summary>
    public static class DalbeRexDDNS
    {
        private const int nBufferSize = 65536;

        public const int SERVER_OLD_PORT = 7016;
        public const int SERVER_NEW_PORT = 7026;

        static Socket socket = null; 

        public static string GetDDNSServerName()
        {
            return DEF_VALUE.DDNS_URL;
        }

        /// <summary>
        /// 스마트 관제 DDNS로 부터 센터 서버의 IPAddress값과 제어용 포트, 재생용 포트를 가져온다.(for 스마트 관제)
        /// </summary>
        /// <param name="nServerPort"> DDNS 서버 포트 </param>
        /// <param name="strDdns"> DDNS ID </param>
        public static DalbeRexInfo GetAddress(int nServerPort, string strDdns)
        {
            // The socket is one static field, so a connection left open by an earlier call is
            // closed before it is replaced.
            if (socket != null && socket.Connected)
            {
                socket.Close();
            }

            IPHostEntry hostEntry = null;
            try
            {
                // The DDNS server host as the registration reads it (018 DdnsManager): the
                // DDNS_URL setting, else the built-in name.
                hostEntry = Dns.GetHostEntry(SystemConfig.GetValue("DDNS_URL", DEF_VALUE.DDNS_URL));
            }
            catch
            {
                // A failed name lookup returns the false-argument result. Every later failure
                // returns the true-argument one, so callers can tell the two apart.
                return new DalbeRexInfo(false);
            }

            try
            {
                if (hostEntry.AddressList.Length == 0)
                {
                    return new DalbeRexInfo(true);
                }
                // Only the first resolved address is tried, and the socket is IPv4-only, so an
                // IPv6 first entry fails at Connect and ends in the catch.
                IPEndPoint ipEnd = new IPEndPoint(IPAddress.Parse(hostEntry.AddressList[0].ToString()), nServerPort);
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, nBufferSize);
                socket.Connect(ipEnd);

                if (socket.Connected)
                {
                    // A request line and an ID header; the empty line after them ends the message.
                    string sendMsg = string.Format("DIRGETSVRINFO BMSP/0.3\r\nID: {0}\r\n\r\n", strDdns);
                    byte[] byteSend = Encoding.ASCII.GetBytes(sendMsg);
                    socket.Send(byteSend);

                    byte[] byteRecv = new byte[nBufferSize];
                    // A single Receive call, so only what came in the first read is kept, at most
                    // 65536 bytes.
                    socket.Receive(byteRecv);

                    // The whole buffer is decoded, so the string carries NUL characters after the
                    // received bytes.
                    string r = Encoding.Default.GetString(byteRecv);
                    socket.Close();

                    return new DalbeRexInfo(r);
                }
                socket.Close();
            }
            catch
            {
                // do nothing
            }

            return new DalbeRexInfo(true);
        }
    }
}
