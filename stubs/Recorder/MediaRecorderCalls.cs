// Stand-in for the native media recorder engine (not served): the calls RecorderService makes on
// its MediaRecorder* (names as the code calls them). MediaRecorder is the media server's own opaque
// 8-byte block, which this assembly cannot name, so the calls are extension methods on the block
// the pointer points at (recorder->kpt() is (*recorder).kpt()); kpu() stores a handle to a
// MediaRecorderEngine in the block and the other calls use that engine.
using System;
using System.Runtime.InteropServices;

namespace mediaserver.recorder
{
    public static unsafe class MediaRecorderCalls
    {
        static MediaRecorderEngine E<T>(ref T block) where T : unmanaged
        {
            fixed (T* p = &block)
                return MediaRecorderEngine.From(p);
        }

        /// <summary>Constructs the engine in the block; returns the block.</summary>
        public static T* kpu<T>(this ref T block) where T : unmanaged
        {
            if (sizeof(T) < IntPtr.Size)
                throw new InvalidOperationException("block too small for the engine handle");
            fixed (T* p = &block)
            {
                *(IntPtr*)p = GCHandle.ToIntPtr(GCHandle.Alloc(new MediaRecorderEngine()));
                return p;
            }
        }

        /// <summary>Start: cameras may record.</summary>
        public static void kpt<T>(this ref T block) where T : unmanaged { E(ref block).Start(); }
        /// <summary>Stop (RecorderService.stop, config import: false; config initialize: true, which also resets the settings).</summary>
        public static void kps<T>(this ref T block, bool resetConfig) where T : unmanaged { E(ref block).Stop(resetConfig); }

        public static uint kpm<T>(this ref T block) where T : unmanaged { return E(ref block).TrackID; }
        public static bool kph<T>(this ref T block) where T : unmanaged { return E(ref block).UseDualRecord; }
        public static uint kpg<T>(this ref T block) where T : unmanaged { return E(ref block).RecFileSize; }
        public static bool kpf<T>(this ref T block) where T : unmanaged { return E(ref block).UseOverwrite; }
        public static uint kpe<T>(this ref T block) where T : unmanaged { return E(ref block).MinFreeSpace; }
        public static uint kpd<T>(this ref T block) where T : unmanaged { return E(ref block).MaxPreRec; }
        public static bool kpc<T>(this ref T block) where T : unmanaged { return E(ref block).UseEncrypt; }

        public static void koy<T>(this ref T block, uint recFileSize) where T : unmanaged { E(ref block).RecFileSize = recFileSize; }
        public static void kox<T>(this ref T block, uint minFreeSpace) where T : unmanaged { E(ref block).MinFreeSpace = minFreeSpace; }
        public static void kow<T>(this ref T block, bool useOverwrite) where T : unmanaged { E(ref block).UseOverwrite = useOverwrite; }
        public static void kov<T>(this ref T block, bool useDualRecord) where T : unmanaged { E(ref block).UseDualRecord = useDualRecord; }
        public static void kou<T>(this ref T block, bool useEncrypt) where T : unmanaged { E(ref block).UseEncrypt = useEncrypt; }

        // Searches held until deleted: overlap track, calendar, timeline (the engine answers these),
        // AI, bestshot, face, bestshot time range, forensic, backup size (the engine answers none).
        public static void kok<T>(this ref T block, uint seqID) where T : unmanaged { E(ref block).DeleteSearch("overlap", seqID); }
        public static void koi<T>(this ref T block, uint seqID) where T : unmanaged { E(ref block).DeleteSearch("calendar", seqID); }
        public static void kog<T>(this ref T block, uint seqID) where T : unmanaged { E(ref block).DeleteSearch("timeline", seqID); }
        public static void kod<T>(this ref T block, uint csSeqID, uint csSessID) where T : unmanaged { E(ref block).DeleteAISearch(csSeqID, csSessID, null); }
        public static void koe<T>(this ref T block, uint csSeqID, uint csSessID, uint seqID) where T : unmanaged { E(ref block).DeleteAISearch(csSeqID, csSessID, seqID); }
        public static void kob<T>(this ref T block, uint seqID) where T : unmanaged { E(ref block).DeleteSearch("bestshot", seqID); }
        public static void koa<T>(this ref T block, uint seqID) where T : unmanaged { E(ref block).DeleteSearch("face", seqID); }
        public static void kny<T>(this ref T block, uint seqID) where T : unmanaged { E(ref block).DeleteSearch("bestshot_time", seqID); }
        public static void knw<T>(this ref T block, uint seqID) where T : unmanaged { E(ref block).DeleteSearch("forensic", seqID); }
        public static void knu<T>(this ref T block, uint seqID) where T : unmanaged { E(ref block).DeleteSearch("backup_size", seqID); }

        /// <summary>Playback close: 0 when the media was open. The stand-in engine plays nothing back,
        /// so no media ID is open and the answer is -1.</summary>
        public static int kns<T>(this ref T block, uint mediaID) where T : unmanaged { E(ref block); return -1; }

        /// <summary>Buzzer off: the stand-in engine has no buzzer, so nothing sounds.</summary>
        public static void knh<T>(this ref T block) where T : unmanaged { E(ref block); }
    }
}
