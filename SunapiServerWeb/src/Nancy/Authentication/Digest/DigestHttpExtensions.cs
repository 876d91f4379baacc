using Nancy.Bootstrapper;

namespace Nancy.Authentication.Digest
{
    /// <summary>
    /// Digest authentication extensions for the nancy context
    /// </summary>
    public static class DigestHttpExtensions
    {
        /// <summary>
        /// Enables Digest authentication for the current module
        /// </summary>
        /// <param name="module">Nancy module to enable authentication for</param>
        /// <param name="configuration">Digest configuration object</param>
        public static void EnableDigestAuthentication(this INancyModule module, DigestAuthenticationConfiguration configuration)
        {
            // Covers this module only; the IPipelines overload covers the whole application. The
            // configuration passes through unchanged.
            DigestAuthentication.Enable(module, configuration);
        }

        /// <summary>
        /// Enables Digest authentication for the application
        /// </summary>
        /// <param name="pipeline">Nancy pipelines object</param>
        /// <param name="configuration">Digest configuration object</param>
        public static void EnableDigestAuthentication(this IPipelines pipeline, DigestAuthenticationConfiguration configuration)
        {
            // Hooks the application-wide pipelines, so every request goes through the digest
            // check, not just one module's.
            DigestAuthentication.Enable(pipeline, configuration);
        }
    }
}
