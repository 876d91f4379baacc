/*
 * Describes one federation event filter entry: an event code, name, source, status and system
 * uuid.
 */
namespace Services.DataService.WebService
{
    public class FederationEventFilterStubModel
    {
        public int EventCode { get; set; }
        public string Name { get; set; }
        public int Source { get; set; }
        public int Status { get; set; }
        public string SystemUuid { get; set; }
    }

}
