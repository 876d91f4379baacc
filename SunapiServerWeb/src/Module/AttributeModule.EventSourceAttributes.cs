/*
 * Part of AttributeModule that builds the SunapiAttribute objects describing alarm-input event
 * sources for one user group. Limit attributes take their value from Config and an access level
 * worked out from the user's permission; an attribute the user has no level for comes back as
 * null. Per-channel lists are built in two steps: the channel-number overload resolves the alarm
 * unit, then the unit overload looks up either one named attribute or every name in the list,
 * dropping null results. Names are validated against the matching name lists, and bad input
 * becomes a SunapiException that carries a SUNAPI status code.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Library.Logger;
using Nancy;
using Nancy.Responses.Negotiation;
using Services.DataService;
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Datastructure.attribute;
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;

namespace SunapiServerWeb.Module
{
    public partial class AttributeModule : NancyModule
    {
        /// <summary>
        /// Static, so a single logger is shared by every instance and by all partial files of the
        /// class.
        /// </summary>
        private static readonly Logger log = LogConfig.GET(typeof(AttributeModule));

        /// <summary>
        /// Returns one limit attribute by name, or null when the user's access level for it is
        /// NoLevel.
        /// </summary>
        private SunapiAttribute GetEventSourceLimitAttribute(UserGroup userGroup, string attribute)
        {
            // Null, empty and unknown names are all rejected here, so the branches below only see
            // names from the limit list.
            if (string.IsNullOrEmpty(attribute) || !EventSourceLimitAttributeName.NameList.Contains(attribute))
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);

            // The permission is converted once and reused by the access-level lookups in both
            // branches.
            AccessLevelType userAccessLevelType = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

            SunapiAttribute sunapiAttribute = new SunapiAttribute(attribute);

            if (attribute == EventSourceLimitAttributeName.MAX_ALARM_INPUT)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                // The value is the configured count as text, e.g. a MaxAlarmIn of 8 gives "8".
                sunapiAttribute.Value = Config.MaxAlarmIn.ToString();
                // The access level depends on both the attribute name and the caller's level, so
                // two users can get different results for the same attribute.
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(EventSourceLimitAttributeName.AccessLevelList, attribute, userAccessLevelType);
            }
            else if (attribute == EventSourceLimitAttributeName.MAX_NETWORK_ALARM_INPUT)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                sunapiAttribute.Value = Config.MaxNetworkAlarmIn.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(EventSourceLimitAttributeName.AccessLevelList, attribute, userAccessLevelType);
            }

            // AccessLevelがAccessLevelAttribute.NoLevelであればReturnはNull
            if (sunapiAttribute.AccessLevel == AccessLevelAttribute.NoLevel)
                return null;

            return sunapiAttribute;
        }

        /// <summary>
        /// Channel number 0 passes the check; only negative numbers get InvalidParameter. A number
        /// with no alarm unit gets RequestedParameterIsNotFound instead.
        /// </summary>
        private List<SunapiAttribute> GetEventSourceSupportChannelAttributeList(UserGroup userGroup, int chNum, String attribute = null)
        {
            if (chNum < 0)
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);

            BaseUnit AlarmIn = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.ALARM, chNum);
            if (AlarmIn == null)
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);

            return GetEventSourceSupportChannelAttributeList(userGroup, AlarmIn, attribute);
        }

        /// <summary>
        /// A null or empty attribute means every name in the support-channel list; otherwise only
        /// that name is looked up. Null results are left out, so the list can be empty but is never
        /// null.
        /// </summary>
        private List<SunapiAttribute> GetEventSourceSupportChannelAttributeList(UserGroup userGroup, BaseUnit unit, String attribute = null)
        {
            List<SunapiAttribute> attributeList = new List<SunapiAttribute>();

            if (unit == null) 
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);

            if (string.IsNullOrEmpty(attribute))
            {
                foreach (var attrKey in EventSourceSupportChannelAttributeName.NameList)
                {
                    SunapiAttribute sunapiAttribute = GetEventSourceSupportChannelAttribute(userGroup, unit, attrKey);
                    if (sunapiAttribute != null)
                        attributeList.Add(sunapiAttribute);
                }
            }
            else
            {
                SunapiAttribute sunapiAttribute = GetEventSourceSupportChannelAttribute(userGroup, unit, attribute);
                if (sunapiAttribute != null)
                    attributeList.Add(sunapiAttribute);
            }

            return attributeList;
        }

        /// <summary>
        /// Walks every name in the support list and keeps only the non-null results.
        /// </summary>
        private List<SunapiAttribute> GetEventSourceSupportAttributeList(UserGroup userGroup)
        {
            List<SunapiAttribute> attributeList = new List<SunapiAttribute>();

            foreach (var attrKey in EventSourceSupportAttributeName.NameList)
            {
                SunapiAttribute sunapiAttribute = GetEventSourceSupportAttribute(userGroup, attrKey);
                if (sunapiAttribute != null)
                    attributeList.Add(sunapiAttribute);
            }

            return attributeList;
        }

        /// <summary>
        /// An empty name gives RequestedParameterIsNotFound and a null unit gives InvalidParameter.
        /// The name is not checked against a list here, and only the name is set on the returned
        /// attribute.
        /// </summary>
        private SunapiAttribute GetEventSourceSupportChannelAttribute(UserGroup userGroup, BaseUnit unit, String attribute)
        {
            if (string.IsNullOrEmpty(attribute))
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            if (unit == null)
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);

            AccessLevelType userAccessLevelType = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

            SunapiAttribute sunapiAttribute = new SunapiAttribute(attribute);

            return sunapiAttribute;
        }

        private SunapiAttribute GetEventSourceSupportAttribute(UserGroup userGroup, String attribute)
        {
            // Rejects null, empty and unknown names with RequestedParameterIsNotFound.
            if (string.IsNullOrEmpty(attribute) || !EventSourceSupportAttributeName.NameList.Contains(attribute))
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);

            return null;
        }
    }
}
