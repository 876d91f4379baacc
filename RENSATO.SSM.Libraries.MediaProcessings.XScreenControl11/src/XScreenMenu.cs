/*
 * Builds and shows the right-click context menu for one video tile under the mouse. It finds the
 * tile at the click point and copies the tile's status flags into the check marks of the menu
 * items. It then takes one of three branches by screen type (preview, output, or ordinary viewer),
 * each of which enables, hides, adds or removes items. The viewer branch weighs user rights, unit
 * capability bits, stream type and viewer type, and may send a defog query. After the branches it
 * requests the video profile list only if that menu ended up enabled, then opens the menu at the
 * screen position. The menu items are fields reused on every call, so any property a branch does
 * not set keeps the value left by the last tile shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Event;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Events;
using RENSATO.SSM.Libraries.MediaProcessings.PlugIn;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
	public partial class XScreen : MediatorParticipant
	{
        /// <summary>
        /// nX and nY are client coordinates of the click. The method returns without showing
        /// anything when no tile lies under that point.
        /// </summary>
        private void ShowTileMenu(int nX, int nY)
		{
			Point pt = new Point(nX,nY);
			// The `as` cast gives null both when no tile is hit and when the hit object is not a
			// Tile; either case ends the method on the next line.
			Tile tile = m_TileCenter.GetTileByMousePoint(pt.X,pt.Y) as Tile;
			if (tile == null) return;
            // The `as` cast is not null-checked, so every later read of tileStatus relies on the
            // tile's Status being a TileStatus.
            TileStatus tileStatus = (tile as BaseTile).Status as TileStatus;

            // The screen origin of the client area is added to the click point when the menu is
            // shown. For example, a client origin at screen (100,50) and a click at (20,30) open
            // the menu at (120,80).
            Rectangle rect = RectangleToScreen(ClientRectangle);
            // Record, device record, print, capture and search checks use this tile-level value,
            // while the playback check further down reads tileStatus.m_nUserCap instead.
            USER_CAP userCap = tile.nUserCap;

            // Check marks are set the same way for every screen type; the branches below change
            // only Enabled and Visible on these items.
            m_Menu_OSD.Checked = tileStatus.m_bOSD;
            m_Menu_Record.Checked = tileStatus.m_bRecord;
            m_Menu_Speaker.Checked = tileStatus.m_bSpeaker;
            m_Menu_Mic.Checked = tileStatus.m_bMic;
            m_Menu_AspectRatio.Checked = tileStatus.m_bKeepAspectRatio;
            m_Menu_RealSize.Checked = tileStatus.m_bRealSize;
            m_Menu_Flip.Checked = tileStatus.m_bFlip;
            m_Menu_DeviceRecord.Checked = tileStatus.m_bDeviceRecord;

            // Removing the item first means the later Add calls start from a menu without it, so
            // it appears once at most, and only in Full or PIP mode. The output branch never adds
            // it back.
            m_TileMenu.Items.Remove(m_Menu_TileSize);

            //Playback Settings
            SetPlaybackProfileStatus(tileStatus);

            //Tile Url
            m_Menu_URL.Enabled = true;
            // The URL item is enabled and shown by default here; only the output branch later
            // disables it. Its check mark shows whether the tile currently has a web page open.
            m_Menu_URL.Visible = true;
            m_Menu_URL.Checked = tile.IsOpenedWebPage();




            // ScreenType is a flag set, and the mask test needs every bit of the mask present. The
            // preview test runs first, so a value that carries both masks takes the preview
            // branch.
            if ((m_Params.ScreenType & ScreenType.PreviewScreenMask) == ScreenType.PreviewScreenMask)
			{
				// In preview, Close is available when media is open, and also whenever the screen
				// is in Full or PIP mode even with no media.
				m_Menu_MediaClose.Enabled = tileStatus.m_bMediaOpen || ((nScreenMode == SCREEN_MODE.Full) || (nScreenMode == SCREEN_MODE.PIP));

				// In preview nearly every action is turned off; only Close, Video Profile, URL and
				// Tile Size can end up enabled.
				m_Menu_LivePlayback.Enabled = false;
				m_Menu_SynchronizedPlayback.Enabled = false;
				
				m_Menu_OSD.Enabled = false;
				
				m_Menu_Capture.Enabled = false;
				m_Menu_Print.Enabled = false;
				m_Menu_Record.Enabled = false;
				m_Menu_DeviceRecord.Enabled = false;
				m_Menu_Speaker.Enabled = false;
				m_Menu_Mic.Enabled = false;
				
				m_Menu_AspectRatio.Enabled = false;
				m_Menu_RealSize.Enabled = false;
				m_Menu_Flip.Enabled = false;
				
				m_Menu_Properties.Enabled = false;

				m_Menu_CamDefog.Enabled = false;

				m_Menu_ImageFilter.Enabled = false;


                m_Menu_DeviceAlarmReset.Enabled = false;


				// The preview video profile item needs a connected tile with open media that is
				// not covert or camera-off, plus the AccessVideoProfile unit capability bit.
				if ((tile.bConnect) && (tile.bMediaOpen) && (!tile.bCovert) && (!tile.bCameraOff))
				{
					m_Menu_Video_Profile.Enabled = (tileStatus.m_nUnitCapV2 & UNIT_CAP_V2.AccessVideoProfile) == UNIT_CAP_V2.AccessVideoProfile;
				}
				else
				{
					m_Menu_Video_Profile.Enabled = false;
				}


				// For a fisheye tile in preview, every fisheye item is made visible but disabled.
				// For other tiles they are hidden. Check marks are left as they were.
				if(tile.EnableFisheye)
				{
					m_Menu_Fisheye.Visible = true;
					m_Menu_Fisheye_360.Visible = true;
					m_Menu_Fisheye_Panorama.Visible = true;
					m_Menu_Fisheye_DoublePanorama.Visible = true;
					m_Menu_Fisheye_Quad.Visible = true;
					m_Menu_Fisheye_SR.Visible = true;
					m_Menu_Fisheye_360_3R.Visible = true;
					m_Menu_Fisheye_360_8R.Visible = true;
                    m_Menu_Fisheye_SP_2R.Visible = true;

					m_Menu_Fisheye.Enabled = false;
					m_Menu_Fisheye_360.Enabled = false;
					m_Menu_Fisheye_Panorama.Enabled = false;
					m_Menu_Fisheye_DoublePanorama.Enabled = false;
					m_Menu_Fisheye_Quad.Enabled = false;
					m_Menu_Fisheye_SR.Enabled = false;
					m_Menu_Fisheye_360_3R.Enabled = false;
					m_Menu_Fisheye_360_8R.Enabled = false;
                    m_Menu_Fisheye_SP_2R.Enabled = false;
				}
				else
				{
					m_Menu_Fisheye.Visible = false;
					m_Menu_Fisheye_360.Visible = false;
					m_Menu_Fisheye_Panorama.Visible = false;
					m_Menu_Fisheye_DoublePanorama.Visible = false;
					m_Menu_Fisheye_Quad.Visible = false;
					m_Menu_Fisheye_SR.Visible = false;
					m_Menu_Fisheye_360_3R.Visible = false;
					m_Menu_Fisheye_360_8R.Visible = false;
                    m_Menu_Fisheye_SP_2R.Visible = false;
				}
			
				if (nScreenMode == SCREEN_MODE.Full || nScreenMode == SCREEN_MODE.PIP)
				{
					m_TileMenu.Items.Add(m_Menu_TileSize);
					m_Menu_TileSize.Enabled = true;
				}
			}
			else if ((m_Params.ScreenType & ScreenType.OutputScreenMask) == ScreenType.OutputScreenMask)
			{
				// On output screens, OSD, aspect ratio and flip are the only items that can be
				// enabled, and only while media is open and the tile is connected.
				m_Menu_MediaClose.Enabled = false;
				m_Menu_LivePlayback.Enabled = false;
				m_Menu_SynchronizedPlayback.Enabled = false;
		
				m_Menu_OSD.Enabled = (tileStatus.m_bMediaOpen && tileStatus.m_bConnect);
		
				m_Menu_Capture.Enabled = false;
				m_Menu_Print.Enabled = false;
				m_Menu_Record.Enabled = false;
				m_Menu_DeviceRecord.Enabled = false;
				m_Menu_Speaker.Enabled = false;
				m_Menu_Mic.Enabled = false;
                
				m_Menu_AspectRatio.Enabled = (tileStatus.m_bMediaOpen && tileStatus.m_bConnect);
				m_Menu_RealSize.Enabled = false;
				m_Menu_Flip.Enabled = (tileStatus.m_bMediaOpen && tileStatus.m_bConnect);
                
                m_Menu_Properties.Enabled = false;
				m_Menu_CamDefog.Enabled = false;

				m_Menu_ImageFilter.Enabled = false;

				m_Menu_URL.Enabled = false;

                m_Menu_URL.Enabled = false;
                m_Menu_DeviceAlarmReset.Enabled = false;
                m_Menu_Video_Profile.Enabled = false;


				// Fisheye tiles on output screens show the fisheye items disabled, and they also
				// force Flip and Real Size off, overriding the value set above.
				if(tile.EnableFisheye)
				{
					m_Menu_Fisheye.Visible = true;
					m_Menu_Fisheye_360.Visible = true;
					m_Menu_Fisheye_Panorama.Visible = true;
					m_Menu_Fisheye_DoublePanorama.Visible = true;
					m_Menu_Fisheye_Quad.Visible = true;
					m_Menu_Fisheye_SR.Visible = true;
					m_Menu_Fisheye_360_3R.Visible = true;
					m_Menu_Fisheye_360_8R.Visible = true;
					m_Menu_Fisheye_SP_2R.Visible = true;

					m_Menu_Fisheye.Enabled = false;
					m_Menu_Fisheye_360.Enabled = false;
					m_Menu_Fisheye_Panorama.Enabled = false;
					m_Menu_Fisheye_DoublePanorama.Enabled = false;
					m_Menu_Fisheye_Quad.Enabled = false;
					m_Menu_Fisheye_SR.Enabled = false;
					m_Menu_Fisheye_360_3R.Enabled = false;
					m_Menu_Fisheye_360_8R.Enabled = false;
					m_Menu_Fisheye_SP_2R.Enabled = false;

					m_Menu_Flip.Enabled = false;
					m_Menu_RealSize.Enabled = false;
				}
				else
				{
					m_Menu_Fisheye.Visible = false;
					m_Menu_Fisheye_360.Visible = false;
					m_Menu_Fisheye_Panorama.Visible = false;
					m_Menu_Fisheye_DoublePanorama.Visible = false;
					m_Menu_Fisheye_Quad.Visible = false;
					m_Menu_Fisheye_SR.Visible = false;
					m_Menu_Fisheye_360_3R.Visible = false;
					m_Menu_Fisheye_360_8R.Visible = false;
					m_Menu_Fisheye_SP_2R.Visible = false;
				}
			}
			else
			{
				// MgrMode is tested as a flag inside ScreenType; when it is set, closing media is
				// blocked.
				bool mgrMode = (m_Params.ScreenType & ScreenType.MgrMode) == ScreenType.MgrMode;

				// Close also stays disabled for tiles that belong to a panorama layout.
				m_Menu_MediaClose.Enabled = (tileStatus.m_bMediaOpen && (!mgrMode) && (!tileStatus.m_bPanoramaLayoutTile));
				// Live/Playback switching needs open media, a viewer type other than Type16 or
				// Type23, and the Playback right. The label that follows names the opposite mode:
				// a live stream shows the playback text, and anything else shows the live text.
				m_Menu_LivePlayback.Enabled = tileStatus.m_bMediaOpen && (m_nViewerType != ViewerType.Type16 && m_nViewerType != ViewerType.Type23) && ((tileStatus.m_nUserCap & USER_CAP.Playback) == USER_CAP.Playback);
				
				m_Menu_LivePlayback.Text = (tileStatus.m_nStreamType == STREAM_TYPE.HdLiveVideo) ? Language.GetInstance().GetText("IDS_CMS_PLAYBACK") : Language.GetInstance().GetText("IDS_CMS_LIVE_MENU_TEXT");

				// The channel is looked up by device UUID and cast with `as`, and RecorderType is
				// read right away, so the channel must be a Recorder.
				Recorder recorder = m_DataCenter.GetChannel(tileStatus.m_DeviceUuid) as Recorder;
				var recorderType = recorder.RecorderType;

				// Synchronized playback is offered only for recorded video from a
				// RECORDER_TYPE.Recorder. Its label shows the separated-playback text while time
				// sync is on.
				m_Menu_SynchronizedPlayback.Enabled = (tileStatus.m_nStreamType == STREAM_TYPE.HdRecordedVideo) && ( recorderType == RECORDER_TYPE.Recorder);
				m_Menu_SynchronizedPlayback.Text = ( tileStatus.m_bTimeSyncMode == true) ? 
													Language.GetInstance().GetText("IDS_CMS_SAPARATED_PLAYBACK") : 
													Language.GetInstance().GetText("IDS_CMS_SYNCHRONIZED_PLAYBACK");

				
				// Media-dependent items need a connected, open, visible stream with no video loss
				// and with data present; otherwise the else block turns all of them off.
				if( (tileStatus.m_bConnect) && (tileStatus.m_bMediaOpen) 
                   && (!tileStatus.m_bCovert) && (!tileStatus.m_bCameraOff) && (!tileStatus.m_bVideoLoss) && (!tileStatus.m_bNoData))
				{
                    m_Menu_Record.Enabled = (tileStatus.m_nStreamType == STREAM_TYPE.HdLiveVideo) && ((userCap & USER_CAP.Save) == USER_CAP.Save);


                    // Device recording needs three things at once: a live stream, the user's
                    // DeviceRecord right, and the unit's DeviceRecord capability read from
                    // tile.Status.
                    m_Menu_DeviceRecord.Enabled = (tileStatus.m_nStreamType == STREAM_TYPE.HdLiveVideo) 
													&& ((userCap & USER_CAP.DeviceRecord) == USER_CAP.DeviceRecord)
													&& ((((TileStatus)tile.Status).m_nUnitCapV2 & UNIT_CAP_V2.DeviceRecord) == UNIT_CAP_V2.DeviceRecord);

                    // The speaker item is allowed only at playback speed 0 or 1, with a
                    // speaker-capable unit, and outside time sync mode. For example, m_nPbSpeed 2
                    // disables it.
                    m_Menu_Speaker.Enabled = ((tileStatus.m_nPbSpeed == 1) || (tileStatus.m_nPbSpeed == 0))  
						&& ((tileStatus.m_nUnitCapV2 & UNIT_CAP_V2.HasSpeaker) == UNIT_CAP_V2.HasSpeaker)
						&& (!tileStatus.m_bTimeSyncMode);
                    m_Menu_Mic.Enabled = (tileStatus.m_nStreamType == STREAM_TYPE.HdLiveVideo) && ((tileStatus.m_nUnitCapV2 & UNIT_CAP_V2.HasMic) == UNIT_CAP_V2.HasMic);

                    m_Menu_AspectRatio.Enabled = !tileStatus.m_bMotionGrid;
					// Real Size needs the image to be larger than the display rectangle in both
					// width and height. A 1920x1080 image in a 960x540 rectangle enables it; a
					// 640x480 image in the same rectangle does not, because 640 is not greater
					// than 960.
					m_Menu_RealSize.Enabled = !tileStatus.m_bMotionGrid && ((tile as BaseTile).Status.m_nImgWidth > tile.DispRect.Width && (tile as BaseTile).Status.m_nImgHeight > tile.DispRect.Height);
					m_Menu_Flip.Enabled = !tileStatus.m_bMotionGrid;

					// Print and Capture share one rule: the Print right and media already
					// received.
					m_Menu_Print.Enabled = ((userCap & USER_CAP.Print) == USER_CAP.Print) && (tileStatus.m_bMediaRecved);
					m_Menu_Capture.Enabled = ((userCap & USER_CAP.Print) == USER_CAP.Print) && (tileStatus.m_bMediaRecved);

					m_Menu_CamDefog.Enabled = (tileStatus.m_bMediaRecved);
					

					// The filter menu is enabled when any library plug-in is loaded. Each submenu
					// is checked when the tile's image processor holds a plug-in under that
					// submenu's Name. Cast<ToolStripMenuItem> throws if the drop-down holds an
					// item of another type.
					if(PlugInCenter.GetPlugInList(PLUGIN_TYPE.Library).Count > 0)
					{
						m_Menu_ImageFilter.Enabled = true;
						foreach (ToolStripMenuItem submenu in m_Menu_ImageFilter.DropDownItems.Cast<ToolStripMenuItem>())
						{
							submenu.Checked = tile.m_ImageProcessor.GetPlugIn(submenu.Name) == null ? false : true;
						}
					}
					else
					{
						m_Menu_ImageFilter.Enabled = false;
					}
				}
				else
				{
					m_Menu_Record.Enabled = false;
					m_Menu_DeviceRecord.Enabled = false;
					m_Menu_Speaker.Enabled = false;
					m_Menu_Mic.Enabled = false;

					m_Menu_AspectRatio.Enabled = false;
					m_Menu_RealSize.Enabled = false;
					m_Menu_Flip.Enabled = false;

					m_Menu_Capture.Enabled = false;
					m_Menu_Print.Enabled = false;
					m_Menu_CamDefog.Enabled = false;

					m_Menu_ImageFilter.Enabled = false;

				}
			
				// An active recording re-enables Record even when the rules above turned it off,
				// so the item of a running recording stays clickable.
				if (tileStatus.m_bRecord)
				{
					m_Menu_Record.Enabled = true;
				}

				
				// OSD follows the usable-stream rule alone. Video Profile also needs a Type32
				// viewer, a live stream and the AccessVideoProfile bit.
				if (tileStatus.m_bConnect && tileStatus.m_bMediaOpen && !tileStatus.m_bCovert && !tileStatus.m_bCameraOff)
				{
					m_Menu_OSD.Enabled = true;
					m_Menu_Video_Profile.Enabled = (m_Params.ViewerType == ViewerType.Type32 && tileStatus.m_nStreamType == STREAM_TYPE.HdLiveVideo && (tileStatus.m_nUnitCapV2 & UNIT_CAP_V2.AccessVideoProfile) == UNIT_CAP_V2.AccessVideoProfile);
				}
				else
				{
					m_Menu_OSD.Enabled = false;
					m_Menu_Video_Profile.Enabled = false;
				}

				ENTITY_CAPABILITY m_UnitCap;
				m_UnitCap = tileStatus.m_nUnitCapV2;

				m_Menu_Properties.Enabled = tileStatus.m_bMediaOpen;
				// Device alarm reset depends only on the unit capability bit, not on connection or
				// media state.
				m_Menu_DeviceAlarmReset.Enabled = (m_UnitCap & UNIT_CAP_V2.AccessDeviceAlarmReset) == UNIT_CAP_V2.AccessDeviceAlarmReset;

				if (nScreenMode == SCREEN_MODE.Full || m_Params.ScreenMode == SCREEN_MODE.PIP)
				{
					m_TileMenu.Items.Add(m_Menu_TileSize);
					m_Menu_TileSize.Enabled = true;
				}

				// A Type35 viewer or sequence mode turns Live/Playback off, overriding the result
				// computed earlier.
				if( (m_nViewerType == ViewerType.Type35) || bSequence)
				{
					m_Menu_LivePlayback.Enabled = false;
				}

				
				// aux기능
				if( (m_nViewerType == ViewerType.Type32) && Activate_AuxMenu( tile ) )
				{
					// The Contains checks keep the Aux item in the menu at most once. It is added
					// on demand and removed when the viewer or tile does not qualify.
					if( !m_TileMenu.Items.Contains( m_Menu_ExtAux ) )
					{
						m_TileMenu.Items.Add( m_Menu_ExtAux );
					}

					if( !tileStatus.m_bCovert && !tileStatus.m_bCameraOff && tileStatus.m_bMediaOpen && tileStatus.m_bConnect )
					{
						m_Menu_ExtAux.Enabled = true;
					}
					else
					{
						m_Menu_ExtAux.Enabled = false;
					}
				}
				else
				{
					if( m_TileMenu.Items.Contains( m_Menu_ExtAux ) )
					{
						m_TileMenu.Items.Remove( m_Menu_ExtAux );
					}
				}

				// 히터 btn기능
				if((m_nViewerType == ViewerType.Type32) && ((tile as BaseTile).Status.m_nPtzCapV2 & PTZ_FUNC.Heater) == PTZ_FUNC.Heater)
				{
					// The heater item follows the same add/remove pattern, gated by the Heater bit
					// of the tile's PTZ capability on a Type32 viewer.
					if(!m_TileMenu.Items.Contains(m_Menu_Heater))
						m_TileMenu.Items.Add(m_Menu_Heater);

					if(!tileStatus.m_bCovert && !tileStatus.m_bCameraOff && tileStatus.m_bMediaOpen && tileStatus.m_bConnect)
					{
						m_Menu_Heater.Enabled = true;
					}
					else
					{
						m_Menu_Heater.Enabled = false;
					}
				}
				else
				{
					if(m_TileMenu.Items.Contains(m_Menu_Heater))
						m_TileMenu.Items.Remove(m_Menu_Heater);
				}







				

				//. CamDefog
				if ((tileStatus.m_nUnitCapV2 & UNIT_CAP_V2.AccessCamDefog) == UNIT_CAP_V2.AccessCamDefog)
				{
					// The defog query is sent every time the menu opens for a defog-capable unit.
					// The check marks below use whatever mode and level the tile holds at this
					// moment.
					Req_CamDefog_Get(tile);

					// The defog submenu is shown only for live video; for recorded streams it is
					// hidden even when the unit supports defog.
					if (tileStatus.m_nStreamType == STREAM_TYPE.HdLiveVideo)
					{
						m_Menu_CamDefog.Visible = true;

						// All defog marks are cleared first, then at most one is set. A manual
						// level outside 1 to 10 leaves none checked; for example, Manual with
						// level 4 checks only Manual_4.
						m_Menu_CamDefogOff.Checked = false;
						m_Menu_CamDefogAuto.Checked = false;
						m_Menu_CamDefogManual_1.Checked = false;
						m_Menu_CamDefogManual_2.Checked = false;
						m_Menu_CamDefogManual_3.Checked = false;
						m_Menu_CamDefogManual_4.Checked = false;
						m_Menu_CamDefogManual_5.Checked = false;
						m_Menu_CamDefogManual_6.Checked = false;
						m_Menu_CamDefogManual_7.Checked = false;
						m_Menu_CamDefogManual_8.Checked = false;
						m_Menu_CamDefogManual_9.Checked = false;
						m_Menu_CamDefogManual_10.Checked = false;

						switch(tile.m_CamDefogMode)
						{
							case DEFOG_MODE.Disable:
								m_Menu_CamDefogOff.Checked = true;
								break;

							case DEFOG_MODE.Auto:
								m_Menu_CamDefogAuto.Checked = true;
								break;

							case DEFOG_MODE.Manual:
								switch(tile.m_nCamDefogLevel)
								{
									case 1:
										m_Menu_CamDefogManual_1.Checked = true;
										break;
									case 2:
										m_Menu_CamDefogManual_2.Checked = true;
										break;
									case 3:
										m_Menu_CamDefogManual_3.Checked = true;
										break;
									case 4:
										m_Menu_CamDefogManual_4.Checked = true;
										break;
									case 5:
										m_Menu_CamDefogManual_5.Checked = true;
										break;
									case 6:
										m_Menu_CamDefogManual_6.Checked = true;
										break;
									case 7:
										m_Menu_CamDefogManual_7.Checked = true;
										break;
									case 8:
										m_Menu_CamDefogManual_8.Checked = true;
										break;
									case 9:
										m_Menu_CamDefogManual_9.Checked = true;
										break;
									case 10:
										m_Menu_CamDefogManual_10.Checked = true;
										break;
									default:
										break;
								}
								break;

							default:
								break;
						}
					}
					else
					{
						m_Menu_CamDefog.Visible = false;
					}
				}
				else
				{
					m_Menu_CamDefog.Visible = false;
				}

				// Smart Search Filter Button
				if (m_nViewerType == ViewerType.Type23 &&  bShowSearchModeMenu == true)
				{
					// The search profile item needs the Platform license feature and the
					// AccessSearchProfile bit. The check that follows can still hide it.
					if( (LicenseHandler.GetLicenseFeatureID() == LICENSE_FEATURE_ID.Platform) && (tileStatus.m_nUnitCapV2 & UNIT_CAP_V2.AccessSearchProfile) == UNIT_CAP_V2.AccessSearchProfile )     //(0x01 << 26)
					{
						m_Menu_Play_Profile.Visible = true;
					}
					else
					{
						m_Menu_Play_Profile.Visible = false;
					}
					
					// Any missing Search right or unusable stream hides the item even after the
					// license test has shown it.
					if( ((userCap & USER_CAP.Search) != USER_CAP.Search) || tileStatus.m_bNoData || tileStatus.m_bCovert || tileStatus.m_bCameraOff || !tileStatus.m_bConnect || !tileStatus.m_bMediaOpen || tileStatus.m_bVideoLoss)
					{
						m_Menu_Play_Profile.Visible = false;
					}  
				}
				else
				{
					m_Menu_Play_Profile.Visible = false;
				}

				//. Fisheye
				if ( ((m_Params.ScreenType & ScreenType.PopupMode) != ScreenType.PopupMode) && tile.EnableFisheye == true)
				{
					// Fisheye 기능 사용 시 Flip, Actual Size 기능 사용 못하도록
					m_Menu_Flip.Enabled = false;
					m_Menu_RealSize.Enabled = false;

					
					// Fisheye items, including the dewarp toggle, are shown only outside popup
					// mode and only for fisheye tiles; every other case hides the view mode items
					// in the else block.
					m_Menu_Fisheye.Visible = true;
					m_Menu_Fisheye_Dewarp.Visible = true;	// Dewarp On/Off Button [File위치 : Designer.cs]

					// Dewarp On/Off Button Check 

					if ((tileStatus.m_nProfileCap & PROFILE.Dewarpping) == PROFILE.Dewarpping)
					{
						// The dewarp toggle is disabled when the profile capability already
						// carries the Dewarpping bit.
						m_Menu_Fisheye_Dewarp.Enabled = false;
					}
					else
					{
						m_Menu_Fisheye_Dewarp.Enabled = true;
					}

					// With dewarp on, the toggle reads "off", and each view mode item is visible
					// only if the image processor lists that mode. With dewarp off, every view
					// mode item is hidden.
					if(tileStatus.m_bFishEyeDewarpOn == true)
					{
						m_Menu_Fisheye_Dewarp.Text = Language.GetInstance().GetText( "IDS_CMS_DEWARP_OFF" );

						List<DEWARP_VIEWMODE_TYPE> canview = tile.m_ImageProcessor.GetDewarpViewModeList();
						m_Menu_Fisheye_360.Visible = canview.Exists(data => data == DEWARP_VIEWMODE_TYPE.ModeVideoPerimeter);
						m_Menu_Fisheye_SR.Visible = canview.Exists(data => data == DEWARP_VIEWMODE_TYPE.Mode180Plus180P);
						m_Menu_Fisheye_Quad.Visible = canview.Exists(data => data == DEWARP_VIEWMODE_TYPE.Mode90X4AP);
						m_Menu_Fisheye_360_3R.Visible = canview.Exists(data => data == DEWARP_VIEWMODE_TYPE.Mode360Plus3R);
						m_Menu_Fisheye_360_8R.Visible = canview.Exists(data => data == DEWARP_VIEWMODE_TYPE.Mode180Plus9R);
						m_Menu_Fisheye_Panorama.Visible = canview.Exists(data => data == DEWARP_VIEWMODE_TYPE.ModePanorama);
						m_Menu_Fisheye_DoublePanorama.Visible = canview.Exists(data => data == DEWARP_VIEWMODE_TYPE.Mode180Plus180Pano);
						m_Menu_Fisheye_SP_2R.Visible = canview.Exists(data => data == DEWARP_VIEWMODE_TYPE.Mode180PanoPlus2R);
					}
					else
					{
						m_Menu_Fisheye_Dewarp.Text = Language.GetInstance().GetText( "IDS_CMS_DEWARP_ON" );

						m_Menu_Fisheye_360.Visible = false;
						m_Menu_Fisheye_Panorama.Visible = false;
						m_Menu_Fisheye_DoublePanorama.Visible = false;
						m_Menu_Fisheye_Quad.Visible = false;
						m_Menu_Fisheye_SR.Visible = false;
						m_Menu_Fisheye_360_3R.Visible = false;
						m_Menu_Fisheye_360_8R.Visible = false;
						m_Menu_Fisheye_SP_2R.Visible = false;
					}

					// Fisheye items become clickable only for a usable stream outside sequence
					// mode; otherwise they stay visible but disabled.
					if (!tileStatus.m_bCovert && !tileStatus.m_bCameraOff && tileStatus.m_bMediaOpen && tileStatus.m_bConnect && m_bSequence == false)
					{						
						m_Menu_Fisheye.Enabled = true;

						m_Menu_Fisheye_360.Enabled = true;
						m_Menu_Fisheye_Panorama.Enabled = true;
						m_Menu_Fisheye_DoublePanorama.Enabled = true;
						m_Menu_Fisheye_Quad.Enabled = true;
						m_Menu_Fisheye_SR.Enabled = true;
						m_Menu_Fisheye_360_3R.Enabled = true;
						m_Menu_Fisheye_360_8R.Enabled = true;
						m_Menu_Fisheye_SP_2R.Enabled = true;

						// All view mode marks are cleared, then only the item that matches the
						// processor's current DewarpViewMode is checked. A mode with no matching
						// item leaves none checked.
						m_Menu_Fisheye_360.Checked = false;
						m_Menu_Fisheye_Panorama.Checked = false;
						m_Menu_Fisheye_DoublePanorama.Checked = false;
						m_Menu_Fisheye_Quad.Checked = false;
						m_Menu_Fisheye_SR.Checked = false;
						m_Menu_Fisheye_360_3R.Checked = false;
						m_Menu_Fisheye_360_8R.Checked = false;
						m_Menu_Fisheye_SP_2R.Checked = false;

						if(tile.m_ImageProcessor.DewarpViewMode == DEWARP_VIEWMODE_TYPE.ModeVideoPerimeter)
						{
							m_Menu_Fisheye_360.Checked = true;
						}
						else if(tile.m_ImageProcessor.DewarpViewMode == DEWARP_VIEWMODE_TYPE.ModePanorama)
						{
							m_Menu_Fisheye_Panorama.Checked = true;
						}
						else if(tile.m_ImageProcessor.DewarpViewMode == DEWARP_VIEWMODE_TYPE.Mode180Plus180Pano)
						{
							m_Menu_Fisheye_DoublePanorama.Checked = true;
						}
						else if(tile.m_ImageProcessor.DewarpViewMode == DEWARP_VIEWMODE_TYPE.Mode90X4AP)
						{
							m_Menu_Fisheye_Quad.Checked = true;
						}
						else if(tile.m_ImageProcessor.DewarpViewMode == DEWARP_VIEWMODE_TYPE.Mode180Plus180P)
						{
							m_Menu_Fisheye_SR.Checked = true;
						}
						else if(tile.m_ImageProcessor.DewarpViewMode == DEWARP_VIEWMODE_TYPE.Mode360Plus3R)
						{
							m_Menu_Fisheye_360_3R.Checked = true;
						}
						else if(tile.m_ImageProcessor.DewarpViewMode == DEWARP_VIEWMODE_TYPE.Mode180PanoPlus2R)
						{
							m_Menu_Fisheye_SP_2R.Checked = true;
						}
						else if(tile.m_ImageProcessor.DewarpViewMode == DEWARP_VIEWMODE_TYPE.Mode180Plus9R)	// 8R 보기
						{
							m_Menu_Fisheye_360_8R.Checked = true;
						}
					}
					else
					{
						m_Menu_Fisheye.Enabled = false;
						m_Menu_Fisheye_360.Enabled = false;
						m_Menu_Fisheye_Panorama.Enabled = false;
						m_Menu_Fisheye_DoublePanorama.Enabled = false;
						m_Menu_Fisheye_Quad.Enabled = false;
						m_Menu_Fisheye_SR.Enabled = false;
						m_Menu_Fisheye_360_3R.Enabled = false;
						m_Menu_Fisheye_360_8R.Enabled = false;
						m_Menu_Fisheye_SP_2R.Enabled = false;
					}
				}
				else
				{
					m_Menu_Fisheye.Visible = false;
					m_Menu_Fisheye_360.Visible = false;
					m_Menu_Fisheye_Panorama.Visible = false;
					m_Menu_Fisheye_DoublePanorama.Visible = false;
					m_Menu_Fisheye_Quad.Visible = false;
					m_Menu_Fisheye_SR.Visible = false;
					m_Menu_Fisheye_360_3R.Visible = false;
					m_Menu_Fisheye_360_8R.Visible = false;
					m_Menu_Fisheye_SP_2R.Visible = false;
				}
			}


			//. use video profile ids
			if(m_Menu_Video_Profile.Enabled == true)
			{
				// When the profile menu is enabled, every existing submenu is hidden and disabled
				// before the list request. The items stay that way until they are set again
				// elsewhere.
				for( int index = 0; index < m_Menu_Video_Profile.DropDownItems.Count; index++)
				{
					m_Menu_Video_Profile.DropDownItems[index].Enabled = false;
					m_Menu_Video_Profile.DropDownItems[index].Visible = false; //. 다이나믹하게 만들어 지지않고 기본 메뉴에 있는 SubMenu 데이터를 갱신한다.

				}
				// The request is keyed by the tile's camera UID and is sent only after the
				// branches above have decided whether the profile menu is enabled.
				RequestVideoProfileList(tile.nCamUID);
			}
			
			//. 디바이스 타입이 다 정해진 상황에서 버튼 활성화 끝난후 heaterlist request
			if(m_Menu_Heater.Enabled == true)
				RequestHeaterCommandList(tile.nCamUID);

			// The menu opens at the click point offset by the client area's screen origin computed
			// at the start.
			m_TileMenu.Show(nX+rect.Left, nY+rect.Top);
		}
	}
}
