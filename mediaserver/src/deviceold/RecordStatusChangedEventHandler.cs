/*
 * Callback type that takes a channel pointer, a record status and a long time.
 */
namespace mediaserver.deviceold
{
    using mediaserver.recorder;
    using std;

    public unsafe delegate void RecordStatusChangedEventHandler(bv* channelId, medis_record_status_e status, long time);
}
