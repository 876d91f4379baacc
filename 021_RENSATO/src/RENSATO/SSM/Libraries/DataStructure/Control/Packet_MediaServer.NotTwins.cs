// Types of Packet_MediaServer.cs that 016 has no copy of. Packet_MediaServer.cs itself is out of the build: its other types are
// built from the 016 copies (README). Copied unchanged.
using System.Collections.Generic;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [System.Serializable()]
    public class LicensePlateInfo : BaseObject
    {
        public string LicensePlate = "";
        public LicensePlateInfo() : base(ObjectType.COMMAND)
        { }
    }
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
