/*
 * Holds, in one command-typed BaseObject, a channel type, an address, port, id and password, a
 * second address, port and session string, and a name, description, user-group number and
 * user-group Guid.
 */
using mediaserver.weldelor.objects;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class RegisterToSM : BaseObject
    {
        public CHANNEL_TYPE m_nType;

        public string m_strIPAddr;
        public uint m_nPort;
        public string m_strID;
        public string m_strPassword;

        public string m_strSMIPAddr;
        public uint m_nSMPort;
        public string m_strSession;

        public string m_strName;
        public string m_strDescription;
        public uint m_nUserGroupUID;

		public Guid m_UserGroupUuid;

		public RegisterToSM() : base(ObjectType.COMMAND)
        {
        }
    }
}
