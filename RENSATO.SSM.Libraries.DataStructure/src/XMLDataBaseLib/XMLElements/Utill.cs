/*
 * Turns a bool into the "1" or "0" text the element classes store for flags.
 */
namespace RENSATO.SSM.Libraries.DataStructure.XMLDataBaseLib.XMLElements
{
    public class Utill
    {
        public static string ConvString( bool value )
        {
            if( value )
                return "1";
            return "0";
        }
    }
}
