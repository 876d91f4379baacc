/*
 * Streams live media to one multicast group as RTP over UDP. The constructor or SetMulticastIP
 * records the group address and port and creates a socket that has joined the group.
 * GetDeleOnMedia hands out the OnMedia callback, which turns each incoming frame into RTP packets
 * by codec and queues them on the base class send path. Video goes to the configured port and
 * audio to that port plus two, each with its own sequence counter that carries over between calls.
 * A locked sorted set of session IDs records which requesters are using the stream.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using GBCsServerMan;
using RENSATO.SSM.Libraries.Network;
using mediaserver.weldelor;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.log;
using RENSATO.SSM.Libraries.DataStructure;

namespace DllCsServerMan
{
    internal enum SESSION_STAT
    {
        STAT_INIT,
        STAT_CONNECTING,
        STAT_CONNECTED,
        STAT_DISCONNECTING,
        STAT_DISCONNECTED,
    }


    /// <summary>
    /// Send-only session: IsDoneRecvPacket never completes a packet and OnReceived ignores input,
    /// so all traffic flows outward through OnMedia.
    /// </summary>
    class RtpMediaSession : BaseSession
    {
        static readonly Log log = Logs.GET(typeof(RtpMediaSession));

        public ushort                                           m_nMulticastPort = 0;
        private OnMedia                                         D_OnMedia = null;
        /// <summary>
        /// Sequence counters are passed by ref to the packetisers, which advance them so numbering
        /// continues across frames; being ushort they wrap from 65535 to 0.
        /// </summary>
        private ushort                                          m_nSequenceNumberVideo = 0;
        private ushort                                          m_nSequenceNumberAudio = 0;
        private uint                                            m_nAgentMID = 0;
        private uint                                            m_nMediaID = 0;
        private uint                                            m_nVideoUID = 0;
        public string                                           m_strMulticastIP = "";
        /// <summary>
        /// Read by IsNeedFrameDrop, which locks on this list itself.
        /// </summary>
        private List<uint>                                      m_lstDropMID = new List<uint>();
        private Guid                                            m_nCameraUID = Guid.Empty;
        private RTPLib.AudioTranscoder                          m_AudioTranscoder = new RTPLib.AudioTranscoder();
        /// <summary>
        /// SessionIDs of active requesters; being a set, a repeated ID counts once. Every access
        /// locks on the set.
        /// </summary>
        private SortedSet<uint>                                 m_sessSet = new SortedSet<uint>();


        // 생성자, 소멸자.
        public RtpMediaSession(string ipAddress, ushort multicastPort)
        {
            m_nPtclType = PROTOCOL_TYPE.TYPE_UDP_SERVER;  //< Send Only UDP
            m_nSessType = (int)STREAM_TYPE.LIVE;

            m_strMulticastIP = ipAddress;
            m_nMulticastPort = multicastPort;
            m_strAddress = ipAddress;

            // Both streams start numbering at 1 rather than the field default of 0.
            m_nSequenceNumberAudio = 1;
            m_nSequenceNumberVideo = 1;

            // Creates no socket when ipAddress is null or empty.
            InitSecket();
        }


        /// <summary>
        /// This overload copies nothing from the argument: fields keep their initial values and no
        /// socket is created.
        /// </summary>
        public RtpMediaSession(RtpMediaSession session)
        {

        }

        /// <summary>
        /// Send Queue의 최대 크기를 지정 합니다.
        /// </summary>
        public override void SetMaxSendQueueSize()
        {
            // 1024 * 15 = 15360 queued sends.
            m_nMaxQueueCount = 1024 * 15;
        }

        /// <summary>
        /// InitSecket only builds a socket while m_Sock is null, so after the first socket exists a
        /// new address changes where OnMedia sends but not the group the socket joined.
        /// </summary>
        public void SetMulticastIP(string multicastIP, ushort multicastPort)
        {
            m_strMulticastIP = multicastIP;
            m_nMulticastPort = multicastPort;

            InitSecket();
        }

        private void InitSecket()
        {
            // Without an address there is nothing to join, so the socket stays null and
            // m_bConnected is left as it was.
            if (string.IsNullOrEmpty(m_strMulticastIP) == true)
            {
                return;
            }

            if (m_Sock == null)
            {
                try
                {
                    // Binding to port 0 takes an ephemeral local port; the group and port only
                    // matter as the destination in OnMedia. IPAddress.Parse throws on text that is
                    // not an address, which lands in the catch.
                    this.m_Sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    m_Sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
                    m_Sock.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 127);
                    m_Sock.Bind(new IPEndPoint(IPAddress.Any, 0));
                    m_Sock.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(IPAddress.Parse(m_strMulticastIP)));

                    m_bConnected = true;

                    // <요구사항> Server에서 많은 Client로 RTP Port로 Send 시 "No buffer space avaliable"으로 데이터 유실
                    //  고속 송신으로 인하여 Send 실패 발생 -> Send Buffer Size를 증가.
                    m_Sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 1024 * 1024 * 32);
                }
                catch (Exception ex)
                {
                    // m_Sock is assigned before the options are set, so a failure after creation
                    // leaves it non-null and later calls will not try again.
                    log.exception("Set Multicast Socket failed", ex);
                }
            }
        }

      

        /// <summary>
        /// Packet의 처리가 완료 되었는가?
        /// 완료 되었으면 Recv를 더이상 하지 않으며, 만들어진 Packet를 반환 한다.
        /// </summary>
        /// <param name="packet">수신정보가 있는 Packet Object</param>
        /// <returns>[완료 시] true , [아직 데이터가 더있는 경우] false</returns>
        protected override bool IsDoneRecvPacket(RecvPacket packet)
        {
            // Always false, so the base class never treats a received packet as complete.
            return false;
        }

        public override void OnConnected(int nErrCode, Object state)
        {
            // Sets 64 KiB socket buffers on the base class once the connection is reported.
            base.nSendSockBufferSize = 65536;
            base.nRecvSockBufferSize = 65536;
        }

        /// <summary>
        /// DisConnect 되었을때 Call 된다.
        /// </summary>
        public override void OnDisConnected()
        {

        }

     
        public override void OnReceived(RecvPacket packet)
        {

        }
        /// <summary>
        /// Send 가 완료 되었을 경우에 Call 된다.
        /// </summary>
        public override void OnSent(SendPacket packet)
        {
            // Each SendPacket built in OnMedia is released here once its send completes.
            packet.Dispose();
        }

        /// <summary>
        /// ClientSession의 Send Buffer가 가득 차 Block 되었음을 알린다.
        /// </summary>
        public override void OnBlockSendBuffer()
        {
            Console.WriteLine(String.Format("OnBlockSendBuffer() : {0}", m_SendQueue.Count));
        }

        public int OnResponse(RequestObj ResObj)
        {
            return 0;
        }

        /// <summary>
        /// RTP MCAST 용
        /// </summary>
        public int OnMedia(MEDIA MedObj)
        {
            try
            {
                EndPoint target = null;
                // Only the first frame decides media type and codec; the whole MEDIA object goes
                // to the packetiser. An empty frames collection throws, is logged below, and the
                // method returns 0.
                Frame frame = MedObj.frames[0];
                List<byte[]> packets = null;

                if (frame.nMediaType == MEDIA_TYPE.VIDEO)
                {
                    target = new IPEndPoint(IPAddress.Parse(m_strMulticastIP),m_nMulticastPort);

                    if (frame.m_nCodecType == CODEC_TYPE.H264)
                    {
                        packets = RTPLib.RtpH264Standard.GetH264(MedObj, ref m_nSequenceNumberVideo);
                    }
                    else if (frame.m_nCodecType == CODEC_TYPE.H265)
                    {
                        packets = RTPLib.RtpH265Standard.GetH265(MedObj, ref m_nSequenceNumberVideo);
                    }
                    else if ( frame.m_nCodecType == CODEC_TYPE.MJPEG)
                    {
                        packets = RTPLib.RtpMJpegStandard.GetMJPEG(MedObj, ref m_nSequenceNumberVideo);
                    }
                    else
                    {
                        // Unsupported video codec: returns -1 and sends nothing.
                        return -1;
                    }
                }
                else if (frame.nMediaType == MEDIA_TYPE.AUDIO || frame.nMediaType == MEDIA_TYPE.INTERCOM)
                {
                    try
                    {
                        // A failed transcode is logged, and the audio is still packetised as
                        // G.711.
                        AudioFrame audioFrame = (AudioFrame)frame;
                        m_AudioTranscoder.TranscodeToG711(ref audioFrame);
                    }
                    catch (Exception ex)
                    {
                        log.exception("RtspSession.OnMedia - Transcoding()", ex);
                    }
                    
                    // Audio uses the port two above video: base port 5000 sends audio to 5002. The
                    // sum is an int, so a base port of 65534 gives 65536, which IPEndPoint
                    // rejects; that exception is caught below.
                    target = new IPEndPoint(IPAddress.Parse(m_strMulticastIP), this.m_nMulticastPort + 2);
                    packets = RTPLib.RtpG711Standard.GetG711(MedObj, ref m_nSequenceNumberAudio);
                }

                // Media types other than video, audio and intercom leave packets null and return
                // -1.
                if (packets == null)
                {
                    return -1;
                }

                if (packets.Count > 0 && target != null)
                {
                    foreach (byte[] packet in packets)
                    {
                        SendPacket sendPacket = new SendPacket(m_Sock, packet, target);
                        base.BeginSend(sendPacket, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the method still returns 0, the same as success.
                log.exception(ex);
            }
            return 0;

        }

        public void SendData(object state)
        {
            // Takes an object so it can be used as a state callback; state must be a SendPacket or
            // the cast throws.
            SendPacket sendPacket = (SendPacket)state;
            base.BeginSend(sendPacket, false);
        }

        private bool IsNeedFrameDrop(uint nUID)
        {
            // Linear scan under the list lock; returns true on the first matching ID.
            lock (m_lstDropMID)
            {
                foreach (uint puUID in m_lstDropMID)
                {
                    if (nUID == puUID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        #region -> Properties...

       

        public STREAM_TYPE nSessType
        {
            get
            {
                // The cast through UInt16 keeps only the low 16 bits of m_nSessType.
                return (STREAM_TYPE)(UInt16)m_nSessType;;
            }
            set
            {
                this.m_nSessType = (uint)value;
            }
        }

        public OnMedia GetDeleOnMedia()
        {
            // The delegate is made once and reused. Its first creation also retries socket setup,
            // in case an address was set after construction.
            if (D_OnMedia == null)
            {
                D_OnMedia = new OnMedia(OnMedia);
                InitSecket();
            }

            return D_OnMedia;
        }
        #endregion

        #region ->Method

        /// <summary>
        /// Start 요청시 Call. 
        /// </summary>
        public void IncreaseRefCount(uint SessID)
        {
            // Add ignores an ID already present, so a repeated start logs the same count before
            // and after.
            int nPrev = 0, nNow = 0;
            lock (m_sessSet)
            {
                nPrev = m_sessSet.Count;
                m_sessSet.Add(SessID);
                nNow = m_sessSet.Count;
            }

            log.debugf("RtpMediaSession.IncreaseRefCount({0}) Count({1})->({2}), CamUID({3}), VideoUID({4}), AgentMID({5}), MediaID({6})",SessID, nPrev, nNow, m_nCameraUID, m_nVideoUID, m_nAgentMID, m_nMediaID);
        }

        /// <summary>
        /// Stop 요청시 call.
        /// </summary>
        public void DecreaseRefCount(uint SessID)
        {
            // Removing an ID that is not present changes nothing, and the logged counts are equal.
            int nPrev = 0, nNow = 0;
            lock (m_sessSet)
            {
                nPrev = m_sessSet.Count;
                m_sessSet.Remove(SessID);
                nNow = m_sessSet.Count;
            }

            

            log.debugf("RtpMediaSession.DecreaseRefCount({0}) Count({1})->({2}), CamUID({3}), VideoUID({4}), AgentMID({5}), MediaID({6})",SessID, nPrev, nNow, m_nCameraUID, m_nVideoUID, m_nAgentMID, m_nMediaID);
        }

        #endregion

        public uint AgentMID
        {
            get
            {
                return this.m_nAgentMID;
            }
            set
            {
                this.m_nAgentMID = value;
            }
        }

        public uint MediaID
        {
            get
            {
                return this.m_nMediaID;
            }
            set
            {
                this.m_nMediaID = value;
            }
        }

        public Guid CameraUID
        {
            get
            {
                return this.m_nCameraUID;
            }
            set
            {
                this.m_nCameraUID = value;
            }
        }

        public uint VideoUID
        {
            get
            {
                return this.m_nVideoUID;
            }
            set
            {
                this.m_nVideoUID = value;
            }
        }

        public string VideoKey
        {
            get
            {
                // Joins the camera Guid's default string and the video UID with an underscore, for
                // example "<guid>_3" when VideoUID is 3.
                return string.Format("{0}_{1}", m_nCameraUID, m_nVideoUID);
            }
        }

        public int SessionCount()
        {
            // Locked so the count agrees with concurrent Increase/DecreaseRefCount calls.
            lock (m_sessSet)
            {
                return m_sessSet.Count;
            }
        }

        public bool IsExistSession(uint nSessID)
        {
            lock(m_sessSet)
            {
                return m_sessSet.Contains(nSessID);
            }
        }

    }
}
