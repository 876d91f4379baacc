// XTileControl11: the tile library of the absent console client (a video tile and its base),
// written from what XScreen calls on it. A Tile receives media frames, hands them to the decoder
// stand-in and draws the decoded picture into its rectangle through the renderer stand-in
// (Tile.cs). The other members keep what XScreen sets and hand it back; overlays (OSD, PTZ
// panel, figures, heat map, motion grid) are not drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using DxLibD3D11;
using DxLibD3D11Sound;

namespace RENSATO.SSM.Libraries.MediaProcessings.XTileControl11
{
    public delegate int DeleFire_MediaClose(RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Tile tile, bool bFake, bool bVMD_notify, bool bNeedReopen);
    public delegate int DeleFire_MediaListen(RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Tile tile, bool bEnable);
    public delegate int DeleFire_MediaTalk(RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Tile tile, bool bStart);
    public delegate void DeleFire_RestoreDxSound();
    public delegate void DeleInsertLogRecordStop(RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.BaseTile tile);
    public delegate bool DeleOnDecodedVideoFrame(uint nMediaID, ushort nWidth, ushort nHeight, RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME tRecTime, byte[] btFrame);
    public delegate int DeleOnGetIVRuleInfo(RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Tile tile);
    public delegate void DeleOnNotifyProgress(double dProgress);
    public delegate void DeleOnNotifyReceiveMedia(RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Tile tile);
    public delegate void DeleOnNotifySelectedTileStatus(RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.BaseTile tile, bool bMouseClick);
    public delegate void DeleOnNotifyVerifyComplete(bool bComplete);
    public delegate void DeleOnPlaybackTime(uint nTileID, uint nMediaID, RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME tRecTime);
    public delegate void DeleOnTalkMediaData(uint nTileID, System.Guid nCamUID, uint nProfile, System.Guid nDeviceUID, RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE nCodec, byte[] btFrameData);
    public delegate int DeleRegisterDecodingThread(RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Tile tile);
    public delegate bool DeleShowMessage(System.Windows.Forms.MessageBoxIcon iconType, System.Windows.Forms.MessageBoxButtons buttonType, string title, string message, bool isModal, bool isSingletone, string singletoneKey, System.Windows.Forms.Control control);
    public delegate int DeleUnregisterDecodingThread(RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Tile tile);
    public partial class BaseTile : IDisposable
    {
        public bool bAreaZoom { get; set; }
        public bool bDigitalZoom { get; set; }
        public bool bEventMapLink { get; set; }
        public bool bEventMoveMapIcon { get; set; }
        /// <summary>The part of the tile under a screen point: the video area, or none outside the tile.</summary>
        public virtual REGION_TYPE FindRegion(int x, int y) { return TileRect.Contains(x, y) ? REGION_TYPE.VIDEO : REGION_TYPE.NONE; }
        public float m_nAvgRcvGap { get; set; }
        public float m_nAvgReceivedFPS { get; set; }
        public float m_nAvgReceivedFPS_calc { get; set; }
        public int m_nAvgRecievedFrameTimeGap_calc { get; set; }
        public int m_nBandwidth { get; set; }
        public int m_nBandwidth_calc { get; set; }
        public int m_nDecFPS { get; set; }
        public int m_nDecFPS_calc { get; set; }
        public int m_nDeletedFPS { get; set; }
        public int m_nDeletedFPS_calc { get; set; }
        public int m_nLossFPS { get; set; }
        public int m_nLossFPS_calc { get; set; }
        public int m_nMaxRcvGap { get; set; }
        public int m_nMaxRcvGap_calc { get; set; }
        public int m_nMinRcvGap { get; set; }
        public int m_nMinRcvGap_calc { get; set; }
        public int m_nReceivedFPS { get; set; }
        public int m_nReceivedFPS_calc { get; set; }
        public int m_nRenderFPS_calc { get; set; }
        public int m_nShortage { get; set; }
        public int m_nShortage_calc { get; set; }
        public int nRenderIPS { get; set; }
        public virtual void OnEvent(RENSATO.SSM.Libraries.DataStructure.EventObj p0) { }
        public virtual void ResetEventStatus() { }
        public virtual void ResetMapEventStatus() { }
    }

    public partial class Tile : BaseTile
    {
        private List<Figure> figures = new List<Figure>();
        private DRAG_HIGHLIGHT_STATUS highlight;
        private bool controlPanel;
        private string webPage;

