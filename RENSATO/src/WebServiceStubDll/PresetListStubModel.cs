/*
 * Wraps a list of PresetStubModel entries under the uppercase property name PRESET.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class PresetListStubModel
    {
        public List<PresetStubModel> PRESET { get; set; }
    }
}
