// Runs a shell command (netsh url and certificate reservations); the same as 008's CmdProcess,
// logging through Library.Logger. Where cmd.exe does not exist (Linux) it returns false.
using Library.Logger;
using System;
using System.Diagnostics;

namespace SunapiServerWeb
{
    public class CmdProcess
    {
        private static readonly Logger log = LogConfig.GET(typeof(CmdProcess));

        public static bool Execute(string strCMD)
        {
            bool bRes = false;
            Process p = null;
            try
            {
                log.Info(strCMD);

                p = Process.Start(new ProcessStartInfo("cmd.exe")
                {
                    RedirectStandardInput = true,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true
                });
                p.StandardInput.WriteLine(strCMD);
                p.WaitForExit(5000);
                p.Close();

                bRes = true;
            }
            catch (Exception ex)
            {
                log.Error("CmdProcess failed: " + ex.Message);
                if (p != null)
                {
                    p.Close();
                }
                bRes = false;
            }

            return bRes;
        }
    }
}
