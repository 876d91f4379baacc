/*
 * Controls the SSM system manager Windows service together with the services it runs alongside:
 * PostgreSQL, an optional PostgreSQL device-log service, and ActiveMQ. StartService and the
 * watchdog bring these up in that order before the manager itself, while StopService stops only
 * the manager and the device-log service. The m_status field records the last start or stop
 * request. GetServiceStatus uses it to decide whether to confirm a running manager through the
 * local HTTP status check in GetStatus.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using System.Diagnostics;
using System.Net;
using System.Linq;


namespace ServiceClass.SSM.SystemManager
{

    public class SytemManagerService : BaseServiceClass
    {
        private static string m_strPostgresql = @"PostgreSQL";
        /// <summary>
        /// This stays empty when no service named PostgreSQLDeviceLog exists, and every step that
        /// touches the device-log service checks for empty first. Because it is static, each new
        /// instance's constructor resets it.
        /// </summary>
        private static string m_strPostgresqlDeviceLog = "";
        private static string m_strMQ = "SSM ActiveMQ";
        public readonly static string m_strSystemManager = "ssm_server_srv";
        private static string m_strSystemManagerexe = "ssm_sysman.exe";

        /// <summary>
        /// Records the last request made through this instance: START or STOP, or DONE before any
        /// request.
        /// </summary>
        private STATUS m_status = STATUS.DONE;

        public SytemManagerService()
            : base(m_strSystemManager, SystemControl.SYSTEM_MANAGER, m_strSystemManagerexe, "")
        {
            m_strPostgresqlDeviceLog = GetPostgresqlServiceName("PostgreSQLDeviceLog");
        }

        ~SytemManagerService()
        {
        }

        protected override void ReleaseService()
        {
        }

        public static bool IsInstalled()
        {
            if (SystemControl.isValidName(m_strSystemManager) == true)
            {
                return true;
            }
            return false;
        }
        public override bool DoWhenServiceManagerClosed()
        {
            return true;
        }

        public override bool DoWhenServiceManagerLoad()
        {
            return true;
        }

        /// <summary>
        /// The 500 ms pause runs on every call. A Running service counts as Running only if the
        /// HTTP probe answers OK; otherwise StartPending is reported. After StopService has set
        /// STOP, the raw Windows status is returned without probing.
        /// </summary>
        public override ServiceControllerStatus GetServiceStatus()
        {
            Thread.Sleep(500);
            var ret = SystemControl.GetStatusWin32Service(m_strSystemManager);
            if (ret == ServiceControllerStatus.Running)
            {
                if (m_status == STATUS.START || m_status == STATUS.DONE)
                {
                    if(GetStatus() == true)
                    {
                        return ServiceControllerStatus.Running;
                    }
                    else
                    {
                        return ServiceControllerStatus.StartPending;
                    }
                }
            }
            return ret;
        }

        public override void HandleWathchdogTimer()
        {
            if (SystemControl.GetStatusWin32Service(m_strPostgresql) != ServiceControllerStatus.Running)
            {
                SystemControl.StartWin32Service(m_strPostgresql); // Postgresql
            }            
       
            if (m_strPostgresqlDeviceLog != "" && SystemControl.GetStatusWin32Service(m_strPostgresqlDeviceLog) != ServiceControllerStatus.Running)
            {
                SystemControl.StartWin32Service(m_strPostgresqlDeviceLog); // Postgresql device log
            }          

            if (SystemControl.GetStatusWin32Service(m_strMQ) != ServiceControllerStatus.Running)
            {
                SystemControl.StartWin32Service(m_strMQ); // MQ
            }

            // StartPending is excluded so that a manager which is still starting is not started
            // again. Otherwise the code waits 2 seconds after the dependency checks and then
            // starts the manager.
            var ret = SystemControl.GetStatusWin32Service(m_strSystemManager);
            if ((ret != ServiceControllerStatus.Running) && (ret != ServiceControllerStatus.StartPending))
            {
                Thread.Sleep(2000);
                SystemControl.StartWin32Service(m_strSystemManager); // SystemManager
            }

        }

        public override bool ReadXMLFile()
        {
            return true;
        }

        public override bool StartService()
        {
            m_status = STATUS.START;

            if (SystemControl.GetStatusWin32Service(m_strPostgresql) != ServiceControllerStatus.Running)
            {
                SystemControl.StartWin32Service(m_strPostgresql); // Postgresql service
            }         

            if (m_strPostgresqlDeviceLog != "" && SystemControl.GetStatusWin32Service(m_strPostgresqlDeviceLog) != ServiceControllerStatus.Running)
            {
                SystemControl.StartWin32Service(m_strPostgresqlDeviceLog); // Postgresql device log service
            }

            if (SystemControl.GetStatusWin32Service(m_strMQ) != ServiceControllerStatus.Running)
            {
                SystemControl.StartWin32Service(m_strMQ); // MQ service
            }

            // When the service is not Running, any ssm_sysman.exe process is killed by name first,
            // and the start follows 2 seconds later. The method returns true whatever the
            // individual start calls report.
            if (SystemControl.GetStatusWin32Service(m_strSystemManager) != ServiceControllerStatus.Running)
            {
                SystemControl.KillWin32Process(m_strSystemManagerexe);
                Thread.Sleep(2000);
                SystemControl.StartWin32Service(m_strSystemManager); // SystemManager
            }
            return true;
        }

        /// <summary>
        /// PostgreSQL and ActiveMQ are left running. Failures are only logged, and the method
        /// returns true in every case.
        /// </summary>
        public override bool StopService()
        {
            m_status = STATUS.STOP;

            if (SystemControl.WaitStopService(m_strSystemManager, m_strSystemManagerexe) == false)
            {
                LogUtil.WriteLog("[SystemManagerService] StopService() WaitStopService failed!");
            }

            if ((m_strPostgresqlDeviceLog != "") && (SystemControl.StopWin32Service(m_strPostgresqlDeviceLog) == false))
            {
                LogUtil.WriteLog("[SystemManagerService] StopService() PostgreSQLDeviceLog StopService failed!");
            }

            return true;
        }

        public override bool ExecuteSetupDialog()
        {
            return true;
        }


        /// <summary>
        /// Sends a GET to the /V1/report/status path on the local loopback address. The port comes
        /// from the registry value Mgmt\SMPort, read into strPort and copied into strTimeout; an
        /// empty value gives port 9999. Only an HTTP 200 answer returns true.
        /// </summary>
        public bool GetStatus()
        {
            string strLocalHost = "127.0.0.1";
            string strPort = null;            
            CommUtil.GetRegValue("Mgmt\\SMPort", ref strPort);
            string strTimeout = strPort;            
            HttpWebResponse webRes = null;
            if (string.IsNullOrEmpty(strTimeout))
                strTimeout = "9999";

            try
            {
                
                string strUrl = "http://" + strLocalHost + ":" + strTimeout + "/V1/report/status";
                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(strUrl);
                webReq.Credentials = CredentialCache.DefaultCredentials;
                webReq.ContentType = "application/json;charset=UTF-8";
                webReq.Method = "GET";
                // The timeout is in milliseconds, so an endpoint that does not answer blocks
                // GetResponse for up to 10 seconds. Adding the 500 ms pause in GetServiceStatus,
                // one status call can take about 10.5 seconds.
                webReq.Timeout = 10000;                

                webRes = (HttpWebResponse)webReq.GetResponse();

                Trace.WriteLine(string.Format(("[ServiceManager] GetStatus() url[{0}] res[{1}]"),strUrl, webRes.StatusCode));

                if (webRes.StatusCode == HttpStatusCode.OK)
                {
                    webRes.Close();
                    return true;
                }
                else
                {
                    webRes.Close();
                    return false;
                }
            }
            catch (System.Exception)
            {
                // WebException을 예외처리 함.
                if (webRes != null)
                    webRes.Close();
                // GetResponse throws WebException both for non-success status codes and for
                // connection failures, so most negative outcomes end here. The response is closed
                // if one was obtained.
                return false;
            }
        }

        /// <summary>
        /// Scans the local services for an exact, case-sensitive match on ServiceName. It returns
        /// that name, or an empty string when nothing matches.
        /// </summary>
        static private string GetPostgresqlServiceName(string se )
        {
            ServiceController[] scServices;            
            scServices = ServiceController.GetServices();
            string strServiceName = "";
            for (int i = 0; i < scServices.Count(); i++ )
            {
                if (scServices[i].ServiceName == se)
                {
                    strServiceName = scServices[i].ServiceName;
                    break;
                }
            }

            return strServiceName;
        }
 
    }
}
