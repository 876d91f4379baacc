// Stand-in for the executor program (SSM_Executor.exe / DoExecute.exe) of 019/020/022: runs
// the text commands "/Name #field1#field2..." in a plain way on this machine.
// - It plays the service control manager for the installed services (services file, or the
//   names 019's service classes look for): /start_dalbeRex, /stop_dalbeRex, /StartService,
//   /StopService change the kept state (Running/Stopped); the start type of the watch service
//   goes where 022 reads it (HKLM\SYSTEM\CurrentControlSet\Services\<name>\Start, 2 or 3).
// - Settings commands write the fields they carry where 019/020/022 and the services read them:
//   the System Manager ports/address and the language to the registry
//   (HKLM\SOFTWARE\Fensafen\Velnelor\TSM-2100\Mgmt\..., SSM Server\Language); the Media Gateway
//   and Sunapi Server settings to the config.ini of that module (016 INI_VALUE: the folder of
//   registry <module>\Path, the module's section). Each sender leaves the positions of the other
//   senders empty: those leave a value unchanged, while a Media Gateway or Sunapi Server field the
//   sender fills is written as sent (an empty second network card is "not used"); a System
//   Manager field only when it is not empty.
// - /RestoreSSM copies the media server database files and xns2_dll_settings.ini back from the
//   backup folder; what would need a Windows program (pg_restore, licence files, certificate,
//   setup forms, time sync) is only recorded in the log.
// - /QueryService is not a command of the executor program; the ServiceController stand-in
//   (ServiceProcess/ServiceController.cs, compiled into 019 and 022 in place of Mono's, which
//   throws) asks it for the kept service states (one status name, or "name<TAB>status" lines).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Microsoft.Win32;
using RENSATO.SSM.Libraries.DataStructure;

namespace SSMExecutor
{
    public class Executor
    {
        private const string REG_BASE = @"SOFTWARE\Fensafen\Velnelor\TSM-2100";
        private const string REG_SERVICES = @"SYSTEM\CurrentControlSet\Services\";
        public const string WATCH_SERVICE = "SSM Watch Services Manager";

        // Service names of 019: SytemManagerService, MediaGatewayService, SunapiServerService,
        // EventGatewayService, WatchService; started in this order, stopped in reverse.
        private static readonly string[] DEFAULT_SERVICES =
            { "ssm_server_srv", "SSM MediaServerService", "SSM Sunapi Server", "SSM_VAGATEWAY", WATCH_SERVICE };

        // Field positions of the settings commands, as 019/020/022 lay them out (index = position
        // after splitting on '#'), named by the key their readers read; null = a position the
        // sender leaves empty, or a value no reader reads (subnet masks, MAC addresses).
        private static readonly string[] SM_FIELDS = { null, "SMPort", "SMSSLPort", "SMIpAddress" };
        // 020 SunapiServerSetupView "##http#https#mode##" and 019/022 "##http#https"; 020
        // NICSetupView1 "#ip####mac" (the address 023 Config.Address reads).
        private static readonly string[] SUNAPI_FIELDS = { null, null, "HTTP_PORT", "HTTPS_PORT", "HTTPS_MODE" };
        private static readonly string[] SUNAPI_FIELDS_NIC = { null, "IP_ADDRESS" };
        // 020 MediaGatewaySetupView (17 fields).
        private static readonly string[] MG_FIELDS_020 = { null, null, null, null, null, "MGPort", null, null,
            "MulticastStart", "MulticastEnd", "MulticastPort", "HttpPort", "RtspPort", "SSLPort", null,
            "RtspOverHttpPort", "RtspOverHttpsPort" };
        // 020 NICSetupView1 (20 fields).
        private static readonly string[] MG_FIELDS_NIC = { null, "MGNIC1", "MGNIC2_IP", null, null, null, null, null,
            null, null, null, null, null, null, "AutoNIC", null, null, null, null, null };
        // 019 MediaGatewaySetupForm through 022 SetMediaGatewayIPPort (16 fields).
        private static readonly string[] MG_FIELDS_019 = { null, "MGNIC1", "MGNIC2_IP", null, null, null, "MGPort",
            "SMAddress", "SMPort", null, "MulticastStart", "MulticastEnd", "MulticastPort", "HttpPort", "RtspPort", "SSLPort" };

