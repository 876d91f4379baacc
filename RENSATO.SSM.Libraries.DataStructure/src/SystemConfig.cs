/*
 * Typed get and set helpers over INI_VALUE's per-module config entries, whose section and file
 * follow the module type CommUtil reports. The SetValue2 overloads read the old value first and
 * log the change before writing. The MODEL_TYPE overloads switch the module type around a single
 * call so that another module's section is used.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class SystemConfig
    {
        public static string GetValue(string strKey, string strDefault)
        {
            string strValue = INI_VALUE.GetIniValue(strKey);
            if (strValue.Length == 0)
                return strDefault;
            return strValue;
        }

        public static int GetValue(string strKey, int nDefault)
        {
            int nValue = 0;
            try
            {
                string strValue = INI_VALUE.GetIniValue(strKey);
                if (strValue.Length == 0) 
                    return nDefault;
                // An empty or missing value returns nDefault, but a value that fails to parse,
                // such as "abc", returns 0 instead of nDefault.
                nValue = int.Parse(strValue);
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] SystemConfig.GetValue() : " + ex.Message);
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
            return INI_VALUE.SetIniValue(strKey, string.Format("{0}", value));
        }

        public static long SetValue2(string strKey, string value)
        {
            string strPreValue = GetValue(strKey, "");
            LogUtil.WriteLog(String.Format("Changed Config Key({0}) Value({1} -> {2})", strKey, strPreValue, value));
            return INI_VALUE.SetIniValue2(strKey, value);
        }

        public static long SetValue2(string strKey, int value)
        {
            // The logged previous value is 0 when the key is absent or cannot be parsed.
            int nPreValue = GetValue(strKey, 0);
            LogUtil.WriteLog(String.Format("Changed Config Key({0}) Value({1} -> {2})", strKey, nPreValue, value));
            return INI_VALUE.SetIniValue2(strKey, string.Format("{0}", value));
        }

        /// <summary>GetValue(string, int) in the config of another module (022 reads the console's WATCH).</summary>
        public static int GetValue(string strKey, int nDefault, MODEL_TYPE type)
        {
            MODEL_TYPE current = CommUtil.GetModelType();
            // The given type stays in effect for the whole call, and finally restores the earlier
            // type even if the call throws.
            CommUtil.SetModelType(type);
            try { return GetValue(strKey, nDefault); }
            finally { CommUtil.SetModelType(current); }
        }

        /// <summary>SetValue2(string, int) in the config of another module.</summary>
        public static long SetValue2(string strKey, int value, MODEL_TYPE type)
        {
            MODEL_TYPE current = CommUtil.GetModelType();
            CommUtil.SetModelType(type);
            try { return SetValue2(strKey, value); }
            finally { CommUtil.SetModelType(current); }
        }
    }
}
