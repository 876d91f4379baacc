/*
 * Loads the media server's network and port settings, shows them for editing, and checks the
 * edited values before handing them to a caller. The constructor lists local addresses through
 * NICInfo into m_listIP and both NIC combo boxes, then fills the controls from the media gateway
 * INI through GetMediaGatewayIniValue and starts a file watcher that reloads them when config.ini
 * changes. Edits enable the Apply button, and Apply runs the delegate given to RegCallbackFunc.
 * GetIPPortValue is the single place that checks the controls: it returns a MediaGatewayValues
 * object, or null after showing a message and reloading the stored values. The form is locked
 * read-only while the media gateway service is running or starting.
 */
using RENSATO.SSM.Libraries.DataStructure;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Windows.Forms;


namespace ServiceClass.SSM.MediaGateway
{
    public partial class MediaGatewaySetupForm : Form
    {
        //레지스트리
        static string m_strRegMGAddress = "MGNIC1";
        /// <summary>
        /// These names are INI keys read through GetMediaGatewayIniValue; m_strRegMGAddress is
        /// declared above with the same static pattern. Several handlers pass them to SetPort,
        /// which uses the stored value to restore a port box.
        /// </summary>
        static string m_strRegMGPort = "MGPort";
        static string m_strRegSMAddress = "SMAddress";
        static string m_strRegSMPort = "SMPort";
        static string m_strRegMGAddress2 = "MGNIC2_IP";
        static string m_strRegMulticastPort = "MulticastPort";
        static string m_strRegMulticastStart = "MulticastStart";
        static string m_strRegMulticastEnd = "MulticastEnd";
        static string m_strRegSystemManagerPort = "SMPort";
        static string m_strRegHTTPPort = "HttpPort";
        static string m_strRegRTSPPort = "RtspPort";
        static string m_strSSLPort = "SSLPort";
        /// <summary>
        /// Stays a bare watcher with no path if the registry path check fails; FormClosed disposes
        /// it either way.
        /// </summary>
        FileSystemWatcher m_MGConfigIniWatcher = null;
        /// <summary>
        /// Holds only the delegate from the last RegCallbackFunc call; Callback does nothing while
        /// it is null.
        /// </summary>
        Callback_OK D_CallbackFunc = null;
        /// <summary>
        /// Lets InitNetworkCard and InitIPPort pass themselves to Invoke when they are called off
        /// the UI thread.
        /// </summary>
        public delegate void CallbackUI();  // callback 함수가 될 형태를 정의
        /// <summary>
        /// Callback calls it but does not read the Boolean it returns.
        /// </summary>
        public delegate Boolean Callback_OK(); // callback 함수가 될 형태를 정의 

        /// <summary>
        /// String holder filled by GetIPPortValue; any field that method does not set stays empty,
        /// for example m_strMGSubnet2 when NIC #2 is None.
        /// </summary>
        public class MediaGatewayValues
        {
            public string m_strMGAddress1 = "";
            public string m_strMGAddress2 = "";
            public string m_strMGSubnet2 = "";
            public string m_strMGPort = "";
            public string m_strSMAddress =  "";
            public string m_strSMPoprt = "";
            public string m_strMulticastPort = "";
            public string m_strMulticastStart = "";
            public string m_strMulticastEnd = "";
            public string m_strSystemManagerPort = "";
            public string m_strHttpPort = "";
            public string m_strPTSPPort = "";
            public string m_strSSLPort = "";
        }

        /// <summary>
        /// One entry per local address, added in the same order as the NIC #1 items, so index i in
        /// m_comboBoxNIC1 matches m_listIP[i]. Item2 is the address shown and compared, Item3 is
        /// read as the subnet for NIC #2.
        /// </summary>
        private List<Tuple<string, string, string>> m_listIP = new List<Tuple<string, string, string>>();

        /// <summary>
        /// Order matters: the address list has to be filled before InitNetworkCard, which selects
        /// items by their index in m_listIP.
        /// </summary>
        public MediaGatewaySetupForm()
        {
            InitializeComponent();

            // ReadIniConfig reads under the MEDIA_GATEWAY model type; switching back to APP right
            // after keeps later reads on the application settings.
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_GATEWAY);
            INI_VALUE.ReadIniConfig();
            CommUtil.SetModelType(MODEL_TYPE.APP);

            bool visibleValue = INI_VALUE.SHOW_MULTICAST_INSERT_CONTROL;
            visibleValue = true;
            m_lblMulticast.Visible = visibleValue;
            m_lblMulticastStartIP.Visible = visibleValue;
            m_lblMulticastEndIP.Visible = visibleValue;
            m_lblMulticastPort.Visible = visibleValue;
            m_ipTextBoxMulticastStart.Visible = visibleValue;
            m_ipTextBoxMulticastEnd.Visible = visibleValue;
            m_txtBoxMulticastPort.Visible = visibleValue;

