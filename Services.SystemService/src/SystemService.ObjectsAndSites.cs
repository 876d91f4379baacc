/*
 * Handles device disconnection events, answers to object queries and site or user-group table
 * changes, keeping the shared `dataCenter` cache in step before passing results on through
 * `OnEventEx`, `OnResponseEx` or the `Notify…WithoutOwner` helpers. A disconnect resets the status
 * of the device and its sub-channels and of failover channels whose own parent is not connected.
 * It then updates camera and Epos media status and broadcasts the changed units in the reused
 * event object. Object query answers are cached by kind (channels, configs, site and layout
 * tables) and then re-sent as CORE requests or events. Site-table edits take `lock(dataCenter)`.
 * User-group tables are filled from the default site table so that each added channel brings its
 * missing ancestor nodes with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace Services.SystemService
{
    public partial class SystemService : BaseMan
    {
        /// <summary>
        /// Returns 1031 when the event carries no data. An event whose first item is a `Log` goes
        /// to LOG_MAN alone. Otherwise the first item is taken as the disconnected unit, and the
        /// event's list is rebuilt to hold every unit whose status is reset here, and it is then
        /// broadcast.
        /// </summary>
        private int Evt_DeviceDisConnect(EventObj EvtObj)
        {
            if (EvtObj.m_lstData.Count == 0)
                return 1031;

            if (EvtObj.m_lstData[0] is Log)
            {
                return OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.LOG_MAN });
            }

            var baseUnit = (BaseUnit)EvtObj.m_lstData[0];

            // This stays `Guid.Empty` when the device has no active recorder child, and in that
            // case the failover skip below never applies.
            var activeRsGuid = Guid.Empty;
            // Only the first active recorder found is used, at the next lines.
            var activeRsUnit = dataCenter.GetChannelsByParentUuid(baseUnit.Uuid, CHANNEL_TYPE.RS).Where(e => e is Recorder && (e as Recorder).RecorderType == RECORDER_TYPE.Active).ToList();
            if (activeRsUnit.Count > 0)
            {
                activeRsGuid = activeRsUnit[0].Uuid;
            }
            logger.Debug($"[{dataCenter.ModelType}][LOG] **1** SystemService.Evt_DeviceDisConnect() - {baseUnit.Name}({baseUnit.PeerAddress}) is disconnected");


            // The device and all its sub-channels are read before the list is cleared, because the
            // same event list is refilled as the output.
            var channels = dataCenter.GetChannelWithSubChannels(baseUnit.Uuid);
            EvtObj.m_lstData.Clear();

            var disconnectedRsList = new List<BaseUnit>();
            foreach (var channel in channels)
            {
                // A failover-activated channel keeps its status when it now belongs to a different
                // active recorder. For example, with active RS A and the channel's
                // `FailOverParentGuid` B, it is skipped and not broadcast. With B equal to A, it
                // is reset like any other channel.
                if (channel.FailoverStatus == FAILOVER_STATUS.ACTIVATE && activeRsGuid != Guid.Empty && activeRsGuid != channel.FailOverParentGuid)
                {
                    logger.Debug($"[{dataCenter.ModelType}][LOG] ***** SystemService.Evt_DeviceDisConnect() not change disconnection status - continue; Name : {channel.Name}, Guid : {channel.Uuid}, RSGuid : {activeRsGuid}, FailoverPGuid : {channel.FailOverParentGuid}");
                    continue;
                }
                channel.Status = ENTITY_STATUS.Nothing;

                //if it is not an rs, assign the disable state of the device that ownes it.
                //anyway, the upper layer is disabled, you can control the disabled state of the camera.
                if (baseUnit is Recorder)
                {
                    // Children take the Disable flag only when the disconnected device itself is a
                    // recorder.
                    channel.Disable = baseUnit.Disable;
                }

                if (channel is Recorder)
                {
                    // Recorders are collected so that the failover pass below can reset the
                    // channels that fail over from them.
                    disconnectedRsList.Add(channel);
                    // The auth agent is looked up before it is deleted, so the authority search
                    // below runs when that agent held Authority greater than zero.
                    var auth = deviceAuthStatus.GetAuthAgent(channel.Uuid);
                    deviceAuthStatus.DeleteAuthAgent(channel.Uuid);
                    if (auth != null && auth.Authority > 0)
                    {
                        var requestObj = new RequestObj(REQ_TYPE.TREE_MAN, SUB_REQ_TYPE.TREE_SEARCH_AUTHORITY);
                        var searchAuthActObj = new SearchAuthority();
                        searchAuthActObj.Uuid = channel.Uuid;
                        // EvtObj.m_lstData was cleared above, so the parent is taken from the
                        // disconnected device itself.
                        searchAuthActObj.ParentUuid = baseUnit.ParentUuid;
                        requestObj.m_lstData.Add(searchAuthActObj);
                        Req_SearchAuthority(ref requestObj);
                    }
                }
                EvtObj.m_lstData.Add(channel);
            }

            // Failover channels of each disconnected recorder are reset only when their own parent
            // exists and lacks the ConnYes bit, because a still-connected parent keeps serving
            // them.
            var failoverList = new List<BaseUnit>();
            foreach (var unit in disconnectedRsList)
            {
                var failoverUnits = dataCenter.GetFailOverChannelsByParentUuid(unit.Uuid);
                foreach (var failoverUnit in failoverUnits)
                {
                    var failoverParent = dataCenter.GetChannel(failoverUnit.ParentUuid);
                    // This is a bit test: the parent status masked with ConnYes differs from
                    // ConnYes exactly when that bit is clear. A null parent skips the unit.
                    if ((failoverParent != null) && (((long)failoverParent.Status & (long)ENTITY_STATUS.ConnYes) != (long)ENTITY_STATUS.ConnYes))
                    {
                        failoverUnit.Status = ENTITY_STATUS.Nothing;
                        EvtObj.m_lstData.Add(failoverUnit);
                    }
                }
            }

            logger.Debug($"[{dataCenter.ModelType}][LOG] **2** SystemService.Evt_DeviceDisConnect() - MediaStatus Change start");

            #region change camera image status first.
            // Media status is changed for cameras, and then for Epos units, before the broadcast,
            // so listeners see the units already in their disconnected media state.
            var cameraList = EvtObj.m_lstData.FindAll(data => data is Camera);
            this.mediaProvider.ChangeMediaStatus(cameraList, EVENT_TYPE.RS_USER_EVENT);
            #endregion

            logger.Debug($"[{dataCenter.ModelType}][LOG] **3** SystemService.Evt_DeviceDisConnect() - MediaStatus Change end");

            #region change audio status.
            var eposList = EvtObj.m_lstData.FindAll(data => data is Epos);
            this.mediaProvider.ChangeMediaStatus(eposList, EVENT_TYPE.RS_USER_EVENT);
            #endregion

            logger.Debug($"[{dataCenter.ModelType}][LOG] **4** SystemService.Evt_DeviceDisConnect() OnEventEx start - {EvtObj.m_lstData.Count} units will be disconnected status");

            // The broadcast result becomes the method's return value.
            var result = OnEventEx(EvtObj);

            logger.Debug($"[{dataCenter.ModelType}][LOG] **5** SystemService.Evt_DeviceDisConnect() OnEventEx end");

            return result;
        }

        /// <summary>
        /// The response goes on in both cases. Its result code is replaced with NORECORD_MODE only
        /// when the uuid is unknown to `dataCenter` or is not a Camera.
        /// </summary>
        private int Res_DeviceRecord(RequestObj ResObj)
        {
            var mediaCtrl = (MediaCtrl)ResObj.m_lstData[0];
            var channel = dataCenter.GetChannel(mediaCtrl.Uuid);

            if (channel == null || !(channel is Camera))
            {
                ResObj.m_nResCode = RES_CODE.NORECORD_MODE;
                return OnResponseEx(ResObj);
            }

            return OnResponseEx(ResObj);
        }



        /// <summary>
        /// Dispatches on the sub-command to cache the returned objects and notify other managers.
        /// It ends in `OnResponseEx`, except for the ANALYTIC_ENGINE and TREE_MAN branches, which
        /// return 0 early when the first item has an unexpected type.
        /// </summary>
        private int Res_GetObject(RequestObj ResObj)
        {
            SUB_REQ_TYPE reqSubType = ResObj.m_nSubCommand;
            switch(reqSubType)
            {
            case SUB_REQ_TYPE.ALL_NODE: // whole tree asked by Res_LogIn: stored as the CORE answer is
            case SUB_REQ_TYPE.GET:
                // ALL_NODE is forced to the CORE branch. GET is routed by the last manager type on
                // the response's route.
                switch (reqSubType == SUB_REQ_TYPE.ALL_NODE ? MAN_TYPE.CORE : ResObj.PeekLastManType())
                {
                case MAN_TYPE.CORE:
                    foreach (var obj in ResObj.m_lstData)
                    {
                        if (obj is BaseUnit)
                        {
                            BaseUnit channel = obj as BaseUnit;
                            dataCenter.AddChannel(channel);
                            // Order in the list matters. A Site only becomes the default site if
                            // its parent equals `MgmtUuid` at that moment, so the Domain must
                            // appear before its sites.
                            if (channel is Domain)
                            {
                                dataCenter.MgmtUuid = channel.Uuid;
                            }
                            if (channel is Site)
                            {
                                if(channel.ParentUuid == dataCenter.MgmtUuid) {
                                    dataCenter.DefaultSiteUuid = channel.Uuid;
                                }
                            }
                        }
                        else if (obj is BaseConfig)
                        {
                            BaseConfig config = obj as BaseConfig;
                            dataCenter.AddConfig(config);

                            if (obj is User)
                            {
                                User user = (obj as User);
                                // The match is exact and case-sensitive, and a later matching user
                                // overwrites an earlier one.
                                if (user.Name == "admin")
                                {
                                    dataCenter.UserUuid = user.Uuid;
                                }
                            }
                            else if (obj is UserGroup)
                            {
                                UserGroup group = (obj as UserGroup);
                                // The match is a case-insensitive substring, so a group named
                                // "Administrators" also qualifies, and the last match in the list
                                // wins.
                                if(group.Name.ToLower().Contains("admin"))
                                {
                                    dataCenter.UserGroupUuid = group.Uuid;
                                }
                            }
                        }
                        else if(obj is SiteTable)
                        {
                            SiteTable siteTable = obj as SiteTable;
                            dataCenter.AddSiteTable(siteTable.Uuid, siteTable);
                        }

                        else if (obj is LayoutTable)
                        {
                            LayoutTable layoutTable = obj as LayoutTable;
                            dataCenter.AddLayoutList(layoutTable.Uuid, layoutTable);

                        }

                    }

                    #region update disable status
                    // After loading, every sub-channel of a disabled recorder is set disabled too.
                    // Flags are only set here, never cleared.
                    var rsList = dataCenter.GetChannelList(CHANNEL_TYPE.RS);
                    foreach (var rs in rsList)
                    {
                        if (rs.Disable)
                        {
                            List<BaseUnit> subList = new List<BaseUnit>();
                            dataCenter.GetSubChannels(rs.Uuid, ref subList);
                            foreach (BaseUnit bu in subList)
                            {
                                bu.Disable = true;
                            }
                        }
                    }
                    #endregion

                    var channelList = dataCenter.GetChannelList(CHANNEL_TYPE.SITE);
                    if (channelList.Count > 0)
                    {
                        // The site list is sent only when the cache holds at least one site.
                        var reqNotifyPropertyChangedObj = new RequestObj(REQ_TYPE.CORE, SUB_REQ_TYPE.NOTIFY_PROPERTY_CHANGED);
                        // Reusing the last SeqID (the GET answer's) lets the receiver execute this
                        // notification without a sequence ID increase.
                        reqNotifyPropertyChangedObj.m_nSeqID = ResObj.m_nSeqID; // Send NOTIFY_PROPERTY_CHANGED without increasing SeqId, Receiver could execute.
                        reqNotifyPropertyChangedObj.m_lstData.AddRange(channelList);
                        RequestEx(ref reqNotifyPropertyChangedObj, MAN_TYPE.CORE);
                    }
                    // Only the full-tree load announces media gateways and the start-up creation
                    // event. That event gets the response's own list, not a copy.
                    if (reqSubType == SUB_REQ_TYPE.ALL_NODE)
                    {
                        // The media service opens its Cs control session to each media gateway of the tree (its Req_AddObject MEDIA_SERVER).
                        var reqAddGatewayObj = new RequestObj(REQ_TYPE.ADD_OBJECT, SUB_REQ_TYPE.MEDIA_SERVER);
                        reqAddGatewayObj.m_lstData.AddRange(dataCenter.GetChannelList(CHANNEL_TYPE.MEDIA_GATEWAY));
                        RequestEx(ref reqAddGatewayObj, MAN_TYPE.MEDIAGW);
                        OnEventEx(new EventObj(EVENT_TYPE.EVT_DATA_CHANNEL, SUB_EVENT_TYPE.EVT_CREATED_START) { m_lstData = ResObj.m_lstData }, null); // the channels of the tree, created at start, to the listeners (025 event status)
                    }
                    break;
                // The returned units are cached, and the same list object is passed on in a new
                // CORE request with the original sub-command and parameter.
                case MAN_TYPE.USER:
                    if (ResObj.m_lstData.Count > 0)
                    {
                        List<BaseUnit> listData = new List<BaseUnit>();
                        foreach (var obj in ResObj.m_lstData)
                        {
                            listData.Add(obj as BaseUnit);
                        }
                        dataCenter.AddChannels(listData);

                        var requestObj = new RequestObj(REQ_TYPE.CORE, ResObj.m_nSubCommand);
                        requestObj.m_nParam = ResObj.m_nParam;
                        requestObj.m_lstData = ResObj.m_lstData;

                        NotifyRequestWithoutOwner(requestObj, ResObj.PeekLastManType(), MAN_TYPE.TREE_MAN);
                    }
                    break;
                // Setting and agent-manager answers are cached one config at a time, then
                // forwarded like the USER case.
                case MAN_TYPE.SETTING:
                case MAN_TYPE.AGENT_MAN:
                    if (ResObj.m_lstData.Count > 0)
                    {
                        List<BaseConfig> listData = new List<BaseConfig>();
                        foreach (var obj in ResObj.m_lstData)
                        {
                            var config = obj as BaseConfig;
                            listData.Add(config);
                            dataCenter.AddConfig(config);
                        }

                        var requestObj = new RequestObj(REQ_TYPE.CORE, ResObj.m_nSubCommand);
                        requestObj.m_nParam = ResObj.m_nParam;
                        requestObj.m_lstData = ResObj.m_lstData;

                        NotifyRequestWithoutOwner(requestObj, ResObj.PeekLastManType(), MAN_TYPE.TREE_MAN);
                    }
                    break;
                case MAN_TYPE.ANALYTIC_ENGINE:
                    // Only a VideoInfo first item is forwarded. Any other type returns 0 without
                    // calling OnResponseEx, while an empty list breaks out normally.
                    if (ResObj.m_lstData.Count <= 0)
                        break;
                    if(ResObj.m_lstData[0].GetType() != typeof(VideoInfo))
                    {
                        return 0;
                    }
                    var videoInfo = (VideoInfo)ResObj.m_lstData[0];

                    var eventObj = new EventObj(EVENT_TYPE.ANALYTIC_EVENT, SUB_EVENT_TYPE.ANALYTIC_VIDEO_INFO);
                    // The event is addressed by the uuid of the VideoInfo.
                    eventObj.m_Uuid = videoInfo.Uuid;
                    eventObj.m_lstData = ResObj.m_lstData;

                    NotifyEventWithoutOwner(eventObj, ResObj.PeekLastManType(), MAN_TYPE.RS_STREAM);
                    break;
                case MAN_TYPE.EXTERNAL_TRANSFER:
                    // Nothing is cached for this manager, and the response still reaches
                    // `OnResponseEx`.
                    break;

                case MAN_TYPE.TREE_MAN:
                    #region Update ConfirmType In Data Center
                    if (ResObj.m_lstData.Count <= 0)
                        break;
                    if (ResObj.m_lstData[0].GetType() != typeof(ConfirmType))
                        return 0; // Only Process For ConfirmType
                    
                    // The dictionary is emptied first, so it mirrors only the latest ConfirmType.
                    // A duplicate value keeps the last name, because the indexer overwrites.
                    dataCenter.SysInfo.m_dicConfirmTypeItem.Clear();
                    var cTypeItemList = ((ConfirmType)ResObj.m_lstData[0]).m_ltConfirmTypeItem;
                    foreach (var cTypeItem in cTypeItemList)
                    {
                        dataCenter.SysInfo.m_dicConfirmTypeItem[cTypeItem.m_nValue] = cTypeItem.m_strName;
                    }
                    
                    #endregion
                    break;
                }
                break;
            case SUB_REQ_TYPE.GET_C:
            case SUB_REQ_TYPE.GET_RC:
            case SUB_REQ_TYPE.GET_SC:
            case SUB_REQ_TYPE.GET_URC:
                // These channel queries are cached like the USER case, but the notification passes
                // USER as the second manager type.
                if (ResObj.m_lstData.Count > 0)
                {
                    List<BaseUnit> listData = new List<BaseUnit>();
                    foreach (var obj in ResObj.m_lstData)
                    {
                        listData.Add(obj as BaseUnit);
                    }
                    dataCenter.AddChannels(listData);

                    //Notify User Control and Tree Manager to get information.
                    var requestObj = new RequestObj(REQ_TYPE.CORE, ResObj.m_nSubCommand);
                    requestObj.m_nParam = ResObj.m_nParam;
                    requestObj.m_lstData = ResObj.m_lstData;

                    NotifyRequestWithoutOwner(requestObj, ResObj.PeekLastManType(), MAN_TYPE.USER);
                }
                break;
            case SUB_REQ_TYPE.GET_GC:
            case SUB_REQ_TYPE.GET_SCC:
                // These config queries add each item to the config cache before forwarding.
                if (ResObj.m_lstData.Count > 0)
                {
                    List<BaseConfig> listData = new List<BaseConfig>();
                    foreach (var obj in ResObj.m_lstData)
                    {
                        BaseConfig config =obj as BaseConfig;
                        listData.Add(config);
                        dataCenter.AddConfig(config);
                    }

                    var requestObj = new RequestObj(REQ_TYPE.CORE, ResObj.m_nSubCommand);
                    requestObj.m_nParam = ResObj.m_nParam;
                    requestObj.m_lstData = ResObj.m_lstData;

                    NotifyRequestWithoutOwner(requestObj, ResObj.PeekLastManType(), MAN_TYPE.USER);
                }
                break;
            case SUB_REQ_TYPE.VIDEO_INFO:
                // Video info is forwarded as an analytic event without caching, and unlike the
                // ANALYTIC_ENGINE branch, no `m_Uuid` is set.
                var subObj = new EventObj(EVENT_TYPE.ANALYTIC_EVENT, SUB_EVENT_TYPE.ANALYTIC_VIDEO_INFO);
                subObj.m_lstData = ResObj.m_lstData;
                NotifyEventWithoutOwner(subObj, ResObj.PeekLastManType(), MAN_TYPE.RS_REQUEST);
                break;
            }

            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// Applies a confirmed site-table edit under `lock(dataCenter)`. ADD_CHANNEL puts each
        /// channel under `ParentNodeGuid` in the named table. DELETE_CHANNEL removes the channels
        /// from the named table and from every other table.
        /// </summary>
        private int Res_UpdateSiteTable(RequestObj ResObj)
        {
            var siteTable = (SiteTableInfo)ResObj.m_lstData[0];
            lock(dataCenter)
            { 
                var site = dataCenter.GetSiteTable(siteTable.Uuid);

                if (siteTable.Operation == SiteTableInfo.OPERATION.ADD_CHANNEL)
                {
                    foreach (var channelInfoList in siteTable.ChannelNodeList)
                    {
                        site.AddNode(channelInfoList.ChannelNodeGuid, siteTable.ParentNodeGuid, 0, channelInfoList.ChannelType);
                    }
                }
                else if (siteTable.Operation == SiteTableInfo.OPERATION.DELETE_CHANNEL)
                {
                    foreach (var channelInfoList in siteTable.ChannelNodeList)
                    {
                        site.DeleteNode(channelInfoList.ChannelNodeGuid);
                    }

                    // In every other table, the parent node is also removed once the deletions
                    // leave it with no children. For example, if G held only channels C1 and C2,
                    // and both are deleted, then G goes too.
                    foreach (var sitetable in dataCenter.GetAllSiteTable())
                    {
                        if (sitetable.Uuid != siteTable.Uuid)
                        {
                            foreach (var channelInfoList in siteTable.ChannelNodeList)
                                sitetable.DeleteNode(channelInfoList.ChannelNodeGuid);

                            var nodetodel = sitetable.GetNode(siteTable.ParentNodeGuid);
                            if ((nodetodel != null) && (nodetodel.m_lstChild.Count == 0))
                                sitetable.DeleteNode(siteTable.ParentNodeGuid);
                        }
                    }
                }
            }
            return OnResponseEx(ResObj);
        }

        private int Res_UpdateUsergroupTable(RequestObj ResObj)
        {
            var siteTable = (SiteTableInfo)ResObj.m_lstData[0];


            // Failed responses are forwarded unchanged, without touching any table.
            if (ResObj.m_nResCode != RES_CODE.SUCCESS)
            {
                return OnResponseEx(ResObj);
            }
            if (siteTable.Operation == SiteTableInfo.OPERATION.ADD_CHANNEL)
            {
                AssignSiteToUserGroupTableByChannel(siteTable);
            }
            else if (siteTable.Operation == SiteTableInfo.OPERATION.DELETE_CHANNEL)
            {
                DeleteSiteInUserGroupTableByChannel(siteTable);
            }
            
            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// Applies a site-table event. MOVE_CHANNEL adds nodes to the default site table only, and
        /// returns 0 when that table is absent. ADD_CHANNEL and DELETE_CHANNEL apply to every site
        /// table. The event is not forwarded, and the method returns 0.
        /// </summary>
        private int Evt_UpdateSiteTable(EventObj EvtObj)
        {
            var siteTable = (SiteTableInfo)EvtObj.m_lstData[0];
            
            if (siteTable.Operation == SiteTableInfo.OPERATION.MOVE_CHANNEL)
            {
                lock (dataCenter)
                {
                    var site = dataCenter.GetSiteTable(DEF_VALUE.DEFAULT_SITE_UID);
                    if (site == null)
                        return 0;
                    var node = site.GetNode(siteTable.ParentNodeGuid);

                    foreach (var channelInfoList in siteTable.ChannelNodeList)
                    {
                        site.AddNode(channelInfoList.ChannelNodeGuid, siteTable.ParentNodeGuid, 0, channelInfoList.ChannelType);
                    }
                }
            }
            else if (siteTable.Operation == SiteTableInfo.OPERATION.ADD_CHANNEL)
            {
                var sitetables = dataCenter.GetAllSiteTable();

                foreach (var table in sitetables)
                {
                    foreach (var channelInfoList in siteTable.ChannelNodeList)
                    {
                        table.AddNode(channelInfoList.ChannelNodeGuid, siteTable.ParentNodeGuid, 0, channelInfoList.ChannelType);
                    }
                }

            }
            else if (siteTable.Operation == SiteTableInfo.OPERATION.DELETE_CHANNEL)
            {
                var sitetables = dataCenter.GetAllSiteTable();
                foreach (var table in sitetables)
                {
                    foreach (var channelInfoList in siteTable.ChannelNodeList)
                    {
                        table.DeleteNode(channelInfoList.ChannelNodeGuid);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Applies the user-group table change. When the table is the one recorded as the admin
        /// group, media permission is refreshed with `Guid.Empty`. The event is then forwarded, and
        /// 0 is returned.
        /// </summary>
        private int Evt_UpdateUsergroupTable(EventObj EvtObj)
        {
            
            var siteTable = (SiteTableInfo)EvtObj.m_lstData[0];
            if (siteTable.Operation == SiteTableInfo.OPERATION.ADD_CHANNEL)
            {
                EventAssignSiteToUserGroupTableByChannel(siteTable);

            }
            else if (siteTable.Operation == SiteTableInfo.OPERATION.DELETE_CHANNEL)
            {
                EventDeleteSiteInUserGroupTableByChannel(siteTable);
            }
            if (siteTable.Uuid == dataCenter.UserGroupUuid)
            {
                mediaProvider.UpdateMediaPermission(Guid.Empty);
            }
            OnEventEx(EvtObj);
            return 0;

        }

        /// <summary>
        /// For each channel, the ancestor chain is read from the default site table, and any
        /// ancestor missing from the target table is added from the root downward, so each parent
        /// exists before its child. A channel absent from the default table is logged and skipped.
        /// </summary>
        public void AssignSiteToUserGroupTableByChannel(SiteTableInfo siteTableInfo)
        {

            lock (dataCenter)
            {
                var defaultSite = dataCenter.GetSiteTable(DEF_VALUE.DEFAULT_SITE_UID);
                var siteTable = dataCenter.GetSiteTable(siteTableInfo.Uuid);
                // This list is not cleared between channels, so ancestors collected earlier are
                // checked again. The `GetNode` test keeps them from being added twice.
                var nodes = new List<SiteTable.ChannelNode>();

                foreach (var channelInfoList in siteTableInfo.ChannelNodeList)
                {
                    var node = defaultSite.GetNode(channelInfoList.ChannelNodeGuid);
                    if (node == null)
                    {
                        logger.Debug("AssignSiteToUserGroupTableByChannel fail to find on sitetable Guid(" + channelInfoList.ChannelNodeGuid.ToString() + ")");
                        continue;
                    }
                    FindParentNodes(defaultSite, node.m_LParentUuid, ref nodes);

                    if (0 < nodes.Count)
                    {
                        // `FindParentNodes` lists the nearest ancestor first, so the reverse loop
                        // starts at the root. For example, for channel C under group G under site
                        // S, nodes holds [G, S], so S is added, then G, then C.
                        for (int nIndex = nodes.Count - 1; nIndex >= 0; --nIndex)
                        {
                            if (siteTable.GetNode(nodes[nIndex].m_Uuid) == null)
                                siteTable.AddNode(nodes[nIndex].m_Uuid, nodes[nIndex].m_LParentUuid, 0, nodes[nIndex].m_nChannelType);
                        }
                    }
                    siteTable.AddNode(channelInfoList.ChannelNodeGuid, node.m_LParentUuid, 0, channelInfoList.ChannelType);
                }
            }
        }

        /// <summary>
        /// Each channel node is removed from the target table. When the channel is known to the
        /// default site table, its parent is passed to `DeleteParentNodes` for the target table.
        /// </summary>
        public void DeleteSiteInUserGroupTableByChannel(SiteTableInfo siteTableInfo)
        {

            lock (dataCenter)
            {
                var defaultSite = dataCenter.GetSiteTable(DEF_VALUE.DEFAULT_SITE_UID);
                var siteTable = dataCenter.GetSiteTable(siteTableInfo.Uuid);

                var nodes = new List<SiteTable.ChannelNode>();
                foreach (var channelInfoList in siteTableInfo.ChannelNodeList)
                {
                    var node = defaultSite.GetNode(channelInfoList.ChannelNodeGuid);
                    siteTable.DeleteNode(channelInfoList.ChannelNodeGuid);
                    if (node != null)
                    {
                        DeleteParentNodes(siteTable, node.m_LParentUuid);
                    }

                }
            }
        }
        /// <summary>
        /// Unlike the response path, no ancestors are rebuilt: each node is added directly under
        /// the SiteGuid carried in the event.
        /// </summary>
        public void EventAssignSiteToUserGroupTableByChannel(SiteTableInfo siteTableInfo)
        {
            lock (dataCenter)
            {
                var siteTable = dataCenter.GetSiteTable(siteTableInfo.Uuid);

                var nodes = new List<SiteTable.ChannelNode>();

                foreach (var channelInfoList in siteTableInfo.ChannelNodeList)
                {
                    siteTable.AddNode(channelInfoList.ChannelNodeGuid, channelInfoList.SiteGuid, 0, channelInfoList.ChannelType);
                }
            }
        }

        /// <summary>
        /// Each listed channel node is removed from the target table, under the same lock.
        /// </summary>
        public void EventDeleteSiteInUserGroupTableByChannel(SiteTableInfo siteTableInfo)
        {

            lock (dataCenter)
            {
                var siteTable = dataCenter.GetSiteTable(siteTableInfo.Uuid);

                var nodes = new List<SiteTable.ChannelNode>();
                foreach (var channelInfoList in siteTableInfo.ChannelNodeList)
                {
                    var node = siteTable.GetNode(channelInfoList.ChannelNodeGuid);
                    siteTable.DeleteNode(channelInfoList.ChannelNodeGuid);
                }
            }
        }
        /// <summary>
        /// Every sub-channel of the recorder is removed from every site table, whether or not a
        /// table holds it.
        /// </summary>
        public void DeleteChannelInSiteTableByRecorder(Guid recorderGuid)
        {
            var SubList = new List<BaseUnit>();
            dataCenter.GetSubChannels(recorderGuid, ref SubList);

            foreach (var sitetable in dataCenter.GetAllSiteTable())
            {
                foreach (var sub in SubList)
                    sitetable.DeleteNode(sub.Uuid);
            }
        }
        /// <summary>
        /// Walks upward through `m_LParentUuid`, appending the nearest ancestor first. It stops
        /// when a uuid is not in the table, so the list length equals the number of ancestors
        /// present.
        /// </summary>
        public void FindParentNodes(SiteTable siteTable,Guid channelParentGuid, ref List<SiteTable.ChannelNode> nodes)
        {
            var node = siteTable.GetNode(channelParentGuid);
            if (node == null)
                return;
            nodes.Add(node);

            FindParentNodes(siteTable, node.m_LParentUuid, ref nodes);

        }
    }
}
