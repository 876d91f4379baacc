// Stand-in for the absent console client's tile library (XTileControl11): the video tile and its
// base, with only the members XScreen calls. A Tile receives media frames, hands them to the
// decoder stand-in and draws the decoded picture into its rectangle through the renderer
// stand-in (Tile.cs). The other members keep what XScreen sets and reads back; overlays are not
// drawn. Compiled into the XScreen assembly (XScreen and the tiles name each other's types).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11;
using DxLibD3D11;
using DxLibD3D11Sound;

namespace RENSATO.SSM.Libraries.MediaProcessings.XTileControl11
{
    public delegate int DeleFire_MediaClose(Tile tile, bool bFake, bool bVMD_notify, bool bNeedReopen);
    public delegate int DeleFire_MediaListen(Tile tile, bool bEnable);
    public delegate int DeleFire_MediaTalk(Tile tile, bool bStart);
    public delegate void DeleFire_RestoreDxSound();
    public delegate void DeleInsertLogRecordStop(BaseTile tile);
    public delegate bool DeleOnDecodedVideoFrame(uint nMediaID, ushort nWidth, ushort nHeight, SYSTEM_TIME tRecTime, byte[] btFrame);
    public delegate int DeleOnGetIVRuleInfo(Tile tile);
    public delegate void DeleOnNotifyProgress(double dProgress);
    public delegate void DeleOnNotifyReceiveMedia(Tile tile);
    public delegate void DeleOnNotifySelectedTileStatus(BaseTile tile, bool bMouseClick);
    public delegate void DeleOnNotifyVerifyComplete(bool bComplete);
    public delegate void DeleOnPlaybackTime(uint nTileID, uint nMediaID, SYSTEM_TIME tRecTime);
    public delegate void DeleOnTalkMediaData(uint nTileID, Guid nCamUID, uint nProfile, Guid nDeviceUID, CODEC_TYPE nCodec, byte[] btFrameData);
    public delegate int DeleRegisterDecodingThread(Tile tile);
    public delegate bool DeleShowMessage(MessageBoxIcon iconType, MessageBoxButtons buttonType, string title, string message, bool isModal, bool isSingletone, string singletoneKey, Control control);
    public delegate int DeleUnregisterDecodingThread(Tile tile);

    public partial class BaseTile : IDisposable
    {
        public bool bAreaZoom { get; set; }
        public bool bDigitalZoom { get; set; }
        public bool bEventMapLink { get; set; }
        public bool bEventMoveMapIcon { get; set; }
        /// <summary>The part of the tile under a screen point: the video area, or none outside the tile.</summary>
        public virtual REGION_TYPE FindRegion(int x, int y) { return TileRect.Contains(x, y) ? REGION_TYPE.VIDEO : REGION_TYPE.NONE; }

        // Reception and decoding statistics (XScreen shows and resets them).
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

        // Event marks on the tile are overlays: not drawn by the stand-in.
        public virtual void OnEvent(EventObj evtObj) { }
        public virtual void ResetEventStatus() { }
        public virtual void ResetMapEventStatus() { }
    }

    public partial class Tile : BaseTile
    {
        private List<Figure> figures = new List<Figure>();
        private DRAG_HIGHLIGHT_STATUS highlight;
        private bool controlPanel;
        private string webPage;
        private float digitalZoomCenterX, digitalZoomCenterY;
        private int motionGridWidth, motionGridHeight;
        private byte[,] motionGrid;

