/*
 * User-group configuration of type USER_GROUP with a permission value and a group type that
 * defaults to SSM; Copy returns a shallow MemberwiseClone.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class UserGroup : BaseConfig
    {
        public USER_CAP         m_nPermission;
        public USER_GROUP_TYPE  m_userGroupType = USER_GROUP_TYPE.SSM;

        public UserGroup(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.USER_GROUP)
        {
        }

        public UserGroup Copy()
        {
            return (UserGroup)this.MemberwiseClone();
        }
    }
}
