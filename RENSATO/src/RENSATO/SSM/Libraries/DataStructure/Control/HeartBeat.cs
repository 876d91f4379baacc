/*
 * A heartbeat message with a time, a heartbeat type and a reserved value, each a uint marked for
 * the Command message type and given a Json.NET property name by its JsonProperty attribute.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class HeartBeat : mediaserver.weldelor.objects.BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Time")]
        public uint m_nTime;     // DATE..
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("HeartbeatType")]
        public uint m_nHeartbeatType;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Reserved")]
        public uint m_nReserved;
    }
}
