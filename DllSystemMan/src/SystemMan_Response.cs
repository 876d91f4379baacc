/*
 * Handles the responses to device-connection, session and camera OSD requests, and holds helpers
 * that send timezone, video-info and license requests to the other managers. Res_DeviceConnect
 * branches on command and subcommand. A find-server response makes two passes. The first pass
 * filters the data and checks capacity and license, then forwards it to the client manager. The
 * second pass commits the channels to the DataCenter. Responses that reach the end of the method
 * with an OK result then trigger basic-info, license and video-info requests, plus recorder and
 * remote-site follow-ups. State is shared through the Units.inst() DataCenter and GlobalValue, and
 * each step sends its messages in a fixed order.
 */
using mediaserver.weldelor;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.MediaServer.Library.DataCenter;

namespace DllSystemMan
{
    using static DllSystemMan.SystemManUtil;

    public partial class SystemMan
    {
        /// <summary>
        /// Returns the OnResponseEx result on most paths. Some branches return the RequestEx result
        /// early instead, and those early returns skip the common follow-up steps at the end of the
        /// method.
        /// </summary>
        private int Res_DeviceConnect(RequestObj ResObj)
        {
            // Stays 0 when the command matches no case, or when GW_MGR_REQ_CAMERA_OSD_CMD arrives
            // with a subcommand outside the three accepted ones; the follow-up steps below still
            // run in those cases.
            int nRet = 0;
            switch (ResObj.m_nCommand)
            {
                case REQ_TYPE.GW_CONNECT:
                    {
                        switch (ResObj.m_nSubCommand)
                        {
                            // The find-server response comes through here twice. m_nParam 0 marks
                            // the first pass, which re-sends the object to the client manager with
                            // m_nParam set to 1 or 2. A non-zero value marks the returning pass,
                            // which commits the channels.
                            case SUB_REQ_TYPE.GW_FIND_SERVER:
                                {
                                    if (ResObj.m_nResCode == RES_CODE.OK)
                                    {
                                        if (ResObj.m_nParam == 0)
                                        {
                                            // Keeps the UNIT entries and the CHANNEL entries whose
                                            // channel type is CAMERA. Other channel types are
                                            // dropped before counting and before the list is
                                            // forwarded anywhere.
                                            ResObj.m_lstData = ResObj.m_lstData.FindAll(obj => (obj.DataType == BaseObject.ObjectType.UNIT ||
                                            (obj.DataType == BaseObject.ObjectType.CHANNEL && (UnitType)((Unit)obj).ChannelType == UnitType.CAMERA)));

                                            // The first UNIT entry is taken as the recorder.
                                            // Without one, the connection is refused with
                                            // OVER_CAPACITY.
                                            var Recoder = (BaseComponent)ResObj.m_lstData.Find(obj => obj.DataType == BaseObject.ObjectType.UNIT);
                                            if (Recoder == null)
                                            {
                                                ResObj.m_nResCode = RES_CODE.OVER_CAPACITY;
                                                log.warnf("[CMD({0}/{1}) SEQ({2})] ReqMan({3})) ResCode({4})",
                                                    ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.PeekLastManType(), ResObj.m_nResCode);

                                                // The failure response goes out first. The channel
                                                // manager is then asked to set device info from the
                                                // filtered list, and that request's result becomes
                                                // the return value.
                                                OnResponseEx(ResObj);

                                                var req_DeviceInfo = new RequestObj(REQ_TYPE.GW_MGR_UPDATE_INFO, SUB_REQ_TYPE.SET_DEVICE_INFO);
                                                req_DeviceInfo.m_nSeqID = GetNextSeqID();
                                                req_DeviceInfo.m_lstData = ResObj.m_lstData;
                                                return RequestEx(ref req_DeviceInfo, MAN_TYPE.CHANNEL_MAN);
                                            }

                                            bool bLicenseDeactivate = false;

                                            // Existing cameras (as counted by
                                            // GetAllCameraCountExcludeRS) plus incoming cameras
                                            // must not exceed the limit. Example: 60 existing, 5
                                            // new and a limit of 64 gives 65 > 64, which is
                                            // rejected; 59 + 5 = 64 is accepted.
                                            int nChannelCnt = Units.inst().GetAllCameraCountExcludeRS();
                                            var vNewChannelList = ResObj.m_lstData.FindAll(obj => obj.DataType == BaseObject.ObjectType.CHANNEL);
                                            var vCameraChannelList = vNewChannelList != null ? vNewChannelList.FindAll(obj => (UnitType)((Unit)obj).ChannelType == UnitType.CAMERA) : new List<BaseObject>();
                                            if (nChannelCnt + vCameraChannelList.Count > GlobalValue.MAX_ALLOWED_CHANNEL_COUNT)
                                            {
                                                ResObj.m_nResCode = RES_CODE.SS_OVER_CHANNEL_CAPACITY;
                                                log.warnf("[CMD({0}/{1}) SEQ({2})] ReqMan({3})) ResCode({4}) - [{5} + {6} > {7}]",
                                                    ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.PeekLastManType(), ResObj.m_nResCode, nChannelCnt, vCameraChannelList.Count, GlobalValue.MAX_ALLOWED_CHANNEL_COUNT);

                                                OnResponseEx(ResObj);

                                                var req_DeviceInfo = new RequestObj(REQ_TYPE.GW_MGR_UPDATE_INFO, SUB_REQ_TYPE.SET_DEVICE_INFO);
                                                req_DeviceInfo.m_nSeqID = GetNextSeqID();
                                                req_DeviceInfo.m_lstData = ResObj.m_lstData;
                                                return RequestEx(ref req_DeviceInfo, MAN_TYPE.CHANNEL_MAN);
                                            }
                                            else
                                            {
                                                // The license is consulted only after the capacity
                                                // check passes, so over-capacity takes precedence
                                                // over license state.
                                                if (GlobalValue.License.isValidLicense()) { bLicenseDeactivate = false; }
                                                else { bLicenseDeactivate = true;  }
                                            }

                                            // 라이선스 상태 Deactivate이면 조건에 따라 라이선스 업데이트 요청 전, 상태값 변경
                                            if (bLicenseDeactivate)
                                            {
                                                if (Recoder != null)
                                                {
                                                    // The flag is OR-ed in, so existing capability bits
                                                    // are kept. Status is reset to NONE on the recorder
                                                    // and on every new channel of any type, not only on
                                                    // cameras.
                                                    Recoder.Capability |= ENTITY_CAPABILITY.LICENSE_DEACTIVATE;
                                                    Recoder.Status = ENTITY_STATUS.NONE;
                                                }
                                                foreach (Unit channel in vNewChannelList)
                                                {
                                                    channel.Capability |= ENTITY_CAPABILITY.LICENSE_DEACTIVATE;
                                                    channel.Status = ENTITY_STATUS.NONE;
                                                }
                                            }

                                            foreach (var camera in vCameraChannelList)
                                            {
                                                // The comparison is on the exact runtime type, so
                                                // only objects that are exactly CameraEx get the
                                                // default video profile; subclasses are skipped.
                                                if (camera.GetType() == typeof(CameraEx))
                                                {
                                                    ((CameraEx)camera).SetDefaultVideoProfile();
                                                }
                                            }

                                            // Tells the returning pass what to do: 2 commits the
                                            // channels and then disconnects, 1 only commits. The
                                            // same ResObj is forwarded by ref, and this method
                                            // returns at once.
                                            if (bLicenseDeactivate) { ResObj.m_nParam = 2; }
                                            else { ResObj.m_nParam = 1;  }
                                            return RequestEx(ref ResObj, MAN_TYPE.CLIENT_MAN);
                                        }
                                        // Returning pass: every UNIT and CHANNEL entry is cast to
                                        // Unit and stored through a single AddChannels call; other
                                        // object types stay in the list but are not stored.
                                        var lstChannels = new List<Unit>();
                                        foreach (var data in ResObj.m_lstData)
                                        {
                                            if (data.DataType == BaseObject.ObjectType.UNIT ||
                                                data.DataType == BaseObject.ObjectType.CHANNEL)
                                            {
                                                lstChannels.Add((Unit)data);
                                            }
                                        }
                                        ((DataCenter)Units.inst()).AddChannels(lstChannels);


                                        // With a deactivated license the device is still added. A
                                        // disconnect request carrying the same list then goes to
                                        // the channel manager before the response is delivered.
                                        if (ResObj.m_nParam == 2)
                                        {
                                            log.infof("[CMD({0}/{1}) SEQ({2})] ReqMan({3})) ResCode({4}) - LICENSE DEACTIVATE!! (DISCONNECT)",
                                                    ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.PeekLastManType(), ResObj.m_nResCode);
                                            var req_DeviceInfo = new RequestObj(REQ_TYPE.GW_DISCONNET);
                                            req_DeviceInfo.m_nSeqID = GetNextSeqID();
                                            req_DeviceInfo.m_lstData = ResObj.m_lstData;
                                            RequestEx(ref req_DeviceInfo, MAN_TYPE.CHANNEL_MAN);
                                        }
                                        nRet = OnResponseEx(ResObj);
                                    }
                                    else
                                    {
                                        // On a failed find-server, a non-empty first Uuid removes
                                        // that channel together with its sub-channels; otherwise
                                        // the plain DeleteChannel call is made. Device info is
                                        // then sent to the channel manager, and the response is
                                        // delivered last.
                                        if (ResObj.m_lstData[0].Uuid != Guid.Empty)
                                            ((DataCenter)Units.inst()).DeleteChannelWithSubChannels(ResObj.m_lstData[0].Uuid);
                                        else
                                            ((DataCenter)Units.inst()).DeleteChannel(Guid.Empty);

                                        RequestObj req = new RequestObj(REQ_TYPE.GW_MGR_UPDATE_INFO, SUB_REQ_TYPE.SET_DEVICE_INFO);
                                        req.m_nSeqID = GetNextSeqID();
                                        req.m_lstData = ResObj.m_lstData;
                                        RequestEx(ref req, MAN_TYPE.CHANNEL_MAN);

                                        nRet = OnResponseEx(ResObj);
                                    }
                                }
                                break;
                            default:
                                // Other GW_CONNECT subcommands deliver the response first. Only on
                                // OK do they raise a DEVICE_CONNECT event, keyed by the first
                                // entry's Uuid, that carries every data object.
                                nRet = OnResponseEx(ResObj);
                                if (ResObj.m_nResCode == RES_CODE.OK)
                                {
                                    var evtObj = new EventObj(EVENT_TYPE.DEVICE_CONNECT);
                                    if (ResObj.m_lstData.Count > 0)
                                    {
                                        evtObj.m_Uuid = ResObj.m_lstData[0].Uuid;
                                        for (int t = 0; t < ResObj.m_lstData.Count; t++)
                                        {
                                            evtObj.m_lstData.Add(ResObj.m_lstData[t]);
                                        }
                                        // The same event object is passed to
                                        // NotifyEventWithoutOwner and then to OnEventEx addressed
                                        // to the client manager.
                                        NotifyEventWithoutOwner(evtObj, MAN_TYPE.CLIENT_MAN, MAN_TYPE.SYSTEM_MAN);
                                        OnEventEx(evtObj, new List<MAN_TYPE>() { MAN_TYPE.CLIENT_MAN });
                                    }

                                    // The license is applied here to the first UNIT entry. The
                                    // common step after the switch applies it to the first list
                                    // entry again, so when these are the same object it is applied
                                    // twice.
                                    var recoder = (BaseComponent)ResObj.m_lstData.Find(obj => obj.DataType == BaseObject.ObjectType.UNIT);
                                    if (recoder != null)
                                    {
                                        // 라이선스 상태 업데이트
                                        ApplyLicense(recoder.Uuid);
                                    }
                                }
                                break;
                        }
                    }
                    break;

                case REQ_TYPE.GW_SESSION_CONTROL:
                case REQ_TYPE.GW_CAMERA_OSD:
                case REQ_TYPE.GW_MGR_REQ_CAMERA_OSD_CMD:
                    // Every GW_SESSION_CONTROL and GW_CAMERA_OSD response passes this test.
                    // GW_MGR_REQ_CAMERA_OSD_CMD passes only with the FIND_SERVER, RES_FAIL or
                    // RES_REJECT subcommand.
                    if (ResObj.m_nCommand != REQ_TYPE.GW_MGR_REQ_CAMERA_OSD_CMD ||
                        ResObj.m_nSubCommand == SUB_REQ_TYPE.GW_FIND_SERVER ||
                        ResObj.m_nSubCommand == SUB_REQ_TYPE.RES_FAIL ||
                        ResObj.m_nSubCommand == SUB_REQ_TYPE.RES_REJECT)
                    {
                        nRet = OnResponseEx(ResObj);
                        // A successful session control sends the client manager a disconnect event
                        // followed by a connect event for the first entry. Thread.Sleep blocks the
                        // calling thread for 300 ms between the two.
                        if (ResObj.m_nResCode == RES_CODE.OK && ResObj.m_nCommand == REQ_TYPE.GW_SESSION_CONTROL)
                        {
                            var evtObj_CmdReset = new EventObj(EVENT_TYPE.DEVICE_DISCONNECT, SUB_EVENT_TYPE.CHECK_DELAY);
                            evtObj_CmdReset.m_Uuid = ResObj.m_lstData[0].Uuid;
                            evtObj_CmdReset.m_lstData = ResObj.m_lstData;
                            OnEventEx(evtObj_CmdReset, new List<MAN_TYPE>() { MAN_TYPE.CLIENT_MAN });

                            Thread.Sleep(300);

                            var evtObj_DirectReset = new EventObj(EVENT_TYPE.DEVICE_CONNECT, SUB_EVENT_TYPE.CHECK_DELAY);
                            evtObj_DirectReset.m_Uuid = ResObj.m_lstData[0].Uuid;
                            evtObj_DirectReset.m_lstData = ResObj.m_lstData;
                            OnEventEx(evtObj_DirectReset, new List<MAN_TYPE>() { MAN_TYPE.CLIENT_MAN });
                        }

                        // Skipped entirely for SS_RTSP_PLAYBACK. Otherwise a session control first
                        // broadcasts a disconnect event carrying the session id. Then all three
                        // commands broadcast connect on OK or disconnect on any other code.
                        // Example: an OSD failure yields only a disconnect event.
                        if (ResObj.m_nResCode != RES_CODE.SS_RTSP_PLAYBACK)
                        {
                            if (ResObj.m_nCommand == REQ_TYPE.GW_SESSION_CONTROL)
                            {
                                var evtObj_Close = new EventObj(EVENT_TYPE.DEVICE_DISCONNECT, SUB_EVENT_TYPE.CHECK_DELAY);
                                evtObj_Close.m_Uuid = ResObj.m_lstData[0].Uuid;
                                evtObj_Close.m_lstData = ResObj.m_lstData;
                                // The session id is narrowed to int because the event parameter is
                                // an int.
                                evtObj_Close.m_nParam = (int)ResObj.m_nSessID;
                                NotifyEventWithoutOwner(evtObj_Close, MAN_TYPE.CLIENT_MAN, MAN_TYPE.SYSTEM_MAN);
                            }

                            var evtObj = new EventObj(ResObj.m_nResCode == RES_CODE.OK ? EVENT_TYPE.DEVICE_CONNECT : EVENT_TYPE.DEVICE_DISCONNECT,
                                SUB_EVENT_TYPE.CHECK_DELAY);
                            evtObj.m_Uuid = ResObj.m_lstData[0].Uuid;
                            evtObj.m_lstData = ResObj.m_lstData;
                            evtObj.m_nParam = (int)ResObj.m_nSessID;

                            NotifyEventWithoutOwner(evtObj, MAN_TYPE.CLIENT_MAN, MAN_TYPE.SYSTEM_MAN);
                        }
                    }
                    break;
            }

            // Common tail for responses that did not return early. On OK it waits 5 ms, asks the
            // channel manager for basic info of the first entry, and applies its license. It then
            // requests video info: for the whole device when LAYER_PURE_IP is set, otherwise for
            // each camera channel.
            if (ResObj.m_nResCode == RES_CODE.OK)
            {
                System.Threading.Thread.Sleep(5);
                RequestObj req_o = new RequestObj(REQ_TYPE.GW_MGR_REQ_BASIC_INFO);
                req_o.m_lstData.Add(ResObj.m_lstData[0]);
                RequestEx(ref req_o, MAN_TYPE.CHANNEL_MAN);

                ApplyLicense(((BaseObject)ResObj.m_lstData[0]).Uuid);

                if ((((Unit)ResObj.m_lstData[0]).Capability & ENTITY_CAPABILITY.LAYER_PURE_IP) == ENTITY_CAPABILITY.LAYER_PURE_IP)
                {
                    RequestDeviceVideoInfo(((BaseObject)ResObj.m_lstData[0]).Uuid);
                }
                else
                {
                    // foreach casts each matching camera channel to CameraEx, so camera channels
                    // are expected to be that type here.
                    foreach (CameraEx camera in ResObj.m_lstData.FindAll(
                        obj => obj.DataType == BaseObject.ObjectType.CHANNEL && (UnitType)(((Unit)obj).ChannelType) == UnitType.CAMERA))
                    {
                        RequestChannelVideoInfo(((BaseObject)camera).Uuid);
                    }
                }
            }

            // A recording server on OK gets a license refresh request. If the global failover
            // status is not an active unit state, the cameras held in _failoverChannels are
            // activated.
            if (IsRecordingServer((Unit)ResObj.m_lstData[0]) && ResObj.m_nResCode == RES_CODE.OK)
            {
                RequestUpdateRefleshLicense((BaseComponent)ResObj.m_lstData[0]);

                if (!Units.isActiveUnit(GlobalValue.FailoverStatus))
                {
                    log.infof("Res_DeviceConnect : CMD({0}/{1}) SeqID({2}) - Activate Failover Cameras! (Cur Failover Status : {3})", 
                        ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID,  GlobalValue.FailoverStatus);
                    ActivateFailoverCamera(_failoverChannels);
                }
            }

            // Runs for the CONNECTED subcommand whatever the result code. A REMOTE_SITE event goes
            // to GW_Man, then a GW_CONNECT/CONNECTED request with the first entry goes to the
            // client manager.
            if (ResObj.m_nSubCommand == SUB_REQ_TYPE.CONNECTED)
            {
                var evtObj = new EventObj(EVENT_TYPE.REMOTE_SITE, SUB_EVENT_TYPE.CHECK_DELAY);
                evtObj.m_Uuid = ((BaseObject)ResObj.m_lstData[0]).Uuid;
                evtObj.m_lstData = ResObj.m_lstData;
                OnEventEx(evtObj, new List<MAN_TYPE>() { MAN_TYPE.GW_Man });

                var requestObj = new RequestObj(REQ_TYPE.GW_CONNECT, SUB_REQ_TYPE.CONNECTED);
                requestObj.m_lstData.Add(ResObj.m_lstData[0]);
                RequestEx(ref requestObj, MAN_TYPE.CLIENT_MAN);
            }

            return nRet;
        }

