/*
 * Line rule directions as bits; ALL (0xFF) includes both LEFT and RIGHT.
 */
using RENSATO.SSM.Libraries.SMExtension;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum SMART_SEARCH_RULE_LINE_TYPE
    {
        NONE = 0x00,
        LEFT = 0x01,
        RIGHT = 0x02,
        ALL = 0xFF,
    }
}