        private readonly object m_lock = new object();
        private readonly List<string> m_services = new List<string>();
        private readonly Dictionary<string, ServiceControllerStatus> m_status =
            new Dictionary<string, ServiceControllerStatus>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// servicesFile: one installed service per line, "name" or "name=Running"; without it the
        /// names of 019's service classes, all Stopped.
        /// </summary>
        public Executor(string servicesFile)
        {
            IEnumerable<string> lines = servicesFile != null ? File.ReadAllLines(servicesFile) : DEFAULT_SERVICES;
            foreach (string line in lines.Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                int eq = line.LastIndexOf('=');
                string name = eq < 0 ? line : line.Substring(0, eq).Trim();
                ServiceControllerStatus status = ServiceControllerStatus.Stopped;
                if (eq >= 0)
                {
                    Enum.TryParse(line.Substring(eq + 1).Trim(), true, out status);
                }
                m_services.Add(name);
                m_status[name] = status;
            }
        }

        public string ServiceList()
        {
            lock (m_lock)
            {
                return string.Join(", ", m_services.Select(s => s + "=" + m_status[s]));
            }
        }

        /// <summary>Runs one command; returns the text to send back, or null (the senders read none).</summary>
        public string Run(string strCmd)
        {
            int sp = strCmd.IndexOf(' ');
            string name = sp < 0 ? strCmd : strCmd.Substring(0, sp);
            string arg = sp < 0 ? "" : strCmd.Substring(sp + 1);
            string[] f = arg.Split('#');
            string first = f.Length > 1 ? f[1] : "";
            Program.Log("received: " + strCmd);

            lock (m_lock)
            {
                switch (name)
                {
                    case "/start_dalbeRex":
                        m_services.ForEach(s => SetStatus(s, ServiceControllerStatus.Running));
                        break;
                    case "/stop_dalbeRex":
                        Enumerable.Reverse(m_services).ToList().ForEach(s => SetStatus(s, ServiceControllerStatus.Stopped));
                        break;
                    case "/StartService":
                        SetStatus(first, ServiceControllerStatus.Running);
                        break;
                    case "/StopService":
                        SetStatus(first, ServiceControllerStatus.Stopped);
                        break;
                    case "/service:auto_dalbeRex":
                        WriteReg(REG_SERVICES + WATCH_SERVICE, "Start", 2);
                        break;
                    case "/service:manual_dalbeRex":
                        WriteReg(REG_SERVICES + WATCH_SERVICE, "Start", 3);
                        break;
                    case "/ChangeLanguage":
                        int nLanguage;
                        if (int.TryParse(first, out nLanguage))
                            WriteReg(REG_BASE + @"\SSM Server", "Language", nLanguage);
                        else
                            Program.Log("failed: language number expected, got \"" + first + "\"");
                        break;
                    case "/ChnageSystemManagerIPPort":
                        foreach (var kv in Fields(f, SM_FIELDS).Where(kv => kv.Value.Length > 0))
                            WriteReg(REG_BASE + @"\Mgmt", kv.Key, kv.Value);
                        break;
                    case "/ChnageSunapiServerIP":
                        WriteIni(MODEL_TYPE.SUNAPI_SERVER, Fields(f, first.Length > 0 ? SUNAPI_FIELDS_NIC : SUNAPI_FIELDS));
                        break;
                    case "/ChangeMediagatewayIPPort":
                        string[] names = new[] { MG_FIELDS_019, MG_FIELDS_020, MG_FIELDS_NIC }.FirstOrDefault(n => n.Length == f.Length);
                        if (names != null)
                            WriteIni(MODEL_TYPE.MEDIA_SERVER, Fields(f, names));
                        else
                            Program.Log("failed: no known layout has " + f.Length + " fields");
                        break;
                    case "/RestoreSSM":
                        Restore(arg.TrimStart('#'));
                        break;
                    case "/ExecuteSetupForm":
                        Program.Log("recorded: setup program of \"" + first + "\" is a Windows program, not run");
                        break;
                    case "/Change_Sync_Time":
                        Program.Log("recorded: time sync interval " + first + " s (Windows time service), not run");
                        break;
                    case "/QueryService":
                        if (first.Length == 0)
                            return string.Concat(m_services.Select(s => s + "\t" + m_status[s] + "\n"));
                        return (m_status.ContainsKey(first) ? m_status[first].ToString() : "NotInstalled") + "\n";
                    default:
                        Program.Log("failed: unknown command " + name);
                        break;
                }
            }
            return null;
        }

