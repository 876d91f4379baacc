/*
 * Finishes mouse-button releases on a screen of video tiles, ending whatever earlier mouse
 * handling left in progress. The release is first passed to the minimap when it is drawn. Next it
 * goes to a map tile under the pointer, or else to the selected map tile, and in edit, play or
 * setup mode that tile usually handles the event and returns. For ordinary tiles, a left release
 * ends PTZ arrow control, fisheye interaction, an area or digital zoom rectangle, or a drag that
 * swaps or inserts tile positions; a right release can open the tile menu. The fields
 * m_MouseLDownRegion, m_ptMouseLDown and m_LeftMouseBtnDowned come from earlier handling and are
 * cleared on most paths before returning. Three small helpers pass fisheye pointer events to the
 * tile's image processor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LogLib;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;

using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        #region Mouse Event
        /// <summary>
        /// The early returns set the priority order: minimap, then map tile, then a tile's control
        /// panel, then fisheye, then drag and zoom handling.
        /// </summary>
        private void XScreen_MouseUp(object sender, MouseEventArgs e)
        {
            // The grid counters are cleared before any branch runs, so every path, early returns
            // included, leaves them at zero.
            m_nDownGridX = 0;
            m_nDownGridY = 0;
            m_nMovedGridX = 0;
            m_nMovedGridY = 0;
            Point mousePoint = new Point(e.X, e.Y);
            // The minimap only gets the release when it is drawn and the pointer is inside it.
            // Handling then goes on, so a map tile or video tile can also see the same release.
            if (bRenderMiniMap)
            {
                if (m_TileCenter.GetMiniMapTileByMousePoint(mousePoint.X, mousePoint.Y))
                {
                    m_TileCenter.MiniMapTile.XMapControls_MouseUp(sender, e);
                }
            }

            // When no map tile lies under the pointer, the selected tile is used instead. A drag
            // that began on a map tile and ended elsewhere still reaches that map tile.
            BaseTile baseTile = m_TileCenter.GetMapTileByMousePoint(mousePoint.X, mousePoint.Y);
            if (baseTile == null)
            {
                baseTile = m_TileCenter.GetSelectedTile();
            }

            // This compares the exact runtime type, so a class derived from MapTile fails the test
            // and falls through to the generic code below.
            if (baseTile != null && baseTile.GetType() == typeof(MapTile))
            {
                MapTile handleMapTile = (MapTile)baseTile;

                if (m_Params.ScreenMode == SCREEN_MODE.EDIT_MODE ||
                    m_Params.ScreenMode == SCREEN_MODE.EDIT_MAP_MODE)
                {
                    // Over a camera tile inside the map, only the OSD and multi-select releases
                    // run. There is no return on this path, so execution continues to the generic
                    // left and right button handling below.
                    if (m_TileCenter.IsMousePointOnCameraTile(mousePoint.X, mousePoint.Y))
                    {
                        handleMapTile.XMapOSD_Controls_MouseUp();
                        handleMapTile.XMapMultiSelect_MouseUp();
                    }
                    else
                    {
                        // Away from camera tiles, the map control handles the release and the
                        // method returns at the end of this block whatever button was used.
                        handleMapTile.XMapControls_MouseUp(sender, e);

                        if (e.Button == MouseButtons.Left)
                        {
                            // Both left-press flags are cleared here because the right-button path
                            // later ignores releases while m_LeftMouseBtnDowned is still set.
                            m_LeftMouseBtnDowned = false;
                            m_LeftMouseBtnDownedOnMapTile = false;

                            // Arrow and zoom cleanup applies to the selected tile, and only when
                            // it is a plain Tile rather than a map tile.
                            BaseTile baseTile4 = m_TileCenter.GetSelectedTile();
                            if (baseTile4 != null && baseTile4.GetType() == typeof(Tile))
                            {
                                // If the press began on one of the four arrow regions, a PTZ
                                // request with action NONE is sent and the tile's arrow highlight
                                // is cleared.
                                if (m_MouseLDownRegion == REGION_TYPE.LEFT_CONTROL_ARROW ||
                                    m_MouseLDownRegion == REGION_TYPE.RIGHT_CONTROL_ARROW ||
                                    m_MouseLDownRegion == REGION_TYPE.TOP_CONTROL_ARROW ||
                                    m_MouseLDownRegion == REGION_TYPE.BOTTOM_CONTROL_ARROW)
                                {
                                    Req_PtzControl((Tile)baseTile4, PTZ_ACTION.NONE);
                                    ((Tile)baseTile4).ArrowStatus = REGION_TYPE.NONE;
                                }

                                // An active digital or area zoom is cancelled by setting a zero
                                // rectangle with the flag false. The cursor saved in m_curOld is
                                // restored only when one was saved.
                                if (((Tile)baseTile4).bDigitalZoom || ((Tile)baseTile4).bAreaZoom)
                                {
                                    ((Tile)baseTile4).SetAreaZoomRect(0, 0, 0, 0, false);
                                    if (m_curOld != null)
                                    {
                                        this.Cursor = m_curOld;
                                    }
                                }
                            }
                            // Resetting the region stops a later release from acting again on a
                            // press that has already been handled.
                            m_MouseLDownRegion = REGION_TYPE.NONE;
                        }
                        return;
                    }
                }
                else if (m_Params.ScreenMode == SCREEN_MODE.PLAY_MODE || bSetupMode)
                {
                    // Play and setup mode do the same arrow cleanup as edit mode, but they do not
                    // clear the left-press flags or cancel zoom here.
                    handleMapTile.XMapControls_MouseUp(sender, e);

                    if (e.Button == MouseButtons.Left)
                    {
                        BaseTile baseTile4 = m_TileCenter.GetSelectedTile();
                        if (baseTile4 != null && baseTile4.GetType() == typeof(Tile))
                        {
                            if (m_MouseLDownRegion == REGION_TYPE.LEFT_CONTROL_ARROW ||
                                m_MouseLDownRegion == REGION_TYPE.RIGHT_CONTROL_ARROW ||
                                m_MouseLDownRegion == REGION_TYPE.TOP_CONTROL_ARROW ||
                                m_MouseLDownRegion == REGION_TYPE.BOTTOM_CONTROL_ARROW)
                            {
                                Req_PtzControl((Tile)baseTile4, PTZ_ACTION.NONE);
                                ((Tile)baseTile4).ArrowStatus = REGION_TYPE.NONE;
                            }
                        }
                        m_MouseLDownRegion = REGION_TYPE.NONE;
                    }
                    return;
                }
            }

            // From here on the code handles plain tiles, and also map tiles in edit mode when the
            // release is over a camera tile.
            if (e.Button == MouseButtons.Left)
            {
                m_LeftMouseBtnDowned = false;
                m_LeftMouseBtnDownedOnMapTile = false;

                // baseTile2 is the selected tile, where the drag started. baseTile3 is the tile
                // under the pointer, where it was dropped. They are the same tile when the press
                // and release happen on one tile.
                BaseTile baseTile2 = m_TileCenter.GetSelectedTile();
                BaseTile baseTile3 = m_TileCenter.GetTileByMousePoint(mousePoint.X, mousePoint.Y);

                // When the tile under the pointer shows its control panel and the release lands
                // inside it, the panel handles the event and the method returns without resetting
                // any press state.
                if (m_bSupportControlPanel && baseTile3 != null && baseTile3.GetType() == typeof(Tile))
                {
                    Tile baseTile3_Tile = baseTile3 as Tile;
                    bool? bShowControlPanel = baseTile3_Tile.IsShowControlPanel();
                    if (bShowControlPanel == true)
                    {
                        if (baseTile3_Tile.MouseEventInControlPanel(mousePoint, CONTROL_PANEL_MOUSE_EVENT.CONTROL_PANEL_DOWN))
                        {
                            return;
                        }
                    }
                }

                // Fisheye handling needs the selected tile to be a plain Tile with fisheye
                // enabled, on a screen whose type does not have the M bit set.
                if (baseTile2 != null &&
                    baseTile2.GetType() == typeof(Tile) &&
                    (m_Params.ScreenType & SCREEN_TYPE.M) != SCREEN_TYPE.M &&
                    ((Tile)baseTile2).EnableFisheye)
                {
                    // A release with no recorded press region goes straight to the image
                    // processor. The method then returns without clearing m_ptMouseLDown.
                    if (m_MouseLDownRegion == REGION_TYPE.NONE)
                    {
                        Fisheye_XScreen_MouseUp((Tile)baseTile2);
                        return;
                    }
                    else if (m_MouseLDownRegion == REGION_TYPE.LEFT_CONTROL_ARROW ||
                         m_MouseLDownRegion == REGION_TYPE.RIGHT_CONTROL_ARROW ||
                         m_MouseLDownRegion == REGION_TYPE.TOP_CONTROL_ARROW ||
                         m_MouseLDownRegion == REGION_TYPE.BOTTOM_CONTROL_ARROW)
                    {
                        Req_PtzControl((Tile)baseTile2, PTZ_ACTION.NONE);
                        ((Tile)baseTile2).ArrowStatus = REGION_TYPE.NONE;
                    }
                    else
                    {
                        // With dewarping on, the release goes to the image processor. Otherwise,
                        // when the profile capabilities have every bit of CAMERA_PTZ_CHOSE set and
                        // the view mode is one of the multi-PTZ modes, a PTZ NONE request is sent.
                        if (baseTile2.Status.m_bFishEyeDewarpOn)
                        {
                            Fisheye_XScreen_MouseUp((Tile)baseTile2);
                        }
                        else if (((long)baseTile2.Status.m_nProfileCap & (long)CAMERA_PROFILE_CAP.CAMERA_PTZ_CHOSE) == (long)CAMERA_PROFILE_CAP.CAMERA_PTZ_CHOSE)
                        {
                            if (baseTile2.Status.m_nCameraViewMode == CAMERA_VIEW_MODE.MULTI_PTZ ||
                                baseTile2.Status.m_nCameraViewMode == CAMERA_VIEW_MODE.MULTI_PTZ_RAW)
                            {
                                Req_PtzControl((Tile)baseTile2, PTZ_ACTION.NONE);
                            }
                        }
                        // An active zoom is cancelled, and in that case the tiles are never moved,
                        // even when the drop landed on another tile.
                        if (((Tile)baseTile2).bDigitalZoom || ((Tile)baseTile2).bAreaZoom)
                        {
                            ((Tile)baseTile2).SetAreaZoomRect(0, 0, 0, 0, false);
                        }
                        else
                        {
                            // Tiles are moved only when the drop lands on a different plain Tile
                            // and the screen is not in either edit mode.
                            if (baseTile3 != null &&
                                 baseTile3.GetType() == typeof(Tile) &&
                                 baseTile2.nTileID != baseTile3.nTileID &&
                                (m_Params.ScreenMode != SCREEN_MODE.EDIT_MODE && m_Params.ScreenMode != SCREEN_MODE.EDIT_MAP_MODE))
                            {
                                // With both drag effect and insert action enabled, the drop
                                // target's highlight decides the move. Left or right highlight
                                // inserts the source beside the target, and no highlight swaps
                                // them. The target ID is passed first, and highlights are cleared
                                // afterwards. Without both options the code always swaps, passing
                                // the source ID first.
                                if (m_bSupportDragEffect && m_bSupportInsertTileAction)
                                {
                                    if (baseTile2.GetType() == typeof(Tile) && baseTile3.GetType() == typeof(Tile))
                                    {
                                        Tile baseTile3_Tile = baseTile3 as Tile;
                                        Tile baseTile2_Tile = baseTile2 as Tile;

                                        DRAG_HIGHLIGHT_STATUS nHighlightedStatus = baseTile3_Tile.GetHighlight();
                                        if (nHighlightedStatus == DRAG_HIGHLIGHT_STATUS.HIGHLIGHT_LEFT)
                                        {
                                            m_TileCenter.InsertTilePosition(baseTile3_Tile.nTileID, baseTile2_Tile.nTileID, nHighlightedStatus);
                                        }
                                        else if (nHighlightedStatus == DRAG_HIGHLIGHT_STATUS.HIGHLIGHT_RIGHT)
                                        {
                                            m_TileCenter.InsertTilePosition(baseTile3_Tile.nTileID, baseTile2_Tile.nTileID, nHighlightedStatus);
                                        }
                                        else
                                        {
                                            m_TileCenter.SwitchTilePosition(baseTile3_Tile.nTileID, baseTile2_Tile.nTileID);
                                        }
                                        m_TileCenter.UnsetHighlight();
                                    }
                                    else
                                    {
                                        m_TileCenter.SwitchTilePosition(baseTile2.nTileID, baseTile3.nTileID);
                                    }
                                }
                                else
                                {
                                    m_TileCenter.SwitchTilePosition(baseTile2.nTileID, baseTile3.nTileID);
                                }

                                // After a move, each tile with open media looks up its camera by
                                // nCamUID and runs AutoProfileChange. If the channel is not a
                                // Camera, that tile is skipped.
                                if (baseTile2.Status.m_bMediaOpen == true)//타일이동 정리
                                {
                                    Camera baseTile2_Cam = m_DataCenter.GetChannel(((Tile)baseTile2).nCamUID) as Camera;
                                    if (baseTile2_Cam != null)
                                    {
                                        AutoProfileChange((Tile)baseTile2, baseTile2_Cam);
                                    }
                                }
                                if (baseTile3.Status.m_bMediaOpen == true)
                                {
                                    Camera baseTile3_Cam = m_DataCenter.GetChannel(((Tile)baseTile3).nCamUID) as Camera;
                                    if (baseTile3_Cam != null)
                                    {
                                        AutoProfileChange((Tile)baseTile3, baseTile3_Cam);
                                    }
                                }
                            }
                        }
                    }

                    // On this path the cursor is restored only for area zoom, not for digital
                    // zoom.
                    if (((Tile)baseTile2).bAreaZoom)
                    {
                        if (m_curOld != null)
                        {
                            this.Cursor = m_curOld;
                        }
                    }

                    // The press region and press point are reset together so the next release
                    // starts with no press recorded.
                    m_MouseLDownRegion = REGION_TYPE.NONE;
                    m_ptMouseLDown.X = 0;
                    m_ptMouseLDown.Y = 0;
                    return;
                }
                else
                {
                    // No recorded press region means nothing is in progress, so the method
                    // returns. The left-press flags were already cleared above.
                    if (m_MouseLDownRegion == REGION_TYPE.NONE)
                    {
                        return;
                    }

                    // If either tile is missing or is not a plain Tile, no drag or zoom can
                    // finish. Only the source tile's zoom, cursor and arrow state are cleaned up
                    // before the reset.
                    if (baseTile2 == null ||
                        baseTile2.GetType() != typeof(Tile) ||
                        baseTile3 == null ||
                        baseTile3.GetType() != typeof(Tile))
                    {
                        if (baseTile2 != null)
                        {
                            if (((Tile)baseTile2).bDigitalZoom || ((Tile)baseTile2).bAreaZoom)
                            {
                                ((Tile)baseTile2).SetAreaZoomRect(0, 0, 0, 0, false);
                            }
                            if (((Tile)baseTile2).bAreaZoom)
                            {
                                if (m_curOld != null)
                                {
                                    this.Cursor = m_curOld;
                                }
                            }

                            if (m_MouseLDownRegion == REGION_TYPE.LEFT_CONTROL_ARROW ||
                                m_MouseLDownRegion == REGION_TYPE.RIGHT_CONTROL_ARROW ||
                                m_MouseLDownRegion == REGION_TYPE.TOP_CONTROL_ARROW ||
                                m_MouseLDownRegion == REGION_TYPE.BOTTOM_CONTROL_ARROW)
                            {
                                Req_PtzControl((Tile)baseTile2, PTZ_ACTION.NONE);
                                ((Tile)baseTile2).ArrowStatus = REGION_TYPE.NONE;
                            }
                        }
                        m_MouseLDownRegion = REGION_TYPE.NONE;
                        m_ptMouseLDown.X = 0;
                        m_ptMouseLDown.Y = 0;
                        return;
                    }

                    // A release on a tile other than the one pressed is a drop. It follows the
                    // same cancel-zoom-or-move rules as the fisheye path.
                    if (baseTile2.nTileID != baseTile3.nTileID)
                    {
                        if (((Tile)baseTile2).bDigitalZoom || ((Tile)baseTile2).bAreaZoom)
                        {
                            ((Tile)baseTile2).SetAreaZoomRect(0, 0, 0, 0, false);
                        }
                        else
                        {
                            if (m_Params.ScreenMode != SCREEN_MODE.EDIT_MODE && m_Params.ScreenMode != SCREEN_MODE.EDIT_MAP_MODE)
                            {
                                if (m_bSupportDragEffect && m_bSupportInsertTileAction)
                                {
                                    if (baseTile2.GetType() == typeof(Tile) && baseTile3.GetType() == typeof(Tile))
                                    {
                                        Tile baseTile3_Tile = baseTile3 as Tile;
                                        Tile baseTile2_Tile = baseTile2 as Tile;

                                        DRAG_HIGHLIGHT_STATUS nHighlightedStatus = baseTile3_Tile.GetHighlight();
                                        if (nHighlightedStatus == DRAG_HIGHLIGHT_STATUS.HIGHLIGHT_LEFT)
                                        {
                                            m_TileCenter.InsertTilePosition(baseTile3_Tile.nTileID, baseTile2_Tile.nTileID, nHighlightedStatus);
                                        }
                                        else if (nHighlightedStatus == DRAG_HIGHLIGHT_STATUS.HIGHLIGHT_RIGHT)
                                        {
                                            m_TileCenter.InsertTilePosition(baseTile3_Tile.nTileID, baseTile2_Tile.nTileID, nHighlightedStatus);
                                        }
                                        else
                                        {
                                            m_TileCenter.SwitchTilePosition(baseTile3_Tile.nTileID, baseTile2_Tile.nTileID);
                                        }
                                        m_TileCenter.UnsetHighlight();
                                    }
                                    else
                                    {
                                        m_TileCenter.SwitchTilePosition(baseTile2.nTileID, baseTile3.nTileID);
                                    }
                                }
                                else
                                {
                                    m_TileCenter.SwitchTilePosition(baseTile2.nTileID, baseTile3.nTileID);
                                }

                                if (baseTile2.Status.m_bMediaOpen == true)
                                {
                                    Camera baseTile2_Cam = m_DataCenter.GetChannel(((Tile)baseTile2).nCamUID) as Camera;
                                    if (baseTile2_Cam != null)
                                    {
                                        AutoProfileChange((Tile)baseTile2, baseTile2_Cam);
                                    }
                                }
                                if (baseTile3.Status.m_bMediaOpen == true)
                                {
                                    Camera baseTile3_Cam = m_DataCenter.GetChannel(((Tile)baseTile3).nCamUID) as Camera;
                                    if (baseTile3_Cam != null)
                                    {
                                        AutoProfileChange((Tile)baseTile3, baseTile3_Cam);
                                    }
                                }
                            }
                        }

                        // Unlike the fisheye path, the cursor is restored here for digital zoom as
                        // well as area zoom.
                        if (((Tile)baseTile2).bDigitalZoom || ((Tile)baseTile2).bAreaZoom)
                        {
                            if (m_curOld != null)
                            {
                                this.Cursor = m_curOld;
                            }
                        }

                        // The region is reset just below, so the arrow check after this if-else
                        // block only fires for the same-tile case.
                        if (m_MouseLDownRegion == REGION_TYPE.LEFT_CONTROL_ARROW ||
                            m_MouseLDownRegion == REGION_TYPE.RIGHT_CONTROL_ARROW ||
                            m_MouseLDownRegion == REGION_TYPE.TOP_CONTROL_ARROW ||
                            m_MouseLDownRegion == REGION_TYPE.BOTTOM_CONTROL_ARROW)
                        {
                            Req_PtzControl((Tile)baseTile2, PTZ_ACTION.NONE);
                            ((Tile)baseTile2).ArrowStatus = REGION_TYPE.NONE;
                        }
                        m_MouseLDownRegion = REGION_TYPE.NONE;
                        m_ptMouseLDown.X = 0;
                        m_ptMouseLDown.Y = 0;
                    }
                    else
                    {
                        // The offsets run from the press point to the release point, and their
                        // signs give the drag direction. For example, a press at (100,80) and a
                        // release at (60,120) give x_offset -40 and y_offset 40.
                        int x_offset = mousePoint.X - m_ptMouseLDown.X;
                        int y_offset = mousePoint.Y - m_ptMouseLDown.Y;

                        if (((Tile)baseTile2).bAreaZoom == true)
                        {
                            if (m_MouseLDownRegion == REGION_TYPE.DRAGED_TILE_REGION)
                            {
                                // p_Dst is the top-left of the dragged box. It takes the press
                                // coordinate when the drag moved in the positive direction and the
                                // release coordinate otherwise, so the example above gives
                                // (60,80).
                                System.Drawing.Point p_Dst = new System.Drawing.Point((x_offset > 0 ? m_ptMouseLDown.X : mousePoint.X), (y_offset > 0 ? m_ptMouseLDown.Y : mousePoint.Y));
                                // Coordinates are measured against the whole client area when the
                                // tile is full screen, and against the tile's own rectangle
                                // otherwise.
                                System.Drawing.Rectangle r_Src = (baseTile3.Status.m_bFullScreen ? this.ClientRectangle : baseTile2.TileRect);
                                // The box corners are scaled onto a 640 by 480 grid with integer
                                // division. For example, with a source rectangle of (0,0,320,240),
                                // p_Dst (60,80) and offsets of 40, the request is left 120, top
                                // 160, right 200, bottom 240.
                                Req_PtzAreaZoom((Tile)baseTile2,
                                    (p_Dst.X - r_Src.Left) * 640 / r_Src.Width,
                                    (p_Dst.Y - r_Src.Top) * 480 / r_Src.Height,
                                    (p_Dst.X + System.Math.Abs(x_offset) - r_Src.Left) * 640 / System.Math.Abs(r_Src.Width),
                                    (p_Dst.Y + System.Math.Abs(y_offset) - r_Src.Top) * 480 / System.Math.Abs(r_Src.Height));

                                ((Tile)baseTile2).SetAreaZoomRect(p_Dst.X, p_Dst.Y, System.Math.Abs(x_offset), System.Math.Abs(r_Src.Height), true);

                                // The cursor and press point are reset after the area zoom
                                // request. The region itself is reset by the shared code after
                                // this if-else block.
                                if (m_curOld != null)
                                {
                                    this.Cursor = m_curOld;
                                }

                                m_ptMouseLDown.X = 0;
                                m_ptMouseLDown.Y = 0;
                            }
                        }
                        else if (((Tile)baseTile2).bDigitalZoom || ((Tile)baseTile2).bRealSize)
                        {
                            // A zoom rectangle is built only when the drag went right and down, so
                            // both offsets are zero or more. Any other direction clears the
                            // rectangle instead.
                            if (x_offset >= 0 && y_offset >= 0)
                            {
                                if (m_MouseLDownRegion == REGION_TYPE.DRAGED_TILE_REGION)
                                {
                                    // The aspect ratio is the tile's height divided by its width,
                                    // so a 400 by 300 tile gives 0.75.
                                    float aspect_ration = (float)(((Tile)baseTile2).TileRect.Height) / (float)(((Tile)baseTile2).TileRect.Width);
                                    System.Drawing.Point p_Dst = new System.Drawing.Point((x_offset > 0 ? m_ptMouseLDown.X : mousePoint.X), (y_offset > 0 ? m_ptMouseLDown.Y : mousePoint.Y));
                                    // The box is reshaped to the tile's aspect ratio while keeping
                                    // width plus height equal to the dragged sum. For a 400 by 300
                                    // tile and a drag of 100 by 40, the width is 140 / 1.75 = 80
                                    // and the height is 80 × 0.75 = 60.
                                    x_offset = (int)((System.Math.Abs(x_offset) + System.Math.Abs(y_offset)) / (aspect_ration + 1));
                                    y_offset = (int)(System.Math.Abs(x_offset) * aspect_ration);

                                    // Only digital zoom without real size sets the rectangle and
                                    // notifies the selected tile's status. In real-size mode only
                                    // the cursor and press point are reset.
                                    if (((Tile)baseTile2).bRealSize == false && ((Tile)baseTile2).bDigitalZoom == true)
                                    {
                                        ((Tile)baseTile2).SetAreaZoomRect(p_Dst.X, p_Dst.Y, x_offset, y_offset, true);
                                        NotifySelectedTileStatus((Tile)baseTile2, true);
                                    }
                                    if (m_curOld != null)
                                    {
                                        this.Cursor = m_curOld;
                                    }
                                    m_ptMouseLDown.X = 0;
                                    m_ptMouseLDown.Y = 0;
                                }
                            }
                            else
                            {
                                ((Tile)baseTile2).SetAreaZoomRect(0, 0, 0, 0, false);
                                // A drag up or to the left cancels any digital zoom rectangle
                                // rather than building a reversed one.
                                m_ptMouseLDown.X = 0;
                                m_ptMouseLDown.Y = 0;
                            }
                        }
                    }
                    // This arrow cleanup catches a press on a control arrow that was released on
                    // the same tile, so PTZ movement and the arrow highlight are stopped there
                    // too.
                    if (m_MouseLDownRegion == REGION_TYPE.LEFT_CONTROL_ARROW ||
                        m_MouseLDownRegion == REGION_TYPE.RIGHT_CONTROL_ARROW ||
                        m_MouseLDownRegion == REGION_TYPE.TOP_CONTROL_ARROW ||
                        m_MouseLDownRegion == REGION_TYPE.BOTTOM_CONTROL_ARROW)
                    {
                        Req_PtzControl((Tile)baseTile2, PTZ_ACTION.NONE);
                        ((Tile)baseTile2).ArrowStatus = REGION_TYPE.NONE;
                    }
                    m_MouseLDownRegion = REGION_TYPE.NONE;
                    m_ptMouseLDown.X = 0;
                    m_ptMouseLDown.Y = 0;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right release is ignored while a left press is still active, so a right-click
                // during a left drag never opens the menu.
                if (m_LeftMouseBtnDowned)
                {
                    return;
                }
                // Releases outside the control are ignored. The comparison is strict, so a point
                // exactly at Width or Height still counts as inside.
                if (mousePoint.X < 0 ||
                    mousePoint.Y < 0 ||
                    mousePoint.X > this.Width ||
                    mousePoint.Y > this.Height)
                {
                    return;
                }

                {
                    // SelectTileByMousePoint runs before the viewer-type check, so whatever it
                    // does also happens for CLIENT viewers and in figure modes where no menu
                    // opens.
                    BaseTile tsTile = m_TileCenter.SelectTileByMousePoint(mousePoint.X, mousePoint.Y);
                    if (tsTile == null || m_nViewerType == MAN_TYPE.CLIENT)
                    {

                    }
                    else
                    {
                        // The tile menu opens only in figure mode NONE or DRAW_MODE, at the raw
                        // event coordinates.
                        if (m_nFigureMode == FIGURE_MODE.NONE ||
                            m_nFigureMode == FIGURE_MODE.DRAW_MODE)
                        {
                            ShowTileMenu(e.X, e.Y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the fisheye tile's release to its image processor with no arguments.
        /// </summary>
        private void Fisheye_XScreen_MouseUp(Tile fisheyeTile)
        {
            fisheyeTile.m_ImageProcessor.MouseUp();
        }

        /// <summary>
        /// Passes a pause in pointer movement to the fisheye tile's image processor.
        /// </summary>
        private void Fisheye_XScreen_MousePause(Tile fisheyeTile)
        {
            fisheyeTile.m_ImageProcessor.MousePause();
        }

        /// <summary>
        /// Passes the pointer position along with the tile's display-rectangle origin, so the image
        /// processor gets both the point and where the tile's image is drawn.
        /// </summary>
        private void Fisheye_XScreen_MouseMove(Tile fisheyeTile, Point pos)
        {
            fisheyeTile.m_ImageProcessor.MouseMove(pos.X, pos.Y, fisheyeTile.DispRect.X, fisheyeTile.DispRect.Y);
        }
        #endregion
    }
}
