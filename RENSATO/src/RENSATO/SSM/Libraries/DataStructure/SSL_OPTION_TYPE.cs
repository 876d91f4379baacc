/*
 * SSL option flag; SSL is bit 0x01 and NONE (0) the default.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum SSL_OPTION_TYPE
    {
        NONE = 0x00,
        SSL = 0x01,
    }
}
