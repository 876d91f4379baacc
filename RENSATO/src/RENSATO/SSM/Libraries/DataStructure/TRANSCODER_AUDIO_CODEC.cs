/*
 * Transcoder audio codec choices, numbered one by one; NONE (0) is the default.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum TRANSCODER_AUDIO_CODEC
    {
        NONE = 0x00,
        G711 = 0x01,
        G723 = 0x02,
        G726 = 0x03
    }


}
