/*
 * Field holder for HTTP Digest authentication parameters such as realm, nonce, qop and nc, carried
 * as plain strings with no logic.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace DllSmClientMan
{
    class SmDigestAuthenticationInfoStubModel
    {
        public string userName;
        public string realm;
        public string nonce;
        public string uri;
        public string algorithm;
        public string response;
        public string opaque;
        public string qop;
        public string nc;
        public string cn;
        public string method;

        /// <summary>
        /// Sets every field to an empty string, so a newly built instance has no null fields.
        /// </summary>
        public SmDigestAuthenticationInfoStubModel()
        {
            userName = "";
            realm = "";
            nonce = "";
            uri = "";
            algorithm = "";
            response = "";
            opaque = "";
            qop = "";
            nc = "";
            cn = "";
            method = "";
        }
    }
}
