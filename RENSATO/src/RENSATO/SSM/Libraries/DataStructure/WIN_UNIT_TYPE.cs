/*
 * WIN unit kinds: VMD, APP and NETPC as codes 1 to 3; NONE is 0.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum WIN_UNIT_TYPE
    {
        NONE = 0x00,
        VMD = 0x01,
        APP = 0x02,
        NETPC = 0x03
    }
}
