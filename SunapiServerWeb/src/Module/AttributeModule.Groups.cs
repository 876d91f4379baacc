/*
 * Builds the tree of group, category and attribute nodes that answers an attribute query in this
 * Nancy module. Each GetXGroup method works from either every category name of its group or the
 * one name requested. It returns null for a name outside that group's list, and otherwise adds one
 * child node per category it resolves. Categories come from three places: GetCategory for plain
 * attribute lists, GetCategoryWithChannel for channel-based lists, or SelectCategory, which
 * chooses between the two by group and category. For Recording and EventSource support,
 * SelectCategory merges the results of both. Group and category pairs that no branch handles end
 * in a SunapiException with RequestedParameterIsNotFound, and none of these methods catch it.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Nancy;
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Datastructure.attribute;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SunapiServerWeb.Module
{
    public partial class AttributeModule : NancyModule
    {
        /// <summary>
        /// Image group 요청
        /// </summary>
        private SunapiGroup GetImageGroup(UserGroup userGroup, string groupName, string category = null, string channel = null, string attribute = null)
        {
            // The group node is named after the requested group and receives one child per
            // resolved category, in the order of categoryList.
            SunapiGroup sunapiGroup = new(groupName);
            
            // 요청 처리
            List<string> categoryList = new();
            // A null or empty category means the whole group, so every name in
            // ImageCategoryName.NameList is resolved in list order.
            if (string.IsNullOrEmpty(category))
            {
                // category 명이 없이 요청한 경우
                foreach (var item in ImageCategoryName.NameList)
                {
                    categoryList.Add(item);
                }
            }
            else
            {
                // A named category outside the Image list makes the method return null rather than
                // an empty group, and no builder is called.
                if (!ImageCategoryName.NameList.Contains(category))
                {
                    return null;
                }
                categoryList.Add(category);
            }
            // categoryList 순회하면서 각각의 Category 당 하나의 List 를 가져와서 SunapiGroup 삽입
            foreach (var item in categoryList)
            {
                BaseSunapiXML categoryXml = null;
                // Support and limit go to the channel-based builder. Any other Image name goes to
                // GetCategory, which has no Image branch and so ends in
                // RequestedParameterIsNotFound.
                if(item == ImageCategoryName.SUPPORT || item == ImageCategoryName.LIMIT)
                {
                    categoryXml = GetCategoryWithChannel(userGroup, groupName, item);
                }
                else
                {
                    categoryXml = GetCategory(userGroup, groupName, item);
                }
                // This check drops only null results. Exceptions thrown by the builders pass
                // straight out, so one failing category aborts the whole group.
                if (categoryXml != null)
                {
                    sunapiGroup.Children.Add(categoryXml);
                }
            }
            // With an accepted category the group is returned even if no child was added.
            return sunapiGroup;
        }

        /// <summary>
        /// PtzSupport group 요청
        /// </summary>
        private SunapiGroup GetPtzSupportGroup(UserGroup userGroup, string groupName, List<BaseUnit> cameraList, string category = null, string attribute = null)
        {
            // Same shape as the Image group: one named node, with one child per resolved category.
            SunapiGroup sunapiGroup = new(groupName);

            // 요청 처리
            List<string> categoryList = new();
            // No category requested means every name in PtzSupportCategoryName.NameList is
            // resolved, in list order.
            if (string.IsNullOrEmpty(category))
            {
                // category 명이 없이 요청한 경우
                foreach (var item in PtzSupportCategoryName.NameList)
                {
                    categoryList.Add(item);
                }
            }
            else
            {
                // An unknown PtzSupport category name makes the method return null before any
                // builder runs.
                if (!PtzSupportCategoryName.NameList.Contains(category))
                {
                    return null;
                }
                categoryList.Add(category);
            }
            // categoryList 순회하면서 각각의 Category 당 하나의 List 를 가져와서 SunapiGroup 삽입
            foreach (var item in categoryList)
            {
                BaseSunapiXML categoryXml = null;
                // The PTZ branch of GetCategoryWithChannel compares against the ImageCategoryName
                // support and limit constants. These names reach the PTZ builders only when their
                // strings equal those constants; otherwise that method throws
                // RequestedParameterIsNotFound.
                if (item == PtzSupportCategoryName.SUPPORT || item == PtzSupportCategoryName.LIMIT)
                {
                    categoryXml = GetCategoryWithChannel(userGroup, groupName, item);
                }
                else
                {
                    // GetCategory has no PtzSupport branch, so any other name reaching it throws.
                    categoryXml = GetCategory(userGroup, groupName, item);
                }
                // Only null results are skipped; an exception from either builder leaves the
                // method without returning a group.
                if (categoryXml != null)
                {
                    sunapiGroup.Children.Add(categoryXml);
                }
            }
            return sunapiGroup;
        }

        /// <summary>
        /// Media group 요청
        /// </summary>
        private SunapiGroup GetMediaGroup(UserGroup userGroup, string groupName, string category = null, string channel = null, string attribute = null)
        {
            // The Media group node collects its categories in list order.
            SunapiGroup sunapiGroup = new(groupName);

            // 요청 처리
            List<string> categoryList = new();
            // An empty category expands to every name in MediaCategoryName.NameList.
            if (string.IsNullOrEmpty(category))
            {
                // category 명이 없이 요청한 경우
                foreach (var item in MediaCategoryName.NameList)
                {
                    categoryList.Add(item);
                }
            }
            else
            {
                // A Media category not in the list returns null and resolves nothing.
                if (!MediaCategoryName.NameList.Contains(category))
                {
                    return null;
                }
                categoryList.Add(category);
            }
            // categoryList 순회하면서 각각의 Category 당 하나의 List 를 가져와서 SunapiGroup 삽입
            foreach (var item in categoryList)
            {
                BaseSunapiXML categoryXml = null;
                // GetCategoryWithChannel's Media branch handles both support and limit, each with
                // its own channel builder. Any other Media name goes to GetCategory, which has no
                // Media branch and throws.
                if (item == MediaCategoryName.SUPPORT || item == MediaCategoryName.LIMIT)
                {
                    categoryXml = GetCategoryWithChannel(userGroup, groupName, item);
                }
                else
                {
                    categoryXml = GetCategory(userGroup, groupName, item);
                }
                // A null result is left out of the group, while an exception ends the whole
                // request.
                if (categoryXml != null)
                {
                    sunapiGroup.Children.Add(categoryXml);
                }
            }
            return sunapiGroup;
        }

        /// <summary>
        /// IO group 요청
        /// </summary>
        private SunapiGroup GetIOGroup(UserGroup userGroup, string groupName, string category = null, string channel = null, string attribute = null)
        {
            // The IO group node is built the same way, but its categories never go through the
            // channel-based builder.
            SunapiGroup sunapiGroup = new(groupName);

            // 요청 처리
            List<string> categoryList = new();
            // An empty category expands to every name in IOCategoryName.NameList.
            if (string.IsNullOrEmpty(category))
            {
                // category 명이 없이 요청한 경우
                foreach (var item in IOCategoryName.NameList)
                {
                    categoryList.Add(item);
                }
            }
            else
            {
                // A name outside the IO list returns null instead of a group.
                if (!IOCategoryName.NameList.Contains(category))
                {
                    return null;
                }
                categoryList.Add(category);
            }
            // categoryList 순회하면서 각각의 Category 당 하나의 List 를 가져와서 SunapiGroup 삽입
            foreach (var item in categoryList)
            {
                BaseSunapiXML categoryXml = null;
                // Only support and limit are resolved, both through GetCategory's IO branch. Any
                // other IO name leaves categoryXml null, and the check below skips it.
                if (item == IOCategoryName.SUPPORT || item == IOCategoryName.LIMIT)
                {
                    categoryXml = GetCategory(userGroup, groupName, item);
                }
                // For the IO builders the result is a new category that is never null, so this
                // check only removes unresolved names.
                if (categoryXml != null)
                {
                    sunapiGroup.Children.Add(categoryXml);
                }
            }
            return sunapiGroup;
        }

        /// <summary>
        /// Recording group 요청
        /// </summary>
        private SunapiGroup GetRecordingGroup(UserGroup userGroup, string groupName, string category = null, string channel = null, string attribute = null)
        {
            // The Recording group node gathers the support and limit categories chosen by
            // SelectCategory.
            SunapiGroup sunapiGroup = new(groupName);

            // 요청 처리
            List<string> categoryList = new();
            // An empty category expands to every name in RecordingCategoryName.NameList.
            if (string.IsNullOrEmpty(category))
            {
                // category 명이 없이 요청한 경우
                foreach (var item in RecordingCategoryName.NameList)
                {
                    categoryList.Add(item);
                }
            }
            else
            {
                // An unknown Recording category returns null.
                if (!RecordingCategoryName.NameList.Contains(category))
                {
                    return null;
                }
                categoryList.Add(category);
            }
            // categoryList 순회하면서 각각의 Category 당 하나의 List 를 가져와서 SunapiGroup 삽입
            foreach (var item in categoryList)
            {
                BaseSunapiXML categoryXml = null;
                // For Recording, SelectCategory merges the channel-based and plain support lists
                // into one node and builds limit through GetCategory. Other names stay null and
                // are skipped below.
                if (item == RecordingCategoryName.SUPPORT || item == RecordingCategoryName.LIMIT)
                {
                    categoryXml = SelectCategory(userGroup, groupName, item);
                }
                if (categoryXml != null)
                {
                    sunapiGroup.Children.Add(categoryXml);
                }
            }
            return sunapiGroup;
        }

        /// <summary>
        /// Network group 요청
        /// </summary>
        private SunapiGroup GetNetworkGroup(UserGroup userGroup, string groupName, string category = null, string channel = null, string attribute = null)
        {
            // The Network group node collects support and limit categories.
            SunapiGroup sunapiGroup = new(groupName);

            // 요청 처리
            List<string> categoryList = new();
            // An empty category expands to every name in NetworkCategoryName.NameList.
            if (string.IsNullOrEmpty(category))
            {
                // category 명이 없이 요청한 경우
                foreach (var item in NetworkCategoryName.NameList)
                {
                    categoryList.Add(item);
                }
            }
            else
            {
                // A name outside the Network list returns null.
                if (!NetworkCategoryName.NameList.Contains(category))
                {
                    return null;
                }
                categoryList.Add(category);
            }
            // categoryList 순회하면서 각각의 Category 당 하나의 List 를 가져와서 SunapiGroup 삽입
            foreach (var item in categoryList)
            {
                BaseSunapiXML categoryXml = null;
                // SelectCategory has no Network-specific branch, so both names fall through to its
                // final else. That hands them to GetCategory's Network branch.
                if (item == NetworkCategoryName.SUPPORT || item == NetworkCategoryName.LIMIT)
                {
                    categoryXml = SelectCategory(userGroup, groupName, item);
                }
                if (categoryXml != null)
                {
                    sunapiGroup.Children.Add(categoryXml);
                }
            }
            return sunapiGroup;
        }

        /// <summary>
        /// Security group 요청
        /// </summary>
        private SunapiGroup GetSecurityGroup(UserGroup userGroup, string groupName, List<BaseUnit> cameraList, string category = null, string attribute = null)
        {
            // The Security group node collects support and limit categories.
            SunapiGroup sunapiGroup = new(groupName);

            // 요청 처리
            List<string> categoryList = new();
            // An empty category expands to every name in SecurityCategoryName.NameList.
            if (string.IsNullOrEmpty(category))
            {
                // category 명이 없이 요청한 경우
                foreach (var item in SecurityCategoryName.NameList)
                {
                    categoryList.Add(item);
                }
            }
            else
            {
                // An unknown Security category returns null.
                if (!SecurityCategoryName.NameList.Contains(category))
                {
                    return null;
                }
                categoryList.Add(category);
            }
            // categoryList 순회하면서 각각의 Category 당 하나의 List 를 가져와서 SunapiGroup 삽입
            foreach (var item in categoryList)
            {
                BaseSunapiXML categoryXml = null;
                // SelectCategory sends Security support to the channel-based builder and limit to
                // GetCategory, without merging them. Other names stay null and are skipped.
                if (item == SecurityCategoryName.SUPPORT || item == SecurityCategoryName.LIMIT)
                {
                    categoryXml = SelectCategory(userGroup, groupName, item);
                }
                if (categoryXml != null)
                {
                    sunapiGroup.Children.Add(categoryXml);
                }
            }
            return sunapiGroup;
        }

        /// <summary>
        /// Transfer group 요청
        /// </summary>
        private SunapiGroup GetTransferGroup(UserGroup userGroup, string groupName, string category = null, string channel = null, string attribute = null)
        {
            // The Transfer group node collects support and limit categories.
            SunapiGroup sunapiGroup = new(groupName);

            // 요청 처리
            List<string> categoryList = new();
            // An empty category expands to every name in TransferCategoryName.NameList.
            if (string.IsNullOrEmpty(category))
            {
                // category 명이 없이 요청한 경우
                foreach (var item in TransferCategoryName.NameList)
                {
                    categoryList.Add(item);
                }
            }
            else
            {
                // A name outside the Transfer list returns null.
                if (!TransferCategoryName.NameList.Contains(category))
                {
                    return null;
                }
                categoryList.Add(category);
            }
            // categoryList 순회하면서 각각의 Category 당 하나의 List 를 가져와서 SunapiGroup 삽입
            foreach (var item in categoryList)
            {
                BaseSunapiXML categoryXml = null;
                // Like Network, Transfer falls through SelectCategory's final else to
                // GetCategory's Transfer branch.
                if (item == TransferCategoryName.SUPPORT || item == TransferCategoryName.LIMIT)
                {
                    categoryXml = SelectCategory(userGroup, groupName, item);
                }
                if (categoryXml != null)
                {
                    sunapiGroup.Children.Add(categoryXml);
                }
            }
            return sunapiGroup;
        }

        /// <summary>
        /// EventSource group 요청
        /// </summary>
        private SunapiGroup GetEventSourceGroup(UserGroup userGroup, string groupName, string category = null, string channel = null, string attribute = null)
        {
            // The EventSource group node collects support and limit categories.
            SunapiGroup sunapiGroup = new(groupName);

            // 요청 처리
            List<string> categoryList = new();
            // An empty category expands to every name in EventSourceCategoryName.NameList.
            if (string.IsNullOrEmpty(category))
            {
                // category 명이 없이 요청한 경우
                foreach (var item in EventSourceCategoryName.NameList)
                {
                    categoryList.Add(item);
                }
            }
            else
            {
                // An unknown EventSource category returns null.
                if (!EventSourceCategoryName.NameList.Contains(category))
                {
                    return null;
                }
                categoryList.Add(category);
            }
            // categoryList 순회하면서 각각의 Category 당 하나의 List 를 가져와서 SunapiGroup 삽입
            foreach (var item in categoryList)
            {
                BaseSunapiXML categoryXml = null;
                // EventSource shares Recording's branch in SelectCategory: support merges the
                // channel-based and plain lists, and limit comes from GetCategory alone.
                if (item == EventSourceCategoryName.SUPPORT || item == EventSourceCategoryName.LIMIT)
                {
                    categoryXml = SelectCategory(userGroup, groupName, item);
                }
                if (categoryXml != null)
                {
                    sunapiGroup.Children.Add(categoryXml);
                }
            }
            return sunapiGroup;
        }

        // 이미지일 경우, Ptz 이 경우 해당 채널을 추측하여 XML 에 넣어서 만들어주어야 하므로 If 문으로 별도 처리하여 분기
        private BaseSunapiXML SelectCategory(UserGroup userGroup, string groupName, string categoryName)
        {
            // Image, PtzSupport and Media are built only by the channel-based builder, whatever
            // the category name. That builder throws for names it does not handle.
            if (groupName == GroupName.IMAGE || groupName == GroupName.PTZ_SUPPORT || groupName == GroupName.MEDIA)
            {
                return GetCategoryWithChannel(userGroup, groupName, categoryName);
            }
            else if (groupName == GroupName.RECORDING || groupName == GroupName.EVENT_SOURCE)
            {
                // Both Recording and EventSource are compared against the RecordingCategoryName
                // support and limit constants here.
                if (categoryName == RecordingCategoryName.SUPPORT)
                {
                    // The channel node becomes the result, and the plain node's children are
                    // appended after its own. For example, 2 channel children and 3 plain children
                    // give one node of 5, channel entries first. The plain category node itself is
                    // discarded.
                    var categoryWithChannel = GetCategoryWithChannel(userGroup, groupName, categoryName);
                    var category = GetCategory(userGroup, groupName, categoryName);
                    categoryWithChannel.Children.AddRange(category.Children);
                    return categoryWithChannel;
                }
                else if (categoryName == RecordingCategoryName.LIMIT)
                {
                    // Limit uses GetCategory only, because GetCategoryWithChannel has no limit
                    // branch for Recording or EventSource and would throw.
                    return GetCategory(userGroup, groupName, categoryName);
                }
            }
            else if (groupName == GroupName.SECURITY)
            {
                // Security is also compared against the RecordingCategoryName constants. Support
                // is taken from the channel-based builder alone, without merging in a plain list.
                if (categoryName == RecordingCategoryName.SUPPORT)
                {
                    return GetCategoryWithChannel(userGroup, groupName, categoryName);
                }
                else if (categoryName == RecordingCategoryName.LIMIT)
                {
                    // Security limit has no branch in GetCategoryWithChannel, so it is built from
                    // the plain list.
                    return GetCategory(userGroup, groupName, categoryName);
                }
            }
            else
            {
                // Every other group, including Network and Transfer, goes to GetCategory, which
                // throws for pairs it does not know.
                return GetCategory(userGroup, groupName, categoryName);
            }
            // This is reached only for Recording, EventSource or Security with a category that is
            // neither support nor limit.
            throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
        }

        /// <summary>
        /// Category 를 반환
        /// </summary>
        private SunapiCategory GetCategory(UserGroup userGroup, string groupName, string categoryName)
        {
            // A missing group or category is rejected before any dispatch, with the same status
            // code used for unknown pairs.
            if (string.IsNullOrEmpty(groupName) || string.IsNullOrEmpty(categoryName))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }
            // System is the only group here with a property category in addition to support and
            // limit.
            if (groupName == GroupName.SYSTEM)
            {
                if (categoryName == SystemCategoryName.PROPERTY)
                {
                    return GetSystemPropertyCategory(userGroup, categoryName);
                }
                else if (categoryName == SystemCategoryName.SUPPORT)
                {
                    return GetSystemSupportCategory(userGroup, categoryName);
                }
                else if (categoryName == SystemCategoryName.LIMIT)
                {
                    return GetSystemLimitCategory(userGroup, categoryName);
                }
            }
            else if (groupName == GroupName.IO)
            {
                // IO resolves support and limit to their list builders; any other IO name drops to
                // the exception at the end.
                if (categoryName == IOCategoryName.SUPPORT)
                {
                    return GetIOSupportCategory(userGroup, categoryName);
                }
                else if (categoryName == IOCategoryName.LIMIT)
                {
                    return GetIOLimitCategory(userGroup, categoryName);
                }
            }
            else if (groupName == GroupName.RECORDING)
            {
                // Recording here yields only the plain lists. The channel-based support list is
                // added by SelectCategory, not here.
                if (categoryName == RecordingCategoryName.SUPPORT)
                {
                    return GetRecordingSupportCategory(userGroup, categoryName);
                }
                else if (categoryName == RecordingCategoryName.LIMIT)
                {
                    return GetRecordingLimitCategory(userGroup, categoryName);
                }
            }
            else if (groupName == GroupName.SECURITY)
            {
                // Security is matched against the RecordingCategoryName constants, so the Security
                // names resolve only when their strings equal those.
                if (categoryName == RecordingCategoryName.SUPPORT)
                {
                    return GetSecuritySupportCategory(userGroup, categoryName);
                }
                else if (categoryName == RecordingCategoryName.LIMIT)
                {
                    return GetSecurityLimitCategory(userGroup, categoryName);
                }
            }
            else if (groupName == GroupName.TRANSFER)
            {
                // Transfer is matched against the SecurityCategoryName constants.
                if (categoryName == SecurityCategoryName.SUPPORT)
                {
                    return GetTransferSupportCategory(userGroup, categoryName);
                }
                else if (categoryName == SecurityCategoryName.LIMIT)
                {
                    return GetTransferLimitCategory(userGroup, categoryName);
                }
            }
            else if (groupName == GroupName.NETWORK)
            {
                // Network support and limit each map to one list builder.
                if (categoryName == NetworkCategoryName.SUPPORT)
                {
                    return GetNetworkSupportCategory(userGroup, categoryName);
                }
                else if (categoryName == NetworkCategoryName.LIMIT)
                {
                    return GetNetworkLimitCategory(userGroup, categoryName);
                }
            }
            else if (groupName == GroupName.EVENT_SOURCE)
            {
                // EventSource here yields only the plain lists. SelectCategory adds the
                // channel-based support list on top.
                if (categoryName == EventSourceCategoryName.SUPPORT)
                {
                    return GetEventSourceSupportCategory(userGroup, categoryName);
                }
                else if (categoryName == EventSourceCategoryName.LIMIT)
                {
                    return GetEventSourceLimitCategory(userGroup, categoryName);
                }
            }
            // Reached by any group not listed above, such as Image, PtzSupport or Media, and by
            // any unmatched category within a listed group.
            throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
        }

        /// <summary>
        /// System category properties 가져오기
        /// </summary>
        private SunapiCategory GetSystemPropertyCategory(UserGroup userGroup, string categoryName)
        {
            // Builds the category node that the per-attribute results are added to, one child per
            // name.
            SunapiCategory sunapiCategory = new (categoryName);

            // Each name in SystemPropertyAttributeName.NameList is looked up in list order. Names
            // whose lookup returns null are left out, so the category may come back empty but
            // never null.
            foreach (var item in SystemPropertyAttributeName.NameList)
            {
                var attributeList = GetSystemPropertyAttribute(userGroup, item);
                if (attributeList != null)
                {
                    sunapiCategory.Children.Add(attributeList);
                }
            }
            return sunapiCategory;
        }

        /// <summary>
        /// System category support 가져오기
        /// </summary>
        private SunapiCategory GetSystemSupportCategory(UserGroup userGroup, string categoryName)
        {
            // Support attributes are gathered one name at a time, like the property category.
            SunapiCategory sunapiCategory = new (categoryName);
            
            // Each name in SystemSupportAttributeName.NameList is looked up in order. Null results
            // are skipped, so a user group with no visible attributes gets an empty support node.
            foreach (var item in SystemSupportAttributeName.NameList)
            {
                var attributeList = GetSystemSupportAttribute(userGroup, item);
                if(attributeList != null)
                {
                    sunapiCategory.Children.Add(attributeList);
                }
            }
            return sunapiCategory;
        }

        /// <summary>
        /// System category limit 가져오기
        /// </summary>
        private SunapiCategory GetSystemLimitCategory(UserGroup userGroup, string categoryName)
        {
            // The limit category follows the same per-name pattern.
            SunapiCategory sunapiCategory = new (categoryName);
            
            // Each name in SystemLimitAttributeName.NameList is looked up in order, and null
            // lookups are left out.
            foreach (var item in SystemLimitAttributeName.NameList)
            {
                var attributeList = GetSystemLimitAttribute(userGroup, item);
                if (attributeList != null)
                {
                    sunapiCategory.Children.Add(attributeList);
                }
            }
            return sunapiCategory;
        }

        /// <summary>
        /// IO category support 가져오기
        /// </summary>
        private SunapiCategory GetIOSupportCategory(UserGroup userGroup, string categoryName)
        {
            // Unlike the System builders, the IO builders receive a whole list at once rather than
            // looking up one name at a time.
            SunapiCategory sunapiCategory = new (categoryName);

            // The list builder is called with null as its second argument.
            var attributeList = GetIOSupportAttributeList(userGroup, null);
            // A null or empty list leaves the node without children. It is still returned, so the
            // group keeps an empty support entry.
            if (attributeList != null && attributeList.Count > 0)
            {
                sunapiCategory.Children.AddRange(attributeList);
            }
            return sunapiCategory;
        }

        /// <summary>
        /// IO category limit 가져오기
        /// </summary>
        private SunapiCategory GetIOLimitCategory(UserGroup userGroup, string categoryName)
        {
            // The IO limit node is filled the same way, in one step.
            SunapiCategory sunapiCategory = new (categoryName);
            var attributeList = GetIOLimitAttributeList(userGroup, null);
            // Null and empty lists both produce an empty but non-null category.
            if (attributeList != null && attributeList.Count > 0)
            {
                sunapiCategory.Children.AddRange(attributeList);
            }
            return sunapiCategory;
        }

        /// <summary>
        /// Recording category support 가져오기
        /// </summary>
        private SunapiCategory GetRecordingSupportCategory(UserGroup userGroup, string categoryName)
        {
            // The Recording support node holds only the plain list; SelectCategory merges these
            // children after the channel-based ones.
            SunapiCategory sunapiCategory = new (categoryName);
            var attributeList = GetRecordingSupportAttributeList(userGroup);
            // An empty list yields a category with no children, which the merge in SelectCategory
            // then adds nothing from.
            if (attributeList != null && attributeList.Count > 0)
            {
                sunapiCategory.Children.AddRange(attributeList);
            }
            return sunapiCategory;
        }

        /// <summary>
        /// Recording category limit 가져오기
        /// </summary>
        private SunapiCategory GetRecordingLimitCategory(UserGroup userGroup, string categoryName)
        {
            // The Recording limit node is filled from a single list.
            SunapiCategory sunapiCategory = new (categoryName);
            var attributeList = GetRecordingLimitAttributeList(userGroup);
            if (attributeList != null && attributeList.Count > 0)
            {
                sunapiCategory.Children.AddRange(attributeList);
            }
            return sunapiCategory;
        }

        /// <summary>
        /// Security category limit 가져오기
        /// </summary>
        private SunapiCategory GetSecurityLimitCategory(UserGroup userGroup, string categoryName)
        {
            // The Security limit node is filled from a single list.
            SunapiCategory sunapiCategory = new (categoryName);
            var attributeList = GetSecurityLimitAttributeList(userGroup);
            // Null or empty results leave the node empty rather than removing it from the group.
            if (attributeList != null && attributeList.Count > 0)
            {
                sunapiCategory.Children.AddRange(attributeList);
            }
            return sunapiCategory;
        }

        /// <summary>
        /// Network category support 가져오기
        /// </summary>
        private SunapiCategory GetNetworkSupportCategory(UserGroup userGroup, string categoryName)
        {
            // The Network support node is filled from a single list.
            SunapiCategory sunapiCategory = new (categoryName);
            var attributeList = GetNetworkSupportAttributeList(userGroup);
            if (attributeList != null && attributeList.Count > 0)
            {
                sunapiCategory.Children.AddRange(attributeList);
            }
            return sunapiCategory;
        }

        /// <summary>
        /// Network category limit 가져오기
        /// </summary>
        private SunapiCategory GetNetworkLimitCategory(UserGroup userGroup, string categoryName)
        {
            // The Network limit node is filled from a single list.
            SunapiCategory sunapiCategory = new (categoryName);
            var attributeList = GetNetworkLimitAttributeList(userGroup);
            if (attributeList != null && attributeList.Count > 0)
            {
                sunapiCategory.Children.AddRange(attributeList);
            }
            return sunapiCategory;
        }

        /// <summary>
        /// Transfer category support 가져오기
        /// </summary>
        private SunapiCategory GetTransferSupportCategory(UserGroup userGroup, string categoryName)
        {
            // The Transfer support node is filled from a single list.
            SunapiCategory sunapiCategory = new (categoryName);
            var attributeList = GetTransferSupportAttributeList(userGroup);
            if (attributeList != null && attributeList.Count > 0)
            {
                sunapiCategory.Children.AddRange(attributeList);
            }
            return sunapiCategory;
        }

        /// <summary>
        /// Transfer category limit 가져오기
        /// </summary>
        private SunapiCategory GetTransferLimitCategory(UserGroup userGroup, string categoryName)
        {
            // The Transfer limit node is filled from a single list.
            SunapiCategory sunapiCategory = new (categoryName);
            var attributeList = GetTransferLimitAttributeList(userGroup);
            if (attributeList != null && attributeList.Count > 0)
            {
                sunapiCategory.Children.AddRange(attributeList);
            }
            return sunapiCategory;
        }

        /// <summary>
        /// EventSource category support 가져오기
        /// </summary>
        private SunapiCategory GetEventSourceSupportCategory(UserGroup userGroup, string categoryName)
        {
            // The EventSource support node holds the plain list that SelectCategory appends to the
            // channel-based one.
            SunapiCategory sunapiCategory = new (categoryName);
            var attributeList = GetEventSourceSupportAttributeList(userGroup);
            if (attributeList != null && attributeList.Count > 0)
            {
                sunapiCategory.Children.AddRange(attributeList);
            }
            return sunapiCategory;
        }

        /// <summary>
        /// EventSource category limit 가져오기
        /// </summary>
        private SunapiCategory GetEventSourceLimitCategory(UserGroup userGroup, string categoryName)
        {
            // The EventSource limit node is filled from a single list.
            SunapiCategory sunapiCategory = new (categoryName);
            var attributeList = GetEventSourceLimitAttributeList(userGroup);
            if (attributeList != null && attributeList.Count > 0)
            {
                sunapiCategory.Children.AddRange(attributeList);
            }
            return sunapiCategory;
        }

        /// <summary>
        /// CategoryWithChannel 반환
        /// </summary>
        private SunapiCategoryWithChannel GetCategoryWithChannel(UserGroup userGroup, string groupName, string categoryName, List<BaseUnit> cameraList = null)
        {
            // Empty names are rejected first, with the same status code as an unknown pair.
            if (string.IsNullOrEmpty(groupName) || string.IsNullOrEmpty(categoryName))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }
            // Every caller in this file omits cameraList, so the channel builders receive null for
            // it.
            if (groupName == GroupName.IMAGE)
            {
                if (categoryName == ImageCategoryName.SUPPORT)
                {
                    return GetImageSupportCategory(userGroup, categoryName, cameraList);
                }
                else if (categoryName == ImageCategoryName.LIMIT)
                {
                    return GetImageLimitCategory(userGroup, categoryName, cameraList);
                }
            }
            else if (groupName == GroupName.PTZ_SUPPORT)
            {
                // The PTZ branch uses the ImageCategoryName support and limit constants to pick
                // between its two builders.
                if (categoryName == ImageCategoryName.SUPPORT)
                {
                    return GetPtzSupportSupportCategory(userGroup, categoryName, cameraList);
                }
                else if (categoryName == ImageCategoryName.LIMIT)
                {
                    return GetPtzSupportLimitCategory(userGroup, categoryName, cameraList);
                }
            }
            else if (groupName == GroupName.MEDIA)
            {
                // Media is the only group besides Image and PtzSupport with both support and limit
                // built per channel.
                if (categoryName == MediaCategoryName.SUPPORT)
                {
                    return GetMediaSupportChannelCategory(userGroup, categoryName, cameraList);
                }
                else if (categoryName == MediaCategoryName.LIMIT)
                {
                    return GetMediaLimitChannelCategory(userGroup, categoryName, cameraList);
                }
            }
            else if (groupName == GroupName.RECORDING)
            {
                // Recording, Security and EventSource have only a support branch here. A limit
                // request for them falls through to the exception, and SelectCategory sends their
                // limits to GetCategory instead.
                if (categoryName == MediaCategoryName.SUPPORT)
                {
                    return GetRecordingSupportChannelCategory(userGroup, categoryName, cameraList);
                }
            }
            else if (groupName == GroupName.SECURITY)
            {
                if (categoryName == MediaCategoryName.SUPPORT)
                {
                    return GetSecuritySupportChannelCategory(userGroup, categoryName, cameraList);
                }
            }
            else if (groupName == GroupName.EVENT_SOURCE)
            {
                if (categoryName == MediaCategoryName.SUPPORT)
                {
                    return GetEventSourceSupportChannelCategory(userGroup, categoryName, cameraList);
                }
            }
            // Reached by any group without a branch here, such as System, IO, Network or Transfer,
            // and by limit for the support-only groups.
            throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
        }
    }
}