        public REGION_TYPE ArrowStatus { get; set; }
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
        public DeleControlButtonCallback ControlButtonCallback { get; set; }
        public bool EnableFisheye { get; set; }
        public EventTable EvenTable { get; set; }
        public float fDigitalZoomRatio { get; set; }
        public DeleFire_MediaClose Fire_MediaClose { get; set; }
        public DeleFire_MediaListen Fire_MediaListen { get; set; }
        public DeleFire_MediaTalk Fire_MediaTalk { get; set; }
        public DeleFire_RestoreDxSound Fire_RestoreDxSound { get; set; }
        public float fTileSizeRatio { get; set; }
        public DeleInsertLogRecordStop InsertLogRecordStop { get; set; }
        public TilePatternData LayoutPattern { get; set; }
        public bool m_bForcedIFrame { get; set; }
        public bool m_bMergeEvent { get; set; }
        public bool m_bProfileChanging { get; set; }
        public DEFOG_MODE m_CamDefogMode { get; set; }
        public ImageProcessor m_ImageProcessor { get; } = new ImageProcessor();
        public uint m_nCamDefogLevel { get; set; }
        public int m_nFirstFrameDecoded { get; set; }
        public Rectangle m_XScreenDispRect { get; set; }
        public Rectangle m_XScreenFullRect { get; set; }
        public float MapZoomRatioRatio { get; set; }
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
        public Rectangle PipRect { get; set; }
        public string PosName { get; set; }
        public Figure.FIGURE_EVENT_TYPE SelectedFigureEvent { get; set; }
        public SYSTEM_TIME SelectedFigureTimeEnd { get; set; }
        public SYSTEM_TIME SelectedFigureTimeStart { get; set; }
        public Figure.FIGURE_TYPE SelectedFigureType { get; set; }
        public DeleShowMessage ShowMessage { get; set; }
        public DxVector3 vecTile3DPos { get; set; }
        public float X3D { get; set; }
        public float Y3D { get; set; }
        public float Z3D { get; set; }

        // Values XScreen sets and reads back.
        /// <summary>Without animation XScreen sets full screen through this call and reads bFullScreen back.</summary>
        public void SetFullScreen(bool bFullScreen, bool bAnimate) { this.bFullScreen = bFullScreen; }
        public void SetUserCap(USER_CAP userCap) { nUserCap = userCap; }
        public void SetFigureEvent(Figure.FIGURE_EVENT_TYPE figureEvent) { SelectedFigureEvent = figureEvent; }
        public void SetFigureTime(SYSTEM_TIME timeStart, SYSTEM_TIME timeEnd) { SelectedFigureTimeStart = timeStart; SelectedFigureTimeEnd = timeEnd; }
        public void SetFigureList(List<Figure> list) { figures = new List<Figure>(list ?? new List<Figure>()); }
        public List<Figure> GetFigures() { return new List<Figure>(figures); }
        public void ResetFigure() { figures.Clear(); }
        public void SetHighlight(DRAG_HIGHLIGHT_STATUS status) { highlight = status; }
        public DRAG_HIGHLIGHT_STATUS GetHighlight() { return highlight; }
        public void ShowControlPanel(bool show) { controlPanel = show; }
        public bool IsShowControlPanel() { return controlPanel; }
        public void LoadWebPage(string url) { webPage = url; }
        public bool IsOpenedWebPage() { return webPage != null; }
        /// <summary>The digital-zoom centre as fractions of the picture (0.5, 0.5 is the middle).</summary>
        public void SetDigitalZoomCenter(float fx, float fy) { digitalZoomCenterX = fx; digitalZoomCenterY = fy; }
        public void GetDigitalZoomCenter(ref float centerX, ref float centerY) { centerX = digitalZoomCenterX; centerY = digitalZoomCenterY; }
        /// <summary>The motion-detection grid, nWidth columns by nHeight rows; a width of 0 means none was set.</summary>
        public void SetMotionGrid(int nWidth, int nHeight, byte[,] motion) { motionGridWidth = nWidth; motionGridHeight = nHeight; motionGrid = motion; }
        public void GetMotionGrid(ref int nWidth, ref int nHeight, ref byte[,] motion)
        {
            nWidth = motionGridWidth;
            nHeight = motionGridHeight;
            if (motionGrid != null)
                motion = motionGrid;
        }
        /// <summary>A screen point as a point in the tile.</summary>
        public Point Get_AutoLockPoint(int x, int y) { return new Point(x - TileRect.X, y - TileRect.Y); }
        public void Set3DPointInMap(float x, float y, float z) { vecTile3DPos = new DxVector3(x, y, z); }

