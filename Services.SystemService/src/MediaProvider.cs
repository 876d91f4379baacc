/*
 * Tracks the media sessions of cameras and Epos channels as MediaAgent objects and routes open,
 * close, control, talk, event and frame traffic between the system service and the agent that owns
 * each session. Agents sit in one of two collections guarded by a single lock on the dictionary:
 * the dictionary holds agents with a nonzero agent MID, and the wait list holds agents whose agent
 * MID is 0. A request path such as Req_MediaOpen finds or creates an agent and hands the request
 * to it. The matching response path finds the agent again and, through UpdateAgentList, files it
 * in the collection that fits the agent MID the response carries. Client media IDs from
 * GetNextMediaID name tokens inside agents, and deletion removes an agent under the lock before
 * closing its tokens outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using Library.Logger;
using Channels = RENSATO.SSM.Libraries.DataStructure.Channels;

namespace Services.SystemService
{
    /// <summary>
    /// Dispose and the finalizer both end in DeleteMediaAgentAll. That method clears both
    /// collections, so a second teardown finds nothing left to close.
    /// </summary>
    class MediaProvider : IDisposable
    {
        private static readonly Logger logger = LogConfig.GET(typeof(MediaProvider));
        #region << Member Variables >>
        /// <summary>
        /// Outbound side of the provider. Responses leave through OnResponseEx, events through
        /// OnEvent and forwarded requests through RequestEx with a target manager type, while
        /// GetInputSinkEx reaches the manager recorded on a token. Every MediaAgent created here
        /// also receives it.
        /// </summary>
        private IBaseMan ISystemService = null;
        /// <summary>
        /// Agents holding a nonzero agent MID, keyed by agent.Key. The dictionary is also the lock
        /// object for itself, waitAgentList and nextMediaID. GetMediaAgent and DeleteMediaAgent
        /// rebuild a key as the camera Guid text followed by the agent MID digits, so those paths
        /// find an entry only when agent.Key takes that form.
        /// </summary>
        private Dictionary<string, MediaAgent> agentList = new Dictionary<string, MediaAgent>();
        /// <summary>
        /// Agents whose agent MID is 0, waiting for an open response to assign one. Every access
        /// shown holds lock (this.agentList). A plain list allows several waiting agents for the
        /// same camera.
        /// </summary>
        private List<MediaAgent> waitAgentList = new List<MediaAgent>();
        /// <summary>
        /// Channel registry used to turn a Guid into a camera, Epos or recorder unit, to resolve
        /// video profiles and to check user permissions.
        /// </summary>
        private DataCenter dataCenter = null;
        /// <summary>
        /// 다음 생성가능한 미디어 데이터 식별자
        /// </summary>
        private uint nextMediaID = 0;
        #endregion << Member Variables >>

        #region << Constructor / Destructor >>
        /// <summary>
        /// No agent exists until a request path creates one. The agent collections start empty.
        /// </summary>
        public MediaProvider(IBaseMan ISysMan, DataCenter data_center)
        {
            this.ISystemService = ISysMan;
            this.dataCenter = data_center;
        }
        /// <summary>
        /// Runs the same Release as Dispose, so agents still close their tokens when Dispose is
        /// never called.
        /// </summary>
        ~MediaProvider()
        {
            this.Release();
        }
        public void Dispose()
        {
            this.Release();
        }
        public void Release()
        {
            DeleteMediaAgentAll();
        }
        #endregion << Constructor / Destructor >>

        #region << Manage Agent List >>
        /// <summary>
        /// Advances nextMediaID inside 1..65535 and repeats while the candidate is already used as
        /// an agent MID, or as a token media ID, in either collection. The search runs under the
        /// agentList lock, so concurrent callers are served one after another and each receives a
        /// different value. MediaAgent instances receive this method as a delegate, so they
        /// allocate from the same sequence.
        /// </summary>
        public uint GetNextMediaID()
        {
            bool bExist = true;
            lock (this.agentList)
            {
                while (bExist)
                {
                    bExist = false;

                    // Example: from 65535, (65535 + 1) % 65536 gives 0, and the next line turns
                    // that into 1. The value 0 is never returned, which keeps it free for callers
                    // that test m_nMediaID == 0 to mean "not assigned".
                    this.nextMediaID = (this.nextMediaID + 1) % 65536;
                    this.nextMediaID = this.nextMediaID == 0 ? 1 : this.nextMediaID;

                    foreach (KeyValuePair<string, MediaAgent> kv in this.agentList)
                    {
                        MediaAgent agent = kv.Value;
                        if ((agent.agentMID == this.nextMediaID) || (agent.GetMediaToken(this.nextMediaID) != null))
                        {
                            bExist = true;
                            break;
                        }
                    }
                    // The wait list is searched only when the dictionary had no clash. A clash
                    // restarts the outer loop with the next candidate.
                    if (bExist)
                        continue;
                    foreach (MediaAgent agent in this.waitAgentList)
                    {
                        if ((agent.agentMID == this.nextMediaID) || (agent.GetMediaToken(this.nextMediaID) != null))
                        {
                            bExist = true;
                            break;
                        }
                    }
                }
                return this.nextMediaID;
            }
        }

        /// <summary>
        /// Watchdog for stalled live streams. Any live agent that should be receiving frames but
        /// has been silent for more than 60 seconds is closed and, when tokens survive the close,
        /// reopened.
        /// </summary>
        public void CheckMediaStatus()
        {
            List<KeyValuePair<string, MediaAgent>> targetList = null;
            // Snapshot taken under the lock, so the close and reopen below, which can sleep for a
            // second per agent, run without holding it.
            lock (this.agentList)
                targetList = this.agentList.ToList();

            foreach (KeyValuePair<string, MediaAgent> kv in targetList)
            {
                MediaAgent agent = kv.Value;
                uint tickLast = agent.lastMediaReceived;
                // GetTickCount is a 32-bit millisecond counter, and the uint subtraction below
                // wraps. For example, tickLast 4294967000 and tickCurr 500 still yield 796 ms
                // elapsed rather than a huge or negative value.
                uint tickCurr = Win32API.GetTickCount();
                var camera = dataCenter.GetChannel(agent.cameraUuid);

                // Every condition must hold. The camera is connected without video loss, the agent
                // is open with at least one token on a LIVE stream, and it is not an IPE thermal
                // sub-type. tickLast > 0 skips agents that never received a frame, and more than
                // 60000 ms has passed since the last one.
                if (camera != null
                    && ((camera.Status & HT_UNIT_STATUS.ST_CONNECTED) == HT_UNIT_STATUS.ST_CONNECTED)
                    && agent.bMediaOpened
                    && (agent.GetMediaTokenCount() != 0)
                    && (agent.streamType == STREAM_TYPE.LIVE)
                    && ((camera.Status & HT_UNIT_STATUS.ST_VIDEO_LOSS) != HT_UNIT_STATUS.ST_VIDEO_LOSS)
                    && (agent.cameraType != Channels.CHANNEL_SUB_TYPE.CS_IPE_THERMAL)
                    && (tickLast > 0)
                    && ((tickCurr - tickLast) > 60000))
                {
                    // The close request carries the agent's recorder, camera, profile, agent MID
                    // and stream type, so the agent can address the open stream.
                    RequestObj reqobj = new RequestObj(REQ_TYPE.MEDIA_CLOSE);
                    MediaReq medreq = new MediaReq();
                    medreq.ParentUuid = agent.recorderUuid;
                    medreq.Uuid = agent.cameraUuid;
                    medreq.m_nProfile = agent.profile;
                    medreq.m_nAgentMID = agent.agentMID;
                    medreq.m_nStreamType = agent.streamType;
                    reqobj.m_nSeqID = CommUtil.GetNextSeqID();
                    reqobj.m_lstData.Add(medreq);
                    logger.Info(string.Format("##### MediaProvider.CheckMediaStatus [CMD({0}/{1}/REOPEN),SEQ({2}),ReqMan({3})]", reqobj.m_nCommand, reqobj.m_nSubCommand, reqobj.m_nSeqID, MAN_TYPE.SM)
                    + string.Format(" : MID({0}/{1}),TOKEN_NUM({2}),TIMEOUT({3})", medreq.m_nMediaID, medreq.m_nAgentMID, agent.tokenList.Count, (tickCurr - agent.lastMediaReceived) / 1000));
                    agent.Req_MediaClose(ref reqobj);
                    // The close may drop every token. A reopen is sent only when tokens remain,
                    // after a one-second pause, and it reuses the same MediaReq so it targets
                    // exactly what was closed.
                    if (agent.GetMediaTokenCount() > 0)
                    {
                        System.Threading.Thread.Sleep(1000);
                        RequestObj reqobj2 = new RequestObj(REQ_TYPE.MEDIA_OPEN);
                        reqobj2.m_nSeqID = CommUtil.GetNextSeqID();
                        reqobj2.m_lstData.Add(medreq);
                        agent.Req_MediaOpen(ref reqobj2);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes isCovert and capability from the current camera settings for all agents of
        /// one camera, or for every agent when cam_uuid is Guid.Empty. The snapshot is taken under
        /// the lock and the permission checks run outside it.
        /// </summary>
        public void UpdateMediaPermission(Guid cam_uuid)
        {
            List<KeyValuePair<string, MediaAgent>> targetList = null;
            lock (this.agentList)
            {
                if (cam_uuid != Guid.Empty)
                    targetList = this.agentList.Where(n => n.Value.cameraUuid == cam_uuid).ToList();
                else
                    targetList = this.agentList.ToList();
            }

            foreach (KeyValuePair<string, MediaAgent> kv in targetList)
            {
                MediaAgent agent = kv.Value;
                Channels.Camera camera = dataCenter.GetChannel(agent.cameraUuid) as Channels.Camera;
                if (camera != null)
                {
                    if (agent.streamType == STREAM_TYPE.LIVE)
                    {
                        // A live stream is covert only when the camera is flagged covert and the
                        // current user lacks the COVERT capability for it. For example, m_bCovert
                        // true with permission granted gives false.
                        agent.isCovert = (camera.m_bCovert && !dataCenter.CheckUserPermission(camera.Uuid, USER_CAP.COVERT)) ? true : false;
                    }
                    else if (agent.streamType == STREAM_TYPE.PLAYBACK)
                    {
                        agent.isCovert = (camera.m_bCovert && !dataCenter.CheckUserPermission(camera.Uuid, USER_CAP.COVERT)) ? true : false;
                    }
                    // Capability is copied for any stream type whose channel resolves to a Camera.
                    // Agents of other stream types keep their previous isCovert value.
                    agent.capability = camera.Capability;
                }
            }
        }

        /// <summary>
        /// Counts, across both collections, only the tokens whose D_OnMedia delegate is set. For
        /// example, agents with tokens {set, null} and {set} give 2.
        /// </summary>
        public int GetMediaTokenCount()
        {
            int count = 0;
            lock (this.agentList)
            {
                foreach (KeyValuePair<string, MediaAgent> kv in this.agentList)
                {
                    List<MediaToken> mediaTokenList = kv.Value.tokenList.FindAll(item => item.D_OnMedia != null);
                    if (mediaTokenList != null)
                    {
                        count += mediaTokenList.Count;
                    }
                }
                foreach (MediaAgent kv in this.waitAgentList)
                {
                    List<MediaToken> mediaTokenList = kv.tokenList.FindAll(item => item.D_OnMedia != null);
                    if (mediaTokenList != null)
                    {
                        count += mediaTokenList.Count;
                    }
                }
            }

            return count;
        }
        #endregion << Manage Agent List >>

        #region << Message Dispatch >>
        /// <summary>
        /// Entry point for opening a stream. It validates the channel, makes sure the request has a
        /// media ID and a concrete profile, and gets an agent from CreateMediaAgent. It then
        /// records that agent's MID in the request and lets the agent send the open. Return values
        /// are -1 for an empty request, the result code for an invalid channel, 65535 when no agent
        /// could be made, 1031 for a PLAYBACK_CALLER without an agent MID, or the agent's own
        /// result.
        /// </summary>
        public int Req_MediaOpen(ref RequestObj reqobj)
        {
            if (reqobj.m_lstData.Count == 0)
                return -1;
            MediaReq medreq = (MediaReq)reqobj.m_lstData[0];
            BaseUnit camera = dataCenter.GetChannel(medreq.Uuid);
            MediaAgent mediaAgent = null;
            int retVal = 0;

            // Only Camera and Epos channels can carry media. Any other unit, or an unknown Guid,
            // is answered at once with MDC_INVALID_PAR.
            if ((camera == null) || (!(camera is Channels.Camera) && !(camera is Epos)))
            {
                reqobj.m_nResCode = RES_CODE.MDC_INVALID_PAR;
                this.ISystemService.OnResponseEx(reqobj);
                return (int)reqobj.m_nResCode;
            }

            if (camera is Channels.Camera)
            {
                if (medreq.m_nStreamType == STREAM_TYPE.LIVE)
                {
                    // A media ID of 0 means the caller did not choose one, so an unused ID is
                    // allocated here.
                    if (medreq.m_nMediaID == 0)
                        medreq.m_nMediaID = GetNextMediaID();
                    reqobj.PeekLastManType();
                    // Profile 0 means "pick one". A profile type of NONE is treated as PRIMARY,
                    // and the camera maps the type to its concrete profile number.
                    if (medreq.m_nProfile == 0)
                    {
                        if (medreq.m_nProfileType == PROFILE_TYPE.NONE)
                            medreq.m_nProfileType = PROFILE_TYPE.PRIMARY;
                        medreq.m_nProfile = ((Channels.Camera)camera).GetVideoProfile(medreq.m_nProfileType);
                    }
                    // CreateMediaAgent may return an existing live agent for this camera and
                    // profile, so several clients share one agent through their own tokens.
                    mediaAgent = CreateMediaAgent(medreq);
                    if (mediaAgent == null)
                        return 65535;
                    // The request carries the agent's current MID, which is 0 while the agent is
                    // still in the wait list.
                    medreq.m_nAgentMID = (uint)((mediaAgent.agentMID != 0) ? mediaAgent.agentMID : 0);
                }
                else
                {
                    if (medreq.m_nMediaID == 0)
                        medreq.m_nMediaID = GetNextMediaID();
                    // Unlike the live branch, the profile is recomputed from the profile type even
                    // when the caller supplied one.
                    medreq.m_nProfile = ((Channels.Camera)camera).GetVideoProfile(medreq.m_nProfileType);
                    mediaAgent = CreateMediaAgent(medreq);
                    if (mediaAgent == null)
                        return 65535;

                    // A PLAYBACK_CALLER request must bring its own nonzero agent MID, which
                    // CreateMediaAgent copies onto the new agent. Other playback requests take the
                    // MID of the agent that was found or created.
                    if (medreq.m_nStreamType == STREAM_TYPE.PLAYBACK_CALLER)
                    {
                        if (medreq.m_nAgentMID == 0)
                            return 1031;
                    }
                    else
                    {
                        medreq.m_nAgentMID = mediaAgent.agentMID;
                    }
                }

                retVal = mediaAgent.Req_MediaOpen(ref reqobj);
            }
            else if (camera is Epos)
            {
                // Epos channels skip profile handling. CreateMediaAgent sets their profile to 0
                // whenever a profile type is given.
                if (medreq.m_nMediaID == 0)
                    medreq.m_nMediaID = GetNextMediaID();
                mediaAgent = CreateMediaAgent(medreq);
                if (mediaAgent == null)
                    return 65535;
                medreq.m_nAgentMID = mediaAgent.agentMID;
                retVal = mediaAgent.Req_MediaOpen(ref reqobj);
            }

            return retVal;
        }
        /// <summary>
        /// Handles the open response. It finds the agent the request used and files it under the
        /// agent MID the response reports. It lets that agent, and any redirect agent, process the
        /// response, and then raises follow-up events or closes. When no agent matches, the stream
        /// is closed toward the media manager and ALM_INVALID_SESSION is reported.
        /// </summary>
        public int Res_MediaOpen(RequestObj resobj)
        {
            if (resobj.m_lstData.Count == 0)
                return -1;
            MediaReq medreq = (MediaReq)resobj.m_lstData[0];
            BaseUnit camera = dataCenter.GetChannel(medreq.Uuid);
            MediaAgent mediaAgent = null;
            MediaAgent redirectAgent = null;

            if (medreq.m_nStreamType == STREAM_TYPE.LIVE)
            {
                // Exact match on camera, profile number and stream type first. If the profile
                // number changed, the agent is found through its profile type and its profile is
                // updated to the number the response reports.
                if ((mediaAgent = GetMediaAgentWithProfile(medreq.Uuid, medreq.m_nProfile, medreq.m_nStreamType)) != null)
                {
                    UpdateAgentList(mediaAgent, medreq.m_nAgentMID);
                }
                else if ((mediaAgent = GetMediaAgentWithProfileEx(medreq.Uuid, medreq.m_nProfileType, medreq.m_nStreamType)) != null)
                {
                    mediaAgent.profile = medreq.m_nProfile;
                    UpdateAgentList(mediaAgent, medreq.m_nAgentMID);
                }
            }
            else
            {
                // Non-live agents are located through the token carrying the request's media ID.
                if ((mediaAgent = GetMediaAgentWithMediaID(medreq.m_nMediaID)) != null)
                    UpdateAgentList(mediaAgent, medreq.m_nAgentMID);
            }
            // A redirect names a second camera whose agent with the same profile type and stream
            // type also receives the response, through Res_MediaOpenEx.
            if (medreq.RedirectUuid != Guid.Empty)
            {
                redirectAgent = GetMediaAgentWithProfileEx(medreq.RedirectUuid, medreq.m_nProfileType, medreq.m_nStreamType);
            }

            // The media side may have opened a stream nobody tracks anymore. Closing it prevents a
            // stream with no owner, and the caller learns the session is invalid.
            if (mediaAgent == null)
            {
                Req_MediaCloseWithNoAgent(resobj);

                resobj.m_nResCode = RES_CODE.ALM_INVALID_SESSION;
                return this.ISystemService.OnResponseEx(resobj);
            }
            mediaAgent.Res_MediaOpen(resobj);
            if (redirectAgent != null)
            {
                redirectAgent.Res_MediaOpenEx(resobj);
            }

            if (mediaAgent.streamType == STREAM_TYPE.LIVE)
            {
                if (resobj.m_nResCode == RES_CODE.MDC_STREAM_TYPE_FAIL)
                {
                    EventObj evtobj = new EventObj(EVENT_TYPE.USER_MEDIA_EVENT_STREAM_TYPE_FAIL);
                    evtobj.m_Uuid = mediaAgent.cameraUuid;
                    this.ISystemService.OnEvent(evtobj);
                }

                // m_nParam of 1 is the value ChangeMediaStatus puts on the reopen it sends after
                // SYSTEM_EVENT_LIVE_START. This check raises SYSTEM_EVENT_MDC_LIVE_RES with the
                // response data.
                if (resobj.m_nParam == 1)
                {
                    EventObj evtobj = new EventObj(EVENT_TYPE.SYSTEM_EVENT_MDC_LIVE_RES);
                    evtobj.m_Uuid = medreq.Uuid;
                    evtobj.m_lstData.AddRange(resobj.m_lstData);
                    this.ISystemService.OnEvent(evtobj);
                }
            }
            else if (mediaAgent.streamType != STREAM_TYPE.LIVE)
            {
                // A failed playback open is followed by an explicit close through the agent.
                if (resobj.m_nResCode != RES_CODE.RES_SUCCESS)
                {
                    RequestObj reqobj = new RequestObj();
                    reqobj.m_nCommand = REQ_TYPE.MEDIA_CLOSE;
                    reqobj.m_nSeqID = CommUtil.GetNextSeqID();
                    reqobj.m_lstData.Add(medreq);
                    mediaAgent.Req_MediaClose(ref reqobj);
                }
            }

            return (int)RES_CODE.RES_SUCCESS;
        }

        /// <summary>
        /// Closes the token named by m_nMediaID. The agent is found through its token, and the
        /// agent's own profile is written into the request so the close targets the stream actually
        /// open.
        /// </summary>
        public int Req_MediaClose(ref RequestObj reqobj)
        {
            if (reqobj.m_lstData.Count == 0)
                return -1;
            MediaReq medreq = (MediaReq)reqobj.m_lstData[0];
            MediaAgent mediaAgent = null;
            int retval = 0;

            if ((mediaAgent = GetMediaAgentWithMediaID(medreq.m_nMediaID)) == null)
            {
                reqobj.m_nResCode = RES_CODE.ALM_INVALID_SESSION;
                return this.ISystemService.OnResponseEx(reqobj);
            }

            medreq.m_nProfile = mediaAgent.profile;
            retval = mediaAgent.Req_MediaClose(ref reqobj);
            // Agent results 0 and 30 leave the agent in place. For any other result, a non-live
            // agent with no tokens left is deleted. Live agents are never deleted here.
            switch (retval)
            {
                case 0:
                case 30:
                    break;
                default:
                    if (mediaAgent.streamType != STREAM_TYPE.LIVE && mediaAgent.GetMediaTokenCount() == 0)
                    {
                        DeleteMediaAgent(mediaAgent.cameraUuid, mediaAgent.agentMID, mediaAgent.streamType, false);
                    }
                    break;
            }

            return retval;
        }
        /// <summary>
        /// Sends a MEDIA_CLOSE for the stream described in the response straight to the media
        /// manager (MAN_TYPE.MM), bypassing agents. It returns silently when the response carries
        /// no MediaReq.
        /// </summary>
        private void Req_MediaCloseWithNoAgent(RequestObj reqobj)
        {
            if (reqobj.m_lstData.Count == 0)
                return;
            MediaReq medreq = reqobj.m_lstData[0] as MediaReq;
            if (medreq == null)
                return;

            RequestObj newReq = new RequestObj(REQ_TYPE.MEDIA_CLOSE);
            newReq.m_lstData.Add(medreq.Copy());
            logger.Debug(string.Format("[MediaProvider.Req_MediaCloseWithNoAgent] MediaID({0})/{1}, Uuid({2})", medreq.m_nAgentMID, medreq.m_nStreamType, medreq.Uuid));
            this.ISystemService.RequestEx(ref newReq, MAN_TYPE.MM);
        }
        /// <summary>
        /// Handles the close response, looking the agent up by camera and agent MID. When no agent
        /// matches, the response is forwarded unchanged.
        /// </summary>
        public int Res_MediaClose(RequestObj ResObj)
        {
            if (ResObj.m_lstData.Count == 0)
                return -1;
            MediaReq medreq = (MediaReq)ResObj.m_lstData[0];

            MediaAgent mediaAgent = null;
            if ((mediaAgent = GetMediaAgent(medreq.Uuid, medreq.m_nAgentMID)) == null)
            {
                return this.ISystemService.OnResponseEx(ResObj);
            }
            int retVal = mediaAgent.Res_MediaClose(ResObj);
            // A non-live agent left with no tokens is deleted.
            if (mediaAgent.streamType != STREAM_TYPE.LIVE && mediaAgent.GetMediaTokenCount() == 0)
            {
                DeleteMediaAgent(mediaAgent.cameraUuid, mediaAgent.agentMID, mediaAgent.streamType, false);
                return retVal;
            }
            // Any other agent is refiled with MID 0, which AddAgentList places in the wait list.
            // The agent therefore needs a new MID from the next open response.
            UpdateAgentList(mediaAgent, 0);
            return retVal;
        }

        /// <summary>
        /// Routes a control command for one token. Sound on and off are settled here, keeping at
        /// most one listening token among the dictionary agents. Every other control is handed to
        /// the owning agent.
        /// </summary>
        public int Req_MediaControl(RequestObj ReqObj)
        {
            if (ReqObj.m_lstData.Count == 0)
                return -1;
            MediaCtrl medctrl = (MediaCtrl)ReqObj.m_lstData[0];
            MediaAgent mediaAgent = null;
            MediaToken mediatoken = null;
            int retval = 0;

            // Media ID 0 names no token. The wait below polls up to 300 times at 10 ms, about 3
            // seconds, for an agent that owns the token and already has a nonzero agent MID,
            // covering a control sent right after an open.
            if (medctrl.m_nMediaID == 0)
                return -1;
            // WHILE GET MEDIA AGENT
            for (int i = 0; i < 300; i++)
            {
                mediaAgent = GetMediaAgentWithMediaID(medctrl.m_nMediaID);
                if (mediaAgent != null && mediaAgent.agentMID != 0)
                    break;
                System.Threading.Thread.Sleep(10);
            }
            // After the wait, an agent that was found but still has MID 0 is used anyway. Only a
            // missing agent or token ends the request.
            if (mediaAgent == null)
                return -1;
            if ((mediatoken = mediaAgent.GetMediaToken(medctrl.m_nMediaID)) == null)
                return -1;
            // Before a new token listens, the token that is currently listening is switched off.
            // Its requesting manager receives an MC_SOUND_OFF event so its state matches.
            if (medctrl.m_nControl == MEDIA_CONTROL.MC_SOUND_ON)
            {
                MediaAgent onAgent = GetListeningMediaAgent();
                if (onAgent != null)
                {
                    MediaToken onToken = onAgent.GetListeningMediaToken();
                    // Turning sound on again for the token that is already listening sends no
                    // event.
                    if ((onToken != null) && (mediatoken != onToken))
                    {
                        onToken.m_bListen = false;
                        EventObj evtobj = new EventObj(EVENT_TYPE.USER_EVENT);
                        evtobj.m_Uuid = onAgent.cameraUuid;
                        MediaCtrl medctrlOff = new MediaCtrl();
                        medctrlOff.m_nControl = MEDIA_CONTROL.MC_SOUND_OFF;
                        medctrlOff.Uuid = onAgent.cameraUuid;
                        medctrlOff.m_nMediaID = onToken.m_nMediaID;
                        medctrlOff.m_nStreamType = onAgent.streamType;
                        evtobj.m_lstData.Add(medctrlOff);
                        IManInputSink pManInput = this.ISystemService.GetInputSinkEx((uint)onToken.m_nReqMan);
                        if (pManInput != null)
                            pManInput.OnEvent(evtobj);
                    }
                }
                mediatoken.m_bListen = true;
                return this.ISystemService.OnResponseEx(ReqObj);
            }
            else if (medctrl.m_nControl == MEDIA_CONTROL.MC_SOUND_OFF)
            {
                mediatoken.m_bListen = false;
                return this.ISystemService.OnResponseEx(ReqObj);
            }
            // Controls other than sound go to the agent, which produces the response.
            return mediaAgent.Req_MediaControl(ReqObj);
        }
        /// <summary>
        /// Passes a control response to its agent, found by camera and by m_nMediaID used as the
        /// agent MID. For playback on a camera without the MULTICAST capability bit, the same
        /// control is also sent to every client watching a FOURTH-profile playback of any camera
        /// under the same parent unit.
        /// </summary>
        public int Res_MediaControl(RequestObj ResObj)
        {
            if (ResObj.m_lstData.Count == 0)
                return -1;

            MediaCtrl medctrl = (MediaCtrl)ResObj.m_lstData[0];
            MediaAgent mediaAgent = null;
            if ((mediaAgent = GetMediaAgent(medctrl.Uuid, medctrl.m_nMediaID)) == null)
                return -1;

            mediaAgent.Res_MediaControl(ResObj);
            if (medctrl.m_nStreamType == STREAM_TYPE.PLAYBACK)
            {
                var parentCamera = this.dataCenter.GetChannel(medctrl.Uuid) as Channels.Camera;
                if (parentCamera != null && (((long)parentCamera.Capability & (long)Channels.CAM_CAP_TYPE.MULTICAST)) == 0)
                {
                    var targetChannels = this.dataCenter.GetChannelsByParentUuid(parentCamera.ParentUuid, CHANNEL_TYPE.CAMERA);
                    foreach (var tC in targetChannels)
                    {
                        var vAgentMulticast = this.GetMediaAgentWithProfileEx(tC.Uuid, PROFILE_TYPE.FOURTH, STREAM_TYPE.PLAYBACK);
                        if (vAgentMulticast != null)
                        {
                            List<MediaToken> tList = new List<MediaToken>();
                            // Token media IDs and request managers are copied under the token list
                            // lock, so the events below go out without holding it.
                            lock (vAgentMulticast.tokenList)
                            {
                                // continue leaves the lock and moves on to the next camera when
                                // this agent has no tokens.
                                if (vAgentMulticast.tokenList.Count == 0)
                                    continue;
                                foreach (var token in vAgentMulticast.tokenList)
                                {
                                    var vT = new MediaToken();
                                    vT.m_nMediaID = token.m_nMediaID;
                                    vT.m_nReqMan = token.m_nReqMan;
                                    tList.Add(vT);
                                }
                            }
                            foreach (var t in tList)
                            {
                                EventObj evtobj = new EventObj(EVENT_TYPE.USER_EVENT);
                                MediaCtrl medctrlPTZ = new MediaCtrl();
                                MAN_TYPE nManType = MAN_TYPE.CLIENT;

                                medctrlPTZ.m_nControl = medctrl.m_nControl;
                                // Each event carries the original camera's Uuid and speed,
                                // together with the receiving token's own media ID, which is also
                                // placed in m_nParam.
                                medctrlPTZ.Uuid = medctrl.Uuid;
                                medctrlPTZ.m_nSpeed = medctrl.m_nSpeed;
                                medctrlPTZ.m_nMediaID = t.m_nMediaID;
                                nManType = t.m_nReqMan;

                                evtobj.m_nParam = (int)t.m_nMediaID;
                                evtobj.m_lstData.Add(medctrlPTZ);

                                IManInputSink pManInput = this.ISystemService.GetInputSinkEx((uint)nManType);
                                if (pManInput != null)
                                    pManInput.OnEvent(evtobj);
                            }
                        }
                    }
                }
            }
            return (int)RES_CODE.RES_SUCCESS;
        }

        /// <summary>
        /// Starts or stops two-way audio for the first talk entry. m_lstEntry must not be empty,
        /// since indexing [0] on an empty list throws. The agent comes from the entry's media ID or
        /// else from the camera's primary live agent, which is created if missing. Requests within
        /// 2 seconds of the previous one are refused. A start first stops any other talk on the
        /// same camera.
        /// </summary>
        public int Req_MediaTalk(RequestObj ReqObj)
        {
            if (ReqObj.m_lstData.Count == 0)
                return -1;

            MediaTalkCtrl medctrl = (MediaTalkCtrl)ReqObj.m_lstData[0];
            MediaTalkCtrl.TalkEntry entry = medctrl.m_lstEntry[0];
            MediaAgent mediaAgent = null;
            MediaToken mediatoken = null;

            // With a media ID, both the agent and its token must exist.
            if (entry.m_nMediaID != 0)
            {
                if ((mediaAgent = GetMediaAgentWithMediaID(entry.m_nMediaID)) == null)
                    return -1;
                if ((mediatoken = mediaAgent.GetMediaToken(entry.m_nMediaID)) == null)
                    return -1;
            }
            else
            {
                BaseUnit camera = dataCenter.GetChannel(medctrl.Uuid);
                if (camera == null)
                {
                    // An unknown camera can still stop a talk when entry.m_Uuid names a channel
                    // whose primary live agent exists. The talk state is reset before the request
                    // goes to the media manager.
                    if (medctrl.m_nControl == MEDIA_CONTROL.MC_TALK_STOP)
                    {
                        if ((mediaAgent = GetMediaAgentWithProfileEx(entry.m_Uuid, PROFILE_TYPE.PRIMARY, STREAM_TYPE.LIVE)) != null)
                        {
                            mediaAgent.isTalk = false;
                            mediaAgent.talkMediaID = 0;
                            mediaAgent.talkRequestTick = Win32API.GetTickCount();
                            // m_nParam keeps the client's media ID and the entry is rewritten with
                            // the agent MID for the media manager. Res_MediaTalk swaps it back.
                            medctrl.m_nParam = medctrl.m_lstEntry[0].m_nMediaID;
                            medctrl.m_lstEntry[0].m_nMediaID = mediaAgent.agentMID;
                            return this.ISystemService.RequestEx(ref ReqObj, MAN_TYPE.MM);
                        }
                    }
                    return -1;
                }
                if (!(camera is Channels.Camera))
                    return -1;
                // A talk without a media ID may arrive before any live view, so a primary live
                // agent is created and filed by AddAgentList according to its agent MID.
                if ((mediaAgent = GetMediaAgentWithProfileEx(((Channels.Camera)camera).Uuid, PROFILE_TYPE.PRIMARY, STREAM_TYPE.LIVE)) == null)
                {
                    mediaAgent = new MediaAgent(this.ISystemService, dataCenter, GetNextMediaID);
                    uint profile = ((Channels.Camera)camera).GetVideoProfile(PROFILE_TYPE.PRIMARY);
                    mediaAgent.SetCameraInfo(camera, PROFILE_TYPE.PRIMARY, profile, STREAM_TYPE.LIVE);
                    AddAgentList(mediaAgent);
                }
            }

            // talkRequestTick is set on each request and reset to 0 by Res_MediaTalk, so a pending
            // or just-answered request blocks another for 2000 ms. For example, a tick of 10000
            // and a current tick of 11500 give 1500, which is answered with RES_IS_DOING. The uint
            // subtraction also holds across counter wrap.
            if (mediaAgent.talkRequestTick != 0)
            {
                if (((Win32API.GetTickCount() - mediaAgent.talkRequestTick)) < 2000)
                {
                    ReqObj.m_nResCode = RES_CODE.RES_IS_DOING;
                    return this.ISystemService.OnResponseEx(ReqObj);
                }
            }
            if (medctrl.m_nControl == MEDIA_CONTROL.MC_TALK_START)
            {
                // Only dictionary agents are searched for isTalk, so a talking agent in the wait
                // list is not stopped here.
                var talkingAgentList = this.GetTalkingMediaAgent();
                foreach (var talkingAgent in talkingAgentList)
                {
                    // Same camera: the client owning the current talk token is told MC_TALK_STOP.
                    if (mediaAgent.cameraUuid == talkingAgent.cameraUuid)
                    {
                        var talkingToken = talkingAgent.GetTalkingMediaToken();
                        if (talkingToken != null)
                        {
                            talkingAgent.isTalk = false;
                            talkingAgent.talkMediaID = 0;
                            talkingAgent.talkRequestTick = Win32API.GetTickCount();

                            EventObj talkEvtObj = new EventObj(EVENT_TYPE.USER_EVENT);
                            talkEvtObj.m_Uuid = talkingAgent.cameraUuid;
                            MediaCtrl talkMedCtrl = new MediaCtrl();
                            talkMedCtrl.m_nControl = MEDIA_CONTROL.MC_TALK_STOP;
                            talkMedCtrl.Uuid = talkingAgent.cameraUuid;
                            talkMedCtrl.m_nMediaID = talkingToken.m_nMediaID;
                            talkEvtObj.m_lstData.Add(talkMedCtrl);
                            IManInputSink pManInput = this.ISystemService.GetInputSinkEx((uint)talkingToken.m_nReqMan);
                            if (pManInput != null)
                                pManInput.OnEvent(talkEvtObj);
                        }
                        // When the requester's agent has the same profile, the talk is handed over
                        // locally and answered without a new media-manager request.
                        if (mediaAgent.profile == talkingAgent.profile)
                        {
                            mediaAgent.isTalk = true;
                            mediaAgent.talkMediaID = mediatoken != null ? mediatoken.m_nMediaID : 0;
                            mediaAgent.talkRequestTick = Win32API.GetTickCount();
                            return this.ISystemService.OnResponseEx(ReqObj);
                        }
                        else
                        {
                            // For a different profile, the old agent's talk is stopped at the
                            // media manager. The one-second sleep gives that stop time to act
                            // before the new start is forwarded.
                            RequestObj reqObj = new RequestObj(REQ_TYPE.STOP_TALK);
                            reqObj.m_nSeqID = CommUtil.GetNextSeqID();
                            MediaTalkCtrl mediaTalkCtrlNew = new MediaTalkCtrl();
                            mediaTalkCtrlNew.Uuid = talkingAgent.cameraUuid;
                            mediaTalkCtrlNew.AddTalkEntry(talkingAgent.cameraUuid, talkingAgent.profile, talkingAgent.agentMID, talkingAgent.mediaServerUuid);
                            mediaTalkCtrlNew.m_nControl = MEDIA_CONTROL.MC_TALK_STOP;
                            reqObj.m_lstData.Add(mediaTalkCtrlNew);
                            this.ISystemService.RequestEx(ref reqObj, MAN_TYPE.MM);
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    else if (entry.m_nMediaID != 0)
                    {
                        var talkingToken = talkingAgent.GetTalkingMediaToken();
                        if (talkingToken != null && talkingToken.m_nMediaID != 0)
                        {
                            talkingAgent.isTalk = false;
                            talkingAgent.talkMediaID = 0;
                            talkingAgent.talkRequestTick = Win32API.GetTickCount();
                            EventObj talkEvtObj = new EventObj(EVENT_TYPE.USER_EVENT);
                            talkEvtObj.m_Uuid = talkingAgent.cameraUuid;
                            MediaCtrl talkMedCtrl = new MediaCtrl();
                            talkMedCtrl.m_nControl = MEDIA_CONTROL.MC_TALK_STOP;
                            talkMedCtrl.Uuid = talkingAgent.cameraUuid;
                            talkMedCtrl.m_nMediaID = talkingToken.m_nMediaID;
                            talkEvtObj.m_lstData.Add(talkMedCtrl);
                            IManInputSink pManInput = this.ISystemService.GetInputSinkEx((uint)talkingToken.m_nReqMan);
                            if (pManInput != null)
                                pManInput.OnEvent(talkEvtObj);
                            RequestObj reqObj = new RequestObj(REQ_TYPE.STOP_TALK);
                            reqObj.m_nSeqID = CommUtil.GetNextSeqID();
                            MediaTalkCtrl mediaTalkCtrlNew = new MediaTalkCtrl();
                            mediaTalkCtrlNew.Uuid = talkingAgent.cameraUuid;
                            mediaTalkCtrlNew.AddTalkEntry(talkingAgent.cameraUuid, talkingAgent.profile, talkingAgent.agentMID, talkingAgent.mediaServerUuid);
                            mediaTalkCtrlNew.m_nControl = MEDIA_CONTROL.MC_TALK_STOP;
                            reqObj.m_lstData.Add(mediaTalkCtrlNew);
                            this.ISystemService.RequestEx(ref reqObj, MAN_TYPE.MM);
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                }
                // isTalk stays unchanged here. Res_MediaTalk sets it only on a successful
                // MC_TALK_START response.
                mediaAgent.talkMediaID = medctrl.m_lstEntry[0].m_nMediaID;
                mediaAgent.talkRequestTick = Win32API.GetTickCount();
                medctrl.m_nParam = medctrl.m_lstEntry[0].m_nMediaID;
                medctrl.m_lstEntry[0].m_nMediaID = mediaAgent.agentMID;
                return this.ISystemService.RequestEx(ref ReqObj, MAN_TYPE.MM);
            }
            else
            {
                // Any control other than MC_TALK_START clears the talk state before forwarding.
                mediaAgent.isTalk = false;
                mediaAgent.talkMediaID = 0;
                mediaAgent.talkRequestTick = Win32API.GetTickCount();
                medctrl.m_nParam = medctrl.m_lstEntry[0].m_nMediaID;
                medctrl.m_lstEntry[0].m_nMediaID = mediaAgent.agentMID;
                return this.ISystemService.RequestEx(ref ReqObj, MAN_TYPE.MM);
            }
        }

        /// <summary>
        /// Completes a talk request. It restores the client media ID saved in m_nParam, finds the
        /// agent the same way Req_MediaTalk did, and records whether talk is now active.
        /// </summary>
        public int Res_MediaTalk(RequestObj ResObj)
        {
            if (ResObj.m_lstData.Count == 0)
                return -1;

            MediaTalkCtrl medctrl = (MediaTalkCtrl)ResObj.m_lstData[0];
            MediaAgent mediaAgent = null;

            // Reverses the swap done in Req_MediaTalk, so the entry again holds the client's media
            // ID.
            medctrl.m_lstEntry[0].m_nMediaID = (uint)medctrl.m_nParam;
            if (medctrl.m_lstEntry[0].m_nMediaID != 0)
            {
                if ((mediaAgent = GetMediaAgentWithMediaID(medctrl.m_lstEntry[0].m_nMediaID)) == null)
                    return -1;
            }
            else
            {
                BaseUnit camera = dataCenter.GetChannel(medctrl.m_lstEntry[0].m_Uuid);
                if (camera == null || !(camera is Channels.Camera))
                    return -1;
                if ((mediaAgent = GetMediaAgentWithProfileEx(((Channels.Camera)camera).Uuid, PROFILE_TYPE.PRIMARY, STREAM_TYPE.LIVE)) == null)
                    return -1;
            }
            // Only a successful start turns talk on. A failed start, any stop, or any other
            // control turns it off.
            if (ResObj.m_nResCode == RES_CODE.RES_SUCCESS && medctrl.m_nControl == MEDIA_CONTROL.MC_TALK_START)
            {
                mediaAgent.isTalk = true;
                mediaAgent.talkMediaID = medctrl.m_lstEntry[0].m_nMediaID;
            }
            else
            {
                mediaAgent.isTalk = false;
                mediaAgent.talkMediaID = 0;
            }
            // Clearing the tick ends the 2-second block in Req_MediaTalk as soon as the answer
            // arrives.
            mediaAgent.talkRequestTick = 0;
            return this.ISystemService.OnResponseEx(ResObj);
        }
        #endregion << Message Dispatch >>

        #region << Events >>
        /// <summary>
        /// Dispatches events to agents. USER_EVENT goes to the first agent of the camera that holds
        /// a token, after which every waiting agent of that camera is dropped from the wait list.
        /// USER_MEDIA_EVENT_REMOVE_TOKEN goes to the agent found by camera and by m_nMediaID used
        /// as the agent MID, and playback agents are then deleted. Other event types return 0
        /// without action.
        /// </summary>
        public int Evt_MediaEvent(EventObj EvtObj)
        {
            MediaAgent mediaAgent = null;
            int retVal = 0;
            if (EvtObj.m_nCommand == EVENT_TYPE.USER_EVENT)
            {
                MediaCtrl medctrl = (MediaCtrl)EvtObj.m_lstData[0];
                if ((mediaAgent = GetMediaAgentWithCamUid(medctrl.Uuid)) == null)
                    return -1;
                retVal = mediaAgent.Evt_MediaEvent(EvtObj);
                lock (this.agentList)
                {
                    // Only the wait list is pruned. Agents removed this way are not closed.
                    this.waitAgentList.RemoveAll(item => item.cameraUuid == medctrl.Uuid);
                }
            }
            else if (EvtObj.m_nCommand == EVENT_TYPE.USER_MEDIA_EVENT_REMOVE_TOKEN)
            {
                MediaReq medreq = (MediaReq)EvtObj.m_lstData[0];
                if ((mediaAgent = GetMediaAgent(medreq.Uuid, medreq.m_nMediaID)) == null)
                    return -1;
                retVal = mediaAgent.Evt_MediaEvent(EvtObj);
                // PLAYBACK ENDLESS
                if (mediaAgent.streamType == STREAM_TYPE.PLAYBACK || mediaAgent.streamType == STREAM_TYPE.PLAYBACK_CALLER)
                {
                    // Playback and caller playback agents are deleted once a token is removed,
                    // closing any tokens left.
                    DeleteMediaAgent(mediaAgent.cameraUuid, mediaAgent.agentMID, mediaAgent.streamType, false);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Reacts to live start, live stop or reboot of the listed units. Each element must be a
        /// BaseUnit, or the explicit foreach conversion throws. Camera units act on all their live
        /// agents and Epos units on their profile-0 live agent. Closed agents that still have
        /// tokens are reopened, and open agents are closed. The method returns 0 in every case.
        /// </summary>
        public int ChangeMediaStatus(List<BaseObj> lstUnit, EVENT_TYPE evt_type)
        {
            foreach (BaseUnit baseUnit in lstUnit)
            {
                if (baseUnit is Channels.Camera)
                {
                    Channels.Camera camera = (Channels.Camera)baseUnit;
                    List<MediaAgent> camAgentList = GetMediaAgentList(camera.Uuid, STREAM_TYPE.LIVE);
                    foreach (MediaAgent agent in camAgentList)
                    {
                        RequestObj reqobj = new RequestObj();
                        MediaReq medreq = new MediaReq();
                        // A camera served by a failover server is reached through its failover
                        // parent. The agent's recorderUuid is updated too, so later closes and
                        // DeleteMediaAgentWithDeviceUID use the new parent.
                        if (camera.FailoverStatus == FAILOVER_STATUS.FAILOVER_SERVER)
                        {
                            medreq.ParentUuid = camera.FailOverParentGuid;
                            agent.recorderUuid = camera.FailOverParentGuid;
                        }
                        else
                        {
                            medreq.ParentUuid = camera.ParentUuid;
                            agent.recorderUuid = camera.ParentUuid;
                        }

                        medreq.Uuid = agent.cameraUuid;
                        medreq.m_nProfileType = agent.profileType;
                        medreq.m_nProfile = agent.profile;
                        medreq.m_nAgentMID = agent.agentMID;
                        medreq.m_nStreamType = agent.streamType;
                        if (evt_type == EVENT_TYPE.SYSTEM_EVENT_LIVE_START)
                        {
                            if ((!agent.bMediaOpened) && (agent.tokenList.Count > 0))
                            {
                                reqobj.m_nCommand = REQ_TYPE.MEDIA_OPEN;
                                reqobj.m_nSeqID = CommUtil.GetNextSeqID();
                                // m_nParam = 1 marks this open as a restart. Res_MediaOpen checks
                                // that value to raise SYSTEM_EVENT_MDC_LIVE_RES.
                                reqobj.m_nParam = 1;
                                reqobj.m_lstData.Add(medreq);
                                agent.Req_MediaOpen(ref reqobj);
                            }
                        }
                        else if (evt_type == EVENT_TYPE.SYSTEM_EVENT_LIVE_STOP || evt_type == EVENT_TYPE.SYSTEM_EVENT_REBOOT)
                        {
                            if (agent.bMediaOpened)
                            {
                                reqobj.m_nCommand = REQ_TYPE.MEDIA_CLOSE;
                                reqobj.m_nSeqID = CommUtil.GetNextSeqID();
                                reqobj.m_nParam = 1;
                                reqobj.m_lstData.Add(medreq);
                                agent.Req_MediaClose(ref reqobj);
                            }
                            // After a stop or reboot, any listening token of the agent is marked
                            // as not listening.
                            MediaToken mediatoken = null;
                            if ((mediatoken = agent.GetListeningMediaToken()) != null)
                            {
                                mediatoken.m_bListen = false;
                            }
                        }
                    }
                }
                else if (baseUnit is Epos)
                {
                    MediaAgent posAgent = null;
                    // CreateMediaAgent files Epos agents with profile 0, so that is the profile
                    // looked up here.
                    if ((posAgent = GetMediaAgentWithProfile(baseUnit.Uuid, 0, STREAM_TYPE.LIVE)) != null)
                    {
                        RequestObj reqobj = new RequestObj();
                        MediaReq medreq = new MediaReq();
                        medreq.ParentUuid = posAgent.recorderUuid;
                        medreq.Uuid = posAgent.cameraUuid;
                        medreq.m_nAgentMID = posAgent.agentMID;
                        medreq.m_nStreamType = posAgent.streamType;

                        if (evt_type == EVENT_TYPE.SYSTEM_EVENT_LIVE_START)
                        {
                            if ((!posAgent.bMediaOpened) && (posAgent.tokenList.Count > 0))
                            {
                                reqobj.m_nCommand = REQ_TYPE.POS_OPEN;
                                reqobj.m_nSeqID = CommUtil.GetNextSeqID();
                                reqobj.m_nParam = 1;
                                reqobj.m_lstData.Add(medreq);
                                posAgent.Req_MediaOpen(ref reqobj);
                            }
                        }
                        else if (evt_type == EVENT_TYPE.SYSTEM_EVENT_LIVE_STOP || evt_type == EVENT_TYPE.SYSTEM_EVENT_REBOOT)
                        {
                            if (posAgent.bMediaOpened)
                            {
                                reqobj.m_nCommand = REQ_TYPE.POS_CLOSE;
                                reqobj.m_nSeqID = CommUtil.GetNextSeqID();
                                reqobj.m_nParam = 1;
                                reqobj.m_lstData.Add(medreq);
                                posAgent.Req_MediaClose(ref reqobj);
                            }
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Delivers a media packet to its agent, looked up by camera and by m_nMediaID used as the
        /// agent MID. Replay metadata, replay analytics, snapshot and sub-thumbnail frames wait up
        /// to 100 × 10 ms for the agent to appear. A packet without frames falls back to the single
        /// agent of that camera and stream type.
        /// </summary>
        public int OnMedia(MediaObj medobj)
        {
            MediaAgent agent = GetMediaAgent(medobj.m_Uuid, medobj.m_nMediaID);
            if (agent == null)
            {
                if (medobj.m_lstFrame.Count > 0)
                {
                    MEDIA_TYPE mediaType = medobj.m_lstFrame[0].nMediaType;
                    if (mediaType == MEDIA_TYPE.REPLAY_METADATA ||
                        mediaType == MEDIA_TYPE.REPLAY_ANALYTIC_META ||
                        mediaType == MEDIA_TYPE.SNAPSHOT ||
                        mediaType == MEDIA_TYPE.SUB_THUMBNAIL)
                    {
                        int count = 0;
                        while (count++ < 100)
                        {
                            agent = GetMediaAgent(medobj.m_Uuid, medobj.m_nMediaID);
                            if (agent != null)
                                break;
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }
                else
                {
                    // The fallback applies only when exactly one agent matches. With 0 or 2 or
                    // more matches, the packet is dropped with -1.
                    List<MediaAgent> it_list = GetMediaAgentList(medobj.m_Uuid, medobj.m_nStreamType);
                    if (it_list != null && it_list.Count == 1)
                        agent = it_list[0];
                }
            }
            if (agent == null)
                return -1;

            // A packet whose camera differs from the agent's realCameraUuid is passed on as a copy
            // retagged with the agent's cameraUuid. Image metadata of that kind is also published
            // through SendMetadata.
            if (agent.realCameraUuid != medobj.m_Uuid)
            {
                MediaObj pCopy = medobj.Copy();
                pCopy.m_Uuid = agent.cameraUuid;

                if (pCopy.m_nStreamType == STREAM_TYPE.IMAGE_META)
                    SendMetadata(pCopy);

                return agent.OnMedia(pCopy);
            }
            else
            {
                return agent.OnMedia(medobj);
            }

        }
        /// <summary>
        /// Publishes metadata frames as system events. METADATA becomes DB_DOWN_TRANSFER_RES with
        /// the device time and local time, and BEST_SHOT_INFO becomes DB_DOWN_TRANSFER_STOP with a
        /// LiveBestShot. Other frame types return 0. The first frame must be a MetaFrame, since the
        /// as cast gives null otherwise and the property read throws.
        /// </summary>
        private int SendMetadata(MediaObj mediaObj)
        {
            MetaFrame metaframe = mediaObj.m_lstFrame[0] as MetaFrame;
            if ((metaframe).nMediaType == MEDIA_TYPE.METADATA)
            {
                // Callback - OnEvent
                EventObj eventObj = new EventObj(EVENT_TYPE.DB_DOWN_TRANSFER_RES);
                eventObj.m_Uuid = mediaObj.m_Uuid;
                eventObj.m_tDeviceEvent = metaframe.m_tRecTime.Ticks;            // device time

                eventObj.m_tLocalEvent = metaframe.m_tRecTime.ToDateTime(); // local time
                eventObj.m_lstData.Add(mediaObj.m_MetaInfo);     // mediaObj.m_MetaInfo

                return this.ISystemService.OnEvent(eventObj);
            }
            else if ((metaframe).nMediaType == MEDIA_TYPE.BEST_SHOT_INFO)
            {
                EventObj eventObj = new EventObj(EVENT_TYPE.DB_DOWN_TRANSFER_STOP);
                eventObj.m_Uuid = mediaObj.m_Uuid;

                LiveBestShot liveBestShot = new LiveBestShot();
                liveBestShot.Uuid = mediaObj.m_Uuid;
                liveBestShot.ObjectId = metaframe.m_nObjectId;
                liveBestShot.frameArray = metaframe.m_btFrame;

                eventObj.m_lstData.Add(liveBestShot);

                return this.ISystemService.OnEvent(eventObj);
            }
            return 0;
        }
        /// <summary>
        /// Accepts only events whose first data item is a Log and returns 0 for them. Anything else
        /// returns -1.
        /// </summary>
        public int OnEvent(EventObj EvtObj)
        {
            if (EvtObj.m_lstData.Count == 0 || !(EvtObj.m_lstData[0] is Log))
                return -1;
            Log log = (Log)EvtObj.m_lstData[0];
            return 0;
        }
        #endregion << Events >>

        #region << Inner Implements >>
        /// <summary>
        /// Files an agent by its MID. MID 0 goes to the wait list. A nonzero MID replaces any
        /// dictionary entry with the same Key, so one Key maps to one agent.
        /// </summary>
        private void AddAgentList(MediaAgent agent)
        {
            lock (this.agentList)
            {
                if (agent.agentMID == 0)
                {
                    this.waitAgentList.Add(agent);
                }
                else
                {
                    if (this.agentList.ContainsKey(agent.Key))
                        this.agentList.Remove(agent.Key);
                    this.agentList.Add(agent.Key, agent);
                }
            }
        }
        /// <summary>
        /// Moves an agent to the collection that fits a new MID. Removal happens before agentMID
        /// changes, because the Key used for removal is read from the agent, and a changed MID
        /// would look up a different key. The nested lock in AddAgentList is taken again by the
        /// same thread, which Monitor allows.
        /// </summary>
        private void UpdateAgentList(MediaAgent agent, uint nAgentMID)
        {
            lock (this.agentList)
            {
                // An agent absent from the dictionary is assumed to be waiting. List.Remove does
                // nothing if it is in neither collection.
                if (this.agentList.ContainsKey(agent.Key))
                    this.agentList.Remove(agent.Key);
                else
                    this.waitAgentList.Remove(agent);
                agent.agentMID = nAgentMID;
                this.AddAgentList(agent);
            }
        }

        /// <summary>
        /// Finds or creates the agent for an open request and returns null only when the channel is
        /// unknown. A LIVE request reuses the agent with the same camera, profile and stream type,
        /// and so does a PLAYBACK_CALLER request. A PLAYBACK request reuses it only when the parent
        /// is a Recorder whose type is not NX760. Otherwise a busy agent on a non-multicast camera
        /// has its first token closed, and a new agent is created.
        /// </summary>
        private MediaAgent CreateMediaAgent(MediaReq medreq)
        {
            MediaAgent newAgent = null;
            BaseUnit camera = dataCenter.GetChannel(medreq.Uuid);
            if (camera == null)
                return null;
            // When a profile type is given it decides the profile number: cameras map it, and
            // other channels get 0.
            if (medreq.m_nProfileType != PROFILE_TYPE.NONE)
            {
                if (camera is Channels.Camera)
                {
                    medreq.m_nProfile = ((Channels.Camera)camera).GetVideoProfile(medreq.m_nProfileType);
                }
                else
                {
                    medreq.m_nProfile = 0;
                }
            }

            newAgent = GetMediaAgentWithProfile(medreq.Uuid, medreq.m_nProfile, medreq.m_nStreamType);
            if (newAgent != null)
            {
                if (medreq.m_nStreamType == STREAM_TYPE.LIVE)
                {
                    // A reused agent with no tokens is refiled with MID 0, so the coming open
                    // response assigns it a fresh MID.
                    if (newAgent.tokenList.Count == 0)
                        this.UpdateAgentList(newAgent, 0);
                    return newAgent;
                }
                else if (medreq.m_nStreamType == STREAM_TYPE.PLAYBACK_CALLER)
                {
                    return newAgent;
                }
                else if (medreq.m_nStreamType == STREAM_TYPE.PLAYBACK)
                {
                    var vRecorder = dataCenter.GetChannel(medreq.ParentUuid);
                    if (vRecorder is Channels.Recorder && (vRecorder as Channels.Recorder).RecorderType != Channels.RECORDER_TYPE.NX760)
                    {
                        if (newAgent.tokenList.Count == 0)
                            this.UpdateAgentList(newAgent, 0);
                        return newAgent;
                    }
                }
            }
            else
            {
                // With no existing agent, a LIVE request creates one here. Other stream types fall
                // through to the creation at the end.
                if (medreq.m_nStreamType == STREAM_TYPE.LIVE)
                {
                    newAgent = new MediaAgent(this.ISystemService, dataCenter, GetNextMediaID);
                    newAgent.SetCameraInfo(camera, medreq.m_nProfileType, medreq.m_nProfile, medreq.m_nStreamType);
                    AddAgentList(newAgent);

                    return newAgent;
                }
            }
            // Reached when an existing agent was not reused. If it still serves tokens and the
            // camera lacks the MULTICAST bit, its first token's stream is closed. For PLAYBACK,
            // the manager of that token is also sent USER_MEDIA_EVENT_REMOVE_TOKEN with the agent
            // MID in m_nParam.
            if (newAgent != null && newAgent.tokenList.Count > 0 && (((long)camera.Capability & (long)Channels.CAM_CAP_TYPE.MULTICAST)) != (long)Channels.CAM_CAP_TYPE.MULTICAST)
            {
                var vMediaReq = new MediaReq();
                vMediaReq.ParentUuid = newAgent.recorderUuid;
                vMediaReq.Uuid = newAgent.cameraUuid;
                vMediaReq.m_nProfileType = newAgent.profileType;
                vMediaReq.m_nProfile = newAgent.profile;
                vMediaReq.m_nAgentMID = newAgent.agentMID;
                vMediaReq.m_nMediaID = newAgent.tokenList[0].m_nMediaID;
                vMediaReq.m_nStreamType = newAgent.streamType;

                var vReqObj = new RequestObj(REQ_TYPE.MEDIA_CLOSE);
                vReqObj.m_lstData.Add(vMediaReq);
                newAgent.Req_MediaClose(ref vReqObj);

                EventObj event_obj = new EventObj(EVENT_TYPE.USER_MEDIA_EVENT_REMOVE_TOKEN);
                event_obj.m_Uuid = newAgent.cameraUuid;
                event_obj.m_nParam = (int)newAgent.agentMID;
                if (newAgent.streamType == STREAM_TYPE.PLAYBACK)
                {
                    IManInputSink pManInput = this.ISystemService.GetInputSinkEx((uint)newAgent.tokenList[0].m_nReqMan);
                    if (pManInput != null)
                        pManInput.OnEvent(event_obj);
                }
            }

            // The new agent is filed by AddAgentList according to its MID. A PLAYBACK_CALLER agent
            // takes the caller's MID, so a nonzero value lands it directly in the dictionary.
            newAgent = new MediaAgent(this.ISystemService, dataCenter, GetNextMediaID);
            newAgent.SetCameraInfo(camera, medreq.m_nProfileType, medreq.m_nProfile, medreq.m_nStreamType);
            if (medreq.m_nStreamType == STREAM_TYPE.PLAYBACK_CALLER)
            {
                newAgent.agentMID = medreq.m_nAgentMID;
            }
            AddAgentList(newAgent);
            return newAgent;
        }

        /// <summary>
        /// Returns a new list with every agent, the dictionary agents first and then the waiting
        /// ones. It is built under the lock, so callers can iterate it freely.
        /// </summary>
        public List<MediaAgent> GetMediaAgentAll()
        {
            lock (this.agentList)
            {
                var temp = agentList.Select(kv => kv.Value).ToList();
                foreach (var wait in waitAgentList)
                {
                    temp.Add(wait);
                }
                return temp;
            }
        }

        /// <summary>
        /// Returns a new list of agents for one camera and stream type from both collections. It
        /// may be empty.
        /// </summary>
        public List<MediaAgent> GetMediaAgentList(Guid cam_uuid, STREAM_TYPE nType)
        {
            lock (this.agentList)
            {
                var temp = agentList.Where(kv => (kv.Value.cameraUuid == cam_uuid) && (kv.Value.streamType == nType)).Select(kv => kv.Value).ToList();
                foreach (var wait in waitAgentList)
                {
                    if ((wait.cameraUuid == cam_uuid) && (wait.streamType == nType))
                    {
                        temp.Add(wait);
                    }
                }
                return temp;
            }
        }

        /// <summary>
        /// Same as GetMediaAgentList, but it matches the parent recorder instead of the camera.
        /// </summary>
        public List<MediaAgent> GetMediaAgentListWithRecorderUuid(Guid recorder_uuid, STREAM_TYPE nType)
        {
            lock (this.agentList)
            {
                var temp = agentList.Where(kv => (kv.Value.recorderUuid == recorder_uuid) && (kv.Value.streamType == nType)).Select(kv => kv.Value).ToList();
                foreach (var wait in waitAgentList)
                {
                    if ((wait.recorderUuid == recorder_uuid) && (wait.streamType == nType))
                    {
                        temp.Add(wait);
                    }
                }
                return temp;
            }
        }

        /// <summary>
        /// Returns the first agent matching camera, profile number and stream type, or null. The
        /// wait list is searched first, so an agent still awaiting its open response wins over a
        /// dictionary agent with the same triple.
        /// </summary>
        public MediaAgent GetMediaAgentWithProfile(Guid cam_uuid, uint nProfile, STREAM_TYPE nType)
        {
            lock (this.agentList)
            {
                foreach (var wait in waitAgentList)
                {
                    if ((wait.cameraUuid == cam_uuid) && (wait.profile == nProfile) && (wait.streamType == nType))
                    {
                        return wait;
                    }
                }
                foreach (var kv in agentList.Where(n => n.Value.cameraUuid == cam_uuid && n.Value.profile == nProfile && n.Value.streamType == nType).ToList())
                {
                    return kv.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// Turns a profile type into the camera's profile number and searches with it. For a
        /// channel that is unknown or is not a Camera, the number stays 0, which matches Epos
        /// agents.
        /// </summary>
        public MediaAgent GetMediaAgentWithProfileEx(Guid cam_uuid, PROFILE_TYPE profile_type, STREAM_TYPE stream_type)
        {
            uint nProfile = 0;
            BaseUnit camera = dataCenter.GetChannel(cam_uuid);
            if (camera != null && camera is Channels.Camera)
            {
                nProfile = ((Channels.Camera)camera).GetVideoProfile(profile_type);
            }
            return GetMediaAgentWithProfile(cam_uuid, nProfile, stream_type);
        }

        /// <summary>
        /// Looks an agent up by camera and agent MID. The dictionary key is the 36-character Guid
        /// text followed by the MID digits, for example MID 12 appends "12". The fixed Guid length
        /// keeps keys for different cameras from colliding. The wait list is then searched, where
        /// MID is normally 0.
        /// </summary>
        public MediaAgent GetMediaAgent(Guid cam_uuid, uint nAgentMID)
        {
            lock (this.agentList)
            {
                string key = cam_uuid.ToString() + nAgentMID.ToString();
                MediaAgent agent = null;
                this.agentList.TryGetValue(key, out agent);
                if (agent != null)
                    return agent;
                foreach (var wait in waitAgentList)
                {
                    if (wait.cameraUuid == cam_uuid && wait.agentMID == nAgentMID)
                    {
                        return wait;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Returns the first agent of the camera that holds at least one token, dictionary first.
        /// The inner loop returns on its first token, so an agent without tokens is never returned.
        /// </summary>
        public MediaAgent GetMediaAgentWithCamUid(Guid cam_uuid)
        {
            lock (this.agentList)
            {
                foreach (var kv in this.agentList.ToList())
                {
                    var agent = kv.Value;
                    var mediaTokenList = agent.tokenList;
                    lock (mediaTokenList)
                    {
                        foreach (MediaToken mediatoken in agent.tokenList)
                        {
                            if (agent.cameraUuid == cam_uuid)
                            {
                                return agent;
                            }
                        }
                    }
                }
                foreach (MediaAgent agent in waitAgentList)
                {
                    var mediaTokenList = agent.tokenList;
                    lock (mediaTokenList)
                    {
                        foreach (MediaToken mediatoken in agent.tokenList)
                        {
                            if (agent.cameraUuid == cam_uuid)
                            {
                                return agent;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Finds the agent owning the token with this media ID, searching dictionary agents before
        /// waiting ones. Each token list is locked while it is read.
        /// </summary>
        public MediaAgent GetMediaAgentWithMediaID(uint nMediaID)
        {
            lock (this.agentList)
            {
                foreach (var kv in this.agentList.ToList())
                {
                    var agent = kv.Value;
                    var mediaTokenList = agent.tokenList;
                    lock (mediaTokenList)
                    {
                        foreach (MediaToken mediatoken in agent.tokenList)
                        {
                            if (mediatoken.m_nMediaID == nMediaID)
                            {
                                return agent;
                            }
                        }
                    }
                }
                foreach (MediaAgent agent in waitAgentList)
                {
                    var mediaTokenList = agent.tokenList;
                    lock (mediaTokenList)
                    {
                        foreach (MediaToken mediatoken in agent.tokenList)
                        {
                            if (mediatoken.m_nMediaID == nMediaID)
                            {
                                return agent;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Only dictionary agents are considered. this.agentList names the field, since the local
        /// list shadows it.
        /// </summary>
        private List<MediaAgent> GetTalkingMediaAgent()
        {
            List<MediaAgent> agentList = new List<MediaAgent>();
            lock (this.agentList)
            {
                agentList = this.agentList.Where(kv => kv.Value.isTalk).Select(kv => kv.Value).ToList();
            }
            return agentList;
        }
        /// <summary>
        /// Returns the first dictionary agent with at least one listening token, or null. The
        /// snapshot lets GetListenCount run outside the lock.
        /// </summary>
        private MediaAgent GetListeningMediaAgent()
        {
            List<KeyValuePair<string, MediaAgent>> targetList = null;
            lock (this.agentList)
            {
                targetList = this.agentList.ToList();
            }
            foreach (KeyValuePair<string, MediaAgent> kv in targetList)
            {
                MediaAgent agent = kv.Value;
                if (agent.GetListenCount() > 0)
                    return agent;
            }
            return null;
        }
        /// <summary>
        /// Removes one agent and closes its streams. The dictionary entry is found by key. Failing
        /// that, the first waiting agent with the same camera and stream type is taken, whatever
        /// its MID. The result is -1 when nothing matches. Closing happens outside the lock.
        /// </summary>
        private int DeleteMediaAgent(Guid cam_uuid, uint nAgentMID, STREAM_TYPE nStreamType, bool bNotifyEvent)
        {
            MediaAgent agent = null;
            string key = cam_uuid.ToString() + nAgentMID.ToString();
            lock (this.agentList)
            {
                this.agentList.TryGetValue(key, out agent);
                if (agent != null)
                {
                    this.agentList.Remove(key);
                }
                else
                {
                    foreach (MediaAgent wait in waitAgentList)
                    {
                        if (wait.cameraUuid == cam_uuid && wait.streamType == nStreamType)
                        {
                            // break right after Remove is required, because continuing to
                            // enumerate a modified List throws InvalidOperationException.
                            this.waitAgentList.Remove(wait);
                            agent = wait;
                            break;
                        }
                    }
                    if (agent == null)
                        return -1;
                }
            }

            // Only an open agent sends per-token MEDIA_CLOSE requests, optionally after a
            // USER_MEDIA_EVENT_REMOVE_TOKEN notification. Token data is cleared in every case
            // below.
            if (agent.bMediaOpened)
            {
                if (bNotifyEvent)
                {
                    agent.Evt_MediaEvent(EVENT_TYPE.USER_MEDIA_EVENT_REMOVE_TOKEN);
                }
                // Tokens are copied to an array under the token lock, so Req_MediaClose can change
                // the list while the loop runs.
                MediaToken[] arrMediaToken = null;
                var mediaTokenList = agent.tokenList;
                lock (mediaTokenList)
                {
                    arrMediaToken = new MediaToken[agent.tokenList.Count];
                    agent.tokenList.CopyTo(arrMediaToken);
                }

                foreach (MediaToken mediatoken in arrMediaToken)
                {
                    RequestObj reqobj = new RequestObj();
                    MediaReq medreq = new MediaReq();
                    reqobj.m_nCommand = REQ_TYPE.MEDIA_CLOSE;
                    reqobj.m_nSeqID = CommUtil.GetNextSeqID();
                    medreq.m_nStreamType = agent.streamType;
                    medreq.m_nAgentMID = agent.agentMID;
                    medreq.m_nMediaID = mediatoken.m_nMediaID;
                    medreq.ParentUuid = agent.recorderUuid;
                    medreq.Uuid = agent.cameraUuid;
                    medreq.m_nProfile = agent.profile;
                    reqobj.m_lstData.Add(medreq);
                    agent.Req_MediaClose(ref reqobj);
                }
            }

            agent.DeleteAllMediaToken();
            return (int)RES_CODE.RES_SUCCESS;
        }
        /// <summary>
        /// Deletes every agent whose recorderUuid matches, dictionary agents first and then waiting
        /// ones. Each pass works on a snapshot, so DeleteMediaAgent can take the lock itself.
        /// </summary>
        public int DeleteMediaAgentWithDeviceUID(Guid recorder_uuid, bool bNotifyEvent)
        {
            List<KeyValuePair<string, MediaAgent>> targetList = null;
            lock (this.agentList)
            {
                targetList = this.agentList.Where(n => n.Value.recorderUuid == recorder_uuid).ToList();
            }
            foreach (KeyValuePair<string, MediaAgent> kv in targetList)
            {
                MediaAgent agent = kv.Value;
                this.DeleteMediaAgent(agent.cameraUuid, agent.agentMID, agent.streamType, bNotifyEvent);
            }
            List<MediaAgent> waitAgentList = null;
            lock (this.agentList)
            {
                waitAgentList = this.waitAgentList.Where(kv => kv.recorderUuid == recorder_uuid).Select(kv => kv).ToList();
            }
            for (int i = 0; i < waitAgentList.Count; i++)
            {
                MediaAgent agent = waitAgentList[i];
                this.DeleteMediaAgent(agent.cameraUuid, agent.agentMID, agent.streamType, bNotifyEvent);
            }
            return (int)RES_CODE.RES_SUCCESS;
        }
        /// <summary>
        /// Deletes every agent of one camera in the same two snapshot passes as
        /// DeleteMediaAgentWithDeviceUID.
        /// </summary>
        public int DeleteMediaAgentWithCameraUID(Guid cam_uuid, bool bNotifyEvent)
        {
            List<KeyValuePair<string, MediaAgent>> targetList = null;
            lock (this.agentList)
            {
                targetList = this.agentList.Where(n => n.Value.cameraUuid == cam_uuid).ToList();
            }
            foreach (KeyValuePair<string, MediaAgent> kv in targetList)
            {
                MediaAgent agent = kv.Value;
                this.DeleteMediaAgent(agent.cameraUuid, agent.agentMID, agent.streamType, bNotifyEvent);
            }
            List<MediaAgent> waitAgentList = null;
            lock (this.agentList)
            {
                waitAgentList = this.waitAgentList.Where(kv => kv.cameraUuid == cam_uuid).Select(kv => kv).ToList();
            }
            for (int i = 0; i < waitAgentList.Count; i++)
            {
                MediaAgent agent = waitAgentList[i];
                this.DeleteMediaAgent(agent.cameraUuid, agent.agentMID, agent.streamType, bNotifyEvent);
            }
            return (int)RES_CODE.RES_SUCCESS;
        }
        /// <summary>
        /// Deletes every agent: dictionary agents through DeleteMediaAgent, then waiting agents.
        /// Both collections are then cleared, so anything the key lookups missed is still dropped.
        /// </summary>
        public void DeleteMediaAgentAll()
        {
            List<KeyValuePair<string, MediaAgent>> list = null;
            List<MediaAgent> waitList = null;
            lock (this.agentList)
            {
                waitList = this.waitAgentList.ToList();
                list = this.agentList.ToList();
            }
            foreach (KeyValuePair<string, MediaAgent> kv in list)
            {
                MediaAgent agent = kv.Value;
                // Dictionary agents with MID 0 are skipped here. The final Clear drops them
                // without closing their tokens.
                if (agent != null && agent.agentMID != 0)
                {
                    this.DeleteMediaAgent(agent.cameraUuid, agent.agentMID, agent.streamType, false);
                }
            }
            foreach (MediaAgent agent in waitList)
            {
                if (agent != null)
                {
                    this.DeleteMediaAgent(agent.cameraUuid, agent.agentMID, agent.streamType, false);
                }
            }
            lock (this.agentList)
            {
                this.waitAgentList.Clear();
                this.agentList.Clear();
            }
        }
        #endregion << Inner Implements >>
    }
}
