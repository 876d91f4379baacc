/*
 * Callback type that takes a sequence id, an error code and a consecutive-sequence byte.
 */
namespace mediaserver.deviceold
{
    public delegate void Dele_OnResMediaControl(uint seqID, uint errorCode, byte consecutiveSeq);
}
