// Stand-in for the native media recorder engine (not served): the engine behind the media server's
// MediaRecorder (made by kpu()). It keeps the record settings, per-camera recorders that start and
// stop recording, the spans each camera recorded (in memory), and the searches it answered until
// they are deleted. Calendar, timeline and overlap-track searches answer from the recorded spans.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace mediaserver.recorder
{
    /// <summary>One recorded span of a camera, UTC.</summary>
    public sealed class RecordRange
    {
        public DateTime Start, End;
        public uint TrackID;
    }

    public sealed unsafe class MediaRecorderEngine
    {
        sealed class Search
        {
            public string Kind;
            public uint SeqID, CsSeqID, CsSessID;
        }

        public uint RecFileSize, MinFreeSpace, MaxPreRec;
        public bool UseOverwrite, UseDualRecord, UseEncrypt;
        public uint TrackID = 1;
        public bool Started { get; private set; }

        readonly Dictionary<string, List<RecordRange>> records = new Dictionary<string, List<RecordRange>>();
        readonly List<CameraRecorder> recorders = new List<CameraRecorder>();
        readonly List<Search> searches = new List<Search>();

        internal MediaRecorderEngine()
        {
            ResetConfig();
        }

        void ResetConfig()
        {
            RecFileSize = 256;
            MinFreeSpace = 1024;
            MaxPreRec = 5;
            UseOverwrite = true;
            UseDualRecord = false;
            UseEncrypt = false;
        }

        /// <summary>The engine of a MediaRecorder block that kpu() made.</summary>
        public static MediaRecorderEngine From(void* mediaRecorder)
        {
            return (MediaRecorderEngine)GCHandle.FromIntPtr(*(IntPtr*)mediaRecorder).Target;
        }

        internal void Start()
        {
            lock (this) Started = true;
        }

        /// <summary>Stops every camera's recording and drops the open searches; resetConfig also
        /// puts the record settings back to their defaults.</summary>
        internal void Stop(bool resetConfig)
        {
            List<CameraRecorder> open;
            lock (this)
            {
                Started = false;
                searches.Clear();
                if (resetConfig)
                    ResetConfig();
                open = new List<CameraRecorder>(recorders);
            }
            foreach (CameraRecorder r in open)
                r.StopRecord();
        }

        /// <summary>A per-camera recorder (the block the media server keeps as IRecorder*).
        /// onRecordStatus: function pointer of the RecordStatusChangedEventHandler shape, or IntPtr.Zero.</summary>
        public void* CreateRecorder(string cameraUuid, IntPtr onRecordStatus)
        {
            CameraRecorder r = new CameraRecorder(this, cameraUuid, onRecordStatus);
            lock (this) recorders.Add(r);
            IntPtr* block = (IntPtr*)Marshal.AllocHGlobal(IntPtr.Size);
            *block = GCHandle.ToIntPtr(GCHandle.Alloc(r));
            return block;
        }

        public static CameraRecorder Recorder(void* recorder)
        {
            return (CameraRecorder)GCHandle.FromIntPtr(*(IntPtr*)recorder).Target;
        }

        /// <summary>Stops the recorder and frees its block; the recorded spans stay.</summary>
        public void DeleteRecorder(void* recorder)
        {
            CameraRecorder r = Recorder(recorder);
            r.StopRecord();
            lock (this) recorders.Remove(r);
            GCHandle.FromIntPtr(*(IntPtr*)recorder).Free();
            Marshal.FreeHGlobal((IntPtr)recorder);
        }

        /// <summary>Removes a camera's recorded spans; false when it had none.</summary>
        public bool DeleteRecords(string cameraUuid)
        {
            lock (this) return records.Remove(cameraUuid);
        }

        internal List<RecordRange> Ranges(string cameraUuid)
        {
            if (!records.TryGetValue(cameraUuid, out List<RecordRange> list))
                records.Add(cameraUuid, list = new List<RecordRange>());
            return list;
        }

        void Open(string kind, uint seqID)
        {
            searches.RemoveAll(s => s.Kind == kind && s.SeqID == seqID);
            searches.Add(new Search { Kind = kind, SeqID = seqID });
        }

        internal void DeleteSearch(string kind, uint seqID)
        {
            lock (this) searches.RemoveAll(s => s.Kind == kind && s.SeqID == seqID);
        }

        internal void DeleteAISearch(uint csSeqID, uint csSessID, uint? seqID)
        {
            lock (this) searches.RemoveAll(s => s.Kind == "ai" && s.CsSeqID == csSeqID && s.CsSessID == csSessID && (seqID == null || s.SeqID == seqID));
        }

        /// <summary>Searches answered and not yet deleted.</summary>
        public int OpenSearchCount
        {
            get { lock (this) return searches.Count; }
        }

        /// <summary>Recorded spans of the camera that meet [start, end] (UTC), cut to it; a span still
        /// being recorded ends now.</summary>
        public List<RecordRange> SearchTimeline(uint seqID, string cameraUuid, DateTime start, DateTime end)
        {
            lock (this)
            {
                Open("timeline", seqID);
                return Clip(cameraUuid, start, end);
            }
        }

        List<RecordRange> Clip(string cameraUuid, DateTime start, DateTime end)
        {
            List<RecordRange> list = new List<RecordRange>();
            if (!records.TryGetValue(cameraUuid, out List<RecordRange> ranges))
                return list;
            DateTime now = DateTime.UtcNow;
            foreach (RecordRange r in ranges)
            {
                DateTime s = r.Start > start ? r.Start : start;
                DateTime e = r.End == DateTime.MaxValue ? now : r.End;
                if (e > end)
                    e = end;
                if (s <= e)
                    list.Add(new RecordRange { Start = s, End = e, TrackID = r.TrackID });
            }
            return list;
        }

        /// <summary>Bit d-1 set when day d of the month (local time of this machine) has recordings.</summary>
        public uint SearchCalendar(uint seqID, string cameraUuid, int year, int month)
        {
            lock (this)
            {
                Open("calendar", seqID);
                uint mask = 0;
                for (int d = 1; d <= DateTime.DaysInMonth(year, month); d++)
                {
                    DateTime day = new DateTime(year, month, d, 0, 0, 0, DateTimeKind.Local);
                    if (Clip(cameraUuid, day.ToUniversalTime(), day.AddDays(1).ToUniversalTime().AddTicks(-1)).Count > 0)
                        mask |= 1u << (d - 1);
                }
                return mask;
            }
        }

        /// <summary>One range per recording track within [start, end]: first start to last end of its spans.</summary>
        public List<RecordRange> SearchOverlapTrack(uint seqID, string cameraUuid, DateTime start, DateTime end)
        {
            lock (this)
            {
                Open("overlap", seqID);
                List<RecordRange> tracks = new List<RecordRange>();
                foreach (RecordRange r in Clip(cameraUuid, start, end))
                {
                    RecordRange t = tracks.Find(x => x.TrackID == r.TrackID);
                    if (t == null)
                        tracks.Add(new RecordRange { Start = r.Start, End = r.End, TrackID = r.TrackID });
                    else
                    {
                        if (r.Start < t.Start) t.Start = r.Start;
                        if (r.End > t.End) t.End = r.End;
                    }
                }
                return tracks;
            }
        }
    }

    /// <summary>One camera's recorder: StartRecord opens a span now, StopRecord closes it; Write adds
    /// the second of a frame it is given (a backed-up frame from the camera's storage fills a gap).</summary>
    public sealed unsafe class CameraRecorder
    {
        readonly MediaRecorderEngine engine;
        readonly IntPtr onRecordStatus;
        public readonly string CameraUuid;
        public bool Recording { get; private set; }
        public ulong WrittenFrames, WrittenBytes;

        internal CameraRecorder(MediaRecorderEngine engine, string cameraUuid, IntPtr onRecordStatus)
        {
            this.engine = engine;
            CameraUuid = cameraUuid;
            this.onRecordStatus = onRecordStatus;
        }

        /// <summary>False when the engine was not started (kpt) or already recording.</summary>
        public bool StartRecord()
        {
            lock (engine)
            {
                if (!engine.Started || Recording)
                    return false;
                Recording = true;
                engine.Ranges(CameraUuid).Add(new RecordRange { Start = DateTime.UtcNow, End = DateTime.MaxValue, TrackID = engine.TrackID });
            }
            Raise(medis_record_status_e.MEDIS_RECORD_RECORDING);
            return true;
        }

        public void StopRecord()
        {
            lock (engine)
            {
                if (!Recording)
                    return;
                Recording = false;
                foreach (RecordRange r in engine.Ranges(CameraUuid))
                    if (r.End == DateTime.MaxValue)
                        r.End = DateTime.UtcNow;
            }
            Raise(medis_record_status_e.MEDIS_RECORD_STOPPED);
        }

        public void Write(DateTime frameUtc, int size)
        {
            DateTime t = new DateTime(frameUtc.Ticks - frameUtc.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
            lock (engine)
            {
                WrittenFrames++;
                WrittenBytes += (ulong)size;
                List<RecordRange> ranges = engine.Ranges(CameraUuid);
                foreach (RecordRange r in ranges)
                {
                    if (t >= r.Start.AddSeconds(-2) && (r.End == DateTime.MaxValue || t <= r.End.AddSeconds(2)))
                    {
                        if (t < r.Start) r.Start = t;
                        if (t > r.End && r.End != DateTime.MaxValue) r.End = t;
                        return;
                    }
                }
                ranges.Add(new RecordRange { Start = t, End = t, TrackID = engine.TrackID });
                ranges.Sort((a, b) => a.Start.CompareTo(b.Start));
            }
        }

        void Raise(medis_record_status_e status)
        {
            if (onRecordStatus == IntPtr.Zero)
                return;
            IntPtr id = Marshal.StringToHGlobalAnsi(CameraUuid);
            try
            {
                ((delegate* unmanaged[Cdecl]<void*, medis_record_status_e, long, void>)onRecordStatus)((void*)id, status, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            }
            finally
            {
                Marshal.FreeHGlobal(id);
            }
        }
    }
}
