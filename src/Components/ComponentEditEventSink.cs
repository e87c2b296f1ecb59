using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbUI.Components.Forms;
using Autodesk.ADT.AecDtlDbUI.Controls;

using ADTUIComp = Autodesk.ADT.AecDtlDbUI.Components;
using ADTLibComp = Autodesk.ADT.AecDtlDbLib.Components;
using ADTLibUtility = Autodesk.ADT.AecDtlDbLib.Utility;

namespace Autodesk.ADT.AecDtlDbUI.Components
{
  /// <summary>
  /// Implements the edit event handling for the component editor's TreeControl.
  /// </summary>
  internal class ComponentEditEventSink
  {
    #region private attributes

    /// <summary>
    /// EditFingerprint hands this object to the dialog and reads its DisplayName afterwards, so it
    /// must be set before the root node is edited.
    /// </summary>
    private Autodesk.ADT.AecDtlDbLib.Data.DtlDbFingerprint fingerprint = null;
    
    /// <summary>
    /// Used as the database file path. It supplies the file's creation and write times, its folder
    /// as the image directory, and the connection.
    /// </summary>
    private string dataBaseName;
    private ADTUIComp.Controls.ComponentTreeControl treeView;
    private ComponentEditorInputDataManager inputDataManager = null;
    private IWin32Window parentWindow;

    #endregion

    #region events

    /// <summary>
    /// Event is fired off after modifications have been made to the fingerprint dialog form.
    /// </summary>
    public event FingerprintDataChangedEventHandler figerprintDataChanged;

    /// <summary>
    /// Event is fired off after modifications have been made to component data, specifically 
    /// the abbreviation and default snippet type.
    /// </summary>
    public event ComponentPropertiesChangedEventHandler componentPropertiesChanged;


    #endregion
    
    #region constructor

    /// <summary>
    /// The tree's edit events are not wired here. SetComponentTreeEditEventHandlers must be called
    /// separately.
    /// </summary>
    public ComponentEditEventSink(IWin32Window _parentWindow, ADTUIComp.Controls.ComponentTreeControl _treeView, ADTUIComp.Forms.IComponentWizard compWizard)
    {
      treeView = _treeView;
      parentWindow = _parentWindow;

      inputDataManager = new ComponentEditorInputDataManager(compWizard);
    }

    #endregion

    #region public methods

    /// <summary>
    /// Create tree data used for path name collision detection.
    /// </summary>
    public void ResetTreeData()
    {
      DataGraph dataGraph = treeView.DataGraph;
      inputDataManager.DataGraph = treeView.DataGraph;
    }

    public Autodesk.ADT.AecDtlDbLib.Data.DtlDbFingerprint Fingerprint
    {
      set
      {
        fingerprint = value;
        inputDataManager.Fingerprint = value;
      }
    }

    public string DataBaseName
    {
      get { return dataBaseName; }
      set
      {
        dataBaseName = value;
        inputDataManager.DataBaseName = dataBaseName;
      }
    }

    /// <summary>
    /// Set the edit event handlers. This instructs the edit handler that ComponentWizard is doing any editing in the tree view.
    /// </summary>
    public bool SetComponentTreeEditEventHandlers()
    {
      //
      // Add these as you add event handlers.
      //
      treeView.AddGroup += new DtlTreeCtrlEventHandler(AddComponentGroup);
      // Subscriptions use +=, so calling this method twice makes every handler run twice per
      // event. It always returns true.
      treeView.AddLeaf += new DtlTreeCtrlEventHandler(AddComponent);
      treeView.EditGroupNode += new DtlTreeCtrlEditNodeEventHandler(EditComponentGroup);
      treeView.EditLeafNode += new DtlTreeCtrlEditNodeEventHandler(EditComponent);
      treeView.EditRootNode += new DtlTreeCtrlEditNodeEventHandler(EditFingerprint);
      treeView.DeleteSelectedNode += new DtlTreeCtrlEventHandler(DeleteTreeNodeEventHandler);
      treeView.TreeNodeMoved += new DtlTreeCtrlMoveNodeEventHandler(MoveTreeNodeEventHandler);

      return true;
    }