            // Example: two interfaces with one and two addresses give three m_listIP entries, NIC
            // #1 items 0 to 2, and NIC #2 items "None" then 1 to 3.
            List<NetworkInterface> interfaces = NICInfo.GetNetworkInterface();
            // "None" sits at index 0 of NIC #2 only, so NIC #2 indexes are always one higher than
            // the matching m_listIP index.
            m_comboBoxNIC2.Items.Add("None");
            foreach (NetworkInterface ni in interfaces)
            {
                List<Tuple<string, string, string>> list = NICInfo.GetIpAddressList(ni);
                m_listIP.AddRange(list);

                for (int nCountIP = 0; nCountIP < list.Count; nCountIP++)
                {
                    m_comboBoxNIC1.Items.Add(ni.Name + " (" + list[nCountIP].Item2 + ")");
                    m_comboBoxNIC2.Items.Add(ni.Name + " (" + list[nCountIP].Item2 + ")");
                }
            }

            // Both calls set the selection and text of controls, which fires the change handlers
            // that enable Apply; SetupForm_Shown disables Apply again afterwards.
            InitNetworkCard();
            InitIPPort();

            // The watched folder comes from the registry value MediaServer\Path, which is read
            // before the watcher is set up.
            m_MGConfigIniWatcher = new FileSystemWatcher();
            string strMGRegPath = "";
            CommUtil.GetRegValue("MediaServer\\Path", ref strMGRegPath);
            if (File.Exists(strMGRegPath))
            {
                // Any exception while configuring the watcher is dropped, so the form still opens,
                // just without reloading on file changes.
                try
                {
                    m_MGConfigIniWatcher.Path = strMGRegPath;
                    m_MGConfigIniWatcher.NotifyFilter = NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.LastAccess | NotifyFilters.CreationTime;
                    m_MGConfigIniWatcher.Filter = "*.ini";
                    // Both events are raised on a worker thread, which is why the Init methods
                    // they call marshal onto the UI thread with Invoke.
                    m_MGConfigIniWatcher.Created += new System.IO.FileSystemEventHandler(m_MGConfigIniWather_Created);
                    m_MGConfigIniWatcher.Changed += new FileSystemEventHandler(m_MGConfigIniWatcher_Changed);
                    m_MGConfigIniWatcher.EnableRaisingEvents = true;
                }
                catch
                {                    
                }                
            }
        }

        /// <summary>
        /// Reacts only to config.ini or Config.ini, reloading the port and address fields before
        /// the NIC selections.
        /// </summary>
        void m_MGConfigIniWatcher_Changed(object sender, FileSystemEventArgs e)
        {   
            if (e.Name == "config.ini" || e.Name == "Config.ini")
            {             
                InitIPPort();//IP,PORT 초기화
                InitNetworkCard();
            }
        }

        /// <summary>
        /// Same reload as the Changed handler, for when the config file is created.
        /// </summary>
        void m_MGConfigIniWather_Created(object sender, FileSystemEventArgs e)
        {   
            if (e.Name == "config.ini" || e.Name == "Config.ini")
            {                
                InitIPPort();//IP,PORT 초기화
                InitNetworkCard();                
            }
        }

        /// <summary>
        /// Replaces any earlier delegate; only one receiver is kept.
        /// </summary>
        public void RegCallbackFunc(Callback_OK func)
        {
            D_CallbackFunc = func;
        }

        /// <summary>
        /// Called from the Apply button; the delegate's return value is ignored.
        /// </summary>
        public void Callback()
        {
        	if (D_CallbackFunc != null)
        	{
                D_CallbackFunc();
        	}
        } 

