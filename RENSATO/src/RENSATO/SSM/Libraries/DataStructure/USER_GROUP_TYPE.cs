/*
 * User group kinds as sequential codes; NONE is 0 and APPROVAL is 3.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum USER_GROUP_TYPE
    {
        NONE = 0x00,
        SSM = 0x01,
        LDAP = 0x02,
        APPROVAL = 0x03,  // 2017-March-28
    }
}
