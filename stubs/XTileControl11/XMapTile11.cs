// Stand-in for the absent console client's map tile (XMapTile11), with only the members XScreen
// calls. It keeps the flags XScreen sets and the id of the map layout it was given; it draws no
// map and handles no map input. Compiled into the XScreen assembly with the tile library.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11;
using DxLibD3D11;

namespace RENSATO.SSM.Libraries.MediaProcessings.XMapTile11
{
    public delegate USER_CAP DeleGetUserCapEvent(Guid UID);
    public delegate object DeleXMapOrder(ref MapOrder order);
    /// <summary>A camera placed on a map: position, angle and size.</summary>
    public class MapEntry
    {
        public Guid m_nEntryGUID;
        public float m_fX;
        public float m_fY;
        public float m_fAngle;
        public float m_fSize;
    }

    /// <summary>A map object with geographic coordinates.</summary>
    public class XMapObjects
    {
        public double Longitude { get; set; }
        public double Latitude { get; set; }
    }

    public class XMapLayoutBtn
    {
        public enum ButtonType { LayoutBtnLeft, LayoutBtnRight }
    }

    public class MapTile : BaseTile
    {
        public delegate void RequestEvent(RequestObj req);
        public delegate void DragDropEvent(object data);
        public event RequestEvent OnRequest;
        public event DragDropEvent DoDragDrop;

        public MapTile(Control owner, uint nScreenID, uint nTileID, DataCenter dataCenter)
        {
            this.nTileID = nTileID;
        }

        public bool bChanged { get; set; }
        public bool bEnableMiniMapMode { get; set; }
        public bool bMultiSelect { get; set; }
        public bool bNowLoadRender { get; set; }
        public DeleGetUserCapEvent DeleGetUserCap { get; set; }
        public DeleXMapOrder DeleXMapOder { get; set; }
        public DxCamera dxCamera { get; } = new DxCamera();
        public float fMiniMapSizeRatio { get; set; }
        /// <summary>The layout whose map the tile holds (empty until LoadMapFile).</summary>
        public Guid LayoutUID { get; private set; }
        public bool m_bMapCreated { get; set; }
        public Dictionary<Guid, int> m_dicEventID { get; } = new Dictionary<Guid, int>();
        public List<MapEntry> m_lstTileEntrys { get; } = new List<MapEntry>();
        public MAP_COORD_TYPE nMapCoordType { get; set; }
        public MAP_TYPE nMapType { get; set; }
        public MINIMAP_POSITION nMiniMapPosition { get; set; }

        public void LoadMapFile(Layout layout) { LayoutUID = layout == null ? Guid.Empty : layout.Uuid; }
        /// <summary>Marks the map made on the (re)built renderer; the stand-in loads no map picture.</summary>
        public void RestoreMap(DxDevice dxDevice, DxShaderManager shaderManager) { m_bMapCreated = true; }
        /// <summary>Forgets the loaded map (the map is loaded again when shown).</summary>
        public void ReleaseMap() { m_bMapCreated = false; }

        // Map drawing, map objects, map events and map input are not part of the stand-in.
        public void GetCamera2DPosition(Guid camUID, ref Point p, Size size) { }
        public void Init_Language() { }
        public void OnResponse(RequestObj resObj) { }
        /// <summary>The stand-in applies no map layout: nothing is in force, null is returned.</summary>
        public object RequestMapSet(MapLayout mapLayout) { return null; }
        public void Set_ObjectSelectCancel() { }
        public void Set_WindowHandle(XScreen xScreen) { }
        public void SetCameraContext(bool bCameraOnTile) { }
        public void SetEventToLayoutBtn(Guid layoutUID) { }
        public void SetEventToMapLink(Guid layoutUID) { }
        public void SetEventToObjects() { }
        public void SetIconRatio() { }
        public void SetParentAndSiblingAndChildMaps(Guid parentUID, List<Guid> siblingUIDs, List<Guid> childUIDs) { }
        public void SetTileInfoToEntry(List<Tile> tileOpenedList) { }
        public void UpdateMapLyout(Layout layoutInfo) { }
        public void XMapControls_MouseClick(object sender, MouseEventArgs e) { }
        public void XMapControls_MouseDoubleClick(object sender, MouseEventArgs e) { }
        public void XMapControls_MouseDown(object sender, MouseEventArgs e) { }
        public void XMapControls_MouseDrop(RequestObj requestData, int x, int y) { }
        public void XMapControls_MouseMove(object sender, MouseEventArgs e, bool bOnCameraTile) { }
        public void XMapControls_MouseUp(object sender, MouseEventArgs e) { }
        public void XMapControls_MouseWheel(object sender, MouseEventArgs e) { }
        public void XMapDeleteKeyDown() { }
        public void XMapMultiSelect_MouseUp() { }
        public void XMapOSD_Controls_MouseUp() { }
    }
}
