using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Services.SystemService
{

    /// <summary>
    /// SystemService 類別負責處理多媒體系統中各個設備和服務的請求與事件響應。
    /// 此類別通過不同的方法來處理設備連接、斷開、設備授權及設備狀態更新等操作。
    /// </summary>
    public partial class SystemService : BaseMan
    {

        /// <summary>
        /// 處理設備連接事件。根據設備類型和子命令類型來執行不同的操作。
        /// Handle the device connection event. Performs different actions based on device and sub-command types.
        /// </summary>
        /// <param name="EvtObj">事件對象，包含設備連接的相關資訊 / Event object containing device connection information</param>
        /// <returns>事件處理結果碼 / Event handling result code</returns>
        private int Evt_DeviceConnect(EventObj EvtObj)
        {
            // 判斷是否為設備連接且子命令為 65（表示連接事件）
            // Check if device connection with sub-command type 65 (connection event)
            if (dataCenter != null
                && dataCenter.ModelType == MODEL_TYPE.ModelType_WNVR
                && EvtObj.m_nSubCommand == SUB_EVENT_TYPE.SubEvent_Conn)
            {
                // 若回調事件不為空，則執行回調
                // If the callback event is not null, invoke it
                if (OnCallbackEvent != null)
                {
                    // On a WNVR model a plain connect event goes only to the callback and returns
                    // 0 without being merged into the data center or forwarded through OnEventEx.
                    OnCallbackEvent(EvtObj);
                }
                return 0;
            }

            // 查找事件中的設備對象，並更新數據
            // Find device objects from event data and update information
            if (EvtObj.m_lstData.Count > 0)
            {
                // 過濾出設備單位實例
                // Filter device unit instances
                List<BaseObj> lstObj = EvtObj.m_lstData.FindAll(obj => obj is BaseUnit);
                // The event list is emptied and refilled only with the merged data-center units,
                // so listeners downstream receive the stored objects rather than the raw incoming
                // copies; units that fail the lookup, type or failover checks drop out of the
                // event.
                EvtObj.m_lstData.Clear();

                foreach (BaseUnit pTempUnit in lstObj)
                {
                    // A unit without a Uuid cannot be matched against the data center, so it is
                    // logged and skipped rather than added back to the event.
                    if (pTempUnit.Uuid == Guid.Empty)
                    {
                        logger.Error("[EXCEPTION] Evt_DeviceConnect : m_nUID = 0 ");
                        continue;
                    }

                    BaseUnit nextunit = dataCenter.GetChannel(pTempUnit.Uuid);

                    // The types must match exactly because the branches below cast the stored unit
                    // to the incoming unit's type; a mismatch would throw InvalidCastException.
                    if (nextunit != null && pTempUnit.GetType() == nextunit.GetType())
                    {
                        // Merge only when the incoming unit is not PASSV while the stored unit is
                        // ACTIVE; a passive failover report must not overwrite the state of the
                        // active unit held in the data center.
                        if (pTempUnit.FailoverStatus != FAILOVER_STATUS.PASSV
                            || nextunit.FailoverStatus != FAILOVER_STATUS.ACTIVE)
                        {
                            // 更新設備狀態和其他信息
                            // Update device status and other information
                            nextunit.Status = pTempUnit.Status;
                            nextunit.Disable = pTempUnit.Disable;
                            // 若為媒體閘道設備，則更新閘道特定數據
                            // If device is a media gateway, update gateway-specific data
                            if (pTempUnit is MediaGateway)
                            {
                                ((MediaGateway)nextunit).m_bTranscoderLicense = ((MediaGateway)pTempUnit).m_bTranscoderLicense;
                                ((MediaGateway)nextunit).m_ProductInfoList = ((MediaGateway)pTempUnit).m_ProductInfoList;
                            }
                            else if (pTempUnit is Recorder)
                            {
                                ((Recorder)nextunit).UserAuthorityKey = ((Recorder)pTempUnit).UserAuthorityKey;
                                ((Recorder)nextunit).SetupURI = ((Recorder)pTempUnit).SetupURI;
                                ((Recorder)nextunit).m_nSSLStatus = ((Recorder)pTempUnit).m_nSSLStatus;
                            }
                            else if (pTempUnit is Camera)
                            {
                                ((Camera)nextunit).SetupURI = ((Camera)pTempUnit).SetupURI;
                                ((Camera)nextunit).m_nVideoCodecCap = ((Camera)pTempUnit).m_nVideoCodecCap;
                                ((Camera)nextunit).m_nAudioCodecCap = ((Camera)pTempUnit).m_nAudioCodecCap;
                                ((Camera)nextunit).m_nPlayCap = ((Camera)pTempUnit).m_nPlayCap;
                                ((Camera)nextunit).m_nSpeedCap = ((Camera)pTempUnit).m_nSpeedCap;
                                ((Camera)nextunit).m_nSlowSpeedCap = ((Camera)pTempUnit).m_nSlowSpeedCap;
                                ((Camera)nextunit).m_AudioOutInfo = ((Camera)pTempUnit).m_AudioOutInfo;
                                ((Camera)nextunit).m_nSSLStatus = ((Camera)pTempUnit).m_nSSLStatus;
                            }

                            nextunit.Capability = pTempUnit.Capability;
                            nextunit.Capability2 = pTempUnit.Capability2;
                            nextunit.PeerAddress = pTempUnit.PeerAddress;
                            nextunit.Name2 = pTempUnit.Name2;
                            if (pTempUnit is Recorder)
                            {
                                nextunit.Disable = pTempUnit.Disable;
                            }
                            else if (pTempUnit is Camera)
                            {
                                nextunit.Disable = pTempUnit.Disable;
                            }
                            else if (pTempUnit is Sensor)
                            {
                                // 更新 Sensor 設備的關聯 Camera UUID
                                ((Sensor)nextunit).m_lstCameraGuid.Clear();
                                ((Sensor)nextunit).m_lstCameraGuid.AddRange(((Sensor)pTempUnit).m_lstCameraGuid);
                            }
                            else if (pTempUnit is Relay)
                            {

                            }
                            else if (pTempUnit is Epos)
                            {
                                ((Epos)nextunit).m_lstCameraGuid.Clear();
                                ((Epos)nextunit).m_lstCameraGuid.AddRange(((Epos)pTempUnit).m_lstCameraGuid);
                            }
                            // 更新數據中心中的設備信息 / Update device information in the data center
                            dataCenter.UpdateChannel(nextunit);
                            // 將更新後的設備添加到事件數據中 / Add the updated device to event data
                            EvtObj.m_lstData.Add(nextunit);


                        }


                    }
                }
                // 將上線攝像機的媒體狀態更新為連線
                // Update online cameras' media status to connected
                List<BaseObj> lstCameraObj = EvtObj.m_lstData.FindAll(data => data is Camera && ((long)(((Camera)data).Status) & 0x01) == 0x01);
                mediaProvider.ChangeMediaStatus(lstCameraObj, EVENT_TYPE.Evt_Dev_Connect);
                // 將所有 Epos 設備的媒體狀態更新為連線
                // Update Epos devices' media status to connected
                List<BaseObj> lstEposObj = EvtObj.m_lstData.FindAll(data => data is Epos && ((long)(((Epos)data).Status) & 0x01) == 0x01);
                mediaProvider.ChangeMediaStatus(lstEposObj, EVENT_TYPE.Evt_Dev_Connect);

            }
            // 若子命令為設備同步（SubEvent_Sync），則更新設備為上線狀態 / If sub-command is sync, update device to online status
            else if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.SubEvent_Sync)
            {
                // The sync and finish-sync branches run only when the event carries no data; they
                // mark the stored units online by Uuid without touching media status.
                BaseUnit pUnit = dataCenter.GetChannel(EvtObj.m_Uuid);
                if (pUnit != null)
                {
                    pUnit.Status = ENTITY_STATUS.STATUS_ONLINE;
                    EvtObj.m_lstData.Add(pUnit);
                }
            }
            // 若子命令為設備完成同步（SubEvent_FinishSync），更新設備及其子設備為上線狀態
            // If sub-command is finish sync, update device and sub-devices to online status
            else if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.SubEvent_FinishSync)
            {
                // Finish-sync marks the device and all its sub-channels online, while sync marks
                // only the device itself.
                List<BaseUnit> lstUnit = dataCenter.GetChannelWithSubChannels(EvtObj.m_Uuid);
                foreach (BaseUnit unit in lstUnit)
                {
                    unit.Status = ENTITY_STATUS.STATUS_ONLINE;
                    EvtObj.m_lstData.Add(unit);
                }
            }

            // 同步成功時發送書籤及設定查詢請求
            // On successful sync, send bookmark and configuration query requests
            if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.SubEvent_Sync
                && EvtObj.m_nResCode == RES_CODE.COMMON_SUCCESS)
            {
                BookmarkQueryList pBQueryList = new BookmarkQueryList();

                // 查找當前設備的子設備
                // Find child devices of current device
                List<BaseUnit> lstUnit = dataCenter.GetChannelsByParentUuid(EvtObj.m_Uuid);
                if (lstUnit != null)
                {
                    // 遍歷子設備，找出錄影機和攝像機 / Loop through child devices to find recorders and cameras
                    foreach (BaseUnit pUnit in lstUnit)
                    {
                        if (pUnit is Recorder
                            && ((Recorder)pUnit).RecorderType == RECORDER_TYPE.RTDataCenter)
                        {
                            // 遍歷錄影機下的攝像機 / Loop through cameras under recorder
                            pBQueryList.Uuid = pUnit.Uuid;
                            List<BaseUnit> lstUnit2 = dataCenter.GetChannelsByParentUuid(pUnit.Uuid);
                            foreach (BaseUnit pUnit2 in lstUnit2)
                            {
                                // Cameras whose Capability has bit 0x0800000000000000 set are left
                                // out of the bookmark query.
                                if (pUnit2 is Camera && (((long)pUnit2.Capability & 0x0800000000000000) != 0x0800000000000000))
                                {
                                    BookmarkQuery pTempQuery = new BookmarkQuery();
                                    // 將設備的 Uuid 加到書籤查詢中 / Add device Uuids to bookmark query
                                    pTempQuery.ParentUuid = pUnit.Uuid;
                                    pTempQuery.Uuid = pUnit2.Uuid;
                                    // The fixed span from 2000-01-01 00:00:00 to 2030-12-31
                                    // 23:59:59 asks for every bookmark the recorder holds, and
                                    // track ID -1 is passed for the track.
                                    pTempQuery.m_tStart = new SYSTEM_TIME(2000, 1, 1, 0, 0, 0, 0);
                                    pTempQuery.m_tEnd = new SYSTEM_TIME(2030, 12, 31, 23, 59, 59, 0);
                                    pTempQuery.m_nTrackID = -1;

                                    pBQueryList.m_lstBookmarkQuery.Add(pTempQuery);
                                }
                            }
                        }

                    }

                    // 若有攝像機，則發送書籤請求 / Send bookmark request if there are any cameras
                    if (pBQueryList.m_lstBookmarkQuery.Count > 0)
                    {
                        RequestObj pBookmarkReqObj = new RequestObj(REQ_TYPE.Req_BookmarkQuery);
                        pBookmarkReqObj.m_lstData.Add(pBQueryList);
                        Request(ref pBookmarkReqObj);
                    }
                }

                // 查詢設備 H.265 傳輸設定 / Query H.265 transmission setting of the device
                RequestObj reqObj = new RequestObj(REQ_TYPE.Req_VideoProfile, SUB_REQ_TYPE.Sub_Get_What1);
                // GetType() is compared exactly, so subclasses of MediaGateway are not picked up;
                // the profile request is sent only when the synced unit itself is a MediaGateway.
                BaseObj mgwObj = EvtObj.m_lstData.Find(obj => obj.GetType() == typeof(MediaGateway));

                if (mgwObj != null)
                {
                    VideoProfile vp = new VideoProfile();
                    vp.Uuid = mgwObj.Uuid;
                    vp.m_lstUuid.Add(mgwObj.Uuid);
                    reqObj.m_lstData.Add(vp);
                    Request(ref reqObj);
                }

                // Get drive access list
                List<BaseObj> lstRecorder = EvtObj.m_lstData.FindAll(obj => obj is Recorder && ((Recorder)obj).RecorderType == RECORDER_TYPE.RTDataCenter);
                if (lstRecorder != null && lstRecorder.Count > 0)
                {
                    RequestObj reqObjDi = new RequestObj(REQ_TYPE.Req_Di);
                    DriveGroupInfo tempInfo = new DriveGroupInfo();
                    // Only the first data-center recorder in the event receives the drive-access
                    // and storage-share requests.
                    tempInfo.Uuid = lstRecorder[0].Uuid;
                    reqObjDi.m_lstData.Add(tempInfo);
                    Request(ref reqObjDi);
                    //Get smb server info
                    MediaServerConfig msConfigParam = new MediaServerConfig();
                    msConfigParam.Uuid = lstRecorder[0].Uuid;
                    // Command 5 with sub-command 17 is the media-server request labelled as SMB
                    // server info, sent under Req_ManageMedia with the default sub-request type.
                    msConfigParam.m_nMsCommand = 5u;
                    msConfigParam.m_nMsSubCommand = 17u;
                    RequestObj reqObjSmbInfo = new RequestObj(REQ_TYPE.Req_ManageMedia, default(SUB_REQ_TYPE));
                    reqObjSmbInfo.m_lstData.Add(msConfigParam);
                    Request(ref reqObjSmbInfo);
                }
            }

            // Every path except the WNVR connect shortcut ends here, so the event is always
            // forwarded, even when the merge left m_lstData empty.
            return OnEventEx(EvtObj, null);
        }

        /// <summary>
        /// 處理設備斷開事件。根據設備類型來執行不同的操作。
        /// Handle the device disconnection event. Performs different actions based on device type.
        /// </summary>
        /// <param name="ReqObj">請求對象，包含設備斷開連接的資訊 / Request object containing device disconnection information</param>
        /// <returns>事件處理結果碼 / Event handling result code</returns>
        private int Req_DeviceDisConnect(RequestObj ReqObj)
        {
            // 檢查請求對象中的數據是否為空 / Check if the request object data is empty
            if (ReqObj.m_lstData.Count == 0)
                return -1;

            // 檢查請求命令是否為設備斷開連接命令 / Check if the command is for device disconnection
            if (ReqObj.m_nCommand == REQ_TYPE.Req_DevDel)
            {
                // 檢查子命令是否為斷開連接 / Check if the sub-command is disconnection
                if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.Sub_Disconn)
                {
                    foreach (BaseObj obj in ReqObj.m_lstData)
                    {
                        // 檢查物件是否為錄影設備 / Check if the object is a recorder
                        if (obj.GetType() != typeof(Recorder))
                            continue;

                        Recorder pRecorder = (Recorder)obj;

                        // 移除站點表中的錄影設備 / Remove the recorder from the site table
                        DeleteChannelInSiteTableByRecorder(pRecorder.Uuid);

                        // 刪除與該錄影設備相關的媒體代理器 / Remove media agents associated with this recorder device
                        mediaProvider.DeleteMediaAgentWithDeviceUID(pRecorder.Uuid, false);

                        // 刪除與該錄影設備相關的通道及其子通道 / Remove channel and sub-channels associated with this recorder device
                        dataCenter.DeleteChannelWithSubChannels(pRecorder.Uuid);

                        // 刪除與該錄影設備相關的授權資訊 / Remove authentication information associated with this recorder device
                        deviceAuthStatus.DeleteAuthAgent(pRecorder.Uuid);
                    }

                    // 發送請求到系統庫 / Send the request to System_Lib
                    return RequestEx(ref ReqObj, MAN_TYPE.MAN_DEV);
                }

                // For deletes that are not plain disconnects, only cameras are cleaned up locally;
                // channels are removed only for extension cameras, so other cameras keep their
                // data-center entry until the response arrives.
                foreach (BaseObj obj in ReqObj.m_lstData)
                {
                    // 檢查物件是否為網羅攝影機 / Check if the object is a camera
                    if (obj is Camera)
                    {
                        Camera cam = (Camera)obj;

                        // 刪除與攝影機相關的媒體代理器 / Remove media agents associated with this camera
                        mediaProvider.DeleteMediaAgentWithCameraUID(cam.Uuid, false);

                        if (cam.Extension)
                        {
                            // 刪除與攝影機相關的通道及其子通道 / Remove channel and sub-channels associated with this camera
                            dataCenter.DeleteChannelWithSubChannels(cam.Uuid);
                        }
                    }
                }

                // 發送請求到系統庫 / Send the request to System_Lib
                return RequestEx(ref ReqObj, MAN_TYPE.MAN_DEV);
            }
            // 檢查是否為斷開授權命令 / Check if the command is for disconnecting authorization
            else if (ReqObj.m_nCommand == REQ_TYPE.Req_DevDisauth_Agent)
            {
                // 獲取請求中的單位物件 / Get the unit object from the request
                BaseUnit unit = (BaseUnit)ReqObj.m_lstData[0];

                // 尋找單位將其本機子單位及子子單位 / Find unit including its sub-units and their sub-units in this site by self UUID
                List<BaseUnit> lstUnit = null;
                if ((lstUnit = dataCenter.GetChannelWithSubChannels(unit.Uuid)) == null)
                {
                    // 若查無資料則回應查無資料 / If no data is found, respond with data not found
                    ReqObj.m_nResCode = RES_CODE.COMMON_DATA_NOT_FOUND;
                    return OnResponseEx(ReqObj);
                }

                // 標記當前單位及其子單位為停用狀態 / Mark the current unit and its sub-units as disabled
                unit.Disable = true;
                deviceAuthStatus.DeleteAuthAgent(unit.Uuid);
                foreach (BaseUnit pUnit in lstUnit)
                {
                    pUnit.Disable = true;
                    dataCenter.UpdateChannel(pUnit);
                }

                // 發送請求到代理系統 / Send the request to Agent_System
                return RequestEx(ref ReqObj, MAN_TYPE.MAN_DEV_AUTH);
            }
            // 檢查是否為探索命令 / Check if the command is for discovery
            else if (ReqObj.m_nCommand == REQ_TYPE.Req_Discover)
            {
                return RequestEx(ref ReqObj, MAN_TYPE.MAN_DEV_AUTH);
            }

            // 無效命令 / Invalid command
            return 258;
        }

        private int Res_DeviceDisConnect(RequestObj ResObj)
        {
            int ret = 0;
            List<BaseObj> lstOffAxis = new List<BaseObj>();
            if (ResObj.m_nCommand == REQ_TYPE.Req_DevDel)
            {
                // If the request did not come from the master, the response goes back to the
                // caller and a copy of the request is then passed on with no owner; m_nParam is
                // carried over so that the event stays attached.
                if (ResObj.PeekLastManType() != MAN_TYPE.MAN_MASTER)
                {
                    ret = OnResponseEx(ResObj);

                    RequestObj pRequest = new RequestObj(ResObj.m_nCommand, ResObj.m_nSubCommand)
                    {
                        m_nParam = ResObj.m_nParam // 保留事件
                    };
                    pRequest.m_lstData.AddRange(ResObj.m_lstData);

                    NotifyRequestWithoutOwner(pRequest, ResObj.PeekLastManType(), MAN_TYPE.MAN_DEV);
                }
                else
                {
                    ret = OnResponseEx(ResObj);
                }
            }
            else if (ResObj.m_nCommand == REQ_TYPE.Req_DevDisauth_Agent)
            {
                // For a disauth response the first item must be a Recorder, or the cast throws.
                Recorder pRecorder = (Recorder)ResObj.m_lstData[0];
                Guid responseUuid = Guid.Empty;

                // 檢查是否為聯邦編號，更新響應數據 / Check if Federated Server ID, update the response data
                if (dataCenter.CheckFederatedUnit(pRecorder, ref responseUuid))
                {
                    // For a federated unit the whole subtree goes offline and its auth agent is
                    // dropped; otherwise only the single channel is updated.
                    List<BaseUnit> lstUnit = dataCenter.GetChannelWithSubChannels(pRecorder.Uuid);
                    ResObj.m_lstData.Clear();

                    foreach (BaseUnit pUnit in lstUnit)
                    {
                        pUnit.Status = ENTITY_STATUS.STATUS_OFFLINE;
                        pUnit.Disable = pRecorder.Disable;
                        ResObj.m_lstData.Add(pUnit);
                    }

                    // 刪除授權代理 / Delete Authorization Agent
                    deviceAuthStatus.DeleteAuthAgent(pRecorder.Uuid);
                }
                else // 若非聯邦 / If not Federated Server
                {
                    // pUnit is dereferenced without a null check, so the Uuid has to exist in the
                    // data center.
                    BaseUnit pUnit = dataCenter.GetChannel(pRecorder.Uuid);
                    ResObj.m_lstData.Clear();
                    pUnit.Status = ENTITY_STATUS.STATUS_OFFLINE;
                    pUnit.Disable = pRecorder.Disable;
                    ResObj.m_lstData.Add(pUnit);
                }

                ret = OnResponseEx(ResObj);

                EventObj pEventObj = new EventObj();
                pEventObj.m_Uuid = pRecorder.Uuid;

                // 更新事件類型 / Update event type
                pEventObj.m_nCommand = ResObj.m_nCommand == REQ_TYPE.Req_DevDel ? EVENT_TYPE.Evt_DevDel :
                                      ResObj.m_nCommand == REQ_TYPE.Req_DevDisauth_Agent ? EVENT_TYPE.Evt_Disauth_Agent :
                                      EVENT_TYPE.Evt_Empty;

                pEventObj.m_lstData.AddRange(ResObj.m_lstData);

                NotifyEventWithoutOwner(pEventObj, ResObj.PeekLastManType(), MAN_TYPE.MAN_DEV_AUTH);
            }
            else if (ResObj.m_nCommand == REQ_TYPE.Req_Discover)
            {
                Camera pCam = (Camera)ResObj.m_lstData[0];
                BaseUnit pUnit = dataCenter.GetChannel(pCam.Uuid);
                ResObj.m_lstData.Clear();
                // The old status is kept so that a change in the online bit from online to offline
                // can be detected after the status is overwritten.
                ENTITY_STATUS sttTemp = pUnit.Status;
                pUnit.Status = ENTITY_STATUS.STATUS_OFFLINE;
                pUnit.Disable = pCam.Disable;
                //Camera Offline Event
                if (((long)sttTemp & 0x01) != ((long)pCam.Status & 0x01) && ((long)pCam.Status & 0x01) != 0x01)
                {
                    lstOffAxis.Add(pUnit);
                }
                ResObj.m_lstData.Add(pUnit);

                ret = OnResponseEx(ResObj);

                EventObj pEventObj = new EventObj(EVENT_TYPE.Evt_Discover);
                pEventObj.m_Uuid = ((Camera)ResObj.m_lstData[0]).Uuid;

                pEventObj.m_lstData.AddRange(ResObj.m_lstData);

                NotifyEventWithoutOwner(pEventObj, ResObj.PeekLastManType(), MAN_TYPE.MAN_DEV_AUTH);
                //change offaxis media status
                if (lstOffAxis.Count > 0)
                {
                    mediaProvider.ChangeMediaStatus(lstOffAxis, EVENT_TYPE.Evt_Dev_DisConnect);
                }
            }


            // 更新 Epos 裝置的媒體狀態 / Update media status of the Epos devices in the response
            // (the branches above deleted them or set them offline)
            List<BaseObj> lstObj = ResObj.m_lstData.FindAll(data => data is Epos);
            mediaProvider.ChangeMediaStatus(lstObj, EVENT_TYPE.Evt_Dev_DisConnect);

            return ret;
        }

    }
}
