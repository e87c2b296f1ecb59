using System;

namespace Autodesk.ADT.AecDtlDbLib.Data
{
    /// <summary> A record of a detail database: a group or a leaf, identified by its Id and placed under its parent group. </summary>
    public abstract class DtlObject : ICloneable
    {
        public int Id { get; set; }

        public int ParentGroupId { get; set; }

        /// <summary> The name or key the graph finds the object by. </summary>
        public abstract string LookupName { get; }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary> A record that holds no other records (a component or a keynote). </summary>
    public abstract class LeafObject : DtlObject
    {
    }

    /// <summary> A record that holds groups and leaves (a component group or a keynote group). </summary>
    public abstract class GroupObject : DtlObject
    {
    }
}
