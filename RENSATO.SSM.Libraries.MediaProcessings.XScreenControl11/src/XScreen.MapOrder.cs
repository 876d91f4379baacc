/*
 * Handles commands that a map tile sends to the screen control. The dispatcher moves most commands
 * onto the UI thread, then routes each one to helpers that open or close media, load linked or
 * event layouts, show or hide a mini map, report GPS coordinates and move video tiles over the
 * map. A tile's spot on the map comes from projecting its stored 3D point through the map view and
 * projection matrices into viewport pixels. Helpers share m_TileCenter (tiles, main map tile, mini
 * map tile), m_DataCenter (configuration lookup) and the m_bRenderMiniMap flag behind
 * bRenderMiniMap. Mini map and link changes run between m_DxGraphics.HoldDisplay and
 * ResumeDisplay.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;

using LogLib;
using DxLibD3D11;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
	public partial class XScreen : MediatorParticipant
	{
		/// <summary>
		/// 传递Map命令对象给Screen
		/// </summary>
		/// <param name="order"></param>
		public delegate object DeleReq_MapOrderToXScreen(ref MapOrder order);

		/// <summary>
		/// 从MapTile传来的请求
		/// </summary>
		/// <param name="order">Map命令</param>
		/// <returns>默认NULL，处理切换图标名词返回名词</returns>
        private object Req_MapOrderToXScreen(ref MapOrder order)
		{
            // Five commands always run on the calling thread. Any other command that arrives off
            // the UI thread calls this same method again through Invoke; on the UI thread
            // InvokeRequired is false, so the second call reaches the switch.
            if ((order.MapTile_Cmd != XMAPTILE_CMD.XMAPTILE_CMD_RESET_STATUS) &&
                (order.MapTile_Cmd != XMAPTILE_CMD.XMAPTILE_CMD_RESET_SHOW_LAYOUT) &&
                (order.MapTile_Cmd != XMAPTILE_CMD.XMAPTILE_CMD_SET_TILE_BILLBOARD) &&
                (order.MapTile_Cmd != XMAPTILE_CMD.XMAPTILE_CMD_SET_TILE_INFO_TO_MAP_TILE) &&
                (order.MapTile_Cmd != XMAPTILE_CMD.XMAPTILE_CMD_GET_ENTRY) &&
                this.InvokeRequired)
			{
                LogManager.OutputDebugString(DEBUG_LEVEL.DEBUG_LEVEL_INFO, this, string.Format("[INFO] Map Order Request: {0}", order.MapTile_Cmd.ToString()), SUB_LOG_TYPE.Debugger);


                // Invoke blocks until the UI-thread call finishes. That call's return value is
                // passed back, and the ref order is copied back from the argument array.
                DeleReq_MapOrderToXScreen process = new DeleReq_MapOrderToXScreen(Req_MapOrderToXScreen);
                object[] args = new object[] { order };
                object result = base.Invoke(process, args);
                order = (MapOrder)args[0];

                return result;
            }

			// Only XMAPTILE_CMD_CHANGE_ICON_NAME returns a value from inside the switch.
			// XMAPTILE_CMD_GET_HITTEST_CAM answers by writing into order, which reaches the caller
			// through the ref parameter.
			switch(order.MapTile_Cmd)
			{
				case XMAPTILE_CMD.XMAPTILE_CMD_GET_CAM:
                    FindTile(order.Uuid);
                    break;
				case XMAPTILE_CMD.XMAPTILE_CMD_CLOSE:
                    MediaClose_WithCamUID(order.Uuid, false);
                    break;
				case XMAPTILE_CMD.XMAPTILE_CMD_PROP:
					CameraPropertie(order.Uuid);
					break;
				case XMAPTILE_CMD.XMAPTILE_CMD_SHOW_CHILD:
					// The test isolates the event-mode bit of ScreenType, so linked-map navigation
					// is ignored whenever that bit is set, whatever other flags are present.
					if((m_Params.ScreenType & SCREEN_TYPE.SCREEN_TYPE_EVENT_MODE) != SCREEN_TYPE.SCREEN_TYPE_EVENT_MODE)
					{
						SetLinkMap(order);
					}
					break;
                case XMAPTILE_CMD.XMAPTILE_CMD_SET_TILE_BILLBOARD://8/7 add
                    SetTileBillBoard(order);
                    break;
                case XMAPTILE_CMD.XMAPTILE_CMD_SET_TILE_INFO_TO_MAP_TILE://09/19 add
                    SetTileInfoToMapTile();
                    break;
                case XMAPTILE_CMD.XMAPTILE_CMD_SET_CAMERA_CONTEXT:
                    m_TileCenter.GetMapTile().SetCameraContext(IsCameraOnTile(order.Uuid));
                    break;
                case XMAPTILE_CMD.XMAPTILE_CMD_DRAG_CAM:
                    // m_objData must hold a MediaReq, otherwise the cast throws. It is wrapped in
                    // a one-element list because MediaOpen_FromEmptyTile takes a list by ref.
                    List<MediaReq> obj = new List<MediaReq>();
                    obj.Add((MediaReq)order.m_objData);
                    MediaOpen_FromEmptyTile(ref obj, false, false, false, false);
                    break;
                case XMAPTILE_CMD.XMAPTILE_CMD_CLICK_MAPON:
					if (OnNotifyAlarmInClick != null)
					{
						OnNotifyAlarmInClick(order.m_objData, order.Uuid, false);
					}
					break;
				// Same handler as the left click; the last argument true marks the right button.
				case XMAPTILE_CMD.XMAPTILE_CMD_RIGHT_CLICK_MAPON:
					if (OnNotifyAlarmInClick != null)
					{
						OnNotifyAlarmInClick(order.m_objData, order.Uuid, true);
					}
					break;
				case XMAPTILE_CMD.XMAPTILE_CMD_SET_MAP_LINK:
					// Loads the first matching event layout that is not already on the main map
					// tile, then stops. Example: layouts A and B both hold the event and A is
					// shown, so SetLayout(B) runs. If every match is already shown, or none
					// exists, nothing changes.
					List<Layout> lstEvtLayout =  GetEventMaps(order.m_LinkedUuid);
					if(lstEvtLayout != null && lstEvtLayout.Count > 0)
					{
                        MapTile mapTile = m_TileCenter.GetMapTile();
                        if (mapTile != null)
                        {
                            for (int i = 0; i < lstEvtLayout.Count; i++)
                            {
                                if (mapTile.LayoutUID != lstEvtLayout[i].Uuid)
                                {
									SetLayout(lstEvtLayout[i]);
                                    break;
                                }
                            }
                        }
                    }
                    break;
				case XMAPTILE_CMD.XMAPTILE_CMD_RESET_MAP_LINK:
					LogManager.OutputDebugString(DEBUG_LEVEL.DEBUG_LEVEL_QUITE, this, "[XScreenCtrl / ReqMapOrderToXScreen()]", SUB_LOG_TYPE.Debugger);
					// Marks every event layout that holds the linked entry, as both a map link and
					// a layout button. Each map tile is updated only when it has a layout loaded,
					// meaning its LayoutUID is not Guid.Empty.
					List<Layout> lstEvtLayout_ = GetEventMaps(order.m_LinkedUuid);
					LogManager.OutputDebugString(DEBUG_LEVEL.DEBUG_LEVEL_QUITE, this, "order.m_nLinkedUID: "+order.m_LinkedUuid.ToString(), SUB_LOG_TYPE.Debugger);
					if(lstEvtLayout_ != null && lstEvtLayout_.Count > 0)
					{
						MapTile mapTile1 = m_TileCenter.GetMapTile();
                        if (mapTile1 != null && mapTile1.LayoutUID != Guid.Empty)
                        {
							for (int i = 0; i < lstEvtLayout_.Count; i++)
							{
								mapTile1.SetEventToMapLink(lstEvtLayout_[i].Uuid);

								mapTile1.SetEventToLayoutBtn(lstEvtLayout_[i].Uuid);

								LogManager.OutputDebugString(DEBUG_LEVEL.DEBUG_LEVEL_QUITE, this, "MAP :" + "Index: " + i.ToString() + "lstEvtLayout[i].m_nUID: " +
									lstEvtLayout_[i].Uuid.ToString() + "lstEvtLayout[i].m_nParentUID" + lstEvtLayout_[i].ParentUuid.ToString(),
									SUB_LOG_TYPE.Debugger);
							}
						}
						// The mini map is checked on its own, so it is updated even when the main
						// map tile is missing or empty.
						MapTile mapTile2 = m_TileCenter.MiniMapTile;
                        if (mapTile2 != null && mapTile2.LayoutUID != Guid.Empty)
                        {
                            for (int i = 0; i < lstEvtLayout_.Count; i++)
                            {
                                mapTile2.SetEventToMapLink(lstEvtLayout_[i].Uuid);

								mapTile2.SetEventToLayoutBtn(lstEvtLayout_[i].Uuid);

								LogManager.OutputDebugString(DEBUG_LEVEL.DEBUG_LEVEL_QUITE, this, "MiniMap:" + "Index: " + i.ToString() + "lstEvtLayout[i].m_nUID: " +
									lstEvtLayout_[i].Uuid.ToString() + "lstEvtLayout[i].m_nParentUID" + lstEvtLayout_[i].ParentUuid.ToString(),
									SUB_LOG_TYPE.Debugger);
							}
						}
					}
                    break;
                case XMAPTILE_CMD.XMAPTILE_CMD_CHANGE_ICON_NAME:
                    // When no DeleChangeIconName handler is attached, the caller gets string.Empty
                    // rather than null.
                    string strMapName = string.Empty;
                    if(DeleChangeIconName != null)
                    {
                        strMapName = DeleChangeIconName(order.m_strName);
                    }
                    return strMapName;
                case XMAPTILE_CMD.XMAPTILE_CMD_GET_GPS_DATA:
                    if (DeleGetGpsData != null)
                    {
                        MapTile mapTile = m_TileCenter.GetMapTile();
                        // With Guid.Empty as the Uuid, all-zero values and east/north flags are
                        // reported for the current coordinate type. With a real Uuid, m_objData
                        // must be an XMapObjects.
                        if(order.Uuid != Guid.Empty)
                        {
                            XMapObjects mapObj = (XMapObjects)order.m_objData;

                            // Each hemisphere flag comes from the sign alone, so exactly 0 counts
                            // as east or north.
                            bool bLongitude_E = false;
                            bool bLatitude_N = false;
                            if (mapObj.Longitude >= 0)
                            {
                                bLongitude_E = true;
                            }

                            if (mapObj.Latitude >= 0)
                            {
                                bLatitude_N = true;
                            }

                            // Mercator maps report degrees, minutes and seconds of the absolute
                            // value. Example: 121.5125 gives D = 121, then 0.5125 * 60 = 30.75, so
                            // M = 30 and S = 0.75 * 60 = 45. Coordinate types other than Mercator
                            // and WGS84 send nothing.
                            if (mapTile.nMapCoordType == MAP_COORD_TYPE.MAP_COORD_TYPE_MERCATOR)
                            {
                                float fLongitude = (float)mapObj.Longitude;
                                float fLatitude = (float)mapObj.Latitude;

                                if (fLongitude < 0)
                                {
                                    fLongitude = fLongitude * -1;
                                }

                                if (fLatitude < 0)
                                {
                                    fLatitude = fLatitude * -1;
                                }


                                float nLongitude_D = (float)Math.Floor((double)fLongitude);
                                float nLongitude_M = (float)Math.Floor(((fLongitude - nLongitude_D) * 60));
                                float nLongitude_S = ((((fLongitude - nLongitude_D) * 60) - nLongitude_M) * 60);
                                float nLatitude_D = (float)Math.Floor((double)fLatitude);
                                float nLatitude_M = (float)Math.Floor(((fLatitude - nLatitude_D) * 60));
                                float nLatitude_S = ((((fLatitude - nLatitude_D) * 60) - nLatitude_M) * 60);

                                DeleGetGpsData(order.Uuid, mapTile.nMapCoordType, bLongitude_E, Math.Abs(nLongitude_D), Math.Abs(nLongitude_M), Math.Abs(nLongitude_S), bLatitude_N, Math.Abs(nLatitude_D), Math.Abs(nLatitude_M), Math.Abs(nLatitude_S));
                            }
                            else if (mapTile.nMapCoordType == MAP_COORD_TYPE.MAP_COORD_TYPE_WGS84)
                            {
                                // WGS84 passes the signed decimal degrees as the degree value,
                                // with minutes and seconds set to 0 and both hemisphere flags
                                // fixed at true.
                                DeleGetGpsData(order.Uuid, mapTile.nMapCoordType, true, (float)mapObj.Longitude, 0, 0, true, (float)mapObj.Latitude, 0, 0);
                            }
                        }
                        else
                        {
                            DeleGetGpsData(order.Uuid, mapTile.nMapCoordType, true, 0, 0, 0, true, 0, 0, 0);
                        }
                    }
                    break;
                case XMAPTILE_CMD.XMAPTILE_CMD_MAP_ERROR:
                    InvokeShowMessage(MessageBoxIcon.Warning, MessageBoxButtons.OK, Language.GetInstance().GetText("IDS_CMS_WARNING"), order.m_strName, true, false, "MAP_ERR", this);
                    break;
                case XMAPTILE_CMD.XMAPTILE_CMD_SHOW_MINI_MAP:
					// The mini map opens only outside event mode and only when a mini map tile
					// exists. All its changes happen while the display is held.
					if ((m_Params.ScreenType & SCREEN_TYPE.SCREEN_TYPE_EVENT_MODE) != SCREEN_TYPE.SCREEN_TYPE_EVENT_MODE && m_TileCenter.MiniMapTile != null)
					{
						m_DxGraphics.HoldDisplay();
						Guid mapUID = order.m_LinkedUuid;
						// The right layout button switches to the map that GetChildMaps returns
						// for the linked map. If none is found, the linked map itself is used.
						if (order.m_objData != null && (XMapLayoutBtn.ButtonType)order.m_objData == XMapLayoutBtn.ButtonType.LayoutBtnRight)
						{
							Layout confgMap = GetChildMaps(mapUID, null, true);
							if (confgMap != null)
							{
								mapUID = confgMap.Uuid;
							}
						}
						// If a different map is already on the mini map, it is torn down and
						// rebuilt with the new one; if the same map is shown, nothing changes. If
						// no mini map is showing, it is built directly.
						if (bRenderMiniMap)
						{
							if (m_TileCenter.MiniMapTile.LayoutUID != mapUID)
							{
                                SetMiniMap(false, Guid.Empty);
								SetMiniMap(true, mapUID);
							}
						}
						else
						{
							SetMiniMap(true, mapUID);
						}
						m_DxGraphics.ResumeDisplay();
					}
					break;
				case XMAPTILE_CMD.XMAPTILE_CMD_HIDE_MINI_MAP:
					m_DxGraphics.HoldDisplay();
					// Reset runs only while a mini map is showing. The hold and resume calls wrap
					// it either way.
					if (bRenderMiniMap)
					{
						SetMiniMap(false, Guid.Empty);
					}
					m_DxGraphics.ResumeDisplay();
					break;
				case XMAPTILE_CMD.XMAPTILE_CMD_GET_HITTEST_CAM:
					// A camera Uuid picks that camera's tile; Guid.Empty picks the selected tile.
					// On a hit, the tile's camera Uuid and rectangle are written back into order.
					// On a miss, order is left as it came.
					BaseTile tile = null;
					if (order.Uuid != Guid.Empty)
					{
						tile = m_TileCenter.GetTileWithCamUID(order.Uuid);
					}
					else
					{
						tile = m_TileCenter.GetSelectedTile();
					}
					if (tile != null)
					{
						order.Uuid = tile.Status.m_CamUuid;
						order.m_objData = tile.TileRect;
					}
					break;
				case XMAPTILE_CMD.XMAPTILE_CMD_MAP_SEARCH_SHOW_CIRCLE:
					if (NotifyPTZArea != null)
					{
						NotifyPTZArea(order.m_rectPTZArea);
					}
					break;
                case XMAPTILE_CMD.XMAPTILE_CMD_MAP_SEARCH_SHOW_CIRCLE_POS_CHANGED:
					if (NotifyPTZAreaSetPos != null)
					{
                        // m_objData must be a boxed Point for the unboxing cast to work.
                        Point pt = (Point)order.m_objData;
						NotifyPTZAreaSetPos(pt);
					}
					break;
			}

            // Every command except XMAPTILE_CMD_CHANGE_ICON_NAME ends here with null.
            return null;
        }

		#region --- Map About Api ---
		#region -- Tile --
        /// <summary>
        /// Raises a properties request for this screen and camera through OnNotifyMenuFunction, the
        /// same event path the tile menu uses. It does nothing when no handler is attached.
        /// </summary>
        private void CameraPropertie(Guid CamUID)
		{
			if (OnNotifyMenuFunction == null)
			{
				return;
			}

			TileMenuEventArgs e = new TileMenuEventArgs();

			e.m_nScreenID = m_nScreenID;

			e.m_nCamUID = CamUID;

			e.m_bProperites = true;

			OnNotifyMenuFunction(this, e);
		}
		#endregion

		#region -- Utility --
        /// <summary>
        /// Only the first codec entry is read. Cropping counts as on when m_nCropMode is positive.
        /// With no codec entry, the tile keeps its settings and only an error is logged.
        /// </summary>
        private void SetProfileInfo(Tile tile, VideoProfileInfo videoProfileInfo)
        {
            if (videoProfileInfo.m_VideoGetInfo.m_lstCodecInfo.Count > 0)
            {
                CodecInfo codecInfo = videoProfileInfo.m_VideoGetInfo.m_lstCodecInfo[0];

                bool bCrop = (codecInfo.m_nCropMode > 0);
                int nCropX = codecInfo.m_nCropX;
                int nCropY = codecInfo.m_nCropY;
                int nCropWidth = codecInfo.m_nCropWidth;
                int nCropHeight = codecInfo.m_nCropHeight;
                int nSensorResWidth = codecInfo.m_nSensorResolutionWidth;
                int nSensorResHeight = codecInfo.m_nSensorResolutionHeight;
                bool bTruncate = false;
                // m_nResolutionValue is a 1-based index into m_lstResolutionInfo: a value of 2
                // with three entries reads element 1. A zero or out-of-range value leaves
                // bTruncate false and logs an error, but the profile is still applied below.
                if (codecInfo.m_nResolutionValue > 0 && codecInfo.m_lstResolutionInfo.Count >= codecInfo.m_nResolutionValue)
                {
                    bTruncate = (codecInfo.m_lstResolutionInfo[codecInfo.m_nResolutionValue - 1].m_nIsTruncated == 1) ? true : false;
                }
                else
                {
                    LogManager.OutputDebugString(DEBUG_LEVEL.DEBUG_LEVEL_ERR, SUB_LOG_TYPE.ExceptionError, 
                        String.Format("[EXCEPTION] XScreen.SetProfileInfo - Profile with wrong resolution info. Count: {0}, Value: {1}", codecInfo.m_lstResolutionInfo.Count.ToString(), codecInfo.m_nResolutionValue.ToString()));
                }

                tile.SetProfileInfo(nCropX, nCropY, nCropWidth, nCropHeight, nSensorResWidth, nSensorResHeight, bTruncate, bCrop, videoProfileInfo.Capability, videoProfileInfo.m_nCameraViewMode, videoProfileInfo.m_nFisheyeViewModeIndex);
            }
            else
            {
                LogManager.OutputDebugString(DEBUG_LEVEL.DEBUG_LEVEL_ERR, SUB_LOG_TYPE.ExceptionError,
                    "Receive profile without codec info!!");
            }
        }
		#endregion
		#region -- Map Process --
        /// <summary>
        /// Resolves the target layout and announces it through Dele_NotifyLoadLayout before
        /// SetLayout loads it. A missing layout, or a right-button request with no child map,
        /// changes nothing.
        /// </summary>
        private void SetLinkMap(MapOrder order)
		{
			// The "as" cast yields null when the configuration exists but is not a Layout.
			Layout configMapLink = m_DataCenter.GetConfig(order.m_LinkedUuid) as Layout;
			if(order.m_objData != null)
			{
				if((XMapLayoutBtn.ButtonType)order.m_objData == XMapLayoutBtn.ButtonType.LayoutBtnRight)
				{
					configMapLink = GetChildMaps(order.m_LinkedUuid, null, true);
				}
			}
			if (configMapLink != null)
			{
				if (Dele_NotifyLoadLayout != null)
				{
					Dele_NotifyLoadLayout(configMapLink.Uuid);
				}
				SetLayout(configMapLink);
			}
		}

		/// <summary>
		/// Set the specific event map UID and reposition the event map that displaying
		/// </summary>
		/// <param name="EvtObj">Event Object</param>
		private void SetEventSingleMonitor(EventObj EvtObj)
		{
			// Ordinal 1 is searched in one-image mode and ordinal 2 in every other mode.
			uint nSearchTileID = 1;	//The Tile ID we will search in tileCenter
			
			if(nScreenMode != SCREEN_MODE.SCREEN_MODE_SHOW_ONE_IMAGE)
			{
				nSearchTileID = 2;
			}

			Tile evtTile = (Tile)m_TileCenter.GetTile(nSearchTileID);
			BaseUnit camPara = m_DataCenter.GetChannel(EvtObj.m_Uuid);

			// Proceeds only when the tile exists and the channel is a Camera; other channel types
			// are ignored.
			if (evtTile != null && camPara != null && camPara is Camera)
			{
				// The stream is reopened only when the tile shows a different camera. An open
				// stream is closed first, then the camera opens live on STREAM_TYPE_LIVE_2 under
				// its parent Uuid.
				if (evtTile.nCamUID != EvtObj.m_Uuid)
				{
					if (evtTile.bMediaOpen)
					{
						Req_MediaClose(evtTile, false, false, false);
					}

					Req_MediaOpen(evtTile, (camPara as Camera).ParentUuid, (camPara as Camera).Uuid, STREAM_TYPE.STREAM_TYPE_LIVE_2, 
						SYSTEM_TIME.Now, null, -1, false, Guid.Empty, 0, 0, false, false);
				}

				// The event is applied and the tile goes full screen even when the right camera
				// was already showing.
				evtTile.OnEvent(EvtObj);

				m_TileCenter.SetFullScreen(true, evtTile.nTileID, m_Params.EventSingleMode, false, true);
			}
		}
		#endregion
		#endregion
		#region Extended Network API
		/// <summary>
		/// Closes the media on every tile bound to any device listed in the gateway change. A null
		/// argument or an unknown device closes nothing.
		/// </summary>
		private void SetChangeMedaiGateToMediaTile(ChangeMediagatewayInfo MgInfo)
		{
			if (MgInfo != null)
			{
				foreach (ChangeMediagatewayInfo.DeviceInfo deviceInfo in MgInfo.ltDevice)
				{
					List<Tile> tiles = m_TileCenter.GetTileWithDeviceUID(deviceInfo.m_DeviceUuid);
					if(tiles != null)
					{
						foreach(Tile tile in tiles)
						{
							Req_MediaClose(tile, false, false, false);
						}
					}
				}
			}
		}

        /// <summary>
        /// Changes the position of the billboards
        /// </summary>
        /// <param name="info"></param>
        private void SetTileBillBoard(MapOrder info)
        {
            // Runs only when either the runtime screen mode or the configured screen mode is a map
            // mode.
            if (nScreenMode == SCREEN_MODE.SCREEN_MODE_SHOW_MAP || m_Params.ScreenMode == SCREEN_MODE.SCREEN_MODE_EMAP)
            {
                // The list is copied under its own lock so the loop below, which can change tiles,
                // runs without holding that lock.
                List<BaseTile> TileListSafeCheck = m_TileCenter.TileList;
                List<BaseTile> TileList = new List<BaseTile>();

                lock (TileListSafeCheck)
                {
                    TileList.AddRange(TileListSafeCheck);
                }

                foreach (BaseTile tile in TileList)
                {
                    // Only tiles whose runtime type is exactly MapTile are skipped; every other
                    // tile is cast to Tile below.
                    if (tile.GetType() == typeof(MapTile))
                    {
                        continue;
                    }

                    if (tile.bVisible && tile.bLocated)
                    {
                        // tile前置時要將Tile在map的座標設定好
                        if (tile.Status.m_bPanoramaLayoutTile)
                        {
                            ((Tile)tile).Set3DPointInMap(1000, 0, -1000);
                        }

                        Rectangle tileRect = tile.TileRect;
                        ((Tile)tile).MapZoomRatioRatio = info.m_ZoomRatio;
                        Point pt = Get2DPointBy3DPointInMap((Tile)tile);
                        // The rectangle is rebuilt only when its center differs from the projected
                        // point. Example: X = 100 and Width = 200 give a center of 200; if pt.X is
                        // 250, X becomes 150.
                        if ((tileRect.X + (tileRect.Width / 2) != pt.X) ||
                            (tileRect.Y + (tileRect.Height / 2) != pt.Y))
                        {
                            tileRect.X = pt.X - (tileRect.Width / 2);
                            tileRect.Y = pt.Y - (tileRect.Height / 2);
                            // The base size is multiplied by the size ratio, and the product is
                            // truncated to int.
                            tileRect.Width = (int)(m_TileCenter.BaseSizeTileInMap.Width * ((Tile)tile).fTileSizeRatio);
                            tileRect.Height = (int)(m_TileCenter.BaseSizeTileInMap.Height * ((Tile)tile).fTileSizeRatio);
                            // Clamping keeps the tile on screen. X below 2 becomes 1 and negative
                            // Y becomes 0. With a 1920-wide screen and width 200, an X of 1800
                            // overflows and becomes 1920 - 200 - 1 = 1719.
                            if (tileRect.X < 2)
                            {
                                tileRect.X = 1;
                            }
                            if (tileRect.Y < 1)
                            {
                                tileRect.Y = 0;
                            }
                            if (tileRect.X + tileRect.Width > m_TileCenter.ScreenSize.Width)
                            {
                                tileRect.X = m_TileCenter.ScreenSize.Width - tileRect.Width - 1;
                            }
                            if (tileRect.Y + tileRect.Height > m_TileCenter.ScreenSize.Height)
                            {
                                tileRect.Y = m_TileCenter.ScreenSize.Height - tileRect.Height - 1;
                            }

                            // After a move, the camera's profile is re-chosen through
                            // AutoProfileChange. Tiles without a Camera configuration skip this
                            // step.
                            tile.SetTileRect(tileRect, m_TileCenter.ScreenSize);
                            // map & profile sync

                            Camera _config = m_DataCenter.GetChannel(((Tile)tile).nCamUID) as Camera;
                            if (_config != null)
                            {
                                AutoProfileChange((Tile)tile, _config);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike SetTileInfoToMapTile's neighbor above, this checks only the configured screen
        /// mode. It passes every tile with open media to the main map tile's entries.
        /// </summary>
        private void SetTileInfoToMapTile()
        {
            if (m_Params.ScreenMode == SCREEN_MODE.SCREEN_MODE_SHOW_MAP || m_Params.ScreenMode == SCREEN_MODE.SCREEN_MODE_EMAP)
            {
                List<Tile> tileOpenedList = new List<Tile>();
                tileOpenedList = m_TileCenter.GetTileWithMediaOpenStatus();

                m_TileCenter.GetMapTile().SetTileInfoToEntry(tileOpenedList);
            }
        }

        /// <summary>
        /// Never returns null. The result is empty when there is no layout configuration. Only the
        /// layout table of the first layout configuration is searched.
        /// </summary>
        private List<Layout> GetEventMaps(Guid eventUID)
		{
            List<Layout> lstEvtLayouts = new List<Layout>();

			List<BaseConfig> lstConfig = m_DataCenter.GetConfigList(CONFIGURATION_TYPE.CONFIGURATION_TYPE_LAYOUT);
			if (lstConfig == null || lstConfig.Count == 0)
			{
				return lstEvtLayouts;
			}

			LayoutTable assignedLayout = m_DataCenter.GetLayoutList(lstConfig[0].Uuid);
			FindEventMapLayout(assignedLayout, eventUID, ref lstEvtLayouts);

			return lstEvtLayouts;
		}

        /// <summary>
        /// Keeps a layout when it is a map or camera-and-map layout whose first map has an entry
        /// whose GUID equals evtUID. Matches are appended in the table's order; layouts with no map
        /// are skipped.
        /// </summary>
        private void FindEventMapLayout(LayoutTable lstLayoutAssign, Guid evtUID, ref List<Layout> lstEvtLayouts)
        {
            foreach (LayoutTable.LayoutNode curNode in lstLayoutAssign.List)
            {
                Layout layout = m_DataCenter.GetConfig(curNode.m_Uuid) as Layout;

                if (layout != null)
                {
                    if (layout.m_nScreenMode == SCREEN_MODE.SCREEN_MODE_SHOW_MAP ||
                        layout.m_nScreenMode == SCREEN_MODE.SCREEN_MODE_SHOW_CAMERA_AND_MAP)
                    {
                        if (layout.m_lstMap.Count > 0)
                        {
                            if (layout.m_lstMap[0].m_lstEntry.Exists((entry) => entry.m_nEntryGUID == evtUID))
                            {
                                lstEvtLayouts.Add(layout);
							}
                        }
                    }
                }
            }
        }


		#endregion

		#region re-position map
		/// <summary>
		/// This function calculates 2 D position in the map by 3 D point.
		/// </summary>
		/// <param name="tile">Calculates this tile last known,3 D pos</param>
		/// <returns>Calculated 2 D point position</returns>
		private Point Get2DPointBy3DPointInMap(Tile tile)
		{
			// A tile with no stored 3D point is placed at (0, 0).
			if (tile.vecTile3DPos == null)
			{
				return new Point(0, 0);
			}
			
			// The zoom ratio scales only X and Z, the map plane, and leaves height Y alone.
			DxVector3 v = new DxVector3(tile.vecTile3DPos.X * tile.MapZoomRatioRatio, tile.vecTile3DPos.Y,
				tile.vecTile3DPos.Z * tile.MapZoomRatioRatio);
			
			DxMatrix projViewMat = new DxMatrix();
			DxMatrix ModelViewMat = m_TileCenter.GetMapiewMatrix();
			// The view matrix comes first and the projection second, so the product maps map space
			// straight to clip space.
			projViewMat.Multiply(ModelViewMat.PtrOutMatrix, m_DxGraphics.dxDevice.ProjectionMatrix.PtrOutMatrix);

			DxVector3 tarPoint = new DxVector3();

			// For a visible point, the result is in normalized device coordinates, roughly -1 to 1
			// on each axis.
			tarPoint.TransformCoordinate(v.PtrOutVector, projViewMat.PtrOutMatrix);

			// Shifting by 1 moves each axis into the 0 to 2 range.
			tarPoint.X += 1;
			tarPoint.Y += 1;

			// Example: viewport width 800 at X 0 with a device x of 0 gives 800 * 1 / 2 = 400, the
			// center. Y is flipped because device y points up and screen y points down: a device y
			// of 0.5 becomes 1.5, then 2 - 1.5 = 0.5, so a height of 600 gives 150 plus the
			// viewport Y.
			tarPoint.X = ((m_DxGraphics.m_DxDeviceMapViewport.Width * tarPoint.X) / 2 + m_DxGraphics.m_DxDeviceMapViewport.X);
			tarPoint.Y = ((m_DxGraphics.m_DxDeviceMapViewport.Height * (2.0f - tarPoint.Y)) / 2 + (m_DxGraphics.m_DxDeviceMapViewport.Y));

			// Pixel coordinates are truncated toward zero when converted to int.
			Point pt = new Point((int)tarPoint.X, (int)tarPoint.Y);

            // The vector and matrix objects own native resources and are freed here rather than
            // left to the collector.
            projViewMat.Dispose();
            v.Dispose();
            tarPoint.Dispose();            

			return pt;
		}
		#endregion		
		/// <summary>
		/// Whether the mini map is rendered
		/// </summary>
		public bool bRenderMiniMap
		{
			get
			{
				return m_bRenderMiniMap;
			}
			set
			{
				m_bRenderMiniMap = value;
			}
		}

        /// <summary>
        /// Enabling sets the render flag first, even when the layout is not found. It then loads
        /// the layout, creating the map tile once if it is not created yet, and attaches parent,
        /// sibling and child links. Disabling clears the flag and hides and disposes the mini map
        /// only if it was created.
        /// </summary>
        private void SetMiniMap(bool bEnable, Guid UID)
		{
			if(bEnable)	// SET
			{
				bRenderMiniMap = true;
				// SetMiniMap
				Layout mapof_cur_event = m_DataCenter.GetConfig(UID) as Layout;
				if (mapof_cur_event != null && m_TileCenter.MiniMapTile != null)
				{
					m_TileCenter.SetMiniMapTileRect();
					Layout lyofCurEvt = mapof_cur_event;
					List<Guid> lstSiblingMap = GetSiblingMaps(lyofCurEvt);
					List<Guid> lstChildMap = new List<Guid>();
					this.GetChildMaps(lyofCurEvt.Uuid, lstChildMap, false);
					m_TileCenter.MiniMapTile.bVisible = true;
					m_TileCenter.MiniMapTile.bLocated = true;
					// bNowLoadRender stays true only while the map file loads and its event status
					// is set.
					m_TileCenter.MiniMapTile.bNowLoadRender = true;
					if (!m_TileCenter.MiniMapTile.m_bMapCreated)
					{
						CreateMapTile(m_TileCenter.MiniMapTile);
					}
					m_TileCenter.MiniMapTile.LoadMapFile(mapof_cur_event);
					SetMapEventStatus(m_TileCenter.MiniMapTile);
					m_TileCenter.MiniMapTile.bNowLoadRender = false;
					SetParentAndSiblingAndChildMapsToMiniMap(mapof_cur_event.ParentUuid, lstSiblingMap, lstChildMap);
				}
			}
			else		// RESET
			{
				bRenderMiniMap = false;
				if (m_TileCenter.MiniMapTile != null)
				{
					if (m_TileCenter.MiniMapTile.m_bMapCreated)
					{
						m_TileCenter.MiniMapTile.bVisible = false;
						m_TileCenter.MiniMapTile.bLocated = false;
						DisposeMapTile(m_TileCenter.MiniMapTile);
					}
				}
			}
		}

		/// <summary>
		/// Sets the parent, sibling and child maps for map link
		/// </summary>
		/// <param name="parentUID"></param>
		/// <param name="siblingUIDs"></param>
		/// <param name="childUIDs"></param>
        private void SetParentAndSiblingAndChildMaps(Guid parentUID, List<Guid> siblingUIDs, List<Guid> childUIDs)
		{
			// The link update and event status refresh happen while the display is held, and both
			// are skipped when there is no main map tile.
			m_DxGraphics.HoldDisplay();
            MapTile mapTile = m_TileCenter.GetMapTile();
            if (mapTile != null)
            {
                mapTile.SetParentAndSiblingAndChildMaps(parentUID, siblingUIDs, childUIDs);
                SetMapEventStatus(mapTile);
			}
			m_DxGraphics.ResumeDisplay();
		}

        private void SetParentAndSiblingAndChildMapsToMiniMap(Guid parentUID, List<Guid> siblingUIDs, List<Guid> childUIDs)
		{
			// Same as the main-map version, applied to the mini map tile when it exists.
			m_DxGraphics.HoldDisplay();
			if (m_TileCenter.MiniMapTile != null)
			{
				m_TileCenter.MiniMapTile.SetParentAndSiblingAndChildMaps(parentUID, siblingUIDs, childUIDs);
				SetMapEventStatus(m_TileCenter.MiniMapTile);
			}
			m_DxGraphics.ResumeDisplay();
		}
	}
}
