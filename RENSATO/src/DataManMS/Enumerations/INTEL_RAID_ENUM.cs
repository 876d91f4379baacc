/*
 * Physical and virtual RAID status codes; both use zero for offline, so only the enum type tells
 * them apart.
 */
namespace DataManMS.Enumerations
{
   public enum INTEL_RAID_PHYSICAL_STATUS
   {
      OFFLINE = 0, 
      OPTIMAL = 1, 
      PARTIALLY_DEGRADED = 2, 
      DEGRADED = 3
   };

   public enum INTEL_RAID_VIRTUAL_STATUS
   {
      OFFLINE = 0,
      ONLINE = 1,
      UNCONFIGURED_GOOD = 2,
      UNCONFIGURED_BAD = 3,
      FAILED = 4,
      REBUILD = 5,
      FOREIGN = 6,
      HOT_SPARE = 7
   };

}
