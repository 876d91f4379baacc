/*
 * Provides drag-over feedback and the tile context-menu actions for a screen of video and map
 * tiles. XScreen_DragOver pulls a RequestObj out of the drag payload, unwrapping nested private
 * "innerData" fields by reflection when needed. It then sets the drop effect from the request's
 * screen ID and sub-command, the tile under the cursor and the tour/setup mode, and highlights the
 * tiles that would receive the drop. The menu handlers act on the tile returned by
 * m_TileCenter.GetSelectedTile, and all but the aspect-ratio handler require it to be exactly a
 * Tile. Each then changes tile state and calls NotifySelectedTileStatus, forwards a request
 * through a helper, or raises OnNotifyMenuFunction with a TileMenuEventArgs naming the screen,
 * tile, camera and action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.MediaProcessings.DirectXLibrary11;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;

using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        /// <summary>
        /// Runs on every mouse move during a drag and decides e.Effect. The order of checks
        /// matters: screen ID first, then the map-tile sub-command, then the map tile under the
        /// cursor, then tile highlighting. Several early returns leave e.Effect as it was rather
        /// than setting None.
        /// </summary>
        private void XScreen_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // A payload with neither a RequestObj nor a List<object> is refused at once, before
            // any reflection is attempted.
            if (!e.Data.GetDataPresent(typeof(RequestObj)) && !e.Data.GetDataPresent(typeof(List<object>)))
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
                return;
            }

            // Stays null unless one of the unwrap paths below finds a request; a null request ends
            // the method further down.
            RequestObj request = null;

            // The web viewer path expects the WPF data object to carry a List<object>, while the
            // other path reads a RequestObj directly.
            if (m_nViewerType == MAN_TYPE.MAN_TYPE_WEB)
            {
                // The Windows Forms data object keeps its wrapped object in a private "innerData"
                // field. Reading that field twice reaches a System.Windows.DataObject. If any step
                // yields null, the request stays null.
                System.Reflection.FieldInfo fi = e.Data.GetType().GetField("innerData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if(fi != null)
                {
                    object o = fi.GetValue(e.Data);
                    fi = o.GetType().GetField("innerData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                    System.Windows.DataObject dataObj = fi == null ? null : fi.GetValue(o) as System.Windows.DataObject;
                    List<object> list = dataObj == null ? null : dataObj.GetData(typeof(List<object>)) as List<object>;
                    if (list != null)
                    {
                        // The RequestObj is taken from the second element of the list; the first
                        // element is not used here.
                        request = (RequestObj)list[1];
                    }
                }
            }
            else
            {
                //WIN10 64 bit에서는 System.Windows.Forms.DataObject 캐스팅에 실패해 System.Windows.DataObject 으로 캐스팅 시도

                System.Reflection.FieldInfo fi = e.Data.GetType().GetField("innerData",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

                // Same two-level unwrap as the web path, but this time the lookup is for a
                // RequestObj rather than a list.
                if (fi != null)
                {
                    object o = fi.GetValue(e.Data);

                    fi = o.GetType().GetField("innerData",
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

                    // Without a second "innerData" level, the request is read straight from
                    // e.Data. If it is absent, the method returns without touching e.Effect.
                    if (fi == null)
                    {
                        if (!e.Data.GetDataPresent(typeof(RequestObj)))
                        {
                            return;
                        }

                        request = (RequestObj)e.Data.GetData(typeof(RequestObj));
                    }
                    else
                    {    
                        // The "as" casts turn a missing or differently typed inner object into a
                        // null request instead of an exception.
                        System.Windows.DataObject dataObj = fi.GetValue(o) as System.Windows.DataObject;
                        request = dataObj == null ? null : (dataObj.GetData(typeof(RequestObj)) as RequestObj);
                    }
                }
            }

            // No request could be recovered, so the method returns here and e.Effect keeps its
            // earlier value.
            if (request == null)
            {
                return;
            }

            //자신의 화면이 아닌 경우 Drop X
            if (request.m_nScreenID != nScreenID)
            {
                // A request built for another screen is refused, so items cannot be dropped across
                // screens.
                e.Effect = System.Windows.Forms.DragDropEffects.None;
                return;
            }

            //지도로 사진 또는 스냅샷 Drop 하는 경우
            if (request != null && request.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_TYPE_MAPTILE)
            {
                // Map-tile requests are accepted anywhere on this screen, before any hit test
                // against tiles.
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
                return;
            }

            // DragEventArgs X and Y are in screen coordinates. Subtracting the client rectangle's
            // screen Left and Top converts them to client coordinates. Example: client origin
            // (100,50) and cursor (340,170) give (240,120).
            System.Drawing.Rectangle screenRect = this.RectangleToScreen(this.ClientRectangle);

            // The exact type comparison means only a MapTile itself, not a subclass, triggers the
            // map rules below.
            BaseTile mapTile = m_TileCenter.GetMapTileByMousePoint(e.X - screenRect.Left, e.Y - screenRect.Top);
            if (mapTile != null && mapTile.GetType() == typeof(MapTile))
            {
                // In tour mode, map tiles refuse every drop unless setup mode is on.
                if (bSetupMode == false && m_Params.ScreenMode == SCREEN_MODE.SCREEN_MODE_TOUR)
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.None;
                    return;
                }

                if (request != null && request.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_TYPE_SPOT_MONITOR)
                {
                    //지도의 이벤트노드를 드랍해서 Tile에 붙이게 되므로, 지도의 타일은 드랍 불가
                    e.Effect = System.Windows.Forms.DragDropEffects.None;
                    // Only spot-monitor requests are refused over a map tile; other requests
                    // continue to the highlighting steps.
                    return;
                }
            }

            // With drag effects turned off, the drop is allowed and no tile is highlighted.
            if (m_bSupportDragEffect == false)
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
                return;
            }

            // Auto layout highlights as many empty visible tiles as there are MediaReq items in
            // the request. Tiles already showing one of the dragged cameras also use up that
            // count. Example: three cameras dragged over tiles [empty, B (dragged), empty, empty].
            // The first empty tile is highlighted (2 left), B counts (1 left), the next empty tile
            // is highlighted (0 left), and the loop stops, leaving the fourth tile alone.
            if (m_TileCenter.AutoLayoutMode && request.m_nCommand != REQ_TYPE.REQ_TYPE_TEXT_MONITOR)
            {
                //마우스가 위치한 화면에 이미 추가된 Tile을 제외
                List<Guid> blockCamUIDs = new List<Guid>();
                // Only MediaReq entries count. A request holding no MediaReq gives a count of
                // zero, so nothing is highlighted.
                foreach (BaseObj o in request.m_lstData)
                {
                    if (o is MediaReq)
                    {
                        blockCamUIDs.Add((o as MediaReq).Uuid);
                    }
                }

                BaseTile[] tiles = null;
                // The tile list is copied under its lock so the loop below runs on a snapshot.
                // Highlight calls then happen outside the lock.
                lock (m_TileCenter.TileList)
                {
                    tiles = m_TileCenter.TileList.ToArray();
                }

                // Counts down as tiles are claimed; the loop exits as soon as it reaches zero.
                int emptyCount = blockCamUIDs.Count;

                //Highlight 지정 할 Tile 구하기
                foreach (BaseTile t in tiles)
                {
                    if (emptyCount == 0)
                    {
                        break;
                    }

                    // Only visible Tile instances take part, so map tiles and hidden tiles never
                    // use up the count.
                    if (t is Tile && t.bVisible == true)
                    {
                        if ((t as Tile).nCamUID == Guid.Empty)
                        {
                            // Empty tiles are highlighted at their centre point. Example: a rect
                            // at (0,0) sized 320x240 passes (160,120).
                            System.Drawing.Rectangle rect = (t as Tile).TileRect;
                            (t as Tile).SetAutoHighlight(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                            // A Guid.Empty camera UID marks a tile with no camera assigned.
                            emptyCount--;
                        }
                        else if (blockCamUIDs.Contains((t as Tile).nCamUID))
                        {
                            // A tile already showing a dragged camera is not highlighted but still
                            // takes one slot, which leaves room for the remaining cameras.
                            emptyCount--;
                        }
                    }
                }
            }
            else
            {
                // Outside auto layout, only the single tile under the cursor is highlighted, at
                // the cursor's client position.
                int x = e.X - screenRect.Left;
                int y = e.Y - screenRect.Top;

                BaseTile draggingTile = m_TileCenter.GetTileByMousePoint(x, y);
                // The exact type check excludes subclasses of Tile as well as map tiles.
                if (draggingTile != null && draggingTile.GetType() == typeof(Tile))
                {

                    Tile t = draggingTile as Tile;

                    t.SetAutoHighlight(x, y);
                    // Called right after SetAutoHighlight, with the tile that was just
                    // highlighted.
                    m_TileCenter.UnsetHighlight(t);
                }
            }

            // Every request that passes the checks above ends with a Copy effect.
            e.Effect = System.Windows.Forms.DragDropEffects.Copy;
        }

        #region Menus
        /// <summary>
        /// Toggles fisheye dewarping on the selected tile. Turning it on also switches digital zoom
        /// off. In both directions the tile is flagged to recompute its aspect ratio, and its new
        /// status is reported.
        /// </summary>
        private void Menu_Fisheye_Dewarp(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            if (tile.Status.m_bFishEyeDewarpOn == true)
            {
                tile.Status.m_bFishEyeDewarpOn = false;
            }
            else
            {
                tile.Status.m_bFishEyeDewarpOn = true;

                if (tile.Status.m_bDigitalZoom == true)
                {
                    // SetDigitalZoom takes the factor by reference; the value it leaves here is
                    // not used.
                    float factor = 0.0f;
                    (tile as Tile).SetDigitalZoom(false, false, ref factor);
                }
            }

            (tile as Tile).bNeedToChangeAspectRatio = true;
            // Reports the tile's changed dewarp and zoom state to listeners of the selected tile's
            // status.
            NotifySelectedTileStatus(tile, false);
        }

        /// <summary>
        /// The view-mode handlers from here on share one pattern. Each passes a fixed
        /// DEWARP_VIEWMODE_TYPE to Req_Fisheye_SetViewMode for the selected Tile, then reports the
        /// tile status.
        /// </summary>
        private void Menu_Fisheye_ViewMode_360(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            Req_Fisheye_SetViewMode(tile as Tile, DEWARP_VIEWMODE_TYPE.DEWARP_VIEWMODE_WIDE360);

            NotifySelectedTileStatus(tile, false);
        }

        private void Menu_Fisheye_ViewMode_Panorama(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            Req_Fisheye_SetViewMode(tile as Tile, DEWARP_VIEWMODE_TYPE.DEWARP_VIEWMODE_PANORAMA);

            NotifySelectedTileStatus(tile, false);
        }

        private void Menu_Fisheye_ViewMode_DoublePanorama(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            Req_Fisheye_SetViewMode(tile as Tile, DEWARP_VIEWMODE_TYPE.DEWARP_VIEWMODE_DOUBLE_PANORAMA);

            NotifySelectedTileStatus(tile, false);
        }

        private void Menu_Fisheye_ViewMode_Quad(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            Req_Fisheye_SetViewMode(tile as Tile, DEWARP_VIEWMODE_TYPE.DEWARP_VIEWMODE_QUAD);

            NotifySelectedTileStatus(tile, false);
        }

        private void Menu_Fisheye_ViewMode_SR(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            Req_Fisheye_SetViewMode(tile as Tile, DEWARP_VIEWMODE_TYPE.DEWARP_VIEWMODE_SR);

            NotifySelectedTileStatus(tile, false);
        }

        private void Menu_Fisheye_ViewMode_360_3R(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_Fisheye_SetViewMode(tile as Tile, DEWARP_VIEWMODE_TYPE.DEWARP_VIEWMODE_360_3R);
            NotifySelectedTileStatus(tile, false);
        }

        private void Menu_Fisheye_ViewMode_360_8R(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            Req_Fisheye_SetViewMode(tile as Tile, DEWARP_VIEWMODE_TYPE.DEWARP_VIEWMODE_360_8R);

            NotifySelectedTileStatus(tile, false);
        }

        private void Menu_Fisheye_ViewMode_SP_2R(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_Fisheye_SetViewMode(tile as Tile, DEWARP_VIEWMODE_TYPE.DEWARP_VIEWMODE_SP_2R);
            NotifySelectedTileStatus(tile, false);
        }

        /// <summary>
        /// Uses the clicked menu item's Name as the image-processing plugin key. An unchecked item
        /// initializes the plugin, otherwise the plugin is released. A sender that is not a
        /// ToolStripMenuItem does nothing.
        /// </summary>
        private void Menu_Image_Processing_Filter(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            
            System.Windows.Forms.ToolStripMenuItem clickedMenuItem = sender as System.Windows.Forms.ToolStripMenuItem;
            if (clickedMenuItem != null)
            {
                if (CheckState.Unchecked == clickedMenuItem.CheckState)
                {
                    (tile as Tile).m_ImageProcessor.InitializePlugin(clickedMenuItem.Name);
                }
                else
                {
                    (tile as Tile).m_ImageProcessor.ReleasePlugin(clickedMenuItem.Name);
                }
            }
        }

        /// <summary>
        /// Loads a fixed web address into the selected tile.
        /// </summary>
        private void Menu_URL_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            (tile as Tile).LoadWebPage("www.naver.com");
        }

        /// <summary>
        /// Off and auto keep the tile's current m_nCamDefogLevel, cast to int, so the stored level
        /// is passed along unchanged.
        /// </summary>
        private void Menu_CamDefogOff_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_OFF, (int)((Tile)tile).m_nCamDefogLevel );
        }

        private void Menu_CamDefogAuto_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_AUTO, (int)((Tile)tile).m_nCamDefogLevel );
        }

        /// <summary>
        /// The manual defog handlers from here on pass fixed levels 1 to 10, one handler per level.
        /// </summary>
        private void Menu_CamDefogManual_1_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_MANUAL, 1);
        }

        private void Menu_CamDefogManual_2_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_MANUAL, 2);
        }

        private void Menu_CamDefogManual_3_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_MANUAL, 3);
        }

        private void Menu_CamDefogManual_4_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_MANUAL, 4);
        }

        private void Menu_CamDefogManual_5_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_MANUAL, 5);
        }

        private void Menu_CamDefogManual_6_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_MANUAL, 6);
        }

        private void Menu_CamDefogManual_7_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_MANUAL, 7);
        }

        private void Menu_CamDefogManual_8_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_MANUAL, 8);
        }

        private void Menu_CamDefogManual_9_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_MANUAL, 9);
        }

        private void Menu_CamDefogManual_10_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            Req_CamDefog_Set(tile as Tile, DEFOG_MODE.CAM_DEFOG_MODE_MANUAL, 10);
        }

        /// <summary>
        /// Closes the media on the selected tile first, then raises OnNotifyMenuFunction with
        /// m_bMediaClose set. The camera UID in the event is read from tile.Status after the close
        /// has run.
        /// </summary>
        private void Menu_MediaClose_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            MediaClose_SelectedTile();
            if (null != OnNotifyMenuFunction)
            {
                TileMenuEventArgs tileMenuEventArgs = new TileMenuEventArgs();
                tileMenuEventArgs.m_nScreenID = m_nScreenID;
                tileMenuEventArgs.m_nTileID = tile.nTileID;
                tileMenuEventArgs.m_nCamUID = tile.Status.m_CamUuid;
                tileMenuEventArgs.m_bMediaClose = true;
                OnNotifyMenuFunction(this, tileMenuEventArgs);
            }
        }

        /// <summary>
        /// Toggles the on-screen display locally only; no status notification or event is raised.
        /// </summary>
        private void Menu_OSD_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            (tile as Tile).bOSD = !(tile as Tile).bOSD;
        }

        /// <summary>
        /// Capture does nothing locally; without an OnNotifyMenuFunction subscriber, the click has
        /// no effect.
        /// </summary>
        private void Menu_Capture_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            if (null != OnNotifyMenuFunction)
            {
                TileMenuEventArgs tileMenuEventArgs = new TileMenuEventArgs();
                tileMenuEventArgs.m_nScreenID = m_nScreenID;
                tileMenuEventArgs.m_nTileID = tile.nTileID;
                tileMenuEventArgs.m_nCamUID = tile.Status.m_CamUuid;
                tileMenuEventArgs.m_bCapture = true;
                OnNotifyMenuFunction(this, tileMenuEventArgs);
            }
        }

        /// <summary>
        /// Like capture, print only raises OnNotifyMenuFunction, here with m_bPrint set.
        /// </summary>
        private void Menu_Print_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null)
            {
                return;
            }

            if (tile.GetType() != typeof(Tile))
            {
                return;
            }
            if (null != OnNotifyMenuFunction)
            {
                TileMenuEventArgs tileMenuEventArgs = new TileMenuEventArgs();
                tileMenuEventArgs.m_nScreenID = m_nScreenID;
                tileMenuEventArgs.m_nTileID = tile.nTileID;
                tileMenuEventArgs.m_nCamUID = tile.Status.m_CamUuid;
                tileMenuEventArgs.m_bPrint = true;
                OnNotifyMenuFunction(this, tileMenuEventArgs);
            }
        }

        /// <summary>
        /// Record only raises OnNotifyMenuFunction, with m_bRecord set.
        /// </summary>
        private void Menu_Record_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }
            if (null != OnNotifyMenuFunction)
            {
                TileMenuEventArgs tileMenuEventArgs = new TileMenuEventArgs();
                tileMenuEventArgs.m_nScreenID = m_nScreenID;
                tileMenuEventArgs.m_nTileID = tile.nTileID;
                tileMenuEventArgs.m_nCamUID = tile.Status.m_CamUuid;
                tileMenuEventArgs.m_bRecord = true;
                OnNotifyMenuFunction(this, tileMenuEventArgs);
            }
        }

        /// <summary>
        /// Passes the opposite of the tile's current device-record flag to
        /// SetDeviceRecordSelectedTile, which toggles it.
        /// </summary>
        private void Menu_DeviceRecord_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            SetDeviceRecordSelectedTile(!tile.Status.m_bDeviceRecord);
        }

        /// <summary>
        /// The speaker and mic handlers toggle the same way, by passing the negated current flag to
        /// their setters.
        /// </summary>
        private void Menu_Speaker_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            SetSpeaker_SelectedTile(!(tile as Tile).bSpeaker);
        }

        private void Menu_Mic_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            SetMicSelectedTile(!(tile as Tile).bMic);
        }

        /// <summary>
        /// Raises an instant-player request with a record time taken from the tile's tRecTime.
        /// </summary>
        private void Menu_InstantPlayer_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            if (null != OnNotifyMenuFunction)
            {
                TileMenuEventArgs tileMenuEventArgs = new TileMenuEventArgs();
                tileMenuEventArgs.m_nScreenID = m_nScreenID;
                tileMenuEventArgs.m_nTileID = tile.nTileID;
                tileMenuEventArgs.m_nCamUID = tile.Status.m_CamUuid;
                tileMenuEventArgs.m_bInstantPlayer = true;

                DateTime recTime;
                SYSTEM_TIME systemTime = (tile as Tile).tRecTime;
                // A zero year, month or day, or a time of exactly 00:00:00, counts as unset. Such
                // a value is replaced by the current local time, so a recording stamped at
                // midnight also gets the current time. Out-of-range fields in the else branch make
                // the DateTime constructor throw.
                if (systemTime.wYear == 0 || systemTime.wMonth == 0 || systemTime.wDay == 0 || (systemTime.wHour == 0 && systemTime.wMinute == 0 && systemTime.wSecond == 0))
                {
                    // Building the time from its parts drops the milliseconds of DateTime.Now.
                    recTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                               DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                }
                else
                {
                    recTime = new DateTime(systemTime.wYear, systemTime.wMonth, systemTime.wDay,
                               systemTime.wHour, systemTime.wMinute, systemTime.wSecond);
                }

                tileMenuEventArgs.m_tRecTime = recTime;

                OnNotifyMenuFunction(this, tileMenuEventArgs);
            }
        }

        /// <summary>
        /// The only handler here that accepts any BaseTile, map tiles included. It flips
        /// bKeepAspectRatio without sending a notification.
        /// </summary>
        private void Menu_AspectRatio_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile != null)
            {
                tile.bKeepAspectRatio = !tile.bKeepAspectRatio;
            }           
        }


        /// <summary>
        /// Toggles real-size display through digital zoom: real size on switches zoom off,
        /// otherwise zoom is enabled with both flags true. The factor value SetDigitalZoom returns
        /// is not used.
        /// </summary>
        private void Menu_RealSize_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            float factor = 0.0f;
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return;
            }

            if ((tile as Tile).bRealSize == true)
            {
                (tile as Tile).SetDigitalZoom(false, false, ref factor);
            }
            else
            {
                (tile as Tile).SetDigitalZoom(true, true, ref factor);
            }

            NotifySelectedTileStatus(tile, false);
        }

        /// <summary>
        /// Resets alarms on the device behind the selected tile. The channel must be a Recorder;
        /// other channel types are ignored.
        /// </summary>
        private void Menu_DeviceAlarmReset_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile != null && tile.GetType() == typeof(Tile))
            {
                Recorder recorder = m_DataCenter.GetChannel((tile as Tile).nDeviceUID) as Recorder;
                if (recorder != null)
                {
                    Recorder r = recorder;
                    RequestObj req = new RequestObj(REQ_TYPE.REQ_TYPE_EVENT_RESET);
                    req.m_lstData.Add(r);
                    // Sends an event-reset request carrying the recorder through RequestEx.
                    RequestEx(ref req);

                    // Clears the event status on every tile fed by the same recorder, not only the
                    // selected one.
                    List<Tile> tiles = m_TileCenter.GetTileWithDeviceUID(r.Uuid);
                    if (tiles != null)
                    {
                        foreach (Tile t in tiles)
                        {
                            t.ResetEventStatus();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
