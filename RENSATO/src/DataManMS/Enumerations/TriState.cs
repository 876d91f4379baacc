/*
 * Three-way setting where True is -1, False 0 and UseDefault -2.
 */
namespace DataManMS.Enumerations
{
   public enum TriState
   {
      UseDefault = -2,
      True = -1,
      False = 0
   }
}
