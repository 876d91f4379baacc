using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// One local address of this machine (CommUtil.GetIPAddressInfoList).
    /// </summary>
    public class IPAddressInfo
    {
        public string IPAddress = "";
    }

    /// <summary>
    /// Shared helpers: install paths and settings from the registry, the running module type,
    /// request sequence numbers, time_t conversions, local network addresses and OID strings.
    /// Registry values sit under HKLM\SOFTWARE\Fensafen\Velnelor\TSM-2100 (the key the service
    /// manager and data service read too); a value name is passed as "SubKey\Value".
    /// On Mono the registry is the file-backed one; a module without an install path there uses
    /// the folder of the running program.
    /// "LocalTimeT" values count seconds from 1970-01-01 00:00 to the wall-clock time held in a
    /// SYSTEM_TIME, without any time-zone shift; "TimeT" values are real UTC time_t.
    /// </summary>
    public static class CommUtil
    {
        private const string REG_BASE = @"SOFTWARE\Fensafen\Velnelor\TSM-2100";
        private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static MODEL_TYPE m_nModelType = MODEL_TYPE.NONE;
        private static string m_strServiceName = "SSM";
        private static int m_nSeqID = 0;

        /// <summary>Set while a screen is loading its layout (017 XScreen).</summary>
        public static bool NowLoading { get; set; }

        #region Module type, sequence, service name

        public static MODEL_TYPE GetModelType() { return m_nModelType; }

        public static void SetModelType(MODEL_TYPE type) { m_nModelType = type; }

        public static void SetServiceName(string strName) { m_strServiceName = strName; }

        /// <summary>Next request sequence number, process-wide; never returns 0.</summary>
        public static uint GetNextSeqID()
        {
            uint nID = (uint)Interlocked.Increment(ref m_nSeqID);
            return nID != 0 ? nID : (uint)Interlocked.Increment(ref m_nSeqID);
        }

        #endregion

        #region Registry and paths

        private static object ReadReg(string strSubKey, string strName)
        {
            foreach (string strBase in new[] { REG_BASE, REG_BASE.Replace("SOFTWARE", @"SOFTWARE\Wow6432Node") })
            {
                try
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(strBase + (strSubKey.Length > 0 ? @"\" + strSubKey : ""), false))
                    {
                        object value = key?.GetValue(strName);
                        if (value != null) return value;
                    }
                }
                catch (Exception ex) { Trace.WriteLine("[EXCEPTION] CommUtil.ReadReg : " + ex.Message); }
            }
            return null;
        }

        private static object ReadReg(string strPath)
        {
            int nPos = strPath.LastIndexOf('\\');
            return nPos < 0 ? ReadReg("", strPath) : ReadReg(strPath.Substring(0, nPos), strPath.Substring(nPos + 1));
        }

        /// <summary>Reads "SubKey\Value"; false and "No Value" (the setup views' check) when it is missing.</summary>
        public static bool GetRegValue(string strPath, ref string strValue)
        {
            object value = ReadReg(strPath);
            strValue = value == null ? "No Value" : value.ToString();
            return value != null;
        }

        /// <summary>Reads "SubKey\Value" as a number; false when missing or not a number.</summary>
        public static bool GetRegValue(string strPath, ref int nValue)
        {
            string strValue = "";
            return GetRegValue(strPath, ref strValue) && int.TryParse(strValue, out nValue);
        }

        /// <summary>Number stored at SubKey strSection, value strName; 0 when missing.</summary>
        public static int GetRegIntValueEx(string strSection, string strName)
        {
            int nValue = 0;
            return GetRegValue(strSection + @"\" + strName, ref nValue) ? nValue : 0;
        }

        /// <summary>Registry sub-key of a module's install folder.</summary>
        private static string GetModelRegKey(MODEL_TYPE type)
        {
            switch (type)
            {
                case MODEL_TYPE.SYSTEM_MANAGER: return "Mgmt";
                case MODEL_TYPE.MEDIA_SERVER: return "MediaServer"; // MEDIA_GATEWAY and MEDIA_GATEWAY_PROCESS are other names of it
                case MODEL_TYPE.CONSOLE:
                case MODEL_TYPE.HEALTH_CHECKER: return "Console";
                case MODEL_TYPE.CONFIG_MANAGER: return "ConfigurationManager";
                case MODEL_TYPE.SERVICE_MANAGER: return "ServiceManager";
                case MODEL_TYPE.SUNAPI_SERVER: return "SunapiServer";
                default: return "SSM Server";
            }
        }

        /// <summary>Install folder of the running module (no trailing separator).</summary>
        public static string GetInstPathRegValue() { return GetInstPathRegValue(m_nModelType); }

        public static string GetInstPathRegValue(MODEL_TYPE type)
        {
            string strPath = "";
            if (!GetRegValue(GetModelRegKey(type) + @"\Path", ref strPath) || strPath.Length == 0)
                strPath = AppDomain.CurrentDomain.BaseDirectory;
            return strPath.TrimEnd('\\', '/');
        }

        /// <summary>Folder of the module's local settings and data files.</summary>
        public static string GetDBPath() { return Path.Combine(GetInstPathRegValue(), "DB"); }

        /// <summary>Config file of the recording server.</summary>
        public static string GetRSConfigPath() { return Path.Combine(GetInstPathRegValue(), "config.ini"); }

        public static string GetServerVersionFromRegistry() { return ReadReg("SSM Server", "Version")?.ToString() ?? ""; }

        public static string GetServerModelFromRegistry() { return ReadReg("SSM Server", "Model")?.ToString() ?? ""; }

        public static string GetServerHotfixVersionFromRegistry() { return ReadReg("SSM Server", "HotfixVersion")?.ToString() ?? ""; }

        #endregion

        #region System

        public static Win32API.Platform GetPlatform()
        {
            return Environment.Is64BitOperatingSystem ? Win32API.Platform.X64 : Win32API.Platform.X86;
        }

        public static string GetVersion()
        {
            return (System.Reflection.Assembly.GetEntryAssembly() ?? typeof(CommUtil).Assembly).GetName().Version.ToString();
        }

        /// <summary>True while the process working set is below INI_VALUE.nMaxWorkingSetMemForWin (MB).</summary>
        public static bool CheckSystemMemoryEx()
        {
            using (Process proc = Process.GetCurrentProcess())
                return proc.WorkingSet64 / (1024 * 1024) < INI_VALUE.nMaxWorkingSetMemForWin;
        }

        public static string GetDefaultFont() { return SystemFonts.DefaultFont.FontFamily.Name; }

        public static Size MeasureString(string strText, Font font)
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
                return Size.Ceiling(g.MeasureString(strText, font));
        }

        public static bool IsExistsFile(string strFileName) { return File.Exists(strFileName); }

        /// <summary>Writes nLength bytes of btData from nOffset to the file; returns a RES_CODE.</summary>
        public static int SaveFile(string strFileName, byte[] btData, int nOffset, int nLength)
        {
            try
            {
                string strDir = Path.GetDirectoryName(strFileName);
                if (!string.IsNullOrEmpty(strDir)) Directory.CreateDirectory(strDir);
                using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    fs.Write(btData, nOffset, nLength);
                return (int)RES_CODE.NOERR;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[EXCEPTION] CommUtil.SaveFile : " + ex.Message);
                return (int)RES_CODE.ERR_CREATE_FILE;
            }
        }

        /// <summary>Writes to the system event log under the service name; traced where no log exists.</summary>
        public static void WriteEventLog(EventLogEntryType type, string strMessage)
        {
            Trace.WriteLine(string.Format("[{0}] {1} : {2}", m_strServiceName, type, strMessage));
            try { EventLog.WriteEntry(m_strServiceName, strMessage, type); }
            catch (Exception ex) { Trace.WriteLine("[EXCEPTION] CommUtil.WriteEventLog : " + ex.Message); }
        }

        #endregion

        #region Time

        /// <summary>Wall-clock seconds since 1970 of a SYSTEM_TIME; 0 for an empty or invalid one.</summary>
        public static uint ConvertSystemTimeToLocalTimeT(SYSTEM_TIME st)
        {
            try
            {
                DateTime dt = new DateTime(st.wYear, st.wMonth, st.wDay, st.wHour, st.wMinute, st.wSecond);
                return dt.Year < 1970 ? 0 : (uint)ConvertDateTimeToLocalTimeT(dt);
            }
            catch (ArgumentOutOfRangeException) { return 0; }
        }

        public static SYSTEM_TIME ConvertLocalTimeTToSystemTime(uint nTime)
        {
            DateTime dt = new DateTime(1970, 1, 1).AddSeconds(nTime);
            SYSTEM_TIME st = new SYSTEM_TIME();
            st.wYear = (short)dt.Year;
            st.wMonth = (byte)dt.Month;
            st.wDay = (byte)dt.Day;
            st.wHour = (byte)dt.Hour;
            st.wMinute = (byte)dt.Minute;
            st.wSecond = (byte)dt.Second;
            return st;
        }

        /// <summary>Wall-clock seconds since 1970, whatever the DateTime's Kind.</summary>
        public static long ConvertDateTimeToLocalTimeT(DateTime dt)
        {
            return (long)(dt - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>UTC time_t; a Local or Unspecified DateTime is converted to UTC first.</summary>
        public static long ConvertDateTimeToTimeT(DateTime dt)
        {
            return (long)(dt.ToUniversalTime() - EPOCH).TotalSeconds;
        }

        public static DateTime ConvertTimeTToDateTime(long nTime, DateTimeKind kind)
        {
            return ToKind(EPOCH.AddSeconds(nTime), kind);
        }

        public static DateTime ConvertMillisecondsTimeTToDateTime(long nTime, DateTimeKind kind)
        {
            return ToKind(EPOCH.AddMilliseconds(nTime), kind);
        }

        private static DateTime ToKind(DateTime utc, DateTimeKind kind)
        {
            return kind == DateTimeKind.Local ? utc.ToLocalTime() : DateTime.SpecifyKind(utc, kind);
        }

        #endregion

        #region Network

        private static IEnumerable<NetworkInterface> GetInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && nic.GetPhysicalAddress().GetAddressBytes().Length == 6);
        }

        private static string ToMac(NetworkInterface nic)
        {
            return string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }

        private static IEnumerable<string> GetIPv4(NetworkInterface nic)
        {
            return nic.GetIPProperties().UnicastAddresses
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString());
        }

        /// <summary>MAC addresses of the network cards, as "00:1A:2B:3C:4D:5E".</summary>
        public static List<string> GetMacAddressList()
        {
            return GetInterfaces().Select(ToMac).Distinct().ToList();
        }

        /// <summary>IPv4 addresses of the network cards (loopback excluded).</summary>
        public static List<string> GetIPAddressList()
        {
            return GetInterfaces().SelectMany(GetIPv4).ToList();
        }

        public static List<IPAddressInfo> GetIPAddressInfoList()
        {
            return GetIPAddressList().Select(ip => new IPAddressInfo { IPAddress = ip }).ToList();
        }

        /// <summary>First IPv4 address of the card with this MAC ("-" or ":" separated); "" if none.</summary>
        public static string GetIPAddressFromMac(string strMac)
        {
            string strKey = strMac.Replace(":", "").Replace("-", "").ToUpper();
            NetworkInterface nic = GetInterfaces().FirstOrDefault(n => ToMac(n).Replace(":", "") == strKey);
            return nic == null ? "" : GetIPv4(nic).FirstOrDefault() ?? "";
        }

        #endregion

        #region OID

        /// <summary>Parses a dotted OID ("1.3.0") into btOID, as many parts as btOID holds.</summary>
        public static void ConvertstrOIDTbyteOID(ref int[] btOID, string strOID)
        {
            string[] parts = (strOID ?? "").Split('.');
            for (int i = 0; i < btOID.Length; i++)
                btOID[i] = (i < parts.Length && int.TryParse(parts[i], out int n)) ? n : 0;
        }

        public static void ConvertbyteOIDTostrOID(ref string strOID, int[] btOID)
        {
            strOID = string.Join(".", btOID);
        }

        /// <summary>The unit's OID parts, from its "OID" parameter; three zeros when it has none.</summary>
        public static int[] GetOIDFromBaseUnit(BaseUnit unit)
        {
            int[] btOID = new int[3];
            if (unit.m_lstTempParam.TryGetValue("OID", out string strOID))
                ConvertstrOIDTbyteOID(ref btOID, strOID);
            return btOID;
        }

        #endregion
    }
}
