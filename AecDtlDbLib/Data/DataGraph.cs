/*
 * Builds a tree of group and leaf nodes from an input cache and reports the changes made to it.
 * Subclasses supply the root object and the node objects. Lookups, highest-id queries and change
 * collection all walk the tree depth-first from RootNode, which is null until Build has run. Nodes
 * carry their own IsNew and IsModified state; detached nodes are reported through NodeDetached
 * into a deletion list. GetModifiedData merges the tree's adds and edits with that list.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.ADT.AecDtlDbLib.Data
{
    /// <summary>
    /// The group and leaf records of a database as a tree under a root group with Id 0. It keeps
    /// track of what is added, edited, moved and deleted after it was built.
    /// </summary>
    public abstract class DataGraph
    {
        /// <summary>
        /// Holds the records of detached nodes that were not new. It is never cleared here, so each
        /// GetModifiedData call reports the same deletions again.
        /// </summary>
        private readonly List<DtlObject> deletedObjects = new List<DtlObject>();

        public DataGraphGroupNode RootNode { get; private set; }

        protected abstract GroupObject CreateRootObject();

        protected internal abstract DataGraphGroupNode CreateGroupNode(GroupObject group);

        protected internal abstract DataGraphLeafNode CreateLeafNode(LeafObject leaf);

        /// <summary> Builds the tree; records whose parent group is missing are left out. </summary>
        protected void Build(DataTreeInputDataCache inputDataCache)
        {
            RootNode = CreateGroupNode(CreateRootObject());
            RootNode.Graph = this;
            // The root is filed under key 0, so records with ParentGroupId 0 become top level. A
            // group whose own Id is 0 replaces the root in this map and receives those records
            // instead.
            Dictionary<int, DataGraphGroupNode> groupNodes = new Dictionary<int, DataGraphGroupNode> { [0] = RootNode };
            // All group nodes are made before any is attached, so a child may come before its
            // parent in the input.
            foreach (GroupObject group in inputDataCache.Groups)
            {
                DataGraphGroupNode node = CreateGroupNode(group);
                node.Graph = this;
                groupNodes[group.Id] = node;
            }
            foreach (GroupObject group in inputDataCache.Groups)
            {
                // A group that is its own parent, or whose parent is not found, is not attached.
                // It and everything under it stay out of the tree. Example: group 5 with parent 9
                // and no group 9 is dropped, along with its leaves.
                if (group.Id != group.ParentGroupId && groupNodes.TryGetValue(group.ParentGroupId, out DataGraphGroupNode parent))
                    parent.Attach(groupNodes[group.Id]);
            }
            foreach (LeafObject leaf in inputDataCache.Leaves)
            {
                // A leaf node is only made when its parent group exists.
                if (groupNodes.TryGetValue(leaf.ParentGroupId, out DataGraphGroupNode parent))
                {
                    DataGraphLeafNode node = CreateLeafNode(leaf);
                    node.Graph = this;
                    parent.Attach(node);
                }
            }
        }

        /// <summary>
        /// Returns the first match in depth-first order, parents before their children.
        /// </summary>
        public DataGraphGroupNode FindGroupNode(int id) => Find(RootNode, n => n is DataGraphGroupNode && n.TaggedObjectID == id) as DataGraphGroupNode;

        public DataGraphLeafNode FindLeafNode(int id) => Find(RootNode, n => n is DataGraphLeafNode && n.TaggedObjectID == id) as DataGraphLeafNode;

        /// <summary> Finds a group by name, ignoring case and surrounding blanks. </summary>
        public DataGraphGroupNode FindGroupNode(string name) => Find(RootNode, n => n is DataGraphGroupNode && n.ParentNode != null && SameName(n, name)) as DataGraphGroupNode;

        /// <summary> Finds a leaf by key or name, ignoring case and surrounding blanks. </summary>
        public DataGraphLeafNode FindLeafNode(string name) => Find(RootNode, n => n is DataGraphLeafNode && SameName(n, name)) as DataGraphLeafNode;

        /// <summary>
        /// The group count includes the root's own id; the leaf count starts at 0, so a tree with
        /// no leaves gives 0.
        /// </summary>
        public int GetMaxGroupID() => MaxId(RootNode, true);

        public int GetMaxLeafID() => MaxId(RootNode, false);

        /// <summary> Collects the adds, edits, moves and deletes since the graph was built. </summary>
        public DataTreeOutputDataCache GetModifiedData()
        {
            DataTreeOutputDataCache output = new DataTreeOutputDataCache();
            // Adds and edits come from the tree first, then the deletions are appended.
            CollectChanges(RootNode, output);
            foreach (DtlObject deleted in deletedObjects)
            {
                if (deleted is GroupObject group)
                    output.DeletedGroups.Add(group);
                else
                    output.DeletedLeaves.Add((LeafObject)deleted);
            }
            return output;
        }

        internal void NodeDetached(DataGraphNode node)
        {
            // A new node has no stored record, so only nodes loaded at build time are listed.
            // Recursing lists every non-new node under a detached group as well.
            if (!node.IsNew)
                deletedObjects.Add(node.TaggedObject);
            if (node is DataGraphGroupNode group)
            {
                foreach (DataGraphNode child in group.ChildNodes)
                    NodeDetached(child);
            }
        }

        private static bool SameName(DataGraphNode node, string name)
        {
            string nodeName = node.TaggedObject.LookupName;
            // A null name on either side never matches. " Steel " matches "steel".
            return nodeName != null && name != null
                && string.Equals(nodeName.Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static DataGraphNode Find(DataGraphGroupNode parent, Predicate<DataGraphNode> match)
        {
            // Groups are tested as they are visited and leaves inside the loop, giving a preorder
            // search.
            if (match(parent))
                return parent;
            foreach (DataGraphNode child in parent.ChildNodes)
            {
                DataGraphNode found = child is DataGraphGroupNode group ? Find(group, match) : (match(child) ? child : null);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static int MaxId(DataGraphGroupNode parent, bool groups)
        {
            // For groups each level starts from its own id; for leaves each level starts from 0
            // and takes the largest child id.
            int max = groups ? parent.TaggedObjectID : 0;
            foreach (DataGraphNode child in parent.ChildNodes)
            {
                if (child is DataGraphGroupNode group)
                    max = Math.Max(max, MaxId(group, groups));
                else if (!groups)
                    max = Math.Max(max, child.TaggedObjectID);
            }
            return max;
        }

        private static void CollectChanges(DataGraphGroupNode parent, DataTreeOutputDataCache output)
        {
            foreach (DataGraphNode child in parent.ChildNodes)
            {
                if (child.TaggedObject is GroupObject group)
                {
                    if (child.IsNew)
                        output.AddedGroups.Add(group);
                    else if (child.IsModified)
                        output.ModifiedGroups.Add(group);
                    // The root itself is never reported. A new group's children are still walked,
                    // so a new group and its new contents are both listed, parent first.
                    CollectChanges((DataGraphGroupNode)child, output);
                }
                else if (child.IsNew)
                    output.AddedLeaves.Add((LeafObject)child.TaggedObject);
                else if (child.IsModified)
                    output.ModifiedLeaves.Add((LeafObject)child.TaggedObject);
            }
        }
    }
}