        public RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.REGION_TYPE ArrowStatus { get; set; }
        public bool bAudioReq { get; set; }
        public bool bCameraOff { get; set; }
        public bool bCapturing { get; set; }
        public bool bConnect { get; set; }
        public bool bCovert { get; set; }
        public bool bDeviceRecord { get; set; }
        public bool bDisable { get; set; }
        public bool bDisplayIvRule { get; set; }
        public bool bFlip { get; set; }
        public bool bFullDecoding { get; set; }
        public bool bKeepMic { get; set; }
        public bool bKeepRecord { get; set; }
        public bool bKeepSpeaker { get; set; }
        public bool bMic { get; set; }
        public bool bMotionGrid { get; set; }
        public bool bNeedToChangeAspectRatio { get; set; }
        public bool bNoData { get; set; }
        public bool bNoRight { get; set; }
        public bool bOSD { get; set; }
        public bool bRealSize { get; set; }
        public bool bRecord { get; set; }
        public bool bReqMediaClose { get; set; }
        public bool bRestore { get; set; }
        public bool bSaveProfile { get; set; }
        public bool bSequenceMode { get; set; }
        public bool bSpeaker { get; set; }
        public bool bUserFull { get; set; }
        public bool bVideoLoss { get; set; }
        public void CheckRenderDrop() { }
        public void CheckTexture() { }
        public void ClearHeatmap() { }
        public RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.DeleControlButtonCallback ControlButtonCallback { get; set; }
        public bool DelOveredFigure() { return false; }
        public void DelSelectedFigure() { }
        public bool EnableFisheye { get; set; }
        public RENSATO.SSM.Libraries.DataStructure.Control.EventTable EvenTable { get; set; }
        public float fDigitalZoomRatio { get; set; }