        /// <summary>
        /// Caches TimeZoneInfo.Local, then compares the system zone returned by
        /// GetTimeZoneInformation with the recording server's stored zone. An update happens when
        /// the stored zone or its XML is null, or when any bias or transition date differs. Only
        /// biases and dates are compared, so a zone-name change alone does not trigger an update.
        /// </summary>
        private void RequestUpdateTimezoneInfo()
        {
            _curTimezoneInfo = TimeZoneInfo.Local;
            var recorderItem = ((DataCenter)Units.inst()).GetChannel(GlobalValue.RecordingServerUuid);
            if (recorderItem != null)
            {
                TimeZoneInfo2.TIME_ZONE_INFORMATION curTimeZone = new TimeZoneInfo2.TIME_ZONE_INFORMATION();
                GetTimeZoneInformation(ref curTimeZone);

                bool bNeedUpdate = false;
                if (((Recorder)recorderItem).m_TimeZone == null)
                {
                    bNeedUpdate = true;
                }
                else
                {
                    var curTimeXml = ((Recorder)recorderItem).m_TimeZone.GetTimeZoneInfoXml();
                    if (curTimeXml == null ||
                        curTimeXml.Bias != curTimeZone.Bias ||
                        curTimeXml.StandardDate.IsEqual(curTimeZone.StandardDate) == false ||
                        curTimeXml.StandardBias != curTimeZone.StandardBias ||
                        curTimeXml.DaylightDate.IsEqual(curTimeZone.DaylightDate) == false ||
                        curTimeXml.DaylightBias != curTimeZone.DaylightBias)
                    {
                        bNeedUpdate = true;
                    }
                    else
                    {
                        bNeedUpdate = false;
                    }
                }

                if (bNeedUpdate == true)
                {
                    var reqObj = new RequestObj(REQ_TYPE.GW_MGR_REQ_CAMERA_OSD_CMD, SUB_REQ_TYPE.REQ_CAMERA_OSD);
                    reqObj.m_nSeqID = GetNextSeqID();

                    // The epoch tick is read before SetTimeZoneInfo, so it reflects the old zone
                    // and becomes the "before" time of the event. With no stored zone, the new
                    // zone supplies the tick and no event is sent.
                    long epocTimeTick = 0;
                    bool sendTimeChangeEvent = false;
                    if (((Recorder)recorderItem).m_TimeZone == null)
                    {
                        ((Recorder)recorderItem).m_TimeZone = new TimeZoneInfo2(curTimeZone);
                        epocTimeTick = ((Recorder)recorderItem).m_TimeZone.ConvertDateTimeToTimeT(DateTime.Now);
                        sendTimeChangeEvent = false;
                        log.error("Time Changed Event Send Skip - RS Component TimeZone Object is null");
                    }
                    else
                    {
                        epocTimeTick = ((Recorder)recorderItem).m_TimeZone.ConvertDateTimeToTimeT(DateTime.Now);
                        ((Recorder)recorderItem).m_TimeZone.SetTimeZoneInfo(curTimeZone);
                        sendTimeChangeEvent = true;
                    }

                    // The recorder is updated in the DataCenter before the request goes out. The
                    // same reqObj is then passed by ref, first to the client manager and then to
                    // the channel manager.
                    reqObj.m_lstData.Add(recorderItem);

                    ((DataCenter)Units.inst()).UpdateChannel(recorderItem);
                    RequestEx(ref reqObj, MAN_TYPE.CLIENT_MAN);
                    RequestEx(ref reqObj, MAN_TYPE.CHANNEL_MAN);

                    if (sendTimeChangeEvent == true )
                        SendTimeChangedEvent(epocTimeTick);
                }
            }
            else
            {
                log.error("Time Changed Event Send Failed - RS Component is null");
            }
        }

