using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PostReviewBoard1;
using RENSATO.SSM.Libraries.DataStructure;
using ServiceClass;
using ServiceClass.SSM.MediaGateway;

namespace RENSATO.SSM.ServiceManager.Services.BaseService
{
}

namespace RENSATO.SSM.ServiceManager.Views.NetworkSetting
{
    /// <summary>
    /// The Network Settings page of the ServiceManager (a Form hosted in a panel with TopLevel false):
    /// the network card view, then the System Manager, Media Gateway and Sunapi Server views of the
    /// installed services. An edit in a view asks the ServiceManager to enable Apply (request 1);
    /// setValues sends the edited views' settings, lets the ServiceManager restart the services they
    /// belong to, and disables Apply again (request -1).
    /// </summary>
    public class NetworkSetting : Form
    {
        public delegate void ApplyCallback(string cmd);
        public delegate void ChangeSettingCallback(SERVICE_TYPE type);
        public delegate void RequestCallback(int cmd, string data);

        private readonly NICSetupView1 m_NICSetupView = new NICSetupView1();
        private readonly SystemManagerSetupView m_SystemManagerSetupView = new SystemManagerSetupView();
        private readonly MediaGatewaySetupView m_MediaGatewaySetupView = new MediaGatewaySetupView();
        private readonly SunapiServerSetupView m_SunapiServerSetupView = new SunapiServerSetupView();

        private ChangeSettingCallback m_ChangeSetting;
        private RequestCallback m_Request;
        /// <summary>ServiceManager service types whose views were edited since the last apply.</summary>
        private readonly HashSet<SERVICE_TYPE> m_lstChanged = new HashSet<SERVICE_TYPE>();

        public NetworkSetting()
        {
            AutoScroll = true;
            BackColor = System.Drawing.Color.White;
            m_NICSetupView.NICUpdateCallback(OnViewChanged);
            m_SystemManagerSetupView.SMUpdateCallback(OnViewChanged);
            m_MediaGatewaySetupView.MGUpdateCallback(OnViewChanged);
            m_SunapiServerSetupView.UpdateCallback(OnViewChanged);
        }

        public void RegisterCallBackFunc(ChangeSettingCallback func) { m_ChangeSetting = func; }

        /// <summary>The network card view applies a changed card by itself through this callback ("NIC").</summary>
        public void RegisterCallBackApplyFunc(ApplyCallback func) { m_NICSetupView.RegisterCallBackFunc(func); }

        public void RegisterRequestFunc(RequestCallback func) { m_Request = func; }

        /// <summary>Shows the views of the installed services, one under the other.</summary>
        public void setNetworkOptionList(List<BaseServiceClass> lstService)
        {
            Controls.Clear();
            List<Control> views = new List<Control>();
            if (lstService.Count > 0)
                views.Add(m_NICSetupView);
            if (lstService.Any(s => s.GetServiceDisplayName == SystemControl.SYSTEM_MANAGER))
                views.Add(m_SystemManagerSetupView);
            if (lstService.Any(s => s.GetServiceDisplayName == SystemControl.MEDIA_GATEWAY))
                views.Add(m_MediaGatewaySetupView);
            if (lstService.Any(s => s.GetServiceDisplayName == SystemControl.SUNAPI_SERVER))
                views.Add(m_SunapiServerSetupView);

            int y = 8;
            foreach (Control view in views)
            {
                view.Location = new System.Drawing.Point(8, y);
                view.Size = new System.Drawing.Size(440, view.Controls[0].Height);
                Controls.Add(view);
                y += view.Height + 8;
            }
        }

        /// <summary>System and Media relabel their views; All the network card and Sunapi Server views.</summary>
        public void setLanguage(LANGUAGE_TYPE lng, SERVICE_TYPE type)
        {
            if (type == SERVICE_TYPE.System)
                m_SystemManagerSetupView.SetLanguage(lng);
            else if (type == SERVICE_TYPE.Media)
                m_MediaGatewaySetupView.SetLanguage(lng);
            else if (type == SERVICE_TYPE.All)
            {
                m_NICSetupView.SetLanguage(lng);
                m_SunapiServerSetupView.SetLanguage(lng);
            }
        }

        /// <summary>
        /// Reloads the views from the stored settings (window shown, Cancel) and forgets the edits
        /// not applied.
        /// </summary>
        public void InitNetworkCard()
        {
            m_NICSetupView.InitNetworkCard();
            m_SystemManagerSetupView.InitUI();
            m_MediaGatewaySetupView.InitUI();
            m_SunapiServerSetupView.InitUI();
            m_lstChanged.Clear();
        }

        /// <summary>
        /// "NIC" sends the network card values; any other command sends the views edited since the
        /// last apply, unless their ports clash. Each service whose values went out is restarted.
        /// </summary>
        public void setValues(string cmd)
        {
            if (cmd == "NIC")
            {
                if (m_NICSetupView.SetOption())
                    m_ChangeSetting?.Invoke(SERVICE_TYPE.All);
                return;
            }
            if (PortsClash())
            {
                MessageBox.Show(MediaGatewayFormLanguage.m_strConfirmPort);
                m_Request?.Invoke(1, cmd);      // the edits stay pending
                return;
            }

            List<SERVICE_TYPE> applied = new List<SERVICE_TYPE>();
            if (m_lstChanged.Contains(SERVICE_TYPE.All) && m_NICSetupView.SetOption())
                applied.Add(SERVICE_TYPE.All);
            if (m_lstChanged.Contains(SERVICE_TYPE.System) && Controls.Contains(m_SystemManagerSetupView))
            {
                m_SystemManagerSetupView.SetOption();
                applied.Add(SERVICE_TYPE.System);
            }
            if (m_lstChanged.Contains(SERVICE_TYPE.Media) && Controls.Contains(m_MediaGatewaySetupView) && m_MediaGatewaySetupView.SetOption())
                applied.Add(SERVICE_TYPE.Media);
            if (m_lstChanged.Contains(SERVICE_TYPE.Sunapi) && Controls.Contains(m_SunapiServerSetupView))
            {
                m_SunapiServerSetupView.SetOption();
                applied.Add(SERVICE_TYPE.Sunapi);
            }
            m_lstChanged.Clear();

            foreach (SERVICE_TYPE type in applied)
                m_ChangeSetting?.Invoke(type);
            m_Request?.Invoke(-1, cmd);
        }

        /// <summary>The views report their own names; they are kept as the ServiceManager's service types.</summary>
        private void OnViewChanged(SERVICE_TYPE type)
        {
            if (type == SERVICE_TYPE.SERVICE_MANAGER_MANAGER)
                type = SERVICE_TYPE.All;
            else if (type == SERVICE_TYPE.NETWORK_SETTING)
                type = SERVICE_TYPE.Media;
            m_lstChanged.Add(type);
            m_Request?.Invoke(1, type.ToString());
        }

        /// <summary>True when two shown views use one port (an empty port box is left to its view).</summary>
        private bool PortsClash()
        {
            List<int> ports = new List<int>();
            try
            {
                if (Controls.Contains(m_SystemManagerSetupView))
                    ports.AddRange(m_SystemManagerSetupView.GetListPort());
                if (Controls.Contains(m_MediaGatewaySetupView))
                    ports.AddRange(m_MediaGatewaySetupView.GetListPort());
                if (Controls.Contains(m_SunapiServerSetupView))
                    ports.AddRange(m_SunapiServerSetupView.GetListPort());
            }
            catch (FormatException)
            {
                return false;
            }
            return ports.Distinct().Count() != ports.Count;
        }
    }
}
