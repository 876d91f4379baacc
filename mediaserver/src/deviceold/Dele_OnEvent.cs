/*
 * Callback type that takes an xns_event_tag pointer and returns an int.
 */
namespace mediaserver.deviceold
{
    public unsafe delegate int Dele_OnEvent(xns_event_tag* A_0);
}
