/*
 * Wall display modes as sequential codes 0 to 7; NORMAL is 0 and so the default.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum WALLMODE
    {
        NORMAL = 0,
        WALL_SEQUENCE = 1,
        WALL_SPOT = 2,
        MONITOR_SPOT = 3,
        TILE_SPOT = 4,
        MONITOR_SEQUENCE = 5,
        ADVANCED_WALL_LAYOUT = 6,
        DIRECT_WALL_DISPLAY = 7
    }
}
