using System.Collections.Generic;

namespace Autodesk.ADT.AecDtlDbLib.Data
{
    /// <summary> Every group and leaf record of a database, as read to build a data graph. </summary>
    public class DataTreeInputDataCache
    {
        public List<GroupObject> Groups { get; } = new List<GroupObject>();

        public List<LeafObject> Leaves { get; } = new List<LeafObject>();
    }

    /// <summary> The changes made to a data graph since it was built, in the order they are to be written. </summary>
    public class DataTreeOutputDataCache
    {
        /// <summary> New groups, each after its parent. </summary>
        public List<GroupObject> AddedGroups { get; } = new List<GroupObject>();

        public List<LeafObject> AddedLeaves { get; } = new List<LeafObject>();

        /// <summary> Edited or moved groups. </summary>
        public List<GroupObject> ModifiedGroups { get; } = new List<GroupObject>();

        public List<LeafObject> ModifiedLeaves { get; } = new List<LeafObject>();

        public List<GroupObject> DeletedGroups { get; } = new List<GroupObject>();

        public List<LeafObject> DeletedLeaves { get; } = new List<LeafObject>();

        public bool IsEmpty =>
            AddedGroups.Count + AddedLeaves.Count + ModifiedGroups.Count + ModifiedLeaves.Count
            + DeletedGroups.Count + DeletedLeaves.Count == 0;
    }
}
