/*
 * Command object giving one object's capabilities: a ten-byte id with pattern, unit and OSD
 * capability enums. The constructor sets the pattern capability to SQURE_1X1, and the other two
 * keep their zero value.
 */
using System;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class LayoutInfo : BaseObject
    {
        public byte[] m_btObjectID = new byte[10];
        public LAYOUT_PATTERN_BIT m_nPatternCap;
        public DECODER_UNIT_CAP m_nObjectCap;
        public DISPLAY_OSD_TYPE m_nOsdCap;

        public LayoutInfo Copy()
        {
            return (LayoutInfo)MemberwiseClone();
        }

        public LayoutInfo()
            : base(ObjectType.COMMAND)
        {
            m_nPatternCap = LAYOUT_PATTERN_BIT.SQURE_1X1;
        }
    }
}
