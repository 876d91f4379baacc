/*
 * Serves one RTSP client connection. IsDoneRecvPacket cuts the received bytes into whole messages,
 * and OnReceived passes RTSP text to RtspReply and sends back-channel audio to the talk request.
 * OnResponse turns the hub's answers into RTSP replies, which OnResponseEx sends at once. Frames
 * come in through the OnMedia or OnUdpMedia delegates, which call RtspMedia.SendMedia with
 * SendInterleaved or SendUdp as the sender, and both senders count packets and payload bytes per
 * video or audio. The UDP socket pair is made on first use through UdpSession; Dispose closes it
 * and ends the talk, media and playback authority the session still holds.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.Network;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;

namespace DllRtspServerMan
{
    /// <summary>
    /// RTSP over one TCP connection: requests and replies as text, RTP either interleaved on
    /// the same connection ('$', channel, 16-bit length) or over UDP to the client's ports.
    /// </summary>
    internal class RtspSession : RtspBaseSession
    {
        private static readonly Log log = Logs.GET(typeof(RtspSession));

        public bool m_bRTPOnTcp;
        public bool m_bRTPMulticast;
        /// <summary>Client UDP port per channel: the RTP channel and, at channel + 1, RTCP.</summary>
        public Dictionary<RTSP_CHANNEL, int> m_dicRtpUdpPort = new Dictionary<RTSP_CHANNEL, int>();
        public string m_strMulticastIP = "";
        public int m_nMulticastPort;
        public int m_nMulticastTTL = 127;
        /// <summary>
        /// Null until UdpSession, or either port property, is first read. Dispose closes it only if
        /// it was created.
        /// </summary>
        public RtpUdpSession m_RtpUdpSession;

        /// <summary>
        /// Made once by GetDeleUdpOnMedia, which returns the same instance on every later call.
        /// </summary>
        private OnMedia m_OnUdpMediaCallback;

        /// <summary>
        /// Stores the request delegate in RequestCallback and passes the socket and session key to
        /// the base session.
        /// </summary>
        public RtspSession(DeleRequest _Request, Socket Sock, IRtspSessionKey rtspSessionKey) : base(Sock, rtspSessionKey)
        {
            RequestCallback = _Request;
        }

        /// <summary>
        /// Same as the plain constructor, with the SslStream also passed on to the base session.
        /// </summary>
        public RtspSession(DeleRequest _Request, Socket Sock, SslStream stream, IRtspSessionKey rtspSessionKey) : base(Sock, stream, rtspSessionKey)
        {
            RequestCallback = _Request;
        }

        /// <summary>Server side RTP/RTCP ports of UDP transport (bound on first use).</summary>
        public int m_nRtpPort
        {
            // Reading either port creates and binds the UDP socket pair if none exists yet. A port
            // reads 0 if every bind attempt failed.
            get { return UdpSession.RtpPort; }
        }

        public int m_nRtcpPort
        {
            get { return UdpSession.RtcpPort; }
        }

        private RtpUdpSession UdpSession
        {
            get
            {
                // The RtpUdpSession constructor does the binding, so the first reader waits for up
                // to 20 bind attempts.
                if (m_RtpUdpSession == null)
                    m_RtpUdpSession = new RtpUdpSession();
                return m_RtpUdpSession;
            }
        }

        /// <summary>
        /// A complete message: an interleaved frame ('$' + channel + length) or an RTSP request up
        /// to its blank line plus Content-Length bytes.
        /// </summary>
        protected override bool IsDoneRecvPacket(RecvPacket packet)
        {
            int n = packet.RecvLength;
            byte[] buf = packet.Buffer;
            if (n == 0)
                return false;

            // 0x24 is '$', which starts an interleaved frame: byte 1 is the channel and bytes 2-3
            // hold the big-endian payload length.
            if (buf[0] == 0x24)
            {
                if (n < 4)
                    return false;
                // Example: the header bytes 24 00 01 F4 give 4 + 0x01F4 = 504, the length of the
                // whole frame including its header.
                int len = 4 + ((buf[2] << 8) | buf[3]);
                if (n < len)
                    return false;
                packet.PacketLength = len;
                return true;
            }

            // Looks for CR LF CR LF. Starting at 3 keeps buf[i - 3] in range. Returning false
            // means the message is not complete yet.
            for (int i = 3; i < n; i++)
            {
                if (buf[i] == '\n' && buf[i - 1] == '\r' && buf[i - 2] == '\n' && buf[i - 3] == '\r')
                {
                    int headerLen = i + 1;
                    string header = Encoding.UTF8.GetString(buf, 0, headerLen);
                    int bodyLen = 0;
                    // Header names are matched without regard to case. If Content-Length appears
                    // more than once, the last one counts, and a value that does not parse sets
                    // bodyLen to 0.
                    foreach (string line in header.Split(new[] { "\r\n" }, StringSplitOptions.None))
                    {
                        if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            int.TryParse(line.Substring(15).Trim(), out bodyLen);
                    }
                    if (n < headerLen + bodyLen)
                        return false;
                    // Example: a 120-byte header with Content-Length: 30 needs 150 received bytes
                    // before the message counts as done.
                    packet.PacketLength = headerLen + bodyLen;
                    return true;
                }
            }
            return false;
        }

        public override void OnConnected(int nErrCode, object state)
        {
            // The buffers are 256 KiB for sending and 64 KiB for receiving. They are set when the
            // connection is made, before any media is sent.
            nSendSockBufferSize = 1024 * 256;
            nRecvSockBufferSize = 1024 * 64;
        }

        public override void OnDisConnected()
        {
        }

        public override void Dispose()
        {
            // Releases what the session still holds at the hub before the base tears down the
            // connection: first talk, then media, and for playback or export also the authority.
            if (IsTalkRequested)
                RequestManagement.requestTalkStop(this);

            // MediaID > 0 covers a media the hub opened, since OnResponse stores MediaID from the
            // OCX_REQ_MEDIA reply, even when IsMediaRequested is not set.
            if (IsMediaRequested || MediaID > 0)
            {
                RequestManagement.requestMediaClose(this);
                if (RtspStreamType == RTSP_STREAM_TYPE.PLAYBACK || RtspStreamType == RTSP_STREAM_TYPE.EXPORT)
                {
                    IsGetAuthority = false;
                    RequestManagement.requestReleaseAuthority(this);
                }
            }

            // Reads the field, not UdpSession, so Dispose never creates a socket pair only to
            // close it.
            if (m_RtpUdpSession != null)
                m_RtpUdpSession.Close();

            base.Dispose();
        }

        public override void OnReceived(RecvPacket packet)
        {
            byte[] buf = packet.Buffer;
            // IsDoneRecvPacket sets PacketLength. When it is 0, all received bytes are used.
            int len = packet.PacketLength > 0 ? packet.PacketLength : packet.RecvLength;

            if (buf[0] == 0x24)
            {
                // Interleaved data from the client: RTCP receiver reports are dropped, audio on
                // the back channel goes to the camera.
                int payloadType = len > 5 ? buf[5] & 0x7f : -1;
                // Odd channels carry RTCP and are dropped. Payload types 0 and 8 are the static
                // G.711 µ-law and A-law types, and 97 to 101 lie in the dynamic range.
                if ((buf[1] & 1) == 0 && (payloadType == 0 || payloadType == 8 || payloadType >= 97 && payloadType <= 101))
                {
                    // Strips the 4-byte interleave header so that the copy holds exactly the RTP
                    // packet.
                    RecvPacket rtp = new RecvPacket(packet.ClientSock, len - 4);
                    Buffer.BlockCopy(buf, 4, rtp.Buffer, 0, len - 4);
                    rtp.RecvLength = len - 4;
                    RequestManagement.requestTalkSend(this, RtspMedia.MakeAudioFrame(payloadType, rtp));
                }
                return;
            }

            // Anything else is read as one RTSP message decoded from UTF-8.
            List<string> lstMsg = new List<string>();
            lstMsg.Add(Encoding.UTF8.GetString(buf, 0, len));
            RtspReply.request(lstMsg, this, false);
        }

        public override void OnSent(SendPacket packet)
        {
            // Each packet is disposed here once its send has completed.
            packet.Dispose();
        }

        public override void OnBlockSendBuffer()
        {
            // Media that no longer fits is dropped; RtspMedia resumes at the next key frame.
            ClearSendQueue();
            IsFrameSendSkip = true;
        }

        public override int OnResponseEx(RequestObj ResObj)
        {
            // Sends only a reply that RtspReply built, which carries an RtspRequest in
            // m_lstData[0]. Any other object is ignored.
            if (ResObj.m_lstData.Count == 0 || !(ResObj.m_lstData[0] is RtspRequest))
                return 0;

            RtspRequest replyRequest = (RtspRequest)ResObj.m_lstData[0];
            log.debugf("RTSP RESPONSE CMD({0}) URI({1}) to {2}\n{3}", replyRequest.m_sCommand, replyRequest.m_sUri, m_strAddress, replyRequest.m_sReply);

            // Replies go out at once (before a following Close of TEARDOWN).
            Send(new SendPacket(m_Sock, Encoding.UTF8.GetBytes(replyRequest.m_sReply)));
            return 0;
        }

        public override int OnResponse(RequestObj ResObj)
        {
            // Maps the hub's answer to a reply to the pending RtspReq. Every reply path sends
            // through OnResponseEx.
            switch (ResObj.m_nCommand)
            {
                case REQ_TYPE.OCX_REQ_STREAM_PLAY:
                    if (ResObj.m_nResCode == RES_CODE.RES_OCX_CMD_SUCCESS)
                        RtspReply.replyPlay(RtspReq, this, new RtspReply.RtspResponseCallback(OnResponseEx), true, 200, "OK");
                    else
                        RtspReply.replyError(RtspReq, this, 401, "Unauthorized", new RtspReply.RtspResponseCallback(OnResponseEx));
                    break;

                case REQ_TYPE.OCX_REQ_MEDIA:
                    {
                        MediaReq MedReq = (MediaReq)ResObj.m_lstData[0];
                        if (ResObj.m_nResCode == RES_CODE.RES_OCX_CMD_SUCCESS)
                        {
                            // m_nParam 0 or 0xff means plain success. A value of 1 answers 720
                            // Exceeded-Transcoding-Usage, and any other value sends no PLAY reply.
                            if (ResObj.m_nParam == 0 || ResObj.m_nParam == 0xff)
                                RtspReply.replyPlay(RtspReq, this, new RtspReply.RtspResponseCallback(OnResponseEx), true, 200, "OK");
                            else if (ResObj.m_nParam == 1)
                                RtspReply.replyPlay(RtspReq, this, new RtspReply.RtspResponseCallback(OnResponseEx), true, 720, "Exceeded-Transcoding-Usage");

                            // Only smart search media is started here, right after the reply.
                            if (MedReq.m_nStreamType == STREAM_TYPE.STREAM_TYPE_SMARTSEARCH)
                                RequestManagement.requestMediaStart(MedReq, this);
                        }
                        else
                        {
                            // A failure answers 701 and then closes the connection.
                            RtspReply.replyError(RtspReq, this, 701, "Restricted Access", new RtspReply.RtspResponseCallback(OnResponseEx));
                            Close();
                        }

                        // The ids are stored on success and on failure, so Dispose later sees
                        // MediaID and closes the media.
                        AgentMID = MedReq.m_nAgentMID;
                        MediaID = MedReq.m_nMediaID;
                        TrackID = MedReq.m_nTrackID;
                        break;
                    }

                case REQ_TYPE.OCX_REQ_PLAYBACK_TIME:
                    // Success or result 1052 answers DESCRIBE, 5012 answers 730, and any other
                    // result answers 701.
                    if (ResObj.m_nResCode == RES_CODE.RES_OCX_CMD_SUCCESS || (int)ResObj.m_nResCode == 1052)
                        RtspReply.replyDescribe(RtspReq, this, new RtspReply.RtspResponseCallback(OnResponseEx));
                    else if ((int)ResObj.m_nResCode == 5012)
                        RtspReply.replyError(RtspReq, this, 730, "Additional Password Required", new RtspReply.RtspResponseCallback(OnResponseEx));
                    else
                        RtspReply.replyError(RtspReq, this, 701, "Restricted Access", new RtspReply.RtspResponseCallback(OnResponseEx));
                    break;
            }
            return 0;
        }

        public override OnMedia GetDeleOnMedia()
        {
            // Created once and reused, in the same way as GetDeleUdpOnMedia.
            if (OnMediaCallback == null)
                OnMediaCallback = new OnMedia(OnMedia);
            return OnMediaCallback;
        }

        public OnMedia GetDeleUdpOnMedia()
        {
            if (m_OnUdpMediaCallback == null)
                m_OnUdpMediaCallback = new OnMedia(OnUdpMedia);
            return m_OnUdpMediaCallback;
        }

        /// <summary>
        /// RtspMedia.SendMedia hands the frame's RTP packets to SendInterleaved through the
        /// delegate. OnUdpMedia does the same with SendUdp.
        /// </summary>
        public int OnMedia(MEDIA MedObj)
        {
            return RtspMedia.SendMedia(this, MedObj, new RtspMedia.SendRTPPacket(SendInterleaved));
        }

        public int OnUdpMedia(MEDIA MedObj)
        {
            return RtspMedia.SendMedia(this, MedObj, new RtspMedia.SendRTPPacket(SendUdp));
        }

        /// <summary>
        /// Returns the interleave channel of a codec's RTP; RTCP uses the next channel. All audio
        /// codecs share CH3, and any codec not listed gives 0.
        /// </summary>
        private static byte ChannelOf(CODEC_TYPE codecType)
        {
            switch (codecType)
            {
                case CODEC_TYPE.CODEC_H264: return (byte)RTSP_CHANNEL.H264_RTP;
                case CODEC_TYPE.CODEC_H265: return (byte)RTSP_CHANNEL.H265_RTP;
                case CODEC_TYPE.VIDEO_JPEG: return (byte)RTSP_CHANNEL.MJPEG_RTP;
                case CODEC_TYPE.CODEC_G711_MU:
                case CODEC_TYPE.CODEC_G711_A:
                case CODEC_TYPE.CODEC_AAC:
                    return (byte)RTSP_CHANNEL.CH3;
                default: return 0;
            }
        }

        private static bool IsVideo(CODEC_TYPE codecType)
        {
            // Any codec not mapped to CH3 counts as video, including codecs that ChannelOf maps to
            // 0.
            return ChannelOf(codecType) != (byte)RTSP_CHANNEL.CH3;
        }

        /// <summary>
        /// Adds one packet to the video or audio counters, and the byte counters grow by the packet
        /// length minus RtpHeaderLength. VideoCodec keeps the last video codec counted.
        /// </summary>
        private void Count(CODEC_TYPE codecType, int bytes)
        {
            if (IsVideo(codecType))
            {
                VideoCodec = codecType;
                VideoSendCount++;
                VideoDataSendCount += (uint)bytes - RtpHeaderLength;
            }
            else
            {
                AudioSendCount++;
                AudioDataSendCount += (uint)bytes - RtpHeaderLength;
            }
        }

        /// <summary>RTP packets of one frame, each behind its 4-byte interleaved header.</summary>
        public void SendInterleaved(ref List<byte[]> PacketArrList, bool bRetry, CODEC_TYPE codecType, bool isFrameSendSkip)
        {
            IsFrameSendSkip = isFrameSendSkip;
            byte channel = ChannelOf(codecType);
            // All packets of one frame go into one buffer and one BeginSend. Example: packets of
            // 1400 and 600 bytes make a buffer of 1404 + 604 = 2008 bytes.
            int total = 0;
            foreach (byte[] p in PacketArrList)
                total += p.Length + 4;

            byte[] buf = new byte[total];
            int pos = 0;
            foreach (byte[] p in PacketArrList)
            {
                buf[pos] = 0x24;
                buf[pos + 1] = channel;
                // The length is written big-endian in 16 bits, the same way IsDoneRecvPacket reads
                // it.
                buf[pos + 2] = (byte)(p.Length >> 8);
                buf[pos + 3] = (byte)p.Length;
                Buffer.BlockCopy(p, 0, buf, pos + 4, p.Length);
                pos += p.Length + 4;
                Count(codecType, p.Length);
            }
            BeginSend(new SendPacket(m_Sock, buf), bRetry);
        }

        /// <summary>RTP packets of one frame to the client's UDP port of that channel.</summary>
        public void SendUdp(ref List<byte[]> PacketArrList, bool bRetry, CODEC_TYPE codecType, bool isFrameSendSkip)
        {
            IsFrameSendSkip = isFrameSendSkip;
            int port;
            // Video goes to the port of the first even channel other than CH3 in m_dicRtpUdpPort,
            // and audio goes to CH3's port. If no port is stored for that channel, the frame is
            // neither sent nor counted.
            if (!m_dicRtpUdpPort.TryGetValue(IsVideo(codecType) ? VideoChannel() : RTSP_CHANNEL.CH3, out port))
                return;
            // The destination is the RTSP client's own address with the UDP port stored for the
            // channel.
            IPEndPoint ep = new IPEndPoint(GetRemoteIPEndPoint().Address, port);
            foreach (byte[] p in PacketArrList)
            {
                // Sends one datagram per RTP packet from the server's RTP socket.
                UdpSession.SendRtp(p, ep);
                Count(codecType, p.Length);
            }
        }

        private RTSP_CHANNEL VideoChannel()
        {
            // Returns the first stored key that is even and not CH3, or NONE if there is none.
            foreach (RTSP_CHANNEL ch in m_dicRtpUdpPort.Keys)
            {
                if (ch != RTSP_CHANNEL.CH3 && ((int)ch & 1) == 0)
                    return ch;
            }
            return RTSP_CHANNEL.NONE;
        }

        public override void SendRtcpSenderReport(MEDIA_TYPE mediaType, uint rtpTimestamp, uint ntpTimestampMsw, uint ntpTimestampLsw)
        {
            byte[] sr = RtcpUtil.MakeSenderReport(mediaType, rtpTimestamp, ntpTimestampMsw, ntpTimestampLsw, this);
            // The report's channel is the current codec's RTP channel plus one. Example: a codec
            // on channel 2 sends its report on channel 3.
            CODEC_TYPE codec = mediaType == MEDIA_TYPE.MEDIA_TYPE_AUDIO ? CurrentAudioCodecType : CurrentVideoCodecType;
            byte rtcpChannel = (byte)(ChannelOf(codec) + 1);

            // Over UDP, the report goes to the client port stored for that RTCP channel and leaves
            // from the RTCP socket. Any other transport frames it interleaved on the TCP
            // connection.
            if (TransportType == RTSP_TRANSPORT_TYPE.RTP_UDP)
            {
                int port;
                if (m_dicRtpUdpPort.TryGetValue((RTSP_CHANNEL)rtcpChannel, out port))
                    UdpSession.SendRtcp(sr, new IPEndPoint(GetRemoteIPEndPoint().Address, port));
            }
            else
            {
                byte[] buf = new byte[sr.Length + 4];
                buf[0] = 0x24;
                buf[1] = rtcpChannel;
                buf[2] = (byte)(sr.Length >> 8);
                buf[3] = (byte)sr.Length;
                Buffer.BlockCopy(sr, 0, buf, 4, sr.Length);
                BeginSend(new SendPacket(m_Sock, buf), false);
            }

            // The send time is recorded per media type even when no UDP port was found and nothing
            // was sent.
            if (mediaType == MEDIA_TYPE.MEDIA_TYPE_AUDIO)
                LastAudioRtcpSentTimeTicks = DateTime.UtcNow.Ticks;
            else
                LastVideoRtcpSentTimeTicks = DateTime.UtcNow.Ticks;
        }

        /// <summary>The server's UDP sockets of RTP (even port) and RTCP (the next port).</summary>
        internal class RtpUdpSession
        {
            private Socket m_Rtp;
            private Socket m_Rtcp;
            public bool IsCompleteConversation;

            public RtpUdpSession()
            {
                // Makes up to 20 tries to get an even RTP port chosen by the system, with the next
                // port free for RTCP. If all tries fail, both sockets stay null and both ports
                // read 0.
                for (int tries = 0; tries < 20 && m_Rtcp == null; tries++)
                {
                    Socket rtp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    rtp.Bind(new IPEndPoint(IPAddress.Any, 0));
                    int port = ((IPEndPoint)rtp.LocalEndPoint).Port;
                    // Odd ports are rejected, and so are 65534 and 65535. Example: 50000 is kept
                    // and RTCP binds 50001, while 50001 is closed and tried again.
                    if ((port & 1) != 0 || port >= 65534)
                    {
                        rtp.Close();
                        continue;
                    }
                    try
                    {
                        Socket rtcp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                        rtcp.Bind(new IPEndPoint(IPAddress.Any, port + 1));
                        m_Rtp = rtp;
                        m_Rtcp = rtcp;
                    }
                    catch (SocketException)
                    {
                        rtp.Close();
                    }
                }
            }

            public int RtpPort { get { return m_Rtp != null ? ((IPEndPoint)m_Rtp.LocalEndPoint).Port : 0; } }

            public int RtcpPort { get { return m_Rtcp != null ? ((IPEndPoint)m_Rtcp.LocalEndPoint).Port : 0; } }

            public void SendRtp(byte[] packet, IPEndPoint ep)
            {
                if (m_Rtp != null)
                    m_Rtp.SendTo(packet, ep);
            }

            public void SendRtcp(byte[] packet, IPEndPoint ep)
            {
                if (m_Rtcp != null)
                    m_Rtcp.SendTo(packet, ep);
            }

            public void Close()
            {
                if (m_Rtp != null) m_Rtp.Close();
                if (m_Rtcp != null) m_Rtcp.Close();
                // After the fields are set to null, later sends do nothing and both port
                // properties read 0.
                m_Rtp = m_Rtcp = null;
            }
        }
    }
}
