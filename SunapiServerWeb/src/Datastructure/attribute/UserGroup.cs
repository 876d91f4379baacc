/*
 * Declares the fixed names the SUNAPI attribute code works with: CGI names, group names, category
 * names and per-category attribute names, plus data classes for the System group's property and
 * support values. Each name class holds static readonly strings, and after them a static NameList
 * built by AttributeUtility from the type and a fresh instance. Most attribute-name classes also
 * build an AccessLevelList from the AccessLevel attribute on each field. Both lists are filled
 * during type initialization, in textual order, so they must stay declared after the strings they
 * read. CgiName differs: its list comes from field names, not field values.
 */
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Datastructure.attribute;
using SunapiServerWeb.Datastructure.System;
using SunapiServerWeb.Utility;
using System.Collections.Generic;

namespace SunapiServerWeb.Datastructure.attribute
{
    public partial class CgiName
    {
        /// <summary>
        /// Built by reflection from the field names below, so a new field here becomes a listed CGI
        /// name.
        /// </summary>
        public static readonly List<string> NameList = AttributeUtility.GetFieldNameList(typeof(CgiName));

        /// <summary>
        /// Only the field names matter to NameList, so the spelling and case written here, such as
        /// "eventsources" or "ptzcontrol", are the CGI names listed; renaming a field renames the
        /// CGI.
        /// </summary>
        public string system;
        public string network;
        public string security;
        public string video;
        public string media;
        public string image;
        public string transfer;
        public string eventsources;
        public string eventactions;
        public string eventstatus;
        public string eventrules;
        public string io;
        public string display;
        public string ptzcontrol;
        public string ptzconfig;
        public string recording;
        public string bypass;
        public string ai;
    }
    /// <summary>
    /// Holds the System group's values. Both nested objects are created with the group, so a caller
    /// can set Property.ModelName or Support.GPS at once without a null check.
    /// </summary>
    public class SystemGroup
    {
        /// <summary>
        /// Property holds version and model strings; Support holds feature flags as booleans, false
        /// until set.
        /// </summary>
        public PropertyCategory Property = new PropertyCategory();
        public SupportCategory Support = new SupportCategory();
        public class PropertyCategory
        {
            public string ModelName;
            public string SunapiVersion;
            public string FirmwareVersionn;
        }
        public class SupportCategory
        {
            public bool GlobalConfiguration;
            public bool ConfigRestore;
            public bool ConfigBackup;
            public bool FWUpdate;
            public bool Shutdown;
            public bool GPS;
            public bool AutoBackup;
            public bool DigitalSignage;
            public bool FullDuplex;
            public bool LogServer;
            public bool AIFeatures;
            public bool AIEngine;
            /// <summary>
            /// Created eagerly like the categories above, so ConfRestoreInfo.ExcludeGroups can be
            /// read as 0 before anything sets it.
            /// </summary>
            public ConfigRestoreInfo ConfRestoreInfo = new ConfigRestoreInfo();
            public class ConfigRestoreInfo
            {
                public int ExcludeGroups;
                public class ExcludeGroupInfo
                {
                    public bool NetworkSelectable;
                    public bool CameraSelectable;
                    public bool AuthoritySelectable;
                }
            }
        }
    }

    public class NetworkGroup
    {

    }

    public class AttributesName
    {
        /// <summary>
        /// A static instance, because the names in GroupName are static members and reflection
        /// reads them from an instance.
        /// </summary>
        public static GroupName Group = new GroupName();
    }

    /// <summary>
    /// NameList collects the values of these constants, not their field names. Changing a value
    /// such as "Eventsource" changes the listed name while code that uses GroupName.EVENT_SOURCE
    /// still compiles.
    /// </summary>
    public class GroupName
    {
        public static readonly string SYSTEM = "System";
        public static readonly string NETWORK = "Network";
        public static readonly string SECURITY = "Security";
        public static readonly string MEDIA = "Media";
        public static readonly string IMAGE = "Image";
        public static readonly string TRANSFER = "Transfer";
        public static readonly string EVENT_SOURCE = "Eventsource";
        public static readonly string IO = "IO";
        public static readonly string PTZ_SUPPORT = "PTZSupport";
        public static readonly string RECORDING = "Recording";

