using System;
using System.Collections.Specialized;
using System.Windows.Forms;

using Autodesk.ADT.AecDtlDbUI;

using Autodesk.ADT.AecDtlDbLib.Data;

using Autodesk.ADT.AecDtlDbLib.Utility;

using Autodesk.ADT.AecDtlDbUI.Controls;

using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Components;


namespace Autodesk.ADT.AecDtlDbUI.Components.Controls
{
    /// <summary>
    /// Leaf node wrapping a component's data graph node. Text and tooltip show the component's
    /// name.
    /// </summary>
    class ComponentTreeNode : DtlLeafTreeNode
    {
        private ComponentDataGraphComponentNode dataGraphComponentNode;
        
        // TaggedObject methods

        /// <summary>
        ///  Retrieve the ID of the tagged Component. 
        ///  Return 0 when no Component is tagged.
        /// </summary>
        public override int ID
        {
            get 
            {
                if (this.dataGraphComponentNode != null)
                    return this.dataGraphComponentNode.TaggedObjectID;
                else 
                    return 0;
            }
           
        }

        public override LeafObject LeafObject 
        {
            get 
            {
                if (this.dataGraphComponentNode != null)
                    return this.dataGraphComponentNode.Component;
                else
                    return null;
            }
        }

        /// <summary>
        /// The DataGraphNode being tagged.
        /// </summary>
        public override DataGraphNode DataGraphNode
        {
            get { return this.dataGraphComponentNode; }
        }

        
        /// <summary>
        /// Create a new ComponentTreeNode based on the input dataGraphComponentNode.
        /// </summary>
        public ComponentTreeNode(ComponentDataGraphComponentNode _dataGraphComponentNode)
        {
            this.dataGraphComponentNode  = _dataGraphComponentNode;
            // Text is set at construction. A null data graph node gives empty text.
            this.Update();
        }

        /// <summary>
        /// Update the tree node view with the information of the tagged Component.
        /// </summary>
        public override void Update()
        {
            // Cleared first so a node without a component does not keep an earlier name.
            this.Text = string.Empty;
            Component component = null;
            if (this.dataGraphComponentNode != null)
                component = this.dataGraphComponentNode.Component as Component;
            if (component != null)
                this.Text = this.dataGraphComponentNode.Component.Name;
            
            // tool tip
            this.ToolTipString = this.Text;
        }
    
      
        public Component Component
        {
            // Unlike LeafObject, this throws when no data graph node is set.
            get { return this.dataGraphComponentNode.Component; }
        }

        public ComponentDataGraphComponentNode DataGraphComponentNode
        {
            get
            {
                return this.dataGraphComponentNode;
            }
            set { this.dataGraphComponentNode = value; }
        }

        /// <summary>
        /// Return a string collection that contains data fields that can be used for 
        /// evaluating this node against a keyphrase to determine whether this node will
        /// be displayed.
        /// </summary>
        /// <returns>A string collection that contains data fields associated with this node.</returns>
        protected override StringCollection GetDataForFiltering()
        {
            // Filter data is the search-key words plus the name, all upper-case. SearchKey "brick,
            // wall" with name "Stud" gives "BRICK", " WALL", "STUD". A node without a component
            // has its name alone.
            StringCollection keySet = ComponentNodesUtilityClass.ParseKeywordString((this.LeafObject as Component)?.SearchKey ?? string.Empty);

            if (keySet == null)
            {
                keySet = new StringCollection();
            }

            // the name of the component is also added
            keySet.Add(Text.Trim().ToUpper());

            return keySet;
        }

    }
}
