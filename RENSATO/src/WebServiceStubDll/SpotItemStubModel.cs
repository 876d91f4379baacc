/*
 * Places one spot item by monitor number, pattern id and order.
 */
namespace WebServiceStubDll
{
    public class SpotItemStubModel
    {
        public string SpotID { get; set; }
        public long MonitorNum { get; set; }
        public long PatternID { get; set; }
        public long Order { get; set; }
    }
}
