using System;
using RENSATO.CALDAVIO.Libraries.DataStructure.Control;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    /// <summary>
    /// 하나의 Favorite 정보를 담는 Class
    /// </summary>
    public class Favorite : BaseConfig
    {
        /// <summary>
        /// 화면에 보여지는 타일 패턴
        /// </summary>
        public TilePatternData TilePatternData = TilePatternData.Base1x1;

        /// <summary>
        /// 화면에 보여지는  카메라 GUID
        /// </summary>
        public System.Guid[] m_lstCamGUID = new System.Guid[DEF_VALUE.MAX_SCREEN_TILE_NUM];

        /// <summary>
        /// Favorite 생성자
        /// </summary>
        public Favorite() { }
        
        /// <summary>
        /// 생성자.
        /// </summary>
        ///  <param name="uuid">해당 Favorite UUID</param>
        ///  <param name="parent_uuid">Favorite uuid</param>
        public Favorite(System.Guid uuid, System.Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.FAVORITE)
        {
        }
    }
}
