/*
 * Holds network capability attribute keys: two category names plus support and limit name classes.
 * Their string constants, all marked AccessLevelType.USER, are gathered into a NameList and an
 * AccessLevelList by AttributeUtility on first use of each class.
 */
using System.Collections.Generic;
using SunapiServerWeb.Utility;

namespace SunapiServerWeb.Datastructure.attribute
{
    public class NetworkCategoryName
    {
        public static readonly string SUPPORT = "Support";
        public static readonly string LIMIT = "Limit";
        /// <summary>
        /// Built after SUPPORT and LIMIT are assigned, since static initializers run in textual
        /// order.
        /// </summary>
        public static readonly List<string> NameList = AttributeUtility.GetValueStringList(typeof(NetworkCategoryName), new NetworkCategoryName());
    }

    public class NetworkSupportAttributeName : BaseSunapiAttributeName
    {
        [AccessLevel(AccessLevelType.USER)]
        public static readonly string BAND_WIDTH_CONTROL = "BandwidthControl";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string POE = "POE";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string WIFI = "WiFi";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string TUTK = "TUTK";

        /// <summary>
        /// Must stay below the constants so they are assigned before AttributeUtility receives this
        /// type; new names go above it.
        /// </summary>
        public static readonly List<string> NameList
            = AttributeUtility.GetValueStringList(typeof(NetworkSupportAttributeName), new NetworkSupportAttributeName());

        public static readonly Dictionary<string, AccessLevelType> AccessLevelList
            = AttributeUtility.GetAccessLevelList(typeof(NetworkSupportAttributeName), new NetworkSupportAttributeName());
    }

    public class NetworkLimitAttributeName : BaseSunapiAttributeName
    {
        [AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_IPV4_FILTER = "MaxIPv4Filter";

        /// <summary>
        /// Referenced as Max_IPv6_Filter, unlike the upper-case names beside it, so renaming it
        /// changes every caller.
        /// </summary>
        [AccessLevel(AccessLevelType.USER)]
        public static readonly string Max_IPv6_Filter = "MaxIPv6Filter";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_IPV4_QOS = "MaxIPv4QoS";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_IPV6_QOS = "MaxIPv6QoS";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_NET_CAM = "MaxNetCam";

        public static readonly List<string> NameList
            = AttributeUtility.GetValueStringList(typeof(NetworkLimitAttributeName), new NetworkLimitAttributeName());

        /// <summary>
        /// Computed after NameList by its own AttributeUtility call, from a fresh instance, as
        /// NameList is.
        /// </summary>
        public static readonly Dictionary<string, AccessLevelType> AccessLevelList
            = AttributeUtility.GetAccessLevelList(typeof(NetworkLimitAttributeName), new NetworkLimitAttributeName());
    }
}
