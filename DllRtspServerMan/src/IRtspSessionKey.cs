/*
 * Declares the operations for adding, counting and deleting RTSP session keys.
 */
namespace DllRtspServerMan
{
    internal interface IRtspSessionKey
    {
        void AddSessionKey(uint sessionKey);

        int GetSessionCount(string sessionKey);

        void DeleteSessionKey(uint sessionKey);
    }
}
