/*
 * Opens and closes media streams on screen tiles, and sends related control requests: PTZ
 * authority, PTZ moves, audio listening and VMD result notices. Req_MediaOpen checks camera and
 * user capabilities first. It closes any stream already on the tile, picks a profile, primes the
 * tile, then sends the request through RequestEx or answers it locally through OnResponse. It then
 * updates the tile from the result. Req_MediaClose winds down menus, PTZ, recording, audio and
 * playback before it sends the close. Req_MediaOpen relies on Req_MediaClose, and the fake-close
 * counter on the tile links the two calls across successive opens.
 */
using System;
using System.Diagnostics;
using System.Linq;

using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.Threading;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Models;
using RENSATO.SSM.Libraries.DataStructure.SVM;

using RENSATO.SSM.Libraries.DataStructure.Util;
using RENSATO.SSM.Libraries.DataStructure.Util.ObjPool;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Channels.Media;

using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using System.Linq.Expressions;

using LogLib;
using RENSATO.SSM.Libraries.DataStructure.Channels.Media.Sub;
using System.Runtime.InteropServices.ComTypes;
using System.Media;
using TimeSynchronizer;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    /// <summary>
    /// XView Screen 
    /// </summary>
    public partial class XScreen : MediatorParticipant
    {
        #region Request
        private int Req_MediaOpen(Tile tile, Guid nDeviceUID, Guid nCamUID, STREAM_TYPE nStreamType, SYSTEM_TIME tStart, string strFileName, int nTrackID, bool bPause, Guid playbackSessionID, uint nProfile = 0, uint nAgentMID = 0, Boolean isNoData = false, Boolean isNoRight = false)
        {
            // The full stack trace is built only when the log level is 5 or higher, so normal runs
            // avoid its cost.
            if (LogManager.GetLogLevel() >= 5)
                LogManager.OutputDebugString(5, this, string.Format("[XScreenCtrl / Req_MediaOpen()] {0}", new System.Diagnostics.StackTrace().ToString()));

			// nResult stays 0 unless RequestEx is called, so the paths answered locally (no data,
			// no right, panorama) return 0 unless they fail later.
			int nResult = 0;
            bool bRes = true;
            bool bPano = false;
            // If the camera isn't found, every capability and panorama check is skipped and the
            // open goes ahead with null camera handling.
            Camera camera = m_DataCenter.GetChannel(nCamUID) as Camera;

            if (camera != null)
            {
                if (nStreamType == STREAM_TYPE.STM_META)
                {
                    // This is a bit-mask test: when the META bit is missing from Capability, the
                    // AND gives 0, which is not META, so a metadata stream is refused.
                    if (((long)camera.Capability & (long)CAMERA_CAP.META) != (long)CAMERA_CAP.META)
                    {
                        return nResult = (int)RES_CODE.ERR_NOT_SUPPORT_FUNCTION;
                    }

                    // The user's capability mask for this camera must also carry META_POLICY,
                    // otherwise the request fails the same way as an unsupported camera.
                    if (((int)GetUserCap(camera.Uuid) & (int)USER_CAP_TYPE.META_POLICY) != (int)USER_CAP_TYPE.META_POLICY)
                    {
                        return nResult = (int)RES_CODE.ERR_NOT_SUPPORT_FUNCTION;
                    }
                }
                else if (nStreamType == STREAM_TYPE.STM_LIVE_SUB)
                {
                    // A missing SECONDARY_MEDIA right does not fail the call; it turns the open
                    // into a no-right open, which is answered locally further down.
                    if (!isNoRight && ((int)GetUserCap(camera.Uuid) & (int)USER_CAP_TYPE.SECONDARY_MEDIA) != (int)USER_CAP_TYPE.SECONDARY_MEDIA)
                    {
                        // Sub stream
                        isNoRight = true;
                    }
                }

                if (camera.ChannelSubType == CHANNEL_SUB_TYPE.PANORAMA)
                {
                    bPano = true;
                }
            }
            
            RequestObj pReqObj =
                new RequestObj(REQ_TYPE.REQ_TYPE_CONTROL_MEDIA_OPEN);
            pReqObj.m_nScreenID = m_nScreenID;

            // Media 미리 닫음
            if (tile.bMediaOpen)
            {
                // A fake-close state of 0 means the current stream is a real one; a positive state
                // means it was opened as a no-data or no-right placeholder (incremented at the end
                // of this method). If the state is negative, neither branch runs and nothing is
                // closed.
                if (tile.m_nFakeCloseState == 0)
                {
                    // Placeholder and analytics opens always do a real close first, and bRes stays
                    // true.
                    if (isNoData || isNoRight || nStreamType == STREAM_TYPE.STM_ANALYTICS)
                    {
                        Req_MediaClose(tile, false);
                        bRes = true;
                    }
                    else if (nTrackID != tile.Status.m_nTrackID || nDeviceUID != tile.Status.m_DeviceUuid)
                    {
                        // A different track or device always forces a fake close, and bRes is set
                        // false for the later MediaOpen.
                        Req_MediaClose(tile, true);
                        bRes = false;
                    }
                    else
                    {
                        if (tile.Status.m_nStreamType == nStreamType)
                        {
                            // Same stream type but a different camera: sub streams get a fake
                            // close, other streams get a real close.
                            if (nCamUID != tile.nCamUID)
                            {
                                if (nStreamType == STREAM_TYPE.STM_LIVE_SUB)
                                {
                                    Req_MediaClose(tile, true);
                                }
                                else
                                {
                                    Req_MediaClose(tile, false);
                                }
                                
                                bRes = false;
                            }
                            else
                            {
                                // Same stream type, camera, track and device means a duplicate
                                // open; it returns ERR_VIDEO_ALREADY_OPENED without touching the
                                // tile. Only the non-meta case logs it.
                                if (nStreamType == STREAM_TYPE.STM_META)
                                {
                                    return (int)RES_CODE.ERR_VIDEO_ALREADY_OPENED;
                                }

                                LogManager.OutputDebugString(1, this, String.Concat("[MEDIA OPEN FAILED : RES_VIDEO_ALREADY_OPENED] nDeviceUID:", nDeviceUID.ToString(), " nCamUID:", nCamUID.ToString(), " nStreamType: ", nStreamType.ToString(), " TileID: ", tile.nTileID.ToString()));
                                return (int)RES_CODE.ERR_VIDEO_ALREADY_OPENED;
                            }
                        }
                        else
                        {
                            // A change of stream type on the same source is handled with a fake
                            // close.
                            Req_MediaClose(tile, true);
                            bRes = false;
                        }
                    }
                }
                else if (tile.m_nFakeCloseState > 0)
                {
                    // A tile that holds a placeholder stream is always fake-closed before the new
                    // open.
                    Req_MediaClose(tile, true);
                    bRes = false;
                }
            }
            // Free memory is checked only when the tile reports no open media and is not hidden. A
            // stream being replaced, or a hidden tile, skips the check.
            if (!tile.bMediaOpen && !tile.bHide && !CommUtil.CheckSystemMemoryEx())
            {
                LogManager.OutputDebugString(1, this, String.Concat("[MEDIA OPEN FAILED : ERR_SYSTEM_MEMORY_FULL] nDeviceUID:", nDeviceUID.ToString(), " nCamUID:", nCamUID.ToString(), " nStreamType: ", nStreamType.ToString(), " TileID: ", tile.nTileID.ToString()));
                return (int)RES_CODE.ERR_SYSTEM_MEMORY_FULL;
            }

            MediaReq.TimeInfo reqTimeInfo =
                new MediaReq.TimeInfo();
            // Only the start time is filled in, as a single entry in m_lstTime.
            reqTimeInfo.m_tStart = tStart;

            MediaReq pMediaReq =
                new MediaReq();
            pMediaReq.m_nScreenID = m_nScreenID;
            pMediaReq.m_nTileID = tile.nTileID;
            pMediaReq.m_nStreamType = nStreamType;
            pMediaReq.Uuid = nCamUID;
            pMediaReq.ParentUuid = nDeviceUID;
            pMediaReq.m_lstTime.Add(reqTimeInfo);
            pMediaReq.m_strFileName = strFileName;
            pMediaReq.m_nTrackID = nTrackID;
            pMediaReq.m_bPause = bPause;
            pMediaReq.m_nAgentMID = nAgentMID;
            pMediaReq.m_PlaybackSessionID = playbackSessionID;

            // During failover the request goes to the failover parent device instead of
            // nDeviceUID, and the tile is later opened with that parent too.
            if (camera != null && camera.FailoverStatus == FAILOVER_STATUS.HAPPENED)
            {
                pMediaReq.ParentUuid = camera.FailOverParentGuid;
            }

            // Pausing forces speed 0 and stop. When not pausing, speed 0 is lifted to 1 with play,
            // and any other speed the tile already had is kept.
            if (bPause)
            {
                tile.Status.m_nPbSpeed = 0;
                tile.Status.m_nPbCtrl = MEDIA_CONTROL.MC_STOP;
            }
            else if (tile.Status.m_nPbSpeed == 0)
            {
                tile.Status.m_nPbSpeed = 1;
                tile.Status.m_nPbCtrl = MEDIA_CONTROL.MC_PLAY;
            }

            if (nStreamType == STREAM_TYPE.STM_META)
            {
                pMediaReq.m_nTranscoderProfile = tile.Status.m_nTranscoderProfile;
            }

            bool isfffPnLive = false;
            // When nProfile is 0 for a sub stream, the tile size decides the profile. For example,
            // with thresholds of 640x480, a 800x450 tile fails the height test and gets LO unless
            // it is full screen, which always gives HI.
            if (nStreamType == STREAM_TYPE.STM_LIVE_SUB && nProfile == 0)
            {
                // Profile을 자동으로 설정
                
                if (tile.TileRect.Width >= m_Params.HighProfileTileWidth &&
                    tile.TileRect.Height >= m_Params.HighProfileTileHeight)
                {
                    pMediaReq.m_nProfileType = PROFILE_TYPE.PROFILE_TYPE_HI;
                }
                else
                {
                    pMediaReq.m_nProfileType = PROFILE_TYPE.PROFILE_TYPE_LO;
                }
                
                if (tile.bFullScreen)
                {
                    pMediaReq.m_nProfileType = PROFILE_TYPE.PROFILE_TYPE_HI;
                }
            }
            else if (nStreamType == STREAM_TYPE.STM_META)
            {
                // Metadata uses the same size and full-screen test but picks the VMD profile
                // types.
                if ((tile.TileRect.Width >= m_Params.HighProfileTileWidth && tile.TileRect.Height >= m_Params.HighProfileTileHeight) ||
                    (tile.bFullScreen))
                {
                    pMediaReq.m_nProfileType = PROFILE_TYPE.PROFILE_TYPE_VMD_HI;
                }
                else
                {
                    pMediaReq.m_nProfileType = PROFILE_TYPE.PROFILE_TYPE_VMD_LO;
                }
               
            }
            else if (nStreamType == STREAM_TYPE.STM_ANALYTICS)
            {
                pMediaReq.m_nProfileType = PROFILE_TYPE.PROFILE_TYPE_VMD_HI;
                // Analytics always uses VMD_HI. A profile above 100 is kept apart as isfffPnLive
                // and passed to the tile in place of m_nProfile, which this branch leaves unset.
                if (nProfile > 100)// fff store/pb pnlive 모두
                {
                    isfffPnLive = true;
                }
            }
            else
            {
                // Only the remaining stream types carry the caller's profile number in the
                // request.
                pMediaReq.m_nProfile = nProfile;
            }
            
            // The tile's OnMedia callback travels with the request so the media layer can deliver
            // frames or events to this tile.
            pMediaReq.D_OnMedia = tile.OnMedia;

            pReqObj.m_lstData.Add(pMediaReq);

            // A non-empty playback session ID marks the open as backup playback.
            bool bBackupPb = pMediaReq.m_PlaybackSessionID == Guid.Empty ? false : true;
            // The tile is first opened with the flag argument false and the values the request has
            // before it is sent, so its status is set before any response arrives.
            tile.MediaOpen(pMediaReq.m_nStreamType, pMediaReq.ParentUuid, nCamUID, isfffPnLive ? nProfile : pMediaReq.m_nProfile,
                pMediaReq.m_nMediaID, tStart, false, pMediaReq.m_nTrackID, tile.Status.m_nChannelSubType, isNoRight, pMediaReq.m_nProfileType, bBackupPb, playbackSessionID); // 준비중...

            // Panorama cameras take their profile type from the PanoramaCamera object after the
            // tile was primed, and no request is sent. The second MediaOpen below then uses this
            // profile type.
            if (bPano)
            {
                pMediaReq.m_nProfileType = ((PanoramaCamera)camera).m_nProfileType;
            }
            else if (isNoData)
            {
                pReqObj.m_nResCode = RES_CODE.ERR_CAM_NO_DATA; //아예 카메라 데이터가 없을 때 Tile 하얗게 뜨도록
                // With no camera data the response is built locally with ERR_CAM_NO_DATA and fed
                // to OnResponse, and RequestEx is not called.
                OnResponse(pReqObj);
            }
            else if (isNoRight)
            {
                // Without viewing rights the response is likewise built locally, with
                // ERR_NOT_SUPPORT_FUNCTION.
                pReqObj.m_nResCode = RES_CODE.ERR_NOT_SUPPORT_FUNCTION; //해당 카메라 Live 보기 권한 없을 때
                OnResponse(pReqObj);
            }
            else
            {
                
                nResult = RequestEx(ref pReqObj);
            }
            LogManager.OutputDebugString(5, this, string.Format("[XScreen] Media Open Requested: UUID[{0}], Profile[{1}]", pMediaReq.Uuid.ToString(), pMediaReq.m_nProfile.ToString()));

            // ERR_NO_OBJECT is checked both in the response code and in RequestEx's return value.
            // The tile is closed locally only, and no close request is sent.
            if (pReqObj.m_nResCode == RES_CODE.ERR_NO_OBJECT || nResult == (int)RES_CODE.ERR_NO_OBJECT)
            {
                LogManager.OutputDebugString(1, this, String.Concat("[MEDIA OPEN FAILED : ERR_NO_OBJECT] nDeviceUID:", nDeviceUID.ToString(), " nCamUID:", nCamUID.ToString(), " nStreamType: ", nStreamType.ToString(), " TileID: ", tile.nTileID.ToString()));

                if (bPano)
                {
                    tile.MediaClose();
                }
                else
                {
                    tile.MediaClose();
                }
                return (int)RES_CODE.ERR_NO_OBJECT;
            }
            else if(pReqObj.m_nResCode == RES_CODE.ERR_EXCEED_MAX_MEDIA_COUNT)
            {
                LogManager.OutputDebugString(1, this, String.Concat("[MEDIA OPEN FAILED : ERR_EXCEED_MAX_MEDIA_COUNT] nDeviceUID:", nDeviceUID.ToString(), " nCamUID:", nCamUID.ToString(), " nStreamType: ", nStreamType.ToString(), " TileID: ", tile.nTileID.ToString()));

                if (bPano)
                {
                    Req_MediaClose(tile, false);
                }
                else
                {
                    Req_MediaClose(tile, false);
                }
				
                return (int)pReqObj.m_nResCode;
            }
            else
            {
                // The request's stream type is read after the call; if it is STM_NONE here, the
                // method reports ERR_NOT_CONNECTED and does not update the tile again.
                if (pMediaReq.m_nStreamType != STREAM_TYPE.STM_NONE)
                {
                    // The second MediaOpen repeats the first with bRes and with the profile type
                    // and media ID as they stand after the request.
                    tile.MediaOpen(pMediaReq.m_nStreamType, pMediaReq.ParentUuid, nCamUID, isfffPnLive ? nProfile : pMediaReq.m_nProfile,
                        pMediaReq.m_nMediaID, tStart, bRes, pMediaReq.m_nTrackID, tile.Status.m_nChannelSubType, isNoRight, pMediaReq.m_nProfileType, bBackupPb, playbackSessionID);

                    if (isNoData | isNoRight)
                    {
                        // The counter is raised atomically for placeholder opens, so the next open
                        // on this tile goes through the positive fake-close branch above.
                        Interlocked.Increment(ref tile.m_nFakeCloseState);
                    }
                }
                else
                {
                    return (int)RES_CODE.ERR_NOT_CONNECTED;
                }
            }

            // 미디어와 접속 불능
            switch (pReqObj.m_nResCode)
            {
                // Response codes not listed leave bConnect, bVideoLoss and bUserFull as they were.
                case RES_CODE.OK:
                case RES_CODE.ERR_VIDEO_MAX_TRIAL:
                case RES_CODE.ERR_VIDEO_LOSS:
                    tile.bConnect = true;
                    break;
                case RES_CODE.ERR_MODULE_NOT_RESPONSE:
                    tile.bConnect = false;
                    break;
                case RES_CODE.ERR_VIDEO_HDD_FAILURE:
                    tile.bConnect = true;
                    tile.bVideoLoss = true;
                    break;
                case RES_CODE.ERR_OVER_CONTROL_USER:
                    tile.bUserFull = true;
                    break;
            }
            // nResult is RequestEx's return value, or 0 for opens answered locally.
            return nResult;
        }
      
        /// <summary>
        /// bFake keeps tile placement in the hybrid center modes and closes the tile through its
        /// fake-close path. bVMD_notify also sends a VMD camera result afterwards. bNeedReopen is
        /// not read in this method.
        /// </summary>
        private int Req_MediaClose(Tile tile, bool bFake = false, bool bVMD_notify = false, bool bNeedReopen = false)
        {
            if (LogManager.GetLogLevel() >= 5)
                LogManager.OutputDebugString(5, this, string.Format("[XScreenCtrl / Req_MediaClose()] {0}", new System.Diagnostics.StackTrace().ToString()));

            // The tile menu is closed on the UI thread: BeginInvoke queues it when called from
            // another thread, so this method does not wait for it.
            if (m_TileMenu != null && m_TileMenu.Visible)
            {
                if (InvokeRequired)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        m_TileMenu.Close();
                    }));
				}
                else
                {
                    m_TileMenu.Close();
                }
            }
            #region PTZ Autho
            // A selected tile gives up PTZ authority. If the left button is still held on a pan or
            // tilt region, a PTZ stop is also sent so the camera does not keep moving.
            if (tile.bSelected)
            {
                Req_PTZAuthority(tile, false, false);
                if (m_LeftMouseBtnDowned)
                {
                    if (this.m_MouseLDownRegion == REGION_TYPE.RGN_PTZ_TILT_UP ||
                     this.m_MouseLDownRegion == REGION_TYPE.RGN_PTZ_TILT_DN ||
                     this.m_MouseLDownRegion == REGION_TYPE.RGN_PTZ_PAN_LF ||
                     this.m_MouseLDownRegion == REGION_TYPE.RGN_PTZ_PAN_RG)
                    {
                        Req_PtzControl(tile, PTZ_ACTION.PTZ_STOP);
                    }
                }

            }
			#endregion
            int nResult = 0;

            // Closing a tile with nothing open still clears placement in the hybrid center modes,
            // then returns ERR_NOT_OPENED_MEDIA.
            if(!tile.bMediaOpen)
            {
                // 위치중앙화면 (12화면) - 해제 시, 데이터 초기화
                if (m_Params.ScreenMode == SCREEN_MODE.CENTER12HYBRID ||
                    m_Params.ScreenMode == SCREEN_MODE.CENTER16HYBRID)
                {
                    tile.bLocated = false;
                    tile.bVisible = false;
                }
                return (int)RES_CODE.ERR_NOT_OPENED_MEDIA;
            }
            if (tile.bSpeaker || tile.bMic)
            {
                if (!tile.bKeepSpeaker && !tile.bKeepMic)
                {
                    ShowMicSpeakerOFFMessage();
                }
            }


            // Recording is stopped and logged unless the tile keeps recording or a profile change
            // is in progress.
            if (tile.bRecord && !tile.bKeepRecord && !m_bNowProfileChanging)
            {
                ShowRecordOffMessage();
                tile.MediaRecord(false, "", "", "", "", "", RECORD_FILE_TYPE.RF_NONE, 0);
                InsertLogRecordStop(tile);
            }

            if (tile.bMic)
            {
                // Talk is stopped only while capturing. The 500 ms sleep runs whenever the mic is
                // on and blocks the calling thread.
                if (tile.bCapturing)
                {
                    Req_MediaTalk(tile, false);
                }
                System.Threading.Thread.Sleep(500);
            }

            // Listening is turned off if the speaker is on or audio was requested. bAudioReq is
            // then cleared either way, since Req_MediaListen returns early once the tile is
            // closed.
            if (tile.bSpeaker || tile.bAudioReq)
            {
                Req_MediaListen(tile, false);
            }
            tile.bAudioReq = false;

            // ScreenType is a flag set, so any screen with the PLAYBACK bit sends a stop with the
            // tile's recording time, track and profile type before the close.
            if ((m_Params.ScreenType & SCREEN_TYPE.PLAYBACK) == SCREEN_TYPE.PLAYBACK)
            {
                Req_MediaControl(tile, MEDIA_CONTROL.MC_STOP, 0, tile.tRecTime, tile.Status.m_nTrackID, tile.Status.m_nProfileType); //프로파일 재생속도 유지위해 타입 추가.
            }

            bool isPano = false;

            Object channelObj = m_DataCenter.GetChannel(tile.nCamUID);

            if (channelObj != null && channelObj is Camera && ((Camera)channelObj).ChannelSubType == CHANNEL_SUB_TYPE.PANORAMA)
            {
                isPano = true;
            }

            RequestObj pReqObj = new RequestObj(REQ_TYPE.REQ_TYPE_CONTROL_MEDIA_CLOSE);
            pReqObj.m_nScreenID = m_nScreenID;

            // The close request is filled from the tile's current IDs before the tile is closed
            // locally.
            MediaReq reqClose = new MediaReq();
            reqClose.m_nScreenID = m_nScreenID;
            reqClose.m_nTileID = tile.nTileID;
            reqClose.m_nStreamType = tile.nStreamType;
            reqClose.Uuid = tile.nCamUID;
            reqClose.ParentUuid = tile.nDeviceUID;
            reqClose.m_nMediaID = tile.nMediaID;
            pReqObj.m_lstData.Add(reqClose);

            // 백업 Playback 보장하기.
            Camera camera = m_DataCenter.GetChannel(tile.nCamUID) as Camera;
            if (camera != null && camera.FailoverStatus == FAILOVER_STATUS.HAPPENED)
            {
                // FailoverStatus를 확인해서 ParentUuid를 바꾸어주는 작업임.
                reqClose.ParentUuid = camera.FailOverParentGuid;
            }
            
            // Hidden tiles are always fake-closed, even when bFake is false.
            if (tile.bHide | bFake)
            {
                tile.MediaCloseFakeTile();
            }
            else
            {
                tile.MediaClose();
            }
            
            // Panorama tiles are closed locally only, with no close request, and the method then
            // returns 0.
            if (!isPano)
            {
                nResult = RequestEx(ref pReqObj);
            }
            
            // A selected tile loses its PTZ capability and fisheye mode, and listeners are told
            // its status changed.
            if (tile.bSelected)
            {
                tile.Status.m_nPtzCapV2 = PTZ_CAP_TYPE.PT_NONE;
                tile.EnableFisheye = false;
                NotifySelectedTileStatus(tile, false);
            }
            if (m_Params.ScreenMode == SCREEN_MODE.CENTER12HYBRID ||
                 m_Params.ScreenMode == SCREEN_MODE.CENTER16HYBRID)
            {
                // 위치중앙화면 (12화면) - 해제 시, 데이터 초기화
                if (!bFake)
                {
                    tile.bLocated = false;
                    tile.bVisible = false;
                }
            }

            if (bVMD_notify)
            {
                Req_VMD_CameraResult(tile);
            }
            return nResult;
        }

		/// <summary>
		/// Passes the layout straight to the map tile owned by the tile center and returns its
		/// result as is.
		/// </summary>
		public object RequestMapSet(MapLayout mapLayout)
        {            
            return m_TileCenter.GetMapTile().RequestMapSet(mapLayout);
        }
        //
        // PTZ Authority
        //
        private int Req_PTZAuthority(BaseTile tile, bool GetAutho, bool IsAuto = false)
        {
            // Every early exit here returns 0, so callers can't tell a skipped request from a sent
            // one by the return value.
            if (!INI_VALUE.PTZ_AUTHOLIZE) return 0;

            // On drag screens only automatic requests go ahead.
            if (m_Params.ScreenType == SCREEN_TYPE.DRAG)
            {
                if (!IsAuto)
                    return 0;
            }
            if (!this.m_bEnablePTZ)
                return 0;
            if (tile.Status.m_CamUuid == Guid.Empty)
            {
                LogManager.OutputDebugString(1, this, "[Live REQ] Request PTZAuthority Err: no Video or no Cam UID");
                return 0;
            }
            if (tile.Status.m_nPtzCapV2 == PTZ_CAP_TYPE.PT_NONE)
            {
                LogManager.OutputDebugString(1, this, "[Live REQ] Request PTZAuthority Err: not support PTZ");
                return 0;
            }
            RequestObj ReqObj = new RequestObj();
            PtzAuthority ctrStartPTZAutho = new PtzAuthority();
            ctrStartPTZAutho.Uuid = tile.Status.m_CamUuid;
            ReqObj.m_lstData.Add(ctrStartPTZAutho);
            ReqObj.m_nCommand = REQ_TYPE.REQ_TYPE_CONTROL_PTZ;
            if (GetAutho)
            {
                ReqObj.m_nSubCommand = SUB_REQ_TYPE.SUB_REQ_TYPE_CONTROL_PTZ_AUTHORITY_GET;
                LogManager.OutputDebugString(1, this, "[Live REQ] GET PTZAuthority CamUID: " + tile.Status.m_CamUuid);
            }
            else
            {
                ReqObj.m_nSubCommand = SUB_REQ_TYPE.SUB_REQ_TYPE_CONTROL_PTZ_AUTHORITY_RELEASE;
                // The release clears m_bPTZautho on the status found by camera ID before the
                // request is sent. If no status exists, no release request is sent. The get path
                // does not set the flag here.
                TileStatus pStatus = this.m_TileCenter.GetTileStatus(tile.Status.m_CamUuid);
                if (pStatus == null)
                {
                    return 0;
                }
                pStatus.m_bPTZautho = false;
                LogManager.OutputDebugString(1, this, "[Live REQ] REL PTZAuthority CamUID: " + tile.Status.m_CamUuid);
            }

            return RequestEx(ref ReqObj);
        }
        #region FISHEYE UI
        #region FishEye PTZ
        public int Req_PtzControl(Tile tile, PTZ_ACTION nAction)
        {
            RequestObj ReqObj = new RequestObj(REQ_TYPE.REQ_TYPE_MEDIA_PTZ);
            ReqObj.m_nScreenID = m_nScreenID;
            PtzCtrl ctrPTZ = new PtzCtrl();
            ctrPTZ.m_nCommand = PTZ_COMMAND.PTZ_MOVE;
            ctrPTZ.m_nAction = nAction;
            ctrPTZ.Uuid = tile.nCamUID;

            if (nAction == PTZ_ACTION.ZOOM_IN || nAction == PTZ_ACTION.ZOOM_OUT)
            {
                // Zoom speed is the zoom value truncated to int. Pan and tilt speed truncates
                // first and then multiplies: a speed value of 3.7 becomes 3, then 30.
                ctrPTZ.m_nSpeed = (int)fZoomSpeedVal;
            }
            else
            {
                ctrPTZ.m_nSpeed = (10 * (int)fPtzSpeedVal);
            }

            ctrPTZ.m_nSubViewIndex = m_nSubViewIndex;

            ReqObj.m_lstData.Add(ctrPTZ);
            // With dewarping on, the move is handled locally by the fisheye handlers and RequestEx
            // is never called. A speed of 0 is replaced by 60.
            if (tile.Status.m_bFishEyeDewarpOn)
            {
                ReqObj.m_nCommand = REQ_TYPE.REQ_TYPE_CONTROL_FISH_EYE_PTZ;
                ctrPTZ.m_nSpeed = ctrPTZ.m_nSpeed == 0 ? 60 : ctrPTZ.m_nSpeed;
                // ctrl is the same object as ctrPTZ, just read back from the request list.
                PtzCtrl ctrl = (PtzCtrl)ReqObj.m_lstData[0];
                if (ctrl != null)
                {
                    // fish eye ptz ctrl
                    if (ctrl.m_nCommand == PTZ_COMMAND.PTZ_MOVE)
                    {
                        switch (ctrl.m_nAction)
                        {
                            case PTZ_ACTION.TILT_UP:
                            case PTZ_ACTION.TILT_DN:
                            case PTZ_ACTION.PAN_LF:
                            case PTZ_ACTION.PAN_RG:
                            case PTZ_ACTION.ZOOM_IN:
                            case PTZ_ACTION.ZOOM_OUT:
                            case PTZ_ACTION.FOCUS_NR:
                            case PTZ_ACTION.FOCUS_FR:
                            case PTZ_ACTION.IRIS_CL:
                            case PTZ_ACTION.IRIS_OP:
                                FisheyePtzEvent(ctrl);
                                break;
                            default:
                                // Any other action, PTZ_STOP included, stops the fisheye movement.
                                FisheyePtzEventStop(ctrl);
                                break;
                        }
                    }
                    else if (ctrl.m_nCommand == PTZ_COMMAND.PTZ_PRESET)
                    {
                        switch (ctrl.m_nAction)
                        {
                            case PTZ_ACTION.SET_PRESET:
                                SetFisheyePreset(ctrl);
                                break;
                            case PTZ_ACTION.PTZ_STOP:
                                StopFisheyePreset(ctrl);
                                break;
                        }
                    }
                }

                // fish eye는 XTileControl에서 처리할 것이 아무것도 없음.
                return 0;
            }
            else
            {
                LogManager.OutputDebugString(1, this, "PTZ MoveSpeed: " + ctrPTZ.m_nSpeed);
                return RequestEx(ref ReqObj);
            }
        }
        #endregion
        #endregion
        private int Req_MediaListen(Tile tile, bool bEnable)
        {
            // Returns -1 without changing bAudioReq when the tile has no open media.
            if (tile.bMediaOpen == false)
            {
                // invalid
                return -1;
            }

            // bAudioReq records the wanted state before the request is sent, whatever its result.
            tile.bAudioReq = bEnable;
            
            RequestObj ReqObj = new RequestObj(REQ_TYPE.REQ_TYPE_MEDIA_CTRL);
            ReqObj.m_nScreenID = m_nScreenID;
            // Each listen request gets a new sequence ID from CommUtil.
            ReqObj.m_nSeqID = CommUtil.GetNextSeqID();

            MediaCtrl ReqListen = new MediaCtrl();
            ReqListen.m_nMediaID = tile.nMediaID;
            ReqListen.Uuid = tile.nCamUID;
            // Enabling asks for audio transmission and disabling closes it, both on the tile's
            // current media ID.
            ReqListen.m_nControl = (bEnable) ?
                MEDIA_CONTROL.MC_AUDIO_TRANS_REQ :
                MEDIA_CONTROL.MC_AUDIO_TRANS_CLOSE;
            ReqObj.m_lstData.Add(ReqListen);

            return RequestEx(ref ReqObj);
        }

        private int Req_VMD_CameraResult(Tile tile)
        {
            RequestObj ReqObj = new RequestObj(REQ_TYPE.REQ_TYPE_NOTIFY_VMD_CAMERA);
            ReqObj.m_nScreenID = m_nScreenID;
            // The notice always reports ERR_NOT_CONNECTED for the tile's camera. It uses monitor 0
            // and the tile's index as given by the tile center.
            ReqObj.m_nResCode = RES_CODE.ERR_NOT_CONNECTED;
            CameraItem pCamList = new CameraItem();
            pCamList.m_nMonitorIndex = 0;
            pCamList.m_nTileIndex = m_TileCenter.GetTileIdxWithTileID(tile.nTileID);
            pCamList.m_DeviceUuid = tile.nDeviceUID;
            pCamList.m_CameraUuid = tile.nCamUID;

            ReqObj.m_lstData.Add(pCamList);

            return RequestEx(ref ReqObj);
        }

        /// <summary>
        /// Returns 0 when no RequestEx handler is attached, instead of calling it.
        /// </summary>
        private int Request(ref RequestObj ReqObj)
        {
            if (RequestEx != null)
                return RequestEx(ref ReqObj);

            return 0;
        }
        /// <summary>
        /// Looks up video info by the tile's camera ID only.
        /// </summary>
        private int Req_GetVideoInfo(Tile tile)
        {
            return Req_GetVideo(tile.nCamUID);
        }
        #endregion
    }
}
