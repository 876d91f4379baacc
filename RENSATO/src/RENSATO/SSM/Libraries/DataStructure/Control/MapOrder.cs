/*
 * Holds a name, a linked Guid and number, an untyped payload object, a zoom ratio starting at 1.0,
 * a PTZ rectangle starting empty and a tile command.
 */
using mediaserver.weldelor.objects;
using System;
using System.Drawing;
using System.Reflection.Emit;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class MapOrder : BaseObject
    {
        public string m_strName = "";
        public Guid m_LinkedUuid;
        public uint m_nLinkedMID;
        public Object m_objData;
        public float m_ZoomRatio = 1.0f;
        public Rectangle m_rectPTZArea = new Rectangle(0, 0, 0, 0);
        public XMAPTILE_CMD MapTile_Cmd;
    }
}
