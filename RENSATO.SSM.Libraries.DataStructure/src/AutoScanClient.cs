/*
 * Runs a UDP broadcast discovery. Start records the channel type and a receive budget in
 * milliseconds, then arms a one-shot timer that broadcasts a scan request to that channel's server
 * port and starts a thread that listens for replies on a fixed client port. The timer re-arms
 * itself every two seconds while the budget allows, and the receive thread counts that same budget
 * down from tick deltas, so m_nRecvTimeOut paces both sides and reaching zero ends the scan. Each
 * reply is unpacked from the marshalled packet layout, filtered by CheckIpScanInfo and raised
 * through OnEvent as a DEVICE_AUTOSCAN event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Network;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// 서비스 및 디바이스 AutoScan 처리를 위한 클래스
    /// </summary>
    public class AutoScanClient : IDisposable
    {
        // Public delegate member
        public IManager.DeleOnEvent OnEvent;

        // Private member var
        private CHANNEL_TYPE m_nChannelType;                                            // Scan Channel Type
        private Timer m_SendTimer = null;                                               // Send AutoScan data timer
        private int m_nSendCount = 0;                                                   // Timer count
        private Thread m_RecvThread = null;                                             // AutoScan 데이터 수신 thread
        /// <summary>
        /// Remaining receive budget in milliseconds. The receive thread decrements it, the timer
        /// reads it to decide how many more broadcasts fit, and zero stops both.
        /// </summary>
        private int m_nRecvTimeOut = 0;                                                 // Recv TimeOut (milli-second)
        private Socket m_SendSock = null;                                               // Send broadcast socket
        private Socket m_RecvSock = null;                                               // Recv UDP socket

        /// <summary>
        /// Constructor
        /// </summary>
        public AutoScanClient()
        {

        }

        /// <summary>
        /// Dispose() method
        /// </summary>
        public void Dispose()
        {
            // Blocks until a running timer callback has returned and waits up to a second for the
            // receive thread to leave its loop.
            this.Stop();
        }

        /// <summary>
        /// AutoScan을 시작하여 타이머를 동작 시킨다
        /// </summary>
        /// <param name="nUnitType">전송할 Unit Type</param>
        /// <param name="nTimeOut">수신 제한 시간(milli-second)</param>
        public void Start(CHANNEL_TYPE nUnitType, int nTimeOut)
        {
            // Stopping first clears any scan in progress, so the timer is always null below and a
            // new one is created.
            Stop();

            this.m_nChannelType = nUnitType;
            this.m_nRecvTimeOut = nTimeOut;

            if (m_SendTimer == null)
            {
                // A zero period makes the timer one-shot, so the callback re-arms it itself after
                // each send.
                m_SendTimer = new Timer(OnTimer_SendAutoScan, this, 0, 0);
            }

            m_nSendCount = 0;
            m_SendTimer.Change(1, 0);

            if (m_RecvThread == null || m_RecvThread.IsAlive == false)
            {
                m_RecvThread = new Thread(Thread_ReceiveAutoScan);
                m_RecvThread.Start();
            }
        }

        /// <summary>
        /// AutoScan 타이머 및 수신 쓰레드를 종료한다
        /// </summary>
        public void Stop()
        {
            if (m_SendTimer != null)
            {
                // Dispose(WaitHandle) signals only after any callback still executing has
                // returned, so WaitOne ensures no send is in flight when the socket is closed
                // below.
                AutoResetEvent waiHandle = new AutoResetEvent(false);
                m_SendTimer.Dispose(waiHandle);
                waiHandle.WaitOne();
                waiHandle.Close();
            }
            m_SendTimer = null;

            if (m_SendSock != null)
            {
                m_SendSock.Close();
            }
            m_SendSock = null;

            // Zeroing the budget makes the receive loop exit on its next check. Because each
            // ReceiveFrom gives up after 100 ms, this normally happens well within the one-second
            // Join.
            m_nRecvTimeOut = 0;

            if (m_RecvThread != null)
            {
                if (m_RecvThread.Join(1000) == false && m_RecvThread.IsAlive == true)
                {
                    m_RecvThread.Abort();
                    m_RecvThread.Join();
                }
                m_RecvThread = null;
            }

            if (m_RecvSock != null)
            {
                m_RecvSock.Close();
            }
            m_RecvSock = null;
        }

        private void OnTimer_SendAutoScan(object state)
        {
            try
            {
                Send_AutoScanPacket(this.m_nChannelType);
            }
            catch (Exception e)
            {
                Trace.WriteLine("[EXCEPTION] AutoScanClient.OnTimer_SendAutoScan : " + e.Message);
            }
            finally
            {
                if (m_SendTimer != null)
                {
                    int nInterval = 2000;
                    // Recomputed on every tick from the budget the receive thread is spending.
                    // With a 7000 ms timeout, the first tick gives max 3 and count becomes 1. At
                    // about 2 s roughly 5000 remain, so max is 2 and count becomes 2. At about 4 s
                    // roughly 3000 remain, so max is 1 and the timer is parked after three
                    // broadcasts.
                    int nMaxCount = this.m_nRecvTimeOut / nInterval;

                    try
                    {
                        if (m_nSendCount < nMaxCount)
                        {
                            m_nSendCount++;
                            m_SendTimer.Change(nInterval, 0);
                        }
                        else
                        {
                            m_SendTimer.Change(Timeout.Infinite, 0);
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        // Stop disposed the timer while this callback was running.
                    }
                }
            }
        }

        private void Send_AutoScanPacket(CHANNEL_TYPE nChType)
        {
            // Created lazily on the first tick and reused until Stop closes it. The Broadcast
            // option is required to send to 255.255.255.255.
            if (m_SendSock == null)
            {
                m_SendSock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                m_SendSock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            }

            CS_AUTOSCAN_PACKET cs_scan = new CS_AUTOSCAN_PACKET();
            IPEndPoint target_ep = null;
            // Each channel type maps to its own server port and is written into the packet. Any
            // other type returns without sending, though the timer still re-arms.
            switch (nChType)
            {
                case CHANNEL_TYPE.MANAGEMENT_SERVER:
                    cs_scan.m_nUnitType = CHANNEL_TYPE.MANAGEMENT_SERVER;
                    target_ep = new IPEndPoint(IPAddress.Broadcast, (int)DEF_VALUE.AUTOSCAN_SERVER_SM_PORT);
                    break;

                case CHANNEL_TYPE.MEDIA_GATEWAY:
                    cs_scan.m_nUnitType = CHANNEL_TYPE.MEDIA_GATEWAY;
                    target_ep = new IPEndPoint(IPAddress.Broadcast, (int)DEF_VALUE.AUTOSCAN_SERVER_MG_PORT);
                    break;

                case CHANNEL_TYPE.TRANSACTION_SERVER:
                    cs_scan.m_nUnitType = CHANNEL_TYPE.TRANSACTION_SERVER;
                    target_ep = new IPEndPoint(IPAddress.Broadcast, (int)DEF_VALUE.AUTOSCAN_SERVER_TS_PORT);
                    break;

                default:
                    return;
            }

            // Serializes the struct by its marshalled layout: it is copied into unmanaged memory,
            // then into a byte array of exactly the struct's size, which is the datagram sent.
            int nPacketSize = Marshal.SizeOf(typeof(CS_AUTOSCAN_PACKET));
            byte[] packet = new byte[nPacketSize];

            IntPtr p = Marshal.AllocHGlobal(nPacketSize);
            Marshal.StructureToPtr(cs_scan, p, false);
            Marshal.Copy(p, packet, 0, nPacketSize);
            Marshal.FreeHGlobal(p);

            // AutoScan data 전송
            m_SendSock.SendTo(packet, target_ep);
        }

        /// <summary>
        /// AutoScan 데이터를 디바이스에게 수신하는 쓰레드
        /// </summary>
        public void Thread_ReceiveAutoScan(object state)
        {
            try
            {
                // Uses GetTickCount deltas to spend the budget. Unsigned subtraction stays correct
                // across the wraparound of the millisecond counter.
                uint old_time = Win32API.GetTickCount();
                uint curr_time = 0;

                if (m_RecvSock != null)
                {
                    m_RecvSock.Close();
                }

                IPEndPoint recv_ep = new IPEndPoint(IPAddress.Any, (int)DEF_VALUE.AUTOSCAN_CLIENT_MG_PORT);
                m_RecvSock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // ReuseAddress is set before Bind so the port can be bound while another socket
                // already holds it.
                m_RecvSock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                m_RecvSock.Bind(recv_ep);
                // A 100 ms receive timeout keeps ReceiveFrom from blocking, so the loop re-checks
                // the budget, and Stop's zeroing of it, at least that often.
                m_RecvSock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);

                DeviceIpScan recv_scan = null;
                EventObj evt = null;


                while (this.m_nRecvTimeOut > 0)
                {
                    curr_time = Win32API.GetTickCount();

                    if ((recv_scan = Receive_AutoScanPacket()) != null)
                    {
                        // A rejected reply uses continue and skips the budget update below. Since
                        // old_time is left unchanged, that elapsed time is counted on the next
                        // pass.
                        if (CheckIpScanInfo(recv_scan) == false)
                        {
                            continue;
                        }

                        if (m_nChannelType == CHANNEL_TYPE.MANAGEMENT_SERVER)
                        {
                            evt = new EventObj(EVENT_TYPE.DEVICE_AUTOSCAN, SUB_EVENT_TYPE.SSM_DOMAIN);
                        }
                        else if (m_nChannelType == CHANNEL_TYPE.MEDIA_GATEWAY)
                        {
                            evt = new EventObj(EVENT_TYPE.DEVICE_AUTOSCAN, SUB_EVENT_TYPE.MEDIA_GATEWAY);
                        }
                        else if (m_nChannelType == CHANNEL_TYPE.TRANSACTION_SERVER)
                        {
                            evt = new EventObj(EVENT_TYPE.DEVICE_AUTOSCAN, SUB_EVENT_TYPE.TRANSACTION_SERVER);
                        }
                        else
                        {
                            break;
                        }

                        evt.m_lstData.Add(recv_scan);

                        if (OnEvent != null)
                        {
                            OnEvent(evt);
                        }
                    }
                    else
                    {
                        Thread.Sleep(1);
                    }

                    // Example: with old_time 1000 and curr_time 1130, 130 ms is removed from the
                    // budget.
                    m_nRecvTimeOut -= (int)(curr_time - old_time);
                    old_time = curr_time;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[EXCEPTION] AutoScanClient.Thread_ReceiveAutoScan : " + e.Message);
            }
            finally
            {
                // Zeroing here also stops the timer: its next tick computes a maximum of 0 and
                // parks itself.
                m_nRecvTimeOut = 0;

                if (m_RecvSock != null)
                {
                    m_RecvSock.Close();
                }
                m_RecvSock = null;
            }
        }

        private DeviceIpScan Receive_AutoScanPacket()
        {
            EndPoint remote_ep = new IPEndPoint(IPAddress.Any, (int)DEF_VALUE.AUTOSCAN_CLIENT_MG_PORT);
            byte[] packet = new byte[1500];
            DeviceIpScan recv_scan = null;

            try
            {
                int nPacketSize = Marshal.SizeOf(typeof(CS_AUTOSCAN_PACKET));
                int nRecvLen = m_RecvSock.ReceiveFrom(packet, ref remote_ep);

                // Datagrams longer than the struct are dropped. Shorter ones are still parsed,
                // with their missing tail read as zeros from the new buffer.
                if (nRecvLen > nPacketSize)
                {
                    return null;
                }

                IntPtr p = Marshal.AllocHGlobal(nPacketSize);

                Marshal.Copy(packet, 0, p, nPacketSize);

                CS_AUTOSCAN_PACKET recv_packet = (CS_AUTOSCAN_PACKET)Marshal.PtrToStructure(p, typeof(CS_AUTOSCAN_PACKET));
                Marshal.FreeHGlobal(p);
                recv_scan = new DeviceIpScan();

                recv_scan.m_nUnitType = recv_packet.m_nUnitType;
                recv_scan.m_nPort = (ushort)recv_packet.m_nPort;
                recv_scan.ParentUuid = recv_packet.m_ParentUuid;
                recv_scan.Uuid = recv_packet.m_Uuid;
                recv_scan.m_strMACAddress = recv_packet.m_strMACAddress;
                recv_scan.m_strIPAddress = recv_packet.m_strIPAddress;
                recv_scan.m_strGateway = recv_packet.m_strGatewayAddress;
                recv_scan.m_strSubnetMask = recv_packet.m_strSubnetMask;
                recv_scan.m_nDeviceID = ( uint)recv_packet.m_nReserved1;
            }
            catch (SocketException se)
            {
                // A timeout is the normal idle case under the 100 ms receive limit and is not
                // traced; both catch paths return null.
                if (se.SocketErrorCode != SocketError.TimedOut)
                {
                    Trace.WriteLine("[EXCEPTION] AutoScanClient.Receive_AutoScanPacket : " + se.Message);
                }
                return null;
            }
            catch (Exception e)
            {
                Trace.WriteLine("[EXCEPTION] AutoScanClient.Receive_AutoScanPacket : " + e.Message);
                return null;
            }

            return recv_scan;
        }

        /// <summary>
        /// 스캔된 디바이스 정보를 체크한다
        /// </summary>
        /// <param name="scan">스캔된 디바이스 정보</param>
        /// <returns>강제 스캔된 정보이거나 로컬연결서버이면 True, 그렇지 않으면 False</returns>
        private bool CheckIpScanInfo(DeviceIpScan scan)
        {
            // 강제 스캔된 정보
            if (scan.m_strIPAddress != "127.0.0.1")
            {
                // Any reply that does not claim the loopback address is accepted as is; the MAC
                // checks below apply only to 127.0.0.1.
                return true;
            }

            List<string> macs = CommUtil.GetMacAddressList();
            string strMac = "";

            if (macs.Count == 0)
            {
                return true;
            }

            strMac = SystemConfig.GetValue("MacAddress", "");

            // The configured MAC is compared case-insensitively, and an empty setting skips this
            // test.
            if (strMac.Length != 0 && strMac.ToUpper() == scan.m_strMACAddress.ToUpper())
            {
                return true;
            }

            foreach (string mac in macs)
            {
                // This comparison is exact, so letter case must match the list returned by
                // CommUtil.
                if (mac == scan.m_strMACAddress)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
