/*
 * Turns asynchronous replies from a lower client manager into blocking calls, and keeps a shared
 * event status up to date from pushed events. Request registers a waiter under the request's
 * sequence id in a locked table, passes the request to the client manager, and then waits on the
 * waiter's event until OnResponse stores a copy of the matching reply and signals it. OnEvent
 * handles RTSP session key events itself, ends the process on certain configuration events, and
 * hands every other event to UpdateEventStatus. UpdateEventStatus edits StatusManager.EventStatus
 * under a lock, compares it with a snapshot taken first, and passes each difference to the
 * subscribed handler. The two paths share no state with each other: requests use the waiter table,
 * and events use the static StatusManager and RtspSessionKeyManager objects.
 */
using Library.Logger;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using SSMClient;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using SunapiServerWeb.datastructure;

namespace SunapiServerWeb
{
    /// <summary>
    /// Implements IClientManager; each of the OnResponse, OnEvent and OnMedia callbacks returns 0
    /// on every path shown here. Each instance owns its own waiter table, so a reply is matched
    /// only if it reaches the same instance whose Request registered the waiter.
    /// </summary>
    public class SSMClient : IClientManager
    {
        /// <summary>
        /// Static, so one logger serves every instance of this class.
        /// </summary>
        private static readonly Logger _log = LogConfig.GET(typeof(SunapiServerWeb.SSMClient));

        /// <summary>
        /// One waiter exists for each blocking request, from just before the send until Request
        /// removes it. Its event starts unsignaled because of the false passed to AutoResetEvent.
        /// </summary>
        private class WaitResponseData
        {
            /// <summary>
            /// Holds the copy of the outgoing request until OnResponse swaps in a copy of the
            /// reply. Request reads this field only after WaitOne returns true, so only a signaled
            /// waiter's reply reaches the caller.
            /// </summary>
            public RequestObj Request;
            /// <summary>
            /// An AutoResetEvent releases a single waiting thread on Set and then returns to
            /// unsignaled. One waiter has only one thread blocked on it, so this is enough.
            /// </summary>
            public AutoResetEvent WaitEvent = new AutoResetEvent(false);
            public uint SendTick;

            /// <summary>
            /// The request is copied so that later changes to the caller's object do not alter what
            /// the waiter holds.
            /// </summary>
            public WaitResponseData(RequestObj request)
            {
                this.Request = request.Copy();
                this.SendTick = Win32API.GetTickCount();
            }
            /// <summary>
            /// The event is also disposed in Request; this finalizer covers waiters that are
            /// dropped without reaching that point.
            /// </summary>
            ~WaitResponseData()
            {
                this.WaitEvent.Dispose();
            }
        }

        /// <summary>
        /// Maps a sequence id to its pending waiter. An entry is added before the send and removed
        /// after the wait ends. Every read and write locks this dictionary instance itself, which
        /// is the only lock object used for it.
        /// </summary>
        private Dictionary<uint, WaitResponseData> _waitCommandList = new Dictionary<uint, WaitResponseData>();
        /// <summary>
        /// The lower layer that actually transmits requests. It is set once in the constructor and
        /// only read in Request.
        /// </summary>
        private BaseMan clientManager;

        /// <summary>
        /// The manager is not checked for null. With a null manager, the call in Request throws a
        /// NullReferenceException, which the catch there turns into RES_COMMON_CONNECTION_ERROR.
        /// </summary>
        public SSMClient(BaseMan ssmClientMan)
        {
            this.clientManager = ssmClientMan;
        }

        /// <summary>
        /// Matches a reply to its waiter by m_nSeqID alone; command and subcommand are only logged.
        /// Request also calls this method directly when sending fails, which reuses the same
        /// signaling path.
        /// </summary>
        public int OnResponse(RequestObj resObj)
        {
            // The log line is written before the lookup, so replies that match no waiter are still
            // logged.
            _log.Infof(String.Format("[OnResponse] CMD({0}/{1}) Seq({2}) ResCode({3})",
                resObj.m_nCommand, resObj.m_nSubCommand, resObj.m_nSeqID, resObj.m_nResCode));

            // OnResponse runs on the client library's callback thread while Request adds and
            // removes entries, so every access to the table takes this lock.
            lock (_waitCommandList)
            {
                WaitResponseData waitRes;
                // TryGetValue makes an unknown id a no-op instead of a KeyNotFoundException.
                if (_waitCommandList.TryGetValue(resObj.m_nSeqID, out waitRes))
                {
                    // The reply replaces the stored copy so the waiting caller gets the response's
                    // result code and data, not its own request.
                    waitRes.Request = resObj.Copy();
                    // This wakes the thread blocked in Request; a reply whose sequence id is not
                    // registered, such as one that came after a timeout, is dropped silently.
                    waitRes.WaitEvent.Set();
                }
            }
            // Returns 0 whether or not a waiter was found.
            return 0;
        }

