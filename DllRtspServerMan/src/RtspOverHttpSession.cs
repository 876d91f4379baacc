/*
 * Serves one side of an RTSP-over-HTTP tunnel on a plain or TLS socket. Incoming data is sorted
 * into talk audio, GET text, a POST header with a base64 body, or base64-only data, and the text
 * parts go to RtspReply.request. Replies and media are written through the paired session in
 * SendSession, which GetSendSession finds by cookie via the request callback; without that
 * pairing, OnResponseEx and OnMedia send nothing. Media is framed as '$', channel and two-byte
 * length, and OnBlockSendBuffer thins the pending queue by codec. Dispose releases talk, media and
 * playback authority before the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Net.Sockets;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.MediaServer.Library.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.log;
using RENSATO.SSM.Libraries.Network;
using System.Collections.Concurrent;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace DllRtspServerMan
{
    internal class RtspOverHttpSession : RtspBaseSession
    {

        private static readonly mediaserver.weldelor.log.Log log = mediaserver.weldelor.log.Logs.GET(typeof(RtspOverHttpSession));

        /// <summary>
        /// Cookie value that pairs the two connections of one tunnel; it is only stored and
        /// returned through XSessionCookie.
        /// </summary>
        protected string _xSessionCookie;

        /// <summary>
        /// True when this connection is itself the one that carries outgoing data; GetSendSession
        /// then returns this session without a lookup.
        /// </summary>
        protected bool m_bSendSession = false;

        /// <summary>
        /// Paired session that OnResponseEx, OnMedia and SendRTPPacket write to; while it is null,
        /// replies and media are dropped.
        /// </summary>
        protected RtspOverHttpSession m_SendSession = null;

        #region Constructors

        /// <summary>
        /// Plain-socket variant; the callback is kept so GetSendSession can later ask the owner for
        /// the paired session.
        /// </summary>
        public RtspOverHttpSession(RENSATO.SSM.Libraries.DataStructure.IManager.DeleRequest _Request, Socket Sock, IRtspSessionKey rtspSessionKey) : base(Sock, rtspSessionKey)
        {
            RequestCallback = _Request;
        }

        /// <summary>
        /// Same as the plain-socket constructor, but the base session is given an SslStream to
        /// carry the traffic.
        /// </summary>
        public RtspOverHttpSession(RENSATO.SSM.Libraries.DataStructure.IManager.DeleRequest _Request, Socket Sock, System.Net.Security.SslStream stream, IRtspSessionKey rtspSessionKey) : base(Sock, stream, rtspSessionKey)
        {
            RequestCallback = _Request;
        }
        #endregion

        #region Methods


        public override void SetMaxSendQueueSize()
        {
            // Pending-send limit of 15360 packets, used by the base session to cap its send queue.
            m_nMaxQueueCount = 15360;
        }

        /// <summary>
        /// Treats any receive of four or more bytes as one complete message whose length is
        /// whatever arrived, so no framing or reassembly happens here; shorter reads keep waiting.
        /// </summary>
        protected override bool IsDoneRecvPacket(RecvPacket packet)
        {
            if (packet.RecvLength == 0)
            {
                return false;
            }

            if (packet.RecvLength < 4)
            {
                return false;
            }

            packet.PacketLength = packet.RecvLength;
            return true;
        }

        public override void OnConnected(int nErrCode, object state)
        {
            // Both socket buffers are set to 65536 bytes; the error code is not checked.
            nSendSockBufferSize = 1024 * 64;
            nRecvSockBufferSize = 1024 * 64;
        }

        public override void OnDisConnected()
        {

        }

        public override void Dispose()
        {

            // Talk is stopped first, then media is closed; playback and export streams also give
            // back the authority they hold, and IsGetAuthority is cleared before that release.
            if (IsTalkRequested)
            {
                RequestManagement.requestTalkStop(this);
            }

            if (IsMediaRequested)
            {
                RequestManagement.requestMediaClose(this);
                if (RtspStreamType == RTSP_STREAM_TYPE.RTSP_STREAM_TYPE_PLAYBACK || RtspStreamType == RTSP_STREAM_TYPE.RTSP_STREAM_TYPE_EXPORT)
                {
                    IsGetAuthority = false;
                    RequestManagement.requestReleaseAuthority(this);
                }
            }

            base.Dispose();
        }

        

        public override void OnReceived(RecvPacket packet)
        {
            // Collects the text messages decoded from this packet; it is only handed on when no
            // exception occurs.
            List<string> lstMsg = new List<string>();

            try
            {
                // Audio
                int nPayloadType = packet.Buffer[1] & 0x7f;
                // The low seven bits of the second byte are read as an RTP payload type (0 and 8
                // are the static G.711 types). A match is taken as talk audio and routed to this
                // session if it is the send session, otherwise to SendSession, and nothing goes on
                // to RtspReply.
                switch (nPayloadType)
                {
                    case 0:
                    case 8:
                    case 97:
                    case 99:
                    case 100:
                    case 101:
                        {
                            AudioFrame audioMedia = RtspMedia.MakeAudioFrame(nPayloadType, packet);
                            RequestManagement.requestTalkSend(IsSendSession == true ? this : SendSession, audioMedia);
                        }
                        return;
                    default:
                        break;
                }

                // The first four bytes spell "POST": the header block before the first blank line
                // is kept as text, and when exactly one part follows, that part is base64-decoded
                // as a second message.
                if (packet.Buffer.Length > 4 && packet.Buffer[0].Equals((byte)0x50) && packet.Buffer[1].Equals((byte)0x4F) && packet.Buffer[2].Equals((byte)0x53) && packet.Buffer[3].Equals((byte)0x54))  // POST
                {
                    string sMessage = System.Text.Encoding.UTF8.GetString(packet.Buffer);

                    string[] result = System.Text.RegularExpressions.Regex.Split(sMessage, "\r\n\r\n");

                    if (result.Length > 0)
                    {
                        lstMsg.Add(result[0]);
                    }

                    if (result.Length == 2 && string.IsNullOrEmpty(result[1]) == false)
                    {
                        byte[] decodedBytes = Convert.FromBase64String(result[1]);
                        sMessage = System.Text.Encoding.UTF8.GetString(decodedBytes);
                        lstMsg.Add(sMessage);
                    }
                }
                else if (packet.Buffer.Length > 3 && packet.Buffer[0].Equals((byte)0x47) && packet.Buffer[1].Equals((byte)0x45) && packet.Buffer[2].Equals((byte)0x54))
                {
                    string sMessage = System.Text.Encoding.UTF8.GetString(packet.Buffer);
                    lstMsg.Add(sMessage);
                }
                else
                {
                    // Any other data is taken as base64 continuation of the POST channel and
                    // decoded in full; invalid base64 throws and is caught below.
                    char[] base64chars = System.Text.Encoding.UTF8.GetChars(packet.Buffer);
                    byte[] decodedBytes = Convert.FromBase64CharArray(base64chars, 0, base64chars.Length);
                    string sMessage = System.Text.Encoding.UTF8.GetString(decodedBytes);
                    lstMsg.Add(sMessage);
                }

            }
            catch (Exception e)
            {
                // A decoding failure is logged and the packet is dropped without a request being
                // made.
                log.exception(e);
                return;
            }

            RtspReply.request(lstMsg, this, true);

        }

        public override void OnSent(SendPacket packet)
        {
            packet.Dispose();
        }



        public override void OnBlockSendBuffer()
        {
            // Takes a snapshot of the queue, clears it, and re-enqueues only the packets the codec
            // rules below allow; for a codec other than MPEG-4, H.264 or H.265, the queue stays
            // empty. Each rule reads the fifth byte, the first byte after the four-byte
            // interleaved header.
            log.debugf("OnBlockSendBuffer() SessID({0}), SendQueueCount({1}), RemoteEP({2}:{3})", m_nSessID, m_SendQueue.Count, ((System.Net.IPEndPoint)m_RemoteEP).Address.ToString(), ((System.Net.IPEndPoint)m_RemoteEP).Port);


            SendPacket[] ArrPackets = m_SendQueue.ToArray();
            ClearSendQueue();

            if (VideoCodec == CODEC_TYPE.CODEC_MPEG4)
            {
                // Indexes of packets whose fifth byte is 0x9A. With several of them, packets up to
                // the first index drop 0x80, packets from the last index on drop 0x1A, 0x9A and
                // 0x80, and packets in between drop 0x9A and 0x80.
                List<int> sendingStartPositionList = new List<int>();

                for (int i = 0; i < ArrPackets.Length; i++)
                {
                    if (ArrPackets[i].Buffer[4] == 0x9A)
                    {
                        sendingStartPositionList.Add(i);
                    }
                }

                if (sendingStartPositionList.Count > 1)
                {
                    for (int i = 0; i < ArrPackets.Length; i++)
                    {
                        if (sendingStartPositionList[0] >= i)
                        {
                            if (ArrPackets[i].Buffer[4] != 0x80)
                            {
                                m_SendQueue.Enqueue(ArrPackets[i]);
                            }
                        }
                        else if (sendingStartPositionList[sendingStartPositionList.Count - 1] <= i)
                        {
                            if (ArrPackets[i].Buffer[4] != 0x1A && ArrPackets[i].Buffer[4] != 0x9A && ArrPackets[i].Buffer[4] != 0x80)
                            {
                                m_SendQueue.Enqueue(ArrPackets[i]);
                            }
                        }
                        else
                        {
                            if (ArrPackets[i].Buffer[4] != 0x9A && ArrPackets[i].Buffer[4] != 0x80)
                            {
                                m_SendQueue.Enqueue(ArrPackets[i]);
                            }
                        }
                    }
                }
                else
                {
                    // With none or one 0x9A packet, every packet except those with 0x80 is kept.
                    for (int i = 0; i < ArrPackets.Length; i++)
                    {
                        if (ArrPackets[i].Buffer[4] != 0x80)
                        {
                            m_SendQueue.Enqueue(ArrPackets[i]);
                        }
                    }
                }
            }
            else if (VideoCodec == CODEC_TYPE.CODEC_H264)
            {
                // Until an 0xE2 packet is seen, only 0x80 packets are kept; the 0xE2 packet itself
                // is dropped because the flag is set after the check; later packets are kept
                // unless they are 0x62 or 0xE2.
                bool bSendStart = false;
                for (int i = 0; i < ArrPackets.Length; i++)
                {
                    if (bSendStart == false)
                    {
                        if (ArrPackets[i].Buffer[4] == 0x80)
                        {
                            m_SendQueue.Enqueue(ArrPackets[i]);
                        }
                    }
                    else
                    {
                        if (ArrPackets[i].Buffer[4] != 0x62 && ArrPackets[i].Buffer[4] != 0xE2)
                        {
                            m_SendQueue.Enqueue(ArrPackets[i]);
                        }
                    }


                    if (ArrPackets[i].Buffer[4] == 0xE2)
                    {
                        bSendStart = true;
                    }
                }
            }
            else if (VideoCodec == CODEC_TYPE.CODEC_H265)
            {
                // Same scheme as H.264, but the switch is an 0xE0 packet, which is itself dropped;
                // afterwards 0x62 and 0xE2 are still the values removed.
                bool bSendStart = false;
                for (int i = 0; i < ArrPackets.Length; i++)
                {
                    if (bSendStart == false)
                    {
                        if (ArrPackets[i].Buffer[4] == 0x80)
                        {
                            m_SendQueue.Enqueue(ArrPackets[i]);
                        }
                    }
                    else
                    {
                        if (ArrPackets[i].Buffer[4] != 0x62 && ArrPackets[i].Buffer[4] != 0xE2)
                        {
                            m_SendQueue.Enqueue(ArrPackets[i]);
                        }
                    }

                    if (ArrPackets[i].Buffer[4] == 0xE0)
                    {
                        bSendStart = true;
                    }
                }
            }

        }
        public override int OnResponseEx(RequestObj ResObj)
        {

            // Without a paired send session there is nowhere to write, so the reply is discarded
            // and 0 is returned as on success.
            if (m_SendSession == null)
            {
                return 0;
            }

            byte[] packet = null;

            switch (ResObj.m_nCommand)
            {
                // Media responses send no text reply here.
                case REQ_TYPE.OCX_REQ_MEDIA:
                    {
                        return 0;
                    }
                default:
                    break;
            }


            if (ResObj.m_lstData.Count > 0)
            {
                RtspRequest replyRequest = (RtspRequest)ResObj.m_lstData[0];

                // For streams other than live and smart search, such as playback, this session's
                // pending queue is drained before the reply is sent.
                if (RtspStreamType != RTSP_STREAM_TYPE.RTSP_STREAM_TYPE_LIVE && RtspStreamType != RTSP_STREAM_TYPE.RTSP_STREAM_TYPE_SMARTSEARCH)
                {
                    SendPacket sendPacket = null;
                    while (m_SendQueue.IsEmpty == false)
                    {
                        m_SendQueue.TryDequeue(out sendPacket);
                    }
                }

                string strLog = string.Format("RTSP RESPONSE CMD({0}) URI({1})\n", replyRequest.m_sCommand, replyRequest.m_sUri);
                strLog += string.Format("-----Response to {0}:{1} -----\n", ((System.Net.IPEndPoint)m_RemoteEP).Address.ToString(), ((System.Net.IPEndPoint)m_RemoteEP).Port);
                strLog += replyRequest.m_sReply;
                log.debug(strLog);

                // The reply text is sent through the paired session with retry enabled.
                packet = Encoding.UTF8.GetBytes(replyRequest.m_sReply);

                m_SendSession.PacketSend(packet, true);

            }



            return 0;
        }
        public int OnEvent(EventObj EvtObj)
        {
            return 0;
        }
        public int OnMedia(MEDIA MedObj)
        {
            // Returns -1 when unpaired; otherwise RtspMedia packetizes the frame and calls back
            // into SendRTPPacket.
            if (m_SendSession == null)
            {
                return -1;
            }
            return RtspMedia.SendMedia(this, MedObj, new RtspMedia.SendRTPPacket(SendRTPPacket));
        }

        public override SYSTEM_TIME GetPlaybackEndTime()
        {
            return RtspReq.m_tEndTime;
        }

        public void SendRTPPacket(ref List<byte[]> PacketArrList, bool bRetry, CODEC_TYPE codecType, bool isFrameSendSkip)
        {

            // Asks for listen audio when the camera reports the listen capability; this is
            // repeated on each call until IsListenRequested becomes true.
            if (IsListenRequested == false)
            {
                if (CameraUnit != null)
                {
                    if (((long)CameraUnit.Capability & (long)CAPABILITY.CAPABILITY_LISTEN) == (long)CAPABILITY.CAPABILITY_LISTEN)
                    {
                        RequestManagement.requestListenStart(this);
                    }
                }
            }

            this.IsFrameSendSkip = isFrameSendSkip;

            List<byte[]> tmpList = new List<byte[]>();

            // Each packet gets a four-byte header, so the total size is the sum of each length
            // plus 4; packets of 100 and 200 bytes give 308 bytes, with the second header at
            // offset 104.
            int nSumLen = 0;
            foreach (byte[] packet in PacketArrList)
            {
                nSumLen += packet.Length + 4;
            }

            byte[] bufTemp = new byte[nSumLen];

            MEDIA_TYPE mediaType = MEDIA_TYPE.MEDIA_TYPE_NONE;

            int nPos = 0;


            for (int i = 0; i < PacketArrList.Count; i++)
            {
                // Interleaved framing: '$', a channel byte chosen by codec, then the length. An
                // unknown codec leaves the channel as 0 and mediaType as NONE, so no counters are
                // updated.
                bufTemp[nPos] = 0x24;

                switch (codecType)
                {
                    case CODEC_TYPE.CODEC_H264:
                        bufTemp[nPos + 1] = 0x04;
                        VideoCodec = codecType;
                        mediaType = MEDIA_TYPE.MEDIA_TYPE_VIDEO;
                        break;
                    case CODEC_TYPE.CODEC_H265:
                        bufTemp[nPos + 1] = 0x06;
                        VideoCodec = codecType;
                        mediaType = MEDIA_TYPE.MEDIA_TYPE_VIDEO;
                        break;
                    case CODEC_TYPE.CODEC_MPEG4:
                        bufTemp[nPos + 1] = 0x02;
                        VideoCodec = codecType;
                        mediaType = MEDIA_TYPE.MEDIA_TYPE_VIDEO;
                        break;
                    case CODEC_TYPE.CODEC_G711_MU:
                    case CODEC_TYPE.CODEC_G711_A:
                    case CODEC_TYPE.CODEC_AAC:
                        bufTemp[nPos + 1] = 0x08;
                        mediaType = MEDIA_TYPE.MEDIA_TYPE_AUDIO;
                        break;
                    default:
                        break;
                }

                // On a little-endian host, bytes 1 and 0 are the high and low bytes, so the length
                // is written big-endian and must fit in 16 bits; 1400 (0x0578) gives 0x05 then
                // 0x78.
                byte[] bufLen = BitConverter.GetBytes(PacketArrList[i].Length);
                bufTemp[nPos + 2] = bufLen[1];
                bufTemp[nPos + 3] = bufLen[0];

                Buffer.BlockCopy(PacketArrList[i], 0, bufTemp, nPos + 4, PacketArrList[i].Length);
                nPos += PacketArrList[i].Length + 4;
            }

            // All packets go out as one combined buffer, so the send counters rise once per call,
            // not once per RTP packet.
            tmpList.Add(bufTemp);


            foreach (byte[] toPacket in tmpList)
            {

                if (mediaType == MEDIA_TYPE.MEDIA_TYPE_VIDEO)
                {
                    VideoSendCount++;
                    // The byte count subtracts RtpHeaderLength once from the whole combined
                    // buffer, including its four-byte framing headers.
                    VideoDataSendCount += (uint)toPacket.Length - this.RtpHeaderLength;
                }
                else if (mediaType == MEDIA_TYPE.MEDIA_TYPE_AUDIO)
                {
                    AudioSendCount++;
                    AudioDataSendCount += (uint)toPacket.Length - this.RtpHeaderLength;
                }

                // Sent through the paired session without retry; the bRetry argument is not used.
                m_SendSession.PacketSend(toPacket, false);

            }

        }

        public bool PacketSend(byte[] btPacket, bool bRetry)
        {
            // Wraps the bytes with this session's Client socket and queues them on the base send
            // path.
            SendPacket packet = new SendPacket(Client, btPacket);
            return BeginSend(packet, bRetry);
        }


        private int SendEx(SendPacket packet)
        {
            return 0;
        }

        public RtspOverHttpSession GetSendSession(string strXSessionCookie)
        {
            // An empty or missing cookie cannot be paired and yields null.
            if (string.IsNullOrEmpty(strXSessionCookie))
            {
                return null;
            }

            if (m_bSendSession == true)
            {
                return this;
            }

            // Asks the owner through the request callback for the session with this cookie; on a
            // return of 0, the paired session is read back from the same info object in the first
            // data item; otherwise null is returned.
            RequestObj sendRequest = new RequestObj(REQ_TYPE.REQ_TYPE_INTERNAL_GET_SEND_SESSION);
            sendRequest.m_nSeqID = CommUtil.GetNextSeqID();

            RtspSendSessionInfo rtspSendSessionInfo = new RtspSendSessionInfo();
            rtspSendSessionInfo.m_strXSessionCookie = strXSessionCookie;

            sendRequest.m_lstData.Add(rtspSendSessionInfo);

            int nRet = RequestCallback(ref sendRequest);

            RtspOverHttpSession sendSession = null;

            if (nRet == 0)
            {
                sendSession = (RtspOverHttpSession)((RtspSendSessionInfo)sendRequest.m_lstData[0]).m_SendSession;
            }

            return sendSession;
        }

        public override int OnResponse(RequestObj ResObj)
        {
            switch (ResObj.m_nCommand)
            {
                // A successful play gets a 200 PLAY reply; any other result gets 401.
                case REQ_TYPE.OCX_REQ_STREAM_PLAY:
                    {
                        if (ResObj.m_nResCode == RES_CODE.RES_OCX_CMD_SUCCESS)
                        {
                            RtspReply.replyPlay(RtspReq, this, new RtspReply.RtspResponseCallback(OnResponseEx), true, 200, "OK");
                        }
                        else
                        {
                            RtspReply.replyError(RtspReq, this, 401, "Unauthorized", new RtspReply.RtspResponseCallback(OnResponseEx));
                        }
                        break;
                    }

                case REQ_TYPE.OCX_REQ_MEDIA:
                    {
                        MediaReq MedReq = (MediaReq)ResObj.m_lstData[0];
                        if (ResObj.m_nResCode == RES_CODE.RES_OCX_CMD_SUCCESS)
                        {
                            // m_nParam 0 or 0xff gives 200 and 1 gives 720; any other value sends
                            // no reply, although smart-search media is still started.
                            if (ResObj.m_nParam == 0 || ResObj.m_nParam == 0xff)
                            {
                                RtspReply.replyPlay(RtspReq, this, new RtspReply.RtspResponseCallback(OnResponseEx), true, 200, "OK");
                            }
                            else if (ResObj.m_nParam == 1)
                            {
                                RtspReply.replyPlay(RtspReq, this, new RtspReply.RtspResponseCallback(OnResponseEx), true, 720, "Exceeded-Transcoding-Usage");
                            }

                            if (MedReq.m_nStreamType == STREAM_TYPE.STREAM_TYPE_SMARTSEARCH)
                            {
                                RequestManagement.requestMediaStart(MedReq, this);
                            }
                        }
                        else
                        {
                            // A failed media request is answered with 701 and the connection is
                            // closed; the IDs below are still copied from the request.
                            RtspReply.replyError(RtspReq, this, 701, "Restricted Access", new RtspReply.RtspResponseCallback(OnResponseEx));
                            Close();
                        }

                        AgentMID = MedReq.m_nAgentMID;
                        MediaID = MedReq.m_nMediaID;
                        TrackID = MedReq.m_nTrackID;

                        break;
                    }
                case REQ_TYPE.OCX_REQ_PLAYBACK_TIME:
                    {
                        // Result code 1052 is treated like success and answered with a DESCRIBE
                        // reply; 5012 maps to 730 and every other failure to 701.
                        if (ResObj.m_nResCode == RES_CODE.RES_OCX_CMD_SUCCESS || (int)ResObj.m_nResCode == 1052)
                        {
                            RtspReply.replyDescribe(RtspReq, this, new RtspReply.RtspResponseCallback(OnResponseEx));
                        }
                        else
                        {
                            if ((int)ResObj.m_nResCode == 5012)
                            {
                                RtspReply.replyError(RtspReq, this, 730, "Additional Password Required", new RtspReply.RtspResponseCallback(OnResponseEx));
                            }
                            else
                            {
                                RtspReply.replyError(RtspReq, this, 701, "Restricted Access", new RtspReply.RtspResponseCallback(OnResponseEx));
                            }

                        }
                        break;
                    }
                default:
                    break;
            }

            return 0;
        }

        public override OnMedia GetDeleOnMedia()
        {
            // The delegate is created once and cached, so later calls return the same instance.
            if (OnMediaCallback == null)
            {
                OnMediaCallback = new OnMedia(OnMedia);
            }
            return OnMediaCallback;
        }

        public override void SendRtcpSenderReport(MEDIA_TYPE mediaType, uint rtpTimestamp, uint ntpTimestampMsw, uint ntpTimestampLsw)
        {
            // The sender report is framed on the channel one above its RTP channel (H.264 0x05,
            // H.265 0x07, MPEG-4 0x03, audio 0x09); an unlisted codec leaves channel 0.
            byte[] toSend = RtcpUtil.MakeSenderReport(mediaType, rtpTimestamp, ntpTimestampMsw, ntpTimestampLsw, this);
            byte[] packetRTCP = new byte[toSend.Length + 4];
            packetRTCP[0] = 0x24;

            if (mediaType == MEDIA_TYPE.MEDIA_TYPE_VIDEO)
            {
                switch (CurrentVideoCodecType)
                {
                    case CODEC_TYPE.CODEC_H264:
                        packetRTCP[1] = 0x05;
                        break;
                    case CODEC_TYPE.CODEC_H265:
                        packetRTCP[1] = 0x07;
                        break;
                    case CODEC_TYPE.CODEC_MPEG4:
                        packetRTCP[1] = 0x03;
                        break;
                }
            }
            else if (mediaType == MEDIA_TYPE.MEDIA_TYPE_AUDIO)
            {
                switch (CurrentAudioCodecType)
                {
                    case CODEC_TYPE.CODEC_G711_MU:
                    case CODEC_TYPE.CODEC_G711_A:
                    case CODEC_TYPE.CODEC_AAC:
                        packetRTCP[1] = 0x09;
                        break;
                }
            }
            
            byte[] bufLen = BitConverter.GetBytes(toSend.Length);
            packetRTCP[2] = bufLen[1];
            packetRTCP[3] = bufLen[0];

            Buffer.BlockCopy(toSend, 0, packetRTCP, 4, toSend.Length);

            // Unlike media, the report is sent on this session's own socket rather than through
            // SendSession.
            SendPacket sendPacket = new SendPacket(m_Sock, packetRTCP);
            BeginSend(sendPacket, false);




            // Records the UTC tick time of the last report for each media type.
            if (mediaType == MEDIA_TYPE.MEDIA_TYPE_VIDEO)
            {
                LastVideoRtcpSentTimeTicks = DateTime.UtcNow.Ticks;
            }
            else if (mediaType == MEDIA_TYPE.MEDIA_TYPE_AUDIO)
            {
                LastAudioRtcpSentTimeTicks = DateTime.UtcNow.Ticks;
            }
        }

        #endregion

        #region Properties

        public String XSessionCookie
        {
            get { return _xSessionCookie; }
            set { _xSessionCookie = value; }
        }
        public bool IsSendSession
        {
            get { return m_bSendSession; }
            set { m_bSendSession = value; }
        }

        /// <summary>
        /// Paired session set from outside; OnReceived uses it as the talk target when this session
        /// is not the send session.
        /// </summary>
        public RtspOverHttpSession SendSession
        {
            get { return m_SendSession; }
            set { m_SendSession = value; }
        }
        #endregion
    }
}
