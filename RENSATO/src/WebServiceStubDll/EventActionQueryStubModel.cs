/*
 * Pairs an integer Type with a string SourceID, which start at zero and null.
 */
using System;

namespace WebServiceStubDll
{
    public class EventActionQueryStubModel
    {
        public int Type { get; set; }
        public string SourceID { get; set; }
    }
}