        /// <summary>
        /// Dispatches on m_nCommand. The two session cases and the process-ending case are checked
        /// first, and only events matching none of them reach UpdateEventStatus.
        /// </summary>
        public int OnEvent(EventObj evtObj)
        {
            _log.Infof(String.Format("[OnEvent] CMD({0}/{1}) EvtContext({2}) EvtStatus({3}) ResCode({4})",
               evtObj.m_nCommand, evtObj.m_nSubCommand, evtObj.m_nEventContext, evtObj.m_nStatus, evtObj.m_nResCode));

            if (evtObj.m_nCommand == EVENT_TYPE.EVT_RTSP_SESSION_CREATED)
            {
                // Only the first entry of m_lstData is read; it must be a RtspSessionKeyInfo, or
                // the cast yields null and SessionKeyList throws.
                RtspSessionKeyManager.AddRtspSessionKey((evtObj.m_lstData[0] as RtspSessionKeyInfo).SessionKeyList);

            }
            else if (evtObj.m_nCommand == EVENT_TYPE.EVT_RTSP_SESSION_DELETED)
            {
                // A deleted-session event carries the keys in the same RtspSessionKeyInfo shape as
                // a created one. Each key is removed one by one, so an empty list removes nothing.
                var list = (evtObj.m_lstData[0] as RtspSessionKeyInfo).SessionKeyList;
                foreach (uint key in list)
                {
                    RtspSessionKeyManager.DeleteRtspSessionKey(key);
                }
            }
            else if (evtObj.m_nCommand == EVENT_TYPE.EVT_OBJECT_INFO
                || evtObj.m_nCommand == EVENT_TYPE.EVT_DATA_SYSTEM_RESET
                || (evtObj.m_nCommand == EVENT_TYPE.EVT_DATA_SYSTEM_CHANGE && evtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_VIDEO_ANALYTIC_SETTING_CHANGED)
                || (evtObj.m_nCommand == EVENT_TYPE.EVT_DATA_SYSTEM_CHANGE && evtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_PRETRACK_OPTION_CHANGED)
                || (evtObj.m_nCommand == EVENT_TYPE.EVT_DATA_SYSTEM_CHANGE && evtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_MEDIA_SETTING_CHANGED))
            {
                // Five conditions lead here: EVT_OBJECT_INFO, EVT_DATA_SYSTEM_RESET, and
                // EVT_DATA_SYSTEM_CHANGE with one of three subcommands (video analytic setting,
                // pretrack option, media setting). Any other EVT_DATA_SYSTEM_CHANGE subcommand
                // falls through to UpdateEventStatus.
                _log.Infof("[OnEvent] CMD({0}/{1}) Config Changed, Stop Process", evtObj.m_nCommand, evtObj.m_nSubCommand);
                var currentProcess = Process.GetCurrentProcess();
                // Any of these settings changes ends this process outright so that it can be
                // restarted with fresh configuration; nothing after this line runs and no reply is
                // sent.
                currentProcess.Kill();
            }
            else
            {
                // This covers channel, device status, log and the remaining system change events.
                // RTSP session events and the process-ending events never get here.
                UpdateEventStatus(evtObj);
            }
            return 0;
        }

        /// <summary>
        /// Media objects are not used by this class; the callback only returns 0.
        /// </summary>
        public int OnMedia(MediaObj medObj)
        {
            return 0;
        }

