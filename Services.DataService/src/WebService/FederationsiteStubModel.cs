/*
 * Describes one federated site: where to reach it, how to sign in, its place in a parent tree, its
 * status and error code, and a nested sync job with its enable flag, interval and last result.
 */
namespace Services.DataService.WebService
{
    public class FederationsiteStubModel
    {
        public string description { get; set; }
        public int errorcode { get; set; }
        public string guid { get; set; }
        public string ip { get; set; }
        public string mqInfo { get; set; }
        public string oid { get; set; }
        public string parentguid { get; set; }
        /// <summary>
        /// parentuid is an int while parentguid is a string, so the parent is referred to in two
        /// different forms.
        /// </summary>
        public int parentuid { get; set; }
        public string password { get; set; }
        /// <summary>
        /// port is a string here, not a number.
        /// </summary>
        public string port { get; set; }
        public string requestid { get; set; }
        public string siteName { get; set; }
        public int status { get; set; }
        public SyncjobStubModel syncJob { get; set; }
        public string userName { get; set; }
        public string domainGuid { get; set; }
        public string token { get; set; }
        public string version { get; set; }
              
        /// <summary>
        /// The sync job records whether it is enabled, its interval, and the time and result of its
        /// last sync for the site given by siteuid.
        /// </summary>
        public class SyncjobStubModel
        {
            public bool enable { get; set; }
            public int jobid { get; set; }
            public string jobname { get; set; }
            public bool lastsyncstatus { get; set; }
            public long lastsynctime { get; set; }
            public string siteuid { get; set; }
            public int status { get; set; }
            public int timeinterval { get; set; }
        }

    }
}
