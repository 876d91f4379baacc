/*
 * Routes traffic for the system service. OnResponse sends each response by command to a local
 * handler, to the media provider, or back to the manager that made the request, through
 * OnResponseEx. OnEvent logs every event first and then dispatches it; cases that break instead of
 * returning, and unlisted events, end in OnEventEx. RequestEx pushes this manager's type onto the
 * request's requestor stack before handing it on, and OnResponseEx pops that stack to find which
 * manager gets the response. So every push made when a request goes out must be matched by a pop
 * when its response comes back.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Library.Logger;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using IManager = RENSATO.SSM.Libraries.DataStructure.IManager;
using System.Reflection.Emit;

namespace Services.SystemService
{
    public partial class SystemService : BaseMan
    {
        #region Get Response
        /// <summary>
        /// Each command family is handled in one of three ways: a local Res_ handler, the media
        /// provider, or a pass-back to the requester through OnResponseEx, which pops one entry
        /// from the requestor stack.
        /// </summary>
        public override int OnResponse(RequestObj ResObj)
        {
            // Starts at 0. Cases that call a handler without storing its result (SEARCHAUTHORITY,
            // ALARMOUT_CONTROL, MEDIASERVERCONFIG, GET_RAID_DISK_INFO) return this 0 whatever the
            // handler does.
            int nRet = 0;

            switch (ResObj.m_nCommand)
            {
                case REQ_TYPE.REQ_LOGIN:
                    nRet = Res_LogIn(ResObj);
                    break;
                // The extended login is not processed here. It goes straight back to whichever
                // manager pushed itself onto the requestor stack.
                case REQ_TYPE.REQ_LOGIN_EX:
                    nRet = OnResponseEx(ResObj);
                    break;
                case REQ_TYPE.REQ_DEVICECONNECT:
                case REQ_TYPE.REQ_ATMDEVICECONNECT:
                    nRet = Res_DeviceConnect(ResObj);
                    break;
                case REQ_TYPE.REQ_DEVICEDISCONNECT:
                case REQ_TYPE.REQ_ATMDEVICEDISCONNECT:
                    nRet = Res_DeviceDisConnect(ResObj);
                    break;
                // Returns NO_ERROR without calling OnResponseEx, so no requestor is popped and no
                // manager is told of this response.
                case REQ_TYPE.REQ_NETCONNECTION:
                    nRet = RCRDEF.NO_ERROR;
                    break;
                case REQ_TYPE.REQ_ADDOBJECT:
                case REQ_TYPE.REQ_UPDATEOBJECT:
                    nRet = Res_DeviceRecord(ResObj);
                    break;
                case REQ_TYPE.REQ_GETOBJECT:
                    nRet = Res_GetObject(ResObj);
                    break;
                // The ATM and non-ATM variants of each media command share one media provider
                // handler.
                case REQ_TYPE.REQ_MEDIAOPEN:
                case REQ_TYPE.REQ_ATMMEDIAOPEN:
                    nRet = mediaProvider.Res_MediaOpen(ResObj);
                    break;
                case REQ_TYPE.REQ_MEDIACLOSE:
                case REQ_TYPE.REQ_ATMMEDIACLOSE:
                    nRet = mediaProvider.Res_MediaClose(ResObj);
                    break;
                case REQ_TYPE.REQ_MEDIACONTROL:
                case REQ_TYPE.REQ_ATMMEDIACONTROL:
                    nRet = mediaProvider.Res_MediaControl(ResObj);
                    break;
                case REQ_TYPE.REQ_MEDIATALK:
                    nRet = mediaProvider.Res_MediaTalk(ResObj);
                    break;
                case REQ_TYPE.REQ_SEARCHAUTHORITY:
                    Res_SearchAuthority(ResObj);
                    break;
                // This group is passed back to the requester unchanged, as the default case would
                // do. The only difference is the extra debug line for REQ_SEARCH_TIMERECORD.
                case REQ_TYPE.RES_SEARCH_VIDEORECORD:
                case REQ_TYPE.REQ_SEARCH_TIMERECORD:
                case REQ_TYPE.RES_SEARCH_TIMERECORD:
                case REQ_TYPE.REQ_SEARCH_VIDEOTIMELINE:
                case REQ_TYPE.RES_ADD_EVENTCONTROL:
                case REQ_TYPE.RES_DEL_EVENTCONTROL:
                case REQ_TYPE.RES_ADD_BOOKMARK:
                case REQ_TYPE.RES_DEL_BOOKMARK:
                case REQ_TYPE.UPDATE_LOGSEARCH:
                case REQ_TYPE.UPDATE_REAL_DATA:
                case REQ_TYPE.REQ_CLIENTCONNECTION:
                case REQ_TYPE.REQ_UPTIME:
                case REQ_TYPE.REQ_LOADBACKUP:
                case REQ_TYPE.REQ_LOADRESTORE:
                case REQ_TYPE.REQ_UPDATEVERSION:
                case REQ_TYPE.RES_DEVICE_INFORMATION:
                case REQ_TYPE.REQ_RESPONSE:
                case REQ_TYPE.REQ_INITIALIZE:
                case REQ_TYPE.REQ_FTPSTART:
                    {
                        if (ResObj.m_nCommand == REQ_TYPE.REQ_SEARCH_TIMERECORD)
                            logger.Debug($"[RES] SystemService.OnResponse() Response SEARCH_TIMERECORD");
                        nRet = OnResponseEx(ResObj);
                    }
                    break;
                case REQ_TYPE.REQ_ALARMOUT_CONTROL:
                    Res_AlarmOutCtrl(ResObj);
                    break;
                case REQ_TYPE.REQ_PTZ_AUTHORITY:
                    nRet = Res_PtzAuthority(ResObj);
                    break;
                case REQ_TYPE.REQ_CONFIRM:
                    nRet = Res_LogConfirm(ResObj);
                    break;
                case REQ_TYPE.REQ_GETVIDEOPROFILE:
                    nRet = Res_GetVideoProfile(ResObj);
                    break;
                case REQ_TYPE.REQ_MEDIASERVERCONFIG:
                    Res_MediaServerConfig(ResObj);
                    break;
                case REQ_TYPE.REQ_GETBOOKMARKLIST:
                    nRet = Res_GetBookmark(ResObj);
                    break;
                case REQ_TYPE.REQ_EVENTTABLE_ADD:
                case REQ_TYPE.REQ_EVENTTABLE_DELETE:
                case REQ_TYPE.REQ_EVENTTABLE_INFO:
                    nRet = Res_EventTable(ResObj);
                    break;
                case REQ_TYPE.REQ_GET_RAID_DISK_INFO:
                    Res_GetRaidDiskInfo(ResObj);
                    break;

                // Any command not listed still goes back to its requester, so adding a command
                // here only matters if it needs local handling first.
                default:
                    {
                        nRet = OnResponseEx(ResObj);
                    }
                    break;
            }
            return nRet;
        }
        #endregion Get Response

        #region Get Event
        /// <summary>
        /// Runs two switches on the same command. The first only writes a debug line; the second
        /// does the work. A new event type needs an entry only in the second switch, unless it
        /// needs a special log format.
        /// </summary>
        public override int OnEvent(EventObj EvtObj)
        {
            switch (EvtObj.m_nCommand)
            {
                case EVENT_TYPE.EVT_EVENTMENU:
                    // Both checks guard the cast. An empty data list, or a first element that is
                    // not a Log, falls back to the generic line that prints only the command and
                    // the object's Uuid.
                    if (EvtObj.m_lstData.Count > 0 && EvtObj.m_lstData[0] is Log)
                    {
                        Log log = (Log)EvtObj.m_lstData[0];
                        logger.Debug($"[EVT] [CMD({EvtObj.m_nCommand}/{EvtObj.m_nSubCommand}),UID({log.Uuid}),DevUID({log.m_DeviceUuid})] : Type({log.m_nType}) / LogID({log.m_nLogID}) / Status({log.m_nStatus}) / Msg({log.m_strLogMsg})");
                    }
                    else
                    {
                        logger.Debug($"[EVT] [CMD({EvtObj.m_nCommand}/{EvtObj.m_nSubCommand}),UID({EvtObj.m_Uuid.ToString()})]");
                    }
                    break;
                case EVENT_TYPE.EVT_DEVICE_IPSCAN:
                    // Takes the first data element as a DeviceIpScan so the log line can show
                    // model, MAC and IP address.
                    DeviceIpScan devScan = (DeviceIpScan)EvtObj.m_lstData[0];
                    logger.Debug($"[EVT] [CMD({EvtObj.m_nCommand}/{EvtObj.m_nSubCommand})] : {devScan.m_strModelType} / {devScan.m_strModelName} / {devScan.m_strMACAddress} / {devScan.m_strIPAddress}");
                    break;
                case EVENT_TYPE.EVT_SEARCH_VIDEORECORD:
                case EVENT_TYPE.EVT_SEARCH_TIMERECORD:
                case EVENT_TYPE.EVT_SEARCH_VIDEOTIMELINE:
                case EVENT_TYPE.EVT_SEARCH_AUDIORECORD:
                case EVENT_TYPE.EVT_SEARCH_TIMELINE:
                case EVENT_TYPE.EVT_ADD_EVENTCONTROL:
                case EVENT_TYPE.EVT_DEL_EVENTCONTROL:
                case EVENT_TYPE.EVT_ADD_BOOKMARK:
                case EVENT_TYPE.EVT_DEL_BOOKMARK:
                case EVENT_TYPE.EVT_DEVICE_UPDATE:
                case EVENT_TYPE.EVT_SEARCH_ATMVIDEORECORD:
                case EVENT_TYPE.EVT_SEARCH_ATMTIMERECORD:
                case EVENT_TYPE.EVT_SEARCH_ATMVIDEOTIMELINE:
                case EVENT_TYPE.EVT_SEARCH_ATMAUDIORECORD:
                case EVENT_TYPE.EVT_SEARCH_ATMTIMELINE:
                case EVENT_TYPE.EVT_ATMDEVICE_UPDATE:
                case EVENT_TYPE.EVT_ATMSERVER_CHANGE:
                    logger.Debug($"[EVT] [CMD({EvtObj.m_nCommand}/{EvtObj.m_nSubCommand}),UID({EvtObj.m_Uuid.ToString()}),PARAM({EvtObj.m_nParam})]");
                    break;
                // Logged in the same format as the group above and the default case.
                case EVENT_TYPE.EVT_ADJUST_ATMVIDEOTIMELINE:
                    logger.Debug($"[EVT] [CMD({EvtObj.m_nCommand}/{EvtObj.m_nSubCommand}),UID({EvtObj.m_Uuid.ToString()}),PARAM({EvtObj.m_nParam})]");
                    break;
                default:
                    logger.Debug($"[EVT] [CMD({EvtObj.m_nCommand}/{EvtObj.m_nSubCommand}),UID({EvtObj.m_Uuid.ToString()}),PARAM({EvtObj.m_nParam})]");
                    break;
            }

            switch (EvtObj.m_nCommand)
            {
                case EVENT_TYPE.EVT_EVENTMENU:
                    return Evt_Log(EvtObj);
                case EVENT_TYPE.EVT_LOGIN:
                    return Evt_Login(EvtObj);
                case EVENT_TYPE.EVT_USERPOPUP:
                case EVENT_TYPE.EVT_EVENTALARM:
                // These only notify the OnCallbackEvent subscriber and then break. They therefore
                // also go on to OnEventEx after the switch.
                case EVENT_TYPE.EVT_PTZSWING:
                    {
                        if (OnCallbackEvent != null)
                            OnCallbackEvent(EvtObj);
                    }
                    break;
                // The subscriber hears about the addition before Evt_AddObject runs. Returning
                // that result means an added object never reaches the final OnEventEx call.
                case EVENT_TYPE.EVT_ADD:
                    OnCallbackEvent?.Invoke(EvtObj);
                    return Evt_AddObject(EvtObj);
                case EVENT_TYPE.EVT_UPDATE:
                    return Evt_UpdateObject(EvtObj);
                case EVENT_TYPE.EVT_DELETE:
                    return Evt_DeleteObject(EvtObj);
                case EVENT_TYPE.EVT_DEVICECONNECT:
                    return Evt_DeviceConnect(EvtObj);
                case EVENT_TYPE.EVT_DEVICEDISCONNECT:
                    return Evt_DeviceDisConnect(EvtObj);
                case EVENT_TYPE.EVT_DEVICECONNECT_STATUS:
                case EVENT_TYPE.EVT_DEVICERECORDING_STATUS:
                    return Evt_DeviceRecord(EvtObj);
                case EVENT_TYPE.EVT_MEDIASTART:
                case EVENT_TYPE.EVT_MEDIASTOP:
                case EVENT_TYPE.EVT_MEDIALIVEOK:
                case EVENT_TYPE.EVT_MEDIAPLAYSPEEDCHANGE:
                case EVENT_TYPE.EVT_MEDIAEVENT:
                case EVENT_TYPE.EVT_MEDIAADJUSTSPEEDMODE:
                case EVENT_TYPE.EVT_MEDIABACKWARD:
                    return mediaProvider.Evt_MediaEvent(EvtObj);
                case EVENT_TYPE.EVT_ATMCAMERATABLE_UPDATE:
                case EVENT_TYPE.EVT_ATMRECORDINGTABLE_UPDATE:
                case EVENT_TYPE.EVT_ATMUSERTABLE_UPDATE:
                case EVENT_TYPE.EVT_ATMUSERGROUPTABLE_UPDATE:
                case EVENT_TYPE.EVT_ATMSYSTEMCONFIG_UPDATE:
                case EVENT_TYPE.EVT_ATMPRERECORDING_UPDATE:
                    // ATM table and configuration updates go to OnEventEx with a one-element
                    // manager list holding only MAN_ATM, in place of the call with no list used
                    // elsewhere.
                    return OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.MAN_ATM });
                case EVENT_TYPE.EVT_VIDEO_LOSS:
                case EVENT_TYPE.EVT_ATM_VIDEO_LOSS:
                    return Evt_VideoLoss(EvtObj);
                case EVENT_TYPE.EVT_ALARM_OUT:
                case EVENT_TYPE.EVT_ATM_ALARM_OUT:
                    return Evt_AlarmOut(EvtObj);
                case EVENT_TYPE.EVT_CAMERATABLE_UPDATE:
                case EVENT_TYPE.EVT_RECORDINGTABLE_UPDATE:
                case EVENT_TYPE.EVT_USERTABLE_UPDATE:
                case EVENT_TYPE.EVT_USERGROUPTABLE_UPDATE:
                case EVENT_TYPE.EVT_SYSTEMCONFIG_UPDATE:
                case EVENT_TYPE.EVT_PRERECORDING_UPDATE:
                case EVENT_TYPE.EVT_CAMERAMASK_UPDATE:
                case EVENT_TYPE.EVT_EVENTCONTROL_ADD:
                case EVENT_TYPE.EVT_EVENTCONTROL_DEL:
                case EVENT_TYPE.EVT_BOOKMARK_ADD:
                case EVENT_TYPE.EVT_BOOKMARK_DEL:
                case EVENT_TYPE.EVT_CAMERATABLE_UPDATEX:
                case EVENT_TYPE.EVT_USERTABLE_UPDATEX:
                case EVENT_TYPE.EVT_USERGROUPTABLE_UPDATEX:
                case EVENT_TYPE.EVT_VIDEO_RECORD_STATUS:
                case EVENT_TYPE.EVT_AUDIO_RECORD_STATUS:
                case EVENT_TYPE.EVT_VIDEO_UPLOAD_STATUS:
                case EVENT_TYPE.EVT_ATM_DEVICECONNECT_STATUS:
                case EVENT_TYPE.EVT_ATM_DEVICERECORDING_STATUS:
                case EVENT_TYPE.EVT_ATM_VIDEO_RECORD_STATUS:
                case EVENT_TYPE.EVT_BOOKMARK_DELETE:
                case EVENT_TYPE.EVT_VIDEOINTEGRITY_CHECK_START:
                    return OnEventEx(EvtObj);
                // The subscriber is notified, and then NO_ERROR is returned directly, so OnEventEx
                // is never reached for this event.
                case EVENT_TYPE.EVT_SYSTEM_READY:
                    {
                        if (OnCallbackEvent != null)
                            OnCallbackEvent(EvtObj);

                        return RCRDEF.NO_ERROR;
                    }
                case EVENT_TYPE.EVT_SYSTEM_NOTIFY:
                    {
                        // On non-ATM models the notification is dropped. NO_ERROR is still
                        // returned, and OnEventEx is never reached.
                        if (dataCenter.ModelType == MODEL_TYPE.MODEL_ATM && OnCallbackEvent != null)
                            OnCallbackEvent(EvtObj);

                        return RCRDEF.NO_ERROR;
                    }
                case EVENT_TYPE.EVT_LIVESTREAM_ADD:
                case EVENT_TYPE.EVT_LIVESTREAM_REMOVE:
                    // Live stream add and remove are passed on with a one-element list holding
                    // only MAN_RTSP.
                    return OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.MAN_RTSP });
                case EVENT_TYPE.EVT_VIDEOPROFILE_UPDATE:
                    // Breaks rather than returning, so the profile update is also passed to
                    // OnEventEx below.
                    Evt_VideoProfile(EvtObj);
                    break;
                case EVENT_TYPE.EVT_EVENTTABLE_ADD:
                case EVENT_TYPE.EVT_EVENTTABLE_DELETE:
                case EVENT_TYPE.EVT_EVENTTABLE_INFO:
                    return Evt_EventTable(EvtObj);
                case EVENT_TYPE.EVT_UPDATE_CAMERAMASK:
                    return Evt_UpdateCameraMask(EvtObj);
                // EVT_ADD_BOOKMARK is routed to the update handler together with
                // EVT_BOOKMARK_UPDATE. Both break and continue to OnEventEx, as does the delete
                // case below.
                case EVENT_TYPE.EVT_ADD_BOOKMARK:
                case EVENT_TYPE.EVT_BOOKMARK_UPDATE:
                    Evt_UpdateBookmark(EvtObj);
                    break;
                case EVENT_TYPE.EVT_DEL_BOOKMARK:
                    Evt_DeleteBookmark(EvtObj);
                    break;
                default:
                    break;
            }

            // Reached by every case that breaks and by the default case, so events not handled
            // here are still passed on.
            return OnEventEx(EvtObj);
        }
        #endregion Get Event

        /// <summary>
        /// Media data is not routed here at all; the media provider handles it and supplies the
        /// return code.
        /// </summary>
        public override int OnMedia(MediaObj MedObj)
        {
            return mediaProvider.OnMedia(MedObj);
        }
        #region Send Request
        /// <summary>
        /// Sends a request one hop toward nDestManType. The push here is what lets OnResponseEx
        /// later find the manager to return the response to.
        /// </summary>
        public override int RequestEx(ref RequestObj ReqObj, MAN_TYPE nDestManType)
        {
            // A NONMAN top of stack means no manager has pushed itself yet. The request is
            // therefore logged only once, at its origin, and not again at each hop.
            IManager.IManInput nextInput = null;

            // 최초 요청일 경우만 명령어 표시함
            if (ReqObj.PeekLastManType() == MAN_TYPE.NONMAN)
            {
                DisplayRequestLog(ReqObj);
            }

            // 다음 Manager을 찾음
            nextInput = GetInput(nDestManType);
            // An unknown destination returns before the push, so the request's requestor stack is
            // left as it was.
            if (nextInput == null)
            {
                return RCRDEF.GENERAL_ERROR;
            }

            // Requestor Manager를 Stack에 저장
            ReqObj.PushRequestor(this.m_nManType);
            // 다음 Manager의 InputSink함수 호출
            return nextInput.Request(ref ReqObj);
        }
        #endregion Send Request

        #region Get Response
        /// <summary>
        /// Pops the last requestor pushed by RequestEx and hands the response to that manager's
        /// input sink. A response passed back through several managers pops one entry per hop, in
        /// reverse push order.
        /// </summary>
        public override int OnResponseEx(RequestObj ResObj)
        {
            // Stays GENERAL_ERROR unless delivery succeeds or one of the specific requester errors
            // below is set.
            int nRet = RCRDEF.GENERAL_ERROR;
            MAN_TYPE nManType = MAN_TYPE.NONMAN;

            IManager.IManInputSink input = null;

            try
            {
                // 요청한 Manager 확인
                if ((ResObj.PopRequestor(ref nManType)) < 0)
                {
                    // A negative result from PopRequestor means the stack had no requestor to
                    // return the response to.
                    nRet = RCRDEF.NOT_EXIST_REQUESTER_IN_RESOBJ;
                    return nRet;
                }

                // 요청한 Manager 확인
                input = GetInputSinkEx((uint)nManType);
                if (input == null)
                {
                    nRet = RCRDEF.NOT_EXIST_REQUESTER_IN_MANLIST;
                    return nRet;
                }
                // The response is logged with its destination before delivery, so the line appears
                // even if the receiving manager throws.
                DisplayResponseLog(ResObj, nManType);
                // 요청한 Manager에게 Response 전함
                nRet = input.OnResponse(ResObj);

            }
            catch (Exception e)
            {
                // Exceptions from the pop, the lookup or the receiving manager's OnResponse are
                // written through System.Diagnostics.Trace rather than the logger and turned into
                // the general error code.
                System.Diagnostics.Trace.WriteLine(string.Format("[EXCEPTION] SystemMan.OnResponseEx({0}) : {1}", ResObj.m_nCommand, e.Message));
                nRet = RCRDEF.GENERAL_ERROR;  // Exception 발생 시 -1 반환.
            }

            return nRet;
        }
        /// <summary>
        /// An asynchronous callback that takes the RequestObj from the state of the asynchronous
        /// call. If that state is not a RequestObj, the cast throws InvalidCastException.
        /// </summary>
        private void AC_OnResponse(IAsyncResult ar)
        {
            RequestObj RspObj = (RequestObj)ar.AsyncState;
        }
        #endregion Get Response
    }
}
