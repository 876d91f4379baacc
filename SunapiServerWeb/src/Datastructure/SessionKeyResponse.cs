/*
 * Wraps one session key and renders it as a single "SessionKey=value" line with no trailing line
 * break.
 */
using System;

namespace SunapiServerWeb.Datastructure
{
    public class SessionKeyResponse : ISunapiResponse
    {
        public string SessionKey;
        public SessionKeyResponse() { }
        public SessionKeyResponse(string sessionKey) { SessionKey = sessionKey; }
        public override string ToText()
        {
            return String.Format("SessionKey={0}", SessionKey);
        }
    }
}
