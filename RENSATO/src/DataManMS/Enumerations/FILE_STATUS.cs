/*
 * File operation states, from complete at zero through cancelled at five.
 */
namespace DataManMS.Enumerations
{
   
    public enum FILE_STATUS 
   {
      FILE_COMPLETE = 0,
      FILE_USE_SYSTEM_RESTART = 1,
      FILE_ING = 2,
      FILE_INVALID = 3,
      FILE_FAIL = 4,
      FILE_CANCEL = 5
   };

}
