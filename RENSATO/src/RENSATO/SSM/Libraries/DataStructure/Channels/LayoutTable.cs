/*
 * Keeps layout nodes in a GUID-keyed dictionary and links them into parent/child trees through
 * each node's m_lstChild list. AddNode, DeleteNode and GetNode all lock the dictionary itself.
 * Because C# locks are re-entrant, AddNode and DeleteNode can call GetNode, DeleteNode and
 * GetChildNodes while already holding that lock. Nodes can be added in any order: a node whose
 * parent is not yet present stays unlinked until the parent is added and adopts it. Exceptions
 * inside these methods are written to Trace and swallowed.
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
    public class LayoutTable : BaseObject
    {
        /// <summary>
        /// Although the field is private, JsonProperty makes Newtonsoft.Json serialize it under the
        /// name "LayoutTable".
        /// </summary>
        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("LayoutTable")]
        private Dictionary<Guid, LayoutNode> m_lstLayoutTable = new Dictionary<Guid, LayoutNode>();
        /// <summary>
        /// Builds a new list under the lock, so callers can iterate it while the table changes; the
        /// LayoutNode objects in it are the same instances held by the table.
        /// </summary>
        public List<LayoutNode> List { get { lock (m_lstLayoutTable) { return m_lstLayoutTable.Select(kv => kv.Value).ToList(); } } }

        public LayoutTable(Guid uuid, Guid parentUuid)
        {
            m_Uuid = uuid;
            m_ParentUuid = parentUuid;
        }

        ~LayoutTable()
        {
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// If the GUID already exists, the old node and its whole subtree are deleted first, so
        /// children registered under it are dropped from the table. The new node is then attached
        /// to its parent if that parent is present, and it adopts every node already naming it as
        /// parent. Example: AddNode(B, A) with A absent leaves B unlinked; a later AddNode(A, root)
        /// finds B through GetChildNodes(A) and adds it to A's m_lstChild.
        /// </summary>
        public void AddNode(Guid guid, Guid parentGuid, SCREEN_MODE screenMode)
        {
            try
            {
                lock (m_lstLayoutTable)
                {
                    if (GetNode(guid) != null)
                    {
                        DeleteNode(guid);
                    }

                    LayoutNode node = new LayoutNode();
                    node.m_parentUuid = parentGuid;
                    node.m_Uuid = guid;
                    node.m_nScreenMode = screenMode;
                    var parentNode = GetNode(node.m_parentUuid);
                    if (parentNode != null)
                    {
                        parentNode.m_lstChild.Add(node);
                    }

                    var findList = GetChildNodes(node.m_Uuid);
                    node.m_lstChild.AddRange(findList);

                    // The dictionary insert comes after all linking; the earlier delete guarantees
                    // the key is not already present.
                    m_lstLayoutTable.Add(guid, node);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("[EXCEPTION] AssignedChannelTable.AddNode(uuid({0})) : {1}", guid.ToString(), e.Message));
            }
        }
        /// <summary>
        /// Unlinks the node from its parent, then deletes its descendants depth-first before
        /// removing the node itself; an unknown GUID returns without change.
        /// </summary>
        public void DeleteNode(Guid uuid)
        {
            try
            {
                lock (m_lstLayoutTable)
                {
                    LayoutNode node = GetNode(uuid);
                    if (node == null)
                        return;

                    var parentNode = GetNode(node.m_parentUuid);
                    if (parentNode != null)
                    {
                        parentNode.m_lstChild.Remove(node);
                    }

                    // Iterates over a copy because each recursive DeleteNode removes that child
                    // from this node's m_lstChild, which would otherwise change the list during
                    // enumeration.
                    foreach (var child in new List<LayoutNode>(node.m_lstChild))
                    {
                        DeleteNode(child.m_Uuid);
                    }
                    m_lstLayoutTable.Remove(uuid);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("[EXCEPTION] AssignedChannelTable.DeleteNode(uuid({0})) : {1}", uuid.ToString(), e.Message));
            }
        }

        /// <summary>
        /// Returns null both for an unknown GUID and when the lookup throws.
        /// </summary>
        public LayoutNode GetNode(Guid uuid)
        {
            LayoutNode channelNode = null;
            try
            {
                lock (m_lstLayoutTable)
                {
                    m_lstLayoutTable.TryGetValue(uuid, out channelNode);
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
        /// Scans a snapshot of all nodes by m_parentUuid instead of following m_lstChild, so it
        /// also finds nodes whose parent has not been added yet.
        /// </summary>
        public List<LayoutNode> GetChildNodes(Guid uuid)
        {
            return List.FindAll(c => c.m_parentUuid == uuid);
        }

        /// <summary>
        /// Tree node of a layout: its own GUID and its parent's GUID, a screen mode, and its direct
        /// children, which are the same instances stored in the table.
        /// </summary>
        public class LayoutNode
        {
            public Guid m_parentUuid;
            public Guid m_Uuid;
            public SCREEN_MODE m_nScreenMode;
            public List<LayoutNode> m_lstChild = new List<LayoutNode>();

            public LayoutNode()
            {
            }
            public LayoutNode(Guid guid, Guid parentGuid)
            {
                m_Uuid = guid;
                m_parentUuid = parentGuid;
            }
        }
    }
}
