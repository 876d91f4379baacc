/*
 * Wraps a list of EventActionStubModel entries under the property name Workflow.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class EventActionListStubModel
    {
        public List<EventActionStubModel> Workflow { get; set; }
    }
}
