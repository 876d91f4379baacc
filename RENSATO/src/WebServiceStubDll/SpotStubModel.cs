/*
 * Describes a spot with a creation time, items, events and key/value extras, built on
 * UnitStubModel.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class SpotStubModel : UnitStubModel
    {
        public long createTime { get; set; }
        /// <summary>
        /// The JSON keys are SpotItem, SpotEvent and AdditionalInfo, and each list is null until
        /// set.
        /// </summary>
        [JsonProperty(PropertyName = "SpotItem")]
        public IList<SpotItemStubModel> SpotItemList { get; set; }
        [JsonProperty(PropertyName = "SpotEvent")]
        public IList<SpotEventStubModel> SpotEventList { get; set; }
        [JsonProperty(PropertyName = "AdditionalInfo")]
        public IList<AdditionalInfoStubModel> AdditionalInfoList { get; set; }
    }
}
