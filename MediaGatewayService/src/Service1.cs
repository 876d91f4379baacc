using System.ServiceProcess;
using System.Configuration.Install;
using System.Diagnostics;


using RENSATO.SSM.Libraries.DataStructure;

using DllSystemMan;
using DllCsServerMan;
using DllRtspServerMan;
using DllSmClientMan;

using mediaserver.weldelor.units;
using mediaserver.service;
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

            // The same name as InitializeComponent's, as WindowsServiceInstaller registers and as
            // 019/022 control it ("SSM MediaServerService", exe MediaGatewayService.exe).
            this.ServiceName = "SSM MediaServerService";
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
        /// Mirror of Release: creates the hub and the managers, joins each manager's input to the
        /// hub and the hub's inputs to the managers it requests (the MAN_TYPE names of both ends
        /// meet: 021 SSM_DataStructure.cs MAN_TYPE), registers the session event listener, starts
        /// the recorder and then every manager.
        /// </summary>
        private void Initialize()
        {
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_GATEWAY);    // config.ini section MEDIASERVER
            mediaserver.weldelor.log.Logs.init();

            m_SysMan = SystemMan.GetInstance();
            m_DeviceMan = new mediaserver.deviceold.DeviceMan();
            m_SmClientMan = new DllSmClientMan.SmClientMan();
            m_CsServerMan = new DllCsServerMan.CsServerMan();
            m_RtspServerMan = new DllRtspServerMan.RtspServerMan();
            webserver = new WebServerMan(new RequestCallback(m_SysMan.Request));

            // Front managers -> hub (each offers its own input before it is accepted).
            RENSATO.SSM.Libraries.DataStructure.IManager.IManInput iman;
            if ((iman = m_SmClientMan.GetInput(MAN_TYPE.MAN_TYPE_DATA_SERVICE)) != null) m_SysMan.AcceptInput(iman);
            if ((iman = m_CsServerMan.GetInput(MAN_TYPE.MEDIA_SERVER_MAN_MAIN)) != null) m_SysMan.AcceptInput(iman);
            if ((iman = m_RtspServerMan.GetInput(MAN_TYPE.SYSTEM)) != null) m_SysMan.AcceptInput(iman);

            // Hub -> managers it requests: its VIEW/CONTROL inputs name the device manager (one
            // input serves both names once accepted), CMS the System Manager client; the Cs and
            // RTSP servers get one hub input each (SystemMan requests SESSION and MAN_TYPE_RTSP).
            if ((iman = m_SysMan.GetInput(MAN_TYPE.VIEW)) != null) m_DeviceMan.AcceptInput(iman);
            if ((iman = m_SysMan.GetInput(MAN_TYPE.CMS)) != null) m_SmClientMan.AcceptInput(iman);
            m_SysMan.AddInput(new DllSystemMan.ISystemInput(m_SysMan, MAN_TYPE.SESSION));
            if ((iman = m_SysMan.GetInput(MAN_TYPE.SESSION)) != null) m_CsServerMan.AcceptInput(iman);
            m_SysMan.AddInput(new DllSystemMan.ISystemInput(m_SysMan, MAN_TYPE.MAN_TYPE_RTSP));
            if ((iman = m_SysMan.GetInput(MAN_TYPE.MAN_TYPE_RTSP)) != null) m_RtspServerMan.AcceptInput(iman);

            RENSATO.SSM.Libraries.Network.BaseSession.AddEventListener(m_SmClientMan);
            mediaserver.service.Lombok.start();

            m_SysMan.ServiceStart();
            m_DeviceMan.ServiceStart();
            m_SmClientMan.ServiceStart();
            m_RtspServerMan.ServiceStart();
            m_CsServerMan.ServiceStart();
            webserver.ServiceStart();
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
