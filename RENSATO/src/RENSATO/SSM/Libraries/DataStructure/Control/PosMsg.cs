/*
 * Defines three command-typed message classes. PosSearchQuery carries a time window, two match
 * flags, a text, a track id and a Guid list. PosSearchResult returns a count and a list of PosInfo
 * entries, each with text, Guids and two SYSTEM_TIME values. SearchOverlapTrack pairs a time
 * window with a list of track ids. Every field is tagged for MessageDistributor and has a fixed
 * JSON name, so renaming a field keeps the JSON key, while changing a JsonProperty string changes
 * what other ends read.
 */
using mediaserver.weldelor.objects;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class PosSearchQuery : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("StartTime")]
        public SYSTEM_TIME m_tStartTime;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("EventTime")]
        public SYSTEM_TIME m_tEndTime;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("AllMatch")]
        public bool m_bAllMatch;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CaseSensitive")]
        public bool m_bCaseSensitive;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Text")]
        public string m_strText;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("TrackID")]
        public int m_nTrackID = -1;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("PosUuidList")]
        public List<Guid> m_lstPosUuid = new List<Guid>();        

        public PosSearchQuery Copy()
        {
            // The copy is shallow: it holds the same m_lstPosUuid list, so a Guid added to the
            // copy's list also shows in the original.
            return (PosSearchQuery)this.MemberwiseClone();
        }
        public PosSearchQuery() : base(ObjectType.COMMAND)
        { 
        }
    }

    [Serializable]
    public class PosSearchResult : BaseObject
    {
        [Serializable]
        public class PosInfo
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Text")]
            public string m_strText;
            
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("EposUuid")]
            public Guid m_nEposUuid;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("CamUuid")]
            public List<Guid> m_lstCamUuid = new List<Guid>();

            /// <summary>
            /// The initializer runs each time a PosInfo is built, so both times start from whatever
            /// SYSTEM_TIME.Now gives at that moment.
            /// </summary>
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("EventTime")]
            public SYSTEM_TIME m_tEventTime = SYSTEM_TIME.Now;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("PlayTime")]
            public SYSTEM_TIME m_tPlayTime = SYSTEM_TIME.Now;
        }

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("TotalCaount")]
        public uint m_nTotalCount;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("PosInfoList")]
        public List<PosInfo> m_lstPosInfo = new List<PosInfo>();

        public PosSearchResult Copy()
        {
            // The copy is shallow: original and copy hold the same m_lstPosInfo list and the same
            // PosInfo objects inside it.
            return (PosSearchResult)this.MemberwiseClone();
        }
        public PosSearchResult() : base(ObjectType.COMMAND)
        {
        }
    }

    [Serializable]
    public class SearchOverlapTrack : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("StartTime")]
        public SYSTEM_TIME m_tStart = SYSTEM_TIME.Now;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("EndTime")]
        public SYSTEM_TIME m_tEnd = SYSTEM_TIME.Now;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("TrackIDList")]
        public List<int> m_lstTrackID = new List<int>();

        public SearchOverlapTrack Copy()
        {
            // The copy is shallow and shares m_lstTrackID with the original.
            return (SearchOverlapTrack)this.MemberwiseClone();
        }
        public SearchOverlapTrack() : base(ObjectType.COMMAND)
        { 
        }
    }
}
