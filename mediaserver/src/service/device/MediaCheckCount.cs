/*
 * A plain set of counters for live and playback media, skipped items, audio sent to devices and
 * byte totals, all held in public fields that callers update directly.
 */
namespace mediaserver.service.device
{
    public class MediaCheckCount
    {
        public int videoCount;
        public int audioCount;
        public int metadataCount;
        public int metaImageCount;
        public int videoSkipCount;
        public int audioSkipCount;
        public int metadataSkipCount;
        public int metaImageSkipCount;

        public int playbackVideoCount;
        public int playbackAudioCount;
        public int playbackMetadataCount;
        public int playbackVideoSkipCount;
        public int playbackAudioSkipCount;
        public int playbackMetadataSkipCount;

        public int audioBroadcastSendToDeviceCount;
        public int audioSendToDeviceCount;

        /// <summary>
        /// The byte totals are ulong while the item counters are int, so the totals have far more
        /// room before they wrap.
        /// </summary>
        public ulong mediaRecvBytes;
        public ulong mediaSendBytes;


        public MediaCheckCount()
        {
            // The constructor reuses Reset, so a new counter and a reset one start from the same
            // all-zero state.
            Reset();
        }

        public void Reset()
        {
            videoCount = 0;
            audioCount = 0;
            metadataCount = 0;
            metaImageCount = 0;
            videoSkipCount = 0;
            audioSkipCount = 0;
            metadataSkipCount = 0;
            metaImageSkipCount = 0;

            playbackVideoCount = 0;
            playbackAudioCount = 0;
            playbackMetadataCount = 0;
            playbackVideoSkipCount = 0;
            playbackAudioSkipCount = 0;
            playbackMetadataSkipCount = 0;

            audioBroadcastSendToDeviceCount = 0;
            audioSendToDeviceCount = 0;

            mediaRecvBytes = 0;
            mediaSendBytes = 0;
        }
    }
}
