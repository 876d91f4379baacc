/*
 * Video source index 1 to 4; NONE (0) is the default.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum VIDEO_SOURCE
    {
        NONE = 0x00,
        VIDEO_1 = 0x01,
        VIDEO_2 = 0x02,
        VIDEO_3 = 0x03,
        VIDEO_4 = 0x04
    }
}
