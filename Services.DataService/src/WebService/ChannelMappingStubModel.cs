/*
 * Links one channel to its parent and grandparent by guid, with parentType as an integer code.
 */
namespace Services.DataService.WebService
{
    public class ChannelMappingStubModel
    {
        public string channelGuid { get; set; }
        public string grandParentGuid { get; set; }
        public string parentGuid { get; set; }
        public int parentType { get; set; }
    }
}
