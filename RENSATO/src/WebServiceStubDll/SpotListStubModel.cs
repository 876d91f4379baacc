/*
 * Wraps spots; Newtonsoft reads and writes SpotList under the key Spot.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class SpotListStubModel
    {
        [JsonProperty(PropertyName = "Spot")]
        public IList<SpotStubModel> SpotList { get; set; }
    }
}
