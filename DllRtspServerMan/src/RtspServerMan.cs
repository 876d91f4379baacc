/*
 * Runs the RTSP server side. ServiceStart opens plain RTSP and RTSP-over-HTTP TCP listeners on
 * configured ports. An RTSP-over-HTTPS listener is stopped, started or rebuilt when server info
 * arrives through ADD or UPDATE requests carrying SSL settings. Request handles a few commands
 * itself and forwards the rest through RequestEx to the SYSTEM input. Responses come back through
 * OnResponse and are routed by session ID to the matching RtspSession or RtspOverHttpSession.
 * Session keys live in the shared DataCenter instance, and deleting a key raises an
 * APP_MWB_DELETE_SESSION_KEY event.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.Network;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace DllRtspServerMan
{
    public class RtspServerMan : BaseMan, IRtspSessionKey
    {
        private static readonly Log log = Logs.GET(typeof(RtspServerMan));

        /// <summary>
        /// Holds every acceptor and live session; all session lookups by ID or by type go through
        /// it.
        /// </summary>
        private NetServerMan m_ServerMan = new NetServerMan();
        private bool m_bUseSSL = false;

        /// <summary>
        /// Stays null until Utils.InstallCertificate fills it through its ref parameter, so the
        /// first SSL setup skips CheckCertificate.
        /// </summary>
        private X509Certificate2 m_sslCertificate = null;
        private string m_strSSLHostName = "";
        /// <summary>
        /// Passed to InstallCertificate as the store name and location for the certificate.
        /// </summary>
        private StoreName m_storeName = StoreName.My;
        private StoreLocation m_storeLocation = StoreLocation.LocalMachine;

        /// <summary>
        /// Registering the input here makes responses, events and media sent to it arrive in this
        /// class's OnResponse, OnEvent and OnMedia overrides.
        /// </summary>
        public RtspServerMan()
        {
            m_nManType = MAN_TYPE.RTSP;

            IManInput input = new ISystemInput(this);
            AddInput(input);
        }

        /// <summary>
        /// Release returns early once the status is STOPPING, so a ServiceStop followed by
        /// finalization stops listening only once.
        /// </summary>
        ~RtspServerMan()
        {
            Release();
        }

        public void Release()
        {
            if (m_nStatus == SERVICE_STATUS.STOPPING)
                return;

            m_nStatus = SERVICE_STATUS.STOPPING;

            m_ServerMan.StopListen();
        }

        /// <summary>
        /// The status becomes RUNNING before any listener opens, and 0 is returned even if acceptor
        /// setup throws. The HTTPS listener is not created here; it waits for server info.
        /// </summary>
        public override int ServiceStart()
        {
            m_nStatus = SERVICE_STATUS.RUNNING;

            int rtsp_port       = RENSATO.SSM.Libraries.DataStructure.SystemConfig.GetValue(CONFIG_KEY.MG_RTSP_PORT, (int)CONFIG_DEFAULT_VALUE.MG_RTSP_PORT);
            int rtsp_proxy_port = RENSATO.SSM.Libraries.DataStructure.SystemConfig.GetValue(CONFIG_KEY.MG_RTSP_OVER_HTTP_PORT, (int)CONFIG_DEFAULT_VALUE.MG_RTSP_OVER_HTTP_PORT);
            try
            {
                // Each acceptor carries the session type it creates and uses this.Request as the
                // request handler, so all client requests enter through Request.
                RtspAcceptor acceptor = new RtspAcceptor(typeof(RtspSession), PROTOCOL_TYPE.TCP, rtsp_port, this.Request, this);
                m_ServerMan.AddAcceptor(acceptor);

                RtspAcceptor acceptor2 = new RtspAcceptor(typeof(RtspOverHttpSession), PROTOCOL_TYPE.TCP, rtsp_proxy_port, this.Request, this);
                m_ServerMan.AddAcceptor(acceptor2);
                // Listening starts only after both acceptors are added. An exception from the
                // first AddAcceptor skips the second acceptor and StartListen.
                m_ServerMan.StartListen();
            }
            catch (Exception e)
            {
                log.exception(e);
            }

            return 0;
        }

        /// <summary>
        /// The port is read from config on each call. If no TCPS acceptor is registered on that
        /// port, nothing happens. Otherwise only TCPS tunnel sessions are closed, and plain HTTP
        /// tunnel sessions stay up. The acceptor is then removed, so a later StartSslServer lookup
        /// finds none and builds a new one.
        /// </summary>
        public void StopSslServer()
        {
            int rtspssl_proxy_port = RENSATO.SSM.Libraries.DataStructure.SystemConfig.GetValue(CONFIG_KEY.MG_RTSP_OVER_HTTPS_PORT, (int)CONFIG_DEFAULT_VALUE.MG_RTSP_OVER_HTTPS_PORT);
            log.infof("StopSslServer - SSl Port({0})", rtspssl_proxy_port);

            RtspAcceptor previousSslAcceptor = (RtspAcceptor)m_ServerMan.GetAcceptor(typeof(RtspOverHttpSession), PROTOCOL_TYPE.TCPS, rtspssl_proxy_port);
            if (previousSslAcceptor != null)
            {
                List<BaseSession> SSLList = m_ServerMan.GetSessionListWithType(typeof(RtspOverHttpSession));
                foreach (BaseSession bs in SSLList)
                {
                    // Plain HTTP and HTTPS tunnels share the RtspOverHttpSession type, so the
                    // protocol field is what tells them apart.
                    if (bs.nProtocolType == PROTOCOL_TYPE.TCPS)
                    {
                        log.infof("MediaSession Close() Addr({0}) SessID({1}), PSessID({2}) ProtocolType({3})",
                            bs.strAddress, bs.nSessID, bs.nParentSessID, bs.nProtocolType);
                        bs.Close();
                    }
                }
                previousSslAcceptor.StopListen();
                m_ServerMan.DeleteAcceptor(typeof(RtspOverHttpSession), PROTOCOL_TYPE.TCPS, rtspssl_proxy_port);
            }
        }

        public void StartSslServer(bool useSSL, string FileName, string password, bool bRestartSSLServer)
        {
            log.info($"CertFile Name => ({FileName})");
            // When the given path does not exist, the RTSP certificate prefix constant is
            // concatenated onto the name itself and placed under the application base directory.
            if (!System.IO.File.Exists(FileName))
            {
                string newFilepath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DEF_VALUE.CERTIFICATION_FILENAME_RTSP + FileName);
                log.info($"CertFile Not Found({FileName}) Change Path -> ({newFilepath}) ");
                FileName = newFilepath;
            }

            int PORT = RENSATO.SSM.Libraries.DataStructure.SystemConfig.GetValue(CONFIG_KEY.MG_RTSP_OVER_HTTPS_PORT, (int)CONFIG_DEFAULT_VALUE.MG_RTSP_OVER_HTTPS_PORT);

            // A certificate change or SSL being off tears down any running HTTPS listener first.
            if (bRestartSSLServer || !useSSL)
            {
                log.infof("StartSslServer(RTSPoverHTTPS) - Stop SSL Server : certchanged({0}), useSSL({1})", bRestartSSLServer, useSSL);
                StopSslServer();
            }

            // With SSL on and a listener already running and no restart requested, nothing
            // changes. With a restart, the stop above removed the listener, so a fresh one is
            // built here with the current certificate file.
            if (useSSL && m_ServerMan.GetAcceptor(typeof(RtspOverHttpSession), PROTOCOL_TYPE.TCPS, PORT) == null)
            {
                RtspAcceptor acceptor = new RtspAcceptor(typeof(RtspOverHttpSession), PROTOCOL_TYPE.TCPS, PORT,
                                                         this.Request, FileName, password, this);
                m_ServerMan.AddAcceptor(acceptor);
                // Only this acceptor is started, not every acceptor held by m_ServerMan.
                acceptor.StartListen();
            }
        }

        public override int ServiceStop()
        {
            Release();

            return 0;
        }

        /// <summary>
        /// Each accepted input gets its own sink addressed back to that input's manager type.
        /// </summary>
        public override int AcceptInput(IManInput Input)
        {
            IManInputSink inputsink = new IViewInputSink(this, Input.ManType);
            AddInputSink(inputsink);

            inputsink.AcceptInput(Input);

            return 0;
        }

        /// <summary>
        /// ADD, UPDATE, MEDIA_OPEN and the send-session lookup are handled locally, and every other
        /// command goes through RequestEx.
        /// </summary>
        public override int Request(ref RequestObj ReqObj)
        {
            switch (ReqObj.m_nCommand)
            {
                case REQ_TYPE.ADD:
                    return Req_AddObject(ReqObj);

                case REQ_TYPE.UPDATE:
                    return Req_UpdateObject(ReqObj);

                case REQ_TYPE.MEDIA_OPEN:
                    return Req_MediaOpen(ReqObj);

                case REQ_TYPE.GET_RTSP_OVER_HTTP_SEND_SESSION:
                    return GetRtspOverHttpSendSession(ref ReqObj);
            }

            return RequestEx(ref ReqObj);
        }
        /// <summary>
        /// Without a SYSTEM input, ERR_END_INDEX is returned and the requestor stack is left
        /// untouched. Otherwise RTSP is pushed onto the request's requestor stack before the
        /// request is handed on, and the result from the SYSTEM side is returned.
        /// </summary>
        public int RequestEx(ref RequestObj ReqObj)
        {
            IManInput ConnMan = base.GetInput(MAN_TYPE.SYSTEM);
            if (ConnMan == null)
                return (int)ERR_TYPE.ERR_END_INDEX;

            ReqObj.PushRequestor(m_nManType);
            return ConnMan.Request(ref ReqObj);
        }

        public override int OnResponseEx(RequestObj ResObj)
        {
            // find session
            BaseSession session = m_ServerMan.GetSession(ResObj.m_nSessID);
            // && binds tighter than ||, so this reads as "no session, or a session that is neither
            // RTSP type". Such responses are logged and get ERR_NOTCONNECT.
            if (session == null || session.GetType() != typeof(RtspSession) && session.GetType() != typeof(RtspOverHttpSession))
            {
                log.warnf("ERR_NOTCONNECT - no session  [CMD({0}/{1}),SEQ({2}),ReqMan({3})]",
                    ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.PeekLastManType());

                return (int)ERR_TYPE.ERR_NOTCONNECT;
            }

            if (session.GetType() == typeof(RtspSession))
                return ((RtspSession)session).OnResponse(ResObj);

            return ((RtspOverHttpSession)session).OnResponse(ResObj);
        }

        /// <summary>
        /// MEDIA_OPEN responses go to Res_MediaOpen, which returns 0 even with no session. All
        /// other responses get ERR_NOTCONNECT in that case.
        /// </summary>
        public override int OnResponse(RequestObj ResObj)
        {
            if (ResObj.m_nCommand == REQ_TYPE.MEDIA_OPEN)
                return Res_MediaOpen(ResObj);

            return OnResponseEx(ResObj);
        }

        public override int OnEvent(EventObj EvtObj)
        {
            switch (EvtObj.m_nCommand)
            {
                // A credential change closes only DEVICE_HISTORY streams of both session types,
                // and live streams keep running.
                case EVENT_TYPE.APP_CHANGE_SERVICE_CREDENTIALS:
                    {
                        List<BaseSession> RtpList = m_ServerMan.GetSessionListWithType(typeof(RtspSession));
                        if (RtpList != null)
                        {
                            // The list is fetched by type, so casting each element to RtspSession
                            // matches what it holds.
                            foreach (RtspSession bs in RtpList)
                            {
                                if (bs.RtspStreamType == RTSP_STREAM_TYPE.DEVICE_HISTORY)
                                    bs.Close();
                            }
                        }

                        List<BaseSession> SRtpList = m_ServerMan.GetSessionListWithType(typeof(RtspOverHttpSession));
                        if (SRtpList != null)
                        {
                            foreach (RtspOverHttpSession bs in SRtpList)
                            {
                                if (bs.RtspStreamType == RTSP_STREAM_TYPE.DEVICE_HISTORY)
                                    bs.Close();
                            }
                        }
                    }
                    break;

                case EVENT_TYPE.MANAGEMENT_SERVER_DISCONNECT:
                    log.debug("MANAGEMENT_SERVER_DISCONNECT -> All Client Disconnect!!");
                    // All sessions held by m_ServerMan are dropped here, not only those with a
                    // given stream type.
                    m_ServerMan.DeleteSessionAll();
                    break;
            }
            return 0;
        }

        public override int OnMedia(MEDIA MedObj)
        {
            return 0;
        }

        /// <summary>
        /// Returns null for an unknown ID or for a session of a non-RTSP type.
        /// </summary>
        private BaseSession GetRtspSession(uint nSessID)
        {
            BaseSession session = m_ServerMan.GetSession(nSessID);
            if (session != null && (session.GetType() == typeof(RtspSession) || session.GetType() == typeof(RtspOverHttpSession)))
                return session;

            return null;
        }

        /// <summary>
        /// Finds the tunnel half that carries outgoing data for a cookie and writes it into the
        /// request's info object. The request itself then carries the answer, and 0 is returned in
        /// every case.
        /// </summary>
        private int GetRtspOverHttpSendSession(ref RequestObj ReqObj)
        {
            // If the first data item is of another type, the request is left unchanged.
            if (ReqObj.m_lstData[0].GetType() != typeof(RtspSendSessionInfo))
                return 0;

            RtspSendSessionInfo info = (RtspSendSessionInfo)ReqObj.m_lstData[0];

            List<BaseSession> sessionList = m_ServerMan.GetSessionListWithType(typeof(RtspOverHttpSession));
            if (sessionList != null)
            {
                // List.Find yields null when no send session has the cookie, so m_SendSession
                // becomes null rather than keeping an older value.
                BaseSession sendSession = sessionList.Find(delegate (BaseSession obj)
                {
                    return ((RtspOverHttpSession)obj).XSessionCookie == info.m_strXSessionCookie && ((RtspOverHttpSession)obj).IsSendSession == true;
                });

                info.m_SendSession = sendSession;
            }

            return 0;
        }

        public List<BaseSession> GetRtspSessionList(string sessionKey)
        {
            // A null or empty key gives an empty list, never null. Otherwise every RTSP or
            // RTSP-over-HTTP session whose SessionKey equals the key is returned.
            if (string.IsNullOrEmpty(sessionKey))
                return new List<BaseSession>();

            return m_ServerMan.GetAllSessions().FindAll(session =>
            (session.GetType() == typeof(RtspSession) || session.GetType() == typeof(RtspOverHttpSession)) &&
            ((RtspBaseSession)session).SessionKey == sessionKey);
        }

        /// <summary>
        /// Only GET_SERVER_INFO is handled here; other subcommands are forwarded, and the forwarded
        /// result is returned. With SSL on, bChanged is true if the loaded certificate differs from
        /// the file or a new one was installed. With SSL off, bChanged stays false, and
        /// StartSslServer receives useSSL false and stops the HTTPS listener.
        /// </summary>
        private int Req_AddObject(RequestObj ReqObj)
        {
            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.GET_SERVER_INFO)
            {
                Domain pDomain = (Domain)ReqObj.m_lstData[0];

                bool bChanged = false;

                m_bUseSSL = pDomain.NetInfo.m_bUseSSL;
                log.info("UseSSL: " + pDomain.NetInfo.m_bUseSSL);

                if (pDomain.NetInfo.m_bUseSSL == true)
                {
                    if (m_sslCertificate != null)
                    {
                        bChanged = Utils.CheckCertificate(m_sslCertificate, pDomain.m_strCertFileName, GlobalValue.MediaGatewayPassword, base.ManType);
                    }

                    // The HTTPS listener is stopped before the certificate is installed. The
                    // acceptor is removed here whenever SSL is on, so StartSslServer below builds
                    // a fresh one whatever bChanged says.
                    StopSslServer();

                    if (Utils.InstallCertificate(ref m_sslCertificate, ref m_strSSLHostName, m_storeName, m_storeLocation, pDomain.m_strCertFileName, GlobalValue.MediaGatewayPassword, base.ManType))
                    {
                        bChanged = true;
                    }
                }
                log.info("Certificate changed: " + bChanged);
                StartSslServer(pDomain.NetInfo.m_bUseSSL, pDomain.m_strCertFileName, GlobalValue.MediaGatewayPassword, bChanged);
            }
            else
            {
                return RequestEx(ref ReqObj);
            }
            return 0;
        }

        /// <summary>
        /// Uses the same SSL handling as Req_AddObject but always returns 0, including for
        /// forwarded requests whose result is discarded. GET_SERVICE_CREDENTIAL is consumed without
        /// being forwarded.
        /// </summary>
        private int Req_UpdateObject(RequestObj ReqObj)
        {
            switch (ReqObj.m_nSubCommand)
            {
                case SUB_REQ_TYPE.GET_SERVER_INFO:
                    Domain pDomain = (Domain)ReqObj.m_lstData[0];
                    bool bChanged = false;

                    m_bUseSSL = pDomain.NetInfo.m_bUseSSL;

                    log.infof("UseSSL : {0}, Res Code : {1}", pDomain.NetInfo.m_bUseSSL, ReqObj.m_nResCode);

                    if (pDomain.NetInfo.m_bUseSSL == true)
                    {
                        if (m_sslCertificate != null)
                        {
                            bChanged = Utils.CheckCertificate(m_sslCertificate, pDomain.m_strCertFileName, GlobalValue.MediaGatewayPassword, base.ManType);
                        }

                        StopSslServer();

                        if (Utils.InstallCertificate(ref m_sslCertificate, ref m_strSSLHostName, m_storeName, m_storeLocation, pDomain.m_strCertFileName, GlobalValue.MediaGatewayPassword, base.ManType))
                        {
                            bChanged = true;
                        }
                    }
                    log.info("Certificate changed: " + bChanged);
                    StartSslServer(pDomain.NetInfo.m_bUseSSL, pDomain.m_strCertFileName, GlobalValue.MediaGatewayPassword, bChanged);
                    break;
                case SUB_REQ_TYPE.GET_SERVICE_CREDENTIAL:
                    break;
                default:
                    RequestEx(ref ReqObj);
                    break;
            }

            return 0;
        }

        /// <summary>
        /// For TCP and TCP2 opens, the session's media callback is attached to the request before
        /// it is forwarded. TCP uses the session's regular callback. TCP2 on an RtspSession uses
        /// its UDP callback. TCP2 on a tunnel session leaves funcOnMedia unchanged. A missing or
        /// non-RTSP session returns -1 and nothing is forwarded. Other protocol types are forwarded
        /// untouched.
        /// </summary>
        private int Req_MediaOpen(RequestObj ReqObj)
        {
            MediaReq req = (MediaReq)ReqObj.m_lstData[0];
            if (req.m_nPtclType == MEDIA_PROTOCOL_TYPE.TCP || req.m_nPtclType == MEDIA_PROTOCOL_TYPE.TCP2)
            {
                BaseSession session = GetRtspSession(ReqObj.m_nSessID);
                if (session == null)
                    return -1;

                if (session.GetType() == typeof(RtspSession))
                {
                    if (req.m_nPtclType == MEDIA_PROTOCOL_TYPE.TCP)
                        req.funcOnMedia = ((RtspSession)session).GetDeleOnMedia();
                    else
                        req.funcOnMedia = ((RtspSession)session).GetDeleUdpOnMedia();
                }
                else
                {
                    if (req.m_nPtclType == MEDIA_PROTOCOL_TYPE.TCP)
                        req.funcOnMedia = ((RtspOverHttpSession)session).GetDeleOnMedia();
                }
            }

            return RequestEx(ref ReqObj);
        }

        /// <summary>
        /// A session that is not an RtspSession is treated as an RtspOverHttpSession. The session's
        /// own return code is discarded.
        /// </summary>
        private int Res_MediaOpen(RequestObj ResObj)
        {
            BaseSession session = m_ServerMan.GetSession(ResObj.m_nSessID);
            if (session != null)
            {
                if (session.GetType() == typeof(RtspSession))
                    ((RtspSession)session).OnResponse(ResObj);
                else
                    ((RtspOverHttpSession)session).OnResponse(ResObj);
            }
            return 0;
        }

        private int Req_MediaClose(RequestObj ReqObj)
        {
            return RequestEx(ref ReqObj);
        }

        /// <summary>
        /// GetRtspSessionList never returns null, so this is the match count; an empty or null key
        /// gives 0.
        /// </summary>
        public int GetSessionCount(string sessionKey)
        {
            List<BaseSession> list = GetRtspSessionList(sessionKey);
            if (list != null)
                return list.Count;

            return 0;
        }

        /// <summary>
        /// The key must parse as a uint; for example "12345" stores 12345, while "abc" or "-1"
        /// returns false without touching DataCenter. Otherwise DataCenter's result is returned.
        /// </summary>
        public bool AddSessionKey(string sessionKey)
        {
            uint hash;
            return uint.TryParse(sessionKey, out hash) && ((DataCenter)Units.inst()).AddRtspSessionKey(hash);
        }

        /// <summary>
        /// Any result from DataCenter is ignored here.
        /// </summary>
        public void AddSessionKey(uint sessionKey)
        {
            ((DataCenter)Units.inst()).AddRtspSessionKey(sessionKey);
        }

        /// <summary>
        /// The event carries the key inside an RtspSessionKeyInfo. It is raised only when
        /// DataCenter reports that it removed the key, so deleting an unknown key raises nothing.
        /// </summary>
        public void DeleteSessionKey(uint sessionKey)
        {
            EventObj e_obj = new EventObj(EVENT_TYPE.APP_MWB_DELETE_SESSION_KEY);
            RtspSessionKeyInfo t_info = new RtspSessionKeyInfo();

            t_info.SessionKeyList.Add(sessionKey);
            e_obj.m_lstData.Add(t_info);

            if (((DataCenter)Units.inst()).DeleteRtspSessionKey(sessionKey))
                OnEventEx(e_obj, null);
        }
    }
}
