using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;

using Autodesk.ADT.AecDtlDbLib;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Data.SchemaUpgrade;

namespace Autodesk.ADT.AecDtlDbUI.Components {
		/// <summary> This delegate defines the calling interface for routines that handle component property changes from the side pane editor. </summary>
		/// <param name="component">New  or modified Component.</param>
		internal delegate void ComponentPropertiesChangedEventHandler(Autodesk.ADT.AecDtlDbLib.Components.Component component);
		/// <summary> Event handler for row selected events. </summary>
		/// <param name="componentID">The component ID.</param>
		/// <param name="rowID">The row ID.</param>
		internal delegate void DataGridRowSelectedEventHandler(int componentID, int rowID);
		/// <summary> Event handler for Insert Row events.</summary>
		/// <param name="rowID">The new row ID.</param>
		internal delegate void InsertRowEventHandler(int rowID);
		/// <summary> Routines that must be implemented to store images. </summary>
		public interface IDetailObjectImagePath
		{
			/// <summary> Recover the db image path. </summary>
			/// <param name="db">A reference to the current component database.</param>
			/// <returns>The path string to the image.</returns>
			string GetDbImagePath(Autodesk.ADT.AecDtlDbLib.Components.DBAccess.ComponentDbManager db);
			/// <summary> Recover the component image path. </summary>
			/// <param name="db">A reference to the current component database manager.</param>
			/// <param name="tableID">ID of the current table.</param>
			/// <returns>The path string to the image.</returns>
			string GetComponentImagePath(ComponentDbManager db, int tableID);
			/// <summary> Recover the component image path. </summary>
			/// <param name="db">A reference to the current component database manager.</param>
			/// <param name="component">Current component.</param>
			/// <returns>The path string to the image.</returns>
			string GetComponentImagePath(ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.Component component);
			/// <summary> Recover the image path. </summary>
			/// <param name="db">A reference to the current component database manager.</param>
			/// <param name="tableID">ID of the current table.</param>
			/// <param name="rowID">ID of the current row.</param>
			/// <param name="thumbnailImageWidth">Width of the thumbnail image.</param>
			/// <param name="thumbnailImageHeight">Height of the thumbnail image.</param>
			/// <param name="thumbnail">Is that a thumbnail image?.</param>
			/// <returns>The path string to the image.</returns>
			string GetImagePath(ComponentDbManager db, int tableID, int rowID, int thumbnailImageWidth, int thumbnailImageHeight, ref bool thumbnail);
			/// <summary> Recover the current component group image path. </summary>
			/// <param name="db">A reference to the current component database manager.</param>
			/// <param name="groupID">ID of the current group.</param>
			/// <returns>The path string to the image.</returns>
			string GetGroupImagePath(ComponentDbManager db, int groupID);
			/// <summary> Recover the current component group image path. </summary>
			/// <param name="db">A reference to the current component database manager.</param>
			/// <param name="group">Current group.</param>
			/// <returns>The path string to the image.</returns>
			string GetGroupImagePath(ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group);
			/// <summary> Recover the current component group image directory path. </summary>
			/// <param name="db">A reference to the current component database manager.</param>
			/// <param name="groupID">ID of the current group.</param>
			/// <returns>The path string to the image.</returns>
			string GetGroupImagesPath(ComponentDbManager db, int groupID);
			/// <summary> Recover the current component group image directory path. </summary>
			/// <param name="db">A reference to the current component database manager.</param>
			/// <param name="group">Current group.</param>
			/// <returns>The path string to the image.</returns>
			string GetGroupImagesPath(ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group);
			/// <summary> Recover the current group or ancestor group image directory path. </summary>
			/// <param name="db">A reference to the current component database manager.</param>
			/// <param name="group">Current group.</param>
			/// <returns>The path string to the image.</returns>
			string GetGroupOrAncestorImagePath(ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group);
			/// <summary> Allows to reach a given image in the current database. </summary>
			/// <param name="db">A reference to the current component database.</param>
			/// <param name="compID">ID of the component table.</param>
			/// <param name="rowID">Row ID for the desired image.</param>
			/// <param name="thumbnailImageWidth">Width of the thumbnail image.</param>
			/// <param name="thumbnailImageHeight">Height of the thumbnail image.</param>
			/// <param name="bThumbnail">Is that a thumbnail image?.</param>
			/// <returns>Path string to the desired image.</returns>
			string FindImage(ComponentDbManager db,int compID, int rowID, int thumbnailImageWidth, int thumbnailImageHeight, ref bool bThumbnail);
			/// <summary> Allows to reach a given image in the current database. </summary>
			/// <param name="db">A reference to the current component database manager.</param>
			/// <param name="component">Component data structure.</param>
			/// <returns>Path string to the desired image.</returns>
			string FindImage(ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.Component component);
			/// <summary> Allows to reach a given image in the current database. </summary>
			/// <param name="db">A reference to the current component database manager.</param>
			/// <param name="group">Component group data structure.</param>
			/// <returns>Path string to the desired image.</returns>
			string FindImage(ComponentDbManager db, Autodesk.ADT.AecDtlDbLib.Components.ComponentGroup group);
		}
}
namespace Autodesk.ADT.AecDtlDbUI.Components.Controls {
    /// <summary> Handles editing of components inside the DataGrid. </summary>
	public interface IDetailDataGridDragDrop {
        /// <summary> Set the database full path name so the drag and drop function can operator over a given tool. </summary>
        /// <param name="databasePath">Database full path name to operator over.</param>
        void SetDatabase(string databasePath);
        /// <summary>
        /// Will be called on process to create a full path for the image to be added
        /// </summary>
        /// <param name="fileName">File name that the image will be saved as in the new database. Not
        /// the path... just the filename.</param>
        /// <param name="db">A reference to the current component database manager.</param>
        /// <param name="tableId">Table identifier.</param>
        /// <param name="sizeRowId">Identifier of the size row.</param>
        void DoPreDragDrop(ref string fileName, ComponentDbManager db, int tableId, int sizeRowId);
        /// <summary> Will be called after the image is saved. </summary>
        /// <param name="control">Detail control.</param>
        /// <param name="fileName">File name of the new file added.</param>
        void DoPostDragDrop(Control control, string fileName);
	}
    /// <summary>Interface exposed to be call by the DetailDataGridControl when a keynote has
    /// been dopped into the grid. The implementation of this interface shoul handle the
    /// selection of the right keynote reference and return a valid string.</summary>
    interface IDetailDataGridKeynoteSelector {
        /// <summary>Detail data grid control. Reference to the current detail data grid control.</summary>
        DetailDataGridControl DataGridControl {set;}
        /// <summary>Grid cell context menu. Context menu for the data grid control.</summary>
        ContextMenuStrip GridCellContextMenu {get;}
        /// <summary>Return the proper 'reference (designation)' string for the given key.</summary>
        /// <param name="key">Keynote symbol (number).</param>
        /// <param name="selectedDb">Full name of the detail database that contains the Key
        /// ('@'stands as current DB, '#' for others)</param>
        /// <param name="dbnames">Full name of the detail database collection.</param>
        /// <returns>Valid string to be included on grid</returns>
        string SelectKeynote(string key, string selectedDb, StringCollection dbnames);
    }
    /// <summary> Event handler for new image selected events. </summary>
    /// <param name="imageFilePath">Full path name to the image file.</param>
    internal delegate void NewImageSelectedEventHandler(String imageFilePath);
}
namespace Autodesk.ADT.AecDtlDbUI.Controls
{
    using Autodesk.ADT.AecDtlDbLib.Components;

