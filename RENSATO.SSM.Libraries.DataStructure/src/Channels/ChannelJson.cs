/*
 * Plain data classes that describe a display setup: gateway and decoder-server components with
 * their monitors, video walls with their wall monitors, configuration records for wall layouts,
 * sequences and spot events, and two holders of addresses and ports. The component, channel and
 * config classes each pass a fixed CHANNEL_TYPE or CONFIGURATION_TYPE to their base constructor,
 * so the kind of an object is set by which class is built. Fields tagged with JsonProperty are
 * written and read under that key by Newtonsoft.Json, and most channel fields also carry a
 * MessageDistributor tag of Attribute alone or Attribute with Update. Every class offers a Copy or
 * DeepCopy built on MemberwiseClone. The DeepCopy methods then rebuild each owned list from item
 * copies, so the clone and the source no longer share a list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    /// <summary>
    /// Gateway component; both constructors fix the channel type to VM_GATEWAY, and unlike
    /// DecoderServer neither one creates a NetworkInfo.
    /// </summary>
    public class Vmg : BaseComponent
    {
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "UserGroupUuid")]
        public Guid m_UserGroupUuid;
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "LicenseChannel")]
        public uint m_nLicenseChannel;
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "PCSpec")]
        public string m_strPCSpec = string.Empty;
        /// <summary>
        /// Carries neither a MessageDistributor nor a JsonProperty tag, unlike the three fields
        /// above it.
        /// </summary>
        public string m_strSession = string.Empty;
        public Vmg(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CHANNEL_TYPE.VM_GATEWAY)
        {

        }
        public Vmg()
            : base(CHANNEL_TYPE.VM_GATEWAY)
        {
            // These ids are set after the base constructor has run, so they replace anything it
            // assigned; an object built this way has no identity until Uuid and ParentUuid are
            // set.
            Uuid = Guid.Empty;
            ParentUuid = Guid.Empty;
        }

        public Vmg Copy()
        {
            // The fields declared here are value types or immutable strings, so this shallow clone
            // shares nothing mutable of its own with the source; fields inherited from
            // BaseComponent are copied the same shallow way.
            return this.MemberwiseClone() as Vmg;
        }
    }

    /// <summary>
    /// Decoder server component that owns its DecoderMonitor list; both constructors also give it a
    /// fresh NetworkInfo.
    /// </summary>
    public class DecoderServer : BaseComponent
    {
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "UserGroupUuid")]
        public Guid m_UserGroupUuid;
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "MaxMonitorCnt")]
        public int m_nMaxMonitorCnt;
        /// <summary>
        /// From here on, every field carries Update as well as Attribute, except LicenseChannel,
        /// DecoderType and PCSpec.
        /// </summary>
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "ActiveMonitorCnt")]
        public int m_nActiveMonitorCnt;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "TilePatternCap")]
        public int m_nTilePatternCap;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "UseIFrame")]
        public int m_nUseIFrame;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "UseLowResolution")]
        public int m_nUseLowResolution;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "VideoBuffer")]
        public int m_nVideoBuffer;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "CudaDecoderCap")]
        public bool m_bCudaDecoderCap;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "UseCudaDecoder")]
        public bool m_bUseCudaDecoder;
        /// <summary>
        /// Declared int here while Vmg and VideoWall declare it uint, so moving a value between
        /// them needs a cast, and a uint above int.MaxValue does not fit.
        /// </summary>
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "LicenseChannel")]
        public int m_nLicenseChannel;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "QsvDecoderCap")]
        public bool m_bQsvDecoderCap;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "UseQsvDecoder")]
        public bool m_bUseQsvDecoder;
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "DecoderType")]
        public DECODER_TYPE m_nDecoderType = DECODER_TYPE.NONE;
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "PCSpec")]
        public string m_strPCSpec = string.Empty;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "DisplayOSD")]
        public DISPLAY_OSD_TYPE m_nDisplayOSD = DISPLAY_OSD_TYPE.CAMERA_NAME;
        /// <summary>
        /// Owned list; DeepCopy gives the clone a new list of monitor copies instead of sharing
        /// this one.
        /// </summary>
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "DecoderMonitorList")]
        public List<DecoderMonitor> m_lstDecoderMonitor = new List<DecoderMonitor>();

        /// <summary>
        /// These defaults hold for objects built in code. During deserialization the field
        /// initializers run first, and a payload that contains the key then overwrites the value.
        /// </summary>
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "CudaDecoderChannel")]
        public int m_nCudaDecoderChannel = 16;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "HighProfileTileWidth")]
        public uint m_nHighProfileTileWidth = 640;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "HighProfileTileHeight")]
        public uint m_nHighProfileTileHeight = 360;


        public DecoderServer(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CHANNEL_TYPE.DECODER_SERVER)
        {
            // Each DecoderServer gets its own NetworkInfo, so NetInfo is set as soon as the
            // constructor returns.
            NetInfo = new NetworkInfo();
        }
        public DecoderServer()
            : base(CHANNEL_TYPE.DECODER_SERVER)
        {
            NetInfo = new NetworkInfo();
        }
        public DecoderServer DeepCopy()
        {
            // On its own, MemberwiseClone would leave ret pointing at the same monitor list, so
            // the list is replaced before ret is returned. Example: a source with two monitors
            // yields ret with a new two-element list holding two new DecoderMonitor objects, while
            // any other reference fields still refer to the source's objects.
            DecoderServer ret = this.MemberwiseClone() as DecoderServer;
            ret.m_lstDecoderMonitor = new List<DecoderMonitor>();
            // Requires m_lstDecoderMonitor to be non-null; if it has been set to null, for example
            // by an explicit null in JSON, foreach throws NullReferenceException.
            foreach (DecoderMonitor monitor in m_lstDecoderMonitor)
            {
                // A shallow Copy is enough here because DecoderMonitor declares only Guid, uint
                // and bool fields.
                ret.m_lstDecoderMonitor.Add(monitor.Copy());
            }

            return ret;
        }
    }
    /// <summary>
    /// Channel of type DECODER_MONITOR, the element type that DecoderServer keeps in its monitor
    /// list.
    /// </summary>
    public class DecoderMonitor : BaseChannel
    {
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "DecoderServerUuid")]
        public Guid m_DecoderServerUuid;
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "DecoderMonitorIndex")]
        public uint m_nDecoderMonitorIndex;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "Activated")]
        public bool m_bActivated = true;   // 모니터의 활성화 플래그
        public DecoderMonitor(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CHANNEL_TYPE.DECODER_MONITOR)
        {

        }
        public DecoderMonitor()
            : base(CHANNEL_TYPE.DECODER_MONITOR)
        {

        }

        public DecoderMonitor Copy()
        {
            // A shallow clone that is complete for the value-type fields declared in this class.
            return this.MemberwiseClone() as DecoderMonitor;
        }

    }

    /// <summary>
    /// Wall component that owns its WallMonitor list. Row and Column are stored as given, and this
    /// class never checks them against the number of monitors in the list.
    /// </summary>
    public class VideoWall : BaseComponent
    {
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "Row")]
        public uint m_nRow;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "Column")]
        public uint m_nColumn;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "MaxPortCnt")]
        public uint m_nMaxPortCnt;
        // OSD switches 023 ObjectConverter sends with the wall.
        public int m_nShowDecoderStatus;
        /// <summary>
        /// Like the switch above it, this field and the three after it carry no JsonProperty or
        /// MessageDistributor tag, unlike the fields around them.
        /// </summary>
        public int m_nShowMonitorName;
        public int m_nShowCameraOsd;
        public int m_nShowNoVideoOsd;
        public int m_nShowIntelOsd;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "LastWallModeUuid")]
        public Guid m_LastWallModeUuid;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "LastWallModeType")]
        public WALLMODE m_LastWallModeType;
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "LicenseChannel")]
        public uint m_nLicenseChannel;
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty(PropertyName = "UserGroupUuid")]
        public Guid m_UserGroupUuid;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "WallType")]
        public WALL_TYPE m_nWallType = WALL_TYPE.MONITORWALL;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "WallPattern")]
        public string m_strWallPattern = String.Empty;
        /// <summary>
        /// The default is a ten-character string. Its JSON key is WallOsdFlag, with a capital F,
        /// while the field name ends in a lowercase flag.
        /// </summary>
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "WallOsdFlag")]
        public string m_strWallOsdflag = "1111111110";
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "OsdEventDiscardTime")]
        public uint m_nOsdEventDiscardTime = 10;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "OsdTextSize")]
        public uint m_nOsdTextSize = 13;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "OsdIconSize")]
        public uint m_nOsdIconSize = 1;
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "MapTileSize")]
        public uint m_nMapTileSize = 1;
        /// <summary>
        /// Owned list; DeepCopy rebuilds it with per-monitor copies.
        /// </summary>
        [MessageDistributor(MessageType.Attribute | MessageType.Update)]
        [JsonProperty(PropertyName = "WallMonitorList")]
        public List<WallMonitor> m_lstWallMonitor = new List<WallMonitor>();

        public VideoWall(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CHANNEL_TYPE.VIDEO_WALL)
        {

        }
        public VideoWall()
            : base(CHANNEL_TYPE.VIDEO_WALL)
        {

        }

        public VideoWall DeepCopy()
        {
            // Example: a wall with four WallMonitors yields ret with a fresh list of four copies,
            // so assigning ret.m_lstWallMonitor[0].m_strSourceName leaves the source's monitor
            // unchanged.
            VideoWall ret = this.MemberwiseClone() as VideoWall;
            ret.m_lstWallMonitor = new List<WallMonitor>();
            // Same precondition as DecoderServer.DeepCopy: the list must not be null.
            foreach (WallMonitor monitor in m_lstWallMonitor)
            {
                ret.m_lstWallMonitor.Add(monitor.Copy());
            }
            return ret;
        }
    }
    /// <summary>
    /// Channel for one wall position. It refers to a decoder monitor through a Guid and an index
    /// and does not hold the DecoderMonitor object itself.
    /// </summary>
    public class WallMonitor : BaseChannel
    {
        /// <summary>
        /// None of this class's fields carry JsonProperty or MessageDistributor tags.
        /// </summary>
        public uint m_nWallMonitorIndex;
        public Guid m_DecoderMonitorUuid;
        public uint m_nDecoderMonitorIndex;
        public uint m_nSourceIndex;
        public SVM_DEVICE_TYPE m_nMonitorSourceType;
        public bool m_bAlarmMonitor;

        public Guid m_DecoderUuid = Guid.Empty;
        public string m_strSourceName = string.Empty;

        public WallMonitor(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CHANNEL_TYPE.WALL_MONITOR)
        {

        }
        public WallMonitor()
            : base(CHANNEL_TYPE.WALL_MONITOR)
        {

        }

        public WallMonitor Copy()
        {
            // All declared fields are value types or strings, so the clone is independent of the
            // source for each of them.
            return this.MemberwiseClone() as WallMonitor;
        }
    }

    /// <summary>
    /// Layout configuration whose JSON keys are lower camel case, unlike the PascalCase keys on the
    /// channel classes above; none of its fields carry MessageDistributor tags.
    /// </summary>
    public class WallLayout : BaseConfig 
    {
        [JsonProperty(PropertyName = "wallUuid")]
        public Guid m_WallUuid;
        [JsonProperty(PropertyName = "usergroupUuid")]
        public Guid m_UserGroupUuid;
        [JsonProperty(PropertyName = "row")]
        public uint m_nRow;
        [JsonProperty(PropertyName = "column")]
        public uint m_nCol;
        [JsonProperty(PropertyName = "layoutType")]
        public WALL_LAYOUT_TYPE m_nWallLayoutType;
        [JsonProperty(PropertyName = "pattern")]
        public string m_strWallPattern = String.Empty;
        [JsonProperty(PropertyName = "items")]
        public List<WallLayoutItem> m_lstWallLayoutItem = new List<WallLayoutItem>();
        // Read from the layout's additional info by 023 ObjectConverter.
        public int m_iUsedCnt;
        /// <summary>
        /// Like m_iUsedCnt, this field has no JsonProperty name.
        /// </summary>
        public Guid m_sLastOsdUuid;

        public WallLayout()
            : base(CONFIGURATION_TYPE.WALL_LAYOUT)
        {

        }

        public WallLayout(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.WALL_LAYOUT)
        {

        }

        public WallLayout DeepCopy()
        {
            // Items are cloned one by one below, each with its own camera array.
            WallLayout ret = this.MemberwiseClone() as WallLayout;
            // Replacing the list means items added to or removed from the clone leave the source's
            // list unchanged.
            ret.m_lstWallLayoutItem = new List<WallLayoutItem>();
            foreach (WallLayoutItem item in m_lstWallLayoutItem)
            {
                ret.m_lstWallLayoutItem.Add(item.Copy());
            }

            return ret;
        }

        /// <summary>
        /// Layout item nested in WallLayout. Only three of its fields have JsonProperty names:
        /// indexItem, type and itemId.
        /// </summary>
        public class WallLayoutItem
        {
            [JsonProperty(PropertyName = "indexItem")]
            public uint m_nWallMonitorIndex;
            [JsonProperty(PropertyName = "type")]
            public MONITOR_ITEM_TYPE m_nMonitorItemType;
            /// <summary>
            /// The clone gets its own copy of m_arrCamUuid, so writing a camera slot in one item
            /// leaves the other as it was.
            /// </summary>
            public WallLayoutItem Copy()
            {
                // MemberwiseClone copies the m_arrCamUuid reference, so without the next line both
                // items would write to one array.
                WallLayoutItem ret = this.MemberwiseClone() as WallLayoutItem;
                // The null-conditional keeps a null array null instead of throwing. Array.Clone
                // returns object, hence the cast back to Guid[], and because Guid is a value type
                // the new array holds independent values.
                ret.m_arrCamUuid = m_arrCamUuid?.Clone() as Guid[];
                return ret;
            }
            [JsonProperty(PropertyName = "itemId")]
            public Guid m_MonitorItemUuid = Guid.Empty;
            // Filled by 023 ObjectConverter from the wall layout item model.
            public string VisualID;
            public string AlarmText;
            public long DisplayTime;
            public TilePatternData PatternData = TilePatternData.Base4x4;
            /// <summary>
            /// The length is set from DEF_VALUE.MAX_SCREEN_TILE_NUM only at construction; any code
            /// that assigns a new array can change it, so readers should index against Length
            /// rather than the constant.
            /// </summary>
            public Guid[] m_arrCamUuid = new Guid[(int)DEF_VALUE.MAX_SCREEN_TILE_NUM];
            public string Name = String.Empty;
            public string Description = String.Empty;
        }
    }

    /// <summary>
    /// Sequence configuration whose items each name a wall layout by Guid, with a duration and an
    /// order value. Nothing here sorts by m_nOrder, and DeepCopy keeps the list in its existing
    /// order.
    /// </summary>
    public class WallSequence : BaseConfig
    {
        public Guid m_WallUuid;
        public Guid m_UserGroupUuid;

        public List<WallSequenceItem> m_lstWallSequenceItem = new List<WallSequenceItem>();

        public WallSequence()
            : base(CONFIGURATION_TYPE.WALL_SEQUENCE)
        {

        }
        public WallSequence(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.WALL_SEQUENCE)
        {

        }

        public WallSequence DeepCopy()
        {
            // Same clone-then-rebuild pattern as WallLayout.DeepCopy; the items hold only value
            // types, so their shallow Copy is complete.
            WallSequence ret = this.MemberwiseClone() as WallSequence;
            ret.m_lstWallSequenceItem = new List<WallSequenceItem>();
            foreach (WallSequenceItem item in m_lstWallSequenceItem)
            {
                ret.m_lstWallSequenceItem.Add(item.Copy());
            }

            return ret;
        }
        public class WallSequenceItem
        {
            public Guid m_WallLayoutUuid;
            public uint m_nDuration;
            public uint m_nOrder;

            public WallSequenceItem Copy()
            {
                return this.MemberwiseClone() as WallSequenceItem;
            }
        }
    }

    /// <summary>
    /// Spot configuration for a wall: a reset time plus a list of events, each pairing a sender
    /// type and Guid with a 64-bit flag value and two layout Guids.
    /// </summary>
    public class WallSpot : BaseConfig
    {
        public Guid m_WallUuid;
        public Guid m_UserGroupUuid;
        public uint m_nResetTime;

        public List<WallSpotEvent> m_lstWallSpotEvent = new List<WallSpotEvent>();

        public WallSpot()
            : base(CONFIGURATION_TYPE.WALL_SPOT)
        {

        }
        public WallSpot(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.WALL_SPOT)
        {

        }

        public WallSpot DeepCopy()
        {
            // The event list is rebuilt, so the clone and the source can gain or lose events
            // independently.
            WallSpot ret = this.MemberwiseClone() as WallSpot;
            ret.m_lstWallSpotEvent = new List<WallSpotEvent>();
            foreach (WallSpotEvent item in m_lstWallSpotEvent)
            {
                ret.m_lstWallSpotEvent.Add(item.Copy());
            }

            return ret;
        }

        public class WallSpotEvent
        {
            public Guid m_nWallLayoutUuid;
            public Guid m_MonitorLayoutUuid;

            public SPOT_EVENT_SENDER_TYPE m_nEventSenderType;
            public Guid m_EventSenderUuid;
            public ulong m_nEventFlag;

            public WallSpotEvent Copy()
            {
                // A complete copy, since every declared field is a Guid, an enum or a ulong.
                return this.MemberwiseClone() as WallSpotEvent;
            }
        }
    }

    /// <summary>
    /// Same shape as WallSequence, except that each item names a monitor layout rather than a wall
    /// layout.
    /// </summary>
    public class MonitorSequence : BaseConfig
    {
        public Guid m_WallUuid;
        public Guid m_UserGroupUuid;

        public List<MonitorSequenceItem> m_lstMonitorSequenceItem = new List<MonitorSequenceItem>();

        public MonitorSequence()
            : base(CONFIGURATION_TYPE.MONITOR_SEQUENCE)
        {

        }
        public MonitorSequence(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.MONITOR_SEQUENCE)
        {

        }

        public MonitorSequence DeepCopy()
        {
            // The item list is rebuilt from shallow item copies, which is complete because the
            // items hold only value types.
            MonitorSequence ret = this.MemberwiseClone() as MonitorSequence;
            ret.m_lstMonitorSequenceItem = new List<MonitorSequenceItem>();
            foreach (MonitorSequenceItem item in m_lstMonitorSequenceItem)
            {
                ret.m_lstMonitorSequenceItem.Add(item.Copy());
            }

            return ret;
        }
        public class MonitorSequenceItem
        {
            public Guid m_MonitorLayoutUuid;
            public uint m_nDuration;
            public uint m_nOrder;

            public MonitorSequenceItem Copy()
            {
                return this.MemberwiseClone() as MonitorSequenceItem;
            }
        }
    }

    /// <summary>
    /// Spot configuration similar to WallSpot, but without a reset time or a wall layout Guid on
    /// its events; m_strActivMonitor is a plain string with an empty default.
    /// </summary>
    public class MonitorSpot : BaseConfig
    {
        public Guid m_WallUuid;
        public Guid m_UserGroupUuid;

        public string m_strActivMonitor = string.Empty;

        public List<MonitorSpotEvent> m_lstMonitorSpotEvent = new List<MonitorSpotEvent>();

        public MonitorSpot()
            : base(CONFIGURATION_TYPE.MONITOR_SPOT)
        {

        }
        public MonitorSpot(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.MONITOR_SPOT)
        {

        }

        public MonitorSpot DeepCopy()
        {
            // Rebuilds the event list; all other fields are copied by MemberwiseClone as they
            // stand.
            MonitorSpot ret = this.MemberwiseClone() as MonitorSpot;
            ret.m_lstMonitorSpotEvent = new List<MonitorSpotEvent>();
            foreach (MonitorSpotEvent item in m_lstMonitorSpotEvent)
            {
                ret.m_lstMonitorSpotEvent.Add(item.Copy());
            }

            return ret;
        }

        public class MonitorSpotEvent
        {
            public Guid m_MonitorLayoutUuid;

            public SPOT_EVENT_SENDER_TYPE m_nEventSenderType;
            public Guid m_EventSenderUuid;
            public ulong m_nEventFlag;

            public MonitorSpotEvent Copy()
            {
                return this.MemberwiseClone() as MonitorSpotEvent;
            }
        }
    }

    /// <summary>
    /// Owns two separate lists, events and items, plus a layout pattern that defaults to SQURE_4X4.
    /// </summary>
    public class TileSpot : BaseConfig
    {
        public Guid m_WallUuid;
        public Guid m_UserGroupUuid;

        public List<TileSpotEvent> m_lstTileSpotEvent = new List<TileSpotEvent>();

        public List<TileSpotItem> m_lstTileSpotItem = new List<TileSpotItem>();

        public LAYOUT_PATTERN m_nLayoutPattern = LAYOUT_PATTERN.SQURE_4X4;

        public TileSpot()
            : base(CONFIGURATION_TYPE.TILE_SPOT)
        {
        }

        public TileSpot(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.TILE_SPOT)
        {

        }

        public TileSpot DeepCopy()
        {
            // Both lists are rebuilt, because replacing only one would leave the other shared
            // between the clone and the source.
            TileSpot ret = this.MemberwiseClone() as TileSpot;
            ret.m_lstTileSpotEvent = new List<TileSpotEvent>();

            foreach (TileSpotEvent item in m_lstTileSpotEvent)
            {
                ret.m_lstTileSpotEvent.Add(item.Copy());
            }

            // Second list, handled exactly like the event list above.
            ret.m_lstTileSpotItem = new List<TileSpotItem>();
            foreach (TileSpotItem item in m_lstTileSpotItem)
            {
                ret.m_lstTileSpotItem.Add(item.Copy());
            }

            return ret;
        }

        public class TileSpotEvent
        {
            public Guid m_CameraUuid;

            public SPOT_EVENT_SENDER_TYPE m_nEventSenderType;
            public Guid m_EventSenderUuid;
            public ulong m_nEventFlag;

            public TileSpotEvent Copy()
            {
                // A complete copy, since every declared field is a Guid, an enum or a ulong.
                return this.MemberwiseClone() as TileSpotEvent;
            }
        }

        public class TileSpotItem
        {
            public uint m_nMonitorNumber;
            public int m_nOrder;

            public TileSpotItem Copy()
            {
                // Shallow clone: m_nTilePatternID is copied as it stands, so if TilePatternData is
                // a reference type the two items share one instance.
                return this.MemberwiseClone() as TileSpotItem;
            }
            public TilePatternData m_nTilePatternID = new TilePatternData();

        }
    }
    /// <summary>
    /// Holder of two address and port pairs plus login and session strings. Unlike the classes
    /// above, it passes no kind value to its base class.
    /// </summary>
    public class ZeroConfig : BaseObj
    {
        /// <summary>
        /// m_nPort is a ushort (0 to 65535) while m_nSMPort is a uint, so assigning the latter to a
        /// ushort needs an explicit cast, which wraps values above 65535 in an unchecked context.
        /// </summary>
        public ushort m_nPort;
        public uint m_nSMPort;
        public string m_strAddress = string.Empty;
        public string m_strSMAddress = string.Empty;
        public string m_strID = string.Empty;
        public string m_strPassword = string.Empty;
        public string m_strSessionID = string.Empty;

        public ZeroConfig() { }
        public ZeroConfig Copy()
        {
            // Every declared field is a number or a string, so the clone can be changed without
            // touching the source's declared fields.
            return this.MemberwiseClone() as ZeroConfig;
        }
    }
    /// <summary>
    /// Records a service's unit type, port, status and address; it has no list, so a plain Copy
    /// suffices.
    /// </summary>
    public class ServiceInfo : BaseObj
    {
        public UNIT_TYPE m_nServiceType;
        public ushort m_nPort;
        public Z_SERVICE_STATUS m_nServiceStatus;
        public string m_strAddress = string.Empty;

        public ServiceInfo() { }
        public ServiceInfo Copy()
        {
            // Shallow clone, which is complete for the enum, ushort and string fields declared
            // here.
            return this.MemberwiseClone() as ServiceInfo;
        }
    }
}
