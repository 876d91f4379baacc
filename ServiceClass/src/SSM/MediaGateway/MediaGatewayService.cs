/*
 * Controls the Windows service "SSM MediaServerService" and uses a file named StartService.ini as
 * a start flag. The file sits in the folder stored under the registry value "MediaServer\Path".
 * StartService creates the flag before starting the service. StartStartFileSysWather watches that
 * folder, starting the service when the flag appears and stopping it when the flag is deleted. It
 * also applies the current state once at setup. The watchdog restarts the service whenever it is
 * not running. ReleaseService tears down the helper thread and resets isFirst for the next run.
 */
using System;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Threading;
using System.IO;

using XmlUtils;
using RENSATO.SSM.Libraries.DataStructure;
using System.Diagnostics;

namespace ServiceClass.SSM.MediaGateway
{
    /// <summary>
    /// Service Class
    /// </summary>
    public class MediaGatewayService : BaseServiceClass
    {
        /// <summary>
        /// This is the service name passed to every SystemControl call and to IsInstalled. The
        /// process name "MediaGatewayService.exe" is separate and is used for waiting and killing.
        /// </summary>
        public static readonly string		m_strMediaGatewayService = "SSM MediaServerService";

        private const string                str_PolicyServer = "PolicyServer";		 				
        private const string                str_PolicyServer_exe = "PolicyServer.exe";					

        private bool bRecvHeartBeat = false;
        private bool bIsPlannedDisconnect = false;

        private FileSystemWatcher m_FileSysWather = null;
        private Thread th = null;

        private bool isFirst = true;

        /// <summary>
        /// constructor
        /// </summary>
        public MediaGatewayService() : base(m_strMediaGatewayService, SystemControl.MEDIA_GATEWAY, "MediaGatewayService.exe", "")
        {
            

        }

       


        /// <summary>
        /// This must be called to enable flag tracking. An empty or missing registry path makes the
        /// FileSystemWatcher.Path setter throw, so no handlers get attached.
        /// </summary>
        public void StartStartFileSysWather()
        {
            m_FileSysWather = new FileSystemWatcher();

            string strMediaPath = "";
            CommUtil.GetRegValue("MediaServer\\Path", ref strMediaPath);
            m_FileSysWather.Path = strMediaPath;

            #region [..Set NotifyFilter..]
            m_FileSysWather.NotifyFilter =  NotifyFilters.FileName | NotifyFilters.DirectoryName |
                NotifyFilters.LastWrite | NotifyFilters.LastAccess;
            #endregion

            #region [..Set Filter..]
            // The filter only narrows events to .ini files. Each handler then ignores any name
            // other than StartService.ini.
            m_FileSysWather.Filter = "*.ini";
            #endregion

            #region [..Add Handlers..]
            m_FileSysWather.Created += new
                FileSystemEventHandler(m_FileSysWather_Created);
            m_FileSysWather.Deleted += new
            FileSystemEventHandler(m_FileSysWather_Deleted);
            #endregion

            // Events are enabled only after both handlers are attached.
            m_FileSysWather.EnableRaisingEvents = true;

            // The watcher reports only later changes, so the flag's current presence is applied
            // here once.
            if (IsExistStartServiceINI())
            {
                StartWatchService();
            }
            else
            {
                StopWatchService();
                StopService();
            }
        }

        private bool IsExistStartServiceINI()
        {
            string strMediaPath = "";
            CommUtil.GetRegValue("MediaServer\\Path", ref strMediaPath);

            // The registry path is read again on every check, so a changed path takes effect
            // without re-creating the watcher.
            if (File.Exists(strMediaPath + "\\StartService.ini"))
            {
                return true;
            }

            return false;
        }

