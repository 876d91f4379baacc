/*
 * Holds a string error-code constant and a static table that maps integer keys to the language
 * names Language reports. InitLanguageTypes builds the table and GetLanguageValue reads it.
 */
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class RES_SM_CODE
    {
        #region public static string ERR_DUPLICATE_OBJECT : 고유 식별키 Constraint
        public static string ERR_DUPLICATE_OBJECT = "801";
        #endregion public static string ERR_DUPLICATE_OBJECT : 고유 식별키 Constraint
    }

    public class EX_LANGUAGE_TYPE
    {
        private static Dictionary<int, string> dicLanguage = new Dictionary<int,string>();
        
        public static void InitLanguageTypes()
        {
            dicLanguage.Clear();

            List<string> arrList = Language.GetInstance().GetLanguageTypes();

            dicLanguage.Add(0, "NONE");
            // Key 0 is fixed to "NONE", the first two list entries are skipped, and entry i is
            // stored under key i-1, so ["a","b","c","d"] gives {0:NONE, 1:c, 2:d}.
            for (int i = 2; i < arrList.Count; i++)
            {
                dicLanguage.Add(i - 1, arrList[i]);
            }
        }

        public static string GetLanguageValue(int key)
        {
            // Unknown keys, including any lookup made before InitLanguageTypes runs, return an
            // empty string.
            string strValue = "";

            if (dicLanguage.ContainsKey(key))
            {
                strValue = dicLanguage[key]; 
            }

            return strValue;
        }
    }
}
