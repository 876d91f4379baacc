/*
 * SNMP protocol versions; V2 is 0, so it is the default value.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum SNMP_VERSION
    {
        V2 = 0,
        V3 = 1
    }
}
