/*
 * Lists workflow event entries under the key Event; each entry ties root and workflow UIDs to an
 * event type, a subtype and a sequence number.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class EventListStubModel
    {
        public List<EventStubModel> Event { get; set; }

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
}
