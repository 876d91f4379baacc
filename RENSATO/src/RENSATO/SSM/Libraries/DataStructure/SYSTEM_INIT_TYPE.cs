/*
 * System initialization areas as single bits from 0x01 to 0x20, so several can be combined.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum SYSTEM_INIT_TYPE
    {
        NONE = 0x00,
        HARDWARE = 0x01,
        RECORDING = 0x02,
        EVENT = 0x04,
        BACKUP = 0x08,
        NETWORK = 0x10,
        SYSTEM = 0x20
    }
}
