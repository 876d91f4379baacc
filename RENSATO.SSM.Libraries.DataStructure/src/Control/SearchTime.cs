/*
 * Carries a recording search. Its filters are the stream, record and event types, a time range, a
 * list of camera UUIDs, a track ID and a failover-check flag. It also holds a 31-byte calendar
 * array and a list of Record entries. Each Record ties one camera and one failover server UUID to
 * its own record and event types, time range and track ID.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class SearchTime : BaseCommand
    {
        [Serializable]
        public class Record
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("CamUuid")]
            public Guid m_CamUuid;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("FailoverServerInfo")]
            public Guid m_FailoverServerUuid;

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

            /// <summary>
            /// Both this field and the request-level TrackID start at -1, not at the zero that the
            /// other integers get.
            /// </summary>
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("TrackID")]
            public int m_nTrackID = -1;

            /// <summary>
            /// Returns a shallow MemberwiseClone: value-type fields are copied, and any
            /// reference-type field would be shared with the original. The as-cast cannot give null
            /// here, because MemberwiseClone keeps the runtime type.
            /// </summary>
            public Record Copy()
            {
                return (this.MemberwiseClone() as Record);
            }
        }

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
        public bool m_bRequestCheckFailOver = false;

        /// <summary>
        /// Created empty, as is the record list below. Camera UUIDs may repeat.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CamUuidList")]
        public List<Guid> m_lstCamUuid = new List<Guid>();

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("TrackID")]
        public int m_nTrackID = -1;

        /// <summary>
        /// Allocated at a fixed 31 bytes for every instance, all zero. Nothing here checks the
        /// length of an array assigned in its place.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Calendar")]
        public byte[] m_aCalendar = new byte[31];

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("RecDataList")]
        public List<Record> m_lstRecData = new List<Record>();
    }
}
