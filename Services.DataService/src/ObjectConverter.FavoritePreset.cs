/*
 * Converts between the web-service stub models and the in-memory configuration objects for
 * event-action workflows, favorites, PTZ presets, preset groups, camera and confirm types, and
 * federation sites and events. Each public method is a stateless static mapper: it builds a fresh
 * target object from one source object, or, for the two type-list converters, appends items to a
 * caller-supplied object. Most pairs run in both directions, and overloads are picked by argument
 * type. GUID and number strings are parsed with throwing calls such as new Guid and uint.Parse, so
 * malformed input aborts the conversion partway. Some TryParse steps fall back to zero, false or
 * Guid.Empty instead.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Services.DataService.WebService;
using System;
using System.Collections.Generic;
using System.Text;

namespace Services.DataService
{
    public partial class ObjectConverter
    {
        //converter function
        public static List<EventActionTable> ConvertEventActionTable(EventActionListStubModel eventActionListStubModel)
        {
            // Builds one EventActionTable per workflow stub. A null or empty Workflow list gives
            // an empty list rather than null. Inside each table, event stubs go to m_lstEvent.
            // Relay, camera, command and CGI actions are appended to m_lstAction in that order.
            // Console and system-manager actions set table-level flags and add no list entry.
            List<EventActionTable> eventActionTableList = new List<EventActionTable>();

            // The Count check only skips the loop. Either way the caller gets a non-null, possibly
            // empty list.
            if (eventActionListStubModel.Workflow != null && eventActionListStubModel.Workflow.Count > 0)
            {
                foreach (EventActionStubModel eventActionStubModel in eventActionListStubModel.Workflow)
                {
                    EventActionTable eventActionTable = new EventActionTable();

                    // new Guid(string) throws on a null or badly formatted string, so one bad
                    // WorkflowUID stops the whole conversion and no partial list is returned.
                    eventActionTable.Uuid = new System.Guid(eventActionStubModel.WorkflowInfo.WorkflowUID);
                    // The integer Type is cast straight to the enum. A value with no matching
                    // member is still stored as that number.
                    eventActionTable.ConfigType = (CONFIGURATION_TYPE)eventActionStubModel.WorkflowInfo.Type;

                    //Name, Description
                    eventActionTable.Name = eventActionStubModel.WorkflowInfo.Name;
                    eventActionTable.Description = eventActionStubModel.WorkflowInfo.Description;

                    //WorkflowInfo
                    eventActionTable.m_bEnable = eventActionStubModel.WorkflowInfo.bEnable == 0 ? false : true;
                    // ScheduleID is parsed the same way as WorkflowUID and must be a valid GUID
                    // string.
                    eventActionTable.m_nScheduleGuid = new System.Guid(eventActionStubModel.WorkflowInfo.ScheduleID);
                    eventActionTable.m_nReturnTime = (uint)eventActionStubModel.WorkflowInfo.ReturnTime;
                    eventActionTable.m_nDelayTimeSec = eventActionStubModel.WorkflowInfo.DelayTimeSec;
                    eventActionTable.m_strCommand = eventActionStubModel.WorkflowInfo.Command;
                    eventActionTable.m_nLevel = (uint)eventActionStubModel.WorkflowInfo.Level;
                    eventActionTable.m_nBroadcastFileIndex = (uint)eventActionStubModel.WorkflowInfo.TalkIndex;
                    eventActionTable.m_strBroadcastFileName = eventActionStubModel.WorkflowInfo.TalkFileName;
                    //Creation Timestamp
                    eventActionTable.m_nCreateTime = eventActionStubModel.WorkflowInfo.createTime;
                    eventActionTable.m_ruleType = eventActionStubModel.WorkflowInfo.ruleType;
                    eventActionTable.m_timeExpression = eventActionStubModel.WorkflowInfo.timeExpression;
                    
                    // Each CGI text entry becomes one line, and AppendLine adds
                    // Environment.NewLine after every entry, including the last. For example,
                    // ["a","b"] becomes "a", newline, "b", newline.
                    StringBuilder cgi = new StringBuilder();
                    if (eventActionStubModel.WorkflowInfo.CGITxtList != null)
                    {
                        for (int i = 0; i < eventActionStubModel.WorkflowInfo.CGITxtList.Count; i++)
                        {
                            cgi.AppendLine(eventActionStubModel.WorkflowInfo.CGITxtList[i]);
                        }

                    }
                    // A null CGITxtList leaves the builder empty, so m_strCgi becomes "" rather
                    // than null.
                    eventActionTable.m_strCgi = cgi.ToString();
                    
                    // The Option string is matched exactly and case-sensitively. "OR", "AND" and
                    // "SEQUENCE" map to their members. Anything else, including "and" or null,
                    // falls back to OR.
                    eventActionTable.m_nCompositeEventType = eventActionStubModel.WorkflowInfo.Option == "OR" ? COMPOSITE_EVENT_TYPE.OR :
                                                    eventActionStubModel.WorkflowInfo.Option == "AND" ? COMPOSITE_EVENT_TYPE.AND :
                                                    eventActionStubModel.WorkflowInfo.Option == "SEQUENCE" ? COMPOSITE_EVENT_TYPE.SEQUENCE : COMPOSITE_EVENT_TYPE.OR;
                    eventActionTable.m_nCompositeEventDurationTime = (uint)eventActionStubModel.WorkflowInfo.Duration;

                    //Event List
                    if (eventActionStubModel.EventList.Event != null)
                    {
                        // Each event stub becomes a BaseEvent that carries only its root GUID and
                        // its event type cast to LOG_TYPE.
                        foreach (EventListStubModel.EventStubModel eventStubModel in eventActionStubModel.EventList.Event)
                        {
                            EventActionTable.BaseEvent baseEvent = new EventActionTable.BaseEvent();
                            baseEvent.m_Uuid = new System.Guid(eventStubModel.RootUID);
                            baseEvent.m_nUnitType = (LOG_TYPE)eventStubModel.nEventType;

                            eventActionTable.m_lstEvent.Add(baseEvent);
                        }
                    }

                    //Action List
                    if (eventActionStubModel.ActionList != null)
                    {
                        //RelayOutAction
                        if (eventActionStubModel.ActionList.AlarmOutAction != null)
                        {
                            // Each alarm-out stub becomes a RelayAction tagged with the fixed unit
                            // type DEVCTR_DO_EXECUTED. The target GUID must parse or the
                            // conversion throws.
                            foreach (ActionListStubModel.AlarmOutActionStubModel alarmOutActionStubModel in eventActionStubModel.ActionList.AlarmOutAction)
                            {
                                EventActionTable.RelayAction relayAction = new EventActionTable.RelayAction();
                                relayAction.m_Uuid = new System.Guid(alarmOutActionStubModel.TargetUID);
                                relayAction.m_bUse = alarmOutActionStubModel.bAlarmOutEnable == 0 ? false : true;
                                relayAction.m_nUnitType = LOG_TYPE.DEVCTR_DO_EXECUTED;

                                eventActionTable.m_lstAction.Add(relayAction);
                            }
                        }

                        //CameraAction
                        if (eventActionStubModel.ActionList.CameraAction != null)
                        {
                            // Each camera stub becomes one CameraAction. Its PTZ, recording and
                            // viewer settings are copied below, and each on/off flag is derived
                            // from the matching number.
                            foreach (ActionListStubModel.CameraActionStubModel cameraActionStubModel in eventActionStubModel.ActionList.CameraAction)
                            {
                                EventActionTable.CameraAction cameraAction = new EventActionTable.CameraAction();
                                cameraAction.m_Uuid = new System.Guid(cameraActionStubModel.TargetUID);
                                // Only a positive UseTalk turns broadcasting on. Zero and negative
                                // values both give false.
                                cameraAction.m_bBroadcast = (cameraActionStubModel.UseTalk > 0 ? 1 : 0) != 0;
                                // A positive preset index means a preset is used. Index 3 gives
                                // m_bPreset true and m_nPresetIndex 3.
                                cameraAction.m_bPreset = (cameraActionStubModel.nPresetIndex > 0 ? 1 : 0) != 0;

                                // When the stub index is zero or negative, m_nPresetIndex is left
                                // at whatever the new CameraAction already holds.
                                if (cameraAction.m_bPreset)
                                    cameraAction.m_nPresetIndex = cameraActionStubModel.nPresetIndex;

                                // bInstantViewer is kept as a number (cast to uint) rather than
                                // reduced to a bool like the neighbouring flags.
                                cameraAction.m_bInstantViewer = (uint)cameraActionStubModel.bInstantViewer;
                                // The instant-viewer record flag is stored in the video-export
                                // field.
                                cameraAction.m_bVideoExport = cameraActionStubModel.bInstantViewerRecord == 0 ? false : true;
                                
                                // Any nonzero ShowThumbnail enables thumbnails.
                                cameraAction.m_bShowThumbnail = cameraActionStubModel.ShowThumbnail == 0 ? false : true;

                                //tour
                                cameraAction.m_nTourIndex = cameraActionStubModel.PTZTouring;
                                // The tour index is always copied, and the flag is set only for a
                                // nonzero index. PTZTouring 2 gives index 2 with touring on, and 0
                                // gives index 0 with touring off.
                                cameraAction.m_bTour = cameraActionStubModel.PTZTouring == 0 ? false : true;

                                //swing
                                cameraAction.m_nSwingIndex = cameraActionStubModel.PTZSwing;
                                // Swing follows the same rule as touring: the index is always
                                // copied and a nonzero index turns the flag on.
                                cameraAction.m_bSwing = cameraActionStubModel.PTZSwing == 0 ? false : true;

                                //group
                                cameraAction.m_nGroupIndex = cameraActionStubModel.PTZGroup;
                                // Group follows the same rule: the index is always copied and a
                                // nonzero index turns the flag on.
                                cameraAction.m_bGroup = cameraActionStubModel.PTZGroup == 0 ? false : true;

                                //recordingtime
                                cameraAction.m_nRecordingTime = (uint)cameraActionStubModel.eventRecordTimeSec;
                                // The record time both sets the duration and decides whether
                                // recording is on. 30 seconds gives m_nRecordingTime 30 and
                                // m_bRecording true, while 0 turns recording off.
                                cameraAction.m_bRecording = cameraActionStubModel.eventRecordTimeSec == 0 ? false : true;
                                // The stop-recording flag is independent of the record time above.
                                cameraAction.m_bRecordingStop = cameraActionStubModel.bRecordingStop == 0 ? false : true;

                                // Every camera action gets the fixed unit type
                                // NVR_REC_EVENT_RECORD.
                                cameraAction.m_nUnitType = LOG_TYPE.NVR_REC_EVENT_RECORD;

                                eventActionTable.m_lstAction.Add(cameraAction);
                            }
                        }

                        //ConsoleAction
                        if (eventActionStubModel.ActionList.ConsoleAction != null && eventActionStubModel.ActionList.ConsoleAction.Count > 0)
                        {
                            // Only the first console action is read. Any further entries in the
                            // list are ignored.
                            ActionListStubModel.ConsoleActionStubModel consoleActionStubModel = eventActionStubModel.ActionList.ConsoleAction[0];
                            // Sound settings are set on the table itself, not added as an action
                            // entry.
                            eventActionTable.m_bSound = consoleActionStubModel.bSound == 0 ? false : true;
                            // Path, file name, index and play type are copied only when sound is
                            // on. Otherwise they keep the values the new table starts with.
                            if (eventActionTable.m_bSound)
                            {
                                eventActionTable.m_strSoundPath = consoleActionStubModel.soundPath;
                                eventActionTable.m_strSoundFileName = consoleActionStubModel.soundFileName;
                                eventActionTable.m_nSoundFileIndex = consoleActionStubModel.soundFileIndex;
                                eventActionTable.m_nSoundPlayType = consoleActionStubModel.soundPlayType;
                            }

                            // The popup flag is copied whether or not sound is enabled.
                            eventActionTable.m_bPopupMsg = consoleActionStubModel.bPopUp == 0 ? false : true;

                            //Layout Popup
                            if (consoleActionStubModel.layoutGuid != null)
                                eventActionTable.m_LayoutPopupGuid = System.Guid.Parse(consoleActionStubModel.layoutGuid);
                            else
                                eventActionTable.m_LayoutPopupGuid = System.Guid.Empty;

                            // The layout popup flag is derived, not read. It is on exactly when a
                            // non-empty layout GUID was supplied, so a null layoutGuid gives
                            // Guid.Empty and turns it off.
                            if (eventActionTable.m_LayoutPopupGuid == System.Guid.Empty)
                                eventActionTable.m_bLayoutPopup = false;
                            else
                                eventActionTable.m_bLayoutPopup = true;
                        }

                        //SystemManagerAction
                        if (eventActionStubModel.ActionList.SystemManagerAction != null && eventActionStubModel.ActionList.SystemManagerAction.Count > 0)
                        {
                            // As with console actions, only the first system-manager entry is
                            // used, and it contributes only the email flag.
                            ActionListStubModel.SystemManagerActionStubModel systemManagerActionStubModel = eventActionStubModel.ActionList.SystemManagerAction[0];
                            eventActionTable.m_bEmail = systemManagerActionStubModel.bEmail == 0 ? false : true;
                        }

                        //CmdAction
                        if (eventActionStubModel.ActionList.CmdAction != null && eventActionStubModel.ActionList.CmdAction.Count > 0)
                        {
                            // Each command stub becomes a CmdAction with unit type
                            // CGI_CMD_EXECUTED and its own target GUID.
                            foreach (ActionListStubModel.CmdActionStubModel cmdActionStubModel in eventActionStubModel.ActionList.CmdAction)
                            {
                                EventActionTable.CmdAction cmdAction = new EventActionTable.CmdAction();
                                cmdAction.m_Uuid = new System.Guid(cmdActionStubModel.TargetUID);
                                cmdAction.m_bCmd = cmdActionStubModel.bCmd == 0 ? false : true;
                                cmdAction.m_nUnitType = LOG_TYPE.CGI_CMD_EXECUTED;

                                eventActionTable.m_lstAction.Add(cmdAction);
                            }
                        }

                        // CgiAction is a single object, not a list, so it adds at most one
                        // CgiAction entry. The actual CGI text lives in m_strCgi built above.
                        if (eventActionStubModel.ActionList.CgiAction != null)
                        {
                            EventActionTable.CgiAction cgiAction = new EventActionTable.CgiAction();
                            cgiAction.m_bCgi = eventActionStubModel.ActionList.CgiAction.bCgi == 0 ? false : true;
                            cgiAction.m_nUnitType = LOG_TYPE.CGI_EXECUTED;
                            eventActionTable.m_lstAction.Add(cgiAction);
                        }
                    }

                    // The table is added only after all its events and actions are filled in.
                    eventActionTableList.Add(eventActionTable);
                }
            }

            // Tables come back in the same order as the workflows in the stub.
            return eventActionTableList;
        }

        /// <summary>
        /// Wraps one Favorite into a list model holding exactly one FavoriteStubModel. Cameras
        /// become one-based channel entries, non-empty digital zoom settings become string
        /// extensions, and the tile layout is copied rectangle by rectangle.
        /// </summary>
        public static FavoriteListStubModel ConvertFavorite(Favorite favorite)
        {
            FavoriteListStubModel favoriteListStubModel = new FavoriteListStubModel();
            // The Favorite list is created even though only one entry is ever added, so consumers
            // can rely on it being non-null.
            favoriteListStubModel.Favorite = new List<FavoriteStubModel>();

            FavoriteStubModel favoriteStubModel = new FavoriteStubModel();

            //Uuid, Name, Description, Type
            favoriteStubModel.UID = favorite.Uuid.ToString();
            // The enum is written as its integer value, which the reverse ConvertFavorite casts
            // back.
            favoriteStubModel.Type = (int)favorite.ConfigType;

            //ParentUUid
            favoriteStubModel.ParentUID = favorite.ParentUuid.ToString();

            // Name and Description are assigned after the GUIDs but need no conversion.
            favoriteStubModel.Name = favorite.Name;
            favoriteStubModel.Description = favorite.Description;

            //Favorite Channel
            if (favorite.m_lstCamGUID.Length > 0) //fix bug: Empty favorite folder
            {
                // When there are no cameras, FavoriteChannel stays unset instead of becoming an
                // empty list.
                favoriteStubModel.FavoriteChannel = new List<FavoriteChannelStubModel>();

                // m_lstDigitalZoomInfo is indexed with the same i, so it must have at least as
                // many entries as m_lstCamGUID.
                for (int i = 0; i < favorite.m_lstCamGUID.Length; i++)
                {
                    FavoriteChannelStubModel favoriteChannelStubModel = new FavoriteChannelStubModel();
                    // Channel numbers are one-based. Array slot 0 is sent as channel 1, and the
                    // reverse conversion subtracts 1 again.
                    favoriteChannelStubModel.Channel = i + 1;
                    favoriteChannelStubModel.CamUID = favorite.m_lstCamGUID[i].ToString();
                    // Zoom data is sent only for slots that differ from DigitalZoomInfo.Empty, so
                    // channels without zoom carry a null extension.
                    if (favorite.m_lstDigitalZoomInfo[i] != DigitalZoomInfo.Empty)
                    {
                        // Values are stored as text. bool.ToString gives "True" or "False" and the
                        // floats use the current culture, which matches the TryParse calls in the
                        // reverse conversion on the same culture.
                        favoriteChannelStubModel.extension = new Dictionary<string, string>();
                        favoriteChannelStubModel.extension["ZoomEnable"] = favorite.m_lstDigitalZoomInfo[i].ZoomEnable.ToString();
                        favoriteChannelStubModel.extension["ZoomRatio"] = favorite.m_lstDigitalZoomInfo[i].ZoomRatio.ToString();
                        favoriteChannelStubModel.extension["ZoomCenterX"] = favorite.m_lstDigitalZoomInfo[i].ZoomCenterX.ToString();
                        favoriteChannelStubModel.extension["ZoomCenterY"] = favorite.m_lstDigitalZoomInfo[i].ZoomCenterY.ToString();
                    }
                    favoriteStubModel.FavoriteChannel.Add(favoriteChannelStubModel);
                }

            }

            //Tile Pattern
            favoriteStubModel.totalColumns = favorite.TilePatternData.m_nTotalColums;
            // Rows and columns are copied as they are, with no check that the rectangles fit
            // inside them.
            favoriteStubModel.totalRows = favorite.TilePatternData.m_nTotalRows;
            // The tile list is always created, so an empty layout is sent as an empty list rather
            // than null.
            favoriteStubModel.tileRectList = new List<TileRectListStubModel>();
            // Each rectangle keeps its position and spans. Order is preserved, so tiles map back
            // to the same positions on return.
            foreach (TilePatternData.TileRect tileRect in favorite.TilePatternData.m_lstTileRect)
            {
                TileRectListStubModel tileRectListStubModel = new TileRectListStubModel();
                tileRectListStubModel.columnSpan = tileRect.m_nColumnSpan;
                tileRectListStubModel.rowSpan = tileRect.m_nRowSpan;
                tileRectListStubModel.coordinateX = tileRect.m_nX;
                tileRectListStubModel.coordinateY = tileRect.m_nY;
                favoriteStubModel.tileRectList.Add(tileRectListStubModel);
            }

            // Exactly one favorite is added, matching the single input.
            favoriteListStubModel.Favorite.Add(favoriteStubModel);

            // The returned model holds the lone favorite built above.
            return favoriteListStubModel;
        }

        /// <summary>
        /// Rebuilds Favorite objects from a list model. Channel entries are placed by their
        /// one-based channel number, zoom extensions are parsed leniently, and the tile layout is
        /// rebuilt from scratch. A null or empty Favorite list yields an empty result.
        /// </summary>
        public static List<Favorite> ConvertFavorite(FavoriteListStubModel favoriteListStubModel)
        {
            // The result list is created up front, so the method never returns null.
            List<Favorite> favoriteList = new List<Favorite>();

            // Both a null and an empty Favorite list skip straight to returning the empty result.
            if (favoriteListStubModel.Favorite != null && favoriteListStubModel.Favorite.Count > 0)
            {
                // Each stub yields one Favorite, in input order.
                foreach (FavoriteStubModel favoriteStubModel in favoriteListStubModel.Favorite)
                {
                    // The new Favorite must already provide m_lstCamGUID, m_lstDigitalZoomInfo and
                    // TilePatternData, because the code below writes into them without creating
                    // them.
                    Favorite favorite = new Favorite();

                    //Uuid, Name, Description, Type
                    favorite.Uuid = new System.Guid(favoriteStubModel.UID);
                    // The integer type is cast back to CONFIGURATION_TYPE without range checking.
                    favorite.ConfigType = (CONFIGURATION_TYPE)favoriteStubModel.Type;

                    //ParentUUid
                    favorite.ParentUuid = new System.Guid(favoriteStubModel.ParentUID);

                    //Name, Description
                    favorite.Name = favoriteStubModel.Name;
                    // Name and Description are copied as they are.
                    favorite.Description = favoriteStubModel.Description;

                    //Favorite Channel
                    if (favoriteStubModel.FavoriteChannel != null)
                    {
                        // Channels are written by number, not by list position, so entries may
                        // arrive in any order. Channels that are not listed keep the default GUID
                        // of the new Favorite.
                        foreach (FavoriteChannelStubModel favoriteChannelStubModel in favoriteStubModel.FavoriteChannel)
                        {
                            // Channel is one-based, so channel 1 fills slot 0. A channel of 0 or
                            // one beyond the array length indexes outside the array and throws.
                            favorite.m_lstCamGUID[favoriteChannelStubModel.Channel - 1] = new System.Guid(favoriteChannelStubModel.CamUID);
                            // A channel with no extension dictionary gets no zoom data, and its
                            // slot keeps the Favorite's default.
                            if (favoriteChannelStubModel.extension != null)
                            {
                                // These defaults stand for any key that is missing or fails to
                                // parse. TryParse also writes false or 0 on failure.
                                bool onoff = false;
                                float zoomRatio = 0;
                                float zoomCenterX = 0;
                                float zoomCenterY = 0;

                                // Each key is checked before reading, because indexing a
                                // dictionary with a missing key would throw.
                                if (favoriteChannelStubModel.extension.ContainsKey("ZoomEnable"))
                                {
                                    bool.TryParse(favoriteChannelStubModel.extension["ZoomEnable"], out onoff);
                                }

                                if (favoriteChannelStubModel.extension.ContainsKey("ZoomRatio"))
                                {
                                    float.TryParse(favoriteChannelStubModel.extension["ZoomRatio"], out zoomRatio);
                                }

                                if (favoriteChannelStubModel.extension.ContainsKey("ZoomCenterX"))
                                {
                                    float.TryParse(favoriteChannelStubModel.extension["ZoomCenterX"], out zoomCenterX);
                                }

                                if (favoriteChannelStubModel.extension.ContainsKey("ZoomCenterY"))
                                {
                                    float.TryParse(favoriteChannelStubModel.extension["ZoomCenterY"], out zoomCenterY);
                                }

                                // Zoom is stored only when enabled.
                                // {"ZoomEnable":"True","ZoomRatio":"2"} gives
                                // DigitalZoomInfo(true, 2, 0, 0), while "False" or a missing key
                                // leaves the slot untouched.
                                if (onoff == true)
                                {
                                    // The same Channel - 1 index is used, so the zoom data lands
                                    // in the slot of the camera set above.
                                    favorite.m_lstDigitalZoomInfo[favoriteChannelStubModel.Channel - 1] = new DigitalZoomInfo(onoff, zoomRatio, zoomCenterX, zoomCenterY);

                                }
                            }
                        }
                    }

                    //Tile Pattern
                    favorite.TilePatternData.m_nTotalColums = (int)favoriteStubModel.totalColumns;
                    // The stub numbers are cast to int for the layout fields.
                    favorite.TilePatternData.m_nTotalRows = (int)favoriteStubModel.totalRows;
                    // The rectangle list is replaced, not appended to, so any rectangles in the
                    // new Favorite's default layout are discarded.
                    favorite.TilePatternData.m_lstTileRect = new List<TilePatternData.TileRect>();
                    // A null tileRectList leaves the layout with no rectangles but still keeps the
                    // row and column counts.
                    if (favoriteStubModel.tileRectList != null)
                    {
                        foreach (TileRectListStubModel tileRectListStubModel in favoriteStubModel.tileRectList)
                        {
                            TilePatternData.TileRect tileRect = new TilePatternData.TileRect();
                            tileRect.m_nRowSpan = (int)tileRectListStubModel.rowSpan;
                            tileRect.m_nColumnSpan = (int)tileRectListStubModel.columnSpan;
                            tileRect.m_nX = (int)tileRectListStubModel.coordinateX;
                            tileRect.m_nY = (int)tileRectListStubModel.coordinateY;
                            favorite.TilePatternData.m_lstTileRect.Add(tileRect);
                        }
                    }

                    // The Favorite is added only once its channels and tiles are filled in.
                    favoriteList.Add(favorite);
                }
            }

            // Favorites come back in the same order as the stubs.
            return favoriteList;
        }

        /// <summary>
        /// Turns every preset item of one PTZ control into a PresetStubModel under a single PRESET
        /// list. Each entry is stamped with the camera's own UUID.
        /// </summary>
        public static PresetListStubModel ConvertCameraPreset(PtzCtrl ptzCtrl)
        {
            // The list model is built fresh for each call.
            PresetListStubModel presetListStubModel = new PresetListStubModel();
            // PRESET is always created, so a camera without presets yields an empty list.
            presetListStubModel.PRESET = new List<PresetStubModel>();
            // Items keep their order from m_lstItem.
            foreach (PtzCtrl.ListItem listItem in ptzCtrl.m_lstItem)
            {
                PresetStubModel presetStubModel = new PresetStubModel();
                // Every entry carries the same camera UUID, taken from the control rather than
                // from the item.
                presetStubModel.CameraUID = ptzCtrl.Uuid.ToString(); //fix - Returns CameraUID
                // The unsigned index and sub-view index are cast to int. Typical small indexes
                // such as 5 stay 5.
                presetStubModel.Index = (int)listItem.m_nIndex;
                presetStubModel.Name = listItem.m_strName;
                presetStubModel.Pan = listItem.m_fPan;
                presetStubModel.Tilt = listItem.m_fTilt;
                presetStubModel.Zoom = listItem.m_fZoom;
                presetStubModel.SubViewIndex = (int)listItem.m_nSubViewIndex;
                presetListStubModel.PRESET.Add(presetStubModel);
            }
            return presetListStubModel;
        }

        /// <summary>
        /// Rebuilds preset items from a list model. The CameraUID on each entry is not read, so the
        /// caller must know which camera the presets belong to.
        /// </summary>
        public static List<PtzCtrl.ListItem> ConvertCameraPreset(PresetListStubModel presetListStubModel)
        {
            // The result list is created up front and is returned even when empty.
            List<PtzCtrl.ListItem> presetList = new List<PtzCtrl.ListItem>();
            // A null PRESET list gives an empty result instead of throwing.
            if (presetListStubModel.PRESET != null)
            {
                foreach (PresetStubModel presetStubModel in presetListStubModel.PRESET)
                {
                    PtzCtrl.ListItem presetListItem = new PtzCtrl.ListItem();
                    // Index and SubViewIndex are cast back to uint. Non-negative values round-trip
                    // unchanged.
                    presetListItem.m_nIndex = (uint)presetStubModel.Index;
                    presetListItem.m_strName = presetStubModel.Name;
                    presetListItem.m_fPan = presetStubModel.Pan;
                    presetListItem.m_fTilt = presetStubModel.Tilt;
                    presetListItem.m_fZoom = presetStubModel.Zoom;
                    presetListItem.m_nSubViewIndex = (uint)presetStubModel.SubViewIndex;
                    presetList.Add(presetListItem);
                }
            }
            return presetList;
        }

        /// <summary>
        /// Appends one CameraTypeItem per stub entry to the caller's cameraType. Existing items are
        /// not cleared, so converting the same stub twice adds each type twice.
        /// </summary>
        public static void ConvertCameraType(TypeConfigStubModel typeConfigStubModel, ref CameraType cameraType)
        {
            // A null Type list adds nothing and leaves cameraType as it was.
            if (typeConfigStubModel.Type != null)
            {
                foreach (TypeConfigStubModel.TypeStubModel typeStubModel in typeConfigStubModel.Type)
                {
                    CameraType.CameraTypeItem ctlItem = new CameraType.CameraTypeItem();
                    // Value must be a non-negative integer string. For example, "3" gives 3, but
                    // "" or "-1" makes uint.Parse throw, and items already appended stay in the
                    // list.
                    ctlItem.m_nValue = uint.Parse(typeStubModel.Value);
                    ctlItem.m_strName = typeStubModel.Name;
                    // Items are appended in stub order after any that were already present.
                    cameraType.m_ltCameraTypeItem.Add(ctlItem);
                }
            }
        }

        /// <summary>
        /// Appends confirm types to the caller's object in the same way as ConvertCameraType: no
        /// clearing, and uint.Parse throws on a non-numeric or negative Value.
        /// </summary>
        public static void ConvertConfirmType(TypeConfigStubModel typeConfigStubModel, ref ConfirmType confirmType)
        {
            if (typeConfigStubModel.Type != null)
            {
                foreach (TypeConfigStubModel.TypeStubModel typeStubModel in typeConfigStubModel.Type)
                {
                    ConfirmType.ConfirmTypeItem ctlItem = new ConfirmType.ConfirmTypeItem();
                    // Same parsing rule as the camera types: "3" gives 3, while an empty or
                    // negative string throws.
                    ctlItem.m_nValue = uint.Parse(typeStubModel.Value);
                    ctlItem.m_strName = typeStubModel.Name;
                    // Items are appended after any already present.
                    confirmType.m_ltConfirmTypeItem.Add(ctlItem);
                }
            }
        }

        /// <summary>
        /// Wraps one preset patrol group into a list model that always holds exactly one
        /// PresetGroupStubModel.
        /// </summary>
        public static PresetGroupListStubModel ConvertPresetGroup(PresetGroupCtrl presetGroupCtrl)
        {
            PresetGroupListStubModel presetGroupListStubModel = new PresetGroupListStubModel();
            presetGroupListStubModel.PresetGroup = new List<PresetGroupStubModel>();
            PresetGroupStubModel presetGroupStubModel = new PresetGroupStubModel();
            // The control's preset duration is sent as the patrol interval, and the reverse
            // conversion maps it back.
            presetGroupStubModel.PatrolInterval = presetGroupCtrl.m_nPresetDuration;
            presetGroupStubModel.CamID = presetGroupCtrl.m_CamUuid.ToString();
            // Sequence is always created. Only its Index list depends on there being presets.
            presetGroupStubModel.Sequence = new PresetGroupStubModel.PresetSequenceStubModel();
            // With no preset indexes, Sequence.Index stays null rather than becoming an empty
            // list.
            if (presetGroupCtrl.m_lstPresetIdx.Count > 0)
            {
                // The indexes are copied one by one into a new list, keeping their patrol order.
                presetGroupStubModel.Sequence.Index = new List<int>();
                foreach (int sequenceItem in presetGroupCtrl.m_lstPresetIdx)
                {
                    presetGroupStubModel.Sequence.Index.Add(sequenceItem);
                }
            }
            // Exactly one group is added.
            presetGroupListStubModel.PresetGroup.Add(presetGroupStubModel);
            return presetGroupListStubModel;
        }

        /// <summary>
        /// Reads only the first preset group of the list model into a new PresetGroupCtrl. Extra
        /// groups are ignored.
        /// </summary>
        public static PresetGroupCtrl ConvertPresetGroup(PresetGroupListStubModel presetGroupListStubModel)
        {
            // The control is created up front so it can be returned unchanged when there are no
            // groups.
            PresetGroupCtrl presetGroupCtrl = new PresetGroupCtrl();
            // A null or empty PresetGroup list returns the default control, with no camera or
            // indexes set.
            if (presetGroupListStubModel.PresetGroup != null && presetGroupListStubModel.PresetGroup.Count > 0)
            {
                // Only the first entry is read, matching the single group the other overload
                // writes.
                PresetGroupStubModel presetGroupStub = presetGroupListStubModel.PresetGroup[0];
                presetGroupCtrl.m_CamUuid = new System.Guid(presetGroupStub.CamID);
                presetGroupCtrl.m_nPresetDuration = presetGroupStub.PatrolInterval;
                // Both Sequence and its Index list may be null, and either case leaves
                // m_lstPresetIdx as the new control provides it.
                if (presetGroupStub.Sequence != null)
                {
                    if (presetGroupStub.Sequence.Index != null)
                    {
                        foreach (int index in presetGroupStub.Sequence.Index)
                        {
                            presetGroupCtrl.m_lstPresetIdx.Add(index);
                        }
                    }
                }
            }
            return presetGroupCtrl;
        }

        /// <summary>
        /// Maps a federation site to its stub model, encrypting the user ID and password with
        /// StrongPW and copying the sync job when there is one.
        /// </summary>
        public static FederationsiteStubModel ConvertFederationSite(FederationSiteInfo federationSiteInfo)
        {
            FederationsiteStubModel federationsiteStubModel = new FederationsiteStubModel();
            // The address is copied as text with no validation.
            federationsiteStubModel.ip = federationSiteInfo.m_strServerIP;
            // The port is sent as a string, and the reverse conversion parses it back with
            // uint.Parse.
            federationsiteStubModel.port = federationSiteInfo.m_nPortNum.ToString();
            federationsiteStubModel.siteName = federationSiteInfo.Name;
            federationsiteStubModel.description = federationSiteInfo.Description;
            federationsiteStubModel.mqInfo = federationSiteInfo.m_strmqInfo;
            // Credentials leave this method only in encrypted form. The reverse conversion applies
            // DecryptUserID to the user name.
            federationsiteStubModel.userName = RENSATO.SSM.Libraries.DataStructure.StrongPW.EncryptUserID(federationSiteInfo.m_strUsername);
            federationsiteStubModel.password = RENSATO.SSM.Libraries.DataStructure.StrongPW.EncryptPassword(federationSiteInfo.m_strPassword);
            // Without a sync object, syncJob stays null.
            if (federationSiteInfo.syncObj != null)
            {
                federationsiteStubModel.syncJob = new FederationsiteStubModel.SyncjobStubModel();
                federationsiteStubModel.syncJob.jobid = federationSiteInfo.syncObj.jobID;
                federationsiteStubModel.syncJob.siteuid = federationSiteInfo.syncObj.siteGUID.ToString();
                // The time interval is cast to int.
                federationsiteStubModel.syncJob.timeinterval = (int)federationSiteInfo.syncObj.timeInterval;
                federationsiteStubModel.syncJob.status = federationSiteInfo.syncObj.status;
                federationsiteStubModel.syncJob.enable = federationSiteInfo.syncObj.isEnabled;
                long lastSyncTime = 0;
                // The last-sync time is held as a string and sent as a number. "12345" gives
                // 12345, while an empty or non-numeric string gives 0.
                if (long.TryParse(federationSiteInfo.syncObj.lastSync, out lastSyncTime))
                    federationsiteStubModel.syncJob.lastsynctime = lastSyncTime;
                else
                    federationsiteStubModel.syncJob.lastsynctime = 0;
            }

            return federationsiteStubModel;
        }

        /// <summary>
        /// Builds a FederationSiteInfo from a stub, decrypting the user ID, parsing the port
        /// strictly and the request ID leniently, and copying the sync job when one is present.
        /// </summary>
        public static FederationSiteInfo ConvertFederationSite(FederationsiteStubModel federationsiteStubModel)
        {
            // Both guid and parentguid must be valid GUID strings, or the constructor call throws
            // before any field is set.
            FederationSiteInfo federationSiteInfo = new FederationSiteInfo(new Guid(federationsiteStubModel.guid), new Guid(federationsiteStubModel.parentguid));
            federationSiteInfo.m_strServerIP = federationsiteStubModel.ip;
            // The port must be a non-negative integer string, or uint.Parse throws.
            federationSiteInfo.m_nPortNum = uint.Parse(federationsiteStubModel.port);
            federationSiteInfo.Name = federationsiteStubModel.siteName;
            // The user name arrives encrypted and is decrypted here.
            federationSiteInfo.m_strUsername = RENSATO.SSM.Libraries.DataStructure.StrongPW.DecryptUserID(federationsiteStubModel.userName);
            // The password is copied as received, with no decrypt call, and a null password
            // becomes "".
            federationSiteInfo.m_strPassword = (federationsiteStubModel.password != null) ? federationsiteStubModel.password : "";
            federationSiteInfo.m_strToken = federationsiteStubModel.token;

            // Guid.Empty is the fallback request ID.
            Guid requestID = Guid.Empty;
            // An unparsable or missing request ID leaves the ID as Guid.Empty without throwing.
            Guid.TryParse(federationsiteStubModel.requestid, out requestID);
            federationSiteInfo.m_strReqID = requestID;
            // The integer status is cast to FederationStatus without range checking.
            federationSiteInfo.m_fedStatus = (FederationStatus)federationsiteStubModel.status;
            federationSiteInfo.m_strmqInfo = federationsiteStubModel.mqInfo;
            federationSiteInfo.Description = federationsiteStubModel.description;
            federationSiteInfo.m_nErrorCode = federationsiteStubModel.errorcode;
            //Fix the indefinite initialization.
            federationSiteInfo.m_MgmtUuid = ((federationsiteStubModel.guid != null) && (federationsiteStubModel.guid != "")) ? new Guid(federationsiteStubModel.guid) : Guid.Empty;
            federationSiteInfo.domainVersion = federationsiteStubModel.version;
            // The sync job is copied only when present. Otherwise syncObj is left as the
            // constructor set it.
            if (federationsiteStubModel.syncJob != null)
            {
                // A new SyncConfigurationDetails is created, and its fields are filled from the
                // stub below.
                federationSiteInfo.syncObj = new SyncConfigurationDetails();
                // The sync job's site UID must be a valid GUID string, or new Guid throws.
                federationSiteInfo.syncObj.siteGUID = new Guid(federationsiteStubModel.syncJob.siteuid);
                federationSiteInfo.syncObj.jobID = federationsiteStubModel.syncJob.jobid;
                federationSiteInfo.syncObj.jobName = federationsiteStubModel.syncJob.jobname;
                federationSiteInfo.syncObj.isEnabled = federationsiteStubModel.syncJob.enable;
                federationSiteInfo.syncObj.timeInterval = federationsiteStubModel.syncJob.timeinterval;
                federationSiteInfo.syncObj.status = federationsiteStubModel.syncJob.status;
                federationSiteInfo.syncObj.lastSyncStatus = federationsiteStubModel.syncJob.lastsyncstatus;
            }

            return federationSiteInfo;
        }

        /// <summary>
        /// Maps a federation join request from the stub model. Both GUID strings must parse, and
        /// the timestamps are kept as text.
        /// </summary>
        public static FederationSiteRequestInfo ConvertFederationRequest(FederationRequestStubModel federationRequestStubModel)
        {
            FederationSiteRequestInfo federationSiteRequestInfo = new FederationSiteRequestInfo();
            // guid becomes the request's own ID and uuid becomes its Uuid. A malformed value in
            // either throws.
            federationSiteRequestInfo.m_id = new Guid(federationRequestStubModel.guid);
            federationSiteRequestInfo.Uuid = new Guid(federationRequestStubModel.uuid);
            federationSiteRequestInfo.m_ip = federationRequestStubModel.ip;
            federationSiteRequestInfo.m_requestorid = federationRequestStubModel.requestorid;
            federationSiteRequestInfo.Name = federationRequestStubModel.name;
            federationSiteRequestInfo.m_fedStatus = (FederationStatus)federationRequestStubModel.status;
            // Created and updated times are stored as their ToString text rather than as numbers.
            federationSiteRequestInfo.m_createdtime = federationRequestStubModel.createdtime.ToString();
            federationSiteRequestInfo.m_updatedtime = federationRequestStubModel.updatedtime.ToString();
            federationSiteRequestInfo.m_note = federationRequestStubModel.note;

            return federationSiteRequestInfo;
        }

        /// <summary>
        /// Builds an event filter stub from federation event info by casting the code and the type
        /// to int and copying the system UUID and status unchanged.
        /// </summary>
        public static FederationEventFilterStubModel ConvertFederationEvent(FederationEventInfo federationEventInfo)
        {
            FederationEventFilterStubModel federationEventFilterStubModel = new FederationEventFilterStubModel();
            // fedevent_code is sent as EventCode, while fedevent_type is sent as Source.
            federationEventFilterStubModel.EventCode = (int)federationEventInfo.fedevent_code;
            federationEventFilterStubModel.SystemUuid = federationEventInfo.fedevent_systemuuid;
            federationEventFilterStubModel.Status = federationEventInfo.fedevent_status;
            federationEventFilterStubModel.Source = (int)federationEventInfo.fedevent_type;
            return federationEventFilterStubModel;
        }


    }


}
