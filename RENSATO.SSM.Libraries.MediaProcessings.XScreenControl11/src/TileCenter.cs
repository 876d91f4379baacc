/*
 * Keeps one ordered, lock-guarded list of tiles and drives their layout, selection, full-screen
 * switching and per-frame rendering. The list holds camera tiles (exact type Tile), map tiles
 * (exact type MapTile) and other BaseTile kinds. List order matters: layout gives each index its
 * grid cell, and selection, drag-insert and swap all read or change that order. Most methods run
 * under the list's own lock, while the long per-tile passes copy the list to an array first and
 * work outside it. Opening and closing streams and changing profiles are handed to the owner
 * through two delegates, which are called without a null check. A one-shot timer ends a timed full
 * screen, and Render publishes each tile's frame counters once a second and its averaged received
 * FPS every third second.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;

using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using LogLib;

using DxLibD3D11;
using DxLibD3D11Sound;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class TileCenter : IDisposable
    {
        #region Delegate for Tile
        /// <summary>
        /// Callback that asks the owner to open (true) or close (false) a tile's media.
        /// SetFullScreen uses it to close and reopen a stream so the stream can switch profile, and
        /// SetLayoutPattern uses it to start or stop tiles.
        /// </summary>
        public delegate void DeleTileMediaControl(Tile tile, bool MediaOpen);
        /// <summary>
        /// Called without a null check by SetFullScreen and SetLayoutPattern, so it must be
        /// assigned before those calls reach a tile that needs it. Release sets it to null.
        /// </summary>
        public DeleTileMediaControl TileMediaControl;

        /// <summary>
        /// Callback that asks the owner to switch a dual-stream tile to another profile type.
        /// SetFullScreen uses it to move between PROFILE_6 and PROFILE_4.
        /// </summary>
        public delegate void DeleTileProfileTypeControl(Tile tile, PROFILE_TYPE profileType);
        /// <summary>
        /// Like TileMediaControl, this is called without a null check and is cleared by Release.
        /// </summary>
        public DeleTileProfileTypeControl TileProfileTypeControl;
        #endregion

        #region Native Envirment
        /// <summary>
        /// Call this when done dispose.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            // Full teardown happens here, so the finalizer no longer needs to run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose이면 true, Finalize이면 false가 넘어온다.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call, or the finalizer after an explicit Dispose, returns here and
            // does nothing.
            if (disposed)
                return;

            // The timer is a managed object, so it is only disposed when called from Dispose and
            // not from the finalizer.
            if (disposing)
            {
                //===========================================================================
                //managed 필드에 해당하는 부분에서 Dispose 메서드 호출.
                //managed용 resource 해제.

                if (m_Timer != null) 
                    m_Timer.Dispose();
            }

            // The reference is dropped on both paths, so Release and SetFullScreen later see no
            // timer.
            m_Timer = null;

            // Runs on both the dispose path and the finalizer path. It disposes every tile and the
            // minimap, then calls Release, which clears the delegates and forces a collection.
            DeleteAllTile();
            
            // Set last, so a failure during tile disposal leaves the object open to another
            // Dispose attempt.
            disposed = true;
        }

        /// <summary>
        /// Finalizer path: only the unmanaged-side cleanup in Dispose(false) runs.
        /// </summary>
        ~TileCenter()
        { 
            Dispose(false);
        }
        #endregion

        #region Public
        /// <summary>
        /// Only stores the parameters. The tile list starts empty and the screen size starts at
        /// 0x0, so layout calls do nothing until SetScreenSize gives nonzero sizes.
        /// </summary>
        public TileCenter(XParams Params)
        {
            m_Params = Params;
        }

        /// <summary>
        /// After the Direct3D device is recreated, passes the new device, shader, camera, sprite,
        /// line and texture objects to each camera tile. The snapshot is taken under the lock and
        /// the resets run outside it, so slow resets do not block other threads that use the list.
        /// Tiles whose exact type is not Tile, including map tiles and subclasses, are skipped.
        /// </summary>
        public void RestoreDxResource(DxDevice dx, DxShaderManager shader, DxCamera camera, DxSprite dxSprite, DxLine dxLine, DxTexture[] lstTexture, DxAnmatedTexture aniTexture)
        {
            BaseTile[] lstTile = null;
            lock (m_lstTile)
            {
                lstTile = m_lstTile.ToArray();
            }

            foreach (BaseTile tile in lstTile)
            {
                if (tile.GetType() != typeof(Tile))
                    continue;

                ((Tile)tile).ResetDxDevice(dx, shader, camera, dxSprite, dxLine, lstTexture, aniTexture);
            }
        }

        /// <summary>
        /// Passes a recreated sound device to each camera tile. Unlike RestoreDxResource, this
        /// walks the live list while holding the lock.
        /// </summary>
        public void RestoreDxSound(DxSoundDevice DsDevice)
        {
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() == typeof(Tile))
                    {
                        ((Tile)tile).RestoreDxSound(DsDevice);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the new parameters and pushes them to every tile, map tiles included. Later
        /// layout calls push m_Params again.
        /// </summary>
        public void SetXParams(XParams Params)
        {
            m_Params = Params;
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    tile.SetXParams(Params);
                }
            }
        }

        /// <summary>
        /// Converts the outer figure enums into Figure's own enums on every camera tile. Every
        /// drawing mode other than NONE also clears flip, real-size and keep-aspect-ratio, so the
        /// tile shows its plain geometry while figures are drawn. NONE leaves those flags as they
        /// were, and a value not listed leaves the mode unchanged.
        /// </summary>
        public void SetFigureMode(FIGURE_MODE nFigureMode, FIGURE_SCREEN_TYPE nFigureScreenMode)
        {
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() != typeof(Tile))
                        continue;

                    switch (nFigureMode)
                    {
                        case FIGURE_MODE.NONE:
                            ((Tile)tile).nFigureMode = Figure.FIGURE_MODE.NONE;
                            break;
                        case FIGURE_MODE.SET_RECT:
                            ((Tile)tile).nFigureMode = Figure.FIGURE_MODE.SET_RECT;
                            ((Tile)tile).bFlip = false;
                            ((Tile)tile).bRealSize = false;
                            ((Tile)tile).bKeepAspectRatio = false;
                            break;
                        case FIGURE_MODE.SET_POLY:
                            ((Tile)tile).nFigureMode = Figure.FIGURE_MODE.SET_POLY;
                            ((Tile)tile).bFlip = false;
                            ((Tile)tile).bRealSize = false;
                            ((Tile)tile).bKeepAspectRatio = false;
                            break;
                        case FIGURE_MODE.SET_LINE:
                            ((Tile)tile).nFigureMode = Figure.FIGURE_MODE.SET_LINE;
                            ((Tile)tile).bFlip = false;
                            ((Tile)tile).bRealSize = false;
                            ((Tile)tile).bKeepAspectRatio = false;
                            break;
                        case FIGURE_MODE.SET_POLY_EX:
                            ((Tile)tile).nFigureMode = Figure.FIGURE_MODE.SET_POLY_EX;
                            ((Tile)tile).bFlip = false;
                            ((Tile)tile).bRealSize = false;
                            ((Tile)tile).bKeepAspectRatio = false;
                            break;
                        case FIGURE_MODE.SET_MASK_RECT:
                            ((Tile)tile).nFigureMode = Figure.FIGURE_MODE.SET_MASK_RECT;
                            ((Tile)tile).bFlip = false;
                            ((Tile)tile).bRealSize = false;
                            ((Tile)tile).bKeepAspectRatio = false;
                            break;
                        case FIGURE_MODE.SET_BACKUP_MASK_RECT:
                            ((Tile)tile).nFigureMode = Figure.FIGURE_MODE.SET_BACKUP_MASK_RECT;
                            ((Tile)tile).bFlip = false;
                            ((Tile)tile).bRealSize = false;
                            ((Tile)tile).bKeepAspectRatio = false;
                            break;
                        default:
                            break;
                    }

                    // Set independently of the figure mode above; a value not listed leaves the
                    // tile's screen type as it was.
                    switch (nFigureScreenMode)
                    {
                        case FIGURE_SCREEN_TYPE.NONE:
                            ((Tile)tile).nFigureScreenType = Figure.FIGURE_SCREEN_TYPE.NONE;
                            break;
                        case FIGURE_SCREEN_TYPE.SMART_SEARCH:
                            ((Tile)tile).nFigureScreenType = Figure.FIGURE_SCREEN_TYPE.SMART_SEARCH;
                            break;
                        case FIGURE_SCREEN_TYPE.VIDEO_SUMMURY:
                            ((Tile)tile).nFigureScreenType = Figure.FIGURE_SCREEN_TYPE.VIDEO_SUMMURY;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the restore flag and the hardware-decoder state on each camera tile. The work runs
        /// outside the lock, over a snapshot.
        /// </summary>
        public void SetRestoreStatus(bool bRestore, bool qsvSupport)
        {
            BaseTile[] lstTile = null;
            lock (m_lstTile)
            {
                lstTile = m_lstTile.ToArray();
            }

            foreach (BaseTile tile in lstTile)
            {
                if (tile.GetType() != typeof(Tile))
                    continue;

                ((Tile)tile).bRestore = bRestore;
                ((Tile)tile).SetHwDeocderStatus(bRestore, qsvSupport);
            }
        }

        /// <summary>
        /// Asks each camera tile to check its textures, working outside the lock over a snapshot.
        /// Render does the same for every camera tile on every frame.
        /// </summary>
        public void CheckTexture()
        {
            BaseTile[] lstTile = null;
            lock (m_lstTile)
            {
                lstTile = m_lstTile.ToArray();
            }

            foreach (BaseTile tile in lstTile)
            {
                if (tile.GetType() != typeof(Tile))
                    continue;

                ((Tile)tile).CheckTexture();
            }
        }

        /// <summary>
        /// Appends the tile without a duplicate check. The append position becomes the tile's grid
        /// cell at the next layout.
        /// </summary>
        public void AddTile(BaseTile tile)
        {
            lock (m_lstTile)
            {
                m_lstTile.Add(tile);
            }
        }

        /// <summary>
        /// Returns the first tile in list order whose bSelected is set, or null when none is
        /// selected.
        /// </summary>
        public BaseTile GetSelectedTile()
        {
            lock (m_lstTile)
            {
                return m_lstTile.Find(delegate(BaseTile tile) { return tile.bSelected; });
            }
        }

        public int Count
        {
            get
            {
                lock (m_lstTile)
                {
                    return m_lstTile.Count;
                }
            }
        }

        /// <summary>
        /// Returns the live list without locking. The class locks on this same object, so callers
        /// that enumerate or change it should lock on it as well.
        /// </summary>
        public List<BaseTile> TileList
        {
            get { return m_lstTile; }
        }

        /// <summary>
        /// Disposes each non-null tile and empties the list. The minimap tile is disposed but its
        /// reference is kept, so MiniMapTile still returns the disposed object.
        /// </summary>
        public void DeleteAllTile()
        {
            lock (m_lstTile)
            {
                for (int i = 0; i < m_lstTile.Count; i++)
                {
                    if (m_lstTile[i] != null)
                        m_lstTile[i].Dispose();
                }
                m_lstTile.Clear();
            }

            if (m_tileMiniMap != null)
            {
                lock (m_tileMiniMap)
                {
                    m_tileMiniMap.Dispose();
                }
            }

            // Also stops the full-screen timer and detaches both owner callbacks.
            Release();
        }

        /// <summary>
        /// Timer callback, run once after the delay set in SetFullScreen. If m_nFullScreenTick is
        /// zero, the timed full screen was already cancelled and nothing happens. Otherwise a
        /// selected full-screen tile is returned to the grid through SetFullScreen(false, ...) with
        /// no timeout. That call takes the branch that clears the tick and then reopens any hidden
        /// tiles.
        /// </summary>
        void OnTimer(Object state)
        {
            if (m_nFullScreenTick == 0)
                return;

            BaseTile selectedTile = GetSelectedTile();
            if (selectedTile != null)
            {
                if (selectedTile.bFullScreen)
                    SetFullScreen(!selectedTile.bFullScreen, selectedTile.nTileID, 0, false);
            }

            LogLib.LogManager.OutputDebugString(LogType.MSG_TIMING, this, "[EXCEPTION] TileCenter.OnTimer : " + DateTime.Now);
        }

        /// <summary>
        /// Disposes and clears the timer, clears both callbacks, then forces a full garbage
        /// collection. DeleteAllTile calls it, and it may also be called directly.
        /// </summary>
        public void Release()
        {
            if (m_Timer != null)
            {
                m_Timer.Dispose();
                m_Timer = null;
            }

            if (TileMediaControl != null)
                TileMediaControl = null;
            if (TileProfileTypeControl != null)
                TileProfileTypeControl = null;

            GC.Collect();
        }

        /// <summary>
        /// Collects every open camera tile fed by the given device, in list order. Returns an empty
        /// list when none match.
        /// </summary>
        public List<Tile> GetTileWithDeviceUID(Guid nDeviceUID)
        {
            List<Tile> lstTile = new List<Tile>();
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() != typeof(Tile))
                        continue;

                    if (((Tile)tile).bMediaOpen && ((Tile)tile).nDeviceUID == nDeviceUID)
                    {
                        lstTile.Add((Tile)tile);
                    }
                }
            }
            return lstTile;
        }

        /// <summary>
        /// The index counts every entry, including map tiles and other kinds, so it is a position
        /// in the full list. It also returns 0 when no camera tile has the ID, the same value as a
        /// match at index 0.
        /// </summary>
        public uint GetTileIdxWithTileID(uint nTileID)
        {
            uint nTileidx = 0;
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() == typeof(Tile))
                    {
                        if (tile.nTileID == nTileID)
                            return nTileidx;
                    }
                    nTileidx++;
                }
            }
            return 0;
        }

        /// <summary>
        /// Open camera tiles in list order, excluding tiles added to a panorama layout.
        /// Fire_DeviceConnect uses this list.
        /// </summary>
        public List<Tile> GetTileWithMediaOpenStatus()
        {
            List<Tile> lstTile = new List<Tile>();
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() != typeof(Tile))
                        continue;

                    if (((Tile)tile).bMediaOpen && !tile.Status.m_bPanoramaLayoutTile) //파노라마 레이아웃에 추가된 타일에는 적용되지 않는다.
                    {
                        lstTile.Add((Tile)tile);
                    }
                }
            }
            return lstTile;
        }

        /// <summary>
        /// First open, non-hidden camera tile showing the camera. Tiles hidden while another tile
        /// is full screen are not found.
        /// </summary>
        public Tile GetTileWithCamUID(Guid nCamUID)
        {
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() != typeof(Tile))
                        continue;

                    if (((Tile)tile).bMediaOpen && !tile.bHide && tile.nCamUID == nCamUID)
                        return (Tile)tile;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetTileWithCamUIDFromAll's sibling above, but hidden tiles also match, so
        /// it can find tiles hidden during full screen.
        /// </summary>
        public Tile GetTileWithCamUIDFromAll(Guid nCamUID)
        {
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() != typeof(Tile))
                        continue;

                    if (((Tile)tile).bMediaOpen && tile.nCamUID == nCamUID)
                        return (Tile)tile;
                }
            }
            return null;
        }

        /// <summary>
        /// Only camera tiles match. GetTile performs the same search over tiles of every type.
        /// </summary>
        public Tile GetTileWithTileID(uint nTileID)
        {
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() != typeof(Tile))
                        continue;

                    if (tile.nTileID == nTileID)
                        return (Tile)tile;
                }
            }
            return null;
        }

        /// <summary>
        /// A tile argument that is not exactly Tile returns false and changes nothing. Otherwise
        /// every tile in the list, of any type, is flagged by ID match. If the ID is not in the
        /// list, all tiles end up deselected and the method still returns true.
        /// </summary>
        public bool SelectTile(BaseTile tile)
        {
            if (tile.GetType() != typeof(Tile))
                return false;

            lock (m_lstTile)
            {
                foreach (BaseTile m_tile in m_lstTile)
                {
                    if (tile.nTileID == m_tile.nTileID)
                    {
                        m_tile.bSelected = true;
                    }
                    else
                    {
                        m_tile.bSelected = false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Compares tiles by ID rather than by reference. Passing null hides the control panel on
        /// every camera tile.
        /// </summary>
        public void HideControlPanel(Tile exceptMe)
        {
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() != typeof(Tile))
                        continue;

                    if (exceptMe == null)
                        (tile as Tile).ShowControlPanel(false);
                    else if (tile.nTileID != exceptMe.nTileID)
                        (tile as Tile).ShowControlPanel(false);
                }
            }
        }

        /// <summary>
        /// Clears drag highlighting on every camera tile except the one whose ID matches exceptMe;
        /// with null, on all of them.
        /// </summary>
        public void UnsetHighlight(Tile exceptMe = null)
        {
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() != typeof(Tile))
                        continue;

                    if (exceptMe == null)
                        (tile as Tile).SetHighlight(DRAG_HIGHLIGHT_STATUS.NONE);
                    else if (tile.nTileID != exceptMe.nTileID)
                        (tile as Tile).SetHighlight(DRAG_HIGHLIGHT_STATUS.NONE);
                }
            }
        }

        /// <summary>
        /// True when any tile, of any type, reports a region at the point other than NONE or
        /// MAP_AREA.
        /// </summary>
        public bool IsMousePointOnCameraTile(int nX, int nY)
        {
            lock (m_lstTile)
            {
                return m_lstTile.Exists(delegate (BaseTile tile){
                    return tile.FindRegion(nX, nY) != REGION_TYPE.NONE
                        && tile.FindRegion(nX, nY) != REGION_TYPE.MAP_AREA;
                });
            }
        }

        /// <summary>
        /// 마우스 클릭 좌표에 위치한 Tile을 검색, 선택하고 리턴한다. 
        /// 전체화면 타일이 존재할 경우 전체화면 타일만 선택한다.
        /// </summary>
        /// <param name="nX"></param>
        /// <param name="nY"></param>
        /// <returns></returns>
        public BaseTile SelectTileByMousePoint(int nX, int nY)
        {
            // When any tile is full screen, the click position is ignored and only that tile is
            // selected. If several are flagged, the last one in list order wins.
            BaseTile selectedTile = null;
            bool fullScreenExist = false;
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.bFullScreen)
                    {
                        fullScreenExist = true;
                        selectedTile = tile;
                    }
                }

                if (fullScreenExist)
                {
                    foreach (BaseTile tile in m_lstTile)
                    {
                        if ((selectedTile as BaseTile) == tile)
                        {
                            tile.bSelected = true;
                        }
                        else
                        {
                            tile.bSelected = false;
                        }
                    }
                    return selectedTile;
                }

                // This is the live list, not a copy, so the reordering at the end of this method
                // changes the shared tile order.
                List<BaseTile> lstTile = m_lstTile;

                BaseTile clickedTile = null;
                // The clicked camera tile gets display level 1, and every other camera tile gets
                // the next number from 2 upward, in list order. Example: list [A,B,C] with B
                // clicked gives A=2, B=1, C=3.
                int nZOrder = 2;
                // Reused here as a "hit already found" flag, so only the first tile in list order
                // under the point is selected, even if tiles overlap.
                fullScreenExist = false;
                foreach (BaseTile tile in lstTile)
                {
                    if (fullScreenExist == false && tile.FindRegion(nX, nY) != REGION_TYPE.NONE
                        && tile.FindRegion(nX, nY) != REGION_TYPE.MAP_AREA)
                    {
                        tile.bSelected = true;
                        selectedTile = tile;

                        fullScreenExist = true;

                        if (tile.GetType() == typeof(Tile))
                        {
                            ((Tile)tile).nDispLevel = 1;
                            clickedTile = tile;
                        }
                    }
                    else
                    {
                        tile.bSelected = false;
                        if (tile.GetType() == typeof(Tile))
                        {
                            ((Tile)tile).nDispLevel = nZOrder++;
                        }
                    }
                }

                // In P1R7 and PAN_R, layout keeps the map tile at index 0. Moving the clicked
                // camera tile to index 1 puts it just after the map. Example: [Map,A,B,C] with C
                // clicked becomes [Map,C,A,B].
                if (clickedTile != null && (m_Params.ScreenMode == SCREEN_MODE.SCREEN_P1R7 || m_Params.ScreenMode == SCREEN_MODE.SCREEN_PAN_R))
                {
                    lstTile.Remove(clickedTile);
                    lstTile.Insert(1, clickedTile);
                }

            }
            return selectedTile;
        }

        /// <summary>
        /// 선택된 Tile을 우측으로 한 칸 이동하면서 위치한 타일을 찾아 선택한다.
        /// </summary>
        /// <returns></returns>
        public BaseTile SelectNextTile()
        {
            // With exactly one tile, that tile is returned and its selection is left unchanged.
            // With no selection it returns null, and a full-screen selection is returned as is.
            BaseTile selectedTile = null;
            BaseTile nextTile = null;
            lock (m_lstTile)
            {
                if (m_lstTile.Count == 1)
                    return m_lstTile[0];

                selectedTile = GetSelectedTile();
                if (selectedTile == null)
                    return null;

                if (selectedTile.bFullScreen)
                    return selectedTile;

                for (int i = 0; i < m_lstTile.Count; i++)
                {
                    nextTile = m_lstTile[i];

                    if (nextTile.GetType() != typeof(Tile))
                        continue;

                    if (selectedTile.nTileID == nextTile.nTileID)
                    {
                        nextTile.bSelected = false;

                        // j runs from 1 to Count-1, so index (i + j) % Count walks forward from
                        // the selected tile, wraps around and stops before reaching it again.
                        // Example: 4 tiles with the selection at index 2 are tried in the order 3,
                        // 0, 1. The first located, visible camera tile found is selected.
                        for (int j = 1; j < m_lstTile.Count; j++)
                        {
                            nextTile = m_lstTile[(i + j) % m_lstTile.Count];

                            if ((nextTile.GetType() == typeof(Tile)) && nextTile.bLocated && nextTile.bVisible)
                            {
                                nextTile.bSelected = true;
                                return nextTile;
                            }
                        }
                        break;
                    }
                }

                // No other candidate was found, so the selection cleared above is restored on the
                // original tile.
                selectedTile.bSelected = true;
            }
            return selectedTile;
        }

        /// <summary>
        /// 조이스틱 방향에 위치한 Tile을 찾아 선택하고 리턴한다. 
        /// </summary>
        /// <param name="nAction"></param>
        /// <returns></returns>
        public BaseTile SelectTileByJoystic(CONTROLLER_SUBCOMMAND nAction)
        {
            // nTempX and nTempY hold the distance to the best candidate so far, with -1 meaning no
            // candidate yet. Distances are the absolute differences of the top-left coordinates. A
            // later candidate is skipped when either of its distances is larger than the stored
            // best. Example: from (400,300), A at (0,0) gives (400,300) and B at (400,0) gives
            // (0,300). If A comes first, B replaces it; if B comes first, A is skipped because 400
            // > 0.
            BaseTile selectedTile = null;
            BaseTile otherTile = null;
            BaseTile nextTile = null;
            int nTempX = -1;
            int nTempY = -1;

            lock (m_lstTile)
            {
                if (m_lstTile.Count == 1)
                    return m_lstTile[0];

                selectedTile = GetSelectedTile();
                if (selectedTile == null)
                    return null;

                if (selectedTile.bFullScreen)
                    return selectedTile;

                for (int i = 0; i < m_lstTile.Count; i++)
                {
                    otherTile = m_lstTile[i];

                    // The selected tile itself and every tile that is not a camera tile are never
                    // candidates.
                    if ((otherTile.GetType() != typeof(Tile)) || selectedTile.nTileID == otherTile.nTileID)
                        continue;

                    switch (nAction)
                    {
                        case CONTROLLER_SUBCOMMAND.SUB_TILE_UP:
                            // Up: the candidate must lie wholly above, its bottom at or above the
                            // selected tile's top. Candidates whose left edge is further right
                            // than the selected tile's are skipped.
                            if (selectedTile.TileRect.Y >= (otherTile.TileRect.Y + otherTile.TileRect.Height))
                            {
                                if (selectedTile.TileRect.X < otherTile.TileRect.X)
                                    continue;

                                if (nTempY >= 0 && nTempY < Math.Abs(Math.Abs(selectedTile.TileRect.Y) - Math.Abs(otherTile.TileRect.Y)))
                                    continue;
                                if (nTempY >= 0 && nTempX < Math.Abs(Math.Abs(selectedTile.TileRect.X) - Math.Abs(otherTile.TileRect.X)))
                                    continue;

                                // The distance checks run before this visibility test, so an
                                // unplaced or hidden tile never becomes the best and never sets
                                // the distances.
                                if (otherTile.bLocated && otherTile.bVisible)
                                {
                                    nTempX = Math.Abs(Math.Abs(selectedTile.TileRect.X) - Math.Abs(otherTile.TileRect.X));
                                    nTempY = Math.Abs(Math.Abs(selectedTile.TileRect.Y) - Math.Abs(otherTile.TileRect.Y));
                                    nextTile = otherTile;
                                }
                            }
                            break;
                        case CONTROLLER_SUBCOMMAND.SUB_TILE_DOWN:
                            // Down: the candidate must start at or below the selected tile's
                            // bottom edge, with the same left-edge rule as Up.
                            if ((selectedTile.TileRect.Y + selectedTile.TileRect.Height) <= otherTile.TileRect.Y)
                            {
                                if (selectedTile.TileRect.X < otherTile.TileRect.X)
                                    continue;

                                if (nTempY >= 0 && nTempY < Math.Abs(Math.Abs(selectedTile.TileRect.Y) - Math.Abs(otherTile.TileRect.Y)))
                                    continue;
                                if (nTempY >= 0 && nTempX < Math.Abs(Math.Abs(selectedTile.TileRect.X) - Math.Abs(otherTile.TileRect.X)))
                                    continue;

                                if (otherTile.bLocated && otherTile.bVisible)
                                {
                                    nTempX = Math.Abs(Math.Abs(selectedTile.TileRect.X) - Math.Abs(otherTile.TileRect.X));
                                    nTempY = Math.Abs(Math.Abs(selectedTile.TileRect.Y) - Math.Abs(otherTile.TileRect.Y));
                                    nextTile = otherTile;
                                }
                            }
                            break;
                        case CONTROLLER_SUBCOMMAND.SUB_TILE_LEFT:
                            // Left: the candidate must lie wholly to the left. Candidates whose
                            // top is lower on screen than the selected tile's are skipped.
                            if (selectedTile.TileRect.X >= (otherTile.TileRect.X + otherTile.TileRect.Width))
                            {
                                if (selectedTile.TileRect.Y < otherTile.TileRect.Y)
                                    continue;

                                if (nTempX >= 0 && nTempX < Math.Abs(Math.Abs(selectedTile.TileRect.X) - Math.Abs(otherTile.TileRect.X)))
                                    continue;
                                if (nTempY >= 0 && nTempY < Math.Abs(Math.Abs(selectedTile.TileRect.Y) - Math.Abs(otherTile.TileRect.Y)))
                                    continue;

                                if (otherTile.bLocated && otherTile.bVisible)
                                {
                                    nTempX = Math.Abs(Math.Abs(selectedTile.TileRect.X) - Math.Abs(otherTile.TileRect.X));
                                    nTempY = Math.Abs(Math.Abs(selectedTile.TileRect.Y) - Math.Abs(otherTile.TileRect.Y));
                                    nextTile = otherTile;
                                }
                            }
                            break;
                        case CONTROLLER_SUBCOMMAND.SUB_TILE_RIGHT:
                            // Right: the candidate must start at or beyond the selected tile's
                            // right edge, with the same top-edge rule as Left.
                            if ((selectedTile.TileRect.X + selectedTile.TileRect.Width) <= otherTile.TileRect.X)
                            {
                                if (selectedTile.TileRect.Y < otherTile.TileRect.Y)
                                    continue;

                                if (nTempX >= 0 && nTempX < Math.Abs(Math.Abs(selectedTile.TileRect.X) - Math.Abs(otherTile.TileRect.X)))
                                    continue;
                                if (nTempY >= 0 && nTempY < Math.Abs(Math.Abs(selectedTile.TileRect.Y) - Math.Abs(otherTile.TileRect.Y)))
                                    continue;

                                if (otherTile.bLocated && otherTile.bVisible)
                                {
                                    nTempX = Math.Abs(Math.Abs(selectedTile.TileRect.X) - Math.Abs(otherTile.TileRect.X));
                                    nTempY = Math.Abs(Math.Abs(selectedTile.TileRect.Y) - Math.Abs(otherTile.TileRect.Y));
                                    nextTile = otherTile;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }

                // Selection moves only when a candidate was found. Otherwise the current tile is
                // returned still selected.
                if (nextTile != null)
                {
                    selectedTile.bSelected = false;
                    nextTile.bSelected = true;
                    return nextTile;
                }
            }
            return selectedTile;
        }

        /// <summary>
        /// Pushes the font and icon sizes to each camera tile, outside the lock over a snapshot.
        /// </summary>
        public void SetOSD_Size(int FontSize, int IconSize)
        {
            BaseTile[] lstTile = null;
            lock (m_lstTile)
            {
                lstTile = m_lstTile.ToArray();
            }

            foreach (BaseTile tile in lstTile)
            {
                if (tile.GetType() != typeof(Tile))
                    continue;

                ((Tile)tile).SetOSD_Size(FontSize, IconSize);
            }
        }

        /// <summary>
        /// 선택된 Tile을 좌측으로 한 칸 이동하면서 위치한 타일을 찾아 선택한다.
        /// </summary>
        /// <returns></returns>
        public BaseTile SelectPreviousTile()
        {
            // Same guards as SelectNextTile: one tile is returned unchanged, no selection gives
            // null, and a full-screen tile is returned as is.
            BaseTile selectedTile = null;
            BaseTile nextTile = null;
            lock (m_lstTile)
            {
                if (m_lstTile.Count == 1)
                    return m_lstTile[0];

                selectedTile = GetSelectedTile();
                if (selectedTile == null)
                    return null;

                if (selectedTile.bFullScreen)
                    return selectedTile;

                for (int i = 0; i < m_lstTile.Count; i++)
                {
                    nextTile = m_lstTile[i];

                    if (nextTile.GetType() != typeof(Tile))
                        continue;

                    if (selectedTile.nTileID == nextTile.nTileID)
                    {
                        nextTile.bSelected = false;

                        // Counting j down from Count-1 to 1 with (i + j) % Count walks backward
                        // with wraparound. Example: 4 tiles with the selection at index 0 are
                        // tried in the order 3, 2, 1.
                        for (int j = (m_lstTile.Count - 1); j >= 1; j--)
                        {
                            nextTile = m_lstTile[(i + j) % m_lstTile.Count];

                            if ((nextTile.GetType() == typeof(Tile)) && nextTile.bLocated && nextTile.bVisible)
                            {
                                nextTile.bSelected = true;
                                return nextTile;
                            }
                        }
                        break;
                    }
                }
                // No located, visible camera tile was found, so the original tile is selected
                // again.
                selectedTile.bSelected = true;
            }
            return selectedTile;
        }

        /// <summary>
        /// Number of camera tiles currently flagged as placed in the layout. This is counted live,
        /// unlike LocatedTileCount, which is stored during layout.
        /// </summary>
        public int GetLocatedTileNum()
        {
            lock (m_lstTile)
            {
                List<BaseTile> lstLocatedTiles = m_lstTile.FindAll(delegate(BaseTile tile)
                {
                    return tile.GetType() == typeof(Tile) && tile.bLocated;
                });

                return lstLocatedTiles == null ? 0 : lstLocatedTiles.Count;
            }
        }

        /// <summary>
        /// Reads the view matrix of the first map tile's camera. It needs a MapTile in the list,
        /// because the result of GetMapTile is used without a null check.
        /// </summary>
        public DxMatrix GetMapiewMatrix()
        {
            XMapTile11.MapTile mapTile = GetMapTile();
            return mapTile.dxCamera.ViewMatrix;
        }

        /// <summary>
        /// Places the minimap inside the first map tile. Both sides shrink by 120 pixels (a
        /// 60-pixel margin on each edge) before the ratio is applied, and the minimap is then
        /// pushed into the chosen corner with the same 60-pixel margin. Example: a 1920x1080 map at
        /// (0,0) with ratio 0.25 gives 450x240, at (1410,60) for RIGHT_TOP. A position not listed
        /// leaves X and Y at 0. When a map tile exists, m_tileMiniMap must be set.
        /// </summary>
        public void SetMiniMapTileRect()
        {
            BaseTile fulTile = GetMapTile();
            if (fulTile != null)
            {
                // The full screen size is passed as the reference size, not the map tile's own
                // size.
                Size size = new Size(m_ScreenSize.Width, m_ScreenSize.Height);
                Rectangle rect = new Rectangle(0, 0, 0, 0);
                rect.Width = (int)((fulTile.TileRect.Width - 120) * m_tileMiniMap.fMiniMapSizeRatio);
                rect.Height = (int)((fulTile.TileRect.Height - 120) * m_tileMiniMap.fMiniMapSizeRatio);

                switch (m_tileMiniMap.nMiniMapPosition)
                {
                    case MINIMAP_POSITION.RIGHT_TOP:
                        rect.X = fulTile.TileRect.X + fulTile.TileRect.Width - rect.Width - 60;
                        rect.Y = fulTile.TileRect.Y + 60;
                        break;
                    case MINIMAP_POSITION.RIGHT_BOTTOM:
                        rect.X = fulTile.TileRect.X + fulTile.TileRect.Width - rect.Width - 60;
                        rect.Y = fulTile.TileRect.Y + fulTile.TileRect.Height - rect.Height - 60;
                        break;
                    case MINIMAP_POSITION.LEFT_TOP:
                        rect.X = fulTile.TileRect.X + 60;
                        rect.Y = fulTile.TileRect.Y + 60;
                        break;
                    case MINIMAP_POSITION.LEFT_BOTTOM:
                        rect.X = fulTile.TileRect.X + 60;
                        rect.Y = fulTile.TileRect.Y + fulTile.TileRect.Height - rect.Height - 60;
                        break;
                }

                m_tileMiniMap.SetTileRect(rect, size);
            }
        }

        /// <summary>
        /// Draws the minimap tile; MiniMapTile must have been assigned.
        /// </summary>
        public void RenderMiniMapTile(bool drawSelectLine)
        {
            m_tileMiniMap.Render(drawSelectLine);
        }
        /// <summary>
        /// True when any camera tile's averaged received FPS is above 35. Render updates that
        /// average only every third second, so this answer can lag behind a change in the stream.
        /// </summary>
        public bool IsNeed60fpsRender()
        {
            bool intenseVideo = false;
            BaseTile[] lstTile = null;
            lock (m_lstTile)
            {
                lstTile = m_lstTile.ToArray();
            }

            foreach (BaseTile tile in lstTile)
            {
                if (tile.GetType() != typeof(Tile))
                    continue;

                if (tile.m_nAvgReceivedFPS > 35)
                {
                    intenseVideo = true;
                    break;
                }
            }

            return intenseVideo;
        }

        /// <summary>
        /// Called once per frame. It renders every camera tile from a snapshot taken under the
        /// lock, then uses the frame timing to publish statistics. Other tile kinds in the list are
        /// not drawn here.
        /// </summary>
        public void Render(bool drawSelectLine, Rectangle fullRect, Rectangle dispRect)
        {
            BaseTile[] lstTile = null;
            lock (m_lstTile)
            {
                lstTile = m_lstTile.ToArray();
            }

            bool calcFPS = false;
            bool calcShortage = false;

            // The stopwatch starts on the first Render call, and the window counter starts from
            // zero.
            if (m_fpsStopWatch.IsRunning == false)
            {
                m_fpsTickCount = 0;
                m_fpsStopWatch.Start();
            }

            // The first frame after a full second has passed publishes the one-second counters.
            // Every third such second also publishes the averages. Every 300th second logs the
            // total frame count and its per-second mean, then resets both counters. Example: 18000
            // frames over 300 windows logs an average of 60.
            if (m_fpsStopWatch.ElapsedMilliseconds >= 1000)
            {
                calcFPS = true;
    
                m_fpsTickCount++;
                if (m_fpsTickCount % 3 == 0)
                    calcShortage = true;

                //5분까지 구하고 초기화 
                if( m_fpsTickCount % 300 == 0)
                {             
                    float calcAvgRenderCnt = m_TotalRenderCnt / 300.0f;
                    LogLib.LogManager.OutputDebugString(LogType.STATE_RELATION, this, "[Performance] Total Render Count of 5MIN:" + m_TotalRenderCnt + ", Avg:" + calcAvgRenderCnt);

                    m_fpsTickCount = 0;
                    m_TotalRenderCnt = 0;
                }
          
                // Restart sets the elapsed time back to zero, so the next window is measured from
                // this frame.
                m_fpsStopWatch.Restart();
            }        

            int visibleTileCount = 0; //화면에 보여지고 있는 타일의 숫자

            UInt32 checkRenderDropTileID = 0; //렌더링 드랍 체크를 위한 타일 ID

            // Counts every Render call, including frames that have no camera tiles.
            m_TotalRenderCnt++;

            foreach (BaseTile tile in lstTile)
            {
                if (tile.GetType() != typeof(Tile))
                    continue;

                Tile m_tile = (Tile)tile;

                // Texture checks run for every camera tile on every frame, including tiles that
                // are not visible.
                m_tile.CheckTexture();
                
                if (m_tile.bVisible == true)
                {
                    //XScreen에서 보이지 않는 타일은 렌더링 하지 않는다. 포메스트(WD)에서만 보여짐 
                    if (dispRect.Width != 0 && dispRect.Height != 0 && m_tile.GetParams().ViewerType == VIEWER_TYPE.FORMAST)
                    {
                        Rectangle newRect = new Rectangle();

                        //xScreen 배율(XScreen.Width : 4096 ) / 실제 화면 비율 XSrceen.Width) * 
                        newRect.X = (fullRect.Width / dispRect.Width) * m_tile.TileRect.X;
                        newRect.Y = (fullRect.Height / dispRect.Height) * m_tile.TileRect.Y;
                        newRect.Width = (fullRect.Width / dispRect.Width) * m_tile.TileRect.Width;
                        newRect.Height = (fullRect.Height / dispRect.Height) * m_tile.TileRect.Height;

                        // Ends false when the scaled rectangle shares no area with dispRect on
                        // either axis. Such a tile is skipped for the whole frame unless it is
                        // full screen: it is not drawn, not counted as visible and does not add to
                        // its frame counters.
                        bool isHidden = true;
                       
                        //타일의 사각형 범위가 테인터 모니터 구역 밖에 존재유무 체크 
                        if (newRect.Left >= dispRect.Right || dispRect.Left >= newRect.Right)
                        {
                            isHidden = false;
                        }
                        else if (newRect.Top >= dispRect.Bottom || dispRect.Top >= newRect.Bottom)
                        {
                            isHidden = false;
                        }                  
               
                        //타일이 모니터 화면영역에 포함되지 않았을 경우 렌더링 하지 않음 
                        //전체화면의 경우 항상 체크 있음
                        if (isHidden == false && m_tile.bFullScreen == false)
                        {
                            continue;
                        }
                    }

                    // Uses the visible count from the previous frame, because this frame's count
                    // is still being added up. Example: with a limit of 16 and 20 tiles visible
                    // last frame, every visible tile this frame has full decoding turned off. A
                    // limit of zero or less always allows full decoding.
                    if (m_Params.FullDecTileNum > 0)
                    {
                        m_tile.bFullDecoding = m_nVisibleTileCount <= m_Params.FullDecTileNum ? true : false;
                    }
                    else
                    {
                        m_tile.bFullDecoding = true;
                    }

                    // Center-wide flags are copied onto each visible tile, so a change to the
                    // public fields takes effect on the next frame.
                    m_tile.bSequenceMode = m_bSequenceMode;
                    m_tile.Status.m_bEventLineBlink = m_bEventLineBlink;

                    visibleTileCount++;
                }

                // Every camera tile reaches this point, visible or not, except tiles skipped as
                // off-display. They all receive the current rectangles, layout pattern and merge
                // flag, and all are rendered.
                m_tile.m_XScreenFullRect = fullRect;
                m_tile.m_XScreenDispRect = dispRect;

                m_tile.LayoutPattern = this.LayoutPattern;
                m_tile.m_bMergeEvent = this.m_bMergeEvent;

                tile.Render(drawSelectLine);
                // Frames rendered in the current one-second window. It becomes nRenderIPS when the
                // window closes.
                tile.m_nRenderFPS_calc++;

                // Publishes the one-second counters and resets them. Loss and deleted counts keep
                // their previous value when this second's count is zero, so a nonzero figure stays
                // shown until the three-second block clears it. Bandwidth is divided by 1024 and
                // then multiplied by 8. Example: 262144 gives 256 * 8 = 2048.
                if (calcFPS == true)
                {
                    tile.m_nDecFPS = tile.m_nDecFPS_calc;
                    tile.m_nReceivedFPS = tile.m_nReceivedFPS_calc;
                    tile.m_nLossFPS = tile.m_nLossFPS_calc == 0 ? tile.m_nLossFPS : tile.m_nLossFPS_calc;
                    tile.m_nBandwidth = (tile.m_nBandwidth_calc / 1024) * 8;
                    tile.m_nDeletedFPS = tile.m_nDeletedFPS_calc == 0 ? tile.m_nDeletedFPS : tile.m_nDeletedFPS_calc;
                    tile.nRenderIPS = tile.m_nRenderFPS_calc;

                    tile.m_nDecFPS_calc = 0;
                    tile.m_nReceivedFPS_calc = 0;
                    tile.m_nLossFPS_calc = 0;
                    tile.m_nBandwidth_calc = 0;
                    tile.m_nDeletedFPS_calc = 0;
                    tile.m_nRenderFPS_calc = 0;

                    // The render-drop check runs on only one tile per window: the first open
                    // camera tile in list order that is not in forced-I-frame state. The chosen ID
                    // is a local value, so it is chosen again every second. When the check is
                    // turned off, any forced-I-frame state is cleared.
                    if (m_Params.CheckRenderDrop == true)
                    {
                        if (tile.Status.m_bMediaOpen == true && m_tile.m_bForcedIFrame == false)
                        {
                            if (checkRenderDropTileID == 0)
                            {
                                checkRenderDropTileID = tile.nTileID;
                            }

                            if (checkRenderDropTileID == tile.nTileID)
                            {
                                //Check Render Drop only One tile. because performance hold can affect other tile      
                                m_tile.CheckRenderDrop();
                            }
                        }
                    }
                    else
                    {
                        m_tile.m_bForcedIFrame = false;
                    }
                }

                if (calcShortage == true)
                {
                    // The received-frame counter has built up over three one-second windows, so
                    // dividing by 3 gives frames per second. Example: 88 frames gives about 29.33.
                    float avgFPS = tile.m_nAvgReceivedFPS_calc / 3.0f;

                    // Until the tile has decoded at least 6 frames, the average stays 0. This
                    // branch and the next one leave m_nAvgRcvGap unchanged.
                    if (m_tile.m_nFirstFrameDecoded < 6)
                    {
                        tile.m_nAvgReceivedFPS = 0;
                    }
                    else if (tile.m_nAvgReceivedFPS == 0)
                    {
                        tile.m_nAvgReceivedFPS = avgFPS;
                    }
                    else if(tile.m_nAvgReceivedFPS != avgFPS )
                    {
                        // Dual, VC1 and multi streams take the new average directly, and values
                        // from 59 to 61 snap to exactly 60.
                        if( tile.Status.m_nStreamType == STREAM_TYPE.STREAM_DUAL  || 
                            tile.Status.m_nStreamType == STREAM_TYPE.STREAM_VC1 || 
                            tile.Status.m_nStreamType == STREAM_TYPE.STREAM_MULTI)                        
                       {
                           tile.m_nAvgReceivedFPS = avgFPS;

                           if (tile.m_nAvgReceivedFPS >= 59 && tile.m_nAvgReceivedFPS <= 61)
                               tile.m_nAvgReceivedFPS = 60;
                        }
                       else
                       {

                           //60이상 처리
                           if (avgFPS > 59)
                           {
                               tile.m_nAvgReceivedFPS = 60;
                           }
                           else if (tile.m_nAvgReceivedFPS > 59 && avgFPS < 35)
                           {
                               tile.m_nAvgReceivedFPS = 30;
                           }
                           else
                           {
                               // Otherwise the average moves halfway toward the new measurement,
                               // and jumps to it once the gap is 1 or less. Example: from 20 with
                               // repeated readings of 30, the average goes 25, 27.5, 28.75,
                               // 29.375, then 30.
                               float gapFPS = avgFPS - tile.m_nAvgReceivedFPS;

                               if (Math.Abs(gapFPS) <= 1)
                                   tile.m_nAvgReceivedFPS = avgFPS;
                               else
                                   tile.m_nAvgReceivedFPS += gapFPS / 2;                              
                           }

                           // Caps the smoothed value at 60 for these stream types.
                           tile.m_nAvgReceivedFPS = tile.m_nAvgReceivedFPS > 60 ? 60 : tile.m_nAvgReceivedFPS;
                        }
                        
                        // Mean gap between received frames over the window: the summed gaps
                        // divided by the frame count, or 0 when no frames arrived.
                        tile.m_nAvgRcvGap = tile.m_nAvgReceivedFPS_calc == 0 ? 0 : tile.m_nAvgRecievedFrameTimeGap_calc / tile.m_nAvgReceivedFPS_calc;
                    }
                    else
                    {
                        tile.m_nAvgRcvGap = tile.m_nAvgReceivedFPS_calc == 0 ? 0 : tile.m_nAvgRecievedFrameTimeGap_calc / tile.m_nAvgReceivedFPS_calc;
                    }

                    // Minimum and maximum gaps are copied as measured. Their accumulators are
                    // reset to -1 below, meaning no sample yet.
                    tile.m_nMaxRcvGap = tile.m_nMaxRcvGap_calc;
                    tile.m_nMinRcvGap = tile.m_nMinRcvGap_calc;

                    tile.m_nShortage = tile.m_nShortage_calc;

                    tile.m_nAvgReceivedFPS_calc = 0;
                    // Loss and deleted counts are zeroed here, which ends the carry-over of their
                    // last nonzero values from the one-second block.
                    tile.m_nDeletedFPS = 0;
                    tile.m_nLossFPS = 0;
                    tile.m_nAvgRecievedFrameTimeGap_calc = 0;
                    tile.m_nMaxRcvGap_calc = -1;
                    tile.m_nMinRcvGap_calc = -1;
                    tile.m_nShortage_calc = 0;
                }
            }

            // Stored for the next frame's full-decoding limit and for the VisibleTileCount
            // property.
            m_nVisibleTileCount = visibleTileCount;
        }

        /// <summary>
        /// Layout methods return early until both sizes are nonzero. Changing the size does not lay
        /// the tiles out again by itself.
        /// </summary>
        public void SetScreenSize(int nWidth, int nHeight)
        {
            if (m_ScreenSize.Width == nWidth && m_ScreenSize.Height == nHeight)
                return;

            m_ScreenSize.Width = nWidth;
            m_ScreenSize.Height = nHeight;
        }

        /// <summary>
        /// Three cases. First, a timed full screen of 1 to 30 seconds arms a one-shot timer.
        /// Second, a timeout above 30 cancels any timer and keeps the current full screen. Third,
        /// anything else, including turning full screen off, only clears the tick. After the chosen
        /// case, every located tile is updated.
        /// </summary>
        public void SetFullScreen(bool bFullScreen, UInt32 nTileID, int nTimeOut = 0, bool bUserClick = false, bool bIsAnimate = true)
        {
            // A repeat request inside the current timeout window is ignored while the selected
            // tile is still full screen. Example: nTimeOut 10 with the previous timed full screen
            // 4 seconds ago returns here. The tick difference is unsigned, so it stays correct
            // across GetTickCount wraparound.
            if (bFullScreen && nTimeOut > 0 && nTimeOut <= FULLSCREEN_MAXTIME)
            {
                uint nCurTick = Win32API.GetTickCount();
                if (m_nFullScreenTick != 0 && (nCurTick - m_nFullScreenTick) < nTimeOut * 1000)
                {
                    BaseTile tile = GetSelectedTile();
                    if (tile != null && tile.bFullScreen == true)
                        return;
                }

                if (m_Timer == null)
                {
                    // Created dormant (Timeout.Infinite). The Change call below arms it.
                    m_Timer = new Timer(OnTimer, this, Timeout.Infinite, Timeout.Infinite);
                }

                // A period of 0 makes the timer fire once. Its delay is EventSingleMode seconds,
                // not nTimeOut.
                m_Timer.Change(m_Params.EventSingleMode * 1000, 0);

                m_nFullScreenTick = nCurTick;
            }
            else if (bFullScreen && nTimeOut > FULLSCREEN_MAXTIME)
            {
                if (m_Timer != null)
                {
                    WaitHandle waitHandle = new AutoResetEvent(false);
                    m_Timer.Dispose(waitHandle);
                    waitHandle.WaitOne(Timeout.Infinite, false);
                    waitHandle.Close();
                    m_Timer = null;
                }
                m_nFullScreenTick = 0;

                BaseTile tile = GetSelectedTile();
                // With the timer cancelled, a tile that is already full screen stays as it is, and
                // the request is dropped.
                if (tile != null && tile.bFullScreen == true)
                    return;
            }
            else
            {
                // A zero tick makes a timer callback that is still pending do nothing.
                m_nFullScreenTick = 0;
            }

            BaseTile[] lstTile = null;
            lock (m_lstTile)
            {
                lstTile = m_lstTile.ToArray();
            }

            foreach (BaseTile tile in lstTile)
            {
                // Tiles not placed in the current layout are neither shown nor hidden by
                // full-screen changes.
                if (tile.bLocated == false)
                    continue;

                if (bFullScreen)
                {
                    if (tile.nTileID == nTileID)
                    {
                        tile.bVisible = true;
                        tile.bSelected = true;

                        // Without animation, the tile's own SetFullScreen switches it immediately.
                        // Otherwise only the flag is set.
                        if (tile.GetType() == typeof(Tile) && !bIsAnimate)
                            ((Tile)tile).SetFullScreen(true, false);
                        else
                            tile.bFullScreen = true;

                        if (tile.GetType() == typeof(Tile))
                        {
                            // A tile already at or above the high-profile size needs no profile
                            // change.
                            if (tile.TileRect.Width >= m_Params.HighProfileTileWidth && tile.TileRect.Height >= m_Params.HighProfileTileHeight)
                                continue;
                            if (tile.Status.m_nStreamType == STREAM_TYPE.STREAM_XVC)
                            {
                                // XVC streams that are not on the high profile are closed and
                                // reopened so the owner can pick the high profile. The product is
                                // nonzero only when both the high and low profiles are nonzero.
                                // bHide is raised around the reopen, and keep-aspect-ratio is
                                // saved and restored because the reopen may change it.
                                if (tile.Status.m_nCurProfile != tile.Status.m_nProfileHigh && ((Tile)tile).Status.m_nProfileHigh * ((Tile) tile).Status.m_nProfileLow != 0)
                                {
                                    //profile을 high profile 0x0 인경우 전체화면에서 hide 처리 않되도록 수정
                                    tile.bHide = true;
                                    bool bKeepRatio = tile.bKeepAspectRatio;
                                    this.TileMediaControl((Tile)tile, false);
                                    this.TileMediaControl((Tile)tile, true);

                                    tile.bKeepAspectRatio = bKeepRatio;
                                    tile.bHide = false;
                                }
                            }
                            else if (tile.Status.m_nStreamType == STREAM_TYPE.STREAM_DUAL)
                            {
                                // Dual streams on PROFILE_6 are asked to switch to PROFILE_4.
                                // Leaving full screen switches them back.
                                if (tile.Status.m_nProfileType == PROFILE_TYPE.PROFILE_6)
                                {
                                    this.TileProfileTypeControl((Tile)tile, PROFILE_TYPE.PROFILE_4);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Every other located tile is hidden and deselected. If
                        // media-close-on-full-screen is enabled and the user clicked, its open,
                        // non-hidden stream is also closed and marked hidden, to be reopened when
                        // full screen ends.
                        tile.bVisible = false;
                        tile.bSelected = false;
                        tile.bFullScreen = false;
                        if (tile.GetType() == typeof(Tile) && m_bFullScreenMediaClose && bUserClick && ((Tile)tile).bMediaOpen == true && tile.bHide == false)
                        {
                            tile.bHide = true;
                            this.TileMediaControl((Tile)tile, false);
                        }
                    }
                }
                else
                {
                    // Leaving full screen: every located tile becomes visible again.
                    tile.bVisible = true;
                    tile.bFullScreen = false;

                    if (tile.nTileID == nTileID && tile.GetType() == typeof(Tile))
                    {
                        // The tile leaving full screen goes back to the low profile (XVC) or to
                        // PROFILE_6 (dual) only when its grid cell is smaller than the
                        // high-profile size in either dimension.
                        if (tile.TileRect.Width < m_Params.HighProfileTileWidth || tile.TileRect.Height < m_Params.HighProfileTileHeight)
                        {
                            if (tile.Status.m_nStreamType == STREAM_TYPE.STREAM_XVC)
                            {
                                if (tile.Status.m_nCurProfile != tile.Status.m_nProfileLow && ((Tile)tile).Status.m_nProfileHigh * ((Tile)tile).Status.m_nProfileLow != 0)
                                {
                                    tile.bHide = true;
                                    bool bKeepRatio = tile.bKeepAspectRatio;
                                    this.TileMediaControl((Tile)tile, false);
                                    this.TileMediaControl((Tile)tile, true);

                                    tile.bKeepAspectRatio = bKeepRatio;
                                    tile.bHide = false;
                                }
                            }
                            else if (tile.Status.m_nStreamType == STREAM_TYPE.STREAM_DUAL)
                            {
                                if (tile.Status.m_nProfileType == PROFILE_TYPE.PROFILE_4)
                                {
                                    this.TileProfileTypeControl((Tile)tile, PROFILE_TYPE.PROFILE_6);
                                }
                            }
                        }
                    }

                    // Each hidden camera tile is reopened. For dual-stream event playback, the
                    // recording time, speed and control state of the full-screen tile are first
                    // copied to every tile of the same device, so reopened tiles resume at the
                    // same playback point.
                    if (tile.GetType() == typeof(Tile) && tile.bHide)
                    {
                        if ((tile as Tile).Status.m_nStreamType == STREAM_TYPE.STREAM_DUAL && (((uint)(tile as Tile).Status.m_nPlayCapV2) & (uint)CAP2.EVENT_PLAY) == (uint)CAP2.EVENT_PLAY)
                        {
                            Tile fulTile = GetTileWithTileID(nTileID);
                            if (fulTile != null)
                            {
                                foreach (BaseTile sub_tile in lstTile)
                                {
                                    if (sub_tile.Status.m_DeviceUuid == fulTile.Status.m_DeviceUuid)
                                    {
                                        ((Tile)sub_tile).tRecTime = fulTile.tRecTime;
                                        ((Tile)sub_tile).Status.m_nPbSpeed = fulTile.Status.m_nPbSpeed;
                                        ((Tile)sub_tile).Status.m_nPbCtrl = fulTile.Status.m_nPbCtrl;
                                    }
                                }
                            }
                        }
                        this.TileMediaControl((Tile)tile, true);
                        tile.bHide = false;
                    }
                }
            }
        }

        /// <summary>
        /// Searches tiles of any type by ID and returns the first match in list order, or null.
        /// </summary>
        public BaseTile GetTile(UInt32 nTileID)
        {
            lock (m_lstTile)
            {
                return m_lstTile.Find(delegate(BaseTile tile) { return tile.nTileID == nTileID; });
            }
        }

        /// <summary>
        /// Index into the full list; any index outside the list returns null.
        /// </summary>
        public BaseTile GetTileIndex(int nIndex)
        {
            lock (m_lstTile)
            {
                if (nIndex < 0 || nIndex >= m_lstTile.Count)
                {
                    return null;
                }
                return m_lstTile[nIndex];
            }
        }

        /// <summary>
        /// nTileID is used here as a list position. It returns null when the position is past the
        /// end or the slot holds null.
        /// </summary>
        public BaseTile GetTileByTileIndex(int nTileID)
        {
            lock (m_lstTile)
            {
                if (m_lstTile.Count > nTileID && m_lstTile[nTileID] != null)
                {
                    return m_lstTile[nTileID];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first located tile of any type after the one with the given ID. There is no
        /// wraparound, so the last tile, or an ID not in the list, gives null.
        /// </summary>
        public BaseTile GetNextTile(BaseTile tile)
        {
            BaseTile nextTile = null;
            bool findIt = false;

            lock (m_lstTile)
            {
                for (int i = 0; i < m_lstTile.Count; i++)
                {
                    nextTile = m_lstTile[i];
                    if (findIt && nextTile.bLocated)
                        return nextTile;

                    if (tile.nTileID == nextTile.nTileID)
                    {
                        findIt = true;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// First tile whose exact type is MapTile, or null. The minimap tile is kept outside the
        /// list and is never returned here.
        /// </summary>
        public MapTile GetMapTile()
        {
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() == typeof(MapTile))
                        return (MapTile)tile;
                }
            }
            return null;
        }

        public bool HasMapTile()
        {
            lock (m_lstTile)
            {
                return m_lstTile.Exists(delegate(BaseTile tile) { return tile.GetType() == typeof(MapTile); });
            }
        }

        /// <summary>
        /// First tile of any type whose status is recording, or null.
        /// </summary>
        public BaseTile GetRecordTile()
        {
            lock (m_lstTile)
            {
                return m_lstTile.Find(delegate(BaseTile tile) { return tile.Status.m_bRecord; });
            }
        }

        /// <summary>
        /// First camera tile with either the microphone or the speaker active.
        /// </summary>
        public BaseTile GetMicSpeakerTile()
        {
            lock (m_lstTile)
            {
                return m_lstTile.Find(delegate(BaseTile tile) {
                    return tile.GetType() == typeof(Tile) &&
                            (((Tile)tile).bMic ||
                             ((Tile)tile).bSpeaker);
                });
            }
        }

        /// <summary>
        /// Matches camera UUID on every tile, whatever its media or hidden state. It returns the
        /// tile's own status object.
        /// </summary>
        public TileStatus GetTileStatus(Guid CamUID)
        {
            BaseTile tile = null;
            lock (m_lstTile)
            {
                tile = m_lstTile.Find(
                    delegate(BaseTile tile1)
                    {
                        return tile1.Status.m_CamUuid == CamUID;
                    }
                );
            }

            if (tile != null)
            {
                return tile.Status;
            }
            return null;
        }

        /// <summary>
        /// Hit test only: the first tile in list order with a non-map region at the point, with no
        /// change to selection.
        /// </summary>
        public BaseTile GetTileByMousePoint(int nX, int nY)
        {
            lock (m_lstTile)
            {
                return m_lstTile.Find(delegate(BaseTile tile) { return tile.FindRegion(nX, nY) != REGION_TYPE.NONE && tile.FindRegion(nX, nY) != REGION_TYPE.MAP_AREA; });
            }
        }

        /// <summary>
        /// First tile in list order whose region at the point is the map area.
        /// </summary>
        public BaseTile GetMapTileByMousePoint(int nX, int nY)
        {
            lock (m_lstTile)
            {
                return m_lstTile.Find(delegate(BaseTile tile) { return tile.FindRegion(nX, nY) == REGION_TYPE.MAP_AREA; } );
            }
        }
        /// <summary>
        /// True only when a minimap tile is set and the point falls in its map area.
        /// </summary>
        public bool GetMiniMapTileByMousePoint(int nX, int nY)
        {
            if (this.MiniMapTile != null)
            {
                if (MiniMapTile.FindRegion(nX, nY) == REGION_TYPE.MAP_AREA)
                    return true;                
            }

            return false;            
        }

        /// <summary>
        /// Statuses of the open, non-hidden camera tiles in list order. RefreshAutoLayoutPattern
        /// uses this order to decide which tiles move forward.
        /// </summary>
        public List<TileStatus> GetMediaOpenedTilesStatus()
        {
            List<TileStatus> status = new List<TileStatus>();
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() != typeof(Tile))
                        continue;

                    if (((Tile)tile).Status.m_bMediaOpen == true && !((Tile)tile).bHide)
                    {
                        status.Add(((Tile)tile).Status);
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// First open camera tile with the media ID; closed tiles never match.
        /// </summary>
        public Tile GetTileWithMediaID(UInt32 nMediaID)
        {
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() != typeof(Tile))
                        continue;

                    if (((Tile)tile).bMediaOpen && ((Tile)tile).nMediaID == nMediaID)
                        return (Tile)tile;
                }
                return null;
            }
        }

        /// <summary>
        /// Drag-and-drop insert: the tile with nTileID2 takes the slot of the tile with nTileID1,
        /// and each tile in between shifts one slot toward the gap left behind, both in list
        /// position and in rectangle. Example: [A,B,C,D] with D dropped on A gives [D,A,B,C], with
        /// A taking B's rectangle, B taking C's, C taking D's and D taking A's. Equal indexes
        /// change nothing.
        /// </summary>
        public void InsertTilePosition(uint nTileID1, uint nTileID2, DRAG_HIGHLIGHT_STATUS hstatus)
        {
            lock (m_lstTile)
            {
                BaseTile tile1 = null;
                BaseTile tile2 = null;
                int nIdx1 = 0;
                int nIdx2 = 0;
                for (int i = 0; i < m_lstTile.Count; i++)
                {
                    BaseTile tile = m_lstTile[i];
                    if (tile.nTileID == nTileID1)
                    {
                        tile1 = tile;
                        nIdx1 = i;
                    }
                    else if (tile.nTileID == nTileID2)
                    {
                        tile2 = tile;
                        nIdx2 = i;
                    }
                }

                if (nIdx1 < nIdx2)
                {
                    // Dropping on the right half of a target that lies before the dragged tile
                    // moves the insert slot one place right.
                    switch (hstatus)
                    {
                        case DRAG_HIGHLIGHT_STATUS.RIGHT:
                            nIdx1++;
                            // Stops when that step would run past the end of the list or land on
                            // the dragged tile itself.
                            if (nIdx1 >= m_lstTile.Count || nIdx1 == nIdx2)
                                return;
                            tile1 = m_lstTile[nIdx1];
                            break;
                    }
                }
                else if (nIdx2 < nIdx1)
                {
                    switch (hstatus)
                    {
                        // For a target after the dragged tile, a left-half drop moves the slot one
                        // place left, with the matching bounds stop.
                        case DRAG_HIGHLIGHT_STATUS.LEFT:
                            nIdx1--;
                            if (nIdx1 < 0 || nIdx1 == nIdx2)
                                return;
                            tile1 = m_lstTile[nIdx1];
                            break;
                    }
                }

                if (tile1 == null || tile2 == null)
                    return;

                // r1 is read after the slot adjustment above, so the dragged tile gets the
                // rectangle of the final target.
                Rectangle r1 = tile1.TileRect;
                Rectangle r2 = tile2.TileRect;

                // Each tile from the slot to just before the dragged one takes its right
                // neighbour's rectangle. The span is then removed and rebuilt as the dragged tile
                // followed by the shifted tiles.
                if (nIdx1 < nIdx2)
                {
                    List<BaseTile> lstTmp = new List<BaseTile>();
                    for (int i = nIdx1; i < nIdx2; i++)
                    {
                        Rectangle rTmp = m_lstTile[i + 1].TileRect;
                        m_lstTile[i].SetTileRect(rTmp, Size.Empty);
                        lstTmp.Add(m_lstTile[i]);
                    }
                    tile2.SetTileRect(r1, Size.Empty);
                    for (int i = nIdx2; i >= nIdx1; i--)
                        m_lstTile.RemoveAt(i);
                    m_lstTile.Insert(nIdx1, tile2);
                    int x = 0;
                    for (int i = nIdx1 + 1; i <= nIdx2; i++)
                        m_lstTile.Insert(i, lstTmp[x++]);
                }
                else if (nIdx2 < nIdx1)
                {
                    // Mirror case: each tile from the slot down to just after the dragged one
                    // takes its left neighbour's rectangle, and is collected in reverse order.
                    // Example: [A,B,C,D] with A dropped on D gives [B,C,D,A].
                    List<BaseTile> lstTmp = new List<BaseTile>();
                    for (int i = nIdx1; i > nIdx2; i--)
                    {
                        Rectangle rTmp = m_lstTile[i - 1].TileRect;
                        m_lstTile[i].SetTileRect(rTmp, Size.Empty);
                        lstTmp.Add(m_lstTile[i]);
                    }
                    tile2.SetTileRect(r1, Size.Empty);
                    for (int i = nIdx1; i >= nIdx2; i--)
                        m_lstTile.RemoveAt(i);

                    // The collected tiles are reinserted in reverse so they keep their original
                    // relative order, and the dragged tile goes into the freed last slot.
                    int x = lstTmp.Count - 1;
                    for (int i = nIdx2; i <= nIdx1 - 1; i++)
                        m_lstTile.Insert(i, lstTmp[x--]);

                    m_lstTile.Insert(nIdx1, tile2);
                }
            }
        }

        /// <summary>
        /// Exchanges the two tiles' rectangles and list positions. IDs not found in the list leave
        /// everything unchanged.
        /// </summary>
        public void SwitchTilePosition(uint nTileID1, uint nTileID2)
        {
            lock (m_lstTile)
            {
                BaseTile tile1 = null;
                BaseTile tile2 = null;
                int nIdx1 = 0;
                int nIdx2 = 0;
                for (int i = 0; i < m_lstTile.Count; i++)
                {
                    BaseTile tile = m_lstTile[i];
                    if (tile.nTileID == nTileID1)
                    {
                        tile1 = tile;
                        nIdx1 = i;
                    }
                    else if (tile.nTileID == nTileID2)
                    {
                        tile2 = tile;
                        nIdx2 = i;
                    }
                }

                if (tile1 == null || tile2 == null)
                    return;

                Rectangle r1 = tile1.TileRect;
                Rectangle r2 = tile2.TileRect;

                tile1.SetTileRect(r2, Size.Empty);
                tile2.SetTileRect(r1, Size.Empty);

                // tile2 takes tile1's bLocated and bVisible values, and tile1 keeps its own.
                bool bLocation = false;
                bLocation = tile1.bLocated;
                tile2.bLocated = tile1.bLocated;
                tile1.bLocated = bLocation;

                bool bVisbile = false;
                bVisbile = tile1.bVisible;
                tile2.bVisible = tile1.bVisible;
                tile1.bVisible = bVisbile;

                // The higher index is removed first so the lower index stays valid. Inserting at
                // the lower index first puts each tile back at the other's original position.
                // Example: swapping A and C in [A,B,C] gives [C,B,A].
                if (nIdx1 < nIdx2)
                {
                    m_lstTile.RemoveAt(nIdx2);
                    m_lstTile.RemoveAt(nIdx1);
                    m_lstTile.Insert(nIdx1, tile2);
                    m_lstTile.Insert(nIdx2, tile1);
                }
                else if (nIdx1 > nIdx2)
                {
                    m_lstTile.RemoveAt(nIdx1);
                    m_lstTile.RemoveAt(nIdx2);
                    m_lstTile.Insert(nIdx2, tile1);
                    m_lstTile.Insert(nIdx1, tile2);
                }
            }
        }

        /// <summary>
        /// Returns the new flip state. A missing tile, or one that is not a camera tile, also
        /// returns false, which looks the same as flip being turned off.
        /// </summary>
        public bool ToggleFlipTile(UInt32 nTileID)
        {
            BaseTile tile = GetTile(nTileID);
            
            if (tile == null )
                return false;

            if (tile.GetType() != typeof(Tile))
                return false;

            return ((Tile)tile).bFlip = !((Tile)tile).bFlip;
        }

        /// <summary>
        /// Same toggle, applied to the currently selected tile.
        /// </summary>
        public bool ToggleFlipSelectedTile()
        {
            BaseTile tile = GetSelectedTile();
            
            if (tile == null || tile.GetType() != typeof(Tile))
                return false;

            return ((Tile)tile).bFlip = !((Tile)tile).bFlip;
        }

        /// <summary>
        /// Applies a device connect or disconnect event to the open camera tiles outside panorama
        /// layouts. A tile is affected only if the event data holds a Recorder whose UUID is the
        /// tile's device UID.
        /// </summary>
        public void Fire_DeviceConnect(EventObj evtObj)
        {
            List<Tile> lstTile = GetTileWithMediaOpenStatus();
            foreach (Tile tile in lstTile)
            {
                if (evtObj.m_lstData.Find(delegate(BaseObj list) {
                    return list.GetType() == typeof(Recorder) ? ((Recorder)list).Uuid == tile.nDeviceUID : false;
                }) == null)
                    continue;

                if (evtObj.m_nCommand == EVENT_TYPE.DEVICE_CONNECTED)
                {
                    tile.bConnect = true;
                    tile.bDisable = false;
                    // On connect, the tile is marked connected and enabled. Its camera details are
                    // refreshed only when the event also carries a Camera with the tile's camera
                    // UUID.
                    Camera cam = (Camera)evtObj.m_lstData.Find(delegate(BaseObj list) {
                        return (list is Camera) ? ((Camera)list).Uuid == tile.nCamUID : false;
                    });

                    if (cam != null)
                    {
                        ENTITY_STATUS status = cam.Status;
                        ENTITY_CAPABILITY cap = cam.Capability;
                        bool covertModeEnable = false;

                        // Covert display is turned on only for a covert camera when the user's
                        // capabilities lack the CAP3.COVERT bit.
                        if(cam.m_bCovert == true )
                        {
                            //covert mode                        
                           if( ((uint)tile.nUserCap & (uint)CAP3.COVERT) != (uint)CAP3.COVERT )
                           {
                               covertModeEnable = true;                               
                           }
                           
                        }

                        // The capability bits passed to the tile are adjusted from the camera's
                        // video and audio switches before both SetCameraInfo and
                        // SetCameraCapability receive them.
                        if(cam.m_bVideoOn == false )
                            cap |= ENTITY_CAPABILITY.VIDEO_ON;

                        if(cam.m_bAudioOn == false )
                            cap &= ~ENTITY_CAPABILITY.AUDIO;

                        tile.SetCameraInfo(
                            (uint)cam.GetVideoProfile(PROFILE_TYPE.PROFILE_1),
                            (uint)cam.GetVideoProfile(PROFILE_TYPE.PROFILE_2),
                            cam.Name,
                            cam.Name2,
                            cam.PeerAddress,
                            cam.Uuid,
                            cam.ParentUuid,
                            status,
                            cap,
                            cam.ChannelSubType,
                            cam.m_nInstType,
                            cam.m_nLensType,
                            cam.Disable,
                            covertModeEnable);

                        tile.SetCameraCapability(cap, cam.PtzCap);
                    }
                }
                else if (evtObj.m_nCommand == EVENT_TYPE.DEVICE_DISCONNECTED)
                {
                    tile.bConnect = false;
                }
            }
        }

        /// <summary>
        /// 그리드 패턴을 설정하면서 Tile들의 On/Off 명령을 ref 파라메터를 통해 리턴한다. 이를 통해 Async 방식의 화면 전환 효과를 준다.
        /// 기존에는 그리드패턴을 설정하면서 동기방식으로 On/Off 명령을 처리하였다.
        /// </summary>
        public void SetLayoutPatternAndGetControlTiles(SCREEN_MODE nScreenMode, TilePatternData patternData, ref List<Tile> onTiles, ref List<Tile> offTiles , bool bAutoLayotMode=false)
        {
            //오토레이아웃 처리
            m_bAutoLayoutMode = bAutoLayotMode;

            // Auto-layout mode is recorded before this check, so it is kept even when layout is
            // skipped because no screen size has been set yet. On other paths this method fills
            // onTiles and offTiles for the caller to act on and never calls the media delegate.
            if (m_ScreenSize.Width == 0 || m_ScreenSize.Height == 0)
                return;

            // Cleared here and rebuilt by the loop below. nFullScreenTileID and LocatedTileCount
            // reflect only the latest layout.
            m_nFullScreenTileID = 0;
            m_nLocatedTileCount = 0;
            LayoutPattern = patternData;
            m_Params.ScreenMode = nScreenMode;

            BaseTile[] lstTile = null;
            lock (m_lstTile)
            {
                // The first map tile is moved to the front in 2X1, P1R7 and PAN_R modes, and to
                // the end otherwise, so later index-based cell assignment puts it where each mode
                // expects. m_Params.ScreenMode was already set to nScreenMode above.
                if (nScreenMode != SCREEN_MODE.SCREEN_NONE)
                {
                    //지도타일을 것을 내부 리스트의 제일 앞으로 이동
                    BaseTile fulTile = m_lstTile.Find(delegate(BaseTile tile) { return tile.GetType() == typeof(MapTile); });
                    if (fulTile != null)
                    {
                        m_lstTile.Remove(fulTile);
                        if (nScreenMode == SCREEN_MODE.SCREEN_2X1 || nScreenMode == SCREEN_MODE.SCREEN_P1R7 || m_Params.ScreenMode == SCREEN_MODE.SCREEN_PAN_R)
                            m_lstTile.Insert(0, fulTile);
                        else
                            m_lstTile.Add(fulTile);
                    }
                }

                // The loop runs over this copy outside the lock. SwitchTilePosition reorders the
                // live list later, but this array keeps the order as it was here.
                lstTile = new BaseTile[m_lstTile.Count];
                m_lstTile.CopyTo(lstTile);
            }

            Size size = new Size(m_ScreenSize.Width, m_ScreenSize.Height);

            for (int i = 0; i < lstTile.Length; i++)
            {
                BaseTile tile = lstTile[i];

                tile.SetXParams(m_Params);

                // P1R7 and PAN_R: the map tile fills the pattern's first cell, scaled to the
                // screen. Example: with 4 columns, a cell at x 0 spanning 3 on a 1920-wide screen
                // runs from 0 to 1440.
                if (nScreenMode == SCREEN_MODE.SCREEN_P1R7 || m_Params.ScreenMode == SCREEN_MODE.SCREEN_PAN_R)
                {
                    if (tile.GetType() == typeof(MapTile))
                    {
                        tile.bVisible = true;
                        tile.bLocated = true;
                        tile.bFullScreen = false;

                        int nTileX = (int)((float)LayoutPattern.m_lstTileRect[0].m_nX / LayoutPattern.m_nTotalColums * m_ScreenSize.Width);
                        int nTileY = (int)((float)LayoutPattern.m_lstTileRect[0].m_nY / LayoutPattern.m_nTotalRows * m_ScreenSize.Height);
                        int nTileR = (int)((float)(LayoutPattern.m_lstTileRect[0].m_nX + LayoutPattern.m_lstTileRect[0].m_nColumnSpan) / LayoutPattern.m_nTotalColums * m_ScreenSize.Width);
                        int nTileB = (int)((float)(LayoutPattern.m_lstTileRect[0].m_nY + LayoutPattern.m_lstTileRect[0].m_nRowSpan) / LayoutPattern.m_nTotalRows * m_ScreenSize.Height);

                        Rectangle rect = new Rectangle(nTileX, nTileY, nTileR - nTileX, nTileB - nTileY);
                        tile.SetTileRect(rect, size);
                    }
                    else if (tile.GetType() == typeof(Tile))
                    {
                        // Camera tiles in these modes are placed only when their media is open,
                        // and all of them get the fixed base size.
                        tile.bVisible = ((Tile)tile).Status.m_bMediaOpen ? true : false;
                        tile.bLocated = tile.bVisible;
                        tile.bFullScreen = false;
                        if (tile.bLocated)
                            m_nLocatedTileCount++;

                        int nTileX = 0, nTileY = 0, nTileW = m_BaseSizeTileInMap.Width, nTileH = m_BaseSizeTileInMap.Height;
                        // Index i - 1 is used because the map tile sits at index 0. Positions are
                        // scaled into a 748x440 area, four times the 187x110 base size. Example:
                        // cell (2,1) in a 4x4 pattern gives (374,110). Tiles past the pattern stay
                        // at (0,0).
                        if (i - 1 < LayoutPattern.m_lstTileRect.Count)
                        {
                            nTileX = (int)((float)LayoutPattern.m_lstTileRect[i - 1].m_nX / LayoutPattern.m_nTotalColums * 748);
                            nTileY = (int)((float)LayoutPattern.m_lstTileRect[i - 1].m_nY / LayoutPattern.m_nTotalRows * 440);
                        }

                        Rectangle rect = new Rectangle(nTileX, nTileY, nTileW, nTileH);
                        tile.SetTileRect(rect, size);
                    }
                }
                else
                {
                    // The full-screen tile's ID is captured before the flag is cleared further
                    // down.
                    if (tile.bFullScreen == true)
                    {
                        m_nFullScreenTileID = tile.nTileID;
                    }

                    // This tile has no cell in the pattern. An open, shown camera tile is first
                    // offered the slot of an earlier placed, visible tile with no media, so the
                    // stream keeps a cell. After the swap, tile refers to that empty tile, which
                    // is the one unplaced below.
                    if (LayoutPattern.m_lstTileRect.Count <= i)
                    {
                        if (tile.GetType() == typeof(Tile) && ((Tile)tile).bMediaOpen == true && tile.bHide == false)
                        {
                            for (int j = 0; j < LayoutPattern.m_lstTileRect.Count; j++)
                            {
                                BaseTile swtTile = lstTile[j];

                                if (swtTile.GetType() != typeof(Tile))
                                    continue;

                                if (swtTile.bLocated == true && swtTile.bVisible == true && ((Tile)swtTile).bMediaOpen == false)
                                {
                                    SwitchTilePosition(swtTile.nTileID, tile.nTileID);
                                    tile.bFullScreen = swtTile.bFullScreen;
                                    tile = swtTile;
                                    break;
                                }
                            }

                            tile.bLocated = false;
                            tile.bVisible = false;
                            tile.bFullScreen = false;
                            // Reached with media open only when no empty slot was found. The open
                            // tile is then hidden and queued in offTiles so the caller can close
                            // it.
                            if (((Tile)tile).bMediaOpen == true && tile.bHide == false)
                            {
                                tile.bHide = true;
                                offTiles.Add((Tile)tile);
                            }
                        }
                        else
                        {
                            tile.bLocated = false;
                            tile.bVisible = false;
                            tile.bFullScreen = false;
                        }
                    }
                    else 
                    {
                        // This tile has a cell. A hidden camera tile is queued in onTiles for
                        // reopening, and its flag is cleared.
                        tile.bLocated = true;
                        tile.bVisible = true;
                        tile.bFullScreen = false;

                        if (tile.GetType() == typeof(Tile) && tile.bHide)
                        {
                            // For dual-stream event playback, the returning tile copies recording
                            // time, speed and control state from a visible tile of the same
                            // device, so it resumes in step with that tile.
                            if ((tile as Tile).Status.m_nStreamType == STREAM_TYPE.STREAM_DUAL && (((uint)(tile as Tile).Status.m_nPlayCapV2) & (uint)CAP2.EVENT_PLAY) == (uint)CAP2.EVENT_PLAY)
                            {
                                foreach (BaseTile sub_tile in lstTile)
                                {
                                    if (sub_tile.GetType() == typeof(MapTile))
                                        continue;

                                    if (sub_tile.Status.m_DeviceUuid == (tile as Tile).Status.m_DeviceUuid && ((Tile)sub_tile).bHide == false)
                                    {
                                        (tile as Tile).tRecTime = (sub_tile as Tile).tRecTime;
                                        ((Tile)tile).Status.m_nPbSpeed = ((Tile)sub_tile).Status.m_nPbSpeed;
                                        ((Tile)tile).Status.m_nPbCtrl = ((Tile)sub_tile).Status.m_nPbCtrl;
                                    }
                                }
                            }
                            onTiles.Add((Tile)tile);
                            tile.bHide = false;
                        }

                        // Map tiles lose one pixel on the right and bottom edges and are given
                        // their own size as the reference size. Example: on a 2x2 pattern at
                        // 1920x1080, cell (1,0) runs from X 960 to 1919, a width of 959.
                        if (tile.GetType() == typeof(MapTile))      //지도타일
                        {
                            int nTileX = (int)((float)LayoutPattern.m_lstTileRect[i].m_nX / LayoutPattern.m_nTotalColums * (float)size.Width);
                            int nTileY = (int)((float)LayoutPattern.m_lstTileRect[i].m_nY / LayoutPattern.m_nTotalRows * (float)size.Height);
                            int nTileR = (int)((float)(LayoutPattern.m_lstTileRect[i].m_nX + LayoutPattern.m_lstTileRect[i].m_nColumnSpan) / LayoutPattern.m_nTotalColums * (float)size.Width - 1);
                            int nTileB = (int)((float)(LayoutPattern.m_lstTileRect[i].m_nY + LayoutPattern.m_lstTileRect[i].m_nRowSpan) / LayoutPattern.m_nTotalRows * (float)size.Height - 1);

                            Rectangle rect = new Rectangle(nTileX, nTileY, nTileR - nTileX, nTileB - nTileY);
                            tile.SetTileRect(rect, new Size(rect.Width, rect.Height));
                        }
                        else            //카메라타일
                        {
                            // Camera tiles use the exact cell edges, so neighbouring tiles share a
                            // boundary. Example: 3 columns on 1920 puts cell 1 at X 640 with width
                            // 640. Only camera tiles are counted as located here.
                            int nTileX = (int)((float)LayoutPattern.m_lstTileRect[i].m_nX / LayoutPattern.m_nTotalColums * (float)size.Width);
                            int nTileY = (int)((float)LayoutPattern.m_lstTileRect[i].m_nY / LayoutPattern.m_nTotalRows * (float)size.Height);
                            int nTileR = (int)((float)(LayoutPattern.m_lstTileRect[i].m_nX + LayoutPattern.m_lstTileRect[i].m_nColumnSpan) / LayoutPattern.m_nTotalColums * (float)size.Width);
                            int nTileB = (int)((float)(LayoutPattern.m_lstTileRect[i].m_nY + LayoutPattern.m_lstTileRect[i].m_nRowSpan) / LayoutPattern.m_nTotalRows * (float)size.Height);

                            Rectangle rect = new Rectangle(nTileX, nTileY, nTileR - nTileX, nTileB - nTileY);
                            tile.SetTileRect(rect, size);
                            m_nLocatedTileCount++;

                        }
                    }
                }
            }

            // Lays out the minimap again against the map tile's new rectangle. When a map tile
            // exists, this needs MiniMapTile to be set.
            SetMiniMapTileRect();
        }

        /// <summary>
        /// 그리드 패턴을 설정하고 ref 파라미터를 활용해 Tile의 On/Ff 명령을 활용하지 않고 Async 방식으로 처리한다.
        /// 기존에는 그리드패턴을 설정하면서 Tile의 On/Off 명령을 동기방식으로 처리하였다.
        /// </summary>
        public void SetLayoutPattern(SCREEN_MODE nScreenMode, TilePatternData patternData, bool bAutoLayotMode = false)
        {
            // Runs the layout and then carries out the open and close requests straight away
            // through TileMediaControl, open requests first. The delegate must be set whenever
            // either list is non-empty.
            List<Tile> onTiles = new List<Tile>();
            List<Tile> offTiles = new List<Tile>() ;

            this.SetLayoutPatternAndGetControlTiles(nScreenMode, patternData, ref onTiles, ref offTiles, bAutoLayotMode);

            //OnOffd 명령은 차후에 별도 처리
            if (onTiles.Count() > 0)
            {
                foreach (Tile tile in onTiles)
                    this.TileMediaControl(tile, true);
            }

            if (offTiles.Count() > 0)
            {
                foreach (Tile tile in offTiles)
                    this.TileMediaControl(tile, false);
            }
        }

        /// <summary>
        /// Pushes the event map-link and map-icon flags and the minimap settings to every map tile
        /// in the list and to the separate minimap tile. Camera tiles receive only the IV-rule
        /// display flag.
        /// </summary>
        public void SetIV_LinkMap_MoveMapIcon_Status(SystemInfo sysInfo)
        {
            lock (m_lstTile)
            {
                //eb/ga/를 사용하지 않으면 전체화면 지도는 등록되어 있지 않아 null 값이 나옴
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() == typeof(MapTile))
                    {
                        tile.bEventMapLink = sysInfo.m_bEventMapLink;
                        tile.bEventMoveMapIcon = sysInfo.m_bEventMoveMapIcon;

                        ((MapTile)tile).bEnableMiniMapMode = sysInfo.m_bEnableMiniMapMode;
                        ((MapTile)tile).fMiniMapSizeRatio = sysInfo.m_fMiniMapSizeRatio;
                        ((MapTile)tile).nMiniMapPosition = sysInfo.m_nMiniMapPos;
                    }

                    if (tile.GetType() == typeof(Tile))
                    {
                        ((Tile)tile).bDisplayIvRule = sysInfo.m_bDisplayIVRule;
                    }
                }

                if (this.MiniMapTile != null)
                {
                    this.MiniMapTile.bEventMapLink = sysInfo.m_bEventMapLink;
                    this.MiniMapTile.bEventMoveMapIcon = sysInfo.m_bEventMoveMapIcon;

                    this.MiniMapTile.bEnableMiniMapMode = sysInfo.m_bEnableMiniMapMode;
                    this.MiniMapTile.bEnableMiniMapMode = sysInfo.m_bEnableMiniMapMode;
                    this.MiniMapTile.fMiniMapSizeRatio = sysInfo.m_fMiniMapSizeRatio;
                    this.MiniMapTile.nMiniMapPosition = sysInfo.m_nMiniMapPos;
                }
            }
        }

        /// <summary>
        /// Turns the IV-rule display on or off on every camera tile.
        /// </summary>
        public void SetIVEnable(bool bIVEnable)
        {
            lock (m_lstTile)
            {
                foreach (BaseTile tile in m_lstTile)
                {
                    if (tile.GetType() == typeof(Tile))
                    {
                        ((Tile)tile).bDisplayIvRule = bIVEnable;
                    }
                }
            }
        }

        /// <summary>
        /// Only logs the call and forces a full garbage collection.
        /// </summary>
        public void HoldRenderingOfDecoder()
        {
            LogLib.LogManager.OutputDebugString(LogType.INFORMATION, this, "[EXECUTE] TileCenter.HoldRenderingOfDecoder");

            GC.Collect();
        }

        /// <summary>
        /// Only logs the call.
        /// </summary>
        public void ResumeRenderingOfDecoder()
        {
            LogLib.LogManager.OutputDebugString(LogType.STATE_RELATION, this, "[EXECUTE] TileCenter.ResumeRenderingOfDecoder");
        }

        //2단계 레이아웃 타일구성 기능
        public void RefreshAutoLayoutPattern(int nCameraCount)
        {
            //OverlapScreen에서 사용하는 기능은 모니터 추가시 변경X
            if (m_bAutoLayoutMode == false)
                return;

            // Finds the smallest m from 1 to 11 with m * m at least nCameraCount. Example: 10
            // cameras give m = 4. Above 121 cameras, the loop ends with m = 12 and n is capped at
            // 11.
            int m, n;
            for (m = 1; m < 12; m++)
            {
                if (m * m >= nCameraCount)
                    break;
            }

            n = m == 12 ? 11 : m;

            TilePatternData newLayout = TilePatternData.MakeTilePatternData(m, n);

            // No relayout when the new pattern has the same rows, columns and cell count as the
            // current one.
            if (newLayout.m_nTotalRows == LayoutPattern.m_nTotalRows &&
                newLayout.m_nTotalColums == LayoutPattern.m_nTotalColums &&
                newLayout.m_lstTileRect.Count == LayoutPattern.m_lstTileRect.Count)
                return;

            // Each camera slot, in list order, uses up one entry from the statuses of the open
            // tiles. A slot holding a closed tile is swapped with the tile named by that entry,
            // which moves open tiles toward the front before the new, smaller pattern is applied.
            List<TileStatus> onTiles = GetMediaOpenedTilesStatus();
            for (int i = 0; i < m_lstTile.Count; i++)
            {
                if (onTiles.Count == 0)
                    break;

                if (m_lstTile[i] is Tile)
                {
                    Tile tile = m_lstTile[i] as Tile;
                    if (tile.bMediaOpen)
                    {
                        onTiles.RemoveAt(0);
                    }
                    else
                    {
                        SwitchTilePosition(tile.nTileID, onTiles.ElementAt(0).m_nTileID);
                        onTiles.RemoveAt(0);
                    }
                }
            }

            // Applies the pattern in SCREEN_1X1 mode with auto layout kept on, so later refreshes
            // keep working.
            SetLayoutPattern(SCREEN_MODE.SCREEN_1X1, newLayout,true);
        }

        /// <summary>
        /// The pattern applied by the latest layout call, or Base4x4 before any layout.
        /// </summary>
        public TilePatternData nLayoutPattern
        {
            get { return LayoutPattern; }
        }

        /// <summary>
        /// Captured only by the non-P1R7 and non-PAN_R layout path; any other path leaves it at 0.
        /// </summary>
        public UInt32 nFullScreenTileID
        {
            get { return m_nFullScreenTileID; }
        }

        /// <summary>
        /// Count of camera tiles given a cell by the last layout call.
        /// </summary>
        public int LocatedTileCount
        {
            get { return m_nLocatedTileCount; }
        }

        public Size BaseSizeTileInMap
        {
            get { return m_BaseSizeTileInMap; }
        }

        public Size ScreenSize
        {
            get { return m_ScreenSize; }
        }

        /// <summary>
        /// When true, a user-clicked full screen closes the media of the tiles it hides.
        /// </summary>
        public bool bFullScreenMediaClose
        {
            get { return m_bFullScreenMediaClose; }
            set { m_bFullScreenMediaClose = value; }
        }

        /// <summary>
        /// Kept outside the tile list. Lookups and navigation never see it, but DeleteAllTile
        /// disposes it.
        /// </summary>
        public MapTile MiniMapTile
        {
            get { return m_tileMiniMap; }
            set { m_tileMiniMap = value; }
        }

        public bool AutoLayoutMode
        {
            get { return m_bAutoLayoutMode; }
            set { m_bAutoLayoutMode = value; }
        }

        /// <summary>
        /// Visible camera tiles counted by the last Render call.
        /// </summary>
        public int VisibleTileCount
        {
            get { return m_nVisibleTileCount; }
        }
        #endregion
        #region Private

        /// <summary>
        /// Set once Dispose has run, so the cleanup is not repeated.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Times the one-second statistics windows in Render.
        /// </summary>
        System.Diagnostics.Stopwatch m_fpsStopWatch = new System.Diagnostics.Stopwatch();
        Size m_ScreenSize = new Size(0, 0);
        /// <summary>
        /// Fixed tile size used for camera tiles in P1R7 and PAN_R layouts.
        /// </summary>
        Size m_BaseSizeTileInMap = new Size(187, 110);
        /// <summary>
        /// The tile list, which also serves as the lock object for every guarded method. Its order
        /// decides grid cells and navigation order.
        /// </summary>
        List<BaseTile> m_lstTile = new List<BaseTile>();

        /// <summary>
        /// Current grid pattern, replaced by each layout call.
        /// </summary>
        TilePatternData LayoutPattern = TilePatternData.Base4x4;

        XParams m_Params;
        UInt32 m_nFullScreenTileID = 0;
        int m_nLocatedTileCount = 0;

        /// <summary>
        /// GetTickCount value at the start of the current timed full screen; 0 means none is
        /// active.
        /// </summary>
        uint m_nFullScreenTick = 0;

        /// <summary>
        /// One-shot timer for timed full screen; null when not armed.
        /// </summary>
        Timer m_Timer;

        MapTile m_tileMiniMap = null;

        bool m_bFullScreenMediaClose=false;
        /// <summary>
        /// Timeouts from 1 to this many seconds arm the timer; larger values cancel it.
        /// </summary>
        const int FULLSCREEN_MAXTIME=30;

        /// <summary>
        /// Frames rendered in the current 300-window logging period.
        /// </summary>
        public long m_TotalRenderCnt = 0;
        /// <summary>
        /// Number of one-second windows elapsed; drives the every-3rd and every-300th steps.
        /// </summary>
        long m_fpsTickCount = 0;

        /// <summary>
        /// These three flags are copied onto each visible camera tile on every Render call.
        /// </summary>
        public bool m_bMergeEvent = false;
        public bool m_bSequenceMode = false;
        public bool m_bEventLineBlink = false;
        private int m_nVisibleTileCount = 0;

        /// <summary>
        /// Set by layout calls. When it is false, RefreshAutoLayoutPattern does nothing.
        /// </summary>
        private bool m_bAutoLayoutMode = false;
        #endregion

    }
}
