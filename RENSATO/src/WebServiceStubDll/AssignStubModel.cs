/*
 * Describes one assignment entry as string GUIDs for channel, component, site and parent site,
 * plus an integer channel type.
 */
namespace WebServiceStubDll
{
    public class AssignStubModel
    {
        public string channelGuid { get; set; }
        public int channelType { get; set; }
        public string componentGuid { get; set; }
        public string parentSiteGuid { get; set; }
        public string siteGuid { get; set; }
    }
}
