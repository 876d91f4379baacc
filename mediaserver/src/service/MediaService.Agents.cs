/*
 * Keeps this server's media agents and RTP multicast sessions, and routes media requests,
 * responses, events and frames to them. Agents live in agentsByID, keyed by agent ID.
 * agentIDsByCamera is a second index from an agent's channelID to its agent IDs, and insert and
 * removeBy keep the two in step. Request handlers create or find an agent and hand the work to it.
 * Response and event handlers find the agent from the ID carried in the message, and non-flush
 * agents are dropped once their close completes. init must run before the multicast address
 * helpers, because it seeds the first address and creates the reserved-address list. stop closes
 * the sessions, waits for the timer callback to finish, then removes every agent.
 */
using DllSystemMan;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.Network;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.json;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using mediaserver.service.media;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Control = RENSATO.SSM.Libraries.DataStructure.Control;
using IManager = RENSATO.SSM.Libraries.DataStructure.IManager;

namespace mediaserver.service
{
    /// <summary>
    /// Media Service
    /// </summary>
    public partial class MediaService
    {
        /// <summary>
        /// RTP multicast sessions keyed by a string. resMediaOpen looks a session up by "&lt;camera
        /// UUID&gt;_&lt;profile&gt;". Logout removes a session by its VideoKey once its reference
        /// count reaches zero.
        /// </summary>
        private ConcurrentDictionary<string, RtpMediaSession> _sessions = new ConcurrentDictionary<string, RtpMediaSession>();
        /// <summary>
        /// Primary agent table keyed by agent ID. Lookups by ID, token, device or camera all
        /// resolve through this map.
        /// </summary>
        private ConcurrentDictionary<uint, MediaAgent> agentsByID = new ConcurrentDictionary<uint, MediaAgent>();
        /// <summary>
        /// Secondary index from an agent's channelID to the IDs of its agents. findByCameraID
        /// resolves the IDs through agentsByID and skips any that are gone. The inner lists are
        /// plain List&lt;uint&gt;, changed in place by insert and removeBy.
        /// </summary>
        private ConcurrentDictionary<Guid, List<uint>> agentIDsByCamera = new ConcurrentDictionary<Guid, List<uint>>();
        /// <summary>
        /// The last multicast address handed out by getNextIP. It stays null until the first call,
        /// which therefore returns the configured start address.
        /// </summary>
        private String currentMulticastIP = null;
        private int currentMulticastPort;

        /// <summary>
        /// One-shot timer created by init. stop disposes it and waits for any running callback
        /// before clearing it.
        /// </summary>
        private Timer _timer = null;
        /// <summary>
        /// Multicast addresses currently reserved through isValidIP and released through removeIP.
        /// init creates the list, so both helpers need init to have run.
        /// </summary>
        private List<string> _ips = null;
        /// <summary>
        /// System manager passed to init. It is used to complete responses, forward requests to
        /// other managers and raise events.
        /// </summary>
        private IManager.IBaseMan _system_man = null;
        private mediaserver.weldelor.log.Log log;

        public MediaService()
        {
            // Logger keyed by the runtime type of this instance.
            this.log = mediaserver.weldelor.log.Logs.GET(GetType());
        }

        /// <summary>
        /// 시작
        /// </summary>
        public void start()
        {
        }

        /// <summary>
        /// 멈춤
        /// </summary>
        public void stop()
        {
            // All steps share one try block. An exception while closing a session skips the
            // remaining closes and the timer disposal. The finally block still drops the timer and
            // removes every agent.
            try
            {
                // Sessions are closed but not disposed here; the dictionary is cleared right after
                // the loop.
                foreach (RtpMediaSession rs in _sessions.Values)
                {
                    rs.Close();
                }

                _sessions.Clear();

                if (null != _timer)
                {
                    // Timer.Dispose(WaitHandle) signals the handle once all queued callbacks have
                    // finished. WaitOne therefore blocks until no timer callback can still be
                    // running when the agents are torn down in finally.
                    WaitHandle waitHandle = new System.Threading.AutoResetEvent(false);
                    _timer.Dispose(waitHandle);
                    waitHandle.WaitOne();
                    waitHandle.Dispose();
                    waitHandle = null;


                }
            }
            catch (System.Exception t)
            {
                log.exception(t);
            }
            finally
            {
                _timer = null;
                // Agents are removed here without raising media-closed events.
                removeAgentAll();
            }
        }

        /// <summary>
        /// 초기화
        /// </summary>
        /// <param name="system_man"> System Manager </param>
        public void init(IManager.IBaseMan system_man )
        {
            // Stored first, so the timer callback and later requests can reach the system manager.
            _system_man = system_man;
            // A period of 0 makes the timer fire onMediaCheck only once, ten seconds after init,
            // with this service as the state object.
            _timer = new System.Threading.Timer(onMediaCheck, this, 10000, 0);
            // Called for its side effect. currentMulticastIP is still null at this point, so the
            // call sets it to the configured start address and reads the multicast port from
            // configuration.
            getNextIP();

            // Each init builds a new list, so addresses reserved before an earlier init are
            // forgotten.
            _ips = new List<string>();
        }

        /// <summary>
        /// 디바이스 ID 에 해당되는 미디어 에이전트 목록 찾기
        /// </summary>
        /// <param name="device_id"> 디바이스 ID </param>
        /// <returns> 미디어 에이전트 목록 </returns>
        public List<MediaAgent> findByDeviceID(Guid device_id)
        {
            // Linear scan that matches componentID against the device ID. It returns an empty list
            // rather than null when nothing matches.
            List<MediaAgent> result = new List<MediaAgent>();

            foreach (MediaAgent a in this.agentsByID.Values)
            {
                if (a.componentID == device_id)
                {
                    result.Add(a);
                }
            }

            return result;
        }

        /// <summary>
        /// 디바이스 ID 에 해당되는 미디어 에이전트 목록 제거
        /// </summary>
        /// <param name="device_id"> 디바이스 ID </param>
        /// <param name="is_notify_event"> 이벤트 알림 여부 </param>
        public void removeByDeviceID(Guid device_id, Boolean is_notify_event)
        {
            // findByDeviceID does not return null, so the check only guards the loop. Each agent
            // is removed by ID, which updates both indexes.
            List<MediaAgent> agents = this.findByDeviceID(device_id);

            if (null != agents)
            {
                foreach (MediaAgent a in agents)
                {
                    this.removeAgent(a.agentID, is_notify_event);
                }
            }
        }

