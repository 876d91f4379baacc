/*
 * Describes a role: a name, user and channel permission values, and the set of channel Guids the
 * role covers. The type is DATA_TYPE.ROLE, and the permission properties are tagged for
 * configuration messages.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class Role : BaseObj
    {
        /// <summary>
        /// Unlike BaseConfig, the name starts as null until it is set.
        /// </summary>
        protected string m_strName;
        USER_PERMISSION m_nUserPermission;
        CHANNEL_PERMISSION m_nChannelPermission;
        /// <summary>
        /// A HashSet, so adding a channel Guid that is already present leaves the set unchanged.
        /// </summary>
        public HashSet<Guid> m_lstChannelGuid = new HashSet<Guid>();

        public Role(Guid uuid) : base(DATA_TYPE.ROLE)
        {
            Uuid = uuid;
        }

        [MessageDistributor(MessageType.Configuration)]
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }



        [MessageDistributor(Json.MessageType.Configuration)]
        public USER_PERMISSION UserPermission
        {
            get { return m_nUserPermission; }
            set { m_nUserPermission = value; }
        }

        [MessageDistributor(Json.MessageType.Configuration)]
        public CHANNEL_PERMISSION ChannelPermission
        {
            get { return m_nChannelPermission; }
            set { m_nChannelPermission = value; }
        }
    }
}
