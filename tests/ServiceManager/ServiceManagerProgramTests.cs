using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PostReviewBoard1;
using RENSATO.SSM.ServiceManager.Views.NetworkSetting;
using ServiceClass.SSM.SunapiServer;
using ServiceClass.SSM.SystemManager;
using Xunit;
using SM = RENSATO.SSM.ServiceManager.ServiceManager;

namespace SSM.Tests.ServiceManagerProgram
{
    /// <summary>
    /// The ServiceManager tray program driven in-process (its forms, as Program.Main joins them),
    /// with the executor stand-in on 127.0.0.1:7997 reporting the commands it received.
    /// </summary>
    public class ServiceManagerProgramTests : IClassFixture<ServiceManagerFixture>
    {
        /// <summary>
        /// Shared by every test in the class; Mark returns a cursor, and Received and Output return
        /// what came in after that cursor.
        /// </summary>
        private readonly ServiceManagerFixture m_fx;

        public ServiceManagerProgramTests(ServiceManagerFixture fx)
        {
            m_fx = fx;
        }

        /// <summary>Starts the program as Main does, then opens the window from the tray menu.</summary>
        internal static SM Open()
        {
            SM sm = new SM();
            sm.Show();
            // A new form hides itself into the tray when shown, so the first wait is for Visible
            // to become false.
            Assert.True(UI.Pump(() => !sm.Visible, 5000), "the program starts in the tray");
            // Only the tray menu item makes the window visible again.
            UI.Field<ToolStripMenuItem>(sm, "viewPrToolStripMenuItem").PerformClick();
            DataGridView grid = Grid(sm);
            // Rows.Count > 0 keeps the wait going while the grid is still empty; after that, every
            // state cell (column 1) must have left "Initializing" within 8 s.
            Assert.True(UI.Pump(() => grid.Rows.Count > 0 && grid.Rows.Cast<DataGridViewRow>().All(r => (string)r.Cells[1].Value != "Initializing"), 8000),
                "the service list gets its states");
            return sm;
        }

        internal static void Exit(SM sm)
        {
            // The tray test clicks Exit inside its own try block, so the finally block must skip a
            // form that is already disposed.
            if (!sm.IsDisposed)
                UI.Field<ToolStripMenuItem>(sm, "exitToolStripMenuItem").PerformClick();
        }

        /// <summary>
        /// The grid columns are 0 for the service name, 1 for the state and 2 for the action text,
        /// as the first test asserts.
        /// </summary>
        private static DataGridView Grid(SM sm) => UI.Field<DataGridView>(sm, "m_dataGridViewServiceStatus");

        private static string[] Column(SM sm, int col) => Grid(sm).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[col].Value).ToArray();

        /// <summary>
        /// Matches whole received commands, not substrings, because Received yields a sequence of
        /// command strings.
        /// </summary>
        private bool WaitFor(int mark, string cmd) => UI.Pump(() => m_fx.Received(mark).Contains(cmd), 8000);

        /// <summary>Waits for a line of the executor's own report (what it did with a command).</summary>
        private bool WaitForLine(int mark, string text) => UI.Pump(() => m_fx.Output().Skip(mark).Any(l => l.Contains(text)), 8000);

        [Fact]
        public void WindowOpensOnServiceStatusListingTheServicesWithTheirState()
        {
            SM sm = Open();
            try
            {
                Assert.True(sm.Visible);
                Assert.Equal(0, UI.Field<TabControl>(sm, "m_tabControl").SelectedIndex);
                Assert.Equal(new[] { "SystemManager", "MediaServer", "EventGateway", "Sunapi Server" }, Column(sm, 0));
                // Every service starts out Stopped; tests that start one stop it again so that
                // this assertion still holds when tests run in another order.
                Assert.Equal(new[] { "Stopped", "Stopped", "Stopped", "Stopped" }, Column(sm, 1));
                Assert.Equal(new[] { "Start Services", "Start Services", "Start Services", "Start Services" }, Column(sm, 2));
            }
            finally { Exit(sm); }
        }

