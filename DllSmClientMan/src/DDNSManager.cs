/*
 * Keeps a DDNS registration alive from a one-shot timer. ServiceStart arms the timer after one
 * second, and each callback re-arms it for three minutes while the service is started. On each
 * tick, when m_nUseDDNS is non-zero, RegisterURL sends a DIRREGISTER message over TCP to the
 * configured DDNS server until one is accepted, then sends DIRALIVE messages instead, and goes
 * back to registering when an alive is refused. Every exchange opens a new socket, sends one
 * request, reads one reply into the same buffer and closes, all under a lock shared by every
 * instance. Results go back to SmClientMan through UpdateDdnsStatus and UpdateWanAddress, and each
 * method returns an int status code.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using cs_weldelor = mediaserver.weldelor;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace DllSmClientMan 
{
    /// <summary>
    /// Callers set the settings through a constructor or SetDdnsInfo before ServiceStart; Dispose
    /// stops the timer the same way ServiceStop does.
    /// </summary>
    class DdnsManager : IDisposable
    {
        /// <summary>
        /// Static, so this lock serializes the socket exchanges of every DdnsManager in the
        /// process, not only this instance's; each exchange enters it inside try and exits it in
        /// finally.
        /// </summary>
        protected static object m_objLock = new object();
        protected cs_weldelor.log.Log log = cs_weldelor.log.Logs.GET(typeof(DdnsManager));

        /// <summary>
        /// TCP port of the DDNS server for both DIRREGISTER and DIRALIVE; it is also passed to
        /// DalbeRexDDNS.GetAddress.
        /// </summary>
        const int DDNS_REGI_PORT = 7016;
        // The DDNS server hosts come from config.ini (DDNS_URL, DDNS_REGISTER_HOST, DDNS_DYNDNS_HOST,
        // DDNS_NOIP_HOST, DDNS_CHANGEIP_HOST); unset, the built-in names are used.

        protected SmClientMan m_SmClientMan = null;
        /// <summary>
        /// When this is null, sockets are not bound and the OS picks the local interface; its port
        /// is 0, so each bind gets a fresh ephemeral port.
        /// </summary>
        protected EndPoint m_LocalEP = null;		// 소켓을 바인드할 NIC

        /// <summary>
        /// ServiceStop clears this first, so a callback already running does not re-arm the timer
        /// in its finally block.
        /// </summary>
        protected bool m_isStart = false;
        protected Timer m_Timer = null;
        /// <summary>
        /// Stays false until a DIRREGISTER gets a 200 OK reply; while true, RegisterURL sends
        /// DIRALIVE instead, and a refused alive sets it back to false so the next tick registers
        /// again.
        /// </summary>
        protected bool m_bConnectedDalbeRex = false;
        protected static string m_strSubDDNSIP;
        /// <summary>
        /// Refreshed by every DIRREGISTER and reused by DIRALIVE, which looks the address up itself
        /// only while this is still null.
        /// </summary>
        protected string m_strLocalIP = null;
        protected DDNSInfo m_DDNSInfo = null;

        /// <summary>
        /// Last address passed to UpdateWanAddress; ServiceStart resets it to empty, so the first
        /// accepted alive after a start reports any non-empty address.
        /// </summary>
        protected string m_strWANAddress = null;

        /// <summary>
        /// Keeps Info as given, without copying it, so later changes to that object reach the next
        /// message. A non-null strNicAddress must parse as an IP address, or IPAddress.Parse throws
        /// here.
        /// </summary>
        public DdnsManager(SmClientMan smClientMan, DDNSInfo Info, string strNicAddress)
        {
            m_SmClientMan = smClientMan;
            m_DDNSInfo = Info;
            if(null != strNicAddress)
            {
                m_LocalEP = new IPEndPoint(IPAddress.Parse(strNicAddress), 0);
            }
        }

		/// <summary>
		/// Starts from DDNSInfo defaults, so m_nUseDDNS is 0 and nothing is sent until SetDdnsInfo
		/// supplies settings; sockets are left unbound.
		/// </summary>
		public DdnsManager(SmClientMan smClientMan) 
        {
            m_DDNSInfo = null;
            m_SmClientMan = smClientMan;
			m_DDNSInfo = new DDNSInfo();
            m_DDNSInfo.m_nUpdateDuration = 5;
		}

        /// <summary>
        /// Only the managed path stops the service; with disposing false nothing is done.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ServiceStop();
            }
        }

        public void Dispose() 
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stopping first means a second call does not leave two timers running. The timer is
        /// one-shot (period 0): its first tick comes after 1000 ms, and the callback schedules each
        /// later tick itself, so ticks never overlap.
        /// </summary>
        public int ServiceStart()
        {
            this.ServiceStop();

            m_isStart = true;
            m_strWANAddress = "";
            m_Timer = new Timer(new TimerCallback(OnTimerRegisterDDNS), this, 1000, 0);

            log.info("DdnsManager::StartService");
            return 0;
        }

        /// <summary>
        /// When no timer exists this only clears m_isStart, which lets ServiceStart and Dispose
        /// call it unconditionally.
        /// </summary>
        public int ServiceStop()
        {
            m_isStart = false;
            if (m_Timer != null)
            {
                m_Timer.Change(0, 0);   // 중지 시키고
                AutoResetEvent monitorEvent = new AutoResetEvent(false); 
                // Dispose(WaitHandle) signals monitorEvent once a callback still running has
                // finished. The wait gives up after 5000 ms, so a tick stuck in a slow connect can
                // outlive the stop; its finally then sees m_isStart false and does not re-arm.
                m_Timer.Dispose(monitorEvent);
                monitorEvent.WaitOne(5000, false);
                monitorEvent.Dispose(); 
                m_Timer = null;
            }
            return 0;
        }

        /**
         * @fn         : OnTimerRegisterDDNS
         * @brief      : timer에 의해 ddns에 재등록을 한다.
         * @param      : state
         */
        public void OnTimerRegisterDDNS(object state)
        {
            // The next tick comes 180000 ms after this one finishes, not after it started, because
            // the timer is re-armed only in finally.
            int elapsed = 180000; // 3분주기
            try
            {
                // With DDNS turned off the tick still re-arms, so turning m_nUseDDNS on through
                // SetDdnsInfo takes effect within one period.
                if (m_isStart && m_DDNSInfo.m_nUseDDNS != 0)
                    this.RegisterURL();
            }
            catch (Exception e)
            {
                // Exceptions go to Trace and are dropped, so the finally block can still schedule
                // the next tick; the status code from RegisterURL is not used here.
                Trace.WriteLine("[EXCEPTION] DdnsManager::OnTimerRegisterDDNS : " + e.Message);
            }
            finally
            {
                if (m_isStart)
                {
                    if(m_Timer != null)
                        m_Timer.Change(elapsed, 0);
                }
            }
        }

        /// <summary>
        /// Returns -1 when no settings exist; otherwise it returns the code of whichever exchange
        /// m_bConnectedDalbeRex selects, where 0 means accepted.
        /// </summary>
        public int RegisterURL()
        {
            int nRet;
            if (this.m_DDNSInfo == null)
            {
                return -1;
            }

            if (this.m_bConnectedDalbeRex)
            {
                // DalbeRex DDNS라 자기 자신의 Address가 바꼈는지를 체크해야해서
                // ALIVE 메세지 INTERVAL을 체크하는 것이 필요
                nRet = this.ALiveURLIPolisDDNS();
            }
            else
            {
                nRet = this.RegisterURLIPolisDDNS();
            }
            return nRet;
        }

        public bool GetConnectedDalbeRex()
        {
            return this.m_bConnectedDalbeRex;
        }

        public void SetConnectedDalbeRex(bool b)
        {
            this.m_bConnectedDalbeRex = b;
        }

        /// <summary>
        /// Returns the live object, not a copy, so changes made through it affect the next message
        /// sent.
        /// </summary>
        public DDNSInfo GetDdnsInfo()
        {
            return this.m_DDNSInfo;
        }

        /// <summary>
        /// Stores a copy, so later edits by the caller to info do not reach the timer thread; a
        /// null info throws NullReferenceException at Copy.
        /// </summary>
        public void SetDdnsInfo(DDNSInfo info)
        {
            this.m_DDNSInfo = info.Copy();
        }

        /// <summary>
        /// Returns 0 on a 200 OK reply, 4116 when the server reports no such ID, 65535 for any
        /// other reply and 513 when any step throws. If Send or Receive yields no bytes, nRet stays
        /// 0 and m_bConnectedDalbeRex keeps its value.
        /// </summary>
        public int RegisterURLIPolisDDNS()
        {
            // DalbeRex DDNS 서버에 등록
            Socket sRegister = null;
            byte[] data = new byte[256];
            int nRet = 0;

            // Looks up the local address on every registration, so a changed NIC address is sent
            // each time the manager re-registers.
            this.m_strLocalIP = this.GetCurrentIpAddress();
            // The ID line carries m_strHostName, not m_strID, and the MAC address fills both
            // SERIAL and MAC; the indices {0} to {6} in strFormat follow this order.
            object[] MajorParamList = { m_DDNSInfo.m_strHostName, m_DDNSInfo.m_strPassword, m_strLocalIP,
                                        m_DDNSInfo.m_strMACAddress, m_DDNSInfo.m_nHTTPPort, m_DDNSInfo.m_nControlPort, 
                                        m_DDNSInfo.m_strMACAddress };

            String strFormat = "DIRREGISTER BMSP/0.3 \r\n"
                                + "ID:{0}\r\nPASSWORD:{1}\r\nIP:{2}\r\nSERIAL:{3}\r\n"
                                + "PUBLICOPEN:YES\r\nNETTYPE:NET\r\nHTTP_PORT:{4}\r\nSTREAM_PORT:{5}\r\nPLATFORM:SSM-MediaGateway\r\n"
                                + "MAC:{6}\r\nDEVNAME:SSM-MediaGateway\r\n\r\n\r\n";
            String strSend = string.Format(strFormat, MajorParamList);
            // Grows the buffer past 256 bytes when the message needs it, so the copy below fits,
            // and the reply gets that much room.
            data = new byte[Math.Max(data.Length, System.Text.Encoding.Default.GetByteCount(strSend))];

            // Clones the parameter array so that only the logged text shows the password as ****;
            // MajorParamList and strSend keep the real value.
            object[] LogParamList = (object[])MajorParamList.Clone();
            LogParamList[1] = "****";
            log.info(string.Format(strFormat, LogParamList));
            try
            {
                System.Threading.Monitor.Enter(m_objLock);
                // StringToHGlobalAnsi yields the ANSI bytes of strSend, and the number copied is
                // its byte count in Encoding.Default; the global memory is freed right after the
                // copy.
                IntPtr strPtrRegister = Marshal.StringToHGlobalAnsi(strSend);
                Marshal.Copy(strPtrRegister, data, 0, System.Text.Encoding.Default.GetByteCount(strSend));
                Marshal.FreeHGlobal(strPtrRegister);

                sRegister = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                EndPoint LocalEP = this.m_LocalEP;
                if (LocalEP != null)
                {
                    sRegister.Bind(LocalEP);
                }
                sRegister.Connect(SystemConfig.GetValue("DDNS_URL", DEF_VALUE.DDNS_URL), DDNS_REGI_PORT);
                // One Send and one Receive: the reply must arrive in a single read, and it
                // overwrites the request bytes at the front of the same buffer.
                if (sRegister.Send(data, System.Text.Encoding.Default.GetByteCount(strSend), SocketFlags.None) > 0 &&
                    sRegister.Receive(data, data.Length, SocketFlags.None) > 0)
                {
                    // The whole buffer is decoded, including bytes left past the reply, and the
                    // checks below search it with Contains, so the reply text may sit anywhere in
                    // it.
                    String strRecv = System.Text.Encoding.Default.GetString(data);

                    if (strRecv.Contains("BMSP/0.3 200 OK"))
                    {
                        nRet = 0;
                        // The next ticks switch to DIRALIVE, and SmClientMan is told status 200
                        // with the host name.
                        this.m_bConnectedDalbeRex = true;
                        m_SmClientMan.UpdateDdnsStatus(200, m_DDNSInfo.m_strHostName);
                    }
                    else if (strRecv.Contains("BMSP/0.3 400 No ID Exist"))
                    {
                        nRet = 4116;  // ID doesn't exist from dms_agent
                        this.m_bConnectedDalbeRex = false;
                    }
                    else
                    {
                        nRet = 65535;
                        this.m_bConnectedDalbeRex = false;
                    }
                    object[] paramList = { nRet };
                    log.debugf("DdnsManager::RegisterDalbeRexDDNS [{0}] ", paramList);
                }
            }
            catch (Exception ex)
            {
                this.log.exception(ex);
                nRet = 513;
            }
            finally
            {
                if (sRegister != null)
                {
                    sRegister.Close();
                }
                // Runs even when Connect throws, so the shared lock is released and the socket
                // closed on every path.
                System.Threading.Monitor.Exit(m_objLock);
            }
            return nRet;
        }

        /// <summary>
        /// Sends the host name as a fixed 48-byte block padded with zeros and only checks that 4
        /// bytes come back, without reading them. It returns 1024 when fewer than 48 bytes are
        /// sent, 1025 when the reply is not 4 bytes, 513 on any exception, and 0 otherwise.
        /// </summary>
        protected int RegisterURLQuavilorDDNS()
        {
            // 현재는 사용하지 않음
            Socket socket = null;
            int n;
            int nRet = 0;
            byte[] data = new byte[48];
            try
            {
                Monitor.Enter(m_objLock);
                IntPtr pBytes = Marshal.StringToHGlobalAnsi(m_DDNSInfo.m_strHostName);
                // A host name longer than 48 bytes makes Marshal.Copy throw, which ends in 513.
                Marshal.Copy(pBytes, data, 0, System.Text.Encoding.Default.GetByteCount(m_DDNSInfo.m_strHostName));
                Marshal.FreeHGlobal(pBytes);

                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                EndPoint LocalEP = this.m_LocalEP;
                if (LocalEP != null)
                {
                    socket.Bind(LocalEP);
                }
                socket.Connect(SystemConfig.GetValue("DDNS_REGISTER_HOST", "ddns-register.example"), 20003);

                n = socket.Send(data);
                if (n == 48)
                {
                    n = socket.Receive(data, 4, SocketFlags.None);
                    if (n != 4)
                    {
                        nRet = 1025;
                        object[] paramList = { nRet };
                        log.infof("DdnsManager::RegisterQuavilorDDNS [{0}] ", paramList);
                    }
                }
                else
                {
                    nRet = 1024;
                    object[] objArray2 = { nRet };
                    log.infof("DdnsManager::RegisterQuavilorDDNS [{0}] ", objArray2);
                }
            }
            catch (Exception ex)
            {
                this.log.exception(ex);
                nRet = 513;
            }
            finally
            {
                if (socket != null)
                    socket.Close();
                Monitor.Exit(m_objLock);
            }
            return nRet;
        }

        /// <summary>
        /// Sends an HTTP GET to the update path, with Basic authorization built from m_strID and
        /// m_strPassword, then maps the reply to a code: 516 when the first 15 characters are not a
        /// 200 OK status line, 0 for good or nochg at the start of a line, 516 for badauth, 517 for
        /// abuse and 65535 for any other body.
        /// </summary>
        protected int RegisterURLDynDnsDDNS()
        {
            // 현재는 사용하지 않음
            Socket socket = null;
            // Request and reply share this 1024-byte buffer; a request longer than that makes
            // Marshal.Copy throw, and the call returns 513.
            byte[] data = new byte[0x400];
            DDNSInfo info = this.m_DDNSInfo;
            // The credentials are joined as ID:password and encoded from UTF-8 for the Basic
            // scheme.
            string s = Base64Encode(string.Format("{0}:{1}", info.m_strID, info.m_strPassword));
            int nRet = 0;
            int nSend = 0;
            string strSend = string.Format("GET /nic/update?system=dyndns&hostname={0}&wildcard=NOCHG&mx=NOCHG&backmx=NOCHG&offline=NO HTTP/1.1\r\nHost: {1}\r\nAuthorization: Basic {2}\r\nUser-Agent: myclient/1.0 me@null.net\r\nConnection: close\r\nPragma: no-cache\r\n\r\n", m_DDNSInfo.m_strHostName, "members.dyndns.org", s);
            try
            {
                Monitor.Enter(m_objLock);
                IntPtr ptr = Marshal.StringToHGlobalAnsi(strSend);
                Marshal.Copy(ptr, data, 0, System.Text.Encoding.Default.GetByteCount(strSend));
                Marshal.FreeHGlobal(ptr);

                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                EndPoint LocalEP = this.m_LocalEP;
                if (LocalEP != null)
                {
                    socket.Bind(LocalEP);
                }
                socket.Connect(SystemConfig.GetValue("DDNS_DYNDNS_HOST", "members.dyndns.org"), 80);
                nSend = socket.Send(data, System.Text.Encoding.Default.GetByteCount(strSend), SocketFlags.None);
                if (nSend > 0)
                {
                    nSend = socket.Receive(data, data.Length, SocketFlags.None);
                    if (nSend > 0)
                    {
                        strSend = System.Text.Encoding.Default.GetString(data);
                        // string.Compare over 15 characters tests for the status line at the very
                        // start of the decoded buffer, in either HTTP version.
                        if ((string.Compare(strSend, 0, "HTTP/1.1 200 OK", 0, 15) != 0) &&
                            (string.Compare(strSend, 0, "HTTP/1.0 200 OK", 0, 15) != 0))
                        {
                            nRet = 516;
                            object[] objArray2 = { nRet };
                            log.infof("DdnsManager::RegisterURLDynDnsDDNS [{0}_1] ", objArray2);
                        }
                        else if (strSend.Contains("401 Authorization Required"))
                        {
                            nRet = 516;
                            object[] objArray3 = { nRet };
                            log.infof("DdnsManager::RegisterURLDynDnsDDNS [{0}_2] ", objArray3);
                        }
                        else
                        {
                            int nRetVal;
                            // The leading \n ties each keyword to the start of a line in the body;
                            // the checks run in this order, and the first match wins.
                            if (strSend.Contains("\ngood"))
                            {
                                nRetVal = 0;
                            }
                            else
                            {
                                if (strSend.Contains("\nnochg"))
                                {
                                    nRetVal = 0;
                                }
                                else
                                {
                                    if (strSend.Contains("\nbadauth"))
                                    {
                                        nRetVal = 516;
                                    }
                                    else
                                    {
                                        nRetVal = strSend.Contains("\nabuse") ? 517 : 65535;
                                    }
                                }
                            }
                            nRet = nRetVal;
                            object[] objArray4 = { nRetVal };
                            log.infof("DdnsManager::RegisterURLDynDnsDDNS [{0}_3] ", objArray4);
                        }
                    }
                    else
                    {
                        // 1025 means the request was sent but Receive returned no bytes; 1024
                        // below means Send returned no bytes.
                        nRet = 1025;
                        object[] objArray5 = { nRet };
                        log.debugf("DdnsManager::RegisterURLDynDnsDDNS [{0}] ", objArray5);
                    }
                }
                else
                {
                    nRet = 1024;
                    object[] objArray6 = { nRet };
                    log.debugf("DdnsManager::RegisterURLDynDnsDDNS [{0}] ", objArray6);
                }
            }
            catch (Exception exception1)
            {
                this.log.exception(exception1);
                nRet = 513;
            }
            finally
            {
                if (socket != null)
                    socket.Close();
                Monitor.Exit(m_objLock);
            }
            return nRet;
        }

        /// <summary>
        /// Follows the flow of RegisterURLDynDnsDDNS, but the credentials go in the query string
        /// rather than an Authorization header, and the body is searched for status=N markers.
        /// </summary>
        protected int RegisterURLNoIpDDNS()
        {
            // 현재는 사용하지 않음
            Socket socket = null;
            byte[] data = new byte[0x400];
            string strSend;
            int nRet = 0;
            // Order matters: {0} is the ID, {1} the password, {2} the host name and {3} the Host
            // header value.
            object[] paramList = { m_DDNSInfo.m_strID, m_DDNSInfo.m_strPassword, m_DDNSInfo.m_strHostName, "dynupdate.no-ip.com" };
            strSend = string.Format("GET /update.php?username={0}&pass={1}&host={2} HTTP/1.1\r\nHost: {3}\r\nUser-Agent: myclient/1.0 me@null.net\r\nConnection: close\r\nPragma: no-cache\r\n\r\n", paramList);
            try
            {
                Monitor.Enter(m_objLock);
                IntPtr ptr = Marshal.StringToHGlobalAnsi(strSend);
                Marshal.Copy(ptr, data, 0, System.Text.Encoding.Default.GetByteCount(strSend));
                Marshal.FreeHGlobal(ptr);
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                EndPoint LocalEP = this.m_LocalEP;
                if (LocalEP != null)
                {
                    socket.Bind(LocalEP);
                }
                socket.Connect(SystemConfig.GetValue("DDNS_NOIP_HOST", "dynupdate.no-ip.com"), 80);
                if (socket.Send(data, System.Text.Encoding.Default.GetByteCount(strSend), SocketFlags.None) > 0)
                {
                    if (socket.Receive(data, data.Length, SocketFlags.None) > 0)
                    {
                        strSend = System.Text.Encoding.Default.GetString(data);
                        if ((string.Compare(strSend, 0, "HTTP/1.1 200 OK", 0, 15) != 0) &&
                            (string.Compare(strSend, 0, "HTTP/1.0 200 OK", 0, 15) != 0))
                        {
                            nRet = 516;
                            object[] objArray2 = { nRet };
                            log.infof("DdnsManager::RegisterURLNoIpDDNS [{0}_1] ", objArray2);
                        }
                        else if (strSend.Contains("401 Authorization Required"))
                        {
                            nRet = 516;
                            object[] objArray3 = { nRet };
                            log.infof("DdnsManager::RegisterURLNoIpDDNS [{0}_2] ", objArray3);
                        }
                        else
                        {
                            int nRetVal;
                            // Markers are tested from status=0 upward with Contains: 0 and 1 give
                            // 0, 2 to 4 give 516, 6 gives 517, and 5 or no marker gives 65535.
                            if (strSend.Contains("status=0"))
                            {
                                nRetVal = 0;
                            }
                            else
                            {
                                if (strSend.Contains("status=1"))
                                {
                                    nRetVal = 0;
                                }
                                else
                                {
                                    if (strSend.Contains("status=2"))
                                    {
                                        nRetVal = 516;
                                    }
                                    else
                                    {
                                        if (strSend.Contains("status=3"))
                                        {
                                            nRetVal = 516;
                                        }
                                        else
                                        {
                                            if (strSend.Contains("status=4"))
                                            {
                                                nRetVal = 516;
                                            }
                                            else
                                            {
                                                nRetVal = strSend.Contains("status=6") ? 517 : 65535;
                                            }
                                        }
                                    }
                                }
                            }
                            nRet = nRetVal;
                            object[] objArray4 = { nRetVal };
                            log.infof("DdnsManager::RegisterURLNoIpDDNS [{0}_3] ", objArray4);
                        }
                    }
                    else
                    {
                        nRet = 1025;
                        object[] objArray5 = { nRet };
                        log.infof("DdnsManager::RegisterURLNoIpDDNS [{0}] ", objArray5);
                    }
                }
                else
                {
                    nRet = 1024;
                    object[] objArray6 = { nRet };
                    log.debugf("DdnsManager::RegisterURLNoIpDDNS [{0}] ", objArray6);
                }
            }
            catch (Exception ex)
            {
                this.log.exception(ex);
                nRet = 513;
            }
            finally
            {
                if (socket != null)
                    socket.Close();
                Monitor.Exit(m_objLock);
            }
            return nRet;
        }

        /// <summary>
        /// Success needs the first 30 characters to read HTTP/1.x 200 Successful Update; a 401
        /// Access Denied line anywhere gives 516, and any other reply gives 65535. Only failures
        /// are logged.
        /// </summary>
        protected int RegisterURLChangeIpDDNS()
        {
            // 현재는 사용하지 않음
            Socket socket = null;
            byte[] data = new byte[0x400];
            string strSend;
            int nRet = 0;
            DDNSInfo info = this.m_DDNSInfo;
            string s = Base64Encode(string.Format("{0}:{1}", info.m_strID, info.m_strPassword));
            strSend = string.Format("GET https://changeip.com/nic/update?hostname={0}&backupMX=  HTTP/1.1\r\nHost: {1}\r\nAuthorization: Basic {2}\r\nUser-Agent: myclient/1.0 me@null.net\r\nConnection: close\r\nPragma: no-cache\r\n\r\n", m_DDNSInfo.m_strHostName, "www.changeip.com", s);
            try
            {
                Monitor.Enter(m_objLock);
                IntPtr ptr = Marshal.StringToHGlobalAnsi(strSend);
                Marshal.Copy(ptr, data, 0, System.Text.Encoding.Default.GetByteCount(strSend));
                Marshal.FreeHGlobal(ptr);

                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                EndPoint LocalEP = this.m_LocalEP;
                if (LocalEP != null)
                {
                    socket.Bind(LocalEP);
                }
                socket.Connect(SystemConfig.GetValue("DDNS_CHANGEIP_HOST", "www.changeip.com"), 80);

                if (socket.Send(data, System.Text.Encoding.Default.GetByteCount(strSend), SocketFlags.None) > 0)
                {
                    if (socket.Receive(data, data.Length, SocketFlags.None) > 0)
                    {
                        strSend = System.Text.Encoding.Default.GetString(data);
                        // 30 is the exact length of "HTTP/1.1 200 Successful Update", so the whole
                        // status line must match.
                        if ((string.Compare(strSend, 0, "HTTP/1.1 200 Successful Update", 0, 30) == 0) ||
                            (string.Compare(strSend, 0, "HTTP/1.0 200 Successful Update", 0, 30) == 0))
                        {
                            nRet = 0;
                        }
                        else if (strSend.Contains("HTTP/1.1 401 Access Denied"))
                        {
                            nRet = 516;
                            object[] objArray2 = { nRet };
                            log.infof("DdnsManager::RegisterURLChangeIpDDNS [{0}] ", objArray2);
                        }
                        else
                        {
                            nRet = 65535;
                            object[] objArray3 = { nRet };
                            log.infof("DdnsManager::RegisterURLChangeIpDDNS [{0}] ", objArray3);
                        }
                    }
                    else
                    {
                        nRet = 1025;
                        object[] objArray4 = { nRet };
                        log.infof("DdnsManager::RegisterURLChangeIpDDNS [{0}] ", objArray4);
                    }
                }
                else
                {
                    nRet = 1024;
                    object[] objArray5 = { nRet };
                    log.infof("DdnsManager::RegisterURLChangeIpDDNS [{0}] ", objArray5);
                }
            }
            catch (Exception ex)
            {
                this.log.exception(ex);
                nRet = 513;
            }
            finally
            {
                if (socket != null)
                    socket.Close();
                Monitor.Exit(m_objLock);
            }
            return nRet;
        }

        /// <summary>
        /// Sends DIRALIVE for the registered host name. On 200 OK it asks DalbeRexDDNS.GetAddress
        /// for that name's Address and, when this differs from m_strWANAddress, stores and reports
        /// it. On a 400 or any other reply it clears m_bConnectedDalbeRex and reports status 400.
        /// It returns 0, 65535, or 513 on an exception; a reply of no bytes leaves 0 and changes
        /// nothing.
        /// </summary>
        protected int ALiveURLIPolisDDNS()
        {
            // DalbeRex DDNS 서버에 Alive 메세지 전송
            Socket sRegister = null;
            // Fixed at 256 bytes here, unlike the register path; a longer message makes
            // Marshal.Copy throw and gives 513.
            byte[] data = new byte[256];
            int nRet = 0;
            DalbeRexInfo DalbeRexDDNSInfo = null;

            // Reuses the address from the last DIRREGISTER and looks one up only when none is
            // cached.
            if (m_strLocalIP == null)
                m_strLocalIP = this.GetCurrentIpAddress();

            DDNSInfo info = this.m_DDNSInfo;


            // The ID line again carries m_strHostName, matching the ID sent in DIRREGISTER.
            String strSend = string.Format("DIRALIVE BMSP/0.3 \r\nID:{0}\r\nIP:{1}\r\nHTTP_PORT:{2}\r\nPLATFORM:SSM-MediaGateway\r\n\r\n",
                    info.m_strHostName, m_strLocalIP, info.m_nHTTPPort);


            // This message holds no password, so it is logged exactly as sent.
            log.info(strSend);
            try
            {
                System.Threading.Monitor.Enter(m_objLock);
                IntPtr strPtrRegister = Marshal.StringToHGlobalAnsi(strSend);
                Marshal.Copy(strPtrRegister, data, 0, System.Text.Encoding.Default.GetByteCount(strSend));
                Marshal.FreeHGlobal(strPtrRegister);

                sRegister = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                EndPoint LocalEP = this.m_LocalEP;
                if (LocalEP != null)
                {
                    sRegister.Bind(LocalEP);
                }
                sRegister.Connect(SystemConfig.GetValue("DDNS_URL", DEF_VALUE.DDNS_URL), DDNS_REGI_PORT);
                int num = sRegister.Send(data, System.Text.Encoding.Default.GetByteCount(strSend), SocketFlags.None);
                if (num > 0)
                {
                    num = sRegister.Receive(data, data.Length, SocketFlags.None);
                    if (num > 0)
                    {
                        strSend = System.Text.Encoding.Default.GetString(data);
                        if (strSend.Contains("BMSP/0.3 200 OK"))
                        {
                            nRet = 0;
                            object[] MajorParamList = { 0 };
                            log.infof("DdnsManager::ALiveDalbeRexDDNS " + 0, MajorParamList);
                            // Called while the shared lock is still held, so other exchanges wait
                            // for this lookup too.
                            DalbeRexDDNSInfo = DalbeRexDDNS.GetAddress(DDNS_REGI_PORT, this.m_DDNSInfo.m_strHostName);

                            if (DalbeRexDDNSInfo.Address != m_strWANAddress)
                            {
                                object[] MajorParamList2 = { DalbeRexDDNSInfo.Address, m_strWANAddress };
                                log.infof("DdnsManager::ALiveDalbeRexDDNS DalbeRexDDNSIP({0}) PreviousIP({1})", MajorParamList2);

                                String strAddress = DalbeRexDDNSInfo.Address;
                                this.m_strWANAddress = strAddress;
                                this.m_SmClientMan.UpdateWanAddress(strAddress);
                            }
                        }
                        else if (strSend.Contains("BMSP/0.3 400"))
                        {
                            nRet = 65535;
                            this.m_bConnectedDalbeRex = false;
                            // The two refusal branches act alike and differ only in their log
                            // text.
                            this.m_SmClientMan.UpdateDdnsStatus(400, m_DDNSInfo.m_strHostName);
                            object[] paramList2 = { nRet };
                            log.infof("DdnsManager::ALiveDalbeRexDDNS No ID Exist " + nRet, paramList2);
                        }
                        else
                        {
                            nRet = 65535;
                            this.m_bConnectedDalbeRex = false;
                            this.m_SmClientMan.UpdateDdnsStatus(400, m_DDNSInfo.m_strHostName);
                            object[] paramList2 = { nRet };
                            log.infof("DdnsManager::ALiveDalbeRexDDNS " + nRet, paramList2);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.log.exception(ex);
                nRet = 513;
            }
            finally
            {
                if (sRegister != null)
                {
                    sRegister.Close();
                }
                System.Threading.Monitor.Exit(m_objLock);
            }
            return nRet;
        }

        protected string GetCurrentIpAddress() 
        {
            String strRet;
            string strMgIf = SystemConfig.GetValue("MGNIC1", "Any Address");

            if ((strMgIf == "Any Address") || (strMgIf.Length == 0))
            {
                strRet = "127.0.0.1";
                List<string> ipList = CommUtil.GetIPAddressList();
                for (int i = 0; i < ipList.Count; ++i)
                {
                    strRet = ipList[i];
                    if (strRet != "0.0.0.0")
                        break;
                }
            }
            else
            {
                if (strMgIf.Contains(".") == true)
                    strRet = strMgIf;
                else
                {
                    strRet = CommUtil.GetIPAddressFromMac(strMgIf);
                }
            }
            return strRet;
        }

        /// <summary>
        /// Encodes the UTF-8 bytes of str as Base64; the Basic authorization headers above are
        /// built with it.
        /// </summary>
        public static string Base64Encode(string str)
        {
            return (Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str)));
        }

        /// <summary>
        /// Reverses Base64Encode; input that is not valid Base64 makes Convert.FromBase64String
        /// throw FormatException.
        /// </summary>
        public static string Base64Decode(string str)
        {
            Decoder utf8Decode = new UTF8Encoding().GetDecoder();
            byte[] todecode_byte = Convert.FromBase64String(str);
            // Counts the characters first, so the array is sized exactly before GetChars fills it.
            int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
            char[] decoded_char = new char[charCount];
            utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
            return new String(decoded_char);
        }
    }
}
