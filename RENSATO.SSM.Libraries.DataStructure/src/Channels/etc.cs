/*
 * Value types and records for screen layouts. DigitalZoomInfo holds a per-tile zoom state with
 * field-by-field equality. Layout stores a screen's maps and map entries, panorama settings,
 * per-tile camera, profile and zoom arrays, and its TilePatternData. Layout.Copy makes a shallow
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public struct DigitalZoomInfo
    {
        public bool ZoomEnable;
        public float ZoomRatio;
        public float ZoomCenterX;
        public float ZoomCenterY;
        public DigitalZoomInfo(bool enable, float ratio, float x, float y)
        {
            this.ZoomEnable = enable;
            this.ZoomRatio = ratio;
            this.ZoomCenterX = x;
            this.ZoomCenterY = y;
        }

        /// <summary>
        /// Compares all four fields exactly, float values included, so zooms that differ only by
        /// rounding are not equal.
        /// </summary>
        public static bool operator ==(DigitalZoomInfo a, DigitalZoomInfo b)
        {
            if ((a.ZoomEnable == b.ZoomEnable) && (a.ZoomRatio == b.ZoomRatio) && (a.ZoomCenterX == b.ZoomCenterX) && (a.ZoomCenterY == b.ZoomCenterY))
                return true;
            return false;
        }

        /// <summary>
        /// The field-by-field negation of ==: true when any field differs.
        /// </summary>
        public static bool operator !=(DigitalZoomInfo a, DigitalZoomInfo b)
        {
            if ((a.ZoomEnable != b.ZoomEnable) || (a.ZoomRatio != b.ZoomRatio) || (a.ZoomCenterX != b.ZoomCenterX) || (a.ZoomCenterY != b.ZoomCenterY))
                return true;
            return false;
        }

        /// <summary>
        /// All fields are false or zero, which is identical to default(DigitalZoomInfo), so newly
        /// allocated zoom arrays already equal Empty in every slot.
        /// </summary>
        public static readonly DigitalZoomInfo Empty = new DigitalZoomInfo(false, 0, 0, 0);
    }
    public class Layout : BaseConfig
    {
        public bool m_bDeleteMap = false;        

        public class Map
        {
            public string m_strMapName = "";
            public string m_strDescription = "";
            public Guid m_nParentMapGUID;
            public int m_nFloor;
            public Boolean m_b3DMapMode = false;
            public float m_fMapPosX;
            public float m_fMapPosY;
            public float m_fMapPosZ;
            public float m_fMapAngY;
            public float m_fMapZoom;
            public float m_fIconScale = 1.0f;
            public int m_nFontSize = 13;
            public string m_strMapImagePath = "";
            public byte[] m_btImage;
            public int m_nMapImageWidth;
            public int m_nMapImageHeight;
            public int m_nMapImageRevNum;
            public float m_fMapAngX;
            public string m_strIconCabPath = "";
            public int m_nTextLocation;
            public MAP_COORD_TYPE m_nCoordType;
            public class MapEntry
            {
                public string m_strEntryName = "";
                public string m_strEntryImageName = "";
                public string m_strEntryEvtImageName = "";
                public float m_fSize = 1.0f;
                public uint m_nEntrySubUID;
                public MAP_OBJECT_TYPE m_nEntryType;
                public MAP_OBJECT_SUBTYPE m_nEntrySubType;
                public Guid m_nEntryGUID;
                public Guid m_nParentGUID;
                public float m_fX;
                public float m_fY;
                public float m_fAngle;
                public float m_fLatitude;
                public float m_fLongitude;
                public Guid m_nLinkedLayoutGUID;
            }
            public List<MapEntry> m_lstEntry = new List<MapEntry>();
        }
        public List<Map> m_lstMap = new List<Map>();

        public class Panorama
        {
            public Guid m_nPanoramaCamGUID;
            public int m_nStartTiltAngle;
            public int m_nEndTiltAngle;
            public int m_nStartPanAngle;
            public int m_nEndPanAngle;
            public int m_nTiltMoveValue;
            public int m_nPanMoveValue;
            public Boolean m_bPanoramaLayout = false;
            public float m_fHorFov;
            public float m_fVerFov;
        }

        public Panorama m_PanoramaInfo = new Panorama();

        public uint m_nScreenID;
        public LAYOUT_PATTERN m_nPattern;
        public uint m_nLayoutType;
        /// <summary>
        /// These three arrays are indexed by tile slot and sized by DEF_VALUE.MAX_SCREEN_TILE_NUM.
        /// New slots hold Guid.Empty, 0 and DigitalZoomInfo.Empty.
        /// </summary>
        public Guid[] m_lstCamGUID = new Guid[DEF_VALUE.MAX_SCREEN_TILE_NUM];
        public uint[] m_lstProfileID = new uint[DEF_VALUE.MAX_SCREEN_TILE_NUM];
        public DigitalZoomInfo[] m_lstDigitalZoomInfo = new DigitalZoomInfo[DEF_VALUE.MAX_SCREEN_TILE_NUM];
        public Guid m_nOwnerShip = Guid.Empty;
        public bool m_bListenAudio = false;
        public SCREEN_MODE m_nScreenMode = SCREEN_MODE.CAMERA;

        #region 타일 패턴 정보

        /// <summary>
        /// Base1x1 builds a new pattern on each access, so every Layout gets its own one-tile
        /// pattern.
        /// </summary>
        public TilePatternData TilePatternData = TilePatternData.Base1x1;
        #endregion

        public Layout() : base(Guid.Empty, Guid.Empty, CONFIGURATION_TYPE.LAYOUT)
        {
            ;
        }

        public Layout(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.LAYOUT)
        {
            ;
        }

        public Layout Copy()
        {
            // MemberwiseClone copies only the top level. m_lstMap, the three arrays,
            // m_PanoramaInfo and TilePatternData stay shared with the original, so editing their
            // contents through the copy also changes the original. Assign new objects to keep the
            // two apart.
            return (Layout)this.MemberwiseClone();
        }
    }
}
