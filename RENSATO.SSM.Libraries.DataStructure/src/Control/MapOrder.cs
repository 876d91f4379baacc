/*
 * Carries one map command: the linked entity, a tile command, a zoom ratio starting at 1.0, an
 * untyped data object and a drag rectangle that starts as an empty rectangle at the origin.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    using System;
    using     System.Drawing;

    [Serializable]
    public class MapOrder: BaseObj
    {
        public MapOrder()
        {

        }

        // 멤버 변수 - Public Method
        public Guid                                 m_LinkedUuid    ;
        public uint                                 m_nLinkedMID    ;
        public string                               m_strName = ""    ;
        public object                               m_objData       ;
        public float                                m_ZoomRatio = 1.0f;
        public XMAPTILE_CMD                         MapTile_Cmd     ;
        public Rectangle                            m_rectPTZArea = new Rectangle(0, 0, 0, 0); // Mouse Drag로 Zoom IN/OUT Size를 표시하는 Rectangle

    }
}
