/*
 * Data holders for camera event filter priority, failover and failback history, camera expiration
 * maps and license error codes.
 */
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class CameraEventFilterStubModel
    {
        public string sourceGuid;
        public int filterPriority;
    }

    public class SmFailoverHistoryStubModel
    {
        /// <summary>
        /// failBackTime and failOverTime are longs that mark when a unit failed over and when it
        /// failed back.
        /// </summary>
        public long failBackTime;
        public string failOverParentGuid;
        public string failOverServerGuid;
        public long failOverTime;
        public string unitGuid;
    }

    public class CameraExpirationStubModel
    {
        public string serverTimeInfo;
        /// <summary>
        /// Both camera expiration types carry a string-to-string expirationMap; this one also
        /// carries serverTimeInfo.
        /// </summary>
        public Dictionary<string, string> expirationMap;
    }

    public class CameraExpirationEventStubModel
    {
        public Dictionary<string, string> expirationMap;
    }

    public class LicenseWebExceptionStubModel
    {
        public string code;
    }
}
