/*
 * Tab kinds numbered 0 to 8; NONE (0) is the default for an unset tab.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum TabType {
        NONE = 0,
        Camera = 1,
        Sensor = 2,
        Layout = 3,
        Ptz = 4,
        Relay = 5,
        Bookmark = 6,
        Retail = 7,
        GIS = 8,
    }
}
