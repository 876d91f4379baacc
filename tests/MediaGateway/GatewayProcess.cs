using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SSM.Tests.GatewayService
{
    /// <summary>
    /// The System Manager stand-in and MediaGatewayService.exe run as processes, as a deployment
    /// starts them: `mono SystemManager.exe --port ..` and `mono-service --no-daemon -l:lock MediaGatewayService.exe`
    /// in a private folder whose config.ini ([MEDIASERVER], read through SystemConfig) points the
    /// gateway's ports at free ports and its System Manager at the stand-in on 127.0.0.1, with the
    /// gateway identity of the stand-in's data file. Dispose stops both (SIGTERM to the service).
    /// </summary>
    public sealed class GatewayProcess : IDisposable
    {
        /// <summary>
        /// These are written into config.ini as the gateway's identity; SmClientJoin and the DDNS
        /// tests read the same constants, so in-process joins log in as the same gateway.
        /// </summary>
        public const string GatewayUuid = "a0000000-0000-0000-0000-000000000002";
        public const string GatewaySecret = "mg-secret-1";

        /// <summary>
        /// This is the working directory of both processes and where their logs/ folder appears;
        /// Dispose deletes it.
        /// </summary>
        public readonly string Folder;
        public readonly int HttpPort;
        public readonly int SmPort;
        public readonly int MqPort;
        private Process m_Sm;
        /// <summary>
        /// This stays null when startService is false; StopService and Dispose treat null as
        /// already stopped.
        /// </summary>
        private Process m_Service;
        /// <summary>
        /// Both processes' output handlers append here from their own threads, hence the lock.
        /// </summary>
        private readonly StringBuilder m_Output = new StringBuilder();

        /// <summary>What both processes wrote to stdout/stderr (for failure messages).</summary>
        public string Output { get { lock (m_Output) return m_Output.ToString(); } }

        /// <param name="startService">false: the System Manager stand-in alone (for managers joined in the test's process).</param>
        public GatewayProcess(bool startService = true)
        {
            // CodeBase: the runner may shadow-copy the test assembly alone.
            string bin = Path.GetDirectoryName(new Uri(typeof(GatewayProcess).Assembly.CodeBase).LocalPath);
            Folder = Path.Combine(Path.GetTempPath(), "mg-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // Only top-level files of these kinds are copied; subfolders of bin are not.
            foreach (string f in Directory.GetFiles(bin))
            {
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (ext == ".dll" || ext == ".exe" || ext == ".config" || ext == ".json")
                    File.Copy(f, Path.Combine(Folder, Path.GetFileName(f)));
            }

            SmPort = FreePort();
            MqPort = FreePort();
            HttpPort = FreePort();
            // The control port goes only into config.ini; nothing here connects to it.
            int ctrl = FreePort();
            File.WriteAllText(Path.Combine(Folder, "config.ini"),
                "[MEDIASERVER]\n" +
                "MGPort=" + ctrl + "\n" +
                "SSLPort=" + FreePort() + "\n" +
                "HttpPort=" + HttpPort + "\n" +
                "RtspPort=" + FreePort() + "\n" +
                "RtspOverHttpPort=" + FreePort() + "\n" +
                "RtspOverHttpsPort=" + FreePort() + "\n" +
                "SMAddress=127.0.0.1\n" +
                "SMPort=" + SmPort + "\n" +
                "MQPort=" + MqPort + "\n" +
                "MediaGatewayUuid=" + GatewayUuid + "\n" +
                "MediaGatewayPassword=" + GatewaySecret + "\n");

            try
            {
                m_Sm = Start("mono", "SystemManager.exe --port " + SmPort + " --ssl-port " + FreePort() + " --mq-port " + MqPort);
                WaitFor(() => { using (var c = new TcpClient()) { c.Connect("127.0.0.1", SmPort); return true; } }, 20);
                if (!startService) return;
                // --no-daemon: the started process is the service itself (else mono-service forks it away).
                m_Service = Start("mono-service", "--no-daemon -l:" + Path.Combine(Folder, "service.lock") + " MediaGatewayService.exe");
                // Get throws on a refused connection (no HTTP response), which WaitFor retries, so
                // this loops until the web port is up and /debug answers 200.
                WaitFor(() => Get("/debug", null, null).Status == 200, 30);
            }
            catch (Exception ex)
            {
                // The output is read before Dispose kills the processes, so the message carries
                // what they wrote up to the failure.
                string output = Output;
                Dispose();
                throw new InvalidOperationException("gateway start failed: " + ex.Message + "\n" + output, ex);
            }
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
            // This keeps Mono's emulated registry inside the private folder, so runs neither share
            // nor leave registry values.
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Folder, "registry");
            Process p = Process.Start(psi);
            p.OutputDataReceived += (s, e) => { lock (m_Output) m_Output.AppendLine(e.Data); };
            p.ErrorDataReceived += (s, e) => { lock (m_Output) m_Output.AppendLine(e.Data); };
            // Reading starts at once; without it the redirected pipes could fill and block the
            // child process.
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        public struct Reply { public int Status; public string Body; }

        /// <summary>GET on the gateway's web port, with HTTP digest credentials when user is set.</summary>
        public Reply Get(string pathAndQuery, string user, string password, int timeoutMs = 30000)
        {
            var req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + HttpPort + pathAndQuery);
            req.Timeout = timeoutMs;
            if (user != null)
            {
                var cache = new CredentialCache();
                cache.Add(new Uri("http://127.0.0.1:" + HttpPort + "/"), "Digest", new NetworkCredential(user, password));
                req.Credentials = cache;
                // The first request goes out without credentials; the server's 401 challenge is
                // then answered from the cache.
                req.PreAuthenticate = false;
            }
            try
            {
                using (var res = (HttpWebResponse)req.GetResponse())
                using (var sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                    return new Reply { Status = (int)res.StatusCode, Body = sr.ReadToEnd() };
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse r)
            {
                using (r) return new Reply { Status = (int)r.StatusCode, Body = "" };
            }
        }

        /// <summary>
        /// GET answered with an HTTP digest (MD5-sess, qop auth) made here from the server's challenge,
        /// with the given client nonce (e.g. a base64 one with '=' padding, as curl sends).
        /// </summary>
        public Reply GetWithDigest(string pathAndQuery, string user, string password, string cnonce)
        {
            string challenge;
            var first = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + HttpPort + pathAndQuery);
            // If the unauthenticated request already succeeds, there is no challenge to answer,
            // and a bare 200 is returned with a null body.
            try { using (first.GetResponse()) return new Reply { Status = 200 }; }
            catch (WebException ex) when (ex.Response is HttpWebResponse r) { using (r) challenge = r.Headers["WWW-Authenticate"]; }

            // This returns the quoted value of name="..." from the challenge, or an empty string
            // when the field is absent.
            Func<string, string> field = name => System.Text.RegularExpressions.Regex.Match(challenge, name + "=\"([^\"]*)\"").Groups[1].Value;
            Func<string, string> md5 = text =>
            {
                using (var h = System.Security.Cryptography.MD5.Create())
                    return BitConverter.ToString(h.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
            };
            string realm = field("realm"), nonce = field("nonce"), opaque = field("opaque"), nc = "00000001";
            // In MD5-sess, HA1 hashes user:realm:password once more together with the server nonce
            // and the client nonce.
            string ha1 = md5(md5(user + ":" + realm + ":" + password) + ":" + nonce + ":" + cnonce);
            // The response hashes HA1, nonce, nc, cnonce, "auth" and MD5("GET:uri"); nc stays
            // 00000001 because each nonce is used for exactly one request.
            string response = md5(ha1 + ":" + nonce + ":" + nc + ":" + cnonce + ":auth:" + md5("GET:" + pathAndQuery));

            var req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + HttpPort + pathAndQuery);
            // The header is built by hand so the uri and cnonce go out exactly as hashed, with
            // padding characters left unescaped.
            req.Headers["Authorization"] = "Digest username=\"" + user + "\", realm=\"" + realm + "\", nonce=\"" + nonce +
                "\", uri=\"" + pathAndQuery + "\", cnonce=\"" + cnonce + "\", nc=" + nc + ", qop=auth, response=\"" + response +
                "\", opaque=\"" + opaque + "\", algorithm=\"MD5-sess\"";
            try
            {
                using (var res = (HttpWebResponse)req.GetResponse())
                using (var sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                    return new Reply { Status = (int)res.StatusCode, Body = sr.ReadToEnd() };
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse r)
            {
                using (r) return new Reply { Status = (int)r.StatusCode, Body = "" };
            }
        }

        /// <summary>Stops the service as the service control does (SIGTERM runs OnStop); true when it exited in time.</summary>
        public bool StopService(int seconds)
        {
            // A service never started (startService false) or already gone counts as stopped.
            if (m_Service == null || m_Service.HasExited) return true;
            // This waits for the kill command itself, not for the service; the service gets the
            // wait below.
            Process.Start("kill", "-TERM " + m_Service.Id).WaitForExit();
            bool exited = m_Service.WaitForExit(seconds * 1000);
            return exited;
        }

        public string ReadLogs()
        {
            string dir = Path.Combine(Folder, "logs");
            var sb = new StringBuilder();
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir))
                    using (var fs = new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var sr = new StreamReader(fs))
                        sb.Append(sr.ReadToEnd());
            return sb.ToString();
        }

        /// <summary>
        /// An exception from the condition counts as not met until the deadline, then is rethrown
        /// so the last real error surfaces. The condition is checked every 250 ms, so 20 s gives
        /// about 80 tries.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                try { if (condition()) return; }
                catch (Exception) { if (DateTime.UtcNow > end) throw; }
                if (DateTime.UtcNow > end) throw new TimeoutException("condition not met in " + seconds + " s");
                Thread.Sleep(250);
            }
        }

        private static int FreePort()
        {
            return SunapiServer.SunapiServerFixture.FreePort();
        }

        public void Dispose()
        {
            // StopService returns true for a null service, so Kill is only reached for a live one
            // that ignored SIGTERM for 20 s. Each step swallows its own failure so the later steps
            // still run, which also covers a partly failed constructor.
            try { if (!StopService(20)) m_Service.Kill(); } catch (Exception) { }
            try { if (m_Sm != null && !m_Sm.HasExited) m_Sm.Kill(); } catch (Exception) { }
            // The folder is deleted last, after both processes are gone and no longer hold its
            // files.
            try { Directory.Delete(Folder, true); } catch (Exception) { }
        }
    }
}
