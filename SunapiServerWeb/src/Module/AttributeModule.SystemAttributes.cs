/*
 * Builds attribute descriptors (name, value type, value and access level) that describe what the
 * server and its camera channels support, as seen by the requesting user group. Each
 * single-attribute getter turns the group's permission bits into an access level, takes the value
 * from a unit's capability flags, the shared server configuration or the group's own permissions,
 * and then looks up that attribute's access level for the caller. The system-wide getters return
 * null when that level is NoLevel. The list builders add only non-null results, so hidden
 * attributes drop out. Channel-based builders first resolve a channel number to a camera video
 * unit, then evaluate either every name in a name list or the one requested name.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Nancy;
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Datastructure.attribute;
using SunapiServerWeb.Nic;
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;

namespace SunapiServerWeb.Module
{
    public partial class AttributeModule : NancyModule
    {
        /// <summary>
        /// Validates in a fixed order: an empty name fails with RequestedParameterIsNotFound before
        /// a null unit fails with InvalidParameter. The name is not checked against a name list,
        /// and the result is not dropped on NoLevel. A name that matches no branch comes back with
        /// only what the constructor sets.
        /// </summary>
        private SunapiAttribute GetImageSupportChannelAttribute(UserGroup userGroup, BaseUnit unit, string attribute)
        {
            if (string.IsNullOrEmpty(attribute)) throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            if (unit == null) throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);

            // The access level is converted once from the group's permission bits, and every
            // branch below uses it to look up the level for its own attribute name.
            AccessLevelType sunapiAccessLevelType = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

            SunapiAttribute sunapiAttribute = new SunapiAttribute(attribute);

            if (attribute == ImageSupportChannelAttributeName.DEFOG)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // The value is TRUE only when every bit of SUP_WEATHER_MODE is present in
                // Capability. Other bits do not matter, so a unit with this flag plus unrelated
                // flags still reports TRUE.
                sunapiAttribute.Value = ((unit.Capability & ENTITY_CAPABILITY.SUP_WEATHER_MODE) == ENTITY_CAPABILITY.SUP_WEATHER_MODE) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = ImageSupportChannelAttributeName.GetCurrentAccessLevel(ImageSupportChannelAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == ImageSupportChannelAttributeName.FISHEYE_LENS)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                sunapiAttribute.Value = ((unit.Capability & ENTITY_CAPABILITY.SUP_DUAL_IMAGE_MODE) == ENTITY_CAPABILITY.SUP_DUAL_IMAGE_MODE) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = ImageSupportChannelAttributeName.GetCurrentAccessLevel(ImageSupportChannelAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == ImageSupportChannelAttributeName.DEWARPED_VIEW)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                sunapiAttribute.Value = ((unit.Capability & ENTITY_CAPABILITY.SUP_DEWARPING_VIEW) == ENTITY_CAPABILITY.SUP_DEWARPING_VIEW) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = ImageSupportChannelAttributeName.GetCurrentAccessLevel(ImageSupportChannelAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == ImageSupportChannelAttributeName.PROFILE_BASED_DEWARPEDVIEW)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // Tests the same SUP_DEWARPING_VIEW flag as DEWARPED_VIEW, so the two attributes
                // always report the same value for a given unit.
                sunapiAttribute.Value = ((unit.Capability & ENTITY_CAPABILITY.SUP_DEWARPING_VIEW) == ENTITY_CAPABILITY.SUP_DEWARPING_VIEW) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = ImageSupportChannelAttributeName.GetCurrentAccessLevel(ImageSupportChannelAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == ImageSupportChannelAttributeName.SIMPLE_FOCUS)
            {
                // The PTZ capability bits are read from Camera, and the cast result is used
                // without a null check. This name therefore needs a unit that is a Camera.
                Camera camera = unit as Camera;
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // PtzCap is cast to ENTITY_CAPABILITY so that the SUP_PTZ_SIMPLE_FOCUS flag can be
                // tested with the same all-bits-present rule as the other branches.
                sunapiAttribute.Value = (((ENTITY_CAPABILITY)camera.PtzCap & ENTITY_CAPABILITY.SUP_PTZ_SIMPLE_FOCUS) == ENTITY_CAPABILITY.SUP_PTZ_SIMPLE_FOCUS) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = ImageSupportChannelAttributeName.GetCurrentAccessLevel(ImageSupportChannelAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            return sunapiAttribute;
        }

        /// <summary>
        /// A negative channel number fails with InvalidParameter. A non-negative number with no
        /// camera video unit behind it fails with RequestedParameterIsNotFound. Only a resolved
        /// unit is passed to the unit-based overload.
        /// </summary>
        private List<SunapiAttribute> GetImageLimitChannelAttributeList(UserGroup userGroup, int chNum, string attribute = null)
        {
            if (chNum < 0) throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);

            BaseUnit unit = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.CHANNEL_TYPE_CAMERA_VIDEO, chNum);
            if (unit == null) throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);

            return GetImageLimitChannelAttributeList(userGroup, unit, attribute);
        }

        /// <summary>
        /// A null or empty name means "all attributes", and every entry of the image-limit name
        /// list is evaluated. Otherwise only the given name is evaluated. Null results are skipped,
        /// so the returned list may be empty but is never null.
        /// </summary>
        private List<SunapiAttribute> GetImageLimitChannelAttributeList(UserGroup userGroup, BaseUnit unit, string attribute = null)
        {
            List<SunapiAttribute> sunapiAttributeList = new List<SunapiAttribute>();
            // The list is created before the unit check, but a null unit still throws before
            // anything is added.
            if (unit == null) throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);

            if (string.IsNullOrEmpty(attribute))
            {
                foreach (string name in ImageLimitChannelAttributeName.NameList)
                {
                    SunapiAttribute sunapiAttribute = GetImageLimitChannelAttribute(userGroup, unit, name);
                    if (sunapiAttribute != null) sunapiAttributeList.Add(sunapiAttribute);
                }
            }
            else
            {
                SunapiAttribute sunapiAttribute = GetImageLimitChannelAttribute(userGroup, unit, attribute);
                if (sunapiAttribute != null) sunapiAttributeList.Add(sunapiAttribute);
            }

            return sunapiAttributeList;
        }

        private SunapiAttribute GetImageLimitChannelAttribute(UserGroup userGroup, BaseUnit unit, string attribute)
        {
            return null;
        }

        private SunapiAttribute GetSystemPropertyAttribute(UserGroup userGroup, string attribute)
        {
            // Rejects both an empty name and any name absent from the property name list with the
            // same status. A caller cannot tell an empty name from an unknown one.
            if (string.IsNullOrEmpty(attribute) || !SystemPropertyAttributeName.NameList.Contains(attribute)) throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);

            AccessLevelType sunapiAccessLevelType = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

            SunapiAttribute sunapiAttribute = new SunapiAttribute(attribute);

            // All three property values are strings read from the shared configuration at call
            // time, so they reflect whatever the configuration holds when the request arrives.
            if (attribute == SystemPropertyAttributeName.MODEL_NAME)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.STRING;
                sunapiAttribute.Value = Services.DataService.Config.ModelName;
                sunapiAttribute.AccessLevel = SystemPropertyAttributeName.GetCurrentAccessLevel(SystemPropertyAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == SystemPropertyAttributeName.SUNAPI_VERSION)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.STRING;
                sunapiAttribute.Value = Services.DataService.Config.SunapiVersion;
                sunapiAttribute.AccessLevel = SystemPropertyAttributeName.GetCurrentAccessLevel(SystemPropertyAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == SystemPropertyAttributeName.FIRMWARE_VERSION)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.STRING;
                sunapiAttribute.Value = Services.DataService.Config.AppVersion;
                sunapiAttribute.AccessLevel = SystemPropertyAttributeName.GetCurrentAccessLevel(SystemPropertyAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }

            // NoLevel means the caller's group may not see this attribute. Returning null tells
            // callers to omit it rather than report it.
            if (sunapiAttribute.AccessLevel == AccessLevelAttribute.NoLevel) return null;
            return sunapiAttribute;
        }

        private SunapiAttribute GetSystemSupportAttribute(UserGroup userGroup, string attribute)
        {
            // The name must appear in the support name list, or the request fails with
            // RequestedParameterIsNotFound.
            if (string.IsNullOrEmpty(attribute) || !SystemSupportAttributeName.NameList.Contains(attribute)) throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);

            AccessLevelType sunapiAccessLevelType = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

            SunapiAttribute sunapiAttribute = new SunapiAttribute(attribute);

            if (attribute == SystemSupportAttributeName.CONFIG_RESTORE)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // This value depends on the caller's permissions, not on the device. Restore and
                // backup both test the single CSP_WRITE_BACKUP_RESTORE bit, so they are always
                // TRUE or FALSE together for one group.
                sunapiAttribute.Value = ((userGroup.m_nPermission & CSP_PERMISSION.CSP_WRITE_BACKUP_RESTORE) == CSP_PERMISSION.CSP_WRITE_BACKUP_RESTORE) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = SystemSupportAttributeName.GetCurrentAccessLevel(SystemSupportAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == SystemSupportAttributeName.CONFIG_BACKUP)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                sunapiAttribute.Value = ((userGroup.m_nPermission & CSP_PERMISSION.CSP_WRITE_BACKUP_RESTORE) == CSP_PERMISSION.CSP_WRITE_BACKUP_RESTORE) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = SystemSupportAttributeName.GetCurrentAccessLevel(SystemSupportAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == SystemSupportAttributeName.DIGITAL_SIGNAGE)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // Digital signage is reported as supported for every caller, with no capability or
                // permission test.
                sunapiAttribute.Value = BOOLEAN.TRUE;
                sunapiAttribute.AccessLevel = SystemSupportAttributeName.GetCurrentAccessLevel(SystemSupportAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == SystemSupportAttributeName.AI_FEATURES)
            {
                // Only the camera video channels assigned to this group are considered. A null
                // list leaves the accumulated flags at zero, and the result is then False.
                List<BaseUnit> baseUnitList = DataCenter.GetInstance().GetAssignedChannel(userGroup, CHANNEL_TYPE.CHANNEL_TYPE_CAMERA_VIDEO);
                ENTITY_CAPABILITY2 entityCapability2 = 0;
                if (baseUnitList != null)
                {
                    foreach (BaseUnit unit in baseUnitList)
                    {
                        // ORs together the Capability2 flags of all assigned channels. For
                        // example, with two channels where only one has SUP_AI_FEATURES, the union
                        // contains the flag and the attribute reports True.
                        entityCapability2 |= unit.Capability2;
                    }
                }
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // Formatted with bool.ToString(), which yields "True" or "False" rather than the
                // BOOLEAN constants used by the other branches.
                sunapiAttribute.Value = ((entityCapability2 & ENTITY_CAPABILITY2.SUP_AI_FEATURES) == ENTITY_CAPABILITY2.SUP_AI_FEATURES).ToString();
                sunapiAttribute.AccessLevel = SystemSupportAttributeName.GetCurrentAccessLevel(SystemSupportAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }

            if (sunapiAttribute.AccessLevel == AccessLevelAttribute.NoLevel) return null;
            return sunapiAttribute;
        }

        private SunapiAttribute GetSystemLimitAttribute(UserGroup userGroup, string attribute)
        {
            // The name must appear in the limit name list, or the request fails with
            // RequestedParameterIsNotFound. Every limit is an integer sent as a string.
            if (string.IsNullOrEmpty(attribute) || !SystemLimitAttributeName.NameList.Contains(attribute)) throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);

            AccessLevelType sunapiAccessLevelType = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

            SunapiAttribute sunapiAttribute = new SunapiAttribute(attribute);

            if (attribute == SystemLimitAttributeName.NIC_COUNT)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                // The NIC count is computed on each request from the interface list NICInfo
                // returns for the configured MAC address and address, not read from a stored
                // limit.
                sunapiAttribute.Value = NICInfo.GetNetworkInterfaces(Services.DataService.Config.MacAddress, Services.DataService.Config.Address).Count.ToString();
                sunapiAttribute.AccessLevel = SystemLimitAttributeName.GetCurrentAccessLevel(SystemLimitAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == SystemLimitAttributeName.MAX_CHANNEL)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                // The channel, POS and session maxima are read from the shared configuration and
                // converted with ToString on each call.
                sunapiAttribute.Value = Services.DataService.Config.MaxChannel.ToString();
                sunapiAttribute.AccessLevel = SystemLimitAttributeName.GetCurrentAccessLevel(SystemLimitAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == SystemLimitAttributeName.MAX_POS)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                sunapiAttribute.Value = Services.DataService.Config.MaxPos.ToString();
                sunapiAttribute.AccessLevel = SystemLimitAttributeName.GetCurrentAccessLevel(SystemLimitAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == SystemLimitAttributeName.MAX_LIVE_SESSION)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                sunapiAttribute.Value = Services.DataService.Config.MaxLiveSession.ToString();
                sunapiAttribute.AccessLevel = SystemLimitAttributeName.GetCurrentAccessLevel(SystemLimitAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == SystemLimitAttributeName.MAX_SEARCH_SESSION)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                sunapiAttribute.Value = Services.DataService.Config.MaxSearchSession.ToString();
                sunapiAttribute.AccessLevel = SystemLimitAttributeName.GetCurrentAccessLevel(SystemLimitAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }
            else if (attribute == SystemLimitAttributeName.MAX_BACKUP_SESSION)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                sunapiAttribute.Value = Services.DataService.Config.MaxBackupSession.ToString();
                sunapiAttribute.AccessLevel = SystemLimitAttributeName.GetCurrentAccessLevel(SystemLimitAttributeName.AccessLevelList, attribute, sunapiAccessLevelType);
            }

            // As with the other system getters, an attribute the caller's level may not see is
            // returned as null so that callers leave it out.
            if (sunapiAttribute.AccessLevel == AccessLevelAttribute.NoLevel) return null;
            return sunapiAttribute;
        }

        /// <summary>
        /// Follows the same pattern as the image-limit overload: a negative channel is
        /// InvalidParameter, an unknown channel is RequestedParameterIsNotFound, and a resolved
        /// unit is passed on.
        /// </summary>
        private List<SunapiAttribute> GetPtzSupportSupportChannelAttributeList(UserGroup userGroup, int chNum, string attribute=null)
        {
            if (chNum < 0) throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);

            BaseUnit unit = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.CHANNEL_TYPE_CAMERA_VIDEO, chNum);
            if (unit == null) throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);

            return GetPtzSupportSupportChannelAttributeList(userGroup, unit, attribute);
        }

        /// <summary>
        /// A null or empty name walks every entry of the PTZ support name list. A given name is
        /// evaluated alone. Only non-null attributes are added, so a fully hidden result is an
        /// empty list.
        /// </summary>
        private List<SunapiAttribute> GetPtzSupportSupportChannelAttributeList(UserGroup userGroup, BaseUnit unit, string attribute = null)
        {
            List<SunapiAttribute> sunapiAttributeList = new List<SunapiAttribute>();
            if (unit == null) throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);

            if (string.IsNullOrEmpty(attribute))
            {
                foreach (string name in PtzSupportSupportChannelAttributeName.NameList)
                {
                    SunapiAttribute sunapiAttribute = GetPtzSupportSupportChannelAttribute(userGroup, unit, name);
                    if (sunapiAttribute != null) sunapiAttributeList.Add(sunapiAttribute);
                }
            }
            else
            {
                SunapiAttribute sunapiAttribute = GetPtzSupportSupportChannelAttribute(userGroup, unit, attribute);
                if (sunapiAttribute != null) sunapiAttributeList.Add(sunapiAttribute);
            }

            return sunapiAttributeList;
        }
    }
}
