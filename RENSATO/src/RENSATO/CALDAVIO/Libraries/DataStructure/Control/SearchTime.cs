/*
 * Describes a recording search by time. It filters by stream, record and event types, a time
 * range, a failover check flag, camera UUIDs and a track ID, and also holds a 31-entry byte array
 * and a list of Record entries. Each Record names a camera, a failover server UUID, its record and
 * event types, its time span and a track ID.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RENSATO.CALDAVIO.Libraries.DataStructure.Json;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Control
{
    [Serializable]
    public class SearchTime : mediaserver.weldelor.objects.BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("StreamType")]
        public STREAM_TYPE m_nStreamType;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("RecType")]
        public RECORD_TYPE m_nRecType;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("IVEventType")]
        public IV_EVENT_TYPE m_nIVEvtType;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("AAEventType")]
        public AUDIO_ANALYSIS_EVENT_TYPE m_nAAEvtType;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("StartTime")]
        public SYSTEM_TIME m_tStart;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("EndTime")]
        public SYSTEM_TIME m_tEnd;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("RequestCheckFailOver")]
        public bool                 m_bRequestCheckFailOver;
        /// <summary>
        /// The camera list starts empty, not null.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CamUuidList")]
        public List<Guid> m_lstCamUuid = new List<Guid>();
        /// <summary>
        /// TrackID starts at -1 rather than 0, on every new SearchTime and on every new Record.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("TrackID")]
        public int m_nTrackID = -1;
        /// <summary>
        /// The array has exactly 31 entries from construction on, each 0 until set.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Calendar")]
        public byte[] m_aCalendar = new byte[31];
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("RecDataList")]
        public List<Record> m_lstRecData = new List<Record>();

        public SearchTime()
            : base(ObjectType.COMMAND)
        {

        }

        /// <summary>
        /// One matching span for one camera, with its own types, times and track ID.
        /// </summary>
        [Serializable]

        public class Record
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("CamUuid")]
            public Guid                     m_CamUuid;
            /// <summary>
            /// This Guid serializes under "FailoverServerInfo", not a key ending in Uuid, so JSON
            /// readers must use that key.
            /// </summary>
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("FailoverServerInfo")]
            public Guid         m_FailoverServerUuid;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("RecType")]
            public RECORD_TYPE              m_nRecType;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("IVEventType")]
            public IV_EVENT_TYPE            m_nIVEvtType;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("AAEventType")]
            public AUDIO_ANALYSIS_EVENT_TYPE                  m_nAAEvtType;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("StartTime")]
            public SYSTEM_TIME              m_tStart;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("EndTime")]
            public SYSTEM_TIME              m_tEnd;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("TrackID")]
            public int                      m_nTrackID = -1;
        }
    }
}
