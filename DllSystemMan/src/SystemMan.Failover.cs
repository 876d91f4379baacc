/*
 * Handles the system manager's failover, failback, device consistency, RAID and RTSP session key
 * requests, and it tracks talk-back audio capture per camera. Failover, failback, enable and
 * disable requests first copy the gateway's failover flags onto the stored MediaGateway through
 * UpdateFailoverData. They then send per-unit camera or recorder requests through Request, each
 * with its own sequence id and this manager pushed as requestor. When the recording server is not
 * alive, failover channels are parked in _failoverChannels instead of being activated. Audio
 * capture state lives in _audioCaptureList, keyed by camera Uuid, and each AudioCapture reports
 * back through OnTalkMediaData, which forwards frames and stop notices to GW_MANAGER.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;

namespace DllSystemMan
{
    public partial class SystemMan : BaseMan
    {
        #region Callback

        /// <summary>
        /// Starts or stops talk-back capture for one network camera. Every path returns
        /// ID_ERROR_NONE, including null input, an unknown camera and a missing entry on stop, so
        /// callers see success and the outcome shows only in the log.
        /// </summary>
        private int UpdateAudioCaptureStatus(MediaTalkCtrl medTalkCtrl, TalkInfo talkInfo, MAN_TYPE nReqManType, uint clientSessionID, uint cmdSeqID)
        {
            if (medTalkCtrl == null || talkInfo == null)
            {
                log.warnf("[ERROR] UpdateAudioCaptureStatus - Data is null, MediaTalkCtrl[{0}] /  TalkInfo[{1}]", (medTalkCtrl == null ? "NULL" : "NOT NULL"), (talkInfo == null ? "NULL" : "NOT NULL"));
                return (int)ERR_TYPE.ID_ERROR_NONE;
            }
            // The camera is found through the Uuid in talkInfo, not through the control entry.
            // Only NETWORK_CAMERA_CHANNEL units go on; any other unit, or no unit, takes the
            // warning branch.
            Unit unit = Units.inst().GetChannel(talkInfo.m_CameraUuid);

            if (unit != null && unit.ChannelType == CHANNEL_TYPE.NETWORK_CAMERA_CHANNEL)
            {
                Camera cam = (Camera)unit;
                AudioCaptureInfo audioInfo = null;
                // TryGetValue leaves audioInfo null when the camera has no entry. That null
                // chooses between create and replace on START, and between remove and error on
                // STOP.
                _audioCaptureList.TryGetValue(cam.Uuid, out audioInfo);

                // Control values other than START and STOP match no case and leave the list
                // unchanged.
                switch (medTalkCtrl.m_nControl)
                {
                    case MEDIA_CONTROL.CONTROL_START:
                        if (audioInfo != null)
                        {
                            if (audioInfo.m_AudioCapture != null)
                            {
                                // Clearing bCapturing on the old capture comes before replacing
                                // it. The existing entry is reused, so its stored requestor type
                                // and entry keep their first values while only the capture object
                                // changes, which is why the log prints audioInfo.m_nReqManType
                                // rather than nReqManType.
                                audioInfo.m_AudioCapture.bCapturing = false;
                                log.warnf("UpdateAudioCaptureStatus - Exist AudioCapture (CamUuid : {0}, ReqMan : {1}, clientSessionID: {2}), Stop Capturing and Recreate", cam.Uuid, audioInfo.m_nReqManType, clientSessionID);
                            }
                            // Passing OnTalkMediaData as the callback routes the new capture's
                            // frames and stop notice back into this class.
                            audioInfo.m_AudioCapture = new AudioCapture(OnTalkMediaData, talkInfo, cam, nReqManType, clientSessionID, cmdSeqID);
                            log.infof("UpdateAudioCaptureStatus - Add AudioCapture (CamUuid : {0}, ReqMan : {1}, clientSessionID : {2}),", cam.Uuid, audioInfo.m_nReqManType, clientSessionID);
                            log.infof("UpdateAudioCaptureStatus : CamUuid({0}) \nTalkInfo => Codec({1}) Channel({2}) BitPerSample({3}) SampleRate({4})", cam.Uuid, cam.m_AudioOutInfo.m_nCodec, cam.m_AudioOutInfo.m_nChannel, cam.m_AudioOutInfo.m_nBitsPerSample, cam.m_AudioOutInfo.m_nSampleRate);
                        }
                        else
                        {
                            // A first START needs at least one entry in medTalkCtrl.m_lstEntry,
                            // because entry 0 is stored in the new info. The key is absent here,
                            // as TryGetValue just failed, so Add does not hit a duplicate.
                            _audioCaptureList.Add(cam.Uuid, new AudioCaptureInfo(cam.Uuid, nReqManType, clientSessionID, medTalkCtrl.m_lstEntry[0],
                                                                                    new AudioCapture(OnTalkMediaData, talkInfo, cam, nReqManType, clientSessionID, cmdSeqID)));
                            log.warnf("UpdateAudioCaptureStatus : NOT FOUND AudioCaptureInfo - Add AudioCaptureInfo, CamUuid({0}), ReqMan : {1}, clientSessionID : {2}:", cam.Uuid, nReqManType, clientSessionID);
                        }
                        break;
                    case MEDIA_CONTROL.CONTROL_STOP:
                        if (audioInfo != null)
                        {
                            if (audioInfo.m_AudioCapture != null)
                            {
                                // The capture is flagged off before its entry is dropped, so the
                                // removed object is not left running.
                                audioInfo.m_AudioCapture.bCapturing = false;
                                log.infof("UpdateAudioCaptureStatus - Stop Capturing (CamUuid : {0}, ReqMan : {1}, clientSessionID : {2})", unit.Uuid, audioInfo.m_nReqManType, clientSessionID);
                            }
                            log.infof("UpdateAudioCaptureStatus - Remove AudioCapture (CamUuid : {0}, ReqMan : {1}, clientSessionID : {2})", unit.Uuid, audioInfo.m_nReqManType, clientSessionID);
                            // unit.Uuid is the same key as cam.Uuid used on START, because cam is
                            // this unit cast.
                            _audioCaptureList.Remove(unit.Uuid);
                        }
                        else
                        {
                            log.errorf("UpdateAudioCaptureStatus - AudioCaptureInfo is null (CamUuid : {0}), Failed Talk Stop", unit.Uuid);
                        }
                        break;
                }
            }
            else
            {
                log.warnf("UpdateAudioCaptureStatus - camUnit(CamUuid : {0}) is null", talkInfo.m_CameraUuid);
            }

            return (int)ERR_TYPE.ID_ERROR_NONE;
        }

        /// <summary>
        /// Compares every component and channel in an incoming DeviceInfoList with the locally held
        /// unit through Units.EqualChannelAttribute. Local units that differ are collected into one
        /// SYS_CHANGED_OBJECT event. Uuids without a local unit are only logged.
        /// </summary>
        private int Req_CheckData(RequestObj ReqObj)
        {
            EventObj eventObj = new EventObj(EVENT_TYPE.SYS_CHANGED_OBJECT);
            List<Guid> idList = new List<Guid>();
            List<Guid> idListCam = new List<Guid>();

            // The exact GetType comparison means an empty list, or a first item of any other type
            // including a subclass, does nothing.
            if (ReqObj.m_lstData.Count > 0 && ReqObj.m_lstData[0].GetType() == typeof(DeviceInfoList))
            {
                foreach (var deviceInfo in ((DeviceInfoList)ReqObj.m_lstData[0]).lstDeviceInfo)
                {
                    Unit unit = Units.inst().GetChannel(deviceInfo.component.Uuid);
                    if (unit != null)
                    {
                        if (Units.EqualChannelAttribute(deviceInfo.component, unit) == false)
                        {
                            // The event carries the local Unit objects, not the incoming ones. The
                            // two Uuid lists exist only for the log line.
                            eventObj.m_lstData.Add(unit);
                            idList.Add(unit.Uuid);
                        }
                    }
                    else
                    {
                        log.error(string.Format("Component Uuid({0}) - No Object", deviceInfo.component.Uuid));
                    }
                    // Channels are still checked when their component had no local unit.
                    foreach (var channelInfo in deviceInfo.lstChannelInfo)
                    {
                        Unit unitCh = Units.inst().GetChannel(channelInfo.channel.Uuid);
                        if (unitCh != null)
                        {
                            if (Units.EqualChannelAttribute(channelInfo.channel, unitCh) == false)
                            {
                                eventObj.m_lstData.Add(unitCh);
                                idListCam.Add(unitCh.Uuid);
                            }
                        }
                        else
                        {
                            log.error(string.Format("Channel Uuid({0}) - No Object", channelInfo.channel.Uuid));
                        }
                    }
                }
                // The event is raised only on at least one mismatch. For example, two devices
                // where just one channel differs yield a one-object event.
                if (eventObj.m_lstData.Count > 0)
                {
                    string debugIdList = "";
                    string debugIdListCam = "";
                    foreach (Guid id in idList)
                    {
                        // Each Uuid is followed by a comma, so two ids log as "a,b," with a
                        // trailing comma.
                        debugIdList += (id.ToString() + ",");
                    }
                    foreach (Guid id in idListCam)
                    {
                        debugIdListCam += (id.ToString() + ",");
                    }

                    string sLog = string.Format("[INFO] Req_CheckData : {0} object update!", (eventObj.m_lstData.Count));
                    sLog += string.Format("Changed Uuid List\n => Component[{0}]\n => Channel[{1}]", debugIdList, debugIdListCam);
                    log.infof(sLog);

                    // The change event is addressed only to SYSTEM_MANAGER.
                    OnEventEx(eventObj, new List<MAN_TYPE>() { MAN_TYPE.SYSTEM_MANAGER });
                }
            }
            return (int)ERR_TYPE.ID_ERROR_NONE;
        }
        /// <summary>
        /// Enable only copies UseFailOver and FailoverStatus from the gateway in request item 0
        /// onto the stored gateway. A failed update is logged, and the method still returns
        /// ID_ERROR_NONE.
        /// </summary>
        private int Req_FailoverEnable(RequestObj ReqObj)
        {
            // The direct cast throws InvalidCastException if item 0 is another type, while a null
            // item is simply skipped by the check below.
            MediaGateway mg = (MediaGateway)ReqObj.m_lstData[0];
            if (mg != null)
            {
                if (UpdateFailoverData(mg.UseFailOver, mg.FailoverStatus) == false)
                {
                    log.error(string.Format("CMD[{0}/{1}] SEQ({2}) MG UPDATE FAILED", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID));
                }
            }
            return (int)ERR_TYPE.ID_ERROR_NONE;
        }
        /// <summary>
        /// Disable performs the same flag update, then tears down all failover cameras and
        /// recorders whether or not that update succeeded.
        /// </summary>
        private int Req_FailoverDisable(RequestObj ReqObj)
        {
            MediaGateway mg = (MediaGateway)ReqObj.m_lstData[0];
            if (mg != null)
            {
                if (UpdateFailoverData(mg.UseFailOver, mg.FailoverStatus) == false)
                {
                    log.error(string.Format("CMD[{0}/{1}] SEQ({2}) MG UPDATE FAILED", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID));
                }
            }
            DeleteAllFailoverCamera();
            DeleteAllFailoverRecorder();
            return (int)ERR_TYPE.ID_ERROR_NONE;
        }
        /// <summary>
        /// Expects the gateway at item 0 and a FailoverDeviceList at item 1. Cameras are activated
        /// now only when the recording server unit is found with the ALIVE bit set; otherwise they
        /// are kept for activation after it connects.
        /// </summary>
        private int Req_Failover(RequestObj ReqObj)
        {
            MediaGateway mg = (MediaGateway)ReqObj.m_lstData[0];
            if (mg != null)
            {
                if (UpdateFailoverData(mg.UseFailOver, mg.FailoverStatus) == false)
                {
                    log.error(string.Format("CMD[{0}/{1}] SEQ({2}) MG UPDATE FAILED", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID));
                }
            }
            
            FailoverDeviceList flDevice = (FailoverDeviceList)ReqObj.m_lstData[1];
            Recorder recorder = (Recorder)Units.inst().GetChannel(GlobalValue.RecordingServerUuid);
            // Only the ALIVE bit is tested, so a StatusEx holding ALIVE together with other flags
            // still passes.
            if (recorder != null && ((int)recorder.StatusEx & (int)DEVICE_STATUS.ALIVE) == (int)DEVICE_STATUS.ALIVE)
            {
                ActivateFailoverCamera(flDevice.channels);
            }
            else
            {
                log.info(string.Format("CMD[{0}/{1}] SEQ({2}) Recording Server is not connected. After connecting, failover camera will be connect.", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID));
                // Copies the channels into a new list, replacing any earlier pending list.
                _failoverChannels = new List<BaseChannel>(flDevice.channels);
            }

            //Recorder
            if (flDevice.lstRecorderInfo != null)
            {
                // A recorder whose MAC is already registered is logged and skipped. Each other
                // recorder gets one SUB_SYS_HA_RECORDER_DISCONNECT request carrying the recorder
                // first, followed by its channels.
                foreach (var recorderInfo in flDevice.lstRecorderInfo)
                {
                    if (Units.inst().DuplicateRecorder(recorderInfo.recorder.NetInfo.m_strMacAddress) == true)
                    {
                        log.error(string.Format("CMD[{0}/{1}] SEQ({2}) Recorder(MAC : {3}) is already registered - failover failed", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, recorderInfo.recorder.NetInfo.m_strMacAddress));
                    }
                    else
                    {
                        RequestObj reqObj = new RequestObj(REQ_TYPE.SYSTEM_REQUEST, SUB_REQ_TYPE.SUB_SYS_HA_RECORDER_DISCONNECT);
                        reqObj.m_nSeqID = GetNextSeqID();
                        reqObj.PushRequestor(ManType);

                        reqObj.m_lstData.Add(recorderInfo.recorder);
                        foreach (BaseChannel camera in recorderInfo.channels)
                        {
                            reqObj.m_lstData.Add(camera);
                        }
                        Request(ref reqObj);
                    }
                }
            }

            return (int)ERR_TYPE.ID_ERROR_NONE;
        }
        /// <summary>
        /// Failback removes only the listed cameras and recorders. It passes deleteRecData false,
        /// while disable-all marks each camera with DELETE_REC_DATA "1".
        /// </summary>
        private int Req_Failback(RequestObj ReqObj)
        {
            MediaGateway mg = (MediaGateway)ReqObj.m_lstData[0];
            if (mg != null)
            {
                if (UpdateFailoverData(mg.UseFailOver, mg.FailoverStatus) == false)
                {
                    log.error(string.Format("CMD[{0}/{1}] SEQ({2}) MG UPDATE FAILED", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID));
                }
            }

            // Item 1 is optional here. Without a FailbackDeviceList, only the gateway flags
            // change.
            if (ReqObj.m_lstData.Count > 1 && ReqObj.m_lstData[1].GetType() == typeof(FailbackDeviceList))
            {
                FailbackDeviceList fbDevice = (FailbackDeviceList)ReqObj.m_lstData[1];
                DeleteFailoverCamera(fbDevice.lstCameraUuid, false);
                DeleteFailoverRecorder(fbDevice.lstRecorderUuid);
            }
            return (int)ERR_TYPE.ID_ERROR_NONE;
        }
        private int Req_GetRaidDiskInfo(RequestObj ReqObj)
        {
            DriveGroupInfo DriveGroupInfo = new DriveGroupInfo();
            DriveGroupInfo.m_lstPhysicalDiskInfo = new List<PhysicalDiskInfo>();
            DriveGroupInfo.m_lstVirtualDiskInfo = new List<VirtualDiskInfo>();
            // The RAID state is filled into a local object, which is added to the request
            // before the response is built from it.
            mediaserver.service.Lombok.recorder_service.getRaidMonitoring(DriveGroupInfo);
            ReqObj.m_lstData.Add(DriveGroupInfo);
            return this.OnResponse(ReqObj);
        }

        /// <summary>
        /// Fills the caller's RtspSessionKeyInfo at item 0 with every session key. It answers with
        /// the same request object, so the result travels inside it.
        /// </summary>
        private int Req_GetAllRtspSesionKey(RequestObj ReqObj)
        {
            (ReqObj.m_lstData[0] as RtspSessionKeyInfo).SessionKeyList = Units.inst().GetAllRtspSessionKey();

            return OnResponse(ReqObj);
        }
        #endregion

        #region Method - UpdateFailoverData, DeleteFailoverCamera, ActivateFailoverCamera
        /// <summary>
        /// Returns false only when no gateway is stored, and then nothing changes. Both fields are
        /// set before UpdateChannel, so the stored gateway is written once with both values.
        /// </summary>
        private bool UpdateFailoverData(bool failoverConfig,  FAILOVER_STATUS failoverStatus)
        {
            MediaGateway mg = Units.inst().GetMediaGateway();
            if (mg != null)
            {
                mg.FailoverStatus = failoverStatus;
                mg.UseFailOver = failoverConfig;
                Units.inst().UpdateChannel(mg);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sends one SUB_CAM_FAILOVER_DISCONNECT_REQ per listed camera and passes its options as
        /// "1" or "0" strings in the unit's m_lstTempParam. A null list does nothing, and Uuids
        /// that are missing or not network cameras are logged and skipped.
        /// </summary>
        private void DeleteFailoverCamera(List<Guid> lstCameraUuid, bool deleteRecData)
        {
            if (lstCameraUuid != null)
            {
                foreach (var uuid in lstCameraUuid)
                {
                    Unit camUnit = Units.inst().GetChannel(uuid);
                    if (camUnit != null && camUnit.ChannelType == CHANNEL_TYPE.NETWORK_CAMERA_CHANNEL)
                    {
                        RequestObj AddReq = new RequestObj(REQ_TYPE.CAMERA_REQUEST, SUB_REQ_TYPE.SUB_CAM_FAILOVER_DISCONNECT_REQ);
                        AddReq.m_nSeqID = GetNextSeqID();
                        AddReq.PushRequestor(ManType);
                        AddReq.m_lstData.Add(camUnit);
                        // Each key is written whether or not it exists, so a value left by an
                        // earlier request is overwritten rather than reused.
                        if (camUnit.m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.DELETE_REC_DATA))
                            camUnit.m_lstTempParam[TEMP_PARAM_KEY.DELETE_REC_DATA] = (deleteRecData ? "1" : "0");
                        else
                            camUnit.m_lstTempParam.Add(TEMP_PARAM_KEY.DELETE_REC_DATA, (deleteRecData ? "1" : "0"));
                        // This path always sets SKIP_DELETE_REC_DB and SKIP_SEND_EVENT to "1";
                        // only DELETE_REC_DATA follows the argument.
                        if (camUnit.m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.SKIP_DELETE_REC_DB))
                            camUnit.m_lstTempParam[TEMP_PARAM_KEY.SKIP_DELETE_REC_DB] = "1";
                        else
                            camUnit.m_lstTempParam.Add(TEMP_PARAM_KEY.SKIP_DELETE_REC_DB, "1");
                        if (camUnit.m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.SKIP_SEND_EVENT))
                            camUnit.m_lstTempParam[TEMP_PARAM_KEY.SKIP_SEND_EVENT] = "1";
                        else
                            camUnit.m_lstTempParam.Add(TEMP_PARAM_KEY.SKIP_SEND_EVENT, "1");
                        // The temp params are set on the unit before the request that carries the
                        // unit is sent.
                        Request(ref AddReq);
                    }
                    else
                    {
                        log.error(string.Format("DisconnectFailoverCamera : Invalid Failover Uuid({0}) ExistUnit({1}) ChannelType({2})", uuid, (camUnit != null), (camUnit != null ? camUnit.ChannelType : 0)));
                    }
                }
            }           
        }
        /// <summary>
        /// Sends a disconnect for every camera from GetFailoverCameras with DELETE_REC_DATA "1" and
        /// SKIP_DELETE_REC_DB "0". SKIP_SEND_EVENT is not touched, so a "1" left by an earlier
        /// failback stays on the unit.
        /// </summary>
        private void DeleteAllFailoverCamera()
        {
            List<Unit> failoverList = Units.inst().GetFailoverCameras();
            if (failoverList != null)
            {
                foreach (var failoverCam in failoverList)
                {
                    RequestObj AddReq = new RequestObj(REQ_TYPE.CAMERA_REQUEST, SUB_REQ_TYPE.SUB_CAM_FAILOVER_DISCONNECT_REQ);
                    AddReq.m_nSeqID = GetNextSeqID();
                    AddReq.PushRequestor(ManType);
                    AddReq.m_lstData.Add(failoverCam);
                    if (failoverCam.m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.DELETE_REC_DATA))
                        failoverCam.m_lstTempParam[TEMP_PARAM_KEY.DELETE_REC_DATA] = "1";
                    else
                        failoverCam.m_lstTempParam.Add(TEMP_PARAM_KEY.DELETE_REC_DATA, "1");
                    if (failoverCam.m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.SKIP_DELETE_REC_DB))
                        failoverCam.m_lstTempParam[TEMP_PARAM_KEY.SKIP_DELETE_REC_DB] = "0";
                    else
                        failoverCam.m_lstTempParam.Add(TEMP_PARAM_KEY.SKIP_DELETE_REC_DB, "0");
                    Request(ref AddReq);
                }
            }

            // This request carries no unit data and is sent even when the camera list was null or
            // empty.
            RequestObj camMgReq = new RequestObj(REQ_TYPE.CAMERA_REQUEST, SUB_REQ_TYPE.SUB_CAM_DELETE_ALL_FAILOVER_REQ);
            camMgReq.m_nSeqID = GetNextSeqID();
            camMgReq.PushRequestor(ManType);
            Request(ref camMgReq);
        }
        /// <summary>
        /// Sends one disconnect request per unit from GetFailoverRecorder; a null list sends
        /// nothing.
        /// </summary>
        private void DeleteAllFailoverRecorder()
        {
            List<Unit> failoverList = Units.inst().GetFailoverRecorder();
            if (failoverList != null)
            {
                foreach (var failoverRec in failoverList)
                {
                    RequestObj AddReq = new RequestObj(REQ_TYPE.CAMERA_REQUEST, SUB_REQ_TYPE.SUB_SYS_HA_RECORDER_DISCONNECT);
                    AddReq.m_nSeqID = GetNextSeqID();
                    AddReq.PushRequestor(ManType);
                    AddReq.m_lstData.Add(failoverRec);
                    Request(ref AddReq);
                }
            }
        }
        private void DeleteFailoverRecorder(List<Guid> lstRecorderUuid)
        {
            if (lstRecorderUuid != null)
            {
                foreach (var uuid in lstRecorderUuid)
                {
                    Unit recoderUnit = Units.inst().GetChannel(uuid);
                    // Only units of FAILOVER_RTSP_RECORDER_CHANNEL type get a request; anything
                    // else is logged by Uuid.
                    if (recoderUnit != null && recoderUnit.ChannelType == CHANNEL_TYPE.FAILOVER_RTSP_RECORDER_CHANNEL)
                    {
                        RequestObj AddReq = new RequestObj(REQ_TYPE.CAMERA_REQUEST, SUB_REQ_TYPE.SUB_SYS_HA_RECORDER_DISCONNECT);
                        AddReq.m_nSeqID = GetNextSeqID();
                        AddReq.PushRequestor(ManType);
                        AddReq.m_lstData.Add(recoderUnit);
                        Request(ref AddReq);
                    }
                    else
                    {
                        log.error(string.Format("DeleteFailoverRecorder : Invalid Failover Uuid({0}) ExistUnit({1}) ChannelType({2})", uuid, (recoderUnit != null), (recoderUnit != null ? recoderUnit.ChannelType : 0)));
                    }
                }
            }
        }

        /// <summary>
        /// Groups incoming channels by m_strDeviceID, so each device is handled once. Each group is
        /// sorted with channelCompareForSorting and filtered to network-camera channels, and groups
        /// with no such channel are skipped. A null list does nothing.
        /// </summary>
        private void ActivateFailoverCamera(List<BaseChannel> failoverChannels)
        {
            if (failoverChannels != null)
            {
                Dictionary<string, List<BaseChannel>> dicByDeviceId = new Dictionary<string, List<BaseChannel>>();

                foreach (var ch in failoverChannels)
                {
                    if (!dicByDeviceId.ContainsKey(ch.m_strDeviceID))
                    {
                        dicByDeviceId.Add(ch.m_strDeviceID, new List<BaseChannel>());
                    }
                    dicByDeviceId[ch.m_strDeviceID].Add(ch);
                }

                foreach (var ch in dicByDeviceId)
                {
                    // ToList makes a copy, so sorting does not reorder the list held in the
                    // dictionary.
                    List<BaseChannel> listCh = ch.Value.ToList();
                    List<BaseChannel> sortedCh = null;

                    if(listCh != null)
                    {
                        listCh.Sort(Units.inst().channelCompareForSorting);
                    }

                    if (listCh != null)
                    {
                        sortedCh = listCh.FindAll(obj => (obj.ChannelType == CHANNEL_TYPE.NETWORK_CAMERA_CHANNEL));
                    }

                    if ((sortedCh != null) && (sortedCh.Count > 0))
                    {
                        // Builds "uuid /" pieces only for the log lines below.
                        string uuidLog = "";
                        foreach (var f_channel in sortedCh)
                        {
                            uuidLog += string.Format("{0} /", f_channel.Uuid);
                        }
                        bool bSameDevice = false;
                        // The duplicate check uses only the MAC of the first sorted camera, so it
                        // stands for the whole group. When bSameDevice is true, the device is
                        // already a failover camera and all its camera channels are resent in one
                        // CAMERA_REQUEST_EX; otherwise the group is refused.
                        if (Units.inst().DuplicataCamera(((Camera)sortedCh[0]).NetInfo.m_strMacAddress, out bSameDevice) == true)
                        {
                            if (bSameDevice)
                            {
                                log.warn(string.Format("ActivateFailoverCamera : Camera(MAC : {0}) CH({1})  is already registered as Failover camera - Connecting, Uuid => {2}"
                                    , ((Camera)sortedCh[0]).NetInfo.m_strMacAddress, sortedCh.Count, uuidLog));
                                RequestObj reqObj = new RequestObj(REQ_TYPE.CAMERA_REQUEST_EX);
                                reqObj.m_nSeqID = GetNextSeqID();
                                reqObj.PushRequestor(ManType);
                                reqObj.m_lstData.AddRange(sortedCh);
                                Request(ref reqObj);
                            }
                            else
                            {
                                log.error(string.Format("ActivateFailoverCamera : Camera(MAC : {0}) CH({1})  is already registered - failover failed, Uuid => {2}"
                                    , ((Camera)sortedCh[0]).NetInfo.m_strMacAddress, sortedCh.Count, uuidLog));
                            }
                        }
                        else
                        {
                            log.info(string.Format("ActivateFailoverCamera : Camera(MAC : {0}) CH({1}) is registering as Failover camera, Uuid => {2}", ((Camera)sortedCh[0]).NetInfo.m_strMacAddress, sortedCh.Count, uuidLog));

                            // For a new device, every channel in the group is added to Units,
                            // including any that are not network cameras, but the request carries
                            // only the first sorted camera. For example, a group of four camera
                            // channels and one other channel adds five units and sends one
                            // request.
                            foreach (Unit newChannel in listCh)
                            {
                                Units.inst().AddChannel(newChannel);
                            }

                            RequestObj reqObj = new RequestObj(REQ_TYPE.CAMERA_REQUEST_EX);
                            reqObj.m_nSeqID = GetNextSeqID();
                            reqObj.PushRequestor(ManType);
                            reqObj.m_lstData.Add(sortedCh[0]);
                            Request(ref reqObj);
                        }
                    }
                }     
            }
        }
        #endregion

        #region Method for Audio Capture
        /// <summary>
        /// Callback given to each AudioCapture. It wraps a frame or a stop notice in a
        /// MediaTalkCtrl with a single TalkEntry for the camera channel and component. It then
        /// sends the ctrl followed by talkInfo to GW_MANAGER, with the capture's original
        /// requesting manager pushed as requestor.
        /// </summary>
        private void OnTalkMediaData(Guid camChannelUuid, Guid componentUuid, CODEC_TYPE nCodec, byte[] btFrameData, REQ_TYPE reqType, TalkInfo talkInfo, MAN_TYPE reqManType)
        {
            RequestObj reqObj = null;

            MediaTalkCtrl medTalkCtrl = new MediaTalkCtrl();
            medTalkCtrl.m_lstEntry.Add(new MediaTalkCtrl.TalkEntry(camChannelUuid, 0, 0, componentUuid));
            medTalkCtrl.ParentUuid = componentUuid;

            switch (reqType)
            {
                case REQ_TYPE.TALK_STOP_NOTIFY:
                    reqObj = new RequestObj(REQ_TYPE.TALK_STOP_NOTIFY);
                    // Stop notices carry m_nParam 1 and CONTROL_STOP, while data requests instead
                    // carry the codec and frame bytes.
                    reqObj.m_nParam = 1;
                    medTalkCtrl.m_nControl = MEDIA_CONTROL.CONTROL_STOP;
                    break;
                case REQ_TYPE.TALK_MEDIA_DATA:
                    reqObj = new RequestObj(REQ_TYPE.TALK_MEDIA_DATA);
                    medTalkCtrl.m_nControl = MEDIA_CONTROL.CONTROL_TALK_DATA;
                    medTalkCtrl.m_nCodec = nCodec;
                    medTalkCtrl.m_btFrameData = btFrameData;
                    break;
            }
            
            // Request types other than the two handled above leave reqObj null, so they are logged
            // and nothing is sent.
            if(reqObj != null)
            {
                reqObj.PushRequestor(reqManType);
                reqObj.m_lstData.Add(medTalkCtrl);
                reqObj.m_lstData.Add(talkInfo);
                RequestEx(ref reqObj, MAN_TYPE.GW_MANAGER);
            }
            else
            {
                log.errorf("Invalid Request Type : {0}", reqType);
            }
        }
        #endregion
    }
}