        /// <summary>
        /// Initialized after the constants above because static fields initialize in textual order.
        /// Moving this line up would read them while still null.
        /// </summary>
        public static readonly List<string> NameList = AttributeUtility.GetValueStringList(typeof(GroupName), new GroupName());
    }

    /// <summary>
    /// Names the three categories inside the System group; each has its own attribute-name class
    /// below, whose lists are built the same way.
    /// </summary>
    public class SystemCategoryName
    {
        public static readonly string PROPERTY = "Property";
        public static readonly string SUPPORT = "Support";
        public static readonly string LIMIT = "Limit";

        /// <summary>
        /// Like GroupName.NameList, this must stay below the three constants so they are set before
        /// being read.
        /// </summary>
        public static readonly List<string> NameList = AttributeUtility.GetValueStringList(typeof(SystemCategoryName),new SystemCategoryName());
    }

    /// <summary>
    /// Each name carries the lowest access level allowed to see it. NameList and AccessLevelList
    /// are read by reflection and must stay below the constants.
    /// </summary>
    public class SystemPropertyAttributeName : BaseSunapiAttributeName
    {
        /// <summary>
        /// AccessLevelList uses the string value as its key, so this attribute is found under
        /// "ModelName", not under MODEL_NAME.
        /// </summary>
        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string MODEL_NAME = "ModelName";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string SUNAPI_VERSION = "SUNAPIVersion";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string FIRMWARE_VERSION = "FirmwareVersion";

