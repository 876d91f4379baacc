using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SSM.Tests.ServiceManagerProgram
{
    /// <summary>
    /// What the ServiceManager needs around it: the executor stand-in as a process on 127.0.0.1:7997
    /// (started under the name SSM_Executor, which 019/022 look for), the registry values it reads
    /// and, beside the running program (Application.StartupPath, here the test runner's folder), its
    /// icons, text table and config.ini. Everything is put back on Dispose.
    /// </summary>
    public sealed class ServiceManagerFixture : IDisposable
    {
        private const string REG_BASE = @"SOFTWARE\Fensafen\Velnelor\TSM-2100";
        private static readonly string[] PROGRAM_FILES = { "servicemanager_ing.ico", "servicemanager_stop.ico", "ServiceManager.xml", "config.ini" };

        private readonly Process m_executor;
        private readonly List<string> m_output = new List<string>();
        private readonly List<Action> m_undo = new List<Action>();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "sm-tests-" + Guid.NewGuid().ToString("N"));
        public readonly string NicIp;

        public ServiceManagerFixture()
        {
            // 7997 is the executor's fixed port; another run of these tests beside this one holds it
            // (and uses the same files beside the runner) until it is done.
            SpinWait.SpinUntil(PortFree, 120000);
            Directory.CreateDirectory(Dir);
            UseOwnRegistry(Path.Combine(Dir, "registry"));
            string bin = AppDomain.CurrentDomain.BaseDirectory;

            // Beside the program: icons and text table from the build, the restore tab switched on.
            foreach (string name in PROGRAM_FILES)
            {
                string target = Path.Combine(Application.StartupPath, name);
                if (File.Exists(target))
                    continue;
                if (name == "config.ini")
                    File.WriteAllText(target, "[SERVICEMANAGER]\nUSE_RESTORE_TAB=1\nCONTROL_SERVICE=1\n");
                else
                    File.Copy(Path.Combine(bin, name), target);
                m_undo.Add(() => File.Delete(target));
            }
            string logs = Path.Combine(Application.StartupPath, "ServiceLogs");
            if (!Directory.Exists(logs))
                m_undo.Add(() => { if (Directory.Exists(logs)) Directory.Delete(logs, true); });

            // The network card the setup view selects first is already the stored one, so the view
            // does not apply a changed card by itself during the tests.
            var nic = ServiceClass.NICInfo.GetNetworkInterface().SelectMany(ServiceClass.NICInfo.GetIpAddressList).FirstOrDefault();
            NicIp = nic?.Item2 ?? "";
            File.WriteAllText(Path.Combine(Dir, "config.ini"), "[MEDIASERVER]\nMGNIC1=" + NicIp + "\n");

            SetReg(REG_BASE + @"\ServiceManager", "Path", Dir);
            SetReg(REG_BASE + @"\MediaServer", "Path", Dir);
            SetReg(REG_BASE + @"\SunapiServer", "Path", Dir);
            SetReg(REG_BASE + @"\SSM Server", "Path", Dir);
            SetReg(REG_BASE + @"\SSM Server", "Language", 1);
            SetReg(REG_BASE + @"\SSM Server", "Version", "2.0.0_10");
            SetReg(REG_BASE + @"\SSM Server", "HotfixVersion", "2.0.0_3");
            SetReg(REG_BASE + @"\SSM Server", "Model", "SSM-T");
            SetReg(REG_BASE + @"\Mgmt", "SMPort", "9999");
            SetReg(REG_BASE + @"\Mgmt", "SMSSLPort", "9991");
            SetReg(REG_BASE + @"\Mgmt", "SMIpAddress", NicIp);
            SetReg(@"SYSTEM\CurrentControlSet\Services\SSM Watch Services Manager", "Start", 3);

            // The executor stand-in, under a copy of mono named SSM_Executor.
            File.Copy(Path.Combine(bin, "SSM_Executor.exe"), Path.Combine(Dir, "SSM_Executor.exe"));
            string host = File.Exists("/usr/bin/mono-sgen") ? Path.Combine(Dir, "SSM_Executor") : "mono";
            if (host != "mono")
            {
                File.Copy("/usr/bin/mono-sgen", host);
                Process.Start("chmod", "+x \"" + host + "\"").WaitForExit();
            }
            var psi = new ProcessStartInfo(host, "SSM_Executor.exe")
            {
                WorkingDirectory = Dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            psi.EnvironmentVariables["MONO_PATH"] = bin;   // the core library it writes the settings with
            m_executor = Process.Start(psi);
            m_executor.OutputDataReceived += (s, e) => { if (e.Data != null) lock (m_output) m_output.Add(e.Data); };
            m_executor.BeginOutputReadLine();
            if (!SpinWait.SpinUntil(() => Output().Any(l => l.Contains("listening on 127.0.0.1:7997")), 10000))
                throw new InvalidOperationException("executor stand-in did not start: " + string.Join("\n", Output()));
        }

        /// <summary>
        /// Mono keeps HKLM in files shared by every program on the machine (/etc/mono/registry unless
        /// MONO_REGISTRY_PATH is set when the registry is first used). The tests and the executor
        /// stand-in use a store of their own, so programs running beside them cannot change what the
        /// ServiceManager reads; the runner's store is put back on Dispose.
        /// </summary>
        private void UseOwnRegistry(string store)
        {
            string oldEnv = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", store);
            m_undo.Add(() => Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", oldEnv));
            Type handler = typeof(Registry).Assembly.GetType("Microsoft.Win32.KeyHandler");
            FieldInfo machine = handler?.GetField("machine_store", BindingFlags.Static | BindingFlags.NonPublic);
            if (machine == null)
                return;
            Action use = () =>
            {
                foreach (string name in new[] { "key_to_handler", "dir_to_handler" })
                    ((System.Collections.Hashtable)handler.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            };
            object old = machine.GetValue(null);
            machine.SetValue(null, store);
            use();
            m_undo.Insert(0, () => { machine.SetValue(null, old); use(); });
        }

        private static bool PortFree()
        {
            try
            {
                var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 7997);
                listener.Start();
                listener.Stop();
                return true;
            }
            catch (System.Net.Sockets.SocketException)
            {
                Thread.Sleep(500);
                return false;
            }
        }

        public string[] Output()
        {
            lock (m_output) return m_output.ToArray();
        }

        /// <summary>Index to look for commands after.</summary>
        public int Mark()
        {
            lock (m_output) return m_output.Count;
        }

        /// <summary>Commands the executor received since the mark, in order.</summary>
        public List<string> Received(int mark)
        {
            return Output().Skip(mark).Where(l => l.Contains(" received: ") && !l.Contains("/QueryService"))
                .Select(l => l.Substring(l.IndexOf(" received: ") + 11)).ToList();
        }

        private void SetReg(string key, string name, object value)
        {
            // the first key on the path that is not there yet goes again on Dispose
            string created = null;
            string[] parts = key.Split('\\');
            for (int i = 1; i <= parts.Length && created == null; i++)
            {
                string path = string.Join("\\", parts.Take(i));
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(path))
                    if (k == null) created = path;
            }
            object old;
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key))
            {
                old = k.GetValue(name);
                k.SetValue(name, value);
            }
            m_undo.Add(() =>
            {
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key, true))
                {
                    if (k == null) return;
                    if (old != null) k.SetValue(name, old); else k.DeleteValue(name, false);
                }
                if (created != null)
                {
                    try { Registry.LocalMachine.DeleteSubKeyTree(created); } catch (Exception) { }
                }
            });
        }

        public void Dispose()
        {
            try { m_executor.Kill(); m_executor.WaitForExit(5000); } catch (Exception) { }
            for (int i = m_undo.Count - 1; i >= 0; i--)
            {
                try { m_undo[i](); } catch (Exception) { }
            }
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }
    }

    /// <summary>Reaches the designer fields and handlers of a form, as a user's click would.</summary>
    internal static class UI
    {
        private const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, ALL).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, ALL).Invoke(o, args);
        }

        /// <summary>Runs the message loop until the condition holds or the time is up.</summary>
        public static bool Pump(Func<bool> until, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                if (until())
                    return true;
                Thread.Sleep(20);
            }
            Application.DoEvents();
            return until();
        }

        /// <summary>Answers the next message box with the button of the given text.</summary>
        public static System.Windows.Forms.Timer Answer(string button)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    Button b = f.Controls.OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == button);
                    if (f.Modal && b != null)
                    {
                        timer.Stop();
                        b.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            return timer;
        }
    }
}
