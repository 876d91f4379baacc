using System;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using SystemManagerStandIn;

namespace SSM.Tests.GatewayService
{
    /// <summary>
    /// The System Manager stand-in (stubs/SystemManager) run in the test process on a free port of
    /// 127.0.0.1 with its data file (changed by the test where it needs other data); Data is the
    /// stand-in's live data, so a test sees what the gateway's calls changed.
    /// </summary>
    public sealed class SystemManagerInProcess : IDisposable
    {
        public readonly JObject Data;
        private readonly HttpServer m_Http;

        public SystemManagerInProcess(Action<JObject> edit = null)
        {
            string bin = Path.GetDirectoryName(new Uri(typeof(SystemManagerInProcess).Assembly.CodeBase).LocalPath);
            Data = JObject.Parse(File.ReadAllText(Path.Combine(bin, "SystemManager.json")));
            edit?.Invoke(Data);
            SmServer server = new SmServer(Data, null, null);
            m_Http = new HttpServer(IPAddress.Loopback, 0, null, server.Handle);
            m_Http.Start();
        }

        public int Port { get { return m_Http.Port; } }

        public void Dispose()
        {
            m_Http.Dispose();
        }
    }
}
