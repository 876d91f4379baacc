/*
 * Holds the per-connection state that request parsing and authentication fill in and that replies,
 * media sending and RequestManagement read. Both constructors seed the RTP sequence numbers at
 * random. The SessionKey setter registers numeric keys with the shared key store. Dispose removes
 * a key when this is the last session using it, then releases the native audio codec handles. The
 * static notice JPEGs are drawn once, on first use, and cached. Subclasses supply the reply,
 * gateway response, media delegate and RTCP sending.
 */
using System;
using System.Net.Security;
using System.Net.Sockets;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.Network;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;

namespace DllRtspServerMan
{
    /// <summary>
    /// State of one RTSP client connection that RtspReply, RtspMedia and the requests to the
    /// gateway share: the stream asked for, the transport, the authority, the RTP/RTCP counters
    /// and the audio transcoder handles. RtspSession (RTSP over TCP) and RtspOverHttpSession
    /// (the HTTP tunnel) send the replies and media their own way.
    /// </summary>
    internal abstract class RtspBaseSession : BaseSession
    {
        private static readonly Log log = Logs.GET(typeof(RtspBaseSession));

        /// <summary>
        /// Realm every session starts with; getAuthority requires the client's answer to name the
        /// same Realm.
        /// </summary>
        public const string RTSP_REALM = "MediaServer";

        protected IRtspSessionKey m_RtspSessionKey;
        private string m_strSessionKey = "";

        /// <summary>
        /// Delegate RequestManagement.Send calls; while it is null, every request returns -1
        /// without being sent.
        /// </summary>
        public DeleRequest RequestCallback;
        public OnMedia OnMediaCallback;

        public RtspRequest RtspReq;
        public Guid CameraUuid = Guid.Empty;
        public CameraEx CameraUnit;
        public Recorder RecorderUnit;
        public uint Profile;
        public RTSP_STREAM_TYPE RtspStreamType = RTSP_STREAM_TYPE.NONE;
        public RTSP_REQUIRE_TYPE RtspRequireype = RTSP_REQUIRE_TYPE.RTSP_REQUIRE_NONE;
        /// <summary>
        /// Defaults to RTP_TCP, so requestMediaOpen asks for TCP media unless the setup changes it.
        /// </summary>
        public RTSP_TRANSPORT_TYPE TransportType = RTSP_TRANSPORT_TYPE.RTP_TCP;

        public bool IsGetAuthority;
        public string Realm = RTSP_REALM;
        public string UserName = "";
        public bool HasAudioListenAuthority;
        public bool IsAudioTalkSession;
        public bool AudioOff = true;

        public bool IsMediaRequested;
        public bool IsTalkRequested;
        public bool IsListenRequested;
        public bool IsCompleteConversation;

        public uint MediaID;
        public uint AgentMID;
        /// <summary>
        /// Starts at -1 and is copied unchanged into every MediaReq.
        /// </summary>
        public int TrackID = -1;
        public string LastRtspCommand = "";
        public byte PlayResCSeq;

        public ulong LimitResolution;
        public bool UseUTCTime;
        public bool IsOnlyIFrameSendMode;
        public bool IsHighPlaybackQuality;
        public bool IsMultiVideoCodecOutput;
        public bool IsChangedImage;
        public bool IsFrameSendSkip;

        public CODEC_TYPE VideoCodec;
        public CODEC_TYPE CurrentVideoCodecType;
        public CODEC_TYPE CurrentAudioCodecType;
        public ushort VideoRtpSeqNum;
        public ushort AudioRtpSeqNum;
        /// <summary>
        /// Default length of the fixed RTP header, in bytes.
        /// </summary>
        public uint RtpHeaderLength = 12;
        /// <summary>
        /// Packet and octet counts that RtcpUtil writes into sender reports. They are uint and wrap
        /// after 2^32.
        /// </summary>
        public uint VideoSendCount;
        public uint VideoDataSendCount;
        public uint AudioSendCount;
        public uint AudioDataSendCount;
        public long LastVideoRtcpSentTimeTicks;
        public long LastAudioRtcpSentTimeTicks;
        public SYSTEM_TIME LastPlaybackTime;
        public SYSTEM_TIME LastSendTime;

        // Audio transcoding to G.711 (RtspMedia.TranscodeAudio).
        public IntPtr m_pADecID = IntPtr.Zero;
        /// <summary>
        /// Released in Dispose and zeroed afterwards.
        /// </summary>
        public IntPtr m_pAEncID = IntPtr.Zero;
        public byte[] _tempDecodedFrame;
        public byte[] _tempEncodedFrame;
        public CODEC_TYPE _decoderAudioCodec;
        public uint _audioBitrate;

        private static readonly Random s_Random = new Random();

        protected RtspBaseSession(Socket sock, IRtspSessionKey rtspSessionKey) : base(sock)
        {
            m_RtspSessionKey = rtspSessionKey;
            SetFirstMediaSequenceID();
        }

        protected RtspBaseSession(Socket sock, SslStream stream, IRtspSessionKey rtspSessionKey) : base(sock, stream, PROTOCOL_TYPE.TCP_SSL)
        {
            m_RtspSessionKey = rtspSessionKey;
            SetFirstMediaSequenceID();
        }

