/*
 * Describes a federation site: identity and connection fields, credentials and token, status and
 * error code, and a nested SyncjobStubModel for its sync job. syncJob is null until assigned, so
 * readers must check it before reading its fields.
 */
namespace WebServiceStubDll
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
        /// parentuid is an int while parentguid is a string; they are separate fields and nothing
        /// here keeps them in step.
        /// </summary>
        public int parentuid { get; set; }

        public string password { get; set; }

        /// <summary>
        /// port is a string here, unlike status and errorcode, which are ints.
        /// </summary>
        public string port { get; set; }

        public string requestid { get; set; }

        public string siteName { get; set; }

        public int status { get; set; }

        public SyncjobStubModel syncJob { get; set; }

        public string userName { get; set; }
        public string domainGuid { get; set; }
        public string token { get; set; }


        /// <summary>
        /// Nested, so outside code names it FederationsiteStubModel.SyncjobStubModel; lastsynctime
        /// is a long and timeinterval an int.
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
