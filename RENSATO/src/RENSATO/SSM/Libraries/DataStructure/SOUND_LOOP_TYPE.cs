/*
 * How a sound repeats: NONE, ONCE or LOOP; NONE is the default.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum SOUND_LOOP_TYPE
    {
        NONE = 0,
        ONCE = 1,
        LOOP = 2,
    }


}
