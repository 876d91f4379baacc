/*
 * Routes camera work for this manager: it keeps a local ignore list for auto-discovery, checks and
 * fills in camera connect, disconnect and delete requests before sending them to DevMan, and
 * handles the responses and camera events that come back. Responses use m_nParam as a stage
 * marker. A response with param 0 gets a new param value and is sent on to Management, and its
 * next arrival with a nonzero param is answered and announced to MiscMan as DEV_CONNECT_STATUS.
 * Channels are looked up and changed through the Units singleton. Disconnect and delete drop
 * cameras from the shared _audioCaptureList, and delete also reschedules the shared
 * _cameraLicenseApplyTimer. The event routines mostly drop or pass on events, based on the
 * management server, PTZ control or the camera's audio and video flags.
 */
using RENSATO.SSM.Libraries;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Network;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.IO;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using System.Management;

namespace DllSystemMan
{
    public partial class SystemMan : BaseMan
    {
        /// <summary>
        /// This merges the requested devices into the ignore file and pushes the full merged list
        /// to DevMan. It is async void, so the caller is not awaited, and a failure in the file
        /// I/O is reported through the response.
        /// </summary>
        private async void MakeAddAutoDiscoveryIgnoreList(RequestObj ReqObj)
        {
            // Only the first data item is checked, and its type must be exactly
            // AutoDiscoveryIgnoreList, because GetType is compared for equality and a derived type
            // fails.
            if (ReqObj.m_lstData.Count == 0 ||
                ReqObj.m_lstData[0].GetType() != typeof(AutoDiscoveryIgnoreList))
            {
                ReqObj.m_nResCode = RES_CODE.INVALID_DATA;
                OnResponseEx(ReqObj);
                return;
            }

            // The relative name resolves against the process's current working directory. Each
            // line of the file holds MAC, IP and model joined by '|'.
            string strFileName = "autoscanIgnore.ini";
            // Keyed by MAC address, so each device appears once in the rewritten file.
            Dictionary<string, AutoDiscoveryIgnoreList.DeviceInfo> lstIgnoreDevice = new Dictionary<string, AutoDiscoveryIgnoreList.DeviceInfo>();
            string[] strDelimiter = { "|" };

            // The try covers reading, merging and writing, so any I/O failure skips the DevMan
            // push below.
            try
            {
            if (File.Exists(strFileName))
            {
                using (StreamReader reader = File.OpenText(strFileName))
                {
                    while (!reader.EndOfStream)
                    {
                        // With StringSplitOptions.None empty fields are kept, so "AA||cam" still
                        // splits into three parts and is stored with an empty IP. A blank line or
                        // a line with an extra '|' gives some other count and is dropped.
                        string[] ar = (await reader.ReadLineAsync()).Split(strDelimiter, StringSplitOptions.None);
                        if (ar != null && ar.Length == 3)
                        {
                            AutoDiscoveryIgnoreList.DeviceInfo info = new AutoDiscoveryIgnoreList.DeviceInfo();
                            info.m_strMACAddress = ar[0];
                            info.m_strIPAddress = ar[1];
                            info.m_strModelName = ar[2];
                            // A later line with the same MAC address replaces the earlier one.
                            lstIgnoreDevice[info.m_strMACAddress] = info;
                        }
                    }
                }
            }

            foreach (AutoDiscoveryIgnoreList.DeviceInfo info in ((AutoDiscoveryIgnoreList)ReqObj.m_lstData[0]).m_lstDeviceInfo)
            {
                if (!lstIgnoreDevice.ContainsKey(info.m_strMACAddress))
                {
                    lstIgnoreDevice.Add(info.m_strMACAddress, info);
                }
            }

            // The file is deleted and then recreated. File.Delete does not throw when the file is
            // absent. Lines are written in dictionary enumeration order, not sorted.
            File.Delete(strFileName);
            using (StreamWriter writer = File.CreateText(strFileName))
            {
                foreach (AutoDiscoveryIgnoreList.DeviceInfo info in lstIgnoreDevice.Values)
                {
                    string str = $"{info.m_strMACAddress}{strDelimiter[0]}" +
                                  $"{info.m_strIPAddress}{strDelimiter[0]}" +
                                  $"{info.m_strModelName}";

                    await writer.WriteLineAsync(str);
                }
            }
            }
            catch (Exception ex)
            {
                log.errorf("[REQ] Ignore list file error : {0}", ex.Message);
                ReqObj.m_nResCode = RES_CODE.INVALID_DATA;
                OnResponseEx(ReqObj);
                return;
            }

            // The command code puts the request kind above the low six bits and the config type in
            // the low six bits, the same packing used for every command code in this file.
            RequestObj reqObj = new RequestObj((REQ_TYPE)(((int)REQ_TYPE.SET << 6) | (int)CONFIG_TYPE.NETWORK_IGNORE_INFO));
            AutoDiscoveryIgnoreList lst = new AutoDiscoveryIgnoreList();
            // DevMan receives the whole merged list, not only the devices added by this request.
            lst.m_lstDeviceInfo.AddRange(lstIgnoreDevice.Values);
            reqObj.m_lstData.Add(lst);
            RequestEx(ref reqObj, MAN_TYPE.DevMan);

            // The original request is answered after the DevMan push. Its result code is left as
            // it arrived, because RequestEx's return value is not examined.
            OnResponseEx(ReqObj);
        }

