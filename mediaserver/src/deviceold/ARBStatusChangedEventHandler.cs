/*
 * Callback type that takes a channel pointer, an ARB status and a long time.
 */
namespace mediaserver.deviceold
{
    using mediaserver.recorder;
    using std;

    public unsafe delegate void ARBStatusChangedEventHandler(bv* channelId, medis_arb_status_e status, long time);
}
