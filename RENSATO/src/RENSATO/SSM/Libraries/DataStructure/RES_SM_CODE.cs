namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// System Manager(Core)의 에러/Result Code 정의 
    /// </summary>
    public class RES_SM_CODE
    {
        /// <summary>
        /// Result codes are held as strings and compared as text, for example "801".
        /// </summary>
        public RES_SM_CODE()
        {

        }

        public static string ERR_DUPLICATE_OBJECT = "801"; 
    }
}
