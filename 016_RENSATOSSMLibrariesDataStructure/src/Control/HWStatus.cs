using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>
    /// Status field tagged STATUS rather than Command.
    /// </summary>
    public class HWStatus : BaseConfig
    {
        [MessageDistributor(MessageType.STATUS)]
        public HW_STATUS Status;
    }
}