    /// <summary> This delegate defines the calling interface for the events.</summary>
	/// <param name="treeNode">Activated node.</param>
	internal delegate void DtlTreeCtrlEventHandler(TreeNode treeNode);
	/// <summary> This delegate defines the calling interface for the events that need an edit
	/// box to change the node label.</summary>
	/// <param name="treeNode">Node being edited.</param>
	internal delegate void DtlTreeCtrlEditNodeEventHandler(TreeNode treeNode);
	/// <summary> This delegate defines the calling interface for the multiple selection event.</summary>
	internal delegate void DtlTreeCtrlMultiSelectEventHandler();
	/// <summary> This delegate defines the calling interface for node move. </summary>
	/// <param name="sourceNode">Initial position of the moving node.</param>
	/// <param name="targetGroupNode">Target node for the moving node.</param>
	internal delegate void DtlTreeCtrlMoveNodeEventHandler(TreeNode sourceNode,TreeNode targetGroupNode);
	/// <summary> Will be called when the user changes the search filter using the Filter control </summary>
	/// <param name="newFilterString">String containing the new filter string.</param>
    internal delegate void FilterChanged(String newFilterString);
}
namespace Autodesk.ADT.AecDtlDbUI.Controls {
    /// <summary> Interface exposed to facilitate communication with the context menu container form. </summary>
    internal interface IDtlTreeContextMenuContainer {
         #region Context menu interface
        /// <summary> Context menu for root nodes. </summary>
        ContextMenuStrip RootNodeContextMenu {get;}
        /// <summary> Context menu for group nodes. </summary>
        ContextMenuStrip GroupNodeContextMenu {get;}
        /// <summary> Context menu for the group drop. </summary>
        ContextMenuStrip GroupDropContextMenu {get;}
        /// <summary> Context menu for the leaf drop. </summary>
        ContextMenuStrip LeafDropContextMenu {get;}
        /// <summary> Context menu for the leaf node. </summary>
        ContextMenuStrip LeafNodeContextMenu {get;}
        /// <summary> Context menu for multiple nodes selected. </summary>
        ContextMenuStrip MultipleNodesContextMenu{get;}
        /// <summary> Context menu item for paste group in root node context menu. </summary>
        ToolStripMenuItem PasteOnRootNodeMenuItem {get;}
        /// <summary> Context menu item for paste group in group node context menu. </summary>
        ToolStripMenuItem PasteOnGroupNodeMenuItem {get;}
        #endregion
    }

}
namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard {
		using System.ComponentModel;

		/// <summary> Consumers of the dialogs will need to implement this interface so that the UI
		/// can notify them when the block library location has changed. </summary>
		public interface IBlockLibLocation { 
			/// <summary> Path to the BlkLib root directory. </summary>
			string BlockLibLocation { get; set;} 
		}
}
namespace Autodesk.ADT.AecDtlDbUI.Components.Forms {
		using Autodesk.ADT.AecDtlDbLib.Components;

