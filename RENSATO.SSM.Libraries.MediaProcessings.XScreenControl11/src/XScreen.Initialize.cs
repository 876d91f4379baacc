/*
 * Builds and tears down an XScreen's rendering setup. Initialize stores the caller's settings and
 * the system settings in m_Params, creates the DXGraphics object and a decoding pool, then builds
 * a fixed number of video tiles. Each tile is wired to this screen's handlers and shares the
 * graphics device and resources. Two map tiles are added for message-control screens, the layout
 * is applied and the render thread starts last. Release reverses this behind a one-time flag: it
 * stops the render thread and the wheel-zoom timer, closes open media, deletes the tiles, disposes
 * the graphics and the pool, and clears the delegates. InvokeShowMessage marshals message boxes to
 * the UI thread, and InitLanguage fills in the context-menu text.
 */
namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    using System.Windows.Forms;
    using System.Threading;
    using System;
    using LogLib;

    using RENSATO.SSM.Libraries.MediaProcessings.DirectXLibrary11;
    using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;

    using RENSATO.SSM.Libraries.DataStructure;
    using RENSATO.SSM.Libraries.DataStructure.Channels;
    using RENSATO.SSM.Libraries.DataStructure.MediaFrames;
    using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
    using MessageBox = System.Windows.Forms.MessageBox;
    using Cursor = System.Windows.Forms.Cursor;

    #region [XScreen]
    public partial class XScreen : MediatorParticipant
    {
        #region [Initialize]
        /// <summary>
        /// The order of steps matters. SetParam fills m_Params before DXGraphics and the tiles get
        /// it through SetXParams. DXGraphics is initialized before the tile loop because every tile
        /// takes its device, sprite, line, shader manager and shared textures. The render thread
        /// starts only after all tiles and the layout exist.
        /// </summary>
        public void Initialize(uint nScreenID, DataStructure.IManager.DeleRequest Request, int nMaxTileCount, SCREEN_TYPE nScreenType, MAN_TYPE nManType,
            ShowMessageCallback deleShowMessage, bool DoCheckDxAdapter = true)
        {
            LogManager.OutputDebugString(LogTag.Both, this, string.Format("XScreen::Initialize():: nScreenID={0}, nMaxTileCount={1}, nScreenType={2}, nManType={3}, CheckDxAdapter={4}", nScreenID, nMaxTileCount, nScreenType, nManType, DoCheckDxAdapter));

            ShowMessage = deleShowMessage;
            this.m_nScreenID = nScreenID;
            this.RequestEx = Request;
            // The manager type is kept both in the field and in m_Params. The field drives the
            // monitoring-only branch below and the render thread priority.
            m_nViewerType = nManType;
            m_Params.ViewerType = nManType;
            m_Params.ScreenType = nScreenType;

            // 자신만의 어떤 특수한 기능이 필요한 (Monitoring) 환경인 경우에는 아래 호출이 필요합니다.
            if (m_nViewerType == MAN_TYPE.MONITORING)
            {
                // Only the MONITORING type turns on the control panel, tile insertion, drag
                // effects and the control button callback. For other types these fields keep
                // whatever values they already hold.
                m_bSupportControlPanel = true;
                m_bSupportInsertTileAction = true;
                m_bSupportDragEffect = true;

                Controlbutton_Callback = new DeleControlButtonCallback(ControlbuttonCallback);
            }
            SystemInfo systemInfo = m_DataCenter.SysInfo;
            // The `as` cast gives null if the default management UID holds no Domain. A fresh
            // Domain with Guid.Empty is then used only so that SetParam gets a priority-colour
            // flag. It is not stored back into the data center.
            Domain domainInfo = this.m_DataCenter.GetChannel(DEF_VALUE.DEFAULT_MGMT_UID) as Domain;
            if (domainInfo == null)
            {
                domainInfo = new Domain(DEF_VALUE.DEFAULT_MGMT_UID, Guid.Empty);
            }

            // Copies the display, decoding, buffering and signature options from the system info
            // into the screen parameters. DXGraphics and each tile receive those parameters below.
            SetParam(systemInfo.m_nDisplayOSD,
                    systemInfo.m_nDateFormat,
                    systemInfo.m_nTimeFormat,
                    systemInfo.m_bViewCamName2,
                    systemInfo.m_bKeepAspectRatio,
                    systemInfo.m_nEventSingleMode,
                    systemInfo.m_nHighProfileTileWidth,
                    systemInfo.m_nHighProfileTileHeight,
                    systemInfo.m_nFullDecChannel,
                    systemInfo.m_nDeblockingChannel,
                    systemInfo.IsUseIframeHighPriority,
                    systemInfo.m_bUseDigitSignature,
                    systemInfo.KeepVideoUniformity,
                    systemInfo.m_nBufferingSec,
                    domainInfo.m_bUsePriorityColorDisplayForEvent
                );

            // Lets TileCenter call back into this screen for media control and profile type
            // changes.
            m_TileCenter.TileMediaControl = new TileCenter.DeleTileMediaControl(TileMediaControl);
            m_TileCenter.TileProfileTypeControl = new TileCenter.DeleTileProfileTypeControl(TileProfileTypeControl);

            // True only when every MSG_CTRL bit is set in the screen type. It decides whether
            // DXGraphics is built in overview mode and whether the two map tiles are created.
            bool bOverView = ((SCREEN_TYPE.MSG_CTRL & m_Params.ScreenType) == SCREEN_TYPE.MSG_CTRL) ? true : false;
            m_DxGraphics = new DXGraphics(this, m_TileCenter, bOverView);
            m_DxGraphics.deleResScreenCapture = ResScreenCapture;

            m_DxGraphics.SetXParams(m_Params);
            m_DxGraphics.Initialize(DoCheckDxAdapter);
            LogManager.OutputDebugString(LogTag.System, this, "[INIT]XScreen Initialize Start: m_DxGraphics Created");

            // One pool per screen. Each tile is given its register and unregister methods below,
            // so decoding threads are tracked here and disposed in Release.
            m_DecodingPool = new DecodingPool(nScreenType);

            m_nMaxTileCount = nMaxTileCount;
            // Tile IDs come from Count + 1, read before AddTile. With an empty tile center and
            // nMaxTileCount = 4 the tiles get IDs 1, 2, 3 and 4. A count of zero or less creates
            // no video tiles.
            for (int i = 0; i < nMaxTileCount; i++)
            {
                Tile dxTile = new Tile(this, nScreenID, (uint)(m_TileCenter.Count + 1), m_DataCenter, m_DxGraphics.QsvSupport, m_DxGraphics.NV12Support);
                dxTile.Initialize(m_DxGraphics.DsDevice, this.m_DxGraphics.dxDevice, m_DxGraphics.m_dxShaderManager, m_DxGraphics.m_xtileCamera, this.m_DxGraphics.dxSprite, m_DxGraphics.dxLine, m_DxGraphics.m_lstCommTexture, m_DxGraphics.m_videoWaitTexture);

                dxTile.ShowMessage = InvokeShowMessage;
                dxTile.Fire_MediaClose = Req_MediaClose;
                dxTile.Fire_MediaListen = Req_MediaListen;
                dxTile.Fire_MediaTalk = Req_MediaTalk;
                dxTile.Fire_RestoreDxSound = RestoreDxSound;

                dxTile.SetXParams(Params);
                // Only the tile whose ID is 1 starts selected.
                dxTile.bSelected = (dxTile.nTileID == 1) ? true : false;
                // Setup mode is on when every SETUP_TYPE bit is set in the screen type.
                dxTile.bSetupMode = ((SCREEN_TYPE.SETUP_TYPE & m_Params.ScreenType) == SCREEN_TYPE.SETUP_TYPE) ? true : false;

                dxTile.OnTalkMediaData = OnTalkMediaData;
                dxTile.OnPlaybackTime = OnPlaybackTime;
                dxTile.OnNotifySelectedTileStatus = NotifySelectedTileStatus;
                dxTile.OnGetIVRuleInfo = Req_IVRuleInfo;
                dxTile.OnNotifyProgress = this.OnNotifyProgressFunc;
                dxTile.OnNotifyReceiveMedia = NotifyReceiveMedia;
                dxTile.OnNotifyVerifyComplete = OnNotifyCompleteFunc;
                dxTile.InsertLogRecordStop = InsertLogRecordStop;

                dxTile.SetCommonResource(m_lstBrush);

                dxTile.RegisterDecodingThread = m_DecodingPool.RegisterDecodingThread;
                dxTile.UnregisterDecodingThread = m_DecodingPool.UnregisterDecodingThread;

                // When PTZ_AUTHOLIZE is false, every tile's m_bPTZautho is forced to true.
                // Otherwise the tile's own value is left unchanged.
                if (INI_VALUE.PTZ_AUTHOLIZE == false)
                    dxTile.Status.m_bPTZautho = true;

                m_TileCenter.AddTile(dxTile);
            }

            // Created with only a callback, so the timer has no due time and does not fire until
            // Change is called on it. Release waits for its callbacks before the tiles are
            // destroyed.
            m_timerWheelZoom = new System.Threading.Timer(OnTimer_WheelZoom);

            LogManager.OutputDebugString(LogTag.System, this, "[INIT]XScreen Initialize Start: Tile Created");

            if (bOverView)
            {
                // The main map tile continues the ID sequence after the video tiles. With 4 video
                // tiles it gets ID 5. It is added to the tile list, so the layout includes it.
                MapTile mapTile = new MapTile(this, nScreenID, (uint)(m_TileCenter.Count + 1), m_DataCenter);
                mapTile.bSetupMode = ((SCREEN_TYPE.SETUP_TYPE & m_Params.ScreenType) == SCREEN_TYPE.SETUP_TYPE) ? true : false;
                mapTile.DeleXMapOder = Req_MapOrderToXScreen;

                mapTile.OnRequest += new MapTile.RequestEvent(this.Maptile_OnRequest);
                mapTile.DoDragDrop += new MapTile.DragDropEvent(this.Maptile_DoDragDrop);
                mapTile.DeleGetUserCap = GetUserCap;


                mapTile.SetXParams(m_Params);
                mapTile.Set_WindowHandle(this);

                m_TileCenter.AddTile(mapTile);

                // The ID is read after the main map tile was added, so with 4 video tiles it is 6.
                // This tile is not put in the tile list. It is kept as MiniMapTile and switched to
                // ICON_MAP.
                MapTile mapTileMini = new MapTile(this, nScreenID, (uint)(m_TileCenter.Count + 1), m_DataCenter);
                mapTileMini.bSetupMode = ((SCREEN_TYPE.SETUP_TYPE & m_Params.ScreenType) == SCREEN_TYPE.SETUP_TYPE) ? true : false;
                mapTileMini.DeleXMapOder = Req_MapOrderToXScreen;

                mapTileMini.OnRequest += new MapTile.RequestEvent(this.Maptile_OnRequest);
                mapTileMini.DoDragDrop += new MapTile.DragDropEvent(this.Maptile_DoDragDrop);
                mapTileMini.DeleGetUserCap = GetUserCap;


                mapTileMini.SetXParams(m_Params);
                mapTileMini.Set_WindowHandle(this);
                mapTileMini.nMapType = MAP_TYPE.ICON_MAP;
                m_TileCenter.MiniMapTile = mapTileMini;
            }

            LogManager.OutputDebugString(LogTag.System, this, "[INIT]XScreen Initialize Start: Map Tile Created");

            // Applied only after every tile is added, so the full-screen layout covers the video
            // tiles and the main map tile.
            m_TileCenter.SetLayoutPattern(SCREEN_MODE.FULL_SCREEN, m_nInitLayoutPattern, false);

            LogManager.OutputDebugString(LogTag.System, this, "[INIT]XScreen Initialize Start:SetLayoutPattern");

            // RectMapTile is left unchanged when GetMapTile returns null, for example when no map
            // tiles were created.
            MapTile gridMapTile = m_TileCenter.GetMapTile();
            if (gridMapTile != null)
            {
                m_DxGraphics.RectMapTile = gridMapTile.TileRect;
            }

            // Release clears this flag and then joins the thread, so the flag has to be true
            // before Start.
            this.m_bRenderThread = true;
            this.m_hRenderThread = new Thread(() => { Thread_VideoRender(); });
            if (m_nViewerType == MAN_TYPE.MONITORING)
            {
                // Only monitoring viewers raise the render thread to Highest priority.
                this.m_hRenderThread.Priority = ThreadPriority.Highest;
            }
            this.m_hRenderThread.Start();

            // These event and close-in-single-mode settings are copied after the render thread has
            // started.
            this.m_bEventSingleScreenAllCamera = systemInfo.m_bEventSingleScreenAllCamera;
            m_TileCenter.bFullScreenMediaClose = systemInfo.m_bMediaCloseInSingle;

            this.m_TileCenter.SetIV_LinkMap_MoveMapIcon_Status(systemInfo);

            this.Evt_EventTable();
            LogManager.OutputDebugString(LogTag.System, this, "[INIT]XScreen Initialize End");
        }
        #endregion

        private void RestoreDxSound()
        {
        }

        #region [Release]
        /// <summary>
        /// The released flag makes repeat calls return at once. The teardown runs in order: stop
        /// the sync timer, then the render thread and the wheel-zoom timer, then detach form
        /// events, close media, delete tiles, dispose brushes, graphics and pool, and finally drop
        /// the delegates.
        /// </summary>
        private void Release()
        {
            if (released)
                return;
            released = true;

            LogManager.OutputDebugString(LogTag.Trace, this, "XScreen::Release()");
            StopSyncPlaybackTimer();

            // Clearing the flag asks the render loop to end. The code waits up to 5000 ms; if the
            // thread is still alive, it is aborted and then joined with no time limit.
            this.m_bRenderThread = false;
            if (m_hRenderThread != null)
            {
                if (m_hRenderThread.Join(5000) == false)
                {
                    if (m_hRenderThread.IsAlive)
                    {
                        m_hRenderThread.Abort();
                        m_hRenderThread.Join();
                    }
                }
            }

            //
            // finish timer before release tile-center to avoid b must not be 0 at CBaseTile Class, 
            if (m_timerWheelZoom != null)
            {
                // Dispose(WaitHandle) signals the handle once any callbacks already queued have
                // finished. WaitOne(-1) waits without limit, so OnTimer_WheelZoom cannot run after
                // the tile center below is gone.
                using (var waitHandle = new AutoResetEvent(false))
                {
                    this.m_timerWheelZoom.Dispose(waitHandle);
                    waitHandle.WaitOne(-1, false);
                }
                m_timerWheelZoom = null;
            }

            if (this.ParentForm != null)
            {
                // Removing a new delegate for the same method and target removes the handler added
                // earlier.
                this.ParentForm.FormClosing -= new FormClosingEventHandler(ParentForm_FormClosing);
            }

            if (m_TileCenter != null)
            {

                // Synchronized playback is ended before the individual tiles are closed.
                EndSynchronizedPlayback();
                //# [callback tile media close]
                lock (m_TileCenter.TileList)
                {
                    // The loop holds a lock on the tile list while walking it. It matches the
                    // exact Tile type, so map tiles and any subclass are skipped, and only tiles
                    // with open media are closed.
                    for (int i = 0; i < m_TileCenter.TileList.Count; i++)
                    {
                        BaseTile baseTile = m_TileCenter.TileList[i];
                        if (baseTile.GetType() != typeof(RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Tile))
                            continue;

                        RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Tile tile = (RENSATO.SSM.Libraries.MediaProcessings.XTileControl11.Tile)baseTile;

                        if (tile.bMediaOpen)
                        {
                            Req_MediaClose(tile, false, false, false);
                        }
                    }
                }

                // The handlers added in Initialize are removed from the map tile in the list
                // before all tiles are deleted.
                MapTile map = m_TileCenter.GetMapTile();
                if (map != null)
                {
                    map.OnRequest -= new MapTile.RequestEvent(this.Maptile_OnRequest);
                    map.DoDragDrop -= new MapTile.DragDropEvent(this.Maptile_DoDragDrop);
                }

                // Tiles are deleted before the center is disposed. The field is then set to null,
                // so later null checks treat the center as gone.
                m_TileCenter.DeleteAllTile();
                m_TileCenter.Dispose();
                m_TileCenter = null;
            }

            if (m_curZoomIn != null)
            {
                m_curZoomIn.Dispose();
            }
            m_curZoomIn = null;

            // These brushes were shared with every tile through SetCommonResource, so they are
            // disposed only after the tiles are deleted. Each slot is set to null, and the array
            // keeps its length.
            for (int i = 0; i < m_lstBrush.Length; i++)
            {
                if (m_lstBrush[i] != null) m_lstBrush[i].Dispose();
                m_lstBrush[i] = null;
            }

            // Disposed after the tile center, since every tile was given this object's device,
            // sprite, line and textures.
            if (m_DxGraphics != null)
                m_DxGraphics.Dispose();
            m_DxGraphics = null;
            
            if (m_DecodingPool != null)
            {
                this.m_DecodingPool.Dispose();
                this.m_DecodingPool = null;
            }
            if (DeleChangeList != null)
            {
                DeleChangeList = null;
            }

            if (this.OnNotifyMenuFunction != null)
                this.OnNotifyMenuFunction = null;

            if (this.OnNotifyAlarmInClick != null)
                this.OnNotifyAlarmInClick = null;

            if (m_curZoomIn != null)
            {
            }
            m_curZoomIn = null;

            // Clearing the delegate fields drops this screen's references to the callers'
            // handlers.
            this.DeleOnResponse = null;
            this.ShowMessage = null;
            this.DeleChangeList = null;
            this.DeleGetUserCap = null;
            this.deleResScreenCapture = null;
            OnNotifyMenuFunction = null;
            OnNotifyAlarmInClick = null;
            DeleChangeIconName = null;
            DeleGetGpsData = null;
            NotifyPTZArea = null;
            NotifyPTZAreaSetPos = null;

            del_OnNotifyReceiveMedia = null;

            DeleOnPasswordPopup = null;

            DeleOnChangePlaybackProfile = null;
            Controlbutton_Callback = null;
            DeleShowFigureEventPopup = null;
            DeleShowMaskTimePopup = null;

            this.LostFocus -= new EventHandler(XScreen_LostFocus);

            Dele_GetPanoramaLayoutCamUID = null;
            OnNotifyProgress = null;
            Dele_NotifyLoadLayout = null;

            // Forces a garbage collection once all references above have been dropped.
            GC.Collect();
        }
        #endregion

        /// <summary>
        /// map ui 언어 설정
        /// </summary>
        private void Init_XMapLanguage()
        {
            // Does nothing when no map tile is in the tile list.
            MapTile tile = m_TileCenter.GetMapTile();
            if (tile != null)
                tile.Init_Language();
        }

        #region [InvokeShowMessage]
        /// <summary>
        /// Off the UI thread, the method re-invokes itself there. It uses Invoke (blocking) when
        /// modal and BeginInvoke (queued) otherwise, and returns true either way. If marshaling
        /// throws, the error is logged and ShowMessage is called on the current thread. On the UI
        /// thread it shows the box on the screen holding the control, or this screen when none is
        /// given, and returns ShowMessage's result, or true when no ShowMessage is set.
        /// </summary>
        public bool InvokeShowMessage(MessageBoxIcon iconType, MessageBoxButtons buttonType,
            string title, string message, bool isModal, bool isSingletone = false, string singletoneKey = "", Control control = null)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    InvokeShowMessageCallback msgShow = new InvokeShowMessageCallback(InvokeShowMessage);

                    if (isModal)
                        this.Invoke(msgShow, new object[] { iconType, buttonType, title, message, isModal, isSingletone, singletoneKey, control });
                    else
                        this.BeginInvoke(msgShow, new object[] { iconType, buttonType, title, message, isModal, isSingletone, singletoneKey, control });

                    return true;

                }
            }
            catch(Exception ex)
            {
                LogManager.OutputDebugString(LogTag.Error, this, "[EXCEPTION]XScreen.InvokeShowMessage(): " + ex.Message + ex.StackTrace);
            }

            if (ShowMessage != null)
            {
                if (control == null)
                    control = this;

                return ShowMessage(
                    iconType, buttonType,
                    title, message,
                    isModal, isSingletone, singletoneKey, System.Windows.Forms.Screen.FromControl(control));
            }

            return true;
        }
        #endregion

        #region [InitLanguage]

        /// <summary>
        /// Off the UI thread, the method queues itself with BeginInvoke and returns at once, so the
        /// menu text changes later on the UI thread.
        /// </summary>
        private void InitLanguage()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.InitLanguage();
                }));
                return;
            }

            m_Menu_MediaClose.Text = Language.GetInstance().GetText("IDS_CMS_REMOVE_TILE");
            m_Menu_OSD.Text = Language.GetInstance().GetText("IDS_CMS_OSD");
            m_Menu_Capture.Text = Language.GetInstance().GetText("IDS_CMS_SCREEN_CAPTURE");
            m_Menu_Print.Text = Language.GetInstance().GetText("IDS_CMS_SCREEN_PRINT");
            m_Menu_Record.Text = Language.GetInstance().GetText("IDS_CMS_LOCAL_RECORD");
            m_Menu_DeviceRecord.Text = Language.GetInstance().GetText("IDS_CMS_DEVICE_REC");
            m_Menu_Speaker.Text = Language.GetInstance().GetText("IDS_CMS_LISTEN");            
            m_Menu_Mic.Text = Language.GetInstance().GetText("IDS_CMS_MIC");
            m_Menu_AspectRatio.Text = Language.GetInstance().GetText("IDS_CMS_CONTEXT_KEEP_ASPECT_RATIO");
            m_Menu_RealSize.Text = Language.GetInstance().GetText("IDS_CMS_CONTEXT_REALSIZE");
            m_Menu_Flip.Text = Language.GetInstance().GetText("IDS_CMS_CONTEXT_FLIP");
            m_Menu_TileSize.Text = Language.GetInstance().GetText("IDS_CMS_TILE_SIZE");
            m_Menu_ExtAux.Text = Language.GetInstance().GetText("IDS_CMS_AUX");
            m_Menu_DeviceAlarmReset.Text = Language.GetInstance().GetText("IDS_CMS_DEVICE_ALARM_RESET");
            m_Menu_Aux1.Text = Language.GetInstance().GetText("IDS_CMS_AUX") + "1";
            m_Menu_Aux2.Text = Language.GetInstance().GetText("IDS_CMS_AUX") + "2";
            m_Menu_Aux3.Text = Language.GetInstance().GetText("IDS_CMS_AUX") + "3";
            m_Menu_Aux4.Text = Language.GetInstance().GetText("IDS_CMS_AUX") + "4";
            m_Menu_Aux5.Text = Language.GetInstance().GetText("IDS_CMS_AUX") + "5";
            m_Menu_Aux6.Text = Language.GetInstance().GetText("IDS_CMS_AUX") + "6";            
            m_Menu_Heater.Text = Language.GetInstance().GetText("IDS_CMS_HEATER");
            m_Menu_CamDefog.Text = Language.GetInstance().GetText("IDS_CMS_DEFOG");
            m_Menu_CamDefogOff.Text = Language.GetInstance().GetText("IDS_CMS_OFF");
            m_Menu_CamDefogAuto.Text = Language.GetInstance().GetText("IDS_CMS_AUTO");
            m_Menu_Fisheye.Text = Language.GetInstance().GetText("IDS_CMS_FISHEYE_VIEWMODE");
            m_Menu_Fisheye_360.Text = Language.GetInstance().GetText("IDS_CMS_OVERVIEW");
            m_Menu_Fisheye_Panorama.Text = Language.GetInstance().GetText("IDS_CMS_PANORAMA");
            m_Menu_Fisheye_DoublePanorama.Text = Language.GetInstance().GetText("IDS_CMS_DOUBLE_PANORAMA");
            m_Menu_Fisheye_Quad.Text = Language.GetInstance().GetText("IDS_CMS_QUAD_VIEW");
            m_Menu_Fisheye_SR.Text = Language.GetInstance().GetText("IDS_CMS_SINGLE_VIEW");
            m_Menu_Fisheye_360_3R.Text = Language.GetInstance().GetText("IDS_CMS_360_3R");
            m_Menu_Fisheye_360_8R.Text = Language.GetInstance().GetText("IDS_CMS_360_8R");
            m_Menu_Fisheye_SP_2R.Text = Language.GetInstance().GetText("IDS_CMS_PANO_2R");
            m_Menu_Video_Profile.Text = Language.GetInstance().GetText("IDS_CMS_PROFILE");
            // Item 0 gets the auto-select text and each later item gets the profile text plus its
            // index. With three items the result is auto-select, "profile 1" and "profile 2", in
            // the current language.
            for (int i = 0; i < m_Menu_Video_Profile.DropDownItems.Count; i++)
            {
                if (i == 0)
                    m_Menu_Video_Profile.DropDownItems[i].Text = Language.GetInstance().GetText("IDS_CMS_PROFILE_AUTO_SELECT");
                else
                    m_Menu_Video_Profile.DropDownItems[i].Text = Language.GetInstance().GetText("IDS_CMS_PROFILE") + " " + i;
            }
            
            // The manual defog levels get fixed numbers as labels and are not localized.
            m_Menu_CamDefogManual_1.Text = "1";
            m_Menu_CamDefogManual_2.Text = "2";
            m_Menu_CamDefogManual_3.Text = "3";
            m_Menu_CamDefogManual_4.Text = "4";
            m_Menu_CamDefogManual_5.Text = "5";
            m_Menu_CamDefogManual_6.Text = "6";
            m_Menu_CamDefogManual_7.Text = "7";
            m_Menu_CamDefogManual_8.Text = "8";
            m_Menu_CamDefogManual_9.Text = "9";
            m_Menu_CamDefogManual_10.Text = "10";
            m_Menu_Properties.Text = Language.GetInstance().GetText("IDS_CMS_VIEW_CAMERA_INFO");
            
            // DI/DO 및 영상 이벤트 메뉴 표시 언어 처리

            m_Menu_FigureEvent.Text = Language.GetInstance().GetText("IDS_CMS_EVENT");
            m_Menu_FigureTime.Text = Language.GetInstance().GetText("IDS_CMS_TIME_OF_DAY");
            m_Menu_FigureDelete.Text = Language.GetInstance().GetText("IDS_CMS_DELETE");

            // Playback Profile Select Menu
            m_Menu_Play_Profile.Text = Language.GetInstance().GetText("IDS_CMS_PLAYBACK_PROFILE");
            m_Menu_Play_Profile_None.Text = Language.GetInstance().GetText("IDS_CMS_ORIGINAL");
            // Each playback profile joins its localized name with a fixed resolution and
            // frame-rate suffix.
            m_Menu_Play_Profile_High.Text = Language.GetInstance().GetText("IDS_CMS_HIGH") + " (800x600:20f)";
            m_Menu_Play_Profile_Medium.Text = Language.GetInstance().GetText("IDS_CMS_MEDIUM") + " (640x480:25f)";
            m_Menu_Play_Profile_Low.Text = Language.GetInstance().GetText("IDS_CMS_LOW") + " (320x240:30f)";
        }
        #endregion
    }
    #endregion
}
