/*
 * A command request for media, built as a BaseObject of type COMMAND. It carries profile and
 * stream choices, a track, the transport, multicast addresses and ports, transcoding, a playback
 * session, a list of time ranges and two OnMedia callbacks. Fields tagged
 * MessageDistributor(Command) carry JsonProperty names, and WriteJsonData writes those same names
 * by hand in a fixed order, nesting each TimeInfo through its own WriteJsonData. ToJson wraps that
 * output in one JSON object. Copy is shallow, so the time list and the callbacks stay shared with
 * the original.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace mediaserver.weldelor.objects
{
    [Serializable]
    public class MediaReq : BaseObject
    {
        /// <summary>
        /// Neither callback is written to JSON, and Copy shares the same delegates.
        /// </summary>
        public OnMedia funcOnMedia;
        public OnMedia funcOnRecMedia;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Profile")]
        public uint m_nProfile;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MediaID")]
        public uint m_nMediaID;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("StreamType")]
        public STREAM_TYPE m_nStreamType;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Pause")]
        public bool m_bPause;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ProfileType")]
        public PROFILE_TYPE m_nProfileType = PROFILE_TYPE.RECORD;

        /// <summary>
        /// Starts as an empty list, which gives "TimeList":[] if nothing is added; Copy shares this
        /// same list instance.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("TimeList")]
        public List<TimeInfo> m_lstTime = new List<TimeInfo>();

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("TrackID")]
        public int m_nTrackID = -1;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ProtocolType")]
        public MEDIA_PROTOCOL_TYPE m_nPtclType = MEDIA_PROTOCOL_TYPE.TCP;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MulticastIP")]
        public string m_strMulticastIP = "";

        /// <summary>
        /// Sent as MulticastVideoPort; m_nMulticastPort2 below is the one sent as
        /// MulticastAudioPort.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MulticastVideoPort")]
        public ushort m_nMulticastPort;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MulticastAudioPort")]
        public ushort m_nMulticastPort2;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MultiBackupCount")]
        public uint m_nMultiBackupCount;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MetadataType")]
        public METADATA_TYPE m_nMetadataType;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("TranscoderProfile")]
        public TRANSCODER_PROFILE_TYPE m_nTranscoderProfile;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("AgentMID")]
        public uint m_nAgentMID;

        /// <summary>
        /// This field and the four after it carry no MessageDistributor or JsonProperty tag, and
        /// WriteJsonData does not write them.
        /// </summary>
        public uint m_nScreenID;

        public uint m_nTileID;

        public bool m_bEncrypted;

        public string m_strPassword = "";

        public string m_strFileName = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("PlaybackSessionID")]
        public Guid m_PlaybackSessionID = Guid.Empty;


        /// <summary>
        /// Fixes DataType to COMMAND for every request.
        /// </summary>
        public MediaReq() : base(ObjectType.COMMAND)
        {
        }
        /// <summary>
        /// MemberwiseClone copies value fields and string references, but m_lstTime and both
        /// callbacks are the same instances in the copy, so adding a TimeInfo to one shows in both.
        /// </summary>
        public MediaReq Copy()
        {
            return (MediaReq)this.MemberwiseClone();
        }

        /// <summary>
        /// One time range. It is not a BaseObject, so its WriteJsonData is a plain virtual method,
        /// not an override.
        /// </summary>
        [Serializable]
        public class TimeInfo
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("StartTime")]
            public SYSTEM_TIME m_tStart;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("EndTime")]
            public SYSTEM_TIME m_tEnd;

            /// <summary>
            /// Writes two name/value pairs, StartTime and EndTime, each a nested object, into an
            /// object the caller has already opened.
            /// </summary>
            public virtual void WriteJsonData(ref JsonWriter writer)
            {
                writer.WritePropertyName("StartTime");
                writer.WriteStartObject();
                // Only year, month, day, hour, minute, second and bDST are written for each end of
                // the range.
                writer.WritePropertyName("wYear"); writer.WriteValue(this.m_tStart.wYear);
                writer.WritePropertyName("wMonth"); writer.WriteValue(this.m_tStart.wMonth);
                writer.WritePropertyName("wDay"); writer.WriteValue(this.m_tStart.wDay);
                writer.WritePropertyName("wHour"); writer.WriteValue(this.m_tStart.wHour);
                writer.WritePropertyName("wMinute"); writer.WriteValue(this.m_tStart.wMinute);
                writer.WritePropertyName("wSecond"); writer.WriteValue(this.m_tStart.wSecond);
                writer.WritePropertyName("bDST"); writer.WriteValue(this.m_tStart.bDST);
                writer.WriteEndObject();
                writer.WritePropertyName("EndTime");
                writer.WriteStartObject();
                writer.WritePropertyName("wYear"); writer.WriteValue(this.m_tEnd.wYear);
                writer.WritePropertyName("wMonth"); writer.WriteValue(this.m_tEnd.wMonth);
                writer.WritePropertyName("wDay"); writer.WriteValue(this.m_tEnd.wDay);
                writer.WritePropertyName("wHour"); writer.WriteValue(this.m_tEnd.wHour);
                writer.WritePropertyName("wMinute"); writer.WriteValue(this.m_tEnd.wMinute);
                writer.WritePropertyName("wSecond"); writer.WriteValue(this.m_tEnd.wSecond);
                writer.WritePropertyName("bDST"); writer.WriteValue(this.m_tEnd.bDST);
                writer.WriteEndObject();
            }
        }

        /// <summary>
        /// Key order in the output is ParentUuid and Uuid from the base, then TypeName, then the
        /// scalar fields, with TimeList last. This method does not call WriteDistributedMembers, so
        /// a new tagged field reaches the JSON only if it is also written here.
        /// </summary>
        public override void WriteJsonData(ref JsonWriter writer)
        {
            base.WriteJsonData(ref writer);
            writer.WritePropertyName("TypeName"); writer.WriteValue(this.TypeName);
            writer.WritePropertyName("ProfileType"); writer.WriteValue(this.m_nProfileType);
            writer.WritePropertyName("Profile"); writer.WriteValue(this.m_nProfile);
            writer.WritePropertyName("MediaID"); writer.WriteValue(this.m_nMediaID);
            writer.WritePropertyName("StreamType"); writer.WriteValue(this.m_nStreamType);
            writer.WritePropertyName("TrackID"); writer.WriteValue(this.m_nTrackID);
            writer.WritePropertyName("Pause"); writer.WriteValue(this.m_bPause);
            writer.WritePropertyName("ProtocolType"); writer.WriteValue(this.m_nPtclType);
            writer.WritePropertyName("MulticastIP"); writer.WriteValue(this.m_strMulticastIP);
            writer.WritePropertyName("MulticastVideoPort"); writer.WriteValue(this.m_nMulticastPort);
            writer.WritePropertyName("MulticastAudioPort"); writer.WriteValue(this.m_nMulticastPort2);
            writer.WritePropertyName("MultiBackupCount"); writer.WriteValue(this.m_nMultiBackupCount);
            writer.WritePropertyName("MetadataType"); writer.WriteValue(this.m_nMetadataType);
            writer.WritePropertyName("TranscoderProfile"); writer.WriteValue(this.m_nTranscoderProfile);
            writer.WritePropertyName("AgentMID"); writer.WriteValue(this.m_nAgentMID);
            writer.WritePropertyName("PlaybackSessionID"); writer.WriteValue(this.m_PlaybackSessionID);
            writer.WritePropertyName("TimeList");
            writer.WriteStartArray();
            // Each range becomes {"StartTime":{...},"EndTime":{...}} inside the array, so two
            // ranges give two such objects.
            foreach (TimeInfo time in this.m_lstTime)
            {
                writer.WriteStartObject();
                time.WriteJsonData(ref writer);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
        }
        /// <summary>
        /// Returns one complete JSON object, for example
        /// {"ParentUuid":...,"Uuid":...,"TypeName":"MediaReq",...,"TimeList":[]} for a request with
        /// no ranges.
        /// </summary>
        public static string ToJson(MediaReq data)
        {
            StringBuilder sb = new StringBuilder();
            JsonWriter writer = new JsonTextWriter(new System.IO.StringWriter(sb));
            // Disposal flushes the writer into sb before sb.ToString runs.
            using (writer)
            {
                writer.WriteStartObject();
                data.WriteJsonData(ref writer);
                writer.WriteEndObject();
            }
            return sb.ToString();
        }

    }
}