        [Fact]
        public void StartAndStopOfOneServiceSendItsCommandAndTheListFollows()
        {
            SM sm = Open();
            try
            {
                DataGridView grid = Grid(sm);
                int mark = m_fx.Mark();
                // Cell (2, 1) is the action cell of MediaServer. OnCellClick is called directly
                // because no real mouse is involved.
                UI.Call(grid, "OnCellClick", new DataGridViewCellEventArgs(2, 1));
                Assert.True(WaitFor(mark, "/StartService #SSM MediaServerService"));
                Assert.True(UI.Pump(() => Column(sm, 1)[1] == "Running" && Column(sm, 2)[1] == "Stop Services", 8000));

                mark = m_fx.Mark();
                // The same cell now reads "Stop Services", so a second click on it toggles the
                // service off.
                UI.Call(grid, "OnCellClick", new DataGridViewCellEventArgs(2, 1));
                Assert.True(WaitFor(mark, "/StopService #SSM MediaServerService"));
                Assert.True(UI.Pump(() => Column(sm, 1)[1] == "Stopped", 8000));
                // a click on the name column controls nothing
                mark = m_fx.Mark();
                UI.Call(grid, "OnCellClick", new DataGridViewCellEventArgs(0, 1));
                // A condition that is never true simply spins the message loop for 500 ms, which
                // gives a stray command time to arrive before the assertion that none did.
                UI.Pump(() => false, 500);
                Assert.Empty(m_fx.Received(mark));
            }
            finally { Exit(sm); }
        }

        [Fact]
        public void NetworkChangeRestartsTheRunningServiceOfItsRowWhenAHiddenServiceComesFirst()
        {
            SM sm = Open();
            try
            {
                // a service kept out of the list (019 CommonService.SetOption(false, ...)) ahead of the shown ones
                Type common = typeof(ServiceClass.BaseServiceClass).Assembly.GetType("ServiceClass.CommonApp.CommonService");
                object hidden = Activator.CreateInstance(common, "Hidden", "Hidden", "Hidden.exe", "");
                common.GetMethod("SetOption").Invoke(hidden, new object[] { false, 0 });
                // After the insert, the list is [Hidden, SystemManager, MediaServer, …] while grid
                // row 1 still shows MediaServer. List index 1 and grid row 1 therefore no longer
                // name the same service, and the commands below must still name
                // MediaServerService.
                UI.Field<System.Collections.Generic.List<ServiceClass.BaseServiceClass>>(sm, "m_lstService").Insert(0, (ServiceClass.BaseServiceClass)hidden);
                DataGridView grid = Grid(sm);
                UI.Call(grid, "OnCellClick", new DataGridViewCellEventArgs(2, 1));
                Assert.True(UI.Pump(() => Column(sm, 1)[1] == "Running", 8000));

                // what Apply of an edited Media Gateway view calls
                int mark = m_fx.Mark();
                // The media service is running, so a settings change must send a stop followed by
                // a start for it.
                UI.Call(sm, "ChangeSetting", ServiceClass.SERVICE_TYPE.Media);
                Assert.True(WaitFor(mark, "/StopService #SSM MediaServerService"));
                Assert.True(WaitFor(mark, "/StartService #SSM MediaServerService"));

                Assert.True(UI.Pump(() => Column(sm, 1)[1] == "Running", 8000));
                UI.Call(grid, "OnCellClick", new DataGridViewCellEventArgs(2, 1));
                // Stops the service again so that later tests find every service Stopped.
                Assert.True(UI.Pump(() => Column(sm, 1)[1] == "Stopped", 8000));
            }
            finally { Exit(sm); }
        }

