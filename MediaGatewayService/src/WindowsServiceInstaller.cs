/*
 * Registers the service with Windows: a process installer sets the account the executable runs
 * under, and a service installer sets its names and start mode.
 */
using System.Configuration.Install;
using System.ServiceProcess;
using System.ComponentModel;


namespace MediaGatewayService
{
    /// <summary>
    /// RunInstaller(true) lets installer tools such as InstallUtil find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class WindowsServiceInstaller : Installer
    {
        public WindowsServiceInstaller()
        {
            ServiceProcessInstaller processInstaller = new ServiceProcessInstaller();
            ServiceInstaller serviceInstaller = new ServiceInstaller();

            processInstaller.Account = ServiceAccount.LocalSystem;
            serviceInstaller.DisplayName = "SSM MediaGateway";
            // The service does not start at boot unless it is started manually.
            serviceInstaller.StartType = ServiceStartMode.Manual;
            // Must equal the ServiceName that Service1 sets.
            serviceInstaller.ServiceName = "SSM MediaServerService";

            this.Installers.Add(processInstaller);
            this.Installers.Add(serviceInstaller);
        }
    }
}
