/*
 * Owns the network sessions the media service keeps toward media gateways, in one dictionary keyed
 * by strings. A gateway first gets a control session through AddMediaGateway. Live, playback,
 * backup and multicast sessions are created only while that control session is registered, and
 * they take its session ID as their parent. Deleting a session removes it from the dictionary,
 * disconnects it if it is a control or media session, and disposes it. The disconnect callback
 * tears down a gateway's child sessions when a connection drops.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.Network;
using Library.Logger;
using System;
using System.Collections.Generic;
using System.Linq;

// MC의 MGSessions에 겹친다.
namespace Services.MediaService
{
    /// <summary>
    /// Signatures of the connect and disconnect callbacks. OnConnected and OnDisConnected match
    /// them, and they are registered on each control and media session created here.
    /// </summary>
    internal delegate void DeleOnConnected(int nErrCode, BaseSession session);
    internal delegate void DeleOnDisConnected(BaseSession session);

    /// <summary>
    /// Connection states. OnDisConnected reads CLOSED_BY_CONTROLSESSION from a media session to
    /// decide whether to tear down its gateway's sessions.
    /// </summary>
    enum SESSION_STAT : int
    {
        STAT_INIT = 0,  // 프락시 접속 초기 상태 
        STAT_CONNECTING = 1,        // Connect
        STAT_CONNECTED = 2,         // Connect
        STAT_DISCONNECTING = 3,     // DisConnect
        STAT_DISCONNECTED = 4,      // DisConnect
        CLOSED_BY_CONTROLSESSION = 5,
    }

    /// <summary>
    /// Each value is a single distinct bit. MakeKey puts the name of the value into the dictionary
    /// key, and sessions are compared with it through their numeric SessType.
    /// </summary>
    enum SESSION_TYPE : ushort
    {
        CONTROL = 0x0001,   // 0이 아닌 숫자로
        LIVE = 0x0002,   // 0이 아닌 숫자로
        PLAYBACK = 0x0004,
        BACKUP = 0x0010,
        LIVE_MULTICAST = 0x0020,
        LIVE_MULTICAST2 = 0x0040,
    }


    class SessionCenter
    {
        private static readonly Logger logger = LogConfig.GET(typeof(SessionCenter));
        private DataCenter dataCenter;

        /// <summary>
        /// Callbacks handed to new sessions: control sessions receive all three, media sessions
        /// receive the response and media callbacks with no event callback, and multicast sessions
        /// receive only the media callback. OnDisConnected also calls Fire_OnEvent directly.
        /// </summary>
        DeleOnResponse Fire_OnResponse;
        DeleOnEvent Fire_OnEvent;
        DeleOnMedia Fire_OnMedia;

        /// <summary>
        /// Keyed by session.Key, and every read and write locks on this dictionary. GetSession and
        /// GetMulticastSession find a session only when its Key equals the string MakeKey builds.
        /// </summary>
        private Dictionary<string, BaseSession> sessionDictionary = new Dictionary<string, BaseSession>();

        public SessionCenter(DataCenter center, DeleOnResponse _OnResponse, DeleOnEvent _OnEvent, DeleOnMedia _OnMedia)
        {
            dataCenter = center;
            Fire_OnResponse = _OnResponse;
            Fire_OnEvent = _OnEvent;
            Fire_OnMedia = _OnMedia;
        }

        ~SessionCenter()
        {
            Release();
        }

        // -------------------------------------------- //
        // 생성/초기화/소멸
        // -------------------------------------------- //
        public void Release()
        {
        }
        // MediaGateway가 Connect 될 때, MediaService가 연결 됨
        public void OnConnected(int nErrCode, BaseSession session)
        {
            // Native/Extended Control Session은 MediaService와의 Session이
            // 맺어지지 않은 상태이므로, 별도의 처리가 필요할 수 없다.
        }


        /// <summary>
        /// When a control session drops, the live, playback, backup and multicast sessions under
        /// its gateway UUID are deleted, then an offline device-change event is raised; the control
        /// session itself stays in the dictionary. When a media session drops, unless it was closed
        /// because of its control session, the same four types are deleted, which includes the
        /// dropping session itself. The control session is then closed, but only while it exists
        /// and reports itself connected.
        /// </summary>
        public void OnDisConnected(BaseSession session)
        {
            // MediaGateway와 연결이 끊기면, 이전에 맺어진 MediaSession과 MulticastSession 끊고 해제
            if ((session as ControlSession) != null)
            { //MG#Session
                logger.Debug(string.Format("[LOG] ControlSession.OnDisConnected() [IP:Port({0}:{1}), MgUUID({2})]",
                    session.strAddress, session.nPort, (session as ControlSession).Uuid));

                // 컨트롤 세션 삭제하기 전에 하위 세션 강제로 모두 삭제하여야 함.
                DeleteSession(session.Uuid, Guid.Empty, 0, SESSION_TYPE.LIVE);
                DeleteSession(session.Uuid, Guid.Empty, 0, SESSION_TYPE.PLAYBACK);
                DeleteSession(session.Uuid, Guid.Empty, 0, SESSION_TYPE.BACKUP);
                DeleteSession(session.Uuid, Guid.Empty, 0, SESSION_TYPE.LIVE_MULTICAST);

                // Control 연결이 끊겼으니 모니터링 UI에 MG 연결끊김 이벤트 알려줌
                EventObj evt = new EventObj(EVENT_TYPE.NET_EVT_DEVCHG, SUB_EVENT_TYPE.NET_EVT_OFFLINE);
                evt.m_Uuid = (session as ControlSession).Uuid;
                logger.Debug(string.Format("[LOG] ControlSession.OnDisconnected() Fire_OnEvent --1-- Start"));
                Fire_OnEvent(evt);
                logger.Debug(string.Format("[LOG] ControlSession.OnDisconnected() Fire_OnEvent --2-- End"));
            }
            else if ((session as MediaSession) != null)
            { //MG#MediaSession
                if ((session as MediaSession).SessionStatus != SESSION_STAT.CLOSED_BY_CONTROLSESSION)
                {
                    // 사유가 Control세션 끊기는 이유로 강제 닫힌게 아니면...
                    BaseSession proxySession = GetSession((session as MediaSession).Uuid, SESSION_TYPE.CONTROL);
                    if (proxySession != null && proxySession.IsConnected == true)
                    {
                        logger.Debug(string.Format("[LOG] MediaSession.OnDisConnected() [IP:Port({0}:{1}), MgUID({2}), SessType({3})] Close by MediaSession",
                            session.strAddress, session.nPort, (session as MediaSession).Uuid, (session as MediaSession).SessType));

                        DeleteSession(session.Uuid, Guid.Empty, 0, SESSION_TYPE.LIVE);
                        DeleteSession(session.Uuid, Guid.Empty, 0, SESSION_TYPE.PLAYBACK);
                        DeleteSession(session.Uuid, Guid.Empty, 0, SESSION_TYPE.BACKUP);
                        DeleteSession(session.Uuid, Guid.Empty, 0, SESSION_TYPE.LIVE_MULTICAST);
                        // Control Session만 종료 Ipc에 네트워크 에러 전송 (3-Way Handshake) 시 에러 발생 비정상종료
                        proxySession.Close();
                    }
                }
            }
        }


        // -------------------------------------------- //
        // Session 관련 함수
        // -------------------------------------------- //
        public void AddMediaGateway(MediaGateway mg, bool bUseDDNS)
        {
            // 컨트롤 세션이 이미 연결중이라면 중복으로 추가하지 않는다.
            BaseSession proxySession = GetSession(mg.Uuid, SESSION_TYPE.CONTROL);
            // Returns without changes when the gateway already has a control session, so a repeat
            // call neither replaces nor reconfigures it.
            if (proxySession != null)
                return;

            // 컨트롤 세션을 기존 네이티브 프로토콜로 추가
            proxySession = new ControlSession(STREAM_TYPE.CONTROL, mg.Uuid, Fire_OnResponse, Fire_OnEvent, Fire_OnMedia, dataCenter.ModelType);
            (proxySession as ControlSession).SetSessionEvent(OnConnected, OnDisConnected);
            (proxySession as ControlSession).SetConnectionInfo(mg.NetInfo.GetAddress(ADDRESS_TYPE.PRIMARY), mg.NetInfo.GetAddress(ADDRESS_TYPE.SUB), mg.NetInfo.GetPort(ADDRESS_TYPE.PRIMARY), bUseDDNS);
            AddSession(proxySession);
        }

        /// <summary>
        /// Falls back to AddMediaGateway for a gateway with no control session. Otherwise it only
        /// passes the new primary address, sub address, primary port and DDNS flag to the existing
        /// control session.
        /// </summary>
        public void UpdateMediaGateway(MediaGateway mg, bool bUseDDNS)
        {
            // 기존 추가된 세션 정보 갱신
            BaseSession proxySession = GetSession(mg.Uuid, SESSION_TYPE.CONTROL);
            if (proxySession == null)
            {
                AddMediaGateway(mg, bUseDDNS);
                return;
            }
            (proxySession as ControlSession).SetConnectionInfo(mg.NetInfo.GetAddress(ADDRESS_TYPE.PRIMARY), mg.NetInfo.GetAddress(ADDRESS_TYPE.SUB), mg.NetInfo.GetPort(ADDRESS_TYPE.PRIMARY), bUseDDNS);
        }

        /// <summary>
        /// Removes every session whose Uuid equals mg_uuid, whatever its type, the control session
        /// included. Media sessions are disconnected with false here, where DeleteSession passes
        /// true. The matches are copied with ToList first because removing from a Dictionary while
        /// enumerating it throws.
        /// </summary>
        public void DeleteMediaGateway(Guid mg_uuid)
        {
            lock (sessionDictionary)
            {
                foreach (BaseSession session in sessionDictionary.Where(kv => kv.Value.Uuid == mg_uuid).Select(kv => kv.Value).ToList())
                {
                    sessionDictionary.Remove(session.Key);
                    if (session as ControlSession != null)
                    {
                        (session as ControlSession).DisConnect(false);
                        session.Dispose();
                    }
                    else if (session as MediaSession != null)
                    {
                        (session as MediaSession).DisConnect(false);
                        session.Dispose();
                    }
                    else if (session as MulticastSession != null)
                    {
                        session.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Example: a LIVE session of gateway G gets "LIVE_G", and a LIVE_MULTICAST session for
        /// camera C with profile 2 gets "LIVE_MULTICAST_C_2". For non-multicast types, cam_uuid and
        /// nProfile are ignored, so these keys allow one entry per type and gateway.
        /// </summary>
        public string MakeKey(Guid mg_uuid, Guid cam_uuid, uint nProfile, SESSION_TYPE nSessType)
        {
            // 멀티캐스트 세션의 키는 MG UUID가 포함되지 않는다.
            // 멀티캐스트는 IP+Port 로 세션을 찾아야 하기 때문이다. 미디어서버(클라이언트, ipc)에서 IP+Port로 요청한다.
            if (nSessType == SESSION_TYPE.LIVE_MULTICAST)
                return nSessType.ToString() + "_" + cam_uuid.ToString() + "_" + nProfile.ToString();
            else
                return nSessType.ToString() + "_" + mg_uuid.ToString();
        }


        /// <summary>
        /// A session already stored under the same Key is disconnected and disposed through
        /// DeleteSession before the new one is added, so adding replaces instead of throwing. The
        /// nested lock in DeleteSession is allowed because a C# lock can be re-entered by the
        /// thread holding it.
        /// </summary>
        public void AddSession(BaseSession session)
        {
            lock (sessionDictionary)
            {
                if (sessionDictionary.ContainsKey(session.Key))
                    DeleteSession(session.Key);


                sessionDictionary.Add(session.Key, session);

            }
        }

        // ipc에서 LIVE_MULTICAST 요청이 오면
        public BaseSession AddMulticastSession(Guid mg_uuid, Guid cam_uuid, uint nProfile, uint nMediaID, string strAddress, ushort nVideoPort, ushort nAudioPort)
        {
            // Returns null without creating anything when the gateway has no control session.
            // Otherwise the new session records the control session's ID as its parent.
            BaseSession proxySession = GetSession(mg_uuid, SESSION_TYPE.CONTROL);
            if (proxySession == null)
                return null;

            MulticastSession multicastSession = new MulticastSession(mg_uuid, cam_uuid, nProfile, nMediaID, strAddress, nVideoPort, Fire_OnMedia);
            multicastSession.nParentSessID = proxySession.nSessID;
            // An audio port of 0 means no audio session is set up.
            if (nAudioPort != 0)
                multicastSession.SetAudioSession(nAudioPort);

            AddSession(multicastSession);

            return multicastSession;
        }

        /// <summary>
        /// Does nothing when the key is absent or maps to null. Multicast sessions are only
        /// disposed, while control and media sessions are disconnected first.
        /// </summary>
        public void DeleteSession(string strKey)
        {
            lock (sessionDictionary)
            {
                BaseSession foundSession = null;
                if (sessionDictionary.TryGetValue(strKey, out foundSession) == true)
                {
                    if (foundSession == null)
                        return;

                    sessionDictionary.Remove(foundSession.Key);
                    if (foundSession as ControlSession != null)
                    {
                        (foundSession as ControlSession).DisConnect(false);
                        foundSession.Dispose();
                    }
                    else if (foundSession as MediaSession != null)
                    {
                        (foundSession as MediaSession).DisConnect(true);
                        foundSession.Dispose();
                    }
                    else if (foundSession as MulticastSession != null)
                    {
                        foundSession.Dispose();
                    }
                }
            }
        }

        // VE Control 측의 Media Manager가 종료되면서 연결된 세션 해제
        public void DeleteSession(Guid mg_uuid, Guid cam_uuid, uint nProfile, SESSION_TYPE nSessType)
        {
            // This overload has two modes. With a gateway UUID and a nonzero type, every session
            // of that gateway and type is removed and the method returns, so the camera branch is
            // not reached. With a camera UUID and LIVE_MULTICAST, the single multicast session for
            // that camera and profile is removed. Any other combination of arguments removes
            // nothing.
            lock (sessionDictionary)
            {
                // 일단은 해당 IP의 일반 유니캐스트 소켓이 삭제된다. - MC에서 라이브뷰를 종료
                if (mg_uuid != Guid.Empty && nSessType != 0)
                {
                    // Compares SessType with the enum's numeric value. ToList takes a snapshot so
                    // that entries can be removed while looping.
                    foreach (BaseSession session in sessionDictionary.Where(kv => kv.Value.Uuid == mg_uuid && kv.Value.SessType == (ushort)nSessType).Select(kv => kv.Value).ToList())
                    {
                        sessionDictionary.Remove(session.Key);
                        if (session as ControlSession != null)
                        {
                            (session as ControlSession).DisConnect(false);
                            session.Dispose();
                        }
                        else if (session as MediaSession != null)
                        {
                            (session as MediaSession).DisConnect(true);
                            session.Dispose();
                        }
                        else if (session as MulticastSession != null)
                        {
                            session.Dispose();
                        }
                    }
                    return;
                }




                if (cam_uuid != Guid.Empty && nSessType == SESSION_TYPE.LIVE_MULTICAST)
                {
                    BaseSession foundSession = GetMulticastSession(cam_uuid, nProfile);
                    if (foundSession == null) return;

                    // The entry is removed even if it is not a MulticastSession, but only a
                    // MulticastSession is disposed.
                    sessionDictionary.Remove(foundSession.Key);
                    if (foundSession as MulticastSession != null)
                    {
                        foundSession.Dispose();
                    }
                }


            }
        }

        // 특정 mgUUID와 세션 타입에 해당하는 세션을 가져오는 함수
        public BaseSession GetSession(Guid mg_uuid, SESSION_TYPE nSessType)
        {
            lock (sessionDictionary)
            {
                // Builds the key with an empty camera UUID and profile 0, which MakeKey ignores
                // for every type except LIVE_MULTICAST.
                string key = MakeKey(mg_uuid, Guid.Empty, 0, nSessType);
                BaseSession foundSession = null;
                sessionDictionary.TryGetValue(key, out foundSession);

                if (foundSession != null)
                {
                    return foundSession;
                }
            }
            return null;
        }

        // camera UUID와 프로파일에 해당하는 멀티캐스트 세션을 가져오는 함수
        public BaseSession GetMulticastSession(Guid cam_uuid, uint nProfile)
        {
            lock (sessionDictionary)
            {
                string key = MakeKey(Guid.Empty, cam_uuid, nProfile, SESSION_TYPE.LIVE_MULTICAST);
                BaseSession foundSession = null;
                sessionDictionary.TryGetValue(key, out foundSession);

                if (foundSession != null)
                {
                    return foundSession;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares the numeric value of the STREAM_TYPE argument with each session's SessType. It
        /// returns a new list, so callers can iterate it after the lock is released.
        /// </summary>
        public List<BaseSession> GetSessionList(STREAM_TYPE nSessType)
        {
            lock (sessionDictionary)
            {
                return sessionDictionary.Where(
                    kv => (kv.Value.SessType == (uint)nSessType)
                    )
                    .Select(kv => kv.Value)
                    .ToList();
            }
        }

        //ParseAddress에서 호출된다
        // 1.기존에 일반 유니캐스트 소켓
        public MediaSession ConnectMediaSession(Guid uuid, SESSION_TYPE nSessType)
        {
            // Returns null when the gateway has no control session or the type is not LIVE,
            // PLAYBACK or BACKUP. It also returns null when a session of that type already exists,
            // because mediaSession is assigned only when a new one is made.
            BaseSession proxySession = GetSession(uuid, SESSION_TYPE.CONTROL);
            MediaSession mediaSession = null;
            if (proxySession == null)
                return null;

            DeleOnConnected deleOnConnected = OnConnected;
            DeleOnDisConnected deleOnDisConnected = OnDisConnected;

            switch (nSessType)
            {
                case SESSION_TYPE.LIVE:
                case SESSION_TYPE.PLAYBACK:
                case SESSION_TYPE.BACKUP:
                    {
                        if (GetSession(uuid, nSessType) == null)
                        {
                            mediaSession = new MediaSession(nSessType, uuid, Fire_OnResponse, null, Fire_OnMedia);
                            // The extended protocol and host name are copied from the control
                            // session only when it uses the extended protocol and is
                            // authenticated. Otherwise they are left as the MediaSession
                            // constructor set them.
                            if (proxySession.nProtocolType == PROTOCOL_TYPE.EXTENDED && proxySession.IsAuthenticated == true)
                            {
                                mediaSession.nProtocolType = PROTOCOL_TYPE.EXTENDED;
                                mediaSession.strHostName = proxySession.strHostName;
                            }
                            mediaSession.SetSessionEvent(deleOnConnected, deleOnDisConnected);
                            mediaSession.nParentSessID = proxySession.nSessID;
                            mediaSession.SetLogInInfo((proxySession as ControlSession).DomainGuid, (proxySession as ControlSession).DomainVersion, (proxySession as ControlSession).ModelType);
                            // Connects to the control session's address on the next port numbers:
                            // a control port of 5000 and an SSL port of 5443 give 5001 and 5444.
                            // The ushort cast turns 65535 + 1 into 0.
                            mediaSession.Connect((proxySession as ControlSession).strAddress, (ushort)((proxySession as ControlSession).nPort + 1), (ushort)((proxySession as ControlSession).nSSLPort + 1));
                            AddSession(mediaSession);
                        }
                        break;
                    }
            }
            return mediaSession;
        }
    }
}
