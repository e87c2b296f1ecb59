using System;
using System.Diagnostics;

using System.Windows.Forms;

using Autodesk.ADT.AecDtlDbUI;

using Autodesk.ADT.AecDtlDbLib.Utility;

using Autodesk.ADT.AecDtlDbUI.Controls;

using Autodesk.ADT.AecDtlDbLib.Data;

using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbUI.Components.Forms;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;


namespace Autodesk.ADT.AecDtlDbUI.Components.Controls
{
    /// <summary>
    /// 
    ///     ComponentTreeControl is a tree view control to display the hierarchical structure of
    /// components and component groups. ComponentTreeControl derives from DtlTreeViewCtrl.
    /// It supports all functions defined by DtlTreeViewCtrl and provides some additional functions.
    /// 
    ///     The tree control displays components and component groups as different
    /// kind of node, ComponentTreeNode and ComponentGroupTreeNode.
    /// 
    ///     The control can be used as a viewer or editor. To use the control as an editor, set
    /// the EditMode to true. In editor mode, the control will fire some events when receiving
    /// specific inputs. User will be expected to handle the events and edit the control.
    /// Use Insert to create a leaf when a leaf is selected, or a group otherwise, and
    /// Delete to delete a selected node.
    /// 
    /// </summary>
    class ComponentTreeControl : DtlTreeViewCtrl
    {
        /// <summary>
        /// Empty groups are shown so that a newly created group can be seen and edited before it
        /// holds anything.
        /// </summary>
        public ComponentTreeControl()
        {
            // assign a contextMenuContainer
            contextMenuContainer = new ContextMenuContainer(this);
            
            // set ShowEmptyGroups to true to show empty node in the control
            this.ShowEmptyGroups = true;

            // support drag and drop
            this.InitDragDropHandlers();
        }

        /// <summary>
        ///  The type of leaf node.
        /// </summary>
        protected override System.Type LeafTreeNodeType
        {
            get { return typeof(ComponentTreeNode); }
        }

        /// <summary>
        /// The type of group node.
        /// </summary>
        protected override System.Type GroupTreeNodeType
        {
            get { return typeof(ComponentGroupTreeNode); }
        }

        /// <summary>
        /// ModifyComponentGroup copies the input group and returns the copy,
        /// after the tree node is updated with the copy.
        /// Return null when a group with sourceGroup's id cannot be found
        /// in the tree.
        /// </summary>
        public ComponentGroup ModifyComponentGroup(ComponentGroup sourceGroup)
        {
            UtilityClass.GuardAgainstNullArguments("sourceGroup", sourceGroup);

            DtlGroupTreeNode groupNode = FindGroupNode(sourceGroup.Id);

            if (groupNode == null)
                return null;

            // The tree keeps the clone, not the caller's object. The clone is returned so the
            // caller can hold the instance the tree now shows.
            ComponentGroup copyGroup = sourceGroup.Clone() as ComponentGroup;

            this.UpdateTreeNode(groupNode, copyGroup);

            return copyGroup;
        }

        /// <summary>
        /// Retrieve the ComponentGroup associated with the node.
        /// </summary>
        public ComponentGroup GetComponentGroup(TreeNode node)
        {
            UtilityClass.GuardAgainstNullArguments("node", node);
            ComponentGroupTreeNode groupNode = node as ComponentGroupTreeNode;
            if ( groupNode != null )
                return groupNode.ComponentGroup;
            else
                return null;
        }

        /// <summary>
        /// Update the tree node with the ComponentGroup.
        /// </summary>
        public bool UpdateTreeNode(TreeNode node, ComponentGroup componentGroup)
        {
            UtilityClass.GuardAgainstNullArguments(
                "node", node, "componentGroup", componentGroup);

            ComponentGroupTreeNode groupNode = node as ComponentGroupTreeNode;
            if (groupNode == null)
                return false;

            ComponentDataGraphGroupNode groupDataGrapoNode = groupNode.DataGraphGroupNode;
            // The data graph node holds the group. Update below only copies its name into Text and
            // the tooltip.
            groupDataGrapoNode.ComponentGroup = componentGroup;

            groupNode.Update();
            
            // Raised on every successful update, whichever node is selected.
            RaiseSelectedGroupObjectDataChangedEvent();

            return true;
        }

