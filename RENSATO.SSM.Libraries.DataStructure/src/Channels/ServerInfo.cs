/*
 * Defines the server-type units that the library exchanges as JSON. BaseComponent sits on BaseUnit
 * and marks every unit as a component, and each derived class passes a fixed CHANNEL_TYPE to it.
 * JsonProperty attributes set the exchanged key names, and MessageDistributor attributes group
 * members by message type, such as Configuration, Network, Port or Status. Copies come either from
 * shallow MemberwiseClone calls or from the Recorder copy constructor, which builds a new
 * parameter dictionary and network info.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    /// <summary>
    /// Base for server-type units. Both constructors set m_nDataType to COMPONENT after the
    /// BaseUnit constructor has run.
    /// </summary>
    public class BaseComponent : BaseUnit
    {
        /// <summary>
        /// Exchanged under the key TimeZone in the Configuration group; the Recorder copy
        /// constructor assigns this member as it is rather than copying it.
        /// </summary>
        [MessageDistributor(Json.MessageType.Configuration)]
        [JsonProperty("TimeZone")]
        public TimeZoneInfo2 m_TimeZone;

        /// <summary>
        /// Backing field for SystemUuid; neither carries a MessageDistributor attribute.
        /// </summary>
        protected Guid m_SystemUuid;

        public BaseComponent(Guid uuid, Guid parent_uuid, CHANNEL_TYPE type) : base(uuid, parent_uuid, type)
        {
            m_nDataType = DATA_TYPE.COMPONENT;
        }

        public BaseComponent(CHANNEL_TYPE type) : base(type)
        {
            m_nDataType = DATA_TYPE.COMPONENT;
        }

        public Guid SystemUuid
        {
            get { return m_SystemUuid; }
            set { m_SystemUuid = value; }
        }

        /// <summary>
        /// Wraps the inherited m_NetworkInfo; the Recorder copy constructor calls Copy on the value
        /// returned here, so it must not be null there.
        /// </summary>
        [MessageDistributor(Json.MessageType.Configuration)]
        [JsonProperty("NetworkInfo")]
        public NetworkInfo NetInfo
        {
            get { return m_NetworkInfo; }
            set { m_NetworkInfo = value; }
        }

        /// <summary>
        /// Grouped under Network, while NetInfo above is grouped under Configuration.
        /// </summary>
        [MessageDistributor(Json.MessageType.Network)]
        [JsonProperty("SetupURI")]
        public string SetupURI
        {
            get { return m_strSetupURI; }
            set { m_strSetupURI = value; }
        }
    }

    /// <summary>
    /// JSON keys come from JsonProperty, not from field names. Renaming a field keeps the exchanged
    /// format, but changing a key string breaks it for the other parts.
    /// </summary>
    public class Domain : BaseComponent
    {
        [JsonProperty("EventDiscardDuration")]
        public int m_nEventDiscardDuration = 5;
        /// <summary>
        /// The key leaves out the ForEvent ending of the field name, so searching for the key
        /// string will not find the field.
        /// </summary>
        [JsonProperty("UsePriorityColorDisplay")]
        public bool m_bUsePriorityColorDisplayForEvent = false;
        /// <summary>
        /// Logs default to 90 days before expiry.
        /// </summary>
        [JsonProperty("LogExpireDay")]
        public int m_nLogExpireDay = 90;
        /// <summary>
        /// These counts are unsigned, so they cannot hold negative values. Defaults are 3 login
        /// failures, 30 expire days and a notify period of 7.
        /// </summary>
        [JsonProperty("LogInFailCount")]
        public UInt32 m_nLogInFailCnt = 3;
        [JsonProperty("ExpirePassword")]
        public bool m_bExpirePassword = true;
        [JsonProperty("ExpirePasswordDay")]
        public UInt32 m_nExpirePasswordDay = 30;
        [JsonProperty("NotifyPasswordChangePeriod")]
        public UInt32 m_nNotifyPasswordChangePeriod = 7;
        [JsonProperty("CertFileName")]
        public string m_strCertFileName = "";
        [JsonProperty("NTPServerEnabled")]
        public bool m_bNTPServerEnabled = false;
        [JsonProperty("UseNTPEnabled")]
        public bool m_bUseNTPEnabled = false;
        [JsonProperty("NTPHostName")]
        public string m_strNTPHostName = "";
        [JsonProperty("NTPSyncInterval")]
        public int m_nNTPSyncInterval = 0;
        [JsonProperty("PauseFailOver")]
        public bool m_bPauseFailover = false;
        /// <summary>
        /// Int with a default of 0; the meaning of each value is not defined in this class.
        /// </summary>
        [JsonProperty("RecognitionPolicy")]
        public int m_nrecognitionPolicy = 0;
        [JsonProperty("UseParkingCar")]
        public bool m_buseParkingCar = false;

        /// <summary>
        /// Has no JsonProperty, so any key it gets comes from serializer defaults rather than an
        /// explicit string.
        /// </summary>
        public string version = String.Empty;

        /// <summary>
        /// Field initializers run before the base constructor, so the defaults above are already in
        /// place when this empty body runs.
        /// </summary>
        public Domain(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.MANAGEMENT_SERVER)
        {

        }
    }

    public class MediaGateway : BaseComponent
    {
        /// <summary>
        /// The key starts with a lowercase letter, unlike the other keys here; the value lives in
        /// the private m_bFailoverConfig below.
        /// </summary>
        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("useFailOver")]
        public bool UseFailOver
        {
            get { return m_bFailoverConfig; }
            set { m_bFailoverConfig = value; }
        }

        /// <summary>
        /// Only the license flag is in the License group; m_bUseTranscoder below has a key but no
        /// MessageDistributor attribute.
        /// </summary>
        [MessageDistributor(Json.MessageType.License)]
        [JsonProperty("TranscoderLicense")]
        public bool m_bTranscoderLicense = false;
        [JsonProperty("UseTranscoder")]
        public bool m_bUseTranscoder = false;
        /// <summary>
        /// Both usage limits default to 0.
        /// </summary>
        [JsonProperty("MaxCpuUsage")]
        public int m_nMaxCpuUsage = 0;
        [JsonProperty("MaxMemoryUsage")]
        public int m_nMaxMemoryUsage = 0;
        [MessageDistributor(Json.MessageType.Status)]
        [JsonProperty("ProductInfoConfig")]
        public ProductInfoConfig m_ProductInfoList = null;
        /// <summary>
        /// Both ports default to 0 and have no JsonProperty, the same as in SunapiServer.
        /// </summary>
        [MessageDistributor(Json.MessageType.Port)]
        public int ServerPort = 0;
        [MessageDistributor(Json.MessageType.Port)]
        public int ServerSslPort = 0;
        /// <summary>
        /// These three members have no attributes, so they are not placed in any message group.
        /// </summary>
        public Control.LicenseV2 m_License = null;
        public string m_strCurrentLicense = "";
        public int m_nMaxRSCamChannel = 0;

        bool m_bFailoverConfig = false;

        public MediaGateway(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.MEDIA_GATEWAY)
        {
        } 
    }

    public class SunapiServer : BaseComponent
    {
        [MessageDistributor(Json.MessageType.Port)]
        public int ServerPort = 0;
        [MessageDistributor(Json.MessageType.Port)]
        public int ServerSslPort = 0;

        /// <summary>
        /// Passes MEDIA_GATEWAY, the value MediaGateway also uses, so the channel type alone does
        /// not tell the two classes apart.
        /// </summary>
        public SunapiServer(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.MEDIA_GATEWAY)
        {
        } 
    }

    public class TransactionServer : BaseComponent
    {
        /// <summary>
        /// Session ID and server type are both grouped under the TransactionServer message type
        /// through the properties below.
        /// </summary>
        protected string m_strSessionID;
        TRANSACTION_SERVER_TYPE transactionServerType;

        public TransactionServer(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.TRANSACTION_SERVER)
        {
        }

        /// <summary>
        /// MemberwiseClone is shallow: value fields and strings are independent, but reference-type
        /// fields stay shared with the original.
        /// </summary>
        public TransactionServer Copy()
        {
            return (TransactionServer)MemberwiseClone ();
        }

        [MessageDistributor(Json.MessageType.TransactionServer)]
        public string SessionID
        {
            get { return m_strSessionID; }
            set { m_strSessionID = value; }
        }

        [MessageDistributor(Json.MessageType.TransactionServer)]
        public TRANSACTION_SERVER_TYPE TransactionServerType
        {
            get { return transactionServerType; }
            set { transactionServerType = value; }
        }
    }

    /// <summary>
    /// 서비스 서버 클래스
    /// </summary>
    public class ExternalComponentServer : BaseComponent
    {
        /// <summary>
        /// Fixes the channel type to EXTERNAL_COMPONENT_SERVER; nothing else is set here.
        /// </summary>
        public ExternalComponentServer(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.EXTERNAL_COMPONENT_SERVER)
        {
        }

        /// <summary>
        /// Shallow copy, the same as TransactionServer.Copy.
        /// </summary>
        public ExternalComponentServer Copy()
        {
            return (ExternalComponentServer)this.MemberwiseClone();
        }
    }


    public class Recorder : BaseComponent
    {
        /// <summary>
        /// Backing field for RecorderType, set by the first constructor and copied through the
        /// property in the copy constructor.
        /// </summary>
        private RECORDER_TYPE m_nRecoderType;
        [MessageDistributor(Json.MessageType.DeviceStatus)]
        [JsonProperty("MaxBestshot")]
        public uint MaxBestshot = 0;

        /// <summary>
        /// SNMP settings default to version V3 with SHA256_AES128; SnmpMibType keeps the enum's
        /// default value.
        /// </summary>
        public SNMP_MIB_TYPE SnmpMibType;
        public SNMP_VERSION SnmpVersion = SNMP_VERSION.V3;
        public SNMP_AUTH_PRIV SnmpAuthPriv = SNMP_AUTH_PRIV.SHA256_AES128;
        [MessageDistributor(Json.MessageType.Network)]
        [JsonProperty("SSLStatus")]
        public SSL_STATUS m_nSSLStatus;

        [MessageDistributor(Json.MessageType.Role)]
        [JsonProperty("RecorderType")]
        public RECORDER_TYPE RecorderType
        {
            get { return m_nRecoderType; }
            set { m_nRecoderType = value; }
        }

        /// <summary>
        /// Backing field for UserAuthorityKey, grouped under Status.
        /// </summary>
        string m_strUserAuthorityKey;

        [MessageDistributor(Json.MessageType.Status)]
        [JsonProperty("UserAuthorityKey")]
        public string UserAuthorityKey
        {
            get { return m_strUserAuthorityKey; }
            set { m_strUserAuthorityKey = value; }
        }

        /// <summary>
        /// cctv에서 녹화서버 설정을 변경할 수 있는지 알려주는 속성이다.
        /// </summary>
        bool m_bConfigurable = false;

        [MessageDistributor(Json.MessageType.Attribute)]
        [JsonProperty("Configurable")]
        public bool Configurable
        {
            get { return m_bConfigurable; }
            set { m_bConfigurable = value; }
        }
        /// <summary>
        /// New recorders start configurable even though the field default is false.
        /// </summary>
        public Recorder(Guid uuid, Guid parent_uuid, RECORDER_TYPE recoderType) : base(uuid, parent_uuid, CHANNEL_TYPE.RECORDER_SERVER)
        {
            // The caller supplies the recorder type; the channel type is always RECORDER_SERVER.
            m_nRecoderType = recoderType;
            m_bConfigurable = true;
        }

        /// <summary>
        /// Copy constructor. The source's NetInfo and m_lstTempParam must be non-null, or
        /// NetInfo.Copy() and the Dictionary constructor throw.
        /// </summary>
        public Recorder(Recorder recorder) : base(recorder.Uuid, recorder.ParentUuid, CHANNEL_TYPE.RECORDER_SERVER)
        {
            // Base members are copied one by one through their properties; any BaseUnit member not
            // listed keeps the value the base constructor gave it.
            Name = recorder.Name;
            Description = recorder.Description;
            PeerAddress = recorder.PeerAddress;
            Capability = recorder.Capability;
            Extension = recorder.Extension;
            ExtUuid = recorder.ExtUuid;
            Disable = recorder.Disable;
            Name2 = recorder.Name2;
            Order = recorder.Order;
            CreateTime = recorder.CreateTime;
            Status = recorder.Status;
            // A new dictionary, so later parameter edits on either recorder do not reach the
            // other.
            Dictionary<string, string> lstTempParam = new Dictionary<string, string> (recorder.m_lstTempParam); 
            m_lstTempParam = lstTempParam;
            // SystemUuid is a Guid value, so the copy is independent; m_TimeZone is assigned as it
            // is.
            SystemUuid = recorder.SystemUuid;
            m_TimeZone = recorder.m_TimeZone;

            // NetInfo gets its own copy, while the members above are assigned as they are.
            NetInfo = recorder.NetInfo.Copy ();
            // SnmpMibType, SnmpVersion, SnmpAuthPriv and m_nSSLStatus are not copied, so the new
            // recorder keeps their initial values, for example SnmpVersion V3 even when the source
            // uses another version.
            RecorderType = recorder.RecorderType;
            UserAuthorityKey = recorder.UserAuthorityKey;
            Configurable = recorder.Configurable;
            MaxBestshot = recorder.MaxBestshot;
        }
    }
}
