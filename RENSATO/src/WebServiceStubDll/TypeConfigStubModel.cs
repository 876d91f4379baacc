using System.Collections.Generic;

namespace WebServiceStubDll
{
    /// <summary>
    /// Type 설정 Data
    /// </summary>
    public class TypeConfigStubModel
    {
        /// <summary>
        /// Type 설정 리스트
        /// </summary>
        public List<TypeStubModel> Type { get; set; }

        /// <summary>
        /// Nested type, so outside code names it as TypeConfigStubModel.TypeStubModel.
        /// </summary>
        public class TypeStubModel
        {
            /// <summary>
            /// 이름
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// 설정값
            /// </summary>
            public string Value { get; set; }
        }
    }
}
