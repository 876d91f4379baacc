// Stand-in for Apache.NMS.ActiveMQ's client: ConnectionFactory and the connection, session,
// producer, consumer and text message behind the Apache.NMS interfaces. It speaks the small frame
// protocol of Loopback/Wire.cs to the loopback broker (Loopback/Broker.cs).
// URIs: tcp://HOST:PORT or failover:(tcp://HOST:PORT?...)?transport.initialReconnectDelay=MS&
// transport.maxReconnectAttempts=N; with failover a broken connection is re-opened and the
// subscriptions renewed (ConnectionInterrupted/Resumed), else ExceptionListener is told.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Apache.NMS.Loopback;

namespace Apache.NMS.ActiveMQ
{
    public class ConnectionFactory : IConnectionFactory
    {
        private readonly Uri brokerUri;

        public ConnectionFactory(Uri brokerUri) { this.brokerUri = brokerUri; }

        public ConnectionFactory(string brokerUri) : this(new Uri(brokerUri)) { }

        /// <summary>Opens the TCP connection; throws NMSConnectionException when the broker is not there.</summary>
        public IConnection CreateConnection()
        {
            return new Connection(brokerUri.OriginalString);
        }
    }

    internal class Connection : IConnection
    {
        private readonly string host;
        private readonly int port;
        private readonly bool failover;
        private readonly int reconnectDelay = 1000;
        private readonly int maxReconnectAttempts = -1;

        private TcpClient tcp;
        private Stream stream;
        private readonly object writeLock = new object();
        private readonly Dictionary<int, MessageConsumer> consumers = new Dictionary<int, MessageConsumer>();
        private readonly List<KeyValuePair<MessageConsumer, TextMessage>> held = new List<KeyValuePair<MessageConsumer, TextMessage>>();
        private readonly HashSet<int> subscribed = new HashSet<int>();
        private int nextConsumerId;
        private volatile bool started;
        private volatile bool closed;

        public event ExceptionListener ExceptionListener;
        public event ConnectionInterruptedListener ConnectionInterruptedListener;
        public event ConnectionResumedListener ConnectionResumedListener;

        internal Connection(string uri)
        {
            string target = uri;
            string options = "";
            if (uri.StartsWith("failover:", StringComparison.OrdinalIgnoreCase))
            {
                failover = true;
                int open = uri.IndexOf('('), close = uri.IndexOf(')');
                target = open >= 0 && close > open ? uri.Substring(open + 1, close - open - 1).Split(',')[0] : uri.Substring("failover:".Length);
                int q = uri.IndexOf('?', close > 0 ? close : 0);
                if (q >= 0) options = uri.Substring(q + 1);
            }
            int qs = target.IndexOf('?');
            if (qs >= 0) target = target.Substring(0, qs);
            int scheme = target.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0) target = target.Substring(scheme + 3);
            int colon = target.LastIndexOf(':');
            host = colon > 0 ? target.Substring(0, colon) : target;
            port = colon > 0 ? int.Parse(target.Substring(colon + 1).TrimEnd('/')) : 61616;

            foreach (string opt in options.Split('&'))
            {
                string[] kv = opt.Split('=');
                if (kv.Length != 2) continue;
                string key = kv[0].StartsWith("transport.") ? kv[0].Substring("transport.".Length) : kv[0];
                if (key == "initialReconnectDelay") int.TryParse(kv[1], out reconnectDelay);
                else if (key == "maxReconnectAttempts") int.TryParse(kv[1], out maxReconnectAttempts);
            }

            try
            {
                Open();
            }
            catch (Exception e)
            {
                throw new NMSConnectionException("Could not connect to broker at " + host + ":" + port, e);
            }
        }

        private void Open()
        {
            TcpClient c = new TcpClient();
            c.Connect(host, port);
            tcp = c;
            stream = c.GetStream();
            Stream s = stream;
            new Thread(() => ReadLoop(s)) { IsBackground = true, Name = "NMS.Connection.Reader" }.Start();
            MessageConsumer[] renew;
            lock (consumers) renew = new List<MessageConsumer>(consumers.Values).ToArray();
            foreach (MessageConsumer mc in renew) SendSubscribe(mc);
        }

