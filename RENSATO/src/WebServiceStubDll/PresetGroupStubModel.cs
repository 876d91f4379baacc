using System.Collections.Generic;

namespace WebServiceStubDll
{
    /// <summary>
    /// 프리셋 그룹 Data
    /// </summary>
    public class PresetGroupStubModel
    {
        /// <summary>
        /// 카메라 ID
        /// </summary>
        public string CamID { get; set; }

        /// <summary>
        /// 프리셋 그룹 ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 프리셋 주기
        /// </summary>
        public int PatrolInterval { get; set; }

        /// <summary>
        /// 프리셋 순서
        /// </summary>
        public PresetSequenceStubModel Sequence { get; set; }

        /// <summary>
        /// 프리셋 그룹 사용 유무
        /// </summary>
        public int Using { get; set; }

        /// <summary>
        /// Nested type, named from outside as PresetGroupStubModel.PresetSequenceStubModel.
        /// </summary>
        public class PresetSequenceStubModel
        {
            /// <summary>
            /// 프리셋 순서
            /// </summary>
            public List<int> Index { get; set; }
        }
    }

    /// <summary>
    /// 프리셋 그룹 리스트 Data
    /// </summary>
    public class PresetGroupListStubModel
    {
        /// <summary>
        /// 프리셋 리스트
        /// </summary>
        public List<PresetGroupStubModel> PresetGroup { get; set; }
    }
}
