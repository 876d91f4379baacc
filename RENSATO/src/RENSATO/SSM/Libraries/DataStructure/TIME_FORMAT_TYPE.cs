/*
 * Time display formats: HHMMSS includes seconds and HHMM leaves them out; NONE is 0.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum TIME_FORMAT_TYPE
    {
        NONE = 0x00,
        HHMMSS = 0x01,
        HHMM = 0x02
    }
}
