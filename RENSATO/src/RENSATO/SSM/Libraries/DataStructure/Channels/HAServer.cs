/*
 * Component of type HA_SERVER that adds nothing beyond the base component constructor.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class HAServer : BaseComponent
    {
        public HAServer(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CHANNEL_TYPE.HA_SERVER)
        {
        }
    }
}
