/*
 * Edits two port numbers, a plain port and an SSL port, that start from the values
 * CommUtil.GetRegValue returns for "Mgmt\\SMPort" and "Mgmt\\SMSSLPort". Key-press handlers let
 * only digits and backspace through, and the text-change handlers put back the stored value when
 * the field is "0" or above 65535. Apply calls the callback the caller registered, and GetValue
 * hands both ports back joined by "#". When the form is shown, the inputs and OK/Apply are
 * disabled if the service is running or starting.
 */
using RENSATO.SSM.Libraries.DataStructure;
using System;
using System.Drawing;
using System.ServiceProcess;
using System.Windows.Forms;

namespace ServiceClass.SSM.SystemManager
{
    public partial class SystemManagerSetupForm : Form
    {
        /// <summary>
        /// Set through RegCallbackFunc and null until then, in which case Callback does nothing.
        /// </summary>
        private Callback_Apply D_CallbackFunc;
        /// <summary>
        /// Callback ignores the returned bool.
        /// </summary>
        public delegate bool Callback_Apply();

        public SystemManagerSetupForm()
        {
            InitializeComponent();
            
            // Must follow InitializeComponent because it writes into the text boxes, and each Text
            // assignment raises that box's TextChanged handler.
            InitUI();

            // Replaces the designer texts with localized ones and realigns the text boxes to the
            // translated label width.
            SetLanguage(LANGUAGE_TYPE.LNG_LAST);
        }

        public void RegCallbackFunc(Callback_Apply func)
        {
            D_CallbackFunc = func;
        }

        private void Callback()
        {
            if (D_CallbackFunc != null)
                D_CallbackFunc();
        }

        private void txtBoxSystemManagerPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 0x08 is backspace. Any other non-digit key is discarded by marking it handled.
            if (char.IsDigit(e.KeyChar) || e.KeyChar == 0x08)
                return;

            e.Handled = true;
        }

        public void InitUI()
        {
            string strPortTemp = "";

            RENSATO.SSM.Libraries.DataStructure.CommUtil.GetRegValue("Mgmt\\SMPort", ref strPortTemp);

            // "No Value" is treated as a missing setting and shown as an empty box.
            if (strPortTemp.Equals("No Value"))
            {
                strPortTemp = "";
            }

            m_txtBoxSystemManagerSetupPort.Text = strPortTemp;

            RENSATO.SSM.Libraries.DataStructure.CommUtil.GetRegValue("Mgmt\\SMSSLPort", ref strPortTemp);
            if (strPortTemp.Equals("No Value"))
            {
                strPortTemp = "";
                // During construction no callback is registered yet, so this only has an effect
                // when InitUI runs again later while a callback is registered.
                Callback();
            }

            m_txtBoxSSLPort.Text = strPortTemp;
        }

        private void txtBoxSystemManagerPort_TextChanged(object sender, EventArgs e)
        {
            String strPortTemp = "";
            RENSATO.SSM.Libraries.DataStructure.CommUtil.GetRegValue("Mgmt\\SMPort", ref strPortTemp);

            if (strPortTemp.Equals("No Value"))
            {
                strPortTemp = "";
            }

            // An empty field is accepted so the user can clear the box while typing.
            if (m_txtBoxSystemManagerSetupPort.Text.Equals(""))
            {
                return;
            }

            // Only the exact text "0" is reverted. A value such as "0123" passes.
            if (m_txtBoxSystemManagerSetupPort.Text.Equals("0"))
            {
                m_txtBoxSystemManagerSetupPort.Text = strPortTemp;
                return;
            }

            int nPort;

            // For example, "70000" parses above 65535 and is reset to the stored value, such as
            // "8080". A digit string too long for int fails TryParse and is left unchanged.
            // Resetting Text raises this handler again, and a valid stored value then passes.
            if (int.TryParse(m_txtBoxSystemManagerSetupPort.Text, out nPort) && nPort > 65535)
            {
                m_txtBoxSystemManagerSetupPort.Text = strPortTemp;
                return;
            }


        }

        public void SetLanguage(LANGUAGE_TYPE Lng)
        {
            SystemManagerFormLanguage.SetLanguage(Lng);
            string strFont = "Tahoma";
            strFont = RENSATO.SSM.Libraries.DataStructure.CommUtil.GetDefaultFont();
            this.Font = new Font(strFont, 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));