        /// <summary>
        /// Update the tree node with the Component.
        /// </summary>
        public bool UpdateTreeNode(TreeNode node, Component component)
        {
            UtilityClass.GuardAgainstNullArguments(
                "node", node, "component", component);

            ComponentTreeNode componentNode = node as ComponentTreeNode;
            if (componentNode == null)
                return false;
            
            // component in the dataGraph has to be updated as well
            ComponentDataGraphComponentNode componentDataGraphNode 
                = this.DataGraph.FindLeafNode(component.Id) as ComponentDataGraphComponentNode;

            if (componentDataGraphNode != null)
                componentDataGraphNode.Component = component;

            ComponentDataGraphComponentNode treeNodeComponentDataGraphNode
                = componentNode.DataGraphComponentNode;
            // Both lookups are expected to reach the same data graph node, so both assignments
            // store the same component.
            Debug.Assert(
                Object.ReferenceEquals(componentDataGraphNode, treeNodeComponentDataGraphNode));

            treeNodeComponentDataGraphNode.Component = component;

            componentNode.Update();

            RaiseSelectedLeafObjectDataChangedEvent();
            
            return true;
        }

        /// <summary>
        /// ModifyComponent copies the input component and returns the copy,
        /// after the tree node is updated with the copy.
        /// Return null when a component with source Component's id cannot be found in the tree.
        /// </summary>
        public Component ModifyComponent(Component sourceComponent)
        {
            UtilityClass.GuardAgainstNullArguments("sourceComponent", sourceComponent);

            DtlLeafTreeNode leafNode = FindLeafNode(sourceComponent.Id);

            if (leafNode == null)
                return null;

            Component copyComponent = sourceComponent.Clone() as Component;

            this.UpdateTreeNode(leafNode, copyComponent);

            return copyComponent;
        }

        public bool IsGroup(TreeNode node)
        {
            return (node is ComponentGroupTreeNode);
        }


        public bool IsComponent(TreeNode node)
        {
            return (node is ComponentTreeNode);
        }


        /// <summary>
        /// The table id is used as the leaf id.
        /// </summary>
        public bool SetCurrentTableNode(int tableID)
        {
            return SetCurrentLeafNode(tableID, null);
        }

        /// <summary>
        /// Create a new leaf node for the base dataGraphLeafNode.
        /// </summary>
        protected override DtlLeafTreeNode CreateLeafNode(
                                        DataGraphLeafNode dataGraphLeafNode)
        {
            ComponentDataGraphComponentNode dataGraphComponentNode 
                = dataGraphLeafNode as ComponentDataGraphComponentNode;

            ComponentTreeNode componentTreeNode 
                = new ComponentTreeNode(dataGraphComponentNode);
            // Leaves use image 1 and groups use image 0. These must match the order of the
            // attached image list.
            componentTreeNode.ImageIndex = componentTreeNode.SelectedImageIndex = 1;
            return componentTreeNode;
        }

       
        /// <summary>
        /// Create a new group node for the base dataGraphGroupNode.
        /// </summary>
        protected override DtlGroupTreeNode CreateGroupNode(
            DataGraphGroupNode dataGraphGroupNode)
        {
            ComponentDataGraphGroupNode dataGraphComponentGroupNode 
                    = dataGraphGroupNode as ComponentDataGraphGroupNode;

            ComponentGroupTreeNode componentGroupTreeNode 
                    = new ComponentGroupTreeNode(dataGraphComponentGroupNode);
            componentGroupTreeNode.ImageIndex = 
            componentGroupTreeNode.SelectedImageIndex = 0;
            return componentGroupTreeNode;
        }

