/*
 * Describes one event message with numeric operation, type, subtype, status and source
 * identifiers, a classification and result keyword string, and an occurrence time. Every number
 * here is long.
 */
using System;

namespace WebServiceStubDll
{
    public class EventMessageStubModel
    {
        public long Operation { get; set; }
        public long Type { get; set; }
        public long SubType { get; set; }
        public string Classification { get; set; }
        public long Status { get; set; }
        public long SourceType { get; set; }
        public long SourceID { get; set; }
        public long SourceParentID { get; set; }
        public string ResultKeyword { get; set; }
        public long OccurrenceTime { get; set; }
    }
}
