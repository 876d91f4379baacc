using System;

namespace Nancy.Authentication.Digest
{
    /// <summary>
    /// Configuration object for Digest authentication
    /// </summary>
    public class DigestAuthenticationConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigestAuthenticationConfiguration"/> class.
        /// </summary>
        /// <param name="userValidator">User validator instance</param>
        /// <param name="realm">Realm for digest request</param>
        public DigestAuthenticationConfiguration(IUserValidator userValidator, string realm)
        {
            if(userValidator == null)
            {
                throw new ArgumentNullException("userValidator");
            }

            // Realm is required: null and empty both throw, though a whitespace-only realm passes.
            if(string.IsNullOrEmpty(realm))
            {
                throw new ArgumentException("realm");
            }

            // The setters are private, so these are the only writes, and a built configuration
            // always holds a non-null validator and a non-empty realm.
            UserValidator = userValidator;
            Realm = realm;
        }

        /// <summary>
        /// Gets the user validation callback
        /// </summary>
        public IUserValidator UserValidator { get; private set; }

        /// <summary>
        /// Gets the realm for the authentication
        /// </summary>
        public string Realm { get; private set; }
    }
}
