/*
 * MIB kinds stored as uint; UNKNOWN (0) is the default value.
 */
using RENSATO.SSM.Libraries.SMExtension;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum SNMP_MIB_TYPE : uint
    {
        UNKNOWN = 0,
        OLD = 1,
        INTEGRATION = 2,
    }
}
