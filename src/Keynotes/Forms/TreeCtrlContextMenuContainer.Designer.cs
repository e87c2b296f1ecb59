using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Controls;
using Autodesk.ADT.AecDtlDbUI.Controls;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Forms
{
    
	/// <summary>
	/// DtlTreeViewCtrl context menu manager
	/// </summary>
	public class TreeCtrlContextMenuContainer : Form , IDtlTreeContextMenuContainer
	{
		#region Member fields

		/// <summary>
		/// Holds the Entity/Keynote list control.
		/// </summary>
		KeynoteTreeControl treeView = null;

		#endregion
		

		#region Constructors
		
		/// <summary>
		/// Standard Form.IDisposable required constructor
		/// </summary>
		public TreeCtrlContextMenuContainer( )
		{
			InitializeComponent();	
            
		}

		internal TreeCtrlContextMenuContainer( KeynoteTreeControl _treeView )
		{
			InitializeComponent();	
            
			this.treeView = _treeView;			
		}
		
		#endregion

		#region Properties

		public ContextMenuStrip LeafNodeContextMenu
		{
			get { return this.keynoteNodeConextMenu; }
		}

		public ContextMenuStrip GroupNodeContextMenu
		{
			get { return keynoteGroupNodeContextMenu; }
		}

		public ContextMenuStrip RootNodeContextMenu
		{
			get { return rootNodeContextMenu; }
		}

		public ContextMenuStrip LeafDropContextMenu
		{
			get { return this.keynoteDropContextMenu; }
		}

		public ContextMenuStrip GroupDropContextMenu
		{
			get { return this.keynoteGroupDropContextMenu; }
		}

		public ContextMenuStrip MultipleNodesContextMenu
		{
			get { return this.multiSelecteContextMenu; }
		}


		public ToolStripMenuItem PasteOnGroupNodeMenuItem
		{
			get { return this.menuItem_KeynoteGroupNode_Paste; }
		}


		public ToolStripMenuItem PasteOnRootNodeMenuItem
		{
			get { return this.menuItem_KeynoteRootNode_Paste; }
		}

		#endregion

		#region Methods

		private void menuItem_NodeEdit_Click( object sender, System.EventArgs e )
		{
			this.treeView.RaiseEditEvent();
		}

		private void menuItem_NodeDelete_Click( object sender, System.EventArgs e )
		{
			this.treeView.RaiseDeleteEvent();
		}

		private void menuItem_NewGroup_Click( object sender, System.EventArgs e )
		{
			this.treeView.RaiseNewGroupEvent();
		}

		private void menuItem_NewKeynote_Click( object sender, System.EventArgs e )
		{
			this.treeView.RaiseNewLeafEvent();
		}
			
		private void menuItem_KeynoteNode_CopySeries_Click(object sender, EventArgs e)
		{
			this.treeView.RaiseKeynoteCopySeriesEvent();
		}

		private void menuItem_KeynoteDrop_Cancel_Click( object sender, EventArgs e )
		{
			treeView.RaiseRightDropCancelEvent();
		}

		private void menuItem_KeynoteDrop_MoveHere_Click( object sender, EventArgs e )
		{
			ToolStripMenuItem mi = sender as ToolStripMenuItem;
			RightDropContextMenu parentMenu = mi.GetCurrentParent() as RightDropContextMenu;

			treeView.RaiseRightDropMoveEvent( parentMenu.DragNode, parentMenu.TargetNode );
		}

		
		private void menuItem_KeynoteGroupDrop_MoveHere_Click( object sender, EventArgs e )
		{
			ToolStripMenuItem mi = sender as ToolStripMenuItem;
			RightDropContextMenu parentMenu = mi.GetCurrentParent() as RightDropContextMenu;

			treeView.RaiseRightDropMoveEvent( parentMenu.DragNode, parentMenu.TargetNode );
		}

		private void menuItem_KeynoteGroupDrop_Cancel_Click( object sender, EventArgs e )
		{
			treeView.RaiseRightDropCancelEvent();
		}

		
		private void menuItem_NodeCut_Click(object sender, System.EventArgs e)
		{
			this.treeView.RaiseCutEvent();
		}

		private void menuItem_KeynoteGroupNode_Paste_Click(object sender, System.EventArgs e)
		{
			this.treeView.RaisePasteEvent();
		}

		private void menuItem_KeynoteRootNode_Paste_Click(object sender, EventArgs e)
		{
			treeView.RaisePasteEvent();
		}

		#endregion

		#region Designer generated code
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager( typeof( TreeCtrlContextMenuContainer ) );
            keynoteNodeConextMenu = new ContextMenuStrip();
            menuItem_KeynoteNode_NewKeynote = new ToolStripMenuItem();
            menuItem_KeynoteNode_Edit = new ToolStripMenuItem();
            menuItem_KeynoteNode_Separator1 = new ToolStripSeparator();
            menuItem_KeynoteNode_Cut = new ToolStripMenuItem();
            menuItem_KeynoteNode_CopySeries = new ToolStripMenuItem();
            menuItem_KeynoteNode_Separator2 = new ToolStripSeparator();
            menuItem_KeynoteNode_Delete = new ToolStripMenuItem();
            keynoteGroupNodeContextMenu = new ContextMenuStrip();
            menuItem_KeynoteGroupNode_NewGroup = new ToolStripMenuItem();
            menuItem_KeynoteGroupNode_NewKeynote = new ToolStripMenuItem();
            menuItem_keynoteGroupNode_Edit = new ToolStripMenuItem();
            menuItem_KeynoteGroupNode_Separator1 = new ToolStripSeparator();
            menuItem_KeynoteGroupNode_Cut = new ToolStripMenuItem();
            menuItem_KeynoteGroupNode_Paste = new ToolStripMenuItem();
            menuItem_KeynoteGroupNode_Separator2 = new ToolStripSeparator();
            menuItem_keynoteGroupNode_Delete = new ToolStripMenuItem();
            rootNodeContextMenu = new ContextMenuStrip();
            menuItem_RootNode_NewGroup = new ToolStripMenuItem();
            menuItem_RootNode_Edit = new ToolStripMenuItem();
            menuItem_KeynoteRootNode_Separator1 = new ToolStripSeparator();
            menuItem_KeynoteRootNode_Paste = new ToolStripMenuItem();
            multiSelecteContextMenu = new ContextMenuStrip();
            menuItem_multiSelect_Delete = new ToolStripMenuItem();
            keynoteGroupDropContextMenu = new RightDropContextMenu();
            menuItem_KeynoteGroupDrop_MoveHere = new ToolStripMenuItem();
            menuItem_KeynoteGroupDrop_Separator = new ToolStripSeparator();
            menuItem_KeynoteGroupDrop_Cancel = new ToolStripMenuItem();
            keynoteDropContextMenu = new RightDropContextMenu();
            menuItem_KeynoteDrop_MoveHere = new ToolStripMenuItem();
            menuItem_KeynoteDrop_Separator = new ToolStripSeparator();
            menuItem_KeynoteDrop_Cancel = new ToolStripMenuItem();
            SuspendLayout();
            // 
            // keynoteNodeConextMenu
            // 
            keynoteNodeConextMenu.Items.AddRange( new ToolStripItem[] { menuItem_KeynoteNode_NewKeynote, menuItem_KeynoteNode_Edit, menuItem_KeynoteNode_Separator1, menuItem_KeynoteNode_Cut, menuItem_KeynoteNode_CopySeries, menuItem_KeynoteNode_Separator2, menuItem_KeynoteNode_Delete } );
            // 
            // menuItem_KeynoteNode_NewKeynote
            // 
            resources.ApplyResources( menuItem_KeynoteNode_NewKeynote, "menuItem_KeynoteNode_NewKeynote" );
            menuItem_KeynoteNode_NewKeynote.Click += new EventHandler( menuItem_NewKeynote_Click );
            // 
            // menuItem_KeynoteNode_Edit
            // 
            resources.ApplyResources( menuItem_KeynoteNode_Edit, "menuItem_KeynoteNode_Edit" );
            menuItem_KeynoteNode_Edit.Click += new EventHandler( menuItem_NodeEdit_Click );
            // 
            // menuItem_KeynoteNode_Separator1
            // 
            resources.ApplyResources( menuItem_KeynoteNode_Separator1, "menuItem_KeynoteNode_Separator1" );
            // 
            // menuItem_KeynoteNode_Cut
            // 
            resources.ApplyResources( menuItem_KeynoteNode_Cut, "menuItem_KeynoteNode_Cut" );
            menuItem_KeynoteNode_Cut.Click += new EventHandler( menuItem_NodeCut_Click );
            // 
            // menuItem_KeynoteNode_CopySeries
            // 
            resources.ApplyResources( menuItem_KeynoteNode_CopySeries, "menuItem_KeynoteNode_CopySeries" );
            menuItem_KeynoteNode_CopySeries.Click += new EventHandler( menuItem_KeynoteNode_CopySeries_Click );
            // 
            // menuItem_KeynoteNode_Separator2
            // 
            resources.ApplyResources( menuItem_KeynoteNode_Separator2, "menuItem_KeynoteNode_Separator2" );
            // 
            // menuItem_KeynoteNode_Delete
            // 
            resources.ApplyResources( menuItem_KeynoteNode_Delete, "menuItem_KeynoteNode_Delete" );
            menuItem_KeynoteNode_Delete.Click += new EventHandler( menuItem_NodeDelete_Click );
            // 
            // keynoteGroupNodeContextMenu
            // 
            keynoteGroupNodeContextMenu.Items.AddRange( new ToolStripItem[] { menuItem_KeynoteGroupNode_NewGroup, menuItem_KeynoteGroupNode_NewKeynote, menuItem_keynoteGroupNode_Edit, menuItem_KeynoteGroupNode_Separator1, menuItem_KeynoteGroupNode_Cut, menuItem_KeynoteGroupNode_Paste, menuItem_KeynoteGroupNode_Separator2, menuItem_keynoteGroupNode_Delete } );
            // 
            // menuItem_KeynoteGroupNode_NewGroup
            // 
            resources.ApplyResources( menuItem_KeynoteGroupNode_NewGroup, "menuItem_KeynoteGroupNode_NewGroup" );
            menuItem_KeynoteGroupNode_NewGroup.Click += new EventHandler( menuItem_NewGroup_Click );
            // 
            // menuItem_KeynoteGroupNode_NewKeynote
            // 
            resources.ApplyResources( menuItem_KeynoteGroupNode_NewKeynote, "menuItem_KeynoteGroupNode_NewKeynote" );
            menuItem_KeynoteGroupNode_NewKeynote.Click += new EventHandler( menuItem_NewKeynote_Click );
            // 
            // menuItem_keynoteGroupNode_Edit
            // 
            resources.ApplyResources( menuItem_keynoteGroupNode_Edit, "menuItem_keynoteGroupNode_Edit" );
            menuItem_keynoteGroupNode_Edit.Click += new EventHandler( menuItem_NodeEdit_Click );
            // 
            // menuItem_KeynoteGroupNode_Separator1
            // 
            resources.ApplyResources( menuItem_KeynoteGroupNode_Separator1, "menuItem_KeynoteGroupNode_Separator1" );
            // 
            // menuItem_KeynoteGroupNode_Cut
            // 
            resources.ApplyResources( menuItem_KeynoteGroupNode_Cut, "menuItem_KeynoteGroupNode_Cut" );
            menuItem_KeynoteGroupNode_Cut.Click += new EventHandler( menuItem_NodeCut_Click );
            // 
            // menuItem_KeynoteGroupNode_Paste
            // 
            resources.ApplyResources( menuItem_KeynoteGroupNode_Paste, "menuItem_KeynoteGroupNode_Paste" );
            menuItem_KeynoteGroupNode_Paste.Click += new EventHandler( menuItem_KeynoteGroupNode_Paste_Click );
            // 
            // menuItem_KeynoteGroupNode_Separator2
            // 
            resources.ApplyResources( menuItem_KeynoteGroupNode_Separator2, "menuItem_KeynoteGroupNode_Separator2" );
            // 
            // menuItem_keynoteGroupNode_Delete
            // 
            resources.ApplyResources( menuItem_keynoteGroupNode_Delete, "menuItem_keynoteGroupNode_Delete" );
            menuItem_keynoteGroupNode_Delete.Click += new EventHandler( menuItem_NodeDelete_Click );
            // 
            // rootNodeContextMenu
            // 
            rootNodeContextMenu.Items.AddRange( new ToolStripItem[] { menuItem_RootNode_NewGroup, menuItem_RootNode_Edit, menuItem_KeynoteRootNode_Separator1, menuItem_KeynoteRootNode_Paste } );
            // 
            // menuItem_RootNode_NewGroup
            // 
            resources.ApplyResources( menuItem_RootNode_NewGroup, "menuItem_RootNode_NewGroup" );
            menuItem_RootNode_NewGroup.Click += new EventHandler( menuItem_NewGroup_Click );
            // 
            // menuItem_RootNode_Edit
            // 
            resources.ApplyResources( menuItem_RootNode_Edit, "menuItem_RootNode_Edit" );
            menuItem_RootNode_Edit.Click += new EventHandler( menuItem_NodeEdit_Click );
            // 
            // menuItem_KeynoteRootNode_Separator1
            // 
            resources.ApplyResources( menuItem_KeynoteRootNode_Separator1, "menuItem_KeynoteRootNode_Separator1" );
            // 
            // menuItem_KeynoteRootNode_Paste
            // 
            resources.ApplyResources( menuItem_KeynoteRootNode_Paste, "menuItem_KeynoteRootNode_Paste" );
            menuItem_KeynoteRootNode_Paste.Click += new EventHandler( menuItem_KeynoteRootNode_Paste_Click );
            // 
            // multiSelecteContextMenu
            // 
            multiSelecteContextMenu.Items.AddRange( new ToolStripItem[] { menuItem_multiSelect_Delete } );
            // 
            // menuItem_multiSelect_Delete
            // 
            resources.ApplyResources( menuItem_multiSelect_Delete, "menuItem_multiSelect_Delete" );
            menuItem_multiSelect_Delete.Click += new EventHandler( menuItem_NodeDelete_Click );
            // 
            // keynoteGroupDropContextMenu
            // 
            keynoteGroupDropContextMenu.Items.AddRange( new ToolStripItem[] { menuItem_KeynoteGroupDrop_MoveHere, menuItem_KeynoteGroupDrop_Separator, menuItem_KeynoteGroupDrop_Cancel } );
            // 
            // menuItem_KeynoteGroupDrop_MoveHere
            // 
            resources.ApplyResources( menuItem_KeynoteGroupDrop_MoveHere, "menuItem_KeynoteGroupDrop_MoveHere" );
            menuItem_KeynoteGroupDrop_MoveHere.Click += new EventHandler( menuItem_KeynoteGroupDrop_MoveHere_Click );
            // 
            // menuItem_KeynoteGroupDrop_Separator
            // 
            resources.ApplyResources( menuItem_KeynoteGroupDrop_Separator, "menuItem_KeynoteGroupDrop_Separator" );
            // 
            // menuItem_KeynoteGroupDrop_Cancel
            // 
            resources.ApplyResources( menuItem_KeynoteGroupDrop_Cancel, "menuItem_KeynoteGroupDrop_Cancel" );
            menuItem_KeynoteGroupDrop_Cancel.Click += new EventHandler( menuItem_KeynoteGroupDrop_Cancel_Click );
            // 
            // keynoteDropContextMenu
            // 
            keynoteDropContextMenu.Items.AddRange( new ToolStripItem[] { menuItem_KeynoteDrop_MoveHere, menuItem_KeynoteDrop_Separator, menuItem_KeynoteDrop_Cancel } );
            // 
            // menuItem_KeynoteDrop_MoveHere
            // 
            resources.ApplyResources( menuItem_KeynoteDrop_MoveHere, "menuItem_KeynoteDrop_MoveHere" );
            menuItem_KeynoteDrop_MoveHere.Click += new EventHandler( menuItem_KeynoteDrop_MoveHere_Click );
            // 
            // menuItem_KeynoteDrop_Separator
            // 
            resources.ApplyResources( menuItem_KeynoteDrop_Separator, "menuItem_KeynoteDrop_Separator" );
            // 
            // menuItem_KeynoteDrop_Cancel
            // 
            resources.ApplyResources( menuItem_KeynoteDrop_Cancel, "menuItem_KeynoteDrop_Cancel" );
            menuItem_KeynoteDrop_Cancel.Click += new EventHandler( menuItem_KeynoteDrop_Cancel_Click );
            // 
            // TreeCtrlContextMenuContainer
            // 
            resources.ApplyResources( this, "$this" );
            AutoScaleMode = AutoScaleMode.Font;
            Name = "TreeCtrlContextMenuContainer";
            ResumeLayout( false );

		}
		
		#endregion

		private ToolStripMenuItem menuItem_KeynoteDrop_Cancel;
		private ToolStripSeparator menuItem_KeynoteDrop_Separator;
		private ToolStripMenuItem menuItem_KeynoteDrop_MoveHere;
		private RightDropContextMenu keynoteDropContextMenu;
		private ToolStripMenuItem menuItem_KeynoteGroupDrop_Cancel;
		private ToolStripSeparator menuItem_KeynoteGroupDrop_Separator;
		private ToolStripMenuItem menuItem_KeynoteGroupDrop_MoveHere;
		private RightDropContextMenu keynoteGroupDropContextMenu;

		private ContextMenuStrip keynoteNodeConextMenu;
		private ToolStripMenuItem menuItem_KeynoteNode_NewKeynote;
		private ToolStripMenuItem menuItem_KeynoteNode_Edit;
		private ToolStripSeparator menuItem_KeynoteNode_Separator1;
		private ToolStripMenuItem menuItem_KeynoteNode_Cut;
		private ToolStripMenuItem menuItem_KeynoteNode_CopySeries;
		private ToolStripSeparator menuItem_KeynoteNode_Separator2;
		private ToolStripMenuItem menuItem_KeynoteNode_Delete;
		private ContextMenuStrip keynoteGroupNodeContextMenu;
		private ToolStripMenuItem menuItem_KeynoteGroupNode_NewGroup;
		private ToolStripMenuItem menuItem_KeynoteGroupNode_NewKeynote;
		private ToolStripMenuItem menuItem_keynoteGroupNode_Edit;
		private ToolStripSeparator menuItem_KeynoteGroupNode_Separator1;
		private ToolStripMenuItem menuItem_KeynoteGroupNode_Cut;
		private ToolStripMenuItem menuItem_KeynoteGroupNode_Paste;
		private ToolStripSeparator menuItem_KeynoteGroupNode_Separator2;
		private ToolStripMenuItem menuItem_keynoteGroupNode_Delete;
		private ContextMenuStrip rootNodeContextMenu;
		private ToolStripMenuItem menuItem_RootNode_NewGroup;
		private ToolStripMenuItem menuItem_RootNode_Edit;
		private ToolStripSeparator menuItem_KeynoteRootNode_Separator1;
		private ToolStripMenuItem menuItem_KeynoteRootNode_Paste;
		private ContextMenuStrip multiSelecteContextMenu;
		private ToolStripMenuItem menuItem_multiSelect_Delete;
	}
}
