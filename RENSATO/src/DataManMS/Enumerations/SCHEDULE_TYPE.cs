/*
 * Recording schedule triggers as single-bit flags from bit 0 to bit 5; for example MOTION | ALARM
 * is 0x6.
 */
namespace DataManMS.Enumerations
{
   
   public enum SCHEDULE_TYPE 
   {
      NONE                       = 0x00000000,
      CONTINUOUS                 = 0x00000001,
      MOTION                     = 0x00000002,
      ALARM                      = 0x00000004,
      VIDEOLOSS                  = 0x00000008,
      IV                         = 0x00000010,
      AUDIO                      = 0x00000020,
   };
}
