using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SSM.Tests.SunapiServer
{
    /// <summary>
    /// Starts the System Manager stand-in and SunapiServerWeb.exe once, as a deployment runs them:
    /// `mono SystemManager.exe --port ..` and `mono-service -l:lock SunapiServerWeb.exe`, in a
    /// private folder. Its own Mono registry (MONO_REGISTRY_PATH) points DataService at the stand-in
    /// (Mgmt SMPort/SMSSLPort) and the service at its config.ini (SunapiServer Path; [SUNAPI_SERVER]
    /// HTTP_PORT/HTTPS_PORT on free ports). Dispose stops the service (SIGTERM runs OnStop) and the stand-in
    /// and removes the HTTPS port's binding that the service made.
    /// </summary>
    public sealed class SunapiServerFixture : IDisposable
    {
        public readonly string Folder;
        public readonly int HttpPort;
        public readonly int HttpsPort;
        /// <summary>The System Manager stand-in's plain HTTP port (its /stub/mq door publishes broker messages, /stub/data changes its data).</summary>
        public readonly int SmPort;
        private Process m_Sm;

        public SunapiServerFixture() : this(null)
        {
        }

        /// <summary>
        /// editData changes the System Manager stand-in's data file before it starts; httpsMode is
        /// config.ini's HTTPS_MODE.
        /// </summary>
        internal SunapiServerFixture(Action<Newtonsoft.Json.Linq.JObject> editData, int httpsMode = 1)
        {
            // CodeBase: the runner may shadow-copy the test assembly alone.
            string bin = Path.GetDirectoryName(new Uri(typeof(SunapiServerFixture).Assembly.CodeBase).LocalPath);
            Folder = Path.Combine(Path.GetTempPath(), "sunapi-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            foreach (string f in Directory.GetFiles(bin))
            {
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (ext == ".dll" || ext == ".exe" || ext == ".config" || ext == ".json" || ext == ".conf")
                    File.Copy(f, Path.Combine(Folder, Path.GetFileName(f)));
            }

            if (editData != null)
            {
                string dataFile = Path.Combine(Folder, "SystemManager.json");
                var data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(dataFile));
                editData(data);
                File.WriteAllText(dataFile, data.ToString());
            }

            int smPort = SmPort = FreePort(), smSslPort = FreePort(), mqPort = FreePort();
            HttpPort = FreePort();
            HttpsPort = FreePort();
            // [SUNAPI_SERVER]: the web server's settings; the unnamed section is what the client
            // services read through SystemConfig under ClientManager's model type (Client).
            File.WriteAllText(Path.Combine(Folder, "config.ini"),
                "[SUNAPI_SERVER]\nHTTP_PORT=" + HttpPort + "\nHTTPS_PORT=" + HttpsPort + "\nHTTPS_MODE=" + httpsMode + "\n" +
                "[]\nSMAddress=127.0.0.1\nMQPort=" + mqPort + "\n");
            // DataService reads the System Manager ports under Wow6432Node (PROCESSOR_ARCHITECTURE is
            // not x64 here); CommUtil reads the install path without it.
            WriteRegistry(@"software\wow6432node\fensafen\velnelor\tsm-2100\mgmt",
                "<value name=\"SMPort\" type=\"int\">" + smPort + "</value><value name=\"SMSSLPort\" type=\"int\">" + smSslPort + "</value>");
            WriteRegistry(@"software\fensafen\velnelor\tsm-2100\sunapiserver",
                "<value name=\"Path\" type=\"string\">" + Folder + "</value>");
            WriteRegistry(@"software\fensafen\velnelor\tsm-2100\ssm server",
                "<value name=\"Path\" type=\"string\">" + Folder + "</value>");

            try
            {
                StartProcesses(smPort, smSslPort, mqPort);
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        private void StartProcesses(int smPort, int smSslPort, int mqPort)
        {
            m_Sm = Start("mono", "SystemManager.exe --port " + smPort + " --ssl-port " + smSslPort + " --mq-port " + mqPort);
            WaitFor(() => { using (var c = new TcpClient()) { c.Connect("127.0.0.1", smPort); return true; } }, 20);
            StartService();
        }

        /// <summary>`mono-service SunapiServerWeb.exe`, waiting for its web host (started 5 s after sign-in, SunapiWebServer.start).</summary>
        public void StartService()
        {
            Start("mono-service", "-l:" + Path.Combine(Folder, "service.lock") + " SunapiServerWeb.exe");
            WaitFor(() => Get("/alredor-cgi/system.cgi?msubmenu=ssmhiddenmenu", "admin", "admin1234").Status == 200, 60);
        }

        /// <summary>Stops the service as its deployment does: SIGTERM (runs OnStop) to the process in the lock file.</summary>
        public void StopService()
        {
            // mono-service runs the service in a background process whose id is in the lock file.
            string lockFile = Path.Combine(Folder, "service.lock");
            int pid;
            if (File.Exists(lockFile) && int.TryParse(File.ReadAllText(lockFile).Trim(), out pid))
            {
                try
                {
                    Process service = Process.GetProcessById(pid);
                    Process.Start("kill", "-TERM " + pid).WaitForExit();
                    for (int i = 0; i < 300 && Running(pid); i++) Thread.Sleep(100);
                    if (Running(pid)) service.Kill();
                }
                catch (ArgumentException) { }
                // Left behind by a killed service, the lock file keeps the next start from running.
                if (File.Exists(lockFile)) File.Delete(lockFile);
            }
        }

        private static bool Running(int pid)
        {
            try { return !Process.GetProcessById(pid).HasExited; }
            catch (ArgumentException) { return false; }
        }

        private void WriteRegistry(string key, string values)
        {
            string dir = Path.Combine(Folder, "registry", "LocalMachine", key.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "values.xml"), "<values>" + values + "</values>");
        }

        private Process Start(string file, string args)
        {
            var psi = new ProcessStartInfo(file, args)
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Folder, "registry");
            Process p = Process.Start(psi);
            p.OutputDataReceived += (s, e) => { };
            p.ErrorDataReceived += (s, e) => { };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        public struct Reply { public int Status; public string ContentType; public string Body; }

        /// <summary>GET on the service's web port, answering its Digest challenge when user is set.</summary>
        public Reply Get(string pathAndQuery, string user, string password, int timeoutMs = 30000)
        {
            var req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + HttpPort + pathAndQuery);
            req.Timeout = timeoutMs;
            if (user != null)
            {
                var cache = new CredentialCache();
                cache.Add(new Uri("http://127.0.0.1:" + HttpPort + "/"), "Digest", new NetworkCredential(user, password));
                req.Credentials = cache;
            }
            try
            {
                using (var res = (HttpWebResponse)req.GetResponse())
                using (var sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                    return new Reply { Status = (int)res.StatusCode, ContentType = res.ContentType, Body = sr.ReadToEnd() };
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse r)
            {
                using (r) return new Reply { Status = (int)r.StatusCode, ContentType = r.ContentType, Body = "" };
            }
        }

        private static readonly HashSet<int> s_GivenPorts = new HashSet<int>();

        /// <summary>
        /// A free port not handed out before in this run: Mono's TcpListener sets SO_REUSEADDR, with
        /// which the system may give the same port to two calls in a row (one fixture's two servers).
        /// </summary>
        public static int FreePort()
        {
            lock (s_GivenPorts)
            {
                int port;
                do
                {
                    var l = new TcpListener(IPAddress.Loopback, 0);
                    l.Start();
                    port = ((IPEndPoint)l.LocalEndpoint).Port;
                    l.Stop();
                }
                while (!s_GivenPorts.Add(port));
                return port;
            }
        }

        public static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                try { if (condition()) return; }
                catch (Exception) { if (DateTime.UtcNow > end) throw; }
                if (DateTime.UtcNow > end) throw new TimeoutException("condition not met in " + seconds + " s");
                Thread.Sleep(500);
            }
        }

        public void Dispose()
        {
            StopService();
            if (m_Sm != null && !m_Sm.HasExited)
            {
                m_Sm.Kill();
                m_Sm.WaitForExit(5000);
            }
            try { Directory.Delete(Folder, true); } catch (Exception) { }
            // The service binds its HTTPS port at start (netsh through the cmd.exe stand-in: Mono's
            // HttpListener files) and, as on Windows, leaves the binding when it stops.
            string binding = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener", HttpsPort.ToString());
            File.Delete(binding + ".cer");
            File.Delete(binding + ".pvk");
        }
    }
}
