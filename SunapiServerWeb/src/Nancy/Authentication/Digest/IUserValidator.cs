/*
 * Declares the contract that turns received digest authentication details into a user identity.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Nancy.Security;

namespace Nancy.Authentication.Digest 
{
    public interface IUserValidator 
    {
        IUserIdentity Validate(DigestAuthenticationInfo digestAuthenticationInfo);
    }
}
