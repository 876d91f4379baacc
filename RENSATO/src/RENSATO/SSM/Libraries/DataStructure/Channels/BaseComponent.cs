/*
 * Models a component channel on top of Unit by adding a time zone, network info, a setup URI and a
 * system UUID. The constructor that takes UUIDs and the constructor that takes only a type both
 * mark the object as ObjectType.COMPONENT. The copy constructor runs the Unit copy first and then
 * carries over the component-specific values. Members tagged with JsonProperty are serialized
 * under the given JSON names, and MessageDistributor tags assign each member to a message
 * category.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class BaseComponent : Unit
    {
        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("TimeZone")]
        public TimeZoneInfo2 m_TimeZone;

        protected Guid m_SystemUuid;

        public BaseComponent(Guid uuid, Guid parent_uuid,  CHANNEL_TYPE type) : base(uuid, parent_uuid, type)
        {
            m_nDataType = ObjectType.COMPONENT;
        }

        /// <summary>
        /// SystemUuid and SetupURI are copied by plain assignment, while NetInfo and m_TimeZone are
        /// set from their own Copy methods rather than from the source's references.
        /// </summary>
        public BaseComponent(BaseComponent component) : base(component)
        {
            this.SystemUuid = component.SystemUuid;
            this.NetInfo    = component.NetInfo.Copy();
            this.m_TimeZone = component.m_TimeZone.Copy();
            this.SetupURI   = component.SetupURI;
        }
        public BaseComponent(CHANNEL_TYPE type) : base(type)
        {
            m_nDataType = ObjectType.COMPONENT;
        }

        #region            FIELD ACCESSORS
        public Guid SystemUuid
        {
            get { return m_SystemUuid; }
            set { m_SystemUuid = value; }
        }

        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("NetworkInfo")]
        public NetworkInfo NetInfo
        {
            get { return m_NetworkInfo; }
            set { m_NetworkInfo = value; }
        }

        [MessageDistributor(MessageType.AlwaysSend)]
        [JsonProperty("SetupURI")]
        public string SetupURI
        {
            get { return m_strSetupURI; }
            set { m_strSetupURI = value; }
        }
        #endregion
    }
}
