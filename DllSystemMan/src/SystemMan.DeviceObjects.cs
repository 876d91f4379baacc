/*
 * Handles the device and object lifecycle inside SystemMan: device connect and disconnect events,
 * add and delete requests with their responses, and DDNS and multi-password results. Each handler
 * reads the leading items of m_lstData and updates the shared channel store reached through
 * Units.inst() cast to DataCenter. It then either forwards the message to another manager with
 * RequestEx, broadcasts it with OnEventEx, or answers the caller with OnResponseEx. Req_ handlers
 * send work out, and the matching Res_ handlers pick up the replies. License refresh and failover
 * camera activation run when the affected unit is the recording server.
 */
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
using System.Threading;
using DataCenter = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter;

namespace DllSystemMan
{
    public partial class SystemMan : BaseMan
    {
        #region [Method]

        private int Evt_DeviceConnect(EventObj EvtObj)
        {
            // The device is the first item typed hps_CHANNEL. The recording-server test below uses
            // this item, while the non-recording branch and the later checks use m_lstData[0].
            BaseComponent deviceInfo = (BaseComponent)EvtObj.m_lstData.Find((BaseObject obj) => obj.DataType == hps_CHANNEL);
            // The connect event goes to DBMan and SXPMan before any MediaMan request is built.
            // This broadcast's return value is what the method returns, whatever happens
            // afterwards.
            int i = OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.enm_DBMan, MAN_TYPE.enm_SXPMan });
            // Blocks the calling thread for 200 ms between the broadcast and the MediaMan
            // requests.
            Thread.Sleep(200);
            //Recoding 서버인지 체크후 적합한 Device List를 Client에게 전달 - 시작
            if (deviceInfo.Uuid == GlobalValue.RecordingServerUuid)
            {
                // For the recording server, the license is applied to the recording server itself.
                // Only its MEDIA_DEVICE units are then sent to MediaMan as one REGIST_DEVICE_LIST
                // request.
                ApplyLicense(GlobalValue.RecordingServerUuid);
                RequestObj req = new RequestObj(REQ_TYPE.REGIST_DEVICE_LIST);
                List<BaseObject> objList = EvtObj.m_lstData.FindAll(obj => obj.DataType == hps_UNIT && ((Unit)obj).ChannelType == CHANNEL_TYPE.MEDIA_DEVICE);
                // FindAll returns an empty list rather than null. An empty list means no
                // REGIST_DEVICE_LIST request is sent at all.
                if (objList != null && objList.Count > 0)
                {
                    req.m_lstData.AddRange(objList);
                    RequestEx(ref req, MAN_TYPE.enm_MediaMan);
                }
            }
            //Recoding 서버인지 체크후 적합한 Device List를 Client에게 전달 - 끝
            else
            {
                // Any other device is forwarded to MediaMan as CONTROL_DEVICE_INFO carrying only
                // the first data item. The license is then applied to that item's Uuid.
                RequestObj req = new RequestObj(REQ_TYPE.CONTROL_DEVICE_INFO);
                req.m_lstData.Add(EvtObj.m_lstData[0]);
                RequestEx(ref req, MAN_TYPE.enm_MediaMan);
                ApplyLicense(EvtObj.m_lstData[0].Uuid);
            }

