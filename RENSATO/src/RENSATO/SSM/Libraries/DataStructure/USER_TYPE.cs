using RENSATO.SSM.Libraries.SMExtension;
using System;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// 사용자 Type 정의
    /// </summary>
    public enum USER_TYPE
    {
        NONE = 0,
        SSM = 1,
        LDAP = 2,
        FEDERATION = 3
    }
}
