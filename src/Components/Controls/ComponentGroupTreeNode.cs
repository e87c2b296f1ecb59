using System;
using System.Collections.Specialized;
using System.Windows.Forms;

using Autodesk.ADT.AecDtlDbUI;

using Autodesk.ADT.AecDtlDbLib.Utility;

using Autodesk.ADT.AecDtlDbUI.Controls;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Components;


namespace Autodesk.ADT.AecDtlDbUI.Components.Controls
{
    /// <summary>
    /// Group node wrapping a component group's data graph node. Text and tooltip show the group's
    /// name.
    /// </summary>
    class ComponentGroupTreeNode : DtlGroupTreeNode
    {
        private ComponentDataGraphGroupNode dataGraphGroupNode;
        
        // TaggedObject methods

        /// <summary>
        ///  Retrieve the ID of the tagged Group. 
        ///  Return 0 when no Group is tagged.
        /// </summary>
        public override int ID
        {
            get 
            {
                if (this.dataGraphGroupNode != null)
                    return this.dataGraphGroupNode.TaggedObjectID;
                else 
                    return 0;
            }
        }

        public override GroupObject GroupObject 
        {
            get 
            {
                if (this.dataGraphGroupNode != null)
                    return this.dataGraphGroupNode.ComponentGroup;
                else
                    return null;
            }
        }

        /// <summary>
        /// The DataGraphNode being tagged.
        /// </summary>
        public override DataGraphNode DataGraphNode
        {
            get { return this.dataGraphGroupNode; }
        }

        /// <summary>
        /// Create a new ComponentGroupTreeNode based on the input dataGraphGroupNode.
        /// </summary>
        public ComponentGroupTreeNode(ComponentDataGraphGroupNode _dataGraphGroupNode)
        {
            this.dataGraphGroupNode = _dataGraphGroupNode;
            // Text is set at construction. A null data graph node gives empty text.
            this.Update();
        }

        /// <summary>
        /// Update the tree node view with the information of the tagged Group.
        /// </summary>
        public override void Update()
        {
            // Cleared first so a node without a group does not keep an earlier name.
            this.Text = string.Empty;
            ComponentGroup group = null;
            if (this.dataGraphGroupNode != null)
                group = this.dataGraphGroupNode.ComponentGroup as ComponentGroup;
            if (group != null)
                this.Text = this.dataGraphGroupNode.ComponentGroup.Name;
            
            this.ToolTipString = this.Text;
        }

       
        public ComponentGroup ComponentGroup
        {
            // Unlike GroupObject, this throws when no data graph node is set.
            get { return this.dataGraphGroupNode.ComponentGroup; }
        }

        public ComponentDataGraphGroupNode DataGraphGroupNode
        {
            get
            {
                return this.dataGraphGroupNode;
            }
            set { this.dataGraphGroupNode = value; }
        }

        /// <summary>
        /// Return a string collection that contains data fields that can be used for 
        /// evaluating this node against a keyphrase to determine whether this node will
        /// be displayed.
        /// </summary>
        /// <returns>A string collection that contains data fields associated with this node.</returns>
        protected override StringCollection GetDataForFiltering()
        {
            ComponentGroup group = this.GroupObject as ComponentGroup;

            // Filter data is the search-key words plus the name, all upper-case. SearchKey "roof,
            // deck" with name "Slab" gives "ROOF", " DECK", "SLAB". A node without a group has
            // its name alone.
            StringCollection keySet = ComponentNodesUtilityClass.ParseKeywordString(
                group?.SearchKey ?? string.Empty);

            if (keySet == null)
            {
                keySet = new StringCollection();
            }

            // the name of the group is also added
            keySet.Add(Text.Trim().ToUpper());

            return keySet;
        }

    }
}
