/*
 * Lets an operator view and change the media gateway's ports and multicast address range, loading
 * stored values and sending accepted ones to a service executor. The constructor builds the
 * controls, fills them from stored configuration through GetMediaGatewayIniValue, hooks the digit
 * filters and lays the rows out through SetLanguage. Text changes on the MG, SSL and RTSP boxes
 * run SetPort and refresh labels showing the ports each of them reserves. SetOption calls
 * GetIPPortValue to check the multicast start address and port collisions, then sends one
 * '#'-separated command; each failed check shows a message and reloads the stored values with
 * InitUI. CommUtil's static model type is switched to MEDIA_GATEWAY_PROCESS around each
 * configuration read and around the send, and is set back to SSM afterwards.
 */
namespace PostReviewBoard1
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using RENSATO.SSM.Libraries.DataStructure;
    using ServiceClass;
    using ServiceClass.SSM.MediaGateway;
    /// <summary>
    /// Every port box has MaxLength 4, so a port entered by typing or pasting is at most 9999, and
    /// the later sums such as RTSP+2 can't overflow an int.
    /// </summary>
    public class MediaGatewaySetupView : UserControl
    {
        /// <summary>
        /// These are key names for GetMediaGatewayIniValue. Renaming one makes the read fall back
        /// to its default.
        /// </summary>
        private static string m_strRegMGPort = "MGPort";
        private static string m_strRegMulticastPort = "MulticastPort";
        private static string m_strRegMulticastStart = "MulticastStart";
        private static string m_strRegMulticastEnd = "MulticastEnd";
        private static string m_strRegHTTPPort = "HttpPort";
        private static string m_strRegRTSPPort = "RtspPort";
        private static string m_strSSLPort = "SSLPort";
        private static string m_strRegRTSPOverHttpPort = "RtspOverHttpPort";
        private static string m_strRegRTSPOverHttpsPort = "RtspOverHttpsPort";
        private Label m_lblSSLPortRange;
        private Label m_lblMgPort;
        private Label m_lblRTSPPortRange;
        /// <summary>
        /// This is set only through MGUpdateCallback.
        /// </summary>
        private D_DeleMGUpdate btnCallback;
        private IContainer components = null;
        private GroupBox m_groupBoxMediaGateway;
        private Label m_lblSSLPort;
        private Label m_lblRTSPPort;
        private Label m_lblHttpPort;
        private Label m_lblPort;
        private TextBox m_txtBoxMediaGatewayPort;
        private Label label9;
        private Label m_lblMulticastEndIP;
        private TextBox m_txtBoxSSLPort;
        private TextBox m_txtBoxHttpPort;
        private TextBox m_txtBoxRTSPPort;
        private TextBox m_txtBoxMulticastPort;
        private Label m_lblMulticastStartIP;
        private Label m_lblMulticastPort;
        private Label label1;
        private IPTextBox.IPTextBox m_ipTextBoxMulticastStart;
        private IPTextBox.IPTextBox m_ipTextBoxMulticastEnd;
        public MediaGatewaySetupView()
        {
            // InitializeComponent must come first, because it creates the controls InitUI writes
            // into and wires their TextChanged handlers. That way InitUI's assignments already
            // refresh the MG, SSL and RTSP range labels.
            this.InitializeComponent();
            this.InitUI();
            // The HTTP and multicast boxes get their only digit filter here. The other three also
            // keep the designer's KeyPress handler, which applies the same filter first.
            this.m_txtBoxMediaGatewayPort.KeyPress += this.m_txtBoxPort_KeyPress;
            this.m_txtBoxSSLPort.KeyPress += this.m_txtBoxPort_KeyPress;
            this.m_txtBoxHttpPort.KeyPress += this.m_txtBoxPort_KeyPress;
            this.m_txtBoxRTSPPort.KeyPress += this.m_txtBoxPort_KeyPress;
            this.m_txtBoxMulticastPort.KeyPress += this.m_txtBoxPort_KeyPress;

            // This runs after InitUI and repositions the controls to fit the language's label
            // widths.
            this.SetLanguage(LANGUAGE_TYPE.LANGUAGE_KOREAN);
        }

        /// <summary>
        /// Form 에 입력된 숫자만 받도록 합니다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_txtBoxPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 8 is backspace, let through so digits can be deleted; anything else that
            // isn't a digit is swallowed. char.IsDigit also accepts non-ASCII decimal digits,
            // which int.Parse later rejects.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8)
            {
                e.Handled = true;
            }

            // For the MG, SSL and RTSP boxes the designer handler has already run by this point. A
            // key it rejected therefore arrives here with Handled already true and skips the
            // callback as well.
            if (!e.Handled)
            {
                // This runs on every accepted key, backspace included, before the character
                // reaches the text. btnCallback has no null check, so MGUpdateCallback must be
                // called before the operator types.
                btnCallback(SERVICE_TYPE.NETWORK_SETTING);
            }
        }

        /// <summary>
        /// This is a plain assignment, so a later call replaces the earlier delegate instead of
        /// adding to it. Passing null makes the next accepted key throw a NullReferenceException.
        /// </summary>
        public void MGUpdateCallback(D_DeleMGUpdate d)
        {
            this.btnCallback = d;
        }

        /// <summary>
        /// initializes a UI
        /// </summary>
        public void InitUI()
        {
            // Each of the first three assignments raises TextChanged, whose handler runs SetPort
            // and reads the same key a second time. The HTTP and multicast boxes have no
            // TextChanged handler, so their stored text is shown as is. For example, a stored MG
            // port of 4600 leaves the box at "4600" and its range label at "(4600 ~ 4601)".
            this.m_txtBoxMediaGatewayPort.Text = GetMediaGatewayIniValue(m_strRegMGPort, "4510");
            this.m_txtBoxSSLPort.Text = GetMediaGatewayIniValue(m_strSSLPort, "4512");
            this.m_txtBoxHttpPort.Text = GetMediaGatewayIniValue(m_strRegHTTPPort, "4514");
            this.m_txtBoxRTSPPort.Text = GetMediaGatewayIniValue(m_strRegRTSPPort, "4515");
            this.m_txtBoxMulticastPort.Text = GetMediaGatewayIniValue(m_strRegMulticastPort, "1000");
            // The default start address has first octet 224, which passes the 224 to 239 check in
            // GetIPPortValue.
            this.m_ipTextBoxMulticastStart.Text = GetMediaGatewayIniValue(m_strRegMulticastStart, "224.0.0.1");
            this.m_ipTextBoxMulticastEnd.Text = GetMediaGatewayIniValue(m_strRegMulticastEnd, "224.0.0.254");
        }

        /// <summary>
        /// Gets a media gateway value in Ini file
        /// </summary>
        public static string GetMediaGatewayIniValue(string strKeyValue,string strOri)
        {
            // SystemConfig is read while the static model type is MEDIA_GATEWAY_PROCESS. The type
            // is set back to SSM right after, so later reads in this view run under SSM again.
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_GATEWAY_PROCESS);
            string strValue = SystemConfig.GetValue(strKeyValue, strOri);
            CommUtil.SetModelType(MODEL_TYPE.SSM);
            return strValue;
        }


        /// <summary>
        /// Gets a list of a port
        /// </summary>
        public List<int> GetListPort()
        {
            // Nine ports in this order: MG and MG+1, SSL and SSL+1, HTTP, RTSP to RTSP+2, then
            // multicast. With the defaults that is 4510 to 4517, then 1000. An empty field makes
            // int.Parse throw.
            return new List<int>()
            {
                int.Parse(this.m_txtBoxMediaGatewayPort.Text),
                int.Parse(this.m_txtBoxMediaGatewayPort.Text)+1,
                int.Parse(this.m_txtBoxSSLPort.Text),
                int.Parse(this.m_txtBoxSSLPort.Text)+1,
                int.Parse(this.m_txtBoxHttpPort.Text),
                int.Parse(this.m_txtBoxRTSPPort.Text),
                int.Parse(this.m_txtBoxRTSPPort.Text)+1,
                int.Parse(this.m_txtBoxRTSPPort.Text)+2,
                int.Parse(this.m_txtBoxMulticastPort.Text)
            };
        }

        /// <summary>
        /// configures an Options
        /// </summary>
        /// <returns></returns>
        public bool SetOption()
        {
            MediaGatewayValues defMGUtils = new MediaGatewayValues();

            // GetIPPortValue has already shown its own message and reset the fields, so null just
            // aborts here.
            MediaGatewayValues curMGUtils = this.GetIPPortValue();
            if (curMGUtils == null)
            {
                return false;
            }

            // The send runs under MEDIA_GATEWAY_PROCESS, the same switch GetMediaGatewayIniValue
            // makes for reads, and SSM is restored once the message has been handed off.
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_GATEWAY_PROCESS);

            // This holds the RTSP port. The last two fields sent are RTSP+1 and RTSP+2, the same
            // ports GetIPPortValue checks and the RTSP range label shows.
            var rtspOverHttpPort = int.Parse(m_txtBoxRTSPPort.Text);

            SystemControl.SendMessageToServiceExecutor(
                ("/ChangeMediagatewayIPPort " + "#####" + this.m_txtBoxMediaGatewayPort.Text)
                + "###" + this.m_ipTextBoxMulticastStart.Text + "#" + this.m_ipTextBoxMulticastEnd.Text + "#"
                + this.m_txtBoxMulticastPort.Text + "#" + this.m_txtBoxHttpPort.Text + "#"
                + this.m_txtBoxRTSPPort.Text + "#" + this.m_txtBoxSSLPort.Text + "##"
                + (rtspOverHttpPort + 1) + "#" + (rtspOverHttpPort + 2));

            CommUtil.SetModelType(MODEL_TYPE.SSM);

            // True only means the message was handed to SendMessageToServiceExecutor. Nothing here
            // reports whether the gateway applied it.
            return true;
        }

        /// <summary>
        /// configures a language
        /// </summary>
        /// <param name="Lng"></param>
        public void SetLanguage(LANGUAGE_TYPE Lng)
        {
            // This loads the language's strings into MediaGatewayFormLanguage's static members.
            // The label assignments below read them, and so do the MessageBox texts in
            // GetIPPortValue, so switching the language here also changes those messages.
            MediaGatewayFormLanguage.SetLanguage(Lng);
            string strFont = "Tahoma";
            this.Font = new System.Drawing.Font(strFont, 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));

            this.m_lblMulticastPort.Text = MediaGatewayFormLanguage.m_strPort;
            this.m_lblMulticastStartIP.Text = MediaGatewayFormLanguage.m_strStartIP;
            this.m_lblMulticastEndIP.Text = MediaGatewayFormLanguage.m_strEndIP;

            // The HTTP, RTSP and SSL labels put a fixed protocol name before the translated word,
            // so only the word changes with the language.
            this.m_lblPort.Text = MediaGatewayFormLanguage.m_strPort;
            this.m_lblHttpPort.Text = "HTTP " + MediaGatewayFormLanguage.m_strPort;
            this.m_lblRTSPPort.Text = "RTSP " + MediaGatewayFormLanguage.m_strPort;
            this.m_lblSSLPort.Text = "SSL " + MediaGatewayFormLanguage.m_strPort;

            // label1 and label9 are the headings above the port rows and the multicast rows, at Y
            // 16 and 166 in the designer.
            this.label1.Text = MediaGatewayFormLanguage.m_strPort;
            this.label9.Text = MediaGatewayFormLanguage.m_strMulticast;
            

            // Each text box goes 10 px right of its AutoSize label and each range label 10 px
            // right of its box. Label texts must be set before this, because their widths change
            // with the language.
            this.m_txtBoxMediaGatewayPort.Location = new System.Drawing.Point(
                this.m_lblPort.Location.X + m_lblPort.Width + 10
                , this.m_txtBoxMediaGatewayPort.Location.Y);
            // The range label is moved after its box because its X comes from the box's new X. For
            // example, a port label at X 29 that is 30 px wide puts the 43 px box at 69 and the
            // range label at 122.
            this.m_lblMgPort.Location = new System.Drawing.Point(
                this.m_txtBoxMediaGatewayPort.Location.X + this.m_txtBoxMediaGatewayPort.Width + 10
                , this.m_lblMgPort.Location.Y);

            this.m_txtBoxSSLPort.Location = new System.Drawing.Point(
                this.m_lblSSLPort.Location.X + m_lblSSLPort.Width + 10, this.m_txtBoxSSLPort.Location.Y);
            this.m_lblSSLPortRange.Location = new System.Drawing.Point(
                this.m_txtBoxSSLPort.Location.X + this.m_txtBoxSSLPort.Width + 10
                , this.m_lblSSLPortRange.Location.Y);

            // HTTP takes a single port in both GetListPort and GetIPPortValue, so its row has no
            // range label to move.
            this.m_txtBoxHttpPort.Location = new System.Drawing.Point(
                this.m_lblHttpPort.Location.X + m_lblHttpPort.Width + 10, this.m_txtBoxHttpPort.Location.Y);
            this.m_txtBoxRTSPPort.Location = new System.Drawing.Point(
                this.m_lblRTSPPort.Location.X + m_lblRTSPPort.Width + 10, this.m_txtBoxRTSPPort.Location.Y);
            this.m_lblRTSPPortRange.Location = new System.Drawing.Point(
                this.m_txtBoxRTSPPort.Location.X + this.m_txtBoxRTSPPort.Width + 10
                , this.m_lblRTSPPortRange.Location.Y);

            // The start and end boxes are each placed after their own label. They line up only
            // when the two labels are the same width.
            this.m_ipTextBoxMulticastStart.Location = new System.Drawing.Point(
                this.m_lblMulticastStartIP.Location.X + m_lblMulticastStartIP.Width + 10
                , this.m_ipTextBoxMulticastStart.Location.Y);
            this.m_ipTextBoxMulticastEnd.Location = new System.Drawing.Point(
                this.m_lblMulticastEndIP.Location.X + m_lblMulticastEndIP.Width + 10
                , this.m_ipTextBoxMulticastEnd.Location.Y);

            // The multicast port label must move before its text box, because the box's X is taken
            // from the label.
            this.m_lblMulticastPort.Location = new System.Drawing.Point(
                this.m_ipTextBoxMulticastStart.Location.X + this.m_ipTextBoxMulticastStart.Width + 10
                , this.m_lblMulticastPort.Location.Y);
            this.m_txtBoxMulticastPort.Location = new System.Drawing.Point(
                this.m_lblMulticastPort.Location.X + this.m_lblMulticastPort.Width + 10
                , this.m_txtBoxMulticastPort.Location.Y);
        }

        /// <summary>
        /// validates the multicast IP and the ports and returns their values
        /// </summary>
        /// <returns></returns>
        public MediaGatewayValues GetIPPortValue()
        {

            // currentValue is filled in two stages: the IPs after the address check, and the ports
            // after the collision check. It is discarded on any failure.
            MediaGatewayValues currentValue = new MediaGatewayValues();
            // Multicast IP 주소 유효성 검사
            try
            {
                // The designer's initial text "..." splits into four empty strings.
                // Convert.ToInt32 throws on the first one, so an unset address ends in the catch
                // below.
                string[] ips = this.m_ipTextBoxMulticastStart.Text.Split('.');

                if (ips != null)
                {
                    if (Convert.ToInt32(ips[0]) < 224 || Convert.ToInt32(ips[0]) >= 240)
                    {

                        MessageBox.Show(MediaGatewayFormLanguage.m_strMulticastIPDClass);
                        // A bad start address also reloads all stored values, which discards the
                        // operator's port edits too.
                        this.InitUI();
                        return null;
                    }
                }
            }
            catch
            {
                // A first octet that isn't a number, such as an empty one, gets the same message
                // and the same reload as an out-of-range one.
                MessageBox.Show(MediaGatewayFormLanguage.m_strMulticastIPDClass);
                this.InitUI();
                return null;
                
            }

            // The end address is copied as typed; nothing here compares it with the start address
            // or checks its range.
            currentValue.m_strMulticastStart = this.m_ipTextBoxMulticastStart.Text;
            currentValue.m_strMulticastEnd = this.m_ipTextBoxMulticastEnd.Text;

            // Port
            bool isDefault = true;
            // isDefault stays true unless every port check passes.
            try
            {
                List<int> list = new List<int>();
                // The MG port reserves two ports, MG and MG+1, as its range label shows.
                list.Add(int.Parse(this.m_txtBoxMediaGatewayPort.Text));
                // The MG text is parsed again so the pre-increment yields MG+1 without touching
                // the value already added. For example, 4510 gives 4511.
                var mgTcpPort = int.Parse(this.m_txtBoxMediaGatewayPort.Text);
                list.Add(++mgTcpPort);

                // Each accepted port joins the list, so later fields are compared with every
                // earlier one. For example, MG 4510 with SSL 4511 collides with MG+1 and is
                // rejected. The && chain stops at the first collision.
                if (!this.Duplicate(ref list, int.Parse(this.m_txtBoxHttpPort.Text))
                 && !this.Duplicate(ref list, int.Parse(this.m_txtBoxRTSPPort.Text))
                 && !this.Duplicate(ref list, int.Parse(this.m_txtBoxSSLPort.Text)) 
                 && !this.Duplicate(ref list, int.Parse(this.m_txtBoxMulticastPort.Text)))
                {
                    // The second ports are checked only after all the base ports are in the list,
                    // so SSL+1 equal to the HTTP port is still caught. With the defaults the list
                    // ends as 4510, 4511, 4514, 4515, 4512, 1000, 4513, 4516, 4517.
                    var sslTcpPort = int.Parse(this.m_txtBoxSSLPort.Text);
                    if (!this.Duplicate(ref list, ++sslTcpPort))
                    {
                        var rtspTcpPort = int.Parse(this.m_txtBoxRTSPPort.Text);
                        // rtspTcpPort is incremented in place twice, so the two checks test RTSP+1
                        // and then RTSP+2. For a default RTSP port of 4515 that is 4516, then
                        // 4517.
                        if (!this.Duplicate(ref list, ++rtspTcpPort))
                        {
                            if (!this.Duplicate(ref list, ++rtspTcpPort))
                            {
                                // This is reached only when all nine ports are distinct. The HTTP
                                // and multicast boxes have no SetPort handler, so a "0" typed
                                // there is never replaced before this check.
                                isDefault = false;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Reached when any port field is empty or can't be parsed. InitUI then replaces
                // every edit on the panel with the stored values.
                MessageBox.Show(MediaGatewayFormLanguage.m_strInsertRightPort);
                this.InitUI();
                return null;
            }

            // A collision shows a different message from the parse failure above. For example,
            // HTTP 4515 with RTSP 4515 stops the chain at the RTSP check and lands here.
            if (isDefault)
            {
                MessageBox.Show(MediaGatewayFormLanguage.m_strConfirmPort);
                this.InitUI();
                return null;
            }

            currentValue.m_strMulticastPort = this.m_txtBoxMulticastPort.Text;
            currentValue.m_strMGPort = this.m_txtBoxMediaGatewayPort.Text;
            currentValue.m_strHttpPort = this.m_txtBoxHttpPort.Text;
            currentValue.m_strPTSPPort = this.m_txtBoxRTSPPort.Text;
            currentValue.m_strSSLPort = this.m_txtBoxSSLPort.Text;

            return currentValue;
        }

        /// <summary>
        /// determines whether an item is already in a list, and adds it otherwise
        /// </summary>
        /// <param name="strlist"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool Duplicate(ref List<int> strlist, int item)
        {
            // A true result leaves the list unchanged. After a false result the item is in the
            // list exactly once, so each port can be matched by later checks.
            if (strlist.Contains(item))
            {
                return true;
            }

            strlist.Add(item);
            return false;
        }

        #region 클래스
        /// <summary>
        /// These fields are filled only by a successful GetIPPortValue and hold the raw text, not
        /// parsed numbers.
        /// </summary>
        public class MediaGatewayValues
        {
            public string m_strMGPort = "";
            public string m_strHttpPort = "";
            /// <summary>
            /// This field holds the RTSP box text.
            /// </summary>
            public string m_strPTSPPort = "";
            public string m_strSSLPort = "";
            public string m_strMulticastPort = "";
            public string m_strMulticastStart = "";
            public string m_strMulticastEnd = "";

            public MediaGatewayValues()
            {
            }
        }

        #endregion

        /// <summary>
        /// Delegate for update.
        /// </summary>
        /// <param name="type"></param>
        public delegate void D_DeleMGUpdate(SERVICE_TYPE type);

        /// <summary>
        /// The designer wires this to the port label's Click; with an empty body, a click does
        /// nothing.
        /// </summary>
        private void m_lblPort_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only the digit filter runs here. The constructor's second KeyPress handler on the same
        /// box fires the update callback.
        /// </summary>
        private void TxtBoxMediaGatewayPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.HandleKeypress(e);
        }

        /// <summary>
        /// SetPort runs first and may rewrite the text, which raises this handler again for the new
        /// text before the outer call continues. The outer SetMgPortPlusOne then reads the box
        /// again, so the label matches the final text.
        /// </summary>
        private void TxtBoxMediaGatewayPort_TextChanged(object sender, EventArgs e)
        {
            this.SetPort(sender, m_strRegMGPort, "4510");
            this.SetMgPortPlusOne(this.m_txtBoxMediaGatewayPort.Text);
        }

        private void SetMgPortPlusOne(string str)
        {
            var s = 0;
            if (!int.TryParse(str, out s))
            {
                s = 4510;
            }
            
            // Empty text shows "( ~ )", and non-empty text that doesn't parse shows the range for
            // 4510. For example, "4600" shows "(4600 ~ 4601)".
            if (str != "")
            {
                this.m_lblMgPort.Text = ("(" + s + " ~ " + (s+1) + ")");
            }
            else
            {
                this.m_lblMgPort.Text = "( ~ )";
            }
        }

        private void TxtBoxSSLPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.HandleKeypress(e);
        }

        private void TxtBoxSSLPort_TextChanged(object sender, EventArgs e)
        {
            this.SetPort(sender, m_strSSLPort, "4512");

            var s = 0;
            // The box is read here rather than a captured value. A "0" that SetPort swapped for
            // the stored port therefore shows the stored port's range.
            if (!int.TryParse(this.m_txtBoxSSLPort.Text, out s))
            {
                s = 4512;
            }

            if (this.m_txtBoxSSLPort.Text != "")
            {
                // The SSL range covers SSL and SSL+1. For example, 4512 shows "(4512 ~ 4513)".
                this.m_lblSSLPortRange.Text = ("(" + s + " ~ " + (s + 1) + ")");
            }
            else
            {
                this.m_lblSSLPortRange.Text = "( ~ )";
            }
        }

        /// <summary>
        /// Setting Handled stops the key from reaching the text; backspace (character 8) and digits
        /// pass through.
        /// </summary>
        private void HandleKeypress(KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8)
            {
                e.Handled = true;
            }
        }

        private void SetPort(object sender, string strName, string iniValue)
        {
            // The three TextChanged handlers that call this each pass their own text box as
            // sender.
            TextBox txt = sender as TextBox;
            if (txt == null)
            {
                return;
            }

            // The stored value is read on every text change, even when it isn't used.
            string sPort = null;
            sPort = GetMediaGatewayIniValue(strName, iniValue);

            // Empty text is left alone so the field can be cleared while editing.
            if (txt.Text.Equals(""))
            {
                return;
            }

            // A plain "0" is replaced by the stored value. Setting Text here raises TextChanged
            // again.
            if (txt.Text.Equals("0"))
            {
                txt.Text = sPort;
                return;
            }

            int i = 0;
            // Text that doesn't parse, such as non-ASCII digits allowed by char.IsDigit, is left
            // as it is.
            if (int.TryParse(txt.Text, out i))
            {
                // MaxLength 4 caps typed and pasted input below 10000, so this branch only sees
                // text set in code, such as a stored value.
                if (i > 65535)
                {
                    txt.Text = sPort;
                    return;
                }
            }
        }

        private void TxtBoxRTSPPort_KeyPres(object sender, KeyPressEventArgs e)
        {
            this.HandleKeypress(e);
        }

        private void TxtBoxRTSPPort_TextChanged(object sender, EventArgs e)
        {
            this.SetPort(sender, m_strRegRTSPPort, "4515");

            var s = 0;
            // This follows the SSL handler, but unparsable text falls back to 4515 and the label
            // spans three ports.
            if (!int.TryParse(this.m_txtBoxRTSPPort.Text, out s))
            {
                s = 4515;
            }

            if (this.m_txtBoxRTSPPort.Text != "")
            {
                // The RTSP range spans three ports, RTSP to RTSP+2. For example, 4515 shows "(4515
                // ~ 4517)".
                this.m_lblRTSPPortRange.Text = ("(" + s + " ~ " + (s + 2) + ")");
            }
            else
            {
                this.m_lblRTSPPortRange.Text = "( ~ )";
            }
        }

        /// <summary>
        /// components is only disposed when it was created. base.Dispose also disposes the child
        /// controls the designer added.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region designer

        /// <summary>
        /// Positions set here are provisional; SetLanguage moves the text boxes and range labels
        /// once the label texts are known.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblMulticastEndIP = new System.Windows.Forms.Label();
            this.m_lblMulticastStartIP = new System.Windows.Forms.Label();
            this.m_lblMulticastPort = new System.Windows.Forms.Label();
            this.m_txtBoxMulticastPort = new System.Windows.Forms.TextBox();
            this.m_lblSSLPort = new System.Windows.Forms.Label();
            this.m_lblRTSPPort = new System.Windows.Forms.Label();
            this.m_lblHttpPort = new System.Windows.Forms.Label();
            this.m_lblPort = new System.Windows.Forms.Label();
            this.m_txtBoxMediaGatewayPort = new System.Windows.Forms.TextBox();
            this.m_txtBoxSSLPort = new System.Windows.Forms.TextBox();
            this.m_txtBoxHttpPort = new System.Windows.Forms.TextBox();
            this.m_txtBoxRTSPPort = new System.Windows.Forms.TextBox();
            this.m_groupBoxMediaGateway = new System.Windows.Forms.GroupBox();
            this.m_lblSSLPortRange = new System.Windows.Forms.Label();
            this.m_lblMgPort = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.m_ipTextBoxMulticastEnd = new IPTextBox.IPTextBox();
            this.m_ipTextBoxMulticastStart = new IPTextBox.IPTextBox();
            this.m_lblRTSPPortRange = new System.Windows.Forms.Label();
            this.m_groupBoxMediaGateway.SuspendLayout();
            this.SuspendLayout();
            //
            // m_lblPort
            //
            this.m_lblPort.AutoSize = true;
            this.m_lblPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblPort.Location = new System.Drawing.Point(29, 40);
            this.m_lblPort.Name = "m_lblPort";
            this.m_lblPort.Size = new System.Drawing.Size(30, 14);
            this.m_lblPort.TabIndex = 34;
            this.m_lblPort.Text = "Port";
            this.m_lblPort.Click += new System.EventHandler(this.m_lblPort_Click);
            //
            // m_lblSSLPort
            //
            this.m_lblSSLPort.AutoSize = true;
            this.m_lblSSLPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblSSLPort.Location = new System.Drawing.Point(5, 70);
            this.m_lblSSLPort.Name = "m_lblSSLPort";
            this.m_lblSSLPort.Size = new System.Drawing.Size(54, 14);
            this.m_lblSSLPort.TabIndex = 37;
            this.m_lblSSLPort.Text = "SSL Port";
            //
            // m_lblHttpPort
            //
            this.m_lblHttpPort.AutoSize = true;
            this.m_lblHttpPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblHttpPort.Location = new System.Drawing.Point(5, 100);
            this.m_lblHttpPort.Name = "m_lblHttpPort";
            this.m_lblHttpPort.Size = new System.Drawing.Size(65, 14);
            this.m_lblHttpPort.TabIndex = 35;
            this.m_lblHttpPort.Text = "HTTP Port";
            //
            // m_lblRTSPPort
            //
            this.m_lblRTSPPort.AutoSize = true;
            this.m_lblRTSPPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblRTSPPort.Location = new System.Drawing.Point(5, 130);
            this.m_lblRTSPPort.Name = "m_lblRTSPPort";
            this.m_lblRTSPPort.Size = new System.Drawing.Size(63, 14);
            this.m_lblRTSPPort.TabIndex = 36;
            this.m_lblRTSPPort.Text = "RTSP Port";
            //
            // m_txtBoxMediaGatewayPort
            //
            this.m_txtBoxMediaGatewayPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtBoxMediaGatewayPort.Location = new System.Drawing.Point(80, 36);
            this.m_txtBoxMediaGatewayPort.MaxLength = 4;
            this.m_txtBoxMediaGatewayPort.Name = "m_txtBoxMediaGatewayPort";
            this.m_txtBoxMediaGatewayPort.Size = new System.Drawing.Size(43, 22);
            this.m_txtBoxMediaGatewayPort.TabIndex = 38;
            this.m_txtBoxMediaGatewayPort.TextChanged += new System.EventHandler(this.TxtBoxMediaGatewayPort_TextChanged);
            this.m_txtBoxMediaGatewayPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtBoxMediaGatewayPort_KeyPress);
            //
            // m_txtBoxSSLPort
            //
            this.m_txtBoxSSLPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtBoxSSLPort.Location = new System.Drawing.Point(80, 66);
            this.m_txtBoxSSLPort.MaxLength = 4;
            this.m_txtBoxSSLPort.Name = "m_txtBoxSSLPort";
            this.m_txtBoxSSLPort.Size = new System.Drawing.Size(43, 22);
            this.m_txtBoxSSLPort.TabIndex = 39;
            this.m_txtBoxSSLPort.TextChanged += new System.EventHandler(this.TxtBoxSSLPort_TextChanged);
            this.m_txtBoxSSLPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtBoxSSLPort_KeyPress);
            //
            // m_txtBoxHttpPort
            //
            this.m_txtBoxHttpPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtBoxHttpPort.Location = new System.Drawing.Point(80, 100);
            this.m_txtBoxHttpPort.MaxLength = 4;
            this.m_txtBoxHttpPort.Name = "m_txtBoxHttpPort";
            this.m_txtBoxHttpPort.Size = new System.Drawing.Size(43, 22);
            this.m_txtBoxHttpPort.TabIndex = 40;
            //
            // m_txtBoxRTSPPort
            //
            this.m_txtBoxRTSPPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtBoxRTSPPort.Location = new System.Drawing.Point(80, 130);
            this.m_txtBoxRTSPPort.MaxLength = 4;
            this.m_txtBoxRTSPPort.Name = "m_txtBoxRTSPPort";
            this.m_txtBoxRTSPPort.Size = new System.Drawing.Size(43, 22);
            this.m_txtBoxRTSPPort.TabIndex = 41;
            this.m_txtBoxRTSPPort.TextChanged += new System.EventHandler(this.TxtBoxRTSPPort_TextChanged);
            this.m_txtBoxRTSPPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtBoxRTSPPort_KeyPres);
            //
            // m_lblRTSPPortRange
            //
            this.m_lblRTSPPortRange.AutoEllipsis = true;
            this.m_lblRTSPPortRange.AutoSize = true;
            this.m_lblRTSPPortRange.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblRTSPPortRange.Location = new System.Drawing.Point(this.m_txtBoxRTSPPort.Location.X + this.m_txtBoxRTSPPort.Width, 130);
            this.m_lblRTSPPortRange.Name = "m_lblRTSPPortRange";
            this.m_lblRTSPPortRange.Size = new System.Drawing.Size(90, 14);
            this.m_lblRTSPPortRange.TabIndex = 54;
            this.m_lblRTSPPortRange.Text = "(4510 ~ 4511)";
            //
            // m_groupBoxMediaGateway
            //
            this.m_groupBoxMediaGateway.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_groupBoxMediaGateway.Controls.Add(this.m_lblRTSPPortRange);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_lblSSLPortRange);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_lblMgPort);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_txtBoxSSLPort);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_lblSSLPort);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_txtBoxRTSPPort);
            this.m_groupBoxMediaGateway.Controls.Add(this.label1);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_txtBoxHttpPort);
            this.m_groupBoxMediaGateway.Controls.Add(this.label9);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_lblMulticastEndIP);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_txtBoxMediaGatewayPort);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_lblRTSPPort);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_ipTextBoxMulticastEnd);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_lblHttpPort);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_lblMulticastPort);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_lblMulticastStartIP);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_lblPort);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_txtBoxMulticastPort);
            this.m_groupBoxMediaGateway.Controls.Add(this.m_ipTextBoxMulticastStart);
            this.m_groupBoxMediaGateway.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_groupBoxMediaGateway.Location = new System.Drawing.Point(0, 0);
            this.m_groupBoxMediaGateway.Margin = new System.Windows.Forms.Padding(0);
            this.m_groupBoxMediaGateway.Name = "m_groupBoxMediaGateway";
            this.m_groupBoxMediaGateway.Padding = new System.Windows.Forms.Padding(0);
            this.m_groupBoxMediaGateway.Size = new System.Drawing.Size(447, 245);
            this.m_groupBoxMediaGateway.TabIndex = 42;
            this.m_groupBoxMediaGateway.TabStop = false;
            //
            // m_lblSSLPortRange
            //
            this.m_lblSSLPortRange.AutoEllipsis = true;
            this.m_lblSSLPortRange.AutoSize = true;
            this.m_lblSSLPortRange.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblSSLPortRange.Location = new System.Drawing.Point(126, 70);
            this.m_lblSSLPortRange.Name = "m_lblSSLPortRange";
            this.m_lblSSLPortRange.Size = new System.Drawing.Size(90, 14);
            this.m_lblSSLPortRange.TabIndex = 53;
            this.m_lblSSLPortRange.Text = "(4510 ~ 4511)";
            //
            // m_lblMgPort
            //
            this.m_lblMgPort.AutoEllipsis = true;
            this.m_lblMgPort.AutoSize = true;
            this.m_lblMgPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblMgPort.Location = new System.Drawing.Point(126, 40);
            this.m_lblMgPort.Name = "m_lblMgPort";
            this.m_lblMgPort.Size = new System.Drawing.Size(90, 14);
            this.m_lblMgPort.TabIndex = 52;
            this.m_lblMgPort.Text = "(4510 ~ 4511)";
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 14);
            this.label1.TabIndex = 51;
            this.label1.Text = "Port";
            //
            // label9
            //
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.White;
            this.label9.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label9.Location = new System.Drawing.Point(6, 166);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(63, 14);
            this.label9.TabIndex = 50;
            this.label9.Text = "Multicast";
            //
            // m_lblMulticastStartIP
            //
            this.m_lblMulticastStartIP.AutoSize = true;
            this.m_lblMulticastStartIP.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblMulticastStartIP.Location = new System.Drawing.Point(10, 190);
            this.m_lblMulticastStartIP.Name = "m_lblMulticastStartIP";
            this.m_lblMulticastStartIP.Size = new System.Drawing.Size(49, 14);
            this.m_lblMulticastStartIP.TabIndex = 34;
            this.m_lblMulticastStartIP.Text = "Start IP";
            //
            // m_ipTextBoxMulticastStart
            //
            this.m_ipTextBoxMulticastStart.BackColor = System.Drawing.SystemColors.Window;
            this.m_ipTextBoxMulticastStart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ipTextBoxMulticastStart.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ipTextBoxMulticastStart.Location = new System.Drawing.Point(80, 189);
            this.m_ipTextBoxMulticastStart.Name = "m_ipTextBoxMulticastStart";
            this.m_ipTextBoxMulticastStart.Size = new System.Drawing.Size(140, 18);
            this.m_ipTextBoxMulticastStart.TabIndex = 35;
            this.m_ipTextBoxMulticastStart.Text = "...";
            //
            // m_lblMulticastEndIP
            //
            this.m_lblMulticastEndIP.AutoSize = true;
            this.m_lblMulticastEndIP.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblMulticastEndIP.Location = new System.Drawing.Point(10, 220);
            this.m_lblMulticastEndIP.Name = "m_lblMulticastEndIP";
            this.m_lblMulticastEndIP.Size = new System.Drawing.Size(43, 14);
            this.m_lblMulticastEndIP.TabIndex = 35;
            this.m_lblMulticastEndIP.Text = "End IP";
            //
            // m_ipTextBoxMulticastEnd
            //
            this.m_ipTextBoxMulticastEnd.BackColor = System.Drawing.SystemColors.Window;
            this.m_ipTextBoxMulticastEnd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ipTextBoxMulticastEnd.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ipTextBoxMulticastEnd.Location = new System.Drawing.Point(80, 219);
            this.m_ipTextBoxMulticastEnd.Name = "m_ipTextBoxMulticastEnd";
            this.m_ipTextBoxMulticastEnd.Size = new System.Drawing.Size(140, 18);
            this.m_ipTextBoxMulticastEnd.TabIndex = 34;
            this.m_ipTextBoxMulticastEnd.Text = "...";
            //
            // m_lblMulticastPort
            //
            this.m_lblMulticastPort.AutoSize = true;
            this.m_lblMulticastPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblMulticastPort.Location = new System.Drawing.Point(this.m_ipTextBoxMulticastStart.Width + this.m_ipTextBoxMulticastStart.Location.X, 190);
            this.m_lblMulticastPort.Name = "m_lblMulticastPort";
            this.m_lblMulticastPort.Size = new System.Drawing.Size(30, 14);
            this.m_lblMulticastPort.TabIndex = 35;
            this.m_lblMulticastPort.Text = "Port";
            //
            // m_txtBoxMulticastPort
            //
            this.m_txtBoxMulticastPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtBoxMulticastPort.Location = new System.Drawing.Point(this.m_lblMulticastPort.Location.X + this.m_lblMulticastPort.Width, 188);
            this.m_txtBoxMulticastPort.MaxLength = 4;
            this.m_txtBoxMulticastPort.Name = "m_txtBoxMulticastPort";
            this.m_txtBoxMulticastPort.Size = new System.Drawing.Size(43, 22);
            this.m_txtBoxMulticastPort.TabIndex = 34;
            //
            // MediaGatewaySetupView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_groupBoxMediaGateway);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MediaGatewaySetupView";
            this.Size = new System.Drawing.Size(447, 188);
            this.m_groupBoxMediaGateway.ResumeLayout(false);
            this.m_groupBoxMediaGateway.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
