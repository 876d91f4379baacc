/*
 * Routes the system manager's incoming responses and events, and forwards its outgoing requests.
 * OnResponse and OnEvent run a few commands at once on the caller's thread; every other item goes
 * into _recvDataQueue as a RecvData tagged RESPONSE or EVENT, under a lock on that queue. Response
 * and Event then dispatch each item by command to a Res_ or Evt_ handler, or to OnResponseEx or
 * OnEventEx. RequestEx pushes this manager's type onto the request's requestor stack before
 * handing it on. OnResponseEx later pops that stack to send the answer back, unless the request
 * carries its own callback.
 */
using DllRtspClientMan;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using System;
using System.Collections.Generic;
using System.ServiceProcess;

namespace DllSystemMan
{
    public partial class SystemMan : BaseMan
    {
        /// <summary>
        /// Dispatches one response by m_nCommand, either to a Res_ handler or to OnResponseEx,
        /// which passes it back toward the requestor. If a handler throws, the exception is logged.
        /// The method then returns nResult as last set, which is ERR_SUCCESS when the throw came
        /// from the handler call itself.
        /// </summary>
        public int Response(RequestObj ResObj)
        {
            int nResult = ERR_TYPE.ERR_SUCCESS;
            try
            {
                switch (ResObj.m_nCommand)
                {
                    // Device and camera connect responses share one handler.
                    case REQ_TYPE.RQ_DEV_CONNECT:
                    case REQ_TYPE.RQ_CAMERA_CONNECT:
                        nResult = Res_DeviceConnect(ResObj);
                        break;
                    case REQ_TYPE.RQ_DEV_DISCONNECT:
                        nResult = Res_DeviceDisConnect(ResObj);
                        break;
                    // A record-restart response returns success at once. It is not handed to any
                    // handler and is not passed back to a requestor.
                    case REQ_TYPE.RQ_DEV_RECORD_RESTART:
                        return ERR_TYPE.ERR_SUCCESS;
                    case REQ_TYPE.RQ_DEV_RECORD_START:
                    case REQ_TYPE.RQ_DEV_RECORD_STOP:
                        nResult = Res_DeviceRecord(ResObj);
                        break;
                    case REQ_TYPE.RQ_OBJECT_ADD:
                        nResult = Res_AddObject(ResObj);
                        break;
                    case REQ_TYPE.RQ_OBJECT_CONTROL:
                        // Only the device or NVR disconnect sub-commands and camera delete are
                        // handled. Any other sub-command leaves nResult at ERR_SUCCESS, and the
                        // response is not routed anywhere.
                        if (ResObj.m_nSubCommand == SUB_REQ_TYPE.RQ_SUB_CONTROL_DEV_DISCONNECT || ResObj.m_nSubCommand == SUB_REQ_TYPE.RQ_SUB_CONTROL_NVR_DISCONNECT)
                        {
                            nResult = Res_DeviceDisConnect(ResObj);
                        }
                        else if (ResObj.m_nSubCommand == SUB_REQ_TYPE.RQ_SUB_CONTROL_CAMERA_DELETE)
                        {
                            nResult = Res_CameraDelete(ResObj);
                        }
                        break;
                    case REQ_TYPE.RQ_OBJECT_UPDATE:
                        nResult = Res_UpdateObject(ResObj);
                        break;
                    case REQ_TYPE.RQ_OBJECT_GET:
                        nResult = Res_GetObject(ResObj);
                        break;
                    case REQ_TYPE.RQ_ANALYTICS_OPERATION:
                        nResult = this.OnResponseEx(ResObj);
                        break;
                    // These responses need no local work and go straight back through the
                    // requestor stack.
                    case REQ_TYPE.RQ_UPDATE_REALM_INFO:
                    case REQ_TYPE.RQ_LICENSE_INFO:
                    case REQ_TYPE.RQ_STORAGE_LIST_GET:
                    case REQ_TYPE.RQ_STORAGE_LIST_UPDATE:
                    case REQ_TYPE.RQ_PATROL_LIST_GET:
                        nResult = this.OnResponseEx(ResObj);
                        break;
                    case REQ_TYPE.RQ_TALK_ACTION:
                        return Res_TalkAction(ResObj);
                    case REQ_TYPE.RQ_MEDIA_TALK:
                        // An m_nParam of 1 selects talk control. Otherwise status handling runs
                        // only while a requestor is still on the stack. With an empty stack the
                        // case breaks and success is returned.
                        if (ResObj.m_nParam == 1)
                        {
                            return Res_MediaTalkControl(ResObj);
                        }
                        else if (ResObj.PeekLastManType() != MAN_TYPE.MAN_TYPE_UNKNOWN)
                        {
                            return Res_MediaTalkStatus(ResObj);
                        }
                        break;
                    case REQ_TYPE.RQ_MEDIA_FIND_RECORD:
                        // The cases from here to the PTZ and alarm-out handlers return the handler
                        // result directly. A throw still reaches the catch and returns nResult.
                        return this.OnResponseEx(ResObj);
                    case REQ_TYPE.RQ_TIMERECORD_SEARCH:
                        return Res_SearchTimeRecord(ResObj);
                    case REQ_TYPE.RQ_PTZ:
                        return Res_PtzControl(ResObj);
                    case REQ_TYPE.RQ_ALARM_OUT_CTRL:
                        return Res_AlarmOutCtrl(ResObj);
                    case REQ_TYPE.RQ_EVALUATE_HIGH_LIGHTING:
                        {
                            // The command is rewritten to RQ_ANALYTICS_OPERATION on the response
                            // object before it is sent to the RTSP client manager. The result of
                            // that Request is not kept, so nResult stays ERR_SUCCESS.
                            ResObj.m_nCommand = REQ_TYPE.RQ_ANALYTICS_OPERATION;
                            _rtspClientMan.Request(ref ResObj);
                            break;
                        }
                    case REQ_TYPE.RQ_DEV_SIMPLE_CONNECT:
                        nResult = Res_CameraConnect(ResObj);
                        break;
                    case REQ_TYPE.RQ_DEV_SIMPLE_DISCONNECT:
                        nResult = Res_CameraDisconnect(ResObj);
                        break;
                    case REQ_TYPE.RQ_GET_SNMP_INFO:
                        nResult = Res_GetSnmp(ResObj);
                        break;
                    case REQ_TYPE.RQ_MEDIASERVER_CONFIG:
                        nResult = Res_MediaServerConfig(ResObj);
                        break;
                    // Record search and machine-gun task responses are not handled locally and are
                    // returned to their requestor unchanged.
                    case REQ_TYPE.RQ_MEDIA_SEARCH_RECORD:
                    case REQ_TYPE.RQ_MEDIA_SEARCH_RECORD_RESULT:
                    case REQ_TYPE.RQ_MACHINEGUN_TASK_ADD:
                    case REQ_TYPE.RQ_MACHINEGUN_TASK_UPDATE:
                    case REQ_TYPE.RQ_MACHINEGUN_TASK_DELETE:
                    case REQ_TYPE.RQ_MACHINEGUN_TASK_MODIFY_STATE:
                    case REQ_TYPE.RQ_MACHINEGUN_TASK_MODIFY_REMOTE_STATE:
                    case REQ_TYPE.RQ_MACHINEGUN_TASK_STATE_LIST:
                    case REQ_TYPE.RQ_MACHINEGUN_TASK_NEXT_CHANNEL:
                        nResult = this.OnResponseEx(ResObj);
                        break;
                    case REQ_TYPE.RQ_SETUP_CONFIGURE_IMPORT:
                        nResult = Res_ConfigImport(ResObj);
                        break;
                    case REQ_TYPE.RQ_DDNS_REGISTER:
                        nResult = Res_DdnsRegister(ResObj);
                        break;
                    case REQ_TYPE.RQ_MULTIPLE_PASSWORD:
                        nResult = Res_SetMultiPassword(ResObj);
                        break;
                    case REQ_TYPE.RQ_SETUP_INITIALIZE:
                        nResult = Res_ConfigInitialize(ResObj);
                        break;
                    default:
                        // Any command not listed above is passed back to its requestor.
                        nResult = this.OnResponseEx(ResObj);
                        break;
                }
            }
            catch (Exception e)
            {
                log.exception(e);
            }
            return nResult;
        }

