/*
 * Defines the command payloads exchanged between managers, each a BaseObject built with
 * ObjectType.COMMAND and holding plain public fields. Almost every field carries a
 * MessageDistributor attribute that tags it as Command data, and password data is tagged Security
 * instead. Most classes also use JsonProperty to give their m_-prefixed fields short JSON names;
 * LoginDigest and MultiPasswordInfo do not, so their member names are the keys. Fields without a
 * MessageDistributor tag, such as callbacks, raw frame bytes and a few counters, sit beside the
 * tagged payload. MediaTalkCtrl builds its target list through AddTalkEntry, and SearchAuthority
 * nests a MultiPasswordInfo for extra passwords.
 */
using System;
using Newtonsoft.Json;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using System.Collections.Generic;
using RENSATO.SSM.MediaServer.Library;
using RENSATO.SSM.Libraries.DataStructure.Object;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>
    /// Login request carrying digest-authentication values (realm, nonces, nonce count, qop,
    /// response) plus the session and client identity, serialized under the member names because no
    /// JsonProperty renames them.
    /// </summary>
    [Serializable]
    public class LoginDigest : BaseObject
    {
        public LoginDigest() : base(ObjectType.COMMAND) { }

        [MessageDistributor(MessageType.Command)]
        public DIGEST_ALGORITHM Algorithm;  // four Byte
        [MessageDistributor(MessageType.Command)]
        public STREAM_TYPE SessionType;     // four bytes
        [MessageDistributor(MessageType.Command)]
        public MODEL_TYPE ClientType;       // four bytes
        [MessageDistributor(MessageType.Command)]
        public uint ParentSessionID;
        [MessageDistributor(MessageType.Command)]
        public uint SessionID;
        [MessageDistributor(MessageType.Command)]
        public bool UseSSL;
        [MessageDistributor(MessageType.Command)]
        public ushort SSLPort;

        [MessageDistributor(MessageType.Command)]
        public string Realm = ""; //  32 bytes
        /// <summary>
        /// Qop starts as "auth" rather than empty, so an object sent without setting it still
        /// declares a quality of protection; the other strings start as "" rather than null.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public string Qop = "auth"; // four bytes or more
        [MessageDistributor(MessageType.Command)]
        public string UserName = ""; // 256 bytes
        [MessageDistributor(MessageType.Command)]
        public string Nonce = "";  //128 bytes +1
        [MessageDistributor(MessageType.Command)]
        public string Cnonce = ""; // 128 bytes +1 
        [MessageDistributor(MessageType.Command)]
        public string Nc = ""; // 8 bytes
        [MessageDistributor(MessageType.Command)]
        public string Response = ""; // 128 bytes +1 
        [MessageDistributor(MessageType.Command)]
        public string HostName = "";

        [MessageDistributor(MessageType.Command)]
        public string DomainVersion = "";

        /// <summary>
        /// Guid.Empty marks the domain as not set until a caller assigns a real identifier.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public Guid DomainUuid = Guid.Empty;
    }

    /// <summary>
    /// Plain ID and password login with the same session fields as LoginDigest, but JsonProperty
    /// maps each m_-prefixed field to a shorter name, for example m_nSessType to "SessionType".
    /// </summary>
    [Serializable]
    public class LogInMedia : BaseObject
    {
        public LogInMedia() : base(ObjectType.COMMAND) { }

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SessionType")]
        public STREAM_TYPE m_nSessType;     // four bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ClientType")]
        public MODEL_TYPE m_nClientType;   // four bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ParentSessionID")]
        public uint m_nParentSessID;       // four bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SessionID")]
        public uint m_nSessID;             // four bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("UseSSL")]
        public bool m_bUseSSL;             // 1 byte
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SSLPort")]
        public ushort m_nSSLPort;           // two bytes

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ID")]
        public string m_strID = "";       // 128 bytes
        /// <summary>
        /// Tagged Security instead of Command, which sets the password apart from the rest of the
        /// login fields for whatever reads the MessageDistributor tag.
        /// </summary>
        [MessageDistributor(MessageType.Security)]
        [JsonProperty("Password")]
        public string m_strPassword = "";    // 128 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("HostName")]
        public string m_strHostName = ""; // 512 bytes

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("DomainVersion")]
        public string m_strDomainVersion = ""; // 512 bytes
    }

    /// <summary>
    /// Playback or live media control request: which profile and media to act on, the control verb,
    /// speed, start time and stream type.
    /// </summary>
    [Serializable]
    public class MediaCtrl : BaseObject
    {
        public MediaCtrl() : base(ObjectType.COMMAND) { }

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Profile")]
        public uint m_nProfile;             // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MediaID")]
        public uint m_nMediaID;             // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Control")]
        public MEDIA_CONTROL m_nControl;    // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Speed")]
        public int m_nSpeed;                // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("StartTime")]
        public SYSTEM_TIME m_tStart;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("StreamType")]
        public STREAM_TYPE m_nStreamType;   // 4 bytes
        
        /// <summary>
        /// Callback of the OnMedia delegate type, carrying neither MessageDistributor nor
        /// JsonProperty, unlike the payload fields around it.
        /// </summary>
        public OnMedia D_OnMedia;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MediaControlID")]
        public int m_nMediaControlID;   // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("RecType")]
        public uint m_nRecType;         // 4 bytes
        /// <summary>
        /// This field and the next carry no attributes, so they are not part of the tagged Command
        /// set.
        /// </summary>
        public uint m_nUserDefinedEventType;    // 4 bytes
        public uint m_nUserDefinedRecPeriod;    // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("TrackID")]
        public int m_nTrackID = -1;    // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ProfileType")]
        public PROFILE_TYPE m_nProfileType = PROFILE_TYPE.RECORD;    // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("PlaybackSessionID")]
        public Guid m_PlaybackSessionID = Guid.Empty;
    }

    [Serializable]
    public class MediaTalkCtrl : BaseObject
    {
        /// <summary>
        /// One talk target, identified by its own Uuid, an optional parent Uuid, and the profile
        /// and media IDs; its only constructor requires all four values.
        /// </summary>
        [Serializable]
        public class TalkEntry
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Profile")]
            public uint m_nProfile;     // 4 bytes
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("MediaID")]
            public uint m_nMediaID;     // 4 bytes
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Uuid")]
            public Guid m_Uuid;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("ParentUuid")]
            public Guid m_ParentUuid;

            /// <summary>
            /// The first argument is stored as m_Uuid and the last as m_ParentUuid, so argument
            /// order decides which GUID is the entry and which its parent.
            /// </summary>
            public TalkEntry(Guid cam_uuid, uint nProfile, uint nMediaID, Guid device_uuid)
            {
                this.m_Uuid = cam_uuid;
                this.m_nProfile = nProfile;
                this.m_nMediaID = nMediaID;
                this.m_ParentUuid = device_uuid;
            }
        }

        public MediaTalkCtrl() : base(ObjectType.COMMAND) { }

        /// <summary>
        /// Overload for a target without a parent device: it passes Guid.Empty as the parent Uuid.
        /// </summary>
        public void AddTalkEntry(Guid cam_uuid, uint nProfile, uint nMediaID)
        {
            TalkEntry te = new TalkEntry(cam_uuid, nProfile, nMediaID, Guid.Empty);
            // No duplicate check, so adding the same camera and profile twice yields two entries.
            m_lstEntry.Add(te);
        }

        public void AddTalkEntry(Guid cam_uuid, uint nProfile, uint nMediaID, Guid device_uuid)
        {
            TalkEntry te = new TalkEntry(cam_uuid, nProfile, nMediaID, device_uuid);
            m_lstEntry.Add(te);
        }

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CodecType")]
        public CODEC_TYPE m_nCodec;     // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Parameter")]
        public uint m_nParam;           // 4 bytes

        public bool bForcedTalkStart;
        /// <summary>
        /// Raw talk audio of any length, left untagged and not renamed for JSON.
        /// </summary>
        public byte[] m_btFrameData;     // n bytes

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Control")]
        public MEDIA_CONTROL m_nControl = MEDIA_CONTROL.TALK_STOP;    // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("EntryList")]
        public List<TalkEntry>   m_lstEntry = new List<TalkEntry>();    // n bytes
    }

    /// <summary>
    /// Multicast setup for one profile and media: group address, two ports and a TTL.
    /// </summary>
    [Serializable]
    public class MulticastInfo : BaseObject
    {
        public MulticastInfo() : base(ObjectType.COMMAND) { }

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Profile")]
        public uint   m_nProfile;        // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MediaID")]
        public uint   m_nMediaID;        // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MulticastPort")]
        public ushort m_nMulticastPort;  // 2 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MulticastPort2")]
        public ushort m_nMulticastPort2;  // 2 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("TTL")]
        public int    m_nTTL;            // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MulticastIP")]
        public string m_strMulticastIP = "";    // 64 bytes
    }

    [Serializable]
    public class AlarmOutCtrl : BaseObject
    {
        public AlarmOutCtrl() : base(ObjectType.COMMAND) { }

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Status")]
        public int m_nStatus;              // 4 bytes
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Duration")]
        public int m_nDuration;            // 4 bytes
    }

    [Serializable]
    public class DeviceInfo : BaseObject
    {
        public DeviceInfo() : base(ObjectType.COMMAND) { }

        /// <summary>
        /// The only field and untagged, so this command carries no MessageDistributor data.
        /// </summary>
        public System.DateTime m_tDeviceTime;
    }

    /// <summary>
    /// Authority lookup for a stream type, with extra passwords in the nested MultiPasswordInfo;
    /// m_nCnxID2 and IsRecorder are untagged.
    /// </summary>
    [Serializable]
    public class SearchAuthority : BaseObject
    {
        public SearchAuthority() : base(ObjectType.COMMAND) { }

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("StreamType")]
        public STREAM_TYPE m_nStreamType;  // 4 bytes
        public uint m_nCnxID2;            // 4 bytes
        public bool IsRecorder;
        [MessageDistributor(MessageType.Command)]
        public MultiPasswordInfo m_MultiPasswordInfo = new MultiPasswordInfo();
    }

    [Serializable]
    public class MultiPasswordInfo : BaseObject
    {
        public MultiPasswordInfo() : base(ObjectType.COMMAND) { }

        /// <summary>
        /// The Security tag sits on the property, not the backing field; the setter accepts any
        /// list, including null, which later reads then return.
        /// </summary>
        [MessageDistributor(MessageType.Security)]
        public List<string> AdditionalPasswordList
        {
            get { return m_lstAdditionalPassword; }
            set { m_lstAdditionalPassword = value; }
        }

        /// <summary>
        /// Starts empty, so a new object reads back an empty list rather than null.
        /// </summary>
        List<string> m_lstAdditionalPassword = new List<string>();
    }
}
