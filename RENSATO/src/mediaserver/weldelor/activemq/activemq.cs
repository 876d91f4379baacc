/*
 * Publishes event text to ActiveMQ topics and subscribes listeners to management, database-update
 * and action topics through the Apache NMS client. MessageQueue.start must run first: it opens a
 * failover connection, stores one Producer per event topic and records the local IPv4 address used
 * to reach the broker, which iphlpapi finds in the TCP connection table. The add and send methods
 * rely on the connection and topic-keyed dictionaries that start fills, so a send without a
 * successful start returns false. stop closes consumers, producers and the connection, and start
 * calls it first so a restart begins empty.
 */
using mediaserver.weldelor.log;
using System;
using System.Collections.Generic;
using System.Net;
using Apache.NMS;
using Apache.NMS.ActiveMQ;

namespace mediaserver.weldelor.activemq
{
   

    /// <summary>
    /// Finds which local IPv4 address holds an established TCP connection to a given remote
    /// address.
    /// </summary>
    class iphlpapi
    {
        /// <summary>
        /// Windows IP Helper call that fills a buffer with the IPv4 TCP table; given a too-small
        /// buffer it returns 122 and writes the needed size to pdwSize, and bOrder asks for a
        /// sorted table.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("iphlpapi.dll", SetLastError = true)]
        public static extern uint GetTcpTable(IntPtr pTcpTable, out int pdwSize, bool bOrder);

		public static int getLocalIP(string remote_ip)
		{
			// The zero-size first call is a probe: no table fits, so the call reports the size it
			// needs.
			int iBuff = 0;
			IntPtr pBuff = System.Runtime.InteropServices.Marshal.AllocHGlobal(iBuff);

			uint iRet;
			try
			{
				iRet = GetTcpTable(pBuff, out iBuff, true);
			}
			catch (DllNotFoundException)
			{
				// No iphlpapi.dll (Mono off Windows): the same answer from the managed TCP table.
				return getLocalIPManaged(remote_ip);
			}
			if (iRet == 122/*ERROR_INSUFFICIENT_BUFFER*/)        //now we know how much we need
			{
				// Second call with a buffer of the reported size; if the table grew in between,
				// the call fails again, iRet stays non-zero and the method returns 0.
				pBuff = System.Runtime.InteropServices.Marshal.AllocHGlobal(iBuff);
				iRet = GetTcpTable(pBuff, out iBuff, true);
			}
			if (iRet != 0/*NO_ERROR*/)
				return 0;

            // BitConverter reads the four address bytes in memory order, the same layout
            // dwRemoteAddr has, so the two ints compare without byte swapping. An unparsable
            // address throws FormatException, which start catches before returning false.
            Byte[] remoteIp = IPAddress.Parse(remote_ip).GetAddressBytes();
			Int32 iRemIP = BitConverter.ToInt32(remoteIp, 0);

			MIB_TCPTABLE tcpTable = (MIB_TCPTABLE)System.Runtime.InteropServices.Marshal.PtrToStructure(pBuff, typeof(MIB_TCPTABLE));
			// Rows begin right after the 4-byte entry count; each row is five ints, 20 bytes.
			IntPtr IDTable = (IntPtr)((long)pBuff + System.Runtime.InteropServices.Marshal.SizeOf(tcpTable.dwNumEntries));
			for (int i = 0; i < tcpTable.dwNumEntries; i++) //walk through all TCP connections
			{
				MIB_TCPROW tcpRow = (MIB_TCPROW)System.Runtime.InteropServices.Marshal.PtrToStructure(IDTable, typeof(MIB_TCPROW));
				if ((tcpRow.dwState == (int)MIB_TCP_STATE.ESTAB) && //we are only interested in established connections
					(tcpRow.dwRemoteAddr == iRemIP))            //and remote IP address
					return IPAddress.NetworkToHostOrder(tcpRow.dwLocalAddr);

				// Step past one 20-byte row to the next entry.
				IDTable = (IntPtr)((long)IDTable + System.Runtime.InteropServices.Marshal.SizeOf(typeof(MIB_TCPROW)));
			}
			return 0;
		}

