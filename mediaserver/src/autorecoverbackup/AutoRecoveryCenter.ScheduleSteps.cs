namespace mediaserver.autorecoverbackup
{
    using RENSATO.SSM.Libraries.DataStructure;
    using RENSATO.SSM.Libraries.DataStructure.Control;
    using mediaserver.deviceold;
    using mediaserver.weldelor.objects;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using MediaReq = mediaserver.weldelor.objects.MediaReq;

    /// <summary>State of the backup schedule: idle, or one step of one camera waiting for its answer.</summary>
    public enum AUTORECOVERYBACKUP_STATUS
    {
        AUTORECOVERYBACKUP_IDLE = 0,
        AUTORECOVERYBACKUP_RUNNING,
    }

    /// <summary>
    /// Steps of one camera's backup: find the camera's track that overlaps the gap, find its
    /// recordings in the gap (timeline), play them back from the camera into the recorder, close.
    /// </summary>
    public enum REQ_AUTORECOVERYBACKUP_STEP
    {
        REQ_AUTORECOVERYBACKUP_OVERLAP = 0,
        REQ_AUTORECOVERYBACKUP_TIMELINE,
        REQ_AUTORECOVERYBACKUP_MEDIAOPEN,
        REQ_AUTORECOVERYBACKUP_MEDIACLOSE,
    }

    /// <summary>One camera gap (disconnect .. reconnect, UTC time_t) on the backup schedule.</summary>
    public class Channel
    {
        public ulong _key;
        public string _cameraGuid;
        public int _disConntectTime;
        public int _reConnectTime;
        public int _trackId;
        public int _isDSTOn;
        public int _isDSTOverlap;
        public uint _SeqID;
        public int _mid;
        public int _cameraStatus;
        public int _cameraTrackID = -1;
        public REQ_AUTORECOVERYBACKUP_STEP _requestCurrentStep;
        public uint _requestTick;
    }

    /// <summary>The cameras waiting for backup, worked one at a time.</summary>
    public class Schedule
    {
        public List<Channel> _cameraList = new List<Channel>();
        public AUTORECOVERYBACKUP_STATUS _arbStatus = AUTORECOVERYBACKUP_STATUS.AUTORECOVERYBACKUP_IDLE;

        public void init()
        {
            _arbStatus = AUTORECOVERYBACKUP_STATUS.AUTORECOVERYBACKUP_IDLE;
        }
    }

    public partial class AutoRecoveryCenter
    {
        /// <summary>Milliseconds a step may wait for its answer before it is tried again.</summary>
        public uint _responseTimeoutMillisec = 30000;

        /// <summary>
        /// Worker: while the schedule is idle, starts the current step of the first camera on it.
        /// The answer (OnResponse) moves the camera to its next step and sets the schedule idle again.
        /// </summary>
        private void AutoRecoveryBackupScheduleThread()
        {
            try
            {
                while (m_bARBStartThread)
                {
                    Channel channel = null;
                    lock (_schedule)
                    {
                        if (_deviceCenterInstance != null && _schedule._arbStatus == AUTORECOVERYBACKUP_STATUS.AUTORECOVERYBACKUP_IDLE && _schedule._cameraList.Count > 0)
                        {
                            channel = _schedule._cameraList[0];
                            _schedule._arbStatus = AUTORECOVERYBACKUP_STATUS.AUTORECOVERYBACKUP_RUNNING;
                            channel._requestTick = Win32API.GetTickCount();
                        }
                    }
                    if (channel != null)
                    {
                        try
                        {
                            RunStep(channel);
                        }
                        catch (Exception e)
                        {
                            log.exception(string.Format("AutoRecoveryCenter step({0}) channel=({1})", channel._requestCurrentStep, channel._cameraGuid), e);
                            DeleteScheduleCamera(channel, true);
                            ARBScheduleStatus(AUTORECOVERYBACKUP_STATUS.AUTORECOVERYBACKUP_IDLE);
                        }
                    }
                    Thread.Sleep(200);
                }
            }
            catch (ThreadAbortException)
            {
            }
        }

        private void RunStep(Channel channel)
        {
            switch (channel._requestCurrentStep)
            {
                case REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_OVERLAP:
                    RequestOverlapTrackID(channel);
                    break;
                case REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_TIMELINE:
                    GetTimeLine(channel);
                    break;
                case REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_MEDIAOPEN:
                    AutoRecoveryBackupMediaOpen(channel);
                    break;
                case REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_MEDIACLOSE:
                    channel._SeqID = AutoRecoveryBackupMediaClose(channel._cameraGuid);
                    break;
            }
        }

        /// <summary>
        /// Answers of the steps (and the end of the backup playback, MEDIA_STOP). A failed answer
        /// counts a retry; after five the camera leaves the schedule and its DB row is deleted.
        /// </summary>
        public int OnResponse(RequestObj res)
        {
            RemoveRequestObj(res.m_nSeqID);
            Channel channel = GetChannel(res.m_nSeqID);
            if (channel == null && res.m_lstData.Count > 0 && res.m_lstData[0] is MediaReq endReq)
            {
                channel = GetChannelMID(endReq.m_nMediaID);
            }
            if (channel == null)
            {
                return -1;
            }

            if (channel._requestCurrentStep == REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_MEDIACLOSE)
            {
                // The backup media is gone either way (closed now, or already ended by the device).
                RemoveMediaRequestObj((uint)channel._mid);
                mediaserver.service.Lombok.recorder_service.SetARBMediaID(channel._cameraGuid, 0, 0);
                FinishCamera(channel);
                ARBScheduleStatus(AUTORECOVERYBACKUP_STATUS.AUTORECOVERYBACKUP_IDLE);
                return 0;
            }

            if (res.m_nResCode != RES_CODE.OK)
            {
                log.infof("AutoRecoveryCenter::OnResponse() CMD({0}) channel=({1}) failed ({2})", res.m_nCommand, channel._cameraGuid, res.m_nResCode);
                if (!UpdateARBRetryCountToDB(channel._key))
                {
                    FinishCamera(channel);
                }
                ARBScheduleStatus(AUTORECOVERYBACKUP_STATUS.AUTORECOVERYBACKUP_IDLE);
                return 0;
            }

            switch (channel._requestCurrentStep)
            {
                case REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_OVERLAP:
                    {
                        SearchOverlapTrack overlap = res.m_lstData.Find(o => o is SearchOverlapTrack) as SearchOverlapTrack;
                        if (overlap == null || overlap.m_lstTrackID.Count == 0)
                        {
                            // Nothing recorded by the camera across the gap: nothing to back up.
                            FinishCamera(channel);
                            break;
                        }
                        channel._cameraTrackID = overlap.m_lstTrackID[0];
                        channel._requestCurrentStep = REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_TIMELINE;
                        break;
                    }
                case REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_TIMELINE:
                    {
                        SearchTime timeline = res.m_lstData.Find(o => o is SearchTime) as SearchTime;
                        if (timeline == null || timeline.m_lstRecData.Count == 0)
                        {
                            FinishCamera(channel);
                            break;
                        }
                        channel._requestCurrentStep = REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_MEDIAOPEN;
                        break;
                    }
                case REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_MEDIAOPEN:
                    {
                        MediaReq mediaReq = res.m_lstData.Count > 0 ? res.m_lstData[0] as MediaReq : null;
                        if (res.m_nCommand == REQ_TYPE.MEDIA_STOP)
                        {
                            // The camera's playback reached the end of the gap.
                            channel._requestCurrentStep = REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_MEDIACLOSE;
                            break;
                        }
                        if (mediaReq != null)
                        {
                            channel._mid = (int)mediaReq.m_nMediaID;
                            mediaserver.service.Lombok.recorder_service.SetARBMediaID(channel._cameraGuid, mediaReq.m_nMediaID, mediaReq.m_nProfile);
                            AddMediaRequestObj(mediaReq);
                        }
                        // Stays RUNNING until the playback ends.
                        return 0;
                    }
            }
            ARBScheduleStatus(AUTORECOVERYBACKUP_STATUS.AUTORECOVERYBACKUP_IDLE);
            return 0;
        }

        private void FinishCamera(Channel channel)
        {
            log.infof("AutoRecoveryCenter::FinishCamera() channel=({0})", channel._cameraGuid);
            RemoveTAutoRecoveryBackupToDB(channel);
            DeleteScheduleCamera(channel, true);
        }

        /// <summary>
        /// Timer (every 5 s): a step whose answer has not come within the timeout is given up and
        /// the schedule set idle, so the worker sends it again (the retry count limits how often).
        /// </summary>
        public void ResponseCheckTime(object source)
        {
            if (!m_bARBResponseCheck)
            {
                return;
            }
            Channel late = null;
            lock (_schedule)
            {
                if (_schedule._arbStatus != AUTORECOVERYBACKUP_STATUS.AUTORECOVERYBACKUP_RUNNING || _schedule._cameraList.Count == 0)
                {
                    return;
                }
                Channel channel = _schedule._cameraList[0];
                // A running backup playback has no answer to wait for.
                if (channel._requestCurrentStep == REQ_AUTORECOVERYBACKUP_STEP.REQ_AUTORECOVERYBACKUP_MEDIAOPEN && channel._mid != 0)
                {
                    return;
                }
                if (Win32API.GetTickDiff(channel._requestTick, Win32API.GetTickCount()) > _responseTimeoutMillisec)
                {
                    late = channel;
                }
            }
            if (late != null)
            {
                log.infof("AutoRecoveryCenter::ResponseCheckTime() SEQ({0}) channel=({1}) no answer", late._SeqID, late._cameraGuid);
                RemoveRequestObj(late._SeqID);
                if (!UpdateARBRetryCountToDB(late._key))
                {
                    FinishCamera(late);
                }
                ARBScheduleStatus(AUTORECOVERYBACKUP_STATUS.AUTORECOVERYBACKUP_IDLE);
            }
        }
    }
}
