/*
 * Configuration sections to import as bit flags from 0x1 to 0x20; there is no zero member, so an
 * empty selection has no name.
 */
namespace DataManMS.Enumerations
{   
   public enum VNPE_CFG_IMPORT_TYPE 
   {
      CFG_IMPORT_HARDWARE                 = 0x00000001,
      CFG_IMPORT_RECORDING                = 0x00000002,
      CFG_IMPORT_EVENT                    = 0x00000004,
      CFG_IMPORT_BACKUP                   = 0x00000008,
      CFG_IMPORT_NETWORK                  = 0x00000010,
      CFG_IMPORT_SYSTEM                   = 0x00000020
   };
}
