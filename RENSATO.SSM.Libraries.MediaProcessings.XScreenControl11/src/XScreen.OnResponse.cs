/*
 * Routes each response that reaches this screen to the part of the screen it concerns, keyed on
 * the response's command. Media open, close and control responses are checked against the screen
 * ID and passed to the time synchronizer and frame player. Map and minimap tiles receive
 * screen-info and camera-change notifications, and camera status notifications overwrite the
 * cached status of each tile that shows the camera, including fisheye dewarp state for VR360
 * sub-types. Talk responses go through Res_MediaTalk, which finds the tile by media ID or, failing
 * that, by camera UUID, and updates its microphone state.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.TimeSynchronizeLibrary;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DataEnums = RENSATO.SSM.Libraries.DataStructure;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        /// <summary>
        /// Returns the handler's result only for media open, talk and IV rule info; every other
        /// command, whether handled, filtered out or unmatched, ends at the final return of 0.
        /// SCREEN_INFO, CAMERA_CHANGE_NOTIFY, CAMERA_STATUS_NOTIFY, PTZ_PRESET and CAMERA_DEFOG are
        /// acted on without a screen ID check here.
        /// </summary>
        public int OnResponse(RequestObj resObj)
        {
            switch (resObj.m_nCommand)
            {
                case REQ_TYPE.MEDIA_OPEN:
                    {
                        // A response addressed to another screen breaks out of the switch and
                        // yields 0 instead of opening media on this screen.
                        if (resObj.m_nScreenID != nScreenID) break;
                        return Res_MediaOpen(resObj);
                    }

                case REQ_TYPE.MEDIA_CLOSE:
                    {
                        if (resObj.m_nScreenID != nScreenID) break;
                        // Removes the one camera named by the first data item from the
                        // synchronizer and then the frame player; m_lstData must hold a MediaReq
                        // at index 0, or the index or the cast throws.
                        m_TimeSynchronizer.RemoveCameras(new List<Guid>(new Guid[1] { ((MediaReq)resObj.m_lstData[0]).Uuid }), true);
                        m_FramePlayer.RemoveCameras(new List<Guid>(new Guid[1] { ((MediaReq)resObj.m_lstData[0]).Uuid }), true);
                        break;
                    }

                case REQ_TYPE.MEDIA_CTRL:
                    {
                        if (resObj.m_nScreenID != this.m_nScreenID)
                        {
                            break;
                        }
                        // Both players see the control before the receive flag is reset below.
                        m_TimeSynchronizer.OnResponse(resObj);
                        m_FramePlayer.OnResponse(resObj);

                        // pCtrl stays null when the list is empty or its first item is not a
                        // MediaCtrl, and then no flag is reset.
                        MediaCtrl pCtrl = (resObj.m_lstData.Count > 0 && resObj.m_lstData[0] is MediaCtrl) ?
                            (resObj.m_lstData[0] as MediaCtrl) : null;
                        // Only play and the two step controls reset the media receive flag for the
                        // parent UUID; other controls such as pause leave it as it is.
                        if (pCtrl != null && (pCtrl.m_nControl == MEDIA_CONTROL.MEDIA_PLAY ||
                            pCtrl.m_nControl == MEDIA_CONTROL.MEDIA_STEP_BACKWARD ||
                            pCtrl.m_nControl == MEDIA_CONTROL.MEDIA_STEP_FORWARD))
                        {
                            this.SynchronizePlaybackResetMediaReceiveFlag(pCtrl.ParentUuid);
                        }
                        break;
                    }

                case REQ_TYPE.MEDIA_TALK:
                    return Res_MediaTalk(resObj);

                case REQ_TYPE.IV_RULE_INFO:
                    return Res_IVRuleInfo(resObj);

                case REQ_TYPE.SCREEN_INFO:
                    {
                        // The main map tile always gets screen info when it exists, while the
                        // minimap gets it only if minimap rendering is on.
                        MapTile mapTile = (MapTile)m_TileCenter.GetMapTile();
                        if (mapTile != null)
                        {
                            mapTile.OnResponse(resObj);
                        }
                        if (bRenderMiniMap && (m_TileCenter.MiniMapTile != null))
                        {
                            m_TileCenter.MiniMapTile.OnResponse(resObj);
                        }
                        break;
                    }

                case REQ_TYPE.CAMERA_CHANGE_NOTIFY:
                    {
                        // Other sub-commands of this notification are ignored.
                        if (resObj.m_nSubCommand != SUB_REQ_TYPE.NOTIFY_CHANGE_TYPE) { break; }

                        // Display is held while both map tiles update and resumed afterwards, so
                        // the two calls stay paired. Unlike SCREEN_INFO, the minimap here is
                        // updated whether or not bRenderMiniMap is set.
                        m_DxGraphics.HoldDisplay();
                        MapTile tile = (MapTile)m_TileCenter.GetMapTile();
                        if (tile != null) { tile.OnResponse(resObj); }

                        if (m_TileCenter.MiniMapTile != null)
                        {
                            m_TileCenter.MiniMapTile.OnResponse(resObj);
                        }

                        m_DxGraphics.ResumeDisplay();
                        break;
                    }

                case REQ_TYPE.CAMERA_STATUS_NOTIFY:
                    {
                        Tile tile = null;
                        // Items that are not Camera objects, and cameras with no tile on this
                        // screen, are skipped.
                        foreach (var data in resObj.m_lstData)
                        {
                            if (data is Camera)
                            {
                                tile = m_TileCenter.GetTileWithCamUID(((Camera)data).Uuid);
                                if (tile == null) { continue; }

                                tile.Status.m_nUnitCapV2 = ((Camera)data).Capability;
                                tile.Status.m_nPtzCapV2 = ((Camera)data).PtzCap;
                                tile.Status.m_strCamName = ((Camera)data).Name;
                                tile.Status.m_strCamName2 = ((Camera)data).Name2;
                                tile.Status.m_strCamNameExt = ((Camera)data).PeerAddress;
                                tile.Status.m_nChannelSubType = ((Camera)data).ChannelSubType;
                                tile.Status.m_nPtzInstType = ((Camera)data).m_nInstType;
                                tile.Status.m_nLensType = ((Camera)data).m_nLensType;
                                // Area zoom is cleared on every status update, whatever the camera
                                // type.
                                tile.bAreaZoom = false;

                                // For the three VR360 sub-types, digital zoom, flip and the IV
                                // rule info flag are reset before fisheye state is worked out.
                                if (((Camera)data).ChannelSubType == DataEnums.CH_SUB_TYPE.CH_VR360_CAM ||
                                    ((Camera)data).ChannelSubType == DataEnums.CH_SUB_TYPE.CH_VR360_CAM_LT ||
                                    ((Camera)data).ChannelSubType == DataEnums.CH_SUB_TYPE.CH_VR360_CAM_GT)
                                {
                                    float fv = 0;
                                    tile.SetDigitalZoom(false, false, ref fv);

                                    tile.bFlip = false;
                                    tile.Status.m_bIVRuleInfo = false;
                                    // bCalc is true only when the screen type has neither the
                                    // SCT_MATRIX nor the SCT_MAP flag. For example, a matrix
                                    // screen gives false, so fisheye is switched off and dewarp
                                    // turned off.
                                    Boolean bCalc = (((m_Params.ScreenType & DataEnums.SCREEN_TYPE.SCT_MATRIX) == DataEnums.SCREEN_TYPE.SCT_MATRIX) ||
                                        ((m_Params.ScreenType & DataEnums.SCREEN_TYPE.SCT_MAP) == DataEnums.SCREEN_TYPE.SCT_MAP)) ? false : true;
                                    // Dewarp is recalculated only when the fisheye enable state
                                    // actually changes; an unchanged state keeps the tile's
                                    // current dewarp flag.
                                    if (tile.EnableFisheye != bCalc)
                                    {
                                        // Enabling fisheye outside sequence mode turns dewarp on
                                        // just for the hemi, quad PTZ and original PTZ view modes.
                                        if (bCalc && m_bSequence == false)
                                        {
                                            if (tile.Status.m_nCameraViewMode == DataEnums.CAMERA_VIEW_MODE.CAM_HEMI_VIEW ||
                                                tile.Status.m_nCameraViewMode == DataEnums.CAMERA_VIEW_MODE.CAM_QUAD_PTZ_VIEW ||
                                                tile.Status.m_nCameraViewMode == DataEnums.CAMERA_VIEW_MODE.CAM_ORIG_PTZ_VIEW)
                                            {
                                                tile.Status.m_bFishEyeDewarpOn = true;
                                            }
                                            else
                                            {
                                                tile.Status.m_bFishEyeDewarpOn = false;
                                            }
                                        }
                                        else
                                        {
                                            tile.Status.m_bFishEyeDewarpOn = false;
                                        }
                                        tile.EnableFisheye = bCalc;
                                    }
                                }
                                else
                                {
                                    // Cameras that are not VR360 always leave with fisheye
                                    // disabled.
                                    tile.EnableFisheye = false;
                                }

                                tile.Status.m_nChannelSubType = ((Camera)data).ChannelSubType;
                                tile.Status.m_nPtzInstType = ((Camera)data).m_nInstType;
                                tile.Status.m_nLensType = ((Camera)data).m_nLensType;
                            }
                        }
                        break;
                    }

                case REQ_TYPE.PTZ_PRESET:
                    {
                        // A null or empty data list is ignored.
                        if (resObj.m_lstData == null || resObj.m_lstData.Count <= 0) { break; }

                        PtzCtrl ctrl = (PtzCtrl)resObj.m_lstData[0];

                        BaseTile tile = m_TileCenter.GetTileWithCamUID(ctrl.Uuid);
                        // The exact type test excludes every BaseTile that is not exactly Tile,
                        // including subclasses.
                        if (tile == null || tile.GetType() != typeof(Tile)) { break; }

                        // Only a preset-location reply for index 0 on a VR360 tile sets the dewarp
                        // home preset, using that item's pan, tilt and zoom.
                        if ((ctrl.m_nCommand == DataEnums.PTZ_COMMAND.PTZ_PRESET &&
                            ctrl.m_nAction == DataEnums.PTZ_ACTION.ACT_GET_PRESET_LOCATION) && ctrl.m_lstItem.Count > 0 &&
                            ctrl.m_lstItem[0].m_nIndex == 0 && (tile.Status.m_nChannelSubType == DataEnums.CH_SUB_TYPE.CH_VR360_CAM ||
                            tile.Status.m_nChannelSubType == DataEnums.CH_SUB_TYPE.CH_VR360_CAM_LT ||
                            tile.Status.m_nChannelSubType == DataEnums.CH_SUB_TYPE.CH_VR360_CAM_GT))
                        {
                            ((Tile)tile).m_ImageProcessor.SetDewarpHomePreset(ctrl.m_lstItem[0].m_fPan,
                                ctrl.m_lstItem[0].m_fTilt, ctrl.m_lstItem[0].m_fZoom);
                        }
                        break;
                    }

                case REQ_TYPE.CAMERA_DEFOG:
                    Res_CamDefog(resObj);
                    break;

                case REQ_TYPE.CAMERA_RESTART:
                    {
                        // Applies only to the access-management download viewer type, on this
                        // screen, when the result is neither SUCCESS nor SUCCESS_LONG; the
                        // currently selected tile, not one found by camera, is marked as lacking
                        // rights.
                        if (m_nViewerType == MAN_TYPE.MT_BVR01_ACCESSMANAGEMENTDOWNLOAD &&
                            resObj.m_nScreenID == m_nScreenID && resObj.m_nResCode != RES_CODE.SUCCESS &&
                            resObj.m_nResCode != RES_CODE.SUCCESS_LONG)
                        {
                            BaseTile baseTile = m_TileCenter.GetSelectedTile();
                            if (baseTile != null && baseTile.GetType() == typeof(Tile))
                            {
                                ((Tile)baseTile).Status.m_bNoRight = true;
                            }
                        }
                        break;
                    }

                case REQ_TYPE.VIDEO_PROFILE:
                    {
                        if (resObj.m_lstData.Count > 0 && resObj.m_lstData[0].GetType() == typeof(VideoProfile) &&
                            m_nScreenID == resObj.m_nScreenID)
                        {
                            // An m_nParam of 1 loads the profile; any other value takes the
                            // menu-activation path.
                            if (resObj.m_nParam == 1)
                            {
                                SetProfileInfo((VideoProfile)resObj.m_lstData[0]); // 로드 
                            }
                            else
                            {
                                SetVideoProfileMenuActivate((VideoProfile)resObj.m_lstData[0]); // 턴온
                            }
                        }
                        break;
                    }

                case REQ_TYPE.AUX2_CTRL:
                    {
                        // Heater menu state is set only from an ExtAux2Ctrl addressed to this
                        // screen.
                        if (resObj.m_lstData.Count > 0 && resObj.m_lstData[0].GetType() == typeof(ExtAux2Ctrl) &&
                            m_nScreenID == resObj.m_nScreenID)
                        {
                            SetHeaterMenuActivate((ExtAux2Ctrl)resObj.m_lstData[0]);
                        }
                        break;
                    }
            }

            return 0;
        }

        /// <summary>
        /// Finds the tile the talk response belongs to and updates its microphone state, returning
        /// ERR_INVALID_MEDIAID when no plain Tile matches and 0 otherwise. Map media tiles only
        /// have Status.m_bMic set, while normal tiles go through bMic and may show a warning.
        /// </summary>
        int Res_MediaTalk(RequestObj resObj)
        {
            // A forbidden result returns 0 without changing any tile.
            if (resObj.m_nResCode == RES_CODE.MEDIA_FORBID)
                return 0;

            // The data list must hold a MediaTalkCtrl with at least one entry; only the first
            // entry is used.
            MediaTalkCtrl pCtrl = (MediaTalkCtrl)resObj.m_lstData[0];
            MediaTalkCtrl.TalkEntry pTalkItem = pCtrl.m_lstEntry[0];

            BaseTile pTile;
            bool bMapMedia = false;

            pTile = m_TileCenter.GetTileWithMediaID(pTalkItem.m_nMediaID);
            if (pTile == null)
            {
                // The UUID fallback is tried only for media ID 0. For example, media ID 5 with no
                // matching tile returns the error, while media ID 0 with a tile showing pCtrl.Uuid
                // continues as map media.
                if (pTalkItem.m_nMediaID == 0)
                {
                    pTile = m_TileCenter.GetTileWithCamUID(pCtrl.Uuid);
                    if (pTile != null)
                        bMapMedia = true;
                }

                if (bMapMedia == false)
                    return (int)ERR_SUBCODE.ERR_INVALID_MEDIAID;
            }

            // Map and non-map paths both require an exact Tile, since the branches below cast to
            // it.
            if (pTile.GetType() != typeof(Tile))
                return (int)ERR_SUBCODE.ERR_INVALID_MEDIAID;

            Camera pChnnel = m_DataCenter.GetChannel(pTile.nCamUID) as Camera;
            // The tile receives the channel's audio-out codec, sample rate, bits per sample,
            // channel count and frame size only for a successful talk start and only when the
            // channel is a Camera.
            if (pCtrl.m_nControl == MEDIA_CONTROL.MEDIA_TALK && resObj.m_nResCode == RES_CODE.SUCCESS)
            {
                if (pChnnel != null)
                {
                    AudioOutInfo pInfo = pChnnel.m_AudioOutInfo;

                    ((Tile)pTile).SetTalkEntityInfo(pInfo.m_nCodec,
                        pInfo.m_nSampleRate,
                        pInfo.m_nBitsPerSample,
                        pInfo.m_nChannel,
                        pInfo.m_nFrameSize);
                }

                if (bMapMedia == true)
                { ((Tile)pTile).Status.m_bMic = true; }
                else
                {
                    ((Tile)pTile).bMic = true;
                    // Reading bMic back as false after setting it true leads to a talk-stop
                    // request for the tile and a microphone connection warning.
                    if (((Tile)pTile).bMic == false)
                    {
                        Req_MediaTalk((Tile)pTile, false);
                        MessageBoxSingleton(Language.GetInstance().GetText("IDS_CMS_WARNING"),
                            Language.GetInstance().GetText("IDS_CMS_MIC_CONNECT_ERR"), "ERR_MIC_FAILED");
                    }
                }
            }
            else if (bMapMedia == true)
            {
                ((Tile)pTile).Status.m_bMic = false;
            }
            else
            {
                ((Tile)pTile).bMic = false;
                // This branch covers both non-talk controls and failed talk starts; the warning
                // appears only for a result other than SUCCESS, so a successful stop is silent.
                if (resObj.m_nResCode != RES_CODE.SUCCESS)
                {
                    MessageBoxSingleton(Language.GetInstance().GetText("IDS_CMS_WARNING"),
                        Language.GetInstance().GetText("IDS_CMS_FAIL_MIC"), "ERR_MIC_FAILED");
                }
            }

            return 0;
        }
    }
}
