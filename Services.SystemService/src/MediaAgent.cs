/*
 * MediaAgent lets many requesters share one media stream from a camera or EPOS channel, and tracks
 * each requester as a MediaToken keyed by media ID in tokenList. Req_MediaOpen does one of two
 * things. It can forward the open to the director manager, which it does for a first opener or for
 * pull streams. Otherwise it attaches the caller to the stream that is already open and answers at
 * once. Opens waiting for the director's reply sit in requestQueue, and Res_MediaOpen or
 * Res_MediaOpenEx answer all of them with one response and one cached video profile. OnMedia sends
 * each incoming frame to every token, and Req_MediaClose removes tokens and forwards a close only
 * when none remain or the close has no requesting manager. tokenList is also the lock for
 * isMediaOpened, and requestQueue is locked on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;

using RENSATO.SSM.Libraries.DataStructure.IManager;

using Library.Logger;

namespace Services.SystemService
{
	/// <summary>
	/// Per-stream state for one channel: its identity, its open flag, the tokens of the requesters
	/// sharing it, and the open requests still waiting for the director's reply.
	/// </summary>
	internal class MediaAgent
	{
        // --------------------------------------------------
        //  Member Variables
        // --------------------------------------------------

        private static readonly Logger logger = Library.Logger.LogConfig.GET(typeof(MediaAgent));

        /// <summary>
        /// Manager used for traffic in both directions: RequestEx sends requests to the director,
        /// and OnResponseEx, OnEventEx and the input sinks carry answers and media back to
        /// requesters.
        /// </summary>
        private IBaseMan ISystemService = null;

        /// <summary>
        /// Used for channel lookups, parent media server lookups and the covert-permission check.
        /// </summary>
        private DataCenter dataCenter = null;

        private DeleGetNextMediaID D_GetNextMediaID;

        /// <summary>
        /// Set by Res_MediaOpenEx to the media ID carried in the director's response.
        /// </summary>
        public uint realMediaID = 0;

        public PROFILE_TYPE profileType;
        /// <summary>
        /// Zero means not yet known; Res_MediaOpen fills it from the first response's MediaReq and
        /// never overwrites a nonzero value.
        /// </summary>
        public uint profile;
        /// <summary>
        /// Media ID of the shared stream on the director side. Requesters joining an open stream
        /// get it as m_nAgentMID. Close and control requests have their media ID replaced with it
        /// before they go to the director.
        /// </summary>
        public uint agentMID = 0;
        public STREAM_TYPE streamType;

        /// <summary>
        /// Keeps its previous value when SetCameraInfo finds no parent media server.
        /// </summary>
        public Guid mediaServerUuid = Guid.Empty;
        public Guid recorderUuid = Guid.Empty;
        public Guid cameraUuid = Guid.Empty;
        /// <summary>
        /// When not Empty, a close that leaves other tokens open returns MEDIA_FROM_NVR_PLAYBACK
        /// instead of SUCCESS.
        /// </summary>
        public Guid realCameraUuid = Guid.Empty;

        /// <summary>
        /// Read and written under the tokenList lock. It is cleared by DeleteAllMediaToken, by the
        /// last close, and by profile-change or status-change events on push video.
        /// </summary>
        public bool isMediaOpened = false;
        /// <summary>
        /// Holds at most one token per media ID, because AddMediaToken overwrites a matching entry.
        /// The list object is also the monitor that guards isMediaOpened.
        /// </summary>
        public List<MediaToken> tokenList = new List<MediaToken>();

        /// <summary>
        /// Tick count in milliseconds, restarted on each first open and on each OnMedia call.
        /// OnMedia also uses it as "now" for the periodic media log.
        /// </summary>
        public uint lastMediaReceived = 0;

        public bool isTalk = false;
        /// <summary>
        /// Zero with isTalk set means the master side is talking; GetTalkingMediaToken then builds
        /// a token that is not in tokenList.
        /// </summary>
        public uint talkMediaID = 0;
        public uint talkRequestTick = 0;

        /// <summary>
        /// When true, OnMedia drops every video and audio frame before delivery. It is set only for
        /// a covert camera whose user lacks USER_CAP_COVERT.
        /// </summary>
        public bool isCovert = false;
        /// <summary>
        /// Bit flags that OnMedia tests against STREAM_CAPABILITY values to decide whether a frame
        /// type may pass.
        /// </summary>
        public ENTITY_CAPABILITY capability;

        /// <summary>
        /// The ELD sub type stops Req_MediaClose from sending its own close request on to the
        /// director.
        /// </summary>
        public CHANNEL_SUB_TYPE cameraType;

        /// <summary>
        /// Open requests waiting for the director's response. Res_MediaOpen answers all of them at
        /// once and empties the queue.
        /// </summary>
        public Queue<RequestObj> requestQueue = new Queue<RequestObj>();

        /// <summary>
        /// Latest profile taken from a response. It is appended to every open request that
        /// Res_MediaOpen answers, so late joiners get the same profile.
        /// </summary>
        public VideoProfileInfo videoProfileInfo = null;

        /// <summary>
        /// Counters for received frames and bytes. They are reset on each new open and written out
        /// by OnMedia and by the last close.
        /// </summary>
        public MEDIA_LOG mediaLog;

        /// <summary>
        /// Empties the token list and request queue under their own locks and drops the cached
        /// profile reference.
        /// </summary>
        ~MediaAgent()
        {
            lock (tokenList)
            {
                tokenList.Clear();
            }

            lock (requestQueue)
            {
                requestQueue.Clear();
            }

            if (videoProfileInfo != null)
            {
                videoProfileInfo = null;
            }            
        }

        /// <summary>
        /// Stores only the collaborators. Camera identity, stream type and profile come later from
        /// SetCameraInfo.
        /// </summary>
        public MediaAgent(IBaseMan ISysMan, DataCenter data_center, DeleGetNextMediaID _GetNextMediaID)
        {
            ISystemService = ISysMan;

            dataCenter = data_center;

            D_GetNextMediaID = _GetNextMediaID;
        }

        /// <summary>
        /// Records which camera, recorder and media server this stream belongs to, plus the profile
        /// and stream type requested.
        /// </summary>
        public void SetCameraInfo(BaseUnit camera, PROFILE_TYPE nProfileType, uint nProfile, STREAM_TYPE nStreamType)
        {
            streamType = nStreamType;

            recorderUuid = camera.ParentUuid;
            cameraUuid = camera.Uuid;

            profileType = nProfileType;
            profile = nProfile;

            BaseUnit mediaServer;

            // Walks up from the camera to the nearest media server channel; if there is none,
            // mediaServerUuid keeps its previous value.
            mediaServer = dataCenter.FindParentChannel(camera.Uuid, CHANNEL_TYPE.CHANNEL_TYPE_MEDIA_SERVER);
            if (mediaServer != null)
            {
                mediaServerUuid = mediaServer.Uuid;
            }

            // Non-Camera units such as EPOS leave cameraType, isCovert and capability untouched.
            if (camera is Camera)
            {
                cameraType = (camera as Camera).ChannelSubType;

                if (streamType == STREAM_TYPE.STREAM_VIDEO)
                {
                    // Covert filtering applies only to the two video stream types. For any other
                    // stream type isCovert keeps whatever value it had before.
                    isCovert = (((camera as Camera).m_bCovert == true) && (dataCenter.CheckUserPermission(camera.Uuid, USER_CAP.USER_CAP_COVERT) == false)) ? true : false;
                }
                else if (streamType == STREAM_TYPE.STREAM_VIDEO_PULL)
                {
                    isCovert = (((camera as Camera).m_bCovert == true) && (dataCenter.CheckUserPermission(camera.Uuid, USER_CAP.USER_CAP_COVERT) == false)) ? true : false;
                }

                capability = camera.Capability;
            }
        }

        /// <summary>
        /// Adds a token or updates one in place, keyed by media ID, and always returns 0. Callers
        /// that already hold tokenList can call it because Monitor locks are re-entrant, and
        /// GetMediaToken takes the same lock again inside.
        /// </summary>
        private int AddMediaToken(MediaReq medReq, MAN_TYPE nReqMan)
        {
            lock (tokenList)
            {
                // A second open under an existing media ID replaces that token's screen, callback,
                // manager and redirect target, so no duplicate entry is made.
                MediaToken token = GetMediaToken(medReq.m_nMediaID);
                if (token == null)
                {
                    token = new MediaToken();
                    token.m_nMediaID = medReq.m_nMediaID;
                    token.m_nScreenID = medReq.m_nScreenID;
                    token.D_OnMedia = medReq.D_OnMedia;
                    token.m_nReqMan = nReqMan;
                    token.m_RedirectUuid = medReq.RedirectUuid;

                    tokenList.Add(token);
                }
                else
                {
                    token.m_nMediaID = medReq.m_nMediaID;
                    token.m_nScreenID = medReq.m_nScreenID;
                    token.D_OnMedia = medReq.D_OnMedia;
                    token.m_nReqMan = nReqMan;
                    token.m_RedirectUuid = medReq.RedirectUuid;
                }
            }

            return 0;
        }

        /// <summary>
        /// Removes the first token with this media ID and returns 0, or returns -1 when none
        /// matches. Returning straight after Remove means the foreach never goes on over the
        /// changed list.
        /// </summary>
        public int DeleteMediaToken(uint nMediaID)
        {
            lock (tokenList)
            {
                foreach (MediaToken token in tokenList)
                {
                    if (token.m_nMediaID == nMediaID)
                    {
                        tokenList.Remove(token);
                        return 0;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Clears the open flag and every token in one locked step, so no reader can see the flag
        /// set with an empty list.
        /// </summary>
        public int DeleteAllMediaToken()
        {
            lock (tokenList)
            {
                isMediaOpened = false;
                tokenList.Clear();
            }

            return 0;
        }

        /// <summary>
        /// Linear search under the lock. The token it returns is then used by callers without the
        /// lock held.
        /// </summary>
        public MediaToken GetMediaToken(uint nMediaID)
        {
            lock (tokenList)
            {
                foreach (MediaToken token in tokenList)
                {
                    if (token.m_nMediaID == nMediaID)
                    {
                        return token;
                    }
                }
            }

            return null;
        }

        public int GetMediaTokenCount()
        {
            lock (tokenList)
            {
                return tokenList.Count;
            }
        }

        /// <summary>
        /// Counts the tokens with listening switched on. Req_MediaControl uses this count to decide
        /// when to forward LISTEN_ON and LISTEN_OFF.
        /// </summary>
        public int GetListenCount()
        {
            int nRet = 0;
            lock (tokenList)
            {
                foreach (MediaToken token in tokenList)
                {
                    if (token.m_bListen == true)
                    {
                        nRet += 1;
                    }
                }
            }

            return nRet;
        }

        /// <summary>
        /// Returns null when no talk is active. A talkMediaID of 0 gives a new master token with
        /// IDs 0 that is not in tokenList. Any other ID gives the matching token, or null if that
        /// token has already been removed.
        /// </summary>
        public MediaToken GetTalkingMediaToken()
        {
            if (isTalk == false)
            {
                return null;
            }

            if (talkMediaID != 0)
            {
                lock (tokenList)
                {
                    foreach (MediaToken token in tokenList)
                    {
                        if (token.m_nMediaID == talkMediaID)
                        {
                            return token;
                        }
                    }
                }
            }
            else
            {
                return new MediaToken()
                {
                    m_nMediaID = 0,
                    m_nScreenID = 0,
                    m_nReqMan = MAN_TYPE.MAN_TYPE_MASTER,
                };
            }
            

            return null;
        }

        /// <summary>
        /// Returns the first listening token in list order, or null.
        /// </summary>
        public MediaToken GetListeningMediaToken()
        {
            lock (tokenList)
            {
                foreach (MediaToken token in tokenList)
                {
                    if (token.m_bListen == true)
                    {
                        return token;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// True when any token holds this media ID; it does the same search as GetMediaToken but
        /// answers yes or no.
        /// </summary>
        private bool IsValidMediaID(uint nMediaID)
        {
            lock (tokenList)
            {
                foreach (MediaToken token in tokenList)
                {
                    if (token.m_nMediaID == nMediaID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the raw numeric value of each token's manager type with req_man.
        /// </summary>
        public bool ExistsRequestManType(uint req_man)
        {
            lock (tokenList)
            {
                return tokenList.Exists(n => ((uint)n.m_nReqMan == req_man));
            }
        }

        /// <summary>
        /// Opens media for the requester on top of reqobj's manager stack. It either starts the
        /// shared stream through the director, attaches the requester to the open stream, or
        /// answers an error. Most paths return SUCCESS and deliver the real result through
        /// Res_MediaOpen. nRet never changes, so unhandled stream types such as audio do nothing
        /// and return SUCCESS.
        /// </summary>
        public int Req_MediaOpen(ref RequestObj reqobj)
        {
            // m_lstData[0] must be the MediaReq. An empty list is rejected here before any cast.
            if (reqobj.m_lstData.Count == 0)
            {
                return (int)RES_CODE.ERR_INVALID_PARAMETER;
            }

            MediaReq medReq = (reqobj.m_lstData[0] as MediaReq);
            int nRet = (int)RES_CODE.SUCCESS;

            BaseUnit baseUnit = dataCenter.GetChannel(medReq.Uuid);
            // Only Camera and EPOS channels can stream; an unknown UUID gives a null unit, which
            // also fails both type tests.
            if ((baseUnit is Camera == false) && (baseUnit is Epos == false))
            {
                return (int)RES_CODE.INVALID_DATA;
            }

            // Capability is refreshed from the channel on every open so that OnMedia's filtering
            // follows the current unit.
            capability = baseUnit.Capability;

            // (1) Video - Stream
            if (baseUnit is Camera)
            {
                if (medReq.m_nStreamType == STREAM_TYPE.STREAM_VIDEO)
                {
                    // A manager type of 0 marks a request with no requester to answer. Such a
                    // request never gets a token on the push-video paths.
                    MAN_TYPE nReqMan = reqobj.PeekLastManType();

                    // A camera without the push-video capability is refused at once, and
                    // Res_MediaOpen also sends the refusal to any open already queued.
                    if ((((long)baseUnit.Capability & (long)STREAM_CAPABILITY.STREAM_VIDEO) != (long)STREAM_CAPABILITY.STREAM_VIDEO))
                    {
                        if (nReqMan == (MAN_TYPE)0)
                        {
                            return (int)RES_CODE.SUCCESS;
                        }

                        reqobj.m_nResCode = RES_CODE.NOT_SUPPORTED_FUNCTION;
                        logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({medReq.m_nScreenID})]" +
                            $" : RES({reqobj.m_nResCode})");
                        return Res_MediaOpen(reqobj);
                    }

                    // The open flag test and the first-open setup below run under a manual Monitor
                    // lock so they happen as one step. The lock is released separately in each
                    // branch before calls go out to other managers.
                    if ((((long)baseUnit.Status & (long)UNIT_STATUS.UNIT_ONLINE) == (long)UNIT_STATUS.UNIT_ONLINE))
                    {
                        Monitor.Enter(tokenList);
                        // The stream counts as closed when the flag is clear or no tokens remain.
                        // For example, the flag may still be true after every token was deleted
                        // one by one, and then this path reopens the stream anyway.
                        if ((isMediaOpened == false) || (this.GetMediaTokenCount() == 0))
                        {
                            isCovert = (((baseUnit as Camera).m_bCovert == true) && (dataCenter.CheckUserPermission(baseUnit.Uuid, USER_CAP.USER_CAP_COVERT) == false)) ? true : false;

                            isMediaOpened = true;

                            mediaLog.Reset();                                   // for Subscriber log

                            // On a first open the agent media ID is not yet known, so 0 goes to
                            // the director.
                            medReq.m_nAgentMID = 0;
                            if (nReqMan != (MAN_TYPE)0)
                            {
                                AddMediaToken(medReq, nReqMan);
                            }

                            Monitor.Exit(tokenList);

                            lastMediaReceived = Win32API.GetTickCount();

                            // The disable flag takes precedence; the unlimited-streaming code is
                            // set only for enabled channels. Either code travels with the request
                            // to the director.
                            if (baseUnit.Disable == true)
                            {
                                reqobj.m_nResCode = RES_CODE.MONITORING_DISABLE;
                            }
                            else if (((long)baseUnit.Capability & (long)ENTITY_CAPABILITY.CAPABILITY_UNLIMITED_STREAMING) == (long)ENTITY_CAPABILITY.CAPABILITY_UNLIMITED_STREAMING)
                            {
                                reqobj.m_nResCode = RES_CODE.UNLIMITED_STREAMING;
                            }

                            logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({medReq.m_nScreenID})]" +
                                $" : MID({medReq.m_nMediaID}/{medReq.m_nAgentMID}),TOKEN_NUM({tokenList.Count})");
                            if (nReqMan != (MAN_TYPE)0)
                            {
                                // Any requests still queued from an earlier open are dropped, and
                                // their tokens are deleted. This request then becomes the single
                                // one waiting for the director's answer.
                                lock(requestQueue)
                                {
                                    while (requestQueue.Count > 0)
                                    {
                                        MediaReq mediaReq = (MediaReq)(requestQueue.Dequeue().m_lstData[0]);
                                        DeleteMediaToken(mediaReq.m_nMediaID);
                                    }

                                    requestQueue.Enqueue(reqobj);
                                }
                            }

                            // reqobj goes to the director by reference. The copy left in
                            // requestQueue is what Res_MediaOpen later answers, together with any
                            // requests that join in the meantime.
                            ISystemService.RequestEx(ref reqobj, MAN_TYPE.MAN_TYPE_DIRECTOR);
                        }
                        else
                        {
                            Monitor.Exit(tokenList);

                            // A joining requester gets the agent media ID of the stream that is
                            // already open, instead of 0.
                            medReq.m_nAgentMID = this.agentMID;
                            if (nReqMan != (MAN_TYPE)0)
                            {
                                AddMediaToken(medReq, nReqMan);
                            }

                            logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({medReq.m_nScreenID})]" +
                                $" : MID({medReq.m_nMediaID}/{medReq.m_nAgentMID}),TOKEN_NUM({tokenList.Count})");
                            lock (requestQueue)
                            {
                                // A non-empty queue means the first open has not been answered
                                // yet. The joiner waits in the queue and is answered with that
                                // same response. Otherwise it is answered at once from the cached
                                // profile.
                                if (requestQueue.Count > 0)
                                {
                                    requestQueue.Enqueue(reqobj);
                                    return (int)RES_CODE.SUCCESS;
                                }
                            }

                            Res_MediaOpen(reqobj);

                            // Redirected requests are answered the normal way, and then the caller
                            // is told by this return code that the media comes from NVR playback.
                            if (medReq.RedirectUuid != Guid.Empty)
                            {
                                return (int)RES_CODE.MEDIA_FROM_NVR_PLAYBACK;
                            }
                        }
                    }
                    else
                    {
                        // For an offline camera the requester still gets a token and then a
                        // CAMERA_NOT_EXIST response. A request without a requester is simply
                        // accepted.
                        if (nReqMan == (MAN_TYPE)0)
                        {
                            return (int)RES_CODE.SUCCESS;
                        }

                        AddMediaToken(medReq, nReqMan);
                        reqobj.m_nResCode = RES_CODE.CAMERA_NOT_EXIST;
                        logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({medReq.m_nScreenID})]" +
                            $" : MID({medReq.m_nMediaID}/{medReq.m_nAgentMID}),TOKEN_NUM({tokenList.Count})");
                        // Extension cameras get no immediate answer on this offline path.
                        if (((baseUnit as Camera).Extension == false))
                        {
                            Res_MediaOpen(reqobj);
                        }
                    }
                }
                // (2) Video - Pull
                else if ((medReq.m_nStreamType == STREAM_TYPE.STREAM_VIDEO_PULL) || (medReq.m_nStreamType == STREAM_TYPE.STREAM_VIDEO_REDIRECT)
                    || (medReq.m_nStreamType == STREAM_TYPE.STREAM_H264_PULL) || (medReq.m_nStreamType == STREAM_TYPE.STREAM_H264_REDIRECT)
                    || (medReq.m_nStreamType == STREAM_TYPE.STREAM_REDIRECT))
                {
                    // A redirect is refused at once when the camera lacks the redirect capability,
                    // in the same way the push-video refusal works.
                    if ((medReq.m_nStreamType == STREAM_TYPE.STREAM_VIDEO_REDIRECT) && (((long)baseUnit.Capability & (long)STREAM_CAPABILITY.STREAM_VIDEO_REDIRECT) != (long)STREAM_CAPABILITY.STREAM_VIDEO_REDIRECT))
                    {
                        reqobj.m_nResCode = RES_CODE.NOT_SUPPORTED_FUNCTION;
                        logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({medReq.m_nScreenID})]" +
                            $" : RES({reqobj.m_nResCode})");
                        return Res_MediaOpen(reqobj);
                    }

                    if (medReq.m_nStreamType == STREAM_TYPE.STREAM_VIDEO_REDIRECT)
                    {
                        BaseUnit baseUnit2 = dataCenter.GetChannel(medReq.ParentUuid);
                        // Sharing is tried only when the parent is a Recorder of a type other than
                        // NETWORK_VIDEO_RECORDER_CMS. Any other parent falls through and the
                        // redirect is forwarded below.
                        if ((baseUnit2 is Recorder) && ((baseUnit2 as Recorder).RecorderType != RECORDER_TYPE.NETWORK_VIDEO_RECORDER_CMS))       // Local NVR인 경우에만 연결공유
                        {
                            MAN_TYPE nReqMan = reqobj.PeekLastManType();

                            Monitor.Enter(tokenList);
                            // Here the test is the reverse of the push path: the request is shared
                            // only when the stream is flagged open and at least one token exists.
                            if (isMediaOpened == true && GetMediaTokenCount() > 0)
                            {
                                Monitor.Exit(tokenList);

                                medReq.m_nAgentMID = this.agentMID;
                                if (nReqMan != (MAN_TYPE)0)
                                {
                                    AddMediaToken(medReq, nReqMan);
                                }

                                logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({medReq.m_nScreenID})]" +
                                    $" : MID({medReq.m_nMediaID}/{medReq.m_nAgentMID}),TOKEN_NUM({tokenList.Count})");
                                lock (requestQueue)
                                {
                                    if (requestQueue.Count > 0)
                                    {
                                        requestQueue.Enqueue(reqobj);
                                        return (int)RES_CODE.SUCCESS;
                                    }
                                }

                                return Res_MediaOpen(reqobj);
                            }
                            else
                            {
                                Monitor.Exit(tokenList);
                            }
                        }
                    }

                    // Pull, H264 and redirect streams that are not shared are handled here. The
                    // token is added even when the manager type is 0.
                    isCovert = (((baseUnit as Camera).m_bCovert == true) && (dataCenter.CheckUserPermission(baseUnit.Uuid, USER_CAP.USER_CAP_COVERT) == false)) ? true : false;

                    lock (tokenList)
                    {
                        AddMediaToken(medReq, reqobj.PeekLastManType());
                        isMediaOpened = true;

                        mediaLog.Reset();                                   // for Subscriber log
                    }

                    logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({medReq.m_nScreenID})]" +
                        $" : MID({medReq.m_nMediaID}/{medReq.m_nAgentMID}),TOKEN_NUM({tokenList.Count})");

                    // When a redirect request finds other tokens already present after its own was
                    // added, it is answered locally instead of opening a second director stream.
                    // For example, with one token before and this one added, the count is 2.
                    if ((medReq.m_nStreamType == STREAM_TYPE.STREAM_VIDEO_REDIRECT) && (tokenList.Count > 1))
                    {
                        return Res_MediaOpen(reqobj);
                    }

                    ISystemService.RequestEx(ref reqobj, MAN_TYPE.MAN_TYPE_DIRECTOR);
                }
            }
            else if (baseUnit is Epos)
            {
                // The EPOS push path works like the camera path but skips the capability and
                // covert checks.
                if (medReq.m_nStreamType == STREAM_TYPE.STREAM_VIDEO)
                {
                    MAN_TYPE nReqMan = reqobj.PeekLastManType();

                    if ((((long)baseUnit.Status & (long)UNIT_STATUS.UNIT_ONLINE) == (long)UNIT_STATUS.UNIT_ONLINE))
                    {
                        if ((isMediaOpened == false) || (this.GetMediaTokenCount() == 0))
                        {
                            isMediaOpened = true;

                            mediaLog.Reset();

                            medReq.m_nAgentMID = 0;
                            if (nReqMan != (MAN_TYPE)0)
                            {
                                AddMediaToken(medReq, nReqMan);
                            }

                            lastMediaReceived = Win32API.GetTickCount();

                            logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({medReq.m_nScreenID})]" +
                                $" : MID({medReq.m_nMediaID}/{medReq.m_nAgentMID}),TOKEN_NUM({tokenList.Count})");
                            // A real requester is answered at once. Its manager stack is then
                            // cleared before the same object is forwarded to the director.
                            if (nReqMan != (MAN_TYPE)0)
                            {
                                Res_MediaOpen(reqobj);
                                reqobj.m_stkReqMan.Clear();
                            }

                            ISystemService.RequestEx(ref reqobj, MAN_TYPE.MAN_TYPE_DIRECTOR);
                        }
                        else
                        {
                            medReq.m_nAgentMID = this.agentMID;
                            if (nReqMan != (MAN_TYPE)0)
                            {
                                AddMediaToken(medReq, nReqMan);
                            }

                            logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({medReq.m_nScreenID})]" +
                                $" : MID({medReq.m_nMediaID}/{medReq.m_nAgentMID}),TOKEN_NUM({tokenList.Count})");
                            Res_MediaOpen(reqobj);
                        }
                    }
                    else
                    {
                        if (nReqMan == (MAN_TYPE)0)
                        {
                            return (int)RES_CODE.SUCCESS;
                        }

                        AddMediaToken(medReq, nReqMan);
                        logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({medReq.m_nScreenID})]" +
                            $" : MID({medReq.m_nMediaID}/{medReq.m_nAgentMID}),TOKEN_NUM({tokenList.Count})");
                        // Status is read again here: an offline unit gives CAMERA_NOT_EXIST, and
                        // any other status gives NOT_SUPPORTED_FUNCTION.
                        if (((long)baseUnit.Status & (long)UNIT_STATUS.UNIT_ONLINE) != (long)UNIT_STATUS.UNIT_ONLINE)
                        {
                            reqobj.m_nResCode = RES_CODE.CAMERA_NOT_EXIST;
                        }
                        else
                        {
                            reqobj.m_nResCode = RES_CODE.NOT_SUPPORTED_FUNCTION;
                        }
                        Res_MediaOpen(reqobj);
                    }
                }
                // (2) Video - Pull
                else if ((medReq.m_nStreamType == STREAM_TYPE.STREAM_VIDEO_PULL) || (medReq.m_nStreamType == STREAM_TYPE.STREAM_VIDEO_REDIRECT)
                    || (medReq.m_nStreamType == STREAM_TYPE.STREAM_H264_PULL) || (medReq.m_nStreamType == STREAM_TYPE.STREAM_H264_REDIRECT))
                {
                    // Each EPOS pull-type request is always forwarded on its own. The plain
                    // STREAM_REDIRECT type is not accepted here, unlike the camera branch.
                    lock (tokenList)
                    {
                        AddMediaToken(medReq, reqobj.PeekLastManType());
                        isMediaOpened = true;

                        mediaLog.Reset();                                   // for Subscriber log
                    }

                    logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({medReq.m_nScreenID})]" +
                        $" : MID({medReq.m_nMediaID}/{medReq.m_nAgentMID}),TOKEN_NUM({tokenList.Count})");

                    ISystemService.RequestEx(ref reqobj, MAN_TYPE.MAN_TYPE_DIRECTOR);
                }
            }

            return nRet;
        }

        /// <summary>
        /// Answers every open waiting in requestQueue with one response. It caches the profile and
        /// the first known profile number, and it returns SUCCESS whatever the sinks return.
        /// </summary>
        public int Res_MediaOpen(RequestObj resobj)
        {
            MediaReq media = (MediaReq)resobj.m_lstData[0];

            if (profile == 0)
            {
                profile = media.m_nProfile;
            }

            // A profile inside the response replaces the cached one. Otherwise the cached one is
            // added to the response, so resobj carries a profile whenever one has ever been seen.
            BaseObj videoProfile = resobj.m_lstData.Find((obj) => obj is VideoProfileInfo);
            if (videoProfile != null)
            {
                videoProfileInfo = (VideoProfileInfo)videoProfile;
            }
            else if (videoProfileInfo != null)
            {
                resobj.m_lstData.Add(videoProfileInfo);
            }

            RequestObj[] reqArray;
            lock (requestQueue)
            {
                // resobj is added unless it is already queued, for example when it is the request
                // queued by the first open. Either way it is answered exactly once in the loop
                // below.
                if (requestQueue.Contains(resobj) == false)
                {
                    requestQueue.Enqueue(resobj);
                }

                // The queue is copied and cleared under its lock, and the responses are sent after
                // the lock is released. An open arriving during delivery therefore starts a new
                // queue.
                reqArray = new RequestObj[requestQueue.Count];
                requestQueue.CopyTo(reqArray, 0);
                requestQueue.Clear();
            }

            foreach (RequestObj reqobj in reqArray)
            {
                // Each request's data is cut back to its MediaReq alone before the profile is
                // added again, so every answer holds exactly [MediaReq, profile]. For resobj, a
                // profile added above is removed and added back, never duplicated. Every queued
                // request must keep at least its MediaReq.
                reqobj.m_lstData.RemoveRange(1, reqobj.m_lstData.Count - 1);

                if (videoProfileInfo != null)
                {
                    reqobj.m_lstData.Add(videoProfileInfo);
                }

                ISystemService.OnResponseEx(reqobj);
            }

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Handles a director response whose MediaReq carries the real stream media ID. The
        /// response is applied to the request at the head of the queue, and everything waiting is
        /// answered through Res_MediaOpen. With an empty queue nothing is stored and nothing is
        /// answered.
        /// </summary>
        public int Res_MediaOpenEx(RequestObj resobj)
        {
            RequestObj reqobj = null;
            MediaReq media = (MediaReq)resobj.m_lstData[0];

            lock (requestQueue)
            {
                if (requestQueue.Count > 0)
                {
                    reqobj = requestQueue.Peek();
                }
            }

            if (reqobj != null)
            {
                BaseObj videoProfile = resobj.m_lstData.Find((obj) => obj is VideoProfileInfo);
                if (videoProfile != null)
                {
                    // The response's profile is appended to the queued request, so Res_MediaOpen
                    // finds it there and caches it.
                    reqobj.m_lstData.Add(videoProfile);
                }

                this.realMediaID = media.m_nMediaID;
                this.Res_MediaOpen(reqobj);
            }

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Closes one requester's share of the stream. The director is sent a close only when this
        /// was the last token or the request has no requesting manager. Otherwise the requester is
        /// answered locally and the shared stream stays open.
        /// </summary>
        public int Req_MediaClose(ref RequestObj reqobj)
        {
            if (reqobj.m_lstData.Count == 0)
            {
                return (int)RES_CODE.ERR_INVALID_PARAMETER;
            }

            MediaReq media = (reqobj.m_lstData[0] as MediaReq);
            MAN_TYPE nReqMan = reqobj.PeekLastManType();

            BaseUnit baseUnit = dataCenter.GetChannel(media.Uuid);

            if (media.m_nStreamType == STREAM_TYPE.STREAM_VIDEO_PULL || media.m_nStreamType == STREAM_TYPE.STREAM_VIDEO_REDIRECT)
            {
                int nCount = 0;
                // Pull and redirect closes wait for the open response to set agentMID, polling
                // every 10 ms. The counter breaks after 501 sleeps, about 5 seconds, and the close
                // then goes on with whatever agentMID holds.
                while (agentMID == 0)
                {
                    if (nCount++ > 500)
                    {
                        break;
                    }

                    System.Threading.Thread.Sleep(10);
                }
            }

            Monitor.Enter(tokenList);
            // Only a real requester's token is removed; a close without a requester leaves the
            // tokens in place.
            if (nReqMan != (MAN_TYPE)0)
            {
                DeleteMediaToken(media.m_nMediaID);
            }

            // The director knows the stream by its agent ID, not by the requester's media ID.
            media.m_nAgentMID = agentMID;

            logger.Debug($"----- [CMD({reqobj.m_nCommand}/{reqobj.m_nSubCommand}),SEQ({reqobj.m_nSeqID}),ReqMan({reqobj.PeekLastManType()}),SID({media.m_nScreenID})]" +
                $" : MID({media.m_nMediaID}/{media.m_nAgentMID}),TOKEN_NUM({tokenList.Count})");
            // A close with no requesting manager ends the stream even while other tokens remain.
            // The final counters are logged before the lock is released.
            if (GetMediaTokenCount() == 0 || nReqMan == (MAN_TYPE)0)
            {
                isMediaOpened = false;

                logger.Debug(string.Format("[MEDIA LOG (CLOSE)  : MediaID({0})/{1}, {2}({3})] StartTime({4} {5}), VideoCount({6}), FrameBytes({7})",
                    agentMID, streamType, (baseUnit != null) ? baseUnit.Name : "", cameraUuid,
                    mediaLog.tDiagOpendTime.ToShortDateString(), mediaLog.tDiagOpendTime.ToShortTimeString(),
                    mediaLog.nReceivedVideoCount, mediaLog.nReceivedFrameBytes));

                Monitor.Exit(tokenList);

                if (media.m_nStreamType == STREAM_TYPE.STREAM_VIDEO_PULL || media.m_nStreamType == STREAM_TYPE.STREAM_VIDEO_REDIRECT)
                {
                    // For pull and redirect streams the requester's own request goes to the
                    // director unchanged, and no local answer is given here.
                    return ISystemService.RequestEx(ref reqobj, MAN_TYPE.MAN_TYPE_DIRECTOR);
                }
                else
                {
                    // For push streams the requester is answered first. A copy with an empty
                    // manager stack then goes to the director in place of reqobj.
                    if (nReqMan != (MAN_TYPE)0)
                    {
                        Res_MediaClose(reqobj);
                    }

                    // ELD PC, JPEG Media는 Recorder에 별도의 Request가 전달되지 않음
                    if (this.cameraType == CHANNEL_SUB_TYPE.CHANNEL_SUB_TYPE_ELD)
                    {
                        return (int)RES_CODE.SUCCESS;
                    }

                    RequestObj req = reqobj.Copy();
                    req.m_stkReqMan.Clear();

                    return ISystemService.RequestEx(ref req, MAN_TYPE.MAN_TYPE_DIRECTOR);
                }
            }
            else
            {
                // Other tokens remain, so only this requester is answered. The token was already
                // removed above, so the delete inside Res_MediaClose finds nothing.
                Monitor.Exit(tokenList);
                Res_MediaClose(reqobj);

                if (this.realCameraUuid != Guid.Empty)
                {
                    return (int)RES_CODE.MEDIA_FROM_NVR_PLAYBACK;
                }

                return (int)RES_CODE.SUCCESS;
            }
        }

        /// <summary>
        /// Removes the closed requester's token if it is still present and passes the response on
        /// through the manager.
        /// </summary>
        public int Res_MediaClose(RequestObj resobj)
        {
            MediaReq media = (MediaReq)resobj.m_lstData[0];

            this.DeleteMediaToken(media.m_nMediaID);

            return ISystemService.OnResponseEx(resobj);
        }

        /// <summary>
        /// Handles control requests for one token and returns -1 when there is no data or the media
        /// ID is unknown. Listening is counted by reference across tokens. Other controls are
        /// forwarded only for pull and redirect streams; push streams get -1 with no response.
        /// </summary>
        public int Req_MediaControl(RequestObj reqobj)
        {
            if (reqobj.m_lstData.Count == 0)
            {
                return -1;
            }

            MediaCtrl mediaCtrl = reqobj.m_lstData[0] as MediaCtrl;
            MediaToken token = this.GetMediaToken(mediaCtrl.m_nMediaID);
            if (token == null)
            {
                return -1;
            }

            // Example with tokens A and B: A switches on, the count becomes 1 and LISTEN_ON goes
            // to the director. B switches on, the count becomes 2 and B is answered locally. A
            // switches off, the count becomes 1 and A is answered locally. B switches off, the
            // count becomes 0 and LISTEN_OFF goes to the director.
            if (mediaCtrl.m_nControl == MEDIA_CONTROL.MEDIA_CONTROL_LISTEN_ON)
            {
                token.m_bListen = true;
                if (this.GetListenCount() > 1)
                {
                    return ISystemService.OnResponseEx(reqobj);
                }

                // The control is rewritten to address the shared stream by its agent media ID
                // before it is forwarded.
                mediaCtrl.m_nMediaID = agentMID;
                return ISystemService.RequestEx(ref reqobj, MAN_TYPE.MAN_TYPE_DIRECTOR);
            }
            else if (mediaCtrl.m_nControl == MEDIA_CONTROL.MEDIA_CONTROL_LISTEN_OFF)
            {
                token.m_bListen = false;
                if (this.GetListenCount() >= 1)
                {
                    return ISystemService.OnResponseEx(reqobj);
                }

                mediaCtrl.m_nMediaID = agentMID;
                return ISystemService.RequestEx(ref reqobj, MAN_TYPE.MAN_TYPE_DIRECTOR);
            }
            else if ((this.streamType == STREAM_TYPE.STREAM_VIDEO_PULL) || (this.streamType == STREAM_TYPE.STREAM_VIDEO_REDIRECT))
            {
                lock (tokenList)
                {
                    mediaCtrl.m_nMediaID = agentMID;
                    // A control that carries a callback also redirects where this token's media
                    // goes from now on, because OnMedia prefers D_OnMedia over the input sink.
                    if (mediaCtrl.D_OnMedia != null)
                    {
                        token.D_OnMedia = mediaCtrl.D_OnMedia;
                    }
                }

                return ISystemService.RequestEx(ref reqobj, MAN_TYPE.MAN_TYPE_DIRECTOR);
            }

            return -1;
        }

        /// <summary>
        /// Passes the director's control answer back unchanged.
        /// </summary>
        public int Res_MediaControl(RequestObj ResObj)
        {
            return ISystemService.OnResponseEx(ResObj);
        }

        /// <summary>
        /// Sends a channel event to each token's requesting manager. Each copy has m_nParam set to
        /// that token's media ID and, for profile events, a payload rebuilt for that token. Tokens
        /// whose manager has no input sink are skipped.
        /// </summary>
        public int Evt_MediaEvent(EventObj EvtObj)                  // Added for PTZ
        {
            MediaToken[] tokenArray = null;
            lock (tokenList)
            {
                if (streamType == STREAM_TYPE.STREAM_VIDEO)
                {
                    if (EvtObj.m_nCommand == EVENT_TYPE.EVENT_VIDEO_PROFILE_CHANGED || EvtObj.m_nCommand == EVENT_TYPE.EVENT_CHANNEL_STATUS_CHANGED)
                    {
                        // After a profile or status change the push stream is marked closed, so
                        // the next open goes to the director again instead of joining.
                        isMediaOpened = false;
                    }
                }

                // Tokens are copied under the lock so that sink callbacks run without holding it.
                tokenArray = new MediaToken[tokenList.Count];
                tokenList.CopyTo(tokenArray);
            }

            foreach (MediaToken token in tokenArray)
            {
                List<MAN_TYPE> lstUpman = new List<MAN_TYPE>();
                EventObj evt = EvtObj.Copy();
                evt.m_nParam = (int)token.m_nMediaID;

                lstUpman.Add(token.m_nReqMan);

                if (EvtObj.m_nCommand == EVENT_TYPE.EVENT_CONTROL_PTZ_PROFILE_CHANGED)                      // Added for PTZ Profile 변경 시, m_nMediaID로 Director에 전달할 Profile 변경 요청 작성
                {
                    // For this event, m_lstData[0] must be a MediaCtrl. Each token gets its own
                    // control carrying its media ID.
                    MediaCtrl orgMediaCtrl = (MediaCtrl)EvtObj.m_lstData[0];

                    MediaCtrl mctrl = new MediaCtrl();
                    mctrl.m_nControl = orgMediaCtrl.m_nControl;
                    mctrl.Uuid = orgMediaCtrl.Uuid;
                    mctrl.m_nMediaID = token.m_nMediaID;
                    mctrl.m_nSpeed = orgMediaCtrl.m_nSpeed;

                    evt.m_lstData.Clear();
                    evt.m_lstData.Add(mctrl);
                }
                else if (EvtObj.m_nCommand == EVENT_TYPE.EVENT_VIDEO_PROFILE_CHANGED)
                {
                    // For this event, m_lstData[0] must be a MediaReq. The rebuilt request takes
                    // the agent's stream type, not the one carried by the event.
                    MediaReq orgMediaReq = (MediaReq)EvtObj.m_lstData[0];

                    MediaReq mediaReq = new MediaReq();

                    mediaReq.Uuid = orgMediaReq.Uuid;
                    mediaReq.m_nProfile = orgMediaReq.m_nProfile;       // Profile 변경 - NVR
                    mediaReq.m_nMediaID = token.m_nMediaID;
                    mediaReq.m_nStreamType = this.streamType;

                    evt.m_lstData.Clear();
                    evt.m_lstData.Add(mediaReq);
                }

                IManInputSink inputSink = ISystemService.GetInputSinkEx((uint)token.m_nReqMan);
                if (inputSink != null)
                {
                    inputSink.OnEvent(evt);
                }
            }

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Raises a payload-free event of the given type for the agent's camera. Each token gets
        /// its own copy, sent through OnEventEx to that token's manager alone.
        /// </summary>
        public int Evt_MediaEvent(EVENT_TYPE nType)
        {
            MediaToken[] tokenArray = null;
            lock (tokenList)
            {
                tokenArray = new MediaToken[tokenList.Count];
                tokenList.CopyTo(tokenArray);
            }

            foreach (MediaToken token in tokenArray)
            {
                List<MAN_TYPE> lstUpman = new List<MAN_TYPE>();

                EventObj evt = new EventObj();
                evt.m_nCommand = nType;
                evt.m_Uuid = this.cameraUuid;
                evt.m_nParam = (int)token.m_nMediaID;

                lstUpman.Add(token.m_nReqMan);

                ISystemService.OnEventEx(evt, lstUpman);
            }

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Delivers one media object to every token. Covert and capability filtering and the media
        /// log apply only when the first frame is video or audio. Each token gets its media and
        /// screen IDs and, if set, its redirect UUID.
        /// </summary>
        public int OnMedia(MediaObj medobj)
        {
            IManInputSink inputSink = null;
            MediaToken[] tokenArray = null;
            MAN_TYPE nCurMan = 0;

            // Any media counts as activity, including frames that are dropped below.
            lastMediaReceived = Win32API.GetTickCount();

            // Subscriber Log
            if (medobj.m_lstFrame.Count > 0)
            {
                if (medobj.m_lstFrame[0] is VideoFrame || medobj.m_lstFrame[0] is AudioFrame)
                {
                    if (isCovert == true)
                    {
                        return (int)RES_CODE.SUCCESS;
                    }

                    // Frames are dropped when the capability lacks the bit for this stream type.
                    // For example, a STREAM_VIDEO_PULL agent whose capability has no
                    // STREAM_VIDEO_PULL bit drops every frame. Stream types not listed, such as
                    // the H264 ones, pass unchecked.
                    switch (streamType)
                    {
                        case STREAM_TYPE.STREAM_VIDEO:
                            if (((long)capability & (long)STREAM_CAPABILITY.STREAM_VIDEO) != (long)STREAM_CAPABILITY.STREAM_VIDEO)
                                return (int)RES_CODE.SUCCESS;
                            break;
                        case STREAM_TYPE.STREAM_VIDEO_PULL:
                        case STREAM_TYPE.STREAM_VIDEO_REDIRECT:
                            if (((long)capability & (long)STREAM_CAPABILITY.STREAM_VIDEO_PULL) != (long)STREAM_CAPABILITY.STREAM_VIDEO_PULL)
                                return (int)RES_CODE.SUCCESS;
                            break;
                        case STREAM_TYPE.STREAM_AUDIO:
                            if (((long)capability & (long)STREAM_CAPABILITY.STREAM_AUDIO) != (long)STREAM_CAPABILITY.STREAM_AUDIO)
                                return (int)RES_CODE.SUCCESS;
                            break;
                    }

                    // Only the first frame of the object is counted toward the byte total.
                    if (medobj.m_lstFrame.Count > 0 && medobj.m_lstFrame[0].m_btFrame != null)
                    {
                        mediaLog.nReceivedFrameBytes += (ulong)medobj.m_lstFrame[0].m_btFrame.Length;
                    }

                    if (medobj.m_lstFrame[0] is VideoFrame)
                    {
                        mediaLog.nReceivedVideoCount += 1;
                    }

                    // 최초, 30분 마다 카운트를 초기화한다.
                    if ((mediaLog.tLoggedTick == 0) || (lastMediaReceived - mediaLog.tLoggedTick) > 1800000)
                    {
                        // The camera is looked up only for its name in the log line, and a missing
                        // camera logs an empty name. 1800000 ms is 30 minutes.
                        Camera camera = dataCenter.GetChannel(this.cameraUuid) as Camera;
                        if (mediaLog.tLoggedTick == 0)
                        {
                            logger.Debug(string.Format("[MEDIA LOG (START)  : MediaID({0})/{1}, {2}({3})] StartTime({4} {5}), VideoCount({6}), FrameBytes({7})",
                                this.agentMID, this.streamType, (camera != null) ? camera.Name : "", this.cameraUuid,
                                mediaLog.tDiagOpendTime.ToShortDateString(), mediaLog.tDiagOpendTime.ToShortTimeString(),
                                mediaLog.nReceivedVideoCount, mediaLog.nReceivedFrameBytes));
                        }
                        else
                        {
                            logger.Debug(string.Format("[MEDIA LOG (STREAM) : MediaID({0})/{1}, {2}({3})] StartTime({4} {5}), VideoCount({6}), FrameBytes({7})",
                                this.agentMID, this.streamType, (camera != null) ? camera.Name : "", this.cameraUuid,
                                mediaLog.tDiagOpendTime.ToShortDateString(), mediaLog.tDiagOpendTime.ToShortTimeString(),
                                mediaLog.nReceivedVideoCount, mediaLog.nReceivedFrameBytes));
                        }
                        // The next STREAM line is written once 30 minutes have passed since this
                        // tick.
                        mediaLog.tLoggedTick = lastMediaReceived;
                    }
                }
            }

            lock (tokenList)
            {
                // Tokens are copied so that callbacks and sinks run outside the lock.
                tokenArray = new MediaToken[tokenList.Count];
                tokenList.CopyTo(tokenArray);
            }

            foreach (MediaToken token in tokenArray)
            {
                if (token.D_OnMedia != null)
                {
                    // The same medobj is reused for every token, with its IDs overwritten before
                    // each delivery. Redirected tokens get a copy carrying the redirect UUID
                    // instead.
                    medobj.m_nMediaID = token.m_nMediaID;
                    medobj.m_nScreenID = token.m_nScreenID;

                    if (token.m_RedirectUuid != Guid.Empty)
                    {
                        MediaObj mediaObj = medobj.Copy();
                        mediaObj.m_Uuid = token.m_RedirectUuid;

                        token.D_OnMedia(mediaObj);
                    }
                    else
                    {
                        token.D_OnMedia(medobj);
                    }
                }
                else
                {
                    // The input sink is fetched again only when the manager changes. For tokens
                    // [A(man1), B(man1), C(man2)], the sink is looked up for A, reused for B and
                    // looked up again for C. A missing sink resets nCurMan so the next token tries
                    // again.
                    if (nCurMan != token.m_nReqMan)
                    {
                        inputSink = ISystemService.GetInputSink(token.m_nReqMan);
                        if (inputSink == null)
                        {
                            nCurMan = 0;
                            continue;
                        }

                        nCurMan = token.m_nReqMan;
                    }

                    medobj.m_nMediaID = token.m_nMediaID;
                    medobj.m_nScreenID = token.m_nScreenID;

                    if (inputSink != null)
                    {
                        if (token.m_RedirectUuid != Guid.Empty)
                        {
                            MediaObj mediaObj = medobj.Copy();
                            mediaObj.m_Uuid = token.m_RedirectUuid;

                            inputSink.OnMedia(mediaObj);
                        }
                        else
                        {
                            inputSink.OnMedia(medobj);
                        }
                    }
                }
            }

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Locked read of the open flag, consistent with the writers, which hold tokenList.
        /// </summary>
        public bool bMediaOpened
        {
            get
            {
                lock (tokenList)
                {
                    return this.isMediaOpened;
                }
            }
        }

        public string Key
        {
            get
            {
                // The camera GUID's default text is followed directly by agentMID in decimal, with
                // no separator; for example, agentMID 12 appends "12". The key changes once
                // agentMID is assigned.
                return this.cameraUuid.ToString() + this.agentMID.ToString();
            }
        }
	}
}
