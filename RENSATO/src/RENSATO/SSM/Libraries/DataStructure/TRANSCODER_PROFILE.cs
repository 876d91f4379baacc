/*
 * Transcoder encoding profiles from BASELINE (0) to HIGH444 (5); BASELINE is the default value.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum TRANSCODER_PROFILE
    {        
        BASELINE = 0,        
        MAIN = 1,        
        HIGH = 2,
        HIGH10 = 3,
        HIGH422 = 4,
        HIGH444 = 5
    }
}