        /// <summary>
        /// The result is returned and also written into reqObj, which is passed by ref. On a
        /// matched reply the caller's variable is pointed at a copy of that reply. timeout is
        /// passed to WaitOne in milliseconds, where -1 means waiting without limit.
        /// </summary>
        public RES_CODE Request(ref RequestObj reqObj, int timeout = 60000)
        {
            // A zero sequence id means none was assigned yet; callers that set their own id keep
            // it, and that id must be unique among pending requests because Add throws on a
            // duplicate key.
            if (reqObj.m_nSeqID == 0)
            {
                reqObj.m_nSeqID = CommUtil.GetNextSeqID();
            }

            // False means the call blocks for a reply; only the PTZ check below sets it to true.
            bool useNoblockingRequest = false;

            // PTZ moves other than stop are sent fire-and-forget, so that repeated move commands
            // do not each block for a reply; a stop still waits.
            if (reqObj.m_nCommand == REQ_TYPE.REQ_DATA_SYSTEM_CONTROL)
            {
                // Only the first data item is checked. The as cast yields null for any other type,
                // so a system control request without a PtzCtrl waits like any other.
                PtzCtrl ptzCtrl = reqObj.m_lstData[0] as PtzCtrl;
                if (ptzCtrl != null)
                {
                    // A stop keeps the default blocking path, so the caller learns whether the
                    // stop was carried out.
                    if (ptzCtrl.m_nAction != PTZ_ACTION.PTZ_ACTION_STOP)
                    {
                        useNoblockingRequest = true;
                    }
                }
            }

            WaitResponseData waitResData = null;
            // The waiter is registered before sending so that a reply arriving before WaitOne
            // starts still finds its entry and sets the event.
            if (useNoblockingRequest == false)
            {
                // The constructor copies reqObj after the sequence id has been assigned above, so
                // the waiter's copy carries the same id that is used as the key.
                waitResData = new WaitResponseData(reqObj);
                lock (_waitCommandList)
                {
                    // This Add sits outside the try below. A duplicate-key exception therefore
                    // propagates to the caller of Request rather than being turned into a result
                    // code, and nothing has been sent at that point.
                    _waitCommandList.Add(reqObj.m_nSeqID, waitResData);
                }
            }

            // Starts as success so that only an error code from the lower layer, or a throw,
            // changes the path taken below.
            RES_CODE nSendRes = RES_CODE.RES_SUCCESS;
            try
            {
                // reqObj is passed by ref, so the lower layer may change it. Its int result is
                // cast directly to RES_CODE.
                nSendRes = (RES_CODE)this.clientManager.Request(ref reqObj);
            }
            catch (Exception e)
            {
                // A throw from the lower layer is reported as a connection error, so callers get a
                // result code and never an exception.
                nSendRes = RES_CODE.RES_COMMON_CONNECTION_ERROR;
                // The log records the connection error code just assigned, not any code the lower
                // layer might have set.
                _log.Exception(String.Format("[SendRequest] Exception -  CMD({0}/{1}) Seq({2}) ResCode({3})", reqObj.m_nCommand, reqObj.m_nSubCommand, reqObj.m_nSeqID, nSendRes), e);
            }

            // Any value other than RES_SUCCESS counts as a send failure, including codes the lower
            // layer returns without throwing.
            if (nSendRes != RES_CODE.RES_SUCCESS)
            {
                // The code is written into reqObj before OnResponse copies it, so the waiter's
                // stored copy carries the failure code too. A non-blocking PTZ request has no
                // waiter, and this code is simply returned.
                reqObj.m_nResCode = nSendRes;
                _log.Infof(String.Format("[SendRequest] ERROR - CMD({0}/{1}) Seq({2}) ResCode({3})",
                reqObj.m_nCommand, reqObj.m_nSubCommand, reqObj.m_nSeqID, nSendRes));
                // Sending fails here, so no reply will come; calling OnResponse signals the waiter
                // with the failed request, and the wait below is skipped anyway.
                OnResponse(reqObj);
            }
            else
            {
                // waitResData is null only for the non-blocking PTZ path chosen earlier.
                if (waitResData != null)
                {
                    // This blocks for up to timeout milliseconds, 60000 by default, or one minute;
                    // on timeout the caller's own request is returned with RES_COMMON_TIMEOUT.
                    if (waitResData.WaitEvent.WaitOne(timeout))
                    {
                        // The reply's own m_nResCode and data become the caller's. Because
                        // OnResponse found the waiter by sequence id, the copy carries the same
                        // m_nSeqID that is used for removal below.
                        reqObj = waitResData.Request.Copy();
                    }
                    else
                    {
                        // The caller's object keeps its own data and only the result code changes.
                        // A reply arriving between this timeout and the removal below updates only
                        // the waiter, which is then thrown away.
                        reqObj.m_nResCode = RES_CODE.RES_COMMON_TIMEOUT;
                    }
                }
                else
                {
                    // A non-blocking PTZ request counts as successful once it is sent, because no
                    // reply is awaited.
                    reqObj.m_nResCode = RES_CODE.RES_SUCCESS;
                }
            }

            // The entry is always removed, whether the request succeeded, failed or timed out, so
            // the table holds only requests still waiting.
            if (waitResData != null)
            {
                // Removing the entry under the lock before disposing the event means OnResponse
                // can no longer find this waiter. It therefore cannot call Set on a disposed
                // event.
                lock (_waitCommandList)
                {
                    _waitCommandList.Remove(reqObj.m_nSeqID);
                }
                // Disposes the event as soon as the waiter is out of the table, rather than
                // leaving it to the finalizer.
                waitResData.WaitEvent.Dispose();
            }

            // The returned code is one of four: the reply's code, the send failure code,
            // RES_COMMON_TIMEOUT, or RES_SUCCESS for a non-blocking PTZ request.
            return reqObj.m_nResCode;
        }

