/*
 * Handles the RTSP requests that arrive on one client session and builds the text replies sent
 * back. request() parses each received packet, checks that it is valid and authorised, and records
 * its results on the session: the stored request, the camera and recorder units, the transport and
 * stream type, and the last command. Depending on the command it then asks RequestManagement to
 * open, control or close media and calls one of the reply builders. Each builder writes the reply
 * text into the request's m_sReply, fills in the CSeq and session-id placeholders, wraps the
 * request in a RequestObj and hands it to the callback. PLAY reads units that DESCRIBE stored, so
 * commands are expected to arrive in the usual DESCRIBE, SETUP, PLAY order.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;

namespace DllRtspServerMan
{
    partial class RtspReply
    {
        private static readonly Log _log = Logs.GET(typeof(RtspReply));

        /// <summary>
        /// Receives the RequestObj whose m_lstData holds the request object, with the reply text in
        /// its m_sReply. Every reply builder here ignores the int the callback returns.
        /// </summary>
        public delegate int RtspResponseCallback(RequestObj ResObj);

        /// <summary>
        /// Handles packets in list order against one session. An invalid, unauthorised or not-found
        /// request sends an error and returns at once, so any packets after it in the list are not
        /// processed. The tunneling setup request uses continue, so later packets are still handled
        /// after it.
        /// </summary>
        public static void request(List<string> recvPackets, RtspBaseSession session, bool bHttpTunneling)
        {
            foreach (string recvPacket in recvPackets)
            {
                // Parsing receives the session's current authority flag, so a request on a session
                // that has already authenticated is parsed with that state.
                RtspRequest rtspRequest = new RtspRequest(recvPacket, session.IsGetAuthority, bHttpTunneling);
                // A packet that yields no command is skipped without a reply or a log entry.
                if (!string.IsNullOrEmpty(rtspRequest.m_sCommand))
                {
                    string logMsg = string.Format("RTSP REQUEST CMD({0}) URI({1}) Valid({2}) ExistAuthInfo({3})\n",
                        rtspRequest.m_sCommand, rtspRequest.m_sUri, rtspRequest.validRequest, rtspRequest.authInfo);
                    // The remote endpoint is read twice: once for the address and once for the
                    // port.
                    logMsg += string.Format("-----Request from {0}:{1} -----\n", session.GetRemoteIPEndPoint().Address.ToString(), session.GetRemoteIPEndPoint().Port);
                    logMsg += recvPacket;
                    _log.debug(logMsg);

                    // The tunneling setup request is handled apart from the RTSP commands. It
                    // skips the validity check, the authentication check and the LastRtspCommand
                    // bookkeeping at the bottom of the loop.
                    if (rtspRequest.m_sCommand == "HTTP_TUNNELING")
                    {
                        // On any other session type the tunneling request is ignored, and the loop
                        // moves on to the next packet.
                        if (session is RtspOverHttpSession)
                        {
                            (session as RtspOverHttpSession).TransportType = RTSP_TRANSPORT_TYPE.RTP_UDP;
                            (session as RtspOverHttpSession).CameraUuid = rtspRequest.cameraUID;
                            (session as RtspOverHttpSession).CameraUnit = ((DataCenter)Units.inst()).GetChannel((session as RtspOverHttpSession).CameraUuid) as CameraEx;
                            (session as RtspOverHttpSession).Profile = rtspRequest.profile;
                            (session as RtspOverHttpSession).RtspStreamType = rtspRequest.m_nRtspStreamType;
                            (session as RtspOverHttpSession).XSessionCookie = rtspRequest.m_sXSessionCookie;
                            (session as RtspOverHttpSession).IsSendSession = rtspRequest.m_bSendSession;

                            // The paired send session is looked up by the session cookie only
                            // while none is set yet, so a repeated tunneling request keeps the
                            // first pairing.
                            if ((session as RtspOverHttpSession).SendSession == null)
                                (session as RtspOverHttpSession).SendSession = (session as RtspOverHttpSession).GetSendSession((session as RtspOverHttpSession).XSessionCookie);

                            Unit outUnit;
                            // The URL is checked only after the session fields above are filled,
                            // so a failed lookup still leaves them set when the 404 is sent.
                            if (!RtspAuthentication.isValidUrl(rtspRequest, out outUnit))
                            {
                                replyError(rtspRequest, session, 404, "Not Found", session.OnResponseEx);
                                return;
                            }

                            // Only a request flagged as the send session gets the HTTP 200 tunnel
                            // reply. The other side of the pair gets no reply here.
                            if ((session as RtspOverHttpSession).IsSendSession)
                                replyHttpTunneling(rtspRequest, session.OnResponseEx);
                        }
                        continue;
                    }

                    // check valid request
                    if (rtspRequest.validRequest == false)
                    {
                        replyError(rtspRequest, session, 404, "Not Found", session.OnResponseEx);
                        return;
                    }

                    // 인증정보 확인
                    if (!session.IsGetAuthority)
                    {
                        // default(RES_CODE) is 0. If authInfo is false, the short-circuit skips
                        // getAuthority, ResultCode stays 0, and replyError sends a plain
                        // "Unauthorized" with no code suffix.
                        RES_CODE ResultCode = default(RES_CODE);
                        // The assignment inside the condition stores the authentication result on
                        // the session. Once it succeeds, later packets skip this block entirely.
                        if (rtspRequest.authInfo == false ||
                            (session.IsGetAuthority = RtspAuthentication.getAuthority(rtspRequest, session, out ResultCode)) == false)
                        {
                            // The 401 reply also creates a new nonce on the session, which the
                            // client must use for its next attempt.
                            replyError(rtspRequest, session, 401, "Unauthorized", (int)ResultCode, session.OnResponseEx);
                            // A failed PLAY also closes any media the session had opened, not just
                            // the reply.
                            if (rtspRequest.m_sCommand == "PLAY")
                                RequestManagement.requestMediaClose(session);
                            return;
                        }
                    }

                    // assign request
                    if (session.RtspReq == null)
                        session.RtspReq = rtspRequest;

                    // The first request that passes authentication becomes the session's stored
                    // request, and later commands update selected fields of it. The sequence
                    // number is always copied so that replies built from the stored request carry
                    // the current CSeq.
                    session.RtspReq.m_nSeq = rtspRequest.m_nSeq;

                    // The user name is kept from the last request that supplied one. It drives the
                    // capability checks in PLAY.
                    if (!string.IsNullOrEmpty(rtspRequest.username))
                        session.UserName = rtspRequest.username;

                    // RequestCase
                    switch (rtspRequest.m_sCommand)
                    {
                        case "OPTIONS":
                            // OPTIONS needs no session state, so the reply is built from the
                            // request alone.
                            replyOption(rtspRequest, session.OnResponseEx);
                            break;
                        case "DESCRIBE":
                            // valid url 확인
                            Unit outUnit;
                            // Besides validating the URL, this returns the unit the URL names. Its
                            // Uuid and ParentUuid give the camera and recorder below.
                            if (!RtspAuthentication.isValidUrl(rtspRequest, out outUnit))
                            {
                                replyError(rtspRequest, session, 404, "Not Found", session.OnResponseEx);
                                return;
                            }

                            // DESCRIBE replaces the stored request outright instead of updating
                            // fields, so it resets whatever earlier commands had stored.
                            session.RtspReq = rtspRequest;

                            session.LimitResolution = rtspRequest.LimitResolution;

                            session.CameraUuid = outUnit.Uuid;
                            session.Profile = rtspRequest.profile;
                            session.RtspStreamType = rtspRequest.m_nRtspStreamType;
                            // A "backchannel" entry anywhere in the Require value marks the
                            // session as an audio talk session. PLAY later checks this flag before
                            // any stream-type logic.
                            if (rtspRequest.require.Contains("backchannel"))
                                session.IsAudioTalkSession = true;

                            session.CameraUnit = outUnit as CameraEx;
                            // The recorder is taken as the parent of the camera unit. PLAY later
                            // uses its time zone to convert end times.
                            session.RecorderUnit = ((DataCenter)Units.inst()).GetChannel(outUnit.ParentUuid) as Recorder;

                            if (!string.IsNullOrEmpty(rtspRequest.SessionKey))
                                session.SessionKey = rtspRequest.SessionKey;

                            // Both units must resolve to the expected types. If either cast yields
                            // null, the request gets a 404 while the fields set above stay on the
                            // session.
                            if (session.CameraUnit == null || session.RecorderUnit == null)
                            {
                                replyError(rtspRequest, session, 404, "Not Found", session.OnResponseEx);
                                return;
                            }

                            bool isMediaOpen = false;
                            // For stream types other than REALTIME and
                            // LIVE_FOR_PLAYBACK_REAL_DESCRIBE, requestSearchAuthority is called.
                            // When it returns true, this method sends no DESCRIBE reply.
                            if (session.RtspStreamType != RTSP_STREAM_TYPE.REALTIME &&
                                session.RtspStreamType != RTSP_STREAM_TYPE.LIVE_FOR_PLAYBACK_REAL_DESCRIBE &&
                                RequestManagement.requestSearchAuthority(rtspRequest, session))
                                isMediaOpen = true;

                            if (isMediaOpen)
                                break;

                            replyDescribe(rtspRequest, session, session.OnResponseEx);
                            break;
                        case "SETUP":

                            // Later commands overwrite only the command name on the stored
                            // request, so the fields captured at DESCRIBE stay in place.
                            session.RtspReq.m_sCommand = rtspRequest.m_sCommand;

                            // Audio on CH3 needs audio-listen authority. This path uses break
                            // rather than return, so the 403 still records SETUP as the last
                            // command.
                            if (rtspRequest.m_nMediaChannel == RTSP_CHANNEL.CH3 && !session.HasAudioListenAuthority)
                            {
                                replyError(rtspRequest, session, 403, System.Net.HttpStatusCode.Forbidden.ToString(), session.OnResponseEx);
                                break;
                            }

                            // The transport is chosen in this order: a tunneling session, then a
                            // multicast request, then RTP over TCP or UDP as the client asked. Any
                            // session that is not tunneling is cast to RtspSession here and below.
                            if (session is RtspOverHttpSession)
                            {
                                session.TransportType = RTSP_TRANSPORT_TYPE.HTTP_TUNNELING;
                            }
                            else if (rtspRequest.m_bRTPMulticast)
                            {
                                session.TransportType = RTSP_TRANSPORT_TYPE.RTP_MULTICAST;
                            }
                            else
                            {
                                // 클라이언트가 UDP, TCP 선택.
                                if (rtspRequest.m_bRTPOnTcp)
                                    session.TransportType = RTSP_TRANSPORT_TYPE.RTP_TCP;
                                else
                                    session.TransportType = RTSP_TRANSPORT_TYPE.RTP_UDP;

                                ((RtspSession)session).m_bRTPOnTcp = rtspRequest.m_bRTPOnTcp;
                                ((RtspSession)session).m_bRTPMulticast = rtspRequest.m_bRTPMulticast;
                            }

                            switch (session.TransportType)
                            {
                                case RTSP_TRANSPORT_TYPE.RTP_UDP:
                                    {
                                        // Each media channel maps to the client RTP port, and the
                                        // next channel number maps to that port plus one. For
                                        // example, a client port of 5000 stores 5000 under the
                                        // channel and 5001 under channel + 1. A repeated SETUP for
                                        // the same channel overwrites both entries.
                                        if (((RtspSession)session).m_dicRtpUdpPort.ContainsKey(rtspRequest.m_nMediaChannel))
                                        {
                                            ((RtspSession)session).m_dicRtpUdpPort[rtspRequest.m_nMediaChannel] = rtspRequest.m_nClientRtpPort;
                                            ((RtspSession)session).m_dicRtpUdpPort[rtspRequest.m_nMediaChannel + 1] = rtspRequest.m_nClientRtpPort + 1;
                                        }
                                        else
                                        {
                                            ((RtspSession)session).m_dicRtpUdpPort.Add(rtspRequest.m_nMediaChannel, rtspRequest.m_nClientRtpPort);
                                            ((RtspSession)session).m_dicRtpUdpPort.Add(rtspRequest.m_nMediaChannel + 1, rtspRequest.m_nClientRtpPort + 1);
                                        }
                                    }
                                    break;
                                // Multicast uses the session's own group address and port, so no
                                // client port is recorded.
                                case RTSP_TRANSPORT_TYPE.RTP_MULTICAST:
                                    break;
                                case RTSP_TRANSPORT_TYPE.RTP_TCP:
                                // TCP, HTTP tunneling and any other transport fall here. On these,
                                // a CH3 setup turns the session's audio on.
                                default:
                                    {
                                        if (rtspRequest.m_nMediaChannel == RTSP_CHANNEL.CH3)
                                            session.AudioOff = false;
                                    }
                                    break;
                            }

                            // The reply is built after the transport is fixed, because replySetup
                            // picks the Transport header from session.TransportType.
                            replySetup(rtspRequest, session, session.OnResponseEx);
                            break;
                        case "PAUSE":
                            session.RtspReq.m_sCommand = rtspRequest.m_sCommand;
                            // The reply is sent before the pause request. Only PLAYBACK streams
                            // pass the pause on to media control, so live streams just get the
                            // 200.
                            replyPause(rtspRequest, session, session.OnResponseEx);
                            if (session.RtspStreamType == RTSP_STREAM_TYPE.PLAYBACK)
                                RequestManagement.requestMediaControlPause(rtspRequest, session);
                            break;
                        case "PLAY":
                            session.RtspReq.m_sCommand = rtspRequest.m_sCommand;

                            // The stream type from the PLAY request overrides the one recorded at
                            // DESCRIBE.
                            session.RtspStreamType = rtspRequest.m_nRtspStreamType;

                            session.UseUTCTime = rtspRequest.UseUTCTime;

                            // The first matching rule sets the require type. The named values must
                            // match exactly, while backchannel may appear anywhere in the value. A
                            // ranged PLAY on a non-realtime stream with no recognised Require is
                            // treated as ONVIF. If nothing matches, the session keeps its previous
                            // RtspRequireype.
                            if(rtspRequest.require.Equals("rec_time"))
                            {
                                session.RtspRequireype = RTSP_REQUIRE_TYPE.REC_TIME;
                                session.UseUTCTime = true;
                            }
                            else if(rtspRequest.require.Equals("ssm-replay"))
                            {
                                session.RtspRequireype = RTSP_REQUIRE_TYPE.SEC;
                            }
                            else if (rtspRequest.require.Equals("onvif-replay"))
                            {
                                session.RtspRequireype = RTSP_REQUIRE_TYPE.ONVIF;
                            }
                            else if(rtspRequest.require.Equals("samsung-replay-timezone"))
                            {
                                session.RtspRequireype = RTSP_REQUIRE_TYPE.REC_TIME_ZONE;
                            }
                            else if(session.IsAudioTalkSession || rtspRequest.require.Contains("backchannel"))
                            {
                                session.RtspRequireype = RTSP_REQUIRE_TYPE.AUDIO_TALK;
                            }
                            else if(session.RtspStreamType != RTSP_STREAM_TYPE.REALTIME && rtspRequest.m_reqQuery.ContainsKey(RTSP_QUERY_FIELD.START_TIME))
                            {
                                session.RtspRequireype = RTSP_REQUIRE_TYPE.ONVIF;
                            }
                            
                            // The capability flags are a bitmask. Each check below requires every
                            // bit of the needed flag to be present.
                            USER_CAP slaveUser = UserInfo.GetUserCap(session.UserName);

                            if(session.IsAudioTalkSession)
                            {
                                if((slaveUser & USER_CAP.P_AUDIO_TALK) != USER_CAP.P_AUDIO_TALK)
                                {
                                    replyError(rtspRequest, session, 403, System.Net.HttpStatusCode.Forbidden.ToString(), session.OnResponseEx);
                                    return;
                                }
                                // A talk session starts talk only. It skips the playback and live
                                // paths and does not update the stored request fields after them.
                                RequestManagement.requestTalkStart(session);
                            }
                            else
                            {
                                if (session.RtspStreamType == RTSP_STREAM_TYPE.PLAYBACK)
                                {
                                    if((slaveUser & USER_CAP.P_REPLAY_CTRL) != USER_CAP.P_REPLAY_CTRL)
                                    {
                                        replyError(rtspRequest, session, 403, System.Net.HttpStatusCode.Forbidden.ToString(), session.OnResponseEx);
                                        return;
                                    }

                                    if (!string.IsNullOrEmpty(rtspRequest.SessionKey))
                                        session.SessionKey = rtspRequest.SessionKey;

                                    // A positive MediaID means playback media is already open for
                                    // this session, so this PLAY controls the existing stream.
                                    // Otherwise new media is opened.
                                    if (session.MediaID > 0)
                                    {
                                        if (session.LastRtspCommand == "PAUSE")
                                        {
                                            // Resuming after PAUSE with no Scale and no start time
                                            // reuses the scale stored by the previous PLAY, or 1
                                            // if none was stored. For example, play at scale 4,
                                            // then pause, then a bare PLAY resumes at 4. This has
                                            // to happen before the stored scale is overwritten
                                            // below.
                                            if (rtspRequest.scale == 0)
                                            {
                                                if (rtspRequest.m_tStartTime == default(SYSTEM_TIME))
                                                {
                                                    if (session.RtspReq.scale != 0)
                                                        rtspRequest.scale = session.RtspReq.scale;
                                                    else
                                                        rtspRequest.scale = 1;
                                                }
                                            }
                                        }
                                        else if (session.LastRtspCommand == "PLAY")
                                        {
                                            // PLAY 다음에 오는 PLAY의 경우.  캡처로 corrupted "status = 4" 증상이 발생하여 fix                                             
                                            if (rtspRequest.scale == 0)
                                            {
                                                // A PLAY that follows a PLAY with no Scale and no
                                                // start time falls back to scale 1. A scale of 0 is
                                                // never passed on when no start time is given.
                                                if (rtspRequest.m_tStartTime == default(SYSTEM_TIME))
                                                    rtspRequest.scale = 1;
                                            }
                                        }

                                        // The reply goes out before the media control request. It
                                        // passes false, so sequence numbers are not reset for a
                                        // stream that is already open.
                                        replyPlay(rtspRequest, session, session.OnResponseEx, false);
                                        // A non-zero stepControl sends a frame-step request
                                        // instead of a normal control request.
                                        if(rtspRequest.stepControl == 0)
                                            RequestManagement.requestMediaControl(rtspRequest, session);
                                        else
                                            RequestManagement.requestMediaControlStep(rtspRequest, session);
                                    }
                                    else
                                    {
                                        // New playback defaults to scale 1 when the client sent
                                        // none. No PLAY reply is sent from this branch.
                                        if (rtspRequest.scale == 0)
                                            rtspRequest.scale = 1;

                                        RequestManagement.requestMediaOpen(rtspRequest, session);
                                    }

                                }
                                else
                                {
                                    // Each live stream type is checked against its own capability.
                                    // Stream types not listed here pass without a check.
                                    bool IsFail = false;
                                    if (session.RtspStreamType == RTSP_STREAM_TYPE.LIVE_FOR_PLAYBACK_REAL_DESCRIBE)
                                    {
                                        if ((slaveUser & USER_CAP.P_REPLAY_CTRL) != USER_CAP.P_REPLAY_CTRL)
                                            IsFail = true;
                                    }

                                    if (session.RtspStreamType == RTSP_STREAM_TYPE.EVENT_LIVE)
                                    {
                                        if ((slaveUser & USER_CAP.P_ALARM_LIVE_STREAM) != USER_CAP.P_ALARM_LIVE_STREAM)
                                            IsFail = true;
                                    }

                                    if (session.RtspStreamType == RTSP_STREAM_TYPE.REALTIME)
                                    {
                                        if ((slaveUser & USER_CAP.P_LIVE_STREAM) != USER_CAP.P_LIVE_STREAM)
                                            IsFail = true;
                                    }

                                    if (IsFail)
                                    {
                                        replyError(rtspRequest, session, 403, System.Net.HttpStatusCode.Forbidden.ToString(), session.OnResponseEx);
                                        return;
                                    }

                                    if (session.RtspStreamType != RTSP_STREAM_TYPE.REALTIME &&
                                        session.RtspStreamType != RTSP_STREAM_TYPE.LIVE_FOR_PLAYBACK_REAL_DESCRIBE &&
                                        session.RtspStreamType != rtspRequest.m_nRtspStreamType)
                                        RequestManagement.requestMediaClose(session);

                                    // Live PLAY always asks for media to be opened. No PLAY reply
                                    // is sent from this method on this path.
                                    RequestManagement.requestMediaOpen(rtspRequest, session);
                                }

                                session.IsOnlyIFrameSendMode = rtspRequest.IsOnlyIFrameSend;
                                session.IsHighPlaybackQuality = rtspRequest.IsHighPlaybackQuality;

                                // The query map is copied into a new dictionary, so the stored
                                // request does not share the map object with this request.
                                session.RtspReq.m_reqQuery = new Dictionary<string, string>(rtspRequest.m_reqQuery);
                                session.RtspReq.m_tStartTime = rtspRequest.m_tStartTime;
                                // A PLAY with no end time leaves the previously stored end time in
                                // place.
                                if (rtspRequest.m_tEndTime != default(SYSTEM_TIME))
                                {
                                    if (session.RtspRequireype == RTSP_REQUIRE_TYPE.ONVIF ||
                                        session.RtspRequireype == RTSP_REQUIRE_TYPE.REC_TIME_ZONE ||
                                        session.RtspRequireype == RTSP_REQUIRE_TYPE.SEC)
                                    {
                                        // 녹화 시점의 timezone을 고려하여 llocal time t로 구한 다음 System.SYSTEM_TIME으로 변환한다.
                                        // ONVIF 1.1.x은 TZ이 vat 으로 정해져 있기 때문에 녹화 시점의 TimeZone을 고려 역변환.
                                        uint localTime = CommUtil.ConvertSystemTimeToLocalTimeT(rtspRequest.m_tEndTime);
                                        // The converted time depends on the recorder's time zone,
                                        // so the recorder unit set at DESCRIBE must be present
                                        // here.
                                        session.RtspReq.m_tEndTime = session.RecorderUnit.m_TimeZone.ConvertTimeTToSystemTime(localTime);
                                    }
                                    else
                                    {
                                        // Other require types store the end time exactly as the
                                        // client sent it.
                                        session.RtspReq.m_tEndTime = rtspRequest.m_tEndTime;
                                    }
                                }

                                // Scale and track are stored after any defaults above, so the next
                                // PLAY after PAUSE reuses the scale that was actually applied.
                                session.RtspReq.scale = rtspRequest.scale;
                                session.RtspReq.trackID = rtspRequest.trackID;
                            }
                            break;
                        case "GET_PARAMETER":
                            session.RtspReq.m_sCommand = rtspRequest.m_sCommand;
                            // GET_PARAMETER only gets an empty 200. Its command name is still
                            // written to the stored request.
                            replyGetParameter(rtspRequest, session, session.OnResponseEx);
                            break;
                        case "TEARDOWN":
                            session.RtspReq.m_sCommand = rtspRequest.m_sCommand;
                            // The reply is queued before Close so the client still receives the
                            // 200 for TEARDOWN.
                            replyTeardown(rtspRequest, session, session.OnResponseEx);
                            session.Close();
                            break;
                        default:
                            break;
                    }

                    // GET_PARAMETER is never recorded as the last command, so the PAUSE and PLAY
                    // checks see the last real command. Requests that returned early on an error
                    // are not recorded either.
                    if(rtspRequest.m_sCommand != "GET_PARAMETER")
                    {
                        // On EVENT_LIVE streams a PAUSE is not recorded, so the command before it
                        // stays as LastRtspCommand.
                        if(session.RtspStreamType == RTSP_STREAM_TYPE.EVENT_LIVE && rtspRequest.m_sCommand == "PAUSE")
                        {
                            // Skip
                        }
                        else
                        {
                            session.LastRtspCommand = rtspRequest.m_sCommand;
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Builds the HTTP 200 that opens an RTSP-over-HTTP tunnel. It has no CSeq or session
        /// header because it answers an HTTP request, not an RTSP one.
        /// </summary>
        public static void replyHttpTunneling(RtspRequest rtspRequest, RtspResponseCallback ResCallback)
        {
            RequestObj resObj = new RequestObj();
            string rtspDate = getDateHeaderValue();

            rtspRequest.m_sReply = "HTTP/1.0 200 OK\r\n"
               + "Connection: close\r\n"
               + "Server: SSM-MG\r\n"
               + "Date: " + rtspDate + "\r\n"
               + "Cache-Control: no-store\r\n"
               + "Pragma: no-cache\r\n"
               + "Content-Type: application/x-rtsp-tunnelled\r\n"
               + "\r\n";

            // The request object itself carries the reply text to the callback. A null callback
            // means the reply is built but not sent.
            resObj.m_lstData.Add(rtspRequest);
            if (ResCallback != null)
                ResCallback(resObj);

            return;
        }

        /// <summary>
        /// Convenience overload with no secondary result code, so the status text carries no
        /// suffix.
        /// </summary>
        public static void replyError(RtspRequest rtspRequest, RtspBaseSession session, int errCode, string errName, RtspResponseCallback ResCallback)
        {
            replyError(rtspRequest, session, errCode, errName, 0, ResCallback);
        }

        /// <summary>
        /// Builds an RTSP error reply. A 401 also adds a digest challenge.
        /// </summary>
        public static void replyError(RtspRequest rtspRequest, RtspBaseSession session, int errCode, string errName, int errCode2, RtspResponseCallback ResCallback)
        {
            RequestObj resObj = new RequestObj();
            string rtspDate = getDateHeaderValue();

            // A non-zero secondary code is added as the number and then the enum name. For
            // example, errName "Unauthorized" with code 5 becomes "Unauthorized(5,X)", where X is
            // the RES_CODE name, or "5" again if 5 is not a defined value.
            if (errCode2 != 0)
                errName = String.Format("{0}({1},{2})", errName, errCode2, (RES_CODE)errCode2);

            // The CSeq is written as a placeholder and replaced once the whole header is built,
            // the same pattern every RTSP reply here uses.
            rtspRequest.m_sReply = "RTSP/1.0 " + errCode.ToString() + " " + errName + "\r\n"							
               + "CSeq: CSeqValue\r\n"

               + "Date: " + rtspDate + "\r\n"
               + "Expires: " + rtspDate + "\r\n"
               + "Cache-Control: must-revalidate\r\n";
            if (errCode == 401)
            {
                // A new nonce replaces the session's previous one on every 401, so the client must
                // answer the latest challenge.
                session.Nonce = DigestAuthentication.makeNonce(DIGEST_ALGORITHM.MD5, rtspRequest.etag);
                string qop = "auth";
                // LDAP users are sent qop "ldap" instead of "auth". This needs a user name in the
                // request, so an anonymous first attempt always gets "auth".
                if (!string.IsNullOrEmpty(rtspRequest.username) &&
                    UserInfo.GetUserType(rtspRequest.username) == USER_TYPE.LDAP)
                    qop = "ldap";
                rtspRequest.m_sReply +=
                "WWW-Authenticate: Digest realm=\""
                + session.Realm + "\", nonce=\""
                + session.Nonce + "\", qop=\""
                + qop + "\"\r\n";
            }

            rtspRequest.m_sReply +=
                 "\r\n";

            // The placeholder text is replaced everywhere it appears, so it must not occur
            // anywhere else in the header.
            rtspRequest.m_sReply = rtspRequest.m_sReply.Replace("CSeqValue", rtspRequest.m_nSeq.ToString());
            resObj.m_lstData.Add(rtspRequest);
            if (ResCallback != null)
                ResCallback(resObj);

            return;
        }

        public static void replyOption(RtspRequest rtspRequest, RtspResponseCallback ResCallback)
        {
            RequestObj resObj = new RequestObj();
            string rtspDate = getDateHeaderValue();

            // The Public header lists the methods advertised to the client. SET_PARAMETER appears
            // there, although request() has no case for it and falls to default.
            rtspRequest.m_sReply = "RTSP/1.0 200 OK\r\n"							
               + "CSeq: CSeqValue\r\n"
               + "Date: " + rtspDate + "\r\n"
               + "Expires: " + rtspDate + "\r\n"
               + "Cache-Control: must-revalidate\r\n"
               + "Public: DESCRIBE, SETUP, TEARDOWN, PLAY, PAUSE, OPTIONS, GET_PARAMETER, SET_PARAMETER\r\n"
               + "\r\n";

            rtspRequest.m_sReply = rtspRequest.m_sReply.Replace("CSeqValue", rtspRequest.m_nSeq.ToString());
            resObj.m_lstData.Add(rtspRequest);
            if (ResCallback != null)
                ResCallback(resObj);

            return;
        }

        /// <summary>
        /// Builds the SETUP reply. The Transport header depends on session.TransportType, so
        /// request() must set the transport before calling this.
        /// </summary>
        public static void replySetup(RtspRequest rtspRequest, RtspBaseSession session, RtspResponseCallback ResCallback)
        {
            RequestObj resObj = new RequestObj();
            string rtspDate = getDateHeaderValue();

            rtspRequest.m_sReply = "RTSP/1.0 200 OK\r\n"							
               + "CSeq: CSeqValue\r\n"
               + "Date: " + rtspDate + "\r\n"
               + "Expires: " + rtspDate + "\r\n"
               + "Session: SessionValue;timeout=60\r\n"
               + "Cache-Control: must-revalidate\r\n";

            // HTTP tunneling has no case of its own and falls to default. It gets the interleaved
            // TCP form, the same as RTP_TCP.
            switch (session.TransportType)
            {
                case RTSP_TRANSPORT_TYPE.RTP_UDP:
                    // The client ports are echoed from the request, and the server's RTP and RTCP
                    // ports are taken from the session.
                    rtspRequest.m_sReply +=
                        "Transport: RTP/AVP;unicast;client_port="
                        + rtspRequest.m_nClientRtpPort + "-" + rtspRequest.m_nClientRtcpPort
                        + ";server_port=" + ((RtspSession)session).m_nRtpPort + "-" + ((RtspSession)session).m_nRtcpPort + "\r\n";
                    break;
                case RTSP_TRANSPORT_TYPE.RTP_TCP:
                default:
                    // The interleaved pair is the channel number and the next one. For example, a
                    // channel with int value 2 gives "interleaved=2-3".
                    rtspRequest.m_sReply +=
                        "Transport: RTP/AVP/TCP;unicast"
                       + ";interleaved=" + Convert.ToString((int)rtspRequest.m_nMediaChannel) + "-" + Convert.ToString((int)rtspRequest.m_nMediaChannel + 1) + "\r\n";
                    break;
                case RTSP_TRANSPORT_TYPE.RTP_MULTICAST:
                    int multicastPort = 0;
                    // Audio on CH3 uses the session's multicast base port + 2. For example, a base
                    // of 6000 gives audio 6002-6003 and other channels 6000-6001.
                    if(rtspRequest.m_nMediaChannel == RTSP_CHANNEL.CH3)
                    {
                        multicastPort = ((RtspSession)session).m_nMulticastPort + 2;
                    }
                    else
                    {
                        multicastPort = ((RtspSession)session).m_nMulticastPort;
                    }
                    rtspRequest.m_sReply +=
                        "Transport: RTP/AVP;multicast;destination="
                        + ((RtspSession)session).m_strMulticastIP + ";port="
                        + multicastPort.ToString() + "-" + (multicastPort + 1).ToString()
                        + ";ttl=" + ((RtspSession)session).m_nMulticastTTL.ToString() + "\r\n";
                    break;
            }


            rtspRequest.m_sReply +=
                 "\r\n";

            // The session id is the one that later commands must echo. The 60-second timeout is
            // fixed in the template above.
            rtspRequest.m_sReply = rtspRequest.m_sReply.Replace("CSeqValue", rtspRequest.m_nSeq.ToString())
                                                       .Replace("SessionValue", session.nSessID.ToString());
            resObj.m_lstData.Add(rtspRequest);
            if (ResCallback != null)
                ResCallback(resObj);

            return;
        }

        /// <summary>
        /// Builds the PAUSE reply and marks the conversation incomplete, which replyPlay sets back
        /// to true.
        /// </summary>
        public static void replyPause(RtspRequest rtspRequest, RtspBaseSession session, RtspResponseCallback ResCallback)
        {
            RequestObj resObj = new RequestObj();
            string rtspDate = getDateHeaderValue();

            rtspRequest.m_sReply = "RTSP/1.0 200 OK\r\n"							
               + "CSeq: CSeqValue\r\n"
               + "Date: " + rtspDate + "\r\n"
               + "Expires: " + rtspDate + "\r\n"
               + "Cache-Control: must-revalidate\r\n"
               + "\r\n";

            rtspRequest.m_sReply = rtspRequest.m_sReply.Replace("CSeqValue", rtspRequest.m_nSeq.ToString())
                                                       .Replace("SessionValue", session.nSessID.ToString());
            resObj.m_lstData.Add(rtspRequest);
            if (ResCallback != null)
                ResCallback(resObj);

            session.IsCompleteConversation = false;
            return;
        }

        /// <summary>
        /// Same template as PAUSE, and it also marks the conversation incomplete. request() closes
        /// the session right after this.
        /// </summary>
        public static void replyTeardown(RtspRequest rtspRequest, RtspBaseSession session, RtspResponseCallback ResCallback)
        {
            RequestObj resObj = new RequestObj();
            string rtspDate = getDateHeaderValue();

            rtspRequest.m_sReply = "RTSP/1.0 200 OK\r\n"							
               + "CSeq: CSeqValue\r\n"
               + "Date: " + rtspDate + "\r\n"
               + "Expires: " + rtspDate + "\r\n"
               + "Cache-Control: must-revalidate\r\n"
               + "\r\n";

            rtspRequest.m_sReply = rtspRequest.m_sReply.Replace("CSeqValue", rtspRequest.m_nSeq.ToString())
                                                       .Replace("SessionValue", session.nSessID.ToString());
            resObj.m_lstData.Add(rtspRequest);
            if (ResCallback != null)
                ResCallback(resObj);

            session.IsCompleteConversation = false;
            return;
        }

        /// <summary>
        /// GET_PARAMETER is answered with an empty 200 and changes no session state.
        /// </summary>
        public static void replyGetParameter(RtspRequest rtspRequest, RtspBaseSession session, RtspResponseCallback ResCallback)
        {
            RequestObj resObj = new RequestObj();
            string rtspDate = getDateHeaderValue();

            rtspRequest.m_sReply = "RTSP/1.0 200 OK\r\n"							
               + "CSeq: CSeqValue\r\n"
               + "Date: " + rtspDate + "\r\n"
               + "Expires: " + rtspDate + "\r\n"
               + "Cache-Control: must-revalidate\r\n"
               + "\r\n";


            rtspRequest.m_sReply = rtspRequest.m_sReply.Replace("CSeqValue", rtspRequest.m_nSeq.ToString())
                                                       .Replace("SessionValue", session.nSessID.ToString());
            resObj.m_lstData.Add(rtspRequest);
            if (ResCallback != null)
                ResCallback(resObj);

            return;
        }

        /// <summary>
        /// Builds the PLAY reply. The status line is always 200 OK; a different errCode only shows
        /// up in the Additional-Info header.
        /// </summary>
        public static void replyPlay(RtspRequest rtspRequest, RtspBaseSession session, RtspResponseCallback ResCallback, bool isResetSeqNum, int errCode = 200, string errName = "OK")
        {
            RequestObj resObj = new RequestObj();
            string rtspDate = getDateHeaderValue();

            // The reset runs before the header is built, so the RTP-Info sequence numbers read
            // below come after it.
            if (isResetSeqNum)
                session.SetFirstMediaSequenceID();

            rtspRequest.m_sReply = "RTSP/1.0 200 OK\r\n"
               + "CSeq: CSeqValue\r\n"
               + "Date: " + rtspDate + "\r\n"
               + "Expires: " + rtspDate + "\r\n"
               + "Session: SessionValue\r\n"
               + "Cache-Control: must-revalidate\r\n"
               + "RTP-Info: url=" + rtspRequest.m_sUri + "/trackID=v;seq="
               + session.VideoRtpSeqNum.ToString() + ",url="
               + rtspRequest.m_sUri + "/trackID=a;seq="
               + session.AudioRtpSeqNum.ToString()
               + "\r\n";

            if (errCode != 200)
                rtspRequest.m_sReply += "Additional-Info: TC-RES=" + errCode + ";Message=" + errName + "\r\n";

            rtspRequest.m_sReply +=
               "\r\n";

            rtspRequest.m_sReply = rtspRequest.m_sReply.Replace("CSeqValue", rtspRequest.m_nSeq.ToString())
                                                       .Replace("SessionValue", session.nSessID.ToString());

            // Only the low 8 bits of the CSeq are kept. For example, CSeq 300 is stored as 44.
            session.PlayResCSeq = (byte)rtspRequest.m_nSeq;

            resObj.m_lstData.Add(rtspRequest);
            if (ResCallback != null)
                ResCallback(resObj);

            // Marks the PLAY exchange complete on the session and, for RTP-over-UDP sessions, on
            // the UDP session as well.
            session.IsCompleteConversation = true;
            if (session is RtspSession && ((RtspSession)session).m_RtpUdpSession != null)
                ((RtspSession)session).m_RtpUdpSession.IsCompleteConversation = true;

            return;
        }

        private static string getDateHeaderValue()
        {
            // Formats the current UTC time with en-US names so the header does not depend on the
            // machine's culture. "d" writes the day without a leading zero, and the literal "GMT"
            // is appended after the trailing space.
            string dayOfTheWeekNow = DateTime.UtcNow.ToString("ddd, d MMM yyyy HH:mm:ss ", new System.Globalization.CultureInfo("en-US", false).DateTimeFormat);
            return dayOfTheWeekNow + "GMT";
        }

    }
}
