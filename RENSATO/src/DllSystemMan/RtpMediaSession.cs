/*
 * Sends encoded video and audio frames as RTP over UDP multicast, with one object per multicast
 * group and port. The constructor or SetMulticastAddress stores the group and port and calls
 * InitSecket to create the socket and join the group. GetDeleOnMedia hands out OnMedia as a
 * delegate; each call packetizes one frame and queues the datagrams through BeginSend, and OnSent
 * disposes each packet after it is sent. Video and audio keep separate RTP sequence counters and
 * go to the port and to port + 2. IncreaseRefCount and DecreaseRefCount track which session IDs
 * use the object, in a set guarded by its own lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using RENSATO.SSM.Libraries;
using RTPLib;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.Network;
using RENSATO.SSM.Libraries.DataStructure;

namespace DllSystemMan
{
    public class RtpMediaSession : BaseSession
    {
        private static readonly Log log = Logs.GET(typeof(RtpMediaSession));

        public string m_strMulticastIP = "";
        public ushort m_nMulticastPort;
        /// <summary>
        /// Multicast time-to-live is read only when InitSecket creates the socket, so a change made
        /// after that has no effect on the open socket.
        /// </summary>
        public int m_nTTL = 127;

        /// <summary>
        /// Cached OnMedia delegate, created on the first GetDeleOnMedia call.
        /// </summary>
        private OnMedia D_OnMedia = null;

        /// <summary>
        /// The packetizers take these counters by ref and advance them for each packet, so
        /// numbering continues across OnMedia calls; ushort matches the 16-bit RTP sequence field.
        /// </summary>
        private ushort m_nSequenceNumberVideo;
        private ushort m_nSequenceNumberAudio;

        /// <summary>
        /// IDs checked by IsNeedFrameDrop; access is serialized by locking the list itself.
        /// </summary>
        private List<UInt32> m_lstDropMID = new List<UInt32>();

        private uint m_nAgentMID;
        private uint m_nMediaID;

        private Guid m_nCameraUID = Guid.Empty;
        private uint m_nVideoUID;

        private AudioTranscoder m_AudioTranscoder = new AudioTranscoder();
        /// <summary>
        /// Distinct session IDs using this object; a SortedSet ignores duplicates, so Count is the
        /// number of distinct IDs, not the number of Increase calls.
        /// </summary>
        private SortedSet<UInt32> m_sessSet = new SortedSet<UInt32>();

        public RtpMediaSession(string ipAddress, ushort multicastPort)
        {
            m_nPtclType = PROTOCOL_TYPE.UDP_MULTICAST;
            m_nSessType = (uint)STREAM_TYPE.MULTICAST;
            m_strMulticastIP = ipAddress;
            m_nMulticastPort = multicastPort;
            m_strAddress = ipAddress;
            m_nPort = multicastPort;
            // Both counters start at 1 for a new session.
            m_nSequenceNumberAudio = 1;
            m_nSequenceNumberVideo = 1;
            InitSecket();
        }

        public RtpMediaSession(RtpMediaSession session)
        {
            
        }
        public void SetMulticastAddress(string multicastIp, ushort multicastPort)
        {
            m_strMulticastIP = multicastIp;
            m_nMulticastPort = multicastPort;
            m_strAddress = multicastIp;
            m_nPort = multicastPort;
            InitSecket();
        }

        /// <summary>
        /// Creates the multicast send socket at most once, and only when both a group address and a
        /// nonzero port are known.
        /// </summary>
        private void InitSecket()
        {
            // With no group address or with port 0 there is nothing to join, so socket creation
            // waits for a later call.
            if (string.IsNullOrEmpty(m_strMulticastIP) || m_nMulticastPort == 0)
                return;
            // This runs only while m_Sock is null. After a socket exists, a later address change
            // only alters the fields OnMedia uses to build each destination endpoint; the socket
            // and its group membership stay as they are.
            if (m_Sock == null)
            {
                try
                {
                    m_Sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    m_Sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    m_Sock.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, m_nTTL);
                    // Binding to port 0 lets the operating system choose the local port.
                    m_Sock.Bind(new IPEndPoint(IPAddress.Any, 0));
                    // MulticastOption with only a group address joins on the interface the system
                    // picks.
                    m_Sock.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(IPAddress.Parse(m_strMulticastIP)));

                    m_bConnected = true;
                    // The send buffer is 1024 * 1024 * 32 = 33,554,432 bytes, which leaves room in
                    // the kernel for the burst of datagrams that one large video frame produces.
                    m_Sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 1024 * 1024 * 32);
                    m_Sock.DontFragment = false;
                }
                catch (Exception ex)
                {
                    log.exception("Set Multicast Socket failed", ex);
                }
            }
        }

        protected override bool IsDoneRecvPacket(RecvPacket packet)
        {
            return false;
        }

        public override void OnConnected(int nErrCode, object state)
        {
            nSendSockBufferSize = 65536;
            nRecvSockBufferSize = 65536;
        }

        public override void OnDisConnected()
        {
        }

        public override void OnReceived(RecvPacket packet)
        {
          
        }

        /// <summary>
        /// Frees each SendPacket once its send completes, because OnMedia creates a new one per
        /// datagram and keeps no reference to it.
        /// </summary>
        public override void OnSent(SendPacket packet)
        {
            packet.Dispose();
        }

        public override void OnBlockSendBuffer()
        {
            Console.WriteLine(string.Format("OnBlockSendBuffer() : {0}", m_SendQueue.Count));
        }

        public int OnResponse(RequestObj ResObj)
        {
            return 0;
        }

        /// <summary>
        /// Only the first entry of MedObj.frames is examined. Returns -1 for an unsupported video
        /// codec, or for a media type that is neither video nor audio. Returns 0 in every other
        /// case, including when the port is 0 or when an exception was caught and logged.
        /// </summary>
        public int OnMedia(MEDIA MedObj)
        {
            if (m_nMulticastPort == 0)
                return 0;
            try
            {
                EndPoint endPoint = null;
                Frame frame = MedObj.frames[0];
                List<byte[]> packetList = null;

                // Video goes to the configured group port, and the codec selects the RTP
                // packetizer.
                if (frame.nMediaType == MEDIA_TYPE.VIDEO)
                {
                    endPoint = new IPEndPoint(IPAddress.Parse(m_strMulticastIP), m_nMulticastPort);
                    if (frame.m_nCodecType == CODEC_TYPE.H264)
                        packetList = RtpH264Standard.GetH264(MedObj, ref m_nSequenceNumberVideo);
                    else if (frame.m_nCodecType == CODEC_TYPE.H265)
                        packetList = RtpH265Standard.GetH265(MedObj, ref m_nSequenceNumberVideo);
                    else if (frame.m_nCodecType == CODEC_TYPE.MJPEG)
                        packetList = RtpMJpegStandard.GetMJPEG(MedObj, ref m_nSequenceNumberVideo);
                    else
                        return -1;
                }
                else if (frame.nMediaType == MEDIA_TYPE.AUDIO || frame.nMediaType == MEDIA_TYPE.AUDIO_TALK)
                {
                    // A failed transcode is only logged, and packetizing below still runs on
                    // MedObj.
                    try
                    {
                        AudioFrame audioFrame = (AudioFrame)frame;
                        m_AudioTranscoder.TranscodeToG711(ref audioFrame);
                    }
                    catch (Exception ex)
                    {
                        log.exception(ex);
                    }
                    // Audio goes to port + 2; for example, port 5000 gives video on 5000 and audio
                    // on 5002. The sum is an int and does not wrap, so a port above 65533 makes
                    // IPEndPoint throw, and the outer catch logs that.
                    endPoint = new IPEndPoint(IPAddress.Parse(m_strMulticastIP), m_nMulticastPort + 2);
                    packetList = RtpG711Standard.GetG711(MedObj, ref m_nSequenceNumberAudio);
                }
                // Null here means the media type matched neither branch or a packetizer returned
                // null.
                if (packetList == null)
                    return -1;

                // Each RTP packet becomes its own datagram, queued in list order with BeginSend.
                if (packetList.Count != 0 && endPoint != null)
                {
                    foreach (byte[] data in packetList)
                    {
                        SendPacket sendPacket = new SendPacket(m_Sock, data, endPoint);
                        BeginSend(sendPacket, false);
                    }
                }
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }
            return 0;
        }

        /// <summary>
        /// Entry point for callbacks that carry a SendPacket as an untyped state object; any other
        /// type makes the cast throw InvalidCastException.
        /// </summary>
        public void SendData(object state)
        {
            SendPacket sendPacket = (SendPacket)state;
            BeginSend(sendPacket, false);
        }

        /// <summary>
        /// Linear scan of m_lstDropMID under its lock; returns true when nUID is listed.
        /// </summary>
        private bool IsNeedFrameDrop(uint nUID)
        {
            lock (m_lstDropMID)
            {
                foreach (uint drop in m_lstDropMID)
                {
                    if (nUID == drop)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Converts m_nSessType to and from STREAM_TYPE through a ushort cast in both directions,
        /// so only the low 16 bits of the stored value survive.
        /// </summary>
        public STREAM_TYPE nSessType
        {
            get { return (STREAM_TYPE)(ushort)m_nSessType; }
            set { m_nSessType = (ushort)value; }
        }

        /// <summary>
        /// The first call creates the delegate and retries InitSecket, so a session whose address
        /// was incomplete at construction can still open its socket; later calls return the cached
        /// delegate.
        /// </summary>
        public OnMedia GetDeleOnMedia()
        {
            if (D_OnMedia == null)
            {
                D_OnMedia = OnMedia;
                InitSecket();
            }
            return D_OnMedia;
        }

        /// <summary>
        /// Adds SessID and logs the count before and after. Adding an ID already present leaves the
        /// count unchanged; for example, {3, 7} plus 7 logs Count(2)-&gt;(2). The counts are read
        /// inside the lock and logged after it is released.
        /// </summary>
        public void IncreaseRefCount(uint SessID)
        {
            int prevSize = 0;
            int postSize = 0;
            lock (m_sessSet)
            {
                prevSize = m_sessSet.Count;
                m_sessSet.Add(SessID);
                postSize = m_sessSet.Count;
            }
            log.infof("RtpMediaSession.IncreaseRefCount({0}) Count({1})->({2}), CamUID({3}), VideoUID({4}), AgentMID({5}), MediaID({6})",
                            SessID,
                            prevSize,
                            postSize,
                            m_nCameraUID,
                            m_nVideoUID,
                            m_nAgentMID,
                            m_nMediaID);
        }

        /// <summary>
        /// Removes SessID and logs the count before and after; removing an absent ID changes
        /// nothing, e.g. {3} minus 9 logs Count(1)-&gt;(1).
        /// </summary>
        public void DecreaseRefCount(uint SessID)
        {
            int prevSize = 0;
            int postSize = 0;
            lock (m_sessSet)
            {
                prevSize = m_sessSet.Count;
                m_sessSet.Remove(SessID);
                postSize = m_sessSet.Count;
            }

            log.infof("RtpMediaSession.DecreaseRefCount({0}) Count({1})->({2}), CamUID({3}), VideoUID({4}), AgentMID({5}), MediaID({6})",
                            SessID,
                            prevSize,
                            postSize,
                            m_nCameraUID,
                            m_nVideoUID,
                            m_nAgentMID,
                            m_nMediaID);
        }

        public UInt32 AgentMID
        {
            get { return m_nAgentMID; }
            set { m_nAgentMID = value; }
        }

        public UInt32 MediaID
        {
            get { return m_nMediaID; }
            set { m_nMediaID = value; }
        }

        public Guid CameraUID
        {
            get { return m_nCameraUID; }
            set { m_nCameraUID = value; }
        }

        public UInt32 VideoUID
        {
            get { return m_nVideoUID; }
            set { m_nVideoUID = value; }
        }

        /// <summary>
        /// Joins the camera Guid and the video UID with an underscore; for example, VideoUID 12
        /// gives "&lt;guid&gt;_12".
        /// </summary>
        public string VideoKey
        {
            get { return string.Format("{0}_{1}", m_nCameraUID, m_nVideoUID); }
        }

        public int SessionCount()
        {
            lock (m_sessSet)
            {
                return m_sessSet.Count;
            }
        }

        public bool IsExistSession(uint nSessID)
        {
            lock (m_sessSet)
            {
                return m_sessSet.Contains(nSessID);
            }
        }

        /// <summary>
        /// Caps the send queue at 1024 * 15 = 15,360 entries.
        /// </summary>
        public override void SetMaxSendQueueSize()
        {
            this.m_nMaxQueueCount = 1024 * 15;
        }

    }
}
