namespace Nancy.Authentication.Digest
{
    using System;

    using Nancy.Json;
    using Nancy.Security;

    /// <summary>
    /// Represents Digest authentication configuration.
    /// </summary>
    public class DigestAuthenticationConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigestAuthenticationConfiguration"/> class.
        /// </summary>
        /// <param name="userValidator">The user validator.</param>
        /// <param name="realm">The realm the authentication is relevant for - primarily used for browser password cache, i.e "My website".</param>
        public DigestAuthenticationConfiguration(IUserValidator userValidator, string realm)
        {
            // A null validator is rejected here, so UserValidator is never null after
            // construction.
            if (userValidator == null)
            {
                throw new ArgumentNullException("userValidator");
            }

            // A null realm and an empty realm both raise ArgumentException rather than
            // ArgumentNullException.
            if (string.IsNullOrEmpty(realm))
            {
                throw new ArgumentException("realm");
            }

            this.UserValidator = userValidator;
            this.Realm = realm;
        }

        /// <summary>
        /// Gets the user validator to be used to authentication the user.
        /// </summary>
        /// <value>An <see cref="IUserValidator"/> instance that will be used to authenticate the users.</value>
        public IUserValidator UserValidator { get; private set; }

        /// <summary>
        /// Gets the realm the authentication is relevant for - primarily used for browser password cache, i.e "My website".
        /// </summary>
        public string Realm { get; private set; }
    }
}
