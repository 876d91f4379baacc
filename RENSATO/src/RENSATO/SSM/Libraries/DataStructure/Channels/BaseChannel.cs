/*
 * Common base for channel objects. The two constructors that take a channel type both set the data
 * type to CHANNEL. The copy constructor relies on the base copy and adds only the channel subtype.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure.Json;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
	public class BaseChannel : Unit
	{
        public BaseChannel(Guid uuid, Guid parent_uuid, CHANNEL_TYPE type)
            : base(uuid, parent_uuid, type)
        {
            m_nDataType = ObjectType.CHANNEL;
        }

        public BaseChannel(BaseChannel channel)
            : base(channel)
        {
            // The subtype is copied through the virtual property, so an override of ChannelSubType
            // in a subclass takes part in the copy.
            ChannelSubType = channel.ChannelSubType;
        }
        public BaseChannel(CHANNEL_TYPE type) : base(type)
        {
            m_nDataType = ObjectType.CHANNEL;
        }

        protected CHANNEL_SUB_TYPE m_nChannelSubType = CHANNEL_SUB_TYPE.NONE;
        [MessageDistributor(MessageType.Attribute)]
        public virtual CHANNEL_SUB_TYPE ChannelSubType
        {
            get { return m_nChannelSubType; }
            set { m_nChannelSubType = value; }
        }
	}
}
