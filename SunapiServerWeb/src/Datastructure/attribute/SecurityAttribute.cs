/*
 * Fixed key strings for security capability data: a category class with the Support and Limit
 * keys, and a limit class whose keys each carry an AccessLevel attribute. Each class builds its
 * NameList at static initialization through AttributeUtility, and the limit class also builds its
 * AccessLevelList.
 */
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;

namespace SunapiServerWeb.Datastructure.attribute
{
    public class SecurityCategoryName
    {
        public SecurityCategoryName()
            : base()
        {

        }

        public static readonly String SUPPORT = "Support";
        public static readonly String LIMIT = "Limit";

        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(SecurityCategoryName), new SecurityCategoryName());
    }




    public class SecurityLimitAttributeName : BaseSunapiAttributeName
    {
        public SecurityLimitAttributeName()
            : base()
        {
        }

        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_ADDITIONAL_PASSWORDS = "MaxAdditionalPasswords";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_USER = "MaxUser";
        /// <summary>
        /// MaxGroup and MaxUserPerGroup are the only keys in this file marked ADMIN; every other
        /// limit key here, the SMTP ones included, is marked USER.
        /// </summary>
        [AccessLevel(AccessLevelType.ADMIN)]
        public static readonly String MAX_GROUP = "MaxGroup";
        [AccessLevel(AccessLevelType.ADMIN)]
        public static readonly String MAX_USER_PER_GROUP = "MaxUserPerGroup";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_SMTP_GROUP= "MaxSMTPGroup";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_SMTP_USER = "MaxSMTPUser";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_SMTP_USER_PER_GROUP= "MaxSMTPUserPerGroup";

        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(SecurityLimitAttributeName), new SecurityLimitAttributeName());
        public static readonly Dictionary<String, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(SecurityLimitAttributeName), new SecurityLimitAttributeName());
    }


}
