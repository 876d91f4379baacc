/*
 * Adds HTTP Digest authentication to Nancy through two hooks. A before-request hook redirects
 * plain HTTP to HTTPS when Config.HttpsMode is OPTION, parses the Authorization header into a
 * DigestAuthenticationInfo and asks the configured IUserValidator for an identity. The numeric
 * RES_CODE in that identity's first claim decides between continuing, a 490 USER_LOCK response or
 * a 401. An after-request hook then turns any 401 into a Digest challenge whose nonce is hashed
 * with MD5 or SHA-256 from the current DateTime ticks and Config.ModelName, and the nonce is not
 * stored here.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Nancy;
using Nancy.Bootstrapper;
using Nancy.IO;
using Nancy.Responses;
using Nancy.Security;
using Services.DataService;
using SunapiServerWeb;
using SunapiServerWeb.Utility;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Nancy.Authentication.Digest
{
    /// <summary>
    /// Provides Digest Authentication for Nancy.
    /// </summary>
    public static class DigestAuthentication
    {
        /// <summary>
        /// Matched case-insensitively at the start of the Authorization header and written first in
        /// the challenge.
        /// </summary>
        private const string SCHEME = "Digest";
        /// <summary>
        /// Shared signature of EncodeMD5 and StrongPW.Enc_Sha256, so makeNonce can pick either one
        /// at run time.
        /// </summary>
        private delegate string MakeHashCallback(string s);

        /// <summary>
        /// Enables Digest authentication for the application.
        /// </summary>
        /// <param name="pipelines">Pipelines to add handlers to (usually "this")</param>
        /// <param name="configuration">Digest authentication configuration used by the handler.</param>
        public static void Enable(IPipelines pipelines, DigestAuthenticationConfiguration configuration)
        {
            if (pipelines == null)
            {
                throw new ArgumentNullException("pipelines");
            }

            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            // The credential hook goes to the start of BeforeRequest, so it runs ahead of other
            // before-hooks. The prompt hook goes to the end of AfterRequest, so it runs after the
            // after-hooks registered so far and sees their status code.
            pipelines.BeforeRequest.AddItemToStartOfPipeline(GetCredentialRetrievalHook(configuration));
            pipelines.AfterRequest.AddItemToEndOfPipeline(GetAuthenticationPromptHook(configuration));
        }

        /// <summary>
        /// Enables Digest authentication for an individual module.
        /// </summary>
        /// <param name="module">Module to add handlers to (usually "this")</param>
        /// <param name="configuration">Digest authentication configuration used by the handler.</param>
        public static void Enable(INancyModule module, DigestAuthenticationConfiguration configuration)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }

            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            // RequiresAuthentication adds its own check to module.Before. The credential hook is
            // then placed at the start of that pipeline, so CurrentUser is set before that check
            // reads it.
            module.RequiresAuthentication();
            module.Before.AddItemToStartOfPipeline(GetCredentialRetrievalHook(configuration));
            module.After.AddItemToEndOfPipeline(GetAuthenticationPromptHook(configuration));
        }

        /// <summary>
        /// Returning null lets Nancy go on to the route, and any returned Response ends the request
        /// early.
        /// </summary>
        private static Func<NancyContext, Response> GetCredentialRetrievalHook(DigestAuthenticationConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            return context =>
            {
                // https 모드이고 웹 요청이 https 가 아닌 경우에 https 로 redirection 합니다.
                if (Config.HttpsMode == RENSATO.SSM.Libraries.DataStructure.HTTPS_MODE.OPTION && context.Request.Url.Scheme == "http")
                {
                    var uri = new Uri(context.Request.Url);
                    return new RedirectResponse(new Uri("https://" + uri.Host + ":" + Config.HttpsPort + uri.PathAndQuery).ToString());
                }

                // Holds the RES_CODE from the validator's first claim, or UNAUTHORIZED when the
                // header is absent or malformed or no identity comes back.
                var userIdentity = RetrieveCredentials(context, configuration);
                if (userIdentity == RES_CODE.SUCCESS)
                {
                    return null;
                }
                else if (userIdentity == RES_CODE.AES_ERROR_USER_LOCK)
                {
                    // Locked accounts get the non-standard status 490 with the body USER_LOCK;
                    // because it is not 401, the prompt hook adds no challenge to it.
                    return new Response
                    {
                        StatusCode = (HttpStatusCode)490,
                        Contents = s =>
                        {
                            // UnclosableStreamWrapper lets the writer be disposed without closing
                            // Nancy's response stream.
                            using (var writer = new StreamWriter(new UnclosableStreamWrapper(s), Encoding.UTF8))
                            {
                                writer.Write("USER_LOCK");
                            }
                        }
                    };
                }

                // Every other code, UNAUTHORIZED included, becomes a bare 401 that the prompt hook
                // later fills in.
                return HttpStatusCode.Unauthorized;
            };
        }

        /// <summary>
        /// Acts on every 401, whether it came from the credential hook, another hook or a route.
        /// </summary>
        private static Action<NancyContext> GetAuthenticationPromptHook(DigestAuthenticationConfiguration configuration)
        {
            return context =>
            {
                if (context.Response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Each challenge gets a fresh nonce hashed with
                    // Config.DefaultDigestAlgorithmType, while the advertised name comes from
                    // Config.DefaultDigestAlgorithm. The opaque value is a fixed constant and qop
                    // is always auth.
                    context.Response.Headers["WWW-Authenticate"] = string.Format("{0} realm=\"{1}\", qop=\"auth\",nonce=\"{2}\", opaque=\"{3}\", algorithm=\"{4}\"", SCHEME, configuration.Realm, makeNonce(Config.DefaultDigestAlgorithmType), "5ccc069c403ebaf9f0171e9517f40e41", Config.DefaultDigestAlgorithm);
                }
            };
        }

        /// <summary>
        /// Sets context.CurrentUser whenever the validator returns an identity, even when the
        /// resulting code is not SUCCESS.
        /// </summary>
        private static RES_CODE RetrieveCredentials(NancyContext context, DigestAuthenticationConfiguration configuration)
        {
            var authInfo = ExtractCredentialsFromHeaders(context.Request);
            if (authInfo != null)
            {
                var identity = configuration.UserValidator.Validate(authInfo);
                if (identity != null)
                {
                    context.CurrentUser = identity;

                    int resCode = 0;
                    // Only the first claim is read, so claims "5","x" return (RES_CODE)5. A
                    // non-numeric first claim breaks out, and an identity with no claims skips the
                    // loop; both end as UNAUTHORIZED.
                    foreach (var claim in identity.Claims)
                    {
                        if (!int.TryParse(claim, out resCode))
                        {
                            break;
                        }

                        return (RES_CODE)resCode;
                    }
                }
            }

            return RES_CODE.UNAUTHORIZED;
        }

        /// <summary>
        /// Returns null unless the header starts with Digest and every field value that
        /// AttributeUtility reports for the parsed info is non-blank.
        /// </summary>
        private static DigestAuthenticationInfo ExtractCredentialsFromHeaders(Request request)
        {
            var authHeader = request.Headers.Authorization;

            if (string.IsNullOrEmpty(authHeader))
            {
                return null;
            }

            if (!authHeader.StartsWith(SCHEME, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            try
            {
                var info = new DigestAuthenticationInfo();

                int startIdx = 0;
                // Counts the headers ahead of Authorization, relying on Headers.Values enumerating
                // in the same order as Headers.Keys.
                foreach (var k in request.Headers.Keys)
                {
                    if (k.StartsWith("Authorization", StringComparison.OrdinalIgnoreCase)) break;
                    startIdx++;
                }

                // foreach 문을 사용하는 경우 단일 요청이 아닌 경우 중복으로 데이터가 입력되는 문제가 있음
                var vs = request.Headers.Values.GetEnumerator();
                vs.Reset();
                // A fresh enumerator sits before the first element, so MoveNext runs startIdx + 1
                // times; with Authorization as the third header (startIdx 2), it stops on the
                // third value list.
                for (int i = 0; i <= startIdx; i++) vs.MoveNext();
                // Each item is one part of the Authorization value. The name prefix is cut off,
                // then leading spaces and '=' and the surrounding quotes are trimmed, so
                // realm="cam" yields cam.
                foreach (var s in vs.Current)
                {
                    // Parts with unrecognised names are ignored, and a name given twice keeps its
                    // last value.
                    if (s.StartsWith("Digest username", StringComparison.OrdinalIgnoreCase))
                    {
                        info.userName = s.Substring("Digest username".Length).TrimStart(' ', '=').Trim('"');
                    }
                    else if (s.StartsWith("realm", StringComparison.OrdinalIgnoreCase))
                    {
                        info.realm = s.Substring("realm".Length).TrimStart(' ', '=').Trim('"');
                    }
                    else if (s.StartsWith("nonce", StringComparison.OrdinalIgnoreCase))
                    {
                        info.nonce = s.Substring("nonce".Length).TrimStart(' ', '=').Trim('"');
                    }
                    else if (s.StartsWith("uri", StringComparison.OrdinalIgnoreCase))
                    {
                        info.uri = s.Substring("uri".Length).TrimStart(' ', '=').Trim('"');
                    }
                    else if (s.StartsWith("qop", StringComparison.OrdinalIgnoreCase))
                    {
                        info.qop = s.Substring("qop".Length).TrimStart(' ', '=').Trim('"');
                    }
                    else if (s.StartsWith("nc", StringComparison.OrdinalIgnoreCase))
                    {
                        info.nc = s.Substring("nc".Length).TrimStart(' ', '=').Trim('"');
                    }
                    else if (s.StartsWith("cnonce", StringComparison.OrdinalIgnoreCase))
                    {
                        info.cNonce = s.Substring("cnonce".Length).TrimStart(' ', '=').Trim('"');
                    }
                    else if (s.StartsWith("response", StringComparison.OrdinalIgnoreCase))
                    {
                        info.response = s.Substring("response".Length).TrimStart(' ', '=').Trim('"');
                    }
                    else if (s.StartsWith("opaque", StringComparison.OrdinalIgnoreCase))
                    {
                        info.opaque = s.Substring("opaque".Length).TrimStart(' ', '=').Trim('"');
                    }
                    else if (s.StartsWith("algorithm", StringComparison.OrdinalIgnoreCase))
                    {
                        info.algorithm = s.Substring("algorithm".Length).TrimStart(' ', '=').Trim('"');
                    }
                }

                // A client that omits algorithm is given the configured default before the blank
                // check runs.
                if (string.IsNullOrEmpty(info.algorithm))
                    info.algorithm = Config.DefaultDigestAlgorithm;

                info.method = request.Method;

                // One null, empty or whitespace field value is enough to reject the whole header.
                foreach (var kv in AttributeUtility.GetFieldWithValue(info.GetType(), info))
                {
                    if (string.IsNullOrWhiteSpace(kv.Value))
                    {
                        return null;
                    }
                }

                return info;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// A single static StrongPW instance supplies the SHA-256 callback for every nonce.
        /// </summary>
        static StrongPW strongPW = new StrongPW();

        /// <summary>
        /// Joins the current DateTime ticks, etag and Config.ModelName with colons and hashes the
        /// text; ticks 1000, etag abc and model M hash 1000:abc:M. Any algorithm other than SHA_256
        /// uses MD5.
        /// </summary>
        private static string makeNonce(DIGEST_ALGORITHM algorithm, string etag = "")
        {
            MakeHashCallback makeHash = null;
            switch (algorithm)
            {
                case DIGEST_ALGORITHM.MD5:
                    makeHash = EncodeMD5;
                    break;
                case DIGEST_ALGORITHM.SHA_256:
                    makeHash = strongPW.Enc_Sha256;
                    break;
                default:
                    makeHash = EncodeMD5;
                    break;
            }

            return makeHash(DateTime.Now.Ticks.ToString() + ":" + etag + ":" + Config.ModelName);
        }

        /// <summary>
        /// Encode String to MD5
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string EncodeMD5(string str)
        {
            // Hashes the ASCII bytes of str and writes each of the 16 hash bytes as two hex
            // digits, giving 32 lowercase characters. Characters outside ASCII are encoded as '?'
            // before hashing.
            StringBuilder sb = new StringBuilder();
            byte[] sArray = Encoding.ASCII.GetBytes(str);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] bytes = md5.ComputeHash(sArray);
            for (int i = 0; i < bytes.Length; i++)
            {
                sb.Append(bytes[i].ToString("X2"));
            }

            md5.Dispose();
            return sb.ToString().ToLower();
        }
    }
}