        /// <summary>
        /// Forwards the request to DevMan unchanged. The cast throws only if the first data item is
        /// not a DeviceIpInstall.
        /// </summary>
        private int Req_DeviceIpInstall(RequestObj ReqObj)
        {
            DeviceIpInstall install = (DeviceIpInstall)ReqObj.m_lstData[0];
            return RequestEx(ref ReqObj, MAN_TYPE.DevMan);
        }

        private int Req_CameraConnect(RequestObj ReqObj)
        {
            Unit requestData = (Unit)ReqObj.m_lstData[0];
            if (requestData.ChannelType != CHANNEL_TYPE.CH_CAMERA)
            {
                ReqObj.m_nResCode = RES_CODE.NOT_CAMERA_CHANNEL;
                return OnResponseEx(ReqObj);
            }

            Unit camChannel = Units.inst().GetChannel(requestData.Uuid);
            if (camChannel == null)
            {
                ReqObj.m_nResCode = RES_CODE.NOT_FOUND_CHANNEL;
                return OnResponseEx(ReqObj);
            }

            // For a SET CHANNEL command, the request's data is replaced by the channel object held
            // in Units, so DevMan works on the stored channel. Other command codes forward the
            // caller's data as is.
            if (ReqObj.m_nCommand == (REQ_TYPE)(((int)REQ_TYPE.SET << 6) | (int)CONFIG_TYPE.CHANNEL))
            {
                // A channel that is not active in failover terms may be changed only when the
                // request came last from WebMan. Any other sender gets STANDBY_SYSTEM_CHSVC.
                if (!Units.isActiveUnit(camChannel.FailoverStatus) && ReqObj.PeekLastManType() != MAN_TYPE.WebMan)
                {
                    ReqObj.m_nResCode = RES_CODE.STANDBY_SYSTEM_CHSVC;
                    return OnResponseEx(ReqObj);
                }

                ReqObj.m_lstData.Clear();
                ReqObj.m_lstData.Add(camChannel);
            }
            return RequestEx(ref ReqObj, MAN_TYPE.DevMan);
        }

        private int Req_CameraDisconnect(RequestObj ReqObj)
        {
            // The order of the checks matters: the count is tested before indexing, and DataType
            // is tested before the cast to BaseChannel.
            if (ReqObj.m_lstData.Count == 0 ||
                ReqObj.m_lstData[0].DataType != BaseObject.ObjectType.Channel ||
                ((BaseChannel)ReqObj.m_lstData[0]).ChannelType != CHANNEL_TYPE.CH_CAMERA)
            {
                ReqObj.m_nResCode = RES_CODE.INVALID_DATA;
                return OnResponseEx(ReqObj);
            }

            // The cast assumes that the channel stored under this UUID is a Camera.
            Camera camChannel = (Camera)Units.inst().GetChannel(ReqObj.m_lstData[0].Uuid);

            if (camChannel == null)
            {
                ReqObj.m_nResCode = RES_CODE.NOT_FOUND_CHANNEL;
                return OnResponseEx(ReqObj);
            }

            ReqObj.m_lstData.Clear();
            ReqObj.m_lstData.Add(camChannel);

            // The camera goes first, followed by whatever GetAllChannel returns for its device ID
            // and UUID. DevMan then receives them in one request.
            List<Unit> assignedChannelList = Units.inst().GetAllChannel(camChannel.m_strDeviceID, camChannel.Uuid);
            if (assignedChannelList != null)
            {
                foreach (Unit channel in assignedChannelList)
                {
                    ReqObj.m_lstData.Add(channel);
                }
            }

            return RequestEx(ref ReqObj, MAN_TYPE.DevMan);
        }

