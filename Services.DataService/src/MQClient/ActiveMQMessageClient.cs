using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Apache.NMS;
using Apache.NMS.ActiveMQ;

// The data service's broker client (MessageQueueManager): one connection to the System
// Manager's message broker, consumers of this component's messages and of EVENT_TOPIC.
namespace MQClient
{
    /// <summary>Receives the text body of one broker message.</summary>
    public delegate void StubEventListener(string message);

    /// <summary>Told when the broker connection breaks: errorCode "2305" (0x901).</summary>
    public delegate void StubExceptionListener(string errorCode, string message);

    public enum MsgQueueMemberType
    {
        MESSAGE_CONSUMER = 1,
    }

    public class ActiveMQMessageClient
    {
        /// <summary>Topic of the messages the System Manager sends to its components.</summary>
        public const string MGMT_TOPIC = "MGMT_TOPIC";
        /// <summary>Error code passed to the exception listener when the connection is lost.</summary>
        public const string CONNECTION_BROKEN = "2305";

        private readonly object sync = new object();
        private IConnection connection;
        private ISession session;
        private string brokerIp;
        private readonly List<IMessageConsumer> consumers = new List<IMessageConsumer>();

        /// <summary>Connects to tcp://ip:port; 0 on success, else -1.</summary>
        public int Connect(string ip, ushort port, StubExceptionListener exceptionListener)
        {
            lock (sync)
            {
                try
                {
                    IConnection conn = new ConnectionFactory(string.Format("tcp://{0}:{1}", ip, port)).CreateConnection();
                    conn.ExceptionListener += (e) =>
                    {
                        if (exceptionListener != null) exceptionListener(CONNECTION_BROKEN, e.Message);
                    };
                    session = conn.CreateSession(AcknowledgementMode.AutoAcknowledge);
                    conn.Start();
                    connection = conn;
                    brokerIp = ip;
                    return 0;
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }

        /// <summary>This machine's IPv4 address of the established connection to the broker (network order, as an int); 0 if none.</summary>
        public int GetClientIp()
        {
            IPAddress remote;
            if (connection == null || !IPAddress.TryParse(brokerIp, out remote)) return 0;
            TcpConnectionInformation tcp = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
                .FirstOrDefault(c => c.State == TcpState.Established && c.RemoteEndPoint.Address.Equals(remote));
            return tcp != null ? BitConverter.ToInt32(tcp.LocalEndPoint.Address.GetAddressBytes(), 0) : 0;
        }

        /// <summary>Consumer on the management topic for this component and domain.</summary>
        public int AddConsumer(int memberType, string componentGuid, string domainGuid, string userGuid, StubEventListener listener)
        {
            return AddConsumer(MGMT_TOPIC, memberType, componentGuid, domainGuid, userGuid, listener);
        }

        /// <summary>
        /// Consumer on topicName for messages to this component (CMS_UID), to its domain (CMS_GROUP_UID&lt;domain&gt;)
        /// or to all (MESG_TYPE = 'BROADCAST'). 0 on success, else -1.
        /// </summary>
        public int AddConsumer(string topicName, int memberType, string componentGuid, string domainGuid, string userGuid, StubEventListener listener)
        {
            if (memberType != (int)MsgQueueMemberType.MESSAGE_CONSUMER) return -1;
            lock (sync)
            {
                if (session == null) return -1;
                try
                {
                    string selector = string.Format("((CMS_UID = '{0}') OR (CMS_GROUP_UID{1} is NOT NULL) OR (MESG_TYPE = 'BROADCAST'))",
                        (componentGuid ?? "").Replace("'", "''"), (domainGuid ?? "").Replace("-", ""));
                    IMessageConsumer consumer = session.CreateConsumer(session.GetDestination("topic://" + topicName), selector);
                    consumer.Listener += (message) =>
                    {
                        ITextMessage text = message as ITextMessage;
                        if (text != null && listener != null) listener(text.Text);
                    };
                    consumers.Add(consumer);
                    return 0;
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }

        /// <summary>Closes every consumer; the connection stays.</summary>
        public void RemoveConsumer()
        {
            lock (sync)
            {
                foreach (IMessageConsumer consumer in consumers)
                {
                    try { consumer.Close(); } catch (Exception) { }
                }
                consumers.Clear();
            }
        }

        public void Disconnect()
        {
            lock (sync)
            {
                RemoveConsumer();
                if (connection != null)
                {
                    try { connection.Close(); } catch (Exception) { }
                    connection = null;
                    session = null;
                }
            }
        }
    }
}
