using System.ServiceProcess;
using ServiceClass;

namespace RENSATO.SSM.ServiceManager
{
    public partial class ServiceManager
    {
        /// <summary>
        /// Tray "Start Services", after the start-all: the event gateway, when installed and not
        /// running, gets its own start through the executor.
        /// </summary>
        private void StartService_EventGateway()
        {
            BaseServiceClass service = m_lstService.Find(s => s.GetServiceDisplayName == SystemControl.EVENT_GATEWAY);
            if (service != null && service.GetServiceStatus() != ServiceControllerStatus.Running)
            {
                Execute("/StartService #" + service.GetServiceName);
            }
        }

        /// <summary>Tray "Stop Services", after the stop-all: the event gateway's own stop.</summary>
        private void StopService_EventGateway()
        {
            BaseServiceClass service = m_lstService.Find(s => s.GetServiceDisplayName == SystemControl.EVENT_GATEWAY);
            if (service != null && service.GetServiceStatus() != ServiceControllerStatus.Stopped)
            {
                Execute("/StopService #" + service.GetServiceName);
            }
        }
    }
}