        [Fact]
        public void NetworkSettingsShowsTheSetupViewsAndApplySendsTheEditedOnes()
        {
            SM sm = Open();
            try
            {
                // Tab index 1 holds the network settings page.
                UI.Field<TabControl>(sm, "m_tabControl").SelectedIndex = 1;
                NetworkSetting page = UI.Field<Panel>(sm, "m_panelNetworkSettingForm").Controls.OfType<NetworkSetting>().Single();
                Assert.True(page.Visible);
                // The child controls are compared in order: NIC, System Manager, Media Gateway,
                // Sunapi Server.
                Assert.Equal(new[] { typeof(NICSetupView1), typeof(SystemManagerSetupView), typeof(MediaGatewaySetupView), typeof(SunapiServerSetupView) },
                    page.Controls.Cast<Control>().Select(c => c.GetType()).ToArray());

                // typing a port into the System Manager view marks a change
                SystemManagerSetupView smView = page.Controls.OfType<SystemManagerSetupView>().Single();
                TextBox port = UI.Field<TextBox>(smView, "m_txtBoxSystemManagerPort");
                Button apply = UI.Field<Button>(sm, "m_btnApply");
                Assert.False(apply.Enabled);
                // A key press comes first, as real typing would, and only then is the text set;
                // Apply is off before the edit and on after it.
                UI.Call(port, "OnKeyPress", new KeyPressEventArgs('0'));
                port.Text = "4510";
                Assert.True(apply.Enabled);

                // the Media Gateway view already uses 4510: nothing goes out, the edit stays pending
                int mark = m_fx.Mark();
                // The port conflict shows a message box, and UI.Answer clicks its OK button for
                // the duration of the using scope.
                using (UI.Answer("OK"))
                    apply.PerformClick();
                UI.Pump(() => false, 500);
                Assert.Empty(m_fx.Received(mark));
                Assert.True(apply.Enabled);

                port.Text = "9998";
                apply.PerformClick();
                // The command name is matched exactly as the program sends it; the new port 9998
                // is the first #-separated field.
                Assert.True(WaitFor(mark, "/ChnageSystemManagerIPPort #9998#9991"));
                // The executor's own output confirms that it stored the new port, not only that it
                // received the command.
                Assert.True(WaitForLine(mark, @"Mgmt\SMPort = 9998"));
                // only the edited view went out, and Apply is off again
                Assert.DoesNotContain(m_fx.Received(mark), c => c.StartsWith("/ChangeMediagatewayIPPort") || c.StartsWith("/ChnageSunapiServerIP"));
                Assert.False(apply.Enabled);

                // back to 9999 the same way (the executor keeps the port in the registry)
                mark = m_fx.Mark();
                // Restores port 9999 because the executor keeps the value across tests and
                // launches.
                UI.Call(port, "OnKeyPress", new KeyPressEventArgs('9'));
                port.Text = "9999";
                apply.PerformClick();
                Assert.True(WaitForLine(mark, @"Mgmt\SMPort = 9999"));
            }
            finally { Exit(sm); }
        }

        [Fact]
        public void AppliedSunapiPortIsShownAgainAfterReopening()
        {
            // A function rather than a field, because each opened window has its own controls and
            // the lookup has to run again for the second instance.
            Func<SM, TextBox> port = sm => UI.Field<TextBox>(UI.Field<Panel>(sm, "m_panelNetworkSettingForm").Controls.OfType<NetworkSetting>().Single()
                .Controls.OfType<SunapiServerSetupView>().Single(), "m_txtBoxSunapiServerPort");
            SM first = Open();
            try
            {
                UI.Field<TabControl>(first, "m_tabControl").SelectedIndex = 1;
                UI.Call(port(first), "OnKeyPress", new KeyPressEventArgs('7'));
                port(first).Text = "8877";
                int mark = m_fx.Mark();
                UI.Field<Button>(first, "m_btnApply").PerformClick();
                // Empty #-separated fields stand for the values that were not edited; only the
                // HTTP port 8877 changed.
                Assert.True(WaitFor(mark, "/ChnageSunapiServerIP ##8877#8889#1##"));
                Assert.True(WaitForLine(mark, "[SUNAPI_SERVER] HTTP_PORT = 8877"));
            }
            finally { Exit(first); }

            // the program started again reads what the executor wrote for the Sunapi Server
            SM again = Open();
            // A new instance builds its views from what the executor stored, so the edited port
            // survives the restart.
            try { Assert.Equal("8877", port(again).Text); }
            finally { Exit(again); }
        }

