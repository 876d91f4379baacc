/*
 * Checks HTTP digest authentication responses against stored user data and produces nonces. Both
 * check methods first look up the user's type through UserInfo. SSM and FEDERATION users are
 * verified by recomputing the digest from the stored password. LDAP users are handed to a
 * callback, which must be registered beforehand with SetAuthenticateLDAPUserCallback; without it
 * every LDAP check fails. The hash function is chosen on each call from the requested algorithm.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure;
using mediaserver.weldelor.log;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    /// <summary>
    /// DigestAuth 인증 체크
    /// </summary>
	public static class DigestAuthentication
	{
		/// <summary>
		/// Shared instance whose Enc_Sha256 supplies the SHA-256 hash for every method here.
		/// </summary>
		private static StrongPW _strongPW = new StrongPW();
		/// <summary>
		/// Shape of the LDAP check: it receives the user name and the client's response value in
		/// the password position, and returns whether the check passed.
		/// </summary>
		public delegate bool AuthenticateUserCallback(string userID, string password);
		/// <summary>
		/// Common signature of Utils.EncodeMD5 and Enc_Sha256, so the algorithm switch can pick
		/// either one.
		/// </summary>
		private delegate string MakeHashCallback(string s);
		private static mediaserver.weldelor.log.Log _log = mediaserver.weldelor.log.Logs.GET(typeof(DigestAuthentication));
		/// <summary>
		/// Null until SetAuthenticateLDAPUserCallback is called; while it is null, LDAP users are
		/// always rejected.
		/// </summary>
		private static AuthenticateUserCallback _authenticateLDAPUserCallback = null;

		/// <summary>
		/// Verifies a response computed without qop: HA1 = H(user:realm:password), HA2 =
		/// H(method:uri), response = H(HA1:nonce:HA2). Every hash is lowercased and then compared
		/// by exact string equality with clientResponse.
		/// </summary>
		public static bool authenticate(string realm, string uri, string method, string qop, string userName, DIGEST_ALGORITHM algorithm, string nonce, string clientResponse, out USER_TYPE userType)
		{
			// The out value is assigned before any check, so it holds the looked-up type on every
			// return path, including the false ones.
			userType = UserInfo.GetUserType(userName);
			if (string.IsNullOrEmpty(userName))
			{
				return false;
			}

			if (userType == USER_TYPE.NONE)
			{
				_log.error($"user({userName}) type is NONE");
				return false;
			}

			var password = UserInfo.GetUserPassword(userName);
			if (string.IsNullOrEmpty(password))
			{
				_log.error($"user({userName}) password is not setted");
				return false;
			}

			if (userType == USER_TYPE.SSM || userType == USER_TYPE.FEDERATION)
			{
				if (string.IsNullOrEmpty(password))
				{
					_log.error($"user({userName}) password is not setted");
					return false;
				}

				MakeHashCallback callback = null;
				// Any algorithm other than SHA256 falls back to MD5.
				switch (algorithm)
				{
					case DIGEST_ALGORITHM.MD5:
						callback = Utils.EncodeMD5;
						break;
					case DIGEST_ALGORITHM.SHA256:
                        callback = _strongPW.Enc_Sha256;
                        break;
					default:
						callback = Utils.EncodeMD5;
						break;

				}
				// Only the qop-less form is accepted here; any qop value returns false, and
				// qop=auth is handled by authenticateAuth.
				if (string.IsNullOrEmpty(qop))
				{
					// Example: user "a", realm "r", password "p" give HA1 = H("a:r:p").
					var ha1 = callback(userName + ":" + realm + ":" + password).ToLower();
					var ha2 = callback(method + ":" + uri).ToLower();
					var responseVal = callback(ha1 + ":" + nonce + ":" + ha2).ToLower();

					// The comparison is case sensitive, so the client must send lowercase hex.
					if (responseVal == clientResponse)
					{
						return true;
					}
				}
				else
				{
					return false;
				}
			}
			else if (userType == USER_TYPE.LDAP)
			{
				// For LDAP users the raw clientResponse is what the callback checks; an empty
				// response is rejected before the callback runs.
				if (!string.IsNullOrEmpty(clientResponse) && _authenticateLDAPUserCallback != null && _authenticateLDAPUserCallback(userName, clientResponse))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Builds a nonce by hashing the current local tick count, the etag and the gateway UUID
		/// joined with colons, so calls made in different ticks yield different values.
		/// </summary>
		public static string makeNonce(DIGEST_ALGORITHM algorithm, string etag)
		{
			MakeHashCallback callback = null;
			switch (algorithm)
			{
				case DIGEST_ALGORITHM.MD5:
					callback = Utils.EncodeMD5;
					break;
				case DIGEST_ALGORITHM.SHA256:
					callback = _strongPW.Enc_Sha256;
					break;
				default:
					callback = Utils.EncodeMD5;
					break;
            }

			return callback.Invoke(DateTime.Now.Ticks.ToString() + ":" + etag + ":" + GlobalValue.MediaGatewayUuid);
		}

		/////////////////////////////////////////////////////////////////////////////////////
		public static void SetAuthenticateLDAPUserCallback(AuthenticateUserCallback callback)
		{
			// Replaces any earlier callback; passing null turns LDAP checks off.
			_authenticateLDAPUserCallback  = callback;
		}

		/// <summary>
		/// Verifies a qop=auth response: response = H(HA1:nonce:nc:cnonce:qop:HA2), with HA1 and
		/// HA2 built as in authenticate. serverResponse receives the computed value whenever the
		/// hash is reached, even on a mismatch, and stays empty otherwise.
		/// </summary>
		public static bool authenticateAuth(string realm, string uri, string method, string qop, string userName, DIGEST_ALGORITHM algorithm, string nonce, string cnonce, string nc, string clientResponse, out USER_TYPE userType, out string serverResponse)
		{
			serverResponse = "";
			// Both outs are initialised first, so early returns leave NONE and an empty response.
			userType = USER_TYPE.NONE;
			if (string.IsNullOrEmpty(userName))
			{
				_log.error($"user name is null or empty");
				return false;
			}
			userType = UserInfo.GetUserType(userName);
			if (userType == USER_TYPE.NONE)
			{
				_log.error($"user({userName}) type is NONE");
				return false;
			}

			if (userType == USER_TYPE.SSM || userType== USER_TYPE.FEDERATION)
			{
				// Any other qop for SSM or FEDERATION users falls through to false.
				if (qop == "auth")
				{
					MakeHashCallback callback = null;
					switch (algorithm)
					{
						case DIGEST_ALGORITHM.MD5:
							callback = Utils.EncodeMD5;
							break;
						case DIGEST_ALGORITHM.SHA256:
							callback = _strongPW.Enc_Sha256;
							break;
						default:
							callback = Utils.EncodeMD5;
							break;

					}

					var password = UserInfo.GetUserPassword(userName);
					if (string.IsNullOrEmpty(password))
					{
						_log.error($"user({userName}) password is not setted");
						return false;
					}
					
					var ha1 = callback(userName + ":" + realm + ":" + password).ToLower();
                    var ha2 = callback(method + ":" + uri).ToLower();
					// Example: nonce N, nc 00000001 and cnonce C give
					// H(HA1:N:00000001:C:auth:HA2).
					serverResponse = callback(ha1 + ":" + nonce + ":" + nc + ":" + cnonce + ":" + qop + ":" + ha2).ToLower();

				    if (serverResponse == clientResponse) return true;
				}
			}
			else if(userType == USER_TYPE.LDAP)
			{
                // LDAP users are checked only when the client sent qop "ldap".
                if (qop == "ldap")
                {
                    // Unlike authenticate, an empty clientResponse here still reaches the
                    // callback.
                    if (_authenticateLDAPUserCallback != null && _authenticateLDAPUserCallback(userName, clientResponse))
                    {
                        return true;
                    }
                }
            }

			return false;
		}
	}
}
