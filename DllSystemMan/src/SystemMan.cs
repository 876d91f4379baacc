/*
 * Runs the system manager: one SystemMan instance that owns worker threads, timers and an RTSP
 * client manager, and routes each incoming RequestObj to a handler or to another manager. Request
 * sends a few priority commands straight to SendRequest and reserves timed alarm-out control. It
 * queues every other request on _recvRequestQueue and returns at once. SendRequest refuses a
 * listed set of commands with NOT_SUPPORT while the license is invalid, then switches on the
 * command to a Req_ handler, the RTSP manager, or RequestEx with a target manager type, mostly
 * VIEW. ServiceStart sets the status, runs the start request, and launches three named threads and
 * a time-change timer. ServiceStop and the finalizer call Release, which tears this down and does
 * nothing while the status is already stopped.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Management;

using System.ServiceProcess;

using Microsoft.Win32;

using mediaserver.weldelor.objects;
using mediaserver.weldelor.log;
using mediaserver.weldelor.units;
using mediaserver.service;
using mediaserver.weldelor.util;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Channels;

using RENSATO.SSM.MediaServer.Library;
using RENSATO.SSM.MediaServer.Library.DataCenter;

using System.Threading;

namespace DllSystemMan
{
    public partial class SystemMan : BaseMan
    {
        // 자동 PTZ Absolute 값 가져오기용 스레드
        private Boolean _isAutoAbsPtzThreadStart = false;
        /// <summary>
        /// Release clears the matching flag and then joins this thread, so the thread's loop is
        /// expected to watch _isAutoAbsPtzThreadStart.
        /// </summary>
        private Thread _autoAbsPtzThread = null;

        // 명령 수행용 스레드
        private Boolean _isWorkThreadStart = false;
        /// <summary>
        /// Started in ServiceStart on ThreadWork and stopped in Release through _isWorkThreadStart,
        /// with a 5 s join before any abort.
        /// </summary>
        private Thread _workThread = null;

        // 명령어 수신용 스레드
        private Boolean _isRequestThreadStart = false;
        /// <summary>
        /// Started in ServiceStart on ThreadRequestDispatch and stopped in Release the same way as
        /// the other two threads.
        /// </summary>
        private Thread _requestThread = null;

        private PresetGroupCtrlCenter _presetGroupCtrlCenter;

	    private Dictionary<Guid, AudioCaptureInfo> _audioCaptureList = new Dictionary<Guid, AudioCaptureInfo>();

        /// <summary>
        /// Created in ServiceStart to fire once, _timeChangedCheckPeriodMilliSeconds after start,
        /// and disposed in Release.
        /// </summary>
        private Timer _timeChangeDetectTimer = null;
        private long _lastUtcTimeTick = 0;  // 마지막으로 체크한 현재 시간
        private uint _timeChangedCheckPeriodMilliSeconds = 1800;   // 시간변화 체크 주기 : 1.8초

        private List<BaseChannel> _failoverChannels;

        private DllRtspClientMan.RtspClientMan _rtspClientMan;

        /// <summary>
        /// Win32 GetTimeZoneInformation fills the passed structure with the system's time zone
        /// settings. SetLastError lets Marshal.GetLastWin32Error read the error code after a failed
        /// call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern int GetTimeZoneInformation(ref TimeZoneInfo2.TIME_ZONE_INFORMATION lpTimeZoneInformation);

        // 카메라 라이센스 적용을 위한 타이머
        private Timer _cameraLicenseApplyTimer = new Timer(new TimerCallback(ApplyLicenseToAllCamerasCallback));

        // 이벤트 아웃 감시 타이머
        private Timer _alarmOutAutoControlTimer = new Timer(new TimerCallback(AlarmOutAutoControlCallback));

        private Dictionary<Guid, PtzCtrl> _ptzStartCameraList = new Dictionary<Guid, PtzCtrl>();

        /// <summary>
        /// OnTimeChanged is referenced from a field initializer, so C# requires it to be static.
        /// The same holds for the two timer callbacks declared above.
        /// </summary>
        private TimeChangeDetector _timeChangeDetector = new TimeChangeDetector(new Dele_OnTimeChanged(OnTimeChanged));

        /// <summary>
        /// Private, so the only instance comes from GetInstance. The status starts as
        /// SERVICE_STOPPED, so Release is a no-op until ServiceStart has run.
        /// </summary>
        private SystemMan()
        {
            m_nManType = RENSATO.SSM.Libraries.DataStructure.MAN_TYPE.SYSTEM;
            m_nStatus = SERVICE_STATUS.SERVICE_STOPPED;

            _presetGroupCtrlCenter = new PresetGroupCtrlCenter(this);

            // Registers one ISystemInput per manager type, five in all: VIEW, CONTROL, CONFIG, LOG
            // and CMS.
            AddInput( new ISystemInput( this, MAN_TYPE.VIEW ));
            AddInput( new ISystemInput( this, MAN_TYPE.CONTROL ));
            AddInput( new ISystemInput( this, MAN_TYPE.CONFIG));
            AddInput( new ISystemInput( this, MAN_TYPE.LOG));
            AddInput( new ISystemInput( this, MAN_TYPE.CMS));

            _rtspClientMan = new DllRtspClientMan.RtspClientMan(this);

	        // Field initializers run before this body, so both timers already exist here and these
	        // null checks find them non-null. The Timer(TimerCallback) constructor leaves a timer
	        // unarmed, so the license timer does not fire from this code.
	        if(_cameraLicenseApplyTimer == null)
            {
    	        _cameraLicenseApplyTimer = new Timer(new TimerCallback(ApplyLicenseToAllCamerasCallback));
            }

	        if(_alarmOutAutoControlTimer == null)
            {
    	        _alarmOutAutoControlTimer = new Timer(new TimerCallback(AlarmOutAutoControlCallback));
            }
    	    // Arms the alarm-out timer for a single callback 2000 ms after construction; the
    	    // Infinite period means it does not repeat on its own.
    	    _alarmOutAutoControlTimer.Change(2000, Timeout.Infinite);

            // Release removes this handler only after ServiceStart has moved the status away from
            // SERVICE_STOPPED.
            DataCenter.addObjectChangedEventHandler(OnObjectChangedEvent);
        }

/// <summary>
/// Subscribed to DataCenter object-change notifications in the constructor; the body takes no
/// action on a change.
/// </summary>
public void OnObjectChangedEvent(Guid uuid, DataCenter.CHANGED_OBJECT_TYPE type, Object changedObject)
{

}

        /// <summary>
        /// Runs on the finalizer thread only if ServiceStop was never called. Release's status
        /// guard keeps a second teardown from happening.
        /// </summary>
        ~SystemMan()
        {
            Release();
        }

        public void Release()
        {
            // Makes Release idempotent: after the first full run the status is SERVICE_STOPPED, so
            // ServiceStop, the finalizer or repeated calls return here.
            if (m_nStatus == SERVICE_STATUS.SERVICE_STOPPED)
            {
                return;
            }

            log.info("[INFO] Release START ");

            DataCenter.removeObjectChangedEventHandler(OnObjectChangedEvent);

            // Set before the teardown starts, so a re-entrant call through ServiceStop or the
            // finalizer stops at the guard above.
            m_nStatus = SERVICE_STATUS.SERVICE_STOPPED;

            // Each resource is released in its own try block, so an exception from one is logged
            // and the remaining cleanup still runs.
            try
            {
                if (_cameraLicenseApplyTimer != null)
                {
                    // Dispose(WaitHandle) signals the handle once every queued callback has
                    // finished, and WaitOne blocks until then. No license callback can run after
                    // this point. Release must not be called from inside that callback, or it
                    // would wait on itself.
                    using (WaitHandle waitHandle = new AutoResetEvent(false))
                    {
                        _cameraLicenseApplyTimer.Dispose(waitHandle);
                        waitHandle.WaitOne();
                    }
                    _cameraLicenseApplyTimer = null;
                }
            }
            catch (Exception except)
            {
                log.exception(except);
            }

            try
            {
                if (_alarmOutAutoControlTimer != null)
                {
                    using (WaitHandle waitHandle = new AutoResetEvent(false))
                    {
                        // Same wait-for-callbacks disposal as above, applied to the alarm-out
                        // timer.
                        _alarmOutAutoControlTimer.Dispose(waitHandle);
                        waitHandle.WaitOne();
                    }
                    _alarmOutAutoControlTimer = null;
                }
            }
            catch (Exception except)
            {
                log.exception(except);
            }

            try
            {
                if (_workThread != null)
                {
                    // Clearing the flag asks the loop to exit. The thread then gets 5000 ms to
                    // finish; only if it is still alive is it aborted, and the unbounded Join
                    // waits for the abort to complete.
                    _isWorkThreadStart = false;
                    if (!_workThread.Join(5000))
                    {
                        if (_workThread.IsAlive)
                        {
                            _workThread.Abort();
                            _workThread.Join();
                        }
                    }
                }
            }
            catch (Exception except)
            {
                log.exception(except);
            }

            try
            {
                if (_requestThread != null)
                {
                    // Same stop sequence for the request dispatch thread: clear the flag, join for
                    // up to 5 s, abort if still alive.
                    _isRequestThreadStart = false;
                    if (!_requestThread.Join(5000))
                    {
                        if (_requestThread.IsAlive)
                        {
                            _requestThread.Abort();
                            _requestThread.Join();
                        }
                    }
                }
            }
            catch (Exception except)
            {
                log.exception(except);
            }

            try
            {
                if (_autoAbsPtzThread != null)
                {
                    // Same stop sequence for the PTZ absolute-position thread.
                    _isAutoAbsPtzThreadStart = false;
                    if (!_autoAbsPtzThread.Join(5000))
                    {
                        if (_autoAbsPtzThread.IsAlive)
                        {
                            _autoAbsPtzThread.Abort();
                            _autoAbsPtzThread.Join();
                        }
                    }
                }
            }
            catch (Exception except)
            {
                log.exception(except);
            }

            try
            {
                if (_timeChangeDetectTimer != null)
                {
                    using (WaitHandle waitHandle = new AutoResetEvent(false))
                    {
                        // Disposed after the threads are stopped, again waiting until any running
                        // time-check callback has returned.
                        _timeChangeDetectTimer.Dispose(waitHandle);
                        waitHandle.WaitOne();
                    }
                    _timeChangeDetectTimer = null;
                }
            }
            catch (Exception except)
            {
                log.exception(except);
            }

            try
            {
                // Runs last, once the threads and timers that could still use the preset center
                // and the input lists are stopped.
                _presetGroupCtrlCenter.Dispose();
                ClearInput();
                ClearInputSink();
            }
            catch (Exception except)
            {
                log.exception(except);
            }

            log.info("[INFO] Release END ");
        }

        private Queue<RequestObj> _recvRequestQueue = new Queue<RequestObj>();
        private Queue<RecvData> _recvDataQueue = new Queue<RecvData>();

        /// <summary>
        /// Creates the instance through the private constructor on the first call; later calls
        /// return the stored instance.
        /// </summary>
        public static SystemMan GetInstance()
        {
            if (_sysMan == null)
            {
                _sysMan = new SystemMan();
            }
            return _sysMan;
        }

        public override int ServiceStart()
        {
            // The status changes first, so a later Release is no longer skipped by its
            // SERVICE_STOPPED guard.
            m_nStatus = SERVICE_STATUS.SERVICE_ADMIN_START;

            // The start request runs synchronously on the caller's thread, before any worker
            // thread exists.
            Req_ServiceStart(new RequestObj(REQ_TYPE.SERVICE_START));

            ThreadStart WorkThreadDelegate = new ThreadStart(ThreadWork);
            _workThread = new Thread(WorkThreadDelegate);
            // Each flag is set before Start so the new thread's loop sees true from its first
            // check. Release clears the flags to stop the threads.
            _isWorkThreadStart = true;
            _workThread.Name = "WorkThread";
            _workThread.Start();

            ThreadStart ThreadGetAutoAbsPtzDelegate = new ThreadStart(ThreadGetAutoAbsPtz);
            _autoAbsPtzThread = new Thread(ThreadGetAutoAbsPtzDelegate);
            _isAutoAbsPtzThreadStart = true;
            _autoAbsPtzThread.Name = "GetAutoAbsPtz";
            _autoAbsPtzThread.Start();

            ThreadStart RequestThreadDelegate = new ThreadStart(ThreadRequestDispatch);
            _requestThread = new Thread(RequestThreadDelegate);
            _isRequestThreadStart = true;
            _requestThread.Name = "ThreadRequestDispatch";
            _requestThread.Start();

            CommUtil.SetServiceName("MG");  // for debug


            _timeChangeDetectTimer = new Timer(new TimerCallback( OnTimer_TimeChangedCheck ));
            // A period of 0 makes this a one-shot timer: OnTimer_TimeChangedCheck is invoked once,
            // 1800 ms from now.
            _timeChangeDetectTimer.Change(_timeChangedCheckPeriodMilliSeconds, 0);

            return 0;
        }

        public override int ServiceStop()
        {
            // Release does all the work, so stopping an already stopped service returns 0 with no
            // effect.
            Release();

            return 0;
        }

        public override int AcceptInput(IManInput Input)
        {
            // Wraps each accepted input in a new IViewInputSink tagged with that input's ManType,
            // registers the sink, then hands it the input. The result is always 0.
            IManInputSink InputSink = new IViewInputSink(this, Input.ManType);

            AddInputSink(InputSink);

            InputSink.AcceptInput(Input);    
            return 0;
        }

        public override int Request(ref RequestObj ReqObj)
        {
            // These commands run synchronously, and their handler's result goes back to the
            // caller. Queued requests get 0 back right away, before they are handled.
            if ((ReqObj.m_nCommand == REQ_TYPE.HEART_BEAT ||
                 ReqObj.m_nCommand == REQ_TYPE.CONFIG_INITIALIZE ||
                (ReqObj.m_nCommand == REQ_TYPE.CONFIG_IMPORT && ReqObj.m_nSubCommand == SUB_REQ_TYPE.TYPE_IMPORT) ||
                (ReqObj.m_nCommand == REQ_TYPE.SERVICE_STOP) ||
                (ReqObj.m_nCommand == REQ_TYPE.SERVICE_STOP) ))
            {
                // no-delay: 다른 연관 요청보다 우선하여 처리 필요(인터럽트 역할)
                return SendRequest(ReqObj);
            }
            else if (ReqObj.m_nCommand == REQ_TYPE.ALARM_OUT_CONTROL)
            {
                // Reads the first data element with as, so a non-AlarmOutCtrl leaves null and
                // falls through to the queue. A negative m_nDuration also falls through and is
                // queued like any other request.
                AlarmOutCtrl nAlarmOutCtrl = ReqObj.m_lstData[0] as AlarmOutCtrl;
                if (nAlarmOutCtrl != null && nAlarmOutCtrl.m_nDuration >= 0)
                {
                    return (Req_ReserveAlarmOutAutoControl(ReqObj));
                }
            }

            // The lock is taken on the queue object itself; any consumer of _recvRequestQueue must
            // lock the same object. The entry is ReqObj.Copy(), not the caller's reference.
            lock (_recvRequestQueue)
            {
                _recvRequestQueue.Enqueue(ReqObj.Copy());
            }

            return 0;
        }

        public int SendRequest(RequestObj ReqObj)
        {
            DisplayRequestLog(ReqObj);

            // A true value here means the request is refused, not that a check still has to run.
            // It can only become true when the license is invalid.
            Boolean checkLicense = false;

            if (!GlobalValue.License.isValidLicense())
            {
                String skipLicenseCheck;
                // When the key is absent, TryGetValue leaves skipLicenseCheck null, which does not
                // equal "1". Only an explicit "1" bypasses the refusal list.
                ReqObj.m_lstTempParam.TryGetValue(TEMP_PARAM_KEY.SKIP_LICENSE_CHECK, out skipLicenseCheck);
                if (skipLicenseCheck == "1")
                {
                    checkLicense = false;
                }
                else if ((ReqObj.m_nCommand == REQ_TYPE.ADD_OBJECT && (ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_RETRY || ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_RECONNECT || ReqObj.m_nSubCommand == SUB_REQ_TYPE.TYPE_USE)) ||
                         (ReqObj.m_nCommand == REQ_TYPE.UPDATE_OBJECT && (ReqObj.m_nSubCommand == SUB_REQ_TYPE.TYPE_USE || ReqObj.m_nSubCommand == SUB_REQ_TYPE.LICENSE_TEMP || ReqObj.m_nSubCommand == SUB_REQ_TYPE.LICENSE_GET || ReqObj.m_nSubCommand == SUB_REQ_TYPE.LICENSE_RECORDER)) ||
                         (ReqObj.m_nCommand == REQ_TYPE.CAMERA_CONNECT ||
                          ReqObj.m_nCommand == REQ_TYPE.DEVICE_CONNECT ||
                          ReqObj.m_nCommand == REQ_TYPE.SEARCH_AUTHORITY ||
                          ReqObj.m_nCommand == REQ_TYPE.SEARCH_TIME ||
                          ReqObj.m_nCommand == REQ_TYPE.SEARCH_STORAGE ||
                          ReqObj.m_nCommand == REQ_TYPE.SEARCH_STORAGE_TIME ||
                          ReqObj.m_nCommand == REQ_TYPE.SEARCH_CAMERA_CAPABILITY_INFO ||
                          ReqObj.m_nCommand == REQ_TYPE.SEARCH_EVENT ||
                          (int)ReqObj.m_nCommand == (int)REQ_TYPE.SEARCH_OUTPUT_RESOLUTION ||
                          (int)ReqObj.m_nCommand == (int)REQ_TYPE.SEARCH_VIDEO_QUALITY ||
                          ReqObj.m_nCommand == REQ_TYPE.SEARCH_EVENT_OUT ||
                          ReqObj.m_nCommand == REQ_TYPE.SEARCH_VIDEO_PROFILE ||
                          ReqObj.m_nCommand == REQ_TYPE.SEARCH_DEVICE_TIME ||
                          ReqObj.m_nCommand == REQ_TYPE.SEARCH_DEVICE_NAME ||
                          ReqObj.m_nCommand == REQ_TYPE.TIME_SYNC ||
                          ReqObj.m_nCommand == REQ_TYPE.MEDIA_OPEN ||
                          (int)ReqObj.m_nCommand == (int)REQ_TYPE.SEARCH_MEDIA_PROTOCOL ||
                          (int)ReqObj.m_nCommand == (int)REQ_TYPE.SEARCH_MEDIA_QUEUE)
                         )
                {
                    // Worked case: license invalid, command CAMERA_CONNECT, no skip parameter. The
                    // request reaches this line and gets NOT_SUPPORT. A LOG_IN request under the
                    // same license is not in the list and is dispatched normally.
                    checkLicense = true;
                }
            }

            if (checkLicense)
            {
                log.infof("[REQ] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : refused, no valid licence", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType());
                ReqObj.m_nResCode = RES_CODE.NOT_SUPPORT;
                // A refused request is answered through OnResponse with the result code set,
                // instead of reaching any handler.
                return OnResponse(ReqObj);
            }

            switch (ReqObj.m_nCommand)
            {
                case REQ_TYPE.SERVICE_START:
                    return Req_ServiceStart(ReqObj);

                case REQ_TYPE.SERVICE_STOP:
                    return Req_ServiceStop(ReqObj);

                case REQ_TYPE.HEART_BEAT:
                    return Req_HeartBeat(ReqObj);

                case REQ_TYPE.LOG_IN:
                    return Req_LogIn(ReqObj);

                case REQ_TYPE.LOG_OUT:
                    return Req_LogOut(ReqObj);

                case REQ_TYPE.LOG_OUT_SESSION:
                    return Req_LogOutSession(ReqObj);

                case REQ_TYPE.ADD_OBJECT:
                    return Req_AddObject(ref ReqObj);

                case REQ_TYPE.DELETE_OBJECT:
                    return Req_DeleteObject(ReqObj);

                case REQ_TYPE.UPDATE_OBJECT:
                    return Req_UpdateObject(ReqObj);

                case REQ_TYPE.SEARCH_OBJECT:
                    return Req_GetObject(ref ReqObj);

                case REQ_TYPE.GET_OBJECT:
                    // A console's recorder list: the System Manager client loaded the recorders.
                    if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.RECORDER)
                        return RequestEx(ref ReqObj, MAN_TYPE.Management);
                    return RequestEx(ref ReqObj, MAN_TYPE.VIEW);

                case REQ_TYPE.DEVICE_CONNECT:
                    return Req_DeviceConnect(ReqObj);

                case REQ_TYPE.DEVICE_DISCONNECT:
                    return Req_DeviceDisConnect(ReqObj);

                case REQ_TYPE.ADD_AUTO_DISCOVERY_IGNORE_LIST:
                    MakeAddAutoDiscoveryIgnoreList(ReqObj);
                    return 0;

                case REQ_TYPE.DEVICE_IP_ADDR_ASSIGN:
                    return Req_DeviceIpInstall(ReqObj);

                case REQ_TYPE.DEVICE_RECORD_START:
                case REQ_TYPE.DEVICE_RECORD_STOP:
                    return Req_DeviceRecord(ReqObj);

                case REQ_TYPE.MEDIA_OPEN:
                    {
                        MediaReq mediaReq = ReqObj.m_lstData[0] as MediaReq;
                        // RTSP opens go to the local RTSP client manager; every other protocol
                        // goes to the VIEW manager.
                        if(mediaReq.m_nPtclType == MEDIA_PROTOCOL_TYPE.RTSP )
                        {
                            return _rtspClientMan.Request(ref ReqObj);
                        }
                        else
                        {
                            return (RequestEx(ref ReqObj, MAN_TYPE.VIEW));
                        }
                    }

                case REQ_TYPE.MEDIA_CLOSE:
                    {
                        MediaReq mediaReq = ReqObj.m_lstData[0] as MediaReq;
                        // Recorder live-streaming closes are answered immediately with
                        // OnResponseEx and are not forwarded anywhere.
                        if (mediaReq.m_nStreamType == STREAM_TYPE.RECORDER_LIVESTREAMING)
                        {
                            return OnResponseEx(ReqObj);
                        }

                        // Sends the close to the RTSP client manager only if that manager holds
                        // this media ID. Otherwise it goes to VIEW, matching where the open was
                        // routed.
                        if (_rtspClientMan.ContainMediaID(mediaReq.m_nMediaID))
                        {
                            return _rtspClientMan.Request(ref ReqObj);
                        }

                        return (RequestEx(ref ReqObj, MAN_TYPE.VIEW));
                    }

                case REQ_TYPE.MEDIA_SEARCH:
	                return (RequestEx(ref ReqObj, MAN_TYPE.VIEW));

                case REQ_TYPE.MEDIA_SETUP:
	                return (RequestEx(ref ReqObj, MAN_TYPE.VIEW));

                case REQ_TYPE.MEDIA_REPORT:
	                return (RequestEx(ref ReqObj, MAN_TYPE.VIEW));

                case REQ_TYPE.MEDIA_TALK:
                case REQ_TYPE.MEDIASERVER_TALK:
	                return Req_MediaTalk(ReqObj);

                case REQ_TYPE.SEARCH_AUTHORITY:
                    return Req_SearchAuthority(ReqObj);

                case REQ_TYPE.SEARCH_TIME:
                case REQ_TYPE.SEARCH_EVENT:
                    {
                        // DST stamping only applies to requests from the PLAYBACK manager whose
                        // first element is exactly a SearchTime. The GetType comparison does not
                        // match subclasses.
                        if (ReqObj.PeekLastManType() == MAN_TYPE.PLAYBACK &&
                            ReqObj.m_lstData.Count > 0 &&
                            ReqObj.m_lstData[0].GetType() == typeof(SearchTime))
                        {
                            SearchTime searchTime = (SearchTime)ReqObj.m_lstData[0];

                            // A null channel skips the stamping and the request is forwarded
                            // unchanged. The explicit cast to Unit throws if the channel is some
                            // other type.
                            Unit unit = (Unit)((DataCenter)Units.inst()).GetChannel(searchTime.Uuid);

                            if (unit != null)
                            {
                                // The start fields are read as a UTC instant. An out-of-range
                                // field, such as month 0, makes the DateTime constructor throw out
                                // of SendRequest.
                                DateTime startTime = new DateTime(
                                                        searchTime.m_tStart.wYear,
                                                        searchTime.m_tStart.wMonth,
                                                        searchTime.m_tStart.wDay,
                                                        searchTime.m_tStart.wHour,
                                                        searchTime.m_tStart.wMinute,
                                                        searchTime.m_tStart.wSecond,
                                                        DateTimeKind.Utc);
                                TimeZoneInfo2 timezoneInfo;
                                if (unit is RENSATO.SSM.MediaServer.Library.DataCenter.CameraEx // IP camera: the CameraEx kept for a directly connected camera
                                    && unit.ChannelType == CHANNEL_TYPE.CAMERA)
                                {
                                    timezoneInfo = ((RENSATO.SSM.MediaServer.Library.DataCenter.CameraEx)unit).TimeZone;
                                }
                                else
                                {
                                    // Every other unit supplies its zone through
                                    // BaseComponent.m_TimeZone, so the unit must also be a
                                    // BaseComponent.
                                    timezoneInfo = ((BaseComponent)unit).m_TimeZone;
                                }

                                // bDST becomes 1 if the channel's time zone reports daylight
                                // saving at the start instant, and 0 otherwise. The end time is
                                // handled the same way below.
                                if (timezoneInfo.IsDaylightSavingTime(startTime))
                                {
                                    searchTime.m_tStart.bDST = 1;
                                }
                                else
                                {
                                    searchTime.m_tStart.bDST = 0;
                                }

                                // Built from the end fields exactly as the start was, so start and
                                // end are each stamped on their own and can get different bDST
                                // values.
                                DateTime endTime = new DateTime(
                                                        searchTime.m_tEnd.wYear,
                                                        searchTime.m_tEnd.wMonth,
                                                        searchTime.m_tEnd.wDay,
                                                        searchTime.m_tEnd.wHour,
                                                        searchTime.m_tEnd.wMinute,
                                                        searchTime.m_tEnd.wSecond,
                                                        DateTimeKind.Utc);
                                if (timezoneInfo.IsDaylightSavingTime(endTime))
                                {
                                    searchTime.m_tEnd.bDST = 1;
                                }
                                else
                                {
                                    searchTime.m_tEnd.bDST = 0;
                                }
                            }
                        }

                        return (RequestEx(ref ReqObj, MAN_TYPE.VIEW));
                    }

                case REQ_TYPE.PTZ_CONTROL:
                    return Req_PtzControl(ref ReqObj);

                case REQ_TYPE.FIRMWARE_UPGRADE:
                    return Req_SwUpload(ReqObj);

                case REQ_TYPE.CONFIG_INITIALIZE:
                    return Req_ConfigInitialize(ReqObj);

                case REQ_TYPE.CONFIG_IMPORT:
                    return Req_ConfigImport(ReqObj);

                case REQ_TYPE.CONFIG_EXPORT:
                    return Req_ConfigExport(ReqObj);

                case REQ_TYPE.MEDIASERVER_CONFIG:
                    return Req_MediaServerConfig(ReqObj);

                case REQ_TYPE.VIDEO_PROFILE:
                    return Req_VideoProfile(ReqObj);

                case REQ_TYPE.IMAGE_DEFOG:
                    return Req_Defog(ReqObj);

                case REQ_TYPE.CAMERA_CONNECT:
                    return Req_CameraConnect(ReqObj);

                case REQ_TYPE.CAMERA_DISCONNECT:
                    return Req_CameraDisconnect(ReqObj);

                case REQ_TYPE.GET_SNMP:
                    return Req_GetSnmp(ReqObj);

                case REQ_TYPE.TALK_ACTION:
                    return Req_TalkAction(ReqObj);

                case REQ_TYPE.LICENSE_V2_UPDATE:
                    // The first element is cast explicitly, which throws if it is not a LicenseV2.
                    // An empty list breaks out and the method returns 0 without a response from
                    // here.
                    if(ReqObj.m_lstData.Count > 0)
                        return UpdateLicense((LicenseV2)ReqObj.m_lstData[0]);
                    else
                        break;

                case REQ_TYPE.LICENSE_RECORDER:
                    // Applies the recorder licenses and then breaks, so the method returns 0 and
                    // sends no response from this code.
                    ApplyLicenseToAllRecorder();
                    break;

                case REQ_TYPE.LICENSE_CHECK_DATA:
                    return Req_CheckData(ReqObj);

                case REQ_TYPE.FAILOVER_ENABLE:
                    return Req_FailoverEnable(ReqObj);

                case REQ_TYPE.FAILOVER_DISABLE:
                    return Req_FailoverDisable(ReqObj);

                case REQ_TYPE.FAILOVER_FAILOVER:
                    return Req_Failover(ReqObj);

                case REQ_TYPE.FAILOVER_FAILBACK:
                    return Req_Failback(ReqObj);

                case REQ_TYPE.UPDATE_SMART:
                    return (RequestEx(ref ReqObj, MAN_TYPE.VIEW));

                case REQ_TYPE.SEARCH_RAID_INFO:
                    return Req_GetRaidDiskInfo(ReqObj);

                case REQ_TYPE.SEARCH_SESSION_KEY_LIST:
                    return Req_GetAllRtspSesionKey(ReqObj);

                case REQ_TYPE.SET_PTZ_AUTOFOCUS:
                    return RequestEx(ref ReqObj, MAN_TYPE.CONTROL);

                default:
                    // Any command not listed above, including media-related ones, is forwarded to
                    // the VIEW manager.
                    return RequestEx(ref ReqObj, MAN_TYPE.VIEW);   // Media관련
            }

            // Reached only through the break cases: LICENSE_V2_UPDATE with no data, and
            // LICENSE_RECORDER.
            return 0;
        }
    }
}