    public void EditComponentGroup(TreeNode treeNode)
    {
      ADTLibUtility.UtilityClass.GuardAgainstNullArguments("treeNode", treeNode);

      ADTUIComp.Controls.ComponentGroupTreeNode groupTreeNode = treeNode as ADTUIComp.Controls.ComponentGroupTreeNode;

      if (groupTreeNode == null)
        return;

      // The search starts at the parent, so the group's own PathKey is not used. A parent that is
      // not a DtlGroupTreeNode gives an empty key.
      string keyName = SearchAncestorsForPathKey(groupTreeNode.Parent as DtlGroupTreeNode);

      // A null result leaves the tree unchanged.
      ADTLibComp.ComponentGroup tmpObject = inputDataManager.EditComponentGroup(groupTreeNode.ComponentGroup, keyName);

      if (tmpObject != null)
      {
        treeView.ModifyComponentGroup(tmpObject);
      }
    }

    public void EditComponent(TreeNode treeNode)
    {
      ADTLibUtility.UtilityClass.GuardAgainstNullArguments("treeNode", treeNode);


      ADTUIComp.Controls.ComponentTreeNode tn = treeNode as ADTUIComp.Controls.ComponentTreeNode;
      if (tn == null)
        return;

      ADTLibComp.Component tmpObject = inputDataManager.EditComponent(tn.Component);

      if (tmpObject != null)
      {
        treeView.ModifyComponent(tmpObject);

        // Raised only when the manager returns an edited component.
        if (componentPropertiesChanged != null)
          componentPropertiesChanged(tmpObject);
      }
    }
    /// <summary>
    /// Event handler to do class specific operations to add a component
    /// </summary>
    /// <param name="treeNode">Data supplied with the event.</param>
    public void AddComponent(TreeNode treeNode)
    {
      //This function is only enabled when SelectNode is not null
      Autodesk.ADT.AecDtlDbUI.Controls.DtlTreeNodeBase selectedNode = treeView.SelectedNode as Autodesk.ADT.AecDtlDbUI.Controls.DtlTreeNodeBase;
      if (selectedNode == null)
        return;

      // The tagged object may be a group or a component, and the manager receives it as is.
      ADTLibComp.Component component = inputDataManager.AddComponent(selectedNode.DataGraphNode.TaggedObject);

      if (component != null)
      {
        Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentGroupTreeNode parentNode = null;

        // A component selection puts the new entry in that component's parent. The explicit cast
        // throws if that parent is not a ComponentGroupTreeNode.
        if (selectedNode is Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentGroupTreeNode)
        {
          parentNode = (Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentGroupTreeNode)selectedNode;
        }
        else
        {
          parentNode = (Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentGroupTreeNode)selectedNode.Parent;
        }


        TreeNode newNode = treeView.AddNewNode(parentNode, component);

        if (newNode != null)
        {
          treeView.Update();

          //Select the new node
          treeView.SelectedNode = newNode;
        }
      }
    }

