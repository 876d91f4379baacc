/*
 * Command-typed message that carries a list of RTSP session keys as unsigned 32-bit values, tagged
 * LIST_UINT32.
 */
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class RtspSessionKeyInfo : BaseObj
    {
        [MessageDistributor(MessageType.LIST_UINT32)]
        public List<uint> SessionKeyList = new List<uint>();

        public RtspSessionKeyInfo()
            : base(DATA_TYPE.COMMAND) { }
    }
}
