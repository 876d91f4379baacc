/*
 * Holds a list of ANPR settings sent as command messages, with every field tagged for the Command
 * message type. Each AnprConfig pairs a direction, a sign board IP with an on/off switch and a
 * gate policy with its own Guid and a gate Guid.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control {
    [Serializable]
    public class AnprConfigList : BaseObj {
        [MessageDistributor(MessageType.Command)]
        public List<AnprConfig> LstAnprConfig = new List<AnprConfig>();

        public class AnprConfig {
            [MessageDistributor(MessageType.Command)]
            public DIRECTION Direction;
            [MessageDistributor(MessageType.Command)]
            public string SignBoardIp;
            [MessageDistributor(MessageType.Command)]
            public bool UseSignBoard;
            [MessageDistributor(MessageType.Command)]
            public GATEPOLICY GatePolicy;
            [MessageDistributor(MessageType.Command)]
            public Guid Guid = Guid.Empty;
            [MessageDistributor(MessageType.Command)]
            public Guid GateGuid = Guid.Empty;
        }

    }
}
