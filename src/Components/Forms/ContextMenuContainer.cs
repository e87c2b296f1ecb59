/*
 * Keeps the component tree's context menus on a form and hands them out through
 * IDtlTreeContextMenuContainer. Each menu item's click handler forwards to a Raise...Event method
 * on the ComponentTreeControl given to the internal constructor, so this class keeps no tree state
 * of its own. The two drop menus are RightDropContextMenu instances, and their Move handlers read
 * the dragged node and the target node from the menu that owns the clicked item. The handlers need
 * an instance built with the internal constructor, because the default constructor leaves treeView
 * unset.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Autodesk.ADT.AecDtlDbUI.Controls;
using Autodesk.ADT.AecDtlDbUI.Components.Controls;
using Autodesk.ADT.AecDtlDbLib.Components;
using Autodesk.ADT.AecDtlDbLib.Views;

namespace Autodesk.ADT.AecDtlDbUI.Components.Forms
{
	#region Class ContextMenuContainer
	/// <summary>
	/// Holds the context menus of the component tree.
	/// </summary>
	public class ContextMenuContainer : Form, IDtlTreeContextMenuContainer
	{
		#region Constructors
        /// <summary>
        /// default constructor
        /// </summary>
		public ContextMenuContainer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="_treeView">associated treeview control</param>
		internal ContextMenuContainer(ComponentTreeControl _treeView)
		{
			// Required for Windows Form Designer support.
			InitializeComponent();
			// Every click handler below goes through this reference, so it must be set before any
			// menu is shown.
			treeView = _treeView;
		}
		#endregion

		#region Implementation of IDtlTreeContextMenuContainer
		/// <summary>
		/// context menu for leaf node
		/// </summary>
		public ContextMenuStrip LeafNodeContextMenu
		{
			get
			{
				// Leaf nodes get the menu named after components, whose items raise the same leaf
				// events.
				return componentNodeContextMenu;
			}
		}

		/// <summary>
		/// context menu for group node
		/// </summary>
		public ContextMenuStrip GroupNodeContextMenu
		{
			get
			{
				return groupNodeContextMenu;
			}
		}

		/// <summary>
		/// context menu for root node
		/// </summary>
		public ContextMenuStrip RootNodeContextMenu
		{
			get
			{
				return rootNodeContextMenu;
			}
		}

		/// <summary>
		/// context menu for component drop
		/// </summary>
		public ContextMenuStrip LeafDropContextMenu
		{
			get
			{
				// Leaf drops use the component drop menu, which is a RightDropContextMenu so it
				// can carry the dragged and target nodes.
				return componentDropContextMenu;
			}
		}

		/// <summary>
		/// context menu for group drop
		/// </summary>
		public ContextMenuStrip GroupDropContextMenu
		{
			get
			{
				return groupDropContextMenu;
			}
		}

		/// <summary>
		/// context menu for multiple nodes, Is not used now.
		/// </summary>
		public ContextMenuStrip MultipleNodesContextMenu
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// "Paste" menu item on group node
		/// </summary>
		public ToolStripMenuItem PasteOnGroupNodeMenuItem
		{
			get
			{	return menuItem_GroupNode_Paste;	}
		}

		/// <summary>
		/// "Paste" menu item on root node
		/// </summary>
		public ToolStripMenuItem PasteOnRootNodeMenuItem
		{
			get
			{	return menuItem_RootNode_Paste;	}
		}
		#endregion



		#region Event Handlers
		/// <summary>
		/// The New Group item on the group menu and the one on the root menu are both wired to this
		/// handler.
		/// </summary>
		private void menuItem_NewGroup_Click(object sender, System.EventArgs e)
		{
			treeView.RaiseNewGroupEvent();
		}

		/// <summary>
		/// The group menu and the component menu raise the same new-leaf event, and the tree acts
		/// on it.
		/// </summary>
		private void menuItem_GroupNode_NewComponent_Click(object sender, System.EventArgs e)
		{
			treeView.RaiseNewLeafEvent();
		}

		/// <summary>
		/// The group, component and root menus all send Edit to one tree event.
		/// </summary>
		private void menuItem_GroupNode_Edit_Click(object sender, System.EventArgs e)
		{
			treeView.RaiseEditEvent();
		}

		private void menuItem_GroupNode_Cut_Click(object sender, System.EventArgs e)
		{
			treeView.RaiseCutEvent();
		}

		private void menuItem_GroupNode_Paste_Click(object sender, System.EventArgs e)
		{
			treeView.RaisePasteEvent();
		}

		private void menuItem_GroupNode_Delete_Click(object sender, System.EventArgs e)
		{
			treeView.RaiseDeleteEvent();
		}

		private void menuItem_ComponentNode_NewComponent_Click(object sender, System.EventArgs e)
		{	treeView.RaiseNewLeafEvent();	}

		private void menuItem_ComponentNode_Edit_Click(object sender, System.EventArgs e)
		{
			treeView.RaiseEditEvent();
		}

		private void menuItem_ComponentNode_Cut_Click(object sender, System.EventArgs e)
		{
			treeView.RaiseCutEvent();
		}

		private void menuItem_ComponentNode_Paste_Click(object sender, System.EventArgs e)
		{
			treeView.RaisePasteEvent();
		}

		private void menuItem_ComponentNode_Delete_Click(object sender, System.EventArgs e)
		{
			treeView.RaiseDeleteEvent();
		}

		private void menuItem_RootNode_Edit_Click(object sender, System.EventArgs e)
		{
			treeView.RaiseEditEvent();
		}

		/// <summary>
		/// Picking Cancel raises nothing, so the drop ends without a move.
		/// </summary>
		private void menuItem_DropMenu_Cancel_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItem_ComponentDrop_MoveHere_Click(object sender, System.EventArgs e)
		{
			// GetCurrentParent returns the strip that holds the clicked item. Here that strip is
			// the component drop menu, and the cast gives access to its DragNode and TargetNode.
			RightDropContextMenu dropMenu = (sender as ToolStripMenuItem).GetCurrentParent() as RightDropContextMenu;
			treeView.RaiseRightDropMoveEvent(dropMenu.DragNode,dropMenu.TargetNode);
		}

		/// <summary>
		/// Does the same as the component drop handler, reading both nodes from the group drop menu
		/// instead.
		/// </summary>
		private void menuItem_ComponentGroupDrop_MoveHere_Click(object sender, System.EventArgs e)
		{
			RightDropContextMenu dropMenu = (sender as ToolStripMenuItem).GetCurrentParent() as RightDropContextMenu;
			treeView.RaiseRightDropMoveEvent(dropMenu.DragNode,dropMenu.TargetNode);
		}

		private void menuItem_RootNode_Paste_Click(object sender, System.EventArgs e)
		{
			treeView.RaisePasteEvent();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose, not during finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContextMenuContainer));
			this.groupNodeContextMenu = new System.Windows.Forms.ContextMenuStrip();
			this.menuItem_GroupNode_NewGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_GroupNode_NewComponent = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_GroupNode_Edit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_GroupNode_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupNode_Cut = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_GroupNode_Paste = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_GroupNode_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupNode_Delete = new System.Windows.Forms.ToolStripMenuItem();
			this.componentNodeContextMenu = new System.Windows.Forms.ContextMenuStrip();
			this.menuItem_ComponentNode_NewComponent = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_ComponentNode_Edit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_ComponentNode_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_ComponentNode_Cut = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_ComponentNode_Paste = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_ComponentNode_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_ComponentNode_Delete = new System.Windows.Forms.ToolStripMenuItem();
			this.rootNodeContextMenu = new System.Windows.Forms.ContextMenuStrip();
			this.menuItem_RootNode_NewGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_RootNode_Edit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_RootNode_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_RootNode_Paste = new System.Windows.Forms.ToolStripMenuItem();
			this.componentDropContextMenu = new RightDropContextMenu();
			this.menuItem_ComponentDropMenu_Move = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_ComponentDropMenu_Cancel = new System.Windows.Forms.ToolStripMenuItem();
			this.groupDropContextMenu = new RightDropContextMenu();
			this.menuItem_GroupDropMenu_Move = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_GroupDropMenu_Cancel2 = new System.Windows.Forms.ToolStripMenuItem();
			this.SuspendLayout();
			// 
			// groupNodeContextMenu
			// 
			this.groupNodeContextMenu.Items.AddRange(new ToolStripItem[] {
																			  this.menuItem_GroupNode_NewGroup,
																			  this.menuItem_GroupNode_NewComponent,
																			  this.menuItem_GroupNode_Edit,
																			  this.menuItem_GroupNode_Separator1,
																			  this.menuItem_GroupNode_Cut,
																			  this.menuItem_GroupNode_Paste,
																			  this.menuItem_GroupNode_Separator2,
																			  this.menuItem_GroupNode_Delete});
			resources.ApplyResources(this.menuItem_GroupNode_NewGroup, "menuItem_GroupNode_NewGroup");
			this.menuItem_GroupNode_NewGroup.Click += new System.EventHandler(this.menuItem_NewGroup_Click);
			resources.ApplyResources(this.menuItem_GroupNode_NewComponent, "menuItem_GroupNode_NewComponent");
			this.menuItem_GroupNode_NewComponent.Click += new System.EventHandler(this.menuItem_GroupNode_NewComponent_Click);
			resources.ApplyResources(this.menuItem_GroupNode_Edit, "menuItem_GroupNode_Edit");
			this.menuItem_GroupNode_Edit.Click += new System.EventHandler(this.menuItem_GroupNode_Edit_Click);
			resources.ApplyResources(this.menuItem_GroupNode_Separator1, "menuItem_GroupNode_Separator1");
			resources.ApplyResources(this.menuItem_GroupNode_Cut, "menuItem_GroupNode_Cut");
			this.menuItem_GroupNode_Cut.Click += new System.EventHandler(this.menuItem_GroupNode_Cut_Click);
			resources.ApplyResources(this.menuItem_GroupNode_Paste, "menuItem_GroupNode_Paste");
			this.menuItem_GroupNode_Paste.Click += new System.EventHandler(this.menuItem_GroupNode_Paste_Click);
			resources.ApplyResources(this.menuItem_GroupNode_Separator2, "menuItem_GroupNode_Separator2");
			resources.ApplyResources(this.menuItem_GroupNode_Delete, "menuItem_GroupNode_Delete");
			this.menuItem_GroupNode_Delete.Click += new System.EventHandler(this.menuItem_GroupNode_Delete_Click);
			// 
			// componentNodeContextMenu
			// 
			this.componentNodeContextMenu.Items.AddRange(new ToolStripItem[] {
																				 this.menuItem_ComponentNode_NewComponent,
																				 this.menuItem_ComponentNode_Edit,
																				 this.menuItem_ComponentNode_Separator1,
																				 this.menuItem_ComponentNode_Cut,
																				 this.menuItem_ComponentNode_Paste,
																				 this.menuItem_ComponentNode_Separator2,
																				 this.menuItem_ComponentNode_Delete});
			resources.ApplyResources(this.menuItem_ComponentNode_NewComponent, "menuItem_ComponentNode_NewComponent");
			this.menuItem_ComponentNode_NewComponent.Click += new System.EventHandler(this.menuItem_ComponentNode_NewComponent_Click);
			resources.ApplyResources(this.menuItem_ComponentNode_Edit, "menuItem_ComponentNode_Edit");
			this.menuItem_ComponentNode_Edit.Click += new System.EventHandler(this.menuItem_ComponentNode_Edit_Click);
			resources.ApplyResources(this.menuItem_ComponentNode_Separator1, "menuItem_ComponentNode_Separator1");
			resources.ApplyResources(this.menuItem_ComponentNode_Cut, "menuItem_ComponentNode_Cut");
			this.menuItem_ComponentNode_Cut.Click += new System.EventHandler(this.menuItem_ComponentNode_Cut_Click);
			resources.ApplyResources(this.menuItem_ComponentNode_Paste, "menuItem_ComponentNode_Paste");
			this.menuItem_ComponentNode_Paste.Click += new System.EventHandler(this.menuItem_ComponentNode_Paste_Click);
			resources.ApplyResources(this.menuItem_ComponentNode_Separator2, "menuItem_ComponentNode_Separator2");
			resources.ApplyResources(this.menuItem_ComponentNode_Delete, "menuItem_ComponentNode_Delete");
			this.menuItem_ComponentNode_Delete.Click += new System.EventHandler(this.menuItem_ComponentNode_Delete_Click);
			// 
			// rootNodeContextMenu
			// 
			this.rootNodeContextMenu.Items.AddRange(new ToolStripItem[] {
																			 this.menuItem_RootNode_NewGroup,
																			 this.menuItem_RootNode_Edit,
																			 this.menuItem_RootNode_Separator1,
																			 this.menuItem_RootNode_Paste});
			resources.ApplyResources(this.menuItem_RootNode_NewGroup, "menuItem_RootNode_NewGroup");
			this.menuItem_RootNode_NewGroup.Click += new System.EventHandler(this.menuItem_NewGroup_Click);
			resources.ApplyResources(this.menuItem_RootNode_Edit, "menuItem_RootNode_Edit");
			this.menuItem_RootNode_Edit.Click += new System.EventHandler(this.menuItem_RootNode_Edit_Click);
			resources.ApplyResources(this.menuItem_RootNode_Separator1, "menuItem_RootNode_Separator1");
			resources.ApplyResources(this.menuItem_RootNode_Paste, "menuItem_RootNode_Paste");
			this.menuItem_RootNode_Paste.Click += new System.EventHandler(this.menuItem_RootNode_Paste_Click);
			// 
			// componentDropContextMenu
			// 
			this.componentDropContextMenu.Items.AddRange(new ToolStripItem[] {
																				  this.menuItem_ComponentDropMenu_Move,
																				  this.menuItem_ComponentDropMenu_Cancel});
			resources.ApplyResources(this.menuItem_ComponentDropMenu_Move, "menuItem_ComponentDropMenu_Move");
			this.menuItem_ComponentDropMenu_Move.Click += new System.EventHandler(this.menuItem_ComponentDrop_MoveHere_Click);
			resources.ApplyResources(this.menuItem_ComponentDropMenu_Cancel, "menuItem_ComponentDropMenu_Cancel");
			this.menuItem_ComponentDropMenu_Cancel.Click += new System.EventHandler(this.menuItem_DropMenu_Cancel_Click);
			// 
			// groupDropContextMenu
			// 
			this.groupDropContextMenu.Items.AddRange(new ToolStripItem[] {
																			  this.menuItem_GroupDropMenu_Move,
																			  this.menuItem_GroupDropMenu_Cancel2});
			resources.ApplyResources(this.menuItem_GroupDropMenu_Move, "menuItem_GroupDropMenu_Move");
			this.menuItem_GroupDropMenu_Move.Click += new System.EventHandler(this.menuItem_ComponentGroupDrop_MoveHere_Click);
			resources.ApplyResources(this.menuItem_GroupDropMenu_Cancel2, "menuItem_GroupDropMenu_Cancel2");
			// 
			// ContextMenuContainer
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "ContextMenuContainer";
			this.ResumeLayout(false);

		}
		#endregion

		#region Fields
		/// <summary>
		/// This is set only by the internal constructor, and it receives every command from the
		/// menus.
		/// </summary>
		private ComponentTreeControl treeView;
		#endregion

		#region UI declaration
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// This field is public, and it is also returned by GroupNodeContextMenu.
		/// </summary>
		public ContextMenuStrip groupNodeContextMenu;
		private ToolStripMenuItem menuItem_GroupNode_NewGroup;
		private ToolStripMenuItem menuItem_GroupNode_NewComponent;
		private ToolStripMenuItem menuItem_GroupNode_Edit;
		private ToolStripSeparator menuItem_GroupNode_Separator1;
		private ToolStripMenuItem menuItem_GroupNode_Cut;
		private ToolStripMenuItem menuItem_GroupNode_Paste;
		private ToolStripSeparator menuItem_GroupNode_Separator2;
		private ToolStripMenuItem menuItem_GroupNode_Delete;
		public ContextMenuStrip componentNodeContextMenu;
		private ToolStripMenuItem menuItem_ComponentNode_NewComponent;
		private ToolStripMenuItem menuItem_ComponentNode_Edit;
		private ToolStripSeparator menuItem_ComponentNode_Separator1;
		private ToolStripMenuItem menuItem_ComponentNode_Cut;
		private ToolStripMenuItem menuItem_ComponentNode_Paste;
		private ToolStripSeparator menuItem_ComponentNode_Separator2;
		private ToolStripMenuItem menuItem_ComponentNode_Delete;
		public ContextMenuStrip rootNodeContextMenu;
		private ToolStripMenuItem menuItem_RootNode_NewGroup;
		private ToolStripMenuItem menuItem_RootNode_Edit;
		private ToolStripSeparator menuItem_RootNode_Separator1;
		private ToolStripMenuItem menuItem_RootNode_Paste;
		/// <summary>
		/// This is declared as RightDropContextMenu rather than ContextMenuStrip, so the Move
		/// handlers can cast the item's parent back and read the nodes.
		/// </summary>
		private RightDropContextMenu componentDropContextMenu;
		private ToolStripMenuItem menuItem_ComponentDropMenu_Move;
		private ToolStripMenuItem menuItem_ComponentDropMenu_Cancel;
		private RightDropContextMenu groupDropContextMenu;
		private ToolStripMenuItem menuItem_GroupDropMenu_Move;
		private ToolStripMenuItem menuItem_GroupDropMenu_Cancel2;
		#endregion
	}
	#endregion
}
