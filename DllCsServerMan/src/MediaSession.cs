/*
 * Serves one client media connection: it splits incoming bytes into header-plus-body packets,
 * handles media init and uninit requests, and sends media frames to the client in a binary layout.
 * IsDoneRecvPacket decides when a receive buffer holds a whole packet. OnReceived then parses the
 * header and either passes an INIT_MEDIA request to the request callback or answers UNINIT_MEDIA
 * itself through OnResponse. The body format chosen at init, binary struct or JSON, is kept in
 * m_nCsPacketType and decides how OnResponse encodes replies. The protocol version string from a
 * binary init decides which media header layout OnMedia writes. OnSent and OnBlockSendBuffer keep
 * per-session send timing and process-wide counters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Network;
using RENSATO.SSM.Libraries.Network;
using RENSATO.SSM.MediaServer.Library;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using IManager = RENSATO.SSM.Libraries.DataStructure.IManager;
using DataCenter = RENSATO.SSM.MediaServer.Library.DataCenter;

namespace DllCsServerMan
{
    /// <summary>
    /// Overrides BaseSession's framing, connect, disconnect, receive and send hooks, and adds
    /// OnMedia (handed out as a delegate by GetDeleOnMedia) and OnResponse as public entry points.
    /// </summary>
    internal class MediaSession : BaseSession
    {
        /// <summary>
        /// 큐에 저장 되지 못하고 버리는 패킷 갯수
        /// </summary>
        static public int g_dwSkip = 0;
        static public int g_dwInvalidSession = 0;
        /// <summary>
        /// Process-wide frame counters, incremented in OnMedia after a frame's send has been
        /// started: video, audio, meta, meta image, and the backup-like group (PLAYBACK, END, NONE,
        /// BACKUP, VPPRJ, ZIP).
        /// </summary>
        static public int g_dwTotalV = 0;
        static public int g_dwTotalA = 0;
        static public int g_dwTotalM = 0;
        static public int g_dwTotalMImg = 0;
        static public int g_dwTotalB = 0;
        /// <summary>
        /// Incremented in OnSent only for packets at least one CS_HEADER_PACKET long, so it counts
        /// completed sends and not sends that were started.
        /// </summary>
        static public int g_dwTotalSent = 0;
        static public int g_dwCnt = 0;

        /// <summary>
        /// Callback that receives this session's INIT_MEDIA requests from OnReceived and its
        /// DISCONNECTED_MEDIA request from OnDisConnected.
        /// </summary>
        private IManager.DeleRequest D_Request;
        /// <summary>
        /// Caches the delegate bound to OnMedia; it is filled on the first GetDeleOnMedia call.
        /// </summary>
        private OnMedia D_OnMedia;

        /// <summary>
        /// Reply format chosen at init. Before any init it holds CS_MEDIA_TYPE_V, which is neither
        /// CS_JSON nor a special case, so OnResponse takes its binary branch until an init sets
        /// CS_CONTROL or CS_JSON.
        /// </summary>
        private CS_PACKET_TYPE m_nCsPacketType = CS_PACKET_TYPE.CS_MEDIA_TYPE_V;
        /// <summary>
        /// Starts at STAT_NONE, the enum default. OnConnected sets CONNECTING, an init sets
        /// CONNECTED, an uninit sets INIT, and OnDisConnected sets DISCONNECTED, but only when the
        /// state has left STAT_NONE.
        /// </summary>
        private SESSION_STAT m_nSessionStatus;
        /// <summary>
        /// Set only by a binary CS_CONTROL init. OnMedia uses the v160 media header only when this
        /// equals "1.60.00" exactly, so JSON sessions keep the newer layout unless a binary init
        /// came first.
        /// </summary>
        private string m_strProtocolVersion = "";
        /// <summary>
        /// Tick stamped by OnSent after each counted send. OnBlockSendBuffer compares against it to
        /// decide whether a full queue has stalled.
        /// </summary>
        private uint m_nLastSentTick;

        /// <summary>
        /// Per-media counters keyed by the MEDIA object's Uuid. An entry is created by the first
        /// VIDEO frame of that Uuid, and the other frame types are counted only once that entry
        /// exists.
        /// </summary>
        public ConcurrentDictionary<Guid, MonitorLog> m_dicMonitorLog = new ConcurrentDictionary<Guid, MonitorLog>();

        #region Constructor and callback functions
        /// <summary>
        /// Plain-socket session. Unlike the SSL constructor, it also assigns the socket to m_Sock.
        /// </summary>
        public MediaSession(IManager.DeleRequest _Request, Socket sock) : base(sock)
        {
            m_Sock = sock;
            D_Request = _Request;
        }

        /// <summary>
        /// SSL session. It passes PROTOCOL_TYPE.SSL to the base, and OnMedia checks m_nPtclType
        /// against that value to choose its blocking send path for must-send streams.
        /// </summary>
        public MediaSession(IManager.DeleRequest _Request, Socket sock, SslStream stream) : base(sock, stream, PROTOCOL_TYPE.SSL)
        {
            D_Request = _Request;
        }

        public override void SetMaxSendQueueSize()
        {
            // Same limit of 3840 that OnConnected writes into nMaxQueueCount, the value
            // OnBlockSendBuffer compares the queue count against.
            m_nMaxQueueCount = 3840;
        }

        /// <summary>
        /// Framing test called on the partial receive buffer: false means keep reading (or the
        /// connection was closed), true means PacketLength marks one whole packet. With header size
        /// H and nBodySize 1000: fewer than H bytes gives false; fewer than H+1000 bytes raises
        /// Length to H+1000 and gives false; otherwise PacketLength becomes H+1000.
        /// </summary>
        protected override bool IsDoneRecvPacket(RecvPacket packet)
        {
            int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
            // Nothing can be parsed until the fixed-size header has fully arrived.
            if (packet.RecvLength < nHeaderSize) return false;

            try
            {
                CS_HEADER_PACKET header = CS_HEADER_PACKET.Read_BytesToHeader(packet.Buffer);

                // These are the same four delimiter bytes that OnResponse and OnMedia write. Any
                // other value means the stream is out of step, so the connection is closed instead
                // of trying to resync.
                if (header.delimeter[0] != 84 ||
                    header.delimeter[1] != 83 ||
                    header.delimeter[2] != 77 ||
                    header.delimeter[3] != 0)
                {
                    log.debugf("MediaSession::IsDoneRecvPacket() [IP:Port({0}:{1}), MgUID({2})] : Close by Error delimeter", strAddress, nPort, m_Uuid);
                    Close();
                    return false;
                }

                // The protocol's clients drop a media body of 6553600 bytes or more as too big.
                if (header.nBodySize < 0 || header.nBodySize >= 6553600)
                {
                    log.debugf("MediaSession::IsDoneRecvPacket() [IP:Port({0}:{1}), MgUID({2})] : Close by Error body size({3})", strAddress, nPort, m_Uuid, header.nBodySize);
                    Close();
                    return false;
                }

                // don't have body size
                if (packet.RecvLength < nHeaderSize + header.nBodySize)
                {
                    // Grows the expected Length to the full frame size without shrinking it, so
                    // the rest of the body can be read into the same packet.
                    if (packet.Length < nHeaderSize + header.nBodySize)
                    {
                        packet.Length = nHeaderSize + header.nBodySize;
                    }

                    return false;
                }

                packet.PacketLength = nHeaderSize + header.nBodySize;
            }
            catch (Exception ex)
            {
                // A parse exception is only logged. It returns "not done" and does not close the
                // connection.
                log.exception(ex);
                return false;
            }

            return true;
        }

        public override void OnConnected(int nErrCode, object state)
        {
            // Socket buffer sizes and queue limit are set here, at connect time, before any
            // traffic. STAT_CONNECTING then marks the session as one whose disconnect must be
            // reported.
            nSendSockBufferSize = 262144;
            nRecvSockBufferSize = 262144;
            nMaxQueueCount = 3840;

            m_nSessionStatus = SESSION_STAT.STAT_CONNECTING;
        }

        public override void OnDisConnected()
        {
            // Reports the parent (control) session ID as the request's session, with this media
            // session's stream type and own ID carried as temporary parameters.
            RequestObj Request = new RequestObj(REQ_TYPE.DISCONNECTED_MEDIA);
            Request.m_nSessID = nParentSessID;
            Request.m_lstTempParam.Add(DataCenter.TEMP_PARAM_KEY.STREAM_TYPE, m_nSessType.ToString());
            Request.m_lstTempParam.Add(DataCenter.TEMP_PARAM_KEY.SESSION_ID, m_nSessID.ToString());

            string sLogLevel = log.GetLogLevel();
            // At debug log level the disconnect log also carries the current stack trace, to show
            // which path closed the session.
            if (!string.IsNullOrEmpty(sLogLevel) && sLogLevel.ToLower() == "debug")
            {
                log.infof("Disconnected MediaSession!! SessID({0}) ClientType({1}) ControlSessID({2}) SessionStatus({3}) Callstack => {4}", nSessID, nClientType, nParentSessID, m_nSessionStatus, Environment.StackTrace.ToString());
            }
            else
            {
                log.infof("Disconnected MediaSession!! SessID({0}) ClientType({1}) ControlSessID({2}) SessionStatus({3})", nSessID, nClientType, nParentSessID, m_nSessionStatus);
            }

            // A session still in STAT_NONE never ran OnConnected or an init, so its disconnect is
            // logged but not reported.
            if (m_nSessionStatus != SESSION_STAT.STAT_NONE)
            {
                m_nSessionStatus = SESSION_STAT.STAT_DISCONNECTED;
                D_Request(ref Request);
            }
        }

        /// <summary>
        /// Runs only after IsDoneRecvPacket returned true, so the buffer holds the full header and
        /// nBodySize bytes of body. Only INIT_MEDIA and UNINIT_MEDIA are handled, under CS_CONTROL
        /// or CS_JSON body types; every other combination is dropped silently.
        /// </summary>
        public override void OnReceived(RecvPacket packet)
        {
            byte[] binary1 = packet.Buffer;

            Int32 nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
            // Copies the header bytes into unmanaged memory and reads them back as the struct, so
            // the layout follows the struct's marshalling attributes. IsDoneRecvPacket reads the
            // header through Read_BytesToHeader instead.
            IntPtr ptr1 = Marshal.AllocHGlobal(nHeaderSize);

            // copy to struct
            Marshal.Copy(binary1, 0, ptr1, nHeaderSize);
            CS_HEADER_PACKET header = (CS_HEADER_PACKET)Marshal.PtrToStructure(ptr1, typeof(CS_HEADER_PACKET));

            Marshal.FreeHGlobal(ptr1);

            if (CS_PACKET_TYPE.CS_CONTROL == header.nBodyType) // Control 연결에서의 Packet
            {
                if ((ushort)REQ_TYPE.INIT_MEDIA == header.nCommand) // Init 명령 들어옴. binary --> class
                {
                    // binary 크기 체크!!
                    Int32 nBodyLen = Marshal.SizeOf(typeof(CS_LOGIN_PACKET));
                    // A binary login body must be exactly sizeof(CS_LOGIN_PACKET). Any other size
                    // is ignored with no reply and no state change.
                    if (nBodyLen != header.nBodySize)
                        return;

                    // bynary --> Struct ---> class
                    IntPtr ptr2 = Marshal.AllocHGlobal(nBodyLen);

                    // copy to struct
                    Marshal.Copy(binary1, nHeaderSize, ptr2, nBodyLen);
                    CS_LOGIN_PACKET data = (CS_LOGIN_PACKET)Marshal.PtrToStructure(ptr2, typeof(CS_LOGIN_PACKET));

                    Marshal.FreeHGlobal(ptr2);

                    // struct -> class
                    m_nCsPacketType = CS_PACKET_TYPE.CS_CONTROL;
                    LogInMedia _class = new LogInMedia();
                    m_strProtocolVersion = data.strProtocolVersion;
                    _class.m_strID = data.strID;
                    _class.m_strPassword = data.strPassword;
                    _class.m_nSessType = data.nSessType;
                    _class.m_nParentSessID = data.nParentSessID;

                    RequestObj Request = new RequestObj(REQ_TYPE.INIT_MEDIA);
                    Request.m_nSeqID = header.nSeqID;
                    Request.m_nSessID = nSessID;
                    Request.m_lstData.Add(_class);

                    // Marked connected before the callback runs, so a reply sent from inside
                    // D_Request already sees the CONNECTED state.
                    m_nSessionStatus = SESSION_STAT.STAT_CONNECTED;

                    if (null != D_Request)
                        D_Request(ref Request);
                }
                else if ((ushort)REQ_TYPE.UNINIT_MEDIA == header.nCommand)
                {
                    // Uninit is answered locally through OnResponse and is never passed to
                    // D_Request.
                    m_nSessionStatus = SESSION_STAT.STAT_INIT;

                    RequestObj Request = new RequestObj(REQ_TYPE.UNINIT_MEDIA);
                    Request.m_nSeqID = header.nSeqID;
                    Request.m_nSessID = nSessID;

                    OnResponse(Request);
                }
            }
            else if (CS_PACKET_TYPE.CS_JSON == header.nBodyType)
            {
                if ((ushort)REQ_TYPE.INIT_MEDIA == header.nCommand) // Init 명령 들어옴. binary --> class
                {
                    m_nSessionStatus = SESSION_STAT.STAT_CONNECTED;
                    m_nCsPacketType = CS_PACKET_TYPE.CS_JSON;

                    // The JSON body is decoded as UTF-8 from exactly nBodySize bytes after the
                    // header.
                    string strBody = Encoding.UTF8.GetString(packet.Buffer, nHeaderSize, header.nBodySize);
                    // The version string is not read on this path, so m_strProtocolVersion keeps
                    // its earlier value.
                    RequestObj Request = MakeRequestObject(header, strBody);

                    if (null != D_Request)
                        D_Request(ref Request);
                }
                else if ((ushort)REQ_TYPE.UNINIT_MEDIA == header.nCommand)
                {
                    m_nSessionStatus = SESSION_STAT.STAT_INIT;

                    RequestObj Request = new RequestObj(REQ_TYPE.UNINIT_MEDIA);
                    Request.m_nSeqID = header.nSeqID;
                    Request.m_nSessID = nSessID;

                    OnResponse(Request);
                }
            }
        }

        /// <summary>
        /// Command and sub-command come straight from the header. The body must be a JSON array of
        /// BaseObject items, decoded with JsonObjectConverter. A null deserialization result
        /// returns null; a deserialization exception is logged and returns the request with an
        /// empty data list.
        /// </summary>
        private RequestObj MakeRequestObject(CS_HEADER_PACKET header, string strJson)
        {
            RequestObj request = new RequestObj((REQ_TYPE)header.nCommand, (SUB_REQ_TYPE)header.nSubCommand);
            request.m_nSessID = nSessID;
            request.m_nSeqID = header.nSeqID;

            try
            {
                List<BaseObject> lstRcv = JsonConvert.DeserializeObject<List<BaseObject>>(strJson, new JsonObjectConverter());

                if (lstRcv == null)
                    return null;

                request.m_lstData.AddRange(lstRcv);
            }
            catch (Exception ex)
            {
                log.exception(String.Format("[EXCEPTION] MediaeSession.MakeRequestObject() [[CMD({0}/{1}), IP:Port({2}:{3}), MgUUID({4})] : Error JsonConvert.DeserializeObject", request.m_nCommand, request.m_nSubCommand, strAddress, nPort, m_Uuid), ex);
                return request;
            }

            return request;
        }

        /// <summary>
        /// 안드로이드 문제로... 원인은 모르나 안드로이드 단말에서만 entcscon.dll이 문제..
        /// stream( = Client) 에 직접 Write 하기 때문에 time out 등의 문제가 desk에 비해 발생 빈도가 높다.
        /// 그리고 Mg Mon에서는 time out 문제가 발생 해도 data를 Client로 보내는 것을 계속 시도 하기 때문에
        /// 복구가 되질 않아 UI에서 문구가 깜빡 거리는 문제가 발생하게 된다. 따라서 Endcsconlib 에서처럼
        /// 동기 처리를 하여 packet queing을 사용하지 못 하도록 강제하자.
        /// </summary>
        /// <param name="packet"></param>
        /// <returns></returns>
        private int SendEx(SendPacket packet)
        {
            int nSent = Send(packet);
            OnSent(packet);
            return nSent;
        }

        /// <summary>
        /// Counting, disposal and the tick stamp happen only for packets at least one header long;
        /// shorter packets are left alone.
        /// </summary>
        public override void OnSent(SendPacket packet)
        {
            int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
            if (packet.Length < nHeaderSize)
                return;

            ++g_dwTotalSent;

            packet.Dispose();

            // m_nLastSentTick is the only record of send progress that OnBlockSendBuffer uses.
            m_nLastSentTick = Win32API.GetTickCount();
        }

        /// <summary>
        /// Called when the send queue backs up. Below nMaxQueueCount it does nothing. At or above
        /// the limit, if more than 60000 has passed since the last completed send by
        /// Win32API.GetTickDiff, it throws. Otherwise it adds the queued count to g_dwSkip and
        /// drops the whole queue, so the newest frames replace the backlog.
        /// </summary>
        public override void OnBlockSendBuffer()
        {
            int nQueueCnt = nSendQueueCount;
            if (nQueueCnt < nMaxQueueCount)
                return;

            if (Win32API.GetTickDiff(m_nLastSentTick, Win32API.GetTickCount()) > 60000)
            {
                log.warnf("MediaSession::OnBlockSendBuffer : SessID{0}, SendQueueCount{1}, throw Exeption", m_nSessID, nQueueCnt);
                throw new Exception();
            }

            g_dwSkip += nQueueCnt;

            ClearSendQueue();
            log.warnf("MediaSession.OnBlockSendBuffer() : IP({0}), SessID({1}), Queue Clear - Count({2})", m_strAddress, m_nParentSessID, nQueueCnt);
        }
        #endregion

        /// <summary>
        /// m_nSessType is stored as UInt32, but the getter keeps only the low 16 bits before
        /// casting: a stored 0x10002 reads back as stream type 2.
        /// </summary>
        public STREAM_TYPE nSessType
        {
            get { return (STREAM_TYPE)(UInt16)m_nSessType; }
            set { m_nSessType = (UInt32)value; }
        }

        /// <summary>
        /// Creates the delegate once and returns the same instance on every later call.
        /// </summary>
        public OnMedia GetDeleOnMedia()
        {
            if (null == D_OnMedia)
                D_OnMedia = OnMedia;

            return D_OnMedia;
        }

        /// <summary>
        /// Encodes a reply in the format fixed at init and starts sending it on this connection.
        /// Exceptions are logged and 0 is returned in every case.
        /// </summary>
        public int OnResponse(RequestObj ResObj)
        {
            try
            {
                CS_HEADER_PACKET header = new CS_HEADER_PACKET();

                Int32 nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
                byte[] buff = null;

                header.delimeter = new byte[4];
                header.delimeter[0] = 84;
                header.delimeter[1] = 83;
                header.delimeter[2] = 77;
                header.delimeter[3] = 0;
                // Only the binary branch below serializes this header; the JSON branch builds its
                // own header in MakeResponsePacket.
                header.nBodyType = m_nCsPacketType;
                header.nSessID = nSessID;
                header.nSeqID = ResObj.m_nSeqID;
                header.nCommand = (ushort)ResObj.m_nCommand;
                header.nSubCommand = (ushort)ResObj.m_nSubCommand;
                header.nResCode = (ushort)ResObj.m_nResCode;

                if (CS_PACKET_TYPE.CS_JSON == m_nCsPacketType)
                {
                    // JSON replies are produced only for INIT_MEDIA and UNINIT_MEDIA. For other
                    // commands buff stays null and nothing is sent.
                    if (ResObj.m_nCommand == REQ_TYPE.INIT_MEDIA || ResObj.m_nCommand == REQ_TYPE.UNINIT_MEDIA)
                    {
                        // An outdated-protocol partial success calls Close before the reply packet
                        // is built and queued.
                        if (ResObj.m_nResCode == RES_CODE.RES_CODE_PARTIAL_SUCCESS_OUTDATED_PROTOCOL)
                            Close();

                        buff = MakeResponsePacket(ResObj, MessageType.CONVENTIONAL);
                    }

                    if (null != buff) // 기존 Connection으로 응답 보내기 (Normal Connection으로 Error 응답 보내기 )
                    {
                        SendPacket pkt = new SendPacket(Client, buff);
                        BeginSend(pkt, true);
                    }
                }
                else
                {
                    if (ResObj.m_nCommand == REQ_TYPE.INIT_MEDIA) // Init 응답
                    {
                        // The binary init reply echoes the LogInMedia at m_lstData[0] back as a
                        // CS_LOGIN_PACKET, so that list must hold a LogInMedia first. Anything
                        // else throws, and the exception is caught and logged below.
                        header.nBodySize = Marshal.SizeOf(typeof(CS_LOGIN_PACKET));

                        LogInMedia _class = (LogInMedia)ResObj.m_lstData[0];
                        CS_LOGIN_PACKET _body = new CS_LOGIN_PACKET();
                        _body.strID = _class.m_strID;
                        _body.strPassword = _class.m_strPassword;
                        _body.nSessType = _class.m_nSessType;
                        _body.nParentSessID = _class.m_nParentSessID;

                        buff = new byte[nHeaderSize + header.nBodySize];
                        IntPtr ptr1 = Marshal.AllocHGlobal(nHeaderSize);
                        Marshal.StructureToPtr(header, ptr1, false);
                        Marshal.Copy(ptr1, buff, 0, nHeaderSize);
                        Marshal.FreeHGlobal(ptr1);

                        IntPtr ptr2 = Marshal.AllocHGlobal(header.nBodySize);
                        Marshal.StructureToPtr(_body, ptr2, false);
                        Marshal.Copy(ptr2, buff, nHeaderSize, header.nBodySize);
                        Marshal.FreeHGlobal(ptr2);

                        SendPacket pkt = new SendPacket(Client, buff);
                        BeginSend(pkt, true);
                        // The init reply has already been sent here; clearing buff keeps the
                        // shared send block below from sending it a second time.
                        buff = null;
                    }
                    else if (ResObj.m_nCommand == REQ_TYPE.UNINIT_MEDIA) // UnInit 응답
                    {
                        // The uninit reply is a bare header with a zero-length body and is sent by
                        // the shared block below.
                        header.nBodySize = 0;

                        buff = new byte[nHeaderSize];
                        IntPtr ptr1 = Marshal.AllocHGlobal(nHeaderSize);
                        Marshal.StructureToPtr(header, ptr1, false);
                        Marshal.Copy(ptr1, buff, 0, nHeaderSize);
                        Marshal.FreeHGlobal(ptr1);
                    }

                    if (null != buff) // 기존 Connection으로 응답 보내기 (Normal Connection으로 Error 응답 보내기 )
                    {
                        SendPacket pkt = new SendPacket(Client, buff);
                        BeginSend(pkt, true);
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
        /// UNHANDLED serializes the data list with default settings. Any other message type gives
        /// indented JSON through a JsonContractResolver built for that type. OnResponse passes only
        /// CONVENTIONAL.
        /// </summary>
        private byte[] MakeResponsePacket(RequestObj ResObj, MessageType msgtype)
        {
            CS_HEADER_PACKET header = new CS_HEADER_PACKET();

            Int32 nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));

            string strJson = MessageType.UNHANDLED == msgtype ?
                JsonConvert.SerializeObject(ResObj.m_lstData) :
                JsonConvert.SerializeObject(ResObj.m_lstData, Formatting.Indented, new JsonSerializerSettings()
                {
                    ContractResolver = new JsonContractResolver(msgtype)
                });

            // The header's body size is the UTF-8 byte count and not the character count: a body
            // of "é" is 1 character but 2 bytes.
            byte[] json = Encoding.UTF8.GetBytes(strJson);

            header.SetHeader(ResObj.m_nSessID, CS_PACKET_TYPE.CS_JSON, ResObj, json.Length);

            return CS_HEADER_PACKET.Binary_StructuresToBytes(header, json);
        }

        /// <summary>
        /// Sends only the first frame of MedObj. Two fixed header layouts exist:
        /// CS_MEDIA_HEADER_PACKET_v160 when the init version was "1.60.00", and
        /// CS_MEDIA_HEADER_PACKET otherwise. The packet is laid out as CS_HEADER_PACKET, media
        /// header, then an optional 4-byte little-endian length with metadata, then the raw frame
        /// bytes.
        /// </summary>
        public int OnMedia(MEDIA MedObj)
        {
            try
            {
                Frame frame = MedObj.frames.Count > 0 ? MedObj.frames[0] : null;

                // no frame yet
                if (frame == null
                    || (frame.nMediaType == MEDIA_TYPE.META && m_nClientType == MODEL_TYPE.TypeMobile))
                {
                    return 0;
                }

                if (frame.nMediaType == MEDIA_TYPE.I_AUDIO)
                {
                    // I_AUDIO frames are not sent to mobile, web or Qt controller clients.
                    if (nClientType == MODEL_TYPE.TypeMobile || nClientType == MODEL_TYPE.TypeWeb || nClientType == MODEL_TYPE.TypeQtControler)
                    {
                        return 0;
                    }
                }

                CS_HEADER_PACKET header;
                header = new CS_HEADER_PACKET();

                int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));

                header.delimeter = new byte[4];
                header.delimeter[0] = 84;
                header.delimeter[1] = 83;
                header.delimeter[2] = 77;
                header.delimeter[3] = 0;

                header.nBodyType = CS_PACKET_TYPE.CS_BINARY;
                // Media packets carry the parent session ID, not this media session's own ID.
                header.nSessID = m_nParentSessID;

                byte[] buff = null;
                SendPacket pkt;

                if (m_strProtocolVersion == "1.60.00")
                {
                    CS_MEDIA_HEADER_PACKET_v160 mediaHeader;
                    mediaHeader = new CS_MEDIA_HEADER_PACKET_v160();

                    int nMediaHeaderPackLen = Marshal.SizeOf(typeof(CS_MEDIA_HEADER_PACKET_v160));
                    int nRawLen = 0;

                    mediaHeader.nMediaID = MedObj.m_nMediaID;
                    mediaHeader.uuid = MedObj.m_Uuid;
                    mediaHeader.nStreamType = MedObj.m_nStreamType;
                    // The media control ID is narrowed to a byte, so only its low 8 bits are sent.
                    mediaHeader.nMediaCtrlSeqID = (byte)MedObj.m_nMediaControlID;
                    mediaHeader.nViewMode = MedObj.m_nViewMode;

                    nRawLen = frame.raw == null ? 0 : frame.raw.Length;

                    // flag bit : (H) MetaInfo + NetFrame + MediaFrame  (L)
                    mediaHeader.nMediaType = (ushort)frame.nMediaType;
                    mediaHeader.nSequence = frame.m_nSequence;
                    mediaHeader.tRecTime = frame.m_tRecTime;
                    mediaHeader.nTimeStamp = frame.m_nTimeStamp;
                    mediaHeader.nCodecType = frame.m_nCodecType;

                    // MEDIA_TYPE.VIDEO
                    if (frame.nMediaType == MEDIA_TYPE.VIDEO)
                    {
                        // The v160 layout fills video fields only for VIDEO, not for I_VIDEO.
                        mediaHeader.nFrameType = ((VideoFrame)frame).m_nFrameType;
                        mediaHeader.nATCEnable = (ushort)(((VideoFrame)frame).m_bATCEnable ? 1 : 0);
                        mediaHeader.nFrameRate = ((VideoFrame)frame).m_nFrameRate;
                        mediaHeader.nWidth = ((VideoFrame)frame).m_nWidth;
                        mediaHeader.nHeight = ((VideoFrame)frame).m_nHeight;
                        mediaHeader.nErrorCode = ((VideoFrame)frame).m_MediaError;
                    }

                    // MEDIA_TYPE.AUDIO
                    if (frame.nMediaType == MEDIA_TYPE.AUDIO || frame.nMediaType == MEDIA_TYPE.I_AUDIO)
                    {
                        mediaHeader.nChannel = (ushort)((AudioFrame)frame).m_nChannel;
                        // v160 carries the sampling rate in thousands by integer division: 44100
                        // is sent as 44, and 8000 as 8.
                        mediaHeader.nSampling = (ushort)(((AudioFrame)frame).m_nSampling / 1000);
                        mediaHeader.nBits = (ushort)((AudioFrame)frame).m_nBits;
                    }

                    mediaHeader.nXmlExtPktLen = 0;
                    if (MedObj.m_MetaInfo != null) // VMX
                    {
                        // nXmlExtPktLen is a flag for a metadata block and does not hold its
                        // length; the 4-byte length prefix placed before the metadata carries
                        // that.
                        mediaHeader.nXmlExtPktLen = 1;  // for (v1.6)
                        byte[] bMetaData = MedObj.m_MetaInfo.m_btMetaData;
                        byte[] bXmlLength = GetPacketLength(bMetaData.Length);

                        // A frame with no timestamp takes the metadata's timestamp and is
                        // relabelled META, so the client reads it as metadata.
                        if (mediaHeader.nTimeStamp == 0)
                        {
                            mediaHeader.nTimeStamp = MedObj.m_MetaInfo.m_nTimeStamp;
                            mediaHeader.nMediaType = (byte)MEDIA_TYPE.META;
                        }

                        // Additional Meta Data를 STREAM_TYPE_COLLECT로 넣는다.
                        header.nBodySize = nMediaHeaderPackLen + nRawLen + bXmlLength.Length + bMetaData.Length;
                        buff = new byte[nHeaderSize + nMediaHeaderPackLen + nRawLen + bXmlLength.Length + bMetaData.Length];

                        IntPtr ptr1 = Marshal.AllocHGlobal(nHeaderSize);
                        Marshal.StructureToPtr(header, ptr1, false);
                        Marshal.Copy(ptr1, buff, 0, nHeaderSize);
                        Marshal.FreeHGlobal(ptr1);

                        IntPtr ptr2 = Marshal.AllocHGlobal(nMediaHeaderPackLen);
                        Marshal.StructureToPtr(mediaHeader, ptr2, false);
                        Marshal.Copy(ptr2, buff, nHeaderSize, nMediaHeaderPackLen);
                        Marshal.FreeHGlobal(ptr2);

                        // The metadata and its length prefix sit before the raw frame bytes,
                        // matching the order that the body size above adds them in.
                        Buffer.BlockCopy(bXmlLength, 0, buff, nHeaderSize + nMediaHeaderPackLen, bXmlLength.Length);
                        Buffer.BlockCopy(bMetaData, 0, buff, nHeaderSize + nMediaHeaderPackLen + bXmlLength.Length, bMetaData.Length);

                        if (nRawLen > 0)
                        {
                            Buffer.BlockCopy(frame.raw, 0, buff, nHeaderSize + nMediaHeaderPackLen + bXmlLength.Length + bMetaData.Length, nRawLen);
                        }
                    }
                    else
                    {
                        mediaHeader.nXmlExtPktLen = 0;

                        // Additional Meta Data를 STREAM_TYPE_COLLECT로 넣는다.
                        header.nBodySize = nMediaHeaderPackLen + nRawLen;
                        buff = new byte[nHeaderSize + nMediaHeaderPackLen + nRawLen];

                        IntPtr ptr1 = Marshal.AllocHGlobal(nHeaderSize);
                        Marshal.StructureToPtr(header, ptr1, false);
                        Marshal.Copy(ptr1, buff, 0, nHeaderSize);
                        Marshal.FreeHGlobal(ptr1);

                        IntPtr ptr2 = Marshal.AllocHGlobal(nMediaHeaderPackLen);
                        Marshal.StructureToPtr(mediaHeader, ptr2, false);
                        Marshal.Copy(ptr2, buff, nHeaderSize, nMediaHeaderPackLen);
                        Marshal.FreeHGlobal(ptr2);

                        if (nRawLen > 0)
                        {
                            Buffer.BlockCopy(frame.raw, 0, buff, nHeaderSize + nMediaHeaderPackLen, nRawLen);
                        }
                    }

                    pkt = new SendPacket(Client, buff);
                }
                else
                {
                    CS_MEDIA_HEADER_PACKET mediaHeader;
                    mediaHeader = new CS_MEDIA_HEADER_PACKET();

                    int nMediaHeaderPackLen = Marshal.SizeOf(typeof(CS_MEDIA_HEADER_PACKET));
                    int nRawLen = 0;

                    mediaHeader.nMediaID = MedObj.m_nMediaID;
                    mediaHeader.uuid = MedObj.m_Uuid;
                    mediaHeader.nStreamType = MedObj.m_nStreamType;
                    mediaHeader.nMediaCtrlSeqID = (byte)MedObj.m_nMediaControlID;
                    mediaHeader.nViewMode = MedObj.m_nViewMode;

                    nRawLen = frame.raw == null ? 0 : frame.raw.Length;

                    // flag bit : (H) MetaInfo + NetFrame + MediaFrame  (L)
                    mediaHeader.nMediaType = frame.nMediaType;
                    mediaHeader.nSequence = frame.m_nSequence;
                    mediaHeader.tRecTime = frame.m_tRecTime;
                    mediaHeader.nTimeStamp = frame.m_nTimeStamp;

                    // The newer layout also carries the device's UTC time in seconds and
                    // milliseconds.
                    mediaHeader.DeviceUtcTimeSec = frame.m_nDeviceUtcTimeSec;
                    mediaHeader.DeviceUtcTimeMSec = frame.m_nDeviceUtcTimeMSec;

                    mediaHeader.nCodecType = frame.m_nCodecType;

                    // MEDIA_TYPE.VIDEO
                    if (frame.nMediaType == MEDIA_TYPE.VIDEO || frame.nMediaType == MEDIA_TYPE.I_VIDEO)
                    {
                        mediaHeader.nFrameType = ((VideoFrame)frame).m_nFrameType;
                        mediaHeader.nATCEnable = (byte)(((VideoFrame)frame).m_bATCEnable ? 1 : 0);
                        mediaHeader.nFrameRate = ((VideoFrame)frame).m_nFrameRate;
                        mediaHeader.nWidth = ((VideoFrame)frame).m_nWidth;
                        mediaHeader.nHeight = ((VideoFrame)frame).m_nHeight;
                        mediaHeader.nErrorCode = ((VideoFrame)frame).m_MediaError;
                        if (frame.nMediaType == MEDIA_TYPE.I_VIDEO)
                        {
                            // An I_VIDEO frame is read both as VideoFrame and as MetaImageFrame. A
                            // frame that is not both throws, and the exception is caught and
                            // logged, so that frame is not sent.
                            mediaHeader.ObjectId = ((MetaImageFrame)frame).ObjectId;
                        }
                    }
                    // MEDIA_TYPE.AUDIO
                    else if (frame.nMediaType == MEDIA_TYPE.AUDIO || frame.nMediaType == MEDIA_TYPE.I_AUDIO)
                    {
                        mediaHeader.nChannel = (ushort)((AudioFrame)frame).m_nChannel;
                        // Unlike v160, the newer layout carries the full sampling rate.
                        mediaHeader.nSampling = ((AudioFrame)frame).m_nSampling;
                        mediaHeader.nBits = (ushort)((AudioFrame)frame).m_nBits;
                    }
                    else if (frame.nMediaType == MEDIA_TYPE.BACKUP)
                    {
                        // BACKUP frames are cast to VideoFrame to read the error code.
                        mediaHeader.nErrorCode = ((VideoFrame)frame).m_MediaError;
                    }

                    mediaHeader.nXmlExtPktLen = 0;
                    // A META frame supplies its own raw bytes as the metadata block, and its
                    // timestamp fills a zero timestamp in the header.
                    if (frame.nMediaType == MEDIA_TYPE.META) // MetaFrame
                    {
                        MetaFrame metaFrame = (MetaFrame)frame;
                        mediaHeader.nXmlExtPktLen = 1;
                        byte[] bMetaData = metaFrame.raw;
                        byte[] bXmlLength = GetPacketLength(bMetaData.Length);

                        if (mediaHeader.nTimeStamp == 0)
                        {
                            mediaHeader.nTimeStamp = metaFrame.m_nTimeStamp;
                        }

                        // Additional Meta Data를 STREAM_TYPE_COLLECT로 넣는다.
                        header.nBodySize = nMediaHeaderPackLen + nRawLen + bXmlLength.Length + bMetaData.Length;
                        buff = new byte[nHeaderSize + nMediaHeaderPackLen + nRawLen + bXmlLength.Length + bMetaData.Length];

                        IntPtr ptr1 = Marshal.AllocHGlobal(nHeaderSize);
                        Marshal.StructureToPtr(header, ptr1, false);
                        Marshal.Copy(ptr1, buff, 0, nHeaderSize);
                        Marshal.FreeHGlobal(ptr1);

                        IntPtr ptr2 = Marshal.AllocHGlobal(nMediaHeaderPackLen);
                        Marshal.StructureToPtr(mediaHeader, ptr2, false);
                        Marshal.Copy(ptr2, buff, nHeaderSize, nMediaHeaderPackLen);
                        Marshal.FreeHGlobal(ptr2);

                        Buffer.BlockCopy(bXmlLength, 0, buff, nHeaderSize + nMediaHeaderPackLen, bXmlLength.Length);
                        Buffer.BlockCopy(bMetaData, 0, buff, nHeaderSize + nMediaHeaderPackLen + bXmlLength.Length, bMetaData.Length);

                        if (nRawLen > 0)
                        {
                            Buffer.BlockCopy(frame.raw, 0, buff, nHeaderSize + nMediaHeaderPackLen + bXmlLength.Length + bMetaData.Length, nRawLen);
                        }
                    }
                    else if (MedObj.m_MetaInfo != null) // VMX
                    {
                        mediaHeader.nXmlExtPktLen = 1;
                        byte[] bMetaData = MedObj.m_MetaInfo.m_btMetaData;
                        byte[] bXmlLength = GetPacketLength(bMetaData.Length);

                        if (mediaHeader.nTimeStamp == 0)
                        {
                            mediaHeader.nTimeStamp = MedObj.m_MetaInfo.m_nTimeStamp;
                            mediaHeader.nMediaType = MEDIA_TYPE.META;
                        }

                        // Additional Meta Data를 STREAM_TYPE_COLLECT로 넣는다.
                        header.nBodySize = nMediaHeaderPackLen + nRawLen + bXmlLength.Length + bMetaData.Length;
                        buff = new byte[nHeaderSize + nMediaHeaderPackLen + nRawLen + bXmlLength.Length + bMetaData.Length];

                        IntPtr ptr1 = Marshal.AllocHGlobal(nHeaderSize);
                        Marshal.StructureToPtr(header, ptr1, false);
                        Marshal.Copy(ptr1, buff, 0, nHeaderSize);
                        Marshal.FreeHGlobal(ptr1);

                        IntPtr ptr2 = Marshal.AllocHGlobal(nMediaHeaderPackLen);
                        Marshal.StructureToPtr(mediaHeader, ptr2, false);
                        Marshal.Copy(ptr2, buff, nHeaderSize, nMediaHeaderPackLen);
                        Marshal.FreeHGlobal(ptr2);

                        Buffer.BlockCopy(bXmlLength, 0, buff, nHeaderSize + nMediaHeaderPackLen, bXmlLength.Length);
                        Buffer.BlockCopy(bMetaData, 0, buff, nHeaderSize + nMediaHeaderPackLen + bXmlLength.Length, bMetaData.Length);

                        if (nRawLen > 0)
                        {
                            Buffer.BlockCopy(frame.raw, 0, buff, nHeaderSize + nMediaHeaderPackLen + bXmlLength.Length + bMetaData.Length, nRawLen);
                        }
                    }
                    else
                    {
                        // Additional Meta Data를 STREAM_TYPE_COLLECT로 넣는다.
                        header.nBodySize = nMediaHeaderPackLen + nRawLen;
                        buff = new byte[nHeaderSize + nMediaHeaderPackLen + nRawLen];

                        IntPtr ptr1 = Marshal.AllocHGlobal(nHeaderSize);
                        Marshal.StructureToPtr(header, ptr1, false);
                        Marshal.Copy(ptr1, buff, 0, nHeaderSize);
                        Marshal.FreeHGlobal(ptr1);

                        IntPtr ptr2 = Marshal.AllocHGlobal(nMediaHeaderPackLen);
                        Marshal.StructureToPtr(mediaHeader, ptr2, false);
                        Marshal.Copy(ptr2, buff, nHeaderSize, nMediaHeaderPackLen);
                        Marshal.FreeHGlobal(ptr2);

                        if (nRawLen > 0)
                        {
                            Buffer.BlockCopy(frame.raw, 0, buff, nHeaderSize + nMediaHeaderPackLen, nRawLen);
                        }
                    }

                    pkt = new SendPacket(Client, buff);
                }

                // COLLECT and stream type 0x4000 go through a direct send. All other streams are
                // queued through BeginSend, where OnBlockSendBuffer may drop them when the queue
                // is full.
                if (MedObj.m_nStreamType == STREAM_TYPE.COLLECT || (int)MedObj.m_nStreamType == 0x4000) // 무조건 보내야 하는 Packet (Event, Control, Audio, Meta)
                {
                    if (m_nPtclType == PROTOCOL_TYPE.SSL) // 앤드로이드 이슈로 바뀜
                    {
                        // On SSL the loop waits up to 1000 per try for m_SendEvent and sets the
                        // event again at once before sending. If the connection drops first, the
                        // loop exits and the packet is never sent.
                        while (IsConnected == true)
                        {
                            if (m_SendEvent.WaitOne(1000, false))
                            {
                                m_SendEvent.Set();
                                BeginSend(pkt, false);
                                break;
                            }
                            Thread.Sleep(1);
                        }
                    }
                    else
                    {
                        // Non-SSL must-send packets go through SendEx, so OnSent's counting and
                        // tick update follow Send directly.
                        SendEx(pkt);
                    }
                }
                else
                {
                    BeginSend(pkt, false);
                }

                if (frame != null)
                {
                    if (frame.nMediaType == MEDIA_TYPE.VIDEO)
                    {
                        ++g_dwTotalV;

                        // This local log shadows the static logger only inside this block; the
                        // catch below still uses the static logger.
                        MonitorLog log = null;
                        if (!m_dicMonitorLog.TryGetValue(MedObj.m_Uuid, out log))
                        {
                            // The first VIDEO frame for a Uuid creates the entry without adding to
                            // m_nVideoCnt. Later frames add 1 each.
                            log = new MonitorLog(MedObj.m_strName);
                            log.m_nMID = MedObj.m_nMediaID;
                            m_dicMonitorLog.TryAdd(MedObj.m_Uuid, log);
                        }
                        else
                        {
                            log.m_nVideoCnt += 1;
                        }
                    }
                    else if (frame.nMediaType == MEDIA_TYPE.AUDIO || frame.nMediaType == MEDIA_TYPE.I_AUDIO)
                    {
                        ++g_dwTotalA;
                        // Audio, meta, meta image and backup frames are counted per Uuid only
                        // after a VIDEO frame has created the entry. The global totals are counted
                        // either way.
                        if (m_dicMonitorLog.ContainsKey(MedObj.m_Uuid))
                            m_dicMonitorLog[MedObj.m_Uuid].m_nAudioCnt += 1;
                    }
                    else if (frame.nMediaType == MEDIA_TYPE.META)
                    {
                        ++g_dwTotalM;
                        if (m_dicMonitorLog.ContainsKey(MedObj.m_Uuid))
                            m_dicMonitorLog[MedObj.m_Uuid].m_nMetadataCnt += 1;
                    }
                    else if (frame.nMediaType == MEDIA_TYPE.I_VIDEO)
                    {
                        ++g_dwTotalMImg;
                        if (m_dicMonitorLog.ContainsKey(MedObj.m_Uuid))
                            m_dicMonitorLog[MedObj.m_Uuid].m_nMetaImageCnt += 1;
                    }
                    else if (frame.nMediaType == MEDIA_TYPE.PLAYBACK || frame.nMediaType == MEDIA_TYPE.END ||
                            frame.nMediaType == MEDIA_TYPE.NONE || frame.nMediaType == MEDIA_TYPE.BACKUP ||
                            frame.nMediaType == MEDIA_TYPE.VPPRJ || frame.nMediaType == MEDIA_TYPE.ZIP)
                    {
                        ++g_dwTotalB;
                        if (m_dicMonitorLog.ContainsKey(MedObj.m_Uuid))
                            m_dicMonitorLog[MedObj.m_Uuid].m_nBackupCnt += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while building or sending is logged and 0 is still returned, so
                // the frame is dropped without notice to the caller.
                log.exception(ex);
            }

            return 0;
        }

        /// <summary>
        /// Always returns 4 bytes in little-endian order, whatever the host's byte order; OnMedia
        /// writes them as the metadata length prefix.
        /// </summary>
        static byte[] GetPacketLength(int nXMLByteLength)
        {
            byte[] xmlLength = BitConverter.GetBytes(nXMLByteLength);
            if (BitConverter.IsLittleEndian == false)
                Array.Reverse(xmlLength);

            return xmlLength;
        }

        /// <summary>
        /// Reverses the caller's array in place on big-endian hosts before reading it as a
        /// little-endian Int32.
        /// </summary>
        static int GetPacketLength(byte[] bXmlLength)
        {
            if (BitConverter.IsLittleEndian == false)
                Array.Reverse(bXmlLength);

            return BitConverter.ToInt32(bXmlLength, 0);
        }

        /// <summary>
        /// Shared by all sessions; the catch blocks and the state and send logs above use it.
        /// </summary>
        private static readonly Log log = Logs.GET(typeof(MediaSession));
    }
}
