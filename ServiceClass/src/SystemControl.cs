/*
 * Gives a service manager static helpers for these jobs: reading a wait time from config.ini,
 * reading values under the ServiceManager registry key, building service and executable lists from
 * the XML file each product names there, starting and stopping Windows services, finding and
 * killing processes by file name, passing a command string to a local executor over TCP, and
 * listing network adapters through GetAdaptersInfo. GetInstalledServices walks GetSubKeys and, for
 * each product, GetServiceClass, which reads two values through GetServiceSubRegValue.
 * StartWin32Service and StopWin32Service call GetServiceWaitTime on every pass of their polling
 * loops, so a changed config.ini takes effect during a wait. WaitStopService builds on
 * StopWin32Service, GetStatusWin32Service and KillWin32Process. No static state is shared;
 * GetMacAddress is the only instance method and works on a list from GetIPInfoList.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Xml;
using System.Xml.Serialization;
using XmlLib;
using System.Net.Sockets;
using System.Net;
using ServiceClass.SSM;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries;

namespace ServiceClass
{
    /// <summary>
    /// Static helpers for service control, process lookup, registry and config reads, and adapter
    /// listing.
    /// </summary>
    public class SystemControl
    {
        /// <summary>
        /// One node of the native list of address and mask pairs; Next points to the following node
        /// or is zero, and this struct sits by value inside IP_ADAPTER_INFO, so its size moves
        /// every later field offset there.
        /// </summary>
        public struct IP_ADDR_STRING
        {
            /// <summary>
            /// Points into the buffer GetAdaptersInfo filled, so it is only valid while that buffer
            /// is allocated.
            /// </summary>
            public IntPtr Next;
            public IP_ADDRESS_STRING IpAddress;
            public IP_ADDRESS_STRING IpMask;
            public Int32 Context;
        }

        public struct IP_ADDRESS_STRING
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Address;
        }


        /// <summary>
        /// Layout must match the native IP_ADAPTER_INFO record field for field, because
        /// GetAdaptersInfo fills it in place and Next links to the following record.
        /// </summary>
        public struct IP_ADAPTER_INFO
        {
            /// <summary>
            /// Zero on the last adapter record; GetIPInfoList stops its walk there.
            /// </summary>
            public IntPtr Next;
            public int ComboIndex;
            /// <summary>
            /// 256 + 4 gives a 260-character field; the size must match the native record or every
            /// later field is read at the wrong offset.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ADAPTER_NAME_LENGTH + 4)]
            public string AdapterName;
            /// <summary>
            /// 128 + 4 gives a 132-character field that the VMware and Bluetooth filters in
            /// GetIPInfoList search.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ADAPTER_DESCRIPTION_LENGTH + 4)]
            public string AdapterDescription;
            /// <summary>
            /// Tells how many bytes of Address are in use; GetMacAddress reads six bytes regardless
            /// of this value.
            /// </summary>
            public UInt32 AddressLength;
            /// <summary>
            /// Always marshaled as 8 bytes, so indexes 0 to 7 exist in any record read from native
            /// memory.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_ADAPTER_ADDRESS_LENGTH)]
            public byte[] Address;
            public int Index;
            public UInt32 Type;
            /// <summary>
            /// Non-zero means DHCP is on for the adapter.
            /// </summary>
            public UInt32 DhcpEnabled;
            /// <summary>
            /// A native pointer into the same buffer; nothing here follows it.
            /// </summary>
            public IntPtr CurrentIpAddress;
            /// <summary>
            /// The first address of the adapter, held inline; GetIPInfoList tests only this entry.
            /// </summary>
            public IP_ADDR_STRING IpAddressList;
            public IP_ADDR_STRING GatewayList;
            public IP_ADDR_STRING DhcpServer;
            /// <summary>
            /// A C# bool field marshals as a 4-byte Win32 BOOL by default, which keeps this field
            /// the same width as the native one.
            /// </summary>
            public bool HaveWins;
            public IP_ADDR_STRING PrimaryWinsServer;
            public IP_ADDR_STRING SecondaryWinsServer;
            public int LeaseObtained;
            public int LeaseExpires;
        }

        // Managed INI reading: Mono has no kernel32 GetPrivateProfileString.
        static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath)
            => PrivateProfile.GetPrivateProfileString(section, key, def, retVal, size, filePath);

        
        /// <summary>
        /// Writes a chain of IP_ADAPTER_INFO records into the caller's buffer. The size goes by
        /// reference so the call can report the size it needs. A result of 0 means success, and
        /// ERROR_BUFFER_OVERFLOW means the buffer was too small.
        /// </summary>
        [DllImport("iphlpapi.dll", CharSet = CharSet.Ansi)]
        static extern int GetAdaptersInfo(
            IntPtr pAdapterInfo,
            ref long pBufOutLen);

        /// <summary>
        /// The struct adds 4 to these lengths, so the text fields are 132 and 260 characters wide.
        /// </summary>
        private const int MAX_ADAPTER_DESCRIPTION_LENGTH = 128;
        /// <summary>
        /// GetIPInfoList reallocates once when it gets this code.
        /// </summary>
        private const int ERROR_BUFFER_OVERFLOW = 111; // For Windows NT/2000/XP/Vista/7
        private const int MAX_ADAPTER_NAME_LENGTH = 256;
        private const int MAX_ADAPTER_ADDRESS_LENGTH = 8;
        private const int MIB_IF_TYPE_OTHER = 1;
        /// <summary>
        /// The only interface type GetIPInfoList keeps.
        /// </summary>
        private const int MIB_IF_TYPE_ETHERNET = 6;
        private const int MIB_IF_TYPE_TOKENRING = 9;
        private const int MIB_IF_TYPE_FDDI = 15;
        private const int MIB_IF_TYPE_PPP = 23;
        private const int MIB_IF_TYPE_LOOPBACK = 24;
        private const int MIB_IF_TYPE_SLIP = 28;

        /// <summary>
        /// The subkey name handled apart from the others: GetInstalledServices puts its entries
        /// first, GetServiceClass passes it to SSMApplication, and GetExeClass returns null for it.
        /// </summary>
        static readonly string STRING_SSM = "SSM";
        public static readonly string WATCH_SERVICE = "WatchService";
        public static readonly string MEDIA_GATEWAY = "MediaServer";
        public static readonly string SYSTEM_MANAGER = "SystemManager";
        public static readonly string EVENT_GATEWAY = "EventGateway";
        public static readonly string SUNAPI_SERVER = "Sunapi Server";
        // registry keys
        public static readonly string VERSION = "Version";
        /// <summary>
        /// Value names read per product through GetServiceSubRegValue.
        /// </summary>
        public static readonly string DISPLAY_VERSION = "DisplayVersion";
        /// <summary>
        /// Full path of the product's XML file that lists the services and processes to watch.
        /// </summary>
        public static readonly string SERVICE_XML_PATH = "ServiceXMLPath";
        public static readonly string UPDATE_XML_PATH = "UpdateXMLPath";
        /// <summary>
        /// Folder joined in front of the relative SetupExePath and FilePath entries from that XML.
        /// </summary>
        public static readonly string INSTALLED_PATH = "InstalledPath";
       
        /// <summary>
        /// Counted in 100 ms polls, not in seconds.
        /// </summary>
        public static readonly uint DEFAULT_SERVICE_WAIT_TIME = 600;

        /// <summary>
        /// Reads SERVICE_WAIT from config.ini next to the executable; a missing or non-numeric
        /// value gives 600. The start and stop loops poll 100 ms per count, so 600 allows about 60
        /// seconds.
        /// </summary>
        public static uint GetServiceWaitTime()
        {
            StringBuilder data = new StringBuilder();
            // Passing the default as a string means a missing key yields "600", which parses; the
            // value is cut to the 32-character size given here.
            GetPrivateProfileString("SERVICEMANAGER", "SERVICE_WAIT", DEFAULT_SERVICE_WAIT_TIME.ToString(), data, 32, Application.StartupPath + @"\config.ini");
            uint tempVal;
            // TryParse rejects negative or oversized text, so "-5" or "abc" falls back to 600
            // instead of throwing.
            if (!UInt32.TryParse(data.ToString(), out tempVal))
                return DEFAULT_SERVICE_WAIT_TIME;
            return tempVal;
        }
        /// <summary>
        /// Matches by file name only: "C:\a\x.exe" looks up processes named "x". A name without a
        /// dot makes Substring throw, which returns false.
        /// </summary>
        public static bool FindProcess(string strPathName)
        {
            try
            {
                String processName = strPathName.Substring(strPathName.LastIndexOf("\\") + 1);
                // LastIndexOf returns -1 when there is no dot, and Substring(0, -1) throws, which
                // lands in the catch.
                Process[] processes = Process.GetProcessesByName(processName.Substring(0, processName.LastIndexOf("."))); // takes exe file
                // The loop returns on its first pass, so true means at least one process with that
                // base name exists, whatever folder it runs from.
                for (int i = 0; i < processes.Length; i++)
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
        /// Reads ServiceManager\&lt;str_val&gt; through CommUtil.GetRegValue and gives "" when that
        /// call reports failure, so callers cannot tell a missing value from an empty one.
        /// </summary>
        public static string Get_ServiceManager_Reg(string str_val)
        {
            string value = "";
            if (CommUtil.GetRegValue("ServiceManager\\" + str_val, ref value) == true) return value;
            return "";
        }

        /// <summary>
        /// Returns 1 after the command is sent, 0 when no connection can be made or the socket code
        /// throws, and 2 when an exception escapes everything else. The same strCmd text is passed
        /// both as the launcher's argument and over the socket.
        /// </summary>
        public static int SendMessageToServiceExecutor(string strCmd)
        {
            try
            {
                LogUtil.WriteLog("SendMessageToServiceExecutor(2) : " + strCmd);
                // Set only when this call launches the executor; it turns on the wait loop below
                // and raises the connection attempts from one to five.
                bool is_runs = false;
                
                    // When no executor process is running, launches DoExecute.exe from the
                    // installed path with the command as its argument.
                    if (FindProcess("SSM_Executor.exe") == false && FindProcess("SSM_Executor.vshost.exe") == false)
                    {
                        // Stays true even when the launch below fails, so the wait and retries
                        // still run.
                        is_runs = true;

                        // The folder comes from the registry value "Path" under ServiceManager;
                        // with no value the launch path becomes "\DoExecute.exe" and Process.Start
                        // fails into the empty catch.
                        string installed_path = Get_ServiceManager_Reg("Path");
                        string ar_path = null;
                        ar_path = installed_path + "\\DoExecute.exe";


                        try
                        {
                            // The process handle is not kept or waited on; the 200 ms pause gives
                            // the launcher time to start the executor before the first check.
                            Process p_exc = Process.Start(ar_path, strCmd);

                            Thread.Sleep(200);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (is_runs)
                    {
                        try
                        {
                            // Waits up to 10 × 200 ms for an executor process to appear, plus 200
                            // ms more once found, so its listener can open.
                            int time_count = 10;
                            // At most ten misses of 200 ms, so about 2 seconds, plus 200 ms once a
                            // process is found.
                            while (time_count > 0)
                            {
                                if (FindProcess("SSM_Executor.exe") == false && FindProcess("SSM_Executor.vshost.exe") == false)
                                {
                                    time_count--;
                                    Thread.Sleep(200);
                                }
                                else
                                {
                                    Thread.Sleep(200);
                                    break;
                                }
                            }

                        }
                        catch (Exception)
                        {
                        }
                    }
                
                IPEndPoint ep = null;
                Socket socket = null;
                try
                {
                    // Loopback only, so the executor must listen on the same machine at port 7997.
                    ep = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 7997);
                    socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    int CON_TRY_COUNT =1;
                    if (is_runs)
                    {
                        // A just-launched executor gets five connection attempts 200 ms apart; an
                        // executor already running gets one.
                        CON_TRY_COUNT=5;
                    }
                    // Each failed Connect sleeps 200 ms, so five tries take about a second before
                    // the attempt is abandoned.
                    for (int kk = 0; kk < CON_TRY_COUNT; kk++)
                    {
                        try
                        {
                            socket.Connect(ep);
                        }
                         catch (Exception)
                         {
                             Thread.Sleep(200);
                            continue;
                        }

                        if (socket.Connected)
                            break;
                    }
                    // Reached when every try failed; the socket is closed and 0 is returned
                    // without sending.
                    if (!socket.Connected)
                    {
                        // check connection status
                        if (socket != null)
                            socket.Close();
                        socket = null;
                        return 0; //serivce is not connected
                    }
                    // The command goes out as raw UTF-8 bytes with no length prefix or terminator,
                    // and closing the socket right after is what ends the message.
                    byte[] data = new UTF8Encoding().GetBytes(strCmd);
                    socket.Send(data);

                    socket.Close();
                }
                catch (Exception)
                {
                    // check connection status
                    if (socket != null)
                        socket.Close();
                    socket = null;
                    return 0; //serivce is not connected
                }
            }
            catch
            {
                return 2; //serivce is not connected
            }
            return 1; //serivce is connected
        }

        /// <summary>
        /// Returns the subkey names under the ServiceManager key in the 64-bit registry view, or
        /// null when the key is missing or unreadable.
        /// </summary>
        private static string[] GetSubKeys()
        {
            RegistryKey regKey = null;
            try
            {
                // Each subkey under this key names one product; GetServiceSubRegValue reads values
                // from these same subkeys.
                string path = "SOFTWARE\\Fensafen\\Velnelor\\TSM-2100\\ServiceManager";
                // The 64-bit view is asked for explicitly so a 32-bit process does not read the
                // redirected WOW6432Node branch.
                regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                // Opens read-only; OpenSubKey returns null when the key is absent, which gives the
                // null result.
                regKey = regKey.OpenSubKey(path, false);
                if (regKey != null)
                    return regKey.GetSubKeyNames();
                return null;
            }
            catch
            {
                return null;
            }
            finally
            {
                // Runs after the return value is computed, so the subkey names are read before the
                // key is closed.
                if (regKey != null)
                {
                    regKey.Close();
                    regKey.Dispose();
                    regKey = null;
                }
            }
        }

        public static string GetServiceSubRegValue(string keyName, string Name)
        {
            RegistryKey regKey = null;
            try
            {
                // For keyName "X" this opens ServiceManager\X, where SERVICE_XML_PATH and
                // INSTALLED_PATH live.
                string path = "SOFTWARE\\Fensafen\\Velnelor\\TSM-2100\\ServiceManager\\" + keyName;
                // The same 64-bit view GetSubKeys lists the subkeys from.
                regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                // A missing product subkey gives null and falls through to return "".
                regKey = regKey.OpenSubKey(path, false);
                if (regKey != null)
                {
                    // A missing value makes GetValue return null, so ToString throws and the catch
                    // returns "".
                    Object o = regKey.GetValue(Name).ToString();
                    if (o == null )
                    {
                        return "";
                    }
                    else
                    {
                        return o.ToString();
                    }
                }
                return "";
            }
            catch
            {
                return "";
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                    regKey.Dispose();
                    regKey = null;
                }
            }
        }

        /// <summary>
        /// Appends one line to a per-day file such as ServiceLogs\20240101.txt under the startup
        /// folder; failures are swallowed.
        /// </summary>
        public static void WriteLog(string str)
        {
            FileStream fs = null;
            try
            {
                // The log folder sits under the executable's folder and is created the first time
                // it is needed.
                string path = Application.StartupPath + @"\ServiceLogs";
                DirectoryInfo info = new DirectoryInfo(path);
                if (!info.Exists)
                {
                    info.Create();
                }
                // Append creates the file when it is absent; the name comes from the local date,
                // so logging moves to a new file at midnight.
                fs = new FileStream(path + "\\" + DateTime.Now.ToString("yyyyMMdd") + ".txt", FileMode.Append, FileAccess.Write);
                StreamWriter writer = new StreamWriter(fs);
                // The stamp uses the default DateTime text, whose format follows the current
                // culture.
                writer.WriteLine("[" + DateTime.Now + "] " + str);
                writer.Close();
                fs.Close();
                writer.Dispose();
                fs.Dispose();
            }
            catch
            {
                if( fs != null )
                    fs.Close();
            }
        }

        /// <summary>
        /// The SSM entries always come first, followed by every other registry subkey in order;
        /// with no ServiceManager key the list is empty.
        /// </summary>
        public static List<BaseServiceClass> GetInstalledServices()
        {
            // Null only when the ServiceManager key is missing or unreadable; a key with no
            // subkeys gives an empty array and so an empty list as well.
            string[] subkeys = GetSubKeys();
            List<BaseServiceClass> retService = new List<BaseServiceClass>();
            if (subkeys == null)
            {
                return retService;
            }
            // The SSM entries are asked for whenever the ServiceManager key exists, even when it
            // has no SSM subkey.
            List<BaseServiceClass> SSMclasses = GetServiceClass(STRING_SSM);
            if( SSMclasses!= null )
            {
                for(int i = 0; i < SSMclasses.Count; i++)
                {
                    retService.Add(SSMclasses[i]);
                }
            }
            for (int i = 0; i < subkeys.Length; i++)
            {
                // Skipped here so the SSM entries added above do not appear twice.
                if( subkeys[i] == STRING_SSM)
                    continue;
                List<BaseServiceClass> service = GetServiceClass(subkeys[i]);
                // A product whose XML cannot be read gives null and adds nothing, while the other
                // products are still listed.
                if (service != null)
                {
                    for(int j = 0; j < service.Count; j++)
                        retService.Add(service[j]);
                }
            }
            return retService;
        }

        /// <summary>
        /// Builds one CommonService per WatchServices entry from the XML file named in the
        /// registry; a missing path or any parse error gives null.
        /// </summary>
        private static List<BaseServiceClass> GetServiceClass(string name)
        {
            // SSM entries come from SSMApplication rather than from the registry and XML.
            if (name.Equals(STRING_SSM))
            {
                return SSMApplication.GetServiceClass();
            }

            try
            {
                List<BaseServiceClass> serviceList = new List<BaseServiceClass>();

                // An empty path covers both a missing value and a missing subkey, and either ends
                // in null below.
                string path = GetServiceSubRegValue(name, SystemControl.SERVICE_XML_PATH);

                // Joined with each SetupExePath, so "D:\App" and "setup\s.exe" give
                // "D:\App\setup\s.exe"; an empty value leaves a path starting with a backslash.
                string installedPath = GetServiceSubRegValue(name, SystemControl.INSTALLED_PATH);
                if (path == "")
                {
                    return null;
                }

                // parsing config xml file
                XmlDocument document = new XmlDocument();
                // Load throws for a missing file or malformed XML, and the catch turns either into
                // null.
                document.Load(path);
                ServiceManagerInfoXml infoXML = null;

                // The loaded document goes on as text to be deserialized into
                // ServiceManagerInfoXml.
                infoXML = XMLSerializeManager.DeserializeObject<ServiceManagerInfoXml>(document.InnerXml);
             
                // A null WatchServices array throws on Length, so the whole product yields null
                // rather than an empty list.
                for (int i = 0; i < infoXML.WatchServices.Length; i++)
                {
                    // Each entry passes its name, display name, file name and the full setup path.
                    CommonApp.CommonService service = new CommonApp.CommonService(infoXML.WatchServices[i].ServiceName,
                                                                                    infoXML.WatchServices[i].ServiceDisplayName,
                                                                        infoXML.WatchServices[i].ServiceFileName,
                                                                        installedPath + "\\" + infoXML.WatchServices[i].SetupExePath);
                    serviceList.Add(service);

                }
                return serviceList;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Mirrors GetServiceClass but reads the WatchProcess entries into CommonExe objects, and
        /// returns null for SSM, a missing XML path or any failure.
        /// </summary>
        public static List<BaseExeClass> GetExeClass(string name)
        {
            if (name.Equals(STRING_SSM))
            {
                return null;
            }
            try
            {
                List<BaseExeClass> exeList = new List<BaseExeClass>();
                string path = GetServiceSubRegValue(name, SystemControl.SERVICE_XML_PATH);

                if (path == "")
                {
                    return null;
                }

                // parsing config xml file
                XmlDocument document = new XmlDocument();
                document.Load(path);
                ServiceManagerInfoXml infoXML = null;
                infoXML = XMLSerializeManager.DeserializeObject<ServiceManagerInfoXml>(document.InnerXml);

                // Read after the XML parses, so a parse failure returns null before this lookup.
                string installedPath = GetServiceSubRegValue(name, SystemControl.INSTALLED_PATH);
                // A null WatchProcess array throws here and the product gives null.
                for (int i = 0; i < infoXML.WatchProcess.Length; i++)
                {
                    // The full executable path is the installed folder joined with the entry's
                    // FilePath.
                    CommonApp.CommonExe exe = new CommonApp.CommonExe(installedPath + "\\" + infoXML.WatchProcess[i].FilePath, infoXML.WatchProcess[i].DisplayFileName);
                    exeList.Add(exe);
                }
                return exeList;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Starts the file without waiting or keeping the process; a failure goes only to Trace.
        /// </summary>
        public static void ExecuteFile(string strFilePath)
        {
            try
            {
                Process pConfigure = new Process();
                // With UseShellExecute false the file must be an executable; a document cannot be
                // opened through its file association.
                pConfigure.StartInfo.UseShellExecute = false;
                pConfigure.StartInfo.FileName = strFilePath;
                pConfigure.Start();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[BaseExeClass][ExecuteFile] " + ex.Message);
            }
        }

        /// <summary>
        /// Reading Status throws for a name no installed service has, so true means the service
        /// exists.
        /// </summary>
        public static bool isValidName(string service_name)
        {
            ServiceController sc = null;
            try
            {
                sc = new ServiceController(service_name);
                // Reading Status is what queries the service manager, so it is where an unknown
                // name throws.
                String temp = sc.Status.ToString();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (sc != null)
                {
                    sc.Close();
                    sc.Dispose();
                    sc = null;
                }
            }
        }

        /// <summary>
        /// Returns a snapshot; the status can change as soon as the controller is closed.
        /// </summary>
        public static  ServiceControllerStatus GetStatusWin32Service(String strServiceName)
        {
            ServiceController sc = null;
            try
            {
                
                sc = new ServiceController(strServiceName);
                // Stopped doubles as the failure value, so callers cannot tell a stopped service
                // from one that does not exist.
                ServiceControllerStatus status = sc.Status;
                return status;
            }
            catch (Exception)
            {
                // Any failure, including an unknown service name, reports Stopped.
                return ServiceControllerStatus.Stopped;
            }
            finally
            {
                if (sc != null)
                {
                    sc.Close();
                    sc.Dispose();
                    sc = null;
                }
            }
        }
        /// <summary>
        /// Returns true at once when the service is neither Stopped nor StopPending; otherwise
        /// polls every 100 ms until it is Running.
        /// </summary>
        public static bool StartWin32Service(String strServiceName)
        {
            ServiceController sc = new ServiceController(strServiceName);
            int count = 0;
            try
            {
                if (sc.Status.Equals(ServiceControllerStatus.Stopped) ||
                    sc.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    sc.Start();

                    // With the default 600, this loop polls for up to about 60 seconds.
                    for (count = 0; count < SystemControl.GetServiceWaitTime(); count++)
                    {
                        if (sc.Status.Equals(ServiceControllerStatus.Running))
                        {
                            sc.Dispose();
                            return true;
                        }
                        Thread.Sleep(100);
                        // ServiceController keeps the status it last read until Refresh, so
                        // without this call the loop would keep seeing the old value.
                        sc.Refresh();
                    }
                    
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (sc != null)
                {
                    sc.Dispose();
                    sc.Refresh();
                    sc = null;
                }
            }
            // Reached only when the wait ran out, so count equals the wait time and this is true
            // only when that time is 10 or less.
            if (count <= 10) return true;
            else return false;
        }
        /// <summary>
        /// Returns true at once when the service is already Stopped or StopPending; otherwise it
        /// sends Stop and polls every 100 ms until it is Stopped, with the same limit and end value
        /// as StartWin32Service.
        /// </summary>
        public static bool StopWin32Service(String strServiceName)
        {
            ServiceController sc = new ServiceController(strServiceName);
            int count = 0;
            try
            {
                if (!sc.Status.Equals(ServiceControllerStatus.Stopped) &&
                    !sc.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    sc.Stop();

                    // GetServiceWaitTime is read again on each pass, so the limit follows the
                    // current config.ini.
                    for (count = 0; count < SystemControl.GetServiceWaitTime(); count++)
                    {
                        if (sc.Status.Equals(ServiceControllerStatus.Stopped))
                        {
                            sc.Dispose();
                            return true;
                        }
                        Thread.Sleep(100);
                        // Refresh re-reads the status; without it the loop would test the value
                        // read before Stop.
                        sc.Refresh();
                    }
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (sc != null)
                {
                    sc.Dispose();
                    sc.Refresh();
                    sc = null;
                }
            }
            // The loop has run out, so count equals the wait time here; with the default of 600
            // this returns false.
            if (count <= 10) return true;
            else return false;
        }

        /// <summary>
        /// Stops the service when it is Running, then checks once per second; after nInterval /
        /// 1000 checks it kills the process if the service has not stopped. For 5000 that is five
        /// checks.
        /// </summary>
        public static bool WaitStopService(string strServiceName, string strProcessName, int nInterval)
        {
            // Each check is about one second, counted from when StopWin32Service returns.
            int nCheckCnt = 0;
            // Integer division: 5000 gives 5, 1500 gives 1, and anything under 1000 gives 0.
            int nTryCnt = nInterval / 1000;

            bool nResult = false;

            // Every way out is a break. True means the service was seen Stopped before the limit;
            // at the limit a Stopped service leaves false, and otherwise the result is that of
            // KillWin32Process.
            while (true)
            {
                // kill
                if (SystemControl.GetStatusWin32Service(strServiceName) ==
                ServiceControllerStatus.Running && nCheckCnt == 0)
                {
                    // The nCheckCnt == 0 test sends the stop only once; later rounds just poll.
                    SystemControl.StopWin32Service(strServiceName);
                    // StopWin32Service blocks for up to the configured wait before returning, and
                    // its result is not used; this increment counts the stop as the first check.
                    nCheckCnt++;
                }
                else
                {
                    // A service that was not Running on entry also comes here, and is then only
                    // polled, never sent a stop.
                    Thread.Sleep(1000);
                    // With nTryCnt of 0, an already Stopped service breaks here on the first pass
                    // and returns false.
                    if (nCheckCnt >= nTryCnt)
                    {
                        if (SystemControl.GetStatusWin32Service(strServiceName) == 
                                ServiceControllerStatus.Stopped)
                            break;
                        // KillWin32Process matches by base name and needs a dot in strProcessName;
                        // without one it returns false.
                        nResult = SystemControl.KillWin32Process(strProcessName);
                        break;
                    }
                    else
                    {
                        if (SystemControl.GetStatusWin32Service(strServiceName)
                            == ServiceControllerStatus.Stopped)
                        {
                            // Only a Stopped status seen before the limit returns true without a
                            // kill.
                            nResult = true;
                            break;
                        }
                    }
                    nCheckCnt++;
                }
            }
            

            return nResult;
        }
        /// <summary>
        /// Same as the timed overload, with a fixed limit of 20 one-second checks.
        /// </summary>
        public static bool WaitStopService(string strServiceName, string strProcessName)
        {
            // The two overloads differ only in this log line and the fixed limit of 20 checks.
            LogUtil.WriteLog("[SystemControl] WaitStopService() " +
                  "Service=" + strServiceName + ", Process=" + strProcessName);
            int nCheckCnt = 0;
            bool nResult = false;

            while (true)
            {
                // kill
                if (SystemControl.GetStatusWin32Service(strServiceName) ==
                ServiceControllerStatus.Running && nCheckCnt == 0)
                {
                    // Blocks for up to the configured wait; its result is not used, and the checks
                    // below decide the outcome.
                    SystemControl.StopWin32Service(strServiceName);
                    nCheckCnt++;
                }
                else
                {
                    Thread.Sleep(1000);
                    // About 20 seconds of checks after the stop call returns, then a kill unless
                    // the service is Stopped.
                    if (nCheckCnt >= 20)
                    {
                        if (SystemControl.GetStatusWin32Service(strServiceName) == 
                                ServiceControllerStatus.Stopped)
                            break;
                        nResult = SystemControl.KillWin32Process(strProcessName);
                        break;
                    }
                    else
                    {
                        if (SystemControl.GetStatusWin32Service(strServiceName)
                            == ServiceControllerStatus.Stopped)
                        {
                            nResult = true;
                            break;
                        }
                    }
                    nCheckCnt++;
                }
            }
            
            // True only when a check before the limit saw Stopped, or when the kill returned true.
            return nResult;
        }


        /// <summary>
        /// Kills every process with the file's base name, retrying up to 10 times 100 ms apart for
        /// each one that has not exited.
        /// </summary>
        public static bool KillWin32Process(String strPathName)
        {
            // For "C:\a\svc.exe" every process named "svc" is killed, including ones started from
            // other folders.
            try
            {
                String processName = strPathName.Substring(strPathName.LastIndexOf("\\") + 1);
                Process[] processes = Process.GetProcessesByName(processName.Substring(0, processName.LastIndexOf("."))); // takes exe file
                int i = 0;
                foreach (Process currentProcess in processes)
                {
                    i = 0;
                    // Each process gets up to ten Kill calls 100 ms apart; after that it is logged
                    // and skipped, and the method still returns true.
                    while (!currentProcess.HasExited)
                    {
                        if (i == 10)
                        {
                            LogUtil.WriteLog("[KillWin32Proc] Can't Kill Process " + strPathName);
                            break;
                        }
                        currentProcess.Kill();
                        Thread.Sleep(100);
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a name without a dot or a denied kill, returns false, and
                // processes later in the array are not tried.
                LogUtil.WriteLog("[EXCEPTION] KillWin32Process process=" + strPathName + ", err=" + ex.Message);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Unlike FindProcess, this requires the running file's full path to equal strPathName
        /// exactly, using a case-sensitive string comparison.
        /// </summary>
        public static bool IsRunning(String strPathName)
        {
           
            try
            {
                // Same base-name lookup as FindProcess; a name without a dot throws and gives
                // false.
                String processName = strPathName.Substring(strPathName.LastIndexOf("\\") + 1);
                Process[] processes = Process.GetProcessesByName(processName.Substring(0, processName.LastIndexOf("."))); // takes exe file
                
                for(int i = 0; i < processes.Length; i++)
                {
                    Process currentProcess = processes[i];
                    // StartInfo holds no file name for a process this object did not start; the
                    // main module is the file the process runs.
                    if (!currentProcess.HasExited && currentProcess.MainModule.FileName == strPathName)
                        return true;
                }
            }
            catch (Exception)
            {
                // An exception from MainModule for any one matching process ends the whole search
                // with false.
                return false;
            }
            return false;
        }


        /// <summary>
        /// Lists Ethernet adapters with a non-zero first IPv4 address, skipping VMware virtual and
        /// Bluetooth adapters; any failure gives an empty list.
        /// </summary>
        public static List<IP_ADAPTER_INFO> GetIPInfoList()
        {
            // Every failure, including the one thrown below, ends in the catch and returns an
            // empty list.
            try
            {

                List<IP_ADAPTER_INFO> IP_list = new List<IP_ADAPTER_INFO>();

                // The marshaled size of one record, so the first call's buffer fits a single
                // adapter.
                long structSize = Marshal.SizeOf(typeof(IP_ADAPTER_INFO));
                // Unmanaged memory that the garbage collector does not free; it is released once
                // the list is walked or when the call fails.
                IntPtr pArray = Marshal.AllocHGlobal(new IntPtr(structSize));
                // The first call sizes for one adapter; on buffer overflow structSize holds the
                // needed size and the second call uses it.
                int ret = GetAdaptersInfo(pArray, ref structSize);
                // On overflow the function has written the needed size into structSize, so the
                // second allocation fits every record.
                if (ret == ERROR_BUFFER_OVERFLOW)
                { // ERROR_BUFFER_OVERFLOW == 111
                    // Buffer was too small, reallocate the correct size for the buffer.
                    Marshal.FreeHGlobal(pArray);
                    pArray = Marshal.AllocHGlobal(new IntPtr(structSize));
                    ret = GetAdaptersInfo(pArray, ref structSize);
                } // if

                // The first call's result is used when it succeeded with one adapter; otherwise
                // this is the retried call's result.
                if (ret == 0)
                {

                    // Walks the chain through Next until it reaches zero.
                    IntPtr pEntry = pArray;
                    IP_ADAPTER_INFO adapterInfo;

                    do
                    {
                        // Copies the record into a managed struct; its pointer fields still point
                        // into pArray.
                        adapterInfo = (IP_ADAPTER_INFO)Marshal.PtrToStructure(pEntry, typeof(IP_ADAPTER_INFO));

                        // Substring tests on the description drop these adapters whatever their
                        // type.
                        if (adapterInfo.AdapterDescription.IndexOf("VMware Virtual Ethernet Adapter") >= 0)
                        {
                            // In a do-while, continue jumps straight to the loop condition, so
                            // Next must be taken before it or the same record would be read again.
                            pEntry = adapterInfo.Next;
                            continue;
                        }
                        if (adapterInfo.AdapterDescription.IndexOf("Bluetooth") >= 0)
                        {
                            pEntry = adapterInfo.Next;
                            continue;
                        }

                        if (adapterInfo.Type == MIB_IF_TYPE_ETHERNET &&
                            !adapterInfo.IpAddressList.IpAddress.Address.ToString().Equals("0.0.0.0"))
                        {
                            // The pointer fields of the stored copy point into pArray, which is
                            // freed below, so callers must not follow Next or the address list
                            // pointers.
                            IP_list.Add(adapterInfo);
                        }

                       
                        pEntry = adapterInfo.Next;

                    } while (pEntry != IntPtr.Zero);

                    Marshal.FreeHGlobal(pArray);


                    // Holds only the adapters that passed both filters, in the order the function
                    // returned them.
                    return IP_list;
                }
                else
                {
                    Marshal.FreeHGlobal(pArray);
                    // Thrown and then caught below, so a failing call gives an empty list instead
                    // of an exception.
                    throw new InvalidOperationException("GetAdaptersInfo failed: " + ret);

                }
            }
            catch
            {
                return new List<IP_ADAPTER_INFO>();
            }
        }
        /// <summary>
        /// Formats the first six address bytes as "00-1A-2B-3C-4D-5E".
        /// </summary>
        public string GetMacAddress(ref List<IP_ADAPTER_INFO> m_listIP, int idx)
        {
            // Records from GetIPInfoList always carry an 8-byte Address, so indexes 0 to 5 exist;
            // an idx outside the list throws ArgumentOutOfRangeException.
            if (m_listIP[idx].Address != null)
            {
                return string.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
                                m_listIP[idx].Address[0], m_listIP[idx].Address[1],
                                m_listIP[idx].Address[2], m_listIP[idx].Address[3],
                                m_listIP[idx].Address[4], m_listIP[idx].Address[5]);
            }
            // Null only for a record built in managed code with no Address array.
            return null;

        }
    }
}