        public DeleFire_MediaClose Fire_MediaClose { get; set; }
        public DeleFire_MediaListen Fire_MediaListen { get; set; }
        public DeleFire_MediaTalk Fire_MediaTalk { get; set; }
        public DeleFire_RestoreDxSound Fire_RestoreDxSound { get; set; }
        public float fTileSizeRatio { get; set; }
        /// <summary>A screen point as a point in the tile.</summary>
        public System.Drawing.Point Get_AutoLockPoint(int x, int y) { return new Point(x - TileRect.X, y - TileRect.Y); }
        public void GetDigitalZoomCenter(ref float p0, ref float p1) { }
        public List<Figure> GetFigures() { return new List<Figure>(figures); }
        public DRAG_HIGHLIGHT_STATUS GetHighlight() { return highlight; }
        public void GetMotionGrid(ref int p0, ref int p1, ref byte[,] p2) { }
        public DeleInsertLogRecordStop InsertLogRecordStop { get; set; }
        public bool IsOpenedWebPage() { return webPage != null; }
        public bool IsShowControlPanel() { return controlPanel; }
        public RENSATO.SSM.Libraries.DataStructure.Channels.TilePatternData LayoutPattern { get; set; }
        public void LoadWebPage(string url) { webPage = url; }
        public bool m_bForcedIFrame { get; set; }
        public bool m_bMergeEvent { get; set; }
        public bool m_bProfileChanging { get; set; }
        public RENSATO.SSM.Libraries.DataStructure.DEFOG_MODE m_CamDefogMode { get; set; }
        public ImageProcessor m_ImageProcessor { get; } = new ImageProcessor();
        public uint m_nCamDefogLevel { get; set; }
        public int m_nFirstFrameDecoded { get; set; }
        public System.Drawing.Rectangle m_XScreenDispRect { get; set; }
        public System.Drawing.Rectangle m_XScreenFullRect { get; set; }
        public float MapZoomRatioRatio { get; set; }
        public void MediaControl(RENSATO.SSM.Libraries.DataStructure.MEDIA_CONTROL p0, int p1, RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME p2, int p3, RENSATO.SSM.Libraries.DataStructure.PROFILE_TYPE p4) { }
        public void MediaRecord(bool p0, string p1, string p2, string p3, string p4, string p5, RENSATO.SSM.Libraries.DataStructure.RECORD_FILE_TYPE p6, int p7) { }
        public void Mouse_Click_For_Figure(System.Windows.Forms.MouseEventArgs p0, ref bool p1, ref bool p2) { }
        public void Mouse_Move_For_Figure(object p0, System.Windows.Forms.MouseEventArgs p1) { }
        public bool MouseEventInControlPanel(System.Drawing.Point p0, RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.CONTROL_PANEL_MOUSE_EVENT p1) { return default; }
        public int nBrightness { get; set; }
        public int nContrast { get; set; }
        public int nDispLevel { get; set; }
        public Figure.FIGURE_MODE nFigureMode { get; set; }
        public Figure.FIGURE_SCREEN_TYPE nFigureScreenType { get; set; }
        public USER_CAP nUserCap { get { return Status.m_nUserCap; } set { Status.m_nUserCap = value; } }
        public int nVolume { get; set; }
        public DeleOnGetIVRuleInfo OnGetIVRuleInfo { get; set; }
        public DeleOnNotifyProgress OnNotifyProgress { get; set; }
        public DeleOnNotifySelectedTileStatus OnNotifySelectedTileStatus { get; set; }
        public DeleOnNotifyVerifyComplete OnNotifyVerifyComplete { get; set; }
        public DeleOnTalkMediaData OnTalkMediaData { get; set; }
        public System.Drawing.Rectangle PipRect { get; set; }
        public string PosName { get; set; }
        public void ResetDxDevice(DxLibD3D11.DxDevice p0, DxLibD3D11.DxShaderManager p1, DxLibD3D11.DxCamera p2, DxLibD3D11.DxSprite p3, DxLibD3D11.DxLine p4, DxLibD3D11.DxTexture[] p5, DxLibD3D11.DxAnmatedTexture p6) { }
        public void ResetFigure() { figures.Clear(); }
        public void RestoreDxSound(DxLibD3D11Sound.DxSoundDevice p0) { }
        public RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Figure.FIGURE_EVENT_TYPE SelectedFigureEvent { get; set; }
        public RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME SelectedFigureTimeEnd { get; set; }
        public RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME SelectedFigureTimeStart { get; set; }
        public RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Figure.FIGURE_TYPE SelectedFigureType { get; set; }
        public void Set3DPointInMap(float x, float y, float z) { vecTile3DPos = new DxVector3(x, y, z); }
        public void SetAreaZoomRect(int p0, int p1, int p2, int p3, bool p4) { }
        public void SetAutoHighlight(int p0, int p1) { }
        public void SetCameraCapability(RENSATO.SSM.Libraries.DataStructure.ENTITY_CAPABILITY p0, RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PTZ_CAP_TYPE p1) { }
        public void SetCameraInfo(uint p0, uint p1, string p2, string p3, string p4, System.Guid p5, System.Guid p6, RENSATO.SSM.Libraries.DataStructure.ENTITY_STATUS p7, RENSATO.SSM.Libraries.DataStructure.ENTITY_CAPABILITY p8, RENSATO.SSM.Libraries.DataStructure.Channels.CHANNEL_SUB_TYPE p9, RENSATO.SSM.Libraries.DataStructure.PTZ_INSTALL_TYPE p10, uint p11, bool p12, bool p13) { }
        public void SetCommonResource(System.Drawing.Brush[] p0) { }
        public void SetDigitalSignitureInfo(string p0, string p1) { }
        public void SetDigitalZoom(bool p0, bool p1, ref float p2) { }
        public void SetDigitalZoomCenter(float p0, float p1) { }
        public void SetFigureEvent(RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Figure.FIGURE_EVENT_TYPE p0) { }
        public void SetFigureList(List<Figure> list) { figures = new List<Figure>(list ?? new List<Figure>()); }
        public void SetFigureTime(RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME p0, RENSATO.SSM.Libraries.DataStructure.SYSTEM_TIME p1) { }
        public void SetFullScreen(bool p0, bool p1) { }
        public void SetHeatmap(int p0, int p1, System.Drawing.Color[,] p2) { }
        public void SetHighlight(DRAG_HIGHLIGHT_STATUS status) { highlight = status; }
        public void SetHwDeocderStatus(bool p0, bool p1) { }
        public void SetIVRuleInfo(RENSATO.SSM.Libraries.DataStructure.Control.IVRuleInfo p0) { }
        public void SetLiveEntityInfo(RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE p0, RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE p1) { }
        public void SetMotionGrid(int p0, int p1, byte[,] p2) { }
        public void SetOSD_Size(int p0, int p1) { }
        public void SetPIPRectLocation(int p0, int p1) { }
        public void SetPlaybackEntityInfo(RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PLAYBACK_CAP p0, RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PLAYBACK_SPEED_CAP p1, RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PLAYBACK_SPEED_CAP p2) { }
        public void SetPlaybackProfile(RENSATO.SSM.Libraries.DataStructure.TRANSCODER_PROFILE_TYPE p0) { }
        public void SetProfileInfo(int p0, int p1, int p2, int p3, int p4, int p5, bool p6, bool p7, RENSATO.SSM.Libraries.DataStructure.ENTITY_CAPABILITY p8, RENSATO.SSM.Libraries.DataStructure.CAMERA_VIEW_MODE p9, uint p10) { }
        public void SetTalkEntityInfo(RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE p0, int p1, short p2, short p3, int p4) { }
        public void SetUserCap(RENSATO.SSM.Libraries.DataStructure.USER_CAP p0) { }
        public void ShowControlPanel(bool show) { controlPanel = show; }
        public DeleShowMessage ShowMessage { get; set; }
        public DxVector3 vecTile3DPos { get; set; }
        public float X3D { get; set; }
        public float Y3D { get; set; }
        public float Z3D { get; set; }

    }

