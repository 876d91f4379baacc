/*
 * Carries RTSP authentication data: digest-style fields plus a lock time and failure count. Copy
 * is complete because every field is a string or uint.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class RtspAuthority : BaseObj
    {
        public string command;
        public string nonce;
        public string uri;
        public string realm;
        public string username;
        public string response;
        public uint remainLockTime;
        public uint failCount;

        public RtspAuthority Copy()
        {
            return (RtspAuthority)MemberwiseClone();
        }
    }
}
