/*
 * Carries display metadata for an event type: color and severity strings, display, priority, unit
 * type and action numbers, two location flags and a discard time in seconds.
 */
namespace WebServiceStubDll
{
    public class MetaInfoStubModel
    {
        public string color { get; set; }
        public long display { get; set; }
        public long priority { get; set; }
        public bool relatedLocation { get; set; }
        public bool relatedWithLocation { get; set; }
        public string severity { get; set; }
        public long unit_type { get; set; }
        public long used_event_action { get; set; }

        public long discardTimeSec { get; set; }
    }
}
