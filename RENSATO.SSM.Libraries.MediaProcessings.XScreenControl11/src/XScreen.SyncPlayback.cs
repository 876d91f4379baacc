/*
 * Connects a tiled video screen to playback and camera events, and keeps time-synchronized
 * playback aligned across recording devices. Playback times go out as a UI command, and decoded
 * frames are raised to subscribers. Fisheye PTZ actions become movement and zoom deltas for the
 * selected tile. Synchronization is timer-driven: each tick groups time-sync tiles by device,
 * takes the slowest device's time as the sync time, stops devices that run too far ahead and
 * resumes them once it catches up. The SynchronizePlayback* methods send play, seek, step and
 * pause to one tile per device, and reset the skip counter so the timer waits a few ticks before
 * correcting again.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using LogLib;
using TimeSynchronizer;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen : MediatorParticipant
    {
        /// <summary>
        /// Packs the tile, media and recording time into a MediaTimeEventArgs and sends it through
        /// the mediator as a SEND_MEDIA_TIME command addressed to the Setup control type.
        /// </summary>
        private void OnPlaybackTime(UInt32 nTileID, UInt32 nMediaID, SYSTEM_TIME tRecTime)
        {
            MediaTimeEventArgs mediaTimeEventArgs = new MediaTimeEventArgs();
            mediaTimeEventArgs.m_nTileID = nTileID;
            mediaTimeEventArgs.m_nMediaID = nMediaID;
            mediaTimeEventArgs.m_tRecTime = tRecTime;
            // mediator
            UICommand UICommand = new UICommand();
            UICommand.RequestType = UICommandType.SEND_MEDIA_TIME;
            UICommand.ObjectList = new List<Object>();
            UICommand.ObjectList.Add(mediaTimeEventArgs);
            UICommandRequest(UIControlType.Setup, UICommand, true);
        }

        /// <summary>
        /// Returns whether anyone is subscribed to OnNotifyDecodedVideoFrame. The frame is raised
        /// only when a subscriber exists and the call is not the end-of-stream marker.
        /// </summary>
        private bool OnDecodedVideoFrame(UInt32 nMediaID, UInt16 nWidth, UInt16 nHeight, SYSTEM_TIME tRecTime, byte[] btFrame)
        {
            // MJPEG 등의 End Of Stream
            if ((nMediaID == 0) && (nWidth == 0) && (nHeight == 0))
            {
                // All three arguments zero marks end of stream. The result still reports whether a
                // subscriber exists, but no event is raised.
                if (OnNotifyDecodedVideoFrame == null)
                {
                    return false;
                }
                return true;
            }

            if (OnNotifyDecodedVideoFrame == null)
            {
                return false;
            }

            // The frame array is passed to subscribers as given, not copied here.
            DecodedFrameEventArgs eventArg = new DecodedFrameEventArgs();
            eventArg.m_nMediaID = nMediaID;
            eventArg.m_nWidth = nWidth;
            eventArg.m_nHeight = nHeight;
            eventArg.m_tRecTime = tRecTime;
            eventArg.m_btFrame = btFrame;
            OnNotifyDecodedVideoFrame(this, eventArg);
            return true;
        }

        /*
         * @brief
         *  EVT_UPDATE_MINIMAP 수신시 호출되며
         *  다이렉트 엑스 객체 및 화면을 갱신시킨다.
         * @param
         *  LayoutUID 미니맵 타일의 레이아웃과 일치할 때만 갱신
         */
        private void Evt_UpdateMiniMap(Guid LayoutUID)
        {
            // Display output is held while the minimap is rebuilt and resumed at the end, on every
            // path, including when nothing is rebuilt.
            m_DxGraphics.HoldDisplay();
            if (bRenderMiniMap)
            {
                // Only a minimap whose layout matches the event is rebuilt. It is turned off with
                // an empty layout, then turned on again with the same layout.
                if (m_TileCenter.MiniMapTile.LayoutUID == LayoutUID)
                {
                    // 360 Focusing
                    SetMiniMap(false, Guid.Empty);
                    SetMiniMap(true, LayoutUID);
                }
            }

            m_DxGraphics.ResumeDisplay();
        }

        private void CheckCooperativeLevel()
        {
        }

        /*
         * @brief
         *  EVT_FISHEYEPTZCTRL 메시지 수신시 처리 함수
         * @param
         *  fisheyePtzCtrl 어안(360) 카메라 PTZ Control 제어 결과. 페이로드
         */
        public void FisheyePtzEvent(PtzCtrl fisheyePtzCtrl)
        {
            // An action not handled by the switch leaves a PTZ_MOVE event with all deltas zero.
            int delta_x = 0;
            int delta_y = 0;
            int zoom_delta = 0;
            CONTROLLER_EVENT_TYPE eventType = CONTROLLER_EVENT_TYPE.PTZ_MOVE;

            switch (fisheyePtzCtrl.m_nAction)
            {
                // Left/right change delta_y and up/down change delta_x, so the axes passed to
                // PtzControllerEvent are swapped compared with the action names.
                case PTZ_ACTION.LEFT:
                    delta_x = 0;
                    delta_y = -5;
                    break;
                case PTZ_ACTION.RIGHT:
                    delta_x = 0;
                    delta_y = 5;
                    break;
                case PTZ_ACTION.UP:
                    delta_x = -5;
                    delta_y = 0;
                    break;
                case PTZ_ACTION.DOWN:
                    delta_x = 5;
                    delta_y = 0;
                    break;
                case PTZ_ACTION.LEFT_UP:
                    delta_x = -5;
                    delta_y = -5;
                    break;
                case PTZ_ACTION.RIGHT_UP:
                    delta_x = 5;
                    delta_y = -5;
                    break;
                case PTZ_ACTION.LEFT_DOWN:
                    delta_x = -5;
                    delta_y = 5;
                    break;
                case PTZ_ACTION.RIGHT_DOWN:
                    delta_x = 5;
                    delta_y = 5;
                    break;
                case PTZ_ACTION.ZOOM_IN:
                    eventType = CONTROLLER_EVENT_TYPE.ZOOM_IN;
                    delta_x = 0;
                    delta_y = -5;
                    // Maps speed 1..100 linearly onto a zoom step of 50..360, using integer
                    // division. For example, speed 1 gives 50, speed 100 gives 99*310/99+50 = 360,
                    // and speed 50 gives 15190/99 = 153, plus 50 = 203.
                    zoom_delta = (fisheyePtzCtrl.m_nSpeed - 1) * (360 - 50) / (100 - 1) + 50;
                    break;
                case PTZ_ACTION.ZOOM_OUT:
                    eventType = CONTROLLER_EVENT_TYPE.ZOOM_OUT;
                    delta_x = 0;
                    delta_y = 5;
                    zoom_delta = (fisheyePtzCtrl.m_nSpeed - 1) * (360 - 50) / (100 - 1) + 50;
                    // Zoom out uses the same magnitude as zoom in, with the sign flipped.
                    zoom_delta *= -1;
                    break;
            }

            // Direction steps are scaled by speed. For example, RIGHT_DOWN at speed 3 gives (15,
            // 15), and ZOOM_IN at speed 3 gives delta_y = -15. zoom_delta is not scaled again.
            delta_x *= fisheyePtzCtrl.m_nSpeed;
            delta_y *= fisheyePtzCtrl.m_nSpeed;

            BaseTile selectedTile = m_TileCenter.GetSelectedTile();

            // GetType() is compared exactly, so a subclass of Tile is ignored as well as any other
            // BaseTile.
            if (selectedTile == null || selectedTile.GetType() != typeof(Tile))
            {
                return;
            }

            // The event applies only when the selected tile shows the camera the command names.
            if (((Tile)selectedTile).nCamUID != fisheyePtzCtrl.Uuid)
            {
                return;
            }

            if (((Tile)selectedTile).EnableFisheye)
            {
                ((Tile)selectedTile).m_ImageProcessor.PtzControllerEvent(eventType, delta_x, delta_y, zoom_delta);
            }
        }

        /// <summary>
        /// Uses the same guards as FisheyePtzEvent: selected tile of exact type Tile, matching
        /// camera and fisheye enabled. It then sends CONTROLLER_DOWN with zero deltas.
        /// </summary>
        public void FisheyePtzEventStop(PtzCtrl fisheyePtzCtrl)
        {
            BaseTile selectedTile = m_TileCenter.GetSelectedTile();

            if (selectedTile == null || selectedTile.GetType() != typeof(Tile))
            {
                return;
            }

            if (((Tile)selectedTile).nCamUID != fisheyePtzCtrl.Uuid)
            {
                return;
            }

            if (((Tile)selectedTile).EnableFisheye)
            {
                ((Tile)selectedTile).m_ImageProcessor.PtzControllerEvent(CONTROLLER_EVENT_TYPE.CONTROLLER_DOWN, 0, 0, 0);
            }
        }

        public string strUserPassword
        {
            get
            {
                return m_strPassword;
            }
            set
            {
                m_strPassword = value;
            }
        }

        public SCREEN_MODE nScreenMode
        {
            get { return m_Params.ScreenMode; }
        }

        public UInt32 nScreenID
        {
            get { return m_nScreenID; }
        }

        public XParams Params
        {
            get { return m_Params; }
        }

        public bool bSetupMode
        {
            // True only when every bit of LIVE_SETUP is set in ScreenType. Other bits may also be
            // set.
            get { return (m_Params.ScreenType & SCREEN_TYPE.LIVE_SETUP) == SCREEN_TYPE.LIVE_SETUP ? true : false; }
        }

        public bool bMergeEvent
        {
            get { return m_TileCenter.m_bMergeEvent; }
            set { m_TileCenter.m_bMergeEvent = value; }
        }

        public float fZoomSpeedVal { get; set; }
        public float fPtzSpeedVal { get; set; }
        
        public bool bParentFormClosing { get; set; }
        
        public bool m_bPtzKeyDown { get; set; }

        public uint m_nSubViewIndex { get; set; }

        /// <summary>
        /// AutoTrack Control을 위한 Key 입력 상황 체크.
        /// Tab 키를 연속으로 누르고 있는 상황에서 Track 활성화 시도 방지.
        /// </summary>
        public bool bAutoTrackKeyPressed { get; set; }
        public bool bSelectedScreen { get; set; }

        public MAN_TYPE m_nViewerType { get; set; }

        public bool DrawSelectLine { get; set; }

        public bool IsDoRender { get; set; }

        /// <summary>
        /// Reports RENDER_LESS when no graphics object exists, so callers can read the state before
        /// it is created.
        /// </summary>
        public DxGraphicsState RenderState
        {
            get
            {
                if (m_DxGraphics != null)
                    return m_DxGraphics.m_DxState;
                else
                    return DxGraphicsState.RENDER_LESS;
            }
        }
        public event NotifyDecodedVideoFrame OnNotifyDecodedVideoFrame;
        public event NotifyMenuFunction OnNotifyMenuFunction;
        public event NotifyAlarmInClick OnNotifyAlarmInClick;
        public Guid nLayoutUID { get { return m_nLayoutUID; } set { m_nLayoutUID = value; } }
        /// <summary>
        /// bSequence and bEventLineBlink copy their value into m_TileCenter when it exists. If it
        /// does not yet exist, only the local field changes.
        /// </summary>
        public bool bSequence { get { return m_bSequence; } set { m_bSequence = value; if (m_TileCenter != null) m_TileCenter.m_bSequenceMode = value; } }
        public bool bShowSearchModeMenu { get { return m_bShowSearchModeMenu; } set { m_bShowSearchModeMenu = value; } }
        public bool bEventLineBlink { get { return m_bEventLineBlink; } set { m_bEventLineBlink = value; if (m_TileCenter != null) m_TileCenter.m_bEventLineBlink = value; } }
        public DataCenter DataCenter { get { return m_DataCenter; } set { m_DataCenter = value; } }
        public bool EnablePTZ { get { return m_bEnablePTZ; } set { m_bEnablePTZ = value; } }
        public TilePatternData nInitLayoutPattern { get { return m_nInitLayoutPattern; } set { m_nInitLayoutPattern = value; } }

        #region Sync playback methods
        /// <summary>
        /// The sync time is read under the same lock the timer uses while rebuilding it, so a
        /// caller never sees the value in the middle of a tick's recalculation.
        /// </summary>
        private SYSTEM_TIME GetSynchronizedPlaybackTime()
        {
            lock (m_CurrentSyncTimeLock)
                return m_CurrentSyncTime;
        }
        /// <summary>
        /// The speed is read without a lock.
        /// </summary>
        private int GetSynchronizedPlaybackSpeed()
        {
            return m_nCurrentSyncSpeed;
        }

        /// <summary>
        /// Any running timer is disposed first, so at most one timer is held in
        /// m_timerSyncPlayback. It also sets m_bDoSyncronization, which the Elapsed handler checks
        /// before doing any work.
        /// </summary>
        private void StartSyncPlaybackTimer()
        {
            StopSyncPlaybackTimer();

            m_bDoSyncronization = true;
            m_timerSyncPlayback = new System.Timers.Timer(SYNC_TIMER_PERIOD);
            m_timerSyncPlayback.Elapsed += new System.Timers.ElapsedEventHandler(SyncPlaybackTimer_Elapsed);
            m_timerSyncPlayback.Start();
        }
        private void StopSyncPlaybackTimer()
        {
            if (m_timerSyncPlayback != null)
            {
                m_timerSyncPlayback.Stop();
                // Removing a new delegate instance works because delegates for the same target and
                // method compare equal.
                m_timerSyncPlayback.Elapsed -= new System.Timers.ElapsedEventHandler(SyncPlaybackTimer_Elapsed);
                m_timerSyncPlayback.Dispose();
                m_timerSyncPlayback = null;
            }
        }

        /// <summary>
        /// 동기화 타이머.
        /// 모든 select 화면의 Playback Time을 살펴봐서 그 중 다음인 Playback Time을 동기화 시간으로 둠.
        /// 화면을 재생/역재생/정지 등을 변경될때 동기화 시간을 모두 화면에 전송.
        /// </summary>
        private void SyncPlaybackTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The handler stops and disposes its own timer first, which makes every tick one-shot.
            // Each exit path that should continue re-arms with StartSyncPlaybackTimer. The exits
            // through a false flag, a null m_TileCenter or no sync tiles do not re-arm.
            StopSyncPlaybackTimer();

            if (m_bDoSyncronization == false)
                return;

            Dictionary<Guid, Tile> newMinTimeTile = new Dictionary<Guid, Tile>();
            Dictionary<Guid, SYSTEM_TIME> newMinTimes = new Dictionary<Guid, SYSTEM_TIME>();

            if (m_TileCenter == null)
                return;

            List<BaseTile> listTiles = new List<BaseTile>();
            lock (m_TileCenter.TileList)
                listTiles = m_TileCenter.TileList.FindAll(f => f is Tile && ((Tile)f).Status.m_bTimeSyncMode == true);

            // With no time-sync tiles left, all sync state goes back to defaults: speed 1, no sync
            // time, empty counters. The timer is not re-armed.
            if (listTiles == null || listTiles.Count == 0)
            {
                m_LastSyncTime.Clear();
                m_NoMediaCount.Clear();
                m_SyncPausedServerUuid.Clear();
                m_CurrentSyncTime = new SYSTEM_TIME();
                m_nCurrentSyncSpeed = 1;
                m_bDoSyncronization = false;
                m_nSyncSkipCount = 0;
                return;
            }

            // Timer Elapsed가 실행될 때, (SyncPlaybackTime == default(SYSTEM_TIME)) 상태인 Tile에 대해서는 싱크 유보함.
            listTiles = listTiles.FindAll(tile => ((Tile)tile).Status.m_SyncPlaybackTime != default(SYSTEM_TIME));
            
            // 모든 Timesync 상태 tile이 (SyncPlaybackTime == default(SYSTEM_TIME))인 경우, 다음 타이머 이벤트로 넘어감.
            if (listTiles == null || listTiles.Count == 0)
            {
                StartSyncPlaybackTimer();
                return;
            }

            // Reset before recomputing. If every device is marked as not receiving media, the sync
            // time stays default and the correction loop below is skipped.
            lock (m_CurrentSyncTimeLock)
            {
                m_CurrentSyncTime = new SYSTEM_TIME();

                foreach (Tile tile in listTiles)
                {
                    if (newMinTimes.ContainsKey(tile.Status.m_DeviceUuid) == false)
                    {
                        newMinTimes[tile.Status.m_DeviceUuid] = tile.Status.m_SyncPlaybackTime;
                        newMinTimeTile[tile.Status.m_DeviceUuid] = tile;
                    }

                    // For each device, keeps the tile furthest along in the playback direction:
                    // the latest time at speed 0 or above, the earliest in reverse. Speed 0 uses
                    // the forward rule. For example, forward tiles of one device at 10:00:05 and
                    // 10:00:07 give 10:00:07 for that device.
                    if (m_nCurrentSyncSpeed >= 0)
                    {
                        if (newMinTimes[tile.Status.m_DeviceUuid] <= tile.Status.m_SyncPlaybackTime)
                        {
                            newMinTimes[tile.Status.m_DeviceUuid] = tile.Status.m_SyncPlaybackTime;
                            newMinTimeTile[tile.Status.m_DeviceUuid] = tile;
                        }
                    }
                    else
                    {
                        if (newMinTimes[tile.Status.m_DeviceUuid] >= tile.Status.m_SyncPlaybackTime)
                        {
                            newMinTimes[tile.Status.m_DeviceUuid] = tile.Status.m_SyncPlaybackTime;
                            newMinTimeTile[tile.Status.m_DeviceUuid] = tile;
                        }
                    }
                }

                // 레코딩 서버별 키프레임 시간 중 동기화 기준 시간 찾기 (정방향은 가장 작은 시간, 역방향은 가장 큰 시간).
                foreach (KeyValuePair<Guid, SYSTEM_TIME> pair in newMinTimes)
                {
                    // Across devices the sync time is the one furthest behind: the smallest time
                    // going forward, the largest in reverse. For example, device A at 10:00:07 and
                    // device B at 10:00:03 give 10:00:03. This uses no-media counts from the
                    // previous tick, because the counts are updated after this loop.
                    if (m_nCurrentSyncSpeed >= 0)
                    {
                        if (IsNoMediaReceiveServer(pair.Key) == false)
                        {
                            if (m_CurrentSyncTime == default(SYSTEM_TIME) || m_CurrentSyncTime >= pair.Value)
                            {
                                m_CurrentSyncTime = pair.Value;
                            }
                        }
                    }
                    else
                    {
                        if (IsNoMediaReceiveServer(pair.Key) == false)
                        {
                            if (m_CurrentSyncTime == default(SYSTEM_TIME) || m_CurrentSyncTime <= pair.Value)
                            {
                                m_CurrentSyncTime = pair.Value;
                            }
                        }
                    }
                }
            }

            // Counts, per device seen on the previous tick, how many ticks in a row its time has
            // not moved, capped at MAX_NO_MEDIA_COUNT. A paused representative tile, a changed
            // time, or a device missing this tick resets the count to 0.
            foreach (KeyValuePair<Guid, SYSTEM_TIME> pair in m_LastSyncTime)
            {
                if (m_NoMediaCount.ContainsKey(pair.Key) == false)
                {
                    m_NoMediaCount[pair.Key] = 0;
                }

                if (newMinTimeTile.ContainsKey(pair.Key) && ((Tile)newMinTimeTile[pair.Key]).Status.m_nPbSpeed == 0)
                {
                    m_NoMediaCount[pair.Key] = 0;
                }
                else if (newMinTimes.ContainsKey(pair.Key) && newMinTimes[pair.Key] == pair.Value)
                {
                    if (m_NoMediaCount[pair.Key] < MAX_NO_MEDIA_COUNT)
                        m_NoMediaCount[pair.Key]++;
                }
                else
                {
                    m_NoMediaCount[pair.Key] = 0;
                }
            }
            // The new map replaces the old one, so a device that is new this tick has no count
            // until the next tick.
            m_LastSyncTime = newMinTimes;

            // With one device or none there is nothing to align across devices, so the tick only
            // re-arms.
            if (m_LastSyncTime.Count <= 1)
            {
                StartSyncPlaybackTimer();
                return;
            }

            // After each control command, MAX_SYNC_SKIP_COUNT ticks pass without correction,
            // giving the devices time to report new positions.
            if (m_nSyncSkipCount < MAX_SYNC_SKIP_COUNT)
            {
                m_nSyncSkipCount++;
                StartSyncPlaybackTimer();
                return;
            }

            //Timesync 의 경우, 모든 화면을 정지해 놓는 경우가 있기 때문에, 
            //사용자한테는 싱크 시작/종료 상태인 값으로만 판단하며, 
            //m_nCurrentSyncSpeed를 활용해서 특정 화살표(ex. 정방향 역방향)을 활용하는 점을 유의해야하겠음.
            if (m_CurrentSyncTime != default(SYSTEM_TIME))
            {
                foreach (Tile tile in newMinTimeTile.Values)
                {
                    // Counts are looked up by the tile's nDeviceUID. A device with no entry yet,
                    // or at the cap, is left alone this tick.
                    if (m_NoMediaCount.ContainsKey(tile.nDeviceUID) == false ||
                        m_NoMediaCount[tile.nDeviceUID] == MAX_NO_MEDIA_COUNT)
                    {
                        // 해당 레코딩서버에서 영상 데이터를 수신하지 못했다.
                        continue;
                    }

                    if (tile.Status.m_nPbSpeed != 0)
                    {
                        // The allowed lead is 3 seconds per unit of speed. For example, speed 4 or
                        // -4 gives 12 s, so a forward tile at 10:00:20 against a sync time of
                        // 10:00:05 is stopped, and one at 10:00:15 is not. At speed 0 both
                        // conditions are false.
                        int nTolerance = m_nCurrentSyncSpeed < 0 ? 3 * (m_nCurrentSyncSpeed * (-1)) : 3 * m_nCurrentSyncSpeed;

                        if ((m_nCurrentSyncSpeed > 0 && tile.Status.m_SyncPlaybackTime > m_CurrentSyncTime.AddSeconds(nTolerance)) ||
                            (m_nCurrentSyncSpeed < 0 && tile.Status.m_SyncPlaybackTime < m_CurrentSyncTime.AddSeconds(-nTolerance)))
                        {
                            // 동기화 시간보다 앞서 있는 화면은 정지시켜 놓음.
                            if (Req_MediaControl(tile, MEDIA_CONTROL.STOP, 0, tile.Status.m_SyncPlaybackTime, tile.Status.m_nTrackID,
                                tile.Status.m_nProfileType, tile.Status.m_PlaybackSessionID, null, true, false) == 0)
                            {
                                // The device is recorded as paused by synchronization only when
                                // the stop request returns 0. This set is the only thing that
                                // later permits an automatic resume.
                                if (m_SyncPausedServerUuid.Contains(tile.nDeviceUID) == false)
                                {
                                    m_SyncPausedServerUuid.Add(tile.nDeviceUID);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A stopped tile is resumed only if synchronization stopped it, and only
                        // once the sync time has reached or passed it in the playback direction.
                        // It resumes from its own time at the current sync speed, and leaves the
                        // set only on NO_ERROR.
                        if (m_SyncPausedServerUuid.Contains(tile.nDeviceUID))
                        {
                            // 동기화가 되어 정지시켜 놓은 화면은 동기화 재생요청 필요.
                            if ((m_nCurrentSyncSpeed > 0 && tile.Status.m_SyncPlaybackTime <= m_CurrentSyncTime) ||
                                (m_nCurrentSyncSpeed < 0 && tile.Status.m_SyncPlaybackTime >= m_CurrentSyncTime))
                            {
                                if (Req_MediaControl(tile, MEDIA_CONTROL.PLAY_NORMAL, m_nCurrentSyncSpeed, tile.Status.m_SyncPlaybackTime, tile.Status.m_nTrackID,
                                tile.Status.m_nProfileType, tile.Status.m_PlaybackSessionID, null, true, false) == (int)RENSATO.SSM.Libraries.DataStructure.UUError.NO_ERROR)
                                {
                                    m_SyncPausedServerUuid.Remove(tile.nDeviceUID);
                                }
                            }
                        }
                    }
                }
            }

            // Re-arms only while synchronization is still enabled.
            if (m_bDoSyncronization == true)
                StartSyncPlaybackTimer();
        }

        /// <summary>
        /// 동기화 대상 화면의 영상을 모두 수신했는지 여부.
        /// 일정 횟수 이상 영상을 수신하지 못한 경우에 대해서 미수신 가정.
        /// </summary>
        /// <param name="RecordingServerUuid"></param>
        /// <returns></returns>
        private bool IsNoMediaReceiveServer(Guid RecordingServerUuid)
        {
            // MAX_NO_MEDIA_COUNT is the cap used in SyncPlaybackTimer_Elapsed; the count never goes above
            // it.
            return (m_NoMediaCount.ContainsKey(RecordingServerUuid) && m_NoMediaCount[RecordingServerUuid] == MAX_NO_MEDIA_COUNT);
        }

        /// <summary>
        /// 타임라인 이동 후 전체 동기화 화면의 재생을 요청.
        /// 녹화 서버에 전체 영상을 모두 수신했는지 여부를 초기화해 놓음.
        /// </summary>
        /// <param name="seekTime"></param>
        private void SynchronizePlaybackSeek(SYSTEM_TIME seekTime)
        {
            // Keeps the current sync speed, so a seek made while playing in reverse continues in
            // reverse.
            SynchronizePlaybackMediaControl(MEDIA_CONTROL.SEEK, m_nCurrentSyncSpeed, seekTime);
        }

        /// <summary>
        /// 동기화 대상 화면 전체의 재생을 요청.
        /// 녹화 서버에 전체 영상을 모두 수신했는지 여부를 초기화해 놓음.
        /// </summary>
        /// <param name="syncTime"></param>
        private void SynchronizePlaybackPlay(bool isSlowPlay, int nSpeed, SYSTEM_TIME syncTime)
        {
            // The speed is stored before the command is sent, so the next timer tick uses the new
            // direction when picking the sync time. Speed 0 becomes PAUSE regardless of
            // isSlowPlay.
            m_nCurrentSyncSpeed = nSpeed;

            MEDIA_CONTROL control;
            if (nSpeed != 0)
            {
                control = isSlowPlay ? MEDIA_CONTROL.PLAY_SLOW : MEDIA_CONTROL.PLAY_NORMAL;
            }
            else
            {
                control = MEDIA_CONTROL.PAUSE;
            }

            SynchronizePlaybackMediaControl(control, m_nCurrentSyncSpeed, syncTime);
        }

        /// <summary>
        /// 동기화 대상 화면 전체의 정방향 1 프레임 이동/역방향 1 프레임 이동을 요청.
        /// 녹화 서버에 전체 영상을 모두 수신했는지 여부를 초기화해 놓음.
        /// </summary>
        private void SynchronizePlaybackStep(bool isForward)
        {
            // Steps pass speed +1 or -1 and a default time, so each device's tile steps from its
            // own tRecTime. Steps do not clear the tiles' sync times.
            SynchronizePlaybackMediaControl(MEDIA_CONTROL.PLAYBACK_STEP, isForward ? 1 : -1, new SYSTEM_TIME());
        }

        /// <summary>
        /// 미디어(영상) 제어에 사용되는 연동 메소드.
        /// </summary>
        private void SynchronizePlaybackMediaControl(MEDIA_CONTROL control, int nSpeed, SYSTEM_TIME seekTime)
        {
            // Resetting the skip counter makes the timer wait MAX_SYNC_SKIP_COUNT ticks before
            // correcting the devices after this command.
            m_nSyncSkipCount = 0;
            List<BaseTile> listTiles = new List<BaseTile>();
            lock (m_TileCenter.TileList)
                listTiles = m_TileCenter.TileList.FindAll(tile => tile is Tile && ((Tile)tile).Status.m_bTimeSyncMode == true);

            List<Guid> requestedDeviceUuidList = new List<Guid>();    //Device 별 첫 Tile만 처리하기 위함.
            foreach (Tile tile in listTiles)
            {
                // control이 명령 실행전 Tile (m_SyncPlaybackTime == default(SYSTEM_TIME))으로 초기화 
                if (control == MEDIA_CONTROL.SEEK || control == MEDIA_CONTROL.PLAY_NORMAL || control == MEDIA_CONTROL.PLAY_SLOW)
                {
                    // For seek and play, every sync tile's reported time is cleared to default.
                    // The timer then ignores the tile until it reports a new position. Tiles whose
                    // speed changes are updated, and the selected one is reported through
                    // NotifySelectedTileStatus.
                    tile.Status.m_bSyncPlaybackMediaRecvedLock = true;
                    tile.Status.m_SyncPlaybackTime = new SYSTEM_TIME();
                    if (tile.Status.m_nPbSpeed != nSpeed)
                    {
                        tile.Status.m_nPbSpeed = nSpeed;

                        if (tile.bSelected)
                            NotifySelectedTileStatus(tile, false);
                    }
                }

                // 장비별 첫 번째 화면유닛만 동기화 요청
                if (requestedDeviceUuidList.Contains(tile.nDeviceUID) == false)
                {
                    // Only the first sync tile of each device in TileList order is sent the
                    // request. Later tiles of the same device only get the status updates above.
                    requestedDeviceUuidList.Add(tile.nDeviceUID);

                    // A default seekTime means there is no target, so each device's request uses
                    // that tile's own tRecTime.
                    SYSTEM_TIME dest;
                    if (seekTime == default(SYSTEM_TIME))
                    {
                        dest = tile.tRecTime;
                    }
                    else
                    {
                        dest = seekTime;
                    }

                    if ((tile.Status.m_nPbSpeed == 0) && (nSpeed != 0) && (control == MEDIA_CONTROL.SEEK))
                    {
                        control = MEDIA_CONTROL.PLAY_NORMAL;
                    }

                    Req_MediaControl(tile, control, nSpeed, dest, tile.Status.m_nTrackID,
                        tile.Status.m_nProfileType, tile.Status.m_PlaybackSessionID, null, true, false);
                }
            }
        }

        /// <summary>
        /// 타임스템프 이동 등의 이슈에 따라 동기화를 다시 시작 시키는 함수.
        /// 전체 시간 동기화 화면을 정지시킨 후 다시 시작함.
        /// </summary>
        /// <param name="syncTime"></param>
        private void SynchronizePlaybackRestart(SYSTEM_TIME syncTime)
        {
            // The timer is stopped during the restart so no tick runs against half-issued
            // commands. It is started again afterwards, which also sets m_bDoSyncronization.
            StopSyncPlaybackTimer();

            m_nSyncSkipCount = 0;
            // When paused, the restart plays forward at speed 1 from syncTime. Otherwise it seeks
            // to syncTime at the current speed.
            if (m_nCurrentSyncSpeed == 0)
            {
                SynchronizePlaybackPlay(false, 1, syncTime);
            }
            else
            {
                SynchronizePlaybackSeek(syncTime);
            }

            StartSyncPlaybackTimer();
        }

        /// <summary>
        /// 해당 녹화서버의 영상을 모두 수신했는다는 flag를 초기화함.
        /// 타임스템프가 삭제되어 Unloading된 상황 등에서 사용됨.
        /// </summary>
        /// <param name="deviceUuid"></param>
        private void SynchronizePlaybackResetMediaReceiveFlag(Guid deviceUuid)
        {
            // Clears m_bSyncPlaybackMediaRecvedLock on every time-sync tile of the given device
            // only. Tiles of other devices keep their flag.
            List<BaseTile> listTiles = new List<BaseTile>();
            lock (m_TileCenter.TileList)
                listTiles = m_TileCenter.TileList.FindAll(
                    tile => tile is Tile &&
                    ((Tile)tile).Status.m_bTimeSyncMode == true &&
                    ((Tile)tile).Status.m_DeviceUuid == deviceUuid);

            foreach (Tile tile in listTiles)
            {
                tile.Status.m_bSyncPlaybackMediaRecvedLock = false;
            }
        }
        #endregion Sync playback methods
    }
}
