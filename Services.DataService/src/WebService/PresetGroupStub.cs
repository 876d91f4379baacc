/*
 * Describes preset groups for a camera: a patrol interval, a Using flag as an int, and a sequence
 * that gives preset index order. PresetGroupListStubModel wraps a list of groups.
 */
using System;
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class PresetGroupStubModel
    {
        public string CamID { get; set; }
        public string ID { get; set; }
        public int PatrolInterval { get; set; }
        public PresetSequenceStubModel Sequence { get; set; }
        public int Using { get; set; }

        public class PresetSequenceStubModel
        {
            /// <summary>
            /// Index lists preset indexes in the order the sequence gives them.
            /// </summary>
            public List<int> Index { get; set; }
        }
    }

    public class PresetGroupListStubModel
    {
        public List<PresetGroupStubModel> PresetGroup { get; set; }
    }
}
