/*
 * Connects the system service to the media gateways. Requests arriving through Request are either
 * handled here or routed by RequestEx to the control or media session of the gateway that owns the
 * target object. Replies, events and media coming back from SessionCenter pass through OnResponse,
 * OnEvent and OnMedia to the system service sink registered in AcceptInput. The constructor runs
 * Init, which wires SessionCenter to those callbacks and starts a media pump thread and a
 * heartbeat thread; both loop while isThreading is set, and Release stops them.
 * ApplyMediaGatewayAssignment starts a gateway connection and records the domain version that
 * Res_LogIn checks; a successful login asks the gateway for itself and its recorders, and
 * Res_GetObject turns that answer into configuration events and RTSP session key requests.
 */
using RENSATO.SSM.Libraries;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.Network;
using Library.Logger;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using static RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest;

namespace Services.MediaService
{
    public class MediaService : BaseMan
    {
        private static readonly Logger logger = LogConfig.GET(typeof(MediaService));
        /// <summary>
        /// Static, so the get-or-create of media sessions in CheckMediaSession is serialized across
        /// every MediaService instance, not just within one.
        /// </summary>
        private static Object checkMediaSessionLock = new object();

        /// <summary>
        /// Matches the SHA-256 and MD5 helpers of StrongPW, so RequestDigestAuthentication picks
        /// the hash once and uses the same delegate for every digest step.
        /// </summary>
        private delegate string MakeHashCallback(string strOrigin);

        /// <summary>
        /// Set in AcceptInput; replies, events and media all leave through it. While it is null,
        /// OnEvent, OnMedia and Res_GetObject return ERR_REJECT and OnResponseEx rejects every
        /// reply.
        /// </summary>
        private IManInputSink ISystemServiceSink = null;
        private DataCenter dataCenter = null;
        private SessionCenter sessionCenter = null;
        /// <summary>
        /// Created by the first media-server auto scan request and reused by later scans; Release
        /// disposes it.
        /// </summary>
        private AutoScanClient autoScanClient = null;

        /// <summary>
        /// Release disconnects every session in this list and then clears it, locking on the list
        /// object itself.
        /// </summary>
        private List<ControlSession> controlSessionList = new List<ControlSession>();

        private Thread requestThread = null;

        private Thread mediaThread = null;
        /// <summary>
        /// OnMedia fills this queue and Thread_PumpMedia drains it; both lock on the queue object.
        /// Release sets it to null, after which OnMedia drops non-backup media.
        /// </summary>
        private Queue<MediaObj> mediaObjectQueue = new Queue<MediaObj>();

        private Thread heartbeatThread = null;
        /// <summary>
        /// Loop condition of the pump and heartbeat threads. Release clears it before joining them,
        /// and the exception handlers of both threads restart their thread only while it is still
        /// true.
        /// </summary>
        private bool isThreading = false;

        /// <summary>
        /// Set by ApplyMediaGatewayAssignment from the gateway's federation site just before it
        /// connects; Res_LogIn compares domainVersion to choose how to read the login reply.
        /// </summary>
        public string domainGuid = string.Empty;
        public string domainVersion = string.Empty;

        public MediaService(DataCenter center)
        {
            Init(center);
        }

        ~MediaService()
        {
        }

        /// <summary>
        /// Registers a sink toward the system manager type and keeps the shared DataCenter. It
        /// wires SessionCenter back to OnResponse, OnEvent and OnMedia, so every reply, event and
        /// media frame from a gateway session lands in this class. isThreading is set before the
        /// threads start, so their loops do not exit at once.
        /// </summary>
        public void Init(DataCenter center)
        {
            m_nManType = MAN_TYPE.MEDIA;
            IManInputSink input = new ISystemInputSink(this);
            AddInputSink(input);

            dataCenter = center;

            sessionCenter = new SessionCenter(dataCenter, new DeleOnResponse(this.OnResponse), new DeleOnEvent(this.OnEvent), new DeleOnMedia(this.OnMedia));

            isThreading = true;
            mediaThread = new Thread(() => Thread_PumpMedia());
            mediaThread.Start();

            heartbeatThread = new Thread(() => Thread_CheckHeartBeat());
            heartbeatThread.Start();
        }

        /// <summary>
        /// Stops work in this order: the auto scan, then the request thread (joined for up to five
        /// seconds, since it does not read isThreading), then isThreading is cleared so the media
        /// and heartbeat loops end. Each of those two threads gets up to five seconds before it is
        /// aborted. Last come the listed control sessions and the media queue.
        /// </summary>
        public void Release()
        {
            if (autoScanClient != null)
            {
                autoScanClient.Dispose();
            }
            autoScanClient = null;

            if (requestThread != null)
            {
                if (!requestThread.Join(5000))
                {
                    if (requestThread.IsAlive == true)
                    {
                        requestThread.Abort();
                        requestThread.Join();
                    }
                }
            }
            requestThread = null;

            isThreading = false;

            if (mediaThread != null)
            {
                if (!mediaThread.Join(5000))
                {
                    if (mediaThread.IsAlive == true)
                    {
                        mediaThread.Abort();
                        mediaThread.Join();
                    }
                }
            }
            mediaThread = null;

            if (heartbeatThread != null)
            {
                if (!heartbeatThread.Join(5000))
                {
                    if (heartbeatThread.IsAlive == true)
                    {
                        heartbeatThread.Abort();
                        heartbeatThread.Join();
                    }
                }
            }
            heartbeatThread = null;

            lock (controlSessionList)
            {
                foreach (ControlSession cs in controlSessionList)
                {
                    cs.DisConnect(false);
                }
                controlSessionList.Clear();
            }

            // Nulling the queue makes later OnMedia calls skip enqueuing; the pump thread that
            // reads it has already been stopped at this point.
            if (mediaObjectQueue != null)
            {
                mediaObjectQueue.Clear();
                mediaObjectQueue = null;
            }
        }

        private void Thread_RequestEx(RequestObj ReqObj, Guid uuid)
        {
            try
            {
                RequestEx(ref ReqObj, ((SwUpgrade)ReqObj.m_lstData[0]).Uuid);
            }
            catch (ThreadAbortException te)
            {
                Trace.WriteLine("[EXCEPTION] MediaMan.Thread_RequestEx : " + te.Message);
            }
            catch (Exception e)
            {
                Trace.WriteLine("[EXCEPTION] MediaMan.Thread_RequestEx : " + e.Message);
            }
        }

        private int RequestExByThread(RequestObj ReqObj, Guid uuid)
        {
            if (requestThread != null)
            {
                requestThread.Join();
            }

            requestThread = new Thread(() => Thread_RequestEx(ReqObj, uuid));
            requestThread.Start();

            return 0;
        }

        /// <summary>
        /// Routes a request to a gateway. uuid is resolved to its parent media gateway, and the
        /// request goes to that gateway's control session. The exception is a LOGIN carrying a
        /// LoginDigest, which goes to the session of the digest's session type whose ID matches the
        /// request. The result is that session's Request return value or ERR_NO_OBJECT.
        /// </summary>
        private int RequestEx(ref RequestObj ReqObj, Guid uuid)
        {
            BaseUnit mediaServer = null;
            Guid mg_uuid = Guid.Empty;

            BaseSession session = null;

            mediaServer = dataCenter.FindParentChannel(uuid, CHANNEL_TYPE.MEDIA_GATEWAY);
            if (mediaServer != null)
            {
                mg_uuid = mediaServer.Uuid;
            }
            else
            {
                // When uuid has no gateway parent, only a talk send gets a second chance, through
                // the gateway of its first talk entry. Every other command, or a talk send that
                // still has no gateway, is answered with ERR_NO_OBJECT through OnResponseEx, so
                // the requester still gets a reply.
                switch (ReqObj.m_nCommand)
                {
                    case REQ_TYPE.MEDIA_TALK_SEND:
                        MediaTalkCtrl tlkctrl = (MediaTalkCtrl)ReqObj.m_lstData[0];
                        MediaTalkCtrl.TalkEntry entry = tlkctrl.m_lstEntry[0];
                        BaseUnit mediaserver2 = null;
                        mediaserver2 = dataCenter.FindParentChannel(entry.m_Uuid, CHANNEL_TYPE.MEDIA_GATEWAY);
                        if (mediaserver2 != null)
                        {
                            mg_uuid = mediaserver2.Uuid;
                        }
                        break;
                }
                if (mg_uuid == Guid.Empty)
                {
                    logger.Error("[ERROR] MediaService.RequestEx() ERR_NO_OBJECT (maybe deleted)");
                    ReqObj.m_nResCode = RES_CODE.ERR_NO_OBJECT; //Media Gateway is null
                    OnResponseEx(ReqObj);
                    return (int)RES_CODE.ERR_NO_OBJECT;
                }
            }

            // A login resent by RequestDigestAuthentication arrives here. It is delivered to the
            // session whose ID matches the request's, which may be a control or a media session,
            // rather than to the gateway's control session. No match returns ERR_NO_OBJECT without
            // any reply to the requester.
            if (ReqObj.m_nCommand == REQ_TYPE.LOGIN
                && ReqObj.m_lstData.Count > 0
                && ReqObj.m_lstData[0] is LoginDigest)
            {
                LoginDigest digest = ReqObj.m_lstData[0] as LoginDigest;
                List<BaseSession> sessionList = sessionCenter.GetSessionList(digest.SessionType);
                if (sessionList != null)
                {
                    foreach (BaseSession bs in sessionList)
                    {
                        if (bs.nSessID.Equals(ReqObj.m_nSessID) == true)
                        {
                            if (bs is ControlSession)
                            {
                                return ((ControlSession)bs).Request(ReqObj);
                            }
                            else if (bs is MediaSession)
                            {
                                return ((MediaSession)bs).Request(ReqObj);
                            }
                        }
                    }
                }
                logger.Error("[ERROR] MediaService.RequestEx() Login Session is null");
                return (int)RES_CODE.ERR_NO_OBJECT;
            }

            // Every other command uses the gateway's control session. A missing session, or one of
            // another type, yields ERR_NO_OBJECT with no reply sent.
            session = sessionCenter.GetSession(mg_uuid, SESSION_TYPE.CONTROL);
            if (session == null)
            {
                logger.Error("[ERROR] MediaService.RequestEx() m_SessCenter.GetSession() return null");
                return (int)RES_CODE.ERR_NO_OBJECT;
            }

            if ((session is ControlSession) == false)
            {
                logger.Error("[ERROR] MediaService.RequestEx() !(session is ControlSession)");
                return (int)RES_CODE.ERR_NO_OBJECT;
            }

            return ((ControlSession)session).Request(ReqObj);
        }