		/// <summary> This delegate defines the calling interface for validating component group
		/// node properties. </summary>
		/// <param name="inputComponentGroup">Input component group data.</param>
		/// <param name="outputComponentGroup">Output component group data.</param>
		/// <param name="parentWindow">Parent window.</param>
		/// <returns>True is input data is valid.</returns>
		public delegate bool ComponentGroupDataValidator(ComponentGroup inputComponentGroup, ComponentGroup outputComponentGroup, System.Windows.Forms.IWin32Window parentWindow);
	/// <summary> Interface to present the UI that creates and edits components. </summary>
	public interface IComponentWizard {
		/// <summary> Displays the UI to create a new component and returns a component (if succesull).</summary>
		/// <param name="fingerprint">DWG fingerprint object.</param>
		/// <param name="manager">Reference to the XMLManager instance.</param>
		/// <param name="component">Created component.</param>
		/// <returns>True is a component is returned.</returns>
		bool RunAddComponentWizard(Autodesk.ADT.AecDtlDbLib.Data.DtlFingerprint fingerprint, Autodesk.ADT.AecDtlDbUI.ComponentWizard.XMLManager manager, ref Autodesk.ADT.AecDtlDbLib.Components.Component component);
		/// <summary> Displays the UI to create a new Edit an existing component and returns a 
		/// the update component (if succesull). </summary>
		/// <param name="fingerprint">DWG fingerprint object.</param>
		/// <param name="manager">Reference to the XMLManager instance.</param>
		/// <param name="component">Created component.</param>
		/// <returns>True is a component is returned.</returns>
		bool RunEditComponentWizard(Autodesk.ADT.AecDtlDbLib.Data.DtlFingerprint fingerprint, Autodesk.ADT.AecDtlDbUI.ComponentWizard.XMLManager manager, ref Autodesk.ADT.AecDtlDbLib.Components.Component component);
	}
}
namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Controls {
    using Autodesk.ADT.AecDtlDbLib.Keynotes;

    /// <summary> This delegate defines the calling interface for routines that handle keynote component drops. </summary>
	/// <param name="keynote">KeynoteTreeNode being droped.</param>
	/// <param name="targetGroup">KeynoteGroupTreeNode where the component will be copied.</param>
    internal delegate void KeynoteTreeNodeDropEventHandler(KeynoteTreeNode keynote, KeynoteGroupTreeNode targetGroup);
}
namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Forms {
    using Autodesk.ADT.AecDtlDbLib.Keynotes;
    using Autodesk.ADT.AecDtlDbLib.Keynotes.Sorting;

    /// <summary> This delegate defines the calling interface for validating keysort mask
    /// data retrieved by the detail system. </summary>
    /// <param name="inputTemplates">Input keysort templates.</param>
    /// <param name="outputTemplates">Output keysort templates.</param>
    /// <param name="erorMessageKey">Erorr message resource key.</param>
    /// <returns>True is input data is valid.</returns>
    public delegate bool KeySortMaskDataValidator(KeysortTemplateStringCollection inputTemplates, KeysortTemplateStringCollection outputTemplates, ref string erorMessageKey);
    /// <summary> This delegate defines the calling interface for validating keynote
    /// data retrieved by the keynote builder dialog. </summary>
    /// <param name="inputKeynote">Keynote data editable object.</param>
    /// <param name="outputKeynote">Output editable keynote.</param>
    /// <param name="parentWindow">Parent window.</param>
    /// <returns>True is input data is valid.</returns>
    public delegate bool KeynoteDataValidator(Keynote inputKeynote, Keynote outputKeynote, System.Windows.Forms.IWin32Window parentWindow);
    /// <summary> This delegate defines the calling interface for validating
    /// KeynoteGroup data retrieved by the detail system. </summary>
    /// <param name="inputKeynoteGroup">Input keynote group data.</param>
    /// <param name="outputKeynoteGroup">Output keynote group data.</param>
    /// <param name="parentWindow">Parent window.</param>
    /// <returns>True is input data is valid.</returns>
    public delegate bool KeynoteGroupDataValidator(KeynoteGroup inputKeynoteGroup, KeynoteGroup outputKeynoteGroup, System.Windows.Forms.IWin32Window parentWindow);
}
namespace Autodesk.ADT.AecDtlDbUI {
    /// <summary>Delegate that will be called when
    /// changes to current leaf object are made.</summary>
    internal delegate void CurrentLeafObjectDataChanged();

