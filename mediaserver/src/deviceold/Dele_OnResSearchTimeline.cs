/*
 * Callback type that takes a sequence id and a pointer to timelines.
 */
namespace mediaserver.deviceold
{
    using std;

    public unsafe delegate void Dele_OnResSearchTimeline(uint seqID, iw* timelines);
}
