/*
 * Handles server responses and events for the screen's tiles. A media-open response is checked
 * against the tile it names, then its result code and the camera's details are applied to that
 * tile. A defog response updates the tile and the defog menu checks. Media frames are routed to a
 * tile by media id, and event tables and IV rule data are pushed to tiles through a locked
 * snapshot of the shared tile list. All handlers work through the shared m_TileCenter and
 * m_DataCenter.
 */
namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    #region << namespaces >>
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using LogLib;
    using RENSATO.SSM.Libraries.PlugIn;

    using RENSATO.SSM.Libraries.DataStructure;
    using RENSATO.SSM.Libraries.DataStructure.Channels;

    using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
    using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;

    using RENSATO.SSM.Libraries.DataStructure.Control;
    using System.Runtime.InteropServices;
    using RENSATO.SSM.Libraries.DataStructure.Event.CmrEvt;
    using RENSATO.SSM.Libraries.DataStructure.Event;
    using static RENSATO.SSM.Libraries.DataStructure.Event.EvtSys.EvtSysCPU;
    using System.Drawing.Drawing2D;

    using System.Linq;


    #endregion << namespaces >>

    public partial class XScreen : MediatorParticipant
    {
        #region << VARIABLE >>
        /// <summary>
        /// Has the same signature as Res_CamDefog, so that handler can re-invoke itself on the UI
        /// thread through Invoke.
        /// </summary>
        public delegate int DelRes_CamDefog(RequestObj ResObj);
        #endregion << VARIABLE >>

        /// <summary>
        /// Returns 0 and changes nothing when the response is stale: the tile is gone, is closing,
        /// or now shows another camera. A non-zero result comes only when the tile is not exactly a
        /// Tile on the non-archive path.
        /// </summary>
        private int Res_MediaOpen (RequestObj resObj)
        {
            LogManager.OutputDebugString(7, this, "[XScreenCtrl / Res_MediaOpen()]");

            // Expects the first data item to be the MediaReq that was sent; any other type makes
            // the cast throw.
            MediaReq MediaData = (MediaReq)resObj.m_lstData[0];
            BaseTile aTile = m_TileCenter.GetTile(MediaData.m_nTileID);
            if (aTile == null)
            {
                return 0;
            }

            //close flag가 true이면 un-subscribe 중
            if (aTile.GetType() == typeof(Tile) && ((Tile)aTile).bReqMediaClose)
            {
                return 0;
            }

            // The tile was given another camera after the request went out, so this response no
            // longer applies to it.
            if (aTile.Status.m_CamUuid != MediaData.Uuid)
            {
                return 0;
            }

            LogManager.OutputDebugString(7, this, "ResObj.m_nResCode: " + resObj.m_nResCode.ToString());
            // Archive-recording streams take only the user group's permission as the tile
            // capability. Result codes and camera details are not applied on this path.
            if (MediaData.m_nStreamType == STREAM_TYPE.e_ST_ARCREC)
            {
                BaseConfig _bcfg = m_DataCenter.GetConfig(m_DataCenter.UserGroupUuid);
                if (_bcfg!= null && _bcfg.GetType().Equals(typeof(UserGroup)))
                {
                    ((Tile)aTile).SetUserCap(((UserGroup)_bcfg).m_nPermission);
                }
            }
            else
            {
                // The result code only sets tile flags, and processing continues for every code.
                // USER_LIMIT sets no flag, and four different failures all set bUserFull.
                switch (resObj.m_nResCode)
                {
                    // A success code sets no flag, and the camera details below are applied.
                    case RES_CODE.SRES_SUCCESS:
                        break;
                    case RES_CODE.MEDIAOPEN_NO_RIGHT:
                        {
                            ((Tile)aTile).bNoRight = true;
                        }
                        break;
                    case RES_CODE.MEDIAOPEN_USER_LIMIT:
                        break;
                    case RES_CODE.MEDIAOPEN_NO_DATA:
                        {
                            ((Tile)aTile).bNoData = true;
                        }
                        break;
                    case RES_CODE.MEDIAOPEN_CAM_CONNECT_FAIL:
                    case RES_CODE.MEDIAOPEN_ENC_CONNECT_FAIL:
                    case RES_CODE.MEDIAOPEN_NOTFOUND_DATA:
                    case RES_CODE.MEDIAOPEN_OVER_MAXLIVE:
                        {
                            ((Tile)aTile).bUserFull = true;
                        }
                        break;

                }

                // Looks up the camera channel by the stream's Uuid; the `as` cast gives null for a
                // non-Camera channel.
                Camera _cam = m_DataCenter.GetChannel(MediaData.Uuid) as Camera;

                // Exact type match, so a subclass of Tile is rejected here, after any result flag
                // was already set.
                if (aTile.GetType().Equals(typeof(Tile)) == false)
                {
                    return (int)RES_CODE.FAIL_MEDIA_OBJ;
                }

                // Local enum values, so the adjustments below change only what the tile receives,
                // not the camera object.
                ENTITY_STATUS _dwS = _cam.Status;
                ENTITY_CAPABILITY _dwC = _cam.Capability;

                ((Tile)aTile).SetUserCap(GetUserCap(_cam.Uuid));

                // Video off adds the covert bit, and audio off clears the listen bit. For example,
                // a capability with listen set on a camera with m_bAudioOn false reaches the tile
                // without listen.
                if (((Camera)_cam).m_bVideoOn == false)
                {
                    _dwC |= ENTITY_CAPABILITY.e_EC_MV_COVERT;
                }

                if (((Camera)_cam).m_bAudioOn == false)
                {
                    _dwC &= ~ENTITY_CAPABILITY.e_EC_MA_LISTEN;
                }

                // The main stream sets live codec capabilities. Playback sets play and speed
                // capabilities, and the parent recorder's status replaces the camera status when
                // that parent is a Recorder.
                if (MediaData.m_nStreamType == STREAM_TYPE.e_ST_MAIN)
                {
                    ((Tile)aTile).SetLiveEntityInfo(((Camera)_cam).m_nVideoCodecCap, ((Camera)_cam).m_nAudioCodecCap);
                }

                else if (MediaData.m_nStreamType == STREAM_TYPE.e_ST_PLAYBACK)
                {
                    ((Tile)aTile).SetPlaybackEntityInfo(((Camera)_cam).m_nPlayCap, ((Camera)_cam).m_nSpeedCap, ((Camera)_cam).m_nSlowSpeedCap);

                    Recorder _rec = m_DataCenter.GetChannel(MediaData.ParentUuid) as Recorder;
                    if (_rec != null && _rec.GetType().Equals(typeof(Recorder)))
                    {
                        _dwS = (ENTITY_STATUS)_rec.Status; // Recorder Status
                    }
                }
                // Relies on SetUserCap having run above, since the check reads nUserCap; moving
                // that call below would test a stale capability.
                bool bCovert = false;
                if (_cam.m_bCovert)                                         // Camera의 Covert 설정에 따라서(Profile기능에서 설정)
                {
                    if (((int)((Tile)aTile).nUserCap & (int)ENTITY_CAPABILITY.e_EC_MV_COVERT) != (int)ENTITY_CAPABILITY.e_EC_MV_COVERT)  // Covert 권한이 없으면
                        bCovert = true;                                                                                                // Shade처리 (검은화면)
                }

                // The two calls differ only in the parent id. A camera in invoked failover reports
                // FailOverParentGuid instead of the request's ParentUuid.
                if (_cam.FailoverStatus != FAILOVER_STATUS.e_failoverInvoked)
                {
                    ((Tile)aTile).SetCameraInfo((uint)_cam.GetVideoProfile(PROFILE_TYPE.e_PRF_VIDEO_ViewProfile),
                        (uint)_cam.GetVideoProfile(PROFILE_TYPE.e_PRF_VIDEO_StreamProfile),
                        _cam.Name, _cam.Name2, _cam.PeerAddress, _cam.Uuid, MediaData.ParentUuid, _dwS, _dwC,
                        _cam.ChannelSubType,
                        _cam.m_nInstType,
                        _cam.m_nLensType,
                        _cam.Disable,
                        bCovert);
                }
                else
                {
                    ((Tile)aTile).SetCameraInfo((uint)_cam.GetVideoProfile(PROFILE_TYPE.e_PRF_VIDEO_ViewProfile),
                        (uint)_cam.GetVideoProfile(PROFILE_TYPE.e_PRF_VIDEO_StreamProfile),
                        _cam.Name, _cam.Name2, _cam.PeerAddress, _cam.Uuid, _cam.FailOverParentGuid, _dwS, _dwC,
                        _cam.ChannelSubType,
                        _cam.m_nInstType,
                        _cam.m_nLensType,
                        _cam.Disable,
                        bCovert);
                }

                ((Tile)aTile).SetCameraCapability(_dwC, _cam.PtzCap);             // Camera & Preset List Ptz capability

                // Only tiles with the ABSORB V2 capability bit use video profile info. It is taken
                // from this response when present, otherwise requested separately through
                // Req_GetVideoInfo.
                if (((long)aTile.Status.m_nUnitCapV2 & (int)ENTITY_CAPABILITY_V2.e_ENTITY_CAPABILITY_V2_ABSORB) == (int)ENTITY_CAPABILITY_V2.e_ENTITY_CAPABILITY_V2_ABSORB)
                {
                    if (resObj.m_lstData.Exists(data => data.GetType().Equals(typeof(VideoProfileInfo))))
                    {
                        SetProfileInfo((Tile)aTile, (VideoProfileInfo)resObj.m_lstData.Find(data => data.GetType().Equals(typeof(VideoProfileInfo))));

                        // Dewarp turns on only for a fisheye tile outside sequence mode in
                        // full-view, 2-wall or 4-wall view; every other case turns it off.
                        if (((Tile)aTile).EnableFisheye && m_bSequence == false)
                        {
                            if ((aTile.Status.m_nCameraViewMode == CAMERA_VIEW_MODE.e_VIEW_FULLVIEW)
                                || (aTile.Status.m_nCameraViewMode == CAMERA_VIEW_MODE.e_VIEW_2WALL)
                                || (aTile.Status.m_nCameraViewMode == CAMERA_VIEW_MODE.e_VIEW_4WALL))
                            {
                                aTile.Status.m_bFishEyeDewarpOn = true;
                            }
                            else
                            {
                                aTile.Status.m_bFishEyeDewarpOn = false;
                            }
                        }
                        else
                        {
                            aTile.Status.m_bFishEyeDewarpOn = false;
                        }
                    }
                    else
                    {
                        Req_GetVideoInfo((Tile)aTile);
                    }
                }

                ((Tile)aTile).bMediaOpen = true;

                // PTZ channels under the same parent are searched for the first non-emulation
                // entry whose camera list holds this camera. Its name becomes PosName; with no
                // match or no channels, PosName is emptied.
                List<BaseUnit> _lstPtz = m_DataCenter.GetChannelsByParentUuid(MediaData.ParentUuid, CHANNEL_TYPE.e_CHNL_PTZ);
                if (_lstPtz != null && _lstPtz.Count > 0)
                {
                    Epos _pos = _lstPtz.Find(pos => ((((Epos)pos).Capability & ENTITY_CAPABILITY.e_EC_EMULATION) != ENTITY_CAPABILITY.e_EC_EMULATION) && ((Epos)pos).m_lstCameraGuid.Contains(_cam.Uuid)) as Epos;
                    if (_pos != null)
                    {
                        ((Tile)aTile).PosName = _pos.Name;
                    }
                    else
                    {
                        ((Tile)aTile).PosName = string.Empty;
                    }

                }
                else
                {
                    ((Tile)aTile).PosName = string.Empty;
                }

                // The preset list is requested only while dewarping and only for the three listed
                // PTZ protocol subtypes.
                if (aTile.Status.m_bFishEyeDewarpOn)
                {
                    if ((_cam.ChannelSubType == CHANNEL_SUB_TYPE.e_CST_PTZ_PELCO_CONT)
                        || (_cam.ChannelSubType == CHANNEL_SUB_TYPE.e_CST_PTZ_VCL_CONT_V2)
                        || (_cam.ChannelSubType == CHANNEL_SUB_TYPE.e_CST_PTZ_RAB_BASIC_PROTOCOL))
                    {
                        Req_PTZ_PresetList((Tile)aTile);
                    }
                }

                // With PTZ authorization disabled in settings, every opened tile is marked
                // PTZ-authorized.
                if (INI_VALUE.PTZ_AUTHOLIZE == false)
                {
                    aTile.Status.m_bPTZautho = true;
                }

                // In playback-sync and sequence modes the tile is made visible and located at
                // once.
                if (m_Params.ScreenMode == SCREEN_MODE.e_SM_PB_SYNC
                        || m_Params.ScreenMode == SCREEN_MODE.e_SM_SEQUENCE)
                {
                    aTile.bVisible = true;
                    aTile.bLocated = true;
                }
            }

            // Runs on both branches, so a selected tile reports its new status even after an
            // archive open.
            if(aTile.bSelected)
            {
                NotifySelectedTileStatus(aTile, false);
            }

            return 0;
        }

        /// <summary>
        /// Re-enters itself through Invoke when called off the UI thread, because it writes menu
        /// items. Invoke waits for that call, and both paths return 0.
        /// </summary>
        private int Res_CamDefog(RequestObj ResObj)
        {
            if (InvokeRequired)
            {
                DelRes_CamDefog d = new DelRes_CamDefog(Res_CamDefog);
                this.Invoke(d, new object[] { ResObj });
                return 0;
            }

            DefogCtrl _defog = (DefogCtrl)ResObj.m_lstData[0]; // ObjList로 TilePage 별로 나누어 보내기 때문에 [0]만 가져옴

            // The tile is found by camera UUID, not by tile id. When no tile shows that camera,
            // nothing changes, including the menu.
            BaseTile _bTile = m_TileCenter.GetTileWithCamUID(_defog.Uuid);
            if (_bTile != null)
            {
                ((Tile)_bTile).m_CamDefogMode = (DEFOG_MODE)_defog.m_nMode;
                ((Tile)_bTile).m_nCamDefogLevel = _defog.m_nLevel;

                // All twelve checks are cleared first, so at most one is checked afterwards. For
                // example, MANUAL with level 3 leaves only Manual_3 checked.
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


                if (((Tile)_bTile).m_CamDefogMode == DEFOG_MODE.OFF)
                {
                    m_Menu_CamDefogOff.Checked = true;
                }
                else if (((Tile)_bTile).m_CamDefogMode == DEFOG_MODE.AUTO)
                {
                    m_Menu_CamDefogAuto.Checked = true;
                }
                else if (((Tile)_bTile).m_CamDefogMode == DEFOG_MODE.MANUAL)
                {
                    // A manual level outside 1 to 10 matches no case, so no defog item stays
                    // checked.
                    switch (((Tile)_bTile).m_nCamDefogLevel)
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
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Forwards the frame to the tile that owns its media id and returns that tile's result.
        /// FAIL_NO_OBJECT is returned when there is no tile center or no such tile.
        /// </summary>
        public int OnMedia(MediaObj MedObj)             // Media 수신 이벤트
        {
            if (m_TileCenter != null)
            {
                Tile tile = m_TileCenter.GetTileWithMediaID(MedObj.m_nMediaID);

                if (tile == null)
                {
                    return (int)RES_CODE.FAIL_NO_OBJECT;
                }
                else
                {
                    return tile.OnMedia(MedObj);
                }
            }

            return (int)RES_CODE.FAIL_NO_OBJECT;
        }

        /// <summary>
        /// Does nothing until both the graphics object and the data center's event table exist. The
        /// table is set on the graphics first, then every exact Tile gets the graphics' table.
        /// </summary>
        private void Evt_EventTable()
        {
            if (m_DxGraphics == null)
            {
                return;
            }

            if (m_DataCenter.EvtTable == null)
            {
                return;
            }

            m_DxGraphics.EventTable = m_DataCenter.EvtTable;


            BaseTile[] _copiedTiles = null;

            // The lock covers only the copy, so per-tile work runs without holding it. Iterating
            // the array cannot fail when the list changes under the same lock meanwhile.
            lock (m_TileCenter.TileList)
            {
                _copiedTiles = m_TileCenter.TileList.ToArray();
            }

            foreach (BaseTile aTile in _copiedTiles)
            {
                if (aTile.GetType() == typeof(Tile))
                {
                    ((Tile)aTile).EvenTable = m_DxGraphics.EventTable;
                }
                
            }
        }

        /// <summary>
        /// Applies the rule to every Tile with open media whose camera matches the rule's Uuid, not
        /// just the first. Tiles not yet opened are skipped.
        /// </summary>
        private int Res_IVRuleInfo(RequestObj ResObj)
        {
            BaseTile[] _copiedTiles = null;

            // Only the first data item is read, and it must be an IVRuleInfo.
            IVRuleInfo _ivRule = (IVRuleInfo)ResObj.m_lstData[0];
            lock (m_TileCenter.TileList)
            {
                _copiedTiles = m_TileCenter.TileList.ToArray();
            }

            foreach (BaseTile aTile in _copiedTiles)
            {
                if (aTile.GetType() != typeof(Tile))
                {
                    continue;
                }

                if (((Tile)aTile).bMediaOpen == false)
                {
                    continue;
                }

                if (((Tile)aTile).nCamUID == _ivRule.Uuid)
                {
                    ((Tile)aTile).SetIVRuleInfo(_ivRule);
                }
            }

            return 0;
        }

        /// <summary>
        /// Builds a new EVT_IV_DATA event for the given UUID from the original's data list, which
        /// is left unchanged.
        /// </summary>
        private EventObj GetTempEventObj(EventObj orgEvtObj, Guid UUID)
        {
            EventObj tempEvtObj = new EventObj();
            tempEvtObj.m_nCommand = EVENT_TYPE.EVT_IV_DATA;
            tempEvtObj.m_Uuid = UUID;

            for (int i = 0; i < orgEvtObj.m_lstData.Count; i++)
            {
                // Exact type matching decides each item: EventActionInfo becomes its
                // m_MetaInfo.m_Log, and EventActionTable is dropped. Everything else, including
                // subclasses of either, is added as is. For example, [info A, table T, item X]
                // becomes [A's log, X].
                if (orgEvtObj.m_lstData[i].GetType().Equals(typeof(EventActionInfo)))
                {
                    tempEvtObj.m_lstData.Add(((EventActionInfo)orgEvtObj.m_lstData[i]).m_MetaInfo.m_Log);
                }
                else if (orgEvtObj.m_lstData[i].GetType().Equals(typeof(EventActionTable)))
                {
                    continue;
                }
                else
                {
                    tempEvtObj.m_lstData.Add(orgEvtObj.m_lstData[i]);
                }
            }

            return tempEvtObj;
        }
    }
}
