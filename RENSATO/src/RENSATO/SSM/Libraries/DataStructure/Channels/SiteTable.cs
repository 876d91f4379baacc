/*
 * Maintains a site's channel tree as a GUID-keyed dictionary of ChannelNode objects, each linked
 * into its parent's m_lstChild list. Every public operation locks the dictionary, and re-entrant
 * locking lets AddNode and DeleteNode call the other members while holding that lock. Exceptions
 * are written to Trace and swallowed. Nodes carry a channel type and an order value. Only SITE
 * nodes adopt nodes that were added before them.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class SiteTable : BaseObject
    {
        /// <summary>
        /// Although the field is private, Newtonsoft.Json serializes it under "ChannelTable"
        /// because of JsonProperty.
        /// </summary>
        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("ChannelTable")]
        private Dictionary<Guid, ChannelNode> m_lstChannelTable = new Dictionary<Guid, ChannelNode>();
        /// <summary>
        /// Snapshot list of all nodes taken under the lock; the ChannelNode objects are the same
        /// instances held by the table.
        /// </summary>
        public List<ChannelNode> List { get { lock (m_lstChannelTable) { return m_lstChannelTable.Select(kv => kv.Value).ToList(); } } }

        public SiteTable(Guid uuid, Guid parentUuid)
        {
            m_Uuid = uuid;
            m_ParentUuid = parentUuid;
        }

        ~SiteTable()
        {
        }

        public void Dispose()
        {
         
        }

        /// <summary>
        /// Builds a node from a Unit's Uuid, ParentUuid and ChannelType; m_nOrder stays 0 because
        /// this overload has no order value. If the GUID already exists, the old node and its
        /// subtree are deleted first.
        /// </summary>
        public void AddNode(Unit channel)
        {
            try
            {
                lock (m_lstChannelTable)
                {
                    if (GetNode(channel.Uuid) != null)
                    {
                        DeleteNode(channel.Uuid);
                    }

                    ChannelNode node = new ChannelNode();
                    node.m_LParentUuid = channel.ParentUuid;
                    node.m_Uuid = channel.Uuid;
                    node.m_nChannelType = channel.ChannelType;
                    var parentNode = GetNode(node.m_LParentUuid);
                    if (parentNode != null)
                    {
                        parentNode.m_lstChild.Add(node);
                    }

                    // Only a SITE node collects already-present nodes that name it as parent.
                    // Example: node C added under site S before S exists stays unlinked, and
                    // adding S then puts C into S's m_lstChild. If the node added later is not a
                    // SITE, earlier nodes naming it as parent stay unlinked.
                    if (channel.ChannelType == CHANNEL_TYPE.SITE)
                    {
                        var findList = GetChildNodes(node.m_Uuid);
                        node.m_lstChild.AddRange(findList);
                    }
                    m_lstChannelTable.Add(channel.Uuid, node);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("[EXCEPTION] AssignedChannelTable.AddNode(uuid({0})) : {1}", channel.Uuid.ToString(), e.Message));
            }
        }

        /// <summary>
        /// Works like the Unit overload but takes the GUIDs, order and type explicitly and stores
        /// the order in m_nOrder.
        /// </summary>
        public void AddNode(Guid guid, Guid parentGuid, ulong order, CHANNEL_TYPE type)
        {
            try
            {
                lock (m_lstChannelTable)
                {
                    if (GetNode(guid) != null)
                    {
                        DeleteNode(guid);
                    }

                    ChannelNode node = new ChannelNode();
                    node.m_LParentUuid = parentGuid;
                    node.m_Uuid = guid;
                    node.m_nOrder = order;
                    node.m_nChannelType = type;
                    var parentNode = GetNode(node.m_LParentUuid);
                    if (parentNode != null)
                    {
                        parentNode.m_lstChild.Add(node);
                    }

                    // Follows the same SITE-only adoption rule as the Unit overload.
                    if (type == CHANNEL_TYPE.SITE)
                    {
                        var findList = GetChildNodes(node.m_Uuid);
                        node.m_lstChild.AddRange(findList);
                    }
                    m_lstChannelTable.Add(guid, node);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("[EXCEPTION] AssignedChannelTable.AddNode(uuid({0})) : {1}", guid.ToString(), e.Message));
            }
        }
        /// <summary>
        /// Unlinks the node from its parent, deletes its children recursively, and then removes the
        /// node itself; an unknown GUID returns without change.
        /// </summary>
        public void DeleteNode(Guid uuid)
        {
            try
            {
                lock (m_lstChannelTable)
                {
                    ChannelNode node = GetNode(uuid);
                    if (node == null)
                        return;

                    var parentNode = GetNode(node.m_LParentUuid);
                    if (parentNode != null)
                    {
                        parentNode.m_lstChild.Remove(node);
                    }

                    // Copies the child list first because each recursive call removes that child
                    // from this list.
                    foreach (var child in new List<ChannelNode>(node.m_lstChild))
                    {
                        DeleteNode(child.m_Uuid);
                    }
                    m_lstChannelTable.Remove(uuid);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("[EXCEPTION] AssignedChannelTable.DeleteNode(uuid({0})) : {1}", uuid.ToString(), e.Message));
            }
        }

        /// <summary>
        /// A null result means either that the GUID was not found or that the lookup failed.
        /// </summary>
        public ChannelNode GetNode(Guid uuid)
        {
            ChannelNode channelNode = null;
            try
            {
                lock (m_lstChannelTable)
                {
                    m_lstChannelTable.TryGetValue(uuid, out channelNode);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("[EXCEPTION] AssignedChannelTable.GetNode(uuid({0})) : {1}", uuid.ToString(), e.Message));
                return null;
            }

            return channelNode;
        }

        /// <summary>
        /// Matches on m_LParentUuid over a full snapshot, so its cost grows with the table size; it
        /// also returns nodes not yet linked to a parent node.
        /// </summary>
        public List<ChannelNode> GetChildNodes(Guid uuid)
        {
            return List.FindAll(c => c.m_LParentUuid == uuid);
        }

        /// <summary>
        /// Node in the site tree: its own GUID and its parent's GUID, an order, a channel type and
        /// its direct children.
        /// </summary>
        public class ChannelNode
        {
            public Guid m_LParentUuid;
            public Guid m_Uuid;
            /// <summary>
            /// Only the explicit AddNode overload sets this; the Unit overload leaves it at 0.
            /// </summary>
            public ulong m_nOrder;
            public CHANNEL_TYPE m_nChannelType;
            public List<ChannelNode> m_lstChild = new List<ChannelNode>();

            public ChannelNode()
            {
            }
            public ChannelNode(Guid guid, Guid parentGuid)
            {
                m_Uuid = guid;
                m_LParentUuid = parentGuid;
            }
        }
    }
}
