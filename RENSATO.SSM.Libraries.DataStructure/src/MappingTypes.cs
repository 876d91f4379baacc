using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>Key/value element of Mapping and DeviceChannelMapping (as the web service's AdditionalInfo model).</summary>
    public class AdditionalInfo
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>"Meta" element of Channel, Component and Component_Device; no member is read.</summary>
    public class Meta
    {
    }

    /// <summary>GroupUID list of an Announcement (serialized as an XML array).</summary>
    public class AnnouncementGroup : List<string>
    {
    }
}
