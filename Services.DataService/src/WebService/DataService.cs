/*
 * Defines the JSON shapes the web service sends and receives, as plain types that hold only data
 * and no methods. Newtonsoft.Json serializes public fields and public properties alike, so the mix
 * of both forms here makes no difference on the wire, and JsonProperty attributes rename a member
 * wherever its JSON key differs. BaseObjStubModel supplies guid and parentGuid to the
 * configuration and unit models, and BaseUnitStubModel extends it for servers, components and
 * channels. UnitStubModel carries upper-case UID, Type and names for devices, wall layouts,
 * sequences and spots. Component, device and channel list wrappers pair their items with paging
 * data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Services.DataService.WebService
{
    /// <summary>
    /// UnitStub model
    /// </summary>
    public class UnitStubModel
    {
        public string UID { get; set; }
        public long Type { get; set; }
        public string ParentUID { get; set; }
        public string Name { get; set; }
        public string NameExt { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Identifiers travel as strings rather than Guid values, so each consumer has to parse them.
    /// </summary>
    public class BaseObjStubModel
    {
        public string guid { get; set; }
        public string parentGuid { get; set; }
    }

    /// <summary>
    /// Common unit fields for servers, components and channels, with the nested network details
    /// kept in networkInfo.
    /// </summary>
    public class BaseUnitStubModel : BaseObjStubModel
    {
        public long type { get; set; }
        
        public string name { get; set; }
        
        public string name2 { get; set; }
        
        public string description { get; set; }
        
        public long ordering { get; set; }
        
        public string peerAddress { get; set; }
        
        public bool disable { get; set; }
        
        public bool extension { get; set; }
        
        public string capability { get; set; }

        public string capability2 { get; set; }

        public long relayType { get; set; }

        public NetworkInfoStubModel networkInfo { get; set; }

        /// <summary>
        /// Written and read under the key failOver instead of the member name; failOverParentGUID
        /// keeps its own name.
        /// </summary>
        [JsonProperty(PropertyName = "failOver")]
        public int failOverStatus { get; set; }

        public string failOverParentGUID { get; set; }     
    }
    
    public class LoginRequestStubModel
    {
        public string id { get; set; }

        public string password { get; set; }

        public string ip { get; set; }

        public long service { get; set; }

        public string clientVersion { get; set; }
    }
    
    /// <summary>
    /// Declares the same session fields as LoginResponseStubModel, but notifyPasswordChangePeriod
    /// starts lower-case here. Newtonsoft matches names case-insensitively when reading, yet writes
    /// them exactly as declared, so the two types emit different keys for that value.
    /// </summary>
    public class BaseConfiStubModel : BaseObjStubModel
    {
        public long type { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string UID { get; set; }
        public string UserGroupUID { get; set; }
        public long PasswordChangePeriod { get; set; }
        public long notifyPasswordChangePeriod { get; set; }
        public string SessionId { get; set; }
        public long LicenseFeatureID { get; set; }
        public string LicenseCap { get; set; }
        public long HeartbeatInterval { get; set; }
    }
    
    /// <summary>
    /// Public fields instead of properties, which Newtonsoft still serializes by default.
    /// addressList and portList are single objects, not lists, and each address in AddressStubModel
    /// lines up with the port of the same protocol in PortStubModel.
    /// </summary>
    public class NetworkInfoStubModel
    {
        public string vendorName;            //장비 제조사
        public string modelType;             //모델타입
        public string modelName;             //모델명
        public string version;               //버전
        public string macAddress;            //맥주소

        public long addressType;           //Address 정보 획득 방법
        public AddressStubModel addressList;             //IP Address Info
        public PortStubModel portList;                   //Port 정보
        public string ddnsID;                //DDNS ID
        public string id;                    //장비 접근 ID
        public string password;              //장비 접근 Password

        public long devProtocolType;       //device protocol type
        public long medProtocolType;       //media protocol type
    }

    public class AddressStubModel
    {
        public string tcp;                  // LAN TCP
        public string wan;                  // WAN TCP
        public string http;
        public string https;
        public string rtsp;
    }

    public class PortStubModel
    {
        public long tcpPort;               // LAN TCP Port
        public long wanPort;               // WAN TCP Port
        public long httpPort;
        public long httpsPort;
        public long rtspPort;
    }
    
    /// <summary>
    /// Holds the fields that BaseConfiStubModel also declares, plus Token and UserStatus.
    /// </summary>
    public class LoginResponseStubModel
    {
        public string UID { get; set; }
        public string UserGroupUID { get; set; }
        public long PasswordChangePeriod { get; set; }
        public long NotifyPasswordChangePeriod { get; set; }
        public string SessionId { get; set; }
        public long LicenseFeatureID { get; set; }
        public string LicenseCap { get; set; }
        public long HeartbeatInterval { get; set; }
        public string Token { get; set; }
        public int UserStatus { get; set; }
    }
    
    /// <summary>
    /// The JSON key is the singular Component while the property is ComponentList; the same pattern
    /// holds for Device, Channel, Layout, Sequence and Spot below.
    /// </summary>
    public class ComponentListStubModel
    {
        [JsonProperty(PropertyName = "Component")]
        public IList<ComponentStubModel> ComponentList { get; set; }
        public PagenationStubModel Pagenation { get; set; }
    }
    
    /// <summary>
    /// Adds server settings such as ports, SSL and DDNS use, transcoder limits and failover to the
    /// base unit fields, with the time zone as a nested object.
    /// </summary>
    public class ServerStubModel : BaseUnitStubModel
    {
        public TimeZoneStubModel timeZone;
        public long subType;
        public string tempGuid;
        public string domainGuid;
        public string currentDomainGuid;
        public string externalId;
        public string serverGuid;
        public string ddnsPassword;
        public long serverPort;
        public long serverSslPort;
        public bool useDdns;
        public bool useSSL;
        public bool transcoderEnable;
        public long transcoderMaxCpuUsage;
        public long transcoderMaxMemoryUsage;
        public bool transcoderLicense;
        public bool useFailOver;
        public string oid;

        public string serverVersion;

        public long createTime;
    }
    
    public class ComponentStubModel : BaseUnitStubModel
    {
        public TimeZoneStubModel timeZone;
        public long subType;
        public string tempGuid;
        public string domainGuid;
        public string currentDomainGuid;
        public string externalId;
        public string serverGuid;
        public long recorderType;
        public string userAuthorityKey;
        public string oid;
        public long createTime;
        public Boolean configurable;
    }
    
    /// <summary>
    /// One media entity of a channel, serialized inside the channel's entities array.
    /// </summary>
    public class EntityStubModel
    {
        public long audioCodecCap;
        public long bitsPerSample;
        public string capability;
        public long channel;
        public long codec;
        public long frameSize;
        public string guid;
        public long playCap;
        public long sampleRate;
        public long slowSpeedCap;
        public long speedCap;
        public long streamType;
        public string tempGuid;
        public long type;
        public string version;
        public long videoCodecCap;
    }
    
    public class ProfileStubModel
    {
         public long high;
         public long medium;
         public long low;
         public long record;
         public long recordEvent;
         public long recordLow;
    }

    public class DeviceListStubModel
    {
        [JsonProperty(PropertyName = "Device")]
        public IList<DeviceStubModel> DeviceList { get; set; }
        public PagenationStubModel Pagenation { get; set; }
    }
    
    /// <summary>
    /// Built on UnitStubModel, not BaseUnitStubModel, so a device is keyed by UID and ParentUID in
    /// upper case; each device nests its channels, which carry their own paging.
    /// </summary>
    public class DeviceStubModel : UnitStubModel
    {
        public string OID { get; set; }
        public long SubType { get; set; }
        public string Address { get; set; }
        public long Port { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        public string MAC { get; set; }
        public long Use { get; set; }
        public string ID { get; set; }
        public TimeZoneStubModel TimeZone { get; set; }
        public long SystemID { get; set; }
        
        [JsonProperty(PropertyName = "AdditionalInfo")]
        public IList<AdditionalInfoStubModel> AdditionalInfoList { get; set; }
        public ChannelListStubModel ChannelList { get; set; }
    }
    
     public class ChannelListStubModel
     {
         [JsonProperty(PropertyName = "Channel")]
        public IList<ChannelStubModel> ChannelList { get; set; }
         public PagenationStubModel Pagenation { get; set; }
     }
    
    /// <summary>
    /// EntityList is read and written under entities and strExtendData under extendedData; ptzCap
    /// is ulong, so a capability value above long.MaxValue still fits.
    /// </summary>
    public class ChannelStubModel : BaseUnitStubModel
    {
        public long subType;
        public string oid;
        public string componentGuid;
        public string siteGuid;
        public long frameRate;
        public long profileType;
        public ProfileStubModel profile;
         [JsonProperty(PropertyName = "entities")]
        public IList<EntityStubModel> EntityList { get; set; }
        public long mediaProtocol;
        public bool videoOn;
        public bool audioOn;
        public bool covert;
        public float angle;
        public long installType;
        public string shortCut;
        public long lensType;
        public ulong ptzCap;
        public long createTime;
        public string maskList;
        public string rplNumber;
        public long controlStatus;
        public string tempGuid;
        public string externalId;
        public string deviceId;
        [JsonProperty(PropertyName = "extendedData")]
        public string strExtendData;
        public int channelIndex;
    }

    /// <summary>
    /// Embedded only in the component, device and channel list wrappers; wall layout, sequence and
    /// spot lists carry no paging.
    /// </summary>
    public class PagenationStubModel
    {
        public long ItemCount { get; set; }
        public string Pre { get; set; }
        public long Prehas { get; set; }
        public string Next { get; set; }
        public long Nexthas { get; set; }
    }
    
    /// <summary>
    /// startDst and endDST differ in letter case and are written with exactly these names.
    /// </summary>
    public class TimeZoneStubModel
    {
        public long useDst { get; set; }
        public long bias { get; set; }
        public string startDst { get; set; }
        public string endDST { get; set; }
        public long gmt { get; set; }
    }
   
    public class WallLayoutListStubModel
    {
        [JsonProperty(PropertyName = "Layout")]
        public IList<WallLayoutStubModel> LayoutList { get; set; }
    }
    
    /// <summary>
    /// Wall layouts, sequences and spots follow one pattern: a UnitStubModel with createTime, an
    /// item list under a singular JSON key, and extra data under AdditionalInfo.
    /// </summary>
    public class WallLayoutStubModel : UnitStubModel
    {
        public long LayoutType { get; set; }
        public string Pattern { get; set; }
        public long SystemID { get; set; }
        public long createTime { get; set; }

        [JsonProperty(PropertyName = "LayoutItem")]
        public IList<WallLayoutItemStubModel> LayoutItemList { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public IList<AdditionalInfoStubModel> AdditionalInfoList { get; set; }
    }
    
    /// <summary>
    /// One slot of a wall layout; tileRectList uses the same TileRectListStubModel as the tile
    /// pattern conversion, with totalColumns and totalRows giving the grid size.
    /// </summary>
    public class WallLayoutItemStubModel
    {
        public long ItemIndex { get; set; }
        public long ItemType { get; set; }
        public string itemGuid { get; set; }
        public IList<CameraDataStubModel> layoutChannel { get; set; }
        public List<TileRectListStubModel> tileRectList { get; set; }
        public long totalColumns { get; set; }
        public long totalRows { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string visualId { get; set; }
        public string alarmText { get; set; }
        public long displayTime { get; set; }
    }
    
    /// <summary>
    /// The property is named LayoutList, but its JSON key is Sequence and it holds
    /// SequenceStubModel items.
    /// </summary>
    public class SequenceListStubModel
    {
        [JsonProperty(PropertyName = "Sequence")]
        public IList<SequenceStubModel> LayoutList { get; set; }
    }
    
    public class SequenceStubModel : UnitStubModel
    {
        public long createTime { get; set; }

        [JsonProperty(PropertyName = "SequenceItem")]
        public IList<SequenceItemStubModel> SequenceItemList { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public IList<AdditionalInfoStubModel> AdditionalInfoList { get; set; }
    }
    
    public class SequenceItemStubModel
    {
        /// <summary>
        /// Ties one step of a sequence to a wall layout and a monitor layout; Order and Duration
        /// are plain numbers with no range enforced here.
        /// </summary>
        public string SequenceID { get; set; }
        public long Order { get; set; }
        public string WallLayoutID { get; set; }
        public string MonitorLayoutID { get; set; }
        public long Duration { get; set; }
    }
    
    public class SpotListStubModel
    {
        [JsonProperty(PropertyName = "Spot")]
        public IList<SpotStubModel> SpotList { get; set; }
    }
    
    public class SpotStubModel : UnitStubModel
    {
        public long createTime { get; set; }
        
        [JsonProperty(PropertyName = "SpotItem")]
        public IList<SpotItemStubModel> SpotItemList { get; set; }

        [JsonProperty(PropertyName = "SpotEvent")]
        public IList<SpotEventStubModel> SpotEventList { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public IList<AdditionalInfoStubModel> AdditionalInfoList { get; set; }
    }
    
    public class SpotItemStubModel
    {
        /// <summary>
        /// Spot items and spot events refer back to their spot through SpotID.
        /// </summary>
        public string SpotID { get; set; }
        public long MonitorNum { get; set; }
        public long PatternID { get; set; }
        public long Order { get; set; }
    }
    
    public class SpotEventStubModel
    {
        public string SpotID { get; set; }
        public string SenderID { get; set; }
        public long SenderType { get; set; }
        public string EventFlag { get; set; }
        public string TargetID { get; set; }
        public string WallLayoutID { get; set; }
        public string MonitorLayoutID { get; set; }
    }
}
