/*
 * Routes event objects from the data layer to this screen's tiles, map tile and mini map.
 * ReceiveUpdateObjectEvent walks every object in an event and, by its runtime type, refreshes
 * screen parameters, user capabilities, the status of the tile showing a camera, recorder disable
 * flags or the mini map. It then passes the whole event to the map tile and mini map. The other
 * handlers find their target tile by camera UID or media ID, or take the first tile in map modes,
 * and call its OnEvent. Handlers that index m_TileCenter.TileList directly lock it first. Talk
 * audio frames leave as MEDIA_TALK requests through RequestEx.
 */
#define __SYNCHRONIZE_BUFFER__

using System;
using System.Collections.Generic;
using System.Drawing;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;

using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;

using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;


namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
	public partial class XScreen
	{
		#region EVENT HANDLER
		/// <summary>
		/// SystemInfo, Domain, UserGroup, Recorder and Layout are matched by exact GetType
		/// equality, so subclasses of them fall through, while Camera uses "is" and also matches
		/// derived types. The language reset and the map forwarding after the loop run once per
		/// event, not once per object.
		/// </summary>
		public void ReceiveUpdateObjectEvent(EventObj EvtObj)
		{
			foreach (BaseObj obj in EvtObj.m_lstData)
			{
				if(obj.GetType() == typeof(SystemInfo))
				{
					// SetParam needs the management Domain for the priority color flag, so it is
					// skipped if that channel is missing or is not a Domain. The single-screen,
					// media-close and link-map settings below still apply in that case.
					Domain dm = m_DataCenter.GetChannel(DEF_VALUE.DEFAULT_MGMT_UID) as Domain;
					if(dm != null)
					{
						SystemInfo dsys = obj as SystemInfo;
						SetParam(dsys.m_nDisplayOSD, dsys.m_nDateFormat, dsys.m_nTimeFormat, dsys.m_bViewCamName2, dsys.m_bKeepAspectRatio, dsys.m_nEventSingleMode, dsys.m_nHighProfileTileWidth, dsys.m_nHighProfileTileHeight, dsys.m_nFullDecChannel, dsys.m_nDeblockingChannel, dsys.IsUseIframeHighPriority, dsys.m_bUseDigitSignature, dsys.KeepVideoUniformity, dsys.m_nBufferingSec, dm.m_bUsePriorityColorDisplayForEvent);
					}
					m_bEventSingleScreenAllCamera = ((SystemInfo)obj).m_bEventSingleScreenAllCamera;
					m_TileCenter.bFullScreenMediaClose = ((SystemInfo)obj).m_bMediaCloseInSingle;
					m_TileCenter.SetIV_LinkMap_MoveMapIcon_Status((SystemInfo)obj);
					// Called with no tile and no camera once the system settings have been
					// applied.
					AutoProfileChange(null, null);
				}
				else if(obj.GetType() == typeof(Domain))
				{
					// For a Domain update, every parameter except the priority color flag comes
					// from the data center's current SystemInfo. The flag comes from the Domain
					// object itself.
					SystemInfo dsys = m_DataCenter.SysInfo;
					SetParam(dsys.m_nDisplayOSD, dsys.m_nDateFormat, dsys.m_nTimeFormat, dsys.m_bViewCamName2, dsys.m_bKeepAspectRatio, dsys.m_nEventSingleMode, dsys.m_nHighProfileTileWidth, dsys.m_nHighProfileTileHeight, dsys.m_nFullDecChannel, dsys.m_nDeblockingChannel, dsys.IsUseIframeHighPriority, dsys.m_bUseDigitSignature, dsys.KeepVideoUniformity, dsys.m_nBufferingSec, ((Domain)obj).m_bUsePriorityColorDisplayForEvent);
					Evt_EventTable();
				}
				else if (obj.GetType() == typeof(UserGroup))
				{
					UserGroup userGroup = (UserGroup)obj;
					SetUserCapToTiles(userGroup);
				}
				else if (obj is Camera)
				{
					// A camera update only changes the tile that currently shows that camera. If
					// no tile shows it, the object is ignored.
					Tile tl = m_TileCenter.GetTileWithCamUID(obj.Uuid);
					if(tl != null)
					{
						tl.Status.m_nUnitCapV2 = ((Camera)obj).Capability;
						tl.Status.m_nPtzCapV2 = ((Camera)obj).PtzCap;
						tl.Status.m_strCamName = ((Camera)obj).Name;
						tl.Status.m_strCamName2 = ((Camera)obj).Name2;
						tl.Status.m_strCamNameExt = ((Camera)obj).PeerAddress;
						
						// For a fisheye sub type, digital zoom, flip, IV rule info and area zoom
						// are all switched off before the fisheye state is decided.
						if((ENTITY_CHANNEL_TYPE_SUB)((Camera)obj).ChannelSubType == ENTITY_CHANNEL_TYPE_SUB.FISHEYE_CAMERA_BACK || (ENTITY_CHANNEL_TYPE_SUB)((Camera)obj).ChannelSubType == ENTITY_CHANNEL_TYPE_SUB.FISHEYE_CAMERA_CENTER || (ENTITY_CHANNEL_TYPE_SUB)((Camera)obj).ChannelSubType == ENTITY_CHANNEL_TYPE_SUB.FISHEYE_CAMERA_FRONT)
						{
							float ddZoom = 0.0f;
							tl.SetDigitalZoom(false, false, ref ddZoom);

							tl.bFlip = false;

							tl.Status.m_bIVRuleInfo = false;
							// bIsFishEye is true only when ScreenType has none of the MASK,
							// OVERLAP_FISHEYE or OVERLAP_PTZ bits. For example, a ScreenType that
							// contains OVERLAP_PTZ gives false, so fisheye is turned off on this
							// tile.
							bool bIsFishEye = (((int)m_Params.ScreenType & (int)SCREEN_TYPE.MASK)                == (int)SCREEN_TYPE.MASK   ||
											  ((int)m_Params.ScreenType & (int)SCREEN_TYPE.OVERLAP_FISHEYE) == (int)SCREEN_TYPE.OVERLAP_FISHEYE ||
											  ((int)m_Params.ScreenType & (int)SCREEN_TYPE.OVERLAP_PTZ)     == (int)SCREEN_TYPE.OVERLAP_PTZ) ? false : true;

							// Dewarp is recomputed only when the fisheye enable state changes. It
							// is turned on only when fisheye is being enabled, no sequence is
							// running, and the view mode is quad, plus or long type.
							if(tl.EnableFisheye != bIsFishEye)
							{
								if(bIsFishEye && !m_bSequence)
								{
									if(tl.Status.m_nCameraViewMode == CAMERA_VIEW_MODE.VIEW_MODE_QUAD ||
									   tl.Status.m_nCameraViewMode == CAMERA_VIEW_MODE.VIEW_MODE_PLUS ||
									   tl.Status.m_nCameraViewMode == CAMERA_VIEW_MODE.VIEW_MODE_LONGTYPE)
									{
										tl.Status.m_bFishEyeDewarpOn = true;
									}
									else
									{
										tl.Status.m_bFishEyeDewarpOn = false;
									}
								}
								else
								{
									tl.Status.m_bFishEyeDewarpOn = false;
								}
								
								tl.EnableFisheye = bIsFishEye;
							}

							tl.bAreaZoom = false;
                        }
						else if((ENTITY_CHANNEL_TYPE_SUB)tl.Status.m_nChannelSubType == ENTITY_CHANNEL_TYPE_SUB.FISHEYE_CAMERA_BACK || (ENTITY_CHANNEL_TYPE_SUB)tl.Status.m_nChannelSubType == ENTITY_CHANNEL_TYPE_SUB.FISHEYE_CAMERA_CENTER || (ENTITY_CHANNEL_TYPE_SUB)tl.Status.m_nChannelSubType == ENTITY_CHANNEL_TYPE_SUB.FISHEYE_CAMERA_FRONT)
						{
							if ((ENTITY_CHANNEL_TYPE_SUB)((Camera)obj).ChannelSubType != ENTITY_CHANNEL_TYPE_SUB.FISHEYE_CAMERA_BACK
							 && (ENTITY_CHANNEL_TYPE_SUB)((Camera)obj).ChannelSubType != ENTITY_CHANNEL_TYPE_SUB.FISHEYE_CAMERA_CENTER
							 && (ENTITY_CHANNEL_TYPE_SUB)((Camera)obj).ChannelSubType != ENTITY_CHANNEL_TYPE_SUB.FISHEYE_CAMERA_FRONT)
							{
								tl.EnableFisheye = false;
								tl.bAreaZoom = false;
							}
						}
						
						// When the camera reports audio off, an active speaker or mic is closed
						// through SetSpeaker and SetMic.
						if(!((Camera)obj).m_bAudioOn)
						{
							if(tl.bSpeaker)
								SetSpeaker(tl, false);
							if(tl.bMic)
								SetMic(tl, false);
						}

						tl.Status.m_nChannelSubType = ((Camera)obj).ChannelSubType;
						tl.Status.m_nPtzInstType = ((Camera)obj).m_nInstType;
						tl.Status.m_nLensType = ((Camera)obj).m_nLensType;
						{
							// For ETC streams, connection follows the parent: the tile becomes
							// connected and enabled only if the parent is a Recorder that is
							// ONLINE and not disabled. Otherwise both flags keep their old values.
							// Other stream types copy the camera's own status.
							if(tl.nStreamType == STREAM_TYPE.ETC)
							{
								BaseUnit parent = m_DataCenter.GetChannel(((Camera)obj).ParentUuid);
								
								if(parent != null && parent.GetType() == typeof(Recorder) && ((((Recorder)parent).Status & ENTITY_STATUS.ONLINE) == ENTITY_STATUS.ONLINE && !((Recorder)parent).Disable))
								{
									tl.bConnect = true;
									tl.bDisable = false;
								}
							}
							else
							{
								tl.bConnect = (((Camera)obj).Status & ENTITY_STATUS.ONLINE) == ENTITY_STATUS.ONLINE;
								tl.bDisable = ((Camera)obj).Disable;
							}
						}

						if(((Camera)obj).m_bCovert)
						{
							// A covert camera stays hidden unless the tile's user capability
							// includes COVERT_READ.
							tl.bCovert = !(((ENTITY_CAPABILITY)tl.nUserCap & ENTITY_CAPABILITY.COVERT_READ) == ENTITY_CAPABILITY.COVERT_READ);
						}
						else
						{
							tl.bCovert = false;
						}

						if (tl.nStreamType == STREAM_TYPE.LIVE_STD || tl.nStreamType == STREAM_TYPE.LIVE_TAB)
						{
							Req_GetVideoInfo(tl);

							// bCameraOff is first true when the LIVE capability bit is not set, then
							// also true when video is off. For example, LIVE set and m_bVideoOn
							// true gives false.
							tl.bCameraOff = (((Camera)obj).Capability & ENTITY_CAPABILITY.LIVE) != ENTITY_CAPABILITY.LIVE;

							tl.bCameraOff = !((Camera)obj).m_bVideoOn || tl.bCameraOff;

							if (!((Camera)obj).m_bAudioOn)
								tl.Status.m_nUnitCapV2 &= ~ENTITY_CAPABILITY.AUDIO;

							// Video loss is only ever set to true here, never cleared.
							if ((((Camera)obj).Status & ENTITY_STATUS.VIDEOLOSS) == ENTITY_STATUS.VIDEOLOSS)
							{
								tl.bVideoLoss = true;
							}

							tl.bDeviceRecord = (((Camera)obj).Status & ENTITY_STATUS.RECORDING) == ENTITY_STATUS.RECORDING;
							// If the camera loses the SPEAKER capability, an active listen request
							// is cancelled with Req_MediaListen before the speaker flag is
							// dropped.
							if ((((Camera)obj).Capability & ENTITY_CAPABILITY.SPEAKER) != ENTITY_CAPABILITY.SPEAKER)
							{
								if (tl.bAudioReq)
								{
									tl.bAudioReq = false;
									Req_MediaListen(tl, false);
								}

								if (tl.bSpeaker)
									tl.bSpeaker = false;
							}
						
							if ((((Camera)obj).Capability & ENTITY_CAPABILITY.MIC) != ENTITY_CAPABILITY.MIC)
							{
								if (tl.bMic)
									tl.bMic = false;
							}

							// Without RECORD_PLAYBACK, the media-received flag is cleared.
							if ((((Camera)obj).Capability & ENTITY_CAPABILITY.RECORD_PLAYBACK) != ENTITY_CAPABILITY.RECORD_PLAYBACK)
									tl.bMediaRecved = false;
						}
						else if (tl.nStreamType == STREAM_TYPE.ETC)
						{
							// ETC tiles never show camera-off. If they lose RECORDSEARCH, the sync
							// playback lock and time are reset and the media is closed.
							tl.bCameraOff = false;

							if (!((Camera)obj).m_bAudioOn)
								tl.Status.m_nUnitCapV2 &= ~ENTITY_CAPABILITY.AUDIO;

							if ((((Camera)obj).Capability & ENTITY_CAPABILITY.RECORDSEARCH) != ENTITY_CAPABILITY.RECORDSEARCH)
							{
								tl.Status.m_bSyncPlaybackMediaRecvedLock = false;
								tl.Status.m_SyncPlaybackTime = new SYSTEM_TIME();
								Req_MediaClose(tl, false, false, false);
							}
						}

						// Status of the selected tile is pushed out only when this screen is the
						// selected screen.
						if (bSelectedScreen && tl.bSelected)
						{
							NotifySelectedTileStatus(tl, false);
						}
						
						AutoProfileChange(tl, (Camera)obj);

						// A MEDIA_CHANNEL_INFO event on a LIVE_STD tile closes and reopens its
						// media while the tile is hidden. The keep-aspect-ratio flag is saved
						// first and written back afterwards, so the reopen leaves that setting as
						// it was.
						if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.MEDIA_CHANNEL_INFO && tl.nStreamType == STREAM_TYPE.LIVE_STD)
						{
							tl.bHide = true;
							bool bKeepAspectRatio = tl.bKeepAspectRatio;
							TileMediaControl(tl, false);
							TileMediaControl(tl, true);
							tl.bKeepAspectRatio = bKeepAspectRatio;
							tl.bHide = false;
						}
					}
				}
				else if(obj.GetType() == typeof(Recorder))
				{
					// Holds the tile list lock while scanning. Only exact Tile instances whose
					// device UID equals the recorder's UUID get its Disable value.
					lock(m_TileCenter.TileList)
					{
						for (int i = 0; i < m_TileCenter.TileList.Count; ++i)
						{
							if (m_TileCenter.TileList[i].GetType() == typeof(Tile))
							{
								if (((Tile)m_TileCenter.TileList[i]).nDeviceUID == ((Recorder)obj).Uuid)
								{
									((Tile)m_TileCenter.TileList[i]).bDisable = ((Recorder)obj).Disable;
								}
							}
						}
					}
				}
				else if(obj.GetType() == typeof(Domain))
				{
					Evt_EventTable();
				}
				else if(obj.GetType() == typeof(Layout))
				{
					Evt_UpdateMiniMap(((Layout)obj).Uuid);
				}
			}
			
			// A language change reloads the screen texts and the map texts once, after all data
			// objects have been handled.
			if(EvtObj.m_nSubCommand == SUB_EVENT_TYPE.CHANGE_LANGUAGE)
			{
				InitLanguage();
				Init_XMapLanguage();
			}

			// The map tile and mini map receive every event here, whatever types it carries.
			MapTile mapTile = m_TileCenter.GetMapTile();

			if(mapTile != null)
			{
				mapTile.OnEvent(EvtObj);
			}

			if(bRenderMiniMap && m_TileCenter.MiniMapTile != null)
			{
				m_TileCenter.MiniMapTile.OnEvent(EvtObj);
			}
		}

		/// <summary>
		/// Only the first data item is examined. Each MaskRect becomes one MASK figure with its
		/// original size and points, and the figures replace the figure list of the exact Tile that
		/// shows that camera. Returns 0 in every case.
		/// </summary>
		int Evt_MaskInfo(EventObj EvtObj)
		{
			if (EvtObj.m_lstData != null && EvtObj.m_lstData.Count > 0)
			{
				CameraMask cam_mask = null;

				if (EvtObj.m_lstData[0].GetType() == typeof(CameraMask))
				{
					cam_mask = (CameraMask)EvtObj.m_lstData[0];
				}

				if (cam_mask != null)
				{
					Tile cur_tl = m_TileCenter.GetTileWithCamUID(cam_mask.Uuid);

					if (cur_tl != null && cur_tl.GetType() == typeof(Tile))
					{
						List<Figure> lstFigure = new List<Figure>();

						foreach (MaskRect m in cam_mask.m_ltMask)
						{
							Figure fg = new Figure();
							fg.m_nFigureType = Figure.FIGURE_TYPE.MASK;
							fg.m_SizeOrg = m.sizeOrg;

							foreach (Point p in m.m_lstPoints)
							{
								// Points are added only when the new figure already has a point
								// list.
								if(fg.m_lstPoints != null)
								{
									fg.m_lstPoints.Add(p);
								}
							}

							lstFigure.Add(fg);
						}

						cur_tl.SetFigureList(lstFigure);
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Each tile with open media is checked against the Recorder entries in the event data by
		/// device UID. On a match, only ETC streams are closed, and the selected tile's status is
		/// sent again.
		/// </summary>
		void SetDisconnectToMediaTile(List<BaseObj> lstEvtData)
		{
			List<Tile> cl_tl = m_TileCenter.GetTileWithMediaOpenStatus();

			foreach (Tile tl in cl_tl)
			{
				if ((Recorder)lstEvtData.Find(list => list.GetType() == typeof(Recorder) ? ((Recorder)list).Uuid == tl.nDeviceUID : false) != null)
				{
					if (tl.nStreamType == STREAM_TYPE.ETC)
						Req_MediaClose(tl, false, false, false);

					if(bSelectedScreen && tl.bSelected)
					{
						NotifySelectedTileStatus(tl, false);
					}
				}
			}
		}
		
		/// <summary>
		/// The map tile and mini map get the confirmation first, then the event status of the tile
		/// showing that camera is reset.
		/// </summary>
		public void Evt_Confirm(EventObj EvtObj)
		{
			MapTile mapTile = m_TileCenter.GetMapTile();

			if (mapTile != null)
			{
				mapTile.OnEvent(EvtObj);
			}

			if(bRenderMiniMap && m_TileCenter.MiniMapTile != null)
			{
				m_TileCenter.MiniMapTile.OnEvent(EvtObj);
			}

			Tile scrTile = m_TileCenter.GetTileWithCamUID(EvtObj.m_Uuid);
			if (scrTile != null)
				scrTile.ResetEventStatus();
		}

		void Evt_MediaEvent(EventObj EvtObj)
		{
			BaseTile baseTile = null;

			// In the map screen modes, the first tile in the list receives the event only if it is
			// exactly a MapTile. The mini map gets it when it is rendered.
			if (m_Params.ScreenMode == SCREEN_MODE.MAPONLY || m_Params.ScreenMode == SCREEN_MODE.MAP_LAYOUT || m_Params.ScreenMode == SCREEN_MODE.MAP_EVENT)
			{
				lock (m_TileCenter.TileList)
				{
					baseTile = m_TileCenter.TileList[0];
				}

				if (baseTile.GetType() == typeof(MapTile))
				{
					baseTile.OnEvent(EvtObj);
				}

				if (bRenderMiniMap && m_TileCenter.MiniMapTile != null)
				{
					m_TileCenter.MiniMapTile.OnEvent(EvtObj);
				}
			}
						
			// MEDIA_RESET reads the first data item as a MediaReq. A MAN_TOT viewer reopens
			// LIVE_STD streams at the current time; in every other case the tile's media is
			// closed.
			if (EvtObj.m_nCommand == EVENT_TYPE.MEDIA_RESET)
			{
				Tile tile = m_TileCenter.GetTileWithCamUID(EvtObj.m_Uuid);
				baseTile = tile;
				if(tile != null)
				{
					if(m_nViewerType == MAN_TYPE.MAN_TOT && ((MediaReq)EvtObj.m_lstData[0]).m_nStreamType == STREAM_TYPE.LIVE_STD)
					{
						Req_MediaOpen(tile, tile.Status.m_DeviceUuid, tile.Status.m_CamUuid, STREAM_TYPE.LIVE_STD, SYSTEM_TIME.Now, "", 0, false, Guid.Empty, 0, 0, false, false);
					}
					else
					{
						tile.MediaClose();
					}
				}
			}
			else if (EvtObj.m_nCommand == EVENT_TYPE.MEDIA_CONTROL)
			{
				// MEDIA_CONTROL events find their tile by the media ID in the first MediaCtrl
				// item, not by camera UID.
				if (EvtObj.m_lstData.Count > 0)
				{
					MediaCtrl mediaControl = (MediaCtrl)EvtObj.m_lstData[0];
					Tile tile = m_TileCenter.GetTileWithMediaID(mediaControl.m_nMediaID);
					baseTile = tile;
					if(tile != null)
					{
						baseTile.OnEvent(EvtObj);
					}
				}
			}
			else
			{
				// Every other media command goes to the tile that shows the event's camera.
				Tile tile = m_TileCenter.GetTileWithCamUID(EvtObj.m_Uuid);
				baseTile = tile;
				if(tile != null)
				{
					baseTile.OnEvent(EvtObj);
				}
			}
		}
		
		/// <summary>
		/// Forwards IV rule info to the tile showing the event's camera, if there is one.
		/// </summary>
		void Evt_IVRuleInfo(EventObj EvtObj)
		{
			BaseTile baseTile = m_TileCenter.GetTileWithCamUID(EvtObj.m_Uuid);
			if(baseTile != null)
			{
				baseTile.OnEvent(EvtObj);
			}
		}

		/// <summary>
		/// Forwards device record events to the tile showing the event's camera, if there is one.
		/// </summary>
		void Evt_DeviceRecord(EventObj EvtObj)
		{
			BaseTile baseTile = m_TileCenter.GetTileWithCamUID(EvtObj.m_Uuid);
			if (baseTile != null)
			{
				baseTile.OnEvent(EvtObj);
			}
		}
				
		/// <summary>
		/// An alarm is ignored unless its data contains a Log and the screen has at least one tile.
		/// </summary>
		void Evt_Alarm(EventObj eventObject)
		{
			Log log = eventObject.m_lstData.Find(l => l.GetType() == typeof(Log)) as Log;

			if (log == null)
			{
				return;
			}

			if (m_TileCenter.TileList.Count <= 0)
			{
				return;
			}

			BaseTile baseTile = null;

			// In map modes, the map tile, the mini map and the camera's own tile all receive the
			// alarm, with no full-screen switch.
			if (m_Params.ScreenMode == SCREEN_MODE.MAPONLY || m_Params.ScreenMode == SCREEN_MODE.MAP_LAYOUT || m_Params.ScreenMode == SCREEN_MODE.MAP_EVENT)
			{
				MapTile mapTile = m_TileCenter.GetMapTile();
				if (mapTile != null)
				{
					mapTile.OnEvent(eventObject);
				}

				if (bRenderMiniMap && m_TileCenter.MiniMapTile != null)
				{
					m_TileCenter.MiniMapTile.OnEvent(eventObject);
				}

				baseTile = m_TileCenter.GetTileWithCamUID(eventObject.m_Uuid);

				if (baseTile != null)
				{
					baseTile.OnEvent(eventObject);
				}
			}
			else
			{
				baseTile = m_TileCenter.GetTileWithCamUID(eventObject.m_Uuid);

				// Only screen 1 with EventSingleMode above zero switches to event single view. It
				// full-screens the camera's tile, or, when the camera is not shown and the
				// all-camera option is set, calls SetEventSingleMonitor. The alarm then still goes
				// to the tile.
				if (m_Params.EventSingleMode > 0 && m_nScreenID == 1)
				{
					if(baseTile != null)
					{
						m_TileCenter.SetFullScreen(true, baseTile.nTileID, m_Params.EventSingleMode, false, true);
					}
					else if (m_bEventSingleScreenAllCamera)
					{
						SetEventSingleMonitor(eventObject);
					}
				}

				if (baseTile != null)
				{
					baseTile.OnEvent(eventObject);
				}
			}
		}
			
		/// <summary>
		/// Passes progress on to OnNotifyProgress only when a handler is attached.
		/// </summary>
		void OnNotifyProgressFunc(double dProgress)
		{
			if (OnNotifyProgress != null)
			{
				OnNotifyProgress(dProgress);
			}
		}

		/// <summary>
		/// Reports digital signature verification as complete or failed through
		/// MessageBoxSingleton. Each outcome has its own key string.
		/// </summary>
		void OnNotifyCompleteFunc(bool bComplete)
		{
			if (bComplete)
			{
				MessageBoxSingleton(Language.GetInstance().GetText("IDS_CMS_WARNING"), Language.GetInstance().GetText("IDS_CMS_COMPLETE_VERIFYING_DIGITAL_SIGNATURE"), "DIGITAL_SIGN_COMPLETE");
			}
			else
			{
				MessageBoxSingleton(Language.GetInstance().GetText("IDS_CMS_WARNING"), Language.GetInstance().GetText("IDS_CMS_FAIL_VERIFYING_DIGITAL_SIGNATURE"), "DIGITAL_SIGN_FAILED");
			}
		}

		/// <summary>
		/// Wraps one encoded audio frame in a MediaTalkCtrl with a single talk entry for the camera
		/// and its device, then sends it as a MEDIA_TALK request.
		/// </summary>
		void OnTalkMediaData(UInt32 nTileID, Guid nCamUID, UInt32 nProfile, Guid nDeviceUID, CODEC_TYPE nCodec, byte[] btFrameData)
		{
			RequestObj reqObj = new RequestObj(REQ_TYPE.MEDIA_TALK);
			MediaTalkCtrl mtc = new MediaTalkCtrl();
			mtc.Uuid = nCamUID;
			mtc.ParentUuid = nDeviceUID;
			mtc.AddTalkEntry(nCamUID, nProfile, 0, nDeviceUID);
			mtc.m_nControl = MEDIA_CONTROL.TALK;
			mtc.m_nCodec = nCodec;
			mtc.m_btFrameData = btFrameData;
			reqObj.m_lstData.Add(mtc);

			RequestEx(ref reqObj);
		}

		#endregion
	}
}
