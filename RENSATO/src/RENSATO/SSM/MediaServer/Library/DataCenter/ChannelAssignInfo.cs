/*
 * Keeps in static memory which channels each user group may see, and answers access checks from
 * that record. Three maps are kept in step under one lock: group to channel to site, channel to
 * its latest site and group, and a per-group tree of channel to component in which each component
 * also maps to itself as a root. The add and set paths fill the maps, though the AtUserGroupOnly
 * variant skips the channel-to-site map. The delete paths unpick them by group, channel or site,
 * and hasChannelUuidInUserGroup reads the group map first and then the tree. The monitor is
 * re-entrant, so public methods can call one another and the private tree helpers, which lock
 * again, on the same thread.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using mediaserver.weldelor.log;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public class ChannelAssignInfo
    {

        /// <summary>
        /// The single lock used by every method here, guarding all three maps; nested calls take it
        /// again on the same thread.
        /// </summary>
        private static object _lockObj = new object();
        /// <summary>
        /// Group uuid to a map of channel uuid to site uuid; one channel may appear under several
        /// groups.
        /// </summary>
        private static Dictionary<Guid, Dictionary<Guid, Guid>> _userGroupChannelUuidInfo = new Dictionary<Guid, Dictionary<Guid, Guid>>();
        /// <summary>
        /// Channel uuid to (site uuid, group uuid). Only one group is kept per channel, so the
        /// latest addChannelAssign or setChannelAssignInfo for that channel wins.
        /// </summary>
        private static Dictionary<Guid, Tuple<Guid, Guid>> _channelSiteUuidInfo = new Dictionary<Guid, Tuple<Guid, Guid>>();

        /// <summary>
        /// Group uuid to a map whose keys are channel uuids (value: component uuid) and component
        /// uuids (value: the same uuid). A key equal to its value marks a component root, and
        /// deleteChannelTreeInfo relies on this to empty a tree once only a root is left.
        /// </summary>
        private static Dictionary<Guid, Dictionary<Guid, Guid>> _userGroupChannelTreeInfo = new Dictionary<Guid, Dictionary<Guid, Guid>>();

        private static Log _log = Logs.GET(typeof(ChannelAssignInfo));

        /// <summary>
        /// Empties all three maps in one locked step, so no reader sees one map cleared without the
        /// others.
        /// </summary>
        public static void clearChannelAssignInfo()
        {
            lock (_lockObj)
            {
                _log.infof("Channel Assign Info Clear");
                _userGroupChannelUuidInfo.Clear();
                _channelSiteUuidInfo.Clear();
                _userGroupChannelTreeInfo.Clear();
            }
        }


        /// <summary>
        /// Replaces the group's channel set as a whole, and its tree is rebuilt from the new set.
        /// </summary>
        public static void setChannelAssignInfo(Guid userGroupUuid, List<Tuple<Guid, Guid, Guid>> channelSiteComponentUuidList)
        {
            lock (_lockObj)
            {
                // Dropping the old tree first stops components that the new list no longer
                // references from staying behind as roots. With an empty list the group ends with
                // no tree entry at all.
                _userGroupChannelTreeInfo.Remove(userGroupUuid);
                Dictionary<Guid, Guid> tempDic = new Dictionary<Guid, Guid>();
                foreach (Tuple<Guid, Guid, Guid> tmp in channelSiteComponentUuidList)
                {
                    Guid channelUuid = tmp.Item1;
                    Guid siteUuid = tmp.Item2;
                    Guid componentUuid = tmp.Item3;

                    // A channel listed twice keeps the site from its last tuple, and
                    // addChannelTreeInfo likewise keeps the last component. For example,
                    // (ch1,S1,C1) then (ch1,S2,C2) leaves ch1->S2 and ch1->C2, with both C1 and C2
                    // kept as roots.
                    if (tempDic.ContainsKey(channelUuid))
                    {
                        tempDic[channelUuid] = siteUuid;
                    }
                    else
                    {
                        tempDic.Add(channelUuid, siteUuid);
                    }

                    addChannelTreeInfo(componentUuid, channelUuid, userGroupUuid);
                }

                // The group's map is replaced by the new dictionary, so channels absent from the
                // list drop out of the group map.
                if (_userGroupChannelUuidInfo.ContainsKey(userGroupUuid))
                {
                    _userGroupChannelUuidInfo[userGroupUuid] = tempDic;
                }
                else
                {
                    _userGroupChannelUuidInfo.Add(userGroupUuid, tempDic);
                }

                // Each listed channel is then claimed by this group in the channel-to-site map,
                // overwriting any other group's claim. Entries for channels that are no longer
                // listed are not touched here.
                foreach (KeyValuePair<Guid, Guid> item in tempDic)
                {
                    if (_channelSiteUuidInfo.ContainsKey(item.Key))
                    {
                        _channelSiteUuidInfo[item.Key] = new Tuple<Guid, Guid>(item.Value, userGroupUuid);
                    }
                    else
                    {
                        _channelSiteUuidInfo.Add(item.Key, new Tuple<Guid, Guid>(item.Value, userGroupUuid));
                    }
                }
            }
        }


        /// <summary>
        /// Adds or updates one channel in a group's map and tree, creating the group's map on first
        /// use, and leaves the channel-to-site map alone. deleteChannelAssignBySiteUuid finds
        /// channels only through that map, so it does not reach an assignment made only here.
        /// </summary>
        public static void addChannelAssignAtUserGroupOnly(Guid siteUuid, Guid componentUuid, Guid channelUuid, Guid userGroupUuid)
        {
            lock (_lockObj)
            {
                Dictionary<Guid, Guid> userGroupChannelUuidInfo;
                if (!_userGroupChannelUuidInfo.TryGetValue(userGroupUuid, out userGroupChannelUuidInfo))
                {
                    userGroupChannelUuidInfo = new Dictionary<Guid, Guid>();
                    _userGroupChannelUuidInfo.Add(userGroupUuid, userGroupChannelUuidInfo);
                }
                if (userGroupChannelUuidInfo.ContainsKey(channelUuid))
                {
                    userGroupChannelUuidInfo[channelUuid] = siteUuid;
                }
                else
                {
                    userGroupChannelUuidInfo.Add(channelUuid, siteUuid);
                }

                addChannelTreeInfo(componentUuid, channelUuid, userGroupUuid);
            }
        }

        /// <summary>
        /// Performs the group-level add, then records this site and group as the channel's owner,
        /// replacing any earlier owner group.
        /// </summary>
        public static void addChannelAssign(Guid siteUuid, Guid componentUuid, Guid channelUuid, Guid userGroupUuid)
        {
            lock (_lockObj)
            {
                addChannelAssignAtUserGroupOnly(siteUuid, componentUuid, channelUuid, userGroupUuid);

                Tuple<Guid, Guid> channelInfo;
                if (!_channelSiteUuidInfo.TryGetValue(channelUuid, out channelInfo))
                {
                    channelInfo = new Tuple<Guid, Guid>(siteUuid, userGroupUuid);
                    _channelSiteUuidInfo.Add(channelUuid, channelInfo);
                }
                else
                {
                    _channelSiteUuidInfo[channelUuid] = new Tuple<Guid, Guid>(siteUuid, userGroupUuid);
                }
            }
        }
        /// <summary>
        /// Removes the channel from one group's map and tree. A missing group or channel is
        /// ignored, and the channel-to-site map is left as it is.
        /// </summary>
        public static void deleteChannelAssignAtUserGroupOnly(Guid siteUuid, Guid channelUuid, Guid userGroupUuid)
        {
            lock (_lockObj)
            {
                Dictionary<Guid, Guid> userGroupChannelUuidInfo;
                if (_userGroupChannelUuidInfo.TryGetValue(userGroupUuid, out userGroupChannelUuidInfo))
                {
                    userGroupChannelUuidInfo.Remove(channelUuid);
                }

                deleteChannelTreeInfo(userGroupUuid, channelUuid);
            }
        }

        /// <summary>
        /// Performs the group-level delete, then removes the channel's owner entry even when that
        /// entry names a different group.
        /// </summary>
        public static void deleteChannelAssign(Guid siteUuid, Guid channelUuid, Guid userGroupUuid)
        {
            lock (_lockObj)
            {
                deleteChannelAssignAtUserGroupOnly(siteUuid, channelUuid, userGroupUuid);

                _channelSiteUuidInfo.Remove(channelUuid);
            }
        }
        /// <summary>
        /// Every group loses the channel in the group map; the tree entry is removed from every
        /// group.
        /// </summary>
        public static void deleteChannelAssignByChannelUuid(Guid channelUuid)
        {
            lock (_lockObj)
            {
                Tuple<Guid, Guid> channelInfo;
                // The owner group's map is scanned only when the channel has an owner entry.
                if (_channelSiteUuidInfo.TryGetValue(channelUuid, out channelInfo))
                {
                    _channelSiteUuidInfo.Remove(channelUuid);

                    Guid userGroupUuid = channelInfo.Item2;
                    Dictionary<Guid, Guid> userGroupChannelUuidInfo;
                    if (_userGroupChannelUuidInfo.TryGetValue(userGroupUuid, out userGroupChannelUuidInfo))
                    {
                        // The keys are copied to an array so the map can change inside the loop
                        // without altering the collection being enumerated.
                        var channelUuidKeys = userGroupChannelUuidInfo.Keys.ToArray();
                        for (uint i = 0; i < channelUuidKeys.Length; ++i)
                        {
                            if (channelUuidKeys[i] == channelUuid)
                            {
                                userGroupChannelUuidInfo.Remove(channelUuid);
                            }
                        }
                    }
                }

                // Runs whether or not an owner entry existed, so a channel added only at group
                // level is still removed from every group.
                foreach (Dictionary<Guid, Guid> groupChannelInfo in _userGroupChannelUuidInfo.Values)
                {
                    groupChannelInfo.Remove(channelUuid);
                }

                deleteChannelTreeInfoByChannelUuid(channelUuid);
            }
        }


        /// <summary>
        /// Removes every channel whose owner entry names this site from the owner map, from every
        /// group map and from every group tree. Channels are found only through the channel-to-site
        /// map.
        /// </summary>
        public static void deleteChannelAssignBySiteUuid(Guid siteUuid)
        {
            lock (_lockObj)
            {
                // Matches are gathered into a list first, so the dictionary is not modified while
                // the foreach enumerates it.
                List<Tuple<Guid, Guid>> channelInfoUuidList = new List<Tuple<Guid, Guid>>();
                foreach (KeyValuePair<Guid, Tuple<Guid, Guid>> channelInfo in _channelSiteUuidInfo)
                {
                    if (channelInfo.Value.Item1 == siteUuid)
                    {
                        channelInfoUuidList.Add(new Tuple<Guid, Guid>(channelInfo.Key, channelInfo.Value.Item2));
                    }
                }

                foreach (Tuple<Guid, Guid> tmpChannelInfoUuid in channelInfoUuidList)
                {
                    _channelSiteUuidInfo.Remove(tmpChannelInfoUuid.Item1);

                    Dictionary<Guid, Guid> userGroupChannelUuidInfo;
                    if (_userGroupChannelUuidInfo.TryGetValue(tmpChannelInfoUuid.Item2, out userGroupChannelUuidInfo))
                    {
                        userGroupChannelUuidInfo.Remove(tmpChannelInfoUuid.Item1);
                    }

                    foreach (Dictionary<Guid, Guid> groupChannelInfo in _userGroupChannelUuidInfo.Values)
                    {
                        groupChannelInfo.Remove(tmpChannelInfoUuid.Item1);
                    }

                    deleteChannelTreeInfoByChannelUuid(tmpChannelInfoUuid.Item1);
                }
            }
        }


        /// <summary>
        /// Maps the channel to its component in the group's tree, creating the tree on first use,
        /// and adds the component as its own root if it is absent. Example: adding ch1 under C1 to
        /// an empty tree gives {ch1-&gt;C1, C1-&gt;C1}; adding ch2 under C1 then gives three
        /// entries, because the root already exists.
        /// </summary>
        private static void addChannelTreeInfo(Guid componentUuid, Guid channelUuid, Guid userGroupUuid)
        {
            lock (_lockObj)
            {
                Dictionary<Guid, Guid> channelTreeInfo;
                if (!_userGroupChannelTreeInfo.TryGetValue(userGroupUuid, out channelTreeInfo))
                {
                    channelTreeInfo = new Dictionary<Guid, Guid>();
                    _userGroupChannelTreeInfo.Add(userGroupUuid, channelTreeInfo);
                }

                if (channelTreeInfo.ContainsKey(channelUuid))
                {
                    channelTreeInfo[channelUuid] = componentUuid;
                }
                else
                {
                    channelTreeInfo.Add(channelUuid, componentUuid);
                }

                if(channelTreeInfo.ContainsKey(componentUuid) == false)
                {
                    channelTreeInfo.Add(componentUuid, componentUuid);
                }
            }
        }

        /// <summary>
        /// Removes one channel from a group's tree and empties the tree if the only entry left maps
        /// to itself. Example: {ch1-&gt;C1, C1-&gt;C1} minus ch1 leaves {C1-&gt;C1}, which is then
        /// cleared. With two components, {C1-&gt;C1, C2-&gt;C2} stays after both channels go,
        /// because two entries remain. The emptied dictionary stays in the outer map.
        /// </summary>
        private static void deleteChannelTreeInfo(Guid userGroupUuid, Guid channelUuid)
        {
            lock (_lockObj)
            {
                Dictionary<Guid, Guid> channelTreeInfo;
                if (_userGroupChannelTreeInfo.TryGetValue(userGroupUuid, out channelTreeInfo))
                {
                    channelTreeInfo.Remove(channelUuid);
                    if (channelTreeInfo.Count == 1)
                    {
                        KeyValuePair<Guid, Guid> rootInfo = channelTreeInfo.ElementAt(0);

                        if (rootInfo.Key == rootInfo.Value)
                        {
                            channelTreeInfo.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the inner dictionaries change inside the loop, never the keys of the outer map, so
        /// enumerating Keys stays valid.
        /// </summary>
        private static void deleteChannelTreeInfoByChannelUuid(Guid channelUuid)
        {
            lock (_lockObj)
            {
                foreach (Guid userGroupUuid in _userGroupChannelTreeInfo.Keys)
                {
                    deleteChannelTreeInfo(userGroupUuid, channelUuid);
                }
            }
        }

        /// <summary>
        /// Checks the group map first and then the group's tree. Tree keys include component roots,
        /// so passing a component uuid as channelUuid returns true while that component is a root
        /// in the group's tree. Returns false when the group appears in neither map.
        /// </summary>
        public static bool hasChannelUuidInUserGroup(Guid userGroupUuid, Guid channelUuid, mediaserver.weldelor.objects.BaseObject.ObjectType dataType)
        {
            // Any data type other than CHANNEL is answered true without a lookup and without
            // taking the lock.
            if(dataType != mediaserver.weldelor.objects.BaseObject.ObjectType.CHANNEL)
            {
                return true;
            }
            lock (_lockObj)
            {
                Dictionary<Guid, Guid> userGroupChannelUuidInfo;
                if (_userGroupChannelUuidInfo.TryGetValue(userGroupUuid, out userGroupChannelUuidInfo))
                {
                    if (userGroupChannelUuidInfo.ContainsKey(channelUuid))
                    {
                        return true;
                    }
                }

                Dictionary<Guid, Guid> userGroupChannelTreeInfo;
                if (_userGroupChannelTreeInfo.TryGetValue(userGroupUuid, out userGroupChannelTreeInfo))
                {
                    // Once the group has a tree, the tree's answer is final, including false.
                    return userGroupChannelTreeInfo.ContainsKey(channelUuid);
                }
            }

            return false;
        }
    }
}
