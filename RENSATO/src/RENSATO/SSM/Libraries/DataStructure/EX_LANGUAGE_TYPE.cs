/*
 * Maps numeric language keys to language names taken from the Language singleton.
 * InitLanguageTypes must run first, and GetLanguageValue returns an empty string for any key not
 * in the map.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// EX_LANGUAGE_TYPE : 다국어 표현(각 언어별)
    /// </summary>
	public class EX_LANGUAGE_TYPE 
	{
        private static Dictionary<Int32, String> dicLanguage = new Dictionary<int, string>();

        public static void InitLanguageTypes()
        {
            dicLanguage.Clear();
            List<string> listLang = Language.GetInstance().GetLanguageTypes();
            dicLanguage.Add(0, "NONE");
            // Key 0 is fixed to "NONE" and the list's first two entries are skipped, so
            // listLang[2] becomes key 1 and listLang[3] becomes key 2.
            for (int i = 2; i < listLang.Count; i++)
            {
                dicLanguage.Add(i - 1, listLang[i]);
            }
        }

        public static string GetLanguageValue(int key)
        {
            string ret = "";
            if (dicLanguage.ContainsKey(key))
            {
                ret = dicLanguage[key];
            }
            return ret;
        }
	}
}
