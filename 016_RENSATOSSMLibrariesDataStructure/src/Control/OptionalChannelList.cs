using RENSATO.SSM.Libraries.DataStructure.Channels;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class OptionalChannelList : BaseObj
    {
        public enum ACTION
        {
            NONE = 0,
            ADD = 1,
            /// <summary>
            /// DELETE takes the implicit value 2; if the enum travels as a number, reordering or
            /// inserting members changes what is sent.
            /// </summary>
            DELETE,
        }

        /// <summary>
        /// With no initialisers, Action starts as NONE, Registered as false, and Oid and Channel as
        /// null.
        /// </summary>
        public class ChannelInfo
        {
            [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
            public ACTION Action;

            [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
            public string Oid;

            [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
            public BaseChannel Channel;

            [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
            public bool Registered;
        }

        /// <summary>
        /// Not initialised, so a new instance has a null list.
        /// </summary>
        [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
        public List<ChannelInfo> ChannelList;
    }
}
