/*
 * Wraps a list of presets under the upper-case key PRESET.
 */
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class PresetListStubModel
    {
        public List<PresetStubModel> PRESET { get; set; }
    }
}
