/*
 * Base for the serializable data objects: a type tag plus parent, own and redirect uuids, with
 * JSON output. The type tag is fixed by a constructor and read back through DataType. Subclasses
 * override WriteJsonData, which writes the two ids into an object the caller has opened, and may
 * call WriteDistributedMembers to add TypeName and the members a message type selects. The static
 * ToJson writes a whole object, but with only the two ids and TypeName, whatever the runtime type.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace mediaserver.weldelor.objects
{
    [Serializable]
    public class BaseObject
    {
        /// <summary>
        /// Implicit numbering gives COMPONENT 1 and CHANNEL 2, then skips 3 because CONFIGURATION
        /// is pinned at 4, and runs on from COMMAND 5 to IDENTITY_CAMERALIST 13. The aliases below
        /// reuse those numbers, so a shared value may print under any of its names.
        /// </summary>
        public enum ObjectType
        {
            NONE = 0,
            COMPONENT,
            CHANNEL,
            CONFIGURATION = 4,
            COMMAND,
            ROLE,
            // Names other parts use: new kinds after the last member, other names of a kind set
            // equal to it.
            OT_RULE,
            OT_STATUS,
            CONTROLLER,
            DEVICE_IP,
            DESCRIPTOR,
            DATA,
            IDENTITY_CAMERALIST,
            Channel = CHANNEL,
            Child_Object = CHANNEL,
            TYPE_UNITENTRY = CHANNEL,
            UNIT = COMPONENT,
            Unit = COMPONENT,
            TYPE_UNIT = COMPONENT,
            OBJECT_UNIT = COMPONENT,
            OT_UNIT = COMPONENT,
            DEVICE = COMPONENT,
            DEVICE_SERVER = COMPONENT,
            DATA_TYPE_CHANNEL = CHANNEL, // 025 SSMClient
            DATA_TYPE_DEVICE = COMPONENT, // 025 SSMClient
            ControlData = COMMAND,
        }

        /// <summary>
        /// Result codes of the service calls that carry BaseObjs (SSM line).
        /// </summary>
        public enum ERR_CODE
        {
            NO_ERROR = 0,
            UNKNOWN_ERROR,
            PORTOCOL_ERROR,
            SOCKET_DISCONNECT_ERROR,
            INVALID_SERVICE_OBJECT,
        }

        /// <summary>
        /// Only the constructors set it; the parameterless one leaves it NONE (0).
        /// </summary>
        protected ObjectType m_nDataType;

        /// <summary>
        /// Guid.Empty, the default, is what Unit.GetParentTreeRootGuid treats as having no parent.
        /// </summary>
        [MessageDistributor(MessageType.Registration | MessageType.Status | MessageType.Configuration | MessageType.Attribute)]
        public Guid ParentUuid
        {
            get { return this.m_ParentUuid; }
            set { this.m_ParentUuid = value; }
        }
        protected Guid m_ParentUuid = Guid.Empty;

        [MessageDistributor(MessageType.Registration | MessageType.Status | MessageType.Configuration | MessageType.Attribute)]
        public Guid Uuid
        {
            get { return this.m_Uuid; }
            set { this.m_Uuid = value; }
        }
        protected Guid m_Uuid = Guid.Empty;

        /// <summary>
        /// The runtime class name, so a MediaReq instance reports "MediaReq" in both JSON writers.
        /// </summary>
        [MessageDistributor(MessageType.Registration | MessageType.Status | MessageType.Configuration | MessageType.Attribute)]
        public virtual string TypeName { get { return GetType().Name; } }

        #region use internal
        protected Guid m_RedirectUuid = Guid.Empty;
        /// <summary>
        /// Copied by the copy constructor, but written by none of the JSON methods here.
        /// </summary>
        public Guid RedirectUuid
        {
            get { return this.m_RedirectUuid; }
            set { this.m_RedirectUuid = value; }
        }
        #endregion

        #region Constructors
        public BaseObject() { }

        /// <param name="nDataType">type of the object</param>
        public BaseObject(ObjectType nDataType)
        {
            m_nDataType = nDataType;
        }

        public BaseObject(BaseObject baseObject)
        {
            m_nDataType = baseObject.DataType;
            this.ParentUuid = baseObject.ParentUuid;
            this.Uuid = baseObject.Uuid;
            this.RedirectUuid = baseObject.RedirectUuid;
        }
        #endregion

        public ObjectType DataType
        {
            get { return m_nDataType; }
        }

        /// <summary>
        /// Writes bare name/value pairs, so the caller must already have called WriteStartObject,
        /// as MediaReq.ToJson does.
        /// </summary>
        public virtual void WriteJsonData(ref JsonWriter writer)
        {
            writer.WritePropertyName(nameof(ParentUuid)); writer.WriteValue(this.ParentUuid);
            writer.WritePropertyName(nameof(Uuid)); writer.WriteValue(this.Uuid);
        }
        /// <summary>
        /// For WriteJsonData overrides: writes TypeName and the members the message type selects
        /// (JsonContractResolver), under their JSON names, after the ids the base wrote.
        /// </summary>
        protected void WriteDistributedMembers(ref JsonWriter writer, MessageType msgType)
        {
            writer.WritePropertyName(nameof(TypeName)); writer.WriteValue(this.TypeName);

            JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new JsonContractResolver(msgType) });
            foreach (Newtonsoft.Json.Linq.JProperty property in Newtonsoft.Json.Linq.JObject.FromObject(this, serializer).Properties())
            {
                // The ids and TypeName are written by hand above, so they are skipped here to keep
                // each key only once in the object.
                if (property.Name != nameof(ParentUuid) && property.Name != nameof(Uuid) && property.Name != nameof(TypeName))
                    property.WriteTo(writer);
            }
        }

        public static string ToJson(BaseObject data)
        {
            StringBuilder sb = new StringBuilder();
            // Disposing the writer flushes it into sb, which must happen before sb.ToString is
            // read.
            using (JsonWriter writer = new JsonTextWriter(new System.IO.StringWriter(sb)))
            {
                writer.WriteStartObject();
                writer.WritePropertyName(nameof(ParentUuid)); writer.WriteValue(data.ParentUuid);
                writer.WritePropertyName(nameof(Uuid)); writer.WriteValue(data.Uuid);
                writer.WritePropertyName(nameof(TypeName)); writer.WriteValue(data.TypeName);
                writer.WriteEndObject();
            }
            return sb.ToString();
        }
    }
}
