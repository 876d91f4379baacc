/*
 * Keeps layout nodes in a Guid-keyed dictionary and also links each node into its parent's
 * m_lstChild list, which forms a tree. AddNode replaces any node with the same id, attaches the
 * new node to its parent if the parent is already stored, and adopts stored nodes that name it as
 * their parent. This allows nodes to be added in any order. DeleteNode unlinks a node from its
 * parent and recursively removes the subtree reached through m_lstChild. The dictionary is locked
 * for every access, and List returns a snapshot that GetChildNodes and GetAllChildNodes search by
 * parent id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    /// <summary>
    /// 추가될 Unit의 id정보로 parent_id에 삽입하는 형태로 이뤄진다.
    /// 
    /// </summary>
    public class LayoutTable : BaseObj
    {

        /// <summary>
        /// One layout entry. m_lstChild holds the same node objects that are stored in the table,
        /// so each node is reachable both by its id and from its parent.
        /// </summary>
        public class LayoutNode
        {
            public Guid m_parentUuid;
            public Guid m_Uuid;
            public SCREEN_MODE m_nScreenMode;
            public List<LayoutNode> m_lstChild = new List<LayoutNode>();

            public LayoutNode() { }
            public LayoutNode(Guid guid, Guid parentGuid)
            {
                m_Uuid = guid;
                m_parentUuid = parentGuid;
            }
        }

        /// <summary>
        /// <Key : Uuid, Value : LayoutNode>
        /// </summary>
        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("LayoutTable")]
        Dictionary<Guid, LayoutNode> m_lstLayoutTable = new Dictionary<Guid, LayoutNode>();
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
        /// For example, after AddNode(A, P) while P is absent, A is stored without a parent link. A
        /// later AddNode(P, R) finds A through GetChildNodes and adds it to P.m_lstChild. Re-adding
        /// an existing id first deletes its old subtree, so its former descendants are not kept.
        /// Any exception is written to Trace and swallowed.
        /// </summary>
        public void AddNode(Guid guid, Guid parentGuid, SCREEN_MODE screenMode)
        {
            try
            {
                // C# lock is re-entrant, so the nested GetNode, DeleteNode and List calls on this
                // thread take the same lock without blocking.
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
                    // The node is linked to its parent only if the parent is already in the table.
                    LayoutNode pNode = GetNode(node.m_parentUuid);
                    if (pNode != null)
                    {
                        pNode.m_lstChild.Add(node);
                    }
                    // Searches by m_parentUuid over a snapshot, so earlier nodes naming this id as
                    // their parent become its children.
                    List<LayoutNode> child = GetChildNodes(node.m_Uuid);
                    node.m_lstChild.AddRange(child);

                    m_lstLayoutTable.Add(guid, node);
                }
            }

            catch (Exception e)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] AssignedChannelTable.AddNode(uuid({0})) : {1}", guid.ToString(), e.Message));
            }
        }

        /// <summary>
        /// 해당 uuid를 가지는 node 삭제
        /// </summary>
        /// <param name="uuid"></param>
        public void DeleteNode(Guid uuid)
        {
            try
            {
                lock (m_lstLayoutTable)
                {
                    LayoutNode node = GetNode(uuid);
                    if (node == null)
                        return;
                    // A node stored before its parent existed may not be in the parent's child
                    // list; Remove then simply returns false.
                    LayoutNode parentNode = GetNode(node.m_parentUuid);
                    if (parentNode != null)
                    {
                        parentNode.m_lstChild.Remove(node);
                    }

                    // Iterates over a copy because each recursive call removes that child from
                    // this node's m_lstChild, which would otherwise change the list while the loop
                    // walks it.
                    foreach (LayoutNode n in new List<LayoutNode>(node.m_lstChild))
                    {
                        DeleteNode(n.m_Uuid);
                    }

                    m_lstLayoutTable.Remove(uuid);
                }
            }

            catch (Exception e)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] AssignedChannelTable.DeleteNode(uuid({0})) : {1}", uuid.ToString(), e.Message));
            }
        }

        /// <summary>
        /// 특정 Uuid를 가진 Node 찾기
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public LayoutNode GetNode(Guid uuid)
        {
            // Returns null when the id is not stored, because TryGetValue leaves n at its default.
            LayoutNode n = null;
            try
            {
                lock (m_lstLayoutTable)
                {
                    m_lstLayoutTable.TryGetValue(uuid, out n);
                }
            }

            catch (Exception e)
            {
                Trace.WriteLine(string.Format("[EXCEPTION] AssignedChannelTable.GetNode(uuid({0})) : {1}", uuid.ToString(), e.Message));
                return null;
            }
            return n;
        }

        /// <summary>
        /// Finds direct children only, by a linear scan of a snapshot for matching m_parentUuid
        /// rather than by following m_lstChild.
        /// </summary>
        public List<LayoutNode> GetChildNodes(Guid uuid)
        {
            return List.FindAll(c => c.m_parentUuid == uuid);
        }

        /// <summary>
        /// Appends each level of children before descending. For a root with children A and B,
        /// where A has child C, the caller's list receives A, B, C.
        /// </summary>
        public void GetAllChildNodes(Guid uuid, ref List<LayoutNode> channelNodes)
        {
            List<LayoutNode> lst = List.FindAll(c => c.m_parentUuid == uuid);
            channelNodes.AddRange(lst);
            foreach (LayoutNode node in lst)
            {
                GetAllChildNodes(node.m_Uuid, ref channelNodes);
            }
        }

        /// <summary>
        /// Builds a new list of the stored nodes under the lock. Changing the list does not affect
        /// the table, but the node objects in it are shared.
        /// </summary>
        public List<LayoutNode> List
        {
            get
            {
                lock (m_lstLayoutTable)
                {
                    return m_lstLayoutTable.Select(kv => kv.Value).ToList();
                }
            }
        }


    }//End of "LayoutTable" class
}//End of namespace
