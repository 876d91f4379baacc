// TimeSynchronizeLibrary: the synchronized-playback helper of the absent console client, written
// from XScreen's calls. It keeps the sync mode, the sync time and speed, the cameras that take
// part (with their overlap track ids), and the last frame time per media it was handed.
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.TimeSynchronizeLibrary
{
    public class TimeSynchronizer
    {
        public delegate void StateNotification(MEDIA_CONTROL control, SYSTEM_TIME syncTime);

        private readonly object sync = new object();
        private readonly List<KeyValuePair<Guid, int>> cameras = new List<KeyValuePair<Guid, int>>();
        private readonly Dictionary<uint, SYSTEM_TIME> lastFrameTime = new Dictionary<uint, SYSTEM_TIME>();

        /// <summary>true: synchronized playback of several cameras; false: frame-by-frame playback.</summary>
        public TimeSynchronizer(bool synchronizedPlayback)
        {
            SynchronizedPlayback = synchronizedPlayback;
        }

        public bool SynchronizedPlayback { get; private set; }
        public bool InSyncMode { get; private set; }
        public MEDIA_CONTROL Control { get; private set; }
        public SYSTEM_TIME SyncTime { get; private set; }
        public int Speed { get; private set; }
        public bool NeedToShowLoadingImage { get; set; }
        public StateNotification onStateNotification { get; set; }

        public void BeginTimeSyncMode(MEDIA_CONTROL control, SYSTEM_TIME syncTime, int speed)
        {
            lock (sync) { InSyncMode = true; Control = control; SyncTime = syncTime; Speed = speed; }
            onStateNotification?.Invoke(control, syncTime);
        }

        public void EndTimeSyncMode()
        {
            lock (sync) { InSyncMode = false; cameras.Clear(); lastFrameTime.Clear(); }
        }

        public void DoSynchronization(MEDIA_CONTROL control, int speed)
        {
            lock (sync) { Control = control; Speed = speed; }
            onStateNotification?.Invoke(control, SyncTime);
        }

        public void SetSyncTime(SYSTEM_TIME syncTime) { lock (sync) SyncTime = syncTime; }

        public void SetCamerasWithOverlapTrackID(List<KeyValuePair<Guid, int>> camerasWithOverlapTrackID)
        {
            lock (sync)
                foreach (var c in camerasWithOverlapTrackID)
                {
                    cameras.RemoveAll(x => x.Key == c.Key);
                    cameras.Add(c);
                }
        }

        public List<KeyValuePair<Guid, int>> GetCamerasWithOverlapTrackID()
        {
            lock (sync) return new List<KeyValuePair<Guid, int>>(cameras);
        }

        public void RemoveCameras(List<Guid> cameraUIDs, bool isMediaClose)
        {
            lock (sync) cameras.RemoveAll(x => cameraUIDs.Contains(x.Key));
        }

        /// <summary>Media of a camera in the synchronized set: the time of its last frame is kept.</summary>
        public int OnMedia(MediaObj media)
        {
            if (media == null) return 0;
            lock (sync)
                foreach (var frame in media.m_lstFrame)
                    lastFrameTime[media.m_nMediaID] = frame.m_tRecTime;
            return 0;
        }

        /// <summary>A response to one of the synchronizer's requests (nothing to keep).</summary>
        public void OnResponse(RequestObj response) { }
    }
}