        /// <summary>
        /// 카메라 ID 에 해당되는 미디어 에이전트 목록 제거
        /// </summary>
        /// <param name="camera_id"> 카메라 ID </param>
        /// <param name="is_notify_event"> 이벤트 알림 여부 </param>
        public void removeByCameraID(Guid camera_id, Boolean is_notify_event)
        {
            // findByCameraID returns null when the camera has no entry in the index; the check
            // below handles that case.
            List<MediaAgent> agents = this.findByCameraID(camera_id);
            if (null != agents)
            {
                foreach (MediaAgent a in agents)
                {
                    this.removeAgent(a.agentID, is_notify_event);
                }
            }
        }

        /// <summary>
        /// 에이전트 제거
        /// </summary>
        /// <param name="agent_id"> 미디어 에이전트 ID </param>
        /// <param name="is_notify_event"> 이벤트 알림 여부 </param>
        public int removeAgent(uint agent_id, Boolean is_notify_event)
        {
            // The agent is fetched before removeBy detaches it from both indexes. The detach runs
            // even for an unknown ID. The method returns -1 for an unknown ID and 0 otherwise.
            MediaAgent agent = findByAgentID(agent_id);

            this.removeBy(agent_id);
            if (null == agent)
            {
                return -1;
            }
            else if (agent.m_bMediaOpened)
            {
                // For an opened agent, MEDIA_CLOSED is raised only when asked. Then one
                // RES_MEDIA_CLOSE is sent per token, carrying the token's protocol and media ID
                // with the agent's identity, through the agent with false as the second argument.
                if (is_notify_event)
                {
                    agent.evtMediaEvent(EVENT_TYPE.MEDIA_CLOSED);
                }
                

                // The loop runs over copied_tokens, so the close calls can change the agent's
                // tokens without disturbing the iteration.
                foreach (MediaToken t in agent.copied_tokens())
                {
                    RequestObj ro = new RequestObj();
                    MediaReq mediaReq = new MediaReq();
                    ro.m_nCommand = REQ_TYPE.RES_MEDIA_CLOSE;
                    ro.m_nSeqID = CommUtil.GetNextSeqID();
                    mediaReq.m_nStreamType = agent.streamType;
                    mediaReq.m_nPtclType = t.protocolType;
                    mediaReq.m_nAgentMID = agent.agentID;
                    mediaReq.m_nMediaID = t.mediaID;
                    mediaReq.ParentUuid = agent.componentID;
                    mediaReq.Uuid = agent.channelID;
                    mediaReq.m_nProfile = agent.profileID;
                    ro.m_lstData.Add(mediaReq);
                    agent.reqMediaClose(ro, false);
                }
            }


            // Tokens are cleared and the agent is disposed whether or not its media was open.
            agent.removeAll();
            agent.Dispose();

            return 0;
        }

        /// <summary>
        /// 모든 에이전트 제거
        /// </summary>
        public void removeAgentAll()
        {
            // Works on a snapshot of the values, because removeAgent changes agentsByID during the
            // loop.
            List<MediaAgent> agents = new List<MediaAgent>(this.agentsByID.Values);

            foreach (MediaAgent o in agents)
            {
                if (null != o)
                {
                    uint key = o.agentID;
                    // An agent whose ID is 0 is skipped and stays in the map.
                    if (key != 0)
                    {
                        this.removeAgent(key, false);
                    }
                }
            }
        }

