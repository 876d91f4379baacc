/*
 * Adds HTTP Digest authentication to a Nancy application or module through two hooks. A
 * before-request hook reads the Authorization header into an eleven-field credential array. If the
 * array carries a fresh nonce that this process signed, the hook passes the array to the
 * configured user validator, which may set the current user. An after-request hook adds a
 * WWW-Authenticate challenge with a new signed nonce to every 401 response. It marks the challenge
 * stale when the rejected request's nonce was genuine but too old. Nonces hold their issue time,
 * so no server-side nonce store is kept.
 */
namespace Nancy.Authentication.Digest
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Security.Cryptography;

    using Nancy.Bootstrapper;
    using Nancy.Security;

    /// <summary>
    /// Provides Digest authentication for a Nancy application.
    /// </summary>
    public static class DigestAuthentication
    {
        /// <summary>
        /// Gets the Digest authentication scheme.
        /// </summary>
        private const string SCHEME = "Digest";

        /// <summary>
        /// Signs the nonces this process issues: a nonce is its issue time (16 hex digits) and the
        /// time's HMAC under a key made at start, so no other nonce is taken.
        /// </summary>
        private static readonly HMACSHA256 NonceHash = new HMACSHA256();

        /// <summary>
        /// How long an issued nonce is accepted; a later answer gets a new challenge marked stale.
        /// </summary>
        private static readonly TimeSpan NonceLifetime = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Enables Digest authentication.
        /// </summary>
        /// <param name="pipelines">The pipelines to apply Digest authentication to.</param>
        /// <param name="configuration">The Digest authentication configuration.</param>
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

            // Added at the start so credentials are read before any other before-request item, and
            // the current user is set before anything that checks it.
            pipelines.BeforeRequest
               .AddItemToStartOfPipeline(GetCredentialRetrievalHook(configuration));

            // Added at the end so the challenge is written after every other after-request item
            // has settled the status code.
            pipelines.AfterRequest
               .AddItemToEndOfPipeline(GetAuthenticationPromptHook(configuration));
        }

        /// <summary>
        /// Enables Digest authentication for the provided module.
        /// </summary>
        /// <param name="module">The nancy module to secure.</param>
        /// <param name="configuration">The Digest authentication configuration.</param>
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

            // The credential hook below goes to the start of Before, ahead of the check that this
            // call adds, so that check already sees any user the hook set.
            module.RequiresAuthentication();

            module.Before
                .AddItemToStartOfPipeline(GetCredentialRetrievalHook(configuration));

            module.After
                .AddItemToEndOfPipeline(GetAuthenticationPromptHook(configuration));
        }

        private static Func<NancyContext, Response> GetCredentialRetrievalHook(DigestAuthenticationConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            // Returning null lets the request go on whether or not a user was found; an
            // unauthenticated request is rejected later and then challenged by the prompt hook.
            return (context) =>
            {
                RetrieveCredentials(context, configuration);

                return null;
            };
        }

        private static Action<NancyContext> GetAuthenticationPromptHook(DigestAuthenticationConfiguration configuration)
        {
            return (context) =>
            {
                // Only 401 responses get a challenge; other responses pass through unchanged.
                if (context.Response.StatusCode == Nancy.HttpStatusCode.Unauthorized)
                {
                    // The request's own credentials are parsed again here only to decide the stale
                    // flag.
                    var credentials = ExtractCredentialsFromHeaders(context.Request);
                    // Each challenge carries a newly signed nonce for the current time. The stale
                    // flag needs a nonce this process issued that is at least five minutes old.
                    // For example, a nonce issued six minutes ago gives an age of 6 min, which is
                    // at least 5, so stale="true" is appended. A forged nonce gives a null age,
                    // and the lifted comparison is false, so no stale flag is added.
                    context.Response.Headers["WWW-Authenticate"] =
                        string.Format("{0} realm=\"{1}\", qop=\"auth\",nonce=\"{2}\", opaque=\"{3}\", algorithm=\"MD5-sess\"{4}",
                        SCHEME,
                        configuration.Realm,
                        MakeNonce(DateTime.UtcNow.Ticks),
                        "5ccc069c403ebaf9f0171e9517f40e41",
                        credentials != null && NonceAge(credentials[2]) >= NonceLifetime ? ", stale=\"true\"" : "");
                }
            };
        }


        private static void RetrieveCredentials(NancyContext context, DigestAuthenticationConfiguration configuration)
        {
            var credentials = ExtractCredentialsFromHeaders(context.Request);

            // A null age, from a nonce this process did not sign, compares false, so such requests
            // never reach the validator.
            if (credentials != null && NonceAge(credentials[2]) < NonceLifetime)
            {
                // The validator gets the whole array, from username at index 0 to the HTTP method
                // at index 10, and returns null to reject.
                var identity = configuration.UserValidator.Validate(credentials);
                if (identity != null)
                {
                    context.CurrentUser = identity;
                }
            }
        }

        private static string MakeNonce(long ticks)
        {
            lock (NonceHash)
            {
                // The result is 16 lowercase hex digits of the tick count followed by 64 lowercase
                // hex digits of the HMAC-SHA256, 80 characters in all. The lock serializes use of
                // the shared HMAC instance, whose ComputeHash is not meant for concurrent callers.
                return ticks.ToString("x16") + BitConverter.ToString(NonceHash.ComputeHash(BitConverter.GetBytes(ticks))).Replace("-", "").ToLowerInvariant();
            }
        }

        /// <summary>
        /// The age of a nonce this process issued, or null for any other nonce.
        /// </summary>
        private static TimeSpan? NonceAge(string nonce)
        {
            long ticks;
            // A valid nonce is rebuilt from its own 16-digit prefix and must match exactly. An
            // uppercase copy or any changed digest fails, because MakeNonce emits lowercase only.
            if (nonce.Length <= 16 || !long.TryParse(nonce.Substring(0, 16), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out ticks) || nonce != MakeNonce(ticks))
            {
                return null;
            }
            // The age is measured from the embedded issue time against the current UTC clock.
            return TimeSpan.FromTicks(DateTime.UtcNow.Ticks - ticks);
        }

        private static string[] ExtractCredentialsFromHeaders(Request request)
        {
            // An empty header, or one for another scheme such as Basic, yields null, so the
            // request is treated as carrying no credentials.
            var authorization = request.Headers.Authorization;

            if (string.IsNullOrEmpty(authorization))
            {
                return null;
            }

            if (!authorization.StartsWith(SCHEME, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            try
            {
                // This counts the header keys before the first key starting with "Authorization".
                int nReqCount = 0;

                foreach (string key in request.Headers.Keys)
                {
                    if (key.StartsWith("Authorization", StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                    nReqCount++;
                }

                // The value enumerator is moved forward one more step than the count, so Current
                // is the value list at that key's position. This relies on Keys and Values
                // enumerating in the same order.
                var headerValues = request.Headers.Values.GetEnumerator();
                headerValues.Reset();
                for (int i = 0; i <= nReqCount; i++)
                {
                    headerValues.MoveNext();
                }

                // 1.username " , 2.realm, 3.nonce, 4.uri, 5.qop, 6.nc, 7.cnonce, 8. response , 9. opaque, 10.algorithm, 11.method(GET, POST...)
                string[] credentials = new string[11];

                // Each value is matched by its parameter-name prefix. For example, realm="media"
                // loses "realm", then the leading '=', then the surrounding quotes, leaving media.
                foreach (string value in headerValues.Current)
                {
                    if (value.StartsWith("Digest username", StringComparison.OrdinalIgnoreCase))
                    {
                        credentials[0] = value.Substring("Digest username".Length).TrimStart(' ', '=').Trim(' ', '"');
                    }
                    else if (value.StartsWith("realm", StringComparison.OrdinalIgnoreCase))
                    {
                        credentials[1] = value.Substring("realm".Length).TrimStart(' ', '=').Trim(' ', '"');
                    }
                    else if (value.StartsWith("nonce", StringComparison.OrdinalIgnoreCase))
                    {
                        credentials[2] = value.Substring("nonce".Length).TrimStart(' ', '=').Trim(' ', '"');
                    }
                    else if (value.StartsWith("uri", StringComparison.OrdinalIgnoreCase))
                    {
                        credentials[3] = value.Substring("uri".Length).TrimStart(' ', '=').Trim(' ', '"');
                    }
                    else if (value.StartsWith("qop", StringComparison.OrdinalIgnoreCase))
                    {
                        credentials[4] = value.Substring("qop".Length).TrimStart(' ', '=').Trim(' ', '"');
                    }
                    else if (value.StartsWith("nc", StringComparison.OrdinalIgnoreCase))
                    {
                        credentials[5] = value.Substring("nc".Length).TrimStart(' ', '=').Trim(' ', '"');
                    }
                    else if (value.StartsWith("cnonce", StringComparison.OrdinalIgnoreCase))
                    {
                        credentials[6] = value.Substring("cnonce".Length).TrimStart(' ', '=').Trim(' ', '"');
                    }
                    else if (value.StartsWith("response", StringComparison.OrdinalIgnoreCase))
                    {
                        credentials[7] = value.Substring("response".Length).TrimStart(' ', '=').Trim(' ', '"');
                    }
                    else if (value.StartsWith("opaque", StringComparison.OrdinalIgnoreCase))
                    {
                        credentials[8] = value.Substring("opaque".Length).TrimStart(' ', '=').Trim(' ', '"');
                    }
                    else if (value.StartsWith("algorithm", StringComparison.OrdinalIgnoreCase))
                    {
                        credentials[9] = value.Substring("algorithm".Length).TrimStart(' ', '=').Trim(' ', '"');
                    }
                }

                // 메소드 이름 저장
                credentials[10] = request.Method;


                // A single missing or blank field, including the method, makes the whole header
                // count as absent.
                foreach (string value in credentials)
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        return null;
                    }
                }

                return credentials;
            }
            catch (FormatException)
            {
                // A FormatException during parsing is also treated as no credentials rather than
                // as an error.
                return null;
            }
        }
    }
}
