/*
 * Holds a DDNS id with numeric active and status values.
 */
namespace WebServiceStubDll
{
    public class ManagementServerDdnsStubModel
    {
        public long Active { get; set; }
        public string DdnsId { get; set; }
        public long Status { get; set; }
    }
}
