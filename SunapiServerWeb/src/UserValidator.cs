/*
 * Nancy's digest authentication calls Validate, which forwards the digest info to the delegate
 * stored by SunapiWebServer.start. A SUCCESS or AUTH_LOCK result yields an identity whose only
 * claim is the numeric result code, so whatever reads Claims can tell a locked account from a
 * normal login. Any other result, a null info object or a missing delegate returns null, which
 * rejects the login.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Nancy.Authentication.Digest;
using Nancy.Security;
using System.Collections.Generic;

namespace SunapiServerWeb
{
    public class UserValidator : IUserValidator
    {
        IUserIdentity IUserValidator.Validate(DigestAuthenticationInfo digestAuthenticationInfo)
        {
            if(digestAuthenticationInfo != null && SunapiWebServer.inst().AuthenticateUser != null)
            {
                RES_CODE resCode = SunapiWebServer.inst().AuthenticateUser(digestAuthenticationInfo);

                if (resCode == RES_CODE.SUCCESS || resCode == RES_CODE.AUTH_LOCK)
                {
                    return new UserIdentityImpliment(digestAuthenticationInfo.userName, new List<string>(), resCode);
                }
            }
            return null;
        }

        private class UserIdentityImpliment : IUserIdentity
        {
            private string _userName;
            private List<string> _claims;

            public UserIdentityImpliment(string userName, List<string> claims, RES_CODE resCode)
            {
                _userName = userName;
                _claims = new List<string>(claims);
                dynamic tempClaims = new System.Dynamic.ExpandoObject();
                tempClaims.resCode = resCode;
                // The claim is the integer form of resCode as a string, not the enum name.
                _claims.Add(((int)resCode).ToString());
            }

            public string UserName
            {
                get { return _userName; }
            }

            public IEnumerable<string> Claims
            {
                get { return _claims; }
            }
        }
    }
}
