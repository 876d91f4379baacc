/*
 * Disk usage roles numbered 0 to 6, zero meaning no status.
 */
namespace DataManMS.Enumerations
{
   
   public enum DISK_STATUS 
   { 
      DISK_STATUS_NONE = 0,
      RECORD = 1,
      RELEASE = 2, 
      FREE = 3,
      SYSTEM = 4,
      ARCHIVE = 5,
      RESTORE = 6
   };   
}
