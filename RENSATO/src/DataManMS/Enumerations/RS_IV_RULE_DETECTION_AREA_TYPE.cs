/*
 * Detection area kinds: none, ROI and ROE, as codes 0 to 2.
 */
namespace DataManMS.Enumerations
{
   
   public enum RS_IV_RULE_DETECTION_AREA_TYPE
   {
      NONE  = 0x00000000,
      ROI   = 0x00000001,
      ROE   = 0x00000002
   };
}
