/*
 * Keeps one framed control connection to a media server, turns typed request objects into JSON
 * packets, and turns incoming packets back into responses and events. Connect or ConnectSSL starts
 * a session, OnConnected sends a login, and OnConnected (on failure) or OnDisConnected call
 * ReConnect, which can switch between WAN and LAN addresses. Request serializes each request,
 * queues a token for it and sends it. IsDoneRecvPacket frames incoming bytes, and OnReceived
 * passes each JSON body to OnResponse, which pops the matching token by sequence ID, or to
 * OnEvent. Results leave only through the delegates given to the constructor and SetSessionEvent,
 * while connectEvent and connectReference keep overlapping connect attempts in order.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Timers;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using Library.Logger;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Network;
using RENSATO.SSM.Libraries.Network;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RENSATO.SSM.Libraries.Xml;
using IManager = RENSATO.SSM.Libraries.DataStructure.IManager;
using Control = RENSATO.SSM.Libraries.DataStructure.Control;
using Channels = RENSATO.SSM.Libraries.DataStructure.Channels;

namespace Services.MediaService
{
    /// <summary>
    /// Control-channel session built on BaseSession, which supplies the socket calls used here
    /// (Connect, ConnectSSL, Close, BeginSend) and calls the overrides below. Expected order of
    /// use: construct, call SetLogInInfo and SetConnectionInfo, register listeners with
    /// SetSessionEvent, then call Connect or ConnectSSL; DisConnect or Dispose stop it.
    /// </summary>
    internal class ControlSession : BaseSession
    {
        /// <summary>
        /// One logger shared by every instance of this class.
        /// </summary>
        static readonly Logger logger = LogConfig.GET(typeof(ControlSession));

        /// <summary>
        /// True from a Connect or ConnectSSL call until DisConnect or Dispose. OnConnected,
        /// OnDisConnected and ReConnect all read it to choose between retrying and giving up, so
        /// clearing it is what ends the reconnect cycle.
        /// </summary>
        private bool        isStarted;
        /// <summary>
        /// Set by ConnectToRegister only for a GET request with SUB_INSTALL_PLAY. While it is
        /// non-null, IsRegistering is true and a failed connect in OnConnected is not retried. It
        /// is public, so anything outside may also set or clear it.
        /// </summary>
        public  RequestObj  registerRequest;
        
        // SESSION Infomation
        public  Guid        systemManagerUuid = Guid.Empty;
        /// <summary>
        /// Domain identifier sent at login. For every domain version except the one checked in
        /// OnConnected it must parse as a Guid, because that path builds DomainUuid with new
        /// Guid(domainGuid).
        /// </summary>
        private string      domainGuid = "";
        /// <summary>
        /// Used only in the LogInMedia login body; the LoginDigest body built for other versions
        /// carries no password.
        /// </summary>
        private string      password = "";
        /// <summary>
        /// Selects the login body format in OnConnected and is also sent inside both formats.
        /// </summary>
        private string      domainVersion = "";

        /// <summary>
        /// When true, GetAddress returns the WAN address if it is longer than 8 characters.
        /// ReConnect flips it between failed attempts and resets it after two minutes.
        /// </summary>
        private bool        useWANAddress;
        /// <summary>
        /// Kept from SetConnectionInfo so ReConnect can restore the starting address choice after
        /// more than 120 seconds of failed attempts.
        /// </summary>
        private bool        useDDNS;
        /// <summary>
        /// LAN address and the fallback of GetAddress. string.Format in SetConnectionInfo turns a
        /// null argument into an empty string, so this is never null after that call.
        /// </summary>
        private string      lanAddress = "";
        /// <summary>
        /// WAN address. GetAddress and ReConnect treat a value of 8 characters or fewer as not
        /// usable.
        /// </summary>
        private string      wanAddress = "";
        /// <summary>
        /// STAT_CONNECTING from a connect call or retry until OnConnected succeeds, then
        /// STAT_CONNECTED; DisConnect resets it to STAT_INIT. ReConnect changes the address only
        /// when this is still STAT_CONNECTING, meaning the previous attempt never connected.
        /// </summary>
        private SESSION_STAT remoteStatus;
        
        private ManualResetEvent exitEvent;
        /// <summary>
        /// Gate between connect attempts. It starts signalled; Connect and ConnectSSL wait on it
        /// and reset it, and OnConnected or DisConnect set it again. A second Connect therefore
        /// blocks until the previous attempt has reported a result or the session has been torn
        /// down.
        /// </summary>
        private ManualResetEvent connectEvent;
        /// <summary>
        /// Count of connect attempts that have not yet finished, always changed under lock(this).
        /// Connect and ConnectSSL add one; a failure or disconnect seen while stopped, and
        /// ReConnect when more than one attempt is pending, take one away; DisConnect sets it to
        /// zero.
        /// </summary>
        private int         connectReference;

        // Delegate
        private IManager.DeleOnResponse Fire_OnResponse;
        /// <summary>
        /// Receives each EventObj built by OnEvent; a null delegate means events are built and
        /// dropped.
        /// </summary>
        private IManager.DeleOnEvent    Fire_OnEvent;
        private IManager.DeleOnMedia    Fire_OnMedia;
        /// <summary>
        /// Called from OnConnected with the socket error code on failure, and with 0 after the
        /// login request has been sent on success.
        /// </summary>
        private DeleOnConnected         Fire_OnConnected;
        /// <summary>
        /// Called first thing in OnDisConnected, before the retry decision.
        /// </summary>
        private DeleOnDisConnected      Fire_OnDisConnected;

        // Request Queue
        private RequestQueue requestQueue;

        // Status
        private uint lastReceiveTick;
        /// <summary>
        /// Tick of the latest connect call, retry or disconnect. ReConnect measures the time since
        /// this value to decide whether to reset the WAN/LAN choice after 120 seconds.
        /// </summary>
        private uint lastReconnectTick;

        /// <summary>
        /// Client model, sent as the client type in both login formats and exposed through
        /// ModelType.
        /// </summary>
        private MODEL_TYPE modelType;

        /// <summary>
        /// Stores identity and the response, event and media callbacks, which stay fixed for the
        /// life of the object. The connect and disconnect listeners are set later through
        /// SetSessionEvent, so they are null until then and each call site checks them.
        /// </summary>
        public ControlSession(STREAM_TYPE nSessType, Guid uuid, 
            IManager.DeleOnResponse _OnResponse,
            IManager.DeleOnEvent _OnEvent,
            IManager.DeleOnMedia _OnMedia, MODEL_TYPE modelType)
        {
            this.modelType = modelType;

            // Kept as uint here; OnConnected narrows it to a ushort STREAM_TYPE for the login body
            // and Key narrows it to a SESSION_TYPE name.
            m_nSessType   = (uint)nSessType;
            m_Uuid        = uuid;
            exitEvent     = new ManualResetEvent(false);
            // Created signalled so the very first Connect does not block in WaitOne.
            connectEvent  = new ManualResetEvent(true);
            requestQueue  = new RequestQueue();

            Fire_OnResponse     = _OnResponse;
            Fire_OnEvent        = _OnEvent;
            Fire_OnMedia        = _OnMedia;
        }

        ~ControlSession()
        {
        }

        public override void Dispose()
        {
            // Cleared before teardown so any OnConnected or OnDisConnected that runs during or
            // after disposal takes the stopped branch and does not call ReConnect.
            isStarted = false;
            base.Dispose();
            if (connectEvent != null)
            {
                // Disposed only after base.Dispose, so the socket is gone before the gate it
                // guards.
                connectEvent.Dispose();
            }
        }

        /// <summary>
        /// Stores the credentials that the next OnConnected puts into the login request.
        /// string.Copy throws ArgumentNullException for a null argument, so callers must pass empty
        /// strings rather than null.
        /// </summary>
        public void SetLogInInfo(string domainGuid, string strPassword, string domainVersion)
        {
            this.domainGuid = string.Copy(domainGuid);
            this.password = string.Copy(strPassword);
            this.domainVersion = string.Copy(domainVersion);
        }

        public string DomainGuid
        {
            get
            {
                return domainGuid;
            }
        }

        public string DomainVersion
        {
            get
            {
                return domainVersion;
            }
        }

        public MODEL_TYPE ModelType
        {
            get 
            {
                return modelType;
            }
        }

        /// <summary>
        /// Stores the LAN and WAN addresses and the port that ReConnect uses later; the first
        /// Connect gets its address from its own argument. The starting address choice follows
        /// bUseDDNS, and the INI setting USE_WAN_FIRST forces it to WAN. Example: bUseDDNS false
        /// with USE_WAN_FIRST set leaves useDDNS false but useWANAddress true, so the first retry
        /// uses the WAN address if it is longer than 8 characters.
        /// </summary>
        public void SetConnectionInfo(string strAddress, string strWANAddress, ushort nPort, bool bUseDDNS)
        {
            // Formatting through "{0}" turns null into an empty string, which keeps the Length
            // checks in GetAddress and ReConnect from failing on null.
            lanAddress = string.Format("{0}", strAddress);
            wanAddress = string.Format("{0}", strWANAddress);
            m_nPort = nPort;
            useDDNS = bUseDDNS;
            // The WAN side is the starting choice only when DDNS is used; ReConnect restores this
            // same choice after its two-minute window.
            useWANAddress = bUseDDNS;

            if (INI_VALUE.USE_WAN_FIRST)
            {
                logger.Infof("[INFO] ConsoleSession.SetConnectionInfo() USE_WAN_FIRST({0}), LAN({1}), WAN({2})", INI_VALUE.USE_WAN_FIRST, strAddress, strWANAddress);
                // Logged before the override so the log shows both addresses that ReConnect may
                // later switch between.
                useWANAddress = true;
            }
        }

        /// <summary>
        /// Keeps the register request only when it is a GET with SUB_INSTALL_PLAY; any other
        /// request leaves registerRequest unchanged. The request itself is not sent here; keeping
        /// it only makes IsRegistering true, which stops OnConnected from retrying a failed
        /// connect.
        /// </summary>
        public int ConnectToRegister(string strAddress, ushort nPort, RequestObj RegReq)
        {
            if (REQ_TYPE.REQ_GET == RegReq.m_nCommand &&
                SUB_REQ_TYPE.SUB_INSTALL_PLAY == RegReq.m_nSubCommand)
            {
                registerRequest = RegReq;
            }
            return Connect(strAddress, nPort);
        }

        /// <summary>
        /// Starts a plain connect. isStarted and STAT_CONNECTING are set first, then the call waits
        /// for the previous attempt through connectEvent, drops stale request tokens, counts this
        /// attempt in connectReference and hands off to BaseSession. The socket result arrives
        /// later in OnConnected; the return value only reports whether the attempt could be
        /// started.
        /// </summary>
        public int Connect(string strAddress, ushort nPort)
        {
            isStarted = true;
            remoteStatus = SESSION_STAT.STAT_CONNECTING;
            // Starts the two-minute window that ReConnect uses for its address reset.
            lastReconnectTick = Win32API.GetTickCount();

            // Returns at once when no attempt is pending, because the event is signalled;
            // otherwise blocks until the pending attempt's OnConnected or a DisConnect sets it.
            connectEvent.WaitOne();
            // Reset right after passing, so the next caller waits until this attempt reports back.
            connectEvent.Reset();
            // Tokens from the previous connection can no longer be answered on the new one, so
            // they are dropped before new requests are queued.
            requestQueue.Clear();
            
            // An empty or all-zero address is only logged; the attempt still goes ahead.
            if (strAddress.Length == 0 || strAddress == "0.0.0.0")
            {
                logger.Errorf("[ERR] ControlSession.Connect() [IP:Port({0}:{1}), MgUUID({2})] : Invalid IP Address", strAddress, nPort, m_Uuid);
            }
            lock (this)
            {
                // Counted under the same lock the callbacks and ConnectReferenceCount use, so the
                // count stays consistent across the socket threads.
                connectReference++;
            }
            logger.Infof("[LOG] ConsoleSession.Connect() [IP:Port({0}:{1}), MgUUID({2})]", strAddress, nPort, m_Uuid);

            // null is passed as the connect state object.
            return base.Connect(strAddress, (int)nPort, null);
        }

        /// <summary>
        /// Same sequence as Connect for an SSL connection, with strHostName passed to the base
        /// call. It runs only when the protocol type is already PTCLTYPE_SSL and otherwise returns
        /// -1 without changing any state. ReConnect sets the protocol type to TCP, so after a retry
        /// this returns -1 until the type is set to SSL again.
        /// </summary>
        public int ConnectSSL(string strAddress, ushort nPort, string strHostName)
        {
            if ( m_nPtclType != PROTOCOL_TYPE.PTCLTYPE_SSL )
            {
                return -1;
            }

            isStarted = true;
            remoteStatus = SESSION_STAT.STAT_CONNECTING;
            lastReconnectTick = Win32API.GetTickCount();

            // Same gate as in Connect: waits for any pending attempt, then closes the gate for
            // this one.
            connectEvent.WaitOne();
            connectEvent.Reset();
            requestQueue.Clear();

            if (strAddress.Length == 0 || strAddress == "0.0.0.0")
            {
                logger.Errorf("[ERR] ControlSession.ConnectSSL() [IP:Port({0}:{1}), MgUUID({2})] : Invalid IP Address", strAddress, nPort, m_Uuid);
            }
            lock (this)
            {
                connectReference++;
            }
            logger.Infof("[LOG] ConsoleSession.ConnectSSL() [IP:Port({0}:{1}), HostName({2}), MgUUID({3})]", strAddress, nPort, strHostName, m_Uuid);

            return base.ConnectSSL(strAddress, (int)nPort, strHostName, null);
        }

        /// <summary>
        /// Stops the session: clears isStarted so the callbacks stop retrying, closes the socket,
        /// optionally waits for pending attempts to drain, then drops queued tokens, releases any
        /// Connect blocked on connectEvent and zeroes the attempt count. Example: with
        /// bCheckDiconnected true and two attempts still counted, it polls 100 times with 10 ms
        /// sleeps, about one second at most, then forces the count to 0 anyway.
        /// </summary>
        public void DisConnect(bool bCheckDiconnected = false)
        {
            // Logged only when a session was running, so repeated calls stay quiet.
            if ( isStarted )
            {
                logger.Infof("[LOG] ControlSession.DisConnect() [IP:Port({0}:{1}), MgUUID({2})] SID({3}) PSID({4})", strAddress, nPort, m_Uuid, nSessID, nParentSessID);
            }
            
            isStarted = false;
            // STAT_INIT rather than STAT_CONNECTING, so a later ReConnect does not treat this stop
            // as a failed attempt when choosing the address.
            remoteStatus = SESSION_STAT.STAT_INIT;

            // Closing with isStarted already false means the resulting OnDisConnected only gives
            // back its attempt count.
            base.Close();
          
            // The count drops as OnDisConnected or OnConnected run their stopped branch; this loop
            // only gives them time to do so.
            if (true == bCheckDiconnected)
            {
                for (int i = 0; i < 100; i++)
                {
                    if (ConnectReferenceCount <= 0)
                    {
                        break;
                    }
                    Thread.Sleep(10);
                }
            }

            // Any tokens queued while the socket was closing are dropped, so no response callback
            // fires for them later.
            requestQueue.Clear();
            // Releases a Connect that is blocked waiting, even if the last attempt never reported
            // back.
            connectEvent.Set();
            // Zeroed whether the wait above finished, timed out or was skipped, so the next
            // Connect counts from 1.
            ConnectReferenceCount = 0;
        }

        /// <summary>
        /// Retry used by OnConnected after a failed connect and by OnDisConnected. It waits about 3
        /// seconds, returns quietly if the session was stopped meanwhile, picks the next address,
        /// drops stale tokens and refuses to open a second socket while another attempt is still
        /// counted. The retry always goes out over TCP to GetAddress() with the stored plain and
        /// SSL ports.
        /// </summary>
        public int ReConnect()
        {
            logger.Infof("[LOG] ConsoleSession.ReConnect() [IP:Port({0}:{1}), MgUUID({2})]", strAddress, nPort, m_Uuid);
            
            uint tickCount = Win32API.GetTickCount();
            // Polls in 5 ms steps instead of one long sleep, so a DisConnect during the pause is
            // noticed within a few milliseconds.
            while (isStarted)
            {
                uint curTicks = Win32API.GetTickCount();
                // GetTickCount is a 32-bit millisecond counter that wraps; a current value below
                // the start means it wrapped, and the wait ends early instead of running for about
                // 49 days.
                if (curTicks < tickCount || curTicks - tickCount >= 3000)
                {
                    break;
                }
                Thread.Sleep(5);
            }

            if (!isStarted)
            {
                // Stopped during the wait: no retry is made and success is returned.
                return REQ_CODE.SUCCESS;
            }

            // Only a previous attempt that never reached STAT_CONNECTED changes the address; after
            // a connection that succeeded and then dropped, the same address is tried again.
            if (remoteStatus == SESSION_STAT.STAT_CONNECTING)
            {
                // More than 120 seconds since the last attempt or disconnect resets the choice to
                // the DDNS default. Example: last attempt at tick 10,000 and now 140,001 gives
                // 130,001 ms, above 120,000, so useWANAddress becomes useDDNS. Unsigned
                // subtraction still gives the true elapsed time across one wrap of the counter.
                if ((Win32API.GetTickCount() - lastReconnectTick) > (120 * 1000))
                {
                    useWANAddress = useDDNS;
                }
                else if ( useWANAddress || wanAddress.Length > 8 && wanAddress != "127.0.0.1" )
                {
                    // && binds tighter than ||, so the flip happens when already on WAN, or when
                    // on LAN and the WAN string is longer than 8 characters and is not the
                    // loopback text. Example: on LAN with an empty WAN string nothing changes and
                    // the LAN address is retried; on WAN the next retry always goes to LAN.
                    useWANAddress = (!useWANAddress);
                }
            }
            // Marks this retry as in progress, so if it fails the check above sees STAT_CONNECTING
            // again and alternates the address.
            remoteStatus = SESSION_STAT.STAT_CONNECTING;
            // Tokens from before the failure cannot be answered on the new socket and are dropped.
            requestQueue.Clear();

            lock (this)
            {
                // Another attempt is still counted: this call gives back its own count and returns
                // BUSY_OPERATION instead of opening a second socket. Example: two Connect calls
                // leave the count at 2; the first failure arrives here, lowers it to 1 and
                // returns, and the remaining attempt's result decides what happens next.
                if ( connectReference > 1 )
                {
                    connectReference--;
                    return REQ_CODE.BUSY_OPERATION;
                }
            }

            // Restarts the two-minute window for the next address decision.
            lastReconnectTick = Win32API.GetTickCount();
            // Retries always use plain TCP, whatever protocol the first connect used.
            m_nPtclType = PROTOCOL_TYPE.PTCLTYPE_TCP;
            // This base overload takes both the plain and SSL ports, with null as the state
            // object.
            return base.Connect(GetAddress(), nPort, nSSLPort, null);
        }

        /// <summary>
        /// Chooses the address for ReConnect. A WAN string of 8 characters or fewer counts as
        /// missing; the flag is then cleared so later calls go straight to the LAN address until
        /// ReConnect sets it again.
        /// </summary>
        public string GetAddress()
        {
            if ( useWANAddress )
            {
                if ( wanAddress.Length > 8 )
                {
                    return wanAddress;
                }
                useWANAddress = false;
            }
            return lanAddress;
        }

        /// <summary>
        /// Called by BaseSession with the bytes received so far; returns true once a whole packet
        /// is buffered and records its size in PacketLength. Packet size is header plus body plus
        /// extension body. A wrong delimiter, a negative size or a total above int.MaxValue closes
        /// the connection. Example: body 100 and extension 20 mean a packet of header+120 bytes;
        /// with only 60 bytes received it returns false and raises packet.Length to header+120.
        /// </summary>
        protected override bool IsDoneRecvPacket(RecvPacket packet)
        {
            // Header size comes from the marshalled struct layout, the same value the packet
            // builders and response readers use as the body offset.
            int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
            // Not even a full header yet: wait for more bytes without reading it.
            if (packet.RecvLength < nHeaderSize)
            {
                return false;
            }

            try
            {
                CS_HEADER_PACKET header = CS_HEADER_PACKET.Read_BytesToHeader(packet.Buffer);
                // Every packet must begin with the characters T, S, M and a zero byte; anything
                // else means the byte stream is out of step, and the connection is closed instead
                // of trying to resynchronise.
                if (header.delimeter[0] != 'T' ||
                    header.delimeter[1] != 'S' ||
                    header.delimeter[2] != 'M' ||
                    header.delimeter[3] != '\0')
                {
                    logger.Infof("[LOG] ConsoleSession.IsDoneRecvPacket() [IP:Port({0}:{1}), MgUUID({2})] : Close by Error delimeter", strAddress, nPort, m_Uuid);
                    Close();
                    return false;
                }

                // A negative size cannot describe a packet, so the connection is closed.
                if (header.nBodySize < 0 || header.nExtBodySize < 0)
                {
                    logger.Infof("[LOG] ConsoleSession.IsDoneRecvPacket() [IP:Port({0}:{1}), MgUUID({2})] : Close by Error body size", strAddress, nPort, m_Uuid);
                    Close();
                    return false;
                }

                // Added in long so sizes near int.MaxValue cannot wrap to a small or negative int.
                // Example: a body of int.MaxValue plus any header already exceeds int.MaxValue and
                // is rejected below.
                long lPacketSize = (long)nHeaderSize + (long)header.nBodySize + (long)header.nExtBodySize;
                if (lPacketSize > int.MaxValue)
                {
                    logger.Infof("[LOG] ConsoleSession.IsDoneRecvPacket() [IP:Port({0}:{1}), MgUUID({2})] : Close by Error packet size", strAddress, nPort, m_Uuid);
                    Close();
                    return false;
                }

                int nPacketSize = (int)lPacketSize;
                if (packet.RecvLength < nPacketSize)
                {
                    // The length is only ever raised, never lowered.
                    if( packet.Length < nPacketSize )
                    {
                        packet.Length = nPacketSize;
                    }
                    // Packet still incomplete; the caller calls again when more bytes arrive.
                    return false;
                }
                // Exact packet size for the caller, which can be smaller than RecvLength when more
                // bytes have already arrived.
                packet.PacketLength = nPacketSize;
                
                return true;
            }
            catch (Exception ex)
            {
                // A failure while reading the header is logged and treated as an incomplete
                // packet; the connection stays open.
                logger.Errorf("[EXCEPTION] DllMediaMan ConsoleSession.IsDoneRecvPacket() [MgUUID({0})] : {1}", m_Uuid, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Receives the result of a connect attempt. It records activity time, ignores the result
        /// if the session was stopped, and releases connectEvent. On failure it reports the error
        /// and then either gives back the attempt count or calls ReConnect. On success it marks the
        /// session connected, sets both socket buffer sizes to 65536 bytes, sends a login request
        /// and then reports success with code 0.
        /// </summary>
        public override void OnConnected(int nErrCode, object state)
        {
            logger.Infof("[LOG] ConsoleSession.OnConnected() [IP:Port({0}:{1}), MgUUID({2}), ErrorCode({3})]", strAddress, nPort, m_Uuid, nErrCode);
            
            // Set even on failure, so the last-receive tick also reflects the latest connect
            // result.
            lastReceiveTick = Win32API.GetTickCount();
            // A stopped session or a disposed gate ignores the result and leaves connectEvent as
            // it is.
            if ( !isStarted || connectEvent == null)
            {
                return;
            }

            try
            {
                // Released before anything else, so a Connect waiting in WaitOne can go ahead
                // whatever happens below.
                connectEvent.Set();
                // Any non-zero code is a failed connect.
                if (nErrCode != 0)
                {
                    if( Fire_OnConnected != null )
                    {
                        Fire_OnConnected(nErrCode, this);
                    }
                    // A stopped or registering session does not retry; it only gives back its
                    // attempt count, never taking it below zero.
                    if (!isStarted || IsRegistering == true)
                    {
                        lock (this)
                        {
                            if (connectReference > 0)
                            {
                                connectReference--;
                            }
                        }
                        return;
                    }

                    // A running session retries; the result of ReConnect is not checked here.
                    ReConnect();
                    return;
                }

                // Set only once the socket connect succeeded, which is what ReConnect later uses
                // to keep the same address after a drop.
                remoteStatus         = SESSION_STAT.STAT_CONNECTED;
                // Socket buffers are sized only after a successful connect, to 65536 bytes each
                // way.
                nSendSockBufferSize  = 65536;
                nRecvSockBufferSize  = 65536;

                RequestObj requestObj = null;
                requestObj = new RequestObj(REQ_TYPE.REQ_LOGIN);

                // This exact version string selects the LogInMedia body with ID and password;
                // every other value selects the LoginDigest body, which has no password and needs
                // domainGuid in Guid form.
                if (domainVersion == "2.10.5")
                {
                    LogInMedia loginInfo = new LogInMedia();
                    loginInfo.Uuid = m_Uuid;
                    loginInfo.m_strID = domainGuid;
                    loginInfo.m_strPassword = password;
                    // The stored session type goes out as STREAM_TYPE through a ushort cast.
                    loginInfo.m_nSessType = (STREAM_TYPE)(ushort)SessType;
                    loginInfo.m_nClientType = modelType;
                    loginInfo.m_strDomainVersion = domainVersion;

                    // Only child sessions carry the parent session ID; the control session itself
                    // sends none.
                    if (STREAM_TYPE.STREAM_SES_CONTROL != (STREAM_TYPE)(ushort)SessType)
                    {
                        loginInfo.m_nParentSessID = m_nParentSessID;
                    }

                    requestObj.m_lstData.Add(loginInfo);
                }
                else
                {
                    LoginDigest loginInfo = new LoginDigest();
                    loginInfo.Uuid = m_Uuid;
                    // new Guid throws FormatException for a non-Guid string; the catch below logs
                    // it, and then no login is sent and Fire_OnConnected is not called.
                    loginInfo.DomainUuid = new Guid(domainGuid);
                    loginInfo.SessionType = (STREAM_TYPE)(ushort)SessType;
                    loginInfo.ClientType = this.modelType;
                    loginInfo.DomainVersion = domainVersion;

                    if (STREAM_TYPE.STREAM_SES_CONTROL != (STREAM_TYPE)(ushort)SessType)
                    {
                        loginInfo.ParentSessionID = m_nParentSessID;
                    }

                    requestObj.m_lstData.Add(loginInfo);
                }

                logger.Infof("[REQ] DllMediaMan [CMD({0}, MgUUID({1})]", requestObj.m_nCommand, m_Uuid);
                // Sent through Request, so a token is queued and the reply is handled by the
                // REQ_LOGIN case of OnResponse, which stores the session ID.
                Request(requestObj);

                if (Fire_OnConnected != null)
                {
                    // Fires once the login has been handed to the socket, before the server
                    // answers; a refused login shows up later through OnResponse.
                    Fire_OnConnected(nErrCode, this);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the handling above is logged and swallowed; connectEvent has
                // already been set by then.
                logger.Errorf("[EXCEPTION] DllMediaMan ConsoleSession.OnConnect() [IP({0}:{1}), MgUUID({2})] : {3}", m_strAddress, GetConnectPort(), m_Uuid.ToString(), ex.Message);
            }
        }

        /// <summary>
        /// Socket closed. Stamps the time for ReConnect's two-minute rule, tells the listener, then
        /// gives back the attempt count if the session is stopped or starts a retry if it is
        /// running.
        /// </summary>
        public override void OnDisConnected()
        {
            logger.Infof("[LOG] ConsoleSession.OnDisConnected() [IP({0}:{1}), MgUUID({2}), SessID({3})]", m_strAddress, GetConnectPort(), m_Uuid.ToString(), m_nSessID);
            
            lastReconnectTick = Win32API.GetTickCount();
            
            if (Fire_OnDisConnected != null)
            {
                // The listener runs before the retry starts; ReConnect itself then waits about 3
                // seconds before connecting.
                Fire_OnDisConnected(this);
            }

            if (!isStarted)
            {
                lock (this)
                {
                    if (connectReference > 0)
                    {
                        connectReference--;
                    }
                }
                return;
            }

            // The retry runs on the thread that delivered this callback, including its wait of
            // about 3 seconds.
            ReConnect();
        }

        /// <summary>
        /// Called for each packet that IsDoneRecvPacket framed. The body right after the header is
        /// decoded as nBodySize bytes of UTF-8 JSON; request replies go to OnResponse and events to
        /// OnEvent. Any other body type is ignored apart from refreshing lastReceiveTick.
        /// </summary>
        public override void OnReceived(RecvPacket packet)
        {
            CS_HEADER_PACKET header = CS_HEADER_PACKET.Read_BytesToHeader(packet.Buffer);
            int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));

            // Any received packet counts as activity, whatever its type.
            lastReceiveTick = Win32API.GetTickCount();

            if (header.nBodyType == CS_PACKET_TYPE.PACKET_REQ_JSON)
            {
                // Only the JSON body is decoded here; an extension body after it stays in
                // packet.Buffer for the handlers that copy it out.
                string strJson = Encoding.UTF8.GetString(packet.Buffer, nHeaderSize, (int)header.nBodySize);
                OnResponse(header, packet, strJson);
            }
            else if (header.nBodyType == CS_PACKET_TYPE.PACKET_EVT_JSON)
            {
                string strJson = Encoding.UTF8.GetString(packet.Buffer, nHeaderSize, (int)header.nBodySize);
                OnEvent(header, packet, strJson);
            }
        }

        /// <summary>
        /// Called after a send completes. A finished software upgrade send is counted as activity
        /// in lastReceiveTick, so that tick keeps moving during a long upload even without replies.
        /// The packet is disposed here, after the send has finished.
        /// </summary>
        public override void OnSent(SendPacket packet)
        {
            if (packet.nParam == (int)REQ_TYPE.REQ_SWUPGRADE)
            {
                lastReceiveTick = Win32API.GetTickCount();
            }  
            packet.Dispose();
        }

        public override void OnBlockSendBuffer()
        {
        }

        /// <summary>
        /// Registers connect and disconnect listeners; until this is called both are null and no
        /// connect or disconnect notice is raised.
        /// </summary>
        public void SetSessionEvent(DeleOnConnected _OnConnected, DeleOnDisConnected _OnDisConnected)
        {
            Fire_OnConnected = _OnConnected;
            Fire_OnDisConnected = _OnDisConnected;
        }

        /// <summary>
        /// Sends one request: builds the packet for its command, queues a token so OnResponse can
        /// match the reply, and starts an asynchronous send. The returned code only covers building
        /// and queuing; the server's answer comes later through Fire_OnResponse. Returns
        /// ERR_CLOSED_CONNECTION when disconnected, ERR_PAKCET_LENGTH when no packet was built,
        /// ERR_UNKNOWN on an exception, and SUCCESS otherwise.
        /// </summary>
        public int Request(RequestObj ReqObj)
        {
            byte[] btPacket = null;

            // While disconnected only a media stop gets an immediate response callback, carrying
            // ERR_CLOSED_CONNECTION; every other command is only logged. Both return
            // ERR_CLOSED_CONNECTION and nothing is queued.
            if (!IsConnected){
                if (REQ_TYPE.REQ_MEDIA_STOP == ReqObj.m_nCommand){
                    ReqObj.m_nResCode = RES_CODE.ERR_CLOSED_CONNECTION;
                    if(Fire_OnResponse != null)
                    {
                        Fire_OnResponse(ReqObj);
                    }
                }else{
                    logger.Infof("(RES) [CMD({0}/{1}),SEQ({2})] : IsConnected({3}),Status({4}),ConnectRef({5})", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, m_bConnected, remoteStatus, ConnectReferenceCount);
                } 
                return REQ_CODE.ERR_CLOSED_CONNECTION;
            }
                
            try
            {
                // Stamps the current session ID, which the header builders copy into the packet;
                // before a login reply it is whatever m_nSessID already holds.
                ReqObj.m_nSessID = m_nSessID;

                // The MessageType chosen per command only matters on the generic JSON path, where
                // it is passed to JsonContractResolver; the hand-written serializers do not use
                // it.
                switch (ReqObj.m_nCommand)
                {
                    case REQ_TYPE.REQ_LOGIN:
                        logger.Infof("[INFO] **1** ControlSession Login Request IP({0}), Port({1})", this.strAddress, this.nPort);
                        // Login goes out with MSGTYPE_STREAM, the same message type most commands
                        // use.
                        btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
                        break;
                    case REQ_TYPE.REQ_GET:
                        // Every GET uses MSGTYPE_GET, whatever its sub-command.
                        btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_GET);
                        break;
                    case REQ_TYPE.REQ_SET:
                        btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
                        break;
                    case REQ_TYPE.REQ_ADD:
                         // Adding a server uses MSGTYPE_ADD; every other add uses MSGTYPE_GET.
                         if(ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_SERVER){
                                btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_ADD);
                            }else{
                                btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_GET);
                            }
                            break;
                    case REQ_TYPE.REQ_REMOVE:
                    case REQ_TYPE.REQ_DELETE:
                            // Removing or deleting channels, channel groups, components or
                            // component groups uses MSGTYPE_GET; any other sub-command uses
                            // MSGTYPE_STREAM.
                            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_CHANNEL){
                                btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_GET);
                            }else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_CHANNEL_GROUP){
                                btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_GET);
                            }else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_COMPONENT){
                                btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_GET);
                            }else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_COMPONENT_GROUP){
                                btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_GET);
                            }else {
                                btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
                            }
						    break;
                    case REQ_TYPE.REQ_MEDIA_REQ:
                    case REQ_TYPE.REQ_MEDIA_STOP:
                    case REQ_TYPE.REQ_MEDIA_ONVIF_REQ:
                    case REQ_TYPE.REQ_MEDIA_ONVIF_STOP:
					    // The first data item must be a MediaReq, or the cast throws and the catch
					    // returns ERR_UNKNOWN. It is copied so the ID changes below leave the
					    // caller's object alone; the queued token still points at the unchanged
					    // original, which Res_MediaRequest uses to restore the caller's IDs.
					    MediaReq reqData = (MediaReq)ReqObj.m_lstData[0];
                        // The new object keeps command, sub-command and sequence ID, so the reply
                        // still matches the token queued below for the original.
                        RequestObj reqObj = new RequestObj(ReqObj.m_nCommand, ReqObj.m_nSubCommand);
					    reqObj.m_nSeqID = ReqObj.m_nSeqID;

					    MediaReq newData = reqData.Copy();

					    // The server is sent its own ID, not the caller's: a new request sends
					    // MediaID 0, any stop sends the agent ID. AgentMID is sent only for
					    // playback. Example: stopping a live stream with MediaID 5 and AgentMID 17
					    // sends MediaID 17 and AgentMID 0; starting playback with AgentMID 17
					    // sends MediaID 0 and AgentMID 17.
					    newData.m_nMediaID = (ReqObj.m_nCommand == REQ_TYPE.REQ_MEDIA_REQ ? 0 : reqData.m_nAgentMID);
					    newData.m_nAgentMID = (reqData.m_nStreamType == STREAM_TYPE.STREAM_SES_PLAYBACK ? reqData.m_nAgentMID : 0);
					    logger.Infof("[DEBUG] ControlSession.Request() ::  MakeRequestPacket() - MS_IP({0}), REQ_TYPE({1}), SEQ({2}), STREAM_TYPE({3}), MID({4}), AgentMID({5})",
                            base.strAddress, ReqObj.m_nCommand, ReqObj.m_nSeqID, newData.m_nStreamType, newData.m_nMediaID, newData.m_nAgentMID);

					    reqObj.m_lstData.Add(newData);
					    // A single MediaReq item, so MakeRequestPacket uses the hand-written
					    // MediaReq serializer.
					    btPacket = MakeRequestPacket(reqObj, MessageType.MSGTYPE_STREAM);
				        break;
                    case REQ_TYPE.REQ_MEDIA_TALKCTRL:
                    case REQ_TYPE.REQ_MEDIA_TALKDATA:
					    // The first item must be a MediaTalkCtrl for both talk commands.
					    MediaTalkCtrl talkReqData = (MediaTalkCtrl)ReqObj.m_lstData[0];
                        // Without frame data the talk request is JSON only; with it, the frame
                        // bytes follow the JSON as the packet's extension body.
                        if(talkReqData.m_btFrameData == null || talkReqData.m_btFrameData.Length == 0 ){
                            btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
                        }else{
                            btPacket = MakeRequestPacket(ReqObj, talkReqData.m_btFrameData, MessageType.MSGTYPE_STREAM);
                        }						
                        break;

                    case REQ_TYPE.REQ_MEDIA_CONTROL:
                        btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
                        break;

                    case REQ_TYPE.REQ_RUN:
                        // BackupDeviceInfo at index 1 is removed from a copy before sending, so
                        // the server never receives it and the caller's request keeps it;
                        // OnResponse adds it back to the response for SUB_START_BACKUP.
                        if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_START_BACKUP)
                        {
                            RequestObj newReqObj = ReqObj.Copy();
                            if (newReqObj.m_lstData.Count > 1 && newReqObj.m_lstData[1] is BackupDeviceInfo)
                            {
                                newReqObj.m_lstData.RemoveAt(1);
                            }
                            btPacket = MakeRequestPacket(newReqObj, MessageType.MSGTYPE_STREAM);
                        }
                        else
                        {
                            btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
                        }
                        break;

                    case REQ_TYPE.REQ_PATCH:
                    case REQ_TYPE.REQ_CHECKSUM:
                        btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
				        break;

                    case REQ_TYPE.REQ_SWUPGRADE:
                        // The first item must be a SwUpgrade; its file is attached only when
                        // m_bIsSendFile is true, otherwise only the JSON is sent.
                        SwUpgrade swInfo = (SwUpgrade)ReqObj.m_lstData[0];
                        btPacket = MakeRequestFilePacket(ReqObj, swInfo.m_bIsSendFile == true ? swInfo.m_strFileName : null, MessageType.MSGTYPE_STREAM);
						break;

                    case REQ_TYPE.REQ_CFG_IMPORT:
                        CfgImport ciInfo = (CfgImport)ReqObj.m_lstData[0];
                        // The file is opened only to read its length, stored in m_nFileSize before
                        // serialization so the JSON states how many bytes follow. A null name
                        // sends JSON only; a name that does not exist leaves m_nFileSize
                        // unchanged, and the FileStream in MakeRequestFilePacket then throws, so
                        // it returns null.
                        if( ciInfo.m_strFileName != null && File.Exists( ciInfo.m_strFileName ) )
                        {
                            FileStream fs = new FileStream(ciInfo.m_strFileName, FileMode.Open, FileAccess.Read);
                            ciInfo.m_nFileSize = (uint)fs.Length;
                            fs.Close();
                        }
                        btPacket = MakeRequestFilePacket(ReqObj, ciInfo.m_strFileName, MessageType.MSGTYPE_STREAM);
                        break;

                    case REQ_TYPE.REQ_HEARTBEAT:
                        // Req_HeartBeat replaces the data list with one HeartBeat item before
                        // packing.
                        Req_HeartBeat(ReqObj, ref btPacket);
                        break;

                    // Snapshot
                    case REQ_TYPE.REQ_SNAP_SHOT:
                        btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
                        break;

                    case REQ_TYPE.REQ_HISTORY_BACKUP:
                        btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
                        break;

                    case REQ_TYPE.REQ_CFG_EXPORT:
                        btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
				        break;

                    case REQ_TYPE.REQ_ANALYTICS_SEARCH:
                        btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
                        break;

                    case REQ_TYPE.REQ_BESTSHOT_SEARCH:
                        // Best-shot searches are written through each item's own WriteJsonData
                        // instead of the generic serializer.
                        btPacket = MakeRequestPacket_SearchBestshot(ReqObj);
                        break;

                    default:
                        // Commands not listed above use MSGTYPE_STREAM with the generic or
                        // hand-written serializer.
                        btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
                        break;
                }

                // MakeRequestFilePacket returns null when it catches an exception before the
                // packet is built; this check turns that into ERR_PAKCET_LENGTH before anything is
                // queued or sent.
                if (btPacket == null)
                {
                    return REQ_CODE.ERR_PAKCET_LENGTH;
                }

                // Decides which requests expect a reply. Heartbeats and PTZ move commands are sent
                // without a token, so a reply to them finds no match in OnResponse; every other
                // request is queued under its sequence ID, command and sub-command.
                switch( ReqObj.m_nCommand )
                {
                    case REQ_TYPE.REQ_MEDIA_CONTROL:
                        // The first item of a media control request must be a PtzCtrl; any other
                        // type makes this cast throw, and the catch returns ERR_UNKNOWN without
                        // sending.
                        if (((Control.PtzCtrl)ReqObj.m_lstData[0]).m_nCommand == PTZ_COMMAND.PTZ_MOVE)
                        {
                            break;
                        }
                        RequestToken token = new RequestToken();
                        token.sequenceID = ReqObj.m_nSeqID;
                        token.command = ReqObj.m_nCommand;
                        token.subCommand = ReqObj.m_nSubCommand;
                        // The token holds the caller's own RequestObj, which OnResponse fills and
                        // hands back through Fire_OnResponse.
                        token.requestObject = ReqObj;
                        requestQueue.PushRequest(token);
                        break;
                    case REQ_TYPE.REQ_HEARTBEAT:
                        break;
                    default:
                        RequestToken token2 = new RequestToken();
                        token2.sequenceID = ReqObj.m_nSeqID;
                        token2.command = ReqObj.m_nCommand;
                        token2.subCommand = ReqObj.m_nSubCommand;
                        token2.requestObject = ReqObj;
                        requestQueue.PushRequest(token2);
                        break;
                }


                // The command travels in nParam so OnSent can tell a software upgrade send from
                // the others.
                SendPacket packet = new SendPacket(base.Client, btPacket);
                packet.nParam   = (int)ReqObj.m_nCommand;
                // Recorded before the send starts, so it already names this command while the send
                // is in flight.
                nLastSendCommand = (uint)ReqObj.m_nCommand;

                // Asynchronous: completion comes back through OnSent and the reply through
                // OnReceived.
                base.BeginSend(packet, true);
            }
            catch (Exception ex)
            {
                // Any exception while building, queuing or starting the send is logged and
                // reported as ERR_UNKNOWN.
                logger.Errorf("[EXCEPTION] ControlSession.Request [CMD({0}/{1}),SEQ({2})] : {3}", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ex.Message);
                return REQ_CODE.ERR_UNKNOWN;
            }
            return REQ_CODE.SUCCESS;
        }

        /// <summary>
        /// Overload with no extension body.
        /// </summary>
        private byte[] MakeRequestPacket(RequestObj ReqObj, MessageType msgtype)
        {
            return MakeRequestPacket(ReqObj, null, msgtype);
        }

        /// <summary>
        /// Encrypts, in place, the user ID in the NetInfo of a Camera or Recorder; other types and
        /// a null NetInfo are left alone. MakeRequestPacket calls it right before serializing and
        /// CheckDecryptID right after, so the caller's object holds the plain ID again when the
        /// call returns.
        /// </summary>
        void CheckEncryptID(BaseObj baseObject)
        {
            if (baseObject is Channels.Camera || baseObject is Channels.Recorder)
            {
                NetworkInfo netInfo = 
                    (baseObject is Channels.Camera) ? ((baseObject as Channels.Camera).NetInfo) : ((baseObject as Channels.Recorder).NetInfo);

                if (netInfo != null)
                {
                    string temp = netInfo.m_strID;
                    netInfo.m_strID = StrongPW.EncryptUserID(temp);
                }
            }
        }

        /// <summary>
        /// Reverse of CheckEncryptID. Besides restoring request objects, it is applied to every
        /// object deserialized from a response or event, so callers only see plain user IDs.
        /// </summary>
        void CheckDecryptID(BaseObj baseObject)
        {
            if (baseObject is Channels.Camera || baseObject is Channels.Recorder)
            {
                NetworkInfo netInfo =
                    (baseObject is Channels.Camera) ? ((baseObject as Channels.Camera).NetInfo) : ((baseObject as Channels.Recorder).NetInfo);

                if (netInfo != null)
                {
                    string temp = netInfo.m_strID;
                    netInfo.m_strID = StrongPW.DecryptUserID(temp);
                }
            }
        }

        /// <summary>
        /// Decrypts user IDs in each element of a deserialized list; elements that are not Camera
        /// or Recorder are skipped.
        /// </summary>
        void CheckDecryptIDList(List<BaseObj> lstData)
        {
            foreach(var item in lstData)
            {
                CheckDecryptID(item);
            }
        }
        
        /// <summary>
        /// Packs header, UTF-8 JSON body and optional extension bytes into one buffer. With exactly
        /// one data item, a Camera or Recorder user ID is encrypted for the wire and decrypted
        /// again afterwards, and four item types use the hand-written serializers; every other case
        /// serializes the whole list. Example: JSON of 50 bytes and 10 extension bytes give a
        /// packet of header+60 bytes, with the extension starting at header+50.
        /// </summary>
        private byte[] MakeRequestPacket(RequestObj ReqObj, byte[] btExtData, MessageType msgtype)
        {
            CS_HEADER_PACKET header = new CS_HEADER_PACKET();
            int nSysHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
            
            byte[] btPacket = null;
            string strJson = "";

            // Only a single item goes through encryption and the special serializers; with zero or
            // several items the whole list takes the generic path with IDs as they are.
            if (ReqObj.m_lstData.Count == 1)
            {
                CheckEncryptID(ReqObj.m_lstData[0]);

                if (ReqObj.m_lstData[0] is Control.MediaReq)
                {
                    strJson = SerializeMediaReqObject(ReqObj.m_lstData[0] as Control.MediaReq);
                }
                else if(ReqObj.m_lstData[0] is Control.ImageFocusOptions)
                {
                    strJson = SerializeImageFocusOptionsObject(ReqObj.m_lstData[0] as Control.ImageFocusOptions);
                }
                else if (ReqObj.m_lstData[0] is Control.PtzCtrl)
                {
                    strJson = SerializePtzCtrlObject(ReqObj.m_lstData[0] as Control.PtzCtrl);
                }
                else if (ReqObj.m_lstData[0] is Control.IVRuleInfo)
                {
                    strJson = SerializeIVRuleInfoObject(ReqObj.m_lstData[0] as Control.IVRuleInfo);
                }
                else
                {
                    // MSGTYPE_ONLY_DATA uses default compact settings; any other type uses
                    // indented output with a JsonContractResolver built for that message type.
                    strJson = (msgtype == MessageType.MSGTYPE_ONLY_DATA) ? JsonConvert.SerializeObject(ReqObj.m_lstData)
                    : JsonConvert.SerializeObject(ReqObj.m_lstData, Newtonsoft.Json.Formatting.Indented,
                    new JsonSerializerSettings() { ContractResolver = new JsonContractResolver(msgtype) });
                }
            }
            else
            {
                strJson = (msgtype == MessageType.MSGTYPE_ONLY_DATA) ? JsonConvert.SerializeObject(ReqObj.m_lstData)
                : JsonConvert.SerializeObject(ReqObj.m_lstData, Newtonsoft.Json.Formatting.Indented,
                new JsonSerializerSettings() { ContractResolver = new JsonContractResolver(msgtype) });
            }

            // Header lengths are byte counts of this UTF-8 text, not character counts.
            byte[] btJson = Encoding.UTF8.GetBytes(strJson);

            // Without an extension the header gets only the body length; with one it also gets the
            // extension length, matching the header-plus-body-plus-extension layout that
            // IsDoneRecvPacket reads.
            if (btExtData == null || btExtData.Length == 0)
            {
                header.SetHeader(ReqObj.m_nSessID, CS_PACKET_TYPE.PACKET_REQ_JSON, ReqObj, btJson.Length);
                btPacket = CS_HEADER_PACKET.Binary_StructuresToBytes(header, btJson);
            }
            else
            {
                header.SetHeader(ReqObj.m_nSessID, CS_PACKET_TYPE.PACKET_REQ_JSON, ReqObj, btJson.Length, btExtData.Length);
                btPacket = CS_HEADER_PACKET.Binary_StructuresToBytes(header, btJson);
                // The buffer is grown after header and JSON are packed, and the extension is
                // copied directly after the JSON.
                Array.Resize(ref btPacket, btPacket.Length + btExtData.Length);
                Buffer.BlockCopy(btExtData, 0, btPacket, nSysHeaderSize + header.nBodySize, btExtData.Length);
            }

            // Restores the plain user ID on the caller's object after the encrypted one has been
            // serialized.
            if (ReqObj.m_lstData.Count == 1)
            {
                CheckDecryptID(ReqObj.m_lstData[0]);
            }

            return btPacket;
        }

        /// <summary>
        /// Writes a MediaReq by hand as a JSON array holding one object, the same array shape the
        /// generic path gives for a one-item list. Enum fields go out as integers, and each
        /// TimeList entry becomes StartTime and EndTime objects with the seven fields wYear through
        /// bDST.
        /// </summary>
        private string SerializeMediaReqObject(Control.MediaReq data)
        {
            StringBuilder sb = new StringBuilder();
            // Leaving the using block closes the writer, which flushes its output into sb before
            // sb is read.
            using (JsonWriter writer = new JsonTextWriter(new StringWriter(sb)))
            {
                writer.WriteStartArray();
                {
                    writer.WriteStartObject();
                    {
                        writer.WritePropertyName("ProfileType");
                        writer.WriteValue((int)data.m_nProfileType);

                        writer.WritePropertyName("Profile");
                        writer.WriteValue(data.m_nProfile);

                        writer.WritePropertyName("MediaID");
                        writer.WriteValue(data.m_nMediaID);

                        writer.WritePropertyName("StreamType");
                        writer.WriteValue((int)data.m_nStreamType);

                        writer.WritePropertyName("TrackID");
                        writer.WriteValue(data.m_nTrackID);

                        writer.WritePropertyName("Pause");
                        writer.WriteValue(data.m_bPause);

                        writer.WritePropertyName("ProtocolType");
                        writer.WriteValue((int)data.m_nPtclType);

                        writer.WritePropertyName("MulticastIP");                       
                        writer.WriteValue(data.m_strMulticastIP);

                        writer.WritePropertyName("MulticastVideoPort");
                        // The JSON names split the two multicast ports: m_nMulticastPort becomes
                        // MulticastVideoPort and m_nMulticastPort2 becomes MulticastAudioPort.
                        writer.WriteValue(data.m_nMulticastPort);

                        writer.WritePropertyName("MulticastAudioPort");
                        writer.WriteValue(data.m_nMulticastPort2);

                        writer.WritePropertyName("MultiBackupCount");
                        writer.WriteValue(data.m_nMultiBackupCount);

                        writer.WritePropertyName("MetadataType");
                        writer.WriteValue((int)data.m_nMetadataType);

                        writer.WritePropertyName("TranscoderProfile");
                        writer.WriteValue((int)data.m_nTranscoderProfile);

                        writer.WritePropertyName("AgentMID");
                        // Written as Request already rewrote it, so the server receives the agent
                        // ID chosen there.
                        writer.WriteValue(data.m_nAgentMID);

                        writer.WritePropertyName("PlaybackSessionID");
                        writer.WriteValue(data.m_PlaybackSessionID);

                        writer.WritePropertyName("ParentUuid");
                        writer.WriteValue(data.ParentUuid);

                        writer.WritePropertyName("Uuid");
                        writer.WriteValue(data.Uuid);

                        writer.WritePropertyName("TypeName");
                        writer.WriteValue(data.TypeName);

                        writer.WritePropertyName("TimeList");
                        {
                            writer.WriteStartArray();
                            {
                                // An empty time list still writes TimeList, as an empty array.
                                foreach (var time in data.m_lstTime)
                                {
                                    writer.WriteStartObject();
                                    {
                                        writer.WritePropertyName("StartTime");
                                        {
                                            writer.WriteStartObject();
                                            {
                                                writer.WritePropertyName("wYear");
                                                writer.WriteValue(time.m_tStart.wYear);

                                                writer.WritePropertyName("wMonth");
                                                writer.WriteValue(time.m_tStart.wMonth);

                                                writer.WritePropertyName("wDay");
                                                writer.WriteValue(time.m_tStart.wDay);

                                                writer.WritePropertyName("wHour");
                                                writer.WriteValue(time.m_tStart.wHour);

                                                writer.WritePropertyName("wMinute");
                                                writer.WriteValue(time.m_tStart.wMinute);

                                                writer.WritePropertyName("wSecond");
                                                writer.WriteValue(time.m_tStart.wSecond);

                                                writer.WritePropertyName("bDST");
                                                writer.WriteValue(time.m_tStart.bDST);
                                            }
                                            writer.WriteEndObject();
                                        }

                                        writer.WritePropertyName("EndTime");
                                        {
                                            writer.WriteStartObject();
                                            {
                                                writer.WritePropertyName("wYear");
                                                writer.WriteValue(time.m_tEnd.wYear);

                                                writer.WritePropertyName("wMonth");
                                                writer.WriteValue(time.m_tEnd.wMonth);

                                                writer.WritePropertyName("wDay");
                                                writer.WriteValue(time.m_tEnd.wDay);

                                                writer.WritePropertyName("wHour");
                                                writer.WriteValue(time.m_tEnd.wHour);

                                                writer.WritePropertyName("wMinute");
                                                writer.WriteValue(time.m_tEnd.wMinute);

                                                writer.WritePropertyName("wSecond");
                                                writer.WriteValue(time.m_tEnd.wSecond);

                                                writer.WritePropertyName("bDST");
                                                writer.WriteValue(time.m_tEnd.bDST);
                                            }
                                            writer.WriteEndObject();
                                        }
                                    }
                                    writer.WriteEndObject();
                                }
                            }
                            writer.WriteEndArray();
                        }
                    }
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes ImageFocusOptions as a one-object JSON array: type name and UUIDs, zoom and focus
        /// actions as integers, then the zoom and focus level lists as plain integer arrays.
        /// </summary>
        private string SerializeImageFocusOptionsObject(Control.ImageFocusOptions data)
        {
            StringBuilder sb = new StringBuilder();
            using (JsonWriter writer = new JsonTextWriter(new StringWriter(sb)))
            {
                writer.WriteStartArray();
                {
                    writer.WriteStartObject();
                    {
                        writer.WritePropertyName("TypeName");
                        writer.WriteValue(data.TypeName);

                        writer.WritePropertyName("ParentUuid");
                        writer.WriteValue(data.ParentUuid);

                        writer.WritePropertyName("Uuid");
                        writer.WriteValue(data.Uuid);

                        writer.WritePropertyName("ZoomAction");
                        writer.WriteValue((int)data.m_nZoomAction);

                        writer.WritePropertyName("FocusAction");
                        writer.WriteValue((int)data.m_nFocusAction);

                        writer.WritePropertyName("ZoomControlLevelList");
                        {
                            writer.WriteStartArray();
                            {
                                foreach (int item in data.m_lstZoomControlLevel)
                                {
                                    writer.WriteValue(item);
                                }
                            }
                            writer.WriteEndArray();
                        }

                        writer.WritePropertyName("FocusControlLevelList");
                        {
                            writer.WriteStartArray();
                            {
                                foreach (int item in data.m_lstFocusControlLevel)
                                {
                                    writer.WriteValue(item);
                                }
                            }
                            writer.WriteEndArray();
                        }
                    }
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes a PtzCtrl as a one-object JSON array: coordinates, speed, pan/tilt/zoom, channel
        /// sub-type and install types as integers, profile and view fields, the preset ItemList and
        /// the session ID list.
        /// </summary>
        private string SerializePtzCtrlObject(Control.PtzCtrl data)
        {
            StringBuilder sb = new StringBuilder();
            using (JsonWriter writer = new JsonTextWriter(new StringWriter(sb)))
            {
                writer.WriteStartArray();
                {
                    writer.WriteStartObject();
                    {
                        writer.WritePropertyName("ParentUuid");
                        writer.WriteValue(data.ParentUuid);

                        writer.WritePropertyName("Uuid");
                        writer.WriteValue(data.Uuid);

                        writer.WritePropertyName("TypeName");
                        writer.WriteValue(data.TypeName);

                        writer.WritePropertyName("Command");
                        writer.WriteValue((int)data.m_nCommand);

                        writer.WritePropertyName("Action");
                        writer.WriteValue((int)data.m_nAction);

                        writer.WritePropertyName("X1");
                        writer.WriteValue(data.m_nX1);

                        writer.WritePropertyName("Y1");
                        writer.WriteValue(data.m_nY1);

                        writer.WritePropertyName("X2");
                        writer.WriteValue(data.m_nX2);

                        writer.WritePropertyName("Y2");
                        writer.WriteValue(data.m_nY2);

                        writer.WritePropertyName("X");
                        writer.WriteValue(data.m_nX);

                        writer.WritePropertyName("Y");
                        writer.WriteValue(data.m_nY);

                        writer.WritePropertyName("Z");
                        writer.WriteValue(data.m_nZ);

                        writer.WritePropertyName("History");
                        writer.WriteValue(data.m_nHistory);

                        writer.WritePropertyName("Speed");
                        writer.WriteValue(data.m_nSpeed);

                        writer.WritePropertyName("Pan");
                        writer.WriteValue(data.m_fPan);

                        writer.WritePropertyName("Tilt");
                        writer.WriteValue(data.m_fTilt);

                        writer.WritePropertyName("Zoom");
                        writer.WriteValue(data.m_fZoom);

                        writer.WritePropertyName("ChannelSubType");
                        writer.WriteValue((int)data.m_nChSubType);

                        writer.WritePropertyName("CameraInstallType");
                        writer.WriteValue((int)data.m_nCamInstType);

                        writer.WritePropertyName("PtzInstallType");
                        // The JSON name PtzInstallType carries m_nCamInstTypeV2, while
                        // CameraInstallType carries m_nCamInstType.
                        writer.WriteValue((int)data.m_nCamInstTypeV2);

                        writer.WritePropertyName("Profile");
                        writer.WriteValue(data.m_nProfile);

                        writer.WritePropertyName("SubViewIndex");
                        writer.WriteValue(data.m_nSubViewIndex);

                        writer.WritePropertyName("ViewModeType");
                        writer.WriteValue(data.m_nViewModeType);

                        writer.WritePropertyName("ItemList");
                        {
                            writer.WriteStartArray();
                            {
                                // Each preset item carries its index, name, its own pan/tilt/zoom
                                // and sub-view index.
                                foreach (var item in data.m_lstItem)
                                {
                                    writer.WriteStartObject();
                                    {
                                        writer.WritePropertyName("Index");
                                        writer.WriteValue(item.m_nIndex);

                                        writer.WritePropertyName("Name");
                                        writer.WriteValue(item.m_strName);

                                        writer.WritePropertyName("Pan");
                                        writer.WriteValue(item.m_fPan);

                                        writer.WritePropertyName("Tilt");
                                        writer.WriteValue(item.m_fTilt);

                                        writer.WritePropertyName("Zoom");
                                        writer.WriteValue(item.m_fZoom);

                                        writer.WritePropertyName("SubViewIndex");
                                        writer.WriteValue(item.m_nSubViewIndex);
                                    }
                                    writer.WriteEndObject();
                                }
                            }
                            writer.WriteEndArray();
                        }

                        writer.WritePropertyName("SessionIDList");
                        {
                            writer.WriteStartArray();
                            {
                                // Session IDs are written as a plain array of unsigned numbers.
                                foreach(uint sessionID in data.m_lstSessID)
                                {
                                    writer.WriteValue(sessionID);
                                }
                            }
                            writer.WriteEndArray();
                        }
                    }
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes an IVRuleInfo as a one-object JSON array. Line, area and motion rules share
        /// WriteRuleObject, size filters are written inline, and FullObjectList and SensitivityList
        /// are single objects rather than arrays despite their names.
        /// </summary>
        private string SerializeIVRuleInfoObject(Control.IVRuleInfo data)
        {
            StringBuilder sb = new StringBuilder();
            // Not in a using block; the explicit Close at the end is what flushes the output into
            // sb.
            JsonWriter writer = new JsonTextWriter(new StringWriter(sb));
            {
                writer.WriteStartArray();
                {
                    writer.WriteStartObject();

                    writer.WritePropertyName("TypeName");
                    writer.WriteValue(data.TypeName);

                    writer.WritePropertyName("ParentUuid");
                    writer.WriteValue(data.ParentUuid);

                    writer.WritePropertyName("Uuid");
                    writer.WriteValue(data.Uuid);

                    writer.WritePropertyName("Command");
                    writer.WriteValue(data.m_nCommand);

                    writer.WritePropertyName("Activate");
                    // The JSON name Activate carries m_bActivated.
                    writer.WriteValue(data.m_bActivated);

                    writer.WritePropertyName("FullViewSet");
                    writer.WriteValue(data.m_bFullViewSet);

                    writer.WritePropertyName("SizeFilterSet");
                    writer.WriteValue(data.m_bSizeFilterSet);

                    writer.WritePropertyName("LineObjectList");
                    writer.WriteStartArray();
                    {
                        foreach (var rule in data.m_lstLineObj)
                        {
                            // The writer is passed by ref, and WriteRuleObject continues in the
                            // same output at the current position inside the open array.
                            WriteRuleObject(ref writer, rule);
                        }
                    }
                    writer.WriteEndArray();

                    writer.WritePropertyName("AreaObjectList");
                    writer.WriteStartArray();
                    {
                        foreach (var rule in data.m_lstAreaObj)
                        {
                            WriteRuleObject(ref writer, rule);
                        }
                    }
                    writer.WriteEndArray();

                    writer.WritePropertyName("MotionObjectList");
                    writer.WriteStartArray();
                    {
                        foreach (var rule in data.m_lstMotionObj)
                        {
                            WriteRuleObject(ref writer, rule);
                        }
                    }
                    writer.WriteEndArray();

                    writer.WritePropertyName("SizeObjectList");
                    writer.WriteStartArray();
                    {
                        // Each size filter becomes an object with its enable flag, type, filter
                        // type and blob width and height.
                        foreach (var rule in data.m_arrSizeObj)
                        {
                            writer.WriteStartObject();
                            writer.WritePropertyName("Enable");
                            writer.WriteValue(rule.m_bEnable);

                            writer.WritePropertyName("Type");
                            writer.WriteValue((int)rule.m_nType);

                            writer.WritePropertyName("SizeFilterType");
                            writer.WriteValue(rule.m_nSizeFilterType);

                            writer.WritePropertyName("BlobWidth");
                            writer.WriteValue(rule.m_nBlobWidth);

                            writer.WritePropertyName("BlobHeight");
                            writer.WriteValue(rule.m_nBlobHeight);
                            writer.WriteEndObject();
                        }
                    }
                    writer.WriteEndArray();

                    writer.WritePropertyName("FullObjectList");
                    // A single object for the full-view rule: enable flag, type and detect rule as
                    // integers.
                    writer.WriteStartObject();
                    {
                        writer.WritePropertyName("Enable");
                        writer.WriteValue(data.m_FullObj.m_bEnable);

                        writer.WritePropertyName("Type");
                        writer.WriteValue((int)data.m_FullObj.m_nType);

                        writer.WritePropertyName("DetectRule");
                        writer.WriteValue((int)data.m_FullObj.m_DetectRule);
                    }
                    writer.WriteEndObject();

                    writer.WritePropertyName("SensitivityList");
                    // Sensitivity is written as an object with only its Step value.
                    writer.WriteStartObject();
                    {
                        writer.WritePropertyName("Step");
                        writer.WriteValue(data.m_Sensitivity.m_nStep);
                    }
                    writer.WriteEndObject();

                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
                writer.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes one rule object: enable flag, ID, type and detect rule as integers, the polygon
        /// value and the point list as X/Y objects. It writes a bare object, so the caller must
        /// already have an array open.
        /// </summary>
        private void WriteRuleObject(ref JsonWriter writer, Control.IVRuleInfo.RuleObject obj)
        {
            writer.WriteStartObject();
            {
                writer.WritePropertyName("Enable");
                writer.WriteValue(obj.m_bEnable);

                writer.WritePropertyName("ID");
                writer.WriteValue(obj.m_nID);

                writer.WritePropertyName("Type");
                writer.WriteValue((int)obj.m_nType);

                writer.WritePropertyName("DetectType");
                writer.WriteValue((int)obj.m_DetectRule);

                writer.WritePropertyName("Polygon");
                writer.WriteValue(obj.m_nPolygon);

                writer.WritePropertyName("PointList");
                writer.WriteStartArray();
                {
                    foreach (var point in obj.m_lstPoint)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName("X");
                        writer.WriteValue(point.m_nX);

                        writer.WritePropertyName("Y");
                        writer.WriteValue(point.m_nY);
                        writer.WriteEndObject();
                    }
                }
                writer.WriteEndArray();
                writer.WriteEndObject();
            }
        }

        /// <summary>
        /// Builds a packet whose extension body is the whole content of a file. A null or empty
        /// name sends JSON only, with extension length 0. The generic serializer is always used and
        /// no user-ID encryption is applied. Any exception is logged at debug level and the method
        /// returns what it has built, which is null when the failure came before packing.
        /// </summary>
        private byte[] MakeRequestFilePacket(RequestObj ReqObj, string strFileName, MessageType msgtype)
        {
            FileStream fileStream = null;
            byte[] btPacket = null;

            try
            {
                if (strFileName != null && strFileName != "")
                {
                    fileStream = new FileStream(strFileName, FileMode.Open, FileAccess.Read);
                }

                // The long file length is narrowed to int, so the file plus JSON and header must
                // fit in an int-sized packet.
                int nDataSize = (fileStream != null) ? (int)fileStream.Length : 0;

                CS_HEADER_PACKET header = new CS_HEADER_PACKET();
                int nSysHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));

                string strJson = (msgtype == MessageType.MSGTYPE_ONLY_DATA) ? JsonConvert.SerializeObject(ReqObj.m_lstData)
                : JsonConvert.SerializeObject(ReqObj.m_lstData, Newtonsoft.Json.Formatting.Indented,
                    new JsonSerializerSettings() { ContractResolver = new JsonContractResolver(msgtype) });

                byte[] btJson = Encoding.UTF8.GetBytes(strJson);

                // The file length goes into the header as the extension size, which tells the
                // receiver where the JSON ends and the file begins.
                header.SetHeader(ReqObj.m_nSessID, CS_PACKET_TYPE.PACKET_REQ_JSON, ReqObj, btJson.Length, nDataSize);
                btPacket = CS_HEADER_PACKET.Binary_StructuresToBytes(header, btJson);

                if (fileStream != null && nDataSize > 0)
                {
                    // The packet is grown after header and JSON are packed; the file is then read
                    // straight into the space after the JSON with a single Read call.
                    Array.Resize(ref btPacket, btPacket.Length + nDataSize);
                    fileStream.Read(btPacket, nSysHeaderSize + header.nBodySize, nDataSize);
                }
            }
            catch (Exception ex)
            {
                logger.Debug("[EXCEPTION] MediaService.MakeRequestFilePacket() : " + ex.Message);
            }
            finally
            {
                // The file is closed whether packing succeeded or not.
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return btPacket;
        }

        /// <summary>
        /// Handles a request reply: pops the queued token, fills the caller's request object with
        /// the server's data through the handler for its command, fires Fire_OnResponse, and then
        /// applies the login close rules. A reply with no matching token is dropped with
        /// ERR_NO_MATCHING_RESPONSE and no callback. Multi-part replies (RES_NEED_MORE_DATA, or a
        /// rebooting server for status) put the token back so the next part matches it too.
        /// </summary>
        public int OnResponse(CS_HEADER_PACKET header, RecvPacket packet, string strJson)
        {
            // Matching uses sequence ID and command; the sub-command joins the key only for
            // REQ_RUN, and every other command is looked up with SUB_NONE.
            RequestToken requestToken = requestQueue.PopRequest(header.nSeqID, (REQ_TYPE)header.nCommand, (header.nCommand == (ushort)REQ_TYPE.REQ_RUN) ? (SUB_REQ_TYPE)header.nSubCommand : SUB_REQ_TYPE.SUB_NONE); ;
            if (requestToken == null)
            {
                return REQ_CODE.ERR_NO_MATCHING_RESPONSE;
            }

            // The response is written into the same RequestObj the caller gave to Request, so
            // callers get their own object back with the results in it.
            RequestObj ResObj = requestToken.requestObject;

            switch ((REQ_TYPE)header.nCommand)
            {
                case REQ_TYPE.REQ_LOGIN:
                    {
                        // The login reply sets the session ID used in every later request and in
                        // all response and event objects.
                        m_nSessID = header.nSessID;
                        MakeReponseObject(header, strJson, ref ResObj);

                        if (ResObj.m_nResCode == RES_CODE.RES_SUCCESS)
                        {
                            logger.Infof("[INFO] **2** ControlSession Login Success IP({0}), Port({1}) SID({2})", strAddress, nPort, nSessID);
                        }
                        else
                        {
                            logger.Infof("[INFO] **2** ControlSession Login Fail IP({0}), Port({1}) SID({2}, RES_CODE({3})", strAddress, nPort, nSessID, ResObj.m_nResCode);
                        }
                    }
                    break;

                case REQ_TYPE.REQ_REMOVE:
                    MakeReponseObject(header, strJson, ref ResObj);
                    break;

                case REQ_TYPE.REQ_STATUS:
                    // A server status reply replaces the data list; other status replies are
                    // appended to it.
                    if ((SUB_REQ_TYPE)header.nSubCommand == SUB_REQ_TYPE.SUB_SERVER)
                    {
                        MakeReponseObject(header, strJson, ref ResObj);
                    }
                    else
                    {
                        // A lone MediaGateway item is the request's own item and is removed so
                        // only returned data remains; other items stay, since these replies are
                        // appended rather than replacing the list.
                        if (ResObj.m_lstData.Count == 1 && ResObj.m_lstData[0] is Channels.MediaGateway)
                        {
                            ResObj.m_lstData.Clear();
                        }

                        // While the server reports rebooting, the reply is appended and the token
                        // re-queued with a fresh tick, and the method returns before the callback,
                        // so the caller hears nothing until a later status reply for the same
                        // sequence ID arrives.
                        if (header.nResCode == (ushort)RES_CODE.RES_SERVER_REBOOTING)
                        {
                            MakeReponseObject(header, strJson, ref ResObj, true);

                            // Refreshing requestTick restarts the token's age from now.
                            requestToken.requestTick = Win32API.GetTickCount();
                            requestQueue.PushRequest(requestToken);
                            return (int)RES_CODE.RES_SERVER_REBOOTING;
                        }
                        else
                        {
                            MakeReponseObject(header, strJson, ref ResObj, true);
                        }
                    }
                    break;

                case REQ_TYPE.REQ_GET:
                case REQ_TYPE.REQ_SET:
                case REQ_TYPE.REQ_ADD:
                    MakeReponseObject(header, strJson, ref ResObj);
                    break;

                case REQ_TYPE.REQ_MEDIA_CONTROL:
                case REQ_TYPE.REQ_ANALYTICS_SEARCH:
                    MakeReponseObject(header, strJson, ref ResObj);
                    break;

                case REQ_TYPE.REQ_MEDIA_REQ:
                case REQ_TYPE.REQ_MEDIA_STOP:
                case REQ_TYPE.REQ_MEDIA_ONVIF_REQ:
                case REQ_TYPE.REQ_MEDIA_ONVIF_STOP:
				    // Media replies go through Res_MediaRequest, which restores the caller's IDs
				    // from the original request item.
				    Res_MediaRequest(header, strJson, ref ResObj);
					break;

                case REQ_TYPE.REQ_MEDIA_TALKCTRL:
                    MakeReponseObject(header, strJson, ref ResObj);
                    break;

                case REQ_TYPE.REQ_SNAP_SHOT:
                    byte[] btBinary = new byte[0];
                    // Snapshot bytes from the extension body are stored in m_btImage of the first
                    // item, which must be a Thumbnail after deserialization; without an extension
                    // body it gets an empty array.
                    MakeReponseObject(header, packet.Buffer, strJson, ref ResObj, ref btBinary);
                    ((Control.Thumbnail)ResObj.m_lstData[0]).m_btImage = btBinary;
                    break;

                case REQ_TYPE.REQ_PATCH:
                case REQ_TYPE.REQ_CHECKSUM:
                case REQ_TYPE.REQ_CFG_IMPORT:
                case REQ_TYPE.REQ_SWUPGRADE:
                    // For a partial reply the token goes back in the queue for the next part and
                    // the callback gets a copy, so each part reaches the listener as its own
                    // object while the queued token keeps the original request.
                    if (header.nResCode == (ushort)RES_CODE.RES_NEED_MORE_DATA)
                    {
                        requestToken.requestTick = Win32API.GetTickCount();
                        requestQueue.PushRequest(requestToken);

                        ResObj            = ResObj.Copy();
                    }
                    
                    MakeReponseObject(header, strJson, ref ResObj);
                    break;

                case REQ_TYPE.REQ_CFG_EXPORT:
                    // Partial export replies are re-queued and delivered as copies with their JSON
                    // only; the final reply also saves its extension bytes to a file.
                    if (header.nResCode == (ushort)RES_CODE.RES_NEED_MORE_DATA)
                    {
                        requestToken.requestTick = Win32API.GetTickCount();
                        requestQueue.PushRequest(requestToken);

                        ResObj              = ResObj.Copy();
                        MakeReponseObject(header, strJson, ref ResObj);
                    }
                    else
                    {
                        // The file name is read from the request's CfgExport before
                        // MakeReponseFileObject replaces the data list.
                        CfgExport data = (CfgExport)ResObj.m_lstData[0];
                        MakeReponseFileObject(header, packet.Buffer, strJson, ref ResObj, data.m_strFileName);
                    }
                    break;

                case REQ_TYPE.REQ_HISTORY_BACKUP:
                    {
                        byte[] binaryData = new byte[0];
                        // Backup bytes are stored in m_btImage of the first item, which must be a
                        // Snapshot after deserialization.
                        MakeReponseObject(header, packet.Buffer, strJson, ref ResObj, ref binaryData);
                        ((Control.Snapshot)ResObj.m_lstData[0]).m_btImage = binaryData;
                    }
                    break;
                case REQ_TYPE.REQ_RUN:
                    if( (SUB_REQ_TYPE)header.nSubCommand == SUB_REQ_TYPE.SUB_START_BACKUP )
                    {
                        // The BackupDeviceInfo stripped before sending is taken from a copy of the
                        // original request, because MakeReponseObject clears the list, and is
                        // appended after the server's data.
                        RequestObj copyObj = ResObj.Copy();
                        Control.BackupDeviceInfo backup = null;
                        if (copyObj.m_lstData.Count > 1  && copyObj.m_lstData[1] is Control.BackupDeviceInfo)
                        {
                            backup = (Control.BackupDeviceInfo)copyObj.m_lstData[1];
                        }
                        MakeReponseObject(header, strJson, ref ResObj);

                        if (backup != null)
                        {
                            ResObj.m_lstData.Add(backup);
                        }
                    }
                    else
                    {
                        MakeReponseObject(header, strJson, ref ResObj);
                    }
                    break;
                case REQ_TYPE.REQ_SEARCH_ANALYTIC_METADATA_LIST:
                    {
                        // A partial AI search reply is re-queued and the callback gets a copy
                        // whose data is a fresh SearchAI, so each part is parsed into a new object
                        // instead of the one kept with the token.
                        if (header.nResCode == (ushort)RES_CODE.RES_NEED_MORE_DATA)
                        {
                            requestToken.requestTick = Win32API.GetTickCount();
                            requestQueue.PushRequest(requestToken);

                            ResObj = ResObj.Copy();
                            BaseObj objRef = ResObj.m_lstData[0];
                            ResObj.m_lstData.Clear();
                            Control.SearchAI newData = new Control.SearchAI();
                            ResObj.m_lstData.Add(newData);
                        }
                        logger.Info("[LOG] ControlSession.DeserializeSearchAI() --Start");
                        // Unlike MakeReponseObject, this parses into the existing first item and
                        // does not set the session ID.
                        MakeAISearchResponseObject(header, strJson, ref ResObj);
                        logger.Info("[LOG] ControlSession.DeserializeSearchAI() --End");
                    }
                    break;

                case REQ_TYPE.REQ_SEARCH_ANALYTIC_FACE_COUNT:
                    {
                        // Same re-queue step; the fresh SearchFaceRecognition is replaced by
                        // MakeReponseObject whenever the body deserializes to a list, because that
                        // call clears the data list first.
                        if (header.nResCode == (ushort)RES_CODE.RES_NEED_MORE_DATA)
                        {
                            requestToken.requestTick = Win32API.GetTickCount();
                            requestQueue.PushRequest(requestToken);

                            ResObj = ResObj.Copy();
                            BaseObj objRef = ResObj.m_lstData[0];
                            ResObj.m_lstData.Clear();
                            Control.SearchFaceRecognition newData = new Control.SearchFaceRecognition();
                            ResObj.m_lstData.Add(newData);
                        }

                        MakeReponseObject(header, strJson, ref ResObj);
                    }
                    break;

                case REQ_TYPE.REQ_BESTSHOT_SEARCH:
                    MakeReponseObject(header, strJson, ref ResObj);
                    break;

                default:
                    MakeReponseObject(header, strJson, ref ResObj);
                    break;
            }

            if (Fire_OnResponse != null)
            {
                // The callback runs before the close checks below, so listeners see a refused
                // login reply before the socket is closed.
                Fire_OnResponse(ResObj);
            }

            if ((ushort)REQ_TYPE.REQ_LOGIN == header.nCommand )
            {
                // ERR_AUTHORITY on login closes the connection.
                if (header.nResCode == (ushort)RES_CODE.ERR_AUTHORITY)
                {
                    logger.Infof("[LOG] ConsoleSession.OnResponse() [IP:Port({0}:{1}), MgUUID({2})] : close by RES_CODE.ERR_AUTHORITY", this.strAddress, this.nPort, m_Uuid);
                    Close();
                }
                else if ((ushort)RES_CODE.LOGIN_UNAUTHORIZED == header.nResCode
                    && ResObj.m_lstData.Count > 0
                    && ResObj.m_lstData[0] is RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest)
                {
                    RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest digest = ResObj.m_lstData[0] as RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest;
                    short nc = 0;
                    // An unauthorized digest login is accepted for now while the returned Nc value
                    // is at most 2; a value that parses above 2 closes the connection. Example: Nc
                    // "00000003" parses to 3 and closes; "2" or a non-numeric Nc keeps the
                    // connection open.
                    if (short.TryParse(digest.Nc, out nc) && nc > 2)
                    {
                        logger.Infof("[LOG] ConsoleSession.OnResponse() [IP:Port({0}:{1}), MgUUID({2})] : close by RES_CODE.LOGIN_UNAUTHORIZED. nc > 1", this.strAddress, this.nPort, m_Uuid);
                        Close();
                    }
                }
            }

            // Success only means the reply was matched and handled; the server's result is in the
            // object's m_nResCode.
            return REQ_CODE.SUCCESS;
        }

        /// <summary>
        /// Overload that replaces the data list.
        /// </summary>
        private void MakeReponseObject(CS_HEADER_PACKET header, string strJson, ref RequestObj ResObj)
        {
            MakeReponseObject(header, strJson, ref ResObj, false);
        }

        /// <summary>
        /// Deserializes the JSON body into BaseObj items through ConsoleObjectConverter and stores
        /// them in ResObj with user IDs decrypted. Session ID and result code are set first, so
        /// they are filled even when parsing fails. A body that deserializes to null leaves the
        /// data list untouched; bAppend false replaces the list and true appends to it.
        /// </summary>
        private void MakeReponseObject(CS_HEADER_PACKET header, string strJson, ref RequestObj ResObj, bool bAppend)
        {
            ResObj.m_nSessID = m_nSessID;
            ResObj.m_nResCode = (RES_CODE)header.nResCode;
            
            try
            {
                var list = JsonConvert.DeserializeObject<List<BaseObj>>(strJson, new ConsoleObjectConverter());
                if( list == null ) return;

                if (bAppend == false)
                {
                    // The list is cleared only after parsing succeeded, so a bad body leaves the
                    // request's own items in place.
                    ResObj.m_lstData.Clear();
                }

                CheckDecryptIDList(list);
                ResObj.m_lstData.AddRange(list);
            }
            catch (Exception ex)
            {
                logger.Errorf("[EXCEPTION] ConsoleSession.MakeReponseObject() [[CMD({0}/{1}), IP:Port({2}:{3}), MgUUID({4})] : Error JsonConvert.DeserializeObject\n{5}", ResObj.m_nCommand, ResObj.m_nSubCommand, strAddress, nPort, m_Uuid, ex.Message);
                ResObj.m_nSessID = m_nSessID;
                // A parse failure overrides the server's code with ERR_INVALID_RESPONSE.
                ResObj.m_nResCode = RES_CODE.ERR_INVALID_RESPONSE;
            }
        }

        /// <summary>
        /// Same as the JSON-only form, then copies the extension body, which starts right after
        /// header and JSON, into btData, creating or resizing it to exactly nExtBodySize bytes.
        /// With no extension body btData keeps its previous content, an empty array for both
        /// callers.
        /// </summary>
        private void MakeReponseObject(CS_HEADER_PACKET header, byte[] btPacket, string strJson, ref RequestObj ResObj, ref byte[] btData)
        {
            MakeReponseObject(header, strJson, ref ResObj);

            int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
            if (header.nExtBodySize > 0)
            {
                if (btData == null)
                {
                    btData = new byte[header.nExtBodySize];
                }
                else if(btData.Length != header.nExtBodySize )
                {
                    Array.Resize(ref btData, (int)header.nExtBodySize);
                }
                Buffer.BlockCopy(btPacket, nHeaderSize + header.nBodySize, btData, 0, (int)header.nExtBodySize);
            }
        }

        /// <summary>
        /// Same as the JSON-only form, then saves the extension body to strFileName through
        /// CommUtil.SaveFile. The save result replaces the result code only when the server
        /// reported success, so a server error is never replaced by the save result.
        /// </summary>
        private void MakeReponseFileObject(CS_HEADER_PACKET header, byte[] btPacket, string strJson, ref RequestObj ResObj, string strFileName)
        {
            MakeReponseObject(header, strJson, ref ResObj);

            int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
            if (header.nExtBodySize > 0)
            {
                int res = CommUtil.SaveFile(strFileName, btPacket, nHeaderSize + header.nBodySize, (int)header.nExtBodySize);

                if (ResObj.m_nResCode == RES_CODE.RES_SUCCESS)
                {
                    // SaveFile's int result is used directly as a RES_CODE.
                    ResObj.m_nResCode = (RES_CODE)res;
                }
            }
        }
        
        /// <summary>
        /// Turns an event packet into an EventObj and passes it to Fire_OnEvent. Most event types
        /// use MakeEventObject; a few then stamp fields on the first item, backup completion also
        /// copies the extension body, device log changes use a hand parser, and a challenge request
        /// produces no event.
        /// </summary>
        public int OnEvent(CS_HEADER_PACKET header, RecvPacket packet, string strJson)
        {
            EventObj eventObj = null;

            switch (header.nCommand)
            {
                case ((ushort)EVENT_TYPE.EVENT_BROADCAST_IP_SCAN):
                    eventObj = MakeEventObject(header, strJson);
                    break;

                case ((ushort)EVENT_TYPE.EVENT_SCAN_OTHER_VENDORS):
                    // Scan results from other vendors get this session's UUID as their media
                    // server and the media gateway unit type, set on the first item only.
                    eventObj = MakeEventObject(header, strJson);
                    if( eventObj == null )
                    {
                        break;
                    }
                    ((Control.DeviceIpScan)eventObj.m_lstData[0]).m_MediaServerUuid = m_Uuid;
                    ((Control.DeviceIpScan)eventObj.m_lstData[0]).m_nUnitType = CHANNEL_TYPE.CHTYPE_MEDIA_GATEWAY;
                    break;
                case ((ushort)EVENT_TYPE.EVENT_IP_INSTALL_RESULT):
                case ((ushort)EVENT_TYPE.EVENT_IP_INSTALL_RESULT_MULTI):
                    eventObj = MakeEventObject(header, strJson);
                    break;
                case ((ushort)EVENT_TYPE.EVENT_REQ_REGISTER):
                    eventObj = MakeEventObject(header, strJson);
                    break;
                case ((ushort)EVENT_TYPE.EVENT_REQ_MEDIA_RESULT):
                    eventObj = MakeEventObject(header, strJson);
                    if( eventObj == null )
                    {
                        break;
                    }
                    // The first item's media ID is exposed as m_nParam; the cast requires the
                    // first item to be a MediaReq.
                    eventObj.m_nParam = (int)((Control.MediaReq)eventObj.m_lstData[0]).m_nMediaID;
                    break;
                case ((ushort)EVENT_TYPE.EVENT_REQ_STREAM_RESULT):
                    eventObj = MakeEventObject(header, strJson);
                    if (eventObj == null)
                    {
                        break;
                    }
                    // Same for stream results, where the first item must be a MediaCtrl.
                    eventObj.m_nParam = (int)((Control.MediaCtrl)eventObj.m_lstData[0]).m_nMediaID;
                    break;
                case ((ushort)EVENT_TYPE.EVENT_INSTALL_STATUS):
                    eventObj = MakeEventObject(header, strJson);
                    break;
                case ((ushort)EVENT_TYPE.EVENT_ALL_LOG_CHANGED):
                case ((ushort)EVENT_TYPE.EVENT_DEVICE_STATUS_CHANGED):
                case ((ushort)EVENT_TYPE.EVENT_CONFIG_CHANGE):
                case ((ushort)EVENT_TYPE.EVENT_ANALYTICS_METADATA_EVENT):
                case ((ushort)EVENT_TYPE.EVENT_MEDIA_SERVER_STATUS):
                case ((ushort)EVENT_TYPE.EVENT_UPGRADE_RESULT):
                case ((ushort)EVENT_TYPE.EVENT_PROFILE_TOKEN):
                case ((ushort)EVENT_TYPE.EVENT_SETTINGS_TYPE_CHANGED):
                    eventObj = MakeEventObject(header, strJson);
                    break;
                case ((ushort)EVENT_TYPE.EVENT_FINISH_BACKUP):
                {
                    byte[] binaryData = new byte[0];
                    // Backup completion carries binary data in its extension body, stored on the
                    // first item, which must be a MediaServerConfig.
                    eventObj = MakeEventObject(header, packet.Buffer, strJson, ref binaryData);
                    ((Control.MediaServerConfig)eventObj.m_lstData[0]).m_btMsBinaryData = binaryData;
                    break;
                }
                case ((ushort)EVENT_TYPE.EVENT_DEVICE_LOG_CHANGED):
                    eventObj = MakeEventLogObject(header, strJson);
                    break;
                case ((ushort)EVENT_TYPE.EVENT_REQUEST_CHALLENGE):
                    // No EventObj is built for a challenge request, so nothing is fired for it.
                    break;
                default:
                    eventObj = MakeEventObject(header, strJson);
                    break;
            }

            // Events are built even with no listener and then dropped.
            if (eventObj != null && Fire_OnEvent != null)
            {
                Fire_OnEvent(eventObj);
            }
            return REQ_CODE.SUCCESS;
        }

        /// <summary>
        /// Builds an EventObj from the header and JSON. IP scan events and register or
        /// multi-install events use the token parsers below; every other type uses
        /// ConsoleObjectConverter. The first item's UUIDs become the event's, and all items are
        /// added with user IDs decrypted. It always returns an object, which holds no data when
        /// parsing fails or the list is empty.
        /// </summary>
        private EventObj MakeEventObject(CS_HEADER_PACKET header, string strJson)
        {
            EventObj eventObj = new EventObj((EVENT_TYPE)header.nCommand, (SUB_EVENT_TYPE)header.nSubCommand);

            eventObj.m_nSessID   = m_nSessID;
            eventObj.m_nResCode  = (RES_CODE)header.nResCode;
            
            try
            {
                List<BaseObj> list = null;
                switch (eventObj.m_nCommand)
                {
                    case EVENT_TYPE.EVENT_BROADCAST_IP_SCAN:
                    case EVENT_TYPE.EVENT_SCAN_OTHER_VENDORS:
                        list = DeserializeDeviceIpScan(strJson);
                        break;
                    case EVENT_TYPE.EVENT_REQ_REGISTER:
                    // A single install result is not in this list and goes through the generic
                    // converter; only register and multi-install use the hand parser.
                    case EVENT_TYPE.EVENT_IP_INSTALL_RESULT_MULTI:
                        list = DeserializeDeviceIpInstlall(strJson);
                        break;
                    default:
                        list = JsonConvert.DeserializeObject<List<BaseObj>>(strJson, new ConsoleObjectConverter());
                        break;
                }
                if (list != null && list.Count > 0)
                {
                    CheckDecryptIDList(list);

                    // Only the first item decides the event's UUID and parent UUID.
                    BaseObj employee = list[0];
                    eventObj.m_Uuid = employee.Uuid;                    
                    eventObj.m_ParentUuid = employee.ParentUuid;
                    eventObj.m_lstData.AddRange(list);
                }
            }
            catch (Exception ex)
            {
                logger.Errorf("[EXCEPTION] ConsoleSession.MakeReponseObject() [[EVT({0}/{1}), IP:Port({2}:{3}), MgUUID({4})] : Error JsonConvert.DeserializeObject\n{5}", eventObj.m_nCommand, eventObj.m_nSubCommand, strAddress, nPort, m_Uuid, ex.Message);
                return eventObj;
            }

            return eventObj;
        }

        /// <summary>
        /// Event version that also copies the extension body into btData, sized to nExtBodySize,
        /// from the offset header plus body.
        /// </summary>
        private EventObj MakeEventObject(CS_HEADER_PACKET header, byte[] btPacket, string strJson, ref byte[] btData)
        {
            EventObj EventObj = MakeEventObject(header, strJson);

            int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
            if (header.nExtBodySize > 0)
            {
                if (btData == null)
                {
                    btData = new byte[header.nExtBodySize];
                }
                else if(btData.Length != header.nExtBodySize )
                {
                    Array.Resize(ref btData, (int)header.nExtBodySize);
                }
                Buffer.BlockCopy(btPacket, nHeaderSize + header.nBodySize, btData, 0, (int)header.nExtBodySize);
            }
            return EventObj;
        }

        /// <summary>
        /// Hand-parses a device log event into one Control.Log by walking all tokens and matching
        /// property names at any depth. Recognised names read their value token; several are read
        /// and dropped. The parameter object is copied into an MQ_Event and selected fields into
        /// the log. A parse exception returns the event without the Log item.
        /// </summary>
        private EventObj MakeEventLogObject(CS_HEADER_PACKET header, string strJson)
        {
            EventObj eventObj = new EventObj((EVENT_TYPE)header.nCommand, (SUB_EVENT_TYPE)header.nSubCommand); ;
            eventObj.m_nSessID = m_nSessID;
            eventObj.m_nResCode = (RES_CODE)header.nResCode;

            Control.Log origin = new Control.Log();

            try
            {
                JsonTextReader reader = new JsonTextReader(new StringReader(strJson));
                while (reader.Read())
                {
                    // EndObject tokens are skipped; for the rest Value is cast to string, which is
                    // null for structural tokens and the name for property names. The value of an
                    // unlisted property also reaches this cast, so it must be a string or null; a
                    // number or boolean makes the cast throw and ends parsing through the catch.
                    if (reader.TokenType != JsonToken.EndObject)
                    {
                        if ((string)reader.Value == "guid")
                        {
                            reader.Read();
                            origin.m_nLogID = (string)reader.Value;
                        }
                        else if ((string)reader.Value == "logType")
                        {
                            reader.Read();
                            // JSON integers arrive as boxed long, so they are unboxed as long
                            // before narrowing to uint.
                            origin.m_nType = (LOG_TYPE)(uint)(long)reader.Value;
                        }
                        else if ((string)reader.Value == "logSubType")
                        {
                            reader.Read();
                            origin.m_nSubLogType = (uint)(long)reader.Value;
                        }                        
                        else if ((string)reader.Value == "logCategory")
                        {
                            // Category and explanation are read past and not stored.
                            reader.Read();
                        }
                        else if ((string)reader.Value == "logExplanation")
                        {
                            reader.Read();
                        }
                        else if ((string)reader.Value == "status")
                        {
                            reader.Read();
                            // The value is read past; every log is marked NO_CONFIRM whatever the
                            // server sent.
                            origin.m_nStatus = CONFIRM_STATUS.NO_CONFIRM;
                        }
                        else if ((string)reader.Value == "context")
                        {
                            reader.Read();
                            string str = (string)reader.Value;
                            // Lower-cased substring checks in the order start, end, occur.
                            // Example: "Start" maps to START, "Ended" to END; text containing none
                            // of the three leaves EventContext unchanged.
                            if (str.ToLower().Contains("start"))
                            {
                                origin.EventContext = EVENT_CONTEXT.START;
                            }
                            else if (str.ToLower().Contains("end"))
                            {
                                origin.EventContext = EVENT_CONTEXT.END;
                            }
                            else if (str.ToLower().Contains("occur"))
                            {
                                origin.EventContext = EVENT_CONTEXT.OCCUR;
                            }
                        }
                        else if ((string)reader.Value == "occurrenceTimeMill")
                        {
                            reader.Read();
                            // Occurrence time is kept as raw milliseconds.
                            origin.m_nDeviceTime = (ulong)(long)reader.Value;
                        }
                        else if ((string)reader.Value == "detectionTimeMill")
                        {
                            reader.Read();
                            // Detection time is converted to a local DateTime through CommUtil.
                            origin.m_tTime = CommUtil.ConvertMillisecondsTimeTToDateTime((long)reader.Value, DateTimeKind.Local);
                        }
                        else if ((string)reader.Value == "sourceGuid")
                        {
                            reader.Read();
                            // The source GUID identifies both the event and the log entry; a
                            // non-Guid string throws and ends parsing through the catch.
                            eventObj.m_Uuid = new Guid((string)reader.Value);
                            origin.Uuid = new Guid((string)reader.Value);
                        }
                        else if ((string)reader.Value == "sourceName")
                        { 
                            reader.Read();
                        }
                        else if ((string)reader.Value == "sourcePguid")
                        {
                            reader.Read();
                            // The parent GUID becomes the event's parent and the log's device
                            // UUID.
                            eventObj.m_ParentUuid = new Guid((string)reader.Value);
                            origin.m_DeviceUuid = new Guid((string)reader.Value);
                        }
                        else if ((string)reader.Value == "sourceIpAddress")
                        {
                            reader.Read();
                        }
                        else if ((string)reader.Value == "domainGuid")
                        {
                            reader.Read();
                        }
                        else if ((string)reader.Value == "serverGuid")
                        {
                            reader.Read();
                            // Guid.Parse throws for a non-Guid string, which also ends parsing
                            // through the catch.
                            origin.m_systemUuid = Guid.Parse((string)reader.Value);
                        }
                        else if ((string)reader.Value == "sourceGroupGuid") 
                        {
                            reader.Read();
                        }
                        else if ((string)reader.Value == "sourceGroupName")
                        {
                            reader.Read();
                        }
                        else if ((string)reader.Value == "channelIndex")
                        {
                            reader.Read();
                        }
                        else if ((string)reader.Value == "logTypeName")
                        {
                            reader.Read();
                        }
                        else if ((string)reader.Value == "ruleName")
                        {
                            reader.Read();
                        }
                        else if ((string)reader.Value == "parameter")
                        {
                            // Known fields of the parameter object are copied into both the
                            // MQ_Event parameter map and the log. The inner loop stops at the
                            // first EndObject, so the object is expected to be flat.
                            MQ_Event mqEvent = new MQ_Event();
                            reader.Read();
                            if (reader.TokenType == JsonToken.StartObject)
                            {
                                while (reader.Read())
                                {
                                    if (reader.TokenType == JsonToken.EndObject)
                                    {
                                        break;
                                    }

                                    if ((string)reader.Value == "message")
                                    {
                                        reader.Read();
                                        mqEvent.Parameter["message"] = (string)reader.Value;
                                        origin.m_strLogMsg = (string)reader.Value;
                                    }
                                    else if ((string)reader.Value == "userAddress")
                                    {
                                        reader.Read();
                                        mqEvent.Parameter["userAddress"] = (string)reader.Value;
                                        origin.m_strUserAddress = (string)reader.Value;
                                    }
                                    else if ((string)reader.Value == "sourceName")
                                    {
                                        reader.Read();
                                        mqEvent.Parameter["sourceName"] = (string)reader.Value;
                                        origin.m_strSourceName = (string)reader.Value;
                                    }
                                    else if ((string)reader.Value == "sourceAddress")
                                    {
                                        reader.Read();
                                        mqEvent.Parameter["sourceAddress"] = (string)reader.Value;
                                        origin.m_strSourceAddress = (string)reader.Value;
                                    }
                                }
                            }
                            // Attached even when the parameter value was not an object, in which
                            // case the MQ_Event is empty.
                            origin.m_evtExtraInfo = mqEvent;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Errorf("[EXCEPTION] ConsoleSession.MakeEventLogObject() [[EVT({0}/{1}), IP:Port({2}:{3}), MgUUID({4})] : Error JsonConvert.DeserializeObject\n{5}", eventObj.m_nCommand, eventObj.m_nSubCommand, strAddress, nPort, m_Uuid, ex.Message);
                return eventObj;
            }

            // The Log is added only when the whole body was read without an exception.
            eventObj.m_lstData.Add(origin);
            return eventObj;
        }

        /// <summary>
        /// Token parser for device IP scan events. Each StartObject starts a new DeviceIpScan and
        /// each EndObject adds the current one to the list, so objects must be flat: a nested
        /// object would start a fresh item. Tokens outside an object are skipped. Numeric fields
        /// use TryParse on the value text, which sets them to 0 when parsing fails; boolean fields
        /// need real JSON booleans or the cast throws.
        /// </summary>
        private List<BaseObj> DeserializeDeviceIpScan(string strJson)
        {
            List<BaseObj> lstData = new List<BaseObj>();
            Control.DeviceIpScan data = null;

            JsonTextReader reader = new JsonTextReader(new StringReader(strJson));

            while (reader.Read())
            {
                if (reader.TokenType == JsonToken.StartObject)
                {
                    data = new Control.DeviceIpScan();
                }

                // Tokens before the first object, such as the opening array bracket, are skipped.
                if (data == null)
                {
                    continue;
                }

                // The item is added when its object closes and the slot cleared, so a following
                // object starts fresh.
                if (reader.TokenType == JsonToken.EndObject)
                {
                    lstData.Add(data);
                    data = null;
                }
                else if ( reader.TokenType == JsonToken.PropertyName )
                {
                    if (((string)reader.Value == "MediaGatewayUuid"))
                    {
                        reader.Read();
                        // new Guid throws for a non-Guid string; MakeEventObject catches it and
                        // returns the event with no data.
                        data.m_MediaServerUuid = new Guid((string)reader.Value);
                    }
                    else if (((string)reader.Value == "ScanWaitTime"))
                    {
                        reader.Read();
                        // int.TryParse writes 0 into the field when the text does not parse.
                        int.TryParse(reader.Value.ToString(), out data.m_nScanWaitTime);
                    }
                    else if (((string)reader.Value == "VendorName"))
                    {
                        reader.Read();
                        data.m_strVendorName = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "ModelName"))
                    {
                        reader.Read();
                        data.m_strModelName = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "ModelType"))
                    {
                        reader.Read();
                        data.m_strModelType = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "DeviceName"))
                    {
                        reader.Read();
                        data.m_strDeviceName = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "MACAddress"))
                    {
                        reader.Read();
                        data.m_strMACAddress = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "IPAddress"))
                    {
                        reader.Read();
                        data.m_strIPAddress = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "SubnetMask"))
                    {
                        reader.Read();
                        data.m_strSubnetMask = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "Gateway"))
                    {
                        reader.Read();
                        data.m_strGateway = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "Port"))
                    {
                        reader.Read();
                        ushort.TryParse(reader.Value.ToString(), out data.m_nPort);
                    }
                    else if (((string)reader.Value == "HttpPort"))
                    {
                        reader.Read();
                        ushort.TryParse(reader.Value.ToString(), out data.m_nHttpPort);
                    }
                    else if (((string)reader.Value == "HttpsPort"))
                    {
                        reader.Read();
                        ushort.TryParse(reader.Value.ToString(), out data.m_nHttpsPort);
                    }
                    else if (((string)reader.Value == "SupportIpInstall"))
                    {
                        reader.Read();
                        data.m_bIpInstall = (bool)reader.Value;
                    }
                    else if (((string)reader.Value == "ChannelType"))
                    {
                        reader.Read();
                        // The value loaded into val does not survive a failed parse, because
                        // TryParse sets its out argument to 0; an unparsable channel type
                        // therefore becomes 0.
                        uint val = (uint)data.m_nUnitType;
                        uint.TryParse(reader.Value.ToString(), out val);
                        data.m_nUnitType = (CHANNEL_TYPE)val;
                    }
                    else if (((string)reader.Value == "DeviceProtocolType"))
                    {
                        reader.Read();
                        // Same rule: an unparsable protocol type becomes 0.
                        uint val = (uint)data.m_nDeviceProtocolType;
                        uint.TryParse(reader.Value.ToString(), out val);
                        data.m_nDeviceProtocolType = (DEVICE_PROTOCOL_TYPE)val;
                    }
                    else if (((string)reader.Value == "DeviceID"))
                    {
                        reader.Read();
                        uint.TryParse(reader.Value.ToString(), out data.m_nDeviceID);
                    }
                    else if (((string)reader.Value == "Nonce"))
                    {
                        reader.Read();
                        data.m_strNonce = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "IsEncryptedPassword"))
                    {
                        reader.Read();
                        // A direct bool cast, so the JSON value must be a boolean, not a string.
                        data.m_isEncryptedPassword = (bool)reader.Value;
                    }
                    else if (((string)reader.Value == "IsNoPassword"))
                    {
                        reader.Read();
                        data.m_isNoPassword = (bool)reader.Value;
                    }
                    else if ((string)reader.Value == "ParentUuid")
                    {
                        reader.Read();
                        data.ParentUuid = new Guid((string)reader.Value);
                    }
                    else if ((string)reader.Value == "Uuid")
                    {
                        reader.Read();
                        data.Uuid = new Guid((string)reader.Value);
                    }
                    else if ((string)reader.Value == "IsHttps")
                    {
                        reader.Read();
                        data.m_isHttps = (bool)reader.Value;
                    }
                }
            }
            return lstData;
        }

        /// <summary>
        /// Same flat-object parser for register and multi-install events, producing DeviceIpInstall
        /// items that add result code, network mode and user ID to the address fields.
        /// </summary>
        private List<BaseObj> DeserializeDeviceIpInstlall(string strJson)
        {
            List<BaseObj> lstData = new List<BaseObj>();
            Control.DeviceIpInstall data = null;

            JsonTextReader reader = new JsonTextReader(new StringReader(strJson));

            while (reader.Read())
            {
                if (reader.TokenType == JsonToken.StartObject)
                {
                    data = new Control.DeviceIpInstall();
                }

                if (data == null)
                {
                    continue;
                }

                if (reader.TokenType == JsonToken.EndObject)
                {
                    lstData.Add(data);
                    data = null;
                }
                else if (reader.TokenType == JsonToken.PropertyName)
                {
                    if (((string)reader.Value == "MediaGatewayUuid"))
                    {
                        reader.Read();
                        data.m_MediaServerUuid = new Guid((string)reader.Value);
                    }
                    else if (((string)reader.Value == "VendorName"))
                    {
                        reader.Read();
                        data.m_strVendorName = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "ModelName"))
                    {
                        reader.Read();
                        data.m_strModelName = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "DeviceName"))
                    {
                        reader.Read();
                        data.m_strDeviceName = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "MACAddress"))
                    {
                        reader.Read();
                        data.m_strMACAddress = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "IPAddress"))
                    {
                        reader.Read();
                        data.m_strIPAddress = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "SubnetMask"))
                    {
                        reader.Read();
                        data.m_strSubnetMask = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "Gateway"))
                    {
                        reader.Read();
                        data.m_strGateway = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "Port"))
                    {
                        reader.Read();
                        ushort.TryParse(reader.Value.ToString(), out data.m_nPort);
                    }
                    else if (((string)reader.Value == "HttpPort"))
                    {
                        reader.Read();
                        ushort.TryParse(reader.Value.ToString(), out data.m_nHttpPort);
                    }
                    else if (((string)reader.Value == "ResCode"))
                    {
                        reader.Read();
                        // TryParse sets resCode to 0 on failure, so an unparsable result code
                        // becomes RES_CODE 0.
                        uint resCode = (uint)data.m_nResCode;
                        uint.TryParse(reader.Value.ToString(), out resCode);
                        data.m_nResCode = (RES_CODE)resCode;
                    }
                    else if (((string)reader.Value == "NetworkMode"))
                    {
                        reader.Read();
                        // Same rule: an unparsable network mode becomes 0.
                        uint netMode = (uint)data.m_nNetworkMode;
                        uint.TryParse(reader.Value.ToString(), out netMode);
                        data.m_nNetworkMode = (NETWORK_MODE)netMode;
                    }
                    else if (((string)reader.Value == "UserID"))
                    {
                        reader.Read();
                        data.m_strUserID = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "Nonce"))
                    {
                        reader.Read();
                        data.m_strNonce = (string)reader.Value;
                    }
                    else if (((string)reader.Value == "IsEncryptedPassword"))
                    {
                        reader.Read();
                        data.m_isEncryptedPassword = (bool)reader.Value;
                    }
                    else if ((string)reader.Value == "ParentUuid")
                    {
                        reader.Read();
                        data.ParentUuid = new Guid((string)reader.Value);
                    }
                    else if ((string)reader.Value == "Uuid")
                    {
                        reader.Read();
                        data.Uuid = new Guid((string)reader.Value);
                    }
                }
            }
            return lstData;
        }

        /// <summary>
        /// Sets the result code and, when the first data item is a SearchAI, parses the JSON into
        /// it; otherwise only the code is set.
        /// </summary>
        private void MakeAISearchResponseObject(CS_HEADER_PACKET header, string strJson, ref RequestObj ResObj)
        {
            ResObj.m_nResCode = (RES_CODE)header.nResCode;

            Control.SearchAI playback = ResObj.m_lstData[0] as Control.SearchAI;
            if (playback == null)
            {
                return;
            }

            DeserializeSearchAI(strJson, ref playback);
        }

        /// <summary>
        /// Builds a best-shot search packet from only the SearchBestShot items in the request, each
        /// written as an object by its own WriteJsonData. No contract resolver, no user-ID
        /// encryption and no extension body; with no such items the body is an empty JSON array.
        /// </summary>
        private byte[] MakeRequestPacket_SearchBestshot(RequestObj ReqObj)
        {
            byte[] btPacket = null;

            List<BaseObj> lstData = ReqObj.m_lstData.FindAll(obj => obj is Control.SearchBestShot);

            StringBuilder sb = new StringBuilder();
            JsonWriter writer = new JsonTextWriter(new StringWriter(sb));

            writer.WriteStartArray();
            {
                foreach(Control.SearchBestShot data in lstData)
                {
                    writer.WriteStartObject();
                    {
                        data.WriteJsonData(ref writer);
                    }
                    writer.WriteEndObject();
                }
            }
            writer.WriteEndArray();
            // Close flushes the writer into sb before it is read.
            writer.Close();

            string strJson = sb.ToString();

            byte[] btJson = Encoding.UTF8.GetBytes(strJson);


            CS_HEADER_PACKET header = new CS_HEADER_PACKET();
            int nSysHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));

            header.SetHeader(ReqObj.m_nSessID, CS_PACKET_TYPE.PACKET_REQ_JSON, ReqObj, btJson.Length);
            btPacket = CS_HEADER_PACKET.Binary_StructuresToBytes(header, btJson);

            return btPacket;
        }

        /// <summary>
        /// Sets the result code and, when the first data item is a SearchBestShot, parses the JSON
        /// into it.
        /// </summary>
        private void MakeBestShotResponseObject(CS_HEADER_PACKET header, string strJson, ref RequestObj ResObj)
        {
            ResObj.m_nResCode = (RES_CODE)header.nResCode;

            Control.SearchBestShot data = ResObj.m_lstData[0] as Control.SearchBestShot;
            if (data == null)
            {
                return;
            }

            DeserializeSearchBestShot(strJson, ref data);
        }

        /// <summary>
        /// Passes the request type to RequestQueue.PeekRequest and returns its result.
        /// </summary>
        public List<RequestObj> PeekRequestQueue(REQ_TYPE nReqType)
        {
            return requestQueue.PeekRequest(nReqType);
        }

        /// <summary>
        /// Sends a heartbeat when connected, with a new sequence ID from CommUtil. It goes through
        /// Request, where Req_HeartBeat fills the body, and it is never queued, so no reply to it
        /// is matched.
        /// </summary>
        public void SendHeartBeat()
        {
            if (IsConnected == false) return;

            uint nCurTick = (Win32API.GetTickCount());
            RequestObj reqObj = null;
            reqObj = new RequestObj(REQ_TYPE.REQ_HEARTBEAT);

            reqObj.m_nSeqID = CommUtil.GetNextSeqID();
            reqObj.m_nSessID = m_nSessID;
            Request(reqObj);
        }

        /// <summary>
        /// Session key: the SESSION_TYPE name of m_nSessType, an underscore, then the UUID text;
        /// two sessions with the same type and UUID give the same key.
        /// </summary>
        public override string Key
        {
            get
            {
                return ((SESSION_TYPE)(ushort)m_nSessType).ToString() + "_" + m_Uuid.ToString();
            }
        }

        // Command of the last request sent; the heartbeat check skips reconnecting during a SW upload.
        public uint nLastSendCommand { get; private set; }

        public bool IsStarted
        {
            get { return isStarted; }
        }

        public SESSION_STAT RemoteStatus
        {
            get { return remoteStatus; }
        }

        public uint LastReceiveTick
        {
            get { return lastReceiveTick; }
        }

        public uint LastReconnectTick
        {
            get { return lastReconnectTick; }
        }

        public string WANAddress
        {
            get { return wanAddress; }
        }

        /// <summary>
        /// Reads and writes connectReference under the same lock the connect paths use.
        /// </summary>
        public int ConnectReferenceCount
        {
            get
            {
                lock (this)
                {
                    return connectReference;
                }
            }
            set
            {
                lock (this)
                {
                    connectReference = value;
                }
            }
        }

        /// <summary>
        /// True while registerRequest is non-null; OnConnected then does not retry a failed
        /// connect.
        /// </summary>
        public bool IsRegistering
        {
            get {
                if (registerRequest != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Rebuilds a media request reply. The server's MediaID becomes AgentMID, and the caller's
        /// MediaID, screen, tile and redirect UUID are restored from the original request item.
        /// Example: the caller asked with MediaID 3 and the server answered MediaID 41; the result
        /// has AgentMID 41 and MediaID 3.
        /// </summary>
        private void Res_MediaRequest(CS_HEADER_PACKET header, string json, ref RequestObj ResObj)
        {
            // Taken before the list is cleared; this is the caller's unchanged MediaReq held by
            // the token.
            Control.MediaReq origin = (Control.MediaReq)(ResObj.m_lstData[0]);

            ResObj.m_lstData.Clear();
            MakeReponseObject(header, json, ref ResObj);

            // Requires the reply body to hold at least one item, and the first must be a MediaReq.
            Control.MediaReq data = (Control.MediaReq)ResObj.m_lstData[0];
            data.m_nAgentMID = data.m_nMediaID;

            data.m_nMediaID  = origin.m_nMediaID;
            data.m_nScreenID = origin.m_nScreenID;
            data.m_nTileID   = origin.m_nTileID;

            data.RedirectUuid = origin.RedirectUuid;
            // Errors are only logged, at debug level; the object still reaches the callback
            // carrying the error code.
            if (ResObj.m_nResCode != RES_CODE.RES_SUCCESS)
            {
                logger.Debug(string.Format(
                    "[ERROR] ControlSession.Res_MediaRequest() return error. Command({0}), SubCommand({1}), StreamType({2}), RES_CODE({3})",
                    ResObj.m_nCommand, ResObj.m_nSubCommand, data.m_nStreamType, ResObj.m_nResCode));
            }
        }

        /// <summary>
        /// Makes the heartbeat body exactly one HeartBeat: reuses the first item when it is one,
        /// otherwise creates one, stamps the session UUID, the current tick and heartbeat type 1,
        /// then packs it with MSGTYPE_STREAM.
        /// </summary>
        private void Req_HeartBeat(RequestObj ReqObj, ref byte[] btPacket)
        {
            Control.HeartBeat heartbeat = (ReqObj.m_lstData.Count == 0 || !(ReqObj.m_lstData[0] is Control.HeartBeat)) ? new Control.HeartBeat() : (Control.HeartBeat)ReqObj.m_lstData[0];

            heartbeat.Uuid              = m_Uuid;
            heartbeat.m_nTime           = Win32API.GetTickCount();
            heartbeat.m_nHeartbeatType  = 1;

            // Any other items in the request are dropped so only the heartbeat is sent.
            ReqObj.m_lstData.Clear();
            ReqObj.m_lstData.Add(heartbeat);

            btPacket = MakeRequestPacket(ReqObj, MessageType.MSGTYPE_STREAM);
        }

        /// <summary>
        /// Token parser for AI metadata search replies. It clears only the report list, then walks
        /// the top level: UUIDs and the camera list are stored, search criteria (times, flags) are
        /// stored or read past, and each object in AISearchReportList becomes an AISearchReport
        /// with its own attribute blocks. Attribute strings are upper-cased, and bag, glasses and
        /// mask values are normalised.
        /// </summary>
        private void DeserializeSearchAI(string strJson, ref Control.SearchAI searchAI)
        {
            JsonTextReader reader = new JsonTextReader(new StringReader(strJson));

            // CameraUuidList is not cleared, so camera UUIDs are appended to whatever the object
            // already holds.
            searchAI.AISearchReportList.Clear();

            while (reader.Read())
            {
                // Only property names are dispatched; other tokens fall through.
                if (reader.TokenType != JsonToken.PropertyName)
                {

                }
                else if ((string)reader.Value == "ParentUuid")
                {
                    reader.Read();
                    searchAI.ParentUuid = new Guid((string)reader.Value);
                }
                else if ((string)reader.Value == "Uuid")
                {
                    reader.Read();
                    searchAI.Uuid = new Guid((string)reader.Value);
                }
                else if ((string)reader.Value == "TypeName")
                {
                    // The type name is read past and not stored.
                    reader.Read();
                }
                else if ((string)reader.Value == "CameraUuidList")
                {
                    reader.Read();
                    if (reader.TokenType == JsonToken.StartArray)
                    {
                        while (reader.Read())
                        {
                            if (reader.TokenType == JsonToken.EndArray)
                            {
                                break;
                            }
                            // Each array element must be a Guid string, or new Guid throws.
                            Guid cameraUuid = new Guid((string)reader.Value);
                            searchAI.CameraUuidList.Add(cameraUuid);
                        }
                    }
                }
                else if ((string)reader.Value == "StartTime")
                {
                    reader.Read();
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        while (reader.Read())
                        {
                            if (reader.TokenType == JsonToken.EndObject)
                            {
                                break;
                            }

                            // Time fields are parsed from their text and get 0 when parsing fails.
                            // Year uses short and the other fields byte, so a value above 255 in a
                            // byte field also gives 0.
                            if ((string)reader.Value == "wYear")
                            {
                                reader.Read();
                                short val = 0;
                                short.TryParse(reader.Value.ToString(), out val);
                                searchAI.StartTime.wYear = val;
                            }
                            else if ((string)reader.Value == "wMonth")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.StartTime.wMonth = val;
                            }
                            else if ((string)reader.Value == "wDay")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.StartTime.wDay = val;
                            }
                            else if ((string)reader.Value == "wHour")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.StartTime.wHour = val;
                            }
                            else if ((string)reader.Value == "wMinute")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.StartTime.wMinute = val;
                            }
                            else if ((string)reader.Value == "wSecond")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.StartTime.wSecond = val;
                            }
                            else if ((string)reader.Value == "bDST")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.StartTime.bDST = val;
                            }
                        }
                    }
                }
                else if ((string)reader.Value == "EndTime")
                {
                    reader.Read();
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        while (reader.Read())
                        {
                            if (reader.TokenType == JsonToken.EndObject)
                            {
                                break;
                            }

                            if ((string)reader.Value == "wYear")
                            {
                                reader.Read();
                                short val = 0;
                                short.TryParse(reader.Value.ToString(), out val);
                                searchAI.EndTime.wYear = val;
                            }
                            else if ((string)reader.Value == "wMonth")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.EndTime.wMonth = val;
                            }
                            else if ((string)reader.Value == "wDay")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.EndTime.wDay = val;
                            }
                            else if ((string)reader.Value == "wHour")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.EndTime.wHour = val;
                            }
                            else if ((string)reader.Value == "wMinute")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.EndTime.wMinute = val;
                            }
                            else if ((string)reader.Value == "wSecond")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.EndTime.wSecond = val;
                            }
                            else if ((string)reader.Value == "bDST")
                            {
                                reader.Read();
                                byte val = 0;
                                byte.TryParse(reader.Value.ToString(), out val);
                                searchAI.EndTime.bDST = val;
                            }
                        }
                    }
                }
                else if ((string)reader.Value == "IsHuman")
                {
                    // A JSON boolean reaches here as a boxed bool whose text is True or False,
                    // which bool.TryParse accepts; any other text gives false.
                    reader.Read();
                    bool val = false;
                    bool.TryParse(reader.Value.ToString(), out val);
                    searchAI.IsHuman = val;
                }
                else if ((string)reader.Value == "IsFace")
                {
                    reader.Read();
                    bool val = false;
                    bool.TryParse(reader.Value.ToString(), out val);
                    searchAI.IsFace = val;
                }
                else if ((string)reader.Value == "IsVehicle")
                {
                    reader.Read();
                    bool val = false;
                    bool.TryParse(reader.Value.ToString(), out val);
                    searchAI.IsVehicle = val;
                }
                else if ((string)reader.Value == "IsLicensePlate")
                {
                    reader.Read();
                    bool val = false;
                    bool.TryParse(reader.Value.ToString(), out val);
                    searchAI.IsLicensePlate = val;
                }
                else if ((string)reader.Value == "Human")
                {
                    // Top-level Human criteria are only read past; nothing is stored. The Face,
                    // Vehicle and LicensePlate blocks at this level are handled the same way.
                    reader.Read();
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        while (reader.Read())
                        {
                            if (reader.TokenType == JsonToken.EndObject)
                            {
                                break;
                            }
                            else if (reader.TokenType == JsonToken.PropertyName)
                            {
                                // Shape and Bestshot objects are read past field by field, and
                                // each list attribute is read past up to its closing bracket.
                                if ((string)reader.Value == "Shape")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartObject)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndObject)
                                            {
                                                break;
                                            }

                                            if ((string)reader.Value == "Utc")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Timestamp")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "ObjectID")
                                            {
                                                reader.Read();
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Bestshot")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartObject)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndObject)
                                            {
                                                break;
                                            }

                                            if ((string)reader.Value == "IssueTime")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Codec")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Width")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Height")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Bin")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Size")
                                            {
                                                reader.Read();
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Gender")
                                {
                                    // Arrays are skipped up to the first EndArray, so their
                                    // elements must be plain values.
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "UpperColors")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "UpperCloth")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "LowerColors")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "LowerCloth")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Hat")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Bag")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if ((string)reader.Value == "Face")
                {
                    reader.Read();
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        while (reader.Read())
                        {
                            if (reader.TokenType == JsonToken.EndObject)
                            {
                                break;
                            }
                            else if (reader.TokenType == JsonToken.PropertyName)
                            {
                                if ((string)reader.Value == "Shape")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartObject)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndObject)
                                            {
                                                break;
                                            }

                                            if ((string)reader.Value == "Utc")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Timestamp")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "ObjectID")
                                            {
                                                reader.Read();
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Bestshot")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartObject)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndObject)
                                            {
                                                break;
                                            }

                                            if ((string)reader.Value == "IssueTime")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Codec")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Width")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Height")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Bin")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Size")
                                            {
                                                reader.Read();
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Gender")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Age")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Hat")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Glasses")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Mask")
                                {
                                    reader.Read();

                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if ((string)reader.Value == "Vehicle")
                {
                    reader.Read();
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        while (reader.Read())
                        {
                            if (reader.TokenType == JsonToken.EndObject)
                            {
                                break;
                            }
                            else if (reader.TokenType == JsonToken.PropertyName)
                            {
                                if ((string)reader.Value == "Shape")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartObject)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndObject)
                                            {
                                                break;
                                            }

                                            if ((string)reader.Value == "Utc")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Timestamp")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "ObjectID")
                                            {
                                                reader.Read();
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Bestshot")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartObject)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndObject)
                                            {
                                                break;
                                            }

                                            if ((string)reader.Value == "IssueTime")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Codec")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Width")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Height")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Bin")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Size")
                                            {
                                                reader.Read();
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Colors")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Type")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartArray)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndArray)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if ((string)reader.Value == "LicensePlate")
                {
                    reader.Read();
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        while (reader.Read())
                        {
                            if (reader.TokenType == JsonToken.EndObject)
                            {
                                break;
                            }
                            else if (reader.TokenType == JsonToken.PropertyName)
                            {
                                if ((string)reader.Value == "Shape")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartObject)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndObject)
                                            {
                                                break;
                                            }

                                            if ((string)reader.Value == "Utc")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Timestamp")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "ObjectID")
                                            {
                                                reader.Read();
                                            }
                                        }
                                    }
                                }
                                else if ((string)reader.Value == "Bestshot")
                                {
                                    reader.Read();
                                    if (reader.TokenType == JsonToken.StartObject)
                                    {
                                        while (reader.Read())
                                        {
                                            if (reader.TokenType == JsonToken.EndObject)
                                            {
                                                break;
                                            }

                                            if ((string)reader.Value == "IssueTime")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Codec")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Width")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Height")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Bin")
                                            {
                                                reader.Read();
                                            }
                                            else if ((string)reader.Value == "Size")
                                            {
                                                reader.Read();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if ((string)reader.Value == "AISearchReportList")
                {
                    // Each object in the report list becomes an AISearchReport, added only when
                    // its closing brace is read.
                    reader.Read();
                    if (reader.TokenType == JsonToken.StartArray)
                    {
                        while (reader.Read())
                        {
                            if (reader.TokenType == JsonToken.EndArray)
                            {
                                break;
                            }

                            if (reader.TokenType == JsonToken.StartObject)
                            {
                                Control.SearchAI.AISearchReport AISearchReport = new Control.SearchAI.AISearchReport();
                                // The report takes searchAI.Uuid as it stands at this point, so a
                                // Uuid property that comes after AISearchReportList in the JSON
                                // does not reach earlier reports.
                                AISearchReport.ServerUuid = searchAI.Uuid;

                                while (reader.Read())
                                {
                                    if (reader.TokenType == JsonToken.EndObject)
                                    {
                                        searchAI.AISearchReportList.Add(AISearchReport);
                                        break;
                                    }
                                    else if (reader.TokenType == JsonToken.PropertyName)
                                    {
                                        if ((string)reader.Value == "CameraUuid")
                                        {
                                            reader.Read();
                                            Guid cameraUuid = Guid.Empty;
                                            // TryParse leaves Guid.Empty when the camera UUID does
                                            // not parse.
                                            Guid.TryParse(reader.Value.ToString(), out cameraUuid);
                                            AISearchReport.CameraUuid = cameraUuid;
                                        }
                                        else if ((string)reader.Value == "TrackID")
                                        {
                                            reader.Read();
                                            int val = 0;
                                            int.TryParse(reader.Value.ToString(), out val);
                                            AISearchReport.TrackID = val;
                                        }
                                        else if ((string)reader.Value == "ObjectType")
                                        {
                                            reader.Read();
                                            // Object type is stored as sent, not upper-cased.
                                            AISearchReport.ObjectType = (string)reader.Value;
                                        }
                                        else if ((string)reader.Value == "ImageURL")
                                        {
                                            reader.Read();
                                            AISearchReport.ImageURL = (string)reader.Value;
                                        }
                                        else if ((string)reader.Value == "IsBestShot")
                                        {
                                            reader.Read();
                                            bool val = false;
                                            bool.TryParse(reader.Value.ToString(), out val);
                                            AISearchReport.IsBestShot = val;
                                        }
                                        else if ((string)reader.Value == "IsHuman")
                                        {
                                            reader.Read();
                                            bool val = false;
                                            bool.TryParse(reader.Value.ToString(), out val);
                                            AISearchReport.IsHuman = val;
                                        }
                                        else if ((string)reader.Value == "IsFace")
                                        {
                                            reader.Read();
                                            bool val = false;
                                            bool.TryParse(reader.Value.ToString(), out val);
                                            AISearchReport.IsFace = val;
                                        }
                                        else if ((string)reader.Value == "IsVehicle")
                                        {
                                            reader.Read();
                                            bool val = false;
                                            bool.TryParse(reader.Value.ToString(), out val);
                                            AISearchReport.IsVehicle = val;
                                        }
                                        else if ((string)reader.Value == "IsLicensePlate")
                                        {
                                            reader.Read();
                                            bool val = false;
                                            bool.TryParse(reader.Value.ToString(), out val);
                                            AISearchReport.IsLicensePlate = val;
                                        }
                                        else if ((string)reader.Value == "Human")
                                        {
                                            // Human block of a report: shape and best-shot details
                                            // are stored, gender and upper and lower colours are
                                            // upper-cased into lists, clothing and hat are read
                                            // past, and bag values are normalised.
                                            reader.Read();
                                            if (reader.TokenType == JsonToken.StartObject)
                                            {
                                                while (reader.Read())
                                                {
                                                    if (reader.TokenType == JsonToken.EndObject)
                                                    {
                                                        break;
                                                    }
                                                    else if (reader.TokenType == JsonToken.PropertyName)
                                                    {
                                                        if ((string)reader.Value == "Shape")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartObject)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndObject)
                                                                    {
                                                                        break;
                                                                    }

                                                                    if ((string)reader.Value == "Utc")
                                                                    {
                                                                        reader.Read();
                                                                        long val = 0;
                                                                        long.TryParse(reader.Value.ToString(), out val);
                                                                        // Shape time is kept as Utc (long) and Timestamp
                                                                        // (ulong), each 0 when its text does not parse.
                                                                        AISearchReport.Human.Shape.Utc = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Timestamp")
                                                                    {
                                                                        reader.Read();
                                                                        ulong val = 0;
                                                                        ulong.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Human.Shape.Timestamp = val;
                                                                    }
                                                                    else if ((string)reader.Value == "ObjectID")
                                                                    {
                                                                        reader.Read();
                                                                        AISearchReport.Human.Shape.ObjectID = (string)reader.Value;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Bestshot")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartObject)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndObject)
                                                                    {
                                                                        break;
                                                                    }

                                                                    if ((string)reader.Value == "IssueTime")
                                                                    {
                                                                        reader.Read();
                                                                        long val = 0;
                                                                        long.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Human.Bestshot.IssueTime = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Codec")
                                                                    {
                                                                        reader.Read();
                                                                        int val = 0;
                                                                        int.TryParse(reader.Value.ToString(), out val);
                                                                        // The codec number is cast to CODEC_TYPE as it is.
                                                                        AISearchReport.Human.Bestshot.Codec = (CODEC_TYPE)val;
                                                                    }
                                                                    else if ((string)reader.Value == "Width")
                                                                    {
                                                                        reader.Read();
                                                                        ushort val = 0;
                                                                        ushort.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Human.Bestshot.Width = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Height")
                                                                    {
                                                                        reader.Read();
                                                                        ushort val = 0;
                                                                        ushort.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Human.Bestshot.Height = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Bin")
                                                                    {
                                                                        // The image data in Bin is read past and not stored;
                                                                        // only codec, dimensions, size and issue time are
                                                                        // kept.
                                                                        reader.Read();
                                                                    }
                                                                    else if ((string)reader.Value == "Size")
                                                                    {
                                                                        reader.Read();
                                                                        ulong val = 0;
                                                                        ulong.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Human.Bestshot.Size = val;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Gender")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                    // Gender values are upper-cased before storing.
                                                                    AISearchReport.Human.Gender.Add(((string)reader.Value).ToUpper());
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "UpperColors")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                    AISearchReport.Human.UpperColors.Add(((string)reader.Value).ToUpper());
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "UpperCloth")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "LowerColors")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                    AISearchReport.Human.LowerColors.Add(((string)reader.Value).ToUpper());
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "LowerCloth")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Hat")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Bag")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                    string str = ((string)reader.Value).ToUpper();
                                                                    // NO and FALSE become FALSE, BAG and WEAR become
                                                                    // BAG, and any other value is dropped. Example:
                                                                    // "wear" is upper-cased to WEAR and stored as BAG.
                                                                    if (str == "NO" || str == "FALSE")
                                                                    {
                                                                        AISearchReport.Human.Bag.Add("FALSE");
                                                                    }
                                                                    else if (str == "BAG" || str == "WEAR")
                                                                    {
                                                                        AISearchReport.Human.Bag.Add("BAG");
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if ((string)reader.Value == "Face")
                                        {
                                            // Face block: shape and best-shot as for Human, gender
                                            // and age upper-cased into lists, hat read past,
                                            // glasses and mask normalised.
                                            reader.Read();
                                            if (reader.TokenType == JsonToken.StartObject)
                                            {
                                                while (reader.Read())
                                                {
                                                    if (reader.TokenType == JsonToken.EndObject)
                                                    {
                                                        break;
                                                    }
                                                    else if (reader.TokenType == JsonToken.PropertyName)
                                                    {
                                                        if ((string)reader.Value == "Shape")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartObject)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndObject)
                                                                    {
                                                                        break;
                                                                    }

                                                                    if ((string)reader.Value == "Utc")
                                                                    {
                                                                        reader.Read();
                                                                        long val = 0;
                                                                        long.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Face.Shape.Utc = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Timestamp")
                                                                    {
                                                                        reader.Read();
                                                                        ulong val = 0;
                                                                        ulong.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Face.Shape.Timestamp = val;
                                                                    }
                                                                    else if ((string)reader.Value == "ObjectID")
                                                                    {
                                                                        reader.Read();
                                                                        AISearchReport.Face.Shape.ObjectID = (string)reader.Value;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Bestshot")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartObject)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndObject)
                                                                    {
                                                                        break;
                                                                    }

                                                                    if ((string)reader.Value == "IssueTime")
                                                                    {
                                                                        reader.Read();
                                                                        long val = 0;
                                                                        long.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Face.Bestshot.IssueTime = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Codec")
                                                                    {
                                                                        reader.Read();
                                                                        int val = 0;
                                                                        int.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Face.Bestshot.Codec = (CODEC_TYPE)val;
                                                                    }
                                                                    else if ((string)reader.Value == "Width")
                                                                    {
                                                                        reader.Read();
                                                                        ushort val = 0;
                                                                        ushort.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Face.Bestshot.Width = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Height")
                                                                    {
                                                                        reader.Read();
                                                                        ushort val = 0;
                                                                        ushort.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Face.Bestshot.Height = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Bin")
                                                                    {
                                                                        reader.Read();
                                                                    }
                                                                    else if ((string)reader.Value == "Size")
                                                                    {
                                                                        reader.Read();
                                                                        ulong val = 0;
                                                                        ulong.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Face.Bestshot.Size = val;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Gender")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }

                                                                    AISearchReport.Face.Gender.Add(((string)reader.Value).ToUpper());
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Age")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                    AISearchReport.Face.Age.Add(((string)reader.Value).ToUpper());
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Hat")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Glasses")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                    string str = ((string)reader.Value).ToUpper();
                                                                    // NO and FALSE become FALSE, WEAR and GLASSES become
                                                                    // GLASSES, and other values are dropped.
                                                                    if (str == "NO" || str == "FALSE")
                                                                    {
                                                                        AISearchReport.Face.Glasses.Add("FALSE");
                                                                    }
                                                                    else if (str == "WEAR" || str == "GLASSES")
                                                                    {
                                                                        AISearchReport.Face.Glasses.Add("GLASSES");
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Mask")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }

                                                                    string str = ((string)reader.Value).ToUpper();
                                                                    // NO and FALSE become FALSE; any other mask value is
                                                                    // kept in upper case rather than dropped.
                                                                    if (str == "NO" || str == "FALSE")
                                                                    {
                                                                        AISearchReport.Face.Mask.Add("FALSE");
                                                                    }
                                                                    else
                                                                    {
                                                                        AISearchReport.Face.Mask.Add(str);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if ((string)reader.Value == "Vehicle")
                                        {
                                            // Vehicle block: shape and best-shot, then colours and
                                            // vehicle types upper-cased into lists.
                                            reader.Read();
                                            if (reader.TokenType == JsonToken.StartObject)
                                            {
                                                while (reader.Read())
                                                {
                                                    if (reader.TokenType == JsonToken.EndObject)
                                                    {
                                                        break;
                                                    }
                                                    else if (reader.TokenType == JsonToken.PropertyName)
                                                    {
                                                        if ((string)reader.Value == "Shape")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartObject)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndObject)
                                                                    {
                                                                        break;
                                                                    }

                                                                    if ((string)reader.Value == "Utc")
                                                                    {
                                                                        reader.Read();
                                                                        long val = 0;
                                                                        long.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Vehicle.Shape.Utc = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Timestamp")
                                                                    {
                                                                        reader.Read();
                                                                        ulong val = 0;
                                                                        ulong.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Vehicle.Shape.Timestamp = val;
                                                                    }
                                                                    else if ((string)reader.Value == "ObjectID")
                                                                    {
                                                                        reader.Read();
                                                                        AISearchReport.Vehicle.Shape.ObjectID = (string)reader.Value;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Bestshot")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartObject)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndObject)
                                                                    {
                                                                        break;
                                                                    }

                                                                    if ((string)reader.Value == "IssueTime")
                                                                    {
                                                                        reader.Read();
                                                                        long val = 0;
                                                                        long.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Vehicle.Bestshot.IssueTime = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Codec")
                                                                    {
                                                                        reader.Read();
                                                                        int val = 0;
                                                                        int.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Vehicle.Bestshot.Codec = (CODEC_TYPE)val;
                                                                    }
                                                                    else if ((string)reader.Value == "Width")
                                                                    {
                                                                        reader.Read();
                                                                        ushort val = 0;
                                                                        ushort.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Vehicle.Bestshot.Width = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Height")
                                                                    {
                                                                        reader.Read();
                                                                        ushort val = 0;
                                                                        ushort.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Vehicle.Bestshot.Height = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Bin")
                                                                    {
                                                                        reader.Read();
                                                                    }
                                                                    else if ((string)reader.Value == "Size")
                                                                    {
                                                                        reader.Read();
                                                                        ulong val = 0;
                                                                        ulong.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.Vehicle.Bestshot.Size = val;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Colors")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                    AISearchReport.Vehicle.Colors.Add(((string)reader.Value).ToUpper());
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Type")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartArray)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                    AISearchReport.Vehicle.Type.Add(((string)reader.Value).ToUpper());
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if ((string)reader.Value == "LicensePlate")
                                        {
                                            // License plate block: shape, best-shot and the plate
                                            // text.
                                            reader.Read();
                                            if (reader.TokenType == JsonToken.StartObject)
                                            {
                                                while (reader.Read())
                                                {
                                                    if (reader.TokenType == JsonToken.EndObject)
                                                    {
                                                        break;
                                                    }
                                                    else if (reader.TokenType == JsonToken.PropertyName)
                                                    {
                                                        if ((string)reader.Value == "Shape")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartObject)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndObject)
                                                                    {
                                                                        break;
                                                                    }

                                                                    if ((string)reader.Value == "Utc")
                                                                    {
                                                                        reader.Read();
                                                                        long val = 0;
                                                                        long.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.LicensePlate.Shape.Utc = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Timestamp")
                                                                    {
                                                                        reader.Read();
                                                                        ulong val = 0;
                                                                        ulong.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.LicensePlate.Shape.Timestamp = val;
                                                                    }
                                                                    else if ((string)reader.Value == "ObjectID")
                                                                    {
                                                                        reader.Read();
                                                                        AISearchReport.LicensePlate.Shape.ObjectID = (string)reader.Value;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Bestshot")
                                                        {
                                                            reader.Read();
                                                            if (reader.TokenType == JsonToken.StartObject)
                                                            {
                                                                while (reader.Read())
                                                                {
                                                                    if (reader.TokenType == JsonToken.EndObject)
                                                                    {
                                                                        break;
                                                                    }

                                                                    if ((string)reader.Value == "IssueTime")
                                                                    {
                                                                        reader.Read();
                                                                        long val = 0;
                                                                        long.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.LicensePlate.Bestshot.IssueTime = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Codec")
                                                                    {
                                                                        reader.Read();
                                                                        int val = 0;
                                                                        int.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.LicensePlate.Bestshot.Codec = (CODEC_TYPE)val;
                                                                    }
                                                                    else if ((string)reader.Value == "Width")
                                                                    {
                                                                        reader.Read();
                                                                        ushort val = 0;
                                                                        ushort.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.LicensePlate.Bestshot.Width = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Height")
                                                                    {
                                                                        reader.Read();
                                                                        ushort val = 0;
                                                                        ushort.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.LicensePlate.Bestshot.Height = val;
                                                                    }
                                                                    else if ((string)reader.Value == "Bin")
                                                                    {
                                                                        reader.Read();
                                                                    }
                                                                    else if ((string)reader.Value == "Size")
                                                                    {
                                                                        reader.Read();
                                                                        ulong val = 0;
                                                                        ulong.TryParse(reader.Value.ToString(), out val);
                                                                        AISearchReport.LicensePlate.Bestshot.Size = val;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if ((string)reader.Value == "Text")
                                                        {
                                                            reader.Read();
                                                            // Plate text is stored as sent, not upper-cased.
                                                            AISearchReport.LicensePlate.Text = (string)reader.Value;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Token parser for best-shot search replies. It clears BestShotList, reads ParentUuid and
        /// Uuid when seen outside a list, and on any StartArray reads each object up to the first
        /// EndArray as a BestShotInfo, added when its closing brace is read. Unknown properties are
        /// ignored; GUIDs and numbers use TryParse, so bad text gives empty or zero values.
        /// </summary>
        private void DeserializeSearchBestShot(string strJson, ref Control.SearchBestShot searchBestShot)
        {
            JsonTextReader reader = new JsonTextReader(new StringReader(strJson));
            searchBestShot.BestShotList.Clear();

            while (reader.Read())
            {
                if (reader.TokenType == JsonToken.StartObject)
                {

                }
                else if ((string)reader.Value == "ParentUuid")
                {
                    reader.Read();
                    Guid ParentUuid = Guid.Empty;
                    Guid.TryParse(reader.Value.ToString(), out ParentUuid);
                    searchBestShot.ParentUuid = ParentUuid;
                }
                else if ((string)reader.Value == "Uuid")
                {
                    reader.Read();
                    Guid Uuid = Guid.Empty;
                    Guid.TryParse(reader.Value.ToString(), out Uuid);
                    searchBestShot.Uuid = Uuid;
                }

                // Any array start the reader reaches is treated as a list of best-shot objects.
                if (reader.TokenType == JsonToken.StartArray)
                {
                    while (reader.Read())
                    {
                        if (reader.TokenType == JsonToken.EndArray)
                        {
                            break;
                        }

                        if (reader.TokenType == JsonToken.StartObject)
                        {
                            // Each entry gets its own BestShotInfo; its Bestshot object is created
                            // only when a Bestshot property appears.
                            Control.SearchBestShot.BestShotInfo bestShotInfo = new Control.SearchBestShot.BestShotInfo();
                            while (reader.Read())
                            {
                                if (reader.TokenType == JsonToken.EndObject)
                                {
                                    searchBestShot.BestShotList.Add(bestShotInfo);
                                    break;
                                }
                                else if (reader.TokenType == JsonToken.PropertyName)
                                {
                                    if ((string)reader.Value == "CameraUuid")
                                    {
                                        reader.Read();
                                        Guid val = Guid.Empty;
                                        Guid.TryParse(reader.Value.ToString(), out val);
                                        bestShotInfo.CameraUuid = val;
                                    }
                                    else if ((string)reader.Value == "ObjectId")
                                    {
                                        reader.Read();
                                        bestShotInfo.ObjectId = (string)reader.Value;
                                    }
                                    else if ((string)reader.Value == "Utc")
                                    {
                                        reader.Read();
                                        long val = 0;
                                        long.TryParse(reader.Value.ToString(), out val);
                                        bestShotInfo.Utc = val;
                                    }
                                    else if ((string)reader.Value == "Timestamp")
                                    {
                                        reader.Read();
                                        ulong val = 0;
                                        ulong.TryParse(reader.Value.ToString(), out val);
                                        bestShotInfo.Timestamp = val;
                                    }
                                    else if ((string)reader.Value == "TrackId")
                                    {
                                        reader.Read();
                                        int val = 0;
                                        int.TryParse(reader.Value.ToString(), out val);
                                        bestShotInfo.TrackId = val;
                                    }
                                    else if ((string)reader.Value == "ObjectType")
                                    {
                                        reader.Read();
                                        bestShotInfo.ObjectType = (string)reader.Value;
                                    }
                                    else if ((string)reader.Value == "RequestImageURL")
                                    {
                                        reader.Read();
                                        bestShotInfo.RequestImageURL = (string)reader.Value;
                                    }
                                    else if ((string)reader.Value == "Bestshot")
                                    {
                                        reader.Read();
                                        if (reader.TokenType == JsonToken.StartObject)
                                        {
                                            bestShotInfo.Bestshot = new Control.MetadataBestShot();
                                            while (reader.Read())
                                            {
                                                if (reader.TokenType == JsonToken.EndObject)
                                                {
                                                    break;
                                                }

                                                if ((string)reader.Value == "IssueTime")
                                                {
                                                    reader.Read();
                                                    long val = 0;
                                                    long.TryParse(reader.Value.ToString(), out val);
                                                    bestShotInfo.Bestshot.IssueTime = val;
                                                }
                                                else if ((string)reader.Value == "Codec")
                                                {
                                                    reader.Read();
                                                    int val = 0;
                                                    int.TryParse(reader.Value.ToString(), out val);
                                                    bestShotInfo.Bestshot.Codec = (CODEC_TYPE)val;
                                                }
                                                else if ((string)reader.Value == "Width")
                                                {
                                                    reader.Read();
                                                    ushort val = 0;
                                                    ushort.TryParse(reader.Value.ToString(), out val);
                                                    bestShotInfo.Bestshot.Width = val;
                                                }
                                                else if ((string)reader.Value == "Height")
                                                {
                                                    reader.Read();
                                                    ushort val = 0;
                                                    ushort.TryParse(reader.Value.ToString(), out val);
                                                    bestShotInfo.Bestshot.Height = val;
                                                }
                                                else if ((string)reader.Value == "Bin")
                                                {
                                                    // Image data is read past and not kept.
                                                    reader.Read();
                                                }
                                                else if ((string)reader.Value == "Size")
                                                {
                                                    reader.Read();
                                                    ulong val = 0;
                                                    ulong.TryParse(reader.Value.ToString(), out val);
                                                    bestShotInfo.Bestshot.Size = val;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
