/*
 * Caches user accounts by id and group capability bits by group uuid in two static dictionaries,
 * and answers lookups for user type, group, password and capabilities from them. UpdateUserAccount
 * and UpdateUserGroupInfo replace each cache as a whole by storing the caller's dictionary itself.
 * Lookups take no lock; an unknown user or group gives NONE, Guid.Empty, null or false.
 */
using RENSATO.SSM.Libraries.DataStructure.Control;
using mediaserver.weldelor.log;
using Log = mediaserver.weldelor.log.Log;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public class UserInfo
    {
        private static Log _log = Logs.GET(typeof(UserInfo));
        private static Dictionary<string, RENSATO.SSM.Libraries.DataStructure.Control.UserAccountInfo.UserAccount> _userAccounts = new Dictionary<string, RENSATO.SSM.Libraries.DataStructure.Control.UserAccountInfo.UserAccount>();
        private static Dictionary<Guid, UInt64> _userGroupCap = new Dictionary<Guid, ulong>();


        /// <summary>
        /// A null userId makes the dictionary lookup throw; GetUserPassword is the only lookup here
        /// that checks for one first.
        /// </summary>
        public static RENSATO.SSM.Libraries.DataStructure.USER_TYPE GetUserType(string userId)
        {
            RENSATO.SSM.Libraries.DataStructure.Control.UserAccountInfo.UserAccount value;
            if (_userAccounts.TryGetValue(userId, out value))
            {
                return value.UserType;
            }

            return RENSATO.SSM.Libraries.DataStructure.USER_TYPE.NONE;
        }

        /// <summary>
        /// Returns null for an empty or unknown id, or for an account with no stored password, and
        /// otherwise returns the decrypted text. If decryption throws, it logs the exception and
        /// returns "".
        /// </summary>
        public static string GetUserPassword(string userId)
        {
            string result = "";
            UserAccountInfo.UserAccount value = null;

            try
            {
                if (!string.IsNullOrEmpty(userId) && _userAccounts.TryGetValue(userId, out value) && !string.IsNullOrEmpty(value.Password))
                {
                    RENSATO.SSM.Libraries.DataStructure.StrongPW pw = new RENSATO.SSM.Libraries.DataStructure.StrongPW();
                    result = pw.DecryptPW(pw.GetByte(value.Password));
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // value is non-null only once the account lookup has succeeded, so the two
                // messages tell a failure after lookup apart from one before it.
                if (value != null)
                {
                    _log.exception(string.Format("GetUserPassword Failed, ID({0})", userId), ex);
                }
                else
                {
                    _log.exception(string.Format("GetUserPassword Failed, ID({0}) from SM", userId), ex);
                }
            }


            return result;
        }

        public static Guid GetUserGroupUuid(string userId)
        {
            RENSATO.SSM.Libraries.DataStructure.Control.UserAccountInfo.UserAccount value;
            if (_userAccounts.TryGetValue(userId, out value))
            {
                return value.UserGroupUuid;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// The passed dictionary becomes the cache itself, so later changes the caller makes to it
        /// show up here.
        /// </summary>
        public static void UpdateUserAccount(Dictionary<string, RENSATO.SSM.Libraries.DataStructure.Control.UserAccountInfo.UserAccount> userAccounts)
        {
            _userAccounts = userAccounts;
        }

        /// <summary>
        /// A cap counts only when all of its bits are set: with value 0b0110, cap 0b0010 gives true
        /// and cap 0b0011 gives false.
        /// </summary>
        public static bool IsContainUserCap(Guid userGroupUuid, RENSATO.SSM.Libraries.DataStructure.USER_CAP cap)
        {
            UInt64 value;
            if(_userGroupCap.TryGetValue(userGroupUuid, out value) && (value & (UInt32)cap) == (UInt32)cap)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the group's whole bit set cast to USER_CAP, so the result can combine several
        /// flags; NONE when the user or their group is unknown.
        /// </summary>
        public static RENSATO.SSM.Libraries.DataStructure.USER_CAP GetUserCap(string userName)
        {
            UserAccountInfo.UserAccount userAccount;
            UInt64 grpInfo;
            if(_userAccounts.TryGetValue(userName, out userAccount))
            {
                if (_userGroupCap.TryGetValue(userAccount.UserGroupUuid, out grpInfo))
                {
                    return (RENSATO.SSM.Libraries.DataStructure.USER_CAP)grpInfo;
                }
            }

            return RENSATO.SSM.Libraries.DataStructure.USER_CAP.NONE;
        }

        /// <summary>
        /// Returns a new list, so callers may change it without affecting the cache.
        /// </summary>
        public static List<Guid> GetAllUserGroupUuid()
        {
            return new List<Guid>(_userGroupCap.Keys.ToList());
        }


        /// <summary>
        /// As with UpdateUserAccount, the dictionary passed in is kept itself, not copied.
        /// </summary>
        public static void UpdateUserGroupInfo(Dictionary<Guid, UInt64> userGroupInfo)
        {
            _userGroupCap = userGroupInfo;
        }
    }
}
