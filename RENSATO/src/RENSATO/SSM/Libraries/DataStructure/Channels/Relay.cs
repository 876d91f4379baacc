/*
 * Relay channel whose kind is held in m_nRelayType, defaulting to beep, and tested by IsBeep and
 * IsAux. The copy constructor carries the kind over after the base copy.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class Relay : BaseChannel
    {
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty("RelayType")]
        public CHANNEL_SUB_TYPE m_nRelayType = CHANNEL_SUB_TYPE.RELAY_BEEP;

        public Relay(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CHANNEL_TYPE.RELAY)
        {
        }

        public Relay(Relay relay)
            : base(relay)
        {
            m_nRelayType = relay.m_nRelayType;
        }

        /// <summary>
        /// A subtype other than beep or aux makes both properties false.
        /// </summary>
        public Boolean IsBeep
        {
            get { return m_nRelayType == CHANNEL_SUB_TYPE.RELAY_BEEP; }
        }

        public Boolean IsAux
        {
            get { return m_nRelayType == CHANNEL_SUB_TYPE.RELAY_AUX; }
        }

    }
}
