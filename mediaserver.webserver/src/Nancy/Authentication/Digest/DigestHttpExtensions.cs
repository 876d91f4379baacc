using Nancy.Bootstrapper;

namespace Nancy.Authentication.Digest
{
    /// <summary>
    /// <see cref="NancyModule"/> extensions for the digest authentication module.
    /// </summary>
    public static class DigestHttpExtensions
    {
        /// <summary>
        /// Enables Digest authentication on the module.
        /// </summary>
        /// <param name="module">Nancy module</param>
        /// <param name="configuration">An <see cref="DigestAuthenticationConfiguration"/> instance containing the configuration of the Digest authentication provider.</param>
        public static void EnableDigestAuthentication(this INancyModule module, DigestAuthenticationConfiguration configuration)
        {
            // Applies Digest authentication only to requests routed to this module.
            DigestAuthentication.Enable(module, configuration);
        }

        /// <summary>
        /// Enables Digest authentication on the application.
        /// </summary>
        /// <param name="pipeline">Nancy application pipeline.</param>
        /// <param name="configuration">An <see cref="DigestAuthenticationConfiguration"/> instance containing the configuration of the Digest authentication provider.</param>
        public static void EnableDigestAuthentication(this IPipelines pipeline, DigestAuthenticationConfiguration configuration)
        {
            // Applies Digest authentication to every request in the application pipeline,
            // whichever module handles it.
            DigestAuthentication.Enable(pipeline, configuration);
        }
    }
}
