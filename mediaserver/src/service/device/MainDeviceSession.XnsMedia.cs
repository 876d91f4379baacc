/*
 * Carries this session's XNS traffic: commands, replies, device events and video frames, and the
 * media opened on the device. SendXnsCommand registers a reply handler under a new sequence ID,
 * and either OnXnsResponse or ForgetXnsCommand takes it out and runs it. OpenMedia shares live
 * media per channel and profile: the first request sends the open, and later ones wait in
 * _pendingOpens until FinishOpen answers them all. On success FinishOpen links the DMID to the
 * device's media ID, so OnXnsVideo can route frames to the MediaInfo. A disconnect clears those
 * links, and ReopenMedia uses that to open again the live media that still have receivers.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.objects;
using mediaserver.recorder;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static mediaserver.service.Lombok;

namespace mediaserver.service.device
{
    /// <summary>Answer of one XNS command, read during the response sink call.</summary>
    public unsafe delegate void XnsReplyHandler(xns_request_tag* reply);

    public partial class MainDeviceSession
    {
        /// <summary>OID of the opened channel as bytes (type, channel, sub); empty for the device itself.</summary>
        public byte[] m_btOID;

        /// <summary>Handlers of the XNS commands sent and not yet answered, by sequence ID.</summary>
        private readonly ConcurrentDictionary<uint, XnsReplyHandler> _xnsReplyHandlers = new ConcurrentDictionary<uint, XnsReplyHandler>();

        /// <summary>Media opened on the device, by the device's own media ID.</summary>
        private readonly ConcurrentDictionary<uint, MediaInfo> _mediaInfoByXnsID = new ConcurrentDictionary<uint, MediaInfo>();

        /// <summary>Device media ID of each opened media (DMID -> XNS media ID).</summary>
        private readonly ConcurrentDictionary<uint, uint> _xnsIDByDMID = new ConcurrentDictionary<uint, uint>();

        /// <summary>Open requests of a media waiting for the device's answer, by DMID.</summary>
        private readonly Dictionary<uint, List<Tuple<RequestObj, MediaDataReceiver, DeleOnResponse>>> _pendingOpens = new Dictionary<uint, List<Tuple<RequestObj, MediaDataReceiver, DeleOnResponse>>>();

        /// <summary>Open request (and its answer callback) of each record/playback media, by DMID; answered again with MEDIA_STOP when the device ends it.</summary>
        private readonly ConcurrentDictionary<uint, Tuple<RequestObj, DeleOnResponse>> _recordOpenRequests = new ConcurrentDictionary<uint, Tuple<RequestObj, DeleOnResponse>>();

        /// <summary>
        /// Must run before any sink or command is used; _isInit is set only after every field below
        /// is assigned.
        /// </summary>
        private unsafe void init(uint nCnxID, IBaseMan man, IDeviceCenter dc, Guid uuid, string strAddress, int nPort, string strDdnsId, DEVICE_PROTOCOL_TYPE nDevProtocolType, Dele_XnsExecute xnsExecute)
        {
            _nCnxID = nCnxID;
            _baseMan = man;
            _dc = dc;
            _strAddress = strAddress;
            _nPort = nPort;
            _strDdnsId = strDdnsId;
            _nDevProtocolType = nDevProtocolType;
            _xnsExecute = xnsExecute;
            m_Uuid = uuid;
            // The session of a single-channel device serves its one channel itself.
            m_channelIndex = DEVICE_CHANNEL_INDEX;
            m_btOID = new byte[3];

            // Each sink delegate is made once and held in a field for the session's life; each one
            // forwards to the matching On* method in this file.
            _onResponseSink = new Dele_OnResponse(OnXnsResponse);
            _onEventSink = new Dele_OnEvent(OnXnsEvent);
            _onVideoSink = new Dele_OnVideo(OnXnsVideo);
            _onAudioSink = new Dele_OnAudio(OnXnsAudio);
            _onMetadataSink = new Dele_OnMetadata(OnXnsMetadata);
            _onMetaImageSink = new Dele_OnMetaImage(OnXnsMetaImage);

            _isInit = true;
        }

        #region . XNS commands and sinks .

        /// <summary>
        /// Sends one command on this session's connection with a new sequence ID; onReply (may be
        /// null) runs with the device's answer. Returns the XNSE_ERROR of the send.
        /// </summary>
        public unsafe XNSE_ERROR SendXnsCommand(XNSCMD command, void* data, RequestObj ssmReqObj, XnsReplyHandler onReply)
        {
            // The handler is stored before the send, so an answer that comes back before
            // XnsExecute returns still finds it.
            uint seq = device_service.getNextXnsSeqID();
            if (onReply != null)
            {
                _xnsReplyHandlers[seq] = onReply;
            }
            // The address of seq is passed in, so the value logged and removed below is whatever
            // seq holds after the call.
            XNSE_ERROR err = (XNSE_ERROR)XnsExecute(this, _nCnxID, (uint)command, data, &seq, ssmReqObj);
            if (err != XNSE_ERROR.XNSE_NONE)
            {
                // On a failed send the handler is dropped without running. The caller handles the
                // failure from the returned error, as OpenMedia, ReopenMedia and ControlMedia do.
                _xnsReplyHandlers.TryRemove(seq, out _);
                RemoveTimeoutWaitXnsCommand(seq);
                log.errorf("[SendXnsCommand] CnxID({0}) Cmd({1}) Seq({2}) -> {3}", _nCnxID, command, seq, err);
            }
            return err;
        }

        /// <summary>
        /// A command the device did not answer in time: its handler runs with a failed answer
        /// (so its requester is answered), and a late answer is dropped.
        /// </summary>
        public unsafe void ForgetXnsCommand(uint seqID)
        {
            RemoveTimeoutWaitXnsCommand(seqID);
            // TryRemove is atomic, so for one sequence only one of this method and OnXnsResponse
            // gets the handler and runs it.
            if (_xnsReplyHandlers.TryRemove(seqID, out XnsReplyHandler handler))
            {
                // The made-up answer has no data and XNSE_NOT_CONNECTED. ToResCode turns that into
                // COMMON_ERROR, and OnOpenMediaReply takes its failure path.
                xns_request_tag timedOut = new xns_request_tag { cnx_id = _nCnxID, sequence = seqID, error = XNSE_ERROR.XNSE_NOT_CONNECTED };
                try
                {
                    handler(&timedOut);
                }
                catch (Exception ex)
                {
                    log.exception(ex);
                }
            }
        }

        private unsafe int OnXnsResponse(xns_request_tag* reply)
        {
            uint seq = reply->sequence;
            RemoveTimeoutWaitXnsCommand(seq);
            // An unknown sequence is ignored: one that was already forgotten, or one sent with a
            // null handler. The sink returns 0 in every case.
            if (_xnsReplyHandlers.TryRemove(seq, out XnsReplyHandler handler))
            {
                try
                {
                    handler(reply);
                }
                catch (Exception ex)
                {
                    log.exception(ex);
                }
            }
            return 0;
        }

        private unsafe int OnXnsEvent(xns_event_tag* evt)
        {
            try
            {
                switch ((XNSEVT)evt->event_type)
                {
                    case XNSEVT.XNSEVT_CONNECTED:
                        SetConnected(true);
                        ((IDeviceConnectionSink)_dc).OnDeviceConnection(this, true);
                        break;
                    case XNSEVT.XNSEVT_DISCONNECTED:
                        // Only the device-ID links are cleared; the MediaInfo entries and their
                        // receivers stay. After a reconnect, ReopenMedia sees no link for the DMID
                        // and opens the media again.
                        _mediaInfoByXnsID.Clear();
                        _xnsIDByDMID.Clear();
                        SetConnected(false);
                        ((IDeviceConnectionSink)_dc).OnDeviceConnection(this, false);
                        break;
                    case XNSEVT.XNSEVT_MEDIA_END:
                        // Events for media not mapped here are dropped. OnMediaEnded itself
                        // ignores live media.
                        if (_mediaInfoByXnsID.TryGetValue(evt->media_id, out MediaInfo ended))
                        {
                            OnMediaEnded(ended);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }
            return 0;
        }

        private unsafe int OnXnsVideo(uint cnxID, xns_video_header2_tag* header)
        {
            // Frames of media not (or no longer) mapped are dropped. That covers frames before
            // FinishOpen links the media and frames after CloseDeviceMedia unlinks it.
            if (!_mediaInfoByXnsID.TryGetValue(header->media_id, out MediaInfo mediaInfo))
            {
                return 0;
            }
            bool isKey = header->key_frame != 0;
            // A frame failing the media's sequence check is counted as skipped and not forwarded.
            if (!mediaInfo.isValidFrameSequence(isKey, header->sequence))
            {
                _mediaCheckCount.videoSkipCount++;
                return 0;
            }
            if (mediaInfo.IsLiveMedia) _mediaCheckCount.videoCount++; else _mediaCheckCount.playbackVideoCount++;
            if (mediaInfo is LiveMediaInfo live)
            {
                // Only live media keep a last-received tick.
                live.LastMediaReceivedTickCount = Win32API.GetTickCount();
            }

            // Device time is seconds and milliseconds since the Unix epoch. For example, utc_sec 1
            // and utc_msec 500 give 00:00:01.5 UTC on 1 January 1970.
            DateTime deviceUtc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(header->utc_sec).AddMilliseconds(header->utc_msec);
            VideoFrame frame = new VideoFrame();
            frame.raw = new byte[header->data_size];
            // The payload is copied into a managed array, so the frame holds no pointer into the
            // native buffer once the sink returns.
            Marshal.Copy((IntPtr)header->data, frame.raw, 0, (int)header->data_size);
            frame.m_nFrameType = isKey ? FRAME_TYPE.I_FRAME : FRAME_TYPE.P_FRAME;
            frame.m_nWidth = (ushort)header->width;
            frame.m_nHeight = (ushort)header->height;
            frame.m_nFrameRate = (ushort)header->frame_rate;
            frame.m_nCodecType = ConvertVideoCodec(header->codec);
            // The frame sequence is the media's own running counter (post-increment), not the
            // device's sequence number.
            frame.m_nSequence = mediaInfo.VideoSequence++;
            frame.m_nDeviceUtcTimeSec = header->utc_sec;
            frame.m_nDeviceUtcTimeMSec = header->utc_msec;
            // Milliseconds since the epoch, cast to uint, which keeps only the low 32 bits. For
            // example, utc_sec 1 and utc_msec 500 give 1500.
            frame.m_nTimeStamp = (uint)(header->utc_sec * 1000 + header->utc_msec);
            mediaInfo.VideoFrameWidth = header->width;
            mediaInfo.VideoFrameHeight = header->height;

            MEDIA media = new MEDIA();
            media.m_nStreamType = STREAM_TYPE.MEDIA_STREAM_MEDIA;
            media.frames.Add(frame);
            // Both the local arrival time and the device's frame time are handed to SendMedia.
            SYSTEM_TIME localRecTime = new SYSTEM_TIME(DateTime.UtcNow);
            SYSTEM_TIME deviceRecTime = new SYSTEM_TIME(deviceUtc);
            mediaInfo.SendMedia(media, _mediaCheckCount, localRecTime, deviceRecTime, true);
            return 0;
        }

        private unsafe int OnXnsAudio(uint cnxID, xns_audio_header2_tag* header)
        {
            // Audio, metadata and meta images are only counted as skipped; none is forwarded.
            _mediaCheckCount.audioSkipCount++;
            return 0;
        }

        private unsafe int OnXnsMetadata(uint cnxID, xns_metadata_header_tag* header)
        {
            _mediaCheckCount.metadataSkipCount++;
            return 0;
        }

        private unsafe int OnXnsMetaImage(uint cnxID, xns_meta_image_header_tag* header)
        {
            _mediaCheckCount.metaImageSkipCount++;
            return 0;
        }

        /// <summary>
        /// H264, AVC and SVC all map to H264; any codec not listed maps to NONE.
        /// </summary>
        internal static CODEC_TYPE ConvertVideoCodec(XNSE_VIDEO_CODEC_TYPE codec)
        {
            switch (codec)
            {
                case XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_H264:
                case XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_AVC:
                case XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_SVC:
                    return CODEC_TYPE.H264;
                case XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_HEVC:
                    return CODEC_TYPE.HEVC;
                case XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_JPEG:
                    return CODEC_TYPE.JPEG;
                case XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_MPEG4:
                    return CODEC_TYPE.MPEG4;
                default:
                    return CODEC_TYPE.NONE;
            }
        }

        /// <summary>XNS channel of a media's channel (a single-channel device's own session is channel 0).</summary>
        private static uint XnsChannel(int channelIndex)
        {
            // A negative channel index maps to channel 0. For example, -1 gives 0 and 3 gives 3.
            return channelIndex < 0 ? 0u : (uint)channelIndex;
        }

        /// <summary>
        /// Any error not listed, such as XNSE_NOT_CONNECTED from ForgetXnsCommand, maps to
        /// COMMON_ERROR.
        /// </summary>
        private static RES_CODE ToResCode(XNSE_ERROR err)
        {
            switch (err)
            {
                case XNSE_ERROR.XNSE_NONE: return RES_CODE.OK;
                case XNSE_ERROR.XNSE_NOT_FOUND: return RES_CODE.VIDEO_STREAM_NOT_FOUND;
                case XNSE_ERROR.XNSE_INVALID_PARAM: return RES_CODE.RES_PARAM_INVALID;
                case XNSE_ERROR.XNSE_NOT_SUPPORTED: return RES_CODE.NOT_SUPPORT;
                default: return RES_CODE.COMMON_ERROR;
            }
        }

        private static void Answer(RequestObj reqObj, DeleOnResponse onResponse, RES_CODE resCode)
        {
            // The result code is set on the request even when there is no callback to tell.
            reqObj.m_nResCode = resCode;
            if (onResponse != null)
            {
                onResponse(reqObj);
            }
        }

        #endregion . XNS commands and sinks .

        #region . Media operation .

        /// <summary>
        /// Live media (no time span in the MediaReq) is shared per channel and profile: only the
        /// first request opens it on the device, later ones get their own receiver on it. A time
        /// span opens a playback of the device's own recordings (record media, never shared). The
        /// answer carries the receiver's client media ID (m_nMediaID) and the media's DMID
        /// (m_nAgentMID); the frames go to the MediaReq's funcOnMedia (or funcOnRecMedia).
        /// </summary>
        private unsafe void OpenMedia(xns_request_tag* pXnsRequest, RequestObj reqObj, bool isRequestOnXNS, bool useDeviceTime, DeleOnResponse onClientResponse)
        {
            // A request without a MediaReq as its first item is answered RES_PARAM_INVALID.
            MediaReq mediaReq = reqObj.m_lstData.Count > 0 ? reqObj.m_lstData[0] as MediaReq : null;
            if (mediaReq == null)
            {
                Answer(reqObj, onClientResponse, RES_CODE.RES_PARAM_INVALID);
                return;
            }
            DeviceSession channelSession = GetSession(mediaReq.Uuid);
            // An unknown channel, or a device not connected, is answered VIDEO_STREAM_NOT_FOUND
            // without sending anything.
            if (channelSession == null || !IsConnected())
            {
                Answer(reqObj, onClientResponse, RES_CODE.VIDEO_STREAM_NOT_FOUND);
                return;
            }
            // The live callback takes precedence; the record callback is used only when there is
            // no live callback.
            OnMedia mediaCallback = mediaReq.funcOnMedia ?? mediaReq.funcOnRecMedia;
            int channelIndex = channelSession.m_channelIndex;
            // Profile 0 is sent as profile 1.
            xns_media_tag media = new xns_media_tag { channel = XnsChannel(channelIndex), profile = mediaReq.m_nProfile == 0 ? 1u : mediaReq.m_nProfile };

            Tuple<MediaInfo, MediaDataReceiver> opened;
            bool isFirst = false;
            if (mediaReq.m_lstTime.Count == 0)
            {
                // AddLiveMediaInfo sets isFirst when it has just made the shared media. A null
                // MediaInfo means the media could not be added.
                opened = AddLiveMediaInfo(mediaReq.Uuid, channelIndex, reqObj.m_nSessID, media.profile, mediaReq.m_nPtclType, mediaCallback, true, false, useDeviceTime, ref isFirst);
                if (opened.Item1 == null)
                {
                    Answer(reqObj, onClientResponse, RES_CODE.VIDEO_STREAM_NOT_FOUND);
                    return;
                }
            }
            else
            {
                opened = AddRecordMediaInfo(mediaReq.Uuid, channelIndex, reqObj.m_nSessID, false, true, mediaReq.m_nStreamType, useDeviceTime, mediaCallback, true);
                // Playback media are never shared, so each request opens its own media on the
                // device.
                isFirst = true;
                MediaReq.TimeInfo span = mediaReq.m_lstTime[0];
                // Only the first time span of the request is used.
                media.start_utc = (ulong)CommUtil.ConvertSystemTimeToLocalTimeT(span.m_tStart);
                media.end_utc = (ulong)CommUtil.ConvertSystemTimeToLocalTimeT(span.m_tEnd);
                // Stored before the send, so OnMediaEnded can answer MEDIA_STOP later. FinishOpen
                // removes it if the open fails.
                _recordOpenRequests[opened.Item1.DeviceMID] = new Tuple<RequestObj, DeleOnResponse>(reqObj, onClientResponse);
            }
            MediaInfo mediaInfo = opened.Item1;
            MediaDataReceiver receiver = opened.Item2;
            // Written into the request's MediaReq, so the answer carries both IDs back to the
            // requester.
            mediaReq.m_nMediaID = receiver.ClientMID;
            mediaReq.m_nAgentMID = mediaInfo.DeviceMID;

            // The check for a pending open and the joining of its list happen under one lock.
            // FinishOpen takes the list out under the same lock, so a request either joins before
            // the answer or finds the media already open.
            lock (_pendingOpens)
            {
                if (!isFirst)
                {
                    if (!_pendingOpens.TryGetValue(mediaInfo.DeviceMID, out var waiting))
                    {
                        // Already open on the device: answered right away.
                        Answer(reqObj, onClientResponse, RES_CODE.OK);
                        return;
                    }
                    waiting.Add(Tuple.Create(reqObj, receiver, onClientResponse));
                    return;
                }
                // The first request is put in its own waiting list; FinishOpen answers it together
                // with any request that joins later.
                _pendingOpens[mediaInfo.DeviceMID] = new List<Tuple<RequestObj, MediaDataReceiver, DeleOnResponse>> { Tuple.Create(reqObj, receiver, onClientResponse) };
            }

            XNSE_ERROR err = SendXnsCommand(XNSCMD.XNSC_OPEN_MEDIA, &media, reqObj, reply => OnOpenMediaReply(mediaInfo, reply));
            if (err != XNSE_ERROR.XNSE_NONE)
            {
                // SendXnsCommand has already removed the handler, so FinishOpen runs only once for
                // this open.
                FinishOpen(mediaInfo, err, 0);
            }
        }

        private unsafe void OnOpenMediaReply(MediaInfo mediaInfo, xns_request_tag* reply)
        {
            // The device's media ID is read from the reply data only on success; otherwise it
            // stays 0.
            uint xnsMediaID = (reply->error == XNSE_ERROR.XNSE_NONE && reply->data != null) ? ((xns_media_tag*)reply->data)->media_id : 0;
            FinishOpen(mediaInfo, reply->error, xnsMediaID);
        }

        private void FinishOpen(MediaInfo mediaInfo, XNSE_ERROR err, uint xnsMediaID)
        {
            mediaInfo.LastOpenXnsResCode = err;
            List<Tuple<RequestObj, MediaDataReceiver, DeleOnResponse>> waiting;
            lock (_pendingOpens)
            {
                // The waiting list is taken out under the lock, and its requests are answered
                // after the lock is released.
                _pendingOpens.TryGetValue(mediaInfo.DeviceMID, out waiting);
                _pendingOpens.Remove(mediaInfo.DeviceMID);
            }
            if (err == XNSE_ERROR.XNSE_NONE)
            {
                // Both links are made, so frames (by device media ID) and close or control
                // requests (by DMID) can find the media.
                _xnsIDByDMID[mediaInfo.DeviceMID] = xnsMediaID;
                _mediaInfoByXnsID[xnsMediaID] = mediaInfo;
            }
            else
            {
                // On failure the playback entry, each waiting request's receiver and the media
                // itself are deleted before the requests are told the error.
                _recordOpenRequests.TryRemove(mediaInfo.DeviceMID, out _);
                if (waiting != null)
                {
                    foreach (var w in waiting)
                    {
                        DeleteMediaReceiver(w.Item2.ClientMID);
                    }
                }
                DeleteMediaInfo(mediaInfo.DeviceMID);
            }
            if (waiting != null)
            {
                foreach (var w in waiting)
                {
                    // Every waiting request gets the same result code. For example, XNSE_NOT_FOUND
                    // reaches each one as VIDEO_STREAM_NOT_FOUND.
                    Answer(w.Item1, w.Item3, ToResCode(err));
                }
            }
        }

        /// <summary>The device ended a playback (end of its span): closed here, and its requester told with MEDIA_STOP.</summary>
        private void OnMediaEnded(MediaInfo mediaInfo)
        {
            if (mediaInfo.IsLiveMedia)
            {
                return;
            }
            _recordOpenRequests.TryRemove(mediaInfo.DeviceMID, out var open);
            CloseRecordMedia(mediaInfo);
            if (open != null && open.Item2 != null)
            {
                // The stop notice is a new request with its own sequence ID, the open request's
                // session and a copy of its data items. It goes to the callback the open was
                // answered through.
                RequestObj stop = new RequestObj(REQ_TYPE.MEDIA_STOP);
                stop.m_nSeqID = CommUtil.GetNextSeqID();
                stop.m_nSessID = open.Item1.m_nSessID;
                stop.m_lstData.AddRange(open.Item1.m_lstData);
                stop.m_nResCode = RES_CODE.OK;
                open.Item2(stop);
            }
        }

        /// <summary>Closes one client's receiver (MediaReq.m_nMediaID = its client media ID); the device media closes with its last receiver.</summary>
        private unsafe void CloseMedia(xns_request_tag* pXnsRequest, RequestObj reqObj, bool isRequestOnXNS, DeleOnEvent onClientEvent)
        {
            MediaReq mediaReq = reqObj.m_lstData.Count > 0 ? reqObj.m_lstData[0] as MediaReq : null;
            // Without its own response callback the request is answered through the session's
            // default callback.
            DeleOnResponse onResponse = reqObj.funcOnResponse ?? GetDefaultResponseCallback();
            // A request whose client media ID is not known here is answered
            // VIDEO_STREAM_NOT_FOUND.
            if (mediaReq == null || !_mediaInfoByCMID.TryGetValue(mediaReq.m_nMediaID, out MediaInfo mediaInfo))
            {
                Answer(reqObj, onResponse, RES_CODE.VIDEO_STREAM_NOT_FOUND);
                return;
            }
            CloseReceiver(mediaInfo, mediaReq.m_nMediaID, onClientEvent);
            Answer(reqObj, onResponse, RES_CODE.OK);
        }

        private unsafe void CloseReceiver(MediaInfo mediaInfo, uint clientMID, DeleOnEvent onClientEvent)
        {
            // The receiver is deleted before the count check below, so the receiver just closed is
            // no longer counted. The MEDIA_CLOSED event carries the client and device media IDs.
            DeleteMediaReceiver(clientMID);
            if (onClientEvent != null)
            {
                EventObj evt = new EventObj(EVENT_TYPE.MEDIA_CLOSED);
                MediaReq closed = new MediaReq { Uuid = mediaInfo.ChannelUuid, m_nMediaID = clientMID, m_nAgentMID = mediaInfo.DeviceMID };
                evt.m_lstData.Add(closed);
                onClientEvent(evt);
            }
            if (mediaInfo.MediaReceivers.Count == 0)
            {
                CloseDeviceMedia(mediaInfo);
                DeleteMediaInfo(mediaInfo.DeviceMID);
            }
        }

        private unsafe void CloseDeviceMedia(MediaInfo mediaInfo)
        {
            _recordOpenRequests.TryRemove(mediaInfo.DeviceMID, out _);
            // The close command goes out only if the device had confirmed the open. It is sent
            // without a handler, so its reply is ignored.
            if (_xnsIDByDMID.TryRemove(mediaInfo.DeviceMID, out uint xnsMediaID))
            {
                _mediaInfoByXnsID.TryRemove(xnsMediaID, out _);
                xns_media_tag media = new xns_media_tag { channel = XnsChannel((int)mediaInfo.ChNum), media_id = xnsMediaID };
                SendXnsCommand(XNSCMD.XNSC_CLOSE_MEDIA, &media, null, null);
            }
        }

        /// <summary>Closes every receiver of a client session (its live and/or record media).</summary>
        private void CloseMediaByClientSessionID(uint clientSessionID, bool closeLive, bool closeRecord, DeleOnEvent onClientEvent)
        {
            List<MediaDataReceiver> receivers;
            lock (_lockObj)
            {
                if (!_mediaReceiverBySessID.TryGetValue(clientSessionID, out List<MediaDataReceiver> list))
                {
                    return;
                }
                // The list is copied under the lock, so the loop below doesn't walk the shared
                // list while CloseReceiver deletes receivers.
                receivers = new List<MediaDataReceiver>(list);
            }
            foreach (MediaDataReceiver receiver in receivers)
            {
                // Receivers are filtered by media kind: live media close only with closeLive,
                // record media only with closeRecord.
                if (_mediaInfoByCMID.TryGetValue(receiver.ClientMID, out MediaInfo mediaInfo)
                    && ((mediaInfo.IsLiveMedia && closeLive) || (!mediaInfo.IsLiveMedia && closeRecord)))
                {
                    CloseReceiver(mediaInfo, receiver.ClientMID, onClientEvent);
                }
            }
        }

        /// <summary>Opens a live media again on the device (after a reconnect or an RTSP reconnection), for the receivers it still has.</summary>
        private unsafe void ReopenMedia(MediaInfo mediaInfo)
        {
            LiveMediaInfo live = mediaInfo as LiveMediaInfo;
            // Still open on the device (not dropped meanwhile): nothing to open again.
            if (live == null || live.MediaReceivers.Count == 0 || !IsConnected() || _xnsIDByDMID.ContainsKey(live.DeviceMID))
            {
                return;
            }
            lock (_pendingOpens)
            {
                if (_pendingOpens.ContainsKey(live.DeviceMID))
                {
                    return;
                }
                // An empty waiting list marks a reopen in progress. A second reopen stops at the
                // check above, and an OpenMedia for the same media joins this list.
                _pendingOpens[live.DeviceMID] = new List<Tuple<RequestObj, MediaDataReceiver, DeleOnResponse>>();
            }
            xns_media_tag media = new xns_media_tag { channel = XnsChannel((int)live.ChNum), profile = live.Profile };
            // The reply goes through the same FinishOpen as a client open.
            XNSE_ERROR err = SendXnsCommand(XNSCMD.XNSC_OPEN_MEDIA, &media, null, reply => OnOpenMediaReply(live, reply));
            if (err != XNSE_ERROR.XNSE_NONE)
            {
                lock (_pendingOpens)
                {
                    // A failed send only removes the marker. The MediaInfo and its receivers stay,
                    // so a later reopen can try again.
                    _pendingOpens.Remove(live.DeviceMID);
                }
            }
        }

        /// <summary>The stand-in devices and this SDK surface carry no metadata stream.</summary>
        private void OpenMetadata(RequestObj reqObj)
        {
            // Metadata opens and closes are always answered NOT_SUPPORT.
            Answer(reqObj, reqObj.funcOnResponse ?? GetDefaultResponseCallback(), RES_CODE.NOT_SUPPORT);
        }

        private void CloseMetadata(RequestObj reqObj)
        {
            Answer(reqObj, reqObj.funcOnResponse ?? GetDefaultResponseCallback(), RES_CODE.NOT_SUPPORT);
        }

        /// <summary>Pause (MediaReq.m_bPause) or resume of a media, by client media ID.</summary>
        private unsafe void ControlMedia(xns_request_tag* pXnsRequest, RequestObj reqObj, bool isRequestOnXNS)
        {
            MediaReq mediaReq = reqObj.m_lstData.Count > 0 ? reqObj.m_lstData[0] as MediaReq : null;
            DeleOnResponse onResponse = reqObj.funcOnResponse ?? GetDefaultResponseCallback();
            // A media not yet linked to a device media ID can't be controlled and is answered
            // VIDEO_STREAM_NOT_FOUND.
            if (mediaReq == null || !_mediaInfoByCMID.TryGetValue(mediaReq.m_nMediaID, out MediaInfo mediaInfo)
                || !_xnsIDByDMID.TryGetValue(mediaInfo.DeviceMID, out uint xnsMediaID))
            {
                Answer(reqObj, onResponse, RES_CODE.VIDEO_STREAM_NOT_FOUND);
                return;
            }
            xns_media_tag media = new xns_media_tag { channel = XnsChannel((int)mediaInfo.ChNum), media_id = xnsMediaID, paused = mediaReq.m_bPause ? 1u : 0u };
            // The answer comes from the device's reply. On a failed send the handler is gone, so
            // the branch below answers the request instead.
            XNSE_ERROR err = SendXnsCommand(XNSCMD.XNSC_CONTROL_MEDIA, &media, reqObj, reply => Answer(reqObj, onResponse, ToResCode(reply->error)));
            if (err != XNSE_ERROR.XNSE_NONE)
            {
                Answer(reqObj, onResponse, ToResCode(err));
            }
        }

        /// <summary>Closes a record/playback media with all its receivers.</summary>
        private void CloseRecordMedia(MediaInfo mediaInfo)
        {
            // The device media is closed first, then each receiver (from a copy of the list), then
            // the media itself.
            CloseDeviceMedia(mediaInfo);
            foreach (MediaDataReceiver receiver in new List<MediaDataReceiver>(mediaInfo.MediaReceivers.Values))
            {
                DeleteMediaReceiver(receiver.ClientMID);
            }
            DeleteMediaInfo(mediaInfo.DeviceMID);
        }

        public override unsafe void ReopenMediaAsync(MediaInfo mediaInfo)
        {
            // The reopen is only queued here; the command runs when the queue is processed.
            lock (_cmdQueue)
            {
                DeviceCommand deviceCommand = new DeviceCommand();
                deviceCommand.SetReopenMediaCmd(mediaInfo);
                _cmdQueue.Add(deviceCommand);
            }
        }

        /// <summary>Opens the record stream of a profile; its frames go to the camera's recorder (MediaReceiver).</summary>
        public override unsafe void OpenMediaForRecordAsync(RecordProfileInfo recordProfileInfo, MediaReceiver mediaReceiver, ushort channelIndex, int fps, bool isRequestBestshot)
        {
            // The cast through short turns 65535 into -1. An index with no session of its own
            // falls back to this session.
            DeviceSession session = GetSession((int)(short)channelIndex) ?? this;
            RequestObj req = MakeMediaOpenRequest(session.m_Uuid, recordProfileInfo.Profile, recordProfileInfo.SetMediaID, mediaReceiver.OnRecordMediaReceive);
            // Marked before the open is queued, so StartRecord doesn't request the same record
            // stream twice.
            recordProfileInfo.WasOpenRequested = true;
            OpenMediaAsync(null, req, true, false, req.funcOnResponse);
        }

        public override unsafe void CloseMediaForRecordAsync(RecordProfileInfo recordProfileInfo, ushort channelIndex)
        {
            RequestObj req = MakeMediaCloseRequest(recordProfileInfo.CMID, recordProfileInfo.ClearMediaID);
            // Cleared when the close is queued, so a later StartRecord opens the stream again.
            recordProfileInfo.WasOpenRequested = false;
            CloseMediaAsync(null, req, true, null);
        }

        #endregion . Media operation .
    }

    /// <summary>Told by a device session when its device connects or disconnects.</summary>
    public interface IDeviceConnectionSink
    {
        /// <summary>
        /// Called from OnXnsEvent after SetConnected, with true on connect and false on disconnect.
        /// </summary>
        void OnDeviceConnection(DeviceSession session, bool connected);
    }
}
