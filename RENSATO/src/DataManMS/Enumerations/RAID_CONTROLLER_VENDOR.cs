/*
 * RAID controller vendor codes, zero meaning no controller.
 */
namespace DataManMS.Enumerations
{ 
   public enum RAID_CONTROLLER_VENDOR
   {
    NONE                       = 0x00000000, 
    INTEL                      = 0x00000001,
    LSI                        = 0x00000002
   };
}
