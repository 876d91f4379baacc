/*
 * Handles the screen's tile context-menu actions and routes incoming EventObj notifications to the
 * tile center, the map tiles and the per-event handlers. The resize handlers set the selected Tile
 * to a multiple of the base map tile size, keep it inside the screen, flag the map tile as changed
 * and, if media is open, call AutoProfileChange. OnEvent switches on m_nCommand and does nothing
 * while m_bRenderThread is false; map-related events go to the map tile and, when bRenderMiniMap
 * is set, to the mini map too. EVENT_ACTION and EVENT_LOG can build new EVENT_LOG objects and feed
 * them back into OnEvent. NotifySelectedTileStatus puts a tile's status into a SELECTED_TILE UI
 * command for the screen window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using LogLib;

using ScreenID = System.UInt32;
using Channels = RENSATO.SSM.Libraries.DataStructure.Channels;
using Control = RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        #region Menu Event

        /// <summary>
        /// Toggles bFlip on the selected tile. The exact GetType comparison lets only an object
        /// whose runtime type is Tile through; other BaseTile kinds, including any type derived
        /// from Tile, are ignored.
        /// </summary>
        void Menu_Flip_Click(Object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null)
                return;

            if (tile.GetType() != typeof(Tile))
                return;

            ((Tile)tile).bFlip = !((Tile)tile).bFlip;
        }

        /// <summary>
        /// Raises OnNotifyMenuFunction with m_bProperites set, carrying the screen id, tile id and
        /// the camera uuid taken from the tile's Status. It returns quietly when there is no
        /// selection, the tile is not exactly a Tile, or no handler is attached.
        /// </summary>
        void Menu_Properties_Click(Object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null)
                return;

            if (tile.GetType() != typeof(Tile))
                return;

            if( OnNotifyMenuFunction == null)
                return;

            TileMenuEventArgs args = new TileMenuEventArgs();
            args.m_nScreenID = m_nScreenID;
            args.m_nTileID = tile.nTileID;
            args.m_nCamUID = tile.Status.m_CamUuid;
            args.m_bProperites = true;

            OnNotifyMenuFunction(this, args);
        }

        /// <summary>
        /// Sets the selected tile to three times the base map tile size and records the ratio 3 on
        /// the Tile. The current X/Y are kept unless the clamps below move them.
        /// </summary>
        void Menu_3X_Click(Object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null)
                return;

            if ( tile.GetType() != typeof(Tile) )
                return;

            Rectangle tileRect = tile.TileRect;
            ((Tile)tile).fTileSizeRatio = 3.0f;

            tileRect.Width = m_TileCenter.BaseSizeTileInMap.Width * 3;
            tileRect.Height = m_TileCenter.BaseSizeTileInMap.Height * 3;

            // The left edge snaps to TILE_GAP-1 when below TILE_GAP, and the top edge snaps to
            // TILE_GAP-2 only when below TILE_GAP-1. The right and bottom checks run last, so they
            // win. Example: screen width 1920, new width 900, X 1200 gives 2100 > 1920, so X
            // becomes 1920 - 900 - (TILE_GAP - 1).
            if (tileRect.X < TileCenter.TILE_GAP)
                tileRect.X = TileCenter.TILE_GAP - 1;
            if (tileRect.Y < TileCenter.TILE_GAP-1)
                tileRect.Y = TileCenter.TILE_GAP-2;
            if (tileRect.X + tileRect.Width > m_TileCenter.ScreenSize.Width)
                tileRect.X = m_TileCenter.ScreenSize.Width - tileRect.Width - (TileCenter.TILE_GAP - 1);
            if (tileRect.Y + tileRect.Height > m_TileCenter.ScreenSize.Height)
                tileRect.Y = m_TileCenter.ScreenSize.Height - tileRect.Height - (TileCenter.TILE_GAP - 1);

            // The screen size is passed along with the rectangle, so SetTileRect gets the bounds
            // the clamping above used.
            tile.SetTileRect(tileRect, m_TileCenter.ScreenSize);

            // The map tile is flagged after every resize, even when the resulting rectangle equals
            // the old one.
            MapTile mapTile = m_TileCenter.GetMapTile();
            if( mapTile != null )
                mapTile.bChanged = true;

            // The camera is looked up by nCamUID here, not by Status.m_CamUuid as in the
            // properties handler. AutoProfileChange runs only for open media and only when that
            // channel is a Camera.
            if (tile.Status.m_bMediaOpen) 
            {
                Channels.Camera cam = m_DataCenter.GetChannel(tile.nCamUID) as Channels.Camera;
				if (cam != null) AutoProfileChange((Tile)tile, cam);
            }
        }

        /// <summary>
        /// Same steps as the 3X handler with a factor of 2: ratio 2.0, size twice the base map
        /// tile, the same edge clamps, and a map change flag.
        /// </summary>
        void Menu_2X_Click(Object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null)
                return;

            if (tile.GetType() != typeof(Tile))
                return;

            Rectangle tileRect = tile.TileRect;
            ((Tile)tile).fTileSizeRatio = 2.0f;

            tileRect.Width = m_TileCenter.BaseSizeTileInMap.Width * 2;
            tileRect.Height = m_TileCenter.BaseSizeTileInMap.Height * 2;

            if (tileRect.X < TileCenter.TILE_GAP)
                tileRect.X = TileCenter.TILE_GAP - 1;
            if (tileRect.Y < TileCenter.TILE_GAP-1)
                tileRect.Y = TileCenter.TILE_GAP-2;
            if (tileRect.X + tileRect.Width > m_TileCenter.ScreenSize.Width)
                tileRect.X = m_TileCenter.ScreenSize.Width - tileRect.Width - (TileCenter.TILE_GAP - 1);
            if (tileRect.Y + tileRect.Height > m_TileCenter.ScreenSize.Height)
                tileRect.Y = m_TileCenter.ScreenSize.Height - tileRect.Height - (TileCenter.TILE_GAP - 1);

            tile.SetTileRect(tileRect, m_TileCenter.ScreenSize);

            MapTile mapTile = m_TileCenter.GetMapTile();
            if( mapTile != null )
                mapTile.bChanged = true;

            if (tile.Status.m_bMediaOpen) 
            {
                Channels.Camera cam = m_DataCenter.GetChannel(tile.nCamUID) as Channels.Camera;
				if (cam != null) AutoProfileChange((Tile)tile, cam);
            }
        }

        /// <summary>
        /// Same steps as the 2X and 3X handlers with a factor of 1, which puts the tile back to the
        /// base map tile size and sets ratio 1.0.
        /// </summary>
        void Menu_1X_Click(Object sender, EventArgs e)
        {
            BaseTile tile = m_TileCenter.GetSelectedTile();
            if (tile == null)
                return;

            if (tile.GetType() != typeof(Tile))
                return;

            Rectangle tileRect = tile.TileRect;
            ((Tile)tile).fTileSizeRatio = 1.0f;

            tileRect.Width = m_TileCenter.BaseSizeTileInMap.Width;
            tileRect.Height = m_TileCenter.BaseSizeTileInMap.Height;

            if (tileRect.X < TileCenter.TILE_GAP)
                tileRect.X = TileCenter.TILE_GAP-1;
            if (tileRect.Y < TileCenter.TILE_GAP-1)
                tileRect.Y = TileCenter.TILE_GAP-2;
            if (tileRect.X + tileRect.Width > m_TileCenter.ScreenSize.Width)
                tileRect.X = m_TileCenter.ScreenSize.Width - tileRect.Width - (TileCenter.TILE_GAP - 1);
            if (tileRect.Y + tileRect.Height > m_TileCenter.ScreenSize.Height)
                tileRect.Y = m_TileCenter.ScreenSize.Height - tileRect.Height - (TileCenter.TILE_GAP - 1);

            tile.SetTileRect(tileRect, m_TileCenter.ScreenSize);

            MapTile mapTile = m_TileCenter.GetMapTile();
            if( mapTile != null )
                mapTile.bChanged = true;

            if (tile.Status.m_bMediaOpen) 
            {
                Channels.Camera cam = m_DataCenter.GetChannel(tile.nCamUID) as Channels.Camera;
				if (cam != null) AutoProfileChange((Tile)tile, cam);
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// Routes one event by m_nCommand and returns 0 on every path, including when the render
        /// thread flag is off and the event is dropped. Commands that are not listed fall through
        /// the switch with no effect.
        /// </summary>
        public int OnEvent(EventObj evtObj)
        {
            if (m_bRenderThread == false)
                return 0;

            switch (evtObj.m_nCommand)
            {
                case EVENT_TYPE.SYS_INIT:
                    Init_XMapLanguage();
                    break;

                // Keeps the credentials of the last User in the data list. Items match only when
                // their exact type is User, and a later User overwrites an earlier one.
                case EVENT_TYPE.SYS_STATUS:
                    foreach (var data in evtObj.m_lstData)
                    {
                        if (data.GetType() == typeof(Channels.User))
                        {
                            Channels.User user = data as Channels.User;
                            if (user != null)
                            {
                                m_strUserID = user.m_strUserName;
                                m_strPassword = user.m_strPassword;
                            }
                        }
                    }

                    break;

                case EVENT_TYPE.OBJECT_UPDATE:
                    ReceiveUpdateObjectEvent(evtObj);
                    break;

                // Deletions go only to the map tile and, if enabled, the mini map.
                case EVENT_TYPE.OBJECT_DELETE:
                    {
                        MapTile mapTile = m_TileCenter.GetMapTile();
                        if (mapTile != null)
                            mapTile.OnEvent(evtObj);

                        if (bRenderMiniMap && m_TileCenter.MiniMapTile != null)
                            m_TileCenter.MiniMapTile.OnEvent(evtObj);
                    }
                    break;

                case EVENT_TYPE.SELECT_PARTICIPANT:
                    {
                        MapTile mapTile = m_TileCenter.GetMapTile();
                        if (mapTile != null)
                            mapTile.OnEvent(evtObj);

                        if (bRenderMiniMap && m_TileCenter.MiniMapTile != null)
                            m_TileCenter.MiniMapTile.OnEvent(evtObj);

                        // Where is lazy, so the type filter runs inside the foreach. Every item
                        // whose exact type is Layout is removed from this screen after the map
                        // tiles have seen the event.
                        var list = evtObj.m_lstData.Where(e => e.GetType() == typeof(Layout)).Select(e => (Layout)e);
                        if (list != null)
                        {
                            foreach (var value in list)
                                DeleteLayoutOnXScreen(value);
                        }
                    } break;

                case EVENT_TYPE.SYS_CONNECT:
                case EVENT_TYPE.SYS_EXIT:
                    // 디스커넥트 에러코드는 처리를 안한다.
                    if (evtObj.m_nResCode == MC_EVT.WSAECONNRESET) // An existing connection was forcibly closed by the remote host
                    {
                        break;
                    }

                    // On SYS_EXIT, mic/speaker and recording are turned off for the listed devices
                    // before the tile center is told about the connection change.
                    if (evtObj.m_nCommand == EVENT_TYPE.SYS_EXIT)
                    {
                        SetMicSpeakerOffDisconnectedDevice(evtObj.m_lstData);
                        SetRecordOffDisconnectedDevice(evtObj.m_lstData);
                    }


                    m_TileCenter.Fire_DeviceConnect( evtObj );


                    // Media tiles are marked disconnected on SYS_EXIT, or on SYS_CONNECT when the
                    // subcommand is DISCONN_SERVER.
                    if(evtObj.m_nCommand == EVENT_TYPE.SYS_EXIT 
                        || evtObj.m_nSubCommand == SUB_EVENT_TYPE.DISCONN_SERVER)
                    {
                        SetDisconnectToMediaTile(evtObj.m_lstData);
                    }
     

                    {
                        // For both commands the map tiles get the event last, after the tile
                        // center and the media tiles.
                        MapTile mapTile = m_TileCenter.GetMapTile();
                        if (mapTile != null)
                            mapTile.OnEvent(evtObj);

                        if (bRenderMiniMap && m_TileCenter.MiniMapTile != null)
                            m_TileCenter.MiniMapTile.OnEvent(evtObj);
                    }
                    break;

                case EVENT_TYPE.MEDIA_OPEN:
                case EVENT_TYPE.MEDIA_CLOSE:
                case EVENT_TYPE.MEDIA_PLAY:
                case EVENT_TYPE.MEDIA_LISTEN:
                case EVENT_TYPE.MEDIA_SPEAK:
                case EVENT_TYPE.PTZ_CONTROL:
                case EVENT_TYPE.MEDIA_EVENT:
                    // For every media and PTZ command, a CONFIRM subcommand goes to Evt_Confirm
                    // and any other subcommand goes to Evt_MediaEvent. The filter and record cases
                    // below use the same split.
                    if (evtObj.m_nSubCommand == SUB_EVENT_TYPE.CONFIRM )
                        Evt_Confirm(evtObj);
                    else
                        Evt_MediaEvent(evtObj);
                    break;

                case EVENT_TYPE.SMART_FILETER:
                    if (evtObj.m_nSubCommand == SUB_EVENT_TYPE.CONFIRM)
                        Evt_Confirm(evtObj);
                    else
                        Evt_IVRuleInfo(evtObj);
                    break;

                case EVENT_TYPE.RECORD_STATUS:
                case EVENT_TYPE.DEVICE_RECORD:
                    if (evtObj.m_nSubCommand == SUB_EVENT_TYPE.CONFIRM)
                        Evt_Confirm(evtObj);
                    else
                        Evt_DeviceRecord(evtObj);
                    break;

                // Pulls a Log and, if present, an EventActionInfo out of the data list. An action
                // causes up to two derived EVENT_LOG events to be re-dispatched; otherwise a plain
                // EVENT_LOG goes to Evt_Alarm.
                case EVENT_TYPE.EVENT_ACTION:
                case EVENT_TYPE.EVENT_LOG:
                    {
                        Log log = null;
                        EventActionInfo action = null;

                        LogManager.OutputDebugString(7, this, "[XScreen / OnEvent()]");
                        LogManager.OutputDebugString(7, this, "EvtObj.m_nCommand: " + evtObj.m_nCommand.ToString());

                        if (evtObj.m_nCommand == EVENT_TYPE.EVENT_ACTION)
                        {
                            // For EVENT_ACTION only the first item is checked, and the log comes
                            // from the action's meta info.
                            if (evtObj.m_lstData.Count > 0 && evtObj.m_lstData[0].GetType() == typeof(EventActionInfo))
                            {
                                action = (EventActionInfo)evtObj.m_lstData[0];
                                log = action.m_MetaInfo.m_Log;
                            }
                        }

                        else
                        {
                            // The scan runs only when the first item is a Log. Later Log items
                            // replace log, and each EventActionTable replaces action with a new
                            // EventActionInfo. For that action, each camera entry with
                            // m_bInstantViewer == 1 overwrites the instant-viewer camera, so the
                            // last flagged camera wins. It also gets the log that has been seen up
                            // to that point in the list.
                            if (evtObj.m_lstData.Count > 0 && evtObj.m_lstData[0].GetType() == typeof(Log))
                            {
                                for (int i = 0; i < evtObj.m_lstData.Count; i++)
                                {
                                    if (evtObj.m_lstData[i].GetType() == typeof(Log))
                                    {
                                        log = (Log)evtObj.m_lstData[i];
                                    }

                                    else if (evtObj.m_lstData[i].GetType() == typeof(EventActionTable))
                                    {
                                        EventActionTable table = (EventActionTable)evtObj.m_lstData[i];
                                        action = new EventActionInfo(Guid.Empty, Guid.Empty);
                                        for (int j = 0; j < table.m_lstAction.Count; j++)
                                        {
                                            if (((EventActionTable.CameraAction)table.m_lstAction[j]).m_bInstantViewer == 1)
                                            {
                                                action.m_MetaInfo.m_InstantViewer.m_cameraGuid = ((EventActionTable.CameraAction)table.m_lstAction[j]).m_Uuid;
                                                action.m_MetaInfo.m_Log = log;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Virtual-pan and iris logs are dropped here, as is an event with no log,
                        // so neither re-dispatch nor alarm happens for them.
                        if (log != null && log.m_nType != LOG_TYPE.TYPE_VIRTUALPAN && log.m_nType != LOG_TYPE.TYPE_IRIS)
                        {
                            LogManager.OutputDebugString(7, this, "LogType: " + log.m_nType.ToString() + " / UID: " + log.Uuid.ToString());

                            bool bFind = false;
                            if (action != null)
                            {
                                // The instant-viewer camera guid is passed to GetTempEventObj. If
                                // the returned object has a non-empty m_Uuid, it is re-entered as
                                // EVENT_LOG with the TYPE_INSTANE_SCAN view parameter. The nested
                                // call goes through this same case with whatever data list that
                                // object carries.
                                EventObj AE_IV = GetTempEventObj(evtObj, action.m_MetaInfo.m_InstantViewer.m_cameraGuid);
                                if (AE_IV.m_Uuid != Guid.Empty)
                                {
                                    AE_IV.m_nCommand = EVENT_TYPE.EVENT_LOG;
                                    AE_IV.m_nParam = (int)LOG_VIEW.TYPE_INSTANE_SCAN;
                                    OnEvent(AE_IV);
                                }

                                // The action's log uuid is handled the same way, but without
                                // changing m_nParam.
                                EventObj AE_LOG = GetTempEventObj(evtObj, action.m_MetaInfo.m_Log.Uuid);
                                if (AE_LOG.m_Uuid != Guid.Empty)
                                {
                                    AE_LOG.m_nCommand = EVENT_TYPE.EVENT_LOG;
                                    OnEvent(AE_LOG);
                                }
                                // bFind is set whenever an action exists, even when both derived
                                // objects had an empty m_Uuid and nothing was re-dispatched.
                                bFind = true;
                            }

                            // Only EVENT_LOG without an action reaches Evt_Alarm. An EVENT_ACTION
                            // whose first item is not an EventActionInfo ends here with no effect.
                            if (bFind == false && evtObj.m_nCommand == EVENT_TYPE.EVENT_LOG )
                            {
                                Evt_Alarm(evtObj);
                            }
                        }                        
                    }
                    break;

                case EVENT_TYPE.REPORT_RESULT:
                    {
                        MapTile mapTile = m_TileCenter.GetMapTile();
                        if (mapTile != null)
                            mapTile.OnEvent(evtObj);

                        if (bRenderMiniMap && m_TileCenter.MiniMapTile != null)
                            m_TileCenter.MiniMapTile.OnEvent(evtObj);
                    }
                    break;

                case EVENT_TYPE.MASK_INFO:
                    Evt_MaskInfo(evtObj);
                    break;

                // All three table changes trigger the same handler, and the event object itself is
                // not passed on.
                case EVENT_TYPE.EVENT_TABLE_ADD:
                case EVENT_TYPE.EVENT_TABLE_UPDATE:
                case EVENT_TYPE.EVENT_TABLE_DELETE:
                    Evt_EventTable();
                    break;

                case EVENT_TYPE.CHANGE_MEDIAGATEWAY:
                    // Acts only when the first data item's exact type is ChangeMediagatewayInfo;
                    // other items are not searched.
                    if (evtObj.m_lstData != null && evtObj.m_lstData.Count > 0 && evtObj.m_lstData[0].GetType() == typeof(Control.ChangeMediagatewayInfo))
                        SetChangeMedaiGateToMediaTile((Control.ChangeMediagatewayInfo)evtObj.m_lstData[0]);
                    break;

                case EVENT_TYPE.VIDEO_PROFILE: {
                        // The first data item is read as a MediaReq, and its Uuid is used to find
                        // the tile showing that camera.
                        var req = (Control.MediaReq)evtObj.m_lstData[0];
                        var tile = m_TileCenter.GetTileWithCamUID(req.Uuid);

                        // The profile info is applied only when the tile is exactly a Tile, is not
                        // waiting on a media close, and has the PROFILE_V3 bit in m_nUnitCapV2. A
                        // VideoProfileInfo must also be present, and its profile must equal the
                        // tile's current profile. Example: with m_nCurProfile 1 and
                        // info.m_nProfile 2, the info is ignored.
                        if (tile != null)
                            if (tile.GetType() == typeof(Tile))
                                if (!((Tile)tile).bReqMediaClose)
                                    if (((long)tile.Status.m_nUnitCapV2 & (long)UNIT_CAP_V2.PROFILE_V3) == (long)UNIT_CAP_V2.PROFILE_V3)
                                        if (evtObj.m_lstData.Exists(data => data.GetType() == typeof(Control.VideoProfileInfo)))
                                        {
                                            var info = (Control.VideoProfileInfo)evtObj.m_lstData.Find(data => data.GetType() == typeof(Control.VideoProfileInfo));
                                            if (info != null)
                                                if (tile.Status.m_nCurProfile == info.m_nProfile)
                                                    SetProfileInfo((Tile)tile, info);
                                        }
                    }
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Forwards the tile to del_OnNotifyReceiveMedia; nothing happens if no delegate is set.
        /// </summary>
        void NotifyReceiveMedia(Tile tile)
        {
            if (del_OnNotifyReceiveMedia != null)
                del_OnNotifyReceiveMedia(tile);
        }

        /// <summary>
        /// Sends the status of a tile, or of the currently selected tile, to the screen window as a
        /// SELECTED_TILE command. Without a mouse click, when this screen is not selected or a
        /// sequence is running, only a tile that is itself selected may report.
        /// </summary>
        void NotifySelectedTileStatus(BaseTile tile, bool bMouseClick = false)
        {
            if (bMouseClick == false)
            {
                if (bSelectedScreen == false || m_bSequence)
                {
                    if (tile.bSelected == false)
                        return;
                }
            }

            // Any exception from the steps below is swallowed, so a failure simply means no
            // command is sent.
            try
            {
                // PTZ authority is requested only for a mouse click, before the status is built.
                if (bMouseClick)
                    Req_PTZAuthority(tile, true);

                // When a record-stop notice arrives on a Tile that has audio requested and the
                // speaker off, listening is turned off.
                if (tile.Status.m_bRecordStopNotify && tile.GetType() == typeof(Tile) && ((Tile)tile).bAudioReq && ((Tile)tile).bSpeaker == false)
                {
                    Req_MediaListen((Tile)tile, false);
                }

                TileEventArgs sendMsg = null;
                // The status comes from the given tile when it is selected or carries the
                // record-stop notice. Otherwise it comes from the tile center's selected tile, and
                // when there is none, sendMsg stays null.
                if (tile.bSelected || tile.Status.m_bRecordStopNotify)
                {
                    // User capability is fetched lazily on first report, and only for a Tile.
                    if (tile.Status.m_nUserCap == USER_CAP.NONE && tile is Tile)
                        ((Tile)tile).SetUserCap(GetUserCap(tile.Status.m_CamUuid));

                    sendMsg = new TileEventArgs(m_nScreenID, tile.Status);
                }
                else
                {
                    BaseTile selected = m_TileCenter.GetSelectedTile();
                    if (selected != null)
                    {
                        if (selected.Status.m_nUserCap == USER_CAP.NONE && selected is Tile)
                            ((Tile)selected).SetUserCap(GetUserCap(selected.Status.m_CamUuid));

                        sendMsg = new TileEventArgs(m_nScreenID, selected.Status);
                    }
                    else
                        sendMsg = null;
                }

                // The command is sent even when sendMsg is null; ObjectList then holds a single
                // null entry.
                UICommand cmd = new UICommand();
                cmd.RequestType = UICommandType.SELECTED_TILE;
                cmd.ObjectList = new List<object>() { sendMsg };

                this.UICommandRequest(UIControlType.SCREEN_WND, cmd);
            }
            catch { }
        }
        #endregion
    }
}
