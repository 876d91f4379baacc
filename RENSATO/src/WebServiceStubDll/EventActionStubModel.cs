/*
 * Bundles one action list, one event list and one workflow info object, each null until assigned.
 */
namespace WebServiceStubDll
{
    public class EventActionStubModel
    {
        public ActionListStubModel ActionList { get; set; }
        public EventListStubModel EventList { get; set; }
        public WorkflowInfoStubModel WorkflowInfo { get; set; }
    }
}
