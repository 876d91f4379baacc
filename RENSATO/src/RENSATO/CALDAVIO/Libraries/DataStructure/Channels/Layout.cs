using System;
using System.Security.Cryptography;
using RENSATO.CALDAVIO.Libraries.DataStructure.Control;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    /// <summary>
    /// Dummy Channel 객체. 
    /// 채널에 필요한 부가적인 정보를 가지고 있다.
    /// </summary>
    public class Layout: BaseConfig
    {
        /// <summary>
        /// Both guids are explicitly empty here, unlike the other configs whose parameterless
        /// constructors leave identity to BaseConfig.
        /// </summary>
        public Layout() : base(System.Guid.Empty, System.Guid.Empty, CONFIGURATION_TYPE.LAYOUT) { }
        public Layout(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.LAYOUT) { }
        /// <summary>
        /// Play 횟수가 0 인 경우 삭제할 map 정보 존재 
        /// </summary>
        public bool m_bDeleteMap;
        /// <summary>
        /// Client screen index.
        /// </summary>
        public uint m_nScreenID;

        /// <summary>
        /// Screen tile layout pattern
        /// </summary>
        public LAYOUT_PATTERN m_nPattern;

        /// <summary>
        /// Layout type
        /// </summary>
        public uint m_nLayoutType;

        /// <summary>
        /// Screen mode
        /// </summary>
        public SCREEN_MODE  m_nScreenMode = SCREEN_MODE.CAMERA;

        /// <summary>
        /// 화면에 보여지는 타일 패턴
        /// </summary>
        public TilePatternData TilePatternData = TilePatternData.Base1x1;

        /// <summary>
        /// 화면 기본 정보. Channel 인 경우에만 channel uuid 를 가지고 나머지는 모두 e_UNDEFINED_GUID, e_NONE_GUID 를 가진다.
        /// </summary>
        public System.Guid[] m_lstCamGUID = new System.Guid[DEF_VALUE.MAX_SCREEN_TILE_NUM];
        /// <summary>
        /// Stream profile per tile, indexed in parallel with m_lstCamGUID; both arrays have
        /// MAX_SCREEN_TILE_NUM entries and must stay the same length.
        /// </summary>
        public uint[] m_lstProfileID = new uint[DEF_VALUE.MAX_SCREEN_TILE_NUM];

        /// <summary>
        /// 사용 권한 정보. 보통 Layout 은 System Server guid 가 들어 있고, Map 의 경우 사용 권한 정보가 들어있다.
        /// </summary>
        public System.Guid m_nOwnerShip = System.Guid.Empty;
        /// <summary>
        /// Map 정보. MapEntry 정보를 포함하고 있다.  상위 Map 은 memebr 에 전혀 없으며, 메모리상 Child Map 의 parent 로 지정되어서 사용될 뿐이다.
        /// </summary>
        public System.Collections.Generic.List<Map> m_lstMap = new System.Collections.Generic.List<Map>();
        /// <summary>
        /// Shallow copy: m_lstCamGUID, m_lstProfileID, m_lstMap, m_PanoramaInfo and TilePatternData
        /// are shared with the source, so editing tiles or maps on the copy changes the original
        /// layout too.
        /// </summary>
        public Layout Copy()
        {
            return (Layout)MemberwiseClone();
        }
        /// <summary>
        /// Panorama Layout 정보
        /// </summary>
        public Panorama m_PanoramaInfo = new Panorama();

        /// <summary>
        /// Map shown inside a layout; a parent map exists only through m_nParentMapGUID, never as a
        /// held object.
        /// </summary>
        public class Map
        {
            /// <summary>
            /// 레이아웃 내 맵인 경우 부모 맵 guid
            /// </summary>
            public System.Guid m_nParentMapGUID;
      
            /// <summary>
            /// 레이아웃 내 맵인 경우 floor resotration number
            /// </summary>
            public int m_nFloor = 0;

            /// <summary>
            /// 맵 이름
            /// </summary>
            public string m_strMapName = "";

            /// <summary>
            /// 맵 설명
            /// </summary>
            public string m_strDescription = "";

            public bool m_b3DMapMode = false;
            public float m_fMapPosX;
            public float m_fMapPosY;
            public float m_fMapPosZ;
            public float m_fMapAngY = 0.0f;
            public float m_fMapZoom;
            /// <summary>
            /// Raw map image bytes; null means no image loaded, and m_nMapImageWidth/Height stay 0
            /// in that case.
            /// </summary>
            public byte[] m_btImage = null;
            public int m_nMapImageWidth = 0;
            public int m_nMapImageHeight = 0;

	        public float m_fIconScale = 1.0f;
	        public int m_nFontSize = 13;

		    /// <summary>
		    /// Revision of the map image, kept alongside m_btImage so a changed image can be told
		    /// apart from the stored one.
		    /// </summary>
		    public int m_nMapImageRevNum = 0;

            //미사용
            public float m_fMapAngX = 0.0f;
            public int m_nTextLocation = 0;
            public MAP_COORD_TYPE m_nCoordType;

            public string m_strMapImagePath = "";
            public string m_strIconCabPath = "";

            /// <summary>
            /// One object placed on a map; m_fX and m_fY are relative coordinates, m_fSize defaults
            /// to 1 so a new entry is drawn at normal size.
            /// </summary>
            public class MapEntry
            {
                /// <summary>
                /// 맵 엔트리 guid
                /// </summary>
                public System.Guid m_nEntryGUID;
                /// <summary>
                /// 맵 엔트리 부모 guid
                /// </summary>
                public System.Guid m_nParentGUID;
                /// <summary>
                /// 맵 엔트리 서브 유니크 아이디
                /// </summary>
                public uint m_nEntrySubUID;
                /// <summary>
                /// 맵 엔트리 타입
                /// </summary>
                public MAP_OBJECT_TYPE m_nEntryType;
                /// <summary>
                /// 맵 엔트리 서브 타입
                /// </summary>
                public MAP_OBJECT_SUBTYPE m_nEntrySubType;
                /// <summary>
                /// 맵 엔트리 이름
                /// </summary>
                public string m_strEntryName = "";
                /// <summary>
                /// 맵 엔트리 X 좌표 ( 상대적 )
                /// </summary>
                public float m_fX = 0.0f;
                /// <summary>
                /// 맵 엔트리 Y 좌표 ( 상대적 )
                /// </summary>
                public float m_fY = 0.0f;
                /// <summary>
			    /// 맵 엔트리 각도
			    /// </summary>
                public float m_fAngle = 0.0f;
                /// <summary>
                /// 맵 엔트리 사이즈
                /// </summary>
                public float m_fSize = 1.0f;
                /// <summary>
                /// 맵 엔트리 위도
                /// </summary>
                public float m_fLatitude = 0.0f;
                /// <summary>
                /// 맵 엔트리 경도
                /// </summary>
                public float m_fLongitude = 0.0f;
                /// <summary>
                /// 리링크인 경우 저장될 레이아웃
                /// </summary>
                public System.Guid m_nLinkedLayoutGUID;

                /// <summary>
                /// 엔트리 이미지 화일명
                /// </summary>
                public string m_strEntryImageName = "";

                /// <summary>
                /// 엔트리 이벤트 화일명
                /// </summary>
                public string m_strEntryEvtImageName = "";

            }
            /// <summary>
            /// 맵 엔트리 리스트
            /// </summary>
            public System.Collections.Generic.List<MapEntry> m_lstEntry = new System.Collections.Generic.List<MapEntry>();
        }

        /// <summary>
        /// 파노라마 구조체
        /// </summary>
        public class Panorama
        {
            /// <summary>
            /// 파노라마 카메라 guid
            /// </summary>
            public Guid m_nPanoramaCamGUID;
            /// <summary>
            /// 최초 틸트 값
            /// </summary>
            public int m_nStartTiltAngle;
            /// <summary>
            /// 마지막 틸트 값
            /// </summary>
            public int m_nEndTiltAngle;
            /// <summary>
            /// 최초 팬 값
            /// </summary>
            public int m_nStartPanAngle;
            /// <summary>
            /// 마지막 팬 값
            /// </summary>
            public int m_nEndPanAngle;
            /// <summary>
            /// 틸트로 움직이는 간격
            /// </summary>
            public int m_nTiltMoveValue;
            /// <summary>
            /// 팬으로 움직이는 간격
            /// </summary>
            public int m_nPanMoveValue;
            /// <summary>
            /// 파노라마 레이아웃 생성시 사용함. 사용자가 보는 화면의 레이아웃은 항상 true 임
            /// </summary>
            public bool m_bPanoramaLayout;
            /// <summary>
            /// FOV Horizontal
            /// </summary>
            public float m_fHorFov;
            /// <summary>
            /// FOV Vertical
            /// </summary>
            public float m_fVerFov;
        }
    }
}
