/*
 * Keeps one MainDeviceSession per connected camera or device uuid and routes device requests to
 * the matching session. Req_Connect stores the unit's credentials and parent and creates the
 * session, and SendConnect starts an asynchronous XNSC_CONNECT. OnDeviceConnection then reacts to
 * the device's connect or drop: it writes recovery backup rows, re-reads video profiles, and
 * resumes recording and live media. A background worker started by Start makes a pass every 10 ms
 * over all sessions to run queued media requests and forget overdue XNS commands, and once per
 * ReconnectPeriodMillisec it reconnects sessions that are down and not marked. The _sessions
 * dictionary is also the lock for _credentials, _parents, _manualDisconnect and _connecting. Many
 * requests are answered later, from an XNS reply callback, through DeleOnResponse or
 * RequestObj.onResponseEx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.autorecoverbackup;
using mediaserver.recorder;
using mediaserver.service;
using mediaserver.service.device;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using CameraEx = RENSATO.SSM.MediaServer.Library.DataCenter.CameraEx;
using TEMP_PARAM_KEY = RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY;

namespace mediaserver.deviceold
{
    /// <summary>
    /// The device sessions of the gateway: one MainDeviceSession per camera, connected through the
    /// XNS SDK. It hands the sessions their XNS execute call, runs their queued media commands
    /// and command time-outs on its worker, reconnects dropped devices, and serves the device
    /// requests of DeviceMan (connect, media, PTZ, record, searches) and of the auto recovery
    /// backup.
    /// </summary>
    public unsafe class DeviceCenter : IDeviceCenter, IDeviceConnectionSink, IDisposable
    {
        private readonly Log log;
        private readonly IBaseMan _man;
        /// <summary>
        /// Keyed by the uuid a unit was connected for. FindSession also scans the channels inside
        /// each session, so a camera uuid can resolve to a device's session without having an entry
        /// of its own.
        /// </summary>
        private readonly Dictionary<Guid, MainDeviceSession> _sessions = new Dictionary<Guid, MainDeviceSession>();
        /// <summary>
        /// Account pair per uuid as [id, password], kept as the unit's NetInfo holds them.
        /// SendConnect decrypts them on every attempt, and Req_Update compares them to detect a
        /// changed account.
        /// </summary>
        private readonly Dictionary<Guid, string[]> _credentials = new Dictionary<Guid, string[]>();
        /// <summary>Parent (device) of the unit each session was connected for.</summary>
        private readonly Dictionary<Guid, Guid> _parents = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Uuids disconnected on purpose. The worker does not reconnect them, and
        /// OnDeviceConnection writes no backup rows and raises no OnConnectionChanged for them.
        /// Only Req_Connect removes a uuid from this set.
        /// </summary>
        private readonly HashSet<Guid> _manualDisconnect = new HashSet<Guid>();
        /// <summary>
        /// Uuids with a connect in flight. SendConnect adds the uuid, and the connect reply or a
        /// failed send removes it, so the worker does not start a second attempt while one is
        /// pending.
        /// </summary>
        private readonly HashSet<Guid> _connecting = new HashSet<Guid>();
        /// <summary>
        /// Created once in the constructor and handed to every MainDeviceSession built in
        /// Req_Connect, so all sessions share this one delegate instance.
        /// </summary>
        private readonly Dele_XnsExecute _xnsExecute;
        /// <summary>
        /// Handed by ref to MediaCenter in the constructor and to each new MainDeviceSession in
        /// Req_Connect; GetMediaCheckCount returns this field.
        /// </summary>
        private MediaCheckCount _mediaCheckCount = new MediaCheckCount();
        private Thread _worker;
        /// <summary>
        /// Written by Start and Stop on the caller's thread and read by the worker loop on its own
        /// thread, hence volatile.
        /// </summary>
        private volatile bool _running;
        /// <summary>
        /// Tick of the last reconnect sweep. It starts at zero, so the first sweep runs as soon as
        /// GetTickDiff from zero reaches ReconnectPeriodMillisec.
        /// </summary>
        private uint _lastReconnectTick;

        /// <summary>Milliseconds a device may take to answer a command.</summary>
        public uint XnsCommandTimeoutMillisec = 30000;

        /// <summary>Milliseconds between connect attempts to a dropped device.</summary>
        public uint ReconnectPeriodMillisec = (uint)SystemConfig.GetValue("DeviceReconnectPeriod", 2000);

        /// <summary>
        /// Created in the constructor with this center and released in Dispose.
        /// </summary>
        public MediaCenter m_MediaCenter;
        /// <summary>
        /// Created lazily by Start and disposed and set to null by Stop. OnDeviceConnection checks
        /// it for null, so backup rows are written only while the center is started.
        /// </summary>
        public AutoRecoveryCenter m_AutoRecoveryCenter;

        /// <summary>Called with (camera, connected) after a device session connects or drops.</summary>
        public Action<Unit, bool> OnConnectionChanged;

        /// <summary>
        /// Builds the shared execute delegate and the MediaCenter; no thread runs until Start is
        /// called.
        /// </summary>
        public DeviceCenter(IBaseMan man)
        {
            log = Logs.GET(GetType());
            _man = man;
            _xnsExecute = new Dele_XnsExecute(XnsExecute);
            m_MediaCenter = new MediaCenter(this, ref _mediaCheckCount);
        }

        public MediaCheckCount GetMediaCheckCount()
        {
            return _mediaCheckCount;
        }

        /// <summary>The SDK call the sessions send their commands through.</summary>
        private int XnsExecute(object obj, uint CnxID, uint nCommand, void* pData, uint* pnSeq, RequestObj ssmReqObj)
        {
            // obj and ssmReqObj are not used. Only the connection id, command, data pointer and
            // sequence out-pointer reach xns_Execute, and its return code goes back to the session
            // unchanged.
            return XNSHelper.DLLImport.xns_Execute(CnxID, nCommand, pData, pnSeq);
        }

        public void Start()
        {
            // A second Start while running does nothing, so only one worker thread exists at a
            // time.
            if (_running)
            {
                return;
            }
            _running = true;
            if (m_AutoRecoveryCenter == null)
            {
                m_AutoRecoveryCenter = new AutoRecoveryCenter();
                // The recovery center gets a back reference to this instance before the worker
                // starts.
                m_AutoRecoveryCenter._deviceCenterInstance = this;
            }
            // A background thread, so it does not keep the process alive on its own.
            _worker = new Thread(Work) { IsBackground = true, Name = "DeviceCenter" };
            _worker.Start();
        }

        public void Stop()
        {
            // Clearing the flag lets the worker leave its loop after its current pass. It gets 3
            // seconds to do so before it is aborted, and Work ends quietly on
            // ThreadAbortException.
            _running = false;
            if (_worker != null && !_worker.Join(3000))
            {
                _worker.Abort();
            }
            _worker = null;
            if (m_AutoRecoveryCenter != null)
            {
                m_AutoRecoveryCenter.Dispose();
                m_AutoRecoveryCenter = null;
            }
            // GetSessions returns a snapshot, so DisconnectSession can remove entries from
            // _sessions while this loop runs. Each session ends with the manual mark set, so its
            // drop writes no backup row.
            foreach (MainDeviceSession session in GetSessions())
            {
                DisconnectSession(session, true);
            }
        }

        public void Dispose()
        {
            // Stop disconnects and disposes every session before the MediaCenter they were given
            // is released.
            Stop();
            m_MediaCenter.Release();
        }

        private List<MainDeviceSession> GetSessions()
        {
            lock (_sessions)
            {
                // The copy is taken under the lock so callers can iterate and call into sessions
                // without holding it; Distinct drops repeated references to the same session.
                return _sessions.Values.Distinct().ToList();
            }
        }

        /// <summary>The main session serving a camera (or device) uuid, or null.</summary>
        public MainDeviceSession FindSession(Guid uuid)
        {
            // A direct key lookup first, under the lock. The channel scan below runs on a snapshot
            // outside the lock and only on a miss, calling GetAllSession once per session.
            lock (_sessions)
            {
                if (_sessions.TryGetValue(uuid, out MainDeviceSession s))
                {
                    return s;
                }
            }
            // A session of a single-channel device answers GetSession for any uuid, so the
            // channels are matched by their own uuid.
            foreach (MainDeviceSession s in GetSessions())
            {
                if (s.GetAllSession().Exists(c => c.m_Uuid == uuid))
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>Worker: queued media commands, command time-outs and reconnects, every 10 ms.</summary>
        private void Work()
        {
            while (_running)
            {
                try
                {
                    // Each pass first runs the session's queued media requests, then forgets, by
                    // sequence id, every command that has waited longer than
                    // XnsCommandTimeoutMillisec.
                    foreach (MainDeviceSession session in GetSessions())
                    {
                        session.DoMediaRequestList();
                        foreach (WaitXnsCommand late in session.GetTimeOutXnsCommand(XnsCommandTimeoutMillisec))
                        {
                            session.ForgetXnsCommand(late.SeqID);
                        }
                    }
                    // The reconnect sweep is gated by the period. With the default 2000 ms and a
                    // 10 ms sleep, only about one pass in 200 runs it.
                    uint now = Win32API.GetTickCount();
                    if (Win32API.GetTickDiff(_lastReconnectTick, now) >= ReconnectPeriodMillisec)
                    {
                        _lastReconnectTick = now;
                        foreach (MainDeviceSession session in GetSessions())
                        {
                            bool waiting;
                            // The manual and connecting marks are read together under the lock. A
                            // session that is down but marked either way is left alone in this
                            // sweep.
                            lock (_sessions)
                            {
                                waiting = _manualDisconnect.Contains(session.m_Uuid) || _connecting.Contains(session.m_Uuid);
                            }
                            if (!session.IsConnected() && !waiting)
                            {
                                // No request object, so the connect reply only clears the
                                // _connecting mark and logs a failure.
                                SendConnect(session, null, null);
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    return;
                }
                catch (Exception e)
                {
                    log.exception(e);
                }
                Thread.Sleep(10);
            }
        }

        #region . Connect / disconnect .

        /// <summary>
        /// Camera is tested before BaseComponent. Any other unit type yields null, which callers
        /// answer as RES_PARAM_INVALID or skip.
        /// </summary>
        private static NetworkInfo NetInfoOf(Unit unit)
        {
            if (unit is Camera camera) return camera.NetInfo;
            if (unit is BaseComponent component) return component.NetInfo;
            return null;
        }

        /// <summary>
        /// Makes the camera's session and connects it (address and account from the unit's
        /// NetInfo, MANAGE address). The request is answered with the connect result; the device's
        /// CONNECTED event follows.
        /// </summary>
        public int Req_Connect(RequestObj reqObj, DeleOnResponse onResponse)
        {
            // Only the first data item is used. It must be a Unit whose NetInfo gives a MANAGE
            // address and port; otherwise the request is answered at once with RES_PARAM_INVALID.
            Unit unit = reqObj.m_lstData.Count > 0 ? reqObj.m_lstData[0] as Unit : null;
            NetworkInfo net = unit == null ? null : NetInfoOf(unit);
            if (net == null || !net.GetAddress(ADDRESS_TYPE.MANAGE, out string address, out ushort port))
            {
                reqObj.m_nResCode = RES_CODE.RES_PARAM_INVALID;
                return onResponse(reqObj);
            }
            // Looked up before taking the lock. A camera already served as a channel of a device
            // session reuses that session and gets no _sessions key of its own.
            MainDeviceSession session = FindSession(unit.Uuid);
            lock (_sessions)
            {
                // A new connect request lifts an earlier manual disconnect, so the worker may
                // reconnect this uuid after later drops. Credentials and parent overwrite any
                // values stored by earlier calls.
                _manualDisconnect.Remove(unit.Uuid);
                _credentials[unit.Uuid] = new[] { net.m_strID, net.m_strPassword };
                _parents[unit.Uuid] = unit.ParentUuid;
                if (session == null)
                {
                    // The connection id taken here is replaced by SendConnect with a fresh one
                    // before each connect attempt.
                    session = new MainDeviceSession(Lombok.device_service.getNextCnxID(), _man, this, unit.Uuid, address, port, net.m_nDevProtocolType, ref _mediaCheckCount, _xnsExecute);
                    _sessions[unit.Uuid] = session;
                }
            }
            // Already connected: the request is answered OK with no SDK traffic. The credentials
            // stored above apply only from the next connect.
            if (session.IsConnected())
            {
                reqObj.m_nResCode = RES_CODE.OK;
                return onResponse(reqObj);
            }
            // Returns 0 because the answer comes later, from the connect reply in SendConnect or
            // from its failed-send branch.
            SendConnect(session, reqObj, onResponse);
            return 0;
        }

        private void SendConnect(MainDeviceSession session, RequestObj reqObj, DeleOnResponse onResponse)
        {
            string[] account;
            lock (_sessions)
            {
                // Missing credentials leave account null, and the null-conditional checks below
                // then send an empty user and password.
                _credentials.TryGetValue(session.m_Uuid, out account);
                _connecting.Add(session.m_Uuid);
            }
            // Each attempt is a new SDK connection, so an earlier attempt still closing cannot clash with it.
            session.SetCnxID(Lombok.device_service.getNextCnxID());
            xns_connect_tag connect = new xns_connect_tag();
            // The address, user and password buffers of the connect struct are each filled with a
            // limit of 64 characters.
            XNSHelper.DLLImport.xns_CopyString(connect.address, 64, session.GetAddress());
            // The System Manager keeps the account id and password in StrongPW form (as 004 RtspClientMan reads them).
            XNSHelper.DLLImport.xns_CopyString(connect.user, 64, string.IsNullOrEmpty(account?[0]) ? "" : StrongPW.DecryptUserID(account[0]));
            XNSHelper.DLLImport.xns_CopyString(connect.password, 64, string.IsNullOrEmpty(account?[1]) ? "" : StrongPW.DecryptUserID(account[1]));
            connect.port = session.GetPort();
            // The session's native sinks for responses, events, video, audio, metadata and meta
            // images go with the connect, so later traffic on this connection is delivered to that
            // session.
            connect.on_response = session.GetResponseSinkPtr();
            connect.on_event = session.GetEventSinkPtr();
            connect.on_video = session.GetVideoSinkPtr();
            connect.on_audio = session.GetAudioSinkPtr();
            connect.on_metadata = session.GetMetadataSinkPtr();
            connect.on_meta_image = session.GetMetaImageSinkPtr();
            // connect is a local struct, so the pointer passed here is valid only until
            // SendConnect returns. The connected state itself reaches OnDeviceConnection through
            // the device's event, not through this reply.
            XNSE_ERROR err = session.SendXnsCommand(XNSCMD.XNSC_CONNECT, &connect, reqObj, reply =>
            {
                // The mark is cleared on any reply, success or failure, so the next worker sweep
                // may try again if the session is still down.
                lock (_sessions)
                {
                    _connecting.Remove(session.m_Uuid);
                }
                if (reply->error != XNSE_ERROR.XNSE_NONE)
                {
                    log.infof("[Connect] Uuid({0}) {1}:{2} -> {3}", session.m_Uuid, session.GetAddress(), session.GetPort(), reply->error);
                }
                if (reqObj != null)
                {
                    // Any XNS error is reported as COMMON_ERROR; the specific error appears only
                    // in the log line above.
                    reqObj.m_nResCode = reply->error == XNSE_ERROR.XNSE_NONE ? RES_CODE.OK : RES_CODE.COMMON_ERROR;
                    onResponse(reqObj);
                }
            });
            // When the send itself fails, the mark is cleared and the request is answered here,
            // since no reply is being waited for.
            if (err != XNSE_ERROR.XNSE_NONE)
            {
                lock (_sessions)
                {
                    _connecting.Remove(session.m_Uuid);
                }
                if (reqObj != null)
                {
                    reqObj.m_nResCode = RES_CODE.COMMON_ERROR;
                    onResponse(reqObj);
                }
            }
        }

        /// <summary>
        /// Disconnects on request (camera or device disconnect, device delete): the session of every
        /// unit in the request, and those of the cameras under it, end for good (no reconnect, no
        /// backup of the gap; the recordings stay).
        /// </summary>
        public int Req_Disconnect(RequestObj reqObj, DeleOnResponse onResponse)
        {
            // Sessions are removed for good: the manual mark stays set, and _sessions and _parents
            // lose their entries.
            List<MainDeviceSession> sessions = SessionsOf(reqObj);
            foreach (MainDeviceSession session in sessions)
            {
                DisconnectSession(session, true);
            }
            // NOT_FOUND_CHANNEL only when no unit in the request, and no camera under one, had a
            // session.
            reqObj.m_nResCode = sessions.Count > 0 ? RES_CODE.OK : RES_CODE.NOT_FOUND_CHANNEL;
            return onResponse(reqObj);
        }

        /// <summary>The sessions serving the units of a request or the cameras under them.</summary>
        private List<MainDeviceSession> SessionsOf(RequestObj reqObj)
        {
            // A session is selected when it was connected with the object as its parent, or when
            // FindSession resolves the object's uuid to it. For example, a request for device D
            // whose cameras C1 and C2 were each connected on their own returns both sessions
            // through _parents.
            List<MainDeviceSession> found = new List<MainDeviceSession>();
            foreach (BaseObject obj in reqObj.m_lstData)
            {
                foreach (MainDeviceSession session in GetSessions())
                {
                    bool child;
                    lock (_sessions)
                    {
                        // Read under the lock because Req_Connect and DisconnectSession change
                        // _parents from other threads.
                        child = _parents.TryGetValue(session.m_Uuid, out Guid parent) && parent == obj.Uuid;
                    }
                    // found.Contains keeps each session once, even when several request objects
                    // match it.
                    if (!found.Contains(session) && (child || session == FindSession(obj.Uuid)))
                    {
                        found.Add(session);
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Camera delete (DELETE_OBJECT of a camera registration, failover camera disconnect): the
        /// recorders of each camera are deleted as its DELETE_REC_DATA ("1": with the recordings) and
        /// SKIP_DELETE_REC_DB ("1": the recorder keeps the camera) say, then its session ends. A
        /// camera without a session leaves the recorder the same way.
        /// </summary>
        public int Req_DeleteCamera(RequestObj reqObj, DeleOnResponse onResponse)
        {
            // Counts the cameras handled; data items that are not camera units are skipped and not
            // counted.
            int done = 0;
            foreach (BaseObject obj in reqObj.m_lstData)
            {
                Unit camera = obj as Unit;
                if (camera == null || camera.ChannelType != CHANNEL_TYPE.CH_CAMERA)
                {
                    continue;
                }
                // Only the exact string "1" means true; a missing key gives null, which means
                // false.
                bool isDeleteRecFile = TempParam(camera, TEMP_PARAM_KEY.DELETE_REC_DATA) == "1";
                bool isSkipDeleteDB = TempParam(camera, TEMP_PARAM_KEY.SKIP_DELETE_REC_DB) == "1";
                log.infof("[DeleteCamera] Uuid({0}) DeleteRecFile({1}) SkipDeleteDB({2})", camera.Uuid, isDeleteRecFile, isSkipDeleteDB);
                MainDeviceSession session = FindSession(camera.Uuid);
                if (session != null)
                {
                    // The recorders are removed while the session still exists; then the session
                    // is disconnected, dropped from _sessions and _parents, and disposed.
                    session.DeleteAllRecorder(isSkipDeleteDB, isDeleteRecFile);
                    DisconnectSession(session, true);
                }
                else if (!isSkipDeleteDB)
                {
                    // Without a session, the recorder service is told only when the DB entry is
                    // not kept. With SKIP_DELETE_REC_DB "1", nothing is done, yet the camera still
                    // counts as done.
                    Lombok.recorder_service.Delete_Camera(camera.Uuid.ToString(), isDeleteRecFile);
                }
                done++;
            }
            reqObj.m_nResCode = done > 0 ? RES_CODE.OK : RES_CODE.NOT_FOUND_CHANNEL;
            return onResponse(reqObj);
        }

        private static string TempParam(Unit unit, string key)
        {
            return unit.m_lstTempParam.TryGetValue(key, out string value) ? value : null;
        }

        /// <summary>
        /// An object update (the hub's tree sync of a device or camera): a recording camera whose
        /// record profiles changed records with the new ones; a session whose unit now names
        /// another MANAGE address, port or account is pointed at it and reconnects.
        /// </summary>
        public int Req_Update(RequestObj reqObj, DeleOnResponse onResponse)
        {
            foreach (BaseObject obj in reqObj.m_lstData)
            {
                Unit unit = obj as Unit;
                NetworkInfo net = unit == null ? null : NetInfoOf(unit);
                MainDeviceSession session = unit == null ? null : FindSession(unit.Uuid);
                // For a camera served inside a device session, this is that camera's channel in
                // the device's session.
                DeviceSession channel = session?.GetSession(unit.Uuid);
                if (channel != null && channel.IsRecordRequested)
                {
                    // Only channels whose recording was requested are given their RECORD and
                    // RECORD_LOW profiles again.
                    channel.SetVideoProfile(channel.RecordProfile(PROFILE_TYPE.RECORD), channel.RecordProfile(PROFILE_TYPE.RECORD_LOW));
                }
                // Address and account changes apply only to a session keyed by this very unit. A
                // camera served as a channel of its device's session stops here.
                if (session == null || session.m_Uuid != unit.Uuid || net == null || !net.GetAddress(ADDRESS_TYPE.MANAGE, out string address, out ushort port))
                {
                    continue;
                }
                lock (_sessions)
                {
                    // Nothing changes when the stored id and password and the session's address
                    // and port all match. A uuid with no stored credentials always counts as
                    // changed. Leaving through continue also releases the lock.
                    if (_credentials.TryGetValue(unit.Uuid, out string[] account) && account[0] == net.m_strID && account[1] == net.m_strPassword
                        && address == session.GetAddress() && port == session.GetPort())
                    {
                        continue;
                    }
                    _credentials[unit.Uuid] = new[] { net.m_strID, net.m_strPassword };
                }
                log.infof("[Update] Uuid({0}) {1}:{2} -> {3}:{4}", unit.Uuid, session.GetAddress(), session.GetPort(), address, port);
                session.SetAddress(address);
                session.SetPortW(port);
                // The device center's worker connects it again with the new data.
                if (session.IsConnected())
                {
                    // When the session is not connected, nothing is sent, and the next reconnect
                    // sweep already uses the new address, port and account.
                    session.SendXnsCommand(XNSCMD.XNSC_DISCONNECT, null, null, null);
                }
            }
            // Always OK, even when no object matched a session.
            reqObj.m_nResCode = RES_CODE.OK;
            return onResponse(reqObj);
        }

        /// <summary>RTSP reconnection of cameras (asked after their connect): their live media that are not open on the device are opened again.</summary>
        public int Req_ReopenLiveMedia(RequestObj reqObj, DeleOnResponse onResponse)
        {
            // Sessions come from SessionsOf, so a device uuid also reaches the cameras that were
            // connected with it as their parent.
            List<MainDeviceSession> sessions = SessionsOf(reqObj);
            foreach (MainDeviceSession session in sessions)
            {
                foreach (MediaInfo live in session.GetAllLiveMediaInfo())
                {
                    // Every live media info of each matched session is handed to ReopenMediaAsync;
                    // NOT_FOUND_CHANNEL is answered only when no session matched.
                    session.ReopenMediaAsync(live);
                }
            }
            reqObj.m_nResCode = sessions.Count > 0 ? RES_CODE.OK : RES_CODE.NOT_FOUND_CHANNEL;
            return onResponse(reqObj);
        }

        private void DisconnectSession(MainDeviceSession session, bool remove)
        {
            lock (_sessions)
            {
                // The manual mark is set before the disconnect, so the drop event it causes writes
                // no backup row and raises no OnConnectionChanged. The mark outlives the removal
                // until Req_Connect clears it.
                _manualDisconnect.Add(session.m_Uuid);
            }
            if (session.IsConnected())
            {
                session.SendXnsCommand(XNSCMD.XNSC_DISCONNECT, null, null, null);
            }
            if (remove)
            {
                lock (_sessions)
                {
                    // Credentials stay in _credentials after removal; only the session and parent
                    // entries go.
                    _sessions.Remove(session.m_Uuid);
                    _parents.Remove(session.m_Uuid);
                }
                session.Dispose();
            }
        }

        /// <summary>
        /// Device connected or dropped (its event, on the SDK thread). A drop of a recording camera
        /// opens an auto recovery backup row; the reconnect closes it (and the backup starts), and
        /// recording and live media are resumed. A drop or disconnect ends the device's talk.
        /// </summary>
        public void OnDeviceConnection(DeviceSession session, bool connected)
        {
            bool manual;
            lock (_sessions)
            {
                // Read once, so the whole event is handled as either manual or not.
                manual = _manualDisconnect.Contains(session.m_Uuid);
            }
            // May be null for an unknown uuid; then the talk clearing and the OnConnectionChanged
            // callback below are skipped.
            Unit unit = Units.inst().GetChannel(session.m_Uuid);
            // One UTC time_t stamp is used for every channel of this event.
            long now = CommUtil.ConvertDateTimeToTimeT(DateTime.UtcNow);
            foreach (DeviceSession channel in session.GetAllSession())
            {
                // Backup rows are written only for channels whose recording was requested, only
                // while the recovery center exists, and never for manual disconnects. For example,
                // a camera that drops at T and reconnects at T+60 gets a row inserted at T and
                // updated at T+60.
                if (!channel.IsRecordRequested || m_AutoRecoveryCenter == null || manual)
                {
                    continue;
                }
                if (!connected)
                {
                    m_AutoRecoveryCenter.InsertTAutoRecoveryBackupToDB(channel.m_Uuid.ToString(), now, (int)Lombok.recorder_service.GetRecordTrackID(), false);
                }
                else
                {
                    m_AutoRecoveryCenter.UpdateTAutoRecoveryBackupToDB(channel.m_Uuid.ToString(), now, false);
                }
            }
            if (connected)
            {
                // The profile read is sent without waiting; recording restarts and live media
                // reopens are issued right after, not after the profile reply.
                ReadVideoProfiles((MainDeviceSession)session, null);
                foreach (DeviceSession channel in session.GetAllSession())
                {
                    if (channel.IsRecordRequested)
                    {
                        channel.StartRecord();
                    }
                }
                foreach (MediaInfo live in session.GetAllLiveMediaInfo())
                {
                    session.ReopenMediaAsync(live);
                }
            }
            // The device is the unit itself when it is a BaseComponent, otherwise its parent unit.
            // The talk status is cleared only on a drop and only when that lookup yields a
            // BaseComponent.
            if (!connected && unit != null && (unit as BaseComponent ?? Units.inst().GetChannel(unit.ParentUuid)) is BaseComponent device)
            {
                // The device's talk ends with it: its talk-only tokens go.
                Lombok.media_service.clearTalkStatus(device);
            }
            if (unit != null && !manual)
            {
                // Raised for drops and connects alike, but never for a manual disconnect.
                OnConnectionChanged?.Invoke(unit, connected);
            }
        }

        /// <summary>
        /// The hub asks for the video info of cameras (or a device): the video profiles of their
        /// devices are read again; the answer follows once every device has answered.
        /// </summary>
        public int Req_VideoInfo(RequestObj reqObj, DeleOnResponse onResponse)
        {
            // Only connected sessions are asked; none connected gives NOT_FOUND_CHANNEL at once.
            List<MainDeviceSession> sessions = SessionsOf(reqObj).FindAll(s => s.IsConnected());
            if (sessions.Count == 0)
            {
                reqObj.m_nResCode = RES_CODE.NOT_FOUND_CHANNEL;
                return onResponse(reqObj);
            }
            // Counts the devices still to answer. Replies may arrive on SDK threads, so each one
            // decrements with Interlocked, and the last one sends the answer. For example, with 3
            // sessions the answer goes after the third reply, and one error among them makes it
            // COMMON_ERROR.
            int waiting = sessions.Count;
            reqObj.m_nResCode = RES_CODE.OK;
            foreach (MainDeviceSession session in sessions)
            {
                ReadVideoProfiles(session, err =>
                {
                    if (err != XNSE_ERROR.XNSE_NONE)
                    {
                        reqObj.m_nResCode = RES_CODE.COMMON_ERROR;
                    }
                    if (Interlocked.Decrement(ref waiting) == 0)
                    {
                        onResponse(reqObj);
                    }
                });
            }
            // Returns 0; the answer is sent by the last done callback, which also runs at once for
            // a failed send, so the count always reaches zero.
            return 0;
        }

        /// <summary>
        /// Asks the connected device for its video profiles and keeps them on the camera units of
        /// the session's channels (CameraEx.SetVideoProfileInfo), where the hub's profile list and
        /// the RTSP server's DESCRIBE read them. done (may be null) gets the device's answer.
        /// </summary>
        private void ReadVideoProfiles(MainDeviceSession session, Action<XNSE_ERROR> done)
        {
            XNSE_ERROR sent = session.SendXnsCommand(XNSCMD.XNSC_GET_VIDEO_PROFILES, null, null, reply =>
            {
                // A reply with no error but no data stores nothing, and done still gets XNSE_NONE.
                if (reply->error == XNSE_ERROR.XNSE_NONE && reply->data != null)
                {
                    xns_video_profile_list_tag* list = (xns_video_profile_list_tag*)reply->data;
                    foreach (DeviceSession channel in session.GetAllSession())
                    {
                        // Channels whose unit is not a CameraEx fail the loop condition and are
                        // skipped.
                        CameraEx camera = Units.inst().GetChannel(channel.m_Uuid) as CameraEx;
                        // Every profile in the device's list is stored on every camera channel of
                        // the session, keyed by profile number.
                        for (uint i = 0; camera != null && i < list->count; i++)
                        {
                            xns_video_profile_tag* p = &list->profiles[i];
                            VideoProfileInfo info = new VideoProfileInfo { m_nCamUuid = camera.Uuid, m_nProfile = p->profile, m_strName = new string(p->name) };
                            info.m_nVideoCodec = MainDeviceSession.ConvertVideoCodec(p->codec);
                            // Only G.711 u-law is mapped; any other audio codec becomes NONE.
                            info.m_nAudioCodec = p->audio_codec == XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_G711_ULAW ? CODEC_TYPE.ULAW : CODEC_TYPE.NONE;
                            info.m_VideoResolution = new VideoProfileInfo.VideoResolution((ushort)p->width, (ushort)p->height);
                            camera.SetVideoProfileInfo(p->profile, info);
                        }
                    }
                }
                else
                {
                    log.infof("[VideoProfiles] Uuid({0}) -> {1}", session.m_Uuid, reply->error);
                }
                done?.Invoke(reply->error);
            });
            // A failed send gives done the send error directly, so callers see one contract
            // whether the device answered or the send failed.
            if (sent != XNSE_ERROR.XNSE_NONE)
            {
                done?.Invoke(sent);
            }
        }

        #endregion . Connect / disconnect .

        #region . Media .

        private MainDeviceSession SessionOfMedia(MediaReq mediaReq)
        {
            // First by the request's uuid, then by the session that holds media with m_nMediaID,
            // so close and control can still reach media whose uuid does not resolve to a session.
            MainDeviceSession session = FindSession(mediaReq.Uuid);
            if (session != null)
            {
                return session;
            }
            foreach (MainDeviceSession s in GetSessions())
            {
                if (s.GetMediaInfoByCMID(mediaReq.m_nMediaID) != null)
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>Queues a media open on the camera's session (answered through funcOnResponse or DeviceMan).</summary>
        public int Req_MediaOpen(RequestObj reqObj)
        {
            MediaReq mediaReq = reqObj.m_lstData.Count > 0 ? reqObj.m_lstData[0] as MediaReq : null;
            // Open uses only the uuid lookup; the media-id fallback of SessionOfMedia is not used
            // here.
            MainDeviceSession session = mediaReq == null ? null : FindSession(mediaReq.Uuid);
            if (session == null)
            {
                reqObj.m_nResCode = RES_CODE.VIDEO_STREAM_NOT_FOUND;
                return reqObj.onResponseEx(_man);
            }
            // Returns 0: the open is queued on the session, and the worker's DoMediaRequestList
            // pass runs it.
            session.OpenMediaAsync(null, reqObj, true, false);
            return 0;
        }

        public int Req_MediaClose(RequestObj reqObj)
        {
            MediaReq mediaReq = reqObj.m_lstData.Count > 0 ? reqObj.m_lstData[0] as MediaReq : null;
            MainDeviceSession session = mediaReq == null ? null : SessionOfMedia(mediaReq);
            if (session == null)
            {
                reqObj.m_nResCode = RES_CODE.VIDEO_STREAM_NOT_FOUND;
                return reqObj.onResponseEx(_man);
            }
            session.CloseMediaAsync(null, reqObj, true, null);
            return 0;
        }

        public int Req_MediaControl(RequestObj reqObj)
        {
            MediaReq mediaReq = reqObj.m_lstData.Count > 0 ? reqObj.m_lstData[0] as MediaReq : null;
            MainDeviceSession session = mediaReq == null ? null : SessionOfMedia(mediaReq);
            if (session == null)
            {
                reqObj.m_nResCode = RES_CODE.VIDEO_STREAM_NOT_FOUND;
                return reqObj.onResponseEx(_man);
            }
            session.ControlMediaAsync(null, reqObj, true);
            return 0;
        }

        /// <summary>A client session left: its media on every device are closed.</summary>
        public void CloseMediaByClientSession(uint sessionID)
        {
            // Every session is asked, including those that hold no media of this client.
            foreach (MainDeviceSession session in GetSessions())
            {
                session.CloseMediaByClientSessionIDAsync(sessionID, true, true);
            }
        }

        #endregion . Media .

        #region . Device storage searches (auto recovery backup) .

        private static ulong Utc(SYSTEM_TIME t)
        {
            return CommUtil.ConvertSystemTimeToLocalTimeT(t);
        }

        private static SYSTEM_TIME ToSystemTime(ulong utcSec)
        {
            return CommUtil.ConvertLocalTimeTToSystemTime((uint)utcSec);
        }

        /// <summary>Tracks the camera's own storage holds across the span of the SearchOverlapTrack (UTC).</summary>
        public int Req_SearchOverlapTrack(RequestObj reqObj)
        {
            SearchOverlapTrack search = reqObj.m_lstData.Find(o => o is SearchOverlapTrack) as SearchOverlapTrack;
            // Without a SearchOverlapTrack, the uuid is Guid.Empty and the start is 0, which
            // SearchDevice answers with RES_PARAM_INVALID.
            return SearchDevice(reqObj, search?.Uuid ?? Guid.Empty, XNSCMD.XNSC_SEARCH_OVERLAP_TRACK, search == null ? 0 : Utc(search.m_tStart), search == null ? 0 : Utc(search.m_tEnd), result =>
            {
                for (uint i = 0; i < result->count; i++)
                {
                    int track = (int)result->ranges[i].track_id;
                    // Track ids are added once each; ranges on tracks 1, 1 and 2 add 1 and 2.
                    if (!search.m_lstTrackID.Contains(track)) search.m_lstTrackID.Add(track);
                }
            });
        }

        /// <summary>Recordings in the camera's own storage within the span of the SearchTime (UTC).</summary>
        public int Req_SearchTimeRecord(RequestObj reqObj)
        {
            SearchTime search = reqObj.m_lstData.Find(o => o is SearchTime) as SearchTime;
            return SearchDevice(reqObj, search?.Uuid ?? Guid.Empty, XNSCMD.XNSC_SEARCH_TIMELINE, search == null ? 0 : Utc(search.m_tStart), search == null ? 0 : Utc(search.m_tEnd), result =>
            {
                for (uint i = 0; i < result->count; i++)
                {
                    xns_record_range_tag r = result->ranges[i];
                    // A negative m_nTrackID keeps ranges of every track; otherwise only ranges of
                    // that track are added.
                    if (search.m_nTrackID >= 0 && r.track_id != (uint)search.m_nTrackID) continue;
                    search.m_lstRecData.Add(new SearchTime.Record { m_CamUuid = search.Uuid, m_tStart = ToSystemTime(r.start_utc), m_tEnd = ToSystemTime(r.end_utc), m_nTrackID = (int)r.track_id });
                }
            });
        }

        /// <summary>
        /// Called with the reply's data cast to the search result struct, and only when the reply
        /// has no error and carries data.
        /// </summary>
        private delegate void SearchResultReader(xns_search_result_tag* result);

        private int SearchDevice(RequestObj reqObj, Guid camera, XNSCMD command, ulong startUtc, ulong endUtc, SearchResultReader read)
        {
            MainDeviceSession session = FindSession(camera);
            DeviceSession channel = session?.GetSession(camera);
            // The camera must resolve to a channel of a session and the start must be non-zero;
            // otherwise RES_PARAM_INVALID is answered at once.
            if (channel == null || startUtc == 0)
            {
                reqObj.m_nResCode = RES_CODE.RES_PARAM_INVALID;
                return reqObj.onResponseEx(_man);
            }
            // A negative channel index is sent as SDK channel 0; the struct is a local, so its
            // address is valid only during this call.
            xns_search_tag search = new xns_search_tag { channel = channel.m_channelIndex < 0 ? 0u : (uint)channel.m_channelIndex, start_utc = startUtc, end_utc = endUtc };
            XNSE_ERROR err = session.SendXnsCommand(command, &search, reqObj, reply =>
            {
                if (reply->error == XNSE_ERROR.XNSE_NONE && reply->data != null)
                {
                    read((xns_search_result_tag*)reply->data);
                    reqObj.m_nResCode = RES_CODE.OK;
                }
                else
                {
                    reqObj.m_nResCode = RES_CODE.COMMON_ERROR;
                }
                // The answer goes from the reply callback; SearchDevice itself returns 0 while the
                // reply is pending.
                reqObj.onResponseEx(_man);
            });
            if (err != XNSE_ERROR.XNSE_NONE)
            {
                reqObj.m_nResCode = RES_CODE.COMMON_ERROR;
                return reqObj.onResponseEx(_man);
            }
            return 0;
        }

        #endregion . Device storage searches (auto recovery backup) .

        #region . PTZ .

        private static bool Is(PTZ_ACTION a, params PTZ_ACTION[] names)
        {
            // A linear membership test over the actions passed in.
            return Array.IndexOf(names, a) >= 0;
        }

        /// <summary>
        /// PTZ of a camera: preset list, go to / store a preset, or a move (direction, zoom, stop)
        /// at m_nSpeed (1..100, default 50). The answer carries the camera's position
        /// (m_fPan/m_fTilt/m_fZoom) or the preset list (m_lstItem).
        /// </summary>
        public int Req_PtzControl(RequestObj reqObj)
        {
            PtzCtrl ptz = reqObj.m_lstData.Find(o => o is PtzCtrl) as PtzCtrl;
            MainDeviceSession session = ptz == null ? null : FindSession(ptz.Uuid);
            // No PtzCtrl, or no channel for its uuid, gives NOT_FOUND_CHANNEL.
            DeviceSession channel = session?.GetSession(ptz.Uuid);
            if (channel == null)
            {
                reqObj.m_nResCode = RES_CODE.NOT_FOUND_CHANNEL;
                return reqObj.onResponseEx(_man);
            }
            uint xnsChannel = channel.m_channelIndex < 0 ? 0u : (uint)channel.m_channelIndex;
            PTZ_ACTION a = ptz.m_nAction;
            XNSE_ERROR err;
            // The preset list is replaced only on a successful reply with data; on failure
            // m_lstItem keeps what the request held.
            if (Is(a, PTZ_ACTION.PRESET_LIST, PTZ_ACTION.LIST_GET))
            {
                xns_preset_tag query = new xns_preset_tag { channel = xnsChannel };
                err = session.SendXnsCommand(XNSCMD.XNSC_GET_PRESET_LIST, &query, reqObj, reply =>
                {
                    if (reply->error == XNSE_ERROR.XNSE_NONE && reply->data != null)
                    {
                        xns_preset_list_tag* list = (xns_preset_list_tag*)reply->data;
                        ptz.m_lstItem.Clear();
                        for (uint i = 0; i < list->count; i++)
                        {
                            xns_preset_tag* p = &list->presets[i];
                            ptz.m_lstItem.Add(new PtzCtrl.ListItem(p->number, new string(p->name), p->pan, p->tilt, p->zoom, 0));
                        }
                    }
                    PtzAnswer(reqObj, reply->error);
                });
            }
            else if (Is(a, PTZ_ACTION.GOTO_PRESET, PTZ_ACTION.ADD_PRESET, PTZ_ACTION.MODIFY_PRESET))
            {
                // The preset number comes from the first item's m_nIndex, or from m_nX when the
                // list is empty; the name, up to 32 characters, is copied only from that item.
                uint number = ptz.m_lstItem.Count > 0 ? ptz.m_lstItem[0].m_nIndex : (uint)ptz.m_nX;
                xns_preset_tag preset = new xns_preset_tag { channel = xnsChannel, number = number };
                if (ptz.m_lstItem.Count > 0)
                {
                    XNSHelper.DLLImport.xns_CopyString(preset.name, 32, ptz.m_lstItem[0].m_strName);
                }
                // GOTO_PRESET sends XNSC_GOTO_PRESET and reads the camera's position from the
                // reply; ADD_PRESET and MODIFY_PRESET both send XNSC_SET_PRESET.
                bool isGoto = a == PTZ_ACTION.GOTO_PRESET;
                err = session.SendXnsCommand(isGoto ? XNSCMD.XNSC_GOTO_PRESET : XNSCMD.XNSC_SET_PRESET, &preset, reqObj, reply =>
                {
                    if (isGoto && reply->error == XNSE_ERROR.XNSE_NONE && reply->data != null)
                    {
                        SetPosition(ptz, (xns_ptz_tag*)reply->data);
                    }
                    PtzAnswer(reqObj, reply->error);
                });
            }
            else
            {
                // Non-positive speeds become 50 and speeds above 100 become 100; for example 0
                // gives 50, 150 gives 100 and 30 stays 30.
                int speed = ptz.m_nSpeed > 0 ? Math.Min(ptz.m_nSpeed, 100) : 50;
                xns_ptz_tag move = new xns_ptz_tag { channel = xnsChannel };
                // The four direction sets are disjoint per axis, so a diagonal sets both axes:
                // UP_LEFT gives tilt +speed and pan −speed.
                if (Is(a, PTZ_ACTION.UP, PTZ_ACTION.MOVE_UP, PTZ_ACTION.UP_LEFT, PTZ_ACTION.UP_RIGHT, PTZ_ACTION.MOVE_UP_LEFT, PTZ_ACTION.MOVE_UP_RIGHT)) move.tilt_speed = speed;
                if (Is(a, PTZ_ACTION.DOWN, PTZ_ACTION.MOVE_DOWN, PTZ_ACTION.DOWN_LEFT, PTZ_ACTION.DOWN_RIGHT, PTZ_ACTION.MOVE_DOWN_LEFT, PTZ_ACTION.MOVE_DOWN_RIGHT)) move.tilt_speed = -speed;
                if (Is(a, PTZ_ACTION.LEFT, PTZ_ACTION.MOVE_LEFT, PTZ_ACTION.UP_LEFT, PTZ_ACTION.DOWN_LEFT, PTZ_ACTION.MOVE_UP_LEFT, PTZ_ACTION.MOVE_DOWN_LEFT)) move.pan_speed = -speed;
                if (Is(a, PTZ_ACTION.RIGHT, PTZ_ACTION.MOVE_RIGHT, PTZ_ACTION.UP_RIGHT, PTZ_ACTION.DOWN_RIGHT, PTZ_ACTION.MOVE_UP_RIGHT, PTZ_ACTION.MOVE_DOWN_RIGHT)) move.pan_speed = speed;
                if (Is(a, PTZ_ACTION.ZOOM_IN, PTZ_ACTION.SPEED_ZOOM_IN)) move.zoom_speed = speed;
                if (Is(a, PTZ_ACTION.ZOOM_OUT, PTZ_ACTION.SPEED_ZOOM_OUT)) move.zoom_speed = -speed;
                // Stop actions leave every speed at zero and are sent as a zero-speed move. Any
                // other action that set no speed is answered NOT_SUPPORT without sending.
                bool isStop = Is(a, PTZ_ACTION.STOP, PTZ_ACTION.MOVE_STOP, PTZ_ACTION.NONE);
                if (!isStop && move.pan_speed == 0 && move.tilt_speed == 0 && move.zoom_speed == 0)
                {
                    reqObj.m_nResCode = RES_CODE.NOT_SUPPORT;
                    return reqObj.onResponseEx(_man);
                }
                err = session.SendXnsCommand(XNSCMD.XNSC_PTZ_MOVE, &move, reqObj, reply =>
                {
                    if (reply->error == XNSE_ERROR.XNSE_NONE && reply->data != null)
                    {
                        SetPosition(ptz, (xns_ptz_tag*)reply->data);
                    }
                    PtzAnswer(reqObj, reply->error);
                });
            }
            if (err != XNSE_ERROR.XNSE_NONE)
            {
                // Only a failed send is answered here; otherwise the reply callback answers.
                PtzAnswer(reqObj, err);
            }
            return 0;
        }

        private static void SetPosition(PtzCtrl ptz, xns_ptz_tag* position)
        {
            ptz.m_fPan = position->pan;
            ptz.m_fTilt = position->tilt;
            ptz.m_fZoom = position->zoom;
        }

        private void PtzAnswer(RequestObj reqObj, XNSE_ERROR err)
        {
            // XNSE_NONE maps to OK, XNSE_INVALID_PARAM to RES_PARAM_INVALID, and every other error
            // to COMMON_ERROR.
            reqObj.m_nResCode = err == XNSE_ERROR.XNSE_NONE ? RES_CODE.OK : err == XNSE_ERROR.XNSE_INVALID_PARAM ? RES_CODE.RES_PARAM_INVALID : RES_CODE.COMMON_ERROR;
            reqObj.onResponseEx(_man);
        }

        #endregion . PTZ .

        #region . Record and recorder searches .

        /// <summary>DEVICE_RECORD_START / STOP of the cameras in the request.</summary>
        public int Req_Record(RequestObj reqObj, bool start)
        {
            int done = 0;
            foreach (BaseObject obj in reqObj.m_lstData)
            {
                // Objects that do not resolve to a channel are skipped and not counted.
                MainDeviceSession session = FindSession(obj.Uuid);
                DeviceSession channel = session?.GetSession(obj.Uuid);
                if (channel == null)
                {
                    continue;
                }
                if (start)
                {
                    channel.StartRecord();
                }
                else
                {
                    // The flag is cleared first, so later reconnects and updates no longer restart
                    // this camera's recording or write backup rows for it.
                    channel.IsRecordRequested = false;
                    channel.StopRecord(true, false);
                }
                done++;
            }
            reqObj.m_nResCode = done > 0 ? RES_CODE.OK : RES_CODE.NOT_FOUND_CHANNEL;
            return reqObj.onResponseEx(_man);
        }

        /// <summary>
        /// Calendar (days of m_tStart's month with recordings, m_aCalendar[day-1] = 1) or timeline
        /// (recorded spans between m_tStart and m_tEnd, UTC, into m_lstRecData) of the cameras in a
        /// SearchTime, answered from the recorder.
        /// </summary>
        public int Req_SearchRecorder(RequestObj reqObj, bool calendar)
        {
            SearchTime search = reqObj.m_lstData.Find(o => o is SearchTime) as SearchTime;
            if (search == null)
            {
                reqObj.m_nResCode = RES_CODE.RES_PARAM_INVALID;
                return reqObj.onResponseEx(_man);
            }
            MediaRecorderEngine engine = Lombok.recorder_service.GetEngine();
            // The camera list is used when present; otherwise the search's own uuid is the only
            // camera.
            List<Guid> cameras = search.m_lstCamUuid.Count > 0 ? search.m_lstCamUuid : new List<Guid> { search.Uuid };
            foreach (Guid camera in cameras)
            {
                if (calendar)
                {
                    // Bit d of the mask means day d+1 has recordings. For example, mask 0b101 sets
                    // m_aCalendar[0] and m_aCalendar[2]. Days are only ever set, so results of
                    // several cameras accumulate.
                    uint mask = engine.SearchCalendar(reqObj.m_nSeqID, camera.ToString(), search.m_tStart.wYear, search.m_tStart.wMonth);
                    // The recorder's search state for this sequence id is released after each
                    // camera's search.
                    Lombok.recorder_service.Delete_SearchCalendar(reqObj.m_nSeqID);
                    for (int d = 0; d < 31 && d < search.m_aCalendar.Length; d++)
                    {
                        if ((mask & (1u << d)) != 0) search.m_aCalendar[d] = 1;
                    }
                }
                else
                {
                    // The SYSTEM_TIME values are marked as UTC without any conversion.
                    DateTime start = DateTime.SpecifyKind(search.m_tStart.ToDateTime(), DateTimeKind.Utc);
                    DateTime end = DateTime.SpecifyKind(search.m_tEnd.ToDateTime(), DateTimeKind.Utc);
                    List<RecordRange> ranges = engine.SearchTimeline(reqObj.m_nSeqID, camera.ToString(), start, end);
                    Lombok.recorder_service.Delete_SearchTimeline(reqObj.m_nSeqID);
                    foreach (RecordRange r in ranges)
                    {
                        // Same track filter as the device timeline search: a negative m_nTrackID
                        // keeps every track.
                        if (search.m_nTrackID >= 0 && r.TrackID != (uint)search.m_nTrackID) continue;
                        search.m_lstRecData.Add(new SearchTime.Record { m_CamUuid = camera, m_tStart = new SYSTEM_TIME(r.Start), m_tEnd = new SYSTEM_TIME(r.End), m_nTrackID = (int)r.TrackID });
                    }
                }
            }
            // OK whenever a SearchTime was given, even if no camera had recordings.
            reqObj.m_nResCode = RES_CODE.OK;
            return reqObj.onResponseEx(_man);
        }

        /// <summary>Tracks of the recorder across the span of a SearchOverlapTrack (UTC), into m_lstTrackID.</summary>
        public int Req_SearchRecorderOverlap(RequestObj reqObj)
        {
            SearchOverlapTrack search = reqObj.m_lstData.Find(o => o is SearchOverlapTrack) as SearchOverlapTrack;
            if (search == null)
            {
                reqObj.m_nResCode = RES_CODE.RES_PARAM_INVALID;
                return reqObj.onResponseEx(_man);
            }
            DateTime start = DateTime.SpecifyKind(search.m_tStart.ToDateTime(), DateTimeKind.Utc);
            DateTime end = DateTime.SpecifyKind(search.m_tEnd.ToDateTime(), DateTimeKind.Utc);
            foreach (RecordRange track in Lombok.recorder_service.GetEngine().SearchOverlapTrack(reqObj.m_nSeqID, search.Uuid.ToString(), start, end))
            {
                search.m_lstTrackID.Add((int)track.TrackID);
            }
            // The recorder's overlap search state for this sequence id is released after the
            // results are read.
            Lombok.recorder_service.Delete_SearchOverlapTrack(reqObj.m_nSeqID);
            reqObj.m_nResCode = RES_CODE.OK;
            return reqObj.onResponseEx(_man);
        }

        /// <summary>
        /// GET_SEARCH_INFO: FIND_TRACK_AUTH grants a recorder search (the additional passwords open
        /// encrypted recordings; the recorder keeps no encrypted ones here), FIND_TRACK_INFO releases it.
        /// </summary>
        public int Req_SearchInfo(RequestObj reqObj)
        {
            // Both FIND_TRACK_AUTH and FIND_TRACK_INFO are answered OK with no further action.
            reqObj.m_nResCode = RES_CODE.OK;
            return reqObj.onResponseEx(_man);
        }

        #endregion . Record and recorder searches .

        #region . IDeviceCenter .

        public void ARBStatusChanged(BdNode* channelId, medis_arb_status_e status, long time)
        {
            // The status change is only logged; no session or backup row is touched.
            log.infof("[ARBStatusChanged] Status({0}) Time({1})", status, time);
        }

        #endregion . IDeviceCenter .
    }
}
