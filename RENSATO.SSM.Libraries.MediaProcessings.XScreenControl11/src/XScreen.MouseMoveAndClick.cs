/*
 * Routes mouse input on a tiled video screen to its layers: the minimap, the map tile, the camera
 * tiles' control panels, and the selected camera tile. The move handler tests these layers in a
 * fixed order, and several layers can return early and keep the pointer from the layers after
 * them. Which action a move performs depends on press state that a mouse-down handler records:
 * m_MouseLDownRegion, m_ptMouseLDown, m_LeftMouseBtnDowned and the m_nDownGrid and m_nMovedGrid
 * cells. Those fields must be set before drag, zoom, PTZ, motion-grid and swap moves can work.
 * Click and double-click handle figure editing, tile size steps and full screen, and mouse leave
 * clears panel and highlight state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using static RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Figure;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        #region - Mouse Event Handler -

        /// <summary>
        /// Every branch below acts on m_TileCenter, the tile collection, and in most cases only
        /// when the selected tile is a camera Tile.
        /// </summary>
        private void XScreen_MouseMove(object sender, MouseEventArgs e)
        {
            // While a PTZ key is held, every move is ignored, so no layer sees the pointer.
            if (m_bPtzKeyDown) { return; }
            Point ptTest = new Point(e.X, e.Y);

            // When the minimap is drawn and under the pointer, it takes the move alone and nothing
            // else is updated.
            if (bRenderMiniMap && m_TileCenter.GetMiniMapTileByMousePoint(ptTest.X, ptTest.Y))
            {
                m_TileCenter.MiniMapTile.XMapControls_MouseMove(sender, e, false);
                return;
            }

            #region - Map / Tile Layer -

            // Map Layer
            BaseTile mapTile = null;
            // The map tile is only looked up when one exists, so mapTile stays null on screens
            // without a map.
            if (m_TileCenter.HasMapTile())
            {
                mapTile = m_TileCenter.GetMapTileByMousePoint(ptTest.X, ptTest.Y);
            }

            // 타일
            BaseTile selTile = m_TileCenter.GetSelectedTile();
            // tile is the tile under the pointer and selTile is the selected one. Later code
            // compares their nTileID values to tell whether the pointer is still over the selected
            // tile.
            BaseTile tile = m_TileCenter.GetTileByMousePoint(ptTest.X, ptTest.Y);

            #region - Map Layer -
            // The check compares exact types, so a subclass of MapTile would not take this path.
            if (mapTile != null && mapTile.GetType() == typeof(MapTile))
            {
                MapTile map = (MapTile)mapTile;

                // In map modes a camera tile drawn over the map hides the map from moves, except
                // while the map is in multi-select.
                if (m_Params.ScreenMode == SCREEN_MODE.MAP || m_Params.ScreenMode == SCREEN_MODE.EVENTMAP)
                {
                    if (m_TileCenter.IsMousePointOnCameraTile(ptTest.X, ptTest.Y))
                    {
                        if (map.bMultiSelect)
                        {
                            map.XMapControls_MouseMove(sender, e, false);
                        }
                    }
                    else
                    {
                        map.XMapControls_MouseMove(sender, e, false);
                    }
                }

                // Setup mode also enters this block when a map mode is set. In that case the map
                // can get a second XMapControls_MouseMove call for the same move, one from each
                // block.
                if ((m_Params.ScreenMode != SCREEN_MODE.MAP && m_Params.ScreenMode != SCREEN_MODE.EVENTMAP) || (bSetupMode))
                {
                    if (m_TileCenter.IsMousePointOnCameraTile(ptTest.X, ptTest.Y))
                    {
                        // Over a camera tile the map is called with true as its last argument, and
                        // off camera tiles with false.
                        map.XMapControls_MouseMove(sender, e, true);
                    }
                    else
                    {
                        // (int)e.Button == 0 means no button is pressed. The map gets button-down
                        // moves only when no camera Tile is selected, so that a drag on the
                        // selected tile doesn't also move the map.
                        if (selTile == null || selTile.GetType() != typeof(Tile) || (int)e.Button == 0)
                        {
                            map.XMapControls_MouseMove(sender, e, false);
                        }
                    }
                }
            }
            #endregion



            #region - Control Panel Layer -
            // The control panel layer runs before the selected-tile checks, so panels react to
            // hovering even when nothing is selected.
            if (m_bSupportControlPanel)
            {
                // 컨트롤 패널
                if (tile != null && tile.GetType() == typeof(Tile))
                {
                    Tile t = tile as Tile;

                    TileStatus status = t.Status;
                    // A panel is offered only for a connected, open stream that is not covert,
                    // off, lost, or without data. Any failing flag hides the panels instead.
                    if ((status).m_bConnect == true
                        && (status).m_bMediaOpen == true
                        && (status).m_bCovert == false
                        && (status).m_bCameraOff == false
                        && (status).m_bVideoLoss == false
                        && (status).m_bNoData == false)
                    {
                        // The first move onto a tile shows its panel and passes that tile to
                        // HideControlPanel. Later moves let the shown panel test the pointer.
                        if (t.IsShowControlPanel() == false)
                        {
                            t.ShowControlPanel(true);

                            m_TileCenter.HideControlPanel(t);
                        }
                        else
                        {
                            t.ShowControlPanel(true);

                            // A move that the panel takes as its own ends the handler, so no
                            // drawing, dragging or zooming happens under the panel.
                            if (t.MouseEventInControlPanel(ptTest, CONTROL_PANEL_MOUSE_EVENT.MOUSE_MOVE))
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        m_TileCenter.HideControlPanel(null);
                    }
                }
            }
            #endregion
            #endregion

            // Everything from here on needs a selected camera Tile. With no selection, or a
            // selected map tile, the move is ignored.
            if (selTile == null || selTile.GetType() != typeof(Tile))
            {
                return;
            }


            #region - Draw Mode -
            // Outside SUPPORT_MODE the screen takes focus on every move, and figure drawing gets
            // the move only while the pointer is over the selected tile.
            if (m_nFigureMode != FIGURE_MODE.SUPPORT_MODE)
            {
                Focus();

                if (tile != null && tile.nTileID == selTile.nTileID)
                {
                    ((Tile)selTile).Mouse_Move_For_Figure(sender, e);
                }
            }
            #endregion



            #region - Handle Mouse Move -

            // A press on the picture-in-picture image pans the digital zoom by turning the pointer
            // into a 0..1 fraction of PipRect.
            if (m_MouseLDownRegion == REGION_TYPE.PIP_IMAGE)
            {
                REGION_TYPE regionMove = selTile.FindRegion(ptTest.X, ptTest.Y);
                if (regionMove == REGION_TYPE.PIP_IMAGE || regionMove == REGION_TYPE.PIP_FRAME)
                {
                    Rectangle rect = ((Tile)selTile).PipRect;
                    // For example, PipRect.Left = 100, Width = 200 and X = 150 give fx = 50 / 200
                    // = 0.25. Points on the PIP frame can fall slightly outside 0..1.
                    float fx = (float)(ptTest.X - rect.Left) / (float)(rect.Width);
                    float fy = (float)(ptTest.Y - rect.Top) / (float)(rect.Height);

                    ((Tile)selTile).SetDigitalZoomCenter(fx, fy);
                }
            }
            else if (m_MouseLDownRegion == REGION_TYPE.PIP_FRAME)
            {
                ((Tile)selTile).SetPIPRectLocation(ptTest.X, ptTest.Y);
            }
            else
            {
                // The bitmask test skips the fisheye block on screens whose type includes the
                // MINIMAP flag.
                if (tile != null && (m_Params.ScreenType & SCREEN_TYPE.MINIMAP) != SCREEN_TYPE.MINIMAP)
                {
                    #region - Panomorph -
                    if (((Tile)selTile).EnableFisheye)
                    {
                        // && binds tighter than ||, so this is (not MAP and not EVENTMAP) or
                        // bAreaZoom. An area-zooming fisheye tile therefore enters even in map
                        // modes.
                        if (m_Params.ScreenMode != SCREEN_MODE.MAP && m_Params.ScreenMode != SCREEN_MODE.EVENTMAP || ((Tile)selTile).bAreaZoom)
                        {
                            // A press that began on a PTZ arrow region skips the fisheye handling
                            // below. It still reaches the return at the end of this block.
                            if (m_MouseLDownRegion != REGION_TYPE.PTZ_LEFT && m_MouseLDownRegion != REGION_TYPE.PTZ_UP && m_MouseLDownRegion != REGION_TYPE.PTZ_RIGHT && m_MouseLDownRegion != REGION_TYPE.PTZ_DOWN)
                            {
                                // With dewarping on, moves over the selected tile drive the
                                // fisheye view. Moves onto another tile pause it, and during an
                                // insert drag they also highlight the target.
                                if (((Tile)selTile).Status.m_bFishEyeDewarpOn)
                                {
                                    if (tile.nTileID == selTile.nTileID)
                                    {
                                        Fisheye_XScreen_MouseMove((Tile)selTile, ptTest);

                                        // While dragging inside the source tile, all highlights
                                        // are cleared, so no insert target is shown.
                                        if (m_bSupportDragEffect && m_bSupportInsertTileAction && e.Button == MouseButtons.Left)
                                        {
                                            m_TileCenter.UnsetHighlight(null);
                                        }
                                    }
                                    else
                                    {
                                        if (m_bSupportDragEffect && m_bSupportInsertTileAction && e.Button == MouseButtons.Left)
                                        {
                                            Tile target = tile as Tile;
                                            target.SetAutoHighlight(ptTest.X, ptTest.Y);

                                            m_TileCenter.UnsetHighlight(target);
                                        }

                                        Fisheye_XScreen_MousePause((Tile)selTile);
                                    }
                                }
                                else
                                {
                                    // Without dewarping, a ceiling-mounted camera with the PTZ
                                    // capability bit turns a left-button drag into a pan or tilt
                                    // command.
                                    if (((long)((Tile)selTile).Status.m_nProfileCap & (long)PROFILE_CAP.PTZCONTROL) == (long)PROFILE_CAP.PTZCONTROL
                                        && ((Tile)selTile).Status.m_nCameraViewMode == CAMERA_VIEW_MODE.CEILING_MOD
                                        && m_LeftMouseBtnDowned == true)
                                    {
                                        PTZ_ACTION ptzAction = PTZ_ACTION.NONE;
                                        // The larger axis wins, and a tie goes to the horizontal
                                        // axis. For example, a press at (100,100) and a move to
                                        // (130,110) give |30| >= |10| and a positive dx, so the
                                        // action is RIGHT.
                                        if (Math.Abs(ptTest.X - m_ptMouseLDown.X) >= Math.Abs(ptTest.Y - m_ptMouseLDown.Y))
                                        {
                                            if (ptTest.X - m_ptMouseLDown.X > 0)
                                            {
                                                ptzAction = PTZ_ACTION.RIGHT;
                                            }
                                            else if (ptTest.X - m_ptMouseLDown.X < 0)
                                            {
                                                ptzAction = PTZ_ACTION.LEFT;
                                            }
                                        }
                                        else
                                        {
                                            // Screen Y grows downward, so a negative dy means UP.
                                            // With no movement the action stays NONE and is still
                                            // sent.
                                            if (ptTest.Y - m_ptMouseLDown.Y < 0)
                                            {
                                                ptzAction = PTZ_ACTION.UP;
                                            }
                                            else if (ptTest.Y - m_ptMouseLDown.Y > 0)
                                            {
                                                ptzAction = PTZ_ACTION.DOWN;
                                            }
                                        }
                                        Req_PtzControl((Tile)selTile, ptzAction);
                                    }
                                }
                            }

                            // Once a fisheye tile passes the mode test, the handler ends here
                            // whatever happened above. Motion grid, dragging, zoom and swap below
                            // never run for it.
                            return;
                        }
                    }
                    #endregion
                }

                // The blocks below only apply when the left button went down inside the video area
                // of the selected tile.
                if (m_MouseLDownRegion == REGION_TYPE.VIDEO)
                {
                    #region - Motion Grid / Drag Action -
                    if (e.Button == MouseButtons.Left)
                    {
                        // Motion Grid
                        if (((Tile)selTile).bMotionGrid)
                        {
                            int nGridWidth = 0, nGridHeight = 0;
                            // A fresh 64x64 buffer is filled through ref by GetMotionGrid. The
                            // bounds checks below stop at 64 to match this size.
                            byte[,] pGridTable = new byte[64, 64];

                            ((Tile)selTile).GetMotionGrid(ref nGridWidth, ref nGridHeight, ref pGridTable);
                            // A zero grid width means the tile has no motion grid. Skipping it
                            // also keeps the divisor used for the cell size from being zero.
                            if (nGridWidth > 0)
                            {
                                Rectangle tileRect = selTile.TileRect;
                                // The pointer is mapped to a grid cell by dividing its offset by
                                // the cell size. For example, a 640-pixel tile with a 32-cell grid
                                // has 20-pixel cells, so an offset of 105 gives 5.25, which
                                // truncates to cell 5.
                                float dX = (float)(ptTest.X - tileRect.Left) / (float)((float)tileRect.Width / (float)nGridWidth);
                                int moveGridY = (int)((float)(ptTest.Y - tileRect.Top) / (float)((float)tileRect.Height / (float)nGridHeight));
                                int moveGridX = (int)dX;

                                // When both indices have passed the pressed cell, the rectangle
                                // from the pressed cell to the last stored cell is cleared. The
                                // rectangle up to the current cell is then set to 1, so shrinking
                                // the drag removes cells marked earlier.
                                if (moveGridY > m_nDownGridX && moveGridX > m_nDownGridY)
                                {
                                    for (int k = 0; k <= m_nMovedGridX - m_nDownGridX; k++)
                                    {
                                        for (int j = 0; j <= m_nMovedGridY - m_nDownGridY; j++)
                                        {
                                            if (m_nDownGridX + k < 64 && m_nDownGridY + j < 64)
                                            {
                                                pGridTable[m_nDownGridX + k, m_nDownGridY + j] = 0;
                                            }
                                        }
                                    }

                                    for (int k = 0; k <= moveGridY - m_nDownGridX; k++)
                                    {
                                        for (int j = 0; j <= moveGridX - m_nDownGridY; j++)
                                        {
                                            if (m_nDownGridX + k < 64 && m_nDownGridY + j < 64)
                                            {
                                                pGridTable[m_nDownGridX + k, m_nDownGridY + j] = 1;
                                            }
                                        }
                                    }

                                    ((Tile)selTile).SetMotionGrid(nGridWidth, nGridHeight, pGridTable);

                                    // The current cell is stored so the next move can clear this
                                    // rectangle before marking its own.
                                    m_nMovedGridX = moveGridY;
                                    m_nMovedGridY = moveGridX;
                                }
                                else if (moveGridY < m_nDownGridX && moveGridX < m_nDownGridY)
                                {
                                    for (int k = 0; k <= m_nDownGridX - moveGridY; k++)
                                    {
                                        for (int j = 0; j <= m_nDownGridY - moveGridX; j++)
                                        {
                                            if (m_nDownGridX - k >= 0 && m_nDownGridY - j >= 0)
                                            {
                                                pGridTable[m_nDownGridX - k, m_nDownGridY - j] = 0;
                                            }
                                        }
                                    }

                                    ((Tile)selTile).SetMotionGrid(nGridWidth, nGridHeight, pGridTable);

                                    m_nMovedGridX = moveGridY;
                                    m_nMovedGridY = moveGridX;
                                }
                            }
                        }
                        else
                        {
                            // Drag the camera out of the tile
                            if ((m_nViewerType == MAN_TYPE.VIEW_MULTIPLE || m_nViewerType == MAN_TYPE.MAN_EVENT_RULE_MAP)
                                && (selTile.Status.m_nStreamType == STREAM_TYPE.DEFAULT || selTile.Status.m_nStreamType == STREAM_TYPE.LIVE || selTile.Status.m_nStreamType == STREAM_TYPE.PLAYBACK))
                            {
                                // A drag carries the camera to another view only when no zoom mode
                                // is active, the press was not on the map, and the pointer is in
                                // no special region of the tile.
                                if (!((Tile)selTile).bAreaZoom
                                    && !((Tile)selTile).bRealSize
                                    && !((Tile)selTile).bDigitalZoom
                                    && !m_LeftMouseBtnDownedOnMapTile
                                    && selTile.FindRegion(ptTest.X, ptTest.Y) == REGION_TYPE.NONE)
                                {
                                    MediaReq mediaReq = new MediaReq();
                                    mediaReq.ParentUuid = ((Tile)selTile).Status.m_DeviceUuid;
                                    mediaReq.Uuid = ((Tile)selTile).Status.m_CamUuid;
                                    mediaReq.m_nStreamType = selTile.Status.m_nStreamType;
                                    mediaReq.m_nMediaID = ((Tile)selTile).Status.m_nMediaID;
                                    RequestObj reqObject = new RequestObj();
                                    reqObject.m_nCommand = REQ_TYPE.P_REQ_TO_MAKE_MAP_SET_DRAGGED;
                                    reqObject.m_DestMan = m_nViewerType;
                                    reqObject.m_lstData.Add(mediaReq);

                                    reqObject.m_nScreenID = this.nScreenID;
                                    // DoDragDrop blocks until the drop finishes or is cancelled.
                                    // The request object carries the device and camera UUIDs, the
                                    // stream type and the media id for the receiver.
                                    DoDragDrop(reqObject, DragDropEffects.Copy);

                                    // The press state is reset after the drop, so the next move is
                                    // not taken as a continuing drag and does not start a second
                                    // DoDragDrop.
                                    m_LeftMouseBtnDowned = false;

                                    if (m_curOld != null)
                                    {
                                        Cursor = m_curOld;
                                    }
                                    m_MouseLDownRegion = REGION_TYPE.NONE;
                                    m_ptMouseLDown.X = 0;
                                    m_ptMouseLDown.Y = 0;
                                }
                            }
                            else if (m_bSupportDragEffect && m_bSupportInsertTileAction && selTile.Status.m_nStreamType == STREAM_TYPE.NONE)
                            {
                                // An empty tile (stream type NONE) being dragged only highlights
                                // the tile under the pointer as an insert target. Returning over
                                // the source tile clears all highlights.
                                tile = (BaseTile)m_TileCenter.GetTileByMousePoint(ptTest.X, ptTest.Y);
                                if (tile != null && tile.GetType() == typeof(Tile))
                                {
                                    if (selTile.nTileID != tile.nTileID)
                                    {
                                        Tile target = tile as Tile;
                                        target.SetAutoHighlight(ptTest.X, ptTest.Y);

                                        m_TileCenter.UnsetHighlight(target);
                                    }
                                    else
                                    {
                                        // Unhilight 모든 타일
                                        m_TileCenter.UnsetHighlight(null);
                                    }
                                }
                            }
                        }
                    }
                    #endregion


                    #region - Image Zoom -
                    // In real-size view, dragging pans the picture. The zoom center moves against
                    // the drag by the drag length as a fraction of the tile size.
                    if (((Tile)selTile).bRealSize)
                    {
                        if (((Tile)selTile).FindRegion(ptTest.X, ptTest.Y) != REGION_TYPE.NONE)
                        {
                            Rectangle rect = ((Tile)selTile).TileRect;
                            // For example, a center X of 0.5, a drag of +64 px and a tile width of
                            // 640 give fx = 0.5 - 0.1 = 0.4, so the image follows the pointer.
                            float fx = m_ptTImageCenter.X - (((float)(ptTest.X - m_ptMouseLDown.X)) / (float)(rect.Width));
                            float fy = m_ptTImageCenter.Y - (((float)(ptTest.Y - m_ptMouseLDown.Y)) / (float)(rect.Height));
                            ((Tile)selTile).SetDigitalZoomCenter(fx, fy);
                        }
                    }
                    else if (((Tile)selTile).bAreaZoom || ((Tile)selTile).bDigitalZoom)
                    {
                        if (((Tile)selTile).FindRegion(ptTest.X, ptTest.Y) != REGION_TYPE.NONE)
                        {
                            // The drag vector from the press point sets the rubber-band rectangle
                            // for area or digital zoom.
                            int changeX = ptTest.X - m_ptMouseLDown.X;
                            int changeY = ptTest.Y - m_ptMouseLDown.Y;

                            if (((Tile)selTile).bAreaZoom)
                            {
                                // The top-left corner comes from whichever point is smaller on
                                // each axis. For example, a press at (50,40) and a pointer at
                                // (20,90) give the corner (20,40), width 30 and height 50.
                                Point startPt = new Point((changeX > 0) ? m_ptMouseLDown.X : ptTest.X,
                                                          (changeY > 0) ? m_ptMouseLDown.Y : ptTest.Y);

                                ((Tile)selTile).SetAreaZoomRect(startPt.X, startPt.Y, Math.Abs(changeX), Math.Abs(changeY), false);
                                if (m_curZoomIn != null)
                                {
                                    Cursor = m_curZoomIn;
                                }
                                return;
                            }
                            else if (((Tile)selTile).bDigitalZoom)
                            {
                                // Digital zoom only draws a rectangle for drags to the right and
                                // down. A drag in any other direction resets the rectangle to all
                                // zeros.
                                if (changeX >= 0 && changeY >= 0)
                                {
                                    Point startPt = new Point((changeX > 0) ? m_ptMouseLDown.X : ptTest.X,
                                                              (changeY > 0) ? m_ptMouseLDown.Y : ptTest.Y);

                                    ((Tile)selTile).SetAreaZoomRect(startPt.X, startPt.Y, Math.Abs(changeX), Math.Abs(changeY), false);

                                    if (m_curZoomIn != null)
                                    {
                                        Cursor = m_curZoomIn;
                                    }
                                }
                                else
                                {
                                    ((Tile)selTile).SetAreaZoomRect(0, 0, 0, 0, false);
                                }
                                return;
                            }
                        }
                    }
                    #endregion

                    #region - Swap -
                    else if (m_Params.ScreenMode == SCREEN_MODE.MAP || m_Params.ScreenMode == SCREEN_MODE.EVENTMAP)   // MapScreenCheck
                    {
                        // In map modes a drag moves the camera tile over the map. Panorama layout
                        // tiles stay fixed.
                        if (!((Tile)selTile).Status.m_bPanoramaLayoutTile)
                        {
                            // The move starts from the tile rectangle saved at the press and is
                            // shifted by the drag, so the offset never builds up between moves.
                            Rectangle rect = m_rcMouseLDownTileRect;
                            rect.Offset(ptTest.X - m_ptMouseLDown.X, ptTest.Y - m_ptMouseLDown.Y);
                            // Edges closer than 2 px to the left or top are pinned to 1.
                            if (rect.X < 2)
                            {
                                rect.X = 1;
                            }

                            if (rect.Y < 2)
                            {
                                rect.Y = 1;
                            }

                            // The right and bottom checks run after the left and top ones. For
                            // example, a screen width of 800, a rect width of 200 and X = 650
                            // overflow, so X becomes 599. For a rectangle wider than the screen,
                            // this check overrides the left pin.
                            if (rect.X + rect.Width > m_TileCenter.ScreenSize.Width)
                            {
                                rect.X = m_TileCenter.ScreenSize.Width - rect.Width - 1;
                            }

                            if (rect.Y + rect.Height > m_TileCenter.ScreenSize.Height)
                            {
                                rect.Y = m_TileCenter.ScreenSize.Height - rect.Height - 1;
                            }
                            ((Tile)selTile).SetTileRect(rect, m_TileCenter.ScreenSize);

                            // Set 3DPoints Of Camera basic on TilesRect on MapScreenControl
                            Set3DPointByTileRectInMap((Tile)selTile);

                            // After the tile is placed and its 3D point is set from it, the map is
                            // flagged as changed.
                            MapTile map = m_TileCenter.GetMapTile();
                            if (map != null)
                            {
                                map.bChanged = true;
                            }
                        }
                    }
                    #endregion
                }
            }

            #endregion
        }

        /// <summary>
        /// Leaving the screen hides all control panels and, where drag effects are supported,
        /// clears every insert highlight. Otherwise they would stay in their last hover state.
        /// </summary>
        private void XScreen_MouseLeave(object sender, EventArgs e)
        {
            if (m_bSupportControlPanel)
            {
                m_TileCenter.HideControlPanel(null);
            }

            if (m_bSupportDragEffect)
            {
                m_TileCenter.UnsetHighlight(null);
            }
        }

        /// <summary>
        /// Every click goes to the map tile under the pointer first, whatever the screen mode and
        /// with no minimap check. Figure handling follows.
        /// </summary>
        private void XScreen_MouseClick(object sender, MouseEventArgs e)
        {
            Point ptTest = new Point(e.X, e.Y);

            // Map Layer
            BaseTile mapTile = m_TileCenter.GetMapTileByMousePoint(ptTest.X, ptTest.Y);
            if (mapTile != null && mapTile.GetType() == typeof(MapTile))
            {
                ((MapTile)mapTile).XMapControls_MouseClick(sender, e);
            }

            #region - Figure Mode -
            if (m_nFigureMode != FIGURE_MODE.SUPPORT_MODE)
            {
                // Figure clicks count only on the selected tile. A click on another tile leaves
                // its figures alone.
                BaseTile tile = m_TileCenter.GetTileByMousePoint(ptTest.X, ptTest.Y);
                if (tile != null && tile.GetType() == typeof(Tile))
                {
                    BaseTile selTile = m_TileCenter.GetSelectedTile();
                    if (selTile != null && selTile.nTileID == tile.nTileID)
                    {
                        // Mouse_Click_For_Figure sets these two flags through ref. A popup takes
                        // priority over the menu.
                        bool bShowFigurePopup = false;
                        bool bShowFigureMenu = false;

                        ((Tile)selTile).Mouse_Click_For_Figure(e, ref bShowFigurePopup, ref bShowFigureMenu);

                        FIGURE_TYPE figureType = FIGURE_TYPE.NONE;
                        figureType = ((Tile)selTile).SelectedFigureType;

                        if (bShowFigurePopup)
                        {
                            #region - SHOW_EVENT_POPUP -
                            // Figures other than MASK and NUMBER get the event popup. If the popup
                            // returns false, the selected figure is deleted, so a cancelled popup
                            // discards the figure.
                            if (DeleShowFigureEventPopup != null && figureType != FIGURE_TYPE.MASK && figureType != FIGURE_TYPE.NUMBER)
                            {
                                FIGURE_EVENT_TYPE figureEvent = FIGURE_EVENT_TYPE.NONE;
                                figureEvent = ((Tile)selTile).SelectedFigureEvent;

                                // Show Context Menu for All Event Type
                                if (DeleShowFigureEventPopup(figureType, figureEvent, out figureEvent))
                                {
                                    ((Tile)selTile).SetFigureEvent(figureEvent);
                                }
                                else
                                {
                                    ((Tile)selTile).DelSelectedFigure();
                                }
                            }
                            #endregion

                            #region - SHOW_MASK_TIME_POPUP -
                            else if (DeleShowMaskTimePopup != null && figureType == FIGURE_TYPE.MASK)
                            {
                                // MASK figures get a time-range popup with their current start and
                                // end. If it returns false, the figure is deleted as well.
                                SYSTEM_TIME timeStart = ((Tile)selTile).SelectedFigureTimeStart;
                                SYSTEM_TIME timeEnd = ((Tile)selTile).SelectedFigureTimeEnd;

                                if (DeleShowMaskTimePopup(timeStart, timeEnd, out timeStart, out timeEnd))
                                {
                                    ((Tile)selTile).SetFigureTime(timeStart, timeEnd);
                                }
                                else
                                {
                                    ((Tile)selTile).DelSelectedFigure();
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            // The figure menu opens at the click point only when no popup was
                            // requested.
                            if (bShowFigureMenu)
                            {
                                ShowFigureMenu(e.X, e.Y, figureType);
                            }
                        }
                    }
                }
            }
            #endregion
        }

        private void XScreen_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicks are acted on only in SUPPORT_MODE or DRAW_MODE, and are ignored in any
            // other figure mode.
            if (m_nFigureMode != FIGURE_MODE.SUPPORT_MODE && m_nFigureMode != FIGURE_MODE.DRAW_MODE) { return; }

            Point ptTest = new Point(e.X, e.Y);

            // As with moves, the minimap takes a double-click under the pointer alone.
            if (bRenderMiniMap && m_TileCenter.GetMiniMapTileByMousePoint(ptTest.X, ptTest.Y))
            {
                m_TileCenter.MiniMapTile.XMapControls_MouseDoubleClick(sender, e);
                return;
            }

            BaseTile mapTile = m_TileCenter.GetMapTileByMousePoint(ptTest.X, ptTest.Y);

            if (mapTile != null && mapTile.GetType() == typeof(MapTile))
            {
                BaseTile selTile = m_TileCenter.GetSelectedTile();
                MapTile map = (MapTile)mapTile;

                if (m_Params.ScreenMode == SCREEN_MODE.MAP || m_Params.ScreenMode == SCREEN_MODE.EVENTMAP)
                {
                    // In map modes, double-clicking a camera tile steps its size ratio 1 -> 2 -> 3
                    // -> 1. The ratios are compared exactly, so any other ratio leaves the size
                    // unchanged.
                    if (m_TileCenter.IsMousePointOnCameraTile(ptTest.X, ptTest.Y))
                    {
                        if (selTile != null && selTile.GetType() == typeof(Tile))
                        {
                            if (((Tile)selTile).fTileSizeRatio == 1.0f)
                            {
                                Menu_2X_Click(null, null);
                            }
                            else if (((Tile)selTile).fTileSizeRatio == 2.0f)
                            {
                                Menu_3X_Click(null, null);
                            }
                            else if (((Tile)selTile).fTileSizeRatio == 3.0f)
                            {
                                Menu_1X_Click(null, null);
                            }
                        }
                    }
                    else
                    {
                        // In map modes, a double-click off the camera tiles goes to the map.
                        map.XMapControls_MouseDoubleClick(sender, e);
                    }
                }
                else if ((m_Params.ScreenMode != SCREEN_MODE.MAP && m_Params.ScreenMode != SCREEN_MODE.EVENTMAP) || (bSetupMode))
                {
                    map.XMapControls_MouseDoubleClick(sender, e);
                }
            }
            else
            {
                // With no map under the pointer, a left double-click in the selected tile's video
                // area toggles full screen, unless a zoom mode is active.
                if (e.Button == MouseButtons.Left)
                {
                    BaseTile selTile = m_TileCenter.GetSelectedTile();
                    if (selTile != null && selTile.GetType() == typeof(Tile))
                    {
                        if (selTile.FindRegion(e.X, e.Y) == REGION_TYPE.VIDEO && !selTile.bAreaZoom && !selTile.bDigitalZoom)
                        {
                            m_TileCenter.SetFullScreen(!selTile.bFullScreen, selTile.nTileID, 0, true, true);
                            // The recorded press region is cleared so that the moves after the
                            // layout change don't continue an old drag.
                            m_MouseLDownRegion = REGION_TYPE.NONE;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
