/*
 * Maps one device to one channel by numeric UIDs and a channel type, with optional key/value
 * extras.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class DeviceChannelMappingStubModel
    {
        public long DeviceUID { get; set; }
        public long ChannelUID { get; set; }
        public long ChannelType { get; set; }

        /// <summary>
        /// Appears in JSON as AdditionalInfo and is null until set.
        /// </summary>
        [JsonProperty(PropertyName = "AdditionalInfo")]
        public IList<AdditionalInfoStubModel> AdditionalInfoList { get; set; }
    }
}
