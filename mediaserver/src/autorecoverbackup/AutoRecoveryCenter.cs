/*
 * Keeps an in-memory schedule of camera recording gaps and drives the device requests that recover
 * them. Each gap comes from a database row that holds a disconnect time and, once known, a
 * reconnect time. Rows enter the schedule at construction, and again when a reconnect closes an
 * open row; InsertAutoRecoveryBackupToList picks the starting step from which times are set. Each
 * request builder stamps a fresh sequence number on both the request and the channel, registers
 * the request in a locked list and sends it through the device center, so responses can be matched
 * back by sequence number. A five-second timer trims schedule entries against a retention cutoff,
 * and Dispose stops the worker thread and both timers.
 */
namespace mediaserver.autorecoverbackup
{
    using RENSATO.SSM.Libraries.DataStructure;
    using RENSATO.SSM.Libraries.DataStructure.Channels;
    using RENSATO.SSM.Libraries.DataStructure.Control;
    using mediaserver.deviceold;
    using mediaserver.weldelor.log;
    using mediaserver.weldelor.objects;
    using mediaserver.weldelor.units;
    using mediaserver.service;
    using System;
    using System.Collections.Generic;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Log = mediaserver.weldelor.log.Log;
    using MediaReq = mediaserver.weldelor.objects.MediaReq;
    using IManager = RENSATO.SSM.Libraries.DataStructure.IManager;

