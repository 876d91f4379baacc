/*
 * Serves one client control connection of the media server. Incoming bytes are framed by a fixed
 * binary header and a four-byte marker, and the UTF-8 JSON body of each packet becomes a
 * RequestObj that is handed to the DeleRequest delegate given at construction. The base session
 * calls IsDoneRecvPacket until a whole packet is buffered, then OnReceived, which decodes the JSON
 * and lets Request pick a builder for each command. On the way out, OnResponse, OnEvent and
 * OnMedia turn results back into header-plus-body packets and queue them with BeginSend. A
 * dictionary locked on itself links MediaSession objects to stream types, and a disconnect reaches
 * the same delegate as a REQ_DISCONNECT request.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;

using RENSATO.SSM.Libraries.Util;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Network;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.RecordManager;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Kernel;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Statistics;
using RENSATO.SSM.Libraries.Network;

using RENSATO.SSM.MediaServer.Library.DataCenter;

using Newtonsoft.Json;
using ChannelType = RENSATO.SSM.Libraries.DataStructure.CHANNEL_TYPE;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace DllCsServerMan
{
	#region Session Class
	/// <summary>
	/// One instance exists per accepted client socket. The D_Request delegate is the only route by
	/// which parsed requests and the disconnect notice leave this class.
	/// </summary>
	internal class ControlSession : BaseSession
	{
	
		#region Local Variables

		/// <summary>
		/// Static logger shared by every ControlSession. OnDisConnected reads its level string to
		/// decide whether to append a stack trace.
		/// </summary>
		private static readonly mediaserver.weldelor.log.Log log = mediaserver.weldelor.log.Logs.GET(typeof(ControlSession));
		
		public USER_TYPE						userType;

		/// <summary>
		/// Receives each built RequestObj by reference, including the REQ_DISCONNECT object from
		/// OnDisConnected. Request skips the call when the delegate is null.
		/// </summary>
		private DeleRequest						D_Request;
		
		/// <summary>
		/// Maps a single STREAM_TYPE flag to a media session. One session object can be stored
		/// under several keys at once; for example, a live video session is also filed under
		/// STREAM_PLAY. Every access locks on this dictionary.
		/// </summary>
		private Dictionary<STREAM_TYPE, MediaSession> m_dicMediaSession	= new Dictionary<STREAM_TYPE, MediaSession>();
		#endregion

		#region Constructors
		/// <summary>
		/// Plain-socket constructor. It also stores the socket in m_Sock, which
		/// Req_AssignSystemManager reads to get the client's remote address.
		/// </summary>
		public ControlSession(DeleRequest _Request, Socket sock) : base(sock)
		{
			m_Sock		= sock;
			D_Request	= _Request;
		}

		/// <summary>
		/// TLS constructor. It passes the SslStream and PROTOCOL_TYPE.TCP_SERVER to the base and,
		/// unlike the other overload, does not assign m_Sock here.
		/// </summary>
		public ControlSession(DeleRequest _Request, Socket sock, SslStream stream)
			: base(sock, stream, PROTOCOL_TYPE.TCP_SERVER)
		{
			D_Request		= _Request;
		}
		#endregion

		#region Local Methods
		/// <summary>
		/// Caps the base send queue at 10000 packets. OnBlockSendBuffer logs the queue count and
		/// closes the session when sending blocks.
		/// </summary>
		public override void SetMaxSendQueueSize()
		{
			m_nMaxQueueCount = 10000;
		}

		/// <summary>
		/// Framing test called with the bytes received so far. It returns true only when a whole
		/// packet (header, JSON body and extension body) is present, and it sets PacketLength to
		/// that size. Example: with header size H, nBodySize 200 and nExtBodySize 1000, the packet
		/// needs H+1200 bytes. If only H+500 have arrived, Length is raised to H+1200 and false is
		/// returned.
		/// </summary>
		protected override bool IsDoneRecvPacket(RecvPacket packet)
		{
			// Marshal.SizeOf gives the unmanaged size of the header struct. That size is the
			// header's length on the wire, and every offset in this class starts from it.
			int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
			// Too few bytes to read the header yet, so wait for more before parsing anything.
			if (packet.RecvLength < nHeaderSize) return false;

			try
			{
				CS_HEADER_PACKET dpHeader = CS_HEADER_PACKET.Read_BytesToHeader(packet.Buffer);
                // The header must start with 'T', 'S', 'M' and a NUL byte. Any other value means
                // the stream is out of step, so the connection is closed rather than waiting for
                // more bytes.
                if(dpHeader.delimeter[0] != (byte)'T' || dpHeader.delimeter[1] !=(byte)'S' 
					|| dpHeader.delimeter[2] != (byte)'M' || dpHeader.delimeter[3] != (byte)'\0' ) 
				{
					log.debugf("ConsoleSession::IsDoneRecvPacket() [IP:Port({0}:{1}), MgUID({2})] : Close by Error delimeter",
						this.strAddress, this.nPort, m_Uuid);
					this.Close();
					return false;
				}
				// Full packet size is the header plus the JSON body plus the optional binary
				// extension.
				int nPacketSize	= nHeaderSize + dpHeader.nBodySize + dpHeader.nExtBodySize;
				if(packet.RecvLength < nPacketSize)
				{
					// Raises the expected length to the full packet size so the rest can be
					// received. It is never lowered here.
					if (packet.Length < nPacketSize) packet.Length	= nPacketSize;
					return false;
				}
				// Records the exact packet end. RecvLength may be larger than this size.
				packet.PacketLength = nPacketSize;
			}
			catch(Exception ex)
			{
				// A header that fails to parse is logged and treated as incomplete; the connection
				// stays open.
				log.exception(ex);
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Sets 64 KiB send and receive socket buffers. The error code and state arguments are not
		/// examined.
		/// </summary>
		public override void OnConnected(int nErrCode, object state)
		{
			nSendSockBufferSize	= 64 * 1024;
			nRecvSockBufferSize	= 64 * 1024;
		}
		
		public override void OnDisConnected()
		{
			// log
			string strLevel = log.GetLogLevel();
			// The caller's stack trace is added to the log only when the level string equals
			// "debug", compared case-insensitively.
			if (!string.IsNullOrEmpty(strLevel) && strLevel.ToLower().Equals("debug"))
			{
				log.infof("Disconnected ControlSession!! SessID({0}) ClientType({1}) ControlSessID({2}) Callstack => {3}",
					this.nSessID, this.nClientType, this.nParentSessID, System.Environment.StackTrace.ToString());
			}
			else
			{
				log.infof("Disconnected ControlSession!! SessID({0}) ClientType({1}) ControlSessID({2})",
					this.nSessID, this.nClientType, this.nParentSessID);
			}
			
			// The disconnect is forwarded as a REQ_DISCONNECT request that carries only the
			// session id, through the same delegate used for client requests.
			RequestObj ReqObj = new RequestObj(REQ_TYPE.REQ_DISCONNECT);
			ReqObj.m_nSessID	= m_nSessID;
			D_Request(ref ReqObj);
		}

		/// <summary>
		/// Only TYPE_JSON packets are dispatched; other body types are dropped without a reply. The
		/// JSON is read from just after the header for nBodySize bytes. The extension bytes stay in
		/// packet.Buffer for the builders that copy them.
		/// </summary>
		public override void OnReceived(RecvPacket packet)
		{
			CS_HEADER_PACKET dpHeader = CS_HEADER_PACKET.Read_BytesToHeader(packet.Buffer);
			int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
			if (dpHeader.nBodyType == CS_PACKET_TYPE.TYPE_JSON)	// json
			{
				string strJson	= Encoding.UTF8.GetString(packet.Buffer, nHeaderSize, dpHeader.nBodySize);
                Request(dpHeader, packet, strJson);
			}
		}

		/// <summary>
		/// A send packet shorter than a header returns early without Dispose. Every other packet is
		/// disposed once it has been sent.
		/// </summary>
		public override void OnSent(SendPacket packet)
		{
			int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
			if (packet.Length < nHeaderSize)
			{
				return;
			}
			// packet 해제
			packet.Dispose();
		}

		/// <summary>
		/// Closes the session as soon as the send buffer blocks, instead of waiting for it to
		/// drain.
		/// </summary>
		public override void OnBlockSendBuffer()
		{
			log.warnf("ControlSession::OnBlockSendBuffer : SessID{0}, SendQueueCount{1},Socket wiil be disconnected!", m_nSessID, m_SendQueue.Count);
			
			this.Close();
		}
        
        #region Operator / OnRequest/OnResponse/OnEvent
        /// <summary>
        /// Chooses a builder per command and forwards the result. Most commands only deserialize
        /// JSON. Snapshot, talk, password change, login and config-solution requests also copy the
        /// extension bytes. Software update and config import write those bytes to a file, config
        /// export fixes an output path, heartbeat can be consumed here, and system-manager
        /// assignment fixes the address. The plain-JSON case lists act the same as the default
        /// branch. A null result means nothing is forwarded.
        /// </summary>
        public void Request(CS_HEADER_PACKET header, RecvPacket packet, string strJson)
		{
			RequestObj ReqObj = null;
			switch ((REQ_TYPE)header.nCommand)
			{
				case REQ_TYPE.REQ_COUNT:
				case REQ_TYPE.REQ_GET_SCHEDULE:
				case REQ_TYPE.REQ_GET_CONFIG:
				case REQ_TYPE.REQ_GET_CONFIG_ANAME:
				case REQ_TYPE.REQ_GET_CONFIG_SNAME:
				case REQ_TYPE.REQ_GET_CONFIG_VNAME:
				case REQ_TYPE.REQ_GET_NVR_DETECT:
				case REQ_TYPE.REQ_SET_ARCHIVING_CONFIG:
				case REQ_TYPE.REQ_GET_ARCHIVING_CONFIG:
				case REQ_TYPE.REQ_SET_HDD_PAUSE_AUTO_UPGRADE:
				case REQ_TYPE.REQ_SET_HDD_SAVE_AUTO_UPGRADE:
				case REQ_TYPE.REQ_RECOVER_RECORD_CONFIG:
				case REQ_TYPE.REQ_BACKUP_RECORD_CONFIG:
				case REQ_TYPE.REQ_SEARCH_JOB:	
				case REQ_TYPE.REQ_STOP_JOB:
				case REQ_TYPE.REQ_GET_ARCHIVE_STATUS:
					ReqObj	= MakeRequestObject(header, strJson);
					break;
				case REQ_TYPE.REQ_PROFILE_CHANGE:
				case REQ_TYPE.REQ_UNIT_VIEW:
				case REQ_TYPE.REQ_MODIFY_CONFIG:
				case REQ_TYPE.REQ_SET_CONFIG:
				case REQ_TYPE.REQ_UNIT_APPEND:
				case REQ_TYPE.REQ_UNIT_REMOVE:
				case REQ_TYPE.REQ_UNIT_DELETE:
				case REQ_TYPE.REQ_GROUP_APPEND:
				case REQ_TYPE.REQ_GROUP_REMOVE:
				case REQ_TYPE.REQ_GROUP_MODIFY:
				case REQ_TYPE.REQ_GROUP_DELETE:
				case REQ_TYPE.REQ_CONTROL_PRIVILEGE:
				case REQ_TYPE.REQ_SET_SCHEDULE:
				case REQ_TYPE.REQ_GET_STATUS:
				case REQ_TYPE.REQ_UNIT_SEARCH:
				case REQ_TYPE.REQ_GET_THUMBNAIL:
				case REQ_TYPE.REQ_ARCHIVE_EXPORT:
				case REQ_TYPE.REQ_ARCHIVE_EXPORT_PAUSE:
				case REQ_TYPE.REQ_ARCHIVE_EXPORT_CANCEL:
					ReqObj	= MakeRequestObject(header, strJson);
					break;
				case REQ_TYPE.REQ_ASSIGN_SYSTEM_MANAGER:
					ReqObj = Req_AssignSystemManager(header, strJson);
					break;
				case REQ_TYPE.REQ_SNAPSHOT:
				case REQ_TYPE.REQ_MEDIA_TALK:
				case REQ_TYPE.REQ_CHANGE_PASSWORD:
				case REQ_TYPE.REQ_USER_LOGIN:	
					// Starts as an empty array; the builder replaces or resizes it when the header
					// declares an extension body.
					byte[] btJsonUser2	= new byte[0];
					ReqObj	= MakeRequestObject(header, packet.Buffer, strJson, ref btJsonUser2);
					// Only a talk request carries a MediaTalkCtrl for the extra data; snapshot,
					// password change and user login carry other objects.
					if(ReqObj != null && ReqObj.m_lstData.Count > 0 && ReqObj.m_lstData[0] is MediaTalkCtrl) (ReqObj.m_lstData[0] as MediaTalkCtrl).m_btFrameData = btJsonUser2;
					break;
				case REQ_TYPE.REQ_SM_SEARCH:
				case REQ_TYPE.REQ_SET_SM_GROUP_ID:
				case REQ_TYPE.REQ_GET_SM_GROUP_ID:
				case REQ_TYPE.REQ_SET_SM_CHANGE_LIST:
				case REQ_TYPE.REQ_GET_SM_CHANGE_LIST:
				
				case REQ_TYPE.REQ_UNIT_LIST:
				case REQ_TYPE.REQ_GET_STATISTICS:
				case REQ_TYPE.REQ_GET_ACTIVE_BROADCAST:
				case REQ_TYPE.REQ_GET_COMPATIBILITY_MATRIX:
				case REQ_TYPE.REQ_CONTROL_PTZ:
				case REQ_TYPE.REQ_CONTROL_PRESET:
				case REQ_TYPE.REQ_UPDATE_VIDEO_ANALYTICS:
				case REQ_TYPE.REQ_MODIFY_VIDEO_ANALYTICS:
				case REQ_TYPE.REQ_UNIT_MODIFY:
				case REQ_TYPE.REQ_GET_GATE_SCHEDULE:
					ReqObj	= MakeRequestObject(header, strJson);
					break;
				case REQ_TYPE.REQ_SW_UPDATE:
					ReqObj	= Req_SwUpdate(header, packet, strJson);
					break;
				case REQ_TYPE.REQ_CFG_IMPORT:
					ReqObj	= Req_ConfigImport(header, packet, strJson);
					break;
				case REQ_TYPE.REQ_CFG_EXPORT:
					ReqObj	= Req_ConfigExport(header, strJson);
					break;
				case REQ_TYPE.REQ_MS_CONFIG_SOLUTION_INFO:
					// The extension bytes are attached to the first deserialized object, which
					// this branch expects to be a MediaServerConfig.
					byte[] btJsonConfig2	= new byte[0];
					ReqObj	= MakeRequestObject(header, packet.Buffer, strJson, ref btJsonConfig2);
					if (ReqObj != null) (ReqObj.m_lstData[0] as MediaServerConfig).m_btMsBinaryData = btJsonConfig2;
					break;
				case REQ_TYPE.REQ_HEARTBEAT:
					ReqObj = Req_HeartBeat(header, strJson);
					break;
				default:
					ReqObj	= MakeRequestObject(header, strJson);
					break;
			}
			// The RequestObj is passed by ref, so the handler may replace the object this method
			// holds.
			if (ReqObj != null && D_Request != null)
			{
				D_Request(ref ReqObj);
			}

		}

		#region request -> requestObject (deserialize data)
        /// <summary>
        /// Builds a RequestObj from the header's command, subcommand and sequence id plus this
        /// session's id, then fills m_lstData with the JSON array. It returns null when the JSON
        /// deserializes to null, for example the literal "null". When deserialization throws, the
        /// error is logged and the request is returned with an empty data list.
        /// </summary>
        private RequestObj MakeRequestObject(CS_HEADER_PACKET header, string strJson)
		{
			RequestObj Req = new RequestObj((REQ_TYPE)header.nCommand, (SUB_REQ_TYPE)header.nSubCommand);
			Req.m_nSessID	= this.nSessID;
			Req.m_nSeqID	= header.nSeqID;
			// nParam is copied only for REQ_MY_ALARM and REQ_MY_NOTIFICATION; other commands leave
			// it at the RequestObj default.
			if(header.nCommand == (ushort)REQ_TYPE.REQ_MY_ALARM || header.nCommand == (ushort)REQ_TYPE.REQ_MY_NOTIFICATION)
			{
				Req.m_nParam	= header.nParam;
			}
			try
			{
				// The body must be a JSON array whose elements JsonObjectConverter can map to
				// BaseObject subclasses.
				List<BaseObject> objs	= JsonConvert.DeserializeObject<List<BaseObject>>(strJson, new JsonObjectConverter());
				if(objs == null) 
				{
					return null;
				}
				Req.m_lstData.AddRange(objs);
			}
			catch (Exception e)
			{
                log.exception(string.Format("[EXCEPTION] ConsoleSession.MakeRequestObject() [[CMD({0}/{1}), IP:Port({2}:{3}), MgUUID({4})] : Error JsonConvert.DeserializeObject",
						Req.m_nCommand, Req.m_nSubCommand, this.strAddress, this.nPort, m_Uuid), e);
				return Req;
			}

			return Req;
		}
		/// <summary>
		/// Like the JSON-only overload, but it also copies the extension body into btData, resizing
		/// it to nExtBodySize. Example: nBodySize 300 and nExtBodySize 4096 copy bytes H+300
		/// through H+4395 into a 4096-byte array. With no extension, btData is left as passed. The
		/// copy happens even when the returned request is null.
		/// </summary>
		private RequestObj MakeRequestObject(CS_HEADER_PACKET header, byte[] btPacket, string strJson, ref byte[] btData)
		{
			RequestObj Req = MakeRequestObject(header, strJson);				
			
			int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
			if(header.nExtBodySize > 0)
			{
				if (btData == null) btData	= new byte[header.nExtBodySize];
				else if(btData.Length != header.nExtBodySize) Array.Resize(ref btData, (int)header.nExtBodySize);
				Buffer.BlockCopy(btPacket, nHeaderSize + header.nBodySize, btData, 0, (int)header.nExtBodySize);
			}
			return Req;
		}
		/// <summary>
		/// Variant that writes the extension body straight to strFileName through
		/// CommUtil.SaveFile, using the packet offset and length, instead of copying it into an
		/// array.
		/// </summary>
		private RequestObj MakeRequestFileObject(CS_HEADER_PACKET header, byte[] btPacket, string strJson, string strFileName)
		{
			RequestObj Req = MakeRequestObject(header, strJson);
			
			int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
			if(header.nExtBodySize > 0)
			{
				CommUtil.SaveFile(strFileName, btPacket, nHeaderSize + header.nBodySize, (int)header.nExtBodySize);
			}
			return Req;
		}
		#endregion

		#region Response 
		/// <summary>
		/// Serializes a handled request's result and queues it for this client. It sets
		/// ResObj.m_nSessID to this session's id, then picks per command a MessageType for
		/// JsonContractResolver and an optional binary extension. Some commands first filter
		/// m_lstData down to rule, unit and status objects. Exceptions are logged and nothing is
		/// sent. The return value is 0 in every case.
		/// </summary>
		public int OnResponse(RequestObj ResObj)
		{
			byte[] btResponsePacket	= null;
			SendPacket pSendPacket	= null;
			try
			{
				ResObj.m_nSessID	= this.nSessID;	// Network 세션 분리화에 따른 소스 개선. 이벤트 발생 부분의 ERROR 수정. 2016-04-19
				
				switch (ResObj.m_nCommand)
				{
					case REQ_TYPE.REQ_UPDATE_VIDEO_ANALYTICS:
						btResponsePacket = MakeResponsePacket(ResObj, MessageType.Response);
						break;
					case REQ_TYPE.REQ_MY_NOTIFICATION:
					case REQ_TYPE.REQ_MY_NOTIFICATION_EX:
						// Keeps only OT_RULE, OT_UNIT and OT_STATUS objects. The list is replaced,
						// so the caller's ResObj loses the other entries too.
						ResObj.m_lstData	= ResObj.m_lstData.FindAll(delegate(BaseObject obj) {
												return obj.DataType == BaseObject.ObjectType.OT_RULE||
														obj.DataType == BaseObject.ObjectType.OT_UNIT||
														obj.DataType == BaseObject.ObjectType.OT_STATUS;
										  		});
						// Chat and chat-close subcommands go out as Event messages; every other
						// notification subcommand goes out as Summary.
						if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_MY_ALARM_CHAT || ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_MY_NOTIFICATION_CHAT
							|| ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_MY_ALARM_CHAT_CLOSE || ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_MY_NOTIFICATION_CHAT_CLOSE)
						{
						    btResponsePacket = MakeResponsePacket(ResObj, MessageType.Event);
						}
						else
						{
						    btResponsePacket = MakeResponsePacket(ResObj, MessageType.Summary);
						}
						break;
					case REQ_TYPE.REQ_ALARM_SEARCH:
					case REQ_TYPE.REQ_NOTIFICATION_SEARCH:
					case REQ_TYPE.REQ_NOTIFICATION_SEARCH_EX:
						ResObj.m_lstData	= ResObj.m_lstData.FindAll(delegate(BaseObject obj) {
												return obj.DataType == BaseObject.ObjectType.OT_RULE||
														obj.DataType == BaseObject.ObjectType.OT_UNIT||
														obj.DataType == BaseObject.ObjectType.OT_STATUS;
										  		});
						btResponsePacket = MakeResponsePacket(ResObj, MessageType.Summary);
						break;
					case REQ_TYPE.REQ_ALARM_CONTROL:
						// Alarm and notification detail subcommands use Detail, SUB_AWB_SERVER
						// uses the plain serializer without a resolver, and the rest use Summary.
						if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_ALARM_DETAIL || ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_NOTIFICATION_DETAIL
							|| ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_NOTIFICATION_DETAIL_EX)
						{
							btResponsePacket = MakeResponsePacket(ResObj, MessageType.Detail);
						}
						else if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_AWB_SERVER)
						{
							btResponsePacket = MakeResponsePacket(ResObj, MessageType.AwbServer);
						}
						else
						{
							btResponsePacket = MakeResponsePacket(ResObj, MessageType.Summary);
						}
						break;
					case REQ_TYPE.REQ_MY_ALARM:
						btResponsePacket = MakeResponsePacket(ResObj, MessageType.Alarm);
						break;
					case REQ_TYPE.REQ_ALARM_ACTION:
						// SUB_NOTIFICATION_DETAIL is sent as Detail. SUB_ALARM_DETAIL keeps its
						// full list and is sent as Event. Other subcommands are filtered to rule,
						// unit and status objects before being sent as Event.
						if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_NOTIFICATION_DETAIL)
						{
							btResponsePacket = MakeResponsePacket(ResObj, MessageType.Detail);
						}
						else
						{
							if (ResObj.m_nSubCommand != SUB_REQ_TYPE.SUB_ALARM_DETAIL)
							{
								ResObj.m_lstData	= ResObj.m_lstData.FindAll(delegate(BaseObject obj) {
														return obj.DataType == BaseObject.ObjectType.OT_RULE||
																obj.DataType == BaseObject.ObjectType.OT_UNIT||
																obj.DataType == BaseObject.ObjectType.OT_STATUS;
														});
							}
							btResponsePacket = MakeResponsePacket(ResObj, MessageType.Event);
						}
						break;
					case REQ_TYPE.REQ_ASSIGN_SYSTEM_MANAGER:
						ResObj.m_lstData = ResObj.m_lstData.FindAll(delegate (BaseObject obj) {
							return obj.DataType == BaseObject.ObjectType.OT_RULE ||
									obj.DataType == BaseObject.ObjectType.OT_UNIT ||
									obj.DataType == BaseObject.ObjectType.OT_STATUS;
						});
						btResponsePacket = MakeResponsePacket(ResObj, MessageType.Event);
						break;
					case REQ_TYPE.REQ_GET_THUMBNAIL:
						// The thumbnail image bytes travel as the extension body after the JSON.
						// The first data object must be a Thumbnail.
						byte[] thumbData = ((Thumbnail)ResObj.m_lstData[0]).m_btImage;
						btResponsePacket = MakeResponsePacket(ResObj, thumbData, MessageType.Response);
						break;
					case REQ_TYPE.REQ_CFG_EXPORT:
						// When authorization is refused, only the JSON is sent. Otherwise the
						// export file is appended after the JSON.
						CfgExport cfg	= (CfgExport)ResObj.m_lstData[0];
						if(ResObj.m_nResCode == RES_CODE.RES_DONT_HAVE_AUTH)
						{
							btResponsePacket = MakeResponsePacket(ResObj, MessageType.Response);
						}
						else
						{
					        // The size must be stored in cfg before MakeResponseFilePacket
					        // serializes m_lstData, so that the JSON reports the same length as
					        // the appended file.
					        if (cfg.m_strFileName != null && File.Exists(cfg.m_strFileName))
					        {
					            FileStream f = new FileStream(cfg.m_strFileName, FileMode.Open, FileAccess.Read);
					            cfg.m_nFileSize = (uint)f.Length;
					            f.Close();
					        }
					        btResponsePacket = MakeResponseFilePacket(ResObj, cfg.m_strFileName, MessageType.Response);
						}
						break;
					case REQ_TYPE.REQ_SNAPSHOT:
                        {
                            Snapshot snapshot   = (Snapshot)ResObj.m_lstData[0];
                            // A missing image becomes an empty array, which makes
                            // MakeResponsePacket build a JSON-only packet.
                            byte[] snpData      = (snapshot.m_btImage != null) ? snapshot.m_btImage : new byte[0];

                            btResponsePacket    = MakeResponsePacket(ResObj, snpData, MessageType.Response);
                            break;
                        }
                    case REQ_TYPE.REQ_MS_CONFIG_SOLUTION_INFO:
                        {
                            MediaServerConfig msConfig  = (MediaServerConfig)ResObj.m_lstData[0];
                            // Same rule as the snapshot case: no binary data gives a JSON-only
                            // reply.
                            byte[] msgData              = (msConfig.m_btMsBinaryData != null) ? msConfig.m_btMsBinaryData : new byte[0];

                            btResponsePacket    = MakeResponsePacket(ResObj, msgData, MessageType.Response);
                            break;
                        }
					case REQ_TYPE.REQ_MEDIA_OPEN :
						// On success, the VideoProfileInfo of the requested profile is added for
						// video channels, so the reply carries the stream's profile next to the
						// MediaReq.
						if(ResObj.m_nResCode == RES_CODE.RES_SUCCESS)
						{
							MediaReq medReq	= (ResObj.m_lstData.Count > 0) ? ResObj.m_lstData[0] as MediaReq : null;
							// Looks up the channel by the request's Uuid in the DataCenter
							// instance returned by Units.inst().
							Unit unit		= ((DataCenter)Units.inst()).GetChannel(medReq.Uuid);
							if(unit != null)
							{
								if((ChannelType)unit.ChannelType == ChannelType.CHANNEL_TYPE_VIDEO)
								{
									VideoProfileInfo vpfInfo	= ((CameraEx)unit).GetVideoProfileInfo(medReq.m_nProfile);
									if(vpfInfo != null)
									{
										ResObj.m_lstData.Add(vpfInfo);
									}
								}
							}
						}
						// Video wall clients get the contract-resolver serializer. Other clients
						// go through MakeResponsePacket2, which writes MediaReq and
						// VideoProfileInfo by hand.
						if(this.nClientType == MODEL_TYPE.MODEL_VIDEO_WALL)
						{
							btResponsePacket = MakeResponsePacket(ResObj, MessageType.Response);
						}
						else
						{
							btResponsePacket = MakeResponsePacket2(ResObj, MessageType.Response);
						}
						break;
					case REQ_TYPE.REQ_SEARCH_AI:
						btResponsePacket = MakeResponsePacket_SearchAI(ResObj);
						break;
					case REQ_TYPE.REQ_SEARCH_BESTSHOT:
						btResponsePacket = MakeResponsePacket_SearchBestshot(ResObj);
						break;
					default:
						btResponsePacket = MakeResponsePacket(ResObj, MessageType.Response);
						break;
				}
				// A null packet, for example after a failed file read, results in no send.
				if(btResponsePacket != null)
				{
					pSendPacket	= new SendPacket(this.Client, btResponsePacket);
					this.BeginSend(pSendPacket, true);
				}
			}
			catch(Exception e)
			{
                log.errorf("[EXCEPTION] CMD({0}/{1}) SEQ({2}) SessID({3})", ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID);
                log.exception(e);
			}
			return 0;
		}
		/// <summary>
		/// Routes REQ_MEDIA_OPEN to the hand-written JSON writer and every other command to the
		/// standard serializer.
		/// </summary>
		private byte[] MakeResponsePacket2(RequestObj ResObj, MessageType msgtype)
		{
			byte[] btPacket	= null;
			if(ResObj.m_nCommand == REQ_TYPE.REQ_MEDIA_OPEN)
			{
				btPacket = MakeResponsePacket_MediaOpen(ResObj, msgtype);
			}
			else
			{
				btPacket = MakeResponsePacket(ResObj, msgtype);
			}
			return btPacket;
		}
		/// <summary>
		/// JSON-only response; the null extension selects the header form without an extension
		/// length.
		/// </summary>
		private byte[] MakeResponsePacket(RequestObj ResObj, MessageType msgtype)
		{
			return MakeResponsePacket(ResObj, (byte[])null, msgtype);
		}
        /// <summary>
        /// Lays out a response as the header, then nBodySize bytes of UTF-8 JSON, then the optional
        /// extension. AwbServer uses default JsonConvert settings; the other types are indented and
        /// filtered by JsonContractResolver(msgtype). Example: with header size H, 120 bytes of
        /// JSON and a 5000-byte extension, the packet is H+5120 bytes and the extension starts at
        /// offset H+120.
        /// </summary>
        private byte[] MakeResponsePacket(RequestObj ResObj, byte[] btExtData, MessageType msgtype)
		{
			CS_HEADER_PACKET dpReplyHEADER = new CS_HEADER_PACKET();
			int nHeaderSize	= Marshal.SizeOf(typeof(CS_HEADER_PACKET));
			byte[] btPacket	= null;
            string json     = null;

            if (msgtype == MessageType.AwbServer)
                json = JsonConvert.SerializeObject(ResObj.m_lstData);
            else
                json = JsonConvert.SerializeObject(ResObj.m_lstData, Formatting.Indented, new JsonSerializerSettings { ContractResolver = new JsonContractResolver(msgtype) });
            
			byte[] btJson	= Encoding.UTF8.GetBytes(json);
			
			// An empty extension is handled like none, using the SetHeader overload without an
			// extension length.
			if(btExtData == null || btExtData.Length == 0)
			{
				dpReplyHEADER.SetHeader(ResObj.m_nSessID, CS_PACKET_TYPE.TYPE_JSON, ResObj, btJson.Length);
				btPacket = CS_HEADER_PACKET.Binary_StructuresToBytes(dpReplyHEADER, btJson);
			}
			else
			{
				dpReplyHEADER.SetHeader(ResObj.m_nSessID, CS_PACKET_TYPE.TYPE_JSON, ResObj, btJson.Length, btExtData.Length);
				btPacket		= CS_HEADER_PACKET.Binary_StructuresToBytes(dpReplyHEADER, btJson);
				Array.Resize(ref btPacket, btPacket.Length + btExtData.Length);
				// The extension offset is read from dpReplyHEADER.nBodySize, the JSON length that
				// SetHeader recorded.
				Buffer.BlockCopy(btExtData, 0, btPacket, nHeaderSize + dpReplyHEADER.nBodySize, btExtData.Length);
			}
            return btPacket;
		}
		/// <summary>
		/// Builds a response whose extension is the whole content of strFileName. A null or empty
		/// name gives a JSON-only packet. Errors are logged and whatever btPacket holds is
		/// returned, which may be null. The header uses m_nSessID, which OnResponse has already
		/// copied into ResObj.
		/// </summary>
		private byte[] MakeResponseFilePacket(RequestObj ResObj, string strFileName, MessageType msgtype)
		{
			FileStream fs	= null;
			byte[] btPacket	= null;
			try
			{
				if(strFileName != null && strFileName != "")
				{
					fs	= new FileStream(strFileName, FileMode.Open, FileAccess.Read);
				}
				// The file length is cast to int because it becomes the extension size and the
				// array resize amount.
				int fsLen		= (fs != null) ? (int)fs.Length : 0;
				CS_HEADER_PACKET dpReplyHEADER = new CS_HEADER_PACKET();
				int nHeaderSize	= Marshal.SizeOf(typeof(CS_HEADER_PACKET));
				string json		= (msgtype == MessageType.AwbServer)
									? JsonConvert.SerializeObject(ResObj.m_lstData)
									: JsonConvert.SerializeObject(ResObj.m_lstData, Formatting.Indented, new JsonSerializerSettings { ContractResolver = new JsonContractResolver(msgtype) });
				byte[] btJson	= Encoding.UTF8.GetBytes(json);
				dpReplyHEADER.SetHeader(m_nSessID, CS_PACKET_TYPE.TYPE_JSON, ResObj, btJson.Length, fsLen);
				btPacket		= CS_HEADER_PACKET.Binary_StructuresToBytes(dpReplyHEADER, btJson);
				if(fsLen > 0)
				{				
					// 파일 사이즈가 배열에 할당할수 있는 최대 크기 초과 System.OutOfMemoryException
					Array.Resize(ref btPacket, btPacket.Length + (int)fsLen);
					// The file bytes are read straight into the packet after the JSON, at header
					// size plus nBodySize.
					fs.Read(btPacket, nHeaderSize + dpReplyHEADER.nBodySize, fsLen);
				}
			}
			catch(Exception e)
			{
                log.exception(e);
			}
			finally
			{
				// The stream is closed on success and on failure.
				if(fs != null) fs.Close();
			}
			return btPacket;
		}
		#endregion

		#region Event (JSON / BINARY)	
		/// <summary>
		/// Sends an event whose JSON the caller has already serialized. The bytes are wrapped with
		/// a TYPE_EVENT header that carries the event command and subcommand. Failures are logged;
		/// the return value is 0 in every case.
		/// </summary>
		public int OnEvent(EVENT_TYPE command, SUB_EVENT_TYPE subCommand, byte[] btJson, byte[] btExtData)
		{
			byte[] btEventPacket	= null;
			SendPacket pSendPacket	= null;
			try
			{
				btEventPacket = MakeEventPacket(command, subCommand, btJson, btExtData);
				if(btEventPacket != null)
				{
					pSendPacket	= new SendPacket(Client, btEventPacket);
					BeginSend(pSendPacket, true);
				}
			}
			catch(Exception e)
			{
                log.exception(e);
			}
			return 0;
		}
		/// <summary>
		/// Event packet with no binary extension.
		/// </summary>
		private byte[] MakeEventPacket(EVENT_TYPE command, SUB_EVENT_TYPE subCommand, byte[] btJson)
		{
			return MakeEventPacket(command, subCommand, btJson, (byte[])null);
		}
		/// <summary>
		/// Same layout as MakeResponsePacket, but with TYPE_EVENT and an EVENT_TYPE command in the
		/// header. btJson must not be null, because its length goes into the header.
		/// </summary>
		private byte[] MakeEventPacket(EVENT_TYPE command, SUB_EVENT_TYPE subCommand, byte[] btJson, byte[] btExtData)
		{
			CS_HEADER_PACKET dpReplyHEADER = new CS_HEADER_PACKET();
			int nHeaderSize	= Marshal.SizeOf(typeof(CS_HEADER_PACKET));
			byte[] btPacket	= null;
			if(btExtData == null || btExtData.Length == 0)
			{
				dpReplyHEADER.SetHeader(this.nSessID, CS_PACKET_TYPE.TYPE_EVENT, command, subCommand, btJson.Length);
				btPacket = CS_HEADER_PACKET.Binary_StructuresToBytes(dpReplyHEADER, btJson);
			}
			else
			{
				dpReplyHEADER.SetHeader(this.nSessID, CS_PACKET_TYPE.TYPE_EVENT, command, subCommand, btJson.Length, btExtData.Length);
				btPacket		= CS_HEADER_PACKET.Binary_StructuresToBytes(dpReplyHEADER, btJson);
				Array.Resize(ref btPacket, btPacket.Length + btExtData.Length);
				Buffer.BlockCopy(btExtData, 0, btPacket, nHeaderSize + dpReplyHEADER.nBodySize, btExtData.Length);
			}
            return btPacket;
		}
        #endregion
        #region Media
        /// <summary>
        /// Files a media session under each stream key its type implies. LIVE_VIDEO also fills
        /// STREAM_PLAY, TALK_AUDIO also fills IPSPEAKER_AUDIO, and PLAYBACK_VIDEO also fills
        /// DOWNLOAD and STREAM_DOWNLOAD. STREAM_ARCHIVE, STREAM_PLAY, IPSPEAKER_AUDIO and DOWNLOAD
        /// map only to themselves. A connected session already held under a key is closed before it
        /// is replaced. Example: a new live session closes a connected session stored under
        /// STREAM_PLAY.
        /// </summary>
        public void SetMediaSessionReference(MediaSession session)
        {
            lock (m_dicMediaSession)
            {
                STREAM_TYPE streamType  = session.nSessType;
                // The & test needs every bit of the flag constant, so a session whose type holds
                // several flags goes through several of the blocks below.
                if ((streamType & STREAM_TYPE.LIVE_VIDEO) == STREAM_TYPE.LIVE_VIDEO)
                {
                    if (m_dicMediaSession.ContainsKey(STREAM_TYPE.LIVE_VIDEO))
                    {
                        if (m_dicMediaSession[STREAM_TYPE.LIVE_VIDEO].IsConnected) m_dicMediaSession[STREAM_TYPE.LIVE_VIDEO].Close();
                        m_dicMediaSession[STREAM_TYPE.LIVE_VIDEO]	= session;
                    }
                    else
                    {
                        m_dicMediaSession.Add(STREAM_TYPE.LIVE_VIDEO, session);
                    }
                    // The same live session object is also stored under STREAM_PLAY.
                    if (m_dicMediaSession.ContainsKey(STREAM_TYPE.STREAM_PLAY))
                    {
                        if (m_dicMediaSession[STREAM_TYPE.STREAM_PLAY].IsConnected) m_dicMediaSession[STREAM_TYPE.STREAM_PLAY].Close();
                        m_dicMediaSession[STREAM_TYPE.STREAM_PLAY]	= session;
                    }
                    else
                    {
                        m_dicMediaSession.Add(STREAM_TYPE.STREAM_PLAY, session);
                    }
                }
                if ((streamType & STREAM_TYPE.TALK_AUDIO) == STREAM_TYPE.TALK_AUDIO)
                {
                    if (m_dicMediaSession.ContainsKey(STREAM_TYPE.TALK_AUDIO))
                    {
                        if (m_dicMediaSession[STREAM_TYPE.TALK_AUDIO].IsConnected) m_dicMediaSession[STREAM_TYPE.TALK_AUDIO].Close();
                        m_dicMediaSession[STREAM_TYPE.TALK_AUDIO]	= session;
                    }
                    else
                    {
                        m_dicMediaSession.Add(STREAM_TYPE.TALK_AUDIO, session);
                    }
                    if (m_dicMediaSession.ContainsKey(STREAM_TYPE.IPSPEAKER_AUDIO))
                    {
                        if (m_dicMediaSession[STREAM_TYPE.IPSPEAKER_AUDIO].IsConnected) m_dicMediaSession[STREAM_TYPE.IPSPEAKER_AUDIO].Close();
                        m_dicMediaSession[STREAM_TYPE.IPSPEAKER_AUDIO]	= session;
                    }
                    else
                    {
                        m_dicMediaSession.Add(STREAM_TYPE.IPSPEAKER_AUDIO, session);
                    }
                }
                if ((streamType & STREAM_TYPE.PLAYBACK_VIDEO) == STREAM_TYPE.PLAYBACK_VIDEO)
                {
                    if (m_dicMediaSession.ContainsKey(STREAM_TYPE.PLAYBACK_VIDEO))
                    {
                        if (m_dicMediaSession[STREAM_TYPE.PLAYBACK_VIDEO].IsConnected) m_dicMediaSession[STREAM_TYPE.PLAYBACK_VIDEO].Close();
                        m_dicMediaSession[STREAM_TYPE.PLAYBACK_VIDEO]	= session;
                    }
                    else
                    {
                        m_dicMediaSession.Add(STREAM_TYPE.PLAYBACK_VIDEO, session);
                    }
                    if (m_dicMediaSession.ContainsKey(STREAM_TYPE.DOWNLOAD))
                    {
                        if (m_dicMediaSession[STREAM_TYPE.DOWNLOAD].IsConnected) m_dicMediaSession[STREAM_TYPE.DOWNLOAD].Close();
                        m_dicMediaSession[STREAM_TYPE.DOWNLOAD]	= session;
                    }
                    else
                    {
                        m_dicMediaSession.Add(STREAM_TYPE.DOWNLOAD, session);
                    }
                    if (m_dicMediaSession.ContainsKey(STREAM_TYPE.STREAM_DOWNLOAD))
                    {
                        if (m_dicMediaSession[STREAM_TYPE.STREAM_DOWNLOAD].IsConnected) m_dicMediaSession[STREAM_TYPE.STREAM_DOWNLOAD].Close();
                        m_dicMediaSession[STREAM_TYPE.STREAM_DOWNLOAD]	= session;
                    }
                    else
                    {
                        m_dicMediaSession.Add(STREAM_TYPE.STREAM_DOWNLOAD, session);
                    }
                }
                if ((streamType & STREAM_TYPE.STREAM_ARCHIVE) == STREAM_TYPE.STREAM_ARCHIVE)
                {
                    if (m_dicMediaSession.ContainsKey(STREAM_TYPE.STREAM_ARCHIVE))
                    {
                        if (m_dicMediaSession[STREAM_TYPE.STREAM_ARCHIVE].IsConnected) m_dicMediaSession[STREAM_TYPE.STREAM_ARCHIVE].Close();
                        m_dicMediaSession[STREAM_TYPE.STREAM_ARCHIVE]	= session;
                    }
                    else
                    {
                        m_dicMediaSession.Add(STREAM_TYPE.STREAM_ARCHIVE, session);
                    }
                }
                // A later block can overwrite a key that an earlier block already set for this
                // same call.
                if ((streamType & STREAM_TYPE.STREAM_PLAY) == STREAM_TYPE.STREAM_PLAY)
                {
                    if (m_dicMediaSession.ContainsKey(STREAM_TYPE.STREAM_PLAY))
                    {
                        if (m_dicMediaSession[STREAM_TYPE.STREAM_PLAY].IsConnected) m_dicMediaSession[STREAM_TYPE.STREAM_PLAY].Close();
                        m_dicMediaSession[STREAM_TYPE.STREAM_PLAY]	= session;
                    }
                    else
                    {
                        m_dicMediaSession.Add(STREAM_TYPE.STREAM_PLAY, session);
                    }
                }
                if ((streamType & STREAM_TYPE.IPSPEAKER_AUDIO) == STREAM_TYPE.IPSPEAKER_AUDIO)
                {
                    if (m_dicMediaSession.ContainsKey(STREAM_TYPE.IPSPEAKER_AUDIO))
                    {
                        if (m_dicMediaSession[STREAM_TYPE.IPSPEAKER_AUDIO].IsConnected) m_dicMediaSession[STREAM_TYPE.IPSPEAKER_AUDIO].Close();
                        m_dicMediaSession[STREAM_TYPE.IPSPEAKER_AUDIO]	= session;
                    }
                    else
                    {
                        m_dicMediaSession.Add(STREAM_TYPE.IPSPEAKER_AUDIO, session);
                    }
                }
                if ((streamType & STREAM_TYPE.DOWNLOAD) == STREAM_TYPE.DOWNLOAD)
                {
                    if (m_dicMediaSession.ContainsKey(STREAM_TYPE.DOWNLOAD))
                    {
                        if (m_dicMediaSession[STREAM_TYPE.DOWNLOAD].IsConnected) m_dicMediaSession[STREAM_TYPE.DOWNLOAD].Close();
                        m_dicMediaSession[STREAM_TYPE.DOWNLOAD]	= session;
                    }
                    else
                    {
                        m_dicMediaSession.Add(STREAM_TYPE.DOWNLOAD, session);
                    }
                }
            }
        }
		/// <summary>
		/// Returns null when nothing is stored under the exact key. Because keys are single flags,
		/// a combined flag value finds nothing.
		/// </summary>
		public MediaSession GetMediaSessionReference(STREAM_TYPE streamType)
		{
			MediaSession tSession	= null;
			lock(m_dicMediaSession)
			{
				if(m_dicMediaSession.ContainsKey(streamType))
				{
					m_dicMediaSession.TryGetValue(streamType, out tSession);
				}
			}
			return tSession;
		}
		/// <summary>
		/// False when no session is stored under the key; otherwise the stored session's
		/// IsConnected at the moment of the call.
		/// </summary>
		public bool IsMediaSessionConnected(STREAM_TYPE streamType)
		{
			bool bRtn	= false;
			lock(m_dicMediaSession)
			{
				MediaSession tSession	= null;
				if(m_dicMediaSession.TryGetValue(streamType, out tSession))
				{
					bRtn	= tSession.IsConnected;
				}
			}
			return bRtn;
		}
        #endregion
        #region send
        /// <summary>
        /// Marshals a MEDIA struct together with this session's id into header-framed bytes and
        /// queues them. It passes false to BeginSend, where responses and events pass true. It
        /// returns -1 only when marshaling yields null.
        /// </summary>
        public int OnMedia(MEDIA MedObj)
		{
			byte[] btMedia		= null;
			SendPacket pSendPacket	= null;
			try
			{
				if((btMedia = CS_HEADER_PACKET.Marshal_ObjectToBytes(MedObj, typeof(MEDIA), m_nSessID)) == null)
				{
					return -1;
				}
				pSendPacket	= new SendPacket(this.Client, btMedia);
			}
			catch(Exception e)
			{
                log.exception(e);
			}
			BeginSend(pSendPacket, false);
			return 0;
		}
		/// <summary>
		/// Sends synchronously through the base class, then calls OnSent so the packet is disposed.
		/// </summary>
		private int SendEx(SendPacket packet)
		{
			int nRtn	= base.Send(packet);
			OnSent(packet);
			return nRtn;
		}        
		/// <summary>
		/// Queues bytes exactly as given, so the caller must supply a complete header-framed
		/// packet.
		/// </summary>
		public int SendPacket(byte[] btPacket)
		{
			SendPacket pSendPacket	= new SendPacket(Client, btPacket);
			BeginSend(pSendPacket, true);
			return 0;
		}
		#endregion
		#endregion
		#endregion

		#region Property
		/// <summary>
		/// The base field is a uint, but the getter first truncates it to ushort, so only the low
		/// 16 bits count. Example: a stored value of 0x00010002 reads back as 0x0002.
		/// </summary>
		public STREAM_TYPE	nSessType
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
		#endregion

		#region Operator / Request
		/// <summary>
		/// The extension body carries the update file. Its target path is the configured Path plus
		/// \Temp\ and FileName, or c:\Temp\ and FileName when no Path is set. A name that resolves
		/// outside that folder returns null, so nothing is forwarded. When m_bIsSendFile is set,
		/// the bytes are saved only if no file exists yet and their length equals m_nFileSize.
		/// Otherwise an existing file is required, and without one RES_WARN_NOT_EXIST_ITEM is set
		/// while the request is still forwarded.
		/// </summary>
		public RequestObj Req_SwUpdate(CS_HEADER_PACKET header, RecvPacket packet, string strJson)
		{
			byte[] btData = new byte[0];
			RequestObj ReqObj = MakeRequestObject(header, packet.Buffer, strJson, ref btData);
			if (ReqObj == null || ReqObj.m_lstData.Count == 0 || ReqObj.m_lstData[0].GetType() != typeof(SwUpgrade)) return null;

			SwUpgrade mtCtrl = (SwUpgrade)ReqObj.m_lstData[0];

			// The "Path" setting from SystemConfig selects the base folder; the empty default
			// selects the c:\Temp branch.
			string tempPath = SystemConfig.GetValue("Path", "");
			if (tempPath.Length > 0)
			{
				if (Directory.Exists(tempPath + @"\Temp") == false) Directory.CreateDirectory(tempPath + @"\Temp");
				mtCtrl.m_strFileName = string.Format(@"{0}\Temp\{1}", tempPath, mtCtrl.FileName);
			}
			else
			{
				mtCtrl.m_strFileName = string.Format(@"c:\Temp\{0}", mtCtrl.FileName);
			}
			// Containment is checked on the fully built path, so a FileName such as "..\x.bin"
			// resolves outside Temp and the request is dropped.
			if (!IsPathInFolder((tempPath.Length > 0) ? tempPath + @"\Temp" : @"c:\Temp", mtCtrl.m_strFileName)) return null;
			if (mtCtrl.m_bIsSendFile == true)
			{
				if (CommUtil.IsExistsFile(mtCtrl.m_strFileName) == false)
				{
					// If the length does not match, no file is written, but the request is still
					// forwarded.
					if (btData.Length == mtCtrl.m_nFileSize)
					{
						CommUtil.SaveFile(mtCtrl.m_strFileName, btData, 0, btData.Length);
					}
				}
			}
			else
			{
				if (CommUtil.IsExistsFile(mtCtrl.m_strFileName) == false)
				{
					ReqObj.m_nResCode = RES_CODE.RES_WARN_NOT_EXIST_ITEM;
				}
			}

			return ReqObj;
		}
		/// <summary>
		/// Same folder and containment rules as Req_SwUpdate. Here the bytes are saved whenever
		/// their length equals m_nFileSize, without first checking whether the file already exists.
		/// </summary>
		public RequestObj Req_ConfigImport(CS_HEADER_PACKET header, RecvPacket packet, string strJson)
		{
			byte[] btData = new byte[0];
			RequestObj ReqObj = MakeRequestObject(header, packet.Buffer, strJson, ref btData);
			if (ReqObj == null || ReqObj.m_lstData.Count == 0 || ReqObj.m_lstData[0].GetType() != typeof(CfgImport)) return null;
			CfgImport Ci = (CfgImport)ReqObj.m_lstData[0];

			string tempPath = SystemConfig.GetValue("Path", "");
			if (tempPath.Length > 0)
			{
				if (Directory.Exists(tempPath + @"\Temp") == false) Directory.CreateDirectory(tempPath + @"\Temp");
				Ci.m_strFileName = string.Format(@"{0}\Temp\{1}", tempPath, Ci.FileName);
			}
			else
			{
				Ci.m_strFileName = string.Format(@"c:\Temp\{0}", Ci.FileName);
			}
			if (!IsPathInFolder((tempPath.Length > 0) ? tempPath + @"\Temp" : @"c:\Temp", Ci.m_strFileName)) return null;
			if (btData.Length == Ci.m_nFileSize)
			{
				CommUtil.SaveFile(Ci.m_strFileName, btData, 0, btData.Length);
			}
			return ReqObj;
		}
		/// <summary>
		/// Only settles the output path; no file is written here. OnResponse later reads the file
		/// named in m_strFileName and appends it to the reply. Without a configured Path, the
		/// folder is Temp under the user's Personal folder, created if missing.
		/// </summary>
		public RequestObj Req_ConfigExport(CS_HEADER_PACKET header, string strJson)
		{
			RequestObj ReqObj = MakeRequestObject(header, strJson);
			if (ReqObj == null || ReqObj.m_lstData.Count == 0 || ReqObj.m_lstData[0].GetType() != typeof(CfgExport)) return null;
			CfgExport Ci = (CfgExport)ReqObj.m_lstData[0];

			string tempPath = SystemConfig.GetValue("Path", "");
			if (tempPath.Length > 0)
			{
				if (Directory.Exists(tempPath + @"\Temp") == false) Directory.CreateDirectory(tempPath + @"\Temp");
				Ci.m_strFileName = string.Format(@"{0}\Temp\{1}", tempPath, Ci.FileName);
			}
			else
			{
				string strTempFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Temp";
				if (Directory.Exists(strTempFolder) == false) Directory.CreateDirectory(strTempFolder);
				Ci.m_strFileName = string.Format(strTempFolder + @"\{0}", Ci.FileName);
				// Containment check for the Personal-folder branch; the configured-Path branch is
				// checked below.
				if (!IsPathInFolder(strTempFolder, Ci.m_strFileName)) return null;
			}
			if (tempPath.Length > 0 && !IsPathInFolder(tempPath + @"\Temp", Ci.m_strFileName)) return null;
			return ReqObj;
		}
		/// <summary>
		/// A heartbeat whose type is 0 is consumed here, so nothing is forwarded. Any other type is
		/// forwarded. The first data object is expected to be a HeartBeat.
		/// </summary>
		public RequestObj Req_HeartBeat(CS_HEADER_PACKET header, string strJson)
		{
			RequestObj ReqObj = MakeRequestObject(header, strJson);
			if (ReqObj == null)
			{
				log.warnf("Req_HeartBeat : ReqObj is null, json => {0}", strJson);
			    return null;
			}

		    if (((HeartBeat)ReqObj.m_lstData[0]).m_nHeartbeatType == 0)
		    {
                return null;
		    }

		    return ReqObj;
		}
		public RequestObj Req_AssignSystemManager(CS_HEADER_PACKET header, string strJson)
		{
			RequestObj ReqObj = MakeRequestObject(header, strJson);
			if (ReqObj != null)
			{
				SmAssignInfo info	= (SmAssignInfo)ReqObj.m_lstData[0];
				if(info.m_strAddress == "127.0.0.1" || info.m_strAddress.StartsWith("169.254", StringComparison.Ordinal))
				{
					string str = string.Format("Req_AssignSystemManager : SM Address is ({0}),", info.m_strAddress);
					// m_Sock.RemoteEndPoint is cast to IPEndPoint to read the peer address.
					info.m_strAddress	= ((IPEndPoint)m_Sock.RemoteEndPoint).Address.ToString();
					str += string.Format("Read from socket IP is {0}. It is changed.", info.m_strAddress);
					log.info(str);
				}
				log.infof("Req_AssignSystemManager : SM Address({0}), Port({1}), SiteUuid({2})", info.m_strAddress, info.m_nPort, info.m_nSiteGuid);
			}
			else
			{
				log.warnf("Req_AssignSystemManager : ReqObj is null, json => {0}", strJson);
			}
			return ReqObj;
		}
		/// <summary>
		/// Both paths are normalized with GetFullPath, and a single backslash is added to the
		/// folder, so "C:\Temp" cannot match "C:\TempX\a". The comparison ignores case. Example:
		/// folder C:\Data\Temp and file C:\Data\Temp\..\a.cfg normalize to C:\Data\a.cfg, giving
		/// false. Any exception, such as one for invalid path characters, also gives false.
		/// </summary>
		private static bool IsPathInFolder(string strFolder, string strFileName)
		{
			try
			{
				string strBase = Path.GetFullPath(strFolder).TrimEnd('\\', '/') + @"\";
				return Path.GetFullPath(strFileName).StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}
		#endregion
		
		#region Operator / Response
		/// <summary>
		/// Frames already-encoded JSON with a TYPE_JSON header and no extension. The hand-written
		/// serializers below use it; neither ref argument is modified.
		/// </summary>
		private byte[] MakeResponsePacket(ref RequestObj ResObj, ref byte[] btJson)
		{
			CS_HEADER_PACKET dpReplyHEADER = new CS_HEADER_PACKET();
			int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
			dpReplyHEADER.SetHeader(ResObj.m_nSessID, CS_PACKET_TYPE.TYPE_JSON, ResObj, btJson.Length);
			byte[] btPacket = CS_HEADER_PACKET.Binary_StructuresToBytes(dpReplyHEADER, btJson);

            return btPacket;
		}
		/// <summary>
		/// Keeps only objects whose exact runtime type is MediaReq or VideoProfileInfo, so
		/// subclasses are excluded. Each kept object is written as a JSON object through its own
		/// WriteJsonData, not through JsonConvert, giving an array such as one MediaReq object
		/// followed by one profile object.
		/// </summary>
		private byte[] MakeResponsePacket_MediaOpen(RequestObj ResObj, MessageType msgtype)
		{
			// MediaOpen의 VideoProfileInfo에서 Circular type Exception.
			// JsonContractResolver을 상속받아 BaseObject의 Serialize타입을 AlarmBaseObject로 변경해 보았으나
			// MONITORING_INFO는 30KB보다 크며, 그 필드의 Type으로 돌고 도는 순환이 많을 것이기 때문에 그 것도 무리라고 생각되고 
			// 앞으로도 다른 구조체로 Serialize하는 경우가 또 생길것 같아서 꼼수로 이렇게 구현함.

			List<BaseObject> res_objs = ResObj.m_lstData.FindAll(delegate(BaseObject obj) {
													return obj.GetType() == typeof(MediaReq)||
															obj.GetType() == typeof(VideoProfileInfo);
										  		});

            StringBuilder sb = new StringBuilder();
            JsonWriter jsonwriter = new JsonTextWriter(new StringWriter(sb));
			jsonwriter.WriteStartArray();
            

			foreach(BaseObject obj in res_objs)
			{
				jsonwriter.WriteStartObject();
                obj.WriteJsonData(ref jsonwriter);
                jsonwriter.WriteEndObject();
			}
			jsonwriter.WriteEndArray();
			
			// Closing flushes the writer, so sb holds the complete array before it is read.
			jsonwriter.Close();

			byte[] btJson = Encoding.UTF8.GetBytes(sb.ToString());
			return this.MakeResponsePacket(ref ResObj, ref btJson);
		}
		/// <summary>
		/// Same hand-written pattern, keeping only objects of exact type SearchAI. An empty match
		/// gives the body "[]".
		/// </summary>
		private byte[] MakeResponsePacket_SearchAI(RequestObj ResObj)
		{
			List<BaseObject> res_objs = ResObj.m_lstData.FindAll(delegate(BaseObject obj) {
													return obj.GetType() == typeof (SearchAI);
										  		});

            StringBuilder sb = new StringBuilder();
            JsonWriter jsonwriter = new JsonTextWriter(new StringWriter(sb));
			jsonwriter.WriteStartArray();
            

			foreach(BaseObject obj in res_objs)
			{
				jsonwriter.WriteStartObject();
                obj.WriteJsonData(ref jsonwriter);
                jsonwriter.WriteEndObject();
			}
			jsonwriter.WriteEndArray();
			
			jsonwriter.Close();

			string strJson	= sb.ToString();
			byte[] btJson	= Encoding.UTF8.GetBytes(strJson);
			return this.MakeResponsePacket(ref ResObj, ref btJson);
		}
		/// <summary>
		/// Same pattern for objects of exact type SearchBestShot. An empty match gives the body
		/// "[]".
		/// </summary>
		private byte[] MakeResponsePacket_SearchBestshot(RequestObj ResObj)
		{
			List<BaseObject> res_objs = ResObj.m_lstData.FindAll(delegate(BaseObject obj) {
													return obj.GetType() == typeof (SearchBestShot);
										  		});

            StringBuilder sb = new StringBuilder();
            JsonWriter jsonwriter = new JsonTextWriter(new StringWriter(sb));
			jsonwriter.WriteStartArray();

			foreach(BaseObject obj in res_objs)
			{
				jsonwriter.WriteStartObject();
                obj.WriteJsonData(ref jsonwriter);
                jsonwriter.WriteEndObject();
			}
			jsonwriter.WriteEndArray();
			
			// Closing flushes the writer before sb is read.
			jsonwriter.Close();

			string strJson	= sb.ToString();
			byte[] btJson	= Encoding.UTF8.GetBytes(strJson);			
			return this.MakeResponsePacket(ref ResObj, ref btJson);
		}
		#endregion
	}
	#endregion
}
