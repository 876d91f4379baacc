/*
 * Implements the screen's menu actions and layout helpers, working through the shared tile center
 * (m_TileCenter), configuration store (m_DataCenter), renderer (m_DxGraphics), screen parameters
 * (m_Params) and context menu items. GetChildMaps walks a site's layout table to collect child map
 * UIDs and pick a child map. It prefers a child whose map, or a descendant's map, holds an entry
 * with an active event on the map tile; GetSiblingMaps and FindEventMapToChildren build on this
 * walk. Other helpers rebuild the video profile and heater submenus, marshaling onto the UI
 * thread, and keep the playback transcoder profile menu in step with the selected tile. Resize
 * entry points hold the display while tiles are laid out again, and map tile sizing keeps tiles
 * inside the screen. Click handlers toggle aux outputs, send heater requests, edit figures through
 * popup delegates and apply playback profiles to the selected tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using LogLib;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        /// <summary>
        /// Returns a child layout of layoutUID and, when childMapUIDs is given, appends every
        /// direct child UID to it. With findFirstChild set, the result is the first child with an
        /// event entry in its own or a descendant's first map, otherwise the first child that
        /// resolved to a Layout. Null comes back when there is no map tile, the layout or site list
        /// is missing, or no child qualifies.
        /// </summary>
        private DataStructure.Channels.Layout GetChildMaps(Guid layoutUID, List<Guid> childMapUIDs, bool findFirstChild = false)
        {
            // retChildMapLayout holds the fallback (first resolved child); findLayout holds the
            // event-bearing child, which wins at the end.
            DataStructure.Channels.Layout retChildMapLayout = null;
            DataStructure.Channels.Layout findLayout = null;
            // Every step below needs the map tile; without one nothing is collected into
            // childMapUIDs and null is returned.
            MapTile maptile = m_TileCenter.GetMapTile();
            if (maptile != null)
            {
                DataStructure.Channels.Layout li = m_DataCenter.GetConfig(layoutUID) as DataStructure.Channels.Layout;
                if (li == null)
                {
                    return retChildMapLayout;
                }
                // Layout tables are kept per site, so the site that owns the layout must be found
                // first.
                List<DataStructure.Channels.BaseConfig> baseConfigList = m_DataCenter.GetConfigList(DataStructure.Channels.CONFIGURATION_TYPE.CONFIGURATION_SITE_INFORMATION);
                if (baseConfigList == null)
                {
                    return retChildMapLayout;
                }
                if (baseConfigList.Count == 0)
                {
                    return retChildMapLayout;
                }
                // If no site Uuid equals the layout's m_nOwnerShip, index stays 0 and the first
                // site's table is searched. Example: sites [A, B] with owner B gives index 1.
                int index = 0;
                for (int j = 0; j < baseConfigList.Count; j++)
                {
                    if(baseConfigList[j].Uuid == li.m_nOwnerShip)
                    {
                        index = j;
                        break;
                    }
                }
                DataStructure.Channels.LayoutTable layoutTable = m_DataCenter.GetLayoutList(baseConfigList[index].Uuid);
                // Only direct children (parent UUID equal to layoutUID) are visited here; deeper
                // levels are reached only through FindEventMapToChildren.
                foreach (DataStructure.Channels.LayoutTable.LayoutNode layoutNode in layoutTable.List)
                {
                    if (layoutNode.m_parentUuid == layoutUID)
                    {
                        if (findFirstChild)
                        {
                            DataStructure.Channels.Layout listLayout = m_DataCenter.GetConfig(layoutNode.m_Uuid) as DataStructure.Channels.Layout;
                            if (listLayout != null)
                            {
                                // The first child that resolves to a Layout is kept as the
                                // fallback before any event check.
                                if (retChildMapLayout == null)
                                {
                                    retChildMapLayout = listLayout;
                                }
                                // After an event-bearing child is found, later children are still
                                // collected into childMapUIDs but are no longer checked.
                                if (findLayout == null)
                                {
                                    // With an empty event dictionary no event matching happens and
                                    // the first child is returned.
                                    if (maptile.m_dicEventID.Count > 0)
                                    {
                                        if (listLayout.m_lstMap.Count > 0)
                                        {
                                            // Only the layout's first map (m_lstMap[0]) is
                                            // compared against the event IDs.
                                            for (int j = 0; j < listLayout.m_lstMap[0].m_lstEntry.Count; j++)
                                            {
                                                if (maptile.m_dicEventID.ContainsKey(listLayout.m_lstMap[0].m_lstEntry[j].m_nEntryGUID))
                                                {
                                                    findLayout = listLayout;
                                                    break;
                                                }
                                            }
                                        }
                                        if (findLayout == null)
                                        {
                                            // If the child's own map has no event entry, its
                                            // subtree is searched; the key list is rebuilt for
                                            // each such child.
                                            if (FindEventMapToChildren(layoutNode, maptile.m_dicEventID.Keys.ToList()))
                                            {
                                                findLayout = listLayout;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Collection is independent of findFirstChild, which is why GetSiblingMaps
                        // can pass false and only gather UIDs.
                        if (childMapUIDs != null)
                        {
                            childMapUIDs.Add(layoutNode.m_Uuid);
                        }
                    }
                }
            }
            // Example: children X (no events) then Y (an entry with an event): X becomes the
            // fallback, but Y is returned.
            if (findLayout != null)
            {
                return findLayout;
            }
            return retChildMapLayout;
        }

        /// <summary>
        /// Depth-first search of layoutNode's descendants that returns true at the first child
        /// whose first map has an entry GUID in eventChannels. Each child's subtree is searched
        /// before its next sibling. Children that do not resolve to a Layout are skipped together
        /// with their subtrees. Returns false when nothing matches.
        /// </summary>
        private bool FindEventMapToChildren(DataStructure.Channels.LayoutTable.LayoutNode layoutNode, List<Guid> eventChannels)
        {
            foreach (DataStructure.Channels.LayoutTable.LayoutNode layoutNodeChild in layoutNode.m_lstChild)
            {
                DataStructure.Channels.Layout childLayout = m_DataCenter.GetConfig(layoutNodeChild.m_Uuid) as DataStructure.Channels.Layout;
                if (childLayout != null)
                {
                    if (childLayout.m_lstMap.Count > 0)
                    {
                        for (int j = 0; j < childLayout.m_lstMap[0].m_lstEntry.Count; j++)
                        {
                            // Exists scans eventChannels for each entry, so the cost is entries
                            // times event channels per layout.
                            if (eventChannels.Exists(channel => channel == childLayout.m_lstMap[0].m_lstEntry[j].m_nEntryGUID))
                            {
                                return true;
                            }
                        }
                    }
                    if (layoutNodeChild.m_lstChild != null && layoutNodeChild.m_lstChild.Count > 0)
                    {
                        if (FindEventMapToChildren(layoutNodeChild, eventChannels))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Lists the UIDs of the layout's siblings by collecting every child of its parent and
        /// removing the layout's own UID. Remove drops only the first occurrence. The list is empty
        /// when no map tile exists, because GetChildMaps then adds nothing.
        /// </summary>
        private List<Guid> GetSiblingMaps(DataStructure.Channels.Layout layout)
        {
            List<Guid> uuids = new List<Guid>();
            GetChildMaps(layout.ParentUuid, uuids, false);
            uuids.Remove(layout.Uuid);
            return uuids;
        }

        /// <summary>
        /// Finds the tile showing the profile's first camera and applies the profile entry for that
        /// tile's current profile. m_nCurProfile is 1-based: a current profile of 2 picks
        /// m_lstProfile[1]. A current profile of 0, or one above the list count, leaves the tile
        /// unchanged. The exact-type check excludes subclasses of Tile.
        /// </summary>
        private void SetProfileInfo(DataStructure.Control.VideoProfile videoprofile)
        {
            if (videoprofile.m_lstUuid.Count > 0)
            {
                BaseTile tile = m_TileCenter.GetTileWithCamUID(videoprofile.m_lstUuid[0]);
                if (tile != null && tile.GetType() == typeof(XTileControl11.Tile) && tile.Status.m_nCurProfile > 0 && tile.Status.m_nCurProfile > 0 && videoprofile.m_lstProfile.Count >= tile.Status.m_nCurProfile)
                {
                    DataStructure.Control.VideoProfileInfo videoprofileinfo = videoprofile.m_lstProfile[(int)tile.Status.m_nCurProfile - 1];
                    SetProfileInfo(tile as XTileControl11.Tile, videoprofileinfo);
                }
            }
        }

        /// <summary>
        /// Rebuilds the video profile submenu labels and sets visibility and enabled state for the
        /// selected tile. When called off the UI thread, it re-enters itself through a synchronous
        /// Invoke, so the caller waits until the menu is updated.
        /// </summary>
        private void SetVideoProfileMenuActivate(DataStructure.Control.VideoProfile videoProfile)
        {
            if (InvokeRequired)
            {
                del_SetVideoProfileMenuActivate d = new del_SetVideoProfileMenuActivate(SetVideoProfileMenuActivate);
                this.Invoke(d, new object[] { videoProfile });
            }
            else
            {
                // Labels are reset on every call before suffixes are appended, so suffixes do not
                // pile up over repeated calls. Item 0 gets the auto-select text; item i gets the
                // profile text plus i, e.g. item 2 ends in " 2".
                for (int i = 0; i < m_Menu_Video_Profile.DropDownItems.Count; i++)
                {
                    if (i == 0)
                    {
                        m_Menu_Video_Profile.DropDownItems[i].Text = DataStructure.Language.GetInstance().GetText("IDS_CMS_PROFILE_AUTO_SELECT");
                    }
                    else
                    {
                        m_Menu_Video_Profile.DropDownItems[i].Text = DataStructure.Language.GetInstance().GetText("IDS_CMS_PROFILE") + " " + i.ToString();
                    }
                }
                BaseTile tile = m_TileCenter.GetSelectedTile();
                // Inside this loop items are only enabled and made visible, never disabled or
                // hidden.
                if (tile != null && tile.GetType() == typeof(XTileControl11.Tile) && tile.Status.m_nProfileHigh > 0)
                {
                    for (int i = 0; i < videoProfile.m_lstProfile.Count; i++)
                    {
                        // Profiles with the lowest capability bit set are skipped entirely.
                        if (((long)videoProfile.m_lstProfile[i].Capability & 0x0001) != 0x0001)
                        {
                            // The menu index is the profile's own number, which matches the
                            // numbered labels; item 0 stays reserved for auto-select.
                            int index = (int)videoProfile.m_lstProfile[i].m_nProfile;
                            // The profile the tile is already using is shown, but this loop does
                            // not enable it.
                            if (tile.Status.m_nCurProfile != videoProfile.m_lstProfile[i].m_nProfile)
                            {
                                m_Menu_Video_Profile.DropDownItems[index].Enabled = true;
                            }
                            m_Menu_Video_Profile.DropDownItems[index].Visible = true;
                            // ":DEWARP" is appended only when the view mode is none of the four
                            // listed modes.
                            if (videoProfile.m_lstProfile[i].m_nCameraViewMode != DataStructure.CAMERA_VIEW_MODE.CAMERA_VIEW_FISHEYE &&
                                videoProfile.m_lstProfile[i].m_nCameraViewMode != DataStructure.CAMERA_VIEW_MODE.CAMERA_VIEW_PANO &&
                                videoProfile.m_lstProfile[i].m_nCameraViewMode != DataStructure.CAMERA_VIEW_MODE.CAMERA_VIEW_TOPVIEW &&
                                videoProfile.m_lstProfile[i].m_nCameraViewMode != DataStructure.CAMERA_VIEW_MODE.CAMERA_VIEW_PTZ)
                            {
                                m_Menu_Video_Profile.DropDownItems[index].Text += ":DEWARP";
                            }
                            // Crop mode is read from the first codec entry only; an empty codec
                            // list is logged and the label gets no crop suffix.
                            if (videoProfile.m_lstProfile[i].m_VideoGetInfo.m_lstCodecInfo.Count > 0)
                            {
                                if (videoProfile.m_lstProfile[i].m_VideoGetInfo.m_lstCodecInfo[0].m_nCropMode > 0)
                                {
                                    m_Menu_Video_Profile.DropDownItems[index].Text += ":CROP";
                                }
                            }
                            else
                            {
                                LogManager.OutputDebugString(LOG_CATEGORY.LOG_ERROR, this, "[ERROR] XScreen - Codec Info is empty in Profile.");
                            }
                            // Capability is tested as an unsigned 64-bit value; bit 47 set appends
                            // ":DPTZ". Example: profile 3 with only that bit set is labeled "…
                            // 3:DPTZ".
                            if (((UInt64)videoProfile.m_lstProfile[i].Capability & ((UInt64)1 << 47)) == ((UInt64)1 << 47))
                            {
                                m_Menu_Video_Profile.DropDownItems[index].Text += ":DPTZ";
                            }
                        }
                    }
                }
                // On simultaneous movie screens the auto item is always shown but is enabled only
                // when m_bSaveProfile is true. When it is false, the current profile's item is
                // enabled, which the loop above left alone.
                if ((m_Params.ScreenType & DisplayFlag.IsSimulMovieScreen) == DisplayFlag.IsSimulMovieScreen && tile != null)
                {
                    m_Menu_Video_Profile.DropDownItems[0].Visible = true;
                    m_Menu_Video_Profile.DropDownItems[0].Enabled = tile.Status.m_bSaveProfile;
                    if (tile.Status.m_bSaveProfile == false)
                    {
                        m_Menu_Video_Profile.DropDownItems[(int)tile.Status.m_nCurProfile].Enabled = true;
                    }
                }
                // Forces a repaint so the rebuilt texts and states show at once.
                m_Menu_Video_Profile.Invalidate();
            }
        }

        /// <summary>
        /// Replaces the heater submenu with one item per command string, in list order; an empty
        /// CommandList leaves the submenu empty. Off the UI thread it re-enters through
        /// BeginInvoke, so the caller does not wait. Item texts later become the command sent by
        /// m_Menu_Heater_DropDownItemClicked.
        /// </summary>
        private void SetHeaterMenuActivate(DataStructure.Control.ExtAux2Ctrl heaterList)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new Action<DataStructure.Control.ExtAux2Ctrl>((heaters) => SetHeaterMenuActivate(heaters)), heaterList);
            }
            else
            {
                m_Menu_Heater.DropDownItems.Clear();
                // The items are built into an array first and added in a single AddRange call.
                ToolStripMenuItem[] tempItem = new ToolStripMenuItem[heaterList.CommandList.Count];
                for (int i = 0; i < heaterList.CommandList.Count; i++)
                {
                    ToolStripMenuItem Item = new ToolStripMenuItem();
                    Item.Text = heaterList.CommandList[i];
                    tempItem[i] = Item;
                }
                m_Menu_Heater.DropDownItems.AddRange(tempItem);
                m_Menu_Heater.Invalidate();
            }
        }

        /// <summary>
        /// After a layout pattern change, if the selected tile is neither located nor visible,
        /// selection moves to the tile whose ID equals LocatedTileCount (4 located tiles gives tile
        /// ID 4). When that tile does not exist and the screen is in MAP mode, the map tile is
        /// selected instead.
        /// </summary>
        private void SetSelectTileFromSetLayoutpattern()
        {
            BaseTile stile = m_TileCenter.GetSelectedTile();
            if (stile != null && stile.bLocated == false && stile.bVisible == false)
            {
                stile.bSelected = false;
                BaseTile prevTile = m_TileCenter.GetTileWithTileID((uint)m_TileCenter.LocatedTileCount);
                if (prevTile != null)
                {
                    prevTile.bSelected = true;
                    // Only this branch announces the new selection; the map tile fallback sets
                    // bSelected without notifying.
                    NotifySelectedTileStatus(prevTile, true);
                }
                else
                {
                    if (m_Params.ScreenMode == SCREEN_MODE.MAP)
                    {
                        MapTile curTile = m_TileCenter.GetMapTile() as MapTile;
                        if (curTile != null)
                        {
                            curTile.bSelected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing while the tile center has not been created.
        /// </summary>
        public void SetIVEnable(bool bIVEnable)
        {
            if (m_TileCenter != null)
            {
                m_TileCenter.SetIVEnable(bIVEnable);
            }
        }

        /// <summary>
        /// Hides the parent playback profile item, shows its four choices, then checks the one
        /// matching the tile's transcoder profile.
        /// </summary>
        private void SetPlaybackProfileStatus(DataStructure.Control.TileStatus status)
        {
            m_Menu_Play_Profile.Visible = false;
            m_Menu_Play_Profile_None.Visible = true;
            m_Menu_Play_Profile_High.Visible = true;
            m_Menu_Play_Profile_Medium.Visible = true;
            m_Menu_Play_Profile_Low.Visible = true;
            CheckUnCheckPlaybackProfile(status.m_nTranscoderProfile);
        }

        /// <summary>
        /// All four checks are cleared first, so at most one ends up checked; a value matching no
        /// case leaves all of them unchecked.
        /// </summary>
        private void CheckUnCheckPlaybackProfile(DataStructure.TRANSCODER_PROFILE_TYPE playbackProfile)
        {
            m_Menu_Play_Profile_None.Checked = false;
            m_Menu_Play_Profile_High.Checked = false;
            m_Menu_Play_Profile_Medium.Checked = false;
            m_Menu_Play_Profile_Low.Checked = false;
            switch (playbackProfile)
            {
                case DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_NONE:
                    m_Menu_Play_Profile_None.Checked = true;
                    break;
                case DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_HIGH:
                    m_Menu_Play_Profile_High.Checked = true;
                    break;
                case DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_MID:
                    m_Menu_Play_Profile_Medium.Checked = true;
                    break;
                case DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_LOW:
                    m_Menu_Play_Profile_Low.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Applies the transcoder profile to the selected tile, raises m_bProfileChanging, then
        /// runs TileMediaControl on it. Returns false when nothing is selected or the tile is not
        /// exactly a Tile, so the click handlers skip their notification.
        /// </summary>
        private bool SetTilePlayBackProfile(DataStructure.TRANSCODER_PROFILE_TYPE plaBackProfile)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile != null && tile.GetType() == typeof(XTileControl11.Tile))
            {
                (tile as XTileControl11.Tile).SetPlaybackProfile(plaBackProfile);
                (tile as XTileControl11.Tile).m_bProfileChanging = true;
                TileMediaControl(tile as XTileControl11.Tile, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reacts only to size changes: a rectangle with the same width and height but a new
        /// position is ignored and not stored. The relayout is bracketed by HoldDisplay and
        /// ResumeDisplay.
        /// </summary>
        public void SetFullRect(Rectangle fullRect)
        {
            if (m_TileCenter == null || m_DxGraphics == null)
            {
                return;
            }
            if (m_DxGraphics.m_FullRect.Width != fullRect.Width || m_DxGraphics.m_FullRect.Height != fullRect.Height)
            {
                m_DxGraphics.m_FullRect = fullRect;
                m_DxGraphics.HoldDisplay();
                // Reapplies the current pattern for the current screen mode so tile rectangles are
                // recomputed for the new size.
                m_TileCenter.SetLayoutPattern(m_Params.ScreenMode, m_TileCenter.nLayoutPattern, false);
                // A full-screen tile (ID above 0) is reapplied so it fills the new area; otherwise
                // AutoProfileChange runs with no tile and no camera.
                if (m_TileCenter.nFullScreenTileID > 0)
                {
                    m_TileCenter.SetFullScreen(true, m_TileCenter.nFullScreenTileID, 0, false, true);
                }
                else
                {
                    AutoProfileChange(null, null);
                }
                m_DxGraphics.ResumeDisplay();
            }
        }

        /// <summary>
        /// Only stores the rectangle; unlike SetFullRect it triggers no relayout.
        /// </summary>
        public void SetDispRect(Rectangle dispRect)
        {
            if (m_DxGraphics != null)
            {
                m_DxGraphics.m_DispRect = dispRect;
            }
        }

        /// <summary>
        /// False when there is no renderer or its state is RENDER_LESS or RENDER_HOLD_REQ; every
        /// other state counts as rendering.
        /// </summary>
        public bool GetRenderState()
        {
            if (m_DxGraphics == null || m_DxGraphics.m_DxState == DxGraphicsState.RENDER_LESS || m_DxGraphics.m_DxState == DxGraphicsState.RENDER_HOLD_REQ)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// In the map viewer in MAP mode, resizes each tile with open media to nMapTileSize times
        /// the base map tile size and keeps it on screen. Resizing needs a changed, positive size,
        /// yet m_nMapTileSize is stored at the end in every case, including 0 or negative values.
        /// </summary>
        public void SetMapTileSize(int nMapTileSize)
        {
            if (m_nViewerType == MAN_TYPE.MAN_VIEWER_MAP && m_Params.ScreenMode == SCREEN_MODE.MAP && m_nMapTileSize != nMapTileSize && nMapTileSize > 0)
            {
                List<XTileControl11.Tile> tiles = m_TileCenter.GetTileWithMediaOpenStatus();

                for (int i = 0; i < tiles.Count; i++)
                {
                    // Rectangle is a struct, so edits to this copy take effect only through
                    // SetTileRect below.
                    Rectangle curTileRect = tiles[i].TileRect;
                    tiles[i].fTileSizeRatio = (float)nMapTileSize;
                    // Example: base 160x120 with size 2 gives 320x240.
                    curTileRect.Width = m_TileCenter.BaseSizeTileInMap.Width * nMapTileSize;
                    curTileRect.Height = m_TileCenter.BaseSizeTileInMap.Height * nMapTileSize;

                    // Left and top clamps: X below 2 becomes 1 and Y below 1 becomes 0.
                    if (curTileRect.X < 2)
                        curTileRect.X = 1;
                    if (curTileRect.Y < 1)
                        curTileRect.Y = 0;

                    // Pulls the tile back so its right edge sits one pixel inside the screen:
                    // width 1920, tile 320, X 1700 gives X 1599. This runs after the left clamp,
                    // so a tile wider than the screen ends at a negative X.
                    if (curTileRect.X + curTileRect.Width > m_TileCenter.ScreenSize.Width)
                    {
                        curTileRect.X = m_TileCenter.ScreenSize.Width - curTileRect.Width - 1;
                    }
                    if (curTileRect.Y + curTileRect.Height > m_TileCenter.ScreenSize.Height)
                    {
                        curTileRect.Y = m_TileCenter.ScreenSize.Height - curTileRect.Height - 1;
                    }

                    tiles[i].SetTileRect(curTileRect, m_TileCenter.ScreenSize);

                    // Each resized tile whose channel resolves to a Camera gets AutoProfileChange,
                    // because its on-screen size changed.
                    DataStructure.Channels.Camera camera = m_DataCenter.GetChannel(tiles[i].nCamUID) as DataStructure.Channels.Camera;
                    if (camera != null)
                    {
                        AutoProfileChange(tiles[i], camera);
                    }
                }
                
                // The map tile is marked changed only when at least one tile was resized.
                if (tiles.Count > 0)
                {
                    MapTile map = m_TileCenter.GetMapTile() as MapTile;
                    if (map != null)
                    {
                        map.bChanged = true;
                    }
                }
            }
            m_nMapTileSize = nMapTileSize;
        }

        /// <summary>
        /// The media-close flag is stored first so it is already set when SetFullScreen runs.
        /// </summary>
        public void SetTileFullScreen(uint TileID, bool bFullScreen, bool bMediaClose)
        {
            m_TileCenter.bFullScreenMediaClose = bMediaClose;
            m_TileCenter.SetFullScreen(bFullScreen, TileID, 0, false, true);
        }

        /// <summary>
        /// Toggles aux output 1 for the selected tile's camera, using the menu's check state as the
        /// current state. DoAuxControl gets index 0 with code 2 when turning off or code 1 when
        /// turning on, and the result is recorded in m_lstAuxOnOff[0].
        /// </summary>
        private void m_Menu_Aux1_Click(object sender, EventArgs e)
        {
            XTileControl11.Tile tile = m_TileCenter.GetSelectedTile() as XTileControl11.Tile;
            if (m_Menu_Aux1.Checked)
            {
                m_Menu_Aux1.Checked = false;
                DoAuxControl(0, 2, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[0] = false;
            }
            else
            {
                m_Menu_Aux1.Checked = true;
                DoAuxControl(0, 1, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[0] = true;
            }
        }

        /// <summary>
        /// Same toggle as Aux1 for aux index 1.
        /// </summary>
        private void m_Menu_Aux2_Click(object sender, EventArgs e)
        {
            XTileControl11.Tile tile = m_TileCenter.GetSelectedTile() as XTileControl11.Tile;
            if (m_Menu_Aux2.Checked)
            {
                m_Menu_Aux2.Checked = false;
                DoAuxControl(1, 2, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[1] = false;
            }
            else
            {
                m_Menu_Aux2.Checked = true;
                DoAuxControl(1, 1, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[1] = true;
            }
        }

        /// <summary>
        /// Same toggle as Aux1 for aux index 2.
        /// </summary>
        private void m_Menu_Aux3_Click(object sender, EventArgs e)
        {
            XTileControl11.Tile tile = m_TileCenter.GetSelectedTile() as XTileControl11.Tile;
            if (m_Menu_Aux3.Checked)
            {
                m_Menu_Aux3.Checked = false;
                DoAuxControl(2, 2, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[2] = false;
            }
            else
            {
                m_Menu_Aux3.Checked = true;
                DoAuxControl(2, 1, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[2] = true;
            }
        }

        /// <summary>
        /// Same toggle as Aux1 for aux index 3.
        /// </summary>
        private void m_Menu_Aux4_Click(object sender, EventArgs e)
        {
            XTileControl11.Tile tile = m_TileCenter.GetSelectedTile() as XTileControl11.Tile;
            if (m_Menu_Aux4.Checked)
            {
                m_Menu_Aux4.Checked = false;
                DoAuxControl(3, 2, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[3] = false;
            }
            else
            {
                m_Menu_Aux4.Checked = true;
                DoAuxControl(3, 1, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[3] = true;
            }
        }

        /// <summary>
        /// Same toggle as Aux1 for aux index 4.
        /// </summary>
        private void m_Menu_Aux5_Click(object sender, EventArgs e)
        {
            XTileControl11.Tile tile = m_TileCenter.GetSelectedTile() as XTileControl11.Tile;
            if (m_Menu_Aux5.Checked)
            {
                m_Menu_Aux5.Checked = false;
                DoAuxControl(4, 2, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[4] = false;
            }
            else
            {
                m_Menu_Aux5.Checked = true;
                DoAuxControl(4, 1, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[4] = true;
            }
        }

        /// <summary>
        /// Same toggle as Aux1 for aux index 5.
        /// </summary>
        private void m_Menu_Aux6_Click(object sender, EventArgs e)
        {
            XTileControl11.Tile tile = m_TileCenter.GetSelectedTile() as XTileControl11.Tile;
            if (m_Menu_Aux6.Checked)
            {
                m_Menu_Aux6.Checked = false;
                DoAuxControl(5, 2, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[5] = false;
            }
            else
            {
                m_Menu_Aux6.Checked = true;
                DoAuxControl(5, 1, tile.nCamUID);
                tile.Status.m_lstAuxOnOff[5] = true;
            }
        }

        /// <summary>
        /// Sends the clicked item's text as a heater command for the selected tile's camera and
        /// device in a REQ_UI_HEATER_ACTION request tagged with this screen's ID. Nothing is sent
        /// unless the selected tile is exactly a Tile.
        /// </summary>
        private void m_Menu_Heater_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem != null)
            {
                BaseTile tile = m_TileCenter.GetSelectedTile();
                if (tile != null && tile.GetType() == typeof(XTileControl11.Tile))
                {
                    DataStructure.Control.ExtAux2Ctrl req = new DataStructure.Control.ExtAux2Ctrl();
                    req.Uuid = (tile as XTileControl11.Tile).nCamUID;
                    req.ParentUuid = (tile as XTileControl11.Tile).nDeviceUID;
                    req.Command = e.ClickedItem.Text;
                    RequestObj request = new RequestObj(DataStructure.REQ_TYPE.REQ_UI_HEATER_ACTION);
                    request.m_lstData.Add(req);
                    request.m_nScreenID = nScreenID;
                    RequestEx(ref request);
                }
            }
        }

        /// <summary>
        /// This handler and the synchronized playback one below differ only in RequestType; both
        /// send to the combined group with false as the last argument.
        /// </summary>
        private void m_Menu_LivePlayback_Click(object sender, EventArgs e)
        {
            DataStructure.UICommand uiCommand = new DataStructure.UICommand();
            uiCommand.RequestType = DataStructure.UICommandType.UI_OPENMEDIA_CHANGE_MODE;
            UICommandRequest(DataStructure.UIControlType.UI_CONTROL_COMBINED_GROUP, uiCommand, false);
        }

        private void m_Menu_SynchronizedPlayback_Click(object sender, EventArgs e)
        {
            DataStructure.UICommand uiCommand = new DataStructure.UICommand();
            uiCommand.RequestType = DataStructure.UICommandType.UI_TIMESYNCHRONIZED_PLAY;
            UICommandRequest(DataStructure.UIControlType.UI_CONTROL_COMBINED_GROUP, uiCommand, false);
        }

        /// <summary>
        /// Deletes the selected figure on the selected tile; other tile types are ignored.
        /// </summary>
        private void m_Menu_FigureDelete_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile != null && tile.GetType() == typeof(XTileControl11.Tile))
            {
                (tile as XTileControl11.Tile).DelSelectedFigure();
            }
        }

        /// <summary>
        /// Pre-fills the popup with the selected figure's type and event; the initial values
        /// assigned just below are overwritten before use.
        /// </summary>
        private void m_Menu_FigureEvent_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile != null && tile.GetType() == typeof(XTileControl11.Tile))
            {
                XTileControl11.Figure.FIGURE_EVENT_TYPE figEvType = XTileControl11.Figure.FIGURE_EVENT_TYPE.FIGURE_EVENT_REC;
                XTileControl11.Figure.FIGURE_TYPE figType = XTileControl11.Figure.FIGURE_TYPE.FIGURE_NONE;
                figEvType = (tile as XTileControl11.Tile).SelectedFigureEvent;
                figType = (tile as XTileControl11.Tile).SelectedFigureType;
                // The popup returns the chosen event through the out parameter, and the event is
                // applied only when the popup returns true.
                if (DeleShowFigureEventPopup.Invoke(figType, figEvType, out figEvType) == true)
                {
                    (tile as XTileControl11.Tile).SetFigureEvent(figEvType);
                }
            }
        }

        /// <summary>
        /// Opens the time popup prefilled with the figure's current range and applies the returned
        /// start and end only when it returns true.
        /// </summary>
        private void m_Menu_FigureTime_Click(object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile != null && tile.GetType() == typeof(XTileControl11.Tile))
            {
                DataStructure.SYSTEM_TIME startTime = (tile as XTileControl11.Tile).SelectedFigureTimeStart;
                DataStructure.SYSTEM_TIME endTime = (tile as XTileControl11.Tile).SelectedFigureTimeEnd;
                if (DeleShowMaskTimePopup.Invoke(startTime, endTime, out startTime, out endTime) == true)
                {
                    (tile as XTileControl11.Tile).SetFigureTime(startTime, endTime);
                }
            }
        }

        /// <summary>
        /// Each of the four playback profile handlers applies its profile. Only when a Tile
        /// accepted it do they raise DeleOnChangePlaybackProfile, and only when it has subscribers.
        /// These handlers do not update the check marks.
        /// </summary>
        private void m_Menu_Play_Profile_None_Click(object sender, EventArgs e)
        {
            if (SetTilePlayBackProfile(DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_NONE))
            {
                if (DeleOnChangePlaybackProfile != null)
                {
                    DeleOnChangePlaybackProfile(DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_NONE);
                }
            }
        }

        /// <summary>
        /// Same flow as the None handler with TRANSCODER_PROFILE_HIGH.
        /// </summary>
        private void m_Menu_Play_Profile_High_Click(object sender, EventArgs e)
        {
            if (SetTilePlayBackProfile(DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_HIGH))
            {
                if (DeleOnChangePlaybackProfile != null)
                {
                    DeleOnChangePlaybackProfile(DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_HIGH);
                }
            }
        }

        /// <summary>
        /// Same flow as the None handler with TRANSCODER_PROFILE_MID.
        /// </summary>
        private void m_Menu_Play_Profile_Medium_Click(object sender, EventArgs e)
        {
            if (SetTilePlayBackProfile(DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_MID))
            {
                if (DeleOnChangePlaybackProfile != null)
                {
                    DeleOnChangePlaybackProfile(DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_MID);
                }
            }
        }

        /// <summary>
        /// Same flow as the None handler with TRANSCODER_PROFILE_LOW.
        /// </summary>
        private void m_Menu_Play_Profile_Low_Click(object sender, EventArgs e)
        {
            if (SetTilePlayBackProfile(DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_LOW))
            {
                if (DeleOnChangePlaybackProfile != null)
                {
                    DeleOnChangePlaybackProfile(DataStructure.TRANSCODER_PROFILE_TYPE.TRANSCODER_PROFILE_LOW);
                }
            }
        }
    }
}
