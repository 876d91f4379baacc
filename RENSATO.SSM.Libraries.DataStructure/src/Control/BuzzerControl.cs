/*
 * Carries a buzzer status as a command; Status is the only field declared on top of BaseConfig.
 */
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class BuzzerControl : BaseConfig
    {
        [MessageDistributor(MessageType.Command)]
        public BUZZER_STATUS Status;
    }
}