        private void ReadLoop(Stream s)
        {
            try
            {
                BinaryReader r;
                while ((r = Wire.Read(s)) != null)
                {
                    byte op = r.ReadByte();
                    int id = r.ReadInt32();
                    if (op == Wire.SUBSCRIBED)
                    {
                        lock (subscribed)
                        {
                            subscribed.Add(id);
                            Monitor.PulseAll(subscribed);
                        }
                        continue;
                    }
                    if (op != Wire.MESSAGE) continue;
                    r.ReadString();
                    TextMessage msg = new TextMessage(r.ReadString());
                    foreach (KeyValuePair<string, string> kv in Wire.ReadProps(r))
                        msg.Properties.SetString(kv.Key, kv.Value);
                    MessageConsumer mc;
                    lock (consumers) consumers.TryGetValue(id, out mc);
                    if (mc == null) continue;
                    lock (held)
                    {
                        if (!started)
                        {
                            held.Add(new KeyValuePair<MessageConsumer, TextMessage>(mc, msg));
                            continue;
                        }
                    }
                    mc.Deliver(msg);
                }
            }
            catch (Exception) { }
            if (!closed && s == stream) ConnectionBroken();
        }

        private void ConnectionBroken()
        {
            if (!failover)
            {
                ExceptionListener?.Invoke(new NMSConnectionException("Connection to broker " + host + ":" + port + " lost"));
                return;
            }
            ConnectionInterruptedListener?.Invoke();
            for (int attempt = 1; !closed && (maxReconnectAttempts < 0 || attempt <= maxReconnectAttempts); attempt++)
            {
                // Every attempt here waits the same reconnectDelay. ActiveMQ's failover transport
                // by default backs off exponentially from initialReconnectDelay. Its other
                // transport options are not read here.
                Thread.Sleep(reconnectDelay);
                try
                {
                    Open();
                    ConnectionResumedListener?.Invoke();
                    return;
                }
                catch (Exception) { }
            }
            if (!closed)
                ExceptionListener?.Invoke(new NMSConnectionException("Connection to broker " + host + ":" + port + " lost; reconnect failed"));
        }

        internal void Write(Action<BinaryWriter> body)
        {
            // A send made while failover is reconnecting throws here, because the stream is
            // broken. ActiveMQ's failover transport instead holds the send until it is connected
            // again, unless its timeout option is set.
            if (closed) throw new NMSConnectionException("Connection is closed");
            try
            {
                Wire.Write(stream, writeLock, body);
            }
            catch (IOException e)
            {
                throw new NMSConnectionException("Connection to broker lost", e);
            }
            catch (ObjectDisposedException e)
            {
                throw new NMSConnectionException("Connection to broker lost", e);
            }
        }

        internal void AddConsumer(MessageConsumer mc)
        {
            lock (consumers)
            {
                mc.Id = ++nextConsumerId;
                consumers[mc.Id] = mc;
            }
            SendSubscribe(mc);
            // Like the broker's consumer registration, this returns once the subscription is in
            // place, so a message sent after CreateConsumer returns reaches it.
            lock (subscribed)
            {
                DateTime until = DateTime.UtcNow.AddSeconds(10);
                while (!subscribed.Contains(mc.Id) && !closed && DateTime.UtcNow < until)
                    Monitor.Wait(subscribed, 100);
                if (!subscribed.Contains(mc.Id))
                    throw new NMSConnectionException("Broker did not confirm the subscription to " + mc.Topic);
            }
        }

        private void SendSubscribe(MessageConsumer mc)
        {
            Write(w => { w.Write(Wire.SUBSCRIBE); w.Write(mc.Id); w.Write(mc.Topic); });
        }

        internal void RemoveConsumer(MessageConsumer mc)
        {
            lock (consumers)
                if (!consumers.Remove(mc.Id)) return;
            if (!closed)
            {
                try { Write(w => { w.Write(Wire.UNSUBSCRIBE); w.Write(mc.Id); }); }
                catch (NMSException) { }
            }
        }

