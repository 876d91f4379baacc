/*
 * Handles session and device lifecycle requests for the system manager: service start and stop,
 * login and logout, heartbeats, web-session logout, and device connect and disconnect. Most
 * handlers finish by forwarding the RequestObj through RequestEx to another manager, usually the
 * protocol manager, or by answering it with OnResponse or OnResponseEx. Login state is shared
 * through m_nStatus. Open talk sessions are kept in _audioCaptureList, which web-session logout
 * cleans up by sending talk-stop requests. Device data is read from and written to the DataCenter
 * reached through Units.inst(), and Req_DeviceConnect branches on command and subcommand to add,
 * update or connect units.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using mediaserver.weldelor.log;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Management;
using System.Linq;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using System.ServiceProcess;
using mediaserver.service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Drawing.Imaging;
using System.Collections.Concurrent;
using System.Web.UI;
using System.Security.Principal;
using System.Collections.Concurrent;

namespace DllSystemMan
{
    /// <summary>
    /// Class SystemMan
    /// </summary>

    public partial class SystemMan : BaseMan
    {
        /// <summary>
        /// Relays the event to every input sink whose DestManType matches neither owner argument,
        /// so the owning managers are skipped. Each sink gets its own EventObj carrying the
        /// command, subcommand, both uuids, param and data list of the source. The method always
        /// returns 0.
        /// </summary>
        private int NotifyEventWithoutOwner(RENSATO.SSM.Libraries.DataStructure.EventObj EvtObj, MAN_TYPE nOwnerMan, MAN_TYPE nOwnerMan2)
        {
            foreach (IManInputSink iIn in GetInputSinkList())
            {
                if (iIn.DestManType != nOwnerMan && iIn.DestManType != nOwnerMan2)
                {
                    RENSATO.SSM.Libraries.DataStructure.EventObj evtObj = new RENSATO.SSM.Libraries.DataStructure.EventObj(EvtObj.m_nCommand, EvtObj.m_nSubCommand);
                    evtObj.m_Uuid = EvtObj.m_Uuid;
                    evtObj.m_ParentUuid = EvtObj.m_ParentUuid;
                    evtObj.m_nParam = EvtObj.m_nParam;
                    evtObj.m_lstData = EvtObj.m_lstData;
                    iIn.OnEvent(evtObj);
                }
            }

            return 0;
        }

        // this is loop back call.
        private int Req_ServiceStart(RequestObj ReqObj)
        {
            if (ReqObj != null)
            {
                // If the last manager on the request's route is the main manager, the request is
                // just arriving and is passed on to m_DestMan. Otherwise it has come back along
                // the route and is answered here.
                if (ReqObj.PeekLastManType() == MAN_TYPE.MAN_MAIN_ID)
                {
                    // it is start of original request
                    log.tari(string.Format("peek_last_man: {0}, dest_man: {1}", ReqObj.PeekLastManType(), ReqObj.m_DestMan.ToString()));
                    RequestEx(ref ReqObj, ReqObj.m_DestMan);
                }
                else
                {
                    // it is return of req
                    return OnResponse(ReqObj);
                }
            }

            // A null request, or one just forwarded above, gets no reply at this point. For a
            // forwarded request, the reply is sent when it comes back through the else branch.
            return Macros.ERROR_SUCCESS;
        }

        private int Req_ServiceStop(RequestObj ReqObj)
        {            
            // Stops Lombok and releases this manager before killing the current process. No
            // OnResponse is sent for this request.
            log.info(string.Format("CMD({0}/{1}) SeqID({2}) - ServiceStop Start", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID));
            Lombok.stop();
            Release();
            log.info(string.Format("CMD({0}/{1}) SeqID({2}) - ServiceStop End", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID));
            log.info(string.Format("CMD({0}/{1}) SeqID({2}) - Process Exit Start", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID));
            Process proc = Process.GetCurrentProcess();
            proc.Kill();
            log.info(string.Format("CMD({0}/{1}) SeqID({2}) - Process Exit End", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID));
            return Macros.ERROR_SUCCESS;
        }

        // LoginReq
        private int Req_LogIn(RequestObj ReqObj)
        {
            // A second login while the status is SERVICE_LOGIN is answered with
            // ALREADY_LOGINED_ERROR and leaves the status unchanged. Otherwise the status switches
            // to logged in and the request is answered without an error code.
            if (m_nStatus == SERVICE_STATUS.SERVICE_LOGIN)
            {
                ReqObj.m_nResCode = RES_CODE.ALREADY_LOGINED_ERROR;
                return OnResponse(ReqObj);
            }
            else
            {
                m_nStatus = SERVICE_STATUS.SERVICE_LOGIN;
                return OnResponse(ReqObj);
            }
        }

        // LogoutReq
        private int Req_LogOut(RequestObj ReqObj)
        {
            // Marks the service as logged out, then issues disconnect requests for the recorder
            // devices under a fresh sequence ID before answering the logout.
            m_nStatus = SERVICE_STATUS.SERVICE_LOGOUT;
            DisConnectDevices(base.GetNextSeqID());
            return OnResponse(ReqObj);
        }

        private int Req_HeartBeat(RequestObj ReqObj)
        {
            return RequestEx(ref ReqObj, MAN_TYPE.Management);   // a console's session heartbeat: the System Manager client answers
        }

        #region IWebView API

        /// <summary>
        /// Web서버에서 로그아웃 패킷을 받아 갸동된다.
        /// 관련된 오디오 토크제어를 정지시킨다.
        /// </summary>
        /// <param name="ReqObj">원격으로부터 수신된 요청 패킷</param>
        /// <returns>기본 응답</returns>
        private int Req_LogOutSession(RequestObj ReqObj)
        {
            // Removes the object status entries tied to this session ID, then stops the talk
            // sessions owned by the same session.
            Units.inst().DeleteObjectStatusWithSessID(ReqObj.m_nSessID);

            // Matching UUIDs are first collected from a snapshot of the values and removed in a
            // second pass, so the collection is not changed while it is being enumerated.
            List<AudioCaptureInfo> audioCaptureInfoList = new List<AudioCaptureInfo>(_audioCaptureList.Values.ToList());
            List<Guid> talkGuidList = new List<Guid>();
            foreach (AudioCaptureInfo talkControlled in audioCaptureInfoList)
            {
                if (talkControlled.ClientSessionID == ReqObj.m_nSessID)
                {
                    talkGuidList.Add(talkControlled.Uuid);
                }
            }

            foreach (Guid guid in talkGuidList)
            {
                AudioCaptureInfo audioCaptureInfo;
                // Only entries still present get a stop command and are removed.
                if (_audioCaptureList.TryGetValue(guid, out audioCaptureInfo))
                {
                    SendTalkStopCommand(audioCaptureInfo);
                    _audioCaptureList.Remove(guid);
                }
            }

            // After the local cleanup, the logout itself is forwarded to the protocol manager.
            return RequestEx(ref ReqObj, MAN_TYPE.MAN_PROTOCOL_ID);   //monitoring -> protocol
        }

        /// <summary>
        /// 입력된 Talk 설정에 대하여 오디오 스트림 제어를 지시한다.
        /// </summary>
        /// <param name="audioCaptureInfo"></param>
        private void SendTalkStopCommand(AudioCaptureInfo audioCaptureInfo)
        {
            // Builds a media request with a single MediaTalkCtrl set to MC_TALK_STOP for the
            // capture's TalkEntry and forwards it to the protocol manager. The return value of
            // RequestEx is discarded.
            RequestObj talkReqObj = new RequestObj(REQ_TYPE.REQ_MEDIA);

            MediaTalkCtrl talkCtrl = new MediaTalkCtrl();
            talkReqObj.m_lstData.Add(talkCtrl);
            talkCtrl.m_nControl = MEDIA_CONTROL.MC_TALK_STOP;

            talkCtrl.m_lstEntry.Add(audioCaptureInfo.TalkEntry);

            RequestEx(ref talkReqObj, MAN_TYPE.MAN_PROTOCOL_ID);   //monitoring -> protocol
        }

        /// <summary>
        /// Units.inst() 에 등록된 유닛들을 Connect 시킨다.
        /// </summary>
        /// <param name="nSeqID">요청에 사용할 시퀀스 ID</param>
        public int ConnectDevices(UInt32 nSeqID)
        {
            // Sends one connect request per unit of type TYPE_UNIT, and all of them share the
            // caller's nSeqID. Each request carries the list returned by GetChannelWithSubChannels
            // for that unit.
            List<Unit> unitList = ((DataCenter)Units.inst()).GetAllChannelList().FindAll(obj => obj.DataType == BaseObject.ObjectType.TYPE_UNIT);

            foreach (Unit unit in unitList)
            {
                RequestObj tempObj = new RequestObj(REQ_TYPE.REQ_DEVICE_CONNECT, SUB_REQ_TYPE.SUB_DEVICE_CONNECT);
                tempObj.m_nSeqID = nSeqID;
                foreach (Unit subUnit in ((DataCenter)Units.inst()).GetChannelWithSubChannels(((Unit)unit).Uuid))
                {
                    // If the parent unit has the CONNECT capability bit, every unit in its list
                    // has Capability overwritten to exactly CAPABILITY_CONNECT, which drops any
                    // other bits. Otherwise capabilities are left as they are.
                    if ((((Unit)unit).Capability & ENTITY_CAPABILITY.CAPABILITY_CONNECT) == ENTITY_CAPABILITY.CAPABILITY_CONNECT)
                        subUnit.Capability = ENTITY_CAPABILITY.CAPABILITY_CONNECT;
                    tempObj.m_lstData.Add(subUnit);
                }
                RequestEx(ref tempObj, MAN_TYPE.MAN_PROTOCOL_ID);   //monitoring -> protocol
            }

            return 0;
        }

        public int DisConnectDevices(UInt32 nSeqID)
        {
            // Walks from the media gateway to its recorders and then to their devices, sending one
            // disconnect request per recorder with its sub channels, all under nSeqID. Without a
            // media gateway nothing is sent. A recorder with no devices still gets a request with
            // an empty data list.
            MediaGateway mediaGateway = Units.inst().GetMediaGateway();
            if (mediaGateway != null)
            {
                List<Unit> recorders = new List<Unit>();
                ((DataCenter)Units.inst()).GetSubChannels(mediaGateway.Uuid, ref recorders);

                foreach (Unit recorder in recorders)
                {
                    RequestObj tempObj = new RequestObj(REQ_TYPE.REQ_DEVICE_DISCONNECT);
                    tempObj.m_nSeqID = nSeqID;

                    List<Unit> devices = new List<Unit>();
                    ((DataCenter)Units.inst()).GetSubChannels(recorder.Uuid, ref devices);
                    foreach (Unit device in devices)
                    {
                        tempObj.m_lstData.Add(device);
                    }

                    RequestEx(ref tempObj, MAN_TYPE.MAN_PROTOCOL_ID);   //monitoring -> protocol
                }
            }

            return 0;
        }

        private int Req_DeviceConnect(RequestObj ReqObj)
        {
            // Expects m_lstData to hold at least one item, the first being a Unit. A first item
            // whose type is not TYPE_UNIT is answered with UNKNOWN_ERROR.
            Unit Unit = ReqObj.m_lstData[0] as Unit;
            if (Unit.DataType != BaseObject.ObjectType.TYPE_UNIT)
            {
                ReqObj.m_nResCode = RES_CODE.UNKNOWN_ERROR;
                return OnResponseEx(ReqObj);
            }

            // The management address and port are read from the unit's network info, and a port
            // outside 0 to 65535 is answered with INVALIDATE_PARAMETER.
            string strAddr;
            ushort nPort;
            ((BaseComponent)Unit).NetInfo.GetAddress(ADDRESS_TYPE.MANAGE, out strAddr, out nPort);
            if (nPort < 0 || nPort > 65535)
            {
                ReqObj.m_nResCode = RES_CODE.INVALIDATE_PARAMETER;
                return OnResponseEx(ReqObj);
            }

            // For an add, FORCED_CONNECT is stored as "1" only when m_nParam equals 8204, and "0"
            // otherwise. m_nParam is then reset to 0 before the request travels on.
            if (ReqObj.m_nCommand == REQ_TYPE.REQ_DEVICE_ADD)
            {
                if (!Unit.m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.FORCED_CONNECT))
                {
                    Unit.m_lstTempParam.Add(TEMP_PARAM_KEY.FORCED_CONNECT, "0");
                }
                Unit.m_lstTempParam[TEMP_PARAM_KEY.FORCED_CONNECT] = ReqObj.m_nParam == 8204 ? "1" : "0";
                ReqObj.m_nParam = 0;
                // An add that comes from the tree marks the unit CHANNEL_LOST. Any other add
                // registers every TYPE_UNIT or TYPE_UNITENTRY item of the request in the
                // DataCenter.
                if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_DEVICE_CONNECT_BY_TREE)
                {
                    Unit.Status = ENTITY_STATUS.CHANNEL_LOST;
                }
                else
                {
                    for (int i = 0; i < ReqObj.m_lstData.Count; i++)
                    {
                        BaseObject Obj = ReqObj.m_lstData[i];
                        if (Obj.DataType == BaseObject.ObjectType.TYPE_UNITENTRY || Obj.DataType == BaseObject.ObjectType.TYPE_UNIT)
                        {
                            Unit Unit2 = Obj as Unit;
                            ((DataCenter)Units.inst()).AddChannel(Unit2);
                        }
                    }
                }
            }
            else if (ReqObj.m_nCommand == REQ_TYPE.REQ_DEVICE_UPDATE && ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_DEVICE_CONNECT_BY_TREE)
            {
                // For an update from the tree, the data list is cut down to the target unit. A
                // STATUS_DEVICE/STS_DEVICE_UPDATE event for that unit is then raised through
                // OnEventEx with MAN_SYSTEM_ID as the manager list.
                ReqObj.m_lstData.Clear();
                ReqObj.m_lstData.Add(Unit);

                if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_DEVICE_CONNECT_BY_TREE)
                {
                    RENSATO.SSM.Libraries.DataStructure.EventObj Event = new RENSATO.SSM.Libraries.DataStructure.EventObj(EVENT_TYPE.STATUS_DEVICE, SUB_EVENT_TYPE.STS_DEVICE_UPDATE);
                    Event.m_Uuid = ReqObj.m_lstData[0].Uuid;
                    Event.m_lstData = ReqObj.m_lstData;
                    OnEventEx(Event, new List<MAN_TYPE> { MAN_TYPE.MAN_SYSTEM_ID });
                }

            }
            else if (ReqObj.m_nCommand == REQ_TYPE.REQ_DEVICE_CONNECT)
            {
                // A connect works on the unit stored in the DataCenter rather than the request's
                // copy, and an unknown UUID is answered with UNIT_ID_NOT_FOUND.
                BaseComponent Obj = ((DataCenter)Units.inst()).GetChannel(Unit.Uuid) as BaseComponent;
                if (Obj == null)
                {
                    ReqObj.m_nResCode = RES_CODE.UNIT_ID_NOT_FOUND;
                    return OnResponseEx(ReqObj);
                }

                // A unit whose failover status is not active is refused with
                // VIRTUAL_INSTANCE_NOT_ACTIVE, unless the request last passed through the timer
                // manager.
                if (!mediaserver.weldelor.units.Units.isActiveUnit(Obj.FailoverStatus) && ReqObj.PeekLastManType() != MAN_TYPE.MAN_TIMER_ID)
                {
                    ReqObj.m_nResCode = RES_CODE.VIRTUAL_INSTANCE_NOT_ACTIVE;
                    return OnResponseEx(ReqObj);
                }

                // Re-enables the unit and sets FORCED_CONNECT to "1" if either the subcommand or
                // m_nParam equals 8204. It then saves the channel and replaces the request data
                // with the stored object, so later steps and the forwarded request use it.
                Obj.Disable = false;
                if (!Obj.m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.FORCED_CONNECT))
                {
                    Obj.m_lstTempParam.Add(TEMP_PARAM_KEY.FORCED_CONNECT, "0");
                }
                Obj.m_lstTempParam[TEMP_PARAM_KEY.FORCED_CONNECT] = (int)ReqObj.m_nSubCommand == 8204 || ReqObj.m_nParam == 8204 ? "1" : "0";
                ReqObj.m_nParam = 0;
                ((DataCenter)Units.inst()).UpdateChannel(Obj);
                ReqObj.m_lstData.Clear();
                ReqObj.m_lstData.Add(Obj);
            }

            // Media proxy recorders of type RECORDER_FORTHINK are handled here rather than
            // forwarded: they are marked ON and a timezone update is requested. The check uses the
            // unit taken from the request's first item, not the stored object set in the connect
            // branch.
            if (Unit.ChannelType == CHANNEL_TYPE.RENSATO_MEDIAPROXY && ((Recorder)Unit).RecorderType == RECORDER_TYPE.RECORDER_FORTHINK)
            {
                Unit.Status = ENTITY_STATUS.ON;
                RequestUpdateTimezoneInfo();

                // A plain add raises EVENT_MEDIA_STATUS with the unit and applies the license for
                // GlobalValue.RecordingServerUuid.
                if (ReqObj.m_nCommand == REQ_TYPE.REQ_DEVICE_ADD && ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_DEVICE_CONNECT)
                {
                    RENSATO.SSM.Libraries.DataStructure.EventObj Event = new RENSATO.SSM.Libraries.DataStructure.EventObj(EVENT_TYPE.EVENT_MEDIA_STATUS);
                    Event.m_lstData.Add(Unit);
                    OnEventEx(Event, new List<MAN_TYPE> { MAN_TYPE.MAN_SYSTEM_ID });
                    ApplyLicense(GlobalValue.RecordingServerUuid);
                }
                else
                {
                    // For other commands, the camera entries in the request are grouped by
                    // m_strDeviceID and only the first entry of each group is connected, each with
                    // a new sequence ID. For example, entries with device IDs A, A and B give two
                    // Req_CameraConnect calls, one for the first A and one for B. If a group's
                    // first entry is not a Camera, that group is skipped.
                    List<BaseObject> lstCameraCandidate = ReqObj.m_lstData.Where(unit => (unit.DataType == BaseObject.ObjectType.TYPE_UNITENTRY && ((Unit)unit).ChannelType == CHANNEL_TYPE.RENSATO_CAMERA)).ToList();
                    List<IGrouping<string, BaseObject>> lstDeviceIDGroup = lstCameraCandidate.GroupBy(unit => ((Unit)unit).m_strDeviceID).ToList();
                    foreach (IGrouping<string, BaseObject> grouping in lstDeviceIDGroup)
                    {
                        IEnumerator<BaseObject> enumerator = grouping.GetEnumerator();
                        if (enumerator.MoveNext())
                        {
                            RENSATO.SSM.Libraries.DataStructure.Channels.Camera camera = enumerator.Current as RENSATO.SSM.Libraries.DataStructure.Channels.Camera;
                            if (camera != null)
                            {
                                RequestObj temp = new RequestObj(ReqObj.m_nCommand, ReqObj.m_nSubCommand);
                                temp.m_nSeqID = GetNextSeqID();
                                temp.m_lstData.Add(camera);

                                log.infof("[INFO] [CMD({0}/{1}) SEQ({2})] ReqMan({3})) - CameraConnect) CamAddress({4}) Port(Tcp[{5}]/Http[{6}]) DevProtocol({7})", temp.m_nCommand, temp.m_nSubCommand, temp.m_nSeqID, temp.PeekLastManType(),
                                        camera.NetInfo.GetAddress(ADDRESS_TYPE.MANAGE), camera.NetInfo.GetPort(ADDRESS_TYPE.MANAGE), camera.NetInfo.GetPort(ADDRESS_TYPE.HTTP), camera.NetInfo.m_nDevProtocolType);

                                Req_CameraConnect(temp);
                            }
                        }
                    }
                }
            }
            else
            {
                // Every other unit is forwarded to the protocol manager, and the forwarding result
                // is returned.
                return RequestEx(ref ReqObj, MAN_TYPE.MAN_PROTOCOL_ID);   //monitoring -> protocol
            }

            // Returns success after the local handling above, without calling OnResponseEx for the
            // original request.
            return Macros.ERROR_SUCCESS;
        }
        #endregion // IWebView API
    }
}
