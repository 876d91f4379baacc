namespace DataManMS.Enumerations
{
   
   /// <summary>
   /// These are plain values, not flags: FULL is 3, which equals LINE|AREA numerically.
   /// </summary>
   public enum RS_IV_RULE_TYPE
   {
      NONE              = 0x00000000,
      IV_RULE_LINE      = 0x00000001, /**< Detect rule of Line Crossing */
      IV_RULE_AREA      = 0x00000002, /**< Detect rule of ROI / ROE */ 
      IV_RULE_FULL      = 0x00000003, /**< Detect rule include of all channel feature */
      IV_RULE_SIZEFILTER= 0x00000004  /**< Detect rule of Sizefilter */
   };

}
