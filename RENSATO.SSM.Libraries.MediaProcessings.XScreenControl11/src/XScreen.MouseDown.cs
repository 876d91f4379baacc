/*
 * Handles mouse-button presses on the screen control and routes each one to the mini map, a map
 * tile or a camera tile, updating selection, PTZ commands, the fisheye sub-view choice and
 * motion-grid cells. XScreen_MouseDown checks the mini map first, then map tiles, then splits on
 * the left or right button. Each branch returns as soon as the press is consumed, so the order of
 * these checks decides which target wins. A wheel zoom running on a selected camera tile is
 * stopped before a map takes the press. Left presses store the press point, region, tile rectangle
 * and digital zoom centre in fields of the class. ShowFigureMenu and Activate_AuxMenu set
 * context-menu item states, and Fisheye_XScreen_MouseDown forwards presses to a tile's image
 * processor.
 */
#region

using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.MediaProcessings.DirectXLibrary11;
using RENSATO.SSM.Libraries.MediaProcessings.PlugIn;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using CsDataStruct = RENSATO.SSM.Libraries.DataStructure;
using Stopwatch = System.Diagnostics.Stopwatch;

#endregion

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
	    #region local func

	    /// <summary>
	    /// Chooses which of the two figure menu items is visible, then pops the menu at the given
	    /// client point. Splunker viewers and FIGURE_MAX hide both items, a circle shows only the
	    /// time item, and every other figure type shows only the event item.
	    /// </summary>
	    private void ShowFigureMenu(int nX, int nY, Figure.FIGURE_TYPE nType)
        {
            if (m_nViewerType == MAN_TYPE.MAN_SPLUNKER)
            {
                m_Menu_FigureEvent.Visible = false;
                m_Menu_FigureTime.Visible = false;
            }
            else if (nType == Figure.FIGURE_TYPE.FIGURE_CIRCLE)
            {
                m_Menu_FigureEvent.Visible = false;
                m_Menu_FigureTime.Visible = true;
            }
            else if (nType == Figure.FIGURE_TYPE.FIGURE_MAX)
            {
                m_Menu_FigureEvent.Visible = false;
                m_Menu_FigureTime.Visible = false;
            }
            else
            {
                m_Menu_FigureTime.Visible = false;
                m_Menu_FigureEvent.Visible = true;
            }

            // RectangleToScreen on the client rectangle gives the screen position of the client
            // origin, and adding its Left and Top converts the client point to screen space. For
            // example, client (10,20) with the client origin at screen (300,200) opens the menu at
            // (310,220).
            var pos = this.RectangleToScreen(this.ClientRectangle);

            m_FigureMenu.Show(nX + pos.Left, nY + pos.Top);
        }

        /// <summary>
        /// Copies six aux on/off flags of the tile into the aux menu check marks. The aux items are
        /// enabled, and true is returned, only when the tile has a non-empty camera id and the
        /// capability mask below matches. m_lstAuxOnOff must hold at least six entries when a
        /// camera id is present.
        /// </summary>
        private bool Activate_AuxMenu(BaseTile tile)
        {
            bool ret = false;

            if (tile.Status.m_CamUuid != Guid.Empty)
            {
                if (!tile.Status.m_lstAuxOnOff[0])
                    m_Menu_Aux1.Checked = false;
                else
                    m_Menu_Aux1.Checked = true;

                if (!tile.Status.m_lstAuxOnOff[1])
                    m_Menu_Aux2.Checked = false;
                else
                    m_Menu_Aux2.Checked = true;

                if (!tile.Status.m_lstAuxOnOff[2])
                    m_Menu_Aux3.Checked = false;
                else
                    m_Menu_Aux3.Checked = true;

                if (!tile.Status.m_lstAuxOnOff[3])
                    m_Menu_Aux4.Checked = false;
                else
                    m_Menu_Aux4.Checked = true;

                if (!tile.Status.m_lstAuxOnOff[4])
                    m_Menu_Aux5.Checked = false;
                else
                    m_Menu_Aux5.Checked = true;

                if (!tile.Status.m_lstAuxOnOff[5])
                    m_Menu_Aux6.Checked = false;
                else
                    m_Menu_Aux6.Checked = true;

                // The unit capability value is widened to long and masked with a fixed constant;
                // the items are enabled only if every bit of that mask is set.
                if (((long)tile.Status.m_nUnitCapV2 & 549755813888L) == 549755813888L)
                {
                    ret = true;
                    m_Menu_ExtAux.Enabled = true;
                    m_Menu_Aux1.Enabled = true;
                    m_Menu_Aux2.Enabled = true;
                    m_Menu_Aux3.Enabled = true;
                    m_Menu_Aux4.Enabled = true;
                    m_Menu_Aux5.Enabled = true;
                    m_Menu_Aux6.Enabled = true;
                }
                else
                {
                    m_Menu_ExtAux.Enabled = false;
                    m_Menu_Aux1.Enabled = false;
                    m_Menu_Aux2.Enabled = false;
                    m_Menu_Aux3.Enabled = false;
                    m_Menu_Aux4.Enabled = false;
                    m_Menu_Aux5.Enabled = false;
                    m_Menu_Aux6.Enabled = false;
                }
            }
            else
            {
                // Without a camera id, both the menu checks and the tile's own six flags are reset
                // to false, so this call changes tile state as well as the menu.
                m_Menu_Aux1.Checked = false;
                m_Menu_Aux2.Checked = false;
                m_Menu_Aux3.Checked = false;
                m_Menu_Aux4.Checked = false;
                m_Menu_Aux5.Checked = false;
                m_Menu_Aux6.Checked = false;
                tile.Status.m_lstAuxOnOff[0] = false;
                tile.Status.m_lstAuxOnOff[1] = false;
                tile.Status.m_lstAuxOnOff[2] = false;
                tile.Status.m_lstAuxOnOff[3] = false;
                tile.Status.m_lstAuxOnOff[4] = false;
                tile.Status.m_lstAuxOnOff[5] = false;

                m_Menu_ExtAux.Enabled = false;
                m_Menu_Aux1.Enabled = false;
                m_Menu_Aux2.Enabled = false;
                m_Menu_Aux3.Enabled = false;
                m_Menu_Aux4.Enabled = false;
                m_Menu_Aux5.Enabled = false;
                m_Menu_Aux6.Enabled = false;
            }

            return ret;
        }

	    #endregion local func

	    #region Event

	    /// <summary>
	    /// Ordered dispatch of one press. A mini map hit with a selection wins first. A map tile
	    /// under the cursor comes next, unless map or PTZ mode finds a camera tile at the same
	    /// point. Then left-button PTZ, selection, fisheye and motion-grid handling follows, or
	    /// right-button selection.
	    /// </summary>
	    private void XScreen_MouseDown(object sender, MouseEventArgs e)
		{
			// Presses are ignored while any figure mode other than NONE or DRAW_MODE is active.
			if (m_nFigureMode != FIGURE_MODE.NONE && m_nFigureMode != FIGURE_MODE.DRAW_MODE)
				return;

			// Any earlier PTZ key-down state is cleared on every press that gets past the
			// figure-mode check.
			m_bPtzKeyDown = false;

			var ptfMouse = new Point(e.X, e.Y);

			// The mini map is only hit-tested when it is rendered. If no tile is selected, the
			// press falls through to map and camera handling even when it lands on the mini map.
			if (bRenderMiniMap && m_TileCenter.GetMiniMapTileByMousePoint(ptfMouse.X, ptfMouse.Y))
			{
				var selectedTile = m_TileCenter.GetSelectedTile();
				if (selectedTile != null)
				{
					if (m_bWheelZoommingNow && selectedTile.GetType() == typeof(Tile))
					{
						// 휠줌 중이었다면 줌 멈춤 명령을 보낸다.
						m_bWheelZoommingNow = false;
						Req_PtzControl((Tile)selectedTile, PTZ_ACTION.ZOOM_STOP);
					}

					// The mini map consumes the press, and nothing below runs.
					m_TileCenter.MiniMapTile.XMapControls_MouseDown(sender, e);
				    return;
				}
			}

			var mapTileByMousePoint = m_TileCenter.GetMapTileByMousePoint(ptfMouse.X, ptfMouse.Y);
			// The exact type comparison means only objects whose runtime type is MapTile itself
			// take this branch.
			if (mapTileByMousePoint != null && mapTileByMousePoint.GetType() == typeof(MapTile))
			{
				var selectedTile = m_TileCenter.GetSelectedTile();
				var mapTile = mapTileByMousePoint as MapTile;
				if (selectedTile != null && m_bWheelZoommingNow && selectedTile.GetType() == typeof(Tile))
				{
					// 휠줌 중이었다면 줌 멈춤 명령을 보낸다.
					m_bWheelZoommingNow = false;
					Req_PtzControl((Tile)selectedTile, PTZ_ACTION.ZOOM_STOP);
				}

			    // In map and PTZ modes, a point that also lies on a camera tile deselects the map
			    // tile, cancels its object selection and marks the press as starting on the map
			    // tile. Control then continues to the camera handling below. Otherwise the map
			    // tile takes the selection and the press.
			    if (m_Params.ScreenMode == SCREEN_MODE.MAP_MODE ||
			        m_Params.ScreenMode == SCREEN_MODE.PTZ_MODE) {

                    if (m_TileCenter.IsMousePointOnCameraTile(ptfMouse.X, ptfMouse.Y))
			        {
                        mapTile.bSelected = false;
                        mapTile.Set_ObjectSelectCancel();
                        m_LeftMouseBtnDownedOnMapTile = true;
			        }
			        else
			        {
			            // Moving selection away from a camera tile that is in digital or area zoom
			            // clears its zoom rectangle and restores the cursor saved in m_curOld.
			            if (selectedTile != null && selectedTile.GetType() != typeof(MapTile)) {
			                if (((Tile) selectedTile).bDigitalZoom || ((Tile) selectedTile).bAreaZoom) {
			                    ((Tile) selectedTile).SetAreaZoomRect(0, 0, 0, 0, false);
			                    if (m_curOld != null) this.Cursor = m_curOld;
			                }

			                selectedTile.bSelected = false;
			            }

			            mapTile.bSelected = true;
                        NotifySelectedTileStatus(mapTile ,true);
                        mapTile.XMapControls_MouseDown(sender, e);
			            return;
			        }
			    }
			    else if (m_Params.ScreenMode == SCREEN_MODE.MAP_ONLY_MODE) {
			        // In map-only mode the map tile always takes the selection and the press,
			        // whatever camera tiles lie under the point.
			        if (selectedTile != null) selectedTile.bSelected = false;
			        mapTile.bSelected = true;
			        NotifySelectedTileStatus(mapTile, true);
			        mapTile.XMapControls_MouseDown(sender, e);
			        return;
			    }
			}

			// Left button handling, in order: fisheye-dewarped PTZ, selection changes, the control
			// panel, auto lock, recording the press, region PTZ or sub-view choice, and
			// motion-grid editing.
			if (e.Button == MouseButtons.Left)
			{
				m_LeftMouseBtnDowned = true;

				/////// PTZ 처리 ///////
				var selectedTile = m_TileCenter.GetSelectedTile();
				var tileByMousePoint = m_TileCenter.SelectTileByMousePoint(ptfMouse.X, ptfMouse.Y);

			    // This fisheye path runs only when all of these hold: the press lands on the
			    // already selected camera tile, its media is open and dewarped, this screen is
			    // selected, the screen type lacks MINIMAP_120, and the mode is neither map nor
			    // PTZ.
			    if (selectedTile != null
			        && selectedTile.GetType() == typeof(Tile)
			        && selectedTile.Status.m_bMediaOpen && bSelectedScreen
			        && ((m_Params.ScreenType & SCREEN_TYPE.MINIMAP_120) != SCREEN_TYPE.MINIMAP_120)
			        && selectedTile.Status.m_bFishEyeDewarpOn
			        && m_Params.ScreenMode != SCREEN_MODE.MAP_MODE
			        && m_Params.ScreenMode != SCREEN_MODE.PTZ_MODE
					&& tileByMousePoint != null
					&& tileByMousePoint.GetType() == typeof(Tile)
					&& selectedTile.nTileID == tileByMousePoint.nTileID)
			    {
			        // The tile's control panel gets the first chance at the press. Its callback is
			        // attached lazily so that it is set before the first panel event is delivered.
			        if (m_bSupportControlPanel)
			        {
			            var t = (tileByMousePoint as Tile);

			            if (t.IsShowControlPanel() == true)
			            {
			                if (t.ControlButtonCallback == null)
			                {
			                    t.ControlButtonCallback = Controlbutton_Callback;
			                }

			                if (t.MouseEventInControlPanel(ptfMouse, CONTROL_PANEL_MOUSE_EVENT.MOUSE_LBUTTONDOWN))
			                {
			                    return;
			                }
			            }
			        }


			        // For video or component streams, edge regions send tilt or pan commands and
			        // record the arrow state. Center and control-panel regions do nothing, and any
			        // other region goes to the fisheye processor. Other stream types fall through
			        // to the general selection logic below.
			        m_MouseLDownRegion = selectedTile.FindRegion(ptfMouse.X, ptfMouse.Y);

			        if (tileByMousePoint.Status.m_nStreamType == STREAM_TYPE.VIDEO ||
			            tileByMousePoint.Status.m_nStreamType == STREAM_TYPE.COMPONENT)
			        {
			            if (m_MouseLDownRegion == REGION_TYPE.REGION_TOP)
			            {
			                // Up
			                Req_PtzControl((Tile) selectedTile, PTZ_ACTION.TILT_UP);
			                ((Tile) selectedTile).ArrowStatus = m_MouseLDownRegion;
			                return;
			            }
			            if (m_MouseLDownRegion == REGION_TYPE.REGION_BOTTOM)
			            {
			                // Down
			                Req_PtzControl((Tile) selectedTile, PTZ_ACTION.TILT_DOWN);
			                ((Tile) selectedTile).ArrowStatus = m_MouseLDownRegion;
			                return;
			            }
			            if (m_MouseLDownRegion == REGION_TYPE.REGION_LEFT)
			            {
			                // Left
			                Req_PtzControl((Tile) selectedTile, PTZ_ACTION.PAN_LEFT);
			                ((Tile) selectedTile).ArrowStatus = m_MouseLDownRegion;
			                return;
			            }
			            if (m_MouseLDownRegion == REGION_TYPE.REGION_RIGHT)
			            {
			                // Right
			                Req_PtzControl((Tile) selectedTile, PTZ_ACTION.PAN_RIGHT);
			                ((Tile) selectedTile).ArrowStatus = m_MouseLDownRegion;
			                return;
			            }
			            if (m_MouseLDownRegion == REGION_TYPE.REGION_CENTER ||
			                m_MouseLDownRegion == REGION_TYPE.REGION_CONTROLPANEL)
			            {
			                return; // 아무일 없음
			            }
                        Fisheye_XScreen_MouseDown((Tile)selectedTile, ptfMouse);
			            return;
			        }
			    }

		        // With no current selection, the pressed tile simply becomes selected. Otherwise
		        // both tiles are required. Pressing a different tile, or pressing on an unselected
		        // screen, releases PTZ authority on the old tile before selecting the new one.
		        // Viewer clients re-notify the same tile.
		        if (selectedTile == null && tileByMousePoint != null)
		        {
		            // 선택이 아직 없는 경우 터치 영역은 선택된 단말로 인식되어야 한다.
					NotifySelectedTileStatus(tileByMousePoint, true); 
		        }
		        else
		        {
		            if (selectedTile == null || tileByMousePoint == null)
		                return;

                    if (!bSelectedScreen || selectedTile.nTileID != tileByMousePoint.nTileID) // 선택되지 않은 화면 또는 다른화면
                    {
                        Req_PTZAuthority(selectedTile, false, false); // 선택되었던 타일 해제
                        NotifySelectedTileStatus(tileByMousePoint, true);
                        
                    }
                    else if(m_nViewerType == MAN_TYPE.MAN_VIEWER 
                        && selectedTile.nTileID == tileByMousePoint.nTileID)
                    {
                        NotifySelectedTileStatus(selectedTile, true);
                    }
		        }

			    // tileByMousePoint cannot be null here, because the branch above returns when it
			    // is null.
			    if (tileByMousePoint.GetType() == typeof(Tile))
			    {
			        if (m_bSupportControlPanel)
			        {
			            var t = (tileByMousePoint as Tile);

			            if (t.IsShowControlPanel() == true)
			            {
			                if (t.ControlButtonCallback == null)
			                {
			                    t.ControlButtonCallback = Controlbutton_Callback;
			                }

			                if (t.MouseEventInControlPanel(ptfMouse, CONTROL_PANEL_MOUSE_EVENT.MOUSE_LBUTTONDOWN))
			                {
			                    return;
			                }
			            }
			        }

					// 카메라의 본체 위치 자동 업데이트
                    if (((long)tileByMousePoint.Status.m_nUnitCapV2 & 8796093022208L) == 8796093022208L && bAutoTrackKeyPressed)
			        {
			            // Auto lock takes the press only when the tile's capability mask matches
			            // and the auto-track key is held, so nothing is recorded and no PTZ is
			            // sent.
			            Req_AutoLock((Tile)tileByMousePoint,ptfMouse.X,ptfMouse.Y);
			            return;
			        }

			        // The press region, tile rectangle, press point and current digital zoom
			        // centre are stored in fields of the class before any PTZ or grid action.
			        m_MouseLDownRegion = tileByMousePoint.FindRegion(ptfMouse.X, ptfMouse.Y);
			        m_rcMouseLDownTileRect = tileByMousePoint.TileRect;

			        m_ptMouseLDown.X = ptfMouse.X;
			        m_ptMouseLDown.Y = ptfMouse.Y;

			        var centerX = 0.0f;
			        var centerY = 0.0f;
			        (tileByMousePoint as Tile).GetDigitalZoomCenter(ref centerX, ref centerY);
                    
			        m_ptTImageCenter.X = centerX;
			        m_ptTImageCenter.Y = centerY;

			        // PTZ and sub-view selection apply only when pressing the already selected
			        // tile, with a video stream and bit 2 set in nUserCap. Edge regions pan or
			        // tilt. Any other region picks a fisheye sub-view index.
			        if (selectedTile != null && tileByMousePoint != null && selectedTile.nTileID == tileByMousePoint.nTileID)
			        {
			            if (tileByMousePoint.Status.m_nStreamType == STREAM_TYPE.VIDEO && ((int)((Tile) tileByMousePoint).nUserCap & 2) == 2)
			            {
			                // PTZ대상 단말이 PTZ제어가 가능한 단말인 경우에만 PTZ를 제어한다.
			                if (m_MouseLDownRegion == REGION_TYPE.REGION_TOP)
			                {
			                    // Up
			                    Req_PtzControl((Tile) tileByMousePoint, PTZ_ACTION.TILT_UP);
			                }
			                else if (m_MouseLDownRegion == REGION_TYPE.REGION_BOTTOM)
			                {
			                    // Down
			                    Req_PtzControl((Tile) tileByMousePoint, PTZ_ACTION.TILT_DOWN);
			                }
			                else if (m_MouseLDownRegion == REGION_TYPE.REGION_LEFT)
			                {
			                    // Left
			                    Req_PtzControl((Tile) tileByMousePoint, PTZ_ACTION.PAN_LEFT);
			                }
			                else if (m_MouseLDownRegion == REGION_TYPE.REGION_RIGHT)
			                {
			                    // Right
			                    Req_PtzControl((Tile) tileByMousePoint, PTZ_ACTION.PAN_RIGHT);
			                }
								else
			                {
			                    //중앙 영역 클릭시
	                            if (bSelectedScreen
	                                && (m_Params.ScreenType & SCREEN_TYPE.MINIMAP_120) != SCREEN_TYPE.MINIMAP_120
	                                && !selectedTile.Status.m_bFishEyeDewarpOn
	                                && m_Params.ScreenMode != SCREEN_MODE.MAP_MODE
	                                && m_Params.ScreenMode != SCREEN_MODE.PTZ_MODE
	                                && ((long)(tileByMousePoint as Tile).Status.m_nProfileCap & 140737488355328L) == 140737488355328L
	                                && ((tileByMousePoint as Tile).Status.m_nCameraViewMode == CAMERA_VIEW_MODE.VR_1O1P_4VR
	                                    || (tileByMousePoint as Tile).Status.m_nCameraViewMode == CAMERA_VIEW_MODE.VT_1O1P_4VT))
	                            {
	                                // In VT quad mode the index starts at FOUR_TOP_LEFT, adds 2
	                                // for the lower half and 1 for the right half. For DispRect
	                                // (0,0,800,600), a press at (500,400) gives 400>=300 and
	                                // 500>=400, so the index is FOUR_TOP_LEFT+3. VR mode uses the
	                                // tile's stored index, and every case failing the conditions
	                                // uses ORIGINAL_IMAGE.
	                                if ((tileByMousePoint as Tile).Status.m_nCameraViewMode == CAMERA_VIEW_MODE.VT_1O1P_4VT)
	                                {
                                        // 상.하 4개의 화면 
	                                    m_nSubViewIndex = (uint)FISHEYE_MODE_NDX.FOUR_TOP_LEFT;
	                                    if (ptfMouse.Y >= tileByMousePoint.DispRect.Y + tileByMousePoint.DispRect.Height / 2)
	                                        m_nSubViewIndex += 2;
	                                    if (ptfMouse.X >= tileByMousePoint.DispRect.X + tileByMousePoint.DispRect.Width / 2)
	                                        m_nSubViewIndex++;
	                                }
	                                else
	                                    m_nSubViewIndex = (uint)tileByMousePoint.Status.m_nFisheyeViewModeIndex;
	                            }
	                            else
	                                m_nSubViewIndex = (uint)FISHEYE_MODE_NDX.ORIGINAL_IMAGE;
			                }

			                (tileByMousePoint as Tile).ArrowStatus = m_MouseLDownRegion;
			                return;
			            }

			            // On component streams with the motion grid shown, the press toggles one
			            // grid cell between 0 and 1 and writes the grid back. The local buffer is
			            // 64 by 64, and a non-positive grid width leaves the grid untouched.
			            if (tileByMousePoint.Status.m_nStreamType == STREAM_TYPE.COMPONENT && (tileByMousePoint as Tile).bMotionGrid)
			            {
			                var nWidth = 0;
			                var nHeight = 0;
			                var motion = new byte[64, 64];
			                (tileByMousePoint as Tile).GetMotionGrid(ref nWidth, ref nHeight, ref motion);
			                if (nWidth <= 0)
			                {
			                    return;
			                }

			                var tileRect = tileByMousePoint.TileRect;

			                // Cell size in pixels is the tile size divided by the grid size. For a
			                // 640-wide tile with a 16-wide grid, divXSize is 40, and a press 130
			                // pixels right of the tile's left edge gives offX 3.25, which
			                // truncates to column 3.
			                float divXSize = ((float) tileRect.Width/(float) nWidth);
			                float divYSize = ((float) tileRect.Height/(float) nHeight);

			                var offX = (ptfMouse.X - tileRect.Left)/divXSize;
			                var offY = (ptfMouse.Y - tileRect.Top)/divYSize;

			                motion[((int) (offY)), ((int) offX)] = (byte) (motion[((int) (offY)), ((int) offX)] == (byte) 1 ? 0 : 1);

			                (tileByMousePoint as Tile).SetMotionGrid(nWidth, nHeight, motion);

			                m_nDownGridX = (int) (offY);
			                m_nDownGridY = (int) (offX);
			                return;
			            }
			        }
			    }
			}
			else if (e.Button == MouseButtons.Right)
			{
				// Right button: when the press is not on the selected camera tile, any digital or
				// area zoom on the selected camera tile is cleared. The pressed camera tile is
				// then selected, or else the old camera tile keeps its selection flag. A right
				// press on the already selected tile changes nothing.
				var selectedTile = m_TileCenter.GetSelectedTile();
				var tileByMousePoint = m_TileCenter.SelectTileByMousePoint(ptfMouse.X, ptfMouse.Y);

				if (selectedTile == null || tileByMousePoint == null
					|| !(selectedTile.GetType() == typeof(Tile)) || !(tileByMousePoint.GetType() == typeof(Tile))
					|| ((selectedTile as Tile).nTileID != (tileByMousePoint as Tile).nTileID))
				{
					// 단말 단독 줌 상태에서 타일을 우클릭으로 선택하는 경우에는 줌을 꺼준다.
					if (selectedTile != null && selectedTile.GetType() == typeof(Tile))
					{
						if (((Tile) selectedTile).bDigitalZoom || ((Tile) selectedTile).bAreaZoom)
						{
							((Tile) selectedTile).SetAreaZoomRect(0, 0, 0, 0, false);
							if (m_curOld != null)
								this.Cursor = m_curOld;

							//　단독 디지털 줌 상태를 해제 ||　단일 줌 상태를 해제
						}
					}

					if (tileByMousePoint != null && tileByMousePoint.GetType() == typeof(Tile))
					{
						NotifySelectedTileStatus(tileByMousePoint, true);
					}
					else if(selectedTile != null && selectedTile.GetType() == typeof(Tile))
					{
						selectedTile.bSelected = true;
					}
				}
			}
		}

		/// <summary>
		/// Stores the press point in client coordinates and passes the processor a point relative
		/// to the tile's display rectangle. For example, DispRect at (100,50) and a press at
		/// (160,90) give the processor (60,40).
		/// </summary>
		private void Fisheye_XScreen_MouseDown(Tile fisheyeTile, Point pos)
		{
			m_ptMouseLDown.X = pos.X;
			m_ptMouseLDown.Y = pos.Y;

			fisheyeTile.m_ImageProcessor.MouseDown(pos.X - fisheyeTile.DispRect.X, pos.Y - fisheyeTile.DispRect.Y);
		}
	    #endregion Event
	}
}
