using System;
using Autodesk.ADT.AecDtlDbLib.CommonInterfaces;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Utility;

namespace Autodesk.ADT.AecDtlDbUI.Controls
{
	using System.Collections;
	using System.Collections.Specialized;
	using System.Windows.Forms;

	/// <summary>
	/// Base for tree nodes that stand for a group; group nodes may hold both leaf nodes and further
	/// group nodes.
	/// </summary>
	internal abstract class DtlGroupTreeNode : DtlTreeNodeBase
	{
		protected DtlGroupTreeNode() {}

		// Public Methods --------------------------------------------------------------------

		/// <summary>
		/// Returns the DtlGroupTreeNode with the specified id.
		/// </summary>
		public virtual DtlGroupTreeNode FindGroupNode(int groupId)
		{
			// Depth-first search: a direct child is checked before descending into it, so the
			// first match in tree order wins. Returns null when no descendant has the id; this
			// node's own id is never compared.
			foreach (TreeNode childNode in Nodes)
			{
				DtlGroupTreeNode childGroupNode = childNode as DtlGroupTreeNode;
				if (childGroupNode != null)
				{
					if (childGroupNode.ID == groupId)
						return childGroupNode;

					DtlGroupTreeNode matchingGroupNode = childGroupNode.FindGroupNode(groupId);
					if (matchingGroupNode != null)
						return matchingGroupNode;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the DtlLeafTreeNode with the specified id.
		/// </summary>
		public virtual DtlLeafTreeNode FindLeafNode(int leafId)
		{
			// Leaf children are compared directly and group children are searched recursively; a
			// leaf that is neither matched nor a group is simply skipped.
			foreach (TreeNode childNode in Nodes)
			{
				DtlLeafTreeNode childLeafNode = childNode as DtlLeafTreeNode;
				if (childLeafNode != null)
				{
					if (childLeafNode.ID == leafId)
						return childLeafNode;
				}
				else
				{
					DtlGroupTreeNode childGroupNode = childNode as DtlGroupTreeNode;
					if (childGroupNode != null)
					{
						DtlLeafTreeNode matchingLeafNode = childGroupNode.FindLeafNode(leafId);
						if (matchingLeafNode != null)
							return matchingLeafNode;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Finds out which tree nodes match the input search criteria,
		/// and removes the other tree nodes - all done recursively.
		/// </summary>
		public virtual void FilterNodes(StringCollection keywords, NodeFilteringDataStack filteringData)
		{
			// get the filtering data that is applicable to this group node,
			// unless this is the root node which does not have data for filtering
			StringCollection myFilteringData = null;
			// Only the root has no parent; it contributes no filtering data, so nothing is pushed
			// for it and nothing is popped at the end.
			if (Parent != null)
			{
				myFilteringData = GetDataForFiltering();
				if (myFilteringData != null)
				{
					filteringData.Push(myFilteringData);
				}
			}

			// now repeat recursively for all child nodes of this group node
			TreeNode childNode;
			// Nodes that fail are collected first and removed after the loop, because removing
			// from Nodes while indexing through it would skip the following child.
			ArrayList nodesToRemove = new ArrayList();

			for (int nodeIndex = 0; nodeIndex < Nodes.Count; nodeIndex++)
			{
				childNode = Nodes[nodeIndex];
				// Child groups are filtered recursively but never removed here, even if they end
				// up with no leaves.
				if (childNode is DtlGroupTreeNode)
				{
					DtlGroupTreeNode groupTreeNode = (DtlGroupTreeNode) childNode;
					groupTreeNode.FilterNodes(keywords, filteringData);
				}
				else if (childNode is DtlLeafTreeNode)
				{
					// filter this leaf node and mark it as searched (both in that order)
					// and then mark it as unmatched if there is no match (it will be deleted)
					DtlLeafTreeNode leafTreeNode = (DtlLeafTreeNode) childNode;
					// Verify sees the keywords together with the filtering data of every enclosing
					// group on the stack, this group's data on top.
					if (! leafTreeNode.Verify(keywords, filteringData))
					{
						nodesToRemove.Add(childNode);
					}
				}
			}

			// remove all those child tree nodes that failed to match - any leaf node
			// that did match, did not get into the list to be removed - see above
			for (int nodeIndex = 0; nodeIndex < nodesToRemove.Count; nodeIndex++)
			{
				Nodes.Remove(nodesToRemove[nodeIndex] as TreeNode);
			}

			// pop out whatever data was added for this group node upon entry
			if (myFilteringData != null)
			{
				// Popping only when something was pushed keeps the stack balanced, so sibling
				// groups do not see this group's data.
				filteringData.Pop();
			}
		}

		/// <summary>
		/// Gets Groups which have been expanded.
		/// This function is used by the DtlTreeViewCtrl.GetExpandedNodes() method.
		/// </summary>
		/// <returns> ArrayList of node id's </returns>
		public virtual ArrayList GetExpandedNodes()
		{
			// Ids are collected in pre-order: a parent's id comes before those of its expanded
			// descendants. A collapsed group is not descended into, so expanded groups under it
			// are not reported.
			ArrayList expandedGroups = new ArrayList();
			foreach(TreeNode node in Nodes)
			{
				if(node.IsExpanded)
				{
					DtlGroupTreeNode groupNode = node as DtlGroupTreeNode;
					if(groupNode != null)
					{					
						expandedGroups.Add(groupNode.ID);
						ArrayList childExpandedGroups = groupNode.GetExpandedNodes();
						if(childExpandedGroups != null && childExpandedGroups.Count>0)
						{
							expandedGroups.AddRange(childExpandedGroups);						
						}
					}
					
				}
			}
			return expandedGroups;
		}


		/// <summary>
		/// Takes in a list of group id's to expand 
		/// </summary>
		/// <param name="nodeIDs">list of group id's</param>
		/// <remarks>
		/// Loops through the list of nodes in the tree. If the current groupnode
		/// exists in the list then expands it and recursively calls this function
		/// for the child nodes
		/// </remarks>
		public virtual void ExpandNodes(ArrayList nodeIDs)
		{
			// found id's are removed from the list to progressively 
			// speed up the loop

			if(nodeIDs == null || nodeIDs.Count == 0)
			{
				// An empty list ends the recursion early; the list is consumed as ids are found,
				// so it also ends once every id has been applied.
				return;
			}
	         

			foreach(TreeNode node in Nodes)
			{
				DtlGroupTreeNode groupTreeNodeTemp = node as DtlGroupTreeNode;
				if(groupTreeNodeTemp != null)
				{
					// The list is modified in place; the caller's list loses every id that was
					// matched.
					int index = nodeIDs.IndexOf(groupTreeNodeTemp.ID);
					if(index >= 0)
					{
						groupTreeNodeTemp.Expand();
						nodeIDs.RemoveAt(index);
					}					

					// Recursion happens even into groups that were not expanded, so a listed group
					// nested under a collapsed one is still expanded.
					if(nodeIDs.Count > 0)
					{
						groupTreeNodeTemp.ExpandNodes(nodeIDs);
					}
				}
			}
		}

		// Public Properties -----------------------------------------------------------------

		public abstract GroupObject GroupObject
		{
			get;
		}
	}
}
