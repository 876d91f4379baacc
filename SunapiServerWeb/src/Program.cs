/*
 * Registers one SunapiServerService with the Windows service control manager; ServiceBase.Run
 * blocks until the service stops.
 */
using System.ServiceProcess;

namespace SunapiServerWeb
{
    static class Program
    {
        /// <summary>
        /// 해당 애플리케이션의 주 진입점입니다.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new SunapiServerService() };

            ServiceBase.Run(ServicesToRun);
        }
    }
}
