namespace Nancy.Authentication.Digest
{
    using Nancy.Security;

    /// <summary>
    /// Used to validate user supplied credentials.
    /// </summary>
    public interface IUserValidator
    {
        /// <summary>
        /// Validate the supplied credentials.
        /// </summary>
        /// <param name="credentials">Digest fields supplied in request, followed by the request method.</param>
        /// <returns>A populated <see cref="IUserIdentity"/> instance if the validation is successful, otherwise <see langword="null"/>.</returns>
        IUserIdentity Validate(string[] credentials);
    }
}
