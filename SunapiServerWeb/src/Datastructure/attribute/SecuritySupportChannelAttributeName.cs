/*
 * Declares one security attribute key, AdminIDChangeable, at AccessLevelType.USER. Its NameList
 * and AccessLevelList come from AttributeUtility and are declared after the constant, so static
 * initialization, which runs in textual order, has already assigned it.
 */
using System.Collections.Generic;

using SunapiServerWeb.Utility;

namespace SunapiServerWeb.Datastructure.attribute
{
    public class SecuritySupportChannelAttributeName : BaseSunapiAttributeName
    {
        [AccessLevel(AccessLevelType.USER)]
        public static readonly string ADMIN_ID_CHANGEABLE = "AdminIDChangeable";

        public static readonly List<string> NameList
            = AttributeUtility.GetValueStringList(typeof(SecuritySupportChannelAttributeName), new SecuritySupportChannelAttributeName());

        public static readonly Dictionary<string, AccessLevelType> AccessLevelList
            = AttributeUtility.GetAccessLevelList(typeof(SecuritySupportChannelAttributeName), new SecuritySupportChannelAttributeName());
    }
}
