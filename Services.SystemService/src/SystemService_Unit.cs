/*
 * Applies object-update events to the shared data center and passes them on to other managers.
 * Evt_UpdateObject branches first on m_nParam (NOTIFY, ALARM) and then on m_nSubCommand. Site,
 * group, layout-assign and fail-over-complete events go to their own handlers. Other updates look
 * up each stored channel or config by Uuid and copy selected fields into it. The event list is
 * then rebuilt from the stored instances and sent through OnEventEx. Camera status and permission
 * changes are gathered into two lists, which go to mediaProvider.ChangeMediaStatus once all
 * data-center locking is done.
 */
namespace Services.SystemService
{
	using RENSATO.SSM.Libraries.DataStructure;
	using RENSATO.SSM.Libraries.DataStructure.Channels;
	using RENSATO.SSM.Libraries.DataStructure.IManager;
	using System;
	using System.Collections.Generic;
	using RENSATO.SSM.Libraries.DataStructure.Control;
	using Enum = RENSATO.SSM.Libraries.DataStructure;
	using Channels = RENSATO.SSM.Libraries.DataStructure.Channels;
	using Control = RENSATO.SSM.Libraries.DataStructure.Control;

    public partial class SystemService : BaseMan
    {
		#region 이벤트 처리
		/// <summary>
		/// Returns SYS__INVALID_OBJECT_UUID for an empty payload and NONE for ANPR gate info. The
		/// delegated sub-commands return their handler's code. The NOTIFY, ALARM and general update
		/// paths return OnEventEx's result.
		/// </summary>
		private int Evt_UpdateObject(EventObj EvtObj)
		{
			if (EvtObj.m_lstData.Count == 0) return ERROR_CODE.SYS__INVALID_OBJECT_UUID;
			// ANPR gate lists are accepted with NONE and go no further: no data-center update and
			// no forwarding.
			if ((Enum.SUB_EVENT_TYPE)EvtObj.m_nSubCommand == Enum.SUB_EVENT_TYPE.ANPR_GATE_INFO) return ERROR_CODE.NONE; ////------ ANPR_GATE list
			int ret = ERROR_CODE.NONE;
			// Cameras whose live state changed so that they can be shown. The NOTIFY branch and
			// the general BaseUnit loop fill it, and it is used only after those paths, near the
			// end.
			List<BaseObj> lstCameras = new List<BaseObj>();
			// Cameras whose negotiation/active state or access changed the other way. These are
			// sent with a different event type at the end.
			List<BaseObj> lstChangePTZUnauth = new List<BaseObj>();

			// A NOTIFY carries live state from the media side. Only status-related fields are
			// copied, unlike the general branch, which copies configuration fields.
			if (EvtObj.m_nParam == Enum.RSP_CONTEXT_TYPE.NOTIFY)
			{
				// Config objects in a NOTIFY go to OnCallbackEvent as a separate LAYOUT_LIST event
				// before any channel processing. If there is no callback they are dropped, because
				// the list is cleared below.
				List<BaseObj> conlist = EvtObj.m_lstData.FindAll(obj => obj is BaseConfig);
				if (conlist.Count > 0 && OnCallbackEvent != null)
				{
					EventObj refreshevt = new EventObj(Enum.EVENT_TYPE.SERVICE, Enum.SUB_EVENT_TYPE.LAYOUT_LIST);
					refreshevt.m_lstData.AddRange(conlist);
					OnCallbackEvent.Invoke(refreshevt);
				}
				
				// update Channel
				var lstObj = EvtObj.m_lstData.FindAll(obj => (obj is BaseUnit));
				// The payload is cleared so that only the stored instances added in the loop are
				// forwarded. Non-unit objects that are neither configs nor units disappear here.
				EvtObj.m_lstData.Clear();

				// The lock covers every GetChannel/UpdateChannel pair in the loop and is released
				// before OnEventEx, so listeners run unlocked.
				dataCenter.Lock();
				foreach (BaseObj objBase in lstObj)
				{
					var objNew = objBase as BaseUnit;
					var objOld = dataCenter.GetChannel(objNew.Uuid);
					// An update for an unknown Uuid, or one whose runtime type differs from the
					// stored channel, is skipped silently and not forwarded.
					if (objOld == null || objNew.GetType() != objOld.GetType())
						continue;

					// A PASSIVE_INFO update never overwrites a channel stored as ACTIVE. Such an
					// entry is neither updated nor forwarded.
					if (!(objNew.FailoverStatus == Enum.FAILOVER_STATUS.PASSIVE_INFO && objOld.FailoverStatus == Enum.FAILOVER_STATUS.ACTIVE))
					{
						// The old status is saved before it is overwritten, so the camera branch
						// can tell whether the NEGOTIATION/ACTIVE bits changed.
						var tmp = objOld.Status;

						objOld.Status = objNew.Status;
						objOld.PeerAddress = objNew.PeerAddress;
						objOld.Name2 = objNew.Name2;

                        logger.Debug(string.Format("[Evt_UpdateObject From MS] Name : {0}, Status : {1}, Guid : {2}, FailoverStatus : {3}  [{4}]", objNew.Name, objNew.Status, objNew.Uuid, objNew.FailoverStatus, dataCenter.ModelType));

						if (objNew is Channels.MediaGateway)
						{
							(objOld as Channels.MediaGateway).m_bTranscoderLicense = (objNew as Channels.MediaGateway).m_bTranscoderLicense;
						}
						else if (objNew is Recorder)
						{
							(objOld as Recorder).UserAuthorityKey = (objNew as Recorder).UserAuthorityKey;
							(objOld as Recorder).SetupURI = (objNew as Recorder).SetupURI;
							(objOld as Recorder).m_nSSLStatus = (objNew as Recorder).m_nSSLStatus;
						}
						else if (objNew is Camera)
						{
							(objOld as Camera).PtzCap = (objNew as Camera).PtzCap;
							(objOld as Camera).m_lstProfile = (objNew as Camera).m_lstProfile;
							(objOld as Camera).SetupURI = (objNew as Camera).SetupURI;
							(objOld as Camera).m_nVideoCodecCap = (objNew as Camera).m_nVideoCodecCap;
							(objOld as Camera).m_nAudioCodecCap = (objNew as Camera).m_nAudioCodecCap;
							(objOld as Camera).m_nPlayCap = (objNew as Camera).m_nPlayCap;
							(objOld as Camera).m_nSpeedCap = (objNew as Camera).m_nSpeedCap;
							(objOld as Camera).m_nSlowSpeedCap = (objNew as Camera).m_nSlowSpeedCap;
							(objOld as Camera).m_AudioOutInfo = (objNew as Camera).m_AudioOutInfo;
							(objOld as Camera).m_nSSLStatus = (objNew as Camera).m_nSSLStatus;

							// Acts only when the NEGOTIATION|ACTIVE bits differ. Old NEGOTIATION
							// with new NEGOTIATION|ACTIVE enters the live check. Old
							// NEGOTIATION|ACTIVE with new NEGOTIATION goes to the unauthorised
							// list. An unchanged status adds nothing.
							if ((tmp & (Enum.ENTITY_STATUS.NEGOTIATION | Enum.ENTITY_STATUS.ACTIVE))
								!= ((objNew as Camera).Status & (Enum.ENTITY_STATUS.NEGOTIATION | Enum.ENTITY_STATUS.ACTIVE)))
							{
								// The camera must have both bits set to count as live. A camera
								// that reaches both bits while disabled, hidden as covert or
								// lacking LIVE is added to neither list.
								if (((objNew as Camera).Status & (Enum.ENTITY_STATUS.NEGOTIATION | Enum.ENTITY_STATUS.ACTIVE)) == (Enum.ENTITY_STATUS.NEGOTIATION | Enum.ENTITY_STATUS.ACTIVE))
								{
									// A camera counts as covert for this user only when the stored
									// camera is covert and the user lacks COVERT_VIEW on it.
									bool bcovert = (objOld as Camera).m_bCovert && !dataCenter.CheckUserPermission(objNew.Uuid, Enum.USER_CAP.COVERT_VIEW);

									if ((!(objNew as Camera).Disable && !bcovert && ((objOld as Camera).Capability & (Enum.ENTITY_CAPABILITY.LIVE)) == (Enum.ENTITY_CAPABILITY.LIVE)))
									{
										lstCameras.Add(objOld);
									}
								}
								else
								{
									// Any other change of the two bits, such as losing ACTIVE,
									// marks the camera for the unauthorised status change.
									lstChangePTZUnauth.Add(objOld);
								}
							}
						}
						else if (objNew is Channels.Sensor)
						{
							(objOld as Channels.Sensor).m_lstCameraGuid.Clear();
							(objOld as Channels.Sensor).m_lstCameraGuid.AddRange((objNew as Channels.Sensor).m_lstCameraGuid);
						}
						else if (objNew is Channels.Relay)
						{
						}
						else if (objNew is Channels.Epos)
						{
							(objOld as Channels.Epos).m_lstCameraGuid.Clear();
							(objOld as Channels.Epos).m_lstCameraGuid.AddRange((objNew as Channels.Epos).m_lstCameraGuid);
						}

						// Every accepted unit is written back and forwarded, including Relay and
						// unlisted types that only received the common status fields.
						dataCenter.UpdateChannel(objOld);
						EvtObj.m_lstData.Add(objOld);
					}
				}
				dataCenter.UnLock();
				// No OnCallbackEvent is raised for the channel part of a NOTIFY. Only the config
				// part was sent above.
				ret = OnEventEx(EvtObj);
			}
			else if (EvtObj.m_nParam == Enum.RSP_CONTEXT_TYPE.ALARM)
			{
				// Unlike NOTIFY, the ALARM branch never fills the camera lists, so no media status
				// change follows an alarm update.
				var lstUpdateObject = EvtObj.m_lstData.FindAll(obj => (obj is BaseUnit));
				EvtObj.m_lstData.Clear();

				dataCenter.Lock();
				foreach (BaseObj objBase in lstUpdateObject)
				{
					var objNew = objBase as BaseUnit;
					var objOld = dataCenter.GetChannel(objNew.Uuid);
					if (objOld == null || objNew.GetType() != objOld.GetType())
						continue;

					// An ALARM update copies only capability, status and peer address. The event
					// list is refilled with the registry instances, so listeners receive the stored
					// objects.
					objOld.Capability = (objNew.Capability);
					objOld.Capability2 = (objNew.Capability2);
					objOld.Status = (objNew.Status);
					objOld.PeerAddress = (objNew.PeerAddress);

					dataCenter.UpdateChannel(objOld);
					EvtObj.m_lstData.Add(objOld);
				}
				dataCenter.UnLock();
				ret = OnEventEx(EvtObj);
			}
			else if ((Enum.SUB_EVENT_TYPE)EvtObj.m_nSubCommand == Enum.SUB_EVENT_TYPE.SITE_LIST)
			{
				// The delegated sub-commands are checked only when m_nParam is neither NOTIFY nor
				// ALARM. They return directly and skip the media status step at the end.
				return Evt_UpdateSiteTable(EvtObj);
			}
			else if ((Enum.SUB_EVENT_TYPE)EvtObj.m_nSubCommand == Enum.SUB_EVENT_TYPE.GROUP_LIST)
			{
				return Evt_UpdateUsergroupTable(EvtObj);
            }
            else if ((Enum.SUB_EVENT_TYPE)EvtObj.m_nSubCommand == Enum.SUB_EVENT_TYPE.LAYOUT_ASSIGN_LIST_EVT)
            {
				return Evt_LayoutAssignTable(EvtObj);
			}
			else if ((Enum.SUB_EVENT_TYPE)EvtObj.m_nSubCommand == Enum.SUB_EVENT_TYPE.FAIL_OVER_COMPLETE)
			{
				return Evt_FailBack(EvtObj);
			}
			else
			{
				// The original payload is kept in orgList because m_lstData is rebuilt with stored
				// instances below.
				List<BaseObj> orgList = new List<BaseObj>();
				orgList.AddRange(EvtObj.m_lstData);
				EvtObj.m_lstData.Clear();


				// Update Config-----------------------------------------------------------------------
				switch ((Enum.SUB_EVENT_TYPE)EvtObj.m_nSubCommand)
                {
					// For these configuration sub-commands, each BaseConfig or BaseUnit is written
					// to the data center as received, without a lock or an existence check. Other
					// object kinds are dropped. The method returns at once, so the component and
					// channel loops never run for them.
					case Enum.SUB_EVENT_TYPE.GROUP:
					case Enum.SUB_EVENT_TYPE.SCALE:
					case Enum.SUB_EVENT_TYPE.LAYOUT:
					case Enum.SUB_EVENT_TYPE.MD_GROUP:
					case Enum.SUB_EVENT_TYPE.MACRO:
					case Enum.SUB_EVENT_TYPE.ASSIGN_LAYOUT:
					case Enum.SUB_EVENT_TYPE.ASSIGN_MACRO:
					case Enum.SUB_EVENT_TYPE.SITE:
					case Enum.SUB_EVENT_TYPE.CHANGE_CCTV_MAP:
					case Enum.SUB_EVENT_TYPE.REQ_DELETE_MAP:
					case Enum.SUB_EVENT_TYPE.USERGROUP:
					case Enum.SUB_EVENT_TYPE.USER:
					case Enum.SUB_EVENT_TYPE.FAVORITE_KEY_INPUT:
                    case Enum.SUB_EVENT_TYPE.ALARM_RULE:
                    case Enum.SUB_EVENT_TYPE.ASSIGN_MACRO_FAVORITE_KEY:
                    case Enum.SUB_EVENT_TYPE.PAN_PIN_WITH_LAYOUT:
                        foreach (BaseObj objBase in orgList)
						{
							if (objBase is Channels.BaseConfig)
							{
								Channels.BaseConfig objNew = (Channels.BaseConfig)objBase;
								dataCenter.UpdateConfig(objNew);

								EvtObj.m_lstData.Add(objNew);
							}
							else if (objBase is BaseUnit)
							{
								BaseUnit objNew = (BaseUnit)objBase;
								dataCenter.UpdateChannel(objNew);

								EvtObj.m_lstData.Add(objNew);
							}
						}
						// Forwards only the objects that were written. The return skips the
						// bookmark, callback and media status steps.
						return OnEventEx(EvtObj);
				}
				// ----Update Config

				foreach (BaseObj obj in orgList.FindAll(obj => (obj is BaseComponent)))
				{
					// Recorders are left in orgList here and handled by the channel loop below,
					// which also copies their NetInfo, time zone and Name2.
					if (obj is Recorder)
						continue;

					var objNew = obj as BaseUnit;
					var objChannel = dataCenter.GetChannel(objNew.Uuid);
					// An unmatched component is not removed from orgList. It reaches the next
					// loop, where its Uuid lookup fails again and it is skipped.
					if (objChannel == null || objNew.GetType() != objChannel.GetType())
						continue;

					// These common fields are copied for every matched component before its
					// type-specific block. This loop runs before the data-center lock is taken.
					objChannel.Capability = (objNew.Capability);
					objChannel.Capability2 = (objNew.Capability2);
					objChannel.Name = objNew.Name;
					objChannel.Description = objNew.Description;

					(objChannel as BaseComponent).NetInfo = (objNew as BaseComponent).NetInfo.Copy();

					// Domain settings such as log, password, NTP, failover-pause and recognition
					// policy are copied one by one. A field not listed here keeps its stored
					// value.
					if(objNew is Domain)
                    {
						(objChannel as Domain).m_nEventDiscardDuration = (objNew as Domain).m_nEventDiscardDuration;
						(objChannel as Domain).m_nLogExpireDay = (objNew as Domain).m_nLogExpireDay;
						(objChannel as Domain).m_nLogInFailCnt = (objNew as Domain).m_nLogInFailCnt;
						(objChannel as Domain).m_bExpirePassword = (objNew as Domain).m_bExpirePassword;
						(objChannel as Domain).m_nExpirePasswordDay = (objNew as Domain).m_nExpirePasswordDay;
						(objChannel as Domain).m_nNotifyPasswordChangePeriod = (objNew as Domain).m_nNotifyPasswordChangePeriod;
						(objChannel as Domain).m_strCertFileName = (objNew as Domain).m_strCertFileName;
						(objChannel as Domain).m_bUsePriorityColorDisplayForEvent = (objNew as Domain).m_bUsePriorityColorDisplayForEvent;
						(objChannel as Domain).m_bNTPServerEnabled = (objNew as Domain).m_bNTPServerEnabled;
						(objChannel as Domain).m_bUseNTPEnabled = (objNew as Domain).m_bUseNTPEnabled;
						(objChannel as Domain).m_nNTPSyncInterval = (objNew as Domain).m_nNTPSyncInterval;
						(objChannel as Domain).m_strNTPHostName = (objNew as Domain).m_strNTPHostName;
						(objChannel as Domain).m_bPauseFailover = (objNew as Domain).m_bPauseFailover;
						(objChannel as Domain).m_buseParkingCar = (objNew as Domain).m_buseParkingCar;
						(objChannel as Domain).m_nrecognitionPolicy = (objNew as Domain).m_nrecognitionPolicy;

						dataCenter.UpdateChannel(objChannel);
						EvtObj.m_lstData.Add(objChannel);
						// Under the ANPR model, a Domain update also sends an ANPR client-license
						// request with the stored Domain to the ANPR manager.
						if (CommUtil.GetModelType() == Enum.MODEL_TYPE.ANPR)
						{
							RequestObj anpr_licenseinfo = new RequestObj(Enum.REQ_TYPE.SS_GET_ANPR_CLIENT_LICENSE);
							anpr_licenseinfo.m_nSeqID = CommUtil.GetNextSeqID();
							anpr_licenseinfo.m_lstData.Add(objChannel);

							RequestEx(ref anpr_licenseinfo, Enum.MAN_TYPE.ANPR);
						}
					}
					else if (objNew is MediaGateway)
					{
						(objChannel as MediaGateway).m_bUseTranscoder = (objNew as MediaGateway).m_bUseTranscoder;
						(objChannel as MediaGateway).m_nMaxCpuUsage = (objNew as MediaGateway).m_nMaxCpuUsage;
						(objChannel as MediaGateway).m_nMaxMemoryUsage = (objNew as MediaGateway).m_nMaxMemoryUsage;
						(objChannel as MediaGateway).UseFailOver = (objNew as MediaGateway).UseFailOver;
						(objChannel as MediaGateway).FailoverStatus = (objNew as MediaGateway).FailoverStatus;

						dataCenter.UpdateChannel(objChannel);
						EvtObj.m_lstData.Add(objChannel);

						RequestObj refresh_transcode = new RequestObj(Enum.REQ_TYPE.SS_CONTROL, Enum.SUB_REQ_TYPE.GET_TRANSCODE);
						refresh_transcode.m_nSeqID = CommUtil.GetNextSeqID();
						refresh_transcode.m_lstData.Add(objChannel);

						RequestEx(ref refresh_transcode, Enum.MAN_TYPE.MEDIAGATEWAY);
					}
                    else if (objNew is Vmg)
                    {
                        dataCenter.UpdateChannel(objChannel);
                        EvtObj.m_lstData.Add(objChannel);
                        if (CommUtil.GetModelType() == Enum.MODEL_TYPE.ANPR)
                        {
                            RequestObj anpr_licenseinfo = new RequestObj(Enum.REQ_TYPE.SS_GET_ANPR_CLIENT_LICENSE);
                            anpr_licenseinfo.m_nSeqID = CommUtil.GetNextSeqID();
                            anpr_licenseinfo.m_lstData.Add(objChannel);

                            RequestEx(ref anpr_licenseinfo, Enum.MAN_TYPE.ANPR);
                        }
                    }
                    else if (objNew is VideoWall || objNew is DecoderServer)
					{
						// VideoWall and DecoderServer register the incoming object itself, not the
						// stored one changed by the common copy above, and forward that incoming
						// object.
						dataCenter.UpdateChannel(objNew);
						EvtObj.m_lstData.Add(objNew);
					}
					else if (objNew is TransactionServer)
					{
						// Only TransactionServer takes Status in this loop. Its session ID is
						// copied, then a GET_SESSION_ID_COMMON request goes to the event manager.
						objChannel.Status = (objNew.Status);
						(objChannel as TransactionServer).SessionID = (objNew as TransactionServer).SessionID;

						dataCenter.UpdateChannel(objChannel);
						EvtObj.m_lstData.Add(objChannel);

						RequestObj refreshSession = new RequestObj(Enum.REQ_TYPE.SS_CONTROL, Enum.SUB_REQ_TYPE.GET_SESSION_ID_COMMON);
						refreshSession.m_nSeqID = CommUtil.GetNextSeqID();
						refreshSession.m_lstData.Add(objChannel);

						RequestEx(ref refreshSession, Enum.MAN_TYPE.EVENT);
					}
					// Removing from orgList is allowed because the loop walks the separate list
					// returned by FindAll. It keeps handled components out of the channel loop.
					orgList.Remove(obj);
				}

				// Fisheye bookmark refreshes are collected while locked and sent only after
				// UnLock, one request per camera.
				List<Control.BookmarkQueryList> lstInvalidBookmarkQuery = new List<Control.BookmarkQueryList>();
				dataCenter.Lock();
				foreach (BaseObj obj in orgList)
				{
					if (obj is Channels.BaseConfig)
					{
						Channels.BaseConfig objNew = obj as Channels.BaseConfig;
						// A config is applied only if a config with that Uuid already exists.
						// Unknown configs are dropped from the event.
						var objConfig = dataCenter.GetConfig(obj.Uuid);
						if (objConfig != null)
						{
							dataCenter.UpdateConfig(objNew);
							// When a user group's COVERT_VIEW bit differs between the config
							// fetched before UpdateConfig and the incoming one, media permission
							// is refreshed for each live-full media agent.
							if (objNew is Channels.UserGroup && ((objConfig as Channels.UserGroup).m_nPermission & Enum.USER_CAP.COVERT_VIEW) != ((objNew as Channels.UserGroup).m_nPermission & Enum.USER_CAP.COVERT_VIEW))
							{
								IEnumerable<MediaAgent> mediaAgent = mediaProvider.GetMediaAgentAll();
								foreach (MediaAgent ma in mediaAgent)
								{
									if (ma.streamType != Enum.STREAM_TYPE.STREAM_LIVE_FULL)
										continue;

									mediaProvider.UpdateMediaPermission(ma.cameraUuid);
								}
							}
							// The same COVERT_VIEW test repeats to refresh permission for
							// playback-full agents as well.
							if (objNew is Channels.UserGroup && ((objConfig as Channels.UserGroup).m_nPermission & Enum.USER_CAP.COVERT_VIEW) != ((objNew as Channels.UserGroup).m_nPermission & Enum.USER_CAP.COVERT_VIEW))
							{
								IEnumerable<MediaAgent> mediaAgent = mediaProvider.GetMediaAgentAll();
								foreach (MediaAgent ma in mediaAgent)
								{
									if (ma.streamType != Enum.STREAM_TYPE.STREAM_PLAYBACK_FULL)
										continue;

									mediaProvider.UpdateMediaPermission(ma.cameraUuid);
								}
							}

							EvtObj.m_lstData.Add(objNew);
						}
					}
					else if (obj is BaseUnit)
					{
						BaseUnit objNew = obj as BaseUnit;
						var objChannel = dataCenter.GetChannel(objNew.Uuid);
						if (objChannel == null || objNew.GetType() != objChannel.GetType())
							continue;

						// The capability and disable flag are saved before the copy, so the
						// permission and fisheye tests below can compare before and after.
						Enum.ENTITY_CAPABILITY bkp_Capability = objChannel.Capability;
						bool bkp_Disable = objChannel.Disable;

						objChannel.Capability = (objNew.Capability);
						objChannel.Capability2 = (objNew.Capability2);
						objChannel.Disable = objNew.Disable;
						objChannel.Name = objNew.Name;
						objChannel.Description = objNew.Description;
						objChannel.Extension = objNew.Extension;
						objChannel.ExtUuid = objNew.ExtUuid;
						objChannel.FailOverParentGuid = objNew.FailOverParentGuid;
						objChannel.FailoverStatus = objNew.FailoverStatus;

						logger.Debug(string.Format("[Evt_UpdateObject From SM] Name : {0}, Guid : {1}, FailoverStatus : {2}  [{3}]", objNew.Name, objNew.Uuid, objNew.FailoverStatus, dataCenter.ModelType));

						if (objNew is Recorder)
						{
							(objChannel as Recorder).m_TimeZone = (objNew as Recorder).m_TimeZone;
							(objChannel as Recorder).NetInfo = (objNew as Recorder).NetInfo.Copy();
							(objChannel as Recorder).Name2 = (objNew as Recorder).Name2;

							dataCenter.UpdateChannel(objChannel);
							EvtObj.m_lstData.Add(objChannel);
						}
						else if (objNew is Camera)
						{
							// The covert flag is saved before m_bCovert is overwritten, for the
							// permission-change test.
							bool bkp_Covert = (objChannel as Camera).m_bCovert;
							(objChannel as Camera).NetInfo = (objNew as Camera).NetInfo.Copy();
							(objChannel as Camera).ChannelSubType = (objNew as Camera).ChannelSubType;
							(objChannel as Camera).m_lstProfile = (objNew as Camera).m_lstProfile;
							(objChannel as Camera).PtzCap = (objNew as Camera).PtzCap;
							(objChannel as Camera).m_fAngle = (objNew as Camera).m_fAngle;
							(objChannel as Camera).m_nInstType = (objNew as Camera).m_nInstType;
							(objChannel as Camera).m_nPtclType = (objNew as Camera).m_nPtclType;
							(objChannel as Camera).m_nLensType = (objNew as Camera).m_nLensType;
							(objChannel as Camera).m_strRPLNumber = (objNew as Camera).m_strRPLNumber;
							(objChannel as Camera).m_bVideoOn = (objNew as Camera).m_bVideoOn;
							(objChannel as Camera).m_bAudioOn = (objNew as Camera).m_bAudioOn;
							(objChannel as Camera).m_bCovert = (objNew as Camera).m_bCovert;
							(objChannel as Camera).m_strShortCut = (objNew as Camera).m_strShortCut;
							(objChannel as Camera).deviceID = (objNew as Camera).deviceID;
							(objChannel as Camera).anprDirection = (objNew as Camera).anprDirection;
							(objChannel as Camera).anprGatePolicy = (objNew as Camera).anprGatePolicy;
							(objChannel as Camera).anprGateGuid = (objNew as Camera).anprGateGuid;
							(objChannel as Camera).anprUseSignBoard = (objNew as Camera).anprUseSignBoard;
							(objChannel as Camera).anprSignBoardIp = (objNew as Camera).anprSignBoardIp;
							(objChannel as Camera).anprSignBoardPort = (objNew as Camera).anprSignBoardPort;

							// Name2 is taken from the update only when the camera's connect type,
							// from the NetInfo just copied, is not Enc.
							if((objChannel as Camera).NetInfo.m_nConnectType != Enum.CONNECT_TYPE.Enc)
								(objChannel as Camera).Name2 = (objNew as Camera).Name2;

							if (objNew is PanoramaCamera)
							{
								(objChannel as PanoramaCamera).m_nFrameRate = (objNew as PanoramaCamera).m_nFrameRate;
								(objChannel as PanoramaCamera).m_nProfileType = (objNew as PanoramaCamera).m_nProfileType;
							}
							dataCenter.UpdateChannel(objChannel);
							EvtObj.m_lstData.Add(objChannel);

							// Permission changes matter only for a camera whose stored status has
							// both NEGOTIATION and ACTIVE. For other cameras the disable, covert
							// and LIVE/TALK changes are stored without a media refresh.
							if (((objChannel as Camera).Status & (Enum.ENTITY_STATUS.NEGOTIATION | Enum.ENTITY_STATUS.ACTIVE)) == (Enum.ENTITY_STATUS.NEGOTIATION | Enum.ENTITY_STATUS.ACTIVE))
                            {
								// Any change to disable, covert, or the LIVE or TALK capability
								// bits triggers a permission refresh and a reclassification of the
								// camera.
								if (bkp_Disable != objNew.Disable
									|| bkp_Covert != (objNew as Camera).m_bCovert
									|| ((bkp_Capability & ENTITY_CAPABILITY.LIVE) != ((objNew as Camera).Capability & ENTITY_CAPABILITY.LIVE))
									|| ((bkp_Capability & ENTITY_CAPABILITY.TALK) != ((objNew as Camera).Capability & ENTITY_CAPABILITY.TALK)))  // Update Media Permission
                                {
									mediaProvider.UpdateMediaPermission(objNew.Uuid);
					
									bool bcovert = (objChannel as Camera).m_bCovert && !dataCenter.CheckUserPermission(objNew.Uuid, Enum.USER_CAP.COVERT_VIEW);

                                    // Unlike the NOTIFY branch, a camera that is disabled,
                                    // covert-hidden or lacks LIVE goes to the unauthorised list
                                    // here instead of being left out.
                                    if ((!(objChannel as Camera).Disable && !bcovert && ((objChannel as Camera).Capability & (Enum.ENTITY_CAPABILITY.LIVE)) == (Enum.ENTITY_CAPABILITY.LIVE)))
                                    {
                                        lstCameras.Add(objChannel);
                                    }
                                    else
                                    {
										lstChangePTZUnauth.Add(objChannel);
									}

								}
							}

							// When a camera gains FISHEYE, all its bookmarks are deleted straight
							// away. An exception is only logged, so the rest of the update
							// continues.
							if ((bkp_Capability & ENTITY_CAPABILITY.FISHEYE) != ENTITY_CAPABILITY.FISHEYE
								&& ((objNew as Camera).Capability & ENTITY_CAPABILITY.FISHEYE) == ENTITY_CAPABILITY.FISHEYE)
							{
								try
								{
									DeleteCameraBookmarkAll(objChannel.Uuid);
								}
								catch(Exception ex)
								{
                                    logger.Debug(string.Format("[EXCEPTION] SystemService.Evt_UpdateObject() DeleteCameraBookmarkAll() :" + ex.Message));
                                }
							}
							// When a camera loses FISHEYE, a query for its bookmarks is queued. It
							// is keyed by parent and camera Uuid, covers 2000-01-01 00:00:00 to
							// 2030-12-31 23:59:59, and uses track ID -1.
							if ((bkp_Capability & ENTITY_CAPABILITY.FISHEYE) == ENTITY_CAPABILITY.FISHEYE
								&& ((objNew as Camera).Capability & ENTITY_CAPABILITY.FISHEYE) != ENTITY_CAPABILITY.FISHEYE)
							{

								Control.BookmarkQuery query = new BookmarkQuery();
								query.ParentUuid = objChannel.ParentUuid;
								query.Uuid = objChannel.Uuid;
								query.m_tStart = new SYSTEM_TIME(2000, 1, 1, 0, 0, 0, 0);
								query.m_tEnd = new SYSTEM_TIME(2030, 12, 31, 23, 59, 59, 0);
								query.m_nTrackID = -1;

								Control.BookmarkQueryList queryList = new Control.BookmarkQueryList();
								queryList.Uuid = objChannel.ParentUuid;
								queryList.m_lstBookmarkQuery.Add(query);

								lstInvalidBookmarkQuery.Add(queryList);
							}
						}
						else if (objNew is Channels.Sensor)
						{
							(objChannel as Channels.Sensor).ChannelSubType = (objNew as Channels.Sensor).ChannelSubType;

							dataCenter.UpdateChannel(objChannel);
							EvtObj.m_lstData.Add(objChannel);
						}
						else if (objNew is Channels.Relay)
						{
							(objChannel as Channels.Relay).ChannelSubType = (objNew as Channels.Relay).ChannelSubType;
							(objChannel as Channels.Relay).m_nAutoOffTime = (objNew as Channels.Relay).m_nAutoOffTime;
							(objChannel as Channels.Relay).deviceID = (objNew as Channels.Relay).deviceID;

							dataCenter.UpdateChannel(objChannel);
							EvtObj.m_lstData.Add(objChannel);
						}
						else if (objNew is Channels.Epos)
						{
							(objChannel as Channels.Epos).ChannelSubType = (objNew as Channels.Epos).ChannelSubType;

							dataCenter.UpdateChannel(objChannel);
							EvtObj.m_lstData.Add(objChannel);
						}
						else
						{
							// Channel types without a branch of their own still keep the common
							// fields copied above and are forwarded.
							dataCenter.UpdateChannel(objChannel);
							EvtObj.m_lstData.Add(objChannel);
						}
					}
				}
				dataCenter.UnLock();

				// Each queued list goes out as its own UPDATE_FISHEYE_BOOKMARKS request, after the
				// lock is released.
				foreach (Control.BookmarkQueryList invalidBookmarkQuery in lstInvalidBookmarkQuery)
				{
					RequestObj req = new RequestObj(Enum.REQ_TYPE.UPDATE_FISHEYE_BOOKMARKS);
					req.m_lstData.Add(invalidBookmarkQuery);
					Request(ref req);
				}

				// The local callback receives the rebuilt event only for the OBJECT sub-command.
				// Other general updates reach only OnEventEx.
				if (OnCallbackEvent != null && (Enum.SUB_EVENT_TYPE)EvtObj.m_nSubCommand == Enum.SUB_EVENT_TYPE.OBJECT)
				{
					OnCallbackEvent.Invoke(EvtObj);
				}
				switch ((Enum.SUB_EVENT_TYPE)EvtObj.m_nSubCommand)
				{
					case Enum.SUB_EVENT_TYPE.UPDATE_CHANNEL_MEDIA_GW_INFO:
					case Enum.SUB_EVENT_TYPE.UPDATE_CHANNEL_MEDIA_GW_INFO_EX:
					case Enum.SUB_EVENT_TYPE.UPDATE_CHANNEL_MEDIA_GW_INFO_EX_2:
					case Enum.SUB_EVENT_TYPE.UPDATE_CHANNEL_MEDIA_GW_INFO_EX_3:
					case Enum.SUB_EVENT_TYPE.UPDATE_CHANNEL_MEDIA_GW_INFO_EX_4:
					case Enum.SUB_EVENT_TYPE.MODIFY_CHANNEL_MEDIA_GW_INFO:
                        // Media-gateway info updates go to OnEventEx with an extra list holding
                        // MAN_TYPE.HGW. All other sub-commands use the single-argument overload.
                        ret = OnEventEx(EvtObj, new List<Enum.MAN_TYPE> { Enum.MAN_TYPE.HGW });
                        break;
					default:
                        ret = OnEventEx(EvtObj);
                        break;
				}
			}


			// Broadcast 카메라들에 대한 QUERYURI 요청 -> 스냅샷&맵아웃풋 캡쳐용 IP 획득
			if (lstCameras.Count > 0)
			{
				// This point is reached after the NOTIFY, ALARM and general update branches,
				// because every other branch returns earlier. The lists hold cameras that became live-capable
				// and cameras that lost live access or negotiation.
				mediaProvider.ChangeMediaStatus(lstCameras, Enum.EVENT_TYPE.LPR_DEVICE_STATUS_CHANGE);
			}

			// PTZ Unauth
			if (lstChangePTZUnauth.Count > 0)
            {
				// Cameras in the unauthorised list are reported with ANPR_DEVICE_STATUS_CHANGE,
				// separately from the live list above.
				mediaProvider.ChangeMediaStatus(lstChangePTZUnauth, Enum.EVENT_TYPE.ANPR_DEVICE_STATUS_CHANGE);
			}

			// Holds OnEventEx's result for whichever of the three update branches ran. The media
			// status calls above do not change it.
			return ret;
		}
		#endregion
	}

}
