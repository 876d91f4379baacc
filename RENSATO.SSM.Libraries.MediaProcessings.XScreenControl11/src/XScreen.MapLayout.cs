/*
 * Drives a screen of video tiles for camera control, capture, map layouts and display settings,
 * working through the shared tile center (m_TileCenter), device data (m_DataCenter) and display
 * parameters (m_Params). Most tile operations look up a tile by camera id, tile id or selection
 * and go on only when its runtime type is exactly Tile; otherwise they return without effect. Map
 * layouts open one single-stream media request per camera in an empty tile, then size and place
 * that tile from the map's 3D data, clamping it to the screen. SetParam stores settings in
 * m_Params and then hands them to the tile center and the graphics layer. SetUserCapToTiles
 * applies a user group's permissions to each open tile, stopping recording, listening and PTZ lock
 * view where a permission is missing.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;

using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;

using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;

using LogLib;

#endregion // Using Directives

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        #region fish-eye  control        

        public void SetFisheyePresetWithCamUID(
            Guid nCamUID,
            float fPan,
            float fTilt,
            float fZoom)
        {
            // Exact type equality below (not "is") also turns away any type derived from Tile, so
            // only plain tiles are steered.
            BaseTile baseTile = m_TileCenter.GetTileWithCamUID(nCamUID);

            if (null == baseTile)
                return;

            if (typeof(Tile) != baseTile.GetType())
                return;

            Tile tile = baseTile as Tile;
            // Pan, tilt and zoom only apply to a tile whose dewarp is in PTZ view; other dewarp
            // modes leave the call without effect.
            if (tile.m_ImageProcessor.DewarpViewMode != DEWARP_VIEWMODE_TYPE.MODE_PTZ_VIEW)
                return;

            tile.m_ImageProcessor.SetDewarpPtzPosition(fPan, fTilt, fZoom);
        }

        /// <summary>
        /// Stops fisheye PTZ motion on the selected tile, but only when that tile shows the camera
        /// the controller names by Uuid; a different camera is left moving.
        /// </summary>
        public void StopFisheyePreset(PtzCtrl fisheyePtzCtrl)
        {
            BaseTile baseTile = m_TileCenter.GetSelectedTile();

            if (null == baseTile)
                return;

            if (typeof(Tile) != baseTile.GetType())
                return;

            if (((Tile)baseTile).nCamUID != fisheyePtzCtrl.Uuid)
                return;

            Tile tile = baseTile as Tile;
            // The three zero arguments go with the stop command as it is sent.
            tile.m_ImageProcessor.PtzControllerEvent(CONTROLLER_EVENT_TYPE.STOP_CMD, 0, 0, 0);
        }
        #endregion

        #region Screen Capture
        /// <summary>
        /// When there is no selected plain tile the ref arguments come back unchanged, so callers
        /// must start them with usable values and cannot tell from them alone that nothing was
        /// captured.
        /// </summary>
        public void GetSelectedTileCaptureImage(ref int nWidth, ref int nHeight, ref byte[] btFrame, ref SYSTEM_TIME tRecTime)
        {
            BaseTile baseTile = m_TileCenter.GetSelectedTile();

            if (null == baseTile) return;
            if (typeof(Tile) != baseTile.GetType()) return;

            // The record time is copied before the frame, so it is set even though the frame comes
            // from a separate call.
            tRecTime = ((Tile)baseTile).tRecTime;

            ((Tile)baseTile).GetCaptureImage(ref nWidth, ref nHeight, ref btFrame);
            return;
        }

        /// <summary>
        /// Returns null, not an empty list, when no plain tile is selected, so callers must check
        /// for null.
        /// </summary>
        public List<Figure> GetSelecteTileFigure()
        {
            BaseTile baseTile = m_TileCenter.GetSelectedTile();
            if (null != baseTile &&
                typeof(Tile) == baseTile.GetType())
            {
                return ((Tile)baseTile).GetFigures();
            }
            return null;
        }

        public void GetScreenCapture()
        {
            // Without a graphics object the capture request is dropped quietly.
            if (this.m_DxGraphics != null)
            {
                this.m_DxGraphics.GetScreenCapture();
            }
        }
        /// <summary>
        /// Loading state is only a flag on CommUtil; these two methods set and clear it.
        /// </summary>
        private void ShowLoadingImage()
        {
            CommUtil.NowLoading = true;
        }

        private void HideLoadingImage()
        {
            CommUtil.NowLoading = false;
        }
        #endregion //Screen Capture

        public void HoldXScreenDisplay()
        {
        }

        public Tile GetTileFromCamUID(Guid nCamUID)
        {
            return m_TileCenter.GetTileWithCamUID(nCamUID);
        }

        #region Map Layout
        public void UpdateMapLayout(Layout LayoutInfo)
        {
            // The update is forwarded to the tile center's map tile.
            m_TileCenter.GetMapTile().UpdateMapLyout(LayoutInfo);
        }

        /// <summary>
        /// Closes the media of every plain tile that is not visible, clearing its bHide flag first;
        /// visible tiles and other tile types are untouched, and a null tile list is a no-op.
        /// </summary>
        public void SetApplyLayout()
        {
            List<BaseTile> lstTile = this.m_TileCenter.TileList;

            if (null != lstTile)
            {
                for (int i = 0; i < lstTile.Count; i++)
                {
                    if (lstTile[i].GetType() != typeof(Tile))
                        continue;

                    if (((Tile)lstTile[i]).bVisible != true)
                    {
                        ((Tile)lstTile[i]).bHide = false;
                        Req_MediaClose((Tile)lstTile[i], false, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Opens one camera in a new tile for a panorama layout and places it on the map at a fixed
        /// 3D point; an empty camera id does nothing.
        /// </summary>
        public void SetPanoramaLayoutVideoTile(Guid CamUID)
        {
            if (Guid.Empty == CamUID)
                return;

            List<MediaReq> lstReq = new List<MediaReq>();
            MediaReq Req = new MediaReq();
            Req.Uuid = CamUID;

            // A channel in failover run takes its failover parent; otherwise its own parent. If no
            // channel is found the request keeps its default parent id.
            BaseUnit devCh = m_DataCenter.GetChannel(CamUID);
            if (null != devCh)
            {
                if (FAILOVER_STATUS.FO_RUN == devCh.FailoverStatus)
                {
                    Req.ParentUuid = devCh.FailOverParentGuid;
                }
                else
                {
                    Req.ParentUuid = devCh.ParentUuid;
                }
            }

            Req.m_nStreamType = STREAM_TYPE.ST_SINGLE;
            lstReq.Add(Req);
            // The opener writes the chosen tile id back into the request, which is why the list is
            // passed by ref and read again below.
            this.MediaOpen_FromEmptyTile(ref lstReq, false,
                /*add tile option*/true, /*existOpenStatus*/false,
                false);

            Tile panoTile = this.m_TileCenter.GetTile(lstReq[0].m_nTileID) as Tile;
            if (null != panoTile)
            {
                Point screenSize = new Point(this.Width, this.Height);
                // The rectangle starts at the control's width and height, and width and height are
                // then replaced by one of the two branches below.
                Rectangle tileRect = new Rectangle(screenSize.X, screenSize.Y, panoTile.TileRect.Width, panoTile.TileRect.Height);

                // With IGNORE_USER_TILE_SIZE set the tile's current ratio is kept; otherwise the
                // ratio is reset to the default map size and the base size is multiplied by it.
                if ((m_Params.ScreenType & SCREEN_OPTION.IGNORE_USER_TILE_SIZE) == SCREEN_OPTION.IGNORE_USER_TILE_SIZE)
                {
                    // The base size is scaled by the ratio, and the product is truncated to int.
                    tileRect.Width = (int)(this.m_TileCenter.BaseSizeTileInMap.Width * panoTile.fTileSizeRatio);
                    tileRect.Height = (int)(this.m_TileCenter.BaseSizeTileInMap.Height * panoTile.fTileSizeRatio);
                }
                else
                {
                    panoTile.fTileSizeRatio = INI_VALUE.TILE_DEFAULT_SIZE_ON_MAP;
                    tileRect.Width = this.m_TileCenter.BaseSizeTileInMap.Width * INI_VALUE.TILE_DEFAULT_SIZE_ON_MAP;
                    tileRect.Height = this.m_TileCenter.BaseSizeTileInMap.Height * INI_VALUE.TILE_DEFAULT_SIZE_ON_MAP;
                }

                panoTile.SetTileRect(tileRect, this.m_TileCenter.ScreenSize);
                // Every panorama tile goes to the same map point (1000, 0, -1000) and is flagged
                // located and visible.
                panoTile.Set3DPointInMap(1000, 0, -1000);
                panoTile.bLocated = true;
                panoTile.bVisible = true;
            }
        }

        /// <summary>
        /// For each map entry whose GUID appears in the layout's camera list, opens that camera in
        /// an empty tile, then positions and sizes the tile from the entry's coordinates, angle and
        /// size ratio.
        /// </summary>
        private void SetMapFreeStyleLayout(MapTile mapTile, Layout layout)
        {
            for (int map = 0; map < mapTile.m_lstTileEntrys.Count; map++)
            {
                int index = -1;
                // Linear search; the first matching camera wins, and m_lstProfileID is read at the
                // same index, so the two layout arrays must be parallel. Entries with no match are
                // skipped.
                for (int layoutIndex = 0; layoutIndex < layout.m_lstCamGUID.Length; layoutIndex++)
                {
                    if (layout.m_lstCamGUID[layoutIndex] == mapTile.m_lstTileEntrys[map].m_nEntryGUID)
                    {
                        index = layoutIndex;
                        break;
                    }
                }

                if (index >= 0)
                {
                    MediaReq Req = new MediaReq();
                    Req.Uuid = mapTile.m_lstTileEntrys[map].m_nEntryGUID;
                    Req.ParentUuid = this.m_DataCenter.GetParentUuid(Req.Uuid);
                    Req.m_nProfile = layout.m_lstProfileID[index];
                    Req.m_nStreamType = STREAM_TYPE.ST_SINGLE;
                    List<MediaReq> lstReq = new List<MediaReq>();
                    lstReq.Add(Req);
                    // Unlike the panorama path, the add-tile option is false here.
                    this.MediaOpen_FromEmptyTile(ref lstReq, false, false, false, false);

                    Tile targetTile = this.m_TileCenter.GetTile(lstReq[0].m_nTileID) as Tile;
                    // If the opened tile cannot be found the whole method returns, so the
                    // remaining map entries are not laid out.
                    if (null != targetTile)
                    {
                        Rectangle tileRect = targetTile.TileRect;
                        targetTile.X3D = mapTile.m_lstTileEntrys[map].m_fX;
                        targetTile.Y3D = mapTile.m_lstTileEntrys[map].m_fY;
                        // The entry's angle is stored in Z3D, and the 2D position is then
                        // projected from these three values.
                        targetTile.Z3D = mapTile.m_lstTileEntrys[map].m_fAngle;
                        targetTile.fTileSizeRatio = mapTile.m_lstTileEntrys[map].m_fSize;
                        Point tilePosion = this.Get2DPointBy3DPointInMap(targetTile);

                        tileRect.X = tilePosion.X;
                        tileRect.Y = tilePosion.Y;
                        // The scaled size is truncated to int, e.g. a ratio of 2.7 with a 160-pixel
                        // base width gives 432.
                        tileRect.Width = (int)(this.m_TileCenter.BaseSizeTileInMap.Width * targetTile.fTileSizeRatio);
                        tileRect.Height = (int)(this.m_TileCenter.BaseSizeTileInMap.Height * targetTile.fTileSizeRatio);

                        // Left and top edges are pulled in to 1 and 0. Then a tile that runs off
                        // the right or bottom is shifted back inside, e.g. screen width 1920,
                        // width 432, X 1600: 2032 > 1920 so X becomes 1920 - 432 - 1 = 1487. The
                        // right and bottom checks run last, so a tile wider or taller than the
                        // screen ends up with a negative X or Y.
                        if (tileRect.X < 2)
                            tileRect.X = 1;
                        if (tileRect.Y < 1)
                            tileRect.Y = 0;

                        if ((tileRect.X + tileRect.Width) > this.m_TileCenter.ScreenSize.Width)
                            tileRect.X = this.m_TileCenter.ScreenSize.Width - tileRect.Width - 1;

                        if ((tileRect.Y + tileRect.Height) > this.m_TileCenter.ScreenSize.Height)
                            tileRect.Y = this.m_TileCenter.ScreenSize.Height - tileRect.Height - 1;

                        targetTile.SetTileRect(tileRect, this.m_TileCenter.ScreenSize);

                        // Only a positive profile id marks the tile as saving its profile.
                        targetTile.bSaveProfile = layout.m_lstProfileID[index] > 0 ? true : false;
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// Sets event state on the map's objects, then for each event id the map holds, marks every
        /// layout GetEventMaps returns for that id on both its map links and its layout buttons. A
        /// null map does nothing.
        /// </summary>
        private void SetMapEventStatus(MapTile mapTile)
        {
            if (null != mapTile)
            {
                mapTile.SetEventToObjects();

                foreach (var map in mapTile.m_dicEventID)
                {
                    var LayoutList = GetEventMaps(map.Key);
                    for (int i = 0; i < LayoutList.Count; i++)
                    {
                        mapTile.SetEventToMapLink(LayoutList[i].Uuid);
                        mapTile.SetEventToLayoutBtn(LayoutList[i].Uuid);
                    }
                }
            }
        }
        #endregion // Map Layout

        #region Panorama Map Functions ********

        public void MakePanoMap(Guid nPanoCamUid)
        {
        }

        #endregion // Panorama Map Functions ********

        public void SetFullScreenByController()
        {
            BaseTile tile=GetSelectedTile();

            if(null!=tile && typeof(Tile) == tile.GetType())
            {
                // Toggles full screen for the selected plain tile by passing the inverse of its
                // current state.
                m_TileCenter.SetFullScreen(!tile.bFullScreen, tile.nTileID, 0, false, true);
            }
        }

        public void SetParam(DISPLAY_OSD_TYPE nDisplayOSD, DATE_FORMAT_TYPE nDateFormat,
            TIME_FORMAT_TYPE nTimeFormat, bool bViewCamName2, bool bKeepAspectRatio, int nEventSingleMode,
            int highProfileTileWidth,
            int highProfileTileHeight,
            int nFullDecTileNum, int nDeblockingTileNum,
            bool bCheckRenderDrop,
            bool bUseDigitalSignature = false,
            bool keepVideoUniformity = true, 
            int bufferingMillisecond = 100,
            bool isEventColorByPriority = false)
        {
            // The log records the caller's raw values, before the buffering and tile-size defaults
            // below are applied.
            LogManager.OutputDebugString(1, this, 
                $"[XScreen] nDisplayOSD: {nDisplayOSD}, nDateFormat: {nDateFormat}, " +
                $"nTimeFormat: {nTimeFormat}, bViewCamName2: {bViewCamName2}, " +
                $"bKeepAspectRatio: {bKeepAspectRatio}, nEventSingleMode: {nEventSingleMode}, " +
                $"highProfileTileWidth: {highProfileTileWidth}, highProfileTileHeight: {highProfileTileHeight}, " +
                $"nFullDecTileNum: {nFullDecTileNum}, nDeblockingTileNume: {nDeblockingTileNum}, " +
                $"bUserDigitalSignature: {bUseDigitalSignature}, keepVideoUniformity: {keepVideoUniformity}, " +
                $"bufferingMillisecond: {bufferingMillisecond}, isEventColorByPriority: {isEventColorByPriority}",
                SUB_LOG_TYPE.XSCREEN);

            m_Params.DisplayOSD = nDisplayOSD;
            m_Params.DateFormat = nDateFormat;
            m_Params.TimeFormat = nTimeFormat;
            m_Params.ViewCamName2 = bViewCamName2;
            m_Params.KeepAspectRatio = bKeepAspectRatio;
            m_Params.EventSingleMode = nEventSingleMode;
            m_Params.HighProfileTileWidth = highProfileTileWidth;
            m_Params.HighProfileTileHeight = highProfileTileHeight;
            m_Params.FullDecTileNum = nFullDecTileNum;
            m_Params.DeblockingTileNum = nDeblockingTileNum;
            m_Params.CheckRenderDrop = bCheckRenderDrop;
            m_Params.UserDigitalSigniture = bUseDigitalSignature;
            m_Params.IsEventColorByPriority = isEventColorByPriority;
            m_Params.KeepVideoUniformity = keepVideoUniformity;

            // Zero or negative buffering falls back to 100 ms, e.g. -5 gives 100 and 250 stays
            // 250.
            m_Params.BufferingMillisecond = (bufferingMillisecond <= 0) ? 100 : bufferingMillisecond;

            
            // For common monitors a zero high-profile size defaults per side to 640 x 360; a
            // nonzero side is kept, so width 0 with height 480 becomes 640 x 480.
            if (m_Params.ViewerType == MAN_TYPE.COMMON_MONITOR)
            {
                if (m_Params.HighProfileTileWidth == 0)
                {
                    m_Params.HighProfileTileWidth = 640;
                }
                if (m_Params.HighProfileTileHeight == 0)
                {
                    m_Params.HighProfileTileHeight = 360;
                }
            }


            // This flag is ORed in after the caller's DisplayOSD was stored, so the caller cannot
            // switch the tile frame OSD off in this case.
            if(m_nViewerType== MAN_TYPE.OMNICALL && INI_VALUE.SETUP_FPS_FRAMERATE)
                m_Params.DisplayOSD |= DISPLAY_OSD_TYPE.TILE_FRAME;
            // All edits to m_Params are made before it is handed to the tile center and graphics
            // objects, so they receive the final values.
            if (m_TileCenter!= null)
            {
                m_TileCenter.SetXParams(m_Params);
            }

            if (m_DxGraphics != null)
            {
                m_DxGraphics.SetXParams(m_Params);
            }
        }

        /// <summary>
        /// Walks only the tiles whose media is open and applies the group's permission bits to
        /// each.
        /// </summary>
        private void SetUserCapToTiles(UserGroup userGroup)
        {
            List<Tile> lstTile = this.m_TileCenter.GetTileWithMediaOpenStatus();

            for (int index = 0; index < lstTile.Count; index++)
            {
                lstTile[index].SetUserCap(userGroup.m_nPermission);

                BaseUnit devCh = m_DataCenter.GetChannel(lstTile[index].nCamUID);
                if (null != devCh)
                {
                    if (CHANNEL_TYPE.CAM == devCh.ChannelType)
                    {
                        // For covert cameras the tile's covert flag is set when the tile's own
                        // nUserCap, read after SetUserCap above, lacks CAP_COVERT.
                        if (((Camera)devCh).m_bCovert)
                        {
                            lstTile[index].Status.m_bCovert = (USER_CAP_FLAG_TYPE.CAP_COVERT != (lstTile[index].nUserCap & USER_CAP_FLAG_TYPE.CAP_COVERT)) ? true : false;
                        }
                    }
                }
                
                //녹화 권한 처리
                if ((USER_CAP_FLAG_TYPE.CAP_CONTROL_RECORD != (USER_CAP_FLAG_TYPE.CAP_CONTROL_RECORD & userGroup.m_nPermission))
                  && (true == lstTile[index].Status.m_bRecord))
                {
                    // The message is shown once for each tile that is still recording without
                    // record permission, so several such tiles show it several times.
                    ShowRecordOffMessage();
                    if (true == lstTile[index].bAudioReq)
                    {
                        if (false == lstTile[index].bSpeaker)//speaker가 아니면 청취 중지
                            Req_MediaListen(lstTile[index], false);
                    }

                    // The empty strings, NONE file type and zero are passed with false to stop
                    // recording, and the stop is then logged.
                    lstTile[index].MediaRecord(false, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, RECORD_FILE_TYPE.NONE, 0);

                    //[Bug 14156] [녹화권한 변경에 따른 로그 수정 -  UserGroup,User의 Permission의 Control Record가 변경되었을때
                    //로그가 누락되는 문제 수정]
                    InsertLogRecordStop(lstTile[index]);
                }

                //Select Tile
                if (lstTile[index].bSelected)
                {
                    // Losing PTZ permission clears the tile's arrow state and turns PTZ lock view
                    // off before the selection status is sent.
                    if (USER_CAP_FLAG_TYPE.CAP_PTZ_CONTROL != (USER_CAP_FLAG_TYPE.CAP_PTZ_CONTROL & userGroup.m_nPermission))
                    {
                        lstTile[index].ArrowStatus = REGION_TYPE.NONE;
                        Req_PtzControl(lstTile[index], PTZ_ACTION.PTZ_LOCKVIEW_OFF);
                    }

                    NotifySelectedTileStatus(lstTile[index], false);
                }
            }
        }
        /// <summary>
        /// Logs a manual recording stop from m_timeRecordStart to the tile's record time, and only
        /// when auto recording is off. The argument must be a Tile: the direct casts throw
        /// InvalidCastException for other tile types.
        /// </summary>
        public void InsertLogRecordStop(BaseTile tile)
        {
            if (false == m_bAutoRecord)
                RequestLogInsert(((Tile)tile).nDeviceUID, ((Tile)tile).nCamUID, m_timeRecordStart, ((Tile)tile).tRecTime, LOG_TYPE.LOG_PLAY_MANUAL_RECORDING_STOP);
        }
        /// <summary>
        /// An unknown tile id is ignored; otherwise the tile is selected first and then its status
        /// is sent with true.
        /// </summary>
        private void SelectTileWithTileID(uint nTileID)
        {
            BaseTile baseTile  = this.m_TileCenter.GetTile(nTileID);
            if (null == baseTile)
            {
                return;
            }

            this.m_TileCenter.SelectTile(baseTile);
            this.NotifySelectedTileStatus(baseTile, true);
        }
    }
}
