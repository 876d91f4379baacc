/*
 * Area rule kinds for smart search, as single bits that can be combined.
 */
using RENSATO.SSM.Libraries.SMExtension;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum SMART_SEARCH_RULE_AREA_TYPE
    {
        NONE = 0x00,
        MOTION = 0x01,
        ENTER = 0x02,
        EXIT = 0x04,
    }
}
