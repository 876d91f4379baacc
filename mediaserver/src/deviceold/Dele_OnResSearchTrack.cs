/*
 * Callback type that takes a sequence id, long start and end times, and a track-id pointer.
 */
namespace mediaserver.deviceold
{
    using std;

    public unsafe delegate void Dele_OnResSearchTrack(uint seqID, long startTime, long endTime, iu* totalTrackID);
}
