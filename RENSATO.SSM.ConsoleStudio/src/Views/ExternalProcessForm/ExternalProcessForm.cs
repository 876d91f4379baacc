/*
 * Hosts one shared configuration control, ConfigurationManager.App, inside a form that stays
 * disabled until that control reports it has finished loading. The constructor stores the account
 * and menu, then InitializeComponent creates the static host or rebinds the existing one to this
 * instance's callbacks. The host calls CloseProgressPopupWindow when loading ends, which closes
 * the progress window and re-enables the form, and calls CloseForm to raise the registered close
 * handler. OnEvent forwards selected backup-setup events, minimizing pauses host rendering, and
 * Dispose cleans up and detaches the host so a later form can reuse it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.PopupWindow;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.ConsoleStudio.Services.SystemService;
using RENSATO.SSM.ConsoleStudio.Services.DataService;
using RENSATO.SSM.Libraries.CustomControl.ViewForm;

namespace RENSATO.SSM.ConsoleStudio.Views.ExternalProcessForm
{
    /// <summary>
    /// Lets CloseProgressPopupWindow re-enter itself on the UI thread through Control.Invoke.
    /// </summary>
    public delegate void VoidFunctionCallBack();

    public class ExternalProcessForm : Form
    {
        private ProgressWindow ProgressPopupWindow = null;
        private EventHandler CloseEventHandler = null;
        protected MAN_TYPE ManagerType = MAN_TYPE.NONE_TYPE;
        protected uint ManagerID = 0;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Static, so every instance shares one host control, and it outlives any single form.
        /// </summary>
        private static ConfigurationManager.App configurationManagerHost;

        public ExternalProcessForm(MAN_TYPE manType, uint manID, string id, string password, ProgressWindow progressPopupWindow, string initialMenu = null)
        {
            this.ProgressPopupWindow = progressPopupWindow;
            this.ManagerType = manType;
            this.ManagerID = manID;
            this.UserID = id;
            this.UserPassword = password;
            this.InitialMenu = initialMenu;

            // need to active CloseProgressPopupWindow() for this form if using configuration's isolated progress window
            this.Enabled = false;

            // Runs last because it reads UserID, UserPassword and InitialMenu, set just above.
            InitializeComponent();
        }

        public void OnEvent(EventObj eventObject)
        {
            // Only these three commands are acted on; any other command is ignored.
            switch (eventObject.m_nCommand)
            {
                case EVENT_TYPE.BACKUP_SETUP_INFO:
                    if (configurationManagerHost != null)
                        configurationManagerHost.SetAccount(this.UserID, this.UserPassword, null);
                    break;

                case EVENT_TYPE.BACKUP_SETUP_CAMERA:
                    configurationManagerHost.CloseAllPopup();
                    break;

                case EVENT_TYPE.BACKUP_SETUP_SYSTEM:
                    // Only the storage sub-command passes system info to the host.
                    if ((SUB_EVENT_TYPE)eventObject.m_nSubCommand == SUB_EVENT_TYPE.SYSTEM_STORAGE)
                        if (configurationManagerHost != null)
                            configurationManagerHost.ChangeSystemInfo(eventObject);
                    break;
            }
        }

        public void MoveToEventConfiguration()
        {
            configurationManagerHost.MoveToEventConfiguration();
        }

        public void CloseProgressPopupWindow()
        {
            // When called from another thread, such as the host's loading callback, this re-runs
            // the method on the UI thread and blocks until it finishes.
            if (this.InvokeRequired == true)
            {
                VoidFunctionCallBack CloseProgressWindow = new VoidFunctionCallBack(CloseProgressPopupWindow);
                this.Invoke(CloseProgressWindow);
            }
            else
            {
                if (ProgressPopupWindow != null)
                {
                    // Queued onto the progress window's own thread, where CurrentDispatcher is
                    // that thread's dispatcher, so it is shut down there before the window closes.
                    ProgressPopupWindow.BeginInvoke((Action)(() => {
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown();
                        ProgressPopupWindow.Close();
                    }));
                }
                // Clears the loading callback so the host cannot signal this form again.
                configurationManagerHost.SetLoadingPopupDelegate(null, null);
                this.Enabled = true;
            }
        }

        public void CloseForm()
        {
            // Calls only the handler last passed to AddCloseEventHandler.
            if (this.CloseEventHandler != null) this.CloseEventHandler(this, EventArgs.Empty);
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            // Acts only on a change of window state, e.g. Normal to Minimized stops host rendering
            // and a later restore resumes it. Plain resizes leave it unchanged.
            MetroForm frm = this.TopLevelControl as MetroForm;
            if (frm != null && (frm.LastWindowState != frm.WindowState))
            {
                frm.LastWindowState = frm.WindowState;
                if (frm.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                {
                    configurationManagerHost.ChangeXScreenRenderStatus(false);
                }
                else
                {
                    configurationManagerHost.ChangeXScreenRenderStatus(true);
                }
            }

            base.OnClientSizeChanged(e);
        }

        /// <summary>
        /// Replaces any earlier handler instead of adding to it.
        /// </summary>
        public void AddCloseEventHandler(EventHandler closeEventHandler)
        {
            this.CloseEventHandler = closeEventHandler;
        }

        #region Property

        public MAN_TYPE ManType
        {
            get { return ManagerType; }
        }

        public uint ManID
        {
            get { return ManagerID; }
        }

        public string UserID
        {
            set;
            get;
        }

        public string UserPassword
        {
            set;
            get;
        }

        public string InitialMenu
        {
            set;
            get;
        }

        public static ConfigurationManager.App ConfigurationManagerHost
        {
            get { return configurationManagerHost; } 
        }

        #endregion

        #region Method

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Runs whether or not disposing is true.
            if (configurationManagerHost != null)
                configurationManagerHost.CleanUp();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Removes the shared host before base.Dispose, which disposes child controls, so the
            // static instance survives for the next form.
            if (disposing && configurationManagerHost != null)
                this.Controls.Remove(configurationManagerHost);
            base.Dispose(disposing);
        }

        /// <summary>
        /// A host left by an earlier form is reused: SetAccount applies the new credentials and
        /// menu, and both branches bind the close and loading callbacks to this instance.
        /// </summary>
        private void InitializeComponent()
        {
            if (configurationManagerHost == null)
            {
                configurationManagerHost = new ConfigurationManager.App(this.UserID, this.UserPassword, this.InitialMenu);
                configurationManagerHost.SetCloseDelegate(CloseForm);
                configurationManagerHost.SetLoadingPopupDelegate(null, CloseProgressPopupWindow);
            }
            else
            {
                configurationManagerHost.SetAccount(this.UserID, this.UserPassword, this.InitialMenu);
                configurationManagerHost.SetCloseDelegate(CloseForm);
                configurationManagerHost.SetLoadingPopupDelegate(null, CloseProgressPopupWindow);
            }

            this.SuspendLayout();
            this.SizeChanged += new EventHandler(ConfigurationSizeChanged);

            // 
            // ConfigurationManagerHost
            // 
            configurationManagerHost.Location = new System.Drawing.Point(0, 0);
            configurationManagerHost.Name = "ConfigurationManagerHost";
            configurationManagerHost.Size = new System.Drawing.Size(this.Width, this.Height);
            configurationManagerHost.TabIndex = 0;
            configurationManagerHost.Text = "ConfigurationManagerHost";
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(this.Width, this.Height);
            this.Controls.Add(configurationManagerHost);
            this.Name = "Form1";
            this.Text = "Form1";
            this.Dock = DockStyle.Fill;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Keeps the host filling the form whenever it is resized.
        /// </summary>
        private void ConfigurationSizeChanged(object sender, EventArgs e)
        {
            configurationManagerHost.Size = new System.Drawing.Size(this.Width, this.Height);
        }
        #endregion
    }
}
