/*
 * Serializable message built with DATA_TYPE.NONE that maps each Guid to a boolean result, tagged
 * DICT_B for distribution.
 */
using System;
using System.Collections.Generic;

using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure
{
    [Serializable]
    public class RegisterLow4SSMReulst : BaseObj
    {
        [MessageDistributor(MessageType.DICT_B)]
        public Dictionary<Guid, bool> Result = new Dictionary<Guid, bool>();

        public RegisterLow4SSMReulst() : base(DATA_TYPE.NONE)
        { }
    }
}