        [Fact]
        public void LanguageChangeRelabelsAndApplySendsTheLanguage()
        {
            SM sm = Open();
            try
            {
                ComboBox combo = UI.Field<ComboBox>(sm, "m_comboBoxSelectLanguage");
                Assert.Equal(new object[] { "English", "한국어" }, combo.Items.Cast<object>().ToArray());
                Assert.Equal(0, combo.SelectedIndex);

                // Choosing an item relabels the forms immediately, before Apply. The grid's state
                // text changes asynchronously, so that check waits.
                combo.SelectedIndex = 1;
                Assert.Equal("서비스 상태", UI.Field<TabPage>(sm, "tabPage_ServiceStatus").Text);
                Assert.True(UI.Pump(() => Column(sm, 1)[0] == "중지됨", 8000));
                Assert.Equal("네트워크 카드", UI.Field<GroupBox>(UI.Field<Panel>(sm, "m_panelNetworkSettingForm").Controls.OfType<NetworkSetting>().Single()
                    .Controls.OfType<NICSetupView1>().Single(), "m_groupBoxSM").Text);

                int mark = m_fx.Mark();
                UI.Field<Button>(sm, "m_btnApply").PerformClick();
                // The language code sent is the combo index plus one: index 1 sends #2, and index
                // 0 is stored as 1 below.
                Assert.True(WaitFor(mark, "/ChangeLanguage #2"));

                combo.SelectedIndex = 0;
                Assert.Equal("Service Status", UI.Field<TabPage>(sm, "tabPage_ServiceStatus").Text);
                mark = m_fx.Mark();
                UI.Field<Button>(sm, "m_btnApply").PerformClick();
                // Leaves English (1) stored, which is what the older setup dialogs test expects.
                Assert.True(WaitForLine(mark, @"SSM Server\Language = 1"));
            }
            finally { Exit(sm); }
        }

        [Fact]
        public void ConfigRestoreStopsTheServicesAndSendsTheChosenBackup()
        {
            SM sm = Open();
            string backup = Path.Combine(m_fx.Dir, "SSMBackup");
            // A backup folder named yyyyMMddHHmmss; the combo shows 20240131235959 as "2024-01-31
            // 23:59:59".
            Directory.CreateDirectory(Path.Combine(backup, "20240131235959"));
            try
            {
                TabControl tabs = UI.Field<TabControl>(sm, "m_tabControl");
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(t => t.Text == "Config Restore");
                // A machine with one drive has no backup folder of its own (GetBackupDirectory).
                SM.m_strBackupDirectory = backup;
                // Rebuilds the date list from the directory that was just set.
                UI.Call(sm, "SelectDateComboInit");
                ComboBox dates = UI.Field<ComboBox>(sm, "m_comboBoxSelectDate");
                Assert.Equal(new object[] { "2024-01-31 23:59:59" }, dates.Items.Cast<object>().ToArray());
                dates.SelectedIndex = 0;

                int mark = m_fx.Mark();
                using (UI.Answer("Yes"))
                    UI.Field<Button>(sm, "button_restore").PerformClick();
                // On failure, the assertion message lists every command received.
                Assert.True(WaitFor(mark, "/RestoreSSM #" + backup + "\\20240131235959"), string.Join(" | ", m_fx.Received(mark)));
                // The restore stops all services before anything else is sent.
                Assert.Equal("/stop_dalbeRex", m_fx.Received(mark).First());

                // "No" leaves everything as it is
                mark = m_fx.Mark();
                using (UI.Answer("No"))
                    UI.Field<Button>(sm, "button_restore").PerformClick();
                UI.Pump(() => false, 500);
                Assert.Empty(m_fx.Received(mark));
            }
            finally { Exit(sm); }
        }

