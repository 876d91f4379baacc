using System;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using mediaserver.recorder;
using mediaserver.weldelor.units;

namespace mediaserver.service.device
{
    public abstract partial class DeviceSession
    {
        /// <summary>
        /// Recording was asked for this channel (record start) and not stopped by a client. It
        /// survives a disconnect, so the device center restarts recording on reconnect.
        /// </summary>
        public bool IsRecordRequested;

        private readonly object _recorderLock = new object();

        private medis_record_status_e _recordStatus = medis_record_status_e.MEDIS_RECORD_STOPPED;

        public medis_record_status_e RecordStatus { get { return _recordStatus; } }

        private MediaReceiver GetOrAddRecordReceiver()
        {
            string camera = m_Uuid.ToString();
            MediaReceiver receiver = Lombok.recorder_service.GetMediaReceiver(camera);
            if (receiver == null)
            {
                receiver = new MediaReceiver();
                Lombok.recorder_service.GetOrAddMediaReceiver(camera, ref receiver);
                receiver = Lombok.recorder_service.GetMediaReceiver(camera);
            }
            return receiver;
        }

        /// <summary>
        /// The camera's record profile number (RECORD or RECORD_LOW, as the System Manager gives
        /// it); where the camera has none, the one recording uses (1 and 2 before it starts).
        /// </summary>
        public ushort RecordProfile(PROFILE_TYPE type)
        {
            Camera camera = Units.inst().GetChannel(m_Uuid) as Camera;
            ushort profile = camera == null ? (ushort)0 : camera.GetVideoProfile(type);
            RecordProfileInfo info = type == PROFILE_TYPE.RECORD_LOW ? _recLowInfo : _recHighInfo;
            return profile != 0 ? profile : info != null ? info.Profile : (ushort)(type == PROFILE_TYPE.RECORD_LOW ? 2 : 1);
        }

        /// <summary>
        /// Creates the channel's recorder (once), starts recording into it and opens the record
        /// stream of the camera's record profile (and of its low record profile with dual
        /// recording), whose frames the camera's MediaReceiver writes into the recorder.
        /// </summary>
        public unsafe void StartRecord()
        {
            MediaReceiver receiver = GetOrAddRecordReceiver();
            if (_recorder == null)
            {
                _recorder = (IRecorder*)Lombok.recorder_service.GetEngine().CreateRecorder(m_Uuid.ToString(), _recordEventHandler);
            }
            receiver.SetRecordInst(_recorder);
            if (_recHighInfo == null)
            {
                _recHighInfo = new RecordProfileInfo(receiver.SetNormalMediaID, true) { Profile = RecordProfile(PROFILE_TYPE.RECORD) };
            }
            if (_recLowInfo == null)
            {
                _recLowInfo = new RecordProfileInfo(receiver.SetLowMediaID, false) { Profile = RecordProfile(PROFILE_TYPE.RECORD_LOW) };
            }
            IsRecordRequested = true;
            ChangeRecordStatus(isSearchCheck: true);

            log.infof("[StartRecord] Uuid({0}) Profile({1}/{2}) Recording({3})", m_Uuid, _recHighInfo.Profile, _recLowInfo.Profile, _recordStatus);
            if (!_recHighInfo.WasOpenRequested)
            {
                OpenMediaForRecordAsync(_recHighInfo, receiver, (ushort)_channelIndex, 0, false);
            }
            if (Lombok.recorder_service.GetUseDualRecord() && !_recLowInfo.WasOpenRequested)
            {
                OpenMediaForRecordAsync(_recLowInfo, receiver, (ushort)_channelIndex, 0, false);
            }
        }

