/*
 * Defines the command messages that are serialized to JSON with Newtonsoft.Json. BaseCommand marks
 * every command as DATA_TYPE.COMMAND and stamps it with its construction tick. The four message
 * classes all derive from it. Wire fields carry the Json.MessageDistributor(Command) attribute.
 * LoginDigest goes out under its own field names, while LogInMedia, MediaReq and MediaCtrl rename
 * their prefixed fields through JsonProperty. MediaReq also holds members without those attributes
 * and can be copied shallowly.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>
    /// The initializer of m_nCreateTick runs before the constructor body, so every command,
    /// including the derived classes below, is stamped at creation. The field is private and
    /// assigned nowhere else, so the stamp cannot be changed afterwards.
    /// </summary>
    [Serializable]
    public class BaseCommand : BaseObj
    {
        /// <summary>
        /// GetTickCount counts milliseconds since boot in 32 bits and wraps after about 49.7 days.
        /// Compare ticks by unsigned subtraction rather than with &lt; or &gt;.
        /// </summary>
        uint m_nCreateTick = Win32API.GetTickCount();
        /// <summary>
        /// Example of the unsigned rule: a command created at 4294967290 and read at 5 after the
        /// counter wraps gives 5 - 4294967290 = 11 ms in unchecked uint arithmetic. A plain
        /// comparison would instead place the creation in the future.
        /// </summary>
        public uint CreateTick { get { return m_nCreateTick; } }

        /// <summary>
        /// The derived classes declare no constructors, so their implicit constructors call this
        /// one. Each of them therefore reports DATA_TYPE.COMMAND in the inherited m_nDataType.
        /// </summary>
        public BaseCommand()
        {
            m_nDataType = DATA_TYPE.COMMAND;
        }
    }

    /// <summary>
    /// Carries a digest login: Realm, Nonce, Cnonce, Nc and Qop travel together with the computed
    /// Response, and the class has no password field. With no JsonProperty attributes,
    /// Newtonsoft.Json uses the field names themselves on the wire, so renaming any of these fields
    /// changes the message format.
    /// </summary>
    [Serializable]
    public class LoginDigest : BaseCommand
    {
        /// <summary>
        /// The library's DIGEST_ALGORITHM (Enum.cs): DEFAULT and MD5 share the value 0, so an unset
        /// Algorithm means MD5.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command)]
        public DIGEST_ALGORITHM Algorithm;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public string Realm = "";

        /// <summary>
        /// Defaults to "auth"; the client computes Response from these fields.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command)]
        public string Qop = "auth";

        [Json.MessageDistributor(Json.MessageType.Command)]
        public string UserName = "";

        [Json.MessageDistributor(Json.MessageType.Command)]
        public string Nonce = "";

        [Json.MessageDistributor(Json.MessageType.Command)]
        public string Cnonce = "";

        [Json.MessageDistributor(Json.MessageType.Command)]
        public string Nc = "";

        [Json.MessageDistributor(Json.MessageType.Command)]
        public string Response = "";

        [Json.MessageDistributor(Json.MessageType.Command)]
        public string HostName = "";

        [Json.MessageDistributor(Json.MessageType.Command)]
        public string DomainVersion = "";

        [Json.MessageDistributor(Json.MessageType.Command)]
        public System.Guid DomainUuid = System.Guid.Empty;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public STREAM_TYPE SessionType;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public MODEL_TYPE ClientType;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public uint ParentSessionID;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public uint SessionID;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public bool UseSSL;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public UInt16 SSLPort;
    }

    /// <summary>
    /// JsonProperty fixes the wire names to match the field names of LoginDigest. The C# fields can
    /// be renamed freely, but changing these strings changes the message format.
    /// </summary>
    [Serializable]
    public class LogInMedia : BaseCommand
    {
        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty("SessionType")]
        public STREAM_TYPE m_nSessType;

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty("ClientType")]
        public MODEL_TYPE m_nClientType;

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty("ID")]
        public string m_strID = "";

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty("Password")]
        public string m_strPassword = "";

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty("DomainVersion")]
        public string m_strDomainVersion = "";

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty("ParentSessionID")]
        public uint m_nParentSessID;

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty("SessionID")]
        public uint m_nSessID;

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty("HostName")]
        public string m_strHostName = "";

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty("UseSSL")]
        public bool m_bUseSSL;

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty("SSLPort")]
        public UInt16 m_nSSLPort;
    }

    /// <summary>
    /// Requests a media stream selected by MediaID, Profile and ProfileType. The attributed fields
    /// form the message, and the unattributed block further down holds extra state kept on the same
    /// object.
    /// </summary>
    [Serializable]
    public class MediaReq : BaseCommand
    {
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("ProfileType")]
        public PROFILE_TYPE m_nProfileType;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("Profile")]
        public uint m_nProfile;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("MediaID")]
        public uint m_nMediaID;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("StreamType")]
        public STREAM_TYPE m_nStreamType;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("Pause")]
        public bool m_bPause;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("MulticastVideoPort")]
        public UInt16 m_nMulticastPort;

        /// <summary>
        /// Despite the field name, this is sent as the audio port. m_nMulticastPort carries the
        /// video port.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("MulticastAudioPort")]
        public UInt16 m_nMulticastPort2;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("MultiBackupCount")]
        public uint m_nMultiBackupCount;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("MetadataType")]
        public METADATA_TYPE m_nMetadataType;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("TranscoderProfile")]
        public TRANSCODER_PROFILE_TYPE m_nTranscoderProfile;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("AgentMID")]
        public uint m_nAgentMID;

        /// <summary>
        /// Starts as an empty list rather than null, so a new request serializes TimeList as an
        /// empty array and callers can Add entries without a null check. Each TimeInfo holds one
        /// start and end pair.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("TimeList")]
        public List<TimeInfo> m_lstTime = new List<TimeInfo>();
        /// <summary>
        /// Defaults to -1 rather than 0.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("TrackID")]
        public int m_nTrackID = -1;

        /// <summary>
        /// A new request asks for TCP unless ProtocolType is changed.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("ProtocolType")]
        public MEDIA_PROTOCOL_TYPE m_nPtclType = MEDIA_PROTOCOL_TYPE.TCP;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("MulticastIP")]
        public string m_strMulticastIP = "";
        
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("PlaybackSessionID")]
        public System.Guid m_PlaybackSessionID = System.Guid.Empty;


        /// <summary>
        /// These members carry neither the MessageDistributor nor the JsonProperty attribute used
        /// by the wire fields above.
        /// </summary>
        public uint m_nScreenID;
        public uint m_nTileID;
        public String m_strPassword = "";
        public bool m_bEncrypted;
        public IManager.DeleOnMedia D_OnMedia = null;
        public bool m_bLogInsert;
        public String m_strFileName = "";
        public bool m_bSyncPlayback = true;

        /// <summary>
        /// Holds one interval of TimeList, sent as StartTime and EndTime.
        /// </summary>
        [Serializable]
        public class TimeInfo
        {
            [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("StartTime")]
            public SYSTEM_TIME m_tStart;

            [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("EndTime")]
            public SYSTEM_TIME m_tEnd;
        }

        /// <summary>
        /// The copy is shallow, so m_lstTime and D_OnMedia are shared. Adding time entries to the
        /// copy also changes the original.
        /// </summary>
        public MediaReq Copy()
        {
            // MemberwiseClone runs no constructor, so the copy keeps the original CreateTick
            // rather than taking a new one. Value fields such as ports and IDs become independent
            // of the original.
            return (MediaReq)this.MemberwiseClone();
        }

    }

    /// <summary>
    /// Addresses a media by MediaID and Profile, with Control naming the action and Speed and
    /// StartTime as its parameters. Several wire names here, such as Profile, MediaID, StreamType,
    /// StartTime, TrackID and PlaybackSessionID, match those of MediaReq.
    /// </summary>
    [Serializable]
    public class MediaCtrl : BaseCommand
    {
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("Profile")]
        public uint m_nProfile;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("MediaID")]
        public uint m_nMediaID;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("Control")]
        public MEDIA_CONTROL m_nControl;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("Speed")]
        public int m_nSpeed;
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("StartTime")]
        public SYSTEM_TIME m_tStart;
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("StreamType")]
        public STREAM_TYPE m_nStreamType;
        /// <summary>
        /// Sits between wire fields but carries no attributes, like the MediaReq member of the same
        /// name.
        /// </summary>
        public IManager.DeleOnMedia D_OnMedia = null;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("MediaControlID")]
        public int m_nMediaControlID;
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("RecType")]
        public uint m_nRecType;
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("ProfileType")]
        public PROFILE_TYPE m_nProfileType;

        /// <summary>
        /// Like D_OnMedia, these two carry no wire attributes.
        /// </summary>
        public uint m_nUserDefinedEventType;
        public uint m_nUserDefinedRecPeriod;
        /// <summary>
        /// TrackID also defaults to -1 here, so a control built without setting it holds the same
        /// value as a fresh MediaReq.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("TrackID")]
        public int m_nTrackID = -1;

        [Json.MessageDistributor(Json.MessageType.Command), JsonProperty("PlaybackSessionID")]
        public System.Guid m_PlaybackSessionID = System.Guid.Empty;
    }
}
