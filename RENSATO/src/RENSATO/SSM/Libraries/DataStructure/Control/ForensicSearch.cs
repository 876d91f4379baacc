/*
 * Defines a forensic search command. It holds a start and end SYSTEM_TIME, a track id, area and
 * line rules built from POINTF lists, and a list of reports with an event time and event type
 * codes. Every field has a fixed JSON name and is tagged for the Command message type. AreaRule,
 * LineRule and ForensicSearchReport are plain nested data with no copy method of their own.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using static RENSATO.SSM.Libraries.DataStructure.Json.MessageType;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class ForensicSearch : BaseObject
    {
        [JsonProperty("StartTime")]
        [MessageDistributor(Command)]
        public SYSTEM_TIME m_tStart;

        [JsonProperty("EndTime")]
        [MessageDistributor(Command)]
        public SYSTEM_TIME m_tEnd;
        
        /// <summary>
        /// Starts at -1, not zero, so a search built without setting this field sends -1 as
        /// TrackID.
        /// </summary>
        [JsonProperty("TrackID")]
        [MessageDistributor(Command)]
        public int m_nTrackID = -1;

        [JsonProperty("AreaRuleList")]
        [MessageDistributor(Command)]
        public List<AreaRule> m_lstAreaRule = new List<AreaRule>();
        
        [JsonProperty("LineRuleList")]
        [MessageDistributor(Command)]
        public List<LineRule> m_lstLineRule = new List<LineRule>();
        
        [JsonProperty("ReportList")]
        [MessageDistributor(Command)]
        public List<ForensicSearchReport> m_lstReport = new List<ForensicSearchReport>();
        
        /// <summary>
        /// Shallow copy: the copy shares all three lists, and every rule and report in them, with
        /// the original. Editing a rule through the copy changes the original too.
        /// </summary>
        public ForensicSearch Copy()
        {
            return (ForensicSearch)MemberwiseClone();
        }

        public ForensicSearch() : base(ObjectType.COMMAND)
        { }
    }

    [Serializable]
    public class AreaRule
    {
        [JsonProperty("ExcludeArea")]
        [MessageDistributor(Command)]
        public bool m_bExcludeArea;
        
        [JsonProperty("RuleType")]
        [MessageDistributor(Command)]
        public SMART_SEARCH_RULE_AREA_TYPE m_nRuleType;
        
        /// <summary>
        /// On a new rule the point list starts empty, never null; the same holds in LineRule.
        /// </summary>
        [JsonProperty("PointList")]
        [MessageDistributor(Command)]
        public List<POINTF> m_lstPoint = new List<POINTF>();        
    }    

    [Serializable]
    public class LineRule
    {
        [JsonProperty("RuleType")]
        [MessageDistributor(Command)]
        public SMART_SEARCH_RULE_LINE_TYPE m_nRuleType;

        [JsonProperty("PointList")]
        [MessageDistributor(Command)]
        public List<POINTF> m_lstPoint = new List<POINTF>();    
    }
    
    [Serializable]
    public class ForensicSearchReport
    {
        [JsonProperty("EventTime")]
        [MessageDistributor(Command)]
        public SYSTEM_TIME m_tEvent;

        [JsonProperty("EventType")]
        [MessageDistributor(Command)]
        public EVENT_TYPE m_nEventType;

        [JsonProperty("IVEventType")]
        [MessageDistributor(Command)]
        public IV_EVENT_TYPE m_nIvEventType;

        [JsonProperty("AAEventType")]
        [MessageDistributor(Command)]
        public AUDIO_ANALYSIS_EVENT_TYPE m_nAAEvtType;
    }
}
