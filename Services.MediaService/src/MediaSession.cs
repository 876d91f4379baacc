/*
 * Runs the client side of one network session to a media service. It splits incoming bytes into
 * header-plus-body packets, logs in after connecting, and decodes control, login, media-frame and
 * generic messages. The results go to the response, event and media callbacks passed to the
 * constructor. Connect marks the session as connecting, and OnConnected, called back with the
 * result, sends a binary login when the domain version is "2.10.5" and a JSON digest login
 * otherwise. The login reply handled in OnReceived marks the session connected and releases
 * CheckLogInStatus. sessionStatus and the three wait handles are shared by callbacks and
 * caller-facing methods: STAT_INIT stops automatic reconnects, and Dispose signals exitEvent so a
 * pending ReConnect gives up.
 */
using System;
using RENSATO.SSM.Libraries.Network;


namespace Services.MediaService
{
	/// <summary>
	/// Builds on BaseSession, using its session type, uuid, session ID, parent session ID, address,
	/// port and send/close methods. Key names each instance by session type and uuid.
	/// </summary>
	internal class MediaSession : RENSATO.SSM.Libraries.Network.BaseSession
	{
		private static readonly Library.Logger.Logger	logger = Library.Logger.LogConfig.GET(typeof(MediaSession));

		/// <summary>
		/// Sent as ClientType in every login and logout digest; set only through SetLogInInfo.
		/// </summary>
		private RENSATO.SSM.Libraries.DataStructure.MODEL_TYPE modelType;

		/// <summary>
		/// Moves between three states: STAT_CONNECTING (set by Connect and ReConnect),
		/// STAT_CONNECTED (set when a login reply succeeds) and STAT_INIT (set by DisConnect).
		/// While it is STAT_INIT, connect failures and disconnects do not trigger ReConnect. It is
		/// read and written from several callbacks without a lock.
		/// </summary>
		private SESSION_STAT						sessionStatus;		//	ЗбЕБ МММЧ ЛѓХТ

		/// <summary>
		/// Signalled only by Dispose. ReConnect waits on it for three seconds, so a signal makes a
		/// pending reconnect return an error instead of dialing again.
		/// </summary>
		private System.Threading.ManualResetEvent	exitEvent = null;	//	ЗЮБз ОЦПє ИЖФЁДТ EventПы

		/// <summary>
		/// Reset by Connect, set by a successful login reply in OnReceived, and awaited for up to
		/// five seconds by CheckLogInStatus.
		/// </summary>
		private System.Threading.ManualResetEvent	logInEvent = null;	//	ЗЮБз ПилП ИЖФЁДТ EventПы

		/// <summary>
		/// Stays null until DisConnect creates a fresh one just before sending the logout request.
		/// OnReceived sets it when a command-4 packet arrives, which ends DisConnect's five-second
		/// wait early.
		/// </summary>
		private System.Threading.ManualResetEvent	logoutEvent = null; //  ЗЮБз ОЦПє ЙоРЛЖЇ КИГЛДТ EventПы

		/// <summary>
		/// Receives login responses that need the owner's action, and every RequestObj decoded by
		/// the generic unmarshal path in OnReceived.
		/// </summary>
		private RENSATO.SSM.Libraries.DataStructure.IManager.DeleOnResponse D_OnResponse;
		private RENSATO.SSM.Libraries.DataStructure.IManager.DeleOnEvent	D_OnEvent;
		/// <summary>
		/// Receives each decoded MediaObj, from both the extended media-command path and the
		/// generic unmarshal path.
		/// </summary>
		private RENSATO.SSM.Libraries.DataStructure.IManager.DeleOnMedia	D_OnMedia;

		/// <summary>
		/// Set only through SetSessionEvent. Fire_OnConnected is invoked on every connect result,
		/// failed or not.
		/// </summary>
		private DeleOnConnected			Fire_OnConnected;
		/// <summary>
		/// When this handler is set, OnDisConnected calls it in place of the automatic ReConnect.
		/// </summary>
		private DeleOnDisConnected		Fire_OnDisConnected;

        /// <summary>
        /// Parsed with new Guid(...) by both digest builders, so it must hold valid Guid text
        /// before a login or logout request is built.
        /// </summary>
        string domainGuid = "";
        /// <summary>
        /// The exact value "2.10.5" switches the session to the binary control login and to the
        /// v2105 media header layout; any other value uses the JSON login and the current media
        /// header.
        /// </summary>
        string domainVersion = "";

        /// <summary>
        /// Stores the session type and uuid in the base fields and creates the exit and login wait
        /// handles. logoutEvent is not created here; DisConnect creates it.
        /// </summary>
        public MediaSession(SESSION_TYPE nSessType, System.Guid mg_uuid,
									RENSATO.SSM.Libraries.DataStructure.IManager.DeleOnResponse _OnResponse,
									RENSATO.SSM.Libraries.DataStructure.IManager.DeleOnEvent	_OnEvent,
									RENSATO.SSM.Libraries.DataStructure.IManager.DeleOnMedia	_OnMedia)
		{
			this.m_nSessType = (ushort)nSessType;
			this.m_Uuid = mg_uuid;

			exitEvent = new System.Threading.ManualResetEvent(false);
			logInEvent = new System.Threading.ManualResetEvent(false);

			this.D_OnResponse = _OnResponse;
			this.D_OnEvent = _OnEvent;
			this.D_OnMedia = _OnMedia;
		}

		/// <summary>
		/// Drops the callback references when the object is finalized. The wait handles are not
		/// touched here; only Dispose closes them.
		/// </summary>
		~MediaSession()
		{
			if (D_OnResponse != null)
			{
				D_OnResponse = null;
			}

			if (D_OnEvent != null)
			{
				D_OnEvent = null;
			}

			if (D_OnMedia != null)
			{
				D_OnMedia = null;
			}

			if (Fire_OnConnected != null)
			{
				Fire_OnConnected = null;
			}

			if (Fire_OnDisConnected != null)
			{
				Fire_OnDisConnected = null;
			}
		}

		/// <summary>
		/// Runs the teardown in a fixed order, then clears every callback so no further
		/// notifications leave this object.
		/// </summary>
		public override void Dispose()
		{
			// exitEvent is signalled before base.Dispose so that a ReConnect started from a
			// disconnect callback during teardown sees the exit signal and does not dial again.
			// After the handle is disposed and nulled below, a later ReConnect hits an exception,
			// which its catch turns into UNKNOWN_ERROR.
			if (exitEvent != null)
			{
				exitEvent.Set();
			}

			base.Dispose();

			if (logInEvent != null)
			{
				logInEvent.Dispose();
			}
			// Nulling the fields lets the null checks in OnReceived, DisConnect and
			// CheckLogInStatus skip handles that were already disposed.
			logInEvent = null;

			if (logoutEvent != null)
			{
				logoutEvent.Dispose();
			}
			logoutEvent = null;

			if (exitEvent != null)
			{
				exitEvent.Dispose();
			}
			exitEvent = null;

			if (D_OnResponse != null)
			{
				D_OnResponse = null;
			}

			if (D_OnEvent != null)
			{
				D_OnEvent = null;
			}

			if (D_OnMedia != null)
			{
				D_OnMedia = null;
			}

			if (Fire_OnConnected != null)
			{
				Fire_OnConnected = null;
			}

			if (Fire_OnDisConnected != null)
			{
				Fire_OnDisConnected = null;
			}
		}

