/*
 * Backup status codes numbered 0 to 11 without gaps; NONE, being zero, is the default of an unset
 * field.
 */
namespace XmlLib.Json
{
    public enum BACKUP_STATUS2
    {
        NONE = 0,
        WAIT = 1,
        RUN = 2,
        RECORD_FINISHED = 3,
        FAILURE = 4,
        NO_PERMISSION = 5,
        NO_RES = 6,
        NODATA = 7,
        FREESPACE_LACK = 8,
        DISK_ERROR = 9,
        DISCONNECT = 10,
        CANCEL = 11
    }
}
