/*
 * Reads and writes UI settings in an INI file through the Windows profile-string API. Both methods
 * build the same file path from the database folder and the model type, so reads see what writes
 * stored.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class UI_INI_CONFIG
    {
        [DllImport("kernel32.dll")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string path);
        [DllImport("kernel32.dll")]
        static extern long WritePrivateProfileString(string section, string key, string val, string path);

        /// <summary>
        /// The result of WritePrivateProfileString is passed back unchanged, and this method does
        /// not check it.
        /// </summary>
        public static long SetIniValue(string strViewer, string strKey, string value)
        {
            string strIniPath = CommUtil.GetDBPath() + "\\" + CommUtil.GetModelType().ToString() + "_UIConfig.ini";
            return WritePrivateProfileString(strViewer, strKey, value, strIniPath);
        }

        public static string GetInitValue(string strSection, string strKey)
        {
            try
            {
                string path = CommUtil.GetDBPath() + "\\" + CommUtil.GetModelType().ToString() + "_UIConfig.ini";

                // The API copies at most the buffer size minus one characters, so longer values
                // come back truncated; a missing key yields the empty default.
                StringBuilder sb = new StringBuilder(2000);
                try
                {
                    GetPrivateProfileString(strSection, strKey, "", sb, sb.Capacity, path);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue : " + ex.Message);
                    return "";
                }

                // Any exception, including one raised while building the path, is logged and turns
                // into an empty string, the same result as a missing key.
                return sb.ToString().Trim();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[EXCEPTION] INI_VALUE.GetInitValue(2) : " + ex.Message);
                return "";
            }       
        }
    }
}
