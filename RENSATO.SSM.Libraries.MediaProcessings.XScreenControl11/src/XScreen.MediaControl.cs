/*
 * Routes media requests from a screen to its tiles: open requests pick a starting tile and then
 * fill tiles one request at a time, while control and close requests go to tiles found by media
 * ID, camera UID or selection. The public open entry points choose the first tile, or hand
 * everything to MediaOpen_FromAutoLayout when the tile center is in auto-layout mode.
 * MediaOpenFromTile then walks the request list, moving to the next tile through GetNextTile after
 * each request. It calls Req_MediaOpen and writes the screen, tile and media IDs back into each
 * request object. Tile scans work on an array copied under a lock on m_TileCenter.TileList, and
 * each close path recounts opened tiles for RefreshAutoLayoutPattern. The synchronized-playback
 * and frame-play helpers pass their calls straight to m_TimeSynchronizer and m_FramePlayer.
 */
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using System;
using System.Collections.Generic;
using System.Linq;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using System.Windows.Forms;
using System.Drawing;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.TimeSynchronizeLibrary;

// 각 함수의 기능적 정리는 XScreenControl.MediaRequest.cs에서 참조하기 바람.

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        #region MediaRequest

        // empty tile에서의 미디어 오픈
        public int MediaOpen_FromEmptyTile(ref List<MediaReq> lstMedReq, bool changeDate = false, bool panoramaLayout = false, bool isNoData = false, bool isNoRight = false)
        {
            int nRet = 0;
            // An empty request list returns MEDIA_REQ_ERR_NO before any tile is touched or
            // selected.
            if (lstMedReq.Count <= 0)
            {
                return (int)MEDIA_REQ_ERR.MEDIA_REQ_ERR_NO;
            }

            // In auto-layout mode the whole request goes to MediaOpen_FromAutoLayout and its
            // result is returned as is, so the selection step at the end of this method is
            // skipped.
            if (m_TileCenter.AutoLayoutMode)
            {
                return MediaOpen_FromAutoLayout(ref lstMedReq, changeDate, isNoData, isNoRight);
            }
            else
            {
                BaseTile[] arrTile = null;
                // The list is copied under its lock so the loops below scan a fixed array even if
                // the tile list changes meanwhile.
                lock (m_TileCenter.TileList)
                {
                    arrTile = m_TileCenter.TileList.ToArray();
                }

                List<MediaReq> lstRemainingMedReq = null;
                BaseTile targetTile = null;
                // With one request, the target is searched in three passes: a tile already open on
                // the same camera, then a free tile, then the visible selected tile.
                if (lstMedReq.Count == 1)  // 지정된 카메라가 1개이거나 지정된 카메라가 없는 경우
                {
                    // This path keeps the caller's list itself, so any IDs written back by
                    // MediaOpenFromTile land in the caller's request objects.
                    lstRemainingMedReq = lstMedReq;

                    // 현재 타일들중 CamUID가 일치하는 타일에 미디어오픈 요청합니다.
                    foreach (BaseTile curTile in arrTile)
                    {
                        // The exact type check leaves out classes derived from Tile as well as
                        // other BaseTile kinds.
                        if (curTile.GetType() == typeof(Tile))
                        {
                            // Non-short-circuit OR: with changeDate set, invisible tiles can match
                            // too. A tile already open on the requested camera is reused.
                            if ((curTile.bVisible | changeDate) && ((Tile)curTile).bMediaOpen && ((Tile)curTile).nCamUID == lstRemainingMedReq[0].Uuid)
                            {
                                targetTile = curTile;                                
                                break;
                            }
                        }
                    }

                    if (targetTile == null)
                    {
                        foreach (BaseTile curTile in arrTile)
                        {
                            if (curTile.GetType() == typeof(Tile))
                            {
                                // In AutoLayout or SmartGrid screen mode visibility is ignored:
                                // every Tile visited is marked located and visible, and opened
                                // ones are skipped with continue. The first unopened Tile wins,
                                // but if all are open the last Tile visited stays as the target.
                                if (m_Params.ScreenMode == SCREEN_MODE.eSCREEN_AutoLayout || m_Params.ScreenMode == SCREEN_MODE.eSCREEN_SmartGrid)
                                {
                                    targetTile = curTile;
                                    targetTile.bLocated = true;
                                    targetTile.bVisible = true;
                                    if (((Tile)curTile).bMediaOpen)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                                else if ((curTile.bVisible | changeDate) && !((Tile)curTile).bMediaOpen)
                                {
                                    targetTile = curTile;
                                    break;
                                }
                            }
                        }
                    }

                    if (targetTile == null)
                    {
                        foreach (BaseTile curTile in arrTile)
                        {
                            // The last fallback is the selected tile, which must be visible here
                            // even when changeDate is set. It may already be showing media.
                            if (curTile.GetType() == typeof(Tile) && curTile.bVisible && ((Tile)curTile).bSelected)
                            {
                                targetTile = curTile;
                                break;
                            }
                        }
                    }
                }
                else // 지정된 카메라가 여러 대인 경우
                {
                    // With several requests, cameras that already have a tile are dropped. If all
                    // are shown, the list stays empty and nothing is opened, but the selection
                    // step below still runs.
                    lstRemainingMedReq = new List<MediaReq>();

                    foreach (MediaReq curMedReq in lstMedReq)
                    {
                        if (m_TileCenter.GetTileWithCamUID(curMedReq.Uuid) == null)
                        {
                            lstRemainingMedReq.Add(curMedReq);
                        }
                    }

                    foreach (BaseTile curTile in arrTile)
                    {
                        // Only the first free tile is found here. MediaOpenFromTile moves on to
                        // the following tiles itself for the remaining requests.
                        if (curTile.GetType() == typeof(Tile) && (curTile.bVisible | changeDate) && !((Tile)curTile).bMediaOpen)
                        {
                            targetTile = curTile;
                            break;
                        }
                    }

                    if (targetTile == null)
                    {
                        foreach (BaseTile curTile in arrTile)
                        {
                            // Unlike the single-request fallback, changeDate here also allows an
                            // invisible selected tile.
                            if (curTile.GetType() == typeof(Tile) && (curTile.bVisible | changeDate) && ((Tile)curTile).bSelected)
                            {
                                targetTile = curTile;
                                break;
                            }
                        }
                    }
                }

                // With no target tile or nothing left to open, nRet stays 0.
                if (targetTile != null && lstRemainingMedReq.Count > 0)
                {
                    if (m_Params.ScreenMode == SCREEN_MODE.eSCREEN_AutoLayout || m_Params.ScreenMode == SCREEN_MODE.eSCREEN_SmartGrid)
                    {
                        // Map placement runs only for a tile not yet opened and only outside
                        // panorama layout.
                        if (!((Tile)targetTile).bMediaOpen && panoramaLayout == false)
                        {
                            #region 맵에 설정된 카메라 위치로 타일 이동/매핑
                            int nLocatedTileNum = m_TileCenter.GetLocatedTileNum();

                            // Starting point before the map lookup, traced: nLocatedTileNum 10
                            // gives 10 % 8 = 2, so width = (Width / 9) * 1 and height = (Height /
                            // 9) * 1. With 16, 16 % 8 = 0, so width = (Width / 9) * 1 and height =
                            // (Height / 9) * 7.
                            int width = (this.Size.Width / 9) * (nLocatedTileNum % 8 != 0 ? nLocatedTileNum / 8 : nLocatedTileNum / 8 - 1);
                            int height = (this.Size.Height / 9) * (nLocatedTileNum % 8 != 0 ? nLocatedTileNum % 8 - 1 : 7);

                            Point p = new Point(width, height);
                            Size size = new Size();
                            MapTile mapTile = m_TileCenter.GetMapTile();
                            // With the big-tile flag set, the size uses the tile's own
                            // fTileSizeRatio. The other branch overwrites that ratio first.
                            if ((m_Params.ScreenType & SCREEN_TYPE.TILE_CONTROL_BIG_TILE_SIZE) == SCREEN_TYPE.TILE_CONTROL_BIG_TILE_SIZE)
                            {
                                size.Width = (int)(m_TileCenter.BaseSizeTileInMap.Width * ((Tile)targetTile).fTileSizeRatio);
                                size.Height = (int)(m_TileCenter.BaseSizeTileInMap.Height * ((Tile)targetTile).fTileSizeRatio);
                            }
                            else
                            {
                                // A full-screen viewer with a positive m_nMapTileSize uses it as
                                // the multiplier. Every other case falls back to the INI default.
                                if (m_nViewerType == MAN_TYPE.MAN_FULLSCREEN_VIEWER && m_nMapTileSize > 0)
                                {
                                    ((Tile)targetTile).fTileSizeRatio = m_nMapTileSize;
                                    size.Width = m_TileCenter.BaseSizeTileInMap.Width * m_nMapTileSize;
                                    size.Height = m_TileCenter.BaseSizeTileInMap.Height * m_nMapTileSize;
                                }
                                else
                                {
                                    ((Tile)targetTile).fTileSizeRatio = (int)INI_VALUE.TILE_DEFAULT_SIZE_ON_MAP;
                                    size.Width = (int)(m_TileCenter.BaseSizeTileInMap.Width * INI_VALUE.TILE_DEFAULT_SIZE_ON_MAP);
                                    size.Height = (int)(m_TileCenter.BaseSizeTileInMap.Height * INI_VALUE.TILE_DEFAULT_SIZE_ON_MAP);
                                }
                            }
                            // p goes in by reference and serves as the starting point. The tile is
                            // centred on whatever p holds afterward.
                            mapTile.GetCamera2DPosition(lstRemainingMedReq[0].Uuid, ref p, size);

                            // The width and height copied from TileRect here are overwritten right
                            // away by the computed size.
                            Rectangle tileRect = new Rectangle(p.X - size.Width / 2, p.Y - size.Height / 2, targetTile.TileRect.Width, targetTile.TileRect.Height);
                            tileRect.Width = size.Width;
                            tileRect.Height = size.Height;

                            // Clamping: X below 2 becomes 1 and Y below 1 becomes 0. The right and
                            // bottom checks run after and win; for example, screen width 1920,
                            // tile width 200 and X 1800 give X = 1920 - 200 - 1 = 1719.
                            if (tileRect.X < 2)
                            {
                                tileRect.X = 1;
                            }
                            if (tileRect.Y < 1)
                            {
                                tileRect.Y = 0;
                            }
                            if (tileRect.X + tileRect.Width > m_TileCenter.ScreenSize.Width)
                            {
                                tileRect.X = m_TileCenter.ScreenSize.Width - tileRect.Width - 1;
                            }
                            if (tileRect.Y + tileRect.Height > m_TileCenter.ScreenSize.Height)
                            {
                                tileRect.Y = m_TileCenter.ScreenSize.Height - tileRect.Height - 1;
                            }

                            // The rectangle is set before Set3DPointByTileRectInMap, so that call
                            // sees the tile at its new position.
                            targetTile.SetTileRect(tileRect, m_TileCenter.ScreenSize);

                            Set3DPointByTileRectInMap((Tile)targetTile);

                            targetTile.bLocated = true;
                            targetTile.bVisible = true;
                            #endregion
                        }
                    }

                    // The panorama flag only ever turns on here: once true, a later false argument
                    // leaves it true.
                    if (targetTile.Status.m_bPanoramaLayoutTile == false)
                        targetTile.Status.m_bPanoramaLayoutTile = panoramaLayout;

                    nRet = MediaOpenFromTile((Tile)targetTile, ref lstRemainingMedReq, isNoData, isNoRight);
                }

                // Without a date change, the tile now showing the first requested camera is
                // selected and reported if it was not selected already. With a date change, only
                // the current selection is reported again. In the multi-request path this first
                // camera may be one that was dropped as already shown.
                if (changeDate == false)
                {
                    targetTile = m_TileCenter.GetTileWithCamUID(lstMedReq[0].Uuid);
                    if ((targetTile != null) && (targetTile.bSelected == false))
                    {
                        m_TileCenter.SelectTile(targetTile);
                        NotifySelectedTileStatus(targetTile);
                    }
                }
                else
                {
                    targetTile = m_TileCenter.GetSelectedTile();
                    if (targetTile != null)
                    {
                        NotifySelectedTileStatus(targetTile);
                    }
                }
            }

            return nRet;
        }

        // tile에서의 미디어 오픈
        private int MediaOpenFromTile(Tile tile, ref List<MediaReq> lstMedReq, bool isNoData = false, bool isNoRight = false)
        {
            int nRet = 0;
            // Null or empty input returns MEDIA_REQ_ERR_NO without sending anything.
            if (tile == null || lstMedReq == null || lstMedReq.Count == 0)
            {
                return (int)MEDIA_REQ_ERR.MEDIA_REQ_ERR_NO;
            }

            BaseTile targetTile = tile;

            // 서버로 미디어 오픈 요청 처리 (지정된 카메라수만큼 반복)
            foreach (MediaReq medReq in lstMedReq)
            {
                // Running out of tiles (GetNextTile gave null) or reaching an unlocated tile ends
                // the loop with MEDIA_REQ_ERR_NO. Requests already opened stay open.
                if (targetTile == null || !targetTile.bLocated)
                {
                    nRet = (int)MEDIA_REQ_ERR.MEDIA_REQ_ERR_NO;
                    break;
                }

                // Only encrypted audio needs a password. A non-empty password in the request is
                // used first; otherwise the popup delegate is asked, and a cancel aborts all
                // remaining requests. With no delegate, the open goes ahead with no password set.
                if (medReq.m_nStreamType == STREAM_TYPE.STREAM_AUDIO && medReq.m_bEncrypted == true)
                {
                    if (medReq.m_strPassword != "")
                    {
                        targetTile.Status.m_strPassword = medReq.m_strPassword;
                    }
                    else if (DeleOnPasswordPopup != null)
                    {
                        string password = "";
                        if (DeleOnPasswordPopup(ref password))
                        {
                            targetTile.Status.m_strPassword = password;
                        }
                        else
                        {
                            nRet = (int)MEDIA_REQ_ERR.MEDIA_REQ_ERR_NO;
                            break;
                        }
                    }
                }

                // The full-screen viewer skips the duplicate-camera handling and always opens on
                // the target tile.
                if (m_nViewerType != MAN_TYPE.MAN_FULLSCREEN_VIEWER)
                {
                    Tile existTile = m_TileCenter.GetTileWithCamUIDFromAll(medReq.Uuid);
                    if (existTile != null)
                    {
                        // 요청한 카메라가 현재 타일에 있지만 hide되어 있으면 타일에 바로 보여줌
                        if (existTile.bHide || !existTile.Status.m_bVisible)
                        {
                            // The found tile is unhidden and closed. With no continue, control
                            // falls through and the camera is reopened on targetTile.
                            existTile.bHide = false;
                            Req_MediaClose(existTile);
                        }
                        // 요청한 카메라가 현재 타일에 있지만 요청한 타일이 아니면 타일 swapping해서 보여줌
                        else if (targetTile.nTileID != existTile.nTileID)
                        {
                            // A full-screen target first leaves full screen, then the tiles swap,
                            // and full screen moves to the tile ID the camera already had.
                            if (targetTile.bFullScreen)
                            {
                                m_TileCenter.SetFullScreen(false, targetTile.nTileID);
                                m_TileCenter.SwitchTilePosition(targetTile.nTileID, existTile.nTileID);
                                m_TileCenter.SetFullScreen(true, existTile.nTileID);
                            }
                            else
                            {
                                if (targetTile.GetType() == typeof(Tile) && existTile.GetType() == typeof(Tile))
                                {
                                    // A left or right drag highlight inserts the existing tile
                                    // beside the target instead of swapping. The highlight is
                                    // cleared either way.
                                    DRAG_HIGHLIGHT_STATUS highlight = (targetTile as Tile).GetHighlight();
                                    if (highlight == DRAG_HIGHLIGHT_STATUS.DRAG_HIGHLIGHT_RIGHT)
                                    {
                                        m_TileCenter.InsertTilePosition(targetTile.nTileID, existTile.nTileID, highlight);
                                    }
                                    else if (highlight == DRAG_HIGHLIGHT_STATUS.DRAG_HIGHLIGHT_LEFT)
                                    {
                                        m_TileCenter.InsertTilePosition(targetTile.nTileID, existTile.nTileID, highlight);
                                    }
                                    else
                                    {
                                        m_TileCenter.SwitchTilePosition(targetTile.nTileID, existTile.nTileID);
                                    }
                                    m_TileCenter.UnsetHighlight();
                                }
                                else
                                {
                                    m_TileCenter.SwitchTilePosition(targetTile.nTileID, existTile.nTileID);
                                }

                                // The profile is changed only after a move in the non-full-screen
                                // branch, and only when the channel is a Camera.
                                Camera camera = m_DataCenter.GetChannel(existTile.nCamUID) as Camera;
                                if (null != camera)
                                    AutoProfileChange(existTile, camera);
                            }

                            // No open is sent for a swapped camera. Only the tile it now occupies
                            // is recorded for media or audio requests.
                            if (medReq.m_nStreamType == STREAM_TYPE.STREAM_MEDIA || medReq.m_nStreamType == STREAM_TYPE.STREAM_AUDIO)
                            {
                                medReq.m_nTileID = existTile.nTileID;
                            }

                            // The next request continues from the tile after the existing one, not
                            // after the original target.
                            targetTile = m_TileCenter.GetNextTile(existTile);
                            continue;
                        }
                        // 요청한 카메라가 현재 타일에 있고 요청한 타일과 같은 위치면 요청 무시
                        else if (medReq.m_nStreamType == targetTile.Status.m_nStreamType &&
                            targetTile.GetType() == typeof(Tile) &&
                            medReq.m_nTrackID == targetTile.Status.m_nTrackID &&
                            medReq.ParentUuid == targetTile.Status.m_DeviceUuid &&
                            (((Tile)targetTile).m_nFakeCloseState == 0) &&
                            isNoData == false && isNoRight == false)
                        {
                            // Same camera, stream type, track and device on a tile not in
                            // fake-close state means nothing is reopened unless this is a no-data
                            // or no-right retry. Only the tile ID is recorded.
                            if (medReq.m_nStreamType == STREAM_TYPE.STREAM_MEDIA || medReq.m_nStreamType == STREAM_TYPE.STREAM_AUDIO)
                            {
                                medReq.m_nTileID = targetTile.nTileID;
                            }

                            targetTile = m_TileCenter.GetNextTile(targetTile);
                            continue;
                        }
                    }
                }

                // For a target that is not exactly a Tile, this request is ignored and targetTile
                // does not move on.
                if (targetTile.GetType() == typeof(Tile))
                {
                    // playback에서 time이 설정이 안된 경우
                    SYSTEM_TIME nTime = new SYSTEM_TIME();
                    // Without time ranges a default SYSTEM_TIME is sent; otherwise only the start
                    // of the first range is used.
                    if (medReq.m_lstTime != null && medReq.m_lstTime.Count > 0)
                    {
                        nTime = medReq.m_lstTime[0].m_tStart;
                    }
                    nRet = Req_MediaOpen((Tile)targetTile
                                                , medReq.ParentUuid
                                                , medReq.Uuid
                                                , medReq.m_nStreamType
                                                , nTime
                                                , medReq.m_strFileName
                                                , medReq.m_nTrackID
                                                , medReq.m_bPause
                                                , medReq.m_PlaybackSessionID
                                                , medReq.m_nProfile
                                                , medReq.m_nAgentMID
                                                , isNoData
                                                , isNoRight);

                    // A memory-full result stops the loop in both cases. The full-screen viewer
                    // asks the server for a camera result, and other viewers show a warning with
                    // its literal "\n" sequences turned into real line breaks.
                    if ((int)MEDIA_REQ_ERR.MEDIA_REQ_SYSTEM_MEMORY_FULL_ERR == nRet)
                    {
                        if (m_nViewerType == MAN_TYPE.MAN_FULLSCREEN_VIEWER)
                        {
                            // 서버에게 Camera result값 요청 (MediaOpenResponseHandler에서 처리)
                            Req_VMD_CameraResult((Tile)targetTile);
                            break;
                        }
                        else
                        {
                            MessageBoxSingleton(Language.GetInstance().GetText("IDS_CMS_WARNING")
        , Language.GetInstance().GetText("IDS_CMS_SYSTEM_MEMORY_FULL_WARNING").Replace("\\n", "\n")
        , "ERR_SYSTEM_MEMORY_FULL");
                            
                            break;
                        }
                    }
                    // MEDIA_REQ_ERR_NO from the open stops processing of the remaining requests.
                    if ((int)MEDIA_REQ_ERR.MEDIA_REQ_ERR_NO == nRet)
                    {
                        break;
                    }

                    // The write-back replaces the request's Uuid with the camera UUID the tile
                    // reports after the open.
                    medReq.m_nScreenID = m_nScreenID;
                    medReq.Uuid = targetTile.Status.m_CamUuid;
                    medReq.m_nTileID = targetTile.nTileID;
                    medReq.m_nMediaID = ((Tile)targetTile).nMediaID;

                    // Each following request goes to the next tile in the tile center's order.
                    targetTile = m_TileCenter.GetNextTile(targetTile);
                }
            }

            // Only the result of the last request processed is returned.
            return nRet;
        }

        // 지정한 TileID에서의 미디어 오픈
        public int MediaOpen_FromTileID(UInt32 tileID, ref List<MediaReq> lstMedReq, bool isVmd = false, bool isNoData = false, bool isNoRight = false, bool isReOpen = false)
        {
            int nRet = 0;
            BaseTile targetTile;

            // With isVmd, tileID is treated as a tile index, not a tile ID.
            if (isVmd)
            {
                targetTile = m_TileCenter.GetTileByTileIndex((int)tileID);
            }
            else
            {
                targetTile = m_TileCenter.GetTile(tileID);
            }

            // A missing tile returns MEDIA_REQ_ERR_TILE_FULL. A tile that is not exactly a Tile
            // returns 0 without opening anything.
            if (targetTile != null)
            {
                if (targetTile.GetType() == typeof(Tile))
                {
                    // isReOpen forces the open onto this tile even in auto-layout mode.
                    if (m_TileCenter.AutoLayoutMode && !isReOpen)
                    {
                        nRet = MediaOpen_FromAutoLayout(ref lstMedReq, false, isNoData, isNoRight);
                    }
                    else
                    {
                        nRet = MediaOpenFromTile((Tile)targetTile, ref lstMedReq, isNoData, isNoRight);
                    }
                }
            }
            else
            {
                nRet = (int)MEDIA_REQ_ERR.MEDIA_REQ_ERR_TILE_FULL;
            }

            return nRet;
        }

        // SelectedTile에서의 미디어 오픈
        public int MediaOpen_FromSelectedTile(ref List<MediaReq> lstMedReq)
        {
            BaseTile selTile = m_TileCenter.GetSelectedTile();
            // A selected Tile is needed even in auto-layout mode, where the open itself does not
            // use it.
            if (selTile == null || selTile.GetType() != typeof(Tile))
            {
                return (int)MEDIA_REQ_ERR.MEDIA_REQ_ERR_NO;
            }

            int retVal = 0;
            if (m_TileCenter.AutoLayoutMode)
            {
                retVal = MediaOpen_FromAutoLayout(ref lstMedReq);
            }
            else
            {
                retVal = MediaOpenFromTile((Tile)selTile, ref lstMedReq);
            }

            // After the open, selection moves to the tile showing the first requested camera, and
            // that tile's status is reported.
            selTile = m_TileCenter.GetTileWithCamUID(lstMedReq[0].Uuid);
            if ((selTile != null) && (selTile.bSelected == false))
            {
                m_TileCenter.SelectTile(selTile);
                NotifySelectedTileStatus(selTile);
            }

            return retVal;
        }

        public int MediaRequestToSelectedTile(bool bMediaOpen, Guid nDeviceUID, Guid nCamUID, STREAM_TYPE nStreamType)
        {
            return 0;
        }
        #endregion

        #region Media Control

        // 서버로 미디어 제어 요청 처리
        private void MediaControl(MediaCtrl mediaControl, RequestObj ReqObj = null, bool bUpdateStatus = true)
        {
            // The tile is found by media ID. A missing tile or one that is not a Tile is ignored
            // silently.
            BaseTile targetTile = m_TileCenter.GetTileWithMediaID(mediaControl.m_nMediaID);
            if (targetTile != null)
            {
                if (targetTile.GetType() != typeof(Tile))
                {
                    return;
                }

                Req_MediaControl((Tile)targetTile, mediaControl.m_nControl, mediaControl.m_nSpeed, mediaControl.m_tStart, mediaControl.m_nTrackID, mediaControl.m_nProfileType, mediaControl.m_PlaybackSessionID, ReqObj, bUpdateStatus);
            }
        }

        // SelectedTile에서의 미디어 제어
        private void MediaControl_SelectedTile(MediaCtrl mediaControl)
        {
            BaseTile selectedTile = m_TileCenter.GetSelectedTile();
            if (selectedTile == null)
            {
                return;
            }
            if (selectedTile.GetType() != typeof(Tile))
            {
                return;
            }

            // The selected-tile variant sends no request object and always updates status.
            Req_MediaControl((Tile)selectedTile, mediaControl.m_nControl, mediaControl.m_nSpeed, mediaControl.m_tStart, mediaControl.m_nTrackID, mediaControl.m_nProfileType, mediaControl.m_PlaybackSessionID, null, true);
        }

        // 지정된 카메라에 대해서 서버로 미디어 제어 요청 처리
        private void MediaControlWithCamUID(MediaCtrl mediaControl, RequestObj ReqObj = null, bool bUpdateStatus = true, bool bForFramePlay = false)
        {
            // The tile is found by camera UID.
            BaseTile targetTile = m_TileCenter.GetTileWithCamUID(mediaControl.Uuid);
            if (targetTile != null)
            {
                if (targetTile.GetType() != typeof(Tile))
                {
                    return;
                }

                // Track ID and profile type come from the tile's current status, not from
                // mediaControl.
                Req_MediaControl((Tile)targetTile, mediaControl.m_nControl, mediaControl.m_nSpeed, mediaControl.m_tStart, targetTile.Status.m_nTrackID, targetTile.Status.m_nProfileType, mediaControl.m_PlaybackSessionID, ReqObj, bUpdateStatus, bForFramePlay);
            }
        }
        #endregion

        #region MediaClose

        // 모든 타일들에 대해서 미디어 클로즈 요청
        public void MediaClose_AllTiles(bool bChangeDate = false)
        {
            // With no tile center, the close loop and the layout refresh are both skipped.
            if (m_TileCenter != null)
            {
                BaseTile[] arrTile = null;
                lock (m_TileCenter.TileList)
                {
                    arrTile = m_TileCenter.TileList.ToArray();
                }

                foreach (BaseTile curTile in arrTile)
                {
                    // Only exactly-Tile tiles with media open are closed.
                    if (curTile.GetType() == typeof(Tile) && ((Tile)curTile).bMediaOpen)
                    {
                        // Data 일자가 다른 경우 타일 정보는 유지하고 미디어 Open만 Close
                        if (bChangeDate)
                        {
                            // On a date change, hidden tiles are left open and untouched.
                            // Otherwise a hidden tile is unhidden before it is closed.
                            if (curTile.bHide == false)
                            {
                                Req_MediaClose((Tile)curTile);
                            }
                        }
                        else
                        {
                            if (curTile.bHide)
                            {
                                curTile.bHide = false;
                            }

                            Req_MediaClose((Tile)curTile);
                        }
                    }
                }
            }
            // Skipped when m_TileCenter is null.
            if (m_TileCenter != null)
                m_TileCenter.RefreshAutoLayoutPattern(GetMediaOpenedTilesStatus().Count);
        }

        // SelectedTile에서의 미디어 클로즈 처리
        public void MediaClose_SelectedTile()
        {
            BaseTile selectedTile = m_TileCenter.GetSelectedTile();
            if (selectedTile == null || selectedTile.GetType() != typeof(Tile))
            {
                return;
            }

            Req_MediaClose((Tile)selectedTile);
            // The layout pattern is rebuilt from the count of tiles still open, so it must run
            // after the close.
            m_TileCenter.RefreshAutoLayoutPattern(GetMediaOpenedTilesStatus().Count);
        }

        // 지정된 CamUID에 대해서 미디어 클로즈
        public void MediaClose_WithCamUID(Guid nCamUID, bool maintainLastFrame = false)
        {
            BaseTile[] arrTile = null;
            lock (m_TileCenter.TileList)
            {
                arrTile = m_TileCenter.TileList.ToArray();
            }

            foreach (BaseTile curTile in arrTile)
            {
                // Every open tile on this camera is closed, not just the first one found.
                if (curTile.GetType() == typeof(Tile) && ((Tile)curTile).bMediaOpen && ((Tile)curTile).nCamUID == nCamUID)
                {
                    Req_MediaClose((Tile)curTile, maintainLastFrame);
                }
            }
            // The refresh runs after all matching closes so the count reflects them.
            m_TileCenter.RefreshAutoLayoutPattern(GetMediaOpenedTilesStatus().Count);
        }
        #endregion

        #region Synchronized Playback Respond
        // 동기화 모드 종료
        private void EndSynchronizedPlayback()
        {
            m_TimeSynchronizer.EndTimeSyncMode();
        }

        // 동기화 모드 재시작 (카메라 inclusion 명령)
        private void ReStartSynchronizedPlayback(List<KeyValuePair<Guid, int>> camerasWithOverlapTrackID, SYSTEM_TIME syncTime, int speed)
        {
            // camerasWithOverlapTrackID가 null인 경우,
            // timeSynchronizer의 camerasWithOverlapTrackID를 set하지 않는다.
            SetCamerasWithOverlapTrackIDForSynchronizedPlayback(camerasWithOverlapTrackID);
            // A speed of 0 starts in sync pause; any other speed starts sync forward at that
            // speed, for example 4.
            BeginSynchronizedPlayback((speed == 0 ? MEDIA_CONTROL.MEDIA_CONTROL_PLAYBACK_SYNC_PAUSE : MEDIA_CONTROL.MEDIA_CONTROL_PLAYBACK_SYNC_FORWARD), syncTime, speed, true);

            // 카메라 inclusion을 한 후에도 speaker가 on인 카메라가 있으면, speaker off 시킨다.
            if (camerasWithOverlapTrackID != null)
            {
                // Each listed camera whose tile still has its speaker on is switched off after the
                // restart.
                foreach (var camera in camerasWithOverlapTrackID)
                {
                    Tile tile = m_TileCenter.GetTileWithCamUID(camera.Key);
                    if (tile != null && tile.Status.m_bSpeaker == true)
                    {
                        SetSpeaker(tile, false);
                    }
                }
            }
        }

        // HandlerType.eDeviceProc의 MediaStatusHandler에서 호출.
        private void SetCamerasWithOverlapTrackIDForSynchronizedPlayback(List<KeyValuePair<Guid, int>> camerasWithOverlapTrackID)
        {
            m_TimeSynchronizer.SetCamerasWithOverlapTrackID(camerasWithOverlapTrackID);
        }

        // 동기화 모드 시작
        private void BeginSynchronizedPlayback(MEDIA_CONTROL mediaControl, SYSTEM_TIME syncTime, int speed, bool bShowLoadingImage)
        {
            m_TimeSynchronizer.BeginTimeSyncMode(mediaControl, syncTime, speed);
        }

        // 해당 trackId를 가지고 있는 카메라를 동기화 대상에서 제외시킴.
        // HandlerType.eDeviceProc의 MediaStatusHandler에서 호출.
        private void RemoveCamerasFromSynchronizedPlayback(List<Guid> cameraUIDs, bool isMediaClose)
        {
            m_TimeSynchronizer.RemoveCameras(cameraUIDs, isMediaClose);
        }

        // 동기화 모드에서 동기화 수행 ( 사용자의 어떤 조작이 발생했을 때, )
        // HandlerType.eDeviceProc의 MediaControl()에서 호출.
        private void SynchronizePlayback(MEDIA_CONTROL nControl, int nSpeed)
        {
            m_TimeSynchronizer.DoSynchronization(nControl, nSpeed);
        }

        // camera veiwer에서만 사용
        // playback의 경우에는 loading image가 한번 보여진 후 나타나지 않아야 한다.
        public void SetVisibilityOfLoadingImageForBuffering(bool needToShowLoadingImage)
        {
            // The synchronizer and the frame player get the same flag so both buffering paths
            // behave alike.
            m_TimeSynchronizer.NeedToShowLoadingImage = needToShowLoadingImage;
            m_FramePlayer.NeedToShowLoadingImage = needToShowLoadingImage;
        }
        #endregion

        #region Frame Play Method

        private KeyValuePair<Guid, int> GetFramePlayCameraWithOverlapTrackID()
        {
            // Only the first pair is used. An empty list gives a default pair with Guid.Empty and
            // 0.
            List<KeyValuePair<Guid, int>> camerasWithOverlapTrackID = m_FramePlayer.GetCamerasWithOverlapTrackID();
            if (camerasWithOverlapTrackID.Count > 0)
            {
                return camerasWithOverlapTrackID[0];
            }
            return new KeyValuePair<Guid, int>();
        }

        private void SetCameraWithOverlapTrackIDForFramePlay(KeyValuePair<Guid, int> cameraWithOverlapTrackID)
        {
            // The single pair is wrapped in a one-element list because the frame player takes a
            // list.
            m_FramePlayer.SetCamerasWithOverlapTrackID(new List<KeyValuePair<Guid, int>> { cameraWithOverlapTrackID });
        }

        private void SetFramePlayTime(SYSTEM_TIME syncTime)
        {
            m_FramePlayer.SetSyncTime(syncTime);
        }

        private void PlayFramePlay()
        {
            // Frame play always starts at speed 1.
            m_FramePlayer.DoSynchronization(MEDIA_CONTROL.MEDIA_CONTROL_FRAMEPLAY_PLAY, 1);
        }

        #endregion
    }
}
