/*
 * Bandwidth limit steps as ordinal codes, not bit rates. Each step from 0x1 (128K) to 0xA (64M)
 * doubles the rate, then 0xB is 100M and 0xC is 1000M.
 */
namespace DataManMS.Enumerations
{   
   public enum VNPE_BANDWIDTH_TYPE 
   {
      BANDWIDTH_NONE                         = 0x00000000,
      BW_128K                                = 0x00000001,
      BW_256K                                = 0x00000002,
      BW_512K                                = 0x00000003,
      BW_1M                                  = 0x00000004,
      BW_2M                                  = 0x00000005,
      BW_4M                                  = 0x00000006,
      BW_8M                                  = 0x00000007,
      BW_16M                                  = 0x00000008,
      BW_32M                                  = 0x00000009,
      BW_64M                                  = 0x0000000A,
      BW_100M                                 = 0x0000000B,
      BW_1000M                                = 0x0000000C,
      /// <summary>
      /// An alias with the same value 0x0C, so ToString on either may give either name.
      /// </summary>
      BW_UNLIMITED                            = BW_1000M
   };
}
