using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RENSATO.SSM.Libraries.DataStructure.Json
{
    /// <summary>
    /// Serializes only the members whose [MessageDistributor] flags match the message type given.
    /// A type none of whose members carries the attribute (SYSTEM_TIME, list items ...) is
    /// written whole.
    /// </summary>
    public class JsonContractResolver : DefaultContractResolver
    {
        private readonly MessageType m_nMessageType;

        public JsonContractResolver(MessageType msgType)
        {
            m_nMessageType = msgType;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            IList<JsonProperty> properties = base.CreateProperties(type, memberSerialization);
            List<MessageDistributorAttribute> attrs = properties.Select(GetDistributor).ToList();
            if (attrs.All(attr => attr == null))
                return properties;

            foreach (JsonProperty property in properties)
            {
                // The ids and the TypeName the receiver's JsonObjectConverter picks the class by go
                // with every object, as BaseObject.WriteJsonData/WriteDistributedMembers write them.
                if (property.DeclaringType == typeof(mediaserver.weldelor.objects.BaseObject) &&
                    (property.PropertyName == "TypeName" || property.PropertyName == "Uuid" || property.PropertyName == "ParentUuid"))
                    continue;
                MessageDistributorAttribute attr = GetDistributor(property);
                if (attr == null || !attr.Matches(m_nMessageType))
                    property.ShouldSerialize = obj => false;
            }
            return properties;
        }

        private static MessageDistributorAttribute GetDistributor(JsonProperty property)
        {
            if (property.AttributeProvider == null) return null;
            return property.AttributeProvider.GetAttributes(typeof(MessageDistributorAttribute), true)
                .OfType<MessageDistributorAttribute>().FirstOrDefault();
        }
    }
}
