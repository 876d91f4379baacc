/*
 * Builds device and media requests for the screen and hands them to RequestEx. Most methods fill
 * one payload object (a video profile, PTZ, talk, media, defog, log, aux or tracking control), add
 * it to a new RequestObj's data list with a command code and usually the screen ID, and pass it by
 * reference to RequestEx. Many return RequestEx's code; a few ignore it and return success or
 * nothing. Req_MediaControl carries the most state: it rejects closed or disconnected tiles, sends
 * the control, and on success updates the tile, its time-synced peers, profile notification and
 * speaker. The file also declares the callback delegate types used by the screen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;

using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Models;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        #region Request ProfileList
        /// <summary>
        /// Asks for one camera's video information. The camera ID is both the profile's Uuid and
        /// the only entry in its ID list, and the parameter marks this as a camera query. Returns
        /// RequestEx's code.
        /// </summary>
        private int Req_GetVideo(Guid cameraUID)
        {
            VideoProfile vp = new VideoProfile();
            vp.Uuid = cameraUID;
            vp.m_lstUuid.Add(cameraUID);

            RequestObj ro = new RequestObj();
            ro.m_nCommand = REQ_TYPE.REQ_GET_VIDEO;
            ro.m_nParam = (int)GET_VIDEO_TYPE.VIDEO_CAMERA;
            ro.m_nScreenID = nScreenID;

            ro.m_lstData.Add(vp);

            return RequestEx(ref ro);
        }
        #endregion

        #region Req_PTZ
        /// <summary>
        /// Requests the preset list of the tile's camera as a PTZ control with the preset command
        /// and move action. The result of RequestEx is discarded.
        /// </summary>
        private void Req_PTZ_PresetList(XTileControl11.Tile tile)
        {
            RequestObj RO = new RequestObj();
            PtzCtrl PTZ = new PtzCtrl();

            PTZ.Uuid = tile.nCamUID;
            PTZ.m_nAction = PTZ_ACTION.PTZ_ACTION_MOVE;
            PTZ.m_nCommand = PTZ_COMMAND.PTZ_CMD_PRESET;

            RO.m_nScreenID = m_nScreenID;
            RO.m_lstData.Add(PTZ);
            RO.m_nCommand = REQ_TYPE.REQ_PTZ_CONTROL;

            // The dewarp sub-command is set only when fisheye dewarping is on and the channel
            // sub-type is panorama, dome or UMEYE; otherwise the sub-command keeps RequestObj's
            // default.
            if (tile.Status.m_bFishEyeDewarpOn)
            {
                    if ((uint)tile.Status.m_nChannelSubType == (uint)SUB_DEVICE_DEFINE.DEVICE_TYPE_PANORAMA
                    || (uint)tile.Status.m_nChannelSubType == (uint)SUB_DEVICE_DEFINE.DEVICE_TYPE_DOME
                    || (uint)tile.Status.m_nChannelSubType == (uint)SUB_DEVICE_DEFINE.DEVICE_TYPE_UMEYE
                    )
                {
                    RO.m_nSubCommand = SUB_REQ_TYPE.SUB_REQ_DEWARP_ON;
                }
            }

            RequestEx(ref RO);
        }
        #endregion

        #region Req_MediaTalk
        /// <summary>
        /// Opens or closes two-way talk for the tile's camera. On close the tile's mic flag is
        /// cleared before the request is sent, so it stays cleared even if the request fails.
        /// </summary>
        private int Req_MediaTalk(XTileControl11.Tile tile, bool bStart)
        {
            if (bStart == false)
            {
                tile.bMic = false;
            }

            // The cast gives null when the channel is unknown or is not a Camera; that case uses
            // the tile's device ID in the else branch.
            DataStructure.Channels.Camera objCam = m_DataCenter.GetChannel(tile.nCamUID) as DataStructure.Channels.Camera;

            RequestObj tRequest = new RequestObj(REQ_TYPE.REQ_MEDIA_TALK);

            tRequest.m_nScreenID = m_nScreenID;
            // Each talk request takes a fresh sequence number from CommUtil.
            tRequest.m_nSeqID = CommUtil.GetNextSeqID();

            MediaTalkCtrl MT = new MediaTalkCtrl();
            MT.Uuid = tile.nCamUID;

            if (objCam != null)
            {
                // A camera in failover has its talk entry addressed to the camera's failover
                // parent ID instead of the tile's device ID.
                if (objCam.FailoverStatus == FAILOVER_STATUS.FAILOVER)
                    MT.AddTalkEntry(tile.nCamUID, tile.nCurProfile, tile.nMediaID, objCam.FailOverParentGuid);
                else
                    MT.AddTalkEntry(tile.nCamUID, tile.nCurProfile, tile.nMediaID, tile.nDeviceUID);
            }
            else
            {
                MT.AddTalkEntry(tile.nCamUID, tile.nCurProfile, tile.nMediaID, tile.nDeviceUID);
            }

            MT.m_nControl = (bStart) ? MEDIA_CONTROL.CONTROL_OPEN_DTALK : MEDIA_CONTROL.CONTROL_CLOSE_DTALK;

            tRequest.m_lstData.Add(MT);
            int nRet = RequestEx(ref tRequest);

            return nRet;
        }
        #endregion

        #region Req_VMD_CameraResult
        /// <summary>
        /// Sends VMD text information for one tile, with both command and result code set to
        /// RES_VMD_TEXT_INFO. The tile center converts the tile ID into the index stored in the
        /// item.
        /// </summary>
        private int Req_VMD_CameraResult(uint nTileID, Guid nDeviceUID, Guid nCamUID)
        {
            RequestObj ReqObj = new RequestObj(REQ_TYPE.RES_VMD_TEXT_INFO);
            ReqObj.m_nScreenID = m_nScreenID;
            ReqObj.m_nResCode = RES_CODE.RES_VMD_TEXT_INFO;

            DataStructure.SVM.CameraItem items = new DataStructure.SVM.CameraItem();
            items.m_nMonitorIndex = 0;										// 모니터 ID
            items.m_nTileIndex = m_TileCenter.GetTileIdxWithTileID(nTileID);	// 타일 ID
            items.m_DeviceUuid = nDeviceUID;
            items.m_CameraUuid = nCamUID;
            ReqObj.m_lstData.Add(items);

            return RequestEx(ref ReqObj);
        }
        #endregion

        #region Req_DigitalSigniture
        /// <summary>
        /// Requests the digital signature file. No screen ID is set, and the return value is the
        /// result code left in ro after RequestEx, not RequestEx's return value. Because ro is
        /// passed by ref, this reads whatever object RequestEx leaves in it.
        /// </summary>
        private RES_CODE Req_DigitalSigniture()
        {
            RequestObj ro = new RequestObj();
            FileManageCtrl fileCtrl = new FileManageCtrl();

            FileManageCtrl.FileItem fileItem = new FileManageCtrl.FileItem();
            fileItem.m_nFileType = FILE_TYPE.FILE_TYPE_DIGITAL_SIGNATURE;
            fileCtrl.m_lstFile.Add(fileItem);

            ro.m_nCommand = REQ_TYPE.REQ_DIGITAL_SIGNATURE;
            ro.m_lstData.Add(fileCtrl);
            RequestEx(ref ro);

            return ro.m_nResCode;
        }
        #endregion

        #region Req_LogInsert
        /// <summary>
        /// Inserts a log stamped with a single time. A start-record log also stores that time in
        /// m_timeRecordStart, so that field changes only when start is logged through this method.
        /// </summary>
        private void Req_LogInsert(Guid DeviceUID, Guid CamUID, SYSTEM_TIME sytTime, LOG_TYPE logType)
        {
            if (logType == LOG_TYPE.LOG_START_RECORD)
            {
                m_timeRecordStart = sytTime;
            }

            Log log = new Log();
            log.m_nType = logType;
            // Year is zero-padded to four digits and the other fields to two, with a trailing
            // space; for example, wMonth 3 becomes "03".
            log.m_strLogMsg = string.Format("{0:d04}-{1:d02}-{2:d02} {3:d02}:{4:d02}:{5:d02} ", sytTime.wYear, sytTime.wMonth, sytTime.wDay, sytTime.wHour, sytTime.wMinute, sytTime.wSecond);

            log.Uuid = CamUID;
            log.ParentUuid = DeviceUID;

            var ro = new RequestObj();
            ro.m_nCommand = REQ_TYPE.REQ_LOG_INSERT;
            ro.m_lstData.Add(log);
            RequestEx(ref ro);
        }
        #endregion

        #region Req_Device_Record
        /// <summary>
        /// Starts or stops recording on the device. Start sends REQ_MEDIA_START with
        /// CONTROL_DEVICEREC; stop sends REQ_MEDIA_STOP with CONTROL_DEVICEREC_NONE.
        /// </summary>
        private int ReqDeviceRecord(XTileControl11.Tile tile, bool bStart)
        {
            RequestObj ro = new RequestObj((bStart) ? REQ_TYPE.REQ_MEDIA_START : REQ_TYPE.REQ_MEDIA_STOP);
            ro.m_nScreenID = m_nScreenID;

            MediaCtrl mc = new MediaCtrl();
            mc.Uuid = tile.nCamUID;
            mc.ParentUuid = tile.nDeviceUID;
            mc.m_nControl = (bStart) ? MEDIA_CONTROL.CONTROL_DEVICEREC : MEDIA_CONTROL.CONTROL_DEVICEREC_NONE;

            ro.m_lstData.Add(mc);

            return RequestEx(ref ro);
        }
        #endregion

        #region Req_Log_Insert
        private void RequestLogInsert(Guid DeviceUID, Guid CamUID, SYSTEM_TIME StartTime, SYSTEM_TIME EndTime, LOG_TYPE logType)
        {
            Log log = new Log();
            log.m_nType = logType;
            // Only the start time contributes a date. The end time adds just hour, minute and
            // second after the "~", so the message shows one date for the whole range.
            log.m_strLogMsg = string.Format("{0:d04}-{1:d02}-{2:d02} {3:d02}:{4:d02}:{5:d02} ~ {6:d02}:{7:d02}:{8:d02}",
                                            StartTime.wYear, StartTime.wMonth, StartTime.wDay, StartTime.wHour, StartTime.wMinute, StartTime.wSecond,
                                            EndTime.wHour, EndTime.wMinute, EndTime.wSecond);
            log.Uuid = CamUID;
            log.ParentUuid = DeviceUID;

            RequestObj ro = new RequestObj();
            ro.m_nCommand = REQ_TYPE.REQ_LOG_INSERT;
            ro.m_lstData.Add(log);
            RequestEx(ref ro);
        }
        #endregion

        #region Req_MediaControl
        /// <summary>
        /// Sends a media control for a tile and optionally mirrors it into tile state. A
        /// caller-supplied ReqObj has its screen ID overwritten and the MediaCtrl appended to its
        /// existing data; without one, a new REQ_MEDIA_CONTROL request is built. Returns the
        /// RequestEx code or ERR_INVALIDATE_STATE.
        /// </summary>
        private int Req_MediaControl(XTileControl11.Tile tile, MEDIA_CONTROL nControl, int nSpeed, SYSTEM_TIME tStart, int TrackID, PROFILE_TYPE profileType, Guid playbackSessionID = default(Guid), RequestObj ReqObj = null, bool bUpdateStatus = true, bool bForFramePlay = false)
        {
            int nRet = 0;

            // Requires an open and connected tile; otherwise nothing is sent and no state changes.
            if ((tile.bMediaOpen == false) || (tile.bConnect == false))
            {
                return (int)RES_CODE.ERR_INVALIDATE_STATE;
            }

            // For WEB_DOWNLOAD streams no request is sent and nRet stays 0. The status update
            // below then runs only if 0 equals RES_SUCCESS.
            if (tile.nStreamType != STREAM_TYPE.WEB_DOWNLOAD)
            {
                if (ReqObj == null)
                {
                    ReqObj = new RequestObj(REQ_TYPE.REQ_MEDIA_CONTROL);
                }

                ReqObj.m_nScreenID = m_nScreenID;

                MediaCtrl mc = new MediaCtrl();

                mc.ParentUuid = tile.nDeviceUID;
                mc.Uuid = tile.nCamUID;
                mc.m_nMediaID = tile.nMediaID;
                mc.m_nControl = nControl;
                mc.m_nSpeed = nSpeed;
                mc.m_tStart = tStart;
                mc.m_nTrackID = TrackID;
                mc.m_nProfileType = profileType;
                mc.m_PlaybackSessionID = playbackSessionID;
                // Frame play routes incoming media to the frame player instead of the tile's own
                // handler.
                if (bForFramePlay)
                {
                    mc.D_OnMedia = m_FramePlayer.OnMedia;
                }
                else
                {
                    mc.D_OnMedia = tile.OnMedia;
                }

                ReqObj.m_lstData.Add(mc);

                nRet = RequestEx(ref ReqObj);
            }

            // Tile state changes only after a successful request and only when the caller allows
            // it.
            if (bUpdateStatus == true && nRet == (int)RES_CODE.RES_SUCCESS)
            {
                bool bProfileChange = false;

                if (nControl == MEDIA_CONTROL.SKIP_TIME)
                {
                    // A non-empty session ID means time-sync playback. The session ID is stored
                    // only when the sync mode flips, and that flip forces a profile change
                    // notification.
                    bool bTimeSync = (playbackSessionID == Guid.Empty) ? false : true;

                    if (tile.Status.m_bTimeSyncMode != bTimeSync)
                    {
                        tile.Status.m_bTimeSyncMode = bTimeSync;
                        tile.Status.m_PlaybackSessionID = playbackSessionID;
                        bProfileChange = true;
                    }
                }

                // pb 스피드가 0 또는 1 에서 다른값으로 바뀌면 profile 변경해 주기 위해.
                if(tile.Status.m_nPbSpeed != (int)PLAYBACK_SPEED.X1 && tile.Status.m_nPbSpeed != (int)PLAYBACK_SPEED.X0
                    && (nSpeed == (int)PLAYBACK_SPEED.X1 || nSpeed == (int)PLAYBACK_SPEED.X0))
                {
                    // Leaving a speed other than X1 or X0 for X1 or X0 triggers a profile change.
                    bProfileChange = true;
                }
                else if((tile.Status.m_nPbSpeed == (int)PLAYBACK_SPEED.X1 || tile.Status.m_nPbSpeed == (int)PLAYBACK_SPEED.X0)
                         && nSpeed != (int)PLAYBACK_SPEED.X1 && nSpeed != (int)PLAYBACK_SPEED.X0)
                {
                    // The reverse move, from X1 or X0 to any other speed, also triggers a profile
                    // change.
                    bProfileChange = true;
                }else if((tile.Status.m_nPbSpeed == (int)PLAYBACK_SPEED.X0 && nSpeed != (int)PLAYBACK_SPEED.X0)
                    || (tile.Status.m_nPbSpeed * nSpeed < 0)) // 방향값이 다르면
                {
                    // Catches X0 to X1, which the branches above miss, and any change of
                    // direction. For example, a previous speed of 2 and a new speed of -2 give a
                    // product of -4, which is below zero.
                    bProfileChange = true;
                }
                
                // The speed checks above run before this call, so they see the status as it was
                // before the tile applies the control.
                tile.MediaControl(nControl, nSpeed, tStart, TrackID, profileType);

                // Propagates the control to other tiles in time-sync mode on the same device but
                // with a different camera. SKIP_TIME_SYNC is excluded. Peers are collected under
                // the TileList lock and controlled after it is released. They only get the
                // tile-side MediaControl; no request is sent for them.
                if (tile.Status.m_bTimeSyncMode && nControl != MEDIA_CONTROL.SKIP_TIME_SYNC)
                {
                    List<XTileControl11.BaseTile> lstTimeSyncTile = new List<BaseTile>();
                    lock (m_TileCenter.TileList)
                    {
                        lstTimeSyncTile = m_TileCenter.TileList.FindAll(delegate (BaseTile item) { return item is XTileControl11.Tile && ((XTileControl11.Tile)item).Status.m_bTimeSyncMode == true && item.Status.m_DeviceUuid == tile.nDeviceUID && item.Status.m_CamUuid != tile.nCamUID; });
                    }

                    foreach (XTileControl11.Tile syncTile in lstTimeSyncTile)
                    {
                        syncTile.MediaControl(nControl, nSpeed, tStart, TrackID, profileType);
                    }
                }
                if (bProfileChange)
                {
                    // Notifies the selected-tile status with false once any of the profile-change
                    // cases above has matched.
                    NotifySelectedTileStatus(tile, false);
                }

                // 오디오 off
                if(nControl == MEDIA_CONTROL.CONTROL_PAUSE || nSpeed != (int)PLAYBACK_SPEED.X1)
                {
                    // A pause or any speed other than X1 turns the speaker off through the
                    // selected-tile path. This runs only when this tile's speaker is on.
                    if (tile.bSpeaker)
                    {
                        SetSpeaker_SelectedTile(false);
                    }
                }
            }

            return nRet;
        }
        #endregion

        #region Req_CamDefog_Get
        /// <summary>
        /// Queries the camera's defog settings. Mode and level are zeroed because this is a get.
        /// The method returns success whatever RequestEx returns.
        /// </summary>
        private int Req_CamDefog_Get(XTileControl11.Tile tile)
        {
            RequestObj ro = new RequestObj(REQ_TYPE.REQ_CAM_DEFOG);

            DefogCtrl defog = new DefogCtrl();

            defog.Uuid = tile.nCamUID;
            defog.ParentUuid = tile.nDeviceUID;
            defog.m_bGet = true;
            defog.m_nMode = 0;
            defog.m_nLevel = 0;

            ro.m_lstData.Add(defog);

            ro.m_nScreenID = m_nScreenID;
            RequestEx(ref ro);
            return (int)RES_CODE.RES_SUCCESS;
        }
        #endregion
        #region VideoProfile
        /// <summary>
        /// Same request as Req_GetVideo but without the camera-type parameter, and its result is
        /// discarded.
        /// </summary>
        private void RequestVideoProfileList(Guid cameraUID)
        {
            VideoProfile vp = new VideoProfile();
            vp.Uuid = cameraUID;
            vp.m_lstUuid.Add(cameraUID);

            RequestObj ro = new RequestObj();
            ro.m_nCommand = REQ_TYPE.REQ_GET_VIDEO;
            ro.m_nScreenID = nScreenID;
            ro.m_lstData.Add(vp);

            RequestEx(ref ro);
        }
        #endregion
        #region REQ_HEATER_COMMAND_LIST
        /// <summary>
        /// Requests the heater command list. The parent device ID comes from the data center's
        /// lookup for the camera.
        /// </summary>
        private void RequestHeaterCommandList(Guid cameraUID)
        {
            ExtAux2Ctrl Inputs = new ExtAux2Ctrl();

            Inputs.Uuid = cameraUID;
            Inputs.ParentUuid = m_DataCenter.GetParentUuid(cameraUID);

            RequestObj ro = new RequestObj();
            ro.m_nCommand = REQ_TYPE.REQ_HEATER_COMMAND_LIST;
            ro.m_nScreenID = nScreenID;
            ro.m_lstData.Add(Inputs);

            RequestEx(ref ro);
        }
        #endregion


        #region DoAuxControl
        /// <summary>
        /// Sets one device digital output. A single item typed EXT_TYPE_DEVICE_DO carries the given
        /// index and status. No parent or screen ID is set on the request.
        /// </summary>
        private void DoAuxControl(uint index, int status, Guid CamUID)
        {
            ExtAuxCtrl ExtAuxctrl = new ExtAuxCtrl();

            ExtAuxCtrl.ListItem item = new ExtAuxCtrl.ListItem();

            item.m_nIndex = index;
            item.m_nStatus = status;
            item.m_nType = (uint)EXT_TYPE.EXT_TYPE_DEVICE_DO;

            ExtAuxctrl.m_lstItem.Add(item);

            ExtAuxctrl.Uuid = CamUID;

            RequestObj ro = new RequestObj();
            ro.m_nCommand = REQ_TYPE.REQ_AUX_CONTROL;
            ro.m_lstData.Add(ExtAuxctrl);

            RequestEx(ref ro);
        }
        #endregion

        #region Req_AutoLock
        private void Req_AutoLock(XTileControl11.Tile tile, int X, int Y)
        {
            // The exact-type check excludes any class derived from Tile.
            if(tile.GetType() == typeof(XTileControl11.Tile))
            {
                // Auto lock is refused with a warning when real-size view or digital zoom is on,
                // and no request is sent.
                if(tile.Status.m_bRealSize || tile.Status.m_bDigitalZoom)
                {
                    InvokeShowMessage(MessageBoxIcon.Warning, MessageBoxButtons.OK,
                        Language.GetInstance().GetText("IDS_CMS_WARNING"),
                        Language.GetInstance().GetText("IDS_CMS_ERR_AUTOLOCKON"),
                        true, true, "AutoLock", this);
                    return;
                }

                // The tile converts the click coordinates X, Y into the point sent as target-lock
                // coordinates. Device and camera IDs are read from tile.Status rather than from
                // nDeviceUID/nCamUID.
                Point ptview = tile.Get_AutoLockPoint(X, Y);



                AutotrackingControl configAutolock = new AutotrackingControl();


                configAutolock.m_nParameter = AUTOTRACKING_PARAM.AUTOTRACKING_PARAM_TARGETLOCK;
                configAutolock.m_nTargetLockCoordinateX = ptview.X;
                configAutolock.m_nTargetLockCoordinateY = ptview.Y;
                configAutolock.ParentUuid = tile.Status.m_DeviceUuid;
                configAutolock.Uuid = tile.Status.m_CamUuid;

                RequestObj AutolockRequestObj = new RequestObj();
                AutolockRequestObj.m_nCommand = REQ_TYPE.REQ_AUTOTRACKING_CONTROL;

                AutolockRequestObj.m_lstData.Add(configAutolock);


                RequestEx(ref AutolockRequestObj);
            }
        }
        #endregion

        #region Req_PtzAreaZoom
        /// <summary>
        /// Sends a rectangle zoom-in with the two corner points exactly as given. The PTZ action is
        /// left at its default.
        /// </summary>
        private int Req_PtzAreaZoom(XTileControl11.Tile tile, int nX1, int nY1, int nX2, int nY2)
        {
            RequestObj ro = new RequestObj(REQ_TYPE.REQ_PTZ_CONTROL);
            ro.m_nScreenID = m_nScreenID;

            PtzCtrl ptz = new PtzCtrl();
            ptz.m_nCommand = PTZ_COMMAND.PTZ_CMD_RECT_ZOOMIN;
            ptz.Uuid = tile.nCamUID;

            ptz.m_nX1 = nX1;
            ptz.m_nY1 = nY1;
            ptz.m_nX2 = nX2;
            ptz.m_nY2 = nY2;

            ro.m_lstData.Add(ptz);

            return RequestEx(ref ro);
        }
        #endregion

        #region Fisheye
        #region Req_Fisheye_SetViewMode
        /// <summary>
        /// Sends no request. It sets the dewarp view mode on the image processor and in the status,
        /// flags the aspect ratio for recalculation, and always returns success.
        /// </summary>
        private int Req_Fisheye_SetViewMode(XTileControl11.Tile tile, DEWARP_VIEWMODE_TYPE viewMode)
        {
            tile.m_ImageProcessor.DewarpViewMode = viewMode;
            tile.Status.m_nDewarpViewMode = (uint)viewMode;
            tile.bNeedToChangeAspectRatio = true;

            return (int)RES_CODE.RES_SUCCESS;
        }
        #endregion
        #endregion
        #region Req_CamDefog_Set
        /// <summary>
        /// Applies defog mode and level to the camera. A negative nLevel becomes a large unsigned
        /// value through the cast. No screen ID is set, and success is returned regardless of
        /// RequestEx.
        /// </summary>
        private int Req_CamDefog_Set(XTileControl11.Tile tile, DEFOG_MODE defogMode, int nLevel)
        {
            RequestObj ro = new RequestObj(REQ_TYPE.REQ_CAM_DEFOG);

            DefogCtrl defog = new DefogCtrl();

            defog.Uuid = tile.nCamUID;
            defog.ParentUuid = tile.nDeviceUID;
            defog.m_bGet = false;
            defog.m_nMode = (uint)defogMode;
            defog.m_nLevel = (uint)nLevel;

            ro.m_lstData.Add(defog);

            RequestEx(ref ro);

            return (int)RES_CODE.RES_SUCCESS;
        }
        #endregion

        #region Req_IVRuleInfo
        /// <summary>
        /// Requests the camera's IV rules. The parent is the tile's device unless the camera is in
        /// failover, in which case the failover parent ID replaces it.
        /// </summary>
        private int Req_IVRuleInfo(XTileControl11.Tile tile)
        {
            DataStructure.Channels.Camera camera = m_DataCenter.GetChannel(tile.nCamUID) as DataStructure.Channels.Camera;

            IVRuleInfo ivRuleInfo = new IVRuleInfo();
            ivRuleInfo.Uuid = tile.nCamUID;
            ivRuleInfo.ParentUuid = tile.nDeviceUID;

            if (camera != null && camera.FailoverStatus == FAILOVER_STATUS.FAILOVER) // fail over 이면
            {
                ivRuleInfo.ParentUuid = camera.FailOverParentGuid;
            }

            RequestObj ro = new RequestObj(REQ_TYPE.REQ_CAM_IV_RULE);
            ro.m_nScreenID = m_nScreenID;
            ro.m_lstData.Add(ivRuleInfo);

            return RequestEx(ref ro);
        }
        #endregion

        #region ContextMenu
        private void CloseTileMenu()
        {
            m_TileMenu.Close();
        }
        #endregion

        #region NotifyProgressImpl
        public delegate void DeleNotifyProgress(double nProgress);
        #endregion
        #region OnPasswordPopup
        // password popup : select tiles change popup event
        public delegate bool OnPasswordPopup(ref string strPassword);
        #endregion

        #region GetGpsData
        /// <summary>
        /// Longitude parts are paired with bEast and latitude parts with bNorth, each given as
        /// three float components.
        /// </summary>
        public delegate void GetGpsDataDelegate(Guid Id, MAP_COORD_TYPE nMapCoordType, bool bEast, float lonDo, float lonBun, float lonCho, bool bNorth, float latDo, float latBun, float latCho);
        #endregion

        #region ShowFigureEventPopup
        /// <summary>
        /// Takes the figure type and current event type; the chosen event type is returned through
        /// nEventTypeSet alongside the bool result.
        /// </summary>
        public delegate bool ShowFigureEventPopup(XTileControl11.Figure.FIGURE_TYPE nFigureType, XTileControl11.Figure.FIGURE_EVENT_TYPE nEventTypeNow, out XTileControl11.Figure.FIGURE_EVENT_TYPE nEventTypeSet);
        #endregion

        #region GetPanoramaLayoutCamUID
        public delegate bool GetPanoramaLayoutCamUID(Guid UID); // parameter: camera guid
        #endregion

        #region OnResponse
        public delegate int OnResponseDelegate(RequestObj ResObj);
        #endregion
        #region GetUserCap
        public delegate USER_CAP GetUserCapDelegate(Guid nUID);
        #endregion

        #region Request CallBack

        #region PlaybackProfileLockmodePopup
        public delegate void OnChangePlaybackProfile(TRANSCODER_PROFILE_TYPE selectedProfile);
        #endregion

        #endregion

        #region REQ_BACKUP_PROC
        /// <summary>
        /// The bitmap bytes are passed by ref, so a handler can replace the array itself.
        /// </summary>
        public delegate void DeleResScreenCapture(ref byte[] arrBitmap);
        #endregion

        #region ChangeIconNameImpl 
        public delegate string ChangeIconNameDelegate(string oldName);
        #endregion

        #region ChangeList
        public delegate void ChangeListDelegate(MapOrder order);
        #endregion

        #region CamDefog
        #endregion

        #region NotifyReceiveMedia
        public delegate void Del_NotifyReceiveMedia(XTileControl11.Tile tile);
        #endregion

        #region NotifyPTZArea
        public delegate void DeleNotifyPTZArea(Rectangle rect);
        public delegate void DeleNotifyPTZAreaSetPosition(Point pos);
        #endregion

        #region NotifyLoadLayout
        public delegate void NotifyLoadLayout(Guid LayoutUID);
        #endregion
    }
}