		/// <summary>
		/// Reads a 4-byte little-endian integer. On a big-endian host the bytes are reversed in
		/// place first, which changes the caller's array. Example: bytes 10 00 00 00 give 16 on
		/// either kind of host. The array must hold at least four bytes.
		/// </summary>
		public static int GetXmlLength(byte[] bXmlLength)
		{
			if (System.BitConverter.IsLittleEndian != true)
			{
				System.Array.Reverse(bXmlLength);
			}

			return System.BitConverter.ToInt32(bXmlLength, 0);
		}

		/// <summary>
		/// Must be called before a connection completes. OnConnected reads domainVersion to choose
		/// the login format, and the digest builders parse domainGuid as a Guid.
		/// </summary>
		public void SetLogInInfo(string domainGuid, string domainVersion, RENSATO.SSM.Libraries.DataStructure.MODEL_TYPE modelType)
		{

			// string.Copy yields separate string instances from the caller's arguments.
			this.domainGuid = string.Copy(domainGuid);
			this.domainVersion = string.Copy(domainVersion);
			this.modelType = modelType;
		}

		/// <summary>
		/// MediaServiceПЁ СЂМгЧбДй.
		/// </summary>
		/// <param name="strAddress">ServiceАЁ НЧЧрСп РЮ IPДТ IPv4ИИ СіПТ</param>
		/// <param name="nPort">Service Port</param>
		public int Connect(string strAddress, ushort nPort, ushort nSSLPort)
		{
			// Only starts the connection; the login is sent later from OnConnected, and
			// CheckLogInStatus reports whether it succeeded.
			logger.Debug(string.Format("[LOG] MediaSession.Connect() [IP:Port({0}:{1}), MgUUID({2})]", strAddress, nPort, m_Uuid));

			if (strAddress.Length == 0 || strAddress == "0.0.0.0" || strAddress == "") {
				logger.Debug(string.Format("[ERR] MediaSession.Connect() [IP:Port({0}:{1}), MgUUID({2})] : Invalid IP Address", strAddress, nPort, m_Uuid));
			}

			// Setting STAT_CONNECTING and resetting logInEvent together makes CheckLogInStatus
			// wait for this attempt's login reply and not react to a signal left over from an
			// earlier login.
			sessionStatus = SESSION_STAT.STAT_CONNECTING;
			logInEvent.Reset();

			return base.Connect(strAddress, nPort, nSSLPort, null);
		}

		/// <summary>
		/// With logoutMedia true and the socket connected, it sends a JSON logout and waits up to
		/// five seconds for a command-4 reply before closing. With false, it closes at once.
		/// </summary>
		public void DisConnect(bool logoutMedia = true)
		{
			logger.Debug(string.Format("[LOG] MediaSession.DisConnect() [IP:Port({0}:{1}), MgUUID({2})] SID({3}) PSID({4})", this.strAddress, this.nPort, m_Uuid, this.nSessID, this.nParentSessID));

			// Setting STAT_INIT before closing keeps OnConnected and OnDisConnected from starting
			// a ReConnect for this deliberate disconnect.
			sessionStatus = SESSION_STAT.STAT_INIT;

			if (IsConnected & logoutMedia) {
                // A fresh unsignalled handle per call keeps a signal from an earlier logout from
                // ending this wait early. It must exist before the request is sent so a quick
                // reply has something to set.
                logoutEvent = new System.Threading.ManualResetEvent(false);

                Req_LogOutMedia();

                // Dispose on another thread can dispose the handle during the wait. The resulting
                // ObjectDisposedException is logged, and the close below still runs.
                try {
                    if (logoutEvent != null) {
                        logoutEvent.WaitOne(1000 * 5);		//	LogOut ПЯЗс НУБюСі БтДйИЎДТ АЭРИЗЮ КИРМЧбДй.
                    }
                } catch (ObjectDisposedException exitEx) {
                    logger.Debug((string.Format("[EXCEPTION] MediaSession.DisConnect() : " + exitEx.Message)));
                }
            }

            // Close runs after the wait whether the logout reply arrived, timed out, or the logout
            // was skipped.
            Close();
		}

		/// <summary>
		/// Reconnects to the address, port and SSL port stored in the base by the last connect.
		/// OnConnected (after a failed attempt) and OnDisConnected (with no handler set) call it
		/// while the status is not STAT_INIT.
		/// </summary>
		public int ReConnect()
		{
			try {
				logger.Debug(string.Format("[LOG] MediaSession.Reconnct[IP({0}:{1}), ProtocolType({2}), MgUUID({3})]", m_strAddress, base.GetConnectPort(), m_nPtclType, m_Uuid));

				// This three-second wait spaces out reconnect attempts. It returns true only when
				// Dispose has signalled exitEvent, and then no attempt is made.
				if (exitEvent.WaitOne(3 * 1000, false) == true) {
					return (int)BaseObj.ERR_CODE.UNKNOWN_ERROR;
				}

				sessionStatus = SESSION_STAT.STAT_CONNECTING;

				// Without a stored address there is nothing to dial, so an error is returned and
				// the status stays STAT_CONNECTING.
				if (base.strAddress == null || base.strAddress == "") {
					logger.Debug(string.Format("[EXCEPTION] MediaSession.Reconnct[IP({0}:{1}), ProtocolType({2}), MgUUID({3})] : {4}", m_strAddress, base.GetConnectPort(), m_nPtclType, m_Uuid, "strAddress is empty"));
					return (int)BaseObj.ERR_CODE.UNKNOWN_ERROR;
				}

				return base.Connect(base.strAddress, base.nPort, base.nSSLPort, null);
			} catch (Exception exitEx) {
				logger.Debug((string.Format("[EXCEPTION] MediaSession.Reconnct[IP({0}:{1}), ProtocolType({2}), MgUUID({3})] : {4}", m_strAddress, base.GetConnectPort(), m_nPtclType, m_Uuid, exitEx.Message)));
			}

			return (int)BaseObj.ERR_CODE.UNKNOWN_ERROR;
		}

		/// <summary>
		/// Decides whether the bytes received so far form one complete packet: a fixed-size header,
		/// then header.nBodySize body bytes. It returns false while more bytes are needed, and on a
		/// bad delimiter it closes the connection.
		/// </summary>
		protected override bool IsDoneRecvPacket(RENSATO.SSM.Libraries.Network.RecvPacket packet)
		{
			int nHeadetLength = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET));

			// Until the whole header has arrived, neither the delimiter nor the body size can be
			// read.
			if (packet.RecvLength < nHeadetLength) {
				return false;
			}

