/*
 * Operates on the tile collection held by m_TileCenter, mostly on the currently selected tile. It
 * covers speaker and audio selection, opening media into free tiles in auto layout mode, figures,
 * brightness and contrast, motion grids, zoom, recording, and snapshotting the layout. Methods
 * that walk TileList either lock it while iterating or copy it to an array under the lock and then
 * work on the copy, so that longer calls such as media open, recording and event resets run
 * outside the lock. Only tiles whose runtime type is exactly Tile are acted on; other BaseTile
 * kinds are skipped or make the method return early. Many methods end by calling
 * NotifySelectedTileStatus to report the changed tile.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using SDWPF = System.Windows.Media.Imaging;
using SDWPFMedia = System.Windows.Media;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;

using RENSATO.SSM.Libraries.MediaProcessings.DirectXLibrary11;
using RENSATO.SSM.Libraries.MediaProcessings.DirectXLibrary11.XD3D;

using LogLib;
using LogLib.MyLoger;

using TimeSynchronizer;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        #region Public Methods

        #region Tile Methdos

        /// <summary>
        /// Makes the given tile the only speaker. When activating, every other Tile that still has
        /// bSpeaker set is cleared and, unless it is recording, its audio request is dropped. The
        /// target is matched by nTileID and cast to Tile without a type check, so callers must pass
        /// a Tile.
        /// </summary>
        private void SetSpeaker(BaseTile tile, bool bActive)
        {
            lock (m_TileCenter.TileList)
            {
                foreach (BaseTile bTile in m_TileCenter.TileList)
                {
                    // The exact type comparison excludes other BaseTile kinds and any subclass of
                    // Tile.
                    if (bTile.GetType() != typeof(Tile))
                    {
                        continue;
                    }

                    if (tile.nTileID == bTile.nTileID)
                    {
                        ((Tile)tile).bSpeaker = bActive;

                        if (bActive)
                        {
                            // Audio is requested only if the tile has not already asked for it, so
                            // repeated activation sends no duplicate request.
                            if (!((Tile)tile).bAudioReq)
                            {
                                Req_MediaListen((Tile)tile, true);
                            }
                        }
                        else
                        {
                            // A recording tile keeps its audio stream when it stops being the
                            // speaker, because SetRecord_SelectedTile requests audio for recording
                            // on its own.
                            if (((Tile)tile).bAudioReq && !((Tile)tile).bRecord)
                            {
                                Req_MediaListen((Tile)tile, bActive);
                            }
                        }
                    }
                    else
                    {
                        if (bActive && ((Tile)bTile).bSpeaker)
                        {
                            ((Tile)bTile).bSpeaker = false;
                            if (((Tile)bTile).bAudioReq && !((Tile)bTile).bRecord)
                            {
                                Req_MediaListen((Tile)bTile, false);
                            }
                        }
                    }
                }
            }

            // The notification is sent after the list lock has been released.
            NotifySelectedTileStatus(tile, true);
        }

        /// <summary>
        /// Assigns new camera requests in order to Tiles that have no media open. Returns ERR_SYS
        /// when auto layout is off or the list is empty. Otherwise it returns 0, or the last
        /// non-success code from MediaOpenFromTile. The caller's list is changed in place.
        /// </summary>
        public Int32 MediaOpen_FromAutoLayout(
            ref List<MediaReq> lstMedReq, 
            Boolean changeDate = false, 
            Boolean isNoData = false, 
            Boolean isNoRight = false)
        {
            if (m_TileCenter.AutoLayoutMode == false)
            {
                return (Int32)RES_CODE.ERR_SYS;
            }

            if (lstMedReq.Count <= 0)
            {
                return (Int32)RES_CODE.ERR_SYS;
            }

            Int32 nResult = 0;

            List<TileStatus> lstMediaOpenTile = m_TileCenter.GetMediaOpenedTilesStatus();
            if (lstMediaOpenTile.Count > 0)
            {
                // Requests for cameras already shown in some tile are removed from the caller's
                // list, so afterwards it holds only the requests that were actually new.
                lstMedReq.RemoveAll(req => lstMediaOpenTile.Find(tile => { return tile.m_CamUuid == req.Uuid; }) != null);
            }

            // If every requested camera is already open, nothing is done and 0 is returned.
            if (lstMedReq.Count == 0)
            {
                return nResult;
            }

            // nLayoutSize is the number of free rectangles left in the current pattern, and
            // nMedReqCount is the total number of cameras to show. Example: 4 rectangles, 1 open,
            // 5 new requests gives nLayoutSize 3 and nMedReqCount 6.
            int nLayoutSize = m_TileCenter.nLayoutPattern.m_lstTileRect.Count - lstMediaOpenTile.Count;
            int nMedReqCount = lstMediaOpenTile.Count + lstMedReq.Count;

            BaseTile[] arrayTile = null;
            // The list is copied under the lock so MediaOpenFromTile runs without holding it.
            lock (m_TileCenter.TileList)
            {
                arrayTile = m_TileCenter.TileList.ToArray();
            }

            int nIndex = 0;
            foreach (BaseTile tile in arrayTile)
            {
                if (tile.GetType() != typeof(Tile))
                {
                    continue;
                }

                // Post-decrement makes this fire on the (nLayoutSize+1)-th Tile visited, counting
                // every Tile and not only empty ones. With nLayoutSize 3, the fourth Tile triggers
                // RefreshAutoLayoutPattern(6). The counter then goes negative, so the refresh
                // happens at most once.
                if (nLayoutSize-- == 0)
                {
                    m_TileCenter.RefreshAutoLayoutPattern(nMedReqCount);
                }

                // changeDate lets hidden tiles be filled as well as visible ones.
                if ((tile.bVisible || changeDate) && !((Tile)tile).bMediaOpen)
                {
                    List<MediaReq> lstTempMedReq = new List<MediaReq>();
                    lstTempMedReq.Add(lstMedReq[nIndex]);

                    // Each request is passed in its own single-element list, and the entry
                    // MediaOpenFromTile leaves there is written back to the same position in
                    // lstMedReq.
                    Int32 rescode = MediaOpenFromTile((Tile)tile, ref lstTempMedReq, isNoData, isNoRight);
                    if (rescode != (Int32)RES_CODE.SUCCESS)
                    {
                        nResult = rescode;
                    }

                    // nIndex advances only when a tile was actually used for a request.
                    lstMedReq[nIndex++] = lstTempMedReq[0];
                }

                // The loop stops once every request has a tile. If Tiles run out first, the
                // remaining requests stay unopened in the list.
                if (nIndex == lstMedReq.Count)
                {
                    break;
                }
            }

            return nResult;
        }

        /// <summary>
        /// Stores the mode locally, then forwards it to the tile center along with the screen type.
        /// </summary>
        public void SetFigureMode(FIGURE_MODE nFigureMode, FIGURE_SCREEN_TYPE nFigureScreenMode = FIGURE_SCREEN_TYPE.NONE)
        {
            m_nFigureMode = nFigureMode;
            m_TileCenter.SetFigureMode(m_nFigureMode, nFigureScreenMode);
        }

        /// <summary>
        /// Does nothing when no tile is selected or the selection is not a Tile.
        /// </summary>
        public void ResetFigureList_SelectedTile()
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile != null && tile.GetType() == typeof(Tile))
            {
                ((Tile)tile).ResetFigure();
            }
        }

        public void SetFigureList_SelectedTile(List<Figure> lstFigures)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile != null && tile.GetType() == typeof(Tile))
            {
                ((Tile)tile).SetFigureList(lstFigures);
            }
        }

        /// <summary>
        /// Falls back to USER_CAP.NONE when no capability delegate has been assigned.
        /// </summary>
        private USER_CAP GetUserCap(Guid UID)
        {
            if (DeleGetUserCap != null)
            {
                return DeleGetUserCap(UID);
            }

            return USER_CAP.NONE;
        }

        #endregion

        #region MiniMap Tile Methods

        /// <summary>
        /// Reads the bChanged flag of the map tile held by m_TileCenter.
        /// </summary>
        public bool GetSelectedMapChangedStatus()
        {
            return m_TileCenter.GetMapTile().bChanged;
        }
        #endregion

        #region Normal Methods
        /// <summary>
        /// Collects the non-null tiles under the lock, then resets each one outside it, so the
        /// per-tile resets never hold the list lock. The mini map is reset only while
        /// bRenderMiniMap is set.
        /// </summary>
        public void ResetEventStatus()
        {
            if (m_TileCenter != null)
            {
                List<BaseTile> lstTilesBak = new List<BaseTile>();
                lock (m_TileCenter.TileList)
                {
                    if (m_TileCenter.TileList != null && m_TileCenter.TileList.Count > 0)
                    {
                        foreach (BaseTile tile in m_TileCenter.TileList)
                        {
                            if (tile != null)
                            {
                                lstTilesBak.Add(tile);
                            }
                        }
                    }
                }

                foreach (BaseTile tile in lstTilesBak)
                {
                    tile.ResetEventStatus();
                }

                if (bRenderMiniMap && m_TileCenter.MiniMapTile != null)
                {
                    ((BaseTile)m_TileCenter.MiniMapTile).ResetMapEventStatus();
                }
            }
        }

        /// <summary>
        /// The tile center moves the selection according to the controller action. A notification
        /// is sent only when a tile results.
        /// </summary>
        public void SelectTileByJoystic(CONTROLLER_SUBCOMMAND nAction)
        {
            BaseTile tile = m_TileCenter.SelectTileByJoystic(nAction);
            if (tile != null)
            {
                NotifySelectedTileStatus(tile, true);
            }
        }

        /// <summary>
        /// An index with no matching tile leaves the selection unchanged.
        /// </summary>
        public void SelectTileWithTileIndex(int nIndex)
        {
            BaseTile refTile = m_TileCenter.GetTileIndex(nIndex);
            if (refTile == null)
            {
                return;
            }

            m_TileCenter.SelectTile(refTile);
            NotifySelectedTileStatus(refTile, false);
        }

        /// <summary>
        /// Returns null when no Tile is selected; otherwise it returns the tile's status after the
        /// change.
        /// </summary>
        public TileStatus SetBrightness_SelectedTile(int nBrightness)
        {
            BaseTile seltile = m_TileCenter.GetSelectedTile();
            if (seltile == null || seltile.GetType() != typeof(Tile))
            {
                return null;
            }

            ((Tile)seltile).nBrightness = nBrightness;
            return seltile.Status;
        }

        public TileStatus SetContrast_SelectedTile(int nContrast)
        {
            BaseTile seltile = m_TileCenter.GetSelectedTile();
            if (seltile == null || seltile.GetType() != typeof(Tile))
            {
                return null;
            }

            ((Tile)seltile).nContrast = nContrast;
            return seltile.Status;
        }

        /// <summary>
        /// Attaches this screen's OnDecodedVideoFrame handler to the selected Tile so its decoded
        /// frames reach the screen.
        /// </summary>
        public void SetDecodedVideoFrame_SelectedTile()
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

            if (tile.GetType() == typeof(Tile))
            {
                ((Tile)tile).OnDecodedVideoFrame = OnDecodedVideoFrame;
            }
        }

        /// <summary>
        /// Passes the OSD font and icon sizes straight to the tile center.
        /// </summary>
        public void SetOSD_Size(Int32 FontSize, Int32 IconSize)
        {
            m_TileCenter.SetOSD_Size(FontSize, IconSize);
        }

        public void ClearHeatmap_SelectedTile()
        {
            BaseTile seltile = m_TileCenter.GetSelectedTile();
            if (seltile == null || seltile.GetType() != typeof(Tile))
            {
                return;
            }

            ((Tile)seltile).ClearHeatmap();
        }

        /// <summary>
        /// Only toggles display of the grid; the grid data comes from SetMotionGrid_SelectedTile.
        /// </summary>
        public void SetMotionGridStatus_SelectedTile(bool bShow)
        {
            BaseTile seltile = m_TileCenter.GetSelectedTile();
            if (seltile == null || seltile.GetType() != typeof(Tile))
            {
                return;
            }

            ((Tile)seltile).bMotionGrid = bShow;
        }

        /// <summary>
        /// Stores the grid on the selected Tile and also attaches the decoded-frame handler, as
        /// SetDecodedVideoFrame_SelectedTile does.
        /// </summary>
        public void SetMotionGrid_SelectedTile(Int32 nCol, Int32 nRow, Byte[,] ucGrid)
        {
            BaseTile seltile = m_TileCenter.GetSelectedTile();
            if (seltile == null)
            {
                return;
            }

            if (seltile.GetType() != typeof(Tile))
            {
                return;
            }

            ((Tile)seltile).SetMotionGrid(nCol, nRow, ucGrid);
            if (seltile.GetType() == typeof(Tile))
            {
                ((Tile)seltile).OnDecodedVideoFrame = OnDecodedVideoFrame;
            }
        }

        /// <summary>
        /// The ref arguments are left untouched when no Tile is selected, so callers should
        /// initialise them first.
        /// </summary>
        public void GetMotionGrid_SelectedTile(ref Int32 nCol, ref Int32 nRow, ref Byte[,] ucGrid)
        {
            BaseTile seltile = m_TileCenter.GetSelectedTile();
            if (seltile == null)
            {
                return;
            }

            if (seltile.GetType() != typeof(Tile))
            {
                return;
            }

            ((Tile)seltile).GetMotionGrid(ref nCol, ref nRow, ref ucGrid);
        }

        /// <summary>
        /// Finds the first Tile with open media showing the camera and makes it the selected tile.
        /// The previous selection's flag is cleared first, and the notification is sent while the
        /// list lock is still held. Returns null when no tile shows the camera.
        /// </summary>
        private TileStatus FindTile(Guid nCamUID)
        {
            lock (m_TileCenter.TileList)
            {
                foreach (BaseTile tile in m_TileCenter.TileList)
                {
                    if (tile.GetType() != typeof(Tile))
                    {
                        continue;
                    }

                    if (((Tile)tile).bMediaOpen && tile.nCamUID == nCamUID)
                    {
                        BaseTile selTile = m_TileCenter.GetSelectedTile();
                        if (selTile != null)
                        {
                            selTile.bSelected = false;
                        }

                        tile.bSelected = true;

                        NotifySelectedTileStatus(tile, false);

                        return tile.Status;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same match as FindTile, but changes no selection.
        /// </summary>
        private Boolean IsCameraOnTile(Guid nCamUID)
        {
            lock (m_TileCenter.TileList)
            {
                foreach (BaseTile tile in m_TileCenter.TileList)
                {
                    if (tile.GetType() != typeof(Tile))
                    {
                        continue;
                    }

                    if (((Tile)tile).bMediaOpen && tile.nCamUID == nCamUID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies digital zoom to the selected Tile and reports the resulting ratio through
        /// fRatio.
        /// </summary>
        public TileStatus SetDigitalZoom_SelectedTile(bool bActive, bool bRealSize, ref float fRatio)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null)
            {
                return null;
            }

            if (tile.GetType() == typeof(Tile))
            {
                // While fisheye dewarp is on or the tile has no data, zoom is left unchanged and
                // fRatio just reports the current ratio.
                if (((Tile)tile).Status.m_bFishEyeDewarpOn == true ||
                    ((Tile)tile).Status.m_bNoData == true)
                {
                    fRatio = tile.Status.m_fDzRatio;
                    return tile.Status;
                }

                ((Tile)tile).SetDigitalZoom(bActive, bRealSize, ref fRatio);
                NotifySelectedTileStatus(tile, false);

                ((Tile)tile).bAreaZoom = false;
            }

            // The saved cursor is restored on deactivation even when the selected tile is not a
            // Tile.
            if (bActive == false && m_curOld != null)
            {
                this.Cursor = m_curOld;
            }

            return tile.Status;
        }

        public TileStatus SetAreaZoom_SelectedTile(bool bActive)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null || tile.GetType() != typeof(Tile))
            {
                return null;
            }

            ((Tile)tile).bAreaZoom = bActive;
            return tile.Status;
        }

        /// <summary>
        /// Keeps recording to one tile at a time. Other recording Tiles are stopped first,
        /// optionally after user confirmation, before the selected Tile starts or stops. The audio
        /// request and an optional digital signature are set up along the way, and the method
        /// returns the selected tile's status.
        /// </summary>
        public TileStatus SetRecord_SelectedTile(
            bool bRecord,
            String strFilePath,
            String strFileName,
            String strDevName,
            String strCamName,
            String strPassword,
            RECORD_FILE_TYPE nRecType,
            Int32 nDuration,
            Boolean bMsgBox,
            Boolean bAutoRecord = false)
        {
            // Stored before any early return, so even a call that returns null updates the
            // auto-record flag used for logging.
            m_bAutoRecord = bAutoRecord;

            BaseTile seltile = m_TileCenter.GetSelectedTile();
            if (seltile == null || seltile.GetType() != typeof(Tile))
            {
                return null;
            }

            BaseTile[] arrayTile = null;
            lock (m_TileCenter.TileList)
            {
                arrayTile = m_TileCenter.TileList.ToArray();
            }

            foreach (BaseTile tile in arrayTile)
            {
                if (tile.GetType() != typeof(Tile))
                {
                    continue;
                }

                // When starting, the selected tile is skipped. When stopping, it is not skipped,
                // so every recording Tile, including the selected one, is stopped in this loop.
                if (bRecord && seltile.nTileID == tile.nTileID)
                {
                    continue;
                }

                if (((Tile)tile).bRecord == true)
                {
                    if (bMsgBox == true)
                    {
                        if (InvokeShowMessage(MessageBoxIcon.Exclamation,
                        MessageBoxButtons.OKCancel,
                        Language.GetInstance().GetText("IDS_CMS_WARNING"),
                        Language.GetInstance().GetText("IDS_CMS_STOP_MANUAL_RECORD"), true))
                        {
                            // Audio is dropped only if the tile is not the speaker, so speaker
                            // audio survives the stop.
                            if (((Tile)tile).bAudioReq == true && ((Tile)tile).bSpeaker == false)
                            {
                                Req_MediaListen((Tile)tile, false);
                            }

                            ((Tile)tile).MediaRecord(false, "", "", "", "", "", nRecType, nDuration);
                            InsertLogRecordStop(tile);
                        }
                        else
                        {
                            // Cancelling the confirmation aborts the whole call, returns the
                            // status of the tile still recording, and leaves the selected tile
                            // unchanged.
                            return tile.Status;
                        }
                    }
                    else
                    {
                        if (((Tile)tile).bAudioReq == true && ((Tile)tile).bSpeaker == false)
                        {
                            Req_MediaListen((Tile)tile, false);
                        }

                        ((Tile)tile).MediaRecord(false, "", "", "", "", "", nRecType, nDuration);
                        InsertLogRecordStop(tile);
                    }
                }
            }

            if (bRecord)
            {
                if (((Tile)seltile).bAudioReq == false)
                {
                    // Bitmask test on the unit capabilities. Audio is requested for recording only
                    // when the REC_VOICE bit is set.
                    if (((Int64)seltile.Status.m_nUnitCapV2 & (Int64)USER_CAP.REC_VOICE) == (Int64)USER_CAP.REC_VOICE)
                    {
                        Req_MediaListen((Tile)seltile, true);
                    }
                }
            }
            else
            {
                if (((Tile)seltile).bAudioReq == true && ((Tile)seltile).bSpeaker == false)
                {
                    Req_MediaListen((Tile)seltile, false);
                }
            }

            if (bRecord && m_Params.UserDigitalSigniture == true)
            {
                if (Req_DigitalSigniture() == RES_CODE.SUCCESS)
                {
                    // The certificate is expected as SSMCert.pfx in the directory returned by
                    // CommUtil.GetDBPath, and it is set only when the signature request succeeds.
                    String strCertPath = CommUtil.GetDBPath();
                    strCertPath += @"\SSMCert.pfx";

                    ((Tile)seltile).SetDigitalSignitureInfo(m_strPassword, strCertPath);
                }
            }

            ((Tile)seltile).MediaRecord(bRecord, strFilePath, strFileName, strDevName, strCamName, strPassword, nRecType, nDuration);
            // A manual-record log entry is written only for user-started recordings, not automatic
            // ones, and only on start.
            if (m_bAutoRecord == false)
            {
                if (bRecord)
                {
                    Req_LogInsert(((Tile)seltile).nDeviceUID, seltile.nCamUID, ((Tile)seltile).tRecTime, LOG_TYPE.LOG_CAM_MANUAL_REC);
                }
            }

            return seltile.Status;
        }

        /// <summary>
        /// Stops recording on the record tile when the disconnected objects include a Recorder
        /// whose Uuid matches the tile's device. Unlike the manual stop, audio is dropped here even
        /// if the tile is the speaker.
        /// </summary>
        private void SetRecordOffDisconnectedDevice(List<BaseObj> lstEvtObj)
        {
            BaseTile recTile = m_TileCenter.GetRecordTile();
            if (recTile != null && recTile.GetType() == typeof(Tile))
            {
                // Entries that are not Recorders make the predicate return false, so only
                // recorders are compared.
                Recorder recdev = (Recorder)lstEvtObj.Find(list => { return (list.GetType() == typeof(Recorder)) ? ((Recorder)list).Uuid == ((Tile)recTile).nDeviceUID : false; });
                if (recdev != null)
                {
                    ShowRecordOffMessage();
                    if (((Tile)recTile).bAudioReq == true)
                    {
                        Req_MediaListen((Tile)recTile, false);
                    }

                    ((Tile)recTile).MediaRecord(false, "", "", "", "", "", RECORD_FILE_TYPE.HSV, 0);
                    InsertLogRecordStop(recTile);
                }
            }
        }

        /// <summary>
        /// Asks for recording on the device side through ReqDeviceRecord instead of local
        /// MediaRecord.
        /// </summary>
        private TileStatus SetDeviceRecordSelectedTile(bool bRecord)
        {
            BaseTile seltile = m_TileCenter.GetSelectedTile();
            if (seltile == null || seltile.GetType() != typeof(Tile))
            {
                return null;
            }

            ReqDeviceRecord((Tile)seltile, bRecord);

            return seltile.Status;
        }

        /// <summary>
        /// Builds a Layout snapshot of the current pattern and the cameras and profiles in each
        /// Tile slot. When m_TileCenter is null, an empty Layout is returned.
        /// </summary>
        public Layout GetLayout()
        {
            Layout layout = new Layout();
            if (m_TileCenter == null)
            {
                return layout;
            }

            if (m_Params.ScreenMode == SCREEN_MODE.STANDALONE ||
                m_Params.ScreenMode == SCREEN_MODE.STANDALONE_MASTER ||
                m_Params.ScreenMode == SCREEN_MODE.VOD_SPLIT)
            {
                // The layout id is kept only in standalone, standalone master and VOD split modes.
                layout.Uuid = m_nLayoutUID;
            }

            layout.m_nScreenID = m_nScreenID;
            layout.m_nScreenMode = m_Params.ScreenMode;
            layout.TilePatternData = m_TileCenter.nLayoutPattern;
            layout.Name = String.Format("Last Environment : ScreenID({0})", m_nScreenID);

            List<BaseTile> lstTiles = m_TileCenter.TileList;
            lock (lstTiles)
            {
                int nIndex = 0;
                // The loop is bounded by both the tile count and the array length. i counts every
                // tile while nIndex counts only Tiles. Example: tiles [Tile, MapTile, Tile] with
                // arrays of length 2 store only the first Tile in slot 0.
                for (int i = 0; i < lstTiles.Count && i < layout.m_lstCamGUID.Length; i++)
                {
                    if (lstTiles[i].GetType() != typeof(Tile))
                    {
                        continue;
                    }

                    // Empty or hidden Tiles still take a slot, holding Guid.Empty and profile 0,
                    // so slot positions follow the tile order.
                    if (((Tile)lstTiles[i]).bMediaOpen && ((Tile)lstTiles[i]).bHide == false)
                    {
                        layout.m_lstCamGUID[nIndex] = ((Tile)lstTiles[i]).nCamUID;

                        // The current profile is saved only when the tile asks for it; otherwise
                        // the slot gets 0.
                        if (((Tile)lstTiles[i]).bSaveProfile)
                        {
                            layout.m_lstProfileID[nIndex] = ((Tile)lstTiles[i]).nCurProfile;
                        }
                        else
                        {
                            layout.m_lstProfileID[nIndex] = 0;
                        }
                    }
                    else
                    {
                        layout.m_lstCamGUID[nIndex] = Guid.Empty;
                        layout.m_lstProfileID[nIndex] = 0;
                    }

                    nIndex++;
                }
            }

            return layout;
        }
        #endregion
        #endregion
    }
}
