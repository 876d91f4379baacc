/*
 * Maps a TargetID to a list of mapping entries, each holding a mapping ID, a parent mapping ID, an
 * integer mapping type and a system ID.
 */
using System;
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class MediaGatewayMappingStubModel
    {
        public List<MappingStubModel> Mapping { get; set; }

        public string TargetID { get; set; }

        /// <summary>
        /// Nested, so outside code names it MediaGatewayMappingStubModel.MappingStubModel.
        /// </summary>
        public class MappingStubModel
        {
            public String MappingID { get; set; }

            public String MappingPID { get; set; }

            public int MappingType { get; set; }

            public String SystemID { get; set; }
        }
    }
}
