/*
 * Handles the service's request types, mostly by routing each request by sub-command or payload to
 * a manager through RequestEx or RequestExcept, or by answering it directly through OnResponseEx.
 * Replies come from the shared dataCenter, device authentication from deviceAuthStatus, and media
 * sessions from mediaProvider. Playback opens and closes look up the owning recorder and its
 * failover state before routing. Event table requests change dataCenter's table before forwarding,
 * and event table responses merge the returned entries back into it. Media requests are checked
 * against count limits and authority, and some are logged, before they reach the media provider.
 */
using RENSATO.SSM.Libraries.DataStructure;
using System;
using System.IO;
using System.Security.AccessControl;
using RENSATO.SSM.Libraries.DataStructure.Control;
using System.Runtime.Remoting;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using Library.Logger;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Net.Sockets;
using DataStructure = RENSATO.SSM.Libraries.DataStructure;
using Channels = RENSATO.SSM.Libraries.DataStructure.Channels;
using Control = RENSATO.SSM.Libraries.DataStructure.Control;


namespace Services.SystemService
{
    public partial class SystemService : BaseMan
    {
        #region <<<-----------Mehtod----------->>>
        /*------------------------------------------------------------------------------*\
            @brief		Req_GetObject
            @detail		
            @param	    reply List
            @retval     RESULT
        \*------------------------------------------------------------------------------*/
        private int Req_GetObject(ref RequestObj ReqObj)
        {
            // Dispatch is by sub-command first; any sub-command not listed falls out of the switch
            // and is routed by the type of the first payload item below.
            switch (ReqObj.m_nSubCommand)
            {
                // These reads and actions go to the real manager unchanged.
                case SUB_REQ_TYPE.SUB_RENSATO_SYS_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_CAMERA_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_USERGROUP_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_ENCODER_LIST:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_DECODER_LIST:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_CHANNEL_PROTOCOL_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_CHANNEL_SUPPORT_PROTOCOL_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_TEMPORARY_SEARCH:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_DISK_REC_NORMAL_ALARM_TIME_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_LAST_CHANNEL_LIST:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_LOG:
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_CALL:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_REC_STATUS:
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_REAL);
                // These are answered by Req2_VideoInfo, which receives the request without ref.
                case SUB_REQ_TYPE.SUB_RENSATO_RECORDER_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_RELAY_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_USER_INFO:
                    return Req2_VideoInfo(ReqObj);
                // Both variants of the recording date query go to the recorder manager unchanged.
                case SUB_REQ_TYPE.SUB_RENSATO_GET_DISK_RECRDATE_INFO:
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_RECORDER);
                case SUB_REQ_TYPE.SUB_RENSATO_GET_DISK_RECRDATE_INFOEX:
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_RECORDER);
                // Every sub-command in this group gets the same full reply of system, group and
                // config data, not only the kind that was asked for.
                case SUB_REQ_TYPE.SUB_RENSATO_LAYOUT_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_TILEPATTERN_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_SCHEDULE_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_EVENTACTION_TABLE_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_SCHEDULE_BACKUP_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_LDAP_SERVER_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_CLIENT_CONFIG_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_GIS_SERVER_INFO:
                    {
                        // The payload the client sent is discarded, so the reply holds only data
                        // rebuilt from dataCenter.
                        lock (ReqObj.m_lstData)
                            ReqObj.m_lstData.Clear();
                        // System-wide configs of the flagged kinds come first in the reply.
                        foreach (Channels.BaseConfig conf in dataCenter.GetConfigList(CONFIGURATION_TYPE.CONFIG_TYPE_SYSTEM | CONFIGURATION_TYPE.CONFIG_TYPE_LAYOUT | CONFIGURATION_TYPE.CONFIG_TYPE_TILEPATTERN | CONFIGURATION_TYPE.CONFIG_TYPE_SCHEDULE | CONFIGURATION_TYPE.CONFIG_TYPE_EVENTACTION | CONFIGURATION_TYPE.CONFIG_TYPE_ADMIN))
                            ReqObj.m_lstData.Add(conf as BaseObj);

                        // SysInfo is left out rather than added as null when dataCenter has none.
                        if (dataCenter.SysInfo != null)
                            ReqObj.m_lstData.Add(dataCenter.SysInfo as BaseObj);

                        //UserGroup, Layout
                        foreach (BaseUnit grp in dataCenter.GetChannelList(CHANNEL_TYPE.CHANNEL_TYPE_TREE))
                        {
                            // group을 전송한다.
                            var cs = dataCenter.GetChannelWithSubChannels(grp.Uuid);
                            // Each tree root group is sent together with its sub channels,
                            // followed by the configs stored under it.
                            ReqObj.m_lstData.AddRange(cs);

                            // group에 대한 config 정보 전송한다.
                            foreach (var c in dataCenter.GetConfigsByParentUuid(grp.Uuid))
                            {
                                // The configs under a group are matched against this chain of
                                // types; a config of any other type is not sent.
                                if (c is Channels.UserGroup)
                                {
                                    ReqObj.m_lstData.Add(c as Channels.UserGroup);

                                    // user group에 할당된 layout 정보를 전송한다.
                                    var conf = new List<Channels.BaseConfig>();
                                    // GetSubConfigs fills the list passed by ref with the configs
                                    // under the user group, such as its assigned layouts.
                                    dataCenter.GetSubConfigs(c.Uuid, ref conf);
                                    foreach (var cf in conf)
                                        ReqObj.m_lstData.Add(cf);
                                }
                                else if (c is Channels.Layout)
                                {
                                    // layout에 할당된 name 정보 및 프리셋 정보를 전송한다.
                                    var conf = dataCenter.GetConfigWithSubConfigs(c.Uuid);
                                    // A layout is sent with its sub configs, such as names and
                                    // presets.
                                    ReqObj.m_lstData.AddRange(conf);
                                }
                                else if (c is Channels.TilePatternData)
                                {
                                    // Tile patterns, schedules, event action tables, record
                                    // schedules, LDAP, client config and GIS server entries are
                                    // each sent as a single item.
                                    ReqObj.m_lstData.Add(c as Channels.TilePatternData);
                                }
                                else if (c is Channels.ScheduleInfo)
                                {
                                    ReqObj.m_lstData.Add(c as Channels.ScheduleInfo);
                                }
                                else if (c is Channels.EventActionTable)
                                {
                                    ReqObj.m_lstData.Add(c as Channels.EventActionTable);
                                }
                                else if (c is Channels.RecordSchedule)
                                {
                                    ReqObj.m_lstData.Add(c as Channels.RecordSchedule);
                                }
                                else if (c is Channels.LDAPServerInfo)
                                {
                                    ReqObj.m_lstData.Add(c as Channels.LDAPServerInfo);
                                }
                                else if (c is Channels.ClientConfig)
                                {
                                    ReqObj.m_lstData.Add(c as Channels.ClientConfig);
                                }
                                else if (c is Channels.GISServerInfo)
                                {
                                    ReqObj.m_lstData.Add(c as Channels.GISServerInfo);
                                }
                            }
                        }

                        // The reply is sent from this service directly; no manager takes part.
                        return OnResponseEx(ReqObj);
                    }
                // 이하 coreserver로 질의한내용을 RESPONSE처리
                case SUB_REQ_TYPE.SUB_RENSATO_SYS_MONITOR_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_SYS_RESOURCE:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_NETWORK_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_AUTO_SCAN_COUNT:
                // These three labels match the sub-command value plus DEF_VALUE.MASK_RESPONSE, so
                // they catch the response form of the event summary queries rather than the plain
                // request value.
                case SUB_REQ_TYPE.SUB_RENSATO_GET_EVENT_SUMMARY_INFO + DEF_VALUE.MASK_RESPONSE:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_EVENT_SUMMARY_LIST_INFO + DEF_VALUE.MASK_RESPONSE:
                case SUB_REQ_TYPE.SUB_RENSATO_GET_EVENT_SUMMARY_BLUE_LIST_INFO + DEF_VALUE.MASK_RESPONSE:
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_CORESERVER);
                // Preset information is read from the real manager.
                case SUB_REQ_TYPE.SUB_RENSATO_GET_PRESET_INFO:
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_REAL);
                // Preset edits, preset sequences and the backup information queries all go to the
                // real manager.
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_SET:
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_RENAME:
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_CLEAR:
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_SEQUENCE_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_MOVE:
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_SEQUENCE:
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_SEQUENCE_SCHEDULE:
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_SEQUENCE_SAVE:
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_SEQUENCE_DELETE:
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_SEQUENCE_START:
                case SUB_REQ_TYPE.SUB_RENSATO_PRESET_SEQUENCE_STOP:
                case SUB_REQ_TYPE.SUB_RENSATO_SYSTEM_BACKUP_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_SCHEDULE_BACKUP_INFO2:
                case SUB_REQ_TYPE.SUB_RENSATO_EVENTACTION_TABLE_BACKUP_INFO:
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_REAL);
                // Backup, display close and client message pushes go to the core server manager.
                case SUB_REQ_TYPE.SUB_RENSATO_SYSTEM_BACKUP:
                case SUB_REQ_TYPE.SUB_RENSATO_CLOSE_ALL_DISPLAY:
                case SUB_REQ_TYPE.SUB_RENSATO_PUSH_CLIENT_MSG: // update client message info
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_CORESERVER);
                // Camera switching and monitor clear or reset also go to the core server manager.
                case SUB_REQ_TYPE.SUB_RENSATO_SWITCH_CAMERA:
                case SUB_REQ_TYPE.SUB_RENSATO_MONITOR_CLEAR:
                case SUB_REQ_TYPE.SUB_RENSATO_MONITOR_RESET:
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_CORESERVER);

                // Setting the normal and alarm recording times goes to the recorder manager, as
                // the matching get does.
                case SUB_REQ_TYPE.SUB_RENSATO_SET_DISK_REC_NORMAL_ALARM_TIME_INFO:
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_RECORDER);
                case SUB_REQ_TYPE.SUB_RENSATO_OPEN_PLAYBACK:
                case SUB_REQ_TYPE.SUB_RENSATO_CLOSE_PLAYBACK:
                    {
                        // The request needs at least one item and the first must be a
                        // PlayGroupCtrl; any other payload is answered with ERR_INVALID_VALUE.
                        if (ReqObj.m_lstData.Count == 0 || ReqObj.m_lstData[0] is RENSATO.SSM.Libraries.DataStructure.Control.PlayGroupCtrl == false)
                        {
                            ReqObj.m_nResCode = RES_CODE.ERR_INVALID_VALUE;
                            return OnResponseEx(ReqObj);
                        }

                        RENSATO.SSM.Libraries.DataStructure.Control.PlayGroupCtrl pg = ReqObj.m_lstData[0] as RENSATO.SSM.Libraries.DataStructure.Control.PlayGroupCtrl;
                        // The recorder is found by walking the tree from the play group's Uuid up
                        // to its root, so the root must be a Recorder for the cast below to give a
                        // non-null object.
                        Guid recGuid = BaseUnit.GetParentTreeRootGuid(dataCenter, pg.Uuid);
                        Recorder recorderObj = dataCenter.GetChannel(recGuid) as Recorder;
                        // A root with no auth agent in deviceAuthStatus is answered with ERR_EMPTY
                        // after logging, and nothing is forwarded.
                        AuthAgent agentBase = deviceAuthStatus.GetAuthAgent(recGuid);
                        if (agentBase == null)
                        {
                            // This log line reads recorderObj.FailoverStatus when recorderObj is
                            // non-null, and logs "null" otherwise.
                            logger.Error(
                                String.Format("Req_GetObject({0}) agentBase is null, recorderObj.FailoverStatus={1}",
                                recGuid, recorderObj != null ? recorderObj.FailoverStatus.ToString() : "null")
                            );
                            ReqObj.m_nResCode = RES_CODE.ERR_EMPTY;
                            return OnResponseEx(ReqObj);
                        }

                        // A recorder in PRIMARY state takes the request as it is; in any other
                        // state the sub-command is rewritten to SUB_RENSATO_CLOSE_PB and sent with
                        // RequestExcept.
                        if (recorderObj.FailoverStatus == FAILOVER_STATUS.PRIMARY)
                        {
                            return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_RECORDER);
                        }
                        else
                        {
                            ReqObj.m_nSubCommand = SUB_REQ_TYPE.SUB_RENSATO_CLOSE_PB;
                            return RequestExcept(ref ReqObj, MAN_TYPE.MAN_TYPE_RECORDER);
                        }
                    }

                // Protocol support changes are logged before they are forwarded, so the log entry
                // is written whatever the real manager later answers.
                case SUB_REQ_TYPE.SUB_RENSATO_SET_CHANNEL_SUPPORT_PROTOCOL_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_CLEAR_CHANNEL_SUPPORT_PROTOCOL_INFO:

                    InsertLog(ReqObj);
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_REAL);

                // Failover and recorder status queries go to the recorder manager.
                case SUB_REQ_TYPE.SUB_RENSATO_FAILOVER_INFO:
                case SUB_REQ_TYPE.SUB_RENSATO_RECORDER_STATUS_INFO:
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_RECORDER);

                //2015.5.13 멀티캐스트 추가: 비디오월에서 열고 있는 플레이백 미디어를 닫기기 위하여 추가함
                case SUB_REQ_TYPE.SUB_RENSATO_CLOSE_PB_TO_VIDEOWALL:
                    {
                        // Each item in the list counts as one playback against the data center's
                        // capacity; any nonzero result rejects the whole request.
                        int nResult = dataCenter.CheckSystemCapacityInfo(DATA_CENTER_CAPACITY_TYPE.PLAYBACK, ReqObj.m_lstData.Count);
                        if (nResult != 0)
                        {
                            ReqObj.m_nResCode = RES_CODE.ERR_EXCEED_MAX_COUNT;
                            return OnResponseEx(ReqObj);
                        }

                        // The sub-command is rewritten to SUB_RENSATO_CLOSE_PB_EX before it goes
                        // to the recorder manager; media close skips its log entry for this
                        // sub-command.
                        ReqObj.m_nSubCommand = SUB_REQ_TYPE.SUB_RENSATO_CLOSE_PB_EX;
                        return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_RECORDER);
                    }
            }

            // An unrouted request with no payload returns -1 and no response is sent.
            if (ReqObj.m_lstData.Count == 0)
                return -1;

            // A SystemInfo payload works as a request for the current system information.
            if (ReqObj.m_lstData[0] is Channels.SystemInfo)
            {
                // DataCenter의 SysInfo가 null인경우(에이전트DB가 없을경우) NULLREFERENCE에러 방지
                SystemInfo conf = dataCenter.SysInfo;
                if (conf == null)
                {
                    // On ERR_MISSING the request's own item stays in the list; only the result
                    // code marks the failure.
                    ReqObj.m_nResCode = RES_CODE.ERR_MISSING;

                }
                else
                {
                    // The client's SystemInfo is replaced by the data center's copy, so the reply
                    // holds exactly one item.
                    ReqObj.m_lstData.Clear();
                    ReqObj.m_lstData.Add(conf as BaseObj);
                }

                return OnResponseEx(ReqObj);
            }

            // Recorder or camera payloads without a matching sub-command are passed to the real
            // manager.
            if (ReqObj.m_lstData[0] is Channels.Recorder || ReqObj.m_lstData[0] is Channels.Camera)
            {
                return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_REAL);
            }

            // Any other payload type is answered with ERR_INVALID_VALUE.
            ReqObj.m_nResCode = RES_CODE.ERR_INVALID_VALUE;
            return OnResponseEx(ReqObj);
        }

        private int Req_EventTable(ref RequestObj ReqObj)
        {
            // The first item must be exactly Control.EventTable, since a derived type fails the
            // GetType check. On failure the error code is returned to the caller and no response
            // is sent.
            if (ReqObj.m_lstData.Count == 0 || ReqObj.m_lstData[0].GetType() != typeof(Control.EventTable))
                return (int)RES_CODE.ERR_INVALID_VALUE;

            Control.EventTable ctrlEvtTable = (Control.EventTable)ReqObj.m_lstData[0];
            // dcEvtTable is the data center's shared table and is changed in place before the
            // request is forwarded.
            Control.EventTable dcEvtTable = dataCenter.EvtTable;

            // For SET, only entries whose log type already exists are updated; unknown log types
            // are skipped and are never added here.
            if (ReqObj.m_nCommand == CMD_TYPE.CMD_RENSATO_SET)
            {
                foreach (EventInfo info in ctrlEvtTable.GetList())
                {
                    if (dcEvtTable.Get(info.m_nLogType) != null)
                    {
                        // When m_bDefaultDescription is true, the table's own default text for
                        // that log type replaces whatever description the client sent; otherwise
                        // the client's text is stored.
                        dcEvtTable.Update(
                            info.m_nLogType,               // log type
                            info.m_nUseType,               // use type
                            info.m_nPriority,              // priority
                            info.m_Color,                  // color
                            info.m_strName,                // name
                            (info.m_bDefaultDescription)
                                ? dcEvtTable.GetDefaultEventDescription(info.m_nLogType)
                                : info.m_strDescription,   // description
                            info.m_bDefaultDescription,    // default description
                            info.m_strExtKey,               // external key
                            info.DiscardTimeBySecond
                        );
                    }
                }
            }
            else if (ReqObj.m_nCommand == CMD_TYPE.CMD_RENSATO_DEL)
            {
                // For DEL, every listed log type is removed from the local table.
                foreach (EventInfo info in ctrlEvtTable.GetList())
                {
                    dcEvtTable.Delete(info.m_nLogType);
                }
            }

            // The request is forwarded to the real manager after SET or DEL; for any other command
            // the local table is left unchanged.
            return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_REAL);
        }

        /// <summary>
        /// Merges the event table returned by a manager into the data center's table, then passes
        /// the response on.
        /// </summary>
        private int Res_EventTable(RequestObj ResObj)
        {
            // Same exact-type check as Req_EventTable; a bad payload returns the code without
            // sending a response.
            if (ResObj.m_lstData.Count == 0 || ResObj.m_lstData[0].GetType() != typeof(Control.EventTable))
                return (int)RES_CODE.ERR_INVALID_VALUE;

            Control.EventTable ctrlEvtTable = (Control.EventTable)ResObj.m_lstData[0];
            Control.EventTable dcEvtTable = dataCenter.EvtTable;

            // Only a GET response changes the local table; other response commands are passed on
            // as they are.
            if (ResObj.m_nCommand == CMD_TYPE.CMD_RES_GET)
            {
                foreach (EventInfo info in ctrlEvtTable.GetList())
                {
                    // Entries with LOG_TYPE.NULL are skipped.
                    if (info.m_nLogType == LOG_TYPE.NULL)
                        continue;

                    // Known log types are updated with the returned values, including the
                    // description as sent. Unknown ones are added with the default description
                    // flag set to false, together with the unit type and the event action,
                    // external and display flags.
                    if (dcEvtTable.Get(info.m_nLogType) != null)
                        dcEvtTable.Update(info.m_nLogType, info.m_nUseType, info.m_nPriority, info.m_Color, info.m_strName, info.m_strDescription, info.m_bDefaultDescription, info.m_strExtKey, info.DiscardTimeBySecond);
                    else
                        dcEvtTable.Add(info.m_nLogType, info.m_nUnitType, info.m_nUseType, info.m_nPriority, info.m_Color, info.m_strName, info.m_strDescription, false, info.m_strExtKey, info.m_bEventAction, info.m_bExternal, info.m_bDisplay, info.DiscardTimeBySecond);
                }
            }

            // The response is passed on whether or not the table was merged.
            return OnResponseEx(ResObj);
        }

        // 플레이백으로 서버IP가 변경될수도 있어서 2QUERY우선실행 예외 추가
        private int Req_MediaOpen(ref RequestObj ReqObj)
        {
            // The first payload item must be a MediaReq; the cast has no count or type check.
            MediaReq req = (MediaReq)ReqObj.m_lstData[0];

            // Once the open media token count reaches DEF_VALUE.MAX_MEDIA_COUNT, every new open is
            // refused with ERR_EXCEED_MAX_COUNT before anything else happens.
            if (mediaProvider.GetMediaTokenCount() >= DEF_VALUE.MAX_MEDIA_COUNT)
            {
                ReqObj.m_nResCode = (RES_CODE.ERR_EXCEED_MAX_COUNT);
                return OnResponseEx(ReqObj);
            }

            // write server event log
            if (req.m_nStreamType == STREAM_TYPE.LIVE || req.m_nStreamType == STREAM_TYPE.PLAYBACK)
            {
                // Live and playback opens are logged except on the WEB model.
                if (dataCenter.ModelType != MODEL_TYPE.WEB)
                {
                    InsertLog(ReqObj);
                }
            }

            // A playback open needs a known channel. An unknown Uuid returns ERR_MISSING to the
            // caller without sending a response.
            if (req.m_nStreamType == STREAM_TYPE.PLAYBACK)
            {
                BaseUnit unit = dataCenter.GetChannel(req.Uuid);
                if (unit == null)
                    return (int)RES_CODE.ERR_MISSING;

                // A channel in FAILOVER state is reached through its failover parent instead of
                // its normal parent.
                Guid guConnectAgentUuid = unit.ParentUuid;
                if (unit.FailoverStatus == FAILOVER_STATUS.FAILOVER)
                    guConnectAgentUuid = unit.FailOverParentGuid;

                // With no auth agent for that parent, an M_SERIES recorder gets an authority list
                // request first, and the open then goes on to the media provider; any other parent
                // is refused with ERR_CONNECT.
                AuthAgent authAgent = deviceAuthStatus.GetAuthAgent(guConnectAgentUuid);
                if (authAgent == null)
                {
                    Recorder recorder = dataCenter.GetChannel(guConnectAgentUuid) as Recorder;
                    if (recorder != null && recorder.RecorderType == Channels.RECORDER_TYPE.M_SERIES)
                    {
                        Control.SearchAuthority search_auth = new Control.SearchAuthority();
                        search_auth.Uuid = recorder.Uuid;
                        search_auth.m_nStreamType = req.m_nStreamType;

                        // The new device request carries the original request's last manager type
                        // as its requestor and a SearchAuthority for the recorder and stream type.
                        // It is handled in place by Req_SearchAuthority.
                        RequestObj ReqObj2 = new RequestObj(REQ_TYPE.REQ_TYPE_DEVICE, SUB_REQ_TYPE.SUB_RENSATO_AUTH_LIST_INFO);
                        ReqObj2.PushRequestor(ReqObj.PeekLastManType());
                        ReqObj2.m_lstData.Add(search_auth);
                        Req_SearchAuthority(ref ReqObj2);
                    }
                    else
                    {
                        ReqObj.m_nResCode = RES_CODE.ERR_CONNECT; // AGENT로 연결할수 없음
                        return OnResponseEx(ReqObj); // 5010 에러 현상을 방지하기 위해
                    }
                }
                else
                {                    
                    // When the agent reports the requestor's manager type has no playback
                    // authority, the open is refused only if some playback media agent on the
                    // channel's parent does not already carry that manager type.
                    if (authAgent.IsAvailableToMediaAuthority(req.m_nStreamType, (uint)ReqObj.PeekLastManType()) != (int)RES_CODE.OK)
                    {
                        var alreadyOpenMedia = false;
                        // Media agents are looked up by unit.ParentUuid, not by the failover
                        // parent chosen above.
                        var recorderMediaAgents = mediaProvider.GetMediaAgentListWithRecorderUuid(unit.ParentUuid, STREAM_TYPE.PLAYBACK);
                        foreach (var media in recorderMediaAgents)
                        {
                            // For example, if every playback agent found already has the
                            // requestor's manager type, the loop ends with alreadyOpenMedia false
                            // and the open goes ahead.
                            if (media.ExistsRequestManType((uint)ReqObj.PeekLastManType()))
                                continue;
                            alreadyOpenMedia = true;
                            break;
                        }

                        if (alreadyOpenMedia)
                        {
                            logger.Debug("Req_MediaOpen() return RES_CODE.ERR_NOT_ALLOWED. (alreadyOpenMedia)");
                            ReqObj.m_nResCode = RES_CODE.ERR_NOT_ALLOWED;
                            return OnResponseEx(ReqObj);
                        }
                    }
                }
            }

            else if (req.m_nStreamType == STREAM_TYPE.PLAYBACK_CLIP)
            {
                // write server event log
                if (ReqObj.m_nSubCommand != DataStructure.SUB_REQ_TYPE.SUB_RENSATO_CLOSE_PB_EX)
                {
                    InsertLog(ReqObj);
                }
            }

            else if (req.m_nStreamType == STREAM_TYPE.FILE)
            {
                // File opens get a new media ID and are handled here; they never reach the media
                // provider.
                req.m_nMediaID = GetNextMediaID();

                // A missing file only sets ERR_INVALID_FILE on the request; the method still
                // returns OK and sends no response.
                if (!File.Exists(req.m_strFileName))
                {
                    ReqObj.m_nResCode = RES_CODE.ERR_INVALID_FILE;
                }

                return (int)RES_CODE.OK;
            }

            // Live, playback and playback clip opens that pass the checks above, and any other
            // stream type, are opened by the media provider.
            return mediaProvider.Req_MediaOpen(ref ReqObj);
        }

        // 플레이백 종료시 녹음우선 실행에 예외 추가
        private int Req_MediaClose(RequestObj ReqObj)
        {
            // The first payload item must be a MediaReq; the cast is unchecked.
            MediaReq req = (MediaReq)ReqObj.m_lstData[0];

            // Live, playback and playback-clip closes are logged except for
            // SUB_RENSATO_CLOSE_PB_EX and the WEB model. File closes are answered here and are
            // never passed to the media provider.
            if (req.m_nStreamType == STREAM_TYPE.PLAYBACK_CLIP
                || req.m_nStreamType == STREAM_TYPE.PLAYBACK
                 || req.m_nStreamType == STREAM_TYPE.LIVE
            )
            {
                //q-query daemon 질의인 경우에는 로그 기록하지 않도록 함
                if (ReqObj.m_nSubCommand != DataStructure.SUB_REQ_TYPE.SUB_RENSATO_CLOSE_PB_EX && dataCenter.ModelType != MODEL_TYPE.WEB)
                {
                    InsertLog(ReqObj);
                }
            }

            else if (req.m_nStreamType == STREAM_TYPE.FILE)
            {
                return OnResponseEx(ReqObj);
            }

            // Live, playback, playback clip and any other non-file stream types are closed by the
            // media provider.
            return mediaProvider.Req_MediaClose(ref ReqObj);
        }

        private int Req_MediaControl(RequestObj ReqObj)
        {
            // Every media control request is logged before it is forwarded, whatever the outcome.
            InsertLog(ReqObj);

            return mediaProvider.Req_MediaControl(ReqObj);
        }

        private int Req_MediaTalk(RequestObj reqObj)
        {
            // Talk requests go to the media provider without logging or checks.
            return mediaProvider.Req_MediaTalk(reqObj);
        }

        private int Req_DeviceRecord(RequestObj reqObj)
        {
            // The first payload item must be a MediaCtrl, and its Uuid must name a Camera channel.
            Control.MediaCtrl ctrl = (Control.MediaCtrl)reqObj.m_lstData[0];

            BaseUnit unit = dataCenter.GetChannel(ctrl.Uuid);
            if (unit == null || unit is Camera == false)
            {
                reqObj.m_nResCode = RES_CODE.ERR_INVALID_VALUE;
                return OnResponseEx(reqObj);
            }

            // The camera's record profile is written into the control before forwarding, so the
            // recorder manager gets the profile of the stream being recorded.
            ctrl.m_nProfile = ((Camera)(unit)).GetVideoProfile(PROFILE_TYPE.RECORD);  //녹화되는 스트림 프로파일 저장
            return RequestEx(ref reqObj, MAN_TYPE.MAN_TYPE_RECORDER);
        }


        private int Req_AlarmOutCtrl(ref RequestObj ReqObj)
        {
            // The payload must start with exactly a Control.AlarmOutCtrl, and its Uuid must name a
            // channel whose type is exactly Channels.Relay; otherwise the request is answered with
            // ERR_INVALID_VALUE.
            if (ReqObj.m_lstData.Count == 0 || ReqObj.m_lstData[0].GetType() != typeof(Control.AlarmOutCtrl))
            {
                ReqObj.m_nResCode = RES_CODE.ERR_INVALID_VALUE;
                return OnResponseEx(ReqObj);
            }

            Control.AlarmOutCtrl ctrl = (Control.AlarmOutCtrl)ReqObj.m_lstData[0];
            BaseUnit bu = dataCenter.GetChannel(ctrl.Uuid);
            if (bu == null || bu.GetType() != typeof(Channels.Relay))
            {
                ReqObj.m_nResCode = RES_CODE.ERR_INVALID_VALUE;
                return OnResponseEx(ReqObj);
            }

            // The route is chosen by the relay's sub type and Extension flag. An extension relay
            // whose sub type is neither of the two listed values goes to the recorder manager.
            // Either listed value goes to MAN_TYPE_AGENT2 whatever the Extension flag is, so an
            // extension relay with one of those values also goes to AGENT2.
            if (((Relay)bu).Extension && (long)((Relay)bu).ChannelSubType != 0x0400000000 && (long)((Relay)bu).ChannelSubType != 0x2000000000)
                return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_RECORDER);
            else if ((long)((Relay)bu).ChannelSubType == 0x0400000000 || (long)((Relay)bu).ChannelSubType == 0x2000000000)
                return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_AGENT2);

            // A relay that is not an extension and has neither listed sub type goes to the real
            // manager.
            return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_REAL);
        }
        #endregion
    }
}
