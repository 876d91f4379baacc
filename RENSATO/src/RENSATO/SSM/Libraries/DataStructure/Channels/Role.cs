/*
 * Role object of type ROLE holding a name, user and channel permissions, and the set of channel
 * GUIDs the role covers. The name and both permissions are Configuration-category properties. The
 * channel set is a public HashSet, so adding the same GUID twice keeps a single entry.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using mediaserver.weldelor.objects;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class Role : BaseObject
    {
        protected string m_strName;
        private USER_PERMISSION m_nUserPermission;
        private CHANNEL_PERMISSION m_nChannelPermission;

        public HashSet<Guid> m_lstChannelGuid = new HashSet<Guid>();

        /// <summary>
        /// Sets the identity through the inherited Uuid property; both permissions start at their
        /// enum defaults.
        /// </summary>
        public Role(Guid uuid) : base(ObjectType.ROLE)
        {
            Uuid = uuid;
        }

        [MessageDistributor(MessageType.Configuration)]
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        [MessageDistributor(MessageType.Configuration)]
        public USER_PERMISSION UserPermission
        {
            get { return m_nUserPermission; }
            set { m_nUserPermission = value; }
        }

        [MessageDistributor(MessageType.Configuration)]
        public CHANNEL_PERMISSION ChannelPermission
        {
            get { return m_nChannelPermission; }
            set { m_nChannelPermission = value; }
        }
    }
}
