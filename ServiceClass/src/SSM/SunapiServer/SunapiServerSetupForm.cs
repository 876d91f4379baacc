/*
 * Edits two port numbers, a plain port and an SSL port, loaded from the registry values
 * Mgmt\SMPort and Mgmt\SMSSLPort and returned by GetValue as one "#"-joined string. Key handlers
 * let through only digits and backspace. Text handlers put back the stored registry value when a
 * box holds "0" or a number above 65535. Apply runs a callback that the owner sets through
 * RegCallbackFunc, while Cancel reloads the registry values with that callback detached and then
 * closes. When the form is shown, editing is turned off while the named Windows service is running
 * or start-pending.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using RENSATO.SSM.Libraries.DataStructure;
using ServiceClass.SSM.SystemManager;
using System.ServiceProcess;

namespace ServiceClass.SSM.SunapiServer
{
    /// <summary>
    /// Summary description for SunapiServerSetupForm.
    /// </summary>
    public partial class SunapiServerSetupForm : Form
    {
        /// <summary>
        /// Callback discards the bool this delegate returns.
        /// </summary>
        public delegate bool Callback_Apply();
        private Callback_Apply D_CallbackFunc = null;
        public SunapiServerSetupForm()
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            InitUI();
            // SetLanguage moves the text boxes based on the label widths, so it must run after
            // InitializeComponent has created the controls.
            SetLanguage(LANGUAGE_TYPE.LNG_LAST);
        }

        /// <summary>
        /// Callback 함수 담는 함수
        /// </summary>
        /// <param name="func"></param>
        public void RegCallbackFunc(Callback_Apply func)
        {
            D_CallbackFunc = func;
        }

        /// <summary>
        /// Callback
        /// </summary>
        void Callback()
        {
            // With no callback registered, Apply and InitUI's missing-value path do nothing.
            if (D_CallbackFunc != null)
            {
                D_CallbackFunc();
            }
        }

        private void txtBoxSunapiServerPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character code 8 is backspace, so deleting still works. Pasted text skips this
            // filter, and TextChanged checks only for "0" and values above 65535.
            if (!(Char.IsDigit(e.KeyChar)) && e.KeyChar != 8)
            {
                e.Handled = true;
            }
        }

        public void InitUI()
        {
            string strMgmtSMPort = "";

            CommUtil.GetRegValue("Mgmt\\SMPort", ref strMgmtSMPort);

            if (strMgmtSMPort.Equals("No Value"))
            {
                // The "No Value" result for a missing registry value is shown as an empty box.
                strMgmtSMPort = "";
            }

            this.m_txtBoxSunapiServerSetupPort.Text = strMgmtSMPort;

            
            string strMgmtSMSSLPort = "";

            CommUtil.GetRegValue("Mgmt\\SMSSLPort", ref strMgmtSMSSLPort);

            if (strMgmtSMSSLPort.Equals("No Value"))
            {
                strMgmtSMSSLPort = "";

                // From the constructor this does nothing, because no callback is registered yet.
                // It only reaches the callback when InitUI runs again while a callback is registered.
                this.Callback();
            }

            this.m_txtBoxSSLPort.Text = strMgmtSMSSLPort;
        }

        private void txtBoxSunapiServerPort_TextChanged(object sender, EventArgs e)
        {
            string strPortDefault = null;
            // The fallback is read from the registry on every change, so it reflects the currently
            // stored value, not what the box held when the form opened.
            CommUtil.GetRegValue("Mgmt\\SMPort", ref strPortDefault);

            if (strPortDefault == "No Value")
            {
                strPortDefault = "";
            }

            // An empty box is left alone so the user can clear it and type a new port.
            if (m_txtBoxSunapiServerSetupPort.Text.Equals(""))
            {
                return;
            }

            // Only the exact text "0" matches here. For example, "0" becomes a stored "8080",
            // while "00" parses to 0 and stays.
            if (m_txtBoxSunapiServerSetupPort.Text.Equals("0"))
            {
                this.m_txtBoxSunapiServerSetupPort.Text = strPortDefault;
                return;
            }

            int intValue = 0;
            // "70000" parses above 65535 and is reverted. Text too long for an int, such as
            // "99999999999", fails TryParse and is kept.
            if ((int.TryParse(m_txtBoxSunapiServerSetupPort.Text, out intValue) == true) && (intValue > 65535))
            {
                // Assigning Text can raise TextChanged again, and the stored value then goes
                // through these same checks.
                this.m_txtBoxSunapiServerSetupPort.Text = strPortDefault;
                return;
            }
        }

        public void SetLanguage(LANGUAGE_TYPE Lng)
        {
            SunapiServerFormLanguage.SetLanguage(Lng);
            string font = CommUtil.GetDefaultFont();
            System.Drawing.Font newFonts = new System.Drawing.Font(font, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Font = newFonts;

            m_lblPort.Text = SunapiServerFormLanguage.m_strPort;
            m_lblSSLPort.Text = SunapiServerFormLanguage.m_strPort;
            m_lblSunapiServer.Text = SunapiServerFormLanguage.m_strSunapiServer;

            // The box sits 10 pixels right of the translated label. For example, a label at X 12
            // with width 30 puts the box at X 52, and the header and SSL box line up on that X.
            m_txtBoxSunapiServerSetupPort.Location = new System.Drawing.Point(m_lblPort.Location.X + m_lblPort.Width + 10, m_txtBoxSunapiServerSetupPort.Location.Y);
            m_lblSunapiServer.Location = new System.Drawing.Point(m_txtBoxSunapiServerSetupPort.Location.X, m_lblSunapiServer.Location.Y);
            m_txtBoxSSLPort.Location = new System.Drawing.Point(m_txtBoxSunapiServerSetupPort.Location.X, m_txtBoxSSLPort.Location.Y);


            m_btnOK.Text = SunapiServerFormLanguage.m_strOK;
            m_btnCancel.Text = SunapiServerFormLanguage.m_strCancel;
            m_btnApply.Text = SunapiServerFormLanguage.m_strApply;
        }

        public string GetValue()
        {
            // Ports "80" and "443" give "#80#443", and two empty boxes give "##".
            string strResult = "#" + this.m_txtBoxSunapiServerSetupPort.Text + "#" + m_txtBoxSSLPort.Text;
            return strResult;
        }

        public void ChangeEnable(bool value)
        {
            if(m_txtBoxSunapiServerSetupPort.Enabled != value)
            {
                this.m_txtBoxSunapiServerSetupPort.Enabled = value;
            }
            if(m_txtBoxSSLPort.Enabled != value)
            {
                this.m_txtBoxSSLPort.Enabled = value;
            }
            // The buttons are set without the change check that the text boxes use.
            this.m_btnApply.Enabled = value;
            this.m_btnOK.Enabled = value;

        }


        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // Detaching the callback stops the reload from calling back when the SSL value is
            // missing. The finally block restores the callback even if InitUI throws.
            Callback_Apply savedCallback = D_CallbackFunc;
            D_CallbackFunc = null;
            try
            {
                this.InitUI();
            }
            finally
            {
                D_CallbackFunc = savedCallback;
            }
            // Cancel throws away edits by reloading the registry values into the boxes before
            // closing.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void m_btnApply_Click(object sender, EventArgs e)
        {
            this.Callback();
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // Unlike Apply, OK only sets the result and closes, without running the callback.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void SystemManagerSetupForm_Shown(object sender, EventArgs e)
        {
            // The status is queried twice. Running or StartPending turns editing off, and any
            // other status turns it on.
            if ((SystemControl.GetStatusWin32Service(SytemManagerService.m_strSystemManager) == ServiceControllerStatus.Running) || (SystemControl.GetStatusWin32Service(SytemManagerService.m_strSystemManager) == ServiceControllerStatus.StartPending))
            {
                this.ChangeEnable(false);
            }
            else
            {
                this.ChangeEnable(true);
            }
        }

        private void TxtBoxSSLPort_Keypress(object sender, KeyPressEventArgs e)
        {
            if (!(Char.IsDigit(e.KeyChar)) && e.KeyChar != 8)
            {
                e.Handled = true;
            }
        }

        private void TxtBoxSSLPoprt_TextChanged(object sender, EventArgs e)
        {
            string strPortDefault = null;
            // The SSL box uses the same rules as the plain port box, but against the
            // Mgmt\SMSSLPort registry value.
            CommUtil.GetRegValue("Mgmt\\SMSSLPort", ref strPortDefault);

            if (strPortDefault == "No Value")
            {
                strPortDefault = "";
            }

            if (m_txtBoxSSLPort.Text.Equals(""))
            {
                return;
            }

            if (m_txtBoxSSLPort.Text.Equals("0"))
            {
                this.m_txtBoxSSLPort.Text = strPortDefault;
                return;
            }

            int intValue = 0;
            if ((int.TryParse(m_txtBoxSSLPort.Text, out intValue) == true) && (intValue > 65535))
            {
                this.m_txtBoxSSLPort.Text = strPortDefault;
                return;
            }
        }
    }
}