			try {
				RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET header = RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET.Read_BytesToHeader(packet.Buffer);

				// Every valid header begins with the delimiter bytes 'T', 'S', 'M', 0. Any other
				// start means the stream is out of step, so the connection is closed and nothing
				// is parsed.
				if (header.delimeter[0] != (byte)'T' || header.delimeter[1] != (byte)'S' || header.delimeter[2] != (byte)'M' || header.delimeter[3] != (byte)0) {
					logger.Debug(string.Format("[LOG] MediaSession.IsDoneRecvPacket() [IP:Port({0}:{1}), MgUUID({2})] : Close by Error delimeter", this.strAddress, this.nPort, m_Uuid));
					Close();
					return false;
				}

				// Example: with header size H, nBodySize 1000 and H+400 bytes received, this
				// returns false and raises packet.Length to H+1000 if it was smaller. Once H+1000
				// bytes are in, PacketLength becomes H+1000 and the method returns true.
				if (packet.RecvLength < (nHeadetLength + header.nBodySize)) {
					if (packet.Length < (nHeadetLength + header.nBodySize)) {
						packet.Length = nHeadetLength + header.nBodySize;
					}

					return false;
				}

				packet.PacketLength = nHeadetLength + header.nBodySize;

				return true;
			} catch (Exception exitEx) {
				System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.IsDoneRecvPacket " + exitEx.Message);
				return false;
			}
		}

		//	ХААсПЁ ЙЋЛчШФ СЂМгПЯЗс	-	ХЌЖѓРЬО№ЦЎРЮ АцПь И№ЕЈИЎНКЦЎ РќМлРЛ РЇЧи Login(CMD 0x30)ИоНУСі РќМлЧЯАэ ЗкОїНУ БИЕЖЧбДй.
		public override void OnConnected(int nErrCode, object state)
		{
			logger.Debug(string.Format("[LOG] MediaSession.OnConnected() [IP:Port({0}:{1}), MgUUID({2}), ErrorCode({3})]", this.strAddress, this.nPort, m_Uuid, nErrCode));

			if (nErrCode != (int)BaseObj.ERR_CODE.NO_ERROR) {
				if (sessionStatus != SESSION_STAT.STAT_INIT) {
					ReConnect();
				}
			} else {
                // 1024 * 256 = 262,144 bytes for the send buffer and the same for the receive
                // buffer.
                nSendSockBufferSize = 1024 * 256;
				nRecvSockBufferSize = 1024 * 256;

				// Version "2.10.5" gets the fixed binary CTRL login, whose reply comes back as
				// command 3 with body type PKT_TYPE_CTRL. Every other version gets the JSON digest
				// login, answered as command 3 with body type PKT_TYPE_PROTOCOL.
				if (domainVersion == "2.10.5") {
					Req_LoginMedia_Old();

				} else {
					Req_LoginMedia();
				}
            }

			if (Fire_OnConnected != null) {
				Fire_OnConnected(nErrCode, this);
			}
		}

		//	ЕЅРЬХЭ РќМл ПЯЗс
		public override void OnDisConnected()
		{
			if (Fire_OnDisConnected != null) {
				Fire_OnDisConnected(this);
			} else {
				if (sessionStatus != SESSION_STAT.STAT_INIT) {
					ReConnect();
				}
			}
		}

		/// <summary>
		/// Returns true only when the status is STAT_CONNECTED. If a login is still in progress it
		/// first blocks for up to five seconds on logInEvent; from any other state it returns at
		/// once.
		/// </summary>
		public bool CheckLogInStatus()
		{
			try {
				// Only STAT_CONNECTING waits. STAT_INIT returns false at once, and STAT_CONNECTED
				// returns true at once.
				switch (sessionStatus) {
					case SESSION_STAT.STAT_CONNECTING: {
						logInEvent.WaitOne(1000 * 5);		//	ЗЮБз ПЯЗсБюСі РгНУЗЮ ДыБтЧбДй.
						break;
					}
				}
			} catch (ObjectDisposedException exitEx) {
				logger.Debug((string.Format("[EXCEPTION] MediaSession.CheckLogInStatus() : " + exitEx.Message)));
			}

			//	ЗЮБз ЛѓХТАЁ ЗЮБз ПЯЗс ЛѓХТАЁ ОЦДЯИщ false ИЎХЯ
			if (sessionStatus != SESSION_STAT.STAT_CONNECTED) {
				return false;
			}

			return true;
		}

        /// <summary>
        /// MS (Service) РЬЙЬСіИИ ЙоДТЦФЦЎ
        /// </summary>
        /// <param name="packet">MSПЁМ­ ЙоДТ ЦаХЖ</param>
        public override void OnReceived(RENSATO.SSM.Libraries.Network.RecvPacket packet)
		{
			try {
				byte[] buffer = packet.Buffer;

				// Offsets below assume the buffer starts with a header of nHeadetLen bytes
				// followed by header.nBodySize body bytes, the packet shape that IsDoneRecvPacket
				// measures.
				int nHeadetLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET));
				// The header is copied into unmanaged memory and marshalled back into a struct,
				// then the memory is freed. The same pattern is used for every fixed-layout struct
				// in this method.
				IntPtr AllocMemPNT = System.Runtime.InteropServices.Marshal.AllocHGlobal(nHeadetLen);
				System.Runtime.InteropServices.Marshal.Copy(buffer, 0, AllocMemPNT, nHeadetLen);

				RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET header = (RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET)System.Runtime.InteropServices.Marshal.PtrToStructure(AllocMemPNT, typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET));
				System.Runtime.InteropServices.Marshal.FreeHGlobal(AllocMemPNT);

				if (header.nBodyType == RENSATO.SSM.Libraries.DataStructure.Network.CS_PACKET_TYPE.PKT_TYPE_CTRL) {
					// This is the reply to the binary login sent for version "2.10.5".
					if (header.nCommand == 3) { // 1.0ЙіРќ ЗЮБзРЮ ИоНУСіРЯЖЇ 
						Int32 nBodyLength = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_LOGIN_PACKET));

						// A body that is not exactly one CS_LOGIN_PACKET is ignored without
						// logging, and the session stays in its current status.
						if (nBodyLength != header.nBodySize) {
							return;
						}

						AllocMemPNT = System.Runtime.InteropServices.Marshal.AllocHGlobal(nBodyLength);
						System.Runtime.InteropServices.Marshal.Copy(buffer, nHeadetLen, AllocMemPNT, nBodyLength);

						RENSATO.SSM.Libraries.DataStructure.Network.CS_LOGIN_PACKET tmpReqLogIn = (RENSATO.SSM.Libraries.DataStructure.Network.CS_LOGIN_PACKET)System.Runtime.InteropServices.Marshal.PtrToStructure(AllocMemPNT, typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_LOGIN_PACKET));
						System.Runtime.InteropServices.Marshal.FreeHGlobal(AllocMemPNT);

						RENSATO.SSM.Libraries.DataStructure.Control.LogInMedia pLogInMedia = new RENSATO.SSM.Libraries.DataStructure.Control.LogInMedia();
						pLogInMedia.Uuid = m_Uuid;
						pLogInMedia.m_strID = tmpReqLogIn.strID;
						pLogInMedia.m_strPassword = tmpReqLogIn.strPassword;
						pLogInMedia.m_nSessType = (RENSATO.SSM.Libraries.DataStructure.STREAM_TYPE)tmpReqLogIn.nSessType;
						pLogInMedia.m_nParentSessID = tmpReqLogIn.nParentSessID;

						RequestObj ReqObj = new RequestObj(RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.MEDIA_LOGIN);
						ReqObj.m_nSeqID = header.nSeqID;
						ReqObj.m_nSessID = m_nSessID;
						ReqObj.m_nResCode = (RENSATO.SSM.Libraries.DataStructure.RES_CODE)header.nResCode;
						ReqObj.m_lstData.Add(pLogInMedia);

						// The status becomes STAT_CONNECTED before the handle is set, so a
						// CheckLogInStatus woken by the signal reads the connected status.
						sessionStatus = SESSION_STAT.STAT_CONNECTED;

						if (logInEvent != null) {
							logInEvent.Set();
						}

						logger.Debug(string.Format("[INFO] **2** MediaSession Login Success SessionType({0}) IP({1}), Port({2}), SID({3}), PSID({4}) ", pLogInMedia.m_nSessType, this.strAddress, this.nPort, this.nSessID, this.nParentSessID));
					} else if (header.nCommand == 4) { // ЗЮБзОЦПє
						if (logoutEvent != null) {
							logoutEvent.Set();
						}
					}
				} else if (header.nBodyType == RENSATO.SSM.Libraries.DataStructure.Network.CS_PACKET_TYPE.PKT_TYPE_MEDIA_EXTCMD) {
					// The domain version picks the media header layout. Only the non-v2105 layout
					// carries device UTC time for video frames and an object ID for user data.
					if (domainVersion == "2.10.5") {
						Int32 nMediaHeaderPacketLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_MEDIA_HEADER_PACKET_v2105));

						AllocMemPNT = System.Runtime.InteropServices.Marshal.AllocHGlobal(nMediaHeaderPacketLen);
						System.Runtime.InteropServices.Marshal.Copy(buffer, nHeadetLen, AllocMemPNT, nMediaHeaderPacketLen);

						RENSATO.SSM.Libraries.DataStructure.Network.CS_MEDIA_HEADER_PACKET_v2105 tmpMpacket2105 = (RENSATO.SSM.Libraries.DataStructure.Network.CS_MEDIA_HEADER_PACKET_v2105)System.Runtime.InteropServices.Marshal.PtrToStructure(AllocMemPNT, typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_MEDIA_HEADER_PACKET_v2105));
						System.Runtime.InteropServices.Marshal.FreeHGlobal(AllocMemPNT);

						// Drops video frames whose width times height is over 36,000,000 pixels.
						// Example: 8000 x 4500 = 36,000,000 passes, and 8000 x 4501 = 36,008,000
						// is dropped.
						if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.VIDEO_STREAM && tmpMpacket2105.nWidth * tmpMpacket2105.nHeight > 36000000) {
							System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.OnReceived : Wrong Video Frame Width: " + tmpMpacket2105.nWidth.ToString() + " / Wrong Video Frame Height: " + tmpMpacket2105.nHeight.ToString());
							return;
						}

						//#. БтСИ ХЌЖѓРЬО№ЦЎАЁ GIS ЙЎСІ АЩАэ ЕЕХЗРЬ ЕЧЙЧЗЮ ТЪ РЛДѕ ЙЎСІ ЙцСіИІ РЇЧиМ­ ИИЕъ
						if (header.nBodySize >= 6553600) {
							System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.OnReceived : too big Frame size: " + header.nBodySize.ToString());
							return;
						}

						MediaObj MediaObj = new MediaObj();
						BaseFrame baseFrame = null;

						// The MediaObj takes its session ID from the packet header and its stream
						// identity from the media header.
						MediaObj.m_nSessID = header.nSessID;
						MediaObj.m_nMediaID = tmpMpacket2105.nMediaID;
						MediaObj.m_nMediaControlID = tmpMpacket2105.nMediaCtrlSeqID;
						MediaObj.m_Uuid = tmpMpacket2105.uuid;
						MediaObj.m_nStreamType = tmpMpacket2105.nStreamType;
						MediaObj.m_nViewMode = tmpMpacket2105.nViewMode;

						// The media type decides the frame class. Video, upgrade, statistics,
						// custom, license, sensor-event, link and IR-sensor streams become
						// VideoFrame objects; audio and back-channel audio become AudioFrame
						// objects; GIS, user, QMD and user-data types become MetaFrame objects. A
						// type that matches no branch leaves baseFrame null, which skips the
						// payload copy below.
						if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.VIDEO_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame();

							baseFrame.m_nSequence = tmpMpacket2105.nSequence;
							baseFrame.m_tRecTime = tmpMpacket2105.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket2105.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket2105.nCodecType;

							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_nFrameType = tmpMpacket2105.nFrameType;
							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_nFrameRate = tmpMpacket2105.nFrameRate;
							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_nWidth = (ushort)tmpMpacket2105.nWidth;
							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_nHeight = (ushort)tmpMpacket2105.nHeight;
							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_bATCEnable = (tmpMpacket2105.nATCEnable == 1 ? true : false);
						} else if ((tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.AUDIO_STREAM) || (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.AUDIO_BACKCHANNEL_STREAM)) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.AudioFrame();

							// Back-channel audio shares the AudioFrame class and is told apart
							// only by this frame-type setting.
							if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.AUDIO_BACKCHANNEL_STREAM) {
								((RENSATO.SSM.Libraries.DataStructure.AudioFrame)baseFrame).SetFrameType(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.AUDIO_BACKCHANNEL_STREAM);
							}

							baseFrame.m_nSequence = tmpMpacket2105.nSequence;
							baseFrame.m_tRecTime = tmpMpacket2105.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket2105.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket2105.nCodecType;

							((RENSATO.SSM.Libraries.DataStructure.AudioFrame)baseFrame).m_nChannel = tmpMpacket2105.nChannel;
							((RENSATO.SSM.Libraries.DataStructure.AudioFrame)baseFrame).m_nSampling = tmpMpacket2105.nSampling;
							((RENSATO.SSM.Libraries.DataStructure.AudioFrame)baseFrame).m_nBits = tmpMpacket2105.nBits;
						} else if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.UPGRADE_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.UPGRADE_STREAM);

							baseFrame.m_nSequence = tmpMpacket2105.nSequence;
							baseFrame.m_tRecTime = tmpMpacket2105.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket2105.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket2105.nCodecType;
						} else if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.STATISTICS_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.STATISTICS_STREAM);

							baseFrame.m_nSequence = tmpMpacket2105.nSequence;
							baseFrame.m_tRecTime = tmpMpacket2105.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket2105.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket2105.nCodecType;
						} else if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.CUSTOM_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.CUSTOM_STREAM);

							baseFrame.m_nSequence = tmpMpacket2105.nSequence;
							baseFrame.m_tRecTime = tmpMpacket2105.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket2105.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket2105.nCodecType;
						} else if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.LICENSE_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.LICENSE_STREAM);

							baseFrame.m_nSequence = tmpMpacket2105.nSequence;
							baseFrame.m_tRecTime = tmpMpacket2105.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket2105.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket2105.nCodecType;
						} else if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.SENSOR_EVENT_STREAM) {
							// Sensor-event and IR-sensor frames copy no timing fields from the
							// media header.
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.SENSOR_EVENT_STREAM);
						} else if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.LINK_STREAM)  //  #.LINK
                        {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.LINK_STREAM);
							baseFrame.m_tRecTime = tmpMpacket2105.tRecTime;
                        } else if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.IR_SENSOR_STREAM)    // #.IR Sensor
                        {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.IR_SENSOR_STREAM);
						} else if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.GIS_META_DATA ||
									tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.USER_META_DATA ||
									tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.USER_QMD_META_DATA) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.MetaFrame(tmpMpacket2105.nMediaType);

							baseFrame.m_nSequence = tmpMpacket2105.nSequence;
							baseFrame.m_tRecTime = tmpMpacket2105.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket2105.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket2105.nCodecType;
						} else if (tmpMpacket2105.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.USER_DATA)  //  #. 2021.11.04 User_Data_Стбз
                        {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.MetaFrame(tmpMpacket2105.nMediaType);

							baseFrame.m_nSequence = tmpMpacket2105.nSequence;
							baseFrame.m_tRecTime = tmpMpacket2105.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket2105.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket2105.nCodecType;
						}

						// Every VideoFrame subtype, including the non-video stream types created
						// above, carries the media header's error code.
						if (baseFrame != null && baseFrame is RENSATO.SSM.Libraries.DataStructure.VideoFrame) {
							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_MediaError = tmpMpacket2105.nErrorCode;
						}

						// With no XML extension, the whole body after the media header is frame
						// payload. Example: nBodySize 5000 and a 100-byte media header give a
						// 4900-byte frame.
						if (tmpMpacket2105.nXmlExtPktLen == 0) {
							if (baseFrame != null && (header.nBodySize - nMediaHeaderPacketLen) > 0) {
								baseFrame.m_btFrame = new Byte[header.nBodySize - nMediaHeaderPacketLen];
								System.Buffer.BlockCopy(buffer, nHeadetLen + nMediaHeaderPacketLen, baseFrame.m_btFrame, 0, baseFrame.nLength);
							}
						} else {
							// With an extension, the body is laid out as media header, a 4-byte
							// little-endian length L, L bytes of metadata, and then the frame
							// payload.
							byte[] bLength = new byte[4];
							System.Buffer.BlockCopy(buffer, nHeadetLen + nMediaHeaderPacketLen, bLength, 0, 4);
							int nXmlExtPacketLength = MediaSession.GetXmlLength(bLength);

							// L must fit in the body after the media header and the length field.
							// Example: nBodySize 5000 and a 100-byte media header allow L from 0
							// to 4896. A larger or negative L drops the whole packet.
							if (nXmlExtPacketLength < 0 || nXmlExtPacketLength > header.nBodySize - nMediaHeaderPacketLen - bLength.Length) {
								System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.OnReceived : Wrong Xml Ext Length: " + nXmlExtPacketLength.ToString() + " / Body size: " + header.nBodySize.ToString());
								return;
							}

							byte[] m_MetaData = new byte[nXmlExtPacketLength];
							System.Buffer.BlockCopy(buffer, nHeadetLen + nMediaHeaderPacketLen + bLength.Length, m_MetaData, 0, nXmlExtPacketLength);

							string strTest = System.Text.Encoding.ASCII.GetString(m_MetaData);

							if (MediaObj.m_MetaInfo == null) {
								MediaObj.m_MetaInfo = new RENSATO.SSM.Libraries.DataStructure.Control.MetaInfo();
							}

							if (MediaObj.m_MetaInfo.m_btMetaData == null) {
								MediaObj.m_MetaInfo.m_btMetaData = new Byte[m_MetaData.Length];
							}

							// The metadata array is attached to the MediaObj. It is not part of
							// the frame payload.
							MediaObj.m_MetaInfo.m_btMetaData = m_MetaData;

							// Example: nBodySize 5000, media header 100 and L = 200 leave 5000 -
							// (100 + 4 + 200) = 4696 frame bytes, copied from offset nHeadetLen +
							// 304.
							if (baseFrame != null && (header.nBodySize - (nMediaHeaderPacketLen + bLength.Length + m_MetaData.Length)) > 0) {
								baseFrame.m_btFrame = new Byte[header.nBodySize - (nMediaHeaderPacketLen + bLength.Length + m_MetaData.Length)];
								System.Buffer.BlockCopy(buffer, nHeadetLen + nMediaHeaderPacketLen + bLength.Length + m_MetaData.Length, baseFrame.m_btFrame, 0, baseFrame.m_btFrame.Length);
							}
						}

						MediaObj.m_lstFrame.Add(baseFrame);

						// Each packet on this path produces a MediaObj holding one frame entry.
						if (D_OnMedia != null) {
							D_OnMedia(MediaObj);
						}
					} else {
                        // This is the current media header layout. Apart from the fields it adds,
                        // the same size limits, frame construction and payload layout apply as on
                        // the v2105 path.
                        Int32 nMediaHeaderPacketLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_MEDIA_HEADER_PACKET));

                        AllocMemPNT = System.Runtime.InteropServices.Marshal.AllocHGlobal(nMediaHeaderPacketLen);
                        System.Runtime.InteropServices.Marshal.Copy(buffer, nHeadetLen, AllocMemPNT, nMediaHeaderPacketLen);

                        RENSATO.SSM.Libraries.DataStructure.Network.CS_MEDIA_HEADER_PACKET tmpMpacket = (RENSATO.SSM.Libraries.DataStructure.Network.CS_MEDIA_HEADER_PACKET)System.Runtime.InteropServices.Marshal.PtrToStructure(AllocMemPNT, typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_MEDIA_HEADER_PACKET));
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(AllocMemPNT);

                        if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.VIDEO_STREAM && tmpMpacket.nWidth * tmpMpacket.nHeight > 36000000) {
							System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.OnReceived : Wrong Video Frame Width: " + tmpMpacket.nWidth.ToString() + " / Wrong Video Frame Height: " + tmpMpacket.nHeight.ToString());
							return;
						}

						//#. БтСИ ХЌЖѓРЬО№ЦЎАЁ GIS ЙЎСІ АЩАэ ЕЕХЗРЬ ЕЧЙЧЗЮ ТЪ РЛДѕ ЙЎСІ ЙцСіИІ РЇЧиМ­ ИИЕъ
						if (header.nBodySize >= 6553600) {
							System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.OnReceived : too big Frame size: " + header.nBodySize.ToString());
							return;
						}

						MediaObj MediaObj = new MediaObj();
						BaseFrame baseFrame = null;

						MediaObj.m_nSessID = header.nSessID;
						MediaObj.m_nMediaID = tmpMpacket.nMediaID;
						MediaObj.m_nMediaControlID = tmpMpacket.nMediaCtrlSeqID;
						MediaObj.m_Uuid = tmpMpacket.uuid;
						MediaObj.m_nStreamType = tmpMpacket.nStreamType;
						MediaObj.m_nViewMode = tmpMpacket.nViewMode;

						if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.VIDEO_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame();

							baseFrame.m_nSequence = tmpMpacket.nSequence;
							baseFrame.m_tRecTime = tmpMpacket.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket.nCodecType;
							// Device UTC seconds and milliseconds exist only in this layout, and
							// only video frames copy them.
							baseFrame.m_nDeviceUtcTimeSec = tmpMpacket.nDeviceUtcTimeSec;
							baseFrame.m_nDeviceUtcTimeMSec = tmpMpacket.nDeviceUtcTimeMSec;

							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_nFrameType = tmpMpacket.nFrameType;
							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_nFrameRate = tmpMpacket.nFrameRate;
							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_nWidth = (ushort)tmpMpacket.nWidth;
							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_nHeight = (ushort)tmpMpacket.nHeight;
							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_bATCEnable = (tmpMpacket.nATCEnable == 1 ? true : false);
						} else if ((tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.AUDIO_STREAM) || (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.AUDIO_BACKCHANNEL_STREAM)) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.AudioFrame();

							if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.AUDIO_BACKCHANNEL_STREAM) {
								((RENSATO.SSM.Libraries.DataStructure.AudioFrame)baseFrame).SetFrameType(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.AUDIO_BACKCHANNEL_STREAM);
							}

							baseFrame.m_nSequence = tmpMpacket.nSequence;
							baseFrame.m_tRecTime = tmpMpacket.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket.nCodecType;

							((RENSATO.SSM.Libraries.DataStructure.AudioFrame)baseFrame).m_nChannel = tmpMpacket.nChannel;
							((RENSATO.SSM.Libraries.DataStructure.AudioFrame)baseFrame).m_nSampling = tmpMpacket.nSampling;
							((RENSATO.SSM.Libraries.DataStructure.AudioFrame)baseFrame).m_nBits = tmpMpacket.nBits;
						} else if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.UPGRADE_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.UPGRADE_STREAM);

							baseFrame.m_nSequence = tmpMpacket.nSequence;
							baseFrame.m_tRecTime = tmpMpacket.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket.nCodecType;
						} else if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.STATISTICS_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.STATISTICS_STREAM);

							baseFrame.m_nSequence = tmpMpacket.nSequence;
							baseFrame.m_tRecTime = tmpMpacket.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket.nCodecType;
						} else if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.CUSTOM_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.CUSTOM_STREAM);

							baseFrame.m_nSequence = tmpMpacket.nSequence;
							baseFrame.m_tRecTime = tmpMpacket.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket.nCodecType;
						} else if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.LICENSE_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.LICENSE_STREAM);

							baseFrame.m_nSequence = tmpMpacket.nSequence;
							baseFrame.m_tRecTime = tmpMpacket.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket.nCodecType;
						} else if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.SENSOR_EVENT_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.SENSOR_EVENT_STREAM);
						} else if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.LINK_STREAM) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.LINK_STREAM);
							baseFrame.m_tRecTime = tmpMpacket.tRecTime;
                        } else if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.IR_SENSOR_STREAM)
                        {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.VideoFrame(RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.IR_SENSOR_STREAM);
						} else if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.GIS_META_DATA ||
									tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.USER_META_DATA ||
									tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.USER_QMD_META_DATA) {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.MetaFrame(tmpMpacket.nMediaType);

							baseFrame.m_nSequence = tmpMpacket.nSequence;
							baseFrame.m_tRecTime = tmpMpacket.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket.nCodecType;
						} else if (tmpMpacket.nMediaType == RENSATO.SSM.Libraries.DataStructure.MEDIA_TYPE.USER_DATA)  //  #. 2021.11.04 User_Data_Стбз
                        {
							baseFrame = new RENSATO.SSM.Libraries.DataStructure.MetaFrame(tmpMpacket.nMediaType);

							baseFrame.m_nSequence = tmpMpacket.nSequence;
							baseFrame.m_tRecTime = tmpMpacket.tRecTime;
							baseFrame.m_nTimeStamp = tmpMpacket.nTimeStamp;
							baseFrame.m_nCodecType = tmpMpacket.nCodecType;

							((RENSATO.SSM.Libraries.DataStructure.MetaFrame)baseFrame).m_nObjectId = tmpMpacket.ObjectId;
						}

						if (baseFrame != null && baseFrame is RENSATO.SSM.Libraries.DataStructure.VideoFrame) {
							((RENSATO.SSM.Libraries.DataStructure.VideoFrame)baseFrame).m_MediaError = tmpMpacket.nErrorCode;
						}

						if (tmpMpacket.nXmlExtPktLen == 0) {
							if (baseFrame != null && (header.nBodySize - nMediaHeaderPacketLen) > 0) {
								baseFrame.m_btFrame = new Byte[header.nBodySize - nMediaHeaderPacketLen];
								System.Buffer.BlockCopy(buffer, nHeadetLen + nMediaHeaderPacketLen, baseFrame.m_btFrame, 0, baseFrame.nLength);
							}
						} else {
							byte[] bLength = new byte[4];
							System.Buffer.BlockCopy(buffer, nHeadetLen + nMediaHeaderPacketLen, bLength, 0, 4);
							int nXmlExtPacketLength = MediaSession.GetXmlLength(bLength);

							// Same bound as the v2105 path: L must fit in the body after the media
							// header and the 4-byte length field, or the packet is dropped.
							if (nXmlExtPacketLength < 0 || nXmlExtPacketLength > header.nBodySize - nMediaHeaderPacketLen - bLength.Length) {
								System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.OnReceived : Wrong Xml Ext Length: " + nXmlExtPacketLength.ToString() + " / Body size: " + header.nBodySize.ToString());
								return;
							}

							byte[] m_MetaData = new byte[nXmlExtPacketLength];
							System.Buffer.BlockCopy(buffer, nHeadetLen + nMediaHeaderPacketLen + bLength.Length, m_MetaData, 0, nXmlExtPacketLength);

							string strTest = System.Text.Encoding.ASCII.GetString(m_MetaData);

							if (MediaObj.m_MetaInfo == null) {
								MediaObj.m_MetaInfo = new RENSATO.SSM.Libraries.DataStructure.Control.MetaInfo();
							}

							if (MediaObj.m_MetaInfo.m_btMetaData == null) {
								MediaObj.m_MetaInfo.m_btMetaData = new Byte[m_MetaData.Length];
							}

							MediaObj.m_MetaInfo.m_btMetaData = m_MetaData;

							if (baseFrame != null && (header.nBodySize - (nMediaHeaderPacketLen + bLength.Length + m_MetaData.Length)) > 0) {
								baseFrame.m_btFrame = new Byte[header.nBodySize - (nMediaHeaderPacketLen + bLength.Length + m_MetaData.Length)];
								System.Buffer.BlockCopy(buffer, nHeadetLen + nMediaHeaderPacketLen + bLength.Length + m_MetaData.Length, baseFrame.m_btFrame, 0, baseFrame.m_btFrame.Length);
							}
						}

						MediaObj.m_lstFrame.Add(baseFrame);

						if (D_OnMedia != null) {
							D_OnMedia(MediaObj);
						}
					}
				} else {
					// A command-4 packet ends DisConnect's wait whatever its body type. The checks
					// below still run for it.
					if (header.nCommand == 4) // ЗЮБзОЦПє
                    {
						if (logoutEvent != null) {
							logoutEvent.Set();
						}
					}

					// The JSON digest login reply comes as PKT_TYPE_PROTOCOL command 3. It is
					// taken here only when the domain version is not "2.10.5", whose login reply
					// arrives on the control path.
					if (header.nBodyType == RENSATO.SSM.Libraries.DataStructure.Network.CS_PACKET_TYPE.PKT_TYPE_PROTOCOL && header.nCommand == 3 && domainVersion != "2.10.5") {
						RequestObj ReqObj = new RequestObj(RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.MEDIA_LOGIN);

						// The session ID assigned by the service is stored before the result code
						// is checked, so later requests from Request carry it even when the login
						// then fails.
						m_nSessID = header.nSessID;
						ReqObj.m_nSessID = m_nSessID;
						ReqObj.m_nResCode = (RENSATO.SSM.Libraries.DataStructure.RES_CODE)header.nResCode;

						RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest loginDigestObj = null;

						// The body is decoded as UTF-8 JSON: a list of objects whose first entry,
						// when it is a LoginDigest, is kept for the checks below.
						string strData = System.Text.Encoding.UTF8.GetString(packet.Buffer, nHeadetLen, header.nBodySize);
						try {
							System.Collections.Generic.List<BaseObj> listConvertObjects = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<BaseObj>>(strData, new Newtonsoft.Json.JsonConverter[] { new RENSATO.SSM.Libraries.DataStructure.Json.JsonObjectConverter() });
							if (listConvertObjects.Count > 0) {
								if (listConvertObjects[0] is RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest) {
									loginDigestObj = listConvertObjects[0] as RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest;
									ReqObj.m_lstData.Add(loginDigestObj);
								}
							}
						} catch (Exception exitEx) {
							logger.Debug(string.Format("[EXCEPTION] MediaSession.OnReceived() [[CMD({0}/{1}), IP:Port({2}:{3}), MgUUID({4})] : Error JsonConvert.DeserializeObject\n{5}", ReqObj.m_nCommand, ReqObj.m_nSubCommand, this.strAddress, this.nPort, m_Uuid, exitEx.Message));
							// A body that cannot be parsed becomes LOG_JSON_CONVERT_FAIL, which
							// falls into the final else branch and closes the connection.
							ReqObj.m_nResCode = RENSATO.SSM.Libraries.DataStructure.RES_CODE.LOG_JSON_CONVERT_FAIL;
						}

						// On OK the status becomes STAT_CONNECTED and logInEvent is set, which
						// releases a CheckLogInStatus that is waiting.
						if (ReqObj.m_nResCode == RENSATO.SSM.Libraries.DataStructure.RES_CODE.OK) {
							sessionStatus = SESSION_STAT.STAT_CONNECTED;
							if (logInEvent != null) {
								logInEvent.Set();
							}

							if (loginDigestObj != null) {
								logger.Debug(string.Format("[INFO] **2** MediaSession Login Success SessionType({0}) IP({1}), Port({2}), SID({3}), PSID({4}) ", loginDigestObj.SessionType, this.strAddress, this.nPort, this.nSessID, this.nParentSessID));
							}
						} else if (ReqObj.m_nResCode == RENSATO.SSM.Libraries.DataStructure.RES_CODE.BAD_NONCE) {
							if (loginDigestObj != null) {
								short nNoncecount = 0;
								// A missing or non-numeric count parses as 0, so the response is
								// forwarded. Example: "3" closes the connection, and "2" is
								// forwarded.
								Int16.TryParse(loginDigestObj.Nc, out nNoncecount);
								if (nNoncecount > 2) {
									logger.Debug(string.Format("[LOG] MediaSession.OnReceived() [[CMD({0}/{1}), IP:Port({2}:{3}), MgUUID({4})] : Login nc > 1", ReqObj.m_nCommand, ReqObj.m_nSubCommand, this.strAddress, this.nPort, m_Uuid));
									Close();
									return;
								}

								if (D_OnResponse != null) {
									D_OnResponse(ReqObj);
								}
							}
						} else {
							// Any result code other than OK or BAD_NONCE closes the connection.
							Close();
						}
					} else {
						// Every other packet is unmarshalled into a request, event or media object
						// and routed by its runtime type. A null result is dropped.
						Object msgObj = RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET.UnMarshal_BytesToObject(packet.Buffer);

						if (msgObj == null) {
							return;
						}

						if (msgObj is RequestObj) {
							RequestObj ReqObj = (RequestObj)msgObj;

							// A MEDIA_LOGIN request stores the session ID it carries. For any
							// stream type other than MEDIA it also stores the parent session ID
							// and returns without notifying D_OnResponse.
							if (ReqObj.m_nCommand == RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.MEDIA_LOGIN) {
								RENSATO.SSM.Libraries.DataStructure.Control.LogInMedia pLogInMedia = (RENSATO.SSM.Libraries.DataStructure.Control.LogInMedia)ReqObj.m_lstData[0];

								m_nSessID = ReqObj.m_nSessID;

								if (pLogInMedia.m_nSessType != RENSATO.SSM.Libraries.DataStructure.STREAM_TYPE.MEDIA) {
									m_nParentSessID = pLogInMedia.m_nParentSessID;
									return;
								}
							}

							if (ReqObj != null) {
								D_OnResponse(ReqObj);
							}
						} else if (msgObj is RENSATO.SSM.Libraries.DataStructure.EventObj) {
							RENSATO.SSM.Libraries.DataStructure.EventObj pEvtObj = (RENSATO.SSM.Libraries.DataStructure.EventObj)msgObj;

							if (D_OnEvent != null) {
								D_OnEvent(pEvtObj);
							}
						} else if (msgObj is MediaObj) {
							MediaObj pMediaObj = (MediaObj)msgObj;

							// Media arriving on this path is labelled with the parent session ID,
							// not the ID in the message.
							pMediaObj.m_nSessID = this.m_nParentSessID;

							if (D_OnMedia != null) {
								D_OnMedia(pMediaObj);
							}
						}
					}
				}
            } catch (Exception exitEx) {
				System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.OnReceived : " + exitEx.Message + " \n Err Loacate: " + exitEx.StackTrace);
			}
		}

		//	РќМл ПЯЗс
		public override void OnSent(RENSATO.SSM.Libraries.Network.SendPacket packet)
		{
			// Each SendPacket is disposed once sent, so a packet must not be used again after it
			// is passed to BeginSend.
			packet.Dispose();
		}

		/// <summary>
		/// No action is taken when the send buffer is reported blocked.
		/// </summary>
		public override void OnBlockSendBuffer()
		{
        }

		/// <summary>
		/// Either argument may be null. Setting a disconnect handler turns off automatic reconnect,
		/// because OnDisConnected then calls the handler instead.
		/// </summary>
		public void SetSessionEvent(DeleOnConnected _OnConnected, DeleOnDisConnected _OnDisConnected)
		{
			Fire_OnConnected = _OnConnected;
			Fire_OnDisConnected = _OnDisConnected;
		}

		/// <summary>
		/// Returns SOCKET_DISCONNECT_ERROR when not connected, PORTOCOL_ERROR when encoding yields
		/// nothing, UNKNOWN_ERROR on an exception, and NO_ERROR once the packet is passed to
		/// BeginSend. NO_ERROR does not mean the packet was delivered.
		/// </summary>
		public Int32 Request(RequestObj ReqObj)
		{
			byte[] pData = null;
			RENSATO.SSM.Libraries.Network.SendPacket SendPacket = null;

			if (!IsConnected) {
				return (int)BaseObj.ERR_CODE.SOCKET_DISCONNECT_ERROR;
			}

			try {
				// Login and logout are sent as indented UTF-8 JSON of m_lstData behind a
				// PKT_TYPE_PROTOCOL header. They keep the session ID already set on ReqObj.
				if (ReqObj.m_nCommand == RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.MEDIA_LOGIN || ReqObj.m_nCommand == RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.MEDIA_LOGOUT) {
					logger.Debug(string.Format("[INFO] **1** MediaSession Login Request IP({0}), Port({1})", this.strAddress, this.nPort));

					RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET header = new RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET();
					int nHeaderLength = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET));
					// The contract resolver is built for MessageType.MEDIA and controls which
					// members the JSON contains.
					string strMessage = Newtonsoft.Json.JsonConvert.SerializeObject(ReqObj.m_lstData, Newtonsoft.Json.Formatting.Indented,
						new Newtonsoft.Json.JsonSerializerSettings { ContractResolver = new RENSATO.SSM.Libraries.DataStructure.Json.JsonContractResolver(RENSATO.SSM.Libraries.DataStructure.Json.MessageType.MEDIA) });

					byte[] bMessage = System.Text.Encoding.UTF8.GetBytes(strMessage);

					header.SetHeader(ReqObj.m_nSessID, RENSATO.SSM.Libraries.DataStructure.Network.CS_PACKET_TYPE.PKT_TYPE_PROTOCOL,
										ReqObj, bMessage.Length);

					pData = RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET.Binary_StructuresToBytes(header, bMessage);
				} else {
					// Every other command is stamped with this session's ID before binary
					// marshalling, overwriting whatever the caller set.
					ReqObj.m_nSessID = m_nSessID;
					pData = RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET.Marshal_ObjectToBytes(ReqObj, typeof(RequestObj), m_nSessID);
				}

				if (pData == null) {
					return (int)BaseObj.ERR_CODE.PORTOCOL_ERROR;
				}

				SendPacket = new RENSATO.SSM.Libraries.Network.SendPacket(Client, pData);
				// The command number travels with the packet as nParam.
				SendPacket.nParam = (int)ReqObj.m_nCommand;

				BeginSend(SendPacket, true);
			} catch (Exception exitEx) {
				System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.RequestObj : " + exitEx.Message);
				return (int)BaseObj.ERR_CODE.UNKNOWN_ERROR;
			}

			return (int)BaseObj.ERR_CODE.NO_ERROR;
		}

		/// <summary>
		/// Builds the fixed binary login for domain version "2.10.5". The buffer is a CTRL header
		/// with command 3 and sequence 1, followed by one CS_LOGIN_PACKET. The reply's size check
		/// in OnReceived expects exactly this struct size.
		/// </summary>
		private UInt32 Req_LoginMedia_Old()
		{
			RENSATO.SSM.Libraries.DataStructure.Network.CS_LOGIN_PACKET pLogInPacket = new RENSATO.SSM.Libraries.DataStructure.Network.CS_LOGIN_PACKET();

			pLogInPacket.strProtocolVersion = "2.00.0";
			pLogInPacket.strID = "";
			pLogInPacket.strPassword = "";
			pLogInPacket.nSessType = (RENSATO.SSM.Libraries.DataStructure.STREAM_TYPE)base.m_nSessType;
			// The parent session ID links this session to a parent; a nonzero value means a child
			// media session.
			pLogInPacket.nParentSessID = base.m_nParentSessID;

			RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET header = new RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET();
			int nHeaderLength = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET));

			try {
				header.delimeter = new byte[4];
				header.delimeter[0] = (byte)'T';
				header.delimeter[1] = (byte)'S';
				header.delimeter[2] = (byte)'M';
				header.delimeter[3] = 0;
				header.nBodyType = RENSATO.SSM.Libraries.DataStructure.Network.CS_PACKET_TYPE.PKT_TYPE_CTRL;
				header.nSessID = m_nSessID;
				header.nSeqID = 1;
				header.nCommand = 3;
				header.nBodySize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_LOGIN_PACKET));

				// The buffer holds the header and body back to back: the header marshals into its
				// first nHeaderLength bytes and the login struct into the rest.
				byte[] pArrayBuf = new byte[nHeaderLength + header.nBodySize];

				IntPtr AllocMemPNT = System.Runtime.InteropServices.Marshal.AllocHGlobal(nHeaderLength);
				System.Runtime.InteropServices.Marshal.StructureToPtr(header, AllocMemPNT, false);
				System.Runtime.InteropServices.Marshal.Copy(AllocMemPNT, pArrayBuf, 0, nHeaderLength);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(AllocMemPNT);


				AllocMemPNT = System.Runtime.InteropServices.Marshal.AllocHGlobal(header.nBodySize);
				System.Runtime.InteropServices.Marshal.StructureToPtr(pLogInPacket, AllocMemPNT, false);
				System.Runtime.InteropServices.Marshal.Copy(AllocMemPNT, pArrayBuf, nHeaderLength, header.nBodySize);

				System.Runtime.InteropServices.Marshal.FreeHGlobal(AllocMemPNT);

				RENSATO.SSM.Libraries.Network.SendPacket packet = new RENSATO.SSM.Libraries.Network.SendPacket(Client, pArrayBuf);

				logger.Debug(string.Format("[INFO] **1** MediaSession Login Request SessionType({0}) IP({1}), Port({2}), SID({3}), PSID({4}) ", (RENSATO.SSM.Libraries.DataStructure.STREAM_TYPE)base.m_nSessType, this.strAddress, this.nPort, this.nSessID, this.nParentSessID));
				BeginSend(packet, true);
			} catch (Exception exitEx) {
				System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.Req_LoginMedia_Old : " + exitEx.Message);
				return (int)BaseObj.ERR_CODE.UNKNOWN_ERROR;
			}

			return (int)BaseObj.ERR_CODE.NO_ERROR;
		}

		/// <summary>
		/// Builds the binary logout, a CTRL header with command 4 and no body. A command-4 reply
		/// sets logoutEvent in OnReceived.
		/// </summary>
		private UInt32 Req_LogOutMedia_Old()
		{
			RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET header = new RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET();

			int nHeaderLength = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RENSATO.SSM.Libraries.DataStructure.Network.CS_HEADER_PACKET));

			try {
				header.delimeter = new byte[4];
				header.delimeter[0] = (byte)'T';
				header.delimeter[1] = (byte)'S';
				header.delimeter[2] = (byte)'M';
				header.delimeter[3] = 0;
				header.nBodyType = RENSATO.SSM.Libraries.DataStructure.Network.CS_PACKET_TYPE.PKT_TYPE_CTRL;
				header.nSessID = m_nSessID;    //  #. ЙЬЕ№Он ЗЮБзРЮРМАј Ии ААРЬ ЕЛДЯДй.
				header.nSeqID = 1;
				header.nCommand = 4;
				// With a zero body size the buffer is exactly the header.
				header.nBodySize = 0;

				byte[] pArrayBuf = new byte[nHeaderLength + header.nBodySize];

				IntPtr AllocMemPNT = System.Runtime.InteropServices.Marshal.AllocHGlobal(nHeaderLength);
				System.Runtime.InteropServices.Marshal.StructureToPtr(header, AllocMemPNT, false);
				System.Runtime.InteropServices.Marshal.Copy(AllocMemPNT, pArrayBuf, 0, nHeaderLength);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(AllocMemPNT);

				RENSATO.SSM.Libraries.Network.SendPacket packet = new RENSATO.SSM.Libraries.Network.SendPacket(Client, pArrayBuf);
				BeginSend(packet, true);
			} catch (Exception exitEx) {
				System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.Req_LogOutMedia_Old : " + exitEx.Message);
				return (int)BaseObj.ERR_CODE.UNKNOWN_ERROR;
			}

			return (int)BaseObj.ERR_CODE.NO_ERROR;
		}

		/// <summary>
		/// Builds the JSON digest login and sends it through Request, which takes the JSON branch
		/// for MEDIA_LOGIN. No try block guards new Guid(domainGuid), so text that is not a Guid
		/// throws to the caller.
		/// </summary>
		private UInt32 Req_LoginMedia()
		{
			
			RequestObj ReqObj = new RequestObj(RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.MEDIA_LOGIN);
			RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest loginDigest = new RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest();

			loginDigest.Uuid = m_Uuid;
			loginDigest.DomainUuid = new Guid(domainGuid);
			loginDigest.SessionType = (RENSATO.SSM.Libraries.DataStructure.STREAM_TYPE)base.m_nSessType;
			loginDigest.ClientType = modelType;
			loginDigest.DomainVersion = domainVersion;
			// The parent session ID is sent with the login; OnReceived may have set it from an
			// earlier MEDIA_LOGIN message.
			loginDigest.ParentSessionID = m_nParentSessID;

			ReqObj.m_lstData.Add(loginDigest);
			ReqObj.m_nSessID = m_nSessID;
			
			return (uint)Request(ReqObj);
		}

		/// <summary>
		/// Builds the same digest as the login but for MEDIA_LOGOUT. A failure is traced and
		/// returned as UNKNOWN_ERROR; DisConnect ignores that result and still waits up to five
		/// seconds on logoutEvent.
		/// </summary>
		private UInt32 Req_LogOutMedia()
		{
            try
            {
                RequestObj ReqObj = new RequestObj(RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.MEDIA_LOGOUT);
                RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest loginDigest = new RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest();

                loginDigest.Uuid = m_Uuid;
                loginDigest.DomainUuid = new Guid(domainGuid);
                loginDigest.SessionType = (RENSATO.SSM.Libraries.DataStructure.STREAM_TYPE)base.m_nSessType;
                loginDigest.ClientType = modelType;
                loginDigest.DomainVersion = domainVersion;

                loginDigest.ParentSessionID = m_nParentSessID;

                ReqObj.m_lstData.Add(loginDigest);
                ReqObj.m_nSessID = m_nSessID;

                return (uint)Request(ReqObj);
            }
            catch (Exception exitEx)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] MediaSession.Req_LoginMedia : " + exitEx.Message);
                return (int)BaseObj.ERR_CODE.UNKNOWN_ERROR;
            }
        }

		/// <summary>
		/// Formats as the session type's enum name, an underscore, and the uuid in the default
		/// hyphenated Guid form. An undefined type value shows as its number.
		/// </summary>
		public override string Key
		{
			get
			{
				return (SESSION_TYPE)base.m_nSessType + "_" + m_Uuid.ToString();
			}
		}

		/// <summary>
		/// Exposes the status without locking. A value read right after a callback on another
		/// thread may already be out of date.
		/// </summary>
		public SESSION_STAT SessionStatus
		{
			get
			{
				return sessionStatus;
			}
		}

	}
}