        /// <summary>
        /// Same search over the .NET list of active TCP connections, returning the local address in
        /// the same host-order form.
        /// </summary>
        private static int getLocalIPManaged(string remote_ip)
        {
            IPAddress remote = IPAddress.Parse(remote_ip);
            foreach (var c in System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections())
            {
                if (c.State == System.Net.NetworkInformation.TcpState.Established && c.RemoteEndPoint.Address.Equals(remote))
                    return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(c.LocalEndPoint.Address.GetAddressBytes(), 0));
            }
            return 0;
        }

        /// <summary>
        /// Mirrors one native table row: five 32-bit fields in sequence, addresses in network byte
        /// order.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        public class MIB_TCPROW
        {
            public int dwState;
            public int dwLocalAddr;
            public int dwLocalPort;
            public int dwRemoteAddr;
            public int dwRemotePort;
        }
        /// <summary>
        /// Header of the native table; only dwNumEntries is read, and rows are reached by pointer
        /// arithmetic.
        /// </summary>
        public struct MIB_TCPTABLE
        {
            public UInt32 dwNumEntries;
            public MIB_TCPROW table;
        }
        /// <summary>
        /// Only the established state, native value 5, is needed.
        /// </summary>
        public enum MIB_TCP_STATE
        {
            ESTAB = 5,
        }
    }

    /// <summary>
    /// Owns one broker connection plus the producers and consumers on it, keyed by topic.
    /// </summary>
    public class MessageQueue
    {
        /// <summary>
        /// Member names double as broker topic names through ToString, so renaming a member changes
        /// the topic used.
        /// </summary>
        enum TopicName
        {
            MG_EVENT_TOPIC,
            MGMT_TOPIC,
            DBUPDATE_TOPIC,
            ACTION_TOPIC,
            ANPR_EVENT_TOPIC
        }

        /// <summary>
        /// Returns true once connected with both producers stored; any exception is logged and
        /// gives false.
        /// </summary>
        public bool start(string ip, int port)
        {
            // Closes whatever an earlier start created and empties the dictionaries, so the Add
            // calls below meet no duplicate key.
            stop();

            try
            {
                // Failover transport: reconnect attempts are a fixed 2000 ms apart, since the
                // initial and maximum delays match, and stop after 50.
                var uri = new Uri(String.Format("failover:(tcp://{0}:{1}?wireFormat.maxInactivityDuration=-1)?transport.initialReconnectDelay=2000&transport.maxReconnectDelay=2000&transport.maxReconnectAttempts=50", ip, port));
                _connection = new ConnectionFactory(uri).CreateConnection();

                // The handlers only log; reconnecting is left to the failover transport.
                _connection.ExceptionListener += (e) =>
                {
                    log.exception(e);
                };
                _connection.ConnectionInterruptedListener += () =>
                {
                    log.info("connection interrupted");
                };
                _connection.ConnectionResumedListener += () =>
                {
                    log.info("connection resumed");
                };

                _connection.Start();

                Producer eventProducer = new Producer();
                eventProducer.create(_connection, TopicName.MG_EVENT_TOPIC.ToString());
                producers.Add(TopicName.MG_EVENT_TOPIC, eventProducer);

                Producer anprEventProducer = new Producer();
                anprEventProducer.create(_connection, TopicName.ANPR_EVENT_TOPIC.ToString());
                producers.Add(TopicName.ANPR_EVENT_TOPIC, anprEventProducer);

                // Stays 0 when no established connection to ip is found.
                clientIP = iphlpapi.getLocalIP(ip);

                return true;
            }
            catch (Exception e)
            {
                log.exception(e);
            }
            return false;
        }

        /// <summary>
        /// Does nothing before the first start; otherwise consumers close first, then producers,
        /// then both maps are cleared and the connection is stopped and disposed.
        /// </summary>
        public void stop()
        {
            if (_connection != null)
            {
                foreach (Consumer consumer in consumers.Values)
                {
                    consumer.close();
                }

                foreach (Producer producer in producers.Values)
                {
                    producer.close();
                }

                consumers.Clear();
                producers.Clear();

                _connection.Stop();
                _connection.Dispose();
            }
        }

        // Media Gateway for MANAGEMENT
        public bool addMgmtTopicConsumer(string cms_uid, string cms_group_id, StubMessageListener listener)
        {
            try
            {
                // Hyphens are dropped because the group id becomes part of a property name: group
                // id a1-b2 gives CMS_GROUP_UIDa1b2. A null group id throws here, so the method
                // returns false.
                cms_group_id = cms_group_id.Replace("-", "");
                // Matches messages for this uid, for this group's property, or broadcasts.
                // Doubling single quotes keeps the uid inside its literal (a'b becomes a''b), and
                // a null uid formats as an empty literal.
                string selector = string.Format("((CMS_UID = '{0}') OR (CMS_GROUP_UID{1} is NOT NULL) OR (MESG_TYPE = 'BROADCAST'))", cms_uid?.Replace("'", "''"), cms_group_id);
                log.info("selector: " + selector);

                Consumer consumer = new Consumer();
                consumer.create(_connection, TopicName.MGMT_TOPIC.ToString(), selector, listener);
                // Indexer assignment, so a repeat call replaces the stored consumer for this topic
                // instead of throwing.
                consumers[TopicName.MGMT_TOPIC] = consumer;

                return true;
            }
            catch (Exception e)
            {
                log.exception(e);
            }

            return false;
        }

        // monitoring server for DB-UPDATE
        public bool addUpdateTopicConsumer(StubMessageListener listener)
        {
            try
            {
                // Same pattern as the management consumer but with no selector argument; a repeat
                // call replaces the stored entry.
                Consumer consumer = new Consumer();
                consumer.create(_connection, TopicName.DBUPDATE_TOPIC.ToString(), listener);
                consumers[TopicName.DBUPDATE_TOPIC] = consumer;

                return true;
            }
            catch (Exception e)
            {
                log.exception(e);
            }
            return false;
        }
        // media server
        public bool addActionTopicConsumer(StubMessageListener listener)
        {
            try
            {
                Consumer consumer = new Consumer();
                consumer.create(_connection, TopicName.ACTION_TOPIC.ToString(), listener);
                consumers[TopicName.ACTION_TOPIC] = consumer;

                return true;
            }
            catch (Exception e)
            {
                log.exception(e);
            }
            return false;
        }

        public bool sendEventMessage(string message)
        {

            try
            {
                // Throws KeyNotFoundException when start has not succeeded; that and any send
                // failure are logged and give false.
                producers[TopicName.MG_EVENT_TOPIC].sendMessage(message);
                return true;
            }
            catch (Exception e)
            {
                log.exception(e);
            }
            return false;
        }

        public bool sendAnprEventMessage(string message)
        {

            try
            {
                // Same as sendEventMessage but on the ANPR event topic.
                producers[TopicName.ANPR_EVENT_TOPIC].sendMessage(message);
                return true;
            }
            catch (Exception e)
            {
                log.exception(e);
            }
            return false;
        }

        public int getClientIp()
        {   
            // Host-order local address found by start, or 0 if none was found or start has not
            // run.
            return clientIP;
        }

        /// <summary>
        /// Filled by start and the add methods and emptied by stop; at most one entry per topic.
        /// </summary>
        Dictionary<TopicName, Consumer> consumers = new Dictionary<TopicName, Consumer>();
        Dictionary<TopicName, Producer> producers = new Dictionary<TopicName, Producer>();

        private IConnection _connection = null;
        private int clientIP;
        private static readonly Log log = Logs.GET(typeof(MessageQueue));

    }

    /// <summary>
    /// Wraps one auto-acknowledge session and a producer bound to a single topic.
    /// </summary>
    class Producer
    {
        public void create(IConnection connection, string topicname)
        {
            // Failures are logged and swallowed, leaving session or producer null; that surfaces
            // later in sendMessage.
            try
            {
                session = connection.CreateSession(AcknowledgementMode.AutoAcknowledge);
                IDestination destination = SessionExtensions.GetDestination(session, "topic://" + topicname);
                this.producer = session.CreateProducer(destination);
            }
            catch (Exception e)
            {
                log.exception(e);
            }
        }

        public void close()
        {
            // Closes and disposes the producer only if create made one.
            if (producer != null)
            {
                this.producer.Close();
                this.producer.Dispose();
            }
        }

        public void sendMessage(string text)
        {
            try
            {
                // If create failed, session is null and the exception is logged and rethrown, so
                // the caller gets false.
                ITextMessage message = session.CreateTextMessage(text);
                this.producer.Send(message);
                log.debug("message send: "+text);
            }
            catch (Exception e)
            {
                log.exception(e);
                // Rethrown so the send methods of MessageQueue also log and report false.
                throw;
            }
        }

        static readonly Log log = Logs.GET(typeof(Producer));
        private ISession session;
        private IMessageProducer producer;
    }

}
