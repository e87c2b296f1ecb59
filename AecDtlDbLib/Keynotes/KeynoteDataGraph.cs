using Autodesk.ADT.AecDtlDbLib.Data;

namespace Autodesk.ADT.AecDtlDbLib.Keynotes
{
    /// <summary> The keynote groups and keynotes of a keynote database as a tree. </summary>
    public class KeynoteDataGraph : DataGraph
    {
        public static KeynoteDataGraph CreateKeynoteDataGraph(DataTreeInputDataCache inputDataCache)
        {
            KeynoteDataGraph graph = new KeynoteDataGraph();
            graph.Build(inputDataCache);
            return graph;
        }

        protected override GroupObject CreateRootObject() => new KeynoteGroup();

        protected internal override DataGraphGroupNode CreateGroupNode(GroupObject group) => new KeynoteDataGraphGroupNode((KeynoteGroup)group);

        protected internal override DataGraphLeafNode CreateLeafNode(LeafObject leaf) => new KeynoteDataGraphKeynoteNode((Keynote)leaf);
    }

    public class KeynoteDataGraphGroupNode : DataGraphGroupNode
    {
        public KeynoteDataGraphGroupNode(KeynoteGroup group) : base(group)
        {
        }

        /// <summary> Setting it records an edit of the group. </summary>
        public KeynoteGroup KeynoteGroup
        {
            get => (KeynoteGroup)TaggedObject;
            set => TaggedObject = value;
        }
    }

    public class KeynoteDataGraphKeynoteNode : DataGraphLeafNode
    {
        public KeynoteDataGraphKeynoteNode(Keynote keynote) : base(keynote)
        {
        }

        /// <summary> Setting it records an edit of the keynote. </summary>
        public Keynote Keynote
        {
            get => (Keynote)TaggedObject;
            set => TaggedObject = value;
        }
    }
}