        /// <summary>
        /// Reset the control with the new database.
        /// </summary>
        public bool ResetDatabase(string databaseName)
        {
            UtilityClass.GuardAgainstNullOrEmptyString("databaseName", databaseName);

            // The connection is opened only to load data. ResetData catches every exception, so
            // Disconnect is always reached once a connection exists.
            ComponentDbManager dbConnection = new ComponentDbManager(databaseName);
            // A null connection leaves the current tree and data graph unchanged.
            if (dbConnection.EstablishConnection() == null)
            {
                return false;
            }
            DataGraphGroupNode dataGraphRootNode = this.ResetData(dbConnection);
            dbConnection.Disconnect();

            return (dataGraphRootNode != null);
        }

        /// <summary>
        /// Reset the control with new data from the database. The control shows the 
        /// content of the new dataGraph after the method returns. 
        /// </summary>
        /// <param name="db">connection to the database.</param>
        /// <returns>the root node of the new dataGraph, or null on failure.</returns>
        public DataGraphGroupNode ResetData(ComponentDbManager db)
        {
            UtilityClass.GuardAgainstNullArguments("db", db);

            DataGraphGroupNode dataGraphRootNode = null;
            try
            {
                // dataGraph is replaced only after both loads and the graph build succeed. On any
                // exception the old graph stays and null is returned.
                DtlObjectCollection componentGroupCollection = db.GetAllGroups();
                DtlObjectCollection componentCollection = db.GetAllComponents();

                dataGraph = ComponentDataGraph.CreateComponentDataGraph(
                    componentGroupCollection, componentCollection);

                if (dataGraph != null)
                    dataGraphRootNode = dataGraph.RootNode;
            }
            catch (Exception)
            {
                dataGraphRootNode = null;
            }

            return dataGraphRootNode;
        }

        /// <summary>
        /// Redisplay component groups after changing the database 
        /// </summary>
        public void OnDataBaseChanged(string newDatabase)
        {
            // The result is ignored, so a failed reload is not reported here.
            this.ResetDatabase(newDatabase);
        }

        /// <summary>
        /// Support Delete and Insert for editorMode.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (!this.editorMode)
                return base.ProcessDialogKey(keyData);

            // Del : delete a selected node
            if (keyData == Keys.Delete)
            {
                this.RaiseDeleteEvent();
                // Returning true consumes the key so the base class does not handle it again.
                return true;
            }