        /// <summary>
        /// Picks the NIC combo box items that match the addresses saved in the INI, falling back to
        /// the first item for NIC #1 and to "None" for NIC #2.
        /// </summary>
        public void InitNetworkCard()
        {
            // When called from the watcher thread, this re-runs the method on the UI thread
            // through Invoke and returns, so the combo boxes are only touched on the UI thread.
            if(this.InvokeRequired)
            {
                 // 호출이 다른 쓰레드에서 왔음
                 CallbackUI callback = new CallbackUI(InitNetworkCard);
                 this.Invoke(callback);
                 return;
            }

            // A missing key reads as "Any Address", which selects the first address in the list.
            string strMGAddress = GetMediaGatewayIniValue(m_strRegMGAddress, "Any Address");
            if (strMGAddress != null && m_listIP.Count > 0)
            {
                if (strMGAddress.Equals("Any Address") == true)
                {
                    m_comboBoxNIC1.SelectedIndex = 0;
                }
                else
                {
                    bool bCheckIp = false;
                    for (int nCountIP = 0; nCountIP < m_listIP.Count; nCountIP++)
                    {
                        string strIPv4Address = (string)m_listIP[nCountIP].Item2;
                        if (strMGAddress.Equals(strIPv4Address) == true)
                        {
                            // Valid because NIC #1 items and m_listIP were filled in the same
                            // order.
                            m_comboBoxNIC1.SelectedIndex = nCountIP;
                            bCheckIp = true;
                            break;
                        }
                    }

                    // A saved address that no longer exists on this machine also falls back to the
                    // first item.
                    if(bCheckIp == false)
                    {
                        m_comboBoxNIC1.SelectedIndex = 0;
                    }
                }                
            }
            else
            {
                // With no local addresses there is nothing to select, so NIC #1 is left empty.
                m_comboBoxNIC1.SelectedIndex = -1;
            }

            // An empty value means NIC #2 is unused and maps to the "None" item.
            string strMGAddress2 = GetMediaGatewayIniValue(m_strRegMGAddress2, "");
            if (strMGAddress2 != null && m_listIP.Count > 0)
            {
                if (strMGAddress2.Equals("") == true)
                {
                    m_comboBoxNIC2.SelectedIndex = 0;
                }
                else
                {
                    bool bCheckIp = false;
                    for (int nCountIP = 0; nCountIP < m_listIP.Count; nCountIP++)
                    {
                        string strIPv4Address = (string)m_listIP[nCountIP].Item2;
                        if (strMGAddress2.Equals(strIPv4Address) == true)
                        {
                            // The +1 skips the "None" item; for example, a match at m_listIP[2]
                            // selects NIC #2 item 3.
                            m_comboBoxNIC2.SelectedIndex = nCountIP + 1;
                            bCheckIp = true;
                            break;
                        }
                    }

                    if (bCheckIp == false)
                    {
                        m_comboBoxNIC2.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                // With no local addresses only "None" exists, so it is selected.
                m_comboBoxNIC2.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills every port and IP box from the INI, using built-in defaults for missing keys; it
        /// also runs as the reset after GetIPPortValue rejects input.
        /// </summary>
        public void InitIPPort()
        {            
            if (this.InvokeRequired)
            {
                // 호출이 다른 쓰레드에서 왔음
                CallbackUI callback = new CallbackUI(InitIPPort);
                this.Invoke(callback);
                return;
            }

            // Each assignment fires that box's TextChanged handler, so SetPort checks the loaded
            // value and may enable Apply.
            m_txtBoxMediaGatewayPort.Text = GetMediaGatewayIniValue(m_strRegMGPort, "4510");//MediaGateway          
            m_txtBoxHttpPort.Text = GetMediaGatewayIniValue(m_strRegHTTPPort, "4512");//HTTP
            m_txtBoxRTSPPort.Text = GetMediaGatewayIniValue(m_strRegRTSPPort, "4513");//RTSP

            m_iptxtBoxSystemManager.Text = GetMediaGatewayIniValue(m_strRegSMAddress, "127.0.0.1");//SystemManager
            m_txtBoxSystemManagerPort.Text = GetMediaGatewayIniValue(m_strRegSMPort, "9999");//SystemManager         
            
            m_txtBoxMulticastPort.Text = GetMediaGatewayIniValue(m_strRegMulticastPort, "1000");//Multicast                        
            m_ipTextBoxMulticastStart.Text = GetMediaGatewayIniValue(m_strRegMulticastStart, "224.0.0.1");//Muticast IP
            m_ipTextBoxMulticastEnd.Text = GetMediaGatewayIniValue(m_strRegMulticastEnd, "224.0.0.254");//Multicast IP

            m_txtBoxSSLPort.Text = GetMediaGatewayIniValue(m_strSSLPort, "4514");//SSL

            // Refreshes the "(port ~ port+1)" label because the media server port uses two ports.
            SetMgPortPlusOne(m_txtBoxMediaGatewayPort.Text);
        }

        /// <summary>
        /// Locks or unlocks all editing controls together, using the enabled state of NIC #1 to
        /// tell whether anything changes.
        /// </summary>
        public void ChangeEnable(bool value)
        {
            // Repeated calls with the same value do nothing, so values are not reloaded twice.
            if (m_comboBoxNIC1.Enabled != value)
            {
                // Before locking, the stored values are reloaded so the locked form shows what is
                // saved rather than unsaved edits.
                if(value == false)
                {
                    InitIPPort();
                    InitNetworkCard();
                }

                m_comboBoxNIC1.Enabled = value;
                m_comboBoxNIC2.Enabled = value;
                m_txtBoxMediaGatewayPort.Enabled = value;
                m_txtBoxHttpPort.Enabled = value;
                m_txtBoxRTSPPort.Enabled = value;
                m_iptxtBoxSystemManager.Enabled = value;
                m_txtBoxSystemManagerPort.Enabled = value;
                m_ipTextBoxMulticastStart.Enabled = value;
                m_ipTextBoxMulticastEnd.Enabled = value;
                m_txtBoxMulticastPort.Enabled = value;

                // Apply is only turned off here, never on; it is enabled again only by an edit.
                if (value == false)
                {
                    m_btnApply.Enabled = value;
                }

                m_txtBoxSSLPort.Enabled = value;
            }
        }
        
        /// <summary>
        /// Sets the label texts for the chosen language, then moves the port boxes so they start
        /// after the widest label.
        /// </summary>
        public void SetLanguage(LANGUAGE_TYPE Lng)
        {
            MediaGatewayFormLanguage.SetLanguage(Lng);

            string strFontName = CommUtil.GetDefaultFont();
            // The font is set first because the auto-sized labels get their widths from it, and
            // the layout below measures those widths.
            this.Font = new System.Drawing.Font(strFontName, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            m_lblSystemManager.Text = MediaGatewayFormLanguage.m_strSystemManager;
            m_lblMediaGateway.Text = MediaGatewayFormLanguage.m_strMediaGateway;
            m_lblSystemManagerIP.Text = MediaGatewayFormLanguage.m_strIP;
            m_lblMulticastPort.Text = MediaGatewayFormLanguage.m_strPort;
            m_lblPort.Text = MediaGatewayFormLanguage.m_strPort;
            m_lblMulticastPort.Text = MediaGatewayFormLanguage.m_strPort;
            m_SystemManagerPort.Text = MediaGatewayFormLanguage.m_strPort;
            m_btnOK.Text = MediaGatewayFormLanguage.m_strOK;
            m_btnApply.Text = MediaGatewayFormLanguage.m_strApply;
            m_btnCancel.Text = MediaGatewayFormLanguage.m_strCancel;
            m_lblHttpPort.Text = "HTTP " + MediaGatewayFormLanguage.m_strPort;
            m_lblRTSPPort.Text = "RTSP " + MediaGatewayFormLanguage.m_strPort;
            m_lblSSLPort.Text = "SSL " + MediaGatewayFormLanguage.m_strPort;

            // Port와 HTTP, RTSP Label의 크기를 확인하여 크기가 더 길 경우, Port text box의 표시 위치를 변경.
            int nAddPoint = m_comboBoxNIC2.Location.X;
            // Each entry is a label's right edge plus a 10 pixel gap. Example with the designer
            // sizes: SSL Port at X 15, width 54 gives 79, which is more than the NIC #2 X of 78,
            // so the four port boxes move to X 79.
            int[] nText = new int[4];
            int nMax2 = 0;
            int nPortW = m_txtBoxMediaGatewayPort.Width;
            nText[0] = m_lblPort.Location.X + m_lblPort.Width + 10;
            nText[1] = m_lblSSLPort.Location.X + m_lblSSLPort.Width + 10;
            nText[2] = m_lblHttpPort.Location.X + m_lblHttpPort.Width + 10;
            nText[3] = m_lblRTSPPort.Location.X + m_lblRTSPPort.Width + 10;
            nMax2 = nText.Max();
            // Otherwise the boxes line up with the NIC combo boxes, so a shorter label in another
            // language moves them back.
            if (nMax2 > nAddPoint)
            {
                m_txtBoxMediaGatewayPort.Location = new Point(nMax2, m_txtBoxMediaGatewayPort.Location.Y);
                m_txtBoxSSLPort.Location = new Point(nMax2, m_txtBoxSSLPort.Location.Y);
                m_txtBoxHttpPort.Location = new Point(nMax2, m_txtBoxHttpPort.Location.Y);
                m_txtBoxRTSPPort.Location = new Point(nMax2, m_txtBoxRTSPPort.Location.Y);
                // The range labels are placed just right of the port box, at the box width (100 in
                // the designer) past its left edge.
                m_lblMgPort.Location = new Point(nPortW + nMax2, m_lblMgPort.Location.Y);
                m_lblSSLPortRange.Location = new Point(nPortW + nMax2, m_lblSSLPortRange.Location.Y);
            }
            else
            {
                m_txtBoxMediaGatewayPort.Location = new Point(nAddPoint, m_txtBoxMediaGatewayPort.Location.Y);
                m_txtBoxSSLPort.Location = new Point(nAddPoint, m_txtBoxSSLPort.Location.Y);
                m_txtBoxHttpPort.Location = new Point(nAddPoint, m_txtBoxHttpPort.Location.Y);
                m_txtBoxRTSPPort.Location = new Point(nAddPoint, m_txtBoxRTSPPort.Location.Y);
                m_lblMgPort.Location = new Point(nPortW + nAddPoint, m_lblMgPort.Location.Y);
                m_lblSSLPortRange.Location = new Point(nPortW + nAddPoint, m_lblSSLPortRange.Location.Y);
            }

            // SystemManager Port Label의 크기를 확인하여 크기가 더 길 경우, SystemManager IP, Port 입력창의 표시 위치를 변경.
            int nMax3 = 0;
            // Only the System Manager port label is measured; its IP label is not measured.
            nMax3 = m_SystemManagerPort.Location.X + m_SystemManagerPort.Width + 10;
            if (nMax3 > nAddPoint)
            {
                m_iptxtBoxSystemManager.Location = new Point(nMax3, m_iptxtBoxSystemManager.Location.Y);
                m_txtBoxSystemManagerPort.Location = new Point(nMax3, m_txtBoxSystemManagerPort.Location.Y);
            }
            else
            {
                m_iptxtBoxSystemManager.Location = new Point(nAddPoint, m_iptxtBoxSystemManager.Location.Y);
                m_txtBoxSystemManagerPort.Location = new Point(nAddPoint, m_txtBoxSystemManagerPort.Location.Y);
            }
        }


        /// <summary>
        /// Returns true if the port is already in the list; otherwise adds it and returns false, so
        /// each call both checks a port and records it.
        /// </summary>
        private bool Duplicate(ref List<int> strlist, int item)
        {
            if (strlist.Contains(item))
            {
                return true;
            }

            strlist.Add(item);
            return false;
        }

        /// <summary>
        /// 사용자가 입력, 선택한 IP와 Port Information을 얻는다.
        /// </summary>
        /// <returns></returns>
        public MediaGatewayValues GetIPPortValue()
        {
            // Checks the controls in order: multicast start address, NIC #1, NIC #2, port clashes,
            // System Manager IP. The first failure shows a message, reloads stored values, and
            // returns null, so callers must handle null as a refusal.
            MediaGatewayValues IPPortValue = new MediaGatewayValues();
            bool bCheck;

            try
            {
                // Only the first part of the start address is checked, and it must be 224 to 239;
                // a first part that is not a number throws, and the empty catch then lets the
                // value through unchecked.
                string[] strIp = m_ipTextBoxMulticastStart.Text.Split('.');
                if (strIp != null)
                {                 
                   if (Convert.ToInt32(strIp[0]) < 224 || Convert.ToInt32(strIp[0]) >= 240)
                   {                     
                       MessageBox.Show(MediaGatewayFormLanguage.m_strMulticastIPDClass);
                       InitIPPort();
                       return null;
                   }                    
                }

            }
            catch { }


            IPPortValue.m_strMulticastPort = m_txtBoxMulticastPort.Text;
            IPPortValue.m_strMulticastStart = m_ipTextBoxMulticastStart.Text;
            IPPortValue.m_strMulticastEnd = m_ipTextBoxMulticastEnd.Text;

            // The selected item is used only if the text still equals it; typed text gets one of
            // the branches below.
            if (m_comboBoxNIC1.SelectedIndex >= 0 && m_comboBoxNIC1.Text.Equals(m_comboBoxNIC1.Items[m_comboBoxNIC1.SelectedIndex].ToString()))
            {
                IPPortValue.m_strMGAddress1 = m_listIP[m_comboBoxNIC1.SelectedIndex].Item2;
            }
            else if (m_comboBoxNIC1.Text.Equals("Any Address"))
            {
                // "Any Address" maps to the first listed address; with an empty m_listIP this
                // index throws.
                IPPortValue.m_strMGAddress1 = m_listIP[0].Item2;
            }
            else if (IsIPAddress(m_comboBoxNIC1.Text))            
            {
                IPPortValue.m_strMGAddress1 = m_comboBoxNIC1.Text;                
            }    
            else
            {
                // Text that equals some item but not the selected one is accepted and leaves
                // m_strMGAddress1 empty; text that matches no item is refused.
                string strTemp = m_comboBoxNIC1.Text;
                bool isCheck = false;
                for (int i = 0; i < m_comboBoxNIC1.Items.Count; i++)
                {
                    if (strTemp == m_comboBoxNIC1.Items[i].ToString())
                        isCheck = true;

                    if (isCheck == true)
                        break;
                }

                if (isCheck == false)
                {
                    MessageBox.Show(MediaGatewayFormLanguage.m_strInsertWrongIP);
                    InitNetworkCard();
                    InitIPPort();
                    return null;
                }
            }

            // Index 0 is "None", so listed addresses are read at SelectedIndex - 1, together with
            // their subnet.
            if (m_comboBoxNIC2.SelectedIndex != -1 && m_comboBoxNIC2.Text.Equals(m_comboBoxNIC2.Items[m_comboBoxNIC2.SelectedIndex].ToString()))
            {
                if (m_comboBoxNIC2.SelectedIndex == 0)
                {
                    IPPortValue.m_strMGAddress2 = "";//ANY ADDRESS 설정이니까 제외
                }
                else if(m_comboBoxNIC2.SelectedIndex >= 1)
                {
                    IPPortValue.m_strMGAddress2 = m_listIP[m_comboBoxNIC2.SelectedIndex - 1].Item2;
                    IPPortValue.m_strMGSubnet2 = m_listIP[m_comboBoxNIC2.SelectedIndex - 1].Item3;
                }
            }
            else if (m_comboBoxNIC2.Text.Equals(""))
            {
                IPPortValue.m_strMGAddress2 = "";
            }
            else if(m_comboBoxNIC2.Text.Equals("None") == false)
            {
                if (IsIPAddress(m_comboBoxNIC2.Text))
                {
                    IPPortValue.m_strMGAddress2 = m_comboBoxNIC2.Text;
                    IPPortValue.m_strMGSubnet2 = "255.255.255.0";
                }
                else
                {
                    MessageBox.Show(MediaGatewayFormLanguage.m_strInsertWrongIP);
                    InitNetworkCard();
                    InitIPPort();
                    return null;
                }
            }            
            else
            {
                IPPortValue.m_strMGAddress2 = "";
            }
            
            bCheck = true;            
            try
            {
                // Seeds the list with the media server port and the next port. Example: 4510 adds
                // 4510 and 4511, so an HTTP port of 4511 counts as a clash.
                List<int> strPortlist = new List<int>();
                strPortlist.Add(Int32.Parse(m_txtBoxMediaGatewayPort.Text));
                int intPort4511 = Int32.Parse(m_txtBoxMediaGatewayPort.Text);
                intPort4511++;
                strPortlist.Add(intPort4511);
                bool isPortCheck = true;                
                
                // Each port is recorded only if all earlier ones were distinct; isPortCheck turns
                // false only when HTTP, RTSP, System Manager, SSL and SSL+1 all differ. The
                // multicast port is not in this list.
                if (!Duplicate(ref strPortlist, Int32.Parse(m_txtBoxHttpPort.Text)))
                {
                    if (!Duplicate(ref strPortlist, Int32.Parse(m_txtBoxRTSPPort.Text)))
                    {
                        if (!Duplicate(ref strPortlist, Int32.Parse(m_txtBoxSystemManagerPort.Text)))
                        {
                            if (!Duplicate(ref strPortlist, Int32.Parse(m_txtBoxSSLPort.Text)))
                            {
                                int intSSLPort = Int32.Parse(m_txtBoxSSLPort.Text);
                                intSSLPort++;
                                if (!Duplicate(ref strPortlist, intSSLPort))
                                {
                                    isPortCheck = false;
                                }
                            }
                        }
                    }
                }
                
                if(isPortCheck == false)
                    bCheck = false;
            }
            catch
            {                
                // Reached when any port box is empty or not a valid number, since Int32.Parse
                // throws.
                MessageBox.Show(MediaGatewayFormLanguage.m_strInsertRightPort);
                InitIPPort();
                return null;
            }
            // bCheck still true means some port clashed.
            if (bCheck == true)
            {
                MessageBox.Show(MediaGatewayFormLanguage.m_strConfirmPort);
                InitIPPort();
                return null;
            }

            // Uses the stricter IsIPAddress rather than only IPAddress.TryParse, so shortened
            // forms such as "10.1" are refused.
            if (IsIPAddress(m_iptxtBoxSystemManager.Text) == false)
            {
                MessageBox.Show(MediaGatewayFormLanguage.m_strInsertWrongIP);
                InitIPPort();
                return null;
            }
            IPPortValue.m_strSMAddress = m_iptxtBoxSystemManager.Text;
            IPPortValue.m_strMGPort = m_txtBoxMediaGatewayPort.Text;
            IPPortValue.m_strSystemManagerPort = m_txtBoxSystemManagerPort.Text;
            IPPortValue.m_strHttpPort = m_txtBoxHttpPort.Text;
            IPPortValue.m_strPTSPPort = m_txtBoxRTSPPort.Text;
            IPPortValue.m_strSSLPort = m_txtBoxSSLPort.Text;
            return IPPortValue;
        }

        /// <summary>
        /// Combebox에서 Item이 길 경우 보여지게 하는 기능
        /// </summary>
        /// <param name="sender"></param>
        private void DropDown(object sender)
        {
            // Widens the drop-down list to fit its longest item and never narrows it below the
            // current width.
            ComboBox senderComboBox = (ComboBox)sender;
            int width = senderComboBox.DropDownWidth - (SystemInformation.VerticalScrollBarWidth * 2);
            Graphics g = senderComboBox.CreateGraphics();
            Font font = senderComboBox.Font;
            // Room for a scrollbar is added to each width only when there are more items than
            // MaxDropDownItems, which is when the list scrolls.
            int vertScrollBarWidth = (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;

            foreach (string s in ((ComboBox)sender).Items)
            {
                int newWidth = (int)g.MeasureString(s, font).Width + vertScrollBarWidth;
                if (width < newWidth) 
                {
                    width = newWidth;
                }
            }
            // Adds back the two scrollbar widths taken off when the starting width was computed.
            senderComboBox.DropDownWidth = width + (SystemInformation.VerticalScrollBarWidth * 2);

            g.Dispose();
        }
        /// <summary>
        /// 사용자로부터 입력받은 키값을 확인
        /// </summary>
        /// <param name="e"></param>
        private void HandleKeypress(KeyPressEventArgs e)
        {
            // Blocks every key except digits and backspace; text changed in other ways, such as
            // pasting, is checked by SetPort instead.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// 네트워크 카드 1(네트워크 카드 1과 IP1(ip1과 port2)를 확인하여 드롭다운 창이 길 경우 글자 확인 가능
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxNIC1_DropDown(object sender, EventArgs e)
        {
            DropDown(sender);
        }
        /// <summary>
        /// 네트워크 카드 1의 키값의 변화를 확인하여 apply 띄우기.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxNic1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing in the combo box counts as an edit even if the text ends up the same.
            m_btnApply.Enabled = true;       
        }
        /// <summary>
        /// 네트워크 카드1을(를) 선택해 apply 버튼 띄우기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxNic1_SelectedValueChanged(object sender, EventArgs e)
        {
            m_btnApply.Enabled = true;
        }
        /// <summary>
        /// 네트워크 카드 2의 드롭다운 창이 길 경우 글자 확인 가능
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxNIC2_DropDown(object sender, EventArgs e)
        {
            DropDown(sender);
        }
        /// <summary>
        /// 네트워크 카드 2의 키값의 변화를 확인하여 apply 띄우기.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxNic2_KeyPress(object sender, KeyPressEventArgs e)
        {
            m_btnApply.Enabled = true;    
        }
        /// <summary>
        /// 네트워크 카드 2을(를) 선택해 apply 버튼 띄우기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxNic2_SelectedValueChanged(object sender, EventArgs e)
        {
            m_btnApply.Enabled = true;
        }
        /// <summary>
        /// 사용자로부터 입력받은 키값 확인
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxMediaGatewayPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            HandleKeypress(e);
        }
        /// <summary>
        /// 텍스트 변화를 읽어 port 1(1과 port 2(+1))자리에 있는 내용을 변경하여 보여줌
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxMediaGatewayPort_TextChanged(object sender, EventArgs e)
        {
            // SetPort may replace the text with the stored value, and that nested TextChanged also
            // updates the label, so the range label always matches the final text.
            SetPort(sender, MediaGatewaySetupForm.m_strRegMGPort, "4510");
            SetMgPortPlusOne(m_txtBoxMediaGatewayPort.Text);
        }

        /// <summary>
        /// Example: "4600" shows "(4600 ~ 4601)"; non-empty text that is not a number shows the
        /// 4510 default range, and empty text shows "( ~ )".
        /// </summary>
        private void SetMgPortPlusOne(string str)
        {
            int Port = 0;

            if (!Int32.TryParse(str, out Port))
            {
                Port = 4510;
            }

            if(str != "")
            {
                m_lblMgPort.Text = "(" + Port.ToString() + " ~ " + (Port + 1).ToString() + ")";
            }
            else
            {
                m_lblMgPort.Text = "( ~ )";
            }            
        }

        /// <summary>
        /// 질의한 IP Adaptor의 Mac address를 얻어오는 것.
        /// </summary>
        /// <param name="m_listIP"></param>
        /// <param name="idx"></param>
        /// <returns></returns>
        public string GetMacAddress(ref List<SystemControl.IP_ADAPTER_INFO> m_listIP, int idx)
        {
            // Formats the first six bytes of Address as dash-separated hex pairs, such as
            // 00-1A-2B-3C-4D-5E; it returns null when Address is null. The m_listIP parameter is
            // the list passed in, not the field with the same name.
            if (m_listIP[idx].Address != null)
            {
                return string.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
                          m_listIP[idx].Address[0], m_listIP[idx].Address[1],
                          m_listIP[idx].Address[2], m_listIP[idx].Address[3],
                          m_listIP[idx].Address[4], m_listIP[idx].Address[5]);
            }
            return null;
        }

        /// <summary>
        /// Reads a value under the MediaServer registry path; a failed read returns an empty
        /// string, so a missing value and an empty value look the same.
        /// </summary>
        public static string GetMediaGateWayRegValue(string str_val)
        {
            string val = "";
            if (CommUtil.GetRegValue("MediaServer\\"+str_val, ref val))            
            {
                return val;
            }
            else
            {
                return "";
            }           
        }
        /// <summary>
        /// 미디어 게이트 웨이의 INI 설정값을 얻어온다.
        /// </summary>
        /// <param name="strKeyValue"></param>
        /// <param name="strOri"></param>
        /// <returns></returns>        
        public static string GetMediaGatewayIniValue(string strKeyValue, string strOri)
        {
            // SystemConfig reads the configuration for the current model type, so the type is
            // switched to MEDIA_GATEWAY just for this read and set back to APP afterwards. The
            // setting is shared, so every read goes through this pair of calls.
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_GATEWAY);
            string val = SystemConfig.GetValue(strKeyValue, strOri);
            CommUtil.SetModelType(MODEL_TYPE.APP);            
            return val;
        }
        /// <summary>
        /// 입력받은 문자열을 Ip로 변경해본다.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsIPAddress(string str)
        {
            // IPAddress.TryParse alone also accepts IPv6 and shortened IPv4 forms, so the checks
            // below also require four dotted decimal parts.
            string subnet = str;
            IPAddress address;

            if (IPAddress.TryParse(subnet, out address) == false)
            {
                return false;
            }

            // Check Subnet
            if (str.IndexOf(".") == str.Length) // . 으로 끝나고 0.0.0 혹은 0.0.0. 동으로 입력될 때.
            {
                return false;
            }

            string[] temp = null;

            try
            {
                temp = str.Split('.');
            }
            catch
            {
                return false;
            }

            // Example: "10.1" passes TryParse but splits into two parts and is refused here.
            if (temp.Length != 4)
            {
                return false;
            }

            for (int i = 0; i < temp.Length; i++)
            {
                int num = 0;

                if (!Int32.TryParse(temp[i], out num))
                {
                    return false;
                }

                if (num < 0 || num > 255)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 사용자가 Http의 Port의 텍스트를 수정시 Apply 버튼 활성화, Port 번호 확인
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxHttpPort_TextChanged(object sender, EventArgs e)
        {
            SetPort(sender, MediaGatewaySetupForm.m_strRegHTTPPort, "4512");
        }

        /// <summary>
        /// 사용자로부터 입력받은 키값을 확인
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxRTSPPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            HandleKeypress(e);
        }
        /// <summary>
        /// 사용자가 RTSP의 Port의 텍스트를 수정시 Apply 버튼 활성화, Port 번호 확인
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxRTSPPort_TextChanged(object sender, EventArgs e)
        {
            SetPort(sender, MediaGatewaySetupForm.m_strRegRTSPPort, "4513");
        }

        /// <summary>
        /// 사용자로부터 입력받은 키값을 확인
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxSystemManagerPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            HandleKeypress(e);
        }
        /// <summary>
        /// 사용자가 SystemManager의 Port의 텍스트를 수정시 Apply 버튼 활성화, Port 번호 확인
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxSystemManagerPort_TextChanged(object sender, EventArgs e)
        {
            SetPort(sender, MediaGatewaySetupForm.m_strRegSMPort, "9999");
        }

        /// <summary>
        /// 사용자로부터 입력받은 키값을 확인
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxMulticastStartPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            HandleKeypress(e);
        }
        /// <summary>
        /// 사용자가 MulticastStart의 Port의 텍스트를 수정시 Apply 버튼 활성화
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxMulticastStartPort_TextChanged(object sender, EventArgs e)
        {
            m_btnApply.Enabled = true;
        }

        /// <summary>
        /// 사용자로부터 입력받은 키값을 확인
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxMulticastEndPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            HandleKeypress(e);
        }
        /// <summary>
        /// 미디어 게이트웨이 멀티캐스트 엔드 포트 값 변경 Apply 버튼 활성화 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxMulticastEndPort_TextChanged(object sender, EventArgs e)
        {
            // Wired to the single multicast port box; unlike the other port boxes, it only enables
            // Apply, with no range check or reset.
            m_btnApply.Enabled = true;
        }
        /// <summary>
        /// 시스템 매니저 IP 변경 Apply 버튼 활성화 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IPTxtBoxSystemManager_OnClickIPTextBox(object sender, EventArgs e)
        {
            // Fires on a click in the IP box, so Apply turns on even if the address is not
            // changed.
            m_btnApply.Enabled = true;
        }
        /// <summary>
        /// 멀티캐스트 스타트 IP 변경 Apply 버튼 활성화
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IpTxtBoxMulticastIP_OnClickIPTextBox(object sender, EventArgs e)
        {
            m_btnApply.Enabled = true;
        }
        /// <summary>
        /// 사용자에게 받은 키 값 확인
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBoxHttpPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            HandleKeypress(e);
        }

