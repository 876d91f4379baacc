/*
 * Wraps event type definitions in one list under EventType, null until set.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class EventTypeListStubModel
    {
        public List<EventTypeStubModel> EventType { get; set; }
    }
}
