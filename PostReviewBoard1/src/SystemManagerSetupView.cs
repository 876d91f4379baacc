/*
 * Shows and edits the system-management service's HTTP and SSL ports for a settings form. The
 * constructor builds the controls, loads both ports from the Mgmt\SMPort and Mgmt\SMSSLPort
 * registry values, and applies the KOREAN language setting. Each box falls back to its stored
 * registry value when it holds 0 or a number above 65535. Key presses and IP edits report through
 * the callback set by SMUpdateCallback. GetListPort returns the ports, and SetOption sends them
 * while briefly switching the shared model type.
 */
namespace PostReviewBoard1
{
    using RENSATO.SSM.Libraries.DataStructure;
    using ServiceClass;
    using ServiceClass.SSM.SystemManager;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Settings panel for the system-management service ports, loaded from the Mgmt\SMPort and
    /// Mgmt\SMSSLPort registry values.
    /// </summary>
    public class SystemManagerSetupView : UserControl
    {
        /// <summary>
        /// Receives SERVICE_TYPE.SystemManager on each reported edit.
        /// </summary>
        private D_DeleSMUpdate btnCallback;
        private IContainer components;
        private Label m_lblPort;
        private TextBox m_txtBoxSystemManagerPort;
        private Label m_lblSSLPort;
        private TextBox m_txtBoxSSLPort;
        private GroupBox m_groupBoxSystemManager;
        private Label m_lblIP;
        private IPTextBox.IPTextBox m_ipTextBox;
        private static string m_strIP = "server.ipaddress";
        private static string m_bUseIP = "server.ipaddress.use";

        public SystemManagerSetupView()
        {
            this.InitializeComponent();
            // Filling the boxes in InitUI raises the TextChanged handlers, which read the registry
            // again for their fallback.
            this.InitUI();
            this.SetLanguage(RENSATO.SSM.Libraries.DataStructure.LANGUAGE_TYPE.KOREAN);
        }

        private void IPBox_TextChanged(object sender, EventArgs e)
        {
            if (this.ParentForm != null)
            {
                // This call has no null check, so SMUpdateCallback must be set before this control
                // sits on a form.
                btnCallback(ServiceClass.SERVICE_TYPE.SystemManager);
            }
        }

        private void m_txtBoxPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace are accepted. The callback runs before the key reaches the
            // text.
            if (!char.IsDigit(e.KeyChar) && (e.KeyChar != '\b'))
            {
                e.Handled = true;
            }
            if (!e.Handled)
            {
                btnCallback(ServiceClass.SERVICE_TYPE.SystemManager);
            }
        }

        /// <summary>
        /// Stores the change handler, replacing any earlier one.
        /// </summary>
        public void SMUpdateCallback(D_DeleSMUpdate d)
        {
            this.btnCallback = d;
        }

        public void InitUI()
        {
            string strData = "";
            CommUtil.GetRegValue("Mgmt\\SMPort", ref strData);
            // A "No Value" result becomes an empty box, and empty text passes the TextChanged
            // checks untouched.
            if (strData.Equals("No Value"))
            {
                strData = "";
            }
            m_txtBoxSystemManagerPort.Text = strData;

            CommUtil.GetRegValue("Mgmt\\SMSSLPort", ref strData);
            if (strData.Equals("No Value"))
            {
                strData = "";
            }
            m_txtBoxSSLPort.Text = strData;
        }

        public void SetOption()
        {
            // The model type is SYSTEM_MANAGER only for this send and goes back to SSM_CLIENT
            // right after.
            CommUtil.SetModelType(MODEL_TYPE.SYSTEM_MANAGER);

            // Ports 8000 and 8443 give "/ChnageSystemManagerIPPort #8000#8443". Unlike the
            // device-API message, it carries no mode and no closing ##.
            SystemControl.SendMessageToServiceExecutor("/ChnageSystemManagerIPPort #" + m_txtBoxSystemManagerPort.Text + "#" + m_txtBoxSSLPort.Text);

            // Restores SSM_CLIENT after the send, so any code that runs between the two
            // SetModelType calls sees SYSTEM_MANAGER.
            CommUtil.SetModelType(MODEL_TYPE.SSM_CLIENT);
        }

        public List<int> GetListPort()
        {
            // Empty boxes, as left by a missing registry value, make int.Parse throw
            // FormatException.
            return new List<int> { int.Parse(m_txtBoxSystemManagerPort.Text), int.Parse(m_txtBoxSSLPort.Text) };
        }

