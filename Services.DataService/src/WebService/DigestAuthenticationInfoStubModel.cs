/*
 * Bundles the values of an HTTP Digest authentication exchange: user, realm, nonce, uri,
 * algorithm, response, opaque, qop, nc, client nonce and method. The constructor is the only way
 * the class sets them.
 */
namespace Services.DataService.WebService
{
    public class DigestAuthenticationInfoStubModel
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
        /// <summary>
        /// The field is named cn, but the constructor fills it from the cNonce argument.
        /// </summary>
        public string cn;
        public string method;

        /// <summary>
        /// Copies each of the eleven arguments, in order, into its field without any check, so null
        /// or empty values pass through unchanged.
        /// </summary>
        public DigestAuthenticationInfoStubModel(string userName, string realm , string nonce , string uri , string algorithm , string response , string opaque , string qop , string nc , string cNonce, string method)
        {
            this.userName = userName;
            this.realm = realm;
            this.nonce = nonce;
            this.uri = uri;
            this.algorithm = algorithm;
            this.response = response;
            this.opaque = opaque;
            this.qop = qop;
            this.nc = nc;
            this.cn = cNonce;
            this.method = method;
        }
    }
}
