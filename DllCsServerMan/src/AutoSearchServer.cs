/*
 * Answers UDP discovery requests for a media gateway. DoWork binds the receive socket to the
 * server autoscan port and posts an asynchronous receive. ReceiveDataPacket handles each datagram
 * and posts the next receive, so receiving continues in a loop until the socket is closed.
 * OnResponseOfScan unpacks each datagram into a CS_AUTOSCAN_PACKET, fills in the MAC address, IP
 * address and control port from configuration, and broadcasts the packet on the client autoscan
 * port through a separate send socket. RequestStop or the finalizer closes both sockets, which
 * ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Network;
using mediaserver.weldelor.log;
using RENSATO.SSM.MediaServer.Library;

namespace DllCsServerMan
{
    class AutoSearchServer
    {
        public string SmOid
        {
            get { return m_strSmOid; }
            set { m_strSmOid = value; }
        }
        private string m_strSmOid = "";

        private Socket m_RecvSock;
        private Socket m_SendSock;

        const int DATA_PACKET_SIZE = 1024;
        const byte SCAN = 1;

        public AutoSearchServer()
        {
            m_RecvSock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // ReuseAddress has to be set here, before DoWork binds this socket, or it has no
            // effect on that bind.
            m_RecvSock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

            m_SendSock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // Broadcast must be enabled for the SendTo to IPAddress.Broadcast in OnResponseOfScan
            // to be accepted.
            m_SendSock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
        }

        /// <summary>
        /// Closes both sockets on finalization, the same way RequestStop does.
        /// </summary>
        ~AutoSearchServer()
        {
            m_RecvSock.Close();
            m_SendSock.Close();
        }

        public void DoWork()
        {
            // Listens on every local interface at the server-side autoscan port; replies go out on
            // the client-side port instead.
            IPEndPoint iep = new IPEndPoint(IPAddress.Any, (int)DEF_VALUE.AUTOSCAN_SERVER_MG_PORT);
            EndPoint ep = (EndPoint)iep;

            try
            {
                m_RecvSock.Bind(ep);
                byte[] buf = new byte[DATA_PACKET_SIZE];
                // The buffer is passed as the async state so ReceiveDataPacket can read the
                // datagram that filled it. DoWork returns at once, and all further work runs on
                // the callback.
                m_RecvSock.BeginReceiveFrom(buf, 0, DATA_PACKET_SIZE, SocketFlags.None, ref ep, new AsyncCallback(ReceiveDataPacket), buf);
            }
            catch (SocketException se)
            {
                log.exception(se);
                // Only this aborted-operation case closes the socket; other bind or receive errors
                // are logged and leave it open.
                if (se.SocketErrorCode == SocketError.OperationAborted && se.NativeErrorCode == 995)
                {
                    m_RecvSock.Close();
                }
                return;
            }
        }

        private void ReceiveDataPacket(IAsyncResult iar)
        {
            byte[] buf = (byte[])iar.AsyncState;
            // A fresh endpoint is needed for EndReceiveFrom to store the sender's address in; the
            // port given here is overwritten.
            EndPoint ep = new IPEndPoint(IPAddress.Any, (int)DEF_VALUE.AUTOSCAN_SERVER_MG_PORT);

            try
            {
                m_RecvSock.EndReceiveFrom(iar, ref ep);
                log.debugf("[REQ] Media Gateway Autoscan from IP({0}), Port({1})", ((IPEndPoint)ep).Address, ((IPEndPoint)ep).Port);

                // The datagram is processed before the next receive is posted, so datagrams are
                // handled one at a time.
                OnResponseOfScan(buf);

                byte[] abDummy = new byte[DATA_PACKET_SIZE];
                // A new zeroed buffer is used each time, so leftover bytes from an earlier, longer
                // datagram never reach OnResponseOfScan.
                m_RecvSock.BeginReceiveFrom(abDummy, 0, DATA_PACKET_SIZE, SocketFlags.None, ref ep, new AsyncCallback(ReceiveDataPacket), abDummy);
            }
            catch (SocketException se)
            {
                log.exception(se);
                // An aborted operation means the socket was closed, so closing it and not
                // reposting ends the receive loop.
                if (se.SocketErrorCode == SocketError.OperationAborted && se.NativeErrorCode == 995)
                {
                    m_RecvSock.Close();
                }
                else
                {
                    try
                    {
                        byte[] abRetry = new byte[DATA_PACKET_SIZE];
                        // Any other socket error reposts the receive, so one failed datagram does
                        // not stop the listener. If reposting also fails, the loop ends.
                        m_RecvSock.BeginReceiveFrom(abRetry, 0, DATA_PACKET_SIZE, SocketFlags.None, ref ep, new AsyncCallback(ReceiveDataPacket), abRetry);
                    }
                    catch (Exception e)
                    {
                        log.exception(e);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnResponseOfScan(byte[] abytData)
        {
            try
            {
                CS_AUTOSCAN_PACKET objPacket;

                // Exactly Marshal.SizeOf(CS_AUTOSCAN_PACKET) bytes are copied from the 1024-byte
                // buffer, whatever the datagram length; bytes past the datagram are zero.
                int n = Marshal.SizeOf(typeof(CS_AUTOSCAN_PACKET));
                IntPtr ptr = Marshal.AllocHGlobal(n);
                Marshal.Copy(abytData, 0, ptr, n);
                objPacket = (CS_AUTOSCAN_PACKET)Marshal.PtrToStructure(ptr, typeof(CS_AUTOSCAN_PACKET));
                Marshal.FreeHGlobal(ptr);

                // Requests whose unit type is not 4097 are ignored and get no reply.
                if ((int)objPacket.m_nUnitType != 4097)
                {
                    return;
                }

                // The reply reuses the request packet and overwrites its fields with this
                // gateway's values. A missing MacAddress setting stops the reply.
                objPacket.m_strMACAddress = SystemConfig.GetValue("MacAddress", "");

                if (objPacket.m_strMACAddress == "")
                {
                    log.warn("AutoSearchServer MG MAC Address == \"\"");
                    return;
                }

                // The resolved IP is written straight into the packet field; GetAddressInfo
                // decides how the configured NIC is turned into an address.
                if (!GetAddressInfo(ref objPacket.m_strIPAddress))
                {
                    log.warn("Media Gateway Autoscan Broadcast : Failed GetAddressInfo");
                    return;
                }

                objPacket.m_nPort = SystemConfig.GetValue(RENSATO.SSM.MediaServer.Library.DataCenter.CONFIG_KEY.MG_CTRL_PORT, (int)RENSATO.SSM.MediaServer.Library.DataCenter.CONFIG_DEFAULT_VALUE.MG_CTRL_PORT);

                objPacket.m_strGatewayAddress = ""; // 사용하지 않음
                objPacket.m_strSubnetMask = ""; // 사용하지 않음

                // GetAddressInfo can report success while leaving the field empty, so that case is
                // rejected here.
                if (objPacket.m_strIPAddress == "")
                {
                    log.warn("AutoSearchServer MG IP Address == \"\"");
                    return;
                }

                // The reply goes to the limited broadcast address, so every host on the local
                // segment listening on the client port receives it.
                IPEndPoint iep = new IPEndPoint(IPAddress.Broadcast, (int)DEF_VALUE.AUTOSCAN_CLIENT_MG_PORT);
                int n2 = Marshal.SizeOf(typeof(CS_AUTOSCAN_PACKET));
                byte[] Buf = new byte[n2];
                IntPtr ptr2 = Marshal.AllocHGlobal(n2);

                // Passing false tells the marshaler that the unmanaged block holds no earlier
                // structure to free before writing.
                Marshal.StructureToPtr(objPacket,ptr2, false);
                Marshal.Copy(ptr2, Buf, 0, n2);
                Marshal.FreeHGlobal(ptr2);

                m_SendSock.SendTo(Buf, iep);
                log.debugf("[REQ] Media Gateway Autoscan Broadcast {0}:{1}", objPacket.m_strIPAddress, objPacket.m_nPort);
            }
            catch (Exception e)
            {
                log.exception(e);
            }
        }

        private bool GetAddressInfo(ref string ipAddress)
        {
            string strTempNIC = "";
            string strTempIP = "";

            strTempNIC = SystemConfig.GetValue("MGNIC1", "Any Address");

            if (strTempNIC.Length <= 0)
            {
                return false;
            }
            else
            {
                if (strTempNIC == "Any Address"
                    || strTempNIC.Length == 0)
                {
                    strTempIP = "127.0.0.1";
                    List<string> ipList = new List<string>();

                    ipList = CommUtil.GetIPAddressList();
                    for(int i=0; ipList.Count > i; i++)
                    {
                        strTempIP = ipList[i];
                        ipAddress = strTempIP;
                        if (strTempIP != "0.0.0.0")
                            break;
                    }
                }
                else if (strTempNIC.Contains("."))
                {
                    // A literal IP is accepted without checking that it belongs to a local
                    // interface.
                    if (CommUtil.GetIPAddressList().Count == 0 && strTempNIC != "127.0.0.1")
                    {
                        return false;
                    }
                    else
                    {
                        ipAddress = strTempNIC;
                    }
                }
                else
                {
                    // STEP 2. get local ip address.
                    strTempIP = CommUtil.GetIPAddressFromMac(strTempNIC);
                    ipAddress = strTempIP;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a 10-byte OID from the MacAddress setting, or from the first listed NIC MAC when
        /// that setting is empty: byte 0 is 0, bytes 1 to 6 are the MAC bytes in order, byte 7 is 1
        /// and bytes 8 and 9 are 0. mgOID must hold at least 10 bytes, and a MAC with fewer than 12
        /// hex digits after colons are removed throws.
        /// </summary>
        private bool GetMgOID(ref byte[] mgOID, ref string macAddress)
        {
            string strTempMac = "";

            strTempMac = SystemConfig.GetValue("MacAddress", "");

            log.info("AutoSearchServer::GetMgOID() Read Success - MG MacAddress: " + strTempMac);

            if(0 == strTempMac.Length)
            {
                List<string> macList = CommUtil.GetMacAddressList();
                if(macList.Count > 0)
                {
                    strTempMac = macList[0];
                }
            }

            macAddress = strTempMac;

            // OID 변환
            mgOID[0] = 0;
            strTempMac = strTempMac.Replace(":", "");
            mgOID[1] = Byte.Parse(strTempMac.Substring(0, 2), NumberStyles.HexNumber);
            mgOID[2] = Byte.Parse(strTempMac.Substring(2, 2), NumberStyles.HexNumber);
            mgOID[3] = Byte.Parse(strTempMac.Substring(4, 2), NumberStyles.HexNumber);
            mgOID[4] = Byte.Parse(strTempMac.Substring(6, 2), NumberStyles.HexNumber);
            mgOID[5] = Byte.Parse(strTempMac.Substring(8, 2), NumberStyles.HexNumber);
            mgOID[6] = Byte.Parse(strTempMac.Substring(10, 2), NumberStyles.HexNumber);
            mgOID[7] = 1;
            mgOID[8] = 0;
            mgOID[9] = 0;

            return true;
        }

        /// <summary>
        /// Closing the receive socket makes the pending receive complete with an exception, and
        /// ReceiveDataPacket then stops reposting.
        /// </summary>
        public void RequestStop()
        {
            m_RecvSock.Close();
            m_SendSock.Close();
        }

        #region LOG
        private static readonly Log log = Logs.GET(typeof(AutoSearchServer));
        #endregion
    }
}