        private void CreateStartServiceINI()
        {
            FileStream fs = null;

            try
            {
                string strMediaPath = "";
                CommUtil.GetRegValue("MediaServer\\Path", ref strMediaPath);
                // File.Create makes an empty file, or truncates an existing one. Failures are
                // swallowed, so StartService still tries to start the service even if the flag
                // could not be written.
                fs = File.Create(strMediaPath + "\\StartService.ini");
            }
            catch
            {
            }
            finally
            {
                // The handle is closed right away so the flag file is not held open while the
                // watcher and other code inspect it.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }
        }

        private void m_FileSysWather_Deleted(object sender, FileSystemEventArgs e)
        {
            // e.Name is relative to the watched folder and compared case-sensitively, so deleting
            // "startservice.ini" or a file in a subfolder is ignored.
            if (e.Name != "StartService.ini")
            {
                return;
            }
            else
            {
                StopWatchService();
                StopService();
            }
        }

        private void m_FileSysWather_Created(object sender, FileSystemEventArgs e)
        {
            if (e.Name != "StartService.ini")
            {
                return;
            }
            else
            {
                // StartService finds the flag already present here, so it does not create it
                // again, and the handler does not trigger itself in a loop.
                StartService();
                StartWatchService();
            }           
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~MediaGatewayService()
        {
            // The finalizer disposes the watcher so its directory handle is released when the
            // object is collected.
            if (m_FileSysWather != null)
            {
                m_FileSysWather.Dispose();
                m_FileSysWather = null;
            }
        }

        /// <summary>
        /// Read XML File
        /// </summary>
        /// <returns>true : success, false : failed</returns>
        public override Boolean ReadXMLFile()
        {
            return true;
        }

        /// <summary>
        /// Check the S/W installed or Not
        /// </summary>
        /// <returns>true : installed, false : not installed</returns>
        public new static Boolean IsInstalled()
        {
            if (SystemControl.isValidName(m_strMediaGatewayService))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Start Service
        /// </summary>
        /// <returns>true : success, false : failed</returns>
        public override Boolean StartService()
        {
            // When the watcher is active, creating the flag here also raises the Created event,
            // which calls StartService a second time.
            if (!IsExistStartServiceINI())
            {
                CreateStartServiceINI();
            }
            
            return SystemControl.StartWin32Service(m_strMediaGatewayService);            
        }

        protected override void ReleaseService()
        {
            if (th != null)
            {
                if (th.IsAlive == true)
                {
                    // Join after Abort blocks until the thread has actually ended, so th is
                    // cleared only for a finished thread.
                    th.Abort();
                    th.Join();                    
                }
                th = null;
            }

            isFirst = true;
        }

        /// <summary>
        /// Stop Service
        /// </summary>
        /// <returns>true : success, false : failed</returns>
        public override Boolean StopService()
        {            
            return SystemControl.WaitStopService(m_strMediaGatewayService, 
                                   "MediaGatewayService.exe");
        }

        public override ServiceControllerStatus GetServiceStatus()
        {
            return SystemControl.GetStatusWin32Service(m_strMediaGatewayService);
        }

        /// <summary>
        /// What to do, when Service Manager Program Starts
        /// </summary>
        /// <returns>true : success, false : failed</returns>
        public override Boolean DoWhenServiceManagerLoad()
        {
            // A service stuck in StopPending at load has its process killed outright instead of
            // being waited on.
            if (SystemControl.GetStatusWin32Service(m_strMediaGatewayService)
                    == ServiceControllerStatus.StopPending)
            {
                SystemControl.KillWin32Process("MediaGatewayService.exe");
            }
                      
            return true;
        }

        /// <summary>
        /// What to do, when Service Manager Program finishes
        /// </summary>
        /// <returns>true : success, false : failed</returns>
        public override Boolean DoWhenServiceManagerClosed()
        {
            return true;
        }

        public override void HandleWathchdogTimer()
        {
            // Any status other than Running, including StopPending or Paused, triggers a start.
            // Unlike StartService, this does not create the flag file.
            if (SystemControl.GetStatusWin32Service(m_strMediaGatewayService) != ServiceControllerStatus.Running)
            {
                SystemControl.StartWin32Service(m_strMediaGatewayService);
            }
        }

        /// <summary>
        /// execute setup.exe
        /// </summary>
        /// <returns>true : success, false : failed</returns>
        public override Boolean ExecuteSetupDialog()
        {
            return true;
        }

        public void WriteMGRestartLog(string strFrom)
        {
            // DateTime.Now is written in the current culture's format, and no space separates the
            // closing bracket from strFrom.
            Trace.WriteLine("[Watch] [" + DateTime.Now + "]" + strFrom);
        }

    }

    
}