        /// <summary>
        /// Reads the values "ModelName", "SUNAPIVersion" and "FirmwareVersion"; these strings, not
        /// the field names of SystemGroup.PropertyCategory, are what the list holds.
        /// </summary>
        public static readonly List<string> NameList = AttributeUtility.GetValueStringList(typeof(SystemPropertyAttributeName), new SystemPropertyAttributeName());
        /// <summary>
        /// Maps each attribute name string to its AccessLevel attribute, for example "ModelName" to
        /// USER.
        /// </summary>
        public static readonly Dictionary<string,AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(SystemPropertyAttributeName), new SystemPropertyAttributeName());
    }

    /// <summary>
    /// Unlike the property and limit names, this class mixes levels: two names are ADMIN and two
    /// are USER, so AccessLevelList gives different results within one category.
    /// </summary>
    public class SystemSupportAttributeName : BaseSunapiAttributeName
    {
        /// <summary>
        /// Configuration restore and backup are shown only to ADMIN.
        /// </summary>
        [Utility.AccessLevel(AccessLevelType.ADMIN)]
        public static readonly string CONFIG_RESTORE = "ConfigRestore";

        [Utility.AccessLevel(AccessLevelType.ADMIN)]
        public static readonly string CONFIG_BACKUP = "ConfigBackup";

        /// <summary>
        /// USER level, the same as the other property and limit attributes, so these stay visible
        /// to the lowest access level.
        /// </summary>
        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string DIGITAL_SIGNAGE = "DigitalSignage";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string AI_FEATURES = "AIFeatures";

        /// <summary>
        /// Built from the same four fields as AccessLevelList below, so adding a support name means
        /// giving it a value and an AccessLevel attribute above these two lines.
        /// </summary>
        public static readonly List<string> NameList = AttributeUtility.GetValueStringList(typeof(SystemSupportAttributeName), new SystemSupportAttributeName());
        public static readonly Dictionary<string, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(SystemSupportAttributeName), new SystemSupportAttributeName());
    }

    /// <summary>
    /// Every name here carries USER, so each limit value is open to the lowest level.
    /// </summary>
    public class SystemLimitAttributeName : BaseSunapiAttributeName
    {
        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string NIC_COUNT = "NICCount";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_CHANNEL = "MaxChannel";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_POS = "MaxPOS";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_LIVE_SESSION = "MaxLiveSession";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_SEARCH_SESSION = "MaxSearchSession";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_BACKUP_SESSION = "MaxBackupSession";

        public static readonly List<string> NameList = AttributeUtility.GetValueStringList(typeof(SystemLimitAttributeName), new SystemLimitAttributeName());
        /// <summary>
        /// Keys are the six limit strings, for example "MaxLiveSession" mapped to USER.
        /// </summary>
        public static readonly Dictionary<string, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(SystemLimitAttributeName), new SystemLimitAttributeName());
    }

    /// <summary>
    /// Has Support and Limit but no Property, unlike SystemCategoryName, so the Image group has no
    /// property names.
    /// </summary>
    public class ImageCategoryName
    {
        public static readonly string SUPPORT = "Support";
        public static readonly string LIMIT = "Limit";

        public static readonly List<string> NameList = AttributeUtility.GetValueStringList(typeof(ImageCategoryName), new ImageCategoryName());
    }

    /// <summary>
    /// Names the per-channel image support attributes; each carries USER access.
    /// </summary>
    public class ImageSupportChannelAttributeName : BaseSunapiAttributeName
    {
        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string DEFOG = "Defog";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string PROFILE_BASED_DEWARPEDVIEW = "ProfileBasedDewarpedView";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string FISHEYE_LENS = "FisheyeLens";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string DEWARPED_VIEW = "DewarpedView";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string SIMPLE_FOCUS = "SimpleFocus";

        /// <summary>
        /// Holds the five string values, from "Defog" to "SimpleFocus".
        /// </summary>
        public static readonly List<string> NameList = AttributeUtility.GetValueStringList(typeof(ImageSupportChannelAttributeName), new ImageSupportChannelAttributeName());
        public static readonly Dictionary<string, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(ImageSupportChannelAttributeName), new ImageSupportChannelAttributeName());
    }

    /// <summary>
    /// Per-channel image limits; the parent name and its two dotted sub-names each carry their own
    /// USER attribute and each get their own key in AccessLevelList.
    /// </summary>
    public class ImageLimitChannelAttributeName : BaseSunapiAttributeName
    {
        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_PRIVACY_MASK = "MaxPrivacyMask";

        /// <summary>
        /// The dotted names are sub-attributes of MaxPrivacyMask and are kept as one flat string
        /// each.
        /// </summary>
        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_PRIVACY_MASK_RECTANGLE = "MaxPrivacyMask.Rectangle";

        [Utility.AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_PRIVACY_MASK_POLYGON = "MaxPrivacyMask.Polygon";

        /// <summary>
        /// Holds three flat strings, "MaxPrivacyMask" and its two dotted forms, with no nesting
        /// between them.
        /// </summary>
        public static readonly List<string> NameList = AttributeUtility.GetValueStringList(typeof(ImageLimitChannelAttributeName), new ImageLimitChannelAttributeName());
        public static readonly Dictionary<string, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(ImageLimitChannelAttributeName), new ImageLimitChannelAttributeName());
    }

    /// <summary>
    /// Holds the same two values as ImageCategoryName, "Support" and "Limit", but as its own class,
    /// so its lists are built separately and changing one class does not change the other.
    /// </summary>
    public class PtzSupportCategoryName
    {
        public static readonly string SUPPORT = "Support";
        public static readonly string LIMIT = "Limit";

        public static readonly List<string> NameList = AttributeUtility.GetValueStringList(typeof(PtzSupportCategoryName), new PtzSupportCategoryName());
        /// <summary>
        /// These fields have no AccessLevel attribute, so this map holds only what
        /// GetAccessLevelList gives for names without one.
        /// </summary>
        public static readonly Dictionary<string, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(PtzSupportCategoryName), new PtzSupportCategoryName());
    }
}
