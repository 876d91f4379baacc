/*
 * Stores the objects carried by an "add" event in the shared dataCenter, then passes the event on
 * and asks other managers to refresh. Evt_AddObject branches on the event's sub-command; each
 * branch puts its items into dataCenter as channels (BaseUnit) or configs (BaseConfig). It then
 * calls OnEventEx to forward the event and sends RequestObj messages through RequestEx to the
 * MONITORING, ANALYSIS or DB manager. In every branch that stores items and also forwards the
 * event or sends requests, the items are stored first. The lock on dataCenter is taken only in the
 * merge branch and the config and group branches.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Services.SystemService
{
    public partial class SystemService : BaseMan
    {
        /// <summary>
        /// Returns an int error code: FAIL for an empty event, NO_PARENT or DUPLICATE_UUID when a
        /// branch refuses the event, and SUCCESS otherwise.
        /// </summary>
        private int Evt_AddObject(EventObj EvtObj)
        {
            // The event is refused only when both the Uuid and the item list are empty; for
            // example, an empty Uuid with one item goes on to the switch.
            if (Guid.Empty == EvtObj.m_Uuid &&
               0 == EvtObj.m_lstData.Count)
            {
                return (int)QUERY_ERROR_CODE.FAIL;
            }

            switch (EvtObj.m_nSubCommand)
            {
                case SUB_EVENT_TYPE.AddSite:
                    {
                        // The first item must be a Domain; a site batch led by any other type is
                        // refused before anything is stored.
                        if (EvtObj.m_lstData[0].GetType() != typeof(Domain))
                        {
                            return (int)COMMON_ERROR_CODE.NO_PARENT;
                        }
                        // Because the domain is cast to BaseUnit, the loop below also stores the
                        // domain itself through AddChannel, since that loop starts at index zero.
                        BaseUnit domain = (BaseUnit)EvtObj.m_lstData[0];
                        // Items that are neither BaseUnit nor BaseConfig are not stored, but they
                        // stay in the event that is forwarded at the end.
                        for (int index = 0; index < EvtObj.m_lstData.Count; index++)
                        {
                            if (EvtObj.m_lstData[index] is BaseUnit)
                            {
                                BaseUnit _channel = (BaseUnit)EvtObj.m_lstData[index];

                                dataCenter.AddChannel(_channel);
                            }
                            else if (EvtObj.m_lstData[index] is BaseConfig)
                            {
                                BaseConfig _config = (BaseConfig)EvtObj.m_lstData[index];

                                dataCenter.AddConfig(_config);
                            }
                        }

                        // 녹화기 상태 비활성화
                        List<BaseUnit> lstRec = new List<BaseUnit>();
                        // The ref list is filled with the recorder channels that dataCenter finds
                        // under the new domain's Uuid.
                        dataCenter.GetSubChannels(domain.Uuid, ref lstRec, CHANNEL_TYPE.RECORDER);
                        // The foreach casts each entry to Recorder, so the RECORDER filter must
                        // return only Recorder objects or the cast throws.
                        foreach (Recorder rec in lstRec)
                        {
                            if (rec.Disable == true)
                            {
                                List<BaseUnit> lstSubControl = new List<BaseUnit>();
                                dataCenter.GetSubChannels(rec.Uuid, ref lstSubControl);
                                rec.Disable = true;
                                // Each channel under a disabled recorder is marked disabled as
                                // well, so its state follows the recorder.
                                foreach (BaseUnit _channel in lstSubControl)
                                {
                                    _channel.Disable = true;
                                }
                            }
                        }
                        lstRec.Clear();

                        // 기본 영상제어 상태 이벤트 생성
                        List<BaseUnit> lstSubVideoControl = new List<BaseUnit>();
                        dataCenter.GetSubChannels(domain.Uuid, ref lstSubVideoControl, CHANNEL_TYPE.VIDEO_CONTROL);
                        // A request is built only when the domain has at least one video control
                        // channel, so no empty request is sent.
                        if (lstSubVideoControl.Count > 0)
                        {
                            RequestObj req = new RequestObj(
                                REQ_TYPE.CHANNEL,
                                SUB_REQ_TYPE.BASIC_INFO
                            );

                            // Each request gets a new sequence id before it is handed to
                            // RequestEx.
                            req.m_nSeqID = GetNextSeqID();

                            req.m_lstData.AddRange(lstSubVideoControl);

                            RequestEx(ref req, MAN_TYPE.MONITORING);
                        }
                        
                        // The site event is forwarded only after the channels, configs and
                        // recorder states are updated and the video control request has been sent.
                        OnEventEx(EvtObj);

                        break;
                    }

                case SUB_EVENT_TYPE.AddChannel:
                    {
                        // The duplicate check uses the event's own Uuid; the Uuids of the
                        // individual items are not checked before AddChannel.
                        if (null != dataCenter.GetChannel(EvtObj.m_Uuid))
                        {
                            return (int)COMMON_ERROR_CODE.DUPLICATE_UUID;
                        }

                        for (int index = 0; index < EvtObj.m_lstData.Count; index++)
                        {
                            if (EvtObj.m_lstData[index] is BaseUnit)
                            {
                                BaseUnit _channel = (BaseUnit)EvtObj.m_lstData[index];

                                dataCenter.AddChannel(_channel);
                            }
                        }

                        OnEventEx(EvtObj);

                        // The refresh is sent only when the first item is a BaseUnit with a
                        // parent. For example, a list holding one unit with a parent and one
                        // config gives a request that holds only that unit.
                        if (EvtObj.m_lstData.Count > 0 && EvtObj.m_lstData[0] is BaseUnit &&
                            ((BaseUnit)EvtObj.m_lstData[0]).ParentUuid != Guid.Empty)
                        {
                            RequestObj reqRefresh = new RequestObj(
                                REQ_TYPE.CHANNEL,
                                SUB_REQ_TYPE.BASIC_INFO
                            );

                            reqRefresh.m_nSeqID = GetNextSeqID();

                            foreach (BaseObj childItem in EvtObj.m_lstData)
                            {
                                if(childItem is BaseUnit)
                                    reqRefresh.m_lstData.Add(childItem);
                            }

                            RequestEx(ref reqRefresh, MAN_TYPE.MONITORING);
                        }

                        break;
                    }
                // Every item is cast to BaseUnit without a type test, so a viewer channel batch
                // must hold only units.
                case SUB_EVENT_TYPE.AddViewer_channel:
                    {
                        if (null != dataCenter.GetChannel(EvtObj.m_Uuid))
                        {
                            return (int)COMMON_ERROR_CODE.DUPLICATE_UUID;
                        }

                        for (int index = 0; index < EvtObj.m_lstData.Count; index++)
                        {
                            BaseUnit _channel = (BaseUnit)EvtObj.m_lstData[index];

                            dataCenter.AddChannel(_channel);
                        }

                        OnEventEx(EvtObj);

                        // Here the whole list, unfiltered, goes to the ANALYSIS manager as a
                        // MONITORING_INFO request, instead of to MONITORING.
                        if (((BaseUnit)EvtObj.m_lstData[0]).ParentUuid != Guid.Empty)
                        {
                            RequestObj reqRefresh = new RequestObj(
                                REQ_TYPE.CHANNEL,
                                SUB_REQ_TYPE.MONITORING_INFO
                            );

                            reqRefresh.m_nSeqID = GetNextSeqID();
                            foreach (BaseObj childItem in EvtObj.m_lstData)
                            {
                                reqRefresh.m_lstData.Add(childItem);
                            }

                            RequestEx(ref reqRefresh, MAN_TYPE.ANALYSIS);
                        }

                        break;
                    }



                case SUB_EVENT_TYPE.AddRecorder:
                case SUB_EVENT_TYPE.AddCamera:
                case SUB_EVENT_TYPE.AddAlarmIn:
                case SUB_EVENT_TYPE.AddAlarmOut:
                case SUB_EVENT_TYPE.AddInputModeChange_ctrl:
                    {
                        // When m_nParam is 2, the batch is merged against existing channels. In
                        // any other case an event whose Uuid is already registered is refused,
                        // else the items are added directly, and the event is neither forwarded
                        // nor followed by refresh requests.
                        if (EvtObj.m_nParam == 2)
                        {
                            // Recorder items go in lstRec and all units go in lstChannel, so a
                            // recorder appears in both lists.
                            List<BaseObj> lstRec = EvtObj.m_lstData.FindAll(obj => obj is Recorder);
                            List<BaseObj> lstChannel = EvtObj.m_lstData.FindAll(obj => obj is BaseUnit);

                            // The event's list is rebuilt with the instances that dataCenter holds
                            // after the merge. For example, a new recorder R and a camera C whose
                            // Uuid is already stored give [R, stored C]. Items that are not units
                            // are dropped from the forwarded event.
                            EvtObj.m_lstData.Clear();

                            // The lock covers each lookup together with its add, and the finally
                            // block releases it even if an add throws.
                            dataCenter.Lock();
                            try
                            {
                            for (int index = 0; index < lstChannel.Count; index++)
                            {
                                BaseUnit _channel = (BaseUnit)lstChannel[index];

                                BaseUnit _oldChannel = null;
                                // A Uuid that is already stored keeps its existing channel; the
                                // incoming copy is discarded, not merged field by field.
                                if (null == (_oldChannel = dataCenter.GetChannel(_channel.Uuid)))
                                {
                                    dataCenter.AddChannel(_channel);
                                    EvtObj.m_lstData.Add(_channel);
                                }
                                else
                                {
                                    EvtObj.m_lstData.Add(_oldChannel);
                                }

                                // For each BaseChannel, its parent is queued for a status refresh.
                                // Two cameras under the same stored parent P add P to lstRec only
                                // once, and a parent not in dataCenter is skipped.
                                if (_channel is BaseChannel)
                                {
                                    if (null == lstRec.Find(obj => obj.Uuid == _channel.ParentUuid))
                                    {
                                        BaseObj parent = dataCenter.GetChannel(_channel.ParentUuid);
                                        if (null != parent)
                                            lstRec.Add(parent);
                                    }
                                }
                            }
                            }
                            finally
                            {
                                dataCenter.UnLock();
                            }

                            // The event is forwarded only after the lock has been released.
                            OnEventEx(EvtObj);

                            // One REC_STATUS2 request is sent per queued object, each with its own
                            // sequence id. These objects include the recorders from the batch and
                            // the stored parents of the channels.
                            foreach (BaseObj _recoder in lstRec)
                            {
                                RequestObj reqRefresh = new RequestObj(
                                    REQ_TYPE.CHANNEL,
                                    SUB_REQ_TYPE.REC_STATUS2
                                );

                                reqRefresh.m_nSeqID = GetNextSeqID();

                                reqRefresh.m_lstData.Add(_recoder);

                                RequestEx(ref reqRefresh, MAN_TYPE.MONITORING);
                            }
                        }
                        else
                        {
                            if (null != dataCenter.GetChannel(EvtObj.m_Uuid))
                            {
                                return (int)COMMON_ERROR_CODE.DUPLICATE_UUID;
                            }

                            for (int index = 0; index < EvtObj.m_lstData.Count; index++)
                            {
                                BaseUnit _channel = (BaseUnit)EvtObj.m_lstData[index];

                                dataCenter.AddChannel(_channel);
                            }
                        }

                        break;
                    }

                case SUB_EVENT_TYPE.AddConfig:
                    {
                        // This branch has no duplicate check, so a config whose Uuid is already
                        // known is still passed to AddConfig.
                        dataCenter.Lock();
                        for (int index = 0; index < EvtObj.m_lstData.Count; index++)
                        {
                            if (EvtObj.m_lstData[index] is BaseUnit)
                            {
                                BaseUnit _UnitItem = (BaseUnit)EvtObj.m_lstData[index];

                                dataCenter.AddChannel(_UnitItem);
                            }
                            else if (EvtObj.m_lstData[index] is BaseConfig)
                            {
                                BaseConfig _configItem = (BaseConfig)EvtObj.m_lstData[index];

                                dataCenter.AddConfig(_configItem);

                                // A General user group also gets a SiteTable keyed by its Uuid and
                                // built from its parent Uuid; unlike the group branch below, no
                                // LayoutTable is created here.
                                if (_configItem is UserGroup &&
                                    ((UserGroup)_configItem).m_userGroupType == USER_GROUP_TYPE.General)
                                {
                                    SiteTable site_table_item = new SiteTable(_configItem.Uuid, _configItem.ParentUuid);
                                    dataCenter.AddSiteTable(_configItem.Uuid, site_table_item);
                                }
                            }
                        }
                        dataCenter.UnLock();

                        OnEventEx(EvtObj);

                        break;
                    }

                case SUB_EVENT_TYPE.AddGType_viewchannel:
                case SUB_EVENT_TYPE.AddViewLayout:
                case SUB_EVENT_TYPE.AddGType_ctrlchannelLayout:
                case SUB_EVENT_TYPE.AddUser:
                case SUB_EVENT_TYPE.AddUserGroup:
                case SUB_EVENT_TYPE.AddGroup:
                case SUB_EVENT_TYPE.AddLayout:
                case SUB_EVENT_TYPE.AddSequence:
                case SUB_EVENT_TYPE.AddMap:
                case SUB_EVENT_TYPE.AddViewSequence:
                case SUB_EVENT_TYPE.AddSchedule:
                case SUB_EVENT_TYPE.AddViewGroup:
                case SUB_EVENT_TYPE.AddEventRule:
                case SUB_EVENT_TYPE.AddPreset:
                case SUB_EVENT_TYPE.AddContentsLayout:
                case SUB_EVENT_TYPE.AddGType_ctrlchannel:
                case SUB_EVENT_TYPE.AddGType_viewchannelGroup:
                case SUB_EVENT_TYPE.AddUserGroup_Mgmt:
                case SUB_EVENT_TYPE.AddUserGroup_Admin:
                case SUB_EVENT_TYPE.AddUsergroup_Operator:
                case SUB_EVENT_TYPE.AddUserGroup_Viewer:
                case SUB_EVENT_TYPE.AddUserGroup_Guest:
                    {
                        // The lock is taken before the duplicate check, so the check and the adds
                        // are done together.
                        dataCenter.Lock();

                        if (null != dataCenter.GetChannel(EvtObj.m_Uuid))
                        {
                            // The early return releases the lock first, because otherwise the lock
                            // is released only after the loop.
                            dataCenter.UnLock();
                            return (int)COMMON_ERROR_CODE.DUPLICATE_UUID;
                        }

                        for (int index = 0; index < EvtObj.m_lstData.Count; index++)
                        {
                            if (EvtObj.m_lstData[index] is BaseUnit)
                            {
                                BaseUnit _channel = (BaseUnit)EvtObj.m_lstData[index];

                                dataCenter.AddChannel(_channel);
                            }
                            else if (EvtObj.m_lstData[index] is BaseConfig)
                            {
                                BaseConfig _config = (BaseConfig)EvtObj.m_lstData[index];

                                dataCenter.AddConfig(_config);
                                if (_config is UserGroup &&
                                    ((UserGroup)_config).m_userGroupType == USER_GROUP_TYPE.General)
                                {
                                    SiteTable site_table_item = new SiteTable(_config.Uuid, _config.ParentUuid);
                                    dataCenter.AddSiteTable(_config.Uuid, site_table_item);

                                    // The LayoutTable for a new General group is built from the
                                    // group's Uuid and dataCenter.MgmtUuid, rather than from its
                                    // parent Uuid.
                                    LayoutTable layoutlist = new LayoutTable(_config.Uuid, dataCenter.MgmtUuid);
                                    dataCenter.AddLayoutList(_config.Uuid, layoutlist);
                                }
                            }
                        }

                        dataCenter.UnLock();

                        // View layouts and view channel groups also go to the DB manager as a
                        // DIRECT_REQ_PARAM request, before the event is forwarded.
                        if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.AddViewLayout || EvtObj.m_nSubCommand == SUB_EVENT_TYPE.AddGType_viewchannel)
                        {
                            RequestObj reqRefresh = new RequestObj(
                                REQ_TYPE.CHANNEL,
                                SUB_REQ_TYPE.DIRECT_REQ_PARAM
                            );

                            // This request takes its sequence id from CommUtil.GetNextSeqID, while
                            // the other requests in this method call GetNextSeqID.
                            reqRefresh.m_nSeqID = CommUtil.GetNextSeqID();
                            // The request receives a reference to the event's list rather than a
                            // copy, so the request and the forwarded event share one list object.
                            reqRefresh.m_lstData = EvtObj.m_lstData;      //이벤트에서 온 그룹을 그대로 전달한다.

                            RequestEx(ref reqRefresh, MAN_TYPE.DB);

                            // A MAN_TYPE list holding DB_PROXY is passed to OnEventEx here and in
                            // the branch below, unlike the plain call in the last branch.
                            OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.DB_PROXY });
                        }
                        else if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.AddGType_ctrlchannelLayout ||
                            EvtObj.m_nSubCommand == SUB_EVENT_TYPE.AddUserGroup_Mgmt ||
                            EvtObj.m_nSubCommand == SUB_EVENT_TYPE.AddUserGroup_Admin ||
                            EvtObj.m_nSubCommand == SUB_EVENT_TYPE.AddUsergroup_Operator ||
                            EvtObj.m_nSubCommand == SUB_EVENT_TYPE.AddUserGroup_Viewer ||
                            EvtObj.m_nSubCommand == SUB_EVENT_TYPE.AddUserGroup_Guest)
                        {
                            OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.DB_PROXY });
                        }
                        else
                        {
                            OnEventEx(EvtObj);
                        }
                        break;
                    }

                // Other sub-commands store nothing here; they go on to the listeners and report
                // SUCCESS.
                default:
                    OnEventEx(EvtObj);
                    break;
            }
            // Every path that has not returned early reports SUCCESS, including the merge and the
            // direct-add paths of the recorder and camera group.
            return (int)COMMON_ERROR_CODE.SUCCESS;
        }
    }
}
