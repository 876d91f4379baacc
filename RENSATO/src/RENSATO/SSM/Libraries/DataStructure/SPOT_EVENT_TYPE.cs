/*
 * Spot event kinds as single bits that can be combined; ALL (0xFF) covers all four.
 */
using RENSATO.SSM.Libraries.SMExtension;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum SPOT_EVENT_TYPE
    {
        NONE = 0x00,
        MOTION_EVENT = 0x01,
        ALARM_EVENT = 0x02,
		IV_EVENT = 0x04,
        AUDIO_DETECTION = 0x08,
        ALL = 0xFF,
    }

    
}
