using System;
using System.Collections.Generic;

namespace Autodesk.ADT.AecDtlDbLib.Data
{
    /// <summary> A node of a data graph, tagged with the record it stands for. </summary>
    public abstract class DataGraphNode
    {
        private DtlObject taggedObject;

        protected DataGraphNode(DtlObject taggedObject)
        {
            this.taggedObject = taggedObject ?? throw new ArgumentNullException(nameof(taggedObject));
        }

        public DataGraph Graph { get; internal set; }

        public DataGraphGroupNode ParentNode { get; internal set; }

        /// <summary> Setting it counts as an edit of the record. </summary>
        public DtlObject TaggedObject
        {
            get { return taggedObject; }
            protected set
            {
                taggedObject = value ?? throw new ArgumentNullException(nameof(value));
                IsModified = true;
            }
        }

        public int TaggedObjectID => taggedObject.Id;

        /// <summary> Added since the graph was built. </summary>
        public bool IsNew { get; internal set; }

        /// <summary> Edited or moved since the graph was built. </summary>
        public bool IsModified { get; private set; }

        /// <summary> Tags the node with a copy of its record, so that the change that follows is an edit of this node alone. </summary>
        public void ReplaceTaggedObjectWithClone()
        {
            TaggedObject = (DtlObject)taggedObject.Clone();
        }

        /// <summary> Removes the node, and all under it, from the graph; records that were loaded count as deleted. </summary>
        public void DetachNode()
        {
            if (ParentNode == null)
                return;
            ParentNode.Remove(this);
            Graph?.NodeDetached(this);
        }

        /// <summary> Puts the node under another group. </summary>
        public void MoveNode(DataGraphGroupNode targetGroupNode)
        {
            if (targetGroupNode == null)
                throw new ArgumentNullException(nameof(targetGroupNode));
            ParentNode?.Remove(this);
            taggedObject.ParentGroupId = targetGroupNode.TaggedObjectID;
            IsModified = true;
            targetGroupNode.Attach(this);
        }
    }

    /// <summary> A graph node for a group; its children are kept groups first, then leaves, each by name. </summary>
    public abstract class DataGraphGroupNode : DataGraphNode
    {
        private readonly List<DataGraphNode> childNodes = new List<DataGraphNode>();

        protected DataGraphGroupNode(GroupObject group) : base(group)
        {
        }

        public IReadOnlyList<DataGraphNode> ChildNodes => childNodes;

        /// <summary> Adds a new group or leaf record under this group and returns its node. </summary>
        public DataGraphNode CreateNode(DtlObject dtlObject)
        {
            DataGraphNode node;
            if (dtlObject is GroupObject group)
                node = Graph.CreateGroupNode(group);
            else if (dtlObject is LeafObject leaf)
                node = Graph.CreateLeafNode(leaf);
            else
                return null;
            dtlObject.ParentGroupId = TaggedObjectID;
            node.Graph = Graph;
            node.IsNew = true;
            Attach(node);
            return node;
        }

        internal void Attach(DataGraphNode node)
        {
            int index = 0;
            while (index < childNodes.Count && Compare(childNodes[index], node) <= 0)
                index++;
            childNodes.Insert(index, node);
            node.ParentNode = this;
        }

        internal void Remove(DataGraphNode node)
        {
            childNodes.Remove(node);
            node.ParentNode = null;
        }

        private static int Compare(DataGraphNode a, DataGraphNode b)
        {
            bool aIsGroup = a is DataGraphGroupNode, bIsGroup = b is DataGraphGroupNode;
            if (aIsGroup != bIsGroup)
                return aIsGroup ? -1 : 1;
            return string.Compare(a.TaggedObject.LookupName, b.TaggedObject.LookupName, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary> A graph node for a leaf record. </summary>
    public abstract class DataGraphLeafNode : DataGraphNode
    {
        protected DataGraphLeafNode(LeafObject leaf) : base(leaf)
        {
        }
    }
}