        public void Start()
        {
            List<KeyValuePair<MessageConsumer, TextMessage>> release;
            lock (held)
            {
                started = true;
                release = new List<KeyValuePair<MessageConsumer, TextMessage>>(held);
                held.Clear();
            }
            foreach (KeyValuePair<MessageConsumer, TextMessage> kv in release) kv.Key.Deliver(kv.Value);
        }

        public void Stop()
        {
            lock (held) started = false;
        }

        public ISession CreateSession(AcknowledgementMode acknowledgementMode)
        {
            return new Session(this);
        }

        public void Close()
        {
            if (closed) return;
            closed = true;
            if (tcp != null) tcp.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }

    internal class Topic : ITopic
    {
        public Topic(string name) { TopicName = name; }
        public string TopicName { get; private set; }
        public override string ToString() { return "topic://" + TopicName; }
    }

    internal class Session : ISession
    {
        private readonly Connection connection;

        public Session(Connection connection) { this.connection = connection; }

        public ITopic GetTopic(string name) { return new Topic(name); }

        public IMessageProducer CreateProducer(IDestination destination)
        {
            return new MessageProducer(connection, (ITopic)destination);
        }

        public IMessageConsumer CreateConsumer(IDestination destination)
        {
            return CreateConsumer(destination, null);
        }

        public IMessageConsumer CreateConsumer(IDestination destination, string selector)
        {
            MessageConsumer mc = new MessageConsumer(connection, ((ITopic)destination).TopicName, new Selector(selector));
            connection.AddConsumer(mc);
            return mc;
        }

        public ITextMessage CreateTextMessage(string text) { return new TextMessage(text); }
    }

    internal class MessageProducer : IMessageProducer
    {
        private readonly Connection connection;
        private readonly ITopic topic;

        public MessageProducer(Connection connection, ITopic topic)
        {
            this.connection = connection;
            this.topic = topic;
        }

        public void Send(IMessage message)
        {
            // Only the text and the string properties go over the wire. A message that is not an
            // ITextMessage arrives as a TextMessage with empty text. Headers such as message id,
            // correlation id and priority are not carried.
            string text = (message as ITextMessage)?.Text ?? "";
            Dictionary<string, string> props = new Dictionary<string, string>();
            foreach (object key in message.Properties.Keys)
                props[(string)key] = message.Properties.GetString((string)key);
            connection.Write(w =>
            {
                w.Write(Wire.SEND);
                w.Write(topic.TopicName);
                w.Write(text);
                Wire.WriteProps(w, props);
            });
        }

        /// <summary>
        /// Close and Dispose do nothing here, so the producer can still send after Close.
        /// Apache.NMS.ActiveMQ closes the producer.
        /// </summary>
        public void Close() { }

        public void Dispose() { }
    }

    internal class MessageConsumer : IMessageConsumer
    {
        private readonly Connection connection;
        private readonly Selector selector;

        public MessageConsumer(Connection connection, string topic, Selector selector)
        {
            this.connection = connection;
            this.selector = selector;
            Topic = topic;
        }

        internal int Id;
        internal string Topic;

        public event MessageListener Listener;

        /// <summary>Hands a message that passes the selector to the listeners, on the connection's reader thread.</summary>
        internal void Deliver(TextMessage msg)
        {
            if (!selector.Matches(msg.Props)) return;
            try
            {
                Listener?.Invoke(msg);
            }
            catch (Exception) { }
        }

        public void Close() { connection.RemoveConsumer(this); }

        public void Dispose() { Close(); }
    }

    internal class TextMessage : ITextMessage
    {
        private readonly PrimitiveMap properties = new PrimitiveMap();

        public TextMessage(string text) { Text = text; }

        public string Text { get; set; }

        public IPrimitiveMap Properties { get { return properties; } }

        internal IDictionary<string, string> Props { get { return properties.Values; } }
    }

    internal class PrimitiveMap : IPrimitiveMap
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public ICollection Keys { get { return Values.Keys; } }

        public string GetString(string key)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : null;
        }

        public void SetString(string key, string value) { Values[key] = value; }
    }
}
