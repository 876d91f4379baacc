/*
 * Wraps sequences; Newtonsoft maps LayoutList to the JSON key Sequence.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class SequenceListStubModel
    {
        [JsonProperty(PropertyName = "Sequence")]
        public IList<SequenceStubModel> LayoutList { get; set; }
    }
}
