/*
 * Converts access levels to their string names and derives a level from a permission value. The
 * attribute tags fields with a level, and its ToString goes back through the converter, so both
 * give the same text.
 */
using RENSATO.SSM.Libraries.DataStructure;
using System;
using System.Net.Sockets;

namespace SunapiServerWeb.Utility
{
    public class AccessLevelConverter
    {
        public static string ToString(AccessLevelType accessLevel)
        {
            switch (accessLevel)
            {
                case AccessLevelType.ADMIN:
                    return AccessLevelAttribute.AdminLevel;
                case AccessLevelType.USER:
                    return AccessLevelAttribute.UserLevel;
                case AccessLevelType.GUEST:
                    return AccessLevelAttribute.GuestLevel;
                default:
                    // NONE and any value outside the enum both fall back to the "none" string.
                    return  AccessLevelAttribute.NoLevel;
            }
        }

        /// <summary>
        /// Only the top bit of the permission value decides the result, and GUEST or NONE is never
        /// returned. For example, a value whose int form is int.MinValue (bit 31 set) gives ADMIN,
        /// and a value of 5 gives USER.
        /// </summary>
        public static AccessLevelType GetAccessLevel(USER_CAP permission)
        {
            if (((int)permission & int.MinValue) == int.MinValue)
            {
                return AccessLevelType.ADMIN;
            }
            else 
            {
                return AccessLevelType.USER;
            }
        }
    }

    public enum AccessLevelType
    {        
        NONE = 0,
        GUEST = 1,
        USER = 2,
        ADMIN = 3,
    }   

    [AttributeUsage(AttributeTargets.Field)]
    public class AccessLevelAttribute : Attribute
    {
        private AccessLevelType accessLevel;

        public static readonly string AdminLevel = "admin";
        public static readonly string UserLevel = "user";
        public static readonly string GuestLevel = "geust";
        public static readonly string NoLevel = "none";

        public AccessLevelAttribute(AccessLevelType accessLevel)
        {
            this.accessLevel = accessLevel;
        }

        public AccessLevelType GetAccessLevel()
        {
            return accessLevel;
        }

        public override string ToString()
        {
            return AccessLevelConverter.ToString(accessLevel);
        }
    }
}
