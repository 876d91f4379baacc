/*
 * Keeps a shared in-memory store of units (channels) and configurations. Each entry sits in a
 * dictionary keyed by Guid and also as a node in a parent–child tree built from ParentUuid links.
 * Alongside these it holds site and layout tables, bookmarks, video profiles, hardware info,
 * session identity and RTSP session keys. Add, update and delete calls keep each dictionary and
 * its tree in step, and a unit whose parent is not stored yet waits in a parking map until the
 * parent arrives. Channel methods lock on m_lstChannel and config methods on m_lstConfig; these
 * monitors are re-entrant, so batch and tree methods call single-item methods while holding them.
 * Queries walk the tree for sub-channels, failover-aware ancestors, duplicates and user-group
 * permissions, and channel updates are reported to static listeners on a background task.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using RENSATO.SSM.Base.Utilities;
using RENSATO.SSM.Fundamentals.Define;
using RENSATO.SSM.Libraries.DataStructure.Control;
using System.Threading.Tasks;
using Newtonsoft.Json;
using XmlLib;
using CameraEx = RENSATO.SSM.MediaServer.Library.DataCenter.CameraEx;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    /// <summary>
    /// Usually reached through GetInstance. The public constructor still allows separate instances,
    /// which then share only the static listener event.
    /// </summary>
    public class DataCenter : IDisposable
    {
        /// <summary>
        /// Created during type initialisation, so GetInstance never returns null.
        /// </summary>
        protected static DataCenter m_Instance = new DataCenter();

        #region [subclass UnitNode, ConfigNode]
        /// <summary>
        /// Tree node for a unit. m_lstChannel maps each Uuid to its node, and the same node object
        /// also sits in its parent's m_lstChild, so replacing m_Unit in place updates both views at
        /// once.
        /// </summary>
        public class UnitNode
        {
            public BaseUnit m_Unit;
            public List<UnitNode> m_lstChild;
            public UnitNode(BaseUnit unit)
            {
                m_Unit = unit;
                m_lstChild = new List<UnitNode>();
            }
        }

        /// <summary>
        /// Config counterpart of UnitNode. A config whose parent is not stored is added without a
        /// parent link and is not parked.
        /// </summary>
        public class ConfigNode
        {
            public BaseConfig m_Config;
            public List<ConfigNode> m_lstChild;
            public ConfigNode(BaseConfig config)
            {
                m_Config = config;
                m_lstChild = new List<ConfigNode>();
            }
        }
        #endregion

        #region [member variable]
        /// <summary>
        /// Holds the single SystemInfo, the only config accepted with an empty Uuid; AddConfig and
        /// UpdateConfig store it here instead of in m_lstConfig.
        /// </summary>
        protected SystemInfo m_SystemInfo = null;
        /// <summary>
        /// Backing field of UserGroupUuid, the session group that FindParentUserGroup and
        /// CheckUserPermission test against.
        /// </summary>
        private Guid _userGroupUuid = Guid.Empty;

        /// <summary>
        /// All units by Uuid, refilled in Number order by SortChannels. This instance is also the
        /// monitor for every channel lock, including Lock and UnLock, so it is cleared and refilled
        /// but never replaced.
        /// </summary>
        protected Dictionary<Guid, UnitNode> m_lstChannel = new Dictionary<Guid, UnitNode>();
        protected Dictionary<Guid, ConfigNode> m_lstConfig = new Dictionary<Guid, ConfigNode>();

        /// <summary>
        /// Created lazily by EvtTable on first read.
        /// </summary>
        protected RENSATO.SSM.Libraries.DataStructure.Control.EventTable m_EventTable = null;
        /// <summary>
        /// Site tables by Guid; the IsAssign and GetAssignedChannel helpers look them up by
        /// user-group Uuid.
        /// </summary>
        protected Dictionary<Guid, SiteTable> m_lstSiteTable = new Dictionary<Guid, SiteTable>();
        /// <summary>
        /// Layout tables by Guid; AddLayoutList replaces any entry already stored under the same
        /// key.
        /// </summary>
        protected Dictionary<Guid, LayoutTable> m_lstLayoutAssign = new Dictionary<Guid, LayoutTable>();
        /// <summary>
        /// Bookmarks, at most one per Uuid and m_nBookmarkID pair when added through
        /// UpdateBookmark.
        /// </summary>
        protected List<Bookmark> m_lstBookmark = new List<Bookmark>();

        /// <summary>
        /// Camera Uuid, profile id, profile info
        /// </summary>
        protected Dictionary<Guid, Dictionary<uint, VideoProfileInfo>> m_lstVideoProfile = new Dictionary<Guid, Dictionary<uint, VideoProfileInfo>>();
        /// <summary>
        /// Role map, emptied by Clear.
        /// </summary>
        protected Dictionary<Guid, Role> m_lstRole = new Dictionary<Guid, Role>();

        /// <summary>
        /// Nodes whose ParentUuid was not stored when they were added, keyed by that missing parent
        /// Uuid. AddChannel moves them under the parent once it arrives, and DeleteChannelEx parks
        /// the children of a removed unit here.
        /// </summary>
        protected Dictionary<Guid, List<DataCenter.UnitNode>> m_dicMissingParentUnitNode = new Dictionary<Guid, List<DataCenter.UnitNode>>();

        #region [HW Makeup]
        /// <summary>
        /// Replaced as a whole by UpdateDriveGroupInfo and UpdateDiskInfoList, never merged.
        /// </summary>
        protected DriveGroupInfo m_driveGroupInfo = new DriveGroupInfo();
        protected DiskInfoList m_diskInfoList = new DiskInfoList();
        #endregion

        #endregion

        #region [Singleton]
        /// <summary>
        /// Returns the instance created by the static field initializer.
        /// </summary>
        public static DataCenter GetInstance()
        {
            return DataCenter.m_Instance;
        }
        #endregion

        #region [LifeCycle]
        public DataCenter()
        {
        }

        /// <summary>
        /// The finalizer and Dispose both call Clear, so the maps may be emptied twice; clearing an
        /// empty dictionary does nothing.
        /// </summary>
        ~DataCenter()
        {
            this.Clear();
        }

        public virtual void Dispose()
        {
            this.Clear();
        }
        #endregion

        #region [Virtual Method]
        /// <summary>
        /// Empties channels, configs, site tables and roles, each under its own lock and one after
        /// another. Layouts, bookmarks, video profiles, parked nodes, SystemInfo and the hardware
        /// info are left as they are.
        /// </summary>
        public virtual void Clear()
        {
            lock (m_lstChannel)
            {
                m_lstChannel.Clear();
            }
            lock (m_lstConfig)
            {
                m_lstConfig.Clear();
            }
            lock (m_lstSiteTable)
            {
                m_lstSiteTable.Clear();
            }
            lock (m_lstRole)
            {
                this.m_lstRole.Clear();
            }
        }
        #endregion

        #region [About Channel]

        /// <summary>
        /// Enters the same monitor that every channel method locks, so a caller can hold it across
        /// several calls. Other threads then block in all channel methods until the matching
        /// UnLock.
        /// </summary>
        public void Lock()
        {
            Monitor.Enter(m_lstChannel);
        }

        /// <summary>
        /// Exits only when the calling thread holds the monitor of m_lstChannel, so a call
        /// without a matching Lock does nothing. Monitor counts nested entries, so each Lock
        /// needs its own UnLock.
        /// </summary>
        public void UnLock()
        {
            if (Monitor.IsEntered(m_lstChannel))
                Monitor.Exit(m_lstChannel);
        }

        /// <summary>
        /// Inserts or refreshes a unit. A stored unit with the same ChannelType is handed to
        /// UpdateChannel; a different ChannelType removes the old node first. A new node is linked
        /// under its parent or parked, adopts any parked children, and a Domain also gets a default
        /// config under the same Uuid. Exceptions are traced and swallowed, and SortChannels runs
        /// in finally even on the early return.
        /// </summary>
        public virtual void AddChannel(BaseUnit channel)
        {
            try
            {
                lock (m_lstChannel)
                {
                    // 동일한 UUID를 가진 채널이 이미 존재하는 지 확인한다.
                    BaseUnit baseUnit = null;
                    // GetChannel re-enters the lock already held, so for other threads the lookup
                    // and the insertion happen as one step.
                    if ((baseUnit = GetChannel(channel.Uuid)) != null)
                    {
                        // 채널 타입변경감지
                        if (channel.ChannelType == baseUnit.ChannelType)
                        {
                            UpdateChannel(channel);
                            return;
                        }
                        else
                        {
                            // 해당 타입변경 감지시 기존채널을 삭제하고 신규 채널타입으로 채널을 추가한다.
                            DeleteChannel(channel.Uuid);
                        }
                    }

                    UnitNode addedNode = new UnitNode(channel);

                    // 부모가 없을 경우 작업완료 즉시 protected Dictionary<Guid, List<DataCenter.UnitNode>> m_dicMissingParentUnitNode = new Dictionary<Guid, List<DataCenter.UnitNode>>();
                    // 에 임시저장한 키와 매칭되는 UnitNode를 추가해줌
                    UnitNode node = GetChannelNode(channel.ParentUuid);
                    // 채널 추가
                    if (null != node) node.m_lstChild.Add(addedNode);
                    // 채널 추가 보류
                    else
                    {
                        // Parked nodes are keyed by the parent Uuid, so several orphans waiting
                        // for the same parent share one list. Example: cameras C1 and C2 added
                        // before recorder R both wait under R's Uuid until R is added.
                        if (!m_dicMissingParentUnitNode.ContainsKey(channel.ParentUuid))
                        {
                            m_dicMissingParentUnitNode.Add(channel.ParentUuid, new List<UnitNode>());
                        }

                        m_dicMissingParentUnitNode[channel.ParentUuid].Add(addedNode);
                    }

                    // Adopts nodes that arrived before this unit, then drops their parking entry.
                    // This runs whether or not the unit itself found its parent, so a chain of
                    // camera, recorder and domain added child first still ends up fully linked.
                    if (m_dicMissingParentUnitNode.ContainsKey(channel.Uuid))
                    {
                        foreach (UnitNode missingParentUnitNode in m_dicMissingParentUnitNode[channel.Uuid])
                        {
                            // Compares by Uuid, so a parked node whose Uuid is already among the
                            // children is not linked a second time.
                            if (false == addedNode.m_lstChild.Exists(child => child.m_Unit.Uuid == missingParentUnitNode.m_Unit.Uuid))
                            {
                                addedNode.m_lstChild.Add(missingParentUnitNode);
                            }
                        }

                        m_dicMissingParentUnitNode.Remove(channel.Uuid);
                    }
                    // Dictionary.Add throws on a duplicate key. The lookup above has either
                    // returned or deleted any stored node with this Uuid, so the key is free here.
                    m_lstChannel.Add(channel.Uuid, addedNode);

                    // if a new unit is a management, it should own BaseConfig as a child always
                    if (channel is Domain)
                    {
                        // The default config shares the unit's Uuid, has an empty parent and type
                        // NONE. A config already stored under that Uuid is kept, and DeleteChannel
                        // removes it again for Domains.
                        BaseConfig defaultConfig = GetConfig(channel.Uuid);
                        if (defaultConfig == null)
                        {
                            defaultConfig = new BaseConfig(channel.Uuid, Guid.Empty, CONFIGURATION_TYPE.NONE);
                            AddConfig(defaultConfig);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.AddChannel(uuid({0})) : {1}",
                    channel.Uuid.ToString(),
                    ex.Message));
            }
            finally
            {
                // Runs on every exit, including the return after UpdateChannel, which has already
                // sorted once by itself.
                SortChannels();
            }
        }

        /// <summary>
        /// Holds the lock for the whole batch, so threads that lock m_lstChannel see none or all of
        /// it. Each AddChannel still sorts, so n channels cause n full sorts.
        /// </summary>
        public void AddChannels(List<BaseUnit> lstChannel)
        {
            lock (m_lstChannel)
            {
                for (int i = 0; i < lstChannel.Count; i++)
                {
                    BaseUnit channel = lstChannel[i];
                    AddChannel(channel);
                }
            }
        }

        /// <summary>
        /// Replaces the unit held by an existing node in place, so the node keeps its place in the
        /// parent's child list and keeps its children. A missing Uuid is added, and a changed
        /// runtime type is deleted and added again. All three paths set bChanged, sort and notify
        /// listeners. Null input returns before any work or event.
        /// </summary>
        public virtual void UpdateChannel(BaseUnit channel)
        {
            if (channel == null)
                return;

            bool bChanged = false;
            try
            {
                lock (m_lstChannel)
                {
                    UnitNode node = GetChannelNode(channel.Uuid);
                    if (node == null)
                    {
                        AddChannel(channel);
                        bChanged = true;
                        return;
                    }

                    // Compares runtime types rather than ChannelType as AddChannel does.
                    // DeleteChannel does not park the old node's children, so the rebuilt node
                    // starts with only the children parked under its Uuid.
                    if (node.m_Unit.GetType() != channel.GetType())
                    {
                        DeleteChannel(channel.Uuid);
                        AddChannel(channel);
                        bChanged = true;
                        return;
                    }

                    // Only m_Unit changes. If the new unit carries a different ParentUuid, the
                    // node still stays under its old parent.
                    node.m_Unit = channel;
                    bChanged = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.UpdateChannel(uuid({0})) : {1}",
                    channel.Uuid.ToString(),
                    ex.Message));
            }
            finally
            {
                // Sorting happens before listeners are called. The event runs on a background
                // task, so listeners may run after this method has returned.
                SortChannels();
                // Listeners (addObjectChangedEventHandler) hear of every added, replaced or
                // updated camera, sensor and relay; other kinds come as NONE.
                if (bChanged)
                {
                    CHANGED_OBJECT_TYPE messageType = CHANGED_OBJECT_TYPE.NONE;
                    switch (channel.ChannelType)
                    {
                        case CHANNEL_TYPE.CAMERA: messageType = CHANGED_OBJECT_TYPE.CAMERA; break;
                        case CHANNEL_TYPE.SENSOR: messageType = CHANGED_OBJECT_TYPE.SENSOR; break;
                        case CHANNEL_TYPE.RELAY: messageType = CHANGED_OBJECT_TYPE.RELAY; break;
                    }
                    ObjectChangedEvent(channel.Uuid, messageType, channel);
                }
            }
        }

        /// <summary>
        /// Same batching as AddChannels; each item raises its own change event.
        /// </summary>
        public void UpdateChannels(List<BaseUnit> lstChannel)
        {
            lock (m_lstChannel)
            {
                foreach (BaseUnit channel in lstChannel)
                {
                    UpdateChannel(channel);
                }
            }
        }

        /// <summary>
        /// Channel 하위 노드가 존재하는 경우 삭제되지 않는다.
        /// Config 하위 노드에 대한 처리를 하지 않는다.
        /// </summary>
        /// <param name="uuid"></param>
        public virtual void DeleteChannel(Guid uuid)
        {
            // Unlinks the node from its parent's child list, or from its parking list when the
            // parent is absent, then removes its dictionary entry. The node's children stay in the
            // dictionary and in the removed node's own list, so they remain stored but are no
            // longer reachable from the tree above. A Domain also loses the config stored under
            // its Uuid. Unknown Uuids return quietly.
            try
            {
                lock (m_lstChannel)
                {
                    UnitNode node = GetChannelNode(uuid);
                    if (node == null)
                        return;

                    UnitNode parentNode = GetChannelNode(node.m_Unit.ParentUuid);
                    if (parentNode != null)
                        parentNode.m_lstChild.Remove(node);
                    else if (m_dicMissingParentUnitNode.ContainsKey(node.m_Unit.ParentUuid))
                        m_dicMissingParentUnitNode[node.m_Unit.ParentUuid].Remove(node);

                    m_lstChannel.Remove(uuid);

                    // 만약 삭제하고자 하는 유닛이 도메인이면 기본 설정노드도 삭제해 준다.
                    // config 하위 노드에 대한 처리는 없다.
                    // drag & drop 을 이용하여 관리서버간 유닛을 이동하는 경우 사용하지 않는다.
                    if (node.m_Unit is Domain)
                        DeleteConfig(uuid);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.DeleteChannel(uuid({0})) : {1}",
                    uuid.ToString(),
                    ex.Message));
            }
        }



        /// <summary>
        /// Channel 하위 노드가 존재해도 삭제된다.
        /// Config 하위 노드에 대한 처리를 한다.
        /// drag & drop 을 이용하여 관리서버간 유닛을 이동하는 경우 사용한다.
        /// </summary>
        /// <param name="uuid"></param>
        public virtual void DeleteChannelEx(Guid uuid)
        {
            // Removes the unit through DeleteChannel and parks its children under its own Uuid, so
            // a later AddChannel with the same Uuid links them back automatically. The children's
            // dictionary entries are untouched throughout.
            try
            {
                lock (m_lstChannel)
                {
                    UnitNode node = GetChannelNode(uuid);

                    if (node == null)
                        return;

                    // The local node reference still holds the child list after DeleteChannel has
                    // removed the node from the dictionary.
                    DeleteChannel(uuid);

                    /// 하위 노드가 존재하는 경우
                    /// 삭제된 노드의 하위 노드를 추후 등록될 수 있도록 임시로 저장해둔다.
                    foreach (var iter in node.m_lstChild)
                    {
                        if (false == m_dicMissingParentUnitNode.ContainsKey(uuid))
                        {
                            m_dicMissingParentUnitNode.Add(uuid, new List<UnitNode>());
                        }
                        m_dicMissingParentUnitNode[uuid].Add(iter);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.DeleteChannel(uuid({0})) : {1}",
                    uuid.ToString(),
                    ex.Message));
            }
        }

        /// <summary>
        /// drag & drop 사용시 변경된 엔터티는 redis 내에 post 이후 DeleteChannelWithEntity 를 호출하여 지워준다
        /// </summary>
        /// <param name="uuid"></param>
        public virtual void DeleteChannelWithEntity(Guid uuid)
        {
            // Forwards to DeleteChannel only when the node exists, so the result matches
            // DeleteChannel itself.
            try
            {
                lock (m_lstChannel)
                {
                    UnitNode node = GetChannelNode(uuid);

                    if (node == null)
                        return;

                    DeleteChannel(uuid);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.DeleteChannel(uuid({0})) : {1}",
                    uuid.ToString(),
                    ex.Message));
            }
        }

        /// <summary>
        /// No lock is held across the batch, so other threads may observe a partly deleted set;
        /// each call locks on its own.
        /// </summary>
        public void DeleteChannels(List<BaseUnit> lstChannel)
        {
            foreach (BaseUnit channel in lstChannel)
            {
                DeleteChannel(channel.Uuid);
            }
        }

        /// <summary>
        /// Looks up the root first, because its node is needed to walk the subtree after the root's
        /// own entry has gone.
        /// </summary>
        public void DeleteChannelWithSubChannels(Guid uuid)
        {
            lock (m_lstChannel)
            {
                UnitNode root = GetChannelNode(uuid);
                if (root == null)
                    return;

                // Detaches the root from its parent and drops a Domain's config. The walk below
                // then removes every descendant key, and the root key a second time, which
                // Dictionary.Remove ignores.
                DeleteChannelWithEntity(uuid);
                DeleteSubChannelsAsTree(root);
            }
        }

        /// <summary>
        /// Post-order removal of dictionary entries only. Child lists are never modified, so
        /// iterating m_lstChild while removing is allowed. Configs of descendants, including
        /// Domains, are not deleted.
        /// </summary>
        protected virtual void DeleteSubChannelsAsTree(UnitNode root)
        {
            foreach (UnitNode child in root.m_lstChild)
            {
                DeleteSubChannelsAsTree(child);
            }

            lock (m_lstChannel)
            {
                m_lstChannel.Remove(root.m_Unit.Uuid);
            }
        }

        /// <summary>
        /// Null for an unknown Uuid. The lock is re-entrant, so callers already holding it can use
        /// this freely.
        /// </summary>
        protected UnitNode GetChannelNode(Guid uuid)
        {
            UnitNode node = null;

            try
            {
                lock (m_lstChannel)
                {
                    m_lstChannel.TryGetValue(uuid, out node);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetChannelNode(uuid({0})) : {1}",
                    uuid.ToString(),
                    ex.Message));
                return null;
            }

            return node;
        }

        /// <summary>
        /// Same lookup as GetChannelNode but returns the unit; exceptions are traced and reported
        /// as null.
        /// </summary>
        public BaseUnit GetChannel(Guid uuid)
        {
            UnitNode node = null;

            try
            {
                lock (m_lstChannel)
                {
                    m_lstChannel.TryGetValue(uuid, out node);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetChannel(uuid({0})) : {1}",
                    uuid.ToString(),
                    ex.Message));
                return null;
            }

            if (node == null)
                return null;
            else
                return node.m_Unit;
        }

        /// <summary>
        /// Returns Guid.Empty both for an unknown unit and for a unit whose ParentUuid is empty.
        /// </summary>
        public Guid GetParentUuid(Guid uuid)
        {
            BaseUnit channel = GetChannel(uuid);
            if (channel != null)
                return channel.ParentUuid;

            return Guid.Empty;
        }

        /// <summary>
        /// Null when either the unit or its parent is not stored.
        /// </summary>
        public BaseUnit GetParentChannel(Guid uuid)
        {
            BaseUnit channel = GetChannel(uuid);
            if (channel == null)
                return null;

            return GetChannel(channel.ParentUuid);
        }

        /// <summary>
        /// Filters by exact ChannelType equality and returns a new list in the dictionary's
        /// enumeration order. The units are the stored objects, not copies.
        /// </summary>
        public List<BaseUnit> GetChannelList(CHANNEL_TYPE type)
        {
            List<BaseUnit> lstChannel = null;

            try
            {
                lock (m_lstChannel)
                {
                    lstChannel = (from kv in m_lstChannel
                                  where (kv.Value.m_Unit.ChannelType == type)
                                  select kv.Value.m_Unit).ToList();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetChannel(type({0})) : {1}",
                    type.ToString(),
                    ex.Message));
                return null;
            }

            return lstChannel;
        }

        /// <summary>
        /// Scans the whole dictionary rather than the tree, so it also finds units parked because
        /// their parent node is missing.
        /// </summary>
        public List<BaseUnit> GetChannelsByParentUuid(Guid parent_uuid)
        {
            List<BaseUnit> lstChannel = null;

            lock (m_lstChannel)
            {
                lstChannel = (from kv in m_lstChannel
                              where (kv.Value.m_Unit.ParentUuid == parent_uuid)
                              select kv.Value.m_Unit).ToList();
            }

            return lstChannel;
        }

        /// <summary>
        /// Same scan as GetChannelsByParentUuid, but matches FailOverParentGuid instead of
        /// ParentUuid.
        /// </summary>
        public List<BaseUnit> GetFailOverChannelsByParentUuid(Guid parent_uuid)
        {
            List<BaseUnit> lstChannel = null;

            lock (m_lstChannel)
            {
                lstChannel = (from kv in m_lstChannel
                              where (kv.Value.m_Unit.FailOverParentGuid == parent_uuid)
                              select kv.Value.m_Unit).ToList();
            }

            return lstChannel;
        }


        /// <summary>
        /// Direct children only, matched on both ParentUuid and exact ChannelType.
        /// </summary>
        public List<BaseUnit> GetChannelsByParentUuid(Guid parent_uuid, CHANNEL_TYPE type)
        {
            List<BaseUnit> lstChannel = null;

            lock (m_lstChannel)
            {
                lstChannel = (from kv in m_lstChannel
                              where ((kv.Value.m_Unit.ParentUuid == parent_uuid) && (kv.Value.m_Unit.ChannelType == type))
                              select kv.Value.m_Unit).ToList();
            }

            return lstChannel;
        }

        /// <summary>
        /// Appends rather than replaces: lstChannel keeps what the caller put in it, and
        /// descendants follow in pre-order with the root itself filtered out. An empty or unknown
        /// Uuid adds nothing.
        /// </summary>
        public void GetSubChannels(Guid uuid, ref List<BaseUnit> lstChannel)
        {
            if (uuid == Guid.Empty)
                return;

            lock (m_lstChannel)
            {
                UnitNode root = GetChannelNode(uuid);
                if (root != null)
                {
                    var channels = GetSubChannelsAsTree(root);

                    lstChannel.AddRange(from e in channels
                                        where e.Uuid != uuid
                                        select e);
                }
            }
        }

        public void GetSubChannels(Guid uuid, ref List<BaseUnit> lstChannel, CHANNEL_TYPE type)
        {
            GetSubChannels(uuid, ref lstChannel, new List<CHANNEL_TYPE>() { type });
        }

        /// <summary>
        /// A descendant passes when its ChannelType equals any entry in types; an empty types list
        /// adds nothing.
        /// </summary>
        public void GetSubChannels(Guid uuid, ref List<BaseUnit> lstChannel, List<CHANNEL_TYPE> types)
        {
            if (uuid == Guid.Empty)
                return;

            lock (m_lstChannel)
            {
                UnitNode root = GetChannelNode(uuid);
                if (root != null)
                {
                    var channels = GetSubChannelsAsTree(root);

                    lstChannel.AddRange(from e in channels
                                        where (e.Uuid != uuid) && types.Exists(t => t == e.ChannelType)
                                        select e);
                }
            }
        }

        /// <summary>
        /// Returns the unit followed by its descendants in pre-order, or an empty list for an empty
        /// or unknown Uuid.
        /// </summary>
        public List<BaseUnit> GetChannelWithSubChannels(Guid uuid)
        {
            var lstChannel = new List<BaseUnit>();

            if (uuid == Guid.Empty)
                return lstChannel;

            lock (m_lstChannel)
            {
                BaseUnit self = GetChannel(uuid);
                if (self == null)
                    return lstChannel;

                lstChannel.Add(self);
                GetSubChannels(uuid, ref lstChannel);
            }

            return lstChannel;
        }

        /// <summary>
        /// Snapshot of every stored unit, including parked ones; null only if the query throws.
        /// </summary>
        public List<BaseUnit> GetAllChannelList()
        {
            List<BaseUnit> lstChannel = null;

            try
            {
                lock (m_lstChannel)
                {
                    lstChannel = (from kv in m_lstChannel
                                  select kv.Value.m_Unit).ToList();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetAllChannelList: {0}", ex.Message));
                return null;
            }

            return lstChannel;
        }

        /// <summary>
        /// Depth-first pre-order: a node, then each child's whole subtree in list order. For a
        /// domain D with recorders R1 (cameras C1, C2) and R2, the result is D, R1, C1, C2, R2.
        /// </summary>
        protected List<BaseUnit> GetSubChannelsAsTree(UnitNode root)
        {
            List<BaseUnit> lstChannel = new List<BaseUnit>();

            lstChannel.Add(root.m_Unit);
            foreach (UnitNode node in root.m_lstChild)
            {
                lstChannel.AddRange(GetSubChannelsAsTree(node));
            }

            return lstChannel;
        }

        /// <summary>
        /// Walks upward starting from the unit itself, so a unit that already has parentType is
        /// returned as is. Null when the chain reaches a missing node or a unit that is its own
        /// parent.
        /// </summary>
        public BaseUnit FindParentChannel(Guid uuid, CHANNEL_TYPE parentType)
        {
            UnitNode node = GetChannelNode(uuid);
            while (node != null)
            {
                if (node.m_Unit.Uuid == node.m_Unit.ParentUuid)
                    break;

                if (node.m_Unit.ChannelType == parentType)
                    return node.m_Unit;

                // A unit not in NORMAL failover status is followed through FailOverParentGuid,
                // except media gateways, which always follow ParentUuid. Example: a camera under a
                // recorder in failover steps to the recorder, then to the recorder's failover
                // parent instead of its configured one.
                if (node.m_Unit.FailoverStatus == FAILOVER_STATUS.NORMAL || node.m_Unit.ChannelType == CHANNEL_TYPE.MEDIA_GATEWAY)
                    node = GetChannelNode(node.m_Unit.ParentUuid);
                else
                    node = GetChannelNode(node.m_Unit.FailOverParentGuid);  // use failover parent
            }

            return null;
        }

        /// <summary>
        /// 추가하려는 서버에 중복된 서버가 존재하는지 확인한다.
        /// </summary>
        /// <param name="server"> 추가하려는 서버 </param>
        /// <returns></returns>
        public bool IsDuplicatedComponent(BaseComponent server)
        {
            // Compares TCP address and port against every stored unit of the same ChannelType.
            // Each of those is cast to BaseComponent, so that ChannelType must hold only
            // components.
            List<BaseUnit> lstExistedServers = null;

            lock (m_lstChannel)
            {
                lstExistedServers = (from kv in m_lstChannel
                                     where (kv.Value.m_Unit.ChannelType == server.ChannelType)
                                     select kv.Value.m_Unit).ToList();

                foreach (var iterServer in lstExistedServers)
                {
                    // 동일 서버가 존재하는 지 확인한다.
                    if ((server.NetInfo.GetAddress(ADDRESS_TYPE.TCP) == ((BaseComponent)iterServer).NetInfo.GetAddress(ADDRESS_TYPE.TCP)) &&
                        (server.NetInfo.GetPort(ADDRESS_TYPE.TCP) == ((BaseComponent)iterServer).NetInfo.GetPort(ADDRESS_TYPE.TCP)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 추가하려는 레코더와 동일한 MAC 주소가 이미 존재하는지 확인한다.
        /// </summary>
        /// <param name="recorder"></param>
        /// <returns></returns>
        public bool IsDuplicatedRecorderEx(Recorder recorder)
        {
            // The three listed DDNS connect types are never reported as duplicates.
            if (recorder.NetInfo.m_nConnectType == CONNECT_TYPE.DALBEREX_DDNS ||
                    recorder.NetInfo.m_nConnectType == CONNECT_TYPE.S1_DDNS ||
                    recorder.NetInfo.m_nConnectType == CONNECT_TYPE.SAMSUNG_DDNS)
            {
                return false;
            }

            lock (m_lstChannel)
            {
                // Exact type match, so subclasses of Recorder are not compared.
                var lstExistedRecorders = from kv in m_lstChannel
                                          where (kv.Value.m_Unit.GetType() == typeof(Recorder))
                                          select kv.Value.m_Unit;

                // A stored recorder counts as a duplicate only when it is not under a federated
                // component, both MAC strings are non-empty and equal ignoring case, and the new
                // recorder's Extension flag is false.
                foreach (Recorder iterRecorder in lstExistedRecorders)
                {
                    Guid mgmt_uuid = Guid.Empty;

                    // 1. federation 이 걸려있지 않고, 2. 추가하고자 하는 레코더의 mac 주소가 비지어 있지 않으며, 3. 기존에 추가되어 있던 레코더의 mac 주소가 비어있지 않고
                    // 4. 동일한 mac 주소라면 중복 레코더라 판단한다.
                    if (CheckFederatedUnit(iterRecorder, ref mgmt_uuid) == false &&		// no federated unit
                         (recorder.NetInfo.m_strMacAddress != "") &&
                        (iterRecorder.NetInfo.m_strMacAddress != "") &&
                        (recorder.NetInfo.m_strMacAddress.ToLower() == iterRecorder.NetInfo.m_strMacAddress.ToLower()) &&
                        (recorder.Extension == false))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 카메라의 중복 여부를 확인한다.
        /// </summary>
        /// <param name="camera"></param>
        /// <returns></returns>
        public bool IsDuplicatedCamera(Camera camera)
        {
            // DDNS cameras are exempt. Only cameras under the same parent with the DEACTIVATE bit
            // clear are compared; a match on TCP address plus port, or on a non-empty MAC ignoring
            // case, counts as a duplicate.
            if (camera.NetInfo.m_nConnectType == CONNECT_TYPE.DALBEREX_DDNS ||
                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.S1_DDNS ||
                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.SAMSUNG_DDNS)
            {
                return false;
            }

            lock (m_lstChannel)
            {
                var cameras = from kv in m_lstChannel
                              where (kv.Value.m_Unit.ChannelType == CHANNEL_TYPE.CAMERA &&
                                        kv.Value.m_Unit.ParentUuid == camera.ParentUuid)
                              select kv.Value.m_Unit;

                foreach (Camera iterCamera in cameras)
                {
                    if ((iterCamera.Capability & ENTITY_CAPABILITY.DEACTIVATE) != ENTITY_CAPABILITY.DEACTIVATE)
                    {
                        #region Camera with MAC has duplicated check issue
                        //Compare by IP Address and Ports
                        if (camera.NetInfo.GetAddress(ADDRESS_TYPE.TCP) == iterCamera.NetInfo.GetAddress(ADDRESS_TYPE.TCP)
                            && camera.NetInfo.GetPort(ADDRESS_TYPE.TCP) == iterCamera.NetInfo.GetPort(ADDRESS_TYPE.TCP))
                        {
                            return true;
                        }

                        //Compare by MAC Address
                        if (camera.NetInfo.m_strMacAddress != "" && camera.NetInfo.m_strMacAddress.ToLower() == iterCamera.NetInfo.m_strMacAddress.ToLower())
                        {
                            return true;
                        }
                        #endregion
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same rules as IsDuplicatedCamera, except that a stored camera whose MAC is all zeros
        /// never matches on MAC, so such cameras clash only through address and port.
        /// </summary>
        public bool IsDuplicatedCameraEx(Camera camera)
        {
            if (camera.NetInfo.m_nConnectType == CONNECT_TYPE.DALBEREX_DDNS ||
                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.S1_DDNS ||
                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.SAMSUNG_DDNS)
            {
                return false;
            }

            lock (m_lstChannel)
            {
                var cameras = from kv in m_lstChannel
                              where (kv.Value.m_Unit.ChannelType == CHANNEL_TYPE.CAMERA &&
                                        kv.Value.m_Unit.ParentUuid == camera.ParentUuid)
                              select kv.Value.m_Unit;

                foreach (Camera iterCamera in cameras)
                {
                    if ((iterCamera.Capability & ENTITY_CAPABILITY.DEACTIVATE) != ENTITY_CAPABILITY.DEACTIVATE)
                    {
                        #region Camera with MAC has duplicated check issue
                        //Compare by IP Address and Ports
                        if (camera.NetInfo.GetAddress(ADDRESS_TYPE.TCP) == iterCamera.NetInfo.GetAddress(ADDRESS_TYPE.TCP) && // HDFNC-2630
                            camera.NetInfo.GetPort(ADDRESS_TYPE.TCP) == iterCamera.NetInfo.GetPort(ADDRESS_TYPE.TCP))
                        {
                            return true;
                        }

                        //Compare by MAC Address
                        if (camera.NetInfo.m_strMacAddress != "" &&
                            iterCamera.NetInfo.m_strMacAddress.ToLower() != "00:00:00:00:00:00" &&
                            camera.NetInfo.m_strMacAddress.ToLower() == iterCamera.NetInfo.m_strMacAddress.ToLower())
                        {
                            return true;
                        }
                        #endregion
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// HWINF-547
        /// master 카메라와 중복유무만 확인하도록 변경한다.
        /// 마스터 카메라와 중복되는 mac 를 가진 카메라는 mac 변경을 허용하지 않는다.
        /// </summary>
        /// <param name="camera"></param>
        /// <returns></returns>
        public bool IsDuplicatedCameraMAC(Camera camera)
        {
            // Checks the MAC alone among cameras under the same parent, without regard to the
            // DEACTIVATE bit. The camera itself (same Uuid) and cameras with the same deviceID are
            // skipped, so channels of one device that share a MAC are not reported.
            if (camera.NetInfo.m_nConnectType == CONNECT_TYPE.DALBEREX_DDNS ||
                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.S1_DDNS ||
                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.SAMSUNG_DDNS)
            {
                return false;
            }

            lock (m_lstChannel)
            {
                var cameras = from kv in m_lstChannel
                              where (kv.Value.m_Unit.ChannelType == CHANNEL_TYPE.CAMERA &&
                                        kv.Value.m_Unit.ParentUuid == camera.ParentUuid)
                              select kv.Value.m_Unit;

                foreach (Camera iterCamera in cameras)
                {
                    if (camera.Uuid != iterCamera.Uuid &&
                        camera.NetInfo.m_strMacAddress.ToLower() == iterCamera.NetInfo.m_strMacAddress.ToLower() &&
                        camera.deviceID != iterCamera.deviceID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // ESM, VKTM-361
        // 디바이스 중복 체크 기늉을 개선한다.
        // IP, MAC 중에 하나만 체크한다.
        // IP를 체크는 같은 매니지먼트에서만 유효하도록 한다.
        // 같은 IP 대역이라면 2개의 매니지먼트가 연동하기 힘든 구조라고 본다.
        public bool IsDuplicatedCameraIP(Camera camera)
        {
            // Checks the TCP address without the port among cameras under the same parent,
            // skipping the camera itself and cameras with the same deviceID. Unlike the other
            // camera checks, DDNS connections are not exempted.
            lock (m_lstChannel)
            {
                var cameras = from kv in m_lstChannel
                              where (kv.Value.m_Unit.ChannelType == CHANNEL_TYPE.CAMERA &&
                                        kv.Value.m_Unit.ParentUuid == camera.ParentUuid)
                              select kv.Value.m_Unit;

                foreach (Camera iterCamera in cameras)
                {
                    if (camera.Uuid != iterCamera.Uuid &&
                        camera.NetInfo.GetAddress(ADDRESS_TYPE.TCP) == iterCamera.NetInfo.GetAddress(ADDRESS_TYPE.TCP) &&
                        camera.deviceID != iterCamera.deviceID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }




        /// <summary>
        /// Get all the recorders whose type are type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<BaseUnit> GetChannelListByRecorderType(RECORDER_TYPE type)
        {
            // The RecorderType test is reached only for RECORDER_SERVER units, which are cast to
            // Recorder. Any exception is traced and yields null rather than an empty list.
            List<BaseUnit> lstChannel = null;

            try
            {
                lock (m_lstChannel)
                {
                    lstChannel = (from kv in m_lstChannel
                                  where (kv.Value.m_Unit.ChannelType == CHANNEL_TYPE.RECORDER_SERVER &&
                                        (kv.Value.m_Unit as Recorder).RecorderType == type)
                                  select kv.Value.m_Unit).ToList();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetChannel(type({0})) : {1}",
                    type.ToString(),
                    ex.Message));
                return null;
            }

            return lstChannel;
        }

        /// <summary>
        /// Exact type match on HWStatus, so subclasses are excluded; returns a new list of the
        /// stored objects.
        /// </summary>
        public List<BaseConfig> GetAllHWStatus()
        {
            List<BaseConfig> hwInfoList = new List<BaseConfig>();

            lock (m_lstConfig)
            {
                hwInfoList = (from kv in m_lstConfig
                              where (kv.Value.m_Config.GetType() == typeof(HWStatus))
                              select kv.Value.m_Config).ToList();
            }
            return hwInfoList;
        }

        /// <summary>
        /// The dictionary is refilled in sorted order after every AddChannel and UpdateChannel,
        /// including calls that returned early or threw; it stays the same instance, so Lock,
        /// UnLock and every lock on m_lstChannel use one monitor.
        /// Entries go in by ascending Number, and OrderBy is stable, so equal Numbers keep their
        /// previous relative order. For example, Numbers 3, 1, 2 are reinserted as 1, 2, 3.
        /// </summary>
        private void SortChannels()
        {
            try
            {
                lock (m_lstChannel)
                {
                    // ToList materialises the sorted copy before Clear, so no entry is lost when
                    // the dictionary is emptied and refilled.
                    List<KeyValuePair<Guid, UnitNode>> sorted = m_lstChannel.OrderBy(x => x.Value.m_Unit.Number).ToList();
                    m_lstChannel.Clear();
                    sorted.ForEach(x => m_lstChannel.Add(x.Key, x.Value));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.SortChannels : {0}", ex.Message));
            }
        }
        #endregion

        #region [About Config]

        /// <summary>
        /// Mirrors AddChannel for configs. An empty Uuid is accepted only for SystemInfo, which
        /// goes to m_SystemInfo. A stored config of the same ConfigType is handed to UpdateConfig;
        /// another type is deleted first. There is no parking and no sort, and errors are traced
        /// and swallowed.
        /// </summary>
        public virtual void AddConfig(BaseConfig config)
        {
            try
            {
                if (config.Uuid == Guid.Empty)
                {
                    /// 채널에 UUID 가 전달되지 않은 SystemInfo 는 예외적으로 따로 관리한다.
                    /// 동시성이 필요하지 않기 때문에 Lock 도 필요없다.
                    if (config.GetType() != typeof(SystemInfo))
                    {
                        Trace.WriteLine(string.Format("[ERROR] DataCenter.AddConfig(uuid({0})) : Invalid config class({1})",
                            config.Uuid.ToString(), config.GetType().Name));
                        return;
                    }

                    m_SystemInfo = config as SystemInfo;
                    return;
                }

                lock (m_lstConfig)
                {
                    // 동일한 UUID를 가진 채널이 이미 존재하는 지 확인한다.
                    BaseConfig baseConfig = null;
                    if ((baseConfig = GetConfig(config.Uuid)) != null)
                    {
                        // 채널 타입변경감지
                        if (config.ConfigType == baseConfig.ConfigType)
                        {
                            UpdateConfig(config);
                            return;
                        }
                        else
                        {
                            // 해당 타입변경 감지시 기존채널을 삭제하고 신규 채널타입으로 채널을 추가한다.
                            DeleteConfig(config.Uuid);
                        }
                    }

                    ConfigNode node = new ConfigNode(config);

                    // 부모가 있는 경우 (부모가 있는 경우는 모두 채널의 부모뿐) 부모 node 에도 현재 node 를 추가해준다.
                    ConfigNode parentNode = GetConfigNode(config.ParentUuid);
                    // A config whose parent is absent gets no parent link. It is still reachable
                    // by Uuid, and the parent adopts it later through the scan below.
                    if (parentNode != null)
                        parentNode.m_lstChild.Add(node);


                    // 두 개 이상으로 이미 등록되어 있는 경우
                    // fail over 로 이전된 채널이 존재하는 경우
                    // 제거도 마찬가지
                    List<BaseConfig> configs = GetConfigsByParentUuid(config.Uuid);
                    // Adopts every stored config whose ParentUuid is this Uuid. This relinks
                    // children after UpdateConfig deletes and re-adds a parent, since DeleteConfig
                    // leaves children stored. The scan runs before this node is added, so the node
                    // never adopts itself.
                    foreach (BaseConfig child in configs)
                    {
                        ConfigNode childNode = node.m_lstChild.Find(obj => (obj.m_Config.Uuid == child.Uuid));
                        if (childNode != null)
                            continue;

                        childNode = GetConfigNode(child.Uuid);
                        node.m_lstChild.Add(childNode);
                    }

                    // The key is free here, because any stored config with this Uuid either
                    // returned early or was deleted above.
                    m_lstConfig.Add(config.Uuid, node);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.AddConfig(uuid({0})) : {1}",
                    config.Uuid.ToString(),
                    ex.Message));
            }
        }

        /// <summary>
        /// Holds the config lock across the batch; each item goes through AddConfig.
        /// </summary>
        public void AddConfigs(List<BaseConfig> lstConfig)
        {
            lock (m_lstConfig)
            {
                for (int i = 0; i < lstConfig.Count; i++)
                {
                    BaseConfig item = lstConfig[i];
                    AddConfig(item);
                }
            }
        }
        /// <summary>
        /// A stored config of the same ConfigType is deleted and added again, which unlinks it from
        /// its parent, rebuilds its node and lets AddConfig adopt its children again. A missing
        /// Uuid is added. When the stored ConfigType differs, neither branch runs and the stored
        /// config stays as it is. Null input is ignored.
        /// </summary>
        public virtual void UpdateConfig(BaseConfig config)
        {
            if (config == null)
                return;

            try
            {
                if (config.Uuid == Guid.Empty)
                {
                    /// 채널에 UUID 가 전달되지 않은 SystemInfo 는 예외적으로 따로 관리한다.
                    /// 동시성이 필요하지 않기 때문에 Lock 도 필요없다.
                    if (config.GetType() != typeof(SystemInfo))
                    {
                        Trace.WriteLine(string.Format("[ERROR] DataCenter.UpdateConfig(uuid({0})) : Invalid config class({1})",
                            config.Uuid.ToString(), config.GetType().Name));
                        return;
                    }

                    m_SystemInfo = config as SystemInfo;
                    return;
                }

                lock (m_lstConfig)
                {
                    ConfigNode node = GetConfigNode(config.Uuid);
                    if (node == null)
                    {
                        AddConfig(config);
                        return;
                    }

                    if (node.m_Config.ConfigType == config.ConfigType)
                    {
                        DeleteConfig(config.Uuid);
                        AddConfig(config);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.UpdateConfig(uuid({0})) : {1}",
                    config.Uuid.ToString(),
                    ex.Message));
            }
        }

        /// <summary>
        /// Channel 하위 노드가 존재해도 삭제된다.
        /// Config 하위 노드에 대한 처리를 한다.
        /// drag & drop 을 이용하여 관리서버간 유닛을 이동하는 경우 사용한다.
        /// </summary>
        /// <param name="uuid"></param>
        public virtual void DeleteConfig(Guid uuid)
        {
            // Unlinks the node from its parent's child list and removes its entry. The children
            // stay stored under their own Uuids and keep their ParentUuid, so a later AddConfig
            // for this Uuid adopts them again. Unknown Uuids return quietly.
            try
            {
                lock (m_lstConfig)
                {
                    ConfigNode node = GetConfigNode(uuid);

                    if (node == null)
                        return;

                    ConfigNode parentNode = GetConfigNode(node.m_Config.ParentUuid);
                    if (parentNode != null)
                        parentNode.m_lstChild.Remove(node);

                    m_lstConfig.Remove(uuid);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.DeleteConfig(uuid({0})) : {1}",
                    uuid.ToString(),
                    ex.Message));
            }
        }

        /// <summary>
        /// Post-order: each child subtree is deleted before the node itself.
        /// </summary>
        public void DeleteConfigWithSubConfigs(Guid uuid)
        {
            lock (m_lstConfig)
            {
                ConfigNode node = GetConfigNode(uuid);
                if (node == null)
                    return;

                // ToList takes a snapshot because each child's DeleteConfig removes it from this
                // node's m_lstChild during the loop.
                foreach (var iter in node.m_lstChild.ToList())
                {
                    DeleteConfigWithSubConfigs(iter.m_Config.Uuid);
                }

                DeleteConfig(uuid);
            }
        }

        /// <summary>
        /// Null for an unknown Uuid. The lock is re-entrant, so callers already inside a config
        /// lock can use it.
        /// </summary>
        protected ConfigNode GetConfigNode(Guid uuid)
        {
            ConfigNode node = null;

            try
            {
                lock (m_lstConfig)
                {
                    m_lstConfig.TryGetValue(uuid, out node);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetConfigNode(uuid({0})) : {1}",
                    uuid.ToString(),
                    ex.Message));
                return null;
            }

            return node;
        }

        /// <summary>
        /// Returns the stored config object, not a copy, or null.
        /// </summary>
        public BaseConfig GetConfig(Guid uuid)
        {
            ConfigNode node = null;

            try
            {
                lock (m_lstConfig)
                {
                    m_lstConfig.TryGetValue(uuid, out node);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetConfig(uuid({0})) : {1}",
                    uuid.ToString(),
                    ex.Message));
                return null;
            }

            if (node == null)
                return null;
            else
                return node.m_Config;
        }

        /// <summary>
        /// Exact ConfigType match over all stored configs; null only if the query throws.
        /// </summary>
        public List<BaseConfig> GetConfigList(CONFIGURATION_TYPE configType)
        {
            List<BaseConfig> lstConfig = null;

            try
            {
                lock (m_lstConfig)
                {
                    lstConfig = (from kv in m_lstConfig
                                 where (kv.Value.m_Config.ConfigType == configType)
                                 select kv.Value.m_Config).ToList();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetConfigList(typeof({0})) : {1}",
                    configType.ToString(),
                    ex.Message));
                return null;
            }

            return lstConfig;
        }

        /// <summary>
        /// Scans the dictionary, so it also finds children whose parent node is not stored.
        /// </summary>
        public List<BaseConfig> GetConfigsByParentUuid(Guid parent_uuid)
        {
            List<BaseConfig> lstConfig = null;

            lock (m_lstConfig)
            {
                lstConfig = (from kv in m_lstConfig
                             where (kv.Value.m_Config.ParentUuid == parent_uuid)
                             select kv.Value.m_Config).ToList();
            }
            return lstConfig;
        }

        public List<BaseConfig> GetConfigsByParentUuid(Guid parent_uuid, CONFIGURATION_TYPE type)
        {
            List<BaseConfig> lstConfig = null;

            lock (m_lstConfig)
            {
                lstConfig = (from kv in m_lstConfig
                             where ((kv.Value.m_Config.ParentUuid == parent_uuid) && (kv.Value.m_Config.ConfigType == type))
                             select kv.Value.m_Config).ToList();
            }

            return lstConfig;
        }

        /// <summary>
        /// Appends descendants in pre-order, excluding the root, to the caller's list; an empty or
        /// unknown Uuid adds nothing.
        /// </summary>
        public void GetSubConfigs(Guid uuid, ref List<BaseConfig> lstConfig)
        {
            if (uuid == Guid.Empty)
                return;

            lock (m_lstConfig)
            {
                ConfigNode root = GetConfigNode(uuid);
                if (root != null)
                {
                    var config = GetSubConfigsAsTree(root);

                    lstConfig.AddRange(from e in config
                                       where e.Uuid != uuid
                                       select e);
                }
            }
        }

        public void GetSubConfigs(Guid uuid, ref List<BaseConfig> lstConfig, CONFIGURATION_TYPE type)
        {
            GetSubConfigs(uuid, ref lstConfig, new List<CONFIGURATION_TYPE>() { type });
        }

        /// <summary>
        /// A descendant passes when its ConfigType equals any entry in types.
        /// </summary>
        public void GetSubConfigs(Guid uuid, ref List<BaseConfig> lstConfig, List<CONFIGURATION_TYPE> types)
        {
            if (uuid == Guid.Empty)
                return;

            lock (m_lstChannel)
            {
                ConfigNode root = GetConfigNode(uuid);
                if (root != null)
                {
                    var channels = GetSubConfigsAsTree(root);

                    lstConfig.AddRange(from e in channels
                                       where (e.Uuid != uuid) && types.Exists(t => t == e.ConfigType)
                                       select e);
                }
            }
        }

        /// <summary>
        /// Same pre-order walk as GetSubChannelsAsTree, over config nodes.
        /// </summary>
        protected List<BaseConfig> GetSubConfigsAsTree(ConfigNode root)
        {
            List<BaseConfig> lstConfig = new List<BaseConfig>();

            lstConfig.Add(root.m_Config);
            foreach (ConfigNode node in root.m_lstChild)
            {
                lstConfig.AddRange(GetSubConfigsAsTree(node));
            }

            return lstConfig;
        }

        /// <summary>
        /// The config first, then its descendants in pre-order; an empty list for an empty or
        /// unknown Uuid.
        /// </summary>
        public List<BaseConfig> GetConfigWithSubConfigs(Guid uuid)
        {
            var lstConfig = new List<BaseConfig>();

            if (uuid == Guid.Empty)
                return lstConfig;

            lock (m_lstConfig)
            {
                BaseConfig self = GetConfig(uuid);
                if (self == null)
                    return lstConfig;

                lstConfig.Add(self);
                GetSubConfigs(uuid, ref lstConfig);
            }

            return lstConfig;
        }

        /// <summary>
        /// Snapshot of every stored config. SystemInfo is not included, since it is held apart in
        /// m_SystemInfo.
        /// </summary>
        public List<BaseConfig> GetAllConfigList()
        {
            List<BaseConfig> lstConfig = null;

            try
            {
                lock (m_lstConfig)
                {
                    lstConfig = (from kv in m_lstConfig
                                 select kv.Value.m_Config).ToList();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetAllConfigList() : {0}", ex.Message));
                return null;
            }

            return lstConfig;
        }
        #endregion

        #region [About Access Control]
        /// <summary>
        /// Finds the unit's management ancestor, which must be exactly a Domain. Returns the
        /// session group (UserGroupUuid) only if it is a UserGroup config stored directly under
        /// that Domain; otherwise null.
        /// </summary>
        public UserGroup FindParentUserGroup(Guid uuid)
        {
            List<BaseConfig> lstUserGroup = null;

            BaseUnit mgmt = FindParentChannel(uuid, CHANNEL_TYPE.MANAGEMENT_SERVER);
            if (mgmt == null || mgmt.GetType() != typeof(Domain))
                return null;

            lock (m_lstConfig)
            {
                lstUserGroup = (from kv in m_lstConfig
                                where (kv.Value.m_Config.GetType() == typeof(UserGroup) && kv.Value.m_Config.ParentUuid == mgmt.Uuid)
                                select kv.Value.m_Config).ToList();
            }

            if (lstUserGroup != null && lstUserGroup.Count > 0)
            {
                UserGroup userGroup = lstUserGroup.Find(item => (item.Uuid == UserGroupUuid)) as UserGroup;
                if (userGroup != null)
                    return userGroup;
            }

            return null;
        }

        /// <summary>
        /// USER_CAP.NONE when no matching group exists under the unit's domain.
        /// </summary>
        public USER_CAP FindParentUserPermission(Guid uuid)
        {
            UserGroup userGroup = FindParentUserGroup(uuid);
            if (userGroup != null)
                return userGroup.m_nPermission;

            return USER_CAP.NONE;
        }

        /// <summary>
        /// Requires UserGroupUuid to name a UserGroup config, else returns false; on the SVM_VMD
        /// model that alone returns true. System-wide capabilities are checked against the session
        /// group only. Per-device capabilities must also be granted by the group under the unit's
        /// domain. On other models, values not listed in the switch yield false.
        /// </summary>
        public bool CheckUserPermission(Guid uuid, USER_CAP nPermission)
        {
            BaseConfig parentUserGroup = null;
            BaseConfig userGroup = GetConfig(UserGroupUuid);
            if (userGroup == null || userGroup.GetType() != typeof(UserGroup))
                return false;

            if (CommUtil.GetModelType() == MODEL_TYPE.SVM_VMD)
            {
                List<BaseUnit> decoders = GetChannelList(CHANNEL_TYPE.DECODER_SERVER);
                if (decoders != null && decoders.Count > 0)
                {
                    DecoderServer decoder = (DecoderServer)decoders[0];
                    parentUserGroup = GetConfig(decoder.m_UserGroupUuid);
                }
                return true;
            }

            switch (nPermission)
            {
                case USER_CAP.CONFIGURATION:
                case USER_CAP.SCHEDULE_BACKUP:
                case USER_CAP.WEB:
                case USER_CAP.MOBILE:
                case USER_CAP.VIDEO_WALL:
                    // Every bit of nPermission must be set. Example: a group mask holding
                    // CONFIGURATION and WEB passes a WEB check.
                    if ((((UserGroup)userGroup).m_nPermission & nPermission) == nPermission)
                        return true;
                    break;

                case USER_CAP.PTZ:
                case USER_CAP.EVENT_CONFIRM:
                case USER_CAP.PRINT:
                case USER_CAP.LOCAL_REC:
                case USER_CAP.DEVICE_REC:
                case USER_CAP.ALARM_OUT_CONTROL:
                case USER_CAP.COVERT_MONITORING:
                case USER_CAP.DEVICE_CONTROL:
                case USER_CAP.LIVE:
                case USER_CAP.PLAYBACK:
                case USER_CAP.BACKUP:
                case USER_CAP.AUDIO_LISTEN:
                case USER_CAP.AUDIO_TALK:
                case USER_CAP.MONITORING_VIEWER:
                case USER_CAP.GOOGLE_MAP_VIEWER:
                    // A user that is not found or has no server entries uses its own group for
                    // both masks, so the test reduces to that group's bits. Otherwise the group
                    // under the unit's domain must grant the capability too.
                    BaseConfig user = GetConfig(UserUuid);
                    if (user == null || ((User)user).m_lstServerInfo == null || ((User)user).m_lstServerInfo.Count == 0)
                        parentUserGroup = userGroup;
                    else
                        parentUserGroup = FindParentUserGroup(uuid);

                    // Intersects both masks with the request. Example: the session group has LIVE
                    // and PLAYBACK and the domain group has LIVE only, so LIVE passes and PLAYBACK
                    // fails.
                    if (parentUserGroup != null &&
                        (((UserGroup)parentUserGroup).m_nPermission & ((UserGroup)userGroup).m_nPermission & nPermission) == nPermission)
                        return true;
                    break;
            }

            return false;
        }

        /// <summary>
        /// Returns the stored configs of exact type UserGroup, in dictionary order.
        /// </summary>
        public List<UserGroup> GetAllUserGroups()
        {
            List<UserGroup> lstUserGroup = new List<UserGroup>();
            foreach (ConfigNode node in m_lstConfig.Values.ToList().FindAll(obj => (obj.m_Config.GetType() == typeof(UserGroup))))
            {
                lstUserGroup.Add((UserGroup)node.m_Config);
            }
            return lstUserGroup;
        }

        /// <summary>
        /// Returns the stored configs of exact type User, in dictionary order.
        /// </summary>
        public List<User> GetAllUsers()
        {
            List<User> lstUser = new List<User>();
            foreach (ConfigNode node in m_lstConfig.Values.ToList().FindAll(obj => (obj.m_Config.GetType() == typeof(User))))
            {
                lstUser.Add((User)node.m_Config);
            }
            return lstUser;
        }

        /// <summary>
        /// Takes the first User whose Name equals userName exactly, then the UserGroup whose Uuid
        /// is that user's ParentUuid. Null when no user has that name.
        /// </summary>
        public UserGroup FindUserGroup(string userName)
        {
            List<ConfigNode> users = m_lstConfig.Values.ToList().FindAll(obj => (obj.m_Config.GetType() == typeof(User)));
            List<ConfigNode> userGroups = m_lstConfig.Values.ToList().FindAll(obj => (obj.m_Config.GetType() == typeof(UserGroup)));

            if (users != null && userGroups != null)
            {
                ConfigNode user = users.Find(obj => (((User)obj.m_Config).Name == userName));
                if (user == null)
                    return null;

                return (UserGroup)userGroups.Find(obj => (obj.m_Config.Uuid == user.m_Config.ParentUuid)).m_Config;
            }

            return null;
        }

        /// <summary>
        /// True only when every bit of cap is set in the group found for userName; false when no
        /// user has that name.
        /// </summary>
        public bool HasAuthority(string userName, USER_CAP cap)
        {
            UserGroup userGroup = FindUserGroup(userName);
            if (userGroup == null)
                return false;

            if ((userGroup.m_nPermission & cap) == cap)
                return true;

            return false;
        }

        /// <summary>
        /// Same field that AddConfig and UpdateConfig fill from a SystemInfo with an empty Uuid.
        /// </summary>
        public SystemInfo SysInfo
        {
            get
            {
                return m_SystemInfo;
            }
            set
            {
                m_SystemInfo = value;
            }
        }

        /// <summary>
        /// 윈도우 계정을 통해 로그인 한 경우 UserUuid 는 UserGroup 의 Uuid 가 된다.
        /// </summary>
        public Guid UserUuid { get; set; }

        /// <summary>
        /// Session group read by FindParentUserGroup and CheckUserPermission; Guid.Empty until it
        /// is set.
        /// </summary>
        public Guid UserGroupUuid
        {
            get
            {
                return _userGroupUuid;
            }
            set
            {
                _userGroupUuid = value;
            }
        }

        public Guid MgmtUuid { get; set; }

        public Guid DefaultSiteUuid { get; set; }

        public Guid Mg_Uuid { get; set; }

        #endregion

        #region [Event Table]
        /// <summary>
        /// The table is created and Init is called on the first read only; later reads return the
        /// same instance.
        /// </summary>
        public RENSATO.SSM.Libraries.DataStructure.Control.EventTable EvtTable
        {
            get
            {
                if (m_EventTable == null)
                {
                    m_EventTable = new RENSATO.SSM.Libraries.DataStructure.Control.EventTable();
                    m_EventTable.Init();
                }

                return m_EventTable;
            }
        }
        #endregion

        #region [Site Table]
        /// <summary>
        /// Inserts or replaces the table stored under guid.
        /// </summary>
        public void AddSiteTable(Guid guid, SiteTable siteTable)
        {
            lock (m_lstSiteTable)
            {
                if (m_lstSiteTable.ContainsKey(guid))
                {
                    m_lstSiteTable[guid] = siteTable;
                }
                else
                {
                    m_lstSiteTable.Add(guid, siteTable);
                }
            }
        }

        /// <summary>
        /// Null when no table is stored under guid.
        /// </summary>
        public SiteTable GetSiteTable(Guid guid)
        {
            lock (m_lstSiteTable)
            {
                if (m_lstSiteTable.ContainsKey(guid))
                {
                    return m_lstSiteTable[guid];
                }
            }
            return null;
        }

        public void DeleteSiteTable(Guid guid)
        {
            lock (m_lstSiteTable)
            {
                if (m_lstSiteTable.ContainsKey(guid))
                {
                    m_lstSiteTable.Remove(guid);
                }
            }
        }

        /// <summary>
        /// New list of the stored tables, so later changes to the map do not change it.
        /// </summary>
        public IList<SiteTable> GetAllSiteTable()
        {
            IList<SiteTable> newTableList = null;
            lock (m_lstSiteTable)
            {
                newTableList = m_lstSiteTable.Values.ToList();
            }
            return newTableList;
        }

        /// <summary>
        /// siteTableInfo.Uuid must already have a table, because the indexer throws
        /// KeyNotFoundException otherwise. ADD places every listed channel under ParentNodeGuid,
        /// REMOVE deletes each listed node, and any other Operation changes nothing.
        /// </summary>
        public void UpdateSiteTable(SiteTableInfo siteTableInfo)
        {
            lock (m_lstSiteTable)
            {
                SiteTable siteTable = m_lstSiteTable[siteTableInfo.Uuid];
                switch (siteTableInfo.Operation)
                {
                    case SiteTableInfo.OPERATION.ADD:
                        {
                            foreach (var channelAssign in siteTableInfo.ChannelNodeList)
                            {
                                siteTable.AddNode(channelAssign.ChannelNodeGuid, siteTableInfo.ParentNodeGuid, 0, channelAssign.ChannelType);
                            }
                        }
                        break;

                    case SiteTableInfo.OPERATION.REMOVE:
                        {
                            foreach (var channelAssign in siteTableInfo.ChannelNodeList)
                            {
                                siteTable.DeleteNode(channelAssign.ChannelNodeGuid);
                            }

                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Accepts either a Domain Uuid or any unit below one. Returns the first direct child of
        /// exact type Site in dictionary order, or null.
        /// </summary>
        public BaseUnit GetTopSite(Guid mgmt_uuid)
        {
            BaseUnit mgmt = GetChannel(mgmt_uuid);
            if (mgmt == null || mgmt.GetType() != typeof(Domain))
                mgmt = FindParentChannel(mgmt_uuid, CHANNEL_TYPE.MANAGEMENT_SERVER);

            if (mgmt == null)
                return null;

            foreach (BaseUnit child in GetChannelsByParentUuid(mgmt.Uuid))
            {
                if (child.GetType() == typeof(Site))
                    return child;
            }

            return null;
        }
        #endregion

        #region [Layout]
        /// <summary>
        /// Inserts or replaces the layout table stored under guid.
        /// </summary>
        public void AddLayoutList(Guid guid, LayoutTable layoutList)
        {
            lock (m_lstLayoutAssign)
            {
                if (m_lstLayoutAssign.ContainsKey(guid))
                {
                    m_lstLayoutAssign[guid] = layoutList;
                }
                else
                {
                    m_lstLayoutAssign.Add(guid, layoutList);
                }
            }
        }

        /// <summary>
        /// Null when nothing is stored under guid.
        /// </summary>
        public LayoutTable GetLayoutList(Guid guid)
        {
            lock (m_lstLayoutAssign)
            {
                if (m_lstLayoutAssign.ContainsKey(guid))
                {
                    return m_lstLayoutAssign[guid];
                }
            }
            return null;
        }

        public void DeleteLayoutList(Guid guid)
        {
            lock (m_lstLayoutAssign)
            {
                if (m_lstLayoutAssign.ContainsKey(guid))
                {
                    m_lstLayoutAssign.Remove(guid);
                }
            }
        }

        /// <summary>
        /// New list of the stored layout tables.
        /// </summary>
        public IList<LayoutTable> GetAllLayoutList()
        {
            IList<LayoutTable> newTableList = null;
            lock (m_lstLayoutAssign)
            {
                newTableList = m_lstLayoutAssign.Values.ToList();
            }
            return newTableList;
        }
        #endregion

        #region [Bookmark]
        /// <summary>
        /// Removes any bookmark with the same Uuid and m_nBookmarkID, then appends the new one, so
        /// an updated bookmark moves to the end of the list.
        /// </summary>
        public void UpdateBookmark(Bookmark bookmark)
        {
            DeleteBookmark(bookmark);
            m_lstBookmark.Add(bookmark);
        }
        #endregion

        #region [VideoProfile]
        /// <summary>
        /// Returns the stored dictionary itself, or null when none is stored; callers that change
        /// it change the stored profiles.
        /// </summary>
        public Dictionary<uint, VideoProfileInfo> GetVideoProfile(Guid uuid)
        {
            Dictionary<uint, VideoProfileInfo> VPList;

            if (!m_lstVideoProfile.TryGetValue(uuid, out VPList))
                return null;

            return VPList;
        }

        /// <summary>
        /// Replaces the camera's whole profile map; deleting first keeps Dictionary.Add from
        /// throwing on an existing key.
        /// </summary>
        public void UpdateVideoProfile(Guid uuid, Dictionary<uint, VideoProfileInfo> vpList)
        {
            DeleteVideoProfile(uuid);
            m_lstVideoProfile.Add(uuid, vpList);
        }

        public void DeleteVideoProfile(Guid uuid)
        {
            m_lstVideoProfile.Remove(uuid);
        }
        #endregion

        #region [HW Makeup]
        /// <summary>
        /// Null input leaves the stored list unchanged; otherwise the reference is replaced, not
        /// merged.
        /// </summary>
        public void UpdateDiskInfoList(DiskInfoList diskInfoList)
        {
            if (diskInfoList == null)
                return;

            // 1. 기존 데이터를 유지해야할 이유가 없음. 갱신된 정보를 무시해야할 이유가 없음.
            m_diskInfoList = diskInfoList;
        }

        /// <summary>
        /// Null input is ignored; otherwise the stored reference is replaced.
        /// </summary>
        public void UpdateDriveGroupInfo(DriveGroupInfo driveGroupInfo)
        {
            if (driveGroupInfo == null)
                return;

            // 1. 기존 데이터를 유지하지 않아야 함. 새로 수신된 값을 당연히 반영받아야 함.
            m_driveGroupInfo = driveGroupInfo;
        }
        #endregion

        #region [About Bookmark]
        /// <summary>
        /// Removes the first stored bookmark matching both Uuid and m_nBookmarkID; no match changes
        /// nothing.
        /// </summary>
        public void DeleteBookmark(Bookmark bookmark)
        {
            Bookmark deleteItem = m_lstBookmark.Find(item => (item.Uuid == bookmark.Uuid && item.m_nBookmarkID == bookmark.m_nBookmarkID));
            if (deleteItem != null)
            {
                m_lstBookmark.Remove(deleteItem);
            }
        }

        /// <summary>
        /// Returns copies made by Copy, so callers can change them without touching the stored
        /// bookmarks.
        /// </summary>
        public List<Bookmark> GetAllBookmark()
        {
            List<Bookmark> newList = new List<Bookmark>();
            foreach (Bookmark bookmark in m_lstBookmark)
            {
                newList.Add(bookmark.Copy()); ;
            }
            return newList;
        }

        /// <summary>
        /// Returns a new list that holds the stored bookmark objects themselves for that camera.
        /// </summary>
        public List<Bookmark> GetBookmarkByCameraUuid(Guid cameraUuid)
        {
            return m_lstBookmark.FindAll(item => (item.Uuid == cameraUuid));
        }
        #endregion

        #region [About Created Table]
        public MODEL_TYPE ModelType { get; set; }
        #endregion

        #region [About Federation]
        /// <summary>
        /// Walks up from the unit itself to the first BaseComponent that is not a Recorder. Reports
        /// whether its SystemUuid differs from DEF_VALUE.LOCAL_SYSTEM_GUID, and false when the
        /// chain ends without one.
        /// </summary>
        public bool CheckFederatedUnit(BaseUnit unit, ref Guid mgmt_uuid)
        {
            UnitNode node = GetChannelNode(unit.Uuid);
            while (node != null)
            {
                if (node.m_Unit is BaseComponent && !(node.m_Unit is Recorder))
                {
                    if (((BaseComponent)node.m_Unit).SystemUuid != DEF_VALUE.LOCAL_SYSTEM_GUID)
                        return true;

                    return false;
                }

                node = GetChannelNode(node.m_Unit.ParentUuid);
            }

            return false;
        }

        /// <summary>
        /// Among FEDERATION_SITE configs, an empty uuid selects the first one whose ParentUuid is
        /// empty, and any other uuid selects by Uuid. Null when none matches.
        /// </summary>
        public BaseConfig GetFederationUnit(Guid uuid)
        {
            List<BaseConfig> configs = GetConfigList(CONFIGURATION_TYPE.FEDERATION_SITE);
            BaseConfig config = null;

            if (configs != null)
            {
                if (uuid == Guid.Empty)
                {
                    config = (FederationSiteInfo)configs.Find(v => (v.ParentUuid == uuid));
                }
                else
                {
                    config = (FederationSiteInfo)configs.Find(v => (v.Uuid == uuid));
                }
                
            }

            return config;
        }

        /// <summary>
        /// Counts configs of exact type FederationSiteInfo. Example: only the default entry gives a
        /// count of 1 and false; one more site gives 2 and true.
        /// </summary>
        public bool IsFederated()
        {
            List<BaseConfig> configs = null;

            try
            {
                lock (m_lstConfig)
                {
                    configs = (from kv in m_lstConfig
                                 where (kv.Value.m_Config.GetType() == typeof(FederationSiteInfo))
                                 select kv.Value.m_Config).ToList();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetAllConfigList() : {0}", ex.Message));
                return false;
            }

            if (configs.Count > 1)      // default 생성물 포함으로 1개 초과시 true 반환
                return true;

            return false;
        }
        #endregion
        /// <summary>
        /// Resolves userName to its user group, takes that group's site table, and checks that uuid
        /// is among the Uuids it lists for channelType. False when the table is missing.
        /// </summary>
        public bool IsAssign(string userName, CHANNEL_TYPE channelType, Guid uuid)
        {
            List<Guid> assinged = GetChannellUuidList(userName, channelType);
            if (assinged != null && assinged.Contains(uuid))
                return true;

            return false;
        }

        /// <summary>
        /// True only when every Uuid is assigned; an empty list gives true as long as the site
        /// table exists.
        /// </summary>
        public bool IsAssign(string userName, CHANNEL_TYPE channelType, List<Guid> uuidList)
        {
            List<Guid> assinged = GetChannellUuidList(userName, channelType);
            if (assinged != null)
            {
                foreach (var uuid in uuidList)
                {
                    if (!assinged.Contains(uuid))
                        return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same as the Uuid-list overload, using each unit's Uuid.
        /// </summary>
        public bool IsAssign(string userName, CHANNEL_TYPE channelType, List<BaseUnit> unitList)
        {
            List<Guid> assinged = GetChannellUuidList(userName, channelType);
            if (assinged != null)
            {
                foreach (var unit in unitList)
                {
                    if (!assinged.Contains(unit.Uuid))
                        return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Site tables are keyed by user-group Uuid; null when the group has no table.
        /// </summary>
        private List<Guid> GetChannellUuidList(UserGroup userGroup, CHANNEL_TYPE channelType)
        {
            SiteTable siteTable = GetSiteTable(userGroup.Uuid);
            if (siteTable == null)
                return null;

            return siteTable.GetChannelUuidList(channelType);
        }

        private List<Guid> GetChannellUuidList(string userName, CHANNEL_TYPE channelType)
        {
            UserGroup userGroup = FindUserGroup(userName);
            if (userGroup == null)
                return null;

            return GetChannellUuidList(userGroup, channelType);
        }

        /// <summary>
        /// Turns the assigned Uuids into stored units, dropping any that are not stored or whose
        /// ChannelType differs, then sorts by Number. An unknown table gives an empty list, not
        /// null.
        /// </summary>
        public List<BaseUnit> GetAssignedChannel(UserGroup userGroup, CHANNEL_TYPE channelType)
        {
            List<BaseUnit> result = new List<BaseUnit>();
            List<Guid> assinged = GetChannellUuidList(userGroup, channelType);

            if (assinged != null)
            {
                foreach (Guid uuid in assinged)
                {
                    BaseUnit unit = GetChannel(uuid);
                    if (unit != null)
                    {
                        if (unit.ChannelType == channelType)
                            result.Add(unit);
                    }
                }
            }

            // List.Sort is not stable, so units with equal Number may come out in either order.
            result.Sort(ChannelSort);
            return result;
        }

        /// <summary>
        /// Same as the UserGroup overload, after resolving the group from userName.
        /// </summary>
        public List<BaseUnit> GetAssignedChannel(string userName, CHANNEL_TYPE channelType)
        {
            List<BaseUnit> result = new List<BaseUnit>();
            List<Guid> assinged = GetChannellUuidList(userName, channelType);

            if (assinged != null)
            {
                foreach (Guid uuid in assinged)
                {
                    BaseUnit unit = GetChannel(uuid);
                    if (unit != null)
                    {
                        if (unit.ChannelType == channelType)
                            result.Add(unit);
                    }
                }
            }

            result.Sort(ChannelSort);
            return result;
        }

        #region LPR Modify
        public bool IsAnprLicensed { get; set; }
        #endregion

        /// <summary>
        /// Ascending by Number, returning -1, 1 or 0. Example: Numbers 5 and 2 give 1, so the unit
        /// numbered 2 sorts first.
        /// </summary>
        public static int ChannelSort(BaseUnit x, BaseUnit y)
        {
            if (x.Number < y.Number)
            {
                return -1;
            }
            else if (x.Number > y.Number)
            {
                return 1;
            }

            return 0;
        }
        #region [MediaServer line: device sub channels, RTSP session keys, change listeners]
        /// <summary>
        /// Kinds passed to change listeners; UpdateChannel produces NONE, CAMERA, SENSOR or RELAY.
        /// </summary>
        public enum CHANGED_OBJECT_TYPE
        {
            NONE = 0x00000000,
            CAMERA = 0x00000100,
            PROFILE = 0x00000101,
            SENSOR = 0x00000200,
            RELAY = 0x00000300
        }
        /// <summary>
        /// Keys in insertion order; AddRtspSessionKey keeps them unique.
        /// </summary>
        private List<uint> m_rtspSessionKeyList = new List<uint>();

        /// <summary>
        /// Counts units below uuid, excluding it, that lack LICENSE_DEACTIVATE. cameraCount is the
        /// number of distinct m_strDeviceID values among them, whatever their types;
        /// cameraChannelCount is the number of CAMERA units. Example: device A with two cameras and
        /// a sensor plus device B with one camera gives 2 and 3. Both stay 0 for an empty or
        /// unknown Uuid.
        /// </summary>
        public void GetLicenseActivatedSubChannelCount(Guid uuid, out int cameraCount, out int cameraChannelCount)
        {
            cameraCount = 0;
            cameraChannelCount = 0;

            if (uuid == Guid.Empty)
                return;

            lock (this.m_lstChannel)
            {
                UnitNode node = GetChannelNode(uuid);

                if (node != null)
                {
                    var devGrp = GetSubChannelsAsTree(node)
                        .Where(unit => unit.Uuid != uuid 
                        && !unit.Capability.HasFlag(ENTITY_CAPABILITY.LICENSE_DEACTIVATE))
                        .GroupBy(unit => unit.m_strDeviceID).ToList();

                    if (devGrp != null)
                    {
                        foreach (var grpItem in devGrp)
                        {
                            var items = grpItem.GetEnumerator();
                            // Each group counts once as a device before its members are looked at,
                            // so a group holding only sensors still adds to cameraCount.
                            ++cameraCount;
                            while (items.MoveNext())
                            {
                                //Set Channel Count
                                if(items.Current.ChannelType == CHANNEL_TYPE.CAMERA)
                                    ++cameraChannelCount;
                            }
                        }
                    }
                }
            }
        } //public void GetLicenseActivatedSubChannelCount(Guid uuid, out int cameraCount, out int cameraChannelCount)

        /**
         * @remarks     A하위에서 B해당 Device의 채널들만 가져온다.
         * @param[in]   parentUuid : UUID of device('RECORDER_TYPE.RECORDING_SERVER and RECORDER_TYPE.EDGE')
         * @param[in]   deviceID   : ID of device
         * @param[in]   channelType : 가져올 채널 타입(Default : CHANNEL_TYPE.ALL)
         */
        public List<BaseUnit> GetSubChannelsByDeviceID(Guid parentUuid, string deviceID, CHANNEL_TYPE channelType = CHANNEL_TYPE.ALL, bool sortByCameraChannelNumber = false)
        {
            // Returns null for an empty parent, an unknown one, or one that is not a
            // RECORDER_SERVER unit; that unit is then cast to Recorder.
            if (parentUuid == Guid.Empty)
                return null;

            var parentUnit = GetChannel(parentUuid);

            if (parentUnit == null || parentUnit.ChannelType != CHANNEL_TYPE.RECORDER_SERVER)
                return null;

            List<BaseUnit> lstChannel = new List<BaseUnit>();

            // deviceID가 유니크하지않다. 고로, 'recordingServerUuid'하위에서만 찾는다.
            if (((Recorder)parentUnit).RecorderType == RECORDER_TYPE.RECORDING_SERVER)
            {
                // Under a RECORDING_SERVER, device IDs are matched within its subtree only. A unit
                // passes the type test when every bit of its ChannelType is also set in
                // channelType.
                lock (this.m_lstChannel)
                {
                    UnitNode node = GetChannelNode(parentUuid);
                    if (node != null)
                    {
                        lstChannel = GetSubChannelsAsTree(node)
                        .Where(unit => unit.m_strDeviceID == deviceID && unit.Uuid != parentUuid
                        && (unit.ChannelType & channelType) == unit.ChannelType)
                        .ToList();
                    }
                }
            }
            else
            {
                //Device의 경우 Device이하 or 자기 자신 Device가 UNIT의 Parent일 경우의 채널들
                GetSubChannels(parentUuid, ref lstChannel);

                // For other recorder types the whole subtree is returned after the type filter;
                // deviceID is not consulted on this path.
                lstChannel = lstChannel.FindAll(obj => obj.Uuid != parentUuid && (obj.ChannelType & channelType) == obj.ChannelType);
            }

            // Sorting by ChannelIndex applies only when channelType is exactly CAMERA, and every
            // unit in the list must then be a CameraEx or the cast throws.
            if(sortByCameraChannelNumber && channelType == CHANNEL_TYPE.CAMERA)
            {
                lstChannel.Sort(delegate (BaseUnit x, BaseUnit y)
                {
                    if (((CameraEx)x).ChannelIndex > ((CameraEx)y).ChannelIndex)
                        return 1;
                    else if (((CameraEx)x).ChannelIndex < ((CameraEx)y).ChannelIndex)
                        return -1;
                    else
                        return 0;
                });
            }

            return lstChannel;
        } //public List<BaseUnit> GetSubChannelsByDeviceID(Guid parentUuid, string deviceID, CHANNEL_TYPE channelType = CHANNEL_TYPE.ALL, bool sortByCameraChannelNumber = false)

        /**
         * @remarks     하위 채널을 deviceID 별로 구분하여 가져온다.
         * @warning     주의! UUID를 해당 리스트에 포함시키지 않는다.
         */
        public void GetSubChannels(Guid uuid, ref Dictionary<string, List<BaseUnit>> channelInfoList, out int channelCount, CHANNEL_TYPE channelType = CHANNEL_TYPE.ALL)
        {
            // Groups descendants of uuid by m_strDeviceID into channelInfoList and sets
            // channelCount to the total units placed. Here channelType filters by equality, with
            // ALL keeping every type. Dictionary.Add is used, so the caller's dictionary must not
            // already hold any of these device IDs. Afterwards the ref parameter points to a new
            // dictionary filled in ascending device ID order; the dictionary passed in has also
            // received the groups.
            channelCount = 0;
            if (uuid == Guid.Empty)
                return;

            lock (this.m_lstChannel)
            {
                UnitNode node = GetChannelNode(uuid);
                if (node != null)
                {
                    var devGrp = GetSubChannelsAsTree(node)
                        .Where(unit => unit.Uuid != uuid && (channelType == CHANNEL_TYPE.ALL ? true : unit.ChannelType == channelType))
                        .GroupBy(unit => unit.m_strDeviceID).ToList();

                    if (devGrp != null)
                    {
                       foreach(var grp in devGrp)
                       {
                            var items = grp.GetEnumerator();
                            //대표가되는 유닛을 추가
                            List<BaseUnit> tmpUnitList = new List<BaseUnit>();
                            while (items.MoveNext())
                            {
                                 tmpUnitList.Add(items.Current);
                            }
                            channelInfoList.Add(grp.Key, tmpUnitList);
                            channelCount += tmpUnitList.Count;
                       }
                        var order = channelInfoList.OrderBy(channelInfo => channelInfo.Key);
                        channelInfoList = order.ToDictionary(pair => pair.Key, pair => pair.Value);
                    }
                }
            }
        } //public void GetSubChannels(Guid uuid, ref Dictionary<string, List<BaseUnit>> channelInfoList, out int channelCount, CHANNEL_TYPE channelType = CHANNEL_TYPE.ALL)

        /**-----------------------------------------------------------------
         *  RTSP
         * -----------------------------------------------------------------*/
        /** @remarks      Add the SessionKey to prevent them from dupulicate.
         *  @param[in]    rtspSessionKey: rtsp session key value
         *  @return       Add key value : true , Already exist key value : false
         */
        public bool AddRtspSessionKey( uint sessionKey)
        {
            // Returns false and adds nothing when the key is already present; otherwise appends it
            // and returns true.
            if (m_rtspSessionKeyList.Contains(sessionKey))
            {
                return false;
            }
            else
            {
                m_rtspSessionKeyList.Add(sessionKey);
                return true;
            }  
        } //public bool AddRtspSessionKey(uint sessionKey)

        /** @remarks      Delete the SessionKey from the session key List.
         *  @param[in]    rtspSessionKey: rtsp session key value
         *  @return       Session key of the Remove Value : true , there is no deleted key : false 
         */
        public bool DeleteRtspSessionKey( uint rtspSessionKey)
        {
            // True when the key was present and has been removed.
            return m_rtspSessionKeyList.Remove(rtspSessionKey);
        } //public bool DeleteRtspSessionKey(uint rtspSessionKey)

        /** @remarks      Get the all SessionKey from the session key List
         *  @return       All the Session Key
         */
        public List<uint> GetAllRtspSessionKey()
        {
            // Returns a copy, so changes to it do not affect the stored keys.
            return new List<uint>(m_rtspSessionKeyList);
        } //public List<uint> GetAllRtspSessionKey()

        #region Design Pattern - Observer
        // Observer
        private static event Action<Guid, CHANGED_OBJECT_TYPE, object> _objectChangedEventHandler = null;

        /// <summary>
        /// The event is static, so listeners registered here hear changes from every DataCenter
        /// instance; null callbacks are ignored.
        /// </summary>
        public static void addObjectChangedEventHandler(Action<Guid, CHANGED_OBJECT_TYPE, object> callback)
        {
            if (callback != null)
            {
                _objectChangedEventHandler += callback;
            }
        }

        /// <summary>
        /// Removing a callback that was never added leaves the event unchanged.
        /// </summary>
        public static void removeObjectChangedEventHandler(Action<Guid, CHANGED_OBJECT_TYPE, object> callback)
        {
            if (callback != null)
            {
                _objectChangedEventHandler -= callback;
            }
        }

        /// <summary>
        /// async void: the caller resumes at the await while the handlers run on a thread-pool
        /// task, and exceptions from them are traced there instead of reaching the caller. An
        /// exception in one handler skips the handlers after it. An empty uuid raises nothing.
        /// Handlers receive the live object, not a copy, and may run after further changes.
        /// </summary>
        public static async void ObjectChangedEvent(Guid uuid, CHANGED_OBJECT_TYPE type, object changedObject)
        {
            if (uuid == Guid.Empty)
                return;

            await Task.Run(() =>
            {
                try
                {
                    if (_objectChangedEventHandler != null)
                    {
                        _objectChangedEventHandler(uuid, type, changedObject);
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.ObjectChangedEvent(uuid({0})) : {1}",
                        uuid.ToString(),
                        ex.Message));
                }
            });
        }
        #endregion
        #endregion
    }
}
