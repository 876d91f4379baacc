/*
 * Wall layout kinds: NORMAL (0), the default, or ADVANCED (1).
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum WALL_LAYOUT_TYPE
    {
        NORMAL = 0,
        ADVANCED = 1
    }
}