        private int Res_CameraConnect(RequestObj ResObj)
        {
            // CamMan 에 RTSP ReConnection 을 요청하기 위해 RTSP Connection 명령을 하나 더 보낸다.
            RequestObj reqReconnectObj = new RequestObj((REQ_TYPE)(((int)REQ_TYPE.EVT << 6) | (int)SUB_EVENT_TYPE.RTSP_RECONNECTION));
            // The extra request gets its own sequence ID, so it is not matched to the original
            // response. Its result is not used.
            reqReconnectObj.m_nSeqID = GetNextSeqID();
            reqReconnectObj.m_lstData.AddRange(ResObj.m_lstData);
            RequestEx(ref reqReconnectObj, MAN_TYPE.DevMan);

            return OnResponseEx(ResObj);
        }

        private int Res_CameraDisconnect(RequestObj ResObj)
        {
            // First stage: the DevMan response arrives with param 0.
            if (ResObj.m_nParam == 0)
            {
                // Only camera channels in the response lose their _audioCaptureList entry. Other
                // channels that Req_CameraDisconnect added stay in the list.
                List<BaseObject> camObjList = ResObj.m_lstData.FindAll(obj => obj.DataType == BaseObject.ObjectType.Channel && ((BaseChannel)obj).ChannelType == CHANNEL_TYPE.CH_CAMERA);
                if (camObjList != null)
                {
                    foreach (Unit camChannel in camObjList)
                        _audioCaptureList.Remove(camChannel.Uuid);
                }

                // Param 1 marks the second stage. When Management's response comes back into this
                // handler, it takes the final branch.
                ResObj.m_nParam = 1;
                return RequestEx(ref ResObj, MAN_TYPE.Management);
            }

            // The requester is answered before the status event. MiscMan receives the same data
            // list object, because the list is assigned by reference.
            int nResult = OnResponseEx(ResObj);

            EventObj ev = new EventObj(EVENT_TYPE.Systemmon, SUB_EVENT_TYPE.DEV_CONNECT_STATUS);
            ev.m_lstData = ResObj.m_lstData;
            OnEventEx(ev, new List<MAN_TYPE> { MAN_TYPE.MiscMan });

            return nResult;
        }

        private int Req_CameraDelete(RequestObj ReqObj)
        {
            Unit requestData = (Unit)ReqObj.m_lstData[0];

            #region Search to deleting channel

            Unit camChannel = Units.inst().GetChannel(requestData.Uuid);
            if (camChannel != null)
            {
                // An empty device ID only changes the log text here, but it also changes how
                // sibling channels are matched below.
                if (String.IsNullOrEmpty(camChannel.m_strDeviceID))
                {
                    log.infof("[REQ] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : UUID({5}) FailoverStatus({6}) IsActiveUnit({7}) - DeviceID is null",
                        ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(),
                        camChannel.Uuid, camChannel.FailoverStatus, Units.isActiveUnit(camChannel.FailoverStatus));
                }
                else
                {
                    log.infof("[REQ] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : UUID({5}) FailoverStatus({6}) IsActiveUnit({7}) ",
                        ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(),
                        camChannel.Uuid, camChannel.FailoverStatus, Units.isActiveUnit(camChannel.FailoverStatus));
                }
            }
            else
            {
                log.errorf("[REQ] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : DataCount({5}) - Data is not Unit type",
                    ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), ReqObj.m_lstData.Count);

                ReqObj.m_nResCode = RES_CODE.NOT_FOUND_CHANNEL;
                return OnResponseEx(ReqObj);
            }

            #endregion

