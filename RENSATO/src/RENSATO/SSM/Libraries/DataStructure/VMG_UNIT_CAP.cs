/*
 * VMG unit capability bits from 0x01 to 0x200, one bit per capability, so a value can hold several
 * at once.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum VMG_UNIT_CAP
    {
        NONE = 0x00,
        WL_SHOW = 0x01,
        WSEQ = 0x02,
        WSPOT = 0x04,
        MSPOT = 0x08,
        COMPLEX_WL = 0x10,
		WL_IMPORT = 0x20,
		ML_IMPORT = 0x40,
		GET_MODE = 0x80,
		GIS = 0x100,
		ML_CONTROL = 0x200
    }
}
