/*
 * Enforces license limits on recorders and their cameras by setting or clearing the LICENSE_CHECK
 * capability flag, where a set flag marks a unit as blocked. The changed units go out as one
 * event, followed by connect or disconnect requests to the session manager. UpdateLicense must run
 * first, because ApplyLicense reads the license and limits from GlobalValue. The same class also
 * runs background loops: one sends periodic auto-absolute PTZ off requests and force-stops stale
 * PTZ ON commands, and two others drain the request and receive queues. Timer callbacks switch off
 * expired alarm outputs and detect jumps in the wall clock. Shared dictionaries and queues are
 * each guarded by a lock on the collection itself.
 */
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Management; // WMI 확인
using System.ServiceProcess;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using DllRtspClientMan;


namespace DllSystemMan
{
    public partial class SystemMan : BaseMan
    {
        #region License
        /// <summary>
        /// Runs ApplyLicense for each recorder from Units, discarding each per-recorder result, so
        /// this returns SUCCESS even when a recorder fails or the list is null.
        /// </summary>
        private int ApplyLicenseToAllRecorder()
        {
            List<Unit> lstRecorders = Units.inst().GetAllRecorderList();
            if (lstRecorders != null)
            {
                foreach (Unit recorder in lstRecorders)
                {
                    ApplyLicense(recorder.Uuid);
                }
            }
            else
            {
                log.warn("ApplyLicenseToAllRecorder : Recorder List is null");
            }
            
            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Replaces the global license that ApplyLicense reads. A null argument keeps the previous
        /// license and still returns SUCCESS. The logged channel limits are read from GlobalValue
        /// after the assignment.
        /// </summary>
        private int UpdateLicense(LicenseV2 license)
        {
            if (license != null)
            {
                GlobalValue.License = license;
                log.info(string.Format("UpdateLicense : CurrentLicenseFeature({0}) MaxLicenseChannel({1}) MaxRecordingChannel({2})",
                    GlobalValue.License.featureId,
                    GlobalValue.MaxLicenseChannel,
                    GlobalValue.MaxRecordingChannel
                    ));
            }
            else
            {
                log.info("UpdateLicense : Failed to update license, License Info is null");
            }

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Compares one recorder and its sub-channels against the current license and flips
        /// LICENSE_CHECK on every unit whose state changes. Each changed unit is added to a single
        /// DA_STAT event. Connect and disconnect work is collected in lists and sent only after
        /// that event. It returns FAIL when the recorder is missing, is not a RECORDER, or there is
        /// no media gateway; otherwise it returns SUCCESS.
        /// </summary>
        private int ApplyLicense(Guid recorderUuid)
        {
            // An empty Guid skips all work and still returns SUCCESS.
            if(recorderUuid != Guid.Empty)
            {
                Unit recorder = Units.inst().GetChannel(recorderUuid) as Unit;
                if (recorder == null)
                {
                    log.error(string.Format("[ERROR] ApplyLicense : Failed to update license information, Recorder(Uuid({0})) is null", recorderUuid));
                    return (int)RES_CODE.FAIL;
                }

                if (recorder.ChannelType != CHANNEL_TYPE.RECORDER)
                {
                    log.error(string.Format("[ERROR] ApplyLicense : Failed to update license information, Recorder(Uuid({0})) is Not Recorder(Type : {1})", recorderUuid, recorder.ChannelType));
                    return (int)RES_CODE.FAIL;
                }

                log.info(string.Format("[INFO] ApplyLicense : Recorder({0}) Uuid({1}) Name({2})", recorder.PeerAddress, recorder.Uuid, recorder.Name));
                // The gateway is only checked for presence. Without it nothing is changed and no
                // event is sent.
                if (Units.inst().GetMediaGateway() == null)
                {
                    log.error(string.Format("[ERROR] ApplyLicense : Failed to update license information, MediaGateway is null"));
                    return (int)RES_CODE.FAIL;
                }
                
                // The limits and the allowed-protocol bitmask are read once, so every check in
                // this call uses the same values.
                int maxLicenseChannelCount = GlobalValue.MaxLicenseChannel;
                int maxRecordingChannelCount = GlobalValue.MaxRecordingChannel;
                DEVICE_PROTOCOL_TYPE recordingAllowedProtocols = GlobalValue.License.getRecordingAllowedProtocols();

                log.info(string.Format("[INFO] ApplyLicense : licenseFeature({0}) maxLicenseChannelCount({1}) MaxRecordingChannel({2}) recordingAllowedProtocols({3})", 
                    GlobalValue.License.featureId, maxLicenseChannelCount, maxRecordingChannelCount, recordingAllowedProtocols));
                
                // evtObj collects each unit whose flag was toggled. The four lists hold units
                // whose connect or disconnect request is deferred until after the event has been
                // raised.
                EventObj evtObj = new EventObj(EVENT_TYPE.DA_STAT);
                List<Unit> lstDelayedRequestConnectCamera = new List<Unit>();
                List<Unit> lstDelayedRequestConnectComponent = new List<Unit>();
                List<Unit> lstDelayedRequestDisconnectComponent = new List<Unit>();
                List<Unit> lstDelayedRequestDisconnectCamera = new List<Unit>();
                
                // An invalid license takes the else branch, which blocks the recorder and all its
                // sub-channels whatever the recorder type.
                if (GlobalValue.License.isValidLicense() == true)
                {
                    // 처음 연결이거나, 차단 상태에서 풀린 경우
                    if (((Recorder)recorder).RecorderType == RECORDER_TYPE.BASIC_STANDALONE)
                    {
                        // GetSubChannels fills a dictionary of unit groups keyed by string, with
                        // CHANNEL_TYPE.NONE passed as the filter. The loop below treats each group
                        // as one camera entry plus its related units.
                        Dictionary<string, List<Unit>> subChannelList = new Dictionary<string, List<Unit>>();
                        int deviceCounter = 0;
                        Units.inst().GetSubChannels(recorder.Uuid, ref subChannelList, out deviceCounter, CHANNEL_TYPE.NONE);
                        // Under a valid license the standalone recording server itself is never
                        // blocked, so a set flag is cleared and the server is reported as
                        // reactivated.
                        if ((recorder.Capability & ENTITY_CAPABILITY.LICENSE_CHECK) == ENTITY_CAPABILITY.LICENSE_CHECK)
                        {
                            recorder.Capability &= ~ENTITY_CAPABILITY.LICENSE_CHECK;
                            evtObj.m_lstData.Add(recorder);
                        }

                        // licensedCameraCounter counts groups that still hold at least one
                        // unblocked camera and is checked against MaxLicenseChannel.
                        // recordableCameraCounter counts the unblocked camera units themselves and
                        // is checked against MaxRecordingChannel.
                        int licensedCameraCounter = 0;
                        int recordableCameraCounter = 0;
                        foreach (KeyValuePair<string, List<Unit>> camera in subChannelList)
                        {
                            Camera updateCamera = camera.Value.Find(obj => obj.ChannelType == CHANNEL_TYPE.CAMERA) as Camera;
                            DEVICE_PROTOCOL_TYPE devProtocol = updateCamera.NetInfo.m_nDevProtocolType;

                            // 재연결 대상에 추가
                            if ((updateCamera.Status & SVR_STATUS.DA_CONNECTED) != SVR_STATUS.DA_CONNECTED)
                            {
                                // Any camera that is not DA_CONNECTED is queued for reconnect,
                                // even if it is blocked later in this same pass.
                                lstDelayedRequestConnectCamera.Add(updateCamera);
                            }

                            // A protocol with no bit in the allowed mask gives 0 here. For
                            // example, with allowed A|B, a camera using C is blocked together with
                            // its whole group and is not counted against either limit.
                            if ((devProtocol & recordingAllowedProtocols) == 0)
                            {
                                List<Unit> updatedObjects = camera.Value.FindAll(obj => (obj.Capability & ENTITY_CAPABILITY.LICENSE_CHECK) != ENTITY_CAPABILITY.LICENSE_CHECK);
                                foreach (Unit obj in updatedObjects)
                                {
                                    obj.Capability |= ENTITY_CAPABILITY.LICENSE_CHECK;
                                    evtObj.m_lstData.Add(obj);
                                }

                                continue;
                            }

                            // Only cameras that are still unblocked are counted. This branch never
                            // clears a camera's flag, so a camera blocked in an earlier pass stays
                            // blocked and uncounted.
                            List<Unit> recordableCameras = camera.Value.FindAll(obj => obj.ChannelType == CHANNEL_TYPE.CAMERA && (obj.Capability & ENTITY_CAPABILITY.LICENSE_CHECK) != ENTITY_CAPABILITY.LICENSE_CHECK);
                            if (recordableCameras != null && recordableCameras.Count > 0)
                            {
                                licensedCameraCounter++;
                                recordableCameraCounter += recordableCameras.Count;
                            }
                        }

                        // When either limit is exceeded, groups are blocked from last to first
                        // until both counters fit. Example: MaxLicenseChannel 2 and three licensed
                        // one-camera groups give counters 3/3. The last group is blocked, bringing
                        // them to 2/2, and the next iteration breaks.
                        if ((licensedCameraCounter > maxLicenseChannelCount) || (recordableCameraCounter > maxRecordingChannelCount))
                        {
                            // Enumerable.Reverse makes the groups enumerated last lose their
                            // license first, while the earlier ones keep it.
                            foreach (KeyValuePair<string, List<Unit>> camera in Enumerable.Reverse(subChannelList))
                            {
                                // releasable matches the cameras counted above: camera type,
                                // allowed protocol, not blocked. A group with none of these added
                                // nothing to the counters, so it is skipped.
                                List<Unit> releasable = camera.Value.FindAll(obj => obj.ChannelType == CHANNEL_TYPE.CAMERA && (((Camera)obj).NetInfo.m_nDevProtocolType & recordingAllowedProtocols) > 0 && (obj.Capability & ENTITY_CAPABILITY.LICENSE_CHECK) != ENTITY_CAPABILITY.LICENSE_CHECK);
                                if (releasable == null || releasable.Count == 0)
                                {
                                    continue;
                                }

                                // The limits are checked before blocking, so the walk stops as
                                // soon as both counters are within their limits.
                                if (licensedCameraCounter <= maxLicenseChannelCount && recordableCameraCounter <= maxRecordingChannelCount)
                                {
                                    break;
                                }

                                List<Unit> updatedObjects = camera.Value.FindAll(obj => (obj.Capability & ENTITY_CAPABILITY.LICENSE_CHECK) != ENTITY_CAPABILITY.LICENSE_CHECK);
                                foreach (Unit obj in updatedObjects)
                                {
                                    obj.Capability |= ENTITY_CAPABILITY.LICENSE_CHECK;
                                    evtObj.m_lstData.Add(obj);
                                }

                                // Blocking a group reverses exactly what it added: one licensed
                                // group and its releasable camera count.
                                licensedCameraCounter--;
                                recordableCameraCounter -= releasable.Count;
                            }
                        }
                    }
                    else
                    {
                        // 연결 가능 프로토콜
                        if ((recorder.Capability & ENTITY_CAPABILITY.LICENSE_CHECK) == ENTITY_CAPABILITY.LICENSE_CHECK &&
                            ((Recorder)recorder).NetInfo.m_nDevProtocolType == (((Recorder)recorder).NetInfo.m_nDevProtocolType & recordingAllowedProtocols))
                        {
                            // This is reached only when the recorder is flagged and its protocol
                            // bits are a subset of the allowed mask, because x == (x & mask). A
                            // value with two bits passes only if both are allowed. A disconnected
                            // recorder is queued for connect.
                            if ((recorder.Status & SVR_STATUS.DA_CONNECTED) != SVR_STATUS.DA_CONNECTED)
                            {
                                lstDelayedRequestConnectComponent.Add(recorder);
                            }

                            if ((recorder.Capability & ENTITY_CAPABILITY.LICENSE_CHECK) == ENTITY_CAPABILITY.LICENSE_CHECK)
                            {
                                recorder.Capability &= ~ENTITY_CAPABILITY.LICENSE_CHECK;
                                evtObj.m_lstData.Add(recorder);

                                // Reactivating the recorder clears the flag on every sub-channel
                                // returned. Cameras come back with their recorder, and no
                                // per-camera limit is counted in this branch.
                                List<Unit> updateCamera = new List<Unit>();
                                Units.inst().GetSubChannels(recorder.Uuid, ref updateCamera);
                                foreach (Unit subChannel in updateCamera)
                                {
                                    subChannel.Capability &= ~ENTITY_CAPABILITY.LICENSE_CHECK;
                                    evtObj.m_lstData.Add(subChannel);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The block is applied only to a recorder that is not already flagged, so
                    // repeated calls with an invalid license produce no further events or
                    // disconnects.
                    log.error(string.Format("[INFO] ApplyLicense : NOT ALLOWED ALL CHANNELS [licenseFeature({0})] => LICENSE DEACTIVATE!", GlobalValue.License.featureId));
                    if ((recorder.Capability & ENTITY_CAPABILITY.LICENSE_CHECK) != ENTITY_CAPABILITY.LICENSE_CHECK)
                    {
                        recorder.Capability |= ENTITY_CAPABILITY.LICENSE_CHECK;
                        // A disconnect request is queued only for a connected recorder. Its
                        // sub-channels are flagged but get no disconnect request of their own
                        // here.
                        if ((recorder.Status & SVR_STATUS.DA_CONNECTED) == SVR_STATUS.DA_CONNECTED)
                        {
                            lstDelayedRequestDisconnectComponent.Add(recorder);
                        }

                        evtObj.m_lstData.Add(recorder);

                        List<Unit> subChannelList = new List<Unit>();
                        Units.inst().GetSubChannels(recorder.Uuid, ref subChannelList);
                        foreach (Unit subChannel in subChannelList)
                        {
                            subChannel.Capability |= ENTITY_CAPABILITY.LICENSE_CHECK;
                            evtObj.m_lstData.Add(subChannel);
                        }
                    }
                }
                
                // When nothing changed, no event and no capability request are sent.
                if (evtObj.m_lstData.Count > 0)
                {
                    // The log splits the changed units by their final flag: set means newly
                    // blocked, clear means newly reactivated.
                    log.info(string.Format("[INFO] ApplyLicense : {0} object is license state changed! [activate -> deactivate ({1}) / deactivate -> activate ({2})]",
                        evtObj.m_lstData.Count,
                        evtObj.m_lstData.FindAll(obj => (((Unit)obj).Capability & ENTITY_CAPABILITY.LICENSE_CHECK) == ENTITY_CAPABILITY.LICENSE_CHECK).Count,
                        evtObj.m_lstData.FindAll(obj => (((Unit)obj).Capability & ENTITY_CAPABILITY.LICENSE_CHECK) != ENTITY_CAPABILITY.LICENSE_CHECK).Count
                        ));
                    // The event is delivered to both the CONFIG and SESSION managers.
                    OnEventEx(evtObj, new List<MAN_TYPE>() { MAN_TYPE.CONFIG, MAN_TYPE.SESSION });

                    RequestObj reqViewChannel = new RequestObj(REQ_TYPE.VIEWCHANNEL_CAPABILITY);
                    // Changed camera units that are child objects are also sent to the session
                    // manager in one VIEWCHANNEL_CAPABILITY request.
                    reqViewChannel.m_lstData.AddRange(evtObj.m_lstData.FindAll(obj => obj.DataType == BaseObject.ObjectType.Child_Object && ((Unit)obj).ChannelType == CHANNEL_TYPE.CAMERA));
                    
                    if (reqViewChannel.m_lstData.Count > 0)
                    {
                        RequestEx(ref reqViewChannel, MAN_TYPE.SESSION);
                    }
                }

                // Deferred requests go out in this order: component connect, camera connect,
                // component disconnect, camera disconnect. Each unit gets its own request with a
                // fresh sequence id.
                if (lstDelayedRequestConnectComponent.Count > 0)
                {
                    log.info(string.Format("[INFO] ApplyLicense : {0} component => connect", lstDelayedRequestConnectComponent.Count));

                    foreach (Unit unit in lstDelayedRequestConnectComponent)
                    {
                        RequestObj reqConnect = new RequestObj(REQ_TYPE.REC_SCONNECT, SUB_REQ_TYPE.REQ_CONNECT);
                        reqConnect.m_nSeqID = GetNextSeqID();
                        reqConnect.m_lstData.Add(unit);
                        RequestEx(ref reqConnect, MAN_TYPE.SESSION);
                    }
                }

                if (lstDelayedRequestConnectCamera.Count > 0)
                {
                    log.info(string.Format("[INFO] ApplyLicense : {0} camera => connect", lstDelayedRequestConnectCamera.Count));

                    foreach (Unit unit in lstDelayedRequestConnectCamera)
                    {
                        RequestObj reqConnect = new RequestObj(REQ_TYPE.CAM_SCONNECT, SUB_REQ_TYPE.REQ_CONNECT);
                        reqConnect.m_nSeqID = GetNextSeqID();
                        reqConnect.m_lstData.Add(unit);
                        RequestEx(ref reqConnect, MAN_TYPE.SESSION);
                    }
                }

                if (lstDelayedRequestDisconnectComponent.Count > 0)
                {
                    log.info(string.Format("[INFO] ApplyLicense : {0} component => disconnect", lstDelayedRequestDisconnectComponent.Count));

                    foreach (Unit unit in lstDelayedRequestDisconnectComponent)
                    {
                        RequestObj reqDisconnect = new RequestObj(REQ_TYPE.REC_SDISCONNECT);
                        reqDisconnect.m_nSeqID = GetNextSeqID();
                        reqDisconnect.m_lstData.Add(unit);
                        RequestEx(ref reqDisconnect, MAN_TYPE.SESSION);
                    }
                }

                if (lstDelayedRequestDisconnectCamera.Count > 0)
                {
                    log.info(string.Format("[INFO] ApplyLicense : {0} camera => disconnect", lstDelayedRequestDisconnectCamera.Count));

                    foreach (Unit unit in lstDelayedRequestDisconnectCamera)
                    {
                        RequestObj reqDisconnect = new RequestObj(REQ_TYPE.CAM_SDISCONNECT);
                        reqDisconnect.m_nSeqID = GetNextSeqID();
                        reqDisconnect.m_lstData.Add(unit);
                        RequestEx(ref reqDisconnect, MAN_TYPE.SESSION);
                    }
                }
            }

            return (int)RES_CODE.SUCCESS;
        }

        // 라이센스 반영을 위한 타이머 
        private static void ApplyLicenseToAllCamerasCallback(object e)
        {
            // The timer callback reaches the instance through the static _sysMan and applies the
            // license to the unit whose Uuid is GlobalValue.RecordingServerUuid. The result code
            // is discarded.
            _sysMan.ApplyLicense(GlobalValue.RecordingServerUuid);
        }

        /// <summary>
        /// _alarmOutAutoCtrlList maps an alarm output Uuid to a UTC tick deadline. The map is
        /// copied under the lock so that requests are sent without holding it. Expired entries get
        /// an OFF request and are then removed.
        /// </summary>
        private static void AlarmOutAutoControlCallback(object e)
        {
            Dictionary<Guid, long> lstControlTick = null;
            lock (_alarmOutAutoCtrlList)
            {
                lstControlTick = new Dictionary<Guid, long>(_alarmOutAutoCtrlList);
            }
            
            List<Guid> lstUnregisterdUuids = new List<Guid>();
            foreach (KeyValuePair<Guid, long> controlTick in lstControlTick)
            {
                // Values are compared as absolute DateTime.UtcNow ticks of 100 ns. For example, a
                // deadline 5 s ahead is now plus 50,000,000.
                if (DateTime.UtcNow.Ticks > controlTick.Value)
                {
                    RequestObj req = new RequestObj(REQ_TYPE.ALARM);
                    AlarmOutCtrl alarmOutCtrl = new AlarmOutCtrl();
                    alarmOutCtrl.Uuid = controlTick.Key;

                    // A status of 0 is the value this callback sends for the OFF state named in
                    // the log line.
                    alarmOutCtrl.m_nStatus = 0;

                    req.m_lstData.Add(alarmOutCtrl);
                    
                    log.debugf("[AlarmOutAutoControlCallback] Uuid({0}) - AutoControl -> OFF", controlTick.Key);
                    lstUnregisterdUuids.Add(controlTick.Key);
                    _sysMan.Request(ref req);
                }
            }

            // Removal takes the lock again, after the requests have been sent, and goes by Guid
            // only.
            lock (_alarmOutAutoCtrlList)
            {
                foreach(Guid uuid in lstUnregisterdUuids)
                {
                    _alarmOutAutoCtrlList.Remove(uuid);
                }
            }

            // A period of -1 disables repeating. The callback re-arms itself 250 ms after it
            // finishes, so its runs never overlap.
            _sysMan._alarmOutAutoControlTimer.Change(250, -1);
        }
        #endregion License

        #region PTZ

        /// <summary>
        /// This is the sleep between passes of ThreadGetAutoAbsPtz, which sets how often
        /// AUTO_ABS_OFF is resent.
        /// </summary>
        private const uint AUTO_ABS_PTZ_STOP_PERIOD_MILLSSECONDS = 2500; // 2.5초마다 RAISE AUTO ABS STOP 발생, 

        /// <summary>
        /// Loops until _isAutoAbsPtzThreadStart is cleared. The flag is checked only after each 2.5
        /// s sleep and pass, so stopping can lag by that much. Any exception is logged and the loop
        /// continues with the next pass.
        /// </summary>
        private void ThreadGetAutoAbsPtz()
        {

            log.info("[INFO] ThreadGetAutoAbsPtz START");

            // The array is reused across passes and resized to match lstStatus before each copy.
            UnitStatus[] status = null;

            List<Guid> lstRemovableUuidPtz = new List<Guid>();
            while (_isAutoAbsPtzThreadStart)
            {
                try
                {
                    Thread.Sleep((int)AUTO_ABS_PTZ_STOP_PERIOD_MILLSSECONDS);

                    // Statuses are copied under the Units lock so that the requests below are sent
                    // without holding it.
                    lock (Units.inst().lstStatus) //Unit::lstStatus
                    {
                        // Set status
                        if (status == null)
                        {
                            status = new UnitStatus[Units.inst().lstStatus.Count];
                        }
                        else if (status.Length != Units.inst().lstStatus.Count)
                        {
                            Array.Resize(ref status, Units.inst().lstStatus.Count);
                        }
                        Units.inst().lstStatus.CopyTo(status);
                    }

                    foreach (UnitStatus camera in status)
                    {
                        // Every camera with any auto-abs session IDs gets one AUTO_ABS_OFF request
                        // carrying all those sessions, on every pass.
                        if (camera.m_lstAutoAbsPtzSessID.Count > 0)
                        {
                            RequestObj reqObj = new RequestObj(REQ_TYPE.PTZ_CONTROL);
                            reqObj.m_nSeqID = GetNextSeqID();
                            reqObj.m_nParam = (int)HDigitalNode.PTZ_ABS;
                            PtzCtrl ptzCtrl = new PtzCtrl();
                            ptzCtrl.m_nCommand = PTZ_COMMAND.AUTO_ABS_OFF;
                            ptzCtrl.m_nAction = PTZ_ACTION.AUTO_ABS_NONE;
                            ptzCtrl.Uuid = camera.m_Uuid;
                            foreach (uint sessionId in camera.m_lstAutoAbsPtzSessID)
                            {
                                ptzCtrl.m_lstSessID.Add(sessionId);
                            }
                            reqObj.m_lstData.Add(ptzCtrl);
                            RequestEx(ref reqObj, MAN_TYPE.SESSION);
                        }
                    }

                    // GetTickCount is in milliseconds. A PTZ entry whose command is ON and whose
                    // CreateTick is more than 10000 ms old gets a request with the same command
                    // and action PTZ_FUNCTION_NONE, logged as a forced stop, and is then removed.
                    uint dwCurrentTime = Win32API.GetTickCount();
                    uint dwPush = 0;

                    lstRemovableUuidPtz.Clear();
                    lock (_ptzStartCameraList)
                    {
                        foreach (KeyValuePair<Guid, PtzCtrl> ptzStartCamera in _ptzStartCameraList)
                        {
                            if (ptzStartCamera.Value.m_nCommand == PTZ_COMMAND.ON)
                            {
                                if ((dwPush = Win32API.GetTickDiff(ptzStartCamera.Value.CreateTick, dwCurrentTime)) > 10000)
                                {
                                    // Keys are collected and removed after the enumeration because
                                    // a Dictionary cannot be modified while it is being
                                    // enumerated.
                                    lstRemovableUuidPtz.Add(ptzStartCamera.Key);

                                    RequestObj reqObj = new RequestObj(REQ_TYPE.PTZ_CONTROL);
                                    reqObj.m_nSeqID = GetNextSeqID();
                                    PtzCtrl ptzCtrl = new PtzCtrl();
                                    ptzCtrl.m_nCommand = ptzStartCamera.Value.m_nCommand;
                                    ptzCtrl.m_nAction = PTZ_ACTION.PTZ_FUNCTION_NONE;
                                    ptzCtrl.Uuid = ptzStartCamera.Key;
                                    reqObj.m_lstData.Add(ptzCtrl);

                                    log.infof("ThreadGetAutoAbsPtz : Uuid({0}) Ptz Timeout({1}), Forced PTZ Stop - CMD({2}/{3}),PtzCMD({4}/{5}),SeqID({6})",
                                        ptzStartCamera.Key, dwPush,
                                        reqObj.m_nCommand, reqObj.m_nSubCommand,
                                        ptzCtrl.m_nCommand, ptzCtrl.m_nAction,
                                        reqObj.m_nSeqID);
                                    RequestEx(ref reqObj, MAN_TYPE.SESSION);
                                }
                            }
                        }

                        foreach (Guid item in lstRemovableUuidPtz)
                        {
                            _ptzStartCameraList.Remove(item);
                        }
                    }
                }
                catch (Exception e)
                {
                    log.exception(e);
                }
            }
            log.info("[INFO] ThreadGetAutoAbsPtz END");
        }

        /// <summary>
        /// Stores or replaces the PtzCtrl for a camera. Its CreateTick is the start time that the
        /// 10 s timeout in ThreadGetAutoAbsPtz measures from.
        /// </summary>
        private void StartPtzControl(Guid uuid, PtzCtrl nTicks)
        {
            lock (_ptzStartCameraList)
            {
                if (_ptzStartCameraList.ContainsKey(uuid))
                {
                    _ptzStartCameraList[uuid] = nTicks;
                }
                else
                {
                    _ptzStartCameraList.Add(uuid, nTicks);
                }
            }
        }

        /// <summary>
        /// Removing a Uuid that is not present does nothing.
        /// </summary>
        private void StopPtzControl(Guid uuid)
        {
            lock (_ptzStartCameraList)
            {
                _ptzStartCameraList.Remove(uuid);
            }
        }

        /// <summary>
        /// Reports whether a camera has a tracked PTZ entry. The entry disappears on StopPtzControl
        /// or after the forced stop in ThreadGetAutoAbsPtz.
        /// </summary>
        private bool IsPtzControl(Guid uuid)
        {
            lock (_ptzStartCameraList)
            {
                return _ptzStartCameraList.ContainsKey(uuid);
            }
        }

        #endregion PTZ

        #region Others

        /// <summary>
        /// Moves all queued requests out under the lock and sends them outside it, so producers are
        /// not blocked while requests are sent. If one request throws, it is marked REQUEST_EXCEP
        /// and returned through OnResponse, and the rest of the batch continues. An empty queue
        /// sleeps 10 ms.
        /// </summary>
        private void ThreadRequestDispatch()
        {
            log.info("[INFO] ThreadRequestDispatch START ");

            while (_isRequestThreadStart)
            {
                try
                {
                    Queue<RequestObj> reqQueue = null;
                    lock (_recvRequestQueue)
                    {
                        if (_recvRequestQueue.Count > 0)
                        {
                            reqQueue = new Queue<RequestObj>(_recvRequestQueue);
                            _recvRequestQueue.Clear();
                        }
                    }

                    if (reqQueue != null)
                    {
                        while (reqQueue.Count > 0)
                        {
                            RequestObj obj = reqQueue.Dequeue();
                            if (obj != null)
                            {
                                try
                                {
                                    SendRequest(obj);
                                }
                                catch (Exception e)
                                {
                                    obj.m_nResCode = RES_CODE.REQUEST_EXCEP;

                                    log.exception($"CMD({obj.m_nCommand}/{obj.m_nSubCommand}) Seq({obj.m_nSeqID}) ReqMan({obj.PeekLastManType()}) - Exception", e);
                                    OnResponse(obj);
                                }
                            }
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
                catch (Exception e)
                {
                    log.exception(e);
                }
            }

            log.info("[INFO] ThreadRequestDispatch END ");
        }

        /// <summary>
        /// Uses the same snapshot-and-drain pattern as ThreadRequestDispatch. RESPONSE items go to
        /// Response and EVENT items to Event, and other types are dropped. An exception in a
        /// handler reaches the outer catch, and the rest of that local batch is dropped with it.
        /// </summary>
        private void ThreadWork()
        {
            log.info(@"[INFO] ThreadWork START ");

            while (_isWorkThreadStart)
            {
                try
                {
                    Queue<RecvData> qData = null;
                    lock (_recvDataQueue)
                    {
                        if (_recvDataQueue.Count > 0)
                        {
                            qData = new Queue<RecvData>(_recvDataQueue);
                            _recvDataQueue.Clear();
                        }
                    }

                    if (qData != null)
                    {
                        while (qData.Count > 0)
                        {
                            RecvData obj = qData.Dequeue();
                            if (obj != null)
                            {
                                switch (obj.m_nType)
                                {
                                    case RECV_DATA_TYPE.RESPONSE:
                                        Response(obj.m_ResObj);
                                        break;

                                    case RECV_DATA_TYPE.EVENT:
                                        Event(obj.m_EvtObj);
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
                catch (Exception e)
                {
                    log.exception(e);
                }
            }

            log.info(@"[INFO] ThreadWork END ");
        }

        #endregion Others

        /// <summary>
        /// Compares the current UTC tick with the one saved on the previous run. A gap of more than
        /// 10 s in either direction raises SendTimeChangedEvent with the previous tick. The first
        /// run, when the saved tick is 0, only records the time. Normal elapsed time counts toward
        /// the gap, so with a 1000 ms period a 15 s forward jump shows a gap of about 16 s.
        /// </summary>
        private void OnTimer_TimeChangedCheck(object obj)
        {
            long curTimeUtcTick = DateTime.UtcNow.Ticks;

            try
            {
                if (_lastUtcTimeTick != 0)
                {
                    if (_lastUtcTimeTick <= curTimeUtcTick)
                    {
                        if ((curTimeUtcTick - _lastUtcTimeTick) > 100000000) // 10s in 100ns increments
                        {
                            SendTimeChangedEvent(_lastUtcTimeTick);
                        }
                    }
                    else
                    {
                        if ((_lastUtcTimeTick - curTimeUtcTick) > 100000000) // 10s in 100ns increments
                        {
                            SendTimeChangedEvent(_lastUtcTimeTick);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.exception(e);
            }
            finally
            {
                // The finally block saves the tick and re-arms the timer even after an exception.
                // A period of 0 makes it one-shot, and ?. skips re-arming once the timer is null.
                _lastUtcTimeTick = curTimeUtcTick;

                _timeChangeDetectTimer?.Change(_timeChangedCheckPeriodMilliSeconds, 0);
            }
        }

        /// <summary>
        /// True only for a RECORDER whose type is BASIC_STANDALONE, the same case ApplyLicense
        /// handles with per-camera limit counting.
        /// </summary>
        private bool IsRecordingServer(Unit channel)
        {
            // Recording Server
            if (channel != null &&
                channel.ChannelType == CHANNEL_TYPE.RECORDER &&
                ((Recorder)channel).RecorderType == RECORDER_TYPE.BASIC_STANDALONE)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stops a Windows service, waiting up to 90 s. On a timeout the processes found for the
        /// service's PathName are killed and true is returned. On any other exception the same kill
        /// runs and false is returned. A service in a state not listed, such as Stopped, is left
        /// alone and true is returned.
        /// </summary>
        public static bool StopWin32Service(string strServiceName)
        {
            try
            {
                // write log
                log.infof("SystemMan.StopWin32Service({0})", strServiceName);

                ManagementPath wmiPath = new ManagementPath(string.Format(@"Win32_Service.Name='{0}'", EscapeWqlString(strServiceName)));

                TimeSpan timeout = new TimeSpan(0, 0, 90);

                if (wmiPath != null)
                {
                    using (ServiceController service = new ServiceController())
                    {
                        service.ServiceName = strServiceName;
                        // Status is read once. Pending states are included, so Stop is called on
                        // them too before the wait.
                        switch (service.Status)
                        {
                            case ServiceControllerStatus.Running:
                            case ServiceControllerStatus.Paused:
                            case ServiceControllerStatus.ContinuePending:
                            case ServiceControllerStatus.PausePending:
                            case ServiceControllerStatus.StopPending:
                            case ServiceControllerStatus.StartPending:
                                service.Stop();
                                // WaitForStatus itself throws
                                // System.ServiceProcess.TimeoutException when the timeout elapses,
                                // so both that throw and the one below reach the timeout handler.
                                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                                if (service.Status != ServiceControllerStatus.Stopped)
                                {
                                    throw new System.ServiceProcess.TimeoutException();
                                }

                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (System.ServiceProcess.TimeoutException e)
            {
                log.exception(strServiceName, e);

                // PathName is the service's executable path as reported by WMI Win32_Service. Each
                // match is passed to KillWin32Process.
                ManagementObjectSearcher mosearcher = new ManagementObjectSearcher(string.Format(@"SELECT PathName FROM Win32_Service WHERE Name='{0}'", EscapeWqlString(strServiceName)));
                foreach (ManagementObject moService in mosearcher.Get())
                {
                    KillWin32Process((string)moService["PathName"]);
                }
                return true;
            }
            catch (Exception e)
            {
                log.exception(strServiceName, e);

                ManagementObjectSearcher mosearcher = new ManagementObjectSearcher(string.Format(@"SELECT PathName FROM Win32_Service WHERE Name='{0}'", EscapeWqlString(strServiceName)));
                foreach (ManagementObject moService in mosearcher.Get())
                {
                    KillWin32Process((string)moService["PathName"]);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the backslash added for a quote is
        /// not doubled again. For example, a'b\c becomes a\'b\\c, and null stays null.
        /// </summary>
        private static string EscapeWqlString(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
