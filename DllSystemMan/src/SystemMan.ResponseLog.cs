/*
 * Writes one log line for each finished request and hands a request on to the other managers.
 * DisplayResponseLog picks info or error logging from the result code. It then switches on the
 * command and builds a "[RES2]" message from the header fields and the typed objects in the
 * response's data list, looking some channels up in the Units registry. NotifyRequestWithoutOwner
 * walks the base class's input and input-sink lists and skips the owner managers. Each input gets
 * a fresh copy of the request with a new sequence id. Each sink gets an event translated from the
 * request.
 */
using System;
using System.Collections.Generic;


using System.Net.Sockets;
using System.Text;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;

using DllRtspClientMan;

namespace DllSystemMan
{
    public partial class SystemMan : BaseMan
    {
        /// <summary>
        /// Only reads the response and writes to the log. Several branches index m_lstData[0] and
        /// cast it to the type that command carries (MediaCtrl, MediaReq, SearchAuthority,
        /// SearchTime, Unit), so for those commands the caller must supply a list whose first item
        /// is that type.
        /// </summary>
        private void DisplayResponseLog(RequestObj ResObj)
        {
            // Shown as ReqMan in most messages; some branches call PeekLastManType again instead
            // of using this local.
            MAN_TYPE manType = ResObj.PeekLastManType();
            int nSeqID = (int)ResObj.m_nSeqID;
            
            // Two delegates let every branch log at one severity: the F variant takes a format
            // string and arguments, the other takes a finished string.
            DeleWriteLogMessageF fLogMessage = null;
            DeleWriteLogMessage nLogMessage = null;

            // Only these three result codes count as success, so keep-alive successes are logged
            // at info level like SUCCESS; any other code, including unknown ones, goes to the
            // error delegates.
            if ((ResObj.m_nResCode == RES_CODE.SUCCESS) || (ResObj.m_nResCode == RES_CODE.RTSP_KEEPALIVE_SUCCESS) || 
                (ResObj.m_nResCode == RES_CODE.RTSP_KEEPALIVE_SUCCESS_INITIALIZED))
            {
                fLogMessage = log.infof;
                nLogMessage = log.info;
            }
            else
            {
                fLogMessage = log.errorf;
                nLogMessage = log.error;
            }

            // Each case starts its message with the same "[RES2]
            // [CMD(command/subcommand),SEQ(...)" header, then adds fields from the data that
            // command carries.
            switch (ResObj.m_nCommand)
            {

                // 조회 요청에 대한 응답
                case REQ_TYPE.QUERY:
                    // DEST_INFO responses describe a unit, and the message differs for proxy
                    // stream-in channels, other units, and an empty list.
                    if (ResObj.m_nSubCommand == SUB_REQ_TYPE.DEST_INFO)
                    {
                        if (ResObj.m_lstData.Count > 0)
                        {
                            // The first item is cast to Unit before the DataType test below, so
                            // that test only decides which message shape is used.
                            Unit unit = (Unit)ResObj.m_lstData[0];

                            // Proxy stream-in channels are logged with Uuid and Name only; the
                            // message ends at the literal "Dev" with no device name after it.
                            if (unit.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_PROXY_MEDIA_STREAM_IN)
                            {
                                Unit parentunit = Units.inst().GetChannel(unit.ParentUuid);
                                
                                string strQuery = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : RES({4})) nUID({5}),name({6}),Dev"
                                    , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, manType, ResObj.m_nResCode
                                    , unit.Uuid, unit.Name);

                                nLogMessage(strQuery);
                            }
                            else if (ResObj.m_lstData[0].DataType == BaseObject.ObjectType.UNIT)
                            {
                                // Same header as the proxy case; for example Name "Cam1" and Name2
                                // "Front" end as "name(Cam1),Dev(Front) )" once the next line
                                // appends Name2.
                                string strQuery = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : RES({4})) nUID({5}),name({6}),Dev"
                                    , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, manType, ResObj.m_nResCode
                                    , unit.Uuid, unit.Name);

                                strQuery += string.Format("({0}) )", unit.Name2);
                                nLogMessage(strQuery);
                            }
                        }
                        else
                        {
                            // An empty data list still produces a header-only line, so the
                            // response is logged either way.
                            string strQuery = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : RES({4}))"
                                       , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, manType, ResObj.m_nResCode);

                            nLogMessage(strQuery);
                        }
                    }
                    else if (ResObj.m_nSubCommand == SUB_REQ_TYPE.CONNECT_INFO)
                    {
                        // Starts empty, so if the first item cannot be found in the registry or is
                        // not a proxy stream-in channel, an empty string is what gets logged.
                        string strAuthor = "";

                        if (ResObj.m_lstData.Count > 0)
                        {
                            // The channel is looked up again in the Units registry by the response
                            // item's Uuid, so the logged Uuid and Name come from the registry
                            // entry.
                            Unit centeravi = Units.inst().GetChannel(((Unit)ResObj.m_lstData[0]).Uuid);

                            if (centeravi != null && centeravi.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_PROXY_MEDIA_STREAM_IN)
                            {
                                Unit centersystem = Units.inst().GetChannel(centeravi.ParentUuid);

                                strAuthor = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : RES({4})) Uuid({5}),name({6})"
                                    , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, manType, ResObj.m_nResCode, centeravi.Uuid, centeravi.Name);
                            }
                        }
                        else
                        {
                            strAuthor = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : RES({4}) - No Data)"
                                       , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, manType, ResObj.m_nResCode);
                        }

                        nLogMessage(strAuthor);
                    }
                    else if (ResObj.m_nSubCommand == SUB_REQ_TYPE.HEALTH_INFO || ResObj.m_nSubCommand == SUB_REQ_TYPE.NETWORK_INFO)
                    {
                        // Health and network responses are summarised as connected/total counts
                        // per kind of node instead of listing every unit.
                        string strKeepAlive = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : RES({4}))"
                                           , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, manType, ResObj.m_nResCode);

                        // At most one media gateway is counted, matched by its global Uuid. A unit
                        // counts as connected when bit 0 of Status is set: Status 3 gives 3 & 1 =
                        // 1, connected; Status 2 gives 0, not connected.
                        BaseObject objMediaGW = ResObj.m_lstData.Find(obj => (obj.DataType == BaseObject.ObjectType.UNIT && obj.Uuid == GlobalValue.MediaGatewayUuid));
                        int nMediaGWTotal = (objMediaGW == null) ? 0 : 1;
                        int nMediaGWConnCnt = (objMediaGW != null && ((long)((Unit)objMediaGW).Status & 1) == 1) ? 1 : 0;

                        // The recording server is counted the same way, found by its own global
                        // Uuid.
                        BaseObject objRecordingServer = ResObj.m_lstData.Find(obj => (obj.DataType == BaseObject.ObjectType.UNIT && obj.Uuid == GlobalValue.RecordingServerUuid));
                        int nRecServerTotal = (objRecordingServer == null) ? 0 : 1;
                        int nRecServerConnCnt = (objRecordingServer != null && ((long)((Unit)objRecordingServer).Status & 1) == 1) ? 1 : 0;

                        // Recorders are agent-type units other than network recorders; the lambda
                        // casts each agent unit to Recorder to read RecorderType, so agent-type
                        // items in this list are expected to be Recorder objects.
                        List<BaseObject> lstRecCntTotal = ResObj.m_lstData.FindAll(obj => (obj.DataType == BaseObject.ObjectType.UNIT && ((Unit)obj).ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_AGENT && ((Recorder)obj).RecorderType != RECORDER_TYPE.TYPE_NETWORK_RECORDER));
                        // Connected recorders are those among them with Status bit 0 set; the
                        // total is the size of the list itself.
                        int nRecCntTotal = (lstRecCntTotal == null) ? 0 : lstRecCntTotal.FindAll(obj => ((long)((Unit)obj).Status & 1) == 1).Count;

                        // Cameras are proxy stream-in channels whose Capability bit 0 is clear;
                        // channels with that bit set are left out of both camera counts below.
                        List<BaseObject> lstCamCntTotal = ResObj.m_lstData.FindAll(obj => (obj.DataType == BaseObject.ObjectType.CHANNEL && ((long)((Unit)obj).Capability & 1) != 1 && ((Unit)obj).ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_PROXY_MEDIA_STREAM_IN));
                        // Cameras whose parent is the recording server form the "RS CAMERA" pair.
                        List<BaseObject> lstRecCamCntAdded = lstCamCntTotal.FindAll(obj => (obj.ParentUuid == GlobalValue.RecordingServerUuid));
                        int nRecCamTotal = (lstRecCamCntAdded == null) ? 0 : lstRecCamCntAdded.FindAll(obj => ((long)((Unit)obj).Status & 1) == 1).Count;

                        // Every other camera from the same list goes to the "RecorderCamera" pair,
                        // so the two camera totals add up to the camera count.
                        List<BaseObject> lstCamCntOrphan = lstCamCntTotal.FindAll(obj => (obj.ParentUuid != GlobalValue.RecordingServerUuid));
                        int nOrphanCamConnCnt = (lstCamCntOrphan == null) ? 0 : lstCamCntOrphan.FindAll(obj => ((long)((Unit)obj).Status & 1) == 1).Count;

                        // Each pair is connected/total; for example 5 cameras under the recording
                        // server with 3 having Status bit 0 set print as "RS CAMERA(3/5)".
                        strKeepAlive += string.Format(" CONNECT STATUS/TOTAL -> MG({0}/{1}) RS({2}/{3}) RS CAMERA({4}/{5}) Recorder({6}/{7}) RecorderCamera({8}/{9})"
                            , nMediaGWConnCnt, nMediaGWTotal, nRecServerConnCnt, nRecServerTotal, nRecCamTotal, lstRecCamCntAdded.Count, nRecCntTotal, lstRecCntTotal.Count, nOrphanCamConnCnt, lstCamCntOrphan.Count);

                        fLogMessage(strKeepAlive);
                    }
                    else
                    {
                        // Any other QUERY subcommand logs only the header and result.
                        fLogMessage("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : RES({4}))"
                            , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, manType, ResObj.m_nResCode);
                    }
                    break;

                case REQ_TYPE.UPGRADE:
                    // An upgrade response with no data logs nothing; otherwise the first item is
                    // read as SwUpgrade for its progress value.
                    if (ResObj.m_lstData.Count > 0)
                    {
                        SwUpgrade swInfo = (SwUpgrade)ResObj.m_lstData[0];
                        fLogMessage("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : Progress({4}), RES({5}))"
                            , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, manType, swInfo.m_nProgress, ResObj.m_nResCode);
                    }
                    break;

                case REQ_TYPE.SNAPSHOT:
                    fLogMessage("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : RES({4}))"
                        , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, manType, ResObj.m_nResCode);
                    break;

                case REQ_TYPE.MEDIA_CONTROL:
                    // A media-control response must carry a MediaCtrl first; a STOP control has no
                    // start time to show, so it leaves START out.
                    MediaCtrl mediaCtrl = (MediaCtrl)ResObj.m_lstData[0];
                    if (mediaCtrl.m_nControl == MEDIA_CONTROL.STOP)
                    {
                        string strPtzLog = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]"
                            , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.PeekLastManType());
                        strPtzLog += string.Format(" : MID({0}),UUID({1}),CTRL({2}),SPD({3}),RES({4})"
                            , mediaCtrl.m_nMediaID, mediaCtrl.Uuid, mediaCtrl.m_nControl, mediaCtrl.m_nSpeed, ResObj.m_nResCode);
                        nLogMessage(strPtzLog);
                    }
                    else
                    {
                        // Non-stop controls also log m_tStart, the position the control applies
                        // from.
                        string strPtzLog = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]"
                            , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.PeekLastManType());
                        strPtzLog += string.Format(" : MID({0}),UUID({1}),CTRL({2}),SPD({3}),START({4}),RES({5})"
                            , mediaCtrl.m_nMediaID, mediaCtrl.Uuid, mediaCtrl.m_nControl, mediaCtrl.m_nSpeed, mediaCtrl.m_tStart, ResObj.m_nResCode);
                        nLogMessage(strPtzLog);
                    }
                    break;

                // The four start and stop commands share one message builder: live streams,
                // playback starts, and every other case each get their own field set.
                case REQ_TYPE.START_MEDIA:
                case REQ_TYPE.START_MEDIA_WITH_URL:
                case REQ_TYPE.STOP_MEDIA:
                case REQ_TYPE.STOP_MEDIA_WITH_URL:
                    MediaReq mediaReq = (MediaReq)ResObj.m_lstData[0];
                    string strMedia;
                    // Live messages include the agent media id next to the media id, and the
                    // current local time.
                    if (mediaReq.m_nStreamType == STREAM_TYPE.LIVE)
                    {
                        strMedia = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]"
                            , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.PeekLastManType());

                        strMedia += string.Format(" : MID({0}/{1}),UUID({2}),VID({3}),TYPE({4}),RES({5}),TIME({6})"
                            , mediaReq.m_nMediaID, mediaReq.m_nAgentMID, mediaReq.Uuid, mediaReq.m_nProfile, mediaReq.m_nStreamType, ResObj.m_nResCode, DateTime.Now);
                    }
                    else if (ResObj.m_nCommand == REQ_TYPE.START_MEDIA)
                    {
                        // A playback start shows the start of the first requested time range, or
                        // the text "NULL" when no range was sent, so START always appears.
                        if (mediaReq.m_lstTime.Count > 0)
                        {
                            strMedia = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]"
                              , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.PeekLastManType());

                            strMedia += string.Format(" : MID({0}/{1}),UUID({2}),VID({3}),TYPE({4}),START({5}),RES({6}),TIME({7})"
                                , mediaReq.m_nMediaID, mediaReq.m_nAgentMID, mediaReq.Uuid, mediaReq.m_nProfile, mediaReq.m_nStreamType, mediaReq.m_lstTime[0].m_tStart, ResObj.m_nResCode, DateTime.Now);
                        }
                        else
                        {
                            strMedia = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]"
                             , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.PeekLastManType());

                            strMedia += string.Format(" : MID({0}/{1}),UUID({2}),VID({3}),TYPE({4}),START({5}),RES({6}),TIME({7})"
                                , mediaReq.m_nMediaID, mediaReq.m_nAgentMID, mediaReq.Uuid, mediaReq.m_nProfile, mediaReq.m_nStreamType, "NULL", ResObj.m_nResCode, DateTime.Now);
                        }
                    }
                    else
                    {
                        // Playback stops and the URL variants log neither a start position nor the
                        // current time.
                        strMedia = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]"
                            , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.PeekLastManType());

                        strMedia += string.Format(" : MID({0}/{1}),UUID({2}),VID({3}),TYPE({4}),RES({5})]"
                            , mediaReq.m_nMediaID, mediaReq.m_nAgentMID, mediaReq.Uuid, mediaReq.m_nProfile, mediaReq.m_nStreamType, ResObj.m_nResCode);
                    }

                    // Unlike the delegates chosen above, only SUCCESS counts as success here; it
                    // goes to debug level and every other code, keep-alive codes included, goes to
                    // error.
                    if (ResObj.m_nResCode == RES_CODE.SUCCESS)
                    {
                        log.debug(strMedia);
                    }
                    else
                    {
                        log.error(strMedia);
                    }
                    break;

                case REQ_TYPE.SET_BOOKMARK:
                    // The bookmark query and its result are found by type anywhere in the data
                    // list, so their order does not matter and either may be absent; a missing
                    // part just leaves its section out of the message.
                    PosSearchQuery posSearchQuery = (PosSearchQuery)ResObj.m_lstData.Find(obj => (obj is PosSearchQuery));

                    string strSetBookmark = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4}) ResCode({5})]"
                        , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.PeekLastManType(), ResObj.m_nResCode);

                    if (posSearchQuery != null)
                    {
                        strSetBookmark += string.Format(" : START({0}),END({1}),TrackID({2}),TEXT({3}), AllMatch({4}) CaseSensitive({5})"
                            , posSearchQuery.m_tStartTime, posSearchQuery.m_tEndTime, posSearchQuery.m_nTrackID, posSearchQuery.m_strText, posSearchQuery.m_bAllMatch, posSearchQuery.m_bCaseSensitive);
                    }

                    PosSearchResult posSearchResult = (PosSearchResult)ResObj.m_lstData.Find(obj => (obj is PosSearchResult));

                    if (posSearchResult != null)
                    {
                        // The result section needs m_lstPosInfo to be a list, since its Count is
                        // printed.
                        strSetBookmark += string.Format(" => Result : PosUuid({0}) TotalResultCount({1}) PosInfoListCount({2})"
                            , posSearchResult.Uuid, posSearchResult.m_nTotalCount, posSearchResult.m_lstPosInfo.Count);
                    }

                    nLogMessage(strSetBookmark);

                    break;

                case REQ_TYPE.SET_MEDIA_URL:
                    {
                        // The first item is read as SearchAuthority and only its Uuid is logged
                        // with the result.
                        SearchAuthority searchAuthority = (SearchAuthority)ResObj.m_lstData[0];
                        string strAuthor = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]"
                            , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.PeekLastManType());
                        strAuthor += string.Format(" : UUID({0}),RES({1})", searchAuthority.Uuid, ResObj.m_nResCode);

                        nLogMessage(strAuthor);
                    }
                    break;

                case REQ_TYPE.FROM_GET_START_TIME:
                case REQ_TYPE.FROM_GET_END_TIME:
                    {
                        // Start-time and end-time responses carry a SearchTime. Both build the
                        // same text and differ only in the CMD field, where RECORD is the number
                        // of recorded-data entries found.
                        SearchTime searchTime = (SearchTime)ResObj.m_lstData[0];
                        if (ResObj.m_nCommand == REQ_TYPE.FROM_GET_START_TIME)
                        {
                            string strStartTime = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})]"
                                , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.PeekLastManType());

                            strStartTime += string.Format(" : UUID({0}),RECORD({1}),RES({2})"
                                , searchTime.Uuid, searchTime.m_lstRecData.Count, ResObj.m_nResCode);

                            nLogMessage(strStartTime);
                        }
                        else
                        {
                            string strEndTime = string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})]"
                                , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.PeekLastManType());

                            strEndTime += string.Format(" : UUID({0}),RECORD({1}),RES({2})"
                                , searchTime.Uuid, searchTime.m_lstRecData.Count, ResObj.m_nResCode);

                            nLogMessage(strEndTime);
                        }
                    }
                    break;

                case REQ_TYPE.GET_VIDEO_PROFILE:
                    // Nothing is logged when the list is empty or its first item is null.
                    if (ResObj.m_lstData.Count > 0)
                    {
                        VideoProfile videoProfile = (VideoProfile)ResObj.m_lstData[0];
                        if (videoProfile != null)
                        {
                            // Two passes over the same profile list build two sections. For two
                            // profiles the message ends ",ReqUuidList:(u1) (u2)
                            // ,Profile:(CamUuid[..],Profile[..],CodecInfoCnt[..])(...)".
                            StringBuilder strUuidList = new StringBuilder();
                            strUuidList.Append(",ReqUuidList:");
                            foreach (VideoProfileInfo info in videoProfile.m_lstProfile)
                            {
                                strUuidList.AppendFormat("({0}) ", info.Uuid);
                            }

                            StringBuilder strBody = new StringBuilder();
                            strBody.AppendFormat(",Profile:");
                            foreach (VideoProfileInfo info in videoProfile.m_lstProfile)
                            {
                                // A null codec list is shown as a count of 0.
                                strBody.AppendFormat("(CamUuid[{0}],Profile[{1}],CodecInfoCnt[{2}])",
                                    info.m_nCamUuid, info.m_nProfile, info.m_VideoGetInfo.m_lstCodecInfo != null ? info.m_VideoGetInfo.m_lstCodecInfo.Count : 0);
                            }

                            nLogMessage(string.Format("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : RES({5}) )"
                                , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, manType, ResObj.m_nResCode)
                                + strUuidList.ToString() + strBody.ToString());
                        }
                    }
                    break;

                case REQ_TYPE.ACTIVATE:
                    // Health activation responses add the Uuid of the first item, which must be a
                    // Unit; other activations log the header only.
                    if (ResObj.m_nSubCommand == SUB_REQ_TYPE.HEALTH_INFO)
                    {
                        fLogMessage("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4}) RES({5})] : UUID({6}))"
                            , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.PeekLastManType(), ResObj.m_nResCode, ((Unit)ResObj.m_lstData[0]).Uuid);
                    }
                    else
                    {
                        fLogMessage("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4}) RES({5})] )"
                            , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.PeekLastManType(), ResObj.m_nResCode);
                    }
                    break;

                case REQ_TYPE.CONNECT:
                case REQ_TYPE.DISCONNECT:
                    // Connect and disconnect responses with an empty data list log nothing;
                    // otherwise the first item's Uuid is logged.
                    if (ResObj.m_lstData.Count > 0)
                    {
                        fLogMessage("[RES2] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : UUID({4}),RES({5}))"
                            , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, manType, ((Unit)ResObj.m_lstData[0]).Uuid, ResObj.m_nResCode);
                    }
                    break;

                case REQ_TYPE.KEEP_ALIVE:
                    // Keep-alives always go to debug level, whatever the result code, so the
                    // severity chosen above does not apply.
                    log.debugf("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : RES({5}) )"
                        , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, manType, ResObj.m_nResCode);
                    break;

                default:
                    // Commands with no case of their own log the header with session id and result
                    // at the chosen severity.
                    fLogMessage("[RES2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : RES({5}) )"
                        , ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, manType, ResObj.m_nResCode);
                    break;
            }
        }

        /// <summary>
        /// Sends the request to every input and input sink whose DestManType matches neither owner.
        /// Passing the same type twice excludes just that one manager. It always returns 0.
        /// </summary>
        private int NotifyRequestWithoutOwner(RequestObj ReqObj, MAN_TYPE nOwnerMan, MAN_TYPE nOwnerMan2)
        {
            List<IManInput> oInputList = base.GetInputList();
            List<IManInputSink> oInputSinkList = base.GetInputSinkList();

            foreach (IManInput input in oInputList)
            {
                if (input.DestManType != nOwnerMan && input.DestManType != nOwnerMan2)
                {
                    // A new request is built for each input, carrying the original command,
                    // subcommand and parameter.
                    RequestObj reqObj = new RequestObj(ReqObj.m_nCommand, ReqObj.m_nSubCommand);
                    reqObj.m_nParam = ReqObj.m_nParam;
                    // Each forwarded copy takes the next sequence id from the base class, so it
                    // differs from the original's id and from every other copy's.
                    reqObj.m_nSeqID = base.GetNextSeqID();
                    // The list reference is assigned, not copied, so every copy and every event
                    // below shares the caller's data list; a change one receiver makes to it is
                    // seen by the rest.
                    reqObj.m_lstData = ReqObj.m_lstData;

                    // Inputs without a Request handler are skipped, though a sequence id was
                    // already taken for them.
                    if (input.Request != null)
                    {
                        // Passed by ref, so a handler may replace the local copy; that replacement
                        // is not used afterwards.
                        input.Request(ref reqObj);
                    }
                }
            }

            foreach (IManInputSink input in oInputSinkList)
            {
                if (input.DestManType != nOwnerMan && input.DestManType != nOwnerMan2)
                {
                    // A fresh event is made for each sink rather than shared.
                    EventObj evtObj = new EventObj();
                    // Maps the six handled request commands to events of the same name; any other
                    // command, for example DISCONNECT, becomes a CONFIGURATION event.
                    evtObj.m_nCommand = (ReqObj.m_nCommand == REQ_TYPE.ADD) ? EVENT_TYPE.ADD :
                                        (ReqObj.m_nCommand == REQ_TYPE.UPDATE) ? EVENT_TYPE.UPDATE :
                                        (ReqObj.m_nCommand == REQ_TYPE.REGISTER) ? EVENT_TYPE.REGISTER :
                                        (ReqObj.m_nCommand == REQ_TYPE.UNREGISTER) ? EVENT_TYPE.UNREGISTER :
                                        (ReqObj.m_nCommand == REQ_TYPE.ACTIVATE) ? EVENT_TYPE.ACTIVATE :
                                        (ReqObj.m_nCommand == REQ_TYPE.CONNECT) ? EVENT_TYPE.CONNECT : EVENT_TYPE.CONFIGURATION;

                    // Only unit-info, health-info and set-bookmark subcommands carry over; any
                    // other becomes NONE.
                    evtObj.m_nSubCommand = (ReqObj.m_nSubCommand == SUB_REQ_TYPE.UNIT_INFO) ? SUB_EVENT_TYPE.UNIT_INFO :
                                           (ReqObj.m_nSubCommand == SUB_REQ_TYPE.HEALTH_INFO) ? SUB_EVENT_TYPE.HEALTH_INFO :
                                           (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SET_BOOKMARK) ? SUB_EVENT_TYPE.SET_BOOKMARK : SUB_EVENT_TYPE.NONE;

                    // For these four commands the first data item must be a Unit, whose Uuid
                    // becomes the event's subject; other events leave m_Uuid as the EventObj
                    // constructor set it.
                    if (ReqObj.m_nCommand == REQ_TYPE.REGISTER || ReqObj.m_nCommand == REQ_TYPE.UNREGISTER ||
                       ReqObj.m_nCommand == REQ_TYPE.ACTIVATE || ReqObj.m_nCommand == REQ_TYPE.CONNECT)
                    {
                        evtObj.m_Uuid = ((Unit)ReqObj.m_lstData[0]).Uuid;
                    }

                    evtObj.m_nParam = ReqObj.m_nParam;
                    evtObj.m_lstData = ReqObj.m_lstData;
                    // Sinks are called one after another in list order.
                    input.OnEvent(evtObj);
                }
            }

            return 0;
        }
    }

}
