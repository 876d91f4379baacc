/*
 * Holds a single constant: a multi-backup count of 16.
 */
namespace DataManMS.Enumerations
{
   
   public enum RS_VIDEO_SUMMARY
   {
      MULTI_BACKUP_COUNT = 16
   };

}
