/*
 * Checks an HTTP Digest response by recomputing it from the stored password of the named user and
 * comparing it with the response the client sent; the result is always an identity, with a null
 * user name when the check fails.
 */
using RENSATO.SSM.Libraries.DataStructure;
using Nancy.Authentication.Digest;
using Nancy.Security;
using System;
using System.Collections.Generic;

namespace mediaserver.webserver
{
    public class UserValidator : IUserValidator
    {
        private class UserIdentityImpliment : IUserIdentity
        {
            private string _userName;
            private List<string> _claims;

            public UserIdentityImpliment(string userName, List<string> claims)
            {
                _userName = userName;
                _claims = new List<string>(claims);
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

        IUserIdentity IUserValidator.Validate(string[] credentials)
        {
            // An unknown user (or one whose password cannot be read) has no password to check against.
            string password = RENSATO.SSM.MediaServer.Library.DataCenter.UserInfo.GetUserPassword(credentials[0]);
            if (string.IsNullOrEmpty(password))
            {
                return new UserIdentityImpliment(null, new List<string>());
            }
            // HA1 hashes field 0, field 1 and the password joined with colons; the credentials
            // array needs at least eleven entries, since indices up to 10 are read.
            string ha1 = RENSATO.SSM.MediaServer.Library.DataCenter.Utils.EncodeMD5(credentials[0] + ":" + credentials[1] + ":" + password);
            // For an algorithm value starting with MD5-sess, HA1 is hashed again together with
            // fields 2 and 6.
            if (!string.IsNullOrWhiteSpace(credentials[9]) && credentials[9].StartsWith("MD5-sess", StringComparison.OrdinalIgnoreCase))
            {
                ha1 = RENSATO.SSM.MediaServer.Library.DataCenter.Utils.EncodeMD5(ha1 + ":" + credentials[2] + ":" + credentials[6]);
            }

            string ha2 = RENSATO.SSM.MediaServer.Library.DataCenter.Utils.EncodeMD5(credentials[10] + ":" + credentials[3]);
            string hResponse = RENSATO.SSM.MediaServer.Library.DataCenter.Utils.EncodeMD5(ha1 + ":" + credentials[2] + ":" + ha2);

            // Any qop value starting with auth switches to the longer form that also mixes in
            // fields 5, 6 and 4; otherwise only HA1, field 2 and HA2 are hashed.
            if (!string.IsNullOrWhiteSpace(credentials[4]) && credentials[4].StartsWith("auth", StringComparison.OrdinalIgnoreCase))
            {
                hResponse = RENSATO.SSM.MediaServer.Library.DataCenter.Utils.EncodeMD5(ha1 + ":" + credentials[2] + ":" + credentials[5] + ":" + credentials[6] + ":" + credentials[4] + ":" + ha2);
            }

            // String equality is ordinal and case-sensitive, so the client hash must match the
            // casing EncodeMD5 produces.
            if (credentials[7] == hResponse)
            {
                return new UserIdentityImpliment(credentials[0], new List<string>());
            }
            else
            {
                return new UserIdentityImpliment(null, new List<string>());
            }

        } 
    }
}
