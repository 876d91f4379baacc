/*
 * Transcoder transformation modes numbered 0 to 5; RESIZE_HQ is 0, so an unset value selects it.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum TRANSCODER_TRANSFORMATION_MODE
    {
        RESIZE_HQ = 0,        
        RESIZE_LQ = 1,        
        PIP = 2,        
        ENRIQ = 3,       
        PYRAMIDAL_DECOMPOSITION_2 = 4,
        PYRAMIDAL_DECOMPOSITION_3 = 5
    }
}
