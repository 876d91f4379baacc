/*
 * Holds federation event filter fields: integer event code, source and status, plus a name and a
 * system UUID string.
 */
namespace WebServiceStubDll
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
