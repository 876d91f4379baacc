/*
 * Checks the ServiceManager program's Network Settings page against stored settings. The first
 * test writes gateway ports into the fixture's config.ini and reads them back from the view's
 * fields. The second cancels an edit and checks that a later Apply sends only an unrelated change.
 * The third deletes the System Manager port from the registry and checks that the view shows
 * empty. Each test restores the file or registry value it changed in finally.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using PostReviewBoard1;
using RENSATO.SSM.ServiceManager.Views.NetworkSetting;
using Xunit;
using SM = RENSATO.SSM.ServiceManager.ServiceManager;

namespace SSM.Tests.ServiceManagerProgram
{
    /// <summary>
    /// The Network Settings page of the ServiceManager program shows what the services' settings
    /// hold: the Media Gateway view reads the gateway's own section ([MEDIASERVER] of the config.ini
    /// in the gateway's install folder, registry MediaServer\Path).
    /// </summary>
    public class NetworkSettingsViewTests : IClassFixture<ServiceManagerFixture>
    {
        private readonly ServiceManagerFixture m_fx;

        public NetworkSettingsViewTests(ServiceManagerFixture fx)
        {
            m_fx = fx;
        }

        [Fact]
        public void MediaGatewayViewShowsTheGatewaysOwnSettings()
        {
            // The keys are appended to the fixture's existing config.ini, and the earlier text is
            // kept so finally can put it back.
            string ini = Path.Combine(m_fx.Dir, "config.ini");
            string before = File.ReadAllText(ini);
            File.WriteAllText(ini, before + "MGPort=4610\nSSLPort=4612\nHttpPort=4614\nRtspPort=4620\nMulticastPort=1100\n" +
                "MulticastStart=239.1.1.1\nMulticastEnd=239.1.1.9\n");
            SM sm = new SM();
            try
            {
                sm.Show();
                // Pumps window messages for up to 5000, stopping early if the form is hidden.
                UI.Pump(() => !sm.Visible, 5000);
                UI.Field<ToolStripMenuItem>(sm, "viewPrToolStripMenuItem").PerformClick();
                UI.Field<TabControl>(sm, "m_tabControl").SelectedIndex = 1;
                NetworkSetting page = UI.Field<Panel>(sm, "m_panelNetworkSettingForm").Controls.OfType<NetworkSetting>().Single();
                MediaGatewaySetupView mg = page.Controls.OfType<MediaGatewaySetupView>().Single();

                // The field names are listed in the same order as the expected values that follow.
                string[] shown = new[] { "m_txtBoxMediaGatewayPort", "m_txtBoxSSLPort", "m_txtBoxHttpPort", "m_txtBoxRTSPPort", "m_txtBoxMulticastPort" }
                    .Select(f => UI.Field<TextBox>(mg, f).Text).ToArray();
                Assert.Equal(new[] { "4610", "4612", "4614", "4620", "1100" }, shown);
                Assert.Equal("239.1.1.1", UI.Field<Control>(mg, "m_ipTextBoxMulticastStart").Text);
            }
            finally
            {
                // The exit item is clicked only while the form still exists; the config file is
                // restored in any case.
                if (!sm.IsDisposed)
                    UI.Field<ToolStripMenuItem>(sm, "exitToolStripMenuItem").PerformClick();
                File.WriteAllText(ini, before);
            }
        }

        [Fact]
        public void CancelledEditIsShownNoMoreAndALaterApplySendsItNot()
        {
            SM sm = ServiceManagerProgramTests.Open();
            try
            {
                UI.Field<TabControl>(sm, "m_tabControl").SelectedIndex = 1;
                NetworkSetting page = UI.Field<Panel>(sm, "m_panelNetworkSettingForm").Controls.OfType<NetworkSetting>().Single();
                TextBox port = UI.Field<TextBox>(page.Controls.OfType<MediaGatewaySetupView>().Single(), "m_txtBoxMediaGatewayPort");
                // 4510 is the port stored before the edit; after the cancel the view must show it
                // again.
                Assert.Equal("4510", port.Text);
                // The key press goes through the view's own handler before the text is set, as
                // typing would.
                UI.Call(port, "OnKeyPress", new KeyPressEventArgs('0'));
                port.Text = "4850";
                UI.Field<Button>(sm, "m_btnCancel").PerformClick();

                // reopened, the view shows the stored port again
                UI.Field<ToolStripMenuItem>(sm, "viewPrToolStripMenuItem").PerformClick();
                Assert.Equal("4510", port.Text);

                // an unrelated change (the start type) goes out alone
                int mark = m_fx.Mark();
                UI.Field<CheckBox>(sm, "m_chkBoxWatchServiceStartType").Checked = true;
                UI.Field<Button>(sm, "m_btnApply").PerformClick();
                Assert.True(UI.Pump(() => m_fx.Output().Skip(mark).Any(l => l.Contains(@"SSM Watch Services Manager\Start = 2")), 8000));
                // Extra pumping lets any late command arrive before the received list is checked.
                UI.Pump(() => false, 500);
                // Exactly one command must arrive after the mark, with nothing carried over from
                // the cancelled port edit.
                Assert.Equal(new[] { "/service:auto_dalbeRex" }, m_fx.Received(mark));
            }
            finally { ServiceManagerProgramTests.Exit(sm); }
        }

        [Fact]
        public void SystemManagerPortWithNoneStoredGoesBackToEmpty()
        {
            // a machine without the System Manager's port: the view reads "No Value" for it
            const string MGMT = @"SOFTWARE\Fensafen\Velnelor\TSM-2100\Mgmt";
            // The value is removed before the program opens, so the view reads it as missing.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(MGMT, true))
                key.DeleteValue("SMPort");
            SM sm = ServiceManagerProgramTests.Open();
            try
            {
                UI.Field<TabControl>(sm, "m_tabControl").SelectedIndex = 1;
                TextBox port = UI.Field<TextBox>(UI.Field<Panel>(sm, "m_panelNetworkSettingForm").Controls.OfType<NetworkSetting>().Single()
                    .Controls.OfType<SystemManagerSetupView>().Single(), "m_txtBoxSystemManagerPort");
                Assert.Equal("", port.Text);
                port.Text = "0";   // port 0 is put back to the stored one, here none
                Assert.Equal("", port.Text);
            }
            finally
            {
                ServiceManagerProgramTests.Exit(sm);
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(MGMT, true))
                    key.SetValue("SMPort", "9999");
            }
        }
    }
}