        /// <summary>
        /// Entry point for gateway replies from SessionCenter. Commands that need work before the
        /// requester sees them get their own handler, and the rest go straight to OnResponseEx.
        /// MEDIA_OPEN and RELAY_OPEN share Res_MediaOpen, so multicast replies of either kind
        /// register their session.
        /// </summary>
        public override int OnResponse(RequestObj ResObj)
        {
            switch (ResObj.m_nCommand)
            {
                case REQ_TYPE.LOGIN:
                    return Res_LogIn(ResObj);

                case REQ_TYPE.ADD_OBJECT:
                    return Res_AddObject(ResObj);

                case REQ_TYPE.GET_OBJECT:
                    return Res_GetObject(ResObj);

                case REQ_TYPE.UPDATE_OBJECT:
                    return Res_UpdateObject(ResObj);

                case REQ_TYPE.DELETE_OBJECT:
                    return Res_DeleteObject(ResObj);

                case REQ_TYPE.MEDIA_OPEN:
                case REQ_TYPE.RELAY_OPEN:
                    return Res_MediaOpen(ResObj);

                case REQ_TYPE.SW_UPLOAD:
                    return Res_SwUpload(ResObj);

                case REQ_TYPE.GETALL_RTSPSESSIONKEY:
                    return Res_GetAllRtspSessionKey(ResObj);

                default:
                    return OnResponseEx(ResObj);
            }
        }

        /// <summary>
        /// Takes the requestor recorded on the reply and forwards the reply only when that
        /// requestor is SCR and the system sink exists. Any other requestor, or no sink, yields
        /// ERR_REJECT, and the reply goes nowhere.
        /// </summary>
        public override int OnResponseEx(RequestObj ResObj)
        {
            MAN_TYPE requestor = 0;

            ResObj.PopRequestor(ref requestor);
            if ((ISystemServiceSink != null) && (requestor == MAN_TYPE.SCR))
            {
                return ISystemServiceSink.OnResponse(ResObj);
            }
            else
            {
                return (int)RES_CODE.ERR_REJECT;
            }
        }

        /// <summary>
        /// Filters gateway events before the system service sees them. Nothing is forwarded without
        /// a sink or while the service status is FAILED. Device and federation status changes stop
        /// here with RES_OK; add, disconnect, multicast and log events go to their handlers.
        /// Configuration changes are relabelled as media server changes and forwarded, and
        /// everything reaching default is stamped with MAN_TYPE.MEDIA in m_nParam before it goes
        /// out.
        /// </summary>
        public override int OnEvent(EventObj EvtObj)
        {
            if (ISystemServiceSink == null)
            {
                return (int)RES_CODE.ERR_REJECT;
            }

            if (m_nStatus == SERVICE_STATUS.FAILED)
            {
                return (int)RES_CODE.ERR_REJECT;
            }

            EVENT_TYPE nType = EvtObj.m_nCommand;
            switch (nType)
            {
                case EVENT_TYPE.DEVICE_CHANGE_STATUS:
                case EVENT_TYPE.FEDERATION_CHANGE_STATUS:
                    return (int)RES_CODE.RES_OK;

                case EVENT_TYPE.ADD_OBJECT:
                    return Evt_AddObject(EvtObj);

                case EVENT_TYPE.CONFIGURATION_CHANGED_NOTIFICATION:
                    EvtObj.m_nSubCommand = SUB_EVENT_TYPE.MEDIA_SERVER;
                    goto default;

                case EVENT_TYPE.DISCONNECT:
                    return Evt_DeviceDisconnect(EvtObj);

                case EVENT_TYPE.MULTICAST_INFO:
                    return Evt_MulticastInfo(EvtObj);

                case EVENT_TYPE.LOG_EV:
                    return Evt_Log(EvtObj);

                case EVENT_TYPE.DATACENTER_UPDATE:
                    // A forced recreation lists units. Each distinct media gateway among them gets
                    // ApplyMediaGatewayAssignment once, because mgUids drops repeats, and that
                    // call reconnects the gateway if its control session is down. The event is
                    // then forwarded like any other.
                    if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.FORCE_RECREATE_MEDIAGATEWAY_SESSIONS)
                    {
                        List<Guid> mgUids = new List<Guid>();

                        foreach (BaseUnit unit in EvtObj.m_lstData)
                        {
                            if (unit.ChannelType == CHANNEL_TYPE.MEDIA_GATEWAY)
                            {
                                MediaGateway mgUnit = unit as MediaGateway;
                                if (mgUnit != null)
                                {
                                    if (!mgUids.Contains(mgUnit.Uuid))
                                    {
                                        mgUids.Add(mgUnit.Uuid);
                                        ApplyMediaGatewayAssignment(mgUnit.Uuid);
                                    }
                                }
                            }
                        }
                    }
                    goto default;

                default:
                    EvtObj.m_nParam = (int)MAN_TYPE.MEDIA;
                    return ISystemServiceSink.OnEvent(EvtObj);
            }
        }