        /// <summary>
        /// Entry point through which other managers deliver responses. Media-server status, setup
        /// initialize, configure-import callbacks and upgrade version checks run synchronously
        /// through Response. All other responses are queued. The return is ERR_SUCCESS in every
        /// case, whatever the handler returns.
        /// </summary>
        public override int OnResponse(RequestObj ResObj)
        {
            if (ResObj.m_nCommand == REQ_TYPE.RQ_MEDIASERVER_STATUS || ResObj.m_nCommand == REQ_TYPE.RQ_SETUP_INITIALIZE || ((ResObj.m_nCommand == REQ_TYPE.RQ_SETUP_CONFIGURE_IMPORT && ResObj.m_nSubCommand == SUB_REQ_TYPE.RQ_CALLBACK) || (ResObj.m_nCommand == REQ_TYPE.RQ_UPGRADE_CHECK_VERIOSN || ResObj.m_nCommand == REQ_TYPE.RQ_UPGRADE_CHECK_VERIOSN)))
            {
                Response(ResObj);
            }
            else
            {
                // The queue object itself is the lock, so any code that dequeues from
                // _recvDataQueue has to take the same lock to avoid racing with this enqueue.
                lock (_recvDataQueue)
                {
                    _recvDataQueue.Enqueue(new RecvData(RECV_DATA_TYPE.RESPONSE, ResObj));
                }
            }
            return ERR_TYPE.ERR_SUCCESS;
        }

