// Stand-in for the System Manager's side of the client's sign-in rules, written from the client code:
// - passwords and user IDs travel in the project's StrongPW form (016 StrongPW.cs, 021
//   WebServiceStub.EncryptPassword): upper-case hex of a random 16-byte IV followed by the AES-128
//   CBC cipher text under the all-zero key;
// - requests are signed "TSMC|TSM base64(session:hex HMAC-SHA256(key = login secret,
//   "<path?query>:<x-ssm-date>"))" (023 WebServiceManager.GenerateHttpAuthorization);
// - web users are checked by HTTP digest (RFC 2617 / 7616) with MD5 or SHA-256.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SystemManagerStandIn
{
    public static class SmCrypto
    {
        private static readonly byte[] KEY = new byte[16];

        public static string Encrypt(string plain)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = KEY;
                aes.GenerateIV();
                byte[] data = Encoding.UTF8.GetBytes(plain ?? "");
                using (ICryptoTransform enc = aes.CreateEncryptor())
                {
                    byte[] all = aes.IV.Concat(enc.TransformFinalBlock(data, 0, data.Length)).ToArray();
                    return BitConverter.ToString(all).Replace("-", "");
                }
            }
        }

        /// <summary>Reverses Encrypt; false when the text is not in that form.</summary>
        public static bool TryDecrypt(string hex, out string plain)
        {
            plain = null;
            if (hex == null || hex.Length < 64 || hex.Length % 32 != 0) return false;
            try
            {
                byte[] data = new byte[hex.Length / 2];
                for (int i = 0; i < data.Length; i++) data[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = KEY;
                    aes.IV = data.Take(16).ToArray();
                    using (ICryptoTransform dec = aes.CreateDecryptor())
                        plain = Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 16, data.Length - 16));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The value itself when it is not in the encrypted form (a client that sends it plain).</summary>
        public static string Plain(string value)
        {
            string plain;
            return TryDecrypt(value, out plain) ? plain : value;
        }

        public static string HmacHex(string key, string message)
        {
            using (HMACSHA256 h = new HMACSHA256(Encoding.UTF8.GetBytes(key ?? "")))
                return Hex(h.ComputeHash(Encoding.UTF8.GetBytes(message)));
        }

        /// <summary>
        /// Expected digest response; null for an algorithm the clients do not send.
        /// </summary>
        public static string DigestResponse(string algorithm, string user, string realm, string password,
            string method, string uri, string nonce, string nc, string cnonce, string qop)
        {
            string alg = (algorithm ?? "MD5").Trim().ToUpperInvariant();
            bool sess = alg.EndsWith("-SESS");
            if (sess) alg = alg.Substring(0, alg.Length - 5);
            Func<string, string> H;
            if (alg == "MD5" || alg == "") H = s => Hash(MD5.Create(), s);
            else if (alg == "SHA-256" || alg == "SHA256") H = s => Hash(SHA256.Create(), s);
            else return null;

            string ha1 = H(user + ":" + realm + ":" + password);
            if (sess) ha1 = H(ha1 + ":" + nonce + ":" + cnonce);
            string ha2 = H(method + ":" + uri);
            return string.IsNullOrEmpty(qop)
                ? H(ha1 + ":" + nonce + ":" + ha2)
                : H(ha1 + ":" + nonce + ":" + nc + ":" + cnonce + ":" + qop + ":" + ha2);
        }

        private static string Hash(HashAlgorithm alg, string s)
        {
            using (alg) return Hex(alg.ComputeHash(Encoding.UTF8.GetBytes(s)));
        }

        private static string Hex(byte[] bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }
    }
}
