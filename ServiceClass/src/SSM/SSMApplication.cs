/*
 * Gives the SSM product its name and version strings, and works out which SSM Windows services are
 * installed on this machine. GetServiceClass asks each of four service classes whether its service
 * is installed, in a fixed order, and creates a wrapper for each one found. isValidName tests
 * whether a named Windows service exists by reading its status.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using RENSATO.SSM.Libraries.DataStructure;
namespace ServiceClass.SSM
{
    public class SSMApplication : ApplicationUpdateInfo
    {
        public SSMApplication():
            base("SSM")
        {
            m_strDisplayedName = "SSM";
        }
        // 출하 과정의 기입된 버전
        public override string GetDisplayVersion()
        {
            return CommUtil.GetServerVersionFromRegistry();
        }

        // 내부 프로그램에 사용될 버전
        public override string GetVersion()
        {
             return CommUtil.GetServerVersionFromRegistry();
        }

        /// <summary>
        /// The returned list follows the order of the checks below: system manager, media gateway,
        /// event gateway, then Sunapi server. If none of them is installed, the list is empty
        /// rather than null.
        /// </summary>
        public static List<BaseServiceClass> GetServiceClass()
        {
            List<BaseServiceClass> list = new List<BaseServiceClass>();

            if (SystemManager.SytemManagerService.IsInstalled() == true)
            {
                SystemManager.SytemManagerService service = new SystemManager.SytemManagerService();
                list.Add(service);
            }

            if (MediaGateway.MediaGatewayService.IsInstalled() == true)
            {
                MediaGateway.MediaGatewayService service = new MediaGateway.MediaGatewayService();
                list.Add(service);
            }

            if (EventGateway.EventGatewayService.IsInstalled() == true)
            {
                EventGateway.EventGatewayService service = new EventGateway.EventGatewayService();
                list.Add(service);
            }


            if (SunapiServer.SunapiServerService.IsInstalled() == true)
            {
                SunapiServer.SunapiServerService service = new SunapiServer.SunapiServerService();
                list.Add(service);
            }
            return list;
        }

        /// <summary>
        /// Reading Status makes ServiceController query the service control manager, which throws
        /// for a name that does not exist. That exception is the only thing that turns the result
        /// from true to false.
        /// </summary>
        public static bool isValidName(	string service_name	)
        {
            ServiceController controller = null;
            try
            {
                controller = new ServiceController(service_name);
                ServiceControllerStatus status = controller.Status;
                controller.Dispose();
                return true;		//	return true when no exception was generated.	
            }
            catch ( System.Exception )
            {
                if (controller != null)
                    controller.Dispose();
                return false;		//	return false when exception was generated. It means unexisted service.
            }
        }
    }
}
