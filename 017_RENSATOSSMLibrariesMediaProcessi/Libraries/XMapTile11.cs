// XMapTile11: the map tile of the absent console client, written from what XScreen calls on it.
// It keeps its layout, rectangle and flags; map drawing itself is not part of this stand-in.
using System;
using System.Collections.Generic;
using System.Drawing;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using DxLibD3D11;

namespace RENSATO.SSM.Libraries.MediaProcessings.XMapTile11
{
    public delegate RENSATO.SSM.Libraries.DataStructure.USER_CAP DeleGetUserCapEvent(System.Guid UID);
    public delegate object DeleXMapOrder(ref RENSATO.SSM.Libraries.DataStructure.Control.MapOrder order);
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

        public MapTile(System.Windows.Forms.Control owner, uint nScreenID, uint nTileID, DataCenter dataCenter)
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
        public void GetCamera2DPosition(System.Guid p0, ref System.Drawing.Point p1, System.Drawing.Size p2) { }
        public void Init_Language() { }
        public System.Guid LayoutUID { get; set; }
        public void LoadMapFile(RENSATO.SSM.Libraries.DataStructure.Channels.Layout layout) { Layout = layout; }
        public RENSATO.SSM.Libraries.DataStructure.Channels.Layout Layout { get; private set; }
        public bool m_bMapCreated { get; set; }
        public Dictionary<Guid, int> m_dicEventID { get; } = new Dictionary<Guid, int>();
        public List<MapEntry> m_lstTileEntrys { get; } = new List<MapEntry>();
        public RENSATO.SSM.Libraries.DataStructure.MAP_COORD_TYPE nMapCoordType { get; set; }
        public RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.MAP_TYPE nMapType { get; set; }
        public RENSATO.SSM.Libraries.DataStructure.MINIMAP_POSITION nMiniMapPosition { get; set; }
        public void OnResponse(RequestObj p0) { }
        /// <summary>Takes a map layout for this map tile; gives back the layout now in force.</summary>
        public object RequestMapSet(RENSATO.SSM.Libraries.DataStructure.Control.MapLayout mapLayout) { MapLayout = mapLayout; return MapLayout; }
        public RENSATO.SSM.Libraries.DataStructure.Control.MapLayout MapLayout { get; private set; }
        public void RestoreMap(DxLibD3D11.DxDevice p0, DxLibD3D11.DxShaderManager p1) { m_bMapCreated = true; }
        public void Set_ObjectSelectCancel() { }
        public void Set_WindowHandle(RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.XScreen p0) { }
        public void SetCameraContext(bool p0) { }
        public void SetEventToLayoutBtn(System.Guid p0) { }
        public void SetEventToMapLink(System.Guid p0) { }
        public void SetEventToObjects() { }
        public void SetIconRatio() { }
        public void SetParentAndSiblingAndChildMaps(System.Guid p0, List<System.Guid> p1, List<System.Guid> p2) { }
        public void SetTileInfoToEntry(List<RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Tile> p0) { }
        public void UpdateMapLyout(RENSATO.SSM.Libraries.DataStructure.Channels.Layout p0) { }
        public void XMapControls_MouseClick(object p0, System.Windows.Forms.MouseEventArgs p1) { }
        public void XMapControls_MouseDoubleClick(object p0, System.Windows.Forms.MouseEventArgs p1) { }
        public void XMapControls_MouseDown(object p0, System.Windows.Forms.MouseEventArgs p1) { }
        public void XMapControls_MouseDrop(RequestObj p0, int p1, int p2) { }
        public void XMapControls_MouseMove(object p0, System.Windows.Forms.MouseEventArgs p1, bool p2) { }
        public void XMapControls_MouseUp(object p0, System.Windows.Forms.MouseEventArgs p1) { }
        public void XMapControls_MouseWheel(object p0, System.Windows.Forms.MouseEventArgs p1) { }
        public void XMapDeleteKeyDown() { }
        public void XMapMultiSelect_MouseUp() { }
        public void XMapOSD_Controls_MouseUp() { }

    
        /// <summary>Forgets the loaded map (the map is loaded again when shown).</summary>
        public void ReleaseMap() { m_bMapCreated = false; }
    }
}