            m_lblPort.Text = SystemManagerFormLanguage.m_strPort;
            m_lblSSLPort.Text = SystemManagerFormLanguage.m_strPort;
            m_lblSystemManager.Text = SystemManagerFormLanguage.m_strSystemManager;
            // Places the box 10 px right of the Port label, so a longer translated label does not
            // overlap it. The other controls then line up with this box.
            m_txtBoxSystemManagerSetupPort.Location = new Point(m_lblPort.Location.X + m_lblPort.Width + 10, m_txtBoxSystemManagerSetupPort.Location.Y);
            m_lblSystemManager.Location = new Point(m_txtBoxSystemManagerSetupPort.Location.X, m_lblSystemManager.Location.Y);

            m_txtBoxSSLPort.Location = new Point(m_txtBoxSystemManagerSetupPort.Location.X, m_txtBoxSSLPort.Location.Y);

            m_btnOK.Text = SystemManagerFormLanguage.m_strOK;
            m_btnCancel.Text = SystemManagerFormLanguage.m_strCancel;
            m_btnApply.Text = SystemManagerFormLanguage.m_strApply;
        }

        public string GetValue()
        {
            // The result has the form "port#sslport", for example "8080#8443". Either side may be
            // empty.
            return m_txtBoxSystemManagerSetupPort.Text + "#" + m_txtBoxSSLPort.Text;
        }

        public void ChangeEnable(bool value)
        {
            if (m_txtBoxSystemManagerSetupPort.Enabled != value)
                m_txtBoxSystemManagerSetupPort.Enabled = value;

            if (m_txtBoxSSLPort.Enabled != value)
                m_txtBoxSSLPort.Enabled = value;

            // The buttons are set on every call, unlike the text boxes, which are only written
            // when their state changes.
            m_btnApply.Enabled = value;
            m_btnOK.Enabled = value;
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // The callback is detached while the form reloads its values, so a missing SSL port
            // cannot fire the apply callback during Cancel. The finally block restores it even if
            // InitUI throws.
            Callback_Apply savedCallback = D_CallbackFunc;
            D_CallbackFunc = null;
            try
            {
                InitUI();
            }
            finally
            {
                D_CallbackFunc = savedCallback;
            }

            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void m_btnApply_Click(object sender, EventArgs e)
        {
            // Only Apply runs the callback. OK just closes with DialogResult.OK, leaving the
            // caller to act on it.
            Callback();
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void SystemManagerSetupForm_Shown(object sender, EventArgs e)
        {
            // The service status is queried once for each comparison.
            if ((SystemControl.GetStatusWin32Service(ServiceClass.SSM.SystemManager.SytemManagerService.m_strSystemManager) == ServiceControllerStatus.Running) ||
            (SystemControl.GetStatusWin32Service(ServiceClass.SSM.SystemManager.SytemManagerService.m_strSystemManager) == ServiceControllerStatus.StartPending))
            {
                ChangeEnable(false);
            }

            else
            {
                ChangeEnable(true);
            }

        }

        private void TxtBoxSSLPort_Keypress(object sender, KeyPressEventArgs e)
        {
            if (char.IsDigit(e.KeyChar) || e.KeyChar == 0x08)
                return;

            e.Handled = true;
        }

        /// <summary>
        /// Follows the same rules as the System Manager port handler, but against the SSL registry
        /// value and text box.
        /// </summary>
        private void TxtBoxSSLPoprt_TextChanged(object sender, EventArgs e)
        {
            String strPortTemp = "";
            RENSATO.SSM.Libraries.DataStructure.CommUtil.GetRegValue("Mgmt\\SMSSLPort", ref strPortTemp);

            if (strPortTemp.Equals("No Value"))
            {
                strPortTemp = "";
            }

            if (m_txtBoxSSLPort.Text.Equals(""))
            {
                return;
            }

            if (m_txtBoxSSLPort.Text.Equals("0"))
            {
                m_txtBoxSSLPort.Text = strPortTemp;
                return;
            }

            int nPort;

            if (int.TryParse(m_txtBoxSSLPort.Text, out nPort) && nPort > 65535)
            {
                m_txtBoxSSLPort.Text = strPortTemp;
                return;
            }


        }
    }
}
