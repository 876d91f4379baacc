/*
 * Command object carrying a ten-byte object id and a LAYOUT_PATTERN value. Copy is shallow, so the
 * copy and the original share one byte array.
 */
using System;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class ChangePatternInfo : BaseObject
    {
        public byte[] m_btObjectID = new byte[10];
        public LAYOUT_PATTERN m_nLayoutID;

        public ChangePatternInfo Copy()
        {
            return (ChangePatternInfo)MemberwiseClone();
        }

        public ChangePatternInfo()
            : base(ObjectType.COMMAND)
        {
        }
    }
}
