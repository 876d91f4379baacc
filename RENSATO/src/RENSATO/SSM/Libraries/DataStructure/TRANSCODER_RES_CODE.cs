/*
 * Transcoder result codes stored as ushort; NO_ERR (0) is the default value.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum TRANSCODER_RES_CODE : ushort
    {
        NO_ERR = 0x00,
        RES_EXCEED_USAGE = 0x01
    }
}