    /// <summary>Delegate that will be called when changes to
    /// current leaf group object are made.</summary>
    internal delegate void CurrentGroupObjectDataChanged();

    /// <summary>Called when the user selects a different leaf object.</summary>
    /// <param name="leafObjectID">The leaf object ID.</param>
    internal delegate void LeafObjectSelectedEventHandler(int leafObjectID);

    /// <summary>Called before the leaf object selection changes, so the change can be canceled.</summary>
    /// <param name="e">Arguments that allow canceling the selection change.</param>
    internal delegate void LeafObjectSelectionChangingEventHandler(System.ComponentModel.CancelEventArgs e);

    /// <summary>Called when a new group is selected by the user.</summary>
    /// <param name="groupID">The group ID.</param>
    internal delegate void GroupObjectSelectedEventHandler(int groupID);

    /// <summary> This is an interace for classes implementing delayed load
    /// of data for area controls located in the detail side pane.
    /// This interface is used to walk over all side pane areas and call
    /// the requested methods on each of them. </summary>
    public interface IFormPersistedData
    {
        /// <summary> This function is called by the detail side pane editor to retrieve
        /// the area control data.</summary>
        /// <returns>A SortedList to be parsed in the side pane editor.</returns>
        System.Collections.SortedList GetData();

        /// <summary> This function will fill the area control data.</summary>
        /// <returns>True for succesfull operation.</returns>
        /// <param name="data">A SortedList to be parsed in the 
        /// implementation class.</param>
        bool SetData(System.Collections.SortedList data);
    }
    /// <summary> Gets called when the current database changes.</summary>
    /// <param name="newDataBase">New data base path name.</param>
    internal delegate void DataBaseChangedEventHandler(string newDataBase);
    
    /// <summary> Will be called when a database status is changed </summary>
    /// <param name="figerprint">DtlDbFingerprint instance that holds the fingerprint in this instance.</param> 
    internal delegate void FingerprintDataChangedEventHandler(Autodesk.ADT.AecDtlDbLib.Data.DtlDbFingerprint figerprint);
}
