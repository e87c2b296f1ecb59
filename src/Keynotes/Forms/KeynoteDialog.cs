/*
 * Shows the keynote groups and keynotes of one keynote database as a tree. The dialog works either
 * as a picker or as an editor. OnLoad fills the database combo box, then ResetData loads the
 * database into the tree, then ResetTree applies the filter and restores a selection. The mode
 * button switches the tree between picking and editing, reloading the data while keeping expansion
 * and selection. Unsaved tree edits are offered for saving when leaving editor mode, switching
 * database or closing. After the dialog closes, callers read the outcome through
 * GetSelectedObject, GetSelectedKeyOrName, GetSelectedKeynotes and GetLastUsedDb.
 */
using Autodesk.ADT.AecDtlDbLib;
using Autodesk.ADT.AecDtlDbLib.Data;
using Autodesk.ADT.AecDtlDbLib.DBAccess;
using Autodesk.ADT.AecDtlDbLib.Keynotes;
using Autodesk.ADT.AecDtlDbLib.Keynotes.DBAccess;
using Autodesk.ADT.AecDtlDbUI.Controls;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Controls;
using Autodesk.Windows.Forms;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Forms
{
	internal class KeynoteDialog : DtlKeynoteDialogBase
	{

		/// <summary>
		/// Created in OnLoad after the first ResetData, so until then ResetData skips handing it
		/// the fingerprint.
		/// </summary>
		private KeynoteEditEventSink editEventSink;

		/// <summary>
		/// Set only by the four-argument constructor; feeds IsGroupPickable.
		/// </summary>
		private bool canSelectGroup;

		/// <summary>
		/// In picker mode, decides whether the tree allows several selected nodes and whether OK
		/// stays enabled while more than one is selected.
		/// </summary>
		private bool allowMultiSelectionWhenRunnigAsSelector;

		/// <summary>
		/// Databases offered in the combo box; passed unchanged to comboBoxCurrentDatabase.Init.
		/// </summary>
		private StringCollection databaseList;

		/// <summary>
		/// Reloaded by every ResetData; its DisplayName becomes the root node's text in ResetTree.
		/// </summary>
		private DtlDbFingerprint fingerprint;

		/// <summary>
		/// Key or group name to preselect on load; ResetTree tries it first as a keynote key, then
		/// as a group name.
		/// </summary>
		private readonly string keyToSelect;

		private IContainer components;

		private DtlButton buttonSave;

		private KeynoteTreeControl treeViewKeynoteTree;

		private ToggleButton buttonDialogMode;

		private DtlButton buttonEdit;

		private DtlButton buttonNewKeynote;

		private DtlButton buttonDelete;

		private DtlButton buttonNewGroup;

		private DtlButton buttonHelp;

		private DtlButton buttonCancel;

		private DtlButton buttonOK;

		private GroupBox groupBox1;

		private FilterTextBox textBoxFilter;

		private ToggleButton buttonFilter;

		private DBSelectionComboBox comboBoxCurrentDatabase;

		private Label labelKeynoteDatabase;

		private ImageList treeNodeIcons;

		private ImageList buttonImages;

		/// <summary>
		/// Current database; replaced when the combo box reports a different one.
		/// </summary>
		private string databaseName = string.Empty;

		/// <summary>
		/// Refreshed on each ResetData that connects; stays empty if no connection ever succeeds.
		/// </summary>
		private string databaseGuid = string.Empty;

		/// <summary>
		/// The other constructors chain here, so controls exist and events are wired before their
		/// fields are set.
		/// </summary>
		public KeynoteDialog()
		{
			InitializeComponent();
			InitializeFormEvents();
		}

		/// <summary>
		/// Picker limited to one selection; groups may be returned as themselves when
		/// _canSelectGroup is true.
		/// </summary>
		public KeynoteDialog(string dbName, string key, StringCollection dbs, bool _canSelectGroup)
			: this()
		{
			databaseName = dbName;
			databaseList = dbs;
			allowMultiSelectionWhenRunnigAsSelector = false;
			canSelectGroup = _canSelectGroup;
			keyToSelect = key;
		}

		/// <summary>
		/// Picker that allows multiple selection; groups are never pickable as themselves.
		/// </summary>
		public KeynoteDialog(string dbName, string key, StringCollection dbs)
			: this()
		{
			databaseName = dbName;
			databaseList = dbs;
			allowMultiSelectionWhenRunnigAsSelector = true;
			canSelectGroup = false;
			keyToSelect = key;
		}

		protected override bool InitializeFormEvents()
		{
			buttonFilter.Click += FilterButton_Click;
			// buttonOK closes the dialog through the DialogResult set in InitializeComponent.
			buttonOK.Click += OkButton_Click;
			buttonHelp.Click += HelpButton_Click;
			buttonNewGroup.Click += buttonNewGroup_Click;
			buttonEdit.Click += buttonEdit_Click;
			buttonNewKeynote.Click += buttonNewKeynote_Click;
			buttonDelete.Click += buttonDelete_Click;
			buttonDialogMode.Click += DialogModeButton_Click;
			treeViewKeynoteTree.DoubleClick += TreeViewNodeDblClick;
			buttonSave.Click += SaveButton_Click;
			comboBoxCurrentDatabase.dataBaseChanged += OnDataBaseChanged;
			treeViewKeynoteTree.SelectedNodeChanged += SelectedNodeChanged;
			textBoxFilter.filterChanged += SetNewFilter;
			return base.InitializeFormEvents();
		}

		/// <summary>
		/// A selected group is picked as itself only where groups are selectable, and never the
		/// root, which stands for the database.
		/// </summary>
		private bool IsGroupPickable => canSelectGroup && !treeViewKeynoteTree.IsRootNode(treeViewKeynoteTree.SelectedNode);

		/// <summary>
		/// A group counts as a keynote when the utility maps it to one. Otherwise it is returned
		/// only if it is pickable, else null.
		/// </summary>
		public DtlObject GetSelectedObject()
		{
			DtlObject o = treeViewKeynoteTree.GetSelectedObject();
			if (o == null)
			{
				return null;
			}
			if (o is Keynote)
			{
				return (Keynote)o;
			}
			if (o is KeynoteGroup)
			{
				KeynoteGroup keynoteGroup = (KeynoteGroup)o;
				// When this finds a keynote, the keynote is returned in place of the group, so
				// callers get a Keynote even though a group node is selected.
				Keynote keynote = KeynoteEditorUtil.CheckIfGroupMayBeTreatedAsKeynote(databaseName, keynoteGroup);
				if (keynote != null)
				{
					return keynote;
				}
				if (IsGroupPickable)
				{
					return keynoteGroup;
				}
			}
			return null;
		}

		/// <summary>
		/// Applies the same rules as GetSelectedObject, but returns text. A keynote's key comes
		/// back trimmed, and a group comes back as its Name even when the group maps to a keynote.
		/// </summary>
		public string GetSelectedKeyOrName()
		{
			DtlObject o = treeViewKeynoteTree.GetSelectedObject();
			if (o == null)
			{
				return null;
			}
			if (o is Keynote)
			{
				return ((Keynote)o).Key.Trim();
			}
			if (o is KeynoteGroup)
			{
				KeynoteGroup keynoteGroup = (KeynoteGroup)o;
				if (KeynoteEditorUtil.CheckIfGroupMayBeTreatedAsKeynote(databaseName, keynoteGroup) != null || IsGroupPickable)
				{
					return keynoteGroup.Name;
				}
			}
			return null;
		}

		public ArrayList GetSelectedKeynotes()
		{
			// Returns whatever leaf nodes the tree control reports for the current selection;
			// group nodes are not resolved here.
			return treeViewKeynoteTree.GetSelectedLeafNodes();
		}

		/// <summary>
		/// Reflects the database last chosen in the combo box, not necessarily the one passed to
		/// the constructor.
		/// </summary>
		public string GetLastUsedDb(bool getGuid)
		{
			if (getGuid)
			{
				return databaseGuid;
			}
			return databaseName;
		}

		/// <summary>
		/// EditorMode here is the mode button's state. In picker mode every editing button is off,
		/// and a read-only database also disables the mode button, so it can never enter editor
		/// mode. In editor mode a multi-selection disables OK, add and edit but leaves Save and
		/// Delete as they were. A single root selection cannot take a new keynote or be deleted.
		/// </summary>
		private void EnableButtons(bool multiSelect)
		{
			bool flag = DataBaseAccessManagerBase.IsDbReadOnly(databaseName);
			if (!EditorMode)
			{
				if (multiSelect)
				{
					buttonOK.Enabled = allowMultiSelectionWhenRunnigAsSelector;
				}
				else
				{
					// For example, a selected group that maps to no keynote enables OK only when
					// IsGroupPickable holds.
					buttonOK.Enabled = GetSelectedObject() != null;
				}
				buttonDialogMode.Enabled = !flag;
				buttonNewGroup.Enabled = buttonNewKeynote.Enabled = buttonEdit.Enabled = buttonSave.Enabled = buttonDelete.Enabled = false;
				return;
			}
			if (multiSelect)
			{
				buttonOK.Enabled = false;
				buttonDialogMode.Enabled = true;
				buttonNewGroup.Enabled = buttonNewKeynote.Enabled = buttonEdit.Enabled = false;
				return;
			}
			TreeNode selectedNode = treeViewKeynoteTree.SelectedNode;
			bool isRoot = selectedNode != null && treeViewKeynoteTree.IsRootNode(selectedNode);
			buttonDialogMode.Enabled = true;
			buttonNewGroup.Enabled = buttonEdit.Enabled = buttonSave.Enabled = true;
			buttonNewKeynote.Enabled = buttonDelete.Enabled = !isRoot;
			buttonOK.Enabled = GetSelectedObject() != null;
		}

		/// <summary>
		/// Puts the filter controls into the same state ToggleFilter leaves when switched on, with
		/// the text box locked while the filter applies.
		/// </summary>
		private void SetNewFilter(string filterString)
		{
			buttonFilter.ToggleOn = true;
			textBoxFilter.Enabled = false;
			ResetTree(string.Empty, filterString.ToUpper());
		}

		/// <summary>
		/// With an empty objectKey, the object behind the current selection is handed to the tree
		/// to reselect after the rebuild. Otherwise the key is looked up in the database.
		/// </summary>
		private void ResetTree(string objectKey, string filterString)
		{
			if (treeViewKeynoteTree.EditorMode)
			{
				treeViewKeynoteTree.AllowMultipleSelection = true;
			}
			else
			{
				treeViewKeynoteTree.AllowMultipleSelection = allowMultiSelectionWhenRunnigAsSelector;
			}
			StringCollection filterList = DtlDbUiUtilityClass.ParseFilterString(filterString);
			DtlObject dtlObject = null;
			if (objectKey == null || objectKey.Length == 0)
			{
				DtlTreeNodeBase dtlTreeNodeBase = treeViewKeynoteTree.SelectedNode as DtlTreeNodeBase;
				dtlObject = ((dtlTreeNodeBase == null) ? null : dtlTreeNodeBase.DataGraphNode.TaggedObject);
			}
			// If the tree cannot rebuild, the root text and the fallback selection are skipped as
			// well.
			if (!treeViewKeynoteTree.ResetTree(filterList, dtlObject))
			{
				return;
			}
			// Stays true unless a requested key matches neither a keynote nor a group.
			bool flag = true;
			if (objectKey != null && objectKey.Length > 0)
			{
				KeynoteDbManager keynoteDbManager = new KeynoteDbManager(databaseName);
				if (keynoteDbManager.EstablishConnection() == null)
				{
					// A failed connection returns before the root text is set or a fallback node
					// is selected.
					return;
				}
				Keynote keynote = keynoteDbManager.GetKeynote(objectKey);
				// A group's stub keynote has no node of its own, so its key selects the group.
				flag = keynote != null && treeViewKeynoteTree.SetCurrentLeafNode(keynote.Id, null);
				if (!flag)
				{
					KeynoteGroup keynoteGroup = keynoteDbManager.GetKeynoteGroup(objectKey);
					flag = keynoteGroup != null;
					if (flag)
					{
						treeViewKeynoteTree.SetCurrentGroupNode(keynoteGroup.Id, null);
					}
				}
				keynoteDbManager.Disconnect();
			}
			if (treeViewKeynoteTree.Nodes.Count > 0)
			{
				if (fingerprint != null)
				{
					treeViewKeynoteTree.SetRootNodeText(fingerprint.DisplayName);
				}
				// For example, a stale key that finds nothing leaves flag false, and the first
				// top-level node is selected instead.
				if (!flag)
				{
					treeViewKeynoteTree.SelectedNode = treeViewKeynoteTree.Nodes[0];
				}
			}
		}

		/// <summary>
		/// Opens its own connection, records the GUID, fills the tree and reloads the fingerprint.
		/// Returns true only when the tree built a root group, and false without touching the tree
		/// if the connection fails.
		/// </summary>
		private bool ResetData()
		{
			KeynoteDbManager keynoteDbManager = new KeynoteDbManager(databaseName);
			if (keynoteDbManager.EstablishConnection() == null)
			{
				return false;
			}
			databaseGuid = keynoteDbManager.DBGuid;
			DataTreeInputDataCache inputDataCache = keynoteDbManager.PrepareInputDataCache();
			DataGraphGroupNode dataGraphGroupNode = treeViewKeynoteTree.ResetData(inputDataCache);
			fingerprint = new FingerprintDataManager(keynoteDbManager).GetFingerprint(1);
			// Keeps the sink's fingerprint in step after a reload, e.g. after a database switch.
			if (editEventSink != null)
			{
				editEventSink.Fingerprint = fingerprint;
			}
			keynoteDbManager.Disconnect();
			return dataGraphGroupNode != null;
		}

		/// <summary>
		/// Leaving editor mode first offers to save, and Cancel aborts the toggle. The selected
		/// node's ID and kind, and the expanded nodes, are captured before the reload rebuilds the
		/// tree. For example, keynote 12 selected becomes FindLeafNode(12) afterwards, while no
		/// selection gives ID 0 and falls back to the top node.
		/// </summary>
		private void ToggleDialogMode()
		{
			if (treeViewKeynoteTree.EditorMode)
			{
				SaveDataResult saveResult = ProcessUnsavedData(cancelable: true);
				if (saveResult == SaveDataResult.Canceled)
				{
					return;
				}
			}
			DtlTreeNodeBase dtlTreeNodeBase = treeViewKeynoteTree.SelectedNode as DtlTreeNodeBase;
			int iD = dtlTreeNodeBase?.ID ?? 0;
			bool flag = dtlTreeNodeBase is DtlGroupTreeNode;
			bool editorMode = buttonDialogMode.Toggle();
			ArrayList expandedNodes = treeViewKeynoteTree.GetExpandedNodes();
			treeViewKeynoteTree.EditorMode = editorMode;
			ResetData();
			bool toggleOn = buttonFilter.ToggleOn;
			// The filter is reapplied only while its toggle is on.
			string text = (toggleOn ? textBoxFilter.Text : string.Empty);
			ResetTree(string.Empty, text.ToUpper());
			treeViewKeynoteTree.ExpandNodes(expandedNodes);
			TreeNode treeNode = null;
			if (iD > 0)
			{
				treeNode = ((!flag) ? treeViewKeynoteTree.FindLeafNode(iD) : treeViewKeynoteTree.FindGroupNode(iD));
			}
			if (treeNode != null)
			{
				treeViewKeynoteTree.SelectedNode = treeNode;
			}
			else
			{
				treeViewKeynoteTree.SelectTopNode();
			}
			EnableButtons(multiSelect: false);
			// Set after the reload, so a read-only database gives a read-only tree in both modes.
			treeViewKeynoteTree.ReadOnly = DataBaseAccessManagerBase.IsDbReadOnly(databaseName);
		}

		/// <summary>
		/// The text box is locked while the filter is on. When both the previous and the returned
		/// filter strings are empty, the tree is not rebuilt.
		/// </summary>
		private void ToggleFilter()
		{
			bool toggleOn = buttonFilter.Toggle();
			string filterString = textBoxFilter.FilterString;
			string text = textBoxFilter.ResetFilterString();
			textBoxFilter.Enabled = !toggleOn;
			if (text.Length == 0 && filterString.Length == 0)
			{
				return;
			}
			if (toggleOn)
			{
				ResetTree(string.Empty, text.ToUpper());
			}
			else
			{
				ResetTree(string.Empty, string.Empty);
			}
		}

		private void SelectedNodeChanged(TreeNode treeNode)
		{
			// More than one selected node counts as a multi-selection; a null collection counts as
			// one.
			bool multiSelect = treeViewKeynoteTree.SelectedNodes != null && treeViewKeynoteTree.SelectedNodes.Count > 1;
			EnableButtons(multiSelect);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// Prompts only while the tree is in editor mode; Cancel keeps the dialog open.
			if (treeViewKeynoteTree.EditorMode && ProcessUnsavedData(cancelable: true) == SaveDataResult.Canceled)
			{
				e.Cancel = true;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Starts in read-only picker mode; data must load before ResetTree so keyToSelect can
			// be found among the loaded nodes.
			comboBoxCurrentDatabase.Init(databaseList, databaseName, addBrowseItem: false);
			treeViewKeynoteTree.EditorMode = false;
			treeViewKeynoteTree.ReadOnly = true;
			ResetData();
			ResetTree(keyToSelect, string.Empty);
			treeViewKeynoteTree.Select();
			// Built after ResetData so it starts with the loaded fingerprint.
			editEventSink = new KeynoteEditEventSink(this, treeViewKeynoteTree, fingerprint);
			editEventSink.SetKeynoteTreeEditEventHandlers();
			editEventSink.figerprintDataChanged += OnFingerprintDataChanged;
			EnableButtons(multiSelect: false);
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
		}

		private void HelpButton_Click(object sender, EventArgs e)
		{
			ShowDialogHelp();
		}

		/// <summary>
		/// Saves through a fresh connection; nothing happens if the connection fails.
		/// </summary>
		private void SaveButton_Click(object sender, EventArgs e)
		{
			KeynoteDbManager keynoteDbManager = new KeynoteDbManager(databaseName);
			if (keynoteDbManager.EstablishConnection() != null)
			{
				KeynoteEditorForm.ProcessSaveOperation(treeViewKeynoteTree, keynoteDbManager, fingerprint);
				keynoteDbManager.Disconnect();
			}
		}

		private void OnDataBaseChanged(string newDataBase)
		{
			// Any pending edits are saved or dropped without a cancel option, even when the same
			// database is chosen again.
			ProcessUnsavedData(cancelable: false);
			if (!databaseName.Equals(newDataBase))
			{
				databaseName = newDataBase;
				treeViewKeynoteTree.EditorMode = false;
				buttonDialogMode.ToggleOn = false;
				EnableButtons(multiSelect: false);
				treeViewKeynoteTree.ReadOnly = true;
				// Clearing the selection leaves ResetTree no object from the old database to
				// reselect.
				treeViewKeynoteTree.SelectedNode = null;
				ResetData();
				ResetTree(string.Empty, string.Empty);
			}
		}

		private void FilterButton_Click(object sender, EventArgs e)
		{
			ToggleFilter();
		}

		private void DialogModeButton_Click(object sender, EventArgs e)
		{
			ToggleDialogMode();
		}

		private void TreeViewNodeDblClick(object sender, EventArgs e)
		{
			// Accepts on double-click only in picker mode and only when the selection is
			// returnable.
			if (!EditorMode && GetSelectedObject() != null)
			{
				base.DialogResult = DialogResult.OK;
			}
		}

		private void buttonNewGroup_Click(object sender, EventArgs e)
		{
			// Narrows any multi-selection to the focused node, so the new group is added under
			// exactly one parent.
			treeViewKeynoteTree.HighlightSelectedNodes(bHighlight: false);
			treeViewKeynoteTree.SelectedNodes.Clear();
			treeViewKeynoteTree.SelectedNodes.Add(treeViewKeynoteTree.SelectedNode);
			editEventSink.AddKeynoteGroup(treeViewKeynoteTree.SelectedNode);
		}

		private void buttonDelete_Click(object sender, EventArgs e)
		{
			editEventSink.DeleteTreeNodesEventHandler();
		}

		private void buttonNewKeynote_Click(object sender, EventArgs e)
		{
			// Narrows any multi-selection to the focused node, as for a new group.
			treeViewKeynoteTree.HighlightSelectedNodes(bHighlight: false);
			treeViewKeynoteTree.SelectedNodes.Clear();
			treeViewKeynoteTree.SelectedNodes.Add(treeViewKeynoteTree.SelectedNode);
			editEventSink.AddKeynote(treeViewKeynoteTree.SelectedNode);
		}

		/// <summary>
		/// The root stands for the database, so editing it edits the fingerprint.
		/// </summary>
		private void buttonEdit_Click(object sender, EventArgs e)
		{
			TreeNode selectedNode = treeViewKeynoteTree.SelectedNode;
			if (treeViewKeynoteTree.IsRootNode(selectedNode))
			{
				editEventSink.EditFingerprint();
			}
			else if (treeViewKeynoteTree.IsGroup(selectedNode))
			{
				editEventSink.EditKeynoteGroup(selectedNode);
			}
			else if (treeViewKeynoteTree.IsKeynote(selectedNode))
			{
				editEventSink.EditKeynote(selectedNode);
			}
		}

		/// <summary>
		/// Returns NoDataToSave when nothing changed, Failed on a connection or submit failure, and
		/// Canceled or Saved by the user's answer. Any other answer, or a SystemException passed to
		/// HandleException, leaves Unknown. The connection is closed and disposed in every case
		/// once it was opened.
		/// </summary>
		private SaveDataResult ProcessUnsavedData(bool cancelable)
		{
			DataTreeOutputDataCache modifiedData = treeViewKeynoteTree.GetModifiedData();
			if (modifiedData == null || modifiedData.IsEmpty)
			{
				return SaveDataResult.NoDataToSave;
			}
			KeynoteDbManager keynoteDbManager = new KeynoteDbManager(databaseName);
			if (keynoteDbManager.EstablishConnection() == null)
			{
				return SaveDataResult.Failed;
			}
			SaveDataResult result = SaveDataResult.Unknown;
			try
			{
				KeynoteMessageBox keynoteMessageBox = new KeynoteMessageBox();
				SaveDataAction saveDataAction = keynoteMessageBox.AskToSaveUserData(this, keynoteDbManager.DataBasePath, cancelable);
				result = saveDataAction switch
				{
					SaveDataAction.Cancel => SaveDataResult.Canceled,
					SaveDataAction.Save => (!keynoteDbManager.SubmitDataTreeChangesToDatabase(modifiedData)) ? SaveDataResult.Failed : SaveDataResult.Saved,
					_ => result,
				};
			}
			catch (SystemException ex)
			{
				keynoteDbManager.HandleException(ex);
			}
			finally
			{
				keynoteDbManager.Disconnect();
				keynoteDbManager.Connection.Dispose();
			}
			return result;
		}

		/// <summary>
		/// Writes fingerprint changes reported by the edit sink to the current database; the
		/// parameter shadows the field.
		/// </summary>
		private void OnFingerprintDataChanged(DtlDbFingerprint fingerprint)
		{
			KeynoteDbManager keynoteDbManager = new KeynoteDbManager(databaseName);
			if (keynoteDbManager.EstablishConnection() != null)
			{
				new FingerprintDataManager(keynoteDbManager).UpdateFingerprintInfo(fingerprint);
				keynoteDbManager.Disconnect();
			}
		}

		/// <summary>
		/// Can briefly differ from the tree's EditorMode, as in ToggleDialogMode between Toggle and
		/// the assignment that follows it.
		/// </summary>
		private bool EditorMode => buttonDialogMode.ToggleOn;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			((ContainerControl)this).OnScaleControl(factor);
		}

		/// <summary>
		/// Layout, text and images come from the form's resources. buttonOK and buttonCancel close
		/// the dialog through their DialogResult, and buttonCancel also serves as the form's
		/// CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Autodesk.ADT.AecDtlDbUI.Keynotes.Forms.KeynoteDialog));
			Autodesk.Internal.Windows.ControlToolTip controlToolTip = new Autodesk.Internal.Windows.ControlToolTip();
			Autodesk.Internal.Windows.ControlToolTip controlToolTip2 = new Autodesk.Internal.Windows.ControlToolTip();
			Autodesk.Internal.Windows.ControlToolTip controlToolTip3 = new Autodesk.Internal.Windows.ControlToolTip();
			Autodesk.Internal.Windows.ControlToolTip controlToolTip4 = new Autodesk.Internal.Windows.ControlToolTip();
			Autodesk.Internal.Windows.ControlToolTip controlToolTip5 = new Autodesk.Internal.Windows.ControlToolTip();
			Autodesk.Internal.Windows.ControlToolTip controlToolTip6 = new Autodesk.Internal.Windows.ControlToolTip();
			Autodesk.Internal.Windows.ControlToolTip controlToolTip7 = new Autodesk.Internal.Windows.ControlToolTip();
			Autodesk.Internal.Windows.ControlToolTip controlToolTip8 = new Autodesk.Internal.Windows.ControlToolTip();
			Autodesk.Internal.Windows.ControlToolTip controlToolTip9 = new Autodesk.Internal.Windows.ControlToolTip();
			Autodesk.Internal.Windows.ControlToolTip controlToolTip10 = new Autodesk.Internal.Windows.ControlToolTip();
			buttonSave = new DtlButton();
			treeViewKeynoteTree = new KeynoteTreeControl();
			treeNodeIcons = new ImageList(components);
			buttonDialogMode = new ToggleButton();
			buttonImages = new ImageList(components);
			buttonEdit = new DtlButton();
			buttonNewKeynote = new DtlButton();
			buttonDelete = new DtlButton();
			buttonNewGroup = new DtlButton();
			buttonHelp = new DtlButton();
			buttonCancel = new DtlButton();
			buttonOK = new DtlButton();
			groupBox1 = new GroupBox();
			textBoxFilter = new FilterTextBox();
			buttonFilter = new ToggleButton();
			comboBoxCurrentDatabase = new DBSelectionComboBox();
			labelKeynoteDatabase = new Label();
			groupBox1.SuspendLayout();
			SuspendLayout();
			componentResourceManager.ApplyResources(buttonSave, "buttonSave");
			buttonSave.Name = "buttonSave";
			controlToolTip.FadeInTime = 300;
			controlToolTip.FadeoutTime = 500;
			controlToolTip.MaxWidth = 365.0;
			controlToolTip.SnapsToDevicePixels = true;
			buttonSave.ToolTip = controlToolTip;
			treeNodeIcons.EnableAutoScale(this);
			treeNodeIcons.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("treeNodeIcons.ImageStream");
			treeNodeIcons.TransparentColor = System.Drawing.Color.Transparent;
			treeNodeIcons.Images.SetKeyName(0, "category_open.tif");
			treeNodeIcons.Images.SetKeyName(1, "tool_sheet_keynote_16.tif");
			treeViewKeynoteTree.AllowMultipleSelection = false;
			componentResourceManager.ApplyResources(treeViewKeynoteTree, "treeViewKeynoteTree");
			treeViewKeynoteTree.EditorMode = false;
			treeViewKeynoteTree.HideSelection = false;
			treeViewKeynoteTree.ImageList = treeNodeIcons;
			treeViewKeynoteTree.Name = "treeViewKeynoteTree";
			treeViewKeynoteTree.ReadOnly = false;
			buttonImages.EnableAutoScale(this);
			buttonImages.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("buttonImages.ImageStream");
			buttonImages.TransparentColor = System.Drawing.Color.Transparent;
			buttonImages.Images.SetKeyName(0, "aec_keynote_editor_16.tif");
			buttonImages.Images.SetKeyName(1, "folder_create.tif");
			buttonImages.Images.SetKeyName(2, "item_add.tif");
			buttonImages.Images.SetKeyName(3, "item_edit.tif");
			buttonImages.Images.SetKeyName(4, "item_remove.tif");
			buttonImages.Images.SetKeyName(5, "filter.tif");
			componentResourceManager.ApplyResources(buttonDialogMode, "buttonDialogMode");
			buttonDialogMode.ImageList = buttonImages;
			buttonDialogMode.Name = "buttonDialogMode";
			buttonDialogMode.ToggleOn = false;
			controlToolTip2.FadeInTime = 300;
			controlToolTip2.FadeoutTime = 500;
			controlToolTip2.MaxWidth = 365.0;
			controlToolTip2.SnapsToDevicePixels = true;
			buttonDialogMode.ToolTip = controlToolTip2;
			componentResourceManager.ApplyResources(buttonEdit, "buttonEdit");
			buttonEdit.ImageList = buttonImages;
			buttonEdit.Name = "buttonEdit";
			controlToolTip3.FadeInTime = 300;
			controlToolTip3.FadeoutTime = 500;
			controlToolTip3.MaxWidth = 365.0;
			controlToolTip3.SnapsToDevicePixels = true;
			buttonEdit.ToolTip = controlToolTip3;
			componentResourceManager.ApplyResources(buttonNewKeynote, "buttonNewKeynote");
			buttonNewKeynote.ImageList = buttonImages;
			buttonNewKeynote.Name = "buttonNewKeynote";
			controlToolTip4.FadeInTime = 300;
			controlToolTip4.FadeoutTime = 500;
			controlToolTip4.MaxWidth = 365.0;
			controlToolTip4.SnapsToDevicePixels = true;
			buttonNewKeynote.ToolTip = controlToolTip4;
			componentResourceManager.ApplyResources(buttonDelete, "buttonDelete");
			buttonDelete.ImageList = buttonImages;
			buttonDelete.Name = "buttonDelete";
			controlToolTip5.FadeInTime = 300;
			controlToolTip5.FadeoutTime = 500;
			controlToolTip5.MaxWidth = 365.0;
			controlToolTip5.SnapsToDevicePixels = true;
			buttonDelete.ToolTip = controlToolTip5;
			componentResourceManager.ApplyResources(buttonNewGroup, "buttonNewGroup");
			buttonNewGroup.ImageList = buttonImages;
			buttonNewGroup.Name = "buttonNewGroup";
			controlToolTip6.FadeInTime = 300;
			controlToolTip6.FadeoutTime = 500;
			controlToolTip6.MaxWidth = 365.0;
			controlToolTip6.SnapsToDevicePixels = true;
			buttonNewGroup.ToolTip = controlToolTip6;
			componentResourceManager.ApplyResources(buttonHelp, "buttonHelp");
			buttonHelp.Name = "buttonHelp";
			controlToolTip7.FadeInTime = 300;
			controlToolTip7.FadeoutTime = 500;
			controlToolTip7.MaxWidth = 365.0;
			controlToolTip7.SnapsToDevicePixels = true;
			buttonHelp.ToolTip = controlToolTip7;
			componentResourceManager.ApplyResources(buttonCancel, "buttonCancel");
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Name = "buttonCancel";
			controlToolTip8.FadeInTime = 300;
			controlToolTip8.FadeoutTime = 500;
			controlToolTip8.MaxWidth = 365.0;
			controlToolTip8.SnapsToDevicePixels = true;
			buttonCancel.ToolTip = controlToolTip8;
			componentResourceManager.ApplyResources(buttonOK, "buttonOK");
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Name = "buttonOK";
			controlToolTip9.FadeInTime = 300;
			controlToolTip9.FadeoutTime = 500;
			controlToolTip9.MaxWidth = 365.0;
			controlToolTip9.SnapsToDevicePixels = true;
			buttonOK.ToolTip = controlToolTip9;
			componentResourceManager.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Controls.Add(textBoxFilter);
			groupBox1.Controls.Add(buttonFilter);
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			componentResourceManager.ApplyResources(textBoxFilter, "textBoxFilter");
			textBoxFilter.FilterString = "";
			textBoxFilter.Name = "textBoxFilter";
			componentResourceManager.ApplyResources(buttonFilter, "buttonFilter");
			buttonFilter.ImageList = buttonImages;
			buttonFilter.Name = "buttonFilter";
			buttonFilter.ToggleOn = false;
			controlToolTip10.FadeInTime = 300;
			controlToolTip10.FadeoutTime = 500;
			controlToolTip10.MaxWidth = 365.0;
			controlToolTip10.SnapsToDevicePixels = true;
			buttonFilter.ToolTip = controlToolTip10;
			componentResourceManager.ApplyResources(comboBoxCurrentDatabase, "comboBoxCurrentDatabase");
			comboBoxCurrentDatabase.Name = "comboBoxCurrentDatabase";
			componentResourceManager.ApplyResources(labelKeynoteDatabase, "labelKeynoteDatabase");
			labelKeynoteDatabase.Name = "labelKeynoteDatabase";
			componentResourceManager.ApplyResources(this, "$this");
			base.CancelButton = buttonCancel;
			base.Controls.Add(buttonSave);
			base.Controls.Add(treeViewKeynoteTree);
			base.Controls.Add(buttonDialogMode);
			base.Controls.Add(buttonEdit);
			base.Controls.Add(buttonNewKeynote);
			base.Controls.Add(buttonDelete);
			base.Controls.Add(buttonNewGroup);
			base.Controls.Add(buttonHelp);
			base.Controls.Add(buttonCancel);
			base.Controls.Add(buttonOK);
			base.Controls.Add(groupBox1);
			base.Controls.Add(comboBoxCurrentDatabase);
			base.Controls.Add(labelKeynoteDatabase);
			MaximizeBox = false;
			MinimizeBox = false;
			base.Name = "KeynoteDialog";
			ShowInTaskbar = false;
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
