/*
 * Holds a single integer mode, serialized under "Mode", in a command object; it starts at 0 and
 * the class has no logic.
 */
using RENSATO.CALDAVIO.Libraries.DataStructure.Json;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using System;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Control
{
    [Serializable]
    public class DayNightCtrl : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Mode")]
        public int m_nMode = 0;

        public DayNightCtrl()
            : base(ObjectType.COMMAND)
        {

        }
    }
}
