/*
 * Routes mouse wheel, Delete key and drag-and-drop input on the screen to the mini map, the map
 * tile or the video tiles. A wheel notch either steps a tile's digital zoom, drives the fisheye
 * image processor, or starts a continuous PTZ zoom. That zoom is stopped by the one-shot timer
 * callback once notches stop arriving. The wheel handler and the timer share m_nWheelAction,
 * WheelTile and m_bWheelZoommingNow. Drag-and-drop pulls a RequestObj out of the drag data, by
 * reflection when needed, and first offers it to a map under the pointer. Otherwise it opens or
 * broadcasts cameras, moves multicast tiles, or applies a layout.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using LogLib;
using RENSATO.SSM.Libraries.DataStructure;
using DataStructureLibrary;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.FileExport;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        /// <summary>
        /// Checks run in a fixed order: a mini map hit, then the map region in map-style modes,
        /// then the selected tile. The selected tile is used only if it is exactly Tile, is not in
        /// setup mode, and has media open and connected. Only then does the wheel reach digital
        /// zoom or PTZ.
        /// </summary>
        private void XScreen_MouseWheel(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            // The mini map wins only while it is rendered and the point hits it; the wheel is
            // forwarded there and nothing else runs.
            if (bRenderMiniMap && m_TileCenter.GetMiniMapTileByMousePoint(p.X, p.Y))
            {
                m_TileCenter.MiniMapTile.XMapControls_MouseWheel(sender, e);
                return;
            }
            

            // The rest of the handler holds the TileList lock, the same lock the drop handler
            // takes to snapshot the tiles.
            lock (m_TileCenter.TileList)
            {
                BaseTile Tile = m_TileCenter.GetSelectedTile();
                if (Tile == null) return;

                // The wheel goes to the screen's map tile, not to the tile under the cursor, and
                // the handler returns even when there is no map tile.
                if ((Tile.FindRegion(p.X, p.Y) == REGION_TYPE.MAP) && (m_Params.ScreenMode == SCREEN_MODE.MAP || m_Params.ScreenMode == SCREEN_MODE.MAP_LAYOUT_FULL || m_Params.ScreenMode == SCREEN_MODE.VIRTUAL_PTZ))    //GIS MAP 영역에 마우스 오버인경우 해당 맵만 컨트롤
                {
                    MapTile Map = m_TileCenter.GetMapTile();
                    if (Map != null)
                        Map.XMapControls_MouseWheel(sender, e);
                    return;
                }

                // GetType is compared exactly, so subclasses of Tile are rejected along with map
                // tiles.
                if (Tile.GetType() != typeof(Tile) || Tile.bSetupMode == true || Tile.Status.m_bMediaOpen == false || Tile.Status.m_bConnect == false)
                    return;

                

                    // Digital zoom applies only while the tile is not at real size; otherwise the
                    // wheel falls through to the PTZ path.
                    if (Tile.Status.m_bDigitalZoom && Tile.Status.m_bRealSize == false)//디지털 줌
                    {
                        // Each notch moves the ratio by 0.1 whatever the size of Delta; for
                        // example 1.0 with Delta 120 becomes 1.1, and Delta 0 leaves it unchanged.
                        float fRatio = e.Delta > 0 ? ((Tile)Tile).fDigitalZoomRatio + 0.1f : e.Delta < 0 ? ((Tile)Tile).fDigitalZoomRatio - 0.1f : ((Tile)Tile).fDigitalZoomRatio;

                        // The ratio is clamped to 1.0–16.0, so a notch at 16.0 gives 16.1, which
                        // is pulled back to 16.0.
                        if (fRatio > 16.0f)
                            fRatio = 16.0f;

                        if (fRatio < 1.0f)
                            fRatio = 1.0f;

                        ((Tile)Tile).SetDigitalZoom(true, false, ref fRatio);
                    }
                    else
                    {
                        // These checks apply only while fisheye dewarp is off. The capability test
                        // needs every bit of PAN_TILT_ZOOM set, not just one of them.
                        if (Tile.Status.m_bFishEyeDewarpOn == false)
                        {
                            //JPEG 스트리밍은 화면 비율을 유지하지 않고 늘려서 나오기 때문에 PTZ 컨트롤 되지 않도록 변경 함.
                            if (Tile.Status.m_nStreamType == STREAM_TYPE.JPEG)
                                return;
                            if (((Int32)((Tile)Tile).nUserCap & (int)CAPABILITY_USER.PAN_TILT_ZOOM) != (int)CAPABILITY_USER.PAN_TILT_ZOOM)
                                return;

                        }

                        // Zoom needs a PTZ tile that either reports ZOOM_SUPPORT in its capability
                        // bits or is software PTZ; otherwise the notch does nothing.
                        if (Tile.Status.IsPtz == true && (((int)Tile.Status.m_nPtzCapV2 & (int)ENUM_PTZ_CAPABILITIES_V2.ZOOM_SUPPORT) == (int)ENUM_PTZ_CAPABILITIES_V2.ZOOM_SUPPORT || Tile.Status.IsSwPtz == true))
                        {
                            // Dewarped fisheye channels with the DIGITAL_PTZ_SUPPORT bit are
                            // zoomed through the image processor and never enter the timer-driven
                            // PTZ path.
                            if (Tile.Status.m_bFishEyeDewarpOn == true && ((long)Tile.Status.m_nChannelSubType & (long)(SUPPORT_MDEIA_OFFSET_V3.DIGITAL_PTZ_SUPPORT)) == (long)(SUPPORT_MDEIA_OFFSET_V3.DIGITAL_PTZ_SUPPORT))
                            {
                                // fZoomSpeedVal is truncated to int, and a result of zero falls
                                // back to 60.
                                int pan_tilt_speed = (int)fZoomSpeedVal;
                                if (pan_tilt_speed == 0)
                                {
                                    pan_tilt_speed = 60; // Default 60
                                }
                                // Speed 1..100 maps linearly onto 50..360 with integer division;
                                // the default 60 gives 59*310/99 = 184, plus 50 = 234. Values
                                // outside 1..100 are not rejected and extrapolate along the same
                                // line.
                                int nspeed = ((pan_tilt_speed - 1) * 310 / 99) + 50;
                                // Wheel down makes the speed negative and a zero Delta makes it
                                // zero. The position is passed relative to the tile's display
                                // rectangle origin.
                                if (e.Delta < 0)
                                    nspeed = nspeed * -1;
                                else if (e.Delta == 0)
                                    nspeed = 0;
                                ((Tile)Tile).m_ImageProcessor.MouseWheel(nspeed, p.X - ((Tile)Tile).DispRect.X, p.Y - ((Tile)Tile).DispRect.Y);    // Fish Eye PTZ speed
                                // Returning here keeps the fisheye path out of the PTZ command and
                                // timer handling below.
                                return;
                            }

                            // While a wheel zoom is running on another tile, notches here are
                            // ignored. The running command keeps going until the timer sees no
                            // new notch, so this tile cannot zoom until that zoom has stopped.
                            if (WheelTile != null && WheelTile.nTileID != Tile.nTileID) return;

                            // A zoom command is sent only when the direction changes. Further
                            // notches in the same direction only raise the flag, so one continuous
                            // PTZ zoom keeps running.
                            if (e.Delta > 0)//Zoom In
                            {
                                if (m_nWheelAction != PTZ_ACTION.ZOOM_IN)
                                {
                                    // Reversing direction mid-zoom sends the new command directly,
                                    // without a STOP in between.
                                    Req_PtzControl((Tile)Tile, PTZ_ACTION.ZOOM_IN);
                                    
                                    m_nWheelAction = PTZ_ACTION.ZOOM_IN;
                                    // WheelTile records which tile owns the running zoom, so the
                                    // timer can stop it and other tiles are blocked until it ends.
                                    WheelTile = (Tile)Tile;
                                    // Change(0, 0) fires the timer callback once right away, with
                                    // no period; the callback reschedules itself from then on.
                                    m_timerWheelZoom.Change(0, 0);
                                }
                                // The flag is set on every notch, and the timer reads and clears
                                // it to decide whether the zoom continues.
                                m_bWheelZoommingNow = true;
                        

                            }
                            else if (e.Delta < 0)//Zoom out
                            {
                                // Same handshake as zoom in: one command per direction change, and
                                // the flag refreshed on every notch.
                                if (m_nWheelAction != PTZ_ACTION.ZOOM_OUT)
                                {
                                    Req_PtzControl((Tile)Tile, PTZ_ACTION.ZOOM_OUT);
                                    
                                    m_nWheelAction = PTZ_ACTION.ZOOM_OUT;
                                    WheelTile = (Tile)Tile;
                                    m_timerWheelZoom.Change(0, 0);
                                }
                                m_bWheelZoommingNow = true;
                            }
                        }                        

                    }
            }
        }
        /// <summary>
        /// Runs on the timer as a one-shot chain. When a notch has arrived since the last tick, it
        /// clears the flag and rearms for WHEEL_ZOOM_GAP. When no notch has arrived, it sends STOP
        /// and releases WheelTile. As a result the zoom stops roughly one gap after the last notch.
        /// </summary>
        private void OnTimer_WheelZoom(object state)
        {
            try
            {
                // A null WheelTile means no wheel zoom is running, so a stray tick does nothing.
                if (WheelTile == null)
                    return;

                // A tile that went into setup mode, closed its media or lost its connection has
                // its zoom stopped at once, without waiting for the gap.
                if (WheelTile.bSetupMode == true || WheelTile.Status.m_bMediaOpen == false || WheelTile.Status.m_bConnect == false)
                {
                    m_bWheelZoommingNow = false;
                    m_nWheelAction = PTZ_ACTION.STOP;
                    Req_PtzControl(WheelTile, PTZ_ACTION.STOP);
                    WheelTile = null;
                    return;
                }

                // The flag is true only when a notch arrived after the previous tick.
                if (m_bWheelZoommingNow)
                {
                    m_bWheelZoommingNow = false;
                    // Rearming with period 0 keeps the timer one-shot; each tick decides again
                    // whether to continue.
                    m_timerWheelZoom.Change(WHEEL_ZOOM_GAP, 0);
                }
                else
                {
                    // STOP goes to the tile before the state is reset, so the next notch on any
                    // tile starts a fresh command.
                    Req_PtzControl(WheelTile, PTZ_ACTION.STOP);
                    
                    m_nWheelAction = PTZ_ACTION.STOP;
                    WheelTile = null;
                }

                
            }
            catch (Exception ex) { LogLib.LogManager.OutputDebugString(1, this, string.Format("[EXCEPTION] XScreen.OnTimer_WheelZoom : {0}", ex.Message), SUB_LOG_TYPE.EXCEPTION); }
        }
        /// <summary>
        /// A hovered figure on the selected plain Tile takes the key first, and its deletion ends
        /// the handler. Otherwise the tile's media is closed, and in map-style modes during setup
        /// the key is then passed to the map tile.
        /// </summary>
        public  void XScreen_DeleteKeyDown()
        {
            BaseTile Tile = GetSelectedTile();
            if (Tile != null && Tile.GetType() == typeof(Tile))
            {
                TileStatus Status = Tile.Status;

                // In DUMMY figure mode DelOveredFigure is not called at all, so the key goes
                // straight to closing media.
                if (m_nFigureMode != FIGURE_MODE.DUMMY && ((Tile)Tile).DelOveredFigure() == true)
                    return;

                // Multicast screens and panorama layout tiles never have their media closed by
                // this key.
                if (((int)this.Params.ScreenType & (int)SCREEN_TYPE_OFFSET.MUILTICAST_SCREEN) != (int)SCREEN_TYPE_OFFSET.MUILTICAST_SCREEN
                    && Status != null && Status.m_bPanoramaLayoutTile == false)
                {
                    // In MAP_LAYOUT_FULL and VIRTUAL_PTZ the tile is closed even when its media is
                    // not open.
                    if (Status.m_bMediaOpen || nScreenMode == SCREEN_MODE.MAP_LAYOUT_FULL || nScreenMode == SCREEN_MODE.VIRTUAL_PTZ)
                        MediaClose_SelectedTile();
                }
            }

            // This runs whether or not a tile was selected, but it is skipped when a figure
            // deletion returned early.
            if (((int)this.Params.ScreenType & (int)SCREEN_TYPE_OFFSET.MUILTICAST_SCREEN) != (int)SCREEN_TYPE_OFFSET.MUILTICAST_SCREEN)
            {
                if (m_Params.ScreenMode == SCREEN_MODE.MAP_LAYOUT_FULL || m_Params.ScreenMode == SCREEN_MODE.VIRTUAL_PTZ || m_Params.ScreenMode == SCREEN_MODE.MAP)
                {
                    if (bSetupMode == true)
                    {
                        if (m_TileCenter.GetMapTile() != null)
                            m_TileCenter.GetMapTile().XMapDeleteKeyDown();
                    }
                }
            }

        }
        
        /// <summary>
        /// DragEventArgs gives screen coordinates, so every hit test subtracts the client area's
        /// screen origin. The drop is first offered to a map tile under the pointer. Anything the
        /// map does not take is handled as camera requests or as a layout.
        /// </summary>
        private void XScreen_DragDrop(object sender, DragEventArgs e)
        {
            Rectangle screenRect = RectangleToScreen(ClientRectangle);

            // && binds tighter than ||, so the map phase runs in every mode except MAP_LAYOUT_FULL
            // and VIRTUAL_PTZ, and in any mode during setup.
            if (m_Params.ScreenMode != SCREEN_MODE.MAP_LAYOUT_FULL && m_Params.ScreenMode != SCREEN_MODE.VIRTUAL_PTZ || bSetupMode)
            {
                BaseTile Tile = m_TileCenter.GetMapTileByMousePoint(e.X - screenRect.Left, e.Y - screenRect.Top);
                if (Tile != null && Tile.GetType() == typeof(MapTile))//맵 내에서 Drop 인경우만..
                {
                    MapTile map = (MapTile)Tile;
                    RequestObj RequestData = null;

                    Point pt;
                    //일반 Exports 문제 단계적 해결 
                    if (m_nViewerType == MAN_TYPE.EXPORT)
                    {
                        // The export viewer drags a List<object> whose first item may be a Camera
                        // and whose second item is the RequestObj.
                        if (!e.Data.GetDataPresent(typeof(List<object>)))
                            return;

                        // The private innerData field is read twice to reach a WPF
                        // System.Windows.DataObject held inside the WinForms data object, and the
                        // list is read from it.
                        var innerData = e.Data.GetType().GetField("innerData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(e.Data);
                        var dataList = innerData.GetType().GetField("innerData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(innerData) as System.Windows.DataObject;
                        List<object> lstData = dataList.GetData(typeof(List<object>)) as List<object>;

                        // In virtual PTZ mode, a dropped camera is accepted only if the delegate
                        // exists and returns true. A missing delegate therefore rejects the drop
                        // with a warning.
                        if (m_Params.ScreenMode == SCREEN_MODE.VIRTUAL_PTZ)
                        {
                            Camera camera = lstData[0] as Camera;

                            if (camera != null)
                            {
                                bool canDrop = false;
                                if (Dele_GetPanoramaLayoutCamUID != null)
                                {
                                    canDrop = this.Dele_GetPanoramaLayoutCamUID.Invoke(camera.Uuid);
                                }

                                if (!canDrop)
                                {
                                    InvokeShowMessage(MessageBoxIcon.Warning, MessageBoxButtons.OK, Language.GetInstance().GetText("IDS_CMS_WARNING"), "파노라마 레이아웃 이미지 생성에 사용된 카메라는 사용할 수 없습니다.", false, false, string.Empty, this);
                                    return;
                                }
                            }
                        }
                        // The request is always taken from index 1, whether or not a camera check
                        // ran.
                        RequestData = (RequestObj)lstData[1];
                    }
                    else
                    {
                        // Outside export, the request is read directly when the inner object has
                        // no nested innerData field, and from the WPF data object when it has one.
                        // When e.Data has no innerData field at all, RequestData stays null.
                        var innerField = e.Data.GetType().GetField("innerData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                        if (innerField != null)
                        {
                            var innerData = innerField.GetValue(e.Data);
                            innerField = innerData.GetType().GetField("innerData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

                            if (innerField == null)
                            {
                                if (!e.Data.GetDataPresent(typeof(RequestObj)))
                                    return;
                                RequestData = (RequestObj)e.Data.GetData(typeof(RequestObj));
                            }
                            else
                            {
                                var dataList = innerField.GetValue(innerData) as System.Windows.DataObject;
                                RequestData = dataList == null ? null : dataList.GetData(typeof(RequestObj)) as RequestObj;
                            }
                        }
                    }

                    pt = new Point(e.X - screenRect.Left, e.Y - screenRect.Top);

                    // A null request or a LAYOUT sub-command is not handled by the map and falls
                    // through to the general handling below.
                    if (RequestData != null && RequestData.m_nSubCommand != SUB_REQ_TYPE.LAYOUT)
                    {
                        map.XMapControls_MouseDrop(RequestData, pt.X, pt.Y);
                        return;
                    }
                }
            }
            // The general phase extracts the request again in the same way, because the map phase
            // may have been skipped or may have declined.
            RequestObj req = null;
            if (m_nViewerType == MAN_TYPE.EXPORT)
            {
                ///일단 Export를 가지고 온다음에 파라메터 이상 없으면 다음으로 넘어가는 형태로..
                if (!e.Data.GetDataPresent(typeof(List<object>)))
                    return;
                var innerData = e.Data.GetType().GetField("innerData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(e.Data);
                var dataList = innerData.GetType().GetField("innerData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(innerData) as System.Windows.DataObject;
                // In export mode the request is again taken from index 1 of the list.
                req = (RequestObj)(dataList.GetData(typeof(List<object>)) as List<object>)[1];

            }
            else
            {
                var innerField = e.Data.GetType().GetField("innerData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (innerField != null)
                {
                    var innerData = innerField.GetValue(e.Data);
                    innerField = innerData.GetType().GetField("innerData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

                    if (innerField == null)
                    {
                        if (!e.Data.GetDataPresent(typeof(RequestObj)))
                            return;
                        req = (RequestObj)e.Data.GetData(typeof(RequestObj));
                    }
                    else
                    {
                        var dataList = innerField.GetValue(innerData) as System.Windows.DataObject;
                        req = dataList == null ? null : dataList.GetData(typeof(RequestObj)) as RequestObj;
                    }
                }
            }

            // A drop that yields no request, including one with no innerData field, is ignored.
            if (req == null) return;

            // Only the first item is logged; the logging has no effect on the drop.
            if (req.m_lstData.Count > 0)
            {
                if (req.m_lstData[0].GetType() == typeof(MediaReq))
                    LogLib.LogManager.OutputDebugString(1, this, "[DRAG DROP] nTileID:" + ((MediaReq)req.m_lstData[0]).m_nTileID + " DeviceUID:" + ((MediaReq)req.m_lstData[0]).ParentUuid + " CamUID:" + ((MediaReq)req.m_lstData[0]).Uuid);
                else if (req.m_lstData[0].GetType() == typeof(Layout))
                    LogLib.LogManager.OutputDebugString(1, this, "[DRAG DROP] Layout ScreenID:" + ((Layout)req.m_lstData[0]).m_nScreenID);
                else
                    LogLib.LogManager.OutputDebugString(1, this, "[DRAG DROP]Not MediaReq Object in m_lstData");
            }
            else
            {
                LogLib.LogManager.OutputDebugString(1, this, "[DRAG DROP]m_lstData Empty");
            }

            // Only items that are exactly MediaReq are collected; the first item must be one for
            // this branch to run at all.
            if (req.m_lstData.Count > 0 && req.m_lstData[0].GetType() == typeof(MediaReq))//카메라인경우..
            {
                List<MediaReq> lstMediaReq = new List<MediaReq>();

                for (int i = 0; i < req.m_lstData.Count; i++)
                {
                    if (req.m_lstData[i].GetType() != typeof(MediaReq))
                        continue;

                    MediaReq mr = (MediaReq)req.m_lstData[i];
                    lstMediaReq.Add(mr);
                }

                if (lstMediaReq.Count == 0)
                    return;

                // Outside MAP_LAYOUT_FULL and VIRTUAL_PTZ, cameras are opened on the tile under
                // the drop point. In those two modes they are placed as free tiles below.
                if (m_Params.ScreenMode != SCREEN_MODE.MAP_LAYOUT_FULL && m_Params.ScreenMode != SCREEN_MODE.VIRTUAL_PTZ)
                {
                    // The previously selected tile is kept so its PTZ authority can be released if
                    // the selection moves.
                    BaseTile pSelectTile = m_TileCenter.GetSelectedTile();

                    // The drop must land on a plain Tile, or the request is dropped.
                    BaseTile Tile = m_TileCenter.GetTileByMousePoint(e.X - screenRect.Left, e.Y - screenRect.Top);
                    if (Tile == null || Tile.GetType() != typeof(Tile)) return;

                    LogLib.LogManager.OutputDebugString(1, this, "[DRAG DROP]MediaOpen_FromTile nTileID:" + Tile.nTileID);

                    // Multicast requests and cameras already shown in any tile go to lstUnicast;
                    // all other requests go to lstBroadcast.
                    List<MediaReq> lstBroadcast = new List<MediaReq>(), lstUnicast = new List<MediaReq>();
                    foreach (MediaReq mr in lstMediaReq)
                    {
                        if (mr.m_nStreamType == STREAM_TYPE.MULTICAST)
                        {
                            lstUnicast.Add(mr);
                            continue;
                        }

                        if (m_TileCenter.GetTileWithCamUIDFromAll(mr.Uuid) != null)
                        {
                            lstUnicast.Add(mr);
                            continue;
                        }

                        lstBroadcast.Add(mr);
                    }

                    // When any request lands in lstBroadcast, only its first entry gets this
                    // screen's and tile's IDs. The whole list is then sent as a BroadCast command,
                    // and lstUnicast is not opened in this call.
                    if (lstBroadcast.Count > 0)
                    {
                        lstBroadcast[0].m_nScreenID = nScreenID;
                        lstBroadcast[0].m_nTileID = Tile.nTileID;

                        //main screen은 다른 screen에서 카메라 브로드카스팅중 선택된 카메라가 있으면 copy play 됨..

                        UICommand command = new UICommand();
                        command.RequestType = UICommandType.BroadCast;

                        command.ObjectList = lstBroadcast.Select(mediaRequest => (object)mediaRequest).ToList();
  
                        UICommandRequest(UIControlType.SslScreenControl, command);

                    }
                    else
                    {
                        // Auto layout mode places the cameras itself unless the command is
                        // SLIDE_SETUP_MOVE. Otherwise they open starting at the drop tile. An
                        // m_nParam of -1 is passed as true.
                        if (m_TileCenter.AutoLayoutMode && req.m_nCommand != REQ_TYPE.SLIDE_SETUP_MOVE)
                            req.m_nResCode = (RES_CODE)this.MediaOpen_FromAutoLayout(ref lstUnicast, false, false, req.m_nParam == -1 ? true : false);
                        else
                            req.m_nResCode = (RES_CODE)this.MediaOpenFromTile((Tile)Tile, ref lstUnicast, false, req.m_nParam == -1 ? true : false);

                        // Highlights are cleared only after a local open, not after a broadcast.
                        m_TileCenter.UnsetHighlight(null);
                    }

                    // The tile now showing the first camera becomes the new selection. When it
                    // differs from the old selection, PTZ authority on the old tile is released.
                    Tile = m_TileCenter.GetTileWithCamUID(lstMediaReq[0].Uuid);
                    if (Tile != null && pSelectTile != null && pSelectTile.nTileID != Tile.nTileID)
                        Req_PTZAuthority(pSelectTile, false, false); //이전 자신의 타일을 제어권 해제

                    //드랍 후 타일 선택. (단 자신의 화면에서, 자신의 타일으로 드래그앤 드랍한 경우 롱클릭 처럼 선택 되서는 안됨. 이전과 동일
                    if (Tile != null && (bSelectedScreen == false || Tile.bSelected == false))
                    {
                        // Selecting the tile and notifying its status happens only under the
                        // condition in the comment above.
                        m_TileCenter.SelectTile(Tile);
                        NotifySelectedTileStatus(Tile,true);
                    }
                        
                }
                else//멀티 카스팅 스크린의 멀티 카스팅 처리
                {
                    // The tile list is copied under the lock so the placement loop below runs
                    // without holding it.
                    BaseTile[] TileList = null;
                    lock (m_TileCenter.TileList)
                    {
                        TileList = m_TileCenter.TileList.ToArray();                        
                    }

                    // Each placed tile is shifted 10 px further right and down; three cameras
                    // dropped at (100,100) land at (100,100), (110,110) and (120,120).
                    int offset = 0;
                    foreach (MediaReq mr in lstMediaReq)
                    {
                        // A camera already on screen has its existing tile moved to the pointer
                        // instead of being opened again.
                        BaseTile mctT = m_TileCenter.GetTileWithCamUID(mr.Uuid);
                        if (mctT != null)
                        {
                            // Placement uses the current cursor position in the sender's client
                            // coordinates, not e.X and e.Y.
                            Point point = ((Control)sender).PointToClient(new Point(Control.MousePosition.X, Control.MousePosition.Y));

                            Rectangle newTileRect = mctT.TileRect;
                            newTileRect.X = point.X;
                            newTileRect.Y = point.Y;

                            // X or Y below 2 becomes 1. A tile overflowing the screen is pulled
                            // back so its far edge sits 1 px inside; for example, width 1000, tile
                            // 200 and X 900 give X 799.
                            if (newTileRect.X < 2) newTileRect.X = 1;

                            if (newTileRect.Y < 2) newTileRect.Y = 1;

                            if (newTileRect.X + newTileRect.Width > m_TileCenter.ScreenSize.Width)
                                newTileRect.X = m_TileCenter.ScreenSize.Width - newTileRect.Width - 1;

                            if (newTileRect.Y + newTileRect.Height > m_TileCenter.ScreenSize.Height)
                                newTileRect.Y = m_TileCenter.ScreenSize.Height - newTileRect.Height - 1;

                            // The cascade offset is added after the edge clamping.
                            newTileRect.X = newTileRect.X + offset;
                            newTileRect.Y = newTileRect.Y + offset;

                            mctT.SetTileRect(newTileRect, m_TileCenter.ScreenSize);
                            Set3DPointByTileRectInMap((Tile)mctT);
                            offset += 10;
                        }
                        else
                        {
                            // Otherwise the first plain Tile without open media takes the camera.
                            // Each request fills at most one tile, and a request finding no free
                            // tile is skipped.
                            foreach (BaseTile Tile in TileList)
                            {
                                if (Tile.GetType() != typeof(Tile))
                                    continue;

                                if (((Tile)Tile).bMediaOpen == false)
                                {
                                    Point point = ((Control)sender).PointToClient(new Point(Control.MousePosition.X, Control.MousePosition.Y));

                                    Rectangle newTileRect = new Rectangle(point.X, point.Y, Tile.TileRect.Width, Tile.TileRect.Height);
                                    // On a map screen, the tile's stored size ratio scales the
                                    // base tile size; for example 160x90 at 1.5 gives 240x135.
                                    if (((int)m_Params.ScreenType & (int)SCREEN_TYPE_OFFSET.MAP_SCREEN) == (int)SCREEN_TYPE_OFFSET.MAP_SCREEN)
                                    {
                                        // The base size is scaled by the ratio, and the product
                                        // is truncated to int.
                                        newTileRect.Width = (int)(m_TileCenter.BaseSizeTileInMap.Width * ((Tile)Tile).fTileSizeRatio);
                                        newTileRect.Height = (int)(m_TileCenter.BaseSizeTileInMap.Height * ((Tile)Tile).fTileSizeRatio);
                                    }
                                    else
                                    {
                                        ((Tile)Tile).fTileSizeRatio = INI_VALUE.TILE_DEFAULT_SIZE_ON_MAP;
                                        // Outside a map screen, the ratio is reset to the default
                                        // and the base size is multiplied by that constant. The
                                        // product is assigned to int without a cast, so the
                                        // constant is integral.
                                        newTileRect.Width = m_TileCenter.BaseSizeTileInMap.Width * INI_VALUE.TILE_DEFAULT_SIZE_ON_MAP;
                                        newTileRect.Height = m_TileCenter.BaseSizeTileInMap.Height * INI_VALUE.TILE_DEFAULT_SIZE_ON_MAP;
                                    }

                                    // Same edge clamping as for moved tiles, applied to the new
                                    // size.
                                    if (newTileRect.X < 2) newTileRect.X = 1;
                                    
                                    if (newTileRect.Y < 2) newTileRect.Y = 1;
                                    
                                    if (newTileRect.X + newTileRect.Width > m_TileCenter.ScreenSize.Width)
                                        newTileRect.X = m_TileCenter.ScreenSize.Width - newTileRect.Width - 1;
                                    
                                    if (newTileRect.Y + newTileRect.Height > m_TileCenter.ScreenSize.Height)
                                        newTileRect.Y = m_TileCenter.ScreenSize.Height - newTileRect.Height - 1;

                                    newTileRect.X = newTileRect.X + offset;
                                    newTileRect.Y = newTileRect.Y + offset;

                                    Tile.SetTileRect(newTileRect, m_TileCenter.ScreenSize);
                                    Set3DPointByTileRectInMap((Tile)Tile);
                                    offset += 10;
                                    // The tile is marked located and visible once its rectangle is
                                    // set.
                                    Tile.bLocated = true;
                                    Tile.bVisible = true;

                                    // Playback starts at the first time range's start when one is
                                    // given, and otherwise at a default SYSTEM_TIME.
                                    SYSTEM_TIME regCurTime = new SYSTEM_TIME();
                                    if (null != mr.m_lstTime && mr.m_lstTime.Count > 0)
                                    {
                                        regCurTime = mr.m_lstTime[0].m_tStart;
                                    }

                                    // JPEG requests are broadcast with this tile's IDs instead of
                                    // being opened directly, and the search stops after this tile.
                                    if (mr.m_nStreamType == STREAM_TYPE.JPEG)
                                    {
                                        mr.m_nScreenID = nScreenID;
                                        mr.m_nTileID = Tile.nTileID;

                                        UICommand command = new UICommand();
                                        command.RequestType = UICommandType.BroadCast;
                                        command.ObjectList = new List<object> { mr };
                                        UICommandRequest(UIControlType.SslScreenControl, command);
                                        break;
                                    }
                                    // Other stream types open directly on this tile. An m_nParam
                                    // of -1 becomes the final true flag, as in the non-map path.
                                    Req_MediaOpen((Tile)Tile, mr.ParentUuid, mr.Uuid, mr.m_nStreamType, regCurTime, mr.m_strFileName, mr.m_nTrackID, mr.m_bPause, Guid.Empty, mr.m_nProfile, 0, false, req.m_nParam == -1 ? true : false);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A first item that is not a MediaReq is applied as a screen layout or a map
                // layout; any other type is ignored.
                if (req.m_lstData.Count > 0 && req.m_lstData[0].GetType() == typeof(Layout))//Screen layout인경우에는..
                {
                    Layout layout = (Layout)req.m_lstData[0];
                    SetLayout(layout);
                }
                else if (req.m_lstData.Count > 0 && req.m_lstData[0].GetType() == typeof(MapLayout))
                {
                    RequestMapSet(req.m_lstData[0] as MapLayout);
                }
            }
        }
    }
}
