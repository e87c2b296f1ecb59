using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.ADT.AecDtlDbLib.Keynotes;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.Utility;

using Autodesk.ADT.AecDtlDbUI.Keynotes.Forms;
using Autodesk.ADT.AecDtlDbUI.Controls;
using Autodesk.ADT.AecDtlDbUI.AutoCADInterface;


namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Controls
{
	/// <summary>
	/// Provides the display and behavior for a Keynotes tree view.
	/// </summary>
	class KeynoteTreeControl : DtlTreeViewCtrl
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public KeynoteTreeControl()
		{
			ShowEmptyGroups = true;

			contextMenuContainer = new TreeCtrlContextMenuContainer( this );

			InitDragDropHandlers();
		}

		/// <summary>
		/// Gets the Control/Tree node type that represents the DataGraphKeynote DataGraphLeafNode type.
		/// </summary>
		protected override Type LeafTreeNodeType
		{
			get { return typeof( KeynoteTreeNode ); }
		}

		/// <summary>
		/// Gets the Control/Tree node type that represents the DataGraphKeynoteGroup DataGraphGroupNode type.
		/// </summary>
		protected override Type GroupTreeNodeType
		{
			get { return typeof( KeynoteGroupTreeNode ); }
		}

		/// <summary>
		/// Notify the primary dialog that a keynote copy was requested.
		/// </summary>
		public event KeynoteTreeNodeDropEventHandler CopySeries;
		/// <summary>
		/// Only a keynote directly under a keynote group raises CopySeries. Nothing happens when a
		/// group, a top-level keynote or nothing is selected.
		/// </summary>
		public void RaiseKeynoteCopySeriesEvent()
		{
			KeynoteTreeNode leaf = SelectedNode as KeynoteTreeNode;
			if( leaf == null )
				return;

			KeynoteGroupTreeNode group = leaf.Parent as KeynoteGroupTreeNode;
			if( group == null )
				return;

			CopySeries( leaf, group );
		}
		

		public bool IsGroup( TreeNode node )
		{
			return ( node is KeynoteGroupTreeNode ) ? true : false;
		}

		public bool IsKeynote( TreeNode node )
		{
			return ( node is KeynoteTreeNode ) ? true : false;
		}

		/// <summary>
		/// The currently selected DtlObject, which can be a Keynote or a KeynoteGroup or null.
		/// </summary>
		public DtlObject GetSelectedObject()
		{
			if( SelectedNode is KeynoteTreeNode )
				return ((KeynoteTreeNode)SelectedNode).Keynote;

			if( SelectedNode is KeynoteGroupTreeNode )
				return ((KeynoteGroupTreeNode)SelectedNode).KeynoteGroup;

			return null;
		}
		
		/// <exception cref="ArgumentNullException">Thrown when null params.</exception>
		public Keynote GetKeynote( TreeNode node )
		{
			// Only a null node throws. Any node that is not a keynote yields null.
			if( node == null )
				throw new ArgumentNullException();

			KeynoteTreeNode keynoteNode = node as KeynoteTreeNode;
			
			return ( keynoteNode != null ) ? keynoteNode.Keynote : null;			
		}

		/// <exception cref="ArgumentNullException">Thrown when null params.</exception>
		public KeynoteGroup GetKeynoteParentGroup( TreeNode node )
		{
			if( node == null )
				throw new ArgumentNullException();

			TreeNode parent = node.Parent;
			KeynoteGroupTreeNode keynoteParent = parent as KeynoteGroupTreeNode;

			// Null for top-level nodes and for nodes whose parent is not a keynote group.
			return ( keynoteParent != null ) ? keynoteParent.KeynoteGroup : null;
		}

		/// <exception cref="ArgumentNullException">Thrown when null params.</exception>
		public KeynoteGroup GetKeynoteGroup( TreeNode node )
		{
			if( node == null )
				throw new ArgumentNullException();

			KeynoteGroupTreeNode keynoteNode = node as KeynoteGroupTreeNode;
			
			return ( keynoteNode != null ) ? keynoteNode.KeynoteGroup : null;			
		}

		/// <exception cref="ArgumentNullException">Thrown when null params.</exception>
		/// <exception cref="ArgumentException">Thrown when bad parameter</exception>
		public bool UpdateTreeNode( TreeNode node, KeynoteGroup keynoteGroup)
		{
			if( node == null || keynoteGroup == null )
				throw new ArgumentNullException();

			KeynoteGroupTreeNode keynoteNode = node as KeynoteGroupTreeNode;
			if( keynoteNode == null )
				throw new ArgumentException( "Invalid parameter: \"node\"" );

			// The data graph node is changed first, because Update rebuilds the displayed text
			// from it.
			keynoteNode.DataGraphGroupNode.KeynoteGroup = keynoteGroup;
			keynoteNode.Update();
			return true;
		}

		/// <exception cref="ArgumentNullException">Thrown when null params.</exception>
		/// <exception cref="ArgumentException">Thrown when bad parameter</exception>
		public bool UpdateTreeNode( TreeNode node, Keynote keynote )
		{
			if( node == null || keynote == null )
				throw new ArgumentNullException();

			KeynoteTreeNode keynoteNode = node as KeynoteTreeNode;
			if( keynoteNode == null )
				throw new ArgumentException( "Invalid parameter: \"node\"" );

			keynoteNode.DataGraphKeynoteNode.Keynote = keynote ;
			keynoteNode.Update();
			return true;		
		}

		/// <exception cref="ArgumentNullException">Thrown when null params.</exception>
		public bool ModifyCurrentKeynoteGroup( KeynoteGroup group )
		{
			if( group == null )
				throw new ArgumentNullException();

			TreeNode node = this.SelectedNode;
			KeynoteGroupTreeNode caddNode = node as KeynoteGroupTreeNode;
			if( null == caddNode )
				return false;

			KeynoteGroup orignlGroup = GetKeynoteGroup( node );
			// The node is given a clone, not the caller's instance.
			KeynoteGroup srcGroup = group.Clone() as KeynoteGroup;
			
			UpdateTreeNode( node, srcGroup );

			// True only when the selected group node already held a group before the update.
			return ( orignlGroup != null );
		}

		/// <exception cref="ArgumentNullException">Thrown when null params.</exception>
		public bool ModifyCurrentKeynote( Keynote sourceKeynote )
		{
			if( sourceKeynote == null )
				throw new ArgumentNullException();

			TreeNode node = this.SelectedNode;
			KeynoteTreeNode caddNode = node as KeynoteTreeNode;
			if( null == caddNode )
				return false;

			Keynote srcKeynote = sourceKeynote.Clone() as Keynote;

			UpdateTreeNode( node, srcKeynote );

			// sourceKeynote was rejected above when null, so this returns true whenever a keynote
			// node is selected.
			return ( sourceKeynote != null );
		}


		/// <exception cref="ArgumentNullException">Thrown when null params.</exception>
		public DataGraphGroupNode ResetData(DataTreeInputDataCache inputDataCache)
		{
			UtilityClass.GuardAgainstNullArguments(  "inputDataCache", inputDataCache );

			DataGraphGroupNode newRoot = null;
			// Any failure while building the graph returns null instead of throwing. A throw
			// leaves dataGraph holding the previous graph, so callers must check the returned
			// root.
			try
			{
				this.dataGraph = KeynoteDataGraph.CreateKeynoteDataGraph( inputDataCache );
				if (this.dataGraph != null)
					newRoot = dataGraph.RootNode;
			}
			catch (System.Exception)
			{
				newRoot = null;
			}

			return newRoot;
		}

		#region DynamicMethods

		protected override DtlLeafTreeNode CreateLeafNode( DataGraphLeafNode dataGraphLeafNode )
		{
			KeynoteDataGraphKeynoteNode dgKeynoteNode = dataGraphLeafNode as KeynoteDataGraphKeynoteNode;
			KeynoteTreeNode keynoteNode = new KeynoteTreeNode( dgKeynoteNode );
			// Keynotes use image 1 and groups image 0, with the same image when selected.
			keynoteNode.ImageIndex = keynoteNode.SelectedImageIndex = 1;
			return keynoteNode;
		}

		protected override DtlGroupTreeNode CreateGroupNode( DataGraphGroupNode dataGraphGroupNode )
		{
			KeynoteDataGraphGroupNode dgKeynoteGroupNode = dataGraphGroupNode as KeynoteDataGraphGroupNode;
			KeynoteGroupTreeNode keynoteNode = new KeynoteGroupTreeNode( dgKeynoteGroupNode );
			keynoteNode.ImageIndex = keynoteNode.SelectedImageIndex = 0;
			return keynoteNode;
		}

		
		/// <summary>
		/// Revert back to stub keynote data that has been removed from the tree.
		/// </summary>
		/// <remarks>
		/// This simple implementation removes treenode keynotes that have the same
		/// name as their parent group - a stub keynote.
		/// 
		/// Though not expected given the current code, it does remove nodes from
		/// the Collection it is iterators over, but which are derived from the DataGraph.  
		/// So, potential issues if something other than the DataGraph creates tree nodes...
		/// </remarks>
		protected override void PostRemoveDeadBranches( DtlGroupTreeNode parentNode )
		{
			// A null parentNode means the top-level collection; each group found below is searched
			// recursively with itself as parent.
			TreeNodeCollection nodes = parentNode == null ? this.Nodes : parentNode.Nodes;

			KeynoteGroupTreeNode groupNode = null;
			KeynoteTreeNode keynoteNode = null;
			
			for ( int nIndex = 0; nIndex < nodes.Count; nIndex++  )
			{                
				TreeNode tn = nodes[nIndex];
				groupNode = tn as KeynoteGroupTreeNode;

				if( null != groupNode )
				{
					this.PostRemoveDeadBranches(groupNode);
					continue;
				}
                
				// Top-level keynotes have no parent group to compare against, so they are never
				// treated as stubs.
				if( null == parentNode )
					continue;
                 

				keynoteNode = tn as KeynoteTreeNode;

				// Groups are recursed into before the check below, so only leaves reach this
				// point.
				KeynoteGroup  parentGroup = parentNode.GroupObject   as KeynoteGroup;
				Keynote       keynote     = keynoteNode.Keynote;
                    
				// Ordinal and case-sensitive: a keynote keyed "A1" is hidden under a group named
				// "A1", but not under one named "a1".
				if ( string.Compare(keynote.Key,parentGroup.Name, StringComparison.Ordinal) == 0 )  // Match? It's a dummy keynote
				{               
					nodes.Remove( keynoteNode );
					// The next node has moved into this index.
					nIndex--;
				}
			}
		}

		#endregion

		#region HandleTreeCtrlEvents

		/// <summary>
		/// Onkeypress, allow toggling the toolbar into editor mode.
		/// </summary>
		protected override bool ProcessDialogKey( Keys keyData )
		{
			// Outside editor mode, or when read-only, Delete and Insert get the default handling.
			if(!editorMode || ReadOnly )
				return base.ProcessDialogKey( keyData );

			if( keyData == Keys.Delete )
			{
				RaiseDeleteEvent();
				// Returning true marks the key as handled, so the base class does not also process
				// it.
				return true;
			}

			if( keyData == Keys.Insert )
			{
				// Insert adds a sibling keynote when a keynote is selected. On a group, the root
				// or no selection it adds a group.
				if( SelectedNode is KeynoteTreeNode )
					RaiseNewLeafEvent();
				else
					RaiseNewGroupEvent();
				return true;
			}

			return base.ProcessDialogKey( keyData );
		}

		#endregion

	}


	class KeynoteTreeNode : DtlLeafTreeNode
	{
		private KeynoteDataGraphKeynoteNode dataGraphKeynoteNode;

		public override int ID
		{
			// A node without a data graph node reports ID 0.
			get { return ( dataGraphKeynoteNode != null ? dataGraphKeynoteNode.TaggedObjectID : 0 ); }
		}

		public override LeafObject LeafObject
		{
			get { return ( dataGraphKeynoteNode != null ? dataGraphKeynoteNode.Keynote : null ); }
		}

		public override DataGraphNode DataGraphNode
		{
			get { return this.dataGraphKeynoteNode; }
		}

		public KeynoteTreeNode( KeynoteDataGraphKeynoteNode keynoteDataGraphKeynoteNode )
		{
			this.dataGraphKeynoteNode = keynoteDataGraphKeynoteNode;
			Update();
		}

		public override void Update()
		{
			// Cleared first so that a node without a keynote shows empty text.
			this.Text = string.Empty;

			Keynote keynote = null;
			if ( this.dataGraphKeynoteNode != null )
				keynote = this.dataGraphKeynoteNode.Keynote;

			if ( keynote != null )
				this.Text = string.Format( "{0} - {1}", keynote.Key, keynote.Note );

			// The tooltip always matches the displayed text.
			ToolTipString = this.Text;
		}

		public Keynote Keynote
		{
			// Unlike LeafObject, this requires a data graph node to be set.
			get { return this.dataGraphKeynoteNode.Keynote; }
		}

		public KeynoteDataGraphKeynoteNode DataGraphKeynoteNode
		{
			get { return this.dataGraphKeynoteNode; }
			set { this.dataGraphKeynoteNode = value; }
		}
	}
}