        /// <summary>
        /// Reopens the record stream of one profile (its profile number changed) with the camera's
        /// record profile number; the low one opens only with dual recording, as in StartRecord.
        /// </summary>
        public void RestartRecord(PROFILE_TYPE profileType)
        {
            RecordProfileInfo info = profileType == PROFILE_TYPE.LOW ? _recLowInfo : _recHighInfo;
            if (info == null)
            {
                return;
            }
            info.Profile = RecordProfile(profileType == PROFILE_TYPE.LOW ? PROFILE_TYPE.RECORD_LOW : PROFILE_TYPE.RECORD);
            log.infof("[RestartRecord] Uuid({0}) ProfileType({1}) Profile({2})", m_Uuid, profileType, info.Profile);
            if (info.CMID != 0)
            {
                CloseMediaForRecordAsync(info, (ushort)_channelIndex);
            }
            if (info.IsHighRecordProfile || Lombok.recorder_service.GetUseDualRecord())
            {
                OpenMediaForRecordAsync(info, GetOrAddRecordReceiver(), (ushort)_channelIndex, 0, false);
            }
        }

        /// <summary>
        /// Brings the recorder in line with the session: it records while recording is asked for,
        /// the device is connected and isSearchCheck allows it; otherwise it stops (the span closes).
        /// </summary>
        public unsafe void ChangeRecordStatus(bool isSearchCheck)
        {
            // DeleteRecorder frees the block on another thread; read and use it under the same lock.
            lock (_recorderLock)
            {
                if (_recorder == null)
                {
                    return;
                }
                CameraRecorder recorder = MediaRecorderEngine.Recorder(_recorder);
                if (isSearchCheck && IsRecordRequested && IsConnected())
                {
                    recorder.StartRecord();
                }
                else
                {
                    recorder.StopRecord();
                }
            }
        }

        /// <summary>Deletes the channel's recorder; unless isSkipDeleteDB also the camera's recorder data (and with isDeleteRecFile its recordings).</summary>
        public unsafe void DeleteRecorder(bool isSkipDeleteDB, bool isDeleteRecFile)
        {
            MediaReceiver receiver = Lombok.recorder_service.GetMediaReceiver(m_Uuid.ToString());
            if (receiver != null)
            {
                receiver.SetRecordInst(null);
                receiver.ResetNormalAndLowID();
            }
            // The device's disconnect event and the session's dispose may both get here at once.
            lock (_recorderLock)
            {
                if (_recorder != null)
                {
                    Lombok.recorder_service.GetEngine().DeleteRecorder(_recorder);
                    _recorder = null;
                }
            }
            if (_recHighInfo != null) _recHighInfo.WasOpenRequested = false;
            if (_recLowInfo != null) _recLowInfo.WasOpenRequested = false;
            if (!isSkipDeleteDB)
            {
                Lombok.recorder_service.Delete_Camera(m_Uuid.ToString(), isDeleteRecFile);
            }
            log.infof("[DeleteRecorder] Uuid({0}) SkipDeleteDB({1}) DeleteRecFile({2})", m_Uuid, isSkipDeleteDB, isDeleteRecFile);
        }

        /// <summary>Record status reported by the recorder (channelId: the camera uuid as an ANSI string).</summary>
        protected unsafe void RecodStatusChanged(BdNode* channelId, medis_record_status_e status, long time)
        {
            _recordStatus = status;
            log.infof("[RecordStatusChanged] Uuid({0}) Status({1}) Time({2})", m_Uuid, status, time);
        }

        protected unsafe void AiIVAStatusChanged(BdNode* channelId, BdNode* objectId, ai_iva_status_e status, AI_IVA_OCCUR_STATUS occurStatus, long time)
        {
            log.infof("[AiIVAStatusChanged] Uuid({0}) Status({1}) Occur({2}) Time({3})", m_Uuid, status, occurStatus, time);
        }

        /// <summary>Asks the device for its IV rules; the SDK surface in use has no such command, so there is nothing to ask.</summary>
        public void RequestGetIVRule()
        {
            log.debugf("[RequestGetIVRule] Uuid({0}) - not supported by the device SDK", m_Uuid);
        }
    }
}
