/*
 * Binds the base service class to the fixed Windows service SSM_VAGATEWAY, with an empty file name
 * and an empty setup path. Start and status calls go straight to SystemControl. Stop waits through
 * WaitStopService on the process name prunsrv.exe, and the watchdog restarts the service whenever
 * it is not Running. The load hook, the close hook and the setup dialog all return false.
 * IsInstalled reports whether SystemControl accepts the service name.
 */
using System.Windows.Forms;
using ServiceBase;
using System.ServiceProcess;
using RENSATO.SSM;



namespace ServiceClass.SSM.EventGateway
{
    public class EventGatewayService: BaseServiceClass
    {
        private static readonly string SERVICE_NAME = "SSM_VAGATEWAY";
        public EventGatewayService() : base(SERVICE_NAME, ServiceClass.SystemControl.EVENT_GATEWAY, string.Empty, string.Empty)
        {
        }

        public override bool StartService()
        {
            return (SystemControl.StartWin32Service(SERVICE_NAME));
        }

        public override bool StopService()
        {
            // Unlike CommonService, this passes no interval, so the two-argument WaitStopService
            // decides how long to wait.
            return (SystemControl.WaitStopService(SERVICE_NAME, "prunsrv.exe"));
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

        public override void HandleWathchdogTimer()
        {
            // Queries SystemControl directly rather than calling GetServiceStatus, and the result
            // of the start call is not checked.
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

        public static bool IsInstalled()
        {	
		if (SystemControl.isValidName(SERVICE_NAME)) {
			return true;
		}
		return false;
        }	
    
    }
}
