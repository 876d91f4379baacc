/*
 * Spot event sender kinds; NORMAL is 0 and so the default.
 */
using RENSATO.SSM.Libraries.SMExtension;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum SPOT_EVENT_SENDER_TYPE
    {
        NORMAL = 0x00,
        EXTERNAL = 0x01,
    }
}
