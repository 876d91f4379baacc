/*
 * Data holders for cluster membership, joining a cluster, NTP sync and server time, and
 * per-channel failover priority. ClusteringInfoStubModel names the domain, the server and its
 * master by guid.
 */
namespace Services.DataService.WebService
{
    public class ClusteringInfoStubModel
    {
        public string clusterPassword { get; set; }
        public string domainGuid { get; set; }
        public string serverGuid { get; set; }
        public string masterGuid { get; set; }
    }

    public class NtpSyncTimeStubModel
    {
        public string ntpLastSync { get; set; }
    }

    public class ClusteringJoinModel
    {
        /// <summary>
        /// The join request carries the password already encrypted, in a separate field from
        /// ClusteringInfoStubModel.clusterPassword.
        /// </summary>
        public string encryptedPassword { get; set; }
        public string serverIp { get; set; }
        public int serverPort { get; set; }
        public string userId { get; set; }
    }

    public class ServerTimeStubModel
    {
        public string serverTime { get; set; }
        /// <summary>
        /// The time is carried both as text in serverTime and as a numeric utcTime.
        /// </summary>
        public long utcTime { get; set; }
    }

    public class ChannelFailoverPriorityStubModel
    {
        public string guid { get; set; }
        /// <summary>
        /// failOverPriority is nullable, so a channel can have no priority at all, which is not the
        /// same as priority 0.
        /// </summary>
        public int? failOverPriority { get; set; }
        public string deviceId { get; set; }
    }
}