            // Ins : insert a leaf when a leaf is selected, otherwise a group
            if (keyData == Keys.Insert)
            {
                // Insert adds a leaf when a component is selected. With a group, or nothing,
                // selected it adds a group.
                if (this.SelectedNode is ComponentTreeNode)
                    this.RaiseNewLeafEvent();
                else
                    this.RaiseNewGroupEvent();
            
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Find component group with has non-empty path key that identify parentGroup.
        /// </summary>
        /// <param name="groupNode"></param>
        /// <returns></returns>
        private ComponentGroup FindPathKeyOwner(ComponentGroupTreeNode groupNode)
        {
            // Walks up the parents until a group with a non-empty PathKey is found. Example:
            // component in C (no key), under B (no key), under A (key "X") returns A. The root (id
            // 0), or a parent missing from the tree, gives null.
            ComponentGroup group = groupNode.ComponentGroup;
            if (group.Id == 0)
            {
                // group is the fake root
                return null;
            }

            if (group.PathKey != null && group.PathKey.Length > 0)
                return group;

            groupNode = this.FindGroupNode(group.ParentGroupId) as ComponentGroupTreeNode;
            if (groupNode == null)
            {
                return null;
            }

            return this.FindPathKeyOwner(groupNode);
        }

        /// <summary>
        /// Override the inherited function to allow movement of a 
        /// tree node, including a group node, to outside of its 
        /// current group. Warning will show up to confirm movement
        /// across path key boundary.
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="targetGroupTreeNode"></param>
        internal override void MoveNode(TreeNode treeNode, DtlGroupTreeNode targetGroupTreeNode)
        {
            UtilityClass.GuardAgainstNullArguments("treeNode", treeNode, "targetGroupTreeNode", targetGroupTreeNode);

            ComponentGroupTreeNode srcGroupTreeNode = null;
            
            // The source group is the moved group itself or, for a component, its parent group. A
            // component without a tree parent is looked up by ParentGroupId.
            if (treeNode is ComponentGroupTreeNode)
                srcGroupTreeNode = (ComponentGroupTreeNode) treeNode;
            else if (treeNode is ComponentTreeNode)
            {
                // A direct cast: a parent of another node type throws here.
                srcGroupTreeNode = (ComponentGroupTreeNode) treeNode.Parent;
                if (srcGroupTreeNode == null)
                {
                    int parentGroupId = ((ComponentTreeNode)treeNode).Component.ParentGroupId;
                    srcGroupTreeNode 
                        = FindGroupNode(parentGroupId) as ComponentGroupTreeNode;
                }   
            }

            if (srcGroupTreeNode == null)
                return;
            ComponentGroup srcGroup = srcGroupTreeNode.ComponentGroup;
            if (srcGroup == null)
            {
                return;
            }

            ComponentGroupTreeNode targetGroupNode 
                = targetGroupTreeNode as ComponentGroupTreeNode;

            // A target that is not a component group, or that has no group, drops the move
            // silently.
            if (targetGroupNode == null || targetGroupNode.ComponentGroup == null)
                return;
            ComponentGroup targetGroup = targetGroupNode.ComponentGroup;

            // if the group being moved has non-empty path key that identifies the 
            // hierachical structure, move within it is allowed without further check
            if (treeNode is ComponentGroupTreeNode)
            {
                // A group that owns a path key is moved with no prompt, whatever the target.
                if (srcGroup.PathKey != null && srcGroup.PathKey.Length > 0)
                {
                    base.MoveNode(treeNode, targetGroupTreeNode);
                    return;
                }
            }

            // moving the node out of a group without path key requires a warning message
            
            // find the group that uniquely identify the group structure for source group
            ComponentGroup srcParentGroup = FindPathKeyOwner(srcGroupTreeNode);
            // If either side has no path-key owner, the move is dropped, not done without a
            // prompt.
            if (srcParentGroup == null)
            {
                return;
            }
            string srcPathKey = srcParentGroup.PathKey;
            if (srcPathKey == null || srcPathKey.Length == 0)
            {
                return;
            }
            
            // find the group that uniquely identify the group structure for the target group
            ComponentGroup targetParentGroup 
                = this.FindPathKeyOwner(targetGroupTreeNode as ComponentGroupTreeNode);
            if (targetParentGroup == null)
            {
                return;
            }
            string targetPathKey = targetParentGroup.PathKey;
            if (targetPathKey == null || targetPathKey.Length == 0)
            {
                return;
            }

            // no warning message is needed when the node is moved
            // within the same group hierachical structure
            if (srcPathKey != targetPathKey)
            {
                string[] msgParams = null;
                string msgToken = null;

                if (treeNode is ComponentTreeNode)
                {
                    Component srcComponent = ((ComponentTreeNode)treeNode).Component;
                    // The component message takes the component and target group names. The group
                    // message takes only the group name.
                    msgParams = new string[2];
                    msgParams[0] = srcComponent.Name;
                    msgParams[1] = targetGroup.Name;
                    msgToken = "ConfirmMoveComponentIntoDifferentPathKey";
                }
                else
                {
                    msgParams = new string[1];
                    msgParams[0] = srcGroup.Name;
                    msgToken = "ConfirmMoveGroupIntoDifferentPathKey";
                }

                // compose warning message
                ComponentMessageBox msgBox = new ComponentMessageBox();

                // ask user to confirm
                DialogResult dlgResult
                        = msgBox.ShowMessageBox(this, null, msgToken, msgParams,
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Warning);

                // cancel the operation if user doesn't agree
                if (dlgResult == DialogResult.No)
                {
                    return;
                }
            }
    
            // now move the node
            base.MoveNode(treeNode, targetGroupTreeNode);

        }

    }
}
