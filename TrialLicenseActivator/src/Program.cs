using System;
using System.Diagnostics;
using System.IO;

using Aladdin.HASP;

namespace TrialLicenseActivator
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args == null || args.Length != 1)
            {
                return;
            }

            string strLicPath = System.Environment.CurrentDirectory + "\\" + args[0];

            string strUpdateInfo = string.Empty;
            string strErrInfo = null;

            try
            {
                StreamReader stream = new StreamReader(strLicPath);
                strUpdateInfo = stream.ReadToEnd();
                stream.Close();
            }
            catch (FileNotFoundException e)
            {
                Debug.WriteLine("[LicenseActivator] License activation is failed. Error code = " + e.Message);
                return;
            }
#if DEBUG
            catch (Exception e)
            {
                Debug.WriteLine("[LicenseActivator] License activation is failed. Error code = " + e.Message);
                return;
            }
#endif
            
            HaspStatus hr =  Hasp.Update(strUpdateInfo, ref strErrInfo);

            if (hr != HaspStatus.StatusOk)
            {
#if DEBUG
                Debug.WriteLine("[LicenseActivator] License activation is failed. Error code = " + hr);
#endif
            }
            else
            {
#if DEBUG
                Debug.WriteLine("[LicenseActivator] License activation is successed.");
#endif
            }
        }
    }
}
