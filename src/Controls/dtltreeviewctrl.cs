using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.CommonInterfaces;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Utility;
using ExceptionCode = Autodesk.ADT.AecDtlDbLib.Exceptions.DtlExceptionCode;
using DtlException = Autodesk.ADT.AecDtlDbLib.Exceptions.DtlException;

namespace Autodesk.ADT.AecDtlDbUI.Controls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;

	/// <summary>
	/// Context menu that remembers the dragged node and the drop target of a right-button drag so a
	/// menu handler can finish the move later.
	/// </summary>
	internal class RightDropContextMenu: ContextMenuStrip
	{
		private TreeNode dragNode;
		private TreeNode targetNode;

		/// <summary>
		/// Plain show that keeps whatever drag and target nodes were stored by the last drag.
		/// </summary>
		public void Show(
			Control control,
			Point pos
		)
		{
			base.Show(control,pos);
		}

		public void Show(
			Control control, 
			Point pos,
			TreeNode _dragNode,
			TreeNode _targetNode
		)
		{
			dragNode = _dragNode;
			targetNode = _targetNode;

			base.Show(control,pos);
		}

		public TreeNode DragNode
		{
			get {return dragNode;}
		}

		public TreeNode TargetNode
		{
			get {return targetNode;}
		}
	}

	/// <summary>
	/// Tree view that adds edit mode, drag and drop with auto-scroll and auto-expand, cut and
	/// paste, and context menus on top of the base tree control.
	/// </summary>
	internal abstract class DtlTreeViewCtrl : DtlTreeViewCtrlBase
	{
		private int slowScrollTimerInterval = 500;
		private int fastScrollTimerInterval = 50;
        private int expandNodeScrollTimerInterval = 500;
		protected bool editorMode = false;
		protected IDtlTreeContextMenuContainer contextMenuContainer;
		private TreeNode dropTargetNode;
		
		// to support drag and scroll
		private EventHandler slowScrollTimerEventHandler;
		private EventHandler fastScrollTimerEventHandler;
        private EventHandler expandNodeTimerEventHandler;
		private FastScrollTimer fastScrollTimer = null;
		private SlowScrollTimer slowScrollTimer = null;
        private ExpandNodeScrollTimer expandNodeScrollTimer = null;
		private TreeNode cutTreeNode;
		private bool readOnly = false;

		protected abstract Type LeafTreeNodeType { get; }
		protected abstract Type GroupTreeNodeType { get; }

		public DtlTreeViewCtrl() {}

		/// <summary>
		/// Check whether the Child class is Read Only or not
		/// </summary>
		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		/// <summary>
		/// Checks whether editor mode has been set
		/// for the tree view or not.
		/// </summary>
		public virtual bool EditorMode
		{
			get {return editorMode;}
			set 
			{
				editorMode = value;

				// show empty groups in edit mode but not otherwise
				ShowEmptyGroups = editorMode;

				// set label edit to false if this mode is not set
				LabelEdit = editorMode;

				// set cutTreeNode to null
				cutTreeNode = null;
				if(editorMode)
				{
					// Drop is switched on when entering edit mode but not switched off when
					// leaving it; drags are refused in OnItemDrag instead.
					AllowDrop = true;
				}
			}
		}

		#region Event Declarations
    	
		public event DtlTreeCtrlEventHandler EditSelectedNode;
		public event DtlTreeCtrlEditNodeEventHandler EditRootNode;
		public event DtlTreeCtrlEditNodeEventHandler EditGroupNode;
		public event DtlTreeCtrlEditNodeEventHandler EditLeafNode;
		public event DtlTreeCtrlEventHandler AddGroup;
		public event DtlTreeCtrlEventHandler AddLeaf;
		public event DtlTreeCtrlMoveNodeEventHandler TreeNodeMoved;
		public event DtlTreeCtrlEventHandler SelectedNodeChanged;
        public event CurrentLeafObjectDataChanged SelectedLeafObjectDataChanged;
        public event CurrentGroupObjectDataChanged SelectedGroupObjectDataChanged;
		public event DtlTreeCtrlEventHandler DeleteSelectedNode;
		public event DtlTreeCtrlMultiSelectEventHandler DeleteSelectedNodes;
		public event DtlTreeCtrlMultiSelectEventHandler MultipleNodesSelected;
        public event GroupObjectSelectedEventHandler groupObjectSelected;
        public event LeafObjectSelectedEventHandler leafObjectSelected;
        public event LeafObjectSelectionChangingEventHandler leafObjectSelectionChanging;
		#endregion

		#region Public Context Menu Initiatiors

		public void RaiseEditEvent()
		{
			if (SelectedNode == null)
				return;
			
			if (EditSelectedNode != null)
				EditSelectedNode(SelectedNode);

			if (IsRootNode(SelectedNode))
			{
				if (EditRootNode != null)
				{
					EditRootNode(null);
				}

			}
			else if (IsGroupNode(SelectedNode))
			{
				if (EditGroupNode != null)
					EditGroupNode(SelectedNode);
			}
			else if (IsLeafNode(SelectedNode))
			{
				if (EditLeafNode != null)
					EditLeafNode(SelectedNode);
			}
		}

		public void RaiseDeleteEvent()
		{
			if (DeleteSelectedNodes != null)
				DeleteSelectedNodes();
			else if (DeleteSelectedNode != null && SelectedNode != null && ! IsRootNode(SelectedNode))
				DeleteSelectedNode(SelectedNode);
		}

		public void RaiseNewGroupEvent()
		{
			if (AddGroup != null)
				AddGroup(SelectedNode);
		}

		public void RaiseNewLeafEvent()
		{
			if (AddLeaf != null)
				AddLeaf(SelectedNode);
		}

		public void RaiseMultipleNodesSelectedEvent()
		{
			if (MultipleNodesSelected != null)
				MultipleNodesSelected();
		}

        public void RaiseSelectedGroupObjectDataChangedEvent()
        {
            if (SelectedGroupObjectDataChanged != null)
                SelectedGroupObjectDataChanged();
        }

        public void RaiseSelectedLeafObjectDataChangedEvent()
        {
            if (SelectedLeafObjectDataChanged != null)
                SelectedLeafObjectDataChanged();
        }

		protected int SlowScrollTimerInterval
		{
			get { return slowScrollTimerInterval; }
			set
			{
				// Zero or negative intervals are ignored and the previous value kept.
				if (value > 0)
					slowScrollTimerInterval = value;
			}
		}

		protected int FastScrollTimerInterval
		{
			get { return fastScrollTimerInterval; }
			set
			{
				if (value > 0)
					fastScrollTimerInterval = value;
			}
		}

        protected int ExpandNodeScrollTimerInterval
        {
            get { return expandNodeScrollTimerInterval; }
            set
            {
                if (value > 0)
                    expandNodeScrollTimerInterval = value;
            }
        }

		public TreeNode GetCutNode()
		{
			return cutTreeNode;
		}

		#endregion

		#region Public Initialization
		/// <summary>
		/// Timers take the interval values at this moment; changing an interval property afterwards
		/// does not affect existing timers. Without this call drag is disabled, since OnItemDrag
		/// returns while all timers are null.
		/// </summary>
		public void InitDragDropHandlers()
		{
			// Instantiate the timers
			fastScrollTimer = new FastScrollTimer(fastScrollTimerInterval);
			slowScrollTimer = new SlowScrollTimer(slowScrollTimerInterval);
            expandNodeScrollTimer = new ExpandNodeScrollTimer(expandNodeScrollTimerInterval);
			slowScrollTimerEventHandler = new EventHandler(SlowScrollTimerEventHandler);
			fastScrollTimerEventHandler = new EventHandler(FastScrollTimerEventHandler);
            expandNodeTimerEventHandler = new EventHandler(ExpandNodeTimerEventHandler);
		}
		#endregion

		#region Protected Move Nodes

		/// <summary>
		/// The tree is changed first, then TreeNodeMoved lets the listener store the new parent.
		/// </summary>
		internal override void MoveNode(TreeNode treeNode, DtlGroupTreeNode targetGroupTreeNode)
		{
			// move the tree items
			base.MoveNode(treeNode, targetGroupTreeNode); 

			// update the database (parent id field) as well
			if (TreeNodeMoved != null)
				TreeNodeMoved(treeNode, targetGroupTreeNode);
		}
		#endregion

		#region Protected Event Handling (Mouse Events)
		
		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);

			// allow multi-drag only in editor mode
			if (!editorMode || readOnly)
				return;

			// unhighlight any nodes being highlighted if there is a drag
			HighlightSelectedNodes(false);
			if (SelectedNodes != null)
				SelectedNodes.Clear();
			
			// if timers variables are null then exit
			if(slowScrollTimer == null && fastScrollTimer == null && expandNodeScrollTimer == null)
			{
				return;
			}

			// DoDragDrop blocks until the drop ends, so the scroll and expand timers run only for
			// the length of the drag.
			TreeNode node = e.Item as TreeNode;
			StartTimers();
			DragDropEffects effect = DoDragDrop(node, DragDropEffects.Move);
			StopTimers();

			// start doing the right drop if some event occurs 
			// that the left drop has not processed

			if (effect != DragDropEffects.Move)
				return;

			if (node == null)
				return;

			// allow drop only on permissible target (see GetNodeBeingDragged and FindDropTargetGroupNode)
			DtlGroupTreeNode targetGroupTreeNode = FindDropTargetGroupNode(dropTargetNode, node);
			if (targetGroupTreeNode == null)
				return;

			// must not drop on itself
			if (node == targetGroupTreeNode)
				return;
			


			// process left and right button drop separately
			if (e.Button == MouseButtons.Left)
			{
				// unhighlight the drop node and move the node
				// unhighlight the target
				HighlightNode(false, dropTargetNode);	
				HighlightNode(false, targetGroupTreeNode);
				MoveNode(node, targetGroupTreeNode);

				SelectedNode = node;
			}
			else if (e.Button == MouseButtons.Right)
			{
				// The drop node must remain highlighted -
				// so that the user clearly knows who the parent will get.
				HighlightNode(true, dropTargetNode);	

				// show the drop menu dialog
				RightDropContextMenu rdm = null;
				if (node is DtlLeafTreeNode)
					rdm = contextMenuContainer.LeafDropContextMenu as RightDropContextMenu;
				else if (node is DtlGroupTreeNode)
					rdm = contextMenuContainer.GroupDropContextMenu as RightDropContextMenu;
				
				if (rdm == null)
					return;

				Point clientpoint = PointToClient(
					new Point(Control.MousePosition.X, Control.MousePosition.Y));

				rdm.Show(this, clientpoint, node, dropTargetNode);

				// done
				// unhighlight the drop node and target
				HighlightNode(false, dropTargetNode);	
				HighlightNode(false, targetGroupTreeNode);
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			// Starting from None means every early return below refuses the drop.
			e.Effect = DragDropEffects.None;

			// this method is executed when the DoDragDrop method is called
			if (Control.ModifierKeys == Keys.Control)
			{
				// do not perform any drag operations if ctrl is pressed
				// because this is intended for multi select operations
				return;
			}

			// unhighlight earlier target - do it here itself
			TreeNode nodeBeingDragged = GetNodeBeingDragged(e.Data);
			if(nodeBeingDragged == null)
				return;

			// if timers variables are null then exit
			if(slowScrollTimer == null && fastScrollTimer == null)
			{
				return;
			}

			// get the node on which the mouse-down-move is performed
			Point pt = PointToClient(new Point(e.X, e.Y));
			TreeNode targetNode = GetNodeAt(pt.X, pt.Y);

			// When the pointer leaves a node or reaches empty space, the old highlight is removed
			// and the stored target is cleared.
			if (targetNode == null || dropTargetNode != targetNode)
			{       
				// remove previous highlight
				if (dropTargetNode != null)
					HighlightNode(false, dropTargetNode);
				dropTargetNode = null;

				if (targetNode == null)
					return;
			}

			// valid target node to use
			TreeNode targetGroupTreeNode = FindDropTargetGroupNode(targetNode, nodeBeingDragged);
			if (targetGroupTreeNode == null)
				return;
			
			// prevent self parenting
			if (targetGroupTreeNode != nodeBeingDragged.Parent)
			{
				// prevent inner parenting
				TreeNode parent = targetGroupTreeNode;
				// Walk up from the target: reaching the dragged node means the target lies inside
				// it, and the drop would make a node its own ancestor.
				while (parent != null)
				{
					if (parent == nodeBeingDragged)
						break;	// stop dropping - cannot parent as its own child
					parent = parent.Parent;
				}

				// allow drop if not prevented above
				if (parent == null)
				{
					e.Effect = DragDropEffects.Move;

					// highlight the item the mouse is moving over
					HighlightNode(true, targetNode);	
					
					// save this drop target
					dropTargetNode = targetNode;
				}
			}
		}
								  
		protected virtual DtlTreeNodeBase GetNodeBeingDragged(IDataObject data)
		{
			// Only nodes of this tree's own leaf and group types, and belonging to this same
			// control, are accepted.
			DtlLeafTreeNode leafTreeNode = data.GetData(LeafTreeNodeType) as DtlLeafTreeNode;
			if (leafTreeNode != null)
			{
				// cannot drag and drop on other tree views
				if (leafTreeNode.TreeView != this)
					return null;
				return leafTreeNode;
			}

			DtlGroupTreeNode groupTreeNode = data.GetData(GroupTreeNodeType) as DtlGroupTreeNode;
			if (groupTreeNode != null)
			{
				// cannot drag and drop on other tree view
				if (groupTreeNode.TreeView != this)
					return null;
				return groupTreeNode;
			}

			return null;
		}
		#endregion

		#region Protected MouseEvents
		protected virtual ContextMenuStrip GetContextMenu()
		{
			// no context menu in read only mode
			if (readOnly)
				return null;

			ContextMenuStrip contextMenu = null;
			TreeNode node = SelectedNode ;
			// Only the root has no parent. SelectedNode must not be null here.
			if (node.Parent == null)
			{
				contextMenu = contextMenuContainer.RootNodeContextMenu;

				// Paste on the root node will be enabled only if 
				// there is a group tree node on the clipboard
				if(contextMenuContainer.PasteOnRootNodeMenuItem != null)
					contextMenuContainer.PasteOnRootNodeMenuItem.Enabled = (GetCutNode() is DtlGroupTreeNode);
			}
			else if (node is DtlGroupTreeNode)
			{
				contextMenu = contextMenuContainer.GroupNodeContextMenu;

				// Paste on a group node will be enabled only if 
				// there is a non-null tree node on the clipboard
				if(contextMenuContainer.PasteOnGroupNodeMenuItem != null)
					contextMenuContainer.PasteOnGroupNodeMenuItem.Enabled = (GetCutNode() != null);
			}
			else
				contextMenu = contextMenuContainer.LeafNodeContextMenu;

			return contextMenu;
		}

		protected virtual ContextMenuStrip GetMultiSelectContextMenu()
		{
			if (AllowMultipleSelection == false)
				return null;

			ArrayList nodes = SelectedNodes;
			if (nodes != null && nodes.Count > 1)
				return contextMenuContainer.MultipleNodesContextMenu;
			
			return null;
		}

		protected virtual void ShowContextMenu(Point pt)
		{
			// multi select has higher precedence over the normal select
			ContextMenuStrip contextMenu = null;
			// Multi-selection takes precedence: with more than one node selected the multi-select
			// menu is shown and the clicked node is not selected.
			if (AllowMultipleSelection) 
				contextMenu = GetMultiSelectContextMenu();

			// maybe the user did not do a multiple select
			if (contextMenu == null)
			{
				TreeNode node = GetNodeAt(pt.X, pt.Y);
				if(node != null)
				{
					HighlightSelectedNodes(false);
					SelectedNode = node;

					// get right menu to show
					contextMenu = GetContextMenu();
				}
			} 

			// show the context menu
			if(contextMenu != null)
			{
				contextMenu.Show(this, pt);
			}
		}
		#endregion		
		#region Public Menu Handlers
		public void RaiseCutEvent()
		{
			TreeNode node = SelectedNode;
			if (node == null)
				return;

			CutNode(node);
		}

		public void RaisePasteEvent()
		{
			DtlGroupTreeNode node = SelectedNode as DtlGroupTreeNode;
			if (node == null)
				return;

			PasteNode(node);

			// unextracting must remove the treenode from the cut clipboard
			if (cutTreeNode != null && cutTreeNode.Parent != null)
				cutTreeNode = null;
		}

		public void RaiseRightDropCancelEvent()
		{}

		public void RaiseRightDropMoveEvent(TreeNode dragNode, TreeNode targetNode)
		{
			UtilityClass.GuardAgainstNullArguments(
				"dragNode", dragNode,
				"targetNode", targetNode
				);

			// The target is taken from the stored drop target rather than from targetNode; the
			// null check on targetNode only guards the arguments.
			DtlGroupTreeNode targetGroupTreeNode = FindDropTargetGroupNode(
				dropTargetNode, dragNode);

			if (targetGroupTreeNode != null)
				MoveNode(dragNode, targetGroupTreeNode);
		}

		protected TreeNode CutNode(TreeNode node)
		{
			cutTreeNode = node;
			// The cut node leaves the tree at once and lives only in cutTreeNode until pasted.
			// Cutting the root throws, since its Parent is null.
			cutTreeNode.Parent.Nodes.Remove(cutTreeNode);
			return cutTreeNode;
		}

		protected bool PasteNode(DtlGroupTreeNode targetGroupTreeNode)
		{
			UtilityClass.GuardAgainstNullArguments(
				"targetGroupTreeNode", targetGroupTreeNode
				);

			if (cutTreeNode == null)
				return false;

			MoveNode(cutTreeNode, targetGroupTreeNode);
			return true;
		}
	
		#endregion

		#region Private Timer AND Scroll Methods
		private void StartTimers()
		{
			// start the timers if available
			if(slowScrollTimer != null)
			{
				slowScrollTimer.Start();
				// Handlers are attached on start and detached on stop so repeated drags do not add
				// the same handler twice.
				slowScrollTimer.Tick += slowScrollTimerEventHandler;
			}
			if(fastScrollTimer != null)
			{
				fastScrollTimer.Start();
				fastScrollTimer.Tick += fastScrollTimerEventHandler;
			}
			if(expandNodeScrollTimer != null)
			{
				expandNodeScrollTimer.Start();
				expandNodeScrollTimer.Tick += expandNodeTimerEventHandler;
			}		
		}
		private void StopTimers()
		{
			// Stop the timers if available
			if(slowScrollTimer != null)
			{
				// remove the delegate from the delegate list
				slowScrollTimer.Tick -= slowScrollTimerEventHandler;
				slowScrollTimer.Stop();
			}

			if(fastScrollTimer != null)
			{
				// remove the delegate from the delegate list
				fastScrollTimer.Tick -= fastScrollTimerEventHandler;
				fastScrollTimer.Stop();
			}
			if(expandNodeScrollTimer != null)
			{
				// remove the delegate from the delegate list
				expandNodeScrollTimer.Tick -= expandNodeTimerEventHandler;
				expandNodeScrollTimer.Stop();
			}		
		}

		private void ExpandNodeTimerEventHandler(Object sender, EventArgs e)
		{
			ExpandNodeScrollTimer timer = sender as ExpandNodeScrollTimer;
			if(timer == null)
				return;

			Point pt = PointToClient(Control.MousePosition);
			TreeNode curNode = this.GetNodeAt(pt.X,pt.Y);

			// Auto-expand needs the pointer to rest on the same collapsed node with children for
			// two ticks: the first tick remembers it, the next one expands it. With the default
			// 500 ms that is a wait of 500 to 1000 ms.
			if(curNode == null || curNode.Nodes.Count == 0 || curNode.IsExpanded)
			{
				timer.lastNode = null;
				return;
			}

			if(timer.lastNode != curNode)
			{
				timer.lastNode = curNode;
				return;
			}

			// Expand the Node.
			curNode.Expand();
	

		}

		private void SlowScrollTimerEventHandler(Object sender, EventArgs e)
		{
			Point pt = PointToClient(Control.MousePosition);
			TreeNode curNode = this.GetNodeAt(pt.X,pt.Y);

			if(curNode == null)
				return;

			int incrementBy = this.ItemHeight;
				

			// Scroll up if the cursor is inside the treeview
			if (pt.Y < incrementBy && pt.Y > 0 
				&& curNode.PrevVisibleNode != null)
			{
				curNode.PrevVisibleNode.EnsureVisible();
			}
			// Scroll down if the cursor is inside the tree view
			int height = this.ClientRectangle.Height;
			int bottomDecrement = height - pt.Y;
			if ((bottomDecrement < incrementBy) && (bottomDecrement > 0))
			{
				// A partly hidden node at the bottom is shown first before moving on to the next
				// one.
				if(curNode.Bounds.Bottom > height)
				{
					curNode.EnsureVisible();
				}
				else if (curNode.NextVisibleNode != null)
				{
					curNode.NextVisibleNode.EnsureVisible();
				}

			}
		}

		private void FastScrollTimerEventHandler(Object sender, EventArgs e)
		{
			Point pt = PointToClient(Control.MousePosition);

			// Scroll up if the cursor is above the treeview
			if(pt.Y <= 0)
			{
				if(this.TopNode.PrevVisibleNode != null)
				{
					this.TopNode.PrevVisibleNode.EnsureVisible();
				}
			}
			// Scroll down if the cursor is below the tree view
			else if(pt.Y > this.ClientRectangle.Height)
			{
				TreeNode curNode = this.TopNode;
				while(curNode != null)
				{
					// The first node starting below the client area is made visible, scrolling
					// down by one node.
					if(curNode.Bounds.Y > this.ClientRectangle.Height)
					{
						curNode.EnsureVisible();
						break;
					}
					curNode = curNode.NextVisibleNode;
				}
			}
		}
        #endregion

        #region Protected: Mouse Events
        protected override void OnMouseUp(MouseEventArgs e)
		{
			StopTimers();
			if (! editorMode)
			{
				base.OnMouseUp(e);
				return;
			}

			if (e.Button == MouseButtons.Right)
			{
				// don't show context menu if multi select using ctrl/shift keys are active
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control || 
					(Control.ModifierKeys & Keys.Shift) == Keys.Shift)
					return;
			}

			// mouse button up usually follows mouse button down
			// however for right button down, this up event has not to be considered
			TreeNode node = GetNodeAt(e.X, e.Y);
			if (node == null)
				return;


			if (e.Button == MouseButtons.Right)
				ShowContextMenu(new Point(e.X, e.Y));

			// mouse up on drop target (if needed) undo drop highlight
			if (dropTargetNode != null)
				HighlightNode(false, dropTargetNode);

			//Call the base to make sure the events are raised
			base.OnMouseUp(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			StopTimers();

			if (e.Button == MouseButtons.Right)
			{
				TreeNode node = GetNodeAt(e.X, e.Y);

				if (node != null)
				{
					if (editorMode)
					{
						// Right-clicking a node outside the current multi-selection replaces it
						// with that node; clicking inside keeps the selection for the multi-select
						// menu.
						if (SelectedNodes != null && ! SelectedNodes.Contains(node))
						{
							HighlightSelectedNodes(false);
							SelectedNodes.Clear();
						
							SelectedNode = node;
							if (! SelectedNodes.Contains(node))
								SelectedNodes.Add(node);
						}
					}
					else
						SelectedNode = node;
				}
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);
			if (editorMode && ! readOnly && SelectedNode is DtlLeafTreeNode)
				RaiseEditEvent();
		}

        #endregion

        #region Protected: Keyboard Events
        protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect (e);
			TreeNode node = e.Node;
			if (node == null)
				return;

			// check all events - user code
			if (SelectedNodeChanged != null)
				SelectedNodeChanged(node);
			
			// check multi select event
			if (SelectedNodes != null && SelectedNodes.Count > 1)
			{
				RaiseMultipleNodesSelectedEvent();	
				return;
			}

			// single select
			if (groupObjectSelected != null)
			{
				if (node is DtlGroupTreeNode)
				{
					groupObjectSelected(((DtlGroupTreeNode)node).GroupObject.Id);
				}
			}
			
			if (leafObjectSelected != null)
			{
				if (node is DtlLeafTreeNode)
				{
					leafObjectSelected(((DtlLeafTreeNode)node).ID);
				}
			}
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			base.OnBeforeSelect (e);

			if (this.leafObjectSelectionChanging != null)
			{				
				this.leafObjectSelectionChanging(e);
			}
		}

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            // The built-in label editing is always cancelled; in edit mode it raises the edit
            // event instead, unless a modifier key is held during a multi-selection.
            e.CancelEdit = true;
            if (editorMode && ! ReadOnly && Control.ModifierKeys == Keys.None)
                RaiseEditEvent();
        }

        #endregion

        #region Protected Methods

		protected virtual DtlGroupTreeNode FindDropTargetGroupNode(TreeNode targetCandidateNode, TreeNode dragNode)
		{
			// check target candidate 
			if (targetCandidateNode == null)
				return null;

			DtlGroupTreeNode targetGroupTreeNode = null;

			// user might be over leaf tree node - get parent group node
			DtlLeafTreeNode targetLeafTreeNode = targetCandidateNode as DtlLeafTreeNode;
			if (targetLeafTreeNode != null)
				targetGroupTreeNode = targetLeafTreeNode.Parent as DtlGroupTreeNode;
			else
				targetGroupTreeNode = targetCandidateNode as DtlGroupTreeNode;

			// A group cannot be its own drop target.
			if (targetGroupTreeNode == dragNode)
				targetGroupTreeNode = null;

			// leaf node should not be parented by the root node
			// root node has ID = 0
			if (targetGroupTreeNode != null && targetGroupTreeNode.ID == 0 && dragNode is DtlLeafTreeNode)
					targetGroupTreeNode = null;

			return targetGroupTreeNode;
		}

		#endregion

		#region Protected internal Timer classes used for drag and scroll

		internal class SlowScrollTimer: Timer
		{
			public SlowScrollTimer(int tick)
			{
				Interval = tick;
			}
		}

		internal class FastScrollTimer: Timer
		{
			public FastScrollTimer(int tick)
			{
				Interval = tick;
			}
		}

	    internal class ExpandNodeScrollTimer: Timer
	    {
	        /// <summary>
	        /// Node under the pointer at the previous tick; a node is expanded only when it matches
	        /// on two ticks in a row.
	        /// </summary>
	        public TreeNode lastNode;
	        public ExpandNodeScrollTimer(int tick)
	        {
	            Interval = tick;
	        }
	    }

		#endregion
	}
}
