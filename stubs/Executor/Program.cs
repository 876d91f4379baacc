// Stand-in for the executor program (SSM_Executor.exe, launched through DoExecute.exe) that
// 019 ServiceClass (SystemControl.SendMessageToServiceExecutor), the 020 setup views and 022
// ServiceManager (SystemControl.DoAction) send their text commands to. The program itself is
// not in the repository. This one listens on 127.0.0.1:7997 only; the senders connect, write
// the command as raw UTF-8 without framing and close, so the command is everything read until
// the sender closes. They read no answer: a command counts as delivered once the connection is
// accepted, so nothing is written back (except for /QueryService, see Executor.cs).
// Start: mono SSM_Executor.exe [services-file]  (when the first argument is a command name, "/Name"
// with no other '/' and no such file, the arguments are ignored, so a copy named DoExecute.exe may
// be started with a command as 019/022 do; the command then arrives over the socket).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SSMExecutor
{
    public static class Program
    {
        public const int PORT = 7997;
        private static readonly object m_logLock = new object();
        private static string m_strLogPath;

        public static int Main(string[] args)
        {
            m_strLogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SSM_Executor.log");
            // Started as DoExecute.exe <command>, the arguments are that command ("/Name", no
            // other '/'), which also comes over the socket; otherwise the one argument is the
            // services file, also by an absolute path.
            bool command = args.Length > 0 && args[0].LastIndexOf('/') == 0 && !File.Exists(args[0]);
            string servicesFile = args.Length > 0 && !command ? args[0] : null;
            Executor executor = new Executor(servicesFile);

            TcpListener listener = new TcpListener(IPAddress.Loopback, PORT);
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                Log("cannot listen on 127.0.0.1:" + PORT + ": " + e.Message);
                return 1;
            }
            Log("listening on 127.0.0.1:" + PORT + ", services: " + executor.ServiceList());

            while (true)
            {
                // One connection at a time, so commands run in the order they were sent.
                Serve(executor, listener.AcceptTcpClient());
            }
        }

        /// <summary>
        /// Reads one command up to the sender's close (or 5 s of silence), runs it and writes
        /// back the answer when the command has one.
        /// </summary>
        private static void Serve(Executor executor, TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 5000;
                    NetworkStream stream = client.GetStream();
                    MemoryStream received = new MemoryStream();
                    byte[] buffer = new byte[4096];
                    try
                    {
                        int n;
                        while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            received.Write(buffer, 0, n);
                        }
                    }
                    catch (IOException)
                    {
                        // timeout or reset: run what arrived
                    }

                    string strCmd = Encoding.UTF8.GetString(received.ToArray());
                    if (strCmd.Length == 0)
                    {
                        return;
                    }
                    string answer = executor.Run(strCmd);
                    if (answer != null)
                    {
                        byte[] data = Encoding.UTF8.GetBytes(answer);
                        stream.Write(data, 0, data.Length);
                    }
                }
                catch (Exception e)
                {
                    Log("connection failed: " + e.Message);
                }
            }
        }

        /// <summary>One line to the console and to SSM_Executor.log beside the program.</summary>
        public static void Log(string line)
        {
            line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line;
            lock (m_logLock)
            {
                Console.WriteLine(line);
                try
                {
                    File.AppendAllText(m_strLogPath, line + Environment.NewLine);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
