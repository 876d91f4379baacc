/*
 * Handles incoming device, log and table events and server responses for the system service. Each
 * handler first changes cached state in dataCenter: status flags, failover fields, the event
 * table, bookmarks, video profiles, or disk and drive-group info. It then passes the object on
 * through OnEventEx, with either a null target list or a chosen list of MAN_TYPE managers, or
 * through OnResponseEx. InsertLog is a separate path that turns selected requests into a Log
 * record. It uses GetLogType, GetDomainGuid and the two message helpers, then sends a LOG_INSERT
 * request to MSCOMM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using XmlLib;


namespace Services.SystemService
{
    public partial class SystemService : BaseMan
    {
        /// <summary>
        /// Applies received failover data to the cached channels. Listeners then get the cached
        /// objects in place of the received ones, because m_lstData is refilled with them before
        /// the event is sent on. The method returns 0 in every case.
        /// </summary>
        private int Evt_FailBack(EventObj EvtObj)
        {
            // The input is copied first because m_lstData is cleared and reused as the output
            // list; clearing it without the copy would lose the received units.
            List<BaseObj> orgData = new List<BaseObj>();
            orgData.AddRange(EvtObj.m_lstData);
            EvtObj.m_lstData.Clear();

            // The data center stays locked for the whole loop so no other thread sees a channel
            // with failover fields updated but status not yet adjusted; units with no cached
            // channel are skipped so UnLock is always reached.
            dataCenter.Lock();

            // Items that are not BaseUnit are neither applied nor put back into m_lstData, so they
            // vanish from the outgoing event.
            foreach (BaseObj baseData in orgData)
            {
                if (baseData is BaseUnit)
                {
                    BaseUnit baseUnit = baseData as BaseUnit;
                    // A received unit with no cached channel is skipped.
                    BaseUnit channel = dataCenter.GetChannel(baseUnit.Uuid);
                    if (channel == null) continue;
                    // These two failover fields are copied for every unit kind. UseFailOver is
                    // copied only when the received unit is a gateway.
                    channel.FailOverParentGuid = baseUnit.FailOverParentGuid;
                    channel.FailoverStatus = baseUnit.FailoverStatus;
                    // The cast of the cached channel assumes the cached entry with this UUID is
                    // also a MediaGateway.
                    if (baseUnit is MediaGateway)
                    {
                        ((MediaGateway)channel).UseFailOver = ((MediaGateway)baseUnit).UseFailOver;
                    }
                    else if (baseUnit is Recorder)
                    {
                        //레코더일때, 카메라도...
                        BaseUnit parent = dataCenter.GetChannel(baseUnit.ParentUuid);
                        // If the recorder's parent is not cached or lacks the ES_CONNECT bit, the
                        // whole Status is replaced by ES_NULL, not just one bit cleared. If the
                        // parent is connected, the status is left as it is.
                        if (parent == null || (parent.Status & ENTITY_STATUS.ES_CONNECT) != ENTITY_STATUS.ES_CONNECT) channel.Status = ENTITY_STATUS.ES_NULL;
                    }
                    else if (baseUnit is Camera)
                    {
                        //레코더일때, 카메라도...
                        BaseUnit parent = dataCenter.GetChannel(baseUnit.ParentUuid);
                        // Cameras follow the same parent-connection rule against their own
                        // ParentUuid.
                        if (parent == null || (parent.Status & ENTITY_STATUS.ES_CONNECT) != ENTITY_STATUS.ES_CONNECT) channel.Status = ENTITY_STATUS.ES_NULL;

                    }
                    // The cache is written back while the lock is still held, together with the
                    // field changes above.
                    dataCenter.UpdateChannel(channel);
                    EvtObj.m_lstData.Add(channel);
                }
            }
            dataCenter.UnLock();
            // The event is sent only after UnLock, so its handlers run without the data center
            // lock held.
            OnEventEx(EvtObj, null);
            return 0;
        }

        /// <summary>
        /// For open and close logs about an extension relay, mirrors the state into the relay's
        /// ES_ALARM flag and sends a separate DEVICE event. Every log event, relay or not, then
        /// goes to OnCallbackEvent and to the EVENT manager.
        /// </summary>
        private int Evt_Log(EventObj EvtObj)
        {
            // Only the first data item is checked. An empty list or a non-Log first item skips the
            // relay handling but is still forwarded below.
            if (EvtObj.m_lstData.Count > 0 && EvtObj.m_lstData[0] is Log)
            {
                BaseUnit unit = null;
                LOG_TYPE logType = ((Log)EvtObj.m_lstData[0]).m_nType;
                if (logType == LOG_TYPE.LT_OPENED || logType == LOG_TYPE.LT_CLOSED)
                {
                    unit = dataCenter.GetChannel(EvtObj.m_Uuid);
                    // A null lookup result fails the is test, so an unknown UUID falls through to
                    // plain forwarding.
                    if(unit is Relay && ((Relay)unit).Extension)
                    {
                        // LT_OPENED sets ES_ALARM and LT_CLOSED clears it; the other status bits
                        // are kept.
                        if(((Log)EvtObj.m_lstData[0]).m_nType == LOG_TYPE.LT_OPENED)
                        {
                            ((Relay)unit).Status |= ENTITY_STATUS.ES_ALARM;
                        }
                        else
                        {
                            ((Relay)unit).Status &= ~ENTITY_STATUS.ES_ALARM;
                        }

                        // The DEVICE event carries the relay itself, so unit listeners see the new
                        // alarm state before the log event is forwarded.
                        EventObj evObj = new EventObj(EVENT_TYPE.DEVICE);
                        evObj.m_Uuid = unit.Uuid;
                        evObj.m_lstData.Add(unit);

                        OnEventEx(evObj, null);
                    }
                  
                }
            }

            // The callback runs before the EVENT manager is told. The method returns that
            // OnEventEx result.
            if (OnCallbackEvent != null)
            {
                OnCallbackEvent(EvtObj);
            }
            return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.EVENT });
        }

        /// <summary>
        /// Alarm-out events change no cached state and are only forwarded to the EVENT manager.
        /// </summary>
        private int Evt_AlarmOut(EventObj EvtObj)
        {          
            return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.EVENT });
        }

        /// <summary>
        /// An unknown UUID returns FAIL, and the event is not forwarded.
        /// </summary>
        private int Evt_DeviceRecord(EventObj EvtObj)
        {
            BaseUnit unit = dataCenter.GetChannel(EvtObj.m_Uuid);
            //Unit에 record 상태 플래그를 toggle.
            if (unit == null)
            {
                return (int)RES_CODE.FAIL;
            }
            // DEVICE_RECORD_STARTED sets ES_REC. Any other command that reaches this handler
            // clears it, leaving the other bits as they were.
            if (EvtObj.m_nCommand == EVENT_TYPE.DEVICE_RECORD_STARTED)
            {
                unit.Status |= ENTITY_STATUS.ES_REC;
            }
            else
            {
                unit.Status &= ~ENTITY_STATUS.ES_REC;
            }
            return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.UNIT , MAN_TYPE.SCREEN, MAN_TYPE.ICON, MAN_TYPE.GATEWAY, MAN_TYPE.SITE, MAN_TYPE.EVENT });
        }

        /// <summary>
        /// Only the DETECTED and CLEARED commands change ES_VIDEOLOSS. Any other command leaves the
        /// status as it is but is still forwarded.
        /// </summary>
        private int Evt_VideoLoss(EventObj EvtObj)
        {
            BaseUnit unit = dataCenter.GetChannel(EvtObj.m_Uuid);
            if (unit == null)
            {
                return (int)RES_CODE.FAIL;
            }
            if (EvtObj.m_nCommand == EVENT_TYPE.DEVICE_VIDEO_LOSS_DETECTED)
            {
                unit.Status |= ENTITY_STATUS.ES_VIDEOLOSS;
            }
            else if (EvtObj.m_nCommand == EVENT_TYPE.DEVICE_VIDEO_LOSS_CLEARED)
            {
                unit.Status &= ~ENTITY_STATUS.ES_VIDEOLOSS;
            }
            // When m_nParam equals 3, the event goes only to UNIT and RIGHTS. Otherwise SCREEN,
            // GATEWAY and EVENT receive it as well.
            if (EvtObj.m_nParam == 3)
            {
                return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.UNIT, MAN_TYPE.RIGHTS});
            }
            return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.UNIT, MAN_TYPE.SCREEN, MAN_TYPE.GATEWAY, MAN_TYPE.RIGHTS, MAN_TYPE.EVENT });
        }

        /// <summary>
        /// Merges received entries into dataCenter.EvtTable, keyed by m_nLogType. The exact type
        /// check rejects subclasses of EventTable and returns INVALID_PARAM without forwarding. An
        /// unknown command changes nothing, but the event is still forwarded.
        /// </summary>
        private int Evt_EventTable(EventObj EvtObj)
        {
            if (EvtObj.m_lstData.Count == 0 || EvtObj.m_lstData[0].GetType() != typeof(EventTable))
            {
                return (int)RES_CODE.INVALID_PARAM;
            }
            EventTable recevent = ((EventTable)EvtObj.m_lstData[0]);
            EventTable devevent = dataCenter.EvtTable;

            // A log type already in the table is updated rather than added, so ADD behaves as an
            // upsert. Forcing the default-description flag to false keeps the received description
            // text.
            if (EvtObj.m_nCommand == EVENT_TYPE.NOTIFY_ADD_EVT)
            {
                foreach (EventInfo evtinfo in recevent.GetList())
                {
                    evtinfo.m_bDefaultDescription = false;
                    if (devevent.Get(evtinfo.m_nLogType) != null)
                    {
                        // Update is not given the unit type, event-action, external or display
                        // values, so only the Add path sets those.
                        devevent.Update(evtinfo.m_nLogType, evtinfo.m_nUseType, evtinfo.m_nPriority, evtinfo.m_Color, evtinfo.m_strName, evtinfo.m_strDescription, evtinfo.m_bDefaultDescription, evtinfo.m_strExtKey, evtinfo.DiscardTimeBySecond);
                    }
                    else
                    {
                        devevent.Add(evtinfo.m_nLogType, evtinfo.m_nUnitType, evtinfo.m_nUseType, evtinfo.m_nPriority, evtinfo.m_Color, evtinfo.m_strName, evtinfo.m_strDescription, false, evtinfo.m_strExtKey, evtinfo.m_bEventAction,evtinfo.m_bExternal, evtinfo.m_bDisplay, evtinfo.DiscardTimeBySecond);
                    }
                }
            }
            else if (EvtObj.m_nCommand == EVENT_TYPE.NOTIFY_UPDATE_EVT)
            {
                foreach (EventInfo evtinfo in recevent.GetList())
                {
                    EventInfo tmpevtinfo = null;
                    // Log types that are not in the table are ignored here, not added.
                    if ((tmpevtinfo = devevent.Get(evtinfo.m_nLogType)) != null)
                    {
                        // External entries store the received name and description as they are.
                        if (evtinfo.m_bExternal)
                        {
                            evtinfo.m_bDefaultDescription = false;
                            devevent.Update(evtinfo.m_nLogType, evtinfo.m_nUseType, evtinfo.m_nPriority, evtinfo.m_Color, evtinfo.m_strName, evtinfo.m_strDescription, false, evtinfo.m_strExtKey, evtinfo.DiscardTimeBySecond);
                        }
                        else
                        {
                            // For other entries, an empty description marks the entry as default
                            // and stores the text from GetDefaultEventDescription. For example, ""
                            // gives a flag of true and the default text. The name is always kept
                            // from the existing entry, tmpevtinfo.
                            evtinfo.m_bDefaultDescription = evtinfo.m_strDescription.Length > 0 ? false : true;
                            devevent.Update(evtinfo.m_nLogType, evtinfo.m_nUseType, evtinfo.m_nPriority, evtinfo.m_Color, tmpevtinfo.m_strName, evtinfo.m_bDefaultDescription ? devevent.GetDefaultEventDescription(evtinfo.m_nLogType) : evtinfo.m_strDescription, evtinfo.m_bDefaultDescription, evtinfo.m_strExtKey, evtinfo.DiscardTimeBySecond);
                        }
                    }
                }
            }
            else if (EvtObj.m_nCommand == EVENT_TYPE.NOTIFY_DELETE_EVT)
            {
                // Deletion is by log type only; the other fields of each received entry are not
                // used.
                foreach (EventInfo evtinfo in recevent.GetList())
                {
                    devevent.Delete(evtinfo.m_nLogType);
                }
            }
            // The event is forwarded with a null target list once the table has been changed.
            return OnEventEx(EvtObj, null);
        }

        /// <summary>
        /// Builds an audit Log for a request and sends it to MSCOMM. Some cases return early
        /// without logging: media starts that are filtered out return 0, and rejected controls or
        /// unlisted commands return INVALID_OPERATION.
        /// </summary>
        private int InsertLog(RequestObj ReqObj)
        {
			// In the LOG_INSERT case this object is replaced by the caller's own log.
			Log log = new Log();
            Guid logUid = Guid.Empty;
            Guid logPuid = Guid.Empty;
            string logName = "";
            // Every log built here gets the description "USER".
            string description = "USER";
            string logMsg = "";
            BaseConfig config = null;
            RequestObj reqObj = null;
            switch (ReqObj.m_nCommand)
            {
                case REQ_TYPE.LOGIN:
                case REQ_TYPE.LOGOUT:
                case REQ_TYPE.BOOKMARK_UPDATE:
                case REQ_TYPE.BOOKMARK_DELETE:
                case REQ_TYPE.BOOKMARK_SHARE:
                    // Login, logout and bookmark logs are keyed on the current user with the name
                    // "SYSTEM". ParentUuid stays Guid.Empty.
                    logUid = dataCenter.UserUuid;
                    logName = "SYSTEM";
                    break;
                case REQ_TYPE.MEDIA_PLAY_START:
                case REQ_TYPE.MEDIA_REC_START:
                    // A direct cast: the first data item must be a MediaReq.
                    MediaReq mediaReq = (MediaReq)ReqObj.m_lstData[0];
                    // Only the ST_LIVE0, ST_RECORD and ST_FILE stream types are logged.
                    if (mediaReq.m_nStreamType != STREAM_TYPE.ST_LIVE0 &&
                        mediaReq.m_nStreamType != STREAM_TYPE.ST_RECORD &&
                        mediaReq.m_nStreamType != STREAM_TYPE.ST_FILE)
                        return (int)RES_CODE.INVALID_OPERATION;

                    logUid = mediaReq.Uuid;
                    logMsg = GetMediaRequestLogMessage(mediaReq);
                    logName = "DEVICE";
                    // The message is built before the early returns. Live streams are logged only
                    // when m_bLogInsert is set; record and file streams skip this check.
                    if (!mediaReq.m_bLogInsert && mediaReq.m_nStreamType == STREAM_TYPE.ST_LIVE0)
                        return 0;
                    // On the RECORDING_SERVER model no media-start log is written, and 0 is
                    // returned.
                    if (CommUtil.GetModelType() == MODEL_TYPE.RECORDING_SERVER) return 0;
                    break;
                case REQ_TYPE.MEDIA_CONTROL:
                    if (ReqObj.m_lstData.Count > 0 && ReqObj.m_lstData[0] is MediaCtrl)
                    {
                        MediaCtrl mediaCtrl = (MediaCtrl)ReqObj.m_lstData[0];
                        logMsg = GetMediaControlLogMessage(mediaCtrl);
                        // An empty message means the control is not one that
                        // GetMediaControlLogMessage describes, so the request is rejected.
                        if (logMsg != "")
                        {
                            logUid = mediaCtrl.Uuid;
                            BaseUnit channel = dataCenter.GetChannel(logUid);
                            // The parent UUID is filled in only when the channel is cached;
                            // otherwise it stays Guid.Empty.
                            if (channel != null)
                            {
                                logPuid = channel.ParentUuid;
                            }
                            logName = "DEVICE";
                        }
                        else
                            return (int)RES_CODE.INVALID_OPERATION;
                    }
                    else
                        return (int)RES_CODE.INVALID_OPERATION;
                    break;
                
                case REQ_TYPE.GET_CURRENT_USER:
                    logUid = dataCenter.UserUuid;
                    // Current-user requests are logged under the user's UUID, with the user group
                    // as the parent.
                    logPuid = dataCenter.UserGroupUuid;
                    logName = "USER";
                    break;
                case REQ_TYPE.LOG_INSERT:
                    // The caller supplies the log. Only its system UUID is filled in, and the
                    // original request object is sent on, without a new sequence id.
                    log = (Log)ReqObj.m_lstData[0];
                    log.m_systemUuid = GetDomainGuid(log.Uuid);
                    return RequestEx(ref ReqObj, MAN_TYPE.MSCOMM);
                default:
                    return (int)RES_CODE.INVALID_OPERATION;
                
            }
            // These fields are filled the same way for every log built in the switch above.
            log.m_nType = GetLogType(ReqObj);
            log.m_systemUuid = GetDomainGuid(logUid);
            log.Uuid = logUid;
            log.ParentUuid = logPuid;
            log.m_nResCode = ReqObj.m_nResCode;
            log.m_strName = logName;
            // The user name comes from the current user's config, or "" when no config is found.
            config = dataCenter.GetConfig(dataCenter.UserUuid);
            log.m_strUser = config != null ? config.Name : "";
            log.m_strDescription = description;
            log.m_strLogMsg = logMsg;

            // The log goes out in a new request with a fresh sequence id, so the incoming request
            // is left untouched.
            reqObj = new RequestObj(REQ_TYPE.LOG_INSERT);
            reqObj.m_nSeqID = GetNextSeqID();
            reqObj.m_lstData.Add(log);
            return RequestEx(ref reqObj, MAN_TYPE.MSCOMM);

        }

        /// <summary>
        /// Looks two levels up. It returns the grandparent's UUID only when uid's parent is a
        /// Recorder whose own parent is a MediaGateway. For example, camera to recorder to gateway
        /// yields the gateway's UUID. A recorder uid, or any other chain, yields Guid.Empty.
        /// </summary>
        private Guid GetDomainGuid(Guid uid)
        {
            Guid guid = Guid.Empty;
            BaseUnit parentChannel = dataCenter.GetParentChannel(uid);
            if (parentChannel != null && parentChannel is Recorder)
            {
                BaseUnit channel = dataCenter.GetParentChannel(parentChannel.Uuid);
                if (channel != null && channel is MediaGateway)
                {
                    guid = channel.Uuid;
                }
            }
            return guid;
        }

        private LOG_TYPE GetLogType(RequestObj ReqObj)
        {
            // 0 is returned for unmapped commands and when no MediaReq is found.
            LOG_TYPE logType = 0;           
            switch (ReqObj.m_nCommand)
            {
                case REQ_TYPE.LOGIN:
                    logType = LOG_TYPE.LT_SVR_LOGIN;
                    break;
                case REQ_TYPE.LOGOUT:
                    logType = LOG_TYPE.LT_SVR_LOGOUT;
                    break;
                case REQ_TYPE.MEDIA_PLAY_START:                 
                case REQ_TYPE.MEDIA_REC_START:
                    // The as cast yields null for any other item type, which leaves the log type
                    // at 0.
                    MediaReq mediaReq = ReqObj.m_lstData[0] as MediaReq;
                    if (mediaReq == null) break;
                    if (ReqObj.m_nCommand == REQ_TYPE.MEDIA_PLAY_START)
                    {
                        if (mediaReq.m_nStreamType == STREAM_TYPE.ST_LIVE0)
                            logType = LOG_TYPE.LT_DEVICE_LIVE_START;
                        else if (mediaReq.m_nStreamType == STREAM_TYPE.ST_FILE)
                            logType = LOG_TYPE.LT_DEVICE_PLAYBACK_START;
                        else if (mediaReq.m_nStreamType == STREAM_TYPE.ST_RECORD)
                            logType = LOG_TYPE.LT_DEVICE_EXPORT_START;
                    }
                    else if (ReqObj.m_nCommand == REQ_TYPE.MEDIA_REC_START)
                    {
                        if (mediaReq.m_nStreamType == STREAM_TYPE.ST_LIVE0)
                            logType = LOG_TYPE.LT_DEVICE_LIVE_STOP;
                        else if (mediaReq.m_nStreamType == STREAM_TYPE.ST_FILE)
                            logType = LOG_TYPE.LT_DEVICE_PLAYBACK_STOP;
                        else if (mediaReq.m_nStreamType == STREAM_TYPE.ST_RECORD)
                            logType = LOG_TYPE.LT_DEVICE_EXPORT_STOP;
                    }
                    break;
                case REQ_TYPE.MEDIA_CONTROL:
                    logType = LOG_TYPE.LT_DEVICE_PLAYBACK_CONTROL;
                    break;
                case REQ_TYPE.BOOKMARK_UPDATE:
                    logType = LOG_TYPE.LT_BOOKMARK_UPDATE;
                    break;
                case REQ_TYPE.BOOKMARK_DELETE:
                    logType = LOG_TYPE.LT_BOOKMARK_DELETE;
                    break;
                case REQ_TYPE.BOOKMARK_SHARE:
                    logType = LOG_TYPE.LT_BOOKMARK_SHARE;
                    break;
                case REQ_TYPE.GET_CURRENT_USER:
                    logType = LOG_TYPE.LT_USER_LOGIN;
                    break;
                default:
                    break;

            }
            return logType;
        }

        /// <summary>
        /// Only the first time range is used. ST_RECORD gives "start ~ end", ST_FILE gives "time :
        /// start", and live streams or an empty time list give "".
        /// </summary>
        private string GetMediaRequestLogMessage(MediaReq mediaReq)
        {
            string logMsg = "";
            if (mediaReq.m_nStreamType == STREAM_TYPE.ST_RECORD)
            {
                if (mediaReq.m_lstTime.Count > 0)
                {
                    logMsg = String.Format("{0} ~ {1}", mediaReq.m_lstTime[0].m_tStart.ToString(), mediaReq.m_lstTime[0].m_tEnd.ToString());
                }
            }
            else if (mediaReq.m_nStreamType == STREAM_TYPE.ST_FILE)
            {
                if (mediaReq.m_lstTime.Count > 0)
                {
                    logMsg = String.Format("time : {0}", mediaReq.m_lstTime[0].m_tStart.ToString());
                }
            }
            return logMsg;
        }

        /// <summary>
        /// Controls not listed in the switch return "", which InsertLog treats as invalid.
        /// </summary>
        private string GetMediaControlLogMessage(MediaCtrl medctrl)
        {
            string logMsg = "";
            switch (medctrl.m_nControl)
            {
                case MEDIA_CONTROL.MC_PAUSE: logMsg = "Pause"; break;
                case MEDIA_CONTROL.MC_PLAY_FORWARD: logMsg = "Play (speed : " + medctrl.m_nSpeed + ")"; break;
                case MEDIA_CONTROL.MC_SLOW_FORWARD:
                    // Negative speeds show as a negative fraction: -4 gives "Slow play (speed :
                    // -1/4)", and 4 gives "1/4".
                    if (medctrl.m_nSpeed < 0) logMsg = "Slow play (speed : -1/" + (-medctrl.m_nSpeed) + ")";
                    else logMsg = "Slow play (speed : 1/" + medctrl.m_nSpeed + ")";
                    break;
                case MEDIA_CONTROL.MC_STOP: logMsg = "Stop (time : " + medctrl.m_tStart.ToString() + ")"; break;
                case MEDIA_CONTROL.MC_SEEK: logMsg = "Seek (time : " + medctrl.m_tStart.ToString() + ")"; break;
            }
            return logMsg;
        }

        /// <summary>
        /// Stores every returned bookmark, and the foreach cast requires every item to be a
        /// Bookmark. An ADD_BOOKMARK event is raised only when m_stkReqMan is empty. The response
        /// is passed on in both cases.
        /// </summary>
        private int Res_GetBookmark(RequestObj ResObj)
        {
            foreach (Bookmark bookmarkObj in ResObj.m_lstData)
            {
                dataCenter.UpdateBookmark(bookmarkObj);
            }

            if (ResObj.m_stkReqMan.Count == 0)
            {
                EventObj evtObj = new EventObj(EVENT_TYPE.ADD_BOOKMARK);
                // The event shares the response's list object rather than a copy.
                evtObj.m_lstData = ResObj.m_lstData;
                OnEventEx(evtObj, null);
            }
            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// Splits each profile's entries by camera UUID and stores one dictionary per camera, keyed
        /// by profile number. ToDictionary throws if a camera has the same m_nProfile twice.
        /// </summary>
        private int Res_GetVideoProfile(RequestObj ResObj)
        {
            
            foreach (BaseObj baseObj in ResObj.m_lstData)
            {
                foreach (var listData in ((VideoProfile)baseObj).m_lstProfile.GroupBy(vp => vp.m_nCamUuid))
                {
                    Dictionary<uint,VideoProfileInfo> profiles = listData.ToDictionary(d=>d.m_nProfile);
                    // A fresh dictionary with the same keys and values is what gets handed to
                    // UpdateVideoProfile.
                    Dictionary<uint, VideoProfileInfo> tmpDataDic = new Dictionary<uint, VideoProfileInfo>();                   
                    foreach (var val in profiles)
                    {
                        tmpDataDic.Add(val.Key, val.Value);                       
                    }


                    dataCenter.UpdateVideoProfile(listData.Key, tmpDataDic);
                }
            }

            return OnResponseEx(ResObj);
        }
    
        private int Res_MediaServerConfig(RequestObj ResObj)
        {
            // A missing or wrongly typed payload is passed on without any cache change.
            if (ResObj.m_lstData.Count == 0 || ResObj.m_lstData[0].GetType() != typeof(MediaServerConfig))
            {
                return OnResponseEx(ResObj);
            }
            MediaServerConfig mediaSvrConfig = (MediaServerConfig)ResObj.m_lstData[0];
            // A successful SE_CHANGED response marks each unit under the server, from
            // GetChannelWithSubChannels, with the SENSER_INPUT capability. It removes each unit
            // from every site table and broadcasts them as SE_UPDATEUNIT.
            if ((int)ResObj.m_nSubCommand == (int)SUB_EVENT_TYPE.SE_CHANGED)
            {
                if (ResObj.m_nResCode == RES_CODE.SUCCESS)
                {

                    EventObj evtObj = new EventObj(EVENT_TYPE.DEVICE, SUB_EVENT_TYPE.SE_UPDATEUNIT);
                    List<BaseUnit> list = DataCenter.GetInstance().GetChannelWithSubChannels(mediaSvrConfig.Uuid);
                    IList <SiteTable> siteTableList = DataCenter.GetInstance().GetAllSiteTable();
                    foreach (BaseUnit baseUnit in list)
                    {
                        // Camera is matched with is, so subclasses count. Sensor and Relay need an
                        // exact type match.
                        if (baseUnit is Camera)
                        {
                            baseUnit.Capability |= ENTITY_CAPABILITY.SENSER_INPUT;
                        }
                        else if (baseUnit.GetType() == typeof(Sensor))
                        {
                            baseUnit.Capability |= ENTITY_CAPABILITY.SENSER_INPUT;
                        }
                        else if (baseUnit.GetType() == typeof(Relay))
                        {
                            baseUnit.Capability |= ENTITY_CAPABILITY.SENSER_INPUT;
                        }
                        evtObj.m_lstData.Add(baseUnit);
                        foreach(SiteTable sTable in siteTableList)
                        {
                            sTable.DeleteNode(baseUnit.Uuid);
                        }
                    }

                    OnEventEx(evtObj, null);
                }
            }
            else if (ResObj.m_nResCode == RES_CODE.SUCCESS)
            {
                // Only the command pair 5 and 17 has its XML payload read as a DiskInfoList and
                // stored; other successful responses pass through unchanged.
                if (mediaSvrConfig.m_nMsCommand == 5 &&
                    mediaSvrConfig.m_nMsSubCommand == 17)
                {
                    DiskInfoList diskInfoList = XMLSerializeManager.DeserializeObject<DiskInfoList>(mediaSvrConfig.m_strXmlData);
                    dataCenter.UpdateDiskInfoList(diskInfoList);
                }
            }
            return OnResponseEx(ResObj);
        }

        private int Res_GetRaidDiskInfo(RequestObj ResObj)
        {
            if (ResObj.m_nResCode == RES_CODE.SUCCESS)
            {
                // If the first item is not a DriveGroupInfo, the as cast passes null to
                // UpdateDriveGroupInfo.
                DriveGroupInfo driveGroupInfoRespInfo = ResObj.m_lstData[0] as DriveGroupInfo;
                dataCenter.UpdateDriveGroupInfo(driveGroupInfoRespInfo);
            }
            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// Stores each profile list under the first UUID in m_lstUuid, without grouping by camera.
        /// Nothing is forwarded. Dictionary.Add throws on a repeated profile number.
        /// </summary>
        private void Evt_VideoProfile(EventObj EvtObj)
        {
            foreach (VideoProfile videoProfile in EvtObj.m_lstData)
            {
                Dictionary<uint, VideoProfileInfo> tmpDataDic = new Dictionary<uint, VideoProfileInfo>();

                foreach(VideoProfileInfo vpInfo in videoProfile.m_lstProfile)
                {
                    tmpDataDic.Add(vpInfo.m_nProfile, vpInfo);
                }

                dataCenter.UpdateVideoProfile(videoProfile.m_lstUuid[0], tmpDataDic);
            }
        }

        /// <summary>
        /// Bookmarks are stored in the cache only; no event or response is sent on.
        /// </summary>
        private void Evt_UpdateBookmark(EventObj evtObj)
        {
            foreach (Bookmark bookmarkObj in evtObj.m_lstData)
            {
                dataCenter.UpdateBookmark(bookmarkObj);
            }
        }
    }
}
