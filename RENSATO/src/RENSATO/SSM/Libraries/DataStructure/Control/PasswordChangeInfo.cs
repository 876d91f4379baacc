/*
 * Holds a user id with new and old password strings, all empty on creation. Unlike the other
 * command objects here, its constructor calls the parameterless BaseObject constructor instead of
 * passing ObjectType.COMMAND.
 */
using System;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class PasswordChangeInfo : BaseObject
    {
        public string m_strUserID;
        public string m_strNewPassword;
        public string m_strOldPassword;

        public PasswordChangeInfo()
        {
            m_strUserID = "";
            m_strNewPassword = "";
            m_strOldPassword = "";
        }

        public PasswordChangeInfo Copy()
        {
            return (PasswordChangeInfo)MemberwiseClone();
        }
    }
}
