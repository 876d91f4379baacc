/*
 * Backup step codes with fixed numbers; 5 is skipped, so casting 5 gives an unnamed value.
 */
namespace XmlLib.Json
{
    public enum BACKUP_STEP
    {
        NOT_YET = 0,
        PROGRESS = 1,
        COMPLETE = 2,
        WAIT_NEXT = 3,
        ERR_NO_RESPONSE = 4,
        NOT_COMPLETE = 6
    }
}
