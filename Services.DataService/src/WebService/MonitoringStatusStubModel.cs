/*
 * Pairs a monitorType string with the data object for that type.
 */
namespace Services.DataService.WebService
{
    public class MonitoringStatusStubModel
    {
        public MonitoringDataStubModel data { get; set; }
        public string monitorType { get; set; }
    }
}
