/*
 * Holds two mutable static integer limits, 0x80 and 0xff, for buffers.
 */
namespace DataManMS.Enumerations
{
    public class MAX_VALUE
    {
        public static int BACKUP_BUFFER = 0x80;
        public static int STATEOBECT_BUFFER = 0xff;
    }
}
