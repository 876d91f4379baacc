/*
 * Request and response handlers on SystemMan for device control, channel listing and server
 * configuration. Most Req_ handlers pass the request on to another manager through RequestEx
 * (mostly the media gateway), and most Res_ handlers send the reply back through OnResponseEx.
 * Some handlers do work here before that or answer directly. PTZ preset-group responses update
 * _presetGroupCtrlCenter, and alarm-out requests record expiry deadlines in _alarmOutAutoCtrlList.
 * Channel-list requests are built from Units.inst() and sent in frames of up to 500 objects, and
 * video-profile requests are filled from stored cameras. Config-initialize and CONFIG_IMPORT_CTRL
 * responses stop the service instead of replying.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using static mediaserver.service.Lombok;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.log;
using mediaserver.weldelor.units;
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Management;

namespace DllSystemMan
{
    public partial class SystemMan:BaseMan
    {
        #region Requestor Mehtod
        /// <summary>
        /// 장비 Ptz 제어
        /// </summary>
        /// <param name="ResObj"></param>
        private int Res_PtzControl(RequestObj ResObj)
        {
            // The first data element is read as a PtzCtrl, and its command and action choose the
            // branch below.
            PtzCtrl ptzCtrl = ResObj.m_lstData[0] as PtzCtrl;

            // Homeset으로 제어된 경우, 이벤트 발생이 이뤄지도록 OnEvent 호출
            if (ptzCtrl.m_nCommand == PTZ_COMMAND.PTZ_PRESET && ResObj.m_nParam == (int)PRESET_PARAM.HOMEPOS)
            {
                // A preset command with the HOMEPOS parameter becomes a PTZCTRL event sent to the
                // SYS manager type. That branch returns OnEventEx's result directly, so
                // OnResponseEx at the end is not called for it.
                EventObj eventObj = new EventObj(RENSATO.SSM.Libraries.DataStructure.EVENT_TYPE.PTZCTRL);
                eventObj.m_lstData = ResObj.m_lstData;
                return OnEventEx(eventObj, new List<RENSATO.SSM.Libraries.DataStructure.MAN_TYPE>() { RENSATO.SSM.Libraries.DataStructure.MAN_TYPE.SYS });
            }
            //PtzCtrl의 PresetGroupCtrl 제어성공 메세지의 경우 PresetGroupCtrlCenter 에 Presetgroupctrl 을 추가
            else if (ptzCtrl.m_nCommand == PTZ_COMMAND.PTZ_PRESETGROUP)
            {
                // This is the same element and the same cast as ptzCtrl; it is used only for the
                // log line.
                PtzCtrl ptzData = ResObj.m_lstData[0] as PtzCtrl;
                PresetGroupCtrl presetGroupCtrl = null;
                int nPresetCnt = 0;
                string strPresetList = "";
                // The PresetGroupCtrl is an optional second data element. Without it, the count
                // stays 0, the list stays empty and the preset-group center is left untouched.
                if (ResObj.m_lstData.Count > 1)
                {
                    presetGroupCtrl = ResObj.m_lstData[1] as PresetGroupCtrl;
                    nPresetCnt = presetGroupCtrl.m_lstPresetIdx.Count;
                    // This builds a slash-terminated list; for example, indices 1, 3 and 7 give
                    // "1/3/7/".
                    foreach (int nPreset in presetGroupCtrl.m_lstPresetIdx)
                    {
                        strPresetList += string.Format("{0}/", nPreset);
                    }
                }
                log.info(string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4}),ResCode({5})]", ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.PeekLastManType(), ResObj.m_nResCode) + // REQ_MESSAGE_COMMON_HEADER
                           string.Format(" : PTZ_COMMAND({0}),ACTION({1}, UUID({2}), PUID({3})) PresetListCount({4}), PresetList({5})", ptzData.m_nCommand, ptzData.m_nAction, ptzData.Uuid, ptzData.ParentUuid, nPresetCnt, strPresetList)); // REQ_MESSAGE_PTZ
              
                // Only a successful response that carries a group changes the center.
                if (ResObj.m_nResCode == RES_CODE.OK && presetGroupCtrl != null)
                {
                    if (ptzCtrl.m_nAction == PTZ_ACTION.ADD_PRESET)
                    {
                        // A new group is added and then started immediately under the PTZ
                        // control's Uuid.
                        _presetGroupCtrlCenter.Add(presetGroupCtrl);
                        _presetGroupCtrlCenter.Start(ptzCtrl.Uuid);
                    }
                    else if (ptzCtrl.m_nAction == PTZ_ACTION.MODIFY_PRESET)
                    {
                        // IsRunning must be read before Stop, or it would always report a stopped
                        // group. The old group is stopped and removed, the new one is added, and
                        // it is restarted only if the old one was running.
                        bool isRunning = _presetGroupCtrlCenter.IsRunning(ptzCtrl.Uuid);
                        _presetGroupCtrlCenter.Stop(ptzCtrl.Uuid);
                        _presetGroupCtrlCenter.Remove(ptzCtrl.Uuid);

                        _presetGroupCtrlCenter.Add(presetGroupCtrl);

                        if (isRunning)
                        {
                            _presetGroupCtrlCenter.Start(ptzCtrl.Uuid);
                        }
                    }
                }
            }

            // The preset-group path and every command other than the home preset end here, sending
            // the response on.
            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// 장비 AlarmOut 자동제어
        /// </summary>
        /// <param name="ReqObj"></param>
        private int Req_ReserveAlarmOutAutoControl(RequestObj ReqObj)
        {
            // The `as` cast yields null for any other type, which leads to the REQ_DATA_NOT_FOUND
            // reply below.
            var alarmOutCtrl = ReqObj.m_lstData[0] as AlarmOutCtrl;
            if (alarmOutCtrl != null)
            {
                log.infof("[Req_ReserveAlarmOutAutoControl] Status({0}) Duration{1} SessID({2}) SeqID({3})", alarmOutCtrl.m_nStatus, alarmOutCtrl.m_nDuration, ReqObj.m_nSessID, ReqObj.m_nSeqID);

                // The deadline map is locked while it is changed.
                lock (_alarmOutAutoCtrlList)
                {
                    // ON with a positive duration stores an absolute UTC deadline in ticks; for
                    // example, 5000 ms requested at time T stores T + 5 s. A repeated ON
                    // overwrites the deadline, which extends it. OFF, or a duration of 0 or less,
                    // removes the entry.
                    if (alarmOutCtrl.m_nStatus == (int)eAlarmOutStatus.ALARM_OUT_ON && alarmOutCtrl.m_nDuration > 0)
                    {
                        if (_alarmOutAutoCtrlList.ContainsKey(alarmOutCtrl.Uuid))
                        {
                            _alarmOutAutoCtrlList[alarmOutCtrl.Uuid] = DateTime.UtcNow.AddMilliseconds(alarmOutCtrl.m_nDuration).Ticks;
                        }
                        else
                        {
                            _alarmOutAutoCtrlList.Add(alarmOutCtrl.Uuid, DateTime.UtcNow.AddMilliseconds(alarmOutCtrl.m_nDuration).Ticks);
                        }
                    }
                    else
                    {
                        _alarmOutAutoCtrlList.Remove(alarmOutCtrl.Uuid);
                    }
                }

                // The duration is overwritten with -1 after its deadline is recorded, so the
                // forwarded request no longer carries the original duration.
                alarmOutCtrl.m_nDuration = -1;

                // Unlike most handlers here, this forwards through Request with no target manager
                // type.
                return Request(ref ReqObj);
           }
            else
            {
                // If the first element is not an AlarmOutCtrl, the request is answered right away
                // and nothing is forwarded.
                ReqObj.m_nResCode = RES_CODE.REQ_DATA_NOT_FOUND;
                return OnResponseEx(ReqObj);
            }
        }

        /// <summary>
        /// 장비 AlarmOut 제어
        /// </summary>
        /// <param name="ResObj"></param>
        private int Res_AlarmOutCtrl(RequestObj ResObj)
        {
            // The alarm-out control response is sent on unchanged.
            return OnResponseEx(ResObj);
        }

        private int Req2_VideoInfo(RequestObj ReqObj)
        {
            // Also used by SUPPORT_CHANNEL_LIST3 to hand the channel-list request to the media
            // gateway.
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
        }

        /// <summary>
        /// Unit 검색 및 장비의 상태, 하드웨어 정보 반환
        /// </summary>
        /// <param name="ReqObj"></param>
        private int Req_GetObject(ref RequestObj ReqObj)
        {
            #region Sub : SUPPORT_CHANNEL_LIST
            // Incoming data is discarded. The reply is the channel tree under the management
            // server, then the HWStatus entry last.
            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUPPORT_CHANNEL_LIST)
            {
                ReqObj.m_lstData.Clear();

                List<Unit> lstUnit = Units.inst().GetChannelWithSubChannels(GlobalValue.ManagementServerUuid);
                if (lstUnit != null)
                {
                    ReqObj.m_lstData.AddRange(lstUnit);
                }

                // Before the list is returned, the media gateway's stored product info is
                // refreshed from a synchronous SYSTEM_GET_INFO_CONFIG request.
                MediaGateway mg = Units.inst().GetChannel(GlobalValue.MediaGatewayUuid) as MediaGateway;
                if (mg != null)
                {
                    RequestObj req = new RequestObj(RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.SYSTEM_GET_INFO_CONFIG);
                    // The return value is not checked. The product info is used only if the
                    // request's data afterwards starts with an element whose exact type is
                    // ProductInfoConfig.
                    RequestEx(ref req, MAN_TYPE.MEDIAGATEWAY);

                    if (req.m_lstData.Count > 0 && req.m_lstData[0].GetType() == typeof(ProductInfoConfig))
                    {
                        ProductInfoConfig piConfig = req.m_lstData[0] as ProductInfoConfig;

                        mg.m_ProductInfoList = piConfig;
                        Units.inst().UpdateChannel(mg);
                    }
                }

                // The recorder hardware status is always appended after the units, so it is the
                // last element of the reply.
                var hwStatus = new HWStatus(GlobalValue.RecordingServerUuid, recorder_service.GetHWStatus());
                ReqObj.m_lstData.Add(hwStatus);

                return OnResponseEx(ReqObj);
            }
            #endregion Sub : SUPPORT_CHANNEL_LIST

            #region Sub : SUPPORT_CHANNEL_LIST2
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUPPORT_CHANNEL_LIST2)
            {
                // Same product-info refresh as SUPPORT_CHANNEL_LIST, but the gateway is looked up
                // with GetMediaGateway instead of by its Uuid.
                MediaGateway mg = Units.inst().GetMediaGateway();

                if (mg != null)
                {
                    RequestObj req = new RequestObj(RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.SYSTEM_GET_INFO_CONFIG);
                    RequestEx(ref req, MAN_TYPE.MEDIAGATEWAY);

                    if (req.m_lstData.Count > 0 && req.m_lstData[0].GetType() == typeof(ProductInfoConfig))
                    {
                        ProductInfoConfig piConfig = req.m_lstData[0] as ProductInfoConfig;

                        mg.m_ProductInfoList = piConfig;
                        Units.inst().UpdateChannel(mg);
                    }
                }

                // This is the video-loss search path. The first data element names one unit, and
                // the reply replaces it with the matching units.
                if (ReqObj.m_nParam == (int)E_EBDS_TYPE.EBDS_VIDEO_LOSS_SEARCH && ReqObj.m_lstData.Count > 0)
                {
                    // The unit is looked up again by Uuid, so the stored copy decides the branch,
                    // not the copy sent in the request.
                    Unit reqUnit = Units.inst().GetChannel((ReqObj.m_lstData[0] as Unit).Uuid);
                    List<Unit> lstUnit = null;
                    if (reqUnit != null)
                    {
                        //수신 유닛이 iMDC 채널인 경우 MS 아래의 iMDC 채널을 찾아 반환.
                        if (reqUnit.DataType == Unit.ObjectType.CHANNEL && reqUnit.ParentUuid == GlobalValue.RecordingServerUuid)
                        {
                            List<Unit> recordUints = new List<Unit>();
                            Units.inst().GetSubChannels(GlobalValue.RecordingServerUuid, ref recordUints);

                            lstUnit = recordUints.FindAll(obj => obj.m_strDeviceID == reqUnit.m_strDeviceID);
                        }
                        else
                        {
                            lstUnit = Units.inst().GetChannelWithSubChannels((ReqObj.m_lstData[0] as Unit).Uuid);
                        }

                        // The requested unit is replaced by the found list.
                        ReqObj.m_lstData.Clear();
                        ReqObj.m_lstData.AddRange(lstUnit);
                    }
                    else
                    {
                        // For an unknown unit, the code is set to INVALID_PARAM but the request
                        // data is kept. HWStatus is still appended and the response is still sent.
                        ReqObj.m_nResCode = RES_CODE.INVALID_PARAM; // 6.0에 없음
                    }

                    var hwStatus = new HWStatus(GlobalValue.RecordingServerUuid, recorder_service.GetHWStatus());
                    ReqObj.m_lstData.Add(hwStatus);

                    // 전체 리스트 요청
                    return OnResponseEx(ReqObj);
                }
                else
                {
                    // Otherwise, the first element is cast directly to BaseComponent and its whole
                    // subtree is listed.
                    BaseComponent baseComponent = (BaseComponent)ReqObj.m_lstData[0];

                    List<Unit> lstUnit = new List<Unit>();
                    List<Unit> lstComponent;
                    List<Unit> lstCamera;

                    List<Unit> lstUnitAll = Units.inst().GetChannelWithSubChannels(baseComponent.Uuid);
                    // The subtree is split into devices and channels, so each channel can be
                    // placed after its parent device.
                    lstComponent = lstUnitAll.FindAll(obj => obj.DataType == Unit.ObjectType.DEVICE);
                    lstCamera = lstUnitAll.FindAll(obj => obj.DataType == Unit.ObjectType.CHANNEL);

                    uint nAllCount = 0;

                    List<BaseObject> lstRespond = new List<BaseObject>();

                    // Output order is each device followed by its channels. For example, D1, D2
                    // with C1(D1), C2(D2), C3(D1) gives D1, C1, C3, D2, C2. Channels whose parent
                    // is not one of these devices are left out.
                    foreach (Unit component in lstComponent)
                    {
                        List<Unit> findCameras = new List<Unit>();

                        findCameras = lstCamera.FindAll(obj => obj.ParentUuid == component.Uuid);

                        lstRespond.Add(component);
                        lstRespond.AddRange(findCameras);
                    }

                    // nAllCount holds how many objects are still to be sent, and it shrinks after
                    // each full frame.
                    nAllCount = (uint)lstRespond.Count;

                    ReqObj.m_lstData.Clear();

                    // The last requestor is saved so it can be pushed back after each intermediate
                    // response, letting later frames be routed the same way.
                    MAN_TYPE preRequestor = ReqObj.PeekLastManType();

                    foreach (BaseObject d in lstRespond)
                    {
                        ReqObj.m_lstData.Add(d);
                        // Frames hold 500 objects. For 1200 objects, two NEXT_MSG_FRAME responses
                        // are sent, leaving nAllCount at 200; when the third frame reaches 200,
                        // HWStatus is added and OK is sent.
                        if (ReqObj.m_lstData.Count >= 500)
                        {
                            nAllCount -= (uint)ReqObj.m_lstData.Count;

                            ReqObj.m_nResCode = RES_CODE.NEXT_MSG_FRAME;

                            OnResponseEx(ReqObj);
                            ReqObj.PushRequestor(preRequestor);
                            ReqObj.m_lstData.Clear();
                        }

                        // This check runs after any flush, so with exactly 1000 objects, nAllCount
                        // and the cleared list are both 0 and the final frame holds only HWStatus.
                        // With no objects, the loop never runs and control reaches the generic
                        // handling at the end with an empty list.
                        if (nAllCount == ReqObj.m_lstData.Count)
                        {
                            var hwStatus = new HWStatus(GlobalValue.RecordingServerUuid, recorder_service.GetHWStatus());
                            ReqObj.m_lstData.Add(hwStatus);

                            ReqObj.m_nResCode = RES_CODE.OK;

                            return OnResponseEx(ReqObj);
                        }
                    }
                }
            }
            #endregion Sub : SUPPORT_CHANNEL_LIST2

            #region Sub : SUPPORT_CHANNEL_LIST3
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUPPORT_CHANNEL_LIST3)
            {
                // 채널 및 하위 채널 목록
                return Req2_VideoInfo(ReqObj);
            }
            #endregion Sub : SUPPORT_CHANNEL_LIST3

            #region Sub : SUPPORT_CHANNEL_INFO_WITH_CURR_ADDR
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUPPORT_CHANNEL_INFO_WITH_CURR_ADDR)
            {
                // The first element is replaced in place with the stored CameraEx when one exists.
                // It returns 0 without OnResponseEx, so the caller reads the result from ReqObj.
                var camera = Units.inst().GetChannel(ReqObj.m_lstData[0].Uuid) as CameraEx;
                if (camera != null)
                    ReqObj.m_lstData[0] = camera;

                return 0;
            }
            #endregion SUPPORT_CHANNEL_INFO_WITH_CURR_ADDR

            #region Sub : AREA_SEARCH, SITE_SEARCH
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.AREA_SEARCH || ReqObj.m_nSubCommand == SUB_REQ_TYPE.SITE_SEARCH)
            {
                // Area and site searches are forwarded as they are.
                return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
            }
            #endregion Sub : AREA_SEARCH, SITE_SEARCH

            // Data가 없는 경우 Invalid Param Response
            if (ReqObj.m_lstData.Count != 0)
            {
                //case 1 : 요청 정보가 Device(Digibox, IP직접입력, 녹화형 장비)인 경우 => 이벤트를 받는 대상이 MG가 되어야 한다
                if (ReqObj.m_lstData[0].DataType == Unit.ObjectType.DEVICE ||
                    (ReqObj.m_lstData[0].DataType == Unit.ObjectType.CHANNEL &&
                    (int)(ReqObj.m_lstData[0] as Unit).ChannelType == CHANNEL_CLASS.MDCAMERA) )//case 2 : MDC인 경우.
                {
                    //MediaGateway로 요청
                    return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
                }
            }

            // Invalid Param Response
            ReqObj.m_nResCode = RES_CODE.INVALID_PARAM;
            // Reached when there is no data, or when the first element is neither a device nor an
            // MDCAMERA channel.
            return OnResponseEx(ReqObj);
        }

        /// <summary>
        /// 장비 검색기 검색
        /// 장비에 설정되어있던 추가 비밀번호를 가져옴
        /// </summary>
        /// <param name="ReqObj"></param>
        private int Req_SearchAuthority(RequestObj ReqObj)
        {
            // A direct cast throws for another type; the null check below covers only a null
            // element.
            var searchAuthority = (SearchAuthority)ReqObj.m_lstData[0];

            if (searchAuthority == null)
            {
                ReqObj.m_nResCode = RES_CODE.INVALID_PARAM;
                return OnResponseEx(ReqObj);
            }

            // For a TEMP requestor, the Uuid given is a channel's. It is replaced with the
            // parent's Uuid so the password lookup below uses the owning unit.
            if (ReqObj.PeekLastManType() == MAN_TYPE.TEMP)
            {
                var unit = Units.inst().GetChannel(searchAuthority.Uuid);
                if (unit == null)
                {
                    ReqObj.m_nResCode = RES_CODE.INVALID_PARAM;
                    return OnResponseEx(ReqObj);
                }
                searchAuthority.Uuid = unit.ParentUuid;
            }

            // Stored additional passwords are filled in only when the request brings none, and
            // only for a DEVICE unit.
            if(searchAuthority.m_MultiPasswordInfo.AdditionalPasswordList == null || searchAuthority.m_MultiPasswordInfo.AdditionalPasswordList.Count == 0)
            {
                var comp = Units.inst().GetChannel(searchAuthority.Uuid);
                // 장비
                if (comp != null && comp.DataType == Unit.ObjectType.DEVICE)
                {
                    if (searchAuthority.m_MultiPasswordInfo.AdditionalPasswordList == null)
                    {
                        searchAuthority.m_MultiPasswordInfo.AdditionalPasswordList = new List<string>();
                    }
                    var component = comp as BaseComponent;
                    foreach (var addPass in ((BaseComponent)component).NetInfo.m_arrAdditionalPassword)
                    {
                        if (string.IsNullOrEmpty(addPass))
                        {
                            // Copying stops at the first null or empty entry, so ["a","","b"]
                            // gives just ["a"].
                            break;
                        }
                        searchAuthority.m_MultiPasswordInfo.AdditionalPasswordList.Add(addPass);
                    }
                }
            }

            // The request is forwarded with any passwords filled in above.
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
        }

        /// <summary>
        /// iMDC 녹화 로그 확인
        /// </summary>
        /// <param name="ReqObj"></param>
        private int Req_DeviceRecord(RequestObj ReqObj)
        {
            var mediaControl = ReqObj.m_lstData[0] as MediaCtrl;

            Unit unit = Units.inst().GetChannel(mediaControl.Uuid);

            // 51860 이슈 ( iMDC 채널이 아니면 Invalid Param 반환 )
            if (unit == null || (int)unit.ChannelType != CHANNEL_CLASS.MDCAMERA)
            {
                // Unknown units and channels whose class is not MDCAMERA are rejected here, before
                // anything is forwarded.
                ReqObj.m_nResCode = RES_CODE.INVALID_PARAM;
                return OnResponseEx(ReqObj);
            }

            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
        }

        /// <summary>
        /// SW 업로드 
        /// </summary>
        /// <param name="ReqObj"></param>
        private int Req_SwUpload(RequestObj ReqObj)
        {
            // A canceled upload is answered with its existing code and is not forwarded. A channel
            // type of NONE is also answered with whatever code is already set.
            SwUpgrade upgradeCtrl = ReqObj.m_lstData[0] as SwUpgrade;
            
            // 업그레이드 취소된 경우, mediagtw로 메시지 전달하지 않고 오류 코드 응답
            if (ReqObj.m_nResCode == RES_CODE.REQ_UPLOAD_CANCELED)
            {
                return OnResponseEx(ReqObj);
            }
            else if (upgradeCtrl.m_nChannelType == CHANNEL_TYPE.NONE)
            {
                return OnResponseEx(ReqObj);
            }
            
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
        }
        #endregion

        /// <summary>
        /// 서버 초기화
        /// </summary>
        /// <param name="ReqObj"></param>
        private int Req_ConfigInitialize(RequestObj ReqObj)
        {
            // Initialization itself is carried out by the media gateway; this side reacts in
            // Res_ConfigInitialize.
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
        }

        /// <summary>
        /// 서버 초기화
        /// </summary>
        /// <param name="ResObj"></param>
        private int Res_ConfigInitialize(RequestObj ResObj)
        {
            log.info("Res_ConfigInitialize : Stop Service..");
            // After the initialize response, the service is stopped and no response is sent on; 0
            // is returned.
            Req_ServiceStop(new RequestObj(REQ_TYPE.SERVICE_STOP));

            log.info("Res_ConfigInitialize : Process Exit..");

            return 0;
        }

        /// <summary>
        /// 서버 설정 BackUp
        /// </summary>
        /// <param name="ReqObj"></param>
        private int Req_ConfigImport(RequestObj ReqObj)
        {
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
        }

        /// <summary>
        /// 서버 설정 BackUp
        /// </summary>
        /// <param name="ResObj"></param>
        private int Res_ConfigImport(RequestObj ResObj)
        {
            // Only the CONFIG_IMPORT_CTRL response stops the service, without replying; every
            // other subcommand is sent on.
            if (ResObj.m_nSubCommand == SUB_REQ_TYPE.CONFIG_IMPORT_CTRL)
            {
                log.infof("Res_ConfigImport : RecordingServer ConfigImport ResCode({0})", ResObj.m_nResCode);

                // MG reboot
                log.info("Res_ConfigImport : MG Stop Service..");

                Req_ServiceStop(new RequestObj(REQ_TYPE.SERVICE_STOP));

                return 0;
            }
            else
            {
                return OnResponseEx(ResObj);
            }
        }

        /// <summary>
        /// 서버 설정 BackUp
        /// </summary>
        /// <param name="ReqObj"></param>
        private int Req_ConfigExport(RequestObj ReqObj)
        {
            CfgExport cfgExportCtrl = ReqObj.m_lstData[0] as CfgExport;

            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
        }
        private int Req_GetSnmp(RequestObj ReqObj)
        {
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
        }
        private int Res_GetSnmp(RequestObj ReqObj)
        {
            return (int)OnResponseEx(ReqObj);
        }
        private int Req_DdnsRegister(RequestObj ReqObj)
        {
            // DDNS registration goes to the CTRL manager, not the media gateway.
            return RequestEx(ref ReqObj, MAN_TYPE.CTRL);
        }

        private int Req_MediaServerConfig(RequestObj ReqObj)
        {
            // Only SET_MEDIA_SERVER_CONFIG is accepted, and its first element must be exactly a
            // MediaServerConfig. Anything else is answered with INVALID_DATA.
            if (ReqObj.m_nCommand != REQ_TYPE.SET_MEDIA_SERVER_CONFIG)
            {
                ReqObj.m_nResCode = RES_CODE.INVALID_DATA;
                return OnResponseEx(ReqObj);
            }
            if (ReqObj.m_lstData.Count <= 0 || ReqObj.m_lstData[0].GetType() != typeof(MediaServerConfig))
            {
                ReqObj.m_nResCode = RES_CODE.INVALID_DATA;
                return OnResponseEx(ReqObj);
            }

            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
       }

        private int Res_MediaServerConfig(RequestObj ResObj)
        {
            return (int)OnResponseEx(ResObj);
        }

        /// <summary>
        /// Defog를 실행 명령 
        /// </summary>
        /// <param name="ReqObj"></param>
        private int Req_Defog(RequestObj ReqObj)
        {
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
        }

        /// <summary>
        /// CCTV 비디오 프로파일 조회 명령
        /// </summary>
        /// <param name="ReqObj"></param>
        private int Req_VideoProfile(RequestObj ReqObj)
        {
            // Answered locally. Profiles are appended to this same object's m_lstProfile, and it
            // goes back through OnResponseEx.
            VideoProfile resVideoProfile = (VideoProfile)ReqObj.m_lstData[0];

            // 빈 Uuid 리스트 요청인 경우 모든 Video Profile 정보 요청
            foreach (var reqUuid in resVideoProfile.m_lstUuid)
            {
                // An entry equal to Guid.Empty or the media gateway Uuid collects every enabled,
                // non-virtual MDCAMERA under the gateway. Then break ends the loop, so later
                // entries are not processed.
                if (reqUuid == Guid.Empty || reqUuid == GlobalValue.MediaGatewayUuid)
                {
                    // A camera is kept only if its capability bitmask does not have the VIRTUAL
                    // bit set.
                    var listCamera = Units.inst().GetChannelWithSubChannels(GlobalValue.MediaGatewayUuid).FindAll(obj => (int)(obj as Unit).ChannelType == CHANNEL_CLASS.MDCAMERA && ((((ulong)(obj as Unit).Capability & (ulong)CHANNEL_CAPA.VIRTUAL)) != (ulong)CHANNEL_CAPA.VIRTUAL));

                    foreach (Camera unit in listCamera)
                    {
                        if ((unit.Status & CHANNEL_STATUS.STATUS_ENABLE) == CHANNEL_STATUS.STATUS_ENABLE)
                        {
                            // Only objects whose exact type is CameraEx supply profiles;
                            // subclasses are skipped.
                            if (unit.GetType() == typeof(CameraEx))
                            {
                                resVideoProfile.m_lstProfile.AddRange((unit as CameraEx).GetAllVideoProfileInfos());
                            }
                        }
                    }

                    break;
                }

                Unit channel = Units.inst().GetChannel(reqUuid);
                if (channel == null)
                {
                    continue;
                }

                // A device Uuid contributes the profiles of all its CameraEx sub-channels.
                if (channel.DataType == Unit.ObjectType.DEVICE)
                {
                    var olist = new List<Unit>();
                    Units.inst().GetSubChannels(reqUuid, ref olist);
                    foreach (var ounit in olist)
                    {
                        if (ounit.GetType() == typeof(CameraEx))
                        {
                            resVideoProfile.m_lstProfile.AddRange((ounit as CameraEx).GetAllVideoProfileInfos());
                        }
                    }
                }
                // This check is separate from the device check, so an MDCAMERA channel's own
                // profiles are added when it is requested directly.
                if ((int)channel.ChannelType == CHANNEL_CLASS.MDCAMERA && channel.GetType() == typeof(CameraEx))
                {
                    resVideoProfile.m_lstProfile.AddRange((channel as CameraEx).GetAllVideoProfileInfos());
                }
            }

            return OnResponseEx(ReqObj);
        }

        /// <summary>
        /// 장비 검색 요청
        /// </summary>
        /// <param name="ReqObj"></param>
        private int Req_DeviceAutoScan(RequestObj ReqObj)
        {
            DeviceIpScan ip_scan = ReqObj.m_lstData[0] as DeviceIpScan;

            // The scan request is forwarded unchanged.
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGATEWAY);
        }
    }
}
