/*
 * Runs one shell command line by starting a hidden cmd.exe with redirected streams and typing the
 * command into its standard input, then logging it and reporting whether it could be sent.
 */
using System;
using System.Diagnostics;

namespace mediaserver.webserver
{
    public class CmdProcess
    {
        private static readonly mediaserver.weldelor.log.Log log = mediaserver.weldelor.log.Logs.GET(typeof(CmdProcess));

        public static bool Execute(string strCMD)
        {
            bool bRes = false;
            Process p = null;
            try
            {
                log.info(strCMD);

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
                p.StandardInput.WriteLine("exit");
                p.StandardInput.Close();
                // Waits at most five seconds; a slower command is not killed and true is still
                // returned, so the result means the command was delivered, not that it succeeded.
                p.WaitForExit(5000);
                p.Close();

                bRes = true;
            }
            catch (Exception)
            {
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
