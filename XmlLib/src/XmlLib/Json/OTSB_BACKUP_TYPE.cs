/*
 * Two backup type codes; SEC_TYPE, being zero, is the default of an unset field.
 */
namespace XmlLib.Json
{
    public enum OTSB_BACKUP_TYPE
    {
        SEC_TYPE = 0,
        AVI_TYPE = 1
    }
}
