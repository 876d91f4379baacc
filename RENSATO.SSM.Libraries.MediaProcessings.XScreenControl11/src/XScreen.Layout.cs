/*
 * Applies saved layouts and tile patterns to the video screen and exposes controls that act on the
 * selected tile. SetLayout holds rendering and works on a copy of the tile list. It then closes or
 * keeps media per tile, calls SetLayoutPattern to rearrange tiles, and reopens cameras from the
 * layout's camera and profile arrays. It loads map tiles before resuming the display.
 * SetLayoutPattern switches m_Params.ScreenMode, asks m_TileCenter which tiles to open or close,
 * and drives TileMediaControl after rendering resumes. Most selected-tile helpers act only when
 * the selection's exact runtime type is Tile, so map tiles and subclasses are ignored, and loops
 * over m_TileCenter.TileList run under a lock on that list.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11.Structure;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using LogLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows;
using TimeSynchronizer;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{

    public partial class XScreen : MediatorParticipant
    {
        /// <summary>
        /// Rebuilds the screen from a saved layout. The layout's m_lstCamGUID and m_lstProfileID
        /// slots map to video tiles in list order, because the slot counter advances only for
        /// non-map tiles. For example, with tiles [MapTile, Tile A, Tile B], A uses slot 0 and B
        /// uses slot 1.
        /// </summary>
        public void SetLayout(Layout layout)
        {
            // Leaves everything unchanged when there is no graphics object or rendering is held or
            // disabled.
            if (this.m_DxGraphics == null || this.m_DxGraphics.m_DxState == DxGraphicsState.RENDER_HOLD_REQ || this.m_DxGraphics.m_DxState == DxGraphicsState.RENDER_LESS)
            {
                return;
            }

            // Logs the layout identity, mode and every camera slot before anything changes.
            LogManager.OutputDebugString(LogLevel.LogDebug_2, this, "[XScreenCtrl / SetLayout()]");
            LogManager.OutputDebugString(LogLevel.LogDebug_2, this, "Layout UID: " + layout.Uuid.ToString());
            LogManager.OutputDebugString(LogLevel.LogDebug_2, this, "Layout ScreenMode: " + layout.m_nScreenMode.ToString());
            for (int i = 0; i < layout.m_lstCamGUID.Length; i++)
            {
                LogManager.OutputDebugString(LogLevel.LogDebug_2, this, "Layout CamIndex: " + i + " / Layout CamUID: " + layout.m_lstCamGUID[i].ToString());
            }
            try
            {
                // Freezes rendering while tiles are reshuffled. Both the normal path and the catch
                // block call ResumeDisplay, so an exception does not leave the screen frozen.
                this.m_DxGraphics.HoldDisplay();
                this.bRenderMiniMap = false;
                m_nLayoutUID = layout.Uuid;

                // Copies the tile list under its lock, so later media requests iterate a stable
                // snapshot without holding the lock.
                BaseTile[] TileList = null;
                lock (m_TileCenter.TileList)
                {
                    TileList = new BaseTile[m_TileCenter.TileList.Count];
                    m_TileCenter.TileList.CopyTo(TileList);
                }

                // The minimap is switched off for every screen mode before the mode-specific work.
                SetMiniMap(false, Guid.Empty);
                // Single view works in two passes over the snapshot: first close or keep media,
                // then apply the pattern and open the cameras that are still missing.
                if (layout.m_nScreenMode == SCREEN_MODE.SINGLE_VIEW)
                {
                    int index = 0;
                    bool bSelectTile_isNull = false;
                    for (int i = 0; i < TileList.Length; i++)
                    {
                        BaseTile tile = TileList[i];
                        // Uses an exact type check; created map tiles are disposed because single
                        // view shows no map.
                        if (tile.GetType() == typeof(MapTile))
                        {
                            if (((MapTile)tile).m_bMapCreated)
                            {
                                this.DisposeMapTile((MapTile)tile);
                            }
                        }
                        else
                        {
                            (tile as Tile).bHide = false;

                            // A tile already showing the layout's camera for its slot keeps its
                            // stream. A different camera is closed with the first flag true, and
                            // an empty slot is closed with it false.
                            if ((tile as Tile).bMediaOpen == true)
                            {
                                if (layout.m_lstCamGUID[index] != Guid.Empty)
                                {
                                    if (layout.m_lstCamGUID[index] != (tile as Tile).nCamUID)
                                    {
                                        this.Req_MediaClose((tile as Tile), true, false, false);
                                    }
                                }
                                else
                                {
                                    this.Req_MediaClose((tile as Tile), false, false, false);
                                }
                            }
                            // Only video tiles consume a layout slot.
                            index++;
                        }
                    }
                    // Restarts slot numbering for the opening pass.
                    index = 0;
                    // Blocks the calling thread for 100 ms between the close requests and the
                    // pattern change.
                    Thread.Sleep(100);
                    // In this branch the last argument evaluates to false, so the pattern is
                    // applied without an automatic profile change. The display is not held again
                    // because it is already held above.
                    this.SetLayoutPattern(layout.m_nScreenMode, layout.TilePatternData, false, (layout.m_nScreenMode == SCREEN_MODE.SINGLE_VIEW ? 0 : 1) == 1 ? true : false);
                    // Records the single-view mode as the current screen mode.
                    this.m_Params.ScreenMode = layout.m_nScreenMode;

                    bSelectTile_isNull = false;
                    for (int i = 0; i < TileList.Length; i++)
                    {
                        BaseTile tile = TileList[i];
                        int ret = 0;
                        if (tile.GetType() != typeof(MapTile))
                        {
                            // Empty slots leave the tile closed but still consume a slot index
                            // below.
                            if (layout.m_lstCamGUID[index] != Guid.Empty)
                            {
                                // Opens the slot's camera only when the tile is closed or marked
                                // fake-closed. The recorder is found through GetParentUuid, and
                                // bSaveProfile becomes true only for a positive profile id.
                                if ((tile as Tile).bMediaOpen == false || tile.Status.m_bFakeMediaClosed == true)
                                {
                                    if ((tile as Tile).bMediaOpen == false || tile.Status.m_bFakeMediaClosed == true)
                                    {
                                        ret = this.Req_MediaOpen(tile as Tile, m_DataCenter.GetParentUuid(layout.m_lstCamGUID[index]), layout.m_lstCamGUID[index], STREAM_TYPE.AV,
                                                                 SYSTEM_TIME.Now, null, -1, false, Guid.Empty, layout.m_lstProfileID[index], 0, false);
                                    }
                                    else
                                    {
                                        DataStructure.Channels.Camera camera = m_DataCenter.GetChannel(tile.nCamUID) as DataStructure.Channels.Camera;
                                        if (camera != null)
                                        {
                                            this.AutoProfileChange(tile as Tile, camera); // profile change
                                        }
                                    }
                                    (tile as Tile).bSaveProfile = layout.m_lstProfileID[index] > 0 ? true : false;
                                }
                            }
                            // On a memory-full result, VMD viewers report the camera back and
                            // other viewers see a warning. Both paths break the loop, so no later
                            // tile is opened or checked for selection.
                            if ((int)ErrorCode.IDS_CMS_SYSTEM_MEMORY_FULL == ret)
                            {
                                if (this.m_nViewerType == MAN_TYPE.MAN_VMD)
                                {
                                    this.Req_VMD_CameraResult(tile.nTileID, Guid.Empty, layout.m_lstCamGUID[index]);
                                    break;
                                }
                                else
                                {
                                    // Converts literal backslash-n sequences in the localized text
                                    // into real line breaks.
                                    this.MessageBoxSingleton(Language.GetInstance().GetText("IDS_CMS_WARNING"), Language.GetInstance().GetText("IDS_CMS_SYSTEM_MEMORY_FULL_WARNING").Replace(@"\n", "\n"), "ERR_SYSTEM_MEMORY_FULL");
                                    break;
                                }
                            }

                            // Advances the slot after the memory check, keeping tile and slot
                            // aligned.
                            index++;
                            // The flag becomes true once any selected video tile has been
                            // reported.
                            if (tile.bSelected == true)
                            {
                                this.NotifySelectedTileStatus(tile);
                                bSelectTile_isNull = true;
                            }
                        }
                    }
                    // When no selected video tile was found and the snapshot holds more than two
                    // tiles, the tile at position 1 is selected. For example, with four unselected
                    // tiles, TileList[1] becomes selected and is announced.
                    if (!bSelectTile_isNull && TileList.Length > 2)
                    {
                        TileList[1].bSelected = true;
                        this.NotifySelectedTileStatus(TileList[1]);
                    }
                }
                else if (layout.m_nScreenMode == SCREEN_MODE.LAYOUT_VIEW)
                {
                    // Layout view marks map tiles as loading and closes every open video stream,
                    // whatever camera it shows, before reopening from the layout.
                    foreach (BaseTile tile in TileList)
                    {
                        if (tile.GetType() == typeof(MapTile))
                        {
                            ((MapTile)tile).bNowLoadRender = true;
                        }
                        else
                        {
                            (tile as Tile).bHide = false;

                            if ((tile as Tile).bMediaOpen == true)
                            {
                                this.Req_MediaClose((tile as Tile), false, false, false);
                            }
                        }
                    }
                    // Applies the new pattern with an automatic profile change; the display is
                    // already held, so no hold is requested.
                    this.SetLayoutPattern(layout.m_nScreenMode, layout.TilePatternData, false, true);
                    // Records the layout-view mode as the current screen mode.
                    this.m_Params.ScreenMode = layout.m_nScreenMode;

                    int index = 0;
                    bool bSelectTile_isNull = false;
                    for (int i = 0; i < TileList.Length; i++)
                    {
                        BaseTile tile = TileList[i];
                        // Each map tile is created if needed, loaded from the layout and given its
                        // event status. Its loading mark from the first pass is then cleared.
                        if (tile.GetType() == typeof(MapTile))
                        {
                            if (((MapTile)tile).m_bMapCreated == false)
                            {
                                CreateMapTile((MapTile)tile);
                            }
                            ((MapTile)tile).LoadMapFile(layout);
                            this.SetMapEventStatus((MapTile)tile);
                            ((MapTile)tile).bNowLoadRender = false;
                        }
                        else
                        {
                            // Only tiles with bLocated set request media. Every video tile still
                            // advances the slot at the end, so slots follow list position rather
                            // than located tiles.
                            if (tile.bLocated == true)
                            {
                                int ret = 0;
                                if (layout.m_lstCamGUID[index] != Guid.Empty)
                                {
                                    // The camera's parent uuid is passed as the recorder for the
                                    // open request.
                                    Guid recorderUid = m_DataCenter.GetParentUuid(layout.m_lstCamGUID[index]);
                                    ret = this.Req_MediaOpen(tile as Tile,
                                                             recorderUid, layout.m_lstCamGUID[index], STREAM_TYPE.AV,
                                                             SYSTEM_TIME.Now, null, -1, false, Guid.Empty, layout.m_lstProfileID[index], 0, false);
                                    (tile as Tile).bSaveProfile = layout.m_lstProfileID[index] > 0 ? true : false;
                                }
                                // Unlike single view, a memory-full result here does not stop the
                                // loop, so later tiles still try to open.
                                if ((int)ErrorCode.IDS_CMS_SYSTEM_MEMORY_FULL == ret)
                                {
                                    if (this.m_nViewerType == MAN_TYPE.MAN_VMD)
                                    {
                                        this.Req_VMD_CameraResult(tile as Tile);
                                    }
                                    else
                                    {
                                        this.MessageBoxSingleton(Language.GetInstance().GetText("IDS_CMS_WARNING"), Language.GetInstance().GetText("IDS_CMS_SYSTEM_MEMORY_FULL_WARNING").Replace(@"\n", "\n"), "ERR_SYSTEM_MEMORY_FULL");
                                    }
                                }
                            }
                            // Reports a selected tile whether or not it was located.
                            if (tile.bSelected == true)
                            {
                                this.NotifySelectedTileStatus(tile);
                                bSelectTile_isNull = true;
                            }
                            index++;
                        }
                    }
                    // Same fallback selection of TileList[1] as in single view.
                    if (!bSelectTile_isNull && TileList.Length > 2)
                    {
                        TileList[1].bSelected = true;
                        this.NotifySelectedTileStatus(TileList[1]);
                    }
                }
                else if (layout.m_nScreenMode == SCREEN_MODE.FREESTYLE_VIEW || layout.m_nScreenMode == SCREEN_MODE.PANORAMA_FREESTYLE_VIEW)
                {
                    // Freestyle modes clear media the same way, but only the one map tile from
                    // GetMapTile gets layout data.
                    foreach (BaseTile tile in TileList)
                    {
                        if (tile.GetType() == typeof(MapTile))
                        {
                            ((MapTile)tile).bNowLoadRender = true;
                        }
                        else
                        {
                            (tile as Tile).bHide = false;

                            if ((tile as Tile).bMediaOpen == true)
                            {
                                this.Req_MediaClose((tile as Tile), false, false, false);
                            }
                        }
                    }
                    this.SetLayoutPattern(layout.m_nScreenMode, layout.TilePatternData, false, true);
                    this.m_Params.ScreenMode = layout.m_nScreenMode;

                    // Without a map tile, no map or panorama setup happens.
                    MapTile mapTile = this.m_TileCenter.GetMapTile();
                    if (null != mapTile)
                    {
                        if (mapTile.m_bMapCreated == false)
                        {
                            CreateMapTile(mapTile);
                        }
                        // The panorama type and panorama video tile are set before the map file
                        // loads, and only in panorama freestyle mode with panorama info present.
                        if (layout.m_PanoramaInfo != null && layout.m_nScreenMode == SCREEN_MODE.PANORAMA_FREESTYLE_VIEW)
                        {
                            mapTile.nMapType = MAP_TYPE.PANORAMA;
                            SetPanoramaLayoutVideoTile(layout.m_PanoramaInfo.m_nPanoramaCamGUID);
                        }

                        mapTile.LoadMapFile(layout);
                        SetMapEventStatus(mapTile);
                        // Places the freestyle tiles on the map after its file and event status
                        // are loaded.
                        SetMapFreeStyleLayout(mapTile, layout);
                        mapTile.bNowLoadRender = false;

                        // The map tile takes the selection only when nothing else is selected.
                        if (null == this.m_TileCenter.GetSelectedTile())
                        {
                            mapTile.bSelected = true;
                        }
                    }
                }

                // Parent, sibling and child map links are refreshed for layout and plain freestyle
                // views, and only for a layout with a non-empty uuid.
                if (layout.m_nScreenMode == SCREEN_MODE.LAYOUT_VIEW || layout.m_nScreenMode == SCREEN_MODE.FREESTYLE_VIEW)
                {
                    if (layout.Uuid != Guid.Empty)
                    {
                        List<Guid> listSibling = GetSiblingMaps(layout);
                        List<Guid> listChild = new List<Guid>();
                        // GetChildMaps fills the list passed to it.
                        GetChildMaps(layout.Uuid, listChild);
                        SetParentAndSiblingAndChildMaps(layout.ParentUuid, listSibling, listChild);
                    }
                }

                this.m_DxGraphics.ResumeDisplay();
            }
            catch (Exception e)
            {
                // Logs the exception and resumes the display; the layout may be only partly
                // applied.
                LogManager.OutputDebugString(LogLevel.LogError, this, "[EXCEPTION] XScreen.SetLayout() : " + e.Message + "\n" + e.StackTrace);
                this.m_DxGraphics.ResumeDisplay();
            }
        }

        /// <summary>
        /// Uses the pattern's own screen mode, holds the display and requests an automatic profile
        /// change.
        /// </summary>
        public void SetLayoutPattern(TilePatternData patternData)
        {
            this.SetLayoutPattern(patternData.ScreenMode, patternData, true, true);
        }
        /// <summary>
        /// Same as above but with a caller-chosen screen mode.
        /// </summary>
        public void SetLayoutPattern(SCREEN_MODE nScreenMode, TilePatternData patternData)
        {
            this.SetLayoutPattern(nScreenMode, patternData, true, true);
        }

        /// <summary>
        /// Sets the renderer's mode first, then changes m_Params.ScreenMode only on a real change.
        /// Moving between the freestyle modes and layout or single view closes all tile media
        /// first. Single view going to freestyle closes nothing. For example, LAYOUT_VIEW to
        /// FREESTYLE_VIEW calls MediaClose_AllTiles(false) and then stores FREESTYLE_VIEW.
        /// </summary>
        private void SetLayoutPattern(SCREEN_MODE nScreenMode, TilePatternData patternData, bool bHold, bool bAutoProfileChange = true)
        {
            this.m_DxGraphics.nScreenMode = nScreenMode;

            if (bHold)
                this.m_DxGraphics.HoldDisplay();

            if (this.m_Params.ScreenMode != nScreenMode)
            {
                switch (nScreenMode)
                {
                    case SCREEN_MODE.SINGLE_VIEW:
                    case SCREEN_MODE.LAYOUT_VIEW:
                        if (this.m_Params.ScreenMode == SCREEN_MODE.FREESTYLE_VIEW || this.m_Params.ScreenMode == SCREEN_MODE.PANORAMA_FREESTYLE_VIEW)
                        {
                            if (nScreenMode == SCREEN_MODE.SINGLE_VIEW || nScreenMode == SCREEN_MODE.LAYOUT_VIEW)
                            {
                                this.MediaClose_AllTiles(false);
                            }
                        }
                        this.m_Params.ScreenMode = nScreenMode;
                        break;
                    case SCREEN_MODE.FREESTYLE_VIEW:
                    case SCREEN_MODE.PANORAMA_FREESTYLE_VIEW:
                        {
                            if (this.m_Params.ScreenMode == SCREEN_MODE.LAYOUT_VIEW)
                            {
                                this.MediaClose_AllTiles(false);
                            }
                            this.m_Params.ScreenMode = nScreenMode;
                        }
                        break;
                }
            }

            // Local lists that the tile center fills by reference with the tiles whose media
            // should start or stop under the new pattern.
            List<Tile> m_ListOpenTiles = new List<Tile>();
            List<Tile> m_ListCloseTiles = new List<Tile>();
            m_TileCenter.SetLayoutPatternAndGetControlTiles(nScreenMode, patternData, ref m_ListOpenTiles, ref m_ListCloseTiles, false);

            // Selection is re-evaluated after tiles move.
            this.SetSelectTileFromSetLayoutpattern();

            // Rendering resumes before the media requests, so when bHold is false the caller's own
            // hold still covers them.
            if (bHold) this.m_DxGraphics.ResumeDisplay();

            // Starts media on tiles the new pattern requires, then stops media on tiles it drops.
            if (m_ListOpenTiles.Count() > 0)
            {
                foreach (Tile tile in m_ListOpenTiles)
                {
                    this.TileMediaControl(tile, true);
                }
            }
            if (m_ListCloseTiles.Count() > 0)
            {
                foreach (Tile tile in m_ListCloseTiles)
                {
                    this.TileMediaControl(tile, false);
                }
            }

            // The profile change runs last, after all opens and closes were requested.
            if(bAutoProfileChange)
                this.AutoProfileChange();
        }

        public bool GetAutoLayoutMode()
        {
            return m_TileCenter.AutoLayoutMode;
        }


        /// <summary>
        /// Acts only on an actual change, then rebuilds the automatic pattern for the current count
        /// of media-opened tiles.
        /// </summary>
        public void SetAutoLayoutMode(bool bStart)
        {
            if (this.m_TileCenter.AutoLayoutMode != bStart)
            {
                this.m_TileCenter.AutoLayoutMode = bStart;

                m_TileCenter.RefreshAutoLayoutPattern(GetMediaOpenedTilesStatus().Count);
            }
        }

        public List<TileStatus> GetMediaOpenedTilesStatus()
        {
            return this.m_TileCenter.GetMediaOpenedTilesStatus();
        }

        /// <summary>
        /// Returns null when nothing is selected; a selected map tile's status is returned as well.
        /// </summary>
        public TileStatus GetSelectedTileStatus()
        {
            BaseTile sel = this.m_TileCenter.GetSelectedTile();

            if (sel == null)
            {
                return null;
            }

            return sel.Status;
        }
        /// <summary>
        /// Returns the selected tile of any type, or null.
        /// </summary>
        public BaseTile GetSelectedTile()
        {
            BaseTile sel = this.m_TileCenter.GetSelectedTile();
            if (sel == null)
            {
                return null;
            }

            return sel;
        }

        /// <summary>
        /// Applies only when the selection is exactly a Tile; otherwise nothing happens.
        /// </summary>
        public void SetHeatmap_SelectedTile(int col, int raw, Color[,] ColorArray)
        {
            BaseTile sel = this.m_TileCenter.GetSelectedTile();

            if (sel == null)
            {
                return;
            }
            else if (sel.GetType() != typeof(Tile))
            {
                return;
            }

            (sel as Tile).SetHeatmap(col, raw, ColorArray);
        }

        /// <summary>
        /// Returns null without changes unless the selection is exactly a Tile.
        /// </summary>
        public TileStatus SetSpeakerVolume_SelectedTile(int nVolume)
        {
            BaseTile sel = this.m_TileCenter.GetSelectedTile();
            if (sel == null)
            {
                return null;
            }
            else if (sel.GetType() != typeof(Tile))
            {
                return null;
            }

            (sel as Tile).nVolume = nVolume;

            return sel.Status;
        }

        /// <summary>
        /// Makes the speaker exclusive under the tile-list lock. The selected tile's flag is set
        /// and audio is requested if not already requested. Any other tile with its speaker on
        /// loses it and stops audio. Turning off stops the audio stream only if the tile is not
        /// recording. Returning null from inside the lock releases it and skips the notification.
        /// </summary>
        public TileStatus SetSpeaker_SelectedTile(bool bActive)
        {
            BaseTile tile = null;
            lock (this.m_TileCenter.TileList)
            {
                tile = this.m_TileCenter.GetSelectedTile();

                if (tile == null)
                {
                    return null;
                }
                else if (tile.GetType() != typeof(Tile))
                {
                    return null;
                }

                // Map tiles are skipped before any cast to Tile.
                foreach (BaseTile item in this.m_TileCenter.TileList)
                {
                    if (item.GetType() != typeof(Tile))
                    {
                        continue;
                    }
                    // The selected tile is matched by tile id within the live list.
                    if (tile.nTileID == item.nTileID)
                    {
                        (tile as Tile).bSpeaker = bActive;

                        if (bActive)
                        {
                            if ((tile as Tile).bAudioReq == false)
                            {
                                this.Req_MediaListen(tile as Tile, true);
                            }
                        }
                        else
                        {
                            // A recording tile keeps its audio stream even with the speaker off.
                            if ((tile as Tile).bAudioReq == true && (tile as Tile).bRecord == false)
                            {
                                this.Req_MediaListen(tile as Tile, bActive);
                            }
                        }
                    }
                    else
                    {
                        if ((item as Tile).bSpeaker)
                        {
                            (item as Tile).bSpeaker = false;
                            if ((item as Tile).bAudioReq == true)
                            {
                                if ((item as Tile).bRecord == false)
                                {
                                    this.Req_MediaListen(item as Tile, false);
                                }
                            }
                        }
                    }
                }
            }

            // Notification is sent after the lock is released.
            this.NotifySelectedTileStatus(tile, true);

            return tile.Status;
        }

        /// <summary>
        /// Finds a recorder among the event objects whose uuid equals the mic/speaker tile's device
        /// uid. If one is found, it shows the off message and clears mic, speaker and audio flags
        /// locally, without issuing listen or talk requests.
        /// </summary>
        private void SetMicSpeakerOffDisconnectedDevice(List<BaseObj> lstEvtObj)
        {
            BaseTile micSpeakerTile = this.m_TileCenter.GetMicSpeakerTile();
            if (micSpeakerTile != null && micSpeakerTile.GetType() == typeof(Tile))
            {
                Recorder rec = lstEvtObj.Find(list => list.GetType() == typeof(Recorder) ? ((Recorder)list).Uuid == ((Tile)micSpeakerTile).nDeviceUID : false) as Recorder;

                if (rec != null)
                {
                    ShowMicSpeakerOFFMessage();

                    ((Tile)micSpeakerTile).bMic = false;
                    ((Tile)micSpeakerTile).bSpeaker = false;
                    ((Tile)micSpeakerTile).bAudioReq = false;
                }
            }
        }

        /// <summary>
        /// Toggles talk on the selected Tile by sending the inverse of its current bMic; returns
        /// null when there is no such tile.
        /// </summary>
        public TileStatus SetMicSelectedTile(bool bActive)
        {
            BaseTile sel = this.m_TileCenter.GetSelectedTile();
            if (sel == null)
            {
                return null;
            }
            else if (sel.GetType() != typeof(Tile))
            {
                return null;
            }

            this.Req_MediaTalk((sel as Tile), !(sel as Tile).bMic);

            return sel.Status;
        }

        /// <summary>
        /// When activating, it collects other tiles with the mic on while holding the lock. After
        /// the lock is released it toggles each collected tile, which turns it off, and then
        /// toggles the given tile. When not activating, only the given tile is toggled.
        /// </summary>
        private void SetMic(BaseTile tile, bool bActive)
        {
            List<BaseTile> micTile = new List<BaseTile>();
            lock (this.m_TileCenter.TileList)
            {
                if (bActive)
                {
                    foreach (BaseTile item in this.m_TileCenter.TileList)
                    {
                        if (item.GetType() != typeof(Tile))
                        {
                            continue;
                        }
                        if (tile.nTileID != item.nTileID)
                        {
                            if ((item as Tile).bMic)
                            {
                                micTile.Add(item);
                            }
                        }
                    }
                }
            }

            foreach (BaseTile item in micTile)
            {
                this.Req_MediaTalk((item as Tile), !(item as Tile).bMic);
            }

            this.Req_MediaTalk(tile as Tile, !(tile as Tile).bMic);
        }

        /// <summary>
        /// Sets the OSD flag on every plain Tile, skipping map tiles.
        /// </summary>
        public void SetOSD_AllTiles(bool bOSD)
        {
            lock (this.m_TileCenter.TileList)
            {
                foreach (BaseTile item in this.m_TileCenter.TileList)
                {
                    if (item.GetType() != typeof(Tile))
                    {
                        continue;
                    }
                    (item as Tile).bOSD = bOSD;
                }
            }
        }

        public TileStatus GetTileStatusFromCamUID(Guid nCamUID)
        {
            return this.m_TileCenter.GetTileStatus(nCamUID);
        }

        /// <summary>
        /// The tile center copy is updated only when the tile center exists.
        /// </summary>
        public void SetSequence(bool bSequence)
        {
            this.m_bSequence = bSequence;

            if (this.m_TileCenter != null)
                this.m_TileCenter.m_bSequenceMode = bSequence;
        }

        /// <summary>
        /// Leaves the ref values unchanged when nothing is selected, the selection is not a Tile or
        /// fisheye dewarping is off; any exception is logged and swallowed.
        /// </summary>
        public void GetFisheyePtzValue(ref float fisheyePan, ref float fisheyeTilt, ref float fisheyeZoom)
        {
            try
            {
                BaseTile tile = this.m_TileCenter.GetSelectedTile();
                if (tile == null) return;
                else if (tile.GetType() != typeof(Tile)) return;

                if ((tile as Tile).EnableFisheye)
                {
                    (tile as Tile).m_ImageProcessor.GetDewarpPtzPosition(ref fisheyePan, ref fisheyeTilt, ref fisheyeZoom);
                }
            }
            catch (Exception e)
            {
                LogManager.OutputDebugString(LogLevel.LogError, this, "[EXCEPTION] XScreen.GetFisheyePtzValue() : " + e.Message + "\n" + e.StackTrace);
            }
        }

        public void SetFisheyePreset(PtzCtrl fisheyePtzCtrl)
        {
            BaseTile tile = this.m_TileCenter.GetSelectedTile();
            if (tile == null) return;
            else if (tile.GetType() != typeof(Tile)) return;
            // 선택된 타일이 해당 FishEye가 아니면 나감
            if (tile.nCamUID != fisheyePtzCtrl.Uuid) return;
            // Presets are applied only in the single-picture dewarp modes listed below; any other
            // mode returns without change.
            DEWARP_VIEWMODE_TYPE dewarpType = (tile as Tile).m_ImageProcessor.DewarpViewMode;
            if ((dewarpType != DEWARP_VIEWMODE_TYPE.VIEWMODE_TYPE_1P)
                && (dewarpType != DEWARP_VIEWMODE_TYPE.VIEWMODE_TYPE_1P_IMAGE)
                && (dewarpType != DEWARP_VIEWMODE_TYPE.VIEWMODE_TYPE_1P_PANORAM)
                && (dewarpType != DEWARP_VIEWMODE_TYPE.VIEWMODE_TYPE_1P_ZOOM)
                && (dewarpType != DEWARP_VIEWMODE_TYPE.VIEWMODE_TYPE_1P_ZOOM_DPTZ)
                && dewarpType != DEWARP_VIEWMODE_TYPE.VIEWMODE_TYPE_1P_ZOOM_DPTZ_PANORAMA_RATIO_1)
            {
                return;
            }
            (tile as Tile).m_ImageProcessor.SetDewarpPtzPosition(fisheyePtzCtrl.m_fPan, fisheyePtzCtrl.m_fTilt, fisheyePtzCtrl.m_fZoom);
        }
    }
}