        /// <summary>
        /// Handles one event in two passes. The first switch only writes a log line, whose shape
        /// depends on the command. The second switch decides where the event goes. A throw in
        /// either pass is logged, and the method returns ERR_SUCCESS, so the event then goes no
        /// further.
        /// </summary>
        private int Event(EventObj EvtObj)
        {
            IManInputSink inputSink = null;
            try
            {
                switch (EvtObj.m_nCommand)
                {
                    // Configuration, port and SNMP events log their event context but no result
                    // code.
                    case EVENT_TYPE.EVT_DEV_CONFIG:
                    case EVENT_TYPE.EVT_PORT_INFO:
                    case EVENT_TYPE.EVT_NVR_SNMP_INFO:
                    case EVENT_TYPE.EVT_DVR_SNMP_INFO:
                        {
                            log.infof("[EVT2] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4}) EventContext({5})",
                                EvtObj.m_nCommand,
                                EvtObj.m_nSubCommand,
                                EvtObj.m_Uuid,
                                EvtObj.m_nParam,
                                EvtObj.m_tEvent.ToLocalTime(),
                                EvtObj.m_nEventContext
                                );
                            break;
                        }
                    case EVENT_TYPE.EVT_LICENSE_PLATE_INFO:
                        {
                            string msg = string.Format("[EVT2] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4})",
                                EvtObj.m_nCommand,
                                EvtObj.m_nSubCommand,
                                EvtObj.m_Uuid,
                                EvtObj.m_nParam,
                                EvtObj.m_tEvent.ToLocalTime()
                                );
                            // Only the first data element is examined. Plate and direction are
                            // appended only when that element is a LicensePlateInfo. An empty
                            // m_lstData makes the index throw; the outer catch logs the throw and
                            // the event is not dispatched.
                            LicensePlateInfo info = EvtObj.m_lstData[0] as LicensePlateInfo;
                            if (info != null)
                            {
                                msg += string.Format(", LicensePlate({0}) Dir({1})", info.LicensePlate, EvtObj.GetEventParam(EVENT_PARAM_KEY.EV_DIR));
                            }
                            log.infof(msg);
                            break;
                        }
                    case EVENT_TYPE.EVT_RTSP_KEEP_ALIVE:
                        {
                            RtspSessionKeyInfo rtspSessionKeyInfo = EvtObj.m_lstData[0] as RtspSessionKeyInfo;
                            string keyList = "";
                            // Joins the session keys with commas. For keys 10, 20 and 30, the loop
                            // writes "10", then ",20", then ",30", giving "10,20,30". The check
                            // against Count - 1 keeps a trailing comma off.
                            for (int i = 0; i < rtspSessionKeyInfo.SessionKeyList.Count; i++)
                            {
                                keyList += string.Format("{0}", rtspSessionKeyInfo.SessionKeyList[i]);
                                if (i < rtspSessionKeyInfo.SessionKeyList.Count - 1)
                                {
                                    keyList += ",";
                                }
                            }
                            log.infof(
                                "[EVT2] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4}) EventContext({5}) SessionKey({6})",
                                EvtObj.m_nCommand,
                                EvtObj.m_nSubCommand,
                                EvtObj.m_Uuid,
                                EvtObj.m_nParam,
                                EvtObj.m_tEvent.ToLocalTime(),
                                EvtObj.m_nEventContext,
                                keyList
                            );
                            break;
                        }
                    case EVENT_TYPE.EVT_RTSP_CALLBACK_CONTROL:
                        // CALLBACK LOG
                        log.infof(
                            "[EVT2] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4}) EventContext({5}) EventName({6})",
                            EvtObj.m_nCommand,
                            EvtObj.m_nSubCommand,
                            EvtObj.m_Uuid,
                            EvtObj.m_nParam,
                            EvtObj.m_tEvent.ToLocalTime(),
                            EvtObj.m_nEventContext,
                            EvtObj.EventName
                        );
                        break;
                    // 이벤트 로그 남기지 않음
                    case EVENT_TYPE.EVT_DEV_MANUAL_CONNECT:
                    case EVENT_TYPE.EVT_UPDATE_FS_DEVICE:
                    case EVENT_TYPE.EVT_RTSP_AV_INFO:
                    case EVENT_TYPE.EVT_RTSP_MOTION_DETECT:
                    case EVENT_TYPE.EVT_RTSP_SOURCE_LOSS:
                    case EVENT_TYPE.EVT_RTSP_SOURCE_RECOVERY:
                    case EVENT_TYPE.EVT_RTSP_IV_DETECT:
                    case EVENT_TYPE.EVT_RTSP_AUDIO_DETECT:
                    case EVENT_TYPE.EVT_RTSP_FOG_DETECT:
                    case EVENT_TYPE.EVT_RTSP_AUDIO_ANALYTICS_OCCUR:
                    case EVENT_TYPE.EVT_APP_TOP:
                    case EVENT_TYPE.EVT_RTSP_APP_TOP:
                        {
                            break;
                        }
                    default:
                        // An HSM status event logs one line per camera instead of the generic
                        // line. Only the combination of EVT_HSM_INFO with EVT_SUB_HSM_STATUS takes
                        // this branch.
                        if (EvtObj.m_nCommand == EVENT_TYPE.EVT_HSM_INFO && EvtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_SUB_HSM_STATUS)
                        {
                            // The DataType test runs before the Unit cast, and && short-circuits,
                            // so non-unit objects are never cast. FindAll returns an empty list
                            // rather than null when nothing matches.
                            List<BaseObject> cameraList = EvtObj.m_lstData.FindAll((BaseObject obj) => { return obj.DataType == BaseObject.ObjectType.OBJECT_UNIT && ((Unit)obj).ChannelType == UNIT_CHANNEL_TYPE.UNIT_VIDEO; });
                            if (cameraList == null || cameraList.Count == 0)
                            {
                                log.errorf("[EVT2] CMD({0}/{1}) Uuid({2}) Type({3}) Type not match", EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_lstData[0].Uuid, EvtObj.m_lstData[0].TypeName);
                            }
                            else
                            {
                                string msg = string.Format("[EVT2] [CMD({0}/{1}),PARAM({2}),RES_CODE({3})] : TIME({4}) EventContext({5}) ",
                                    EvtObj.m_nCommand,
                                    EvtObj.m_nSubCommand,
                                    EvtObj.m_nParam,
                                    EvtObj.m_nResCode,
                                    EvtObj.m_tEvent.ToLocalTime(),
                                    EvtObj.m_nEventContext);
                                foreach (BaseObject item in cameraList)
                                {
                                    // Video units that are not Camera instances add nothing to the
                                    // message.
                                    Camera camera = item as Camera;
                                    if (camera != null)
                                    {
                                        msg += string.Format("\n\tUuid({0}) Name({1}) Status({2}) ParkedVehicleCount({3}) ParkedVehicleMax({4})", camera.Uuid, camera.Name, camera.Status, camera.ParkedVehicleCount, camera.ParkedVehicleMax);
                                    }
                                }
                                log.info(msg);
                            }
                        }
                        else
                        {
                            // Every other event is logged with the channel name when its uuid
                            // resolves to a unit, and without a name otherwise. NameExt is always
                            // written as an empty string.
                            Unit unit = Units.inst().GetChannel(EvtObj.m_Uuid);
                            if (unit == null)
                            {
                                log.infof("[EVT2] [CMD({0}/{1}),UUID({2}),PARAM({3}),RES_CODE({4})] : TIME({5}) EventContext({6})",
                               EvtObj.m_nCommand,
                               EvtObj.m_nSubCommand,
                               EvtObj.m_Uuid,
                               EvtObj.m_nParam,
                               EvtObj.m_nResCode,
                               EvtObj.m_tEvent.ToLocalTime(),
                               EvtObj.m_nEventContext
                               );
                            }
                            else
                            {
                                log.infof("[EVT2] [CMD({0}/{1}),UUID({2}),PARAM({3}),Name({4}),NameExt({5}),RES_CODE({6})] : TIME({7}) EventContext({8})",
                                EvtObj.m_nCommand,
                                EvtObj.m_nSubCommand,
                                EvtObj.m_Uuid,
                                EvtObj.m_nParam,
                                unit.Name,
                                "",
                                EvtObj.m_nResCode,
                                EvtObj.m_tEvent.ToLocalTime(),
                                EvtObj.m_nEventContext
                                );
                            }
                        }
                        break;
                }
                // Dispatch pass. The logging pass above has no effect on which branch is taken
                // here.
                switch (EvtObj.m_nCommand)
                {
                    case EVENT_TYPE.EVT_HSM_INFO:
                        // Every EVT_HSM_INFO event, including the status sub-command logged above,
                        // goes to Evt_UpdateObject.
                        return Evt_UpdateObject(EvtObj);
                    case EVENT_TYPE.EVT_DEV_CONNECT:
                        return Evt_DeviceConnect(EvtObj);
                    case EVENT_TYPE.EVT_DEV_DISCONNECT:
                        return Evt_DeviceDisConnect(EvtObj);
                    case EVENT_TYPE.EVT_DEV_MANUAL_CONNECT:
                    case EVENT_TYPE.EVT_DEV_MANUAL_DISCONNECT:
                    case EVENT_TYPE.EVT_DEV_DISCONNECT_RTSP_MEMBER:
                        // Manual connect and disconnect events, and RTSP member disconnects, go
                        // straight to the RTSP manager's sink if one is registered. Success is
                        // returned even when no sink is found.
                        if ((inputSink = GetInputSink(MAN_TYPE.MAN_TYPE_RTSP)) != null)
                        {
                            inputSink.OnEvent(EvtObj);
                        }
                        return ERR_TYPE.ERR_SUCCESS;
                    case EVENT_TYPE.EVT_DEV_CONTROL:
                        // Success is returned regardless of what the notification does.
                        NotifyEventWithoutOwner(EvtObj, MAN_TYPE.MAN_TYPE_UNKNOWN, MAN_TYPE.MAN_TYPE_UNKNOWN);
                        return ERR_TYPE.ERR_SUCCESS;
                    case EVENT_TYPE.EVT_DEV_RECORD_STOP_IN_SCHEDULE:
                    case EVENT_TYPE.EVT_DEV_RECORD_START_IN_SCHEDULE:
                        return Evt_DeviceRecord(EvtObj);
                    case EVENT_TYPE.EVT_MGR_RECONNECT:
                        // The list given to OnEventEx names one manager type: RTSP here, DEV in
                        // other branches. How that list directs delivery is decided inside
                        // OnEventEx.
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_RTSP });
                    case EVENT_TYPE.EVT_RTSP_DEFOCUSED:
                        return Evt_Defocused(EvtObj);
                    case EVENT_TYPE.EVT_RTSP_MOTION_DETECT:
                        return Evt_MotionDetect(EvtObj);
                    case EVENT_TYPE.EVT_RTSP_AUDIO_DETECT:
                        return Evt_AudioDetect(EvtObj);
                    case EVENT_TYPE.EVT_RTSP_SOURCE_LOSS:
                    case EVENT_TYPE.EVT_RTSP_SOURCE_RECOVERY:
                        return Evt_VideoLoss(EvtObj);
                    case EVENT_TYPE.EVT_UPDATE_FS_DEVICE:
                        // File-system device updates are accepted without any further routing.
                        return ERR_TYPE.ERR_SUCCESS;
                    case EVENT_TYPE.EVT_RTSP_IV_DETECT:
                        return Evt_IVDetect(EvtObj);
                    case EVENT_TYPE.EVT_RTSP_AUDIO_ANALYTICS_OCCUR:
                        return Evt_AudioAnalyticsOccur(EvtObj);
                    case EVENT_TYPE.EVT_RTSP_FOG_DETECT:
                        return Evt_FogDetect(EvtObj);
                    case EVENT_TYPE.EVT_ALARM_REQUEST:
                    case EVENT_TYPE.EVT_ALARM_RESET:
                        return Evt_AlarmOut(EvtObj);
                    case EVENT_TYPE.EVT_RTSP_APP_TOP:
                        return Evt_ParkingDetection(EvtObj);
                    case EVENT_TYPE.EVT_HSM_NOTIFY:
                        return Evt_MediaCovert(EvtObj);
                    case EVENT_TYPE.EVT_DB_ARCHIVE_CAMEROFF:
                        return Evt_CameraOff(EvtObj);
                    case EVENT_TYPE.EVT_DB_ARCHIVE_INSERT:
                    case EVENT_TYPE.EVT_DB_ARCHIVE_STATUS_CHANGE:
                    case EVENT_TYPE.EVT_DB_ARCHIVE_SYNC_COMPLETE:
                    case EVENT_TYPE.EVT_DB_ARCHIVE_DELETE_COMPLETE:
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_RTSP });
                    case EVENT_TYPE.EVT_DB_HOT_PLUG_INIT_CAMERA:
                        return Evt_MediaServerConfig(EvtObj);
                    case EVENT_TYPE.EVT_RTSP_AV_INFO:
                    case EVENT_TYPE.EVT_DEV_CONFIG:
                    case EVENT_TYPE.EVT_DEV_WEBCLIENT_CONFIG_AFTER_REBOOT:
                    case EVENT_TYPE.EVT_DEV_VIRTUAL_DEVICE_MODIFIED:
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_DEV });
                    case EVENT_TYPE.EVT_PORT_INFO:
                        return Evt_MonitoringInfo(EvtObj);
                    case EVENT_TYPE.EVT_NVR_SNMP_INFO:
                        return Evt_NvrSnmpInfo(EvtObj);
                    case EVENT_TYPE.EVT_DVR_SNMP_INFO:
                        return Evt_DvrSnmpInfo(EvtObj);
                    case EVENT_TYPE.EVT_DB_OBJECT_DELETE:
                        // Before a delete is forwarded, every deleted video unit is dropped from
                        // _audioCaptureList by uuid. Objects that are not units, and non-video
                        // units, are left alone.
                        foreach (BaseObject obj in EvtObj.m_lstData)
                        {
                            Unit unit = obj as Unit;
                            if (unit != null && unit.ChannelType == UNIT_CHANNEL_TYPE.UNIT_VIDEO)
                            {
                                log.infof("Camera({0}) Disconnected! Clear Audio Capture List", unit.Uuid);
                                _audioCaptureList.Remove(unit.Uuid);
                            }
                        }
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_DEV });
                    case EVENT_TYPE.EVT_DB_OBJECT_INSERT:
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_DEV });
                    case EVENT_TYPE.EVT_APP_TOP_PARKING_AREA_STATUS:
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_DEV });
                    case EVENT_TYPE.EVT_APP_TOP_LICENSE_PLATE_INFO:
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_RTSP });
                    case EVENT_TYPE.EVT_DEV_CONNECTED_ACCOUNT:
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_DEV });
                    case EVENT_TYPE.EVT_LICENSE_PLATE_INFO:
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_DEV });
                    case EVENT_TYPE.EVT_MACHINEGUN_TASK_VERIFY_REQUEST:
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_DEV });
                    case EVENT_TYPE.EVT_RTSP_KEEP_ALIVE:
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_RTSP });
                    case EVENT_TYPE.EVT_RTSP_CALLBACK_CONTROL:
                        return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MAN_TYPE_DEV });
                    default:
                        // Events not listed here go to OnEventEx with no manager list.
                        return OnEventEx(EvtObj);
                }
            }
            catch (Exception e)
            {
                log.exception(e);
            }
            return ERR_TYPE.ERR_SUCCESS;
        }
        /// <summary>
        /// Entry point for events from other managers. Manual connect and disconnect, RTSP member
        /// disconnect and the raw command value 5640 run through Event immediately. Everything else
        /// is queued as an EVENT item. The result of Event is discarded and ERR_SUCCESS is
        /// returned.
        /// </summary>
        public override int OnEvent(EventObj EvtObj)
        {
            if (EvtObj.m_nCommand == EVENT_TYPE.EVT_DEV_MANUAL_CONNECT
                || (int)EvtObj.m_nCommand ==5640
                || EvtObj.m_nCommand == EVENT_TYPE.EVT_DEV_MANUAL_DISCONNECT
                || EvtObj.m_nCommand == EVENT_TYPE.EVT_DEV_DISCONNECT_RTSP_MEMBER
                )
            {
                Event(EvtObj);
            }
            else
            {
                lock (_recvDataQueue)
                {
                    _recvDataQueue.Enqueue(new RecvData(RECV_DATA_TYPE.EVENT, EvtObj));
                }
            }
            return ERR_TYPE.ERR_SUCCESS;
        }

        /// <summary>
        /// Media frames are not used by this manager and are acknowledged with success.
        /// </summary>
        public override int OnMedia(MEDIA MedObj)
        {
            return ERR_TYPE.ERR_SUCCESS;
        }

        /// <summary>
        /// Forwards a request to the manager of type nDestManType. A request with no requestor on
        /// its stack started here, so only that case is logged. When no input is registered for the
        /// destination, ERR_FAIL is returned.
        /// </summary>
        public override int RequestEx(ref RequestObj ReqObj, MAN_TYPE nDestManType)
        {
            IManInput inputMan = null;
            if (ReqObj.PeekLastManType() == MAN_TYPE.MAN_TYPE_UNKNOWN)
            {
                DisplayRequestLog(ReqObj);
            }

            if ((inputMan = GetInput(nDestManType)) == null)
            {
                return ERR_TYPE.ERR_FAIL;
            }
            // The push follows the lookup, so a failed lookup leaves the requestor stack
            // unchanged. This pushed type is what OnResponseEx pops to route the answer back to
            // this manager.
            ReqObj.PushRequestor(m_nManType);
            return inputMan.Request(ref ReqObj);
        }

        /// <summary>
        /// Returns a response to whoever asked for it. A funcOnResponse callback takes priority,
        /// and in that case the requestor stack is not touched. Otherwise the last requestor is
        /// popped and that manager's sink receives the response. A throw is logged and gives
        /// ERR_FAIL.
        /// </summary>
        public override int OnResponseEx(RequestObj ResObj)
        {
            MAN_TYPE requestor = MAN_TYPE.MAN_TYPE_UNKNOWN;
            IManInputSink inputSink = null;
            try
            {
                if (ResObj.funcOnResponse != null)
                {
                    DisplayResponseLog(ResObj);
                    return ResObj.funcOnResponse(ResObj);
                }
                else
                {
                    DisplayResponseLog(ResObj);
                    // A pop result below ERR_SUCCESS means no requestor could be taken, so nobody
                    // is left to answer. That yields ERR_WARNING rather than a failure.
                    if (ResObj.PopRequestor(ref requestor) < ERR_TYPE.ERR_SUCCESS)
                    {
                        return ERR_TYPE.ERR_WARNING;
                    }
                    // A requestor type with no registered sink gives ERR_FAIL, and the popped
                    // entry is not restored.
                    if ((inputSink = GetInputSink(requestor)) == null)
                    {
                        return ERR_TYPE.ERR_FAIL;
                    }
                    return inputSink.OnResponse(ResObj);
                }
            }
            catch (Exception e)
            {
                log.exception(e);
                return ERR_TYPE.ERR_FAIL;
            }
        }

        private void AC_OnResponse(IAsyncResult ar)
        {
            // Casts the asynchronous call's state back to the RequestObj it was started with; a
            // state of another type makes the cast throw.
            RequestObj reqObj = (RequestObj)ar.AsyncState;
        }
    }
}
