/*
 * Builds the requests an RTSP session sends to the gateway: opening and closing media, playback
 * control, search authority, two-way talk and listen. Each public method fills a data object from
 * the session's state (camera, profile, media ID, stream type) through MakeMediaReq, SendControl
 * or MakeTalk. Send then wraps that object in a RequestObj carrying the session ID and a fresh
 * sequence ID, and hands it to the session's RequestCallback. The flags IsMediaRequested,
 * IsTalkRequested and IsListenRequested record on the session what has been asked, so that later
 * close and talk-send calls know whether to act. A failed media open is answered at once with a
 * 503.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;

namespace DllRtspServerMan
{
    /// <summary>
    /// Requests an RTSP session sends to the gateway (through its RequestCallback, i.e.
    /// RtspServerMan.Request) for the RTSP commands it receives. Answers come back to the
    /// session's OnResponse under the same command (MEDIA_OPEN = OCX_REQ_MEDIA,
    /// SEARCH_AUTHORITY = OCX_REQ_PLAYBACK_TIME, MEDIA_TALK = OCX_REQ_STREAM_PLAY).
    /// </summary>
    internal static class RequestManagement
    {
        private static readonly Log log = Logs.GET(typeof(RequestManagement));

        /// <summary>
        /// Returns -1 without calling anything when the session has no RequestCallback. Otherwise
        /// it returns the callback's own result, where 0 counts as accepted and any other value is
        /// logged as a warning. The callback receives the request by ref.
        /// </summary>
        private static int Send(RtspBaseSession session, REQ_TYPE command, BaseObject data, SUB_REQ_TYPE subCommand = SUB_REQ_TYPE.NONE)
        {
            RequestObj req = new RequestObj(command, subCommand);
            req.m_nSessID = session.nSessID;
            req.m_nSeqID = CommUtil.GetNextSeqID();
            req.m_lstData.Add(data);
            if (session.RequestCallback == null)
                return -1;
            int nRet = session.RequestCallback(ref req);
            if (nRet != 0)
                log.warnf("RTSP request {0} SessID({1}) returned {2}", command, session.nSessID, nRet);
            return nRet;
        }

        /// <summary>
        /// Maps the RTSP stream kind to the gateway's stream type. EXPORT becomes BACKUP, and
        /// REALTIME, NONE and any other value fall through to LIVE.
        /// </summary>
        private static STREAM_TYPE StreamTypeOf(RTSP_STREAM_TYPE type)
        {
            switch (type)
            {
                case RTSP_STREAM_TYPE.PLAYBACK:
                    return STREAM_TYPE.PLAYBACK;
                case RTSP_STREAM_TYPE.EXPORT:
                    return STREAM_TYPE.BACKUP;
                case RTSP_STREAM_TYPE.SMARTSEARCH:
                    return STREAM_TYPE.STREAM_TYPE_SMARTSEARCH;
                default:
                    return STREAM_TYPE.LIVE;
            }
        }

        /// <summary>
        /// Holds the fields shared by open and close requests. ParentUuid is set only when the
        /// session knows its camera unit; otherwise it keeps MediaReq's default.
        /// </summary>
        private static MediaReq MakeMediaReq(RtspBaseSession session)
        {
            MediaReq mediaReq = new MediaReq();
            mediaReq.Uuid = session.CameraUuid;
            if (session.CameraUnit != null)
                mediaReq.ParentUuid = session.CameraUnit.ParentUuid;
            mediaReq.m_nProfile = session.Profile;
            mediaReq.m_nMediaID = session.MediaID;
            mediaReq.m_nAgentMID = session.AgentMID;
            mediaReq.m_nTrackID = session.TrackID;
            mediaReq.m_nStreamType = StreamTypeOf(session.RtspStreamType);
            return mediaReq;
        }

        /// <summary>
        /// Opens the camera stream for PLAY. Interleaved and tunnelled RTP ask for TCP media,
        /// UDP RTP for TCP2 (RtspServerMan binds the matching media callback of the session).
        /// </summary>
        public static void requestMediaOpen(RtspRequest rtspRequest, RtspBaseSession session)
        {
            MediaReq mediaReq = MakeMediaReq(session);
            // RTP_UDP asks for TCP2 and RTP_MULTICAST for MULTICAST. RTP_TCP and every other
            // transport ask for TCP.
            switch (session.TransportType)
            {
                case RTSP_TRANSPORT_TYPE.RTP_UDP:
                    mediaReq.m_nPtclType = MEDIA_PROTOCOL_TYPE.TCP2;
                    break;
                case RTSP_TRANSPORT_TYPE.RTP_MULTICAST:
                    mediaReq.m_nPtclType = MEDIA_PROTOCOL_TYPE.MULTICAST;
                    // Only an RtspSession supplies a multicast address, so a tunnelled session
                    // keeps MediaReq's defaults. Example: a multicast port of 5000 gives
                    // m_nMulticastPort 5000 and m_nMulticastPort2 5002. The ushort casts keep only
                    // the low 16 bits.
                    if (session is RtspSession)
                    {
                        mediaReq.m_strMulticastIP = ((RtspSession)session).m_strMulticastIP;
                        mediaReq.m_nMulticastPort = (ushort)((RtspSession)session).m_nMulticastPort;
                        mediaReq.m_nMulticastPort2 = (ushort)(((RtspSession)session).m_nMulticastPort + 2);
                    }
                    break;
                default:
                    mediaReq.m_nPtclType = MEDIA_PROTOCOL_TYPE.TCP;
                    break;
            }

            // Every stream type other than REALTIME, including NONE, sends one time window taken
            // from the request's start and end times.
            if (session.RtspStreamType != RTSP_STREAM_TYPE.REALTIME)
            {
                MediaReq.TimeInfo time = new MediaReq.TimeInfo();
                time.m_tStart = rtspRequest.m_tStartTime;
                time.m_tEnd = rtspRequest.m_tEndTime;
                mediaReq.m_lstTime.Add(time);
            }

            // The flag is set before sending and cleared again if Send fails. A later
            // requestMediaClose can then return early when no media ID was ever assigned. The 503
            // goes out through OnResponseEx.
            session.IsMediaRequested = true;
            if (Send(session, REQ_TYPE.MEDIA_OPEN, mediaReq) != 0)
            {
                session.IsMediaRequested = false;
                RtspReply.replyError(rtspRequest, session, 503, "Service Unavailable", session.OnResponseEx);
            }
        }

        public static void requestMediaClose(RtspBaseSession session)
        {
            // There is nothing to close when no open was asked and no media ID is held. Both are
            // cleared before sending, so a second call returns here.
            if (!session.IsMediaRequested && session.MediaID == 0)
                return;

            // The request is built before MediaID is reset, so the close message carries the
            // current media ID.
            MediaReq mediaReq = MakeMediaReq(session);
            session.IsMediaRequested = false;
            session.MediaID = 0;
            Send(session, REQ_TYPE.MEDIA_CLOSE, mediaReq);
        }

        public static void requestMediaStart(MediaReq mediaReq, RtspBaseSession session)
        {
            // Starts at speed 1 with the media ID from the given answer, not from the session.
            SendControl(session, MEDIA_CONTROL.PLAY, 1, default(SYSTEM_TIME), mediaReq.m_nMediaID);
        }

        public static void requestMediaControl(RtspRequest rtspRequest, RtspBaseSession session)
        {
            // The float scale is cast to int, which truncates: 2.5 becomes 2, 0.5 becomes 0 and
            // -1.0 becomes -1.
            SendControl(session, MEDIA_CONTROL.PLAY, (int)rtspRequest.scale, rtspRequest.m_tStartTime, session.MediaID);
        }

        public static void requestMediaControlPause(RtspRequest rtspRequest, RtspBaseSession session)
        {
            SendControl(session, MEDIA_CONTROL.PAUSE, 0, default(SYSTEM_TIME), session.MediaID);
        }

        public static void requestMediaControlStep(RtspRequest rtspRequest, RtspBaseSession session)
        {
            // The step count parsed from the request goes into the speed field.
            SendControl(session, MEDIA_CONTROL.STEP, rtspRequest.stepControl, rtspRequest.m_tStartTime, session.MediaID);
        }

        /// <summary>
        /// Builds every control message. Send's result is dropped here, so a refused control is
        /// only logged by Send.
        /// </summary>
        private static void SendControl(RtspBaseSession session, MEDIA_CONTROL control, int speed, SYSTEM_TIME start, uint mediaID)
        {
            MediaCtrl ctrl = new MediaCtrl();
            ctrl.Uuid = session.CameraUuid;
            ctrl.m_nProfile = session.Profile;
            ctrl.m_nMediaID = mediaID;
            ctrl.m_nControl = control;
            ctrl.m_nSpeed = speed;
            ctrl.m_tStart = start;
            ctrl.m_nStreamType = StreamTypeOf(session.RtspStreamType);
            Send(session, REQ_TYPE.MEDIA_CONTROL, ctrl);
        }

        /// <summary>
        /// Playback and export first ask for the search authority of the recorder; DESCRIBE is
        /// answered when it is granted. The extra passwords pw1..pw4 of the URL go with it.
        /// </summary>
        public static bool requestSearchAuthority(RtspRequest rtspRequest, RtspBaseSession session)
        {
            SearchAuthority authority = new SearchAuthority();
            // Authority is asked of the recorder when the session has one, otherwise of the camera
            // itself.
            authority.Uuid = session.RecorderUnit != null ? session.RecorderUnit.Uuid : session.CameraUuid;
            authority.m_nStreamType = StreamTypeOf(session.RtspStreamType);
            // Checks pw1 to pw4 in order and skips missing or empty values. The list is created on
            // the first value found, so it stays null when none is given. Example: pw1 and pw3
            // present gives a list of those two values, in that order.
            foreach (string key in new[] { RTSP_QUERY_FIELD.MULTI_PW1, RTSP_QUERY_FIELD.MULTI_PW2, RTSP_QUERY_FIELD.MULTI_PW3, RTSP_QUERY_FIELD.MULTI_PW4 })
            {
                string pw;
                if (rtspRequest.m_reqQuery.TryGetValue(key, out pw) && !string.IsNullOrEmpty(pw))
                {
                    if (authority.m_MultiPasswordInfo.AdditionalPasswordList == null)
                        authority.m_MultiPasswordInfo.AdditionalPasswordList = new System.Collections.Generic.List<string>();
                    authority.m_MultiPasswordInfo.AdditionalPasswordList.Add(pw);
                }
            }
            // Returns true only when the callback returned 0.
            return Send(session, REQ_TYPE.SEARCH_AUTHORITY, authority) == 0;
        }

        public static void requestReleaseAuthority(RtspBaseSession session)
        {
            SearchAuthority authority = new SearchAuthority();
            authority.Uuid = session.RecorderUnit != null ? session.RecorderUnit.Uuid : session.CameraUuid;
            authority.m_nStreamType = StreamTypeOf(session.RtspStreamType);
            // Uses the same request type as the grant, marked by the RELEASE sub command, and
            // carries no passwords.
            Send(session, REQ_TYPE.SEARCH_AUTHORITY, authority, SUB_REQ_TYPE.RELEASE_SEARCH_AUTHORITY);
        }

        private static MediaTalkCtrl MakeTalk(RtspBaseSession session, MEDIA_CONTROL control)
        {
            MediaTalkCtrl talk = new MediaTalkCtrl();
            talk.Uuid = session.CameraUuid;
            talk.m_nControl = control;
            // Adds one talk entry for the session's own camera, with Guid.Empty as parent when the
            // camera unit is unknown.
            talk.AddTalkEntry(session.CameraUuid, session.Profile, session.MediaID, session.CameraUnit != null ? session.CameraUnit.ParentUuid : Guid.Empty);
            return talk;
        }

        public static void requestTalkStart(RtspBaseSession session)
        {
            // Set before sending; requestTalkSend drops every frame unless this is set.
            session.IsTalkRequested = true;
            Send(session, REQ_TYPE.MEDIA_TALK, MakeTalk(session, MEDIA_CONTROL.TALK_START));
        }

        public static void requestTalkStop(RtspBaseSession session)
        {
            // Cleared before the stop is sent, so frames that arrive afterwards are dropped.
            session.IsTalkRequested = false;
            Send(session, REQ_TYPE.MEDIA_TALK, MakeTalk(session, MEDIA_CONTROL.TALK_STOP));
        }

        public static void requestTalkSend(RtspBaseSession session, AudioFrame audioFrame)
        {
            // A null session, a null frame or a talk that was not started makes the frame silently
            // ignored.
            if (session == null || audioFrame == null || !session.IsTalkRequested)
                return;
            MediaTalkCtrl talk = MakeTalk(session, MEDIA_CONTROL.TALK_SEND);
            talk.m_nCodec = audioFrame.m_nCodecType;
            talk.m_btFrameData = audioFrame.raw;
            Send(session, REQ_TYPE.MEDIA_TALK, talk);
        }

        public static void requestListenStart(RtspBaseSession session)
        {
            session.IsListenRequested = true;
            // Listen start goes out as a media control on the current media ID, not as a talk
            // message.
            SendControl(session, MEDIA_CONTROL.LISTEN_START, 0, default(SYSTEM_TIME), session.MediaID);
        }
    }
}