        /// <summary>
        /// Sends only when both the recording server and media gateway Uuids are non-empty. The
        /// tick passed in is converted to epoch milliseconds with
        /// Utils.GetCurrentEpochTimeMilliseconds, and the event is raised through OnEvent with the
        /// gateway as parent.
        /// </summary>
        private void SendTimeChangedEvent(long beforeUtcTimeTick)
        {
            if (GlobalValue.RecordingServerUuid != Guid.Empty && GlobalValue.MediaGatewayUuid != Guid.Empty)
            {
                var evtObj = new EventObj(EVENT_TYPE.TIME_CHANGE);
                evtObj.m_ParentUuid = GlobalValue.MediaGatewayUuid;
                evtObj.m_Uuid = GlobalValue.RecordingServerUuid;
                evtObj.m_tDeviceEvent = Utils.GetCurrentEpochTimeMilliseconds(beforeUtcTimeTick);

                log.infof("Time Changed Event Send : beforeUtcTimeTick({0}) beforeEpochTimeMilliseconds({1})",
                    beforeUtcTimeTick, evtObj.m_tDeviceEvent);

                OnEvent(evtObj);
            }
            else
            {
                log.errorf("Time Changed Event Send Skip - beforeUtcTimeTick({0}) MG Uuid({1}) RS Uuid({2})",
                    beforeUtcTimeTick, GlobalValue.MediaGatewayUuid, GlobalValue.RecordingServerUuid);
            }
        }