        public void SetLanguage(LANGUAGE_TYPE Lng)
        {
            SystemManagerFormLanguage.SetLanguage(Lng);

            string FontName = "Tahoma";

            // Charset 0x81 matches the Korean language set at construction.
            Font = new Font(FontName, 9f, FontStyle.Regular, GraphicsUnit.Point, 0x81);

            // Label text must be set before the boxes move below, since their positions use the
            // AutoSize label widths.
            m_lblPort.Text = SystemManagerFormLanguage.m_strPort;
            m_lblSSLPort.Text = "SSL " + SystemManagerFormLanguage.m_strPort;
            // A label at X 10 with width 54 places the SSL box at 10 + 54 + 10 = 74.
            m_txtBoxSSLPort.Location = new Point(m_lblSSLPort.Location.X + m_lblSSLPort.Width + 10, m_txtBoxSSLPort.Location.Y);
            m_txtBoxSystemManagerPort.Location = new Point(m_lblPort.Location.X + m_lblPort.Width + 10, m_txtBoxSystemManagerPort.Location.Y);
        }

        /// <summary>
        /// "0" or a value above 65535 is put back to the stored registry port. That port is empty
        /// when the registry value is missing.
        /// </summary>
        private void txtBoxSystemManagerPort_TextChanged(object sender, EventArgs e)
        {
            string strData = null;
            CommUtil.GetRegValue("Mgmt\\SMPort", ref strData);
            if (strData.Equals("No Value"))
            {
                strData = "";
            }
            if (!m_txtBoxSystemManagerPort.Text.Equals(""))
            {
                if (m_txtBoxSystemManagerPort.Text.Equals("0"))
                {
                    // An empty fallback clears the box, and the re-raised TextChanged then sees
                    // empty text and stops. A stored 8000 ends the same way after one more pass.
                    m_txtBoxSystemManagerPort.Text = strData;
                }
                else
                {
                    int num = 0;
                    // Typing 99999, which MaxLength 5 allows, parses above 0xffff and resets the
                    // box to the registry port.
                    if (int.TryParse(m_txtBoxSystemManagerPort.Text, out num) && (num > 0xffff))
                    {
                        m_txtBoxSystemManagerPort.Text = strData;
                    }
                }
            }
        }

        private void TxtBoxSSLPoprt_TextChanged(object sender, EventArgs e)
        {
            string strData = null;
            // Same rule as the HTTP box, with the Mgmt\SMSSLPort value as the fallback.
            CommUtil.GetRegValue("Mgmt\\SMSSLPort", ref strData);
            if (strData.Equals("No Value"))
            {
                strData = "";
            }
            if (!m_txtBoxSSLPort.Text.Equals(""))
            {
                if (m_txtBoxSSLPort.Text.Equals("0"))
                {
                    m_txtBoxSSLPort.Text = strData;
                }
                else
                {
                    int num = 0;
                    if (int.TryParse(m_txtBoxSSLPort.Text, out num) && (num > 0xffff))
                    {
                        m_txtBoxSSLPort.Text = strData;
                    }
                }
            }
        }

