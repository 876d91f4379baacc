/*
 * Wraps INI_VALUE's reads and writes in the model's section, adding defaults and integer
 * conversion.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// ///////////////////////////////////////////////////////////////////////////////////
    ///    통합관제 시스템 설치 및 환경 설정 정보를 담고 있는 클래스
    /// ///////////////////////////////////////////////////////////////////////////////////
    /// </summary>
    public class SystemConfig
    {
        /// <summary>
        /// Reads an integer from config.ini in the folder path, or from the model's default file
        /// when path is null or empty. A missing key gives nDefault, but a value that does not
        /// parse gives 0, not nDefault: "" returns nDefault while "abc" returns 0.
        /// </summary>
        public static int GetValue2(string strKey, int nDefault, string path)
        {
            int nValue = 0;
            try
            {
                string val = INI_VALUE.GetIniValue(strKey, path);

                if (val.Length == 0)
                {
                    return nDefault;
                }
                else
                {
                    nValue = Int32.Parse(val);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] SystemConfig.GetValue2() : " + e.Message);
                nValue = 0;
            }
            return nValue;
        }

        /// <summary>
        /// Returns strDefault only when the trimmed value is empty, so a key set to blanks also
        /// falls back to it.
        /// </summary>
        public static string GetValue(string strKey, string strDefault)
        {
            string val = INI_VALUE.GetIniValue(strKey);

            if (val.Length == 0)
            {
                return strDefault;
            }

            return val;
        }

        /// <summary>
        /// Same rules as GetValue2 but without the folder override: a missing key gives nDefault,
        /// and a value that does not parse gives 0.
        /// </summary>
        public static int GetValue(string strKey, int nDefault)
        {
            int nValue = 0;

            try
            {
                string strInt = INI_VALUE.GetIniValue(strKey);
                if (strInt.Length == 0)
                {
                    return nDefault;
                }
                else
                {
                    nValue = Int32.Parse(strInt);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] SystemConfig.GetValue() : " + e.Message);
                nValue = 0;
            }

            return nValue;
        }

        public static long SetValue(string strKey, string value)
        {
            return INI_VALUE.SetIniValue(strKey, value);
        }

        public static long SetValue(string strKey, int value)
        {
            // The integer is written as decimal text into the model's section, for example 25 as
            // "25".
            return INI_VALUE.SetIniValue(strKey, String.Format("{0}", value));
        }
    }
}
