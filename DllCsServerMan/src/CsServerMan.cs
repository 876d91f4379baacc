/*
 * Acts as the media-server manager between client network sessions and the management layer.
 * ServiceStart opens a plain control listener and a plain media listener, and domain settings from
 * the management side can add an SSL pair through StartSslServer. Client requests enter Request
 * through the acceptor delegate. Login requests are authenticated here and bind each media session
 * to its parent control session; most other requests are forwarded upward by RequestEx. Responses
 * come back through OnResponse to the ControlSession with the same id, events are serialized once
 * by GetEventDataPacket and sent to control sessions picked by client type, and media frames reach
 * the media session that the control session holds for the stream type. A one-shot timer re-arms
 * itself to log and reset the static send counters in MediaSession, and Release stops the
 * listeners, the auto search and that timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.Network;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace DllCsServerMan
{
    /// <summary>
    /// The constructor registers this manager as MEDIA_SERVER. Forwarded requests go out through
    /// the input registered for MANAGEMENT_LAYER, and AcceptInput adds one sink for each input
    /// accepted.
    /// </summary>
    public class CsServerMan : BaseMan
    {
        private static readonly Log log = Logs.GET(typeof(CsServerMan));
        #region  ServerProperty
        /// <summary>
        /// Owns every acceptor and session. Each session lookup in this class, whether by id, by
        /// session type or by parent id, goes through it. OnTimer_SendMediaCheck wraps its walk
        /// over the sessions in this object's Lock and Unlock.
        /// </summary>
        private NetServerMan m_ServerMan = new NetServerMan();
        /// <summary>
        /// One-shot timer with a period of 0. ServiceStart arms it for 10 s, each callback re-arms
        /// it for 5 s, and Release disposes it and sets it to null.
        /// </summary>
        private System.Threading.Timer  m_MediaCheckTimer;
        /// <summary>
        /// Domain uuid of the management server. SUB_DOMAIN add and update set it, and SUB_DOMAIN
        /// delete resets it to Empty. Once a management server version is known, a command-channel
        /// login whose domain uuid differs from this value gets ERR_AUTHORITY.
        /// </summary>
        private Guid m_MgmtUuid = Guid.Empty;
        /// <summary>
        /// Started by ServiceStart and asked to stop by Release. Its SmOid follows m_MgmtUuid as a
        /// string and is set to empty on domain delete.
        /// </summary>
        private AutoSearchServer m_AutoSearchServer = new AutoSearchServer();
        #endregion

        /// <summary>
        /// Last SSL flag taken from a domain add or update. Every login reply echoes it, together
        /// with m_nSSLPort and m_strSSLHostName.
        /// </summary>
        private bool m_bUseSSL;
        /// <summary>
        /// Port of the control SSL acceptor; the media SSL acceptor uses this value plus one.
        /// StartSslServer calls StopSslServer before it overwrites this field, so the stop looks
        /// for acceptors on the port from the previous start.
        /// </summary>
        private UInt16 m_nSSLPort;
        /// <summary>
        /// Stays null until InstallCertificate first fills it. While it is null, a domain add or
        /// update skips CheckCertificate, and only the return value of InstallCertificate decides
        /// whether the certificate counts as changed.
        /// </summary>
        private X509Certificate2 m_sslCertificate = null;
        /// <summary>
        /// Filled by reference in InstallCertificate and sent to clients as the host name in login
        /// replies.
        /// </summary>
        private string m_strSSLHostName = "";
        /// <summary>
        /// Certificate store name and store location passed to InstallCertificate each time the
        /// domain enables SSL.
        /// </summary>
        private StoreName m_storeName = StoreName.My;
        private StoreLocation m_storeLocation = StoreLocation.LocalMachine;

        /// <summary>
        /// Read once, when the instance is built. A SKIP_LOGIN_AUTH value of 0 (the default) turns
        /// it off and any other value turns it on. Only the deprecated LogInMedia login reads it.
        /// </summary>
        private readonly bool isSkipLoginAuthorization = SystemConfig.GetValue("SKIP_LOGIN_AUTH", 0) == 0 ? false : true;

        #region ServerControl
        /// <summary>
        /// Sets m_nManType to MEDIA_SERVER, the type RequestEx pushes onto every forwarded request,
        /// and adds an ISystemInput bound to this instance.
        /// </summary>
        public CsServerMan() : base()
        {
            m_nManType = MAN_TYPE.MEDIA_SERVER;

            IManInput pInput = new ISystemInput(this);
            AddInput(pInput);
        }
        /// <summary>
        /// The finalizer calls Release. When the status is already STOP, for example after
        /// ServiceStop, that call returns at once.
        /// </summary>
        ~CsServerMan()
        {
            Release();
        }

        /// <summary>
        /// The STOP check makes a repeated call a no-op. The status is set before anything is torn
        /// down. The listeners and the auto search are stopped before the timer is disposed.
        /// </summary>
        public void Release()
        {
            if (m_nStatus == SERVICE_STATUS.STOP)
                return;

            m_nStatus = SERVICE_STATUS.STOP;
            m_ServerMan.StopListen();
            m_AutoSearchServer.RequestStop();

            try
            {
                if (m_MediaCheckTimer != null)
                {
                    // Timer.Dispose(WaitHandle) signals evt once any callback still running has
                    // finished. The wait of up to 5000 ms lets a running OnTimer_SendMediaCheck
                    // end before the field is cleared, without blocking forever.
                    EventWaitHandle evt = new AutoResetEvent(false);
                    m_MediaCheckTimer.Dispose(evt);
                    evt.WaitOne(5000, false);
                    evt.Close();
                }

                log.debug("Media Check Timer disposed");
            }
            catch (Exception e)
            {
                log.exception("MediaCheckTimer Dispose Fail", e);
            }
            finally
            {
                // Cleared in finally, so the field is null even when dispose throws. The next
                // ServiceStart creates a new timer.
                m_MediaCheckTimer = null;
            }
        }
        #endregion

        #region System Req & Res
        /// <summary>
        /// Reads MGPort (default DEFAULT_REMOTE_PORT) and opens the plain control acceptor on that
        /// port and the plain media acceptor on the port plus one. For example, MGPort 9000 gives
        /// control on 9000 and media on 9001. Both acceptors pass their requests to Request. SSL
        /// acceptors are not opened here; they come from StartSslServer when domain settings
        /// arrive.
        /// </summary>
        public override int ServiceStart()
        {
            // Setting RUN first means a later Release does not take the early return for STOP.
            m_nStatus = SERVICE_STATUS.RUN;

            int remotePort = SystemConfig.GetValue("MGPort", (int)DEF_VALUE.DEFAULT_REMOTE_PORT);

            ConsoleAcceptor controlAcceptor = new ConsoleAcceptor(typeof(ControlSession), PROTOCOL_TYPE.PLAIN, remotePort, new DeleRequest(Request));
            m_ServerMan.AddAcceptor(controlAcceptor);

            ConsoleAcceptor mediaAcceptor = new ConsoleAcceptor(typeof(MediaSession), PROTOCOL_TYPE.PLAIN, remotePort + 1, new DeleRequest(Request));
            m_ServerMan.AddAcceptor(mediaAcceptor);

            // Listening starts only after both plain acceptors are added. SSL acceptors added
            // later are started one by one in StartSslServer.
            m_ServerMan.StartListen();

            // Media Check Timer
            m_MediaCheckTimer = new Timer(new TimerCallback(OnTimer_SendMediaCheck), this, 10000, 0);

            // Local Network에서 SM Server IP 및 Port 찾기 (장비와 동일 Default Gateway에서)
            m_AutoSearchServer.DoWork();

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Delegates to Release and returns SUCCESS even when the service was already stopped.
        /// </summary>
        public override int ServiceStop()
        {
            Release();
            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Tears down the SSL pair, media side first and then control. For each side it closes
        /// every SSL session of that type, stops the acceptor, then deletes it from m_ServerMan.
        /// Plain sessions of the same types stay open. It uses m_nSSLPort as it stands.
        /// </summary>
        public void StopSslServer()
        {
            log.info("SSl Port: " + m_nSSLPort.ToString());
            ConsoleAcceptor acc, conacc;
            // Acceptors are looked up by session type, protocol and port. A null result, for
            // example when SSL was never started on that port, skips that half of the teardown.
            acc = (ConsoleAcceptor)m_ServerMan.GetAcceptor(typeof(ControlSession), PROTOCOL_TYPE.SSL, m_nSSLPort);
            conacc = (ConsoleAcceptor)m_ServerMan.GetAcceptor(typeof(MediaSession), PROTOCOL_TYPE.SSL, m_nSSLPort + 1);

            if (null != conacc)
            {
                // Plain and SSL media sessions share one session type, so the protocol check picks
                // out the SSL ones.
                foreach (BaseSession ss in m_ServerMan.GetSessionListWithType(typeof(MediaSession)))
                {
                    if (ss.nProtocolType == PROTOCOL_TYPE.SSL)
                    {
                        log.infof("MediaSession Close() Addr({0}) SessID({1}), PSessID({2}) ProtocolType({3})",
                            ss.strAddress, ss.nSessID, ss.nParentSessID, ss.nProtocolType);
                        ss.Close();
                    }
                }
                conacc.StopListen();
                m_ServerMan.DeleteAcceptor(typeof(MediaSession), PROTOCOL_TYPE.SSL, m_nSSLPort + 1);
            }

            if (null != acc)
            {

                foreach (BaseSession ss in m_ServerMan.GetSessionListWithType(typeof(ControlSession)))
                {
                    if (ss.nProtocolType == PROTOCOL_TYPE.SSL)
                    {
                        log.infof("ControlSession Close() Addr({0}) SessID({1}), PSessID({2}) ProtocolType({3})",
                            ss.strAddress, ss.nSessID, ss.nParentSessID, ss.nProtocolType);
                        ss.Close();
                    }
                }
                acc.StopListen();
                m_ServerMan.DeleteAcceptor(typeof(ControlSession), PROTOCOL_TYPE.SSL, m_nSSLPort);
            }
        }

        /// <summary>
        /// When FileName is not found as given, it is retried under the application base directory;
        /// the new path is not checked for existence. The running SSL acceptors are stopped when
        /// the certificate changed or SSL is off. New acceptors are created only when SSL is on and
        /// there is no control SSL acceptor on the configured port. Traces: useSSL false stops
        /// only; useSSL true with a changed certificate stops and then recreates; useSSL true with
        /// an unchanged certificate and an existing acceptor does nothing.
        /// </summary>
        public void StartSslServer(bool useSSL, string FileName, string password, bool bRestartSSLServer)
        {
            log.info($"CertFile Name => ({FileName})");
            if (!System.IO.File.Exists(FileName))
            {
                string sCurDir = AppDomain.CurrentDomain.BaseDirectory;
                string sFileName = System.IO.Path.Combine(sCurDir, FileName);
                log.info($"CertFile Not Found({FileName}) Change Path -> ({sFileName}) ");
                FileName = sFileName;
            }
            // Runs before m_nSSLPort is reassigned, so the stop uses the port of the previous
            // start.
            if (bRestartSSLServer || !useSSL)
            {
                log.infof("StartSslServer - Stop SSL Server : certchanged({0}), useSSL({1})", bRestartSSLServer, useSSL);
                StopSslServer();
            }

            // The port comes from MG_CTRL_SSL_PORT and is stored before the existence check, so a
            // later StopSslServer looks up acceptors on this value.
            int remotePort = SystemConfig.GetValue(CONFIG_KEY.MG_CTRL_SSL_PORT, (int)CONFIG_DEFAULT_VALUE.MG_CTRL_SSL_PORT);
            m_nSSLPort = (UInt16)remotePort;
            // Only the control acceptor is looked up; the media acceptor on port plus one is
            // assumed to exist or not exist along with it.
            if (useSSL == true && m_ServerMan.GetAcceptor(typeof(ControlSession), PROTOCOL_TYPE.SSL, remotePort) == null)
            {
                // Each SSL acceptor gets the certificate file and password, and passes its
                // requests to Request just like the plain acceptors.
                ConsoleAcceptor controlAcceptor = new ConsoleAcceptor(typeof(ControlSession), PROTOCOL_TYPE.SSL, remotePort, new DeleRequest(Request), FileName, password);
                m_ServerMan.AddAcceptor(controlAcceptor);

                ConsoleAcceptor mediaAcceptor = new ConsoleAcceptor(typeof(MediaSession), PROTOCOL_TYPE.SSL, remotePort + 1, new DeleRequest(Request), FileName, password);
                m_ServerMan.AddAcceptor(mediaAcceptor);

                // Each SSL acceptor is started on its own; the StartListen on m_ServerMan ran
                // earlier, in ServiceStart.
                controlAcceptor.StartListen();
                mediaAcceptor.StartListen();
            }
        }

        /// <summary>
        /// Timer callback. It logs the counters gathered since the last run, ages the MonitorLog
        /// entries of each media session, resets the counters, and then schedules the next run. The
        /// timer is one-shot and only re-armed at the end, so two runs never overlap.
        /// </summary>
        private void OnTimer_SendMediaCheck(object state)
        {
            try
            {
                // Held while sessions are enumerated and the static counters are read and reset.
                // Unlock sits in the finally below, so an exception during logging does not leave
                // it held.
                m_ServerMan.Lock();

                // If any frame was skipped since the last run, the skip summary is logged;
                // otherwise the per-kind totals for video, audio, metadata, metadata image and
                // backup are logged.
                if (MediaSession.g_dwSkip > 0)
                    log.infof("!!!!!!!!!!!SKIP_Live Video Send Cnt({0}/sec), Skip Cnt({1}), InvalidSession Cnt({2}), OnSent({3})", 
                        MediaSession.g_dwTotalV, MediaSession.g_dwSkip, MediaSession.g_dwInvalidSession, MediaSession.g_dwTotalSent);
                else
                    log.infof("### Monitor Send Frame TV({0}),TA({1}),TM({2}),TMImg({3}),TB({4}),Skip({5}),InvalidSession({6})",
                        MediaSession.g_dwTotalV, MediaSession.g_dwTotalA, MediaSession.g_dwTotalM, MediaSession.g_dwTotalMImg, MediaSession.g_dwTotalB, MediaSession.g_dwSkip, MediaSession.g_dwInvalidSession);

                // Only entries whose MonitorLog name contains this LogCam setting are appended to
                // the per-session log line, and the line is written only if at least one entry
                // matched.
                string logCam = SystemConfig.GetValue("LogCam", "");
                // Counts timer runs. When it passes 60, each session's endpoint is logged and the
                // counter is reset after the loop. For example, 60 increments to 61, the endpoints
                // are logged, and the counter returns to 0. With 5 s between runs, that is once
                // every 61 runs, or about 305 s.
                MediaSession.g_dwCnt++;
                foreach (BaseSession s in m_ServerMan.GetSessionListWithType(typeof(MediaSession)))
                {
                    string strLog = "";
                    // Keys of expired entries are collected here and removed after the scan of
                    // m_dicMonitorLog has finished.
                    Queue<Guid> que = new Queue<Guid>();
                    MediaSession ms = (MediaSession)s;
                    if (MediaSession.g_dwCnt > 60) 
                    {                        
                        log.infof("MediaSession PSessID({0}), SessID({1}), RemoteEndPoint({2})",
                            ms.nParentSessID, ms.nSessID, ms.GetRemoteIPEndPoint().ToString());
                    }

                    strLog += string.Format("### Monitor Send Frame Sess({0})", ms.nSessID);
                    bool bLogCam = false;
                    foreach (KeyValuePair<Guid, MonitorLog> kv in ms.m_dicMonitorLog)
                    {
                        if (kv.Value.m_sName.Contains(logCam))
                        {
                            strLog += string.Format(",[N({0}),U({1}),V({2}),A({3}),M({4}),MImg({5}),B({6})]",
                                   kv.Value.m_sName, kv.Key, kv.Value.m_nVideoCnt, kv.Value.m_nAudioCnt, kv.Value.m_nMetadataCnt, kv.Value.m_nMetaImageCnt, kv.Value.m_nBackupCnt);
                            bLogCam = true;
                        }

                        // An entry with no frames of any kind in this interval loses one life, and
                        // an entry with any frame goes back to LIFE_MAX. An entry whose life drops
                        // to 0 is queued for removal. With LIFE_MAX of N, a camera is removed on
                        // its Nth consecutive idle run. An entry already at 0 or below is neither
                        // decremented nor queued.
                        if (kv.Value.m_nVideoCnt == 0 && kv.Value.m_nAudioCnt == 0 && kv.Value.m_nMetadataCnt == 0 && kv.Value.m_nMetaImageCnt == 0 && kv.Value.m_nBackupCnt == 0)
                        {
                            if(kv.Value.m_nLife > 0)
                            {
                                kv.Value.m_nLife--;
                                if (kv.Value.m_nLife <= 0)
                                {
                                    que.Enqueue(kv.Key);
                                }
                            }
                        } 
                        else
                        {
                            kv.Value.m_nLife = MonitorLog.LIFE_MAX;
                        }
                        // Counts are cleared after the idle check, so each run judges only the
                        // last interval.
                        kv.Value.m_nVideoCnt = 0;
                        kv.Value.m_nAudioCnt = 0;
                        kv.Value.m_nMetadataCnt = 0;
                        kv.Value.m_nMetaImageCnt = 0;
                        kv.Value.m_nBackupCnt = 0;
                    }
                    foreach (Guid key in que)
                    {
                        // TryRemove ignores a key that is already gone.
                        ms.m_dicMonitorLog.TryRemove(key, out _);
                    }
                    if (bLogCam)
                    {
                        log.info(strLog);
                    }
                }

                if (MediaSession.g_dwCnt > 60) 
                    MediaSession.g_dwCnt = 0;

                // The totals are zeroed under the lock so the next run reports a fresh interval.
                // g_dwInvalidSession is not reset here, so the InvalidSession figure in the logs
                // is a running total.
                MediaSession.g_dwSkip = 0;
                MediaSession.g_dwTotalV = 0;
                MediaSession.g_dwTotalA = 0;
                MediaSession.g_dwTotalM = 0;
                MediaSession.g_dwTotalMImg = 0;
                MediaSession.g_dwTotalB = 0;
                MediaSession.g_dwTotalSent = 0;
            }
            catch (Exception e)
            {
                log.exception(e);
            }
            finally
            {
                m_ServerMan.Unlock();
            }

            try
            {
                // Schedules one more run 5 s from now. Once Release has disposed or cleared the
                // timer, this call throws; the exception is logged and no further run is
                // scheduled.
                m_MediaCheckTimer.Change(5000, 0);
            }
            catch (Exception e)
            {
                log.exception(e);
            }
        }
        #endregion

        #region Universal Control Point Requestor
        /// <summary>
        /// Each accepted input gets its own IViewInputSink tagged with that input's ManType. The
        /// sink is registered before the input is handed to it.
        /// </summary>
        public override int AcceptInput(IManInput Input)
        {
            IManInputSink pSink = new IViewInputSink(this, Input.ManType);
            AddInputSink(pSink);
            pSink.AcceptInput(Input);
            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Entry point for requests from the acceptors and from this class itself. Any command
        /// other than REQ_LOG_IN_APP from a session that exists but has not logged in closes that
        /// session and returns SUCCESS without being processed. A session id that matches no
        /// session passes this check. Most commands are either handled here or passed on to
        /// RequestEx.
        /// </summary>
        public override int Request(ref RequestObj ReqObj)
        {
            BaseSession session = m_ServerMan.GetSession(ReqObj.m_nSessID);
            if(ReqObj.m_nCommand != REQ_TYPE.REQ_LOG_IN_APP &&
                (session == null || session.IsLoginSuccess == false))
            {
                if(session != null)
                {
                    log.warnf("CMD({0}/{1}) Seq({2}) SessID({3}) - Invalid Session Close! - request without login",
                    ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID);
                    session.Close();
                    return (int)RES_CODE.SUCCESS;
                }
            }

            switch (ReqObj.m_nCommand)
            {
                case REQ_TYPE.REQ_START:
                    {
                        return ServiceStart();
                    }

                case REQ_TYPE.REQ_STOP:
                    {
                        return ServiceStop();
                    }

                case REQ_TYPE.REQ_LOG_IN_APP:
                    {
                        // The type of the first data item picks the login scheme: a LogInMedia
                        // takes the deprecated path, and anything else is cast to LoginDigest in
                        // Req_LogIn.
                        if (ReqObj.m_lstData[0] is LogInMedia)
                        {
                            // Deprecated Login Authorization!
                            return Req_LogInDeprecated(ReqObj);
                        }
                        else
                        {
                            return Req_LogIn(ReqObj);
                        }
                    }
                case REQ_TYPE.REQ_MEDIA_OPEN:
                    {
                        return Req_MediaOpen(ReqObj);
                    }

                case REQ_TYPE.REQ_MEDIA_CLOSE:
                    {
                        return Req_MediaClose(ReqObj);
                    }
                // ptz control
                case REQ_TYPE.REQ_PTZ_MOVE:
                    {
                        // When the first item is a MediaReq and the client's media session for its
                        // stream type exists, the request carries that session's media delegate.
                        // The request is forwarded either way.
                        MediaReq mReq = ReqObj.m_lstData[0] as MediaReq;
                        if (null != mReq)
                        {
                            MediaSession mSess = GetMediaSession(ReqObj.m_nSessID, mReq.m_nStreamType);
                            if (null != mSess)
                                mReq.funcOnMedia = mSess.GetDeleOnMedia();
                        }
                    }
                    return RequestEx(ref ReqObj);
                    
                case REQ_TYPE.REQ_OPEND_CAM_COUNT:
                    return RequestEx(ref ReqObj);

                // Handles the logout of a media session. The control session with the request's id
                // is closed only if it reports no media session connected for the stream type
                // taken from the STREAM_TYPE parameter. The media session id from the SESSION_ID
                // parameter is then deleted whatever happened to the control session.
                case REQ_TYPE.LOG_OUT_MEDIA_SESSION:
                    {
                        try
                        {
                            var ctrlSession = m_ServerMan.GetSession(ReqObj.m_nSessID) as ControlSession;
                            string outValue;
                            if (null != ctrlSession)
                            {
                                STREAM_TYPE type = default(STREAM_TYPE);
                                // A missing STREAM_TYPE leaves the enum's default value, and a
                                // missing SESSION_ID leaves 0, which is passed to DeleteSession as
                                // it is. A non-numeric value makes Convert throw; the catch below
                                // logs it, and the delete is skipped.
                                if (ReqObj.m_lstTempParam.TryGetValue(TEMP_PARAM_KEY.STREAM_TYPE, out outValue))
                                    type = (STREAM_TYPE)Convert.ToUInt32(outValue);

                                var isConnected = ctrlSession.IsMediaSessionConnected(type);
                                if (isConnected == false)
                                {
                                    log.infof("ControlSession({0}) Close by closing media session(streamType = {1})",
                                        ReqObj.m_nSessID, type);

                                    ctrlSession.Close();
                                }
                                else
                                {
                                    log.infof("ControlSession({0}) Skip Close by closing media session(streamType = {1}, IsConnected = {2})",
                                        ReqObj.m_nSessID, type, isConnected);
                                }
                            }
                            else
                            {
                                log.errorf("ControlSession({0}) Close failed by closing media session - Session is null",
                                       ReqObj.m_nSessID);
                            }

                            uint mediaSessID = 0;
                            if (ReqObj.m_lstTempParam.TryGetValue(TEMP_PARAM_KEY.SESSION_ID, out outValue))
                                mediaSessID = Convert.ToUInt32(outValue);

                            m_ServerMan.DeleteSession(mediaSessID);
                        }
                        catch (Exception e)
                        {
                            log.exception("Request() case  REQ_TYPE.LOG_OUT_MEDIA_SESSION", e);
                        }
                        // This is a break, not a return, so the request still reaches RequestEx
                        // after the switch.
                        break;
                    }
                // Closes and deletes each media session whose parent id is the session logging
                // out. The control session itself is left alone here. The request is then
                // forwarded after the switch.
                case REQ_TYPE.LOG_OUT_SESSION:
                    {
                        // Media Session 삭제
                        try
                        {
                            List<BaseSession> list = m_ServerMan.GetSessionListWithParentSessID(ReqObj.m_nSessID);
                            foreach (BaseSession s in list)
                            {
                                // The comparison is on the exact type, so only MediaSession
                                // instances are closed; any other child sessions are kept.
                                if (s.GetType() == typeof(MediaSession))
                                {
                                    log.infof("LOG_OUT_SESSION_ MediaSession Close() SessID({0}), PSessID({1})", s.nSessID, s.nParentSessID);
                                    s.Close();
                                    m_ServerMan.DeleteSession(s.nSessID);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            log.exception("Request() case  REQ_TYPE.LOG_OUT_SESSION", e);
                        }
                        break;
                    }

                // The handlers below answer SUB_DOMAIN locally or forward to RequestEx themselves,
                // so each of them returns straight away.
                case REQ_TYPE.REQ_ASSIGN_SYSTEM_MGR:
                    {
                        return Req_AssignSystemManager(ReqObj);
                    }
                case REQ_TYPE.REQ_ADD_OBJECT:
                    {
                        return Req_AddObject(ReqObj);
                    }

                case REQ_TYPE.REQ_DELETE_OBJECT:
                    {
                        return Req_DeleteObject(ReqObj);
                    }
                case REQ_TYPE.REQ_GET_SNMP:
                    {
                        return Req_GetSnmp(ReqObj);
                    }

                case REQ_TYPE.REQ_UPDATE_OBJECT:
                    {
                        return Req_UpdateObject(ReqObj);
                    }
                default:
                    {
                        // Any command without its own case is forwarded unchanged to the
                        // management layer.
                        return RequestEx(ref ReqObj);
                    }

            }

            // Reached only by the cases that break, which are the two logout commands.
            return RequestEx(ref ReqObj);
        }

        /// <summary>
        /// Forwards to the input registered for MANAGEMENT_LAYER after pushing MEDIA_SERVER onto
        /// the request's requestor list. When no such input exists it returns ERR_UNKNOWN and
        /// pushes nothing.
        /// </summary>
        public int RequestEx(ref RequestObj ReqObj)
        {
            IManInput inputManServer = GetInput(MAN_TYPE.MANAGEMENT_LAYER);
            if (inputManServer == null)
                return (int)RES_CODE.ERR_UNKNOWN;

            ReqObj.PushRequestor(m_nManType);
            return inputManServer.Request(ref ReqObj);
        }


        /// <summary>
        /// Delivers only to a ControlSession with the response's session id. If the session is gone
        /// or is a media session, a warning is logged, ERR_NOT_CONNECT is returned and nothing is
        /// sent.
        /// </summary>
        public override int OnResponseEx(RequestObj ResObj)
        {
            BaseSession session = m_ServerMan.GetSession(ResObj.m_nSessID);

            if (session == null || session.GetType() != typeof(ControlSession))
            {
                string strLog = string.Format("ERR_NOTCONNECT - no session  [CMD({0}/{1}),SEQ({2}),ReqMan({3})]",
                    ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.PeekLastManType());
                log.warn(strLog);

                return (int)RES_CODE.ERR_NOT_CONNECT;
            }

            return ((ControlSession)session).OnResponse(ResObj);
        }

        /// <summary>
        /// Media open and media close responses are adjusted first; every path ends in
        /// OnResponseEx.
        /// </summary>
        public override int OnResponse(RequestObj ResObj)
        {
            switch (ResObj.m_nCommand)
            {
                case REQ_TYPE.REQ_MEDIA_OPEN:
                    {
                        return Res_MediaOpen(ResObj);
                    }
                case REQ_TYPE.REQ_MEDIA_CLOSE:
                    {
                        return Res_MediaClose(ResObj);
                    }
                default:
                    {
                        return OnResponseEx(ResObj);
                    }
            }
        }

        /// <summary>
        /// Serializes the event once and sends the same bytes to each recipient. Each case chooses
        /// recipients by client type, or excludes the session whose id equals EvtObj.m_nParam, or
        /// both. Every listed session is cast to ControlSession.
        /// </summary>
        public override int OnEvent(EventObj EvtObj)
        {
            byte[] byJson;
            byte[] byExtData;

            GetEventDataPacket(EvtObj, out byJson, out byExtData);

            // An event is sent to clients only when GetEventDataPacket produced JSON. Event types
            // with no packet, including the default case, are dropped here, except
            // MANAGEMENT_SERVER_DISCONNECT, which needs no packet.
            if ((byJson == null || byJson.Length == 0) && EvtObj.m_nCommand != EVENT_TYPE.MANAGEMENT_SERVER_DISCONNECT)
            {
                return (int)RES_CODE.SUCCESS;
            }

            switch (EvtObj.m_nCommand)
            {

                case EVENT_TYPE.MANAGEMENT_SERVER_DISCONNECT:
                    {
                        // 강제종료
                        log.info("MANAGEMENT_SERVER_DISCONNECT -> All Client Disconnect!!");
                        // Drops every session held by m_ServerMan: plain and SSL, control and
                        // media.
                        m_ServerMan.DeleteSessionAll();
                        break;
                    }
                case EVENT_TYPE.PERMISSION_NOTIFICATION://SM -> Viewer , MS -> Viewer
                    {
                        // The first data item is cast to PtzCtrl, and its m_lstSessID list picks
                        // the recipients. An id that names no control session is skipped.
                        PtzCtrl ptzCtrl = (PtzCtrl) EvtObj.m_lstData[0];//1개임
                        foreach (UInt32 sId in ptzCtrl.m_lstSessID) {
                            var ctrlSession = GetControlSession(sId);
                            if(null != ctrlSession)
                                ctrlSession.OnEvent(EvtObj.m_nCommand, EvtObj.m_nSubCommand, byJson, byExtData);
                        }
                        break;
                    }

                case EVENT_TYPE.BOOKMARK:
                case EVENT_TYPE.BOOKMARK_MODIFY:
                case EVENT_TYPE.BOOKMARK_DELETE:
                     {
                          EvtObj.m_lstData = EvtObj.m_lstData.FindAll(obj => obj is Bookmark);
                         foreach (BaseSession session in m_ServerMan.GetSessionListWithType(typeof(ControlSession)))
                         {
                             if (((ControlSession)session).nClientType == MODEL_TYPE.MONITORING || (int)((ControlSession)session).nClientType == (int)MODEL_TYPE.ADMIN)
                             {
                                 ((ControlSession)session).OnEvent(EvtObj.m_nCommand, EvtObj.m_nSubCommand, byJson, byExtData);
                             }
                         }
                         break;
                     }
                // Sent to monitoring, admin, app, iOS and Android clients, but only when the
                // session's user group holds the object named by EvtObj.m_Uuid with the type from
                // the OBJECT_TYPE parameter, and the session's user is not a MANAGER.
                // UserGroupUuid and userType are set on the session by Req_LogIn.
                case EVENT_TYPE.LOG_SYSTEM:
                    {
                        foreach (BaseSession session in m_ServerMan.GetSessionListWithType(typeof(ControlSession)))
                        {
                            if (((ControlSession)session).nClientType == MODEL_TYPE.MONITORING
                                || (int)((ControlSession)session).nClientType == (int)MODEL_TYPE.ADMIN
                                || ((ControlSession)session).nClientType == MODEL_TYPE.APP
                                || ((ControlSession)session).nClientType == MODEL_TYPE.IOS
                                || ((ControlSession)session).nClientType == MODEL_TYPE.ANDROID)
                            {
                                var objType = (BaseObject.ObjectType)EvtObj.GetEventParamAsInt(EVENT_PARAM_KEY.OBJECT_TYPE);
                                if (ChannelAssignInfo.hasChannelUuidInUserGroup(session.UserGroupUuid, EvtObj.m_Uuid, objType)
                                    && ((ControlSession)session).userType != USER_TYPE.MANAGER)
                                {
                                    ((ControlSession)session).OnEvent(EvtObj.m_nCommand, EvtObj.m_nSubCommand, byJson, byExtData);
                                }
                            }
                        }
                        break;
                    }
                case EVENT_TYPE.CONNECTION_CAMERA:
                    {
                        foreach (BaseSession session in m_ServerMan.GetSessionListWithType(typeof(ControlSession)))
                        {
                            if (((ControlSession)session).nClientType == MODEL_TYPE.MONITORING || (int)((ControlSession)session).nClientType == (int)MODEL_TYPE.ADMIN)
                            {
                                ((ControlSession)session).OnEvent(EvtObj.m_nCommand, EvtObj.m_nSubCommand, byJson, byExtData);
                            }
                        }
                        break;
                    }
                case EVENT_TYPE.DEVICE_SCAN:
                    {
                        foreach (BaseSession session in m_ServerMan.GetSessionListWithType(typeof(ControlSession)))
                        {
                            if (((ControlSession)session).nClientType == MODEL_TYPE.OPERATOR || (int)((ControlSession)session).nClientType == (int)MODEL_TYPE.ADMIN)
                            {
                                ((ControlSession)session).OnEvent(EvtObj.m_nCommand, EvtObj.m_nSubCommand, byJson, byExtData);
                            }
                        }
                        break;
                    }
                case EVENT_TYPE.CARD_UPDATE:
                    {
                        foreach (BaseSession session in m_ServerMan.GetSessionListWithType(typeof(ControlSession)))
                        {
                            // Every operator, admin and Android client except the session whose id
                            // equals m_nParam.
                            if ((int)session.nSessID != EvtObj.m_nParam)
                            {
                                if (((ControlSession)session).nClientType == MODEL_TYPE.OPERATOR
                                    || (int)((ControlSession)session).nClientType == (int)MODEL_TYPE.ADMIN
                                    || ((ControlSession)session).nClientType == MODEL_TYPE.ANDROID)
                                {
                                    ((ControlSession)session).OnEvent(EvtObj.m_nCommand, EvtObj.m_nSubCommand, byJson, byExtData);
                                }
                            }
                        }
                        break;
                    }
                 // For EVT_INITIALIZATION_COMPLETE only monitoring and admin clients receive it,
                 // and the m_nParam session is included. Any other subcommand goes to every
                 // control session except the m_nParam one. For non-initialization events
                 // GetEventDataPacket has already cut m_lstData down to controller, device-server
                 // and device-IP objects, so the logged count reflects that filtered list.
                 case EVENT_TYPE.UPDATE_OBJECT:
                     {
                            var sessionList = m_ServerMan.GetSessionListWithType(typeof(ControlSession));
                            string strLog = string.Format("[EVT] UPDATE_OBJECT : Data Count({0})", EvtObj.m_lstData.Count);
                            foreach (BaseObject obj in EvtObj.m_lstData)
                            {
                                Unit unit = obj as Unit;
                                if (unit != null)
                                    strLog += string.Format("Uuid({0}) Name({1}) Status({2})\n", obj.Uuid, unit.Name, unit.Status);
                            }
                            log.debug(strLog);
                            foreach (BaseSession session in sessionList)
                            {
                                if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_INITIALIZATION_COMPLETE)
                                {
                                   if (((ControlSession)session).nClientType == MODEL_TYPE.MONITORING
                                       || (int)((ControlSession)session).nClientType == (int)MODEL_TYPE.ADMIN)
                                    {
                                        ((ControlSession)session).OnEvent(EvtObj.m_nCommand, EvtObj.m_nSubCommand, byJson, byExtData);
                                    }
                                }
                                else if ((int)session.nSessID != EvtObj.m_nParam) //ssm - view
                                {
                                    ((ControlSession)session).OnEvent(EvtObj.m_nCommand, EvtObj.m_nSubCommand, byJson, byExtData);
                                }
                            }
                            break;
                     }
                // Android clients only, excluding the session whose id equals m_nParam.
                case EVENT_TYPE.ACCESS_CONTROL_EVENT:
                    {
                        foreach (BaseSession session in m_ServerMan.GetSessionListWithType(typeof(ControlSession)))
                        {
                            if ((int)session.nSessID != EvtObj.m_nParam && ((ControlSession)session).nClientType == MODEL_TYPE.ANDROID)
                            {
                                ((ControlSession)session).OnEvent(EvtObj.m_nCommand, EvtObj.m_nSubCommand, byJson, byExtData);
                            }
                        }
                        break;
                    }
                // Operator clients only.
                case EVENT_TYPE.INSTALL_DEVICE:
                    {
                        foreach (BaseSession session in m_ServerMan.GetSessionListWithType(typeof(ControlSession)))
                        {
                            if (((ControlSession)session).nClientType == MODEL_TYPE.OPERATOR)
                            {
                                ((ControlSession)session).OnEvent(EvtObj.m_nCommand, EvtObj.m_nSubCommand, byJson, byExtData);
                            }
                        }
                        break;
                    }
                // Event types that GetEventDataPacket serialized without a case here, such as
                // DEVICE_IP_SCAN, RSA_KEY_INFO, MEDIA_SERVER_CONFIG or DELETE_OBJECT, go to every
                // control session except the m_nParam one.
                default:
                    {
                        foreach (BaseSession session in m_ServerMan.GetSessionListWithType(typeof(ControlSession)))
                        {
                            if ((int)session.nSessID != EvtObj.m_nParam)
                            {
                                ((ControlSession)session).OnEvent(EvtObj.m_nCommand, EvtObj.m_nSubCommand, byJson, byExtData);
                            }
                        }
                        break;
                    }
            }

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Finds the control session by id, then the media session it holds for the stream type. A
        /// miss increments g_dwInvalidSession atomically, which the timer log reports, and returns
        /// ERR_SYSTEM_ERROR.
        /// </summary>
        public override int OnMedia(MEDIA MedObj)
        {
            MediaSession mediaSession = GetMediaSession(MedObj.m_nSessID, MedObj.m_nStreamType);
            if (null == mediaSession)
            {
                Interlocked.Increment(ref MediaSession.g_dwInvalidSession);
                return (int)RES_CODE.ERR_SYSTEM_ERROR;
            }

            return mediaSession.OnMedia(MedObj);
        }
        #endregion



        /// <summary>
        /// Returns null for an unknown id or for a session that is not exactly a ControlSession.
        /// </summary>
        private ControlSession GetControlSession(UInt32 nSessID)
        {
            BaseSession session = m_ServerMan.GetSession(nSessID);
            if (session != null && session.GetType() == typeof(ControlSession))
                return (ControlSession)session;
            return null;
        }

        /// <summary>
        /// A media session is reached only through its parent control session. The reference is set
        /// when the media session logs in, so this returns null until then.
        /// </summary>
        private MediaSession GetMediaSession(UInt32 nSessID, STREAM_TYPE nStreamType)
        {
            ControlSession ctrlSession = GetControlSession(nSessID);
            if (ctrlSession != null)
                return ctrlSession.GetMediaSessionReference(nStreamType);

            return null;
        }

        #region control Req Method
        /// <summary>
        /// Handles the LogInMedia login. With SKIP_LOGIN_AUTH off, every such login is refused: the
        /// session is closed and ERR_AUTHENTICATION_FAIL is returned. With it on, only APP,
        /// FUNCTION and WEBAPP clients continue. They then get the same domain checks and session
        /// setup as Req_LogIn, with no credential check.
        /// </summary>
        private int Req_LogInDeprecated(RequestObj ReqObj)
        {
            BaseSession session = m_ServerMan.GetSession(ReqObj.m_nSessID);

            if (session == null)
                return (int)RES_CODE.ERR_UNKNOWN;

            LogInMedia LoginData = (LogInMedia)ReqObj.m_lstData[0];

            if(isSkipLoginAuthorization == true)
            {
                if (LoginData.m_nClientType != MODEL_TYPE.APP &&
                    LoginData.m_nClientType != MODEL_TYPE.FUNCTION &&
                    LoginData.m_nClientType != MODEL_TYPE.WEBAPP)
                {
                    log.warnf("CMD({0}/{1}) Seq({2}) SessID({3}) ClientType({4}) - Invalid login request #2, Close!",
                        ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, LoginData.m_nClientType);

                    session.Close();

                    return (int)RES_CODE.ERR_AUTHENTICATION_FAIL;
                }
            }
            else
            {
                log.warnf("CMD({0}/{1}) Seq({2}) SessID({3}) ClientType({4}) - Invalid login request, Close!",
                    ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, LoginData.m_nClientType);

                session.Close();

                return (int)RES_CODE.ERR_AUTHENTICATION_FAIL;
            }
            
            // Control 세션으로 연결이 왔을 시
            if (session.GetType() == typeof(ControlSession))
            {
                if (LoginData.m_nSessType == STREAM_TYPE.COMMAND_CHANNEL)//Request
                {
                    Guid ServerUuid = Guid.Empty;
                    // An m_strID that does not parse leaves ServerUuid as Empty, which fails the
                    // uuid check below unless m_MgmtUuid is also Empty.
                    Guid.TryParse(LoginData.m_strID, out ServerUuid);

                    // The uuid and version checks run only once a management server version is
                    // known. Before that, every command-channel login gets ERR_AUTHORITY.
                    if (!string.IsNullOrEmpty(GlobalValue.ManagementServerVersion))
                    {
                        if (ServerUuid != m_MgmtUuid)
                        {
                            log.infof("[LOGIN - ERR_AUTHORITY] SessionType({0}) ClientType({1}) SID({2}) FromClient({3}) != SMDomainGuid({4})",
                                ((ControlSession)session).nSessType, session.nClientType, session.nSessID, ServerUuid, m_MgmtUuid);
                            ReqObj.m_nResCode = RES_CODE.ERR_AUTHORITY;
                        }

                        if (LoginData.m_nClientType != MODEL_TYPE.APP &&
                            LoginData.m_nClientType != MODEL_TYPE.FUNCTION &&
                            LoginData.m_nClientType != MODEL_TYPE.WEBAPP &&
                            LoginData.m_strDomainVersion != GlobalValue.ManagementServerVersion)
                        {
                            log.infof("[LOGIN - ERR_AUTHORITY] SessionType({0}) ClientType({1}) SID({2}) DomainVersionFromClient({3}) != DomainVersion({4})",
                                ((ControlSession)session).nSessType, session.nClientType, session.nSessID, LoginData.m_strDomainVersion, GlobalValue.ManagementServerVersion);
                            ReqObj.m_nResCode = RES_CODE.ERR_AUTHORITY;
                        }
                    }
                    else
                    {
                        log.infof("[LOGIN - ERR_AUTHORITY] SessionType({0}) ClientType({1}) SID({2}) FromClient ServerUuid({3}) ServerVersion({4}) - In Media Gateway Not yet setting SM Domain Guid({5}) Version({6})",
                            ((ControlSession)session).nSessType, session.nClientType, session.nSessID, ServerUuid, LoginData.m_strDomainVersion, m_MgmtUuid, GlobalValue.ManagementServerVersion);
                        ReqObj.m_nResCode = RES_CODE.ERR_AUTHORITY;
                    }
                    // The reply fields and the session state are filled and the reply is sent even
                    // when the result code is already ERR_AUTHORITY. The client receives that code
                    // first, and the session is closed further down.
                    LoginData.m_nSessID = session.nSessID;
                    LoginData.m_bUseSSL = m_bUseSSL;
                    LoginData.m_nSSLPort = m_nSSLPort;
                    LoginData.m_strHostName = m_strSSLHostName;
                    ((ControlSession)session).nSessType = LoginData.m_nSessType;
                    session.nClientType = LoginData.m_nClientType;

                    log.infof("MediaService.Req_Login SessionType({0}) ClientType({1}) SID({2}) PSID({3})",

                        ((ControlSession)session).nSessType, session.nClientType, session.nSessID, session.nParentSessID);

                    session.IsLoginSuccess = true;
                    ((ControlSession)session).OnResponse(ReqObj);
                }
            }
            else if (session.GetType() == typeof(MediaSession))//Response
            {
                // A media session names its parent control session id. When that parent exists, it
                // receives the media session reference used by GetMediaSession, and the media
                // session takes the parent's client type.
                LoginData.m_nSessID = session.nSessID;
                LoginData.m_bUseSSL = m_bUseSSL;
                LoginData.m_nSSLPort = m_nSSLPort;
                LoginData.m_strHostName = m_strSSLHostName;
                ((MediaSession)session).nSessType = LoginData.m_nSessType;
                ((MediaSession)session).nParentSessID = LoginData.m_nParentSessID;

                // Media 세션에 대응되는 Control 세션 레퍼런스 추가
                BaseSession controlSession = m_ServerMan.GetSession(LoginData.m_nParentSessID);

                if (controlSession != null && controlSession.GetType() == typeof(ControlSession))
                {
                    ((ControlSession)controlSession).SetMediaSessionReference((MediaSession)session);
                    session.nClientType = controlSession.nClientType;
                }

                log.infof("MediaService.Req_Login SessionType({0}) ClientType({1}) SID({2}) PSID({3})",
                        ((MediaSession)session).nSessType, session.nClientType, session.nSessID, session.nParentSessID);

                session.IsLoginSuccess = true;
                ((MediaSession)session).OnResponse(ReqObj);
            }
            else
            {
                // Control 세션도 아니고 Media 세션도 아닌 경우
                ReqObj.m_nResCode = RES_CODE.ERR_WRONG_PARAM;

            }

            // Login Fail : Disconnect to Client
            if (ReqObj.m_nResCode != RES_CODE.SUCCESS)
            {
                // For a control session the failure reply has already been sent, so closing here
                // follows that reply.
                log.infof("MediaService.Req_Login SessionType({0}) ClientType({1}) SID({2}) PSID({3}) ResCode({4}) - Disconnect to Client",
                        session.SessType, session.nClientType, session.nSessID, session.nParentSessID, ReqObj.m_nResCode);
                session.Close();
            }

            // Always SUCCESS to the caller; the login outcome travels in ReqObj.m_nResCode and in
            // the reply.
            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Digest login. The client's response is checked with MD5 against the session's current
        /// nonce. On failure the reply carries a new nonce, the realm, the qop and the algorithm so
        /// the client can retry, and the session stays open. On success it runs the domain checks
        /// and the session setup, and closes the session when any of them fails.
        /// </summary>
        private int Req_LogIn(RequestObj ReqObj)
        {
            BaseSession session = m_ServerMan.GetSession(ReqObj.m_nSessID);
            if (session == null)
                return (int)RES_CODE.ERR_UNKNOWN;

            LoginDigest LoginData = (LoginDigest)ReqObj.m_lstData[0];

            StrongPW m_strongPW = new StrongPW();
            string UserID = LoginData.UserName;

            // The user name may arrive encrypted and is decrypted when USE_ID_ENCRYPTION is set;
            // an empty name stays empty.
            if (GlobalValue.USE_ID_ENCRYPTION)
                UserID = string.IsNullOrEmpty(UserID) ? "" : m_strongPW.DecryptPW(m_strongPW.GetByte(UserID));

            var realm = "MediaServer";
            var pwStored = string.Empty;
            USER_TYPE userType = USER_TYPE.MONITORING;
            // Besides the pass or fail result, authentication returns the user type, which picks
            // the qop of a retry challenge and is stored on the control session.
            if (!DigestAuthentication.authenticateAuth(realm, LoginData.DomainUuid.ToString(), LoginData.DomainVersion, LoginData.Qop, UserID, DIGEST_ALGORITHM.MD5, session.Nonce, LoginData.Cnonce, LoginData.Nc, LoginData.Response, out userType, out pwStored))
            {
                ReqObj.m_nResCode = RES_CODE.ERR_UNAUTHORIZED;
                var strLog = $"[LOGIN - ERROR] CMD({ReqObj.m_nCommand}/{ReqObj.m_nSubCommand}) Seq({ReqObj.m_nSeqID}) SessID({ReqObj.m_nSessID}) ClientType({LoginData.ClientType}) Res({ReqObj.m_nResCode})";
                // The client's digest fields are added to the log only at DEBUG level.
                if (log.GetLogLevel().ToUpper() != "DEBUG")
                {
                    log.infof(strLog);
                }
                else
                {
                    strLog += $"\n ClientResponse({LoginData.Response}) Realm({LoginData.Realm}) DomainUuid({LoginData.DomainUuid}) Version({LoginData.DomainVersion}) Qop({LoginData.Qop}) UserName({LoginData.UserName}) CNonce({LoginData.Cnonce}) Nc({LoginData.Nc})";
                    log.debugf(strLog);
                }
                LoginData.Realm = realm; 
                // LDAP users are challenged with qop "ldap"; all other users get "auth".
                LoginData.Qop = (userType == USER_TYPE.LDAP) ? "ldap" : "auth";
                // Replaces the session's nonce, so the next attempt must be computed with this new
                // value.
                LoginData.Nonce = session.RefleshNonce(DIGEST_ALGORITHM.MD5);
                LoginData.Algorithm = DIGEST_ALGORITHM.MD5;

                // The challenge goes back on the session it came from. Any session that is not a
                // ControlSession is cast to MediaSession.
                if (session.GetType() == typeof(ControlSession))
                {
                    ((ControlSession)session).OnResponse(ReqObj);
                }
                else
                {
                    ((MediaSession)session).OnResponse(ReqObj);
                }
                return (int)RES_CODE.SUCCESS;
            }

            // Control 세션으로 연결이 왔을 시
            if (session.GetType() == typeof(ControlSession))
            {
                // Same checks as the deprecated path, except that the domain version must match
                // for every client type.
                if (LoginData.SessionType == STREAM_TYPE.COMMAND_CHANNEL)
                {
                    Guid ServerUuid = LoginData.DomainUuid;

                    if (!string.IsNullOrEmpty(GlobalValue.ManagementServerVersion))
                    {
                        if (ServerUuid != m_MgmtUuid)
                        {
                            log.infof("[LOGIN - ERR_AUTHORITY] SessionType({0}) ClientType({1}) SID({2}) FromClient({3}) != SMDomainGuid({4})",
                                ((ControlSession)session).nSessType, session.nClientType, session.nSessID, ServerUuid, m_MgmtUuid);
                            ReqObj.m_nResCode = RES_CODE.ERR_AUTHORITY;
                        }

                        if (LoginData.DomainVersion != GlobalValue.ManagementServerVersion)
                        {
                            log.infof("[LOGIN - ERR_AUTHORITY] SessionType({0}) ClientType({1}) SID({2}) DomainVersionFromClient({3}) != DomainVersion({4})",
                                ((ControlSession)session).nSessType, session.nClientType, session.nSessID, LoginData.DomainVersion, GlobalValue.ManagementServerVersion);
                            ReqObj.m_nResCode = RES_CODE.ERR_AUTHORITY;
                        }
                    }
                    else
                    {
                        log.infof("[LOGIN - ERR_AUTHORITY] SessionType({0}) ClientType({1}) SID({2}) FromClient ServerUuid({3}) ServerVersion({4}) - In Media Gateway Not yet setting SM Domain Guid({5}) Version({6})",
                            ((ControlSession)session).nSessType, session.nClientType, session.nSessID, ServerUuid, LoginData.DomainVersion, m_MgmtUuid, GlobalValue.ManagementServerVersion);
                        ReqObj.m_nResCode = RES_CODE.ERR_AUTHORITY;
                    }
                    LoginData.SessionID = session.nSessID;
                    LoginData.UseSSL = m_bUseSSL;
                    LoginData.SSLPort = m_nSSLPort;
                    LoginData.HostName = m_strSSLHostName;

                    ((ControlSession)session).nSessType = LoginData.SessionType;
                    ((ControlSession)session).userType = userType;

                    // UserID and UserGroupUuid stored here are copied to child media sessions at
                    // their login and read by the LOG_SYSTEM event filter.
                    session.nClientType = LoginData.ClientType;
                    session.UserID = UserID;
                    session.UserGroupUuid = UserInfo.GetUserGroupUuid(UserID);

                    log.infof("MediaService.Req_Login SessionType({0}) ClientType({1}) SID({2}) PSID({3}) UserID({4}) UserGroupUuid({5})",
                        ((ControlSession)session).nSessType, session.nClientType, session.nSessID, session.nParentSessID, session.UserID, session.UserGroupUuid);

                    session.IsLoginSuccess = true;
                    ((ControlSession)session).OnResponse(ReqObj);
                }
            }
            else if (session.GetType() == typeof(MediaSession))
            {
                LoginData.SessionID = session.nSessID;
                LoginData.UseSSL = m_bUseSSL;
                LoginData.SSLPort = m_nSSLPort;
                LoginData.HostName = m_strSSLHostName;

                ((MediaSession)session).nSessType = LoginData.SessionType;
                ((MediaSession)session).nParentSessID = LoginData.ParentSessionID;

                // Media 세션에 대응되는 Control 세션 레퍼런스 추가
                BaseSession controlSession = m_ServerMan.GetSession(LoginData.ParentSessionID);

                // The parent must exist, be a ControlSession and have logged in already. Otherwise
                // the result is ERR_SYSTEM_ERROR, and the media session is closed below without a
                // reply.
                if (controlSession != null && controlSession.GetType() == typeof(ControlSession) && controlSession.IsLoginSuccess)
                {
                    ((ControlSession)controlSession).SetMediaSessionReference((MediaSession)session);
                    session.nClientType = controlSession.nClientType;
                    session.UserID = controlSession.UserID;
                    session.UserGroupUuid = controlSession.UserGroupUuid;

                    log.infof("MediaService.Req_Login SessionType({0}) ClientType({1}) SID({2}) PSID({3})",
                        ((MediaSession)session).nSessType, session.nClientType, session.nSessID, session.nParentSessID);

                    session.IsLoginSuccess = true;
                    ((MediaSession)session).OnResponse(ReqObj);
                }
                else
                {
                    ReqObj.m_nResCode = RES_CODE.ERR_SYSTEM_ERROR;
                }
            }
            else
            {
                // Control 세션도 아니고 Media 세션도 아닌 경우
                ReqObj.m_nResCode = RES_CODE.ERR_WRONG_PARAM;
            }

            // Login Fail : Disconnect to Client
            if (ReqObj.m_nResCode != RES_CODE.SUCCESS)
            {
                log.infof("MediaService.Req_Login SessionType({0}) ClientType({1}) SID({2}) PSID({3}) ResCode({4}) - Disconnect to Client",
                        session.SessType, session.nClientType, session.nSessID, session.nParentSessID, ReqObj.m_nResCode);
                session.Close();
            }

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Attaches the client's media delivery delegate before the request is forwarded. Live
        /// MEDIA over UDP or TCP multicast needs no media session and skips this step. For example,
        /// MEDIA over UDP_MULTICAST goes straight on, while MEDIA over plain TCP needs the client's
        /// MEDIA session. If the needed session is missing, ERR_NOT_CONNECT goes back to the client
        /// and nothing is forwarded.
        /// </summary>
        private int Req_MediaOpen(RequestObj ReqObj)//Ctrl session                
        {
            MediaReq media = (MediaReq)ReqObj.m_lstData[0];
            if (media.m_nStreamType == STREAM_TYPE.REPEATERED_MEDIA)//백업영상 요청이 온 경우
            {
                // Backup requests are expected to carry at least one time range in m_lstTime.
                log.infof("Req_MediaOpen, STREAM_TYPE == BACKUP Req Message: UID({0}), Start({1}), End({2})", media.Uuid, media.m_lstTime[0].m_tStart, media.m_lstTime[0].m_tEnd);
            }

            if (media.m_nStreamType != STREAM_TYPE.MEDIA ||
                (media.m_nPtclType != MEDIA_PROTOCOL_TYPE.UDP_MULTICAST &&
                media.m_nPtclType != MEDIA_PROTOCOL_TYPE.TCP_MULTICAST))
            {
                MediaSession mediaSess;
                // Alarm pre-event and post-event streams are delivered over the client's
                // REPEATERED_MEDIA session, and audio clips over its AUDIO session.
                if (media.m_nStreamType == STREAM_TYPE.BEFORE_ALARM_MEDIA || media.m_nStreamType == STREAM_TYPE.AFTER_ALARM_MEDIA)
                {
                    mediaSess = GetMediaSession(ReqObj.m_nSessID, STREAM_TYPE.REPEATERED_MEDIA);
                }else if (media.m_nStreamType == STREAM_TYPE.AUDIO_CLIPS)
                {
                    mediaSess = GetMediaSession(ReqObj.m_nSessID, STREAM_TYPE.AUDIO);
                }
                else
                {
                    mediaSess = GetMediaSession(ReqObj.m_nSessID, media.m_nStreamType);
                }

                if(mediaSess == null)
                {
                    log.warn(string.Format("ERR_NOTCONNECT - no session  [CMD({0}/{1}),SEQ({2}),ReqMan({3})]",
                        ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType()) +
                        string.Format(" : MID({0}/{1}), UID({2}))", media.m_nMediaID, media.m_nAgentMID, media.Uuid));
                    ReqObj.m_nResCode = RES_CODE.ERR_NOT_CONNECT;
                    return OnResponseEx(ReqObj);
                }
                media.funcOnMedia = mediaSess.GetDeleOnMedia();
            }

            return RequestEx(ref ReqObj);
        }

        /// <summary>
        /// Clears funcOnMedia before the response goes back to the client. Any multicast response,
        /// or a MEDIA response, is reported with stream type MEDIA; for example, REPEATERED_MEDIA
        /// over UDP_MULTICAST becomes MEDIA.
        /// </summary>
        private int Res_MediaOpen(RequestObj ResObj)//Mediasession
        {
            MediaReq media = (MediaReq)ResObj.m_lstData[0];
            media.funcOnMedia = null;
            if (media.m_nStreamType == STREAM_TYPE.REPEATERED_MEDIA)//백업영상 확인
            {
                log.infof("Res_MediaOpen, STREAM_TYPE == BACKUP Res Message: UID({0}), Start({1}), End({2}), RES_CODE({3})",media.Uuid, media.m_lstTime[0].m_tStart, media.m_lstTime[0].m_tEnd, ResObj.m_nResCode);
            }

            if (media.m_nStreamType == STREAM_TYPE.MEDIA ||
                media.m_nPtclType == MEDIA_PROTOCOL_TYPE.TCP_MULTICAST ||
                media.m_nPtclType == MEDIA_PROTOCOL_TYPE.UDP_MULTICAST)
            {
                media.m_nStreamType = STREAM_TYPE.MEDIA;//에이전트 요청을 통하여 MediaSession 연결시 혹시 모를 에러 방지를 위하여 STREAM_TYPE 을 MediaSession으로 바꾸어 줌
            }

            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// When the last requestor type on the request is MANAGEMENT_LAYER, the method returns 0
        /// and does not forward. Otherwise the close goes up to the management layer.
        /// </summary>
        private int Req_MediaClose(RequestObj ReqObj)
        {
            MediaReq media = (MediaReq)ReqObj.m_lstData[0];
            if (media.m_nStreamType == STREAM_TYPE.REPEATERED_MEDIA)//백업영상일 경우
            {
                log.infof("Req_MediaClose, STREAM_TYPE == BACKUP Req Message: UID({0}), MID({1})", media.Uuid.ToString(), media.m_nMediaID);
            }

            if (ReqObj.PeekLastManType() == MAN_TYPE.MANAGEMENT_LAYER)
            {
                return 0;
            }

            return RequestEx(ref ReqObj);
        }

        /// <summary>
        /// Logs backup closes and, at debug level, UDP multicast closes, then answers the client
        /// through OnResponseEx.
        /// </summary>
        private int Res_MediaClose(RequestObj ResObj)
        {
            MediaReq media = (MediaReq)ResObj.m_lstData[0];
            if (media.m_nStreamType == STREAM_TYPE.REPEATERED_MEDIA)//백업 확인
            {
                log.infof("Res_MediaClose, STREAM_TYPE == BACKUP Req Message: UID({0}), MID({1}), RES_CODE({2})", media.Uuid.ToString(), media.m_nMediaID, ResObj.m_nResCode);               
            }

            if (media.m_nStreamType == STREAM_TYPE.MEDIA)
            {
                if (media.m_nPtclType == MEDIA_PROTOCOL_TYPE.TCP_MULTICAST ||
                    media.m_nPtclType == MEDIA_PROTOCOL_TYPE.UDP_MULTICAST)
                {
                    if (media.m_nPtclType == MEDIA_PROTOCOL_TYPE.UDP_MULTICAST)
                    {
                        log.debugf("[RES2]CMD({0}) Multicast, CamUID({1}), VideoUID({2}), AgentMID({3}), MediaID({4}), MulticastIP({5}), Port({6})",
                        ResObj.m_nCommand, media.Uuid.ToString(), media.m_nProfile, media.m_nAgentMID, media.m_nMediaID, media.m_strMulticastIP, media.m_nMulticastPort);
                    }
                    
                    media.m_nStreamType = STREAM_TYPE.MEDIA;//에이전트 요청을 통하여 MediaSession 연결시 혹시 모를 에러 방지를 위하여 STREAM_TYPE 을 MediaSession으로 바꾸어 줌
                }
            }

            return OnResponseEx(ResObj);
        }
        #endregion
      
        /// <summary>
        /// Builds a REQ_ADD_OBJECT / SUB_ADD_CHANNEL request whose data is a MediaGateway with
        /// empty uuids followed by the SmAssignInfo. It sends that request through Request, where
        /// Req_AddObject forwards it to the management layer. The original request then takes the
        /// result code and the copy's first data item, and is answered to the client.
        /// </summary>
        private int Req_AssignSystemManager(RequestObj ReqObj)
        {
            SmAssignInfo oInfo = (SmAssignInfo)ReqObj.m_lstData[0];
            try
            {
                MediaGateway channel = new MediaGateway(Guid.Empty, Guid.Empty);

                RequestObj CopiedReqObj = new RequestObj(REQ_TYPE.REQ_ADD_OBJECT, SUB_REQ_TYPE.SUB_ADD_CHANNEL);
                CopiedReqObj.m_lstData.Add(channel);
                CopiedReqObj.m_lstData.Add(oInfo);

                int nRes = Request(ref CopiedReqObj);
                ReqObj.m_nResCode = (RES_CODE)nRes;

                // The original data is replaced by the first item of the copy, which at the time
                // of the call was the gateway object built above.
                ReqObj.m_lstData.Clear();
                ReqObj.m_lstData.Add(CopiedReqObj.m_lstData[0]);
            }
            catch (Exception e)
            {
                log.exception(e);
            }

            // The reply is sent even after an exception, with whatever result code and data the
            // request held by then.
            return OnResponseEx(ReqObj);
        }
        /// <summary>
        /// Handles SUB_DOMAIN here: it stores the management uuid and the SSL flag, installs or
        /// checks the certificate, and starts or restarts the SSL acceptors. No reply is sent for
        /// it. Every other subcommand is forwarded, and its result is returned.
        /// </summary>
        private int Req_AddObject(RequestObj ReqObj)
        {
            switch (ReqObj.m_nSubCommand)
            {
                case SUB_REQ_TYPE.SUB_DOMAIN:
                    {
                        Domain MgmtInfo = (Domain)ReqObj.m_lstData[0];
                        m_MgmtUuid = MgmtInfo.Uuid;
                        bool certchanged = false;

                        m_AutoSearchServer.SmOid = m_MgmtUuid.ToString();

                        m_bUseSSL = MgmtInfo.NetInfo.m_bUseSSL;
                        log.info("UseSSL: " + MgmtInfo.NetInfo.m_bUseSSL.ToString());

                        if (MgmtInfo.NetInfo.m_bUseSSL == true)
                        {
                            if (m_sslCertificate != null)
                            {
                                // Compares the current certificate with the file. A true result
                                // from either this call or InstallCertificate marks the
                                // certificate as changed, which makes StartSslServer tear down and
                                // rebuild the SSL pair.
                                certchanged = Utils.CheckCertificate(m_sslCertificate, MgmtInfo.m_strCertFileName, GlobalValue.MediaGatewayPassword, base.ManType);
                            }

                            if (Utils.InstallCertificate(ref m_sslCertificate, ref m_strSSLHostName, m_storeName, m_storeLocation, MgmtInfo.m_strCertFileName, GlobalValue.MediaGatewayPassword, base.ManType))
                                certchanged = true;
                        }
                        log.info("Certificate changed: " + certchanged.ToString());
                        // Called even when SSL is off. certchanged then stays false, but the false
                        // useSSL still makes StartSslServer stop any running SSL acceptors.
                        StartSslServer(MgmtInfo.NetInfo.m_bUseSSL, MgmtInfo.m_strCertFileName, GlobalValue.MediaGatewayPassword, certchanged);
                        break;
                    }
                default:
                    {
                        return RequestEx(ref ReqObj);
                    }
            }

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// SUB_DOMAIN delete clears the management uuid and the auto-search id; after this,
        /// command-channel logins fail the uuid check. Other subcommands are forwarded.
        /// </summary>
        private int Req_DeleteObject(RequestObj ReqObj)
        {
            switch (ReqObj.m_nSubCommand)
            {
                case SUB_REQ_TYPE.SUB_DOMAIN:
                    {
                        m_MgmtUuid = Guid.Empty;
                        m_AutoSearchServer.SmOid = "";
                        break;
                    }
                default:
                    {
                        return RequestEx(ref ReqObj);
                    }
            }

            return (int)RES_CODE.SUCCESS;
        }

        /*
         snmp 를 통한 cms 정보 요청은  사실상 필요없지만 
         추후 세션이 생성되 었는가에 대한 반제 요구에 대한 정보로 네이티브에 전송할수 있어 소스 삭제는 보류한다
         */
        private int Req_GetSnmp(RequestObj ReqObj)
        {
            return RequestEx(ref ReqObj);
        }
        /// <summary>
        /// SUB_DOMAIN is handled exactly as in Req_AddObject. SUB_UPDATE_CHANNEL is ignored. Other
        /// subcommands are forwarded but their result is discarded, so the method always returns
        /// SUCCESS.
        /// </summary>
        private int Req_UpdateObject(RequestObj ReqObj)
        {
            switch (ReqObj.m_nSubCommand)
            {
                case SUB_REQ_TYPE.SUB_DOMAIN:
                    {
                        Domain MgmtInfo = (Domain)ReqObj.m_lstData[0];
                        m_MgmtUuid = MgmtInfo.Uuid;
                        bool certchanged = false;

                        m_AutoSearchServer.SmOid = m_MgmtUuid.ToString();

                        m_bUseSSL = MgmtInfo.NetInfo.m_bUseSSL;
                        log.debugf("UseSSL : {0}, Res Code : {1}", MgmtInfo.NetInfo.m_bUseSSL, ReqObj.m_nResCode);

                        if (MgmtInfo.NetInfo.m_bUseSSL == true)
                        {
                            if (m_sslCertificate != null)
                            {
                                certchanged = Utils.CheckCertificate(m_sslCertificate, MgmtInfo.m_strCertFileName, GlobalValue.MediaGatewayPassword, base.ManType);
                            }

                            if (Utils.InstallCertificate(ref m_sslCertificate, ref m_strSSLHostName, m_storeName, m_storeLocation, MgmtInfo.m_strCertFileName, GlobalValue.MediaGatewayPassword, base.ManType))
                                certchanged = true;
                        }
                        log.info("Certificate changed: " + certchanged.ToString());
                        StartSslServer(MgmtInfo.NetInfo.m_bUseSSL, MgmtInfo.m_strCertFileName, GlobalValue.MediaGatewayPassword, certchanged);
                        break;
                    }
                case SUB_REQ_TYPE.SUB_UPDATE_CHANNEL:
                    {
                        break;
                    }
                default:
                    {
                        RequestEx(ref ReqObj);
                        break;
                    }
            }

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Maps an event type to a JSON body and, for MEDIA_SERVER_CONFIG, a binary extension as
        /// well. Both outputs start as null, so types without a case, MEDIA_LOG_DATA and any
        /// exception leave them null, and OnEvent then drops the event. Some cases modify
        /// EvtObj.m_lstData in place.
        /// </summary>
        public void GetEventDataPacket(EventObj EvtObj, out byte[] btJson, out byte[] btExtData)
        {
            btJson = null;
            btExtData = null;
            try
            {
                switch (EvtObj.m_nCommand)
                {
                    case EVENT_TYPE.DEVICE_SCAN:
                    case EVENT_TYPE.CONNECTION_CAMERA:
                        {
                            btJson = MakeEventPacket_DeviceIpScan(EvtObj, MessageType.HW_EVENT);
                            break;
                        }
                    case EVENT_TYPE.DEVICE_IP_SCAN:
                    case EVENT_TYPE.DEVICE_IP_CONFIGURED:
                        {
                            btJson = MakeEventPacket_DeviceIpInstall(EvtObj, MessageType.HW_EVENT);
                            break;
                        }
                    case EVENT_TYPE.RSA_KEY_INFO:
                        {
                            btJson = MakeEventPacket_RSAKeyInfo(EvtObj, MessageType.HW_EVENT);
                            break;
                        }
                    case EVENT_TYPE.UPDATE_OBJECT:
                    case EVENT_TYPE.DELETE_OBJECT:
                    case EVENT_TYPE.ADD_OBJECT:
                        {
                            // An initialization-complete event is serialized with all types. Other
                            // object events keep only CONTROLLER, DEVICE_SERVER and DEVICE_IP
                            // objects and are serialized as HW_CONFIG. That filtering replaces
                            // EvtObj.m_lstData for every later reader of the event.
                            if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_INITIALIZATION_COMPLETE)
                            {
                                btJson = MakeEventDataPacket(EvtObj, MessageType.WITH_ALL_TYPE);
                            }
                            else
                            {
                                EvtObj.m_lstData = EvtObj.m_lstData.FindAll(obj => obj.DataType == BaseObject.ObjectType.CONTROLLER || 
                                                                                   obj.DataType == BaseObject.ObjectType.DEVICE_SERVER || 
                                                                                   obj.DataType == BaseObject.ObjectType.DEVICE_IP);

                                btJson = MakeEventDataPacket(EvtObj, MessageType.HW_CONFIG);
                            }
                            break;
                        }
                    case EVENT_TYPE.LOG_SM_STATUS:
                    case EVENT_TYPE.LOG_CATEGORY_DATA:
                        {
                            btJson = MakeEventDataPacket(EvtObj, MessageType.HW_WEBLOG);
                            break;
                        }
                    case EVENT_TYPE.MANAGEMENT_GROUP:
                    case EVENT_TYPE.PERMISSION_NOTIFICATION:
                    case EVENT_TYPE.ADD_CHANNEL_SEQUENCE:
                    case EVENT_TYPE.CARD_UPDATE:
                    case EVENT_TYPE.BOOKMARK:
                    case EVENT_TYPE.BOOKMARK_MODIFY:
                    case EVENT_TYPE.BOOKMARK_DELETE:
                        {
                            btJson = MakeEventDataPacket(EvtObj, MessageType.HW_EVENT);
                            break;
                        }
                    case EVENT_TYPE.MEDIA_SERVER_CONFIG:
                        {
                            MediaServerConfig msConfig = (MediaServerConfig)EvtObj.m_lstData[0];
                            // Falls back to an empty array, so btExtData is never null for this
                            // event.
                            btExtData = msConfig.m_btMsBinaryData != null ? msConfig.m_btMsBinaryData : new byte[0];
                            btJson = MakeEventDataPacket(EvtObj, MessageType.HW_EVENT);
                            break;
                        }
                    case EVENT_TYPE.CHANNEL_BACKUP_DATE:
                    case EVENT_TYPE.SPEED_DOME_ZOOM_INFO:
                    case EVENT_TYPE.ACCESS_CONTROL_EVENT:
                        {
                            btJson = MakeEventDataPacket(EvtObj, MessageType.HW_WEBLOG);
                            break;
                        }
                    case EVENT_TYPE.LOG_SYSTEM:
                        {
                            // The log event already carries its own JSON, which is sent as it is.
                            btJson = MakeLogEventPacket(EvtObj);
                            break;
                        }
                    case EVENT_TYPE.MEDIA_LOG_DATA:
                        {
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                log.exception(e);
            }            
        }

        #region Make Event Packet

        /// <summary>
        /// WITH_ALL_TYPE serializes the list with default, compact settings. Every other message
        /// type is serialized indented, through a JsonContractResolver built for that type. The
        /// result is UTF-8 encoded.
        /// </summary>
        private byte[] MakeEventDataPacket(EventObj EvtObj, MessageType msgtype)
        {         
            string json = msgtype == MessageType.WITH_ALL_TYPE ? JsonConvert.SerializeObject(EvtObj.m_lstData) :
                                JsonConvert.SerializeObject(EvtObj.m_lstData, Formatting.Indented,
                                new JsonSerializerSettings { ContractResolver = new JsonContractResolver(msgtype) });
            return System.Text.Encoding.UTF8.GetBytes(json);
        }

        // Scan, IP install and RSA key events carry their objects (found devices, configured
        // addresses, the key) as the JSON body, like the other HW events.
        private byte[] MakeEventPacket_DeviceIpScan(EventObj EvtObj, MessageType msgtype)
        {
            return MakeEventDataPacket(EvtObj, msgtype);
        }

        private byte[] MakeEventPacket_DeviceIpInstall(EventObj EvtObj, MessageType msgtype)
        {
            return MakeEventDataPacket(EvtObj, msgtype);
        }

        private byte[] MakeEventPacket_RSAKeyInfo(EventObj EvtObj, MessageType msgtype)
        {
            return MakeEventDataPacket(EvtObj, msgtype);
        }

        /// <summary>
        /// The first data item must be a JsonData, or this returns null and OnEvent drops the
        /// event. An empty list throws here; GetEventDataPacket catches and logs the exception, and
        /// leaves the outputs null.
        /// </summary>
        private byte[] MakeLogEventPacket(EventObj EvtObj)
        {
            JsonData  logEvtData = EvtObj.m_lstData[0] as JsonData;

            if (null == logEvtData)
            {
                return null;
            }

            return System.Text.Encoding.UTF8.GetBytes(logEvtData.Json);
        }       
        #endregion

    }
}
