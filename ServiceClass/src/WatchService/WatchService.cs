/*
 * Wraps the SSM Watch Services Manager Windows service. StartService starts it when it is not
 * running, StopService passes its service and executable names to SystemControl.WaitStopService,
 * and GetServiceStatus reports its Windows status. The watchdog does nothing, and the setup, load,
 * close and XML hooks all return true without acting.
 */
using System.ServiceProcess;

namespace ServiceClass.WatchService
{
    public class WatchService : BaseServiceClass
    {
        /// <summary>
        /// Every start, stop and status call uses this name, not the WATCH_SERVICE value passed to
        /// the base constructor.
        /// </summary>
        public readonly string m_strWatchService = "SSM Watch Services Manager";

        public STATUS m_Status = STATUS.DONE;

        public WatchService()
            : base(SystemControl.WATCH_SERVICE, SystemControl.WATCH_SERVICE, "", "")
        {
        }

        ~WatchService()
        {
        }

        protected override void ReleaseService()
        {
        }

        public override bool DoWhenServiceManagerClosed()
        {
            return true;
        }

        public override bool DoWhenServiceManagerLoad()
        {
            return true;
        }

        public override ServiceControllerStatus GetServiceStatus()
        {
            return SystemControl.GetStatusWin32Service(m_strWatchService);
        }

        public override void HandleWathchdogTimer()
        {            
        }

        public override bool ReadXMLFile()
        {
            return true;
        }

        public override bool StartService()
        {
            if(SystemControl.GetStatusWin32Service(m_strWatchService) != ServiceControllerStatus.Running)
            {
                SystemControl.StartWin32Service(m_strWatchService); // WatchServices
            }

            return true;          
        }

        public override bool StopService()
        {           
            // The result of WaitStopService is not checked; true is returned either way.
            SystemControl.WaitStopService(m_strWatchService, "RENSATO.SSM.ServiceManager.Services.WatchServices.exe");
            return true;              
        }

        public override bool ExecuteSetupDialog()
        {
            return true;
        }
    }
}
