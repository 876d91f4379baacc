/*
 * Maps a list of ids, each with a parent id, a type and a system id, to one TargetID.
 */
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class MediaGatewayMappingStubModel
    {      
        public List<MappingStubModel> Mapping { get; set; }
        public class MappingStubModel
        {
            public string MappingID { get; set; }
            public string MappingPID { get; set; }
            public int MappingType { get; set; }
            public string SystemID { get; set; }
        }
        public string TargetID { get; set; }
    }
}
