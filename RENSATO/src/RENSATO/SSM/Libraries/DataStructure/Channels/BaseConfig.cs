/*
 * Common base for configuration records. Every constructor passes ObjectType.CONFIGURATION to
 * BaseObject and records a CONFIGURATION_TYPE. Name, Description and ConfigType are exposed as
 * Configuration-category properties. Subclasses choose their type through a constructor or, as
 * SystemInfo does, by setting m_nConfigType directly.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using mediaserver.weldelor.objects;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class BaseConfig : BaseObject
    {
        protected CONFIGURATION_TYPE m_nConfigType;
        /// <summary>
        /// Name and description start as empty strings rather than null.
        /// </summary>
        protected String m_strName              = "";
        protected String m_strDescription       = "";

        /// <summary>
        /// Leaves m_nConfigType at the default value of CONFIGURATION_TYPE.
        /// </summary>
        public BaseConfig() : base(ObjectType.CONFIGURATION)
        {
        }

        public BaseConfig(CONFIGURATION_TYPE type) : base(ObjectType.CONFIGURATION)
        {
            m_nConfigType = type;
        }

        /// <summary>
        /// Writes the inherited m_Uuid and m_ParentUuid fields directly; User, UserGroup and
        /// ClientConfig get their identity through this constructor.
        /// </summary>
        public BaseConfig(Guid uuid, Guid parent_uuid, CONFIGURATION_TYPE type) : base(ObjectType.CONFIGURATION)
        {
            m_Uuid         = uuid;
            m_ParentUuid   = parent_uuid;
            m_nConfigType  = type;
        }


        [MessageDistributor(MessageType.Configuration)]
        public String Name
        {
            get { return m_strName;}
            set { m_strName = value;}
        }

        [MessageDistributor(MessageType.Configuration)]
        public String Description
        {
            get { return m_strDescription;}
            set { m_strDescription = value;}
        }   

        [MessageDistributor(MessageType.Configuration)]
        public CONFIGURATION_TYPE ConfigType
        {
            get { return m_nConfigType;}
            set { m_nConfigType = value;}
        }   
    }
}
