// Stand-in for the ActiveMQ broker (port 61616 of the System Manager): a small topic broker on a
// loopback TCP port. Every message sent to a topic goes to every subscription of that topic; the
// subscriber's client applies its selector. Hosted by stubs/SystemManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Apache.NMS.Loopback
{
    public class Broker : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<Client> clients = new List<Client>();
        private volatile bool stopped;

        private class Client
        {
            public TcpClient Tcp;
            public Stream Stream;
            public readonly object WriteLock = new object();
            public readonly Dictionary<int, string> Subscriptions = new Dictionary<int, string>();
        }

        public Broker(IPAddress address, int port)
        {
            listener = new TcpListener(address, port);
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            Thread t = new Thread(AcceptLoop) { IsBackground = true, Name = "Broker.Accept" };
            t.Start();
        }

        /// <summary>Sends a message to the topic's subscribers, as a producer on the broker's side.</summary>
        public void Publish(string topic, string text, IDictionary<string, string> properties)
        {
            Route(topic, text, properties);
        }

        public void Dispose()
        {
            stopped = true;
            listener.Stop();
            lock (clients)
            {
                foreach (Client c in clients) c.Tcp.Close();
                clients.Clear();
            }
        }

        private void AcceptLoop()
        {
            while (!stopped)
            {
                TcpClient tcp;
                try { tcp = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                Client c = new Client { Tcp = tcp, Stream = tcp.GetStream() };
                lock (clients) clients.Add(c);
                new Thread(() => Serve(c)) { IsBackground = true, Name = "Broker.Client" }.Start();
            }
        }

        private void Serve(Client c)
        {
            try
            {
                BinaryReader r;
                while ((r = Wire.Read(c.Stream)) != null)
                {
                    byte op = r.ReadByte();
                    if (op == Wire.SUBSCRIBE)
                    {
                        int id = r.ReadInt32();
                        string topic = r.ReadString();
                        lock (c.Subscriptions) c.Subscriptions[id] = topic;
                        Wire.Write(c.Stream, c.WriteLock, w => { w.Write(Wire.SUBSCRIBED); w.Write(id); });
                    }
                    else if (op == Wire.UNSUBSCRIBE)
                    {
                        int id = r.ReadInt32();
                        lock (c.Subscriptions) c.Subscriptions.Remove(id);
                    }
                    else if (op == Wire.SEND)
                    {
                        string topic = r.ReadString();
                        string text = r.ReadString();
                        Route(topic, text, Wire.ReadProps(r));
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                Drop(c);
            }
        }

        /// <summary>
        /// Topic names are matched only by exact string equality. ActiveMQ also accepts wildcard
        /// destinations, where * matches one dot-separated name part and &gt; matches the rest, so
        /// one subscription can cover many topics.
        /// </summary>
        private void Route(string topic, string text, IDictionary<string, string> props)
        {
            Client[] snapshot;
            lock (clients) snapshot = clients.ToArray();
            foreach (Client c in snapshot)
            {
                List<int> ids = new List<int>();
                lock (c.Subscriptions)
                    foreach (KeyValuePair<int, string> s in c.Subscriptions)
                        if (s.Value == topic) ids.Add(s.Key);
                foreach (int id in ids)
                {
                    try
                    {
                        Wire.Write(c.Stream, c.WriteLock, w =>
                        {
                            w.Write(Wire.MESSAGE);
                            w.Write(id);
                            w.Write(topic);
                            w.Write(text ?? "");
                            Wire.WriteProps(w, props);
                        });
                    }
                    catch (Exception)
                    {
                        Drop(c);
                        break;
                    }
                }
            }
        }

        private void Drop(Client c)
        {
            lock (clients) clients.Remove(c);
            c.Tcp.Close();
        }
    }
}
