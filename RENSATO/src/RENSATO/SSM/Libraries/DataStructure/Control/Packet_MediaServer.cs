using System.Collections.Generic;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    // Types that 016 also defines: the 016 copy is built (README).
#if TWIN_OF_016
    [System.Serializable()]
    public class BackupFileSize : BaseObject
    {
        [MessageDistributor(MessageType.Command)][JsonProperty("ProfileType")] public PROFILE_TYPE m_nProfileType;
        [MessageDistributor(MessageType.Command)][JsonProperty("StartTime")] public SYSTEM_TIME m_tStart;
        [MessageDistributor(MessageType.Command)][JsonProperty("EndTime")] public SYSTEM_TIME m_tEnd;
        /// <summary>
        /// Unsigned 64-bit, so a total size is never negative and can pass 4 GB.
        /// </summary>
        [MessageDistributor(MessageType.Command)][JsonProperty("TotalBytes")] public ulong m_nTotalBytes;
        /// <summary>
        /// Starts as an empty list so callers can add cameras without a null check; an empty list
        /// goes out as an empty array.
        /// </summary>
        [MessageDistributor(MessageType.Command)][JsonProperty("BackupCameraList")] public List<BackupCamera> m_lstBackupCamera = new List<BackupCamera>();
        public BackupFileSize() : base(ObjectType.COMMAND)
        { }

        [System.Serializable()]
        public class BackupCamera
        {
            [MessageDistributor(MessageType.Command)][JsonProperty("CamUuid")] public System.Guid m_CamUuid;
            /// <summary>
            /// -1 is the default when no track is chosen for this camera.
            /// </summary>
            [MessageDistributor(MessageType.Command)][JsonProperty("TrackID")] public int m_nTrackID= -1;
        }
    }
    [System.Serializable()]
    public class PTZAuthority : BaseObject
    {
        
        public PTZAuthority() : base(ObjectType.COMMAND)
        { }
    }
#endif

    [System.Serializable()]
    public class LicensePlateInfo : BaseObject
    {
        public string LicensePlate = "";
        public LicensePlateInfo() : base(ObjectType.COMMAND)
        { }
    }
#if TWIN_OF_016
    public class SetNetworkInfo : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        public string IP;
        [MessageDistributor(MessageType.Command)]
        public string SubnetMask;
        [MessageDistributor(MessageType.Command)]
        public string Gateway;
        public SetNetworkInfo() : base(ObjectType.COMMAND) {}
    }
    [System.Serializable()]
    public class AlarmOutTypeInfo : BaseObject
    {
        /// <summary>
        /// Numeric values 0 and 1 are fixed, so the order must not change if the value is sent as a
        /// number.
        /// </summary>
        public enum ALARM_OUT_TYPE
        {
            NORMAL_OPEN=0,
            NORMAL_CLOSE=1
        }
        [MessageDistributor(MessageType.Command)]
        public ALARM_OUT_TYPE AlarmOutType;
        public AlarmOutTypeInfo() : base(ObjectType.COMMAND) {}
    }
    public class BuzzerControl : BaseObject
    {
        [MessageDistributor(MessageType.Command)] public BUZZER_STATUS Status;
        public BuzzerControl() : base(ObjectType.COMMAND) {}
    }
    public class HWStatus : BaseObject
    {
        [MessageDistributor(MessageType.FileTransfer)] public HW_STATUS Status;

        public HWStatus() : base(ObjectType.COMMAND) { }
        /// <summary>
        /// Chains to the parameterless constructor so the object type is COMMAND before Uuid and
        /// Status are assigned.
        /// </summary>
        public HWStatus(System.Guid uuid, HW_STATUS status) : this()
        {
            this.Uuid = uuid;
            this.Status = status;
        }
        /// <summary>
        /// Exposes Status as its raw numeric value; the setter casts any uint to HW_STATUS without
        /// a range check, so values outside the enum are kept as they are.
        /// </summary>
        public uint StatusEx { get { return (uint)this.Status; } set { this.Status = (HW_STATUS)value; } }
    }
    public class RegisterLow4SSMReulst : BaseObject
    {
        /// <summary>
        /// Maps each device Guid to its result; Dictionary keys are unique, so a Guid appears at
        /// most once.
        /// </summary>
        [MessageDistributor(MessageType.FileTransfer)] public Dictionary<System.Guid, bool> Result = new Dictionary<System.Guid, bool>();
        public RegisterLow4SSMReulst() : base(ObjectType.NONE) { }
    }
    public class RtspSessionKeyInfo : BaseObject
    {
        
        [MessageDistributor(MessageType.FileTransfer)] public List<uint> SessionKeyList = new List<uint>();
        public RtspSessionKeyInfo() : base(ObjectType.COMMAND) { }
    }
#endif
    public class MetaFrameCapability : BaseObject
    {
        /// <summary>
        /// Kept in a separate field from Capability; nothing here checks that the two agree.
        /// </summary>
        [MessageDistributor(MessageType.FileTransfer)] public uint CapabilitySize;
        [MessageDistributor(MessageType.FileTransfer)] public string Capability;
        public MetaFrameCapability() : base(ObjectType.COMMAND) { }
    }
    public class GeolocationData : BaseObject
    {
        [MessageDistributor(MessageType.FileTransfer)] public float Latitude;
        [MessageDistributor(MessageType.FileTransfer)] public float Longitude;
        [MessageDistributor(MessageType.FileTransfer)] public float Elevation;
        public GeolocationData() : base(ObjectType.COMMAND) { }
    }
    public class PowerShutdown : BaseObject
    {
        public PowerShutdown() : base(ObjectType.COMMAND) { }
    }
    public class MetadataShare : BaseObject
    {
        public METADATA_SHARE_MODE Mode;
        public MetadataShare() : base(ObjectType.COMMAND) { }
    }

    [System.Serializable()]
    public class CloudPushMessage
    {
        public MobilePushMessage message;
        /// <summary>
        /// Every push envelope carries the type "wra" unless a caller changes it after
        /// construction.
        /// </summary>
        public string type = "wra";
        /// <summary>
        /// Stores the given message reference as it is; a null message is not rejected here.
        /// </summary>
        public CloudPushMessage(MobilePushMessage message)
        {
            this.message = message;
        }
    }
    [System.Serializable()]       
    public class MobilePushMessage
    {
        public string push_type;
        public string model;
        public string deviceId;
        public long event_time;
        /// <summary>
        /// Serialized under the JSON name "event" in place of the field name.
        /// </summary>
        [JsonProperty("event")]
        public List<MobileEvent> mobileEvents = new List<MobileEvent>();

        public class MobileEvent
        {
            public string rule_name;
            public long time;
            public List<MobileSubEvent> sub_events = new List<MobileSubEvent>();
        }

        public class MobileSubEvent
        { 
            public string event_type;
            /// <summary>
            /// Channel numbers are 64-bit and start as an empty list, so a sub-event with no
            /// channels writes an empty array.
            /// </summary>
            public List<long> channel = new List<long>();
        
        }


    }

    /// <summary>
    /// Authentication인 경우 challenge 응답을 위해 사용됨
    /// </summary>
    public class DigestAuthenticationInfo : BaseObject
    {
        public string userName;
        public string realm;
        public string nonce;
        public string uri;
        public string algorithm;
        public string response;
        public string opaque;
        public string qop;
        public string nc;
        public string cNonce;
        public string method;
    }
}