        /// <summary>
        /// Called only from OnEvent. It runs in three steps under one lock: snapshot the current
        /// state, apply the event through the switch below, then diff and notify. Every command,
        /// including ones the switch ignores, reaches the diff step.
        /// </summary>
        private void UpdateEventStatus(EventObj evtObj)
        {
            // The lock on the shared status object keeps the copy, the changes and the diff below
            // as one step against other readers that lock the same object.
            lock (StatusManager.EventStatus)
            {
                // This snapshot is taken before any change so that the change detection at the end
                // compares states from the same event.
                EventStatus oldEvent = StatusManager.EventStatus.Copy();

                // Each case changes the live StatusManager.EventStatus; oldEvent is left alone so
                // the later comparison can see what changed.
                switch (evtObj.m_nCommand)
                {
                    // Channel creation is the only place that adds entries to ChannelEvent,
                    // AudioOutput, AlarmInput, AlarmOutput and POSEvent. The device status, system
                    // change and log branches only update entries that already exist.
                    case EVENT_TYPE.EVT_DATA_CHANNEL:
                        // Channel creation builds the status entries; the other event kinds only
                        // update entries that already exist and ignore unknown channel numbers.
                        if (evtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_CREATED_START)
                        {
                            // sts is an alias of the live status object, not of the snapshot, so
                            // changes through it are seen by the diff.
                            EventStatus sts = StatusManager.EventStatus;
                            // Items that are not BaseUnit are skipped. Within a unit, only the
                            // four channel types checked below have any effect.
                            foreach (BaseObj obj in evtObj.m_lstData)
                            {
                                BaseUnit unit = obj as BaseUnit;
                                if (unit != null)
                                {
                                    if(unit.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_VIDEO)
                                    {
                                        ChannelEventInfo channelEventInfo;
                                        if (sts.ChannelEvent.TryGetValue(unit.Number, out channelEventInfo) == false)
                                        {
                                            // Entries are keyed by channel number, so a channel
                                            // created again keeps its existing event state and
                                            // only its camera status is refreshed.
                                            channelEventInfo = new ChannelEventInfo(true);
                                            // A new entry is added before the camera status update
                                            // below, so a first-time channel gets its status
                                            // filled in during this same event.
                                            sts.ChannelEvent.Add(unit.Number, channelEventInfo);
                                        }
                                        // For a video unit that is not a Camera, the as cast
                                        // passes null to UpdateCameraStatus.
                                        channelEventInfo.UpdateCameraStatus(unit as Camera);

                                        // Audio output entries are keyed by the same channel
                                        // number as ChannelEvent. They are added only for Camera
                                        // units and only once, so an existing entry keeps its
                                        // state.
                                        if ((unit is Camera) && (sts.AudioOutput.ContainsKey(unit.Number)) == false)
                                        {
                                            sts.AudioOutput.Add(unit.Number, new EventData(false));
                                        }
                                    }
                                    else if(unit.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_ALARM_IN)
                                    {
                                        // Only creation happens here. An alarm input that already
                                        // exists keeps its current state, unlike an alarm output,
                                        // whose state is reset from Status every time.
                                        if (sts.AlarmInput.ContainsKey(unit.Number) == false)
                                        {
                                            sts.AlarmInput.Add(unit.Number, new EventData(false));
                                        }
                                    }
                                    else if (unit.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_ALARM_OUT)
                                    {
                                        EventData alarmoutEvent;
                                        if(sts.AlarmOutput.TryGetValue(unit.Number, out alarmoutEvent) == false)
                                        {
                                            // Unlike the other entries, this one uses the
                                            // parameterless EventData constructor, and its Context
                                            // is set from the unit's Status straight afterwards.
                                            alarmoutEvent = new EventData();
                                            sts.AlarmOutput.Add(unit.Number, alarmoutEvent);
                                        }
                                        // An alarm output is active when the CBS_ON bit is set in
                                        // Status; other bits are ignored.
                                        alarmoutEvent.Context = (((long)unit.Status & (long)COND_BUTTON_STATUS.CBS_ON) == (long)COND_BUTTON_STATUS.CBS_ON) ? EVENT_CONTEXT.EVENT_CONTEXT_START : EVENT_CONTEXT.EVENT_CONTEXT_END;
                                    }
                                    else if (unit.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_POS_IN)
                                    {
                                        // The PosEvent is built with the unit's number. This is
                                        // the entry that POS keyword logs later look up by the
                                        // Epos unit's number.
                                        if (sts.POSEvent.ContainsKey(unit.Number) == false)
                                        {
                                            sts.POSEvent.Add(unit.Number, new PosEvent(unit.Number, true));
                                        }
                                    }
                                }
                            }
                        }
                        // Subcommands other than EVT_CREATED_START leave the status as it is for
                        // channel events.
                        break;
                    case EVENT_TYPE.EVT_DEVICE_STATUS:
                        // Only the created subcommand is handled; other device status subcommands
                        // change nothing.
                        if (evtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_CREATED_START)
                        {

                            // The event's Uuid is a parent whose children are devices, and each
                            // device's children are channels, so two lookups reach the cameras.
                            List<BaseUnit> deviceList = DataCenter.GetInstance().GetChannelsByParentUuid(evtObj.m_Uuid);
                            // A null list from either lookup is skipped, so an unknown parent Uuid
                            // changes nothing.
                            if (deviceList != null)
                            {
                                foreach (BaseUnit device in deviceList)
                                {
                                    List<BaseUnit> channelList = DataCenter.GetInstance().GetChannelsByParentUuid(device.Uuid);
                                    if (channelList != null)
                                    {
                                        foreach (BaseUnit channel in channelList)
                                        {
                                            ChannelEventInfo channelEventInfo;
                                            // Only video channels that already have a ChannelEvent
                                            // entry are refreshed. No entries are created here, so
                                            // a channel seen first in a device event stays
                                            // untracked until a channel creation event adds it.
                                            if ((channel.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_VIDEO)
                                                && (StatusManager.EventStatus.ChannelEvent.TryGetValue(channel.Number, out channelEventInfo) == true))
                                            {
                                                channelEventInfo.UpdateCameraStatus(channel as Camera);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Subcommands that OnEvent treats as process-ending never reach this case.
                    // Each data item only supplies a Uuid, and the current channel data is read
                    // from DataCenter.
                    case EVENT_TYPE.EVT_DATA_SYSTEM_CHANGE:
                        foreach (BaseObj obj in evtObj.m_lstData)
                        {
                            // A Uuid that DataCenter does not know is skipped.
                            BaseUnit channel = DataCenter.GetInstance().GetChannel(obj.Uuid);
                            if (channel != null)
                            {
                                if (channel.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_VIDEO)
                                {
                                    ChannelEventInfo channelEventInfo;
                                    if (StatusManager.EventStatus.ChannelEvent.TryGetValue(channel.Number, out channelEventInfo))
                                    {
                                        channelEventInfo.UpdateCameraStatus(channel as Camera);
                                    }
                                    // Recording start and stop set one system-wide flag, not a
                                    // per-channel one, and are applied once for each video channel
                                    // listed in the event.
                                    if(evtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_RECORD_START)
                                    {
                                        // For example, an EVT_RECORD_START event listing two video
                                        // channels sets Recording to START twice. The result is
                                        // the same as setting it once.
                                        StatusManager.EventStatus.SystemEvent.Recording.Context = EVENT_CONTEXT.EVENT_CONTEXT_START;
                                    }
                                    if (evtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_RECORD_STOP)
                                    {
                                        StatusManager.EventStatus.SystemEvent.Recording.Context = EVENT_CONTEXT.EVENT_CONTEXT_END;
                                    }
                                }
                                else if (channel.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_ALARM_OUT)
                                {
                                    EventData alarmoutEvent;
                                    // An alarm output missing from AlarmOutput is not added here.
                                    // Its state comes from the CBS_ON bit in Status, exactly as in
                                    // the channel creation branch.
                                    if (StatusManager.EventStatus.AlarmOutput.TryGetValue(channel.Number, out alarmoutEvent))
                                    {
                                        alarmoutEvent.Context = (((long)channel.Status & (long)COND_BUTTON_STATUS.CBS_ON) == (long)COND_BUTTON_STATUS.CBS_ON) ? EVENT_CONTEXT.EVENT_CONTEXT_START : EVENT_CONTEXT.EVENT_CONTEXT_END;
                                    }
                                }
                            }
                        }
                        // A config change is flagged with the URI of the video source settings, so
                        // clients know which settings to read again.
                        if (evtObj.m_nSubCommand == SUB_EVENT_TYPE.EVT_CONFIG_CHANGED)
                        {
                            // ConfigChange lives in SystemEvent, which is replaced after the diff
                            // when a subscriber exists. ChangedConfigURI is a field of EventStatus
                            // itself and is not cleared by that reset.
                            StatusManager.EventStatus.SystemEvent.ConfigChange.Context = EVENT_CONTEXT.EVENT_CONTEXT_START;
                            StatusManager.EventStatus.ChangedConfigURI = "media.cgi?msubmenu=videosource";
                        }
                        break;
                    // The braces give this case its own scope for log and unit. The break inside
                    // them ends the case.
                    case EVENT_TYPE.EVT_LOG:
                        {
                            // The first data item must be a Log; a missing or different object
                            // makes log null and throws on the next line.
                            Log log = evtObj.m_lstData[0] as Log;
                            // The log's type, context and both Uuids are written at debug level
                            // before any lookup, so logs that change nothing are still recorded.
                            _log.Debugf("[UpdateEventStatus] Evt({0}) Context({1}) Uuid({2}) PUuid({3})",
                                log.m_nType, log.EventContext, log.Uuid, log.ParentUuid);
                            // The channel or device is found by the log's Uuid. Its DataType then
                            // picks either the channel switch or the device switch below.
                            BaseUnit unit = DataCenter.GetInstance().GetChannel(log.Uuid);
                            if (unit != null)
                            {
                                ChannelEventInfo channelEventInfo;
                                // Channel logs need an existing ChannelEvent entry for that
                                // number; logs for unknown channels change nothing.
                                if ((unit.DataType == DATA_TYPE.DATA_TYPE_CHANNEL)
                                    && (StatusManager.EventStatus.ChannelEvent.TryGetValue(unit.Number, out channelEventInfo)))
                                {
                                    // Each channel case copies the log's EventContext straight
                                    // into one field, so a start log sets START and an end log
                                    // sets END. Log types not listed leave the entry unchanged.
                                    switch (log.m_nType)  // CHANNEL
                                    {
                                        // The four audio analytic detections each have their own
                                        // field under AudioAnalytics.
                                        case LOG_TYPE.LOG_TYPE_AUDIO_ANALYTIC_SCREAM_DETECTION:
                                            channelEventInfo.AudioAnalytics.Scream.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_AUDIO_ANALYTIC_GUNSHOT_DETECTION:
                                            channelEventInfo.AudioAnalytics.Gunshot.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_AUDIO_ANALYTIC_EXPLOSION_DETECTION:
                                            channelEventInfo.AudioAnalytics.Explosion.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_AUDIO_ANALYTIC_GLASS_BREAK_DETECTION:
                                            channelEventInfo.AudioAnalytics.GlassBreak.Context = log.EventContext;
                                            break;

                                        case LOG_TYPE.LOG_TYPE_POS_KEYWORD:
                                            // POS keyword logs arrive through the channel branch,
                                            // so an Epos unit also needs a ChannelEvent entry with
                                            // its number to be handled.
                                            Epos posunit = unit as Epos;
                                            // posunit is null when the unit is not an Epos, and in
                                            // that case the keyword log is ignored.
                                            PosEvent posEvent;
                                            // POSEvent entries exist only for units created as
                                            // CHANNEL_TYPE_POS_IN in the channel creation branch.
                                            if ((posunit != null) && (StatusManager.EventStatus.POSEvent.TryGetValue(posunit.Number, out posEvent)))
                                            {
                                                posEvent.KeywordMatch.Context = log.EventContext;
                                            }
                                            break;

                                        // EventStatus_MD_1ch
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALITYC_MOTION_DETECTION:
                                            // Motion, face, audio, fog and defocus detection,
                                            // together with the two SD card states below, are
                                            // per-channel fields set directly from the log's
                                            // context.
                                            channelEventInfo.MotionDetection.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_VIDEO_SENSOR_SCENE_FACE_DETECT:
                                            channelEventInfo.FaceDetection.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_AUDIO_ANALYTIC_AUDIO_DETECTION:
                                            channelEventInfo.AudioDetection.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALYTIC_SCENE_FOG_DETECTION:
                                            channelEventInfo.FogDetection.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALYTIC_SCENE_DEFOCUS_DETECTION:
                                            channelEventInfo.DefocusDetection.Context = log.EventContext;
                                            break;
                                        // SD recording failure and SD overflow map to the separate
                                        // fields SDFail and SDFull.
                                        case LOG_TYPE.LOG_TYPE_VIDEO_CHANNEL_SD_RECORDING_FAIL:
                                            channelEventInfo.SDFail.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_VIDEO_CHANNEL_SD_RECORDING_OVERFLOW:
                                            channelEventInfo.SDFull.Context = log.EventContext;
                                            break;

                                        // EventStatus_VA_1ch
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALYTIC_PASSING_DETECTION:
                                            // The seven video analytic detections each map to one
                                            // field under VideoAnalytics, from Passing through
                                            // Intrusion.
                                            channelEventInfo.VideoAnalytics.Passing.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALYTIC_ENTERING_DETECTION:
                                            channelEventInfo.VideoAnalytics.Entering.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALYTIC_EXITING_DETECTION:
                                            channelEventInfo.VideoAnalytics.Exiting.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALYTIC_APPEARING_DETECTION:
                                            channelEventInfo.VideoAnalytics.Appearing.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALYTIC_DISAPPEARING_DETECTION:
                                            channelEventInfo.VideoAnalytics.Disappearing.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALYTIC_LOITERING_DETECTION:
                                            channelEventInfo.VideoAnalytics.Loitering.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALYTIC_INTRUSION_DETECTION:
                                            channelEventInfo.VideoAnalytics.Intrusion.Context = log.EventContext;
                                            break;

                                        // EventStatus_TK_1ch
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALYTIC_PRETRACK:
                                            // Pretrack logs set the Tracking field.
                                            channelEventInfo.Tracking.Context = log.EventContext;
                                            break;

                                        // EventStatus_DI_1ch
                                        case LOG_TYPE.LOG_TYPE_SENSOR_NETWORK_INPUT_CHANGED:
                                            // Network input sensor logs set NetworkAlarmInput,
                                            // which is kept per channel.
                                            channelEventInfo.NetworkAlarmInput.Context = log.EventContext;
                                            break;

                                        // EventStatus_TD_1ch
                                        case LOG_TYPE.LOG_TYPE_VIDEO_ANALITYC_TAMPERING_DETECTION:
                                            // Tampering detection has its own per-channel field,
                                            // separate from the video analytics group.
                                            channelEventInfo.Tampering.Context = log.EventContext;
                                            break;
                                    }
                                }
                                else if (unit.DataType == DATA_TYPE.DATA_TYPE_DEVICE)
                                {
                                    // Device logs write to SystemEvent or to its RAID entries.
                                    // When a subscriber exists, SystemEvent is replaced after the
                                    // diff, so these values are reported as one-off changes.
                                    switch (log.m_nType)  // DEVICE
                                    {
                                        // EventStatus_SYS
                                        case LOG_TYPE.LOG_TYPE_BEEP_TONE:
                                        case LOG_TYPE.LOG_TYPE_VIDEO_SUMMARY_EVENT_ALARM:
                                        case LOG_TYPE.LOG_TYPE_SYSTEM_RECORDING_START:
                                        case LOG_TYPE.LOG_TYPE_SYSTEM_RECORDING_END:
                                        case LOG_TYPE.LOG_TYPE_SYSTEM_CONFIG_CHANGED_BY_MEDIA_API_EVENT:
                                        case LOG_TYPE.LOG_TYPE_SYSTEM_DAY_NIGHT_CHANGED:
                                        case LOG_TYPE.LOG_TYPE_INFO_DATA_STORAGE:
                                        case LOG_TYPE.LOG_TYPE_STORAGE_RECORDING_BLOCK:
                                        case LOG_TYPE.LOG_TYPE_STORAGE_ENCRYPT_BLOCK:
                                        case LOG_TYPE.LOG_TYPE_INFO_BEING_FACTORY_RESET:
                                        case LOG_TYPE.LOG_TYPE_SYSTEM_SMOKE_DETECTION:
                                        case LOG_TYPE.LOG_TYPE_INFO_UPDATE_MODE_COMPLETED:
                                        case LOG_TYPE.LOG_TYPE_INFO_BEING_UPDATE:
                                            // The thirteen log types listed above end here without
                                            // changing any status, the same as the default branch.
                                            break;

                                        case LOG_TYPE.LOG_TYPE_VIDEO_RECORD_FRAME_DROP:
                                            // Frame drop copies the log's context, so both its
                                            // start and its end are passed on.
                                            StatusManager.EventStatus.SystemEvent.RecordFrameDrop.Context = log.EventContext;
                                            break;

                                        case LOG_TYPE.LOG_TYPE_SYSTEM_FAN_NORMAL:
                                        case LOG_TYPE.LOG_TYPE_SYSTEM_FAN_ERROR:
                                            // The mapping is fixed by type: a FAN_NORMAL log
                                            // yields START and a FAN_ERROR log yields END. The
                                            // log's own EventContext is not used.
                                            EVENT_CONTEXT fanContext = (log.m_nType == LOG_TYPE.LOG_TYPE_SYSTEM_FAN_NORMAL) ? EVENT_CONTEXT.EVENT_CONTEXT_START : EVENT_CONTEXT.EVENT_CONTEXT_END;
                                            // The fan being reported is named in the extra info
                                            // under MESSAGE; a log without that entry changes
                                            // nothing.
                                            Dictionary<string, string> extraList = log.m_evtExtraInfo as Dictionary<string, string>;
                                            string key;
                                            // m_evtExtraInfo must actually be a Dictionary<string,
                                            // string>; any other type makes extraList null, and
                                            // the log is skipped.
                                            if ((extraList != null) && extraList.TryGetValue(MQ_EVENT_PARAM_KEY.MESSAGE, out key))
                                            {
                                                // The comparison is exact and case-sensitive. FAN1
                                                // sets CPUFanError, FAN3 sets LeftFanError and FAN4
                                                // sets RightFanError. FAN2 and any other name change
                                                // nothing.
                                                if (key == "FAN1")
                                                {
                                                    StatusManager.EventStatus.SystemEvent.CPUFanError.Context = fanContext;
                                                }
                                                else if (key == "FAN2")
                                                {
                                                }
                                                else if (key == "FAN3")
                                                {
                                                    StatusManager.EventStatus.SystemEvent.LeftFanError.Context = fanContext;
                                                }
                                                else if (key == "FAN4")
                                                {
                                                    StatusManager.EventStatus.SystemEvent.RightFanError.Context = fanContext;
                                                }

                                            }
                                            break;

                                        case LOG_TYPE.LOG_TYPE_VIDEO_DEVICE_FILTER_ON:
                                            // Filter on and filter off set fixed contexts, START
                                            // and END, and ignore the log's EventContext.
                                            StatusManager.EventStatus.SystemEvent.RecordFiltering.Context = EVENT_CONTEXT.EVENT_CONTEXT_START;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_VIDEO_DEVICE_FILTER_OFF:
                                            StatusManager.EventStatus.SystemEvent.RecordFiltering.Context = EVENT_CONTEXT.EVENT_CONTEXT_END;
                                            break;

                                        case LOG_TYPE.LOG_TYPE_DECODER_OVERWRITE_DECODING:
                                            // Overwrite decoding copies the log's context into
                                            // SystemEvent.
                                            StatusManager.EventStatus.SystemEvent.OverwriteDecoding.Context = log.EventContext;
                                            break;

                                        case LOG_TYPE.LOG_TYPE_SYSTEM_RECORD_DISK_ADD:
                                            // A record disk add sets RAIDDeviceAdd, while a RAID
                                            // add sets the separate RAIDRecordRestriction field.
                                            StatusManager.EventStatus.SystemEvent.RAIDDeviceAdd.Context = log.EventContext;
                                            break;
                                        case LOG_TYPE.LOG_TYPE_SYSTEM_RECORD_RAID_ADD:
                                            StatusManager.EventStatus.SystemEvent.RAIDRecordRestriction.Context = log.EventContext;
                                            break;

                                        case LOG_TYPE.LOG_TYPE_INFO_UPDATE_MODE_BEGINS:
                                            // Only the start of update mode is tracked here. The
                                            // completed and in-progress update logs fall in the
                                            // no-op group above.
                                            StatusManager.EventStatus.SystemEvent.BeingUpdate.Context = log.EventContext;
                                            break;

                                        case LOG_TYPE.LOG_TYPE_VIDEO_BATTARY_SHORT:
                                            StatusManager.EventStatus.SystemEvent.BatteryFail.Context = log.EventContext;
                                            break;

                                        case LOG_TYPE.LOG_TYPE_SYSTEM_SMPS_NORMAL:
                                        case LOG_TYPE.LOG_TYPE_SYSTEM_SMPS_ERROR:
                                            // Same fixed mapping as the fans: an SMPS_NORMAL log
                                            // yields START and an SMPS_ERROR log yields END.
                                            StatusManager.EventStatus.SystemEvent.DualSMPSFail.Context = (log.m_nType == LOG_TYPE.LOG_TYPE_SYSTEM_SMPS_NORMAL) ? EVENT_CONTEXT.EVENT_CONTEXT_START : EVENT_CONTEXT.EVENT_CONTEXT_END;
                                            break;

                                        case LOG_TYPE.LOG_TYPE_RAID_ENABLED:
                                            {
                                                // m_nParam picks which RAID the log refers to; a
                                                // value GetRaidEvent does not resolve is ignored.
                                                RaidEvent raidEvent = StatusManager.EventStatus.SystemEvent.GetRaidEvent(evtObj.m_nParam);
                                                // A null result means GetRaidEvent did not resolve
                                                // m_nParam, and the log is ignored. Note that
                                                // m_nParam is read from the event, not from the log.
                                                if (raidEvent != null)
                                                {
                                                    raidEvent.RAIDEnable.Context = log.EventContext;
                                                }

                                            }
                                            break;

                                        case LOG_TYPE.LOG_TYPE_RAID_CONFIG_CHANGED:
                                            {
                                                RaidEvent raidEvent = StatusManager.EventStatus.SystemEvent.GetRaidEvent(evtObj.m_nParam);
                                                if (raidEvent != null)
                                                {
                                                    // Configuration changes set RAIDSetup on the RAID
                                                    // entry that m_nParam selects.
                                                    raidEvent.RAIDSetup.Context = log.EventContext;
                                                }

                                            }
                                            break;
                                        case LOG_TYPE.LOG_TYPE_RAID_BUILD_FAIL:
                                            {
                                                RaidEvent raidEvent = StatusManager.EventStatus.SystemEvent.GetRaidEvent(evtObj.m_nParam);
                                                if (raidEvent != null)
                                                {
                                                    // A build failure copies the log's context into
                                                    // RAIDBuildFail.
                                                    raidEvent.RAIDBuildFail.Context = log.EventContext;
                                                }

                                            }
                                            break;
                                        case LOG_TYPE.LOG_TYPE_RAID_BUILD_FINISHED:
                                        case LOG_TYPE.LOG_TYPE_RAID_BUILD_START:
                                            {
                                                RaidEvent raidEvent = StatusManager.EventStatus.SystemEvent.GetRaidEvent(evtObj.m_nParam);
                                                if (raidEvent != null)
                                                {
                                                    // Both build logs write RAIDBuilding with a fixed
                                                    // value: FINISHED yields START and START yields END.
                                                    raidEvent.RAIDBuilding.Context = (log.m_nType == LOG_TYPE.LOG_TYPE_RAID_BUILD_FINISHED) ? EVENT_CONTEXT.EVENT_CONTEXT_START : EVENT_CONTEXT.EVENT_CONTEXT_END;
                                                }
                                                break;
                                            }
                                        case LOG_TYPE.LOG_TYPE_RAID_BUILD_CANCEL:
                                            {
                                                RaidEvent raidEvent = StatusManager.EventStatus.SystemEvent.GetRaidEvent(evtObj.m_nParam);
                                                if (raidEvent != null)
                                                {
                                                    // Cancelling a build sets RAIDBuildCancel from the
                                                    // log's context.
                                                    raidEvent.RAIDBuildCancel.Context = log.EventContext;
                                                }

                                            }
                                            break;
                                        case LOG_TYPE.LOG_TYPE_RAID_DEGRADED:
                                            {
                                                RaidEvent raidEvent = StatusManager.EventStatus.SystemEvent.GetRaidEvent(evtObj.m_nParam);
                                                if (raidEvent != null)
                                                {
                                                    // Degraded and failed states go to the separate
                                                    // fields RAIDDegrade and RAIDFail, each taken from
                                                    // the log's context.
                                                    raidEvent.RAIDDegrade.Context = log.EventContext;
                                                }

                                            }
                                            break;
                                        case LOG_TYPE.LOG_TYPE_RAID_FAIL:
                                            {
                                                RaidEvent raidEvent = StatusManager.EventStatus.SystemEvent.GetRaidEvent(evtObj.m_nParam);
                                                if (raidEvent != null)
                                                {
                                                    raidEvent.RAIDFail.Context = log.EventContext;
                                                }

                                            }
                                            break;
                                        // Any other device log type changes nothing.
                                        default:
                                            break;
                                    }
                                }
                            }

                            break;
                        }
                    // Commands with no case here change nothing, but they still go through the
                    // change check below.
                    default:
                        break;
                }

                // Changes are computed and reported only when someone is subscribed; without a
                // subscriber SystemEvent is not reset, so its values stay.
                if(StatusManager.EventStatusChangedEvent != null)
                {
                    // The snapshot from before the switch is compared with the live status, so
                    // only changes made by this one event are reported.
                    List<EventStatus> changedEvent = EventStatus.GetChangedEventStatus(oldEvent, StatusManager.EventStatus);
                    // SystemEvent is replaced with a new instance after every diff, so system
                    // events are reported once as changes and not kept as lasting state.
                    StatusManager.EventStatus.SystemEvent = new SystemEventInfo(true);
                    // A null result sends no notifications, but SystemEvent has already been reset
                    // by this point.
                    if (changedEvent != null)
                    {
                        // Each changed status is passed to the subscriber in list order, one call
                        // per item.
                        foreach (EventStatus sts in changedEvent)
                        {
                            // Subscribers run inside the status lock, so they must not block on
                            // work that needs this lock from another thread.
                            StatusManager.EventStatusChangedEvent(sts);
                        }
                    }
                }
            }
        }
    }
}
