/*
 * Handles an object-deletion event for the system service: it removes the affected configs and
 * channels from dataCenter, sends follow-up requests to other managers, and then passes the event
 * on through OnEventEx. Unit and client subcommands share one path that deletes what m_lstData
 * holds, or what m_Uuid resolves to, and routes the event by subcommand. Every other subcommand
 * first resolves the channel under m_Uuid and gathers the channels to delete by subcommand. Only
 * then are they deleted, so sub-channel lookups still see the registry, and m_lstData is refilled
 * with exactly the deleted channels for the listeners.
 */
using System.Collections.Generic;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace Services.SystemService
{
    /// <summary>
    /// 시스템 매니저 클래스
    /// </summary>
    public partial class SystemService : BaseMan
    {
        /// <summary>
        /// 객체 삭제 이벤트 처리
        /// </summary>
        private int Evt_DeleteObject(EventObj EvtObj)
        {
            switch (EvtObj.m_nSubCommand)
            {
                case SUB_EVENT_TYPE.EVT_SUB_DEL_VIDEO_UNIT:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_AUDIO_UNIT:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_RELAY_IN:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_CAMERA:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_TRANSCODING_UNIT:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_AUDIO_ENCODING_UNIT:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_RTSP_SERVER:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_SERIAL:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_VIDEO_DECODING_UNIT:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_AUDIO_DECODING_UNIT:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_RTSP_CLIENT:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_MULTICAST:
                case SUB_EVENT_TYPE.MAX_SUB_TCP_CLIENT:
                case SUB_EVENT_TYPE.MAX_SUB_TCP_SERVER:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_UDP_CLIENT:
                case SUB_EVENT_TYPE.MAX_SUB_TCP_PROXY:
                case SUB_EVENT_TYPE.MAX_SUB_UDP_CLIENT:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_DIRECT_CAMEARA:
                case SUB_EVENT_TYPE.MAX_SUB_TCP_CLIENT_BY_SERVER:
                    {
                        // When the caller sent no objects, the config and the channel registered
                        // under m_Uuid are used instead; either, both or neither may be found.
                        if (EvtObj.m_lstData.Count == 0)
                        {
                            BaseConfig baseConfig = dataCenter.GetConfig(EvtObj.m_Uuid);
                            if (baseConfig != null)
                            {
                                EvtObj.m_lstData.Add(baseConfig);
                            }

                            BaseUnit baseUnit = dataCenter.GetChannel(EvtObj.m_Uuid);
                            if (baseUnit != null)
                            {
                                EvtObj.m_lstData.Add(baseUnit);
                            }
                        }

                        // Each object is removed by its type: configs from the config store and
                        // units from the channel store. Any other BaseObj stays in the list but is
                        // not deleted.
                        foreach (BaseObj baseObj in EvtObj.m_lstData)
                        {
                            if (baseObj is BaseConfig)
                            {
                                dataCenter.DeleteConfig(baseObj.Uuid);
                            }
                            else if (baseObj is BaseUnit)
                            {
                                dataCenter.DeleteChannel(baseObj.Uuid);
                            }
                        }

                        // Nothing was found to delete, so no manager is notified and the event
                        // still counts as a success.
                        if (EvtObj.m_lstData.Count == 0)
                        {
                            return RESULT_CODE.SUCCESS;
                        }

                        // Network client, server and proxy deletions are passed to the channel
                        // manager only.
                        if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.MAX_SUB_TCP_CLIENT ||
                            EvtObj.m_nSubCommand == SUB_EVENT_TYPE.MAX_SUB_TCP_SERVER ||
                            EvtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_SUB_DEL_UDP_CLIENT ||
                            EvtObj.m_nSubCommand == SUB_EVENT_TYPE.MAX_SUB_TCP_PROXY ||
                            EvtObj.m_nSubCommand == SUB_EVENT_TYPE.MAX_SUB_UDP_CLIENT)
                            {
                            return OnEventEx(EvtObj, new List<MAN_TYPE>() {MAN_TYPE.MAN_CHANNEL});
                        }
                        else if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_SUB_DEL_DIRECT_CAMEARA ||
                                 EvtObj.m_nSubCommand == SUB_EVENT_TYPE.MAX_SUB_TCP_CLIENT_BY_SERVER)
                        {
                            // The channel manager is told first. The device manager then gets a
                            // control request that shares the same data list, and that request's
                            // outcome does not change the returned result.
                            int result = OnEventEx(EvtObj, new List<MAN_TYPE>() {MAN_TYPE.MAN_CHANNEL});

                            RequestObj devReq = new RequestObj(
                                REQ_TYPE.REQ_TCP_CONNECT,
                                SUB_REQ_TYPE.REQ_SUB_CONTROL);

                            devReq.m_nSeqID = CommUtil.GetNextSeqID();
                            devReq.m_lstData = EvtObj.m_lstData;
                            RequestEx(ref devReq, MAN_TYPE.MAN_DEVICE);

                            return result;
                        }

                        // All other unit deletions go out through OnEventEx without a manager
                        // list.
                        return OnEventEx(EvtObj);
                    }
            }

            // Every remaining subcommand relies on the channel registered under m_Uuid.
            BaseUnit channel = dataCenter.GetChannel(EvtObj.m_Uuid);
            if (channel == null)
            {
                // On the extended 143 HD model, a device-group deletion goes on even with no
                // channel under m_Uuid, since its recorders can come from m_lstData.
                if (CommUtil.GetModelType() == MODEL_TYPE.MODEL_EXTENDED_143_HD && EvtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_SUB_DEVICE_GROUP)
                {
                }
                else
                {
                    // Nothing of this client is deleted; the event still goes on to the listeners.
                    OnEventEx(EvtObj);
                    return RESULT_CODE.NOT_FOUND;
                }
            }

            List<BaseUnit> lstChannel = new List<BaseUnit>();

            switch (EvtObj.m_nSubCommand)
            {
                case SUB_EVENT_TYPE.EVT_SUB_DEL_RELAY_OUT:
                    // A relay output is first withdrawn from the network manager's delivery; then
                    // it and its sub-channels are collected for deletion.
                    RequestObj deliReq = new RequestObj(REQ_TYPE.REQ_TCP_CONNECT,
                                                        SUB_REQ_TYPE.REQ_SUB_DELIVERY);
                    deliReq.m_nSeqID = GetNextSeqID();
                    deliReq.m_lstData.Add(channel);
                    RequestEx(ref deliReq, MAN_TYPE.MAN_NET);

                    lstChannel = dataCenter.GetChannelWithSubChannels(EvtObj.m_Uuid);
                    break;

                case SUB_EVENT_TYPE.EVT_SUB_DEL_WEBRTC:
                    // This follows the same pattern as relay output, except that the WebRTC
                    // manager is told instead of the network manager.
                    RequestObj webRtcReq = new RequestObj(REQ_TYPE.REQ_TCP_CONNECT,
                                                          SUB_REQ_TYPE.REQ_SUB_WEBRTC);
                    webRtcReq.m_nSeqID = GetNextSeqID();
                    webRtcReq.m_lstData.Add(channel);
                    RequestEx(ref webRtcReq, MAN_TYPE.MAN_WEBRTC);

                    lstChannel = dataCenter.GetChannelWithSubChannels(EvtObj.m_Uuid);
                    break;

                // 2015.11.23 : 채널 삭제시 하위에 구성된 카메라도 함께 삭제해야한다. 
                case SUB_EVENT_TYPE.EVT_SUB_DEVICE_GROUP:
                    // Only Recorder objects from the event data are taken as the group's channels.
                    List<BaseObj> lstRecorder = EvtObj.m_lstData.FindAll(
                        delegate(BaseObj obj)
                        {
                            if (obj is Recorder)
                            {
                                return true;
                            }

                            return false;
                        });

                    // With no recorders supplied, the channel under m_Uuid is used. On the 143 HD
                    // path that channel may also be missing, which leaves the list empty so
                    // nothing is deleted.
                    if (lstRecorder.Count == 0)
                    {
                        BaseUnit oneChannel = dataCenter.GetChannel(EvtObj.m_Uuid);
                        if (oneChannel != null)
                        {
                            lstRecorder.Add(oneChannel);
                        }
                    }

                    foreach (BaseObj baseObj in lstRecorder)
                    {
                        BaseUnit _channel = baseObj as BaseUnit;

                        // Only recorders still registered in dataCenter are processed;
                        // unregistered ones are skipped.
                        BaseUnit registChannel = dataCenter.GetChannel(_channel.Uuid);
                        if (registChannel != null)
                        {
                            AuthAgent agent = deviceAuthStatus.GetAuthAgent(registChannel.Uuid);
                            // If the device agent holds authority above zero, an authority search
                            // request is run in-line before the channel is stopped, followed by a
                            // 10 ms pause.
                            if (agent != null && agent.Authority > 0)
                            {
                                RequestObj reqSearchAuthority = new RequestObj(
                                    REQ_TYPE.REQ_NET_SYNC, SUB_REQ_TYPE.REQ_SUB_SEARCH_AUTHORITY);
                                SearchAuthority data = new SearchAuthority();
                                data.Uuid = registChannel.Uuid;
                                data.ParentUuid = registChannel.ParentUuid;
                                reqSearchAuthority.m_lstData.Add(data);
                                Req_SearchAuthority(ref reqSearchAuthority);
                                Thread.Sleep(10);
                            }

                            // The recorder and all its sub-channels are queued for deletion, and
                            // the network manager is asked to stop the recorder's channel.
                            lstChannel.Add(registChannel);
                            dataCenter.GetSubChannels(registChannel.Uuid, ref lstChannel);

                            RequestObj stopReq = new RequestObj(
                                REQ_TYPE.REQ_TCP_CONNECT, SUB_REQ_TYPE.REQ_SUB_STOP_CHANNEL);
                            stopReq.m_nSeqID = GetNextSeqID();
                            stopReq.m_lstData.Add(registChannel);
                            RequestEx(ref stopReq, MAN_TYPE.MAN_NET);
                        }
                    }

                    break;

                case SUB_EVENT_TYPE.EVT_SUB_DEL_GROUPING:
                case SUB_EVENT_TYPE.EVT_SUB_DEL_RESOLUTION:
                    lstChannel = dataCenter.GetChannelWithSubChannels(EvtObj.m_Uuid);

                    // 2019.02.14 : 1:4 구동기에서 그룹핑 삭제 시 장비 세션이 맺어진채로 남아있는 문제 수정
                    for (int i = 0; i < EvtObj.m_lstData.Count; i++)
                    {
                        // Each data item is cast to BaseUnit, so the list must hold only units.
                        // Registered items other than the event's own channel are added, so a
                        // grouping A sent with members B and C yields A, A's sub-channels, B and
                        // C.
                        BaseUnit finChannel = dataCenter.GetChannel(((BaseUnit)EvtObj.m_lstData[i]).Uuid);
                        if (finChannel != null)
                        {
                            if (finChannel.Uuid != EvtObj.m_Uuid)
                            {
                                lstChannel.Add(finChannel);
                            }
                        }
                    }

                    break;

                default:
                    lstChannel = dataCenter.GetChannelWithSubChannels(EvtObj.m_Uuid);
                    break;
            }

            // The data list is cleared only at this point because the device-group and grouping
            // cases read it above. It is then refilled with the channels actually deleted so
            // listeners receive them.
            EvtObj.m_lstData.Clear();
            foreach (BaseUnit _channel in lstChannel)
            {
                dataCenter.DeleteChannel(_channel.Uuid);
                EvtObj.m_lstData.Add(_channel);

                // Deleting a camera also removes all of its bookmarks.
                if (_channel is Camera)
                {
                    DeleteCameraBookmarkAll(_channel.Uuid);
                }
            }

            // The event is forwarded without a manager list, and that call's result becomes the
            // method's result.
            return OnEventEx(EvtObj);
        }
    }
}