        // The stand-in makes the tile's texture when a decoded frame is rendered (Tile.cs) and
        // counts no render drops.
        public void CheckRenderDrop() { }
        public void CheckTexture() { }

        // Overlays (OSD text and icons, figures, PTZ and control panel, picture-in-picture, area and
        // digital zoom, heat map, motion grid, IV rules) are not drawn by the stand-in; the information
        // for them is not kept.
        public void ClearHeatmap() { }
        public bool DelOveredFigure() { return false; }
        public void DelSelectedFigure() { }
        public void Mouse_Click_For_Figure(MouseEventArgs e, ref bool bShowFigurePopup, ref bool bShowFigureMenu) { }
        public void Mouse_Move_For_Figure(object sender, MouseEventArgs e) { }
        public bool MouseEventInControlPanel(Point mousePoint, CONTROL_PANEL_MOUSE_EVENT mouseEvent) { return false; }
        public void SetAreaZoomRect(int x, int y, int width, int height, bool bActive) { }
        public void SetAutoHighlight(int x, int y) { }
        public void SetCameraCapability(ENTITY_CAPABILITY cap, PTZ_CAP_TYPE ptzCap) { }
        public void SetCameraInfo(uint nProfile1, uint nProfile2, string strCamName, string strCamName2, string strPeerAddress, Guid camUID, Guid deviceUID,
            ENTITY_STATUS status, ENTITY_CAPABILITY cap, CHANNEL_SUB_TYPE channelSubType, DataStructure.PTZ_INSTALL_TYPE nInstType, uint nLensType, bool bDisable, bool bCovertModeEnable) { }
        public void SetCommonResource(Brush[] lstBrush) { }
        public void SetDigitalZoom(bool bActive, bool bRealSize, ref float fRatio) { }
        public void SetHeatmap(int col, int row, Color[,] colorArray) { }
        public void SetIVRuleInfo(IVRuleInfo ivRule) { }
        public void SetLiveEntityInfo(CODEC_TYPE nVideoCodecCap, CODEC_TYPE nAudioCodecCap) { }
        public void SetOSD_Size(int fontSize, int iconSize) { }
        public void SetPIPRectLocation(int x, int y) { }
        public void SetPlaybackEntityInfo(PLAYBACK_CAP nPlayCap, PLAYBACK_SPEED_CAP nSpeedCap, PLAYBACK_SPEED_CAP nSlowSpeedCap) { }
        public void SetProfileInfo(int nCropX, int nCropY, int nCropWidth, int nCropHeight, int nSensorResWidth, int nSensorResHeight, bool bTruncate, bool bCrop,
            ENTITY_CAPABILITY capability, CAMERA_VIEW_MODE nCameraViewMode, uint nFisheyeViewModeIndex) { }

        // Playback control, local recording, talk and sound go through the manager and the sound
        // device in the client; the stand-in plays, records and sends nothing.
        public void MediaControl(MEDIA_CONTROL nControl, int nSpeed, SYSTEM_TIME tStart, int nTrackID, PROFILE_TYPE profileType) { }
        public void MediaRecord(bool bRecord, string strFilePath, string strFileName, string strDevName, string strCamName, string strPassword,
            RECORD_FILE_TYPE nRecType, int nDuration) { }
        public void SetDigitalSignitureInfo(string strPassword, string strCertPath) { }
        public void SetHwDeocderStatus(bool bRestore, bool qsvSupport) { }
        public void SetPlaybackProfile(TRANSCODER_PROFILE_TYPE playbackProfile) { }
        public void SetTalkEntityInfo(CODEC_TYPE nCodec, int nSampleRate, short nBitsPerSample, short nChannel, int nFrameSize) { }
        public void RestoreDxSound(DxSoundDevice dsDevice) { }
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

        public void PtzControllerEvent(CONTROLLER_EVENT_TYPE eventType, int dx, int dy, int dzoom)
        {
            if (eventType == CONTROLLER_EVENT_TYPE.STOP_CMD)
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
        public Size m_SizeOrg { get; set; }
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
