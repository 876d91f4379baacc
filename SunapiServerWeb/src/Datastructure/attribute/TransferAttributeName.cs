/*
 * Holds transfer capability attribute keys: category names, support names for SMTP, HTTP, FTP and
 * DataServer, and one limit name. Each name class gets a NameList and an AccessLevelList from
 * AttributeUtility. They are declared after the constants, so textual-order static initialization
 * assigns the constants first.
 */
using System.Collections.Generic;
using SunapiServerWeb.Utility;

namespace SunapiServerWeb.Datastructure.attribute
{
    public class TransferCategoryName
    {
        public static readonly string SUPPORT = "Support";
        public static readonly string LIMIT = "Limit";
        /// <summary>
        /// Only SUPPORT and LIMIT exist here, and this class has no AccessLevel attributes or
        /// AccessLevelList.
        /// </summary>
        public static readonly List<string> NameList = 
            AttributeUtility.GetValueStringList(typeof(TransferCategoryName), new TransferCategoryName());
    }

    public class TransferSupportAttributeName : BaseSunapiAttributeName
    {
        [AccessLevel(AccessLevelType.USER)]
        public static readonly string SMTP = "SMTP";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string HTTP = "HTTP";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string FTP = "FTP";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string DATA_SERVER = "DataServer";

        /// <summary>
        /// Must stay below the four protocol constants so they are assigned before AttributeUtility
        /// reads this type.
        /// </summary>
        public static readonly List<string> NameList
            = AttributeUtility.GetValueStringList(typeof(TransferSupportAttributeName), new TransferSupportAttributeName());

        public static readonly Dictionary<string, AccessLevelType> AccessLevelList
            = AttributeUtility.GetAccessLevelList(typeof(TransferSupportAttributeName), new TransferSupportAttributeName());
    }

    public class TransferLimitAttributeName : BaseSunapiAttributeName
    {
        /// <summary>
        /// The only limit here; its value is the whole dotted string SMTP.MaxRecipients.
        /// </summary>
        [AccessLevel(AccessLevelType.USER)]
        public static readonly string SMTP_MAX_RECIPIENTS = "SMTP.MaxRecipients";

        public static readonly List<string> NameList
            = AttributeUtility.GetValueStringList(typeof(TransferLimitAttributeName), new TransferLimitAttributeName());

        /// <summary>
        /// Built by a separate AttributeUtility call after NameList, so new limits go above both
        /// lists.
        /// </summary>
        public static readonly Dictionary<string, AccessLevelType> AccessLevelList
            = AttributeUtility.GetAccessLevelList(typeof(TransferLimitAttributeName), new TransferLimitAttributeName());
    }
}