        private void SetStatus(string service, ServiceControllerStatus status)
        {
            if (!m_status.ContainsKey(service))
            {
                Program.Log("failed: service \"" + service + "\" is not installed");
                return;
            }
            Program.Log(service + ": " + m_status[service] + " -> " + status);
            m_status[service] = status;
        }

        /// <summary>The fields at the named positions, by name.</summary>
        private static Dictionary<string, string> Fields(string[] f, string[] names)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            for (int i = 1; i < f.Length && i < names.Length; i++)
            {
                if (names[i] != null)
                    fields[names[i]] = f[i];
            }
            return fields;
        }

        /// <summary>
        /// Writes the fields into the module's settings, where the module and the 019/020 views read
        /// them: config.ini in its install folder (registry &lt;module&gt;\Path), its section.
        /// </summary>
        private static void WriteIni(MODEL_TYPE type, Dictionary<string, string> fields)
        {
            string file = Path.Combine(CommUtil.GetInstPathRegValue(type), "config.ini");
            string section = INI_VALUE.GetModelSection(type);
            foreach (var kv in fields)
            {
                bool ok = PrivateProfile.WritePrivateProfileString(section, kv.Key, kv.Value, file) != 0;
                Program.Log((ok ? "" : "failed: ") + file + " [" + section + "] " + kv.Key + " = " + kv.Value);
            }
        }

        private static void WriteReg(string subKey, string name, object value)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(subKey))
                {
                    key.SetValue(name, value);
                }
                Program.Log(@"registry HKLM\" + subKey + @"\" + name + " = " + value);
            }
            catch (Exception e)
            {
                Program.Log(@"failed: registry HKLM\" + subKey + @"\" + name + ": " + e.Message);
            }
        }

        /// <summary>
        /// Copies back what 022 StartConfigBackup put into the dated backup folder from the media
        /// server folder; the rest is recorded.
        /// </summary>
        private static void Restore(string backupDir)
        {
            string dir = backupDir.Replace('\\', '/');
            if (!Directory.Exists(dir))
            {
                Program.Log("failed: backup folder " + backupDir + " does not exist");
                return;
            }
            string msPath = null;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REG_BASE + @"\MediaServer"))
            {
                msPath = key?.GetValue("Path")?.ToString().Replace('\\', '/');
            }
            foreach (string file in Directory.GetFiles(dir).Select(Path.GetFileName))
            {
                string target = null;
                if (msPath != null && file.StartsWith("mediaserver.ssmdb"))
                    target = Path.Combine(msPath, "DB", file);
                else if (msPath != null && file == "xns2_dll_settings.ini")
                    target = Path.Combine(msPath, file);
                if (target == null)
                {
                    Program.Log("recorded: " + file + " not restored (needs a Windows program or folder)");
                    continue;
                }
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(Path.Combine(dir, file), target, true);
                    Program.Log("restored " + file + " -> " + target);
                }
                catch (Exception e)
                {
                    Program.Log("failed: " + file + " -> " + target + ": " + e.Message);
                }
            }
        }
    }
}