        /// <summary>
        /// Sends a frame-info request only for a known CAMERA channel whose status has CONNECTED
        /// set and which has at least one of the H264, H265 or MJPEG capabilities. Anything else
        /// returns without a request.
        /// </summary>
        private void RequestChannelVideoInfo(Guid camChannelUuid)
        {
            var camera = ((DataCenter)Units.inst()).GetChannel(camChannelUuid);
            if (camera == null || (UnitType)camera.ChannelType != UnitType.CAMERA)
            {
                return;
            }

            var camEx = (CameraEx)camera;
            if ((camEx.Status & ENTITY_STATUS.CONNECTED) == ENTITY_STATUS.CONNECTED)
            {
                var request = new RequestObj(REQ_TYPE.GW_MGR_REQ_FRAME_INFO, SUB_REQ_TYPE.REQUEST);
                request.m_nSeqID = CommUtil.GetNextSeqID();
                request.m_lstData.Add(camEx);

                if (((camEx.Capability) & ENTITY_CAPABILITY.VIDEO_H264) == ENTITY_CAPABILITY.VIDEO_H264 ||
                    ((camEx.Capability) & ENTITY_CAPABILITY.VIDEO_H265) == ENTITY_CAPABILITY.VIDEO_H265 ||
                    ((camEx.Capability) & ENTITY_CAPABILITY.VIDEO_MJPEG) == ENTITY_CAPABILITY.VIDEO_MJPEG)
                {
                    RequestEx(ref request, MAN_TYPE.CHANNEL_MAN);
                }
            }
        }

