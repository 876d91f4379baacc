/*
 * Describes one object placed on a map: the entity it links to, its object type and subtype, its
 * coordinates, its label placement and its display sizes.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    using System;

    [Serializable]
    public class MapLayout : BaseObj
    {
        /// <summary>
        /// Members take the values 0 through 5 in declaration order, so TOP is 0 and NONE is 5.
        /// </summary>
        public enum TEXT_LOCATION
        {
            TOP     ,
            BOTTOM  ,
            RIGHT   ,
            LEFT    ,
            CENTER  ,
            NONE    ,
        }
        
        // 멤버 변수 - Public Method
        public Guid                                 m_LinkedUuid    ;
        public uint                                 m_nLinkedMID    ;
        public MAP_OBJECT_TYPE                      m_MapObjectType ;
        public MAP_OBJECT_SUBTYPE                   m_MapObjectSubType ; // Custom Object 종류
        public MAP_SETUP_COMMAND                    m_MapCommand     ;
        public MAP_COORD_TYPE                       m_nMapCoordType  ;

        public object                               Obj             ;
        public float                                Logitude        ;
        public float                                Latitude        ;
        /// <summary>
        /// A new instance gets TOP here, not NONE, because 0 is the enum default.
        /// </summary>
        public TEXT_LOCATION                        m_TextLocation  ;
                  
        public string                               m_strMapName = "";
        public string                               m_strName = ""           ;
        public string                               m_strMapDescription = "";
        public string                               m_strPicFilePath = "";
        /// <summary>
        /// Icon size starts at 1.0 and font size at 13. SelectedMID is a signed int that starts at
        /// -1, a value the uint m_nLinkedMID can never hold.
        /// </summary>
        public float                                m_nIconSize = (float)1.0;
        public uint                                 m_nFontSize = 13;
        public int                                  SelectedMID = -1;

        public MapLayout()
        {
        }
    }
}