            List<Unit> channelList = new List<Unit>();
            // channelList is filled with the sub-channels of the recording server.
            Units.inst().GetSubChannels(GlobalValue.RecordingServerUuid, ref channelList);
            // All recording-server channels with the same device ID are deleted together with the
            // camera. If the device ID is empty, only the camera itself matches.
            List<Unit> searchDelChannelList = channelList.FindAll(obj => String.IsNullOrEmpty(camChannel.m_strDeviceID) ? obj.Uuid == camChannel.Uuid : obj.m_strDeviceID == camChannel.m_strDeviceID);
            // A camera that is not among the recording server's sub-channels also ends here with
            // NOT_FOUND_CHANNEL.
            if (channelList == null || channelList.Count == 0 || searchDelChannelList == null || searchDelChannelList.Count == 0)
            {
                log.errorf("[REQ] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : UUID({5}) FailoverStatus({6}) IsActiveUnit({7}) - NOT FOUND CHANNELS [RS CH Count({8}) Deleting CH Count({9})]",
                    ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(),
                    camChannel.Uuid, camChannel.FailoverStatus, Units.isActiveUnit(camChannel.FailoverStatus),
                    channelList.Count, searchDelChannelList != null ? searchDelChannelList.Count : 0);

                ReqObj.m_nResCode = RES_CODE.NOT_FOUND_CHANNEL;
                return OnResponseEx(ReqObj);
            }

            #region Search ConfigKind in data

            // The optional MediaServerConfig among the data decides the temp flags set below. When
            // it is absent, the else branch is used.
            MediaServerConfig mediaServerConfig = (MediaServerConfig)ReqObj.m_lstData.Find(cmd => cmd.DataType == BaseObject.ObjectType.ControlData && cmd.GetType() == typeof(MediaServerConfig));

            #endregion

            // Channels are deleted in ascending ChannelType enum order. They leave the Units store
            // before DevMan is asked to delete them.
            searchDelChannelList = searchDelChannelList.OrderBy(obj => obj.ChannelType).ToList();
            foreach (Unit info in searchDelChannelList)
            {
                Units.inst().DeleteChannel(info.Uuid);

                // Camera channels also lose their audio capture entry and their channel
                // assignments.
                if (info.ChannelType == CHANNEL_TYPE.CH_CAMERA)
                {
                    _audioCaptureList.Remove(info.Uuid);
                    ChannelAssignInfo.deleteChannelAssignByChannelUuid(info.Uuid);
                }
            }

