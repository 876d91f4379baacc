/*
 * Describes a sequence with a creation time, its items and key/value extras, built on
 * UnitStubModel.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class SequenceStubModel : UnitStubModel
    {
        public long createTime { get; set; }

        /// <summary>
        /// Newtonsoft uses the keys SequenceItem and AdditionalInfo; both lists are null until set.
        /// </summary>
        [JsonProperty(PropertyName = "SequenceItem")]
        public IList<SequenceItemStubModel> SequenceItemList { get; set; }
        [JsonProperty(PropertyName = "AdditionalInfo")]
        public IList<AdditionalInfoStubModel> AdditionalInfoList { get; set; }
    }
}
