// Stand-in for the ConfigurationManager host (the absent configuration panel of the console
// client) that 002's ExternalProcessForm embeds: a plain panel that keeps the user, menu,
// delegates and the last system info it was handed, shows them in a label, and reports
// "loading done" through the loading delegate once its window handle exists.
using System;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.DataStructure;

namespace ConfigurationManager
{
    public class App : UserControl
    {
        private readonly Label status = new Label { Dock = DockStyle.Fill };
        private Action closeDelegate;
        private Action loadingStartDelegate;
        private Action loadingDoneDelegate;

        public App(string id, string password, string menu)
        {
            Controls.Add(status);
            SetAccount(id, password, menu);
        }

        public string UserID { get; private set; }
        public string Menu { get; private set; }
        public EventObj SystemInfo { get; private set; }

        public void SetAccount(string id, string password, string menu)
        {
            UserID = id;
            Menu = menu;
            ShowStatus();
        }

        public void SetCloseDelegate(Action close) { closeDelegate = close; }

        public void SetLoadingPopupDelegate(Action loadingStart, Action loadingDone)
        {
            loadingStartDelegate = loadingStart;
            loadingDoneDelegate = loadingDone;
        }

        public void ChangeSystemInfo(EventObj eventObject)
        {
            SystemInfo = eventObject;
            ShowStatus();
        }

        public void MoveToEventConfiguration()
        {
            Menu = "EventConfiguration";
            ShowStatus();
        }

        /// <summary>The panel opens no popups of its own, so there are none to close.</summary>
        public void CloseAllPopup() { }

        /// <summary>The panel shows no video, so there is no rendering to pause or resume.</summary>
        public void ChangeXScreenRenderStatus(bool render) { }

        /// <summary>The user closes the panel: the host is told through its close delegate.</summary>
        public void RequestClose() { closeDelegate?.Invoke(); }

        public void CleanUp()
        {
            closeDelegate = null;
            loadingStartDelegate = null;
            loadingDoneDelegate = null;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            loadingStartDelegate?.Invoke();
            // Loading is done once the panel exists; report it after the current message.
            BeginInvoke((Action)(() => loadingDoneDelegate?.Invoke()));
        }

        private void ShowStatus()
        {
            status.Text = string.Format("user {0}, menu {1}, system info {2}", UserID, Menu ?? "-",
                SystemInfo == null ? "-" : SystemInfo.m_nCommand + "/" + SystemInfo.m_nSubCommand);
        }
    }
}
