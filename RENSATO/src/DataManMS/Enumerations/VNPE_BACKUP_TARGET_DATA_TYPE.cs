/*
 * Which day's data a backup takes: none, yesterday or today.
 */
namespace DataManMS.Enumerations
{   
   public enum VNPE_BACKUP_TARGET_DATA_TYPE 
   {
      BACKUP_TARGET_DATA_NONE         = 0,
      BACKUP_TARGET_DATA_YESTERDAY    = 1,
      BACKUP_TARGET_DATA_TODAY        = 2
   };
}
