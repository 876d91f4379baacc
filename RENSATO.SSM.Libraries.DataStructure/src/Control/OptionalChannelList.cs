/*
 * Carries a unit's Uuid and a list of channel entries, each tagged with an add, delete or update
 * action, an OID string and a registered flag. GetChannels filters the entries by action and looks
 * up the parent unit by Uuid. It then stamps each selected channel with that unit's device ID and
 * the entry's OID before returning the channels.
 */
using RENSATO.SSM.Libraries.DataStructure.Channels;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class OptionalChannelList : BaseObj
    {
        public enum ACTION
        {
            NONE = 0,
            ADD = 1,
            DELETE,
            UPDATE,
            /// <summary>
            /// REMOVE is an alias with DELETE's value 2, so GetChannels(ACTION.REMOVE) picks the
            /// same entries as DELETE; UPDATE is 3.
            /// </summary>
            REMOVE = DELETE,
        }

        /// <summary>
        /// The channels of ChannelList with the given action, each given this list's parent
        /// unit (Uuid, looked up in the MediaServer units) device ID and its OID as temp param.
        /// Returns null when ChannelList is null or the parent unit is unknown.
        /// </summary>
        public List<BaseChannel> GetChannels(ACTION action)
        {
            List<BaseChannel> lstChannel = null;

            if (ChannelList != null)
            {
                // FindAll returns an empty list when nothing matches, so with a known parent unit
                // the result is an empty list, not null.
                List<ChannelInfo> lstChannelInfo = ChannelList.FindAll(obj => obj.Action == action);

                // The lookup runs even when no entry matched; a null unit discards any matches and
                // leaves the result null.
                BaseUnit parentUnit = mediaserver.weldelor.units.Units.inst().GetChannel(Uuid);

                if (parentUnit != null)
                {
                    lstChannel = new List<BaseChannel>();
                    foreach (ChannelInfo channel in lstChannelInfo)
                    {
                        // Writes into the entries' own BaseChannel objects, so ChannelList sees
                        // the OID and device ID too, and a second call overwrites them. Each
                        // selected entry needs a non-null Channel.
                        channel.Channel.m_lstTempParam[RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.OID] = channel.Oid;
                        channel.Channel.m_strDeviceID = parentUnit.m_strDeviceID;
                        lstChannel.Add(channel.Channel);
                    }
                }
            }

            return lstChannel;
        }

        public class ChannelInfo
        {
            [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
            public ACTION Action;

            [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
            public string Oid;

            [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
            public BaseChannel Channel;

            [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
            public bool Registered;
        }

        [Libraries.DataStructure.Json.MessageDistributor(Libraries.DataStructure.Json.MessageType.Command)]
        public List<ChannelInfo> ChannelList;
    }
}
