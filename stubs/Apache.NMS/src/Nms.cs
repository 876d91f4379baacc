// Stand-in for the Apache.NMS API surface (interfaces, delegates, exceptions) that the callers use:
// 021 mediaserver/weldelor/activemq (activemq.cs, Consumer.cs) and the MQ client of 023.
// Written from those callers; the working parts are in ActiveMQ/ and Loopback/.
using System;
using System.Collections;

namespace Apache.NMS
{
    public delegate void ExceptionListener(Exception exception);
    public delegate void ConnectionInterruptedListener();
    public delegate void ConnectionResumedListener();
    public delegate void MessageListener(IMessage message);

    public enum AcknowledgementMode
    {
        /// <summary>A message counts as consumed once it has been handed to the listener.</summary>
        AutoAcknowledge
    }

    public class NMSException : Exception
    {
        public NMSException(string message) : base(message) { }
        public NMSException(string message, Exception inner) : base(message, inner) { }
    }

    public class NMSConnectionException : NMSException
    {
        public NMSConnectionException(string message) : base(message) { }
        public NMSConnectionException(string message, Exception inner) : base(message, inner) { }
    }

    public interface IConnectionFactory
    {
        IConnection CreateConnection();
    }

    public interface IConnection : IDisposable
    {
        event ExceptionListener ExceptionListener;
        event ConnectionInterruptedListener ConnectionInterruptedListener;
        event ConnectionResumedListener ConnectionResumedListener;

        /// <summary>Starts delivery to consumers; messages that arrive before are held.</summary>
        void Start();
        /// <summary>Holds delivery until the next Start.</summary>
        void Stop();
        void Close();
        ISession CreateSession(AcknowledgementMode acknowledgementMode);
    }

    public interface ISession
    {
        ITopic GetTopic(string name);
        IMessageProducer CreateProducer(IDestination destination);
        IMessageConsumer CreateConsumer(IDestination destination);
        /// <summary>Only messages whose properties satisfy the SQL-92 style selector are delivered.</summary>
        IMessageConsumer CreateConsumer(IDestination destination, string selector);
        ITextMessage CreateTextMessage(string text);
    }

    public interface IDestination
    {
    }

    public interface ITopic : IDestination
    {
        string TopicName { get; }
    }

    public interface IMessageProducer : IDisposable
    {
        void Send(IMessage message);
        void Close();
    }

    public interface IMessageConsumer : IDisposable
    {
        event MessageListener Listener;
        void Close();
    }

    public interface IPrimitiveMap
    {
        ICollection Keys { get; }
        string GetString(string key);
        void SetString(string key, string value);
    }

    public interface IMessage
    {
        IPrimitiveMap Properties { get; }
    }

    public interface ITextMessage : IMessage
    {
        string Text { get; set; }
    }

    public static class SessionExtensions
    {
        /// <summary>
        /// Resolves "topic://NAME" (or a bare NAME) to a topic of this session.
        /// </summary>
        public static IDestination GetDestination(this ISession session, string destinationName)
        {
            const string TOPIC = "topic://";
            string name = destinationName.StartsWith(TOPIC, StringComparison.OrdinalIgnoreCase)
                ? destinationName.Substring(TOPIC.Length) : destinationName;
            return session.GetTopic(name);
        }
    }
}
