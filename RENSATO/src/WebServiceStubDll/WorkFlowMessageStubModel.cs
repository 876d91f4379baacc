/*
 * Shapes one workflow message. Its MetaInfo block holds an event count, a limit, a result end
 * time, per-type event counts and keyword counts, and its EventMessageList wraps
 * LogMessageStubModel entries. A reader reaches a message as EventMessageList.EventMessage[i] and
 * a count as MetaInfo.EventListInfo.EventInfo[i].Count.
 */
using System;
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class WorkFlowMessageStubModel
    {

        /// <summary>
        /// The property is named MetaInfo, but its type is the nested MetaStubModel, not either
        /// MetaInfoStubModel.
        /// </summary>
        public MetaStubModel MetaInfo { get; set; }
        public EventMessageListStubModel EventMessageList { get; set; }


        public class EventMessageListStubModel
        {
            public List<LogMessageStubModel> EventMessage { get; set; }
        }

        public class MetaStubModel
        {
            public int EventCount { get; set; }
            public EventListInfoStubModel EventListInfo { get; set; }

            public KeywordListInfoStubModel KeywordListInfo { get; set; }
            public int Limit { get; set; }

            public string ResultEndTime { get; set; }

            public class KeywordListInfoStubModel
            {
                public List<KeywordStubModel> Keyword { get; set; }

                public class KeywordStubModel
                {
                    public int count { get; set; }
                    public string type { get; set; }
                    public string value { get; set; }
                }
            }

            public class EventListInfoStubModel
            {
                public List<EventInfoStubModel> EventInfo { get; set; }


                public class EventInfoStubModel
                {
                    public int Count { get; set; }
                    public int CountOfNew { get; set; }
                    public int SourceType { get; set; }
                    public int Type { get; set; }
                }
            }
        }
        
    }
}
