/*
 * Metadata kind codes, zero for none; sequential, not flags, since METADATA_VA | METADATA_EPOS
 * equals 3.
 */
namespace DataManMS.Enumerations
{
   
   public enum RS_METADATA_TYPE
   {
      METADATA_NONE                     = 0x00000000,
      METADATA_VA                       = 0x00000001,
      METADATA_EPOS                     = 0x00000002,
      METADATA_VIDEO_SUMMERY            = 0x00000003
   };
}