    /// <summary>
    /// This function is required to pass the key when creating a new group node
    /// </summary>
    private string SearchAncestorsForPathKey(DtlGroupTreeNode parentNode)
    {
      // Returns the trimmed PathKey of the nearest node, starting with parentNode itself, whose
      // key is not blank. Example: keys "" then " A1 " going up give "A1".
      if (parentNode == null)
        return string.Empty;

      string keyName = string.Empty;
      // A node with ID 0 or below ends the walk before its key is read, so such a node never
      // supplies a key.
      while (parentNode.ID > 0)
      {
        ADTLibComp.ComponentGroup group = parentNode.DataGraphNode.TaggedObject as ADTLibComp.ComponentGroup;
        keyName = group.PathKey.Trim();
        if (keyName != null && keyName.Length > 0)
          return keyName;
        else
        {
          parentNode = parentNode.Parent as DtlGroupTreeNode;
          if (parentNode == null)
            break;
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Event handler to do class specific operations to add a component group.
    /// </summary>
    /// <param name="treeNode">Data supplied with the event.</param>
    public void AddComponentGroup(TreeNode treeNode)
    {
      //Check of the Selected Node. This function should only be called when Selected node is not null
      Autodesk.ADT.AecDtlDbUI.Controls.DtlTreeNodeBase selectedNode = treeView.SelectedNode as Autodesk.ADT.AecDtlDbUI.Controls.DtlTreeNodeBase;
      if (selectedNode == null)
        return;

      // Unlike EditComponentGroup, the search starts at the selected node itself. A selection that
      // is not a DtlGroupTreeNode gives an empty key.
      string keyName = SearchAncestorsForPathKey(selectedNode as DtlGroupTreeNode);

      ADTLibComp.ComponentGroup group = inputDataManager.AddComponentGroup(selectedNode.DataGraphNode.TaggedObject, keyName);

      if (group != null)
      {
        Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentGroupTreeNode parentNode = null;
        if (selectedNode is Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentGroupTreeNode)
        {
          parentNode = (Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentGroupTreeNode)selectedNode;
        }
        else
        {
          parentNode = (Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentGroupTreeNode)selectedNode.Parent;
        }

        TreeNode newNode = treeView.AddNewNode(parentNode, group);

        if (newNode != null)
        {
          //Select the new node
          treeView.SelectedNode = newNode;

          if (treeView.SelectedNodes != null)
          {
            // Runs while SelectedNodes still holds the previous nodes, before the list is reduced
            // to the new node.
            treeView.HighlightSelectedNodes(false);
            treeView.SelectedNodes.Clear();
            treeView.SelectedNodes.Add(newNode);
          }
        }
      }
    }

    /// <summary>
    /// This method recursively deletes all child nodes of the same type as groupNode, and then deletes the group's
    /// table in the database.
    /// </summary>
    /// <param name="db">The active database connection.</param>
    /// <param name="groupNode">The group node to delete.</param>
    /// <returns>bool true for success, otherwise false.</returns>
    private bool DeleteGroup(ComponentDbManager db, ComponentDataGraphGroupNode groupNode)
    {
      // Depth-first: child groups and component tables are deleted before the group itself. A
      // child that fails, or a SystemException, stops this level and returns false.
      ADTLibUtility.UtilityClass.GuardAgainstNullArguments("db", db, "groupNode", groupNode);
      try
      {
        //Delete all subnodes
        foreach (DataGraphNode childNode in groupNode.ChildNodes)
        {
          if (childNode is ComponentDataGraphGroupNode)
          {
            if (!DeleteGroup(db, (ComponentDataGraphGroupNode)childNode))
              return false;
          }
          else if (childNode is ComponentDataGraphComponentNode)
          {
            if (!db.DeleteComponentTable(((ComponentDataGraphComponentNode)childNode).Component))
              return false;
          }
        }

        //finally, delete the group itself
        db.DeleteComponentGroup(groupNode.ComponentGroup);
      }
      catch (System.SystemException)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Event handler to delete an existing tree node event. This event handler only gets called once the wired event handlers
    /// ReadOnly  attribute is set to false.
    /// </summary>
    /// <param name="node">The node that has to be deleted.</param>
    public void DeleteTreeNodeEventHandler(TreeNode node)
    {
      ADTLibUtility.UtilityClass.GuardAgainstNullArguments("node", node);
      // The root node is never deleted.
      if (treeView.IsRootNode(node))
        return;

      string messageKey = null;
      string captionKey = null;
      string[] strings = new string[1];

      //prepare for confirmation dialog
      if (node != null)
      {
        // The node text is passed as the message argument. Node types other than component or
        // group return without a prompt.
        strings[0] = node.Text;
        if (treeView.IsComponent(node))
        {
          messageKey = "ConfirmDeleteComponent";
          captionKey = "ConfirmDeleteComponentCaption";
        }
        else if (treeView.IsGroup(node))
        {
          messageKey = "ConfirmDeleteComponentGroup";
          captionKey = "ConfirmDeleteComponentGroupCaption";
        }
        else
        {
          //don't know what we're deleting, so skip
          return;
        }
      }

      // Verify with user that deletion is what they want to do.
      ComponentMessageBox messageBox = new ComponentMessageBox();
      if (messageBox.ShowMessageBox(this.parentWindow, captionKey, messageKey, strings,
        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        //OK, so do it. Continue with user confirmed deletion of tree node.
        bool success = true;
        ComponentDbManager db = new ComponentDbManager(this.dataBaseName);
        try
        {
          // Returning here still runs the finally block, so Disconnect is called even without a
          // connection.
          if (db.EstablishConnection() == null)
            return;

          if (node is Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentTreeNode)
          {
            success =  db.DeleteComponentTable(((Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentTreeNode)node).Component);
            if (success)
            {
              // The tree node is removed only if the table deletion reports success.
              treeView.DeleteNode(node);
            }
          }
          else if (node is Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentGroupTreeNode)
          {
            ComponentDataGraphGroupNode tmpTreeNode = ((Autodesk.ADT.AecDtlDbUI.Components.Controls.ComponentGroupTreeNode)node).DataGraphGroupNode;
            // Captured before deletion because the tree is rebuilt afterwards and the group's node
            // no longer exists.
            ComponentDataGraphGroupNode parentNode = tmpTreeNode.ParentNode as ComponentDataGraphGroupNode;
            DeleteGroup(db, tmpTreeNode);

            //Expand the Expanded Nodes after rebuild tree
            ArrayList nodes = treeView.GetExpandedNodes();

            //Reload from database
            treeView.ResetData(db);
            inputDataManager.DataGraph = treeView.DataGraph;

            //Get the Root node Text
            string fingerprintText = treeView.Nodes[0].Text;
            
            treeView.ResetTree(null, parentNode.TaggedObject);

            treeView.ExpandNodes(nodes);
            treeView.SetRootNodeText(fingerprintText);
          }
          return;
        }
        catch (System.SystemException)
        {
          //swallow
          return;
        }
        finally
        {
          db.Disconnect();
        }
      }
    }

    /// <summary>
    /// Event handler to move tree node event. This event handler only gets called once the wired event handlers
    /// ReadOnly  attribute is set to false.
    /// </summary>
    public void MoveTreeNodeEventHandler(TreeNode sourceNode, System.Windows.Forms.TreeNode targetGroupNode)
    {
      ADTLibUtility.UtilityClass.GuardAgainstNullArguments("sourceNode", sourceNode, "targetGroupNode", targetGroupNode);
      // Targets must be group nodes, and sources must be component or group nodes. Other types
      // throw ArgumentException. Only the input manager is told of the move; the tree is not
      // changed here.
      if (!(targetGroupNode is ADTUIComp.Controls.ComponentGroupTreeNode))
      {
        throw new System.ArgumentException("Bad Target Node type");
      }

      ComponentGroup targetGroup = ((ADTUIComp.Controls.ComponentGroupTreeNode)targetGroupNode).ComponentGroup;

      if (sourceNode is ADTUIComp.Controls.ComponentTreeNode)
      {
        ADTUIComp.Controls.ComponentTreeNode component = sourceNode as ADTUIComp.Controls.ComponentTreeNode;
        inputDataManager.MoveComponent(component.Component, targetGroup);
      }
      else if (sourceNode is ADTUIComp.Controls.ComponentGroupTreeNode)
      {
        ADTUIComp.Controls.ComponentGroupTreeNode group = sourceNode as ADTUIComp.Controls.ComponentGroupTreeNode;
        inputDataManager.MoveGroup(group.ComponentGroup, targetGroup);
      }
      else
      {
        throw new System.ArgumentException("Wrong sourceNode type");
      }
    }

    public void EditFingerprint(TreeNode node)
    {
      // dataBaseName must name the database file, since its creation and last-write times go to
      // the dialog.
      using ADTUIComp.Forms.ComponentDbFingerprintEditForm dialog = new ADTUIComp.Forms.ComponentDbFingerprintEditForm(
        System.IO.File.GetCreationTime(dataBaseName), System.IO.File.GetLastWriteTime(dataBaseName));

      dialog.Fingerprint = this.fingerprint;
      dialog.ImageDirectory = System.IO.Path.GetDirectoryName(dataBaseName);

      DialogResult diaResult = dialog.ShowDialog();

      // If modifications were made and accepted, then update the treeview's root node.
      if (diaResult == DialogResult.OK)
      {
        // The root text comes from this.fingerprint, while the event carries dialog.Fingerprint.
        treeView.SetRootNodeText(fingerprint.DisplayName);
        treeView.Nodes[0].Text = fingerprint.DisplayName;

        // Fire off a fingerprint data changed event now.
        if (figerprintDataChanged != null)
          figerprintDataChanged(dialog.Fingerprint);
      }
    }

    #endregion
  }
}
