/*
 * Command asking to cancel an AI search, chosen by its sequence id in TargetSeqId.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control {
    public class SearchAICancel : BaseObj {
        [MessageDistributor(MessageType.Command)]
        public uint TargetSeqId;
    }
}
