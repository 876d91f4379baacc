/*
 * Holds one federation event's code, source, description, system uuid text, status and log type as
 * a configuration record.
 */
using System;
using RENSATO.CALDAVIO.Libraries.DataStructure.Control;


namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    public class FederationEventInfo : BaseConfig
    {
        public long fedevent_code;
        public long fedevent_source;
        public string fedevent_description;
        public string fedevent_systemuuid;
        public int fedevent_status;
        public LOG_TYPE fedevent_type;

        /// <summary>
        /// Relies on the parameterless base constructor, unlike the two-argument form, which tags
        /// the record FEDERATION_EVENT.
        /// </summary>
        public FederationEventInfo()
        {

        }
        public FederationEventInfo(System.Guid uuid, System.Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.FEDERATION_EVENT) { }
    }
}
