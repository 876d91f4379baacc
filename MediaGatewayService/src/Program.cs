using System.ServiceProcess;


using RENSATO.SSM.Libraries.DataStructure;

namespace MediaGatewayService
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the service.
        /// </summary>
        static void Main()
        {
            ServiceBase[] servicesToRun;
            servicesToRun = new ServiceBase[] 
            {
                new Service1()
            };
            // This blocks until the service stops. It only works when the service control manager
            // starts the process.
            ServiceBase.Run(servicesToRun);

        }
    }
}
