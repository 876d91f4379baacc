/*
 * Strength codes occupy bits 4 to 7, clear of the algorithm codes' low bits.
 */
namespace DataManMS.Enumerations
{
   
   public enum RECORD_ENCRYPT_TYPE 
   {
      NONE                       = 0x00000000,
      WEAK                       = 0x00000010,
      STRONG                     = 0x00000020,
      ERROR                      = 0x000000f0
   };
}
