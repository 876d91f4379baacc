using Apache.NMS;
using Apache.NMS.ActiveMQ;
using System;
using System.Collections.Generic;
using System.Text;

namespace mediaserver.weldelor.activemq
{
    class Consumer
    {
        private ISession session;
        private IMessageConsumer consumer;
        private static readonly mediaserver.weldelor.log.Log log = mediaserver.weldelor.log.Logs.GET(typeof(Consumer));
        private StubMessageListener _listener;

        /// <summary>
        /// Failures are logged and rethrown to the caller.
        /// </summary>
        public void create(IConnection connection, string topicname, StubMessageListener listener)
        {
            try
            {
                // Set before the consumer exists, so onMessage never sees a null listener once
                // delivery starts.
                _listener = listener;

                session = connection.CreateSession(AcknowledgementMode.AutoAcknowledge);
                IDestination dest = session.GetDestination("topic://" + topicname);
                consumer = session.CreateConsumer(dest);
                consumer.Listener += new MessageListener(onMessage);

            }
            catch (Exception e)
            {
                log.exception(e);
                throw;
            }
        }

        /// <summary>
        /// Same as the other overload, except that the broker only delivers messages matching the
        /// JMS selector string.
        /// </summary>
        public void create(IConnection connection, string topicname, string selector, StubMessageListener listener)
        {
            try
            {
                _listener = listener;

                session = connection.CreateSession(AcknowledgementMode.AutoAcknowledge);
                IDestination dest = session.GetDestination("topic://" + topicname);
                consumer = session.CreateConsumer(dest, selector);
                consumer.Listener += new MessageListener(onMessage);

            }
            catch (Exception e)
            {
                log.exception(e);
                throw;
            }
        }

        /// <summary>
        /// Does nothing if create failed before a consumer was made.
        /// </summary>
        public void close()
        {
            if (consumer != null)
            {
                consumer.Close();
                consumer.Dispose();
            }
        }
        public void onMessage(IMessage message)
        {
            try
            {
                // A non-text message fails this cast; the catch below logs it and the listener is
                // not called.
                string json = ((ITextMessage)message).Text;

                Dictionary<string, string> properties = new Dictionary<string, string>();
                foreach (var prop in message.Properties.Keys)
                {
                    string key = prop as string;
                    if (!string.IsNullOrEmpty(key))
                    {
                        properties.Add(key, message.Properties.GetString(key));
                    }
                }

                _listener(properties, json);
            }
            catch (Exception e)
            {
                log.exception(e);
            }
        }
    }
}
