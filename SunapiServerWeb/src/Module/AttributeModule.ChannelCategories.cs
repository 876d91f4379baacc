/*
 * Builds the per-channel parts of getAttribute responses for the logged-in user's UserGroup. Each
 * category builder takes either a camera list from the caller or the encoder channels that
 * DataCenter assigns to the group. It asks a per-unit list builder for attributes and adds a
 * SunapiChannel node only for units that yield at least one attribute. GetSunapiChannel and
 * GetChannelAttribute parse a request's channel string into exactly one channel number and then
 * dispatch on group and category names to the matching per-unit builders. GetAttribute dispatches
 * channel-less group and category pairs to system, IO and recording getters. Unmatched input
 * raises SunapiException with RequestedParameterIsNotFound or InvalidParameter.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Nancy;
using System;
using System.Collections.Generic;
using System.Linq;
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Datastructure.attribute;

namespace SunapiServerWeb.Module
{
    public partial class AttributeModule : NancyModule
    {
        /// <summary>
        /// Returns a category that holds one SunapiChannel per camera with at least one
        /// image-support attribute. When cameraList is given, the DataCenter lookup is skipped and
        /// that list is used as it stands.
        /// </summary>
        private SunapiCategoryWithChannel GetImageSupportCategory(UserGroup userGroup, string categoryName, List<BaseUnit> cameraList = null)
        {
            var category = new SunapiCategoryWithChannel(categoryName);

            // getAttribute 명령에서 view, control 권한 확인을 위해 로그인한 사용자의 UserGroup을 이용해 장치와 채널 정보를 read
            if (cameraList == null)
            {
                // The fallback list holds only ENCODER channels assigned to userGroup, so cameras
                // outside the group never reach the attribute builders.
                cameraList = DataCenter.GetInstance()
                    .GetAssignedChannel(userGroup, CHANNEL_TYPE.ENCODER);
            }
            foreach (var unit in cameraList)
            {
                // The BaseUnit overload throws RequestedParameterIsNotFound for a null unit, so a
                // null entry in a caller-supplied list aborts the whole category.
                var childrenAttributes = GetImageSupportChannelAttributeList(userGroup, unit);

                // Units whose list is null or empty are skipped rather than emitted as empty
                // channels. A group with no assigned encoders therefore yields a category with no
                // children, not an error.
                if (childrenAttributes != null && childrenAttributes.Count > 0)
                {
                    // The channel node is keyed by the unit's Number, the same number
                    // GetSunapiChannel resolves back to a unit.
                    var ch = new SunapiChannel(unit.Number);
                    ch.Children.AddRange(childrenAttributes);
                    category.Children.Add(ch);
                }
            }
            // Children keep the order of cameraList, minus skipped units.
            return category;
        }

        /// <summary>
        /// Same flow as GetImageSupportCategory, but it collects image-limit attributes per unit.
        /// </summary>
        private SunapiCategoryWithChannel GetImageLimitCategory(UserGroup userGroup, string categoryName, List<BaseUnit> cameraList = null)
        {
            var category = new SunapiCategoryWithChannel(categoryName);

            // getAttribute 명령에서 view, control 권한 확인을 위해 로그인한 사용자의 UserGroup을 이용해 장치와 채널 정보를 read
            if (cameraList == null)
            {
                cameraList = DataCenter.GetInstance()
                    .GetAssignedChannel(userGroup, CHANNEL_TYPE.ENCODER);
            }
            foreach (var unit in cameraList)
            {
                // Only units for which this call returns a non-empty list get a channel node
                // below.
                var childrenAttributes = GetImageLimitChannelAttributeList(userGroup, unit);

                if (childrenAttributes != null && childrenAttributes.Count > 0)
                {
                    var ch = new SunapiChannel(unit.Number);
                    ch.Children.AddRange(childrenAttributes);
                    category.Children.Add(ch);
                }
            }
            return category;
        }

        /// <summary>
        /// Same flow as the image builders, but it collects PTZ support attributes per unit.
        /// </summary>
        private SunapiCategoryWithChannel GetPtzSupportSupportCategory(UserGroup userGroup, string categoryName, List<BaseUnit> cameraList = null)
        {
            var category = new SunapiCategoryWithChannel(categoryName);

            // getAttribute 명령에서 view, control 권한 확인을 위해 로그인한 사용자의 UserGroup을 이용해 장치와 채널 정보를 read
            if (cameraList == null)
            {
                cameraList = DataCenter.GetInstance()
                    .GetAssignedChannel(userGroup, CHANNEL_TYPE.ENCODER);
            }
            foreach (var unit in cameraList)
            {
                // The result decides whether this camera appears under the category at all.
                var childrenAttributes = GetPtzSupportSupportChannelAttributeList(userGroup, unit);

                if (childrenAttributes != null && childrenAttributes.Count > 0)
                {
                    var ch = new SunapiChannel(unit.Number);
                    ch.Children.AddRange(childrenAttributes);
                    category.Children.Add(ch);
                }
            }
            return category;
        }

        /// <summary>
        /// Same flow, but it collects PTZ limit attributes per unit.
        /// </summary>
        private SunapiCategoryWithChannel GetPtzSupportLimitCategory(UserGroup userGroup, string categoryName, List<BaseUnit> cameraList = null)
        {
            var category = new SunapiCategoryWithChannel(categoryName);

            // getAttribute 명령에서 view, control 권한 확인을 위해 로그인한 사용자의 UserGroup을 이용해 장치와 채널 정보를 read
            if (cameraList == null)
            {
                cameraList = DataCenter.GetInstance()
                    .GetAssignedChannel(userGroup, CHANNEL_TYPE.ENCODER);
            }
            foreach (var unit in cameraList)
            {
                // Cameras returning null or an empty list are left out of the category.
                var childrenAttributes = GetPtzSupportLimitChannelAttributeList(userGroup, unit);

                if (childrenAttributes != null && childrenAttributes.Count > 0)
                {
                    var ch = new SunapiChannel(unit.Number);
                    ch.Children.AddRange(childrenAttributes);
                    category.Children.Add(ch);
                }
            }
            return category;
        }

        /// <summary>
        /// Same flow, but it collects media support attributes per unit.
        /// </summary>
        private SunapiCategoryWithChannel GetMediaSupportChannelCategory(UserGroup userGroup, string categoryName, List<BaseUnit> cameraList = null)
        {
            var category = new SunapiCategoryWithChannel(categoryName);

            // getAttribute 명령에서 view, control 권한 확인을 위해 로그인한 사용자의 UserGroup을 이용해 장치와 채널 정보를 read
            if (cameraList == null)
            {
                cameraList = DataCenter.GetInstance()
                    .GetAssignedChannel(userGroup, CHANNEL_TYPE.ENCODER);
            }
            foreach (var unit in cameraList)
            {
                // Only a non-empty result adds a channel node for this unit.
                var childrenAttributes = GetMediaSupportChannelAttributeList(userGroup, unit);

                if (childrenAttributes != null && childrenAttributes.Count > 0)
                {
                    var ch = new SunapiChannel(unit.Number);
                    ch.Children.AddRange(childrenAttributes);
                    category.Children.Add(ch);
                }
            }
            return category;
        }

        /// <summary>
        /// Same flow, but it collects media limit attributes per unit.
        /// </summary>
        private SunapiCategoryWithChannel GetMediaLimitChannelCategory(UserGroup userGroup, string categoryName, List<BaseUnit> cameraList = null)
        {
            var category = new SunapiCategoryWithChannel(categoryName);

            // getAttribute 명령에서 view, control 권한 확인을 위해 로그인한 사용자의 UserGroup을 이용해 장치와 채널 정보를 read
            if (cameraList == null)
            {
                cameraList = DataCenter.GetInstance()
                    .GetAssignedChannel(userGroup, CHANNEL_TYPE.ENCODER);
            }
            foreach (var unit in cameraList)
            {
                // Null or empty results drop this camera from the category.
                var childrenAttributes = GetMediaLimitChannelAttributeList(userGroup, unit);

                if (childrenAttributes != null && childrenAttributes.Count > 0)
                {
                    var ch = new SunapiChannel(unit.Number);
                    ch.Children.AddRange(childrenAttributes);
                    category.Children.Add(ch);
                }
            }
            return category;
        }

        /// <summary>
        /// Same flow, but it collects recording support attributes per unit.
        /// </summary>
        private SunapiCategoryWithChannel GetRecordingSupportChannelCategory(UserGroup userGroup, string categoryName, List<BaseUnit> cameraList = null)
        {
            var category = new SunapiCategoryWithChannel(categoryName);

            // getAttribute 명령에서 view, control 권한 확인을 위해 로그인한 사용자의 UserGroup을 이용해 장치와 채널 정보를 read
            if (cameraList == null)
            {
                cameraList = DataCenter.GetInstance()
                    .GetAssignedChannel(userGroup, CHANNEL_TYPE.ENCODER);
            }
            foreach (var unit in cameraList)
            {
                // Only a non-empty result adds a channel node for this unit.
                var childrenAttributes = GetRecordingSupportChannelAttributeList(userGroup, unit);

                if (childrenAttributes != null && childrenAttributes.Count > 0)
                {
                    var ch = new SunapiChannel(unit.Number);
                    ch.Children.AddRange(childrenAttributes);
                    category.Children.Add(ch);
                }
            }
            return category;
        }

        /// <summary>
        /// Unlike the other builders, this returns a plain SunapiCategory and takes no camera list,
        /// so it always queries DataCenter for the group's encoder channels. It shares
        /// GetSecuritySupportChannelAttributeList with GetSecuritySupportChannelCategory, so both
        /// yield the same channel children for the same group.
        /// </summary>
        private SunapiCategory GetSecuritySupportCategory(UserGroup userGroup, string categoryName)
        {
            var category = new SunapiCategory(categoryName);

            // getAttribute 명령에서 view, control 권한 확인을 위해 로그인한 사용자의 UserGroup을 이용해 장치와 채널 정보를 read
            // 아직 DataStructure 라이브러리에 Security 채널이 구현 되어 있지 않음
            var channels = DataCenter.GetInstance().GetAssignedChannel(userGroup, CHANNEL_TYPE.ENCODER);
            // The loop iterates the DataCenter result directly, because no caller list can replace
            // it here.
            foreach (var unit in channels)
            {
                // Channel nodes are still added under the plain category, keyed by unit.Number.
                var childrenAttributes = GetSecuritySupportChannelAttributeList(userGroup, unit);

                if (childrenAttributes != null && childrenAttributes.Count > 0)
                {
                    var ch = new SunapiChannel(unit.Number);
                    ch.Children.AddRange(childrenAttributes);
                    category.Children.Add(ch);
                }
            }
            return category;
        }

        /// <summary>
        /// Channel-category counterpart of GetSecuritySupportCategory. It accepts an optional
        /// camera list like the image, PTZ, media and recording builders.
        /// </summary>
        private SunapiCategoryWithChannel GetSecuritySupportChannelCategory(UserGroup userGroup, string categoryName, List<BaseUnit> cameraList = null)
        {
            var category = new SunapiCategoryWithChannel(categoryName);

            // getAttribute 명령에서 view, control 권한 확인을 위해 로그인한 사용자의 UserGroup을 이용해 장치와 채널 정보를 read
            // 아직 DataStructure 라이브러리에 Security 채널이 구현 되어 있지 않음
            if (cameraList == null)
            {
                cameraList = DataCenter.GetInstance()
                    .GetAssignedChannel(userGroup, CHANNEL_TYPE.ENCODER);
            }
            foreach (var unit in cameraList)
            {
                // The same per-unit security list as GetSecuritySupportCategory, so both variants
                // agree on which cameras appear.
                var childrenAttributes = GetSecuritySupportChannelAttributeList(userGroup, unit);

                if (childrenAttributes != null && childrenAttributes.Count > 0)
                {
                    var ch = new SunapiChannel(unit.Number);
                    ch.Children.AddRange(childrenAttributes);
                    category.Children.Add(ch);
                }
            }
            return category;
        }

        /// <summary>
        /// Same flow, but it collects event-source support attributes per unit.
        /// </summary>
        private SunapiCategoryWithChannel GetEventSourceSupportChannelCategory(UserGroup userGroup, string categoryName, List<BaseUnit> cameraList = null)
        {
            var category = new SunapiCategoryWithChannel(categoryName);

            // getAttribute 명령에서 view, control 권한 확인을 위해 로그인한 사용자의 UserGroup을 이용해 장치와 채널 정보를 read
            // 아직 DataStructure 라이브러리에 EventSource 채널이 구현 되어 있지 않음
            if (cameraList == null)
            {
                cameraList = DataCenter.GetInstance()
                    .GetAssignedChannel(userGroup, CHANNEL_TYPE.ENCODER);
            }
            foreach (var unit in cameraList)
            {
                // Only a non-empty result adds a channel node for this unit.
                var childrenAttributes = GetEventSourceSupportChannelAttributeList(userGroup, unit);

                if (childrenAttributes != null && childrenAttributes.Count > 0)
                {
                    var ch = new SunapiChannel(unit.Number);
                    ch.Children.AddRange(childrenAttributes);
                    category.Children.Add(ch);
                }
            }
            return category;
        }

        #region GetSunapiChannel
        /// <summary>
        /// GetSunapiChannel 집합
        /// </summary>
        private SunapiChannel GetSunapiChannel(UserGroup userGroup, string groupName, string categoryName, string channel)
        {
            // All three names are required. A null or empty value fails with
            // RequestedParameterIsNotFound before the channel string is parsed.
            if (string.IsNullOrEmpty(groupName) || string.IsNullOrEmpty(categoryName) || string.IsNullOrEmpty(channel))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            // The channel string may convert to several numbers or to none. Only a result with
            // exactly one entry is accepted, so a string that yields two channels is rejected with
            // InvalidParameter.
            List<int> channelList = SunapiTypeConverter.ConvertToChannelNum(channel);
            if (channelList.Count != 1)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            SunapiChannel sunapiChannel;
            // chNum is not range-checked here. The int overloads called below resolve it to a
            // unit, and the image-support one throws for negative or unknown numbers.
            int chNum = channelList[0];

            // Image Group
            if (groupName == GroupName.IMAGE)
            {
                // Image Support Category
                if (categoryName == ImageCategoryName.SUPPORT)
                {
                    sunapiChannel = new SunapiChannel(chNum);
                    // Returns the full list for this channel, because no attribute name is passed.
                    var childrenAttributes = GetImageSupportChannelAttributeList(userGroup, chNum);
                    // Unlike the category builders, an empty list still returns a channel node,
                    // just with no children.
                    if (childrenAttributes != null)
                        sunapiChannel.Children.AddRange(childrenAttributes);
                    return sunapiChannel;
                }
                // Image Limit Category
                if (categoryName == ImageCategoryName.LIMIT)
                {
                    sunapiChannel = new SunapiChannel(chNum);
                    // Same pattern for image limits: one channel node, filled with whatever the
                    // list builder returns.
                    var childAttributes = GetImageLimitChannelAttributeList(userGroup, chNum);
                    if (childAttributes != null)
                        sunapiChannel.Children.AddRange(childAttributes);
                    return sunapiChannel;
                }
            }
            // Ptz Support Group
            else if (groupName == GroupName.PTZ_SUPPORT)
            {
                // Ptz Support Category
                if (categoryName == PtzSupportCategoryName.SUPPORT)
                {
                    sunapiChannel = new SunapiChannel(chNum);
                    // PTZ support branch; it is built the same way as the image branches.
                    var childrenAttributes = GetPtzSupportSupportChannelAttributeList(userGroup, chNum);
                    if (childrenAttributes != null)
                        sunapiChannel.Children.AddRange(childrenAttributes);
                    return sunapiChannel;
                }
                // Ptz Support Limit Category
                if (categoryName == PtzSupportCategoryName.LIMIT)
                {
                    sunapiChannel = new SunapiChannel(chNum);
                    // PTZ limit branch; a null list leaves the node childless.
                    var childAttributes = GetPtzSupportLimitChannelAttributeList(userGroup, chNum);
                    if (childAttributes != null)
                        sunapiChannel.Children.AddRange(childAttributes);
                    return sunapiChannel;
                }
            }
            // Media Group
            else if (groupName == GroupName.MEDIA)
            {
                // Media Support Category
                if (categoryName == MediaCategoryName.SUPPORT)
                {
                    sunapiChannel = new SunapiChannel(chNum);
                    // Media support branch.
                    var childrenAttributes = GetMediaSupportChannelAttributeList(userGroup, chNum);
                    if (childrenAttributes != null)
                        sunapiChannel.Children.AddRange(childrenAttributes);
                    return sunapiChannel;
                }
                // Media Limit Category
                if (categoryName == MediaCategoryName.LIMIT)
                {
                    sunapiChannel = new SunapiChannel(chNum);
                    // Media limit branch.
                    var childAttributes = GetMediaLimitChannelAttributeList(userGroup, chNum);
                    if (childAttributes != null)
                        sunapiChannel.Children.AddRange(childAttributes);
                    return sunapiChannel;
                }
            }
            // Recording Group
            else if (groupName == GroupName.RECORDING)
            {
                // Recording Support Category
                if (categoryName == RecordingCategoryName.SUPPORT)
                {
                    sunapiChannel = new SunapiChannel(chNum);
                    // Recording has only a SUPPORT branch here, so any other recording category
                    // falls through to the exception at the end.
                    var childrenAttributes = GetRecordingSupportChannelAttributeList(userGroup, chNum);
                    if (childrenAttributes != null)
                        sunapiChannel.Children.AddRange(childrenAttributes);
                    return sunapiChannel;
                }
            }
            // Security Group
            else if (groupName == GroupName.SECURITY)
            {
                // 아직 DataStructure 라이브러리에 Security 채널이 구현되어 있지 않음
                return null;
            }

            // Reached when the group matches none of the branches above, or when the category is
            // not one that group handles here.
            throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
        }
        #endregion

        #region GetAttribute
        /// <summary>
        /// GetAttribute 집합
        /// </summary>
        private SunapiAttribute GetAttribute(UserGroup userGroup, string groupName, string categoryName, string attribute)
        {
            // Same required-name check as GetSunapiChannel, but here the last argument is an
            // attribute name rather than a channel.
            if (string.IsNullOrEmpty(groupName) || string.IsNullOrEmpty(categoryName) || string.IsNullOrEmpty(attribute))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            // The group must appear in GroupName.NameList. An unknown group fails here before any
            // category comparison.
            if (!GroupName.NameList.Contains(groupName))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            // System Group
            if (groupName == GroupName.SYSTEM)
            {
                // System Limit Category
                if (categoryName == SystemCategoryName.LIMIT)
                {
                    // The raw attribute name is passed through. Each getter decides what that name
                    // means within its category.
                    return GetSystemLimitAttribute(userGroup, attribute);
                }
                // System Property Category
                if (categoryName == SystemCategoryName.PROPERTY)
                {
                    return GetSystemPropertyAttribute(userGroup, attribute);
                }
                // System Support Category
                if (categoryName == SystemCategoryName.SUPPORT)
                {
                    return GetSystemSupportAttribute(userGroup, attribute);
                }
            }
            // Network, Security, Transfer, EventSource Group
            else if (
                groupName == GroupName.NETWORK ||
                groupName == GroupName.SECURITY ||
                groupName == GroupName.TRANSFER ||
                groupName == GroupName.EVENT_SOURCE)
            {
            }
            // IO Group
            else if (groupName == GroupName.IO)
            {
                // IO Limit Category
                if (categoryName == IOCategoryName.LIMIT)
                {
                    // IO limit attributes are looked up without a channel.
                    return GetIOLimitAttribute(userGroup, attribute);
                }
                // IO Support Category
                if (categoryName == IOCategoryName.SUPPORT)
                {
                    return GetIOSupportAttribute(userGroup, attribute);
                }
            }
            // Recording Group
            else if (groupName == GroupName.RECORDING)
            {
                // Recording Limit Category
                if (categoryName == RecordingCategoryName.LIMIT)
                {
                    // Recording answers both LIMIT and SUPPORT here, unlike the channel path,
                    // which handles only SUPPORT.
                    return GetRecordingLimitAttribute(userGroup, attribute);
                }
                // Recording Support Category
                if (categoryName == RecordingCategoryName.SUPPORT)
                {
                    return GetRecordingSupportAttribute(userGroup, attribute);
                }
            }
            // Reached when a listed group has no branch that matches the category.
            throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
        }
        #endregion

        /// <summary>
        /// Resolves one attribute for one channel. There is no null or empty check on the names
        /// here, so the channel string is parsed first.
        /// </summary>
        private SunapiAttribute GetChannelAttribute(UserGroup userGroup, string groupName, string categoryName, string channel, string attribute)
        {
            // Same single-channel rule as GetSunapiChannel: anything other than exactly one parsed
            // number is InvalidParameter.
            List<int> channelList = SunapiTypeConverter.ConvertToChannelNum(channel);
            if (channelList.Count != 1)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            int chNum = channelList[0];
            // The unit is resolved once, as an ENCODER channel, and shared by every branch. A
            // missing unit gives InvalidParameter here, whereas the int list overload gives
            // RequestedParameterIsNotFound.
            BaseUnit unit = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.ENCODER, chNum);
            if (unit == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            // Image Group
            if (groupName == GroupName.IMAGE)
            {
                // The category is checked against the group's own NameList first, so an unknown
                // category fails before the equality checks.
                if (!ImageCategoryName.NameList.Contains(categoryName))
                {
                    throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
                }
                if (categoryName == ImageCategoryName.SUPPORT)
                {
                    return GetImageSupportChannelAttribute(userGroup, unit, attribute);
                }
                if (categoryName == ImageCategoryName.LIMIT)
                {
                    return GetImageLimitChannelAttribute(userGroup, unit, attribute);
                }
            }
            // Ptz Support Group
            else if (groupName == GroupName.PTZ_SUPPORT)
            {
                // PTZ categories are validated against PtzSupportCategoryName.NameList.
                if (!PtzSupportCategoryName.NameList.Contains(categoryName))
                {
                    throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
                }
                if (categoryName == PtzSupportCategoryName.SUPPORT)
                {
                    return GetPtzSupportSupportChannelAttribute(userGroup, unit, attribute);
                }
                if (categoryName == PtzSupportCategoryName.LIMIT)
                {
                    return GetPtzSupportLimitChannelAttribute(userGroup, unit, attribute);
                }
            }
            // Media Group
            else if (groupName == GroupName.MEDIA)
            {
                // Media categories are validated against MediaCategoryName.NameList.
                if (!MediaCategoryName.NameList.Contains(categoryName))
                {
                    throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
                }
                if (categoryName == MediaCategoryName.SUPPORT)
                {
                    return GetMediaSupportChannelAttribute(userGroup, unit, attribute);
                }
                if (categoryName == MediaCategoryName.LIMIT)
                {
                    return GetMediaLimitChannelAttribute(userGroup, unit, attribute);
                }
            }
            // Recording Group
            else if (groupName == GroupName.RECORDING)
            {
                // Recording categories are validated against RecordingCategoryName.NameList.
                if (!RecordingCategoryName.NameList.Contains(categoryName))
                {
                    throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
                }
                if (categoryName == MediaCategoryName.SUPPORT)
                {
                    return GetRecordingSupportChannelAttribute(userGroup, unit, attribute);
                }
            }
            // Security Group
            else if (groupName == GroupName.SECURITY)
            {
                return null;
            }

            // Reached for groups with no branch here, such as SYSTEM or IO, which have
            // channel-less getters only in GetAttribute.
            throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
        }

        /// <summary>
        /// Resolves a channel number to its encoder unit and then delegates. A negative number
        /// fails with InvalidParameter; a number with no matching encoder fails with
        /// RequestedParameterIsNotFound.
        /// </summary>
        private List<SunapiAttribute> GetImageSupportChannelAttributeList(UserGroup userGroup, int chNum, string attribute = null)
        {
            if (chNum < 0)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            BaseUnit unit = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.ENCODER, chNum);
            if (unit == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }
            // The attribute filter is passed through unchanged, so null still means every
            // image-support attribute.
            return GetImageSupportChannelAttributeList(userGroup, unit, attribute);
        }

        /// <summary>
        /// The result is never null but may be empty. With attribute null or empty, it holds every
        /// name from ImageSupportChannelAttributeName.NameList whose getter returns non-null, in
        /// NameList order. Otherwise it holds at most the one named attribute. For example, if two
        /// of the listed names yield values, the list has two entries.
        /// </summary>
        private List<SunapiAttribute> GetImageSupportChannelAttributeList(UserGroup userGroup, BaseUnit unit, string attribute = null)
        {
            var attributeList = new List<SunapiAttribute>();

            // A null unit fails here with RequestedParameterIsNotFound, which also aborts any
            // category builder iterating a list that contains null.
            if (unit == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            if (string.IsNullOrEmpty(attribute))
            {
                // Each name is queried separately, and names whose getter returns null are dropped
                // rather than added as placeholders.
                foreach (var attributeName in ImageSupportChannelAttributeName.NameList)
                {
                    var sunapiAttribute = GetImageSupportChannelAttribute(userGroup, unit, attributeName);
                    if (sunapiAttribute != null)
                        attributeList.Add(sunapiAttribute);
                }
            }
            else
            {
                // Only the requested attribute is fetched. If its getter returns null, the list
                // comes back empty.
                var sunapiAttribute = GetImageSupportChannelAttribute(userGroup, unit, attribute);
                if (sunapiAttribute != null)
                    attributeList.Add(sunapiAttribute);
            }
            return attributeList;
        }
    }
}
