/*
 * Keeps an in-memory registry of collected units (channels) and configuration objects, each
 * indexed by Guid in a sorted list and linked into parent/child trees through node objects. Adding
 * an entry that already exists either updates it in place (same type) or deletes and rebuilds it
 * (different type), and the new node is hooked under its parent; units whose parent has not
 * arrived yet are parked in a pending map keyed by the parent's Guid and attached once that parent
 * is added. Queries walk these trees depth-first to collect descendants, group them by device ID
 * or count licensed devices. Channel and config access takes the lock of the matching list, and
 * relies on lock reentrancy because the public methods call each other while holding it. Channel
 * updates are broadcast to static subscribers on a thread-pool task, and a separate list tracks
 * RTSP session keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using RENSATO.SSM.DataCenter.Channels;
using CameraEx = RENSATO.SSM.MediaServer.Library.DataCenter.CameraEx;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    /// <summary>
    ///  수집된 데이터를 저장하는 구조체
    /// </summary>
    public class DataCenter : IDisposable
    {
        /// <summary>
        /// Tree node for one unit; m_lstChild holds the nodes whose unit named this unit as parent,
        /// so subtree walks follow these lists rather than scanning ParentUuid values.
        /// </summary>
        public class UnitNode
        {
            public Unit m_Unit;
            public List<UnitNode> m_lstChild;

            public UnitNode(Unit unit)
            {
                m_Unit = unit;
                m_lstChild = new List<UnitNode>();
            }
        }

        /// <summary>
        /// Config counterpart of UnitNode; children are linked when either the child or its parent
        /// is added, as done in AddConfig.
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

        /// <summary>
        /// Kind of object passed to change subscribers; UpdateChannel maps the CAMERA, SENSOR and
        /// RELAY channel types to these values and sends NONE for every other channel type.
        /// </summary>
        public enum CHANGED_OBJECT_TYPE
        {
            NONE = 0x00000000,
            CAMERA = 0x00000100,
            PROFILE = 0x00000101,
            SENSOR = 0x00000200,
            RELAY = 0x00000300
        }

        private static readonly Log log = Logs.GET(typeof(DataCenter));

        /// <summary>
        /// Holds the keyless SystemInfo config, set through SysInfo or by AddConfig/UpdateConfig
        /// when a config arrives with an empty Uuid.
        /// </summary>
        protected SystemInfo m_SystemInfo = null;
        /// <summary>
        /// Every known unit by its own Uuid, including units whose parent is still missing; the
        /// tree links live in the nodes, and this list is also the lock object for every channel
        /// operation.
        /// </summary>
        protected SortedList<Guid, UnitNode> m_lstChannel = new SortedList<Guid, UnitNode>();
        /// <summary>
        /// Every config with a non-empty Uuid; also the lock object for config operations.
        /// </summary>
        protected SortedList<Guid, ConfigNode> m_lstConfig = new SortedList<Guid, ConfigNode>();

        // Domain이나 Recorder보다 먼저 Unit 또는 Device가 Post된 경우에 대한 예외처리
        protected Dictionary<Guid, List<UnitNode>> m_dicMissingParentUnitNode = new
            Dictionary<Guid, List<UnitNode>>();
        //RTSP     
        private Random m_randomGenerater = new Random();
        /// <summary>
        /// Accessed without any lock, so callers on several threads must coordinate among
        /// themselves.
        /// </summary>
        private List<uint> m_rtspSessionKeyList = new List<uint>();

        /// <summary>
        /// Protected, so instances come only from derived classes.
        /// </summary>
        protected DataCenter()
        {
        }

        /// <summary>
        /// Empties both lists when the object is collected without an explicit Dispose.
        /// </summary>
        ~DataCenter()
        {
            Clear();
        }

        public virtual void Dispose()
        {
            Clear();
        }

        /// <summary>
        /// Drops every change subscriber and empties both lists; the pending-parent map, SystemInfo
        /// and RTSP keys are left untouched.
        /// </summary>
        public virtual void Clear()
        {
            // The event is static, so this removes subscribers registered through every DataCenter
            // instance, not only this one.
            _objectChangedEventHandler = null;
            lock (m_lstChannel)
            {
                m_lstChannel.Clear();
            }

            lock (m_lstConfig)
            {
                m_lstConfig.Clear();
            }
        }

        public static void GetValidAddress(NetworkInfo netInfo, out string validAddress, out ushort validPort)
        {
            // Defaults that the checks at the end treat as not found.
            validAddress = "0.0.0.0";
            validPort = 0;

            string tcpAddress = netInfo.GetAddress(ADDRESS_TYPE.TCP);
            string httpAddress = netInfo.GetAddress(ADDRESS_TYPE.HTTP);
            ushort tcpPort = netInfo.GetPort(ADDRESS_TYPE.TCP);
            ushort httpPort = netInfo.GetPort(ADDRESS_TYPE.HTTP);
            ushort httpsPort = netInfo.GetPort(ADDRESS_TYPE.HTTPS);
            // DDNS connections take the TCP address and port as they are, even when empty or zero.
            if (netInfo.m_nConnectType == CONNECT_TYPE.DALBEREX_DDNS)
            {
                validAddress = tcpAddress;
                validPort = tcpPort;
            }
            else
            {
                // The port is forced to 0 for RTSP URLs, which still triggers the invalid-port log
                // below.
                if (netInfo.m_nConnectType == CONNECT_TYPE.RTSP_URL)
                {
                    validAddress = httpAddress;
                    validPort = 0;
                }
                else if (netInfo.m_nConnectType == CONNECT_TYPE.URL)
                {
                    // URL connections use the HTTP pair only when an HTTP address exists;
                    // otherwise the defaults remain.
                    if (!string.IsNullOrEmpty(httpAddress))
                    {
                        validAddress = httpAddress;
                        validPort = httpPort;
                    }
                }
                else
                {
                    // Every remaining connect type goes through the TCP address; without one, both
                    // outputs stay at their defaults.
                    if (!string.IsNullOrEmpty(tcpAddress))
                    {
                        validAddress = tcpAddress;

                        // SSL connections switch to the HTTPS port while keeping the TCP address.
                        if (netInfo.m_nConnectType == CONNECT_TYPE.IP_SSL
                            || netInfo.m_nConnectType == CONNECT_TYPE.URL_SSL)
                        {
                            validPort = httpsPort;
                        }
                        else
                        {
                            // SUNAPI and ONVIF devices use the HTTP port with the TCP address;
                            // other protocols use the TCP port. Example: an ONVIF device with TCP
                            // port 4520 and HTTP port 80 on a plain connection yields the TCP
                            // address with port 80.
                            if (netInfo.m_nDevProtocolType == DEVICE_PROTOCOL_TYPE.SUNAPI
                                || netInfo.m_nDevProtocolType == DEVICE_PROTOCOL_TYPE.ONVIF)
                            {
                                validPort = httpPort;
                            }
                            else
                            {
                                validPort = tcpPort;
                            }
                        }
                    }
                }
            }

            if (validAddress == "0.0.0.0")
            {
                log.errorf("selected invalid address(0.0.0.0) ConnectType({0}) " +
                    "TcpAddress({1}) HttpAddress({2}) " +
                    "TcpPort({3}) HttpPort({4}) HttpsPort({5}) " +
                    "\nStackTrace->{6}",
                    netInfo.m_nConnectType,
                    tcpAddress, httpAddress, tcpPort, httpPort, httpsPort,
                    Environment.StackTrace.ToString()
                    );
            }

            if (validPort == 0)
            {
                log.errorf("invalid port(0) ConnectType({0}) " +
                    "TcpAddress({1}) HttpAddress({2}) " +
                    "TcpPort({3}) HttpPort({4}) HttpsPort({5}) " +
                    "\nStackTrace->{6}",
                    netInfo.m_nConnectType,
                    tcpAddress, httpAddress, tcpPort, httpPort, httpsPort,
                    Environment.StackTrace.ToString()
                    );
            }
        } //public static void GetValidAddress(NetworkInfo netInfo, out string validAddress, out ushort validPort)

        /** @brief       채널 추가
         */
        public virtual void AddChannel(Unit channel)
        {
            // Inserts a unit into the registry and its tree. An existing unit with the same
            // ChannelType is routed to UpdateChannel, while one with a different ChannelType is
            // deleted first and rebuilt as a fresh node. Exceptions are logged and swallowed, so
            // the caller never sees a failure.
            try
            {
                lock (this.m_lstChannel)
                {
                    Unit prevUnit = null;
                    // Same-type re-adds stop here; UpdateChannel normally swaps the Unit on the
                    // existing node, so its child links survive.
                    if ((prevUnit = GetChannel(channel.Uuid)) != null)
                    {
                        if (channel.ChannelType == prevUnit.ChannelType)
                        {
                            UpdateChannel(channel);
                            return;
                        }
                        else
                        {
                            // The new node built below starts with no children except those parked
                            // in the pending map under this Uuid; the old node's child list is not
                            // carried over.
                            DeleteChannel(channel.Uuid); // 부모가 삭제된 채널은 바로 지울 수 없다.
                        }
                    }

                    UnitNode node = new UnitNode(channel);
                    // The parent is looked up in the map, so a parent that is not registered yet,
                    // or was deleted, sends the node to the pending map.
                    UnitNode parentNode = GetChannelNode(channel.ParentUuid);

                    if (parentNode != null)
                    {
                        parentNode.m_lstChild.Add(node);
                    }
                    else
                    {
                        // Example: a camera with parent R arriving before R is stored under key R;
                        // it is still added to m_lstChannel below, so it can be found by Uuid
                        // before it shows up in R's subtree.
                        if (!this.m_dicMissingParentUnitNode.ContainsKey(channel.ParentUuid))
                        {
                            this.m_dicMissingParentUnitNode.Add(channel.ParentUuid, new List<UnitNode>());
                        }
                        this.m_dicMissingParentUnitNode[channel.ParentUuid].Add(node);
                    }

                    // Domain이나 Recorder를 Unit보다 늦게 Post될 때
                    if (this.m_dicMissingParentUnitNode.ContainsKey(channel.Uuid))
                    {
                        // This unit is the parent others were waiting for: adopt every parked
                        // node, skipping any already in the child list, then drop the map entry so
                        // the nodes are not adopted twice.
                        foreach (UnitNode missingParentUnitNode in this.m_dicMissingParentUnitNode[channel.Uuid])
                        {
                            // child에 자식 개체를 달아준다.
                            bool bFound = node.m_lstChild.Exists(delegate (UnitNode child)
                            {
                                return child.m_Unit.Uuid == missingParentUnitNode.m_Unit.Uuid;
                            });
                            if (!bFound)
                            {
                                node.m_lstChild.Add(missingParentUnitNode);
                            }
                        }
                        // 누락 된 리스트에서 자식 개체를 삭제 한다.
                        this.m_dicMissingParentUnitNode.Remove(channel.Uuid);
                    }

                    // 채널 목록에 추가
                    this.m_lstChannel.Add(channel.Uuid, node);

                    // Domain이면 Config 레코드를 생성
                    if (channel is Domain)
                    {
                        // A Domain gets a config record keyed by its own Uuid, with an empty
                        // parent and type NONE; an existing record is kept as is.
                        BaseConfig config = GetConfig(channel.Uuid);
                        if (config == null)
                        {
                            config = new BaseConfig(channel.Uuid, Guid.Empty, CONFIGURATION_TYPE.NONE);
                            AddConfig(config);
                        }
                    }
                }
            }
            catch (Exception e)
            {

                log.error(string.Format("[EXCEPTION] DataCenter.AddChannel(uuid({0})) : {1}",
                    channel.Uuid.ToString(), e.Message));
            }
        } //public virtual void AddChannel(Unit channel)

        /** @brief       채널들 추가
         */
        public void AddChannels(List<Unit> lstChannel)
        {
            // Holds the channel lock across the whole batch so other locking readers see it
            // applied as one step; the nested locks in AddChannel re-enter the same monitor on
            // this thread.
            lock (this.m_lstChannel)
            {
                for (int i = 0; i < lstChannel.Count; ++i)
                {
                    Unit channel = lstChannel[i];
                    AddChannel(channel);
                }
            }
        } //public void AddChannels(List<Unit> lstChannel)

        /// <summary>
        /// Replaces the stored unit for channel.Uuid, adding it if unknown or rebuilding it if the
        /// runtime type or TypeName changed, then notifies subscribers with the new object and a
        /// type derived from its ChannelType.
        /// </summary>
        public void UpdateChannel(Unit channel)
        {
            if (channel == null)
                return;

            try
            {
                lock (this.m_lstChannel)
                {
                    UnitNode node = GetChannelNode(channel.Uuid);
                    bool needtoAddObject = false;
                    // Unknown Uuid: AddChannel creates the node, and it does not call back here
                    // because it finds no previous unit.
                    if (node == null)
                    {
                        AddChannel(channel);
                        needtoAddObject = true;
                    }
                    else if (node.m_Unit.GetType() != channel.GetType() || node.m_Unit.TypeName != channel.TypeName)
                    {
                        //수신 받은 데이터의 타입이 현재 가지고 있는 DataCenter의 타입이 다르면 지우고 다시생성
                        log.warnf("NewObject[Uuid({0}) ParentUuid({1})] is not matching type, Replace Object. old type({2}) new type({3}) " +
                            "stackTrace =>\n{4}",
                            channel.Uuid, channel.ParentUuid, node.m_Unit.GetType().ToString(), channel.GetType().ToString(),
                            Environment.StackTrace.ToString());
                        // Rebuild through delete then add; the same-ChannelType shortcut in
                        // AddChannel is not taken because the old entry is already gone.
                        DeleteChannel(channel.Uuid);
                        AddChannel(channel);
                        needtoAddObject = true;
                    }
                    if (!needtoAddObject)
                    {
                        // In-place swap keeps the node, its parent link and its children; callers
                        // holding the previous Unit keep the previous object.
                        node.m_Unit = channel;
                    }

                    // Channel types other than camera, sensor and relay are still announced, with
                    // NONE as their type.
                    CHANGED_OBJECT_TYPE messageType = CHANGED_OBJECT_TYPE.NONE;
                    switch (channel.ChannelType)
                    {
                        case CHANNEL_TYPE.CAMERA:
                            messageType = CHANGED_OBJECT_TYPE.CAMERA;
                            break;
                        case CHANNEL_TYPE.SENSOR:
                            messageType = CHANGED_OBJECT_TYPE.SENSOR;
                            break;
                        case CHANNEL_TYPE.RELAY:
                            messageType = CHANGED_OBJECT_TYPE.RELAY;
                            break;
                    }
                    // Fired while the channel lock is held, but the handlers run on a thread-pool
                    // task, so they do not execute under this lock.
                    ObjectChangedEvent(channel.Uuid, messageType, channel);
                }
            }
            catch (Exception e)
            {

                log.error(string.Format("[EXCEPTION] DataCenter.UpdateChannel(uuid({0})) : {1}",
                    channel.Uuid.ToString(), e.Message));
            }
        } //public void UpdateChannel(Unit channel)

        /** @brief       채널 삭제
         *  @warning     하위 채널까지 지우지 않는다.
         */
        public virtual void DeleteChannel(Guid uuid)
        {
            // Removes one unit: detaches its node from the parent's child list, or from the
            // pending list if its parent never arrived, and drops it from the map. Its descendants
            // stay in m_lstChannel with their ParentUuid, but no tree walk from an ancestor
            // reaches them any more.
            try
            {
                lock (this.m_lstChannel)
                {
                    UnitNode node = GetChannelNode(uuid);
                    if (node == null)
                        return;

                    // The stored unit's ParentUuid decides where the node is looked for, so it
                    // must still name the parent the node was linked under when added.
                    UnitNode parentNode = GetChannelNode(node.m_Unit.ParentUuid);
                    if (parentNode != null)
                        parentNode.m_lstChild.Remove(node);
                    else if (this.m_dicMissingParentUnitNode.ContainsKey(node.m_Unit.ParentUuid))
                        this.m_dicMissingParentUnitNode[node.m_Unit.ParentUuid].Remove(node);

                    this.m_lstChannel.Remove(uuid);

                    // Domain이면 Config 레코드를 삭제
                    if (node.m_Unit is Domain)
                    {
                        // Mirrors AddChannel: the config record created for a Domain is removed
                        // with it.
                        DeleteConfig(uuid);
                    }
                }
            }
            catch (Exception e)
            {
                log.error(string.Format("[EXCEPTION] DataCenter.DeleteChannel(uuid({0})) : {1}",
                    uuid.ToString(), e.Message));
            }
        } //public void DeleteChannel(Guid uuid)

        /// <summary>
        /// Like DeleteChannel, but the deleted unit's children are parked in the pending map under
        /// its Uuid, so adding a unit with that Uuid again reattaches them.
        /// </summary>
        public virtual void DeleteChannelEx(Guid uuid)
        {
            try
            {
                lock (this.m_lstChannel)
                {
                    // The node is fetched before deletion because its child list is still needed
                    // after it leaves the map.
                    UnitNode node = GetChannelNode(uuid);
                    if (node == null)
                        return;

                    DeleteChannel(uuid);

                    foreach (UnitNode childNode in node.m_lstChild)
                    {
                        if (!this.m_dicMissingParentUnitNode.ContainsKey(uuid))
                        {
                            this.m_dicMissingParentUnitNode.Add(uuid, new List<UnitNode>());
                        }
                        this.m_dicMissingParentUnitNode[uuid].Add(childNode);
                    }
                }
            }
            catch (Exception e)
            {
                log.error(string.Format("[EXCEPTION] DataCenter.DeleteChannel(uuid({0})) : {1}",
                    uuid.ToString(), e.Message));
            }
        } //public void DeleteChannelEx(Guid uuid)

        /// <summary>
        /// DeleteChannel behind an existence check; it is virtual, so a derived class can extend
        /// it, and DeleteChannelWithSubChannels calls it for the top unit.
        /// </summary>
        public virtual void DeleteChannelWithEntity(Guid uuid)
        {
            try
            {
                lock (this.m_lstChannel)
                {
                    UnitNode node = GetChannelNode(uuid);
                    if (node == null)
                        return;

                    DeleteChannel(uuid);
                }
            }
            catch (Exception e)
            {
                log.error(string.Format("[EXCEPTION] DataCenter.DeleteChannel(uuid({0})) : {1}",
                    uuid.ToString(), e.Message));
            }
        } //public void DeleteChannelWithEntity(Guid uuid)

        /** @brief       하위 채널과 함께 채널 삭제
         */
        public void DeleteChannelWithSubChannels(Guid uuid)
        {
            // The node is captured first: DeleteChannelWithEntity removes it from the map, and the
            // detached node's child lists are then walked to remove every descendant Uuid.
            lock (this.m_lstChannel)
            {
                UnitNode node = GetChannelNode(uuid);
                if (node == null)
                    return;

                DeleteChannelWithEntity(uuid);
                DeleteSubChannelsAsTree(node);
            }
        } //public void DeleteChannelWithSubChannels(Guid uuid)

        /** @brief       채널 삭제
         *  @warning     하위 채널까지도 지운다.
         */
        protected virtual void DeleteSubChannelsAsTree(UnitNode root)
        {
            // Only map entries are removed, so no child list changes while it is being enumerated;
            // removing the root again after its earlier deletion does nothing on a SortedList.
            lock (this.m_lstChannel)
            {
                foreach (UnitNode node in root.m_lstChild)
                {
                    DeleteSubChannelsAsTree(node);
                }
                this.m_lstChannel.Remove(root.m_Unit.Uuid);
            }
        } //protected void DeleteSubChannelsAsTree(UnitNode root)

        /** @brief       유닛을 데이터센터에서 UnitNode 구조체로 가져오기
         */
        protected UnitNode GetChannelNode(Guid uuid)
        {
            // Returns null for an unknown Uuid; the lock is reentrant, so callers already holding
            // m_lstChannel can use it.
            UnitNode node = null;

            try
            {
                lock (this.m_lstChannel)
                {
                    this.m_lstChannel.TryGetValue(uuid, out node);
                }
            }
            catch (Exception e)
            {
                log.error(string.Format("[EXCEPTION] DataCenter.GetChannelNode(uuid({0})) : {1}",
                    uuid.ToString(), e.Message));
                return null;
            }

            return node;
        } //protected UnitNode GetChannelNode(Guid uuid)

        /// <summary>
        /// Returns the stored Unit reference, so changes the caller makes to it are seen by every
        /// other reader.
        /// </summary>
        public Unit GetChannel(Guid uuid)
        {
            UnitNode node = null;

            try
            {
                lock (this.m_lstChannel)
                {
                    this.m_lstChannel.TryGetValue(uuid, out node);
                }
            }
            catch (Exception e)
            {
                log.error(string.Format("[EXCEPTION] DataCenter.GetChannel(uuid({0})) : {1}",
                    uuid.ToString(), e.Message));
                return null;
            }

            if (node == null)
                return null;

            return node.m_Unit;
        } //public Unit GetChannel(Guid uuid)

        /// <summary>
        /// Guid.Empty here means the unit is unknown.
        /// </summary>
        public Guid GetParentUuid(Guid uuid)
        {
            Unit unit = GetChannel(uuid);
            if (unit != null)
            {
                return unit.ParentUuid;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Filters by exact ChannelType equality, so a combined type value matches only units
        /// stored with that exact value.
        /// </summary>
        public List<Unit> GetChannelList(CHANNEL_TYPE type)
        {
            List<Unit> lstChannel = null;

            try
            {
                lock (this.m_lstChannel)
                {
                    lstChannel = m_lstChannel
                        .Where(kv => kv.Value.m_Unit.ChannelType == type)
                        .Select(kv => kv.Value.m_Unit)
                        .ToList();
                }
            }
            catch (Exception e)
            {
                log.error(string.Format("[EXCEPTION] DataCenter.GetChannel(type({0})) : {1}",
                    type.ToString(), e.Message));
                return null;
            }

            // getall은 레퍼런스 대신 copy를 return한다.
            // foreach로 불러와 사용할 때 list값이 변경되어 exception 발생됨
            return lstChannel;
        } //public List<Unit> GetChannelList(CHANNEL_TYPE type)

        /** @brief       하위 유닛을 지정한 리스트에 복사하여 가져온다.
         *  @warning     주의! UUID를 해당 리스트에 포함시키지 않는다.
         */
        public void GetSubChannels(Guid uuid, ref List<Unit> lstChannel)
        {
            // Appends to the caller's list rather than replacing it, so existing entries remain;
            // an empty or unknown Uuid adds nothing.
            if (uuid == Guid.Empty)
                return;

            lock (this.m_lstChannel)
            {
                UnitNode node = GetChannelNode(uuid);
                if (node != null)
                {
                    List<Unit> lstSubUnit = GetSubChannelsAsTree(node);
                    // The root comes first in the walk; filtering by Uuid drops it, leaving
                    // descendants in depth-first pre-order.
                    lstChannel.AddRange(lstSubUnit.Where(e => e.Uuid != uuid).Select(e => e));
                }
            }
        } //public void GetSubChannels(Guid uuid, ref List<Unit> lstChannel)

        /// <summary>
        /// Counts, among descendants whose capability lacks LICENSE_DEACTIVATE, the distinct device
        /// IDs as cameraCount and the camera-type units as cameraChannelCount. Example: device A
        /// with two cameras and a sensor plus device B with one camera gives 2 and 3; a device ID
        /// held only by sensors still adds one to cameraCount.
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
                    // Units sharing m_strDeviceID count as one device; units with a null ID
                    // together form a single group.
                    var devGrp = GetSubChannelsAsTree(node)
                        .Where(unit => unit.Uuid != uuid 
                        && !unit.Capability.HasFlag(ENTITY_CAPABILITY.LICENSE_DEACTIVATE))
                        .GroupBy(unit => unit.m_strDeviceID).ToList();

                    if (devGrp != null)
                    {
                        foreach (var grpItem in devGrp)
                        {
                            var items = grpItem.GetEnumerator();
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
        public List<Unit> GetSubChannelsByDeviceID(Guid parentUuid, string deviceID, CHANNEL_TYPE channelType = CHANNEL_TYPE.ALL, bool sortByCameraChannelNumber = false)
        {
            // Only RECORDER_SERVER units are accepted as parents; anything else, an empty Uuid or
            // an unknown one returns null rather than an empty list.
            if (parentUuid == Guid.Empty)
                return null;

            var parentUnit = GetChannel(parentUuid);

            if (parentUnit == null || parentUnit.ChannelType != CHANNEL_TYPE.RECORDER_SERVER)
                return null;

            List<Unit> lstChannel = new List<Unit>();

            // deviceID가 유니크하지않다. 고로, 'recordingServerUuid'하위에서만 찾는다.
            if (((Recorder)parentUnit).RecorderType == RECORDER_TYPE.RECORDING_SERVER)
            {
                // A unit passes the type test when every bit of its ChannelType is also set in
                // channelType, so a combined mask selects each type it contains.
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

                // Recorders of any other type return every descendant of the requested types
                // without comparing deviceID at all.
                lstChannel = lstChannel.FindAll(obj => obj.Uuid != parentUuid && (obj.ChannelType & channelType) == obj.ChannelType);
            }

            // Sorting applies only when exactly CAMERA was requested, and then each listed unit
            // must be a CameraEx; units are ordered by ascending ChannelIndex.
            if(sortByCameraChannelNumber && channelType == CHANNEL_TYPE.CAMERA)
            {
                lstChannel.Sort(delegate (Unit x, Unit y)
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
        } //public List<Unit> GetSubChannelsByDeviceID(Guid parentUuid, string deviceID, CHANNEL_TYPE channelType = CHANNEL_TYPE.ALL, bool sortByCameraChannelNumber = false)

        /**
         * @remarks     하위 채널을 deviceID 별로 구분하여 가져온다.
         * @warning     주의! UUID를 해당 리스트에 포함시키지 않는다.
         */
        public void GetSubChannels(Guid uuid, ref Dictionary<string, List<Unit>> channelInfoList, out int channelCount, CHANNEL_TYPE channelType = CHANNEL_TYPE.ALL)
        {
            // Groups descendants by device ID into the caller's dictionary and counts every unit
            // added. ALL takes every type; any other value matches by equality, so combined values
            // match only units with that exact type.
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
                            List<Unit> tmpUnitList = new List<Unit>();
                            while (items.MoveNext())
                            {
                                 tmpUnitList.Add(items.Current);
                            }
                            // Dictionary.Add throws if the caller's dictionary already holds this
                            // device ID, and the exception leaves this method because nothing here
                            // catches it.
                            channelInfoList.Add(grp.Key, tmpUnitList);
                            channelCount += tmpUnitList.Count;
                       }
                        // Rebuilds the dictionary in key order and assigns it through ref, so the
                        // caller's variable ends up pointing at a new dictionary, while the
                        // passed-in instance keeps the unsorted entries.
                        var order = channelInfoList.OrderBy(channelInfo => channelInfo.Key);
                        channelInfoList = order.ToDictionary(pair => pair.Key, pair => pair.Value);
                    }
                }
            }
        } //public void GetSubChannels(Guid uuid, ref Dictionary<string, List<Unit>> channelInfoList, out int channelCount, CHANNEL_TYPE channelType = CHANNEL_TYPE.ALL)

        /** @brief       하위 유닛을 지정한 리스트에 복사하여 가져온다.
         *  @warning     주의! UUID를 해당 리스트에 포함시키지 않는다.
         */
        public void GetSubChannels(Guid uuid, ref List<Unit> lstChannel, CHANNEL_TYPE type)
        {
            GetSubChannels(uuid, ref lstChannel, new List<CHANNEL_TYPE>() { type });
        } //public void GetSubChannels(Guid uuid, ref List<Unit> lstChannel, CHANNEL_TYPE type)

        /// <summary>
        /// Matches each descendant's ChannelType by equality against the given list; an empty list
        /// adds nothing.
        /// </summary>
        public void GetSubChannels(Guid uuid, ref List<Unit> lstChannel, List<CHANNEL_TYPE> types)
        {
            if (uuid == Guid.Empty)
                return;

            lock (this.m_lstChannel)
            {
                UnitNode node = GetChannelNode(uuid);
                if (node != null)
                {
                    List<Unit> lstSubUnit = GetSubChannelsAsTree(node);
                    lstChannel.AddRange(lstSubUnit.Where(e => e.Uuid != uuid && types.Exists(t => t == e.ChannelType)).Select(e => e));
                }
            }
        } //public void GetSubChannels(Guid uuid, ref List<Unit> lstChannel, List<CHANNEL_TYPE> types)

        /// <summary>
        /// Returns the unit followed by its descendants in pre-order, or an empty list when the
        /// Uuid is empty or unknown; never null.
        /// </summary>
        public List<Unit> GetChannelWithSubChannels(Guid uuid)
        {
            List<Unit> lstChannel = new List<Unit>();
            if (uuid == Guid.Empty)
                return lstChannel;

            lock (this.m_lstChannel)
            {
                Unit unit = GetChannel(uuid);
                if (unit == null)
                    return lstChannel;
                lstChannel.Add(unit);
                GetSubChannels(uuid, ref lstChannel);
            }

            return lstChannel;
        }

        /// <summary>
        /// Enumerates the sorted list, so units come out ordered by Guid, not by tree position.
        /// </summary>
        public List<Unit> GetAllChannelList()
        {
            List<Unit> lstChannel = null;

            try
            {
                lock (this.m_lstChannel)
                {
                    lstChannel = m_lstChannel
                        .Select(kv => kv.Value.m_Unit)
                        .ToList();
                }
            }
            catch (Exception e)
            {
                log.error(string.Format("[EXCEPTION] DataCenter.GetAllChannelList: {0}",
                    e.Message));
                return null;
            }

            // getall은 레퍼런스 대신 copy를 return한다.
            // foreach로 불러와 사용할 때 list값이 변경되어 exception 발생됨
            return lstChannel;
        } //public List<Unit> GetAllChannelList()

        /// <summary>
        /// Depth-first pre-order: the root first, then each child's subtree in child-list order;
        /// recursion depth equals tree depth.
        /// </summary>
        protected List<Unit> GetSubChannelsAsTree(UnitNode root)
        {
            List<Unit> lstSubChannels = new List<Unit>();

            lstSubChannels.Add(root.m_Unit);
            foreach (UnitNode node in root.m_lstChild)
            {
                lstSubChannels.AddRange(GetSubChannelsAsTree(node));
            }

            return lstSubChannels;
        }

        /// <summary>
        /// Walks up through ParentUuid starting at the unit itself, so the unit is returned when it
        /// already has parentType. The walk also ends with null when a parent is missing from the
        /// map.
        /// </summary>
        public Unit FindParentChannel(Guid uuid, CHANNEL_TYPE parentType)
        {
            UnitNode node = GetChannelNode(uuid);

            while (node != null)
            {
                // 루트를 도달했는 데도 못찾으면 null
                if (node.m_Unit.Uuid == node.m_Unit.ParentUuid)
                {
                    break;
                }

                if (node.m_Unit.ChannelType == parentType)
                {
                    // 찾았다
                    return node.m_Unit;
                }

                node = GetChannelNode(node.m_Unit.ParentUuid);
            }

            return null;
        } //public Unit FindParentChannel(Guid uuid, CHANNEL_TYPE parentType)

        /***********************************************************************
         *
         * @brief   Config Map
         *
         ***********************************************************************/

        // SystemInfo는 key가 없다. 유일키가 아니다. getter/setter로 처리한다.
        public SystemInfo SysInfo
        {
            get { return m_SystemInfo; }
            set { m_SystemInfo = value; }
        }

        /** @brief       데이터센터에 설정 object추가
         */
        public virtual void AddConfig(BaseConfig config)
        {
            // Adds or replaces a config. An empty Uuid is accepted only for a SystemInfo, which
            // replaces m_SystemInfo without locking; other empty-Uuid configs are logged and
            // dropped. Otherwise the node is linked under an existing parent and adopts stored
            // configs that name it as parent.
            try
            {
                if (config.Uuid == Guid.Empty)
                {
                    //SystemInfo는 key가 없다. 유일키가 아니다.
                    if (config.GetType() != typeof(SystemInfo))
                    {
                        log.error(string.Format("[ERROR] DataCenter.AddConfig(uuid({0})) : Invalid config class({1})",
                            config.Uuid.ToString(), config.GetType().Name));
                        return;
                    }

                    m_SystemInfo = (SystemInfo)config;

                    return;
                }

                lock (this.m_lstConfig)
                {
                    BaseConfig prevConfig = null;
                    // Same ConfigType goes to UpdateConfig, which deletes and re-adds, so the call
                    // re-enters this method once with no previous entry.
                    if ((prevConfig = GetConfig(config.Uuid)) != null)
                    {
                        if (config.ConfigType == prevConfig.ConfigType)
                        {
                            UpdateConfig(config);
                            return;
                        }
                        else
                        {
                            DeleteConfig(config.Uuid);
                        }

                    }

                    ConfigNode node = new ConfigNode(config);
                    // Unlike channels, a config whose parent is missing is not parked anywhere; it
                    // gets linked when the parent arrives and scans for its children below.
                    ConfigNode parenNode = GetConfigNode(config.ParentUuid);
                    if (parenNode != null)
                    {
                        parenNode.m_lstChild.Add(node);
                    }

                    // 자식 Config 다시 연결
                    List<BaseConfig> configChildList = GetConfigsByParentUuid(config.Uuid);
                    // Example: child K with ParentUuid P is stored first and finds no parent; when
                    // P is added, this scan finds K and attaches K's node to P's new node.
                    foreach (BaseConfig child in configChildList)
                    {
                        // 예외 케이스 체크
                        // old Config를 지우지 않고 있다가 부모 Config가 생성되었을 수 있다. 이 경우 아래 코드가 타면 오류 발생.
                        ConfigNode AlreadyAttachedInnodeChild = node.m_lstChild.Find(delegate(ConfigNode obj) { return obj.m_Config.Uuid == child.Uuid; });
                        if (AlreadyAttachedInnodeChild == null)
                        {
                            // The node is fetched from the map again because configChildList holds
                            // configs, not nodes.
                            ConfigNode childNode = GetConfigNode(child.Uuid);
                            node.m_lstChild.Add(childNode);
                        }
                    }

                    // SortedList.Add throws on a duplicate key; the earlier return or delete keeps
                    // this Uuid absent at this point, and any exception is logged by the catch
                    // below.
                    this.m_lstConfig.Add(config.Uuid, node);
                }
            }
            catch (Exception e)
            {
                log.error( string.Format("[EXCEPTION] DataCenter.AddConfig(uuid({0})) : {1}",
                    config.Uuid.ToString(), e.Message));
            }
        } //public virtual void AddConfig(BaseConfig config)

        /// <summary>
        /// Replaces a stored config by deleting its node and adding the new object, so the node
        /// object changes and its children are relinked through the parent scan in AddConfig.
        /// Unknown Uuids are added; a stored config with a different ConfigType is left unchanged.
        /// </summary>
        public virtual void UpdateConfig(BaseConfig config)
        {
            if (config == null)
                return;

            try
            {
                if (config.Uuid == Guid.Empty)
                {
                    //SystemInfo는 key가 없다. 유일키가 아니다.
                    if (config.GetType() != typeof(SystemInfo))
                    {
                        log.error(string.Format("[ERROR] DataCenter.UpdateConfig(uuid({0})) : Invalid config class({1})",
                            config.Uuid.ToString(), config.GetType().Name));
                        return;
                    }

                    m_SystemInfo = (SystemInfo)config;

                    return;
                }

                lock (this.m_lstConfig)
                {
                    ConfigNode node = GetConfigNode(config.Uuid);
                    if (node == null)
                    {
                        AddConfig(config);
                        return;
                    }
                    else
                    {
                        // Property 값을 1개씩 할당하면 코드 노가다가 발생된다.
                        // 그 대신 class 자체를 값을 갱신해버린다.
                        // 외부에서 참조할 때는 DataCenter.GetChannel()를 마다 해야한다.
                        if (node.m_Config.ConfigType == config.ConfigType)
                        {
                            DeleteConfig(config.Uuid);
                            AddConfig(config);
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.error(string.Format("[EXCEPTION] DataCenter.UpdateConfig(uuid({0})) : {1}",
                    config.Uuid.ToString(), e.Message));
            }
        } //public virtual void UpdateConfig(BaseConfig config)

        /// <summary>
        /// Removes one config and detaches it from its parent; its children stay in the map and are
        /// reattached if a config with this Uuid is added again.
        /// </summary>
        public virtual void DeleteConfig(Guid uuid)
        {
            try
            {
                lock (this.m_lstConfig)
                {
                    ConfigNode node = GetConfigNode(uuid);
                    if (node == null)
                        return;

                    ConfigNode parentNode = GetConfigNode(node.m_Config.ParentUuid);
                    if (parentNode != null)
                        parentNode.m_lstChild.Remove(node);

                    this.m_lstConfig.Remove(uuid);
                }
            }
            catch (Exception e)
            {
                log.error(string.Format("[EXCEPTION] DataCenter.DeleteConfig(uuid({0})) : {1}",
                    uuid.ToString(), e.Message));
            }
        } //public void DeleteConfig(Guid uuid)

        public void DeleteConfigWithSubConfigs(Guid uuid)
        {
            lock (this.m_lstConfig)
            {
                ConfigNode node = GetConfigNode(uuid);
                if (node == null)
                    return;

                // Iterates over a copy because each recursive call ends in DeleteConfig, which
                // removes that child from this node's list; enumerating the live list while it
                // changes would throw.
                foreach (ConfigNode child in new List<ConfigNode>(node.m_lstChild))
                {
                    DeleteConfigWithSubConfigs(child.m_Config.Uuid);
                }

                DeleteConfig(uuid);
            }
        } //public void DeleteConfigWithSubConfigs(Guid uuid)

        protected ConfigNode GetConfigNode(Guid uuid)
        {
            ConfigNode node = null;

            try
            {
                lock (this.m_lstConfig)
                {
                    this.m_lstConfig.TryGetValue(uuid, out node);
                }
            }
            catch (Exception e)
            {
                log.error(string.Format("[EXCEPTION] DataCenter.GetConfigNode(uuid({0})) : {1}",
                    uuid.ToString(), e.Message));
                return null;
            }

            return node;
        } //protected ConfigNode GetConfigNode(Guid uuid)

        /// <summary>
        /// Returns the stored object itself; the keyless SystemInfo is not found here and is read
        /// through SysInfo.
        /// </summary>
        public BaseConfig GetConfig(Guid uuid)
        {
            ConfigNode node = null;

            try
            {
                lock (this.m_lstConfig)
                {
                    this.m_lstConfig.TryGetValue(uuid, out node);
                }
            }
            catch (Exception e)
            {
                log.error(string.Format("[EXCEPTION] DataCenter.GetConfig(uuid({0})) : {1}",
                    uuid.ToString(), e.Message));
                return null;
            }

            if (node == null)
                return null;

            return node.m_Config;
        }

        /// <summary>
        /// Linear scan over all configs, used by AddConfig to find children that arrived before
        /// their parent; returns a new list, empty when none match.
        /// </summary>
        public List<BaseConfig> GetConfigsByParentUuid(Guid parent_uuid)
        {
            List<BaseConfig> lstConfig = null;

            lock (this.m_lstConfig)
            {
                lstConfig = m_lstConfig
                    .Where(kv => kv.Value.m_Config.ParentUuid == parent_uuid)
                    .Select(kv => kv.Value.m_Config)
                    .ToList();
            }

            return lstConfig;
        }

        /**-----------------------------------------------------------------
         *  RTSP
         * -----------------------------------------------------------------*/
        /** @remarks      Add the SessionKey to prevent them from dupulicate.
         *  @param[in]    rtspSessionKey: rtsp session key value
         *  @return       Add key value : true , Already exist key value : false
         */
        public bool AddRtspSessionKey( uint sessionKey)
        {
            // Returns false for a key already listed so the caller knows it is taken; the lookup
            // scans the list linearly.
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
            // True only when the key was present; removes one occurrence, and AddRtspSessionKey
            // keeps at most one of each.
            return m_rtspSessionKeyList.Remove(rtspSessionKey);
        } //public bool DeleteRtspSessionKey(uint rtspSessionKey)

        /** @remarks      Get the all SessionKey from the session key List
         *  @return       All the Session Key
         */
        public List<uint> GetAllRtspSessionKey()
        {
            // A snapshot copy, so later adds or removes do not show up in the returned list.
            return new List<uint>(m_rtspSessionKeyList);
        } //public List<uint> GetAllRtspSessionKey()

        #region Design Pattern - Observer
        // Observer
        private static event Action<Guid, CHANGED_OBJECT_TYPE, object> _objectChangedEventHandler = null;

        /// <summary>
        /// Subscribers are static and shared by all instances; a null callback is ignored.
        /// </summary>
        public static void addObjectChangedEventHandler(Action<Guid, CHANGED_OBJECT_TYPE, object> callback)
        {
            if (callback != null)
            {
                _objectChangedEventHandler += callback;
            }
        }

        /// <summary>
        /// Removing a callback that was never added changes nothing.
        /// </summary>
        public static void removeObjectChangedEventHandler(Action<Guid, CHANGED_OBJECT_TYPE, object> callback)
        {
            if (callback != null)
            {
                _objectChangedEventHandler -= callback;
            }
        }

        /// <summary>
        /// Notifies subscribers on a thread-pool task; as async void it cannot be awaited, so
        /// handlers may run after the caller has moved on. Empty Uuids are dropped, and an
        /// exception from a handler is logged and also stops the handlers after it in the
        /// invocation list.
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
                catch (Exception e)
                {
                    log.error(string.Format("[EXCEPTION] DataCenter.ObjectChangedEvent(uuid({0})) : {1}",
                        uuid.ToString(), e.Message));
                }
            });
        }
        #endregion
    }
}
