/*
 * A node in a tree of units, identified by its own uuid and its parent's uuid. It carries
 * attributes tagged with the message types that include them, 64-bit capability flags stored as
 * two 32-bit halves, a status, failover data and loose string dictionaries. Every constructor
 * points _objectChangedCallback at DataCenter.ObjectChangedEvent, and the copy constructor
 * duplicates the attributes and dictionaries. GetParentTreeRootGuid walks ParentUuid links upward
 * through a DataCenter's channel lookup to find the top unit.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Newtonsoft.Json;

namespace mediaserver.weldelor.objects
{
    /// <summary>
    /// MediaServer, Agent, Camera, ... Unit
    /// </summary>
    public class Unit : BaseObject
    {
        private long m_nCreateTime = 0;

        /// <summary>
        /// Calls the parameterless base constructor, so DataType stays NONE; the ids are set
        /// directly on the backing fields.
        /// </summary>
        public Unit(Guid uuid, Guid parent_uuid, CHANNEL_TYPE nUnitType)
        {
            _objectChangedCallback = DataCenter.ObjectChangedEvent;
            m_Uuid = uuid;
            m_ParentUuid = parent_uuid;
            m_nChannelType = nUnitType;
            m_NetworkInfo = new NetworkInfo();
        }
        ~Unit()
        {
            _objectChangedCallback = null;
        }
        /// <summary>
        /// Dictionaries are copied into new instances, and capabilities are copied through the
        /// combined properties, so both halves come over. Extension, Description, Order,
        /// DynamicEvents and m_strSetupURI are not copied, which leaves the new unit with false,
        /// "", 0, an empty list and null.
        /// </summary>
        public Unit(Unit unit) : base(unit)
        {
            _objectChangedCallback = DataCenter.ObjectChangedEvent;
            this.m_nChannelType = unit.ChannelType;
            this.m_NetworkInfo = unit.m_NetworkInfo.Copy();
            this.Name = unit.Name;
            this.PeerAddress = unit.PeerAddress;
            this.m_lstTempParam = new Dictionary<string, string>(unit.m_lstTempParam);
            this.Capability = unit.Capability;
            this.Capability2 = unit.Capability2;
            this.ExtUuid = unit.ExtUuid;
            this.Disable = unit.Disable;
            this.Name2 = unit.Name2;
            this.CreateTime = unit.CreateTime;
            this.Status = unit.Status;
            this.ExtendedData = new Dictionary<string, string>(unit.ExtendedData);
            this.FailoverStatus = unit.FailoverStatus;
            this.FailOverParentGuid = unit.FailOverParentGuid;
            this.m_strDeviceID = unit.m_strDeviceID;
            this.Number = unit.Number;
        }
        /// <summary>
        /// Leaves Uuid and ParentUuid at Guid.Empty, which GetParentTreeRootGuid reads as a root.
        /// </summary>
        public Unit(CHANNEL_TYPE nUnitType)
        {
            _objectChangedCallback = DataCenter.ObjectChangedEvent;
            m_nChannelType = nUnitType;
            m_NetworkInfo = new NetworkInfo();
        }

        #region Attribute
        [MessageDistributor(MessageType.Registration | MessageType.Configuration | MessageType.Attribute)]
        public int Number;

        [MessageDistributor(MessageType.Registration | MessageType.Configuration | MessageType.Attribute)]
        [JsonProperty("DeviceID")]
        public string m_strDeviceID = "";

        [MessageDistributor(MessageType.Registration | MessageType.Status | MessageType.Configuration | MessageType.Attribute)]
        public virtual CHANNEL_TYPE ChannelType
        {
            get { return this.m_nChannelType; }
            set { this.m_nChannelType = value; }
        }
        protected CHANNEL_TYPE m_nChannelType;
        protected ulong m_nOrder;

        [MessageDistributor(MessageType.Attribute)]
        public string Name
        {
            get { return this.m_strName; }
            set { this.m_strName = value; }
        }
        protected string m_strName = "";

        [MessageDistributor(MessageType.Attribute)]
        public string PeerAddress
        {
            get { return this.m_strPeerAddress; }
            set { this.m_strPeerAddress = value; }
        }
        protected string m_strPeerAddress = "";

        /// <summary>
        /// The flags live only in CapabilityHigh and CapabilityLow, which are the tagged members.
        /// For example, High 0x1 and Low 0x2 read back as 0x0000000100000002, and setting that
        /// value splits it into the same two halves.
        /// </summary>
        public ENTITY_CAPABILITY Capability
        {
            get
            {
                // << binds tighter than |, so the high half is shifted 32 bits before the low half
                // is OR-ed in.
                return (ENTITY_CAPABILITY)((ulong)this.CapabilityHigh << 32 | (ulong)this.CapabilityLow);
            }
            set
            {
                UInt64 capt = (UInt64)value;
                this.CapabilityHigh = (uint)((capt >> 32) & 0xffffffff);
                this.CapabilityLow = (uint)(capt & 0xffffffff);
            }
        }
        /// <summary>
        /// The same 64 bits as Capability, as a raw number without the enum cast.
        /// </summary>
        public UInt64 CapabilityEx
        {
            get
            {
                return ((ulong)this.CapabilityHigh << 32 | (ulong)this.CapabilityLow);
            }
            set
            {
                UInt64 capt = (UInt64)value;
                this.CapabilityHigh = (uint)((capt >> 32) & 0xffffffff);
                this.CapabilityLow = (uint)(capt & 0xffffffff);
            }
        }
        [MessageDistributor(MessageType.Attribute)]
        public uint CapabilityHigh { get; set; } = 0;
        [MessageDistributor(MessageType.Attribute)]
        public uint CapabilityLow { get; set; } = 0;

        /// <summary>
        /// The same split as Capability, over Capability2High and Capability2Low.
        /// </summary>
        public ENTITY_CAPABILITY2 Capability2
        {
            get
            {
                return (ENTITY_CAPABILITY2)((ulong)this.Capability2High << 32 | (ulong)this.Capability2Low);
            }
            set
            {
                UInt64 value2 = (UInt64)value;
                this.Capability2High = (uint)((value2 >> 32) & 0xffffffff);
                this.Capability2Low = (uint)(value2 & 0xffffffff);
            }
        }
        public UInt64 Capability2Ex
        {
            get
            {
                return ((ulong)this.Capability2High << 32 | (ulong)this.Capability2Low);
            }
            set
            {
                UInt64 value2 = (UInt64)value;
                this.Capability2High = (uint)((value2 >> 32) & 0xffffffff);
                this.Capability2Low = (uint)(value2 & 0xffffffff);
            }
        }
        [MessageDistributor(MessageType.Attribute)]
        public uint Capability2High { get; set; } = 0;
        [MessageDistributor(MessageType.Attribute)]
        public uint Capability2Low { get; set; } = 0;

        [MessageDistributor(MessageType.Attribute)]
        public string ExtUuid
        {
            get { return this.m_strExtUuid; }
            set { this.m_strExtUuid = value; }
        }
        protected string m_strExtUuid = "";

        [MessageDistributor(MessageType.Registration | MessageType.Configuration | MessageType.Attribute)]
        public bool Disable
        {
            get { return this.m_bDisable; }
            set { this.m_bDisable = value; }
        }
        protected bool m_bDisable = false;
        protected bool m_bExtension;

        [MessageDistributor(MessageType.Attribute)]
        public bool Extension
        {
            get { return this.m_bExtension; }
            set { this.m_bExtension = value; }
        }

        [MessageDistributor(MessageType.Attribute)]
        public string Description
        {
            get { return this.m_strDescription; }
            set { this.m_strDescription = value; }
        }

        /// <summary>
        /// Tree order; the smaller is the higher.
        /// </summary>
        [MessageDistributor(MessageType.Attribute)]
        public ulong Order
        {
            get { return this.m_nOrder; }
            set { this.m_nOrder = value; }
        }

        [MessageDistributor(MessageType.Registration | MessageType.Configuration)]
        public string Name2
        {
            get { return this.m_strName2; }
            set { this.m_strName2 = value; }
        }
        protected string m_strName2 = "";

        /// <summary>
        /// Stored as a ulong in m_Status. StatusEx reads and writes that number without the enum
        /// cast, and only Status carries the Status message tag.
        /// </summary>
        [MessageDistributor(MessageType.Status)]
        public ENTITY_STATUS Status
        {
            get { return (ENTITY_STATUS)m_Status; }
            set { m_Status = (ulong)value; }
        }
        public ulong StatusEx
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

        protected ulong m_Status;
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(nameof(CreateTime))]
        public long CreateTime
        {
            get { return this.m_nCreateTime; }
            set { this.m_nCreateTime = value; }
        }
        [MessageDistributor(MessageType.Registration | MessageType.Configuration | MessageType.Attribute)]
        [JsonProperty(nameof(FailOverParentGuid))]
        public Guid FailOverParentGuid
        {
            get { return m_FailOverParentGuid; }
            set { m_FailOverParentGuid = value; }
        }
        [MessageDistributor(MessageType.Registration | MessageType.Configuration | MessageType.Attribute)]
        [JsonProperty(nameof(FailoverStatus))]
        public FAILOVER_STATUS FailoverStatus
        {
            get { return m_nFailoverStatus; }
            set { m_nFailoverStatus = value; }
        }
        protected Guid m_FailOverParentGuid;
        protected FAILOVER_STATUS m_nFailoverStatus;
        #endregion


        /// <summary>
        /// Follows ParentUuid from the unit up to the top of its tree and returns the uuid of the
        /// last unit found there (the unit itself when it has no known parent).
        /// </summary>
        public static Guid GetParentTreeRootGuid(DataCenter dataCenter, Guid uuid)
        {
            // Starting from the given uuid means that an unknown uuid, or one with no parent,
            // comes back unchanged.
            Guid root = uuid;
            Unit unit = dataCenter.GetChannel(uuid);
            // Bounded, so a parent loop in bad data cannot spin forever.
            for (int depth = 0; unit != null && unit.ParentUuid != Guid.Empty && depth < 64; depth++)
            {
                // Example: C's parent is B, B's parent is A, and A has no parent. Root becomes B,
                // then A, and the loop stops on A's empty ParentUuid and returns A. If B were
                // missing from dataCenter, C's uuid would be returned. After 64 steps, the uuid
                // reached so far is returned.
                Unit parent = dataCenter.GetChannel(unit.ParentUuid);
                if (parent == null) break;
                root = parent.Uuid;
                unit = parent;
            }
            return root;
        }

        #region use internal
        /// <summary>
        /// Serialized under the lower-case key dynamicEvents. It carries no MessageDistributor tag
        /// and is not copied by the copy constructor.
        /// </summary>
        [JsonProperty("dynamicEvents")]
        public List<string> DynamicEvents = new List<string>();

        /// <summary>
        /// Untagged, and copied into a new dictionary by the copy constructor.
        /// </summary>
        public Dictionary<string, string> m_lstTempParam = new Dictionary<string, string>();

        /// <summary>
        /// Tagged for Registration only, unlike most attributes here.
        /// </summary>
        [MessageDistributor(MessageType.Registration)]
        public Dictionary<string, string> ExtendedData = new Dictionary<string, string>();

        /// <summary>
        /// The uuid constructor and the type constructor create a new one. The copy constructor
        /// calls Copy on the source's instance, which throws if that one is null.
        /// </summary>
        protected NetworkInfo m_NetworkInfo;

        protected string m_strDescription = "";

        /// <summary>
        /// Defaults to null, unlike the other string fields here, which start as "".
        /// </summary>
        protected string m_strSetupURI = null;

        /// <summary>
        /// Set by all three constructors to DataCenter.ObjectChangedEvent and cleared by the
        /// finalizer; it is protected, so derived classes can reach it.
        /// </summary>
        protected Action<Guid, DataCenter.CHANGED_OBJECT_TYPE, Object> _objectChangedCallback;
        #endregion
    }
}
