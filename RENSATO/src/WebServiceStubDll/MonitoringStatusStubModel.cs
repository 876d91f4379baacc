/*
 * Pairs a monitor type string with one MonitoringDataStubModel data object.
 */
namespace WebServiceStubDll
{
    public class MonitoringStatusStubModel
    {
        public MonitoringDataStubModel data { get; set; }
        public string monitorType { get; set; }
    }
}
