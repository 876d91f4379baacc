/*
 * Broadcasts a UDP auto-scan request for one channel type and, on a separate thread, listens for
 * replies on the client port, turning each accepted reply into a DeviceIpScan event raised through
 * deleOnEvent. Start resets everything, arms a one-shot timer that re-arms itself every two
 * seconds, and starts the receive thread. The field receiveTimeOut is shared by all three paths:
 * it sets the timer's repeat count, the receive loop counts it down by elapsed ticks, and Stop
 * sets it to zero to end the loop. Stop closes both sockets after the timer and thread have
 * finished.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Network;
using Services.DataService;
using IManager = RENSATO.SSM.Libraries.DataStructure.IManager;

namespace Services.MediaService
{
    using UINT = System.UInt32;

    public class AutoScanClient : IDisposable
    {
        /// <summary>
        /// Invoked on the receive thread once per accepted reply. When it is null, replies are read
        /// and dropped.
        /// </summary>
        public IManager.DeleOnEvent deleOnEvent;

        private CHANNEL_TYPE channelType;
        private Timer sendTimer;
        private int sendCount;

        private Thread receiveThread;
        /// <summary>
        /// Milliseconds of listening left. It also caps the timer's repeats, and a value of zero or
        /// less ends the receive loop.
        /// </summary>
        private int receiveTimeOut;
        private Socket sendSocket;
        private Socket receiveSocket;

        public AutoScanClient()
        {
        }

        public void Dispose()
        {
            Stop();
        }

        public void Start(CHANNEL_TYPE nUnitType, int nTimeOut)
        {
            // Stopping first means a restart never leaves an old timer, socket or thread running.
            // Stop zeroes receiveTimeOut, so it must be assigned after this call.
            Stop();

            channelType = nUnitType;
            receiveTimeOut = nTimeOut;

            if (sendTimer == null)
                sendTimer = new Timer(OnTimer_SendAutoScan, this, 0, Timeout.Infinite);
            // Each re-arm increments sendCount. With nTimeOut 10000 the limit is 10000 / 2000 = 5,
            // so after the first send the timer re-arms five more times, two seconds apart.
            sendCount = 0;
            sendTimer.Change(1, Timeout.Infinite);

            // A new thread is created only when none is alive. After Stop has joined or aborted
            // the previous one, that is the normal case.
            if (receiveThread == null || !receiveThread.IsAlive)
            {
                receiveThread = new Thread(Thread_ReceiveAutoScan);
                receiveThread.Start();
            }
        }

        public void Stop()
        {
            if (sendTimer != null)
            {
                // Dispose(WaitHandle) signals only once any running callback has returned. Waiting
                // here keeps a callback from sending on sendSocket after it is closed below.
                var evt = new AutoResetEvent(false);
                sendTimer.Dispose(evt);
                evt.WaitOne();
                evt.Close();
            }
            sendTimer = null;
            sendSocket?.Close();
            sendSocket = null;

            // Zeroing this makes the receive loop exit at its next check, which comes within about
            // the 100 ms socket timeout.
            receiveTimeOut = 0;
            if (receiveThread != null)
            {
                // If the thread has not finished within one second, it is aborted and then joined
                // without a limit.
                if (!receiveThread.Join(1000))
                {
                    if (receiveThread.IsAlive)
                    {
                        receiveThread.Abort();
                        receiveThread.Join();
                    }
                }
                receiveThread = null;
            }
            receiveSocket?.Close();
            receiveSocket = null;
        }

        void OnTimer_SendAutoScan(object state)
        {
            try
            {
                Send_AutoScanPacket(channelType);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[EXCEPTION] AutoScanClient.OnTimer_SendAutoScan : " + ex.Message);
            }
            finally
            {
                // The timer is null once Stop has run, so no re-arm is attempted.
                if (sendTimer != null)
                {
                    int uInterval = 2 * 1000;
                    int uLoopCount = receiveTimeOut / uInterval;
                    try
                    {
                        if (sendCount < uLoopCount)
                        {
                            sendCount++;
                            sendTimer.Change(uInterval, Timeout.Infinite);
                        }
                        else
                            sendTimer.Change(-1, Timeout.Infinite);
                    }
                    catch (ObjectDisposedException)
                    {
                        // Stop disposed the timer while this callback was running.
                    }
                }
            }
        }

        void Send_AutoScanPacket(CHANNEL_TYPE nChType)
        {
            if (sendSocket == null)
            {
                // Created on the first send and reused afterwards. The Broadcast option is
                // required before sending to IPAddress.Broadcast.
                sendSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                sendSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            }

            CS_AUTOSCAN_PACKET sAutoScan = new CS_AUTOSCAN_PACKET();
            IPEndPoint ep = null;

            // Each channel type has its own server port and unit type in the packet. Any other
            // type returns without sending anything.
            if (nChType == CHANNEL_TYPE.SVC_PI_LOCAL_SIDE)
            {
                sAutoScan.m_nUnitType = CHANNEL_TYPE.SVC_PI_LOCAL_SIDE;
                ep = new IPEndPoint(IPAddress.Broadcast, (int)DEF_VALUE.AUTOSCAN_SERVER_SM_PORT);
            }
            else if (nChType == CHANNEL_TYPE.SVC_PI_MGR_CONN)
            {
                sAutoScan.m_nUnitType = CHANNEL_TYPE.SVC_PI_MGR_CONN;
                ep = new IPEndPoint(IPAddress.Broadcast, (int)DEF_VALUE.AUTOSCAN_SERVER_MG_PORT);
            }
            else if (nChType == CHANNEL_TYPE.SVC_PI_TELEPHONE)
            {
                sAutoScan.m_nUnitType = CHANNEL_TYPE.SVC_PI_TELEPHONE;
                ep = new IPEndPoint(IPAddress.Broadcast, (int)DEF_VALUE.AUTOSCAN_SERVER_TS_PORT);
            }
            else
                return;

            // The struct is copied through an unmanaged buffer to get its marshalled byte layout.
            // The receive side reverses the same steps.
            int length = Marshal.SizeOf(typeof(CS_AUTOSCAN_PACKET));
            byte[] buff = new byte[length];
            IntPtr pointer = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sAutoScan, pointer, false);
            Marshal.Copy(pointer, buff, 0, length);
            Marshal.FreeHGlobal(pointer);
            sendSocket.SendTo(buff, ep);
        }

        public void Thread_ReceiveAutoScan(object state)
        {
            try
            {
                UINT time1, time2 = 0;
                time1 = Win32API.GetTickCount();
                if (receiveSocket != null)
                    receiveSocket.Close();

                // MGR LOCAL CONNECTION
                IPEndPoint ep = new IPEndPoint(IPAddress.Any, (int)DEF_VALUE.AUTOSCAN_CLIENT_MG_PORT);
                receiveSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // ReuseAddress is set before Bind so the bind can share the client port with other
                // sockets that also set it.
                receiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                receiveSocket.Bind(ep);
                // The short timeout keeps ReceiveFrom from blocking, so receiveTimeOut is
                // rechecked about every 100 ms.
                receiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);

                DeviceIpScan scan = null;
                EventObj evtObj = null;

                while (receiveTimeOut > 0)
                {
                    // Elapsed time is measured between loop starts, so each pass charges the
                    // previous pass's receive wait.
                    time2 = Win32API.GetTickCount();

                    // auto scan packet 수신
                    if ((scan = Receive_AutoScanPacket()) != null)
                    {
                        // Skipping here also skips the countdown, but time1 is left unchanged. The
                        // skipped time is therefore included in the next subtraction.
                        if (CheckIpScanInfo(scan) == false)
                            continue;

                        // An unknown channel type ends the loop instead of raising an event.
                        if (channelType == CHANNEL_TYPE.SVC_PI_LOCAL_SIDE)
                            evtObj = new EventObj(EVENT_TYPE.EVT_CLIENT_AUTOSCAN, SUB_EVENT_TYPE.AUTOSCAN_SERVER_SM_IP);
                        else if (channelType == CHANNEL_TYPE.SVC_PI_MGR_CONN)
                            evtObj = new EventObj(EVENT_TYPE.EVT_CLIENT_AUTOSCAN, SUB_EVENT_TYPE.AUTOSCAN_SERVER_MG_IP);
                        else if (channelType == CHANNEL_TYPE.SVC_PI_TELEPHONE)
                            evtObj = new EventObj(EVENT_TYPE.EVT_CLIENT_AUTOSCAN, SUB_EVENT_TYPE.AUTOSCAN_SERVER_TS_IP);
                        else
                            break;

                        // IP 검색 client에 scan 정보 이벤트를 준다.
                        evtObj.m_lstData.Add(scan);
                        deleOnEvent?.Invoke(evtObj);
                    }
                    else
                        Thread.Sleep(1);

                    // For example, if one pass took a full 100 ms receive timeout, the next pass
                    // subtracts 100 from receiveTimeOut.
                    receiveTimeOut -= (int)(time2 - time1);
                    time1 = time2;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[EXCEPTION] AutoScanClient.Thread_ReceiveAutoScan : " + ex.Message);
            }
            finally
            {
                // Zeroing on exit also stops the sender: the next timer callback computes a loop
                // count of 0 and idles the timer.
                receiveTimeOut = 0;
                receiveSocket?.Close();
                receiveSocket = null;
            }
        }

        DeviceIpScan Receive_AutoScanPacket()
        {
            EndPoint ep = new IPEndPoint(IPAddress.Any, (int)DEF_VALUE.AUTOSCAN_CLIENT_MG_PORT);
            // The buffer holds up to 1500 bytes. A datagram whose length differs from the packet
            // struct size is ignored.
            byte[] _buff = new byte[1500];
            DeviceIpScan scan = null;

            try
            {
                int length = Marshal.SizeOf(typeof(CS_AUTOSCAN_PACKET));
                if (receiveSocket.ReceiveFrom(_buff, ref ep) != length)
                    return null;

                IntPtr pointer = Marshal.AllocHGlobal(length);
                Marshal.Copy(_buff, 0, pointer, length);
                var resp = (CS_AUTOSCAN_PACKET)Marshal.PtrToStructure(pointer, typeof(CS_AUTOSCAN_PACKET));
                Marshal.FreeHGlobal(pointer);
                scan = new DeviceIpScan();
                scan.m_nUnitType = resp.m_nUnitType;
                scan.m_nPort = (ushort)resp.m_nPort;
                ((BaseObj)scan).ParentUuid = resp.m_ParentUuid;
                ((BaseObj)scan).Uuid = resp.m_Uuid;
                scan.m_strMACAddress = resp.m_strMACAddress;
                scan.m_strIPAddress = resp.m_strIPAddress;
                scan.m_strGateway = resp.m_strGatewayAddress;
                scan.m_strSubnetMask = resp.m_strSubnetMask;
            }
            catch (SocketException socketException)
            {
                // Timeouts happen every 100 ms while no reply arrives, so they are not logged.
                if (socketException.SocketErrorCode != SocketError.TimedOut)
                    Trace.WriteLine("[EXCEPTION] AutoScanClient.Receive_AutoScanPacket : " + socketException.Message);
                return null;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[EXCEPTION] AutoScanClient.Receive_AutoScanPacket : " + ex.Message);
                return null;
            }

            return scan;
        }

        private bool CheckIpScanInfo(DeviceIpScan scan)
        {
            if (scan.m_strIPAddress != "127.0.0.1")
                return true;

            List<string> macs = CommUtil.GetMacAddressList();
            string macIp = "";

            if (macs.Count == 0)
                return true;

            macIp = Config.MacAddress;
            if (macIp.Length != 0)
            {
                // This comparison ignores case. The loop below compares case-sensitively.
                if (macIp.ToUpper() == scan.m_strMACAddress.ToUpper())
                    return true;
            }

            foreach (string mac in macs)
            {
                if (mac == scan.m_strMACAddress)
                    return true;
            }

            return false;
        }
    }
}
