/*
 * Transcoder profile levels HIGH, MID and LOW as 1 to 3; NONE is 0.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{    
    public enum TRANSCODER_PROFILE_TYPE
    {
        NONE = 0x00,
        HIGH = 0x01,
        MID = 0x02,
        LOW = 0x03
    }
}