        /// <summary>
        /// 대화 상태 변경
        /// </summary>
        /// <param name="req"> 요청 객체 </param>
        public int changeTalkStatus(RequestObj req)
        {
            // The first item of m_lstData is cast to MediaTalkCtrl. Only the first entry of its
            // m_lstEntry list is read anywhere in this method.
            Control.MediaTalkCtrl talkCtrl = (Control.MediaTalkCtrl)req.m_lstData[0];
            if (null != talkCtrl)
            {
                // A non-zero media ID targets an existing token. Every agent holding that token
                // gets isTalk set to whether the control is START_TALK. Example: STOP_TALK for
                // media ID 7 clears isTalk on the token with ID 7 in whichever agent holds it.
                if (talkCtrl.m_lstEntry[0].m_nMediaID != 0)
                {
                    foreach (MediaAgent agent in new List<MediaAgent>(this.agentsByID.Values))
                    {
                        MediaToken token = agent.findByMediaID(talkCtrl.m_lstEntry[0].m_nMediaID);
                        if (null != token)
                        {
                            token.isTalk = talkCtrl.m_nControl == MEDIA_CONTROL.START_TALK;
                        }
                        else if (agent.channelID == talkCtrl.m_lstEntry[0].m_Uuid)
                        {
                            this.log.error($"[ERROR] changeTalkStatus : Media Token Talk Status(OFF) Change Failed - token Is null, CamUuid({talkCtrl.m_lstEntry[0].m_Uuid}) MID({talkCtrl.m_lstEntry[0].m_nMediaID}) - Try Delete Token (MID : 0)");
                            // An agent of the same camera without the token loses its media ID 0
                            // token.
                            agent.removeByMediaID(0);
                        }
                    }
                }
                else
                {
                    // A media ID of 0 marks talk with no stream token. START_TALK builds a flush
                    // RTSP request for the camera and profile, gets an agent from createAgent with
                    // 0 as the second argument, and inserts a token flagged as talking.
                    if (talkCtrl.m_nControl == MEDIA_CONTROL.START_TALK)
                    {
                        MediaReq mediaReq = new MediaReq();
                        mediaReq.ParentUuid = talkCtrl.m_lstEntry[0].m_ParentUuid;
                        mediaReq.Uuid = talkCtrl.m_lstEntry[0].m_Uuid;
                        mediaReq.m_nProfile = talkCtrl.m_lstEntry[0].m_nProfile;
                        mediaReq.m_nStreamType = STREAM_TYPE.STREAM_FLUSH;
                        mediaReq.m_nPtclType = MEDIA_PROTOCOL_TYPE.RTP_RTSP;

                        MediaAgent mediaAgent = this.createAgent(mediaReq, 0, false);


                        Guid parentUuid = mediaReq.ParentUuid;
                        Guid uuid = mediaReq.Uuid;

                        // The token is built from the request's camera UUID, parent UUID and
                        // profile. It is stamped with the requester's session ID, so
                        // reqLogOutSession can later find it.
                        MediaToken token = new MediaToken(_system_man, uuid, parentUuid, (int)mediaReq.m_nProfile);

                        token.sessionID = req.m_nSessID;
                        token._componentUuid = talkCtrl.m_lstEntry[0].m_ParentUuid;
                        token._cameraUuid = talkCtrl.m_lstEntry[0].m_Uuid;
                        token.mediaID = talkCtrl.m_lstEntry[0].m_nMediaID;
                        token._profileNum = (int)talkCtrl.m_lstEntry[0].m_nProfile;

                        token.isTalk = true;

                        mediaAgent.insert(token);
                    }
                    else
                    {
                        // Stopping talk with media ID 0 looks up the flush agent for the camera
                        // and profile. The media-ID-0 token has its flag cleared and is then
                        // removed, so it exists only while talk is on.
                        MediaAgent agent = this.findBy(talkCtrl.m_lstEntry[0].m_Uuid, talkCtrl.m_lstEntry[0].m_nProfile, STREAM_TYPE.STREAM_FLUSH);
                        if (null != agent)
                        {
                            MediaToken token = agent.findByMediaID(talkCtrl.m_lstEntry[0].m_nMediaID);
                            if (null != token)
                            {
                                token.isTalk = false;
                                this.log.info($"[INFO] changeTalkStatus : Changed Media Token Talk Status(OFF) -> CamUuid({talkCtrl.m_lstEntry[0].m_Uuid}) Mid({talkCtrl.m_lstEntry[0].m_nMediaID})");
                                if (talkCtrl.m_lstEntry[0].m_nMediaID == 0)
                                {
                                    agent.removeByMediaID(0);
                                }
                            }
                            else
                            {
                                this.log.error($"[ERROR] changeTalkStatus : Media Token Talk Status(OFF) Change Failed - token Is null, CamUuid({talkCtrl.m_lstEntry[0].m_Uuid}) MID({talkCtrl.m_lstEntry[0].m_nMediaID})");
                            }
                        }
                        else
                        {
                            this.log.error($"[ERROR] changeTalkStatus : Media Token Talk Status(OFF) Change Failed - agent Is null, CamUuid({talkCtrl.m_lstEntry[0].m_Uuid}) MID({talkCtrl.m_lstEntry[0].m_nMediaID})");
                        }
                    }
                }

                // On START_TALK, in either branch, the channel named by talkCtrl.Uuid is appended
                // to the request data after the control object. A missing channel is only logged.
                // The method returns 0 in every case.
                if (talkCtrl.m_nControl == MEDIA_CONTROL.START_TALK)
                {
                    Guid camera_id = talkCtrl.Uuid;
                    BaseChannel channel = (BaseChannel)((DataCenter)Units.inst()).GetChannel(camera_id);
                    if (null != channel)
                    {
                        req.m_lstData.Add(channel);
                    }
                    else
                    {
                        this.log.debugf("[ERROR] MediaProvider.ChangeTalkStatus : camChannel(UUID={0}) == null", talkCtrl.Uuid);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Removes the media-ID-0 talk token from each agent whose componentID equals the
        /// component's UUID. Exceptions are logged, and 0 is returned regardless.
        /// </summary>
        public int clearTalkStatus(BaseComponent component)
        {
            Guid uuid = component.Uuid;

            List<MediaAgent> agents = this.findByDeviceID(uuid);

            try
            {
                foreach (MediaAgent o in agents)
                {
                    o.removeByMediaID(0);

                    Guid cam_uuid = o.Uuid;

                    this.log.info($"[INFO] clearTalkStatus : Delete Media Token -> CamUuid({cam_uuid}) Mid(0)");
                }
            }
            catch (System.Exception t)
            {
                this.log.exception(t);
            }

            return 0;
        }

        /// <summary>
        /// Updates the view mode only on agents whose profile matches the changed profile; agents
        /// of other profiles keep their mode. The lookup goes through findByDeviceID, so the camera
        /// UUID is matched against each agent's componentID.
        /// </summary>
        public int changeCropSetting(Camera camera, Control.VideoProfileInfo profile, Control.VideoInfo video)
        {
            Guid uuid = camera.Uuid;

            List<MediaAgent> agents = this.findByDeviceID(uuid);

            try
            {
                foreach (MediaAgent agent in agents)
                {
                    if (agent.profileID != profile.m_nProfile)
                    {
                        continue;
                    }
                    agent.m_nViewMode = profile.m_nCameraViewMode;
                    // m_nCurrentCodecID is used as a 1-based index: codec ID 2 reads list index 1.
                    // A crop mode of 1 overrides the profile's mode with PTZ_MODE. An out-of-range
                    // ID throws, and the catch below logs it.
                    if (video.m_lstCodecInfo[video.m_nCurrentCodecID - 1].m_nCropMode == 1)
                    {
                        agent.m_nViewMode = CAMERA_VIEW_MODE.PTZ_MODE;
                    }
                }
            }
            catch (System.Exception t)
            {
                this.log.exception(t);
            }

            return 0;
        }

        /// <summary>
        /// Acts only on units of CAM_TYPE and, for each such camera, only on flush agents. Other
        /// objects and stream types are ignored, and the method returns 0.
        /// </summary>
        public int changeMediaStatus(List<BaseObject> cameras, EVENT_TYPE event_type)
        {
            RequestObj ro = null;

            foreach (BaseObject u in cameras)
            {
                if ((u.DataType == BaseObject.ObjectType.Unit) && (((Unit)u).ChannelType == CHANNEL_TYPE.CAM_TYPE))
                {
                    Guid uuid = ((Camera)u).Uuid;

                    List<MediaAgent> agents = this.findByCameraID(uuid);
                    if (agents != null)
                    {
                        foreach (MediaAgent agent in agents)
                        {
                            if (agent.streamType == STREAM_TYPE.STREAM_FLUSH)
                            {
                                ro = new RequestObj();

                                MediaReq mediaReq = new MediaReq();
                                mediaReq.ParentUuid = agent.componentID;
                                mediaReq.Uuid = agent.channelID;
                                mediaReq.m_nProfile = agent.profileID;
                                mediaReq.m_nAgentMID = agent.agentID;
                                mediaReq.m_nStreamType = agent.streamType;

                                // Connect reopens a flush agent only if it still has tokens.
                                // Disconnect or an operation-mode change closes it only if its
                                // media is open, passing true to reqMediaClose. Any other event
                                // type builds a request and does nothing with it.
                                if (event_type == EVENT_TYPE.DEVICE_CONNECT)
                                {
                                    if (!agent.isEmpty())
                                    {
                                        ro.m_nCommand = REQ_TYPE.REQ_MEDIA_OPEN;
                                        ro.m_nSubCommand = SUB_REQ_TYPE.REC_MEDIA_OPEN;
                                        ro.m_nSeqID = CommUtil.GetNextSeqID();
                                        ro.m_nParam = 1;
                                        ro.m_lstData.Add(mediaReq);
                                        agent.reqMediaOpen(ref ro);
                                    }
                                }
                                else if ((event_type == EVENT_TYPE.DEVICE_DISCONNECT) || (event_type == EVENT_TYPE.DEVICE_OPERATION_MODE_CHANGED))
                                {
                                    if (agent.m_bMediaOpened)
                                    {
                                        ro.m_nCommand = REQ_TYPE.RES_MEDIA_CLOSE;
                                        ro.m_nSubCommand = SUB_REQ_TYPE.REC_MEDIA_OPEN;
                                        ro.m_nSeqID = CommUtil.GetNextSeqID();
                                        ro.m_nParam = 1;
                                        ro.m_lstData.Add(mediaReq);
                                        agent.reqMediaClose(ro, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 로그아웃 세션 요청
        /// </summary>
        /// <param name="req"> 요청 객체 </param>
        public int reqLogOutSession(ref RequestObj req)
        {
            // Logout first closes every token owned by the session across all agents. It then
            // releases the RTP multicast sessions that the session referenced.
            RequestObj ro = null;

            // Works on a snapshot of the agents, since the close calls below can remove agents
            // from the map.
            foreach (MediaAgent agent in new List<MediaAgent>(this.agentsByID.Values))
            {
                foreach (MediaToken t in agent.findBySessionID(req.m_nSessID))
                {
                    ro = new RequestObj(REQ_TYPE.RES_MEDIA_CLOSE);
                    MediaReq mediaReq = new MediaReq();
                    ro.m_nSessID = req.m_nSessID;
                    ro.m_nSeqID = CommUtil.GetNextSeqID();
                    mediaReq.Uuid = agent.channelID;
                    mediaReq.m_nProfile = agent.profileID;
                    mediaReq.m_nMediaID = t.mediaID;
                    mediaReq.m_nStreamType = t.streamType;
                    mediaReq.m_nPtclType = t.protocolType;
                    ro.m_lstData.Add(mediaReq);
                    this.reqMediaClose(ro);

                    // Only flush tokens that use UDP multicast are also sent to the network
                    // manager, reusing the same close request object.
                    if (t.streamType == STREAM_TYPE.STREAM_FLUSH && t.protocolType == MEDIA_PROTOCOL_TYPE.RTP_UDP_MULTICAST)
                    {
                        this._system_man.RequestEx(ref ro, MAN_TYPE.MAN_NET);
                    }

                    // A token still marked as talking gets a STOP_TALK control for its camera,
                    // profile, media ID and component. The control is sent to the dealer manager
                    // on behalf of the session that is logging out.
                    if (t.isTalk)
                    {
                        RequestObj talkReq = new RequestObj(REQ_TYPE.RES_MEDIA_CONTROL);
                        Control.MediaTalkCtrl talkCtrl = new Control.MediaTalkCtrl();
                        talkReq.m_nSessID = req.m_nSessID;
                        talkReq.m_nSeqID = CommUtil.GetNextSeqID();
                        talkCtrl.Uuid = agent.channelID;
                        talkCtrl.m_lstEntry.Add(new Control.MediaTalkCtrl.TalkEntry(agent.channelID, agent.profileID, t.mediaID, agent.componentID));
                        talkCtrl.m_nControl = MEDIA_CONTROL.STOP_TALK;
                        talkReq.m_lstData.Add(talkCtrl);
                        _system_man.RequestEx(ref talkReq, MAN_TYPE.MAN_DEALER);
                    }
                }
            }

            List<String> delKeys = new List<String>();
            RtpMediaSession sess = null;
            foreach (KeyValuePair<String, RtpMediaSession> kvp in _sessions)
            {
                sess = kvp.Value;

                // Each session keeps a reference count per client session, and logout decrements
                // it. At zero, the session's multicast address is released for reuse, the session
                // is closed, and a multicast flush close is sent to the system manager with the
                // session's stored agent and media IDs.
                if (sess.IsExistSession(req.m_nSessID))
                {
                    sess.DecreaseRefCount(req.m_nSessID);

                    if (sess.SessionCount() == 0)
                    {
                        this.log.debugf("LOG_OUT_SESSION RtpMediaSession Close() SessID({0}), CamUID({1}) VideoUID({2}), MediaID({3})", req.m_nSessID, sess.CameraUID, sess.VideoUID, sess.MediaID);

                        removeIP(sess.m_strMulticastIP);

                        sess.Close();
                        MediaReq mediaReq = new MediaReq();
                        mediaReq.m_nMediaID = sess.MediaID;
                        mediaReq.m_nProfile = sess.VideoUID;
                        mediaReq.Uuid = sess.Uuid;
                        mediaReq.m_nStreamType = STREAM_TYPE.STREAM_FLUSH;
                        mediaReq.m_nPtclType = MEDIA_PROTOCOL_TYPE.RTP_UDP_MULTICAST;
                        mediaReq.m_nAgentMID = sess.AgentMID;
                        RequestObj closeReq = new RequestObj(REQ_TYPE.RES_MEDIA_CLOSE);
                        closeReq.m_lstData.Add(mediaReq);
                        this._system_man.Request(ref closeReq);

                        // Keys are collected during the enumeration and removed in a second pass.
                        // TryRemove ignores a key that is already gone, and removed sessions are
                        // disposed.
                        delKeys.Add(sess.VideoKey);
                    }
                }
            }

            foreach (String deletedKey in delKeys)
            {
                RtpMediaSession deletedSession = null;
                if (this._sessions.TryRemove(deletedKey, out deletedSession))
                {
                    if (deletedSession != null)
                    {
                        deletedSession.Dispose();
                    }

                    deletedSession = null;
                }
            }

            return 0;
        }

        /// <summary>
        /// 미디어 열기 응답
        /// </summary>
        /// <param name="res"> 응답 객체 </param>
        public int resMediaOpen(RequestObj res)
        {
            // Empty data returns -1 with no response. Otherwise the first item must be the
            // MediaReq whose m_nAgentMID names the agent.
            if (res.m_lstData.Count == 0)
            {
                return -1;
            }

            MediaReq mediaReq = (MediaReq)res.m_lstData[0];
            MediaAgent agent = this.findByAgentID(mediaReq.m_nAgentMID);
            if (null == agent)
            {
                // Unknown agent: the response is completed with VIDEO_STREAM_NOT_FOUND and that
                // result is returned.
                res.m_nResCode = RES_CODE.VIDEO_STREAM_NOT_FOUND;
                return res.onResponseEx(_system_man);
            }
            agent.resMediaOpen(res);
            Guid id = mediaReq.Uuid;
            // If the camera channel is found, it is appended after the MediaReq so the response
            // carries both.
            Unit camUnit = ((DataCenter)Units.inst()).GetChannel(id);
            if (null != camUnit)
            {
                res.m_lstData.Add(camUnit);
            }

            if (agent.streamType == STREAM_TYPE.STREAM_FLUSH)
            {
                // For flush agents, a USE_RTP_UDP_MULTICAST result raises an RTP_UDP_MULTICAST
                // event for the agent's channel.
                if (res.m_nResCode == RES_CODE.USE_RTP_UDP_MULTICAST)
                {
                    EventObj evt = new EventObj(EVENT_TYPE.RTP_UDP_MULTICAST);
                    evt.m_Uuid = agent.channelID;
                    this._system_man.OnEvent(evt);

                }

                if (mediaReq.m_nPtclType == MEDIA_PROTOCOL_TYPE.RTP_UDP_MULTICAST)
                {
                    this.log.debugf("[RES2] CMD({0}) Multicast, CamUID({1}), VideoUID({2}), AgentMID({3}), MediaID({4}), MulticastIP({5}), Port({6})", res.m_nCommand, mediaReq.Uuid.ToString(), mediaReq.m_nProfile, mediaReq.m_nAgentMID, mediaReq.m_nMediaID, mediaReq.m_strMulticastIP, mediaReq.m_nMulticastPort);

                    // The key has the form "<camera UUID>_<profile>"; for example, profile 2 gives
                    // "<uuid>_2". An existing session under that key takes this response's agent
                    // and media IDs, which logout later uses to close it.
                    String key = String.Format("{0}_{1}", mediaReq.Uuid.ToString(), mediaReq.m_nProfile);
                    if (_sessions.ContainsKey(key))
                    {
                        RtpMediaSession sess = _sessions[key];
                        if (null != sess)
                        {
                            sess.AgentMID = mediaReq.m_nAgentMID;
                            sess.MediaID = mediaReq.m_nMediaID;
                        }
                    }
                }
            }
            else
            {
                // For non-flush agents, a failed open is undone at once by a close sent through
                // the agent with false as the second argument.
                if (res.m_nResCode != RES_CODE.OK)
                {
                    RequestObj req = new RequestObj(REQ_TYPE.RES_MEDIA_CLOSE);
                    req.m_nSeqID = CommUtil.GetNextSeqID();
                    req.m_lstData.Add(mediaReq);
                    agent.reqMediaClose(req, false);
                }
            }

            return 0;
        }

        /// <summary>
        /// 미디어 닫기 응답
        /// </summary>
        /// <param name="res"> 응답 객체 </param>
        public int resMediaClose(RequestObj res)
        {
            // Empty data returns -1 with no response sent.
            if (res.m_lstData.Count == 0)
            {
                return -1;
            }
            MediaReq mediaReq = (MediaReq)res.m_lstData[0];
            MediaAgent agent = findByAgentID(mediaReq.m_nAgentMID);

            // Unknown agent: the response is completed without changing its result code.
            if (agent == null)
            {
                return res.onResponseEx(_system_man);
            }
            // The agent's own close result is what this method returns. Non-flush agents are then
            // removed from both indexes; flush agents stay registered.
            int n = agent.resMediaClose(res);
            if (agent.streamType != STREAM_TYPE.STREAM_FLUSH)
            {
                this.removeAgent(mediaReq.m_nAgentMID, false);
            }

            RequestObj req = null;
            // A close with sub-command REC_MEDIA_CLOSE that leaves tokens on the agent is followed
            // by a reopen with the same MediaReq. The reopen uses the agent reference fetched
            // before any removal.
            if ((res.m_nSubCommand == SUB_REQ_TYPE.REC_MEDIA_CLOSE) && !agent.isEmpty())
            {
                req = new RequestObj(REQ_TYPE.REQ_MEDIA_OPEN, SUB_REQ_TYPE.REC_MEDIA_CLOSE);
                req.m_nSeqID = CommUtil.GetNextSeqID();
                req.m_nParam = 1;
                req.m_lstData.Add(mediaReq);
                agent.reqMediaOpen(ref req);
            }
            return n;
        }

        /// <summary>
        /// 메타이미지 열기 요청
        /// </summary>
        /// <param name="req"> 요청 객체 </param>
        public int reqMetadataOpen(ref RequestObj req)
        {
            // Empty data returns -1 with no response.
            if (req.m_lstData.Count == 0)
            {
                return -1;
            }
            MediaReq mediaReq = (MediaReq)req.m_lstData[0];
            Guid uuid = mediaReq.Uuid;

            Unit camUnit = ((DataCenter)Units.inst()).GetChannel(uuid);

            // The requested UUID must resolve to a META_TYPE channel whose parent device also
            // resolves. Otherwise the request is completed with COMMON_ERROR.
            if (null != camUnit && camUnit.ChannelType == CHANNEL_TYPE.META_TYPE)
            {
                Guid deviceUuid = camUnit.ParentUuid;
                Unit devUnit = ((DataCenter)Units.inst()).GetChannel(deviceUuid);
                if (null == devUnit)
                {
                    req.m_nResCode = RES_CODE.COMMON_ERROR;
                    return req.onResponseEx(_system_man);
                }

                // isSvrEnc is true when the parent device is the recording server itself; the flag
                // is passed on to createAgent.
                bool isSvrEnc = (devUnit.Uuid == GlobalValue.RecordingServerUuid);

                Guid camUuid = camUnit.ParentUuid;
                // MediaReq.ParentUuid is overwritten with the metadata channel's parent UUID
                // before the agent is created.
                mediaReq.ParentUuid = camUuid;

                req.m_lstData.Add(camUnit);

                // A media ID of 0 is replaced by a new one from MediaUtil, so the agent always
                // receives a non-zero media ID.
                if (mediaReq.m_nMediaID == 0)
                {
                    mediaReq.m_nMediaID = MediaUtil.getNextMediaID();
                }

                MediaAgent agent;
                // Flush requests pass 0 as createAgent's second argument; other stream types pass
                // the media ID.
                if (mediaReq.m_nStreamType == STREAM_TYPE.STREAM_FLUSH)
                {
                    agent = createAgent(mediaReq, 0, isSvrEnc);
                }
                else
                {
                    agent = createAgent(mediaReq, mediaReq.m_nMediaID, isSvrEnc);
                }


                // The agent ID is written back into the request, so the later response can be
                // routed by findByAgentID.
                mediaReq.m_nAgentMID = agent.agentID;

                // Marks the agent so that onMedia skips the metadata hand-off used for video
                // agents.
                agent.m_bMetadataAgent = true;

                return agent.reqMetadataOpen(ref req);
            }
            else
            {
                req.m_nResCode = RES_CODE.COMMON_ERROR;
                return req.onResponseEx(_system_man);
            }
        }

        /// <summary>
        /// 메타이미지 열기 응답
        /// </summary>
        /// <param name="res"> 응답 객체 </param>
        public int resMetadataOpen(RequestObj res)
        {
            if (res.m_lstData.Count == 0)
            {
                return -1;
            }
            MediaReq mediaReq = (MediaReq)res.m_lstData[0];

            Guid uuid = mediaReq.Uuid;

            // The channel lookup result is appended to the response below even when it is null.
            Unit camUnit = ((DataCenter)Units.inst()).GetChannel(uuid);

            MediaAgent agent = this.findByAgentID(mediaReq.m_nAgentMID);

            if (agent == null)
            {
                res.m_nResCode = RES_CODE.VIDEO_STREAM_NOT_FOUND;
                return res.onResponseEx(_system_man);
            }

            agent.resMetadataOpen(res);


            res.m_lstData.Add(camUnit);

            // Flush agents stop here whatever the result code. A non-flush agent whose open failed
            // is closed through resMetadataClose with a new RES_METADATA_CLOSE request.
            if (agent.streamType == STREAM_TYPE.STREAM_FLUSH)
            {
                return 0;
            }

            if (res.m_nResCode != RES_CODE.OK)
            {
                RequestObj req = new RequestObj(REQ_TYPE.RES_METADATA_CLOSE);
                req.m_nSeqID = CommUtil.GetNextSeqID();
                req.m_lstData.Add(mediaReq);
                agent.resMetadataClose(req, false);
            }

            return 0;
        }

        /// <summary>
        /// 메타이미지 닫기 응답
        /// </summary>
        /// <param name="res"> 응답 객체 </param>
        public int resMetadataClose(RequestObj res)
        {
            if (res.m_lstData.Count == 0)
            {
                return -1;
            }

            MediaReq mediaReq = (MediaReq)res.m_lstData[0];
            MediaAgent agent = findByAgentID(mediaReq.m_nAgentMID);

            if (agent == null)
            {
                return res.onResponseEx(_system_man);
            }
            // Works like resMediaClose without the reopen step. The agent's result is returned,
            // and non-flush agents are removed after their close.
            int n = agent.resMetadataClose(res);
            if (agent.streamType != STREAM_TYPE.STREAM_FLUSH)
            {
                this.removeAgent(mediaReq.m_nAgentMID, false);
            }
            return n;
        }

        /// <summary>
        /// 미디어 제어 요청
        /// </summary>
        /// <param name="req"> 요청 객체 </param>
        public int reqMediaControl(RequestObj req)
        {
            if (req.m_lstData.Count == 0)
            {
                return -1;
            }

            MediaAgent agent;
            Control.MediaCtrl mediaCtrl = (Control.MediaCtrl)req.m_lstData[0];

            // Routed by token: the first agent, in map enumeration order, holding a token with the
            // control's media ID handles the request. Returns -1 if no agent has it.
            agent = findByTokenID(mediaCtrl.m_nMediaID);
            if (agent == null)
            {
                return -1;
            }
            return agent.reqMediaControl(req);
        }

        /// <summary>
        /// 미디어 제어 응답
        /// </summary>
        /// <param name="res"> 응답 객체 </param>
        public int resMediaControl(RequestObj res)
        {
            if (res.m_lstData.Count == 0)
            {
                return -1;
            }

            MediaAgent agent;
            Control.MediaCtrl talkCtrl = (Control.MediaCtrl)res.m_lstData[0];
            // The response is routed by using the control's m_nMediaID as an agent ID, whereas
            // reqMediaControl matches the same field against token media IDs.
            agent = findByAgentID(talkCtrl.m_nMediaID);
            if (null == agent)
            {
                return -1;
            }

            agent.resMediaControl(res);
            return 0;
        }

        /// <summary>
        /// 미디어 이벤트
        /// </summary>
        /// <param name="evt"> 이벤트 객체 </param>
        public int evtMediaEvent(EventObj evt)
        {
            MediaAgent agent;
            // The event's m_nParam carries the agent ID.
            agent = findByAgentID((uint)(evt.m_nParam));
            if (agent == null)
            {
                return -1;
            }
            // For non-flush agents, MEDIA_CLOSED clears all tokens before the event is passed to
            // the agent; flush agents keep their tokens.
            if ((evt.m_nCommand == EVENT_TYPE.MEDIA_CLOSED) && (agent.streamType != STREAM_TYPE.STREAM_FLUSH))
            {
                agent.removeAll();
            }
            return agent.evtMediaEvent(evt.m_nCommand);
        }

        /// <summary>
        /// 멀티캐스팅 주소 변경 이벤트
        /// </summary>
        /// <param name="evt"> 이벤트 객체 </param>
        public int evtMulticastInfo(EventObj evt)
        {
            MediaAgent agent = findByAgentID((uint)(evt.m_nParam));
            if (null == agent)
            {
                return -1;
            }

            // The first data item must be a MulticastInfo. It is stamped with the agent's channel
            // and component UUIDs, and its address and both ports are copied onto the agent.
            Control.MulticastInfo multicastInfo = (Control.MulticastInfo)evt.m_lstData[0];
            multicastInfo.Uuid = agent.channelID;
            multicastInfo.ParentUuid = agent.componentID;

            agent.m_strMulticastIP = multicastInfo.m_strMulticastIP;
            agent.m_nMulticastPort = multicastInfo.m_nMulticastPort;
            agent.m_nMulticastPort2 = multicastInfo.m_nMulticastPort2;

            // The event is forwarded to the network manager only.
            List<MAN_TYPE> target_ms = new List<MAN_TYPE>();
            target_ms.Add(MAN_TYPE.MAN_NET);
            return _system_man.OnEventEx(evt, target_ms);
        }

        /// <summary>
        /// 장치 연결 이벤트
        /// </summary>
        /// <param name="evt"> 이벤트 객체 </param>
        public int evtDeviceConnect(EventObj evt)
        {
            // Both device handlers pass the event's data list in as the cameras and always return
            // 0.
            changeMediaStatus(evt.m_lstData, EVENT_TYPE.DEVICE_CONNECT);
            return 0;
        }

        /// <summary>
        /// 장치 연결 끊기 이벤트
        /// </summary>
        /// <param name="evt"> 이벤트 객체 </param>
        public int evtDeviceDisConnect(EventObj evt)
        {
            changeMediaStatus(evt.m_lstData, EVENT_TYPE.DEVICE_DISCONNECT);
            return 0;
        }

        /// <summary>
        /// 미디어 재연결 이벤트
        /// </summary>
        /// <param name="uuid"> 카메라 UUID </param>
        /// <param name="camera_id"> 카메라 ID </param>
        public int evtMediaReopen(Guid uuid, uint camera_id)
        {
            RequestObj req;
            MediaReq mediaReq;

            // Returns 0 when the camera has no index entry.
            List<MediaAgent> agents = this.findByCameraID(uuid);
            if (agents == null)
            {
                return 0;
            }

            foreach (MediaAgent agent in agents)
            {
                if (null != agent)
                {
                    if (!agent.isEmpty() && (agent.streamType == STREAM_TYPE.STREAM_FLUSH))
                    {
                        // camera_id is compared with agentID. A value of 0 selects every flush
                        // agent that still has tokens; any other value selects only the agent with
                        // that ID, so 5 reopens agent 5 alone.
                        if ((camera_id <= 0) || (camera_id == agent.agentID))
                        {
                            // The request carries command RES_MEDIA_CLOSE with sub-command
                            // REC_MEDIA_CLOSE, RTSP as protocol and m_nParam 1, and is handed to
                            // reqMediaOpen.
                            req = new RequestObj(REQ_TYPE.RES_MEDIA_CLOSE, SUB_REQ_TYPE.REC_MEDIA_CLOSE);
                            mediaReq = new MediaReq();
                            mediaReq.ParentUuid = agent.componentID;
                            mediaReq.Uuid = agent.channelID;
                            mediaReq.m_nProfile = agent.profileID;
                            mediaReq.m_nAgentMID = agent.agentID;
                            mediaReq.m_nStreamType = agent.streamType;
                            mediaReq.m_nPtclType = MEDIA_PROTOCOL_TYPE.RTP_RTSP;
                            req.m_nSeqID = CommUtil.GetNextSeqID();
                            req.m_nParam = 1;
                            req.m_lstData.Add(mediaReq);
                            agent.reqMediaOpen(ref req);
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 미디어 재연결 이벤트
        /// </summary>
        /// <param name="uuid"> 카메라 UUID </param>
        public int evtMediaReopen(Guid uuid)
        {
            // Reopens all eligible flush agents of the camera by passing 0 as the agent filter.
            return this.evtMediaReopen(uuid, 0);
        }

        /// <summary>
        /// 미디어 수신
        /// </summary>
        /// <param name="media"> 미디어 객체 </param>
        public int onMedia(MEDIA media, MediaAgent agent)
        {
            // A first frame that is a MetaFrame of type ISMT_METAINFO is handled apart from media.
            // Its timestamp and raw bytes become one MetaInfo shared by every agent of the camera.
            // The method then returns without using the agent that was passed in.
            if ((media.frames).Count > 0 && ((media.frames)[0]).GetType() == typeof(MetaFrame) && ((MetaFrame)(media.frames)[0]).m_nMetaType == METADATA_TYPE.ISMT_METAINFO)
            {
                MetaFrame mFrame = ((MetaFrame)(media.frames)[0]);
                Control.MetaInfo metaInfo = new Control.MetaInfo();
                metaInfo.m_nTimeStamp = (mFrame).m_nTimeStamp;
                metaInfo.m_btMetaData = (mFrame).raw;

                List<MediaAgent> agentList = this.findByCameraID(media.m_Uuid);
                if (null != agentList)
                {
                    foreach (MediaAgent mAgent in agentList)
                    {
                        mAgent.m_MetaInfo = metaInfo;
                    }
                }

                return 0;
            }
            else
            {
                // With no agent given, media.m_nMediaID is used as an agent ID. Returns -1 if no
                // agent has that ID.
                if (null == agent)
                {
                    agent = findByAgentID(media.m_nMediaID);
                    if (null == agent)
                    {
                        return -1;
                    }
                }

                // Non-metadata agents carry metadata forward. A frameless media carrying MetaInfo
                // only stores it on the agent. Otherwise any stored MetaInfo moves onto this media
                // and is cleared, so each MetaInfo is attached to at most one later media.
                if (!agent.m_bMetadataAgent)
                {
                    if (media.frames.Count == 0)
                    {
                        Control.MetaInfo metaInfo = media.m_MetaInfo;
                        if (metaInfo != null)
                        {
                            agent.m_MetaInfo = metaInfo;
                            return 0;
                        }
                    }

                    Control.MetaInfo agentMetaInfo = agent.m_MetaInfo;
                    if (agentMetaInfo != null)
                    {
                        media.m_MetaInfo = agentMetaInfo;
                        agent.m_MetaInfo = null;
                    }
                }

                // The tick count is stored before onMedia runs, recording when this agent last
                // received media.
                agent.m_tLastMediaReceived = Win32API.GetTickCount();
                agent.onMedia(media);

                if (agent.m_bMetadataOpened)
                {
                    if (media.m_nStreamType == STREAM_TYPE.STREAM_SYNC)
                    {
                        foreach (Frame frame in media.frames)
                        {
                            if (frame.nMediaType == MEDIA_TYPE.VIDEO_TYPE && ((VideoFrame)frame).m_nFrameType == FRAME_TYPE.FT_I)
                            {
                                Control.VAMMetaSync syncFrame = new Control.VAMMetaSync();
                                syncFrame.Uuid = media.m_Uuid;
                                syncFrame.m_nMediaID = media.m_nMediaID;
                                DateTime dt = new DateTime(frame.m_tRecTime.wYear, frame.m_tRecTime.wMonth, frame.m_tRecTime.wDay, frame.m_tRecTime.wHour, frame.m_tRecTime.wMinute, frame.m_tRecTime.wSecond);
                                syncFrame.m_tRecTime = dt;
                                syncFrame.m_nTimeStamp = frame.m_nTimeStamp;
                            }
                        }
                    }
                }
            }
            return 0;
        }


        /// <summary>
        /// Steps through the configured multicast range. Each call returns the address after the
        /// last one, wraps to the start once past the end, and stores the result in
        /// currentMulticastIP. The port is re-read from configuration on every call.
        /// </summary>
        public string getNextIP()
        {
            int currentVALUE;
            try
            {
                currentMulticastPort = SystemConfig.GetValue("MulticastPort", 1000);
                if (currentMulticastIP == null)
                {
                    String IpValue = SystemConfig.GetValue("MulticastStart", "224.0.0.1");
                    currentMulticastIP = IpValue;
                    return IpValue;
                }

                IPAddress endAddr = IPAddress.Parse(SystemConfig.GetValue("MulticastEnd", "224.0.0.254"));
                // Addresses are compared as integers: the four bytes are read as an int32 and
                // converted from network to host order. Adding one then steps the last octet, so 9
                // becomes 10, and 255 carries into the octet before it.
                int endValue = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(endAddr.GetAddressBytes(), 0));

                currentVALUE = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(IPAddress.Parse(currentMulticastIP).GetAddressBytes(), 0));
                ++currentVALUE;

                // Past the configured end, the sequence wraps back to the configured start
                // address.
                if (endValue < currentVALUE)
                {
                    String startIfEnd = SystemConfig.GetValue("MulticastStart", "224.0.0.1");
                    currentMulticastIP = startIfEnd;
                    return startIfEnd;
                }

                // The host-order value is converted back to network order before building the
                // IPAddress, so the string shows the octets in their usual order.
                String ip = (new IPAddress(BitConverter.GetBytes(IPAddress.NetworkToHostOrder(currentVALUE))).ToString());
                currentMulticastIP = ip;

                return ip;

            }
            catch (Exception e)
            {
                // Any parse failure is logged and falls through to resetting the sequence to the
                // start address.
                log.exception(e);
            }

            String defStart = SystemConfig.GetValue("MulticastStart", "224.0.0.1");
            currentMulticastIP = defStart;
            return defStart;
        }

        /// <summary>
        /// Reserves an address under the list's lock. Returns false if the address is already
        /// reserved; otherwise records it and returns true. removeIP releases it, and logout calls
        /// removeIP when a session's last reference goes.
        /// </summary>
        public Boolean isValidIP(String ip)
        {
            lock (_ips)
            {
                if (_ips.Contains(ip))
                {
                    return false;
                }
                _ips.Add(ip);
                return true;
            }
        }

        public void removeIP(String ip)
        {
            lock (_ips)
            {
                _ips.Remove(ip);
            }
        }

        /// <summary>
        /// Returns the sessions map serialized as indented JSON, for diagnostics.
        /// </summary>
        public String dbgMediaSession()
        {
            return JSON.PrettyFROM(_sessions);
        }

        public String dbgAgents()
        {
            return JSON.PrettyFROM(agentsByID);
        }

        #region 내부과정
        private List<MediaAgent> findAll()
        {
            return new List<MediaAgent>(this.agentsByID.Values);
        }

        /// <summary>
        /// Returns null for an ID that is not in the table.
        /// </summary>
        private MediaAgent findByAgentID(uint agent_id)
        {
            return this.agentsByID.ContainsKey(agent_id) ? this.agentsByID[agent_id] : null;
        }

        /// <summary>
        /// Returns the first agent, in dictionary enumeration order, holding a token with this
        /// media ID, or null if none does.
        /// </summary>
        private MediaAgent findByTokenID(uint token_id)
        {
            foreach (MediaAgent o in this.agentsByID.Values)
            {
                if (o.findByMediaID(token_id) != null)
                {
                    return o;
                }
            }
            return null;
        }

        /// <summary>
        /// Null means the camera was never indexed. A camera whose agents have all been removed
        /// yields an empty list instead, because removeBy leaves the index entry in place.
        /// </summary>
        private List<MediaAgent> findByCameraID(Guid camera_id)
        {
            if (!this.agentIDsByCamera.ContainsKey(camera_id))
            {
                return null;
            }

            List<MediaAgent> agents = new List<MediaAgent>();

            foreach (uint agent_id in this.agentIDsByCamera[camera_id])
            {
                if (this.agentsByID.ContainsKey(agent_id))
                {
                    agents.Add(this.agentsByID[agent_id]);
                }
            }
            return agents;
        }

        /// <summary>
        /// A narrower form of findBy that also requires the agent to hold a token for the given
        /// session; otherwise it returns null.
        /// </summary>
        private MediaAgent findBy(Guid camera_id, UInt32 profile, STREAM_TYPE stream_type, UInt32 session_id)
        {
            MediaAgent agent = this.findBy(camera_id, profile, stream_type);
            if (agent == null)
            {
                return null;
            }
            if (agent.findBySessionID(session_id) == null)
            {
                return null;
            }
            return agent;
        }

        /// <summary>
        /// Returns the first agent of the camera matching both profile and stream type. When
        /// several match, the one earlier in the camera's ID list wins.
        /// </summary>
        private MediaAgent findBy(Guid camera_id, UInt32 profile, STREAM_TYPE stream_type)
        {
            List<MediaAgent> os = this.findByCameraID(camera_id);
            if (null == os)
            {
                return null;
            }

            foreach (MediaAgent o in os)
            {
                if ((o.profileID == profile) && (o.streamType == stream_type))
                {
                    return o;
                }
            }
            return null;
        }

        /// <summary>
        /// A duplicate agent ID is ignored, so the first agent registered under an ID is kept. The
        /// camera's list is created on first use, and the scan keeps an ID from appearing twice in
        /// it.
        /// </summary>
        private void insert(MediaAgent agent)
        {
            if (!this.agentsByID.ContainsKey(agent.agentID))
            {
                this.agentsByID.TryAdd(agent.agentID, agent);

                if (!this.agentIDsByCamera.ContainsKey(agent.channelID))
                {
                    this.agentIDsByCamera.TryAdd(agent.channelID, new List<uint>());
                }

                uint id = 0;

                List<uint> ids = this.agentIDsByCamera[agent.channelID];
                foreach (uint tempID in ids)
                {
                    if (tempID == agent.agentID)
                    {
                        id = tempID;
                        break;
                    }
                }

                if (id == 0)
                {
                    ids.Add(agent.agentID);
                }
                
            }
        }

        /// <summary>
        /// Detaches an agent from both indexes without closing or disposing it. The camera entry
        /// remains, possibly holding an empty list.
        /// </summary>
        private void removeBy(uint agent_id)
        {
            MediaAgent agent = null;
            if (this.agentsByID.ContainsKey(agent_id))
            {
                agent = null;
                this.agentsByID.TryRemove(agent_id, out agent);

                if ((null != agent) && (this.agentIDsByCamera.ContainsKey(agent.channelID)))
                {
                    this.agentIDsByCamera[agent.channelID].Remove(agent_id);
                }
            }
        }
        #endregion
    }
}
