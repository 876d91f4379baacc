/*
 * Holds a channel GUID with its parent and grandparent GUIDs and an integer parent type.
 */
namespace WebServiceStubDll
{
    public class ChannelMappingStubModel
    {
        public string channelGuid { get; set; }
        public string grandParentGuid { get; set; }
        public string parentGuid { get; set; }
        public int parentType { get; set; }
    }
}
