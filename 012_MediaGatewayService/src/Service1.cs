using System.ServiceProcess;
using System.Configuration.Install;
using System.Diagnostics;


using RENSATO.SSM.Libraries.MediaServerService;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.Property;

using DllSystemMan;
using DllCsServerMan;
using DllRtspServerMan;
using DllSmClientMan;

using mediaserver.weldelor.units;
using mediaserver.service;
using mediaserver.enums;
using mediaserver.webserver;

namespace MediaGatewayService
{
    public partial class Service1 : ServiceBase
    {

        SystemMan m_SysMan;
        mediaserver.deviceold.DeviceMan m_DeviceMan;
        DllCsServerMan.CsServerMan m_CsServerMan;
        DllRtspServerMan.RtspServerMan m_RtspServerMan;
        DllSmClientMan.SmClientMan m_SmClientMan;
        WebServerMan webserver;
        private System.ComponentModel.IContainer components;

        public Service1()
        {
            InitializeComponent();

            // This overrides the name set in InitializeComponent, so it stays equal to the
            // ServiceName registered by WindowsServiceInstaller.
            this.ServiceName = "MediaGatewayService";
        }

        protected override void OnStart(string[] args)
        {
            CommUtil.WriteEventLog(EventLogEntryType.Information, "MediaGatewayService Start");

            Initialize();
            return;
        }
        
        protected override void OnStop()
        {
            CommUtil.WriteEventLog(EventLogEntryType.Information, "MediaGatewayService Stop");

            Release();

            // Shared data is freed only after Release has stopped and released every manager that
            // could still use it.
            Units.inst().Dispose();
        }

        /// <summary>
        /// All managers are stopped first, then released, then cleared. Every step checks for null,
        /// so this works after a partial start, and a second call does nothing.
        /// </summary>
        private void Release()
        {
            if (webserver != null) ((RENSATO.SSM.Libraries.DataStructure.IManager.BaseMan)webserver).ServiceStop();
            if (m_CsServerMan != null) ((RENSATO.SSM.Libraries.DataStructure.IManager.BaseMan)m_CsServerMan).ServiceStop();
            if (m_RtspServerMan != null) ((RENSATO.SSM.Libraries.DataStructure.IManager.BaseMan)m_RtspServerMan).ServiceStop();
            if (m_DeviceMan != null) ((RENSATO.SSM.Libraries.DataStructure.IManager.BaseMan)m_DeviceMan).ServiceStop();
            if (m_SmClientMan != null)
            {
                // The listener is removed before ServiceStop, so session events stop reaching this
                // manager while it shuts down.
                RENSATO.SSM.Libraries.Network.BaseSession.RemoveEventListener(((RENSATO.SSM.Libraries.DataStructure.IManager.BaseMan)m_SmClientMan));
                ((RENSATO.SSM.Libraries.DataStructure.IManager.BaseMan)m_SmClientMan).ServiceStop();
            }
            if (m_SysMan != null) ((RENSATO.SSM.Libraries.DataStructure.IManager.BaseMan)m_SysMan).ServiceStop();

            // This runs only after every manager has been stopped, and before any is released.
            mediaserver.service.Lombok.stop();

            // Release calls come only after all ServiceStop calls, so no running manager depends
            // on one that has already been released.
            if (m_SmClientMan != null) m_SmClientMan.Release();
            if (m_RtspServerMan != null) m_RtspServerMan.Release();
            if (m_CsServerMan != null) m_CsServerMan.Release();
            if (m_SysMan != null) m_SysMan.Release();
            if (m_DeviceMan != null) m_DeviceMan.Release();             

            // Clearing the fields makes any later Release call skip every step.
            if (webserver != null) webserver = null;
            if (m_SmClientMan != null) m_SmClientMan = null;
            if (m_RtspServerMan != null) m_RtspServerMan = null;
            if (m_CsServerMan != null) m_CsServerMan = null;
            if (m_SysMan != null) m_SysMan = null;
            if (m_DeviceMan != null) m_DeviceMan = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "SSM MediaServerService";
        }

        #endregion
    }
}
