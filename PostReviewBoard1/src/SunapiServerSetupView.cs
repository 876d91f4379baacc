/*
 * Shows and edits the device-API server's HTTP port, HTTPS port and HTTPS mode for a settings
 * form. The constructor first builds the controls. It then loads the three values from config.ini
 * under the path CommUtil.GetInstPathRegValue gives for MODEL_TYPE.SUNAPISERVER, and applies the
 * KOREAN language setting last. Each port box falls back to the matching port in the
 * SERVICEMANAGER section of the application's own config.ini when it holds 0 or a number above
 * 65535. Key presses, radio changes and IP edits report through the callback given to
 * UpdateCallback. GetListPort returns the ports, and SetOption sends all three values to the
 * service executor.
 */
namespace PostReviewBoard1
{
    using RENSATO.SSM.Libraries.DataStructure;
    using ServiceClass;
    using ServiceClass.SSM.SunapiServer;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Settings panel for the device-API server. It holds the HTTP and HTTPS ports and HttpsMode,
    /// reads them from the server's config.ini, and SetOption sends them to the service executor.
    /// </summary>
    public class SunapiServerSetupView : UserControl
    {
        /// <summary>
        /// Receives SERVICE_TYPE.SunapiServer on each reported edit, so the handler can tell which
        /// panel changed.
        /// </summary>
        private SunapiServerSetupView.D_DeleSunapiServerUpdate btnCallback;
        private IContainer components;
        private Label m_lblPort;
        private TextBox m_txtBoxSunapiServerPort;
        private Label m_lblSSLPort;
        private TextBox m_txtBoxSSLPort;
        private GroupBox m_groupBoxSunapiServer;
        private Label m_lblIP;
        private RadioButton m_rbHttpOnHttpsOff;
        private RadioButton m_rbHttpOnHttpsOn;
        private RadioButton m_rbHttpOffHttpsOn;
        private IPTextBox.IPTextBox m_ipTextBox;
        /// <summary>
        /// Holds 1, 2 or 3 once a radio button is checked: HTTP only, HTTPS only, or both, as the
        /// button texts say. InitUI can leave another value read from the file, and SetOption sends
        /// whatever value is held here.
        /// </summary>
        public int HttpsMode;

        // Managed INI reading: Mono has no kernel32 GetPrivateProfileString.
        private static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath)
            => PrivateProfile.GetPrivateProfileString(section, key, def, retVal, size, filePath);

        public SunapiServerSetupView()
        {
            // Handlers are wired here, so setting Text and Checked in InitUI already runs the
            // TextChanged and CheckedChanged handlers.
            this.InitializeComponent();
            // InitUI must follow InitializeComponent, because it writes into the boxes and radio
            // buttons created there.
            this.InitUI();
            // SetLanguage runs after the boxes exist and moves each port box to sit beside its
            // translated label.
            this.SetLanguage(RENSATO.SSM.Libraries.DataStructure.LANGUAGE_TYPE.KOREAN);
        }

        /// <summary>
        /// Edits in the IP box are not reported while the control has no parent form, as during
        /// construction.
        /// </summary>
        private void IPBox_TextChanged(object sender, EventArgs e)
        {
            if (this.ParentForm != null)
            {
                // This call has no null check, so UpdateCallback must be called before this
                // control sits on a form.
                btnCallback(ServiceClass.SERVICE_TYPE.SunapiServer);
            }
        }