        /// <summary>
        /// Backup streams are handed to the system service on the calling thread. All other media
        /// is queued for Thread_PumpMedia, so the session callback returns without waiting for the
        /// sink. Once Release has nulled the queue, non-backup media is dropped, but RES_OK is
        /// still returned.
        /// </summary>
        public override int OnMedia(MediaObj MedObj)
        {
            if (ISystemServiceSink == null)
            {
                return (int)RES_CODE.ERR_REJECT;
            }
            switch (MedObj.m_nStreamType)
            {
                case STREAM_TYPE.BACKUP:
                case STREAM_TYPE.BACKUP_MB:
                case STREAM_TYPE.BACKUP_TTS:
                    return ISystemServiceSink.OnMedia(MedObj);
            }

            if (mediaObjectQueue != null)
            {
                lock (mediaObjectQueue)
                {
                    mediaObjectQueue.Enqueue(MedObj);
                }
            }

            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// Sleeps 1 ms, then drains the queue one object per lock until it is empty, calling the
        /// sink outside the lock so OnMedia is not held up while the sink runs. A
        /// ThreadAbortException ends the thread. Any other exception starts a new pump thread in
        /// mediaThread while isThreading holds and lets this one end; the object that was being
        /// delivered is not retried.
        /// </summary>
        private void Thread_PumpMedia()
        {
            MediaObj mediaObject = null;
            try
            {
                while (isThreading == true)
                {
                    Thread.Sleep(1);

                    while (isThreading == true)
                    {
                        if (mediaObjectQueue != null)
                        {
                            lock (mediaObjectQueue)
                            {
                                mediaObject = (mediaObjectQueue.Count > 0) ? mediaObjectQueue.Dequeue() : null;
                            }
                        }
                        if (mediaObject == null)
                        {
                            break;
                        }
                        ISystemServiceSink.OnMedia(mediaObject);

                    } //while
                }
            }
            catch (ThreadAbortException te)
            {
                Trace.WriteLine("[EXCEPTION] MediaMan.Thread_OnMedia : " + te.Message);
            }
            catch (Exception e)
            {
                Trace.WriteLine("[EXCEPTION] MediaMan.Thread_OnMedia(remake) : " + e.Message);
                if (isThreading == true)
                {
                    mediaThread = new Thread(() => Thread_PumpMedia());
                    mediaThread.Start();
                }
            }
        }

        /// <summary>
        /// Wakes every 10 ms but acts only after more than 10000 ms have passed since the last
        /// pass. A pass may first log all gateways and sessions, then sends a heartbeat or
        /// reconnects each started control session of a known media gateway. Both unsigned tick
        /// differences stay correct when GetTickCount wraps around.
        /// </summary>
        private void Thread_CheckHeartBeat()
        {
            try
            {
                // dwTickPollSessionState marks the last pass and dwTickPollConnectionState the
                // last log dump. Both start at the current tick, so the first pass comes about 10
                // s after start. The dump needs more than 29000 ms, so it first happens on the
                // third pass (about 30 s) and then every third pass.
                uint dwTickPollSessionState = Win32API.GetTickCount();
                uint dwTickPollConnectionState = dwTickPollSessionState;

                while (true == isThreading)
                {
                    Thread.Sleep(10);

                    if (10000 <= (Win32API.GetTickCount() - dwTickPollSessionState))
                    {
                        dwTickPollSessionState = Win32API.GetTickCount();
                        List<BaseSession> sl = sessionCenter.GetSessionList(STREAM_TYPE.CONTROL);

                        if (dwTickPollSessionState - dwTickPollConnectionState > 29000)
                        {
                            List<BaseUnit> mgUnitList = dataCenter.GetChannelList(CHANNEL_TYPE.MEDIA_GATEWAY);

                            logger.Info(string.Format("[MediaService : Session List]"));
                            foreach (MediaGateway mg in mgUnitList)
                            {
                                logger.Infof("# [{0}] MediaGateway : UID[{1}],IP[{2}]", dataCenter.ModelType
                                    , mg.Uuid, mg.NetInfo.GetAddress(ADDRESS_TYPE.PRIME));
                            }

                            foreach (BaseSession bs in sl)
                            {
                                logger.Infof("# [{0}] ControlSession : MG_UID[{1}],IP[{2}:{3}],SessID[{4}],Start[{5}],Connect[{6}/{7}]],ConnRef[{8}]", dataCenter.ModelType
                                    , bs.Uuid, bs.strAddress, bs.nPort, bs.nSessID, ((ControlSession)bs).IsStarted, bs.IsConnected, ((ControlSession)bs).RemoteStatus, ((ControlSession)bs).ConnectReferenceCount);

                                BaseSession bs_live = sessionCenter.GetSession(bs.Uuid, SESSION_TYPE.LIVE);
                                if (bs_live != null)
                                {
                                    logger.Infof("## [{0}] MediaSession(Live) : MG_UID[{1}],IP[{2}:{3}],SessID[{4}],ParentSessID[{5}],Connect[{6}]", dataCenter.ModelType
                                    , bs_live.Uuid, bs_live.strAddress, bs_live.nPort, bs_live.nSessID, bs_live.nParentSessID, bs_live.IsConnected);
                                }

                                BaseSession bs_play = sessionCenter.GetSession(bs.Uuid, SESSION_TYPE.PLAYBACK);
                                if (bs_play != null)
                                {
                                    logger.Infof("## [{0}] MediaSession(Playback) : MG_UID[{1}],IP[{2}:{3}],SessID[{4}],ParentSessID[{5}],Connect[{6}]", dataCenter.ModelType
                                    , bs_play.Uuid, bs_play.strAddress, bs_play.nPort, bs_play.nSessID, bs_play.nParentSessID, bs_play.IsConnected);
                                }

                                BaseSession bs_back = sessionCenter.GetSession(bs.Uuid, SESSION_TYPE.BACKUP);
                                if (bs_back != null)
                                {
                                    logger.Infof("## [{0}] MediaSession(backup) : MG_UID[{1}],IP[{2}:{3}],SessID[{4}],ParentSessID[{5}],Connect[{6}]", dataCenter.ModelType
                                    , bs_back.Uuid, bs_back.strAddress, bs_back.nPort, bs_back.nSessID, bs_back.nParentSessID, bs_back.IsConnected);
                                }
                            }
                            dwTickPollConnectionState = dwTickPollSessionState;
                        }

                        // Only started control sessions whose uuid is a MediaGateway in DataCenter
                        // are checked, and each entry of the control list is cast to
                        // ControlSession.
                        foreach (BaseSession bs in sl)
                        {
                            BaseUnit unit = dataCenter.GetChannel(bs.Uuid);

                            if ((unit != null) && (unit is MediaGateway) && (((ControlSession)bs).IsStarted == true))
                            {
                                uint lastReceiveTick = ((ControlSession)bs).LastReceiveTick;

                                if ((bs.IsConnected == true) && (ENTITY_STATUS.ON == (unit.Status & ENTITY_STATUS.ON)))
                                {
                                    // A connected session of a gateway whose status has the ON bit
                                    // is reconnected when nothing has arrived for over 39000 ms;
                                    // otherwise it is sent a heartbeat. The long cast keeps the
                                    // difference signed. A receive tick of 1000 at a pass tick of
                                    // 41000 gives 40000 and reconnects, while a receive tick newer
                                    // than the pass tick gives a negative value and sends a
                                    // heartbeat.
                                    if (((long)dwTickPollSessionState - lastReceiveTick) > 39000)
                                    {
                                        // In the timeout case, a session whose last sent command
                                        // was SW_UPLOAD is left alone: no reconnect and no
                                        // heartbeat.
                                        if (((ControlSession)bs).nLastSendCommand != (uint)REQ_TYPE.SW_UPLOAD)
                                        {
                                            logger.Infof("[LOG] MediaService.Thread_CheckHeartBeat() [SessID({0}), IP:Port({1}:{2}), MgUID({3})] Reconnect(Heartbeat Timeout : CurTick({4}/{5}), Packet(RecvTick({6}/{7}),SendQueue({8}))"
                                                , bs.nSessID, bs.strAddress, bs.nPort, ((ControlSession)bs).Uuid
                                                , dwTickPollSessionState, Win32API.GetTickCount(), lastReceiveTick, ((ControlSession)bs).LastReceiveTick, ((ControlSession)bs).nSendQueueCount);

                                            logger.Infof("[{0}][LOG] ==1== Before Disconnect() MediaService.Thread_CheckHeartBeat() [SessID({1}), IP:Port({2}:{3}), MgUID({4})]", dataCenter.ModelType
                                                    , bs.nSessID, bs.strAddress, bs.nPort, ((ControlSession)bs).Uuid);
                                            ((ControlSession)bs).DisConnect();
                                            logger.Infof("[{0}][LOG] ==2== After Disconnect, before connect MediaService.Thread_CheckHeartBeat() [SessID({1}), IP:Port({2}:{3}), MgUID({4})]", dataCenter.ModelType
                                                    , bs.nSessID, bs.strAddress, bs.nPort, ((ControlSession)bs).Uuid);
                                            ((ControlSession)bs).Connect(((ControlSession)bs).strAddress, (ushort)((ControlSession)bs).nPort);
                                            logger.Infof("[{0}][LOG] ==3= After Connect() MediaService.Thread_CheckHeartBeat() [SessID({1}), IP:Port({2}:{3}), MgUID({4})]", dataCenter.ModelType
                                                    , bs.nSessID, bs.strAddress, bs.nPort, ((ControlSession)bs).Uuid);
                                        }
                                    }
                                    else
                                    {
                                        ((ControlSession)bs).SendHeartBeat();
                                    }
                                }
                                else if (((long)dwTickPollSessionState - ((ControlSession)bs).LastReconnectTick) > 119000)
                                {
                                    // A session that is disconnected, or whose gateway is not ON,
                                    // gets a full disconnect and connect only when more than
                                    // 119000 ms have passed since its last reconnect tick. Passes
                                    // in between leave it untouched.
                                    logger.Infof("[LOG] ++MediaService.Thread_CheckHeartBeat() [IP:Port({0}:{1}), MgUUID({2})] Reconnect(Retry Timeout)"
                                        , bs.strAddress, bs.nPort, ((ControlSession)bs).Uuid);

                                    logger.Infof("[{0}][LOG] ++1++ Before Disconnect() MediaService.Thread_CheckHeartBeat() [SessID({1}), IP:Port({2}:{3}), MgUID({4})]", dataCenter.ModelType
                                        , bs.nSessID, bs.strAddress, bs.nPort, ((ControlSession)bs).Uuid);
                                    ((ControlSession)bs).DisConnect();
                                    logger.Infof("[{0}][LOG] ++2++  After Disconnect, before connect MediaService.Thread_CheckHeartBeat() [SessID({1}), IP:Port({2}:{3}), MgUID({4})]", dataCenter.ModelType
                                        , bs.nSessID, bs.strAddress, bs.nPort, ((ControlSession)bs).Uuid);
                                    ((ControlSession)bs).Connect(((ControlSession)bs).strAddress, (ushort)((ControlSession)bs).nPort);
                                    logger.Infof("[{0}][LOG] ++3++ After Connect() MediaService.Thread_CheckHeartBeat() [SessID({1}), IP:Port({2}:{3}), MgUID({4})]", dataCenter.ModelType
                                        , bs.nSessID, bs.strAddress, bs.nPort, ((ControlSession)bs).Uuid);
                                }
                            }
                        }
                    }//if
                }//while
            }
            catch (ThreadAbortException te)
            {
                Trace.WriteLine("[EXCEPTION] MediaMan.Thread_CheckHeartBeat : " + te.Message);
            }
            catch (Exception e)
            {
                // Any exception other than an abort starts a new heartbeat thread while
                // isThreading is set. The new thread starts its tick counters from the current
                // tick.
                Trace.WriteLine("[EXCEPTION] MediaMan.Thread_CheckHeartBeat(remake) : " + e.Message);
                if (isThreading == true)
                {
                    heartbeatThread = new Thread(() => Thread_CheckHeartBeat());
                    heartbeatThread.Start();
                }
            }
        }

        /// <summary>
        /// Dispatches requests from the system service. Commands with no case of their own are
        /// routed by RequestEx using the uuid of the first data object, or Guid.Empty when the list
        /// is empty.
        /// </summary>
        public override int Request(ref RequestObj ReqObj)
        {
            switch (ReqObj.m_nCommand)
            {
                case REQ_TYPE.SERVICE_START:
                    return Req_ServiceStart(ReqObj);

                case REQ_TYPE.SERVICE_STOP:
                    return Req_ServiceStop(ReqObj);

                case REQ_TYPE.LOGIN:
                    return Req_LogIn(ReqObj);

                case REQ_TYPE.LOGOUT:
                    return Req_LogOut(ReqObj);

                case REQ_TYPE.ADD_OBJECT:
                    return Req_AddObject(ReqObj);

                case REQ_TYPE.DELETE_OBJECT:
                    return Req_DeleteObject(ReqObj);

                case REQ_TYPE.GET_OBJECT:
                    return Req_GetObject(ReqObj);

                case REQ_TYPE.DEVICE_CONNECT:
                    return Req_DeviceConnect(ReqObj);

                case REQ_TYPE.MEDIA_OPEN:
                case REQ_TYPE.RELAY_OPEN:
                    return Req_MediaOpen(ref ReqObj);

                case REQ_TYPE.MEDIA_CLOSE:
                    return Req_MediaClose(ref ReqObj);

                case REQ_TYPE.MEDIA_TALK_SEND:
                    return Req_MediaTalkSend(ref ReqObj);

                case REQ_TYPE.SEARCH_AUTHORITY:
                    return Req_SearchAuthority(ref ReqObj);

                case REQ_TYPE.DAY_NIGHT_CONTROL:
                    return Req_DayNightControl(ref ReqObj);

                case REQ_TYPE.DEVICE_AUTOSCAN:
                    return Req_DeviceAutoScan(ReqObj);

                case REQ_TYPE.SW_UPLOAD:
                    // Passing true makes Req_SwUpload skip the file transfer when an upload of the
                    // same file is already queued.
                    return Req_SwUpload(ref ReqObj, true);

                default:
                    return RequestEx(ref ReqObj, (ReqObj.m_lstData.Count > 0) ? ReqObj.m_lstData[0].Uuid : Guid.Empty);
            }
        }

        public override int ServiceStart()
        {
            // The shared network sessions drop what they receive until the management server is
            // ready (the gateway sets it after its System Manager login); here the gateways come
            // from the System Manager through DataService, so the sessions may receive.
            RENSATO.SSM.MediaServer.Library.DataCenter.GlobalValue.ManagementServerReady = true;
            return (int)RES_CODE.RES_OK;
        }

        public override int ServiceStop()
        {
            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// Only the SCR manager is accepted. A new ISystemInputSink is created, registered and
        /// bound to the input, and it becomes the sink that every reply, event and media object is
        /// forwarded to. Any other manager type returns -1 and leaves the current sink in place.
        /// The sink made in Init is a separate object and is not the one used for forwarding.
        /// </summary>
        public override int AcceptInput(IManInput Input)
        {
            MAN_TYPE nType = Input.ManType;
            if (nType == MAN_TYPE.SCR)
            {
                ISystemServiceSink = new ISystemInputSink(this);
                AddInputSink(ISystemServiceSink);
                ISystemServiceSink.AcceptInput(Input);
            }
            else
            {
                return -1;
            }
            return (int)RES_CODE.RES_OK;
        }

        private int Req_ServiceStart(RequestObj ReqObj)
        {
            return (int)RES_CODE.RES_OK;
        }

        private int Req_ServiceStop(RequestObj ReqObj)
        {
            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// Returns RES_OK with no action; gateway logins are started by ApplyMediaGatewayAssignment
        /// and completed in Res_LogIn.
        /// </summary>
        private int Req_LogIn(RequestObj ReqObj)
        {
            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// Removes from SessionCenter every gateway that has a control session, then marks the
        /// service LOGOUT; no reply is sent to the requester.
        /// </summary>
        private int Req_LogOut(RequestObj ReqObj)
        {
            List<BaseSession> lstCSess = sessionCenter.GetSessionList(STREAM_TYPE.CONTROL);
            foreach (BaseSession session in lstCSess)
            {
                if (session is ControlSession)
                {
                    sessionCenter.DeleteMediaGateway(((ControlSession)session).Uuid);
                }
            }

            this.m_nStatus = SERVICE_STATUS.LOGOUT;                     //logout
            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// For media servers, each unit is looked up again in DataCenter by uuid. Only units found
        /// there as MediaGateway get a session, with the system DDNS setting, and an immediate
        /// connect attempt through ApplyMediaGatewayAssignment. The result is RES_OK for every
        /// subcommand, and nothing is sent back to the requester here.
        /// </summary>
        private int Req_AddObject(RequestObj ReqObj)
        {
            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.MEDIA_SERVER)      //media
            {
                bool bUseDDNS = dataCenter.SysInfo.m_bUseDDNS;
                foreach (BaseUnit unit in ReqObj.m_lstData)
                {
                    MediaGateway mg = dataCenter.GetChannel(unit.Uuid) as MediaGateway;

                    if (mg != null)
                    {
                        sessionCenter.AddMediaGateway(mg, bUseDDNS);
                        ApplyMediaGatewayAssignment(mg.Uuid);
                    }
                }
            }
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.RECORDER)
            {
                // Recorders are handled as a work list. Under a connected parent gateway, each
                // recorder gets its own GET_OBJECT status request. For a gateway that is not
                // connected, ApplyMediaGatewayAssignment starts one reconnect and every other
                // recorder of that gateway is dropped from the list, because the login that
                // follows asks for the gateway with all its recorders in Res_LogIn. Recorders
                // whose parent is not a MediaGateway are skipped.
                List<BaseObj> Units = new List<BaseObj>();
                Units.AddRange(ReqObj.m_lstData.FindAll(unit => unit is Recorder));

                while (Units.Count > 0)
                {
                    BaseObj Unit = Units[0];
                    Units.RemoveAt(0);

                    MediaGateway mg = dataCenter.GetChannel(Unit.ParentUuid) as MediaGateway;

                    if (mg != null)
                    {
                        if (IsConnectedMediaGateway(mg.Uuid) == true)
                        {
                            RequestObj reqObj = new RequestObj(REQ_TYPE.GET_OBJECT, SUB_REQ_TYPE.RECORDER);
                            reqObj.m_nParam = (int)RECORDER_STATE_FLAG.STATUS;
                            reqObj.m_nSeqID = GetNextSeqID();
                            reqObj.m_lstData.Add(Unit);
                            RequestEx(ref reqObj, ((Recorder)Unit).Uuid);
                        }
                        else
                        {
                            ApplyMediaGatewayAssignment(mg.Uuid);

                            // Walking backward keeps the remaining indices valid while RemoveAt
                            // shifts later items. With R2 under G1 and R3 under G2 left after R1
                            // of G1, only R2 is removed, and R3 still gets its status request.
                            for (int i = Units.Count - 1; i >= 0; i--)
                            {
                                if (Units[i].ParentUuid == mg.Uuid)
                                {
                                    Units.RemoveAt(i);
                                }
                            }
                        }
                    }
                }
            }

            return (int)RES_CODE.RES_OK;
        }

        private int Res_AddObject(RequestObj ResObj)
        {
            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// Deleting recorders calls ApplyMediaGatewayAssignment for each recorder's parent gateway,
        /// which reconnects it only if its control session is down. Deleting a media server removes
        /// the sessions of the first data object's gateway from SessionCenter. Every path ends by
        /// passing the request object itself to OnResponseEx, with its result code unchanged, as
        /// the requester's reply.
        /// </summary>
        private int Req_DeleteObject(RequestObj ReqObj)
        {
            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.RECORDER)
            {
                List<BaseObj> DelUnits = ((List<BaseObj>)ReqObj.m_lstData).FindAll(obj => obj is Recorder);
                foreach (Recorder recorder in DelUnits)
                {
                    BaseUnit mg = dataCenter.FindParentChannel(recorder.Uuid, CHANNEL_TYPE.MEDIA_GATEWAY);

                    if (mg != null)
                    {
                        ApplyMediaGatewayAssignment(mg.Uuid);
                    }
                }
            }
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.MEDIA_SERVER)
            {
                sessionCenter.DeleteMediaGateway(((BaseUnit)ReqObj.m_lstData[0]).Uuid);
                return OnResponseEx(ReqObj);
            }
            return OnResponseEx(ReqObj);
        }

        private int Res_DeleteObject(RequestObj ResObj)
        {
            return OnResponseEx(ResObj);
        }

        private int Res_UpdateObject(RequestObj ResObj)
        {
            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// Only a request whose first data object is a MediaGateway is sent, to that gateway's
        /// control session; anything else gets ERR_INVALID_PARAMETER and no reply. Res_LogIn uses
        /// this method to ask a newly logged-in gateway for itself and its recorders.
        /// </summary>
        private int Req_GetObject(RequestObj ReqObj)
        {
            if ((ReqObj.m_lstData.Count == 0) || (ReqObj.m_lstData[0] is MediaGateway == false))
            {
                return (int)RES_CODE.ERR_INVALID_PARAMETER;
            }
            MediaGateway mg = (MediaGateway)ReqObj.m_lstData[0];
            return RequestEx(ref ReqObj, mg.Uuid);
        }

        /// <summary>
        /// A recorder reply is loaded into a temporary DataCenter, Cloned, so its units and configs
        /// can be queried together while the shared DataCenter stays unchanged; the finally block
        /// disposes Cloned. Any HWStatus in the reply produces one HW_STATUS_MEDIA event carrying
        /// every hardware status in Cloned. MEDIAGATEWAY_INFO replies go to the requester, and
        /// other subcommands return RES_OK with nothing forwarded.
        /// </summary>
        private int Res_GetObject(RequestObj ResObj)
        {
            if (ISystemServiceSink == null)
            {
                return (int)RES_CODE.ERR_REJECT;
            }
            if (ResObj.m_nSubCommand == SUB_REQ_TYPE.RECORDER)
            {
                DataCenter Cloned = null;
                bool bUpdateHWStatus = false;
                try
                {
                    Cloned = new DataCenter();
                    for (int index = 0; index < ResObj.m_lstData.Count; ++index)
                    {
                        if (ResObj.m_lstData[index] is BaseUnit)
                        {
                            BaseUnit unit = (BaseUnit)ResObj.m_lstData[index];
                            Cloned.AddChannel(unit);
                        }
                        else if (ResObj.m_lstData[index] is BaseConfig)
                        {
                            BaseConfig Config = (BaseConfig)ResObj.m_lstData[index];
                            Cloned.AddConfig(Config);
                            if (Config is HWStatus)
                            {
                                bUpdateHWStatus = true;
                            }
                        }
                    }

                    if (bUpdateHWStatus == true)
                    {
                        EventObj evt = new EventObj(EVENT_TYPE.CONFIGURATION_CHANGED_NOTIFICATION, SUB_EVENT_TYPE.HW_STATUS_MEDIA);
                        evt.m_lstData.AddRange(Cloned.GetAllHWStatus());
                        ISystemServiceSink.OnEvent(evt);
                    }

                    // lstMediaGateway holds the RECORDER channels of the reply.
                    List<BaseUnit> lstMediaGateway = Cloned.GetChannelList(CHANNEL_TYPE.RECORDER);

                    // After a login (MEDIAGATEWAY_AND_RECORDER), one event carries the gateway
                    // first. It then adds each replied recorder that the shared DataCenter already
                    // knows as a Recorder, together with its subchannels from the reply. A reply
                    // whose first object is not the gateway returns ERR_EMPTY and sends nothing,
                    // including the key requests below.
                    if (ResObj.m_nParam == (uint)RECORDER_STATE_FLAG.MEDIAGATEWAY_AND_RECORDER)
                    {
                        if (ResObj.m_lstData.Count == 0 || ResObj.m_lstData[0] is MediaGateway == false)
                        {
                            Cloned.Dispose();
                            return (int)RES_CODE.ERR_EMPTY;
                        }

                        EventObj MGevt = new EventObj(EVENT_TYPE.CONFIGURATION_CHANGED_NOTIFICATION, SUB_EVENT_TYPE.RECORDER);
                        MGevt.m_Uuid = ((MediaGateway)ResObj.m_lstData[0]).Uuid;
                        MGevt.m_lstData.Add((MediaGateway)ResObj.m_lstData[0]);

                        foreach (BaseUnit unit in lstMediaGateway)
                        {
                            BaseUnit chUnit = null;
                            BaseUnit ch = dataCenter.GetChannel(unit.Uuid);
                            chUnit = ch;

                            if (chUnit != null && chUnit is Recorder && unit.Uuid == chUnit.Uuid)
                            {
                                List<BaseUnit> lst = Cloned.GetChannelWithSubChannels(unit.Uuid);
                                MGevt.m_lstData.AddRange(lst);
                            }
                        }

                        ISystemServiceSink.OnEvent(MGevt);
                    }
                    else
                    {
                        // Otherwise each recorder goes out as its own media server event with its
                        // subchannels. The event is a configuration change when the recorder's
                        // status has the ON bit and a DISCONNECT when it does not.
                        foreach (BaseUnit media in lstMediaGateway)
                        {
                            List<BaseUnit> list = new List<BaseUnit>();
                            list.Add(media);
                            Cloned.GetSubChannels(media.Uuid, ref list);

                            EventObj eventObj = new EventObj(((media.Status & ENTITY_STATUS.ON) == ENTITY_STATUS.ON) ? EVENT_TYPE.CONFIGURATION_CHANGED_NOTIFICATION : EVENT_TYPE.DISCONNECT, SUB_EVENT_TYPE.MEDIA_SERVER);
                            eventObj.m_Uuid = media.Uuid;
                            eventObj.m_lstData.AddRange(list);
                            ISystemServiceSink.OnEvent(eventObj);
                        }
                    }

                    // Every recorder in the reply then gets a GETALL_RTSPSESSIONKEY request,
                    // routed through its own uuid to its parent gateway; the answers arrive in
                    // Res_GetAllRtspSessionKey.
                    foreach (BaseUnit media in lstMediaGateway)
                    {
                        RequestObj reqObj = new RequestObj(REQ_TYPE.GETALL_RTSPSESSIONKEY);
                        reqObj.m_nSeqID = GetNextSeqID();
                        RtspSessionKeyInfo key = new RtspSessionKeyInfo();
                        key.Uuid = media.Uuid;
                        reqObj.m_lstData.Add(key);

                        RequestEx(ref reqObj, ((Recorder)media).Uuid);
                    }
                }
                catch (Exception e)
                {
                    // An exception skips the remaining events and key requests; it is logged, and
                    // RES_OK is still returned.
                    logger.Error("[EXCEPTION] MediaService.Res_GetObject() : " + e.Message);
                }
                finally
                {
                    if (Cloned != null)
                    {
                        Cloned.Dispose();
                    }
                }
            }
            else if (ResObj.m_nSubCommand == SUB_REQ_TYPE.MEDIAGATEWAY_INFO)
            {
                return OnResponseEx(ResObj);
            }

            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// The first data object is cast to Recorder, and the request goes to that recorder's
        /// gateway.
        /// </summary>
        private int Req_DeviceConnect(RequestObj ReqObj)
        {
            if (ReqObj.m_lstData.Count == 0) return (int)RES_CODE.ERR_INVALID_PARAMETER;
            Recorder recorder = (Recorder)ReqObj.m_lstData[0];
            return RequestEx(ref ReqObj, recorder.Uuid);
        }

        /// <summary>
        /// A DIGEST_AUTH_REQ reply is answered by computing the digest and sending the login again;
        /// that reply, like any other non-OK result, then ends here with RES_OK. A successful login
        /// is read as LogInMedia when domainVersion equals the one version string checked, and as
        /// LoginDigest otherwise; a LoginDigest reply continues only for control sessions.
        /// </summary>
        private int Res_LogIn(RequestObj ResObj)
        {
            if (ResObj.m_nResCode == RES_CODE.DIGEST_AUTH_REQ)
            {
                RequestDigestAuthentication(ResObj);
            }

            if (ResObj.m_nResCode != RES_CODE.RES_OK)
            {
                return (int)RES_CODE.RES_OK;
            }

            Guid mg_uuid = Guid.Empty;
                        
            if (domainVersion == "2.10.5")
            {
                LogInMedia login = (LogInMedia)ResObj.m_lstData[0];
                mg_uuid = login.Uuid;  //Media uuid
                // If the gateway asks for SSL and the control session is not yet authenticated,
                // the plain session is closed and reopened over SSL with the port and host name
                // from the reply. The thrown exception then abandons the rest of this reply, and
                // it leaves OnResponse. A missing control session throws the same way.
                if (login.m_bUseSSL == true)
                {
                    BaseSession ctrlSession = sessionCenter.GetSession(login.Uuid, SESSION_TYPE.CONTROL);
                    if (ctrlSession == null)
                    {
                        throw new Exception("SocketError.OperationAborted"); //not to do action
                    }
                    else
                    {
                        if (ctrlSession is ControlSession)
                        {
                            if (ctrlSession.IsAuthenticated == false)
                            {
                                ((ControlSession)ctrlSession).DisConnect(false);
                                ctrlSession.nProtocolType = PROTOCOL_TYPE.SSL;
                                ctrlSession.nSSLPort = (int)login.m_nSSLPort;
                                ((ControlSession)ctrlSession).ConnectSSL(ctrlSession.strAddress, login.m_nSSLPort, login.m_strHostName);
                                throw new Exception("SocketError.OperationAborted"); //not to do action
                            }
                        }
                    }
                }
            }
            else
            {
                LoginDigest loginDigest = (LoginDigest)ResObj.m_lstData[0];
                mg_uuid = loginDigest.Uuid;  //Media uuid

                if (loginDigest.SessionType != STREAM_TYPE.CONTROL)
                {
                    return (int)RES_CODE.RES_OK;
                }
                                
                // The same SSL switch as above, using the SSL port and host name fields of the
                // LoginDigest.
                if (loginDigest.UseSSL == true)
                {
                    BaseSession ctrlSession = sessionCenter.GetSession(loginDigest.Uuid, SESSION_TYPE.CONTROL);
                    if (ctrlSession == null)
                    {
                        throw new Exception("SocketError.OperationAborted"); //not to do action
                    }
                    else
                    {
                        if (ctrlSession is ControlSession)
                        {
                            if (ctrlSession.IsAuthenticated == false)
                            {
                                ((ControlSession)ctrlSession).DisConnect(false);
                                ctrlSession.nProtocolType = PROTOCOL_TYPE.SSL;
                                ctrlSession.nSSLPort = (int)loginDigest.SSLPort;
                                ((ControlSession)ctrlSession).ConnectSSL(ctrlSession.strAddress, loginDigest.SSLPort, loginDigest.HostName);
                                throw new Exception("SocketError.OperationAborted"); //not to do action
                            }
                        }
                    }
                }
            }

            // Removes the gateway's live, playback, backup and multicast sessions, so
            // CheckMediaSession opens new ones on the next media request instead of reusing
            // sessions from before this login.
            sessionCenter.DeleteSession(mg_uuid, Guid.Empty, 0, SESSION_TYPE.LIVE);
            sessionCenter.DeleteSession(mg_uuid, Guid.Empty, 0, SESSION_TYPE.PLAYBACK);
            sessionCenter.DeleteSession(mg_uuid, Guid.Empty, 0, SESSION_TYPE.BACKUP);
            sessionCenter.DeleteSession(mg_uuid, Guid.Empty, 0, SESSION_TYPE.LIVE_MULTICAST);

            BaseUnit unit = dataCenter.GetChannel(mg_uuid);
            if (unit == null)
            {
                return (int)RES_CODE.ERR_REJECT;       //internal error
            }

            // The gateway is marked ON and asked for itself and its recorders; the answer takes
            // the MEDIAGATEWAY_AND_RECORDER branch of Res_GetObject. An unknown gateway uuid
            // returns ERR_REJECT after the media sessions have already been removed.
            unit.Status = ENTITY_STATUS.ON;  //force to change status != 0
            RequestObj reqObj = new RequestObj(REQ_TYPE.GET_OBJECT, SUB_REQ_TYPE.RECORDER); //ums에 정보를 요청하고, 응답 data를 ip로 add한다.
            reqObj.m_nParam = (int)RECORDER_STATE_FLAG.MEDIAGATEWAY_AND_RECORDER;
            reqObj.m_nSeqID = GetNextSeqID();
            reqObj.m_lstData.Add(unit);
            Req_GetObject(reqObj); //GetRecorder
            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// Answers a digest challenge by filling the LoginDigest in the reply with credentials and
        /// a response. It then sends the same object back as a login through RequestEx, which
        /// delivers it to the session with the matching session ID. Nothing happens when the first
        /// data object is not a LoginDigest.
        /// </summary>
        private void RequestDigestAuthentication(RequestObj ResObj)
        {
            if (ResObj.m_lstData.Count > 0
                && ResObj.m_lstData[0] is LoginDigest)
            {
                LoginDigest loginDigest = ResObj.m_lstData[0] as LoginDigest;

                // domainGuid and domainVersion here are locals taken from the challenge; they hide
                // the fields of the same names, which stay unchanged.
                string realm = loginDigest.Realm;
                string domainGuid = loginDigest.DomainUuid.ToString();
                string domainVersion = loginDigest.DomainVersion;
                string qop = loginDigest.Qop;
                DIGEST_ALGORITHM algorithm = loginDigest.Algorithm;
                string nonce = loginDigest.Nonce;
                string userId = "";
                string userPw = "";

                StrongPW spwGenerator = new StrongPW();

                // A federated domain that has completed login and has a stored name and password
                // uses those credentials. Otherwise the logged-in user from DataCenter is used,
                // with the password decrypted only when the user record is marked encrypted. If no
                // user is found, the credentials stay empty and the login is still sent.
                FederationSiteInfo info = dataCenter.GetFederationUnit(loginDigest.DomainUuid) as FederationSiteInfo;
                if(info != null && info.m_fedStatus == FederationStatus.LOGIN_COMPLETE && info.m_strUsername != "" && info.m_strPassword != "")
                {
                    loginDigest.UserName = userId = info.m_strUsername;
                    userPw = spwGenerator.DecryptPW(spwGenerator.GetByte(info.m_strPassword));
                }
                else
                {
                    //set userid & userpw
                    User user = dataCenter.GetConfig(dataCenter.UserUuid) as User;
                    if (user != null)
                    {
                        loginDigest.UserName = userId = user.Name;

                        if(user.m_bEncryption == true)
                        {
                            userPw = spwGenerator.DecryptPW(spwGenerator.GetByte(user.m_strPassword));
                        }
                        else
                        {
                            userPw = user.m_strPassword;
                        }
                    }
                    else
                    {
                        logger.Error("[RequestDigestAuthentication] User is null");
                    }
                }

                // SHA256 selects Enc_Sha256; every other algorithm value falls back to Enc_MD5.
                MakeHashCallback callback = null;
                if (algorithm == DIGEST_ALGORITHM.SHA256)
                {
                    callback = spwGenerator.Enc_Sha256;
                }
                else
                {
                    callback = spwGenerator.Enc_MD5;
                }

                // The name sent in the digest is replaced by its encrypted form, while the plain
                // userId is still used in the hash below.
                loginDigest.UserName = StrongPW.EncryptUserID(userId);

                // For qop "auth" the response is
                // H(H(user:realm:password):nonce:nc:cnonce:qop:H(version:domain)), with each hash
                // lower-cased. nc is the challenge's count plus one: an unreadable count is
                // treated as 0 and becomes 1, and 65535 wraps to 0 in the ushort. cnonce hashes
                // the current DateTime ticks together with the user uuid.
                if (qop == "auth")
                {
                    ushort nc = 0;
                    ushort.TryParse(loginDigest.Nc, out nc);
                    loginDigest.Cnonce = callback($"{DateTime.Now.Ticks}:{dataCenter.UserUuid}");
                    string cnonce = loginDigest.Cnonce;
                    loginDigest.Nc = (++nc).ToString();
                    string Nc = loginDigest.Nc;

                    string hash1 = callback($"{userId}:{realm}:{userPw}").ToLower();
                    string hash2 = callback($"{domainVersion}:{domainGuid}").ToLower();

                    loginDigest.Response = callback($"{hash1}:{nonce}:{Nc}:{cnonce}:{qop}:{hash2}").ToLower();
                }
                else if (qop == "ldap")
                {
                    // For qop "ldap" the count advances the same way. The response is the password
                    // encrypted by StrongPW, written by BitConverter.ToString as dash-separated
                    // hex bytes, with no hash involved. Any other qop resends the login with the
                    // response left as it was received.
                    ushort nc = 0;
                    ushort.TryParse(loginDigest.Nc, out nc);
                    loginDigest.Nc = (++nc).ToString();
                    byte[] tmp = spwGenerator.EncryptPW(userPw);
                    loginDigest.Response = BitConverter.ToString(tmp);
                }

                RequestEx(ref ResObj, loginDigest.Uuid);
            }
        }

        /// <summary>
        /// Gets or opens the gateway's session of the given type and returns its login status; any
        /// type other than live, playback, backup or live multicast returns false. The lock makes
        /// the lookup and the connect one step, so two concurrent opens of the same type cannot
        /// both find no session and both connect. Live multicast uses the live session and takes
        /// that path without the lock.
        /// </summary>
        private bool CheckMediaSession(Guid mg_uuid, SESSION_TYPE nSessType)
        {
            BaseSession session = null;
            if (nSessType == SESSION_TYPE.LIVE
            || nSessType == SESSION_TYPE.PLAYBACK
            || nSessType == SESSION_TYPE.BACKUP)
            {
                lock (checkMediaSessionLock)
                {
                    if ((session = sessionCenter.GetSession(mg_uuid, nSessType)) == null)
                    {
                        session = sessionCenter.ConnectMediaSession(mg_uuid, nSessType);
                    }
                }
            }
            else if (nSessType == SESSION_TYPE.LIVE_MULTICAST)
            {
                if ((session = sessionCenter.GetSession(mg_uuid, SESSION_TYPE.LIVE)) == null)
                {
                    session = sessionCenter.ConnectMediaSession(mg_uuid, SESSION_TYPE.LIVE);
                }
            }
            else
            {
                return false;
            }

            if (session == null)
            {
                return false;
            }
            return ((MediaSession)session).CheckLogInStatus();
        }

        /// <summary>
        /// Opens a stream through the camera's parent gateway. The gateway must be known and its
        /// media session of the matching type logged in; otherwise the requester gets ERR_NO_OBJECT
        /// or ERR_NETWORK_CONNECT through OnResponseEx. The request is then routed by the parent
        /// uuid.
        /// </summary>
        private int Req_MediaOpen(ref RequestObj reqobj)
        {
            MediaReq mediaReq = (MediaReq)reqobj.m_lstData[0];

            BaseUnit mediaServer = null;
            mediaServer = dataCenter.FindParentChannel(mediaReq.ParentUuid, CHANNEL_TYPE.MEDIA_GATEWAY);
            if (mediaServer == null)
            {
                reqobj.m_nResCode = RES_CODE.ERR_NO_OBJECT;    //Media Gateway is null
                OnResponseEx(reqobj);
                return (int)RES_CODE.ERR_NO_OBJECT;
            }

            // The TTS and MB variants share the session of their base type, and any unlisted
            // stream type uses LIVE. For example, BACKUP_TTS maps to BACKUP and PLAYBACK_TTS to
            // PLAYBACK.
            SESSION_TYPE type = (mediaReq.m_nStreamType == STREAM_TYPE.LIVE) ? SESSION_TYPE.LIVE :
                                (mediaReq.m_nStreamType == STREAM_TYPE.PLAYBACK) ? SESSION_TYPE.PLAYBACK :
                                (mediaReq.m_nStreamType == STREAM_TYPE.PLAYBACK_TTS) ? SESSION_TYPE.PLAYBACK :
                                (mediaReq.m_nStreamType == STREAM_TYPE.BACKUP) ? SESSION_TYPE.BACKUP :
                                (mediaReq.m_nStreamType == STREAM_TYPE.BACKUP_TTS) ? SESSION_TYPE.BACKUP :
                                (mediaReq.m_nStreamType == STREAM_TYPE.BACKUP_MB) ? SESSION_TYPE.BACKUP : SESSION_TYPE.LIVE;
            if (CheckMediaSession(mediaServer.Uuid, type) == false)
            {
                reqobj.m_nResCode = RES_CODE.ERR_NETWORK_CONNECT;
                OnResponseEx(reqobj);
                return (int)RES_CODE.ERR_NETWORK_CONNECT;
            }

            // With system multicast on, a live request takes the camera's multicast protocol, SRTP
            // first when the camera has both flags. A camera with neither flag keeps the requested
            // protocol. The camera must still exist in DataCenter, or the requester gets
            // ERR_NO_OBJECT.
            if (mediaReq.m_nStreamType == STREAM_TYPE.LIVE && dataCenter.SysInfo.m_bMulticast == true)
            {
                BaseUnit camera = dataCenter.GetChannel(mediaReq.Uuid);
                if (camera == null)
                {
                    Trace.WriteLine("[LOG] MediaMan.Req_MediaOpen() : ERR_NO_OBJECT (maybe deleted)");
                    reqobj.m_nResCode = RES_CODE.ERR_NO_OBJECT;
                    OnResponseEx(reqobj);
                    return (int)RES_CODE.ERR_NO_OBJECT;
                }

                if (((Camera)camera).m_nPtclType.HasFlag(MEDIA_PROTOCOL_TYPE.SRTP_MULTICAST))
                {
                    mediaReq.m_nPtclType = MEDIA_PROTOCOL_TYPE.SRTP_MULTICAST;
                }
                else if (((Camera)camera).m_nPtclType.HasFlag(MEDIA_PROTOCOL_TYPE.RTSPS_MULTICAST))
                {
                    mediaReq.m_nPtclType = MEDIA_PROTOCOL_TYPE.RTSPS_MULTICAST;
                }
            }
            return RequestEx(ref reqobj, mediaReq.ParentUuid);
        }

        /// <summary>
        /// A multicast reply with a nonzero port registers the multicast session in SessionCenter
        /// before the reply is forwarded. If the gateway is missing, ERR_NO_OBJECT is returned and
        /// the reply is not forwarded.
        /// </summary>
        private int Res_MediaOpen(RequestObj resobj)
        {
            MediaReq mediaReq = (MediaReq)resobj.m_lstData[0];

            if ((mediaReq.m_nPtclType == MEDIA_PROTOCOL_TYPE.SRTP_MULTICAST) || (mediaReq.m_nPtclType == MEDIA_PROTOCOL_TYPE.RTSPS_MULTICAST))
            {
                if (mediaReq.m_nMulticastPort != 0)
                {
                    BaseUnit mediaServer = null;
                    mediaServer = dataCenter.FindParentChannel(mediaReq.ParentUuid, CHANNEL_TYPE.MEDIA_GATEWAY);
                    if (mediaServer == null)
                    {
                        return (int)RES_CODE.ERR_NO_OBJECT;    //Media Gateway is null
                    }

                    // A missing second port defaults to the first plus two, so 5000 gives 5002;
                    // the ushort cast wraps, so 65534 gives 0.
                    if (mediaReq.m_nMulticastPort2 == 0)
                    {
                        mediaReq.m_nMulticastPort2 = (ushort)(mediaReq.m_nMulticastPort + 2);
                    }
                    sessionCenter.AddMulticastSession(mediaServer.Uuid, mediaReq.Uuid, mediaReq.m_nProfile, mediaReq.m_nAgentMID,
                        mediaReq.m_strMulticastIP, mediaReq.m_nMulticastPort, mediaReq.m_nMulticastPort2);
                }
            }

            return OnResponseEx(resobj);
        }

        /// <summary>
        /// Closing a live stream with system multicast on also removes the camera's multicast
        /// session for that profile, when the camera has a multicast flag and such a session
        /// exists. In that case the request is marked SRTP_MULTICAST, whichever of the two flags
        /// the camera has. The close is then routed by the request's parent uuid, or by the camera
        /// uuid when the parent is empty.
        /// </summary>
        private int Req_MediaClose(ref RequestObj reqobj)
        {
            MediaReq mediaReq = (MediaReq)reqobj.m_lstData[0];
            if (mediaReq.m_nStreamType == STREAM_TYPE.LIVE && dataCenter.SysInfo.m_bMulticast == true)
            {
                if (reqobj.m_nCommand == REQ_TYPE.MEDIA_CLOSE)
                {
                    BaseUnit camera = dataCenter.GetChannel(mediaReq.Uuid);
                    if (camera == null)
                    {
                        Trace.WriteLine("[LOG] MediaMan.Req_MediaClose() : ERR_NO_OBJECT (maybe deleted)");
                        reqobj.m_nResCode = RES_CODE.ERR_NO_OBJECT;
                        OnResponseEx(reqobj);
                        return (int)RES_CODE.ERR_NO_OBJECT;
                    }

                    if ((((Camera)camera).m_nPtclType & (MEDIA_PROTOCOL_TYPE.SRTP_MULTICAST | MEDIA_PROTOCOL_TYPE.RTSPS_MULTICAST)) != 0
                         && sessionCenter.GetMulticastSession(mediaReq.Uuid, mediaReq.m_nProfile) != null)
                    {
                        mediaReq.m_nPtclType = MEDIA_PROTOCOL_TYPE.SRTP_MULTICAST;
                        sessionCenter.DeleteSession(Guid.Empty, mediaReq.Uuid, mediaReq.m_nProfile, SESSION_TYPE.LIVE_MULTICAST);
                    }
                }
            }

            Guid uuid = ((MediaReq)reqobj.m_lstData[0]).Uuid;
            Guid parentuuid = ((MediaReq)reqobj.m_lstData[0]).ParentUuid;
            if (parentuuid != Guid.Empty)
            {
                uuid = parentuuid;
            }
            return RequestEx(ref reqobj, uuid);
        }

        /// <summary>
        /// With several talk entries, the entries are split into one request per run of consecutive
        /// entries under the same gateway. Each request gets a new sequence ID and the same
        /// control, codec and frame data. Entries A and B under G1, C under G2 and D under G1 give
        /// G1[A,B], G2[C] and G1[D]. Entries without a gateway are skipped, and only the last
        /// request's result is returned.
        /// </summary>
        private int Req_MediaTalkSend(ref RequestObj ReqObj)
        {
            if ((ReqObj.m_lstData.Count == 0) || (ReqObj.m_lstData[0] is MediaTalkCtrl == false))
            {
                return (int)RES_CODE.ERR_INVALID_PARAMETER;
            }

            MediaTalkCtrl tlCtrl = (MediaTalkCtrl)ReqObj.m_lstData[0];

            if (tlCtrl.m_lstEntry.Count > 1)
            {
                RequestObj reqObj = null;
                MediaTalkCtrl mediaTlCtrl = null;
                Guid prevMgUUID = Guid.Empty;

                foreach (MediaTalkCtrl.TalkEntry ent in tlCtrl.m_lstEntry)
                {
                    BaseUnit mediaServer = null;
                    mediaServer = dataCenter.FindParentChannel(ent.m_Uuid, CHANNEL_TYPE.MEDIA_GATEWAY);
                    if (mediaServer != null)
                    {
                        if (prevMgUUID != mediaServer.Uuid)
                        {
                            if (reqObj != null)
                            {
                                RequestEx(ref reqObj, prevMgUUID);
                            }

                            prevMgUUID = mediaServer.Uuid;

                            reqObj = new RequestObj(ReqObj.m_nCommand, ReqObj.m_nSubCommand);
                            reqObj.m_nSeqID = CommUtil.GetNextSeqID();
                            mediaTlCtrl = new MediaTalkCtrl();
                            mediaTlCtrl.m_nControl = tlCtrl.m_nControl;
                            mediaTlCtrl.m_nCodec = tlCtrl.m_nCodec;
                            mediaTlCtrl.m_btFrameData = tlCtrl.m_btFrameData;

                            reqObj.m_lstData.Add(mediaTlCtrl);
                        }

                        if (mediaTlCtrl != null)
                        {
                            mediaTlCtrl.m_lstEntry.Add(ent);
                        }
                    }
                }

                // No entry had a gateway, so nothing was sent and the requester gets
                // ERR_NO_OBJECT.
                if (reqObj == null)
                {
                    ReqObj.m_nResCode = RES_CODE.ERR_NO_OBJECT; //Media Gateway is null
                    OnResponseEx(ReqObj);
                    return (int)RES_CODE.ERR_NO_OBJECT;
                }

                return RequestEx(ref reqObj, prevMgUUID); //request to media
            }

            return RequestEx(ref ReqObj, tlCtrl.m_lstEntry[0].m_Uuid);
        }

        /// <summary>
        /// The search object's uuid must lie under a known gateway; otherwise ERR_NO_OBJECT is
        /// returned with no reply. For an available-IP-list query with m_nParam 0, the gateway's
        /// playback and backup sessions are removed before the query is sent, and CheckMediaSession
        /// builds new ones on the next media open.
        /// </summary>
        private int Req_SearchAuthority(ref RequestObj ReqObj)
        {
            if ((ReqObj.m_lstData.Count == 0) || (ReqObj.m_lstData[0] is SearchAuthority == false))
            {
                return (int)RES_CODE.ERR_INVALID_PARAMETER;
            }

            SearchAuthority searchauth = (SearchAuthority)ReqObj.m_lstData[0];

            BaseUnit mediaServer = null;
            mediaServer = dataCenter.FindParentChannel(searchauth.Uuid, CHANNEL_TYPE.MEDIA_GATEWAY);
            if (mediaServer == null)
            {
                return (int)RES_CODE.ERR_NO_OBJECT;    //Media Gateway is null
            }

            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.MEDIAGATEWAY_AVAILABLE_IP_LIST && ReqObj.m_nParam == 0)
            {
                //afer get MEDIAGATEWAY_AVAILABLE_IP_LIST, Clear mg sessions
                sessionCenter.DeleteSession(mediaServer.Uuid, Guid.Empty, 0, SESSION_TYPE.PLAYBACK);
                sessionCenter.DeleteSession(mediaServer.Uuid, Guid.Empty, 0, SESSION_TYPE.BACKUP);
            }

            return RequestEx(ref ReqObj, searchauth.Uuid);
        }

        /// <summary>
        /// An empty target uuid sends the same request to the gateway of every control session,
        /// ignores each result and returns RES_OK. Otherwise the request goes to the target's
        /// gateway. A missing or wrong data object returns ERR_REJECT.
        /// </summary>
        private int Req_DayNightControl(ref RequestObj ReqObj)
        {
            if ((ReqObj.m_lstData.Count == 0) || (ReqObj.m_lstData[0] is DayNightCtrl == false))
            {
                return (int)RES_CODE.ERR_REJECT;
            }

            DayNightCtrl daynightctrl = (DayNightCtrl)ReqObj.m_lstData[0];

            if (daynightctrl.Uuid == Guid.Empty)
            {
                List<BaseSession> sl = this.sessionCenter.GetSessionList(STREAM_TYPE.CONTROL);
                foreach (BaseSession bs in sl)
                {
                    if (bs is ControlSession)
                    {
                        RequestEx(ref ReqObj, ((ControlSession)bs).Uuid);
                    }
                }
            }
            else
            {
                return RequestEx(ref ReqObj, daynightctrl.Uuid);
            }
            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// A media server scan reuses one AutoScanClient and restarts it with a 6000 ms window. The
        /// client uses that window both for its repeat sends at two-second intervals and for
        /// receiving. Its replies come back through OnEvent and fall to the default case, which
        /// forwards them to the system service. Other subcommands forward a DeviceIpScan request to
        /// the gateway it names, and any other first object returns ERR_INVALID_PARAMETER.
        /// </summary>
        private int Req_DeviceAutoScan(RequestObj ReqObj)
        {
            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.MEDIA_SERVER)
            {
                if (this.autoScanClient == null)
                {
                    this.autoScanClient = new AutoScanClient();
                    this.autoScanClient.deleOnEvent = new DeleOnEvent(this.OnEvent);
                }
                this.autoScanClient.Start(CHANNEL_TYPE.MEDIA_GATEWAY, 6000);
                return (int)RES_CODE.RES_OK;
            }
            else
            {
                DeviceIpScan ipScan = ReqObj.m_lstData[0] as DeviceIpScan;
                if (ipScan != null)
                {
                    return RequestEx(ref ReqObj, ipScan.m_MediaServerUuid);
                }
            }
            return (int)RES_CODE.ERR_INVALID_PARAMETER;
        }

        /// <summary>
        /// When bCheckSendFile is set, an upload whose file name matches one already waiting in the
        /// gateway's control-session queue is marked not to send the file again; the request is
        /// still sent. A missing gateway or control session returns ERR_NO_OBJECT with no reply.
        /// </summary>
        private int Req_SwUpload(ref RequestObj ReqObj, bool bCheckSendFile)
        {
            SwUpgrade upgrade = (SwUpgrade)ReqObj.m_lstData[0];
            if (bCheckSendFile == true)
            {
                BaseUnit mediaServer = null;
                BaseSession session = null;

                mediaServer = dataCenter.FindParentChannel(upgrade.Uuid, CHANNEL_TYPE.MEDIA_GATEWAY);
                if (mediaServer == null)
                {
                    return (int)RES_CODE.ERR_NO_OBJECT;    //Media Gateway is null
                }

                session = sessionCenter.GetSession(mediaServer.Uuid, SESSION_TYPE.CONTROL);
                if (session == null)
                {
                    return (int)RES_CODE.ERR_NO_OBJECT;
                }

                List<RequestObj> cachedObjects = ((ControlSession)session).PeekRequestQueue(REQ_TYPE.SW_UPLOAD);
                foreach (RequestObj obj in cachedObjects)
                {
                    SwUpgrade cahcedUpgrade = (SwUpgrade)obj.m_lstData[0];
                    if (upgrade.m_strFileName == cahcedUpgrade.m_strFileName)
                    {
                        upgrade.m_bIsSendFile = false;
                        break;
                    }
                }
            }

            return RequestEx(ref ReqObj, ((SwUpgrade)ReqObj.m_lstData[0]).Uuid);
        }

        /// <summary>
        /// A file or MD5 error from the gateway sends the same upload again with the file attached
        /// and the result reset to OK. This resend skips the duplicate check, so the file goes out
        /// even if another upload of it is queued, and the requester sees nothing of that failed
        /// reply. Other results go to the requester.
        /// </summary>
        private int Res_SwUpload(RequestObj ResObj)
        {
            if (ResObj.m_nResCode == RES_CODE.ERR_FW_UPLOAD_FILE || ResObj.m_nResCode == RES_CODE.ERR_FW_UPLOAD_FILE_MD5)
            {
                ((SwUpgrade)ResObj.m_lstData[0]).m_bIsSendFile = true;
                ResObj.m_nResCode = RES_CODE.RES_OK;
                return Req_SwUpload(ref ResObj, false);
            }
            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// Only a successful key reply becomes a SET_MEDIA_GATEWAY_RTSP_SESSION_KEYS event, keyed
        /// by the first data object's uuid; failures are dropped and still return RES_OK.
        /// </summary>
        private int Res_GetAllRtspSessionKey(RequestObj ResObj)
        {
            if (ResObj.m_nResCode == RES_CODE.RES_OK)
            {
                EventObj evtObj = new EventObj(EVENT_TYPE.SET_MEDIA_GATEWAY_RTSP_SESSION_KEYS);
                evtObj.m_Uuid = ResObj.m_lstData[0].Uuid;
                evtObj.m_lstData.Add(ResObj.m_lstData[0]);
                ISystemServiceSink.OnEvent(evtObj);
            }
            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// Only media server additions are forwarded; other add events end here with RES_OK.
        /// </summary>
        private int Evt_AddObject(EventObj EvtObj)
        {
            if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.MEDIA_SERVER)      //media
            {
                return ISystemServiceSink.OnEvent(EvtObj);
            }
            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// A recorder disconnect is forwarded once: the unit is set OFF and added to the event, and
        /// a later disconnect for a unit already OFF is logged and dropped. Unknown units, and
        /// subcommands other than recorder and media server, return RES_OK without forwarding.
        /// </summary>
        private int Evt_DeviceDisconnect(EventObj EvtObj)
        {
            if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.RECORDER)
            {
                BaseUnit unit = dataCenter.GetChannel(EvtObj.m_Uuid);
                if (unit == null)
                {
                    return (int)RES_CODE.RES_OK;
                }
                if (unit.Status == ENTITY_STATUS.OFF)
                {
                    logger.Infof("[{0}][LOG] Invalid Status of MediaServer - return (DISCONNECT -> DISCONNECT)", dataCenter.ModelType);
                    return (int)RES_CODE.RES_OK;
                }

                unit.Status = ENTITY_STATUS.OFF;
                EvtObj.m_lstData.Add(unit);

                return ISystemServiceSink.OnEvent(EvtObj);
            }
            else if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.MEDIA_SERVER)      //media
            {
                return ISystemServiceSink.OnEvent(EvtObj);
            }
            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// Registers the announced multicast stream under the stream's gateway. The event ends here
        /// and is not forwarded.
        /// </summary>
        public int Evt_MulticastInfo(EventObj EvtObj)
        {
            MulticastInfo multicastinfo = EvtObj.m_lstData[0] as MulticastInfo;
            if (multicastinfo == null)
            {
                return (int)RES_CODE.RES_OK;
            }

            BaseUnit mediaServer = null;
            mediaServer = dataCenter.FindParentChannel(multicastinfo.Uuid, CHANNEL_TYPE.MEDIA_GATEWAY);
            if (mediaServer == null)
            {
                return (int)RES_CODE.ERR_NO_OBJECT;    //Media Gateway is null
            }

            sessionCenter.AddMulticastSession(mediaServer.Uuid, multicastinfo.Uuid, multicastinfo.m_nProfile, multicastinfo.m_nMediaID,
                multicastinfo.m_strMulticastIP, multicastinfo.m_nMulticastPort, multicastinfo.m_nMulticastPort2);

            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// Forwards a log event only when its source uuid is in the current user group's site table
        /// or is a channel known to DataCenter. With no site table, or a first object that is not a
        /// Log, the event is dropped with RES_OK.
        /// </summary>
        public int Evt_Log(EventObj EvtObj)
        {
            Log loginfo = EvtObj.m_lstData[0] as Log;
            if (loginfo == null)
                return (int)RES_CODE.RES_OK;

            bool bFind = false;

            SiteTable siteTable = dataCenter.GetSiteTable(dataCenter.UserGroupUuid);
            if (siteTable == null)
                return (int)RES_CODE.RES_OK;

            int find = siteTable.List.FindIndex(x => x.m_Uuid == loginfo.Uuid);
            if (find > -1)
                bFind = true;

            else if (dataCenter.GetChannel(loginfo.Uuid) != null)
                bFind = true;

            if (bFind == true)
                return ISystemServiceSink.OnEvent(EvtObj);

            return (int)RES_CODE.RES_OK;
        }

        /// <summary>
        /// A gateway with no control session counts as not connected.
        /// </summary>
        private bool IsConnectedMediaGateway(Guid mg_uuid)
        {
            ControlSession ctrlSession = (ControlSession)sessionCenter.GetSession(mg_uuid, SESSION_TYPE.CONTROL);
            if (ctrlSession == null)
            {
                return false;
            }

            return ctrlSession.IsConnected;
        }

        /// <summary>
        /// Starts a new TCP login to the gateway when its control session is neither connected nor
        /// connecting; a connected or connecting session is left alone, and true is returned. False
        /// means no such gateway, no control session, or no federation site for the gateway's
        /// system. In that last case the session has already been disconnected.
        /// </summary>
        private bool ApplyMediaGatewayAssignment(Guid mg_uuid)
        {
            MediaGateway mg = dataCenter.GetChannel(mg_uuid) as MediaGateway;
            if (mg == null)
            {
                return false;
            }

            ControlSession ctrlSession = (ControlSession)sessionCenter.GetSession(mg.Uuid, SESSION_TYPE.CONTROL);
            if (ctrlSession == null)
            {
                return false;
            }

            logger.Infof("[INFO] MediaService.ApplyMediaGatewayAssignment : MG Guid: {0}, IP : {1}, FailoverStatus : {2}, UseFailover : {3}, [{4}]",
                mg.Uuid, mg.PeerAddress, mg.FailoverStatus, mg.UseFailOver, dataCenter.ModelType);

            if ((ctrlSession.IsConnected == false) && (ctrlSession.RemoteStatus != SESSION_STAT.STAT_CONNECTING))
            {
                ctrlSession.DisConnect();

                FederationSiteInfo siteInfo = dataCenter.GetFederationUnit(mg.SystemUuid) as FederationSiteInfo;

                if (siteInfo == null)
                {
                    return false;
                }

                // These values go into the session's login info and also stay in the fields, where
                // Res_LogIn later compares domainVersion to choose the reply layout; a null
                // version is stored as empty.
                domainGuid = siteInfo.m_MgmtUuid.ToString();
                domainVersion = siteInfo.domainVersion;

                if (domainVersion == null)
                {
                    domainVersion = string.Empty;
                }

                // The protocol is set back to TCP even if an earlier login switched the session to
                // SSL; Res_LogIn switches it again when the gateway asks for SSL.
                ctrlSession.nProtocolType = PROTOCOL_TYPE.TCP;

                ctrlSession.SetLogInInfo(domainGuid, "", domainVersion);

                ctrlSession.Connect(ctrlSession.GetAddress(), (ushort)ctrlSession.nPort);
            }
            return true;
        }
    }
}