    /// <summary>Fisheye dewarping of a tile: view mode and the virtual PTZ position, moved by mouse and controller.</summary>
    public class ImageProcessor
    {
        private readonly Dictionary<string, object> plugins = new Dictionary<string, object>();
        private float pan, tilt, zoom = 1;
        private Point dragStart;

        public DEWARP_VIEWMODE_TYPE DewarpViewMode { get; set; }

        public List<DEWARP_VIEWMODE_TYPE> GetDewarpViewModeList()
        {
            return new List<DEWARP_VIEWMODE_TYPE>((DEWARP_VIEWMODE_TYPE[])Enum.GetValues(typeof(DEWARP_VIEWMODE_TYPE)));
        }

        public void SetDewarpPtzPosition(float fPan, float fTilt, float fZoom) { pan = fPan; tilt = fTilt; zoom = fZoom; }
        public void GetDewarpPtzPosition(ref float fPan, ref float fTilt, ref float fZoom) { fPan = pan; fTilt = tilt; fZoom = zoom; }
        public void SetDewarpHomePreset(float fPan, float fTilt, float fZoom) { SetDewarpPtzPosition(fPan, fTilt, fZoom); }

        public void MouseDown(int x, int y) { dragStart = new Point(x, y); }
        public void MouseMove(int x, int y, int offsetX, int offsetY)
        {
            pan += x - offsetX - dragStart.X;
            tilt += y - offsetY - dragStart.Y;
            dragStart = new Point(x - offsetX, y - offsetY);
        }
        public void MouseUp() { }
        public void MousePause() { }
        public void MouseWheel(int speed, int x, int y) { zoom = Math.Max(1, zoom + speed); }

        public void PtzControllerEvent(RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.CONTROLLER_EVENT_TYPE eventType, int dx, int dy, int dzoom)
        {
            if (eventType == RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.CONTROLLER_EVENT_TYPE.STOP_CMD)
                return;
            pan += dx; tilt += dy; zoom = Math.Max(1, zoom + dzoom);
        }

        public void InitializePlugin(string name) { plugins[name] = name; }
        public void ReleasePlugin(string name) { plugins.Remove(name); }
        public object GetPlugIn(string name) { return plugins.TryGetValue(name, out object p) ? p : null; }
    }

    public class Figure
    {
        public enum FIGURE_TYPE { FIGURE_NONE, MASK, FIGURE_CIRCLE, FIGURE_MAX, NONE = FIGURE_NONE, NUMBER = FIGURE_MAX + 1 }
        public enum FIGURE_EVENT_TYPE { FIGURE_EVENT_REC, NONE }
        public enum FIGURE_MODE { NONE, SET_RECT, SET_POLY, SET_LINE, SET_POLY_EX, SET_MASK_RECT, SET_BACKUP_MASK_RECT }
        public enum FIGURE_SCREEN_TYPE { NONE, SMART_SEARCH, VIDEO_SUMMURY }
        public List<Point> m_lstPoints { get; set; } = new List<Point>();
        public FIGURE_TYPE m_nFigureType { get; set; }
        public System.Drawing.Size m_SizeOrg { get; set; }
    }

    public enum REGION_TYPE
    {
        NONE,
        BOTTOM_CONTROL_ARROW,
        DRAGED_TILE_REGION,
        LEFT_CONTROL_ARROW,
        MAP,
        MAP_AREA,
        PIP_FRAME,
        PIP_IMAGE,
        PTZ_DOWN,
        PTZ_LEFT,
        PTZ_RIGHT,
        PTZ_UP,
        REGION_BOTTOM,
        REGION_CENTER,
        REGION_CONTROLPANEL,
        REGION_LEFT,
        REGION_RIGHT,
        REGION_TOP,
        RGN_PTZ_PAN_LF,
        RGN_PTZ_PAN_RG,
        RGN_PTZ_TILT_DN,
        RGN_PTZ_TILT_UP,
        RIGHT_CONTROL_ARROW,
        TOP_CONTROL_ARROW,
        VIDEO,
    }

    public enum DRAG_HIGHLIGHT_STATUS
    {
        NONE,
        DRAG_HIGHLIGHT_LEFT,
        DRAG_HIGHLIGHT_RIGHT,
        HIGHLIGHT_LEFT,
        HIGHLIGHT_RIGHT,
        LEFT,
        RIGHT,
    }
}