            //apply to recording server
            if (IsRecordingServer((Unit)EvtObj.m_lstData[0]))
            {
                // IsRecordingServer is checked on m_lstData[0]. When it holds, the license is
                // refreshed on every connect of that unit.
                RequestUpdateRefleshLicense((BaseComponent)EvtObj.m_lstData[0]);

                // Failover cameras from the shared _failoverChannels field are activated only when
                // GlobalValue.FailoverStatus is not an active unit status.
                if (!Units.isActiveUnit(GlobalValue.FailoverStatus))
                {
                    log.infof("Evt_DeviceConnect : CMD({0}/{1}) - Activate Failover Cameras! (Cur Failover Status : {2})",
                        EvtObj.m_nCommand, EvtObj.m_nSubCommand, GlobalValue.FailoverStatus);
                    ActivateFailoverCamera(_failoverChannels);
                }
            }
            else
            {
                // For other units, the license is refreshed only when the event itself carries
                // LICENSE_NOT_CONFIGURED.
                if ((RES_CODE)EvtObj.m_nResCode == RES_CODE.LICENSE_NOT_CONFIGURED)
                {
                    RequestUpdateRefleshLicense((BaseComponent)EvtObj.m_lstData[0]);
                }
            }
            return i;
        }

        /// <summary>
        /// Resolves the requested object to its stored channel, does cleanup specific to the
        /// command, then forwards to MediaMan. MediaMan's reply comes back through
        /// Res_DeviceDisConnect. Req_DeleteObject also calls this for each device it deletes.
        /// </summary>
        private int Req_DeviceDisConnect(RequestObj ReqObj)
        {
            if (ReqObj.m_lstData.Count == 0)
            {
                // Returns -1 with no response sent when the request carries no data.
                return -1;//파라메터 에러
            }

            BaseComponent baseComponent = (BaseComponent)((DataCenter)Units.inst()).GetChannel(ReqObj.m_lstData[0].Uuid);

            if (baseComponent == null)
            {
                log.warnf("[CMD({0}/{1}) SEQ({2})] ReqMan({3})) Uuid({4}) - No Object", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType(), ReqObj.m_lstData[0].Uuid);
                return -1;
            }

            // The caller's item is replaced by the stored object, so MediaMan and the later
            // response carry the full stored channel rather than the caller's copy.
            ReqObj.m_lstData[0] = baseComponent;

            if (ReqObj.m_nCommand == REQ_TYPE.DEVICE_DELETE)
            {
                // For DEVICE_DELETE, channel assignments are cleared for the device and then for
                // each subchannel. Object statuses under the device are cleared next. The device
                // and its subchannels are removed from the store last, because the subchannels
                // must be listed before that deletion removes them.
                ChannelAssignInfo.deleteChannelAssignByChannelUuid(baseComponent.Uuid);

                List<Unit> subChannel = new List<Unit>();
                ((DataCenter)Units.inst()).GetSubChannels(baseComponent.Uuid, ref subChannel);
                foreach (Unit uCh in subChannel)
                {
                    ChannelAssignInfo.deleteChannelAssignByChannelUuid(uCh.Uuid);
                }
                Units.inst().DeleteObjectStatusByParant(baseComponent.Uuid);
                ((DataCenter)Units.inst()).DeleteChannelWithSubChannels(baseComponent.Uuid);
            }
            else if (ReqObj.m_nCommand == REQ_TYPE.DELETE_CHANNEL_ALL)
            {
                // For DELETE_CHANNEL_ALL, the store is left untouched. The device's subchannels
                // are appended after it, so MediaMan receives the device at index 0 followed by
                // its children.
                List<Unit> subChannel = new List<Unit>();
                ((DataCenter)Units.inst()).GetSubChannels(baseComponent.Uuid, ref subChannel);

                // The list was just created non-null, so this response path runs only if
                // GetSubChannels sets the ref argument to null.
                if (subChannel == null)
                {
                    ReqObj.m_nResCode = RES_CODE.E_NO_OBJECT;
                    return OnResponseEx(ReqObj);
                }

                foreach (Unit dCh in subChannel)
                {
                    ReqObj.m_lstData.Add(dCh);
                }
            }

            return RequestEx(ref ReqObj, MAN_TYPE.enm_MediaMan);
        }

        private int Res_DeviceDisConnect(RequestObj ResObj)
        {
            int result = 0;
            BaseComponent deviceInfo = (BaseComponent)ResObj.m_lstData[0];

            if (ResObj.m_nCommand == REQ_TYPE.DEVICE_DELETE)
            {
                if (ResObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_REGIST)
                {
                    // m_nParam acts as a one-shot flag. On the first DEVICE_DELETE/DEVICE_REGIST
                    // reply with a manager on the stack, m_nParam is 0, so it is set to 1 and the
                    // reply is sent on to DBMan. When DBMan's reply returns here with m_nParam 1,
                    // the caller is answered.
                    if (ResObj.PeekLastManType() != MAN_TYPE.enm_None && ResObj.m_nParam == 0)
                    {
                        ResObj.m_nParam = 1;
                        return RequestEx(ref ResObj, MAN_TYPE.enm_DBMan);
                    }
                    result = OnResponseEx(ResObj);
                }
                else if (ResObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_CONNECT)
                {
                    // Under DEVICE_DELETE, subcommands other than DEVICE_REGIST and DEVICE_CONNECT
                    // send no response and return 0.
                    result = OnResponseEx(ResObj);
                }
            }
            else if (ResObj.m_nCommand == REQ_TYPE.DELETE_CHANNEL_ALL)
            {
                result = OnResponseEx(ResObj);
                // The response is sent first. The license is refreshed afterwards, and only when
                // the delete-all succeeded for the recording server.
                if (ResObj.m_nResCode == RES_CODE.S_OK && IsRecordingServer((Unit)ResObj.m_lstData[0]))
                {
                    RequestUpdateRefleshLicense((BaseComponent)ResObj.m_lstData[0]);
                }
            }
            return result;
        }

        /// <summary>
        /// Turns a DDNS registration result into a DDNS_TEST event sent only to SXPMan.
        /// </summary>
        private int Res_DdnsRegister(RequestObj ResObj)
        {
            DdnsRegister ddnsRegister = (DdnsRegister)ResObj.m_lstData[0];
            DdnsTest ddnsTest = new DdnsTest();
            // Only status 200 counts as success. For example, 404 or 0 gives m_bStatus false.
            ddnsTest.m_bStatus = ddnsRegister.m_nStatus == 200;
            ddnsTest.m_strDdnsID = ddnsRegister.m_strDdnsID;
            ddnsTest.m_strAddress = ddnsRegister.m_strAddress;
            ddnsTest.m_nPort = ddnsRegister.m_nPort;
            ddnsTest.Uuid = ddnsRegister.Uuid;
            ddnsTest.ParentUuid = ddnsRegister.ParentUuid;

            EventObj evtObj = new EventObj(EVENT_TYPE.DDNS_TEST);
            evtObj.m_lstData.Add(ddnsTest);
            return OnEventEx(evtObj, new List<MAN_TYPE> { MAN_TYPE.enm_SXPMan });
        }

        /// <summary>
        /// On success, copies up to the first three additional passwords into the stored device and sends
        /// a DEVICE_UPDATE event to DBMan. It always responds.
        /// </summary>
        private int Res_SetMultiPassword(RequestObj ResObj)
        {
            if (ResObj.m_nResCode == RES_CODE.S_OK)
            {
                MultiPasswordInfo passwordInfo = (MultiPasswordInfo)ResObj.m_lstData[0];
                BaseComponent deviceInfo = (BaseComponent)((DataCenter)Units.inst()).GetChannel(passwordInfo.Uuid);
                // If the device is not in the store, or the password list is empty, nothing is
                // stored and no event is sent, but the caller still gets a response.
                if (deviceInfo != null && passwordInfo.AdditionalPasswordList.Count > 0)
                {
                    // The loop stops at 3 or at the list length, whichever comes first. With 5
                    // passwords, slots 0 to 2 are overwritten. With 2 passwords, slots 0 and 1 are
                    // overwritten and slot 2 keeps its old value.
                    for (int k = 0; k < 3 && k < passwordInfo.AdditionalPasswordList.Count; k++)
                    {
                        deviceInfo.NetInfo.m_arrAdditionalPassword[k] = passwordInfo.AdditionalPasswordList[k];
                    }

                    EventObj evtObj = new EventObj(EVENT_TYPE.DEVICE_UPDATE);
                    evtObj.m_lstData.Add(deviceInfo);
                    OnEventEx(evtObj, new List<MAN_TYPE> { MAN_TYPE.enm_DBMan });
                }
            }
            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// Copies each reported channel or unit status into the store and drops the device's
        /// cameras from audio capture. It then broadcasts the event to DBMan and SXPMan.
        /// </summary>
        private int Evt_DeviceDisConnect(EventObj EvtObj)
        {
            BaseComponent deviceInfo = null;
            List<Guid> cameraUuids = new List<Guid>();

            foreach (BaseObject obj in EvtObj.m_lstData)
            {
                if (obj.DataType == hps_CHANNEL)
                {
                    // If several items are typed hps_CHANNEL, the last one becomes deviceInfo.
                    deviceInfo = (BaseComponent)obj;
                }

                if (obj.DataType == hps_CHANNEL || obj.DataType == hps_UNIT)
                {
                    // Items with no stored channel are skipped. They are neither updated nor
                    // counted as cameras.
                    Unit channel = ((DataCenter)Units.inst()).GetChannel(obj.Uuid);
                    if (channel != null)
                    {
                        if (channel.ChannelType == CHANNEL_TYPE.MEDIA_DEVICE)
                        {
                            cameraUuids.Add(channel.Uuid);
                        }
                        // Only the Status field is taken from the event. All other stored fields
                        // keep their values before UpdateChannel writes the channel back.
                        channel.Status = ((Unit)obj).Status;
                        ((DataCenter)Units.inst()).UpdateChannel(channel);
                    }
                }
            }

            foreach (Guid uuid in cameraUuids)
            {
                // _audioCaptureList is shared state. Every stored MEDIA_DEVICE channel named in
                // the event is removed from it.
                _audioCaptureList.Remove(uuid);
            }

            log.infof("Device({0}) Disconnected! Clear Audio Capture List. Camera Count({1})",
                deviceInfo != null ? deviceInfo.Uuid : EvtObj.m_Uuid, cameraUuids.Count);

            if (deviceInfo != null)
            {
                // The broadcast is cut down to the device alone. Without a device item, the event
                // is broadcast with its original list.
                EvtObj.m_lstData.Clear();
                EvtObj.m_lstData.Add(deviceInfo);

                if (IsRecordingServer(deviceInfo))
                {
                    RequestUpdateRefleshLicense(deviceInfo);
                }
            }

            return OnEventEx(EvtObj, new List<MAN_TYPE> { MAN_TYPE.enm_DBMan, MAN_TYPE.enm_SXPMan });
        }

        private int Res_DeviceRecord(RequestObj ResObj)
        {
            MediaCtrl mediaCtrl = (MediaCtrl)ResObj.m_lstData[0];
            Unit channel = ((DataCenter)Units.inst()).GetChannel(mediaCtrl.Uuid);

            // The caller is answered either way. The only difference is E_NO_OBJECT when the
            // channel is missing from the store or is not a MEDIA_DEVICE.
            if (channel == null || channel.ChannelType != CHANNEL_TYPE.MEDIA_DEVICE)
            {
                ResObj.m_nResCode = RES_CODE.E_NO_OBJECT;
                return OnResponseEx(ResObj);
            }

            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// Dispatches add requests by subcommand. Some branches forward the request and let the
        /// reply come back through Res_AddObject. Others answer at once, and the GATEWAY_INFO
        /// branch never sends a response.
        /// </summary>
        private int Req_AddObject(ref RequestObj ReqObj)
        {
            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_CONTROL_DATA
                || ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_REGIST_INFORM)
            {
                // These two subcommands are forwarded to MediaMan before the empty-list check, so
                // they pass even with no data.
                return RequestEx(ref ReqObj, MAN_TYPE.enm_MediaMan);
            }

            if (ReqObj.m_lstData.Count == 0)
            {
                // Returns -1 with no response for any other subcommand that carries no data.
                return -1;
            }

            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_REGIST)
            {
                // A recorder is rejected when its MAC address matches one already registered.
                if (Units.inst().IsDuplicatedRecorder(((Recorder)ReqObj.m_lstData[0]).NetInfo.m_strMacAddress) == true)
                {
                    ReqObj.m_nResCode = RES_CODE.RECORDER_REGIST_DUP_SERIAL;//이미 존재함 - 중복아이디.(발견, 테스트시)
                    return OnResponseEx(ReqObj);
                }
                // Accepted registrations continue in Req_DeviceConnect. MediaMan's reply returns
                // through Res_AddObject to Res_DeviceConnect.
                return Req_DeviceConnect(ReqObj);
            }
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_CONNECT
                || ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_UPDATE)
            {
                return Req_DeviceConnect(ReqObj);
            }
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.OBJECT_INFO)
            {
                // OBJECT_INFO adds each unit or channel to the store and answers directly without
                // forwarding anywhere.
                foreach (BaseObject obj in ReqObj.m_lstData)
                {
                    if (obj.DataType == hps_UNIT || obj.DataType == hps_CHANNEL)
                    {
                        Unit channel = (Unit)obj;
                        ((DataCenter)Units.inst()).AddChannel(channel);
                    }
                }
                return OnResponseEx(ReqObj);
            }
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_REGISTRATION)
            {
                return RequestEx(ref ReqObj, MAN_TYPE.enm_DBMan);
            }
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.GATEWAY_INFO)
            {
                // GetType equality matches MediaGateway exactly, so a subclass instance is
                // ignored. A match is added if new and updated otherwise, and 0 is returned with
                // no response.
                if (ReqObj.m_lstData.Count > 0 && ReqObj.m_lstData[0].GetType() == typeof(MediaGateway))
                {
                    Unit unit = (Unit)ReqObj.m_lstData[0];

                    if (((DataCenter)Units.inst()).GetChannel(unit.Uuid) == null)
                    {
                        ((DataCenter)Units.inst()).AddChannel(unit);
                    }
                    else
                    {
                        ((DataCenter)Units.inst()).UpdateChannel(unit);
                    }
                }
                return 0;
            }
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SERVER_INFO)
            {
                // Uses the same exact-type upsert as GATEWAY_INFO, but for Domain objects.
                if (ReqObj.m_lstData.Count > 0 && ReqObj.m_lstData[0].GetType() == typeof(Domain))
                {
                    Unit unit = (Unit)ReqObj.m_lstData[0];

                    if (((DataCenter)Units.inst()).GetChannel(unit.Uuid) == null)
                    {
                        ((DataCenter)Units.inst()).AddChannel(unit);
                    }
                    else
                    {
                        ((DataCenter)Units.inst()).UpdateChannel(unit);
                    }
                }
                RequestObj reqObjwithoutOwner = new RequestObj(ReqObj.m_nCommand, ReqObj.m_nSubCommand);
                reqObjwithoutOwner.m_nParam = ReqObj.m_nParam;
                // The notification copy shares the same m_lstData list object as the original
                // request instead of holding a copy.
                reqObjwithoutOwner.m_lstData = ReqObj.m_lstData;
                NotifyRequestWithoutOwner(reqObjwithoutOwner, ReqObj.PeekLastManType(), ReqObj.PeekLastManType());
                // The original request goes back to the System Manager client that handed the domain
                // over (the device side keeps no domain), but the caller gets 0 at once instead of a
                // response code.
                RequestEx(ref ReqObj, MAN_TYPE.Management);
                return 0;
            }
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.CAMERA_REGIST)
            {
                // Camera registration uses the same duplicate-MAC check as recorders.
                if (Units.inst().IsDuplicatedRecorder(((Camera)ReqObj.m_lstData[0]).NetInfo.m_strMacAddress) == true)
                {
                    ReqObj.m_nResCode = RES_CODE.RECORDER_REGIST_DUP_SERIAL;//이미 존재함 - 중복아이디.(발견, 테스트시)
                    return OnResponseEx(ReqObj);
                }
                //카메라 최대 수 체크와 라이센스 체크
                if (!GlobalValue.FailoverConfig)
                {
                    // When GlobalValue.FailoverConfig is set, both the license check and the
                    // camera-count check are skipped.
                    if (!GlobalValue.License.isValidLicense())
                    {
                        ReqObj.m_nResCode = RES_CODE.LICENSE_NOT_CONFIGURED;
                        return OnResponseEx(ReqObj);
                    }
                    else
                    {
                        Dictionary<string, List<Unit>> subchannels = new Dictionary<string, List<Unit>>();
                        int subchannelcount = 0;
                        ((DataCenter)Units.inst()).GetSubChannels(GlobalValue.RecordingServerUuid, ref subchannels, out subchannelcount,
                            CHANNEL_TYPE.MEDIA_DEVICE);
                        // The count covers MEDIA_DEVICE subchannels under the recording server.
                        // For example, with MaxRegistrableChannel 16, 15 existing cameras still
                        // allow one more, and 16 rejects with E_NO_ADD_CAMERA.
                        if (subchannelcount >= GlobalValue.MaxRegistrableChannel)
                        {
                            ReqObj.m_nResCode = RES_CODE.E_NO_ADD_CAMERA;
                            log.errorf(
                                "Req_AddObject : CMD({0}/{1}) SeqID({2}) ReqMan({3}) ResCode({4}) total Camera Channel Count({5}) >= MaxRecordingChannel({6})",
                                ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType(), ReqObj.m_nResCode,
                                subchannelcount, GlobalValue.MaxRegistrableChannel);
                            return OnResponseEx(ReqObj);
                        }
                    }
                }
                return RequestEx(ref ReqObj, MAN_TYPE.enm_MediaMan);
            }
            else
            {
                // Default path: every unit or channel is stored, and the list is reduced to the
                // device item. Other clients are notified and MediaMan is sent a separate request,
                // then the caller is answered at once without waiting for MediaMan.
                foreach (BaseObject obj in ReqObj.m_lstData)
                {
                    if (obj.DataType == hps_UNIT || obj.DataType == hps_CHANNEL)
                    {
                        Unit channel = (Unit)obj;
                        ((DataCenter)Units.inst()).AddChannel(channel);
                    }
                }

                BaseComponent deviceInfo = (BaseComponent)ReqObj.m_lstData.Find(obj => obj.DataType == hps_CHANNEL);

                ReqObj.m_lstData.Clear();
                ReqObj.m_lstData.Add(deviceInfo);

                RequestObj reqObjwithoutOwner = new RequestObj(ReqObj.m_nCommand, ReqObj.m_nSubCommand);
                reqObjwithoutOwner.m_nParam = ReqObj.m_nParam;
                reqObjwithoutOwner.m_lstData = ReqObj.m_lstData;
                NotifyRequestWithoutOwner(reqObjwithoutOwner, ReqObj.PeekLastManType(), ReqObj.PeekLastManType());
                // A separate request object goes to MediaMan, so the caller's request is not
                // routed to MediaMan and is answered on the next line.
                RequestEx(ref reqObjwithoutOwner, MAN_TYPE.enm_MediaMan);

                return OnResponseEx(ReqObj);
            }
        }

        /// <summary>
        /// Routes replies by subcommand. Device subcommands go to Res_DeviceConnect and
        /// CAMERA_REGIST goes to Res_RegisterCamera. Every other reply is passed straight back to
        /// the caller.
        /// </summary>
        private int Res_AddObject(RequestObj ResObj)
        {
            if (ResObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_REGIST
                || ResObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_UPDATE
                || ResObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_CONNECT)
            {
                return Res_DeviceConnect(ResObj);
            }
            if (ResObj.m_nSubCommand == SUB_REQ_TYPE.CAMERA_REGIST)
                return Res_RegisterCamera(ResObj);

            return OnResponseEx(ResObj);
        }

        private int Req_DeleteObject(RequestObj ReqObj)
        {
            // These subcommands are forwarded to MediaMan before any data is read, so they need no
            // items.
            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_CONTROL_DATA
                || ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_REGIST_INFORM
                || ReqObj.m_nSubCommand == SUB_REQ_TYPE.INPUT_CONNECT_INFORM)
            {
                return RequestEx(ref ReqObj, MAN_TYPE.enm_MediaMan);
            }

            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.DELETE_CHANNEL_ALL)
            {
                // Only top-level channels (hps_CHANNEL) are taken from the full store list.
                List<Unit> deviceList = ((DataCenter)Units.inst()).GetAllChannelList().FindAll(obj => obj.DataType == hps_CHANNEL);

                foreach (BaseComponent device in deviceList)
                {
                    // Ordinary devices go through the full disconnect path as internal
                    // DEVICE_DELETE/DEVICE_CONNECT requests, which clears assignments and
                    // subchannels and notifies MediaMan. Recording and management servers are only
                    // removed from the store.
                    if (device.ChannelType != CHANNEL_TYPE.RECORDING_SERVER && device.ChannelType != CHANNEL_TYPE.MANAGEMENT_SERVER)
                    {
                        RequestObj reqDeviceDisconnect = new RequestObj(REQ_TYPE.DEVICE_DELETE, SUB_REQ_TYPE.DEVICE_CONNECT);
                        // Each internal request gets its own fresh sequence ID.
                        reqDeviceDisconnect.m_nSeqID = GetNextSeqID();
                        reqDeviceDisconnect.m_lstData.Add(device);
                        Req_DeviceDisConnect(reqDeviceDisconnect);
                    }
                    else
                    {
                        ((DataCenter)Units.inst()).DeleteChannel(device.Uuid);
                    }
                }

                // After all devices are handled, SXPMan is sent a DEVICE_DELETE/SERVER_INFO
                // request. The caller is answered without waiting for any of the internal
                // requests.
                RequestObj reqObjectInfo = new RequestObj(REQ_TYPE.DEVICE_DELETE, SUB_REQ_TYPE.SERVER_INFO);
                reqObjectInfo.m_nSeqID = GetNextSeqID();
                RequestEx(ref reqObjectInfo, MAN_TYPE.enm_SXPMan);

                return OnResponseEx(ReqObj);
            }
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.CAMERA_REGIST)
            {
                return Req_CameraDelete(ReqObj);
            }
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.OBJECT_INFO)
            {
                // Only items typed hps_UNIT are removed. Channel items in the same request are
                // left in the store.
                List<BaseObject> channelList =
                    ReqObj.m_lstData.FindAll(obj => obj.DataType == hps_UNIT);

                foreach (Unit channel in channelList)
                {
                    ((DataCenter)Units.inst()).DeleteChannel(channel.Uuid);
                }

                return OnResponseEx(ReqObj);
            }

            // The remaining subcommands first require the first item to exist in the store,
            // otherwise they answer E_NO_OBJECT.
            if (((DataCenter)Units.inst()).GetChannel(ReqObj.m_lstData[0].Uuid) == null)
            {
                ReqObj.m_nResCode = RES_CODE.E_NO_OBJECT;
                return OnResponseEx(ReqObj);
            }

            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_CONNECT
                || ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_REGIST)
            {
                // Device removals use the full disconnect path, and MediaMan's reply arrives at
                // Res_DeviceDisConnect.
                return Req_DeviceDisConnect(ReqObj);
            }

            // For any other subcommand, unit items are deleted from the store. Other clients are
            // notified with a new DEVICE_DELETE that shares this data list, then the caller is
            // answered.
            List<BaseObject> channels =
                ReqObj.m_lstData.FindAll(obj => obj.DataType == hps_UNIT);

            foreach (Unit channel in channels)
            {
                ((DataCenter)Units.inst()).DeleteChannel(channel.Uuid);
            }

            RequestObj reqObjwithoutOwner = new RequestObj(REQ_TYPE.DEVICE_DELETE);
            reqObjwithoutOwner.m_nSeqID = GetNextSeqID();
            reqObjwithoutOwner.m_lstData = ReqObj.m_lstData;
            NotifyRequestWithoutOwner(reqObjwithoutOwner, ReqObj.PeekLastManType(), ReqObj.PeekLastManType());
            return OnResponseEx(ReqObj);
        }

        private int Res_GetObject(RequestObj ResObj)
        {
            // Get replies need no processing here and are passed straight back to the caller.
            return OnResponseEx(ResObj);
        }
        #endregion
    }

}