        //Button Action ////////////////////////////////////////////////////////////////////

        /// <summary>
        /// "확인" 버튼을 클릭했을 때.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // OK closes the form without running the Apply callback or GetIPPortValue; the caller
            // decides what to do with DialogResult.OK.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// "취소" 버튼을 클릭했을 때.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // The stored values are reloaded before closing, so unsaved edits are dropped if the
            // same form instance is shown again.
            InitIPPort();//다시 입력시 기존의 정보 사용
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// "적용" 버튼을 클릭했을 때.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnApply_Click(object sender, EventArgs e)
        {
            // Apply is disabled after the callback whatever the callback returns, until the next
            // edit enables it.
            Callback();
            m_btnApply.Enabled = false;
            Trace.WriteLine("m_btnApply_Click 없어짐");
        }

        private void MediaGatewaySetupForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops file events from arriving after the form has closed.
            if(m_MGConfigIniWatcher != null)
                m_MGConfigIniWatcher.Dispose();            
        }

        private void SetupForm_Shown(object sender, EventArgs e)
        {
            // The service is queried twice; editing is locked while it is running or starting, and
            // allowed in any other state.
            if(SystemControl.GetStatusWin32Service(MediaGatewayService.m_strMediaGatewayService) == ServiceControllerStatus.Running ||
               SystemControl.GetStatusWin32Service(MediaGatewayService.m_strMediaGatewayService) == ServiceControllerStatus.StartPending)
            {
                ChangeEnable(false);
            }
            else
            {
                ChangeEnable(true);
            }

            // Loading and locking fired change handlers that enable Apply, so it is disabled last
            // to open with nothing pending.
            m_btnApply.Enabled = false;
        }

        private void TxtBoxSSLPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            HandleKeypress(e);
        }

        private void TxtBoxSSLPort_TextChanged(object sender, EventArgs e)
        {
            // The SSL port also uses the next port, which is why GetIPPortValue checks SSL+1 for
            // clashes. Its range label follows the same rules as SetMgPortPlusOne, with 4514 as
            // the default.
            SetPort(sender, MediaGatewaySetupForm.m_strSSLPort, "4514");

            int Port = 0;

            if (!Int32.TryParse(m_txtBoxSSLPort.Text, out Port))
            {
                Port = 4514;
            }

            if (m_txtBoxSSLPort.Text != "")
            {
                m_lblSSLPortRange.Text = "(" + Port.ToString() + " ~ " + (Port + 1).ToString() + ")";
            }
            else
            {
                m_lblSSLPortRange.Text = "( ~ )";
            }
        }

        /// <summary>
        /// Shared check for the media server, HTTP, RTSP, System Manager and SSL port boxes: empty
        /// text disables Apply, "0" or a number above 65535 is replaced by the stored INI value,
        /// and anything else enables Apply.
        /// </summary>
        private void SetPort(object sender, string strName, string iniValue)
        {
            TextBox txtBox = sender as TextBox;
            if (txtBox == null)
                return;

            string strLastValueUsedAsINI = null;
            // Read before the checks so the stored value, or the given default when the key is
            // missing, is ready to restore.
            strLastValueUsedAsINI = GetMediaGatewayIniValue(strName, iniValue);

            if (txtBox.Text.Equals(""))
            {
                m_btnApply.Enabled = false;
            }
            else if (txtBox.Text.Equals("0"))
            {
                // Setting Text raises TextChanged again, so this method runs once more with the
                // restored value, and that run is what enables Apply.
                txtBox.Text = strLastValueUsedAsINI;
            }
            else
            {
                int nVal = 0;
                if (Int32.TryParse(txtBox.Text, out nVal))
                {
                    // Example: "70000" is replaced by the stored value, such as 4512 for HTTP.
                    if (nVal > 65535)
                    {
                        txtBox.Text = strLastValueUsedAsINI;
                    }
                    else
                    {
                        m_btnApply.Enabled = true;
                    }
                }
                else
                {
                    // Text that cannot be parsed, such as a number too large for Int32, still
                    // enables Apply here; GetIPPortValue refuses it later when Int32.Parse throws.
                    m_btnApply.Enabled = true;
                }
            }
        }
    }

              
}
