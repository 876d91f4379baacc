/*
 * Video setting change kinds, one bit each from 0x01 to 0x40, so several changes fit in one value.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum VIDEO_CHANGE_TYPE
    {
        NONE = 0x00,
        CHANGE_CODEC = 0x01,
        CHANGE_FRAME_RATE = 0x02,
        CHANGE_QUALITY = 0x04,
        CHANGE_RESOLUTION = 0x08,
        CHANGE_BITRATE = 0x10,
		CHANGE_BITRATE_CONTROL = 0x20,
		CHANGE_GOP_SIZE = 0x40
    }
}
