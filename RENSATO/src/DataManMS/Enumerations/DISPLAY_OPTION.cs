/*
 * Display option bit flags; bit 0 warns of exceeded write bandwidth.
 */
namespace DataManMS.Enumerations
{
   
   public enum DISPLAY_OPTION
   {
      NONE                        = 0x00000000,
      WARNING_WRITE_BANDWIDTH_EXCEED = 0x00000001
   };
}
