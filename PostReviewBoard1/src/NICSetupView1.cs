/*
 * Shows the local network adapters in two drop-down lists, picks the saved first and second NIC
 * from the MediaGateway configuration, and on SetOption sends the chosen IP, subnet and MAC values
 * to the service executor and writes them to the NIC settings configuration. m_listMacIpSubnet is
 * the shared state: its entry i is NIC1 item i and NIC2 item i + 1, because NIC2 keeps a "not
 * used" entry at index 0. CommUtil.SetModelType selects which configuration later reads, writes
 * and messages apply to, so every such block sets it first and then sets it back to SUNAPI_SERVER.
 * Two one-shot timers drive the background work: one rebuilds the lists every five seconds, and
 * one fires the apply callback with "NIC" a second after a saved address is found not to match
 * what is shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;

using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.ServiceManager.Services.BaseService;
using RENSATO.SSM.ServiceManager.Views.NetworkSetting;
using Language = RENSATO.SSM.Libraries.DataStructure.Language;
using ServiceClass;

namespace PostReviewBoard1
{
    public partial class NICSetupView1 : UserControl
    {
        /// <summary>
        /// Plain holder that GetIPPortValue fills and SetOption reads; a field left as an empty
        /// string means no value was found for it.
        /// </summary>
        public class NICValues { 
            public NICValues() { 
            }
            public string m_strAutoNIC = "";
            public string m_strMGAddress1 = "";
            public string m_strMGAddress2 = "";
            public string m_strMGMac1 = "";
            public string m_strMGMac2 = "";
            public string m_strSubnet1 = "";
            public string m_strSubnet2 = "";
        }

        /// <summary>
        /// The control calls this with SERVICE_MANAGER_MANAGER on every selection change or key
        /// press in either list.
        /// </summary>
        public delegate void D_DeleNICUpdate(ServiceClass.SERVICE_TYPE Index);

        /// <summary>
        /// Static, so it is shared by all instances; SetLanguage fills it, and GetIPPortValue shows
        /// it when the NIC2 text is not an IPv4 address.
        /// </summary>
        public static string m_strInsertWrongIP = ""; 
        /// <summary>
        /// Keys read from the MediaGateway configuration by InitNetworkCard: the saved NIC1 address
        /// and the saved NIC2 address.
        /// </summary>
        private static string m_strRegMGAddress = "MGNIC1";    //MediaGateway위치
        private static string m_strRegMGAddress2 = "MGNIC2_IP";        //MediaGateway위치

        /// <summary>
        /// Keys written by SetOption while the model type is NIC_SETTING.
        /// </summary>
        private static string m_strRegIP1 = "IP1";     //IP key
        private static string m_strRegIP2 = "IP2";     //IP key

        private static string m_strRegMAC1 = "MAC1";     //Mac Key
        private static string m_strRegMAC2 = "MAC2";     //Mac Key

        /// <summary>
        /// SetOption writes "1" when NIC2 is not used and "2" otherwise.
        /// </summary>
        private static string m_strRegNICCount = "NIC_USE_COUNT";        //NIC count

        /// <summary>
        /// Localized display texts, filled in by SetLanguage. SetLanguage compares the controls
        /// against the values held here before it overwrites them, so they always hold the texts of
        /// the language applied last.
        /// </summary>
        private static string m_strNone = "";
        private static string m_strAnyAddress = "";
        private static string m_strNotUsed = "";
        private static string m_strSendtoClient = "";
        private static string m_strReceivefromDevice = "";

        private const int MAX_ADAPTER_ADDRESS_LENGTH = 8;
        private const int MAX_ADAPTER_NAME_LENGTH = 256;
        private const int MAX_ADAPTER_DESCRIPTION_LENGTH = 128;

        /// <summary>
        /// Set by NICUpdateCallback; null until then, and every handler checks for null before
        /// calling it.
        /// </summary>
        private D_DeleNICUpdate btnCallback = null;
        /// <summary>
        /// Set by RegisterCallBackFunc; InitNicValueTimerHandler keeps retrying until it is set.
        /// </summary>
        private NetworkSetting.ApplyCallback D_CallBackApplyFunc;

        /// <summary>
        /// One-shot timer armed for 1000 ms whenever a saved NIC address does not match the
        /// selected adapter.
        /// </summary>
        private System.Threading.Timer nicChangeTimer;
        /// <summary>
        /// One-shot timer that NicUpdateTimerHandler re-arms after each run, giving a poll every
        /// five seconds.
        /// </summary>
        private System.Threading.Timer ipListUpdateTimer;
        /// <summary>
        /// Stays false until the first InitNetworkCard finishes, so UpdateIPList does not try to
        /// restore selections while the lists are first being filled.
        /// </summary>
        private bool isInitNIC = false;

        /// <summary>
        /// Holds (MAC, IP, subnet) tuples in the same order as the NIC1 items; the NIC2 items are
        /// offset by one.
        /// </summary>
        private System.Collections.Generic.List<Tuple<string, string, string>> m_listMacIpSubnet = new System.Collections.Generic.List<Tuple<string, string, string>>();
        
        /// <summary>
        /// The order matters: the display texts must be set before the lists are filled, and the
        /// lists must be filled before saved selections can be matched against them.
        /// </summary>
        public NICSetupView1()
        {   
            InitializeComponent();
            // ReadIniConfig reads whichever configuration the current model type selects, so the
            // type is switched to MEDIA_GATEWAY only for this call.
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_GATEWAY);
            INI_VALUE.ReadIniConfig();
            CommUtil.SetModelType(MODEL_TYPE.SUNAPI_SERVER);

            // Sets the localized texts, including m_strNone, before UpdateIPList adds m_strNone as
            // the first NIC2 item.
            SetLanguage(LANGUAGE_TYPE.ENGLISH);

            // A timer built with only a callback does not start; nothing fires until Change is
            // called.
            nicChangeTimer = new System.Threading.Timer(InitNicValueTimerHandler);
            ipListUpdateTimer = new System.Threading.Timer(NicUpdateTimerHandler);
            // On this first call m_listMacIpSubnet is empty, so any adapter that has entries
            // counts as a change and both lists get filled. isInitNIC is still false, so no
            // restore runs.
            UpdateIPList();
            
            InitNetworkCard();
            SetNICdescription();
        }

        private void UpdateIPList()
        {
            // Each adapter can give several tuples, one for each address.
            System.Collections.Generic.List<System.Net.NetworkInformation.NetworkInterface> networkInterfaces = ServiceClass.NICInfo.GetNetworkInterface();
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Tuple<string, string, string>>> nicAdapterDisplayFormat = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Tuple<string, string, string>>>();

            System.Collections.Generic.List<Tuple<string, string, string>> macIpSubnetList = new System.Collections.Generic.List<Tuple<string, string, string>>();
            foreach (System.Net.NetworkInformation.NetworkInterface netInterface in networkInterfaces)
            {
                System.Collections.Generic.List<Tuple<string, string, string>> entryMacIpSubnet = ServiceClass.NICInfo.GetIpAddressList(netInterface);
                // Adapters are grouped by their Name, which becomes the visible text "Name (IP)"
                // of each item.
                nicAdapterDisplayFormat.Add(netInterface.Name, entryMacIpSubnet);
                macIpSubnetList.AddRange(entryMacIpSubnet);
            }

            bool isDifferent = false;

            // Two lists of equal length count as the same only if every new tuple matches an old
            // one on all three parts.
            if (macIpSubnetList.Count == m_listMacIpSubnet.Count)
            {
                // Check for any different entries
                var matchingNics = macIpSubnetList.Where(x => m_listMacIpSubnet.Any(y => y.Item1 == x.Item1 && y.Item2 == x.Item2 && y.Item3 == x.Item3)).ToList();
                if (matchingNics.Count != macIpSubnetList.Count) // Some NIC idx are different
                {
                    isDifferent = true;
                }
            }
            else
            {
                isDifferent = true;
            }

            if (isDifferent)
            {
                // The old selections have to be read before the lists are cleared. NIC2 index 0 is
                // the "not used" entry, which leaves curNic2 as null.
                Tuple<string, string, string> curNic1 = (m_listMacIpSubnet.Count > 0) ? m_listMacIpSubnet[m_comboBoxNIC1.SelectedIndex] : null;
                Tuple<string, string, string> curNic2 = (m_listMacIpSubnet.Count > 0 && m_comboBoxNIC2.SelectedIndex > 0) ? m_listMacIpSubnet[m_comboBoxNIC2.SelectedIndex - 1] : null;

                // m_strNone goes back in as the first NIC2 item so that the offset of one between
                // NIC2 and m_listMacIpSubnet still holds.
                m_comboBoxNIC1.Items.Clear();
                m_comboBoxNIC2.Items.Clear();
                m_comboBoxNIC2.Items.Add(m_strNone);
                m_listMacIpSubnet.Clear();

                foreach (KeyValuePair<string, System.Collections.Generic.List<Tuple<string, string, string>>> kvp in nicAdapterDisplayFormat)
                {
                    // The tuples are added in the same order as the items, which keeps the index
                    // mapping used by GetIPPortValue and InitNetworkCard.
                    m_listMacIpSubnet.AddRange(kvp.Value);
                    for (int i = 0; i < kvp.Value.Count; i++)
                    {
                        m_comboBoxNIC1.Items.Add(kvp.Key + " (" + kvp.Value[i].Item2 + ")");
                        m_comboBoxNIC2.Items.Add(kvp.Key + " (" + kvp.Value[i].Item2 + ")");
                    }
                }

                // Restoring the NICs
                if (isInitNIC)
                {
                    // Restores NIC1 by working back from the last item and setting SelectedIndex
                    // on each, which raises SelectedValueChanged, until an item contains "(old
                    // IP)". If no item matches, the selection ends at index 0 and isDiffNic1 stays
                    // true.
                    bool isDiffNic1 = true;
                    if (curNic1 != null)
                    {
                        for (int i = m_comboBoxNIC1.Items.Count - 1; i >= 0; i--)
                        {
                            m_comboBoxNIC1.SelectedIndex = i;
                            if (m_comboBoxNIC1.SelectedItem.ToString().Contains("(" + curNic1.Item2 + ")"))
                            {
                                isDiffNic1 = false;
                                break;
                            }
                        }
                    }

                    bool isDiffNic2 = true;
                    System.Net.IPAddress dummyIpAddress;
  
                    // NIC2 is only searched for when the old selection was a real adapter with a
                    // parsable IP; the search works the same way as for NIC1.
                    if (curNic2 != null && System.Net.IPAddress.TryParse(curNic2.Item2, out dummyIpAddress))
                    {
                        for (int i = m_comboBoxNIC2.Items.Count - 1; i >= 0; i--)
                        {
                            m_comboBoxNIC2.SelectedIndex = i;
                            if (m_comboBoxNIC2.SelectedItem.ToString().Contains("(" + curNic2.Item2 + ")"))
                            {
                                isDiffNic2 = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A NIC2 that was "not used" or unparsable goes back to the "not used"
                        // entry, and this does not count as a change.
                        isDiffNic2 = false;

                        m_comboBoxNIC2.SelectedIndex = 0;
                        m_comboBoxNIC2.Text = m_strNone;
                    }

                    // If either old address has gone, the apply callback fires in one second so
                    // that the new selection gets applied.
                    if (isDiffNic1 || isDiffNic2)
                    {
                        nicChangeTimer.Change(1000, Timeout.Infinite);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the callback that InitNicValueTimerHandler invokes with "NIC".
        /// </summary>
        public void RegisterCallBackFunc(NetworkSetting.ApplyCallback func)
        {
            D_CallBackApplyFunc = func;
        }

        /// <summary>
        /// Stores the delegate that the selection and key handlers call.
        /// </summary>
        public void NICUpdateCallback(D_DeleNICUpdate d)
        {
            btnCallback = d;
        }

        /// <summary>
        /// Selects the saved NIC1 and NIC2 in the lists and arms nicChangeTimer when the saved
        /// values do not match the selection. Polling is stopped first so that UpdateIPList cannot
        /// rebuild the lists in the middle of this. The finally block sets isInitNIC and resumes
        /// polling even after an early return or an exception.
        /// </summary>
        public void InitNetworkCard()
        {
            try
            {
                ipListUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);

                // AutoNIC and the NIC1 address come from the MediaGateway configuration, and the
                // server name comes from the registry key Mgmt\SMIpAddress.
                string autoNIC = GetMediaGatewayIniValue("AutoNIC", "false");
                string ipAddress = GetMediaGatewayIniValue(m_strRegMGAddress, m_strAnyAddress);
                string sunapisvr_servername = "";
                CommUtil.GetRegValue("Mgmt\\SMIpAddress", ref sunapisvr_servername);

                // With no adapter addresses there is nothing to select, and the finally block
                // still re-arms polling.
                if (m_listMacIpSubnet.Count == 0)
                {
                    return;
                }
                if (ipAddress != null)
                {
                    // With AutoNIC set to "true" the first adapter is always chosen, whatever
                    // address was saved.
                    if (autoNIC.Equals("true"))
                    {
                        m_comboBoxNIC1.SelectedIndex = 0;
                    }
                    else
                    {
                        bool isNICFoundWithIPRegistry = false;
                        // Looks for an exact match between the saved address and a tuple IP; if
                        // none matches, the first adapter is used.
                        for (int i = 0; i < m_listMacIpSubnet.Count; i++)
                        {
                            if (ipAddress.Equals(m_listMacIpSubnet[i].Item2))
                            {
                                m_comboBoxNIC1.SelectedIndex = i;
                                isNICFoundWithIPRegistry = true;
                                break;
                            }
                        }
                        if (isNICFoundWithIPRegistry == false)
                        {
                            m_comboBoxNIC1.SelectedIndex = 0;
                        }
                    }
                }
                else
                {
                    m_comboBoxNIC1.SelectedIndex = 0;
                }

                if (sunapisvr_servername != m_listMacIpSubnet[m_comboBoxNIC1.SelectedIndex].Item2.ToString() ||
                    ipAddress != m_listMacIpSubnet[m_comboBoxNIC1.SelectedIndex].Item2.ToString())
                {
                    nicChangeTimer.Change(1000, Timeout.Infinite);
                }

                // An empty saved NIC2 address means "not used" (index 0); a match at tuple i
                // selects item i + 1.
                string ipAddress2 = GetMediaGatewayIniValue(m_strRegMGAddress2, "");

                if (ipAddress2 != null)
                {
                    if (ipAddress2.Equals(""))
                    {
                        m_comboBoxNIC2.SelectedIndex = 0;
                    }
                    else
                    {
                        bool isNICFound = false;
                        for (int i = 0; i < m_listMacIpSubnet.Count; i++)
                        {
                            if (ipAddress2.Equals(m_listMacIpSubnet[i].Item2))
                            {
                                m_comboBoxNIC2.SelectedIndex = i + 1;
                                isNICFound = true;
                                break;
                            }
                        }

                        if (!isNICFound)
                        {
                            m_comboBoxNIC2.SelectedIndex = 0;
                        }
                    }
                }
                else
                {
                    m_comboBoxNIC2.SelectedIndex = 0;
                }

                // Only when a NIC2 address was saved: if it could not be found (index 0) or the
                // selected IP differs from it, the apply callback is scheduled.
                if (!string.IsNullOrEmpty(ipAddress2))
                {
                    if (m_comboBoxNIC2.SelectedIndex == 0 || ipAddress2 != m_listMacIpSubnet[m_comboBoxNIC2.SelectedIndex - 1].Item2.ToString())
                    {
                        // Creates the timer again if it is null, so the Change call after it
                        // always has a timer to act on.
                        if (nicChangeTimer == null)
                        {
                            nicChangeTimer = new System.Threading.Timer(InitNicValueTimerHandler);
                        }
                        nicChangeTimer.Change(1000, Timeout.Infinite);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only; the finally block still runs.
                LogUtil.WriteLog(string.Format("{0}, \n{1}", ex.Message, ex.StackTrace.ToString()));
            }
            finally
            {
                isInitNIC = true;
                ipListUpdateTimer.Change(5000, Timeout.Infinite);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. Invoke runs UpdateIPList on the UI thread and waits for it
        /// to finish, and only then is the timer re-armed. If anything throws, the timer is not
        /// re-armed, and polling stops until InitNetworkCard arms it again.
        /// </summary>
        private void NicUpdateTimerHandler(object obj)
        {
            try
            {
                CallbackUI callback = new CallbackUI(UpdateIPList);
                Invoke(callback);
                ipListUpdateTimer.Change(5000, Timeout.Infinite); // Run multiple of 5 seconds
            }
            catch (Exception ex)
            {
                LogUtil.WriteLog(string.Format("{0}, \n{1}", ex.Message, ex.StackTrace.ToString()));
            }
        }
        /// <summary>
        /// If no apply callback has been registered yet, tries again every second, so a mismatch
        /// found in the constructor is delivered once RegisterCallBackFunc has been called.
        /// </summary>
        private void InitNicValueTimerHandler(object obj)
        {
            try
            {
                if (D_CallBackApplyFunc == null)
                {
                    nicChangeTimer.Change(1000, Timeout.Infinite);
                    return;
                }
                D_CallBackApplyFunc.Invoke("NIC");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The parameterless delegate that NicUpdateTimerHandler uses to run UpdateIPList through
        /// Invoke.
        /// </summary>
        public delegate void CallbackUI();

        //MediaGateway.ini setup
        public static string GetMediaGatewayIniValue(string strKeyValue, string strOri)
        {
            // SystemConfig reads from whichever configuration the current model type selects, so
            // the type is set to MEDIA_GATEWAY for the read and then back to SUNAPI_SERVER; strOri
            // is the default value. The method is static but changes model-type state that is
            // shared.
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_GATEWAY);
            string strValue = RENSATO.SSM.Libraries.DataStructure.SystemConfig.GetValue(strKeyValue, strOri);
            CommUtil.SetModelType(MODEL_TYPE.SUNAPI_SERVER);

            return strValue;
        }

        /// <summary>
        /// Formats the first six address bytes as uppercase hex pairs joined by dashes, for example
        /// bytes 0, 26, 43, 60, 77, 94 give "00-1A-2B-3C-4D-5E". It returns null when the entry has
        /// no address bytes.
        /// </summary>
        public string GetMacAddress(ref System.Collections.Generic.List<ServiceClass.SystemControl.IP_ADAPTER_INFO> m_listIP, int idx)
        {
            if (m_listIP[idx].Address != null)
            {
                return string.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
                m_listIP[idx].Address[0],
                m_listIP[idx].Address[1],
                m_listIP[idx].Address[2],
                m_listIP[idx].Address[3],
                m_listIP[idx].Address[4],
                m_listIP[idx].Address[5]);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the string of the first IP address in the adapter entry at idx.
        /// </summary>
        public string GetIpAddress(ref System.Collections.Generic.List<ServiceClass.SystemControl.IP_ADAPTER_INFO> m_listIP, int idx)
        {
            return m_listIP[idx].IpAddressList.IpAddress.Address;
        }

        /// <summary>
        /// Returns the mask string of the first address in the adapter entry at idx.
        /// </summary>
        public string GetSubnetMask(ref System.Collections.Generic.List<ServiceClass.SystemControl.IP_ADAPTER_INFO> m_listIP, int idx)
        {
            return m_listIP[idx].IpAddressList.IpMask.Address;
        }


        // ---------------------------------------------------------IP 세팅----------------------------------------------------------  
        /// <summary>
        /// Media Gateway IP값 변경시 작동한다.
        /// </summary>
        private void ComboBoxNic1_SelectedValueChanged(object sender, EventArgs e)
        {
            // Updates the role labels first, so they are correct before the owner is notified.
            SetNICdescription();
            if (btnCallback != null)
            {
                btnCallback(ServiceClass.SERVICE_TYPE.SERVICE_MANAGER_MANAGER);
            }
        }

        /// <summary>
        /// Same as the NIC1 handler; a change to either list changes which roles the labels
        /// describe.
        /// </summary>
        private void ComboBoxNic2_SelectedValueChanged(object sender, EventArgs e)
        {
            SetNICdescription();
            if (btnCallback != null)
            {
                btnCallback(ServiceClass.SERVICE_TYPE.SERVICE_MANAGER_MANAGER);
            }
        }

        /// <summary>
        /// Any key press in the list is reported to the owner as a possible change.
        /// </summary>
        private void ComboBoxNic1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (btnCallback != null)
            {
                btnCallback(ServiceClass.SERVICE_TYPE.SERVICE_MANAGER_MANAGER);
            }
        }

        /// <summary>
        /// Same as the NIC1 key handler.
        /// </summary>
        private void ComboBoxNic2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (btnCallback != null)
            {
                btnCallback(ServiceClass.SERVICE_TYPE.SERVICE_MANAGER_MANAGER);
            }
        }

        /// <summary>
        /// Applies the current selection. A null result from GetIPPortValue means the input was
        /// rejected and the lists were reset, so false is returned before anything is sent or
        /// written.
        /// </summary>
        public bool SetOption()
        {
            var IPPortValue = new NICValues();
            IPPortValue = GetIPPortValue();
            if(IPPortValue == null)
            {
                return false;
            }

            // The message to the MediaGateway is positional: its '#'-separated fields carry NIC1
            // IP, NIC2 IP, NIC2 subnet, AutoNIC, NIC1 subnet, NIC1 MAC and NIC2 MAC, with empty
            // fields in between, so the number of separators decides which value lands in which
            // field.
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_GATEWAY);

            //Send message To Media Gateway
            ServiceClass.SystemControl.SendMessageToServiceExecutor("/ChangeMediagatewayIPPort #" + IPPortValue.m_strMGAddress1 + "#" + IPPortValue.m_strMGAddress2 + "##" + IPPortValue.m_strSubnet2 + "##########" + IPPortValue.m_strAutoNIC + "###" + IPPortValue.m_strSubnet1 + "#" + IPPortValue.m_strMGMac1 + "#" + IPPortValue.m_strMGMac2);                       


            //Registry 변경
            CommUtil.SetModelType(MODEL_TYPE.NIC_SETTING);
            #region registry setting
            // An NIC1 address equal to the localized "auto" text stores placeholder IP and MAC
            // values.
            if (IPPortValue.m_strMGAddress1.Equals(m_strAnyAddress))// auto일경우
            {
                RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegIP1, "0.0.0.0");
                RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegMAC1, "00:00:00:00:00");
            }
            else
            {
                // With no selected item, the address is written as it is and the MAC gets a
                // placeholder.
                if (m_comboBoxNIC1.SelectedItem == null)
                {
                    RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegIP1, IPPortValue.m_strMGAddress1);
                    RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegMAC1, "00:00:00:00:00");
                }
                else
                {
                    // The IP is matched with the brackets of "Name (IP)", so an IP that is only part
                    // of the item's IP (10.0.0.1 in 10.0.0.10) does not match.
                    for (int idx = 0; idx < m_listMacIpSubnet.Count; idx++)
                    {
                        // Every tuple whose IP appears in brackets in the item text is written, so
                        // if more than one matches, the last one wins.
                        if (m_comboBoxNIC1.SelectedItem.ToString().Contains("(" + m_listMacIpSubnet[idx].Item2 + ")"))
                        {
                            RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegIP1, m_listMacIpSubnet[idx].Item2);
                        }
                    }
                    // The MAC comes from GetIPPortValue, which took it from the tuple at the
                    // selected index.
                    RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegMAC1, IPPortValue.m_strMGMac1);
                }
            }
            #endregion

            #region registry setting

            // An empty NIC2 address means "not used" and stores placeholders.
            if (IPPortValue.m_strMGAddress2.Equals(""))// NOT USE일경우
            {
                RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegIP2, "0.0.0.0");
                RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegMAC2, "00:00:00:00:00");
            }
            else
            {
                if (m_comboBoxNIC2.SelectedItem == null)
                {
                    RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegIP2, IPPortValue.m_strMGAddress2);
                    RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegMAC2, "00:00:00:00:00");
                }
                else
                {
                    // Matched the same way as NIC1; the selected NIC2 item text contains the tuple
                    // IP in brackets.
                    for (int idx = 0; idx < m_listMacIpSubnet.Count; idx++)
                    {
                        if (m_comboBoxNIC2.SelectedItem.ToString().Contains("(" + m_listMacIpSubnet[idx].Item2 + ")"))
                        {
                            RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegIP2, m_listMacIpSubnet[idx].Item2);
                        }
                    }
                    RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegMAC2, IPPortValue.m_strMGMac2);
                }
            }
            #endregion

            // The count follows the same empty-address test as the NIC2 block above it.
            if (IPPortValue.m_strMGAddress2.Equals(""))// NOT USE일경우
            {
                RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegNICCount, "1");
            }
            else
            {
                RENSATO.SSM.Libraries.DataStructure.SystemConfig.SetValue2(m_strRegNICCount, "2");
            }

            // The manager and SUNAPI server messages are each sent under their own model type and
            // carry the NIC1 address; the SUNAPI message also carries the NIC1 MAC.
            CommUtil.SetModelType(MODEL_TYPE.SSM_MANAGER);

            //Registry 변경 : SSM_CS
            ServiceClass.SystemControl.SendMessageToServiceExecutor("/ChnageSystemManagerIPPort ###" + IPPortValue.m_strMGAddress1);

            CommUtil.SetModelType(MODEL_TYPE.SUNAPI_SERVER);
            ServiceClass.SystemControl.SendMessageToServiceExecutor("/ChnageSunapiServerIP #" + IPPortValue.m_strMGAddress1 + "####" + IPPortValue.m_strMGMac1);
            // Refreshes the role labels to match what was just applied.
            SetNICdescription();
            return true;
        }

        /// <summary>
        /// When NIC2 is empty or "not used", NIC1 carries both roles ("send to client / receive
        /// from device") and NIC2 is labelled as not used; otherwise NIC1 sends to clients and NIC2
        /// receives from devices.
        /// </summary>
        private void SetNICdescription()
        {
            if(m_comboBoxNIC2.Text == null || m_comboBoxNIC2.Text.Equals("") || m_comboBoxNIC2.Text.Equals(m_strNone))
            {
                m_lblNICNote1.Text = m_strSendtoClient + " / " + m_strReceivefromDevice;
                m_lblNICNote2.Text = m_strNotUsed;
                m_comboBoxNIC2.Text = m_strNone;
            }
            else
            {
                m_lblNICNote1.Text = m_strSendtoClient;
                m_lblNICNote2.Text = m_strReceivefromDevice;
            }
        }

        /// <summary>
        /// Translates the texts already shown by comparing them with the old static strings, and
        /// replaces those statics only at the end. If the statics were replaced first, the shown
        /// texts would no longer be recognized. The handlers are detached around each text change
        /// so that no change notification or label update runs.
        /// </summary>
        public void SetLanguage(LANGUAGE_TYPE Lng)
        {
            var language = Language.GetInstance();

            // Both the shared error message and the group box title are replaced on every call.
            m_strInsertWrongIP =language.GetText("IDS_CMS_MSG_EMPTY_IP");
            m_groupBoxSM.Text = language.GetText("IDS_NETWORK_CARD");

            // A list showing the old "auto" or "not used" text is switched to the new language.
            if (m_comboBoxNIC1.Text.Equals(m_strAnyAddress))
            {
                m_comboBoxNIC1.SelectedValueChanged -= ComboBoxNic1_SelectedValueChanged;
                m_comboBoxNIC1.Text = language.GetText("IDS_CMS_AUTO");
                m_comboBoxNIC1.SelectedValueChanged += ComboBoxNic1_SelectedValueChanged;
            }

            if (m_comboBoxNIC2.Text.Equals(m_strNone))
            {
                m_comboBoxNIC2.SelectedValueChanged -= ComboBoxNic2_SelectedValueChanged;
                m_comboBoxNIC2.Text = language.GetText("IDS_CMS_NOT_USED");
                m_comboBoxNIC2.SelectedValueChanged += ComboBoxNic2_SelectedValueChanged;
            }
            // The first item is renamed only if it holds the old text, which leaves adapter items
            // untouched.
            if (m_comboBoxNIC1.Items.Count > 0)
            {
                if (m_comboBoxNIC1.Items[0].Equals(m_strAnyAddress))
                {
                    m_comboBoxNIC1.SelectedValueChanged -= ComboBoxNic1_SelectedValueChanged;
                    m_comboBoxNIC1.Items[0] = language.GetText("IDS_CMS_AUTO");
                    m_comboBoxNIC1.SelectedValueChanged += ComboBoxNic1_SelectedValueChanged;
                }
            }

            if (m_comboBoxNIC2.Items.Count > 0)
            {
                if (m_comboBoxNIC2.Items[0].Equals(m_strNone))
                {
                    m_comboBoxNIC2.SelectedValueChanged -= ComboBoxNic2_SelectedValueChanged;
                    m_comboBoxNIC2.Items[0] = language.GetText("IDS_CMS_NOT_USED");
                    m_comboBoxNIC2.SelectedValueChanged += ComboBoxNic2_SelectedValueChanged;
                }
            }

            // Each label keeps its role; only the wording changes to the new language.
            if (m_lblNICNote1.Text.Equals(m_strSendtoClient + " / " + m_strReceivefromDevice))
            {
                m_lblNICNote1.Text = language.GetText("IDS_CMS_SEND_TO_CLIENT") + " / " + language.GetText("IDS_CMS_RECEIVE_FROM_DEVICE");
            }
            else if (m_lblNICNote1.Text.Equals(m_strSendtoClient))
            {
                m_lblNICNote1.Text = language.GetText("IDS_CMS_SEND_TO_CLIENT");
            }
            else if (m_lblNICNote1.Text.Equals(m_strReceivefromDevice))
            {
                m_lblNICNote1.Text = language.GetText("IDS_CMS_RECEIVE_FROM_DEVICE");            
            }

            if (m_lblNICNote2.Text.Equals(m_strNotUsed))
            {
                m_lblNICNote2.Text = language.GetText("IDS_CMS_NOT_USED");
            }
            else if (m_lblNICNote2.Text.Equals(m_strSendtoClient))
            {
                m_lblNICNote2.Text = language.GetText("IDS_CMS_SEND_TO_CLIENT");
            }
            else if (m_lblNICNote2.Text.Equals(m_strReceivefromDevice))
            {
                m_lblNICNote2.Text = language.GetText("IDS_CMS_RECEIVE_FROM_DEVICE");
            }

            // These are updated last because the comparisons above need the old values.
            m_strNone =  language.GetText("IDS_CMS_NOT_USED");
            m_strAnyAddress = language.GetText("IDS_CMS_AUTO");
            m_strNotUsed = language.GetText("IDS_CMS_NOT_USED");
            m_strSendtoClient = language.GetText("IDS_CMS_SEND_TO_CLIENT");
            m_strReceivefromDevice = language.GetText("IDS_CMS_RECEIVE_FROM_DEVICE");
        }

        /// <summary>
        /// Both lists share the width logic in DropDown.
        /// </summary>
        private void ComboBoxNIC1_DropDown(object sender, EventArgs e)
        {
            DropDown(sender);
        }

        private void ComboBoxNIC2_DropDown(object sender, EventArgs e)
        {
            DropDown(sender);
        }

        /// <summary>
        /// Widens the drop-down so that the longest item fits. It starts from the current width
        /// less two scrollbar widths, measures each item in the list's font, adds one scrollbar
        /// width when there are more items than MaxDropDownItems, and adds the two scrollbar widths
        /// back at the end. Example: width 322 and scrollbar 17 give a start of 288; an item of 350
        /// among 10 items (over 8) gives 367, so the width becomes 401. The width never shrinks.
        /// </summary>
        private void DropDown(object sender)
        {
            ComboBox s = (ComboBox)sender;
            int maximumWidth = s.DropDownWidth - SystemInformation.VerticalScrollBarWidth * 2;
            Graphics g = s.CreateGraphics();
            Font font = s.Font;
            int vertScrollBarWidth =
                (s.Items.Count > s.MaxDropDownItems)
                ? SystemInformation.VerticalScrollBarWidth : 0;

            int newWidth;
            foreach (string item in ((ComboBox)sender).Items)
            {
                newWidth = (int)g.MeasureString(item, font).Width
                    + vertScrollBarWidth;
                if (maximumWidth < newWidth)
                    maximumWidth = newWidth;
            }

            s.DropDownWidth = maximumWidth + SystemInformation.VerticalScrollBarWidth * 2;
            g.Dispose();
        }

        /// <summary>
        /// Collects the values for SetOption. The AutoNIC field is "false" in every branch. It
        /// returns null after showing a message or resetting the lists with InitNetworkCard.
        /// </summary>
        public NICValues GetIPPortValue()
        {
            NICValues tempVal = new NICValues();
            // The text matches the selected item, so the tuple at the same index supplies the MAC,
            // IP and subnet.
            if (m_comboBoxNIC1.SelectedIndex >= 0 && m_comboBoxNIC1.Text.Equals(m_comboBoxNIC1.Items[m_comboBoxNIC1.SelectedIndex].ToString()))
            {
                tempVal.m_strAutoNIC = "false";
                tempVal.m_strMGMac1 = m_listMacIpSubnet[m_comboBoxNIC1.SelectedIndex].Item1;
                tempVal.m_strMGAddress1 = m_listMacIpSubnet[m_comboBoxNIC1.SelectedIndex].Item2;
                tempVal.m_strSubnet1 = m_listMacIpSubnet[m_comboBoxNIC1.SelectedIndex].Item3;
            }
            else if (m_comboBoxNIC1.Text.Equals(m_strAnyAddress))
            {
                tempVal.m_strAutoNIC = "false";
                tempVal.m_strMGMac1 = m_listMacIpSubnet[0].Item1;
                tempVal.m_strMGAddress1 = m_listMacIpSubnet[0].Item2;
                tempVal.m_strSubnet1 = m_listMacIpSubnet[0].Item3;
            }
            else
            {
                tempVal.m_strAutoNIC = "false";

                // A typed IPv4 address is accepted only if it is one of this host's IPv4 addresses
                // found through DNS, or 127.0.0.1. Without a matching tuple, only the address is
                // filled in.
                if (IsIPAddress(m_comboBoxNIC1.Text))
                {
                    bool bNICEqual = false;

                    foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                    {
                        if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && address.ToString().Equals(m_comboBoxNIC1.Text.ToString()))
                        {
                            bNICEqual = true;
                        }
                    }

                    if (bNICEqual||m_comboBoxNIC1.Text.ToString().Equals("127.0.0.1"))
                    {
                        Tuple<string, string, string> macIpSubnet = m_listMacIpSubnet.Find(d => d.Item2 == m_comboBoxNIC1.Text);
                        if (macIpSubnet != null)
                        {
                            tempVal.m_strMGMac1 = macIpSubnet.Item1;
                            tempVal.m_strMGAddress1 = macIpSubnet.Item2;
                            tempVal.m_strSubnet1 = macIpSubnet.Item3;
                        }
                        else
                        {
                            tempVal.m_strMGAddress1 = m_comboBoxNIC1.Text;
                        }
                    }
                    else
                    {
                        // The address is not local: after the message, the selection is reset from
                        // the saved configuration.
                        MessageBox.Show(Language.GetInstance().GetText("IDS_CMS_CHECK_IP_ADDR"));
                        InitNetworkCard();
                        return null;
                    }
                }
                else
                {
                    // Text that is not an IP must exactly equal an item text. Even when it does,
                    // the NIC1 fields stay empty.
                    string tmp = m_comboBoxNIC1.Text;
                    bool bSame = false;
                    for (int i = 0; i < m_comboBoxNIC1.Items.Count; i++)
                    {
                        if (tmp == m_comboBoxNIC1.Items[i].ToString())
                        {
                            bSame = true;
                        }
                        if (bSame)
                        {
                            break;
                        }
                    }
                    if (!bSame)
                    {
                        //리스트와 맞지 않습니다.
                        InitNetworkCard();
                        return null;
                    }
                }
            }

            // Same as NIC1 with the offset of one: index 0 means "not used" and index i reads
            // tuple i - 1.
            if (m_comboBoxNIC2.SelectedIndex != -1 && m_comboBoxNIC2.Text.Equals(m_comboBoxNIC2.Items[m_comboBoxNIC2.SelectedIndex].ToString()))
            {
                if (m_comboBoxNIC2.SelectedIndex == 0)
                {
                    tempVal.m_strMGAddress2 = "";
                }
                else if (m_comboBoxNIC2.SelectedIndex >= 1)
                {
                    tempVal.m_strMGMac2 = m_listMacIpSubnet[m_comboBoxNIC2.SelectedIndex - 1].Item1;
                    tempVal.m_strMGAddress2 = m_listMacIpSubnet[m_comboBoxNIC2.SelectedIndex - 1].Item2;
                    tempVal.m_strSubnet2 = m_listMacIpSubnet[m_comboBoxNIC2.SelectedIndex - 1].Item3;
                }
            }
            else if (m_comboBoxNIC2.Text.Equals(""))
            {
                tempVal.m_strMGAddress2 = "";
            }
            else if (m_comboBoxNIC2.Text.Equals(m_strNone))
            {
                // The localized "not used" text gives an empty address and a placeholder MAC.
                tempVal.m_strMGAddress2 = "";
                tempVal.m_strMGMac2 = "00:00:00:00:00:00";
            }
            else
            {
                if (IsIPAddress(m_comboBoxNIC2.Text))
                {
                    tempVal.m_strMGAddress2 = m_comboBoxNIC2.Text;
                    tempVal.m_strSubnet2 = "255.255.255.0";
                }
                else
                {
                    MessageBox.Show(m_strInsertWrongIP);
                    InitNetworkCard();
                    return null;
                }
            }            
            
            // Fields not set in any branch keep the empty-string defaults from NICValues.
            return tempVal;
        }


        /// <summary>
        /// Accepts only dotted IPv4 with exactly four decimal parts from 0 to 255 that
        /// IPAddress.TryParse also accepts. For example, "10.1" passes TryParse but splits into 2
        /// parts and is rejected, and "::1" splits into 1 part and is rejected.
        /// </summary>
        public static bool IsIPAddress(string str)
        {
            string inputString = str;

            IPAddress ip = null;
            if (IPAddress.TryParse(inputString, out ip) == false)
                return false;

            if (str.IndexOf(".") == str.Length)
                return false;

            string[] strVals = null;

            try
            {
                strVals = str.Split('.');
            }
            catch
            {
                return false;
            }

            // The four-part check rejects the short forms that TryParse accepts.
            if (strVals.Length != 4)
                return false;

            for (int i = 0; i < strVals.Length; i++)
            {
                int tp = 0;
                if (int.TryParse(strVals[i], out tp) == false)
                    return false;

                // Each part must also parse as an int in the range 0 to 255.
                if (tp < 0 || tp > 255)
                    return false;
            }

            return true;
        }
    }
}
