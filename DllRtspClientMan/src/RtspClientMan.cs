/*
 * Runs RTSP client sessions that ask cameras for a multicast stream and report where that stream
 * can be received. RtspClientMan receives media open and close requests and hands them to
 * SessionCenter, which creates, finds and removes one RtspClientSession per media ID in a locked
 * list. Each session owns an RtspClientRequest that moves from OPTIONS to DESCRIBE, then one SETUP
 * per SDP channel, then PLAY and GET_PARAMETER. Each camera reply is framed by IsDoneRecvPacket,
 * parsed, and answered with the next request. Once GET_PARAMETER is reached, a 5-second timer
 * keeps resending it, and the multicast address and ports found in the SDP go up as an event
 * through the shared DeleOnEvent delegate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.Network;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using System.Xml.Serialization;
using mediaserver.weldelor;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.log;
using mediaserver.service.media;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure.Channels;

namespace DllRtspClientMan
{
    /// <summary>
    /// The numeric order is the handshake order, because NextState advances with Command++.
    /// Reordering members changes the sequence of requests sent. PAUSE and SET_PARAMETER are not
    /// reached by NextState or setTeardown, and GenerateRtspString returns an empty string for
    /// them.
    /// </summary>
    enum RTSP_COMMAND
    {
        OPTIONS = 0,
        DESCRIBE = 1,
        SETUP = 2,
        PLAY = 3,
        GET_PARAMETER = 4,
        PAUSE = 5,
        SET_PARAMETER = 6,
        TEARDOWN = 7
    }

    enum RTSP_CHANNEL_TYPE
    {
        RTSP_VIDEO = 0,
        RTSP_AUDIO = 1
    }

    /// <summary>
    /// One media stream taken from the SDP. ipAddress comes from the most recent c=IN IP4 line
    /// before its m= line, portNumber from the m= line, and uri from the first a=control line that
    /// follows.
    /// </summary>
    class RtspChannel
    {
        public RTSP_CHANNEL_TYPE		channelType;
        public string   ipAddress;
        public ushort			portNumber;
        public string			uri; //main
    }

    class RtspClientRequest
    {
        private RTSP_COMMAND		command;
        /// <summary>
        /// CSeq value, starting at 1 and raised once for every parsed reply, whatever its status.
        /// </summary>
        private uint				nSeq;
        /// <summary>
        /// strNonce and strRealm are copied from the latest WWW-Authenticate header and feed both
        /// the Authorization header and the Digest hash.
        /// </summary>
        private string				strNonce;
        private string				strRealm;
        /// <summary>
        /// Status code of the last reply's status line. Lines whose code does not parse leave it
        /// unchanged.
        /// </summary>
        private uint				resCode;
        private string				strRtspAddress;	// RTSP URL		ex) 127.0.0.1
        private ushort				nRtspPort;		// RTSP Port	default 554
        private string				strUrl;			// Combination of strRtspAddress and profileNum
        private string				strUserAgent;	// ALREDOR MediaGateway
        /// <summary>
        /// Session ID from the camera's Session header. A value of 0 means none yet, so the Session
        /// header is left out of requests.
        /// </summary>
        private uint				nSession;
        private string              strUserName;
        private string              strPassword;
        /// <summary>
        /// Set by the first WWW-Authenticate header, and no code here clears it. From then on every
        /// request carries a Digest Authorization header.
        /// </summary>
        private bool				bAuthorization;

        /// <summary>
        /// Filled by SdpParse when DESCRIBE gets a 200. It holds at most one video and one audio
        /// entry, with video first.
        /// </summary>
        public List<RtspChannel>	channelList;

        /// <summary>
        /// Index into channelList of the channel the current SETUP targets. It stops at the last
        /// index once all channels are set up.
        /// </summary>
        public ushort				setupedChannelIndex;

        public RtspClientRequest( string address, ushort profile, string username, string pwd)
        {
            this.command		= RTSP_COMMAND.OPTIONS;
            this.nSeq			= 1;
            this.strUserAgent	= "ALREDOR MediaGateway";

            this.strRtspAddress	= address;
            this.nRtspPort		= 554;
            this.strUserName    = username;
            this.strPassword    = pwd;

            // The URL carries no port even though nRtspPort is 554. For profile 2 the path after
            // the address is /multicast/profile2/media.smp.
            this.strUrl			= "rtsp://" + address + "/multicast/profile" + profile.ToString() + "/media.smp";
            this.channelList    = new List<RtspChannel>();

            this.setupedChannelIndex = 0;
            this.nSession = 0;
        }

        public RtspClientRequest( string address, ushort port, ushort profile, string username, string pwd)
        {
            this.command		= RTSP_COMMAND.OPTIONS;
            this.nSeq			= 1;
            this.strUserAgent	= "ALREDOR MediaGateway";

            this.strRtspAddress	= address;
            this.nRtspPort		= port;
            this.strUserName    = username;
            this.strPassword    = pwd;

            // Same as the other constructor, except that the port goes into the URL after a colon.
            this.strUrl			= "rtsp://" + address + ":" + port.ToString() + "/multicast/profile" + profile.ToString() + "/media.smp";

            this.channelList    = new List<RtspChannel>();

            this.setupedChannelIndex = 0;
            this.nSession = 0;
        }
        /// <summary>
        /// Updates the request state from one reply. The status line picks the next command,
        /// WWW-Authenticate stores the realm and nonce, and Session stores the session ID. On
        /// return, Command holds the command to send next.
        /// </summary>
        public void ParseResponse(string rtspRes)
        {
            // CR and LF are split separately, so every CRLF leaves an empty entry, which the next
            // check skips.
            string[] arrayRes = rtspRes.Split( "\r\n".ToCharArray() );
            string[] tokens;
            foreach (string str in arrayRes)
            {
                if (str.Equals(""))
                    continue;

                // Splitting on colon, semicolon and space gives "RTSP/1.0", "200", "OK" for a
                // status line. For "Session: 1234;timeout=60" it gives "Session", "", "1234",
                // "timeout=60", which is why the session ID is read from tokens[2].
                tokens = str.Split(":; ".ToCharArray());

                if( tokens[0] == "RTSP/1.0")
                {
                    //Response Code
                    uint code;
                    if (tokens.Length < 2 || !UInt32.TryParse(tokens[1], out code))
                        continue;
                    this.resCode = code;
                    // A 401 that arrives after credentials were already offered ends the exchange
                    // with TEARDOWN, except during keep-alive. On the first 401, the status line
                    // is parsed before its WWW-Authenticate header, so bAuthorization is still
                    // false there. That reply only stores the nonce, and the same command is
                    // resent with a Digest header.
                    if (this.resCode == 401 && this.bAuthorization && Command != RTSP_COMMAND.GET_PARAMETER)
                    {
                        setTeardown();
                        continue;
                    }
                    // Only a 200 moves the state machine. Any other code, such as a first 401, leaves
                    // Command unchanged, so the same command is sent again with the next CSeq.
                    if( this.resCode == 200 )
                    { //200 OK
                        // After a DESCRIBE 200 with usable channels, the else branch below
                        // advances to SETUP. If no channel was found, setTeardown runs, and
                        // NextState below leaves TEARDOWN unchanged.
                        if (Command == RTSP_COMMAND.DESCRIBE)
                        {
                            SdpParse(rtspRes);
                            if (channelList.Count == 0)
                                setTeardown();
                        }
                        if (Command == RTSP_COMMAND.SETUP)
                        {
                            // With two channels, the first SETUP 200 moves the index from 0 to 1
                            // and keeps SETUP. The second finds Count-1 equal to 1 and moves on to
                            // PLAY.
                            if (channelList.Count-1 == setupedChannelIndex)
                            {
                                NextState();
                            }
                            else
                            {
                                setupedChannelIndex++;
                            }
                        }
                        else if (Command == RTSP_COMMAND.GET_PARAMETER)
                        {
                        }
                        else
                        {
                            // Also reached for TEARDOWN, where NextState does nothing, so a 200 to
                            // TEARDOWN leaves the state as it is.
                            NextState();
                        }
                    }
                    

                }
                else if (tokens[0] == "WWW-Authenticate") //  RES CODE = 401 (UnAuthorization)
                {
                    this.bAuthorization = true;

                    foreach (string strTokenWords in tokens)
                    {
                        if (strTokenWords.IndexOf("realm") != -1)
                        {
                            // A header such as Digest realm="r", nonce="n" splits into tokens like
                            // realm="r", whose prefix, quotes and trailing comma are stripped off.
                            this.strRealm = strTokenWords.Replace("realm=\"", "").Replace("\",", "").Replace("\"", "");
                        }
                        else if (strTokenWords.IndexOf("nonce") != -1)
                        {
                            this.strNonce = strTokenWords.Replace("nonce=\"", "").Replace("\",", "").Replace("\"", "");
                        }
                    }
                }
                else if (tokens[0] == "Session")
                {
                    uint session;
                    // An unparsable or missing value leaves the earlier session ID in place.
                    if (tokens.Length > 2 && UInt32.TryParse(tokens[2], out session))
                        this.nSession = session;
                }
            }   // End of For
            
            // Runs once per reply, after all its lines, so the next request uses a new CSeq.
            IncreaseSeqNum();
        }

        /// <summary>
        /// Scans the SDP in a DESCRIBE reply and adds at most one video and one audio channel to
        /// channelList. A later m=video or m=audio line replaces the earlier object of the same
        /// kind.
        /// </summary>
        public void SdpParse(string rtspRes) 
        {
            string[] arrayRes;
            string[] tokens;
            string ipAddress = null;
            // 0 means no channel is waiting for a control URI, 1 means the last m= line was video,
            // and 2 means it was audio. Only the first a=control line after an m= line is used, so
            // session-level a=control lines before any m= line are ignored.
            int channelType = 0;
            RtspChannel pRtspChannelVideo = null;
            RtspChannel pRtspChannelAudio = null;

            arrayRes = rtspRes.Split('\n','\r');

            foreach (string st in arrayRes)
            {
                string str = st.Replace("\r", "");
                if( str.Equals(""))
                {
                    continue;
                }

                tokens = str.Split(' ');

                if (tokens[0].IndexOf("c=IN") != -1 && tokens.Length > 2 && tokens[1] == "IP4")
                {
                    // An address written with a /ttl suffix keeps only the part before the slash.
                    // The address is copied into each channel when its m= line is read, so a c=
                    // line that comes after an m= line does not change that channel.
                    ipAddress = tokens[2].Split('/')[0];
                }
                else if( tokens[0].IndexOf("m=video") != -1 )
                {
                    ushort videoPort;
                    // An m= line with a bad port resets channelType, so a following a=control line
                    // is not applied to an earlier channel.
                    if (tokens.Length < 2 || !UInt16.TryParse(tokens[1], out videoPort))
                    {
                        channelType = 0;
                        continue;
                    }

                    pRtspChannelVideo = new RtspChannel();

                    pRtspChannelVideo.channelType = RTSP_CHANNEL_TYPE.RTSP_VIDEO;
                    pRtspChannelVideo.portNumber = videoPort;
                    pRtspChannelVideo.ipAddress = ipAddress;
                    channelType = 1;
                }
                else if( tokens[0].IndexOf("m=audio") != -1)
                {
                    ushort audioPort;
                    if (tokens.Length < 2 || !UInt16.TryParse(tokens[1], out audioPort))
                    {
                        channelType = 0;
                        continue;
                    }

                    pRtspChannelAudio = new RtspChannel();

                    pRtspChannelAudio.channelType = RTSP_CHANNEL_TYPE.RTSP_AUDIO;
                    pRtspChannelAudio.portNumber = audioPort;
                    pRtspChannelAudio.ipAddress = ipAddress;
                    channelType = 2;
                }
                else if( tokens[0].IndexOf("a=control:") != -1)
                {
                    if( channelType == 1 )
                    {
                        if (pRtspChannelVideo != null) {
                            pRtspChannelVideo.uri = tokens[0].Replace("a=control:" , "");
                        }
                        channelType = 0;
                    }
                    else if( channelType == 2 )
                    {
                        if (pRtspChannelAudio != null) {
                            pRtspChannelAudio.uri = tokens[0].Replace("a=control:", "");
                        }
                        channelType = 0;
                    }
                }
            }

            // Video is appended before audio regardless of their order in the SDP, which makes
            // video the first channel set up.
            if (pRtspChannelVideo != null) {
                this.channelList.Add(pRtspChannelVideo);
            }
            if (pRtspChannelAudio != null) {
                this.channelList.Add(pRtspChannelAudio);
            }

        }

        /// <summary>
        /// Moves one step forward in enum order, but holds at GET_PARAMETER for keep-alive and at
        /// TEARDOWN.
        /// </summary>
        public void NextState()
        {
            if (Command != RTSP_COMMAND.GET_PARAMETER && Command != RTSP_COMMAND.TEARDOWN)
                Command++;
        }

        public string GenerateRtspString()
        {
            string strRes = "";
            switch( Command)
            {
                case RTSP_COMMAND.OPTIONS:
                    return GetOptionsString();
                case RTSP_COMMAND.DESCRIBE:
                    return GetDescribeString();
                case RTSP_COMMAND.SETUP:
                    return GetSetupString();			
                case RTSP_COMMAND.PLAY:
                    return GetPlayString();
                case RTSP_COMMAND.GET_PARAMETER:				
                    return GetParameterString();
                case RTSP_COMMAND.TEARDOWN:
                    // GetParameterString writes Command.ToString() as the method, so in this state
                    // it builds a TEARDOWN request with the Session header.
                    return GetParameterString();
            }
            return strRes;
        }

        public string GetOptionsString()
        {
            string strRes = "";
            // The enum name becomes the RTSP method name, so the enum members must be spelled as
            // the protocol methods are.
            strRes += Command.ToString() + " " + strUrl + " RTSP/1.0\r\n";
            strRes += "CSeq: " + Convert.ToString(nSeq) + "\r\n";

            if (bAuthorization)
            {
                // The Digest uri is always strUrl, the same value GenerateMD5Auth hashes, even
                // when the request line uses a channel URI.
                strRes += "Authorization: Digest username=\"" + strUserName + "\", realm=\"" + strRealm
                        + "\", nonce=\"" + this.strNonce + "\", uri=\"" + this.strUrl;
                strRes += "\", response=\"" + GenerateMD5Auth()
                    + "\"\r\n";
            }
            strRes += "User-Agent: " + strUserAgent + "\r\n";
            strRes += "\r\n";

            return strRes;
        }

        public string GetDescribeString()
        {
            string strRes = "";
            strRes += Command.ToString() + " " + strUrl + " RTSP/1.0\r\n";
            strRes += "CSeq: " + Convert.ToString(nSeq) + "\r\n";

            if (bAuthorization)
            {
                strRes += "Authorization: Digest username=\"" + strUserName + "\", realm=\"" + strRealm
                        + "\", nonce=\"" + this.strNonce + "\", uri=\"" + this.strUrl;
                strRes += "\", response=\"" + GenerateMD5Auth()
                    + "\"\r\n";
            }

            strRes += "User-Agent: " + strUserAgent + "\r\n";
            strRes += "Accept: application/sdp\r\n";
            strRes += "\r\n";

            return strRes;
        }

        public string GetSetupString()
        {
            string strRes = "";
            // setupedChannelIndex must be below channelList.Count. An SDP with no usable m= line
            // leaves the list empty, and the DESCRIBE reply then tears down instead of coming here.
            strRes += Command.ToString() + " " + channelList[setupedChannelIndex].uri + " RTSP/1.0\r\n";
            strRes += "CSeq: " + Convert.ToString(nSeq) + "\r\n";

            if (bAuthorization)
            {
                strRes += "Authorization: Digest username=\"" + strUserName + "\", realm=\"" + strRealm
                        + "\", nonce=\"" + this.strNonce + "\", uri=\"" + this.strUrl;
                strRes += "\", response=\"" + GenerateMD5Auth()
                    + "\"\r\n";
            }
            strRes += "User-Agent: " + strUserAgent + "\r\n";

            int port = channelList[setupedChannelIndex].portNumber;
            // Asks for a multicast transport with an RTP and RTCP port pair. Port 5000 gives
            // client_port=5000-5001.
            strRes += "Transport: RTP/AVP;multicast;client_port=" + Convert.ToString(port) + "-" + Convert.ToString(port + 1) + "\r\n";

            // The session ID from the first SETUP reply is repeated on later SETUP requests, so
            // every channel joins the same session.
            if (nSession != 0)
                strRes += "Session:" + Convert.ToString(nSession) + ";timeout=60\r\n";

            strRes += "\r\n";

            return strRes;
        }

        public string GetPlayString()
        {
            string strRes = "";
            strRes += Command.ToString() + " " + 
                strUrl + " RTSP/1.0\r\n";
            strRes += "CSeq: " + Convert.ToString(nSeq) + "\r\n";

            if (bAuthorization)
            {
                strRes += "Authorization: Digest username=\"" + strUserName + "\", realm=\"" + strRealm
                        + "\", nonce=\"" + this.strNonce + "\", uri=\"" + this.strUrl;
                strRes += "\", response=\"" + GenerateMD5Auth()
                    + "\"\r\n";
            }
            strRes += "User-Agent: " + strUserAgent + "\r\n";

            if (nSession != 0)
                strRes += "Session:"
                    + Convert.ToString(nSession) + "\r\n";
            // Asks the camera to play from the start with an open end.
            strRes += "Range: npt=0.000-\r\n";
            strRes += "\r\n";

            return strRes;
        }

        /// <summary>
        /// Builds the keep-alive request, and the TEARDOWN request as well, from the base URL and
        /// the current session.
        /// </summary>
        public string GetParameterString()
        {
            string strRes = "";
            strRes += Command.ToString() + " " + strUrl + " RTSP/1.0\r\n";
            strRes += "CSeq: " + Convert.ToString(nSeq) + "\r\n";

            if (bAuthorization)
            {
                strRes += "Authorization: Digest username=\"" + strUserName + "\", realm=\"" + strRealm
                        + "\", nonce=\"" + this.strNonce + "\", uri=\"" + this.strUrl;
                strRes += "\", response=\"" + GenerateMD5Auth()
                    + "\"\r\n";
            }

            strRes += "User-Agent: " + strUserAgent + "\r\n";

            if (nSession != 0)
                strRes += "Session:"
                    + Convert.ToString(nSession) + "\r\n";
            strRes += "\r\n";

            return strRes;
        }

        public void setTeardown() {
            this.Command = RTSP_COMMAND.TEARDOWN;
        }

        /// <summary>
        /// Computes the Digest response without qop: MD5(HA1 ":" nonce ":" HA2), where HA1 is
        /// MD5(user:realm:password) and HA2 is MD5(method:url). The method is the current Command,
        /// so the hash is recomputed for each request.
        /// </summary>
        public string GenerateMD5Auth()
        {
            StrongPW pw = new StrongPW();
            string pw1 = "";

            // strPassword is held in its stored form and only turned into the plain password here,
            // through StrongPW, for each hash.
            pw1 = pw.DecryptPW(pw.GetByte(strPassword));
            string cpResponse = Utils.EncodeMD5(Utils.EncodeMD5(strUserName + ":" + strRealm + ":" + pw1)
                + ":" + strNonce + ":" + Utils.EncodeMD5(Command.ToString() + ":" + strUrl));

            return cpResponse;
        }

        public void IncreaseSeqNum()
        {
            nSeq++;
        }

        public RTSP_COMMAND Command
        {
            get
            {
                return command;
            }
            set
            {
                command = value;
            }
        }
    }

    delegate void DeleOnConnected( int nErrCode, BaseSession session );
    delegate void DeleOnDisConnected( BaseSession session );

    /// <summary>
    /// Owns the network client manager, which is started in the constructor and stopped in the
    /// finalizer, and the list of live sessions. Each access to the list locks the list itself. The
    /// event delegate is handed to every session it creates.
    /// </summary>
    class SessionCenter
    {
        private List<BaseSession> m_lstSession = new List<BaseSession>();
        private NetClientMan m_ClientMan;
        private DeleOnEvent D_OnEvent;

        public SessionCenter(DeleOnEvent _OnEvent)
        {
            this.m_ClientMan = new NetClientMan();
            m_ClientMan.Start();
            this.D_OnEvent = _OnEvent;
        }

        ~SessionCenter()
        {
            m_ClientMan.Stop();
        }

        /// <summary>
        /// The TEARDOWN request is issued before the session is removed, disconnected and disposed.
        /// An unknown media ID does nothing.
        /// </summary>
        public void TeardownSession(uint mediaID)
        {
            BaseSession session = GetSession(mediaID);
            if( session != null )
            {
                ((RtspClientSession)session).TearDown();
                DeleteSession(mediaID);
            }
        }
        public void OnConnected( int nErrCode, BaseSession session )
        {
        }

        /// <summary>
        /// Removes a session that dropped its connection, using its media ID, and closes and
        /// disposes it.
        /// </summary>
        public void OnDisConnected( BaseSession session )
        {
            DeleteSession(((RtspClientSession)session).nMediaID);
        }

        /// <summary>
        /// Opens the camera's multicast stream for a MEDIA_OPEN: the camera's device gives the
        /// address, RTSP port and account; the new session gets a media ID, which goes back in
        /// the MediaReq. False when the camera or its device is unknown.
        /// </summary>
        public bool AddSession(RequestObj ReqObj)
        {
            // Only the first data item is looked at, and it must be a MediaReq.
            MediaReq mediaReq = ReqObj.m_lstData.Count > 0 ? ReqObj.m_lstData[0] as MediaReq : null;
            if (mediaReq == null)
                return false;

            // The camera is looked up by its UUID, and its parent, the device, gives the network
            // settings.
            Unit camera = Units.inst().GetChannel(mediaReq.Uuid) as Unit;
            BaseComponent device = camera != null ? Units.inst().GetChannel(camera.ParentUuid) as BaseComponent : null;
            if (device == null || device.NetInfo == null)
                return false;

            // A port of 0 means none is configured, and the connect call below then uses 554.
            ushort port = device.NetInfo.GetPort(ADDRESS_TYPE.RTSP);
            // The user ID is decrypted here, while the password is passed in its stored form,
            // which GenerateMD5Auth decrypts when hashing.
            RtspClientSession session = new RtspClientSession(D_OnEvent, mediaReq.Uuid, (ushort)mediaReq.m_nProfile, MediaUtil.getNextMediaID(),
                                                              ReqObj.m_nSessID, StrongPW.DecryptUserID(device.NetInfo.m_strID), device.NetInfo.m_strPassword);
            // The new media ID is written into the request so that the response sent by the caller
            // carries it.
            mediaReq.m_nMediaID = session.nMediaID;
            // The session is listed before Connect so that its callbacks can already find it by
            // media ID.
            AddSession(session);
            // Returning true only means the session was created and connect was started. The RTSP
            // exchange continues in the session's callbacks.
            session.Connect(device.NetInfo.GetAddress(ADDRESS_TYPE.DEVICE_IPv4), port != 0 ? port : 554, null);
            return true;
        }

        public void AddSession(BaseSession session)
        {
            lock (m_lstSession)
            {
                this.m_lstSession.Add(session);
            }
        }

        public void DeleteSession(uint mediaID)
        {
            lock (m_lstSession)
            {
                // Walks backwards so that RemoveAt does not shift entries that have not been
                // visited yet. Every entry with the ID is removed, closed and disposed while the
                // lock is held.
                for (int i = m_lstSession.Count - 1; i >= 0; --i)
                {
                    BaseSession session = m_lstSession[i];
                    if (session.GetType() == typeof(RtspClientSession))
                    {
                        if (((RtspClientSession)session).nMediaID == mediaID)
                        {
                            m_lstSession.RemoveAt(i);
                            ((RtspClientSession)session).DisConnect();
                            session.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first match or null. Every entry is cast to RtspClientSession, so the list
        /// is expected to hold only that type.
        /// </summary>
        public BaseSession GetSession( uint nMediaID )
        {
            lock (m_lstSession)
            {
                foreach( BaseSession session in m_lstSession )
                {
                    if( ((RtspClientSession)session).nMediaID == nMediaID )
                    {
                        return session;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on profile, address and port together, and returns the first such session.
        /// </summary>
        public BaseSession GetSession(string ipAddress, int port, uint profile)
        {
            lock (m_lstSession)
            {
                foreach (BaseSession session in m_lstSession)
                {
                    if (((RtspClientSession)session).Profile == profile)
                    {
                        if (((RtspClientSession)session).strAddress == ipAddress)
                        {
                            if (((RtspClientSession)session).nPort == port)
                            {
                                return session;
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
    
    /// <summary>
    /// One TCP connection to a camera. It sends requests built by RtspClientRequest, moves the
    /// exchange forward on each reply, and keeps it alive with a timer once it reaches
    /// GET_PARAMETER.
    /// </summary>
    class RtspClientSession : BaseSession
    {
        private static Log log = Logs.GET(typeof(RtspClientSession));
        private DeleOnEvent D_OnEvent;
        private RtspClientRequest rtspClientReq;

        /// <summary>
        /// Stored as ushort, exposed as uint through nMediaID, and given back to MediaUtil by the
        /// finalizer.
        /// </summary>
        private ushort				mediaID;
        private ushort profileNum;
        /// <summary>
        /// ID of the requesting TCP session, copied into the multicast event so it can be routed
        /// back.
        /// </summary>
        private uint tcpSessID;

        private string userId;
        private string password;

        /// <summary>
        /// Keep-alive timer, created on the first reply that leaves the state at GET_PARAMETER. It
        /// is disposed in OnDisConnected and TearDown but not set back to null.
        /// </summary>
        private System.Threading.Timer getParamTimer;

        /// <summary>
        /// Set once the multicast event has been sent, so later GET_PARAMETER replies neither start
        /// another timer nor send the event again.
        /// </summary>
        private bool timerStart = false;

        /// <summary>
        /// Releases the allocated media ID when the session is finalized. An ID of 0 means nothing
        /// was allocated.
        /// </summary>
        /// <summary>
        /// A session to one camera stream; Connect starts the OPTIONS..PLAY exchange (OnConnected).
        /// </summary>
        public RtspClientSession(DeleOnEvent _OnEvent, Guid cameraUuid, ushort profile, ushort nMediaID, uint nTcpSessID, string strUserId, string strPassword)
        {
            D_OnEvent = _OnEvent;
            m_Uuid = cameraUuid;
            profileNum = profile;
            mediaID = nMediaID;
            tcpSessID = nTcpSessID;
            userId = strUserId;
            password = strPassword;
            // The getter reads this back through a ushort cast, so the stored value must fit in 16
            // bits.
            nSessType = STREAM_TYPE.LIVE;
        }

        ~RtspClientSession()
        {
            if( mediaID != 0 )
                MediaUtil.deleteMediaID(mediaID);
        }
        
        /// <summary>
        /// A reply is treated as complete when the received bytes end in CRLF and any body announced
        /// by Content-Length has arrived. This also catches CRLFCRLF, which the second test alone
        /// already covers. Headers that are split across reads at a CRLF boundary count as complete
        /// at that point.
        /// </summary>
        protected override bool IsDoneRecvPacket(RecvPacket packet)
        {
            if (packet.RecvLength == 0)
                return false;

            if (packet.RecvLength >= 4 &&
                packet.Buffer[packet.RecvLength - 4].Equals((byte)'\r') &&
                packet.Buffer[packet.RecvLength - 3].Equals((byte)'\n') &&
                packet.Buffer[packet.RecvLength - 2].Equals((byte)'\r') &&
                packet.Buffer[packet.RecvLength - 1].Equals((byte)'\n')
                || packet.RecvLength >= 2 &&
                packet.Buffer[packet.RecvLength - 2].Equals((byte)'\r') &&
                packet.Buffer[packet.RecvLength - 1].Equals((byte)'\n'))
            {
                // Example: if the blank line begins at index 100 and Content-Length is 300, the
                // reply is complete once RecvLength reaches 100 + 4 + 300 = 404.
                string text = System.Text.ASCIIEncoding.ASCII.GetString(packet.Buffer, 0, packet.RecvLength);
                int headerEnd = text.IndexOf("\r\n\r\n");
                if (headerEnd >= 0)
                {
                    int lenPos = text.IndexOf("Content-Length:", 0, headerEnd, StringComparison.OrdinalIgnoreCase);
                    if (lenPos >= 0)
                    {
                        int lineEnd = text.IndexOf("\r\n", lenPos);
                        int contentLength;
                        // 15 is the length of "Content-Length:". A value that does not parse is
                        // treated as no body.
                        if (Int32.TryParse(text.Substring(lenPos + 15, lineEnd - lenPos - 15).Trim(), out contentLength)
                            && packet.RecvLength < headerEnd + 4 + contentLength)
                            return false;
                    }
                }
                // Everything received so far becomes the packet.
                packet.PacketLength = (int)packet.RecvLength;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The request object is created only once the socket is connected, from the connected
        /// address. It uses the constructor that leaves the port out of the URL, and OPTIONS is
        /// sent at once.
        /// </summary>
        public override void OnConnected(int nErrCode, Object state)
        {
            rtspClientReq = new RtspClientRequest( m_strAddress, profileNum, userId, password );
            Request();
        }

        public override void OnDisConnected()
        {
            if (getParamTimer != null)
            {
                // Dispose with a wait handle signals when timer callbacks have finished. Waiting
                // up to 5000 ms keeps a keep-alive send from running after the connection is gone.
                WaitHandle wh = new AutoResetEvent(false);
                getParamTimer.Dispose(wh);
                wh.WaitOne(5000, false);
                wh.Close();
            }
        }

        ///////////
        // Request
        public int Request()
        {
            byte[] Buffer = null;
            SendPacket packet = null;
            
            // The request sent depends only on the current Command, which the last parsed reply
            // set.
            string rtspString = rtspClientReq.GenerateRtspString();

            log.info("RTSP Req From MediaGateway\r\n" + rtspString);
            
            // Requests are plain ASCII text.
            Buffer = System.Text.ASCIIEncoding.ASCII.GetBytes(rtspString);
            packet = new SendPacket(m_Sock, Buffer);
            base.BeginSend(packet, true);

            return 0;
        }

        public override void OnReceived(RecvPacket packet)
        {
            // The whole buffer is decoded as ASCII and parsed as one reply.
            string rtspRes = System.Text.ASCIIEncoding.ASCII.GetString(packet.Buffer);
            log.info( "RTSP Res From cam\r\n" + rtspRes );            
            ParseResponse(rtspRes);
        }

        /// <summary>
        /// Chooses what follows a reply. GET_PARAMETER starts the keep-alive and reports the
        /// multicast info once. TEARDOWN sends nothing more. Any other state sends the command that
        /// Command now holds, which is the same one again after a first 401.
        /// </summary>
        public void ParseResponse(string rtspRes)
        {
            rtspClientReq.ParseResponse( rtspRes );

            if( rtspClientReq.Command == RTSP_COMMAND.GET_PARAMETER )
            {
                if (true == timerStart)
                    return;

                // The first tick comes after 5000 ms and then one every 5000 ms. Each tick calls
                // Request on a thread-pool thread.
                getParamTimer = new Timer(new TimerCallback(OnTimer_SendGetParameter), this, 5000, 5000);
                if( getParamTimer != null )
                {
                    SendMulticastInfo();
                }
            }
            else if( rtspClientReq.Command == RTSP_COMMAND.TEARDOWN )
            {
            }
            else
            {
                // Also reached after a non-200 reply, which resends the same command with the new
                // CSeq.
                Request();
            }
        }

        /// <summary>
        /// Stops the keep-alive before switching to TEARDOWN, so no timer callback sends at the
        /// same time as the TEARDOWN request.
        /// </summary>
        public void TearDown()
        {
            if (getParamTimer != null)
            {
                WaitHandle wh = new AutoResetEvent(false);
                getParamTimer.Dispose(wh);
                wh.WaitOne(5000, false);
                wh.Dispose();
            }

            log.debugf("TEARDOWN Uuid({0}) MediaID({1}) Profile({2})", Uuid, mediaID, profileNum);
            rtspClientReq.setTeardown();
            Request();
        }

        /// <summary>
        /// Reports the stream's receive addresses as an EVT_ADD_VIDEO_MULTICAST event. The video
        /// channel supplies the IP and first port, and the audio channel supplies the second port.
        /// Without channels, only the IDs and profile are filled in.
        /// </summary>
        public void SendMulticastInfo()
        {
            EventObj evtobj = new EventObj(EVENT_TYPE.EVT_ADD_VIDEO_MULTICAST);
            evtobj.m_Uuid = Uuid;
            MulticastInfo multicastInfoData = new MulticastInfo();
            multicastInfoData.Uuid = Uuid;
            multicastInfoData.m_nProfile = profileNum;
            multicastInfoData.m_nMediaID = mediaID;
            if (rtspClientReq.channelList.Count != 0)
            {
                foreach (RtspChannel channel in rtspClientReq.channelList)
                {
                    if (channel.channelType == RTSP_CHANNEL_TYPE.RTSP_VIDEO)
                    {
                        multicastInfoData.m_nMulticastPort = channel.portNumber;
                        multicastInfoData.m_strMulticastIP = channel.ipAddress;
                    }
                    if (channel.channelType == RTSP_CHANNEL_TYPE.RTSP_AUDIO)
                    {
                        multicastInfoData.m_nMulticastPort2 = channel.portNumber;
                    }
                }
            }

            // The media ID goes both in m_nParam and in the data, and tcpSessID marks which client
            // asked for the stream.
            evtobj.m_nParam = mediaID;
            evtobj.m_lstData.Add(multicastInfoData);
            evtobj.m_nSessID = tcpSessID;

            D_OnEvent(evtobj);

            timerStart = true;
        }
        /// <summary>
        /// Timer callback. It sends whatever Command holds, normally GET_PARAMETER.
        /// </summary>
        private void OnTimer_SendGetParameter(Object state)
        {
            this.Request();
        }

        public override void     OnSent(SendPacket packet)
        {
        }

        public override void    OnBlockSendBuffer()
        {
        }

        public void DisConnect()
        {
            Close();
        }

        private int SendEx(SendPacket packet)
        {
            return 0;
        }

        public int SendPacket(Byte[] btPacket)
        {
            return 0;
        }

        public override void SetMaxSendQueueSize()
        {
            // Sets the base class's queue limit to 15 * 1024 = 15360.
            m_nMaxQueueCount = 15 * 1024L;
        }

        public STREAM_TYPE nSessType
        {
            get
            {
                return (STREAM_TYPE)(ushort)m_nSessType;
            }
            set
            {
                m_nSessType = (uint)value;
            }
        }

        public uint nMediaID
        { get { return mediaID; } }
        public uint Profile
        { get { return profileNum; } }
    }

    /// <summary>
    /// Connects the media service framework to the RTSP sessions. Open and close requests go to
    /// SessionCenter, and responses and events, including the multicast event that sessions raise,
    /// are passed up to the system manager given to the constructor.
    /// </summary>
    public class RtspClientMan : BaseMan
    {
        private SessionCenter m_SessCenter;
        private BaseMan m_sysMan;

        public RtspClientMan(BaseMan sysMan)
        {
            this.m_sysMan = sysMan;
            // The delegate passed here is what every session calls, so its events reach
            // m_sysMan.OnEvent.
            m_SessCenter = new SessionCenter(new DeleOnEvent(OnEvent));
        }

        /// <summary>
        /// The finalizer only marks the service stopped through ServiceStop.
        /// </summary>
        ~RtspClientMan()
        {
            Release();
        }

        public void Release()
        {
            ServiceStop();
        }

        public override int ServiceStart()
        {
            m_nStatus = SERVICE_STATUS.SVC_ST_START;
            return 0;
        }

        public override int ServiceStop()
        {
            m_nStatus = SERVICE_STATUS.SVC_ST_STOP;
            return 0;
        }

        public override int   AcceptInput(IManInput Input)
        {
            return 0;
        }

        /// <summary>
        /// Only MEDIA_OPEN and MEDIA_CLOSE are handled. Any other command returns 0 without a
        /// response.
        /// </summary>
        public override int    Request(ref RequestObj ReqObj)
        {
            switch (ReqObj.m_nCommand)
            {
                case REQ_TYPE.REQ_TYPE_MEDIA_OPEN:
                    return Req_MediaOpen(ReqObj);

                case REQ_TYPE.REQ_TYPE_MEDIA_CLOSE:
                    return Req_MediaClose(ReqObj);
            }
            return 0;
        }

        public override int OnResponseEx(RequestObj ResObj)
        {
            return m_sysMan.OnResponse(ResObj);
        }

        public override int OnResponse(RequestObj ResObj)
        {
            return m_sysMan.OnResponse(ResObj);
        }
        public override int OnEvent(EventObj EvtObj)
        {
            return m_sysMan.OnEvent(EvtObj);
        }
        // 미디어 오픈명령
        private int Req_MediaOpen( RequestObj ReqObj )
        {
            // The response goes out right away and does not wait for the RTSP exchange. The
            // multicast details follow later as an event.
            if (!m_SessCenter.AddSession( ReqObj ))
                ReqObj.m_nResCode = RES_CODE.UNIT_ID_NOT_FOUND;
            OnResponse(ReqObj);

            return 0;
        }
        /// <summary>
        /// The first data item must be a MediaReq holding the media ID from the open. An unknown ID
        /// still gets a response.
        /// </summary>
        private int Req_MediaClose( RequestObj ReqObj )
        {
            // 미디어 명령 종료
            MediaReq reqMedia = (MediaReq) ReqObj.m_lstData[0];
            m_SessCenter.TeardownSession( reqMedia.m_nMediaID );

            OnResponse(ReqObj);

            return 0;
        }
        private int Res_MediaOpen( RequestObj ResObj )
        {
            return OnResponse(ResObj);            
        }

        /// <summary>
        /// True when a session with this media ID is in the session list.
        /// </summary>
        public bool ContainMediaID(uint mid)
        {
            if (m_SessCenter.GetSession(mid) != null)
                return true;

            return false;
        }
    }
}