    public partial class AutoRecoveryCenter : IDisposable
    {
        private Log log;
        /// <summary>
        /// Filled once by the constructor with every stored row; each row is then replayed into the
        /// schedule.
        /// </summary>
        private List<AutoRecoveryBackup> _autoRecoveryBackupFromDB = null;
        /// <summary>
        /// Holds _cameraList and _arbStatus and is also the lock object for both. Every read or
        /// write of the list here enters its monitor, except the empty check at the top of
        /// DeleteScheduleCamera.
        /// </summary>
        private Schedule _schedule = null;
        /// <summary>
        /// Outstanding device requests, matched by m_nSeqID; the list itself is the lock object.
        /// </summary>
        private List<RequestObj> _RequestList = null;
        /// <summary>
        /// Media requests, matched by m_nMediaID; the list itself is the lock object.
        /// </summary>
        private List<MediaReq> _MediaReqList = null;
        private ThreadStart _threadStart;
        /// <summary>
        /// Started in the constructor and aborted by ReleaseResources if it is still alive.
        /// </summary>
        private Thread _autoRecoveryBackThread;
        private TimerCallback _ResponseCheckStartTCB = null;
        /// <summary>
        /// Fires ResponseCheckTime immediately and then every 5000 ms.
        /// </summary>
        private Timer _ResponseCheckTimer = null;
        private TimerCallback _ARBRetentionCheckTCB = null;
        /// <summary>
        /// Fires OnAutoRecoveryBackupRetentionCheck immediately and then every 5000 ms.
        /// </summary>
        private Timer _autoRecoverBackupRetentionCheckTimer = null;
        /// <summary>
        /// Set only by DisposeOnce; the disposing=false path neither reads nor sets it.
        /// </summary>
        private bool _disposed = false;
        private long _waitRetry = 0L;
        public DeviceCenter _deviceCenterInstance;
        /// <summary>
        /// Cleared by ReleaseResources before the worker thread is aborted.
        /// </summary>
        public bool m_bARBStartThread = true;
        public bool m_bARBResponseCheck = true;
        /// <summary>
        /// Hours subtracted from the current time to form the retention cutoff; it stays 0 until a
        /// caller sets it.
        /// </summary>
        public int _retentionPeriod = 0;
        /// <summary>
        /// Seconds subtracted after the retention hours when forming the cutoff.
        /// </summary>
        public int _cameraSearchDelay = 0;

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeOnce();
            }
            else
            {
                this.ReleaseResources();
            }
        }

        private void DisposeOnce()
        {
            if (!this._disposed)
            {
                this.ReleaseResources();
                this._disposed = true;
            }
        }

        /// <summary>
        /// Stops the worker first and then each timer. Timer.Dispose(WaitHandle) signals the event
        /// after pending callbacks finish, and WaitOne caps that wait at 3000 ms so shutdown
        /// continues even if a callback is still running.
        /// </summary>
        private void ReleaseResources()
        {
            object[] objArray1 = new object[0];
            this.log.infof("AutoRecoveryCenter::!AutoRecoveryCenter Delete Start", objArray1);
            this.m_bARBStartThread = false;
            Thread thread = this._autoRecoveryBackThread;
            if (thread != null)
            {
                if (thread.IsAlive)
                {
                    this._autoRecoveryBackThread.Abort();
                }
                this._autoRecoveryBackThread = null;
            }
            object[] objArray2 = new object[0];
            this.log.infof("AutoRecoveryCenter::!AutoRecoveryCenter _autoRecoverBackupRetentionCheckTimer delete ", objArray2);
            if (this._autoRecoverBackupRetentionCheckTimer != null)
            {
                AutoResetEvent notifyObject = new AutoResetEvent(false);
                this._autoRecoverBackupRetentionCheckTimer.Dispose(notifyObject);
                // The wait result is ignored, so the event is disposed and the field cleared
                // whether or not the callbacks finished within 3000 ms.
                notifyObject.WaitOne(0xbb8, false);
                if (notifyObject != null)
                {
                    notifyObject.Dispose();
                }
                this._autoRecoverBackupRetentionCheckTimer = null;
            }
            object[] objArray3 = new object[0];
            this.log.infof("AutoRecoveryCenter::!AutoRecoveryCenter _ResponseCheckTimer delete ", objArray3);
            if (this._ResponseCheckTimer != null)
            {
                AutoResetEvent event2 = new AutoResetEvent(false);
                this._ResponseCheckTimer.Dispose(event2);
                event2.WaitOne(0xbb8, false);
                if (event2 != null)
                {
                    event2.Dispose();
                }
                this._ResponseCheckTimer = null;
            }
            object[] objArray4 = new object[0];
            this.log.infof("AutoRecoveryCenter::!AutoRecoveryCenter Delete End", objArray4);
        }

        /// <summary>
        /// Turns a stored row into a schedule entry. With both times set the entry starts at the
        /// overlap step, with only a disconnect time it starts at the timeline step, and a row
        /// whose disconnect time is 0 is logged but not scheduled. For example, dis=1000 with re=0
        /// gives TIMELINE, and dis=1000 with re=5000 gives OVERLAP.
        /// </summary>
        public void InsertAutoRecoveryBackupToList(AutoRecoveryBackup autoRecoveryBackup)
        {
            object[] args = new object[] { autoRecoveryBackup._guid, autoRecoveryBackup._dis_conn_time, autoRecoveryBackup._re_conn_time };
            this.log.infof("AutoRecoveryCenter::InsertAutoRecoveryBackupToList() channel=({0}), DisconnectTime=({1}), ReconnectTime=({2})", args);
            // The uint times and ids are cast into int fields; _trackId is filled here, while
            // _cameraTrackID keeps its default.
            Channel channel = new Channel {
                _key = autoRecoveryBackup._key,
                _cameraGuid = autoRecoveryBackup._guid,
                _disConntectTime = (int) autoRecoveryBackup._dis_conn_time,
                _reConnectTime = (int) autoRecoveryBackup._re_conn_time,
                _trackId = (int) autoRecoveryBackup._track_id,
                _isDSTOn = (int) autoRecoveryBackup._is_dst_on,
                _isDSTOverlap = (int) autoRecoveryBackup._is_dst_overlap
            };
            uint num = autoRecoveryBackup._dis_conn_time;
            if ((num != 0) && (autoRecoveryBackup._re_conn_time != 0))
            {
                this.InsertScheduleCamera(channel, REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_OVERLAP);
            }
            else if ((num != 0) && (autoRecoveryBackup._re_conn_time == 0))
            {
                this.InsertScheduleCamera(channel, REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_TIMELINE);
            }
        }

        /// <summary>
        /// Adds a copy of the given channel with _requestCurrentStep set to step, so the caller's
        /// Channel object is never the one stored in the list. Exceptions are logged and swallowed.
        /// </summary>
        public void InsertScheduleCamera(Channel channel, REQ_AUTORECOVERYBACKUP_STEP step)
        {
            try
            {
                object[] args = new object[] { channel._cameraGuid, (uint) step };
                this.log.infof("AutoRecoveryCenter::InsertScheduleCamera() channel=({0}), step=({1})", args);
                // Locking _schedule serializes this Add with the retention timer and the other
                // list scans.
                lock (this._schedule)
                {
                    Channel channel2 = new Channel {
                        _cameraGuid = channel._cameraGuid,
                        _cameraStatus = channel._cameraStatus,
                        _cameraTrackID = channel._cameraTrackID,
                        _disConntectTime = channel._disConntectTime,
                        _isDSTOn = channel._isDSTOn,
                        _isDSTOverlap = channel._isDSTOverlap,
                        _key = channel._key,
                        _mid = channel._mid,
                        _reConnectTime = channel._reConnectTime,
                        _SeqID = channel._SeqID,
                        _trackId = channel._trackId,
                        _requestCurrentStep = step
                    };
                    this._schedule._cameraList.Add(channel2);
                }
            }
            catch (Exception exception)
            {
                object[] objArray2 = new object[] { channel._cameraGuid };
                this.log.exception(string.Format("[EXCEPTION] AutoRecoveryCenter::InsertScheduleCamera() channel=({0})", objArray2), exception);
            }
        }

        /// <summary>
        /// Removes one channel from the schedule and returns how many remain, or 0 on an exception.
        /// Pass lock=false only when the caller already holds the _schedule monitor. When the list
        /// is empty, or becomes empty, _schedule.init() is called.
        /// </summary>
        public int DeleteScheduleCamera(Channel channel, [MarshalAs(UnmanagedType.U1)] bool @lock)
        {
            try
            {
                object[] args = new object[] { channel._cameraGuid };
                this.log.infof("AutoRecoveryCenter::DeleteScheduleCamera channel=({0})", args);
                // This check runs without the lock, so an empty schedule returns 0 after init even
                // when @lock is true.
                if (this._schedule._cameraList.Count == 0)
                {
                    this._schedule.init();
                    return 0;
                }
                if (@lock)
                {
                    Monitor.Enter(this._schedule);
                }
                try
                {
                    // List.Remove drops the first element equal to channel under default equality
                    // and does nothing when none matches. Channels returned by GetChannel or
                    // GetChannelMID are list elements themselves.
                    this._schedule._cameraList.Remove(channel);
                }
                catch (Exception exception)
                {
                    object[] objArray2 = new object[] { channel._cameraGuid };
                    this.log.exception(string.Format("[EXCEPTION] AutoRecoveryCenter::DeleteScheduleCamera() channel=({0})", objArray2), exception);
                }
                finally
                {
                    if (@lock)
                    {
                        Monitor.Exit(this._schedule);
                    }
                }
                // The final count check and init run after the monitor has been released.
                if (this._schedule._cameraList.Count == 0)
                {
                    object[] objArray3 = new object[] { channel._cameraGuid };
                    this.log.debugf("AutoRecoveryCenter::DeleteScheduleCamera _schedule->_cameraList->Count == 0, channel=({0})", objArray3);
                    this._schedule.init();
                }
                return this._schedule._cameraList.Count;
            }
            catch (Exception exception2)
            {
                object[] objArray4 = new object[] { channel._cameraGuid };
                this.log.exception(string.Format("[EXCEPTION] AutoRecoveryCenter::DeleteScheduleCamera()2 channel=({0})", objArray4), exception2);
            }
            return 0;
        }

        /// <summary>
        /// Writes the status under the schedule monitor. The monitor is re-entrant, so calling this
        /// while already holding it, as the retention check does, does not block.
        /// </summary>
        public void ARBScheduleStatus(AUTORECOVERYBACKUP_STATUS status)
        {
            Monitor.Enter(this._schedule);
            this._schedule._arbStatus = status;
            Monitor.Exit(this._schedule);
        }

        /// <summary>
        /// Timer callback that trims the schedule against a cutoff: now minus _retentionPeriod
        /// hours minus _cameraSearchDelay seconds, as a UTC time_t. An entry whose disconnect time
        /// lies more than 86400 seconds (one day) before the cutoff has its start moved up to the
        /// cutoff. Example: with cutoff C, an entry with dis = C - 100000 becomes dis = C, and if
        /// its reconnect time is below C it is then dropped.
        /// </summary>
        public void OnAutoRecoveryBackupRetentionCheck(object source)
        {
            // Computed before the lock is taken. With both settings at 0, the cutoff is the
            // current time.
            long time = CommUtil.ConvertDateTimeToTimeT(DateTime.Now.AddHours((double) -this._retentionPeriod).AddSeconds((double) -this._cameraSearchDelay).ToUniversalTime());
            try
            {
                Monitor.Enter(this._schedule);
                // Removals are collected and applied after the loop, because removing from
                // _cameraList inside the foreach would make the enumerator throw.
                List<Channel> delList = new List<Channel>();
                foreach (Channel channel in this._schedule._cameraList)
                {
                    // Entries within a day of the cutoff keep their original start. The clamp
                    // writes into the live list element, so later requests for that entry use the
                    // clamped start.
                    if (time > (channel._disConntectTime + 86400))
                    {
                        channel._disConntectTime = (int) time;
                    }
                    int num2 = channel._reConnectTime;
                    // An entry is dropped when it has no reconnect time yet, or when clamping
                    // moved its start past its end, leaving no gap to recover. Such an entry is
                    // removed from the in-memory schedule, and its database row is removed only
                    // when it has a reconnect time, so an open row stays for the reconnect.
                    if ((num2 == 0) || (channel._disConntectTime > num2))
                    {
                        object[] args = new object[] { channel._cameraGuid };
                        this.log.infof("OnAutoRecoveryBackupRetentionCheck _channelList->Remove, channel=({0})", args);
                        delList.Add(channel);
                        if (num2 != 0)
                        {
                            this.RemoveTAutoRecoveryBackupToDB(channel);
                        }
                        // Runs once for each dropped entry and sets the schedule status to idle.
                        this.ARBScheduleStatus(AUTORECOVERYBACKUP_STATUS.AUTORECOVERYBACKUP_IDLE);
                    }
                }
                delList.ForEach(delCh => this._schedule._cameraList.Remove(delCh));
                if (delList.Count != 0)
                {
                    delList.Clear();
                }
            }
            catch (Exception exception)
            {
                this.log.exception(exception);
            }
            finally
            {
                Monitor.Exit(this._schedule);
            }
        }

        /// <summary>
        /// Builds a SEARCH_OVERLAP_TRACK request for the camera, covering the disconnect time
        /// through one hour past the reconnect time. It stamps a new sequence number on the request
        /// and the channel, registers the request, and sends it through the device center with
        /// OnResponse as the callback.
        /// </summary>
        public void RequestOverlapTrackID(Channel channel)
        {
            object[] args = new object[] { channel._cameraGuid, channel._disConntectTime, channel._reConnectTime };
            this.log.infof("AutoRecoveryCenter::RequestOverlapTrackID CameraGuid({0}) StartTime({1}), EndTime({2})", args);
            RequestObj reqObj = new RequestObj();
            SearchOverlapTrack data = new SearchOverlapTrack();
            // The cast requires the unit registered under this guid to be a Camera; Guid.Parse
            // throws on a malformed guid string.
            Camera camera = (Camera) (object) ((DataCenter) Units.inst()).GetChannel(Guid.Parse(channel._cameraGuid));
            Guid parentUuid = camera.ParentUuid;
            ((DataCenter) Units.inst()).GetChannel(parentUuid);
            data.Uuid = Guid.Parse(channel._cameraGuid);
            reqObj.m_nCommand = REQ_TYPE.SEARCH_OVERLAP_TRACK;
            reqObj.m_nSeqID = CommUtil.GetNextSeqID();
            reqObj.m_lstData.Add(data);
            // The channel now carries the request's sequence number, so GetChannel can find it
            // from that number.
            channel._SeqID = reqObj.m_nSeqID;
            SYSTEM_TIME system_time = CommUtil.ConvertLocalTimeTToSystemTime((uint) channel._disConntectTime);
            data.m_tStart = system_time;
            // 0xe10 is 3600 seconds, so the search ends one hour after reconnect; for example,
            // re=50000 gives an end of 53600.
            SYSTEM_TIME system_time2 = CommUtil.ConvertLocalTimeTToSystemTime((uint) (channel._reConnectTime + 0xe10));
            data.m_tEnd = system_time2;
            // The DST flags are applied after conversion: _isDSTOn marks the start time and
            // _isDSTOverlap marks the end time.
            if (channel._isDSTOn != 0)
            {
                data.m_tStart.bDST = 1;
            }
            if (channel._isDSTOverlap != 0)
            {
                data.m_tEnd.bDST = 1;
            }
            // Registered before sending, so the request is already in _RequestList when
            // Req_SearchOverlapTrack is called. The callback is assigned to the same object before
            // that call.
            this.AddRequestObj(reqObj);
            reqObj.funcOnResponse = new IManager.DeleOnResponse(this.OnResponse);
            object[] objArray2 = new object[] { channel._cameraGuid, reqObj.m_nSeqID, data.m_tStart, data.m_tEnd };
            this.log.infof("AutoRecoveryCenter::RequestOverlapTrackID() CameraGuid({0}), SEQ({1}), StartTime({2}), EndTime({3}) End", objArray2);
            this._deviceCenterInstance.Req_SearchOverlapTrack(reqObj);
        }

        /// <summary>
        /// Builds a SEARCH_TIMELINE request on the database stream for one camera and its
        /// _cameraTrackID. It uses the same window as the overlap search, from the disconnect time
        /// to the reconnect time plus 3600 seconds, and is registered and sent the same way.
        /// </summary>
        public void GetTimeLine(Channel channel)
        {
            object[] args = new object[] { channel._cameraGuid, channel._disConntectTime, channel._reConnectTime, channel._cameraTrackID };
            this.log.infof("AutoRecoveryCenter::GetTimeLine CameraGuid({0}) StartTime({1}), EndTime({2}), Camera_TrackID({3})", args);
            RequestObj reqObj = new RequestObj();
            SearchTime time = new SearchTime();
            time.Uuid = Guid.Parse(channel._cameraGuid);
            time.m_lstCamUuid.Add(Guid.Parse(channel._cameraGuid));
            Camera camera = (Camera) (object) ((DataCenter) Units.inst()).GetChannel(Guid.Parse(channel._cameraGuid));
            SYSTEM_TIME system_time = CommUtil.ConvertLocalTimeTToSystemTime((uint) channel._disConntectTime);
            time.m_tStart = system_time;
            SYSTEM_TIME system_time2 = CommUtil.ConvertLocalTimeTToSystemTime((uint) (channel._reConnectTime + 0xe10));
            time.m_tEnd = system_time2;
            if (channel._isDSTOn != 0)
            {
                time.m_tStart.bDST = 1;
            }
            if (channel._isDSTOverlap != 0)
            {
                time.m_tEnd.bDST = 1;
            }
            time.m_nTrackID = channel._cameraTrackID;
            time.m_nRecType = unchecked((RECORD_TYPE) (-1));
            time.m_nIVEvtType = (IV_EVENT_TYPE) 0xffff;
            time.m_nAAEvtType = (AUDIO_ANALYSIS_EVENT_TYPE) 0xffff;
            time.m_nStreamType = STREAM_TYPE.ST_DATABASE;
            reqObj.m_nCommand = REQ_TYPE.SEARCH_TIMELINE;
            // One sequence number is written to both the request and the channel.
            uint num = CommUtil.GetNextSeqID();
            reqObj.m_nSeqID = num;
            channel._SeqID = num;
            reqObj.m_lstData.Add(time);
            this.AddRequestObj(reqObj);
            object[] objArray2 = new object[] { channel._cameraGuid, reqObj.m_nSeqID, time.m_tStart, time.m_tEnd, time.m_nTrackID };
            this.log.infof("AutoRecoveryCenter::GetTimeLine() CameraGuid({0}) SEQ({1}), StartTime({2}), EndTime({3}), Camera_TrackID({4})", objArray2);
            reqObj.funcOnResponse = new IManager.DeleOnResponse(this.OnResponse);
            this._deviceCenterInstance.Req_SearchTimeRecord(reqObj);
        }

        /// <summary>
        /// Opens an ST_ARECORDING media stream for exactly the gap, from disconnect time to
        /// reconnect time with no extra hour. Media goes to the camera's MediaReceiver and
        /// responses go to OnResponse. When the recorder service has no receiver for the camera,
        /// nothing is registered or sent, but the channel's _SeqID has already been replaced.
        /// </summary>
        public void AutoRecoveryBackupMediaOpen(Channel channel)
        {
            RequestObj obj2 = new RequestObj();
            MediaReq mq = new MediaReq();
            Unit unit = ((DataCenter) Units.inst()).GetChannel(Guid.Parse(channel._cameraGuid));
            Guid parentUuid = unit.ParentUuid;
            ((DataCenter) Units.inst()).GetChannel(parentUuid);
            Guid guid2 = unit.ParentUuid;
            // The camera unit's parent uuid is copied into the media request.
            mq.ParentUuid = guid2;
            Guid guid3 = Guid.Parse(channel._cameraGuid);
            mq.Uuid = guid3;
            mq.m_nStreamType = STREAM_TYPE.ST_ARECORDING;
            MediaReq.TimeInfo timeInfo = new MediaReq.TimeInfo();
            SYSTEM_TIME system_time = CommUtil.ConvertLocalTimeTToSystemTime((uint) channel._disConntectTime);
            timeInfo.m_tStart = system_time;
            SYSTEM_TIME system_time2 = CommUtil.ConvertLocalTimeTToSystemTime((uint) channel._reConnectTime);
            timeInfo.m_tEnd = system_time2;
            if (channel._isDSTOn != 0)
            {
                timeInfo.m_tStart.bDST = 1;
            }
            if (channel._isDSTOverlap != 0)
            {
                timeInfo.m_tEnd.bDST = 1;
            }
            mq.m_lstTime.Add(timeInfo);
            mq.m_nTrackID = channel._cameraTrackID;
            obj2.m_nCommand = REQ_TYPE.MEDIA_OPEN;
            uint num = CommUtil.GetNextSeqID();
            obj2.m_nSeqID = num;
            channel._SeqID = num;
            obj2.m_lstData.Add(mq);
            MediaReceiver receiver = mediaserver.service.Lombok.recorder_service.GetMediaReceiver(channel._cameraGuid);
            if (receiver != null)
            {
                mq.funcOnRecMedia = new OnMedia(receiver.OnAutoRecoveryBackupMediaReceive);
                if (mq.funcOnRecMedia == null)
                {
                    object[] objArray2 = new object[] { channel._cameraGuid };
                    this.log.infof("AutoRecoveryCenter::AutoRecoveryBackupMediaOpen() Delegate Error == nullptr, channel=({0})", objArray2);
                }
                obj2.funcOnResponse = new IManager.DeleOnResponse(this.OnResponse);
                this.AddRequestObj(obj2);
                // Sleeps 5000 ms on the calling thread after registering the request and before
                // sending it, so every call with a receiver blocks for at least five seconds.
                Thread.Sleep(0x1388);
                object[] args = new object[] { channel._SeqID, channel._cameraGuid, mq.m_nTrackID, timeInfo.m_tStart, timeInfo.m_tEnd };
                this.log.infof("AutoRecoveryCenter::AutoRecoveryBackupMediaOpen() SEQ({0}), channel=({1}), Track=({2}), ST=({3}), ET=({4}), ", args);
                this._deviceCenterInstance.Req_MediaOpen(obj2);
            }
            else
            {
                object[] objArray4 = new object[] { channel._cameraGuid };
                this.log.infof("AutoRecoveryCenter::AutoRecoveryBackupMediaOpen() mediaRecv Error == nullptr, channel=({0})", objArray4);
            }
        }

        /// <summary>
        /// Sends MEDIA_CLOSE for the camera's stream, using the media id and profile the recorder
        /// service holds for that camera. It returns the request's sequence number so the caller
        /// can match the response. Unlike the open, it changes no schedule channel.
        /// </summary>
        public uint AutoRecoveryBackupMediaClose(string cameraGuid)
        {
            RequestObj obj2 = new RequestObj();
            MediaReq mq = new MediaReq();
            Unit unit = ((DataCenter) Units.inst()).GetChannel(Guid.Parse(cameraGuid));
            Guid parentUuid = unit.ParentUuid;
            mq.ParentUuid = parentUuid;
            Guid guid2 = Guid.Parse(cameraGuid);
            mq.Uuid = guid2;
            mq.m_nStreamType = STREAM_TYPE.ST_ARECORDING;
            mq.m_nMediaID = mediaserver.service.Lombok.recorder_service.GetARBMediaID(cameraGuid);
            mq.m_nProfile = mediaserver.service.Lombok.recorder_service.GetARBMediaProfileID(cameraGuid);
            obj2.m_nCommand = REQ_TYPE.MEDIA_CLOSE;
            obj2.m_nSeqID = CommUtil.GetNextSeqID();
            obj2.m_lstData.Add(mq);
            this.AddRequestObj(obj2);
            obj2.funcOnResponse = new IManager.DeleOnResponse(this.OnResponse);
            object[] args = new object[] { obj2.m_nSeqID, cameraGuid };
            this.log.infof("AutoRecoveryCenter::AutoRecoveryBackupMediaClose() SEQ({0}), channel=({1})", args);
            this._deviceCenterInstance.Req_MediaClose(obj2);
            return obj2.m_nSeqID;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool UpdateARBRetryCountToDB(ulong key)
        {
            object[] args = new object[] { key };
            this.log.debugf("AutoRecoveryCenter::UpdateARBRetryCountToDB() key=({0})", args);
            AutoRecoveryBackup autoRecoveryBackup = new AutoRecoveryBackup();
            mediaserver.service.Lombok.recorder_service.GetAutoRecoveryBackupFromDB(key, autoRecoveryBackup);
            if ((autoRecoveryBackup._dis_conn_time != 0) && (autoRecoveryBackup._re_conn_time != 0))
            {
                uint num = autoRecoveryBackup._retry_count;
                if (num >= 5)
                {
                    object[] objArray2 = new object[] { key };
                    this.log.infof("AutoRecoveryCenter::UpdateARBRetryCountToDB() key=({0}), retry_count > 5", objArray2);
                    return false;
                }
                autoRecoveryBackup._retry_count = num + 1;
                mediaserver.service.Lombok.recorder_service.updateAutoRecoveryBackup(autoRecoveryBackup, true);
                object[] objArray3 = new object[] { key, autoRecoveryBackup._retry_count };
                this.log.debugf("AutoRecoveryCenter::UpdateARBRetryCountToDB() key=({0}), retry_count=({1})", objArray3);
            }
            return true;
        }

        /// <summary>
        /// Stores an open row with reconnect time 0 and does not schedule it. It enters the
        /// schedule only through UpdateTAutoRecoveryBackupToDB, or when a new AutoRecoveryCenter
        /// loads all rows and replays it at the timeline step.
        /// </summary>
        public void InsertTAutoRecoveryBackupToDB(string cameraGuid, long disconnectTime, int trackId, [MarshalAs(UnmanagedType.U1)] bool isDSTOn)
        {
            object[] args = new object[] { cameraGuid, disconnectTime, trackId, isDSTOn ? 1 : 0 };
            this.log.infof("AutoRecoveryCenter::InsertTAutoRecoveryBackupToDB() channel=({0}), disconnectTime=({1}), MS_TrackID=({2}), isDst=({3})", args);
            AutoRecoveryBackup autoRecoveryBackup = new AutoRecoveryBackup {
                _guid = cameraGuid,
                _dis_conn_time = (uint) disconnectTime,
                _track_id = (uint) trackId,
                _is_dst_on = isDSTOn ? ((uint) 1) : ((uint) 0),
                _re_conn_time = 0,
                _is_dst_overlap = 0
            };
            mediaserver.service.Lombok.recorder_service.insertAutoRecoveryBackup(autoRecoveryBackup);
        }

        /// <summary>
        /// Closes the first open row for the camera, meaning one with a disconnect time and no
        /// reconnect time. It sets the reconnect time and the overlap DST flag, writes the row
        /// back, and schedules it at the overlap step. If no open row exists nothing happens, and
        /// any later open rows for the same camera stay open.
        /// </summary>
        public void UpdateTAutoRecoveryBackupToDB(string cameraGuid, long reConnectTime, [MarshalAs(UnmanagedType.U1)] bool isDSTOn)
        {
            object[] args = new object[] { cameraGuid, reConnectTime, isDSTOn ? 1 : 0 };
            this.log.infof("AutoRecoveryCenter::UpdateTAutoRecoveryBackupToDB() channel=({0}), disconnectTime=({1}), isDstOn=({2})", args);
            List<AutoRecoveryBackup> backupList = new List<AutoRecoveryBackup>();
            mediaserver.service.Lombok.recorder_service.GetAutoRecoveryBackupFromDB(cameraGuid, backupList);
            for (int index = 0; index < backupList.Count; index++)
            {
                // Only rows whose _guid compares equal to cameraGuid are considered, even though
                // the rows were fetched by camera.
                if (((backupList[index]._guid.CompareTo(cameraGuid) == 0) && (backupList[index]._dis_conn_time != 0)) && (backupList[index]._re_conn_time == 0))
                {
                    AutoRecoveryBackup autoRecoveryBackup = backupList[index];
                    autoRecoveryBackup._guid = cameraGuid;
                    uint num2 = isDSTOn ? ((uint) 1) : ((uint) 0);
                    autoRecoveryBackup._is_dst_overlap = num2;
                    autoRecoveryBackup._re_conn_time = (uint) reConnectTime;
                    mediaserver.service.Lombok.recorder_service.updateAutoRecoveryBackup(autoRecoveryBackup, false);
                    this.InsertAutoRecoveryBackupToList(autoRecoveryBackup);
                    break;
                }
            }
        }

        /// <summary>
        /// Deletes by camera guid and the channel's _key cast to uint.
        /// </summary>
        public void RemoveTAutoRecoveryBackupToDB(Channel channel)
        {
            object[] args = new object[] { channel._cameraGuid };
            this.log.infof("AutoRecoveryCenter::RemoveTAutoRecoveryBackupToDB() channel=({0})", args);
            mediaserver.service.Lombok.recorder_service.DeleteAutoRecoveryBackupFromDB(channel._cameraGuid, (uint) channel._key);
        }

        /// <summary>
        /// Appends under the list's own monitor; Exit in finally releases it even if Add throws.
        /// </summary>
        public void AddRequestObj(RequestObj reqObj)
        {
            try
            {
                Monitor.Enter(this._RequestList);
                this._RequestList.Add(reqObj);
            }
            catch (Exception exception)
            {
                this.log.exception(exception);
            }
            finally
            {
                Monitor.Exit(this._RequestList);
            }
        }

        /// <summary>
        /// Linear search that returns the first request with this sequence number, or null; the
        /// monitor is released on both return paths.
        /// </summary>
        public RequestObj GetRequestObj(uint nSeqID)
        {
            Monitor.Enter(this._RequestList);
            foreach (RequestObj obj2 in this._RequestList)
            {
                if (obj2.m_nSeqID == nSeqID)
                {
                    Monitor.Exit(this._RequestList);
                    return obj2;
                }
            }
            Monitor.Exit(this._RequestList);
            return null;
        }

        /// <summary>
        /// Removes only the first request with this sequence number; an unknown number is ignored.
        /// </summary>
        public void RemoveRequestObj(uint nSeqID)
        {
            Monitor.Enter(this._RequestList);
            RequestObj obj2 = null;
            foreach (RequestObj obj3 in this._RequestList)
            {
                if (obj3.m_nSeqID == nSeqID)
                {
                    obj2 = obj3;
                    break;
                }
            }
            if (obj2 != null)
            {
                this._RequestList.Remove(obj2);
            }
            Monitor.Exit(this._RequestList);
        }

        /// <summary>
        /// Linear search that returns the first media request with this media id, or null; the
        /// monitor is released on both return paths.
        /// </summary>
        public MediaReq GetMediaRequestObj(uint nMediaID)
        {
            Monitor.Enter(this._MediaReqList);
            foreach (MediaReq req in this._MediaReqList)
            {
                if (req.m_nMediaID == nMediaID)
                {
                    Monitor.Exit(this._MediaReqList);
                    return req;
                }
            }
            Monitor.Exit(this._MediaReqList);
            return null;
        }

        /// <summary>
        /// Removes only the first media request with this id; an unknown id is ignored.
        /// </summary>
        public void RemoveMediaRequestObj(uint nMediaID)
        {
            Monitor.Enter(this._MediaReqList);
            MediaReq req = null;
            foreach (MediaReq req2 in this._MediaReqList)
            {
                if (req2.m_nMediaID == nMediaID)
                {
                    req = req2;
                    break;
                }
            }
            if (req != null)
            {
                this._MediaReqList.Remove(req);
            }
            Monitor.Exit(this._MediaReqList);
        }

        public void AddMediaRequestObj(MediaReq Mreq)
        {
            try
            {
                Monitor.Enter(this._MediaReqList);
                this._MediaReqList.Add(Mreq);
            }
            catch (Exception exception)
            {
                this.log.exception(exception);
            }
            finally
            {
                Monitor.Exit(this._MediaReqList);
            }
        }

        /// <summary>
        /// Returns the live schedule element whose _SeqID matches, or null. The returned reference
        /// still points into the shared list after the monitor is released.
        /// </summary>
        public Channel GetChannel(uint nSeqID)
        {
            Monitor.Enter(this._schedule);
            foreach (Channel channel in this._schedule._cameraList)
            {
                if (channel._SeqID == nSeqID)
                {
                    Monitor.Exit(this._schedule);
                    return channel;
                }
            }
            Monitor.Exit(this._schedule);
            return null;
        }

        /// <summary>
        /// _mid is an int, so the uint id is cast before comparing; for example, 4294967295
        /// compares as -1.
        /// </summary>
        public Channel GetChannelMID(uint nMid)
        {
            Monitor.Enter(this._schedule);
            foreach (Channel channel in this._schedule._cameraList)
            {
                if (channel._mid == (int) nMid)
                {
                    Monitor.Exit(this._schedule);
                    return channel;
                }
            }
            Monitor.Exit(this._schedule);
            return null;
        }

        /// <summary>
        /// Starts the worker thread and both timers before loading rows, so timer callbacks can run
        /// while the replay is still inserting; each insert takes the schedule lock. Both timers
        /// have due time 0 and fire at once, while _retentionPeriod and _cameraSearchDelay are
        /// still 0.
        /// </summary>
        public AutoRecoveryCenter()
        {
            this.log = Logs.GET(this.GetType());
            this._schedule = new Schedule();
            this._RequestList = new List<RequestObj>();
            this._MediaReqList = new List<MediaReq>();
            this._autoRecoveryBackupFromDB = new List<AutoRecoveryBackup>();
            this._threadStart = new ThreadStart(this.AutoRecoveryBackupScheduleThread);
            this._autoRecoveryBackThread = new Thread(this._threadStart);
            this._autoRecoveryBackThread.Start();
            this._ResponseCheckStartTCB = new TimerCallback(this.ResponseCheckTime);
            this._ResponseCheckTimer = new Timer(this._ResponseCheckStartTCB, this, 0, 0x1388);
            this._ARBRetentionCheckTCB = new TimerCallback(this.OnAutoRecoveryBackupRetentionCheck);
            this._autoRecoverBackupRetentionCheckTimer = new Timer(this._ARBRetentionCheckTCB, this, 0, 0x1388);
            // Every stored row is read and replayed through InsertAutoRecoveryBackupToList, which
            // skips rows that have no disconnect time.
            mediaserver.service.Lombok.recorder_service.GetAutoRecoveryBackupAllFromDB(this._autoRecoveryBackupFromDB);
            int index = 0;
            if (0 < this._autoRecoveryBackupFromDB.Count)
            {
                do
                {
                    this.InsertAutoRecoveryBackupToList(this._autoRecoveryBackupFromDB[index]);
                    index++;
                }
                while (index < this._autoRecoveryBackupFromDB.Count);
            }
        }

        /// <summary>
        /// Releases resources through the once-only path and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