        [Fact]
        public void VersionTabShowsVersionHotfixAndModel()
        {
            SM sm = Open();
            try
            {
                // the hotfix is shown only when its part before "_" is the server version's
                Assert.Equal("Version   2.0.0_10 (Hotfix:3)\nModel   SSM-T", UI.Field<Label>(sm, "label_Version").Text);
                Assert.NotNull(UI.Field<PictureBox>(sm, "pictureBox1").Image);
            }
            finally { Exit(sm); }
        }

        [Fact]
        public void TrayMenuItemsStartStopAllAndExit()
        {
            SM sm = Open();
            try
            {
                ContextMenuStrip menu = UI.Field<ContextMenuStrip>(sm, "contextMenuStrip1");
                // The separator has no text, and `?? ""` turns a null into an empty entry.
                Assert.Equal(new[] { "Start Services", "Stop Services", "View the Service Status", "", "Exit" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text ?? "").ToArray());

                int mark = m_fx.Mark();
                UI.Field<ToolStripMenuItem>(sm, "StartService_toolStripMenuItem2").PerformClick();
                Assert.True(WaitFor(mark, "/start_dalbeRex"));
                // Row 0 (SystemManager) is left out of the Running check after starting
                // everything.
                Assert.True(UI.Pump(() => Column(sm, 1).Skip(1).All(s => s == "Running"), 8000));

                mark = m_fx.Mark();
                UI.Field<ToolStripMenuItem>(sm, "StopServices_toolStripMenuItem3").PerformClick();
                Assert.True(WaitFor(mark, "/stop_dalbeRex"));
                // After Stop, every row, row 0 included, must read Stopped.
                Assert.True(UI.Pump(() => Column(sm, 1).All(s => s == "Stopped"), 8000));

                UI.Field<ToolStripMenuItem>(sm, "exitToolStripMenuItem").PerformClick();
                // Exit disposes the form, so the Exit in the finally block does nothing.
                Assert.True(UI.Pump(() => sm.IsDisposed, 5000));
            }
            finally { Exit(sm); }
        }

        [Fact]
        public void OlderSetupDialogsShowTheStoredLanguage()
        {
            // the stored language is English (1)
            SM sm = Open();
            try
            {
                Assert.Equal("OK", UI.Field<Button>(UI.Field<SystemManagerSetupForm>(sm, "m_SystemManagerSetupForm"), "m_btnOK").Text);
                Assert.Equal("OK", UI.Field<Button>(UI.Field<SunapiServerSetupForm>(sm, "m_SunapiServerSetupForm"), "m_btnOK").Text);
            }
            finally { Exit(sm); }
        }

        [Fact]
        public void SignalOfASecondLaunchBringsTheWindowForward()
        {
            // The flag is process-wide and static, so its old value is saved and restored for the
            // other tests.
            bool check = Control.CheckForIllegalCrossThreadCalls;
            // as on Windows, a control touched from a thread other than its own throws
            Control.CheckForIllegalCrossThreadCalls = true;
            // Built directly instead of with Open, because the window has to stay hidden in the
            // tray until the signal arrives.
            SM sm = new SM();
            try
            {
                sm.Show();
                Assert.True(UI.Pump(() => !sm.Visible, 5000), "the program starts in the tray");
                // what a second launch does (Program.Main)
                using (EventWaitHandle signal = new EventWaitHandle(false, EventResetMode.ManualReset, "SST_8000_START_SERVICE_MANAGER_EE"))
                    signal.Set();
                // The signal is handled off the UI thread. With cross-thread checks on, the window
                // can only come forward if that handling is marshalled onto the form's thread.
                Assert.True(UI.Pump(() => sm.Visible, 5000), "the window comes forward");
            }
            finally
            {
                // Restored before Exit so that the exit runs under the setting the other tests
                // use.
                Control.CheckForIllegalCrossThreadCalls = check;
                Exit(sm);
            }
        }
    }
}