        /// <summary>
        /// Key of a web client's RTSP session (query field "session"); kept in the gateway's key
        /// list while any session uses it.
        /// </summary>
        public string SessionKey
        {
            get { return m_strSessionKey; }
            set
            {
                // Null becomes an empty string. Only a value that parses as uint is registered:
                // "123" registers 123, while "abc" is stored but not registered. Setting the same
                // key again registers it again.
                m_strSessionKey = value ?? "";
                uint key;
                if (m_RtspSessionKey != null && uint.TryParse(m_strSessionKey, out key))
                    m_RtspSessionKey.AddSessionKey(key);
            }
        }

        /// <summary>RTP sequence numbers start at a random value (RFC 3550 5.1).</summary>
        public void SetFirstMediaSequenceID()
        {
            lock (s_Random)
            {
                // Next(1, 0x8000) yields 1 to 32767, so both sequences start in the lower half of
                // the 16-bit range. The lock is needed because one shared Random is used by all
                // sessions.
                VideoRtpSeqNum = (ushort)s_Random.Next(1, 0x8000);
                AudioRtpSeqNum = (ushort)s_Random.Next(1, 0x8000);
            }
        }

        public virtual SYSTEM_TIME GetPlaybackEndTime()
        {
            // End time of the last stored request, or the default SYSTEM_TIME when none is stored.
            return RtspReq != null ? RtspReq.m_tEndTime : default(SYSTEM_TIME);
        }

        /// <summary>Sends a built reply (RtspRequest.m_sReply of the first data item).</summary>
        public abstract int OnResponseEx(RequestObj ResObj);

        /// <summary>Answer of the gateway to a request of this session.</summary>
        public abstract int OnResponse(RequestObj ResObj);

        public abstract OnMedia GetDeleOnMedia();

        public abstract void SendRtcpSenderReport(MEDIA_TYPE mediaType, uint rtpTimestamp, uint ntpTimestampMsw, uint ntpTimestampLsw);

        public override void Dispose()
        {
            uint key;
            // Removes the key only when the store counts at most one session for it, namely this
            // one. The count is looked up by the string and the removal uses the parsed number.
            if (m_RtspSessionKey != null && uint.TryParse(m_strSessionKey, out key) && m_RtspSessionKey.GetSessionCount(m_strSessionKey) <= 1)
                m_RtspSessionKey.DeleteSessionKey(key);

            if (m_pADecID != IntPtr.Zero)
                DEC_Release(m_pADecID);
            if (m_pAEncID != IntPtr.Zero)
                DEC_Release(m_pAEncID);
            // Both handles are zeroed so a second Dispose releases nothing.
            m_pADecID = m_pAEncID = IntPtr.Zero;

            base.Dispose();
        }

        #region Native audio decoder (the one RTPLib.AudioTranscoder loads)
        /// <summary>
        /// These four methods only forward to RTPLib.AudioTranscoder, passing arguments and results
        /// unchanged.
        /// </summary>
        public static IntPtr DEC_CreateAudio(int nDecType)
        {
            return RTPLib.AudioTranscoder.DEC_CreateAudio(nDecType);
        }

        public static void DEC_Release(IntPtr hDecID)
        {
            RTPLib.AudioTranscoder.DEC_Release(hDecID);
        }

        public static int DEC_DecodeAudio(IntPtr hDecID, int nKbps, int nHz, IntPtr pInBuf, int nInLength, IntPtr pOutBuf, ref int pnOutLength)
        {
            return RTPLib.AudioTranscoder.DEC_DecodeAudio(hDecID, nKbps, nHz, pInBuf, nInLength, pOutBuf, ref pnOutLength);
        }

        public static int DEC_EncodeAudio(IntPtr hDecID, IntPtr pInBuf, int nInLength, IntPtr pOutBuf, ref int pnOutLength)
        {
            return RTPLib.AudioTranscoder.DEC_EncodeAudio(hDecID, pInBuf, nInLength, pOutBuf, ref pnOutLength);
        }
        #endregion

        #region Notice images sent in place of frames the client cannot get
        private static byte[] s_NotSupportCodecImage;
        private static byte[] s_HdImage;
        private static byte[] s_EndFrameImage;

        public static byte[] NotSupportCodecImageArray
        {
            // Built on first read and then cached. If drawing fails the empty array is cached too,
            // because it is not null.
            get { return s_NotSupportCodecImage ?? (s_NotSupportCodecImage = MakeNoticeImage("Codec not supported")); }
        }

        public static byte[] HdImageArray
        {
            get { return s_HdImage ?? (s_HdImage = MakeNoticeImage("Resolution over the limit")); }
        }

        public static byte[] EndFrameImageArray
        {
            get { return s_EndFrameImage ?? (s_EndFrameImage = MakeNoticeImage("End of playback")); }
        }

        /// <summary>A 320x240 JPEG showing the notice text.</summary>
        private static byte[] MakeNoticeImage(string text)
        {
            try
            {
                // Draws a 320x240 black frame with 14-point white sans-serif text placed at x 10,
                // y 105.
                using (var bmp = new System.Drawing.Bitmap(320, 240))
                using (var g = System.Drawing.Graphics.FromImage(bmp))
                using (var font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 14))
                using (var ms = new System.IO.MemoryStream())
                {
                    g.Clear(System.Drawing.Color.Black);
                    g.DrawString(text, font, System.Drawing.Brushes.White, 10, 105);
                    bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    return ms.ToArray();
                }
            }
            catch (Exception e)
            {
                log.exception(e);
                // An empty array on failure, which the calling property then keeps for good.
                return new byte[0];
            }
        }
        #endregion
    }
}
