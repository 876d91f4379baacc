/*
 * Backup repetition cycle: none, daily or weekly, as codes 0 to 2.
 */
namespace DataManMS.Enumerations
{   
   public enum VNPE_BACKUP_CYCLE_TYPE 
   {
      BACKUP_CYCLE_NONE                      = 0,
      BACKUP_CYCLE_DAY                       = 1,
      BACKUP_CYCLE_WEEK                      = 2
   };
}
