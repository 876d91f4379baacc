/*
 * Acts as the request hub for the record-system manager. Initialize sets the manager type and
 * stopped status, reads the INI configuration, builds the auth, media and history helpers,
 * registers monitor and database inputs, and arms a status-check timer. Requests come in through
 * Request, which assigns a sequence ID when missing, logs the request and dispatches it by
 * command. Many commands are forwarded to the database module through RequestEx, and the rest go
 * to Req_ handlers defined elsewhere in the class. ServiceStart and ServiceStop switch the status
 * and message thread, then issue the matching start or stop request. Release undoes Initialize,
 * stopping the timer first.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using Library.Logger;
using System;
using System.Threading;

namespace Services.SystemService
{
    public partial class SystemService : BaseMan
    {
        public CallbackEvent OnCallbackEvent;

        /// <summary>
        /// Invoked synchronously from Request for SEARCH_SOD before the response is sent; if it is
        /// left null, that step is skipped.
        /// </summary>
        public CallbackRequest OnCallbackRequest;

        private DataCenter dataCenter;
        private MediaProvider mediaProvider;
        private DeviceAuthStatus deviceAuthStatus;
        private ControlHistory controlHistory;
        /// <summary>
        /// Set true in Initialize and cleared at the start of Release, before the timer is
        /// disposed.
        /// </summary>
        private bool IsCheckStatus;
        /// <summary>
        /// Created in Initialize and disposed in Release with a wait handle, so teardown can block
        /// until its callback has finished.
        /// </summary>
        private Timer mediaCheckTimer;

        public SystemService(DataCenter center)
        {
            Initialize(center);
        }

        public void Initialize(DataCenter center)
        {
            m_nManType = MAN_TYPE.RECORDSYSTEM_MAN;
            m_nStatus = SERVICE_STATUS.STATUS_STOPPED;

            INI_VALUE.ReadIniConfig();

            dataCenter = center;
            
            deviceAuthStatus = new DeviceAuthStatus();
            mediaProvider = new MediaProvider(this, dataCenter);
            controlHistory = new ControlHistory();

            // Registers one input for the monitor module and one for the database module; the
            // MAN_TYPE values passed to RequestEx below name the same module types.
            AddInput(new ISystemInput(this, MAN_TYPE.MON_MODULE));
            AddInput(new ISystemInput(this, MAN_TYPE.DB_MODULE));

            IsCheckStatus = true;
            // A due time of 15000 ms with a period of 0 makes the timer fire once, about 15
            // seconds after construction, with this instance as state; periodic signaling stays
            // disabled unless Change is called.
            mediaCheckTimer = new Timer(new TimerCallback(OnTimer_CheckStatus), this, 15000, 0);
        }

        public void Release()
        {
            IsCheckStatus = false;
            if (mediaCheckTimer != null)
            {
                // Dispose(WaitHandle) signals the handle only after any callback already queued
                // has completed, so WaitOne blocks until the status check has finished. Only after
                // that are the message thread and shared objects torn down.
                AutoResetEvent waitHandle = new AutoResetEvent(false);
                mediaCheckTimer.Dispose(waitHandle);
                waitHandle.WaitOne();
                waitHandle.Close();
            }

            // The message thread is stopped before the media provider is released and the data
            // center cleared.
            StopMsgThread();

            mediaProvider.Release();
            dataCenter.Clear();

            deviceAuthStatus.ClearAllAuthAgent();
            controlHistory.ClearAllHistAgent();

            // Inputs added in Initialize and sinks added by AcceptInput are dropped last.
            ClearInput();
            ClearInputSink();
        }

        public override int ServiceStart()
        {
            // Status becomes running before the message thread starts and is set again afterwards.
            // The start request then goes straight to Req_ServiceStart, which skips the
            // sequence-ID assignment and logging done in Request.
            m_nStatus = SERVICE_STATUS.STATUS_RUNNING;
            StartMsgThread();
            m_nStatus = SERVICE_STATUS.STATUS_RUNNING;

            Req_ServiceStart(new RequestObj(REQ_TYPE.SERVICE_START));
            return 0;
        }

        public override int ServiceStop()
        {
            // Stopped status and thread shutdown come before Req_ServiceStop, so the stop request
            // is handled after the message thread has ended; like ServiceStart, it skips Request.
            m_nStatus = SERVICE_STATUS.STATUS_STOPPED;
            StopMsgThread();

            Req_ServiceStop(new RequestObj(REQ_TYPE.SERVICE_STOP));
            return 0;
        }

        public override int AcceptInput(IManInput Input)
        {
            // Each accepted input gets its own view sink keyed by the input's manager type. The
            // sink is added to the sink list before AcceptInput connects it, and the method always
            // returns 0.
            IManInputSink pInputSink = new IViewInputSink(this, Input.ManType);
            
            AddInputSink(pInputSink);               // Input Manager에게 Input을 요청할 Sink Add
            pInputSink.AcceptInput(Input);          // Input Client를 생성해 OnConnect

            return 0;
        }

        // Service Manager에게 요청을 합니다.
        public override int Request(ref RequestObj ReqObj)
        {
            // A zero sequence ID means unassigned. A request arriving with 0 takes GetNextSeqID's
            // value, while a nonzero caller-supplied ID is kept, and the ref parameter lets the
            // caller see the assigned ID.
            if (ReqObj.m_nSeqID == 0)
                ReqObj.m_nSeqID = GetNextSeqID();

            DisplayRequestLog(ReqObj);

            // Each case returns the result of its handler or of RequestEx. Commands with no case
            // reach the RES_CODE.NONE return at the end.
            switch (ReqObj.m_nCommand)
            {
                case REQ_TYPE.SERVICE_START:
                    return Req_ServiceStart(ReqObj);
                case REQ_TYPE.SERVICE_STOP:
                    return Req_ServiceStop(ReqObj);
                case REQ_TYPE.AUTH_LOGIN:
                    return Req_LogIn(ReqObj);
                case REQ_TYPE.AUTH_LOGOUT:
                    return Req_Logout(ReqObj);
                case REQ_TYPE.GET_OBJECT_BY_UUID:
                    return Req_GetObject(ref ReqObj);
                case REQ_TYPE.DEV_CONNECT:
                    return Req_DeviceConnect(ReqObj);
                case REQ_TYPE.DEV_DISCONNECT:
                    return Req_DeviceDisConnect(ReqObj);
                case REQ_TYPE.DEV_RECORD:
                    return Req_DeviceRecord(ReqObj);
                case REQ_TYPE.DEV_PTZ:
                case REQ_TYPE.REQ_GET:      // 025 ptzconfig.cgi preset list (a PtzCtrl for the gateway)
                    return Req_PtzControl(ref ReqObj);
                case REQ_TYPE.GET:          // 025 security.cgi authority set (SUB_REQ_TYPE.USER_GROUP)
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.RequestImageCameraControl:
                case REQ_TYPE.RequestImageFocusControl:
                    return Req_ImageCameraControl(ref ReqObj);
                case REQ_TYPE.MEDIA_OPEN:
                    return Req_MediaOpen(ref ReqObj);
                case REQ_TYPE.MEDIA_CLOSE:
                    return Req_MediaClose(ReqObj);
                case REQ_TYPE.MEDIA_CONTROL:
                    return Req_MediaControl(ReqObj);
                case REQ_TYPE.MEDIA_TALK:
                    return Req_MediaTalk(ReqObj);
                case REQ_TYPE.SEARCH_AUTHORITY:
                    return Req_SearchAuthority(ref ReqObj);
                case REQ_TYPE.SEARCH_TIMERECORD:
                // 원격 접속 시 에러 [S]
                    {
                        logger.Debug($"[REQ] SystemService.Request() Request SEARCH_TIMERECORD");
                        // The stream type in the SearchTime payload picks the path: backup
                        // searches go to the database module, remote-backup searches to
                        // Req_GetTimeRecordRemote, and any other stream type to
                        // Req_SearchTimeRecord.
                        STREAM_TYPE streamType = (ReqObj.m_lstData[0] as SearchTime).m_nStreamType;
                        if (streamType == STREAM_TYPE.STREAM_BACKUP)
                        {
                            return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                        }
                        else if (streamType == STREAM_TYPE.STREAM_REMOTE_BACKUP)
                        {
                            return Req_GetTimeRecordRemote(ref ReqObj);
                        }
                        else
                        {
                            return Req_SearchTimeRecord(ref ReqObj);
                        }
                    }
                // 원격 접속 시 에러 [E]
                case REQ_TYPE.SEARCH_OBJECT_LIST:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.SEARCH_OVERLAP:
                    return Req_SearchOverlapTrack(ref ReqObj);
                case REQ_TYPE.SEARCH_OBJECT_IMAGE:
                case REQ_TYPE.SEARCH_OBJECT_TRACK:
                case REQ_TYPE.SEARCH_ALARM:
                case REQ_TYPE.SEARCH_LOG:
                case REQ_TYPE.SEARCH_TIMEMARK:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);

            // 이벤트 리스트 검색 요청 처리[S]
                case REQ_TYPE.SEARCH_EVENT:
                    {
                        logger.Debug($"[REQ] SystemService.Request() Request REQ_TYPE.SEARCH_EVENT");
                        STREAM_TYPE streamType = 0;
                        // Any exception while reading the payload, such as an empty m_lstData, a
                        // null item or an item that is not a SearchEvent, is logged and treated as
                        // STREAM_BACKUP. Such a request still goes to the database module.
                        try
                        {
                            streamType = ((SearchEvent)ReqObj.m_lstData[0]).m_lStreamTtype;
                        }
                        catch (Exception ex)
                        {
                            logger.Debug($"SearchEvent is Null");
                            streamType = STREAM_TYPE.STREAM_BACKUP;
                        }

                        if (streamType == STREAM_TYPE.STREAM_BACKUP)
                        {
                            return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                        }
                        else if (streamType == STREAM_TYPE.STREAM_REMOTE_BACKUP)
                        {
                            return SearchEventRemote(ref ReqObj);
                        }
                        // Stream types other than backup and remote backup are neither forwarded
                        // nor answered here; the request's existing result code is returned
                        // unchanged.
                        return (int)ReqObj.m_nResCode;
                        
                    }
                case REQ_TYPE.SEARCH_LPR:
                    {
                        logger.Debug($"[REQ] SystemService.Request() Request REQ_TYPE.SEARCH_LPR");
                        return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                    }
            // 이벤트 리스트 검색 요청 처리[E]
                case REQ_TYPE.SEARCH_EVENTTABLE:
                    return Req_EventTable(ref ReqObj);
                case REQ_TYPE.SEARCH_VMD:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);

            // 검색 요청 처리[S]
                case REQ_TYPE.SEARCH_AI:
                    SearchAI aISearchObject = ReqObj.m_lstData[0] as SearchAI;
                    // Status is a flag set, and masking with Connect tests only that bit. For
                    // example, a channel whose status lacks the Connect bit gives 0 after the
                    // mask, so the request is answered at once with AI_SERVER_CONNECT_ERROR
                    // through OnResponseEx and never reaches the database module.
                    if ((dataCenter.GetChannel(aISearchObject.Uuid).Status & CHANNEL_STATUS.Connect) != CHANNEL_STATUS.Connect)
                    {
                        ReqObj.m_nResCode = RES_CODE.AI_SERVER_CONNECT_ERROR;
                        return OnResponseEx(ReqObj);
                    }
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.SEARCH_BEST_SHOT:
                    SearchBestShot aIBestShotObject = ReqObj.m_lstData[0] as SearchBestShot;
                    // Same connection gate as SEARCH_AI, applied to the best-shot search's target
                    // channel.
                    if ((dataCenter.GetChannel(aIBestShotObject.Uuid).Status & CHANNEL_STATUS.Connect) != CHANNEL_STATUS.Connect)
                    {
                        ReqObj.m_nResCode = RES_CODE.AI_SERVER_CONNECT_ERROR;
                        return OnResponseEx(ReqObj);
                    }
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.VALID_SOD_LICENSE:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);                
            // 검색 요청 처리[E]
                case REQ_TYPE.SEARCH_RVD_EVENT:
                case REQ_TYPE.SEARCH_NVR_EVENT:
                case REQ_TYPE.SEARCH_ALARM_EVENT:
                case REQ_TYPE.SEARCH_NVRLOG_EVENT:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.SEARCH_VMDLOG_EVENT:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);

                case REQ_TYPE.SEARCH_IMAGE:
                case REQ_TYPE.SEARCH_OVERLAP_ITEM:
                case REQ_TYPE.SEARCH_CLIP_LIST:
                case REQ_TYPE.UPDATE_CLIP_LIST:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.ADD_LOG:
                    return InsertLog(ReqObj);

                case REQ_TYPE.GET_ALARMIN_CONFIG:
                case REQ_TYPE.GET_ALARMOUT_CONFIG:
                case REQ_TYPE.GET_VMD_CONFIG:
                case REQ_TYPE.GET_ABNORMAL_CONFIG:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.GET_MERGED_CONFIG:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.UPDATE_OBJECT:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.ALARMOUT_CTRL:
                    return Req_AlarmOutCtrl(ref ReqObj);
                case REQ_TYPE.GET_CHANNEL_STATUS:
                case REQ_TYPE.SEARCH_TIMEMAP:
                case REQ_TYPE.GET_GPS_LIST:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.SEARCH_SOD:
                    // SEARCH_SOD is the only case that does not return from inside the switch. The
                    // optional callback runs synchronously, OnResponse is sent, and break leads to
                    // the RES_CODE.NONE return below.
                    if(OnCallbackRequest != null)
                    {
                        OnCallbackRequest(ReqObj);
                    }
                    OnResponse(ReqObj);
                    break;
                case REQ_TYPE.SEARCH_SMP:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);

                // 통합 히스토리 START
                case REQ_TYPE.SEARCH_MERGE_LOG:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.GET_CHAR_IMAGE:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                case REQ_TYPE.GET_RESOLUTION:
                    return RequestEx(ref ReqObj, MAN_TYPE.DB_MODULE);
                // 통합 히스토리 END
            }

            // Reached for commands with no matching case and after SEARCH_SOD has been answered.
            return (int)RES_CODE.NONE;
        }
    }
}
