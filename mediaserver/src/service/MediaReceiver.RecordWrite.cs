/*
 * Tracks which normal and low profile media IDs are open and writes received frames into the
 * camera's recorder. Live record frames and gap-recovery frames both go through WriteToRecorder.
 * It holds lockObj while it looks up the recorder for _recordInst and writes each frame at its
 * device time.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure;
using mediaserver.weldelor.objects;
using mediaserver.recorder;

namespace mediaserver.service
{
    public unsafe partial class MediaReceiver
    {
        public void SetNormalMediaID(uint mediaID, uint agentMID, uint profileNo)
        {
            log.debugf("MediaReceiver::SetNormalMediaID MID({0}) AgentMID({1}) Profile({2})", mediaID, agentMID, profileNo);
            _normalMediaID = mediaID;
            _normalMediaProfileNo = profileNo;
            // A media ID of zero marks the profile as closed, and any other value marks it as
            // open.
            _normalMediaOpenStatus = mediaID != 0;
        }

        public void SetLowMediaID(uint mediaID, uint agentMID, uint profileNo)
        {
            log.debugf("MediaReceiver::SetLowMediaID MID({0}) AgentMID({1}) Profile({2})", mediaID, agentMID, profileNo);
            _lowMediaID = mediaID;
            _lowMediaProfileNo = profileNo;
            _lowMediaOpenStatus = mediaID != 0;
        }

        /// <summary>
        /// Frames played back from the camera's own storage for a gap: each is written into the
        /// camera's recorder at its recording time (device UTC).
        /// </summary>
        public int OnAutoRecoveryBackupMediaReceive(MEDIA media)
        {
            return WriteToRecorder(media);
        }

        /// <summary>Live record stream frames of the normal or low profile.</summary>
        public int OnRecordMediaReceive(MEDIA media)
        {
            return WriteToRecorder(media);
        }

        private int WriteToRecorder(MEDIA media)
        {
            lock (lockObj)
            {
                // Without a record instance, the frames are dropped and -1 is returned.
                if (_recordInst == null)
                {
                    return -1;
                }
                CameraRecorder recorder = MediaRecorderEngine.Recorder(_recordInst);
                foreach (Frame frame in media.frames)
                {
                    // Device seconds since the Unix epoch set the write time, so 60 gives one
                    // minute past the epoch; a zero value falls back to the current UTC time.
                    DateTime utc = frame.m_nDeviceUtcTimeSec != 0
                        ? new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(frame.m_nDeviceUtcTimeSec)
                        : DateTime.UtcNow;
                    recorder.Write(utc, frame.rawLength);
                }
            }
            return 0;
        }
    }
}
