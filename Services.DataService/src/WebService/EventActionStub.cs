/*
 * Groups one workflow's actions, its event list and its workflow info into one object.
 * EventActionListStubModel wraps these objects under Workflow, and EventActionQueryStubModel
 * selects them by Type and SourceID.
 */
using System;
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class EventActionStubModel
    {        
        public ActionListStubModel ActionList { get; set; }
        public EventListStubModel EventList { get; set; }
        public WorkflowInfoStubModel WorkflowInfo { get; set; }
    }

    public class EventActionListStubModel
    {
        public List<EventActionStubModel> Workflow { get; set; }
    }

    public class EventActionQueryStubModel
    {
        public int Type { get; set; }
        public string SourceID { get; set; }
    }
}
