/*
 * Holds the record types for component groups and components, and builds them into a tree.
 * CreateComponentDataGraph copies the given collections into an input cache and hands it to the
 * base class's Build. Build then calls the three overrides below to make the root and a typed node
 * for each record. The node classes' typed properties cast the node's tagged object back to
 * ComponentGroup or Component.
 */
using System;
using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbLib.Components
{
    /// <summary> A detail component: its record, and the name of its size table. </summary>
    public class Component : LeafObject
    {
        public string Name { get; set; } = string.Empty;

        public string TableName { get; set; } = string.Empty;

        public string SearchKey { get; set; } = string.Empty;

        public string Author { get; set; } = string.Empty;

        public string Url { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public DateTime DateCreated { get; set; }

        public DateTime DateModified { get; set; }

        public override string LookupName => Name;
    }

    /// <summary> A group of components and component groups; its path key names the folder its content lives in. </summary>
    public class ComponentGroup : GroupObject
    {
        public string Name { get; set; } = string.Empty;

        public string SearchKey { get; set; } = string.Empty;

        public string PathKey { get; set; } = string.Empty;

        public string Picture { get; set; } = string.Empty;

        public override string LookupName => Name;
    }

    /// <summary> The component groups and components of a component database as a tree. </summary>
    public class ComponentDataGraph : DataGraph
    {
        /// <summary>
        /// Each group must be a ComponentGroup and each component a Component. The casts here and
        /// in the node constructors throw InvalidCastException on anything else. Build drops
        /// records whose parent group is not found.
        /// </summary>
        public static ComponentDataGraph CreateComponentDataGraph(DtlObjectCollection groups, DtlObjectCollection components)
        {
            DataTreeInputDataCache cache = new DataTreeInputDataCache();
            foreach (DtlObject group in groups)
                cache.Groups.Add((GroupObject)group);
            foreach (DtlObject component in components)
                cache.Leaves.Add((LeafObject)component);
            ComponentDataGraph graph = new ComponentDataGraph();
            graph.Build(cache);
            return graph;
        }

        /// <summary>
        /// The root is a new, empty ComponentGroup. Build files it under key 0, so records whose
        /// ParentGroupId is 0 hang directly from it.
        /// </summary>
        protected override GroupObject CreateRootObject() => new ComponentGroup();

        /// <summary>
        /// Build passes only the root and the cached groups here, so the cast holds for graphs made
        /// by CreateComponentDataGraph.
        /// </summary>
        protected internal override DataGraphGroupNode CreateGroupNode(GroupObject group) => new ComponentDataGraphGroupNode((ComponentGroup)group);

        protected internal override DataGraphLeafNode CreateLeafNode(LeafObject leaf) => new ComponentDataGraphComponentNode((Component)leaf);
    }

    public class ComponentDataGraphGroupNode : DataGraphGroupNode
    {
        public ComponentDataGraphGroupNode(ComponentGroup group) : base(group)
        {
        }

        public ComponentGroup ComponentGroup
        {
            // The getter throws InvalidCastException if the base TaggedObject was set to something
            // other than a ComponentGroup.
            get => (ComponentGroup)TaggedObject;
            set => TaggedObject = value;
        }
    }

    public class ComponentDataGraphComponentNode : DataGraphLeafNode
    {
        public ComponentDataGraphComponentNode(Component component) : base(component)
        {
        }

        public Component Component
        {
            // As with the group node, the cast fails if TaggedObject holds anything but a
            // Component.
            get => (Component)TaggedObject;
            set => TaggedObject = value;
        }
    }
}
