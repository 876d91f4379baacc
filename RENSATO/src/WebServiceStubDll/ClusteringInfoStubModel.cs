/*
 * Groups a cluster password with a domain GUID and a server GUID, all as plain strings.
 */
namespace WebServiceStubDll
{
    public class ClusteringInfoStubModel
    {
        public string clusterPassword { get; set; }
        public string domainGuid { get; set; }
        public string serverGuid { get; set; }
    }
}
