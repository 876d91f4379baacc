/*
 * Keeps the in-memory site and layout mapping tables in step with configuration changes, and
 * routes device requests and responses, mostly to the media gateway. Mapping handlers act only on
 * successful responses and update the matching tables while holding a lock on dataCenter. PTZ and
 * image commands are queued on a per-channel control history agent before they are forwarded.
 * Search-authority requests and responses share per-recorder AuthAgent entries in
 * deviceAuthStatus. The request side adds or removes tokens, and the response side answers the
 * waiting token requests and drops the agent when the grant fails or a release comes back.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using System;
using System.Diagnostics;

namespace Services.SystemService
{
    public partial class SystemService : BaseMan
    {
        #region Mapping과 관련된 처리들
        //수정된(삭제) 노드부모 노드를 삭제하는 처리
        public void DeleteParentNodes(SiteTable userGroupTable, Guid channelParentGuid)
        {
            // Walks up the tree one level per call and stops at the first GUID that the table does
            // not contain, so a chain of now-empty ancestors is removed in a single call.
            SiteTable.ChannelNode tmpNode = userGroupTable.GetNode(channelParentGuid);
            if (tmpNode == null)
            {
                return;
            }
            else
            {
                // A node is removed only when its child list is empty at this point, and a node
                // that still has children is kept.
                if (tmpNode.m_lstChild.Count == 0)
                {
                    userGroupTable.DeleteNode(tmpNode.m_Uuid);
                }
                // The walk continues upward even when this node was kept, so it always climbs
                // until it reaches a missing node.
                DeleteParentNodes(userGroupTable, tmpNode.m_LParentUuid);
            }
        }
        //add mapping (site table / channel)
        //site table add하면 바로 mapping add한다. GUI에서 control 하지 않도록한다.
        private int AddMappingSiteTable(RequestObj ResObj)
        {
            // Only a successful response changes the tables, and the method returns 0 in every
            // case. The first data item is cast to Site.
            if (ResObj.m_nResCode == RES_CODE.SUCCESS)
            {
                Site site = (Site)ResObj.m_lstData[0];
                lock (dataCenter)
                {
                    // The site is added only to those tables that already hold its parent node,
                    // with value 0 and type SITE. Tables without the parent are left unchanged.
                    foreach (SiteTable userGroupTable in dataCenter.GetAllSiteTable())
                    {
                        if (userGroupTable.GetNode(site.ParentUuid) != null)
                        {
                            userGroupTable.AddNode(site.Uuid, site.ParentUuid, 0, CHANNEL_TYPE.SITE);
                        }
                    }
                }
            }
            return 0;
        }

        //del mapping (site table / channel)
        //site table del하면 바로 mapping del 한다. GUI에서 control 하지 않도록한다.
        private int DeleteMappingSiteTable(RequestObj ResObj)
        {
            if (ResObj.m_nResCode == RES_CODE.SUCCESS)
            {
                Site site = (Site)ResObj.m_lstData[0];
                lock (dataCenter)
                {
                    foreach (SiteTable userGroupTable in dataCenter.GetAllSiteTable())
                    {
                        // Every table gets a delete call whether or not it holds the site.
                        userGroupTable.DeleteNode(site.Uuid);
                    }
                }
            }
            return 0;
        }
        //add mapping (Layout / channel)
        //Layout add하면 바로 mapping add한다. GUI에서 control 하지 않도록한다.
        private int AddMappingLayout(RequestObj ResObj)
        {
            if (ResObj.m_nResCode == RES_CODE.SUCCESS)
            {
                Layout layout = (Layout)ResObj.m_lstData[0];
                lock (dataCenter)
                {
                    // Follows the same rule as site mapping. The layout goes only into tables that
                    // already hold its parent, and it carries its own screen mode.
                    foreach (LayoutTable layoutTable in dataCenter.GetAllLayoutList())
                    {
                        if (layoutTable.GetNode(layout.ParentUuid) != null)
                        {
                            layoutTable.AddNode(layout.Uuid, layout.ParentUuid, layout.m_nScreenMode);
                        }
                    }
                }
            }
            return 0;
        }

        //del mapping (Layout / channel)
        //Layout del하면 바로 mapping del 한다. GUI에서 control 하지 않도록한다.
        private int DeleteMappingLayout(RequestObj ResObj)
        {
            if (ResObj.m_nResCode == RES_CODE.SUCCESS)
            {
                Layout layout = (Layout)ResObj.m_lstData[0];
                lock (dataCenter)
                {
                    foreach (LayoutTable layoutTable in dataCenter.GetAllLayoutList())
                    {
                        // Unlike site deletion, the presence of the node is checked before
                        // DeleteNode is called on each table.
                        if (layoutTable.GetNode(layout.Uuid) != null)
                        {
                            layoutTable.DeleteNode(layout.Uuid);
                        }
                    }
                }
            }
            return 0;
        }
        //Layout Assign table 처리.
        private int Evt_LayoutAssignTable(EventObj EvtObj)
        {
            // Applies one assignment list to the single layout table whose Uuid the event names.
            // An unknown table or an unmatched operation changes nothing.
            LayoutTableInfo layoutTableInfo = (LayoutTableInfo)EvtObj.m_lstData[0];

            LayoutTable selectedLayoutTable = dataCenter.GetLayoutList(layoutTableInfo.Uuid);

            if (selectedLayoutTable != null)
            {
                if (layoutTableInfo.Operation == LayoutTableInfo.OPERATION.ADD)
                {
                    foreach (LayoutTableInfo.LayoutAssignInfo layoutAssignInfo in layoutTableInfo.LayoutAssignList)
                    {
                        // An entry is skipped when its NodeGuid has no stored config. The screen
                        // mode comes from the stored Layout, not from the event.
                        Layout layout = (Layout)dataCenter.GetConfig(layoutAssignInfo.NodeGuid);
                        if (layout != null)
                        {
                            selectedLayoutTable.AddNode(layoutAssignInfo.NodeGuid, layoutAssignInfo.ParentNodeGuid, layout.m_nScreenMode);
                        }
                    }
                }
                else if (layoutTableInfo.Operation == LayoutTableInfo.OPERATION.DELETE)
                {
                    foreach (LayoutTableInfo.LayoutAssignInfo layoutAssignInfo in layoutTableInfo.LayoutAssignList)
                    {
                        selectedLayoutTable.DeleteNode(layoutAssignInfo.NodeGuid);
                    }
                }
            }
            // The event is passed on in every case, even when no table was found.
            return OnEventEx(EvtObj);
        }
        //카메라의 Mask를 동적으로 변경하기 위한 처리
        private int Evt_UpdateCameraMask(EventObj EvtObj)
        {
            // Returns -1 before any lookup when there is no data or when the first item is not
            // exactly a CameraMask. The type is compared exactly, so a derived type is rejected.
            if ((EvtObj.m_lstData.Count == 0) || (EvtObj.m_lstData[0].GetType() != typeof(CameraMask)))
            {
                return -1;
            }

            CameraMask cameraMask = (CameraMask)EvtObj.m_lstData[0];

            BaseUnit baseUnit = dataCenter.GetChannel(cameraMask.Uuid);

            if (baseUnit == null || (baseUnit is Camera) == false)
            {
                return -1;
            }

            Camera camera = (Camera)baseUnit;
            // Replaces the stored camera's mask list with the one in the event. UpdateChannel then
            // stores the changed camera back into dataCenter before the event is forwarded.
            camera.m_ltMask = cameraMask.m_ltMask;
            dataCenter.UpdateChannel(camera);

            return OnEventEx(EvtObj);
        }

        #endregion Mapping과 관련된 처리들
        #region Device와 관련된 처리들

        //ptz 제어에 관한 처리부분..
        private int Req_PtzControl(ref RequestObj ReqObj)
        {
            // The PTZ-info sub-command goes straight to INTERNETSVC, with no channel check and no
            // history record.
            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SubPtzCtrlInfo_No)
            {
                return RequestEx(ref ReqObj, MAN_TYPE.INTERNETSVC);
            }

            // With a PtzCtrl payload, the command is recorded in the channel's history before it
            // goes to MEDIAGW. Any other payload is forwarded with no check at all.
            if (ReqObj.m_lstData.Count > 0 && ReqObj.m_lstData[0] is PtzCtrl)
            {
                PtzCtrl ptzCtrl = (PtzCtrl)ReqObj.m_lstData[0];
                BaseUnit baseUnit = dataCenter.GetChannel(ptzCtrl.Uuid);

                // The target must exist, have a non-empty Uuid and be a Camera. Otherwise
                // INVALID_CHANNEL is returned and nothing is forwarded.
                if (baseUnit == null || baseUnit.Uuid == Guid.Empty || (baseUnit is Camera) == false)
                {
                    return (int)RES_CODE.INVALID_CHANNEL;
                }

                ControlHistory.HistoryAgent historyAgent = controlHistory.GetAgent(ptzCtrl.Uuid);
                if (historyAgent == null)
                {
                    historyAgent = controlHistory.AddAgent(baseUnit);
                }
                // If AddAgent also yields null, the request is refused with UNKNOWN_ERROR and is
                // not sent to the gateway.
                if (historyAgent == null)
                {
                    return (int)RES_CODE.UNKNOWN_ERROR;
                }
                historyAgent.Enqueue_Control(ptzCtrl);
            }
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGW);
        }

        //카메라 화면설정 및 포커스 제어
        private int Req_ImageCameraControl(ref RequestObj ReqObj)
        {
            // The command type decides which payload type is accepted. If they do not match,
            // baseCommand stays null and the request is forwarded without a history record.
            BaseCommand baseCommand = null;

            if (ReqObj.m_nCommand == REQ_TYPE.RequestImageCameraControl)
            {
                if (ReqObj.m_lstData.Count > 0 && ReqObj.m_lstData[0] is ImageCamera)
                {
                    baseCommand = (ImageCamera)ReqObj.m_lstData[0];
                }
            }
            else if (ReqObj.m_nCommand == REQ_TYPE.RequestImageFocusControl)
            {
                if (ReqObj.m_lstData.Count > 0 && ReqObj.m_lstData[0] is ImageFocusControl)
                {
                    baseCommand = (ImageFocusControl)ReqObj.m_lstData[0];
                }
            }
            if (baseCommand != null)
            {
                ControlHistory.HistoryAgent historyAgent = controlHistory.GetAgent(baseCommand.Uuid);
                // Unlike the PTZ path, an unknown channel or a failed agent creation does not stop
                // forwarding; only the history record is skipped.
                if (historyAgent == null)
                {
                    BaseUnit baseUnit = dataCenter.GetChannel(baseCommand.Uuid);

                    if (baseUnit != null)
                    {
                        historyAgent = controlHistory.AddAgent(baseUnit);
                    }
                }
                if (historyAgent != null)
                {
                    historyAgent.Enqueue_Control(baseCommand);
                }
            }
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGW);
        }
        private int Req_SearchAuthority(ref RequestObj ReqObj)
        {
            if(ReqObj.m_lstData.Count == 0)
            {
                return -1;
            }

            // Resolves the target to a recorder. If the channel is not a Recorder, its parent must
            // be one. For example, a camera C under recorder R is rewritten so that auth.Uuid
            // becomes R. From then on, every agent key and the forwarded payload use the
            // recorder's Uuid.
            SearchAuthority auth = (SearchAuthority)ReqObj.m_lstData[0];
            BaseUnit baseUnit = dataCenter.GetChannel(auth.Uuid);
            int nResult = 0;
            if (baseUnit == null)
            {
                logger.Debug("[SystemService.Req_SearchAuthority] Authority unis is null. auth.Uuid:" + auth.Uuid);
                return (int)RES_CODE.INVALID_CHANNEL;
            }
            else
            {
                if (baseUnit.GetType() != typeof(Recorder))
                {
                    auth.Uuid = baseUnit.ParentUuid;
                    baseUnit = dataCenter.GetChannel(auth.Uuid);
                    if (baseUnit == null || baseUnit.GetType() != typeof(Recorder))
                    {
                        logger.Debug("[SystemService.Req_SearchAuthority] Authority unis is not Recorder. auth.Uuid:" + auth.Uuid);
                        return (int)RES_CODE.INVALID_CHANNEL;
                    }
                }
            }

            // Acquire path. An existing agent is reused according to its state, and otherwise a
            // new agent is created.
            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SubDeviceSearchAuth)
            {
                AuthAgent agent = deviceAuthStatus.GetAuthAgent(auth.Uuid);

                if (agent != null)
                {
                    // LocalAuth means a pre-authorization request to the gateway is already
                    // outstanding for this recorder. AddToken returning 0 means access is granted,
                    // and the method returns 0 without sending a response.
                    if (agent.Authority == AuthAgent.AUTHORITY.LocalAuth)
                    {
                        nResult = agent.AddToken(ref ReqObj);

                        if (nResult == 0)
                        {
                            //인증 획득
                            ReqObj.m_nResCode = (RES_CODE)nResult;
                            return nResult;
                        }
                        else if (nResult == (int)RES_CODE.NOT_AUTHENTICATION)
                        {
                            // While the elapsed time since agent.Tick is under
                            // DEVICE_AUTH_TIMEOUT, the caller is answered with NOT_AUTHENTICATION.
                            // After the timeout, the stale agent is deleted and a new one is built
                            // below.
                            if ((Win32API.GetTickCount() - agent.Tick) < AuthAgent.DEVICE_AUTH_TIMEOUT)
                            {
                                logger.Debug("[SystemService.Req_SearchAuthority] Waiting Response. auth.Uuid:" + auth.Uuid);
                                ReqObj.m_nResCode = (RES_CODE)nResult;
                                return OnResponseEx(ReqObj);
                            }
                            deviceAuthStatus.DeleteAuthAgent(auth.Uuid);
                        }
                        else
                        {
                            //인증 실패
                            logger.Debug("[SystemService.Req_SearchAuthority] Get Authority Fail. ResCode:" + (RES_CODE)nResult + " auth.Uuid:" + auth.Uuid);
                            ReqObj.m_nResCode = (RES_CODE)nResult;
                            return OnResponseEx(ReqObj);
                        }
                    }
                    else if (agent.Authority == AuthAgent.AUTHORITY.MediaGwAuth)
                    {
                        // MediaGwAuth means the gateway has already granted access. The token is
                        // added and the request is answered here without going to the gateway.
                        ReqObj.m_nResCode = (RES_CODE)agent.AddToken(ref ReqObj);

                        if (ReqObj.m_nResCode != RES_CODE.SUCCESS)
                        {
                            logger.Debug("[SystemService.Req_SearchAuthority] Get Authority Fail. ResCode:" + ReqObj.m_nResCode + " auth.Uuid:" + auth.Uuid);
                        }

                        return OnResponseEx(ReqObj);
                    }
                }
                // The new agent is keyed by the recorder's Uuid. It records the nearest
                // MEDIAGATEWAY ancestor, or Guid.Empty if there is none, and whether the
                // INSTANT_SEARCH_AUTH capability flag is set.
                BaseUnit mediaGw = dataCenter.FindParentChannel(auth.Uuid, CHANNEL_TYPE.MEDIAGATEWAY);
                agent = new AuthAgent(auth.Uuid, (mediaGw != null) ? (mediaGw.Uuid) : (Guid.Empty), baseUnit.Capability.HasFlag(DEVICE_CAP.INSTANT_SEARCH_AUTH));

                // A virtual recorder is marked MediaGwAuth at once and answered with SUCCESS, so
                // the gateway is never asked.
                if (((Recorder)baseUnit).RecorderType == RECORDER_TYPE.VIRTUAL_RECORDER)
                {
                    agent.Authority = AuthAgent.AUTHORITY.MediaGwAuth;
                    agent.AddToken(ref ReqObj);
                    deviceAuthStatus.AddAuthAgent(agent);
                    ReqObj.m_nResCode = RES_CODE.SUCCESS;
                    return OnResponseEx(ReqObj);
                }

                //미디어 게이트웨이로 선인증 여부를 물어본다.
                agent.Authority = AuthAgent.AUTHORITY.LocalAuth;
                agent.AddToken(ref ReqObj);
                deviceAuthStatus.AddAuthAgent(agent);
            }
            else
            {
                // Release path, for every other sub-command. With no agent, or an agent in state
                // None, the request is answered as it is.
                AuthAgent agent = deviceAuthStatus.GetAuthAgent(auth.Uuid);
                if (agent == null || agent.Authority == AuthAgent.AUTHORITY.None)
                {
                    return OnResponseEx(ReqObj);
                }
                else
                {
                    // A release that comes from SYSTEM itself clears every token. Any other
                    // release removes only the token that matches the parent Uuid, the stream type
                    // and the last manager type.
                    if (ReqObj.PeekLastManType() == MAN_TYPE.SYSTEM)
                    {
                        ReqObj.m_nResCode = RES_CODE.SUCCESS;
                        agent.DeleteAllToken();
                    }
                    else
                    {
                        ReqObj.m_nResCode = (RES_CODE)agent.DeleteToken(auth.ParentUuid, auth.m_nStreamType, (uint)ReqObj.PeekLastManType());
                    }
                    // While other holders keep tokens, the release is answered locally. The
                    // gateway hears about it only when the last token is gone.
                    if (agent.GetTokenCount() > 0)
                    {
                        return OnResponseEx(ReqObj);
                    }
                    else
                    {
                        deviceAuthStatus.DeleteAuthAgent(auth.Uuid);

                        //미디어 게이트웨이에 동일한 레코더 인증정보 수를 넘김
                        ReqObj.m_nParam = deviceAuthStatus.GetAgentCountPerMediaGateway(baseUnit.ParentUuid);

                        // The gateway never held authority for a virtual recorder, so its final
                        // release is answered here.
                        if (((Recorder)baseUnit).RecorderType == RECORDER_TYPE.VIRTUAL_RECORDER)
                        {
                            ReqObj.m_nResCode = RES_CODE.SUCCESS;
                            return OnResponseEx(ReqObj);
                        }
                    }
                }
            }
            // Only two cases reach this point: a new LocalAuth acquisition, and the last release
            // of a non-virtual recorder.
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGW);
        }
        private int Res_SearchAuthority(RequestObj ResObj)
        {
            // Handles the gateway's answer to a search-authority request that was forwarded above.
            if (ResObj.m_lstData.Count == 0)
            {
                return -1;
            }
            SearchAuthority auth = (SearchAuthority)ResObj.m_lstData[0];

            if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SubDeviceSearchAuth)
            {
                // Both SUCCESS and CONFIG_CHANGED count as a grant.
                if ((ResObj.m_nResCode == RES_CODE.SUCCESS) || (ResObj.m_nResCode == RES_CODE.CONFIG_CHANGED))
                {
                    AuthAgent agent = deviceAuthStatus.GetAuthAgent(auth.Uuid);
                    // If the agent was removed while the request was in flight, the caller gets
                    // UNKNOWN_ERROR. A SubDeviceSearchAuthDelete request with a new sequence ID
                    // and the received payload is then sent to MEDIAGW.
                    if (agent == null)
                    {
                        ResObj.m_nResCode = RES_CODE.UNKNOWN_ERROR;
                        OnResponseEx(ResObj);

                        SearchAuthority deleteAuth = new SearchAuthority();
                        deleteAuth.Uuid = auth.Uuid;
                        RequestObj delReqObj = new RequestObj(REQ_TYPE.REQUEST_DEVICE_SESSION, SUB_REQ_TYPE.SubDeviceSearchAuthDelete);
                        delReqObj.m_nSeqID = CommUtil.GetNextSeqID();
                        delReqObj.m_lstData.Add(auth);
                        RequestEx(ref delReqObj, MAN_TYPE.MEDIAGW);

                        return (int)RES_CODE.UNKNOWN_ERROR;
                    }

                    // Marks the agent as granted so that later requests take the MediaGwAuth path.
                    // Every other waiting token request is then answered with SUCCESS.
                    agent.Authority = AuthAgent.AUTHORITY.MediaGwAuth;

                    foreach (AuthAgent.AuthToken authToken in agent.GetTokenList())
                    {
                        // The token whose parent Uuid and requesting manager match this response
                        // is skipped. That caller receives the response itself through
                        // OnResponseEx at the end.
                        if (authToken.parentUuid == auth.ParentUuid && authToken.requestManID == (uint)ResObj.PeekLastManType())
                        {
                            continue;
                        }
                        authToken.requestObj.m_nResCode = RES_CODE.SUCCESS;
                        OnResponseEx(authToken.requestObj);
                    }
                }
                else
                {
                    // On failure, each other waiting request receives the same result code. The
                    // agent is then dropped so that the next acquisition starts again.
                    AuthAgent agent = deviceAuthStatus.GetAuthAgent(auth.Uuid);
                    if (agent != null)
                    {
                        foreach (AuthAgent.AuthToken authToken in agent.GetTokenList())
                        {
                            if (authToken.parentUuid == auth.ParentUuid && authToken.requestManID == (uint)ResObj.PeekLastManType())
                            {
                                continue;
                            }
                            authToken.requestObj.m_nResCode = ResObj.m_nResCode;
                            OnResponseEx(authToken.requestObj);
                        }
                        deviceAuthStatus.DeleteAuthAgent(auth.Uuid);
                    }
                }
            }
            else
            {
                // The reply to a release: any waiting requests other than the responder get
                // UNKNOWN_ERROR, and the agent is deleted whether or not one was found.
                AuthAgent agent = deviceAuthStatus.GetAuthAgent(auth.Uuid);
                if (agent != null)
                {
                    foreach (AuthAgent.AuthToken authToken in agent.GetTokenList())
                    {
                        if (authToken.parentUuid == auth.ParentUuid && authToken.requestManID == (uint)ResObj.PeekLastManType())
                        {
                            continue;
                        }
                        authToken.requestObj.m_nResCode = RES_CODE.UNKNOWN_ERROR;
                        OnResponseEx(authToken.requestObj);
                    }
                }
                deviceAuthStatus.DeleteAuthAgent(auth.Uuid);
            }
            // Every path except the early returns ends by passing the gateway's response on.
            return OnResponseEx(ResObj);
        }
        private int Req_SearchOverlapTrack(ref RequestObj ReqObj)
        {
            // Forwarded to MEDIAGW unchanged, with no local check.
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGW);
        }

        //Device ptz 제어권 얻기/요청
        private int Res_PtzAuthority(RequestObj ResObj)
        {
            if (ResObj.m_lstData.Count == 0)
            {
                return -1;
            }

            // For the acquisition-notify sub-command, the PTZAuthority payload is also broadcast
            // as an EVENT_NOTIFY_PTZ_AUTH event to managers other than INTERNETSVC and the last
            // manager. The response is passed on in every case.
            if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SubDeviceControlAcquisitionNotifyInfo)
            {
                EventObj notifyEvt = new EventObj(EVENT_TYPE.EVENT_NOTIFY_PTZ_AUTH, SUB_EVENT_TYPE.SubPtzAuthNotifyInfo);

                PTZAuthority ptzAuth = (PTZAuthority)ResObj.m_lstData[0];
                notifyEvt.m_lstData.Add(ptzAuth);
                NotifyEventWithoutOwner(notifyEvt, MAN_TYPE.INTERNETSVC, ResObj.PeekLastManType());
            }

            return OnResponseEx(ResObj);
        }
        #endregion

        #region Alarm과 관련된 처리들
        //Confirm 처리 결과..
        private int Res_LogConfirm(RequestObj ResObj)
        {
            if (ResObj.m_lstData.Count == 0)
            {
                return -1;
            }

            // A confirm result is first broadcast as an alarm notify event. After that the
            // response is either handed on or answered.
            if (ResObj.m_nCommand == REQ_TYPE.REQUEST_LOGCONFIRM)
            {
                EventObj logNtfEVT = new EventObj(EVENT_TYPE.EVENT_NOTIFY_ALARM, SUB_EVENT_TYPE.SubAlarmLogConfirmNotifyInfo);

                RENSATO.SSM.Libraries.DataStructure.Control.Log log = (RENSATO.SSM.Libraries.DataStructure.Control.Log)ResObj.m_lstData[0];
                logNtfEVT.m_lstData.Add(log);
                NotifyEventWithoutOwner(logNtfEVT, ResObj.PeekLastManType(), MAN_TYPE.INTERNETSVC);

                // Only an acquire confirm whose extra info is an MQ_Event with either of the two
                // checked parameter keys goes on to LOG_SVC. Every other case is answered
                // directly.
                if (log.m_nStatus == CONFIRM_STATUS.CONFIRM_ACQUIRE)
                {
                    MQ_Event mqEvt = (MQ_Event)log.m_evtExtraInfo;

                    if (mqEvt != null)
                    {
                        string pid = "";
                        if (mqEvt.Parameter.TryGetValue(TS_DEF_KEY.honeywell_event_pid, out pid) == true)//Honeywell Access Control 처리
                        {
                            return RequestEx(ref ResObj, MAN_TYPE.LOG_SVC);
                        }
                        pid = "";
                        if (mqEvt.Parameter.TryGetValue(TS_DEF_KEY.kerisystem_message_id, out pid) == true)
                        {
                            return RequestEx(ref ResObj, MAN_TYPE.LOG_SVC);
                        }
                    }
                }
            }

            return OnResponseEx(ResObj);
        }
        #endregion

        #region Relay관련된 처리들
        private int Res_AlarmOutCtrl(RequestObj ResObj)
        {
            // On success, only the Relay_CLOSE bit of a Relay's stored status is changed. A close
            // command sets it, and any other status value clears it. For example, an open command
            // on a closed relay clears just that bit and keeps the other flags.
            if (ResObj.m_nResCode == RES_CODE.SUCCESS)
            {
                AlarmOutCtrl alarmOutCtrl = (AlarmOutCtrl)ResObj.m_lstData[0];
                BaseUnit baseUnit = dataCenter.GetChannel(alarmOutCtrl.Uuid);

                if (baseUnit != null && baseUnit is Relay)
                {
                    if (alarmOutCtrl.m_nStatus == (int)ALARMOUT_CTRL.AlarmOutCloseCmd)
                    {
                        baseUnit.Status |= ENTITY_STATUS.Relay_CLOSE;
                    }
                    else
                    {
                        baseUnit.Status &= ~(ENTITY_STATUS.Relay_CLOSE);
                    }
                }
            }

            return OnResponseEx(ResObj);
        }
        #endregion
        private int Req2_VideoInfo(RequestObj ReqObj)
        {
            // An unknown channel is answered locally with INVALID_CHANNEL. A known channel's
            // request goes to MEDIAGW. The first data item is cast to VideoSetInfo without a count
            // check.
            VideoSetInfo info = (VideoSetInfo)ReqObj.m_lstData[0];
            BaseUnit unit = dataCenter.GetChannel(info.Uuid);
            if (unit == null)
            {
                ReqObj.m_nResCode = RES_CODE.INVALID_CHANNEL;
                return OnResponseEx(ReqObj);
            }
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGW);
        }
    }
}