        /// <summary>
        /// Releases the components container when disposing, then lets the base class dispose the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires TextChanged and KeyPress on both port boxes. The IP label
        /// and box start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblSSLPort = new System.Windows.Forms.Label();
            this.m_txtBoxSSLPort = new System.Windows.Forms.TextBox();
            this.m_lblPort = new System.Windows.Forms.Label();
            this.m_txtBoxSystemManagerPort = new System.Windows.Forms.TextBox();
            this.m_groupBoxSystemManager = new System.Windows.Forms.GroupBox();
            this.m_lblIP = new System.Windows.Forms.Label();
            this.m_ipTextBox = new IPTextBox.IPTextBox();
            this.m_groupBoxSystemManager.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblSSLPort
            // 
            this.m_lblSSLPort.AutoSize = true;
            this.m_lblSSLPort.BackColor = System.Drawing.Color.White;
            this.m_lblSSLPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblSSLPort.Location = new System.Drawing.Point(10, 55);
            this.m_lblSSLPort.Name = "m_lblSSLPort";
            this.m_lblSSLPort.Size = new System.Drawing.Size(54, 14);
            this.m_lblSSLPort.TabIndex = 37;
            this.m_lblSSLPort.Text = "SSL Port";
            // 
            // m_txtBoxSSLPort
            // 
            this.m_txtBoxSSLPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtBoxSSLPort.Location = new System.Drawing.Point(91, 53);
            this.m_txtBoxSSLPort.MaxLength = 5;
            this.m_txtBoxSSLPort.Name = "m_txtBoxSSLPort";
            this.m_txtBoxSSLPort.Size = new System.Drawing.Size(51, 22);
            this.m_txtBoxSSLPort.TabIndex = 36;
            this.m_txtBoxSSLPort.TextChanged += new System.EventHandler(this.TxtBoxSSLPoprt_TextChanged);
            this.m_txtBoxSSLPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_txtBoxPort_KeyPress);
            // 
            // m_lblPort
            // 
            this.m_lblPort.AutoSize = true;
            this.m_lblPort.BackColor = System.Drawing.Color.White;
            this.m_lblPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblPort.Location = new System.Drawing.Point(34, 24);
            this.m_lblPort.Name = "m_lblPort";
            this.m_lblPort.Size = new System.Drawing.Size(30, 14);
            this.m_lblPort.TabIndex = 35;
            this.m_lblPort.Text = "Port";
            // 
            // m_txtBoxSystemManagerPort
            // 
            this.m_txtBoxSystemManagerPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtBoxSystemManagerPort.Location = new System.Drawing.Point(91, 21);
            this.m_txtBoxSystemManagerPort.MaxLength = 5;
            this.m_txtBoxSystemManagerPort.Name = "m_txtBoxSystemManagerPort";
            this.m_txtBoxSystemManagerPort.Size = new System.Drawing.Size(51, 22);
            this.m_txtBoxSystemManagerPort.TabIndex = 34;
            this.m_txtBoxSystemManagerPort.TextChanged += new System.EventHandler(this.txtBoxSystemManagerPort_TextChanged);
            this.m_txtBoxSystemManagerPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_txtBoxPort_KeyPress);
            // 
            // m_groupBoxSystemManager
            // 
            this.m_groupBoxSystemManager.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_groupBoxSystemManager.BackColor = System.Drawing.Color.White;
            this.m_groupBoxSystemManager.Controls.Add(this.m_lblIP);
            this.m_groupBoxSystemManager.Controls.Add(this.m_ipTextBox);
            this.m_groupBoxSystemManager.Controls.Add(this.m_lblPort);
            this.m_groupBoxSystemManager.Controls.Add(this.m_lblSSLPort);
            this.m_groupBoxSystemManager.Controls.Add(this.m_txtBoxSystemManagerPort);
            this.m_groupBoxSystemManager.Controls.Add(this.m_txtBoxSSLPort);
            this.m_groupBoxSystemManager.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_groupBoxSystemManager.Location = new System.Drawing.Point(0, 0);
            this.m_groupBoxSystemManager.Margin = new System.Windows.Forms.Padding(0);
            this.m_groupBoxSystemManager.Name = "m_groupBoxSystemManager";
            this.m_groupBoxSystemManager.Padding = new System.Windows.Forms.Padding(0);
            this.m_groupBoxSystemManager.Size = new System.Drawing.Size(570, 88);
            this.m_groupBoxSystemManager.TabIndex = 38;
            this.m_groupBoxSystemManager.TabStop = false;
            // 
            // m_lblIP
            // 
            this.m_lblIP.AutoSize = true;
            this.m_lblIP.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblIP.Location = new System.Drawing.Point(44, 86);
            this.m_lblIP.Name = "m_lblIP";
            this.m_lblIP.Size = new System.Drawing.Size(18, 14);
            this.m_lblIP.TabIndex = 39;
            this.m_lblIP.Text = "IP";
            this.m_lblIP.Visible = false;
            // 
            // m_ipTextBox
            // 
            this.m_ipTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.m_ipTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ipTextBox.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ipTextBox.Location = new System.Drawing.Point(91, 85);
            this.m_ipTextBox.Name = "m_ipTextBox";
            this.m_ipTextBox.Size = new System.Drawing.Size(140, 18);
            this.m_ipTextBox.TabIndex = 40;
            this.m_ipTextBox.Text = "...";
            this.m_ipTextBox.Visible = false;
            this.m_ipTextBox.TextChanged += new System.EventHandler(this.IPBox_TextChanged);
            // 
            // SystemManagerSetupView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_groupBoxSystemManager);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SystemManagerSetupView";
            this.Size = new System.Drawing.Size(570, 137);
            this.m_groupBoxSystemManager.ResumeLayout(false);
            this.m_groupBoxSystemManager.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Change handler type. Its argument names the service whose settings changed.
        /// </summary>
        public delegate void D_DeleSMUpdate(ServiceClass.SERVICE_TYPE type);
    }
}
