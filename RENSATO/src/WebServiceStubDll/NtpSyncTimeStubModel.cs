/*
 * Holds the last NTP sync as a string, not a parsed time.
 */
namespace WebServiceStubDll
{
    public class NtpSyncTimeStubModel
    {
        public string ntpLastSync { get; set; }
    }
}
