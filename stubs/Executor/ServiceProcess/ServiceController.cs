// Stand-in for System.ServiceProcess.ServiceController, the client of the Windows service control
// manager; Mono 6.8 leaves Status, Refresh, Start, Stop, Close and GetServices unimplemented.
// Compiled into 019 ServiceClass and 022 ServiceManager (a type declared in source wins over the
// framework's, warning CS0436). On this machine the executor stand-in (SSM_Executor, 127.0.0.1:7997)
// starts and stops the services and keeps their state, so this asks it with "/QueryService #name"
// and starts/stops with the commands 022 sends. As on Windows, the status of a service that is not
// installed (or with nothing to ask) cannot be read: InvalidOperationException.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace System.ServiceProcess
{
    internal class ServiceController : IDisposable
    {
        private ServiceControllerStatus? m_status;

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; private set; }

        /// <summary>Read once and kept until Refresh, as on Windows.</summary>
        public ServiceControllerStatus Status
        {
            get
            {
                if (m_status == null)
                {
                    string answer = Ask("/QueryService #" + ServiceName).Trim();
                    ServiceControllerStatus status;
                    if (!Enum.TryParse(answer, out status))
                        throw new InvalidOperationException("Service " + ServiceName + " was not found on computer '.'.");
                    m_status = status;
                }
                return m_status.Value;
            }
        }

        public void Refresh() { m_status = null; }

        public void Start() { Ask("/StartService #" + ServiceName); }

        public void Stop() { Ask("/StopService #" + ServiceName); }

        public void Close() { m_status = null; }

        public void Dispose() { }

        public static ServiceController[] GetServices()
        {
            List<ServiceController> list = new List<ServiceController>();
            foreach (string line in Ask("/QueryService").Split('\n'))
            {
                string[] f = line.Split('\t');
                ServiceControllerStatus status;
                if (f.Length == 2 && Enum.TryParse(f[1].Trim(), out status))
                    list.Add(new ServiceController(f[0]) { m_status = status });
            }
            return list.ToArray();
        }

        /// <summary>Sends one command and reads the answer up to the executor's close.</summary>
        private static string Ask(string strCmd)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, 7997);
                    client.ReceiveTimeout = 3000;
                    NetworkStream stream = client.GetStream();
                    byte[] data = Encoding.UTF8.GetBytes(strCmd);
                    stream.Write(data, 0, data.Length);
                    client.Client.Shutdown(SocketShutdown.Send);
                    return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                }
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Cannot open Service Control Manager on computer '.'.", e);
            }
        }
    }
}
