/*
 * Describes workflow triggers and settings. EventListStubModel lists events, and each event names
 * its RootUID and WorkflowUID and gives an event type, a subtype and a sequence.
 * WorkflowInfoStubModel holds a workflow's own settings: depth, level, schedule, talk file, timing
 * values, a command, and a list of CGI text lines.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class EventListStubModel
    {
        public List<EventStubModel> Event { get; set; }
        /// <summary>
        /// Each event carries a WorkflowUID, the same property name that WorkflowInfoStubModel uses
        /// for its own id.
        /// </summary>
        public class EventStubModel
        {
            public string RootUID { get; set; }
            public string WorkflowUID { get; set; }
            public string complexEventID { get; set; }
            public int nEventType { get; set; }
            public int nSubEventType { get; set; }
            public int sequence { get; set; }
        }
    }

    public class WorkflowInfoStubModel
    {
        public int Depth { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// bEnable is an int, not a bool, so it carries a numeric flag.
        /// </summary>
        public int bEnable { get; set; }
        public int Duration { get; set; }
        public int Level { get; set; }
        public string Name { get; set; }
        public string NameExt { get; set; }
        public string Option { get; set; }
        public int ReturnTime { get; set; }
        public string ScheduleID { get; set; }
        public string TalkFileName { get; set; }
        public int TalkIndex { get; set; }
        public int Type { get; set; }
        public string WorkflowUID { get; set; }

        public long createTime { get; set; }

        public int ruleType { get; set; }
        public string timeExpression { get; set; }
        public int DelayTimeSec { get; set; }

        public string Command { get; set; }
        /// <summary>
        /// JsonProperty maps the JSON key Cgi onto CGITxtList, so renaming this property leaves the
        /// wire name unchanged; without the attribute the key would be CGITxtList.
        /// </summary>
        [JsonProperty(PropertyName = "Cgi")]
        public List<string> CGITxtList { get; set; }
    }
}