            // The flags are written on each camera in the list, so every camera of the device
            // receives them.
            foreach (Unit info in searchDelChannelList)
            {
                if (info.ChannelType == CHANNEL_TYPE.CH_CAMERA)
                {
                    if (mediaServerConfig != null)
                    {
                        // DELETE_REC_DATA becomes "1" only when the config's command is DEL
                        // CHANNEL, that is (DEL << 6) | CHANNEL. Any other command sets it to "0".
                        if (mediaServerConfig.m_nMsCommand == (uint)(REQ_TYPE)(((int)REQ_TYPE.DEL << 6) | (int)CONFIG_TYPE.CHANNEL))
                        {
                            if (info.m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.DELETE_REC_DATA))
                                info.m_lstTempParam[TEMP_PARAM_KEY.DELETE_REC_DATA] = "1";
                            else
                                info.m_lstTempParam.Add(TEMP_PARAM_KEY.DELETE_REC_DATA, "1");
                        }
                        else
                        {
                            if (info.m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.DELETE_REC_DATA))
                                info.m_lstTempParam[TEMP_PARAM_KEY.DELETE_REC_DATA] = "0";
                            else
                                info.m_lstTempParam.Add(TEMP_PARAM_KEY.DELETE_REC_DATA, "0");
                        }

                        // SKIP_DELETE_REC_DB is forced to "0" whenever a MediaServerConfig is
                        // present, whatever its command.
                        if (info.m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.SKIP_DELETE_REC_DB))
                            info.m_lstTempParam[TEMP_PARAM_KEY.SKIP_DELETE_REC_DB] = "0";    //통합 관리 서버에서 온 경우 DB 삭제 처리
                        else
                            info.m_lstTempParam.Add(TEMP_PARAM_KEY.SKIP_DELETE_REC_DB, "0"); //통합 관리 서버에서 온 경우 DB 삭제 처리
                    }
                    else
                    {
                        // Without a config, an existing DELETE_REC_DATA value is kept, and only a
                        // missing key defaults to "0". SKIP_DELETE_REC_DB is left untouched.
                        if (!info.m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.DELETE_REC_DATA))
                            info.m_lstTempParam.Add(TEMP_PARAM_KEY.DELETE_REC_DATA, "0");
                    }
                }
            }

            // The outgoing data becomes only the matched channels, so the MediaServerConfig and
            // the request's original items are dropped.
            ReqObj.m_lstData.Clear();
            ReqObj.m_lstData.AddRange(searchDelChannelList);
            // The license timer is set to fire once, two minutes from now, because
            // Timeout.Infinite means no period. Each delete request pushes a pending run back
            // again.
            _cameraLicenseApplyTimer.Change(2 * 60000, Timeout.Infinite);

            return RequestEx(ref ReqObj, MAN_TYPE.DevMan);
        }

        private int Res_CameraDelete(RequestObj ResObj)
        {
            List<BaseObject> unitList = ResObj.m_lstData.FindAll(obj => obj.DataType == BaseObject.ObjectType.Channel);
            // unitList.FindAll always returns a list, possibly empty, so camObjList is only used
            // for the Uuid in the log message.
            List<BaseObject> camObjList = unitList.FindAll(obj => ((BaseChannel)obj).ChannelType == CHANNEL_TYPE.CH_CAMERA);
            if (camObjList == null) camObjList = new List<BaseObject>();
            if (ResObj.m_nParam == 0)
            {
                // A failed DevMan result is reset to SUCCESS and logged, so the deletion still
                // goes on to Management.
                if (ResObj.m_nResCode != RES_CODE.SUCCESS)
                {
                    RES_CODE nOriginResCode = ResObj.m_nResCode;
                    ResObj.m_nResCode = RES_CODE.SUCCESS;
                    log.warn(string.Format("Deleting Camera({0}) is failed in XNS, ResCode({1}) - Attempt Deleting in SystemManager (Reset ResCode -> {2})",
                        (camObjList.Count > 0) ? camObjList[0].Uuid : Guid.Empty, nOriginResCode, ResObj.m_nResCode));
                }

                // nReqDel is 0 only when the first channel is active in failover terms. A standby
                // unit or an empty channel list gets an immediate answer, with no status event and
                // no timer change.
                int nReqDel = (unitList.Count > 0 && Units.isActiveUnit(((Unit)unitList[0]).FailoverStatus)) ? 0 : 1;
                if (nReqDel == 0)
                {
                    // Non-channel items are dropped from the data before it goes to Management
                    // with param 3 as the second-stage marker.
                    ResObj.m_lstData.Clear();
                    ResObj.m_lstData.AddRange(unitList);
                    ResObj.m_nParam = 3;
                    return RequestEx(ref ResObj, MAN_TYPE.Management);
                }
                else return OnResponseEx(ResObj);
            }
            else
            {
                // Every response with a nonzero param lands here, including the param 3 set above.
                EventObj ev = new EventObj(EVENT_TYPE.Systemmon, SUB_EVENT_TYPE.DEV_CONNECT_STATUS);
                ev.m_lstData = ResObj.m_lstData;
                OnEventEx(ev, new List<MAN_TYPE> { MAN_TYPE.MiscMan });

                // One shot after ten seconds. This replaces any due time still pending from
                // Req_CameraDelete's two-minute schedule.
                _cameraLicenseApplyTimer.Change(10000, Timeout.Infinite);    // 접속라이센스 갱신 과정이 HWClean 에 위치하여면서부터 지연시간 늘림

                return OnResponseEx(ResObj);
            }
            
        }


        #region Event Routine

        /// <summary>
        /// Passes the event to Management only when it carries data. An empty or null list returns
        /// 0 without sending anything.
        /// </summary>
        private int Evt_MonitoringInfo(EventObj EvtObj)
        {
            if (EvtObj.m_lstData != null && EvtObj.m_lstData.Count > 0)
                return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.Management });

            return 0;
        }

        /// <summary>
        /// Same rule as monitoring info: only events with data go to Management.
        /// </summary>
        private int Evt_DvrSnmpInfo(EventObj EvtObj)
        {
            if (EvtObj.m_lstData != null && EvtObj.m_lstData.Count > 0)
                return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.Management });

            return 0;
        }

        /// <summary>
        /// Same rule: only events with data go to Management.
        /// </summary>
        private int Evt_NvrSnmpInfo(EventObj EvtObj)
        {
            if (EvtObj.m_lstData != null && EvtObj.m_lstData.Count > 0)
                return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.Management });

            return 0;
        }

        private int Evt_UpdateObject(EventObj EvtObj)
        {
            // Status and data updates go only to MiscMan and return at once, so the checks below
            // apply only to other sub-commands.
            if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.UPDATE_STATUS ||
                EvtObj.m_nSubCommand == SUB_EVENT_TYPE.UPDATE_DATA)
            {
                return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MiscMan });
            }

            // Indexing the list requires at least one item. A first item that is not an HWStatus
            // is skipped without a log, and processing continues to the parameter checks below.
            if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.UPDATE_HW)
            {
                HWStatus status = EvtObj.m_lstData[0] as HWStatus;
                if (status != null)
                {
                    log.infof("[EVT] CMD({0}/{1}) UUID({2}) STATUS({3})", EvtObj.m_nCommand, EvtObj.m_nSubCommand, status.Uuid, status.Status);

                    OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MiscMan });
                }
            }

            // The two daily-count params are checked independently. An event with both set writes
            // its channels back into Units twice, then goes to MiscMan and to Management.
            if (EvtObj.GetEventParamAsInt(EVENT_PARAM_KEY.MISSING_FRAME_DAILY_USED_CNT_SAVE) == 1)
            {
                foreach (BaseObject obj in EvtObj.m_lstData)
                {
                    if (obj.DataType == BaseObject.ObjectType.Channel || obj.DataType == BaseObject.ObjectType.Unit)
                    {
                        Units.inst().UpdateChannel((Unit)obj);
                    }
                }

                if (EvtObj.m_lstData.Count > 0)
                {
                    OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.MiscMan });
                }
            }

            if (EvtObj.GetEventParamAsInt(EVENT_PARAM_KEY.DEFOCUS_DAILY_USED_CNT_SAVE) == 1)
            {
                foreach (BaseObject obj in EvtObj.m_lstData)
                {
                    if (obj.DataType == BaseObject.ObjectType.Channel || obj.DataType == BaseObject.ObjectType.Unit)
                    {
                        Units.inst().UpdateChannel((Unit)obj);
                    }
                }

                if (EvtObj.m_lstData.Count > 0)
                {
                    OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.Management });
                }
            }
            // 0 is returned whatever the OnEventEx calls above returned.
            return 0;
        }
        private int Evt_AudioDetect(EventObj EvtObj)
        {
            // -1 while no management server is known. Unknown or non-camera UUIDs skip the audio
            // check and are forwarded.
            if (Units.inst().GetManagementServer() == null)
                return -1;

            Unit unit = Units.inst().GetChannel(EvtObj.m_Uuid);
            if (unit != null && unit.ChannelType == CHANNEL_TYPE.CH_CAMERA && !((Camera)unit).m_bAudioOn)
            {
                log.debugf("[EVT_SKIP AudioOff==true] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4})", EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());
                return (int)RES_CODE.NOT_AT_USED;
            }

            return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.Management });
        }

        private int Evt_Defocused(EventObj EvtObj)
        {
            if (Units.inst().GetManagementServer() == null)
                return -1;

            // The PTZ check comes first and drops the event with 0. A camera with video off
            // returns NOT_AT_USED instead.
            if (IsPtzControl(EvtObj.m_Uuid))
            {
                log.debugf("[EVT2] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4}) Skip Event", EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());
                return 0;
            }


            Unit unit = Units.inst().GetChannel(EvtObj.m_Uuid);
            if (unit != null && unit.ChannelType == CHANNEL_TYPE.CH_CAMERA && !((Camera)unit).m_bVideoOn)
            {
                log.debugf("[EVT_SKIP VideoOff==true] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4})", EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());
                return (int)RES_CODE.NOT_AT_USED;
            }

            return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.Management });
        }

        private int Evt_AudioAnalyticsOccur(EventObj EvtObj)
        {
            if (Units.inst().GetManagementServer() == null)
                return -1;

            // This uses the same gates as defocus: PTZ control first, then the camera's video
            // flag, not its audio flag.
            if (IsPtzControl(EvtObj.m_Uuid))
            {
                log.debugf("[EVT2] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4}) Skip Event", EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());
                return 0;
            }

            Unit unit = Units.inst().GetChannel(EvtObj.m_Uuid);
            if (unit != null && unit.ChannelType == CHANNEL_TYPE.CH_CAMERA && !((Camera)unit).m_bVideoOn)
            {
                log.debugf("[EVT_SKIP VideoOff==true] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4})", EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());
                return (int)RES_CODE.NOT_AT_USED;
            }

            return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.Management });
        }

        #endregion
    }

}
