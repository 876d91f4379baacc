/*
 * Detection triggers for line, area and full-scene rules as single-bit flags from bit 0 to bit 10,
 * so a rule can OR several: AREA_ENTER | AREA_EXIT is 0x18.
 */
namespace DataManMS.Enumerations
{
   
   public enum RS_IV_RULE_DETECT_TYPE
   {
      NONE                       = 0x00000000,
      LINE_LEFT                  = 0x00000001,
      LINE_RIGHT                 = 0x00000002,
      LINE_BOTH                  = 0x00000004,
      AREA_ENTER                 = 0x00000008,
      AREA_EXIT                  = 0x00000010,
      AREA_APPEAR                = 0x00000020,
      AREA_DISAPPEAR             = 0x00000040,
      FULL_APPEAR                = 0x00000080,
      FULL_DISAPPEAR             = 0x00000100,
      FULL_SCENE_CHANGED         = 0x00000200,
      AREA_MD                    = 0x00000400
   };

}
