/*
 * Describes one site in a hierarchy: GUID, parent GUID and domain GUID links, a uuid, names, type,
 * angle, distance, a top flag and creation time.
 */
namespace WebServiceStubDll
{
    public class SiteStubModel
    {
        public long angle { get; set; }
        public string description { get; set; }
        public long distance { get; set; }
        public string name { get; set; }
        public string nameExt { get; set; }
        public string parentGuid { get; set; }
        public long type { get; set; }
        public string guid { get; set; }
        public string domainGuid { get; set; }
        public string uuid { get; set; }
        public bool top { get; set; }
        public long createTime { get; set; }
    }
}
