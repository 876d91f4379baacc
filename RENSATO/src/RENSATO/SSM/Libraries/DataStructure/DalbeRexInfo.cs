/*
 * Queries a DDNS directory server over TCP for the address and ports registered under an ID, and
 * parses the text reply into a DalbeRexInfo. DalbeRexDDNS.GetAddress resolves the server host,
 * sends one DIRGETSVRINFO request, reads one reply and passes the decoded text to the parsing
 * constructor. The other constructor builds the failure results. IsGetDdns tells whether the
 * server host name could be resolved, and IsSuccess tells whether a 200 OK reply was parsed.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public sealed class DalbeRexInfo
    {
        public String Header { get; private set; }
        public String Address { get; private set; }
        public String Location { get; private set; }
        public String Description { get; private set; }
        public String SystemPort { get; private set; }
        /// <summary>
        /// Returns 0 instead of throwing when SystemPort is empty or not a number, for example
        /// "abc". A null SystemPort also gives 0.
        /// </summary>
        public Int32 nSystemPort { get { try { return Convert.ToInt32(SystemPort); } catch { return 0; } } }
        public String WebPort { get; private set; }
        public Int32 nWebPort { get { try { return Convert.ToInt32(WebPort); } catch { return 0; } } }
        public Boolean IsSuccess { get; private set; }
        public Boolean IsGetDdns { get; private set; }

        /// <summary>
        /// Builds a failed result with every text field left null. Pass false when the host lookup
        /// failed, and true when the lookup worked but the query did not.
        /// </summary>
        public DalbeRexInfo(Boolean _IsGetDdns)
        {
            this.IsGetDdns = _IsGetDdns;
            this.IsSuccess = false;
        }

        public DalbeRexInfo(String strData)
        {
            this.IsGetDdns = true;
            this.IsSuccess = false;

            // A reply saying the ID does not exist gives empty strings rather than nulls, with
            // IsSuccess false. A reply matching neither status leaves every text field null and
            // IsSuccess false.
            if (strData.Contains("BMSP/0.3 400 No ID Exist"))
            {
                this.Header = "BMSP/0.3 400 No ID Exist";
                this.Address = "";
                this.Location = "";
                this.Description = "";
                this.SystemPort = "";
                this.WebPort = "";
                this.IsSuccess = false;
                return;
            }

            if (strData.Contains("BMSP/0.3 200 OK"))
            {
                // Removing carriage returns lets the reply be split on newlines alone.
                strData = strData.Replace("\r", "");
                String[] InfoArr = strData.Split('\n');

                // Each line is matched by the first tag it contains, in this order. The tag and
                // its following space are removed wherever they appear in the line, so
                // "STREAM_PORT: 9000" gives SystemPort "9000". Fields whose tag is absent from the
                // reply stay null.
                foreach (string Info in InfoArr)
                {
                    if (Info.Contains("BMSP"))
                    {
                        this.Header = Info;
                    }
                    else if (Info.Contains("IP:"))
                    {
                        this.Address = Info.Replace("IP: ", "");
                    }
                    else if (Info.Contains("LOCATION:"))
                    {
                        this.Location = Info.Replace("LOCATION: ", "");
                    }
                    else if (Info.Contains("DESCRIPTION:"))
                    {
                        this.Description = Info.Replace("DESCRIPTION: ", "");
                    }
                    else if (Info.Contains("STREAM_PORT:"))
                    {
                        this.SystemPort = Info.Replace("STREAM_PORT: ", "");
                    }
                    else if (Info.Contains("WEB_PORT:"))
                    {
                        this.WebPort = Info.Replace("WEB_PORT: ", "");
                    }
                }
                this.IsSuccess = true;
            }
        }        
    }





    public static class DalbeRexDDNS
    {
        private const Int32 nBufferSize = 65536;
        public const Int32 SERVER_OLD_PORT = 7016;
        public const Int32 SERVER_NEW_PORT = 7026;

        public static String GetDDNSServerName()
        {
            return DEF_VALUE.DDNS_URL;
        }

        /// <summary>
        /// 대상 Command : DIRGETSVRINFO
        /// Request : 특정 장비에 대한 IP, Port 획득
        ///     DIRGETSVRINFO BMSP/0.3\r\nID: %s\r\n\r\n
        /// Response : 도메인에 매핑되어 있는 IP & Port 조회 요청에 대한 회신
        /// </summary>
        /// <param name="strDdns">DDNS명</param>
        /// <returns></returns>
        public static DalbeRexInfo GetAddress(Int32 nServerPort, String strDdns)
        {
            // Closes a previous socket that is still connected before a new one is made. If the
            // host lookup fails, the result has IsGetDdns false. An empty address list or any
            // later exception gives IsGetDdns true with IsSuccess false.
            if (DalbeRexDDNS.socket != null && DalbeRexDDNS.socket.Connected)
                DalbeRexDDNS.socket.Close();

            IPHostEntry ipHostEntry = null;
            try
            {
                ipHostEntry = Dns.GetHostEntry(DEF_VALUE.DDNS_URL);
            }
            catch
            {
                return new DalbeRexInfo(false);
            }

            try
            {
                if (ipHostEntry.AddressList.Length == 0)
                {
                    return new DalbeRexInfo(true);
                }

                IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(ipHostEntry.AddressList[0].ToString()), nServerPort);
                DalbeRexDDNS.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                DalbeRexDDNS.socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, nBufferSize);

                DalbeRexDDNS.socket.Connect(endpoint);
                if (DalbeRexDDNS.socket.Connected)
                {
                    //Send Data
                    String strReqMsg = String.Format("DIRGETSVRINFO BMSP/0.3\r\nID: {0}\r\n\r\n", strDdns);
                    // For ID "cam01" the request is "DIRGETSVRINFO BMSP/0.3\r\nID: cam01\r\n\r\n".
                    // It is sent as ASCII to the first resolved address on nServerPort.
                    byte[] sendBytes = Encoding.ASCII.GetBytes(strReqMsg);
                    DalbeRexDDNS.socket.Send(sendBytes);

                    //Recv Data
                    byte[] rcvBytes = new byte[nBufferSize];
                    // The reply is read with one Receive into a buffer of nBufferSize bytes, then
                    // decoded with the system default encoding before parsing.
                    DalbeRexDDNS.socket.Receive(rcvBytes);
                    String strMessage = System.Text.Encoding.Default.GetString(rcvBytes);

                    //Close TCP Socket
                    DalbeRexDDNS.socket.Close();

                    //Return
                    return new DalbeRexInfo(strMessage);
                }
                else
                {
                    DalbeRexDDNS.socket.Close();
                }
            }
            catch
            {
            }
            return new DalbeRexInfo(true);
        }

        /// <summary>
        /// Shared by all calls so that GetAddress can close the previous connection; each
        /// successful connect replaces it.
        /// </summary>
        private static Socket socket = null;
    }
}
