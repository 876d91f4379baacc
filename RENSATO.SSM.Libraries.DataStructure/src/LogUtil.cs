/*
 * Appends one timestamped line per call to a daily text file named yyyyMMdd.txt in a ServiceLogs
 * folder under the startup directory, creating the folder when it is absent.
 */
using System;
using System.Windows.Forms;
using System.IO; 

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class LogUtil
    {
        public static void WriteLog(string str)
        {
            FileStream fs = null;

            try
            {
                String dir = Application.StartupPath;
                dir = Path.Combine(dir, "ServiceLogs");
                DirectoryInfo di = new DirectoryInfo(dir);
                if (!di.Exists)
                {
                    di.Create();
                }

                fs = new FileStream(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".txt"), FileMode.Append, FileAccess.Write);
                StreamWriter m_streamWriter = new StreamWriter(fs);
                m_streamWriter.WriteLine("[" + DateTime.Now + "] " + str);
                m_streamWriter.Close();

                fs.Close();
                m_streamWriter.Dispose();
                fs.Dispose();
            }
            catch
            {
                // Any failure is swallowed so that logging never throws to the caller, and only
                // the file stream is closed here.
                if (fs != null) fs.Close();
            }
        }
    }
}
