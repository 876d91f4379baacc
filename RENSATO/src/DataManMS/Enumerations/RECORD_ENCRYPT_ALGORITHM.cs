/*
 * Algorithm codes fit the low four bits, ERROR filling them all at 0xF.
 */
namespace DataManMS.Enumerations
{
   
   public enum RECORD_ENCRYPT_ALGORITHM 
   {
      NONE                       = 0x00000000,
      AES128                     = 0x00000001,
      AES256                     = 0x00000002,
      ERROR                      = 0x0000000f
   };
}
