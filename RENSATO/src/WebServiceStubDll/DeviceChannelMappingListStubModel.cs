/*
 * Groups device channel mappings under a numeric ComponentUID.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class DeviceChannelMappingListStubModel
    {
        public long ComponentUID { get; set; }
        
        /// <summary>
        /// Newtonsoft reads and writes this list under the key DeviceChannelMapping instead of the
        /// property name.
        /// </summary>
        [JsonProperty(PropertyName = "DeviceChannelMapping")]
        public IList<DeviceChannelMappingStubModel> DeviceChannelMappingList { get; set; }
    }
}