        /// <summary>
        /// Used for LAYER_PURE_IP devices. Unknown Uuids and units flagged NO_VIDEO are ignored.
        /// Only ARCHIVE units get a REQUEST_UNIT_INFO frame-info request; other unit types send
        /// nothing.
        /// </summary>
        private void RequestDeviceVideoInfo(Guid uuid)
        {
            var unit = ((DataCenter)Units.inst()).GetChannel(uuid);
            if (unit == null)
            {
                return;
            }

            if ((unit.Capability & ENTITY_CAPABILITY.NO_VIDEO) == ENTITY_CAPABILITY.NO_VIDEO)
            {
                return;
            }

            if (((UnitType)unit.ChannelType) == UnitType.ARCHIVE)
            {
                var request = new RequestObj(REQ_TYPE.GW_MGR_REQ_FRAME_INFO, SUB_REQ_TYPE.REQUEST_UNIT_INFO);
                request.m_nSeqID = CommUtil.GetNextSeqID();
                request.m_lstData.Add(unit);
                RequestEx(ref request, MAN_TYPE.CHANNEL_MAN);
            }
        }

        // license refresh 요청
        private void RequestUpdateRefleshLicense(BaseComponent component)
        {
            // Built without a subcommand or sequence id. It carries the single component to the
            // channel manager.
            var request = new RequestObj(REQ_TYPE.GW_MGR_UPDATE_LICENSE);
            request.m_lstData.Add(component);
            RequestEx(ref request, MAN_TYPE.CHANNEL_MAN);
        }
    }
}