        /// <summary>
        /// Only digits and backspace get through. KeyPress runs before the text changes, so the
        /// callback fires before the new digit is in the box.
        /// </summary>
        private void m_txtBoxPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && (e.KeyChar != '\b'))
            {
                e.Handled = true;
            }
            if (!e.Handled)
            {
                btnCallback(ServiceClass.SERVICE_TYPE.SunapiServer);
            }
        }

        /// <summary>
        /// Stores the change handler, replacing any earlier one.
        /// </summary>
        public void UpdateCallback(SunapiServerSetupView.D_DeleSunapiServerUpdate d)
        {
            this.btnCallback = d;
        }

        public void InitUI()
        {
            // All three keys below are read from this one file, in the section that
            // INI_VALUE.GetModelSection returns for the same model.
            string file = CommUtil.GetInstPathRegValue(MODEL_TYPE.SUNAPISERVER) + @"\config.ini";
            StringBuilder retVal = new StringBuilder();
            // Size 0x20 is 32 characters including the terminator. The default string is used when
            // the key is missing.
            GetPrivateProfileString(INI_VALUE.GetModelSection(MODEL_TYPE.SUNAPISERVER), "HTTP_PORT", "8888", retVal, 0x20, file);
            int result;
            // A non-numeric entry leaves result at 0, and the TextChanged handler then replaces
            // that "0" with the SERVICEMANAGER value.
            int.TryParse(retVal.ToString(), out result);
            // Writing the box raises txtBoxSystemManagerPort_TextChanged, so a stored 0 or 70000
            // is shown as the SERVICEMANAGER port, such as 8888, instead.
            m_txtBoxSunapiServerPort.Text = result.ToString();

            GetPrivateProfileString(INI_VALUE.GetModelSection(MODEL_TYPE.SUNAPISERVER), "HTTPS_PORT", "8889", retVal, 0x20, file);
            int.TryParse(retVal.ToString(), out result);
            m_txtBoxSSLPort.Text = result.ToString();

            GetPrivateProfileString(INI_VALUE.GetModelSection(MODEL_TYPE.SUNAPISERVER), "HTTPS_MODE", "1", retVal, 0x20, file);
            // A failed parse sets HttpsMode to 0. As with any value outside 1 to 3, no radio
            // button ends up checked.
            int.TryParse(retVal.ToString(), out HttpsMode);
            // These assignments fire the radio handlers, but btnCallback is still null during
            // construction, so no callback runs.
            m_rbHttpOnHttpsOff.Checked = HttpsMode == 1;
            m_rbHttpOffHttpsOn.Checked = HttpsMode == 2;
            m_rbHttpOnHttpsOn.Checked = HttpsMode == 3;
        }

        public void SetOption()
        {
            // Ports 8888 and 8889 with mode 3 send "/ChnageSunapiServerIP ##8888#8889#3##". The
            // command name and # layout go out exactly as written.
            SystemControl.SendMessageToServiceExecutor(string.Concat(new object[] { "/ChnageSunapiServerIP ##", m_txtBoxSunapiServerPort.Text, "#", m_txtBoxSSLPort.Text, "#", HttpsMode, "##" }));
        }

        /// <summary>
        /// Returns the HTTP port first and the HTTPS port second, parsed from the current box text.
        /// </summary>
        public List<int> GetListPort()
        {
            // int.Parse throws FormatException when a box is empty, and the TextChanged handlers
            // leave empty text as it is.
            return new List<int> { int.Parse(m_txtBoxSunapiServerPort.Text), int.Parse(m_txtBoxSSLPort.Text) };
        }

        public void SetLanguage(LANGUAGE_TYPE Lng)
        {
            // The language must be set before m_strPort is read, since both labels take their text
            // from it.
            SunapiServerFormLanguage.SetLanguage(Lng);

            string FontName = "Tahoma";

            // Charset 0x81 (129) is the Windows Hangul character set, matching the Korean language
            // set at construction.
            Font = new Font(FontName, 9f, FontStyle.Regular, GraphicsUnit.Point, 0x81);

            m_lblPort.Text = SunapiServerFormLanguage.m_strPort;
            m_lblSSLPort.Text = "SSL " + SunapiServerFormLanguage.m_strPort;
            // Each box sits 10 px right of its label, whose AutoSize width follows the translated
            // text. A label at X 10 with width 54 puts its box at X 74.
            m_txtBoxSSLPort.Location = new Point(m_lblSSLPort.Location.X + m_lblSSLPort.Width + 10, m_txtBoxSSLPort.Location.Y);
            m_txtBoxSunapiServerPort.Location = new Point(m_lblPort.Location.X + m_lblPort.Width + 10, m_txtBoxSunapiServerPort.Location.Y);
        }

        /// <summary>
        /// "0" or anything above 65535 is replaced by HTTP_PORT from the SERVICEMANAGER section of
        /// the application's own config.ini, default 8888. MaxLength 5 still allows up to 99999.
        /// Empty text is left alone.
        /// </summary>
        private void txtBoxSystemManagerPort_TextChanged(object sender, EventArgs e)
        {
            StringBuilder retVal = new StringBuilder();
            // The fallback port is read from the file again on every text change.
            GetPrivateProfileString("SERVICEMANAGER", "HTTP_PORT", "8888", retVal, 0x20, Application.StartupPath + @"\config.ini");
            int result;
            int.TryParse(retVal.ToString(), out result);
            if (!m_txtBoxSunapiServerPort.Text.Equals(""))
            {
                if (m_txtBoxSunapiServerPort.Text.Equals("0"))
                {
                    // Assigning Text raises this handler again. When the fallback lies in 1 to
                    // 65535, for example 8888, the second pass finds neither 0 nor an overlarge
                    // value and changes nothing.
                    m_txtBoxSunapiServerPort.Text = result.ToString();
                }
                else
                {
                    int num2 = 0;
                    // Typing 70000 parses to a value above 0xffff (65535), so the box is reset to
                    // the fallback. Text that does not parse is left as it is.
                    if (int.TryParse(m_txtBoxSunapiServerPort.Text, out num2) && (num2 > 0xffff))
                    {
                        m_txtBoxSunapiServerPort.Text = result.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as the HTTP port, using HTTPS_PORT with default 8889.
        /// </summary>
        private void TxtBoxSSLPoprt_TextChanged(object sender, EventArgs e)
        {
            StringBuilder retVal = new StringBuilder();
            GetPrivateProfileString("SERVICEMANAGER", "HTTPS_PORT", "8889", retVal, 0x20, Application.StartupPath + @"\config.ini");
            int result;
            int.TryParse(retVal.ToString(), out result);
            if (!m_txtBoxSSLPort.Text.Equals(""))
            {
                if (m_txtBoxSSLPort.Text.Equals("0"))
                {
                    m_txtBoxSSLPort.Text = result.ToString();
                }
                else
                {
                    int num2 = 0;
                    if (int.TryParse(m_txtBoxSSLPort.Text, out num2) && (num2 > 0xffff))
                    {
                        m_txtBoxSSLPort.Text = result.ToString();
                    }
                }
            }
        }

        private void RadioBoxHttpOnHttpsOff_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires on the button being cleared, so only the newly checked one
            // sets the mode.
            if (m_rbHttpOnHttpsOff.Checked)
            {
                // The values 1, 2 and 3 must stay in step with InitUI and with the value SetOption
                // sends.
                HttpsMode = 1;
                if (btnCallback != null)
                {
                    btnCallback(ServiceClass.SERVICE_TYPE.SunapiServer);
                }
            }
        }

        /// <summary>
        /// Checking this button clears the other two in the same group box. Their handlers then see
        /// Checked false and do nothing, so only mode 2 is stored and reported.
        /// </summary>
        private void RadioBoxHttpOffHttpsOn_CheckedChanged(object sender, EventArgs e)
        {
            if (m_rbHttpOffHttpsOn.Checked)
            {
                HttpsMode = 2;
                if (btnCallback != null)
                {
                    btnCallback(ServiceClass.SERVICE_TYPE.SunapiServer);
                }
            }
        }

        private void RadioBoxHttpOnHttpsOn_CheckedChanged(object sender, EventArgs e)
        {
            if (m_rbHttpOnHttpsOn.Checked)
            {
                HttpsMode = 3;
                if (btnCallback != null)
                {
                    btnCallback(ServiceClass.SERVICE_TYPE.SunapiServer);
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
        /// Creates the controls, fixes their layout and wires the TextChanged, KeyPress and
        /// CheckedChanged handlers. All three radio buttons sit in one group box, so checking one
        /// clears the others. The IP label and box start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblSSLPort = new System.Windows.Forms.Label();
            this.m_txtBoxSSLPort = new System.Windows.Forms.TextBox();
            this.m_lblPort = new System.Windows.Forms.Label();
            this.m_txtBoxSunapiServerPort = new System.Windows.Forms.TextBox();
            this.m_groupBoxSunapiServer = new System.Windows.Forms.GroupBox();
            this.m_lblIP = new System.Windows.Forms.Label();
            this.m_ipTextBox = new IPTextBox.IPTextBox();
            this.m_rbHttpOnHttpsOff = new System.Windows.Forms.RadioButton();
            this.m_rbHttpOnHttpsOn = new System.Windows.Forms.RadioButton();
            this.m_rbHttpOffHttpsOn = new System.Windows.Forms.RadioButton();
            this.m_groupBoxSunapiServer.SuspendLayout();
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
            // m_txtBoxSunapiServerPort
            // 
            this.m_txtBoxSunapiServerPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtBoxSunapiServerPort.Location = new System.Drawing.Point(91, 21);
            this.m_txtBoxSunapiServerPort.MaxLength = 5;
            this.m_txtBoxSunapiServerPort.Name = "m_txtBoxSystemManagerPort";
            this.m_txtBoxSunapiServerPort.Size = new System.Drawing.Size(51, 22);
            this.m_txtBoxSunapiServerPort.TabIndex = 34;
            this.m_txtBoxSunapiServerPort.TextChanged += new System.EventHandler(this.txtBoxSystemManagerPort_TextChanged);
            this.m_txtBoxSunapiServerPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_txtBoxPort_KeyPress);
            // 
            // m_rbHttpOnHttpsOff
            // 
            this.m_rbHttpOnHttpsOff.Location = new System.Drawing.Point(25, 90);
            this.m_rbHttpOnHttpsOff.Name = "HttpsMode_1";
            this.m_rbHttpOnHttpsOff.Size = new System.Drawing.Size(200, 17);
            this.m_rbHttpOnHttpsOff.Text = "Http On / Https Off";
            this.m_rbHttpOnHttpsOff.CheckedChanged += new System.EventHandler(this.RadioBoxHttpOnHttpsOff_CheckedChanged);
            // 
            // m_rbHttpOffHttpsOn
            // 
            this.m_rbHttpOffHttpsOn.Location = new System.Drawing.Point(25, 110);
            this.m_rbHttpOffHttpsOn.Size = new System.Drawing.Size(200, 17);
            this.m_rbHttpOffHttpsOn.Name = "HttpsMode_2";
            this.m_rbHttpOffHttpsOn.Text = "Http Off / Https On";
            this.m_rbHttpOffHttpsOn.CheckedChanged += new System.EventHandler(this.RadioBoxHttpOffHttpsOn_CheckedChanged);
            // 
            // m_rbHttpOnHttpsOn
            // 
            this.m_rbHttpOnHttpsOn.Location = new System.Drawing.Point(25, 130);
            this.m_rbHttpOnHttpsOn.Size = new System.Drawing.Size(200, 17);
            this.m_rbHttpOnHttpsOn.Name = "HttpsMode_3";
            this.m_rbHttpOnHttpsOn.Text = "Http On / Https On";
            this.m_rbHttpOnHttpsOn.CheckedChanged += new System.EventHandler(this.RadioBoxHttpOnHttpsOn_CheckedChanged);
            // 
            // m_groupBoxSunapiServer
            // 
            this.m_groupBoxSunapiServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_groupBoxSunapiServer.BackColor = System.Drawing.Color.White;
            this.m_groupBoxSunapiServer.Controls.Add(this.m_lblIP);
            this.m_groupBoxSunapiServer.Controls.Add(this.m_ipTextBox);
            this.m_groupBoxSunapiServer.Controls.Add(this.m_lblPort);
            this.m_groupBoxSunapiServer.Controls.Add(this.m_lblSSLPort);
            this.m_groupBoxSunapiServer.Controls.Add(this.m_txtBoxSunapiServerPort);
            this.m_groupBoxSunapiServer.Controls.Add(this.m_txtBoxSSLPort);
            this.m_groupBoxSunapiServer.Controls.Add(this.m_rbHttpOnHttpsOff);
            this.m_groupBoxSunapiServer.Controls.Add(this.m_rbHttpOffHttpsOn);
            this.m_groupBoxSunapiServer.Controls.Add(this.m_rbHttpOnHttpsOn);
            this.m_groupBoxSunapiServer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_groupBoxSunapiServer.Location = new System.Drawing.Point(0, 0);
            this.m_groupBoxSunapiServer.Margin = new System.Windows.Forms.Padding(0);
            this.m_groupBoxSunapiServer.Name = "m_groupBoxSystemManager";
            this.m_groupBoxSunapiServer.Padding = new System.Windows.Forms.Padding(0);
            this.m_groupBoxSunapiServer.Size = new System.Drawing.Size(447, 245);
            this.m_groupBoxSunapiServer.TabIndex = 198;
            this.m_groupBoxSunapiServer.TabStop = false;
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
            this.Controls.Add(this.m_groupBoxSunapiServer);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SystemManagerSetupView";
            this.Size = new System.Drawing.Size(447, 188);
            this.m_groupBoxSunapiServer.ResumeLayout(false);
            this.m_groupBoxSunapiServer.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Change handler type. Its argument names the service whose settings changed.
        /// </summary>
        public delegate void D_DeleSunapiServerUpdate(ServiceClass.SERVICE_TYPE type);
    }
}
