/*
 * Wraps the SSM Sunapi Server Windows service for the service manager and passes start, stop and
 * status requests to SystemControl by service name. Its setup-dialog, load and close hooks just
 * return false, and ReadXMLFile returns true. Its watchdog restarts the service whenever the
 * service is found not running.
 */
using System.ServiceProcess;

namespace ServiceClass.SSM.SunapiServer
{
    public class SunapiServerService : BaseServiceClass
    {
        public static readonly string SERVICE_NAME = "SSM Sunapi Server";

        public SunapiServerService() : base(SERVICE_NAME, SystemControl.SUNAPI_SERVER, string.Empty, string.Empty)
        {

        }

        public override bool StartService()
        {
            return SystemControl.StartWin32Service(SERVICE_NAME);
        }

        public override bool StopService()
        {
            return SystemControl.WaitStopService(SERVICE_NAME, "SunapiServerService.exe");
        }

        public override ServiceControllerStatus GetServiceStatus()
        {
            return SystemControl.GetStatusWin32Service(SERVICE_NAME);
        }

        protected override void ReleaseService()
        {
        }

        public override bool DoWhenServiceManagerLoad()
        {
            return false;
        }

        public override bool DoWhenServiceManagerClosed()
        {
            return false;
        }

        /// <summary>
        /// Any state other than Running, including StartPending or StopPending, triggers another
        /// start request on each watchdog tick.
        /// </summary>
        public override void HandleWathchdogTimer()
        {
            if (SystemControl.GetStatusWin32Service(SERVICE_NAME) != ServiceControllerStatus.Running)
            {
                SystemControl.StartWin32Service(SERVICE_NAME);
            }
        }

        public override bool ExecuteSetupDialog()
        {
            return false;
        }

        public override bool ReadXMLFile()
        {
            return true;
        }

        /// <summary>
        /// Installed means SystemControl accepts the fixed service name as valid.
        /// </summary>
        public static bool IsInstalled()
        {
            if (SystemControl.isValidName(SERVICE_NAME) == true)
            {
                return true;
            }
            return false;
        }
    }
}
