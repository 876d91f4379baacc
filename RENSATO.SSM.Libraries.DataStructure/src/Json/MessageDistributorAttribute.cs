using System;

namespace RENSATO.SSM.Libraries.DataStructure.Json
{
    /// <summary>
    /// Names the messages (MessageType flags, OR-ed) a field or property is sent in;
    /// JsonContractResolver reads it. A member without it is never distributed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class MessageDistributorAttribute : Attribute
    {
        public MessageDistributorAttribute(MessageType type)
        {
            this.MessageType = type;
        }

        public MessageType MessageType { get; private set; }

        /// <summary>
        /// True when the member goes out in a message of the given type.
        /// </summary>
        public bool Matches(MessageType type)
        {
            return (MessageType & type) != 0 || (MessageType & MessageType.AlwaysSend) != 0;
        }
    }
}
