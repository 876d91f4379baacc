/*
 * A tray-resident Windows Forms window that lists the installed services in a grid, polls their
 * state on a timer and starts or stops them by passing command strings to SystemControl.DoAction
 * through Execute. Service, language, start-type and network edits are held as pending flags until
 * Apply sends the matching commands. ChangeSetting stops a service and raises a static restart
 * flag, and the next UpdateServiceStatus tick that sees that service not running starts it again
 * and clears the flag. While two of the services are both running, the same tick also schedules
 * configuration backups into a folder on a non-Windows drive, and the restore tab sends a chosen
 * backup folder back through Execute. A background worker waits on a named system event and shows
 * the window when another process signals it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Microsoft.Win32;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.ServiceManager.Views.NetworkSetting;
using ServiceClass;
using ServiceClass.WatchService;
using ServiceClass.SSM.MediaGateway;
using ServiceClass.SSM.SystemManager;
using ServiceClass.SSM.SunapiServer;

namespace RENSATO.SSM.ServiceManager
{
    public partial class ServiceManager : Form
    {
        /// <summary>
        /// Set by RequestFormNetworkSetting when the embedded network form reports an edit. Apply
        /// clears it and pushes the values with setValues.
        /// </summary>
        public static bool m_bflagChangeNetworkSetting = false;
        /// <summary>
        /// Restart flags for the system manager, media gateway and Sunapi server. ChangeSetting
        /// raises one after it stops that service. UpdateServiceStatus issues a start as soon as it
        /// sees the service not running, then clears the flag, so each flag causes exactly one
        /// restart.
        /// </summary>
        public static bool m_bflagSMServiceRestart = false;
        public static bool m_bflagMGServiceRestart = false;
        public static bool m_bflagSunapiServerRestart = false;
        /// <summary>
        /// Becomes false in Load when config.ini CONTROL_SERVICE is not 1. UpdateServiceStatus
        /// tests it before enabling any start or stop control, so those controls stay disabled for
        /// the whole session.
        /// </summary>
        public static bool m_bflagControlService = true;
        /// <summary>
        /// Column indexes into the status grid. They are valid only because the constructor adds
        /// the name, status and control columns in that order.
        /// </summary>
        private static int SERVICE_NAME = 0;
        private static int SERVICE_STATUS = 1;
        private static int CONTROL_SERVICE_STATUS = 2;
        public static string W32Time = "W32Time";
        // BackupDirectory
        public static string m_strBackupDirectory = "";
        /// <summary>
        /// Backup schedule. The first backup comes 24 hours after _startTime, and later ones come
        /// every _backupPeriod seconds. _startTime is set when the type loads and reset after each
        /// backup.
        /// </summary>
        public static bool _isFirstBackup = false;
        public static DateTime _startTime = DateTime.Now;
        public static int _backupPeriod = 0;
        /// <summary>
        /// The Windows WM_QUERYENDSESSION message (0x11), sent when the session is logging off or
        /// shutting down.
        /// </summary>
        private static int WM_QUERYENDSESSION = 17;
        private BackgroundWorker m_bgWorker = new BackgroundWorker();
        /// <summary>
        /// False means closing the window only hides it to the tray. Only Menu_Exit and WndProc set
        /// it, so only they lead to ExitServiceManager.
        /// </summary>
        private bool m_DoClose = false;

        private delegate void DeleUpdateServiceStatus();
        public delegate void Dele_UI();
        /// <summary>
        /// Counts 3-second ticks spent in a mixed or pending state. When it passes 30 (about 93
        /// seconds), UpdateServiceStatus resets the start and stop buttons.
        /// </summary>
        private int m_nCountStop = 0;
        /// <summary>
        /// The current language as the integer LANGUAGE_TYPE. The language combo index is this
        /// value minus one. Load sets it to -1 so the combo handler ignores changes made while the
        /// combo is being filled.
        /// </summary>
        public static int m_nLanguage = 0;

        /// <summary>
        /// Replaced by MatchInstalled. IsInstalled, ChangeSetting and UpdateServiceStatus all
        /// search it by display name or service name, so it must be filled before any of them runs.
        /// </summary>
        List<BaseServiceClass> m_lstService = new List<BaseServiceClass>();
        MediaGatewaySetupForm m_MediaGatewaySetupForm = new MediaGatewaySetupForm();
        SystemManagerSetupForm m_SystemManagerSetupForm = new SystemManagerSetupForm();
        SunapiServerSetupForm m_SunapiServerSetupForm = new SunapiServerSetupForm();
        NetworkSetting m_NetworkSetting = new NetworkSetting();
        /// <summary>
        /// Re-created on every pass of the background worker loop. ExitServiceManager closes
        /// whichever handle is current.
        /// </summary>
        EventWaitHandle m_EventWaitHandle = null;
        /// <summary>
        /// Created in Load. The first tick comes after 500 ms, and Timer_UpdateServiceStatus then
        /// sets every later interval to 3000 ms.
        /// </summary>
        System.Windows.Forms.Timer m_hWatchdogTimer = null;
        public static bool m_bflagChangeStartType = false;

        /// <summary>
        /// Icons are read from the application folder at construction, so a missing .ico file makes
        /// the constructor throw.
        /// </summary>
        private Icon icoIng = null;
        private Icon icoStop = null;

        /// <summary>
        /// m_Status works as a small state machine. AllStartButtonDisable sets PENDING while
        /// starting everything, Execute and All_Stop_Button_Disable set PENDING_STOP while
        /// stopping, and UpdateServiceStatus returns it to PENDING_RUNNING once every service is
        /// settled.
        /// </summary>
        WatchService m_WatchService = null;

        /// <summary>
        /// The grid's three columns. The control column uses disable-able button cells so that Load
        /// can grey out each row's button.
        /// </summary>
        DataGridViewTextBoxColumn m_ColumnServieName = new DataGridViewTextBoxColumn();
        DataGridViewTextBoxColumn m_ColumnServiceStatus = new DataGridViewTextBoxColumn();
        DataGridViewDisableButtonColumn m_ColumnServiceCtrl = new DataGridViewDisableButtonColumn();

        /// <summary>
        /// Localized texts for the restore confirmation box. They are filled by SetLanguage and
        /// read by button_restore_Click.
        /// </summary>
        public static string _restartAfterChange;
        public static string _restart;
        public static string _continue;

        /// <summary>
        /// Set when the user picks another language, and consumed by Apply, which sends the
        /// change-language command.
        /// </summary>
        public bool m_bFlagLanguage;
        /// <summary>
        /// Lets ServiceManager_Shown hide the window only on its first showing.
        /// </summary>
        private bool m_bInit;

        // Managed INI reading: Mono has no kernel32 GetPrivateProfileString.
        private static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath)
            => PrivateProfile.GetPrivateProfileString(section, key, def, retVal, size, filePath);

        #region 생성자
        /// <summary>
        /// Fixes the model type, loads the tray icons and builds the designer controls. It then
        /// adds the grid columns, whose order defines SERVICE_NAME, SERVICE_STATUS and
        /// CONTROL_SERVICE_STATUS, and starts the background worker that waits for show requests.
        /// </summary>
        public ServiceManager()
        {
            CommUtil.SetModelType(MODEL_TYPE.SSM);
            icoIng = new Icon(Application.StartupPath + "\\servicemanager_ing.ico");
            icoStop = new Icon(Application.StartupPath + "\\servicemanager_stop.ico");
            m_WatchService = new WatchService();

            // The grid and tray icon exist only after this call, so every control access below
            // must come after it. The call also reads USE_RESTORE_TAB from config.ini to decide
            // whether the restore tab exists.
            InitializeComponent();

            // Making the selection colours match the normal cell colours keeps a clicked row from
            // looking highlighted in the read-only grid.
            m_dataGridViewServiceStatus.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            m_dataGridViewServiceStatus.DefaultCellStyle.SelectionBackColor = SystemColors.Window;

            // The name and status columns share the spare width. The button column keeps its
            // default width.
            m_ColumnServieName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            m_dataGridViewServiceStatus.Columns.Add(m_ColumnServieName);
            m_ColumnServiceStatus.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            m_dataGridViewServiceStatus.Columns.Add(m_ColumnServiceStatus);
            m_dataGridViewServiceStatus.Columns.Add(m_ColumnServiceCtrl);

            // Placeholder headers. SetLanguage replaces them with localized text during Load.
            m_ColumnServieName.HeaderText = "서비스명";
            m_ColumnServiceCtrl.HeaderText = "서비스 제어";
            m_ColumnServiceStatus.HeaderText = "서비스 상태";

            // The tray starts with the stop icon. No code shown here switches it to the running
            // icon.
            notifyIcon1.Icon = icoStop;

            Icon = Properties.Resources.servicemanager_ing;
            m_bgWorker.DoWork += new DoWorkEventHandler(m_bgWorker_DoWork);
            // The worker runs an endless loop, so it is started once here and never completes.
            m_bgWorker.RunWorkerAsync();
        }
        #endregion

        /// <summary>
        /// Looks up the install path in HKLM and launches createdb for a local database on a fixed
        /// port and user. If the key is missing it returns silently. Any exception is written to
        /// the console only.
        /// </summary>
        private void CreateEventGatewayDatabase()
        {
            try
            {
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey("Software\\Fensafen\\Velnelor\\TSM-2100\\Mgmt");

                if (regKey == null)
                {
                    return;
                }

                String sBinPath = (string)regKey.GetValue("Path") + "\\PostgreSQL\\bin";
                String proPath = "\"" + sBinPath + "\\createdb.exe\"";
                String option = "-h localhost -U ssm_user -E UTF8 -w -p 9876 event_server";
                // Process.Start returns at once, so the method does not wait for the database to
                // be created or learn whether that succeeded.
                Process.Start(proPath, option);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Runs on a pool thread for the life of the process. Each pass opens the named
        /// manual-reset event, blocks until another process sets it, then has the UI thread show
        /// the window.
        /// </summary>
        private void m_bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                // A named event is shared system-wide. If another process already created it, this
                // call opens that event and the initial-state argument has no effect.
                m_EventWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, "SST_8000_START_SERVICE_MANAGER_EE");

                m_EventWaitHandle.WaitOne();
                m_EventWaitHandle.Close();

                // The window belongs to the UI thread, so it is shown there.
                this.Invoke(new Dele_UI(ShowSM));
            }
        }

        /// <summary>
        /// Builds the version label and language list, and loads the installed services into the
        /// grid and into m_lstService. It then applies the saved language, starts the status timer,
        /// embeds the network settings form and lists the backup dates. Last, it applies the
        /// CONTROL_SERVICE switch from config.ini.
        /// </summary>
        private void ServiceManager_Load(object sender, EventArgs e)
        {
            string strServerVersion = CommUtil.GetServerVersionFromRegistry();
            string strHotFixVersion = CommUtil.GetServerHotfixVersionFromRegistry();
            string strVersion;
            string strModel = CommUtil.GetServerModelFromRegistry();

            // The hotfix suffix is shown only when its text before the underscore matches the
            // server version. For example, server "2.0.1_1234" and hotfix "2.0.1_5678" give nPos 5
            // and the label "2.0.1_1234 (Hotfix:5678)".
            int nPos = strServerVersion.IndexOf("_");
            if (strHotFixVersion != "" && strServerVersion.Substring(0, nPos) == strHotFixVersion.Substring(0, nPos))
            {
                strVersion = string.Format("{0} (Hotfix:{1})", strServerVersion, strHotFixVersion.Substring(nPos + 1, strHotFixVersion.Length - nPos - 1));
            }
            else
            {
                strVersion = strServerVersion;
            }

            label_Version.Text = string.Format("{0}   {1}", Language.GetInstance().GetText("IDS_CMS_TEXT_VERSION"), strVersion);
            if (!string.IsNullOrEmpty(strModel))
            {
                label_Version.Text += string.Format("\n{0}   {1}", Language.GetInstance().GetText("IDS_CMS_MODEL"), strModel);
            }

            // Setting -1 before SetLanguage changes SelectedIndex makes
            // SelectLanguage_SelectedValueChanged return early, so loading the saved language does
            // not mark a pending change.
            m_nLanguage = -1;
            m_comboBoxSelectLanguage.Items.Clear();
            Language.GetInstance().InitLanguage();
            EX_LANGUAGE_TYPE.InitLanguageTypes();
            List<String> languages = Language.GetInstance().GetLanguageValues();
            // The first two language values are skipped. Combo index k therefore stands for
            // LANGUAGE_TYPE k+1, which is the mapping SetLanguage and the combo handler rely on.
            for (int i = 2; i < languages.Count; i++)
            {
                m_comboBoxSelectLanguage.Items.Add(languages[i]);
            }
            // Must run before SetLanguage and the IsInstalled checks below, because it fills
            // m_lstService and the grid rows.
            MatchInstalled();

            // LANG_TYEP_NONE tells SetLanguage to read the saved language from the registry rather
            // than use a given one.
            SetLanguage(LANGUAGE_TYPE.LANG_TYEP_NONE);
            InitControlLocation();

            m_hWatchdogTimer = new System.Windows.Forms.Timer();
            m_hWatchdogTimer.Tick += new EventHandler(Timer_UpdateServiceStatus);
            // The short first interval shows real statuses soon after start. The tick handler then
            // stretches the interval to 3 seconds.
            m_hWatchdogTimer.Interval = 500;
            // Starts the state machine as settled, so the first tick does not treat the services
            // as pending.
            m_WatchService.m_Status = STATUS.PENDING_RUNNING;

            GetWatchServicesStartType();
            GetIPPort();

            if (IsInstalled(SystemControl.MEDIA_GATEWAY))
            {
                m_btnApply.Enabled = false;
                m_btnApply.Enabled = false;
                // The media gateway form calls SetMediaGatewayIPPort when the user confirms it.
                m_MediaGatewaySetupForm.RegCallbackFunc(new MediaGatewaySetupForm.Callback_OK(SetMediaGatewayIPPort));
            }

            // Setup forms of services that are not installed stay disabled. They are still
            // initialised by GetIPPort.
            if (IsInstalled(SystemControl.SYSTEM_MANAGER))
            {
                m_SystemManagerSetupForm.ChangeEnable(true);
                m_SystemManagerSetupForm.RegCallbackFunc(new SystemManagerSetupForm.Callback_Apply(SetSystemManagerIPPort));
            }
            else
            {
                m_SystemManagerSetupForm.ChangeEnable(false);
            }

            if (IsInstalled(SystemControl.SUNAPI_SERVER))
            {
                m_SunapiServerSetupForm.ChangeEnable(true);
                m_SunapiServerSetupForm.RegCallbackFunc(new SunapiServerSetupForm.Callback_Apply(SetSunapiServerIPPort));
            }
            else
            {
                m_SunapiServerSetupForm.ChangeEnable(false);
            }

            // Setting Checked in GetWatchServicesStartType fires CheckedChanged, which marks a
            // start-type change and enables Apply. These two lines undo that side effect.
            m_bflagChangeStartType = false;
            m_btnApply.Enabled = false;
            m_hWatchdogTimer.Start();

            // A Form can be added to another control only when TopLevel is false, which is why it
            // is cleared before the panel adds the form.
            m_NetworkSetting.FormBorderStyle = FormBorderStyle.None;
            // The network form calls ChangeSetting to stop affected services, Apply2 to apply, and
            // RequestFormNetworkSetting to switch the Apply button.
            m_NetworkSetting.RegisterCallBackFunc(ChangeSetting);
            m_NetworkSetting.RegisterCallBackApplyFunc(Apply2);
            m_NetworkSetting.RegisterRequestFunc(RequestFormNetworkSetting);
            m_NetworkSetting.TopLevel = false;
            m_NetworkSetting.Visible = true;
            m_NetworkSetting.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            m_NetworkSetting.Width = 472;
            m_NetworkSetting.Height = 350;
            m_panelNetworkSettingForm.Controls.Add(m_NetworkSetting);
            // Receives the list filled by MatchInstalled, so this must stay after that call.
            m_NetworkSetting.setNetworkOptionList(m_lstService);

            m_comboBoxSelectDate.Items.Clear();

            // SelectDateComboInit reads the subfolders of this directory. When no backup drive is
            // found the path is empty and the combo stays empty.
            m_strBackupDirectory = GetBackupDirectory();
            SelectDateComboInit();
            // An empty combo is left with no selection. button_restore_Click checks Items.Count
            // before it reads SelectedItem.
            if (m_comboBoxSelectDate.Items.Count == 0)
            {
                m_comboBoxSelectDate.SelectedIndex = -1;
            }
            else
            {
                m_comboBoxSelectDate.SelectedIndex = 0;
            }

            StringBuilder sbValue = new StringBuilder();
            // The default "1" leaves service control on when the key or file is missing. Any other
            // number turns it off for the session.
            GetPrivateProfileString("SERVICEMANAGER", "CONTROL_SERVICE", "1", sbValue, 32, Application.StartupPath + "\\config.ini");
            if (Convert.ToInt32(sbValue.ToString()) != 1)
            {
                m_bflagControlService = false;
                m_dataGridViewServiceStatus.Enabled = false;
                // Each control cell is greyed out as well, because disabling the grid alone does
                // not change how the button cells are drawn.
                for (int i = 0; i < m_dataGridViewServiceStatus.Rows.Count; i++)
                {
                    ((DataGridViewDisableButtonCell)m_dataGridViewServiceStatus[CONTROL_SERVICE_STATUS, i]).Enabled = false;
                }
                mbtn_StartAllServices.Enabled = false;
                mbtn_StopAllServices.Enabled = false;
                StartService_toolStripMenuItem2.Enabled = false;
                StopServices_toolStripMenuItem3.Enabled = false;
            }
        }

        private void ServiceManager_MouseUp(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// At logoff or shutdown it sets m_DoClose before calling Close, so the Closing handler
        /// exits for real instead of cancelling and hiding. The message still goes to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_QUERYENDSESSION)
            {
                m_DoClose = true;
                Close();
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Hides and disposes the tray icon first so it leaves the notification area at once. It
        /// then closes the wait handle, stops the timer and releases each service object. Any
        /// exception in that last part is swallowed so that exiting continues.
        /// </summary>
        private void ExitServiceManager()
        {
            // NotifyIcon 해제.
            notifyIcon1.Visible = false;
            notifyIcon1.Dispose();
            notifyIcon1 = null;
            m_bgWorker.Dispose();

            if (m_EventWaitHandle != null)
            {
                m_EventWaitHandle.Close();
                m_EventWaitHandle.Dispose();
                m_EventWaitHandle = null;
            }

            // 메모리 해제
            try
            {
                if (m_hWatchdogTimer != null)
                {
                    m_hWatchdogTimer.Stop();
                    m_hWatchdogTimer.Dispose();
                    m_hWatchdogTimer = null;
                }

                for (int k = 0; k < m_lstService.Count; k++)
                {
                    m_lstService[k].Release();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unless an exit was requested, closing is cancelled and the window is only hidden, so the
        /// process keeps running in the tray.
        /// </summary>
        private void ServiceManager_Closing(object sender, FormClosingEventArgs e)
        {
            if (!m_DoClose)
            {
                e.Cancel = true;
                this.Hide();
                return;
            }
            else
            {
                ExitServiceManager();
            }
        }

        /// <summary>
        /// Reloads the network values into the setup forms before showing, so they reflect the
        /// current configuration. It restores a minimized window and then shows and activates it.
        /// </summary>
        private void ShowSM()
        {
            GetIPPort();
            if (WindowState != FormWindowState.Normal)
            {
                WindowState = FormWindowState.Normal;
            }

            ShowInTaskbar = true;
            BringToFront();
            Show();
            Activate();
        }

        private void ServiceManager_DoubleClick(object sender, EventArgs e)
        {
            ShowSM();
        }

        private void Menu_Exit(object sender, System.EventArgs e)
        {
            m_DoClose = true;
            Close();
        }

        private void MenuViewProperties(object sender, EventArgs e)
        {
            ShowSM();
        }

        /// <summary>
        /// Exceptions are swallowed so that one failed poll does not stop the timer. Every tick
        /// after the first runs 3 seconds apart because the finally block sets the interval.
        /// </summary>
        public void Timer_UpdateServiceStatus(object sender, System.EventArgs e)
        {
            try
            {
                UpdateServiceStatus();
            }
            catch
            {
            }
            finally
            {
                m_hWatchdogTimer.Interval = 3000;
            }
        }

        /// <summary>
        /// Returns true when the media gateway is not installed or its form has no values, because
        /// there is nothing to send. Otherwise it returns whether DoAction accepted the command.
        /// </summary>
        private bool SetMediaGatewayIPPort()
        {
            if (IsInstalled(SystemControl.MEDIA_GATEWAY) == false)
            {
                return true;
            }
            MediaGatewaySetupForm.MediaGatewayValues Setting = new MediaGatewaySetupForm.MediaGatewayValues();
            Setting = m_MediaGatewaySetupForm.GetIPPortValue();

            if (Setting == null)
            {
                return true;
            }

            // The fields are positional and joined by '#'. The empty slots inside "###" and "##"
            // keep the fields that follow at their expected places.
            string param = "/ChangeMediagatewayIPPort #" +
                Setting.m_strMGAddress1 + "#" +
                Setting.m_strMGAddress2 + "###" +
                Setting.m_strMGSubnet2 + "#" +
                Setting.m_strMGPort + "#" +
                Setting.m_strSMAddress + "#" +
                Setting.m_strSystemManagerPort + "##" +
                Setting.m_strMulticastStart + "#" +
                Setting.m_strMulticastEnd + "#" +
                Setting.m_strMulticastPort + "#" +
                Setting.m_strHttpPort + "#" +
                Setting.m_strPTSPPort + "#" +
                Setting.m_strSSLPort;

            return Execute(param);
        }

        /// <summary>
        /// Returns true when the system manager is not installed. Otherwise it sends the form's
        /// value string after a '#' and returns DoAction's result.
        /// </summary>
        private bool SetSystemManagerIPPort()
        {
            if (IsInstalled(SystemControl.SYSTEM_MANAGER) == false)
            {
                return true;
            }

            string getValue = m_SystemManagerSetupForm.GetValue();
            string param = "/ChnageSystemManagerIPPort " + "#" + getValue;

            return Execute(param);
        }
        /// <summary>
        /// Same pattern as SetSystemManagerIPPort, using the Sunapi server form and its command
        /// name.
        /// </summary>
        private bool SetSunapiServerIPPort()
        {
            if (IsInstalled(SystemControl.SUNAPI_SERVER) == false)
            {
                return true;
            }

            string getValue = m_SunapiServerSetupForm.GetValue();
            string param = "/ChnageSunapiServerIP " + "#" + getValue;

            return Execute(param);
        }

        /// <summary>
        /// Selects a language and then re-labels every control, the shared status strings and the
        /// grid headers. With LANG_TYEP_NONE it reads the registry: a stored 3 selects language 3
        /// and combo index 2, while 0 or no value selects English and leaves combo index 0.
        /// </summary>
        public void SetLanguage(LANGUAGE_TYPE Lng)
        {
            int nLanguage = 0;
            if (Lng == LANGUAGE_TYPE.LANG_TYEP_NONE)
            {
                Language.GetInstance().InitLanguage();
                EX_LANGUAGE_TYPE.InitLanguageTypes();
                CommUtil.GetRegValue("SSM Server\\Language", ref nLanguage);
                if (nLanguage > 0)
                {
                    Language.GetInstance().SetLanguage((LANGUAGE_TYPE)nLanguage);
                }
                else
                {
                    Language.GetInstance().SetLanguage(LANGUAGE_TYPE.LANG_TYPE_ENGLISH);
                }
            }
            else
            {
                Language.GetInstance().InitLanguage();
                EX_LANGUAGE_TYPE.InitLanguageTypes();
                nLanguage = (int)Lng;
                Language.GetInstance().SetLanguage(Lng);
            }

            Language lang = Language.GetInstance();
            pictureBox1.Image = Properties.Resources.logo_fensafen_SSM;

            String strFontName = "Tahoma";
            this.Font = new System.Drawing.Font(strFontName, 9, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 129);

            // Centres the logo horizontally on the version tab. With the designer sizes, a
            // 472-pixel tab and a 472-pixel picture give x = 0.
            int nPosX = (tabPage_Version.Width - pictureBox1.Width) / 2;
            pictureBox1.Location = new Point(nPosX, pictureBox1.Location.Y);

            // Each installed service type gets the language, and the All section is always updated
            // as well.
            if (IsInstalled(SystemControl.SYSTEM_MANAGER))
            {
                m_NetworkSetting.setLanguage((LANGUAGE_TYPE)nLanguage, SERVICE_TYPE.System);
            }
            if (IsInstalled(SystemControl.MEDIA_GATEWAY))
            {
                m_NetworkSetting.setLanguage((LANGUAGE_TYPE)nLanguage, SERVICE_TYPE.Media);
            }
            m_NetworkSetting.setLanguage((LANGUAGE_TYPE)nLanguage, SERVICE_TYPE.All);

            // Converts the language number to a combo index (index = language - 1). The value 0,
            // used for the English default, maps to index 0.
            if (nLanguage == 0)
            {
                m_comboBoxSelectLanguage.SelectedIndex = 0;
            }
            else
            {
                m_comboBoxSelectLanguage.SelectedIndex = nLanguage - 1;
            }
            // Storing the real value here also re-enables SelectLanguage_SelectedValueChanged
            // after Load set -1.
            m_nLanguage = nLanguage;

            StartService_toolStripMenuItem2.Text = lang.GetText("IDS_CMS_MENU_START_SERVICES");
            StopServices_toolStripMenuItem3.Text = lang.GetText("IDS_CMS_MENU_STOP_SERVICES");
            viewPrToolStripMenuItem.Text = lang.GetText("IDS_CMS_MENU_VIEW_SERVICE_MANAGER");
            exitToolStripMenuItem.Text = lang.GetText("IDS_CMS_MENU_EXIT");

            tabPage_ServiceStatus.Text = lang.GetText("IDS_CMS_TAB_SERVICE_STATUS");
            tabPage_NetworkSetting.Text = lang.GetText("IDS_NETWORK_SETUP");
            tabPage_Version.Text = lang.GetText("IDS_CMS_INFORMATION");

            mbtn_StopAllServices.Text = lang.GetText("IDS_CMS_BTN_STOP_SERVICES");
            mbtn_StartAllServices.Text = lang.GetText("IDS_CMS_BTN_START_SERVICES");
            m_chkBoxWatchServiceStartType.Text = lang.GetText("IDS_CMS_CHKBOX_START_TYPE");
            // The version text is built again here, the same way as in Load, so that its label
            // prefix uses the newly selected language.
            string strServerVersion = CommUtil.GetServerVersionFromRegistry();
            string strHotFixVersion = CommUtil.GetServerHotfixVersionFromRegistry();
            string strVersion;
            string strModel = CommUtil.GetServerModelFromRegistry();

            int nPos = strServerVersion.IndexOf("_");
            if (strHotFixVersion != "" && strServerVersion.Substring(0, nPos) == strHotFixVersion.Substring(0, nPos))
            {
                strVersion = string.Format("{0} (Hotfix:{1})", strServerVersion, strHotFixVersion.Substring(nPos + 1, strHotFixVersion.Length - nPos - 1));
            }
            else
            {
                strVersion = strServerVersion;
            }

            label_Version.Text = string.Format("{0}   {1}", Language.GetInstance().GetText("IDS_CMS_TEXT_VERSION"), strVersion);
            if (!string.IsNullOrEmpty(strModel))
            {
                label_Version.Text += string.Format("\n{0}   {1}", Language.GetInstance().GetText("IDS_CMS_MODEL"), strModel);
            }

            m_btnCancel.Text = lang.GetText("IDS_CMS_BTN_CANCEL");
            m_btnApply.Text = lang.GetText("IDS_CMS_BTN_APPLY");

            this.Text = "Fensafen SSM ServiceManager";
            notifyIcon1.Text = "Fensafen SSM ServiceManager";
            m_lblSelectLanguage.Text = lang.GetText("IDS_CMS_SELECT_LANGUAGE");
            tabPage_Language.Text = lang.GetText("IDS_CMS_TAB_LANGUAGE");
            m_lblSelectDate.Text = lang.GetText("IDS_CMS_SELECT_DATE");
            _restartAfterChange = lang.GetText("IDS_SERVICE_RESTART");
            _restart = lang.GetText("IDS_CMS_RESTART");
            _continue = lang.GetText("IDS_CONTINUE_CONFIRM");
            if (useRestoreTab)
            {
                tabPage_Restore.Text = lang.GetText("IDS_CMS_TAB_CONFIG_RESTORE");
            }
            button_restore.Text = lang.GetText("IDS_CMS_BTN_OK");

            // These shared strings are what SetLabelStatus returns, so grid status texts switch
            // language from the next timer tick onward.
            SystemControl.m_strInstalled = lang.GetText("IDS_CMS_LABEL_INSTALLED");
            SystemControl.m_strUnInstalled = lang.GetText("IDS_CMS_LABEL_NOT_INSTALLED");
            SystemControl.m_strStartPending = lang.GetText("IDS_CMS_TEXT_STARTPENDING");
            SystemControl.m_strStoppending = lang.GetText("IDS_CMS_TEXT_STOPPENDING");
            SystemControl.m_strRunning = lang.GetText("IDS_CMS_TEXT_RUNNING");
            SystemControl.m_strStopped = lang.GetText("IDS_CMS_TEXT_STOPPED");
            SystemControl.m_strContinuepending = lang.GetText("IDS_CMS_TEXT_CONTINUEPENDING");
            SystemControl.m_strPausepending = lang.GetText("IDS_CMS_TEXT_PAUSEPENDING");
            SystemControl.m_strPaused = lang.GetText("IDS_CMS_TEXT_PAUSED");

            m_ColumnServieName.HeaderText = lang.GetText("IDS_NAME");
            m_ColumnServiceCtrl.HeaderText = lang.GetText("IDS_SERVICE_CONTROL");
            m_ColumnServiceStatus.HeaderText = lang.GetText("IDS_CMS_TAB_SERVICE_STATUS");

        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Removes the console menu item when no console is present. It then fills m_lstService and
        /// adds one grid row for each service marked IsShowlist. The status and control cells read
        /// "Initializing" until the first timer tick.
        /// </summary>
        public void MatchInstalled()
        {
            if (!SystemControl.IsConsoleExist())
            {
                foreach (var oneMenu in contextMenuStrip1.Items)
                {
                    if (((ToolStripItem)oneMenu).Name.Equals("viewTheDalbeRexConsoleToolStripMenuItem"))
                    {
                        // The loop must stop right after Remove, because changing a collection
                        // while foreach walks it throws InvalidOperationException.
                        contextMenuStrip1.Items.Remove((ToolStripItem)oneMenu);
                        break;
                    }
                }
            }

            // Services not marked for display get no row, so the grid can have fewer rows than
            // m_lstService has entries. Code that maps the two always matches on the name Tag.
            m_lstService = SystemControl.GetInstalledServices();

            for (int i = 0; i < m_lstService.Count; i++)
            {
                if (m_lstService[i].IsShowlist)
                {
                    int row = m_dataGridViewServiceStatus.Rows.Add(new object[] { m_lstService[i].GetServiceDisplayName, "Initializing", "Initializing" });
                    // The service name stored in the name cell's Tag links a row to its service.
                    // UpdateServiceStatus, ChangeSetting, ControlServiceStatus and ShowSetupDialog
                    // all look it up.
                    m_dataGridViewServiceStatus[SERVICE_NAME, row].Tag = m_lstService[i].GetServiceName;
                }
            }
        }

        /// <summary>
        /// A cmd of -1 disables Apply. A cmd of 1 marks the network settings as changed and enables
        /// Apply. Any other value is ignored.
        /// </summary>
        void RequestFormNetworkSetting(int cmd, string data)
        {
            if (cmd == -1)
            {
                m_btnApply.Enabled = false;
                return;
            }
            else if (cmd == 1)
            {
                m_bflagChangeNetworkSetting = true;
                m_btnApply.Enabled = true;
            }
        }

        /// <summary>
        /// Called by the network form before new settings are applied. For each listed service that
        /// matches the given type and was not last seen stopped, it sends a stop command and raises
        /// that service's restart flag. The next status poll then starts the service again.
        /// </summary>
        void ChangeSetting(ServiceClass.SERVICE_TYPE type)
        {
            for (int i = 0; i < m_lstService.Count; i++)
            {
                // The service's row is the one whose name cell Tag holds its service name, as in
                // UpdateServiceStatus; a service not shown in the list has no row.
                int row = -1;
                // No break here, so if several rows hold the same name, the last one found is
                // used.
                for (int j = 0; j < m_dataGridViewServiceStatus.Rows.Count; j++)
                {
                    if (m_dataGridViewServiceStatus[SERVICE_NAME, j].Tag.ToString() == m_lstService[i].GetServiceName)
                    {
                        row = j;
                    }
                }
                if (row == -1)
                {
                    continue;
                }
                if (m_lstService[i].GetServiceDisplayName == SystemControl.SYSTEM_MANAGER)
                {
                    if (type == ServiceClass.SERVICE_TYPE.All || type == ServiceClass.SERVICE_TYPE.System)
                    {
                        // The Tag holds the raw ServiceControllerStatus that UpdateServiceStatus
                        // stored on its last tick, not a live query.
                        if (((ServiceControllerStatus)m_dataGridViewServiceStatus[SERVICE_STATUS, row].Tag) != ServiceControllerStatus.Stopped)
                        {
                            Execute("/StopService #" + m_dataGridViewServiceStatus[SERVICE_NAME, row].Tag.ToString());
                            m_bflagSMServiceRestart = true;
                        }
                    }
                }

                if (m_lstService[i].GetServiceDisplayName == SystemControl.MEDIA_GATEWAY)
                {
                    if (type == ServiceClass.SERVICE_TYPE.All || type == ServiceClass.SERVICE_TYPE.Media)
                    {
                        if (((ServiceControllerStatus)m_dataGridViewServiceStatus[SERVICE_STATUS, row].Tag) != ServiceControllerStatus.Stopped)
                        {

                            Execute("/StopService #" + m_dataGridViewServiceStatus[SERVICE_NAME, row].Tag.ToString());
                            m_bflagMGServiceRestart = true;
                        }
                    }
                }
                if (m_lstService[i].GetServiceDisplayName == SystemControl.SUNAPI_SERVER)
                {
                    if (type == ServiceClass.SERVICE_TYPE.All || type == ServiceClass.SERVICE_TYPE.Sunapi)
                    {
                        if (((ServiceControllerStatus)m_dataGridViewServiceStatus[SERVICE_STATUS, row].Tag) != ServiceControllerStatus.Stopped)
                        {

                            Execute("/StopService #" + m_dataGridViewServiceStatus[SERVICE_NAME, row].Tag.ToString());
                            m_bflagSunapiServerRestart = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starting, Online, Stopping, Offline,
        /// ContinuePending, PausePending, Paused
        /// </summary>
        /// <param name="status">입력한 상태값을</param>
        public string SetLabelStatus(string status)
        {
            // Maps a ServiceControllerStatus name to its localized text. For example, "Running"
            // returns SystemControl.m_strRunning, and any name not listed returns an empty string.
            if (status.ToString().Equals("StartPending"))
            {
                return SystemControl.m_strStartPending;
            }
            else if (status.ToString().Equals("StopPending"))
            {
                return SystemControl.m_strStoppending;
            }
            else if (status.ToString().Equals("Running"))
            {
                return SystemControl.m_strRunning;
            }
            else if (status.ToString().Equals("Stopped"))
            {
                return SystemControl.m_strStopped;
            }
            else if (status.ToString().Equals("ContinuePending"))
            {
                return SystemControl.m_strContinuepending;
            }
            else if (status.ToString().Equals("PausePending"))
            {
                return SystemControl.m_strPausepending;
            }
            else if (status.ToString().Equals("Paused"))
            {
                return SystemControl.m_strPaused;
            }

            return "";
        }

        /// <summary>
        /// Reloads values into every setup form and the network card list. Any exception silently
        /// skips the remaining reloads.
        /// </summary>
        public void GetIPPort()
        {
            try
            {
                m_MediaGatewaySetupForm.InitIPPort();
                m_MediaGatewaySetupForm.InitNetworkCard();
                m_SystemManagerSetupForm.InitUI();
                m_SunapiServerSetupForm.InitUI();
                m_NetworkSetting.InitNetworkCard();
            }
            catch { }
        }

        /// <summary>
        /// Reads the service Start value: 2 (automatic) checks the box and 3 (manual) clears it.
        /// Any other value leaves the box as it was. Changing Checked here fires CheckedChanged,
        /// which sets m_bflagChangeStartType.
        /// </summary>
        public void GetWatchServicesStartType()
        {
            try
            {
                if (SystemControl.GetWatchServiceStartType("Start").ToString().Equals("2"))
                {
                    m_chkBoxWatchServiceStartType.Checked = true;   // 자동으로 실행
                }
                else if (SystemControl.GetWatchServiceStartType("Start").ToString().Equals("3"))
                {
                    m_chkBoxWatchServiceStartType.Checked = false;  // 수동으로 실행
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs on every timer tick. It queries each service once, updates its row, performs
        /// pending restarts, and counts running and stopped services. It runs the backup schedule
        /// and WATCH handling while the system manager and media gateway are both running. Finally
        /// it sets the start/stop controls and setup-form enabling for the all-running, all-stopped
        /// or mixed case.
        /// </summary>
        public void UpdateServiceStatus()
        {
            int countStop = 0;
            int startCnt = 0;
            bool SMrunning = false;
            bool MGrunning = false;
            int WatchVar = 0;
            try
            {
                ServiceControllerStatus ServiceStatus;

                for (int i = 0; i < m_lstService.Count; i++)
                {
                    // One live query per service per tick. The mixed-state branch below queries
                    // again.
                    ServiceStatus = m_lstService[i].GetServiceStatus();

                    for (int j = 0; j < m_dataGridViewServiceStatus.Rows.Count; j++)
                    {
                        // Finds this service's row by the Tag set in MatchInstalled. Services
                        // without a row are still counted below.
                        if (m_dataGridViewServiceStatus[SERVICE_NAME, j].Tag.ToString() == m_lstService[i].GetServiceName)
                        {
                            if (m_lstService[i].GetServiceDisplayName == SystemControl.SYSTEM_MANAGER)
                            {
                                if (ServiceStatus != ServiceControllerStatus.Running)
                                {
                                    if (m_bflagSMServiceRestart == true)
                                    {
                                        Execute("/StartService #" + m_dataGridViewServiceStatus[SERVICE_NAME, j].Tag.ToString());
                                        m_bflagSMServiceRestart = false;
                                    }
                                }
                            }

                            if (m_lstService[i].GetServiceDisplayName == SystemControl.MEDIA_GATEWAY)
                            {
                                if (ServiceStatus != ServiceControllerStatus.Running)
                                {
                                    if (m_bflagMGServiceRestart == true)
                                    {
                                        Execute("/StartService #" + m_dataGridViewServiceStatus[SERVICE_NAME, j].Tag.ToString());
                                        m_bflagMGServiceRestart = false;
                                    }
                                }
                            }

                            if (m_lstService[i].GetServiceDisplayName == SystemControl.SUNAPI_SERVER)
                            {
                                if (ServiceStatus != ServiceControllerStatus.Running)
                                {
                                    if (m_bflagSunapiServerRestart == true)
                                    {
                                        Execute("/StartService #" + m_dataGridViewServiceStatus[SERVICE_NAME, j].Tag.ToString());
                                        m_bflagSunapiServerRestart = false;
                                    }
                                }
                            }

                            // The status cell shows localized text, while its Tag keeps the enum
                            // value that ControlServiceStatus and ChangeSetting compare against.
                            m_dataGridViewServiceStatus[SERVICE_STATUS, j].Value = SetLabelStatus(ServiceStatus.ToString());
                            m_dataGridViewServiceStatus[SERVICE_STATUS, j].Tag = ServiceStatus;

                            // The button shows the opposite action. A stopped service gets the
                            // start caption and a Tag of Running, and any other state gets the
                            // stop caption and a Tag of Stopped.
                            if (ServiceStatus == ServiceControllerStatus.Stopped)
                            {
                                m_dataGridViewServiceStatus[CONTROL_SERVICE_STATUS, j].Value = StartService_toolStripMenuItem2.Text;
                                m_dataGridViewServiceStatus[CONTROL_SERVICE_STATUS, j].Tag = ServiceControllerStatus.Running;
                                m_dataGridViewServiceStatus.Refresh();
                            }
                            else
                            {
                                m_dataGridViewServiceStatus[CONTROL_SERVICE_STATUS, j].Value = StopServices_toolStripMenuItem3.Text;
                                m_dataGridViewServiceStatus[CONTROL_SERVICE_STATUS, j].Tag = ServiceControllerStatus.Stopped;
                                m_dataGridViewServiceStatus.Refresh();
                            }

                            break;
                        }
                    }

                    // Pending and paused states are counted as neither running nor stopped, so a
                    // single one sends the tick into the mixed branch.
                    if (ServiceStatus == ServiceControllerStatus.Running)
                    {
                        if (m_lstService[i].GetServiceDisplayName == SystemControl.SYSTEM_MANAGER)
                        {
                            SMrunning = true;
                        }
                        if (m_lstService[i].GetServiceDisplayName == SystemControl.MEDIA_GATEWAY)
                        {
                            MGrunning = true;
                        }
                        startCnt++;
                    }
                    else if (ServiceStatus == ServiceControllerStatus.Stopped)
                    {
                        countStop++;
                    }
                }
                // The directory is looked up again on each such tick, so a backup drive that
                // appears later is picked up.
                if ((SMrunning == true) && (MGrunning == true))
                {
                    m_strBackupDirectory = GetBackupDirectory();
                    if (m_strBackupDirectory != "")
                    {
                        StringBuilder sbBackupPeriod = new StringBuilder();
                        // The default of 604800 seconds is seven days.
                        GetPrivateProfileString("SERVICEMANAGER", "BACKUP_PERIOD", "604800", sbBackupPeriod, 32, Application.StartupPath + "\\config.ini");
                        _backupPeriod = Convert.ToInt32(sbBackupPeriod.ToString());

                        TimeSpan span = DateTime.Now - _startTime;
                        // Until the first backup, 86400 seconds (24 hours) must pass since
                        // _startTime. After it, _backupPeriod seconds must pass. For example, with
                        // the default, backups follow each other every seven days.
                        if ((_isFirstBackup == false && span.TotalSeconds >= 60 * 60 * 24) || (_isFirstBackup == true && span.TotalSeconds >= _backupPeriod))
                        {
                            _isFirstBackup = true;
                            // Old backup folders are pruned before StartConfigBackup creates the
                            // new timestamped folder.
                            CheckDirectory();
                            StartConfigBackup();
                            _startTime = DateTime.Now;
                        }
                    }

                    // ControlServiceStatus stores WATCH_START when a single service is toggled.
                    // Once both services run and no start-all is in progress, this tick stores
                    // WATCH_RUN and performs a full start.
                    WatchVar = SystemConfig.GetValue("WATCH", (int)Values.WATCH_START, MODEL_TYPE.CONSOLE_STUDIO);
                    if (m_WatchService.m_Status != STATUS.PENDING && WatchVar == (int)Values.WATCH_START)
                    {
                        SystemConfig.SetValue2("WATCH", (int)Values.WATCH_RUN, MODEL_TYPE.CONSOLE_STUDIO);
                        LogUtil.WriteLog("MS, SM Start Status -> Start All Services");
                        AllStartButtonDisable();    // SM Service Start Status Check
                        GetIPPort();
                    }
                }

                WatchVar = SystemConfig.GetValue("WATCH", (int)Values.WATCH_START, MODEL_TYPE.CONSOLE_STUDIO);
                // The mirror case: both services stopped while a start-all is marked in progress
                // and WATCH_START is stored. The tick stores WATCH_STOP and stops everything.
                if ((SMrunning == false && MGrunning == false) && m_WatchService.m_Status == STATUS.PENDING && WatchVar == (int)Values.WATCH_START)
                {
                    LogUtil.WriteLog("MS, SM Stop Status -> Stop All Services");
                    SystemConfig.SetValue2("WATCH", (int)Values.WATCH_STOP, MODEL_TYPE.CONSOLE_STUDIO);
                    All_Stop_Button_Disable();      // SM Service Stop Status Check
                    GetIPPort();
                }

                // Also true when the list is empty, because 0 running equals 0 services, so the
                // empty-list case below is handled here.
                if (startCnt == m_lstService.Count)
                {
                    // Inside this branch the second test is always false, so the block runs unless
                    // a stop-all is in progress.
                    if (m_WatchService.m_Status != STATUS.PENDING_STOP || startCnt != m_lstService.Count)
                    {
                        m_nCountStop = 0;
                        m_WatchService.m_Status = STATUS.PENDING_RUNNING;

                        // With every service running, only stopping is offered. With no services
                        // at all, the start and stop controls are hidden.
                        if (m_lstService.Count > 0)
                        {
                            StartService_toolStripMenuItem2.Enabled = false;
                            mbtn_StartAllServices.Enabled = false;

                            if (m_bflagControlService)
                            {
                                mbtn_StopAllServices.Enabled = true;
                                StopServices_toolStripMenuItem3.Enabled = true;
                            }
                        }
                        else
                        {
                            StartService_toolStripMenuItem2.Visible = false;
                            StopServices_toolStripMenuItem3.Visible = false;
                            mbtn_StartAllServices.Visible = false;
                            mbtn_StopAllServices.Visible = false;
                        }

                        // Setup forms are disabled while everything runs, so settings can be
                        // edited only after the services are stopped.
                        if (IsInstalled(SystemControl.MEDIA_GATEWAY))
                        {
                            m_MediaGatewaySetupForm.ChangeEnable(false);
                        }
                        if (IsInstalled(SystemControl.SYSTEM_MANAGER))
                        {
                            m_SystemManagerSetupForm.ChangeEnable(false);
                        }
                        if (IsInstalled(SystemControl.SUNAPI_SERVER))
                        {
                            m_SunapiServerSetupForm.ChangeEnable(false);
                        }
                    }
                }
                else if (countStop == m_lstService.Count)
                {
                    // Inside this branch the second test is always false, so the block runs unless
                    // a start-all is in progress.
                    if (m_WatchService.m_Status != STATUS.PENDING || countStop != m_lstService.Count)
                    {
                        m_nCountStop = 0;
                        m_WatchService.m_Status = STATUS.PENDING_RUNNING;

                        if (m_lstService.Count > 0)
                        {
                            StopServices_toolStripMenuItem3.Enabled = false;
                            mbtn_StopAllServices.Enabled = false;
                            if (m_bflagControlService)
                            {
                                StartService_toolStripMenuItem2.Enabled = true;
                                mbtn_StartAllServices.Enabled = true;
                            }
                        }
                        else
                        {
                            StartService_toolStripMenuItem2.Visible = false;
                            StopServices_toolStripMenuItem3.Visible = false;
                            mbtn_StartAllServices.Visible = false;
                            mbtn_StopAllServices.Visible = false;
                        }

                        if (IsInstalled(SystemControl.MEDIA_GATEWAY))
                        {
                            m_MediaGatewaySetupForm.ChangeEnable(true);
                        }
                        if (IsInstalled(SystemControl.SYSTEM_MANAGER))
                        {
                            m_SystemManagerSetupForm.ChangeEnable(true);
                        }
                        if (IsInstalled(SystemControl.SUNAPI_SERVER))
                        {
                            m_SunapiServerSetupForm.ChangeEnable(true);
                        }
                    }
                }
                else
                {
                    // Mixed states: each setup form is disabled if its service is running, and
                    // enabled only when a stop-all is in progress.
                    if (IsInstalled(SystemControl.MEDIA_GATEWAY))
                    {
                        for (int i = 0; i < m_lstService.Count; i++)
                        {
                            if (m_lstService[i].GetServiceDisplayName == SystemControl.MEDIA_GATEWAY)
                            {
                                if (m_lstService[i].GetServiceStatus() == ServiceControllerStatus.Running)
                                {
                                    m_MediaGatewaySetupForm.ChangeEnable(false);
                                    break;
                                }
                                else
                                {
                                    if (m_WatchService.m_Status == STATUS.PENDING_STOP)
                                    {
                                        m_MediaGatewaySetupForm.ChangeEnable(true);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    if (IsInstalled(SystemControl.SYSTEM_MANAGER))
                    {
                        for (int i = 0; i < m_lstService.Count; i++)
                        {
                            if (m_lstService[i].GetServiceDisplayName == SystemControl.SYSTEM_MANAGER)
                            {
                                if (m_lstService[i].GetServiceStatus() == ServiceControllerStatus.Running)
                                {
                                    m_SystemManagerSetupForm.ChangeEnable(false);
                                }
                                else
                                {
                                    if (m_WatchService.m_Status == STATUS.PENDING_STOP)
                                    {
                                        m_SystemManagerSetupForm.ChangeEnable(true);
                                    }
                                }
                            }
                        }
                    }
                    if (IsInstalled(SystemControl.SUNAPI_SERVER))
                    {
                        for (int i = 0; i < m_lstService.Count; i++)
                        {
                            if (m_lstService[i].GetServiceDisplayName == SystemControl.SUNAPI_SERVER)
                            {
                                if (m_lstService[i].GetServiceStatus() == ServiceControllerStatus.Running)
                                {
                                    m_SunapiServerSetupForm.ChangeEnable(false);
                                }
                                else
                                {
                                    if (m_WatchService.m_Status == STATUS.PENDING_STOP)
                                    {
                                        m_SunapiServerSetupForm.ChangeEnable(true);
                                    }
                                }
                            }
                        }
                    }

                    // While the watch service runs, the buttons stay as they are until more than
                    // 30 ticks pass. They are then set from m_Status: start enabled after a
                    // stop-all, stop enabled otherwise.
                    if (((BaseServiceClass)m_WatchService).GetServiceStatus() == ServiceControllerStatus.Running)
                    {
                        m_nCountStop++;
                        if (m_nCountStop > 30)
                        {
                            m_nCountStop = 0;
                            if (m_WatchService.m_Status == STATUS.PENDING_STOP)
                            {
                                StartService_toolStripMenuItem2.Enabled = true;
                                mbtn_StartAllServices.Enabled = true;
                                StopServices_toolStripMenuItem3.Enabled = false;
                                mbtn_StopAllServices.Enabled = false;
                            }
                            else
                            {
                                StopServices_toolStripMenuItem3.Enabled = true;
                                mbtn_StopAllServices.Enabled = true;
                                StartService_toolStripMenuItem2.Enabled = false;
                                mbtn_StartAllServices.Enabled = false;
                            }
                        }
                    }
                    else if (m_WatchService.m_Status == STATUS.PENDING_RUNNING)
                    {
                        // Settled state with the watch service not running: both actions are
                        // offered, unless service control was turned off.
                        if (m_bflagControlService)
                        {
                            mbtn_StopAllServices.Enabled = true;
                            mbtn_StartAllServices.Enabled = true;
                            StartService_toolStripMenuItem2.Enabled = true;
                            StopServices_toolStripMenuItem3.Enabled = true;
                        }
                    }
                    else if (m_WatchService.m_Status == STATUS.PENDING_STOP || m_WatchService.m_Status == STATUS.PENDING)
                    {
                        // A start-all or stop-all that stays unresolved for more than 30 ticks
                        // gets its buttons reset in the same way as the watch-service case.
                        m_nCountStop++;
                        if (m_nCountStop > 30)
                        {
                            m_nCountStop = 0;
                            StartService_toolStripMenuItem2.Enabled = true;
                            if (m_WatchService.m_Status == STATUS.PENDING_STOP)
                            {
                                StartService_toolStripMenuItem2.Enabled = true;
                                mbtn_StartAllServices.Enabled = true;
                                StopServices_toolStripMenuItem3.Enabled = false;
                                mbtn_StopAllServices.Enabled = false;
                            }
                            else
                            {
                                StopServices_toolStripMenuItem3.Enabled = true;
                                mbtn_StopAllServices.Enabled = true;
                                StartService_toolStripMenuItem2.Enabled = false;
                                mbtn_StartAllServices.Enabled = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Repaints the form after every poll, including a failed one.
                Invalidate();
            }
        }

        /// <summary>
        /// The stop-all command puts the watch state into PENDING_STOP before dispatch, so the next
        /// poll treats stopped services as intended. The result is whatever SystemControl.DoAction
        /// returns.
        /// </summary>
        private bool Execute(string do_type)
        {
            if (do_type.Equals("/stop_dalbeRex"))
            {
                m_WatchService.m_Status = STATUS.PENDING_STOP;
            }

            return SystemControl.DoAction(do_type.ToString());
        }

        /// <summary>
        /// Records WATCH_RUN in the shared configuration before starting, so the status poll does
        /// not later trigger a start-all of its own.
        /// </summary>
        private void mbtn_StartAllServices_Click(object sender, EventArgs e)
        {
            LogUtil.WriteLog("Click Start All Services");
            SystemConfig.SetValue2("WATCH", (int)Values.WATCH_RUN, MODEL_TYPE.CONSOLE_STUDIO);
            AllStartButtonDisable();
            GetIPPort();
        }

        /// <summary>
        /// Records WATCH_STOP in the shared configuration, then stops everything and reloads the
        /// settings forms.
        /// </summary>
        private void mbtn_StopAllServices_Click(object sender, EventArgs e)
        {
            LogUtil.WriteLog("Click Stop All Services");
            SystemConfig.SetValue2("WATCH", (int)Values.WATCH_STOP, MODEL_TYPE.CONSOLE_STUDIO);
            All_Stop_Button_Disable();
            GetIPPort();
        }

        /// <summary>
        /// Disables the start controls, marks PENDING and tries the start-all command up to five
        /// times, 300 ms apart, on the UI thread. If all five attempts fail, nCount reaches 5 and
        /// the state returns to PENDING_RUNNING. The stop controls are enabled either way.
        /// </summary>
        private void AllStartButtonDisable()
        {
            try
            {
                mbtn_StartAllServices.Enabled = false;
                StartService_toolStripMenuItem2.Enabled = false;

                m_WatchService.m_Status = STATUS.PENDING;

                bool value = false;
                int nCount = 0;
                while (true)
                {
                    if (nCount == 5)
                    {
                        m_WatchService.m_Status = STATUS.PENDING_RUNNING;
                        break;
                    }
                    value = Execute("/start_dalbeRex");
                    Thread.Sleep(300);
                    nCount++;
                    if (value == true)
                    {
                        break;
                    }
                }

                mbtn_StopAllServices.Enabled = true;
                StopServices_toolStripMenuItem3.Enabled = true;
            }
            catch (Exception e)
            {
                LogUtil.WriteLog("[Exception] AllStartButtonDisable(): " + e.Message);
            }
        }

        /// <summary>
        /// The stop counterpart of AllStartButtonDisable, retrying up to five times 100 ms apart.
        /// Execute sets PENDING_STOP on each attempt, and five failures fall back to
        /// PENDING_RUNNING.
        /// </summary>
        private void All_Stop_Button_Disable()
        {
            try
            {
                mbtn_StopAllServices.Enabled = false;
                StopServices_toolStripMenuItem3.Enabled = false;

                m_WatchService.m_Status = STATUS.PENDING_STOP;

                bool value = false;
                int nCount = 0;
                while (true)
                {
                    if (nCount == 5)
                    {
                        m_WatchService.m_Status = STATUS.PENDING_RUNNING;
                        break;
                    }
                    // MG -> SM 순으로 강제 종료.
                    value = Execute("/stop_dalbeRex");
                    Thread.Sleep(100);
                    nCount++;
                    if (value == true)
                    {
                        break;
                    }
                }

                mbtn_StartAllServices.Enabled = true;
                StartService_toolStripMenuItem2.Enabled = true;
            }
            catch (Exception e)
            {
                LogUtil.WriteLog("[Exception] All_Stop_Button_Disable(): " + e.Message);
            }
        }

        /// <summary>
        /// The tray menu also calls StartService_EventGateway, which the Start button does not.
        /// </summary>
        private void Menu_StartServices(object sender, EventArgs e)
        {
            AllStartButtonDisable();
            StartService_EventGateway();
        }

        private void Menu_StopServices(object sender, EventArgs e)
        {
            All_Stop_Button_Disable();
            StopService_EventGateway();
        }

        /// <summary>
        /// Opens a local web administration page through the shell's default handler.
        /// </summary>
        private void Menu_SSMWeb(object sender, EventArgs e)
        {
            Process.Start(@"http://localhost:9999/webadmin/servicemanager.html");
        }


        /// <summary>
        /// The network form's apply callback. Because the await returns to the caller first, the
        /// form's callback has finished before Invoke runs Apply on the UI thread. With the UI
        /// thread free at that point, the blocking Invoke does not wait on itself.
        /// </summary>
        async private void Apply2(string cmd = "")
        {
            await Task.Run(() =>
            {
                this.Invoke(new NetworkSetting.ApplyCallback(Apply), new object[] { cmd });
            });
        }

        /// <summary>
        /// Sends each pending change once and clears its flag: first the automatic/manual start
        /// type from the checkbox, then the selected language number. Network values are pushed
        /// when they were edited or when cmd is "NIC", and cmd is passed through to setValues.
        /// </summary>
        private void Apply(string cmd = "")
        {
            if (m_bflagChangeStartType)
            {
                if (m_chkBoxWatchServiceStartType.Checked)
                {
                    Execute("/service:auto_dalbeRex"); // 시작 유형을 자동으로 변경
                }
                else
                {
                    Execute("/service:manual_dalbeRex");   // 시작 유형을 수동으로 변경
                }
                m_bflagChangeStartType = false;
            }
            if (m_bFlagLanguage)
            {
                Execute("/ChangeLanguage " + "#" + m_nLanguage.ToString());
                m_bFlagLanguage = false;
            }
            if (m_bflagChangeNetworkSetting || cmd == "NIC")
            {
                m_bflagChangeNetworkSetting = false;
                m_NetworkSetting.setValues(cmd);
            }
        }

        /// <summary>
        /// Applies with "OK", then hides the window and disables Apply.
        /// </summary>
        private void mbtn_OK_Click(object sender, EventArgs e)
        {
            Apply("OK");
            Hide();
            m_btnApply.Enabled = false;
        }

        /// <summary>
        /// Discards edits by reloading the values and the start-type checkbox from the system, then
        /// disables Apply and hides the window.
        /// </summary>
        private void mbtn_Cancel_Click(object sender, EventArgs e)
        {
            if (IsInstalled(SystemControl.MEDIA_GATEWAY))
            {
                GetIPPort();
            }
            GetWatchServicesStartType();
            m_btnApply.Enabled = false;
            Hide();
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            Apply("Apply");
        }

        /// <summary>
        /// Selecting fires before the page changes, so SelectedIndex is still the page being left.
        /// Index 1 is the network page, given the order the pages are added in the designer.
        /// </summary>
        private void Tab_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (m_tabControl.SelectedIndex == 1)
            {
                GetWatchServicesStartType();
                if (m_WatchService.GetServiceStatus() == ServiceControllerStatus.Running)
                {
                    m_btnApply.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Strips any folder and the extension to get a process name, so "SSM_Executor.exe" becomes
        /// "SSM_Executor". It returns true if at least one process has that name.
        /// </summary>
        private bool FindExecutor()
        {
            string getRegData = "SSM_Executor.exe";
            try
            {
                string strExecuteFileName = getRegData.Substring(getRegData.LastIndexOf("\\") + 1);
                Process[] procList = Process.GetProcessesByName(strExecuteFileName.Substring(0, strExecuteFileName.LastIndexOf(".")));
                for (int i = 0; i < procList.Length; i++)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Starts the console executable from the registered folder. Nothing happens when the
        /// registry value is missing.
        /// </summary>
        private void MenuViewConsole(object sender, EventArgs e)
        {
            string sPath = "";
            if (CommUtil.GetRegValue("Console\\Path", ref sPath))
            {
                sPath = sPath + "\\ConsoleStudio.exe";
                Process.Start(sPath);
            }
        }

        /// <summary>
        /// Fires for programmatic changes too, which is why Load and Cancel reset the Apply state
        /// afterwards.
        /// </summary>
        private void mchk_TypeOfStartServices_CheckedChanged(object sender, EventArgs e)
        {
            m_bflagChangeStartType = true;
            m_btnApply.Enabled = true;
        }

        /// <summary>
        /// Ignores changes during Load (m_nLanguage is -1) and reselection of the current language.
        /// Otherwise it applies the language to the UI at once, leaves saving to Apply, and
        /// re-centres the checkbox, whose auto-sized width follows its new text. For example, index
        /// 1 selects language 2.
        /// </summary>
        private void SelectLanguage_SelectedValueChanged(object sender, EventArgs e)
        {
            int nSelect = ((ComboBox)sender).SelectedIndex;
            if (m_nLanguage == -1)
            {
                return;
            }
            if (m_nLanguage == nSelect + 1)
            {
                return;
            }

            SetLanguage((LANGUAGE_TYPE)(nSelect + 1));
            m_bFlagLanguage = true;
            m_btnApply.Enabled = true;

            InitControlLocation();
        }

        private void InitControlLocation()
        {
            // Centres the auto-sized checkbox within the tab control. For example, a 480-pixel tab
            // control and a 272-pixel checkbox give x = 104.
            int nPosX = m_tabControl.Width - m_chkBoxWatchServiceStartType.Width;
            nPosX /= 2;

            m_chkBoxWatchServiceStartType.Location = new Point(nPosX, m_chkBoxWatchServiceStartType.Location.Y);
        }

        /// <summary>
        /// Hides the window on its first showing only, so the application starts in the tray. Later
        /// showings come from ShowSM.
        /// </summary>
        private void ServiceManager_Shown(object sender, EventArgs e)
        {
            if (!m_bInit)
            {
                m_bInit = true;
                Hide();
            }
        }

        /// <summary>
        /// Matches by display name. It returns false for everything until MatchInstalled has filled
        /// the list.
        /// </summary>
        private bool IsInstalled(String name)
        {
            for (int i = 0; i < m_lstService.Count; i++)
            {
                if (m_lstService[i].GetServiceDisplayName == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores WATCH_START so the status poll can take over start-all or stop-all handling. It
        /// then toggles one service based on the status the last poll saw: a stopped service is
        /// started and a running one is stopped. Pending or paused services are left alone, and a
        /// header click (row -1) does nothing.
        /// </summary>
        private void ControlServiceStatus(int RowIndex)
        {
            try
            {
                if (RowIndex == -1)
                {
                    return;
                }

                SystemConfig.SetValue2("WATCH", (int)Values.WATCH_START, MODEL_TYPE.CONSOLE_STUDIO);
                if (((ServiceControllerStatus)m_dataGridViewServiceStatus[SERVICE_STATUS, RowIndex].Tag) == ServiceControllerStatus.Stopped)
                {
                    LogUtil.WriteLog("Click Start Service : " + m_dataGridViewServiceStatus[SERVICE_NAME, RowIndex].Tag.ToString());
                    Execute("/StartService #" + m_dataGridViewServiceStatus[SERVICE_NAME, RowIndex].Tag.ToString());
                }
                if (((ServiceControllerStatus)m_dataGridViewServiceStatus[SERVICE_STATUS, RowIndex].Tag) == ServiceControllerStatus.Running)
                {
                    LogUtil.WriteLog("Click Stop Service : " + m_dataGridViewServiceStatus[SERVICE_NAME, RowIndex].Tag.ToString());
                    Execute("/StopService #" + m_dataGridViewServiceStatus[SERVICE_NAME, RowIndex].Tag.ToString());
                }
            }
            catch (Exception e)
            {
                LogUtil.WriteLog("[Exception] ControlServiceStatus(): " + e.Message);
            }

        }

        /// <summary>
        /// Finds the row's service and opens its modal setup form. OK sends the values through the
        /// matching Set method, while Cancel leaves without sending anything. Services without a
        /// form here are handed to the external setup command.
        /// </summary>
        private void ShowSetupDialog(int RowIndex)
        {
            if (RowIndex == -1)
            {
                return;
            }

            string sServiceName = m_dataGridViewServiceStatus[SERVICE_NAME, RowIndex].Tag.ToString();
            for (int i = 0; i < m_lstService.Count; i++)
            {
                if (m_lstService[i].GetServiceName == sServiceName)
                {
                    if (sServiceName == MediaGatewayService.m_strMediaGatewayService)
                    {
                        m_MediaGatewaySetupForm.StartPosition = FormStartPosition.CenterParent;
                        m_MediaGatewaySetupForm.ChangeEnable(true);
                        if (m_MediaGatewaySetupForm.ShowDialog() == DialogResult.OK)
                        {
                            SetMediaGatewayIPPort();
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (sServiceName == SytemManagerService.m_strSystemManager)
                    {
                        m_SystemManagerSetupForm.StartPosition = FormStartPosition.CenterParent;
                        if (m_SystemManagerSetupForm.ShowDialog() == DialogResult.OK)
                        {
                            SetSystemManagerIPPort();
                        }
                        else
                        {
                            break;
                        }

                    }
                    else if (sServiceName == SunapiServerService.SERVICE_NAME)
                    {
                        m_SunapiServerSetupForm.StartPosition = FormStartPosition.CenterParent;
                        if (m_SunapiServerSetupForm.ShowDialog() == DialogResult.OK)
                        {
                            SetSunapiServerIPPort();
                        }
                        else
                        {
                            break;
                        }

                    }
                    else
                    {
                        Execute("/ExecuteSetupForm #" + sServiceName);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Only clicks on the control column act. Header clicks carry row -1, which
        /// ControlServiceStatus ignores.
        /// </summary>
        private void ServieStatus_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == CONTROL_SERVICE_STATUS)
            {
                ControlServiceStatus(e.RowIndex);
            }
        }

        /// <summary>
        /// Widens the drop-down list to fit its longest item, with room for a scroll bar when the
        /// list scrolls. For example, with DropDownWidth 200 and a 17-pixel scroll bar, the start
        /// width is 166. An unscrolled 180-pixel item raises that to 180, and the final width is
        /// 180 + 34 - 10 = 204.
        /// </summary>
        private void ComboBoxNTPServer_DropDown(object sender, EventArgs e)
        {
            var senderComboBox = (ComboBox)sender;
            int width = senderComboBox.DropDownWidth - SystemInformation.VerticalScrollBarWidth * 2;
            // 폰트 정보를 얻기 위해서 Graphics 개체를 생성한다.
            Graphics g = senderComboBox.CreateGraphics();
            Font font = senderComboBox.Font;
            // 세로 스크롤 바의 길이를 구한다.
            int vertScrollBarWidth = senderComboBox.Items.Count > senderComboBox.MaxDropDownItems ? SystemInformation.VerticalScrollBarWidth : 0;

            foreach (string s in ((ComboBox)sender).Items)
            {
                int newWidth = (int)g.MeasureString(s, font).Width + vertScrollBarWidth;
                if (width < newWidth)
                {
                    width = newWidth;
                }
            }
            senderComboBox.DropDownWidth = width + SystemInformation.VerticalScrollBarWidth * 2 - 10;
            g.Dispose();

        }

        /// <summary>
        /// Returns "" on a single-drive system. Otherwise it uses the first ready non-Windows drive
        /// that has a PostgreSQL folder, creating SSMBackup there. If no such drive exists, it
        /// falls back to the first ready non-Windows drive. An exception is logged and the fallback
        /// still applies.
        /// </summary>
        public string GetBackupDirectory()
        {
            string strBackupDirectory = "";
            string strBakcupDirectory2 = "";

            try
            {
                String strWindowDrive = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Windows);
                DriveInfo[] drives = DriveInfo.GetDrives();
                if (drives.Count() == 1)
                {
                    return strBackupDirectory;
                }
                foreach (var drive in drives)
                {
                    // The first three characters of the Windows folder (for example "C:\") match
                    // the format of DriveInfo.Name, so the system drive is skipped.
                    if ((drive.IsReady) && (drive.Name != strWindowDrive.Substring(0, 3)))
                    {
                        if (strBakcupDirectory2 == "")
                        {
                            strBakcupDirectory2 = drive.Name;
                        }

                        DirectoryInfo dirInfo2 = new DirectoryInfo(drive.Name + @"PostgreSQL");
                        if (dirInfo2.Exists == true)
                        {
                            DirectoryInfo MyDir = new DirectoryInfo(drive.Name + @"SSMBackup");
                            MyDir.Create();
                            strBackupDirectory = drive.Name + @"SSMBackup";
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.WriteLog("GetBackupDirectory Failed. error = " + e);
            }
            if (strBackupDirectory == "" && strBakcupDirectory2 != "")
            {
                DirectoryInfo secondDir = new DirectoryInfo(strBakcupDirectory2 + @"SSMBackup");
                if (secondDir.Exists == false)
                {
                    secondDir.Create();
                }
                strBackupDirectory = strBakcupDirectory2 + @"SSMBackup";
            }
            return strBackupDirectory;
        }

        /// <summary>
        /// Creates a subfolder named with a 14-digit yyyyMMddHHmmss timestamp and copies
        /// configuration into it. It starts a pg_dump of the database and copies the media server
        /// database files, license files, the settings ini and the device certificate. If either
        /// registry path is missing, it returns false and leaves a partly filled folder.
        /// </summary>
        public bool StartConfigBackup()
        {
            LogUtil.WriteLog("Start ConfigBackup!");

            //create sub directory(yyyymmddHHmmss) and performs backup in sub directory
            String strBackupDate = m_strBackupDirectory + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss");
            DirectoryInfo YmdHisDir = new DirectoryInfo(strBackupDate);
            YmdHisDir.Create();
            LogUtil.WriteLog("Create Directory = " + strBackupDate);

            string sPath = "";
            if (CommUtil.GetRegValue("Mgmt\\Path", ref sPath))
            {
            }
            else
            {
                LogUtil.WriteLog("postgre backup failed.");
                return false;
            }
            string strPostgrePath = sPath + @"\Database\PostgreSQL13\bin";
            String strPostgreFilePath = strBackupDate + "\\PG_backup.cab";
            String strPostgreExecPath = strPostgrePath + @"\pg_dump.exe";
            Process processPostgreBackup = new Process();
            // -Fc writes the dump in pg_dump's custom archive format. The output path is quoted
            // because the backup folder may contain spaces.
            processPostgreBackup.StartInfo = new ProcessStartInfo(strPostgreExecPath, @"-U ssm_user -p 9876 -Fc -f """ + strPostgreFilePath + @""" SSM_v2.00.0");
            processPostgreBackup.StartInfo.CreateNoWindow = true;
            processPostgreBackup.StartInfo.UseShellExecute = false;
            // Start returns without waiting for pg_dump to finish, so the following copies run
            // while the dump may still be writing.
            processPostgreBackup.Start();
            LogUtil.WriteLog("postgre backup end.");

            sPath = "";
            if (CommUtil.GetRegValue("MediaServer\\Path", ref sPath))
            {
            }
            else
            {
                LogUtil.WriteLog("MS DB backup failed.");
                return false;
            }
            string strWDatabasePath = sPath + @"\DB";
            // The main database file and its -shm and -wal companions are copied together, so the
            // copy includes changes still held in the write-ahead log.
            SystemControl.FileCopy("mediaserver.ssmdb", strWDatabasePath, strBackupDate);
            SystemControl.FileCopy("mediaserver.ssmdb-shm", strWDatabasePath, strBackupDate);
            SystemControl.FileCopy("mediaserver.ssmdb-wal", strWDatabasePath, strBackupDate);
            LogUtil.WriteLog("MS DB backup end.");

            String strLicPath = @"C:\Program Files (x86)\Common Files\SafeNet Sentinel\Sentinel LDK\installed\86966";
            if (Directory.Exists(strLicPath))
            {
                DirectoryInfo FolderInfo2 = new DirectoryInfo(strLicPath);
                foreach (FileInfo fi in FolderInfo2.GetFiles())
                {
                    SystemControl.FileCopy(fi.Name, strLicPath, strBackupDate);
                }
            }
            LogUtil.WriteLog("License backup end.");

            String strMSPath = sPath;
            SystemControl.FileCopy("xns2_dll_settings.ini", strMSPath, strBackupDate);
            LogUtil.WriteLog("xns2_dll_settings.ini backup end.");

            String strCertPath = @"C:\Windows\System32\device";
            SystemControl.FileCopy("deviceCert.p12 ", strCertPath, strBackupDate);
            LogUtil.WriteLog("Certifiacate backup end.");
            return true;
        }
        /// <summary>
        /// Prunes old backups before a new one is made. It deletes any folder whose name is not
        /// numeric, and deletes the numerically smallest (oldest) folder while five or more remain,
        /// so at most five exist once the new backup is added. With 2 GB or less free and fewer
        /// than three folders, it removes the oldest one. It returns false only when the directory
        /// is missing or the system has a single drive.
        /// </summary>
        public bool CheckDirectory()
        {
            try
            {
                if (Directory.Exists(m_strBackupDirectory) == false)
                    return false;

                bool CheckSpace = false;
                DriveInfo[] drives = DriveInfo.GetDrives();
                if (drives.Count() == 1)
                    return false;
                foreach (var drive in drives)
                {
                    if ((drive.IsReady) && (drive.Name == m_strBackupDirectory.Substring(0, 3)))
                    {
                        // Converts bytes to gigabytes, so the low-space test trips at 2.0 GB or
                        // less.
                        double FreeSpace_in_GB = drive.AvailableFreeSpace / 1024.0 / 1024.0 / 1024.0;
                        if (FreeSpace_in_GB <= 2)
                        {
                            CheckSpace = true;
                            break;
                        }
                    }
                }



                DirectoryInfo diTop = new DirectoryInfo(m_strBackupDirectory);
                int MaxDirNum = 5;
                // With low space the limit becomes the current count. For example, two folders set
                // the limit to 2, one deletion leaves one folder, and the loop ends.
                if (CheckSpace == true && diTop.GetDirectories().Count() < 3)
                {
                    //디스크 여유 공간이 2GB이하이고 저장폴더개수가 3개미만으로 남아있으면 삭제할 폴더는 저장되어 있는 폴더개수로 설정
                    MaxDirNum = diTop.GetDirectories().Count();
                }
                while (diTop.GetDirectories().Count() >= MaxDirNum)
                {
                    double LowValue = 0;
                    foreach (var di in diTop.EnumerateDirectories())
                    {
                        double Value = 0;
                        // Folders whose names are not numbers are deleted on sight and skipped in
                        // the search for the oldest.
                        if (double.TryParse(di.Name, out Value) == false)
                        {
                            try
                            {
                                //삭제 경로 get
                                DirectoryInfo remove_path = new DirectoryInfo(m_strBackupDirectory + @"\" + di.Name);
                                if (remove_path.Exists)
                                {
                                    foreach (System.IO.FileInfo file in remove_path.GetFiles())
                                    {
                                        // Directory deletion fails on read-only files, so their
                                        // attributes are reset first.
                                        file.Attributes = System.IO.FileAttributes.Normal; //읽기전용 파일 해제
                                    }
                                }
                                remove_path.Delete(true);       //하위 파일까지 모두 삭제
                            }
                            catch (Exception e)
                            {
                                LogUtil.WriteLog("Remove Directory Failed.(ETC) error=" + e.Message + ", name=" + di.Name);
                            }
                            continue;
                        }
                        // Zero means no candidate found yet. Timestamps of the same length grow
                        // with time, so the smallest value is the oldest backup.
                        if (LowValue == 0)
                            LowValue = Value;
                        else if (LowValue > Value)
                            LowValue = Value;
                    }
                    // A 14-digit value prints as its full digits, so this rebuilds the original
                    // folder name. LowValue is "0" only when no numeric folder is left.
                    if (System.Convert.ToString(LowValue) != "0")
                    {
                        try
                        {
                            //삭제 경로 get
                            DirectoryInfo remove_path = new DirectoryInfo(m_strBackupDirectory + @"\" + System.Convert.ToString(LowValue));
                            if (remove_path.Exists)
                            {
                                foreach (System.IO.FileInfo file in remove_path.GetFiles())
                                {
                                    file.Attributes = System.IO.FileAttributes.Normal; //읽기전용 파일 해제
                                }
                            }
                            remove_path.Delete(true);       //하위 파일까지 모두 삭제
                        }
                        catch (Exception e)
                        {
                            LogUtil.WriteLog("Remove Directory Failed. error=" + e.Message + ", path=" + LowValue);
                            // Leaves the loop when the oldest folder cannot be deleted, since the
                            // same folder would be chosen again on the next pass.
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

            }
            catch (Exception e)
            {
                LogUtil.WriteLog("RemoveDirectory Failed. error=" + e.Message);
            }
            return true;
        }

        /// <summary>
        /// Lists each backup folder as "yyyy-MM-dd HH:mm:ss" by slicing its 14-digit name. An
        /// exception is logged and stops further entries from being added.
        /// </summary>
        private void SelectDateComboInit()
        {
            try
            {
                if (Directory.Exists(m_strBackupDirectory) == false)
                {
                    return;
                }

                DirectoryInfo BackupDirInfo = new DirectoryInfo(m_strBackupDirectory);
                foreach (DirectoryInfo DateDir in BackupDirInfo.GetDirectories())
                {
                    string strTemp = DateDir.Name;
                    string strDate = strTemp.Substring(0, 4) + "-" + strTemp.Substring(4, 2) + "-" + strTemp.Substring(6, 2) + " " + strTemp.Substring(8, 2) + ":" + strTemp.Substring(10, 2) + ":" + strTemp.Substring(12, 2);

                    m_comboBoxSelectDate.Items.Add(strDate);
                }
            }
            catch (Exception e)
            {
                LogUtil.WriteLog("SelectDateComboInit() Failed. error=" + e.Message);
            }
        }
        /// <summary>
        /// Asks for confirmation, stops all services and waits up to 10 × 200 ms = 2 seconds for
        /// the two services to stop, continuing either way. It then sends the restore command with
        /// the chosen backup's full folder path.
        /// </summary>
        private void button_restore_Click(object sender, EventArgs e)
        {
            if (m_comboBoxSelectDate.Items.Count == 0)
            {
                return;
            }
            if (MessageBox.Show(@"SystemManager/MediaServer" + _restartAfterChange + "\n" + _continue, _restart, MessageBoxButtons.YesNo) == DialogResult.No)
            {
                this.DialogResult = DialogResult.Abort;
                return;
            }

            All_Stop_Button_Disable();
            for (int k = 0; k < 10; k++)
            {
                Thread.Sleep(200);
                if (SystemControl.GetStatusWin32Service("ssm_server_srv") == ServiceControllerStatus.Stopped && SystemControl.GetStatusWin32Service("SSM MediaServerService") == ServiceControllerStatus.Stopped)
                    break;
            }
            String strDate = m_comboBoxSelectDate.SelectedItem.ToString();
            // Removing the space, dashes and colons turns the displayed "yyyy-MM-dd HH:mm:ss" back
            // into the 14-digit folder name.
            strDate = strDate.Replace(" ", "").Replace("-", "").Replace(":", "");
            String strParam = "/RestoreSSM " + "#" + m_strBackupDirectory + "\\" + strDate;
            Execute(strParam);
        }
    }
}
