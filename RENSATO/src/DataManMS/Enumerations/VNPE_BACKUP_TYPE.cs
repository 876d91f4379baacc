/*
 * Backup content kind: none, movie or picture, as codes 0 to 2.
 */
namespace DataManMS.Enumerations
{   
   public enum VNPE_BACKUP_TYPE 
   {
      BACKUP_TYPE_NONE                       = 0,
      BACKUP_TYPE_MOVIE                      = 1,
      BACKUP_TYPE_PICTURE                    = 2
   };
}
