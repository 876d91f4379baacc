/*
 * Callback type that takes a sequence id and an error code and returns nothing.
 */
namespace mediaserver.deviceold
{
    public delegate void Dele_OnResMediaOpen(uint seqID, uint errorCode);
}
