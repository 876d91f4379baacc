/*
 * Holds an address, port and DDNS id, with activation and status stored as long numbers.
 */
namespace WebServiceStubDll
{
    public class DDNSStubModel
    {
        public string Address { get; set; }
        public long Port { get; set; }
        public long Activate { get; set; }
        public string DdnsId { get; set; }
        public long Status { get; set; }
        
    }
}
