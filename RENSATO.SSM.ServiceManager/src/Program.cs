/*
 * Starts the service manager window only when this process obtains the named mutex. A later launch
 * finds the mutex held, sets a named event instead of opening another window, and exits. The model
 * type is set before any form is created.
 */
namespace RENSATO.SSM.ServiceManager
{
    using RENSATO.SSM.Libraries.DataStructure;

    using System;
    using System.Threading;
    using System.Windows.Forms;

    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Mutex mutex = new Mutex(false, "dalbeRex_SERVICE_MANAGER");

            CommUtil.SetModelType(MODEL_TYPE.SSM);

            try
            {
                // WaitOne with a 1 ms timeout returns false almost at once when another process
                // holds the mutex; true means this process now owns it.
                if (!mutex.WaitOne(1, false))
                {
                    // Sets the named event shared between processes, then releases this process's
                    // handle to it.
                    EventWaitHandle ehSignaling = new EventWaitHandle(false, EventResetMode.ManualReset, "SST_8000_START_SERVICE_MANAGER_EE");

                    ehSignaling.Set();
                    ehSignaling.Close();
                    ehSignaling.Dispose();
                }
                else
                {
                    // Blocks until the main form closes.
                    Application.Run(new ServiceManager());
                }

                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                }

                return;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.Dispose();
                    mutex = null;
                }
            }
        }
    }
}
