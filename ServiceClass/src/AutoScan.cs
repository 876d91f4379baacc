/*
 * Receives UDP datagrams on a given port in a background thread and passes each one, decoded to a
 * string, to a callback. A static method separately broadcasts a string over UDP. Callers
 * construct with the callback and port, call StartUDPThread, then call Release, which closes the
 * socket the worker created and stops the worker.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ServiceClass
{
    public class AutoScan
    {
        #region function
        public AutoScan(D_Callback func, int nPortNum)
        {
            d_callback = func;
            m_nPortNum = nPortNum;
        }
        #endregion
        public void StartUDPThread()
        {
            th_UDP = new Thread(RunUDPThread);
            th_UDP.IsBackground = true;
            th_UDP.Start();
        }
        /// <summary>
        /// The socket is closed first so the blocking ReceiveFrom in the worker throws and the loop
        /// exits through its catch. Abort and Join only deal with a thread still alive after that.
        /// </summary>
        public virtual void Release()
        {
            if (ReceiverSocket != null)
            {
                ReceiverSocket.Close();
                ReceiverSocket.Dispose();
                ReceiverSocket = null;
            }

            if (th_UDP != null && th_UDP.IsAlive)
            {
                th_UDP.Abort();
                th_UDP.Join();
            }
        }
        /// <summary>
        /// Any exception, including the one raised when Release closes the socket, leaves the loop
        /// and ends the thread without notice.
        /// </summary>
        void RunUDPThread()
        {
            try
            {
                serverEP = new IPEndPoint(IPAddress.Any, m_nPortNum);
                ReceiverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                ReceiverSocket.Bind(serverEP);
                EndPoint RemoteEP = new IPEndPoint(IPAddress.Any, 0);
                byte[] buffer = new byte[1024];
                while (true)
                {
                    Thread.Sleep(10);
                    int bytesReceived = ReceiverSocket.ReceiveFrom(buffer, ref RemoteEP); // 수신
                    if (bytesReceived < buffer.Length) buffer[bytesReceived] = 0;
                    string msg = Encoding.Default.GetString(buffer, 0, bytesReceived);
                    Console.WriteLine("UDP 받은 메시지: " + msg);
                    // The callback runs on this background thread, so a receiver that touches UI
                    // must switch threads itself.
                    if (d_callback != null) d_callback(msg);
                }
            }
            catch (Exception)
            {

            }
        }
        public delegate void D_Callback(string str);
        #region private function
        private AutoScan() { }
        #endregion
        #region member variable
        private IPEndPoint serverEP;
        private Socket ReceiverSocket;
        private Thread th_UDP;
        D_Callback d_callback;
        int m_nPortNum;
        #endregion
        public static CONNECTION_RES_CODE SendUDPMessage(string strCmd)
        {
            // Sends to the limited broadcast address on port 16001, which does not depend on the
            // listening port passed to the constructor.
            IPEndPoint BroadcastEndPoint = new IPEndPoint(IPAddress.Broadcast, 16001);
            Socket SenderSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            byte[] data = Encoding.UTF8.GetBytes(strCmd);
            try
            {
                // Without the Broadcast option, sending to a broadcast address fails with a socket
                // error.
                SenderSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
                
                if (SenderSocket.SendTo(data, BroadcastEndPoint) != data.Length)
                {
                    SenderSocket.Close();
                }
                if (SenderSocket != null)
                {
                    SenderSocket.Dispose();
                }
            }
            catch
            {
                if (SenderSocket != null) SenderSocket.Close();
                SenderSocket = null;
            }

            // NOERROR is returned on every path, including when the send threw.
            return CONNECTION_RES_CODE.NOERROR;
        }
    }

}
