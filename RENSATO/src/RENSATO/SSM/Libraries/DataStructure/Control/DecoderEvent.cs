/*
 * Command object for a decoder event: two ten-byte ids, a RES_CODE event type, a cell id and a
 * uint event time. Copy is shallow, so both byte arrays are shared with the original.
 */
using System;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class DecoderEvent : BaseObject
    {
        public byte[] m_btMonitorID = new byte[10];
        public byte[] m_btObjectID = new byte[10];
        public RES_CODE m_nEventType;
        public uint m_nCellID;
        public uint m_tEventTime;

        public DecoderEvent Copy()
        {
            return (DecoderEvent)MemberwiseClone();
        }

        public DecoderEvent() : base(ObjectType.COMMAND)
        {
        }
    }
}
