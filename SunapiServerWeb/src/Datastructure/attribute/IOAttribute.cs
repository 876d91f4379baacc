/*
 * Fixed key strings for I/O capability data: a category class with the Support and Limit keys, and
 * two key classes whose keys are each marked USER through an AccessLevel attribute. At static
 * initialization every class passes its own type and a new instance to AttributeUtility to build
 * its NameList. The two key classes also build an AccessLevelList dictionary keyed by string.
 */
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;

namespace SunapiServerWeb.Datastructure.attribute
{
    public class IOCategoryName
    {
        public IOCategoryName()
            : base()
        {

        }

        public static readonly String SUPPORT = "Support";
        public static readonly String LIMIT = "Limit";

        /// <summary>
        /// Static initializers run in textual order, so SUPPORT and LIMIT already hold their values
        /// here; a key declared below this line would still be null when this runs.
        /// </summary>
        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(IOCategoryName), new IOCategoryName());
    }



    public class IOSupportAttributeName : BaseSunapiAttributeName
    {
        public IOSupportAttributeName()
            : base()
        {
        }

        [AccessLevel(AccessLevelType.USER)]
        public static readonly String ALARM_OUTPUT = "AlarmOutput";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String AUX = "Aux";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String RS485 = "RS485";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly String ALARM_RESET = "AlarmReset";

        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(IOSupportAttributeName), new IOSupportAttributeName());
        /// <summary>
        /// Built from a second new instance, separate from the one passed for NameList; both
        /// initializers run once for the type.
        /// </summary>
        public static readonly Dictionary<String, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(IOSupportAttributeName), new IOSupportAttributeName());
    }

    public class IOLimitAttributeName : BaseSunapiAttributeName
    {
        public IOLimitAttributeName()
            : base()
        {
        }

        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_ALARM_OUTPUT = "MaxAlarmOutput";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_AUX = "MaxAux";

        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(IOLimitAttributeName), new IOLimitAttributeName());
        public static readonly Dictionary<String, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(IOLimitAttributeName), new IOLimitAttributeName());
    }
}
