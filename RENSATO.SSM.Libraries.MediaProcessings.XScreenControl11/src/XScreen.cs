/*
 * Hosts a tiled video screen control on a shared Direct3D 11 device. The constructor waits for the
 * cached device, then builds the tile layout, a decoding pool and two time synchronizers, and
 * wires the default callbacks. Commands from other UI controls arrive through
 * UICommandRequestReceive. It reads each command's untyped object list by position and routes it
 * to media open, close or control, tile selection, layout change, synchronized playback or frame
 * play, and query commands answer through UICommandResponse. OnCreateControl sizes the tiles once
 * the control has a real size, OnResize only records a resize, and closing the parent form clears
 * the render flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using DxLibD3D11;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.TimeSynchronizeLibrary;

using LogLib;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        private bool released;
        uint m_nScreenID;

        /// <summary>
        /// Created with the instance and passed to TileCenter in the constructor, so both share one
        /// parameter object; OnCreateControl later reads ScreenMode from it.
        /// </summary>
        XParams m_Params = new XParams();
        TileCenter m_TileCenter;
        DataCenter m_DataCenter;
        DXGraphics m_DxGraphics;
        DecodingPool m_DecodingPool;
        DataStructure.IManager.DeleRequest RequestEx = null;

        /// <summary>
        /// Starts true; ParentForm_FormClosing sets it to false only when the owning form's close
        /// is not cancelled.
        /// </summary>
        bool m_bRenderThread = true;
        System.Threading.Thread m_hRenderThread;
        TilePatternData m_nInitLayoutPattern;

        // control 처리여부
        bool m_bSelected = false;
        bool m_bDrawSelectLine = true;
        bool m_bEnablePTZ = true;

        bool m_LeftMouseBtnDowned = false;
        bool m_LeftMouseBtnDownedOnMapTile = false;
        bool m_bRenderMiniMap = false;

        int m_nMaxTileCount;

        Cursor m_curZoomIn, m_curOld;
        bool m_bNowProfileChanging = false;


        /// <summary>
        /// Brushes are picked by position, so the order matters. Indexes 0 to 11 are the timeline
        /// kinds named in the comments, and the named colour brushes start at index 12, giving 37
        /// brushes in all. Inserting or removing an entry shifts every later index.
        /// </summary>
        System.Drawing.Brush[] m_lstBrush = {
            //timeline brush
            new SolidBrush(Color.FromArgb(255, 255, 255, 255)), // Playback , 
            new SolidBrush(Color.FromArgb(255, 240, 127, 39)),  // Global Event , 
            new SolidBrush(Color.FromArgb(255, 255, 255, 255)), // None ,
            new SolidBrush(Color.FromArgb(255, 30, 110, 215)),  // Meta Event ,
            new SolidBrush(Color.FromArgb(255, 0, 174, 237)),  // Line Event ,
            new SolidBrush(Color.FromArgb(255, 211, 50, 23)),  // Alarm Input
            new SolidBrush(Color.FromArgb(255, 241, 217, 19)),  // Motion Event
            new SolidBrush(Color.FromArgb(255, 105, 113, 108)),  // Vid Loss Event
            new SolidBrush(Color.FromArgb(255, 118, 45, 144)),  // Tamper Event
            new SolidBrush(Color.FromArgb(255, 189,186,130)),  // Bookmark 
            new SolidBrush(Color.FromArgb(255, 113, 188, 80)),  // Record ,
            new SolidBrush(Color.FromArgb(255, 255, 255, 255)), // AlarmList

            //xls brush
            new SolidBrush(Color.FromArgb(255,255,0,0)), //	Red

            new SolidBrush(Color.FromArgb(255,0,128,0)), //	Green

            new SolidBrush(Color.FromArgb(255,0,0,255)), //	Blue

            new SolidBrush(Color.FromArgb(255,255,255,0)), //	Yellow

            new SolidBrush(Color.FromArgb(255,255,0,255)), //	Fuchsia

            new SolidBrush(Color.FromArgb(255,128,128,128)), //	Gray

            new SolidBrush(Color.FromArgb(255,128,0,0)), //	Maroon

            new SolidBrush(Color.FromArgb(255,128,128,0)), //	Olive

            new SolidBrush(Color.FromArgb(255,0,100,0)), //	GraDarkGreen

            new SolidBrush(Color.FromArgb(255,128,0,128)), //	Purple

            new SolidBrush(Color.FromArgb(255,139,69,19)), //	SaddleBrown

            new SolidBrush(Color.FromArgb(255,25,25,112)), //	MidnightBlue

            new SolidBrush(Color.FromArgb(255,219,112,147)), //	PaleVioletRed

            new SolidBrush(Color.FromArgb(255,210,180,140)), //	Tan

            new SolidBrush(Color.FromArgb(255,189,183,107)), //	DarkKhaki

            new SolidBrush(Color.FromArgb(255,72,61,139)), //	DarkSlateBlue

            new SolidBrush(Color.FromArgb(255,255,140,0)), //	DarkOrange

            new SolidBrush(Color.FromArgb(255,238,130,238)), //	Violet

            new SolidBrush(Color.FromArgb(255,255,105,180)), //	HotPink

            new SolidBrush(Color.FromArgb(255,144,238,144)), //	LightGreen

            new SolidBrush(Color.FromArgb(255,0,250,154)), //	MediumSpringGreen

            new SolidBrush(Color.FromArgb(255,64,224,208)), //	Turquoise

            new SolidBrush(Color.FromArgb(255,0,191,255)), //	DeepSkyBlue

            new SolidBrush(Color.FromArgb(255,255,228,181)), //	Moccasin

            new SolidBrush(Color.FromArgb(255,255,222,173)), //	NavajoWhite

        };

        const int WHEEL_ZOOM_GAP = 500;

        private System.Threading.Timer m_timerWheelZoom;
        private bool m_bWheelZoommingNow;
        private PTZ_ACTION m_nWheelAction;
        private Tile WheelTile;

        /// <summary>
        /// The constructor builds two synchronizers with opposite boolean arguments. The FRAME_PLAY
        /// commands start and end time-sync mode only on m_FramePlayer.
        /// </summary>
        private TimeSynchronizeLibrary.TimeSynchronizer m_TimeSynchronizer;
        private TimeSynchronizeLibrary.TimeSynchronizer m_FramePlayer;
        private SYSTEM_TIME m_timeRecordStart;
        private bool m_bAutoRecord = false;

        private int m_nMapTileSize;

        private bool m_bSequence = false;

        private bool m_bSupportControlPanel = true;

        private bool m_bSupportInsertTileAction = true;

        private bool m_bSupportDragEffect = true;
        private bool m_bEventSingleScreenAllCamera = false;
        private FIGURE_MODE m_nFigureMode = FIGURE_MODE.NONE;
        private Guid m_nLayoutUID;
        private bool m_bParentFormClosing = false;
        private bool m_bShowSearchModeMenu = false;

        /// <summary>
        /// 일정 값 이상 마우스가 움직였을 때, 마우스가 눌렸던 지점의 Timage 또는 Ptz area를 구분짓기 위함.
        /// </summary>
        private REGION_TYPE m_MouseLDownRegion;
        /// <summary>
        /// mouseDown Point
        /// </summary>
        private Point m_ptMouseLDown;
        /// <summary>
        /// 마우스 다운된 tile의 rect
        /// </summary>
        private Rectangle m_rcMouseLDownTileRect;
        /// <summary>
        /// m_ptMouseLDown 에서의 Timage 위치
        /// </summary>
        private DxVector2 m_ptTImageCenter;
        /// <summary>
        /// MouseDown 발생 Grid
        /// </summary>
        private int m_nDownGridX, m_nDownGridY;
        /// <summary>
        /// 마우스 드래그로 인해 이동된 grid 수
        /// </summary>
        private int m_nMovedGridX, m_nMovedGridY;

        private string m_strUserID;
        private string m_strPassword;

        private bool m_isOnResized;
        private bool m_bEventLineBlink;

        private System.ComponentModel.IContainer components;
        private bool disposed;

        private ContextMenuStrip m_TileMenu;
        private ToolStripMenuItem m_Menu_Properties;
        private ToolStripMenuItem m_Menu_Speaker;
        private ToolStripMenuItem m_Menu_Mic;
        private ToolStripMenuItem m_Menu_Flip;
        private ToolStripMenuItem m_Menu_OSD;
        private ToolStripMenuItem m_Menu_AspectRatio;
        private ToolStripMenuItem m_Menu_MediaClose;
        private ToolStripMenuItem m_Menu_LivePlayback;
        private ToolStripMenuItem m_Menu_SynchronizedPlayback;
        private ToolStripMenuItem m_Menu_Capture;
        private ToolStripMenuItem m_Menu_Print;
        private ToolStripMenuItem m_Menu_Record;
        private ToolStripMenuItem m_Menu_DeviceRecord;
        private ToolStripSeparator m_Menu_Separator1;
        private ToolStripSeparator m_Menu_Separator2;
        private ToolStripMenuItem m_Menu_TileSize;
        private ToolStripMenuItem m_Menu_1X;
        private ToolStripMenuItem m_Menu_2X;
        private ToolStripMenuItem m_Menu_3X;
        private ToolStripMenuItem m_Menu_RealSize;
        private ToolStripMenuItem m_Menu_DeviceAlarmReset;
        private ToolStripMenuItem m_Menu_Video_Profile;
        private ToolStripMenuItem m_Menu_Video_Profile1;
        private ToolStripMenuItem m_Menu_Video_Profile2;
        private ToolStripMenuItem m_Menu_Video_Profile3;
        private ToolStripMenuItem m_Menu_Video_Profile4;
        private ToolStripMenuItem m_Menu_Video_Profile5;
        private ToolStripMenuItem m_Menu_Video_Profile6;
        private ToolStripMenuItem m_Menu_Video_Profile7;
        private ToolStripMenuItem m_Menu_Video_Profile8;
        private ToolStripMenuItem m_Menu_Video_Profile9;
        private ToolStripMenuItem m_Menu_Video_Profile10;
        private ToolStripMenuItem m_Menu_Video_Profile_Auto;
        private ToolStripMenuItem m_Menu_ExtAux;
        private ToolStripMenuItem m_Menu_Aux1;
        private ToolStripMenuItem m_Menu_Aux2;
        private ToolStripMenuItem m_Menu_Aux3;
        private ToolStripMenuItem m_Menu_Aux4;
        private ToolStripMenuItem m_Menu_Aux5;
        private ToolStripMenuItem m_Menu_Aux6;
        private ToolStripMenuItem m_Menu_Heater;
        private ToolStripMenuItem m_Menu_Fisheye;
        private ToolStripMenuItem m_Menu_Fisheye_360;
        private ToolStripMenuItem m_Menu_Fisheye_Panorama;
        private ToolStripMenuItem m_Menu_Fisheye_Quad;
        private ToolStripMenuItem m_Menu_Fisheye_SR;
        private ToolStripMenuItem m_Menu_Fisheye_360_3R;
        private ToolStripMenuItem m_Menu_Fisheye_SP_2R;
        private ToolStripMenuItem m_Menu_Fisheye_360_8R;
        private ToolStripMenuItem m_Menu_Fisheye_DoublePanorama;
        private ToolStripMenuItem m_Menu_Fisheye_Dewarp;
        private ToolStripMenuItem m_Menu_ImageFilter;
        private List<ToolStripMenuItem> m_Menu_ImageFilterList;
        private ToolStripMenuItem m_Menu_URL;
        private ToolStripMenuItem m_Menu_CamDefog;
        private ToolStripMenuItem m_Menu_CamDefogOff;
        private ToolStripMenuItem m_Menu_CamDefogAuto;
        private ToolStripMenuItem m_Menu_CamDefogManual_1;
        private ToolStripMenuItem m_Menu_CamDefogManual_2;
        private ToolStripMenuItem m_Menu_CamDefogManual_3;
        private ToolStripMenuItem m_Menu_CamDefogManual_4;
        private ToolStripMenuItem m_Menu_CamDefogManual_5;
        private ToolStripMenuItem m_Menu_CamDefogManual_6;
        private ToolStripMenuItem m_Menu_CamDefogManual_7;
        private ToolStripMenuItem m_Menu_CamDefogManual_8;
        private ToolStripMenuItem m_Menu_CamDefogManual_9;
        private ToolStripMenuItem m_Menu_CamDefogManual_10;
        private ToolStripMenuItem m_Menu_Play_Profile;
        private ToolStripMenuItem m_Menu_Play_Profile_None;
        private ToolStripMenuItem m_Menu_Play_Profile_High;
        private ToolStripMenuItem m_Menu_Play_Profile_Medium;
        private ToolStripMenuItem m_Menu_Play_Profile_Low;
        private ContextMenuStrip m_FigureMenu;
        private ToolStripMenuItem m_Menu_FigureEvent;
        private ToolStripMenuItem m_Menu_FigureTime;
        private ToolStripMenuItem m_Menu_FigureDelete;

        public OnResponseDelegate DeleOnResponse;
        public ShowMessageCallback ShowMessage;
        public ChangeListDelegate DeleChangeList;
        public GetUserCapDelegate DeleGetUserCap;
        public DeleResScreenCapture deleResScreenCapture;
        public ChangeIconNameDelegate DeleChangeIconName;
        public GetGpsDataDelegate DeleGetGpsData;
        public DeleNotifyPTZArea NotifyPTZArea;
        public DeleNotifyPTZAreaSetPosition NotifyPTZAreaSetPos;
        public Del_NotifyReceiveMedia del_OnNotifyReceiveMedia;
        public OnPasswordPopup DeleOnPasswordPopup;
        public OnChangePlaybackProfile DeleOnChangePlaybackProfile;
        public ShowFigureEventPopup DeleShowFigureEventPopup;
        public ShowMaskTimePopup DeleShowMaskTimePopup;
        public GetPanoramaLayoutCamUID Dele_GetPanoramaLayoutCamUID;
        public DeleNotifyProgress OnNotifyProgress;
        public NotifyLoadLayout Dele_NotifyLoadLayout;

        private DeleControlButtonCallback Controlbutton_Callback;

        /// <summary>
        /// State for synchronized playback; the per-camera dictionaries and the paused list are
        /// keyed by Guid. The RESTORE command resets m_nSyncSkipCount to zero before restarting the
        /// timer, and EXIT only clears m_bDoSyncronization without touching the timer.
        /// </summary>
        private System.Timers.Timer m_timerSyncPlayback;
        private Dictionary<Guid, SYSTEM_TIME> m_LastSyncTime;
        private Dictionary<Guid, int> m_NoMediaCount;
        private List<Guid> m_SyncPausedServerUuid;
        private SYSTEM_TIME m_CurrentSyncTime;
        private int m_nCurrentSyncSpeed;
        private object m_CurrentSyncTimeLock = new object();
        private bool m_bDoSyncronization;
        private int m_nSyncSkipCount;
        private const int MAX_NO_MEDIA_COUNT = 6;
        private const int MAX_SYNC_SKIP_COUNT = 6;
        private const int SYNC_TIMER_PERIOD = 500;

        [DllImport("user32.dll", EntryPoint = "LoadCursorFromFile")]
        public static extern IntPtr LoadCursorFromFile(string fileName);

        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
        public static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Resolved from the decoder DLL on first call with the C calling convention; if the DLL
        /// cannot be loaded at that point, the runtime throws DllNotFoundException from the call
        /// site.
        /// </summary>
        [DllImport("RENSATO.SSM.Libraries.MediaProcessings.DecoderLibrary.dll", EntryPoint = "DEC_GetCurrentIQSDecoderCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DEC_GetCurrentIQSDecoderCount();

        /// <summary>
        /// Passing null leaves m_DataCenter null, so DeleGetUserCap also starts out null for
        /// screens built this way.
        /// </summary>
        public XScreen()
            : this(null)
        {
        }

        public XScreen(DataCenter mediaCenter)
        {
            LogManager.WriteLog(TraceLevel.Info, DateTime.Now.ToString("HH-mm-ss-ffffff") + ", " + "XScreen started");

            strLogName = "LG_XScrn";

            string strMessage = DateTime.Now.ToString("HH-mm-ss-ffffff") + ", " + "Direct3D 11 Init Start";
            LogManager.WriteLog(TraceLevel.Info, strMessage);
            // Without a device the constructor stops here. m_TileCenter, the decoding pool, both
            // synchronizers and the default delegates stay unset, which is why OnCreateControl and
            // OnResize check m_TileCenter for null.
            if (CachedDXDevice.GetInstance().Device == null)
            {
                return;
            }
            strMessage = DateTime.Now.ToString("HH-mm-ss-ffffff") + ", " + "Direct3D 11 Init End";
            LogManager.WriteLog(TraceLevel.Info, strMessage);
            LogManager.WriteLog(TraceLevel.Info, ToString() + " is drawed (Load XScreen)");

            // The zoom cursor is optional: if the .cur file is absent from the startup folder,
            // m_curZoomIn stays null and any code that shows it must handle null.
            string zoomCursorFile = System.IO.Path.Combine(Application.StartupPath, "handIcons.cur");
            m_curZoomIn = System.IO.File.Exists(zoomCursorFile) ? new Cursor(zoomCursorFile) : null;

            // Width and Height at this point are the control's construction-time size.
            // OnCreateControl replaces them with the real size through SetScreenSize.
            m_TileCenter = new TileCenter(m_Params);
            m_TileCenter.ScreenWidth = base.Width;
            m_TileCenter.ScreenHeight = base.Height;

            BaseClass.ADD_LOG(String.Format(CachedDXDevice.GetInstance().DeviceResource.IsBusy ? "Device is busy" : "Device is not busy"));
            // Busy-waits in 50-unit Thread.Sleep steps with no timeout, so the constructor blocks
            // on its calling thread for as long as the shared device resource reports busy. The
            // DecodingPool below is created only after the device is free.
            while (CachedDXDevice.GetInstance().Device == null || CachedDXDevice.GetInstance().DeviceResource.IsBusy)
            {
                BaseClass.ADD_LOG(String.Format(CachedDXDevice.GetInstance().DeviceResource.IsBusy ? "Device is busy" : "Device is not busy"));
                Thread.Sleep(50);
            }
            BaseClass.ADD_LOG(String.Format(CachedDXDevice.GetInstance().DeviceResource.IsBusy ? "Device is busy" : "Device is not busy"));

            //필요한 Device 를 얻은다음 DecodingPool 생성
            m_DecodingPool = new DecodingPool(m_TileCenter.nTileCnt);


            // These limits apply to the whole process's thread pool, not just this screen. Both
            // are twice the tile count: with 16 tiles, the worker and completion-port threads are
            // each pinned to 32.
            System.Threading.ThreadPool.SetMinThreads(m_TileCenter.nTileCnt * 2, m_TileCenter.nTileCnt * 2);
            System.Threading.ThreadPool.SetMaxThreads(m_TileCenter.nTileCnt * 2, m_TileCenter.nTileCnt * 2);

            m_TimeSynchronizer = new TimeSynchronizeLibrary.TimeSynchronizer(true);
            m_TimeSynchronizer.onStateNotification = null;

            m_FramePlayer = new TimeSynchronizeLibrary.TimeSynchronizer(false);
            m_FramePlayer.onStateNotification = null;

            // Assigned after the device wait, and read on the next lines to choose the permission
            // callback.
            m_DataCenter = mediaCenter;

            // Defaults are assigned here, but these are public fields, so a host may replace any
            // of them after construction.
            DeleChangeList = ChangeConfigurationList;
            // The default answer comes from the data center; GetUserCap itself asks DeleGetUserCap.
            DeleGetUserCap = m_DataCenter != null ? m_DataCenter.FindParentUserPermission : (GetUserCapDelegate)null;
            deleResScreenCapture = ScreenShotProcess;
            SetSupportPopupMenu(true);
        }

        /// <summary>
        /// Clears the auto-track key flag when focus leaves, so a key press seen earlier is not
        /// treated as still held once focus returns.
        /// </summary>
        private void XScreen_LostFocus(object sender, EventArgs e)
        {
            bAutoTrackKeyPressed = false;
        }

        /// <summary>
        /// The finalizer swallows every exception from Release, because an exception escaping a
        /// finalizer would end the process.
        /// </summary>
        ~XScreen()
        {
            try
            {
                Release();
            }
            catch { }
        }

        /// <summary>
        /// Each command carries a List&lt;object&gt; whose entries are read by fixed position and
        /// cast directly, so a sender must put the right types in the right slots. A wrong type
        /// throws InvalidCastException from here. The base class sees the command before this
        /// switch, and command types not listed fall through with no action.
        /// </summary>
        public override void UICommandRequestReceive(UIControlType sourceControlType, UICommand command)
        {
            base.UICommandRequestReceive(sourceControlType, command);

            switch (command.RequestType)
            {
                case UICommandType.MEDIA_OPEN:
                    // Only entries whose exact runtime type is MediaReq are treated as requests;
                    // subclasses are skipped. The three option flags are plain list entries
                    // matched by their ToString text, so their presence alone turns them on.
                    if (((List<object>)command.ObjectList).Count > 0)
                    {
                        var mediaRequests = ((List<object>)command.ObjectList)
                                    .Where(e => e.GetType() == typeof(MediaReq))
                                    .Select(e => (MediaReq)e)
                                    .ToList();

                        var isNoData = ((List<object>)command.ObjectList).Exists(x => x.ToString() == "isNoData");
                        var isNoRight = ((List<object>)command.ObjectList).Exists(x => x.ToString() == "isNoRight");
                        var isReOpen = ((List<object>)command.ObjectList).Exists(x => x.ToString() == "isReOpen");

                        if (mediaRequests.Count > 0)
                        {
                            // A first request with tile ID 0 sends the whole batch to the
                            // empty-tile path, whatever IDs the later requests carry.
                            if (mediaRequests[0].m_nTileID == 0)
                            {
                                MediaOpen_FromEmptyTile(ref mediaRequests, false, false, isNoData, isNoRight);
                            }
                            else
                            {
                                // Counts requests aimed at tile 0 or at the first request's tile.
                                // For IDs [3, 0] or [3, 3] the count is 2, so the batch opens
                                // together starting at tile 3. For [3, 5] the count is 1, so each
                                // request below opens alone at its own tile.
                                if (mediaRequests.FindAll(medReq => medReq.m_nTileID == 0 || medReq.m_nTileID == mediaRequests[0].m_nTileID).Count > 1)
                                {
                                    MediaOpen_FromTileID(mediaRequests[0].m_nTileID, ref mediaRequests, false, isNoData, isNoRight, isReOpen);
                                }
                                else
                                {
                                    foreach (MediaReq media in mediaRequests)
                                    {
                                        List<MediaReq> item = new List<MediaReq>
                                        {
                                            media
                                        };
                                        MediaOpen_FromTileID(media.m_nTileID, ref item, false, isNoData, isNoRight, isReOpen);
                                    }
                                }
                            }                            
                        }
                    }
                    break;
                case UICommandType.MEDIA_CLOSE:
                    // Slot 0 must hold a List<Guid> of cameras to close, and slot 1 a bool passed
                    // to every close. If slot 0 is some other type, nothing is closed and slot 1
                    // is not read.
                    if ((((List<object>)command.ObjectList)[0] as List<Guid>) != null)
                        foreach (var camUID in (((List<object>)command.ObjectList)[0] as List<Guid>))
                            MediaClose_WithCamUID(camUID, (bool)(((List<object>)command.ObjectList)[1]));
                    break;
                case UICommandType.MEDIA_CONTROL:
                    var mediaCtrl = ((List<object>)command.ObjectList)[0] as MediaCtrl;
                    // Routing rule: a media ID of 0 with an empty Uuid acts on the selected tile;
                    // a media ID of 0 with a camera Uuid acts on that camera's tile; any other
                    // media ID goes to MediaControl.
                    if (mediaCtrl.m_nMediaID == 0)
                    {
                        if (mediaCtrl.Uuid == Guid.Empty)
                            MediaControl_SelectedTile(mediaCtrl);
                        else
                            MediaControlWithCamUID(mediaCtrl, null, true, false);
                    }
                    else
                        MediaControl(mediaCtrl, null, true);
                    break;
                case UICommandType.GET_MEDIA_STATUS:
                    // The reply reuses the request list: the tile's recording time, or a default
                    // SYSTEM_TIME when no tile shows that camera, is appended after the camera
                    // Guid in slot 0.
                    var tile = m_TileCenter.GetTileWithCamUID((Guid)((List<object>)command.ObjectList)[0]);
                    if (tile != null)
                        ((List<object>)command.ObjectList).Add(tile.tRecTime);
                    else
                        ((List<object>)command.ObjectList).Add(new SYSTEM_TIME());
                    UICommandResponse(sourceControlType, command);
                    break;
                case UICommandType.REQUEST_SELECT_TILE:
                    SelectTileWithTileID((uint)(((List<object>)command.ObjectList)[0]));
                    break;
                case UICommandType.CHANGE_LAYOUT:
                    SetLayout(((List<object>)command.ObjectList)[0] as Layout);
                    break;
                case UICommandType.SYNCHRONIZEDPLAYBACK_GET_STATUSLIST:
                    // Replaces the request list with one status per tile, in TileList order,
                    // before replying.
                    command.ObjectList = m_TileCenter.TileList.Select(e => (object)e.Status).ToList();
                    UICommandResponse(sourceControlType, command);
                    break;
                case UICommandType.SYNCHRONIZEDPLAYBACK_END:
                    // Only Guid entries are kept; any other entries in the list are ignored.
                    RemoveCamerasFromSynchronizedPlayback(((List<object>)command.ObjectList)
                                                              .Where(e => e.GetType() == typeof(Guid))
                                                              .Select(e => (Guid)e).ToList(), false);
                    break;
                case UICommandType.SYNCHRONIZEDPLAYBACK_GET_PROPERTIES:
                    // The reply list is fixed as [current time, current speed], and receivers read
                    // it by position.
                    command.ObjectList = new List<object> { GetSynchronizedPlaybackTime(), GetSynchronizedPlaybackSpeed() };
                    UICommandResponse(sourceControlType, command);
                    break;
                case UICommandType.SYNCHRONIZEDPLAYBACK_SEEK:
                    var time = (SYSTEM_TIME)((List<object>)command.ObjectList)[0];
                    SynchronizePlaybackSeek(time);
                    break;
                case UICommandType.SYNCHRONIZEDPLAYBACK_PLAY:
                    var isPlay = (bool)((List<object>)command.ObjectList)[0];
                    var speed = (int)((List<object>)command.ObjectList)[1];
                    // Play always resumes from the stored m_CurrentSyncTime; the command itself
                    // carries only slot 0 as play or pause and slot 1 as speed.
                    SynchronizePlaybackPlay(isPlay, speed, m_CurrentSyncTime);
                    break;
                case UICommandType.SYNCHRONIZEDPLAYBACK_STEP:
                    var isFF = (bool)((List<object>)command.ObjectList)[0];
                    SynchronizePlaybackStep(isFF);
                    break;
                case UICommandType.SYNCHRONIZEDPLAYBACK_RESTORE:
                    m_nSyncSkipCount = 0;
                    StartSyncPlaybackTimer();
                    break;
                case UICommandType.SYNCHRONIZEDPLAYBACK_EXIT:
                    m_bDoSyncronization = false;
                    break;
                case UICommandType.SYNCHRONIZEDPLAYBACK_START:
                    var recStart = (SYSTEM_TIME)((List<object>)command.ObjectList)[0];
                    SynchronizePlaybackRestart(recStart);
                    break;
                case UICommandType.FRAME_PLAY_GET_CAMERA_WITH_OVERLAPTRACKID:
                    command.ObjectList = new List<object>() { GetFramePlayCameraWithOverlapTrackID() };
                    UICommandResponse(sourceControlType, command);
                    break;
                case UICommandType.FRAME_PLAY_SET_CAMERA_WITH_OVERLAPTRACKID:
                    SetCameraWithOverlapTrackIDForFramePlay((KeyValuePair<Guid, int>)((List<object>)command.ObjectList)[0]);
                    break;
                case UICommandType.FRAME_PLAY_SET_FRAMEPLAY_TIME:
                    SetFramePlayTime((SYSTEM_TIME)((List<object>)command.ObjectList)[0]);
                    break;
                case UICommandType.FRAME_PLAY_SET_MODE:
                    var mode = (MEDIA_CONTROL)((List<object>)command.ObjectList)[0];
                    // Only FRAMEPLAY and PLAY are handled; any other mode is ignored. For PLAY,
                    // slot 0 is passed back as the mode, slot 1 must be a SYSTEM_TIME, and the
                    // last argument is fixed at 1.
                    if (mode == MEDIA_CONTROL.FRAMEPLAY)
                        PlayFramePlay();
                    else if (mode == MEDIA_CONTROL.PLAY)
                        m_FramePlayer.BeginTimeSyncMode((MEDIA_CONTROL)((List<object>)command.ObjectList)[0], (SYSTEM_TIME)((List<object>)command.ObjectList)[1], 1);
                    break;
                case UICommandType.FRAME_PLAY_EXIT:
                    m_FramePlayer.EndTimeSyncMode();
                    break;
                case UICommandType.STATUS_GET_SELECTED_TILE:
                    // Reads the selected tile's status directly, so a GetSelectedTile result of
                    // null throws here.
                    command.ObjectList = new List<object>() { m_TileCenter.GetSelectedTile().Status };
                    UICommandResponse(sourceControlType, command);
                    break;
            }
        }

        /// <summary>
        /// Hooks FormClosing on the parent form if one exists when the control is created. A parent
        /// attached later is not hooked.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (this.ParentForm != null)
                ParentForm.FormClosing += ParentForm_FormClosing;
            if (m_TileCenter == null)
                return;
            // Runs once the control has its real size. It pushes that size into the tile center
            // and reapplies the current layout pattern for the current screen mode, so the tiles
            // are laid out for it.
            m_TileCenter.SetScreenSize(this.Size.Width, this.Size.Height);
            m_TileCenter.SetLayoutPattern(m_Params.ScreenMode, m_TileCenter.nLayoutPattern, false);
        }

        /// <summary>
        /// Does no layout work itself; it only sets m_isOnResized. Calls before the tile center and
        /// graphics exist, and any call with a zero width or height, leave the flag unchanged.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (m_TileCenter == null || m_DxGraphics == null)
                return;

            if (Width == 0 || Height == 0)
                return;

            m_isOnResized = true;
        }

        /// <summary>
        /// e.Cancel reflects handlers that ran before this one. A close that an earlier handler
        /// cancelled leaves m_bRenderThread true, so rendering is not stopped for a form that stays
        /// open.
        /// </summary>
        private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!e.Cancel)
                m_bRenderThread = false;
        }
    }
}
