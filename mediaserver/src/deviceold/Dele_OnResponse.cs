/*
 * Callback type that takes an xns_request_tag pointer and returns an int.
 */
namespace mediaserver.deviceold
{
    public unsafe delegate int Dele_OnResponse(xns_request_tag* A_0);
}
