/*
 * A tree view that mirrors a DataGraph. ResetTree rebuilds the tree from the graph root, filters
 * it, prunes empty groups and restores a selection. Add, move and delete change the graph node and
 * the tree node together, and subclasses create the concrete nodes. Most lookups treat Nodes[0] as
 * the root group, so they need a built tree.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Utility;

namespace Autodesk.ADT.AecDtlDbUI.Controls;

internal abstract class DtlTreeCtrlBase : TreeView
{
 /// <summary>
 /// When this is false, or whenever filter words are given, groups left with no children are pruned
 /// after building.
 /// </summary>
 protected bool showEmptyGroups;

 /// <summary>
 /// While this is null, ResetTree clears the tree and returns false.
 /// </summary>
 protected DataGraph dataGraph;

 internal DataGraph DataGraph => dataGraph;

 internal bool ShowEmptyGroups
 {
  get
  {
   return showEmptyGroups;
  }
  set
  {
   showEmptyGroups = value;
  }
 }

 /// <summary>
 /// The caller reads the selection after a modal dialog closes. Mono destroys the handle then and
 /// forgets the selected node, so it is set again once the handle is gone.
 /// </summary>
 protected override void WndProc(ref Message m)
 {
  TreeNode selectedNode = base.SelectedNode;
  base.WndProc(ref m);
  // The selection is restored only for the destroy message that leaves no handle, so other
  // messages keep any selection change they make.
  if (m.Msg == 0x0002 /* WM_DESTROY */ && !base.IsHandleCreated)
  {
   base.SelectedNode = selectedNode;
  }
 }

 protected abstract DtlLeafTreeNode CreateLeafNode(DataGraphLeafNode leaf);

 protected abstract DtlGroupTreeNode CreateGroupNode(DataGraphGroupNode group);

 /// <summary>
 /// Called once with null after pruning. It does nothing by default.
 /// </summary>
 protected virtual void PostRemoveDeadBranches(DtlGroupTreeNode node)
 {
 }

 /// <summary>
 /// Returns false when there is no graph or when any exception is thrown. EndUpdate is called on
 /// every path, so the control is never left in update mode.
 /// </summary>
 internal virtual bool ResetTree(StringCollection lookupWords, DtlObject objectToSelect)
 {
  base.BeginUpdate();
  base.ShowRootLines = true;
  base.SelectedNode = null;
  ((TreeView)this).Nodes.Clear();
  if (dataGraph == null)
  {
   base.EndUpdate();
   return false;
  }
  bool result = true;
  try
  {
   BuildTreeFromGraph(null, dataGraph.RootNode, bGroupsOnly: false);
   FilterNodes(lookupWords);
   // Pruning starts from the root group node, whose own removal is never considered.
   if (!showEmptyGroups || (lookupWords != null && lookupWords.Count > 0))
   {
    RemoveDeadBranches(((TreeView)this).Nodes[0] as DtlGroupTreeNode);
    PostRemoveDeadBranches(null);
   }
   ((TreeView)this).Nodes[0].Expand();
   // With filter words, everything is expanded so that the matches are visible.
   if (lookupWords != null && lookupWords.Count > 0 && ((TreeView)this).Nodes.Count > 0)
   {
    ((TreeView)this).ExpandAll();
   }
   else
   {
    ((TreeView)this).Nodes[0].Expand();
   }
   TreeNode treeNode = null;
   // When the object's node was filtered or pruned away, the nearest ancestor group still in the
   // tree is selected. Example: with leaf 7 hidden under group 3, group 3 is selected. An object
   // unknown to the graph, or one with no surviving ancestor, falls back to the root.
   if (objectToSelect != null)
   {
    int id = objectToSelect.Id;
    DataGraphNode dataGraphNode = null;
    if (objectToSelect is LeafObject)
    {
     treeNode = FindLeafNode(id);
     if (treeNode == null)
     {
      dataGraphNode = dataGraph.FindLeafNode(id);
     }
    }
    else if (objectToSelect is GroupObject)
    {
     treeNode = FindGroupNode(id);
     if (treeNode == null)
     {
      dataGraphNode = dataGraph.FindGroupNode(id);
     }
    }
    if (treeNode == null)
    {
     if (dataGraphNode == null)
     {
      treeNode = ((TreeView)this).Nodes[0];
     }
     else
     {
      for (DataGraphNode parentNode = dataGraphNode.ParentNode; parentNode != null; parentNode = parentNode.ParentNode)
      {
       treeNode = FindGroupNode(parentNode.TaggedObject.Id);
       if (treeNode != null)
       {
        break;
       }
      }
     }
    }
   }
   if (treeNode == null)
   {
    treeNode = ((TreeView)this).Nodes[0];
   }
   base.EndUpdate();
   base.SelectedNode = treeNode;
   base.SelectedNode?.EnsureVisible();
  }
  catch (Exception)
  {
   base.EndUpdate();
   result = false;
  }
  return result;
 }

 /// <summary>
 /// The graph node is detached before the tree node is removed. The method returns false only for a
 /// null node.
 /// </summary>
 internal virtual bool DeleteNode(TreeNode node)
 {
  DtlTreeNodeBase dtlTreeNodeBase = node as DtlTreeNodeBase;
  if (node == null)
  {
   return false;
  }
  DataGraphNode dataGraphNode = dtlTreeNodeBase.DataGraphNode;
  if (dataGraphNode != null)
  {
   dataGraphNode.DetachNode();
  }
  TreeNode parent = node.Parent;
  // The neighbour is taken before removal, while the siblings and the parent are still linked:
  // next sibling, else previous sibling, else the parent.
  TreeNode neighbour = node.NextNode ?? node.PrevNode ?? parent;
  if (parent != null)
  {
   parent.Nodes.Remove(node);
  }
  else
  {
   ((TreeView)this).Nodes.Remove(node);
  }
  // Windows selects a neighbour when the selected node goes; Mono selects none after the last.
  if (base.SelectedNode == null)
  {
   base.SelectedNode = neighbour;
  }
  return true;
 }

 /// <summary>
 /// Returns null for null arguments or for a parent without a group graph node. The graph creates
 /// the child, and the child's index among the graph children becomes its tree position, so both
 /// keep the same order. If the child is not found, it is appended.
 /// </summary>
 internal virtual DtlTreeNodeBase AddNewNode(DtlGroupTreeNode parentGroupTreeNode, DtlObject dtlObject)
 {
  if (parentGroupTreeNode == null || dtlObject == null)
  {
   return null;
  }
  DtlTreeNodeBase dtlTreeNodeBase = null;
  DataGraphGroupNode dataGraphGroupNode = null;
  if (parentGroupTreeNode == null)
  {
   dataGraphGroupNode = dataGraph.RootNode;
  }
  else
  {
   dataGraphGroupNode = parentGroupTreeNode.DataGraphNode as DataGraphGroupNode;
  }
  if (dataGraphGroupNode == null)
  {
   return null;
  }
  DataGraphNode dataGraphNode = dataGraphGroupNode.CreateNode(dtlObject);
  int num = -1;
  if (dataGraphNode != null)
  {
   for (int i = 0; i < dataGraphGroupNode.ChildNodes.Count; i++)
   {
    if (dataGraphGroupNode.ChildNodes[i] is DataGraphNode dataGraphNode2 && dataGraphNode2 == dataGraphNode)
    {
     num = i;
     break;
    }
   }
   dtlTreeNodeBase = CreateNode(dataGraphNode);
  }
  if (dtlTreeNodeBase != null)
  {
   TreeNodeCollection nodes = ((parentGroupTreeNode == null) ? ((TreeView)this).Nodes : parentGroupTreeNode.Nodes);
   if (num >= 0)
   {
    nodes.Insert(num, dtlTreeNodeBase);
   }
   else
   {
    nodes.Add(dtlTreeNodeBase);
   }
   dtlTreeNodeBase.EnsureVisible();
  }
  return dtlTreeNodeBase;
 }

 internal virtual void MoveNode(TreeNode treeNode, DtlGroupTreeNode targetGroupTreeNode)
 {
  UtilityClass.GuardAgainstNullArguments("treeNode", treeNode, "targetGroupTreeNode", targetGroupTreeNode);
  if (treeNode != targetGroupTreeNode)
  {
   ((DtlTreeNodeBase)treeNode).DataGraphNode.ReplaceTaggedObjectWithClone();
   DataGraphGroupNode dataGraphGroupNode = (DataGraphGroupNode)targetGroupTreeNode.DataGraphNode;
   ((DtlTreeNodeBase)treeNode).DataGraphNode.MoveNode(dataGraphGroupNode);
   if (treeNode.TreeView != null)
   {
    treeNode.Parent.Nodes.Remove(treeNode);
   }
   int num = -1;
   for (int i = 0; i < dataGraphGroupNode.ChildNodes.Count; i++)
   {
    if (dataGraphGroupNode.ChildNodes[i] is DataGraphNode dataGraphNode && dataGraphNode == ((DtlTreeNodeBase)treeNode).DataGraphNode)
    {
     num = i;
     break;
    }
   }
   // Inserts at the index the graph gave, keeping tree order equal to graph order. Nodes the tree
   // hides make the graph's index run past the tree's, which Mono does not clamp as Windows does.
   targetGroupTreeNode.Nodes.Insert(Math.Min(num, targetGroupTreeNode.Nodes.Count), treeNode);
   base.SelectedNode = treeNode;
   treeNode.EnsureVisible();
  }
 }

 /// <summary>
 /// Any node without a parent counts as a root, not only Nodes[0].
 /// </summary>
 internal bool IsRootNode(TreeNode node)
 {
  if (node == null)
  {
   throw new ArgumentNullException();
  }
  return node.Parent == null;
 }

 internal bool IsGroupNode(TreeNode node)
 {
  if (node == null)
  {
   throw new ArgumentNullException();
  }
  return node is DtlGroupTreeNode;
 }

 internal bool IsLeafNode(TreeNode node)
 {
  if (node == null)
  {
   throw new ArgumentNullException();
  }
  return node is DtlLeafTreeNode;
 }

 /// <summary>
 /// Both searches start at Nodes[0] and recurse through the group nodes, so a root must exist.
 /// </summary>
 internal DtlGroupTreeNode FindGroupNode(int groupID)
 {
  DtlGroupTreeNode dtlGroupTreeNode = ((TreeView)this).Nodes[0] as DtlGroupTreeNode;
  return dtlGroupTreeNode.FindGroupNode(groupID);
 }

 internal DtlLeafTreeNode FindLeafNode(int leafID)
 {
  DtlGroupTreeNode dtlGroupTreeNode = ((TreeView)this).Nodes[0] as DtlGroupTreeNode;
  return dtlGroupTreeNode.FindLeafNode(leafID);
 }

 internal bool SetRootNodeText(string text)
 {
  // Null or empty text is rejected. The method returns false when the tree has no nodes.
  UtilityClass.GuardAgainstNullOrEmptyString("text", text);
  if (((TreeView)this).Nodes.Count > 0)
  {
   ((TreeView)this).Nodes[0].Text = text;
   return true;
  }
  return false;
 }

 /// <summary>
 /// On a false result, id and IsGroup keep the values the caller passed in.
 /// </summary>
 internal bool GetNodeData(TreeNode tn, ref int id, ref bool IsGroup)
 {
  if (tn == null)
  {
   return false;
  }
  if (tn is DtlLeafTreeNode dtlLeafTreeNode)
  {
   id = dtlLeafTreeNode.ID;
   IsGroup = false;
   return true;
  }
  if (tn is DtlGroupTreeNode dtlGroupTreeNode)
  {
   id = dtlGroupTreeNode.ID;
   IsGroup = true;
   return true;
  }
  return false;
 }

 /// <summary>
 /// A depth-first search in collection order: each group is searched when it is reached, and the
 /// first leaf with a matching ID is selected. A null parentNode starts at the top level.
 /// </summary>
 internal bool SetCurrentLeafNode(int leafID, DtlGroupTreeNode parentNode)
 {
  bool result = false;
  TreeNodeCollection treeNodeCollection = ((parentNode == null) ? ((TreeView)this).Nodes : parentNode.Nodes);
  for (int i = 0; i < treeNodeCollection.Count; i++)
  {
   TreeNode treeNode = treeNodeCollection[i];
   if (treeNode is DtlGroupTreeNode parentNode2)
   {
    result = SetCurrentLeafNode(leafID, parentNode2);
    if (result)
    {
     break;
    }
    continue;
   }
   if (treeNode is DtlLeafTreeNode dtlLeafTreeNode && dtlLeafTreeNode.ID == leafID)
   {
    result = true;
    base.SelectedNode = dtlLeafTreeNode;
    dtlLeafTreeNode.EnsureVisible();
    break;
   }
  }
  return result;
 }

 internal void SelectTopNode()
 {
  if (((TreeView)this).Nodes.Count != 0)
  {
   TreeNode treeNode = ((TreeView)this).Nodes[0];
   if (treeNode != null)
   {
    base.SelectedNode = treeNode;
    treeNode.EnsureVisible();
   }
  }
 }

 /// <summary>
 /// Each group's own ID is checked before its children. A matched group is fully expanded, selected
 /// and scrolled into view.
 /// </summary>
 internal bool SetCurrentGroupNode(int groupID, DtlGroupTreeNode parentNode)
 {
  bool result = false;
  TreeNodeCollection treeNodeCollection = ((parentNode == null) ? ((TreeView)this).Nodes : parentNode.Nodes);
  for (int i = 0; i < treeNodeCollection.Count; i++)
  {
   TreeNode treeNode = treeNodeCollection[i];
   if (treeNode is DtlGroupTreeNode dtlGroupTreeNode)
   {
    if (dtlGroupTreeNode.ID == groupID)
    {
     result = true;
     dtlGroupTreeNode.ExpandAll();
     base.SelectedNode = dtlGroupTreeNode;
     dtlGroupTreeNode.EnsureVisible();
     break;
    }
    result = SetCurrentGroupNode(groupID, dtlGroupTreeNode);
    if (result)
    {
     break;
    }
   }
  }
  return result;
 }

 /// <summary>
 /// Null when the root is not a group node.
 /// </summary>
 internal ArrayList GetExpandedNodes()
 {
  return (((TreeView)this).Nodes[0] as DtlGroupTreeNode)?.GetExpandedNodes();
 }

 /// <summary>
 /// A null or empty list is ignored.
 /// </summary>
 internal void ExpandNodes(ArrayList nodeIDs)
 {
  if (nodeIDs != null && nodeIDs.Count != 0 && (((TreeView)this).Nodes[0] as DtlGroupTreeNode) != null)
  {
   (((TreeView)this).Nodes[0] as DtlGroupTreeNode).ExpandNodes(nodeIDs);
  }
 }

 /// <summary>
 /// Null while there is no graph.
 /// </summary>
 internal DataTreeOutputDataCache GetModifiedData()
 {
  return dataGraph?.GetModifiedData();
 }

 private DtlTreeNodeBase CreateNode(DataGraphNode graphNode)
 {
  if (graphNode is DataGraphGroupNode group)
  {
   return CreateGroupNode(group);
  }
  if (graphNode is DataGraphLeafNode leaf)
  {
   return CreateLeafNode(leaf);
  }
  return null;
 }

 /// <summary>
 /// Given a null parent, the method first makes a tree node for the graph group itself and adds it
 /// at the top, then adds that group's children beneath it. Groups recurse, and leaves are skipped
 /// when bGroupsOnly is set. A SystemException is swallowed, keeping the nodes added so far.
 /// </summary>
 private void BuildTreeFromGraph(DtlGroupTreeNode parentTreeNode, DataGraphGroupNode parentGraphNode, bool bGroupsOnly)
 {
  if (parentTreeNode == null)
  {
   DataGraphGroupNode dataGraphGroupNode = parentGraphNode;
   if (dataGraphGroupNode != null)
   {
    parentTreeNode = CreateGroupNode(dataGraphGroupNode);
    ((TreeView)this).Nodes.Add(parentTreeNode);
   }
  }
  TreeNodeCollection treeNodeCollection = ((parentTreeNode == null) ? ((TreeView)this).Nodes : parentTreeNode.Nodes);
  try
  {
   foreach (DataGraphNode childNode in parentGraphNode.ChildNodes)
   {
    if (childNode is DataGraphGroupNode dataGraphGroupNode2)
    {
     DtlGroupTreeNode dtlGroupTreeNode = CreateGroupNode(dataGraphGroupNode2);
     treeNodeCollection.Add(dtlGroupTreeNode);
     BuildTreeFromGraph(dtlGroupTreeNode, dataGraphGroupNode2, bGroupsOnly);
    }
    else if (!bGroupsOnly && childNode is DataGraphLeafNode leaf)
    {
     DtlLeafTreeNode dtlLeafTreeNode = CreateLeafNode(leaf);
     treeNodeCollection.Add(dtlLeafTreeNode);
    }
   }
  }
  catch (SystemException)
  {
  }
 }

 private void FilterNodes(StringCollection filterKeywords)
 {
  // Filtering runs only when the tree has exactly one top node, the root.
  if (filterKeywords == null || filterKeywords.Count == 0 || ((TreeView)this).Nodes.Count != 1)
  {
   return;
  }
  DtlGroupTreeNode dtlGroupTreeNode = ((TreeView)this).Nodes[0] as DtlGroupTreeNode;
  if (dtlGroupTreeNode != null)
  {
   // A fresh stack for each run is passed down, so every leaf sees the filtering data pushed by
   // its ancestors.
   NodeFilteringDataStack filteringData = new NodeFilteringDataStack();
   dtlGroupTreeNode.FilterNodes(filterKeywords, filteringData);
  }
 }

 /// <summary>
 /// Prunes after recursing, so children are pruned first, and a group whose only children were
 /// empty groups becomes empty and goes too. Example: A holds only B, and B is empty, so B is
 /// removed and then A. Leaves are never removed.
 /// </summary>
 private void RemoveDeadBranches(DtlGroupTreeNode parentNode)
 {
  DtlGroupTreeNode dtlGroupTreeNode = null;
  ArrayList arrayList = new ArrayList();
  TreeNodeCollection treeNodeCollection = ((parentNode == null) ? ((TreeView)this).Nodes : parentNode.Nodes);
  for (int i = 0; i < treeNodeCollection.Count; i++)
  {
   dtlGroupTreeNode = treeNodeCollection[i] as DtlGroupTreeNode;
   if (dtlGroupTreeNode != null)
   {
    RemoveDeadBranches(dtlGroupTreeNode);
    if (dtlGroupTreeNode.Nodes.Count == 0)
    {
     arrayList.Add(dtlGroupTreeNode);
    }
   }
  }
  // Removal waits until the scan ends, so indexes do not shift during the loop.
  for (int j = 0; j < arrayList.Count; j++)
  {
   treeNodeCollection.Remove(arrayList[j] as TreeNode);
  }
 }
}
